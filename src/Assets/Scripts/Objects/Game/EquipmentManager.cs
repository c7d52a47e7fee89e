/*
 * Swaps the images on the hero's Spine skeleton for equipment and costume pieces by building a
 * region attachment from an atlas and putting it in a slot. A single lazily created instance loads
 * the six atlases once. Before a skeleton change, SlotSetting finds the slots on the current hero
 * and caches them until the hero's SkeletonAnimation changes. Both change methods look up size and
 * offset per item, shift weapons 8 units on x with no rotation, and rotate other pieces 90
 * degrees. For a head item they also fill the head slot. Knife changes touch only the pooled knife
 * sprites.
 */
using UnityEngine;
using DefineEnum;
using Spine;
using Spine.Unity;

/// 영웅 스파인의 장비/코스튬 그림을 바꾼다 (RankingInfoPopup 의 랭커 영웅과 같은 방식).
public class EquipmentManager
{
    static EquipmentManager _instance;

    public static EquipmentManager GetInstance()
    {
        if (_instance == null)
            _instance = new EquipmentManager();
        return _instance;
    }

    AtlasAsset[] assets;
    AtlasAsset DefaultAssets;
    AtlasAsset CostumeAssets;
    SkeletonAnimation mHeroSA;
    /// <summary>
    /// Indexed by (int)EquipType, the same index used for the per-type atlases in assets.
    /// </summary>
    Slot[] EquipmentSlot = new Slot[4];
    Slot HeadSlot;
    Slot EyeSlot;

    EquipmentManager()
    {
        assets = new AtlasAsset[4];
        assets[0] = Resources.Load("Spine/Equipment/LeftWeapon_Atlas") as AtlasAsset;
        assets[1] = Resources.Load("Spine/Equipment/Armor_Atlas") as AtlasAsset;
        assets[2] = Resources.Load("Spine/Equipment/RightWeapon_Atlas") as AtlasAsset;
        assets[3] = Resources.Load("Spine/Equipment/Helmet_Atlas") as AtlasAsset;
        DefaultAssets = Resources.Load("Spine/Equipment/Equipment_Atlas") as AtlasAsset;
        CostumeAssets = Resources.Load("Spine/Equipment/CostumeEquipment_Atlas") as AtlasAsset;
    }

    // 씬이 다시 만들어지면 영웅도 새로 생기므로 슬롯을 다시 찾는다.
    void SlotSetting()
    {
        // This is a reference comparison: slots are looked up again only when a different hero
        // component exists, so repeat calls on the same hero return at once.
        SkeletonAnimation sa = DataManager.instance.mHeroObject.GetComponent<SkeletonAnimation>();
        if (sa == mHeroSA)
            return;

        mHeroSA = sa;
        EquipmentSlot[0] = sa.skeleton.FindSlot("weapon1");
        EquipmentSlot[1] = sa.skeleton.FindSlot("body");
        EquipmentSlot[2] = sa.skeleton.FindSlot("weapon2");
        EquipmentSlot[3] = sa.skeleton.FindSlot("neck");
        HeadSlot = sa.skeleton.FindSlot("head");
        EyeSlot = sa.skeleton.FindSlot("eye");
    }

    void SetAttachment(Slot slot, AtlasAsset asset, string name, float size, Vector2 offset, float rotation, float fScale)
    {
        AtlasAttachmentLoader newAtlas = new AtlasAttachmentLoader(new Atlas[] { asset.GetAtlas() });
        RegionAttachment newAttach = newAtlas.NewRegionAttachment(null, name, name);

        // Example: a region 100 px wide, skeleton scale 0.01, fScale 1 and size 1.5 give a width
        // of 1.5.
        newAttach.Width = newAttach.RegionOriginalWidth * mHeroSA.skeletonDataAsset.scale * fScale * size;
        newAttach.Height = newAttach.RegionOriginalHeight * mHeroSA.skeletonDataAsset.scale * fScale * size;
        newAttach.RegionOffsetX = offset.x;
        newAttach.RegionOffsetY = offset.y;
        newAttach.Rotation = rotation;
        newAttach.SetColor(new Color(1f, 1f, 1f, 1f));

        slot.Attachment = newAttach;
        newAttach.UpdateOffset();
    }

    public void CostumeChange(EquipType eType, int index = 0, float fScale = 1f, Color color = new Color())
    {
        SlotSetting();
        DataManager DM = DataManager.instance;

        // The eye is hidden for costume indexes 0 and 4 and shown for any other; EquipmentChangeEx
        // always shows it.
        EyeSlot.a = (index == 0 || index == 4) ? 0f : 1f;

        DefineStruct.EquipmentOffsetData data = DM.mCostumeOffsetLocalData.GetData(eType, index);
        bool weapon = eType == EquipType.WeaponL || eType == EquipType.WeaponR;
        SetAttachment(EquipmentSlot[(int)eType], CostumeAssets, data.strEquipIamgeName, data.fSize,
            new Vector2(data.Offset.x + (weapon ? 8f : 0f), data.Offset.y), weapon ? 0f : 90f, fScale);

        if (eType == EquipType.Head)
        {
            // The head slot's image, size and offset come from the costume table's EquipType.Knife
            // row for the same index.
            DefineStruct.EquipmentOffsetData data2 = DM.mCostumeOffsetLocalData.GetData(EquipType.Knife, index);
            SetAttachment(HeadSlot, CostumeAssets, data2.strEquipIamgeName, data2.fSize, data2.Offset, -90f, fScale);
        }
    }

    public void EquipmentChangeEx(EquipType eType, int index = 0, int Grade = 0, float fScale = 1f, Color color = new Color())
    {
        DataManager DM = DataManager.instance;

        // Indexes below 1 are treated as 1, so (index - 1) below never goes negative.
        if (index < 1)
            index = 1;

        if (eType == EquipType.Knife)
        {
            for (int i = 0; i < DM.vKnifeStorage.size; i++)
            {
                UISprite knife = DM.vKnifeStorage.GetStorageObject(i).mKnifeSprite;
                // Sprite names wrap every 100: index 150 gives "50", index 100 gives "100".
                knife.spriteName = ((index - 1) % 100 + 1).ToString();
                knife.MakePixelPerfect();
                knife.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            }
            return;
        }

        SlotSetting();
        EyeSlot.a = 1f;

        bool weapon = eType == EquipType.WeaponL || eType == EquipType.WeaponR;
        // Weapons have 170 images per cycle, jacket and head 17; num is the 0-based image number
        // within the cycle and also selects the size and offset row.
        int count = weapon ? 170 : 17;
        int num = (index - 1) % count;
        // Example: weapon index 5 gives num 4 from the shared atlas, while index 175 also gives
        // num 4 but from the weapon's own atlas; both are named "weapon5".
        AtlasAsset asset = index >= count ? assets[(int)eType] : DefaultAssets;
        string name = (weapon ? "weapon" : eType == EquipType.Jacket ? "armor" : "helmet") + (num + 1);

        SetAttachment(EquipmentSlot[(int)eType], asset, name, DM.GetEquipmentSize(eType, num),
            DM.GetEquipmentOffset(eType, num) + new Vector2(weapon ? 8f : 0f, 0f), weapon ? 0f : 90f, fScale);

        if (eType == EquipType.Head)
        {
            // Size and offset for the head slot come from the EquipType value right after Head.
            EquipType headType = (EquipType)((int)eType + 1);
            SetAttachment(HeadSlot, asset, "head" + (num + 1), DM.GetEquipmentSize(headType, num), DM.GetEquipmentOffset(headType, num), -90f, fScale);
        }
    }
}
