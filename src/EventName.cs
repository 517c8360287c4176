/// <summary>
/// String keys for events. UIChat subscribes to the three receive-chat names, and the other four
/// name the selection and deselection of objects and players.
/// </summary>
public static class EventName
{
    public const string ReceiveChatGlobal = "ReceiveChatGlobal";
    public const string ReceiveChatPrivate = "ReceiveChatPrivate";
    public const string ReceiveChatRoom = "ReceiveChatRoom";
    public const string ObjectSelected = "ObjectSelected";
    public const string ObjectDeselected = "ObjectDeselected";
    public const string PlayerSelected = "PlayerSelected";
    public const string PlayerDeSelected = "PlayerDeSelected";
}
