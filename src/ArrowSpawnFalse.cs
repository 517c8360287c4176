/*
 * Marker component with no members beyond what SimpleSingleton<ArrowSpawnFalse> provides.
 */
using UnityEngine;

public class ArrowSpawnFalse : SimpleSingleton<ArrowSpawnFalse>
{
}
