/*
 * Holds a single shared instance that keeps loaded prefab references for gameplay objects.
 * GeneralResourceLoad pulls a fixed set of object prefabs from Resources into public fields.
 * MonsterObjectList works as a cache from monster index to loaded monster prefab.
 * BossGameStartLoadMonsterObject loads a prefab only when its index is not cached yet, and
 * GetMonsterObject finds it later by index. GameStartMonsterObjectInitialize sets every use flag
 * to false and then removes entries whose flag is false, which clears the cache.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
using DefineEnum;
using Object = UnityEngine.Object;

public class ResourceManager
{
    //HDSound 에 등록된 소리 번호: 효과음은 SoundType, 배경음은 BGMSoundType
    public enum SoundDefine
    {
        Win = (int)SoundType.GameClear,
        DungeonCount = (int)SoundType.StartCount,
        Dungeon = (int)BGMSoundType.NORMAL,
        InfinityDungeon = (int)BGMSoundType.INFINITE,
    }

    private static ResourceManager pInstance = null;
    public Object GameBonusCoinObject;
    public Object GameBlackObject;
    public Object GameConquerorObject;

    public Object NGUICoinObject;
    public Object GameItem1Object;
    public Object GameItem2Object;
    public Object GameItem3Object;
    public Object GameItem4Object;
    public Object SwordObject;
    public Object BonusObject;
    public Object RuneSObject;
    public Object RuneCObject;
    public Object RuneEObject;
    public Object RuneAObject;
    public Object RuneHObject;
    public Object TicketObject;
    public Object NGUITicketObject;

    public List<MonsterResource> MonsterObjectList;

    /// <summary>
    /// One cache entry. nIndex is the key used by both the duplicate check and GetMonsterObject.
    /// strPrefabName is appended to "Prefab/Object/Monster/" to form the Resources path.
    /// </summary>
    public class MonsterResource
    {
        public int nIndex;
        public string strPrefabName;
        public Object MonsterObject;
        public bool bUseFlag;
    }

    DataManager DM;
    /// <summary>
    /// A single builder is reused for every monster path. It is emptied before each build, so no
    /// text is carried over from an earlier name.
    /// </summary>
    StringBuilder sb = new StringBuilder();

    /// <summary>
    /// The constructor is private, so instances come only from GetInstance. The list is created
    /// here, so the cache methods can read Count before anything has been loaded.
    /// </summary>
    private ResourceManager()
    {
        MonsterObjectList = new List<MonsterResource>();
    }

    /// <summary>
    /// The first call creates the instance, and every later call returns that same object along
    /// with the prefabs it has already loaded.
    /// </summary>
    public static ResourceManager GetInstance()
    {
        if (pInstance == null)
        {
            pInstance = new ResourceManager();
        }
        return pInstance;
    }

    /// <summary>
    /// Resources.Load returns null when no asset exists at a path, so a missing prefab leaves its
    /// field null rather than throwing.
    /// </summary>
    public void GeneralResourceLoad()
    {

        GameBlackObject = Resources.Load("Prefab/Object/BlackGoldObject");
        GameConquerorObject = Resources.Load("Prefab/Object/ConquerorObject");
        GameBonusCoinObject = Resources.Load("Prefab/Object/CoinBonusObject");
        NGUICoinObject = Resources.Load("Prefab/Object/NGUICoinObject");
        GameItem1Object = Resources.Load("Prefab/Object/ItemObject1");
        GameItem2Object = Resources.Load("Prefab/Object/ItemObject2");
        GameItem3Object = Resources.Load("Prefab/Object/ItemObject3");
        GameItem4Object = Resources.Load("Prefab/Object/ItemObject4");
        BonusObject = Resources.Load("Prefab/Object/BonusMissile");
        SwordObject = Resources.Load("Prefab/Object/SwordEnergy");
        RuneSObject = Resources.Load("Prefab/Object/RuneSObject");
        RuneCObject = Resources.Load("Prefab/Object/RuneCObject");
        RuneEObject = Resources.Load("Prefab/Object/RuneEObject");
        RuneAObject = Resources.Load("Prefab/Object/RuneAObject");
        RuneHObject = Resources.Load("Prefab/Object/RuneHObject");
        TicketObject = Resources.Load("Prefab/Object/TicketItem");
        NGUITicketObject = Resources.Load("Prefab/Object/NGUITicketObject");
    }

    public void GameStartMonsterObjectInitialize()
    {
        if (DM == null)
        {
            DM = DataManager.instance;
        }

        for (int i = 0; i < MonsterObjectList.Count; i++)
        {
            MonsterObjectList[i].bUseFlag = false;
        }

        // The loop walks backwards so that RemoveAt does not shift entries it has not checked yet.
        for (int i = MonsterObjectList.Count - 1; i >= 0; i--)
        {
            if (MonsterObjectList[i].bUseFlag == false)
            {
                MonsterObjectList.RemoveAt(i);
            }
        }
    }

    public void BossGameStartLoadMonsterObject(int index, string strPrefabName)
    {
        if (DM == null)
        {
            DM = DataManager.instance;
        }

        for (int i = 0; i < MonsterObjectList.Count; i++)
        {
            MonsterObjectList[i].bUseFlag = false;
        }


        int FloorIndex = (DM.BossStageIndex - 100) / 1000;

        // Flag becomes true if any cached entry already has this index, and then nothing is
        // loaded. Calling twice with index 7 loads the prefab once and adds one entry.
        bool Flag = false;
        for (int i = 0; i < MonsterObjectList.Count; i++)
        {
            if (index == MonsterObjectList[i].nIndex)
            {
                Flag = true;
            }
        }

        if (Flag == false)
        {
            MonsterResource monsterResource = new MonsterResource();
            monsterResource.nIndex = index;
            monsterResource.strPrefabName = strPrefabName;


            // The path is the fixed folder prefix plus the given prefab name. If the load finds no
            // asset, the entry is still added, with a null MonsterObject.
            sb.Remove(0, sb.Length);
            sb.Append("Prefab/Object/Monster/");
            sb.Append(monsterResource.strPrefabName);
            monsterResource.MonsterObject = Resources.Load(sb.ToString());
            MonsterObjectList.Add(monsterResource);
        }
    }

    public Object GetMonsterObject(int monsterIndex)
    {
        // This is a linear search that returns the first entry with a matching index. Because the
        // load method skips indices it already holds, at most one entry per index is added there.
        for (int i = 0; i < MonsterObjectList.Count; i++)
        {
            if (MonsterObjectList[i].nIndex == monsterIndex)
            {
                return MonsterObjectList[i].MonsterObject; ;
            }
        }

        return null; //error
    }


    /// <summary>
    /// The generic Resources.Load returns null when nothing of type Sprite exists at the path.
    /// </summary>
    public Sprite LoadSprite(string spritePath)
    {
        Sprite TempSprite = Resources.Load<Sprite>(spritePath);
        return TempSprite;
    }

}
