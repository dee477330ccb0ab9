using System;
using System.Runtime.CompilerServices;

[AttributeUsage(AttributeTargets.Assembly)]
public class VersionAttribute : Attribute
{
    private Version sl;

    [SpecialName]
    public Version GetVersion()
    {
        return sl;
    }

    public VersionAttribute(string version)
    {
        // Throws on null text, fewer than two or more than four parts, or a negative or
        // non-numeric part.
        sl = new Version(version);
    }

    public VersionAttribute(int major, int minor)
    {
        // Negative parts throw; the unset build and revision read back as -1.
        sl = new Version(major, minor);
    }

    public VersionAttribute(int major, int minor, int build)
    {
        sl = new Version(major, minor, build);
    }

    public VersionAttribute(int major, int minor, int build, int revision)
    {
        sl = new Version(major, minor, build, revision);
    }
}
