using UnityEngine;
using System.Collections.Generic;
using System.Text;
using LitJson;

/// <summary>
/// Builds a JSON object request body. Every body starts with app, os, AppVersion and uuid.
/// </summary>
public class HDPostParameter  {

	private System.Text.StringBuilder m_sb;
	private LitJson.JsonWriter m_json;

	public string PostData;

	public HDPostParameter()
	{
		m_sb = new StringBuilder();
		m_json = new LitJson.JsonWriter(m_sb);
		m_json.WriteObjectStart();
		addValue("app", "heroassassin");
		addValue("os",  "and");
		addValue("AppVersion",CommonHeader.GetInstance().GameVersion);
		addValue("uuid",DataManager.instance.UniqueID);
	}

	public void addValue(string key, string value)
	{
		m_json.WritePropertyName(key);
		m_json.Write(value);
	}

	public void addValue(string key, int value)
	{
		m_json.WritePropertyName(key);
		m_json.Write(value);
	}


	string finish()
	{
		m_json.WriteObjectEnd();
		return m_sb.ToString();
	}

	public WWW MakeRequest (string URL)
	{
		// Closes the JSON object, so call this once per instance and add no values after it.
		PostData = finish();
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("Content-Type", "application/json");
		headers.Add("Content-Length", PostData.Length.ToString());

		System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
		WWW www = new WWW(URL, encoding.GetBytes(PostData),headers);
		return www;
	}




}
