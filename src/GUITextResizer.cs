using UnityEngine;

/// <summary>
/// Scales text offset and font size by screen height over 800; width is not used, so wide screens
/// keep the same vertical proportion.
/// </summary>
public class GUITextResizer : MonoBehaviour {

	// Base width/height.
	public const float BASE_WIDTH = 1280f;
	public const float BASE_HEIGHT = 800f;

	// GUIText reference.
	private GUIText _guiTextRef;

	// 1 / BASE_HEIGHT.
	private float _baseHeightInverted;
	
	// Original offsets.
	private float _originalPixelOffsetX;
	private float _originalPixelOffsetY;
	
	// Called on awake.
	private void Awake ()
	{
		_guiTextRef = GetComponent<GUIText>();
	}
	
	// Called on start.
	private void Start () 
	{
		// Get base height inverted.
		_baseHeightInverted = (1f / BASE_HEIGHT);
		
		// Get original offset values.
		_originalPixelOffsetX = _guiTextRef.pixelOffset.x;
		_originalPixelOffsetY = _guiTextRef.pixelOffset.y;
		
		// Adjust pixel inset relative to current screen resolution.
		float scale = Screen.height * _baseHeightInverted;
		
		_guiTextRef.pixelOffset = new Vector2
		(
			_originalPixelOffsetX * scale,
			_originalPixelOffsetY * scale
		);
		
		// The font size is rounded to whole points, so 14 on a 600-high screen becomes 10.5, which
		// rounds to 10.
		_guiTextRef.fontSize = Mathf.RoundToInt(_guiTextRef.fontSize * scale);
	}
}
