/*
 * Drives a touch- and mouse-responsive GUITexture button whose label is a GUIText on the same
 * object. Texture and label colour switch between normal, selected and disabled looks, gated by
 * the private flags so repeated calls change nothing. Each accepted press plays buttonClip, then
 * calls dispatcher.btnHandler.
 */
using UnityEngine;

public class Btn : MonoBehaviour 
{
	public Texture buttonNormal;
	public Texture buttonSelect;
	public Texture buttonDisabled;
	
	public Dispatcher dispatcher;
	
	public AudioClip buttonClip;
	
	private bool disabled;
	private bool selected;
	
	public Color normalTextColor = Color.white;
    public Color selectTextColor = new Color(0.6f, 0.95f, 0.47f);
	
	void Start () 
	{
		// Centres the label on the texture: half the texture size plus the inset, so a
		// 200-pixel-wide texture with inset x of -100 gives an x offset of 0.
		guiText.pixelOffset = new Vector2(guiTexture.texture.width / 2 + guiTexture.pixelInset.x, guiTexture.texture.height / 2 + guiTexture.pixelInset.y);
	}
	
	public void SetLabelText(string labelText) 
	{
        // Lengths 9–14 use size 12 and 15–24 use size 10. Longer text is cut to 24 characters plus
        // "..." at size 10. Up to 8 characters keep the current size.
        if( labelText.Length > 8 && labelText.Length <= 14 )
		{
			guiText.fontSize = 12;
		}
		else if( labelText.Length > 14 && labelText.Length <= 24 )
		{
			guiText.fontSize = 10;
		}
		else if( labelText.Length > 24 )
		{
			labelText = labelText.Remove(24) + "...";
			
			guiText.fontSize = 10;
		}
		
        guiText.text = labelText;
    }

	private void SelectBtn()
	{
		if(!disabled && !selected)
		{
			selected = true;
			guiTexture.texture = buttonSelect;
			guiText.color = selectTextColor;
		}
	}
	
	private void NormalBtn()
	{
		if(!disabled && selected)
		{
			selected = false;
			guiTexture.texture = buttonNormal;
			guiText.color = normalTextColor;
		}
	}
	
	public void DisableBtn()
	{
		disabled = true;
		guiTexture.texture = buttonDisabled;
	}
	
	public void EnableBtn()
	{
		disabled = false;
		guiTexture.texture = buttonNormal;
	}
	
	void Update () 
	{
		if(!disabled)
		{
			for (var i = 0; i < Input.touchCount; i ++) 
			{
				// A touch in any phase but Began also resets the button, so it shows selected only
				// for the frame a touch lands.
				if ( Input.GetTouch(i).phase == TouchPhase.Began ) 
				{
					if ( guiTexture.HitTest( Input.GetTouch(i).position ) )
					{
						SoundExtension.Play(true, buttonClip);
						
						SelectBtn();
						
						dispatcher.btnHandler();
					}else
					{
						NormalBtn();
					}
				}else
				{
					NormalBtn();	
				}
			}
		}
	}	

    private void OnMouseEnter()
    {
		SelectBtn();
    }
	
    private void OnMouseDown()
    {
		SelectBtn();
		
		// SelectBtn already ignores a disabled button, but the sound and handler need their own
		// check.
		if(!disabled)
		{
			SoundExtension.Play(true, buttonClip);
			dispatcher.btnHandler();
		}
    }

    private void OnMouseUp()
    {
		NormalBtn();
    }
	
    private void OnMouseExit()
    {
		NormalBtn();
    }	
}
