/*
 * Button handlers for the menu: start a round through GameManager.ChangeScene, and open or close
 * the store.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuInterface : MonoBehaviour
{
    public void StartGame()
    {
        StartCoroutine(GameManager.Instance.ChangeScene(GameManager.Instance.menu, GameManager.Instance.game));
        GameManager.Instance.GameOverMessage.SetActive(false);
    }

    public void Store()
    {
        GameManager.Instance.store.SetActive(true);
    }

    public void ExitStore()
    {
        GameManager.Instance.store.SetActive(false);
    }

}
