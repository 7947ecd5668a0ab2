/// <summary>
/// Input state of the board: Select waits for a press, Selected follows the drag of a selection,
/// Rotate holds a finished selection that can be turned, Rotating animates a turn. None takes no
/// input (no board yet, or the puzzle has ended).
/// </summary>
public enum ControlState
{
	None,
	Select,
	Selected,
	Rotate,
	Rotating,
}
