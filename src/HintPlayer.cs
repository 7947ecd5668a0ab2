/*
 * Replays one hint move on the board as a timed coroutine, then removes itself; game and hintInfo
 * must be set before Start runs. The coroutine drags a selection from the first hint tile
 * rightward, then downward, to cover the hinted rectangle. It then confirms the selection, rotates
 * by hintInfo.rotate and unselects, pausing hintSelectInterval between steps. At the end, or at
 * once with no hint tiles, it returns the game to normal state and turns hintCollider off.
 */
using System.Collections;
using UnityEngine;

public class HintPlayer : MonoBehaviour
{
    [HideInInspector]
    public Game game;
    [HideInInspector]
    public HintInfo hintInfo;

    /// <summary>
    /// hintCollider goes on as soon as the component starts and off on both exits of Start.
    /// </summary>
    private void Awake()
    {
        ISingleton<GameManager>.Instance.hintCollider.SetActive(true);
    }

    private IEnumerator Start()
    {
        Board board = game.GetBoard();

        if (hintInfo.lstHintTile.Count == 0)
        {
            // With no move to replay, play and input go straight back to the player.
            game.SetCurrentGameState(GameState.Normal);
            ISingleton<GameManager>.Instance.hintCollider.SetActive(false);
            // Destroy(this) removes only this component, not its GameObject.
            Destroy(this);
            yield break;
        }

        // 시작 위치
        int startIndex = hintInfo.lstHintTile[0];

        // Tile index to grid position, with index = y * width + x; e.g. width 4 and index 5 give x
        // 1, y 1.
        int startX = startIndex % board.GetBoardWidth();
        int startY = startIndex / board.GetBoardWidth();

        int xOffset = 0;
        int yOffset = 0;

        // 오프셋 계산
        for (int i = 0; i < hintInfo.lstHintTile.Count; i++)
        {
            // The offsets are the furthest any hint tile reaches right of and below the start
            // tile; tiles left of or above it add nothing because both offsets start at 0. E.g.
            // width 4 and tiles 5, 6, 9, 10 give offsets 1 and 1.
            int x = hintInfo.lstHintTile[i] % board.GetBoardWidth();
            int y = hintInfo.lstHintTile[i] / board.GetBoardWidth();
            xOffset = Mathf.Max(xOffset, x - startX);
            yOffset = Mathf.Max(yOffset, y - startY);
        }

        // 시작 딜레이
        yield return new WaitForSeconds(ISingleton<GameManager>.Instance.property.hintSelectInterval);

        game.SetStartSelectedIndex(startIndex);
        game.SetEndSelectedIndex(startIndex);
        game.Select(false);

        // x 방향 이동
        for (int i = 0; i < xOffset; i++)
        {
            yield return new WaitForSeconds(ISingleton<GameManager>.Instance.property.hintSelectInterval);

            // Widens along the start row: with start 5 and xOffset 1, the end becomes 6.
            int endIndex = startIndex + (i + 1);
            game.SetEndSelectedIndex(endIndex);
            game.Select(false);
        }

        // y 방향 이동
        for (int i = 0; i < yOffset; i++)
        {
            yield return new WaitForSeconds(ISingleton<GameManager>.Instance.property.hintSelectInterval);

            // Moves the end down the column startX + xOffset: in the same example the end becomes
            // 2 + 2 * 4 = 10.
            int endIndex = (startX + xOffset) + ((startY + i + 1) * board.GetBoardWidth());
            game.SetEndSelectedIndex(endIndex);
            game.Select(false);
        }

        // 최종 이동 후 선택 딜레이
        yield return new WaitForSeconds(ISingleton<GameManager>.Instance.property.hintSelectInterval);
        // Select(true) is called once, after the full rectangle is set.
        game.Select(true);
        yield return new WaitForSeconds(ISingleton<GameManager>.Instance.property.hintSelectInterval);

        // A square selection with rotate 2 is replayed as two RotateForHint(3) calls, each
        // followed by its rotation time plus the interval; any other case makes one call with
        // hintInfo.rotate.
        if (xOffset == yOffset && hintInfo.rotate == 2)
        {
            for (int i = 0; i < hintInfo.rotate; ++i)
            {
                game.UpdatePivot();
                game.RotateForHint(3);
                float time = game.GetRotationTime();
                yield return new WaitForSeconds(ISingleton<GameManager>.Instance.property.hintSelectInterval + time);
            }
        }
        else
        {
            game.UpdatePivot();
            game.RotateForHint(hintInfo.rotate);
            float time = game.GetRotationTime();
            yield return new WaitForSeconds(ISingleton<GameManager>.Instance.property.hintSelectInterval + time);
        }
        
        game.Unselect();
        ISingleton<SoundManager>.Instance.PlaySound("unselect");

        // Control returns to the player in the Select state before the component removes itself.
        game.SetCurrentGameState(GameState.Normal);
        game.SetCurrentState(ControlState.Select);

        ISingleton<GameManager>.Instance.hintCollider.SetActive(false);

        Destroy(this);
    }
}
