/*
 * Animates a dropped coin and pays it out. Init seeds a random forward speed and bounce height. It
 * must run after Awake, which caches DataManager. Update then runs a small state machine. In
 * Normal, the coin hops along three shrinking arcs while drifting left with the ground scroll.
 * When it reaches the hero's x position or finishes its third arc, it switches to GetAnimating.
 * GetAnimating flies the coin to the coin box over one game second, credits m_fGold to the pot
 * chosen by DM.eGameMode, plays the box animation and deactivates the object.
 */
using UnityEngine;

public class CoinObject : MonoBehaviour
{
    public UISprite mCoinSprite;
    public Transform m_transform;
    float mMovingTime;

    public Vector2 DirectionValue;
    public float m_fGold;
    public bool AchievementFlag = false;
    bool m_bMagicStoneFlag;

    float getPosition;
    float getPositionY;

    float mCompletePercent;

    public DefineEnum.CoinGetType eType;

    DataManager DM;

    /// <summary>
    /// Speed, bounce height and drift are multiplied by the field size. With a field size of 1, the
    /// coin starts at 400 to 700 units per second and its first arc peaks 150 to 200 units above
    /// FixedPos.
    /// </summary>
    public void Init(DefineEnum.CoinGetType type, bool boos = false)
    {
        m_transform = this.transform;
        mMovingTime = 0;
        eType = type;
        mCompletePercent = 0;
        FixedPos = m_transform.localPosition;
        FixedTickMoveX = 10 * Util.instance.getFieldSize();
        ForwardVelocity = UnityEngine.Random.Range(400f, 700f) * Util.instance.getFieldSize();
        mHeight = UnityEngine.Random.Range(150f, 200f) * Util.instance.getFieldSize();
        CoinRoateVelocity = 8f;
        animationType = DefineEnum.CoinAnimationState.Normal;

        // The sprite is hidden in battery save mode, but the coin still moves and pays out.
        mCoinSprite.enabled = !DM.mBatterySaveModeFlag;

    }

    private void Awake()
    {
        DM = DataManager.instance;
    }

    #region CoinAnimation Variable
    Vector3 FixedPos;    //생성될 때 Position을 저장해둠.
    float ForwardVelocity;  //포물체의 전진속도
    /// <summary>
    /// Peak of the current arc above FixedPos; it is halved each time an arc finishes.
    /// </summary>
    float mHeight;
    float AccRotate;  //회전각도 누적용 Rotat 값
    float CoinRoateVelocity;
    DefineEnum.CoinAnimationState animationType;
    float X;
    float FixedTickMoveX;
    float CommonDeltaTime;
    /// <summary>
    /// Counts finished arcs. The flight starts when an arc ends with this at 2, so the arcs have
    /// heights h, h/2 and h/4.
    /// </summary>
    int SpringCount = 0;
    bool gg = false;

    float m_dMovingTime;
    float StartTime;
    float percent;
    Vector3 StartLocation = Vector3.zero;
    Vector3 Gap = Vector3.zero;
    Vector3 acc = Vector3.zero;
    Vector3 accelRate = Vector3.zero;

    #endregion


    void Update()
    {
        switch (this.animationType)
        {
            case DefineEnum.CoinAnimationState.Normal:
                // GameSpeed scales all timing here, so each arc lasts 0.6 game seconds, which is
                // 0.3 real seconds at a GameSpeed of 2.
                CommonDeltaTime = Time.deltaTime * DM.GameSpeed;

                mMovingTime += CommonDeltaTime;
                mCompletePercent = mMovingTime / 0.6f;

                if (mCompletePercent >= 1)
                {
                    mMovingTime = 0;
                    mHeight = mHeight / 2;

                    if (SpringCount == 2)
                    {
                        
                        animationType = DefineEnum.CoinAnimationState.GetAnimating;
                                                
                        m_dMovingTime = 0;
                        StartLocation = Util.instance.UnityToUserPosition(transform.position);
                        Gap = Vector3.zero;
                        StartTime = 0;
                        percent = 0;
                        acc = Vector3.zero;
                        accelRate = Vector3.zero;
                    }
                    else
                    {
                        SpringCount++;
                    }
                }

                // Braking is 350 per game second, not scaled by field size. At a field size of 1,
                // a start speed of 700 reaches zero after 2 seconds. The speed may step slightly
                // below zero on the last frame and then stays there.
                if (ForwardVelocity >= 0)
                {
                    ForwardVelocity = ForwardVelocity - (350 * CommonDeltaTime);
                }

                var currentH = Util.instance.GetSin(180, mCompletePercent, mHeight);
                // This frame's leftward drift is the ground layer's scroll speed plus
                // FixedTickMoveX. It keeps pulling the coin back toward the hero after its own
                // forward speed is gone.
                X = (DM.mBackMapSpeed[(int)DefineEnum.BackMapIndex.Ground] + FixedTickMoveX) * CommonDeltaTime * DM.CommonSpeed;
                AccRotate -= CoinRoateVelocity;

                m_transform.localPosition = new Vector3(m_transform.localPosition.x + (ForwardVelocity * CommonDeltaTime) - X, FixedPos.y + (float)currentH, 0);
                transform.localRotation = Quaternion.Euler(0, 0, AccRotate);

                // Reaching the hero's world x ends the hops early, with the same reset of flight
                // fields as the arc limit.
                if (m_transform.position.x <= DM.mHeroObject.gameObject.transform.position.x)
                {
                    animationType = DefineEnum.CoinAnimationState.GetAnimating;

                    m_dMovingTime = 0;
                    StartLocation = Util.instance.UnityToUserPosition(transform.position);
                    Gap = Vector3.zero;
                    StartTime = 0;
                    percent = 0;
                    acc = Vector3.zero;
                    accelRate = Vector3.zero;
                }
                break;

            case DefineEnum.CoinAnimationState.GetAnimating:

                // The flight lasts one game second. m_dMovingTime maps that second onto 0 to 60
                // and is clamped at 60.
                StartTime += Time.deltaTime * DataManager.instance.GameSpeed;
                percent = StartTime / 1f;
                if (percent > 1)
                {
                    m_dMovingTime = 60f;

                }
                else
                {
                    m_dMovingTime = percent * 60f;
                }

                if (percent >= 1)
                {
                    transform.position = DM.GM.mCoinBoxParent.transform.position;
                    // Game modes other than Single and Gold add no gold here.
                    switch (DM.eGameMode)
                    {
                        case DefineEnum.GameMode.Single:
                            DataManager.instance.AddGold((int)m_fGold);
                            break;

                        case DefineEnum.GameMode.Gold:
                            DataManager.instance.AddGoldStageGold((int)m_fGold);
                            break;
                    }


                    //effect
                    DM.PlayCoinBoxAnimation();

                    animationType = DefineEnum.CoinAnimationState.None;
                    gameObject.SetActive(false);
                }

                // Gap is recomputed from the coin box's current position every frame, so the coin
                // follows the box if it moves.
                Gap = Util.instance.UnityToUserPosition(new Vector3(DM.GM.mCoinBoxParent.transform.position.x, DM.GM.mCoinBoxParent.transform.position.y, 0)) - StartLocation;


                // Each axis offset is accelRate raised to m_dMovingTime, signed like Gap. It is
                // computed before accelRate is refreshed, so each frame uses the previous frame's
                // rate, which is zero on the first frame.
                acc.x = (Mathf.Pow(accelRate.x, m_dMovingTime));
                accelRate.x = Util.instance.getAccelRate(Mathf.Abs(Gap.x), 1f);
                acc.x = (Gap.x > 0 ? acc.x : acc.x * -1f);
                acc.y = Mathf.Pow(accelRate.y, m_dMovingTime);
                accelRate.y = Util.instance.getAccelRate(Mathf.Abs(Gap.y), 1f);
                acc.y = (Gap.y > 0 ? acc.y : acc.y * -1f);

                this.transform.position = Util.instance.UserToUnityPosition(new Vector3(StartLocation.x + acc.x, StartLocation.y + acc.y, StartLocation.z));
                break;
        }
    }



    /// <summary>
    /// Switches to the flight on the next Update. Unlike the two switches inside Update, it does
    /// not reset StartLocation, StartTime or the other flight fields.
    /// </summary>
    public void FastGetCoin()
    {
        animationType = DefineEnum.CoinAnimationState.GetAnimating;
    }

}
