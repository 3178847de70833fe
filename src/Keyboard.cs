/*
 * An on-screen keyboard. init stores a prompt, a starting text and a Dispatcher, then enables the
 * component. OnGUI draws a 4 by 11 grid of key buttons that edit inputText; OK passes the text to
 * dispatcher.keyboardHandler, and both OK and Cancel disable the component. The click sound, text
 * style and skin are taken from a MainMenu component on the same GameObject.
 */
using UnityEngine;

public class Keyboard : MonoBehaviour {

	private AudioClip buttonClip;

	private GUISkin CustomGUISkin;
	private GUIStyle blueGUIStyle;

	private float buttonWidth ;
	private float buttonHeight;
	private int menuWidth = 400;
	public int buttonMargin = 5;

	private string[] characters;
	private Rect[] charPositions;
	private Rect keyboardImageRect;
	
	private string inputText;
	private string message;
	
	private Dispatcher dispatcher;

	void Awake(){
		menuWidth = Screen.width / 2;
		buttonClip = GetComponent<MainMenu>().buttonClip;
	}

	void Start () {
		blueGUIStyle = GetComponent<MainMenu>().blueGUIStyle;
		CustomGUISkin = GetComponent<MainMenu>().CustomGUISkin;

		// The 44 keys are listed row by row to match the 4 by 11 loop in OnGUI; changing the count
		// would break that indexing.
		characters = new string[]{
			"1", "2", "3", "4", "5", "6", "7", "8", "9", "0", "<",
			"Q", "W", "E", "R", "T", "Y", "U", "I", "O", "P", "+",
			"A", "S", "D", "F", "G", "H", "J", "K", "L", "*", "#",
			"Z", "X", "C", "V", "B", "N", "M", "-", ".", "/", " "
		};

		// Screens wider than 480 pixels get a 260-pixel-tall key area, narrower ones 130; the
		// label spacing in OnGUI (280 or 150) follows the same split.
		if(Screen.width > 480){
			keyboardImageRect = new Rect (20, 80, Screen.width - 40, 260);
		} else {
			keyboardImageRect = new Rect (20, 80, Screen.width - 40, 130);
		}
		// At a screen width of 1280 the area is 1240 wide, so each key is 1240/11 - 5, about 107.7
		// pixels wide, and 260/4 - 5 = 60 pixels tall.
		buttonWidth = keyboardImageRect.width / 11 - buttonMargin;
		buttonHeight = keyboardImageRect.height / 4 - buttonMargin;
	}

	void Update () {
	
	}

	void OnGUI () {

		GUI.skin = CustomGUISkin;

		int charIndex = 0;
		for (int row = 0; row < 4; row++) {
			for (int col = 0; col < 11; col++) {
				// Each column moves right by one key width plus the margin, and each row moves
				// down by one key height plus the margin.
				if(GUI.Button (new Rect (keyboardImageRect.x + col * (buttonWidth + buttonMargin), keyboardImageRect.y + row * (buttonHeight + buttonMargin), buttonWidth, buttonHeight), characters [charIndex]).Play(buttonClip)){
					// "<" removes the last character and does nothing when the text is null or
					// empty; every other key, including the space, is appended.
					if (characters [charIndex] == "<") {
						if (!string.IsNullOrEmpty (inputText)) {
							inputText = inputText.Substring (0, inputText.Length - 1);
						}
					} else {
						inputText += characters [charIndex];
					}
				}
				charIndex ++;
			}
		}

		GUILayout.BeginArea (new Rect ((Screen.width - menuWidth) / 2, 0, menuWidth, Screen.height));
		GUILayout.Space (5);

		GUILayout.Label (message);
		GUILayout.Label (inputText, blueGUIStyle);
		
		if(Screen.width > 480){
			GUILayout.Space (280);
		} else {
			GUILayout.Space(150);
		}
		if (GUILayout.Button ("OK").Play(buttonClip)) {
			// dispatcher is only assigned in init, so init must be called before OK can deliver
			// the text.
			dispatcher.keyboardHandler(inputText);
			this.enabled = false;
		}
		if (GUILayout.Button ("Cancel").Play(buttonClip)) {
			this.enabled = false;
		}
		GUILayout.Space (55);

		GUILayout.EndArea ();
	}

	public void init (string message, string inputText, Dispatcher dispatcher) {
		this.message = message;
		this.inputText = inputText;
		this.dispatcher = dispatcher;
		this.enabled = true;
	}
}
