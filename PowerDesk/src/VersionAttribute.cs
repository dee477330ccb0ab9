/*
 * Assembly-level attribute holding a System.Version built from a version string or from two to
 * four numeric parts, returned by GetVersion.
 */
using System;

[AttributeUsage(AttributeTargets.Assembly)]
public class VersionAttribute : Attribute
{
    private Version mVersion;

    public Version GetVersion()
    {
        return mVersion;
    }

    /// <summary>
    /// Version parsing throws on null or malformed text, so a bad argument fails only when
    /// reflection instantiates the attribute.
    /// </summary>
    public VersionAttribute(string version)
    {
        mVersion = new Version(version);
    }

    public VersionAttribute(int major, int minor)
    {
        mVersion = new Version(major, minor);
    }

    public VersionAttribute(int major, int minor, int build)
    {
        mVersion = new Version(major, minor, build);
    }

    public VersionAttribute(int major, int minor, int build, int revision)
    {
        mVersion = new Version(major, minor, build, revision);
    }
}
