// The example host: the part Unity's player does for the game's scripts. It builds the "Logo" and "Game"
// scenes out of GameObjects and the scripts' real classes (private serialized fields set by reflection, as
// Unity's loader does), steps frames on the stand-in engine in stubs/ and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    const string Usage = "commands: swipe X0 Y0 X1 Y1 | tap NAME | wait SECONDS";

    public static void Main()
    {
        Start();
        Console.WriteLine(Usage + "\n" + Engine.Screen());
        for (string line; (line = Console.ReadLine()) != null;)
            Console.WriteLine(Run(line));
    }

    public static void Start()
    {
        Engine.scenes["Logo"] = Logo;
        Engine.scenes["Game"] = Game;
        Engine.Load("Logo");
    }

    // Runs one typed command, then one second of frames, and gives the screen.
    public static string Run(string line)
    {
        // RemoveEmptyEntries keeps doubled spaces from making empty words, and a blank line gives
        // no words at all, so the switch sees "" and falls to the usage text.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            // The first word picks the command. Any word that is not swipe, tap or wait returns
            // the usage text without stepping any frame.
            switch (words.Length > 0 ? words[0] : "")
            {
                case "swipe":
                    // The range takes exactly words 1 to 4 as the two points, and any extra words
                    // are ignored. With fewer than five words the slice throws, and the catch
                    // below turns that into the usage text.
                    float[] p = Array.ConvertAll(words[1..5], float.Parse);
                    // Each Touch call steps its own frame, so a swipe spends two frames, one with
                    // the touch Began at the start point and one with it Ended at the end point,
                    // before the second that follows.
                    Touch(TouchPhase.Began, p[0], p[1]);
                    Touch(TouchPhase.Ended, p[2], p[3]);
                    break;
                case "tap":
                    // The rest of the line is joined back with single spaces, so a name that holds
                    // a space can be tapped. "tap" alone gives an empty name, which finds no
                    // object.
                    if (!Engine.Tap(string.Join(' ', words[1..])))
                        Console.WriteLine("no button to tap there");
                    break;
                case "wait":
                    // The wait is stepped here and then one more second runs below, so "wait 2"
                    // steps three seconds and "wait 0" steps just that one.
                    Frames(float.Parse(words[1]));
                    break;
                default:
                    return Usage;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            return Usage;
        }
        // Every accepted command, tap misses included, is followed by a second of frames, so the
        // screen shown has settled after the command.
        Frames(1);
        return $"-- scene {Engine.scene} --\n{Engine.Screen()}";
    }

    public static void Frames(float seconds)
    {
        // The frame count is rounded, so at 1/60 s a frame 1 s gives 60 frames and 0.1 s gives 6.
        // Anything under half a frame, and any negative time, gives none.
        for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--)
            Engine.Step();
    }

    // A touch at that point, y upward, for one frame.
    static void Touch(TouchPhase phase, float x, float y)
    {
        // This replaces any earlier touches. Engine.Step clears Input.touches at the end of the
        // frame, so the scripts see this touch in exactly one frame.
        Input.touches = new[] { new Touch { phase = phase, position = new Vector2(x, y) } };
        Engine.Step();
    }

    /// <summary>
    /// The Animator, the logo manager and LogoClip share one object, because LogoClip reaches both
    /// of the others through GetComponent on its own object.
    /// </summary>
    static void Logo()
    {
        GameObject logo = Add<Image>("Logo", null).gameObject;
        logo.AddComponent<Animator>();
        // The loading object starts inactive and is handed only to the logo manager.
        GameObject load = Make("Loading", null, false);
        load.AddComponent<Image>();
        logo.AddComponent<LORDEVIKLogoManager>().load = load;
        logo.AddComponent<LogoClip>();
    }

    static void Game()
    {
        // Each palette is a price, a background, a text background, five colours and five text
        // colours, all as hex. Its index here is the store id and the slot in buyed.
        Pallete[] palletes =
        {
            MakePallete(0, "20232A", "3A3F4B", "E63946 2A9D8F E9C46A 457B9D F4A261", "FFB3BA BAFFC9 FFF5BA BAE1FF FFD8B1"),
            MakePallete(100, "F1FAEE", "A8DADC", "1D3557 E76F51 8AB17D 6D597A B56576", "457B9D F4A261 C9E4CA 9A8C98 E5989B"),
            MakePallete(250, "000000", "222222", "FF0000 00FF00 0000FF FFFF00 FF00FF", "FF8080 80FF80 8080FF FFFF80 FF80FF"),
        };
        Camera camera = Add<Camera>("Main Camera", null);
        Set(camera.gameObject.AddComponent<SetBackground>(), "isCamera", true);
        Canvas canvas = Add<Canvas>("Canvas", null);
        MenuInterface menuInterface = canvas.gameObject.AddComponent<MenuInterface>();

        // The data manager, the audio manager and the AudioSource sit on the manager's own object,
        // where the stub's GetComponent, which searches only one object, can find them.
        GameManager manager = Add<GameManager>("GameManager", null);
        manager.gameObject.AddComponent<DataManager>();
        manager.gameObject.AddComponent<AudioManager>();
        manager.gameObject.AddComponent<AudioSource>();
        manager.came = camera;
        manager.canv = canvas;
        manager.colorList = palletes[0];
        manager.times = new List<float>();
        // One flag per palette, indexed by the store id given below.
        manager.buyed = new bool[palletes.Length];
        // These are the minimum swipe lengths along each axis. A 60 by 60 move, for example, stays
        // under both.
        Set(manager, "swipeMinX", 100f);
        Set(manager, "swipeMinY", 100f);
        manager.swipeEffect = new AudioClip { name = "swipe" };
        manager.explosionEffect = new AudioClip { name = "explosion" };
        manager.openEffect = new AudioClip { name = "open" };
        manager.closeEffect = new AudioClip { name = "close" };

        manager.menu = Make("Menu", canvas.gameObject);
        manager.logoNoColor = Add<Image>("Logo", manager.menu).gameObject;
        Button start = Add<Button>("Start", manager.menu);
        start.onClick = menuInterface.StartGame;
        Set(manager, "startButton", start.gameObject.AddComponent<Image>());
        Set(manager, "puntText", Add<TextMeshProUGUI>("Record", manager.menu));
        manager.moneyText = Add<TextMeshProUGUI>("Money", manager.menu);
        Add<Button>("Store", manager.menu).onClick = menuInterface.Store;

        manager.store = Make("Store panel", canvas.gameObject, false);
        // Objects are named from 1 (Palette1, Price1, Preview1) while the StoreManager id counts
        // from 0, so Palette2 sells palettes[1] and sets buyed[1].
        for (int i = 0; i < palletes.Length; i++)
        {
            Button button = Add<Button>("Palette" + (i + 1), manager.store);
            StoreManager seller = button.gameObject.AddComponent<StoreManager>();
            button.onClick = seller.Buy;
            Set(seller, "pallete", palletes[i]);
            Set(seller, "id", i);
            Set(seller, "textMoney", Add<TextMeshProUGUI>("Price" + (i + 1), button.gameObject));
            SetPallete preview = Add<SetPallete>("Preview" + (i + 1), button.gameObject);
            Set(preview, "representation", palletes[i]);
            // Five swatches, one for each of the palette's five colours.
            for (int c = 1; c <= 5; c++)
                Add<Image>($"Palette{i + 1} colour{c}", preview.gameObject);
        }
        Add<Button>("Exit", manager.store).onClick = menuInterface.ExitStore;

        // The game root has no parent and starts inactive, so none of its scripts start or update
        // until something activates it.
        manager.game = Make("Game", null, false);
        manager.actualLevel = Add<LevelManager>("Level", manager.game);
        manager.actualLevel.gameObject.AddComponent<SetRandomColor>();
        manager.actualLevel.gameObject.AddComponent<Animator>();
        // The child order up, down, left, right is the order in which GetChild indexes the sides.
        foreach (string side in new[] { "up", "down", "left", "right" })
            Add<SpriteRenderer>(side, manager.actualLevel.gameObject);
        manager.player = Add<SpriteRenderer>("Player", manager.game);
        manager.playerParticules = manager.player.gameObject.AddComponent<ParticleSystem>();
        manager.textPoints = Add<TextMeshPro>("Points", manager.game);
        Set(manager.textPoints.gameObject.AddComponent<SetBackground>(), "isCamera", false);
        manager.timeObject = Make("Time", manager.game);
        // The timer script and the text it writes to share the Time object.
        Set(manager.timeObject.AddComponent<TimeController>(), "text", manager.timeObject.AddComponent<TextMeshProUGUI>());

        manager.GameOverMessage = Make("GameOverMessage", canvas.gameObject, false);
        manager.GameOverMessage.AddComponent<Animator>();
        manager.GameOverMessage.AddComponent<ExitClip>();
        GameOverMessagesController figures = manager.GameOverMessage.AddComponent<GameOverMessagesController>();
        Set(figures, "points", Add<TextMeshProUGUI>("Final points", manager.GameOverMessage));
        Set(figures, "time", Add<TextMeshProUGUI>("Final time", manager.GameOverMessage));
        Set(figures, "medie", Add<TextMeshProUGUI>("Medium", manager.GameOverMessage));
        // Continue runs GameInterface.GameOver, which is added to the message object itself.
        Add<Button>("Continue", manager.GameOverMessage).onClick = manager.GameOverMessage.AddComponent<GameInterface>().GameOver;

        // The load curtain starts active, and its Animator carries the open and close parameters.
        manager.loadObject = Make("Load curtain", canvas.gameObject);
        manager.loadObject.AddComponent<Animator>();
    }

    /// <summary>
    /// The GameObject constructor has already put the object in Engine.objects. Its parent then
    /// decides activeInHierarchy, so a child of an inactive object stays hidden even when it is
    /// active itself.
    /// </summary>
    static GameObject Make(string name, GameObject parent, bool active = true)
    {
        GameObject made = new GameObject(name);
        made.transform.parent = parent?.transform;
        made.SetActive(active);
        return made;
    }

    /// <summary>
    /// Each component gets its own new object, which is a child of parent (or a root object when
    /// parent is null). The component takes the object's name.
    /// </summary>
    static T Add<T>(string name, GameObject parent) where T : Component, new() => Make(name, parent).AddComponent<T>();

    /// <summary>
    /// Only non-public instance fields are looked up. If the name is wrong, or the field is public,
    /// GetField gives null and SetValue throws a NullReferenceException.
    /// </summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    static Pallete MakePallete(int price, string background, string textBackground, string colors, string textColors)
    {
        Pallete pallete = ScriptableObject.CreateInstance<Pallete>();
        pallete.price = price;
        pallete.background = Rgb(background);
        pallete.Textbackground = Rgb(textBackground);
        pallete.color = Array.ConvertAll(colors.Split(' '), Rgb);
        pallete.textColor = Array.ConvertAll(textColors.Split(' '), Rgb);
        return pallete;
    }

    /// <summary>
    /// The hex digits are read as one integer and split into bytes, so "0080FF" gives r 0, g
    /// 128/255 and b 1. Alpha keeps the constructor's default of 1.
    /// </summary>
    static Color Rgb(string hex)
    {
        int v = Convert.ToInt32(hex, 16);
        return new Color((v >> 16) / 255f, (v >> 8 & 255) / 255f, (v & 255) / 255f);
    }
}

// The logo clip's end, as the clip's last key does in Unity: it sets startLoad after 3 s, or at once when skipped.
public class LogoClip : MonoBehaviour
{
    /// <summary>
    /// These are seconds of clip played, counted up by the fixed frame time, so about 180 frames
    /// pass before 3 s at 1/60 s.
    /// </summary>
    float played;

    void Update()
    {
        played += Time.deltaTime;
        // Once either condition holds, startLoad is set again on every later frame.
        if (played >= 3 || GetComponent<Animator>().GetBool("skip"))
            GetComponent<LORDEVIKLogoManager>().startLoad = true;
    }
}

// The game-over message's exit clip: once its Animator has Exit, the message leaves the screen.
public class ExitClip : MonoBehaviour
{
    /// <summary>
    /// This only hides the message. Nothing here shows it again.
    /// </summary>
    void Update()
    {
        if (GetComponent<Animator>().GetBool("Exit"))
            gameObject.SetActive(false);
    }
}
