/*
 * Lists game states, with None first and so the default value.
 */
using UnityEngine;

public enum GameState
{
    None, Init, Play, Revive, Over, Menu, Pause, Replay,
}
