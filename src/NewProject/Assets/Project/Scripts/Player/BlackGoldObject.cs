/*
 * Animates a dropped black-gold coin, then flies it to the coin box and credits it. Init picks a
 * random forward speed and bounce height. Update moves the coin in 0.6-second bounces, scrolls it
 * back with the ground and spins it; after the second bounce it starts Shoot. FastGetCoin skips
 * the remaining bounces. The Complete flag ensures Shoot starts at most once and stops Update from
 * moving the coin while Shoot does.
 */
using UnityEngine;
using System.Collections;
using HDModel;

public class BlackGoldObject : MonoBehaviour
{
    public UISprite mCoinSprite;
    public Transform m_transform;

    float mMovingTime;
    public Vector2 DirectionValue;
    bool Complete = false;
    public float m_fGold;
    public bool AchievementFlag = false;

    bool m_bMagicStoneFlag = false;
    float getPosition;
    float getPositionY;
    float fRand = 0.5f;
    float mCompletePercent = 0;

    public DefineEnum.CoinGetType eType;
    DataManager DM;

    Vector3 FixedPos;

    float ForwardVelocity;

    float mHeight;

    float AccRotate;

    float CoinRoateVelocity;

    float X;

    float FixedTickMoveX;

    float CommonDeltaTime = 0;

    int SpringCount = 0;
    bool gg = false;
    void Awake()
    {
        DM = DataManager.instance;
    }

    public void Init(DefineEnum.CoinGetType type, bool boos = false)
    {
        m_transform = transform;
        mMovingTime = 0;
        eType = type;
        Complete = false;
        mCompletePercent = 0.0f;
        FixedPos = m_transform.localPosition;
        // Speeds and heights are scaled by the field size: forward speed is 400–600 and height is
        // 50–200 field units.
        FixedTickMoveX = 10.0f * Util.instance.getFieldSize();
        ForwardVelocity = Random.Range(400.0f, 600.0f) * Util.instance.getFieldSize();
        mHeight = Random.Range(50.0f, 200.0f) * Util.instance.getFieldSize();
        CoinRoateVelocity = ForwardVelocity * 0.01f;
    }

    void Update()
    {
        if (Complete) return;

        CommonDeltaTime = Time.deltaTime * DM.GameSpeed;
        mMovingTime += CommonDeltaTime;
        // Each bounce lasts 0.6 seconds of GameSpeed-scaled time.
        mCompletePercent = mMovingTime / 0.6f;

        // At the end of the first bounce, SpringCount goes from 0 to 1 and the height drops to
        // 30%, e.g. 100 to 30. The end of the second bounce starts Shoot.
        if (mCompletePercent >= 1.0f)
        {
            mMovingTime = 0;
            mHeight *= 0.3f;
            if (SpringCount == 1)
            {
                Complete = true;
                StartCoroutine(Shoot(1, DM.GM.mBlackCoinBoxParent.transform.position));
            }
            else
            {
                SpringCount++;
            }
        }

        // Once the speed falls below zero it is no longer reduced, so it can settle slightly
        // negative.
        if (ForwardVelocity >= 0.0f)
        {
            ForwardVelocity -= 350.0f * CommonDeltaTime;
        }

        double Y = Util.instance.GetSin(180, mCompletePercent, mHeight);

        // The ground scroll for this frame plus a fixed drift is subtracted from x, so the coin
        // moves with the background.
        X = (DM.mBackMapSpeed[(int)DefineEnum.BackMapIndex.Ground] + FixedTickMoveX) * CommonDeltaTime * DM.CommonSpeed;

        // 각 오브젝트마다 이동값 다르게
        AccRotate -= CoinRoateVelocity;
        m_transform.localPosition = new Vector3(m_transform.localPosition.x + ForwardVelocity * CommonDeltaTime - X, FixedPos.y + (float)Y, 0);
        // AccRotate changes by a fixed amount per frame, not per second.
        transform.localRotation = Quaternion.Euler(0, 0, AccRotate);
    }

    public void FastGetCoin()
    {
        // This check keeps a second Shoot from starting while the coin is already flying.
        if (!Complete)
        {
            Complete = true;
            StartCoroutine(Shoot(1, DM.GM.mBlackCoinBoxParent.transform.position));
        }
    }

    public IEnumerator Shoot(float CompleteTime, Vector3 ArrivalPos)
    {
        float m_dMovingTime = 0;

        // 시작점
        Vector3 StartLocation = Util.instance.UnityToUserPosition(transform.position);

        Vector3 Gap = Vector3.zero;

        float StartTime = 0;
        float percent = 0;
        Vector3 acc = Vector3.zero;
        Vector3 accelRate = Vector3.zero;

        float fRand = Random.Range((float)1, (float)3);
        while (true)
        {
            StartTime += Time.deltaTime * DataManager.instance.GameSpeed;

            // Progress runs from 0 to 1 in GameSpeed-scaled time, and m_dMovingTime maps it to
            // 0..60 as the curve exponent.
            percent = (StartTime / CompleteTime);
            if (percent > 1.0f)
            {
                m_dMovingTime = 60.0f;
            }
            else
            {
                m_dMovingTime = percent * 60.0f;
            }

            //완료되면
            if (percent >= 1.0f)
            {
                // Snaps exactly onto the target on the last frame instead of relying on the curve
                // to land there.
                transform.position = ArrivalPos;
                break;
            }

            // ArrivalPos is fixed when Shoot starts, so a moving coin box is not followed.
            Gap = Util.instance.UnityToUserPosition(new Vector3(ArrivalPos.x, ArrivalPos.y, 0)) - StartLocation;

            acc.x = Mathf.Pow(accelRate.x, m_dMovingTime);
            accelRate.x = Util.instance.getAccelRate(Mathf.Abs(Gap.x), 1);
            acc.x = Gap.x > 0 ? acc.x : (acc.x * -1);

            acc.y = Mathf.Pow(accelRate.y, m_dMovingTime);
            accelRate.y = Util.instance.getAccelRate(Mathf.Abs(Gap.y), 1);
            acc.y = Gap.y > 0 ? acc.y : (acc.y * -1);

            transform.position = Util.instance.UserToUnityPosition(new Vector3(StartLocation.x + acc.x, StartLocation.y + acc.y, StartLocation.z));

            yield return null;
        }

        // Gold is credited only after arrival. m_fGold is truncated, so 12.9 gives 12.
        DataManager.instance.AddBlackGold((int)m_fGold);
        DM.PlayCoinBoxAnimation();

        gameObject.SetActive(false);
    }
}
