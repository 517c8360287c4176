/*
 * Exposes the most recently awakened component through a static Instance and overwrites any
 * earlier one. It has no lookup or creation fallback.
 */
using System;
using com.ootii.Messages;
using DG.Tweening;
using Brirovel.Common.Constants;

using UnityEngine;
using Object = UnityEngine.Object;

public class SpawnerPlaceObject : MonoBehaviour
{
    public static SpawnerPlaceObject Instance { get; private set; }

    void Awake() {
        Instance = this;
    }
}
