/*
 * Checks the zoom command-line switches and the Zoom hotkeys against the zoom object of the first
 * adapter. Switches are either parsed through the core tests' helper or given to a started
 * program. Hotkey items are activated as the user would activate them, on the program's UI thread.
 * Most tests first set the zoom state they later check, so their assertions do not depend on other
 * tests.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Matrox.PowerDesk;
using Matrox.PowerDesk.Devices;
using Matrox.PowerDesk.Features;
using Matrox.PowerDesk.Plugins;
using Xunit;

public class ZoomTests
{
    static ZoomTests() { Ui.Init(); }

    internal static IZoomDualHead Zoomer
    {
        get { return ZoomDualHeadSingleton.GetInstance(PowerDeskCompatibleAdapter.All[0]); }
    }

    private static void ParseCommandLine(params string[] args)
    {
        CoreTests.ParseCommandLine("ZoomCommandHandler", args);
    }

    [Fact]
    public void ProgramStartedWithZoomSwitchesAppliesThem()
    {
        string text = CoreTests.RunProgram("/EnableZoom(10,20,640,480) /ZoomPanningStyle(Manual)");
        Assert.Contains("applied zoom: Active=True, SourceRect={X=10,Y=20,Width=640,Height=480}", text);
        Assert.Contains("PanningStyle=Manual", text);
    }

    [Fact]
    public void SwitchesIgnoreCaseAndUnknownOrMalformedOnesChangeNothing()
    {
        Zoomer.Active = false;
        Zoomer.DestinationAttributes.FilteringType = ZoomFilteringType.AnyBilinearHalt;
        Zoomer.SourceAttributes.PanningStyle = ZoomPanningStyle.Instant;
        // Each argument is malformed or unknown: empty coordinates, and filtering and panning
        // names that match no value. None of them may change the values set just above.
        ParseCommandLine("/EnableZoom(,,,)", "/ZoomFiltering(Exact)", "/ZoomPanningStyle(Sideways)");
        Assert.False(Zoomer.Active);
        Assert.Equal(ZoomFilteringType.AnyBilinearHalt, Zoomer.DestinationAttributes.FilteringType);
        Assert.Equal(ZoomPanningStyle.Instant, Zoomer.SourceAttributes.PanningStyle);
        // Names match whatever the case of the switch and of its value.
        ParseCommandLine("/zoomfiltering(ExactBilinearHalt)", "/ZOOMPANNINGSTYLE(Auto)");
        Assert.Equal(ZoomFilteringType.ExactBilinearHalt, Zoomer.DestinationAttributes.FilteringType);
        Assert.Equal(ZoomPanningStyle.Auto, Zoomer.SourceAttributes.PanningStyle);
    }

    [Fact]
    public void FirstMatchingSwitchPatternWins()
    {
        ParseCommandLine("/EnableZoom(0,0,320,240)");
        Assert.True(Zoomer.Active);
        Zoomer.DestinationAttributes.FilteringType = ZoomFilteringType.AnyBilinearHalt;
        // One argument matches both the filtering and the disable pattern; only the first match is
        // applied, which here turns the zoom off and leaves filtering unchanged.
        ParseCommandLine("/ZoomFiltering(ExactBilinearHalt)/DisableZoom");
        Assert.False(Zoomer.Active);
        Assert.Equal(ZoomFilteringType.AnyBilinearHalt, Zoomer.DestinationAttributes.FilteringType);
    }

    [Fact]
    public void EnableHotkeyZoomsOnTheSelectedFourThirdsArea()
    {
        Zoomer.Active = false;
        Thread activation = Ui.RunOnUiThread(HotkeysTests.Item("Zoom", "Enable").Activate);
        FormDesktopAreaSelection selection = Ui.WaitForForm<FormDesktopAreaSelection>(f => true);
        // The drag spans 320 by 300 pixels, but the expected source is 320 by 240. The height
        // follows the width at four to three (320 × 3 / 4 = 240), starting from the drag's first
        // corner.
        Ui.Drag(selection, new Point(100, 100), new Point(420, 400));
        // The activation thread must end within ten seconds of the drag.
        Assert.True(activation.Join(10000));
        Assert.True(Zoomer.Active);
        Assert.Equal(new Rectangle(100, 100, 320, 240), Zoomer.SourceAttributes.SourceRect);
    }

    [Fact]
    public void DisableFilteringAndPanningHotkeysChangeTheZoom()
    {
        Ui.OnUiThread(() =>
        {
            Zoomer.Active = true;
            HotkeysTests.Item("Zoom", "Disable").Activate();
            Assert.False(Zoomer.Active);

            Zoomer.DestinationAttributes.FilteringType = ZoomFilteringType.AnyBilinearHalt;
            HotkeysTests.Item("Zoom", "Filtering").Activate();
            Assert.Equal(ZoomFilteringType.ExactBilinearHalt, Zoomer.DestinationAttributes.FilteringType);
            // A second press toggles filtering back.
            HotkeysTests.Item("Zoom", "Filtering").Activate();
            Assert.Equal(ZoomFilteringType.AnyBilinearHalt, Zoomer.DestinationAttributes.FilteringType);

            Zoomer.SourceAttributes.PanningStyle = ZoomPanningStyle.Instant;
            // Three presses cycle the panning style from Instant through Auto and Manual back to
            // Instant.
            foreach (ZoomPanningStyle expected in new[] { ZoomPanningStyle.Auto, ZoomPanningStyle.Manual, ZoomPanningStyle.Instant })
            {
                HotkeysTests.Item("Zoom", "Panning").Activate();
                Assert.Equal(expected, Zoomer.SourceAttributes.PanningStyle);
            }
        });
    }
}
