/*
 * Forwards the system's display-settings notification to the static DisplayChanged event.
 */
using System;
using Microsoft.Win32;

namespace Matrox.PowerDesk
{
    /// <summary>
    /// Raises DisplayChanged when the display settings change.
    /// </summary>
    public class CustomSystemEvents
    {
        public static event EventHandler DisplayChanged;

        static CustomSystemEvents()
        {
            // This hook is attached the first time the class is used.
            SystemEvents.DisplaySettingsChanged += new EventHandler(OnDisplaySettingsChanged);
        }

        private static void OnDisplaySettingsChanged(object sender, EventArgs args)
        {
            // A local copy keeps the null check and the call on the same handler list.
            EventHandler handler = DisplayChanged;
            if (handler != null)
                handler(sender, args);
        }
    }
}
