/*
 * Holds distinct byte codes 1 to 4 that tag ball, shoot-button and end-game events.
 */
using UnityEngine;

public static class PhotonEventCode
{
    public const byte SendConfirmBallEventCode = 1;
    public const byte SendExplosionBallToMasterClientEventCode = 2;
    public const byte SendActiveButtonShoot = 3;
    public const byte SendEndGameToAllPlayer = 4;
}
