// Replacement for NGUI (Tasharen), written from the game's callers.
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

	// Bounds and the spring only serve dragging, which the host does not do.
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

public class UIToggle : MonoBehaviour
{
	public bool value;

	public void Set(bool state, bool notify = true) { value = state; }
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
