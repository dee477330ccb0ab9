// Stand-in for the driver's settings applier: settings are held in memory by the feature
// stand-ins; applying them only traces their values to the log. Not the real driver.
using System;
using System.Diagnostics;

namespace Matrox.PowerDesk.Features
{
    public class Applier
    {
        /// <summary>
        /// Applies without asking the user (the stand-in never prompts).
        /// </summary>
        public static void PromptAndApply(object settings)
        {
            Apply(settings);
        }

        /// <summary>
        /// Applies the settings without asking; false when the card refuses one of them.
        /// </summary>
        public static bool Apply(params object[] settings)
        {
            foreach (object setting in settings)
            {
                ToggleTarget target = setting as ToggleTarget;
                if (target != null && !target.Apply())
                {
                    Trace.WriteLine("Stand-in driver: refused " + setting);
                    return false;
                }
                Trace.WriteLine("Stand-in driver: applied " + setting);
            }
            DesktopSingleton.RaiseChanges();
            return true;
        }
    }
}
