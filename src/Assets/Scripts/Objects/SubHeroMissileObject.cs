/*
 * Moves a conqueror's bonus missile from its current position to a monster and applies the hit.
 * ShootMissile picks the animator controller by the conqueror type, activates the object and
 * starts one of two flight coroutines. The seven listed types fly in a straight line timed by
 * horizontal distance, and every other type flies a sine-curved arc over 0.7 seconds. Both
 * coroutines follow the target while it is alive and snap onto it when progress reaches 1. They
 * then play the hit effect and call ConquerorAttackMonster only if the target still has HP.
 * Touching any Monster-tagged collider applies AttackBonusMissileMonster instead and deactivates
 * the missile, which stops a running flight at its next yield.
 */
using UnityEngine;
using System.Collections;

public class SubHeroMissileObject : MonoBehaviour
{
    public Transform m_transform;

    public MonsterObject m_MonsterObject;

    public Animator mAnimator;
    public SpriteRenderer mSprite;
    public RuntimeAnimatorController[] mControllerList;

    public Color color = Color.black;

    public bool MissileDirection;

    public DefineEnum.ConquerorType eType;

    bool MissileDirectFlag;

    void OnTriggerEnter2D(Collider2D other)
    {
        // Any Monster-tagged collider counts, not only the monster the missile was aimed at.
        if (other.tag == "Monster")
        {
            MonsterObject MonsterTarget = other.GetComponent<MonsterObject>();
            EffectManager.instance.PlayEffect(DefineEnum.EffectType.BonusMissileEffect, MonsterTarget.Monstertransform, MonsterTarget.Monstertransform);
            DataManager.instance.AttackBonusMissileMonster(MonsterTarget);

            gameObject.SetActive(false);
        }
    }

    

    public void ShootMissile(MonsterObject ArriavalObject, bool direction, DefineEnum.ConquerorType type)
    {
        // The list is indexed by the enum's integer value, so it needs an entry at every position
        // that a ConquerorType can take.
        mAnimator.runtimeAnimatorController = mControllerList[(int)type];

        MissileDirection = direction;
        gameObject.SetActive(true);

        eType = type;

        // In battery save mode the sprite is hidden, but the flight and the damage still happen.
        mSprite.enabled = !DataManager.instance.mBatterySaveModeFlag;

        switch (eType)
        {
           
            case DefineEnum.ConquerorType.VoodooPriests:
            case DefineEnum.ConquerorType.Merchant:
            case DefineEnum.ConquerorType.ElfArcher:
            case DefineEnum.ConquerorType.Knights:
            case DefineEnum.ConquerorType.Rogue:
            case DefineEnum.ConquerorType.Gunner:
            case DefineEnum.ConquerorType.Warrior:
                StartCoroutine(MonsterShoot2(0.3f, ArriavalObject));
                break;
            default:
                StartCoroutine(MonsterShoot(0.7f, ArriavalObject));
                break;
        }
    }

    public IEnumerator MonsterShoot(float CompleteTime, MonsterObject ArrivalObject)
    {
        float m_dMovingTime = 0;
        var StartLocation = Util.instance.UnityToUserPosition(this.transform.position);

        Vector3 ArrivalLocation = Vector3.zero;
        if (ArrivalObject != null)
        {
            // A dead or null target ends the shot before it moves, and the object is simply
            // deactivated without any damage.
            if (ArrivalObject.Stat.sHp.Value > 0)
                ArrivalLocation = new Vector3(ArrivalObject.Monstertransform.position.x, ArrivalObject.Monstertransform.position.y + 0.1f, 0f);
            else
            {
                if (this.gameObject != null)
                {
                    this.gameObject.SetActive(false);
                }
                yield break;
            }
        }
        else
        {
            if (this.gameObject != null)
            {
                this.gameObject.SetActive(false);
            }
            yield break;
        }

        Vector3 GapBackup = Vector3.zero;
        Vector3 Gap = Vector3.zero;

        float StartTime = 0;
        float percent = 0;
        Vector3 acc = Vector3.zero;

        Vector3 accelRate = Vector3.zero;

        float fRand = UnityEngine.Random.Range(1f, 2f);

        while (true)
        {
            // Elapsed time is scaled by GameSpeed. At speed 2, for example, the 0.7 s flight takes
            // 0.35 s.
            StartTime += Time.deltaTime * DataManager.instance.GameSpeed;
            percent = (StartTime) / CompleteTime;

            if (percent > 1)
            {
                m_dMovingTime = 60;
            }
            else
            {
                m_dMovingTime = percent * 60;
            }

            if (ArrivalObject != null)
            {
                // Once the target's HP reaches 0, ArrivalLocation keeps its last live position and
                // the missile finishes there.
                if (ArrivalObject.Stat.sHp.Value > 0)
                    ArrivalLocation = ArrivalObject.Monstertransform.position;
            }

            if (percent >= 1)
            {
                this.transform.position = ArrivalLocation;
                break;
            }

            // The gap is recomputed in user space every frame, aiming 0.05 above the target's
            // pivot.
            Gap = Util.instance.UnityToUserPosition(new Vector3(ArrivalLocation.x, ArrivalLocation.y + 0.05f, 0f)) - StartLocation;

            if (GapBackup.x == 0)
                GapBackup = Gap;

            // As in the rune flight, each axis moves by the previous pass's rate raised to percent
            // × 60, signed like the gap.
            acc.x = Mathf.Pow(accelRate.x, m_dMovingTime);
            accelRate.x = Util.instance.getAccelRate(Mathf.Abs(Gap.x), 1);
            acc.x = Gap.x > 0 ? acc.x : acc.x * -1;

            acc.y = Mathf.Pow(accelRate.y, m_dMovingTime);
            accelRate.y = Util.instance.getAccelRate(Mathf.Abs(Gap.y), 1);
            acc.y = Gap.y > 0 ? acc.y : acc.y * -1;

            // The sideways bulge is sin(percent·π) × fRand × exponent. At percent 0.5 with fRand
            // 1.5 that is 1 × 1.5 × 30 = 45, giving x −45 and y 45, and the sine falls back toward
            // 0 as percent nears 1.
            double y = System.Math.Sin(100f * percent / 100f * System.Math.PI) * (fRand * m_dMovingTime);
            float x = (float)y * -1;

            if(MissileDirection)
            {
                y = y * -1;
            }

            if(MissileDirectFlag)
            {
                x = 0;
                y = 0;
            }

            this.transform.position =
                  Util.instance.UserToUnityPosition(new Vector3(StartLocation.x + acc.x + x,
                                                                StartLocation.y + acc.y + (float)y,
                                                                StartLocation.z));

            // The converted position sets X and Y, and Z is then forced to a fixed local depth of
            // −19.
            this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, -19);

            yield return null;
        }


        // Deactivation halts the coroutine only at its next yield, so the effect and the damage
        // below still run in this frame.
        if (this.gameObject != null)
        {
            this.gameObject.SetActive(false);
        }

        if (ArrivalObject != null)
        {
            EffectManager.instance.PlayEffect(DefineEnum.EffectType.BonusMissileEffect, ArrivalObject.Monstertransform, ArrivalObject.Monstertransform);

            // Damage is skipped if the target died during the flight, but the effect still plays.
            if(ArrivalObject.Stat.sHp.Value > 0)
                DataManager.instance.ConquerorAttackMonster(ArrivalObject, eType);
            
            this.gameObject.SetActive(false);
        }
    }

    public IEnumerator MonsterShoot2(float CompleteTime, MonsterObject ArrivalObject)
    {
        var StartLocation = Util.instance.UnityToUserPosition(this.transform.position);

        Vector3 ArrivalLocation = Vector3.zero;
        if (ArrivalObject != null)
        {
            // Here the target point is converted to user space straight away, so the initial gap
            // is measured in the same space as StartLocation.
            ArrivalLocation = Util.instance.UnityToUserPosition(new Vector3(ArrivalObject.Monstertransform.position.x, ArrivalObject.Monstertransform.position.y + 0.08f, 0f));
        }
        else
        {
            if (this.gameObject != null)
            {
                this.gameObject.SetActive(false);
            }
            yield break;
        }


        Vector3 Gap = ArrivalLocation - StartLocation;
        // Flight time is proportional to horizontal distance over 700 user units. A gap of 350
        // gives 0.5 × 0.3 = 0.15 s, and targets to the left use a fixed factor of 0.1, giving 0.03
        // s. A gap of exactly 0 makes CompleteTime 0, so the first frame with elapsed time ends
        // the flight.
        float TimePercent = Gap.x / 700;
        if(Gap.x < 0)
        {
            TimePercent = 0.1f;
        }

        CompleteTime *= TimePercent;
        
        float StartTime = 0;
        float percent = 0;
        Vector3 acc = Vector3.zero;

        int rand = UnityEngine.Random.Range(0, 2);

        float fRand = UnityEngine.Random.Range(1f, 3f);

        while (true)
        {
            
            StartTime += Time.deltaTime * DataManager.instance.GameSpeed;
            percent = StartTime / CompleteTime;

            if (ArrivalObject != null)
            {
                if(ArrivalObject.Stat.sHp.Value > 0)
                    ArrivalLocation = ArrivalObject.Monstertransform.position;
            }                

            if (percent >= 1)
            {
                this.transform.position = ArrivalLocation;
                break;
            }

            Gap = Util.instance.UnityToUserPosition(new Vector3(ArrivalLocation.x, ArrivalLocation.y + 0.05f, 0f)) - StartLocation;

            // The missile moves in a straight line. For example, percent 0.4 of a gap of (500,
            // 100) places it at start + (200, 40).
            acc = percent * Gap;

            this.transform.position =
                  Util.instance.UserToUnityPosition(new Vector3(StartLocation.x + acc.x,
                                                                StartLocation.y + acc.y,
                                                                StartLocation.z));

            this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, -19);
            yield return null;
        }


        if (this.gameObject != null)
        {
            this.gameObject.SetActive(false);
        }

        if (ArrivalObject != null)
        {
            EffectManager.instance.PlayEffect(DefineEnum.EffectType.BonusMissileEffect, ArrivalObject.Monstertransform, ArrivalObject.Monstertransform);
            if (ArrivalObject.Stat.sHp.Value > 0)
                DataManager.instance.ConquerorAttackMonster(ArrivalObject, eType);
            this.gameObject.SetActive(false);
        }
    }
}
