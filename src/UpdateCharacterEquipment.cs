/*
 * Carries a user's new equipment map, keyed by body position, together with the user's names.
 */
using Brirovel.Common.Enum;
using System.Collections.Generic;

public class UpdateCharacterEquipment
{
    public string UserId { get; set; }
    public Dictionary<BodyPositionEnum, string> CharacterEquipments { get; set; }
    public string UserName { get; set; }
    public string DisplayName { get; set; }
}
