// Stand-in for the driver's pixel-touch (magnifier) feature: supported and adjustable on every
// output, state held in memory per output. Not the real driver.
using System;
using System.Collections;
using Matrox.PowerDesk.Devices;

namespace Matrox.PowerDesk.Features
{
    public enum PixelTouchZoomFactor
    {
        Medium,
        High
    }

    public enum PixelTouchPanningStyle
    {
        Absolute,
        Normal,
        Smooth
    }

    public enum PixelTouchAttribute
    {
        ZoomFactor,
        PanningStyle
    }

    public interface IPixelTouch
    {
        bool Active { get; set; }
        PixelTouchZoomFactor CurrentZoom { get; set; }
        PixelTouchPanningStyle PanningStyle { get; set; }
        IAttachedOutput Output { get; }
        bool IsAdjustable(PixelTouchAttribute attribute);
    }

    public class PixelTouch
    {
        public static bool IsSupported()
        {
            return PowerDeskCompatibleAdapter.All.Length > 0;
        }

        public static bool IsOutputValid(IAttachedOutput output)
        {
            return output != null;
        }
    }

    public class PixelTouchSingleton : IPixelTouch
    {
        private static Hashtable mInstances = new Hashtable();
        private IAttachedOutput mOutput;
        private bool mActive = false;
        private PixelTouchZoomFactor mCurrentZoom = PixelTouchZoomFactor.Medium;
        private PixelTouchPanningStyle mPanningStyle = PixelTouchPanningStyle.Absolute;

        private PixelTouchSingleton(IAttachedOutput output)
        {
            mOutput = output;
        }

        /// <summary>
        /// The one pixel-touch state of the output.
        /// </summary>
        public static IPixelTouch GetInstance(IAttachedOutput output)
        {
            lock (mInstances)
            {
                if (!mInstances.ContainsKey(output))
                    mInstances[output] = new PixelTouchSingleton(output);
                return (IPixelTouch)mInstances[output];
            }
        }

        public bool Active { get { return mActive; } set { mActive = value; } }
        public PixelTouchZoomFactor CurrentZoom { get { return mCurrentZoom; } set { mCurrentZoom = value; } }
        public PixelTouchPanningStyle PanningStyle { get { return mPanningStyle; } set { mPanningStyle = value; } }
        public IAttachedOutput Output { get { return mOutput; } }

        public bool IsAdjustable(PixelTouchAttribute attribute)
        {
            return true;
        }

        public override string ToString()
        {
            return "pixel touch on output " + mOutput.Area + ": Active=" + mActive + ", CurrentZoom=" + mCurrentZoom + ", PanningStyle=" + mPanningStyle;
        }
    }
}
