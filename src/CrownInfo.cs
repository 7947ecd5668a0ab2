/// <summary>
/// Crowns of one type: current is the number of packs with all five puzzles clear, max the number
/// of packs. A struct, so a fresh array already holds one per type.
/// </summary>
public struct CrownInfo
{
	public int current;
	public int max;
}
