/*
 * One-shot reload perk driven by a GUI button. Enabling the perk dims the button. The first touch
 * that begins on the button calls FireControl.ReloadWeapon and disables the component, and a frame
 * later the button fades further to show the perk is spent.
 */
using UnityEngine;

public class EnergyReloadPerk : MonoBehaviour
{
	private GUITexture button;

	private FireControl fireControl;

	private Color buttonColor;

	private string key = "r";

	private void Awake()
	{
		GameObject reloadButtonObject = GameObject.Find("EnergyReloadBtn");
		if (reloadButtonObject != null)
		{
			this.button = reloadButtonObject.GetComponent<GUITexture>();
			this.buttonColor = this.button.color;
		}
		this.fireControl = base.GetComponent<FireControl>();
	}

	private void OnEnable()
	{
		this.buttonColor.a = 0.4f;
		this.button.color = this.buttonColor;
	}

	private void Update()
	{
		// The perk reloads once, so the first touch on the button ends the loop.
		for (int i = 0; i < Input.touchCount; i++)
		{
			if (Input.GetTouch(i).phase == TouchPhase.Began && this.button.HitTest(Input.GetTouch(i).position))
			{
				this.buttonColor.a = 0.5f;
				this.button.color = this.buttonColor;
				this.ReloadWeapon();
				break;
			}
		}
	}

	private void ReloadWeapon()
	{
		this.fireControl.ReloadWeapon();
		// Invoke still fires even though the component is disabled on the next line.
		base.Invoke("SwitchOffButton", Time.deltaTime);
		base.enabled = false;
	}

	private void SwitchOffButton()
	{
		this.buttonColor.a = 0.1f;
		this.button.color = this.buttonColor;
	}
}
