/*
 * Init sets up the drop, and Update arcs the item forward against the ground's scroll for 0.6 s of
 * game time. When time runs out or the item reaches the hero, FastGetItem starts Shoot, which
 * pulls it to the hero, stores or rejects it, and destroys it. Init must run first, since it sets
 * DM.
 */
using UnityEngine;
using System.Collections;

/// 몬스터가 떨어뜨린 장비 아이템(0 무기1, 1 갑옷, 2 무기2, 3 투구 = EquipType): 튀어 오른 뒤 영웅에게 날아가 장비 보관함에 들어간다.
public class ItemObject : MonoBehaviour
{
    public int m_nItemIndex = 0;
    bool m_bBoss;

    DataManager DM;
    bool Complete;
    float mMovingTime;
    Vector3 FixedPos;
    float ForwardVelocity;
    float mHeight;

    public void Init(int ItemIndex, int Monsterindex, bool boss = false)
    {
        DM = DataManager.instance;
        m_nItemIndex = ItemIndex;
        m_bBoss = boss;
        Complete = false;
        mMovingTime = 0;
        FixedPos = transform.localPosition;
        ForwardVelocity = Random.Range(400f, 550f) * Util.instance.getFieldSize();
        mHeight = (boss ? Random.Range(150f, 250f) : Random.Range(100f, 200f)) * Util.instance.getFieldSize();
    }

    void Update()
    {
        if (Complete)
            return;

        float CommonDeltaTime = Time.deltaTime * DM.GameSpeed;
        mMovingTime += CommonDeltaTime;
        // This is game-scaled time, so at GameSpeed 2 the arc ends after 0.3 real seconds.
        float percent = mMovingTime / 0.6f;

        if (percent >= 1 || transform.position.x <= DM.mHeroObject.transform.position.x)
        {
            FastGetItem();
            return;
        }

        float X = (DM.mBackMapSpeed[(int)DefineEnum.BackMapIndex.Ground] + 10 * Util.instance.getFieldSize()) * CommonDeltaTime * DM.CommonSpeed;
        transform.localPosition = new Vector3(transform.localPosition.x + ForwardVelocity * CommonDeltaTime - X, FixedPos.y + (float)Util.instance.GetSin(180, percent, mHeight), 0);
    }

    public void FastGetItem()
    {
        if (!Complete)
        {
            // Setting this first means repeated calls start only one Shoot, and Update stops
            // moving the item.
            Complete = true;
            StartCoroutine(Shoot(1f));
        }
    }

    IEnumerator Shoot(float CompleteTime)
    {
        Vector3 StartPos = transform.position;
        float time = 0;

        while (time < CompleteTime)
        {
            time += Time.deltaTime * DM.GameSpeed;
            // The hero's position is read each frame, so the item follows a moving hero.
            transform.position = Vector3.Lerp(StartPos, DM.mHeroObject.transform.position, time / CompleteTime);
            yield return null;
        }

        DefineEnum.EquipType eType = (DefineEnum.EquipType)m_nItemIndex;
        // The item leaves the list whether or not the storage has room.
        DM.m_vItemObjectList.Remove(this);
        if (DM.isEquipStorageFull(eType))
        {
            DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("EquipInventoryIsFullText"), false);
        }
        else
        {
            DM.m_nGetItemCount++;
            // The level is wave / 10 with a floor of 1: wave 25 gives 2, and wave 5 gives 1.
            DM.AddEquipment(eType, Mathf.Max(1, DM.m_nNowWave / 10), DM.GetTier(m_bBoss ? CommonHeader.BossMonEquipDropTierPer : CommonHeader.NormalMonEquipDropTierPer));
            HD.Patten.Singleton<HDModel.HDSound>.Instance.PlaySound((int)DefineEnum.SoundType.ItemGet, 1f);
        }
        Destroy(gameObject);
    }
}
