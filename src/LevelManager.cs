/*
 * Holds the four side colors of a level and paints them every frame onto its children in order:
 * up, down, left, right.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public Color up, down, left, right;

    void Update()
    {
        transform.GetChild(0).GetComponent<SpriteRenderer>().color = up;
        transform.GetChild(1).GetComponent<SpriteRenderer>().color = down;
        transform.GetChild(2).GetComponent<SpriteRenderer>().color = left;
        transform.GetChild(3).GetComponent<SpriteRenderer>().color = right;

    }
}
