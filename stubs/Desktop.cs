// Stand-in for the driver's desktop feature: a desktop is off top while the zoom of its card is
// active on its output, and back on top when the zoom ends; each change raises DesktopChanged
// from another thread, not inside the call that applied it. Not the real driver.
using System;
using System.Collections;
using System.Threading;
using Matrox.PowerDesk.Configuration;
using Matrox.PowerDesk.Devices;

namespace Matrox.PowerDesk.Configuration
{
    public class FeatureChanges : EventArgs
    {
    }

    public delegate void FeatureChangeHandler(object sender, FeatureChanges changes);
}

namespace Matrox.PowerDesk.Features
{
    public interface IDesktop
    {
        bool OnTop { get; set; }
        event FeatureChangeHandler DesktopChanged;
    }

    public class DesktopSingleton : IDesktop
    {
        private static Hashtable mDesktops = new Hashtable();
        private static object mNotifications = new object();
        private IPowerDeskCompatibleAdapter mAdapter;
        private IAttachedOutput mOutput;
        private bool mWasOnTop;

        public event FeatureChangeHandler DesktopChanged;

        private DesktopSingleton(IPowerDeskCompatibleAdapter adapter, IAttachedOutput output)
        {
            mAdapter = adapter;
            mOutput = output;
            mWasOnTop = OnTop;
        }

        /// <summary>
        /// The one desktop of the output.
        /// </summary>
        public static IDesktop GetInstance(IPowerDeskCompatibleAdapter adapter, IAttachedOutput output)
        {
            lock (mDesktops)
            {
                if (!mDesktops.ContainsKey(output))
                    mDesktops[output] = new DesktopSingleton(adapter, output);
                return (IDesktop)mDesktops[output];
            }
        }

        private IZoomDualHead Zoom
        {
            get { return ZoomDualHeadSingleton.GetInstance(mAdapter); }
        }

        /// <summary>
        /// Off top while the card's zoom is active on this output; setting it on top ends the
        /// zoom.
        /// </summary>
        public bool OnTop
        {
            get { return !(Zoom.Active && AttachedOutput.FromPoint(Zoom.SourceAttributes.SourceRect.Location) == mOutput); }
            set
            {
                if (value && !OnTop)
                {
                    Zoom.Active = false;
                    Applier.Apply(Zoom);
                }
            }
        }

        /// <summary>
        /// Raises DesktopChanged on every desktop whose place changed since the last time. As a
        /// driver's notification, it arrives on a thread of its own, not inside the call that
        /// applied the change; notifications are raised one at a time.
        /// </summary>
        internal static void RaiseChanges()
        {
            ArrayList changed = new ArrayList();
            lock (mDesktops)
            {
                foreach (DesktopSingleton desktop in mDesktops.Values)
                {
                    if (desktop.mWasOnTop != desktop.OnTop)
                    {
                        desktop.mWasOnTop = !desktop.mWasOnTop;
                        changed.Add(desktop);
                    }
                }
            }
            if (changed.Count > 0)
                ThreadPool.QueueUserWorkItem(RaiseChanged, changed);
        }

        private static void RaiseChanged(object changed)
        {
            lock (mNotifications)
            {
                foreach (DesktopSingleton desktop in (ArrayList)changed)
                {
                    FeatureChangeHandler handler = desktop.DesktopChanged;
                    if (handler != null)
                        handler(desktop, new FeatureChanges());
                }
            }
        }
    }
}
