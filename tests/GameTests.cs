// Tests of the game, driven through the example's own scenes, frame step and commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The engine's state is static, so each test rebuilds the logo scene in the constructor, and tests
/// run one at a time.
/// </summary>
public class GameTests : IDisposable
{
    // Swipes toward up, down, left and right, in the order of the level's children.
    static readonly string[] Moves = { "500 500 500 800", "500 500 500 200", "500 500 200 500", "500 500 800 500" };
    /// <summary>
    /// Each test saves into its own new temporary folder, which is deleted in Dispose, so no saved
    /// data carries over to the next test.
    /// </summary>
    readonly string folder = Directory.CreateTempSubdirectory().FullName;
    readonly TextWriter original = Console.Out;
    /// <summary>
    /// This captures everything the stubs print, such as "sound: ..." and "error: ...", so tests
    /// can check it.
    /// </summary>
    readonly StringWriter console = new StringWriter();

    static GameManager Game => GameManager.Instance;
    /// <summary>
    /// The order up, down, left, right matches both Moves and the order of the level's children.
    /// </summary>
    static Color[] Sides => new[] { Game.actualLevel.up, Game.actualLevel.down, Game.actualLevel.left, Game.actualLevel.right };

    public GameTests()
    {
        Application.persistentDataPath = folder;
        Console.SetOut(console);
        Host.Start();
    }

    public void Dispose()
    {
        Console.SetOut(original);
        Directory.Delete(folder, true);
    }

    /// <summary>
    /// This goes straight to the Game scene, skipping the logo. Six frames let every active script
    /// run Start and a few Updates.
    /// </summary>
    static void Menu()
    {
        Engine.Load("Game");
        Host.Frames(.1f);
    }

    static void Play()
    {
        Menu();
        // Run adds a second of frames after the tap, which is enough for the curtain to swap the
        // menu for the game.
        Host.Run("tap Start");
    }

    /// <summary>
    /// For example, side 0 moves from 500,500 to 500,800, which is 300 upward and well past the 100
    /// minimum.
    /// </summary>
    static string Swipe(int side) => Host.Run("swipe " + Moves[side]);

    // One correct swipe, then one toward another colour.
    static void EndGame()
    {
        // The first swipe scores, so points and times are not empty. The second swipe goes toward
        // a side of another colour and ends the game.
        Swipe(Array.IndexOf(Sides, Game.characterColor));
        Swipe(Array.FindIndex(Sides, c => c != Game.characterColor));
    }

    [Fact]
    public void LogoSkipsOnTouchAndLoadsTheGameOnce()
    {
        Animator logo = GameObject.Find("Logo").GetComponent<Animator>();
        // A swipe of zero length still delivers a touch, and that touch is what sets skip.
        Assert.Contains("Loading: ", Host.Run("swipe 0 0 0 0"));
        Assert.True(logo.GetBool("skip"));
        // The 120 frames are two more seconds at 1/60 s, on top of the second that Run has already
        // stepped.
        for (int frame = 0; Engine.scene == "Logo"; frame++)
        {
            Assert.True(frame < 120);   // 3 s after the touch at most
            Engine.Step();
        }
        // The Load happens at the end of a Step, so one more frame is needed to run the new
        // scene's Start methods.
        Engine.Step();
        GameManager loaded = Game;
        Assert.Contains("Start: [button]", Host.Run("wait 3"));
        // Three seconds later the manager is the same object, so the scene was not built a second
        // time.
        Assert.Same(loaded, Game);
    }

    [Fact]
    public void StartReadsGameDatAndFitsTheDevice()
    {
        Menu();
        // The temporary folder starts empty, so there is no save file and the data manager reports
        // it through LogError.
        Assert.Contains("error: error not file", console.ToString());
        Assert.Contains(Game.characterColor, Game.colorList.color);
        // Without DEVICE_MODEL the fallback model is used, and the camera keeps its default size
        // of 5.
        Assert.Equal(5, Game.came.orthographicSize);
        (Game.record, Game.money, Game.buyed) = (7, 42, new[] { false, true, false });
        DataManager.instance.SaveData();

        Environment.SetEnvironmentVariable("DEVICE_MODEL", "Samsung Galaxy Z Fold5");
        try
        {
            Engine.Load("Game");
            // "wait 0" still steps one second, which is enough for the reloaded scene to read the
            // save.
            string screen = Host.Run("wait 0");
            Assert.Contains("Record: \"Recr. = 7\"", screen);
            Assert.Contains("Money: \"Money X 42\"", screen);
            Assert.Equal(new[] { false, true, false }, Game.buyed);
            Assert.Contains(", size 8.88", screen);
            Assert.Contains("Canvas: scale 0.63", screen);
        }
        finally
        {
            // The variable is cleared even if an assert fails, so later tests see the fallback
            // model again.
            Environment.SetEnvironmentVariable("DEVICE_MODEL", null);
        }
    }

    [Fact]
    public void StartGameSwapsTheMenuForTheGameBehindTheCurtain()
    {
        Menu();
        Animator curtain = Game.loadObject.GetComponent<Animator>();
        // The message is shown first so the test can check that Start hides it.
        Game.GameOverMessage.SetActive(true);
        Assert.True(Engine.Tap("Start"));
        Assert.False(Game.GameOverMessage.activeSelf);
        Assert.True(curtain.GetBool("close"));
        // Right after the tap the menu is still up, because the swap waits for the curtain.
        Assert.True(Game.menu.activeSelf);
        // Within 0.2 s, or 12 frames, the curtain has opened again and the game has replaced the
        // menu.
        Host.Frames(.2f);
        Assert.False(curtain.GetBool("close"));
        Assert.False(Game.menu.activeSelf);
        Assert.True(Game.game.activeSelf);
        // The close sound plays before the open sound, in that order.
        Assert.Contains("sound: close\nsound: open", console.ToString());
    }

    [Fact]
    public void LevelPaintsOneSideInThePlayersColour()
    {
        Play();
        Assert.Contains(Game.characterColor, Sides);
        Assert.All(Sides, c => Assert.Contains(c, Game.colorList.color));
        for (int i = 0; i < 4; i++)
            Assert.Equal(Sides[i], Game.actualLevel.transform.GetChild(i).GetComponent<SpriteRenderer>().color);

        for (int level = 0; level < 20; level++)   // the other sides take colours no side shows yet
        {
            // Clearing the flag before each frame asks for a fresh colouring of the level, 20
            // times over.
            Game.actualLevel.GetComponent<SetRandomColor>().start = false;
            Engine.Step();
            Color[] others = Sides.Where(c => c != Game.characterColor).ToArray();
            Assert.Equal(others.Length, others.Distinct().Count());
        }
    }

    [Fact]
    public void SwipeTowardThePlayersColourScoresInEachDirection()
    {
        Play();
        // A move of 60 on each axis is under both 100 minimums, so it neither scores nor plays the
        // swipe sound.
        Host.Run("swipe 500 500 560 560");
        Assert.Equal(0, Game.points);
        Assert.DoesNotContain("sound: swipe", console.ToString());

        Color other = default;   // in no palette, so a side left unpainted shows
        for (int side = 0; side < 4; side++)
        {
            Color[] paint = { other, other, other, other };
            paint[side] = Game.characterColor;
            (Game.actualLevel.up, Game.actualLevel.down, Game.actualLevel.left, Game.actualLevel.right) = (paint[0], paint[1], paint[2], paint[3]);
            Swipe(side);
            Assert.Equal(side + 1, Game.points);
        }
        // After the last swipe the level has been painted again, so no unpainted side is left.
        Assert.Contains(Game.characterColor, Sides);
        Assert.DoesNotContain(other, Sides);
        Assert.Equal(4, Game.times.Count);
        Assert.Same(Game.swipeEffect, Game.GetComponent<AudioSource>().clip);
        Assert.Contains("Correct!", console.ToString());
    }

    [Fact]
    public void WrongSwipeEndsTheGameAndShowsItsFigures()
    {
        Play();
        EndGame();
        Assert.True(Game.gameOver);
        Assert.Equal(Game.characterColor, Game.playerParticules.main.startColor.color);
        Assert.True(Game.actualLevel.GetComponent<Animator>().GetBool("gameOver"));
        Assert.Contains("sound: explosion", console.ToString());
        Assert.True(Game.GameOverMessage.activeSelf);

        float stopped = TimeController.t.second;
        string screen = Host.Run("wait 1");
        // The timer stops once the game is over, so another second leaves its seconds unchanged.
        Assert.Equal(stopped, TimeController.t.second);
        Assert.Contains($"Final points: \"Points: {Game.points}\"", screen);
        Match time = Regex.Match(screen, "Final time: \"Time: 00:00:(\\d\\d):(\\d{3})\"");
        // The shown seconds and milliseconds, such as 02:345, are read back as 2.345 and compared
        // with the timer.
        Assert.Equal(stopped, double.Parse(time.Groups[1] + "." + time.Groups[2]), .001);
        Match medium = Regex.Match(screen, "Medium: \"Mediun: (\\d+\\.\\d\\d) swips/s\"");
        Assert.Equal(Game.times.Average(), double.Parse(medium.Groups[1].Value), .01);

        CultureInfo.CurrentCulture = new CultureInfo("fr-FR");   // a phone that writes decimal commas
        try
        {
            Play();
            EndGame();
            // Even under a culture that writes decimal commas, the average must still be shown
            // with a dot.
            Assert.Matches("Medium: \"Mediun: \\d+\\.\\d\\d swips/s\"", Host.Run("wait 0"));
        }
        finally
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }
        Play();
        // With no correct swipe, times stays empty and the average shows as 0.00.
        Swipe(Array.FindIndex(Sides, c => c != Game.characterColor));   // lost on the first swipe
        Assert.Contains("Medium: \"Mediun: 0.00 swips/s\"", Host.Run("wait 0"));
    }

    [Fact]
    public void TimerShowsHoursMinutesSecondsAndRollsOver()
    {
        Play();
        TextMeshProUGUI text = Game.timeObject.GetComponent<TextMeshProUGUI>();
        Match shown = Regex.Match(text.text, "^00:00:(\\d\\d):(\\d{3})$");
        Assert.Equal(TimeController.t.second, double.Parse(shown.Groups[1] + "." + shown.Groups[2]), .001);

        (TimeController.t.minute, TimeController.t.second) = (59, 59.9f);
        Host.Run("wait 0");
        Assert.Matches("^01:00:00:\\d{3}$", text.text);
    }

    [Fact]
    public void ContinuePaysThePointsAndReturnsToTheMenu()
    {
        Play();
        EndGame();
        // This is points per second times 100, truncated. For example, 1 point in 0.5 s gives 200.
        int earned = (int)(Game.points / Game.time * 100);
        Assert.True(earned > 0);
        Host.Run("tap Continue");
        // Money and record both start from an empty save, so each ends up equal to the payout.
        Assert.Equal((earned, earned), (Game.money, Game.record));
        DataToSave saved = DataManager.instance.LoadData();
        Assert.Equal((earned, earned), (saved.money, saved.puntuation));
        Assert.False(Game.game.activeSelf);
        Assert.Empty(Game.times);
        // The timer is reset at Continue and then keeps counting while the curtain closes.
        Assert.InRange(TimeController.t.second, 0, .2f);   // it counts on behind the closing curtain
        // The logo takes the text colour at the same index as the player's colour in the palette.
        Color tint = Game.colorList.textColor[Array.IndexOf(Game.colorList.color, Game.characterColor)];
        Assert.Equal(tint, Game.logoNoColor.GetComponent<Image>().color);
    }

    [Fact]
    public void StoreSellsWhatIsAffordableAndAppliesWhatIsBought()
    {
        Menu();
        // 150 pays for the second palette at 100 but not the third at 250, which is why only the
        // third button is disabled.
        Game.money = 150;
        string screen = Host.Run("tap Store");
        Assert.Contains("Palette2: [button]", screen);
        Assert.Contains("Palette3: [button, disabled]", screen);
        Assert.Contains("Price3: \"250\"", screen);
        Assert.False(Engine.Tap("Palette3"));

        screen = Host.Run("tap Palette2");
        // The palette is applied and 150 - 100 leaves 50.
        Assert.Equal((100, 50), (Game.colorList.price, Game.money));
        Assert.Equal(new[] { false, true, false }, DataManager.instance.LoadData().buyed);
        Assert.Contains("Palette2: [button]", screen);
        Assert.Contains($"Main Camera: background {Engine.Hex(Game.colorList.background)}", screen);
        Assert.Equal(Game.colorList.color[0], GameObject.Find("Palette2 colour1").GetComponent<Image>().color);

        // Going back to the first palette and then to the already bought second one charges
        // nothing again, so the money stays at 50.
        Host.Run("tap Palette1");
        Host.Run("tap Palette2");
        Assert.Equal((100, 50), (Game.colorList.price, Game.money));
        Host.Run("tap Exit");
        Assert.False(Game.store.activeSelf);
        Host.Run("tap Start");
        // Once the game starts, the points text takes the chosen palette's text background.
        Assert.Equal(Game.colorList.Textbackground, Game.textPoints.color);
    }
}
