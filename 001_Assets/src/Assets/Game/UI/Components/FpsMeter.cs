/*
 * Shows a draggable on-screen label with the average frame rate or frame time, and records the
 * lowest steady FPS and the peak used heap in static fields. Update adds one instantaneous rate
 * per frame. A coroutine started in Start turns those sums into text and a colour every frequency
 * seconds, then resets them. OnGUI draws the latest text.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Utilities/FpsMeter")]
public class FpsMeter : MonoBehaviour
{
	public Rect startRect = new Rect(10f, 10f, 75f, 50f);
	public bool updateColor = true;
	public bool allowDrag = true;
	public float frequency = 1.0f;
	public int nbDecimal = 1;
	public bool showMilliseconds = false;
	 
	private float accum = 0; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private Color color = Color.white; // Current Color of the text
	private string sFPS = ""; // Current FPS in text form
	private GUIStyle style = null;
    public static long maxMemory = 0;
    public static bool isRecordingFps = false;
    public static float minFps = float.MaxValue;
	
	// Use this for initialization
	void Start () 
	{
		if (Application.platform == RuntimePlatform.OSXPlayer)
		{
			Profiler.enabled = true;
		}
		StartCoroutine(FPS());
	}	

	void Update() {
        // Each frame adds timeScale/deltaTime, so with timeScale 1 a 20 ms frame adds 50, and a
        // timeScale of 0 adds nothing.
        accum += Time.timeScale / Time.deltaTime;
		++frames;
	}

	IEnumerator FPS() {
        float lastFps = 0;
		
		// Infinite loop executed every "frequency" secondes.
		while(true){
			// Frame rate = frames / seconds
			float fps = accum/frames;

			if (showMilliseconds)
			{
				float ms = 1000f/fps;
				sFPS = ms.ToString("f" + Mathf.Clamp(nbDecimal, 0, 10)) + " ms";
			}
			else
			{
				sFPS = fps.ToString("f" + Mathf.Clamp(nbDecimal, 0, 10)) + " FPS";
			}
			
			// 30 or more is green, above 10 and below 30 is red, and 10 or less is yellow.
			color = (fps >= 30) ? Color.green : ((fps > 10) ? Color.red : Color.yellow);
			accum = 0.0f;
			frames = 0;

            if (isRecordingFps && !float.IsNaN(fps) && !float.IsInfinity(fps)) {
                if (minFps > fps) {
                    // A reading only becomes the new minimum when it is within 30% of the previous
                    // recorded one. For example, last 40 and now 32 gives |40/32-1| = 0.25, so 32
                    // is taken. The first reading compares against 0, which gives 1, so it is
                    // never taken.
                    var diffPercent = Mathf.Abs(lastFps / fps - 1f);
                    if (diffPercent < 0.3) {
                        minFps = fps;
                    }
                }

                lastFps = fps;
            }

            long mem = Profiler.usedHeapSize;
            if (mem > maxMemory) {
                maxMemory = mem;
            }

			yield return new WaitForSeconds(frequency);
		}
	}
	
	void OnGUI()
	{
		if (style == null)
		{
			style = new GUIStyle(GUI.skin.label);
			style.normal.textColor = Color.white;
			style.alignment = TextAnchor.MiddleCenter;
		}
		
		GUI.color = updateColor? color : Color.white;
		// Reassigning startRect keeps the window where it was dragged to.
		startRect = GUI.Window(0, startRect, DoMyWindow, "");
	}
	
	void DoMyWindow(int windowID) {
		GUI.Label(new Rect(0, 0, startRect.width, startRect.height), sFPS, style);
		if (allowDrag) GUI.DragWindow(new Rect(0, 0, Screen.width, Screen.height));
	}
}
