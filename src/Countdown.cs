/*
 * Counts down from RocketConfigParams.spawnDelayVal in an on-screen label, then shows "FIRE!!!"
 * before disabling itself.
 */
using UnityEngine;
using System.Collections;

public class Countdown : MonoBehaviour
{
    float timeLeft = 0f;
    string text;

    void Awake()
    {
        timeLeft = RocketConfigParams.spawnDelayVal;
    }

    public void Update()
    {
        timeLeft -= Time.deltaTime;

        if (timeLeft <= 0.0f)
        {
            text = "FIRE!!!";
			
            StartCoroutine(HideLabel());
        }
        else
        {
            // The cast truncates, so 2.7 seconds left shows "Start - 2".
            text = "Start - " + ((int)timeLeft);
        }
    }
	
    IEnumerator HideLabel()
    {
        yield return new WaitForSeconds(2.0f);
		
        // Disabling the component stops both Update and OnGUI, which removes the label.
        enabled = false;
    }	

    public void OnGUI()
    {
        GUI.Label(new Rect((Screen.width - 100) / 2, 55, 100, 30), text);
    }
}
