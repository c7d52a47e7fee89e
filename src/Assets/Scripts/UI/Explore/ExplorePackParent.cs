/*
 * Runs a pack-opening panel where each slot starts as a closed box and turns into an equipment
 * card once it is tapped. Setting binds the panel to its parent popup, sizes the per-slot state
 * arrays from EquipBakcground and resets every slot to its closed look. Single taps and
 * AllOpenProcess both go through OpenTouchProcess, which starts the open effect and records the
 * tap time. Update polls every slot and reveals the item 0.3 seconds after its tap. Once every
 * slot has been tapped, it swaps the parent's all-open button for its confirm button.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExplorePackParent : MonoBehaviour
{
	/// <summary>
	/// These are parallel arrays indexed by slot; EquipBakcground's length sets the slot count, so
	/// the others must be at least that long.
	/// </summary>
	public UISprite[] EquipBakcground;
	public UISprite[] EquipSprite;
	public UIButton[] EquipButton;
	public HDLabel[] EquipNameLabel;
	public HDLabel[] EquipGradeLabel;

	/// <summary>
	/// Holds Time.realtimeSinceStartup from the moment the slot was tapped; Update measures the
	/// reveal delay from it.
	/// </summary>
	public float[] OpenTime; //개봉 딜레이 타임 체크
	public bool[] OpenFlag; //개봉 딜레이 진행 체크
	public bool[] OpenCompleteFlag; //한번 이상 개봉 완료 했는지 체크
	public ParticleSystem[] OpenEffect; //개봉 이펙트
	public GameObject[] OpenTouchButton; //개봉 눌러 달라 아이템
	public GameObject[] TouchButtonObject;
	public GameObject[] TouchLabelObject;
	public GameObject[] BoxObject;
	/// <summary>
	/// Counts slots tapped since Setting; OpenCompleteFlag keeps it from exceeding the slot count.
	/// </summary>
	public int nOpenCount;

	/// <summary>
	/// Update returns early until Setting has run, because the state arrays and mParentPopup are
	/// only assigned there.
	/// </summary>
	public bool isInit = false;
	
	private ExplorePackPopup mParentPopup;

	
	private DataManager DM;

	private System.Text.StringBuilder sb = new System.Text.StringBuilder();



	private void Awake()
	{
		DM = DataManager.instance;
	}

	private void Start()
	{

	}
	

	
	/// <summary>
	/// Must be called before any tap or Update work; it recreates the state arrays, so calling it
	/// again fully resets the panel.
	/// </summary>
	public void Setting(ExplorePackPopup popup)
	{
		mParentPopup = popup;



		isInit = true;



		OpenTime = new float[EquipBakcground.Length];
		OpenFlag = new bool[EquipBakcground.Length];
		OpenCompleteFlag = new bool[EquipBakcground.Length];

		
		for(int i = 0 ; i < EquipBakcground.Length ; ++i)
		{
			TouchButtonObject[i].SetActive(true);
			EquipNameLabel[i].gameObject.SetActive(false);

			BoxObject[i].SetActive(true);
			
			EquipBakcground[i].gameObject.SetActive(false);
			OpenEffect[i].gameObject.SetActive(false);
			
			TouchLabelObject[i].SetActive(true);
			TouchButtonObject[i].SetActive(true);
			
			OpenFlag[i] = false;
			OpenCompleteFlag[i] = false;
		}



		mParentPopup.MoreOkayButton.SetActive(false);
		
		mParentPopup.AllOpenButton.SetActive(true);
		
		nOpenCount = 0;
	}





	
	void Update()
	{
		if(!isInit)
		{
			return;
		}

		for(int i = 0 ; i < EquipBakcground.Length ; ++i)
		{
			// Real time is used, so a paused or scaled Time.timeScale does not stall the reveal; a
			// tap at 10.0 reveals on the first frame after 10.3. Clearing OpenFlag makes the
			// reveal run once per slot.
			if(OpenFlag[i] == true && Time.realtimeSinceStartup - OpenTime[i] > 0.3f)
			{
				OpenFlag[i] = false;


				// This is checked on each reveal, so the buttons swap at the first reveal after
				// the last tap has been counted.
				if(nOpenCount == EquipBakcground.Length)
				{
					mParentPopup.MoreOkayButton.SetActive(true);
					
					mParentPopup.AllOpenButton.SetActive(false);
				}

				DefineStruct.EquipmentData equipdata = DM.mEquipData.GetData(mParentPopup.equipList[i].Type, mParentPopup.equipList[i].Tier);




				EquipBakcground[i].gameObject.SetActive(true);


				EquipTierSetting(i, mParentPopup.equipList[i].Tier);

				
				EquipGradeLabel[i].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Common_GradeText"), mParentPopup.equipList[i].Grade));


				EquipSetting(i);				
				

				OpenEffect[i].gameObject.SetActive(false);
				BoxObject[i].SetActive(false);



				EquipNameLabel[i].gameObject.SetActive(true);
			}
		}
	}



	/// <summary>
	/// The caller passes the item's Tier here despite the parameter name. A value with no case
	/// keeps the current sprite name, and the button's normal sprite is then set to whatever the
	/// background shows.
	/// </summary>
	private void EquipTierSetting(int i, int grade)
	{
		switch(grade)
		{
		case (int)DefineEnum.EquipTierType.None:
			EquipBakcground[i].spriteName = "ui_item_31";
			break;
		case (int)DefineEnum.EquipTierType.Normal:
			EquipBakcground[i].spriteName = "ui_item_7";
			break;
		case (int)DefineEnum.EquipTierType.Rare:
			EquipBakcground[i].spriteName = "ui_item_8";
			break;
		case (int)DefineEnum.EquipTierType.Epic:
			EquipBakcground[i].spriteName = "ui_item_9";
			break;
		case (int)DefineEnum.EquipTierType.Legend:
			EquipBakcground[i].spriteName = "ui_item_10";
			break;
		}

		EquipButton[i].normalSprite = EquipBakcground[i].spriteName;
	}


	/// <summary>
	/// Grade is wrapped into a sprite index: weapons 1..170, jackets and heads 1..17, knives
	/// 1..100. For example, a Jacket of Grade 18 gives (17 % 17) + 1 = 1, which yields "armor1" and
	/// the same number in the name text.
	/// </summary>
	private void EquipSetting(int i)
	{
		switch(mParentPopup.equipList[i].Type)
		{
		case DefineEnum.EquipType.WeaponL:
			sb.Remove(0, sb.Length);
			sb.Append("weapon");
			sb.Append((mParentPopup.equipList[i].Grade - 1) % 170 + 1);

			EquipNameLabel[i].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("WeaponName"), (mParentPopup.equipList[i].Grade - 1) % 170 + 1));
			
			EquipSprite[i].spriteName = sb.ToString();

			Util.instance.SizeAfterCallback(EquipBakcground[i].width, EquipBakcground[i], EquipSprite[i], 0.2f, DefineEnum.PerfectSizeType.Long);





			// Both weapon types are tilted 45 degrees; jackets and heads stay upright, and knives
			// tilt -45.
			EquipSprite[i].transform.localRotation = Quaternion.Euler(0, 0, 45);
			
			break;
			
		case DefineEnum.EquipType.Jacket:
			sb.Remove(0, sb.Length);
			sb.Append("armor");
			sb.Append((mParentPopup.equipList[i].Grade - 1) % 17 + 1);

			EquipNameLabel[i].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("ArmorName"), (mParentPopup.equipList[i].Grade - 1) % 17 + 1));

			EquipSprite[i].spriteName = sb.ToString();

			Util.instance.SizeAfterCallback(EquipBakcground[i].width, EquipBakcground[i], EquipSprite[i], 0.4f, DefineEnum.PerfectSizeType.Long);








			EquipSprite[i].transform.localRotation = Quaternion.Euler(0, 0, 0);
			
			break;
			
		case DefineEnum.EquipType.WeaponR:
			sb.Remove(0, sb.Length);
			sb.Append("weapon");
			sb.Append((mParentPopup.equipList[i].Grade - 1) % 170 + 1);

			EquipNameLabel[i].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("WeaponName"), (mParentPopup.equipList[i].Grade - 1) % 170 + 1));

			EquipSprite[i].spriteName = sb.ToString();

			Util.instance.SizeAfterCallback(EquipBakcground[i].width, EquipBakcground[i], EquipSprite[i], 0.2f, DefineEnum.PerfectSizeType.Long);




			EquipSprite[i].transform.localRotation = Quaternion.Euler(0, 0, 45);
			
			break;
			
		case DefineEnum.EquipType.Head:
			sb.Remove(0, sb.Length);
			sb.Append("head");
			sb.Append((mParentPopup.equipList[i].Grade - 1) % 17 + 1);

			EquipNameLabel[i].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("HeadName"), (mParentPopup.equipList[i].Grade - 1) % 17 + 1));

			EquipSprite[i].spriteName = sb.ToString();

			Util.instance.SizeAfterCallback(EquipBakcground[i].width, EquipBakcground[i], EquipSprite[i], 0.2f, DefineEnum.PerfectSizeType.Long);




			EquipSprite[i].transform.localRotation = Quaternion.Euler(0, 0, 0);
			
			break;
			
		case DefineEnum.EquipType.Knife:
			sb.Remove(0, sb.Length);
			// Knife sprites are named by the bare number, with no prefix.
			sb.Append((mParentPopup.equipList[i].Grade - 1) % 100 + 1);

			EquipNameLabel[i].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Knife"), (mParentPopup.equipList[i].Grade - 1) % 100 + 1));

			EquipSprite[i].spriteName = sb.ToString();

			Util.instance.SizeAfterCallback(EquipBakcground[i].width, EquipBakcground[i], EquipSprite[i], 0.2f, DefineEnum.PerfectSizeType.Long);





			EquipSprite[i].transform.localRotation = Quaternion.Euler(0, 0, -45);
			
			break;


		}
	}
	
	
	
	
	
	
	
	/// <summary>
	/// These are fixed-index entry points for the six slot buttons; each maps to a zero-based slot.
	/// </summary>
	public void ClickOpenItem1()
	{
		OpenTouchProcess(0);
	}
	
	
	public void ClickOpenItem2()
	{
		OpenTouchProcess(1);
	}
	
	
	public void ClickOpenItem3()
	{
		OpenTouchProcess(2);
	}
	
	public void ClickOpenItem4()
	{
		OpenTouchProcess(3);
	}

	public void ClickOpenItem5()
	{
		OpenTouchProcess(4);
	}

	public void ClickOpenItem6()
	{
		OpenTouchProcess(5);
	}





	/// <summary>
	/// Taps are ignored until the parent popup sets OpenCelomonyEndFlag. OpenCompleteFlag blocks a
	/// second open of the same slot even after its reveal.
	/// </summary>
	private void OpenTouchProcess(int i)
	{
		if(mParentPopup.OpenCelomonyEndFlag == true)
		{
			if(OpenFlag[i] == true || OpenCompleteFlag[i] == true)
			{
				return;
			}

			nOpenCount++;
			
			TouchLabelObject[i].SetActive(false);
			TouchButtonObject[i].SetActive(false);
			BoxObject[i].SetActive(false);
			
			OpenTime[i] = Time.realtimeSinceStartup;
			
			OpenEffect[i].gameObject.SetActive(true);
			
			// Stop before Play restarts the particle effect from its beginning, even if it was
			// still playing.
			OpenEffect[i].Stop();
			OpenEffect[i].Play();
			
			OpenFlag[i] = true;
			OpenCompleteFlag[i] = true;
		}
	}
	
	
	

	/// <summary>
	/// Runs every slot through the same checks as a tap, so opened slots are skipped. The remaining
	/// slots share one tap time and reveal together in a single Update pass.
	/// </summary>
	public void AllOpenProcess()
	{
		for(int i = 0 ; i < mParentPopup.equipList.Count ; ++i)
		{
			OpenTouchProcess(i);
		}
	}




	
	
	
	private void ItemInfo(int i)
	{

		EquipInfoPopup popup = DormeBex.PopupManager.instance.CreatePopup<EquipInfoPopup>(DefineEnum.PopupType.EquipInfoPopup);
		
		// Resolves the item's storage index from its type and unique index and opens the detail
		// popup for that stored item.
		popup.Setting(DM.GetEquipmentStorageIndex(mParentPopup.equipList[i].Type, mParentPopup.equipList[i].UniqueIndex), false, mParentPopup.equipList[i].Type);
	}
	
	
	
	public void ClickItemInfo1()
	{
		ItemInfo(0);
	}
	
	
	public void ClickItemInfo2()
	{
		ItemInfo(1);
	}
	
	
	public void ClickItemInfo3()
	{
		ItemInfo(2);
	}

	public void ClickItemInfo4()
	{
		ItemInfo(3);
	}


	public void ClickItemInfo5()
	{
		ItemInfo(4);
	}


	public void ClickItemInfo6()
	{
		ItemInfo(5);
	}
}
