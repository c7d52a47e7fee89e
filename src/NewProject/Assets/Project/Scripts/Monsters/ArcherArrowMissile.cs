/*
 * Flies a projectile along a curved path toward a monster and hits it on trigger contact.
 * ShootMissile activates the object, sets its particle playback speed to 3 and starts MonsterShoot
 * over 0.7 seconds. Each frame, MonsterShoot recomputes the gap to the target's latest position,
 * advances along Util's acceleration curve, adds a sine arc and spins the sprite. A Monster-tagged
 * collider triggers an effect and DataManager.AttackBonusMissileMonster, then the object is
 * deactivated, which also stops its coroutine.
 */
using UnityEngine;
using System.Collections;

public class ArcherArrowMissile : MonoBehaviour
{
    public Transform m_transform;

    public MonsterObject m_MonsterObject;

    public bool MissileDirection;

    public ParticleSystem PS;

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Monster")
		{
			MonsterObject hitMonster = other.GetComponent<MonsterObject>();
			EffectManager.instance.PlayEffect(DefineEnum.EffectType.FireballEffect, hitMonster.Monstertransform, hitMonster.Monstertransform);
			DataManager.instance.AttackBonusMissileMonster(hitMonster);
			gameObject.SetActive(false);
		}
	}

	public void ShootMissile(MonsterObject ArriavalObject, bool direction, DefineEnum.ConquerorType eType)
    {
		MissileDirection = direction;
		gameObject.SetActive(true);
        PS.playbackSpeed = 3.0f;
		StartCoroutine(MonsterShoot(0.7f, ArriavalObject, eType));
	}

    public IEnumerator MonsterShoot(float CompleteTime, MonsterObject ArrivalObject, DefineEnum.ConquerorType eType)
	{
		float m_dMovingTime = 0;

		// 시작점
		Vector3 StartLocation = Util.instance.UnityToUserPosition(transform.localPosition);

		// 회전각도
		float AccRotate = 0;

		// 도착점
		Vector3 ArrivalLocation = Vector3.zero;

		// 몬스터가 존재하는지 여부체크
		if (ArrivalObject != null && ArrivalObject.Stat.sHp.Value > 0)
		{
			ArrivalLocation = Util.instance.UnityToUserPosition(new Vector3(ArrivalObject.Monstertransform.localPosition.x, ArrivalObject.Monstertransform.localPosition.y + 0.1f, 0));
		}
		else
		{
			// A missing or dead target cancels the shot before it moves.
			if (gameObject != null) gameObject.SetActive(false);
			yield break;
		}

		Vector3 Gap = ArrivalLocation - StartLocation;

		float StartTime = 0;
		float percent = 0;
		Vector3 acc = Vector3.zero;
		Vector3 accelRate = Vector3.zero;

		float fRand = Random.Range((float)1, (float)3);

		while (percent < 1.0f)
		{
			StartTime += Time.deltaTime * DataManager.instance.GameSpeed;
			AccRotate += Time.deltaTime * DataManager.instance.GameSpeed * 1500f;

			// Progress runs from 0 to 1 in GameSpeed-scaled time, and m_dMovingTime maps it to
			// 0..60 as the exponent of the acceleration curve.
			percent = (StartTime / CompleteTime);

			if (percent > 1.0f)
			{
				m_dMovingTime = 60.0f;
			}
			else {
				m_dMovingTime = percent * 60.0f;
			}

			// 도착점 갱신
			if (ArrivalObject != null && ArrivalObject.Stat.sHp.Value > 0)
			{
				ArrivalLocation = ArrivalObject.Monstertransform.localPosition;
			}


			Gap = Util.instance.UnityToUserPosition(new Vector3(ArrivalLocation.x, ArrivalLocation.y + 0.05f, 0)) - StartLocation;

			// acc uses the previous frame's accelRate before it is refreshed. On the first frame,
			// accelRate is still zero, so acc is 0 for any positive m_dMovingTime.
			acc.x = Mathf.Pow(accelRate.x, m_dMovingTime);
			accelRate.x = Util.instance.getAccelRate(Mathf.Abs(Gap.x), 1);
			acc.x = Gap.x > 0 ? acc.x : (acc.x * -1);

			acc.y = Mathf.Pow(accelRate.y, m_dMovingTime);
			accelRate.y = Util.instance.getAccelRate(Mathf.Abs(Gap.y), 1);
			acc.y = Gap.y > 0 ? acc.y : (acc.y * -1);

			// The offset is zero at the start and end and peaks at percent 0.5 with size fRand *
			// 30, e.g. 60 when fRand is 2.
			double Y = System.Math.Sin(((100 * percent) / 100) * (System.Math.PI)) * (fRand * m_dMovingTime);
			float nano = (float)Y * (-1.0f);

			// Y is flipped after nano is taken from it, so MissileDirection mirrors only the
			// vertical bulge. The horizontal offset keeps its sign.
			if(MissileDirection) Y *= -1;

			transform.localPosition = Util.instance.UserToUnityPosition(new Vector3(StartLocation.x + (acc.x + nano), StartLocation.y + acc.y + (float)Y, StartLocation.z));
			transform.localRotation = Quaternion.Euler(0, 0, AccRotate);
			yield return null;
		}

		// 화살을 삭제

		if (gameObject != null) gameObject.SetActive(false);
		// At the end of the flight the hit effect plays without any damage call here.
		if (ArrivalObject != null)
		{
            EffectManager.instance.PlayEffect(DefineEnum.EffectType.FireballEffect, ArrivalObject.Monstertransform, ArrivalObject.Monstertransform);

            gameObject.SetActive(false);
        }
	}
}
