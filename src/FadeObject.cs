using UnityEngine;

public class FadeObject : MonoBehaviour 
{
	
	// Fading alpha values
	public float FadedOutAlphaValue = 0.0f;
	public float FadedInAlphaValue = 1.0f;
	
	bool fadedIn = false;
	
	// Fading time
	public float FadeTime = 0.3f;
	
	// Is object already blinking ?
	bool blinking = false;
	
	public FadeObject() 
	{
		
	}
	
	// Fading routines
	
	// Core method that fades this object to the passed fading value
	protected virtual void FadeTo(float AlphaValue) 
	{
		// Each fade lasts FadeTime, the same delay used between blink steps, so one fade ends as
		// the next begins.
		iTween.FadeTo(gameObject, AlphaValue, FadeTime);
	}
	
	// Method that fades this object out
	public void FadeOut() 
	{
		
		// Fading in or out stops any blink first, so the two never drive alpha at once.
		fadedIn = false;
		
		StopBlinking();
		
		FadeTo(FadedOutAlphaValue);
	}
	
	// Method that fades this object in
	public void FadeIn() {
		
		fadedIn = true;
		
		StopBlinking();
		
		FadeTo(FadedInAlphaValue);
	}
	
	
	// Blinking
	
	// Method that starts blinking
	public void StartBlinking() 
	{
		
		if (!blinking) 
		{
			
			// Got to mark that we started blinking
			blinking = true;
			
			// Start Blinking basing on initial state - faded out or in
			FadeTo(FadedInAlphaValue);
			fadedIn = true;
			
			// Does not matter whither if already fading - we make it blink
			
		}
		
		// Main thing that makes the blinking blink
		if (fadedIn) 
		{
			
			FadeTo(FadedOutAlphaValue);
			
			fadedIn = false;
			
		} else {
							
			FadeTo(FadedInAlphaValue);
			
			fadedIn = true;
			
			
		}
		
		// A call from outside while blinking replaces the pending step, so one chain runs.
		CancelInvoke("StartBlinking");
		Invoke("StartBlinking", FadeTime);
		
	}
	
	
	// Method that stops blinking
	public void StopBlinking() 
	{
		
		// Stopping leaves alpha wherever the last step put it. Call FadeIn or FadeOut to settle
		// it.
		if (blinking) 
		{
			
			if (IsInvoking("StartBlinking")) 
			{
				
				blinking = false;
				
				CancelInvoke("StartBlinking");
				
			}
			
		}
		
	}
	
}
