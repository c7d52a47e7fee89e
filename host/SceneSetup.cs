// The host's scene: builds what Unity's scene held (HDSceneManager with the title and game scenes),
// and gives every other serialized field a blank placeholder, as a scene or prefab would hold one.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class SceneSetup
{
	public const int DefaultArraySize = 10;

	// arrays that the code indexes past the default size, or that the scene filled otherwise
	static readonly Dictionary<string, int> ArraySizes = new Dictionary<string, int>
	{
		{ "HDSceneManager.SceneBases", 2 },
		{ "HDSceneManager.LoadingTweenPos", 2 },
		{ "HDSceneManager.LoadingBackgrounds", 2 },
		{ "PopupManager.PopupObjects", 41 },
		{ "GameMain.mConquerorHeros", 11 },
		{ "SubHeroMissileObject.mControllerList", 11 }, // one per ConquerorType
		{ "vCellList", 6 },
		{ "SubTabBlackMarket.vCellList", 4 },
		{ "ArtifactCell.ArtifactObjects", 4 },
		{ "EquipCharacterScript.mEquipTopSizeCountLabels", 5 },
		{ "PetTabScript.mPetTopSizeCountLabels", 2 },
		{ "EventPopup.mDayObjects", 7 },
		// the explore pack's k-th parent holds k + 1 boxes
		{ "ProductParents0/ExplorePackParent.EquipBakcground", 1 }, { "ProductParents1/ExplorePackParent.EquipBakcground", 2 },
		{ "ProductParents2/ExplorePackParent.EquipBakcground", 3 }, { "ProductParents3/ExplorePackParent.EquipBakcground", 4 },
		{ "ProductParents4/ExplorePackParent.EquipBakcground", 5 }, { "ProductParents5/ExplorePackParent.EquipBakcground", 6 },
	};

	// names the scene gave array elements that the code tells apart by name
	static readonly Dictionary<string, string[]> ArrayNames = new Dictionary<string, string[]>
	{
		{ "GameMain.LockObjects", new[] { "EquipLock", "SkillLock", "ArtifactLock", "RevivalLock", "SpecialDungeonLock", "PetLock" } },
	};

	// values the scene gave serialized fields
	static readonly Dictionary<string, object> Values = new Dictionary<string, object> { { "GameMain.AutoNextFlag", true } };

	// widgets the scene laid out at its design size (720 x 1280)
	static readonly Dictionary<string, Vector2> WidgetSizes = new Dictionary<string, Vector2>
	{
		{ "TitleScript.ScreenRect", new Vector2(720, 1280) },
	};

	// objects the scene held hidden until the code shows them
	static readonly HashSet<string> Hidden = new HashSet<string> { "GameMain.AdButton" };

	// fields the scene left empty for the code to set
	static readonly HashSet<string> Unset = new HashSet<string> { "GamblePackagePopup.artifactPopup" };

	// toggles of one group, each showing its owner's object of that field while set (NGUI's UIToggledObjects)
	static readonly Dictionary<string, string[]> ToggledObjects = new Dictionary<string, string[]>
	{
		{ "StoreTabScript.StoreToggles", new[] { "mSubTabMagicStone", "mSubTabItem", "mSubTabPackage", "mSubTabRebirth", "mSubTabCostume", "mSubTabBlackMarket" } },
	};

	// the scene's objects that the code finds by name
	static readonly string[] NamedObjects = { "PopupParent", "PopupBackground", "TouchBlocking", "ParticleParent", "IndicatorObject", "DamageEffectPanel" };

	static readonly Assembly Game = typeof(HDSceneManager).Assembly;

	public static HDSceneManager Build()
	{
		Engine.Reset();
		Engine.ComponentAdded = Fill;
		Engine.SceneLoader = name => BuildScene();
		return BuildScene();
	}

	static HDSceneManager BuildScene()
	{
		foreach (string name in NamedObjects)
			new GameObject(name).isPlaceholder = true;
		new GameObject("Purchaser").AddComponent<Purchaser>();
		new GameObject("PopupManager").AddComponent<DormeBex.PopupManager>(); // a scene object: a reload brings fresh popups
		GameObject title = new GameObject("TitleScene");
		title.SetActive(false);
		TitleScript titleScript = title.AddComponent<TitleScript>();
		GameObject game = new GameObject("GameScene");
		game.SetActive(false);
		GameMain gameMain = game.AddComponent<GameMain>();
		GameObject attackButton = new GameObject("AttackButton"); // a scene button of its own, not a field of GameMain
		attackButton.transform.SetParent(game.transform, false);
		attackButton.AddComponent<AttackButtonScript>();

		GameObject root = new GameObject("HDSceneManager");
		root.SetActive(false);
		HDSceneManager manager = root.AddComponent<HDSceneManager>();
		manager.TitleScene = titleScript;
		manager.GameScene = gameMain;
		manager.SceneBases = new SceneBase[] { titleScript, gameMain };
		root.SetActive(true);
		return manager;
	}

	/// Gives the null serialized fields of a game component a blank placeholder.
	static void Fill(Component component)
	{
		Type type = component.GetType();
		if (type.Assembly != Game)
			return;
		for (Type t = type; t != null && t.Assembly == Game; t = t.BaseType)
		{
			foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				object set;
				if (Values.TryGetValue(t.Name + "." + field.Name, out set))
					field.SetValue(component, set);
				if (!IsSerialized(field) || field.GetValue(component) != null || Unset.Contains(t.Name + "." + field.Name))
					continue;
				object value = (field.Name == "mScrollPanel" || field.Name == "mScrollView") && type.GetField("mScrollTrans")?.GetValue(component) is Transform scroll
					? scroll.gameObject.AddComponent(field.FieldType) // a scroll list's panel and view stand on its scroll object
					: Placeholder(component, field.FieldType, field.Name, t.Name + "." + field.Name);
				if (value != null)
					field.SetValue(component, value);
				if (Hidden.Contains(t.Name + "." + field.Name))
					((GameObject)value).SetActive(false);
				Vector2 size;
				if (WidgetSizes.TryGetValue(t.Name + "." + field.Name, out size))
				{
					((UIWidget)value).width = (int)size.x;
					((UIWidget)value).height = (int)size.y;
				}
			}
		}
		foreach (KeyValuePair<string, string[]> toggled in ToggledObjects.Where(p => p.Key.StartsWith(type.Name + ".")))
		{
			UIToggle[] toggles = (UIToggle[])type.GetField(toggled.Key.Substring(type.Name.Length + 1)).GetValue(component);
			for (int i = 0; i < toggled.Value.Length; i++)
			{
				GameObject shown = ((Component)type.GetField(toggled.Value[i]).GetValue(component)).gameObject;
				shown.SetActive(false);
				toggles[i].group = 1;
				toggles[i].gameObject.AddComponent<UIToggledObjects>().activate.Add(shown);
			}
		}
		// a scroll list's cells stand under its grid
		FieldInfo grid = type.GetField("mScrollGrid"), cells = type.GetField("vCellList");
		if (grid != null && cells != null && grid.GetValue(component) is UIGrid g && cells.GetValue(component) is Component[] list)
			foreach (Component cell in list)
				if (cell != null && cell.transform.parent == component.transform)
					cell.transform.SetParent(g.transform, false);
	}

	static bool IsSerialized(FieldInfo field)
	{
		if (field.IsInitOnly || field.IsLiteral || field.IsDefined(typeof(NonSerializedAttribute), true) || field.IsDefined(typeof(HideInInspector), true))
			return false;
		return field.IsPublic || field.IsDefined(typeof(SerializeField), true);
	}

	static object Placeholder(Component owner, Type type, string name, string key)
	{
		if (type == typeof(string))
			return "";
		if (type.IsArray)
		{
			Type element = type.GetElementType();
			int size;
			if (!ArraySizes.TryGetValue(owner.name + "/" + key, out size) && !ArraySizes.TryGetValue(key, out size) && !ArraySizes.TryGetValue(name, out size))
				size = DefaultArraySize;
			Array array = Array.CreateInstance(element, size);
			if (!element.IsValueType)
			{
				string[] names;
				ArrayNames.TryGetValue(key, out names);
				for (int i = 0; i < size; i++)
					array.SetValue(NewObject(owner, element, names != null && i < names.Length ? names[i] : name + i, false), i);
			}
			return array;
		}
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			return Activator.CreateInstance(type);
		return NewObject(owner, type, name, true);
	}

	static object NewObject(Component owner, Type type, string name, bool reuse)
	{
		if (type == typeof(GameObject))
			return Child(owner, name);
		if (type == typeof(Transform))
			return Child(owner, name).transform;
		if (typeof(Component).IsAssignableFrom(type))
		{
			if (type.IsAbstract || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour))
				return null;
			if (reuse && type.Assembly == Game && type != typeof(HDLabel)) // a label is each widget's own
			{
				Component live = Find(type);
				if (live != null)
					return live;
			}
			return Child(owner, name).AddComponent(type);
		}
		if (typeof(UnityEngine.Object).IsAssignableFrom(type) || (type.IsDefined(typeof(SerializableAttribute), false) && type.Namespace != "System.Collections.Generic")) // Unity keeps no Dictionary
		{
			if (!type.IsAbstract && !type.IsInterface && type.GetConstructor(Type.EmptyTypes) != null)
				return Activator.CreateInstance(type);
		}
		return null;
	}

	static GameObject Child(Component owner, string name)
	{
		GameObject child = new GameObject(name);
		child.isPlaceholder = true;
		child.transform.SetParent(owner.transform, false);
		return child;
	}

	static Component Find(Type type)
	{
		foreach (GameObject root in Engine.Roots)
		{
			Component found = root.GetComponentsInChildren(type, true).FirstOrDefault();
			if (found != null)
				return found;
		}
		return null;
	}

	/// The live objects active in the hierarchy, in hierarchy order.
	public static IEnumerable<GameObject> ActiveObjects()
	{
		foreach (GameObject root in Engine.Roots.ToList())
			foreach (GameObject go in Walk(root))
				yield return go;
	}

	static IEnumerable<GameObject> Walk(GameObject go)
	{
		if (go == null || !go.activeSelf)
			yield break;
		yield return go;
		for (int i = 0; i < go.transform.childCount; i++)
			foreach (GameObject child in Walk(go.transform.GetChild(i).gameObject))
				yield return child;
	}

	public static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}
}
