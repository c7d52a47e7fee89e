/*
 * Runs the hero's states each frame. In MOVE it asks DataManager to check for a dash, in ATTACK it
 * counts down the attack time and then returns to running, and on DYING it runs the death
 * sequence. Attacks are started from outside through NormalAttack and DashAttack. It also drives
 * the HP bar, where a trailing bar shrinks toward the ratio set by HpDecreasing or HpRefresh.
 */
using UnityEngine;
using HD.Patten;
using HDModel;

/// 주인공 영웅: 제자리에서 달리며 다가오는 몬스터를 DataManager.DashCheck 로 공격한다.
public class HeroObject : MonoBehaviour
{
    public HDStatus Stat = new HDStatus();

    public GameObject AttackUpEffect;
    public GameObject BloodEffect;
    public GameObject GoldGetUPEffect;

    public UISlider HpSlider;
    public GameObject BackupForegroundHpBar;
    public UILabel HpLabel;

    Spine.Unity.SkeletonAnimation mAnimation;
    DataManager DM;

    /// <summary>
    /// Starts at -1 so the first NormalAttack plays attack1 and returns 0.
    /// </summary>
    int mAttackIndex = -1;
    float mAttackTime = 0;
    float mAniSpeed = 1f;
    /// <summary>
    /// Target ratio of HpMax that the trailing bar shrinks to; only HpRefresh raises it.
    /// </summary>
    float fHPDecreasingGapPercent = 1f;

    void Awake()
    {
        DM = DataManager.instance;
        mAnimation = GetComponent<Spine.Unity.SkeletonAnimation>();
        Stat.CharacterState = DefineEnum.CharacterState.MOVE;
    }

    void Update()
    {
        float CommonDeltaTime = Time.deltaTime * DM.GameSpeed;

        switch (Stat.CharacterState)
        {
            case DefineEnum.CharacterState.DYING:
                // Dead sets DIE, so this branch runs only once per death.
                Dead();
                break;
            case DefineEnum.CharacterState.ATTACK:
                // 공격 버튼을 누르고 있으면 공격 속도 2배
                mAttackTime -= CommonDeltaTime * AttackSpeed();
                // Example: a 0.3 s attack at GameSpeed 2 with the button held ends after 0.075
                // real seconds.
                if (mAttackTime <= 0)
                {
                    AnimationPlayRun();
                }
                break;
            case DefineEnum.CharacterState.MOVE:
                // Dash checks happen only while playing and alive, so a dead hero left in MOVE
                // does nothing.
                if (DM.m_eGameState == DefineEnum.GameState.PLAY && Stat.sHp.Value > 0)
                {
                    DM.DashCheck();
                }
                break;
        }

        // 체력 감소 잔상 게이지
        if (BackupForegroundHpBar.transform.localScale.x > fHPDecreasingGapPercent)
        {
            // Shrinks in real time, unaffected by GameSpeed, and never goes below the target.
            float x = Mathf.Max(fHPDecreasingGapPercent, BackupForegroundHpBar.transform.localScale.x - Time.deltaTime * CommonHeader.HpDecreasingSpeed);
            BackupForegroundHpBar.transform.localScale = new Vector3(x, BackupForegroundHpBar.transform.localScale.y, 1f);
        }
    }

    float AttackSpeed()
    {
        return DM.m_eGameTouchState == DefineEnum.GameTouchState.Attack ? 2f : 1f;
    }

    /// <summary>
    /// 일반 공격. 재생한 공격 애니메이션 인덱스(0~4)를 돌려주며 몬스터의 넉백 모션이 이에 맞춰진다.
    /// </summary>
    public int NormalAttack()
    {
        // Cycles 0 to 4, so the sixth call plays attack1 again.
        mAttackIndex = (mAttackIndex + 1) % 5;
        Attack(string.Format("attack{0}", mAttackIndex + 1), 0.3f);
        return mAttackIndex;
    }

    public void DashAttack()
    {
        Attack("dash", 0.2f);
    }

    void Attack(string aniName, float time)
    {
        Stat.CharacterState = DefineEnum.CharacterState.ATTACK;
        mAttackTime = time;
        // The clip plays at the same multiplier the countdown uses at the start, so the animation
        // and the attack window stay in step.
        PlayAnimation(aniName, false, AttackSpeed() * DM.GameSpeed);
    }

    void PlayAnimation(string aniName, bool loop, float speed)
    {
        // Remembered so that Pause(false) can restore this speed after Pause(true) sets the time
        // scale to 0.
        mAniSpeed = speed;
        Util.instance.PlaySpineAnimation(mAnimation, aniName, loop, speed);
    }

    public void AnimationPlayRun()
    {
        Stat.CharacterState = DefineEnum.CharacterState.MOVE;
        PlayAnimation("running", true, DM.CommonSubCharSpeed() * DM.GameSpeed);
    }

    public bool isMoving()
    {
        return Stat.CharacterState == DefineEnum.CharacterState.MOVE && DM.CommonSpeed > 0;
    }

    public void Pause(bool flag)
    {
        mAnimation.timeScale = flag ? 0f : mAniSpeed;
    }

    /// <summary>
    /// 포기하기: 체력을 0으로 만들고 사망 처리로 넘긴다.
    /// </summary>
    public void ForceDead()
    {
        Stat.sHp.Value = 0;
        Stat.CharacterState = DefineEnum.CharacterState.DYING;
        HpRefresh();
    }

    void Dead()
    {
        Stat.CharacterState = DefineEnum.CharacterState.DIE;
        // Zeroing CommonSpeed also makes isMoving return false.
        DM.CommonSpeed = 0f;
        PlayAnimation("dead", false, 1f);
        Singleton<HDSound>.Instance.PlaySound((int)DefineEnum.SoundType.Die, 1f);

        // Only sub-heroes whose objects are active are told to die.
        for (int i = 0; i < DM.GM.mConquerorHeros.Length; i++)
        {
            if (DM.GM.mConquerorHeros[i].gameObject.activeSelf)
                DM.GM.mConquerorHeros[i].HeroDie();
        }

        DM.m_nDeathCount++;
        DM.SetGameResult(DefineEnum.GameResultType.LOSE);
        DM.m_eGameState = DefineEnum.GameState.LOSECEREMONY;
    }

    /// <summary>
    /// 체력 감소시 호출. 잔상 게이지가 fNowHp - fDamage 까지 줄어든다.
    /// </summary>
    public void HpDecreasing(long fNowHp, long fDamage)
    {
        // Example: HP 800, damage 300 and HpMax 1000 set the target to 0.5; overkill damage floors
        // it at 0.
        fHPDecreasingGapPercent = Mathf.Max(0f, (float)(fNowHp - fDamage) / Stat.sHpMax.Value);
    }

    public void HpRefresh()
    {
        if (Stat.sHp.Value > Stat.sHpMax.Value)
            Stat.sHp.Value = Stat.sHpMax.Value;
        if (Stat.sHp.Value < 0)
            Stat.sHp.Value = 0;

        float fHP = (float)Stat.sHp.Value / Stat.sHpMax.Value;
        HpSlider.value = fHP;
        // When HP rises above the trailing target, as after a heal, the trailing bar jumps up to
        // HP at once instead of animating.
        if (fHP > fHPDecreasingGapPercent)
        {
            fHPDecreasingGapPercent = fHP;
            BackupForegroundHpBar.transform.localScale = new Vector3(fHP, 1f, 1f);
        }
        HpLabel.text = Stat.sHp.Value.ToString();
    }
}
