// Test helper: a fresh start of the game in its own load context (its own static state), on the
// start's scene (Program.Boot), driven by the typed commands a player uses.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;

sealed class GameSession : IDisposable
{
    sealed class Context : AssemblyLoadContext
    {
        public Context() : base(true) { }
        protected override Assembly Load(AssemblyName name)
        {
            string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
            return name.Name == "Game" || name.Name == "Stubs" ? LoadFromAssemblyPath(path) : null;
        }
    }

    readonly Context context = new Context();
    readonly Assembly game, stubs;
    public readonly string SaveDir;

    public GameSession(string saveDir = null)
    {
        SaveDir = saveDir ?? Directory.CreateTempSubdirectory("save").FullName;
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", SaveDir);
        game = context.LoadFromAssemblyName(new AssemblyName("Game"));
        stubs = context.LoadFromAssemblyName(new AssemblyName("Stubs"));
        Capture(() => { Call("Program", "Boot"); Call("UnityEngine.Engine", "Frame"); });
    }

    /// <summary>From the title page to the menu, the newbie pack taken.</summary>
    public GameSession ToMenu()
    {
        Do("click Page1HomePage/ButtonStart", "click Page2NewbiePacks/NewbiePacks/Accepted", "wait 3");
        return this;
    }

    Type TypeOf(string name) { return game.GetType(name) ?? stubs.GetType(name); }

    string Capture(Action action)
    {
        TextWriter old = Console.Out;
        StringWriter sw = new StringWriter();
        Console.SetOut(sw);
        try { action(); } finally { Console.SetOut(old); }
        return sw.ToString();
    }

    /// <summary>Typed commands, one a line; answers what the game printed.</summary>
    public string Do(params string[] lines)
    {
        return Capture(() => { foreach (string l in lines) Call("UnityEngine.Engine", "Execute", l); });
    }

    public string Show(string path = "") { return (string)Call("UnityEngine.Engine", "Show", path); }

    public object Call(string type, string method, params object[] args)
    {
        MethodInfo m = TypeOf(type).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
            .First(x => x.Name == method && x.GetParameters().Length == args.Length);
        try { return m.Invoke(null, args); }
        catch (TargetInvocationException e) { throw e.InnerException; }
    }

    public object Get(string type, string member)
    {
        Type t = TypeOf(type);
        const BindingFlags f = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        FieldInfo field = t.GetField(member, f);
        return field != null ? field.GetValue(null) : t.GetProperty(member, f).GetValue(null);
    }

    public void Set(string type, string member, object value)
    {
        Type t = TypeOf(type);
        const BindingFlags f = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        FieldInfo field = t.GetField(member, f);
        if (field != null) field.SetValue(null, value is int && field.FieldType.IsEnum ? System.Enum.ToObject(field.FieldType, value) : value);
        else t.GetProperty(member, f).SetValue(null, value);
    }

    /// <summary>A member of one of the game's enums, as this start knows it.</summary>
    public object EnumValue(string type, string name) { return System.Enum.Parse(TypeOf(type), name); }

    /// <summary>A saved int of the game (PlayerGameStatusSys).</summary>
    public int Saved(string key) { return (int)Call("PlayerGameStatusSys", "GetInt", key, 0); }

    public void Dispose() { context.Unload(); }
}
