using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// This class returns the display information corresponding to a given coordinate
/// </summary>
internal class OutputLocator
{
	/// <summary>
	/// Returns the display information corresponding to a given coordinate. If the
	/// output at that coordinate does not qualify, returns the only qualifying output
	/// found on the adapters, or null if there is none or more than one.
	/// </summary>
	/// <param name="point">Point object containing a given point on the Desktop</param>
	/// <return>DisplayInfo object corresponding the output</return>
	public static DisplayInfo ResolveOutputAt(Point point)
	{
		// Initiate output information
		DisplayInfo outputAtLastPos = null;

		DisplayOutput deskHit = null;

		try
		{
			// Find position
			deskHit = ScreenHitTest.FindOutputAt(point);

			// Return if hit
			if (PixelTouchDetector.IsSupported(deskHit))
			{
				// The hit output is used only when it qualifies; otherwise every adapter is
				// searched instead.
				outputAtLastPos = DisplayInfoFactory.Create(deskHit);
			}
			else
			{
				// Find the single qualifying output
				DisplayOutput found = null;
				bool severalFound = false;
				foreach (GraphicsAdapter adapter in AdapterCatalog.GetAdapters())
				{
					foreach (DisplayOutput output in adapter.AttachedOutputs)
					{
						if (PixelTouchDetector.IsSupported(output))
						{
							// The first qualifying output is kept as the candidate.
							if (found == null)
							{
								found = output;
							}
							else
							{
								// A second qualifying output clears the candidate, so no choice
								// is made between them, and the search ends.
								found = null;
								severalFound = true;
								break;
							} // end if found
						} // end if (PixelTouchDetector.IsSupported(output))
					} // end foreach output
					if (severalFound)
					{
						break;
					}
				} // end foreach adapter

				// Found, then return desktop
				if (found != null)
				{
					// Nothing is created when no candidate remains, so the method returns null.
					outputAtLastPos = DisplayInfoFactory.Create(found);
				}
			} // end if (PixelTouchDetector.IsSupported(deskHit))
		}
		catch (Exception myException)
		{
			// Any failure is logged and swallowed, so callers get null instead of an exception.
			ErrorLogger.Log(myException);
		}

		return outputAtLastPos;
	} //end function ResolveOutputAt()
}//end class OutputLocator
