/*
 * Loads the Costume table once when built into a list in row order, and for each row also appends
 * a blank CostumeInfo to DataManager's vCostumeInfo.
 */
using UnityEngine;
using System.Collections.Generic;
using HDModel;
using DefineStruct;

public class CostumeData : HDDataFile
{
    private List<DefineStruct.CostumeLocalData> mData;

    public CostumeData() : base("Costume")
    {
        mData = new List<DefineStruct.CostumeLocalData>();
        LoadAll();
    }

    public DefineStruct.CostumeLocalData GetData(int Index)
    {
        return mData[Index];
    }

    protected override void readRow()
    {
        getInt(); // index
        DefineStruct.CostumeLocalData data = new DefineStruct.CostumeLocalData();
        data.strTitle = getString();
        data.strSpriteName = getString();
        data.nAtt = getInt();
        data.nHp = getInt();
        data.nDef = getInt();
        data.nCri = getInt();
        data.eSpecialType = (DefineEnum.CostumeSpecialType)getInt();
        data.nSpecialValue = getInt();
        data.eCostumeBuyType = (DefineEnum.CostumeBuyType)getInt();
        data.nCost = getInt();
        mData.Add(data);
        // DataManager.instance must exist before this loads, and the two lists share positions
        // only if vCostumeInfo was empty beforehand.
        DataManager.instance.vCostumeInfo.Add(new DefineStruct.CostumeInfo());
    }
}
