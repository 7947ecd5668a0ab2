/// <summary>
/// Board sizes, easiest first. The values index GameManager.lstGameType and crownInfo, and are part
/// of the save keys, so they must stay 0 to 5 in this order.
/// </summary>
public enum GameType
{
	_2x2 = 0,
	_3x3 = 1,
	_3x4 = 2,
	_4x4 = 3,
	_4x5 = 4,
	_5x5 = 5,
}
