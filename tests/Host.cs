using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

// The built host as a child process, on its own temporary --data folder, driven by commands.
sealed class Game
{
    public readonly string Data = Path.Combine(Path.GetTempPath(), "sniper-test-" + Guid.NewGuid().ToString("N"));
    private readonly StringBuilder errors = new StringBuilder();
    private Process process;

    public Game() { Directory.CreateDirectory(Data); }

    // Writes player.xml from the default save, changed by edit, logged in today unless edit says otherwise.
    public Game Saved(Action<XElement> edit)
    {
        XDocument doc = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Data", "player_data.xml"));
        XElement param = doc.Root.Element("param");
        param.Element("last_login_time").Value = DateTime.Now.Ticks.ToString();
        edit(param);
        doc.Save(Path.Combine(Data, "player.xml"));
        return this;
    }

    public Game Open()
    {
        ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Example.dll") + "\" --data \"" + Data + "\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            StandardOutputEncoding = Encoding.UTF8,
        };
        process = Process.Start(info);
        process.ErrorDataReceived += (s, e) => { lock (errors) errors.AppendLine(e.Data); };
        process.BeginErrorReadLine();
        return this;
    }

    public Game Do(string commands)
    {
        foreach (string line in commands.Split('\n')) process.StandardInput.WriteLine(line.Trim());
        process.StandardInput.Flush();
        return this;
    }

    // What show printed, up to its closing blank line.
    public string Show(string name = "")
    {
        Do("show " + name);
        StringBuilder text = new StringBuilder();
        string line;
        while ((line = process.StandardOutput.ReadLine()) != null && line.Length > 0) text.AppendLine(line);
        return text.ToString();
    }

    // Ends the input; returns what the host printed after the last show. No exception may have been printed.
    public string Close()
    {
        process.StandardInput.Close();
        string rest = process.StandardOutput.ReadToEnd();
        Assert.True(process.WaitForExit(60000));
        process.WaitForExit();
        Assert.DoesNotContain("Exception", errors.ToString());
        return rest;
    }

    public string Run(string commands) { return Open().Do(commands).Close(); }

    // What the game logged (standard error).
    public string Log { get { lock (errors) return errors.ToString(); } }

    public XElement Param { get { return XDocument.Load(Path.Combine(Data, "player.xml")).Root.Element("param"); } }

    public long Value(string field) { return long.Parse(Param.Element(field).Value); }

    // A field of entry id in a list of the save, such as allArms 1 fray_num.
    public long Value(string list, int id, string field)
    {
        return long.Parse(Param.Element(list).Elements().First(e => (int)e.Attribute("id") == id).Element(field).Value);
    }

    public static void Set(XElement param, string list, int id, string field, object value)
    {
        param.Element(list).Elements().First(e => (int)e.Attribute("id") == id).Element(field).Value = value.ToString();
    }

    // The screen position of enemy id in a show.
    public static (int x, int y) Enemy(string show, int id)
    {
        Match m = Regex.Match(show, "enemy " + id + " kind \\d+ at (-?\\d+) (-?\\d+)");
        Assert.True(m.Success, show);
        return (int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value));
    }

    public static string Label(string show, string path)
    {
        Match m = Regex.Match(show, "label " + Regex.Escape(path) + ": (.*)");
        return m.Success ? m.Groups[1].Value.Trim() : null;
    }
}

// The host's own scene builders run in this test's process, in a load context of their own so that
// the game's static singletons start fresh; only code, as here, can tell the billing stand-in to pay.
sealed class InProcess : System.Runtime.Loader.AssemblyLoadContext
{
    public readonly Game Files = new Game();

    public InProcess() : base(true)
    {
        Call("Example", "Program", "Start", Files.Data);
        Do("wait 2.5");
    }

    protected override System.Reflection.Assembly Load(System.Reflection.AssemblyName name)
    {
        if (name.Name != "Example" && name.Name != "Game" && name.Name != "UnityEngine") return null;
        return LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
    }

    public Type Type(string assembly, string name)
    {
        return LoadFromAssemblyName(new System.Reflection.AssemblyName(assembly)).GetType(name);
    }

    public object Call(string assembly, string type, string method, params object[] args)
    {
        return Type(assembly, type).GetMethod(method).Invoke(null, args);
    }

    public void Do(string commands)
    {
        foreach (string line in commands.Split('\n')) Call("Example", "Program", "Command", line.Trim());
    }

    // What show printed.
    public string Show()
    {
        TextWriter console = Console.Out;
        StringWriter text = new StringWriter();
        Console.SetOut(text);
        try { Do("show"); }
        finally { Console.SetOut(console); }
        return text.ToString();
    }

    public dynamic Player { get { return Call("Game", "Player", "GetInstance"); } }
}
