/*
 * Turns in-app purchase results into game rewards and UI feedback for one persistent StoreManager.
 * PurchaseDelegator receives the product and a success flag. It grants magic stones, gold,
 * packages, an artifact draw, or a hero unlock or star upgrade through the DataManager singleton,
 * and shows toasts or popups. It then clears the purchase, ad and indicator state in every case.
 * Package rewards come from store package rows keyed by the product's enum value minus 10, and
 * PackageBuy grants each row by its give type. Hero star purchases depend on a matching entry in
 * vPackageHeroBuyBackupList, which picks the hero and is removed once used.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QuasaLio
{
public class StoreManager : MonoBehaviour
{
    private static StoreManager _instance = null;

    /// <summary>
    /// Cached in Awake and reassigned at the top of PurchaseDelegator, so reward calls through DM
    /// use DataManager.instance as it is at that moment.
    /// </summary>
    public DataManager DM;
    public DefineEnum.ConquerorType eConquerorType;
    /// <summary>
    /// On a successful purchase, false here adds the Popup_StorPrevePurchaseSuccessText popup.
    /// PurchaseDelegator clears it at the end of every call, so a true value covers one result
    /// only.
    /// </summary>
    public bool m_bNowBuyFlag = false;

    bool ArtifactPackageOpen = false;

    /// <summary>
    /// Returns a StoreManager found in the scene, or creates one on a new GameObject that survives
    /// scene loads.
    /// </summary>
    public static StoreManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<StoreManager>();
                if (_instance == null)
                {
                    var go = new GameObject("StoreManager");
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<StoreManager>();
                }
            }
            return _instance;
        }
    }

    void Awake()
    {
        DM = DataManager.instance;
    }
    void Update()
    {
        if (ArtifactPackageOpen)
        {
            ArtifactPackageOpen = false;
        }
    }

    public void PurchaseDelegator(Purchaser.IAPProduct product, bool succeed)
    {
        // These two flags change before the success check, so they are updated for failed
        // purchases too.
        DataManager.instance.PurchaseFlag = true;

        DataManager.instance.misPurchasing = false;
        DM = DataManager.instance;

        if (succeed == true)
        {
            // Each case grants a different kind of product. Products not listed fall to default
            // and grant nothing, though the success popup below can still appear.
            switch (product)
            {
                case Purchaser.IAPProduct.GEM_EVENT1:
                case Purchaser.IAPProduct.GEM_EVENT2:
                case Purchaser.IAPProduct.GEM_EVENT3:
                    // Only the event gems keep a purchase count, indexed by the raw enum value.
                    // Among the gem cases, only they call StoreProductRefresh, so the store can
                    // reflect the new count.
                    DataManager.instance.vMagicStoneStoreBuyCountList[(int)product] += 1;
                    // The reward comes from the magic stone store row keyed by the same enum
                    // value. It is added to the balance and also summed into sBuyTotalMagicStone,
                    // which collects package magic stones as well.
                    DataManager.instance.AddMagicStone(DM.mStoreMagicStoneData.GetData((int)product).nRewardValue, false);
                    DataManager.instance.sBuyTotalMagicStone.Value += DM.mStoreMagicStoneData.GetData((int)product).nRewardValue;
                    DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("StoreBuyMagicStoneText"),
                     DM.mStoreMagicStoneData.GetData((int)product).nRewardValue));
                    DataManager.instance.StoreProductRefresh();
                    break;
				case Purchaser.IAPProduct.GEM1:
                case Purchaser.IAPProduct.GEM2:
                case Purchaser.IAPProduct.GEM3:
                case Purchaser.IAPProduct.GEM4:
                case Purchaser.IAPProduct.GEM5:
                case Purchaser.IAPProduct.GEM6:
                case Purchaser.IAPProduct.GEM7:
                    // Regular gem packs grant the same way as event gems but keep no purchase
                    // count and don't refresh the store.
                    DataManager.instance.AddMagicStone(DM.mStoreMagicStoneData.GetData((int)product).nRewardValue, false);
                    DataManager.instance.sBuyTotalMagicStone.Value += DM.mStoreMagicStoneData.GetData((int)product).nRewardValue;
                    DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("StoreBuyMagicStoneText"),
                            DM.mStoreMagicStoneData.GetData((int)product).nRewardValue));
                    break;
				                       
                case Purchaser.IAPProduct.GOLD1:
                    {
                        // The gold reward scales with progress: the last wave row's monster level
                        // plus best wave minus one. For example, nMonLevel 100 and best wave 250
                        // give level 349, and GetGoldMin(349) is multiplied by the first package
                        // row's nGiveValue. Any further rows are ignored.
                        int nNowWaveMon = DM.mWaveData.GetData(DM.mWaveData.Count - 1).nMonLevel + (DM.sBestWave.Value - 1);
                        // Package data is keyed by enum value minus 10, so a product whose value
                        // is 12 reads package row 2.
                        int id = (int)product - 10;
                        List<DefineStruct.PackageStoreInfo> vPackages = DM.mStorePackageData.GetData(id);
                        DM.StoreAndAchievAddGold(DM.mMonsterUpgradeData.GetGoldMin(nNowWaveMon) * vPackages[0].nGiveValue);
                        DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("Common_BuyComplete"));
                    }
                    break;
                case Purchaser.IAPProduct.GOLD2:
                    {
                        // Same calculation as GOLD1; only the package row differs, through the
                        // enum value.
                        int nNowWaveMon = DM.mWaveData.GetData(DM.mWaveData.Count - 1).nMonLevel + (DM.sBestWave.Value - 1);
                        int id = (int)product - 10;
                        List<DefineStruct.PackageStoreInfo> vPackages = DM.mStorePackageData.GetData(id);
                        DM.StoreAndAchievAddGold(DM.mMonsterUpgradeData.GetGoldMin(nNowWaveMon) * vPackages[0].nGiveValue);
                        DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("Common_BuyComplete"));
                    }
                    break;
                case Purchaser.IAPProduct.PET1:
                case Purchaser.IAPProduct.BATTLE1:
                    {
                        // Closes an open PackagePopup before granting; PackageBuy then also closes
                        // every popup and resumes the game.
                        PackagePopup popup = DormeBex.PopupManager.instance.GetPopup<PackagePopup>(DefineEnum.PopupType.PackagePopup);
                        if (popup != null)
                        {
                            popup.ClosePopup();
                        }
                    }
                    PackageBuy(product);
                    DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("Common_BuyComplete"));
                    break;
                case Purchaser.IAPProduct.BUFF1:
                case Purchaser.IAPProduct.BUFF2:
                    // Buff packages skip the popup close step above but otherwise follow the same
                    // PackageBuy path.
                    PackageBuy(product);
                    DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("Common_BuyComplete"));
                    break;
                case Purchaser.IAPProduct.ARTIFACT10:
                    // The draw runs before GamblePackagePopup is created and set to the Artifact
                    // gamble type, then artifact content is marked bought. Unlike the other cases,
                    // no toast or store refresh follows.
                    DM.ArtifactX10Gamble();
                    GamblePackagePopup popup2 = DormeBex.PopupManager.instance.CreatePopup<GamblePackagePopup>(DefineEnum.PopupType.GamblePackagePopup);
                    popup2.Setting(DefineEnum.GambleType.Artifact, false);
                    DM.LockContentsBuy(DefineEnum.LockOpenType.Artifact);
                    break;
                case Purchaser.IAPProduct.HEROSTAR1:
                    {
                        // Nothing is granted unless a hero purchase was recorded beforehand in
                        // vPackageHeroBuyBackupList.
                        if (DM.vPackageHeroBuyBackupList.Count != 0)
                        {
                            for (int i = 0; i < DM.vPackageHeroBuyBackupList.Count; i++)
                            {
                                // An entry matches when its nStar equals the product's enum value.
                                // Its hero type becomes mBuyConquerorType and the entry is
                                // removed. The break is needed because the list has just changed
                                // and only one entry should be used per purchase.
                                if (DM.vPackageHeroBuyBackupList[i].nStar == (int)product)
                                {
                                    DM.mBuyConquerorType = DM.vPackageHeroBuyBackupList[i].eBuyHeroType;
                                    DM.vPackageHeroBuyBackupList.Remove(DM.vPackageHeroBuyBackupList[i]);
                                    break;
                                }
                            }

                            // A one-star purchase unlocks the hero outright: it is appended to
                            // vConquerorOrderList and starts at level 1.
                            DM.vConquerorOrderList.Add((int)DM.mBuyConquerorType);
                            DM.m_vConquerorDataList[DM.mBuyConquerorType].bConquerorUnlockFlag = true;
                            DM.m_vConquerorDataList[DM.mBuyConquerorType].nConquerorNowLevel = 1;
                            DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("Common_BuyComplete"));
                            // Stats are recalculated and the store refreshed after the data
                            // changes. The hero is placed on the field only while the game scene
                            // is active.
                            DM.ConquerorStatReset();
                            DM.StoreProductRefresh();
                            if (DM.mSceneState == DefineEnum.SceneType.Game)
                            {
                                DM.GM.HeroPositionSetting((int)DM.mBuyConquerorType);
                            }


                            // Marks the Rebirth content as bought, then closes every popup.
                            DM.LockContentsBuy(DefineEnum.LockOpenType.Rebirth);
                            DormeBex.PopupManager.instance.CloseAllPopup();

                            // Sends a server-channel notice through Model.Slack that names the
                            // bought package at one star.
                            Model.Slack slack = new Model.Slack();
                            slack.addParam("email", "Good Boy");
                            slack.Push(Model.Slack.Channel.Server, string.Format(DM.GetBuyPackageName(DM.mBuyConquerorType), "1성") + "를 구매하였습니다.",
                                string.Format(DM.GetBuyPackageName(DM.mBuyConquerorType), "1성"));
                        }
                    }
                    break;
                case Purchaser.IAPProduct.HEROSTAR2:
                case Purchaser.IAPProduct.HEROSTAR3:
                case Purchaser.IAPProduct.HEROSTAR4:
                case Purchaser.IAPProduct.HEROSTAR5:
                    {
                        if (DM.vPackageHeroBuyBackupList.Count != 0)
                        {
                            for (int i = 0; i < DM.vPackageHeroBuyBackupList.Count; i++)
                            {
                                if (DM.vPackageHeroBuyBackupList[i].nStar == (int)product)
                                {
                                    DM.mBuyConquerorType = DM.vPackageHeroBuyBackupList[i].eBuyHeroType;
                                    DM.vPackageHeroBuyBackupList.Remove(DM.vPackageHeroBuyBackupList[i]);
                                    break;
                                }
                            }

                            // Star purchases raise the evolution level by one and cap it at 4.
                            // From 3 it goes to 4; from 4 it would reach 5 and is set back to 4.
                            // The order list and hero level are left as they are.
                            DM.m_vConquerorDataList[DM.mBuyConquerorType].bConquerorUnlockFlag = true;
                            DM.m_vConquerorDataList[DM.mBuyConquerorType].nConquerorEvolutionLevel += 1;
                            if (DM.m_vConquerorDataList[DM.mBuyConquerorType].nConquerorEvolutionLevel > 4)
                            {
                                DM.m_vConquerorDataList[DM.mBuyConquerorType].nConquerorEvolutionLevel = 4;
                            }
                            DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("Common_BuyComplete"));
                            DM.ConquerorStatReset();
                            DM.StoreProductRefresh();
                            if (DM.mSceneState == DefineEnum.SceneType.Game)
                            {
                                // In the game scene, the hero at the index from
                                // GetConquerorHeroOrder changes its sub skin.
                                DM.GM.mConquerorHeros[DM.GetConquerorHeroOrder((int)DM.mBuyConquerorType)].ChangeSubSkin();
                            }

                            

                            DM.LockContentsBuy(DefineEnum.LockOpenType.Rebirth);
                            DormeBex.PopupManager.instance.CloseAllPopup();

                            Model.Slack slack = new Model.Slack();
                            slack.addParam("email", "Good Boy");
                            // The star label is the enum value minus 16, computed as an integer
                            // before the string concatenation; a value of 18 gives 2성.
                            slack.Push(Model.Slack.Channel.Server, string.Format(DM.GetBuyPackageName(DM.mBuyConquerorType), ((int)product - 16 + "성")) + "를 구매하였습니다.",
                                string.Format(DM.GetBuyPackageName(DM.mBuyConquerorType), ((int)product - 16 + "성")));
                        }
                    }
                    break;
                case Purchaser.IAPProduct.HEROSTAR_MASTER1:
                case Purchaser.IAPProduct.HEROSTAR_MASTER2:
                case Purchaser.IAPProduct.HEROSTAR_MASTER3:
                case Purchaser.IAPProduct.HEROSTAR_MASTER4:
                    {
                        if (DM.vPackageHeroBuyBackupList.Count != 0)
                        {
                            for (int i = 0; i < DM.vPackageHeroBuyBackupList.Count; i++)
                            {
                                if (DM.vPackageHeroBuyBackupList[i].nStar == (int)product)
                                {
                                    DM.mBuyConquerorType = DM.vPackageHeroBuyBackupList[i].eBuyHeroType;
                                    DM.vPackageHeroBuyBackupList.Remove(DM.vPackageHeroBuyBackupList[i]);
                                    break;
                                }
                            }

                            // A master package can be bought for a hero not yet owned. The order
                            // list gets the hero only if it was still locked, which keeps
                            // duplicates out of the list.
                            if (DM.m_vConquerorDataList[DM.mBuyConquerorType].bConquerorUnlockFlag == false)
                            {
                                DM.vConquerorOrderList.Add((int)DM.mBuyConquerorType);
                            }
                            DM.m_vConquerorDataList[DM.mBuyConquerorType].bConquerorUnlockFlag = true;
                            // The evolution level is set straight to the cap of 4 instead of being
                            // raised.
                            DM.m_vConquerorDataList[DM.mBuyConquerorType].nConquerorEvolutionLevel = 4;
                            // A hero below level 1 is treated as newly gained: it is placed on the
                            // field in the game scene and given level 1.
                            if (DM.m_vConquerorDataList[DM.mBuyConquerorType].nConquerorNowLevel < 1)
                            {
                                if (DM.mSceneState == DefineEnum.SceneType.Game)
                                {
                                    DM.GM.HeroPositionSetting((int)DM.mBuyConquerorType);
                                }
                                DM.m_vConquerorDataList[DM.mBuyConquerorType].nConquerorNowLevel = 1;
                            }

                            DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("Common_BuyComplete"));
                            DM.ConquerorStatReset();
                            DM.StoreProductRefresh();
                            if (DM.mSceneState == DefineEnum.SceneType.Game)
                            {
                                DM.GM.mConquerorHeros[DM.GetConquerorHeroOrder((int)DM.mBuyConquerorType)].ChangeSubSkin();
                            }


                            DM.LockContentsBuy(DefineEnum.LockOpenType.Rebirth);
                            DormeBex.PopupManager.instance.CloseAllPopup();

                            // The notice text depends on which master product was bought.
                            subHeroSlackSend(product);
                        }
                    }
                    break;
                default:
                    break;
            }

            if (m_bNowBuyFlag == false)
            {
                // Shown in addition to any toast from the cases above.
                DormeBex.PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("Popup_StorPrevePurchaseSuccessText"), false, DefineEnum.PopupAddType.Overlap);
            }
        }
        else
        {
            // A failed purchase grants nothing and shows only the failure popup.
            DormeBex.PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("Popup_StorePurchaseFailedText"), false, DefineEnum.PopupAddType.Overlap);
        }

        // These resets run after success and failure alike. They hide the purchase indicator and
        // end the one-result scope of m_bNowBuyFlag.
        DataManager.instance.AdPlayFlag = false;
        Indicator.instance.SetIndicator(false);
        m_bNowBuyFlag = false;
    }

    /// <summary>
    /// Grants every row of a store package. The rows are read by enum value minus 10, the same
    /// index is used in vPackageStoreBuyCountList, and each row's nGiveType decides what is added.
    /// Types not handled below give nothing. Afterwards the store is refreshed, all popups are
    /// closed and the game is unpaused.
    /// </summary>
    void PackageBuy(Purchaser.IAPProduct PackageType)
    {
        int id = (int)PackageType - 10;
        List<DefineStruct.PackageStoreInfo> vPackages = DM.mStorePackageData.GetData(id);
        // The buy count rises before any reward is granted.
        DM.vPackageStoreBuyCountList[id]++;
        for (int i = 0; i < vPackages.Count; i++)
        {
            switch (vPackages[i].nGiveType)
            {
                case DefineEnum.PackageProductType.MagicStone:
                    // Magic stones from packages also count toward sBuyTotalMagicStone, as gem
                    // purchases do.
                    DM.AddMagicStone(vPackages[i].nGiveValue, true);
                    DataManager.instance.sBuyTotalMagicStone.Value += vPackages[i].nGiveValue;
                    break;
                case DefineEnum.PackageProductType.Gold:
                    DM.StoreAndAchievAddGold(vPackages[i].nGiveValue);
                    break;
                case DefineEnum.PackageProductType.GroundPet:
                    // Pet rows use nLv as the pet's level and unlock pet content.
                    DM.AddPet(DefineEnum.PetType.Grounder, vPackages[i].nLv);
                    DM.LockContentsBuy(DefineEnum.LockOpenType.Pet);
                    break;
                case DefineEnum.PackageProductType.FlyPet:
                    DM.AddPet(DefineEnum.PetType.Flyer, vPackages[i].nLv);
                    DM.LockContentsBuy(DefineEnum.LockOpenType.Pet);
                    break;
                case DefineEnum.PackageProductType.WeaponL:

                    // Each equipment row draws its own tier from GetTier with
                    // CommonHeader.GambleEquipTierPer, so two equipment rows in one package can
                    // land on different tiers. nLv sets the level.
                    DM.AddEquipment(DefineEnum.EquipType.WeaponL, vPackages[i].nLv, DM.GetTier(CommonHeader.GambleEquipTierPer));
                    DM.LockContentsBuy(DefineEnum.LockOpenType.Equipment);
                    break;
                case DefineEnum.PackageProductType.WeaponR:
                    DM.AddEquipment(DefineEnum.EquipType.WeaponR, vPackages[i].nLv, DM.GetTier(CommonHeader.GambleEquipTierPer));
                    DM.LockContentsBuy(DefineEnum.LockOpenType.Equipment);
                    break;
                case DefineEnum.PackageProductType.Jacket:
                    DM.AddEquipment(DefineEnum.EquipType.Jacket, vPackages[i].nLv, DM.GetTier(CommonHeader.GambleEquipTierPer));
                    DM.LockContentsBuy(DefineEnum.LockOpenType.Equipment);
                    break;
                case DefineEnum.PackageProductType.Head:
                    DM.AddEquipment(DefineEnum.EquipType.Head, vPackages[i].nLv, DM.GetTier(CommonHeader.GambleEquipTierPer));
                    DM.LockContentsBuy(DefineEnum.LockOpenType.Equipment);
                    break;
                case DefineEnum.PackageProductType.Knife:
                    DM.AddEquipment(DefineEnum.EquipType.Knife, vPackages[i].nLv, DM.GetTier(CommonHeader.GambleEquipTierPer));
                    DM.LockContentsBuy(DefineEnum.LockOpenType.Equipment);
                    break;
                case DefineEnum.PackageProductType.AutoSkillBuff:
                    // Buff rows pass nGiveValue to BuyBuff for the auto skill or gold buff.
                    DM.BuyBuff(DefineEnum.StoreBuffType.AutoSkill, vPackages[i].nGiveValue);
                    break;
                case DefineEnum.PackageProductType.Gold2XBuff:
                    DM.BuyBuff(DefineEnum.StoreBuffType.Gold, vPackages[i].nGiveValue);
                    break;
            }
        }
        DataManager.instance.StoreProductRefresh();
        DormeBex.PopupManager.instance.CloseAllPopup();
        DataManager.instance.GamePause(false);
    }

    /// <summary>
    /// Builds the server-channel notice for a master package. The message prefix names the star
    /// level the hero had before the purchase, from none up to three stars, and every message
    /// announces the five-star master version.
    /// </summary>
    void subHeroSlackSend(Purchaser.IAPProduct prev)
    {
        Model.Slack slack = new Model.Slack();
        slack.addParam("email", "Good Boy");

        switch (prev)
        {
            case Purchaser.IAPProduct.HEROSTAR_MASTER1:
                slack.Push(Model.Slack.Channel.Server, "없는 상태에서 " + string.Format(DM.GetBuyPackageName(DM.mBuyConquerorType), "5성") + "(마스터)를 구매하였습니다.",
                string.Format(DM.GetBuyPackageName(DM.mBuyConquerorType), "5성") + "(마스터)");
                break;
            case Purchaser.IAPProduct.HEROSTAR_MASTER2:
                slack.Push(Model.Slack.Channel.Server, "1성에서 " + string.Format(DM.GetBuyPackageName(DM.mBuyConquerorType), "5성") + "(마스터)를 구매하였습니다.",
                  string.Format(DM.GetBuyPackageName(DM.mBuyConquerorType), "5성") + "(마스터)");
                break;
            case Purchaser.IAPProduct.HEROSTAR_MASTER3:
                slack.Push(Model.Slack.Channel.Server, "2성에서 " + string.Format(DM.GetBuyPackageName(DM.mBuyConquerorType), "5성") + "(마스터)를 구매하였습니다.",
                    string.Format(DM.GetBuyPackageName(DM.mBuyConquerorType), "5성") + "(마스터)");
                break;
            case Purchaser.IAPProduct.HEROSTAR_MASTER4:
                slack.Push(Model.Slack.Channel.Server, "3성에서 " + string.Format(DM.GetBuyPackageName(DM.mBuyConquerorType), "5성") + "(마스터)를 구매하였습니다.",
                    string.Format(DM.GetBuyPackageName(DM.mBuyConquerorType), "5성") + "(마스터)");
                break;
        }
    }
}
}
