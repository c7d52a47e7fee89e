/*
 * Moves the Trail transform around the edge of BasicSprite's rectangle, which is centred on the
 * local origin. Awake records the sprite's width and height and sets the anticlockwise direction.
 * Start, or PosSetting later, places the trail at one of eight border points and chooses the first
 * edge to follow. Update then steps along that edge each frame. At each corner it snaps the trail
 * to the corner and turns, so the trail loops down the left side, right along the bottom, up the
 * right side and left along the top.
 */
using UnityEngine;
using DefineStruct;
using DefineEnum;

public class RectEffectScript : MonoBehaviour {
    /// <summary>
    /// Each value names the direction the trail is moving. None, the starting value, is not handled
    /// by Update, so the trail stays still until a start position is applied.
    /// </summary>
    public enum RectEffectState
    {
        None = 0,
        Left,
        Down,
        Right,
        Up,
        Max = 5,
    };

    public enum RectEffectDirect
    {
        None = 0,
        Clockwise,
        Anticlockwise,
    }
    public enum RectEffectStartPos
    {
        TopLeft = 0,
        TopCenter,
        TopRight,
        CenterLeft,
        CenterRight,
        BottomLeft,
        BottomCenter,
        BottomRight,
    }

    public Transform Trail;
    public UISprite BasicSprite;
    public ParticleSystem PS;
    DataManager DM;

    public RectEffectStartPos mRectEffectStartPos;
    RectEffectDirect mRectEffectDirect;
    RectEffectState mRectEffectState;

    public float MoveSpeed = 200;

    /// <summary>
    /// The sprite's width and height, read once in Awake. The trail's corners sit at plus or minus
    /// half of each.
    /// </summary>
    Vector2 WH;
    void Awake() 
    {
        mRectEffectState = RectEffectState.None;
        mRectEffectDirect = RectEffectDirect.Anticlockwise;
        WH = new Vector2(BasicSprite.width, BasicSprite.height);
    }

    void Start()
    {
        switch(mRectEffectStartPos)
        {
        case RectEffectStartPos.TopLeft:
            // Each start point is paired with the edge that continues anticlockwise from it. Top
            // points move left, left points move down, bottom points move right and right points
            // move up, and each corner takes the edge that leaves it.
            Trail.localPosition = new Vector3(-WH.x * 0.5f, WH.y * 0.5f);
            mRectEffectState = RectEffectState.Down;
            break;
        case RectEffectStartPos.TopCenter:
            Trail.localPosition = new Vector3(0f, WH.y * 0.5f);
            mRectEffectState = RectEffectState.Left;
            break;
        case RectEffectStartPos.TopRight:
            Trail.localPosition = new Vector3(WH.x * 0.5f, WH.y * 0.5f);
            mRectEffectState = RectEffectState.Left;
            break;
        case RectEffectStartPos.CenterLeft:
            Trail.localPosition = new Vector3(-WH.x * 0.5f, 0f);
            mRectEffectState = RectEffectState.Down;
            break;
        case RectEffectStartPos.CenterRight:
            Trail.localPosition = new Vector3(WH.x * 0.5f, 0f);
            mRectEffectState = RectEffectState.Up;
            break;
        case RectEffectStartPos.BottomLeft:
            Trail.localPosition = new Vector3(-WH.x * 0.5f, -WH.y * 0.5f);
            mRectEffectState = RectEffectState.Right;
            break;
        case RectEffectStartPos.BottomCenter:
            Trail.localPosition = new Vector3(0f, -WH.y * 0.5f);
            mRectEffectState = RectEffectState.Right;
            break;
        case RectEffectStartPos.BottomRight:
            Trail.localPosition = new Vector3(WH.x * 0.5f, -WH.y * 0.5f);
            mRectEffectState = RectEffectState.Up;
            break;

        }
    }

    public void PosSetting(RectEffectStartPos rectPos)
    {
        // Activating first lets Awake run on an object that was never active, so WH is set before
        // use. Storing mRectEffectStartPos also means a Start that runs afterward places the trail
        // at the same point.
        this.gameObject.SetActive(true);
        // The particles are stopped before the trail jumps and restarted after it.
        PS.Stop();
        mRectEffectStartPos = rectPos;
        switch (mRectEffectStartPos)
        {
            case RectEffectStartPos.TopLeft:
                Trail.localPosition = new Vector3(-WH.x * 0.5f, WH.y * 0.5f);
                mRectEffectState = RectEffectState.Down;
                break;
            case RectEffectStartPos.TopCenter:
                Trail.localPosition = new Vector3(0f, WH.y * 0.5f);
                mRectEffectState = RectEffectState.Left;
                break;
            case RectEffectStartPos.TopRight:
                Trail.localPosition = new Vector3(WH.x * 0.5f, WH.y * 0.5f);
                mRectEffectState = RectEffectState.Left;
                break;
            case RectEffectStartPos.CenterLeft:
                Trail.localPosition = new Vector3(-WH.x * 0.5f, 0f);
                mRectEffectState = RectEffectState.Down;
                break;
            case RectEffectStartPos.CenterRight:
                Trail.localPosition = new Vector3(WH.x * 0.5f, 0f);
                mRectEffectState = RectEffectState.Up;
                break;
            case RectEffectStartPos.BottomLeft:
                Trail.localPosition = new Vector3(-WH.x * 0.5f, -WH.y * 0.5f);
                mRectEffectState = RectEffectState.Right;
                break;
            case RectEffectStartPos.BottomCenter:
                Trail.localPosition = new Vector3(0f, -WH.y * 0.5f);
                mRectEffectState = RectEffectState.Right;
                break;
            case RectEffectStartPos.BottomRight:
                Trail.localPosition = new Vector3(WH.x * 0.5f, -WH.y * 0.5f);
                mRectEffectState = RectEffectState.Up;
                break;

        }
        PS.Play();
    }

    void Update()
    {
        // Movement happens only in Anticlockwise mode, the direction Awake sets.
        if(mRectEffectDirect == RectEffectDirect.Anticlockwise)
        {
            switch(mRectEffectState)
            {
                case RectEffectState.Down:
                    // The step is fixedDeltaTime times MoveSpeed per rendered frame. With the
                    // default fixed step of 0.02 and a speed of 200, that is 4 units a frame
                    // whatever the frame rate.
                    Trail.localPosition = new Vector3(Trail.localPosition.x, Trail.localPosition.y - Time.fixedDeltaTime * MoveSpeed, 0);
                    if(Trail.localPosition.y < -WH.y * 0.5f)
                    {
                        // Overshoot past the edge is dropped: the trail snaps exactly to the
                        // corner and changes direction on the same frame.
                        Trail.localPosition = new Vector3(Trail.localPosition.x, -WH.y * 0.5f, 0);
                        mRectEffectState = RectEffectState.Right;
                    }
                break;
                case RectEffectState.Right:
                    Trail.localPosition = new Vector3(Trail.localPosition.x + Time.fixedDeltaTime * MoveSpeed, Trail.localPosition.y, 0);
                    if(Trail.localPosition.x > WH.x * 0.5f)
                    {
                        Trail.localPosition = new Vector3(WH.x * 0.5f, Trail.localPosition.y, 0);
                        mRectEffectState = RectEffectState.Up;
                    }
                break;
                case RectEffectState.Up:
                    Trail.localPosition = new Vector3(Trail.localPosition.x, Trail.localPosition.y + Time.fixedDeltaTime * MoveSpeed, 0);
                    if(Trail.localPosition.y > WH.y * 0.5f)
                    {
                        Trail.localPosition = new Vector3(Trail.localPosition.x, WH.y * 0.5f, 0);
                        mRectEffectState = RectEffectState.Left;
                    }
                break;
                case RectEffectState.Left:
                    // Turning Down after the top-left corner closes the loop, so the trail keeps
                    // circling until it is deactivated.
                    Trail.localPosition = new Vector3(Trail.localPosition.x - Time.fixedDeltaTime * MoveSpeed, Trail.localPosition.y, 0);
                    if(Trail.localPosition.x < -WH.x * 0.5f)
                    {
                        Trail.localPosition = new Vector3(-WH.x * 0.5f, Trail.localPosition.y, 0);
                        mRectEffectState = RectEffectState.Down;
                    }
                break;
            }
        }
    }
}
