/*
 * Drives one companion character beside the hero. Setting binds it to a conqueror type, loads a
 * shared Spine skeleton and keeps that type's data. ChangeSubSkin then applies the skin or unique
 * skeleton for the evolution level, hooks the completion listener and starts walking. Update
 * counts a cooldown and fires when the unit is unlocked, monsters exist, the game is in PLAY and
 * the hero is alive. On firing it plays the attack animation and has DataManager spawn a missile
 * at a per-type offset. Finishing the attack returns the character to walking, and HeroDie
 * switches it to a looping wait.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class SubHeroObject : MonoBehaviour
{
    public GameObject SubCharObject;
    /// <summary>
    /// The single Spine renderer that every method here drives. Setting and level-4 evolutions
    /// replace its skeleton asset and rebuild it in place.
    /// </summary>
    public SkeletonAnimation SubCharAnimation;
    public ParticleSystem OpenEffect;
    public DefineEnum.ConquerorType skillType = DefineEnum.ConquerorType.Max;
    /// <summary>
    /// Stays Max until Setting runs. It then selects the skeleton asset, missile offset, skin set
    /// and walking speed.
    /// </summary>
    public DefineEnum.ConquerorType heroType = DefineEnum.ConquerorType.Max;
    public DefineEnum.SubCharSkillState eState;
    private float flowTime = 0;
    private float AnimationSpeed = 1.2f;
    private float alphaPercent = 0;
    /// <summary>
    /// Seconds accumulated since the last missile. Update compares it against the type's
    /// nConquerorCoolTime, and Setting and each shot set it back to zero.
    /// </summary>
    private float NowCoolTime = 0.0f;
    /// <summary>
    /// Null until Setting assigns it, which keeps Update from attacking on an instance that has not
    /// been set up.
    /// </summary>
    private DefineStruct.ConquerorData data;
    private readonly float disappearTime = 0.1f;
    /// <summary>
    /// Cached in Awake. Update and the animation calls read the hero, the speed values and the game
    /// data through it.
    /// </summary>
    private DataManager DM;
    
    void Awake()
    {
        DM = DataManager.instance;
    }

    /// <summary>
    /// Must run before ChangeSubSkin. It fixes heroType, restarts the cooldown and reloads the base
    /// skeleton that the skin switch then dresses.
    /// </summary>
    public void Setting(DefineEnum.ConquerorType type)
    {
        heroType = type;
        // Restarting at 0 means a re-set unit waits a full cooldown before its first shot.
        NowCoolTime = 0;
        // Indexes the list by type. The stored entry is what Update checks for unlock state and
        // cooldown length.
        data = DataManager.instance.m_vConquerorDataList[type];
        // Several types share one base asset. A type with no case keeps whatever asset the
        // component already had, but it is still reinitialized below.
        switch(type)
        {
            case DefineEnum.ConquerorType.VoodooPriests:
                SubCharAnimation.skeletonDataAsset = Resources.Load<SkeletonDataAsset>("Spine/Sub/lancer_SkeletonData");
                break;
            case DefineEnum.ConquerorType.Summoner:
                SubCharAnimation.skeletonDataAsset = Resources.Load<SkeletonDataAsset>("Spine/Sub/summoner_SkeletonData");
                break;
            // Merchant loads the same summoner asset as Summoner.
            case DefineEnum.ConquerorType.Merchant:
                SubCharAnimation.skeletonDataAsset = Resources.Load<SkeletonDataAsset>("Spine/Sub/summoner_SkeletonData");
                break;
            case DefineEnum.ConquerorType.ElfArcher:
                SubCharAnimation.skeletonDataAsset = Resources.Load<SkeletonDataAsset>("Spine/Sub/archer_SkeletonData");
                break;
            case DefineEnum.ConquerorType.Necromancer:
                // Necromancer uses the lancer asset, as do VoodooPriests, Gunner and Magician.
                SubCharAnimation.skeletonDataAsset = Resources.Load<SkeletonDataAsset>("Spine/Sub/lancer_SkeletonData");
                break;
            case DefineEnum.ConquerorType.Knights:
                // Knights, Rogue, Angel and Warrior all share the warrior asset. ElfArcher is the
                // only type that uses the archer asset.
                SubCharAnimation.skeletonDataAsset = Resources.Load<SkeletonDataAsset>("Spine/Sub/warrior_SkeletonData");
                break;   
            case DefineEnum.ConquerorType.Rogue:
                SubCharAnimation.skeletonDataAsset = Resources.Load<SkeletonDataAsset>("Spine/Sub/warrior_SkeletonData");
                break;         
            case DefineEnum.ConquerorType.Gunner:
                SubCharAnimation.skeletonDataAsset = Resources.Load<SkeletonDataAsset>("Spine/Sub/lancer_SkeletonData");
                break;   
            case DefineEnum.ConquerorType.Magician:
                SubCharAnimation.skeletonDataAsset = Resources.Load<SkeletonDataAsset>("Spine/Sub/lancer_SkeletonData");
                break;   
            case DefineEnum.ConquerorType.Angel:
                SubCharAnimation.skeletonDataAsset = Resources.Load<SkeletonDataAsset>("Spine/Sub/warrior_SkeletonData");
                break;   
            case DefineEnum.ConquerorType.Warrior:
                SubCharAnimation.skeletonDataAsset = Resources.Load<SkeletonDataAsset>("Spine/Sub/warrior_SkeletonData");
                break;
        }
        // The initial skin is set before Initialize(true) so the rebuilt skeleton starts on
        // "default" until ChangeSubSkin applies the real skin.
        SubCharAnimation.initialSkinName = "default";
        SubCharAnimation.Initialize(true);
        alphaPercent = 0;
    }



    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // The unlock flag is read from the stored data each frame. A locked or unset unit neither
        // counts down nor attacks.
        if (data != null && data.bConquerorUnlockFlag)
        {
            // Uses plain Time.deltaTime, so unlike the projectiles this cooldown is not scaled by
            // GameSpeed.
            NowCoolTime += Time.deltaTime;
            // The cooldown keeps growing while the other conditions fail, so the shot fires on the
            // first frame they all hold. For example, with a 3-second cooldown and no monsters for
            // 5 seconds, NowCoolTime reaches 5 and the missile launches as soon as one monster
            // enters the collider list.
            if(NowCoolTime >= data.nConquerorCoolTime && DataManager.instance.vMonsterColliderList.size > 0 && DataManager.instance.m_eGameState == DefineEnum.GameState.PLAY && DM.mHeroObject.Stat.sHp.Value > 0)
            {
                // Reset happens only on an actual shot. Any time beyond the cooldown is dropped
                // rather than carried into the next wait.
                NowCoolTime = 0;
                // Plays attack once without looping, passing 2 as the last argument where the
                // walking loop passes the CommonSubCharSpeed-based value. CompleteListener
                // switches back to walking when it ends.
                Util.instance.PlaySpineAnimation(SubCharAnimation, "attack", false, 2);
                // Stays zero for any type without a case below, so such a unit fires from its own
                // position.
                Vector2 attackPos = Vector2.zero;
                
                // Per-type spawn offsets in world units. Summoner and Merchant lift the shot by
                // 0.1 and every other listed type by 0.05, while the x shift is 0, 0.05 or 0.1.
                switch(heroType)
                {
                    case DefineEnum.ConquerorType.VoodooPriests:
                        attackPos.x = 0.1f;
                        attackPos.y = 0.05f;
                        break;
                    case DefineEnum.ConquerorType.Summoner:
                        attackPos.x = 0.0f;
                        attackPos.y = 0.1f;
                        break;
                    case DefineEnum.ConquerorType.Merchant:
                        attackPos.x = 0.05f;
                        attackPos.y = 0.1f;
                        break;                        
                    case DefineEnum.ConquerorType.ElfArcher:
                        attackPos.x = 0.00f;
                        attackPos.y = 0.05f;
                        break;
                    case DefineEnum.ConquerorType.Necromancer:
                        attackPos.x = 0.00f;
                        attackPos.y = 0.05f;
                        break;
                    case DefineEnum.ConquerorType.Knights:
                        attackPos.x = 0.05f;
                        attackPos.y = 0.05f;
                        break;   
                    case DefineEnum.ConquerorType.Rogue:
                        attackPos.x = 0.05f;
                        attackPos.y = 0.05f;
                        break;    
                    case DefineEnum.ConquerorType.Gunner:
                        attackPos.x = 0.05f;
                        attackPos.y = 0.05f;
                        break;    
                    case DefineEnum.ConquerorType.Magician:
                        attackPos.x = 0.05f;
                        attackPos.y = 0.05f;
                        break;   
                    case DefineEnum.ConquerorType.Angel:
                        attackPos.x = 0.00f;
                        attackPos.y = 0.05f;
                        break;   
                    case DefineEnum.ConquerorType.Warrior:
                        attackPos.x = 0.00f;
                        attackPos.y = 0.05f;
                        break;
                }
                // Offsets are added in world units and z is forced to 0. A VoodooPriests unit at
                // (2, 1, 5) spawns its missile at (2.1, 1.05, 0).
                DataManager.instance.CreateSubHeroMissile(new Vector3(transform.position.x + attackPos.x, transform.position.y + attackPos.y, 0), heroType);
            }
        }
    }

    /// <summary>
    /// Registered on the Spine state in ChangeSubSkin and runs whenever an animation on that state
    /// completes. It acts only when the state's string form equals "attack".
    /// </summary>
    private void CompleteListener(Spine.AnimationState state, int trackIndex, int loopCount) {
        string stateName = state.ToString();
        // Completions of other animations, including each pass of the looping walk, fall through
        // with no action.
        switch(stateName) {
            case "attack":
                // Walking speed is CommonSubCharSpeed plus 0.005 per step of the type's enum
                // value, so a type with value 4 walks 0.02 faster than the common speed. This is
                // the same formula as the call at the end of ChangeSubSkin.
                Util.instance.PlaySpineAnimation(SubCharAnimation, "walking", true, DM.CommonSubCharSpeed() + ((int)heroType * 0.005f));
                break;
        }
    }

    /// <summary>
    /// Loops the waiting animation with 1 as the last argument. Update separately stops firing once
    /// the hero's hp is no longer above 0.
    /// </summary>
    public void HeroDie()
    {
        Util.instance.PlaySpineAnimation(SubCharAnimation, "waiting", true, 1);
    }

    /// <summary>
    /// Needs Setting first, because heroType and the base skeleton come from there. Levels 0 to 3
    /// only swap skins on the shared skeleton, level 4 replaces the skeleton with a unique asset,
    /// and any other level leaves the current skin untouched.
    /// </summary>
    public void ChangeSubSkin()
    {
        // Each type branch maps evolution levels 0 to 4 onto that type's skin names, resolved
        // against the skeleton loaded by Setting.
        switch(heroType)
        {
            case DefineEnum.ConquerorType.VoodooPriests:
                // Reads the evolution level fresh from DataManager rather than from the data
                // captured in Setting.
                switch(DataManager.instance.m_vConquerorDataList[heroType].nConquerorEvolutionLevel)
                {
                    case 0:
                        Util.instance.SpineSkinChange(SubCharAnimation, "21_witchdoctor");
                        break;
                    case 1:
                        Util.instance.SpineSkinChange(SubCharAnimation, "21_witchdoctor3");
                        break;
                    case 2:
                        Util.instance.SpineSkinChange(SubCharAnimation, "21_witchdoctor2");
                        break;
                    case 3:
                        Util.instance.SpineSkinChange(SubCharAnimation, "21_witchdoctor4");
                        break;
                    case 4:
                        // The level-4 order is fixed: load the new asset, reset the initial skin
                        // to "default", rebuild with Initialize(true), then apply the unique skin
                        // to the rebuilt skeleton.
                        SubCharAnimation.skeletonDataAsset = Resources.Load<SkeletonDataAsset>("Spine/Sub/UniqueHeros/21_witchdoctor5/witchdoctor5_SkeletonData");
                        SubCharAnimation.initialSkinName = "default";
                        SubCharAnimation.Initialize(true);
                        Util.instance.SpineSkinChange(SubCharAnimation, "witchdoctor5");
                        break;
                }
                break;
            case DefineEnum.ConquerorType.Summoner:
                switch(DataManager.instance.m_vConquerorDataList[heroType].nConquerorEvolutionLevel)
                {
                    case 0:
                        Util.instance.SpineSkinChange(SubCharAnimation, "07_summoner");
                        break;
                    case 1:
                        Util.instance.SpineSkinChange(SubCharAnimation, "07_summoner2");
                        break;
                    case 2:
                        Util.instance.SpineSkinChange(SubCharAnimation, "07_summoner3");
                        break;
                    case 3:
                        Util.instance.SpineSkinChange(SubCharAnimation, "07_summoner4");
                        break;
                    case 4:
                        SubCharAnimation.skeletonDataAsset = Resources.Load<SkeletonDataAsset>("Spine/Sub/UniqueHeros/07_summoner5/summoner5_SkeletonData");
                        SubCharAnimation.initialSkinName = "default";
                        SubCharAnimation.Initialize(true);
                        Util.instance.SpineSkinChange(SubCharAnimation, "summoner5");
                        break;
                }
                break;
            case DefineEnum.ConquerorType.Merchant:
                switch(DataManager.instance.m_vConquerorDataList[heroType].nConquerorEvolutionLevel)
                {
                    case 0:
                        Util.instance.SpineSkinChange(SubCharAnimation, "19_maerchant");
                        break;
                    case 1:
                        Util.instance.SpineSkinChange(SubCharAnimation, "19_marchant2");
                        break;
                    case 2:
                        Util.instance.SpineSkinChange(SubCharAnimation, "19_marchant3");
                        break;
                    case 3:
                        Util.instance.SpineSkinChange(SubCharAnimation, "19_marchant4");
                        break;
                    case 4:
                        SubCharAnimation.skeletonDataAsset = Resources.Load<SkeletonDataAsset>("Spine/Sub/UniqueHeros/29_merchant5/merchant5_SkeletonData");
                        SubCharAnimation.initialSkinName = "default";
                        SubCharAnimation.Initialize(true);
                        Util.instance.SpineSkinChange(SubCharAnimation, "merchant5");
                        break;
                }
                break;
            case DefineEnum.ConquerorType.ElfArcher:
                switch(DataManager.instance.m_vConquerorDataList[heroType].nConquerorEvolutionLevel)
                {
                    case 0:
                        Util.instance.SpineSkinChange(SubCharAnimation, "16_elfarcher");
                        break;
                    case 1:
                        Util.instance.SpineSkinChange(SubCharAnimation, "16_elfarcher2");
                        break;
                    case 2:
                        Util.instance.SpineSkinChange(SubCharAnimation, "16_elfarcher3");
                        break;
                    case 3:
                        Util.instance.SpineSkinChange(SubCharAnimation, "16_elfarcher4");
                        break;
                    case 4:
                        SubCharAnimation.skeletonDataAsset = Resources.Load<SkeletonDataAsset>("Spine/Sub/UniqueHeros/16_elfarcher5/elfarcher5_SkeletonData");
                        SubCharAnimation.initialSkinName = "default";
                        SubCharAnimation.Initialize(true);
                        Util.instance.SpineSkinChange(SubCharAnimation, "elfarcher5");
                        break;
                } 
                break;
            case DefineEnum.ConquerorType.Necromancer:
                switch(DataManager.instance.m_vConquerorDataList[heroType].nConquerorEvolutionLevel)
                {
                    case 0:
                        Util.instance.SpineSkinChange(SubCharAnimation, "12_necromancer");
                        break;
                    case 1:
                        Util.instance.SpineSkinChange(SubCharAnimation, "12_necromancer2");
                        break;
                    case 2:
                        Util.instance.SpineSkinChange(SubCharAnimation, "12_necromancer3");
                        break;
                    case 3:
                        Util.instance.SpineSkinChange(SubCharAnimation, "12_necromancer4");
                        break;
                    case 4:
                        SubCharAnimation.skeletonDataAsset = Resources.Load<SkeletonDataAsset>("Spine/Sub/UniqueHeros/12_necromancer5/necromancer5_SkeletonData");
                        SubCharAnimation.initialSkinName = "default";
                        SubCharAnimation.Initialize(true);
                        Util.instance.SpineSkinChange(SubCharAnimation, "necromancer5");
                        break;
                }
                break;
            case DefineEnum.ConquerorType.Knights:
                switch(DataManager.instance.m_vConquerorDataList[heroType].nConquerorEvolutionLevel)
                {
                    case 0:
                        Util.instance.SpineSkinChange(SubCharAnimation, "10_knight");
                        break;
                    case 1:
                        Util.instance.SpineSkinChange(SubCharAnimation, "10_knight2");
                        break;
                    case 2:
                        Util.instance.SpineSkinChange(SubCharAnimation, "10_knight3");
                        break;
                    case 3:
                        Util.instance.SpineSkinChange(SubCharAnimation, "10_knight4");
                        break;
                    case 4:
                        SubCharAnimation.skeletonDataAsset = Resources.Load<SkeletonDataAsset>("Spine/Sub/UniqueHeros/10_knight5/knight5_SkeletonData");
                        SubCharAnimation.initialSkinName = "default";
                        SubCharAnimation.Initialize(true);
                        Util.instance.SpineSkinChange(SubCharAnimation, "knight5");
                        break;
                }
                break;                
            case DefineEnum.ConquerorType.Rogue:
                switch(DataManager.instance.m_vConquerorDataList[heroType].nConquerorEvolutionLevel)
                {
                    case 0:
                        Util.instance.SpineSkinChange(SubCharAnimation, "03_thief");
                        break;
                    case 1:
                        Util.instance.SpineSkinChange(SubCharAnimation, "03_thief2");
                        break;
                    case 2:
                        Util.instance.SpineSkinChange(SubCharAnimation, "03_thief3");
                        break;
                    case 3:
                        Util.instance.SpineSkinChange(SubCharAnimation, "03_thief4");
                        break;
                    case 4:
                        SubCharAnimation.skeletonDataAsset = Resources.Load<SkeletonDataAsset>("Spine/Sub/UniqueHeros/03_thief_5/thief5_SkeletonData");
                        SubCharAnimation.initialSkinName = "default";
                        SubCharAnimation.Initialize(true);
                        Util.instance.SpineSkinChange(SubCharAnimation, "thief5");
                        break;
                }
                break;    
            case DefineEnum.ConquerorType.Gunner:
                switch(DataManager.instance.m_vConquerorDataList[heroType].nConquerorEvolutionLevel)
                {
                    case 0:
                        Util.instance.SpineSkinChange(SubCharAnimation, "21_gunner");
                        break;
                    case 1:
                        Util.instance.SpineSkinChange(SubCharAnimation, "21_gunner2");
                        break;
                    case 2:
                        Util.instance.SpineSkinChange(SubCharAnimation, "21_gunner3");
                        break;
                    case 3:
                        Util.instance.SpineSkinChange(SubCharAnimation, "21_gunner4");
                        break;
                    case 4:
                        SubCharAnimation.skeletonDataAsset = Resources.Load<SkeletonDataAsset>("Spine/Sub/UniqueHeros/20_gunner5/gunner5_SkeletonData");
                        SubCharAnimation.initialSkinName = "default";
                        SubCharAnimation.Initialize(true);
                        Util.instance.SpineSkinChange(SubCharAnimation, "gunnet5");
                        break;
                }
                break;    
            case DefineEnum.ConquerorType.Magician:
                // Magician, Angel and Warrior read the level through GetConquerorData instead of
                // indexing m_vConquerorDataList directly.
                switch(DataManager.instance.GetConquerorData(heroType).nConquerorEvolutionLevel)
                {
                    case 0:
                        Util.instance.SpineSkinChange(SubCharAnimation, "02_magician");
                        break;
                    case 1:
                        Util.instance.SpineSkinChange(SubCharAnimation, "02_magician2");
                        break;
                    case 2:
                        Util.instance.SpineSkinChange(SubCharAnimation, "02_magician3");
                        break;
                    case 3:
                        Util.instance.SpineSkinChange(SubCharAnimation, "02_magician4");
                        break;
                    case 4:
                        SubCharAnimation.skeletonDataAsset = Resources.Load<SkeletonDataAsset>("Spine/Sub/UniqueHeros/02_magician5/magicain5_SkeletonData");
                        SubCharAnimation.initialSkinName = "default";
                        SubCharAnimation.Initialize(true);
                        Util.instance.SpineSkinChange(SubCharAnimation, "witch5");
                        break;
                }
                break;    
            case DefineEnum.ConquerorType.Angel:
                switch(DataManager.instance.GetConquerorData(heroType).nConquerorEvolutionLevel)
                {
                    case 0:
                        Util.instance.SpineSkinChange(SubCharAnimation, "17_angel");
                        break;
                    case 1:
                        Util.instance.SpineSkinChange(SubCharAnimation, "17_angel2");
                        break;
                    case 2:
                        Util.instance.SpineSkinChange(SubCharAnimation, "17_angel3");
                        break;
                    case 3:
                        Util.instance.SpineSkinChange(SubCharAnimation, "17_angel4");
                        break;
                    case 4:
                        SubCharAnimation.skeletonDataAsset = Resources.Load<SkeletonDataAsset>("Spine/Sub/UniqueHeros/17_angel5/angel5_SkeletonData");
                        SubCharAnimation.initialSkinName = "default";
                        SubCharAnimation.Initialize(true);
                        Util.instance.SpineSkinChange(SubCharAnimation, "angel5");
                        break;
                }
                break;    
            case DefineEnum.ConquerorType.Warrior:
                switch(DataManager.instance.GetConquerorData(heroType).nConquerorEvolutionLevel)
                {
                    case 0:
                        Util.instance.SpineSkinChange(SubCharAnimation, "01_warrior");
                        break;
                    case 1:
                        Util.instance.SpineSkinChange(SubCharAnimation, "01_warrior2");
                        break;
                    case 2:
                        Util.instance.SpineSkinChange(SubCharAnimation, "01_warrior3");
                        break;
                    case 3:
                        Util.instance.SpineSkinChange(SubCharAnimation, "01_warrior4");
                        break;
                    case 4:
                        SubCharAnimation.skeletonDataAsset = Resources.Load<SkeletonDataAsset>("Spine/Sub/UniqueHeros/01_warrior5/warrior5_SkeletonData");
                        SubCharAnimation.initialSkinName = "default";
                        SubCharAnimation.Initialize(true);
                        Util.instance.SpineSkinChange(SubCharAnimation, "warrior5");
                        break;
                }
                break;
        }

        // Subscribed after any level-4 rebuild above, so the listener attaches to the state the
        // component holds at this point.
        SubCharAnimation.state.Complete += CompleteListener;
        // Starts the looping walk immediately, at the same per-type speed CompleteListener uses
        // after each attack.
        Util.instance.PlaySpineAnimation(SubCharAnimation, "walking", true, DM.CommonSubCharSpeed() + ((int)heroType * 0.005f));  
    }
}
