/*
 * Every frequency seconds, counts frames rendered over real elapsed time, passes the rate to
 * TechStat.calcFps and shows it in the attached GUIText.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(GUIText)) ]
public class FPSCounter : MonoBehaviour
{
    public float frequency = 0.5f;
    public int FramesPerSec { get; protected set; }

    void OnEnable()
    {
        StartCoroutine(FPS());
    }

    private IEnumerator FPS()
    {
        for (;;)
        {
            int lastFrameCount = Time.frameCount;
            float lastTime = Time.realtimeSinceStartup;

            yield return new WaitForSeconds(frequency);

            // Real time is the divisor, so 30 frames over 0.5 seconds gives 60 fps.
            float timeSpan = Time.realtimeSinceStartup - lastTime;
            int frameCount = Time.frameCount - lastFrameCount;

            FramesPerSec = Mathf.RoundToInt(frameCount / timeSpan);

			TechStat.calcFps(FramesPerSec);

            guiText.text = FramesPerSec.ToString() + " fps";
        }
    }
}
