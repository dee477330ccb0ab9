/*
 * Exercises the hotkeys manager with the pixel-zoom items: registering, processing, saving,
 * restoring, clearing, suspending and resuming. StartManager runs Initialize and Start on the
 * singleton thread and StopManager stops the manager there. Each test pairs them in try/finally
 * and removes its hotkeys or their settings before stopping. Item looks up a loaded hotkeys
 * plug-in by its descriptor and then one of its items. Conflicts are made by registering the same
 * combination from outside the manager through Win32System.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using Matrox.PowerDesk;
using Matrox.PowerDesk.Devices;
using Matrox.PowerDesk.Features;
using Matrox.PowerDesk.Hotkeys;
using Matrox.PowerDesk.Plugins;
using Matrox.PowerDesk.QuickDesk;
using Matrox.PowerDesk.Settings;
using Matrox.PowerDesk.Win32Wrapper;
using Xunit;

public class HotkeysTests
{
    static HotkeysTests() { Ui.Init(); }

    /// <summary>
    /// A hotkeys manager started as the program starts it, its window on a thread with a message loop.
    /// </summary>
    internal static Hotkeys StartManager()
    {
        Hotkeys manager = new Hotkeys();
        // Both calls run inside a single Invoke on the singleton thread, so Start always follows
        // Initialize there.
        SingletonThread.Invoke(new ThreadStart(() => { manager.Initialize(); manager.Start(); }));
        return manager;
    }

    internal static void StopManager(Hotkeys manager)
    {
        SingletonThread.Invoke(new ThreadStart(manager.Stop));
    }

    /// <summary>
    /// The item of a hotkeys plug-in loaded from the module list.
    /// </summary>
    internal static IHotkeysItem Item(string pluginDescriptor, string itemDescriptor)
    {
        Type[] types = PluginFinder.GetTypesByInterface(PowerDeskPlugins.Plugins, typeof(IHotkeysPlugIn));
        // Single throws when no plug-in, or more than one, has the descriptor; the same holds for
        // the item lookup below.
        IHotkeysPlugIn plugin = PluginInstances.GetPlugins(types).Cast<IHotkeysPlugIn>().Single(p => p.PluginDescriptor == pluginDescriptor);
        return plugin.Items.Single(i => i.ItemDescriptor == itemDescriptor);
    }

    private static HotkeyInfo Hotkey(uint modifiers, Keys key)
    {
        HotkeyInfo hotkey = new HotkeyInfo();
        hotkey.modifiers = modifiers;
        hotkey.virtualKey = (uint)key;
        return hotkey;
    }

    private static IPixelTouch PixelTouchUnderCursor()
    {
        // The instance for the output under the cursor at the moment of the call.
        return PixelTouchSingleton.GetInstance(AttachedOutput.FromPoint(Cursor.Position));
    }

    [Fact]
    public void HotkeyIdActivatesTheZoomFactorItemThroughItsCycle()
    {
        Ui.OnUiThread(() =>
        {
            IHotkeysItem zoom = Item("PixelTouch", "ZoomFactor");
            IPixelTouch pixelTouch = PixelTouchUnderCursor();
            pixelTouch.Active = false;
            Hotkeys manager = StartManager();
            try
            {
                manager.SetItemHotkey(Hotkey(3, Keys.Z), zoom);
                // The cycle goes from inactive to active at Medium, then to High, then back to
                // inactive.
                manager.ProcessHotkey(zoom.GetHashCode());
                Assert.True(pixelTouch.Active);
                Assert.Equal(PixelTouchZoomFactor.Medium, pixelTouch.CurrentZoom);
                manager.ProcessHotkey(zoom.GetHashCode());
                Assert.Equal(PixelTouchZoomFactor.High, pixelTouch.CurrentZoom);
                manager.ProcessHotkey(zoom.GetHashCode());
                Assert.False(pixelTouch.Active);
            }
            finally
            {
                manager.DeleteAllHotkeys();
                StopManager(manager);
            }
        });
    }

    [Fact]
    public void PanningStyleItemCyclesOnlyWhileActive()
    {
        Ui.OnUiThread(() =>
        {
            IHotkeysItem panning = Item("PixelTouch", "PanningStyle");
            IPixelTouch pixelTouch = PixelTouchUnderCursor();
            // The panning style starts at Absolute while inactive, where activating changes
            // nothing. Once active, it steps through Normal and Smooth and back to Absolute.
            pixelTouch.PanningStyle = PixelTouchPanningStyle.Absolute;
            pixelTouch.Active = false;
            panning.Activate();
            Assert.Equal(PixelTouchPanningStyle.Absolute, pixelTouch.PanningStyle);
            pixelTouch.Active = true;
            panning.Activate();
            Assert.Equal(PixelTouchPanningStyle.Normal, pixelTouch.PanningStyle);
            panning.Activate();
            Assert.Equal(PixelTouchPanningStyle.Smooth, pixelTouch.PanningStyle);
            panning.Activate();
            Assert.Equal(PixelTouchPanningStyle.Absolute, pixelTouch.PanningStyle);
            // The pixel zoom is left inactive so later tests start from a known state.
            pixelTouch.Active = false;
        });
    }

    [Fact]
    public void SavedHotkeyIsRestoredAtStart()
    {
        Ui.OnUiThread(() =>
        {
            IHotkeysItem panning = Item("PixelTouch", "PanningStyle");
            MemoryStream stream = new MemoryStream();
            // The serialized HotkeyInfo is stored under the item's setting key before the manager
            // starts, so the restored value can only come from that setting.
            new BinaryFormatter().Serialize(stream, Hotkey(4, Keys.F7));
            UserSettings.GetSettingsEditor().SetSetting("HotkeyItem.PixelTouch.PixelTouch.PanningStyle", stream.ToArray());
            Hotkeys manager = StartManager();
            try
            {
                HotkeyInfo restored;
                Assert.True(manager.GetItemHotkey(panning, out restored));
                Assert.Equal(Hotkey(4, Keys.F7), restored);
            }
            finally
            {
                manager.DeleteAllHotkeys();
                StopManager(manager);
            }
        });
    }

    [Fact]
    public void AllZeroHotkeyClearsTheItemsHotkey()
    {
        Ui.OnUiThread(() =>
        {
            IHotkeysItem zoom = Item("PixelTouch", "ZoomFactor");
            Hotkeys manager = StartManager();
            try
            {
                manager.SetItemHotkey(Hotkey(3, Keys.Q), zoom);
                // A new HotkeyInfo has both fields at zero, which the test expects to clear the
                // hotkey rather than register one.
                manager.SetItemHotkey(new HotkeyInfo(), zoom);
                HotkeyInfo kept;
                Assert.False(manager.GetItemHotkey(zoom, out kept));
                // Clearing also removes the saved setting.
                Assert.Null(UserSettings.GetSettingsEditor().GetSetting("HotkeyItem.PixelTouch.PixelTouch.ZoomFactor"));
                // The combination is free again for any window.
                Assert.True(Win32System.RegisterHotKey(new IntPtr(-1), 1, 3, (uint)Keys.Q));
                Win32System.UnregisterHotKey(new IntPtr(-1), 1);
            }
            finally
            {
                // Settings are removed by prefix instead of calling DeleteAllHotkeys, since the
                // item holds no hotkey by this point.
                UserSettings.GetSettingsEditor().DeleteSettings("HotkeyItem.");
                StopManager(manager);
            }
        });
    }

    [Fact]
    public void ResumeRegistersTheOtherHotkeysWhenOneIsTaken()
    {
        Ui.OnUiThread(() =>
        {
            IHotkeysItem zoom = Item("PixelTouch", "ZoomFactor"), panning = Item("PixelTouch", "PanningStyle");
            Hotkeys manager = StartManager();
            try
            {
                manager.SetItemHotkey(Hotkey(3, Keys.R), zoom);
                manager.SetItemHotkey(Hotkey(3, Keys.T), panning);
                // Each in turn is taken by another window while they are suspended, so one of
                // the two is the first that Resume meets.
                foreach (Keys taken in new[] { Keys.R, Keys.T })
                {
                    Keys other = (taken == Keys.R) ? Keys.T : Keys.R;
                    // Suspend is expected to release the combinations so another registration can
                    // take one.
                    Assert.True(manager.Suspend());
                    Assert.True(Win32System.RegisterHotKey(new IntPtr(-1), 1, 3, (uint)taken));
                    // Resume reports failure because one combination is taken.
                    Assert.False(manager.Resume());
                    Win32System.UnregisterHotKey(new IntPtr(-1), 1);
                    // The other combination cannot be registered from outside, which shows that
                    // Resume still registered it despite the failure.
                    Assert.False(Win32System.RegisterHotKey(new IntPtr(-1), 2, 3, (uint)other));
                    manager.Suspend();
                    // With the combination free again, a fresh Suspend and Resume succeed.
                    Assert.True(manager.Resume());
                }
            }
            finally
            {
                manager.DeleteAllHotkeys();
                StopManager(manager);
            }
        });
    }

    [Fact]
    public void DeleteAllHotkeysKeepsEverythingWhenAnUnregisterFails()
    {
        Ui.OnUiThread(() =>
        {
            IHotkeysItem zoom = Item("PixelTouch", "ZoomFactor");
            Hotkeys manager = StartManager();
            try
            {
                manager.SetItemHotkey(Hotkey(3, Keys.W), zoom);
                // While suspended, the unregister is expected to fail, and DeleteAllHotkeys must
                // then keep both the item's hotkey and its setting.
                Assert.True(manager.Suspend());
                manager.DeleteAllHotkeys();
                HotkeyInfo kept;
                Assert.True(manager.GetItemHotkey(zoom, out kept));
                Assert.NotNull(UserSettings.GetSettingsEditor().GetSetting("HotkeyItem.PixelTouch.PixelTouch.ZoomFactor"));
                // After Resume the same call removes both of them.
                Assert.True(manager.Resume());
                manager.DeleteAllHotkeys();
                Assert.False(manager.GetItemHotkey(zoom, out kept));
                Assert.Null(UserSettings.GetSettingsEditor().GetSetting("HotkeyItem.PixelTouch.PixelTouch.ZoomFactor"));
            }
            finally
            {
                StopManager(manager);
            }
        });
    }
}
