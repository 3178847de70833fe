/*
 * Holds the menu's shared look and screen dispatch in static fields, so other menu classes can
 * reach them without a reference to this component. Awake copies the textures set on the component
 * into static fields. Start then builds the skin, the derived styles and the two layout
 * rectangles, and initialises the other menu screen classes, which read these statics. Each OnGUI
 * call rescales through ScreenManager, applies the skin and invokes the delegate last assigned
 * through Render. Switching screens therefore means assigning a different render method, such as
 * the static Render methods at the end of this class.
 */
using UnityEngine;

public class MenuGUI : MonoBehaviour {
	/// <summary>
	/// The screen drawn on every OnGUI call. It can only be set through the write-only Render
	/// property; there is no getter.
	/// </summary>
	private static RenderMenu RenderFunc;
	public static RenderMenu Render
	{
		set { RenderFunc = value; }
	}

	/// <summary>
	/// The centre column, one fifth of the screen width from each side, between header and footer.
	/// It is computed once in Start and not recomputed when ScreenManager resizes.
	/// </summary>
	private static Rect mainAreaRect;
	public static Rect mainAreaRectVal
	{
		get { return mainAreaRect; }
	}

	/// <summary>
	/// The near full-width area, inset 20 on each side (x is 20 and width is screen width minus
	/// 40). It shares its vertical span with mainAreaRect.
	/// </summary>
	private static Rect fullWidthAreaRect;
	public static Rect fullWidthAreaRectVal
	{
		get { return fullWidthAreaRect; }
	}

	public GUISkin menuSkin;
	public AudioClip buttonClip;

	public static GUISkin _skin;
	private static AudioClip _buttonClip;

	public Texture2D leftArrowBtnNormal;
	public Texture2D leftArrowBtnActive;
	
	public Texture2D rightArrowBtnNormal;
	public Texture2D rightArrowBtnActive;
	
	public Texture2D greenBtnNormal;
	public Texture2D greenBtnActive;
	
	public Texture2D orangeBtnNormal;
	public Texture2D orangeBtnActive;

	public Texture2D topGradient;
	public Texture2D headerBg;
	
	public Texture2D upArrow;
	public Texture2D downArrow;

	public Texture2D facebookIco;
	public Texture2D fbIco;

	public Texture2D top3Ico;
	public Texture2D top10Ico;
	public Texture2D gpIco;

	public Texture2D coinsIco;
	public Texture2D coinsBigIco;

	/// <summary>
	/// Text colour for hilightStyle, which is built in Start from the skin's Label style.
	/// </summary>
	private static Color hilightLabelColor = new Color(0.6f, 1f, 0.47f);
	private static Color alertLabelColor = Color.red;
	public static Color hilightLabelColorVal
	{
		get { return hilightLabelColor; }
	}
	public static Color alertLabelColorVal
	{
		get { return alertLabelColor; }
	}

	private static Texture2D _leftArrowBtnNormal;
	private static Texture2D _leftArrowBtnActive;

	private static Texture2D _rightArrowBtnNormal;
	private static Texture2D _rightArrowBtnActive;
	
	private static Texture2D _greenBtnNormal;
	private static Texture2D _greenBtnActive;
	
	private static Texture2D _orangeBtnNormal;
	private static Texture2D _orangeBtnActive;

	private static Texture2D _topGradient;
	private static Texture2D _headerBg;
	
	private static Texture2D _upArrow;
	private static Texture2D _downArrow;

	private static Texture2D _facebookIco;
	private static Texture2D _fbIco;

	private static Texture2D _top3Ico;
	private static Texture2D _top10Ico;
	private static Texture2D _gpIco;

	private static Texture2D _coinsIco;
	private static Texture2D _coinsBigIco;

	private static GUIStyle headerStyle;

	private static GUIStyle alertStyle;
	private static GUIStyle hilightStyle;

	public static GUISkin skin
	{
		get { return _skin; }
	}

	public static AudioClip bleep
	{
		get { return _buttonClip; }
	}

	public static Texture2D leftArrowBtnNormalVal
	{
		get { return _leftArrowBtnNormal; }
	}
	public static Texture2D leftArrowBtnActiveVal
	{
		get { return _leftArrowBtnActive; }
	}

	public static Texture2D rightArrowBtnNormalVal
	{
		get { return _rightArrowBtnNormal; }
	}
	public static Texture2D rightArrowBtnActiveVal
	{
		get { return _rightArrowBtnActive; }
	}

	public static Texture2D topGradientVal
	{
		get { return _topGradient; }
	}

	public static Texture2D upArrowVal
	{
		get { return _upArrow; }
	}
	public static Texture2D downArrowVal
	{
		get { return _downArrow; }
	}

	public static Texture2D facebookIcoVal
	{
		get { return _facebookIco; }
	}
	public static Texture2D fbIcoVal
	{
		get { return _fbIco; }
	}

	public static Texture2D top3IcoVal
	{
		get { return _top3Ico; }
	}
	public static Texture2D top10IcoVal
	{
		get { return _top10Ico; }
	}
	public static Texture2D gpIcoVal
	{
		get { return _gpIco; }
	}

	public static Texture2D coinsIcoVal
	{
		get { return _coinsIco; }
	}
	public static Texture2D coinsBigIcoVal
	{
		get { return _coinsBigIco; }
	}

	public static GUIStyle headerStyleVal
	{
		get { return headerStyle; }
	}

	public static GUIStyle alertStyleVal
	{
		get { return alertStyle; }
	}
	public static GUIStyle hilightStyleVal
	{
		get { return hilightStyle; }
	}

	/// <summary>
	/// Awake runs before Start, so these static getters are already filled when Start and the Init
	/// calls it makes run. The spinfo textures are copied in Start instead.
	/// </summary>
	void Awake()
	{
		_leftArrowBtnNormal = leftArrowBtnNormal;
		_leftArrowBtnActive = leftArrowBtnActive;
		
		_rightArrowBtnNormal = rightArrowBtnNormal;
		_rightArrowBtnActive = rightArrowBtnActive;
		
		_greenBtnNormal = greenBtnNormal;
		_greenBtnActive = greenBtnActive;
		
		_orangeBtnNormal = orangeBtnNormal;
		_orangeBtnActive = orangeBtnActive;
		
		_topGradient = topGradient;

		_upArrow = upArrow;
		_downArrow = downArrow;

		_facebookIco = facebookIco;
		_fbIco = fbIco;

		_top3Ico = top3Ico;
		_top10Ico = top10Ico;
		_gpIco = gpIco;

		_coinsIco = coinsIco;
		_coinsBigIco = coinsBigIco;
	}

	public Texture spinfo1;
	public Texture spinfo2;

	private static Texture spinfo1Texture;
	public static Texture spinfo1TextureVal
	{
		get { return spinfo1Texture; }
	}

	private static Texture spinfo2Texture;
	public static Texture spinfo2TextureVal
	{
		get { return spinfo2Texture; }
	}

	private static GUIStyle playerBtnStyle;
	public static GUIStyle playerBtnStyleVal
	{
		get { return playerBtnStyle; }
	}

	private static GUIStyle orangeBtnStyle;
	public static GUIStyle orangeBtnStyleVal
	{
		get { return orangeBtnStyle; }
	}

	/// <summary>
	/// The order matters here: the skin is configured first, then styles are copied from it, then
	/// the header and footer are initialised, then the rectangles are built from their heights, and
	/// only then are the screens that read all of these initialised.
	/// </summary>
	void Start() {
		_skin = menuSkin;
		
		// This changes the font size on the skin's own styles, so every control drawn with this
		// skin gets size 42. The styles copied from it below also inherit that size, because they
		// are copied after these lines.
		_skin.GetStyle("Button").fontSize = 42;
		_skin.GetStyle("Label").fontSize = 42;
		_skin.GetStyle("Window").fontSize = 42;
		_skin.GetStyle("TextField").fontSize = 42;
		_skin.GetStyle("Box").fontSize = 42;

		_buttonClip = buttonClip;

		// Each derived style is a copy of a skin style, so setting its background or colour leaves
		// the shared Button and Label styles untouched.
		headerStyle = new GUIStyle(skin.GetStyle("Button"));
		headerStyle.normal.background = headerBg;

		alertStyle = new GUIStyle(skin.GetStyle("Label"));
		alertStyle.normal.textColor = alertLabelColor;

		hilightStyle = new GUIStyle(skin.GetStyle("Label"));
		hilightStyle.normal.textColor = hilightLabelColor;

		// green button style
		playerBtnStyle = new GUIStyle(skin.GetStyle("Button"));
		// Active and hover share the same texture and text colour, so a pressed button and a
		// hovered button look alike. The orange style below follows the same pattern.
		playerBtnStyle.normal.background = greenBtnNormal;
		playerBtnStyle.normal.textColor = Color.white;
		
		playerBtnStyle.active.background = greenBtnActive;
		playerBtnStyle.active.textColor = new Color32(153, 242, 120, 255);
		
		playerBtnStyle.hover.background = greenBtnActive;
		playerBtnStyle.hover.textColor = new Color32(153, 242, 120, 255);

		// orange button style
		orangeBtnStyle = new GUIStyle(skin.GetStyle("Button"));
		orangeBtnStyle.normal.background = orangeBtnNormal;
		orangeBtnStyle.normal.textColor = new Color32(254, 205, 0, 255);
		
		orangeBtnStyle.active.background = orangeBtnActive;
		orangeBtnStyle.active.textColor = new Color32(255, 233, 142, 255);
		
		orangeBtnStyle.hover.background = orangeBtnActive;
		orangeBtnStyle.hover.textColor = new Color32(255, 233, 142, 255);

		spinfo1Texture = spinfo1;
		spinfo2Texture = spinfo2;

		// Both rectangles below, and several later Init calls, read headerHeightVal and
		// footerHeightVal, so these two must be initialised first.
		HeaderGUI.Init();
		FooterGUI.Init();

		// Example: with width 1000, height 800, header 100 and footer 60, this gives x 200, y 100,
		// width 600 and height 640.
		mainAreaRect = new Rect(
			ScreenManager.width / 5,
			HeaderGUI.headerHeightVal,
			ScreenManager.width * 3 / 5,
			ScreenManager.height - HeaderGUI.headerHeightVal - FooterGUI.footerHeightVal
		);

		// With the same example sizes, this gives x 20, y 100, width 960 and height 640.
		fullWidthAreaRect = new Rect(
			20,
			HeaderGUI.headerHeightVal,
			ScreenManager.width - 40,
			ScreenManager.height - HeaderGUI.headerHeightVal - FooterGUI.footerHeightVal
		);

		// These run after _skin is assigned. ModalWindowGUI.Init, for one, copies MenuGUI.skin's
		// Label style, so moving these above the skin setup would break them.
		ModalWindowGUI.Init();
		ErrorGUI.Init();
		TopListGUI.Init();
		SelectionGUI.Init();
		HangarGUI.Init();
		ScrollSelectGUI.Init();
		LoginGUI.Init();
		AwardsGUI.Init();
	}

	/// <summary>
	/// Unity calls OnGUI once per GUI event, several times a frame for layout, repaint and input.
	/// Each call therefore rescales, reapplies the skin and reruns the whole current screen.
	/// </summary>
	void OnGUI() {
		ScreenManager.AutoResize();

		GUI.skin = skin;
		// RenderFunc must be assigned through Render before the first OnGUI call; nothing here
		// supplies a default.
		RenderFunc();
	}

	public static void RenderLoadingConfig()
	{
		HeaderGUI.TitleRender();
	}

	/// <summary>
	/// Unlike RenderLoadingConfig, this also draws the footer under the title.
	/// </summary>
	public static void RenderLoading()
	{
		HeaderGUI.TitleRender();
		FooterGUI.Render();
	}

	public static void RenderLoadingGameOver()
	{
		HeaderGUI.Render();
		
		GUILayout.BeginArea(mainAreaRectVal);
		
		// The header text depends only on TopListManager.playerWinVal; both branches use the same
		// header style inside the centre column.
		if (TopListManager.playerWinVal)
		{
			GUILayout.Label("WIN!!!", headerStyleVal);
		}
		else
		{
			GUILayout.Label("YOUR RESULTS", headerStyleVal);
		}
		
		GUILayout.EndArea();
		
		FooterGUI.RenderNewGame();
	}
}
