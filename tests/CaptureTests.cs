/*
 * Checks the screen capture items end to end on a live desktop. Each test starts an item on a
 * thread of its own and waits for the area selection form. It then either drags a square over a
 * lime form or cancels with Escape. CaptureToFile first writes the save folder and an optional
 * filter index into user settings, then answers the save dialog and requires the activation thread
 * to end within ten seconds, so the saved picture and the settings left behind can be checked. The
 * clipboard test reads the X clipboard through xclip.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Matrox.PowerDesk;
using Matrox.PowerDesk.Hotkeys;
using Matrox.PowerDesk.Settings;
using Xunit;

public class CaptureTests
{
    static CaptureTests() { Ui.Init(); }

    /// <summary>
    /// The lime rectangle spans x 100 to 300 and y 100 to 250, and the selected square must lie
    /// within it.
    /// </summary>
    private static readonly Rectangle LimeArea = new Rectangle(100, 100, 200, 150);

    /// <summary>
    /// Runs the item on a thread of its own and selects 100 x 100 pixels inside the lime form.
    /// </summary>
    private static Thread ActivateAndSelect(ThreadStart activate)
    {
        Thread activation = Ui.RunOnUiThread(activate);
        FormDesktopAreaSelection selection = Ui.WaitForForm<FormDesktopAreaSelection>(f => true);
        // 210 − 110 = 100 on each side; the square from 110 to 210 falls inside the lime area on
        // both axes, so every captured pixel should be lime.
        Ui.Drag(selection, new Point(110, 110), new Point(210, 210));
        return activation;
    }

    private static string CaptureToFile(ThreadStart activate, object filterIndex, string extension)
    {
        // A new empty folder: Mono's file dialog can hang making thumbnails of pictures.
        string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        string path = Path.Combine(folder, "capture" + extension);
        ISettingsEditor settings = UserSettings.GetSettingsEditor();
        settings.SetSetting("ScreenCapture.InitialDirectory", folder);
        // The stored index is removed first, so a null filterIndex leaves the dialog at its
        // default and a value from an earlier test cannot carry over.
        settings.DeleteSetting("ScreenCapture.SaveDialog.FilterIndex");
        if (filterIndex != null)
            settings.SetSetting("ScreenCapture.SaveDialog.FilterIndex", filterIndex);
        Form lime = Ui.ShowColoredForm(LimeArea, Color.Lime);
        try
        {
            Thread activation = ActivateAndSelect(activate);
            // The join only comes after the dialog has been answered, since the item's thread is
            // still inside the save at this point.
            SaveDialog.SaveAs(path);
            Assert.True(activation.Join(10000));
        }
        finally
        {
            // The form is closed through Invoke so this happens on the thread that owns it, even
            // when an assertion above has failed.
            lime.Invoke(new MethodInvoker(lime.Close));
        }
        return path;
    }

    [Fact]
    public void ToFileHotkeySavesThePictureOfTheSelectedArea()
    {
        IHotkeysItem toFile = HotkeysTests.Item("ScreepCapture", "ToFile");
        Hotkeys manager = HotkeysTests.StartManager();
        try
        {
            HotkeyInfo hotkey = new HotkeyInfo();
            hotkey.modifiers = 3;
            hotkey.virtualKey = (uint)Keys.F;
            manager.SetItemHotkey(hotkey, toFile);
            // ProcessHotkey is called with the item's hash code as the id; with a null filter
            // index and a .bmp path, the dialog's default format is expected.
            string path = CaptureToFile(() => manager.ProcessHotkey(toFile.GetHashCode()), null, ".bmp");
            using (Bitmap picture = new Bitmap(path))
            {
                Assert.Equal(new Size(100, 100), picture.Size);
                // Pixel (50, 50) is the middle of the square, screen point (160, 160), well inside
                // the lime form.
                Assert.Equal(Color.Lime.ToArgb(), picture.GetPixel(50, 50).ToArgb());
            }
            // After saving, the dialog is expected to have stored filter index 1 and the chosen
            // folder for the next capture.
            Assert.Equal(1, UserSettings.GetSettingsEditor().GetSetting("ScreenCapture.SaveDialog.FilterIndex"));
            Assert.Equal(Path.GetDirectoryName(path), UserSettings.GetSettingsEditor().GetSetting("ScreenCapture.InitialDirectory"));
        }
        finally
        {
            manager.DeleteAllHotkeys();
            HotkeysTests.StopManager(manager);
        }
    }

    [Fact]
    public void SavedFilterIndexChoosesTheFormat()
    {
        // A stored filter index of 5 is expected to produce PNG output, which is checked from the
        // file's first bytes rather than from its name.
        string path = CaptureToFile(HotkeysTests.Item("ScreepCapture", "ToFile").Activate, 5, ".png");
        byte[] header = new byte[4];
        using (FileStream file = File.OpenRead(path))
            file.Read(header, 0, 4);
        // These four bytes open the PNG file signature.
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, header);
    }

    /// <summary>
    /// The targets of the X clipboard, read by xclip (Mono reads back only what its own thread
    /// put there).
    /// </summary>
    private static string ClipboardTargets()
    {
        // The timeout command stops xclip after ten seconds, so a clipboard owner that never
        // answers cannot hang the test.
        ProcessStartInfo info = new ProcessStartInfo("timeout", "10 xclip -selection clipboard -o -t TARGETS");
        info.UseShellExecute = false;
        info.RedirectStandardOutput = true;
        Process xclip = Process.Start(info);
        // Output is read to the end before waiting, so a full pipe cannot block xclip while the
        // test waits for it to exit.
        string output = xclip.StandardOutput.ReadToEnd();
        xclip.WaitForExit();
        return output;
    }

    [Fact, Trait("Process", "Own")]
    public void ToClipboardPutsThePictureOnTheClipboard()
    {
        IHotkeysItem toClip = HotkeysTests.Item("ScreepCapture", "ToClip");
        // Plain text goes on the clipboard first and is kept after the call, as the true argument
        // asks, so a BITMAP target can only come from the capture.
        STA.Invoke(new ThreadStart(() => Clipboard.SetDataObject("text", true)));
        Assert.DoesNotContain("BITMAP", ClipboardTargets());
        Thread activation = ActivateAndSelect(toClip.Activate);
        Assert.True(activation.Join(10000));
        Assert.Contains("BITMAP", ClipboardTargets());
    }

    [Fact]
    public void CancelledSelectionDoesNothing()
    {
        Thread activation = Ui.RunOnUiThread(HotkeysTests.Item("ScreepCapture", "ToFile").Activate);
        FormDesktopAreaSelection selection = Ui.WaitForForm<FormDesktopAreaSelection>(f => true);
        // OnKeyDown is not public, so Escape is delivered by calling it directly, on the form's
        // own thread through Invoke.
        selection.Invoke(new MethodInvoker(() => Private.Call(selection, "OnKeyDown", new KeyEventArgs(Keys.Escape))));
        Assert.True(activation.Join(10000));
        // A cancelled selection is expected to leave no area and no image behind.
        Assert.Equal(Rectangle.Empty, selection.SelectedArea);
        Assert.Null(selection.SelectedImage);
    }
}
