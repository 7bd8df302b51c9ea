/*
 * Shows the time left until gameOverTime as minutes:seconds, and during the last ciritcalSeconds
 * turns the label red and shows the exit panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountdownTimer : UIPanel
{
    public Text countdownLabel;

    private Color baseColor;
    public int ciritcalSeconds = 30;

    // Use this for initialization
    void Start ()
    {
        baseColor = countdownLabel.color;
    }

    public void UpdateContent (float startTime, float gameOverTime)
    {
        // calculate the time left

        System.TimeSpan timeSpan = new System.TimeSpan(0, 0, (int)(gameOverTime - Time.time));
        // Seconds are truncated to whole values, so 125.7 seconds left becomes a 125-second span
        // and shows as 2:05.
        countdownLabel.text = string.Format("{0}:{1:00}", (int)timeSpan.TotalMinutes,timeSpan.Seconds);

        if (gameOverTime - Time.time <= ciritcalSeconds)
        {
            countdownLabel.color = Color.red;
            UIManager.instance.exitPanel.Show();
        }
        else
        {
            Reset();
        }
    }

    public void Reset()
    {
        countdownLabel.color = baseColor;
    }
}
