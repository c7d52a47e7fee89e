// Replacement for NGUI (Tasharen), written from the game's callers.
using UnityEngine;

public static class NGUIMath
{
	// World-space box around the active widgets under 'trans' (centre pivot, size scaled by the transforms).
	public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
	{
		if (trans == null) return new Bounds(Vector3.zero, Vector3.zero);
		bool any = false;
		Bounds b = new Bounds(trans.position, Vector3.zero);
		foreach (UIWidget w in trans.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled) continue;
			float x = w.width * 0.5f, y = w.height * 0.5f;
			for (int i = 0; i < 4; ++i)
			{
				Vector3 c = w.transform.TransformPoint(new Vector3(i < 2 ? -x : x, (i & 1) == 0 ? -y : y, 0f));
				if (any) b.Encapsulate(c);
				else { b = new Bounds(c, Vector3.zero); any = true; }
			}
		}
		return b;
	}
}
