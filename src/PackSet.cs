using System.Collections.Generic;

/// <summary>
/// One pack of five puzzles: the key (the solved tile numbers in row order), the lstTileSet indices
/// of its puzzles, its type and position within the type, its colour set and its answer picture.
/// </summary>
public class PackSet
{
	public List<int> lstKey;
	public List<int> lstTileSet;
	public GameType gameType;
	public int gameTypeIndex;
	public int colorIndex;
	public int answerType;
	public int answerTileIndex;
}
