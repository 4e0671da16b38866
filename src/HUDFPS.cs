/*
 * Averages the frame rate over each interval and switches antialiasing off below 25 fps and back
 * to 2 samples above 29, leaving it unchanged between.
 */
using UnityEngine;

public class HUDFPS : MonoBehaviour
{
    public float updateInterval = 0.5f;

    float accum = 0.0f;
    int frames = 0;
    float timeleft;

    private void Start()
    {
        timeleft = updateInterval;
    }

    private void Update()
    {
        timeleft -= Time.deltaTime;
        // Summing timeScale / deltaTime adds each frame's instantaneous rate, so dividing by the
        // frame count gives the interval's mean.
        accum += Time.timeScale / Time.deltaTime;

        ++frames;

        if (timeleft <= 0.0)
        {
            float fps = accum / frames;

            if (fps < 25)
            {
                if (QualitySettings.antiAliasing != 0)
                    QualitySettings.antiAliasing = 0;
            }
            else if (fps > 29)
            {
                if (QualitySettings.antiAliasing == 0)
                    QualitySettings.antiAliasing = 2;
            }

            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
    }
}
