/*
 * Checks the quick bar shown by the launcher plug-in when zoom is turned on through the zoom
 * command-line handler. It also checks how the bar snaps to a corner of the work area and two
 * distance helpers. The launcher test has three phases. With the show setting false, no bar
 * appears. With the setting deleted, a bar appears at the top-left of the work area, and its link
 * turns zoom off and makes the bar close. After the launcher stops, no bar appears.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Matrox.PowerDesk;
using Matrox.PowerDesk.Desktop.UI;
using Matrox.PowerDesk.Devices;
using Matrox.PowerDesk.Plugins;
using Matrox.PowerDesk.QuickBar;
using Matrox.PowerDesk.Settings;
using Xunit;

public class QuickBarTests
{
    static QuickBarTests() { Ui.Init(); }

    [Fact]
    public void LauncherShowsABarInACornerWhileADesktopIsNotOnTopAndItsButtonBringsItBack()
    {
        Type[] types = PluginFinder.GetTypesByInterface(PowerDeskPlugins.Plugins, typeof(IStartable));
        IStartable launcher = PluginInstances.GetPlugins(types).Cast<IStartable>().Single(p => p.GetType().Name == "QuickBarLauncher");
        launcher.Initialize();
        launcher.Start();
        try
        {
            UserSettings.GetSettingsEditor().SetSetting("Matrox.QuickBar.Show", false);
            CoreTests.ParseCommandLine("ZoomCommandHandler", "/EnableZoom(100,100,640,480)");
            // Half a second lets the launcher react before checking that no bar opened.
            Thread.Sleep(500);
            Assert.Empty(Application.OpenForms.OfType<FormQuickBar>());
            CoreTests.ParseCommandLine("ZoomCommandHandler", "/DisableZoom");

            UserSettings.GetSettingsEditor().DeleteSetting("Matrox.QuickBar.Show");
            CoreTests.ParseCommandLine("ZoomCommandHandler", "/EnableZoom(100,100,640,480)");
            FormQuickBar bar = Ui.WaitForForm<FormQuickBar>(f => true);
            // The bar is expected at the top-left corner of the primary working area.
            Assert.Equal(Screen.PrimaryScreen.WorkingArea.Location, bar.Location);

            LinkLabel link = bar.Controls[0].Controls.OfType<LinkLabel>().Single();
            Ui.Click(link, new Point(5, link.Height - 5));
            Assert.False(ZoomTests.Zoomer.Active);
            // Polls up to 100 × 50 ms, five seconds in all, for the bar to close after zoom is
            // turned off.
            for (int i = 0; i < 100 && !bar.IsDisposed; i++)
                Thread.Sleep(50);
            Assert.True(bar.IsDisposed);
        }
        finally
        {
            launcher.Stop();
        }

        // A stopped launcher shows no bar.
        CoreTests.ParseCommandLine("ZoomCommandHandler", "/EnableZoom(100,100,640,480)");
        Thread.Sleep(500);
        // The result is recorded before zoom is disabled, so the cleanup runs even when the
        // assertion then fails.
        bool shown = Application.OpenForms.OfType<FormQuickBar>().Any();
        CoreTests.ParseCommandLine("ZoomCommandHandler", "/DisableZoom");
        Assert.False(shown);
    }

    [Fact]
    public void BarSnapsToTheNearestCornerOfADesktopOnTop()
    {
        Ui.OnUiThread(() =>
        {
            ZoomTests.Zoomer.Active = false;
            Rectangle workArea = Screen.PrimaryScreen.WorkingArea;
            using (FormQuickBar bar = new FormQuickBar(PowerDeskCompatibleDisplay.All[0]))
            {
                bar.Show();
                // The bar sits 20 px from the right and 30 px from the bottom, so the bottom-right
                // corner is nearest. UpdatePosition is not public and is called directly; it
                // should move the bar flush into that corner.
                bar.Location = new Point(workArea.Right - bar.Width - 20, workArea.Bottom - bar.Height - 30);
                Private.Call(bar, "UpdatePosition");
                Assert.Equal(new Point(workArea.Right - bar.Width, workArea.Bottom - bar.Height), bar.Location);
                // Now 30 px below the top and 20 px from the right, so the top-right corner is
                // nearest.
                bar.Location = new Point(workArea.Right - bar.Width - 20, workArea.Top + 30);
                Private.Call(bar, "UpdatePosition");
                Assert.Equal(new Point(workArea.Right - bar.Width, workArea.Top), bar.Location);
            }
        });
    }

    [Fact]
    public void RectangleDistanceIsTheGapBetweenThemAndZeroWhenTheyMeet()
    {
        // Overlapping rectangles and rectangles that share an edge both count as distance 0.
        Assert.Equal(0, DistanceAlgos.RectToRectDistance(new Rectangle(0, 0, 10, 10), new Rectangle(5, 5, 10, 10)));
        Assert.Equal(0, DistanceAlgos.RectToRectDistance(new Rectangle(0, 0, 10, 10), new Rectangle(10, 0, 10, 10)));
        // The gaps are 13 − 10 = 3 across and 14 − 10 = 4 down, giving √(9 + 16) = 5.
        Assert.Equal(5, DistanceAlgos.RectToRectDistance(new Rectangle(0, 0, 10, 10), new Rectangle(13, 14, 10, 10)));
    }

    [Fact]
    public void PointDistanceIsZeroInsideAndTheShortestWayOutside()
    {
        Assert.Equal(0, DistanceAlgos.RectToPointDistance(new Rectangle(0, 0, 10, 10), new Point(3, 7)));
        // From (−3, −4) to the corner (0, 0) the distance is 5; from (5, 12) straight up to the
        // bottom edge at y 10 it is 2.
        Assert.Equal(5, DistanceAlgos.RectToPointDistance(new Rectangle(0, 0, 10, 10), new Point(-3, -4)));
        Assert.Equal(2, DistanceAlgos.RectToPointDistance(new Rectangle(0, 0, 10, 10), new Point(5, 12)));
    }
}
