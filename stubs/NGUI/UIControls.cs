// Replacement for NGUI (Tasharen), written from the game's callers.
using System.Collections.Generic;
using UnityEngine;

// The game's grids are one-column scroll lists: active children go down by cellHeight, in child order.
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	void Start() { Reposition(); enabled = false; }

	void Update() { Reposition(); enabled = false; }

	public void Reposition()
	{
		int n = 0;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeSelf) continue;
			t.localPosition = new Vector3(0f, 0f - cellHeight * n++, t.localPosition.z);
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	bool mInit;
	Vector3 mStartPos;
	Vector2 mStartClip;
	UIPanel mPanel;

	void Awake() { Init(); }

	void Init()
	{
		if (mInit) return;
		mInit = true;
		mStartPos = transform.localPosition;
		mPanel = GetComponent<UIPanel>();
		if (mPanel != null) mStartClip = mPanel.clipOffset;
	}

	// Back to the top of the list: the view's own start position and clip offset.
	public void ResetPosition()
	{
		Init();
		transform.localPosition = mStartPos;
		if (mPanel != null) mPanel.clipOffset = mStartClip;
	}

	// A drag moves the view and its panel's clip the other way, so the content scrolls under the clip.
	public void MoveRelative(Vector3 relative)
	{
		Init();
		transform.localPosition += relative;
		if (mPanel != null) mPanel.clipOffset -= new Vector2(relative.x, relative.y);
	}

	// Bounds and the spring keep a drag within the content; the host's drag is not held back.
	public void UpdateBounds() { }
	public void DisableSpring() { }
}

public class UIButton : MonoBehaviour
{
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	[SerializeField] Color mDefaultColor = Color.white;
	[SerializeField] string mNormalSprite;

	public Color defaultColor
	{
		get { return mDefaultColor; }
		set { mDefaultColor = value; UISprite sp = GetComponent<UISprite>(); if (sp != null) sp.color = value; }
	}

	public string normalSprite
	{
		get { return mNormalSprite; }
		set { mNormalSprite = value; UISprite sp = GetComponent<UISprite>(); if (sp != null) sp.spriteName = value; }
	}
}

// Setting a toggle of a group clears the others of its group; its UIToggledObjects show while it is set.
public class UIToggle : MonoBehaviour
{
	static readonly List<UIToggle> list = new List<UIToggle>();
	public int group;
	public bool value;

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }

	public void Set(bool state, bool notify = true)
	{
		if (state && group != 0)
			foreach (UIToggle other in list.ToArray())
				if (other != this && other != null && other.group == group && other.value) other.Set(false, notify);
		value = state;
		if (notify)
			foreach (UIToggledObjects objects in GetComponents<UIToggledObjects>()) objects.Toggle(state);
	}
}

public class UIToggledObjects : MonoBehaviour
{
	public List<GameObject> activate = new List<GameObject>();

	public void Toggle(bool state) { foreach (GameObject go in activate) go.SetActive(state); }
}

public class UISlider : MonoBehaviour
{
	[SerializeField] float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}
