/*
 * Marker component with no members beyond what SimpleSingleton<ArrowSpawnTrue> provides.
 */
using UnityEngine;

public class ArrowSpawnTrue : SimpleSingleton<ArrowSpawnTrue>
{
}
