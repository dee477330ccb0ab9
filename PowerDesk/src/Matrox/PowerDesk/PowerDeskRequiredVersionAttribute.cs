using System;

namespace Matrox.PowerDesk
{
    /**************************************************************************\
      @type: attribute

      @system:
        Namespace = Matrox.PowerDesk
        System = PowerDesk
        SubSystem = Version Security

      Summary:
        The PowerDeskRequiredVersion attribute is used to specify which PowerDesk
        version a feature or action requires for the proper functionality of a
        device.

    \**************************************************************************/
    [AttributeUsage(AttributeTargets.Assembly)]
    public class PowerDeskRequiredVersionAttribute : Attribute
    {
        //=================================================================
        // Constructor Argument Handlers
        //=================================================================
        private Version mVersion;

        /// <summary>
        /// Only a getter, so the version is fixed when the constructor runs and cannot be changed
        /// afterwards.
        /// </summary>
        public Version Version
        {
            get { return mVersion; }
        }

        public PowerDeskRequiredVersionAttribute(string version)
        {
            //-----------------------------------------------------------------
            // Create our version
            //-----------------------------------------------------------------
            mVersion = new Version(version);
        }

        public PowerDeskRequiredVersionAttribute(int major, int minor)
        {
            mVersion = new Version(major, minor);
        }

        /// <summary>
        /// Unset build and revision read back as -1 on System.Version, so "2.1" and "2.1.0" are not
        /// equal.
        /// </summary>
        public PowerDeskRequiredVersionAttribute(int major, int minor, int build)
        {
            mVersion = new Version(major, minor, build);
        }

        public PowerDeskRequiredVersionAttribute(int major, int minor, int build, int revision)
        {
            mVersion = new Version(major, minor, build, revision);
        }
    }
}
