using UnityEngine;
using System;
using System.Globalization;
using System.IO;
using System.Text;

/// <summary>
/// The start: builds the main scene, runs its first frame, then plays the player's input, one action
/// a line, running frames between them. The end of input quits.
/// </summary>
public class Program {

	/// <summary>
	/// Frames run after each touch, click or key, so the game sees it before the next line.
	/// </summary>
	const float actionTime = 0.3f;

	public MainScene scene;

	public static void Main(string[] args)
	{
		Program program = new Program();
		program.Start();
		Console.Write(program.Render());
		Console.WriteLine("Ready. Actions: press X Y, move X Y, release, click NAME, number TEXT, back, wait S, screen, quit");
		program.Play(Console.In);
	}

	public void Start()
	{
		scene = MainScene.Build();
		PlayerLoop.Frame();
		scene.WireGame();
		PlayerLoop.Run(actionTime);
	}

	/// <summary>
	/// Plays every line until quit, the end of input, or the game quitting itself.
	/// </summary>
	public void Play(TextReader input)
	{
		string line;
		while (PlayerLoop.QuitRequested == false && (line = input.ReadLine()) != null) {
			if (Do(line) == false) {
				break;
			}
		}
		if (PlayerLoop.QuitRequested == false) {
			Application.Quit();
		}
	}

	/// <summary>
	/// One line of input. Returns false on quit.
	/// </summary>
	public bool Do(string line)
	{
		string[] words = line.Trim().Split(new char[] { ' ' }, 2);
		string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
		switch (words[0]) {
		case "":
			return true;
		case "press":
			UICamera.Press(Point(rest));
			break;
		case "move":
			UICamera.Move(Point(rest));
			break;
		case "release":
			UICamera.Release();
			Input.PressMouseButtonUp(0);
			break;
		case "click":
			GameObject go = GameObject.Find(rest);
			if (go == null) {
				Console.WriteLine("No button named " + rest + " on screen");
				return true;
			}
			UICamera.Click(go);
			Input.PressMouseButtonUp(0);
			break;
		case "number":
			// The game screen's puzzle number field.
			if (scene.gameManager.gameScene.activeInHierarchy == false) {
				Console.WriteLine("No number field on screen");
				return true;
			}
			scene.gameManager.NewGameFromInput(rest);
			break;
		case "back":
			Input.PressKeyUp(KeyCode.Escape);
			break;
		case "wait":
			PlayerLoop.Run(float.Parse(rest, CultureInfo.InvariantCulture));
			return true;
		case "screen":
			Console.Write(Render());
			return true;
		case "quit":
			return false;
		default:
			Console.WriteLine("Unknown action: " + line);
			return true;
		}
		PlayerLoop.Run(actionTime);
		return true;
	}

	static Vector2 Point(string text)
	{
		string[] xy = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		return new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// The renderer's stand-in: each screen and popup that is on, with its labels' text, its
	/// sprites' names and its buttons, then each board's tile numbers row by row with the screen
	/// point of each tile.
	/// </summary>
	public string Render()
	{
		StringBuilder sb = new StringBuilder();
		foreach (GameObject go in scene.screens) {
			if (go.activeInHierarchy) {
				sb.Append("[" + go.name + "]\n");
				Describe(go.transform, sb, "  ");
			}
		}
		foreach (string name in new string[] { "UILoading", "UINetworkStatus(Clone)" }) {
			GameObject overlay = GameObject.Find(name);
			if (overlay != null) {
				sb.Append("[" + name + "]\n");
				Describe(overlay.transform, sb, "  ");
			}
		}
		return sb.ToString();
	}

	void Describe(Transform t, StringBuilder sb, string indent)
	{
		for (int i = 0; i < t.childCount; i++) {
			Transform child = t.GetChild(i);
			if (child.gameObject.activeSelf == false) {
				continue;
			}
			Board board = child.GetComponent<Board>();
			if (board != null) {
				DescribeBoard(board, sb, indent);
				// The shared pieces the game parents onto a board: the pack's title and the unselect button.
				foreach (Transform part in new Transform[] { scene.gameManager.answerTitle.transform, scene.gameManager.unselectButton.transform }) {
					if (part.parent == child && part.gameObject.activeSelf) {
						sb.Append(indent + " " + part.name + (part == scene.gameManager.unselectButton.transform ? ": button" : "") + "\n");
						Describe(part, sb, indent + "   ");
					}
				}
				continue;
			}
			UILabel label = child.GetComponent<UILabel>();
			UISprite sprite = child.GetComponent<UISprite>();
			bool button = child.GetComponent<UIEventTrigger>() != null && child.GetComponent<BoxCollider2D>() != null;
			if (label != null && label.text != string.Empty) {
				sb.Append(indent + child.name + ": \"" + label.text + "\"\n");
			} else if (button) {
				sb.Append(indent + child.name + ": button" + (sprite != null && FinalAlpha(child) < 1f ? " (dimmed)" : "") + "\n");
			} else if (sprite != null && sprite.enabled && sprite.alpha > 0f && sprite.spriteName.StartsWith("button_shadow") == false) {
				sb.Append(indent + child.name + ": sprite " + sprite.spriteName + "\n");
			} else if (child.GetComponent<UITexture>() != null && child.GetComponent<UITexture>().mainTexture != null) {
				sb.Append(indent + child.name + ": texture " + child.GetComponent<UITexture>().mainTexture.name + "\n");
			}
			Describe(child, sb, indent + "  ");
		}
	}

	/// <summary>
	/// A widget's alpha times its parents', as the renderer draws it.
	/// </summary>
	static float FinalAlpha(Transform t)
	{
		float alpha = 1f;
		for (; t != null; t = t.parent) {
			UIWidget widget = t.GetComponent<UIWidget>();
			alpha *= widget != null ? widget.alpha : 1f;
		}
		return alpha;
	}

	void DescribeBoard(Board board, StringBuilder sb, string indent)
	{
		int width = board.GetBoardWidth();
		sb.Append(indent + "Board " + board.GetBoardType() + " " + width + "x" + board.GetBoardHeight() + ", " + board.GetcurrentState() + " (tile number @ screen point):\n");
		for (int y = 0; y < board.GetBoardHeight(); y++) {
			sb.Append(indent + " ");
			for (int x = 0; x < width; x++) {
				Tile tile = board.GetTile(y * width + x);
				Vector3 p = scene.mainCamera.WorldToScreenPoint(tile.transform.position);
				sb.Append(string.Format(CultureInfo.InvariantCulture, " {0,2} @ ({1:0},{2:0})", tile.tileNumber, p.x, p.y));
			}
			sb.Append("\n");
		}
	}
}
