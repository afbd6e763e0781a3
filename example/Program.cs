// The start: a console host that plays the engine's part, loading the first scene, stepping frames and taking the player's clicks from standard input.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

static class Program
{
	const int Frames = 10;
	const float FrameTime = 0.1f;

	static void Main(string[] args)
	{
		int data = Array.IndexOf(args, "--data");
		Host.DataFolder = Path.GetFullPath(data >= 0 && data + 1 < args.Length ? args[data + 1] : Path.Combine("example", "save"));
		Scenes.RegisterPrefabs();
		Host.BuildScene = Scenes.Build;
		Application.LoadLevel("ThemeparkOnline_Default");
		Host.Steps(Frames, FrameTime);
		string line;
		while ((line = Console.ReadLine()) != null) Run(line);
		Host.Quit();
	}

	// "ObjectName Message [argument]" sends the message as an NGUI button does; "ObjectName member value" sets a field
	// such as an input's or a toggle's value; "wait N" or an empty line only lets time pass.
	static void Run(string line)
	{
		string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0] == "wait")
		{
			Host.Steps(words.Length > 1 ? int.Parse(words[1]) : Frames, FrameTime);
			return;
		}
		int n = words.Length - 1;
		while (n > 0 && GameObject.Find(string.Join(" ", words, 0, n)) == null) n--;
		if (n == 0)
		{
			Console.Error.WriteLine("No active object in: " + line);
			return;
		}
		GameObject go = GameObject.Find(string.Join(" ", words, 0, n));
		string message = words[n];
		string text = n + 1 < words.Length ? string.Join(" ", words, n + 1, words.Length - n - 1) : null;
		if (text == null || !Set(go, message, text))
		{
			int number;
			object arg = text == null ? null : int.TryParse(text, out number) ? number : (object)text;
			go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
		Host.Steps(Frames, FrameTime);
	}

	static bool Set(GameObject go, string member, string text)
	{
		foreach (Component c in go.GetComponents<Component>())
		{
			FieldInfo f = c.GetType().GetField(member);
			PropertyInfo p = c.GetType().GetProperty(member);
			Type type = f != null ? f.FieldType : p != null && p.CanWrite ? p.PropertyType : null;
			if (type == null || !typeof(IConvertible).IsAssignableFrom(type)) continue;
			object value = Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
			if (f != null) f.SetValue(c, value);
			else p.SetValue(c, value);
			return true;
		}
		return false;
	}
}
