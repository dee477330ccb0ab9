/*
 * A read-only text box that captures a key combination as the user presses it, shows it as text,
 * and checks it against tables of reserved combinations and modifier rules. KeyDown stores each
 * pressed KeyData in mHotkey and displays it. KeyUp either sends system keys to HandleSystemKey
 * or, once every modifier is released, runs Validate and raises HotkeyPressed if the combination
 * passed. Validate reads mErrorMessages, mGenericErrorMessages and the Shift and modifier rules,
 * sets mValidKey and reports any message through the ErrorProvider. mLastHotkey holds the value
 * that Escape restores; the Hotkey setter updates it, and so does losing focus while the key is
 * valid.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;


namespace SolleNix
{
	public class HotKeyControl : System.Windows.Forms.TextBox
	{
		#region Declarations
		/// <summary>
		/// When false, Validate still decides validity but leaves the error provider empty.
		/// </summary>
		private bool mHandleErrors = true;
		private bool mHandleKeyPress = true;
		/// <summary>
		/// When true, Escape restores mLastHotkey; CancelOperation is raised either way.
		/// </summary>
		private bool mHandleAbort = true;
		/// <summary>
		/// When true, Back or Delete clears the hotkey; ClearOperation is raised either way.
		/// </summary>
		private bool mHandleClear = true;
		/// <summary>
		/// Result of the last Validate or ClearHotkey; KeyDown sets it to false until KeyUp
		/// validates the combination.
		/// </summary>
		private bool mValidKey = true;
		/// <summary>
		/// When true, a key pressed with no Ctrl, Alt or Shift is rejected with the ModifierNeeded
		/// message.
		/// </summary>
		private bool mModifiersNeeded = true;
		private KeyEventArgs mHotkey = new KeyEventArgs( Keys.None );
		/// <summary>
		/// Value restored by Escape in HandleSystemKey.
		/// </summary>
		private KeyEventArgs mLastHotkey = new KeyEventArgs( Keys.None );
		/// <summary>
		/// Maps Keys values to display text that replaces KeyCode.ToString() in GetHotkeyString and
		/// GetModifierString.
		/// </summary>
		private Hashtable mKeySymbols = new Hashtable();
		/// <summary>
		/// Maps a full KeyData (key plus modifier flags) to an ErrorMessageID, an int identifier or
		/// a literal message string; any entry makes that exact combination invalid.
		/// </summary>
		private Hashtable mErrorMessages = new Hashtable();
		/// <summary>
		/// Message texts keyed by boxed ErrorMessageID for the built-in messages and by int for
		/// caller-defined ones.
		/// </summary>
		private Hashtable mGenericErrorMessages = new Hashtable();
		/// <summary>
		/// KeyData mapped to a bool; entries set to true are routed to HandleSystemKey instead of
		/// being captured as the hotkey.
		/// </summary>
		private Hashtable mSystemKeys = new Hashtable();
		private System.Windows.Forms.ErrorProvider errorProvider = null;
		private System.ComponentModel.Container components = null;
		#endregion

		#region Enum / Delegates / ...
		/// <summary>
		/// Built-in identifiers are negative, and SetGenericErrorMessage only accepts identifiers
		/// &gt;= 0.
		/// </summary>
		public enum ErrorMessageID
		{
			None = -1,
			ModifierNeeded = -2,
			ShiftFunctionKey = -3,
			KeyReservedForWindowsFunction = -4
		};
		public delegate void ProcessHotkeyPress( object sender, KeyEventArgs e );
		public event ProcessHotkeyPress HotkeyPressed;
		/// <summary>
		/// Raised from KeyUp only after Validate succeeds, with a new KeyEventArgs built from
		/// mHotkey.
		/// </summary>
		protected void OnHotkeyPress( KeyEventArgs e )
		{
			if( HotkeyPressed != null ) HotkeyPressed( this, e );
		}
		public delegate void ProcessClearOperation( object sender, KeyEventArgs e );
		public event ProcessClearOperation ClearOperation;
		protected void OnClearOperation( KeyEventArgs e )
		{
			if( ClearOperation != null ) ClearOperation( this, e );
		}
		public delegate void ProcessCancelOperation( object sender, EventArgs e );
		public event ProcessCancelOperation CancelOperation;
		protected void OnCancelOperation( EventArgs e )
		{
			if( CancelOperation != null ) CancelOperation( this, e );
		}
		public delegate void ProcessEnterOperation( object sender, EventArgs e );
		public event ProcessEnterOperation EnterOperation;
		protected void OnEnterOperation( EventArgs e )
		{
			if( EnterOperation != null ) EnterOperation( this, e );
		}
		public delegate void ProcessTabOperation( object sender, EventArgs e );
		public event ProcessTabOperation TabOperation;
		protected void OnTabOperation( EventArgs e )
		{
			if( TabOperation != null )TabOperation( this, e );
		}

		#endregion
		public HotKeyControl()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			ClearHotkey();
			this.AcceptsTab = true;
			InitKeySymbols();
			// InitErrorMessages fills the generic message table first, because Validate looks its
			// texts up by identifier.
			InitErrorMessages();
			InitSystemKeys();
		}		
		#region Dispose code
		/// <summary>
		/// Disposing the container also disposes the ErrorProvider that InitializeComponent created
		/// inside it.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion


		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			// 
			// errorProvider
			// 
			this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
			// 
			// HotKeyControl
			// 
			this.BackColor = System.Drawing.Color.White;
			this.ReadOnly = true;
			this.Size = new System.Drawing.Size(48, 20);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HotKeyControl_KeyDown);
			this.KeyPress += new KeyPressEventHandler( HotKeyControl_KeyPress );
			this.Leave+=new EventHandler( HotKeyControl_Leave );
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.HotKeyControl_KeyUp);

		}
		#region properties
		public bool ValidKey
		{
			get{ return mValidKey; }
		}
		public bool HandleErrors
		{
			get{ return mHandleErrors; }
			set{ mHandleErrors = value; }
		}
		public bool HandleKeyPress
		{
			get{ return mHandleKeyPress; }
			set{ mHandleKeyPress = value; }
		}
		public bool HandleAbort
		{
			get{ return mHandleAbort; }
			set{ mHandleAbort = value; }
		}
		public bool HandleClear
		{
			get{ return mHandleClear; }
			set{ mHandleClear = value; }
		}
		/// <summary>
		/// Builds the modifier text, then adds the key's symbol unless the key is itself a
		/// modifier. Example: Control|Shift|D5 gives the Ctrl label, then the Shift label, then
		/// "5", with no separator. Keys.None gives the Key.None resource text.
		/// </summary>
		public string GetHotkeyString( KeyEventArgs key )
		{
			string text = "";
			string keystring = "";
			text = GetModifierString( key );
			if (!IsModKey( key ))
			{
				if (mKeySymbols.ContainsKey( key.KeyCode ))
					keystring = (string)mKeySymbols[key.KeyCode];
				else
					keystring = key.KeyCode.ToString();
			}
			text += keystring;
			return text;
		}
		/// <summary>
		/// Uses Add, so each key may appear only once here; SetKeySymbol later replaces entries
		/// through the indexer.
		/// </summary>
		private void InitKeySymbols()
		{
			mKeySymbols.Add(Keys.D0, "0");
			mKeySymbols.Add(Keys.D1, "1");
			mKeySymbols.Add(Keys.D2, "2");
			mKeySymbols.Add(Keys.D3, "3");
			mKeySymbols.Add(Keys.D4, "4");
			mKeySymbols.Add(Keys.D5, "5");
			mKeySymbols.Add(Keys.D6, "6");
			mKeySymbols.Add(Keys.D7, "7");
			mKeySymbols.Add(Keys.D8, "8");
			mKeySymbols.Add(Keys.D9, "9");
			mKeySymbols.Add(Keys.Decimal, ".");
			mKeySymbols.Add(Keys.Add, "+");
			mKeySymbols.Add(Keys.Subtract, "-");
			mKeySymbols.Add(Keys.Multiply, "*");
			mKeySymbols.Add(Keys.Divide, "/");
			mKeySymbols.Add(Keys.OemBackslash, "\\");
			mKeySymbols.Add(Keys.OemCloseBrackets, "]");
			mKeySymbols.Add(Keys.Oemcomma, ",");
			mKeySymbols.Add(Keys.OemMinus, "-");
			mKeySymbols.Add(Keys.OemOpenBrackets, "[");
			mKeySymbols.Add(Keys.OemPeriod, ".");
			mKeySymbols.Add(Keys.OemPipe, "|");
			mKeySymbols.Add(Keys.Oemplus, "+");
			mKeySymbols.Add(Keys.OemQuestion, "?");
			mKeySymbols.Add(Keys.OemQuotes, "\"");
			mKeySymbols.Add(Keys.OemSemicolon, ";");
			mKeySymbols.Add(Keys.Oemtilde, "~");
			// Labels for the modifiers and for Keys.None come from string resources rather than
			// literals.
			string keystring = StaticManagers.StringManager.GetString("Key.Ctrl");
			mKeySymbols.Add(Keys.ControlKey, keystring);
			keystring = StaticManagers.StringManager.GetString("Key.Alt");
			mKeySymbols.Add(Keys.Menu, keystring);
			keystring = StaticManagers.StringManager.GetString("Key.Shift");
			mKeySymbols.Add(Keys.ShiftKey, keystring);
			keystring = StaticManagers.StringManager.GetString("Key.None");
			mKeySymbols.Add(Keys.None, keystring);
		}
		public void SetKeySymbol(Keys key, string symbol)
		{
			mKeySymbols[key] = symbol;
		}
		private void InitErrorList()
		{
			string errorMessage = StaticManagers.StringManager.GetString("GenericError.ModifierNeeded");
			mGenericErrorMessages.Add(ErrorMessageID.ModifierNeeded, errorMessage);
			errorMessage = StaticManagers.StringManager.GetString("GenericError.ShiftFunctionKey");
			mGenericErrorMessages.Add(ErrorMessageID.ShiftFunctionKey, errorMessage);
			errorMessage = StaticManagers.StringManager.GetString("GenericError.KeyReservedForWindowsFunction");
			mGenericErrorMessages.Add(ErrorMessageID.KeyReservedForWindowsFunction, errorMessage);
		}
		/// <summary>
		/// Each entry is an exact KeyData, so Left and Ctrl+Left are separate entries. Listing a
		/// combination again overwrites it with the same value.
		/// </summary>
		private void InitErrorMessages()
		{
			InitErrorList();
			SetKeyErrorMessage(Keys.Left);
			SetKeyErrorMessage(Keys.Left | Keys.Control);
			SetKeyErrorMessage(Keys.Right);
			SetKeyErrorMessage(Keys.Right | Keys.Control);
			SetKeyErrorMessage(Keys.Up);
			SetKeyErrorMessage(Keys.Up | Keys.Control);
			SetKeyErrorMessage(Keys.Down);
			SetKeyErrorMessage(Keys.Down | Keys.Control);
			SetKeyErrorMessage(Keys.Home);
			SetKeyErrorMessage(Keys.Home | Keys.Control);
			SetKeyErrorMessage(Keys.End);
			SetKeyErrorMessage(Keys.End | Keys.Control);
			SetKeyErrorMessage(Keys.PageUp);
			SetKeyErrorMessage(Keys.PageUp | Keys.Control);
			SetKeyErrorMessage(Keys.PageDown);
			SetKeyErrorMessage(Keys.PageDown | Keys.Control);
			SetKeyErrorMessage(Keys.Tab);
			SetKeyErrorMessage(Keys.Tab | Keys.Control);
			SetKeyErrorMessage(Keys.Control | Keys.C);
			SetKeyErrorMessage(Keys.Control | Keys.O);
			SetKeyErrorMessage(Keys.Control | Keys.P);
			SetKeyErrorMessage(Keys.Control | Keys.S);
			SetKeyErrorMessage(Keys.Control | Keys.V);
			SetKeyErrorMessage(Keys.Control | Keys.X);
			SetKeyErrorMessage(Keys.Control | Keys.Z);
			SetKeyErrorMessage(Keys.F1);
			SetKeyErrorMessage(Keys.Shift | Keys.F1);
			SetKeyErrorMessage(Keys.Shift | Keys.F10);
			SetKeyErrorMessage(Keys.Space);
			SetKeyErrorMessage(Keys.Alt | Keys.OemMinus);
			SetKeyErrorMessage(Keys.Alt | Keys.Subtract);
			SetKeyErrorMessage(Keys.Alt | Keys.Enter);
			SetKeyErrorMessage(Keys.Alt | Keys.Enter);
			SetKeyErrorMessage(Keys.Alt | Keys.F4);
			SetKeyErrorMessage(Keys.Alt | Keys.F6);
			SetKeyErrorMessage(Keys.Alt | Keys.PrintScreen);
			SetKeyErrorMessage(Keys.PrintScreen);
			SetKeyErrorMessage(Keys.Control | Keys.Escape);
			SetKeyErrorMessage(Keys.Control | Keys.F6);
			SetKeyErrorMessage(Keys.Control | Keys.Tab);
			SetKeyErrorMessage(Keys.Control | Keys.Alt | Keys.Delete);
			SetKeyErrorMessage(Keys.Alt | Keys.Back);
			SetKeyErrorMessage(Keys.Shift | Keys.Insert);
			SetKeyErrorMessage(Keys.Control | Keys.Insert);
			SetKeyErrorMessage(Keys.Shift | Keys.Delete);
			SetKeyErrorMessage(Keys.Enter);
			SetKeyErrorMessage(Keys.Control | Keys.Enter);
			SetKeyErrorMessage(Keys.Apps);
			SetKeyErrorMessage(Keys.LWin);
			SetKeyErrorMessage(Keys.RWin);
			SetKeyErrorMessage(Keys.F12);
			SetKeyErrorMessage(Keys.F13);
			SetKeyErrorMessage(Keys.LWin);
			SetKeyErrorMessage(Keys.Apps);
			SetKeyErrorMessage(Keys.Sleep);
			SetKeyErrorMessage(Keys.Apps);
			SetKeyErrorMessage(Keys.Sleep);
			SetKeyErrorMessage((Keys)94);
			SetKeyErrorMessage(Keys.Control | Keys.Sleep);
			SetKeyErrorMessage(Keys.Control | (Keys)94);
			SetKeyErrorMessage(Keys.Sleep);
			SetKeyErrorMessage(Keys.Apps);
			SetKeyErrorMessage(Keys.Shift | Keys.Sleep);
			SetKeyErrorMessage(Keys.Shift | Keys.Apps);
			SetKeyErrorMessage(Keys.LWin);
			SetKeyErrorMessage((Keys)94);
			SetKeyErrorMessage(Keys.LWin);
			SetKeyErrorMessage(Keys.Sleep);
			SetKeyErrorMessage(Keys.F12);
			SetKeyErrorMessage(Keys.F13);
			SetKeyErrorMessage(Keys.F12);
			SetKeyErrorMessage(Keys.F14);
			SetKeyErrorMessage(Keys.F12);
			SetKeyErrorMessage(Keys.F15);
			SetKeyErrorMessage(Keys.F12);
			SetKeyErrorMessage(Keys.F16);
			SetKeyErrorMessage(Keys.F16);
			SetKeyErrorMessage(Keys.F13);
			SetKeyErrorMessage(Keys.F16);
			SetKeyErrorMessage(Keys.F14);
			SetKeyErrorMessage(Keys.F16);
			SetKeyErrorMessage(Keys.F15);
			SetKeyErrorMessage(Keys.F16);
			SetKeyErrorMessage(Keys.F16);
			SetKeyErrorMessage(Keys.F12);
			SetKeyErrorMessage(Keys.F13);
			SetKeyErrorMessage(Keys.F12);
			SetKeyErrorMessage(Keys.F14);
			SetKeyErrorMessage(Keys.Escape);
			SetKeyErrorMessage(Keys.Back);
			SetKeyErrorMessage(Keys.CapsLock);
			SetKeyErrorMessage(Keys.BrowserHome);
			SetKeyErrorMessage(Keys.LaunchMail);
		}
		/// <summary>
		/// Matching uses the exact KeyData, so these keys count as system keys only when pressed
		/// with no modifiers. Keys.Return and Keys.Enter share one value and fill the same entry.
		/// </summary>
		private void InitSystemKeys()
		{
			SetSystemKey(Keys.Delete);
			SetSystemKey(Keys.Back);
			SetSystemKey(Keys.Escape);
			SetSystemKey(Keys.Enter);
			SetSystemKey(Keys.LWin);
			SetSystemKey(Keys.RWin);
			SetSystemKey(Keys.PrintScreen);
			SetSystemKey(Keys.Pause);
			SetSystemKey(Keys.PageUp);
			SetSystemKey(Keys.PageDown);
			SetSystemKey(Keys.Home);
			SetSystemKey(Keys.End);
			SetSystemKey(Keys.Insert);
			SetSystemKey(Keys.CapsLock);
			SetSystemKey(Keys.Scroll);
			SetSystemKey(Keys.Return);
			SetSystemKey(Keys.Tab);
		}
		public bool ModifiersNeeded
		{
			get{ return mModifiersNeeded; }
			set{ mModifiersNeeded = value; }
		}
		/// <summary>
		/// The getter returns a copy. The setter stores the value as both current and last, even if
		/// Validate then rejects it, so Escape returns to it.
		/// </summary>
		public KeyEventArgs Hotkey
		{
			get{ return new KeyEventArgs( mHotkey.KeyData ); }
			set
			{
				if( value == null ) throw new ArgumentNullException( "Hotkey" );
				mLastHotkey = new KeyEventArgs( value.KeyData );
				mHotkey = new KeyEventArgs( value.KeyData );
				Validate();
				SetTextBoxString( mHotkey );
			}
		}
		public void SetKeyErrorMessage( Keys key )
		{
			// Marks the combination reserved with the built-in KeyReservedForWindowsFunction
			// message.
			mErrorMessages[key] = ErrorMessageID.KeyReservedForWindowsFunction;
		} // SetKeyErrorMessage
		public void SetKeyErrorMessage( Keys key, string message )
		{
			mErrorMessages[key] = message;
		} // SetKeyErrorMessage
		/// <summary>
		/// The identifier must already be present in the generic message table, or the call throws.
		/// </summary>
		public void SetKeyErrorMessage( Keys key, int genericMessageIdentifier )
		{
			if (!mGenericErrorMessages.ContainsKey( genericMessageIdentifier ))
				throw new ArgumentOutOfRangeException( "genericMessageIdentifier", genericMessageIdentifier, "Identifier does not exist in the generic message table" );
			mErrorMessages[key] = genericMessageIdentifier;
		} // SetKeyErrorMessage
		public void SetSystemKey( Keys key )
		{
			mSystemKeys[key] = true;
		}
		/// <summary>
		/// Checks for null first, then a negative identifier, then an empty message.
		/// </summary>
		public void SetGenericErrorMessage( int identifier, string genericErrorMessage )
		{
			if (genericErrorMessage == null)
				throw new ArgumentNullException( "genericErrorMessage" );
			if (identifier < 0)
				throw new ArgumentOutOfRangeException( "identifier", identifier, "identifier must be >= 0." );
			if (genericErrorMessage.Length == 0)
				throw new ArgumentException( "The error message can't be empty", genericErrorMessage );
			mGenericErrorMessages[identifier] = genericErrorMessage;
		} // SetGenericErrorMessage
		/// <summary>
		/// Replaces the text of a built-in message; the enum value is the key Validate uses for
		/// lookups.
		/// </summary>
		public void SetGenericBuiltInErrorMessage( ErrorMessageID id, string genericErrorMessage )
		{
			if (genericErrorMessage == null)
				throw new ArgumentNullException( "genericErrorMessage" );
			if (genericErrorMessage.Length == 0)
				throw new ArgumentException( "The error message can't be empty", genericErrorMessage );
			mGenericErrorMessages[id] = genericErrorMessage;
		}
		/// <summary>
		/// Keys.None always counts as valid. mLastHotkey is left unchanged and no event is raised.
		/// </summary>
		public void ClearHotkey()
		{
			mValidKey = true;
			mHotkey = new KeyEventArgs( Keys.None );
			SetTextBoxString( new KeyEventArgs( Keys.None ) );
		}
		/// <summary>
		/// Afterwards the combination is judged only by the generic rules in Validate.
		/// </summary>
		public void RemoveErrorMessage( Keys key )
		{
			if (mErrorMessages.ContainsKey( key ))
				mErrorMessages.Remove( key );
		}
		#endregion properties
		#region Public methods
		/// <summary>
		/// True when the key itself is Ctrl, Alt or Shift, for example while only Ctrl is held
		/// (KeyData ControlKey|Control).
		/// </summary>
		private bool IsModKey( KeyEventArgs e )
		{
			// Normal Keys
			if(    e.KeyCode == Keys.Control
				|| e.KeyCode == Keys.ControlKey
				|| e.KeyCode == Keys.Alt
				|| e.KeyCode == Keys.Menu
				|| e.KeyCode == Keys.Shift
				|| e.KeyCode == Keys.ShiftKey ) return true;
			return false;
		} // IsModKey
		public bool IsSystemKey( KeyEventArgs e )
		{
			// An entry whose value is false does not count as a system key.
			return mSystemKeys.Contains( e.KeyData ) && (bool)mSystemKeys[e.KeyData];
		} // IsSystemKey
		/// <summary>
		/// Always appends the labels in the order Ctrl, Alt, Shift, whatever order they were
		/// pressed in, with no separators.
		/// </summary>
		private string GetModifierString( KeyEventArgs e )
		{
			string text = "";
			// Normal Keys
			if (e.Control)
			{
				if (mKeySymbols.ContainsKey( Keys.ControlKey ))
					text += (string)mKeySymbols[Keys.ControlKey];
				else
					text += Keys.ControlKey.ToString();
			}
			if (e.Alt)
			{
				if (mKeySymbols.ContainsKey( Keys.Menu ))
					text += (string)mKeySymbols[Keys.Menu];
				else
					text += Keys.Menu.ToString();
			}
			if (e.Shift) 
			{
				if (mKeySymbols.ContainsKey( Keys.ShiftKey ))
					text += (string)mKeySymbols[Keys.ShiftKey];
				else
					text += Keys.ShiftKey.ToString();
			}
			return text;
		} // GetModifierString
		#endregion public methods
		#region Event handlers
		/// <summary>
		/// Clears validity and any shown error on every key. System keys are not shown here, so the
		/// current display stays until KeyUp handles them. Handled stops the base TextBox from
		/// processing the key.
		/// </summary>
		private void HotKeyControl_KeyDown( object sender, KeyEventArgs e )
		{
			mValidKey = false;
			errorProvider.SetError( this, "" );
			if (!IsSystemKey( e ))
			{
				mHotkey = new KeyEventArgs( e.KeyData );
				SetTextBoxString( mHotkey );
			}
			e.Handled = true;
		} // KeyDown event handler
		/// <summary>
		/// Validation waits until no modifier is held. Trace: Ctrl down shows the Ctrl label; A
		/// down stores Control|A; A up with Ctrl still held does nothing; Ctrl up has Modifiers 0,
		/// so Validate runs on Control|A and HotkeyPressed fires if it passed.
		/// </summary>
		private void HotKeyControl_KeyUp( object sender, KeyEventArgs e )
		{
			UpdateTextBoxString( e );
			if (IsSystemKey( e ))
				HandleSystemKey( e );
			else
			{
				if (e.Modifiers == 0)
				{
					Validate();
					if (mValidKey)
						OnHotkeyPress( new KeyEventArgs( mHotkey.KeyData ) );
				}
			}
			e.Handled = true;
		} // KeyUp event handler
		private void HotKeyControl_KeyPress( object sender, KeyPressEventArgs e )
		{
			 // Stops character input, so the text changes only through SetTextBoxString and
			 // UpdateTextBoxString.
			 e.Handled = true; // internal event processing only, supress actual keypress event
		}
		private void HotKeyControl_Leave( object sender, EventArgs e)
		{

			// A combination of modifiers only is discarded when focus leaves; a valid key becomes
			// the value Escape restores.
			if (IsModKey( mHotkey ))
				ClearHotkey();
			if (mValidKey)
				mLastHotkey = new KeyEventArgs( mHotkey.KeyData );
		}
		#endregion Event handlers
		#region Private methods
		private void SetTextBoxString( KeyEventArgs e )
		{
			this.Text = GetHotkeyString( e );
		}
		/// <summary>
		/// Acts only while both the released key and the captured hotkey are modifiers. Example:
		/// with Ctrl+Shift held, releasing Shift leaves Modifiers at Control, so only the Ctrl
		/// label shows. Releasing Ctrl then leaves no modifiers, so the hotkey is cleared.
		/// </summary>
		private void UpdateTextBoxString( KeyEventArgs e )
		{
			if (IsModKey( e ) && IsModKey( mHotkey ))
			{
				if (e.Modifiers != 0) // The hotkey combo wasn't complete
					this.Text = GetModifierString( e );
				else // All the modifiers have been released and the hotkey wasn't completed
					ClearHotkey();
			}
		}
		/// <summary>
		/// Checks run in order. Keys.None is valid. Any entry in mErrorMessages makes the key
		/// invalid. Shift alone with a key is valid only for F1 to F24. No modifiers fails when
		/// mModifiersNeeded is true. Anything else is valid unless the key is a bare modifier.
		/// Example: Shift+A gives the ShiftFunctionKey message, Shift+F5 passes, and Ctrl+Shift+A
		/// reaches the last branch and passes.
		/// </summary>
		private bool Validate()
		{
			mValidKey = false;
			string errormsg = "";
			errorProvider.SetError( this, "" );
			if (mHotkey.KeyData == Keys.None)
			{
				mValidKey = true; // hotkeys that are None explicitly to clear the hotkey
			}
			else if (mErrorMessages.Contains( mHotkey.KeyData ))
			{
				// Int and ErrorMessageID entries are resolved through the generic table, and
				// string entries are used as the message itself.
				if (mErrorMessages[mHotkey.KeyData] is int || mErrorMessages[mHotkey.KeyData] is ErrorMessageID)
					errormsg = (string)mGenericErrorMessages[mErrorMessages[mHotkey.KeyData]];
				else if (mErrorMessages[mHotkey.KeyData] is string)
					errormsg = (string)mErrorMessages[mHotkey.KeyData];
			}
			else
			{
				// Shift pressed alone (ShiftKey|Shift) skips the function-key switch and fails in
				// the last branch, which leaves the message empty.
				if (mHotkey.KeyCode != Keys.ShiftKey && mHotkey.Modifiers == Keys.Shift)
					switch (mHotkey.KeyCode) 
					{
						case Keys.F1:
						case Keys.F2:
						case Keys.F3:
						case Keys.F4:
						case Keys.F5:
						case Keys.F6:
						case Keys.F7:
						case Keys.F8:
						case Keys.F9:
						case Keys.F10:
						case Keys.F11:
						case Keys.F12:
						case Keys.F13:
						case Keys.F14:
						case Keys.F15:
						case Keys.F16:
						case Keys.F17:
						case Keys.F18:
						case Keys.F19:
						case Keys.F20:
						case Keys.F21:
						case Keys.F22:
						case Keys.F23:
						case Keys.F24:
							mValidKey = true; break;
						default:
							errormsg = (string)mGenericErrorMessages[ErrorMessageID.ShiftFunctionKey]; break;
					}
				else if (mHotkey.Modifiers == Keys.None && mModifiersNeeded)
					errormsg = (string)mGenericErrorMessages[ErrorMessageID.ModifierNeeded];
				else if (!IsModKey( mHotkey ))
					mValidKey = true;
			}
			// Selecting the text marks a rejected combination in the box.
			if (!mValidKey)
				this.SelectAll();
			// The provider was cleared at the start, so with HandleErrors false it stays empty.
			if (HandleErrors)
				errorProvider.SetError( this, errormsg );
			return mValidKey;
		} // Validate
		/// <summary>
		/// Back and Delete clear the hotkey. Escape reverts to mLastHotkey. Enter only revalidates.
		/// Tab raises TabOperation. Any other system key is captured combined with Alt. Example:
		/// Home becomes Alt|Home, which has no entry in mErrorMessages, has a modifier and is not a
		/// modifier key, so it passes and shows the Alt label followed by "Home".
		/// </summary>
		private void HandleSystemKey( KeyEventArgs key )
		{
			switch (key.KeyCode)
			{
				case Keys.Back:
				case Keys.Delete:
					if (HandleClear)
					{
						mHotkey = new KeyEventArgs( Keys.None );
						Validate();
						SetTextBoxString( mHotkey );
					}
					OnClearOperation( new KeyEventArgs( Keys.None ) );
					break;
				case Keys.Escape:
					if (HandleAbort)
					{
						mHotkey = new KeyEventArgs( mLastHotkey.KeyData );
						Validate();
						SetTextBoxString( mHotkey );
					}
					this.OnCancelOperation( new EventArgs() );
					break;
				case Keys.Enter:
					Validate();                       
					break;
				case Keys.Tab:  
					this.OnTabOperation( new EventArgs() );
					break;
				default:
					mHotkey = new KeyEventArgs( key.KeyCode | Keys.Alt );
					Validate();
					SetTextBoxString( mHotkey);
					break;
			}
		} // HandleSystemKey
	}	// HotkeyControl
	#endregion Private methods
	
}	// SolleNix
