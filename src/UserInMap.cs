/*
 * Describes a player shown in a map: id, name, level and the equipment item for each body
 * position.
 */
using Brirovel.Common.Enum;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

[Serializable]
public class UserInMap
{
    public string UserId { get; set; }
    public string PlayerName { get; set; }
    public int Level { get; set; }
    public Dictionary<BodyPositionEnum, string> CharacterEquipments { get; set; }
}
