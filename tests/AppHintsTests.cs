/*
 * xUnit tests that drive the plug-in starter and the application-hints panels, then check the
 * saved user settings and the hints the driver reads back. Each test first builds its own user
 * hints with SaveHints. It then works the panels through the Private helpers, which take member
 * names as strings. Clicks that raise a modal box run on a thread of their own, so this thread can
 * answer the box and then join that thread. DriverHints gives all zeros for a path with no driver
 * entry, so new int[5] asserts that a hint was removed or never sent.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Matrox.PowerDesk;
using Matrox.PowerDesk.AppHints;
using Matrox.PowerDesk.Devices;
using Matrox.PowerDesk.Escapes;
using Matrox.PowerDesk.Plugins;
using Matrox.PowerDesk.Settings;
using Matrox.PowerDesk.UI;
using Xunit;

public class AppHintsTests
{
    /// <summary>
    /// Because this is a static constructor, Ui.Init runs once for the whole class, before the
    /// first test.
    /// </summary>
    static AppHintsTests() { Ui.Init(); }

    /// <summary>
    /// Read only by the panel test, after Ok with the allow box checked. If the DLL cannot be found
    /// on the search path, the call throws DllNotFoundException.
    /// </summary>
    [DllImport("3DAppHook.dll")]
    private static extern bool IsHookRegistered();

    /// <summary>
    /// Every escape in these tests is built on this one name, so hints that are set, read and
    /// deleted here share one display key.
    /// </summary>
    private static string Display { get { return PowerDeskCompatibleAdapter.All[0].SafeDisplay.Name; } }

    /// <summary>
    /// Runs a click that shows a modal box on the UI thread and answers the box.
    /// </summary>
    private static void ClickAndAnswer(object target, string handler, string caption, string button)
    {
        // The click runs on the returned thread, which leaves this thread free to answer the box
        // by its caption and button text.
        Thread click = Ui.RunOnUiThread(() => Private.Click(target, handler));
        Dialogs.Answer(caption, button);
        // A click still blocked after ten seconds fails the test instead of hanging it.
        Assert.True(click.Join(10000));
    }

    /// <summary>
    /// Returns the five modes in the escape's order: gigacolor, antialiasing, texture filtering,
    /// flip, HUD.
    /// </summary>
    private static int[] DriverHints(string path)
    {
        GetAppHints hints = new GetAppHints(Display);
        hints.GetHints(path);
        return new[] { hints.GigacolorMode, hints.AntialiasingMode, hints.TextureFilteringMode, hints.FlipMode, hints.HUDMode };
    }

    /// <summary>
    /// Saves the default entry and the named applications (name, path, enabled) as the user's hints.
    /// </summary>
    private static AppHintsDB SaveHints(params object[] apps)
    {
        AppHintsDB db = new AppHintsDB();
        // The entry with an empty name is the default one, and it lists first in the panel.
        ApplicationSettings defaults = db.AddApplication("");
        defaults.GigacolorMode = GigacolorMode.Off;
        defaults.AntialiasingMode = AntialiasingMode.AntialiasingOff;
        defaults.TextureFilteringMode = TextureFilteringMode.AppDecide;
        defaults.FlipMode = FlipMode.AppDecide;
        defaults.HUDMode = HUDMode.Off;
        // The arguments are read in triples; SaveHints("On", "/apps/on.exe", true, "Off",
        // "/apps/off.exe", false) makes two passes, with i at 0 and then 3. A count that is not a
        // multiple of three throws IndexOutOfRangeException on the last partial triple.
        for (int i = 0; i < apps.Length; i += 3)
        {
            ApplicationSettings app = db.AddApplication((string)apps[i]);
            app.PathName = (string)apps[i + 1];
            app.Enabled = (bool)apps[i + 2];
            // Only gigacolor and HUD are set on each application; the other modes keep what
            // AddApplication gave them.
            app.GigacolorMode = GigacolorMode.On;
            app.HUDMode = HUDMode.Off;
            // Clears any driver entry an earlier test left for the path, since the hint table is
            // kept across tests.
            new DeleteAppHints(Display).Delete(app.PathName);
        }
        // Every check later reads this same editor back through AppHintsDB.FromReader.
        db.Save(UserSettings.GetSettingsEditor());
        return db;
    }

    private static FormControlPanel ShowControlPanel()
    {
        // The form is set inside the callback. If OnUiThread returned before running the callback,
        // this method would return null.
        FormControlPanel form = null;
        Ui.OnUiThread(() =>
        {
            form = new FormControlPanel(typeof(PanelAppHints));
            form.Show();
        });
        return form;
    }

    [Fact]
    public void StarterSendsEveryEnabledSavedHintToTheDriver()
    {
        SaveHints("On", "/apps/on.exe", true, "Off", "/apps/off.exe", false);
        // Picks the starter by its type name among the plug-ins that implement IStartable. Single
        // throws unless exactly one plug-in matches.
        Type[] types = PluginFinder.GetTypesByInterface(PowerDeskPlugins.Plugins, typeof(IStartable));
        IStartable starter = PluginInstances.GetPlugins(types).Cast<IStartable>().Single(p => p.GetType().Name == "AppHintsStarter");
        // The checks come after Stop, so the hints are expected to stay with the driver once the
        // starter has stopped.
        starter.Initialize();
        starter.Start();
        starter.Stop();
        // Gigacolor and HUD arrive as SaveHints set them, and the other three modes arrive as 0.
        Assert.Equal(new[] { (int)GigacolorMode.On, 0, 0, 0, (int)HUDMode.Off }, DriverHints("/apps/on.exe"));
        // The disabled application sends nothing.
        Assert.Equal(new int[5], DriverHints("/apps/off.exe"));
    }

    [Fact]
    public void HintsPanelListsSortedAppliesEnableBoxesOnOkAndRegistersTheHook()
    {
        // Zeta is saved before Alpha, so the sorted list below shows that the panel orders the
        // entries itself.
        SaveHints("Zeta", "/apps/zeta.exe", true, "Alpha", "/apps/alpha.exe", true);
        // The driver already holds a hint for Alpha, so the test can see it removed once Alpha is
        // disabled.
        new SetAppHints(Display) { AppName = "/apps/alpha.exe", GigacolorMode = 1 }.Apply();
        FormControlPanel form = ShowControlPanel();
        PanelAppHints panel = (PanelAppHints)form.FindSubPanel(typeof(PanelAppHints));
        Panel list = (Panel)Private.Get(panel, "PanelApplication");
        // Each row is tagged with its entry name: the default entry comes first, then the named
        // entries in sorted order.
        Assert.Equal(new[] { "", "Alpha", "Zeta" }, list.Controls.Cast<Control>().Select(c => (string)c.Tag).ToArray());

        // Row 1 is Alpha's, and its first child is the enable box.
        Ui.OnUiThread(() =>
        {
            ((CheckBox)Private.Get(panel, "CheckBoxAllowAppHints")).Checked = true;
            ((CheckBox)list.Controls[1].Controls[0]).Checked = false;
        });
        // Cancel declines the restart, yet the changes are still expected to be saved, sent and
        // the form closed.
        ClickAndAnswer(panel, "ImageLinkOk_Click", "Restart needed", "Cancel");

        Assert.True(IsHookRegistered());
        Assert.False(AppHintsDB.FromReader(UserSettings.GetSettingsEditor()).GetApplication("Alpha").Enabled);
        // Disabling Alpha removed the hint that was set at the start.
        Assert.Equal(new int[5], DriverHints("/apps/alpha.exe"));
        Assert.True(form.IsDisposed);
    }

    [Fact]
    public void DeleteAsksFirstThenRemovesTheHintFromDriverAndSettings()
    {
        SaveHints("Alpha", "/apps/alpha.exe", true);
        new SetAppHints(Display) { AppName = "/apps/alpha.exe", GigacolorMode = 1 }.Apply();
        FormControlPanel form = ShowControlPanel();
        PanelAppHints panel = (PanelAppHints)form.FindSubPanel(typeof(PanelAppHints));
        // Selects Alpha the way a click on its row would, passing as sender a new Label whose Tag
        // is the entry name.
        Ui.OnUiThread(() => Private.Call(panel, "Application_Click", new Label { Tag = "Alpha" }, EventArgs.Empty));

        // Answering No must leave the entry in place.
        ClickAndAnswer(panel, "ImageLinkDelete_Click", "Delete application hints", "No");
        Assert.NotNull(AppHintsDB.FromReader(UserSettings.GetSettingsEditor()).GetApplication("Alpha"));
        ClickAndAnswer(panel, "ImageLinkDelete_Click", "Delete application hints", "Yes");
        Assert.Null(AppHintsDB.FromReader(UserSettings.GetSettingsEditor()).GetApplication("Alpha"));
        // Deleting the entry also removes its driver entry.
        Assert.Equal(new int[5], DriverHints("/apps/alpha.exe"));
        Ui.OnUiThread(form.Close);
    }

    [Fact]
    public void SettingsPanelChecksTheNameAndPathBeforeSavingAndSending()
    {
        AppHintsDB db = SaveHints("Zeta", "/apps/zeta.exe", true);
        // A mode that the card does not list leaves its box empty; Ok still saves.
        db.GetApplication("").GigacolorMode = GigacolorMode.Default;
        db.Save(UserSettings.GetSettingsEditor());
        // This driver entry for Zeta's path must be gone once Zeta is replaced at the end.
        new SetAppHints(Display) { AppName = "/apps/zeta.exe", GigacolorMode = 1 }.Apply();
        // Path.GetTempFileName creates each file, so both paths exist for the program-file checks.
        string program = Path.GetTempFileName(), other = Path.GetTempFileName();
        FormControlPanel form = ShowControlPanel();
        Ui.OnUiThread(() => Private.Click(form.FindSubPanel(typeof(PanelAppHints)), "ImageLinkAdd_Click"));
        PanelAppHintsSettings settings = (PanelAppHintsSettings)form.FindSubPanel(typeof(PanelAppHintsSettings));
        Action<string, string> type = (name, path) => Ui.OnUiThread(() =>
        {
            ((TextBox)Private.Get(settings, "TextBoxHintName")).Text = name;
            ((TextBox)Private.Get(settings, "TextBoxAppPath")).Text = path;
        });

        // Each refused Ok below raises a different box: first an empty name, then a taken name,
        // then a path that Zeta already holds.
        type("", program);
        ClickAndAnswer(settings, "ImageLinkOk_Click", "Hint name missing", "OK");
        type("Zeta", program);
        ClickAndAnswer(settings, "ImageLinkOk_Click", "Hint name taken", "No");
        type("Beta", "/apps/zeta.exe");
        ClickAndAnswer(settings, "ImageLinkOk_Click", "Application has hints", "No");
        // The default entry's path is empty, so an empty path first asks to replace it.
        type("Beta", "");
        // This click raises two boxes in turn, so they are answered one after the other before the
        // join.
        Thread click = Ui.RunOnUiThread(() => Private.Click(settings, "ImageLinkOk_Click"));
        Dialogs.Answer("Application has hints", "Yes");
        Dialogs.Answer("Program file missing", "OK");
        Assert.True(click.Join(10000));
        type("Beta", program + ".missing");
        ClickAndAnswer(settings, "ImageLinkOk_Click", "Program file not found", "OK");
        // None of the refused attempts saved Beta.
        Assert.Null(AppHintsDB.FromReader(UserSettings.GetSettingsEditor()).GetApplication("Beta"));

        type("Beta", program);
        // A valid name and path raise no box, so the click runs directly.
        Ui.OnUiThread(() => Private.Click(settings, "ImageLinkOk_Click"));
        Assert.Equal(program, AppHintsDB.FromReader(UserSettings.GetSettingsEditor()).GetApplication("Beta").PathName);
        // Some non-zero mode was sent for the new program.
        Assert.NotEqual(new int[5], DriverHints(program));
        // A successful Ok hides the settings panel.
        Assert.False(settings.Visible);

        // Replacing a hint removes the replaced one's driver entry, kept by program path.
        Ui.OnUiThread(() => Private.Click(form.FindSubPanel(typeof(PanelAppHints)), "ImageLinkAdd_Click"));
        type("Zeta", other);
        // Answering Yes to a taken name replaces Zeta's path.
        ClickAndAnswer(settings, "ImageLinkOk_Click", "Hint name taken", "Yes");
        Assert.Equal(other, AppHintsDB.FromReader(UserSettings.GetSettingsEditor()).GetApplication("Zeta").PathName);
        Assert.Equal(new int[5], DriverHints("/apps/zeta.exe"));
        Ui.OnUiThread(form.Close);
    }

    [Fact]
    public void ImportOfABadFileWarnsAndChangesNothing()
    {
        string bad = Path.GetTempFileName();
        File.WriteAllText(bad, "not application hints");
        // With no applications, only the default entry exists.
        SaveHints();
        FormControlPanel form = ShowControlPanel();
        Ui.OnUiThread(() => Private.Click(form.FindSubPanel(typeof(PanelAppHints)), "ImageLinkModify_Click"));
        PanelAppHintsSettings settings = (PanelAppHintsSettings)form.FindSubPanel(typeof(PanelAppHintsSettings));
        // The Open box blocks the import click, so the click runs on its own thread while this
        // thread fills in the box.
        Thread import = Ui.RunOnUiThread(() => Private.Click(settings, "ImageLinkImport_Click"));
        Form open = Ui.WaitForForm<Form>(f => f.Text == "Open");
        open.Invoke(new MethodInvoker(() =>
        {
            // The exact-type check skips subclasses of ComboBox; the first plain drop-down box is
            // taken as the file name field.
            open.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = bad;
            open.Controls.OfType<Button>().Single(b => b.Text == "Open").PerformClick();
        }));
        Dialogs.Answer("Not application hints", "OK");
        Assert.True(import.Join(10000));
        // Ok stays disabled, which shows that the failed import changed nothing.
        Assert.False((bool)((Control)Private.Get(settings, "ImageLinkOk")).Enabled);
        Ui.OnUiThread(form.Close);
    }

    /// <summary>
    /// Builds a program file with the product name and file version in its version resource.
    /// </summary>
    private static void BuildProgram(string path, string product, string version)
    {
        // Product and version go into string literals as they are, so a quote or a backslash in
        // them would change the compiled source.
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        CompilerParameters options = new CompilerParameters { GenerateExecutable = true, OutputAssembly = path };
        string source = "[assembly: System.Reflection.AssemblyProduct(\"" + product + "\")]"
            + "[assembly: System.Reflection.AssemblyFileVersion(\"" + version + "\")] class P { static void Main() { } }";
        CompilerResults results = CodeDomProvider.CreateProvider("CSharp").CompileAssemblyFromSource(options, source);
        // Any compile error fails the test here, before the scan.
        Assert.Empty(results.Errors);
    }

    private static string[] Rows(PanelApplicationScan scan, string list)
    {
        // Each row becomes "Tag=text of its first child", for example "AutoCAD=" plus the found
        // path. A listed program that was not found has empty text. The strings are sorted, so the
        // order of rows on screen does not matter.
        return ((Panel)Private.Get(scan, list)).Controls.Cast<Control>().Select(row => row.Tag + "=" + row.Controls[0].Text).OrderBy(r => r).ToArray();
    }

    [Fact]
    public void ScanFindsTheKnownProgramsAndAddsTheAssignedOnesUnderFreeNames()
    {
        // A fresh folder for each run keeps earlier builds out of the scan.
        string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        BuildProgram(Path.Combine(folder, "acad.exe"), "AutoCAD", "16.0.54.0");
        BuildProgram(Path.Combine(folder, "3dsmax.exe"), "3ds max", "6.0.0.1");
        // sldworks.exe has an unrelated product name, yet it is expected under SolidWorks.
        // UT2004.exe and 3dsmax.exe are expected without a path.
        BuildProgram(Path.Combine(folder, "sldworks.exe"), "Anything", "1.2.3.4");
        BuildProgram(Path.Combine(folder, "games", "hl2.exe"), "Half-Life 2", "1.0.0.1");
        BuildProgram(Path.Combine(folder, "games", "UT2004.exe"), "Other", "1.0.0.0");
        string acad = Path.Combine(folder, "acad.exe"), sldworks = Path.Combine(folder, "sldworks.exe"), hl2 = Path.Combine(folder, "games", "hl2.exe");
        // The name AutoCAD is already taken with another path, and sldworks.exe is already saved
        // under Old SolidWorks.
        AppHintsDB db = SaveHints("AutoCAD", "/other/acad.exe", true, "Old SolidWorks", sldworks, true);

        FormControlPanel form = ShowControlPanel();
        PanelApplicationScan scan = null;
        Ui.OnUiThread(() =>
        {
            form.AddPanel(typeof(PanelApplicationScan));
            scan = (PanelApplicationScan)form.FindSubPanel(typeof(PanelApplicationScan));
            // Loads the presets from Presets.dat beside the test binaries into the panel's private
            // field.
            Private.Set(scan, "mPresetsDB", AppHintsDB.FromReader(new FileSettingsReader(Path.Combine(CoreTests.Bin, "Presets.dat"))));
            scan.AppDB = db;
            form.ShowSubPanel(typeof(PanelApplicationScan));
            Private.Call(scan, "ScanFolder", folder);
        });
        Assert.Equal(new[] { "3ds max=", "AutoCAD=" + acad, "SolidWorks=" + sldworks }, Rows(scan, "PanelApplications"));
        Assert.Equal(new[] { "Half-Life 2=" + hl2, "Quake III Arena=", "Unreal Tournament 2004=" }, Rows(scan, "PanelGames"));

        // Declining the replacement keeps the old AutoCAD entry and adds the found program under
        // the free name "AutoCAD (1)".
        ClickAndAnswer(scan, "ImageLinkOk_Click", "Replace application hints", "No");
        AppHintsDB saved = AppHintsDB.FromReader(UserSettings.GetSettingsEditor());
        Assert.Equal(acad, saved.GetApplication("AutoCAD (1)").PathName);
        Assert.Equal("/other/acad.exe", saved.GetApplication("AutoCAD").PathName);
        Assert.Equal(sldworks, saved.GetApplication("Old SolidWorks").PathName);
        // A path already saved under Old SolidWorks is not added again as SolidWorks.
        Assert.Null(saved.GetApplication("SolidWorks"));
        Assert.Equal(hl2, saved.GetApplication("Half-Life 2").PathName);
        // Hints for the added game reached the driver.
        Assert.NotEqual(new int[5], DriverHints(hl2));
        Ui.OnUiThread(form.Close);
    }
}
