/*
 * Holds one character's stats, drop settings and state flags. Combat values such as HP, attack,
 * defence, critical chance and damage per weapon kind, double attack, recovery, dex, move speed
 * and cooldown live in SecValue wrappers, while names, flags and enum states are plain fields. The
 * constructor runs Init, which replaces every null wrapper with a fresh instance. Init also zeroes
 * the drop settings, clears the cooldown flags and sets the state to NONE and the move method to
 * TimeBase, so a new instance is usable without further setup.
 */
using DefineEnum;
using DefineStruct;
using UnityEngine;
using HDModel;

public class HDStatus
{
    /// <summary>
    /// These public wrappers start out null and are only valid after the constructor's Init has
    /// created them.
    /// </summary>
    public SecValueInt64 sHp = null;
    public SecValueInt64 sHpMax = null;

    public SecValueInt64 sDef = null;
    public SecValueInt64 sAtt = null;

    public SecValueFloat sCriticalDamage = null;
    public SecValueInt64 sCriticalPercent = null;

    public SecValueInt64 sKnifeAttack = null;
    public SecValueFloat sKnifeCriticalDamage = null;
    public SecValueInt64 sKnifeCriticalPercent = null;

    public SecValueInt64 sBigKnifeAttack = null;
    public SecValueFloat sBigKnifeCriticalDamage = null;
    public SecValueInt64 sBigKnifeCriticalPercent = null;

    public SecValueInt64 sDoubleAttackPercent = null;

    public SecValueInt64 sRecovery = null;
    public SecValueInt64 sDex = null;

    public SecValueFloat sMoveSpeed = null;

    public SecValueFloat sCoolTime = null;

    public SecValueFloat sNowCoolTime = null;


    protected SecValueInt32 m_nDropItemIndex;
    /// <summary>
    /// The drop properties read and write through the protected wrapper, so using them before Init
    /// assigns that wrapper raises a NullReferenceException.
    /// </summary>
    public int DropItemIndex { get { return m_nDropItemIndex.Value; } set { m_nDropItemIndex.Value = value; } }

    protected SecValueInt32 m_nDropItemCount;
    public int DropItemCount { get { return m_nDropItemCount.Value; } set { m_nDropItemCount.Value = value; } }

    protected SecValueFloat m_fDropItemPercent;
    public float DropItemPercent { get { return m_fDropItemPercent.Value; } set { m_fDropItemPercent.Value = value; } }

    /// <summary>
    /// Gold drop range. Init sets both Min and Max to 0, so the range is 0 to 0 until a caller sets
    /// it.
    /// </summary>
    public lMiniMax mDropGold;

    protected string m_strCharacterName;
    public string CharacterName { get { return m_strCharacterName; } set { m_strCharacterName = value; } }

    protected string m_MissilePrefabName;
    public string MissileName { get { return m_MissilePrefabName; } set { m_MissilePrefabName = value; } }

    protected bool m_bCoolStop = false;
    public bool CoolStop { get { return m_bCoolStop; } set { m_bCoolStop = value; } }

    protected Vector2 m_OriginPosition;
    public Vector2 OriginPosition { get { return m_OriginPosition; } set { m_OriginPosition = value; } }

    protected DefineEnum.CharacterState m_eCharacterState;
    public DefineEnum.CharacterState CharacterState { get { return m_eCharacterState; } set { m_eCharacterState = value; } }

    protected bool m_bCoolTimeComplete;
    public bool CoolTimeComplete { get { return this.m_bCoolTimeComplete; } set { this.m_bCoolTimeComplete = value; } }

    protected DefineEnum.MoveMethod m_eCharacterMoveMethod;
    public DefineEnum.MoveMethod CharacterMoveMethod { get { return m_eCharacterMoveMethod; } set { m_eCharacterMoveMethod = value; } }

    public HDStatus()
    {
        Init();
    }

    private void Init()
    {
        // Each wrapper must be created before its property is assigned, because the setter
        // dereferences it. Swapping any of these pairs would throw.
        m_nDropItemIndex = new SecValueInt32(5);
        DropItemIndex = 0;
        m_nDropItemCount = new SecValueInt32(5);
        DropItemCount = 0;

        m_fDropItemPercent = new SecValueFloat();
        DropItemPercent = 0f;

        mDropGold = new lMiniMax();
        mDropGold.Min.Value = 0;
        mDropGold.Max.Value = 0;

        CoolStop = false;

        // These backing fields are set directly, which has the same effect as going through their
        // properties.
        m_bCoolTimeComplete = false;
        m_eCharacterState = DefineEnum.CharacterState.NONE;
        m_eCharacterMoveMethod = DefineEnum.MoveMethod.TimeBase;

        sHp = new SecValueInt64(5);
        sHpMax = new SecValueInt64(5);

        sDef = new SecValueInt64(5);
        sAtt = new SecValueInt64(5);


        sCriticalDamage = new SecValueFloat();
        sCriticalPercent = new SecValueInt64(5);


        sKnifeAttack = new SecValueInt64(5);
        sKnifeCriticalDamage = new SecValueFloat();
        sKnifeCriticalPercent = new SecValueInt64(5);


        sBigKnifeAttack = new SecValueInt64(5);
        sBigKnifeCriticalDamage = new SecValueFloat();
        sBigKnifeCriticalPercent = new SecValueInt64(5);

        sDoubleAttackPercent = new SecValueInt64(5);

        sRecovery = new SecValueInt64(5);
        sDex = new SecValueInt64(5);

        sMoveSpeed = new SecValueFloat();

        sCoolTime = new SecValueFloat();
        sNowCoolTime = new SecValueFloat();
    }
}
