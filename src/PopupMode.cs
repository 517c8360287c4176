/*
 * Names popup modes None, Additive and Single, with None as the default.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public enum PopupMode
{
    None,
    Additive,
    Single
}
