using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game as the host starts it, in a load context of its own (so the game's statics start afresh, as on a
// phone), on a PlayerPrefs folder of the test's. Typed lines go to the host; what it prints comes back.
public sealed class Game : IDisposable
{
    public readonly string data;
    readonly AssemblyLoadContext context;
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    readonly MethodInfo command;

    public Game(string data = null, string firebase = null)
    {
        this.data = data ?? Directory.CreateTempSubdirectory("wordsearch").FullName;
        Environment.SetEnvironmentVariable("WORDSEARCH_DATA", this.data);
        Environment.SetEnvironmentVariable("WORDSEARCH_FIREBASE", firebase);
        Environment.SetEnvironmentVariable("WORDSEARCH_SEED", "7");
        context = new Context();
        Assembly host = context.LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "host.dll"));
        command = host.GetType("Program").GetMethod("command");
        Console.SetOut(output);
        host.GetType("Program").GetMethod("start").Invoke(null, null);
    }

    // A game whose Firebase stand-in reads this file content, written beside the saves.
    public static Game withFirebase(string json, string data = null)
    {
        data = data ?? Directory.CreateTempSubdirectory("wordsearch").FullName;
        string file = Path.Combine(data, "firebase.json");
        File.WriteAllText(file, json);
        return new Game(data, file);
    }

    // Runs the lines and returns what the host printed meanwhile.
    public string run(params string[] lines)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string line in lines) command.Invoke(null, new object[] { line });
        return output.ToString().Substring(from);
    }

    public string all { get { return output.ToString(); } }

    // A static member of the game or of a stand-in, inside this game's load context.
    public object call(string type, string method, params object[] args)
    {
        Type t = context.Assemblies.Select(a => a.GetType(type)).First(x => x != null);
        return t.GetMethods().First(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(null, args);
    }

    // A saved value, read as the game reads it.
    public int prefInt(string key) { return (int)call("ZPlayerPrefs", "GetInt", key); }
    public string prefString(string key) { return (string)call("ZPlayerPrefs", "GetString", key); }

    // Quits and starts the game again on the same PlayerPrefs.
    public Game restart()
    {
        Dispose();
        return new Game(data);
    }

    public void Dispose()
    {
        call("UnityEngine.PlayerPrefs", "Save");
        Console.SetOut(console);
        context.Unload();
    }

    class Context : AssemblyLoadContext
    {
        public Context() : base(true) { }
        protected override Assembly Load(AssemblyName name)
        {
            string file = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
            if (name.Name == "Newtonsoft.Json" || !File.Exists(file) || name.Name.StartsWith("System")) return null;
            return LoadFromAssemblyPath(file);
        }
    }
}
