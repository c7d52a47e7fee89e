// The host's start: builds the scene, runs the frame loop, and passes the player's taps from standard input:
//   tap Type.Method [args]   (Type[i].Method: the i-th active one in hierarchy order)
//   wait SECONDS
//   show
//   key KEY                  (a device key, such as Escape for Android's back key)
//   type Type.Field TEXT     (the player types TEXT into the label that field holds)
//   drag Type.Field DY       (the player drags that scroll view up by DY)
//   background, foreground   (the player leaves the app and comes back)
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		SceneSetup.Build();
		Engine.Run(0.5f);
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string output = Command(line);
			if (output.Length > 0)
				Console.Write(output);
		}
		Application.Quit(); // the player closes the app: the game's quit handlers run (GameMain saves)
		return 0;
	}

	/// Carries out one line of input; returns what it prints.
	public static string Command(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
			return "";
		switch (words[0])
		{
			case "wait":
				Engine.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
				return "";
			case "key":
				Input.Release((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
				Engine.Frame();
				return "";
			case "show":
				return Show();
			case "tap":
				string result = Tap(words[1], words.Skip(2).ToArray());
				Engine.Frame();
				return result;
			case "type":
				Component label = Member(words[1]) as Component;
				if (label == null)
					return "type: no active " + words[1] + "\n";
				label.GetComponent<UILabel>().text = string.Join(" ", words.Skip(2)); // as the scene's input writes into its label
				Engine.Frame();
				return "";
			case "drag":
				UIScrollView view = Member(words[1]) as UIScrollView;
				if (view == null)
					return "drag: no active " + words[1] + "\n";
				view.MoveRelative(new Vector3(0f, float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture), 0f));
				Engine.Frame();
				return "";
			case "background":
			case "foreground":
				Engine.Pause(words[0] == "background");
				return "";
		}
		return "unknown command: " + words[0] + "\n";
	}

	/// The screen: the texts of the active labels, with their paths.
	public static string Show()
	{
		// the copies of one label in an array (Labels0, Labels1 ...) showing the same text print once
		StringBuilder text = new StringBuilder();
		string last = null;
		foreach (GameObject go in SceneSetup.ActiveObjects())
		{
			foreach (UILabel label in go.GetComponents<UILabel>())
			{
				if (!label.enabled || string.IsNullOrEmpty(label.text))
					continue;
				string line = SceneSetup.PathOf(go.transform) + ": " + label.text.Replace("\n", " ") + "\n";
				string copy = (go.transform.parent == null ? "" : SceneSetup.PathOf(go.transform.parent)) + "/" + go.name.TrimEnd("0123456789".ToCharArray()) + ": " + label.text;
				if (copy != last)
					text.Append(line);
				last = copy;
			}
		}
		return text.ToString();
	}

	/// The live active object that Type or Type[i] names (the i-th in hierarchy order), or null.
	static Component Live(string typeName)
	{
		int index = 0;
		int bracket = typeName.IndexOf('[');
		if (bracket >= 0)
		{
			index = int.Parse(typeName.Substring(bracket + 1, typeName.IndexOf(']') - bracket - 1));
			typeName = typeName.Substring(0, bracket);
		}
		List<Component> found = new List<Component>();
		foreach (GameObject go in SceneSetup.ActiveObjects())
			foreach (Component c in go.GetComponents(typeof(Component)))
				if (c != null && (c.GetType().Name == typeName || c.GetType().FullName == typeName))
					found.Add(c);
		return index < found.Count ? found[index] : null;
	}

	/// The value of a live active object's field: Type.Field.
	static object Member(string target)
	{
		int dot = target.LastIndexOf('.');
		Component component = dot < 0 ? null : Live(target.Substring(0, dot));
		FieldInfo field = component == null ? null : component.GetType().GetField(target.Substring(dot + 1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		return field == null ? null : field.GetValue(component);
	}

	/// Calls a handler on a live active object, as a button wired in the scene would.
	public static string Tap(string target, string[] args)
	{
		int dot = target.LastIndexOf('.');
		string method = target.Substring(dot + 1);
		Component component = Live(target.Substring(0, dot));
		if (component == null)
			return "tap: no active " + target + "\n";
		MethodInfo info = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.FirstOrDefault(m => m.Name == method && m.GetParameters().Count(p => !p.IsOptional) <= args.Length && m.GetParameters().Length >= args.Length);
		if (info == null)
			return "tap: no method " + target + "\n";
		ParameterInfo[] parameters = info.GetParameters();
		object[] values = new object[parameters.Length];
		for (int i = 0; i < parameters.Length; i++)
			values[i] = i < args.Length ? Convert(args[i], parameters[i].ParameterType) : parameters[i].DefaultValue;
		try
		{
			info.Invoke(component, values);
		}
		catch (TargetInvocationException e)
		{
			Debug.LogError(e.InnerException.ToString());
		}
		return "";
	}

	static object Convert(string arg, Type type)
	{
		if (type.IsEnum)
			return Enum.Parse(type, arg);
		if (type == typeof(GameObject))
			return GameObject.Find(arg);
		return System.Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
	}
}
