/*
 * Animates an equipment drop and hands it to the player. Init takes the item, tints the back light
 * by tier and builds the sprite name from type and grade. Update moves the drop along one arc,
 * drifting left with the ground, until the arc ends or the drop passes the hero's x position.
 * Either way it sets Complete and starts Shoot, which flies the drop to just above the hero over
 * one game second. On arrival, Shoot adds the item through DataManager. If that slot's storage is
 * full, it shows the full-storage indicator and deactivates the drop without adding the item.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using HDDefine;
using HDModel;

public class EquipObject : MonoBehaviour
{
    public UISprite mEquipSprite;
    public Transform m_transform;
    public UISprite mBackLight;
    float mMovingTime;

    public Vector2 DirectionValue;
    bool Complete = false;
    public float m_fGold;
    public bool AchievementFlag = false;
    bool m_bMagicStoneFlag;

    float getPosition;
    float getPositionY;

    float mCompletePercent;

    /// <summary>
    /// Item carried by this drop; Shoot passes it to GetEquipment on arrival.
    /// </summary>
    public DefineStruct.EquipmentInfo mItem;

    public DefineEnum.CoinGetType eType;

    DataManager DM;

    #region CoinAnimation Variable
    Vector3 FixedPos;    //생성될 때 Position을 저장해둠.
    float ForwardVelocity;  //포물체의 전진속도
    float mHeight;
    float AccRotate;  //회전각도 누적용 Rotat 값
    float CoinRoateVelocity;
    StringBuilder sb;
    float X;
    float FixedTickMoveX;
    float CommonDeltaTime;
    int SpringCount = 0;
    bool gg = false;
    float fRand = 0.5f;

    #endregion
    void Awake()
    {
        DM = DataManager.instance;
        // One StringBuilder per drop, cleared and reused on every Init.
        sb = new StringBuilder();
    }

    /// <summary>
    /// Tiers 0 to 4 each get a back light color; any other tier keeps the color from this object's
    /// last use.
    /// </summary>
    public void Init(DefineStruct.EquipmentInfo info)
    {
        m_transform = this.transform;
        mMovingTime = 0;
        Complete = false;
        mCompletePercent = 0;
        FixedPos = m_transform.localPosition;
        FixedTickMoveX = 10 * Util.instance.getFieldSize();
        ForwardVelocity = UnityEngine.Random.Range(400f, 700f) * Util.instance.getFieldSize();
        mHeight = UnityEngine.Random.Range(150f, 200f) * Util.instance.getFieldSize();
        CoinRoateVelocity = 8f;

        mItem = info;
        switch (mItem.Tier)
        {
            case 0:
                mBackLight.color = HDUtil.hexToColor("DDDDDD");
                break;
            case 1:
                mBackLight.color = HDUtil.hexToColor("00D424");
                break;
            case 2:
                mBackLight.color = HDUtil.hexToColor("2234F0");
                break;
            case 3:
                mBackLight.color = HDUtil.hexToColor("F91D1D");
                break;
            case 4:
                mBackLight.color = HDUtil.hexToColor("7C2CCE");
                break;
        }

        // Sprite names cycle through a fixed set per type: weapons repeat every 170 grades, armor
        // and head every 17, knives every 100. A Grade 18 jacket uses armor1, a Grade 171 weapon
        // uses weapon1, and a Grade 105 knife's name is just 5.
        sb.Remove(0, sb.Length);
        switch (mItem.Type)
        {
            case DefineEnum.EquipType.WeaponL:
                sb.Append("weapon");
                sb.Append((info.Grade - 1) % 170 + 1);
                break;
            case DefineEnum.EquipType.Jacket:
                sb.Append("armor");
                sb.Append((info.Grade - 1) % 17 + 1);
                break;
            case DefineEnum.EquipType.WeaponR:
                sb.Append("weapon");
                sb.Append((info.Grade - 1) % 170 + 1);
                break;
            case DefineEnum.EquipType.Head:
                sb.Append("head");
                sb.Append((info.Grade - 1) % 17 + 1);
                break;
            case DefineEnum.EquipType.Knife:
                sb.Remove(0, sb.Length);
                sb.Append((info.Grade - 1) % 100 + 1);
                break;
        }

        mEquipSprite.spriteName = sb.ToString();
        // Resizes the sprite to the chosen image's native size, so each image shows at its own
        // size.
        mEquipSprite.MakePixelPerfect();

    }

    void Update()
    {
        // After the flight starts, Update does nothing more and Shoot controls the motion.
        if(Complete == true)
        {
            return;
        }

        CommonDeltaTime = Time.deltaTime * DM.GameSpeed;

        mMovingTime += CommonDeltaTime;
        // The drop makes a single 0.6 game-second arc before it flies.
        mCompletePercent = mMovingTime / 0.6f;

        if (mCompletePercent >= 1)
        {
            mMovingTime = 0;
            mHeight = mHeight / 2;


            Complete = true;

            // The target is the hero's world position at launch plus 0.08 in y. It is not updated
            // during the flight.
            StartCoroutine(Shoot(1.0f, new Vector3(DM.mHeroObject.transform.position.x, DM.mHeroObject.transform.position.y + 0.08f, DM.mHeroObject.transform.position.z)));
            return;
        }

        if (ForwardVelocity >= 0)
        {
            ForwardVelocity = ForwardVelocity - (350 * CommonDeltaTime);
        }

        var currentH = Util.instance.GetSin(180, mCompletePercent, mHeight);
        X = (DM.mBackMapSpeed[(int)DefineEnum.BackMapIndex.Ground] + FixedTickMoveX) * CommonDeltaTime * DM.CommonSpeed;
        AccRotate -= CoinRoateVelocity;

        // x accumulates forward speed minus ground drift each frame; y is FixedPos plus the arc
        // offset.
        m_transform.localPosition = new Vector3(m_transform.localPosition.x + (ForwardVelocity * CommonDeltaTime) - X,FixedPos.y + (float)currentH , 0);

        if (m_transform.position.x <= DM.mHeroObject.gameObject.transform.position.x)
        {
            Complete = true;
            StartCoroutine(Shoot(1.0f, new Vector3(DM.mHeroObject.transform.position.x, DM.mHeroObject.transform.position.y + 0.08f, DM.mHeroObject.transform.position.z)));
        }
    }

    public IEnumerator Shoot(float CompleteTime, Vector3 ArrivalPos)
    {
        float m_dMovingTime = 0;
        Vector3 StartLocation = Util.instance.UnityToUserPosition(transform.position);
        Vector3 Gap = Vector3.zero;
        float StartTime = 0;
        float percent = 0;
        Vector3 acc = Vector3.zero;
        Vector3 accelRate = Vector3.zero;


        float fRand = UnityEngine.Random.Range(1.0f, 3.0f);

        while (true)
        {
            // Scaled by GameSpeed, so CompleteTime is measured in game seconds.
            StartTime += Time.deltaTime * DataManager.instance.GameSpeed;
            percent = StartTime / CompleteTime;
            if (percent > 1)
            {
                m_dMovingTime = 60f;

            }
            else
            {
                m_dMovingTime = percent * 60f;
            }

            // On the last step the drop snaps exactly onto ArrivalPos before leaving the loop.
            if (percent >= 1)
            {
                this.transform.position = ArrivalPos;
                break;
            }
            // The offset on each axis is accelRate raised to m_dMovingTime, signed like Gap. It is
            // built in user coordinates and converted back to world space.
            Gap = Util.instance.UnityToUserPosition(new Vector3(ArrivalPos.x, ArrivalPos.y, 0)) - StartLocation;
            acc.x = (Mathf.Pow(accelRate.x, m_dMovingTime));
            accelRate.x = Util.instance.getAccelRate(Mathf.Abs(Gap.x), 1);
            acc.x = (Gap.x > 0 ? acc.x : acc.x * -1);
            acc.y = Mathf.Pow(accelRate.y, m_dMovingTime);
            accelRate.y = Util.instance.getAccelRate(Mathf.Abs(Gap.y), 1);
            acc.y = (Gap.y > 0 ? acc.y : acc.y * -1);

            this.transform.position = Util.instance.UserToUnityPosition(new Vector3(StartLocation.x + acc.x, StartLocation.y + acc.y, StartLocation.z));
            yield return null;
        }


        // Storage is checked only on arrival, for the slot matching mItem.Type. When it is full,
        // the item is not passed to GetEquipment. The toast is skipped in battery save mode, but
        // the full-box indicator is still shown.
        if(DataManager.instance.isEquipStorageFull(mItem.Type))
        {
            if (!DataManager.instance.mBatterySaveModeFlag)
                DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("EquipInventoryIsFullText"), false);
            this.gameObject.SetActive(false);
            DataManager.instance.GM.BSMEquipBoxFullObject.SetActive(true);
        }
        else
        {
            DataManager.instance.GetEquipment(mItem);
            this.gameObject.SetActive(false);
        }
        
    }


}
