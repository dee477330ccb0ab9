// Stand-in for the driver's application-hints escapes: hints kept in memory per display name and
// application path, so Set, Get and Delete round-trip; every option is reported as available.
// Not the real driver.
using System;
using System.Collections;
using System.Diagnostics;

namespace Matrox.PowerDesk.Escapes
{
    /// <summary>
    /// The hints of one application on one display.
    /// </summary>
    public class AppHintsEscape
    {
        // "display|application" -> int[] { gigacolor, antialiasing, texture filtering, flip, HUD }
        protected static Hashtable mHints = new Hashtable();
        protected string mDisplayName;
        private string mAppName = "";
        private int mGigacolorMode;
        private int mAntialiasingMode;
        private int mTextureFilteringMode;
        private int mFlipMode;
        private int mHUDMode;

        protected AppHintsEscape(string displayName)
        {
            mDisplayName = displayName;
        }

        protected string Key(string appName)
        {
            return mDisplayName + "|" + appName;
        }

        public string AppName { get { return mAppName; } set { mAppName = value; } }
        public int GigacolorMode { get { return mGigacolorMode; } set { mGigacolorMode = value; } }
        public int AntialiasingMode { get { return mAntialiasingMode; } set { mAntialiasingMode = value; } }
        public int TextureFilteringMode { get { return mTextureFilteringMode; } set { mTextureFilteringMode = value; } }
        public int FlipMode { get { return mFlipMode; } set { mFlipMode = value; } }
        public int HUDMode { get { return mHUDMode; } set { mHUDMode = value; } }

        protected int[] Modes
        {
            get { return new int[] { mGigacolorMode, mAntialiasingMode, mTextureFilteringMode, mFlipMode, mHUDMode }; }
            set
            {
                mGigacolorMode = value[0];
                mAntialiasingMode = value[1];
                mTextureFilteringMode = value[2];
                mFlipMode = value[3];
                mHUDMode = value[4];
            }
        }
    }

    public class SetAppHints : AppHintsEscape
    {
        public SetAppHints(string displayName) : base(displayName)
        {
        }

        public void Apply()
        {
            lock (mHints)
            {
                mHints[Key(AppName)] = Modes;
            }
            Trace.WriteLine("Stand-in driver: set app hints on " + mDisplayName + " for \"" + AppName + "\": " + string.Join(",", Array.ConvertAll(Modes, m => m.ToString())));
        }
    }

    public class GetAppHints : AppHintsEscape
    {
        public GetAppHints(string displayName) : base(displayName)
        {
        }

        // The card's own global hints until some are set: gigacolor off, antialiasing off,
        // texture filtering and page flipping left to the application, HUD off.
        private static readonly int[] mFactoryHints = new int[] { 2, 1, 1, 1, 2 };

        /// <summary>
        /// Reads the hints set for the application ("" for the global ones); all zero when an
        /// application has none.
        /// </summary>
        public void GetHints(string appName)
        {
            AppName = appName;
            lock (mHints)
            {
                int[] modes = (int[])mHints[Key(appName)];
                if (modes == null)
                    modes = (appName == "") ? mFactoryHints : new int[5];
                Modes = modes;
            }
        }
    }

    public class DeleteAppHints : AppHintsEscape
    {
        public DeleteAppHints(string displayName) : base(displayName)
        {
        }

        public void Delete(string appName)
        {
            lock (mHints)
            {
                mHints.Remove(Key(appName));
            }
            Trace.WriteLine("Stand-in driver: deleted app hints on " + mDisplayName + " for \"" + appName + "\"");
        }
    }

    /// <summary>
    /// Which hint options the display offers: all of them.
    /// </summary>
    public class GetAppHintsCapabilities
    {
        public GetAppHintsCapabilities(string displayName)
        {
        }

        public bool Gigacolor { get { return true; } }
        public bool SuperSampling4xByApplication { get { return true; } }
        public bool SuperSampling4xForced { get { return true; } }
        public bool FAA16xByApplication { get { return true; } }
        public bool FAA16xForced { get { return true; } }
        public bool AntialiasingOff { get { return true; } }
        public bool AnisotropicForced { get { return true; } }
        public bool TrilinearForced { get { return true; } }
        public bool FlipNowForced { get { return true; } }
        public bool FlipOnVBlankForced { get { return true; } }
        public bool SurroundHUD { get { return true; } }
    }
}
