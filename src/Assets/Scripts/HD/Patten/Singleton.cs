using UnityEngine;

namespace HD.Patten
{
	//하나만 있는 MonoBehaviour: 씬에 있으면 그것을, 없으면 사라지지 않는 새 오브젝트에 붙여 만든다
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T mInstance;

		public static T Instance
		{
			get
			{
				if (mInstance == null)
				{
					mInstance = FindObjectOfType<T>();
					if (mInstance == null)
					{
						GameObject obj = new GameObject(typeof(T).Name);
						mInstance = obj.AddComponent<T>();
						DontDestroyOnLoad(obj);
					}
				}
				return mInstance;
			}
		}
	}
}
