using UnityEngine;

//프리팹으로 미리 만들어 둔 오브젝트 풀: 꺼져 있는 것을 내주고 (켜는 것은 받는 쪽), 모두 쓰는 중이면 가장 오래전에 내준 것을 다시 내준다
public class HDStorageObject<T> where T : Component
{
	public T[] Storage;
	public int size;
	private int mNext;

	public void Initialize(string prefabPath, Transform parent, int count)
	{
		Object prefab = Resources.Load(prefabPath);
		Storage = new T[count];
		for (int i = 0; i < count; i++)
		{
			GameObject obj = Object.Instantiate(prefab) as GameObject;
			obj.transform.parent = parent;
			obj.SetActive(false);
			Storage[i] = obj.GetComponent<T>();
		}
		size = count;
	}

	public T GetStorageObject()
	{
		int index = mNext;
		for (int i = 0; i < size; i++)
		{
			if (!Storage[(mNext + i) % size].gameObject.activeSelf)
			{
				index = (mNext + i) % size;
				break;
			}
		}
		mNext = (index + 1) % size;
		return Storage[index];
	}

	public T GetStorageObject(int index)
	{
		return Storage[index];
	}
}
