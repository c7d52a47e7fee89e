/*
 * Drives a dropped rune pickup. Init gives it a random upward physics kick and reads two screen
 * thresholds. Update watches for the moment it should be collected, and ObjectiveRewardEffect then
 * flies it to a fixed target before destroying it and firing the HUD effect and sound. Update and
 * FastGetItem share the Complete flag, so the flight coroutine starts at most once. Making the
 * rigidbody kinematic at that moment hands position control from physics to the coroutine. The
 * thresholds Update tests stay zero until Init sets them.
 */
using DefineEnum;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class RuneObject : MonoBehaviour
{
    public Transform m_transform;

    public Rigidbody2D m_Rigidbody;

    /// <summary>
    /// Seconds counted since the object began updating. It is only used to hold off the achievement
    /// pickup for 0.3 seconds.
    /// </summary>
    float time = 0;

    public Vector2 DirectionValue;
    bool Complete = false;
    public float m_fGold;

    public int m_nItemIndex = 0;
    public bool AchievementFlag = false;

    /// <summary>
    /// Resolution-scaled thresholds that Init derives from 200 and 1000. Update starts collection
    /// once the local position is less than both.
    /// </summary>
    float getPosition;
    float getPositionY;

    /// <summary>
    /// Kept only to be handed to the HUD effect after the flight ends.
    /// </summary>
    DefineEnum.RuneType eRuneType;
    int RuneCount;

    public void Init(DefineEnum.RuneType eType, int Count , bool boss = false)
    {
        eRuneType = eType;
        RuneCount = Count;
        m_transform = transform;
        // The force is an integer pair whose upper bounds are exclusive. Bosses get x in 50–99 and
        // y in 70–229, and others get x in 15–59 and y in 70–179, so boss drops are thrown harder.
        if (boss)
        {
            int ran = UnityEngine.Random.Range(0, 2);
            if (ran == 0)
            {
                int x = UnityEngine.Random.Range(50, 100);
                int y = UnityEngine.Random.Range(70, 230);
                this.m_Rigidbody.AddForce(new Vector2(x, y));
            }
            else
            {
                int x = UnityEngine.Random.Range(50, 100);
                int y = UnityEngine.Random.Range(70, 230);
                this.m_Rigidbody.AddForce(new Vector2(x, y));
            }
        }
        else
        {
            int ran = UnityEngine.Random.Range(0, 2);
            if (ran == 0)
            {
                int x = UnityEngine.Random.Range(15, 60);
                int y = UnityEngine.Random.Range(70, 180);
                this.m_Rigidbody.AddForce(new Vector2(x, y));
            }
            else
            {
                int x = UnityEngine.Random.Range(15, 60);
                int y = UnityEngine.Random.Range(70, 180);
                this.m_Rigidbody.AddForce(new Vector2(x, y));
            }
        }


        getPosition = Util.instance.getResolutionX(200);
        getPositionY = Util.instance.getResolutionY(1000);
    }

    void Update()
    {
        time += Time.deltaTime;
        if (!Complete)
        {
            // Collection begins once the rune sits left of getPosition and below getPositionY in
            // local coordinates, typically after it has fallen back past both.
            if (getPosition > m_transform.localPosition.x)
            {
                if (getPositionY > m_transform.localPosition.y)
                {
                    Complete = true;
                    m_Rigidbody.isKinematic = true;
                    StartCoroutine(ObjectiveRewardEffect(1f, 0.1f, new Vector3(130, 950, gameObject.transform.localPosition.z)));
                }
            }
        }
        // Achievement runes skip the position test and are collected after 0.3 seconds. Complete
        // keeps this from restarting a flight that the block above has already begun.
        if (AchievementFlag && time > 0.3f)
        {
            if (!Complete)
            {
                Complete = true;
                m_Rigidbody.isKinematic = true;
                StartCoroutine(ObjectiveRewardEffect(1f, 0.1f, new Vector3(130, 950, gameObject.transform.localPosition.z)));
            }
        }

    }

    public void FastGetItem()
    {
        if (!Complete)
        {
            Complete = true;
            m_Rigidbody.isKinematic = true;
            // The Update path flies for 0.1 seconds, but a forced pickup takes a random 0.5 to 1
            // seconds.
            StartCoroutine(ObjectiveRewardEffect(1f, UnityEngine.Random.Range(0.5f,1f), new Vector3(130, 950, gameObject.transform.localPosition.z)));
        }
    }

    public IEnumerator ObjectiveRewardEffect(float rndValue, float CompleteTime, Vector3 ArrivalPos)
    {
        float m_dMovingTime = 0;
        // The start and the target are both in user space, so ArrivalPos (130, 950 from every
        // caller here) is a user-space point, and only the start's Z is kept.
        var StartLocation = Util.instance.UnityToUserPosition(this.transform.localPosition);

        Vector3 ArrivalLocation = ArrivalPos;

        Vector3 Gap = ArrivalLocation - StartLocation;

        System.DateTime StartTime = DateTime.UtcNow;
        float percent = 0;
        Vector3 acc = Vector3.zero;
        
        Vector3 accelRate = Vector3.zero;

        while (percent < 1)
        {
            percent = (float)Util.instance.GetTimePercent(StartTime, CompleteTime);

            // Progress from 0 to 1 is mapped to an exponent from 0 to 60, clamped at 60. For
            // example, percent 0.25 gives 15.
            if (percent > 1)
            {
                m_dMovingTime = 60;
            }
            else
            {
                m_dMovingTime = percent * 60;
            }

            // Each axis offset is the rate raised to that exponent, signed like the gap. The power
            // is taken before accelRate is refreshed, so it uses the value stored on the previous
            // pass, which is zero on the first.
            acc.x = Mathf.Pow(accelRate.x, m_dMovingTime);
            accelRate.x = Util.instance.getAccelRate(Mathf.Abs(Gap.x), 1);
            acc.x = Gap.x > 0 ? acc.x : acc.x * -1;


            acc.y = Mathf.Pow(accelRate.y, m_dMovingTime);
            accelRate.y = Util.instance.getAccelRate(Mathf.Abs(Gap.y), 1);
            acc.y = Gap.y > 0 ? acc.y : acc.y * -1;

            // Achievement runes are converted back through the NGUI mapping, and others through
            // the Unity mapping.
            if(AchievementFlag)
                this.transform.localPosition =
                Util.instance.UserToNguiPosition(new Vector3(StartLocation.x + acc.x,
                StartLocation.y + acc.y,
                StartLocation.z));
            else
                this.transform.localPosition =
                Util.instance.UserToUnityPosition(new Vector3(StartLocation.x + acc.x,
                StartLocation.y + acc.y,
                StartLocation.z));

            yield return null;
        }

        // Destroy takes effect at the end of the frame, so the HUD effect and the sound below
        // still run.
        Destroy(gameObject);


        EffectManager.instance.RuneGetHudEffect(DataManager.instance.mHeroObject.transform, eRuneType, RuneCount);
        HD.Patten.Singleton<HDModel.HDSound>.Instance.PlaySound(5, 1f);
    }
}
