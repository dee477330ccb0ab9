// Stand-in for the graphics card driver's device layer: one card of the supported family, one
// display, one attached output per System.Windows.Forms.Screen and a TV output that clones the
// primary screen. Not the real driver.
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Matrox.PowerDesk.Devices
{
    public enum AdapterFamily
    {
        Other,
        PowerDesk
    }

    public interface IPowerDeskCompatibleAdapter
    {
        IAttachedOutput[] AttachedOutputs { get; }
        IPowerDeskCompatibleDisplay[] PowerDeskCompatibleDisplays { get; }
        IPowerDeskCompatibleDisplay SafeDisplay { get; }
    }

    public interface IPowerDeskCompatibleDisplay
    {
        string Name { get; }
        IAttachedOutput[] AttachedOutputs { get; }
        IPowerDeskCompatibleAdapter PowerDeskCompatibleAdapter { get; }
    }

    public interface IAttachedOutput
    {
        Rectangle Area { get; }
        Rectangle WorkArea { get; }
        IPowerDeskCompatibleAdapter PowerDeskCompatibleAdapter { get; }
        PowerDeskCompatibleMonitor PowerDeskCompatibleMonitor { get; }
    }

    public enum MonitorType
    {
        Monitor,
        TV
    }

    public class PowerDeskCompatibleMonitor
    {
        private MonitorType mType;

        internal PowerDeskCompatibleMonitor(MonitorType type)
        {
            mType = type;
        }

        public MonitorType Type { get { return mType; } }
    }

    public class PowerDeskCompatibleAdapter : IPowerDeskCompatibleAdapter
    {
        private static PowerDeskCompatibleAdapter[] mAll = null;
        internal IAttachedOutput[] mOutputs;
        internal IPowerDeskCompatibleDisplay[] mDisplays;

        /// <summary>
        /// The one stand-in card.
        /// </summary>
        public static IPowerDeskCompatibleAdapter[] All
        {
            get
            {
                lock (typeof(PowerDeskCompatibleAdapter))
                {
                    if (mAll == null)
                    {
                        PowerDeskCompatibleAdapter adapter = new PowerDeskCompatibleAdapter();
                        PowerDeskCompatibleDisplay display = new PowerDeskCompatibleDisplay(adapter, "\\\\.\\DISPLAY1");
                        ArrayList outputs = new ArrayList();
                        foreach (Screen screen in Screen.AllScreens)
                            outputs.Add(new AttachedOutput(adapter, screen.Bounds, screen.WorkingArea, MonitorType.Monitor));
                        // A TV output that clones the primary screen.
                        outputs.Add(new AttachedOutput(adapter, Screen.PrimaryScreen.Bounds, Screen.PrimaryScreen.WorkingArea, MonitorType.TV));
                        adapter.mOutputs = (IAttachedOutput[])outputs.ToArray(typeof(IAttachedOutput));
                        display.mOutputs = adapter.mOutputs;
                        adapter.mDisplays = new IPowerDeskCompatibleDisplay[] { display };
                        mAll = new PowerDeskCompatibleAdapter[] { adapter };
                    }
                    return (IPowerDeskCompatibleAdapter[])mAll.Clone();
                }
            }
        }

        public IAttachedOutput[] AttachedOutputs { get { return (IAttachedOutput[])mOutputs.Clone(); } }
        public IPowerDeskCompatibleDisplay[] PowerDeskCompatibleDisplays { get { return (IPowerDeskCompatibleDisplay[])mDisplays.Clone(); } }

        /// <summary>
        /// The display that always exists: the card's first.
        /// </summary>
        public IPowerDeskCompatibleDisplay SafeDisplay { get { return mDisplays[0]; } }
    }

    public class PowerDeskCompatibleDisplay : IPowerDeskCompatibleDisplay
    {
        private IPowerDeskCompatibleAdapter mAdapter;
        private string mName;
        internal IAttachedOutput[] mOutputs;

        internal PowerDeskCompatibleDisplay(IPowerDeskCompatibleAdapter adapter, string name)
        {
            mAdapter = adapter;
            mName = name;
        }

        public static IPowerDeskCompatibleDisplay[] All
        {
            get
            {
                ArrayList displays = new ArrayList();
                foreach (IPowerDeskCompatibleAdapter adapter in Devices.PowerDeskCompatibleAdapter.All)
                    displays.AddRange(adapter.PowerDeskCompatibleDisplays);
                return (IPowerDeskCompatibleDisplay[])displays.ToArray(typeof(IPowerDeskCompatibleDisplay));
            }
        }

        public string Name { get { return mName; } }
        public IAttachedOutput[] AttachedOutputs { get { return (IAttachedOutput[])mOutputs.Clone(); } }
        public IPowerDeskCompatibleAdapter PowerDeskCompatibleAdapter { get { return mAdapter; } }
    }

    public class AttachedOutput : IAttachedOutput
    {
        private IPowerDeskCompatibleAdapter mAdapter;
        private Rectangle mArea;
        private Rectangle mWorkArea;
        private PowerDeskCompatibleMonitor mMonitor;

        internal AttachedOutput(IPowerDeskCompatibleAdapter adapter, Rectangle area, Rectangle workArea, MonitorType monitor)
        {
            mAdapter = adapter;
            mArea = area;
            mWorkArea = workArea;
            mMonitor = new PowerDeskCompatibleMonitor(monitor);
        }

        /// <summary>
        /// The output that shows the point, else the one nearest to it.
        /// </summary>
        public static IAttachedOutput FromPoint(Point point)
        {
            Rectangle screen = Screen.FromPoint(point).Bounds;
            IAttachedOutput nearest = null;
            foreach (IPowerDeskCompatibleAdapter adapter in Devices.PowerDeskCompatibleAdapter.All)
            {
                foreach (IAttachedOutput output in adapter.AttachedOutputs)
                {
                    if (output.Area.Contains(point))
                        return output;
                    if (output.Area == screen)
                        nearest = output;
                }
            }
            return nearest;
        }

        public Rectangle Area { get { return mArea; } }
        public Rectangle WorkArea { get { return mWorkArea; } }
        public IPowerDeskCompatibleAdapter PowerDeskCompatibleAdapter { get { return mAdapter; } }
        public PowerDeskCompatibleMonitor PowerDeskCompatibleMonitor { get { return mMonitor; } }
    }
}

namespace Matrox.PowerDesk
{
    using Matrox.PowerDesk.Devices;

    /// <summary>
    /// Stand-in for the driver's list of cards: the one card of the supported family.
    /// </summary>
    public class OutputAdapter
    {
        public static OutputAdapter[] Adapters
        {
            get { return new OutputAdapter[] { new OutputAdapter() }; }
        }

        public AdapterFamily AdapterFamily
        {
            get { return AdapterFamily.PowerDesk; }
        }
    }

    /// <summary>
    /// Stand-ins for the driver's hint services, which have nothing to start without a driver.
    /// </summary>
    public class AdapterHint
    {
        public static void Startup() { Trace.WriteLine("Stand-in driver: adapter hints started"); }
    }

    public class DisplayHint
    {
        public static void Startup() { Trace.WriteLine("Stand-in driver: display hints started"); }
    }

    public class LayoutHint
    {
        public static void Startup() { Trace.WriteLine("Stand-in driver: layout hints started"); }
    }
}
