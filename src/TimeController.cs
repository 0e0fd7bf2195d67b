/*
 * Counts elapsed play time in TimeController.t and shows it every frame as
 * hours:minutes:seconds:milliseconds. The clock is frozen while GameManager reports game over.
 * GameInterface resets t, and GameOverMessagesController reads it.
 */
using TMPro;
using UnityEngine;

public class TimeController : MonoBehaviour
{
    [System.Serializable]
    public class TimeH
    {
        public int hour;
        public int minute;
        public float second;

        public TimeH()
        {
            hour = minute = 0;
            second = 0;
        }
    }

    /// <summary>
    /// Static and shared: other components read and replace this single instance.
    /// </summary>
    public static TimeH t;

    [SerializeField] TextMeshProUGUI text;

    private void Start()
    {


        t = new TimeH();
    }

    private void Update()
    {
        if (!GameManager.Instance.gameOver)
        {
            t.second += Time.deltaTime;
        }

        string mil = "";
        string secs = t.second.ToString();
        string mins = t.minute.ToString();
        string hours = t.hour.ToString();
        try
        {
            secs = secs.Replace(',', '.');
            // Pads one-digit whole seconds; for example, "5.4321" becomes "05.4321".
            if (secs.Split('.')[0].Length == 1)
            {
                secs = "0" + secs;
            }

        }
        catch (System.Exception)
        {
        }
        if (mins.Length == 1)
        {
            mins = "0" + mins;
        }
        if (hours.Length == 1)
        {
            hours = "0" + hours;
        }

        // Takes the first three fraction digits as milliseconds, padding with zeros. For example,
        // "05.4321" gives "432" and "05" gives "000".
        string[] secParts = secs.Split('.');
        for (int i = 0; i < 3; i++)
        {
            if (secParts.Length < 2 || i >= secParts[1].Length)
            {
                mil += "0";
                continue;
            }
            mil += secParts[1][i];
        }

        if (t.second >= 60)
        {
            // Subtracting 60 keeps the overflow; for example, 60.02 becomes 0.02 with one minute
            // added.
            t.second -= 60;
            t.minute += 1;
        }

        if (t.minute >= 60)
        {
            t.minute = 0;
            t.hour += 1;
        }

        text.text = hours + ":" + mins + ":" + secs.Split('.')[0] + ":" + mil;
    }
}
