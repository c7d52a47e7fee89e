/*
 * Keeps a static handle to the most recently awakened logger component, exposed through Instance,
 * which stays null until some instance has run Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using LitJson;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;


public class HDLogger : MonoBehaviour
{
	private static HDLogger s_instance = null;

	private bool isSendPossibleFlag = false;

	private string logserver = "http://logger.example:8080/logger";
	private string appName = "heroproasssasin";

	public static HDLogger Instance
	{
		get
		{
			return s_instance;
		}
	}
	
	public void Awake()
	{
		// Each Awake overwrites the handle, so with several instances the last one to wake wins.
		s_instance = this;
	}
	
	public void Start()
	{

	}
}
