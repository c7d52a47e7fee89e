/*
 * Drives one monster projectile. ShootMissileTime runs as a coroutine: it hides the projectile for
 * a delay, then moves it from start to end along a sine arc, spinning it by MonsterIndex group. On
 * touching a collider tagged "Hero", MoreMove waits until local x reaches a limit. It then starts
 * the owner's invincibility, reports the damage set by AttackDamage to DataManager, plays an
 * effect for some groups and deactivates the object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MonsterMissile : MonoBehaviour
{
    private Transform m_transform;

    /// <summary>
    /// Damage passed to DataManager on a hit; it stays 0 unless AttackDamage ran first.
    /// </summary>
    private float m_fDamage = 0;
    public DefineEnum.MonsterType eParentMonsterType;

	public MonsterObject MonsterObject = null;

    public Collider2D collider;

    /// <summary>
    /// Selects the group in MoreMove, startAngles and Rotation; values outside the listed cases do
    /// nothing.
    /// </summary>
    public int MonsterIndex;

    private bool whileEnd = true;

    private void Awake()
    {
		m_transform = transform;
		// Prefers a CircleCollider2D and falls back to a BoxCollider2D; the field stays null if
		// neither is attached.
		collider = GetComponent<CircleCollider2D>();
		if (collider == null)
			collider = GetComponent<BoxCollider2D>();
    }

	public void AttackDamage(float fDamage)
	{
		m_fDamage = fDamage;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag == "Hero")
		{
			StartCoroutine(MoreMove());
		}

	}

	IEnumerator MoreMove()
	{
		float Xlimit = 0;
		Xlimit = Util.instance.getResolutionX(175f);

		// Holds the hit back until the projectile is at or past the limit on x; if it is already
		// there, the hit is handled at once.
		while (m_transform.localPosition.x > Xlimit)
        {
            yield return null;
        }

        if (MonsterObject != null && MonsterObject.Invincibility == false)
        {
            MonsterObject.InvincibilityStart();
        }
		// The second argument reads Invincibility after the start call above, and is false when
		// there is no owning monster.
		DataManager.instance.AttackHeroToMonsterMissile(m_fDamage, MonsterObject != null && MonsterObject.Invincibility);

		whileEnd = false;

		// Only groups 18–30 and 35–47 play an effect, placed at the hero's position; the other
		// listed indexes do nothing here.
		switch (MonsterIndex)
		{
		case 1:
		case 3:
		case 6:
		case 11:
		case 13:
			break;
        case 18:
        case 20:
        case 23:
        case 28:
        case 30:
      			EffectManager.instance.PlayEffect(DefineEnum.EffectType.TreeMissileEffect, DataManager.instance.mHeroObject.transform.localPosition);
			break;
        case 35:
        case 37:
        case 40:
        case 45:
        case 47:
            EffectManager.instance.PlayEffect(DefineEnum.EffectType.CactusMissileEffect, DataManager.instance.mHeroObject.transform.localPosition);

            break;
        case 52:
        case 54:
		case 57:
		case 62:
		case 64:

			break;
		case 69:
		case 71:
		case 74:
		case 79:
		case 81:
			break;
        case 96:
        case 98:
        case 101:
        case 86:
        case 88:
        case 91:
            break;
        case 103:
        case 105:
        case 113:
        case 115:
       	case 118:
        case 108:
            break;
        case 120:
        case 122:
        case 125:
        case 130:
        case 134:
            break;
        case 154:
        case 156:
        case 159:
        case 164:
        case 166:
            break;
		}

		gameObject.SetActive(false);
	}

	public void shoot(Vector3 startPosition, Vector3 endPosition, float mTime, float gap,
						DefineEnum.MonsterMissileType MissileType, float WaitTime)
	{
	}

	public IEnumerator ShootMissileTime(Vector3 startPosition, Vector3 endPosition, float mTime, float gap, float WaitTime)
	{
		Vector2 scaleBackup = m_transform.localScale;
		// Zero scale hides the projectile during the delay; the saved scale is restored before it
		// starts moving.
		m_transform.localScale = Vector2.zero;
		yield return new WaitForSeconds(WaitTime);
		m_transform.localScale = scaleBackup;

		// Division binds first, so this is |hero x| + x / gap; e.g. hero x −3, x 6, gap 2 gives 3
		// + 3 = 6, and mTime is multiplied by 6.
		float time = Mathf.Abs(DataManager.instance.mHeroObject.transform.localPosition.x) +
					m_transform.localPosition.x / gap;


		mTime *= time;

		float AccTime = 0f;						// 누적 시간
		float percent = AccTime / mTime;		// 퍼센트

		Vector3 CulValue = new Vector3(startPosition.x - endPosition.x,
					startPosition.y - endPosition.y);

		startAngles();

		while (AccTime < mTime)
		{
			if(DataManager.instance.mHeroObject.isMoving())
			{
				// While the hero moves, time runs twice as fast, so the flight ends in half the
				// frames.
				AccTime += (Time.deltaTime * DataManager.instance.GameSpeed * 2);		// 누적 시간
			}
			else
			{
				AccTime += (Time.deltaTime * DataManager.instance.GameSpeed);		// 누적 시간
			}
			percent = AccTime / mTime;						// 퍼센트

			if (gameObject != null)
			{
				// 180 * percent / 180 reduces to percent, so the lift is sin(π·percent)·0.2·time:
				// zero at both ends and highest mid-flight, e.g. 2 units at percent 0.5 when time
				// is 10.
				double param =  Math.Sin(180 * percent / 180 * Math.PI) * (0.2f * time);

				// F에 목표지점과 현재지점의 퍼센트에 따른 차이
				m_transform.localPosition = new Vector3(startPosition.x - (CulValue.x) * percent,
						startPosition.y - (CulValue.y) * percent + (float)param,  startPosition.z);
			}

			Rotation(percent);

			yield return null;
		}


		if (gameObject != null)
		{
			// The last step can go past percent 1, so the position is snapped to the exact end.
			m_transform.localPosition = endPosition;
		}

	}

	/// <summary>
	/// Sets the starting rotation once before the flight: groups 18–30 get one frame's share of a
	/// 720° per second turn, and groups 52–64 get a fixed −30° tilt.
	/// </summary>
	public void startAngles()
	{

		switch (MonsterIndex)
		{
		case 1:
		case 3:
		case 6:
		case 11:
		case 13:
			break;
        case 18:
        case 20:
        case 23:
        case 28:
        case 30:
            m_transform.Rotate(new Vector3(0, 0, 720) * Time.deltaTime);
            break;
        case 35:
        case 37:
        case 40:
        case 45:
        case 47:
            break;
        case 52:
        case 54:
        case 57:
        case 62:
        case 64:
            m_transform.eulerAngles = new Vector3(0, 0, -30);
            break;
        case 69:
        case 71:
        case 74:
        case 79:
        case 81:
            break;
        case 96:
        case 98:
        case 101:
        case 86:
        case 88:
        case 91:
            break;
        case 103:
        case 105:
        case 113:
        case 115:
        case 118:
        case 108:
            break;
        case 120:
        case 122:
        case 125:
        case 130:
        case 134:
            break;
        case 154:
        case 156:
        case 159:
        case 164:
        case 166:
            break;
        default:
            break;
        }

	}
	/// <summary>
	/// Called every flight frame: groups 18–30 and 35–47 spin at 720° per second, not scaled by
	/// GameSpeed, while groups 52–64 spin at 45° per second, scaled by GameSpeed and doubled while
	/// the hero moves, matching how AccTime advances.
	/// </summary>
	public void Rotation(float percent)
	{
		switch (MonsterIndex)
		{
		case 1:
		case 3:
        case 6:
        case 11:
        case 13:

            break;
        case 18:
        case 20:
        case 23:
        case 28:
        case 30:
            m_transform.Rotate(new Vector3(0, 0, 720) * Time.deltaTime);
            break;
        case 35:
        case 37:
        case 40:
        case 45:
        case 47:
            m_transform.Rotate(new Vector3(0, 0, 720) * Time.deltaTime);
            break;
        case 52:
        case 54:
        case 57:
        case 62:
        case 64:
            if(DataManager.instance.mHeroObject.isMoving())
            {
                m_transform.Rotate(new Vector3(0, 0, 45) * Time.deltaTime * DataManager.instance.GameSpeed * 2);
            }
            else
            {
                m_transform.Rotate(new Vector3(0, 0, 45) * Time.deltaTime * DataManager.instance.GameSpeed);
            }
            break;
        case 69:
        case 71:
        case 74:
        case 79:
        case 81:
            break;
        case 96:
        case 98:
        case 101:
        case 86:
        case 88:
        case 91:
            break;
        case 103:
        case 105:
        case 113:
        case 115:
        case 118:
        case 108:
            break;
        case 120:
        case 122:
        case 125:
        case 130:
        case 134:
            break;
        case 154:
        case 156:
        case 159:
        case 164:
        case 166:
            break;

        default:
            break;
        }
	}
}
