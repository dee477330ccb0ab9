/*
 * Tests the QuickDesk tray icon by calling its non-public handlers through reflection. The tests
 * cover the icon showing and hiding, a double-click opening the control panel, and the order of
 * the menu built from plug-in classes. Steps that touch forms or menus run on the program's single
 * UI thread through Ui. The nested plug-in classes are what the menu test finds when it scans this
 * test assembly.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Matrox.PowerDesk;
using Matrox.PowerDesk.QuickDesk;
using Matrox.PowerDesk.UI;
using Xunit;

public class TrayTests
{
    /// <summary>
    /// Runs once before any test in the class, which is when Ui.Init has to run.
    /// </summary>
    static TrayTests() { Ui.Init(); }

    private static string[] MenuTexts(QuickDeskPlugin tray)
    {
        // Reads the menu from its private field by name; separator entries appear here as "-"
        // texts.
        ContextMenu menu = (ContextMenu)Private.Get(tray, "mContextMenu");
        return menu.MenuItems.Cast<MenuItem>().Select(m => m.Text).ToArray();
    }

    [Fact]
    public void TrayIconShowsAndItsMenuListsTheHotkeysItem()
    {
        Ui.OnUiThread(TrayIconShowsAndItsMenuListsTheHotkeysItemOnUiThread);
    }

    private void TrayIconShowsAndItsMenuListsTheHotkeysItemOnUiThread()
    {
        QuickDeskPlugin tray = new QuickDeskPlugin();
        IStartable startable = tray;
        Assert.True(startable.Initialize());
        Assert.True(startable.Start());
        Assert.True(((IQuickDeskIcon)tray).Visible);
        // Both arguments are null; the menu is read only after this call, so the next assertion
        // depends on it.
        Private.Call(tray, "MouseDownHandler", null, null);
        Assert.Contains("Hotkeys...", MenuTexts(tray));
        startable.Stop();
        Assert.False(((IQuickDeskIcon)tray).Visible);
    }

    [Fact]
    public void DoubleClickOpensTheControlPanelOnTheHintsPage()
    {
        QuickDeskPlugin tray = null;
        Ui.OnUiThread(() =>
        {
            tray = new QuickDeskPlugin();
            Private.Call(tray, "MouseDownHandler", null, null);
        });
        // Runs the handler on the UI thread from another thread, so this test thread stays free to
        // find and close the control panel meanwhile.
        Thread doubleClick = Ui.RunOnUiThread(() => Private.Click(tray, "MouseDoubleClickHandler"));
        FormControlPanel form = Ui.WaitForForm<FormControlPanel>(f => true);
        Assert.True(form.FindSubPanel(typeof(PanelAppHints)).Visible);
        form.Invoke(new MethodInvoker(form.Close));
        // Closing the panel must let the handler return within ten seconds.
        Assert.True(doubleClick.Join(10000));
    }

    [Fact]
    public void MenuIsOrderedWithSeparatorsBetweenFamilies()
    {
        Ui.OnUiThread(MenuIsOrderedOnUiThread);
    }

    private void MenuIsOrderedOnUiThread()
    {
        QuickDeskPlugin tray = new QuickDeskPlugin();
        // The assembly array is wrapped in an object array so that params passes it as one
        // argument rather than treating it as the argument list itself.
        Private.Call(tray, "AddPluginsToQuickDeskMenu", new object[] { new[] { typeof(TrayTests).Assembly } });
        // Traced from the plug-ins below: order -2, then -1, then the unordered one counted as 0,
        // all in family D; then 1 (B), 2 (A) and 3 (B), with a "-" at each family change; the
        // empty C plug-in at 2.5 adds neither items nor a separator.
        Assert.Equal(new[] { "minus two", "minus one", "no order", "-", "first", "-", "second", "-", "third", "fourth" }, MenuTexts(tray));
    }

    /// <summary>
    /// Menu item whose name is also its text and description; it is always enabled and unchecked,
    /// with no icon or sub-items.
    /// </summary>
    internal class TestItem : IQuickDeskItem
    {
        private string mName;
        public TestItem(string name) { mName = name; }
        public string Name { get { return mName; } }
        public string Description { get { return mName; } }
        public bool Enabled { get { return true; } }
        public bool Checked { get { return false; } set { } }
        public Icon Icon { get { return null; } }
        public IQuickDeskItem[] SubItems { get { return new IQuickDeskItem[0]; } }
        public void Activate() { }
    }

    internal abstract class TestPlugin : IQuickDeskPlugIn
    {
        public abstract IQuickDeskItem[] Items { get; }
        public string Caption { get { return ""; } }
    }

    [Family("B"), Order(3)]
    internal class ThirdPlugin : TestPlugin
    {
        public override IQuickDeskItem[] Items { get { return new IQuickDeskItem[] { new TestItem("third"), new TestItem("fourth") }; } }
    }

    [Family("A"), Order(2)]
    internal class SecondPlugin : TestPlugin
    {
        public override IQuickDeskItem[] Items { get { return new IQuickDeskItem[] { new TestItem("second") }; } }
    }

    [Family("C"), Order(2.5f)]
    internal class EmptyPlugin : TestPlugin
    {
        public override IQuickDeskItem[] Items { get { return new IQuickDeskItem[0]; } }
    }

    [Family("B"), Order(1)]
    internal class FirstPlugin : TestPlugin
    {
        public override IQuickDeskItem[] Items { get { return new IQuickDeskItem[] { new TestItem("first") }; } }
    }

    // Sorted in this order, a plug-in without an order counts as 0 when a later one is placed.
    [Family("D"), Order(-2)]
    internal class MinusTwoPlugin : TestPlugin
    {
        public override IQuickDeskItem[] Items { get { return new IQuickDeskItem[] { new TestItem("minus two") }; } }
    }

    [Family("D")]
    internal class NoOrderPlugin : TestPlugin
    {
        public override IQuickDeskItem[] Items { get { return new IQuickDeskItem[] { new TestItem("no order") }; } }
    }

    [Family("D"), Order(-1)]
    internal class MinusOnePlugin : TestPlugin
    {
        public override IQuickDeskItem[] Items { get { return new IQuickDeskItem[] { new TestItem("minus one") }; } }
    }
}
