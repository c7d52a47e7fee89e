/*
 * Displays one artifact slot. Init maps an index to an ArtifactType and shows its sprite: dimmed
 * with no label at level 0, or opaque with a "Lv." label otherwise. Indexes past the enum's count
 * become empty slots. ClickArtifact opens the info popup only for non-empty slots.
 */
using UnityEngine;
using DormeBex;
using System.Text;

public class ArtifactObject : MonoBehaviour
{
    public HDLabel LevelLabel;
    public UISprite ArtifactSprite;
    DataManager DM;

    int mObjectIndex = 0;

    DefineStruct.ArtifactData ad;

    System.Text.StringBuilder sb;

    bool empty = false;

    void Awake()
    {
        // Init reads DM, so it has to run after Awake.
        DM = DataManager.instance;
        sb = new StringBuilder();
    }

    public void Init(int Index)
    {
        mObjectIndex = Index;

        // Indexes at or above ARTIFACTTYPE_NUM, which occur when the last cell has fewer than four
        // artifacts, go to Empty.
        if ((int)DefineEnum.ArtifactType.ARTIFACTTYPE_NUM > mObjectIndex)
        {
            ArtifactSprite.gameObject.SetActive(true);
            ad = DM.mArtifactData.GetData((DefineEnum.ArtifactType)mObjectIndex);
            ArtifactSprite.spriteName = ad.SpriteName;


            // 레벨이 0이면
            if (DM.mArtifactDataList[(DefineEnum.ArtifactType)mObjectIndex].nLevel == 0)
            {
                // An alpha of 64/255, about 25%, marks level-0 artifacts.
                ArtifactSprite.color = new Color(1f, 1f, 1f, 64f / 255.0F);
                LevelLabel.gameObject.SetActive(false);
            }
            else {
                ArtifactSprite.color = Color.white;
                LevelLabel.gameObject.SetActive(true);
                LevelLabel.ForceText(string.Format("Lv.{0}", DM.mArtifactDataList[(DefineEnum.ArtifactType)mObjectIndex].nLevel));
            }
            empty = false;
        }
        else {   
            Empty();
        }
    }

    public void ClickArtifact()
    {
        if (!empty)
        {
            // 유물 정보 팝업 창 생성
            ArtifactInfoPopup mPopup = DormeBex.PopupManager.instance.CreatePopup<ArtifactInfoPopup>(DefineEnum.PopupType.ArtifactInfoPopup);
            mPopup.Setting(mObjectIndex);
        }
    }

    public void Empty() {
        // The empty flag makes ClickArtifact ignore clicks on this slot.
        empty = true;
        ArtifactSprite.gameObject.SetActive(false);
        LevelLabel.gameObject.SetActive(false);
    }
}
