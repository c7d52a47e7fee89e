/*
 * A ticket pickup that bounces forward in three shrinking arcs while drifting with the ground
 * scroll, then flies into the hero. Init must run before Update, since it sets the transform, the
 * random forward speed and arc height, and the boss or infinite sprite. Update finishes the bounce
 * after the third arc or when the ticket reaches the hero's x, and FastGetCoin can end it early.
 * Each path sets Complete and starts Shoot, which eases the ticket to the hero, adds one ticket of
 * its type and deactivates it.
 */
using UnityEngine;
using System.Collections;

public class TicketObject : MonoBehaviour 
{
    public UISprite mCoinSprite;
    public Transform m_transform;
    float mMovingTime;
    public Vector2 DirectionValue;
    bool Complete;
    public float m_fGold;
    private DataManager DM;
    public bool AchievementFlag;

    public DefineEnum.GameMode eTicketType;

    bool m_bMagicStoneFlag;
    
    float getPosition;
    float getPositionY;

    float mCompletePercent;

    Vector3 FixedPos;

    float ForwardVelocity;
    float mHeight;
    float AccRotate;
    float CoinRoateVelocity;

    float fRand = 0.5f;

    float X;
    float FixedTickMoveX;
    float CommonDeltaTime;
    int SpringCount;
    bool gg;

    void Awake()
    {
        DM = DataManager.instance;
    } 

    public void Init(DefineEnum.GameMode type, bool boos = false)
    {
        m_transform = transform;
        mMovingTime = 0;
        
        eTicketType = type;

        Complete = false;
        mCompletePercent = 0;
        
        FixedPos = m_transform.localPosition;
        FixedTickMoveX = 10 * Util.instance.getFieldSize();
        // The random launch speed and arc height are multiplied by field size so the motion scales
        // with the play area.
        ForwardVelocity = Random.Range(400f, 550f) * Util.instance.getFieldSize();
        mHeight = Random.Range(100f, 200f) * Util.instance.getFieldSize();
        CoinRoateVelocity = 8;

        switch(type)
        {
            case DefineEnum.GameMode.Boss:
                mCoinSprite.spriteName = "ui_boss_5";
                break;
            case DefineEnum.GameMode.Infinite:
                mCoinSprite.spriteName = "ui_unlimit_1";
                break;
        }
    }

	// Update is called once per frame
	void Update () 
	{
        if(Complete)
            return;

        CommonDeltaTime = Time.deltaTime * DM.GameSpeed;
        mMovingTime += CommonDeltaTime;
        // Each arc lasts 0.6 seconds of GameSpeed-scaled time, and the percent rises from 0 to 1
        // over it.
        mCompletePercent = (mMovingTime / 0.6f);
        if(mCompletePercent >= 1)
        {
            mMovingTime = 0;
            // Every arc is half as tall as the last, for example 160, then 80, then 40.
            mHeight *= 0.5f;
            // SpringCount counts finished arcs, so the ticket is collected when the third arc
            // ends.
            if(SpringCount == 2)
            {
                Complete = true;
                StartCoroutine(Shoot(1f, DM.mHeroObject.transform.position));
            }
            else
            {
                SpringCount++;
            }
        }
        
        if(ForwardVelocity >= 0)
        {
            // Slows by 350 per scaled second. A launch speed of 420 reaches zero after 1.2 seconds
            // and then stops decaying.
            ForwardVelocity -= 350f * CommonDeltaTime;

        }

        double Y = Util.instance.GetSin(180, mCompletePercent, mHeight);

        X = (DM.mBackMapSpeed[(int)DefineEnum.BackMapIndex.Ground] + FixedTickMoveX) * CommonDeltaTime * DM.CommonSpeed;

        AccRotate -= CoinRoateVelocity;
        // Net x motion is the decaying forward push minus the scroll drift X. Once the push fades,
        // the ticket slides left toward the hero.
        m_transform.localPosition = new Vector3(m_transform.localPosition.x + ForwardVelocity * CommonDeltaTime - X, FixedPos.y + (float)Y, 0);

        base.transform.localRotation = Quaternion.Euler(0, 0, AccRotate);

        // Reaching or passing the hero's world x also completes the ticket, whichever arc it is
        // on.
        if (m_transform.position.x <= DM.mHeroObject.gameObject.transform.position.x)
        {
            Complete = true;
            StartCoroutine(Shoot(1f, DM.mHeroObject.transform.position));
        }
    }

    /// <summary>
    /// The Complete check keeps this from starting a second Shoot after Update has already started
    /// one.
    /// </summary>
    public void FastGetCoin()
    {
        if(!Complete)
        {
            Complete = true;
            StartCoroutine(Shoot(1f, DM.mHeroObject.transform.position));
        }
    }

    /// <summary>
    /// Moves in user space toward ArrivalPos, which is captured when the coroutine starts, so later
    /// hero movement is not followed.
    /// </summary>
    public IEnumerator Shoot(float CompleteTime, Vector3 ArrivalPos)
    {
        Vector3 StartLocation = Util.instance.UnityToUserPosition(transform.position);
        Vector3 Gap = Vector3.zero;
        float StartTime = 0;
        float percent = 0;
        Vector3 acc = Vector3.zero;
        Vector3 accelRate = Vector3.zero;

        float m_dMovingTime = 0;

        float fRand = Random.Range(1f, 3f);
        
        while (true)
        {
			StartTime += Time.deltaTime * DataManager.instance.GameSpeed;
			percent = StartTime / CompleteTime;

			if (percent > 1)
                m_dMovingTime = 60.0f;
            else
                m_dMovingTime = percent * 60.0f;
            
			if (percent >= 1)
            {        
                transform.position = ArrivalPos;
                break;
            }

			Gap = Util.instance.UnityToUserPosition(new Vector3(ArrivalPos.x, ArrivalPos.y, 0)) - 
                StartLocation;
            
            // The power uses the rate from the previous frame, so on the first frame the rate is
            // zero and the offset starts at 0. The exponent then grows from 0 toward 60 with
            // progress.
            acc.x = Mathf.Pow(accelRate.x, m_dMovingTime);
			accelRate.x = Util.instance.getAccelRate(Mathf.Abs(Gap.x), 1);
			// The sign follows the direction of the gap, so the offset heads toward the target on
			// each axis.
			acc.x = (Gap.x > 0) ? acc.x : acc.x * -1.0f;

            acc.y = Mathf.Pow(accelRate.y, m_dMovingTime);
			accelRate.y = Util.instance.getAccelRate(Mathf.Abs(Gap.y), 1);
			acc.y = (Gap.y > 0) ? acc.y : acc.y * -1.0f;

            transform.position = Util.instance.UserToUnityPosition(
                new Vector3(StartLocation.x + acc.x, StartLocation.y + acc.y, StartLocation.z));
                
            yield return null;
        }
        
        // Credit happens once, after the snap to ArrivalPos. The coin box animation then plays and
        // the ticket is disabled for reuse.
        DM.AddTicket(1, eTicketType);

        DM.PlayCoinBoxAnimation();
        
		gameObject.SetActive(false);
    }
}
