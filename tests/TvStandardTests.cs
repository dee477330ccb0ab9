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
            IAttachedOutput tv = PowerDeskCompatibleAdapter.All[0].AttachedOutputs.Single(o => o.PowerDeskCompatibleMonitor.Type == MonitorType.TV);
            return OutputSettingsFactory.Create(tv);
        }
    }

    private static void ParseCommandLine(params string[] args)
    {
        Type[] types = PluginFinder.GetTypesByInterface(PowerDeskPlugins.Plugins, typeof(ICommandLineHandler));
        PluginInstances.GetPlugins(types).Cast<ICommandLineHandler>().Single(h => h.GetType().Name == "TvStandardCommandLine").ParseCommandLine(args);
    }

    [Fact]
    public void ProgramStartedWithTheSwitchSetsTheTvStandard()
    {
        string log = Path.Combine(CoreTests.Bin, "PDeskNet.Log");
        File.Delete(log);
        System.Diagnostics.Process program = CoreTests.StartProgram("/TVStandard(secam)");
        Thread.Sleep(5000);
        program.Kill();
        Assert.Contains("applied TV output settings: TVStandard=SECAM", File.ReadAllText(log));
    }

    [Fact]
    public void SwitchIgnoresCaseSkipsUnknownAndEmptyNamesAndTakesEachInTurn()
    {
        TvSettings.TVStandard = TVStandard.NTSC;
        ParseCommandLine("/TVStandard(bogus)", "/TVStandard()");
        Assert.Equal(TVStandard.NTSC, TvSettings.TVStandard);
        ParseCommandLine("/tvstandard(Pal_M)");
        Assert.Equal(TVStandard.PAL_M, TvSettings.TVStandard);
        ParseCommandLine("/TVStandard(SECAM)", "/TVStandard(ntsc_j)");
        Assert.Equal(TVStandard.NTSC_J, TvSettings.TVStandard);
    }
}
