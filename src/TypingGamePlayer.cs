/*
 * Adds nothing to UserInfo; a typing player is just that type.
 */
using Game.Control;
using Brirovel.Common.DTO;
using UnityEngine;

public class TypingGamePlayer : UserInfo
{
}
