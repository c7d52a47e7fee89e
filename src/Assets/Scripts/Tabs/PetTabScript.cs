/*
 * Runs the pet tab: it shows the equipped pet of the viewed type (Grounder or Flyer), its level-up
 * cost against the pet stones held, the storage counts, and a scrolling list of owned pets built
 * from a fixed pool of reused cells. Awake caches DataManager, Start sizes and fills the list, and
 * Update moves pooled cells from one end of the list to the other as the list scrolls. The button
 * handlers buy storage, level up the equipped pet, compare cells or switch pet type, and each one
 * redraws through Refresh or UsePetRefresh, which read everything back from DataManager. The local
 * mPetType and DM.mNowViewPet are set together wherever the type changes. The level-up cost
 * formula is written out in four methods, so all four copies must change together.
 */
using HD.Patten;
using HDModel;
using System;
using UnityEngine;

public class PetTabScript : MonoBehaviour {
	/// <summary>
	/// Refresh and UsePetRefresh cast each index to PetType, so these labels must be ordered by the
	/// enum's values.
	/// </summary>
	[SerializeField]public HDLabel[] mPetTopSizeCountLabels;			//페트 사이즈
	[SerializeField]public HDLabel mPetBottomSizeCountLabel;			//페트 사이즈
	[SerializeField]public UISprite mPetBackground;
	[SerializeField]public UISprite mPetSprite;							//스프라이트
	[SerializeField]public HDLabel mLevelLabel;							//레벨
	[SerializeField]public HDLabel mGradeLabel;							//등급
	[SerializeField]public HDLabel mNameLabel;							//펫이름
	[SerializeField]public HDLabel mAbilityLabel;						//능력
	[SerializeField]public HDLabel mSpecialAbilityLabel;				//특수능력
	/// <summary>
	/// Shows "stones held/stones needed" for the equipped pet's next level.
	/// </summary>
	[SerializeField]public HDLabel mLevelUpPointLabel;					//훈련포인트
	[SerializeField]public UISlider mLevelUpPointSlider;				//훈련포인트 슬라이더
	[SerializeField]public PetCompareButtonScript mCompareButton;		// 비교 버튼 스크립트
	[SerializeField]public GameObject PetEmptyObject;					// 펫이 없는 상황시 출력되는 것
	/// <summary>
	/// PetTypeChange indexes this array with (int)eType, so each toggle must sit at its pet type's
	/// enum value.
	/// </summary>
	[SerializeField]public UIToggle[] PetSelectButton;			// 펫 셀렉트 버튼
	[SerializeField]public GameObject[] PetNotiSprites;		// 펫 셀렉트 버튼 Noti

	[SerializeField]public HDButton mUpgradeButton;					//레벨업 버튼

	/// <summary>
	/// Update reads its local y every frame as the scrolled distance, where a larger y means the
	/// list is scrolled further down.
	/// </summary>
	[SerializeField]public Transform mScrollTrans;
	[SerializeField]public UIPanel mScrollPanel;
	[SerializeField]public UIScrollView mScrollView;
	[SerializeField]public UIGrid mScrollGrid;
	/// <summary>
	/// This pool is reused for every row of the list. The cell at index mCellNowIndex % pool length
	/// is always the topmost one on screen.
	/// </summary>
	[SerializeField]public PetCell[] vCellList;

	/// <summary>
	/// The data row shown by the topmost pooled cell. It runs from 0 up to mListMaxValue.
	/// </summary>
	int mCellNowIndex;
	/// <summary>
	/// Scratch count of rows to recycle, used only inside one Update pass.
	/// </summary>
	int mScrollRevision;
	/// <summary>
	/// Set by ScrollInitialize. Its y value is the row pitch used in every scroll threshold.
	/// </summary>
	Vector2 mCellSize;
	/// <summary>
	/// The highest value mCellNowIndex may reach, equal to row count minus pool size. It is zero or
	/// negative when all rows fit, and that stops downward recycling.
	/// </summary>
	int mListMaxValue;

	/// <summary>
	/// Cached in Awake so it is set before Start and before any click handler runs.
	/// </summary>
	DataManager DM;
	DefineEnum.PetType mPetType;

	void Awake()
	{
		DM = DataManager.instance;
	}

	// Use this for initialization
	void Start () {
        // Start uses a fixed row count of 5. Refresh and PetTypeChange later recompute this value
        // from the real storage count.
        mListMaxValue = 5 - vCellList.Length;
        mPetType = DefineEnum.PetType.Grounder;
		// Grounder is the opening view, and the shared view type is set to match it.
		DM.mNowViewPet = mPetType;

		// ScrollInitialize reads DM.vPetStorage[mPetType], so the type must be assigned before
		// this call.
		ScrollInitialize();

		// Gives the compare button a back reference so it can call Compare on this tab.
		mCompareButton.mPet = this;

		mUpgradeButton.PressClickFlag = true;
	}
	
	// Update is called once per frame
	void Update () {
		// Scrolling down: recycle once the view passes two rows beyond the top cell, and only
		// while rows remain below the pool.
		if( mScrollTrans.localPosition.y > ( mCellNowIndex + 2 ) * mCellSize.y && mListMaxValue > mCellNowIndex ) {

			// Counts how many rows the view has passed. With a row height of 135, mCellNowIndex 0
			// and y 300, the threshold is 270, so ceil(30/135) gives 1 row.
			mScrollRevision = Mathf.CeilToInt( (mScrollTrans.localPosition.y - ( mCellNowIndex + 2 ) * mCellSize.y)/mCellSize.y );

			for( int i = 0 ; i < mScrollRevision ; ++i ) {
				// Fast scrolls can ask for more rows than remain, so the loop stops at
				// mListMaxValue.
				if( mListMaxValue == mCellNowIndex ) {
					break;
				}

				// This cell is the current topmost one, which has just scrolled out of view.
				PetCell revisionCell = vCellList[ mCellNowIndex % vCellList.Length ];
				Vector3 cellVec = revisionCell.CellTrans.localPosition;
				// Moves the cell below all the others by one full pool height. With 6 cells of
				// 135, it drops 810.
				cellVec.y = cellVec.y - mCellSize.y * vCellList.Length;
				revisionCell.CellTrans.localPosition = cellVec;

				mCellNowIndex ++ ;
				// After the increment, the bottom row is mCellNowIndex + pool length - 1. With 6
				// cells and mCellNowIndex now 1, the recycled cell shows row 6.
				revisionCell.Next( mCellNowIndex + vCellList.Length - 1 );
			}

			// Cells were moved by hand, so the scroll view's bounds are recalculated and its
			// spring-back motion is stopped.
			mScrollView.UpdateBounds();
            mScrollView.DisableSpring();
        }else if( mCellNowIndex > 0 ) {
			if( mScrollTrans.localPosition.y < ( mCellNowIndex + 1 ) * mCellSize.y ) {
				// With a row height of 135, mCellNowIndex 1 and y 200, the threshold is 270, so
				// ceil(70/135) gives 1 row to move back.
				mScrollRevision = Mathf.CeilToInt( ( ( mCellNowIndex + 1 ) * mCellSize.y - mScrollTrans.localPosition.y ) /mCellSize.y );

				for( int i = 0 ; i < mScrollRevision ; ++i ) {
					if( mCellNowIndex == 0 ) {
						break;
					}

					// Picks the current bottom cell, at index (mCellNowIndex + pool length - 1) %
					// pool length. With 6 cells and mCellNowIndex 1, that is cell 0.
					PetCell revisionCell = vCellList[ ( mCellNowIndex + vCellList.Length - 1 ) % vCellList.Length ];
					Vector3 cellVec = revisionCell.CellTrans.localPosition;
					cellVec.y = cellVec.y + mCellSize.y * vCellList.Length;
					revisionCell.CellTrans.localPosition = cellVec;

					mCellNowIndex -- ;
					// After the decrement, the moved cell becomes the new top cell and is bound to
					// row mCellNowIndex.
					revisionCell.Prev( mCellNowIndex );
				}

				mScrollView.UpdateBounds();
				mScrollView.DisableSpring();
			}
		}
    }

	//펫 보유 공간 설명 표시 팝업 띄우기
	public void ClickInfomation(){
		PetInfoPopup popup = DormeBex.PopupManager.instance.CreatePopup<PetInfoPopup>( DefineEnum.PopupType.PetInfoPopup );
		// Opens the information popup with fixed arguments that do not depend on the viewed type.
		popup.Setting(0, true, DefineEnum.PetType.Max, true);
	}

	//펫 보유 공간 증설
	public void ClickInventoryPlus(){
		// When the viewed type's storage is already at the cap, only a toast is shown and no
		// purchase is offered.
		if( DM.vPetStorageSize[DM.mNowViewPet] >= CommonHeader.mPetStorageMaxSize ){
			DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText( "InventoryPlusIsMaxText" ), false);
		} else {
			SelectPopup popup = DormeBex.PopupManager.instance.CreatePopup<SelectPopup>( DefineEnum.PopupType.SelectPopup );
			// The popup calls BuyInventoryPlus on confirm and No on cancel, and the cost is
			// inserted into the comment text.
			popup.Setting( HDTextLanguage.TextManager.instance.GetText("InventoryPlusBuyTitleText2"), string.Format( HDTextLanguage.TextManager.instance.GetText("InventoryPlusBuyCommentText"), CommonHeader.mPetStorageSizeUpCost), false, BuyInventoryPlus, No, true );
			popup.OkayMultiLabel.ForceText(HDTextLanguage.TextManager.instance.GetText( "Popup_PackageBuyButtonText" ));
			popup.NoButtonLabel.ForceText(HDTextLanguage.TextManager.instance.GetText( "Common_Close" ));
		}
	}

	/// <summary>
	/// Spends magic stones to add storage for the viewed pet type. If the stones fall short, only a
	/// toast is shown and the confirm popup stays open.
	/// </summary>
	void BuyInventoryPlus(){
		if( DM.sMagicStone.Value >= CommonHeader.mPetStorageSizeUpCost ){
			DM.UseMagicStone( CommonHeader.mPetStorageSizeUpCost );
			// Each purchase adds 5 slots to the viewed type's storage.
			DM.PetStorageSizeUp( DM.mNowViewPet, 5 );
			// Refresh redraws the size labels and rebinds the list from row 0.
			Refresh( DM.mNowViewPet );
			DormeBex.PopupManager.instance.CloseSelectPopup( DefineEnum.PopupType.SelectPopup );
		} else {
			DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("MagicStoneLack"), false);
		}
	}
	
	void No(){
		DormeBex.PopupManager.instance.CloseSelectPopup( DefineEnum.PopupType.SelectPopup );
	}

	/// <summary>
	/// Rebinds the list and the storage and point displays for eType from DataManager.
	/// PositionReset set to false leaves the grid layout and the scroll offset untouched.
	/// </summary>
	public void Refresh( DefineEnum.PetType eType, bool PositionReset = true ){
		mPetType = eType;
		DM.mNowViewPet = mPetType;

		// With 3 pets and 6 cells this gives -3, so Update never recycles downward.
		mListMaxValue = DM.vPetStorage[mPetType].Count - vCellList.Length;
		
		mCellNowIndex = 0;

		// Cells past the last pet are hidden, and each shown cell starts on the row matching its
		// pool index.
		for( int i = 0 ; i < vCellList.Length ; ++ i ) {
			if( i < DM.vPetStorage[mPetType].Count ) {
				vCellList[i].gameObject.SetActive( true );
				vCellList[i].Init( i );
				vCellList[i].GetComponent<UIWidget>().FixedUpdateAnchors();
			} else {
				vCellList[i].gameObject.SetActive( false );
			}
		}

		if( PositionReset ) {
			mScrollGrid.enabled = true;
			mScrollGrid.Reposition();
			mScrollView.ResetPosition();
		}
		
		for(int i = 0 ; i < mPetTopSizeCountLabels.Length ; i ++){
			mPetTopSizeCountLabels[i].ForceText(string.Format("{0}/{1}", DM.vPetStorage[(DefineEnum.PetType)i].Count, DM.vPetStorageSize[(DefineEnum.PetType)i] ) );
		}

		mPetBottomSizeCountLabel.ForceText(string.Format("{0}/{1}", DM.vPetStorage[mPetType].Count, DM.vPetStorageSize[mPetType] ) );
		
		// Cost data is looked up with the equipped pet's sprite index minus one.
		DefineStruct.PetLocalData levelData = DM.mPetData.GetData( DM.vPetUseStorage[mPetType].ePetType, DM.vPetUseStorage[mPetType].nSpriteIndex - 1 );
		// Level-up cost is the base plus the grade step for each grade above 1. For example, base
		// 100, grade 3 and step 50 give 200.
		int nLevelUpPoint = levelData.nBasicGradeUpPoint + ( DM.vPetUseStorage[mPetType].Grade - 1 ) * levelData.nAccGradeUpPoint;
		// Adds a level surcharge of level × per-level percent, rounded up. Continuing the example,
		// level 4 at 5% is 20% of 200, which adds 40 for a total of 240.
		nLevelUpPoint += Mathf.CeilToInt( nLevelUpPoint * 0.01f * ( DM.vPetUseStorage[mPetType].sLevel.Value * levelData.nAccLevelUpPoint ) );
		mLevelUpPointLabel.ForceText( string.Format("{0}/{1}", DM.sPetStone[mPetType].Value, nLevelUpPoint ));
		
		// The slider shows stones as a fraction of the cost. 120 stones against 240 gives 0.5.
		mLevelUpPointSlider.value = (float)DM.sPetStone[mPetType].Value / (float)nLevelUpPoint;
		
		// The empty-state object is shown only when the viewed type has no pets.
		PetEmptyObject.SetActive( DM.vPetStorage[mPetType].Count == 0 );
	}

	/// <summary>
	/// Plays a sound, then asks each shown cell to compare itself against the equipped pet's level.
	/// Hidden cells, at indices from the pet count up, are skipped.
	/// </summary>
	public void Compare(bool flag) {
		Singleton<HDModel.HDSound>.Instance.PlaySound( 2, 1.0f );
		Debug.Log("flag = "+flag);
		for( int i = 0 ; i < vCellList.Length ; ++ i ) {
			if( i < DM.vPetStorage[mPetType].Count ) {
				vCellList[i].Compare( flag, DM.vPetUseStorage[mPetType].sLevel.Value );
			}
		}
	}

	//펫을 사용 했을때 정보 갱신
	public void UsePetRefresh() {
		// Redraws the equipped-pet panel after a level-up or a change of the equipped pet. Unlike
		// Refresh, it leaves the list cells alone.
		DM.mNowViewPet = mPetType;

		// Same cost formula as Refresh and ClickLevelUp.
		DefineStruct.PetLocalData levelData = DM.mPetData.GetData( DM.vPetUseStorage[mPetType].ePetType, DM.vPetUseStorage[mPetType].nSpriteIndex - 1 );
		int nLevelUpPoint = levelData.nBasicGradeUpPoint + ( DM.vPetUseStorage[mPetType].Grade - 1 ) * levelData.nAccGradeUpPoint;
		nLevelUpPoint += Mathf.CeilToInt( nLevelUpPoint * 0.01f * ( DM.vPetUseStorage[mPetType].sLevel.Value * levelData.nAccLevelUpPoint ) );
		// The level label is shown as "+N" only above level 0 and is hidden otherwise.
		if( DM.vPetUseStorage[mPetType].sLevel.Value > 0 ) {
			mLevelLabel.ForceText( string.Format("+{0}", DM.vPetUseStorage[mPetType].sLevel.Value) );
			mLevelLabel.gameObject.SetActive( true );
		}else {
			mLevelLabel.gameObject.SetActive( false );
		}
		
		mGradeLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText("Common_GradeText"), DM.vPetUseStorage[mPetType].Grade ));
		mLevelUpPointLabel.ForceText( string.Format("{0}/{1}", DM.sPetStone[mPetType].Value, nLevelUpPoint ));
		mLevelUpPointSlider.value = (float)DM.sPetStone[mPetType].Value / (float)nLevelUpPoint;

		// A pet type other than Grounder or Flyer matches no case, so the name, sprite and ability
		// labels keep their previous text.
		switch( mPetType ) {
		case DefineEnum.PetType.Grounder:
			// Grounder names are formatted with the sprite index, and the sprite is named "petg"
			// followed by that same index.
			mNameLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText("PetGrounderCellText"), DM.vPetUseStorage[mPetType].nSpriteIndex ));
			mPetSprite.spriteName = string.Format("petg{0}",DM.vPetUseStorage[mPetType].nSpriteIndex);

			// Skill types map to text keys PetSkillText1 through PetSkillText10. A type that
			// matches no case leaves the ability label unchanged.
			switch ( DM.vPetUseStorage[mPetType].SkillType ) {
			case DefineEnum.SkillType.WeakPointAttack :
				mAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetSkillText1" ), DM.vPetUseStorage[mPetType].sFixedsSkillLevel.Value ));
				break;
			case DefineEnum.SkillType.AttackUp :
				mAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetSkillText2" ), DM.vPetUseStorage[mPetType].sFixedsSkillLevel.Value ));
				break;
			case DefineEnum.SkillType.Vomiting :
				mAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetSkillText3" ), DM.vPetUseStorage[mPetType].sFixedsSkillLevel.Value ));
				break;
			case DefineEnum.SkillType.KnifeOfPierce :
				mAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetSkillText4" ), DM.vPetUseStorage[mPetType].sFixedsSkillLevel.Value ));
				break;
			case DefineEnum.SkillType.KnifeOfAnger :
				mAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetSkillText5" ), DM.vPetUseStorage[mPetType].sFixedsSkillLevel.Value ));
				break;
			case DefineEnum.SkillType.Steal :
				mAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetSkillText6" ), DM.vPetUseStorage[mPetType].sFixedsSkillLevel.Value ));
				break;
			case DefineEnum.SkillType.FireBomb :
				mAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetSkillText7" ), DM.vPetUseStorage[mPetType].sFixedsSkillLevel.Value ));
				break;
			case DefineEnum.SkillType.CriticalUp :
				mAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetSkillText8" ), DM.vPetUseStorage[mPetType].sFixedsSkillLevel.Value ));
				break;
			case DefineEnum.SkillType.DexUp :
				mAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetSkillText9" ), DM.vPetUseStorage[mPetType].sFixedsSkillLevel.Value ));
				break;
			case DefineEnum.SkillType.FreezeBomb :
				mAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetSkillText10" ), DM.vPetUseStorage[mPetType].sFixedsSkillLevel.Value ));
				break;
			}

			// Ability types map to keys PetAbilityText1 through PetAbilityText5, and each is
			// formatted with the fixed special-ability value.
			switch ( DM.vPetUseStorage[mPetType].eAbilityType ) {
			case DefineEnum.PetAbilityType.Att:
				mSpecialAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetAbilityText1" ),DM.vPetUseStorage[mPetType].sFixedSpecialAbility.Value ));
				break;
			case DefineEnum.PetAbilityType.Hp:
				mSpecialAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetAbilityText2" ),DM.vPetUseStorage[mPetType].sFixedSpecialAbility.Value ));
				break;
			case DefineEnum.PetAbilityType.Def:
				mSpecialAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetAbilityText3" ),DM.vPetUseStorage[mPetType].sFixedSpecialAbility.Value ));
				break;
			case DefineEnum.PetAbilityType.KnifeAtt:
				mSpecialAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetAbilityText4" ),DM.vPetUseStorage[mPetType].sFixedSpecialAbility.Value ));
				break;
			case DefineEnum.PetAbilityType.BigKnifeAtt:
				mSpecialAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetAbilityText5" ),DM.vPetUseStorage[mPetType].sFixedSpecialAbility.Value ));
				break;
			}
			break;
		case DefineEnum.PetType.Flyer:
			// Flyer names are formatted with the sprite index plus 10, while the sprite name
			// "petf" uses the unshifted index.
			mNameLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText("PetFlyerCellText"), DM.vPetUseStorage[mPetType].nSpriteIndex + 10 ));
			mPetSprite.spriteName = string.Format("petf{0}",DM.vPetUseStorage[mPetType].nSpriteIndex);

			switch ( DM.vPetUseStorage[mPetType].SkillType ) {
			case DefineEnum.SkillType.WeakPointAttack :
				mAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetSkillText1" ), DM.vPetUseStorage[mPetType].sFixedsSkillLevel.Value ));
				break;
			case DefineEnum.SkillType.AttackUp :
				mAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetSkillText2" ), DM.vPetUseStorage[mPetType].sFixedsSkillLevel.Value ));
				break;
			case DefineEnum.SkillType.Vomiting :
				mAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetSkillText3" ), DM.vPetUseStorage[mPetType].sFixedsSkillLevel.Value ));
				break;
			case DefineEnum.SkillType.KnifeOfPierce :
				mAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetSkillText4" ), DM.vPetUseStorage[mPetType].sFixedsSkillLevel.Value ));
				break;
			case DefineEnum.SkillType.KnifeOfAnger :
				mAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetSkillText5" ), DM.vPetUseStorage[mPetType].sFixedsSkillLevel.Value ));
				break;
			case DefineEnum.SkillType.Steal :
				mAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetSkillText6" ), DM.vPetUseStorage[mPetType].sFixedsSkillLevel.Value ));
				break;
			case DefineEnum.SkillType.FireBomb :
				mAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetSkillText7" ), DM.vPetUseStorage[mPetType].sFixedsSkillLevel.Value ));
				break;
			case DefineEnum.SkillType.CriticalUp :
				mAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetSkillText8" ), DM.vPetUseStorage[mPetType].sFixedsSkillLevel.Value ));
				break;
			case DefineEnum.SkillType.DexUp :
				mAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetSkillText9" ), DM.vPetUseStorage[mPetType].sFixedsSkillLevel.Value ));
				break;
			case DefineEnum.SkillType.FreezeBomb :
				mAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetSkillText10" ), DM.vPetUseStorage[mPetType].sFixedsSkillLevel.Value ));
				break;
			}

			switch ( DM.vPetUseStorage[mPetType].eAbilityType ) {
			case DefineEnum.PetAbilityType.Att:
				mSpecialAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetAbilityText1" ),DM.vPetUseStorage[mPetType].sFixedSpecialAbility.Value ));
				break;
			case DefineEnum.PetAbilityType.Hp:
				mSpecialAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetAbilityText2" ),DM.vPetUseStorage[mPetType].sFixedSpecialAbility.Value ));
				break;
			case DefineEnum.PetAbilityType.Def:
				mSpecialAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetAbilityText3" ),DM.vPetUseStorage[mPetType].sFixedSpecialAbility.Value ));
				break;
			case DefineEnum.PetAbilityType.KnifeAtt:
				mSpecialAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetAbilityText4" ),DM.vPetUseStorage[mPetType].sFixedSpecialAbility.Value ));
				break;
			case DefineEnum.PetAbilityType.BigKnifeAtt:
				mSpecialAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetAbilityText5" ),DM.vPetUseStorage[mPetType].sFixedSpecialAbility.Value ));
				break;
			}
			break;
		}

		// Redraws the counts for every type, because storage for any type can change.
		for(int i = 0 ; i < mPetTopSizeCountLabels.Length ; i ++){
			mPetTopSizeCountLabels[i].ForceText(string.Format("{0}/{1}", DM.vPetStorage[(DefineEnum.PetType)i].Count, DM.vPetStorageSize[(DefineEnum.PetType)i] ) );
		}
		
		mPetBottomSizeCountLabel.ForceText(string.Format("{0}/{1}", DM.vPetStorage[mPetType].Count, DM.vPetStorageSize[mPetType] ) );
		
		PetEmptyObject.SetActive( DM.vPetStorage[mPetType].Count == 0 );

	}

	/// <summary>
	/// Sizes the grid and the pooled cells to the screen width and binds the first rows. It keeps
	/// the mListMaxValue set in Start.
	/// </summary>
	void ScrollInitialize(){
		// The layout scales from a 720-wide reference. A BottomSize.x of 1080 gives 1.5, so cells
		// become 1065 by 202.5.
		float aspectRatio = (DM.BottomSize.x/720.0f);

		mCellSize = new Vector2(710.0f * aspectRatio, 135.0f * aspectRatio);
		mScrollGrid.cellWidth = mCellSize.x;
		mScrollGrid.cellHeight = mCellSize.y;
		
		for( int i = 0 ; i < vCellList.Length ;++i ){
			// Widget sizes are truncated to int (202.5 becomes 202), but mCellSize keeps the float
			// value for the scroll thresholds.
			vCellList[i].GetComponent<UIWidget>().width = (int)mCellSize.x;
			vCellList[i].GetComponent<UIWidget>().height = (int)mCellSize.y;

			if( i < DM.vPetStorage[mPetType].Count ) {
				vCellList[i].gameObject.SetActive( true );
				vCellList[i].Init( i );
				vCellList[i].GetComponent<UIWidget>().FixedUpdateAnchors();
			} else {
				vCellList[i].gameObject.SetActive( false );
			}
		}
		// Grid cell sizes are set before Reposition so the layout uses the scaled pitch.
		mScrollGrid.enabled = true;
		mScrollGrid.Reposition();
		mScrollView.ResetPosition();
	}

	/// <summary>
	/// Spends pet stones to raise the equipped pet one level, then shows the change in the affected
	/// hero stat.
	/// </summary>
	public void ClickLevelUp(){
		DefineStruct.PetLocalData levelData = DM.mPetData.GetData( DM.vPetUseStorage[mPetType].ePetType, DM.vPetUseStorage[mPetType].nSpriteIndex - 1 );
		int nLevelUpPoint = levelData.nBasicGradeUpPoint + ( DM.vPetUseStorage[mPetType].Grade - 1 ) * levelData.nAccGradeUpPoint;
		nLevelUpPoint += Mathf.CeilToInt( nLevelUpPoint * 0.01f * ( DM.vPetUseStorage[mPetType].sLevel.Value * levelData.nAccLevelUpPoint ) );

		// With too few stones, nothing changes and only a toast is shown.
		if( DM.sPetStone[mPetType].Value >= nLevelUpPoint ){
			DM.usePetStone( mPetType, nLevelUpPoint );
			DM.vPetUseStorage[mPetType].sLevel.Value++;

			// Adds the pet type's enum value to PetAtt, so the StatUpdateType entries must follow
			// PetAtt in pet-type order.
			DefineEnum.StatUpdateType eupdatetype = (DefineEnum.StatUpdateType)(DefineEnum.StatUpdateType.PetAtt + (int)mPetType);
			
			long oldStatValue = 0 ;
			long newStatValue = 0 ;
			
			// The old stat must be read before PetStatRefresh, or it would already include the new
			// level. An ability type that matches no case leaves both values at 0.
			switch( DM.vPetUseStorage [mPetType].eAbilityType )
			{
			case DefineEnum.PetAbilityType.Att:
				oldStatValue = DM.GetStatLongValue( DefineEnum.HeroStatType.Att );
				break;
			case DefineEnum.PetAbilityType.Hp:
				oldStatValue = DM.GetStatLongValue( DefineEnum.HeroStatType.Hp );
				break;
			case DefineEnum.PetAbilityType.Def:
				oldStatValue = DM.GetStatLongValue( DefineEnum.HeroStatType.Def );
				break;
			case DefineEnum.PetAbilityType.KnifeAtt:
				oldStatValue = DM.GetStatLongValue( DefineEnum.HeroStatType.KnifeAtt );
				break;
			case DefineEnum.PetAbilityType.BigKnifeAtt:
				oldStatValue = DM.GetStatLongValue( DefineEnum.HeroStatType.BigKnifeAtt );
				break;
			}
			
			// Recalculates the hero stats from the leveled pet before the new value is read below.
			DM.PetStatRefresh(DM.vPetUseStorage [mPetType]);
			DM.AddAchievementCount( DefineEnum.AchievementType.PetUpgrade, 1 );

			DormeBex.PopupManager.instance.CreateToast( string.Format(HDTextLanguage.TextManager.instance.GetText("PetLevelUpText"), 1), false );
			
			// Redraws the panel with the new level and the next cost.
			UsePetRefresh();
			
			switch( DM.vPetUseStorage [mPetType].eAbilityType )
			{
			case DefineEnum.PetAbilityType.Att:
				newStatValue = DM.GetStatLongValue( DefineEnum.HeroStatType.Att );
				break;
			case DefineEnum.PetAbilityType.Hp:
				newStatValue = DM.GetStatLongValue( DefineEnum.HeroStatType.Hp );
				break;
			case DefineEnum.PetAbilityType.Def:
				newStatValue = DM.GetStatLongValue( DefineEnum.HeroStatType.Def );
				break;
			case DefineEnum.PetAbilityType.KnifeAtt:
				newStatValue = DM.GetStatLongValue( DefineEnum.HeroStatType.KnifeAtt );
				break;
			case DefineEnum.PetAbilityType.BigKnifeAtt:
				newStatValue = DM.GetStatLongValue( DefineEnum.HeroStatType.BigKnifeAtt );
				break;
			}
			// Passes the stat before and after the level-up, plus the update kind and the ability
			// type, to the display.
			DM.GM.ShowDPSChange( oldStatValue, newStatValue, eupdatetype, DM.vPetUseStorage [mPetType].eAbilityType, 0.0f );
			
		}else{
			DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("PetPointLackText"), false);
		}
	}

	//펫 타입 변경
	public void ClickPetType1(){ PetTypeChange( DefineEnum.PetType.Grounder ); }
	/// <summary>
	/// Button entry points. Each one switches the tab to a single pet type.
	/// </summary>
	public void ClickPetType2(){ PetTypeChange( DefineEnum.PetType.Flyer ); }

	/// <summary>
	/// Switches the viewed pet type. It sorts that type's storage, draws the equipped-pet panel,
	/// then calls Refresh to rebuild the list and the counts.
	/// </summary>
	public void PetTypeChange(DefineEnum.PetType eType){
		Singleton<HDModel.HDSound>.Instance.PlaySound( 2, 0.8f );
		// The toggle for the new type is turned on through the index-ordered PetSelectButton
		// array.
		PetSelectButton[ (int)eType ].Set( true, true );
		mPetType = eType;
		DM.mNowViewPet = mPetType;

		// Sorting must happen before Refresh so the cells bind rows in sorted order.
		DM.PetStorageSort( mPetType );
		
		// Cost data is looked up with the equipped pet's sprite index minus one, as in the other
		// methods.
		DefineStruct.PetLocalData levelData = DM.mPetData.GetData( DM.vPetUseStorage[mPetType].ePetType, DM.vPetUseStorage[mPetType].nSpriteIndex - 1 );
		if( DM.vPetUseStorage[mPetType].sLevel.Value > 0 ) {
			mLevelLabel.ForceText( string.Format("+{0}", DM.vPetUseStorage[mPetType].sLevel.Value) );
			mLevelLabel.gameObject.SetActive( true );
		}else {
			mLevelLabel.gameObject.SetActive( false );
		}
		mGradeLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText("Common_GradeText"), DM.vPetUseStorage[mPetType].Grade ));

		// Same cost formula as Refresh, UsePetRefresh and ClickLevelUp.
		int nLevelUpPoint = levelData.nBasicGradeUpPoint + ( DM.vPetUseStorage[mPetType].Grade - 1 ) * levelData.nAccGradeUpPoint;
		nLevelUpPoint += Mathf.CeilToInt( nLevelUpPoint * 0.01f * ( DM.vPetUseStorage[mPetType].sLevel.Value * levelData.nAccLevelUpPoint ) );
		mLevelUpPointLabel.ForceText( string.Format("{0}/{1}", DM.sPetStone[mPetType].Value, nLevelUpPoint ));
		
		mLevelUpPointSlider.value = (float)DM.sPetStone[mPetType].Value / (float)nLevelUpPoint;

		// These list values are recomputed again by Refresh at the end of this method.
		mListMaxValue = DM.vPetStorage[mPetType].Count - vCellList.Length;
		
		mCellNowIndex = 0;
		
		// Duplicates the name, sprite, skill and ability drawing in UsePetRefresh, so changes
		// there must be copied here.
		switch( mPetType ) {
		case DefineEnum.PetType.Grounder:
			mNameLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText("PetGrounderCellText"), DM.vPetUseStorage[mPetType].nSpriteIndex ));
			mPetSprite.spriteName = string.Format("petg{0}",DM.vPetUseStorage[mPetType].nSpriteIndex);

			switch ( DM.vPetUseStorage[mPetType].SkillType ) {
			case DefineEnum.SkillType.WeakPointAttack :
				mAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetSkillText1" ), DM.vPetUseStorage[mPetType].sFixedsSkillLevel.Value ));
				break;
			case DefineEnum.SkillType.AttackUp :
				mAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetSkillText2" ), DM.vPetUseStorage[mPetType].sFixedsSkillLevel.Value ));
				break;
			case DefineEnum.SkillType.Vomiting :
				mAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetSkillText3" ), DM.vPetUseStorage[mPetType].sFixedsSkillLevel.Value ));
				break;
			case DefineEnum.SkillType.KnifeOfPierce :
				mAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetSkillText4" ), DM.vPetUseStorage[mPetType].sFixedsSkillLevel.Value ));
				break;
			case DefineEnum.SkillType.KnifeOfAnger :
				mAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetSkillText5" ), DM.vPetUseStorage[mPetType].sFixedsSkillLevel.Value ));
				break;
			case DefineEnum.SkillType.Steal :
				mAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetSkillText6" ), DM.vPetUseStorage[mPetType].sFixedsSkillLevel.Value ));
				break;
			case DefineEnum.SkillType.FireBomb :
				mAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetSkillText7" ), DM.vPetUseStorage[mPetType].sFixedsSkillLevel.Value ));
				break;
			case DefineEnum.SkillType.CriticalUp :
				mAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetSkillText8" ), DM.vPetUseStorage[mPetType].sFixedsSkillLevel.Value ));
				break;
			case DefineEnum.SkillType.DexUp :
				mAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetSkillText9" ), DM.vPetUseStorage[mPetType].sFixedsSkillLevel.Value ));
				break;
			case DefineEnum.SkillType.FreezeBomb :
				mAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetSkillText10" ), DM.vPetUseStorage[mPetType].sFixedsSkillLevel.Value ));
				break;
			}

			switch ( DM.vPetUseStorage[mPetType].eAbilityType ) {
			case DefineEnum.PetAbilityType.Att:
				mSpecialAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetAbilityText1" ),DM.vPetUseStorage[mPetType].sFixedSpecialAbility.Value ));
				break;
			case DefineEnum.PetAbilityType.Hp:
				mSpecialAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetAbilityText2" ),DM.vPetUseStorage[mPetType].sFixedSpecialAbility.Value ));
				break;
			case DefineEnum.PetAbilityType.Def:
				mSpecialAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetAbilityText3" ),DM.vPetUseStorage[mPetType].sFixedSpecialAbility.Value ));
				break;
			case DefineEnum.PetAbilityType.KnifeAtt:
				mSpecialAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetAbilityText4" ),DM.vPetUseStorage[mPetType].sFixedSpecialAbility.Value ));
				break;
			case DefineEnum.PetAbilityType.BigKnifeAtt:
				mSpecialAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetAbilityText5" ),DM.vPetUseStorage[mPetType].sFixedSpecialAbility.Value ));
				break;
			}
			break;
		case DefineEnum.PetType.Flyer:
			mNameLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText("PetFlyerCellText"), DM.vPetUseStorage[mPetType].nSpriteIndex + 10 ));
			mPetSprite.spriteName = string.Format("petf{0}",DM.vPetUseStorage[mPetType].nSpriteIndex);
			switch ( DM.vPetUseStorage[mPetType].SkillType ) {
			case DefineEnum.SkillType.WeakPointAttack :
				mAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetSkillText1" ), DM.vPetUseStorage[mPetType].sFixedsSkillLevel.Value ));
				break;
			case DefineEnum.SkillType.AttackUp :
				mAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetSkillText2" ), DM.vPetUseStorage[mPetType].sFixedsSkillLevel.Value ));
				break;
			case DefineEnum.SkillType.Vomiting :
				mAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetSkillText3" ), DM.vPetUseStorage[mPetType].sFixedsSkillLevel.Value ));
				break;
			case DefineEnum.SkillType.KnifeOfPierce :
				mAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetSkillText4" ), DM.vPetUseStorage[mPetType].sFixedsSkillLevel.Value ));
				break;
			case DefineEnum.SkillType.KnifeOfAnger :
				mAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetSkillText5" ), DM.vPetUseStorage[mPetType].sFixedsSkillLevel.Value ));
				break;
			case DefineEnum.SkillType.Steal :
				mAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetSkillText6" ), DM.vPetUseStorage[mPetType].sFixedsSkillLevel.Value ));
				break;
			case DefineEnum.SkillType.FireBomb :
				mAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetSkillText7" ), DM.vPetUseStorage[mPetType].sFixedsSkillLevel.Value ));
				break;
			case DefineEnum.SkillType.CriticalUp :
				mAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetSkillText8" ), DM.vPetUseStorage[mPetType].sFixedsSkillLevel.Value ));
				break;
			case DefineEnum.SkillType.DexUp :
				mAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetSkillText9" ), DM.vPetUseStorage[mPetType].sFixedsSkillLevel.Value ));
				break;
			case DefineEnum.SkillType.FreezeBomb :
				mAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetSkillText10" ), DM.vPetUseStorage[mPetType].sFixedsSkillLevel.Value ));
				break;
			}

			switch ( DM.vPetUseStorage[mPetType].eAbilityType ) {
			case DefineEnum.PetAbilityType.Att:
				mSpecialAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetAbilityText1" ),DM.vPetUseStorage[mPetType].sFixedSpecialAbility.Value ));
				break;
			case DefineEnum.PetAbilityType.Hp:
				mSpecialAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetAbilityText2" ),DM.vPetUseStorage[mPetType].sFixedSpecialAbility.Value ));
				break;
			case DefineEnum.PetAbilityType.Def:
				mSpecialAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetAbilityText3" ),DM.vPetUseStorage[mPetType].sFixedSpecialAbility.Value ));
				break;
			case DefineEnum.PetAbilityType.KnifeAtt:
				mSpecialAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetAbilityText4" ),DM.vPetUseStorage[mPetType].sFixedSpecialAbility.Value ));
				break;
			case DefineEnum.PetAbilityType.BigKnifeAtt:
				mSpecialAbilityLabel.ForceText( string.Format(HDTextLanguage.TextManager.instance.GetText( "PetAbilityText5" ),DM.vPetUseStorage[mPetType].sFixedSpecialAbility.Value ));
				break;
			}
			break;
		}

		// Refresh runs with PositionReset set to true, so the list returns to its top for the new
		// type.
		Refresh( DM.mNowViewPet );
	}
	
}
