using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SetBackground : MonoBehaviour
{
    //True = camera, false = text
    [SerializeField] private bool isCamera;

    // Update is called once per frame
    void Update()
    {
        //Set background camera
        if (isCamera)
        {
            // Read every frame so a palette picked in the store shows at once.
            GetComponent<Camera>().backgroundColor = GameManager.Instance.colorList.background;
        }
        else //Set text background
        {
            GetComponent<TextMeshPro>().color = GameManager.Instance.colorList.Textbackground;
        }
    }
}
