// Stand-in for the driver's output settings: a TV output supports every broadcast standard;
// settings are held in memory per output. Not the real driver.
using System;
using System.Collections;

namespace Matrox.PowerDesk.Devices
{
    public enum TVStandard
    {
        NTSC,
        NTSC_J,
        PAL,
        PAL_M,
        PAL_N,
        SECAM
    }

    public enum OutputSettingsId
    {
        TvStandard
    }

    public class OutputSettings
    {
        private IAttachedOutput mOutput;
        private TVStandard mTVStandard = TVStandard.NTSC;

        internal OutputSettings(IAttachedOutput output)
        {
            mOutput = output;
        }

        /// <summary>
        /// Only a TV output has a TV standard to adjust.
        /// </summary>
        public bool IsAdjustable(OutputSettingsId id)
        {
            return mOutput.PowerDeskCompatibleMonitor.Type == MonitorType.TV;
        }

        public TVStandard[] SupportedTVStandards
        {
            get { return IsAdjustable(OutputSettingsId.TvStandard) ? (TVStandard[])Enum.GetValues(typeof(TVStandard)) : new TVStandard[0]; }
        }

        public TVStandard TVStandard { get { return mTVStandard; } set { mTVStandard = value; } }

        public override string ToString()
        {
            return mOutput.PowerDeskCompatibleMonitor.Type + " output settings: TVStandard=" + mTVStandard;
        }
    }

    public class OutputSettingsFactory
    {
        private static Hashtable mSettings = new Hashtable();

        /// <summary>
        /// The settings of the output.
        /// </summary>
        public static OutputSettings Create(IAttachedOutput output)
        {
            lock (mSettings)
            {
                if (!mSettings.ContainsKey(output))
                    mSettings[output] = new OutputSettings(output);
                return (OutputSettings)mSettings[output];
            }
        }
    }
}
