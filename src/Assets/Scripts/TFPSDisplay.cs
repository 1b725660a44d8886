/*
 * Draws an FPS readout and the total allocated managed memory in MB in the top-left corner.
 */
using UnityEngine;
using UnityEngine.Profiling;

public class TFPSDisplay : MonoBehaviour
{

	float deltaTime;

	void Start ()
	{	
	}

	void Update ()
	{
		// This is an exponential moving average with weight 0.1, which smooths out frame-to-frame
		// jitter.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}

	void OnGUI()
	{
		int	w 	= Screen.width;
		int	h	= Screen.height;

		GUIStyle	style	= new GUIStyle();
		// On a 1080-pixel-high screen the label box is 54 px high and the font is 27 px.
		Rect	rect	= new Rect(0, 0, w, h * 5 / 100);
		style.alignment = TextAnchor.UpperLeft;
		style.fontSize = h * 5 / 200;
		style.normal.textColor = Color.yellow;
		float	msec	= deltaTime * 1000.0f;
		float	fps		= 1.0f / deltaTime;

		string	text 	= string.Format ("{0:0.00}Mb", Profiler.GetTotalAllocatedMemoryLong() / 1048576.0F);
		string	text1	= string.Format ("{0:0.} FPS {1}", fps, text);
		GUI.Label(rect, text1, style);
	}
}
