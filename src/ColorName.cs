/*
 * Asset holding an editable list of colours, created from the Color/Name menu.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ColorName_", menuName = "Color/Name", order = 2)]
public class ColorName : ScriptableObject
{   
    public List<Color> colors;
}
