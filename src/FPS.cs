using UnityEngine;
using System;

/// <summary>
/// Shows the average FPS every updateInterval seconds, followed by the shared str text, on the
/// attached GUIText.
/// </summary>
public class FPS : MonoBehaviour
{
    public static string str = string.Empty;

    public float updateInterval = 0.5f;

    private float accum = 0; // FPS accumulated over the interval

    private int frames = 0; // Frames drawn over the interval

    private float timeleft; // Left time for current interval

    DateTime date = System.DateTime.Now;
    // Use this for initialization
    void Start()
    {
        // Also stops the screen from sleeping and caps the frame rate at 60 as a side effect.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        Application.targetFrameRate = 60;

        if (!GetComponent<GUIText>())
        {
            print("FramesPerSecond needs a GUIText component!");
            enabled = false;
            return;
        }

        GetComponent<GUIText>().color = Color.white;

        timeleft = updateInterval;

        // date moves forward one second every second from startup.
        InvokeRepeating("Increment", 1, 1);
    }
    void Increment()
    {

        date = date + new TimeSpan(0, 0, 0, 1);

    }
    // Update is called once per frame
    void LateUpdate()
    {
        timeleft -= Time.deltaTime;

        // This sums instant frame rates scaled by timeScale and averages them per frame, so when
        // timeScale is 0 the value shown is 0.
        accum += Time.timeScale / Time.deltaTime;

        ++frames;

        // Interval ended - update GUI text and start new interval 

        if (timeleft <= 0.0)
        {

            // display two fractional digits (f2 format) 

            GetComponent<GUIText>().text = "FPS: " + (accum / frames).ToString("f2") + "\n" + FPS.str;
            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;
        }
    }
}
