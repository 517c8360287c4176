/*
 * Splits users into those connected and those not connected, as two lists of user ids.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Brirovel.Common.DTO
                {
                    public class StartableResponseDTO
                    {
                        public List<string> UsersConnected { get; set; }
                        public List<string> UsersNotConnected { get; set; }
                    }
}
