/*
 * Starts the real program and checks its log, round-trips settings through a file, and checks
 * plug-in discovery and instance caching. StartProgram runs the executable under Mono from the
 * application folder. RunProgram and the start test delete the log first, so what they read comes
 * only from that run. Bin and ParseCommandLine are shared with other test classes.
 * ParseCommandLine sends switches to a handler picked by type name without starting a process.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Matrox.PowerDesk;
using Matrox.PowerDesk.Plugins;
using Matrox.PowerDesk.Settings;
using Xunit;

public class CoreTests
{
    /// <summary>
    /// The folder of the built program, used as its working directory and as the place where the
    /// log is found.
    /// </summary>
    internal static string Bin { get { return DirectoryHelper.GetApplicationDirectory().FullName; } }

    /// <summary>
    /// Starts the program under Mono with the arguments and returns the process, still running.
    /// </summary>
    internal static Process StartProgram(string arguments)
    {
        // The executable is named by a relative path, so it resolves against the working directory
        // set next.
        ProcessStartInfo info = new ProcessStartInfo("mono", "MatroxPowerDesk.exe " + arguments);
        info.WorkingDirectory = Bin;
        info.UseShellExecute = false;
        return Process.Start(info);
    }

    /// <summary>
    /// Runs the program with the arguments for a few seconds and returns its log.
    /// </summary>
    internal static string RunProgram(string arguments)
    {
        string log = Path.Combine(Bin, "PDeskNet.Log");
        File.Delete(log);
        Process program = StartProgram(arguments);
        // The program runs for a fixed five seconds and is then killed rather than asked to exit;
        // the log is read only afterwards.
        Thread.Sleep(5000);
        program.Kill();
        return File.ReadAllText(log);
    }

    /// <summary>
    /// Hands the arguments to one module's command-line handler, as the start does.
    /// </summary>
    internal static void ParseCommandLine(string handlerName, params string[] args)
    {
        Type[] types = PluginFinder.GetTypesByInterface(PowerDeskPlugins.Plugins, typeof(ICommandLineHandler));
        // Every plug-in type with the interface is instantiated through GetPlugins and compared by
        // simple type name. With no match the arguments go nowhere; several types with the same
        // name would each get them.
        foreach (ICommandLineHandler handler in PluginInstances.GetPlugins(types))
        {
            if (handler.GetType().Name == handlerName)
                handler.ParseCommandLine(args);
        }
    }

    [Fact]
    public void ProgramStartsWritesItsLogAndKeepsRunning()
    {
        string log = Path.Combine(Bin, "PDeskNet.Log");
        File.Delete(log);
        Process program = StartProgram("");
        try
        {
            Thread.Sleep(5000);
            // The process must still be running after five seconds and its log must hold the start
            // message.
            Assert.False(program.HasExited);
            Assert.Contains("layout hints started", File.ReadAllText(log));
        }
        finally
        {
            program.Kill();
        }
    }

    [Fact]
    public void SettingsRoundTripThroughAFileAndDeleteByPrefix()
    {
        string path = Path.GetTempFileName();
        FileSettingsEditor editor = new FileSettingsEditor(path);
        Hashtable nested = new Hashtable();
        nested["ENABLED"] = true;
        editor.SetSetting("HotkeyItem.A", new byte[] { 1, 2 });
        editor.SetSetting("HotkeyItem.B", 5);
        editor.SetSetting("Other", nested);
        // Deleting by the prefix "HotkeyItem." should remove both keys that begin with it and
        // leave "Other" in place.
        editor.DeleteSettings("HotkeyItem.");

        // A fresh reader on the same path shows what actually reached the file, including the
        // nested table.
        FileSettingsReader reader = new FileSettingsReader(path);
        Assert.Null(reader.GetSetting("HotkeyItem.A"));
        Assert.Null(reader.GetSetting("HotkeyItem.B"));
        Assert.Equal(true, ((Hashtable)reader.GetSetting("Other"))["ENABLED"]);
    }

    [Fact]
    public void MissingSettingsFileHoldsNoSetting()
    {
        // A random file name makes sure that no file exists at the path.
        FileSettingsReader reader = new FileSettingsReader(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dat"));
        Assert.Null(reader.GetSetting("QuickDesk.ShowIcon"));
        // When a default is given, the missing value yields that default instead of null.
        Assert.Equal(true, reader.GetSetting("QuickDesk.ShowIcon", true));
    }

    [Fact]
    public void ModulesAreLoadedOnceAndEachTypeHasOneInstance()
    {
        Assert.Same(PowerDeskPlugins.Plugins, PowerDeskPlugins.Plugins);
        Type[] types = PluginFinder.GetTypesByInterface(new[] { typeof(CoreTests).Assembly }, typeof(IStartable));
        // The test assembly holds two IStartable types, and only the concrete one is expected
        // back.
        Assert.Equal(new[] { typeof(StartableProbe) }, types);
        Assert.Same(PluginInstances.GetPlugins(types)[0], PluginInstances.GetPlugins(types)[0]);
    }

    internal class StartableProbe : IStartable
    {
        public bool Initialize() { return true; }
        public bool Start() { return true; }
        public void Stop() { }
    }

    /// <summary>
    /// An abstract implementer that discovery must skip, since it cannot be instantiated.
    /// </summary>
    internal abstract class AbstractStartable : IStartable
    {
        public abstract bool Initialize();
        public abstract bool Start();
        public abstract void Stop();
    }
}
