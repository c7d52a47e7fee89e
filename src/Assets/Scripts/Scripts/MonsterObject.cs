/*
 * Drives one pooled enemy through its life: spawn setup, walking, knockback, damage, death rewards
 * and return to the pool. SetUpStat must run on each spawn. It loads stats and the Spine skeleton
 * for the current game mode, then calls SetupStartPosition, which needs the boss flag and
 * attribute row that the mode switch has just set. Each frame, Update registers the monster for
 * collisions once it is on screen and runs the NormalMonsterProcess state machine. Attack or
 * DashAttack moves it to FlyReady, where the hero's damage is applied, then to a Flying knockback
 * arc, then to DeadProcess, which either enters DYING or sends it back to MOVE. Bombs, burns and
 * missiles change HP directly; DYING ends in DeleteObject, which deactivates the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using HD;
using HD.Patten;
using HDModel;
using UnityEngine;
using UnityEngine.UI;

public class MonsterObject : MonoBehaviour
{
    /// <summary>
    /// Created in Awake and refilled by SetUpStat on every spawn, so a reused object never keeps
    /// the previous monster's HP or attack.
    /// </summary>
    public HDStatus Stat;
    /// <summary>
    /// Chosen per mode in SetUpStat and used only to pick the attribute icon sprite.
    /// </summary>
    public DefineEnum.AttributeType mAttributeType;
    public Spine.Unity.SkeletonAnimation AnimationObject;

    public TextMesh MonsterIndexLabel;
    public GameObject BossSpriteObject;
    public GameObject CrazySpriteObject;

    public UILabel GaugeLabel;
    public UILabel AttackLabel;

    public int UnitCreateNumber = 0;
    /// <summary>
    /// The child that carries the SkeletonRenderer fetched in Start; SaveModeOnOff hides it in
    /// battery save mode.
    /// </summary>
    public GameObject RealMonsterObject;
    public Transform RealMonsterTrans;
    public Transform Monstertransform;

    /// <summary>
    /// Walking animation speed multiplier; it is multiplied by DM.GameSpeed and the freeze factor
    /// wherever "walking" is played or resumed.
    /// </summary>
    float RunAnimationSpeed = 1f;

    public DefineEnum.MonsterType m_eMonsterType;

    float m_fConstGap;
    int ShowMin = 0;
    int ShowMax = 0;
    float scaleY = 0f;

    public int m_nIndex = 0;

    /// <summary>
    /// Set by Freeze; while it is on, a hero hit on a non-boss removes all remaining HP in
    /// DamageMonster.
    /// </summary>
    bool bFreezeFlag;
    /// <summary>
    /// Move speed saved by Freeze and written back by EndFreeze.
    /// </summary>
    float fFreezeMoveSpeedBackup;
    /// <summary>
    /// 1 normally and 0.1 while frozen; multiplied into the walking timeScale, so a frozen monster
    /// resumed by Pause walks at a tenth of its speed.
    /// </summary>
    float fFreezeMoveSpeedAnimationBackup = 1f;
    /// <summary>
    /// Animation timeScale saved by Freeze; EndFreeze treats a saved 0 as 1.
    /// </summary>
    float fFreezeAnimationTimeBackup;

    /// <summary>
    /// State saved by MonsterStop and read back by RevivalStateReset.
    /// </summary>
    DefineEnum.CharacterState BackupStat;

    /// <summary>
    /// Lane number 1–5 (Boss mode always uses 3); minus one, it indexes both DM.GM.mMonStartPoints
    /// and DM.MonsterZlayer.
    /// </summary>
    public int CreateGround = 0;
    CommonHeader CM;
    DataManager DM;
    public bool m_bHideNShow = false;
    Spine.Unity.SkeletonRenderer m_Renderer;

    bool isInvinchible;
    bool isAngryAttack;
    bool MissileAttackFlag;
    bool isSuicideBombingFlag;

    bool isRevival;
    public bool isTrigger;
    /// <summary>
    /// SetUpStat clears this and FireAttack sets it; while it is true, Update deals burn ticks.
    /// </summary>
    bool isFireFlag = true;
    float fHpRefreshTime;

    bool bDamagingFlag = false;

    /// <summary>
    /// Percent of max HP already paid out as fairy bonus gold; payouts stop adding once it reaches
    /// 30.
    /// </summary>
    int nFairyDamageTotalAcc = 0;
    /// <summary>
    /// Fairy damage, as percent of max HP, that has not yet been paid out.
    /// </summary>
    float fFairyDamageAcc = 0f;

    public bool CrazyMonster = false;
    /// <summary>
    /// Set for each spawn by SetUpStat: from the wave row in Single and Gold, always true in Boss,
    /// always false in Infinite.
    /// </summary>
    public bool bBossMonsterFlag;
    GameObject BossEffect1;
    GameObject BossEffect2;

    bool GaugeOnFlag = false;

    public float SpriteHeight;
    public DefineStruct.HDSize SpriteSize;

    GameObject FreezeEffectObject;
    UnityEngine.Object MissileObject;
    List<GameObject> MissileList;
    /// <summary>
    /// Local scale of RealMonsterTrans captured in SetUpStat; ObjectShake always ends by restoring
    /// it.
    /// </summary>
    Vector2 DefaultSize;
    /// <summary>
    /// 10 divided by the root's x scale; ObjectShake clamps it to 1 and uses it to size the squash
    /// bump.
    /// </summary>
    float RealSizePercent;
    bool InitFlag;

    public bool ConqeurorCreateMonsterFlag;
    public bool mSuperKnifeDamaged;
    float ScreenInX;
    /// <summary>
    /// World-space hit box rebuilt each Update as (left x, bottom y, right x, top y).
    /// </summary>
    public Vector4 MonsterRect;
    /// <summary>
    /// One timer shared by the FlyReady, Flying and DYING phases; every transition between them
    /// resets it to 0.
    /// </summary>
    float mFlyTime;

    public Animator FreezeEffect;
    /// <summary>
    /// Attribute table row for this spawn (prefab, skin, size, attribute). Boss mode does not
    /// refresh it and scales from the world boss row instead.
    /// </summary>
    DefineStruct.MonAttributeData mAttributeData;

    /// <summary>
    /// Awake runs before Start, so Stat and DM exist even if another component touches this object
    /// before its first frame.
    /// </summary>
    private void Awake()
    {
        DM = DataManager.instance;
        Stat = new HDStatus();
    }

    /// <summary>
    /// Runs once per object lifetime, while SetUpStat runs on every spawn. Fields that only depend
    /// on the scene or screen are cached here: the renderer, the missile list DeleteObject clears,
    /// and the screen-entry threshold.
    /// </summary>
    private void Start()
    {
        Monstertransform = gameObject.transform;

        Stat.CharacterState = DefineEnum.CharacterState.MOVE;
        m_Renderer = RealMonsterObject.GetComponent<Spine.Unity.SkeletonRenderer>();
        CM = CommonHeader.GetInstance();
        DM = DataManager.instance;
        MissileList = new List<GameObject>();

        InitFlag = true;

        // Half the screen width; Update compares the local x against it to decide when the monster
        // has come on screen.
        ScreenInX = DM.ScreenSize.x * 0.5f;

        mHero = DM.mHeroObject;
        mAttackDamage = 0;

        // Extra scroll speed added to the ground map speed in every movement step; SetUpStat
        // recomputes it for each spawn.
        FixedTickMoveX = 10 * Util.instance.getFieldSize();
    }

    /// <summary>
    /// 몬스터 일시정지
    /// </summary>
    /// <param name="flag">몬스터 일시정지 True / False</param>
    /// 
    public void Pause(bool flag)
    {
        // Only resuming (flag false) does anything. "walking" gets RunAnimationSpeed × GameSpeed ×
        // freeze factor, so 1 × 2 × 0.1 gives 0.2 while frozen; "dead" goes back to the 3× speed
        // DeadProcess uses, and any other animation keeps its timeScale.
        if (!flag)
        {
            switch (AnimationObject.AnimationName)
            {
                case "walking":
                    AnimationObject.timeScale = RunAnimationSpeed * DM.GameSpeed * fFreezeMoveSpeedAnimationBackup;
                    break;
                case "dead":
                    AnimationObject.timeScale = 3;
                    break;
            }
        }
    }

    /// <summary>
    /// Rolls the crazy variant, then gives bosses the two boss effects at scale 80. BossSpriteOn
    /// creates the same effects at scale 0.3 for Boss mode.
    /// </summary>
    public void CrazySetting()
    {
        // The int Range(0, 100) returns 0–99, so a CrazyMonsterPercent of 5 gives a 5 in 100
        // chance.
        CrazyMonster = UnityEngine.Random.Range(0, 100) < CommonHeader.CrazyMonsterPercent ? true : false;

        // A boss always clears the crazy roll made above.
        if (bBossMonsterFlag == true)
        {
            CrazyMonster = false;

            BossSpriteObject.SetActive(true);

            // Both effects are parented to the monster so they follow it; DeleteObject destroys
            // them when the monster returns to the pool.
            BossEffect1 = Instantiate(Resources.Load("Prefab/Effect/BossEffect"), new Vector3(0, 0f, 10), Quaternion.identity) as GameObject;
            BossEffect1.transform.parent = transform;
            Vector3 EffectPos = new Vector3(0, 0f, -35);

            BossEffect1.transform.localPosition = EffectPos;
            BossEffect1.transform.localScale = new Vector3(80f, 80, 1);

            BossEffect2 = Instantiate(Resources.Load("Prefab/Effect/BossEffect2"), new Vector3(0, 0f, 10), Quaternion.identity) as GameObject;
            BossEffect2.transform.parent = transform;

            BossEffect2.transform.localPosition = new Vector3(0, 0.1f, -35);
            BossEffect2.transform.localScale = new Vector3(80, 80, 1);
        }

        // Only switches the crazy marker on; SetUpStat switches it off when the flag is false.
        if (CrazyMonster == true)
        {
            CrazySpriteObject.SetActive(true);
        }
    }

    /// <summary>
    /// Order matters here. Save mode and the freeze factor are reset before any "walking" animation
    /// is played. The mode switch sets the boss flag and attribute row before SetupStartPosition
    /// reads them. Sizes are read from the skeleton only after Initialize has rebuilt it.
    /// </summary>
    public void SetUpStat()
    {
        SaveModeOnOff();
        bFreezeFlag = false;
        fFreezeMoveSpeedAnimationBackup = 1f;

        switch (DM.eGameMode)
        {
            case DefineEnum.GameMode.Single:
                {
                    // Level = wave row level + (current wave − 1); a row level of 5 at wave 3
                    // gives level 7.
                    int nMonsterLevel = DM.mWaveData.GetData(DM.m_nMonsterCreatedIndex).nMonLevel + (DM.m_nNowWave - 1);
                    mAttributeData = DM.mMonsterAttributeData.GetData(nMonsterLevel);
                    Stat.sAtt.Value = DM.mMonsterUpgradeData.GetDataInt(DefineEnum.HeroStatType.Att, nMonsterLevel);
                    Stat.sHp.Value = DM.mMonsterUpgradeData.GetDataInt(DefineEnum.HeroStatType.Hp, nMonsterLevel);
                    // Max HP copies the loaded HP so the bar starts full; each boss branch below
                    // repeats this after scaling HP.
                    Stat.sHpMax.Value = Stat.sHp.Value;
                    Stat.sDef.Value = DM.mMonsterUpgradeData.GetDataInt(DefineEnum.HeroStatType.Def, nMonsterLevel);
                    Stat.sCriticalDamage.Value = DM.mMonsterUpgradeData.GetDataFloat(DefineEnum.HeroStatType.CriDmg, nMonsterLevel);
                    Stat.sCriticalPercent.Value = DM.mMonsterUpgradeData.GetDataInt(DefineEnum.HeroStatType.CriPer, nMonsterLevel);
                    Stat.sDex.Value = DM.mMonsterUpgradeData.GetDataInt(DefineEnum.HeroStatType.Dex, nMonsterLevel);
                    Stat.sMoveSpeed.Value = CommonHeader.MonMoveSpeed;
                    RunAnimationSpeed = CommonHeader.MonRunAniSpeed;
                    Stat.mDropGold.Min.Value = DM.mMonsterUpgradeData.GetGoldMin(nMonsterLevel);
                    Stat.mDropGold.Max.Value = DM.mMonsterUpgradeData.GetGoldMax(nMonsterLevel);

                    // Swapping the skeleton asset needs Initialize(true) to rebuild the skeleton
                    // before the skin change and the walking animation can apply.
                    AnimationObject.skeletonDataAsset = DM.GetSkeletonDataAsset(mAttributeData.strMonPrefab);
                    AnimationObject.Initialize(true);
                    Util.instance.SpineSkinChange(AnimationObject, mAttributeData.strMonSkin);
                    Util.instance.PlaySpineAnimation(AnimationObject, "walking", true, RunAnimationSpeed * DM.GameSpeed * fFreezeMoveSpeedAnimationBackup);

                    mAttributeType = mAttributeData.eAttributeType;
                    // A wave row whose strong type is Good spawns a boss.
                    bBossMonsterFlag = DM.mWaveData.GetData(DM.m_nMonsterCreatedIndex).eStrongType == DefineEnum.MonsterStrongType.Good ? true : false;

                    // Bosses on every tenth wave (10, 20, …) use the Normal10 multipliers, other
                    // bosses the Normal ones. Each product is truncated to long.
                    if (bBossMonsterFlag == true && DM.nNowWave.Value % 10 == 0)
                    {
                        Stat.sAtt.Value = (long)(Stat.sAtt.Value * CommonHeader.Normal10DungeonBossAccATT);
                        Stat.sHp.Value = (long)(Stat.sHp.Value * CommonHeader.Normal10DungeonBossAccHP);
                        Stat.sHpMax.Value = Stat.sHp.Value;
                        Stat.sDef.Value = (long)(Stat.sDef.Value * CommonHeader.Normal10DungeonBossAccDEF);

                        CrazySetting();
                    }
                    else if (bBossMonsterFlag == true)
                    {
                        Stat.sAtt.Value = (long)(Stat.sAtt.Value * CommonHeader.NormalDungeonBossAccATT);
                        Stat.sHp.Value = (long)(Stat.sHp.Value * CommonHeader.NormalDungeonBossAccHP);
                        Stat.sHpMax.Value = Stat.sHp.Value;
                        Stat.sDef.Value = (long)(Stat.sDef.Value * CommonHeader.NormalDungeonBossAccDEF);

                        CrazySetting();
                    }
                }
                break;
            case DefineEnum.GameMode.Boss:
                {
                     // World boss stats come from the row for BossStageIndex, with attack and HP
                     // scaled by that row's multipliers. HP is mirrored into DM.WorldBossMaxHp and
                     // DM.WorldBossHp, which DamageMonster keeps updating.
                     DefineStruct.WorldBossMonsterInfo mAppearBossData = DM.mWorldBossData.GetData(DM.BossStageIndex);
                    Stat.sAtt.Value = (long)(DM.mMonsterUpgradeData.GetDataInt(DefineEnum.HeroStatType.Att, mAppearBossData.nLevel) * mAppearBossData.fAttAcc);
                    Stat.sHp.Value = (long)(DM.mMonsterUpgradeData.GetDataInt(DefineEnum.HeroStatType.Hp, mAppearBossData.nLevel) * mAppearBossData.fHpAcc);
                    Stat.sHpMax.Value = Stat.sHp.Value;
                    DM.WorldBossMaxHp = DM.WorldBossHp = Stat.sHp.Value;
                    Stat.sDef.Value = mAppearBossData.nDef;
                    Stat.sCriticalDamage.Value = mAppearBossData.nCt;
                    Stat.sCriticalPercent.Value = mAppearBossData.nCtp;
                    Stat.sDex.Value = mAppearBossData.nDex;
                    Stat.sMoveSpeed.Value = CommonHeader.MonMoveSpeed;
                    RunAnimationSpeed = CommonHeader.MonRunAniSpeed;
                    Stat.mDropGold.Min.Value = mAppearBossData.sGold.Min.Value;
                    Stat.mDropGold.Max.Value = mAppearBossData.sGold.Max.Value;

                    // The prefab table is indexed by (stage − 1) % 10, so stages 1 and 11 both use
                    // row 0 and stage 10 uses row 9. Column 0 is the skeleton asset and column 1
                    // the skin.
                    AnimationObject.skeletonDataAsset = DM.GetSkeletonDataAsset(CommonHeader.BossPrefabName[(DM.BossStageIndex - 1) % 10, 0]);
                    AnimationObject.Initialize(true);
                    Util.instance.SpineSkinChange(AnimationObject, CommonHeader.BossPrefabName[(DM.BossStageIndex - 1) % 10, 1]);
                    Util.instance.PlaySpineAnimation(AnimationObject, "walking", true, RunAnimationSpeed * DM.GameSpeed * fFreezeMoveSpeedAnimationBackup);

                    // The int Range excludes its maximum, so the attribute is one of the values 0
                    // to 6.
                    mAttributeType = (DefineEnum.AttributeType)UnityEngine.Random.Range(0, 7);
                    bBossMonsterFlag = true;
                    BossSpriteOn();
                }
                break;
            case DefineEnum.GameMode.Infinite:
                {
                    // Level = row level + infinite step × InfiniteAccWaveToLevel; with step 2 and
                    // a factor of 5, row level 3 becomes 13.
                    int nMonsterLevel = DM.mInfiniteWaveData.GetData(DM.m_nMonsterCreatedIndex).nMonLevel +
                                        (DM.m_nInfiniteModeStep * CommonHeader.InfiniteAccWaveToLevel);

                    mAttributeData = DM.mMonsterAttributeData.GetInfiniteData(nMonsterLevel);
                    Stat.sAtt.Value = DM.mMonsterUpgradeData.GetDataInt(DefineEnum.HeroStatType.Att, nMonsterLevel);
                    Stat.sHp.Value = DM.mMonsterUpgradeData.GetDataInt(DefineEnum.HeroStatType.Hp, nMonsterLevel);
                    Stat.sHpMax.Value = Stat.sHp.Value;
                    Stat.sDef.Value = DM.mMonsterUpgradeData.GetDataInt(DefineEnum.HeroStatType.Def, nMonsterLevel);
                    Stat.sCriticalDamage.Value = DM.mMonsterUpgradeData.GetDataFloat(DefineEnum.HeroStatType.CriDmg, nMonsterLevel);
                    Stat.sCriticalPercent.Value = DM.mMonsterUpgradeData.GetDataInt(DefineEnum.HeroStatType.CriPer, nMonsterLevel);
                    Stat.sDex.Value = DM.mMonsterUpgradeData.GetDataInt(DefineEnum.HeroStatType.Dex, nMonsterLevel);
                    Stat.sMoveSpeed.Value = CommonHeader.MonMoveSpeed;
                    RunAnimationSpeed = CommonHeader.MonRunAniSpeed;
                    Stat.mDropGold.Min.Value = DM.mMonsterUpgradeData.GetGoldMin(nMonsterLevel);
                    Stat.mDropGold.Max.Value = DM.mMonsterUpgradeData.GetGoldMax(nMonsterLevel);

                    AnimationObject.skeletonDataAsset = DM.GetSkeletonDataAsset(mAttributeData.strMonPrefab);
                    AnimationObject.Initialize(true);
                    Util.instance.SpineSkinChange(AnimationObject, mAttributeData.strMonSkin);
                    Util.instance.PlaySpineAnimation(AnimationObject, "walking", true, RunAnimationSpeed * DM.GameSpeed * fFreezeMoveSpeedAnimationBackup);

                    mAttributeType = mAttributeData.eAttributeType;
                    bBossMonsterFlag = false;
                }
                break;
            case DefineEnum.GameMode.Gold:
                {
                    // Stats use the stage-boosted level, but the appearance row on the next line
                    // is looked up by the base row level, so looks stay the same as gold stages
                    // raise the stats.
                    int nMonsterLevel = DM.mGoldWaveData.GetData(DM.m_nMonsterCreatedIndex).nMonLevel +
                                        (DM.GoldStageIndex * CommonHeader.GoldAccWaveToLevel);

                    mAttributeData = DM.mMonsterAttributeData.GetInfiniteData(DM.mGoldWaveData.GetData(DM.m_nMonsterCreatedIndex).nMonLevel);
                    Stat.sAtt.Value = DM.mMonsterUpgradeData.GetDataInt(DefineEnum.HeroStatType.Att, nMonsterLevel);
                    Stat.sHp.Value = DM.mMonsterUpgradeData.GetDataInt(DefineEnum.HeroStatType.Hp, nMonsterLevel);
                    Stat.sHpMax.Value = Stat.sHp.Value;
                    Stat.sDef.Value = DM.mMonsterUpgradeData.GetDataInt(DefineEnum.HeroStatType.Def, nMonsterLevel);
                    Stat.sCriticalDamage.Value = DM.mMonsterUpgradeData.GetDataFloat(DefineEnum.HeroStatType.CriDmg, nMonsterLevel);
                    Stat.sCriticalPercent.Value = DM.mMonsterUpgradeData.GetDataInt(DefineEnum.HeroStatType.CriPer, nMonsterLevel);
                    Stat.sDex.Value = DM.mMonsterUpgradeData.GetDataInt(DefineEnum.HeroStatType.Dex, nMonsterLevel);
                    Stat.sMoveSpeed.Value = CommonHeader.MonMoveSpeed;
                    RunAnimationSpeed = CommonHeader.MonRunAniSpeed;
                    Stat.mDropGold.Min.Value = DM.mMonsterUpgradeData.GetGoldMin(nMonsterLevel);
                    Stat.mDropGold.Max.Value = DM.mMonsterUpgradeData.GetGoldMax(nMonsterLevel);

                    AnimationObject.skeletonDataAsset = DM.GetSkeletonDataAsset(mAttributeData.strMonPrefab);
                    AnimationObject.Initialize(true);
                    Util.instance.SpineSkinChange(AnimationObject, mAttributeData.strMonSkin);
                    Util.instance.PlaySpineAnimation(AnimationObject, "walking", true, RunAnimationSpeed * DM.GameSpeed * fFreezeMoveSpeedAnimationBackup);

                    // Gold mode monsters are always Neutral.
                    mAttributeType = DefineEnum.AttributeType.Neutral;
                    bBossMonsterFlag = DM.mGoldWaveData.GetData(DM.m_nMonsterCreatedIndex).eStrongType == DefineEnum.MonsterStrongType.Good ? true : false;

                    if (bBossMonsterFlag == true && DM.nNowWave.Value % 10 == 0)
                    {
                        Stat.sAtt.Value = (long)(Stat.sAtt.Value * CommonHeader.Normal10DungeonBossAccATT);
                        Stat.sHp.Value = (long)(Stat.sHp.Value * CommonHeader.Normal10DungeonBossAccHP);
                        Stat.sHpMax.Value = Stat.sHp.Value;
                        Stat.sDef.Value = (long)(Stat.sDef.Value * CommonHeader.Normal10DungeonBossAccDEF);

                        CrazySetting();
                    }
                    else if (bBossMonsterFlag == true)
                    {
                        Stat.sAtt.Value = (long)(Stat.sAtt.Value * CommonHeader.NormalDungeonBossAccATT);
                        Stat.sHp.Value = (long)(Stat.sHp.Value * CommonHeader.NormalDungeonBossAccHP);
                        Stat.sHpMax.Value = Stat.sHp.Value;
                        Stat.sDef.Value = (long)(Stat.sDef.Value * CommonHeader.NormalDungeonBossAccDEF);

                        CrazySetting();
                    }
                }
                break;
        }

        // 몬스터 시작 위치 세팅
        // border left, top, bottom is three vertically lined.  
        SetupStartPosition();

        // Maps the attribute to its icon sprite; a value with no case keeps the previous sprite.
        switch (mAttributeType)
        {
            case DefineEnum.AttributeType.Fire:
                {
                    AttributeSprite.spriteName = "ui_attribute_fire";
                }
                break;
            case DefineEnum.AttributeType.Water:
                {
                    AttributeSprite.spriteName = "ui_attribute_water";
                }
                break;
            case DefineEnum.AttributeType.Electric:
                {
                    AttributeSprite.spriteName = "ui_attribute_electric";
                }
                break;
            case DefineEnum.AttributeType.Light:
                {
                    AttributeSprite.spriteName = "ui_attribute_light";
                }
                break;
            case DefineEnum.AttributeType.Grass:
                {
                    AttributeSprite.spriteName = "ui_attribute_grass";
                }
                break;
            case DefineEnum.AttributeType.Neutral:
                {
                    AttributeSprite.spriteName = "ui_attribute_neutral";
                }
                break;
            case DefineEnum.AttributeType.Dark:
                {
                    AttributeSprite.spriteName = "ui_attribute_dark";
                }
                break;
        }

        // Every spawn starts walking, whatever state the pooled object was left in.
        Stat.CharacterState = DefineEnum.CharacterState.MOVE;

        // Clears per-life flags: the death guard, attack wait, invincibility, dash mark and any
        // running burn, so a reused object starts clean.
        isDead = false;
        mAttackProcessFlag = false;
        Invincibility = false;
        isDashed = false;
        isFireFlag = false;
        mFireTime = 0;
        FireEffect.SetActive(false);
        mFireBackupTime = 0;
        mFireSecDamage = 0;
        mFireFixDamage = 0;
        mSuperKnifeDamaged = false;
        isTrigger = false;

        ConqeurorCreateMonsterFlag = false;
        // bFreezeFlag was already cleared at the top of the method; this hides the matching
        // effect.
        FreezeEffect.gameObject.SetActive(false);

        SpriteHeight = AnimationObject.skeleton.data.width;
        SpriteSize.Width = AnimationObject.skeleton.data.width;
        SpriteSize.Height = AnimationObject.skeleton.data.height;

        // The widget is resized to the skeleton data size so NGUI can measure world bounds.
        // MonsterRealSize is half the bounds size and MonsterRealHalfSize a quarter; the latter's
        // x gives half the width of MonsterRect.
        mMonsterWidget.width = (int)AnimationObject.skeleton.data.width;
        mMonsterWidget.height = (int)AnimationObject.skeleton.data.height;
        MonsterRealSize = NGUIMath.CalculateAbsoluteWidgetBounds(mMonsterWidget.transform).size * 0.5f;
        MonsterRealHalfSize = MonsterRealSize * 0.5f;
        // With a root x scale of 2, RealSizePercent becomes 5; ObjectShake later clamps it to 1,
        // which gives a 0.5 scale bump.
        DefaultSize = RealMonsterTrans.localScale;
        RealSizePercent = 10.0f / Monstertransform.localScale.x;

        // Resets the trailing HP bar to full; HpEffectUpdate shrinks it after hits.
        BackupForegroundHpBar.transform.localScale = Vector3.one;
        bHpDecreasingFlag = false;

        if (bBossMonsterFlag == false)
        {
            BossSpriteObject.SetActive(false);
        }

        if (CrazyMonster == false)
        {
            CrazySpriteObject.SetActive(false);
        }

        fFairyDamageAcc = 0f;
        nFairyDamageTotalAcc = 0;

        NowDashFlag = false;
        FixedTickMoveX = 10 * Util.instance.getFieldSize();

        // When max HP is 0 the float division gives NaN or infinity rather than an exception. NaN
        // fails the >= 0 test, so the slider is left alone.
        var hpPercent = (float)Stat.sHp / (float)Stat.sHpMax;

        if (hpPercent >= 0)
            HpSlider.value = hpPercent;

        // Cleared so Update adds the monster to DM.vMonsterColliderList again once it comes on
        // screen.
        mInCheckFlag = false;

        if (HpLabel != null)
            HpLabel.text = Stat.sHp.Value.ToString();

        if (AttLabel != null)
            AttLabel.text = (Stat.sAtt).Value.ToString();
    }

    /// <summary>
    /// 몬스터 시작 위치 세팅
    /// border left, top, bottom is three vertically lined.           
    /// </summary>
    public void SetupStartPosition()
    {
        // Single, Infinite and Gold pick a random lane. The int Range(1, 6) yields 1–5. The
        // monster is reparented to that lane's start point and placed at its origin.
        switch (DM.eGameMode)
        {
            case DefineEnum.GameMode.Single:
            case DefineEnum.GameMode.Infinite:
            case DefineEnum.GameMode.Gold:
                {
                    CreateGround = UnityEngine.Random.Range(1, 6);
                    int nPositionArrayPointer = CreateGround - 1;

                    gameObject.transform.parent = DM.GM.mMonStartPoints[nPositionArrayPointer];
                    Monstertransform.localPosition = Vector3.zero;

                    // Scale shrinks by 0.05 per lane, from 1.9 in lane 1 to 1.7 in lane 5, times
                    // the row's fMonSize; bosses also get BossMonScaleAcc. For example, lane 3
                    // with fMonSize 1.2 gives 2.16.
                    if (bBossMonsterFlag == true)
                    {
                        switch (nPositionArrayPointer)
                        {
                            case 0:
                                Util.instance.setScale(this.gameObject, new Vector3(1.9f * mAttributeData.fMonSize * CommonHeader.BossMonScaleAcc,
                                                                                  1.9f * mAttributeData.fMonSize * CommonHeader.BossMonScaleAcc,
                                                                                  1f));
                                break;
                            case 1:
                                Util.instance.setScale(this.gameObject, new Vector3(1.85f * mAttributeData.fMonSize * CommonHeader.BossMonScaleAcc,
                                                                                    1.85f * mAttributeData.fMonSize * CommonHeader.BossMonScaleAcc,
                                                                                    1f));
                                break;
                            case 2:
                                Util.instance.setScale(this.gameObject, new Vector3(1.8f * mAttributeData.fMonSize * CommonHeader.BossMonScaleAcc,
                                                                                    1.8f * mAttributeData.fMonSize * CommonHeader.BossMonScaleAcc,
                                                                                    1f));
                                break;
                            case 3:
                                Util.instance.setScale(this.gameObject, new Vector3(1.75f * mAttributeData.fMonSize * CommonHeader.BossMonScaleAcc,
                                                                                    1.75f * mAttributeData.fMonSize * CommonHeader.BossMonScaleAcc,
                                                                                    1f));
                                break;
                            case 4:
                                Util.instance.setScale(this.gameObject, new Vector3(1.7f * mAttributeData.fMonSize * CommonHeader.BossMonScaleAcc,
                                                                                    1.7f * mAttributeData.fMonSize * CommonHeader.BossMonScaleAcc,
                                                                                    1f));
                                break;
                        }
                    }
                    else
                    {
                        switch (nPositionArrayPointer)
                        {
                            case 0:
                                Util.instance.setScale(this.gameObject, new Vector3(1.9f * mAttributeData.fMonSize, 1.9f * mAttributeData.fMonSize, 1f));
                                break;
                            case 1:
                                Util.instance.setScale(this.gameObject, new Vector3(1.85f * mAttributeData.fMonSize, 1.85f * mAttributeData.fMonSize, 1f));
                                break;
                            case 2:
                                Util.instance.setScale(this.gameObject, new Vector3(1.8f * mAttributeData.fMonSize, 1.8f * mAttributeData.fMonSize, 1f));
                                break;
                            case 3:
                                Util.instance.setScale(this.gameObject, new Vector3(1.75f * mAttributeData.fMonSize, 1.75f * mAttributeData.fMonSize, 1f));
                                break;
                            case 4:
                                Util.instance.setScale(this.gameObject, new Vector3(1.7f * mAttributeData.fMonSize, 1.7f * mAttributeData.fMonSize, 1f));
                                break;
                        }
                    }
                }
                break;
            case DefineEnum.GameMode.Boss:
                {
                    // The world boss always spawns in lane 3 (index 2), scaled by its own row's
                    // fMonsterScale rather than mAttributeData.
                    CreateGround = 3;
                    int nPositionArrayPointer = 2;

                    gameObject.transform.parent = DM.GM.mMonStartPoints[nPositionArrayPointer];
                    Monstertransform.localPosition = Vector3.zero;

                    DefineStruct.WorldBossMonsterInfo mAppearBossData = DM.mWorldBossData.GetData(DM.BossStageIndex);
                    Util.instance.setScale(this.gameObject, new Vector3(1.8f * mAppearBossData.fMonsterScale * CommonHeader.BossMonScaleAcc,
                                                                     1.8f * mAppearBossData.fMonsterScale * CommonHeader.BossMonScaleAcc,
                                                                     1f));
                }
                break;
        }

        // Raises the stored Z layer value of the chosen lane by 0.001 on each spawn; this method
        // only increments the stored value.
        DM.MonsterZlayer[CreateGround - 1] = DM.MonsterZlayer[CreateGround - 1] + 0.001f;
    }

    /// <summary>
    /// Boss mode's version of the boss effects: the same two prefabs as CrazySetting, but at scale
    /// 0.3. DeleteObject destroys both.
    /// </summary>
    public void BossSpriteOn()
    {
        BossEffect1 = Instantiate(Resources.Load("Prefab/Effect/BossEffect"), new Vector3(0, 0f, 10), Quaternion.identity) as GameObject;
        BossEffect1.transform.parent = transform;
        Vector3 EffectPos = new Vector3(0, 0f, -35);

        BossEffect1.transform.localPosition = EffectPos;
        BossEffect1.transform.localScale = new Vector3(0.3f, 0.3f, 1);

        BossEffect2 = Instantiate(Resources.Load("Prefab/Effect/BossEffect2"), new Vector3(0, 0f, 10), Quaternion.identity) as GameObject;
        BossEffect2.transform.parent = transform;

        BossEffect2.transform.localPosition = new Vector3(0, 0.1f, -35);
        BossEffect2.transform.localScale = new Vector3(0.3f, 0.3f, 1);
    }


    // Update is called once per frame
    void Update()
    {
        // Registers the monster in the collider list once, the first frame its local x is below
        // half the screen width; the DYING state removes it again.
        if (mInCheckFlag == false)
        {
            if (ScreenInX > Monstertransform.localPosition.x)
            {
                DM.vMonsterColliderList.Add(this);
                mInCheckFlag = true;
            }
        }

        // Runs first so that CommonDeltaTime is fresh for the burn timer below.
        NormalMonsterProcess();

        // World hit box: x spans ± MonsterRealHalfSize.x around the centre, and y a fixed ±5
        // around it.
        MonsterRect = new Vector4(Monstertransform.position.x - MonsterRealHalfSize.x, Monstertransform.position.y - 5, Monstertransform.position.x + MonsterRealHalfSize.x,
                                  Monstertransform.position.y + 5);

        HpEffectUpdate();

        // A burn tick fires whenever ceil(mFireTime) changes: on the first frame, then each time a
        // whole second is crossed. Each tick deals the fixed damage times the fraction of the burn
        // time elapsed since the last tick. With a 3-second burn, the ticks near 0, 1, 2 and 3 s
        // together add up to about the whole fixed amount, each tick passing through BombDamage's
        // defense rule.
        if (isFireFlag == true)
        {
            mFireTime += CommonDeltaTime;

            if (Mathf.CeilToInt(mFireTime) != mFireSecDamage)
            {
                float fRatio = (mFireTime - mFireBackupTime) / CommonHeader.mFireBombRemainTime;
                mFireSecDamage = Mathf.CeilToInt(mFireTime);
                BombDamage((long)(mFireFixDamage * fRatio));
                mFireBackupTime = mFireTime;
            }

            // Checked after the tick, so the frame that crosses the end time still deals its tick
            // before the burn is cleared.
            if (mFireTime >= CommonHeader.mFireBombRemainTime)
            {
                isFireFlag = false;
                FireEffect.SetActive(false);
                mFireTime = 0;
                mFireBackupTime = 0;
                mFireFixDamage = 0;
                mFireSecDamage = 0;
            }
        }

        // Counts down the wait set by Attack (0.2) or DashAttack (0.01) in game-speed-scaled time,
        // then clears the flag.
        if (mAttackProcessFlag)
        {
            mAttackProcessWaitTime -= Time.deltaTime * DM.GameSpeed;

            if (mAttackProcessWaitTime <= 0)
            {
                mAttackProcessWaitTime = 0;
                mAttackProcessFlag = false;
            }
        }
    }

    /// <summary>
    /// 몬스터가 타겟의 bound에 닿으면, 공격 시작.
    /// </summary>
    public void AttackProcess()
    {
        // Critical when a roll of 0–99 is below the crit percent. Critical damage is att × CriDmg
        // / 100, so att 100 with CriDmg 150 deals 150. The same roll decides the crit flag passed
        // on.
        int CritcalRandom = UnityEngine.Random.Range(0, 100);
        float AttackDamage = CritcalRandom < Stat.sCriticalPercent ? Stat.sAtt * Stat.sCriticalDamage * 0.01f : Stat.sAtt;

        // The current invincibility is passed first; the window is then started, and
        // InvincibilityStart does nothing if it is already running.
        DM.AttackHeroToMonster(AttackDamage, this, CritcalRandom < Stat.sCriticalPercent ? true : false, Invincibility);

        if (Invincibility == false)
        {
            InvincibilityStart();
        }
    }

    /// <summary>
    /// 몬스터 오브젝트 삭제. 
    /// pool로 돌아갈때 사용.
    /// </summary>
    public void DeleteObject()
    {
        // Destroyed effects compare equal to null in Unity, so a second DeleteObject skips them
        // without error.
        if (BossEffect1 != null)
        {
            Destroy(BossEffect1);
        }

        if (BossEffect2 != null)
        {
            Destroy(BossEffect2);
        }

        // MissileList is created in Start, so this relies on Start having run before the first
        // DeleteObject.
        for (int i = 0; i < MissileList.Count; i++)
        {
            MissileList[i].SetActive(false);
        }

        MissileList.Clear();

        gameObject.SetActive(false);
        bHpDecreasingFlag = false;
    }

    /// <summary>
    /// 몬스터 빙결
    /// </summary>
    public void Freeze()
    {
        // Saves speed and animation timeScale, then stops both. A second call while frozen
        // overwrites the backups with the frozen values.
        bFreezeFlag = true;
        fFreezeMoveSpeedBackup = Stat.sMoveSpeed;
        fFreezeMoveSpeedAnimationBackup = 0.1f;
        Stat.sMoveSpeed.Value = 0;
        fFreezeAnimationTimeBackup = AnimationObject.timeScale;
        AnimationObject.timeScale = 0;

        FreezeEffect.gameObject.SetActive(true);
    }

    /// <summary>
    /// 몬스터 빙결 해제
    /// </summary>
    private void EndFreeze()
    {
        // Restores move speed and the walking factor; a saved timeScale of 0 becomes 1 so the
        // animation does not stay stopped.
        bFreezeFlag = false;
        Stat.sMoveSpeed.Value = fFreezeMoveSpeedBackup;
        fFreezeMoveSpeedAnimationBackup = 1f;

        if (fFreezeAnimationTimeBackup == 0)
        {
            AnimationObject.timeScale = 1;
        }
        else
        {
            AnimationObject.timeScale = fFreezeAnimationTimeBackup;
        }

        FreezeEffect.gameObject.SetActive(false);
    }

    /// <summary>
    /// 몬스터 공격후 부활상태 초기화
    /// </summary>
    public void RevivalStateReset()
    {
        // The state picked from the trigger flag or BackupStat is then replaced by Flying. The fly
        // timer and start position are reset, so the next frames play the knockback arc from the
        // current position.
        if (isTrigger)
        {
            Stat.CharacterState = DefineEnum.CharacterState.ATTACK;
        }
        else
        {
            if (BackupStat == DefineEnum.CharacterState.NONE)
            {
                Stat.CharacterState = DefineEnum.CharacterState.MOVE;
            }
            else
            {
                Stat.CharacterState = BackupStat;
            }
        }

        Stat.CharacterState = DefineEnum.CharacterState.Flying;
        mFlyTime = 0f;
        backupPosition = Monstertransform.localPosition;
    }

    /// <summary>
    /// 몬스터 Stop 상태로 변경
    /// </summary>
    public void MonsterStop()
    {
        // Saves what to resume (ATTACK if triggered, MOVE if the state is NONE, otherwise the
        // current state), then stops. NormalMonsterProcess turns STOP into NONE, which has no
        // case, so the monster stands still until its state changes.
        if (isTrigger)
        {
            BackupStat = DefineEnum.CharacterState.ATTACK;
        }
        else
        {
            if (Stat.CharacterState == DefineEnum.CharacterState.NONE)
            {
                BackupStat = DefineEnum.CharacterState.MOVE;
            }
            else
            {
                BackupStat = Stat.CharacterState;
            }
        }

        Stat.CharacterState = DefineEnum.CharacterState.STOP;
    }

    /// <summary>
    /// Two phases, each lasting EndTime in game-speed-scaled time. First the body tilts to a random
    /// −12 to 0 degrees and grows by 0.5 × RealSizePercent. Then it rotates back and shrinks to
    /// DefaultSize. The final assignments restore the exact default scale and zero rotation.
    /// </summary>
    public IEnumerator ObjectShake(Transform trans, float EndTime)
    {
        float ShakeTime = 0f;

        // The clamp is written back to the field, so it also holds for every later shake of this
        // spawn.
        if (RealSizePercent > 1f)
        {
            RealSizePercent = 1f;
        }

        Vector2 SizeUp = new Vector2((0.5f * RealSizePercent), (0.5f * RealSizePercent));
        float percent = 0;
        float degree = UnityEngine.Random.Range(-12f, 0f);

        while (EndTime > ShakeTime)
        {
            percent = ShakeTime / EndTime;

            RealMonsterTrans.localRotation = Quaternion.Euler(0f, 0f, degree);
            RealMonsterTrans.localScale = new Vector3(DefaultSize.x + (percent * SizeUp.x), DefaultSize.y + (percent * SizeUp.y), 1);

            ShakeTime += Time.deltaTime * DM.GameSpeed;
            yield return null;
        }

        RealMonsterTrans.localScale = new Vector3(DefaultSize.x + (1f * SizeUp.x), DefaultSize.y + (1f * SizeUp.y), 1f);
        RealMonsterTrans.localRotation = Quaternion.Euler(0f, 0f, degree);
        percent = 0;
        ShakeTime = 0f;

        while (EndTime > ShakeTime)
        {
            percent = ShakeTime / EndTime;
            float degreeZ = percent * (degree);

            RealMonsterTrans.localRotation = Quaternion.Euler(0f, 0f, (degree - degreeZ));
            RealMonsterTrans.localScale = new Vector3(DefaultSize.x + (1f * SizeUp.x) - ((percent) * SizeUp.x), DefaultSize.y + (1f * SizeUp.y) - ((percent) * SizeUp.y), 1);

            ShakeTime += Time.deltaTime * DM.GameSpeed;
            yield return null;
        }

        RealMonsterTrans.localScale = new Vector3(DefaultSize.x, DefaultSize.y, 1f);
        RealMonsterTrans.localRotation = Quaternion.Euler(0f, 0f, 0f);
    }

    /// <summary>
    /// Red hit flash: green and blue fade from 1 to 0 over 0.09 s, then return to 1 over 0.04 s. It
    /// uses unscaled Time.deltaTime, unlike the shake.
    /// </summary>
    IEnumerator DamageEffect()
    {
        float effectTime = 0f;
        float Percent = 0f;
        float Green = 0f;

        while (effectTime < 0.09f)
        {
            effectTime += Time.deltaTime;
            Percent = effectTime / 0.09f;

            // Percent is capped at 1 so the last frame of each phase cannot overshoot the colour.
            if (Percent >= 1)
            {
                Percent = 1;
            }

            m_Renderer.skeleton.r = 1;
            m_Renderer.skeleton.g = 1 - ((1 - Green) * Percent);
            m_Renderer.skeleton.b = 1 - (1 * Percent);

            yield return null;
        }

        m_Renderer.skeleton.r = 1;
        m_Renderer.skeleton.g = Green;
        m_Renderer.skeleton.b = 0;

        effectTime = 0f;

        while (effectTime < 0.04f)
        {
            effectTime += Time.deltaTime;
            Percent = effectTime / 0.04f;

            if (Percent >= 1)
            {
                Percent = 1;
            }

            m_Renderer.skeleton.r = 1;
            m_Renderer.skeleton.g = Green + ((1 - Green) * Percent);
            m_Renderer.skeleton.b = (1 * Percent);

            yield return null;
        }

        m_Renderer.skeleton.r = 1;
        m_Renderer.skeleton.g = 1;
        m_Renderer.skeleton.b = 1;
    }

    /// <summary>
    /// Applies a hero hit. Damage is attack minus defense with a floor of 1, so 500 against 120
    /// deals 380 and any attack at or below defense deals 1. It does not kill by itself: death is
    /// decided by DeadProcess when the Flying arc ends.
    /// </summary>
    public void DamageMonster(float fAttackDamage, bool isCritical, bool OnshotFlag = false, bool FairyCritical = false)
    {
        long Damage = 0;

        if (Stat.sDef < fAttackDamage)
        {
            Damage = (long)(fAttackDamage - Stat.sDef);
        }
        else
        {
            Damage = 1;
        }

        // An active WeakPointAttack skill scales the damage by its ability percent (150 gives
        // ×1.5) and reports its use before the dodge roll, so the skill is used even if the hit is
        // dodged.
        if (DM.vSkillInfo[DefineEnum.SkillType.WeakPointAttack].eState == DefineEnum.SkillState.Active)
        {
            Damage = (long)(Damage * DM.mSkillUpdateData.GetData(DefineEnum.SkillType.WeakPointAttack, (DM.vSkillInfo[DefineEnum.SkillType.WeakPointAttack].sNowLevel.Value - 1)).nSkillAbility * 0.01f);
            DM.GM.UsingSkill(DefineEnum.SkillType.WeakPointAttack);
        }

        // Range(0, 101) yields 0–100, so a Dex of 10 dodges 10 out of 101 rolls; a dodge skips
        // every effect below.
        if (UnityEngine.Random.Range(0, 101) < Stat.sDex)
        {
            return;
        }

        // A frozen non-boss takes damage equal to its remaining HP, which empties it.
        if (bFreezeFlag && bBossMonsterFlag == false)
        {
            Damage = Stat.sHp.Value;
        }

        switch (DM.eGameMode)
        {
            case DefineEnum.GameMode.Single:
                Stat.sHp.Value -= Damage;
                break;
            case DefineEnum.GameMode.Infinite:
                Stat.sHp.Value -= Damage;
                break;
            // Boss mode mirrors the new HP into DM.WorldBossHp.
            case DefineEnum.GameMode.Boss:
                Stat.sHp.Value -= Damage;
                DM.WorldBossHp = Stat.sHp.Value;
                break;
            case DefineEnum.GameMode.Gold:
                Stat.sHp.Value -= Damage;
                break;
        }

        if (Stat.sHp < 1)
        {
            Stat.sHp.Value = 0;
        }

        HpDecreasing(Stat.sHp.Value, Damage);

        // Shake and tint only play while the monster is alive and battery save mode is off.
        if (Stat.sHp > 0 && DM.mBatterySaveModeFlag == false)
        {
            StartCoroutine(ObjectShake(Monstertransform, 0.1f));
        }

        switch (UnityEngine.Random.Range(0, 2))
        {
            case 0:
                HD.Patten.Singleton<HDSound>.Instance.PlaySound((int)AchievementManager.Sound.Hit1, 0.5f);
                break;
            case 1:
                HD.Patten.Singleton<HDSound>.Instance.PlaySound((int)AchievementManager.Sound.Hit2, 0.5f);
                break;
        }

        if (DM.mBatterySaveModeFlag == false)
        {
            StartCoroutine(DamageEffect());
        }

        if (HpLabel != null)
            HpLabel.text = Stat.sHp.Value.ToString();

        // HUD text choice: dash hits take priority over crits, and only crits shake the camera.
        // Each branch adds one of four hit sparks, Hit1 to Hit1+3, picked from 0–3.
        if (NowDashFlag)
        {
            EffectManager.instance.HudEffect(DefineEnum.EffectType.HeroDashEffect, Monstertransform, -Damage);
            EffectManager.instance.Play(DefineEnum.EffectType.DashEffect, new Vector3(Monstertransform.position.x + 0.1f, Monstertransform.position.y + 0.1f, Monstertransform.position.z), new Vector3(100, 100, 100), 1f);
            // 히트 이펙트
            int HitIndex = UnityEngine.Random.Range(0, 4); // Hit 1~4
            EffectManager.instance.Play((DefineEnum.EffectType)(DefineEnum.EffectType.Hit1 + HitIndex), new Vector3(Monstertransform.position.x, Monstertransform.position.y + 0.07f, Monstertransform.position.z), new Vector3(100, 100, 100), 1f);
        }
        else if (isCritical)
        {
            EffectManager.instance.HudEffect(DefineEnum.EffectType.HeroCriticalEffect, Monstertransform, -Damage);
            // 히트 이펙트
            int HitIndex = UnityEngine.Random.Range(0, 4); // Hit 1~4
            EffectManager.instance.Play((DefineEnum.EffectType)(DefineEnum.EffectType.Hit1 + HitIndex), new Vector3(Monstertransform.position.x, Monstertransform.position.y + 0.07f, Monstertransform.position.z), new Vector3(100, 100, 100), 1f);

            EffectManager.instance.Play(DefineEnum.EffectType.CriticalEffect, new Vector3(Monstertransform.position.x, Monstertransform.position.y + 0.07f, Monstertransform.position.z), new Vector3(300, 300, 300), 1f);

            if (DM.mBatterySaveModeFlag == false)
            {
                StartCoroutine(DataManager.instance.CameraShake(0.1f, 5f));
            }
        }
        else
        {
            EffectManager.instance.HudEffect(DefineEnum.EffectType.DamageText, Monstertransform, -Damage, isCritical);
            // 히트 이펙트
            int HitIndex = UnityEngine.Random.Range(0, 4); // Hit 1~4
            EffectManager.instance.Play((DefineEnum.EffectType)(DefineEnum.EffectType.Hit1 + HitIndex), new Vector3(Monstertransform.position.x, Monstertransform.position.y + 0.07f, Monstertransform.position.z), new Vector3(100, 100, 100), 1f);
        }

        // A pending double-attack marker from DataManager adds one extra HUD text, then is cleared
        // so it shows only once.
        if (DM.DoubleAttackFlag)
        {
            EffectManager.instance.HudEffect(DefineEnum.EffectType.HeroDoubleAttackEffect, Monstertransform, -Damage);
            DM.DoubleAttackFlag = false;
        }
    }

    /// <summary>
    /// Skill damage with the same defense floor of 1 but no dodge roll. Unlike the hero hit, it
    /// kills at once if the monster is walking.
    /// </summary>
    public void BombDamage(long damage)
    {
        if (Stat.sDef < damage)
        {
            damage -= Stat.sDef;
        }
        else
        {
            damage = 1;
        }


        // The HP bar is updated from the HP before this hit is subtracted.
        HpDecreasing(Stat.sHp.Value, damage);

        if (Stat.sHp > 0 && DM.mBatterySaveModeFlag == false)
        {
            StartCoroutine(ObjectShake(Monstertransform, 0.1f));
        }

        switch (DM.eGameMode)
        {
            case DefineEnum.GameMode.Single:
                Stat.sHp.Value -= damage;
                break;
            case DefineEnum.GameMode.Infinite:
            case DefineEnum.GameMode.Gold:
                Stat.sHp -= damage;
                break;
            // Boss mode does not lower HP here; it adds score instead, ceil(damage × 0.001 ×
            // stage). Damage 2500 at stage 3 gives ceil(7.5) = 8.
            case DefineEnum.GameMode.Boss:
                DM.BossStageScore += Mathf.CeilToInt(damage * 0.001f * DM.BossStageIndex);
                break;
        }

        // Killing only from MOVE leaves monsters in other states (mid-arc, for example) to die
        // when their own flow reaches DeadProcess. Kill score adds index + 1 while the index is
        // below 999.
        if (Stat.sHp < 1 && Stat.CharacterState == DefineEnum.CharacterState.MOVE)
        {
            HpSlider.value = 0f;
            Stat.sHp.Value = 0;
            DeadProcess();

            if (m_nIndex + 1 < 1000)
                DM.m_nMonsterKillScore += (m_nIndex + 1);
        }

        if (Stat.sHp < 1)
        {
            Stat.sHp.Value = 0;
        }

        if (HpLabel != null)
            HpLabel.text = Stat.sHp.Value.ToString();
    }

    /// <summary>
    /// Converts fairy missile damage into bonus gold, counted as percent of max HP. Each payout is
    /// ceil(percent × max drop gold × 0.001), and the lifetime total is capped at 30 percent. With
    /// a threshold of 5 and max gold 1000, two hits of 3% accumulate to 6% and pay 6 gold.
    /// </summary>
    public void FairyDamageBonusGold(float Damage)
    {
        if (nFairyDamageTotalAcc <= 30f)
        {
            float AccDamagePercent = Damage / Stat.sHpMax * 100;

            // 피격시 체력의 30퍼센트 이상이 닳으면 무시되게 처리
            if (AccDamagePercent < CommonHeader.GetInstance().FairyAttackAccGoldPercent)
                fFairyDamageAcc += AccDamagePercent;

            // The first two branches pay out accumulated small hits once they reach the threshold.
            // If the total would pass 30, only the remainder up to 30 is paid and the total is set
            // to exactly 30.
            if (fFairyDamageAcc >= CommonHeader.GetInstance().FairyAttackAccGoldPercent && nFairyDamageTotalAcc + fFairyDamageAcc >= 30)
            {
                int BonusGold = Mathf.CeilToInt((30 - nFairyDamageTotalAcc) * Stat.mDropGold.Max * 0.001f);
                nFairyDamageTotalAcc = nFairyDamageTotalAcc + (30 - nFairyDamageTotalAcc);

                DM.CreateBonusCoin(this.transform.position, BonusGold);
                fFairyDamageAcc = 0f;
            }
            else if (fFairyDamageAcc >= CommonHeader.GetInstance().FairyAttackAccGoldPercent)
            {
                int BonusGold = Mathf.CeilToInt(fFairyDamageAcc * Stat.mDropGold.Max * 0.001f);
                DM.CreateBonusCoin(this.transform.position, BonusGold);

                nFairyDamageTotalAcc += Mathf.CeilToInt(fFairyDamageAcc);
                fFairyDamageAcc = 0f;
            }
            else if (AccDamagePercent >= CommonHeader.GetInstance().FairyAttackAccGoldPercent && nFairyDamageTotalAcc + AccDamagePercent >= 30)
            {
                int BonusGold = Mathf.CeilToInt((30 - nFairyDamageTotalAcc) * Stat.mDropGold.Max * 0.001f);

                DM.CreateBonusCoin(this.transform.position, BonusGold);
                nFairyDamageTotalAcc = nFairyDamageTotalAcc + (30 - nFairyDamageTotalAcc);
                fFairyDamageAcc = 0f;
            }
            else if (AccDamagePercent >= CommonHeader.GetInstance().FairyAttackAccGoldPercent)
            {
                int BonusGold = Mathf.CeilToInt(AccDamagePercent * Stat.mDropGold.Max * 0.001f);
                DM.CreateBonusCoin(this.transform.position, BonusGold);

                nFairyDamageTotalAcc += Mathf.CeilToInt(AccDamagePercent);
                fFairyDamageAcc = 0f;
            }
        }
    }

    /// <summary>
    /// Fairy missile hit. Damage is attack minus defense, floor 1, then raised by the fairy ability
    /// fraction: 0.1 turns 380 into 418. It has the same dodge roll as hero hits, and only walking
    /// monsters die immediately.
    /// </summary>
    public void MissileDamageMonster(long AttackDamage, bool isCritical, bool BonusMissile)
    {
        int Damage = 0;

        if (Stat.sDef < AttackDamage)
        {
            Damage = (int)(AttackDamage - Stat.sDef);
        }
        else
        {
            Damage = 1;
        }

        Damage += (int)(Damage * DataManager.instance.GetFairyAbility(DefineEnum.FairyType.Attaker, DefineEnum.FairyAbilityType.AddHeal10Percent));

        if (UnityEngine.Random.Range(0, 101) < Stat.sDex)
        {
            return;
        }

        switch (DM.eGameMode)
        {
            case DefineEnum.GameMode.Single:
                Stat.sHp.Value -= Damage;
                break;
            case DefineEnum.GameMode.Infinite:
            case DefineEnum.GameMode.Gold:
                Stat.sHp.Value -= Damage;
                break;
            // Boss mode adds score rather than lowering HP, with the same formula as BombDamage.
            case DefineEnum.GameMode.Boss:
                DM.BossStageScore += Mathf.CeilToInt(Damage * 0.001f * DM.BossStageIndex);
                break;
        }

        HpDecreasing(Stat.sHp.Value, Damage);

        if (Stat.sHp > 0 && DM.mBatterySaveModeFlag == false)
        {
            StartCoroutine(ObjectShake(Monstertransform, 0.1f));
        }

        if (isCritical)
            EffectManager.instance.HudEffect(DefineEnum.EffectType.MonsterFairyCriticalEffect, Monstertransform, -Damage);
        else if (BonusMissile)
            EffectManager.instance.HudEffect(DefineEnum.EffectType.BonusMissileEffect, Monstertransform, -Damage);
        else
            EffectManager.instance.HudEffect(DefineEnum.EffectType.MonsterFairyDamageText, Monstertransform, -Damage);

        // Fairy bonus gold is paid only in Single mode.
        if (DM.eGameMode == DefineEnum.GameMode.Single)
        {
            FairyDamageBonusGold(Damage);
        }

        HD.Patten.Singleton<HDSound>.Instance.PlaySound((int)AchievementManager.Sound.hit_4, 1f);

        if (Stat.sHp < 1 && Stat.CharacterState == DefineEnum.CharacterState.MOVE)
        {
            Stat.sHp.Value = 0;

            if (isDashed)
            {
                DM.KnifeDieDashOff();
            }

            HpSlider.value = 0f;
            DeadProcess();
            if (m_nIndex + 1 < 1000)
                DM.m_nMonsterKillScore += (m_nIndex + 1);
        }

        if (Stat.sHp < 1)
        {
            Stat.sHp.Value = 0;
        }

        if (HpLabel != null)
            HpLabel.text = Stat.sHp.Value.ToString();
    }

    public void EndInvinchible()
    {
        isInvinchible = false;
    }

    /// <summary>
    /// 현재 몬스터가 플레이어 공격을 회피하는지를 체크.		
    /// </summary>
    /// <returns>The miss.</returns>
    bool IsMiss()
    {
        // Only the Invinchible and EarthQuakeUpgrade types ever miss, and only while isInvinchible
        // is set; EndInvinchible clears it.
        switch (m_eMonsterType)
        {
            case DefineEnum.MonsterType.Invinchible:
            case DefineEnum.MonsterType.EarthQuakeUpgrade:
                if (isInvinchible)
                {
                    return true;
                }
                break;
        }

        return false;
    }

    /// <summary>
    /// 몬스터 체력바 활성화
    /// </summary>
    /// <param name="flag">True : 체력바 활성화 / False : 체력바 비활성화</param>
    public void GaugeOnOff(bool flag)
    {
        GaugeOnFlag = flag;
    }

    #region hpEffect
    /// <summary>
    /// Resized to the skeleton data size in SetUpStat so NGUI can measure the monster's world
    /// bounds.
    /// </summary>
    public UIWidget mMonsterWidget;
    Vector3 MonsterRealSize = new Vector3();
    Vector3 MonsterRealHalfSize = new Vector3();
    public bool mInCheckFlag = false;

    public GameObject BackgroundHpBar;
    public GameObject ForegroundHpBar;
    /// <summary>
    /// Trailing bar whose x scale shrinks toward fHPDecreasingGapPercent in HpEffectUpdate after
    /// the main slider has already dropped.
    /// </summary>
    public GameObject BackupForegroundHpBar;
    public UISlider HpSlider;
    bool bHpDecreasingFlag = false;
    /// <summary>
    /// Target ratio for the trailing bar, (fNowHp − fDamage) / max HP: with max 1000, 600 and 100
    /// it is 0.5.
    /// </summary>
    float fHPDecreasingGapPercent = 0f;

    public bool isDashed = false;   // 뛰고 있는지?

    /// <summary>
    /// 체력 감소시 호출. fNowHp - fDamage 데미지 계산 = 몬스터 총 체력일때 사용 
    /// </summary>
    /// <param name="fNowHp">Fn현재체력.</param>
    /// <param name="fDamage">F피격당.</param>
    public void HpDecreasing(long fNowHp, long fDamage)
    {
        // Both branches set the same target; the flag is raised only while the monster still has
        // HP and is active.
        if (bHpDecreasingFlag == false)
        {
            fHPDecreasingGapPercent = (float)(fNowHp - fDamage) / Stat.sHpMax.Value;

            if (Stat.sHp > 0 && gameObject.activeSelf)
            {
                bHpDecreasingFlag = true;
            }
        }
        else
        {
            fHPDecreasingGapPercent = (float)(fNowHp - fDamage) / Stat.sHpMax.Value;
        }


        // 체력 게이지 Value
        float fHP = ((float)Stat.sHp / (float)Stat.sHpMax);

        // A NaN ratio (max HP 0) fails this test and leaves the slider unchanged.
        if (fHP >= 0)
        {
            HpSlider.value = fHP;
        }
    }
    #endregion

    #region 무적시간
    /// <summary>
    /// True for CommonHeader.Invincibility seconds of game time after this monster strikes the
    /// hero; AttackProcess passes it to DataManager.
    /// </summary>
    public bool Invincibility = false;
    float stateChangeTime = 0f;

    /// <summary>
    ///무적시간 시작 
    ///</summary>
    public void InvincibilityStart()
    {
        // StartCoroutine runs the coroutine up to its first yield at once, setting Invincibility,
        // so a second call in the same frame starts no second window.
        if (Invincibility == false)
        {
            StartCoroutine(InvincibilityStartCo());
        }
    }

    /// <summary>
    /// The window is counted in scaled time: at GameSpeed 2, a 1-second window ends after 0.5 real
    /// seconds.
    /// </summary>
    IEnumerator InvincibilityStartCo()
    {
        float inviTime = 0;
        Invincibility = true;

        while (true)
        {
            inviTime += Time.deltaTime * DM.GameSpeed;

            if (inviTime >= CommonHeader.Invincibility)
            {
                break;
            }
            yield return null;
        }

        Invincibility = false;
    }
    #endregion

    #region MonsterProcess

    /// <summary>
    /// 일반 몬스터들이 단순히 이동하는 동작.
    /// </summary>
    void NormalMonsterProcess()
    {
        // Stored in a field because Update's burn timer reads the same value later in the frame.
        CommonDeltaTime = Time.deltaTime * DM.GameSpeed;

        switch (Stat.CharacterState)
        {
            // Wind-up before the hit lands. Its length depends on the hero animation index, and
            // dash uses −1, which falls to the 0.08 default. During it the monster scrolls at 80%
            // of ground speed.
            case DefineEnum.CharacterState.FlyReady:
                float FlyReadyAnimationTime = 0;

                switch (heroAnimationIndex)
                {
                    case 0:
                        FlyReadyAnimationTime = 0.135f;
                        break;
                    case 1:
                        FlyReadyAnimationTime = 0.17f;
                        break;
                    case 2:
                        FlyReadyAnimationTime = 0.19f;
                        break;
                    case 3:
                        FlyReadyAnimationTime = 0.192f;
                        break;
                    case 4:
                        FlyReadyAnimationTime = 0.17f;
                        break;
                    default:
                        FlyReadyAnimationTime = 0.08f;
                        break;
                }

                mFlyTime += CommonDeltaTime;
                float Percentreadytime = mFlyTime / FlyReadyAnimationTime;

                // Scroll step = (ground map speed + FixedTickMoveX) × scaled delta × CommonSpeed;
                // every state moves by this amount to the left.
                X = (DM.mBackMapSpeed[(int)DefineEnum.BackMapIndex.Ground] + FixedTickMoveX) * CommonDeltaTime * DM.CommonSpeed * 0.8f;
                Monstertransform.localPosition = new Vector3(Monstertransform.localPosition.x - X, Monstertransform.localPosition.y, Monstertransform.localPosition.z);

                // When the wind-up ends, the order is: apply the hero's damage, let the monster
                // strike back and start invincibility, then refresh the bar unless the hit missed.
                if (Percentreadytime >= 1)
                {
                    Stat.CharacterState = DefineEnum.CharacterState.Flying;
                    mFlyTime = 0f;
                    backupPosition = Monstertransform.localPosition;

                    RealAttackProcess();

                    AttackProcess();

                    if (isMiss == false)
                    {
                        DamageProcess();
                    }
                }
                break;
            // Knockback arc lasting 0.25 s for dash, 0.2 s normally and 0.23 s for animation 3,
            // with height 30 (40 for animation 3). When it ends, DeadProcess chooses death or a
            // return to walking.
            case DefineEnum.CharacterState.Flying:
                mFlyTime += CommonDeltaTime;

                float flyTime = 0;
                float nuckbackheight = 0;

                if (NowDashFlag)
                {
                    flyTime = 0.25f;
                    X = (DM.mBackMapSpeed[(int)DefineEnum.BackMapIndex.Ground] + FixedTickMoveX) * CommonDeltaTime * DM.CommonSpeed;
                    nuckbackheight = 30;
                }
                else
                {
                    flyTime = 0.2f;
                    X = (DM.mBackMapSpeed[(int)DefineEnum.BackMapIndex.Ground] + FixedTickMoveX) * CommonDeltaTime * DM.CommonSpeed;

                    switch (heroAnimationIndex)
                    {
                        case 0:
                            nuckbackheight = 30;
                            break;
                        case 1:
                            nuckbackheight = 30;
                            break;
                        case 2:
                            nuckbackheight = 30;
                            break;
                        case 3:
                            nuckbackheight = 40;
                            flyTime = 0.23f;
                            break;
                        case 4:
                            nuckbackheight = 30;
                            break;
                        default:
                            nuckbackheight = 30;
                            break;
                    }
                }

                float Percent = mFlyTime / flyTime;

                if (Percent >= 1)
                {
                    DeadProcess();
                }
                else
                {
                    double sin = Util.instance.GetSin(180, Percent, nuckbackheight);

                    // Pushes x upward, against the walking direction, by NuckbackRand per scaled
                    // second, minus the scroll step: 1200 × 0.016 gives +19.2 per frame before
                    // scrolling. Y follows the Util.GetSin offset from the arc's starting height.
                    backupPosition.x = backupPosition.x + (NuckbackRand * CommonDeltaTime * DM.CommonSpeed) - X;
                    Monstertransform.localPosition = new Vector3(backupPosition.x, backupPosition.y + (float)sin, Monstertransform.localPosition.z);
                }
                break;
            // Removed from the collider list on every DYING frame; List.Remove on an absent item
            // just returns false. After 0.25 s the object goes back to the pool.
            case DefineEnum.CharacterState.DYING:
                DataManager.instance.vMonsterColliderList.Remove(this);
                mFlyTime += CommonDeltaTime;

                float Percentdying = mFlyTime / 0.25f;

                if (Percentdying >= 1)
                {
                    DeleteObject();
                }
                else
                {
                    X = (DM.mBackMapSpeed[(int)DefineEnum.BackMapIndex.Ground] + FixedTickMoveX) * CommonDeltaTime * DM.CommonSpeed;
                    Monstertransform.localPosition = new Vector3(Monstertransform.localPosition.x - X, Monstertransform.localPosition.y, Monstertransform.localPosition.z);
                }
                break;
            case DefineEnum.CharacterState.MOVE:
                X = (DM.mBackMapSpeed[(int)DefineEnum.BackMapIndex.Ground] + FixedTickMoveX) * CommonDeltaTime * DM.CommonSpeed;
                Monstertransform.localPosition = new Vector3(Monstertransform.localPosition.x - X, Monstertransform.localPosition.y, Monstertransform.localPosition.z);

                // A monster that scrolls past −2000 local x is snapped back to its lane start
                // point.
                if (Monstertransform.localPosition.x <= -2000)
                {
                    Monstertransform.localPosition = Vector3.zero;
                }
                break;
            // STOP lasts one frame; NONE has no case, so the monster then stays still.
            case DefineEnum.CharacterState.STOP:
                Stat.CharacterState = DefineEnum.CharacterState.NONE;
                break;
        }
    }
    #endregion

    #region Attack

    /// <summary>
    /// Only a living monster can be dashed. Index −1 selects the default wind-up, and NowDashFlag
    /// selects the dash damage, knockback and arc.
    /// </summary>
    public void DashAttack()
    {
        if (Stat.sHp > 0)
        {
            mAttackProcessFlag = true;
            mAttackProcessWaitTime = 0.01f;
            NowDashFlag = true;

            Stat.CharacterState = DefineEnum.CharacterState.FlyReady;

            heroAnimationIndex = -1;
        }
    }

    /// <summary>
    /// aniIndex picks the wind-up time and arc shape used in NormalMonsterProcess.
    /// </summary>
    public void Attack(int aniIndex)
    {
        if (Stat.sHp > 0)
        {
            mAttackProcessFlag = true;
            mAttackProcessWaitTime = 0.2f;
            NowDashFlag = false;

            Stat.CharacterState = DefineEnum.CharacterState.FlyReady;

            heroAnimationIndex = aniIndex;
        }
    }

    /// <summary>
    /// 히어로의 공격을 받아 몬스터의 피격 효과들을 세팅.
    /// </summary>
    void DamageProcess()
    {
        // Both branches set the slider to the current HP ratio.
        if (NowDashFlag)
        {
            float HPFillAmount = ((float)Stat.sHp / (float)Stat.sHpMax);

            if (HPFillAmount >= 0)
            {
                HpSlider.value = HPFillAmount;
            }
        }
        else
        {
            float HPFillAmount = ((float)Stat.sHp / (float)Stat.sHpMax);

            if (HPFillAmount >= 0)
            {
                HpSlider.value = HPFillAmount;
            }
        }
    }
    #endregion

    #region 사망처리

    /// <summary>
    /// 몬스터 사망처리
    /// </summary>
    void DeadProcess()
    {
        // isDead stops a second call from granting rewards twice. HP left above 0 sends the
        // monster back to walking at ground height (y 0), at the x the knockback left it.
        if (isDead)
        {
            return;
        }

        if (Stat.sHp < 1)
        {
            Stat.sHp.Value = 0;

            HpSlider.value = 0f;
            Stat.CharacterState = DefineEnum.CharacterState.DYING;
            // Plays the non-looping death animation at 3× speed, matching what Pause restores for
            // "dead".
            Util.instance.PlaySpineAnimation(AnimationObject, "dead", false, 3f);
            mFlyTime = 0f;

            if (isDashed)
            {
                DM.KnifeDieDashOff();
            }

            DM.AddAchievementCount(DefineEnum.AchievementType.MonsterKill, 1);

            switch (DM.eGameMode)
            {
                case DefineEnum.GameMode.Single:
                    {
                        // Tenth-wave bosses always drop equipment (passing true). Otherwise the
                        // buff or base chance applies once the equipment unlock wave is reached.
                        // With the buff on, a failed buffed roll does not fall back to the base
                        // roll.
                        if (bBossMonsterFlag == true && DM.nNowWave.Value % 10 == 0)
                        {
                            DM.CreateEqiup(transform.position, true);
                        }
                        else if (DM.vBuffData[DefineEnum.StoreBuffType.Equipment].bUseFlag == true)
                        {
                            if (UnityEngine.Random.Range(0, 100) < (CommonHeader.NormalMonEquipDropPer * CommonHeader.EquipmentBuffAcc) && DM.sBestWave >= CommonHeader.LockOpenStage[(int)DefineEnum.LockOpenType.Equipment])
                            {
                                DM.CreateEqiup(transform.position, false);
                            }
                        }
                        else if (UnityEngine.Random.Range(0, 100) < CommonHeader.NormalMonEquipDropPer && DM.sBestWave >= CommonHeader.LockOpenStage[(int)DefineEnum.LockOpenType.Equipment])
                        {
                            DM.CreateEqiup(transform.position, false);
                        }

                        // The int Range excludes its maximum: min 10 and max 20 drops 10–19, and
                        // equal bounds drop the minimum.
                        var dropGold = UnityEngine.Random.Range((int)Stat.mDropGold.Min, (int)Stat.mDropGold.Max);
                        DM.CreateCoin(transform.position, dropGold);

                        // Each ticket type drops at most once per its cooldown, measured from the
                        // last grant with HDTime.Time, and only past its wave limit; the data file
                        // is saved right after.
                        if ((HDTime.Time - DM.mLastGetBossTicketTime).TotalSeconds > CommonHeader.BossTicketCreateTime &&
                            DM.sBestWave >= CommonHeader.BossDungeonLimitWave)
                        {
                            DM.mLastGetBossTicketTime = HDTime.Time;
                            DM.CreateTicket(transform.position, 1, DefineEnum.GameMode.Boss);
                            DM.SaveDataFile();
                        }

                        if ((HDTime.Time - DM.mLastGetInfiniteTicketTime).TotalSeconds > CommonHeader.InfiniteTicketCreateTime &&
                            DM.sBestWave >= CommonHeader.InfiniteDungeonLimitWave)
                        {
                            DM.mLastGetInfiniteTicketTime = HDTime.Time;
                            DM.CreateTicket(transform.position, 1, DefineEnum.GameMode.Infinite);
                            DM.SaveDataFile();
                        }
                    }
                    break;
                case DefineEnum.GameMode.Boss:
                    break;
                case DefineEnum.GameMode.Gold:
                    {
                        var dropGold = UnityEngine.Random.Range((int)Stat.mDropGold.Min, (int)Stat.mDropGold.Max);
                        DM.CreateCoin(transform.position, (int)(dropGold * CommonHeader.GoldStageAcc));
                    }
                    break;
                case DefineEnum.GameMode.Infinite:
                    {
                        // Both ends of the black gold range shift up by step ×
                        // InfiniteBlackGoldAcc, and the score grants 10 plus step ×
                        // InfiniteScoreAcc.
                        int DropBlackGold = UnityEngine.Random.Range(CommonHeader.InfiniteBlackGoldMinMax[0] + (DM.m_nInfiniteModeStep * CommonHeader.InfiniteBlackGoldAcc),
                                                                   CommonHeader.InfiniteBlackGoldMinMax[1] + (DM.m_nInfiniteModeStep * CommonHeader.InfiniteBlackGoldAcc));
                        DM.CreateBlackCoin(transform.position, DropBlackGold);
                        DM.AddIDScore(10 + (DM.m_nInfiniteModeStep * CommonHeader.InfiniteScoreAcc));
                    }
                    break;
            }


            // Set before GameClearCheck so this monster already counts as dead when the check
            // runs.
            isDead = true;
            DataManager.instance.GameClearCheck();
        }
        else
        {
            Stat.CharacterState = DefineEnum.CharacterState.MOVE;
            mFlyTime = 0f;
            Monstertransform.localPosition = new Vector3(backupPosition.x, 0, backupPosition.z);
        }
    }
    #endregion

    /// <summary>
    /// Runs every frame. While the trailing bar is at or above the target ratio, it shrinks by
    /// HpDecreasingSpeed per real second, so it stops just below the target. A step that would pass
    /// 0 sets the scale to zero and clears the flag.
    /// </summary>
    void HpEffectUpdate()
    {
        if (fHPDecreasingGapPercent <= BackupForegroundHpBar.transform.localScale.x)
        {
            if (BackupForegroundHpBar.transform.localScale.x - Time.deltaTime * CommonHeader.HpDecreasingSpeed <= 0)
            {
                BackupForegroundHpBar.transform.localScale = Vector3.zero;
                bHpDecreasingFlag = false;
            }

            BackupForegroundHpBar.transform.localScale = new Vector2(BackupForegroundHpBar.transform.localScale.x - Time.deltaTime * CommonHeader.HpDecreasingSpeed, BackupForegroundHpBar.transform.localScale.y);
        }
    }


    public GameObject FireEffect;
    float mFireTime = 0;
    int mFireSecDamage = 0;
    float mFireBackupTime = 0;
    /// <summary>
    /// Total burn damage that Update spreads over mFireBombRemainTime.
    /// </summary>
    long mFireFixDamage = 0;

    /// <summary>
    /// Restarts the burn. The fixed damage is hero attack × skill ability / 100, so 1000 × 200
    /// gives 2000. BombDamage deals it once at once, on top of the burn ticks that spread the same
    /// amount over time.
    /// </summary>
    public void FireAttack()
    {
        isFireFlag = true;
        mFireTime = 0;
        FireEffect.SetActive(true);
        mFireBackupTime = 0;
        mFireSecDamage = 0;
        // Skill rows are zero-based, so level n reads row n − 1.
        mFireFixDamage = (long)(DM.mHeroObject.Stat.sAtt.Value * DM.mSkillUpdateData.GetData(DefineEnum.SkillType.FireBomb, DM.vSkillInfo[DefineEnum.SkillType.FireBomb].sNowLevel.Value - 1).nSkillAbility * 0.01f);

        BombDamage(mFireFixDamage);
    }

    /// <summary>
    /// Freeze is rolled before the damage, for non-bosses only. BombDamage ignores the freeze, but
    /// later hero hits then empty the frozen monster's HP.
    /// </summary>
    public void IceAttack()
    {
        var SkillDamage = (long)(DM.mHeroObject.Stat.sAtt.Value * DM.mSkillUpdateData.GetData(DefineEnum.SkillType.FreezeBomb, DM.vSkillInfo[DefineEnum.SkillType.FreezeBomb].sNowLevel.Value - 1).nSkillAbility * 0.01f);

        if (UnityEngine.Random.Range(0, 100) < CommonHeader.mFreezePercent && bBossMonsterFlag == false)
        {
            Freeze();
        }

        BombDamage(SkillDamage);
    }

    #region AttackProcess
    HeroObject mHero;
    long mAttackDamage = 0;

    /// <summary>
    /// Recomputed in Start and SetUpStat as 10 × field size and added to the ground speed in every
    /// scroll step.
    /// </summary>
    float FixedTickMoveX;

    /// <summary>
    /// Applies the hero's blow as the wind-up ends. Dash knockback is 900–1200 × field size and
    /// dash damage is scaled by DashAttackAcc. All normal animation indices share the 1200–1300
    /// range. A remaining Vomiting skill spawns a blood missile even on a miss.
    /// </summary>
    void RealAttackProcess()
    {
        if (NowDashFlag)   // Dash를 이용한 공격
        {
            backupPosition = Monstertransform.localPosition;
            mFlyTime = 0f;
            NuckbackRand = UnityEngine.Random.Range((int)(900 * Util.instance.getFieldSize()), (int)(1200 * Util.instance.getFieldSize()));
            mAttackDamage = (long)(DM.GetDamage(this) * CommonHeader.DashAttackAcc);
            isMiss = IsMiss();

            if (DM.vSkillInfo[DefineEnum.SkillType.Vomiting].eState == DefineEnum.SkillState.Remaining)
            {
                DM.CreateBloodMissile(Monstertransform.position);
            }

            if (isMiss == false)
            {
                DamageMonster(mAttackDamage, DM.mHeroIsCritical);
            }
        }
        else // Dash가 아닌 공격
        {
            backupPosition = Monstertransform.localPosition;
            mFlyTime = 0f;

            switch (heroAnimationIndex)
            {
                case 0:
                    NuckbackRand = UnityEngine.Random.Range((int)(1200 * Util.instance.getFieldSize()), (int)(1300 * Util.instance.getFieldSize()));
                    break;
                case 1:
                    NuckbackRand = UnityEngine.Random.Range((int)(1200 * Util.instance.getFieldSize()), (int)(1300 * Util.instance.getFieldSize()));
                    break;
                case 2:
                    NuckbackRand = UnityEngine.Random.Range((int)(1200 * Util.instance.getFieldSize()), (int)(1300 * Util.instance.getFieldSize()));
                    break;
                case 3:
                    NuckbackRand = UnityEngine.Random.Range((int)(1200 * Util.instance.getFieldSize()), (int)(1300 * Util.instance.getFieldSize()));
                    break;
                case 4:
                    NuckbackRand = UnityEngine.Random.Range((int)(1200 * Util.instance.getFieldSize()), (int)(1300 * Util.instance.getFieldSize()));
                    break;
                default:
                    NuckbackRand = UnityEngine.Random.Range((int)(1200 * Util.instance.getFieldSize()), (int)(1300 * Util.instance.getFieldSize()));
                    break;
            }

            mAttackDamage = DM.GetDamage(this);
            isMiss = IsMiss();

            if (DM.vSkillInfo[DefineEnum.SkillType.Vomiting].eState == DefineEnum.SkillState.Remaining)
            {
                DM.CreateBloodMissile(Monstertransform.position);
            }

            if (isMiss == false)
            {
                // 신규 능력치 : 추가 공격, Default R
                if (UnityEngine.Random.Range(0, 100) < DM.GetStatLongValue(DefineEnum.HeroStatType.DoubleAtt))
                {
                    DamageMonster(mAttackDamage, DM.mHeroIsCritical);
                    DamageMonster(mAttackDamage, DM.mHeroIsCritical);
                }
                else
                {
                    DamageMonster(mAttackDamage, DM.mHeroIsCritical);
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Set in RealAttackProcess and read in FlyReady to skip the bar refresh on a miss.
    /// </summary>
    bool isMiss;
    /// <summary>
    /// Hero animation index from Attack (−1 for dash); selects wind-up time and arc shape.
    /// </summary>
    int heroAnimationIndex = 0;
    bool NowDashFlag = false;

    public UILabel HpLabel;
    public UILabel AttLabel;

    /// <summary>
    /// Battery save mode hides the body, HP bar, HP label and attribute icon; the shake and tint
    /// effects are skipped in that mode too.
    /// </summary>
    public void SaveModeOnOff()
    {
        RealMonsterObject.SetActive(!DM.mBatterySaveModeFlag);
        BackgroundHpBar.SetActive(!DM.mBatterySaveModeFlag);
        HpLabel.gameObject.SetActive(!DM.mBatterySaveModeFlag);
        AttributeSprite.gameObject.SetActive(!DM.mBatterySaveModeFlag);
    }

    bool isDead = false;
    float mAttackProcessWaitTime = 0;
    bool mAttackProcessFlag = false;
    public UISprite AttributeSprite;
    /// <summary>
    /// Scaled frame time from NormalMonsterProcess, shared with the burn timer.
    /// </summary>
    float CommonDeltaTime = 0;

    /// <summary>
    /// This frame's leftward scroll distance.
    /// </summary>
    float X;
    /// <summary>
    /// Start point of the knockback arc; its x is advanced each Flying frame, and DeadProcess
    /// reuses it when the monster survives.
    /// </summary>
    Vector3 backupPosition = new Vector3();
    /// <summary>
    /// Knockback speed in units per scaled second, rolled in RealAttackProcess.
    /// </summary>
    float NuckbackRand = 0;
}
