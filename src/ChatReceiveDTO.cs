/*
 * Sender data kept for each chat row: the name, level, send time and the fitting for each body
 * position. UIChat.AddNewRow fills it.
 */
using System;
using System.Collections.Generic;
using Brirovel.Common.Enum;

public class ChatReceiveDTO
{
    public string Sender { get; set; }
    public int UserSendLevel { get; set; }
    public DateTime TimeSend { get; set; }
    public Dictionary<BodyPositionEnum, string> Fittings { get; set; }
}
