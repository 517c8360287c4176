/*
 * Replaces the placeholders @1 to @5 in the message with the matching parameters, then logs the
 * result as an error tagged with the region name. A placeholder given no value is replaced by an
 * empty string.
 */
using Brirovel.Common.Enum;


public static class CustomLogger
{
    public static void Show(Region region, string content, string param1 = "", string param2 = "", string param3 = "", string param4 = "", string param5 = "")
    {
        content = content.Replace("@1", param1);
        content = content.Replace("@2", param2);
        content = content.Replace("@3", param3);
        content = content.Replace("@4", param4);
        content = content.Replace("@5", param5);
        UnityEngine.Debug.LogError(region.ToString() + "  ---------------  " + content);
    }
}
