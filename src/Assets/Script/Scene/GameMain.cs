/*
 * Sets up and starts the main game scene. Awake runs first: it registers the scene with the shared
 * DataManager, resets fairy and conqueror stats, prepares animations and labels, and fills the
 * monster pool. Initialize then sizes the bottom UI to the screen, loads storage, fills the
 * conqueror slots and notification badges, blocks touch, and sets the loading state to Loading1.
 * LoadingUpdate returns early until enough real time has passed, so it has to be called
 * repeatedly. It moves from Loading1 to Loading2 to Complete, and only at Complete does it unblock
 * touch and show the start popups.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using DefineEnum;
using HDTextLanguage;
using HDModel;
using QuasaLio;
using Achievement;
using LanviRex;
using DormeBex;

public partial class GameMain : SceneBase
{	
	/// <summary>
	/// Cached DataManager singleton. Awake sets DM.GM to this scene, and nearly every step below
	/// reads or writes game state through it.
	/// </summary>
	private DataManager DM;
	
	public HDLabel mGoldLabel;
	public HDLabel mGoldStageLabel;
	public HDLabel mMagicStoneLabel;
	public HDLabel mWaveLabel;
	
	public UILabel mBlackGoldLabel;
	
		
	
	public GameObject mWaveUIObject;
	public GameObject mBlackUIObject;
	public TweenPosition m_TabObject;
	
	public UIWidget mBottomInfoWidget;
	
	public GameObject CharacterParent;
	public GameObject MissileParent;
	/// <summary>
	/// Set to the real startup time in Awake, as a baseline timestamp.
	/// </summary>
	private float m_fDataSaveTime;	
	
	public GameObject MonsterSpeechBubble;
	public GameObject heroSpeechBubble;
	public UIPanel GaugePanel;	//보스 HP 게이지
	public UILabel NextWaveTimeLabel;	//보스처치 타이머
	
	public GameObject AutoTextLabelObject;
	public GameObject AutoButton;	//자동진행 버튼
	
	public GameObject RevivalToAdButton;	//광고시청부활 버튼
	public GameObject RevivalToMagicStoneButton;	//마법석부활 버튼
	public UILabel PreWaveTimeLabel;	//사망후 남은 부활시간
	public GameObject FreeRevivalButton;	//숨겨진 무료부활 버튼
	
	public UILabel[] AttackHealLabel;	//초당 공격력, 체력회복
	
	public bool AutoNextFlag;	//다음부록으로 자동진행
	
	public CharacterTabScript CharacterTabObject;
	public StoreTabScript StoreTabObject;
	
	/// <summary>
	/// Reset to 0 in Awake.
	/// </summary>
	private float HeroDeathAfterLiveNowTime;

	//돈통사용을위한 처리
	public Transform MainCoinParent;
	public Transform NGUICoinParent;
	
	
	public  UICamera			 uicameras;		// Cache our camera that's relative to UI space.
	public  Camera				cameras;
	
	//오른쪽메인화면 히어로
	public GameObject FlowHero;
	public Spine.Unity.SkeletonAnimation FlowHeroSAnimation;
	public Spine.Unity.SkeletonAnimation FlowMonsterSAnimation;

	public UISprite StandardWidget;

	
	private bool RevivalButtonClickFlag;
	
	float	GameWaitTime = 0.0f;
	
	public Transform	camTransform;
	public Vector3		TopParentBackupPos;
	
	public bool SwordNoToMonsterFlag;

	public GameObject AttackerFairy;
	public Spine.Unity.SkeletonAnimation	AttackerFairyAnimation;
	public GameObject HealerFairy;
	public Spine.Unity.SkeletonAnimation	HealerFairyAnimation;


	public BackgroundManager BM;

	//AI 적용
	float	TickTime = 0;	//코드 최적화용
	
	float AIAttackHealHpPercent = 0;

	float	AutoUpgradeTickTime;
	float	AutoAchievementTickTime;
	float	AutoEquipemntTickTime;
	float	AutoSkillUpgrade;

	public float AutoBonusMissileTime;	//소드버블에서 설정

	public UILabel PlayRewardTimeLabel;
	public GameObject PlayRewardBackLight;
	
	public GameObject AchievementPop;
	public UILabel AchievementPopLabel;
	int LoseBackUpNowStage = 0;

	public GameObject AchievementAutoButton;	//자동진행 버튼

	public GameObject[] TabObjects;
	public GameObject TabBackgroundPanel;
	
	int InitTickCount = 0;

	public UIToggle StoreToggleObject;
	public UIToggle CharcterToggleObject;

	private bool	FirstPlayFlag;


	//보스전용
	public Transform m_TransformBossSprite1;
	public Transform m_TransformBossSprite2;
	public TweenPosition m_TweenBossSprite1;
	public TweenPosition m_TweenBossSprite2;



	
	
	public GameObject[] TabButtonObjects;
	public Transform TabChildBackground2;
	

	public GameObject ContinueButton;	//계속하기버튼 - 지속시간 끝났을때 뜸
	public UILabel ContinuButtonLabel;	//표시수치

	public GameObject HealerBackgroundEffect;
	public GameObject AttackerBackgroundEffect;

	


	//게임 다른곳 켤때 업데이트를 중단?
	bool ReviewPopupFlag = false;
	
	
	public GameObject LoadingPanel;
	public TweenPosition[] LoadingTweenPos;
	
	float loadingTime = 0f;
	
	public GameObject BossBottomUI;
	
	bool LoadingFinishFlag = false;
	
	
	public GameObject[]		NormalUIParent;
	
	
	long BossScore = 0;
	
	float bossStagePlayTime;
	int	bossStageUpStepLimitTime;
	
	MonsterObject BossMonsterObject;
	
	float bossPlayBackupTime;
	
	GameObject TreasureBackupObject;	//보물상자 나왔는지 계산용
	
	float PopupCreateTime = 0;
	int	BannerPopupIndex;


	public GameObject MonsterPoolParent;
	
	public UISprite LoadingPage;
	public TweenAlpha LoadingPageText;
	public TweenPosition LoadingPageSprite;
	public TweenAlpha LoadingPageBackground;

	public GameObject ForegroundBackground;	//스킬 사용시 잠깐 깜박시켜줄 녀석
	
	public GameObject FairyAuraObject;
	
	public bool LoadingCompleteFlag;
	
	bool LoadingDeleteObject = false;
	float LoadingDeleteWaitTime;
	
	public TweenPosition StageRankingNavigatorTP;
	public UILabel StageRankingNavigatorLabel;
	
	public UILabel StageRankingTitleLabel;
	public UILabel StageRankingScoreLabel;
	
	public GameObject InfiniteRankingSprite;
	public GameObject NormalRankingSprite;
	
	
	public GameObject InfiniteNavigatorObject;
	public UILabel InfiniteNaviMyScoreLabel;
	public UILabel InfiniteNaviDeadMonsterLabel;
	
	public TweenPosition InfiniteNewRecordNavigatorTP;
	public UILabel InfiniteNewrecordLabel;
	bool Newrecord;
	

	//무한던전 신이증서
	public UILabel InfiniteUpLabel;
	
	
	//중생부활 포인트
	public UILabel RebornPointLabel;

	public UILabel RebornButtonLabel;
	

	public GameObject RebornSprite;	//부활하는 연출 호출


	public GameObject ReborningTouchBlockObject;
	public bool ReborningFlag;
	public float ReborningTime;

	public Transform mHeroPos;

	/// <summary>
	/// Starts at End, so LoadingUpdate does nothing until Initialize sets Loading1. The states then
	/// advance Loading1 → Loading2 → Complete.
	/// </summary>
	MainLoadingState eLoadingState = MainLoadingState.End;
	/// <summary>
	/// Real-time stamp of the last loading state change. Each loading stage measures its wait from
	/// this value.
	/// </summary>
	float MainloadingTime = 0f;

	bool ReTryFlag = false;
	/// <summary>
	/// Holds DM.m_nNowWave as it was when Initialize ran.
	/// </summary>
	int ReTryBackupWave = 0;

	bool PackagePopupCreateFlag = false;
	
	
	
	public GameObject PlayRewardButtonObject;	//게임 옆 플레이 보상으로 돌아가는 버튼

	public UILabel RevivalToAdLabel;
	public UILabel RevivalToMagicStoneLabel;
	public UILabel RevivalToFreeLabel;
	
	public UILabel RevivalPackageLabel;	//부활 체크시 패키지 상품 정보 표시
	
	

	public GameObject DieTImeBackgroundObject;
	public UILabel RevivalTabButtonLabel;
	bool BossStageFlag;
	
	
	public GameObject NaverCafeButtonObject;	//네이버 카페 바로가기 버튼
	
	
	bool InfiniteDungeonPackageFlag = false;
	
	public Transform mParticleParent;
	public Transform mUIParticleParent;
	
	
	//골드 쏟아지는 녀석 관련
	public GameObject mCoinBoxParent;
	public Transform mCoinBoxTrans;
	public CoinBoxState mCoinBoxState = CoinBoxState.None;
	public float CoinAniTime;
	
	//블랙골드 쏟아지는 녀석 관련
	public GameObject mBlackCoinBoxParent;
	public Transform mBlackCoinBoxTrans;
	public CoinBoxState mBlackCoinBoxState = CoinBoxState.None;
	public float BlackCoinAniTime;
	
	//증표관련
	public GameObject mGoldStageCoinBoxParent;
	public Transform mGoldStageCoinBoxTrans;
	public CoinBoxState mGoldStageCoinBoxState = CoinBoxState.None;
	public float GoldStageCoinAniTime;
	
	public GameObject mSpecialDungeonButton;	//스페셜 던전 보상상자 나왔을때 빛나는 선글라스끼는 스파이
	public Transform mHeroObjectTrans;
	public HeroObject mHeroObject;
	public Transform[] mMonStartPoints;
	
	//히어로 모션에 따른 히트위젯 변화를 줄 히트박스 위젯,
	public UIWidget mDashWidget;
	public UIWidget mAttackWidget;
	Vector3 mDashRealSize;
	Vector3 mAttackRealSize;
	public Vector4 mAttackRect;
	public Vector4 mDashRect;
	
	public Spine.Unity.SkeletonAnimation HeroFootAni;
	
	//20141219_UI전면개편사항... 모든 탭을 이곳에 두고 할 수는 있지만... 정리가 힘들어져서... 따로만들어서 여기서 뷰갯수만 제어합니다... 나머지 처리는 각각 탭 스크립트에서 하게 됩니다!
	public SkillTabScript mSkillTabObject;	//20150820_특전 탭 추가
	public EquipCharacterScript mEquipTabObject;
	public PetTabScript mPetTabObject;
	public RevivalTabScript mRevivalTabObject;
	
	//20141010_일반던전 히어로 스킬쿨타임 그리기
	public UISprite[] mSkillUseRemainSprites;
	public UISprite[] mSkillCoolTimeSprites;
	public GameObject[] mSkillLockObjects;
	public HDLabel[] mSkillLockLabels;	//레벨 해금표시 표시용 레이블
	
	public UISlider[] mAbilitySliders;
	public HDLabel[] mAbilityLabels;
	
	//20141010_월드보스 던전 히어로 스킬쿨타임 그리기
	public UISprite[] mSPSkillUseRemainSprites;
	public UISprite[] mSPSkillCoolTimeSprites;
	public GameObject[] mSPSkillLockObjects;
	public HDLabel[] mSPSkillLockLabels;	//레벨 해금표시 표시용 레이블
	public HDLabel mSPGameTimeLabel;
	public UISlider mSPTimeSlider;
	
	
	public UISlider[] mSPAbilitySliders;
	public HDLabel[] mSPAbilityLabels;
	
	public UIWidget TopParent;
	public UIWidget BottomParent;
	
	
	public BackgroundManager mBackManager;
	//광대 용병
	public SubHeroObject[] mConquerorHeros;
	public Transform[] mHeroPositions;
	public Transform CharacterParentPos;	//원래 히어로사망시 부활 위치를 저장로도 사용했는데... 쓰는 것같지 않고... 여기는 코인 나루는 연출 부모로 사용중
	public GameObject mGoldObject;
	public GameObject mBlackGoldObject;
	public GameObject mGoldStageGoldObject;
	public GameObject mMagicStoneObject;
	public GameObject ConnectRewardButtonObject;
	public GameObject PreferencesObject;
	public GameObject WaveObject;
	
	public GameObject FlowObject;
	public GameObject MissionButtonObject;
	public GameObject StartButtonObject;
	public GameObject ArtifactButtonObject;
	public GameObject SpeicalDungeonButtonObject;
	
	public GameObject NormalBottomTabObject;
	public GameObject NormalBottomSkillObject;
	public GameObject SpecialDungeonBottomObject;
	
	public UISprite AutoSkillCheck;
	
	//20150117_코스츔 파티클
	public ParticleSystem CostumeChangeParticle;
	
	public HDLabel[] SingleBuffTimeLabel;
	//20141010_월드보스 던전 버프 쿨타임
	public HDLabel[] SPBuffTimeLabel;
	
	//보물상자
	public GameObject AdButton;
	public UISprite AdButtonSprite;
	public UIButton AdButtonButton;
	
	//랭킹
	public GameObject RankingUIParent;
	public HDLabel RankCountLabel;
	public HDLabel RankNameLabel;
	public HDLabel RankCommentLabel;
	
	//스페셜던전
	public GameObject SpecialDungeonNotiSprite;
	
	//아티팩트
	public GameObject ArtifactUIParent;
	public HDLabel DungeonTitleLabel;
	public GameObject ArtifactUseLabelObject;
	public UISprite ArtifactUISprite1;
	public UISprite ArtifactUISprite2;
	public HDLabel ArtifactUILevelLabel1;
	public HDLabel ArtifactUILevelLabel2;
	
	public GameObject MailBoxNotiSprite;
	public GameObject MailBoxObject;
	
	public GameObject StoreNotiSprite;	//상품 쿠폰
	
	/// <summary>
	/// Starts at 5 seconds.
	/// </summary>
	float fStoreNotiCheckTime = 5f;	//상품 출력 시간 체크 시간
	
	public HDLabel RankingLabel;
	public HDLabel RankingNicknameLabel;
	public HDLabel RankingInfoLabel;
	
	public GameObject EquipNotiSprite;
	public GameObject PetNotiSprite;
	
	public GameObject AchievementNotiSprite;
	public GameObject ArtifactNotiSprite;
	
	
		
	public HDLabel AfterSpeedLabel;
	public GameObject AfterSpeedObject;
	bool isAdMagicStone = false;
	
	
	/// <summary>
	/// Pads two integers to two digits each, e.g. 5 and 7 become "05:07".
	/// </summary>
	string TimeFormat = "{0:d2}:{1:d2}";
	/// <summary>
	/// Same as TimeFormat but wrapped in NGUI [i]…[-] markup, so the time is shown in italics.
	/// </summary>
	string PlayRewardTimeFormat = "[i]{0:d2}:{1:d2}[-]";
	
	/// <summary>
	/// Groups thousands with commas, e.g. 1234567 becomes "1,234,567", and 0 still prints "0".
	/// </summary>
	private string GoldFormat = "{0:#,##0}";
	
	int gameRemainTime;	//버프 시간 표시
	
	/// <summary>
	/// One cooldown value for each of the four conqueror slots.
	/// </summary>
	float[] ConquerorSKillCoolTime = new float[4];	//광대 스킬 쿨타임
	
	//중복사용 객체 생성 방지
	StringBuilder dpsSB;
	
	//DPS변화 표시 부모
	public GameObject mDPSChangeParentObject;
	public UIWidget mDPSChangeParentWidget;
	public TweenScale mDPSChangeBackTS;
	public TweenColor mDPSChangeLabelTC;
	public TweenColor mDPSChangeWSpriteFrontTC;
	public TweenColor mDPSChangeWSpriteBackTC;
	public UILabel mDPSChangeLabel;
	public TweenPosition mDPSChangeDungeonLabelTP;
	public TweenAlpha mDPSChangeDungeonLabelTA;
	
	//dps 조정을 위한 디버그용
	public HDLabel mDungeonLabel;
	
	public DPSAnimationType mDPSAniType = DPSAnimationType.None;
	float DPSAniTime;
	public long mPrevDPSScore;
	public long mNowDPSScore;
	public long mDistance;
	long mNowScreenScore;
	
	/// <summary>
	/// Starts at CommonHeader.InfomationRefreshTime, and Initialize sets it to that value again.
	/// </summary>
	public float mRankingInfoRefreshTime = CommonHeader.InfomationRefreshTime;
	private int backupSubHeroCount = -1;
	
	float ActiveWaitTime;
	
	public GameObject[] LockObjects;
	public GameObject[] BuffUseSprites;
	public GameObject PauseButtonObject;
	
	public GameObject BatterySavingModeObject;
	public UILabel BSMHourLabel;
	public GameObject BSMColonLabel;
	bool BSMColonFlag;
	public UILabel BSMMinLabel;
	public GameObject BSMEquipBoxFullObject;
	public GameObject BSMRebornPossibleObject;
	public GameObject BSMRewardPossibleObject;
	public HDLabel BSMWaveLabel;
	
	public GameObject DailyRewardButton;
	
	int WorldNumber;
	int WaitTimeBackup;
	float IDMonsterIndex;
	float IDCreateTime;
	bool HideInitFlag;
	bool ComebackFlag;
	StoreBuffType nowBuffAdsType;
	VerificationState mVerificationState;
	int vocCount;
	
	public ArtifactType ArtifactUseType1 = ArtifactType.None;
	public ArtifactType ArtifactUseType2 = ArtifactType.None;
	
	/// <summary>
	/// These three start at -1, a value a clock field cannot hold.
	/// </summary>
	int BSMSecTime = -1;
	int BSMMinTime = -1;
	int BSMHourTime = -1;
	int[] backupSeconds = new int[3];
	
	void Awake()
	{
		// Caps rendering at 60 frames per second.
		Application.targetFrameRate = 60;
		
		DM = DataManager.instance;
		// Registers this scene with the shared DataManager before anything below uses DM.
		DM.GM = this;
		
		HealerBackgroundEffect.SetActive(false);
		AttackerBackgroundEffect.SetActive(false);
		
		// Fairy abilities and conqueror stats are reset here, before Initialize or the loading
		// steps read them.
		DM.FairyAbilityInitialize();
		DM.ConquerorStatReset();
		
		
		//돈통 2014. 11. 13  - 사용할때마다 새생성 되는 상황 최대한 예외로 만드는 형태...
		DM.CoinParent = MainCoinParent;
		
		// The hero and its foot animation are both scaled to 0.5, so they stay the same size
		// relative to each other.
		Util.instance.setScale(mHeroObject.gameObject, new Vector3(0.5f, 0.5f, 0.5f));
		Util.instance.setScale(HeroFootAni.gameObject, new Vector3(0.5f, 0.5f, 0.5f));
		DataManager.instance.mHeroObject = mHeroObject;
		
		// Both fairies share a single scale of 0.7.
		float FairyScale = 0.7f;
		Util.instance.setScale(AttackerFairy, new Vector3(FairyScale, FairyScale,FairyScale));
		Util.instance.setScale(HealerFairy, new Vector3(FairyScale, FairyScale,FairyScale));
		
		DM.LocalTime = 0f;
		
		// Clears the counters to "0" until real values are written.
		mGoldLabel.ForceText("0");
		mMagicStoneLabel.ForceText("0");
		mWaveLabel.ForceText("0");
		mGoldStageLabel.ForceText("0");
		
		// Stores the gold, magic stone and wave labels in DM.CountUILabel, indexed by
		// GameCountUIType, so DataManager code can update them. mGoldStageLabel is reset above but
		// not registered here.
		DM.CountUILabel[(int)GameCountUIType.GOLD] = mGoldLabel;
		DM.CountUILabel[(int)GameCountUIType.MAGICSTONE] = mMagicStoneLabel;
		DM.CountUILabel[(int)GameCountUIType.WAVE] = mWaveLabel;

		// Baseline timestamp for data saving, taken in unscaled real time.
		m_fDataSaveTime = Time.realtimeSinceStartup;
	
		HeroDeathAfterLiveNowTime = 0f;

		// The skeleton asset is swapped to "petg1", and Initialize(true) rebuilds the skeleton
		// from that asset. This has to happen before PlaySpineAnimation, or the animation would
		// start on the old skeleton.
		AttackerFairyAnimation.skeletonDataAsset = DM.GetPetSkeletonDataAsset("petg1");
		AttackerFairyAnimation.Initialize(true);

		Util.instance.PlaySpineAnimation(AttackerFairyAnimation, "running", true, DM.CommonSubCharSpeed());

		HealerFairyAnimation.skeletonDataAsset = DM.GetPetSkeletonDataAsset("petf1");
		HealerFairyAnimation.Initialize(true);

		Util.instance.PlaySpineAnimation(HealerFairyAnimation, "attack", true, DM.CommonSubCharSpeed());
		
		// Both Complete handlers fire each time the running or attack loop finishes one pass.
		AttackerFairyAnimation.state.Complete += AttackerFairyAnimationCompleteListener;
		HealerFairyAnimation.state.Complete += HealerFairyAnimationCompleteListener;
		

		// Every tab object is switched on at start.
		for(int i = 0; i < TabObjects.Length; i++)
		{
			TabObjects[i].SetActive(true);
		}

		AchievementPop.SetActive(false);

		// Effects are initialized first, then the monster pool is built and emptied, so the scene
		// starts with no monsters active.
		EffectManager.instance.EffectInitialize();
		DM.MonsterPoolInitialize();
		DM.MonsterPoolClear();

		// Places the foreground flash object at a fixed x of 2000 with unit scale.
		Util.instance.setPosition(ForegroundBackground, new Vector3(2000, 640, -1));
		Util.instance.setScale(ForegroundBackground, new Vector3(1,1,1));
		
		// Shows the stored rebirth points in thousands-grouped format.
		RebornPointLabel.text = string.Format(CommonHeader.GoldFormat, DM.sRebirthPoint.Value);
		
		dpsSB = new StringBuilder();
	}	

	protected	override	void Initialize()
	{

		// 0.5625 is 9/16. Screens that are as wide as 9:16 portrait or wider take this branch.
		// Example: with a 720×1280 screen and TopParent.height 440, height is 1280 − 440 = 840,
		// rate is 840/840 = 1, and width is 720. The bottom area keeps the 720:840 proportion.
		if((float)DM.ScreenSize.x / DM.ScreenSize.y >= 0.5625f)
		{
			BottomParent.height = (int)DM.ScreenSize.y - TopParent.height;
			
			float rate = (float)BottomParent.height / 840f;
			
			BottomParent.width = (int)(720 * rate);
			// In NGUI's centered coordinates, half the screen height is the top edge. Subtracting
			// TopParent.height places the bottom area directly under the top bar.
			BottomParent.gameObject.transform.localPosition = new Vector3(0f, DM.ScreenSize.y / 2f - TopParent.height, 0f);
			BottomParent.gameObject.SetActive(true);
		}
		else
		{
			//2015. 04. 25 - 원래는 레포터 블럭 아래쪽에 가리는 스테이터스 있음 상황 예외 안드와 아이폰 같이 대처
			BottomParent.width = (int)DM.ScreenSize.x;
			BottomParent.height = (int)DM.ScreenSize.y - TopParent.height;
			BottomParent.gameObject.transform.localPosition = new Vector3(0f, DM.ScreenSize.y / 2f - TopParent.height, 0f);
			BottomParent.gameObject.SetActive(true);
		}
		
		// Publishes the final bottom area size through DM for other code to read.
		DM.BottomSize = new Vector2(BottomParent.width, BottomParent.height);
		
		// Both save flags are cleared before StorageInitialize loads the stored data.
		DM.m_bNowSavingFlag = false;
		DM.NotSaveFlag = false;
		
		
		//장비, 소지금, 스토어 불러오고 옵션 설정 및 게임 준비 - 불러오기 끝난 시점
		DM.StorageInitialize();
		
		DM.StoreCellRefresh = false;

		// Sets up the wave, then sets the game state to NONE and the result to WIN before any
		// round starts.
		WaveInit();
		
		DM.m_eGameState = GameState.NONE;

		DM.m_eGameResultType = GameResultType.WIN;

		AutoButton.SetActive(true);

		DM.BuffInitialize();
		
		// The play-reward glow and its battery-saving-mode twin always follow the same flag.
		if(DM.PlayRewardAllCompleteFlag)
		{
			PlayRewardBackLight.SetActive(true);
			BSMRewardPossibleObject.SetActive(true);
		}
		else
		{
			PlayRewardBackLight.SetActive(false);
			BSMRewardPossibleObject.SetActive(false);
		}
		
		
		// Setting alpha to 0 hides both weapon slots on the side-screen hero.
		FlowHeroSAnimation.skeleton.FindSlot("weapon1").a = 0f;
		FlowHeroSAnimation.skeleton.FindSlot("weapon2").a = 0f;
		
		// The tab loading coroutine starts before the tutorial. Part 1 of the tutorial only starts
		// if its first progress flag is still false.
		StartCoroutine(TabLoadProcess());
		
		//튜토리얼 시작 - 게임 과정에 맞춰서 바꿔주는 함수, TabLoadProcess와 연결
		if(!DataManager.instance.m_bTutorialProgress[0])
		{
			TutorialManager.instance.TutorialStart(TutorialType.Part1);
		}
		
		// Turns on the character toggle and opens the character stat view as the first tab.
		CharcterToggleObject.Set(true, true);
		ClickCharacterStatButton();
		//최고 달성 웨이브를 100으로 나눈값만큼 1을 더한 만큼 그림이 나온다.
		int loadingImageValue = Mathf.CeilToInt((float)DM.mHighRevivalWave / 100f) + 1;
		
		// The two loading tween pieces start fully outside their own widths, one to the left at
		// −width and one to the right at width + 1.
		LoadingTweenPos[0].from = new Vector3(-LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width, 0, 0);
		LoadingTweenPos[1].from = new Vector3(LoadingTweenPos[1].gameObject.GetComponent<UISprite>().width + 1, 0, 0);
		
		DM.FairyAttackSpriteChange();


		ReTryBackupWave = DM.m_nNowWave;
		
		
		// The mail badge is visible only when the mail list is not empty.
		if(DM.vMailList.Count == 0)
			MailBoxNotiSprite.SetActive(false);
		else
			MailBoxNotiSprite.SetActive(true);
		
		
		if(!string.IsNullOrEmpty(DM.UniqueID))		//만약 유니크 아이디가 있다면, 자동환급 소지금 업데이트를 하기 위해 호출함.
		{
			Web_AutoReward Webtemp = new Web_AutoReward();
			LanviRex.NetworkManager.instance.Web_Request(Webtemp, false);
		}

		// Arms the loading state machine. LoadingUpdate waits relative to this timestamp.
		eLoadingState = MainLoadingState.Loading1;
		MainloadingTime = Time.realtimeSinceStartup;

		// Records the world-space sizes of the dash and attack hit widgets once, while they are in
		// their initial state.
		mDashRealSize = NGUIMath.CalculateAbsoluteWidgetBounds(mDashWidget.transform).size;
		mAttackRealSize = NGUIMath.CalculateAbsoluteWidgetBounds(mAttackWidget.transform).size;

		// Stores the camera's starting local position.
		TopParentBackupPos = camTransform.localPosition;
		
		
		
		//배경속도 초기화
		DM.mBackMapSpeed[0] = Util.instance.getFieldSize() * CommonHeader.BackMapSpeed[0];
		DM.mBackMapSpeed[1] = Util.instance.getFieldSize() * CommonHeader.BackMapSpeed[1];
		DM.mBackMapSpeed[(int)BackMapIndex.Ground] = Util.instance.getFieldSize() * CommonHeader.BackMapSpeed[(int)BackMapIndex.Ground];
		
		// The UI is refreshed before skills and artifact abilities are recalculated.
		CommonUIRefresh(UIRefreshType.All);

		SkillInit();
		DM.ArtifactAbilityRefresh();

		// Iterates once per conqueror data entry. Slot i takes the type at position i of the order
		// list, and slots past the end of the order list are hidden. mConquerorHeros must
		// therefore have at least as many slots as there are data entries.
		for(int i = 0; i < DM.m_vConquerorDataList.Count; i++)
		{
			if(DM.vConquerorOrderList.Count > i)
			{
				mConquerorHeros[i].Setting((ConquerorType)DM.vConquerorOrderList[i]);
				
				// Only unlocked conquerors are activated and animated. A locked conqueror is
				// configured but not activated here.
				if(DM.m_vConquerorDataList[(ConquerorType)DM.vConquerorOrderList[i]].bConquerorUnlockFlag == true)
				{
					mConquerorHeros[i].gameObject.SetActive(true);
					// Each slot walks 0.005 faster than the one before it, e.g. slot 3 runs at
					// base speed + 0.015.
					Util.instance.PlaySpineAnimation(mConquerorHeros[i].SubCharAnimation, "walking", true, (DM.CommonSubCharSpeed() + (i * 0.005f)));
					mConquerorHeros[i].ChangeSubSkin();
				}
			}
			else
			{
				mConquerorHeros[i].gameObject.SetActive(false);
			}
		}

		// Positions the heroes with argument 0, then initializes the background.
		HeroPositionSetting(0);
		
		mBackManager.Init();

		ComebackRewardProcess();

		//히어로 위치에 따른 미사일 발사 위치 결정
		SkillTabAbilityRefresh(5);

		// The ad button is shown only when more than TreasureWaitTime seconds have passed since
		// the last treasure and the best wave is above 10. This code only ever turns it on.
		if((HDTime.Time - DM.mLastTreasureTime).TotalSeconds > CommonHeader.TreasureWaitTime && DM.sBestWave.Value > 10)
		{
			AdButton.SetActive(true);
		}
		
		//튜토리얼이 끝난 시점이고 스페셜던전 도전가능이면서 티켓이 많을때
		mRankingInfoRefreshTime = CommonHeader.InfomationRefreshTime;
		
		// The badge is hidden first. Any one of the checks below can turn it on, and all of them
		// require at least SpecialModeLimitWave.
		SpecialDungeonNotiSprite.SetActive(false);
		if(DM.sBestWave.Value >= CommonHeader.SpecialModeLimitWave)
		{
			// Each dungeon check needs both enough tickets of its own kind and a best wave at or
			// above that dungeon's own limit.
			if(DM.sBossTicket.Value >= CommonHeader.WorldBossUseTicket 
				&& DM.sBestWave.Value >= CommonHeader.BossDungeonLimitWave)
			{
				SpecialDungeonNotiSprite.SetActive(true);
			}
			
			if(DM.sInfiniteTicket.Value >= CommonHeader.InfiniteUseTicket
				&& DM.sBestWave.Value >= CommonHeader.InfiniteDungeonLimitWave)
			{
				SpecialDungeonNotiSprite.SetActive(true);
			}
			
			if(DM.sGoldTicket.Value >= CommonHeader.GoldStageUseTicket
				&& DM.sBestWave.Value >= CommonHeader.GoldDungeonLimitWave)
			{
				SpecialDungeonNotiSprite.SetActive(true);
			}
			
			if(DM.sBestWave.Value >= CommonHeader.ExploreModeLimitWave)
			{
				for(int i = 0; i < DM.vExploreInfo.Count; ++i )
				{
					// An exploration counts as finished when it is active and has no remaining
					// time. The first finished one is enough to show the badge.
					if(DM.vExploreInfo[i].bIsExplore && DM.vExploreInfo[i].nRemainTime <= 0f)
					{
						SpecialDungeonNotiSprite.SetActive(true);
						break;
					}
				}
			}
		}
		else
		{
			SpecialDungeonNotiSprite.SetActive(false);
		}
		

		// Input stays blocked during loading. The Loading2 step unblocks it.
		DM.TouchBlock(true, false);
		
		//랭킹 매니저기능상 여기서 호출해줘야 함
		RankingManager.Instance.RankingInfoInit();
		
		Assets.SimpleAndroidNotifications.NotificationManager.CancelAll();
		
		// Recomputes the equipment, pet, achievement and artifact badges.
		DM.EquipNotiRefresh();
		DM.PetNotiRefresh();
		DM.AchievementNotiRefresh();
		DM.ArtifactNotiRefresh();
		
		// Red NGUI color markup around the speed multiplier, e.g. a value of 2 shows "2X ▶▶".
		AfterSpeedLabel.ForceText(string.Format("[FF0000]{0}X ▶▶[-]", CommonHeader.ClearAfterSpeed));
		AfterSpeedObject.SetActive(false);
		
		
		// Placeholder ranking text that stays until ranking data is filled in.
		RankingLabel.ForceText(TextManager.instance.GetText("MyRankingEmptyText"));
		RankingNicknameLabel.ForceText(DM.mNickName);
		RankingInfoLabel.ForceText(TextManager.instance.GetText("MyRankingEmptyText2"));
		
		
		//2.2.9보류건 - 메인씬 시작까지 보호장막건
		//패키지 마저 구매해야할 녀석 들에 대하여...
		for(int i = DM.vPackageHeroBuyBackupList.Count - 1; i >= 0; --i)
		{
			// If the conqueror's evolution level has already reached the level the package grants,
			// the pending entry is dropped. Otherwise the purchase handling is run again for that
			// product with true.
			if(DM.m_vConquerorDataList[DM.vPackageHeroBuyBackupList[i].eBuyHeroType].nConquerorEvolutionLevel >=
			   DM.GetConquerorLevelToPackage((Purchaser.IAPProduct)DM.vPackageHeroBuyBackupList[i].nStar))
			{
				DM.vPackageHeroBuyBackupList.Remove(DM.vPackageHeroBuyBackupList[i]);
				
			}
			else
			{
				QuasaLio.StoreManager.instance.PurchaseDelegator((Purchaser.IAPProduct)DM.vPackageHeroBuyBackupList[i].nStar, true);
			}
		}
	}

	
	void LoadingUpdate()
	{
		// Only Loading1 and Loading2 do any work.
		if(eLoadingState == MainLoadingState.Complete || eLoadingState == MainLoadingState.End)
		{
			return;
		}
		
		switch(eLoadingState)
		{
		case MainLoadingState.Loading1:
			// Loading1 waits 0.5 seconds of real time after Initialize.
			if(Time.realtimeSinceStartup - MainloadingTime < 0.5f)
				return;
			
			// The sprite's end x is half the background width plus half the sprite width. Example:
			// a background 720 wide and a sprite 100 wide give 360 + 50 = 410.
			LoadingPageSprite.to = new Vector3(LoadingPageBackground.gameObject.GetComponent<UISprite>().width * 0.5f + LoadingPageSprite.gameObject.GetComponent<UISprite>().width * 0.5f,
			                                   0, 0);
			
			LoadingPageText.Play(true);
			LoadingPageSprite.Play(true);
			LoadingPageBackground.Play(true);
			
			// Restamps the time, so Loading2 waits another second from here, at least 1.5 seconds
			// after Initialize in total.
			MainloadingTime = Time.realtimeSinceStartup;
			
			eLoadingState = MainLoadingState.Loading2;

			// Runs only on the very first play. The flag is cleared first, so this block runs
			// once.
			if(DM.m_bFirstPlayFlag)	//최초 실행
			{
				DM.m_bFirstPlayFlag = false;

				//업적 돈 마이너스 보정을 위한 처리
				DM.StoreAndAchievAddGold(0);
				// Installs the starting item for each of the five equipment slots and both pet
				// types.
				DM.InstallEquip(EquipType.WeaponL, DM.StartEquipment(EquipType.WeaponL));
				DM.InstallEquip(EquipType.WeaponR	, DM.StartEquipment(EquipType.WeaponR));
				DM.InstallEquip(EquipType.Head	, DM.StartEquipment(EquipType.Head));
				DM.InstallEquip(EquipType.Jacket	, DM.StartEquipment(EquipType.Jacket));
				DM.InstallEquip(EquipType.Knife	, DM.StartEquipment(EquipType.Knife));
				DM.InstallPet(PetType.Grounder	, DM.StartPet(PetType.Grounder));
				DM.InstallPet(PetType.Flyer		, DM.StartPet(PetType.Flyer));
				
				// Adds an entry keyed by the current count with value 0. Example: an empty
				// collection gets key 0.
				DM.vWorldBossStageData.Add(DM.vWorldBossStageData.Count, 0);
				DM.vGoldStageData.Add(DM.vGoldStageData.Count, 0);
				
				// The first costume is marked as both bought and in use.
				DM.vCostumeInfo[0].bBuyFlag = true;
				DM.vCostumeInfo[0].bUseFlag = true;
				DM.FixBlackMarket();
			}
			
			// Stats are refreshed after any starting gear is installed, so the gear is included.
			DM.HeroStatRefresh(true);

			//용병 초기화가 먼제 다월드를 결정하기 때문
			CharacterPositionSetting();
			
			mBackManager.Init();
			
			
			break;
		case MainLoadingState.Loading2:
			if(Time.realtimeSinceStartup - MainloadingTime < 1f)
				return;
			
			//로딩한지 1초 지난 시점을 완료 시점 판정으로 밀기
			LoadingPage.gameObject.SetActive(false);
			Indicator.instance.SetIndicator(false);
			
			LoadingCompleteFlag = true;

			
			eLoadingState = MainLoadingState.Complete;
			
			// The event popup opens every time. The banner and package offers need a best wave
			// above 10.
			EventPopup popup = PopupManager.instance.CreatePopup<EventPopup>(PopupType.EventPopup);
			popup.Setting();
			
			if(DataManager.instance.sBestWave.Value > 10)
			{
				BannerPopup popup2 = PopupManager.instance.CreatePopup<BannerPopup>(PopupType.BannerPopup);
				popup2.Setting();
				
				
				//광고 이벤트...
				if(DM.sBestWave.Value < 150)
				{
					//펫 팩키지가 없다! - 중간에 광고가 떠서 구매하지 못할수도 있기에 조건 체크 한번씩 한다.
					if(DM.vPackageStoreBuyCountList[0] == 0)
					{
						PackagePopup AMRPopup = PopupManager.instance.CreatePopup<PackagePopup>(PopupType.PackagePopup);
						AMRPopup.Setting(DefineEnum.PackagePopupType.Pet);
					}
					//장비 팩키지가 없다
					else if(DM.vPackageStoreBuyCountList[1] == 0)
					{
						PackagePopup AMRPopup = PopupManager.instance.CreatePopup<PackagePopup>(PopupType.PackagePopup);
						AMRPopup.Setting(DefineEnum.PackagePopupType.Equip);
					}
				}
			}
			
			
			HDSceneManager.instance.SceneLoadingObject.SetActive(false);
			
			// Unblocks the touch input that Initialize blocked.
			DM.TouchBlock(false, false);
			
			// Stops any playing music, then starts BGM 1.
			HDSound.Instance.StopBGM();
			HDSound.Instance.PlayBGM(1);
			
			ContentsLockCheck();


			// Upgrade costs are recomputed for every hero stat type before UpgradePossibleRefresh
			// reads them.
			for(int i = 0; i < (int)HeroStatType.Count; i++)
			{
				DM.CharUpGoldRefresh((HeroStatType)i);
			}
			
			CharacterTabObject.UpgradePossibleRefresh();
			
			//한달... 
			if((DM.mAttend28RewardLastGotDate.Month < HDTime.Time.Month) ||
			   (DM.mAttend28RewardLastGotDate.Month == HDTime.Time.Month && DM.mAttend28RewardLastGotDate.Day < HDTime.Time.Day) ||
			   (DM.mAttend28RewardLastGotDate.Year < HDTime.Time.Year))
			{
				DM.mAttend28RewardLastGotDate = HDTime.Time;
			}
			
			break;
		}
	}
}
