// Stand-in for the driver's DVD-output feature: supported on every card, one state per card held
// in memory. The card refuses to toggle the stream while the DVD output is off. Not the real
// driver.
using System;
using System.Collections;
using Matrox.PowerDesk.Devices;

namespace Matrox.PowerDesk.Features
{
    public class AdapterSupport
    {
        public static bool IsSupported()
        {
            return PowerDeskCompatibleAdapter.All.Length > 0;
        }

        public static bool IsSupported(IPowerDeskCompatibleAdapter adapter)
        {
            return adapter != null;
        }

        /// <summary>
        /// Supported when each output is one of the card's.
        /// </summary>
        public static bool IsSupported(IPowerDeskCompatibleAdapter adapter, IAttachedOutput[] outputs)
        {
            return Zoom.IsSourceCombinationValid(adapter, outputs);
        }
    }

    public class ToggleDestinationAttributes
    {
        private bool mToggleStream = false;

        /// <summary>
        /// Asks the next apply to toggle the stream.
        /// </summary>
        public bool ToggleStream { get { return mToggleStream; } set { mToggleStream = value; } }
    }

    public class ToggleTarget
    {
        private bool mActive = false;
        private bool mStreamToggled = false;
        private ToggleDestinationAttributes mDestinationAttributes = new ToggleDestinationAttributes();

        public bool Active { get { return mActive; } set { mActive = value; } }
        public bool StreamToggled { get { return mStreamToggled; } }
        public ToggleDestinationAttributes DestinationAttributes { get { return mDestinationAttributes; } }

        /// <summary>
        /// Carries out a requested stream toggle; false when the card refuses it.
        /// </summary>
        internal bool Apply()
        {
            if (!mDestinationAttributes.ToggleStream)
                return true;
            mDestinationAttributes.ToggleStream = false;
            if (!mActive)
                return false;
            mStreamToggled = !mStreamToggled;
            return true;
        }

        public override string ToString()
        {
            return "DVD output: Active=" + mActive + ", StreamToggled=" + mStreamToggled;
        }
    }

    public class ToggleTargetFactory
    {
        private static Hashtable mStates = new Hashtable();

        /// <summary>
        /// The one DVD-output state of the card.
        /// </summary>
        public static ToggleTarget GetDVDMaxState(IPowerDeskCompatibleAdapter adapter)
        {
            lock (mStates)
            {
                if (!mStates.ContainsKey(adapter))
                    mStates[adapter] = new ToggleTarget();
                return (ToggleTarget)mStates[adapter];
            }
        }
    }

    public class ToggleFailedException : Exception
    {
    }
}
