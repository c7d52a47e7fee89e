/*
 * Animates a thrown knife from its own position to a target monster along a curved, spinning path.
 * ShootMissile activates the object and starts the MonsterShoot coroutine. The coroutine follows
 * the target while it is alive and snaps onto it when the flight time runs out, then damages it
 * through DataManager. A trigger hit on any Monster-tagged collider can end the flight early.
 * Either way the object is deactivated so it can be reused.
 */
using UnityEngine;
using System.Collections;
using DefineEnum;
using HDCoroutine;

public class KnifeObject : MonoBehaviour 
{
    public Transform m_transform;
    public MonsterObject m_MonsterObject;
    public bool MissileDirection;
    public UISprite mKnifeSprite;
	public Color color = Color.black;

    /// <summary>
    /// Any monster touched in flight takes the hit, not only the target. Deactivating the object
    /// also stops the coroutine, so the target is not hit a second time.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Monster")
        {
            var monsterObject = other.GetComponent<MonsterObject>();
            EffectManager.instance.PlayEffect(EffectType.BonusMissileEffect, monsterObject.Monstertransform, monsterObject.Monstertransform);
            DataManager.instance.AttackBonusMissileMonster(monsterObject);
            gameObject.SetActive(false);
        }
    }

    public void Delete()
    {
        if (gameObject != null)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The flight lasts 0.7 in game-speed-scaled time. The direction flag mirrors only the vertical
    /// arc of the path.
    /// </summary>
    public void ShootMissile(MonsterObject ArriavalObject, bool direction)
    {
        MissileDirection = direction;
        gameObject.SetActive(true);
        StartCoroutine(MonsterShoot(0.7f, ArriavalObject));
    }

    public IEnumerator MonsterShoot(float CompleteTime, MonsterObject ArrivalObject)
    {
        float m_dMovingTime = 0;
        Vector3 StartLocation = Util.instance.UnityToUserPosition(transform.position);
        float AccRotate = 0;
        Vector3 ArrivalLocation = Vector3.zero;
        // A target that is missing or at zero HP ends the shot at once and plays no effect. The
        // first aim point sits 0.1 above the monster's transform.
        if (ArrivalObject != null && ArrivalObject.Stat.sHp.Value > 0)
        {
            ArrivalLocation = new Vector3(ArrivalObject.Monstertransform.position.x, ArrivalObject.Monstertransform.position.y + 0.1f, 0);
        }
        else
        {
            if (gameObject != null)
            {
                gameObject.SetActive(false);
            }
            yield break;
        }
        
        Vector3 Gap = Vector3.zero;
        float StartTime = 0;
        float percent = 0;
        Vector3 acc = Vector3.zero;
        Vector3 accelRate = Vector3.zero;
        float fRand = UnityEngine.Random.Range(1f, 3f);
        while (true)
        {
            // Time and spin both scale with GameSpeed. At speed 1 the knife turns 1500 degrees per
            // second.
            StartTime += Time.deltaTime * DataManager.instance.GameSpeed;
            AccRotate += Time.deltaTime * DataManager.instance.GameSpeed * 1500f;
            percent = StartTime / CompleteTime;
            // The elapsed fraction is mapped to 0..60 and capped at 60. This value is the exponent
            // of the acceleration curve and also scales the arc height.
            if (percent > 1)
            {
                m_dMovingTime = 60;
            }
            else
            {
                m_dMovingTime = percent * 60;
            }

            // Follows the target while it lives. After it dies, the knife keeps flying to the last
            // position it saw.
            if (ArrivalObject != null && ArrivalObject.Stat.sHp.Value > 0)
            {
                ArrivalLocation = ArrivalObject.Monstertransform.position;
            }
            
            if (percent >= 1)
            {
                transform.position = ArrivalLocation;
                break;
            }
            Gap = Util.instance.UnityToUserPosition(new Vector3(ArrivalLocation.x, ArrivalLocation.y + 0.05f, 0)) - StartLocation;

            // Math.Pow uses accelRate from the previous iteration, because the rate is recomputed
            // on the next line. In the first frame it is still zero, so the offset is zero.
            acc.x = Mathf.Pow(accelRate.x, m_dMovingTime);
            accelRate.x = Util.instance.getAccelRate(Mathf.Abs(Gap.x), 1f);
            acc.x = Gap.x > 0 ? acc.x : acc.x * -1;

            acc.y = Mathf.Pow(accelRate.y, m_dMovingTime);
            accelRate.y = Util.instance.getAccelRate(Mathf.Abs(Gap.y), 1f);
            acc.y = Gap.y > 0 ? acc.y : acc.y * -1;

            // Sin(percent·π) is zero at both ends and peaks halfway. At percent 0.5 with fRand 2,
            // the offset is 1·2·30 = 60 user units. The x offset is the negative of the unflipped
            // arc.
            double y = System.Math.Sin(((float)100 * percent / 100f) * System.Math.PI) * (fRand * m_dMovingTime);

            float xx = (float)y * -1f;
            if (MissileDirection)
                y = y * -1;

            transform.position = Util.instance.UserToUnityPosition(new Vector3(StartLocation.x + acc.x + xx, StartLocation.y + acc.y + (float)y, StartLocation.z));
            transform.rotation = Quaternion.Euler(0, 0, AccRotate);
            yield return null;
        }

        // After landing, the shot plays the hit effect for any target that still exists, but deals
        // damage only if its HP is still above zero.
        if (gameObject != null)
        {
            gameObject.SetActive(false);
        }

        if (ArrivalObject != null)
        {
            EffectManager.instance.PlayEffect(EffectType.BonusMissileEffect, ArrivalObject.Monstertransform, ArrivalObject.Monstertransform);
            if (ArrivalObject.Stat.sHp.Value > 0)
            {
                DataManager.instance.AttackBonusMissileMonster(ArrivalObject);
            }
            gameObject.SetActive(false);
        } 		
    }
}
