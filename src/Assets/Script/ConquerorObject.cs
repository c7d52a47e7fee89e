/*
 * Tosses a conqueror point pickup with 2D physics, then flies it to a fixed screen point where its
 * points are credited. Init re-arms the pickup and applies a random push. Update checks several
 * end conditions, and the first one that holds turns physics off and starts ObjectiveRewardEffect.
 * That coroutine moves the object over a real-time duration, adds ConquerorPoint to rebirth points
 * and deactivates it. Complete makes sure the flight starts only once, whether from Update or
 * FastGetCoin.
 */
using UnityEngine;
using System;
using System.Collections;
using HDModel;
using HDDefine;

public class ConquerorObject : MonoBehaviour {

    public Transform m_transform;
    public Rigidbody2D m_Rigidbody;

    float time;
    public Vector2 DirectionValue;
    bool Complete = false;
    public long ConquerorPoint;
    public bool AchievementFlag = false;
    bool m_bMagicStoneFlag;

    float getPosition;
    float getPositionY;
    /// <summary>
    /// Random.Range with ints excludes the upper bound. The push is 15 to 59 sideways and 70 to 179
    /// upward, or 50 to 99 and 70 to 229 when boos is set.
    /// </summary>
    public void Init(bool boos = false)
    {
        m_transform = this.transform;
        time = 0;
        Complete = false;
        m_Rigidbody.isKinematic = false;
        AchievementFlag = false;
        m_bMagicStoneFlag = false;


        var selectValue = UnityEngine.Random.Range(0, 2);
        if(selectValue == 0)
        {
            var val1 = UnityEngine.Random.Range(15, 60);
            var val2 = UnityEngine.Random.Range(70, 180);
            if(boos)
            {
                val1 = UnityEngine.Random.Range(50, 100);
                val2 = UnityEngine.Random.Range(70, 230);
            }
            
            m_Rigidbody.AddForce(new Vector2(val1, val2));
        }
        else
        {
            var val1 = UnityEngine.Random.Range(15, 60);
            var val2 = UnityEngine.Random.Range(70, 180);
            if (boos)
            {
                val1 = UnityEngine.Random.Range(50, 100);
                val2 = UnityEngine.Random.Range(70, 230);
            }

            m_Rigidbody.AddForce(new Vector2(val1, val2));
        }



        // Bounds of the zone checked in Update, from reference values 200 and 1000 passed through
        // Util's resolution scaling.
        getPosition = Util.instance.getResolutionX(200f);
        getPositionY = Util.instance.getResolutionY(1000f);
    }

	// Update is called once per frame
    void Update()
    {
        // This is unscaled time, so GameSpeed does not shorten the 0.3 and 3 second limits below.
        time += Time.deltaTime;

        // A pickup that is not an achievement reward starts its flight once it is left of
        // getPosition and below getPositionY.
        if (!AchievementFlag && !Complete)
        {
            if (getPosition > m_transform.localPosition.x)
            {
                if (getPositionY > m_transform.localPosition.y)
                {
                    Complete = true;
                    // Kinematic mode stops gravity and the earlier push from moving the body
                    // during the scripted flight.
                    m_Rigidbody.isKinematic = true;
                    StartCoroutine(ObjectiveRewardEffect(1f, 0.7f, new Vector3(130, 950, gameObject.transform.localPosition.z)));
                    return;
                }
            }
        }

        // Achievement pickups wait 0.3 seconds. Other pickups start when they drop below local y
        // 0. Any pickup still waiting after 3 seconds starts anyway.
        if (AchievementFlag && time > 0.3f && !Complete)
        {

            Complete = true;
            m_Rigidbody.isKinematic = true;
            StartCoroutine(ObjectiveRewardEffect(1f, 0.7f, new Vector3(130, 950, gameObject.transform.localPosition.z)));

        }
        else
        {
            if (!AchievementFlag)
            {
                if (m_transform.localPosition.y < 0 && !Complete)
                {
                    Complete = true;
                    m_Rigidbody.isKinematic = true;
                    StartCoroutine(ObjectiveRewardEffect(1f, 0.7f, new Vector3(130, 950, gameObject.transform.localPosition.z)));
                    return;
                }
            }

            if (time > 3.0f && !Complete)
            {
                Complete = true;
                m_Rigidbody.isKinematic = true;
                StartCoroutine(ObjectiveRewardEffect(1f, 0.7f, new Vector3(130, 950, gameObject.transform.localPosition.z)));
            }
        }


    }

    public void FastGetCoin()
    {
        if (!Complete)
        {
            Complete = true;
            m_Rigidbody.isKinematic = true;
            // A random 0.5 to 1 second flight means pickups collected together arrive at different
            // times.
            StartCoroutine(ObjectiveRewardEffect(1f, UnityEngine.Random.Range(0.5f, 1f), new Vector3(130, 950, gameObject.transform.localPosition.z)));
        }
    }


    /// <summary>
    /// ArrivalPos is in user coordinates. Gap is fixed at the start, so the target never moves.
    /// Progress comes from GetTimePercent against DateTime.UtcNow, so the flight runs on real time
    /// and ignores GameSpeed.
    /// </summary>
    public IEnumerator ObjectiveRewardEffect(float rndValue, float CompleteTime, Vector3 ArrivalPos)
    {
        float m_dMovingTime = 0;
        Vector3 StartLocation = Util.instance.UnityToUserPosition(transform.localPosition);
        Vector3 ArrivalLocation = ArrivalPos;
        Vector3 Gap = ArrivalLocation - StartLocation;
        DateTime StartTime = DateTime.UtcNow;
        float percent = 0;
        Vector3 acc = Vector3.zero;
        Vector3 accelRate = Vector3.zero;

        while (percent < 1)
        {
            percent = (float)Util.instance.GetTimePercent(StartTime, CompleteTime);

            if (percent > 1)
            {
                m_dMovingTime = 60;
            }
            else
            {
                m_dMovingTime = percent * 60;
            }


            // Per axis, the offset is accelRate raised to m_dMovingTime (0 to 60), signed like
            // Gap.
            acc.x = (Mathf.Pow(accelRate.x, m_dMovingTime));
            accelRate.x = Util.instance.getAccelRate(Mathf.Abs(Gap.x), 1);
            acc.x = (Gap.x > 0 ? acc.x : acc.x * -1);
            acc.y = Mathf.Pow(accelRate.y, m_dMovingTime);
            accelRate.y = Util.instance.getAccelRate(Mathf.Abs(Gap.y), 1);
            acc.y = (Gap.y > 0 ? acc.y : acc.y * -1);
            // Achievement pickups are converted to NGUI positions and the others to world
            // positions; both are written to localPosition.
            if(AchievementFlag)
                this.transform.localPosition = Util.instance.UserToNguiPosition(new Vector3(StartLocation.x + acc.x, StartLocation.y + acc.y, StartLocation.z));
            else
                this.transform.localPosition = Util.instance.UserToUnityPosition(new Vector3(StartLocation.x + acc.x, StartLocation.y + acc.y, StartLocation.z));

            yield return null;
        }

        // Runs once, after the frame where percent reaches 1.
        DataManager.instance.addRebirthPoint(ConquerorPoint);
        gameObject.SetActive(false);
    }



}
