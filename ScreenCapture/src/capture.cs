using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Threading;
using System.IO;

public class ScreenCapture
{
	public static Image CaptureRegion(Rectangle rctArea)
	{
		Image imgScreenArea = null; //image to return

		// An empty rectangle returns null, so every caller must handle a null image.
		if (rctArea.IsEmpty == false) //check whether area rectangle is empty or not
		{
			Graphics gr = Graphics.FromHwnd(DesktopWindow.GetHandle()); //get screen graphics
			// Building the bitmap from the screen Graphics gives it the screen's resolution. Its
			// pixel size is exactly the region's Width by Height.
			imgScreenArea = new Bitmap(rctArea.Width, rctArea.Height, gr);
			Graphics grpTarget = Graphics.FromImage(imgScreenArea);
			IntPtr ptrSrc = gr.GetHdc();
			IntPtr ptrDest = grpTarget.GetHdc();
			// The bitmap's DC is the BitBlt target and the screen DC is the source. SRCCOPY copies
			// the pixels unchanged, so the region at (X, Y) lands at (0, 0) in the bitmap.
			NativeGdi.BitBlt(ptrDest, 0, 0, rctArea.Width, rctArea.Height, ptrSrc,
							rctArea.X, rctArea.Y, 0x00CC0020 /* SRCCOPY */);
			// Both DCs must be released before either Graphics object or the bitmap is used again.
			// GDI+ calls on a Graphics fail while its HDC is held.
			gr.ReleaseHdc(ptrSrc);
			grpTarget.ReleaseHdc(ptrDest);
			gr.Dispose();
			grpTarget.Dispose();
		}

		return imgScreenArea;
	}


	//save image to file
	public static void SaveImage(string filename, Image image, ImageFormat format)
	{
		if (image != null)
		{
			// The format is applied as given and is not checked against the file name's extension.
			image.Save(filename , format);
		}
	}

    
	//save current image to the file choose by user
	public static void SaveScreenshotAs()
	{
        ISettingsStore iniFile = SettingsManager.GetSettings(); //access ini file

		//select screen area to capture
		CapturePreviewForm screenRegion = new CapturePreviewForm(CaptureSource.GetArea(), 1.0f, true);
		screenRegion.ShowDialog();
		// The result is null when no region was picked, and nothing is saved then.
		Image imgScreenArea = screenRegion.GetSelectedImage();
		screenRegion.Dispose();

		//save captured image
		if (imgScreenArea != null)
		{
			SaveFileDialog dlgSave = new SaveFileDialog();
			dlgSave.AddExtension = true;
			dlgSave.Filter = "Windows Bitmap (*.bmp)|*.bmp" +
				"|JPEG (*.jpg)|*.jpg" +
				"|Gif (*.gif)|*.gif" +
				"|Tiff (*.tiff)|*.tiff" +
				"|PNG (*.png)|*.png";

            //get old filter index for save dialog
            object settingIndex = ((SettingsStore)iniFile).GetSetting("ScreenCapture.SaveDialog.FilterIndex");
            if (settingIndex != null)
            {
                // The unboxing cast only works if the stored value is a boxed int. Any other
                // stored type throws InvalidCastException.
                dlgSave.FilterIndex = (int) settingIndex;
            }            

            object settingLastPath = ((SettingsStore)iniFile).GetSetting("ScreenCapture.InitialDirectory");
            if (settingLastPath != null)
            {
                dlgSave.InitialDirectory = (string) settingLastPath;
            }

			if (dlgSave.ShowDialog() == DialogResult.OK)
			{
                //save last save dialog filter index for next time
                iniFile.SetSetting("ScreenCapture.SaveDialog.FilterIndex", dlgSave.FilterIndex);
                iniFile.SetSetting("ScreenCapture.InitialDirectory", Path.GetDirectoryName(dlgSave.FileName));

				ImageFormat imgFormat = ImageFormat.Bmp;
				// FilterIndex is 1-based and follows the order of the Filter string above.
				// Reordering the filters means changing these cases too. Any unmatched index falls
				// back to Bmp.
				switch (dlgSave.FilterIndex) 
				{
					case 1: imgFormat = ImageFormat.Bmp; break;
					case 2: imgFormat = ImageFormat.Jpeg; break;
					case 3: imgFormat = ImageFormat.Gif; break;
					case 4: imgFormat = ImageFormat.Tiff; break;
					case 5: imgFormat = ImageFormat.Png; break;
				}
				ScreenCapture.SaveImage(dlgSave.FileName, imgScreenArea, imgFormat);
			}
		}
	}


	//helper class to save image to the clipboard
    private class ClipboardImageCopier  //生成一个类对象，用来作为线程函数，下一函数static void CopyToClipboard(Image image)中有使用
    {
        private Image image;
        /// <summary>
        /// The image is held in a field so that Copy fits ThreadStart, which takes no parameters.
        /// </summary>
        public ClipboardImageCopier(Image image) { this.image = image; }

        public void Copy()
        {
            // Passing true keeps the image on the clipboard after this process exits. Clipboard
            // calls need an STA thread.
            Clipboard.SetDataObject(image, true); //把图像保存在系统剪贴板中
        }
    }

	//save image to the clipboard
	static public void CopyToClipboard(Image image)
	{
		System.Threading.ThreadStart thdStarter = new System.Threading.ThreadStart(new ClipboardImageCopier(image).Copy);
		ThreadHelper.RunInSta(thdStarter);
	}


	//save current image to the clipboard
	public static void CaptureToClipboard()
	{
		CapturePreviewForm screenRegion = new CapturePreviewForm(CaptureSource.GetArea(), 1.0f, true);
		screenRegion.ShowDialog();
		Image imgScreenArea = screenRegion.GetSelectedImage();
		screenRegion.Dispose();

		//inform other thread to save clipboard data
		if (imgScreenArea != null)
		{
			CopyToClipboard(imgScreenArea);
		}    
	}

} //class ScreenCapture

//
// hotkey item implementation
//
public class HotkeysPlugin : System.MarshalByRefObject, IHotkeysPlugin
{
	#region Private Fields
	private IHotkeyItem[] _items;
	#endregion      

	#region Constructor
	/// <summary>
	/// ctor
	/// </summary>
	public HotkeysPlugin()
	{
		//fill items array
		this._items = new IHotkeyItem[2];
		_items[0] = new HotkeysPlugin.ToFileHotkeyItem();
        _items[1] = new HotkeysPlugin.ToClipHotkeyItem();
	}
	#endregion

	#region Public Methods and Properties
	bool IHotkeysPlugin.Stop()
	{
		// There is nothing to release, so stopping always succeeds.
		return true;
	}

    //hotkey items array
	IHotkeyItem[] IHotkeysPlugin.Items
	{
		// A shallow clone stops callers from replacing entries in the plugin's own array, but they
		// still receive the same item objects.
		get { return (IHotkeyItem[])_items.Clone(); }
	}

    //caption              
	string IHotkeysPlugin.Caption
	{
		get
        {          
            return StringResources.Resources.GetString("HotkeysPlugin.Caption");
        }
	}

	string IHotkeysPlugin.PluginDescriptor
	{
		get { return "ScreepCapture"; }
	}
	#endregion

    /// <summary>
    /// Hotkey item #1: Save screen capture to the file
    /// </summary>
	//
	// plugin hotkey item to save screen capture to the file
	//
	internal class ToFileHotkeyItem : System.MarshalByRefObject, IHotkeyItem
	{
		string IHotkeyItem.Name
		{
			get
            {
                return StringResources.Resources.GetString("HotkeysItem.ToFile.Name");
            }
		}

		string IHotkeyItem.Description
		{
            get
            {
                return StringResources.Resources.GetString("HotkeysItem.ToFile.Description");
            }
		}

		string IHotkeyItem.ItemDescriptor
		{
			get { return "ToFile"; }
		}

		IHotkeyItem[] IHotkeyItem.SubItems
		{
			// A new empty array means no sub-items, never null.
			get { return new IHotkeyItem[0]; }
		}

		void IHotkeyItem.Activate()
		{
            global::ScreenCapture.SaveScreenshotAs();
		}
	} //inner class ToFileHotkeyItem


    /// <summary>
    /// Hotkey item #2: Copy screen capture to the clip board
    /// </summary>
    internal class ToClipHotkeyItem : System.MarshalByRefObject, IHotkeyItem
    {
        string IHotkeyItem.Name
        {
            get
            {
                return StringResources.Resources.GetString("HotkeysItem.ToClip.Name");
            }
        }

        string IHotkeyItem.Description
        {
            get
            {
                return StringResources.Resources.GetString("HotkeysItem.ToClip.Description");
            }
        }

        string IHotkeyItem.ItemDescriptor
        {
            get { return "ToClip"; }
        }

        IHotkeyItem[] IHotkeyItem.SubItems
        {
            get { return new IHotkeyItem[0]; }
        }

        void IHotkeyItem.Activate()
        {
            global::ScreenCapture.CaptureToClipboard();
        }
    } //inner class ToClipHotkeyItem  
   
    internal class StringResources
    {
        /// <summary>
        /// The base name must match the embedded resource's name. Otherwise GetString throws
        /// MissingManifestResourceException.
        /// </summary>
        internal static System.Resources.ResourceManager Resources //用来管理资源文件
            = new System.Resources.ResourceManager("Matrox.PowerDesk.ScreenCapture.Strings", 
            System.Reflection.Assembly.GetExecutingAssembly()); //GetExecutingAssembly----获取当前正在执行，其代码位于调用堆栈上方方法的程序集。
    }
   
} //class HotkeysPlugin
