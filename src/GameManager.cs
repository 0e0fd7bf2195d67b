/*
 * Runs the core swipe-matching game. It picks a character color from the active palette, reads one
 * touch swipe per gesture, and compares the level's color on the swiped side against that color. A
 * match goes through Correct and changeColor: a point is added, a new color is picked and
 * SetRandomColor.start is cleared so the level rerolls. A miss goes through GameOver and
 * ExplodeAndShowMessage. Restart, reached from the game-over interface, turns points and elapsed
 * time into a score, money and record, saves them and swaps back to the menu through ChangeScene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance { get; private set; }
    /// <summary>
    /// Holds the touch position from the Began frame until the Ended frame of the same gesture.
    /// </summary>
    private Vector2 initialSwipe = new Vector2();
    private Vector2 finalSwipe = new Vector2();

    public enum Direction
    {
        none,
        up,
        down,
        left,
        right
    }
    public Direction swipe;

    [Header("Settings")]
    public Camera came;
    public Canvas canv;

    [Header("Game")]
    public Color characterColor;
    public Pallete colorList;
    public LevelManager actualLevel;

    [Space]
    public TextMeshPro textPoints;
    public GameObject timeObject;

    public GameObject GameOverMessage;
    public bool playing;
    public List<float> times;
    /// <summary>
    /// Seconds since the last correct swipe (or since play began); appended to times and zeroed in
    /// Correct.
    /// </summary>
    float MediumTime;
    public GameObject loadObject;

    [Header("Menu")]
    public GameObject logoNoColor;
    [SerializeField] private TextMeshProUGUI puntText;
    [SerializeField] private Image startButton;

    public GameObject store;
    public TextMeshProUGUI moneyText;

    [Header("Gameplay")]
    [SerializeField] float swipeMinX;
    [SerializeField] float swipeMinY;
    public SpriteRenderer player;
    public ParticleSystem playerParticules;

    [Header("Data")]
    public int points;
    /// <summary>
    /// Total play seconds for the round, used as the divisor for the score in Restart.
    /// </summary>
    public float time;
    public float medium;
    public int finalPuntuation;
    public int record;
    public int money;
    /// <summary>
    /// Indexed by StoreManager's id; an entry is true once that palette has been bought.
    /// </summary>
    public bool[] buyed;
    public bool gameOver;

    [Header("Scenes")]
    public GameObject game;
    public GameObject menu;

    [Header("Effects")]
    public AudioClip swipeEffect;
    public AudioClip explosionEffect;
    [Space]
    public AudioClip openEffect;
    public AudioClip closeEffect;





    private void Start()
    {
        Instance = this;

        if (Instance == this)
        {
            // When the device model begins with the split string, the first piece of the split is
            // empty. In that case the camera size and canvas scale are changed for that screen.
            if (SystemInfo.deviceModel.Split("Samsung Galaxy Z")[0] == "Samsung Galaxy Z" || SystemInfo.deviceModel.Split("Samsung Galaxy Z")[0] == "")
            {
                came.orthographicSize = 8.88f;
                canv.scaleFactor = .63f;
            }
            // The starting color is a random index into the active palette's colors.
            int randomColor = UnityEngine.Random.Range(0, colorList.color.Length);
            characterColor = colorList.color[randomColor];

            //Load data
            DataToSave data = GetComponent<DataManager>().LoadData();
            // LoadData is reached through GetComponent, so DataManager must sit on this same
            // object. When no save file exists it returns null, and the inspector values of
            // record, money and buyed stay in use.
            if (data != null)
            {
                record = data.puntuation;
                money = data.money;
                buyed = data.buyed;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

        // The money, color and points displays are refreshed every frame, including while the menu
        // is shown.
        moneyText.text = "Money X " + money.ToString();


        player.color = characterColor;
        textPoints.text = points.ToString();

        //Reset the level activation
        if (actualLevel.gameObject.activeSelf)
        {
            // Correct sets 'activate' to true. Clearing it on the next Update leaves it true for
            // only the frame in which Correct ran.
            actualLevel.GetComponent<Animator>().SetBool("activate", false);
        }

        if (puntText.gameObject.activeSelf)
        {
            puntText.text = "Recr. = " + record.ToString();
        }

        // On the first frame the game view is active, this only switches playing on and returns,
        // so timing and input start on the following frame.
        if (!playing && !gameOver && game.activeSelf)
        {
            playing = true;
            return;
        }
        else
        {
            if (game.activeSelf)
            {
                if (!gameOver && playing)
                {
                    // Both clocks advance only during live play, so time spent on the game-over
                    // message does not lower the score.
                    time += Time.deltaTime;
                    MediumTime += Time.deltaTime;

                }

                //Swipe
                if (Input.touchCount > 0 && !gameOver && playing)
                {

                    // Only the first touch is read; further fingers are ignored.
                    Touch touch = Input.GetTouch(0);

                    if (touch.phase == TouchPhase.Began)
                    {
                        // Began records the start point and ends this frame's work. The swipe is
                        // judged when the same touch reports Ended in a later frame.
                        initialSwipe = touch.position;
                        return;
                    }

                    if (touch.phase == TouchPhase.Ended)
                    {
                        finalSwipe = touch.position;

                        // These are absolute distances along each axis. Building them from zeroed
                        // vectors keeps just one component.
                        float magnitud = (new Vector2(0, finalSwipe.y) - new Vector2(0, initialSwipe.y)).magnitude;
                        float magnitud_x = (new Vector2(0, finalSwipe.x) - new Vector2(0, initialSwipe.x)).magnitude;

                        // Vertical is tested first, so it wins even when the horizontal move is
                        // larger. Example: a touch from (100,100) to (400,180) with swipeMinY 50
                        // gives a vertical distance of 80, which is over 50, so the swipe counts
                        // as up despite moving 300 pixels sideways.
                        if (magnitud > swipeMinY)
                        {
                            float sign = Mathf.Sign(finalSwipe.y - initialSwipe.y);
                            if (sign > 0)
                            {
                                swipe = Direction.up;
                            }
                            else if (sign < 0)
                            {
                                swipe = Direction.down;
                            }
                            else
                            {
                                swipe = Direction.none;
                                return;
                            }
                        }
                        else if (magnitud_x > swipeMinX)
                        {
                            float sign = Mathf.Sign(finalSwipe.x - initialSwipe.x);
                            if (sign > 0)
                            {
                                swipe = Direction.right;
                            }
                            else if (sign < 0)
                            {
                                swipe = Direction.left;
                            }
                            else
                            {
                                swipe = Direction.none;
                                return;
                            }
                        }
                        else
                        {
                            swipe = Direction.none;
                            return;
                        }

                        //Reproduce sound
                        AudioManager.instance.Reproduce(swipeEffect);

                        //movement
                        switch (swipe)
                        {
                            // Only swipes that passed a threshold reach this point and play
                            // swipeEffect. Each side passes an Animator direction value (up 0,
                            // down .33, left .66, right 1) to Correct or GameOver, depending on
                            // whether that side's color equals characterColor.
                            case Direction.up:
                                if (actualLevel.up == characterColor)
                                {
                                    Correct(0);
                                }
                                else
                                {
                                    GameOver(0);
                                }
                                return;
                            case Direction.down:
                                if (actualLevel.down == characterColor)
                                {
                                    Correct(.33f);
                                }
                                else
                                {
                                    GameOver(.33f);
                                }
                                return;
                            case Direction.left:
                                if (actualLevel.left == characterColor)
                                {
                                    Correct(.66f);
                                }
                                else
                                {
                                    GameOver(.66f);
                                }
                                return;
                            case Direction.right:
                                if (actualLevel.right == characterColor)
                                {
                                    Correct(1);
                                }
                                else
                                {
                                    GameOver(1);
                                }
                                return;
                            case Direction.none:
                                return;
                        }
                        return;
                    }
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Returns actual unless it is null, in which case cl is returned. Since T is unconstrained, a
    /// value-type actual never equals null, so actual comes back.
    /// </summary>
    public static T SetInstance<T>(T actual, T cl)
    {
        if (actual == null)
        {
            return cl;
        }
        return actual;
    }

    /// <summary>
    /// Each entry in times is the interval between consecutive correct swipes; the first is
    /// measured from the start of play.
    /// </summary>
    void Correct(float direction)
    {
        Debug.Log("Correct!");
        actualLevel.GetComponent<Animator>().SetFloat("direction", direction);
        actualLevel.GetComponent<Animator>().SetBool("activate", true);

        times.Add(MediumTime);
        MediumTime = 0;

        StartCoroutine(changeColor());
    }

    /// <summary>
    /// The particle start color is set to the character color before the level's gameOver animation
    /// plays. Setting gameOver also stops TimeController's clock and makes
    /// GameOverMessagesController start filling in its stats.
    /// </summary>
    void GameOver(float direction)
    {
        ParticleSystem.MainModule main = playerParticules.main;
        main.startColor = new ParticleSystem.MinMaxGradient(characterColor);


        actualLevel.GetComponent<Animator>().SetFloat("direction", direction);
        actualLevel.GetComponent<Animator>().SetBool("gameOver", true);
        swipe = Direction.none;
        playing = false;
        gameOver = true;

        StartCoroutine(ExplodeAndShowMessage());
    }

    /// <summary>
    /// The point is added only after the 0.2 s delay. characterColor changes before start is
    /// cleared, so SetRandomColor's next Update builds the new level around the new color.
    /// </summary>
    IEnumerator changeColor()
    {
        yield return new WaitForSeconds(.2f);
        points++;
        int randomColor = UnityEngine.Random.Range(0, colorList.color.Length);
        characterColor = colorList.color[randomColor];
        actualLevel.GetComponent<SetRandomColor>().start = false;
    }


    /// <summary>
    /// Score is points per second times 100; for example, 12 points over 8 s gives 12 / 8 * 100 =
    /// 150. That score is added to money and may become the record. SaveData runs after these
    /// updates because DataToSave reads the fields when it is built. The logo and start button use
    /// textColor at the same index as the new color, so textColor needs at least as many entries as
    /// color.
    /// </summary>
    public void Restart()
    {
        finalPuntuation = (int)(points / time * 100);
        money += finalPuntuation;
        if (finalPuntuation > record) record = finalPuntuation;
        DataManager.instance.SaveData();
        GameOverMessage.GetComponent<Animator>().SetBool("Exit", true);

        int randomColor = UnityEngine.Random.Range(0, colorList.color.Length);
        characterColor = colorList.color[randomColor];

        if (logoNoColor.activeSelf)
        {
            logoNoColor.GetComponent<Image>().color = colorList.textColor[randomColor];
            startButton.color = colorList.textColor[randomColor];
        }

        points = 0;
        time = 0;
        medium = 0;
        actualLevel.GetComponent<Animator>().SetBool("gameOver", false);
        actualLevel.GetComponent<SetRandomColor>().start = false;
        gameOver = false;

        StartCoroutine(ChangeScene(game, menu));

        logoNoColor.SetActive(true);
    }

    /// <summary>
    /// Deactivates des and activates ac, in that argument order. Between the close and open sounds
    /// there is a 0.15 s wait while the loading overlay's 'close' flag is true. The coroutine runs
    /// on whichever component started it.
    /// </summary>
    public IEnumerator ChangeScene(GameObject des, GameObject ac)
    {
        AudioManager.instance.Reproduce(closeEffect);
        loadObject.GetComponent<Animator>().SetBool("close", true);
        yield return new WaitForSeconds(.15f);
        AudioManager.instance.Reproduce(openEffect);

        des.SetActive(false);
        ac.SetActive(true);
        loadObject.GetComponent<Animator>().SetBool("close", false);
    }

    /// <summary>
    /// The explosion sound comes 0.1 s after the miss, and the message appears 0.5 s after that.
    /// 'Exit' is set to false so the message's Animator shows it rather than leaving it.
    /// </summary>
    IEnumerator ExplodeAndShowMessage()
    {
        yield return new WaitForSeconds(.1f);
        AudioManager.instance.Reproduce(explosionEffect);
        yield return new WaitForSeconds(.5f);
        GameOverMessage.SetActive(true);
        GameOverMessage.GetComponent<Animator>().SetBool("Exit", false);
    }
}
