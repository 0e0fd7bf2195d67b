/*
 * Handles the game-over button: clears swipe intervals, resets the shared timer, hides the message
 * and restarts.
 */
using UnityEngine;

public class GameInterface : MonoBehaviour
{
    public void GameOver()
    {
    GameManager.Instance.times.Clear();
    TimeController.t = new TimeController.TimeH();
        GameManager.Instance.GameOverMessage.GetComponent<Animator>().SetBool("Exit", true);
        GameManager.Instance.Restart();

    }
}
