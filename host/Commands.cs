/*
 * Runs one text command at a time against the built scene. Run splits the line into words and
 * dispatches on the first one, either to Engine's frame and input calls or to the reflection
 * helpers. Resolve walks a dotted path from the scene's component of the named type, and Call, Set
 * and Print all start from the object it returns. Convert turns argument text into the parameter,
 * field or element type. Run catches any exception from a command and writes it to output, so the
 * input loop keeps going.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

// Reads the start program's command lines (README.md) and runs them against the scene.
public static class Commands
{
	/// <summary>
	/// Echoes, results and errors all go through this writer, so reassigning it redirects every
	/// command's output.
	/// </summary>
	public static TextWriter output = Console.Out;

	// Runs one command line; false when the program should stop.
	public static bool Run(string line)
	{
		line = line.Trim();
		// Blank lines and lines starting with # are skipped without an echo and keep the program
		// running.
		if (line.Length == 0 || line.StartsWith("#")) return true;
		output.WriteLine("> " + line);
		// A null separator array splits on any whitespace. words[0] always exists here because the
		// trimmed line is not empty.
		string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		// rest keeps everything after the command word, for example "call A.B 1 2" gives "A.B 1
		// 2".
		string rest = line.Substring(words[0].Length).Trim();
		try
		{
			switch (words[0])
			{
				case "frames": Engine.Step(int.Parse(words[1])); break;
				case "press": Press(words[1]); break;
				case "touch": Engine.SetMouse(Point(words)); Engine.MouseDown(); break;
				case "move": Engine.SetMouse(Point(words)); break;
				case "release": Engine.MouseUp(); break;
				case "key": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1])); Engine.Step(1); break;
				case "call": Call(rest); break;
				case "print": Print(Resolve(words[1])); break;
				// The value is the whole text after the path, so it may contain spaces: "set
				// A.title big ship" assigns "big ship".
				case "set": Set(words[1], rest.Substring(words[1].Length).Trim()); break;
				case "pause": Engine.Pause(words[1] == "on"); break;
				case "network": Application.internetReachability = words[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; break;
				case "quit": return false;
				default: output.WriteLine("unknown command: " + words[0]); break;
			}
		}
		catch (Exception e)
		{
			// Methods invoked through reflection wrap their exceptions, so this reports the
			// method's own message instead.
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			output.WriteLine("error: " + e.Message);
		}
		// Even after a successful command, the program stops once the game has set
		// Engine.quitRequested.
		return !Engine.quitRequested;
	}

	static Vector3 Point(string[] words)
	{
		// Invariant culture makes "1.5" parse the same under any system locale.
		return new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0);
	}

	// A touch on the button as InputManager and the button deliver it: Tap, then Release when the tap took.
	static void Press(string path)
	{
		CustomButton button = Resolve(path) as CustomButton;
		if (button == null || !button.gameObject.activeInHierarchy)
		{
			output.WriteLine(path + " is not shown");
			return;
		}
		button.Tap();
		if (button.stage == 1) button.Release();
		// Steps one frame so the effects of the tap are seen by later commands.
		Engine.Step(1);
	}

	static void Call(string rest)
	{
		string[] words = rest.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		// The split is at the last dot: "Type.member.Method" resolves "Type.member" and calls
		// "Method".
		int dot = words[0].LastIndexOf('.');
		object target = Resolve(words[0].Substring(0, dot));
		string name = words[0].Substring(dot + 1);
		foreach (MethodInfo method in target.GetType().GetMethods())
		{
			ParameterInfo[] parameters = method.GetParameters();
			// The first public method with a matching name and argument count wins, so same-count
			// overloads are not told apart by type.
			if (method.Name != name || parameters.Length != words.Length - 1) continue;
			object[] args = new object[parameters.Length];
			for (int i = 0; i < args.Length; i++) args[i] = Convert(words[i + 1], parameters[i].ParameterType);
			object result = method.Invoke(target, args);
			// A coroutine result is started on the target, which must then be a MonoBehaviour.
			if (result is IEnumerator) ((MonoBehaviour)target).StartCoroutine((IEnumerator)result);
			else if (method.ReturnType != typeof(void)) Print(result);
			return;
		}
		output.WriteLine("no method " + name + " with " + (words.Length - 1) + " arguments");
	}

	static void Set(string path, string value)
	{
		if (path.EndsWith("]"))
		{
			int bracket = path.LastIndexOf('[');
			IList list = (IList)Resolve(path.Substring(0, bracket));
			// The index is the text between the last '[' and the closing ']'. The element type
			// comes from the array, or else from the first generic argument, as with List<int>.
			list[int.Parse(path.Substring(bracket + 1, path.Length - bracket - 2))] = Convert(value, list.GetType().GetElementType() ?? list.GetType().GetGenericArguments()[0]);
			return;
		}
		int dot = path.LastIndexOf('.');
		object target = Resolve(path.Substring(0, dot));
		// When the target is null, the member is looked up on the type named by the prefix, and
		// SetValue with a null target sets a static member.
		MemberInfo member = Member(target?.GetType() ?? Scene.GameType(path.Substring(0, dot)), path.Substring(dot + 1));
		// Settings are what the inspector shows: public or [SerializeField] fields.
		FieldInfo field = member as FieldInfo;
		if (field != null && !field.IsPublic && !field.IsDefined(typeof(SerializeField), false)) throw new Exception(path + " is not a setting");
		if (field != null) field.SetValue(target, Convert(value, field.FieldType));
		else ((PropertyInfo)member).SetValue(target, Convert(value, ((PropertyInfo)member).PropertyType));
	}

	static object Convert(string text, Type type)
	{
		if (type.IsEnum) return Enum.Parse(type, text);
		if (type == typeof(string)) return text;
		return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	static MemberInfo Member(Type type, string name)
	{
		const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;
		// Walking base types finds private members declared in base classes. At each level a field
		// is preferred over a property.
		for (Type t = type; t != null; t = t.BaseType)
		{
			FieldInfo field = t.GetField(name, flags);
			if (field != null) return field;
			PropertyInfo property = t.GetProperty(name, flags);
			if (property != null) return property;
		}
		throw new Exception("no member " + name + " on " + type.Name);
	}

	// PATH is Type.member.member[i]..., starting at the scene's instance of Type.
	public static object Resolve(string path)
	{
		string[] parts = path.Split('.');
		Type type = Scene.GameType(parts[0]);
		// A static class (a stand-in's setting) starts at its static members.
		System.Collections.Generic.List<Component> found = type.IsAbstract && type.IsSealed ? null : Engine.AllComponents(type, false);
		if (found != null && found.Count == 0) throw new Exception("no " + parts[0] + " in the scene");
		// The first active component is preferred, with the first one found as the fallback.
		object value = found == null ? null : found.Find(c => c.gameObject.activeInHierarchy) ?? found[0];
		for (int i = 1; i < parts.Length; i++)
		{
			string name = parts[i];
			int index = -1;
			int bracket = name.IndexOf('[');
			if (bracket >= 0)
			{
				// "slots[2]" yields index 2 and member name "slots".
				index = int.Parse(name.Substring(bracket + 1, name.Length - bracket - 2));
				name = name.Substring(0, bracket);
			}
			if (name.EndsWith("()"))
			{
				// "Name()" calls a public parameterless method on the current value, and no index
				// is applied after it.
				value = value.GetType().GetMethod(name.Substring(0, name.Length - 2), Type.EmptyTypes).Invoke(value, null);
				continue;
			}
			MemberInfo member = Member(value?.GetType() ?? type, name);
			value = member is FieldInfo field ? field.GetValue(value) : ((PropertyInfo)member).GetValue(value);
			if (index >= 0) value = ((IList)value)[index];
		}
		return value;
	}

	static void Print(object value)
	{
		if (value is IList list && !(value is string))
		{
			foreach (object item in list) output.WriteLine(Text(item));
		}
		else output.WriteLine(Text(value));
	}

	static string Text(object value)
	{
		if (value == null) return "null";
		// Unity objects print as name and type, for example "Player (PlayerController)".
		if (value is UnityEngine.Object obj) return obj.name + " (" + value.GetType().Name + ")";
		if (value is IFormattable formattable) return formattable.ToString(null, CultureInfo.InvariantCulture);
		return value.ToString();
	}
}
