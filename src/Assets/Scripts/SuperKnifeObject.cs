/*
 * A spinning knife projectile that flies right across the field and damages monsters by rectangle
 * overlap. ColliderSetting must run first to set its speed and collider size, and SuperSetting
 * resets the hit counter and effect for each throw. Update then moves and rotates the knife and
 * recycles it once it passes the right edge. It also tests each monster in the collider list and
 * sends damage through DataManager, with a bonus that grows with every monster already hit.
 */
using UnityEngine;

public class SuperKnifeObject : MonoBehaviour 
{
    Transform m_transform;
    Vector3 WhatPosition;
    public UIWidget mColliderRect;
    
    // Use this for initialization
    void Awake () 
    {
        m_transform = transform;
        // Right-edge threshold: a user-space x of 1280 converted to Unity coordinates. Update
        // compares the knife's world x against it.
        WhatPosition = Util.instance.UserToUnityPosition(new Vector3(1280, 0, 0));
	}

    public UISprite mSuperKnifeSprite;
    public Transform mSpriteTrans;

    void Start()
    {
        
    }
    public void Delete()
    {
        if(gameObject != null)
        {
            gameObject.SetActive(false);
        }
    }

    float AccRotate;
    public GameObject SuperEffect;
    public bool SuperAttackEffectFlag;
    float FixedTickMoveX;
    float CommonDeltaTime;
    public void ColliderSetting()
    {
        // Base speed is 1000 per second scaled by field size. Without this call the knife moves
        // only by minus the ground speed and has a zero-size collider.
        FixedTickMoveX = 1000 * Util.instance.getFieldSize();
        ColliderSize = NGUIMath.CalculateAbsoluteWidgetBounds(mColliderRect.transform).size;
    }

    public void SuperSetting()
    {
        SuperAttackEffectFlag = DataManager.instance.SuperAttackDevilFlag; 
        AttackedCount = 0;       
        SuperEffect.SetActive(SuperAttackEffectFlag);
    }
	
	// Update is called once per frame
	void Update ()
    {
        // 게임배속과 공통배속에 따른 속도 변화
        CommonDeltaTime = Time.deltaTime * DataManager.instance.GameSpeed * DataManager.instance.CommonSpeed;
        // 중앙 배경 속도 제외
        float X = (FixedTickMoveX - DataManager.instance.mBackMapSpeed[(int)DefineEnum.BackMapIndex.Ground]) * CommonDeltaTime;
        // Spins 1000 degrees per scaled second, roughly 2.8 turns.
        AccRotate += 1000 * CommonDeltaTime;
        m_transform.localPosition = new Vector3(m_transform.localPosition.x + X, m_transform.localPosition.y, m_transform.localPosition.z);
        mSpriteTrans.localRotation = Quaternion.Euler(0, 0, AccRotate);

        if(m_transform.position.x > WhatPosition.x)
        {
            // Parks the knife at the hero's local position, 0.02 higher, before deactivating it
            // for reuse.
            gameObject.transform.localPosition = new Vector3(DataManager.instance.mHeroObject.transform.localPosition.x, DataManager.instance.mHeroObject.transform.localPosition.y + 0.02f);
            gameObject.SetActive(false);
            AttackedCount = 0;
        }
            
        //스킬 발사체이므로 ui로 충돌체크한다.
        ColliderRect = new Vector4(m_transform.position.x - ColliderSize.x * 0.5f, m_transform.position.y - ColliderSize.y * 0.5f, 
            m_transform.position.x + ColliderSize.x * 0.5f, m_transform.position.y + ColliderSize.y * 0.5f);
        // ColliderRect packs left, bottom, right and top into x, y, z and w. CollisionCheck
        // expects MonsterRect to use the same layout.
        for(int i = 0; i < DataManager.instance.vMonsterColliderList.size; ++i)
        {
            MonsterObject monster = DataManager.instance.vMonsterColliderList[i];
            if(CollisionCheck(ColliderRect, monster.MonsterRect) && !monster.mSuperKnifeDamaged && monster.Stat.sHp.Value > 0)
            {
                // Bonus damage is the skill's ability at the current level (table index level
                // minus 1) times the number of monsters this throw has already hit. With ability
                // 10, the first monster gets 0 extra, the second 10 and the third 20.
                float abiltiy = DataManager.instance.mSkillUpdateData.GetData(DefineEnum.SkillType.KnifeOfPierce, 
                    DataManager.instance.vSkillInfo[DefineEnum.SkillType.KnifeOfPierce].sNowLevel.Value - 1).nSkillAbility * AttackedCount;
                DataManager.instance.AttackMonster(monster, mUseSuperSkill, abiltiy);
                AttackedCount++;
            }
        }
	}

    public bool mUseSuperSkill;
    int AttackedCount;

    /// <summary>
    /// Axis-aligned overlap test on (left, bottom, right, top) rectangles. Touching edges count as
    /// a hit, since only strict gaps return false.
    /// </summary>
    private bool CollisionCheck(Vector4 rect1, Vector4 rect2)
    {
        if(rect1.w < rect2.y)
            return false;
        if(rect1.y > rect2.w)
            return false;
        if(rect1.z < rect2.x)
            return false;
        if(rect1.x > rect2.z)
            return false;
        return true;
    }

    Vector3 ColliderSize;
    Vector4 ColliderRect;
    float mKnifeOfPiercePer;

    private void OnDrawGizmos()
    {
        Gizmos.color = new Color(1, 0, 1, .5f);
        // Editor-only magenta box at the knife's world position, sized like the collider, for
        // checking hit areas in the Scene view.
        Gizmos.DrawCube(new Vector2(m_transform.position.x, m_transform.position.y), ColliderSize);

    }
}
