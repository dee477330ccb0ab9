/*
 * Keeps one quickbar per display open while any desktop on that display is not on top, and closes
 * it once all of them are. Start subscribes to display changes and to each output's
 * DesktopChanged, which reruns the visibility check. Stop removes those subscriptions and closes
 * every open bar. mQuickBars lists the open bars and shrinks through each bar's Closed event.
 */
using System;
using System.Collections;

using Matrox.PowerDesk;
using Matrox.PowerDesk.Configuration;
using Matrox.PowerDesk.Desktop.UI;
using Matrox.PowerDesk.Devices;
using Matrox.PowerDesk.Features;
using Matrox.PowerDesk.Settings;

namespace Matrox.PowerDesk.QuickBar
{
	/// <summary>
	/// Centralized approach for showing/hiding quickbars
	/// </summary>
	internal class QuickBarLauncher :
		MarshalByRefObject, IStartable
	{
		public QuickBarLauncher()
		{

		}

		bool IStartable.Initialize()
		{
		    return true;
		}

		bool IStartable.Start()
		{
			CustomSystemEvents.DisplayChanged += new EventHandler(DisplayChanged);

			EnsureQuickBarsVisibility();
			AttachToDesktops();

			return true;
		}

		void IStartable.Stop()
		{
			// A freshly built delegate removes the earlier handler, because delegates compare
			// equal by target and method.
			CustomSystemEvents.DisplayChanged -= new EventHandler(DisplayChanged);
			// A stopped launcher no longer follows the desktops; Start attaches to them again.
			foreach (IDesktop desktopFeature in mDesktopFeatures)
			{
				desktopFeature.DesktopChanged -= new FeatureChangeHandler(DesktopChanged);
			}
			mDesktopFeatures.Clear();

			// Closing a bar raises Closed, and QuickBarClosed removes it from mQuickBars, so the
			// loop runs over a copy.
			FormQuickBar[] quickbars = (FormQuickBar[]) mQuickBars.ToArray(typeof(FormQuickBar));
			foreach (FormQuickBar quickbar in quickbars)
			{
				quickbar.Close();
			}
		}

		private void DisplayChanged( object sender, EventArgs args )
		{
			// Only rebinds the desktop subscriptions; it does not rerun the visibility check
			// itself.
			AttachToDesktops();
		}

		private void DesktopChanged( object sender, FeatureChanges changes )
		{
			EnsureQuickBarsVisibility();
		}

		private void AttachToDesktops()
		{
			// Unsubscribing first keeps repeated calls from stacking duplicate handlers on
			// desktops that are still present.
			foreach (IDesktop desktopFeature in mDesktopFeatures)
			{
				desktopFeature.DesktopChanged -= new FeatureChangeHandler(DesktopChanged);
			}
			mDesktopFeatures.Clear();

			foreach (IPowerDeskCompatibleAdapter adapter in PowerDeskCompatibleAdapter.All)
			{
				foreach (IAttachedOutput attachedOutput in adapter.AttachedOutputs)
				{
					IDesktop desktopFeature = DesktopSingleton.GetInstance(adapter, attachedOutput);
					desktopFeature.DesktopChanged += new FeatureChangeHandler(DesktopChanged);

					mDesktopFeatures.Add(desktopFeature);
				}
			}
	
		}
	
		private void EnsureQuickBarsVisibility()
		{
			foreach (IPowerDeskCompatibleDisplay display in PowerDeskCompatibleDisplay.All)
			{
				// A display with no attached outputs leaves showIt false, so its bar is closed.
				bool showIt = false;

				foreach (IAttachedOutput attachedOutput in display.AttachedOutputs)
				{
					IDesktop desktopFeature = DesktopSingleton.GetInstance(display.PowerDeskCompatibleAdapter, attachedOutput);
					if (!desktopFeature.OnTop)
					{ 
						showIt = true;
						break;
					}
				}

				bool isShowing = false;
				foreach (FormQuickBar quickbar in mQuickBars)
				{
					if (quickbar.Display.Equals(display))
					{
						isShowing = true;
						break;
					}
				}

				if ( showIt && !isShowing )
				{
					// The setting defaults to true when absent and is read only when a bar would
					// be created; turning it off does not close an existing bar.
					bool showQuickbar = (bool)UserSettings.GetSettingsEditor().GetSetting("Matrox.QuickBar.Show", true);
					
					if( showQuickbar == true )
					{
						FormQuickBar quickbar = new FormQuickBar(display);
						quickbar.Closed += new EventHandler(QuickBarClosed);

						// The bar is shown through SingletonThread.Invoke and is added to the list
						// after that call returns.
						SingletonThread.Invoke(new Show(ShowQuickBar), quickbar);
						mQuickBars.Add(quickbar);
					}
				}
				else if( !showIt )
				{
					if (isShowing)
					{
						// Close triggers QuickBarClosed, which edits mQuickBars, so the matching
						// bars are found in a copy.
						FormQuickBar[] quickbars = (FormQuickBar[]) mQuickBars.ToArray(typeof(FormQuickBar));
						foreach (FormQuickBar quickbar in quickbars)
						{
							if (quickbar.Display.Equals(display))
							{
								quickbar.Close();
							}
						}
					}
				}
			}
		}

		delegate void Show( FormQuickBar quickbar );
		void ShowQuickBar( FormQuickBar quickbar )
		{
			quickbar.Show();
		}

		void QuickBarClosed( object sender, EventArgs args )
		{
			mQuickBars.Remove(sender);
		}

		ArrayList mDesktopFeatures = new ArrayList();
		ArrayList mQuickBars = new ArrayList();
	}
}
