using System.Collections.Generic;

/// <summary>
/// A puzzle's first move: the 0-based board positions to select (its top-left tile first) and the
/// turn to give them, in the game's direction (1 and 3 already swapped from the table).
/// </summary>
public class HintInfo
{
	public List<int> lstHintTile;
	public int rotate;
}
