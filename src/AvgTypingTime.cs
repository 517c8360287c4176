using Newtonsoft.Json;

[System.Serializable]
public class AvgTypingTime
{
    /// <summary>
    /// " "
    /// </summary>
    [JsonProperty(" ", NullValueHandling = NullValueHandling.Ignore)]
    public long? Empty { get; set; }

    /// <summary>
    /// "a"
    /// </summary>
    [JsonProperty("a", NullValueHandling = NullValueHandling.Ignore)]
    public long? A { get; set; }

    /// <summary>
    /// "b"
    /// </summary>
    [JsonProperty("b", NullValueHandling = NullValueHandling.Ignore)]
    public long? B { get; set; }

    /// <summary>
    /// "c"
    /// </summary>
    [JsonProperty("c", NullValueHandling = NullValueHandling.Ignore)]
    public long? C { get; set; }

    /// <summary>
    /// "d"
    /// </summary>
    [JsonProperty("d", NullValueHandling = NullValueHandling.Ignore)]
    public long? D { get; set; }

    /// <summary>
    /// "e"
    /// </summary>
    [JsonProperty("e", NullValueHandling = NullValueHandling.Ignore)]
    public long? E { get; set; }

    /// <summary>
    /// "f"
    /// </summary>
    [JsonProperty("f", NullValueHandling = NullValueHandling.Ignore)]
    public long? F { get; set; }

    /// <summary>
    /// "g"
    /// </summary>
    [JsonProperty("g", NullValueHandling = NullValueHandling.Ignore)]
    public long? G { get; set; }

    /// <summary>
    /// "h"
    /// </summary>
    [JsonProperty("h", NullValueHandling = NullValueHandling.Ignore)]
    public long? H { get; set; }

    /// <summary>
    /// "i"
    /// </summary>
    [JsonProperty("i", NullValueHandling = NullValueHandling.Ignore)]
    public long? I { get; set; }

    /// <summary>
    /// "j"
    /// </summary>
    [JsonProperty("j", NullValueHandling = NullValueHandling.Ignore)]
    public long? J { get; set; }

    /// <summary>
    /// "k"
    /// </summary>
    [JsonProperty("k", NullValueHandling = NullValueHandling.Ignore)]
    public long? K { get; set; }

    /// <summary>
    /// "l"
    /// </summary>
    [JsonProperty("l", NullValueHandling = NullValueHandling.Ignore)]
    public long? L { get; set; }

    /// <summary>
    /// "m"
    /// </summary>
    [JsonProperty("m", NullValueHandling = NullValueHandling.Ignore)]
    public long? M { get; set; }

    /// <summary>
    /// "n"
    /// </summary>
    [JsonProperty("n", NullValueHandling = NullValueHandling.Ignore)]
    public long? N { get; set; }

    /// <summary>
    /// "o"
    /// </summary>
    [JsonProperty("o", NullValueHandling = NullValueHandling.Ignore)]
    public long? O { get; set; }

    /// <summary>
    /// "p"
    /// </summary>
    [JsonProperty("p", NullValueHandling = NullValueHandling.Ignore)]
    public long? P { get; set; }

    /// <summary>
    /// "q"
    /// </summary>
    [JsonProperty("q", NullValueHandling = NullValueHandling.Ignore)]
    public long? Q { get; set; }

    /// <summary>
    /// "r"
    /// </summary>
    [JsonProperty("r", NullValueHandling = NullValueHandling.Ignore)]
    public long? R { get; set; }

    /// <summary>
    /// "s"
    /// </summary>
    [JsonProperty("s", NullValueHandling = NullValueHandling.Ignore)]
    public long? S { get; set; }

    /// <summary>
    /// "t"
    /// </summary>
    [JsonProperty("t", NullValueHandling = NullValueHandling.Ignore)]
    public long? T { get; set; }

    /// <summary>
    /// "u"
    /// </summary>
    [JsonProperty("u", NullValueHandling = NullValueHandling.Ignore)]
    public long? U { get; set; }

    /// <summary>
    /// "v"
    /// </summary>
    [JsonProperty("v", NullValueHandling = NullValueHandling.Ignore)]
    public long? V { get; set; }

    /// <summary>
    /// "w"
    /// </summary>
    [JsonProperty("w", NullValueHandling = NullValueHandling.Ignore)]
    public long? W { get; set; }

    /// <summary>
    /// "x"
    /// </summary>
    [JsonProperty("x", NullValueHandling = NullValueHandling.Ignore)]
    public long? X { get; set; }

    /// <summary>
    /// "y"
    /// </summary>
    [JsonProperty("y", NullValueHandling = NullValueHandling.Ignore)]
    public long? Y { get; set; }

    /// <summary>
    /// "z"
    /// </summary>
    [JsonProperty("z", NullValueHandling = NullValueHandling.Ignore)]
    public long? Z { get; set; }
}
