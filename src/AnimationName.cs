/*
 * Names character animations, fixing idle at 0 and shoot at 1.
 */
using UnityEngine;
using Cysharp.Threading.Tasks;
using UniRx;
using Brirovel.Common.DTO;


public enum AnimationName
{
    IDLE = 0, SHOOT = 1,
}
