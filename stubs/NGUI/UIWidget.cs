// Replacement for NGUI (Tasharen), written from the game's callers.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public int depth;

	public override float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	// No anchors and no colliders here: the host places objects and passes taps itself.
	public void FixedUpdateAnchors() { }
	public void ResizeCollider() { }

	public virtual void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
		Vector3 ls = transform.localScale;
		transform.localScale = new Vector3(Mathf.Sign(ls.x), Mathf.Sign(ls.y), 1f);
	}
}

/// <summary>
/// Inherits MakePixelPerfect unchanged, so it only rounds position and resets scale; NGUI's
/// UISprite also resizes the widget to its sprite's pixel size.
/// </summary>
public class UISprite : UIWidget
{
	public string spriteName;
	[SerializeField] float mFillAmount = 1f;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

public class UI2DSprite : UIWidget { }

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	public Font trueTypeFont;
	public FontStyle fontStyle = FontStyle.Normal;
	public int fontSize = 16;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public int finalFontSize { get { return fontSize; } }
}

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	public int depth;
	public int sortingOrder;
	public int startingRenderQueue = 3000;
	public Vector2 clipOffset;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}
}

public class UIAtlas : MonoBehaviour { }

public class UICamera : MonoBehaviour { }
