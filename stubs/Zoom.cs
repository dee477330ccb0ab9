// Stand-in for the driver's zoom (dual-head zoom) feature: supported and adjustable on every
// card, one zoom state per card held in memory. Not the real driver.
using System;
using System.Collections;
using System.Drawing;
using Matrox.PowerDesk.Devices;

namespace Matrox.PowerDesk.Features
{
    public enum ZoomSourceAttribute
    {
        Rectangle,
        PanningStyle
    }

    public enum ZoomDestinationAttribute
    {
        FilteringType
    }

    public enum ZoomFilteringType
    {
        AnyBilinearHalt,
        ExactBilinearHalt
    }

    public enum ZoomPanningStyle
    {
        Instant,
        Auto,
        Manual
    }

    public class Zoom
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
        /// Valid when there are sources and each is an output of the card.
        /// </summary>
        public static bool IsSourceCombinationValid(IPowerDeskCompatibleAdapter adapter, IAttachedOutput[] sources)
        {
            if (adapter == null || sources == null || sources.Length == 0)
                return false;
            foreach (IAttachedOutput source in sources)
            {
                if (source == null || source.PowerDeskCompatibleAdapter != adapter)
                    return false;
            }
            return true;
        }
    }

    public interface IZoomSourceAttributes
    {
        bool IsAdjustable(ZoomSourceAttribute attribute);
        Rectangle SourceRect { get; set; }
        ZoomPanningStyle PanningStyle { get; set; }
    }

    public interface IZoomDestinationAttributes
    {
        bool IsAdjustable(ZoomDestinationAttribute attribute);
        ZoomFilteringType FilteringType { get; set; }
    }

    public interface IZoomDualHead
    {
        bool Active { get; set; }
        IZoomSourceAttributes SourceAttributes { get; }
        IZoomDestinationAttributes DestinationAttributes { get; }
    }

    public class ZoomDualHeadSingleton : IZoomDualHead, IZoomSourceAttributes, IZoomDestinationAttributes
    {
        private static Hashtable mInstances = new Hashtable();
        private bool mActive = false;
        private Rectangle mSourceRect = Rectangle.Empty;
        private ZoomPanningStyle mPanningStyle = ZoomPanningStyle.Instant;
        private ZoomFilteringType mFilteringType = ZoomFilteringType.AnyBilinearHalt;

        /// <summary>
        /// The one zoom state of the card.
        /// </summary>
        public static IZoomDualHead GetInstance(IPowerDeskCompatibleAdapter adapter)
        {
            lock (mInstances)
            {
                if (!mInstances.ContainsKey(adapter))
                    mInstances[adapter] = new ZoomDualHeadSingleton();
                return (IZoomDualHead)mInstances[adapter];
            }
        }

        public bool Active { get { return mActive; } set { mActive = value; } }
        public IZoomSourceAttributes SourceAttributes { get { return this; } }
        public IZoomDestinationAttributes DestinationAttributes { get { return this; } }
        public Rectangle SourceRect { get { return mSourceRect; } set { mSourceRect = value; } }
        public ZoomPanningStyle PanningStyle { get { return mPanningStyle; } set { mPanningStyle = value; } }
        public ZoomFilteringType FilteringType { get { return mFilteringType; } set { mFilteringType = value; } }

        public bool IsAdjustable(ZoomSourceAttribute attribute)
        {
            return true;
        }

        public bool IsAdjustable(ZoomDestinationAttribute attribute)
        {
            return true;
        }

        public override string ToString()
        {
            return "zoom: Active=" + mActive + ", SourceRect=" + mSourceRect + ", PanningStyle=" + mPanningStyle + ", FilteringType=" + mFilteringType;
        }
    }
}
