/*
 * Keeps a virtual GUI resolution 1920 units wide, with the height derived from the window's aspect
 * ratio and recomputed every frame; AutoResize scales GUI.matrix so GUI drawn in those units fills
 * the screen.
 */
using UnityEngine;


public class ScreenManager : MonoBehaviour
{
    public const int BASE_WIDTH = 1920;
    public const int BASE_HEIGHT = 1200;
	
	public static int width;
    public static int height;

    void Awake ()
    {
        Init();
    }
	
	void Update ()
    {
        Init();
    }

    static void Init()
    {
		width = BASE_WIDTH;

		
		float aspect = ((float)Screen.width) / ((float)Screen.height);
		// Example: a 1280x800 window has aspect 1.6, so height = 1200 and both scale factors are
		// 2/3.
		height = Mathf.RoundToInt(BASE_WIDTH / aspect);
    }
	
	public static void AutoResize()
	{
		Vector2 ratio = new Vector2((float)Screen.width / (float)width, (float)Screen.height / (float)height);
		
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(ratio.x, ratio.y, 1f));		
	}
}
