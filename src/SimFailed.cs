/*
 * Counterpart of SimCompleted: opens the same game-over menu but starts its end sequence with
 * false.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SimFailed : Menu
{
    public void EndGame()
    {
        MenuManager.Instance.ShowMenu(PlayerManager.Instance.gameOver);
        PlayerManager.Instance.gameOver.StartEndGame(false);
    }
}
