using System;
using System.Drawing;
using System.Security.Principal;
using System.Security.AccessControl;

using Matrox;
using Matrox.PowerDesk;
using Matrox.PowerDesk.Features;
using Matrox.PowerDesk.Devices;

namespace Matrox.PowerDesk.PixelTouch
{
	/// <summary>
	/// Finds an instance  of the PixelTouch feature
	/// </summary>
	internal class PixelTouchFinder
	{
		/// <summary>
		/// Finds an instance  of the PixelTouch feature
		/// </summary>
		/// <param name="cursorPosition"> the current cursor position </param>
		/// <returns> an <b>IPixelTouch</b> object if a valid one is found. Null otherwise. </returns>
		/// <remarks>
		/// If p is the cursor position, then the result will be a valid IPixelTouch if:
		/// - output.Area() contains p and output.IsPixelTouchValid is true 
		/// or
		/// - there is only one IPixelTouch that is valid
		/// </remarks>
		public static IPixelTouch Find(Point cursorPosition)
		{
			// Stays null unless exactly one output qualifies, so callers must treat null as "no
			// usable magnifier".
			IPixelTouch foundPixelTouch = null;
			IAttachedOutput outputUnderCursor = null;

			try
			{
				// If this lookup throws, the catch below logs it and Find returns null; the
				// adapter search is not tried.
				outputUnderCursor = AttachedOutput.FromPoint(cursorPosition);

				if (Features.PixelTouch.IsOutputValid(outputUnderCursor))
				//case where output under cursor is valid=> take it
				{
					foundPixelTouch = PixelTouchSingleton.GetInstance(outputUnderCursor);
				}
				else
				//case where output under cursor is NOT valid=> search for a valid one
				{
					// Holds the first valid output found; reset to null as soon as a second one
					// appears.
					IAttachedOutput validAttachedOutput = null;
					bool severalValidOutputs = false;

					//search all powerdesk compatible adapter...
					foreach (IPowerDeskCompatibleAdapter compatibleAdapter in PowerDeskCompatibleAdapter.All)
					{
						//for all attached output of one powerdesk compatible adapter...
						foreach (IAttachedOutput attachedOutput in compatibleAdapter.AttachedOutputs)
						{
							//if the current output is pixeltouch valid 
							//and another valid output has NOT been found yet 
							//=> save the current output as valid
							//if another valid output has already been found, cancel search
							//because we have to return null since there would be two valid IPixeltouch
							if (Features.PixelTouch.IsOutputValid(attachedOutput))
							{
								if (validAttachedOutput == null)
								{
									validAttachedOutput = attachedOutput;
								}
								else
								{
									// Two or more valid outputs make the choice ambiguous, so the
									// result is dropped rather than picking one.
									validAttachedOutput = null;
									severalValidOutputs = true;
									break;
								}
							}
						}

						// The inner break only leaves the output loop; this flag carries it out of
						// the adapter loop too.
						if (severalValidOutputs)
						{
							break;
						}
					}
					//next compatibleAdapter

					//search is over=> analyse results
					if (validAttachedOutput != null)
					{
						//case where there is only one pixeltouch valid
						foundPixelTouch = PixelTouchSingleton.GetInstance(validAttachedOutput);
					}
				}
			}
			catch(Exception ex)
			{
				// Any failure during the search is logged and swallowed, so a partial result is
				// never returned.
				Log.WriteException(ex);
			}
			return foundPixelTouch;
		}
	}
}
