/*
 * Wraps one application's hint record, a Hashtable shared with its owner, as typed properties that
 * return defaults for missing keys. Enum properties are stored as ints and unboxed straight back,
 * and string properties default to an empty string. The Rtf summary builds a fresh RichTextBox,
 * appends a bold localized title and a regular-font value line for each of five display modes, and
 * returns the control's RTF text.
 */
namespace Matrox.PowerDesk.AppHints
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Collections;
	using Matrox.PowerDesk.Settings;

	public class ApplicationSettings
	{
		private Hashtable mSettings;

		public static ApplicationSettings FromReader(ISettingsReader reader)
		{
			// Reads the same "AppHints" key that AppHintsDB uses for its whole table; if the
			// reader yields null, the constructor throws ArgumentNullException.
			return new ApplicationSettings((Hashtable)reader.GetSetting("AppHints"));
		}

		public ApplicationSettings()
		{
			// This table is not linked to any AppHintsDB; Update can copy its values into a record
			// that is.
			mSettings = new Hashtable();
		}

		public ApplicationSettings(Hashtable settings)
		{
			if (settings == null)
				throw new ArgumentNullException("settings");
			// The table is kept by reference, so property setters write straight into the caller's
			// table.
			mSettings = settings;
		}

		#region Properties

		public string PathName
		{
			get
			{
				// Contains guards only against a missing key; a key present with a null value is
				// still returned as null.
				if (mSettings.Contains("PATHNAME"))
				{
					return (string)mSettings["PATHNAME"];
				}
				else 
					return "";                 
			}
			set
			{
				mSettings["PATHNAME"] = value;
			}                
		}
		public GigacolorMode GigacolorMode
		{
			get
			{
				if (mSettings.Contains("GIGACOLOR"))
				{
					// The unboxing cast succeeds only if the stored object is a boxed value of the
					// enum's underlying type, otherwise it throws InvalidCastException; the same
					// holds for each enum property below.
					return (GigacolorMode) mSettings["GIGACOLOR"];
				}
				else 
					return GigacolorMode.Default;                 
			}
			set
			{
				// Stored as an int; the getter unboxes it back to the enum.
				mSettings["GIGACOLOR"] = (int)value;
			}                
		}
		public AntialiasingMode AntialiasingMode
		{
			get
			{
				if (mSettings.Contains("ANTIALIASING"))
				{
					return (AntialiasingMode) mSettings["ANTIALIASING"];
				}
				else 
					return AntialiasingMode.Default;                 
			}
			set
			{
				mSettings["ANTIALIASING"] = (int)value;
			}                
		}
		public TextureFilteringMode TextureFilteringMode
		{
			get
			{
				if (mSettings.Contains("TEXTUREFILTERING"))
				{
					return (TextureFilteringMode) mSettings["TEXTUREFILTERING"];
				}
				else 
					return TextureFilteringMode.Default;                 
			}
			set
			{
				mSettings["TEXTUREFILTERING"] = (int)value;
			}                
		}
		public FlipMode FlipMode
		{
			get
			{
				if (mSettings.Contains("FLIP"))
				{
					return (FlipMode) mSettings["FLIP"];
				}
				else 
					return FlipMode.Default;                 
			}
			set
			{
				mSettings["FLIP"] = (int)value;
			}                
		}
		public HUDMode HUDMode
		{
			get
			{
				if (mSettings.Contains("HUD"))
				{
					return (HUDMode) mSettings["HUD"];
				}
				else 
					return HUDMode.Default;                 
			}
			set
			{
				mSettings["HUD"] = (int)value;
			}                
		}

		public bool Enabled
		{
			get
			{
				if (mSettings.Contains("ENABLED"))
				{
					// A missing ENABLED key means enabled, so a record fresh from
					// AppHintsDB.AddApplication is sent to the driver until this is set false.
					return (bool) mSettings["ENABLED"];
				}
				else 
					return true;                 
			}
			set
			{
				mSettings["ENABLED"] = value;
			}                
		}

		public string FileName
		{
			get
			{
				if (mSettings.Contains("FILENAME"))
				{
					return (string)mSettings["FILENAME"];
				}
				else 
					return "";                 
			}
			set
			{
				mSettings["FILENAME"] = value;
			}                
		}
		public ApplicationType ApplicationType
		{
			get
			{
				if (mSettings.Contains("APPTYPE"))
				{
					return (ApplicationType)mSettings["APPTYPE"];
				}
				else 
					return ApplicationType.Cad;                 
			}
			set
			{
				mSettings["APPTYPE"] = (int)value;
			}                
		}
		public string Version
		{
			get
			{
				if (mSettings.Contains("VERSION"))
				{
					return (string)mSettings["VERSION"];
				}
				else 
					return "";                 
			}
			set
			{
				mSettings["VERSION"] = value;
			}                
		}
    
		public string ProductName
		{
			get
			{
				if (mSettings.Contains("PRODUCTNAME"))
				{
					return (string)mSettings["PRODUCTNAME"];
				}
				else 
					return "";                 
			}
			set
			{
				mSettings["PRODUCTNAME"] = value;
			}                
		}
		public string ApplicationName
		{
			get
			{
				if (mSettings.Contains("APPNAME"))
				{
					return (string)mSettings["APPNAME"];
				}
				else 
					return "";                 
			}
			set
			{
				mSettings["APPNAME"] = value;
			}                
		}

		/// <summary>
		/// Rebuilt on every read, so each access creates and disposes a RichTextBox and repeats
		/// all the resource lookups.
		/// </summary>
		public string Rtf
		{
			get
			{
				return BuildRtf();
			}
		}


		#endregion
		public void Update(ApplicationSettings settings)
		{
			if (settings == null)
				throw new ArgumentNullException("settings");

			// Clearing first drops keys the source lacks, so the result is an exact shallow copy
			// with values shared by reference. Passing this same object empties it, because its
			// table is cleared before the loop reads it.
			mSettings.Clear();
			// The source's private table is reachable here because both objects are of this class.
			foreach (object key in settings.mSettings.Keys)
			{
				mSettings[key] = settings.mSettings[key];
			}
		}

		public void Save(ISettingsEditor editor)
		{
			// Writes this record's table under the same "AppHints" key that AppHintsDB.Save uses
			// for the table of all applications.
			editor.SetSetting("AppHints", mSettings);
		}

		# region Rtf Description rendering

		/// <summary>
		/// Shared by every instance: the bold font for section titles, the regular one for value
		/// lines.
		/// </summary>
		static private Font mDescriptionFontBold = new Font("Microsoft Sans Serif",9.75f, FontStyle.Bold);
		static private Font mDescriptionFont     = new Font("Microsoft Sans Serif",9.75f, FontStyle.Regular);

		private string BuildRtf()
		{
			RichTextBox richTextBox = new RichTextBox();
			richTextBox.Text = "";

			#region Gigacolor Description

			// Setting SelectionFont with the caret at the end makes the next appended text use
			// that font, so each title is bold and the value after it regular.
			richTextBox.SelectionFont = mDescriptionFontBold;
			string gigacolorTitle = StaticManagers.StringManager.GetString("PanelAppHints.Summary.Gigacolor.Title");

			richTextBox.AppendText(gigacolorTitle);
			richTextBox.AppendText("\n");
			
			richTextBox.SelectionFont = mDescriptionFont;

			string gigacolorText = "";
			// Modes without a case, such as Default, leave the text empty, so the section shows
			// its title followed by a blank line.
			switch(GigacolorMode)
			{
				case GigacolorMode.On:
					gigacolorText = StaticManagers.StringManager.GetString("PanelAppHints.Summary.Gigacolor.On");
					break;

				case GigacolorMode.Off:
					gigacolorText = StaticManagers.StringManager.GetString("PanelAppHints.Summary.Gigacolor.Off");
					break;
			}
			richTextBox.AppendText(gigacolorText);
			richTextBox.AppendText("\n\n");

			#endregion

			#region Antialiasing Description

			richTextBox.SelectionFont = mDescriptionFontBold;

			string antialiasingTitle = StaticManagers.StringManager.GetString("PanelAppHints.Summary.Antialiasing.Title");

			richTextBox.AppendText(antialiasingTitle);
			richTextBox.AppendText("\n");
			
			richTextBox.SelectionFont = mDescriptionFont;

			string antialiasingText = "";

			// Only the five listed modes produce text; any other value, including Default, leaves
			// the line empty.
			switch(AntialiasingMode)
			{
				case AntialiasingMode.FAA16App:
					antialiasingText = StaticManagers.StringManager.GetString("PanelAppHints.Summary.Antialiasing.FAA16xApp");
					break;

				case AntialiasingMode.FAA16Forced:
					antialiasingText = StaticManagers.StringManager.GetString("PanelAppHints.Summary.Antialiasing.FAA16xForced");
					break;

				case AntialiasingMode.SuperSampling4xApp:
					antialiasingText = StaticManagers.StringManager.GetString("PanelAppHints.Summary.Antialiasing.4xSupersamplingApp");
					break;

				case AntialiasingMode.SuperSampling4xForced:
					antialiasingText = StaticManagers.StringManager.GetString("PanelAppHints.Summary.Antialiasing.4xSupersamplingForced");
					break;

				case AntialiasingMode.AntialiasingOff:
					antialiasingText = StaticManagers.StringManager.GetString("PanelAppHints.Summary.Antialiasing.AntialiasingOff");
					break;
			}
			richTextBox.AppendText(antialiasingText);

			richTextBox.AppendText("\n\n");

			#endregion

			#region Texture Filtering Description

			richTextBox.SelectionFont = mDescriptionFontBold;

			string textureFilteringTitle = StaticManagers.StringManager.GetString("PanelAppHints.Summary.TextureFiltering.Title");

			richTextBox.AppendText(textureFilteringTitle);
			richTextBox.AppendText("\n");
			
			richTextBox.SelectionFont = mDescriptionFont;

			string textureFilteringText = "";

			// Values other than the three listed, such as Default, give an empty line.
			switch(TextureFilteringMode)
			{
				case TextureFilteringMode.AppDecide:
					textureFilteringText = StaticManagers.StringManager.GetString("PanelAppHints.Summary.TextureFiltering.App");
					break;

				case TextureFilteringMode.Trilinear:
					textureFilteringText = StaticManagers.StringManager.GetString("PanelAppHints.Summary.TextureFiltering.Trilinear");
					break;

				case TextureFilteringMode.Anisotropic:
					textureFilteringText = StaticManagers.StringManager.GetString("PanelAppHints.Summary.TextureFiltering.Anisotropic");
					break;

			}
			richTextBox.AppendText(textureFilteringText);

			richTextBox.AppendText("\n\n");

			#endregion

			#region Flip Description

			richTextBox.SelectionFont = mDescriptionFontBold;
			string flipTitle = StaticManagers.StringManager.GetString("PanelAppHints.Summary.Flip.Title");

			richTextBox.AppendText(flipTitle);
			richTextBox.AppendText("\n");
			
			richTextBox.SelectionFont = mDescriptionFont;

			string flipText = "";
			switch(FlipMode)
			{
				case FlipMode.AppDecide:
					flipText = StaticManagers.StringManager.GetString("PanelAppHints.Summary.Flip.App");
					break;

				case FlipMode.OnVBlank:
					flipText = StaticManagers.StringManager.GetString("PanelAppHints.Summary.Flip.OnVBlank");
					break;

				case FlipMode.NoWait:
					// The NoWait mode uses the resource key ending in Now.
					flipText = StaticManagers.StringManager.GetString("PanelAppHints.Summary.Flip.Now");
					break;
			}
			richTextBox.AppendText(flipText);
			richTextBox.AppendText("\n\n");

			#endregion

			#region HUD Description

			richTextBox.SelectionFont = mDescriptionFontBold;
			string hudTitle = StaticManagers.StringManager.GetString("PanelAppHints.Summary.HUD.Title");

			richTextBox.AppendText(hudTitle);
			richTextBox.AppendText("\n");
			
			richTextBox.SelectionFont = mDescriptionFont;

			string hudText = "";
			switch(HUDMode)
			{
				case HUDMode.Off:
					hudText = StaticManagers.StringManager.GetString("PanelAppHints.Summary.HUD.Off");
					break;

				case HUDMode.On:
					hudText = StaticManagers.StringManager.GetString("PanelAppHints.Summary.HUD.On");
					break;
			}
			// The HUD section is last, so no blank lines follow it.
			richTextBox.AppendText(hudText);

			#endregion
			// The RTF string must be read before Dispose, since it comes from the control.
			string rtf = richTextBox.Rtf;
			richTextBox.Dispose();
			return rtf;
		}


		# endregion
	}
}
