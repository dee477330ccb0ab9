/*
 * Handles command-line arguments of the form /TVStandard(name) and matches the name, ignoring
 * case, against the TVStandard enum values. For a recognized name, it collects settings for every
 * attached output whose monitor is a TV, whose TV standard is adjustable and which supports that
 * standard, and it sets the standard on each. It then passes them to Applier in one batch. Names
 * that match nothing are ignored, and any exception is logged instead of being thrown.
 */
using System;
using System.Text.RegularExpressions;
using Matrox.PowerDesk;
using Matrox.PowerDesk.Devices;
using Matrox.PowerDesk.Features;
using System.Collections;
using System.IO;

public class TvStandardCommandLine : MarshalByRefObject, ICommandLineHandler
{
    #region Members

    private void ApplyTVStandards(TVStandard standard)
    {
        ArrayList outputs = new ArrayList();
        foreach (IPowerDeskCompatibleAdapter adapter in PowerDeskCompatibleAdapter.All)
        {
            foreach (IAttachedOutput output in adapter.AttachedOutputs)
            {
                OutputSettings outputSettings = OutputSettingsFactory.Create(output);
                if (output.PowerDeskCompatibleMonitor.Type == MonitorType.TV && outputSettings.IsAdjustable(OutputSettingsId.TvStandard))
                {
                    // IndexOf returns -1 when the output does not list the standard, so that
                    // output is left out.
                    if (Array.IndexOf(outputSettings.SupportedTVStandards, standard) != -1)
                    {
                        outputSettings.TVStandard = standard;
                        outputs.Add(outputSettings);
                    }
                }
            }
        }

        // Applier runs only if at least one output qualifies.
        if (outputs.Count > 0)
        {
            Applier.Apply(outputs.ToArray());
        }
    }
    #endregion

    #region ICommandLineHandler Members

    void ICommandLineHandler.ParseCommandLine(String[] args)
    {
        try
        {
            Regex pattern = new Regex(@"/TVStandard[(](?<standard>\w*)[)]", RegexOptions.Compiled | RegexOptions.IgnoreCase);
            foreach (String argument in args)
            {
                if (pattern.IsMatch(argument))
                {
                    // Both sides are lowercased before the comparison below, so the case of the
                    // argument does not matter.
                    String standardValue = pattern.Match(argument).Result("${standard}").ToLower();
                    foreach (TVStandard standard in Enum.GetValues(typeof(TVStandard)))
                    {
                        if (standard.ToString().ToLower() == standardValue)
                        {
                            // Each matching argument triggers its own apply.
                            ApplyTVStandards(standard);
                            break;
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Log.WriteException(ex);
        }
    }
    #endregion
}
