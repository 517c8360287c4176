/*
 * Declares a singleton component with no members of its own; all behaviour comes from
 * Singleton<EventSystemSpawner>.
 */
using UnityEngine;

public class EventSystemSpawner : Singleton<EventSystemSpawner>
{}
