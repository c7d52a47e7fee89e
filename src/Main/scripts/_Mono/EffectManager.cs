/*
 * Creates, places and retires the game's visual effects: floating damage and status text, particle
 * bursts, skill and monster effects, item pickup icons and UI button flourishes. EffectInitialize
 * loads every prefab template from Resources, finds the two scene parents, creates the effect
 * dictionaries and then builds the reusable pools. It must run before any playing method is
 * called. Most effects are instantiated per call and destroyed by a timed coroutine. The frequent
 * damage and miss numbers and some particles come from fixed-size pools that are handed out round
 * robin and only deactivated when done. Every public playing method except PlayEffects returns
 * early, showing nothing, while DataManager's battery save flag is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DefineStruct;
using DefineEnum;


/// <summary>
/// A MonoBehaviour, so that the timed removal and follow routines can run as coroutines on it. If
/// this GameObject is deactivated or destroyed, its running coroutines stop, and any effect still
/// waiting on one is then neither destroyed nor deactivated.
/// </summary>
public class EffectManager : MonoBehaviour
{
    /// <summary>
    /// Backing field for the lazy singleton. It is filled on the first access to instance, not in
    /// Awake.
    /// </summary>
    static private EffectManager _instance;
    /// <summary>
    /// Returns the scene's EffectManager. The scene is searched only while the field is null, and a
    /// new object named EffectManager is created if none is found. A component created this way has
    /// no templates or pools until EffectInitialize is called on it.
    /// </summary>
    static public EffectManager instance
    {
        get
        {
            if (_instance == null)
            {
                // FindObjectOfType only returns active objects, so a manager sitting on an
                // inactive object is not found and a second one is created below.
                _instance = FindObjectOfType<EffectManager>();
                if (_instance == null)
                {
                    // The created object lives in the current scene like any other, so it is
                    // destroyed on scene load unless code elsewhere keeps it. The next access then
                    // finds or creates another one.
                    GameObject c = new GameObject("EffectManager");
                    _instance = c.AddComponent<EffectManager>();
                }
            }
            return _instance;
        }
    }
    /// <summary>
    /// Prefab templates filled by EffectInitialize. Each serves only as a source for Instantiate
    /// and is never shown itself.
    /// </summary>
    GameObject GameDamageTextObject;
    GameObject BonusMissileDamageTextObject;
    GameObject HeroDamageTextObject;
    GameObject HeroCriticalTextObject;
    GameObject HeroDoubleAttackEffect;
    GameObject HeroDashTextObject;
    GameObject HeroCrashTextObject;
    GameObject HeroMissEffect;
    GameObject MonsterMissEffect;// 몬스터 회피시 나타나는 Miss이펙트
    GameObject FairyCriticalHudEffect;

    GameObject GameCriticalParticle;// 회복,크리티컬 등의 오브젝트.
    GameObject GameHeroDust;// 달리기시 나타나는 먼지
    /// <summary>
    /// Scene objects found by name in EffectInitialize. Text and UI-style effects are parented
    /// under DamageEffectPanel and particles under CriticalEffectParent, so a local position means
    /// something different under each.
    /// </summary>
    GameObject DamageEffectPanel;
    GameObject CriticalEffectParent;

    GameObject TreeMissileEffect;
    GameObject CactusMissileEffect;
    GameObject SuccubusMissileEffect;

    UICamera cameras;

    //Skill
    GameObject SkillSuperAttack;
    GameObject SkillAttackSpeed;
    GameObject SkillDefenceUp;
    GameObject SkillCriticalUp;
    GameObject SkillCriticalPercentUp;
    GameObject SkillAreaOfEffectAttack;
    GameObject SkillAreaOfEffectFreeze;
    GameObject SkillAngryFairy;
    GameObject SkillGoldGetUp;
    GameObject HeroRevival;
    GameObject MonsterSkillHealEffect;

    GameObject PosionEffect;
    GameObject MonsterShield;
    GameObject MonsterRevival;
    GameObject MonsterSuperAttack;
    GameObject MonstesrSuicideBombing;

    GameObject CharacterUpgradeEffect;
    GameObject SkillUseButtonEffect;
    GameObject EquipmentUpgrade;
    GameObject PotionHeroEffect;
    GameObject PotionButtonEffect;
    GameObject SkillUseComment;
    GameObject MonsterInvinchibleEffect;

    GameObject MonsterCriticalEffect;
    GameObject CriticalParticle;
    GameObject SkillUseStartEffect;
    GameObject FreezeEffect;
    GameObject ItemGetEffect;
    GameObject KeyPressEffect;
    GameObject LevelUpEffect;
    GameObject LevelUpEffect2;
    GameObject GameClearEffect;

    /// <summary>
    /// Order matters here. EffectPoolCreate instantiates from the templates, parents pool objects
    /// under DamageEffectPanel and CriticalEffectParent, and fills the two dictionaries, so all of
    /// these must be set before it runs. Resources.Load returns null for a missing path, and the as
    /// cast also turns a wrong asset type into null. A bad path therefore only shows up later, when
    /// that template is first instantiated.
    /// </summary>
    public void EffectInitialize()
    {
        GameDamageTextObject = Resources.Load("Prefab/Effect/HudEffect") as GameObject;
        BonusMissileDamageTextObject = Resources.Load("Prefab/Effect/BonusMissileHudEffect") as GameObject;
        HeroDamageTextObject = Resources.Load("Prefab/Effect/HeroHudEffect") as GameObject;
        HeroCriticalTextObject = Resources.Load("Prefab/Effect/HeroCriticalEffect") as GameObject;
        HeroDoubleAttackEffect = Resources.Load("Prefab/Effect/HeroDoubleAttackEffect") as GameObject;
        HeroDashTextObject = Resources.Load("Prefab/Effect/HeroDashEffect") as GameObject;
        HeroCrashTextObject = Resources.Load("Prefab/Effect/HeroCrashEffect") as GameObject;
        HeroMissEffect = Resources.Load("Prefab/Effect/HeroMissEffect") as GameObject;
        MonsterMissEffect = Resources.Load("Prefab/Effect/MonsterMissEffect") as GameObject;
        MonsterCriticalEffect = Resources.Load("Prefab/Effect/MonsterCriticalEffect") as GameObject;
        GameCriticalParticle = Resources.Load("Prefab/Effect/CriticalEffectParticle") as GameObject;
        GameHeroDust = Resources.Load("Prefab/Effect/RunDust") as GameObject;

        // GameObject.Find only searches active objects. If either object is missing or inactive at
        // this moment, the field stays null and the first effect parented to it throws.
        DamageEffectPanel = GameObject.Find("DamageEffectPanel");
        CriticalEffectParent = GameObject.Find("ParticleParent");

        TreeMissileEffect = Resources.Load("Prefab/Effect/MissileEffect/TreeMissileEffect") as GameObject;
        CactusMissileEffect = Resources.Load("Prefab/Effect/MissileEffect/CactusMissileEffect") as GameObject;
        SuccubusMissileEffect = Resources.Load("Prefab/Effect/MissileEffect/SuccubusMissileEffect") as GameObject;

        SkillSuperAttack = Resources.Load("Prefab/Effect/SkillEffect/SuperAttack") as GameObject;
        SkillAttackSpeed = Resources.Load("Prefab/Effect/SkillEffect/AttackSpeed") as GameObject;
        SkillDefenceUp = Resources.Load("Prefab/Effect/SkillEffect/DefenceUp") as GameObject;
        SkillCriticalUp = Resources.Load("Prefab/Effect/SkillEffect/CriticalUp") as GameObject;
        SkillCriticalPercentUp = Resources.Load("Prefab/Effect/SkillEffect/CriticalPercentUp") as GameObject;
        SkillAreaOfEffectAttack = Resources.Load("Prefab/Effect/SkillEffect/AreaOfEffectAttack") as GameObject;
        SkillAngryFairy = Resources.Load("Prefab/Effect/SkillEffect/AngryFairy") as GameObject;
        SkillGoldGetUp = Resources.Load("Prefab/Effect/SkillEffect/GoldGetUp") as GameObject;
        HeroRevival = Resources.Load("Prefab/Effect/HeroRevival") as GameObject;

        MonsterSkillHealEffect = Resources.Load("Prefab/Effect/MonsterHealEffect") as GameObject;
        PosionEffect = Resources.Load("Prefab/Effect/PoisonEffect") as GameObject;
        MonsterShield = Resources.Load("Prefab/Effect/MonsterShield") as GameObject;
        MonsterRevival = Resources.Load("Prefab/Effect/MonsterRevival") as GameObject;
        MonsterSuperAttack = Resources.Load("Prefab/Effect/MonsterSuperAttack") as GameObject;
        MonstesrSuicideBombing = Resources.Load("Prefab/Effect/MonstesrSuicideBombing") as GameObject;

        CharacterUpgradeEffect = Resources.Load("Prefab/Effect/CharacterUpgradeEffect") as GameObject;
        SkillUseButtonEffect = Resources.Load("Prefab/Effect/SkillUseButtonEffect") as GameObject;
        EquipmentUpgrade = Resources.Load("Prefab/Effect/EquipmentUpgrade") as GameObject;
        PotionHeroEffect = Resources.Load("Prefab/Effect/PotionHeroEffect") as GameObject;
        PotionButtonEffect = Resources.Load("Prefab/Effect/PotionButtonEffect") as GameObject;

        MonsterInvinchibleEffect = Resources.Load("Prefab/Effect/MonsterInvinchibleEffect") as GameObject;

        FairyCriticalHudEffect = Resources.Load("Prefab/Effect/FairyCriticalHudEffect") as GameObject;

        CriticalParticle = Resources.Load("Prefab/Effect/CriticalParticle") as GameObject;

        SkillUseStartEffect = Resources.Load("Prefab/Effect/SkillUseStartEffect") as GameObject;

        FreezeEffect = Resources.Load("Prefab/Effect/FreezeEffect") as GameObject;

        ItemGetEffect = Resources.Load("Prefab/Effect/ItemGetEffect") as GameObject;
        KeyPressEffect = Resources.Load("Prefab/Effect/KeyPress") as GameObject;
        LevelUpEffect = Resources.Load("Prefab/Effect/LevelUpEffect") as GameObject;
        LevelUpEffect2 = Resources.Load("Prefab/Effect/HeroLevelUp") as GameObject;
        GameClearEffect = Resources.Load("Prefab/Effect/WaveClearEffect") as GameObject;

        // Created here rather than in EffectPoolCreate, which only clears and fills them. Calling
        // EffectPoolCreate on its own before this line has run would throw on the null
        // dictionaries.
        vUniqueSkillEffectStorage = new Dictionary<UniqueSkillType, HDStorageObject<ParticleSystem>>();
        vEffectStorage = new Dictionary<EffectType, HDStorageObject<ParticleEffectObject>>();

        // Must come last, since the pools read the templates, both scene parents and both
        // dictionaries set above.
        EffectPoolCreate();
    }

    /// <summary>
    /// Round-robin pool of hero damage numbers. The list, its size constant and its cursor are used
    /// together only in GetHeroDamageEffectObject.
    /// </summary>
    List<GameObject> vHeroDamageEffectList;
    /// <summary>
    /// At most 30 hero damage numbers exist. Each stays active for 0.5 seconds, so a 31st request
    /// inside that window takes over a number that is still showing.
    /// </summary>
    const int MAX_HERO_DAMAGE_EFFECT = 30;
    /// <summary>
    /// Holds the index handed out last, not the next one, because the getter advances it before
    /// reading.
    /// </summary>
    int nHeroDamageEffectIndex = 0;

    List<GameObject> vHeroMissEffectList;
    const int MAX_HERO_MISS_EFFECT = 10;
    int nHeroMissEffectIndex = 0;

    /// <summary>
    /// Monster damage text pool of 5, with its cursor. The two arrays below hold 30 bonus missile
    /// texts and 30 fairy damage texts. All three follow the same advance-then-read rule as the
    /// list pools.
    /// </summary>
    GameObject[] vHudEffect;
    int nHeroHudEffectIndex = 0;
    GameObject[] vBonusMissileHudEffect;
    int nBonusMissileHudEffectIndex = 0;
    GameObject[] vBonusPlusMHEffect;
    int nBonusPlusMHEffectIndex = 0;

    /// <summary>
    /// Particle pool for the bonus missile hit. It is filled in EffectPoolCreate and read only by
    /// the BonusMissileEffect case of PlayEffect.
    /// </summary>
    HDStorageObject<ParticleSystem> vBonusMissileEffect;
    /// <summary>
    /// Public, so code elsewhere can take objects from the same pools that PlayEffect and Play use.
    /// The keys present are exactly those added in EffectPoolCreate.
    /// </summary>
    public Dictionary<UniqueSkillType, HDStorageObject<ParticleSystem>> vUniqueSkillEffectStorage;
    public Dictionary<EffectType, HDStorageObject<ParticleEffectObject>> vEffectStorage;

    /// <summary>
    /// Builds every pool in one pass. Plain GameObject pools are instantiated from the loaded
    /// templates, parented under DamageEffectPanel and deactivated, so they stay invisible until
    /// handed out. HDStorageObject pools are created from a prefab path, a parent and a requested
    /// count. Dictionary.Add throws on a duplicate key, so each dictionary is cleared before its
    /// entries are added.
    /// </summary>
    void EffectPoolCreate()
    {
        vHeroDamageEffectList = new List<GameObject>();
        vHeroDamageEffectList.Clear();
        nHeroDamageEffectIndex = 0;
        for (int i = 0; i < MAX_HERO_DAMAGE_EFFECT; i++)
        {
            // The spawn point is only temporary. Assigning transform.parent keeps the world
            // transform, and the real local position and scale are set each time HudEffect hands
            // the object out.
            GameObject eObject = (GameObject)Instantiate(HeroDamageTextObject, new Vector3(0, 0, 10), Quaternion.identity);
            eObject.transform.parent = DamageEffectPanel.transform;
            // Starts hidden. HudEffect activates it when it is handed out, and ReuseDamageText
            // deactivates it again.
            eObject.SetActive(false);
            vHeroDamageEffectList.Add(eObject);
        }

        vHeroMissEffectList = new List<GameObject>();
        vHeroMissEffectList.Clear();
        nHeroMissEffectIndex = 0;
        for (int i = 0; i < MAX_HERO_MISS_EFFECT; i++)
        {
            GameObject eObject = (GameObject)Instantiate(HeroMissEffect, new Vector3(0, 0, 10), Quaternion.identity);
            eObject.transform.parent = DamageEffectPanel.transform;
            eObject.SetActive(false);
            vHeroMissEffectList.Add(eObject);
        }

        // Only 5 monster damage numbers exist, and each stays active 0.6 seconds. A sixth number
        // inside that time reuses the oldest one while it is still visible, which is why HudEffect
        // rewinds its tweens before replaying them.
        vHudEffect = new GameObject[5];
        nHeroHudEffectIndex = 0;
        for (int i = 0; i < vHudEffect.Length; i++)
        {
            vHudEffect[i] = (GameObject)Instantiate(GameDamageTextObject, new Vector3(0, 0, 10), Quaternion.identity);
            vHudEffect[i].transform.parent = DamageEffectPanel.transform;
            vHudEffect[i].SetActive(false);
        }
        vBonusMissileHudEffect = new GameObject[30];
        nBonusMissileHudEffectIndex = 0;
        for (int i = 0; i < vBonusMissileHudEffect.Length; i++)
        {
            vBonusMissileHudEffect[i] = (GameObject)Instantiate(BonusMissileDamageTextObject, new Vector3(0, 0, 10), Quaternion.identity);
            vBonusMissileHudEffect[i].transform.parent = DamageEffectPanel.transform;
            vBonusMissileHudEffect[i].SetActive(false);
        }

        // This pool is also instantiated from the plain damage text template. Only its timing
        // differs, and that is set on each use by the MonsterFairyDamageText case of HudEffect.
        vBonusPlusMHEffect = new GameObject[30];
        nBonusPlusMHEffectIndex = 0;
        for (int i = 0; i < vBonusPlusMHEffect.Length; i++)
        {
            vBonusPlusMHEffect[i] = (GameObject)Instantiate(GameDamageTextObject, new Vector3(0, 0, 10), Quaternion.identity);
            vBonusPlusMHEffect[i].transform.parent = DamageEffectPanel.transform;
            vBonusPlusMHEffect[i].SetActive(false);
        }

        // Thirty bonus missile particle systems under CriticalEffectParent, loaded by path rather
        // than from a template field.
        vBonusMissileEffect = new HDStorageObject<ParticleSystem>();
        vBonusMissileEffect.Initialize("Prefab/Effect/BonusMissileEffect", CriticalEffectParent.transform, 30);

        // FireBall is the only unique-skill pool. The FireballEffect case of PlayEffect indexes
        // this key directly.
        vUniqueSkillEffectStorage.Clear();
        {
            HDStorageObject<ParticleSystem> o = new HDStorageObject<ParticleSystem>();
            o.Initialize("Prefab/Effect/FireBallEffect", CriticalEffectParent.transform, 5);
            if (o != null)
            {
                vUniqueSkillEffectStorage.Add(UniqueSkillType.FireBall, o);
            }
        }

        // Every pool below uses the same container prefab, ParticleEffectObject, under the game's
        // particle parent. Each container is then initialized with its own effect path. Play looks
        // these pools up by EffectType, so a type not added here makes Play throw
        // KeyNotFoundException.
        vEffectStorage.Clear();
        {
            HDStorageObject<ParticleEffectObject> o = new HDStorageObject<ParticleEffectObject>();
            // DataManager.instance.GM must already be set up when EffectInitialize runs, because
            // its particle parent is read here and in each block below.
            o.Initialize("Prefab/Object/ParticleEffectObject",
                DataManager.instance.GM.mParticleParent, 5);
            // Loops to o.size, not the literal count, so every container the pool actually holds
            // gets its effect loaded.
            for (int i = 0; i < o.size; i++)
            {
                o.GetStorageObject(i).Initialize(
                    "Prefab/Effect/NewEffect/FairySuperEffect");
            }
            // Registered under FairySuperEffect. StatUpEffect, in the next block, loads the
            // character upgrade effect into the same kind of container.
            vEffectStorage.Add(EffectType.FairySuperEffect, o);
        }

        {
            HDStorageObject<ParticleEffectObject> o = new HDStorageObject<ParticleEffectObject>();
            o.Initialize("Prefab/Object/ParticleEffectObject",
                DataManager.instance.GM.mParticleParent, 5);
            for (int i = 0; i < o.size; i++)
            {
                o.GetStorageObject(i).Initialize(
                    "Prefab/Effect/NewEffect/CharacterUpgradeEffect");
            }
            vEffectStorage.Add(EffectType.StatUpEffect, o);
        }

        {
            // The bomb and ice bomb pools are requested with 3 containers each. Play gives the ice
            // bomb a fixed tilt and plays the plain bomb unrotated.
            HDStorageObject<ParticleEffectObject> o = new HDStorageObject<ParticleEffectObject>();
	        o.Initialize("Prefab/Object/ParticleEffectObject",
		        DataManager.instance.GM.mParticleParent, 3);
	        for(int i = 0; i < o.size; i++)
	        {
		        o.GetStorageObject(i).Initialize(
			        "Prefab/Effect/NewEffect/BombEffect");
	        }
            vEffectStorage.Add(EffectType.BombEffect, o);
        }

        {
            HDStorageObject<ParticleEffectObject> o = new HDStorageObject<ParticleEffectObject>();
            o.Initialize( "Prefab/Object/ParticleEffectObject",
                DataManager.instance.GM.mParticleParent, 3 );
            for( int i = 0; i < o.size; i++ )
            {
                o.GetStorageObject( i ).Initialize( 
                    "Prefab/Effect/NewEffect/IceBombEffect" );
            }
            vEffectStorage.Add( EffectType.IceBombEffect, o );
        }

		{
			HDStorageObject<ParticleEffectObject> o = new HDStorageObject<ParticleEffectObject>();
			// The third argument is the requested count for this effect's pool. It is 11 here, and
			// 3 or 5 for most of the other blocks.
			o.Initialize("Prefab/Object/ParticleEffectObject",
				DataManager.instance.GM.mParticleParent, 11);
			for(int i = 0; i < o.size; i++)
			{
				o.GetStorageObject(i).Initialize(
					"Prefab/Effect/NewEffect/HeroOpenEffect");
			}
			vEffectStorage.Add(EffectType.HeroOpenEffect, o);
		}

		{
			HDStorageObject<ParticleEffectObject> o = new HDStorageObject<ParticleEffectObject>();
			o.Initialize("Prefab/Object/ParticleEffectObject",
				DataManager.instance.GM.mParticleParent, 3);
			for(int i = 0; i < o.size; i++)
			{
				o.GetStorageObject(i).Initialize(
					"Prefab/Effect/NewEffect/DashEffect");
			}
			vEffectStorage.Add(EffectType.DashEffect, o);
		}

		{
			// Four sword slash pools are built one after another. Play treats all four alike and
			// gives each play a random yaw.
			HDStorageObject<ParticleEffectObject> o = new HDStorageObject<ParticleEffectObject>();
			o.Initialize("Prefab/Object/ParticleEffectObject",
				DataManager.instance.GM.mParticleParent, 5);
			for(int i = 0; i < o.size; i++)
			{
				o.GetStorageObject(i).Initialize(
					"Prefab/Effect/NewEffect/SwordSlash1");
			}
			vEffectStorage.Add(EffectType.SwordSlash1, o);
		}

		{
			HDStorageObject<ParticleEffectObject> o = new HDStorageObject<ParticleEffectObject>();
			o.Initialize("Prefab/Object/ParticleEffectObject",
				DataManager.instance.GM.mParticleParent, 5);
			for(int i = 0; i < o.size; i++)
			{
				o.GetStorageObject(i).Initialize(
					"Prefab/Effect/NewEffect/SwordSlash2");
			}
			vEffectStorage.Add(EffectType.SwordSlash2, o);
		}

		{
			HDStorageObject<ParticleEffectObject> o = new HDStorageObject<ParticleEffectObject>();
			o.Initialize("Prefab/Object/ParticleEffectObject",
				DataManager.instance.GM.mParticleParent, 53);
			for(int i = 0; i < o.size; i++)
			{
				o.GetStorageObject(i).Initialize(
					"Prefab/Effect/NewEffect/SwordSlash3");
			}
			vEffectStorage.Add(EffectType.SwordSlash3, o);
		}

		{
			HDStorageObject<ParticleEffectObject> o = new HDStorageObject<ParticleEffectObject>();
			o.Initialize("Prefab/Object/ParticleEffectObject",
				DataManager.instance.GM.mParticleParent, 5);
			for(int i = 0; i < o.size; i++)
			{
				o.GetStorageObject(i).Initialize(
					"Prefab/Effect/NewEffect/SwordSlash4");
			}
			vEffectStorage.Add(EffectType.SwordSlash4, o);
		}

		{
			HDStorageObject<ParticleEffectObject> o = new HDStorageObject<ParticleEffectObject>();
			o.Initialize("Prefab/Object/ParticleEffectObject",
				DataManager.instance.GM.mParticleParent, 3);
			for(int i = 0; i < o.size; i++)
			{
				o.GetStorageObject(i).Initialize(
					"Prefab/Effect/NewEffect/HealEffect");
			}
			vEffectStorage.Add(EffectType.HealEffect, o);
		}

		{
			HDStorageObject<ParticleEffectObject> o = new HDStorageObject<ParticleEffectObject>();
			o.Initialize("Prefab/Object/ParticleEffectObject",
				DataManager.instance.GM.mParticleParent, 3);
			for (int i = 0; i < o.size; i++)
			{
				o.GetStorageObject(i).Initialize(
					"Prefab/Effect/NewEffect/SkillAttackUp");
			}
			vEffectStorage.Add(EffectType.SkillAttackUp, o);
		}

		{
			HDStorageObject<ParticleEffectObject> o = new HDStorageObject<ParticleEffectObject>();
			o.Initialize("Prefab/Object/ParticleEffectObject",
				DataManager.instance.GM.mParticleParent, 3);
			for (int i = 0; i < o.size; i++)
			{
				o.GetStorageObject(i).Initialize(
					"Prefab/Effect/NewEffect/CriticalEffect");
			}
			vEffectStorage.Add(EffectType.CriticalEffect, o);
		}
    }

    /// <summary>
    /// Advances the cursor, wraps it at MAX_HERO_DAMAGE_EFFECT, then returns that element. Starting
    /// from 0, calls return elements 1, 2 … 29, then 0, then 1 again, so element 0 is first used on
    /// the thirtieth call. An element still active from an earlier call is handed out again as it
    /// is.
    /// </summary>
    GameObject GetHeroDamageEffectObject()
    {
        nHeroDamageEffectIndex++;
        if (nHeroDamageEffectIndex == MAX_HERO_DAMAGE_EFFECT)
        {
            nHeroDamageEffectIndex = 0;
        }
        return vHeroDamageEffectList[nHeroDamageEffectIndex];
    }

    /// <summary>
    /// The same advance-then-read cycle over the 10 miss effects: 1 … 9, then 0.
    /// </summary>
    GameObject GetHeroMissEffectObject()
    {
        nHeroMissEffectIndex++;
        if (nHeroMissEffectIndex == MAX_HERO_MISS_EFFECT)
        {
            nHeroMissEffectIndex = 0;
        }
        return vHeroMissEffectList[nHeroMissEffectIndex];
    }

    /// <summary>
    /// Wraps at the literal 5, which has to match the length of vHudEffect set in EffectPoolCreate.
    /// With 5 the cycle runs 1, 2, 3, 4, 0.
    /// </summary>
    GameObject GetHeroHudEffectObject()
    {
        nHeroHudEffectIndex++;
        if (nHeroHudEffectIndex == 5)
        {
            nHeroHudEffectIndex = 0;
        }
        return vHudEffect[nHeroHudEffectIndex];
    }
    /// <summary>
    /// Wraps at 30 to match the length of vBonusMissileHudEffect. Changing that array's size
    /// requires this literal to change with it.
    /// </summary>
    GameObject GetBonusMissileHudEffectObject()
    {
        nBonusMissileHudEffectIndex++;
        if (nBonusMissileHudEffectIndex == 30)
        {
            nBonusMissileHudEffectIndex = 0;
        }
        return vBonusMissileHudEffect[nBonusMissileHudEffectIndex];
    }
    /// <summary>
    /// Same cycle over the 30 fairy damage texts. The literal 30 has to follow the size of
    /// vBonusPlusMHEffect.
    /// </summary>
    GameObject GetBonusPlusMHEObject()
    {
        nBonusPlusMHEffectIndex++;
        if (nBonusPlusMHEffectIndex == 30)
        {
            nBonusPlusMHEffectIndex = 0;
        }
        return vBonusPlusMHEffect[nBonusPlusMHEffectIndex];
    }

    /* 스킬 이펙트 */
    public GameObject PlayEffects(EffectType type, Transform parent)
    {
        // Creates a freeze overlay sized to the monster under parent, which must carry a
        // MonsterObject. Scale is SpriteHeight divided by 180. For a SpriteHeight of 360 and
        // localScale.x of 1 the factor is 2, so the overlay sits 0.2 × 2 = 0.4 above the monster
        // at scale 0.3 × 2 = 0.6. The caller receives the object and owns it, because this method
        // starts no timer to remove it.
        GameObject FreezeEffectObject = (GameObject)Instantiate(FreezeEffect, new Vector3(0, 0, 10), Quaternion.identity);
        FreezeEffectObject.transform.parent = CriticalEffectParent.transform;
        float Scale = parent.gameObject.GetComponent<MonsterObject>().SpriteHeight / 180f;
        FreezeEffectObject.transform.localPosition = new Vector3(parent.localPosition.x, parent.localPosition.y + 0.2f * (parent.localScale.x * Scale), parent.localPosition.z);
        FreezeEffectObject.transform.localScale = new Vector3(0.3f * (parent.localScale.x * Scale), 0.3f * (parent.localScale.x * Scale), 1);

        return FreezeEffectObject;
    }
    /// <summary>
    /// Plays effects anchored to transforms. parent and Original are read differently per case.
    /// Several cases take x and y from Original's local position but z from parent's world
    /// position, so both transforms must be non-null for those cases.
    /// </summary>
    public void PlayEffect(EffectType type, Transform parent, Transform Original)
    {
        // With battery save mode on, nothing is created. Callers get no effect and no error.
        if( DataManager.instance.mBatterySaveModeFlag )
        {
            return;
        }
        switch (type)
        {
            case EffectType.DamageText:
                {
                    EffectInfo effectInfo = new EffectInfo();
                    effectInfo.EffectObject = (GameObject)Instantiate(GameDamageTextObject, new Vector3(0, 0, 10), Quaternion.identity);
                    effectInfo.EffectObject.transform.parent = DamageEffectPanel.transform;
                    effectInfo.EffectObject.transform.localPosition = new Vector3(0f, 0f, 10f);
                    effectInfo.EffectObject.transform.localScale = new Vector3(2f, 2f, 2f);
                    effectInfo.EffectAnimator = effectInfo.EffectObject.GetComponent<Animator>();
                    effectInfo.EffectObject.SetActive(true);
                    effectInfo.EffectAnimator.gameObject.SetActive(true);
                }
                break;
            case EffectType.HeroDamageText:
                {
                    EffectInfo effectInfo = new EffectInfo();
                    effectInfo.EffectObject = (GameObject)Instantiate(HeroDamageTextObject, new Vector3(0, 0, 10), Quaternion.identity);
                    effectInfo.EffectObject.transform.parent = DamageEffectPanel.transform;
                    effectInfo.EffectObject.transform.localPosition = new Vector3(0f, 0f, 10f);
                    effectInfo.EffectObject.transform.localScale = new Vector3(2f, 2f, 2f);
                    effectInfo.EffectAnimator = effectInfo.EffectObject.GetComponent<Animator>();
                    effectInfo.EffectObject.SetActive(true);
                    effectInfo.EffectAnimator.gameObject.SetActive(true);
                }
                break;

            // The dust uses parent's world position as a local position under
            // CriticalEffectParent, nudged 0.03 to the left. The rotation turns it to face the run
            // direction, and it is destroyed after 1 second.
            case EffectType.RunDust:
                {
                    GameObject CriticalParticleObject = (GameObject)Instantiate(GameHeroDust, new Vector3(0, 0, 10), Quaternion.identity);
                    CriticalParticleObject.transform.parent = CriticalEffectParent.transform;
                    Vector3 vPosition = new Vector3(parent.position.x - 0.03f, parent.position.y, parent.position.z);
                    CriticalParticleObject.transform.localPosition = vPosition;
                    CriticalParticleObject.transform.localScale = new Vector3(0.15f, 0.15f, 1);
                    CriticalParticleObject.transform.Rotate(new Vector3(0, -90, 180));
                    StartCoroutine(CriticalText(CriticalParticleObject, 1.0f));
                }
                break;
            // Example: Original at local (1.0, 0.5) puts the burst at (0.8, 0.6), with z taken
            // from parent's world position. It is destroyed after 0.5 seconds.
            case EffectType.SuccubusMissileEffect:
                {
                    GameObject MissileEffect = (GameObject)Instantiate(SuccubusMissileEffect, new Vector3(0, 0, 10), Quaternion.identity);
                    MissileEffect.transform.parent = CriticalEffectParent.transform;
                    Vector3 vPosition = new Vector3(Original.localPosition.x - 0.2f, Original.localPosition.y + 0.1f, parent.position.z);
                    MissileEffect.transform.localPosition = vPosition;
                    MissileEffect.transform.localScale = new Vector3(.1f, 0.1f, 1);
                    StartCoroutine(CriticalText(MissileEffect, 0.5f));
                }
                break;

            // The buff skill effects share one pattern: 0.1 above Original at scale 0.1, with z
            // from parent. Super attack stays for 3 seconds. The attack speed, defence and
            // critical effects are shifted 0.001 to the right and stay for 2 seconds.
            case EffectType.SkillSuperAttack:
                {
                    GameObject SkillSuperAttackObject = (GameObject)Instantiate(SkillSuperAttack, new Vector3(0, 0, 10), Quaternion.identity);
                    SkillSuperAttackObject.transform.parent = CriticalEffectParent.transform;
                    SkillSuperAttackObject.transform.localPosition = new Vector3(Original.localPosition.x, Original.localPosition.y + 0.1f, parent.position.z);
                    SkillSuperAttackObject.transform.localScale = new Vector3(0.1f, 0.1f, 1);
                    StartCoroutine(CriticalText(SkillSuperAttackObject, 3.0f));
                }
                break;
            case EffectType.SkillAttackSpeed:
                {
                    GameObject SkillAttackSpeedObject = (GameObject)Instantiate(SkillAttackSpeed, new Vector3(0, 0, 10), Quaternion.identity);
                    SkillAttackSpeedObject.transform.parent = CriticalEffectParent.transform;
                    SkillAttackSpeedObject.transform.localPosition = new Vector3(Original.localPosition.x + 0.001f, Original.localPosition.y + 0.1f, parent.position.z);
                    SkillAttackSpeedObject.transform.localScale = new Vector3(0.1f, 0.1f, 1);
                    StartCoroutine(CriticalText(SkillAttackSpeedObject, 2.0f));
                }
                break;
            case EffectType.SkillDefenceUp:
                {
                    GameObject SkillDefenceUpObject = (GameObject)Instantiate(SkillDefenceUp, new Vector3(0, 0, 10), Quaternion.identity);
                    SkillDefenceUpObject.transform.parent = CriticalEffectParent.transform;
                    SkillDefenceUpObject.transform.localPosition = new Vector3(Original.localPosition.x + 0.001f, Original.localPosition.y + 0.1f, parent.position.z);
                    SkillDefenceUpObject.transform.localScale = new Vector3(0.1f, 0.1f, 1);
                    StartCoroutine(CriticalText(SkillDefenceUpObject, 2.0f));
                }
                break;
            case EffectType.SkillCriticalUp:
                {
                    GameObject SkillCriticalUpObject = (GameObject)Instantiate(SkillCriticalUp, new Vector3(0, 0, 10), Quaternion.identity);
                    SkillCriticalUpObject.transform.parent = CriticalEffectParent.transform;
                    SkillCriticalUpObject.transform.localPosition = new Vector3(Original.localPosition.x + 0.001f, Original.localPosition.y + 0.1f, parent.position.z);
                    SkillCriticalUpObject.transform.localScale = new Vector3(0.1f, 0.1f, 1);
                    StartCoroutine(CriticalText(SkillCriticalUpObject, 2.0f));
                }
                break;
            case EffectType.SkillCriticalPercentUp:
                {
                    GameObject SkillCriticalPercentUpObject = (GameObject)Instantiate(SkillCriticalPercentUp, new Vector3(0, 0, 10), Quaternion.identity);
                    SkillCriticalPercentUpObject.transform.parent = CriticalEffectParent.transform;
                    SkillCriticalPercentUpObject.transform.localPosition = new Vector3(Original.localPosition.x + 0.001f, Original.localPosition.y + 0.1f, parent.position.z);
                    SkillCriticalPercentUpObject.transform.localScale = new Vector3(0.1f, 0.1f, 1);
                    StartCoroutine(CriticalText(SkillCriticalPercentUpObject, 2.0f));
                }
                break;
            // The shield starts on Original and is kept on it by ObjectFollow, which destroys the
            // shield after 1 second. No scale is set, so its scale comes from the prefab as
            // adjusted by the reparenting.
            case EffectType.MonsterShield:
                {
                    GameObject MonsterShieldObject = (GameObject)Instantiate(MonsterShield, new Vector3(0, 0, 10), Quaternion.identity);
                    MonsterShieldObject.transform.parent = CriticalEffectParent.transform;
                    MonsterShieldObject.transform.localPosition = new Vector3(Original.localPosition.x, Original.localPosition.y, Original.localPosition.z);
                    StartCoroutine(ObjectFollow(MonsterShieldObject, Original, 1.0f));
                }
                break;
            case EffectType.FreezeEffect:
                break;
            case EffectType.BonusMissileEffect:
                {
                    // Taken from the pool rather than instantiated. Follow deactivates it after 1
                    // second instead of destroying it, so it can be handed out again.
                    ParticleSystem effectPS = vBonusMissileEffect.GetStorageObject();
                    effectPS.transform.parent = CriticalEffectParent.transform;
                    effectPS.transform.position = new Vector3(Original.position.x, Original.position.y + 0.05f, Original.position.z);
                    effectPS.gameObject.SetActive(true);
                    // Stopping before playing restarts the system from its beginning, even when a
                    // recycled instance is still emitting from an earlier hit.
                    effectPS.Stop();
                    effectPS.Play();
                    // Follow tracks Original in world space, 0.05 above it, matching the
                    // world-space placement two lines up.
                    StartCoroutine( Follow( effectPS.gameObject, Original, 1.0f, 0.05f ) );
                }
                break;

            case EffectType.FireballEffect:
                {
                    ParticleSystem effectPS = null;
                    // Indexing throws KeyNotFoundException unless EffectPoolCreate has added the
                    // FireBall pool.
                    effectPS = vUniqueSkillEffectStorage[UniqueSkillType.FireBall].GetStorageObject();
                    effectPS.transform.parent = CriticalEffectParent.transform;
                    effectPS.transform.localPosition = new Vector3( Original.localPosition.x, Original.localPosition.y + 0.05f, Original.localPosition.z );
                    effectPS.gameObject.SetActive(true);
                    effectPS.Stop();
                    effectPS.Play();
                    // ObjectFollow2 copies Original's local position every frame, matching the
                    // local placement above, and deactivates the pooled system after 1 second.
                    StartCoroutine( ObjectFollow2( effectPS.gameObject, Original, 1.0f, 0.05f ) );
                }
                break;
        }
    }
    /* 몬스터 스킬 이펙트 */
    public void PlayEffect(EffectType type, Vector3 Original)
    {
        // Plays effects at a fixed point. Original is used as a local position. Most cases parent
        // under CriticalEffectParent, while KeyPress and GameClearEffect go under
        // DamageEffectPanel, so the same vector lands in a different place depending on the case.
        // Every object created here is destroyed by CriticalText after the time given in its case.
        if( DataManager.instance.mBatterySaveModeFlag )
        {
            return;
        }
        switch (type)
        {
            // The tree missile burst sits 0.06 right of and 0.12 above the point. From (0, 0) it
            // lands at (0.06, 0.12) with scale 0.11 and lasts 0.5 seconds.
            case EffectType.TreeMissileEffect:
                {
                    GameObject MissileEffect = (GameObject)Instantiate(TreeMissileEffect, new Vector3(0, 0, 10), Quaternion.identity);
                    MissileEffect.transform.parent = CriticalEffectParent.transform;
                    Vector3 vPosition = new Vector3(Original.x + 0.06f, Original.y + 0.12f, Original.z);
                    MissileEffect.transform.localPosition = vPosition;
                    MissileEffect.transform.localScale = new Vector3(.11f, 0.11f, 1);
                    StartCoroutine(CriticalText(MissileEffect, 0.5f));
                }
                break;
            // The cactus burst is only raised 0.05, at the larger scale 0.3, and also lasts 0.5
            // seconds.
            case EffectType.CactusMissileEffect:
                {
                    GameObject MissileEffect = (GameObject)Instantiate(CactusMissileEffect, new Vector3(0, 0, 10), Quaternion.identity);
                    MissileEffect.transform.parent = CriticalEffectParent.transform;
                    Vector3 vPosition = new Vector3(Original.x, Original.y + 0.05f, Original.z);
                    MissileEffect.transform.localPosition = vPosition;
                    MissileEffect.transform.localScale = new Vector3(.3f, 0.3f, 1);
                    StartCoroutine(CriticalText(MissileEffect, 0.5f));
                }
                break;
            case EffectType.SkillAreaOfEffectAttack:
                {
                    GameObject SkillAreaOfEffectAttackObject = (GameObject)Instantiate(SkillAreaOfEffectAttack, new Vector3(0, 0, 10), Quaternion.identity);
                    SkillAreaOfEffectAttackObject.transform.parent = CriticalEffectParent.transform;
                    SkillAreaOfEffectAttackObject.transform.localPosition = new Vector3(Original.x, Original.y, Original.z);
                    SkillAreaOfEffectAttackObject.transform.localScale = new Vector3(0.1f, 0.1f, 1);
                    StartCoroutine(CriticalText(SkillAreaOfEffectAttackObject, 2.0f));
                }
                break;
            case EffectType.SkillAreaOfEffectFreeze:
                {
                    GameObject SkillAreaOfEffectFreezeObject = (GameObject)Instantiate(SkillAreaOfEffectAttack, new Vector3(0, 0, 10), Quaternion.identity);
                    SkillAreaOfEffectFreezeObject.transform.parent = CriticalEffectParent.transform;
                    SkillAreaOfEffectFreezeObject.transform.localPosition = new Vector3(Original.x, Original.y, Original.z);
                    SkillAreaOfEffectFreezeObject.transform.localScale = new Vector3(0.1f, 0.1f, 1);
                    StartCoroutine(CriticalText(SkillAreaOfEffectFreezeObject, 2.0f));
                }
                break;
            case EffectType.SkillAngryFairy:
                {
                    GameObject SkillAngryFairyFreezeObject = (GameObject)Instantiate(SkillAngryFairy, new Vector3(0, 0, 10), Quaternion.identity);
                    SkillAngryFairyFreezeObject.transform.parent = CriticalEffectParent.transform;
                    SkillAngryFairyFreezeObject.transform.localPosition = new Vector3(Original.x, Original.y, Original.z);
                    SkillAngryFairyFreezeObject.transform.localScale = new Vector3(0.1f, 0.1f, 1);
                    StartCoroutine(CriticalText(SkillAngryFairyFreezeObject, 2.0f));
                }
                break;
            // Gold gain uses the same placement as the area skills above, at scale 0.1, but lasts
            // 1.5 seconds instead of 2.
            case EffectType.SkillGoldGetUp:
                {
                    GameObject SkillGoldGetUpObject = (GameObject)Instantiate(SkillGoldGetUp, new Vector3(0, 0, 10), Quaternion.identity);
                    SkillGoldGetUpObject.transform.parent = CriticalEffectParent.transform;
                    SkillGoldGetUpObject.transform.localPosition = new Vector3(Original.x, Original.y, Original.z);
                    SkillGoldGetUpObject.transform.localScale = new Vector3(0.1f, 0.1f, 1);
                    StartCoroutine(CriticalText(SkillGoldGetUpObject, 1.5f));
                }
                break;
            // These cases keep the prefab's scale after reparenting. They differ only in template,
            // vertical offset and lifetime. The revivals, monster heal and poison sit on the
            // point, while the next cases are raised 0.1. All of them last 1.5 seconds.
            case EffectType.HeroRevival:
                {
                    GameObject HeroRevivalObject = (GameObject)Instantiate(HeroRevival, new Vector3(0, 0, 10), Quaternion.identity);
                    HeroRevivalObject.transform.parent = CriticalEffectParent.transform;
                    HeroRevivalObject.transform.localPosition = new Vector3(Original.x, Original.y, Original.z);
                    StartCoroutine(CriticalText(HeroRevivalObject, 1.5f));
                }
                break;
            case EffectType.MonsterSkill_Heal:
                {
                    GameObject MonsterSkillHealEffectObject = (GameObject)Instantiate(MonsterSkillHealEffect, new Vector3(0, 0, 10), Quaternion.identity);
                    MonsterSkillHealEffectObject.transform.parent = CriticalEffectParent.transform;
                    MonsterSkillHealEffectObject.transform.localPosition = new Vector3(Original.x, Original.y, Original.z);
                    StartCoroutine(CriticalText(MonsterSkillHealEffectObject, 1.5f));
                }
                break;
            case EffectType.Poison:
                {
                    GameObject PosionEffectEffectObject = (GameObject)Instantiate(PosionEffect, new Vector3(0, 0, 10), Quaternion.identity);
                    PosionEffectEffectObject.transform.parent = CriticalEffectParent.transform;
                    PosionEffectEffectObject.transform.localPosition = new Vector3(Original.x, Original.y, Original.z);
                    StartCoroutine(CriticalText(PosionEffectEffectObject, 1.5f));
                }
                break;
            case EffectType.MonsterRevival:
                {
                    GameObject MonsterRevivalObject = (GameObject)Instantiate(MonsterRevival, new Vector3(0, 0, 10), Quaternion.identity);
                    MonsterRevivalObject.transform.parent = CriticalEffectParent.transform;
                    MonsterRevivalObject.transform.localPosition = new Vector3(Original.x, Original.y, Original.z);
                    StartCoroutine(CriticalText(MonsterRevivalObject, 1.5f));
                }
                break;
            case EffectType.MonsterSuperAttack:
                {
                    GameObject MonsterSuperAttackObject = (GameObject)Instantiate(MonsterSuperAttack, new Vector3(0, 0, 10), Quaternion.identity);
                    MonsterSuperAttackObject.transform.parent = CriticalEffectParent.transform;
                    MonsterSuperAttackObject.transform.localPosition = new Vector3(Original.x, Original.y + 0.1f, Original.z);
                    StartCoroutine(CriticalText(MonsterSuperAttackObject, 1.5f));
                }
                break;
            case EffectType.MonstesrSuicideBombing:
                {
                    GameObject MonstesrSuicideBombingObject = (GameObject)Instantiate(MonstesrSuicideBombing, new Vector3(0, 0, 10), Quaternion.identity);
                    MonstesrSuicideBombingObject.transform.parent = CriticalEffectParent.transform;
                    MonstesrSuicideBombingObject.transform.localPosition = new Vector3(Original.x, Original.y + 0.1f, Original.z);
                    StartCoroutine(CriticalText(MonstesrSuicideBombingObject, 1.5f));
                }
                break;
            case EffectType.PotionHeroEffect:
                {
                    GameObject PotionHeroEffectObject = (GameObject)Instantiate(PotionHeroEffect, new Vector3(0, 0, 10), Quaternion.identity);
                    PotionHeroEffectObject.transform.parent = CriticalEffectParent.transform;
                    PotionHeroEffectObject.transform.localPosition = new Vector3(Original.x, Original.y + 0.1f, Original.z);
                    StartCoroutine(CriticalText(PotionHeroEffectObject, 1.5f));
                }
                break;

            case EffectType.CriticalParticle:
                {
                    GameObject CriticalParticleObject = (GameObject)Instantiate(CriticalParticle, new Vector3(0, 0, 10), Quaternion.identity);
                    CriticalParticleObject.transform.parent = CriticalEffectParent.transform;
                    CriticalParticleObject.transform.localPosition = new Vector3(Original.x, Original.y + 0.1f, Original.z);
                    StartCoroutine(CriticalText(CriticalParticleObject, 1.5f));
                }
                break;

            // KeyPress is parented under the damage panel, not the particle parent, so Original is
            // read in that panel's local space.
            case EffectType.KeyPress:
                {
                    GameObject KeyPressObject = (GameObject)Instantiate(KeyPressEffect, new Vector3(0, 0, 10), Quaternion.identity);
                    KeyPressObject.transform.parent = DamageEffectPanel.transform;
                    KeyPressObject.transform.localPosition = new Vector3(Original.x, Original.y + 0.1f, Original.z);
                    StartCoroutine(CriticalText(KeyPressObject, 1.5f));
                }
                break;
            case EffectType.LevelUpEffect:
                {
                    GameObject LevelUpObject = (GameObject)Instantiate(LevelUpEffect, new Vector3(0, 0, 10), Quaternion.identity);
                    LevelUpObject.transform.parent = CriticalEffectParent.transform;
                    LevelUpObject.transform.localPosition = new Vector3(Original.x + 0.01f, Original.y + 0.08f, Original.z);
                    StartCoroutine(CriticalText(LevelUpObject, 1.5f));
                }
                break;
            // The wave clear effect sits 0.1 below the point and stays 2.5 seconds, the longest in
            // this method.
            case EffectType.GameClearEffect:
                {
                    GameObject GameClearObject = (GameObject)Instantiate(GameClearEffect, new Vector3(0, 0, 10), Quaternion.identity);
                    GameClearObject.transform.parent = DamageEffectPanel.transform;
                    GameClearObject.transform.localPosition = new Vector3(Original.x, Original.y - 0.1f, Original.z);
                    StartCoroutine(CriticalText(GameClearObject, 2.5f));
                }
                break;
        }
    }

    /// <summary>
    /// Plays a flourish on a UI element. The effect becomes a child of parent at its local origin,
    /// so it moves with the element. It is destroyed after a time set per type: 5 seconds for
    /// equipment upgrade, 2 for the potion button and 1.5 for the others.
    /// </summary>
    public void UIEffect(EffectType type, Transform parent)
    {
        if( DataManager.instance.mBatterySaveModeFlag )
        {
            return;
        }
        switch (type)
        {
            case EffectType.CharacterUpgradeEffect:
                {
                    GameObject CharacterUpgradeEffectObject = (GameObject)Instantiate(CharacterUpgradeEffect, new Vector3(0, 0, 10), Quaternion.identity);
                    // The parent is the caller's transform, not one of the two scene parents, so
                    // destroying that element also destroys the effect along with it.
                    CharacterUpgradeEffectObject.transform.parent = parent;
                    CharacterUpgradeEffectObject.transform.localPosition = new Vector3(0, 0, 0);
                    StartCoroutine(CriticalText(CharacterUpgradeEffectObject, 1.5f));
                }
                break;
            case EffectType.SkillUseButtonEffect:
                {
                    GameObject SkillUseButtonEffectObject = (GameObject)Instantiate(SkillUseButtonEffect, new Vector3(0, 0, 10), Quaternion.identity);
                    SkillUseButtonEffectObject.transform.parent = parent;
                    SkillUseButtonEffectObject.transform.localPosition = new Vector3(0, 0, 0);
                    StartCoroutine(CriticalText(SkillUseButtonEffectObject, 1.5f));
                }
                break;
            case EffectType.EquipmentUpgrade:
                {
                    GameObject EquipmentUpgradeObject = (GameObject)Instantiate(EquipmentUpgrade, new Vector3(0, 0, 10), Quaternion.identity);
                    EquipmentUpgradeObject.transform.parent = parent;
                    EquipmentUpgradeObject.transform.localPosition = new Vector3(0, 0, 0);
                    StartCoroutine(CriticalText(EquipmentUpgradeObject, 5.0f));
                }
                break;
            case EffectType.PotionButtonEffect:
                {
                    GameObject PotionButtonObject = (GameObject)Instantiate(PotionButtonEffect, new Vector3(0, 0, 10), Quaternion.identity);
                    PotionButtonObject.transform.parent = parent;
                    PotionButtonObject.transform.localPosition = new Vector3(0, 0, 0);
                    StartCoroutine(CriticalText(PotionButtonObject, 2.0f));
                }
                break;
        }
    }
    /// <summary>
    /// Shows an item pickup icon with a count that rises and fades. The parent's world position,
    /// raised 0.25, is passed through Util.instance.UbpToUsp and then used as a local position
    /// inside DamageEffectPanel. ItemIndex values 0 to 3 each pick a sprite. Any other value leaves
    /// the prefab's own sprite.
    /// </summary>
    public void ItemGetHudEffect(Transform parent, int ItemIndex, int count)
    {
        if( DataManager.instance.mBatterySaveModeFlag )
        {
            return;
        }
        GameObject valueObject = (GameObject)Instantiate(ItemGetEffect, new Vector3(0, 0, 10), Quaternion.identity);
        valueObject.transform.parent = DamageEffectPanel.transform;
        Vector3 vPosition = Util.instance.UbpToUsp(new Vector3(parent.position.x, parent.position.y + 0.25f, parent.position.z));
        switch (ItemIndex)
        {
            case 0:
                valueObject.GetComponentInChildren<UISprite>().spriteName = "equipment_ui_11";
                break;
            case 1:
                valueObject.GetComponentInChildren<UISprite>().spriteName = "equipment_ui_12";
                break;
            case 2:
                valueObject.GetComponentInChildren<UISprite>().spriteName = "equipment_ui_13";
                break;
            case 3:
                valueObject.GetComponentInChildren<UISprite>().spriteName = "equipment_ui_14";
                break;
        }
        // A count of 3 shows as x3, and a count of 0 shows as x0.
        valueObject.GetComponentInChildren<UILabel>().text = "x" + count.ToString();
        valueObject.transform.localPosition = vPosition;
        valueObject.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
        // The fade waits 0.2 seconds and then runs for 0.4, ending at 0.6 — the same moment
        // DamageText destroys the object.
        valueObject.GetComponentInChildren<TweenAlpha>().duration = 0.4f;
        valueObject.GetComponentInChildren<TweenAlpha>().delay = 0.2f;
        valueObject.GetComponentInChildren<TweenAlpha>().Play(true);
        valueObject.GetComponentInChildren<TweenPosition>().duration = 0.4f;
        valueObject.GetComponentInChildren<TweenPosition>().Play(true);
        StartCoroutine(DamageText(valueObject, 0.6f));
    }
    /// <summary>
    /// Same display and timing as ItemGetHudEffect, but the sprite is chosen by rune type. A
    /// RuneType not listed keeps the prefab sprite.
    /// </summary>
    public void RuneGetHudEffect(Transform parent, RuneType ItemIndex, int count)
    {
        if( DataManager.instance.mBatterySaveModeFlag )
        {
            return;
        }
        GameObject valueObject = (GameObject)Instantiate(ItemGetEffect, new Vector3(0, 0, 10), Quaternion.identity);
        valueObject.transform.parent = DamageEffectPanel.transform;
        Vector3 vPosition = Util.instance.UbpToUsp(new Vector3(parent.position.x, parent.position.y + 0.25f, parent.position.z));
        switch (ItemIndex)
        {
            case RuneType.Speed:
                valueObject.GetComponentInChildren<UISprite>().spriteName = "ui_runic_1";
                break;
            case RuneType.Critical:
                valueObject.GetComponentInChildren<UISprite>().spriteName = "ui_runic_5";
                break;
            case RuneType.Escape:
                valueObject.GetComponentInChildren<UISprite>().spriteName = "ui_runic_2";
                break;
            case RuneType.Attack:
                valueObject.GetComponentInChildren<UISprite>().spriteName = "ui_runic_3";
                break;
            case RuneType.Heal:
                valueObject.GetComponentInChildren<UISprite>().spriteName = "ui_runic_4";
                break;
        }
        valueObject.GetComponentInChildren<UILabel>().text = "x" + count.ToString();
        valueObject.transform.localPosition = vPosition;
        valueObject.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
        valueObject.GetComponentInChildren<TweenAlpha>().duration = 0.4f;
        valueObject.GetComponentInChildren<TweenAlpha>().delay = 0.2f;
        valueObject.GetComponentInChildren<TweenAlpha>().Play(true);
        valueObject.GetComponentInChildren<TweenPosition>().duration = 0.4f;
        valueObject.GetComponentInChildren<TweenPosition>().Play(true);
        StartCoroutine(DamageText(valueObject, 0.6f));
    }

    /// <summary>
    /// Shows floating numbers and text over parent. Most damage cases print Damage negated, so 120
    /// reads -120. HeroDamageText and MonsterCriticalEffect print it as given, and HealText adds a
    /// plus sign. Negating long.MinValue wraps back to long.MinValue in the default unchecked
    /// context. Pooled cases are deactivated by ReuseDamageText, and instantiated ones are
    /// destroyed by DamageText or CriticalText.
    /// </summary>
    public void HudEffect(EffectType type, Transform parent, long Damage, bool Critical = false)
    {
        if( DataManager.instance.mBatterySaveModeFlag )
        {
            return;
        }
        switch (type)
        {
            case EffectType.DamageText:
                {
                    // Pooled. It is activated here and deactivated after 0.6 seconds rather than
                    // destroyed. A destroyed element would stay in vHudEffect and be handed out
                    // again by the getter.
                    GameObject valueObject = GetHeroHudEffectObject();
                    valueObject.SetActive(true);
                    // Placed 0.1 right of and 0.08 above the target. SetParentObject passes the
                    // target to HudEffectScript.
                    Vector3 vPosition = Util.instance.UbpToUsp(new Vector3(parent.position.x + 0.1f, parent.position.y + 0.08f, parent.position.z));
                    valueObject.GetComponent<HudEffectScript>().SetParentObject(parent.gameObject);
                    valueObject.GetComponentInChildren<UILabel>().text = ((-Damage).ToString());
                    valueObject.transform.localPosition = vPosition;
                    valueObject.transform.localScale = new Vector3(1, 1, 1);
                    // A recycled element may still be mid-tween, so both tweens are rewound before
                    // the new timings are set and played.
                    valueObject.GetComponentInChildren<TweenAlpha>().ResetToBeginning();
                    valueObject.GetComponentInChildren<TweenAlpha>().duration = 0.4f;
                    valueObject.GetComponentInChildren<TweenAlpha>().delay = 0.2f;
                    valueObject.GetComponentInChildren<TweenAlpha>().Play(true);
                    valueObject.GetComponentInChildren<TweenPosition>().ResetToBeginning();
                    valueObject.GetComponentInChildren<TweenPosition>().duration = 0.4f;
                    valueObject.GetComponentInChildren<TweenPosition>().Play(true);
                    StartCoroutine(ReuseDamageText(valueObject, 0.6f));
                }
                break;

            // A faster variant of the pooled text. The fade runs 0.2 seconds after a 0.1-second
            // delay, so it is over by 0.3 seconds, though the object stays active until 0.6. The
            // tweens are reached through HudEffectScript's TA and TP fields instead of
            // GetComponentInChildren.
            case EffectType.BonusMissileEffect:
                {
                    GameObject valueObject = GetBonusMissileHudEffectObject();
                    valueObject.SetActive(true);
                    HudEffectScript hE = valueObject.GetComponent<HudEffectScript>();
                    Vector3 vPosition = Util.instance.UbpToUsp(new Vector3(parent.position.x, parent.position.y + 0.08f, parent.position.z));
                    hE.SetParentObject(parent.gameObject);
                    valueObject.GetComponentInChildren<UILabel>().text = ((-Damage).ToString());
                    valueObject.transform.localPosition = vPosition;
                    valueObject.transform.localScale = new Vector3(1, 1, 1);
                    hE.TA.ResetToBeginning();
                    hE.TA.duration = 0.2f;
                    hE.TA.delay = 0.1f;
                    hE.TA.Play(true);
                    hE.TP.ResetToBeginning();
                    hE.TP.duration = 0.2f;
                    hE.TP.Play(true);
                    // The move target is set to 20 units up after Play has been called on the
                    // tween.
                    hE.TP.to = new Vector3(0f, 20f);
                    StartCoroutine(ReuseDamageText(valueObject, 0.6f));
                }
                break;

            // LevelUpEffect and SkillUpEffect both instantiate the hero level-up template, 0.02
            // right of and 0.15 above the target. Only SkillUpEffect overwrites the label text.
            case EffectType.LevelUpEffect:
                {
                    GameObject valueObject = (GameObject)Instantiate(LevelUpEffect2, new Vector3(0, 0, 10), Quaternion.identity);
                    valueObject.transform.parent = DamageEffectPanel.transform;
                    Vector3 vPosition = Util.instance.UbpToUsp(new Vector3(parent.position.x + 0.02f, parent.position.y + 0.15f, parent.position.z));
                    valueObject.transform.localPosition = vPosition;
                    valueObject.transform.localScale = new Vector3(1, 1, 1);
                    valueObject.GetComponentInChildren<TweenAlpha>().duration = 0.4f;
                    valueObject.GetComponentInChildren<TweenAlpha>().delay = 0.2f;
                    valueObject.GetComponentInChildren<TweenAlpha>().Play(true);
                    valueObject.GetComponentInChildren<TweenPosition>().duration = 0.4f;
                    valueObject.GetComponentInChildren<TweenPosition>().Play(true);
                    StartCoroutine(DamageText(valueObject, 0.6f));
                }
                break;

            case EffectType.SkillUpEffect:
                {
                    GameObject valueObject = (GameObject)Instantiate(LevelUpEffect2, new Vector3(0, 0, 10), Quaternion.identity);
                    valueObject.transform.parent = DamageEffectPanel.transform;
                    Vector3 vPosition = Util.instance.UbpToUsp(new Vector3(parent.position.x + 0.02f, parent.position.y + 0.15f, parent.position.z));
                    valueObject.GetComponentInChildren<UILabel>().text = "Skil Up";
                    valueObject.transform.localPosition = vPosition;
                    valueObject.transform.localScale = new Vector3(1, 1, 1);
                    valueObject.GetComponentInChildren<TweenAlpha>().duration = 0.4f;
                    valueObject.GetComponentInChildren<TweenAlpha>().delay = 0.2f;
                    valueObject.GetComponentInChildren<TweenAlpha>().Play(true);
                    valueObject.GetComponentInChildren<TweenPosition>().duration = 0.4f;
                    valueObject.GetComponentInChildren<TweenPosition>().Play(true);
                    StartCoroutine(DamageText(valueObject, 0.6f));
                }
                break;
            // Same timing as the bonus missile text, but drawn from the pool of 30 fairy texts.
            case EffectType.MonsterFairyDamageText:
                {
                    GameObject valueObject = GetBonusPlusMHEObject();
                    valueObject.SetActive(true);
                    HudEffectScript hE = valueObject.GetComponent<HudEffectScript>();
                    Vector3 vPosition = Util.instance.UbpToUsp(new Vector3(parent.position.x, parent.position.y + 0.08f, parent.position.z));
                    hE.SetParentObject(parent.gameObject);
                    valueObject.GetComponentInChildren<UILabel>().text = ((-Damage).ToString());
                    valueObject.transform.localPosition = vPosition;
                    valueObject.transform.localScale = new Vector3(1, 1, 1);
                    hE.TA.ResetToBeginning();
                    hE.TA.duration = 0.2f;
                    hE.TA.delay = 0.1f;
                    hE.TA.Play(true);
                    hE.TP.ResetToBeginning();
                    hE.TP.duration = 0.2f;
                    hE.TP.Play(true);
                    hE.TP.to = new Vector3(0f, 20f);
                    StartCoroutine(ReuseDamageText(valueObject, 0.6f));
                }
                break;

            // The fairy critical text is instantiated, not pooled, so its tweens start fresh and
            // need no rewinding. It is destroyed at 0.6 seconds, when its 0.2 delay plus 0.4 fade
            // have ended.
            case EffectType.MonsterFairyCriticalEffect:
                {
                    GameObject valueObject = (GameObject)Instantiate(FairyCriticalHudEffect, new Vector3(0, 0, 10), Quaternion.identity);
                    valueObject.transform.parent = DamageEffectPanel.transform;
                    Vector3 vPosition = Util.instance.UbpToUsp(new Vector3(parent.position.x, parent.position.y + 0.08f, parent.position.z));
                    valueObject.GetComponent<HudEffectScript>().SetParentObject(parent.gameObject);
                    valueObject.GetComponentInChildren<UILabel>().text = ((-Damage).ToString());
                    valueObject.transform.localPosition = vPosition;
                    valueObject.transform.localScale = new Vector3(1, 1, 1);
                    valueObject.GetComponentInChildren<TweenAlpha>().duration = 0.4f;
                    valueObject.GetComponentInChildren<TweenAlpha>().delay = 0.2f;
                    valueObject.GetComponentInChildren<TweenAlpha>().Play(true);
                    valueObject.GetComponentInChildren<TweenPosition>().duration = 0.4f;
                    valueObject.GetComponentInChildren<TweenPosition>().Play(true);
                    StartCoroutine(DamageText(valueObject, 0.6f));
                }
                break;
            // Critical and double attack text sit higher, 0.21 above the target, at scale 0.75. No
            // tweens are configured for them here.
            case EffectType.HeroCriticalEffect:
                {
                    GameObject valueObject = (GameObject)Instantiate(HeroCriticalTextObject, new Vector3(0, 0, 10), Quaternion.identity);
                    valueObject.transform.parent = DamageEffectPanel.transform;
                    Vector3 vPosition = Util.instance.UbpToUsp(new Vector3(parent.position.x, parent.position.y + 0.21f, parent.position.z));
                    valueObject.GetComponentInChildren<UILabel>().text = ((-Damage).ToString());
                    valueObject.transform.localPosition = vPosition;
                    valueObject.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                    StartCoroutine(DamageText(valueObject, 0.6f));
                }
                break;
            case EffectType.HeroDoubleAttackEffect:
                {
                    GameObject valueObject = (GameObject)Instantiate(HeroDoubleAttackEffect, new Vector3(0, 0, 10), Quaternion.identity);
                    valueObject.transform.parent = DamageEffectPanel.transform;
                    Vector3 vPosition = Util.instance.UbpToUsp(new Vector3(parent.position.x, parent.position.y + 0.21f, parent.position.z));
                    valueObject.transform.localPosition = vPosition;
                    valueObject.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                    StartCoroutine(DamageText(valueObject, 0.6f));
                }
                break;
            // Dash and crash text sit 0.18 above the target at slightly different scales, and
            // share the 0.2 plus 0.4 fade that ends at destruction.
            case EffectType.HeroDashEffect:
                {
                    GameObject valueObject = (GameObject)Instantiate(HeroDashTextObject, new Vector3(0, 0, 10), Quaternion.identity);
                    valueObject.transform.parent = DamageEffectPanel.transform;
                    Vector3 vPosition = Util.instance.UbpToUsp(new Vector3(parent.position.x, parent.position.y + 0.18f, parent.position.z));
                    valueObject.GetComponentInChildren<UILabel>().text = ((-Damage).ToString());
                    valueObject.transform.localPosition = vPosition;
                    valueObject.transform.localScale = new Vector3(0.78f, 0.78f, 1);
                    valueObject.GetComponentInChildren<TweenAlpha>().duration = 0.4f;
                    valueObject.GetComponentInChildren<TweenAlpha>().delay = 0.2f;
                    valueObject.GetComponentInChildren<TweenAlpha>().Play(true);
                    valueObject.GetComponentInChildren<TweenPosition>().duration = 0.4f;
                    valueObject.GetComponentInChildren<TweenPosition>().Play(true);
                    StartCoroutine(DamageText(valueObject, 0.6f));
                }
                break;

            case EffectType.HeroCrashEffect:
                {
                    GameObject valueObject = (GameObject)Instantiate(HeroCrashTextObject, new Vector3(0, 0, 10), Quaternion.identity);
                    valueObject.transform.parent = DamageEffectPanel.transform;
                    Vector3 vPosition = Util.instance.UbpToUsp(new Vector3(parent.position.x, parent.position.y + 0.18f, parent.position.z));
                    valueObject.GetComponentInChildren<UILabel>().text = ((-Damage).ToString());
                    valueObject.transform.localPosition = vPosition;
                    valueObject.transform.localScale = new Vector3(0.8f, 0.8f, 1);
                    valueObject.GetComponentInChildren<TweenAlpha>().duration = 0.4f;
                    valueObject.GetComponentInChildren<TweenAlpha>().delay = 0.2f;
                    valueObject.GetComponentInChildren<TweenAlpha>().Play(true);
                    valueObject.GetComponentInChildren<TweenPosition>().duration = 0.4f;
                    valueObject.GetComponentInChildren<TweenPosition>().Play(true);
                    StartCoroutine(DamageText(valueObject, 0.6f));
                }
                break;

            // The monster miss text is instantiated each time, unlike the hero miss, which comes
            // from its own pool further down.
            case EffectType.MonsterMissEffect:
                {
                    GameObject valueObject = (GameObject)Instantiate(MonsterMissEffect, new Vector3(0, 0, 10), Quaternion.identity);
                    valueObject.transform.parent = DamageEffectPanel.transform;
                    Vector3 vPosition = Util.instance.UbpToUsp(new Vector3(parent.position.x, parent.position.y + 0.08f, parent.position.z));
                    valueObject.GetComponent<HudEffectScript>().SetParentObject(parent.gameObject);
                    valueObject.transform.localScale = new Vector3(0.8f, 0.8f, 1);
                    valueObject.transform.localPosition = vPosition;
                    valueObject.GetComponentInChildren<TweenAlpha>().duration = 0.4f;
                    valueObject.GetComponentInChildren<TweenAlpha>().delay = 0.2f;
                    valueObject.GetComponentInChildren<TweenAlpha>().Play(true);
                    valueObject.GetComponentInChildren<TweenPosition>().duration = 0.4f;
                    valueObject.GetComponentInChildren<TweenPosition>().Play(true);
                    StartCoroutine(DamageText(valueObject, 0.6f));
                }
                break;

            // Pooled hero damage. Reset on HeroHudEffectScript runs before activation, the object
            // is reparented to the panel on each use, and it is deactivated after 0.5 seconds.
            case EffectType.HeroDamageText:
                {
                    GameObject valueObject = GetHeroDamageEffectObject();
                    Vector3 vPosition = Util.instance.UbpToUsp(new Vector3(parent.position.x, parent.position.y + 0.15f, parent.position.z));
                    valueObject.GetComponent<HeroHudEffectScript>().Reset();
                    valueObject.SetActive(true);
                    valueObject.transform.parent = DamageEffectPanel.transform;
                    valueObject.transform.localPosition = vPosition;
                    valueObject.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
                    // Printed without negation, so 120 reads 120, unlike the monster damage cases
                    // above.
                    valueObject.GetComponentInChildren<UILabel>().text = Damage.ToString();
                    StartCoroutine(ReuseDamageText(valueObject, 0.5f));
                }
                break;
            case EffectType.MonsterCriticalEffect:
                {
                    GameObject valueObject = (GameObject)Instantiate(MonsterCriticalEffect, new Vector3(0, 0, 10), Quaternion.identity);
                    valueObject.transform.parent = DamageEffectPanel.transform;
                    Vector3 vPosition = Util.instance.UbpToUsp(new Vector3(parent.position.x, parent.position.y + 0.15f, parent.position.z));
                    valueObject.transform.localPosition = vPosition;
                    valueObject.transform.localScale = new Vector3(1f, 1f, 1f);
                    valueObject.GetComponentInChildren<UILabel>().text = Damage.ToString();
                    StartCoroutine(DamageText(valueObject, 0.5f));
                }
                break;

            // Pooled miss text from the pool of 10. It is reset, shown 0.15 above the target at
            // scale 0.8, and deactivated after 0.5 seconds.
            case EffectType.HeroMissEffect:
                {
                    GameObject valueObject = GetHeroMissEffectObject();
                    valueObject.GetComponent<HeroHudEffectScript>().Reset();
                    valueObject.SetActive(true);
                    Vector3 vPosition = Util.instance.UbpToUsp(new Vector3(parent.position.x, parent.position.y + 0.15f, parent.position.z));
                    valueObject.transform.localPosition = vPosition;
                    valueObject.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
                    StartCoroutine(ReuseDamageText(valueObject, 0.5f));
                }
                break;

            // Heal numbers are green with a plus sign, so 45 shows as +45. No fade delay is set
            // here, unlike the damage cases.
            case EffectType.HealText:
                {
                    GameObject valueObject = (GameObject)Instantiate(GameDamageTextObject, new Vector3(0, 0, 10), Quaternion.identity);
                    valueObject.transform.parent = DamageEffectPanel.transform;
                    Vector3 vPosition = Util.instance.UbpToUsp(new Vector3(parent.position.x, parent.position.y + 0.1f, parent.position.z));
                    valueObject.GetComponentInChildren<UILabel>().text = "+" + Damage.ToString();
                    valueObject.GetComponentInChildren<UILabel>().color = Color.green;
                    valueObject.transform.localPosition = vPosition;
                    valueObject.transform.localScale = new Vector3(0.7f, 0.7f, 1);
                    valueObject.GetComponentInChildren<TweenAlpha>().duration = 0.4f;
                    valueObject.GetComponentInChildren<TweenAlpha>().Play(true);
                    valueObject.GetComponentInChildren<TweenPosition>().duration = 0.4f;
                    valueObject.GetComponentInChildren<TweenPosition>().Play(true);
                    // The lifetime reads the fade duration just set, 0.4 seconds, so removal
                    // follows the fade length if that value is changed above.
                    StartCoroutine(DamageText(valueObject, valueObject.GetComponentInChildren<TweenAlpha>().duration));
                }
                break;

            // Spawns the critical particle under CriticalEffectParent, using parent's world
            // position as a local position, and destroys it after 0.5 seconds. No text is shown.
            case EffectType.CriticalText:
                {
                    GameObject CriticalParticleObject = (GameObject)Instantiate(GameCriticalParticle, new Vector3(0, 0, 10), Quaternion.identity);
                    CriticalParticleObject.transform.parent = CriticalEffectParent.transform;
                    Vector3 vPosition = new Vector3(parent.position.x, parent.position.y + 0.05f, parent.position.z);
                    CriticalParticleObject.transform.localPosition = vPosition;
                    CriticalParticleObject.transform.localScale = new Vector3(0.15f, 0.15f, 1);
                    StartCoroutine(CriticalText(CriticalParticleObject, 0.5f));
                }
                break;
        }
    }
    /// <summary>
    /// Waits and then destroys. Used only for instantiated objects, never for pool elements.
    /// </summary>
    IEnumerator DamageText(GameObject effectObject, float time)
    {
        yield return new WaitForSeconds(time);
        Destroy(effectObject);
    }
    /// <summary>
    /// Waits and then deactivates. Used for pool elements, which must stay alive to be handed out
    /// again.
    /// </summary>
    IEnumerator ReuseDamageText(GameObject effectObject, float time)
    {
        yield return new WaitForSeconds(time);
        effectObject.SetActive(false);
    }
    // Critical and Heal
    IEnumerator CriticalText(GameObject effectObject, float time)
    {
        // Behaves the same as DamageText.
        yield return new WaitForSeconds(time);
        Destroy(effectObject);
    }
    /// <summary>
    /// Moves the effect to the target's local position plus Y every frame, until time seconds of
    /// frame time have added up, then destroys the effect. With time 1 at 60 frames per second,
    /// that is about 60 updates.
    /// </summary>
    IEnumerator ObjectFollow(GameObject effectObject, Transform parentTrans, float time, float Y = 0f)
    {
        //Off초가 지나기 전까지 반복한다.
        float alphaTime = 0f;
        while (alphaTime < time)
        {
            //시간을 잰다.
            alphaTime += Time.deltaTime;
            // These checks let the target or the effect be destroyed mid-way without an exception.
            // The loop still runs until the time is used up.
            if (effectObject != null && parentTrans != null)
            {
                // Local coordinates are copied as they are, so the effect lines up with the target
                // only when both parents share the same frame.
                effectObject.transform.localPosition = new Vector3(parentTrans.localPosition.x, parentTrans.localPosition.y + Y, parentTrans.localPosition.z);
            }
            yield return null;
        }
        if (effectObject != null)
        {
            Destroy(effectObject);
        }
    }
    /// <summary>
    /// Same as ObjectFollow, but it ends early once the monster's hp drops to 0 or below.
    /// monsterObject is read every frame without a null check, so it must stay alive for the whole
    /// loop.
    /// </summary>
    IEnumerator ObjectFreezeFollow(MonsterObject monsterObject, GameObject effectObject, Transform parentTrans, float time, float Y = 0f)
    {
        //Off초가 지나기 전까지 반복한다.
        float alphaTime = 0f;
        while (alphaTime < time)
        {
            //시간을 잰다.
            alphaTime += Time.deltaTime;
            if (monsterObject.Stat.sHp.Value <= 0)
            {
                break;
            }
            if (effectObject != null && parentTrans != null)
            {
                effectObject.transform.localPosition = new Vector3(parentTrans.localPosition.x, parentTrans.localPosition.y + Y, parentTrans.localPosition.z);
            }
            yield return null;
        }
        if (effectObject != null)
        {
            Destroy(effectObject);
        }
    }
    /// <summary>
    /// Same as ObjectFollow, but it deactivates the effect at the end, so pooled particle systems
    /// survive and can be handed out again.
    /// </summary>
    IEnumerator ObjectFollow2(GameObject effectObject, Transform parentTrans, float time, float Y = 0f)
    {
        //Off초가 지나기 전까지 반복한다.
        float alphaTime = 0f;
        while (alphaTime < time)
        {
            //시간을 잰다.
            alphaTime += Time.deltaTime;
            if (effectObject != null && parentTrans != null)
            {
                effectObject.transform.localPosition = new Vector3(parentTrans.localPosition.x, parentTrans.localPosition.y + Y, parentTrans.localPosition.z);
            }
            yield return null;
        }
        if (effectObject != null)
        {
            effectObject.SetActive(false);
        }
    }
    /// <summary>
    /// World-space form of ObjectFollow2. It copies the target's world position plus Y, so the
    /// effect lines up whatever the parents of the two objects are, and it deactivates the pooled
    /// object at the end.
    /// </summary>
    IEnumerator Follow(GameObject effectObject, Transform parentTrans, float time, float Y = 0f)
    {
        //Off초가 지나기 전까지 반복한다.
        float alphaTime = 0f;
        while (alphaTime < time)
        {
            //시간을 잰다.
            alphaTime += Time.deltaTime;
            if (effectObject != null && parentTrans != null)
            {
                effectObject.transform.position = new Vector3(parentTrans.position.x, parentTrans.position.y + Y, parentTrans.position.z);
            }
            yield return null;
        }
        if (effectObject != null)
        {
            effectObject.SetActive(false);
        }
    }
    /// <summary>
    /// Waits time seconds, then fades the Renderer's material from opaque to clear over one second
    /// and destroys the object. Alpha is 1 minus the elapsed time, so after 0.25 seconds it is
    /// 0.75. Reading material gives this object its own material copy, so others sharing the
    /// original do not fade. The object must have a Renderer on itself.
    /// </summary>
    IEnumerator FadeOutFinish(GameObject effectObject, float time)
    {
        yield return new WaitForSeconds(time);
        float alphaTime = 0f;

        // alphaTime이 1보다 작을때 까지 반복한다.
        while (alphaTime < 1)
        {
            alphaTime += Time.deltaTime;
            effectObject.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 1 - alphaTime / 1f);
            yield return null;
        }
        Destroy(effectObject);
    }

    /// <summary>
    /// Plays a pooled ParticleEffectObject of eType at pos with scale, and passes completeTime on
    /// to that object's Play. Only types registered in EffectPoolCreate work here. Any other type
    /// throws KeyNotFoundException at the dictionary lookup.
    /// </summary>
    public void Play( EffectType eType, Vector3 pos, Vector3 scale, float completeTime = 1 )
    {
        if( DataManager.instance.mBatterySaveModeFlag )
        {
            return;
        }

        switch( eType )
        {
            // The ice bomb is always tilted -90 degrees about x.
            case EffectType.IceBombEffect:
                vEffectStorage[eType].GetStorageObject().Play(
                            pos, scale, Quaternion.Euler( -90, 0, 0 ), completeTime );
                break;
            case EffectType.SwordSlash1:
            case EffectType.SwordSlash2:
            case EffectType.SwordSlash3:
            case EffectType.SwordSlash4:
                // Random.Range with int arguments excludes the maximum, so each slash gets a
                // whole-degree yaw from 0 to 89.
                vEffectStorage[eType].GetStorageObject().Play(
                            pos, scale, Quaternion.Euler( 0, UnityEngine.Random.Range( 0, 90 ), 0 ), completeTime );
                break;
            default:
                // Every other registered type plays with no rotation.
                vEffectStorage[eType].GetStorageObject().Play(
                            pos, scale, Quaternion.Euler( 0, 0, 0 ), completeTime );
                break;
        }
    }
}
