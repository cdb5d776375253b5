/*
 * Switches to the shared game-over menu and starts its end sequence with true.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SimCompleted : Menu
{
    public void EndGame()
    {
        MenuManager.Instance.ShowMenu(PlayerManager.Instance.gameOver);
        PlayerManager.Instance.gameOver.StartEndGame(true);
    }
}
