using System;
using System.Drawing;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Lifetime;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Security.Principal;


using Matrox.PowerDesk;
using Matrox.PowerDesk.Devices;
using Matrox.PowerDesk.Features;

/// <summary>
/// Command-line handler for zoom switches. Being a MarshalByRefObject lets a remoting client call
/// it across process boundaries.
/// </summary>
public class ZoomCommandHandler : MarshalByRefObject, ICommandLineHandler
{
    #region Construction

    public ZoomCommandHandler() { }

    #endregion

    #region Command line options support

    /// <summary>
    /// Each argument is tried against the patterns in order and the first match wins, so an
    /// argument that matches none is skipped, as is an enable-zoom argument whose numbers do not
    /// convert.
    /// </summary>
    void ICommandLineHandler.ParseCommandLine(string[] args)
    {
        try
        {
            const RegexOptions regexOptions = RegexOptions.IgnoreCase | RegexOptions.Compiled;
            // The \d* groups allow empty values, as in "/EnableZoom(,,,)". Int32.TryParse fails on
            // "" and on values too large for an int, and that argument is then skipped.
            Regex reEnableZoomCommandLine = new Regex(
				"/EnableZoom[(](?<x>\\d*),(?<y>\\d*),(?<cx>\\d*),(?<cy>\\d*)[)]", regexOptions);
            // Both parentheses are optional, so "/DisableZoom" and "/DisableZoom()" both match.
            // The pattern is not anchored, so any argument that contains this text matches too.
            Regex reDisableZoomCommandLine = new Regex(
				"/DisableZoom[(]?[)]?", regexOptions);
            Regex reZoomFilteringCommandLine = new Regex(
				"/ZoomFiltering[(](?<FilteringStyle>\\w*)[)]", regexOptions);
            Regex reZoomPanningStyleCommandLine = new Regex(
				"/ZoomPanningStyle[(](?<PanningStyle>\\w*)[)]", regexOptions);


            // Loop through each command line parameter looking for the zoom command line
            foreach (string arg in args)
            {
                if (reEnableZoomCommandLine.IsMatch(arg))
                {
                    // Each Result call runs the match again on the same argument, but all four
                    // calls return groups from one identical match. For example,
                    // "/EnableZoom(10,20,640,480)" gives x=10, y=20, cx=640, cy=480.
                    int x, y, cx, cy;
                    if (Int32.TryParse(reEnableZoomCommandLine.Match(arg).Result("${x}"), out x) &&
                        Int32.TryParse(reEnableZoomCommandLine.Match(arg).Result("${y}"), out y) &&
                        Int32.TryParse(reEnableZoomCommandLine.Match(arg).Result("${cx}"), out cx) &&
                        Int32.TryParse(reEnableZoomCommandLine.Match(arg).Result("${cy}"), out cy))
                        EnableZoom(x, y, cx, cy);
                }
                else if (reDisableZoomCommandLine.IsMatch(arg))
                {
                    DisableZoom();
                }
                else if (reZoomFilteringCommandLine.IsMatch(arg))
                {
                    string filteringStyle = reZoomFilteringCommandLine.Match(arg).Result("${FilteringStyle}");
                    // The regex ignores case, and so does this comparison with the enum member
                    // names, for example "AnyBilinearHalt"; any other value does nothing.
                    if (String.Compare(filteringStyle, ZoomFilteringType.AnyBilinearHalt.ToString(), true) == 0)
                        SetZoomFiltering(ZoomFilteringType.AnyBilinearHalt);
                    else if (String.Compare(filteringStyle, ZoomFilteringType.ExactBilinearHalt.ToString(), true) == 0)
                        SetZoomFiltering(ZoomFilteringType.ExactBilinearHalt);
                }
                else if (reZoomPanningStyleCommandLine.IsMatch(arg))
                {
                    string panningStyle = reZoomPanningStyleCommandLine.Match(arg).Result("${PanningStyle}");
                    // The comparison with the enum names ignores case, as the regex does. Any other
                    // value is dropped without a message.
                    if (String.Compare(panningStyle, ZoomPanningStyle.Instant.ToString(), true) == 0)
                        SetZoomPanningStyle(ZoomPanningStyle.Instant);
                    else if (String.Compare(panningStyle, ZoomPanningStyle.Auto.ToString(), true) == 0)
                        SetZoomPanningStyle(ZoomPanningStyle.Auto);
                    else if (String.Compare(panningStyle, ZoomPanningStyle.Manual.ToString(), true) == 0)
                        SetZoomPanningStyle(ZoomPanningStyle.Manual);
                }
            }
        }
        catch
        {
            // ignore exceptions, but make sure we don't throw
        }
    }

    #endregion

    #region Enable Zoom

    /// <summary>
    /// Zooms the display that contains point (x, y) onto the rectangle x, y, cx, cy. Returns false
    /// on every check that fails and on any exception.
    /// </summary>
    private bool EnableZoom(int x, int y, int cx, int cy)
    {
        try
        {
            if (!Zoom.IsSupported())
                return false;

            // The display comes from the rectangle's top-left corner, so a rectangle that spans
            // two displays zooms only the first one.
            IAttachedOutput display = AttachedOutput.FromPoint(new Point(x, y));
            IPowerDeskCompatibleAdapter adapter = display.PowerDeskCompatibleAdapter;
            IAttachedOutput[] displaysParticipatingInZoomEvent = new IAttachedOutput[] { display };

            // If we don't have at least one adapter to zoom, then our job is done
            if (!Zoom.IsSourceCombinationValid(adapter, displaysParticipatingInZoomEvent))
                return false;

            IZoomDualHead zoomer = ZoomDualHeadSingleton.GetInstance(display.PowerDeskCompatibleAdapter);
            if (zoomer == null)
                return false;

            // You can zoom only if your zoomer is adjustable. If we're here, then we've completed
            // our job
            if (!zoomer.SourceAttributes.IsAdjustable(ZoomSourceAttribute.Rectangle))
                return false;

            Rectangle rc = new Rectangle(x, y, cx, cy);
            // A zero width or height, as in "/EnableZoom(0,0,0,0)" or "/EnableZoom(10,10,0,480)",
            // does nothing.
            if (rc.Width > 0 && rc.Height > 0)
            {
                // The source rectangle is set before the zoomer is activated, so activation starts
                // with the new region.
                zoomer.SourceAttributes.SourceRect = rc;
                if (!zoomer.Active)
                {
                    zoomer.Active = true;
                }

                return Applier.Apply(zoomer);
            }
        }
        catch
        {
            // ignore errors
            return false;
        }
        return false;
    }

    #endregion // Enable Zoom

    #region Disable Zoom

    /// <summary>
    /// Turns off only the first active zoomer it finds. Any other adapters that are zooming stay
    /// active.
    /// </summary>
    private bool DisableZoom()
    {
        try
        {
            IZoomDualHead zoomerToDisable = null;
            foreach (IPowerDeskCompatibleAdapter adapter in PowerDeskCompatibleAdapter.All)
            {
                // Disable the first participating adapter whose zoomer is active.
                if (Zoom.IsSupported(adapter))
                {
                    zoomerToDisable = ZoomDualHeadSingleton.GetInstance(adapter);
                    if (zoomerToDisable != null && zoomerToDisable.Active)
                    {
                        zoomerToDisable.Active = false;
                        return Applier.Apply(zoomerToDisable);
                    }
                }
            }
        }
        catch
        {
            // ignore errors
            return false;
        }
        return false;
    }
    #endregion

    #region ZoomFiltering

    /// <summary>
    /// Changes only the first participating adapter whose filtering type can be adjusted, then
    /// stops.
    /// </summary>
    private bool SetZoomFiltering(ZoomFilteringType type)
    {
        try
        {
            IZoomDualHead zoomerToChange = null;
            foreach (IPowerDeskCompatibleAdapter adapter in PowerDeskCompatibleAdapter.All)
            {
                if (Zoom.IsSupported(adapter))
                {
                    zoomerToChange = ZoomDualHeadSingleton.GetInstance(adapter);
                    if (zoomerToChange != null && zoomerToChange.DestinationAttributes.IsAdjustable(ZoomDestinationAttribute.FilteringType))
                    {
                        zoomerToChange.DestinationAttributes.FilteringType = type;
                        return Applier.Apply(zoomerToChange);
                    }
                }
            }
        }
        catch
        {
            // ignore errors
            return false;
        }
        return false;
    }
    #endregion // ZoomFiltering

    #region ZoomPanningStyle

    /// <summary>
    /// Changes only the first participating adapter whose panning style can be adjusted, then
    /// stops.
    /// </summary>
    private bool SetZoomPanningStyle(ZoomPanningStyle type)
    {
        try
        {
            IZoomDualHead zoomerToChange = null;
            foreach (IPowerDeskCompatibleAdapter adapter in PowerDeskCompatibleAdapter.All)
            {
                if (Zoom.IsSupported(adapter))
                {
                    zoomerToChange = ZoomDualHeadSingleton.GetInstance(adapter);
                    if (zoomerToChange != null && zoomerToChange.SourceAttributes.IsAdjustable(ZoomSourceAttribute.PanningStyle))
                    {
                        zoomerToChange.SourceAttributes.PanningStyle = type;
                        return Applier.Apply(zoomerToChange);
                    }
                }
            }
        }
        catch
        {
            // ignore errors
            return false;
        }
        return false;
    }
    #endregion // ZoomPanningStyle

}
