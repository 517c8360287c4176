/*
 * Answers a start request with a host and a port, both kept as strings, plus a status, a message
 * and the ids of ready users.
 */
using Cysharp.Threading.Tasks;
using System.Collections.Generic;
using UnityEngine;
using Brirovel.Common.Enum;

namespace Brirovel.Common.DTO
                {
                    public class StartGameRespone
                    {
                        public string Host { get; set; }
                        public string Port { get; set; }
                        public string Message { get; set; }
                        public EnumStatus Status { get; set; }
                        public List<string> ListUserIdReady { get; set; }
}
            }
