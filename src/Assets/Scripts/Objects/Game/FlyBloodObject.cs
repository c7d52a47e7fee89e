/*
 * Flies a blood sprite from where it was activated to just above the hero over 0.7 seconds of
 * game-speed-scaled time, following the hero as it moves. It then hides itself and heals the hero
 * if the hero is still alive.
 */
using UnityEngine;
using System.Collections;

/// 황소의 분노(Vomiting) 스킬: 맞은 몬스터에서 피가 영웅에게 날아가 스킬 능력치(%)만큼 최대 체력을 회복시킨다.
public class FlyBloodObject : MonoBehaviour
{
    public bool MissileDirection;

    public void ShootMissile(HeroObject ArrivalObject, bool direction)
    {
        MissileDirection = direction;
        gameObject.SetActive(true);
        StartCoroutine(HeroShoot(0.7f, ArrivalObject));
    }

    IEnumerator HeroShoot(float CompleteTime, HeroObject ArrivalObject)
    {
        Vector3 StartLocation = transform.position;
        float StartTime = 0;
        float percent = 0;

        while (percent < 1)
        {
            // Time scales with GameSpeed, so at speed 2 the flight ends in 0.35 real seconds.
            StartTime += Time.deltaTime * DataManager.instance.GameSpeed;
            percent = Mathf.Min(1f, StartTime / CompleteTime);

            Vector3 ArrivalLocation = new Vector3(ArrivalObject.transform.position.x, ArrivalObject.transform.position.y + 0.05f, 0);
            // The sine bump peaks at the midpoint with a height of 0.1 and falls below the
            // straight line when MissileDirection is true.
            float y = Mathf.Sin(percent * Mathf.PI) * 0.1f * (MissileDirection ? -1 : 1);
            transform.position = Vector3.Lerp(StartLocation, ArrivalLocation, percent) + new Vector3(0, y, 0);
            yield return null;
        }

        gameObject.SetActive(false);

        if (ArrivalObject.Stat.sHp.Value > 0)
        {
            DataManager DM = DataManager.instance;
            // Heal is HpMax times the skill ability from the current level's row (level - 1) as a
            // percent, truncated: HpMax 1000 and ability 5 heal 50.
            long heal = (long)(ArrivalObject.Stat.sHpMax.Value * DM.mSkillUpdateData.GetData(DefineEnum.SkillType.Vomiting, DM.vSkillInfo[DefineEnum.SkillType.Vomiting].sNowLevel.Value - 1).nSkillAbility * 0.01f);
            ArrivalObject.Stat.sHp.Value += heal;
            // HpRefresh caps the healed value at HpMax.
            ArrivalObject.HpRefresh();
            EffectManager.instance.HudEffect(DefineEnum.EffectType.HealText, ArrivalObject.transform, heal);
        }
    }
}
