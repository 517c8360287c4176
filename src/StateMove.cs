/*
 * Picks normal movement or NavMesh movement, with Normal as the default.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
public enum StateMove
{
    Normal, NavMesh  
}
