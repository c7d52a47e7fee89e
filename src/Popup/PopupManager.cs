/*
 * Runs a stack of popups drawn over the game UI. Start registers one pre-placed popup component
 * for each PopupType. The create calls look up or instantiate a popup, parent it under
 * PopupParent, give it a render queue and panel depth above every open popup, and append it to
 * PopupList, whose last entry is the top popup. A dim background sprite fades in when the first
 * popup opens and is cleared when the last one closes, and TouchBlockingObject is switched on
 * while popups are open. Toasts use a separate storage and their own wrapping depth counters, and
 * never enter PopupList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace DormeBex
{
    /// <summary>
    /// A scene component reached through the static instance property; all popup bookkeeping lives
    /// in this one object's fields.
    /// </summary>
    public class PopupManager : MonoBehaviour
	{
		#region PopupManager - Property
		public GameObject PopupParent; /// 팝업들이 생성될 부모 오브젝트
		public UISprite Bakcground; /// 팝업 생성시 사용될 반투명 배경 스프라이트
		public int PopupCreateTotalNumber; /// 팝업 생성시 사용될 고유번호
        /// <summary>
        /// Switched on by every create path and switched off in DeletePopup once PopupList is
        /// empty; PopupSetting looks it up by name only when nothing is assigned.
        /// </summary>
        public GameObject TouchBlockingObject;
		
		/// <summary>
		/// PopupReset puts this back to 3550 and every delete lowers it by 50. The render queue of
		/// a new popup is computed by getTopPanelDepth from the popups that are open.
		/// </summary>
		[HideInInspector] public int PanelDepth = 3550;			/// 팝업 시스템 전체 패널 뎁스
		/// <summary>
		/// PopupReset puts this back to 50 and every delete lowers it by 3, matching the step
		/// getTopNGUIDepth uses between stacked popups.
		/// </summary>
		[HideInInspector] public int PopupCreateTotalPanelDepthNumber = 50; /// 팝업에 의해 차지되는 NGUI 패널 뎁스값(Pop-up System이 차지하는 최대 패널 뎁스값 = SortingLayer(15)의 3550 + 500) 
		/// <summary>
		/// AddToastObject raises this by 2 per toast and sets it back to 4001 once it reaches 4050.
		/// </summary>
		[HideInInspector] public int ToastPanelDepth = 4001;                 /// 토스트 출력 UI의 패널 뎁스
		/// <summary>
		/// Raised by 1 per toast and set back to 55 together with ToastPanelDepth.
		/// </summary>
		[HideInInspector] public int ToastCreateTotalPanelDepthNumber = 55;  /// 토스트 시스템이 차지하는 패널 뎁스값(SortingLayer(15), 4001 + 55);
		
		/// <summary>
		/// Cache for the instance property; it stays null until the property is read.
		/// </summary>
		private static PopupManager _instance;
		
		/// <summary>
		/// Insertion order is stacking order: the last element is treated as the top popup by the
		/// back key handler, GetTopDepthPopupType and the PrevDelete/Push paths.
		/// </summary>
		private List<PopupBase> PopupList; /// 생성된 팝업을 Stack으로 관리해줄 리스트 변수
		/// <summary>
		/// The two old create paths set this to true and return early while it is true; any add or
		/// delete sets it back to false, so a deferred add keeps it true until its coroutine
		/// finishes.
		/// </summary>
		[HideInInspector] public bool PopupUseTouchImpossible; /// 팝업 연출 도중에는 다른 팝업의 생성을 막기위한 변수 
		/// <summary>
		/// Resources path that the two-argument CreatePopup instantiates from.
		/// </summary>
		private string PopupPath; /// 팝업 Prefab을 불러오기 위한 경로 변수
		/// <summary>
		/// Index i must hold the popup whose PopupType value is i, in the order Start registers
		/// them; the array needs at least 41 entries or Start throws IndexOutOfRangeException.
		/// </summary>
		public GameObject[] PopupObjects;
		
		/// <summary>
		/// Filled in Awake; CreateToast takes toast objects from it and DeletePrevToast walks its
		/// Storage array.
		/// </summary>
		[HideInInspector] public HDStorageObject<ToastPopup> ToastPopups;
        public bool mBlockFlag;
		/// <summary>
		/// Resolves lazily: first the cached field, then any PopupManager already in the scene, and
		/// only then a new one on a fresh GameObject.
		/// </summary>
		public static PopupManager instance
		{
			get
			{
				if ( _instance == null)
				{
					_instance = FindObjectOfType<PopupManager>();
	 
					if ( _instance == null )
					{
						GameObject container = new GameObject( "PopupManager" );
						// Only a container created here is kept across scene loads; a manager
						// found in the scene keeps its normal lifetime.
						DontDestroyOnLoad( container );
						_instance = container.AddComponent<PopupManager>();
					}
				}
				return _instance;
			}
		}

		#endregion

		#region PopupManager - Method

		/// <summary>
		/// Dictionary.Add throws ArgumentException when the type is already a key, so Start clears
		/// the map before it registers anything.
		/// </summary>
		void Add<T>(DefineEnum.PopupType type, T value) where T : class
		{
			mPopupGeneric.Add(type, value);
		}

		/// <summary>
		/// One entry per PopupType, holding that popup's component as a plain object; GetValue
		/// casts it back to the requested class.
		/// </summary>
		private Dictionary<DefineEnum.PopupType, System.Object> mPopupGeneric
			= new Dictionary<DefineEnum.PopupType, System.Object>();

		/// <summary>
		/// The indexer throws KeyNotFoundException for a type Start never registered, and the as
		/// cast gives null when the stored object is not a T.
		/// </summary>
		private T GetValue<T>(DefineEnum.PopupType type) where T : class
		{
			return mPopupGeneric[type] as T;
		}

		/// <summary>
		/// The list has to exist before PopupReset, which clears it. PopupParent must already be
		/// assigned in the inspector, because the toast storage is initialized with its transform,
		/// the prefab path and the value 20.
		/// </summary>
		void Awake()
		{
			PopupList = new List<PopupBase>();
			PopupReset();
			ToastPopups = new HDStorageObject<ToastPopup>();
			ToastPopups.Initialize("Prefab/Popup/ToastPopup", PopupParent.transform, 20);
		}

		/// <summary>
		/// 팝업 시스템 초기화 시작 함수
		/// </summary>
		void Start()
		{
			// Every registered popup starts hidden and is only shown by the create calls.
			for ( int i = 0; i < PopupObjects.Length; ++i )
				PopupObjects[i].SetActive(false);

			// count does two jobs: it is cast to the PopupType key and it indexes PopupObjects,
			// and the post-increment advances both together. For example, the third call stores
			// PopupObjects[2] under (PopupType)2 as SelectPopup, so the enum order and the array
			// order must both match this list. A missing component stores null.
			int count = 0;
			mPopupGeneric.Clear();
			Add<EquipInfoPopup>((DefineEnum.PopupType)count, PopupObjects[count++].GetComponent<EquipInfoPopup>());
			Add<EquipDisassamblePopup>((DefineEnum.PopupType)count, PopupObjects[count++].GetComponent<EquipDisassamblePopup>());
			Add<SelectPopup>((DefineEnum.PopupType)count, PopupObjects[count++].GetComponent<SelectPopup>());
			Add<PetInfoPopup>((DefineEnum.PopupType)count, PopupObjects[count++].GetComponent<PetInfoPopup>());
			Add<EvolutionPopup>((DefineEnum.PopupType)count, PopupObjects[count++].GetComponent<EvolutionPopup>());
			Add<RebornPopup>((DefineEnum.PopupType)count, PopupObjects[count++].GetComponent<RebornPopup>());
			Add<ArtifactPopup>((DefineEnum.PopupType)count, PopupObjects[count++].GetComponent<ArtifactPopup>());
			Add<ArtifactInfoPopup>((DefineEnum.PopupType)count, PopupObjects[count++].GetComponent<ArtifactInfoPopup>());
			Add<WaveMovePopup>((DefineEnum.PopupType)count, PopupObjects[count++].GetComponent<WaveMovePopup>());
			Add<SpecialDungeonPopup>((DefineEnum.PopupType)count, PopupObjects[count++].GetComponent<SpecialDungeonPopup>());
			Add<BossStagePopup>((DefineEnum.PopupType)count, PopupObjects[count++].GetComponent<BossStagePopup>());
			Add<BossResultPopup>((DefineEnum.PopupType)count, PopupObjects[count++].GetComponent<BossResultPopup>());
			Add<InfinitePopup>((DefineEnum.PopupType)count, PopupObjects[count++].GetComponent<InfinitePopup>());
			Add<InfiniteContinuePopup>((DefineEnum.PopupType)count, PopupObjects[count++].GetComponent<InfiniteContinuePopup>());
			Add<GoldStagePopup>((DefineEnum.PopupType)count, PopupObjects[count++].GetComponent<GoldStagePopup>());
			Add<GoldStageResultPopup>((DefineEnum.PopupType)count, PopupObjects[count++].GetComponent<GoldStageResultPopup>());
			Add<ExplorePopup>((DefineEnum.PopupType)count, PopupObjects[count++].GetComponent<ExplorePopup>());
			Add<ExploreSendPopup>((DefineEnum.PopupType)count, PopupObjects[count++].GetComponent<ExploreSendPopup>());
			Add<AchievementPopup>((DefineEnum.PopupType)count, PopupObjects[count++].GetComponent<AchievementPopup>());
			Add<PlayRewardPopup>((DefineEnum.PopupType)count, PopupObjects[count++].GetComponent<PlayRewardPopup>());
			Add<GamblePopup>((DefineEnum.PopupType)count, PopupObjects[count++].GetComponent<GamblePopup>());
			Add<GamblePackagePopup>((DefineEnum.PopupType)count, PopupObjects[count++].GetComponent<GamblePackagePopup>());
			Add<GambleEquipPopup>((DefineEnum.PopupType)count, PopupObjects[count++].GetComponent<GambleEquipPopup>());
			Add<GamblePetPopup>((DefineEnum.PopupType)count, PopupObjects[count++].GetComponent<GamblePetPopup>());
			Add<ConquerorHeroBuyPopup>((DefineEnum.PopupType)count, PopupObjects[count++].GetComponent<ConquerorHeroBuyPopup>());
			Add<RankingPopup>((DefineEnum.PopupType)count, PopupObjects[count++].GetComponent<RankingPopup>());
			Add<RankingInfoPopup>((DefineEnum.PopupType)count, PopupObjects[count++].GetComponent<RankingInfoPopup>());
			Add<PreferencePopup>((DefineEnum.PopupType)count, PopupObjects[count++].GetComponent<PreferencePopup>());
			Add<CouponPopup>((DefineEnum.PopupType)count, PopupObjects[count++].GetComponent<CouponPopup>());
			Add<LanguagePopup>((DefineEnum.PopupType)count, PopupObjects[count++].GetComponent<LanguagePopup>());
			Add<VocPopup>((DefineEnum.PopupType)count, PopupObjects[count++].GetComponent<VocPopup>());
			Add<NicknameChangePopup>((DefineEnum.PopupType)count, PopupObjects[count++].GetComponent<NicknameChangePopup>());
			Add<ExitPopup>((DefineEnum.PopupType)count, PopupObjects[count++].GetComponent<ExitPopup>());
			Add<PetDisassamblePopup>((DefineEnum.PopupType)count, PopupObjects[count++].GetComponent<PetDisassamblePopup>());
			Add<BannerPopup>((DefineEnum.PopupType)count, PopupObjects[count++].GetComponent<BannerPopup>());
			Add<MailPopup>((DefineEnum.PopupType)count, PopupObjects[count++].GetComponent<MailPopup>());
			Add<PausePopup>((DefineEnum.PopupType)count, PopupObjects[count++].GetComponent<PausePopup>());
			Add<ExplorePackPopup>((DefineEnum.PopupType)count, PopupObjects[count++].GetComponent<ExplorePackPopup>());
			Add<EventPopup>((DefineEnum.PopupType)count, PopupObjects[count++].GetComponent<EventPopup>());
			Add<ReviewPopup>((DefineEnum.PopupType)count, PopupObjects[count++].GetComponent<ReviewPopup>());
			Add<PackagePopup>((DefineEnum.PopupType)count, PopupObjects[count++].GetComponent<PackagePopup>());
		}
		/// <summary>
		/// 씬이 다시 불러올 때, 호출해 주어 팝업 시스템 초기화
		/// </summary>
		public void PopupReset()
		{
			// Counters return to their starting values and the list is emptied. The popup objects
			// themselves are neither deactivated nor destroyed here.
			PopupCreateTotalNumber = 0;
			PopupCreateTotalPanelDepthNumber = 50;
			PanelDepth = 3550;
			PopupList.Clear();
		}
		/// <summary>
		/// 팝업 시스템 셋팅 함수
		///  - PopupParent : 팝업 오브젝트들의 부모가 되는 오브젝트 초기화
		///  - Background : 팝업 생성시 사용될 배경 스프라이트
		/// </summary>
		public void PopupSetting()
		{
			// GameObject.Find returns only active objects. If PopupBackground is missing, the
			// GetComponent call throws NullReferenceException. Setting alpha to 0 keeps the
			// background invisible until the first fade-in.
			PopupParent = GameObject.Find("PopupParent");
			Bakcground = GameObject.Find("PopupBackground").GetComponent<UISprite>();
			Bakcground.alpha = 0.0f;
			if(TouchBlockingObject == null)
				TouchBlockingObject = GameObject.Find("TouchBlocking");
			TouchBlockingObject.SetActive(false);
		}

		/// <summary>
		/// Returns the registered instance for a type whether or not it is open. Each case reads
		/// mPopupGeneric[type], so the result depends only on what Start stored under that key; a
		/// type with no case leaves popup null.
		/// </summary>
		public T GetPopupFromLocalData<T>(DefineEnum.PopupType type)
		{
			PopupBase popup = null;
			switch(type)
			{
				case DefineEnum.PopupType.EquipInfoPopup:		popup = GetValue<EquipInfoPopup>(type);		break;
				case DefineEnum.PopupType.EquipDisassamblePopup:		popup = GetValue<EquipDisassamblePopup>		(type);		break;
	            case DefineEnum.PopupType.SelectPopup:     popup = GetValue<SelectPopup>      (type);     break;
	            case DefineEnum.PopupType.PetInfoPopup:		popup = GetValue<PetInfoPopup>		(type);		break;
	            case DefineEnum.PopupType.EvolutionPopup:     popup = GetValue<EvolutionPopup>       (type);     break;
	            case DefineEnum.PopupType.RebornPopup:	popup = GetValue<RebornPopup>	(type);	break;
	            case DefineEnum.PopupType.ArtifactPopup:		popup = GetValue<ArtifactPopup>		(type);		break;
	            case DefineEnum.PopupType.ArtifactInfoPopup:     popup = GetValue<ArtifactInfoPopup>      (type);     break;
	            case DefineEnum.PopupType.WaveMovePopup:     popup = GetValue<WaveMovePopup>      (type);      break;
	            case DefineEnum.PopupType.SpecialDungeonPopup:     popup = GetValue<SpecialDungeonPopup>      (type);      break;
	            case DefineEnum.PopupType.BossStagePopup:     popup = GetValue<BossStagePopup>      (type);      break;
	            case DefineEnum.PopupType.BossResultPopup:     popup = GetValue<BossResultPopup>      (type);      break;
	            case DefineEnum.PopupType.InfinitePopup:     popup = GetValue<InfinitePopup>      (type);      break;
	            case DefineEnum.PopupType.InfiniteContinuePopup:     popup = GetValue<InfiniteContinuePopup>      (type);      break;
	            case DefineEnum.PopupType.GoldStagePopup:     popup = GetValue<GoldStagePopup>      (type);     break;
	            case DefineEnum.PopupType.GoldStageResultPopup:     popup = GetValue<GoldStageResultPopup>      (type);     break;
	            case DefineEnum.PopupType.ExplorePopup:     popup = GetValue<ExplorePopup>      (type);     break;
	            case DefineEnum.PopupType.ExploreSendPopup:     popup = GetValue<ExploreSendPopup>      (type);     break;
				case DefineEnum.PopupType.AchievementPopup:			popup = GetValue<AchievementPopup>			(type);			break;
				case DefineEnum.PopupType.PlayRewardPopup:			popup = GetValue<PlayRewardPopup>			(type);			break;
				case DefineEnum.PopupType.GamblePopup:			popup = GetValue<GamblePopup>			(type);			break;
				case DefineEnum.PopupType.GamblePackagePopup:			popup = GetValue<GamblePackagePopup>			(type);			break;
				case DefineEnum.PopupType.GambleEquipPopup:			popup = GetValue<GambleEquipPopup>			(type);			break;
				case DefineEnum.PopupType.GamblePetPopup:			popup = GetValue<GamblePetPopup>			(type);			break;
				case DefineEnum.PopupType.ConquerorHeroBuyPopup:			popup = GetValue<ConquerorHeroBuyPopup>			(type);			break;
				case DefineEnum.PopupType.RankingPopup:			popup = GetValue<RankingPopup>			(type);			break;
				case DefineEnum.PopupType.RankingInfoPopup:			popup = GetValue<RankingInfoPopup>			(type);			break;
				case DefineEnum.PopupType.PreferencePopup:			popup = GetValue<PreferencePopup>			(type);			break;
				case DefineEnum.PopupType.CouponPopup:			popup = GetValue<CouponPopup>			(type);			break;
				case DefineEnum.PopupType.LanguagePopup:			popup = GetValue<LanguagePopup>			(type);			break;
				case DefineEnum.PopupType.VocPopup:			popup = GetValue<VocPopup>			(type);			break;
				case DefineEnum.PopupType.NicknameChangePopup:			popup = GetValue<NicknameChangePopup>			(type);			break;
				case DefineEnum.PopupType.ExitPopup:			popup = GetValue<ExitPopup>			(type);			break;
				case DefineEnum.PopupType.PetDisassamblePopup:			popup = GetValue<PetDisassamblePopup>			(type);			break;
				case DefineEnum.PopupType.BannerPopup:			popup = GetValue<BannerPopup>			(type);			break;
				case DefineEnum.PopupType.MailPopup:			popup = GetValue<MailPopup>			(type);			break;
				case DefineEnum.PopupType.PausePopup:			popup = GetValue<PausePopup>			(type);			break;
				case DefineEnum.PopupType.ExplorePackPopup:			popup = GetValue<ExplorePackPopup>			(type);			break;
	            case DefineEnum.PopupType.EventPopup:           popup = GetValue<EventPopup>            (type); break;
	            case DefineEnum.PopupType.ReviewPopup:           popup = GetValue<ReviewPopup>            (type); break;
	            case DefineEnum.PopupType.PackagePopup: popup = GetValue<PackagePopup>(type); break;
	            }
            // Boxing through object lets any T compile, but the cast throws InvalidCastException
            // unless T is the popup's class or one of its bases or interfaces; a null popup comes
            // back as null for a reference T.
            return (T)(object)popup;
		}

        /// <summary>
        /// 외부에서 팝업을 생성할 때 사용하는 함수
        ///  - DefineEnum.PopupType Type : 생성하고자 하는 팝업의 종류
        /// </summary>
        public T CreatePopup<T>(DefineEnum.PopupType type)
		{
			// Uses the same lookup as GetPopupFromLocalData, so the shown popup is the pre-placed
			// instance from PopupObjects and not a new copy. An unhandled type reaches
			// PopupInitialize as null, which throws at its first member access.
			PopupBase popup = null;
			switch(type)
			{
				case DefineEnum.PopupType.EquipInfoPopup:		popup = GetValue<EquipInfoPopup>(type);		break;
				case DefineEnum.PopupType.EquipDisassamblePopup:		popup = GetValue<EquipDisassamblePopup>		(type);		break;
	            case DefineEnum.PopupType.SelectPopup:     popup = GetValue<SelectPopup>      (type);     break;
	            case DefineEnum.PopupType.PetInfoPopup:		popup = GetValue<PetInfoPopup>		(type);		break;
	            case DefineEnum.PopupType.EvolutionPopup:     popup = GetValue<EvolutionPopup>       (type);     break;
	            case DefineEnum.PopupType.RebornPopup:	popup = GetValue<RebornPopup>	(type);	break;
	            case DefineEnum.PopupType.ArtifactPopup:		popup = GetValue<ArtifactPopup>		(type);		break;
	            case DefineEnum.PopupType.ArtifactInfoPopup:     popup = GetValue<ArtifactInfoPopup>      (type);     break;
	            case DefineEnum.PopupType.WaveMovePopup:     popup = GetValue<WaveMovePopup>      (type);      break;
	            case DefineEnum.PopupType.SpecialDungeonPopup:     popup = GetValue<SpecialDungeonPopup>      (type);      break;
	            case DefineEnum.PopupType.BossStagePopup:     popup = GetValue<BossStagePopup>      (type);      break;
	            case DefineEnum.PopupType.BossResultPopup:     popup = GetValue<BossResultPopup>      (type);      break;
	            case DefineEnum.PopupType.InfinitePopup:     popup = GetValue<InfinitePopup>      (type);      break;
	            case DefineEnum.PopupType.InfiniteContinuePopup:     popup = GetValue<InfiniteContinuePopup>      (type);      break;
	            case DefineEnum.PopupType.GoldStagePopup:     popup = GetValue<GoldStagePopup>      (type);     break;
	            case DefineEnum.PopupType.GoldStageResultPopup:     popup = GetValue<GoldStageResultPopup>      (type);     break;
	            case DefineEnum.PopupType.ExplorePopup:     popup = GetValue<ExplorePopup>      (type);     break;
	            case DefineEnum.PopupType.ExploreSendPopup:     popup = GetValue<ExploreSendPopup>      (type);     break;
				case DefineEnum.PopupType.AchievementPopup:			popup = GetValue<AchievementPopup>			(type);			break;
				case DefineEnum.PopupType.PlayRewardPopup:			popup = GetValue<PlayRewardPopup>			(type);			break;
				case DefineEnum.PopupType.GamblePopup:			popup = GetValue<GamblePopup>			(type);			break;
				case DefineEnum.PopupType.GamblePackagePopup:			popup = GetValue<GamblePackagePopup>			(type);			break;
				case DefineEnum.PopupType.GambleEquipPopup:			popup = GetValue<GambleEquipPopup>			(type);			break;
				case DefineEnum.PopupType.GamblePetPopup:			popup = GetValue<GamblePetPopup>			(type);			break;
				case DefineEnum.PopupType.ConquerorHeroBuyPopup:			popup = GetValue<ConquerorHeroBuyPopup>			(type);			break;
				case DefineEnum.PopupType.RankingPopup:			popup = GetValue<RankingPopup>			(type);			break;
				case DefineEnum.PopupType.RankingInfoPopup:			popup = GetValue<RankingInfoPopup>			(type);			break;
				case DefineEnum.PopupType.PreferencePopup:			popup = GetValue<PreferencePopup>			(type);			break;
				case DefineEnum.PopupType.CouponPopup:			popup = GetValue<CouponPopup>			(type);			break;
				case DefineEnum.PopupType.LanguagePopup:			popup = GetValue<LanguagePopup>			(type);			break;
				case DefineEnum.PopupType.VocPopup:			popup = GetValue<VocPopup>			(type);			break;
				case DefineEnum.PopupType.NicknameChangePopup:			popup = GetValue<NicknameChangePopup>			(type);			break;
				case DefineEnum.PopupType.ExitPopup:			popup = GetValue<ExitPopup>			(type);			break;
				case DefineEnum.PopupType.PetDisassamblePopup:			popup = GetValue<PetDisassamblePopup>			(type);			break;
				case DefineEnum.PopupType.BannerPopup:			popup = GetValue<BannerPopup>			(type);			break;
				case DefineEnum.PopupType.MailPopup:			popup = GetValue<MailPopup>			(type);			break;
				case DefineEnum.PopupType.PausePopup:			popup = GetValue<PausePopup>			(type);			break;
				case DefineEnum.PopupType.ExplorePackPopup:			popup = GetValue<ExplorePackPopup>			(type);			break;
	            case DefineEnum.PopupType.EventPopup:           popup = GetValue<EventPopup>            (type); break;
	            case DefineEnum.PopupType.ReviewPopup:           popup = GetValue<ReviewPopup>            (type); break;
	            case DefineEnum.PopupType.PackagePopup: popup = GetValue<PackagePopup>(type); break;
	            }

			// The popup is set up and pushed before the sound plays and the typed reference is
			// returned.
			PopupInitialize(popup, type);
			HD.Patten.Singleton<HDModel.HDSound>.Instance.PlaySound(11, 1);

			return (T)(object)popup;
        }

		/// <summary>
		/// 팝업 생성 시, 공통적으로 처리해주어야 하는 사항을 처리해주는 함수
		/// </summary>
		private void PopupInitialize(PopupBase popup, DefineEnum.PopupType type)
		{
			// The fade-in starts only when no popup is open yet, so stacking a second popup does
			// not restart it.
			if(PopupList.Count == 0)
				StartCoroutine(BackgroundAction(true));
			
		   // IsOpened, GetPopup and CloseSelectPopup find open popups by this field.
		   popup.ePopupType = type;

            for (int i = 0; i < popup.ActiveObjects.Length; ++i)
                popup.ActiveObjects[i].SetActive(true);

            // The resize runs once per instance because mSizeFixInit stays true; without it, every
            // reopen would shrink the sprite again.
            if(popup.mSizeFixInit == false)
			{
				float v = (float)popup.MainBackgroundSprite.width / 720.0f;
				// Scaling happens only when the screen width from DataManager is below the sprite
				// width. Example: a width of 800, a height of 1000 and a screen width of 600 give
				// v = 600 / 720 = 0.8333, a new width of 666 and a new height of 833, both
				// truncated by the int cast.
				if(DataManager.instance.ScreenSize.x < popup.MainBackgroundSprite.width)
				{
					v = DataManager.instance.ScreenSize.x / 720.0f;
					
					popup.MainBackgroundSprite.width = (int)(popup.MainBackgroundSprite.width * v);
					popup.MainBackgroundSprite.height = (int)(popup.MainBackgroundSprite.height * v);
				}
				
				popup.mSizeFixInit = true;
			}
			
			// Assigning transform.parent keeps the world transform, which can change localScale,
			// so the scale is reset to one right after.
			popup.gameObject.transform.parent = PopupParent.transform;
			popup.gameObject.transform.localScale = Vector3.one;
			popup.PopupAnimationTypeSetting();
			// The number is the counter before the increment, so popups since the last PopupReset
			// are numbered 0, 1, 2 in creation order.
			popup.PopupCreateNumber = PopupCreateTotalNumber;
			// Both values are read from the list before this popup is added, so the popup lands
			// above every open popup; for example, one open popup at 3550/50 gives 3600/53.
			popup.m_Panel.startingRenderQueue = getTopPanelDepth();
            popup.m_Panel.depth = getTopNGUIDepth();
            popup.m_Panel.sortingOrder = 15;
            PopupCreateTotalNumber++;

            // The popup is activated only after its depths are set, and it joins the list before
            // m_bSettingComplete is raised.
            popup.gameObject.SetActive(true);
            PopupList.Add(popup);
		    popup.m_bSettingComplete = true;

		    // Clears the create gate that the old create paths use.
		    PopupUseTouchImpossible = false;
		    popup.BackgroundObject.SetActive(true);
            TouchBlockingObject.SetActive(true);
		}

		/// <summary>
		/// 외부에서 팝업을 생성할 때 사용하는 함수
		/// (사용하지 않는 Old 버전의 함수)
		///  - DefineEnum.PopupType Type : 생성하고자 하는 팝업의 종류
		///  - DefineEnum.PopupAddType AddType : 새 팝업의 생성 방법(맨 앞에 쌓기, 이전 팝업 대체, 이전 팝업 후 생성)
		/// </summary>
		public GameObject CreatePopup(DefineEnum.PopupType type, DefineEnum.PopupAddType AddType)
		{
			// While an earlier deferred add is still pending, the call returns null and creates
			// nothing.
			if(PopupUseTouchImpossible == true ) return null;
				
			PopupUseTouchImpossible = true;
				
			if(PopupList.Count == 0)
				StartCoroutine(BackgroundAction(true));
			
			// Each call instantiates a new copy at z 800 using this manager's rotation. The as
			// cast gives null if the loaded asset is not a GameObject.
			GameObject Item = Instantiate(Resources.Load(PopupPath), new Vector3(0.0f, 0.0f, 800.0f), transform.rotation) as GameObject;
			PopupBase popupBase = Item.GetComponent<PopupBase>();
			popupBase.ePopupType = type;
			
			// Overlap adds at once. PrevDelete and Push first wait in a coroutine for the current
			// top popup and only then add, so the returned object may not yet be in PopupList.
			// With an empty list, both fall back to an immediate add.
			switch(AddType)
			{
				case DefineEnum.PopupAddType.Overlap :		AddPopupObject(popupBase); break;
				case DefineEnum.PopupAddType.PrevDelete :
					if(PopupList.Count != 0 ) StartCoroutine(DeleteAfterCreatePopup(PopupList[PopupList.Count-1], popupBase));
					else AddPopupObject(popupBase);
					break;
				case DefineEnum.PopupAddType.Push :
					if(PopupList.Count != 0 ) StartCoroutine(KeepAfterCreatePopup(PopupList[PopupList.Count-1], popupBase));
					else AddPopupObject(popupBase);
					break;
			}
			
			// Touch blocking turns on right away, even when the add itself is deferred.
			TouchBlockingObject.SetActive(true);
			return Item;
		}
		
		/// <summary>
		/// 팝업 생성시 연출을 만들어 주는 함수
		///  - BackgroundAction(true) : 맨 처음에 팝업이 생성되야한다면 Background를 0.25초동안 페이드 인 시켜준다.
		///  - BackgroundAction(false) : 모든 팝업이 제거되었을 때 Background를 0.25초동안 페이드 아웃 시켜준다.
		/// </summary>
		IEnumerator BackgroundAction(bool isActive)
		{
			// Real time is not scaled by Time.timeScale, so the fade also runs while the game is
			// paused.
			float time = Time.realtimeSinceStartup;
			Bakcground.gameObject.SetActive(true);
            // Alpha moves linearly between 0 and 0.7 over 0.25 seconds, one step per frame. At 0.1
            // seconds elapsed, a fade-in gives 0.7 × 0.4 = 0.28 and a fade-out gives 0.42.
            while (Time.realtimeSinceStartup - time < 0.25f)
			{
				if(isActive == true ) 
					Bakcground.alpha = 0.7f * ((Time.realtimeSinceStartup - time)/0.25f);
				else
					Bakcground.alpha = 0.7f - 0.7f * ((Time.realtimeSinceStartup - time)/0.25f);
				
				yield return null;
			}
			// The last frame can end short of 0.25 seconds, so the end value is set exactly after
			// the loop.
			if(isActive == true ) 
				Bakcground.alpha = 0.7f;
			else
				Bakcground.alpha = 0.0f;

		}

        public void BackgroundOff()
        {
            // A fade-out only drops the alpha and leaves the sprite active; this is the call that
            // deactivates it.
            Bakcground.gameObject.SetActive(false);
        }

		/// <summary>
		/// 외부에서 텍스트 팝업을 생성해 줄 때, 사용해주는 함수
		///  - string Text : Text Popup에 표시될 문자열
		///  - DefineEnum.PopupAddType AddType : Text 팝업을 생성해주는 방식(맨 앞에 쌓기, 이전 팝업 대체, 이전 팝업 후 생성)
		/// </summary>
		public void CreateTextPopup(string Text, bool Unique = false, DefineEnum.PopupAddType AddType = DefineEnum.PopupAddType.Overlap)
		{
			// Uses the same create gate and AddType handling as the two-argument CreatePopup, but
			// always instantiates a new TextPopup copy.
			if(PopupUseTouchImpossible == true ) return;
				
			PopupUseTouchImpossible = true;
			
			if(PopupList.Count == 0)
				StartCoroutine(BackgroundAction(true));
			
			GameObject Item = Instantiate(Resources.Load("Prefab/Popup/TextPopup"), new Vector3(0.0f, 0.0f, 800.0f), transform.rotation) as GameObject;
			PopupBase popupBase = Item.GetComponent<PopupBase>();
			// Unique text popups survive CloseAllPopup.
			popupBase.mUnique = Unique;
			// The prefab root must carry a TextPopup component, or this line throws.
			Item.GetComponent<TextPopup>().TextLabel.text = Text;
			
			switch(AddType)
			{
				case DefineEnum.PopupAddType.Overlap :		AddPopupObject(popupBase); break;
				case DefineEnum.PopupAddType.PrevDelete :
					if(PopupList.Count != 0 ) StartCoroutine(DeleteAfterCreatePopup(PopupList[PopupList.Count-1], popupBase));
					else AddPopupObject(popupBase);
					break;
				case DefineEnum.PopupAddType.Push :
					if(PopupList.Count != 0 ) StartCoroutine(KeepAfterCreatePopup(PopupList[PopupList.Count-1], popupBase));
					else AddPopupObject(popupBase);
					break;
			}
			
			TouchBlockingObject.SetActive(true);
		}
		
		/// <summary>
		/// 팝업 생성시, List 안에 있는 이전 팝업 제어를 잠시 보류시켜두는 함수		
		///  - PrevObject : 이전 위치의 팝업
		///  - createObject : 보류시키고자 하는 팝업
		/// </summary>
		IEnumerator KeepAfterCreatePopup(PopupBase PrevObject, PopupBase createObject)
		{
			// false asks the previous popup to stay in place. The loop polls once per frame until
			// it reports m_bKeepCompleteFlag. Until then the new popup is not added and
			// PopupUseTouchImpossible stays true.
			PrevObject.KeepAndDeletePopup(false);
			while(PrevObject.m_bKeepCompleteFlag == false) 
				yield return null;
			// The kept popup remains in PopupList, so the new one is stacked one depth step above
			// it.
			AddPopupObject(createObject);
			
		}
		
		/// <summary>
		/// 팝업 생성시, 먼저 생성된 팝업의 제어를 제거해주는 함수
		///  - PrevObject : 이전 위치의 팝업
		///  - createObject : 제거시키고자 하는 팝업
		/// </summary>
		IEnumerator DeleteAfterCreatePopup(PopupBase PrevObject, PopupBase createObject)
		{
			// true asks the previous popup to go away. The loop waits, once per frame, for
			// m_bDeletePossibleFlag before removing it.
			PrevObject.KeepAndDeletePopup(true);
			while(PrevObject.m_bDeletePossibleFlag == false) 
				yield return null;
			
			// The old top leaves the list before the new popup is added, so the depth helpers no
			// longer count it and the new popup can take its level; both counters drop as they do
			// in DeletePopup.
			PopupList.Remove(PrevObject);
			PrevObject.gameObject.SetActive(false);
			PanelDepth -= 50;
		    PopupCreateTotalPanelDepthNumber -= 3;
			AddPopupObject(createObject);
		}
		
		/// <summary>
		/// 모든 팝업 닫기 함수
		/// Unique 팝업은 닫지 않고 남겨둔다.
		/// </summary>
		public void CloseAllPopup()
		{
		    // unique counts the popups that are left open, because mUnique popups are skipped and
		    // get no ClosePopup call.
		    int unique = 0;
			for(int count = 0; count < PopupList.Count; count++)
			{
			    if(PopupList[count].mUnique == true)
			        unique++;
			    else
                    PopupList[count].ClosePopup();
			}

		    // The background is faded and cleared only when no unique popup remains on screen;
		    // DeleteBackgroundAnimation fades only if exactly one popup is in the list at that
		    // moment.
		    if (unique == 0)
		    {
		        DeleteBackgroundAnimation();
		        Bakcground.alpha = 0;
		    }
        }
        
		/// <summary>
		/// Close된 팝업을 제어에서 제거시켜줌.
		/// 방식이 스택방식이므로, 팝업이 모두 닫혔을떄
		/// 레이 차단 오브젝트인 TouchBlockingObj를 비활성화 시켜줌.
		/// 팝업 매니저의 PanelDepth 변수는 50씩 차감시켜줌.
		/// </summary>
		public void DeletePopup(PopupBase GameObject)
		{
			// Each popup in the list is expected to pass itself here when it closes. The parameter
			// named GameObject shadows the Unity type, so the object is reached through
			// GameObject.gameObject.
			PopupList.Remove(GameObject);
			GameObject.gameObject.SetActive(false);
			
			// Instantiated copies get the "(Clone)" suffix, so only text popups made by
			// CreateTextPopup are destroyed; registered popups are only hidden and can be shown
			// again.
			if(string.Equals(GameObject.gameObject.name, "TextPopup(Clone)"))
				Destroy(GameObject.gameObject);
			
			// An empty list lets touches through again. If the popup that is now on top had been
			// kept by a Push, its m_bShowInit is reset.
			if(PopupList.Count == 0)
			{
				TouchBlockingObject.SetActive(false);
            }
            else if(PopupList[PopupList.Count - 1].m_bKeepCompleteFlag == true)
           {
                PopupList[PopupList.Count - 1].m_bShowInit = false;
            }

            // Both depth counters fall by one step, 50 and 3, for each closed popup.
            PanelDepth -= 50;
			PopupCreateTotalPanelDepthNumber -= 3;
			PopupUseTouchImpossible = false;
		    // Once nothing is open, the background alpha goes straight to 0.
		    if (PopupList.Count == 0)
		    {
                DeleteBackgroundAnimation();
			    Bakcground.alpha = 0;
            }
        }

        /// <summary>
        /// 특정 팝업 타입에 해당하는 모든 팝업닫기
        /// </summary>
        public void CloseSelectPopup(DefineEnum.PopupType ePopupType)
        {
            // Every open popup of the given type gets ClosePopup, including unique ones.
            for (int count = 0; count < PopupList.Count; count++)
            {
                if (PopupList[count].ePopupType == ePopupType)
                {
                    PopupList[count].ClosePopup();
                }
            }
        }

        /// <summary>
        /// The list is only checked for an open popup of this type; the returned object is the
        /// registered instance from GetPopupFromLocalData, and default(T), null for a class, is
        /// returned when no popup of that type is open.
        /// </summary>
        public T GetPopup<T>(DefineEnum.PopupType ePopupType)
        {
            for (int count = 0; count < PopupList.Count; count++)
            {
                if (PopupList[count].ePopupType == ePopupType)
                    return GetPopupFromLocalData<T>(ePopupType);
            }

            return default(T);
        }

        /// <summary>
        /// A linear scan of the open popups; true if any of them has the type.
        /// </summary>
        public bool IsOpened(DefineEnum.PopupType ePopupType)
        {
            for (int count = 0; count < PopupList.Count; count++)
            {
                if (PopupList[count].ePopupType == ePopupType)
                    return true;
            }

            return false;
        }
        
		/// <summary>
		/// 외부에서 토스트 팝업을 생성해 줄 때, 사용해주는 함수
		///  - string msg : 토스트에 표시될 문자열
		///  - bool bottom : 토스트를 하단에 표시할지 여부
		/// </summary>
		public void CreateToast(string msg, bool bottom = false)
		{
            // Toasts come from ToastPopups, not from PopupList, so they change no popup depth,
            // background or touch blocking. z is set to 0 and x and y are kept.
            ToastPopup obj = ToastPopups.GetStorageObject();
            obj.transform.localPosition = new Vector3(obj.gameObject.transform.localPosition.x,obj.gameObject.transform.localPosition.y, 0);
            obj.Init(msg, bottom);

			AddToastObject(obj);
		}

		void delayCreateToast()
		{
		}

		/// <summary>
		/// 이전 Toast가 사라지지 않고 남아있을때, 
		/// 현재 표시중인 Toast를 먼저 제거
		/// </summary>
		public void DeletePrevToast()
		{
			// Every stored toast is deactivated, whether or not it is showing.
			for (int i = 0; i < ToastPopups.Storage.Length; ++i)
			{
				ToastPopups.Storage[i].gameObject.SetActive(false);
			}
		}
		
        /// <summary>
        /// Works like AddPopupObject but uses the separate toast counters and no list.
        /// </summary>
        private void AddToastObject(ToastPopup toastObject)
        {
            toastObject.gameObject.SetActive(true);
            toastObject.transform.parent = PopupParent.transform;
            toastObject.transform.localScale = Vector3.one;
            toastObject.PopupAnimationTypeSetting();
            // The toast reads PopupCreateTotalNumber but does not advance it.
            toastObject.PopupCreateNumber = PopupCreateTotalNumber;

            // ToastPanelDepth starts at 4001 and grows by 2, so the 25th toast gets 4049. The
            // counter is then 4051, and the 26th toast starts again at 4001 with depth 55, so one
            // cycle covers panel depths 55 to 79.
            if (ToastPanelDepth >= 4050)
            {
                ToastPanelDepth = 4001;
                ToastCreateTotalPanelDepthNumber = 55;
            }

            toastObject.GetComponent<UIPanel>().startingRenderQueue = ToastPanelDepth;
			toastObject.GetComponent<UIPanel>().depth = ToastCreateTotalPanelDepthNumber;
			
			ToastCreateTotalPanelDepthNumber++;
            ToastPanelDepth += 2;

            // Initialization runs after the panel values are set; m_bSettingComplete is raised
            // last.
            toastObject.CreateInitialize();
			toastObject.m_bSettingComplete = true;
        }



        public void DeleteBackgroundAnimation()
		{
			// The fade-out starts only when exactly one popup is in the list, so it must be called
			// before the last popup is removed from PopupList.
			if(PopupList.Count == 1)
				StartCoroutine(BackgroundAction(false));
		}
		
		private int getTopPanelDepth()
		{
		    // Starts at 3550. Whenever the running value is at or below a popup's queue, it jumps
		    // to that queue + 50. [3550, 3600] gives 3600 and then 3650; [3550, 3580] gives 3600,
		    // which is still above both. The result is always above every open popup's queue, and
		    // 3550 for an empty list.
		    int ret = 3550;
		    for(int counter=0;counter<PopupList.Count;counter++)
		    {
		        if(ret <= PopupList[counter].m_Panel.startingRenderQueue)
			        ret = PopupList[counter].m_Panel.startingRenderQueue + 50;
		    }

		    return ret;
		}

        private int getTopNGUIDepth()
	    {
            // Same scan with a base of 50 and a step of 3: an empty list gives 50, and [50, 53]
            // gives 56.
            int ret = 50;
            for (int counter = 0; counter < PopupList.Count; counter++)
            {
                if (ret <= PopupList[counter].m_Panel.depth)
                    ret = PopupList[counter].m_Panel.depth + 3;
            }

            return ret;
        }

		private void AddPopupObject(PopupBase popupObject)
		{
			// Shared by the old create paths and the deferred coroutines; the callers handle the
			// background fade and touch blocking, and unlike PopupInitialize this calls
			// CreateInitialize.
			popupObject.gameObject.SetActive(true);
			popupObject.transform.parent = PopupParent.transform;
			popupObject.transform.localScale = Vector3.one;
			popupObject.PopupAnimationTypeSetting();
            popupObject.PopupCreateNumber = PopupCreateTotalNumber;
		    popupObject.m_Panel.startingRenderQueue = getTopPanelDepth();
            popupObject.m_Panel.depth = getTopNGUIDepth();
            popupObject.m_Panel.sortingOrder = 15;
			PopupCreateTotalNumber++;
		    
			PopupList.Add(popupObject);
		    popupObject.m_bSettingComplete = true;
		    
			// Reopens the create gate once the popup is actually in the list.
			PopupUseTouchImpossible = false;
			popupObject.CreateInitialize();
			popupObject.BackgroundObject.SetActive(true);

			// ActiveObjects are switched on only after CreateInitialize has run.
			for(int count=0; count < popupObject.ActiveObjects.Length; ++count)
			    popupObject.ActiveObjects[count].SetActive(true);
		}

		private void AddPopupObjectEx(GameObject popupObject, PopupBase pBase)
		{
			// Same sizing and stacking steps as PopupInitialize, but without the mSizeFixInit
			// check, so the width test runs on every call.
			for (int i = 0; i < pBase.ActiveObjects.Length; ++i)
				pBase.ActiveObjects[i].SetActive(true);

			float v = (float)pBase.MainBackgroundSprite.width / 720.0f;
			if (DataManager.instance.ScreenSize.x < pBase.MainBackgroundSprite.width)
			{
				v = DataManager.instance.ScreenSize.x / 720.0f;

				pBase.MainBackgroundSprite.width = (int)(pBase.MainBackgroundSprite.width * v);
				pBase.MainBackgroundSprite.height = (int)(pBase.MainBackgroundSprite.height * v);
			}
			popupObject.transform.parent = PopupParent.transform;
			popupObject.transform.localScale = Vector3.one;
			pBase.PopupAnimationTypeSetting();
			pBase.PopupCreateNumber = PopupCreateTotalNumber;
			pBase.m_Panel.startingRenderQueue = getTopPanelDepth();
			pBase.m_Panel.depth = getTopNGUIDepth();
			pBase.m_Panel.sortingOrder = 15;
			PopupCreateTotalNumber++;

			popupObject.SetActive(true);
			PopupList.Add(pBase);
			pBase.m_bSettingComplete = true;


			PopupUseTouchImpossible = false;
			pBase.BackgroundObject.SetActive(true);
		}

        /// <summary>
        /// 안드로이드 Back 버튼이 눌렸을 때 처리하는 함수
        /// </summary>
        public bool AndroidBackKeyPopupCheck()
        {
            // Only the top popup gets the back key; true tells the caller that a popup received
            // it, and false means no popup was open.
            if (PopupList.Count != 0)
            {
                PopupList[PopupList.Count - 1].AndroidBackKeyPopup();
                return true;
            }

            return false;
        }

        public int PopupOpenCount()
        {
            // Counts every popup in the list, including unique and kept ones, but no toasts.
            return PopupList.Count;
        }

		public DefineEnum.PopupType GetTopDepthPopupType()
		{
			// Max stands for no popup when the list is empty.
			if(PopupList.Count > 0)
				return PopupList[PopupList.Count - 1].ePopupType;
			else
				return DefineEnum.PopupType.Max;

		}
		#endregion

	}

}
