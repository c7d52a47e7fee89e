using UnityEngine;
using System.Collections;

/// 몬스터가 떨어뜨린 아이템: 튀어 오른 뒤 영웅에게 날아가 영웅의 아이템 수를 늘린다.
public class ItemObject : MonoBehaviour
{
    public int m_nItemIndex = 0;
    public int m_nMonsterIndex = 0;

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
        m_nMonsterIndex = Monsterindex;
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
        float percent = mMovingTime / 0.6f;

        if (percent >= 1 || transform.position.x <= DM.mHeroObject.transform.position.x)
        {
            FastGetItem();
            return;
        }

        float X = (DM.mBackMapSpeed[2] + 10 * Util.instance.getFieldSize()) * CommonDeltaTime * DM.CommonSpeed;
        transform.localPosition = new Vector3(transform.localPosition.x + ForwardVelocity * CommonDeltaTime - X, FixedPos.y + (float)Util.instance.GetSin(180, percent, mHeight), 0);
    }

    public void FastGetItem()
    {
        if (!Complete)
        {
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
            transform.position = Vector3.Lerp(StartPos, DM.mHeroObject.transform.position, time / CompleteTime);
            yield return null;
        }

        DM.m_vItemObjectList.Remove(this);
        DM.m_nGetItemCount++;
        DM.UseItem(m_nItemIndex, 1);
        HD.Patten.Singleton<HDModel.HDSound>.Instance.PlaySound((int)DefineEnum.SoundType.ItemGet, 1f);
        Destroy(gameObject);
    }
}
