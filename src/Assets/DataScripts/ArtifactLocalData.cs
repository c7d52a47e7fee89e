/*
 * Loads the Artifact table once when built into one entry per artifact type, reading the columns
 * in the order of the getter calls in readRow.
 */
using UnityEngine;
using System.Collections.Generic;
using HDModel;
using DefineStruct;

public class ArtifactLocalData : HDDataFile
{
    private Dictionary<DefineEnum.ArtifactType, DefineStruct.ArtifactData> mData;

    public ArtifactLocalData() : base("Artifact")
    {
        mData = new Dictionary<DefineEnum.ArtifactType, DefineStruct.ArtifactData>();
        LoadAll();
    }

    public DefineStruct.ArtifactData GetData(DefineEnum.ArtifactType eType)
    {
        return mData[eType];
    }

    protected override void readRow()
    {
        getInt(); // index
        DefineEnum.ArtifactType eType = (DefineEnum.ArtifactType)getInt();
        DefineStruct.ArtifactData data = new DefineStruct.ArtifactData();
        data.Name = getString();
        data.Comment = getString();
        data.PlusComment = getString();
        data.SpriteName = getString();
        data.sStartValue = new SecValueFloat();
        data.sStartValue.Value = getFloat();
        data.sAccValue = new SecValueFloat();
        data.sAccValue.Value = getFloat();
        data.nMaxLevel = getInt();
        // Dictionary.Add throws ArgumentException if the table lists the same artifact type twice,
        // and GetData throws KeyNotFoundException for a type the table lacks.
        mData.Add(eType, data);
    }
}
