/*
 * Adds nothing to UserInfo; a typing player is just that type.
 */
using Brirovel.Common.DTO;
using UnityEngine;

public class TypingGamePlayer : UserInfo
{
}
