using UnityEngine;

/// <summary>
/// Scales a GUITexture's pixelInset uniformly by Screen.height/800, so a 1600-high screen doubles
/// position and size.
/// </summary>
public class GUITextureResizer : MonoBehaviour {

	// Base width/height.
	public const float BASE_WIDTH = 1280f;
	public const float BASE_HEIGHT = 800f;

	// GUITexture reference.
	private GUITexture _guiTextureRef;

	// 1 / BASE_HEIGHT.
	private float _baseHeightInverted;

	// Original insets.
	private float _originalPixelInsetWidth;
	private float _originalPixelInsetHeight;
	private float _originalPixelInsetX;
	private float _originalPixelInsetY;

	// Called on awake.
	private void Awake ()
	{
		_guiTextureRef = GetComponent<GUITexture>();
	}

	// Called on start.
	private void Start () 
	{
		// Get base height inverted.
		_baseHeightInverted = (1f / BASE_HEIGHT);

		// Get original inset values.
		_originalPixelInsetWidth = _guiTextureRef.pixelInset.width;
		// Captured before the overwrite below, so the scale factor is applied exactly once per
		// Start.
		_originalPixelInsetHeight = _guiTextureRef.pixelInset.height;
		_originalPixelInsetX = _guiTextureRef.pixelInset.x;
		_originalPixelInsetY = _guiTextureRef.pixelInset.y;

		// Adjust pixel inset relative to current screen resolution.
		float scale = Screen.height * _baseHeightInverted;

		// Both position and size use the height factor only, so the aspect ratio of the texture is
		// preserved.
		_guiTextureRef.pixelInset = new Rect 
		(
			_originalPixelInsetX * scale,
			_originalPixelInsetY * scale,
			_originalPixelInsetWidth * scale,
			_originalPixelInsetHeight * scale
		);
	}
}
