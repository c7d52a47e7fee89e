/*
 * Loads the "Costume_offset" table into one list of offset entries per equipment type and serves
 * them by type and position. The constructor creates the dictionary before calling LoadAll.
 * readRow appends each row to its type's list in reading order and creates that list on the type's
 * first row.
 */
using UnityEngine;
using System.Collections.Generic;
using HDModel;
using DefineStruct;

public class CostumeOffsetLocalData : HDDataFile
{
    private Dictionary<DefineEnum.EquipType, List<DefineStruct.EquipmentOffsetData>> mData;

    public CostumeOffsetLocalData() : base("Costume_offset")
    {
        mData = new Dictionary<DefineEnum.EquipType, List<DefineStruct.EquipmentOffsetData>>();
        LoadAll();

    }
    /// <summary>
    /// Throws KeyNotFoundException when no row had this type; index is the entry's position among
    /// that type's rows in file order.
    /// </summary>
    public DefineStruct.EquipmentOffsetData GetData(DefineEnum.EquipType eType, int index)
    {

        return mData[eType][index];
    }

    public int Count
    {
        get
        {
            // Counts distinct equipment types, not rows.
            return mData.Count;
        }
    }

    protected override void readRow()
    {
        DefineStruct.EquipmentOffsetData data = new DefineStruct.EquipmentOffsetData();
        // Each get call takes the next column, so the index and code columns must still be read
        // before the image name for the later reads to line up.
        int nIndex = getInt();
        int nType = getInt();
        data.nType = (DefineEnum.EquipType)nType;
        int pCode = getInt();
        data.strEquipIamgeName = getString();
        // The first float becomes X and the second Y, because C# evaluates arguments left to
        // right.
        data.Offset = new Vector2(getFloat(), getFloat());
        data.fSize = getFloat();

        if (mData.ContainsKey(data.nType))
        {
            mData[data.nType].Add(data);
        }
        else
        {
            List<DefineStruct.EquipmentOffsetData> vList = new List<DefineStruct.EquipmentOffsetData>();
            vList.Add(data);
            mData.Add(data.nType, vList);
        }

    }
}
