/*
 * Shared shape of received chat messages: sender, text, sender level, send time, and outfit items
 * keyed by body position.
 */
using System;
using System.Collections.Generic;
using Brirovel.Common.Enum;

namespace Brirovel.Common.DTO
{
    public class ChatReceiveBaseDTO
    {
        public string Sender { get; set; }
        public string Message { get; set; }
        public int UserSendLevel { get; set; }
        public DateTime TimeSend { get; set; }
        public Dictionary<BodyPositionEnum, string> Fittings { get; set; }
    }
}
