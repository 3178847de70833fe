using UnityEngine;

/// <summary>
/// Centres the ring on the joystick rect (joyX, joyY, joyW, joyH) and scales the result by screen
/// height over 800.
/// </summary>
public class GUIJoyRingTextureResizer : MonoBehaviour {

	// Base width/height.
	public const float BASE_WIDTH = 1280f;
	public const float BASE_HEIGHT = 800f;

	// GUITexture reference.
	private GUITexture _guiTextureRef;
	private GUITexture _parentGuiTextureRef;

	// 1 / BASE_HEIGHT.
	private float _baseHeightInverted;
	
	// Original insets.
	private float _originalPixelInsetWidth;
	private float _originalPixelInsetHeight;
	private float _originalPixelInsetX;
	private float _originalPixelInsetY;

	public float joyX;
	public float joyY;
	public float joyW;
	public float joyH;

	// Called on awake.
	private void Awake ()
	{
		// Cached in Awake so Start can read the inset the scene set up.
		_guiTextureRef = GetComponent<GUITexture>();
	}
	
	// Called on start.
	private void Start () 
	{
		// Get base height inverted.
		_baseHeightInverted = (1f / BASE_HEIGHT);

		// Get original inset values.
		_originalPixelInsetWidth = _guiTextureRef.pixelInset.width;
		// These values must be read before pixelInset is overwritten below, or the scaling would
		// compound.
		_originalPixelInsetHeight = _guiTextureRef.pixelInset.height;
		_originalPixelInsetX = _guiTextureRef.pixelInset.x;
		_originalPixelInsetY = _guiTextureRef.pixelInset.y;

		// Adjust pixel inset relative to current screen resolution.
		float scale = Screen.height * _baseHeightInverted;

		// Centre formula: with joyX 0, joyW 200 and a ring 100 wide, x is (0+100-50)=50, which
		// becomes 75 on a 1200-high screen.
		_guiTextureRef.pixelInset = new Rect 
		(
			(joyX+joyW/2-_originalPixelInsetWidth/2)*scale,
			(joyY+joyH/2-_originalPixelInsetHeight/2)*scale,
			_originalPixelInsetWidth * scale,
			_originalPixelInsetHeight * scale
		);
	}
}
