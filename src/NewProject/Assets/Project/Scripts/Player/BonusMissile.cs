/*
 * A bonus projectile that damages a monster on trigger contact. A Monster-tagged collider gets the
 * bonus missile effect and damage through DataManager.AttackBonusMissileMonster, then the missile
 * is deactivated. ShootMissile records the direction, activates the object and starts
 * MonsterShoot.
 */
using UnityEngine;
using System.Collections;

public class BonusMissile : MonoBehaviour
{
    public Transform m_transform;

    public MonsterObject m_MonsterObject;

    public bool MissileDirection;

    public SpriteRenderer spriteRenderer;

    public UISprite mKnifeSprite;

    public Color color = Color.black;

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Monster")
		{
			MonsterObject hitMonster = other.GetComponent<MonsterObject>();
			EffectManager.instance.PlayEffect(DefineEnum.EffectType.BonusMissileEffect, hitMonster.Monstertransform, hitMonster.Monstertransform);
			DataManager.instance.AttackBonusMissileMonster(hitMonster);
			gameObject.SetActive(false);
		}
	}

	public void ShootMissile(MonsterObject ArriavalObject, bool direction)
    {
        MissileDirection = direction;
        gameObject.SetActive(true);
        StartCoroutine(MonsterShoot(5f, ArriavalObject));
    }

    public IEnumerator MonsterShoot(float CompleteTime, MonsterObject ArrivalObject)
	{

        float m_dMovingTime = 0;

        // 시작점
        Vector3 StartLocation = transform.position;

        // 회전각도
        float AccRotate = 0;


        yield break;
        
    }
}
