using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the colour table: two to four tile colours and the line colour (0 to 3 for r, g, b,
/// a).
/// </summary>
public class ColorSet
{
	public List<Color> lstColor;
	public int lineColorIndex;
}
