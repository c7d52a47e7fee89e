/*
 * Builds one string dictionary per country code from the "Text" table, keyed by the original text.
 * GetText looks up the key in the dictionary for DataManager's current country code. If the key is
 * missing, it returns the key itself, so the caller sees the key text.
 */
using UnityEngine;
using System.Collections.Generic;

public class TextData : HDDataFile
{
    Dictionary<DefineEnum.HDCountryCode, Dictionary<string, string>> mData;
    //배열 index 번호로 접근한다.
    public TextData()
        : base("Text")
    {
        mData = new Dictionary<DefineEnum.HDCountryCode, Dictionary<string, string>>();
    }

    #region 데이터 겟터

    public Dictionary<string, string> GetData(int idx)
    {
        return mData[(DefineEnum.HDCountryCode)idx];
    }

    public string GetText(string codeKey)
    {
        if (mData[DataManager.instance.m_eCountryCode].ContainsKey(codeKey))
        {
           return mData[DataManager.instance.m_eCountryCode][codeKey];
        }

        return codeKey;
    }
	#endregion

	#region 부모 함수
	protected override void readRow()
    {
        // Dictionaries for every code from 0 up to MAX are created on the first row. KR already
        // having one marks that this step is done, which relies on KR being below MAX.
        if (!mData.ContainsKey(DefineEnum.HDCountryCode.KR))
        {
            for(int i = 0; i < (int)DefineEnum.HDCountryCode.MAX; ++i)
            {
                Dictionary<string, string> infoData = new Dictionary<string, string>();

                mData.Add((DefineEnum.HDCountryCode)i, infoData);
            }
        }

        int unnamed = getInt(); // 연번
        
        string original = getString(); //원문 키로 쓰는 한글

        // After the key, one text column per country code is read in enum order. When a key is
        // already present, an error is logged and the first text is kept.
        for (int i = 0; i < (int)DefineEnum.HDCountryCode.MAX; ++i)
        {
            if (mData[(DefineEnum.HDCountryCode)i].ContainsKey(original))
            {
                Debug.LogError( "Same Text Error : " + original);
            }
            else
            {
                mData[(DefineEnum.HDCountryCode)i].Add(original, getString());
            }
        }
    }

    #endregion
}
