// Stand-in for the Unity engine: immediate-mode GUI, which draws nothing; a window hands back its rect
namespace UnityEngine
{
	/// <summary>
	/// Nothing is drawn. Window returns clientRect without calling func, which Unity calls to draw
	/// the window.
	/// </summary>
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class GUIStyleState
	{
		public Color textColor { get; set; } = Color.black;
	}

	public class GUIStyle
	{
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public TextAnchor alignment { get; set; }
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { normal = new GUIStyleState { textColor = other.normal.textColor }; alignment = other.alignment; }
	}

	public class GUISkin : Object
	{
		public GUIStyle label { get; set; } = new GUIStyle();
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);
		public static GUISkin skin { get; set; } = new GUISkin();
		public static Color color { get; set; } = Color.white;
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return clientRect; }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void DragWindow(Rect position) { }
	}
}
