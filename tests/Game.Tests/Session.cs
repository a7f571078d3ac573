using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

/// <summary>
/// One start of the game, as `dotnet run --project host` makes it, inside the test process: the host,
/// the scripts and the stand-ins are loaded into a fresh load context, so every start begins with
/// fresh statics as a new process would. Commands go through GameHost.Execute; Get and Set reach a
/// static member path such as "DataManager.hero.Gem".
/// </summary>
public sealed class Session : IDisposable
{
	readonly AssemblyLoadContext context;
	readonly object host;
	public readonly string DataPath;

	public Session(string dataPath = null)
	{
		DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(DataPath);
		context = new GameContext();
		host = Activator.CreateInstance(Type("GameHost"));
		// The same random draws every run, so a battle plays out the same way each time.
		Set("UnityEngine.Random.seed", 1);
		host.GetType().GetMethod("Start").Invoke(host, new object[] { DataPath });
	}

	/// <summary>
	/// A returning player's data folder: the template profiles saved as the game saves them, past the
	/// tutorial (PlayTimes 2), with the edits given applied to the hero and level profiles' text.
	/// </summary>
	public static string ReturningData(Func<string, string> hero = null, Func<string, string> level = null)
	{
		string data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		string templates = Path.Combine(AppContext.BaseDirectory, "Resources", "Template");
		Directory.CreateDirectory(Path.Combine(data, "Data"));
		string heroXml = File.ReadAllText(Path.Combine(templates, "heroprofile.xml")).Replace("<PlayTimes>0</PlayTimes>", "<PlayTimes>2</PlayTimes>");
		File.WriteAllText(Path.Combine(data, "Data", "heroprofile.xml"), hero == null ? heroXml : hero(heroXml));
		if (level != null)
			File.WriteAllText(Path.Combine(data, "Data", "levelprofile.xml"), level(File.ReadAllText(Path.Combine(templates, "levelprofile.xml"))));
		return data;
	}

	public static Session Returning(Func<string, string> hero = null, Func<string, string> level = null)
	{
		return new Session(ReturningData(hero, level));
	}

	/// <summary>Calls a static method of the game, such as Call("DataManager", "SaveProfile").</summary>
	public object Call(string type, string method, params object[] args)
	{
		return Type(type).GetMethod(method, Array.ConvertAll(args, a => a.GetType())).Invoke(null, args);
	}

	public string Do(string command)
	{
		string result = (string)host.GetType().GetMethod("Execute").Invoke(host, new object[] { command });
		Console.Error.WriteLine("> " + command + "\n" + result);
		return result;
	}

	public Type Type(string name)
	{
		foreach (string assembly in new[] { "Host", "Game", "Stubs" })
		{
			Type t = context.LoadFromAssemblyName(new AssemblyName(assembly)).GetType(name);
			if (t != null)
				return t;
		}
		throw new ArgumentException("no type " + name);
	}

	/// <summary>Reads "Type.member.member..." (the type may be namespaced: "PlayBento.IAP.TestAnswerPaid").</summary>
	public object Get(string path)
	{
		object target;
		MemberInfo member;
		Resolve(path, out target, out member);
		return member is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)member).GetValue(target);
	}

	public void Set(string path, object value)
	{
		object target;
		MemberInfo member;
		Resolve(path, out target, out member);
		if (member is FieldInfo f)
			f.SetValue(target, value);
		else
			((PropertyInfo)member).SetValue(target, value);
	}

	void Resolve(string path, out object target, out MemberInfo member)
	{
		string[] parts = path.Split('.');
		int i = 1;
		Type type = null;
		for (; i <= parts.Length && type == null; i++)
			try { type = Type(string.Join(".", parts, 0, i)); } catch (ArgumentException) { }
		i--;
		target = null;
		member = null;
		for (; i < parts.Length; i++)
		{
			if (member != null)
			{
				target = member is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)member).GetValue(target);
				type = target.GetType();
			}
			const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.FlattenHierarchy;
			member = (MemberInfo)type.GetField(parts[i], all) ?? type.GetProperty(parts[i], all);
			if (member == null)
				throw new ArgumentException(type.Name + " has no member " + parts[i]);
		}
	}

	public void Dispose()
	{
	}

	sealed class GameContext : AssemblyLoadContext
	{
		protected override Assembly Load(AssemblyName name)
		{
			string file = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
			return name.Name is "Host" or "Game" or "Stubs" && File.Exists(file) ? LoadFromAssemblyPath(file) : null;
		}
	}
}
