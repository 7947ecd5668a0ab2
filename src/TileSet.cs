using System.Collections.Generic;

/// <summary>
/// One puzzle: its starting tile numbers in row order, its hint, and the index of its pack in
/// GameManager.lstPackSet.
/// </summary>
public class TileSet
{
	public List<int> lstTile;
	/// <summary>
	/// Made with the tile set, so the loader can fill its fields straight away.
	/// </summary>
	public HintInfo hintInfo = new HintInfo ();
	public int packIndex;
}
