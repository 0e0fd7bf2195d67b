using UnityEngine;
using UnityEngine.UI;

public class SetPallete : MonoBehaviour
{
    [SerializeField] Pallete representation;

    // Update is called once per frame
    void Update()
    {
        // Needs five Image children and at least five colours in the palette.
        for (int i = 0; i < 5; i++)
            transform.GetChild(i).GetComponent<Image>().color = representation.color[i];
    }
}
