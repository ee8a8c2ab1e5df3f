// Replacement for NGUI 2.x (Tasharen Entertainment's UI kit): NGUITools and NGUIMath helpers
using UnityEngine;

public static class NGUITools
{
	static float mGlobalVolume = 1f;

	/// <summary>
	/// Kept only in memory here; NGUI loads and saves this volume through PlayerPrefs.
	/// </summary>
	public static float soundVolume { get { return mGlobalVolume; } set { mGlobalVolume = Mathf.Clamp01(value); } }

	/// Plays the clip through an AudioSource on the scene's listener (the engine stand-in plays nothing).
	public static AudioSource PlaySound(AudioClip clip, float volume = 1f, float pitch = 1f)
	{
		volume *= mGlobalVolume;
		if (clip == null || volume <= 0.01f) return null;
		// Searched on every call here, where NGUI caches the listener it finds.
		AudioListener listener = Object.FindObjectOfType(typeof(AudioListener)) as AudioListener;
		if (listener == null)
		{
			Camera cam = Camera.main;
			if (cam == null) cam = Object.FindObjectOfType(typeof(Camera)) as Camera;
			if (cam != null) listener = cam.gameObject.AddComponent<AudioListener>();
		}
		if (listener == null || !listener.enabled || !listener.gameObject.activeInHierarchy) return null;
		AudioSource source = listener.GetComponent<AudioSource>();
		if (source == null) source = listener.gameObject.AddComponent<AudioSource>();
		source.pitch = pitch;
		source.PlayOneShot(clip, volume);
		return source;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
		{
			Camera cam = o as Camera;
			if (cam != null && (cam.cullingMask & mask) != 0) return cam;
		}
		return null;
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}
}

public static class NGUIMath
{
	/// Share of the way a spring of this strength covers in deltaTime.
	public static float SpringLerp(float strength, float deltaTime)
	{
		// Closed form here; NGUI lerps once per whole millisecond, 1-(1-0.001*strength)^ms, so
		// strength 9 over 16 ms gives about 0.134 here and 0.135 there.
		return 1f - Mathf.Exp(-strength * Mathf.Min(deltaTime, 1f));
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform trans) { return CalculateRelativeWidgetBounds(trans, trans); }

	/// Bounds of the widgets under `child`, in `root`'s local space.
	public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
	{
		bool any = false;
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		foreach (UIWidget w in child.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled) continue;
			Vector2 size = w.relativeSize, off = w.pivotOffset;
			float x0 = off.x * size.x, x1 = (off.x + 1f) * size.x, y0 = (off.y - 1f) * size.y, y1 = off.y * size.y;
			Transform wt = w.cachedTransform;
			foreach (Vector3 corner in new[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y0), new Vector3(x1, y1) })
			{
				Vector3 v = root.InverseTransformPoint(wt.TransformPoint(corner));
				if (!any) { b = new Bounds(v, Vector3.zero); any = true; }
				else b.Encapsulate(v);
			}
		}
		return b;
	}

	/// Offset that moves the rectangle [minRect, maxRect] inside [minArea, maxArea]
	/// (a rectangle larger than the area is only kept from leaving gaps).
	public static Vector2 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
	{
		Vector2 offset = Vector2.zero;
		float contentX = maxRect.x - minRect.x, contentY = maxRect.y - minRect.y;
		float areaX = maxArea.x - minArea.x, areaY = maxArea.y - minArea.y;
		if (contentX > areaX) { float diff = contentX - areaX; minArea.x -= diff; maxArea.x += diff; }
		if (contentY > areaY) { float diff = contentY - areaY; minArea.y -= diff; maxArea.y += diff; }
		if (minRect.x < minArea.x) offset.x += minArea.x - minRect.x;
		if (maxRect.x > maxArea.x) offset.x -= maxRect.x - maxArea.x;
		if (minRect.y < minArea.y) offset.y += minArea.y - minRect.y;
		if (maxRect.y > maxArea.y) offset.y -= maxRect.y - maxArea.y;
		return offset;
	}
}
