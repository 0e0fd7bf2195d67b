/*
 * Rerolls the four side colors of the LevelManager on this object whenever start is false, then
 * sets start so it runs once per reroll. GameManager clears start after each correct swipe and on
 * Restart. One side, picked at random, gets GameManager's characterColor. Each other side gets a
 * random palette color that no side currently holds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(LevelManager))]
public class SetRandomColor : MonoBehaviour
{
    public bool start;

    // Update is called once per frame
    void Update()
    {
        if (!start)
        {
            start = true;
            // The index picks the side (0 up, 1 down, 2 left, 3 right) that receives the character
            // color.
            int correct = UnityEngine.Random.Range(0, 4);
            for (int i = 0; i < 4; i++)
            {
                if (correct != i)
                {
                    int color = UnityEngine.Random.Range(0, GameManager.Instance.colorList.color.Length);
                    LevelManager m = GetComponent<LevelManager>();
                    // The check compares against all four current sides, including ones not yet
                    // reassigned in this pass that still hold last level's colors.
                    if (m.up != GameManager.Instance.colorList.color[color] && m.left != GameManager.Instance.colorList.color[color] && m.down != GameManager.Instance.colorList.color[color] && m.right != GameManager.Instance.colorList.color[color])
                    {
                        switch (i)
                        {
                            case 0:
                                m.up = GameManager.Instance.colorList.color[color];
                                continue;
                            case 1:
                                m.down = GameManager.Instance.colorList.color[color];
                                continue;
                            case 2:
                                m.left = GameManager.Instance.colorList.color[color];
                                continue;
                            case 3:
                                m.right = GameManager.Instance.colorList.color[color];
                                continue;

                        }
                    }
                    else
                    {
                        // A color that a side already holds is rejected, and the same index is
                        // tried again with a new random pick.
                        i -= 1;
                    }
                }
                else
                {
                    // The continue statements in these switches move on to the next side; the for
                    // loop's own increment still runs.
                    LevelManager m = GetComponent<LevelManager>();
                    switch (i)
                    {
                        case 0:
                            m.up = GameManager.Instance.characterColor;
                            continue;
                        case 1:
                            m.down = GameManager.Instance.characterColor;
                            continue;
                        case 2:
                            m.left = GameManager.Instance.characterColor;
                            continue;
                        case 3:
                            m.right = GameManager.Instance.characterColor;
                            continue;
                    }
                }

            }

        }
    }
}
