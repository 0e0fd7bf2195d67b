using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LORDEVIKLogoManager : MonoBehaviour
{

    public bool startLoad;
    public GameObject load;

    // Update is called once per frame
    void Update()
    {
        //Desactiva este logo al tocar la pantalla
        if (Input.touchCount > 0)
        {
            // Any touch asks the logo animation to skip.
            GetComponent<Animator>().SetBool("skip", true);
        }

        // Activating load first keeps the scene change from starting twice.
        if (startLoad && !load.activeSelf)
        {
            load.SetActive(true);
            StartCoroutine(ChangeScene());
        }
    }

    // Si la animación no termina en el tiempo establecido 
    // la escena cambiara de forma forzada
    static IEnumerator ChangeScene()
    {
        // Waits a random 1 to 3 s before loading the Game scene.
        yield return new WaitForSeconds(Random.Range(1f, 3f));
        SceneManager.LoadSceneAsync("Game");
    }
}
