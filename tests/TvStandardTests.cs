/*
 * Checks that the /TVStandard command-line switch sets the TV standard of the first adapter's TV
 * output, both in a started program and when parsed directly.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Matrox.PowerDesk;
using Matrox.PowerDesk.Devices;
using Matrox.PowerDesk.Plugins;
using Xunit;

public class TvStandardTests
{
    private static OutputSettings TvSettings
    {
        get
        {
            // Single throws unless the first adapter has exactly one TV output.
            IAttachedOutput tv = PowerDeskCompatibleAdapter.All[0].AttachedOutputs.Single(o => o.PowerDeskCompatibleMonitor.Type == MonitorType.TV);
            return OutputSettingsFactory.Create(tv);
        }
    }

    private static void ParseCommandLine(params string[] args)
    {
        CoreTests.ParseCommandLine("TvStandardCommandLine", args);
    }

    [Fact]
    public void ProgramStartedWithTheSwitchSetsTheTvStandard()
    {
        Assert.Contains("applied TV output settings: TVStandard=SECAM", CoreTests.RunProgram("/TVStandard(secam)"));
    }

    [Fact]
    public void SwitchIgnoresCaseSkipsUnknownAndEmptyNamesAndTakesEachInTurn()
    {
        TvSettings.TVStandard = TVStandard.NTSC;
        // Neither an unknown nor an empty name may change the NTSC standard set just above.
        ParseCommandLine("/TVStandard(bogus)", "/TVStandard()");
        Assert.Equal(TVStandard.NTSC, TvSettings.TVStandard);
        ParseCommandLine("/tvstandard(Pal_M)");
        Assert.Equal(TVStandard.PAL_M, TvSettings.TVStandard);
        // With two switches in one call, the later one is applied, leaving NTSC_J.
        ParseCommandLine("/TVStandard(SECAM)", "/TVStandard(ntsc_j)");
        Assert.Equal(TVStandard.NTSC_J, TvSettings.TVStandard);
    }
}
