/// <summary>
/// Normal is play by the player; Demonstration is a hint being replayed, when Game ignores input.
/// </summary>
public enum GameState
{
	Normal,
	Demonstration,
}
