/*
 * While the game is over, rebuilds the game-over message every frame. It shows the elapsed time
 * from TimeController.t, the average interval in GameManager.times truncated to two decimals, and
 * the round's points. The same truncated average is also parsed back into GameManager.medium.
 * Number text is built by string splitting on '.' after replacing ',', so the output looks the
 * same whether the device culture writes decimals with a comma or a point.
 */
using System;
using System.Globalization;
using TMPro;
using UnityEngine;

public class GameOverMessagesController : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI points;
    [SerializeField] private TextMeshProUGUI time;
    [SerializeField] private TextMeshProUGUI medie;

    // Update is called once per frame
    void Update()
    {
        if (GameManager.Instance.gameOver)
        {
            //medium
            float medium = 0;
            for (int i = 0; i < GameManager.Instance.times.Count; i++)
            {
                medium += GameManager.Instance.times[i];
            }
            // Dividing by at least 1 makes an empty times list give 0 instead of dividing by zero.
            medium /= Math.Max(GameManager.Instance.times.Count, 1);

            string medmil = "";
            string stringmediumP = "";
            try
            {
                // Turning a comma decimal separator into a point lets the later Split('.') find
                // the fraction in either culture.
                stringmediumP = medium.ToString().Replace(',', '.');

            }
            catch (Exception)
            {
                stringmediumP = medium.ToString();
            }
            try
            {
                // Keeps only the first two fraction digits, padding with zeros and never rounding.
                // Example: 0.4567 gives "45" and shows as 0.45, while 2 gives "00" and shows as
                // 2.00.
                for (int i = 0; i < 2; i++)
                {
                    if (stringmediumP.Split('.').Length < 2 || i >= stringmediumP.Split('.')[1].Length)
                    {
                        medmil += "0";
                        continue;
                    }
                    medmil += stringmediumP.Split('.')[1][i];
                }
            }
            catch (Exception)
            {
            }



            //Time
            string mil = "";
            string secs = TimeController.t.second.ToString();
            string mins = TimeController.t.minute.ToString();
            string hours = TimeController.t.hour.ToString();
            try
            {
                secs = secs.Replace(',', '.');
                if (secs.Split('.')[0].Length == 1)
                {
                    secs = "0" + secs;
                }

            }
            catch (Exception)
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

            // Same formatting as TimeController: three digits of milliseconds, zero-padded. For
            // example, seconds text "07.5" becomes "500".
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

            if (TimeController.t.second >= 60)
            {
                TimeController.t.second = 0;
                TimeController.t.minute += 1;
            }

            if (TimeController.t.minute >= 60)
            {
                TimeController.t.minute = 0;
                TimeController.t.hour += 1;
            }
            try
            {
                // Parsing with the invariant culture matches the '.' joined here, whatever the
                // device's culture is.
                GameManager.Instance.medium = float.Parse(stringmediumP.Split('.')[0] + "." + medmil, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                GameManager.Instance.medium = float.Parse(stringmediumP.Split('.')[0] + "," + medmil);
                GameManager.Instance.medium = int.Parse(GameManager.Instance.medium.ToString().Replace(',', '.'));
            }

            time.text = "Time: " + hours + ":" + mins + ":" + secs.Split('.')[0] + ":" + mil;
            medie.text = "Mediun: " + stringmediumP.Split('.')[0] + "." + medmil + " swips/s";
            points.text = "Points: " + GameManager.Instance.points.ToString();
        }
    }
}
