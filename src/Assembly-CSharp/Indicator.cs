/*
 * Provides a lazily resolved singleton component whose SetIndicator call shows or hides a scene
 * object, remembering the requested state in a public flag.
 */
using UnityEngine;

public class Indicator : MonoBehaviour
{
	private static Indicator _instance;
	public static Indicator instance
	{
		get
		{
			if (_instance == null)
			{
				// An Indicator already present in the loaded scenes is preferred over creating a
				// new one.
				_instance = GameObject.FindObjectOfType<Indicator>();
	
				//Tell unity not to destroy this object when loading a new scene!
				if (_instance == null)
				{
				// A fresh object is only built when the scene search finds nothing.
				GameObject newInstance = new GameObject("Indicator");
				DontDestroyOnLoad(newInstance);
				_instance = newInstance.AddComponent<Indicator>();
				}
			}
			return _instance;
		}
	}

	public GameObject MyGameObject;
	
	void Awake()
	{
	}

	public bool m_bIndicatorFlag = false;
	public void SetIndicator(bool flag)
	{
		m_bIndicatorFlag = flag;

		if (MyGameObject == null)
		{
			// The name lookup runs only while the field is unassigned, so an object set in the
			// inspector or found once is reused on later calls.
			MyGameObject = GameObject.Find("IndicatorObject");
		}
		MyGameObject.SetActive(flag);
	}


}
