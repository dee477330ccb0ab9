using  System;
using  System.Drawing;
using  System.Windows.Forms;
using  Matrox.PowerDesk.Settings;
using  Matrox.PowerDesk.Win32Wrapper;
using  System.Drawing.Imaging;

namespace Matrox.PowerDesk.ScreenCapture
{
	/// <summary>Provides multiple functions to capture and store to disk and clipboard</summary>
	public class Capture
	{
		/// <summary>Takes a snapshot of the screen defined by a rectangle.</summary>
		/// <param name="rect">The rectangle to capture</param>
		/// <returns>An image of the capture</returns>
		public static Image  GetImage(Rectangle  rect)
		{
			Image  image=null;
			
			// An empty rectangle returns null rather than a zero-sized bitmap, so callers must
			// check for null.
			if(!rect.IsEmpty)
			{
				Graphics  desktopGraphics=Graphics.FromHwnd(Win32Windows.GetDesktopWindow());
				
				// Creating the bitmap from the desktop Graphics gives it the screen's resolution;
				// rect.X and rect.Y are the source position in desktop coordinates.
				image=new Bitmap(rect.Width,rect.Height,desktopGraphics);
				Graphics  imageGraphics=Graphics.FromImage(image);
				IntPtr  imageHdc=imageGraphics.GetHdc();
				
				IntPtr  hdc=desktopGraphics.GetHdc();
				
				// Copy from the desktop to the image.
				Win32Gdi.BitBlt(imageHdc,0,0,
					rect.Width,rect.Height,
					hdc,rect.X,rect.Y,
					Win32Gdi.TernaryRasterOperations.SRCCOPY);
			    
				
                // Both device contexts must be released before the image is used elsewhere,
                // because GDI+ cannot draw on a Graphics while its HDC is held.
                desktopGraphics.ReleaseHdc(hdc);
				imageGraphics.ReleaseHdc(imageHdc);
				desktopGraphics.Dispose();
				imageGraphics.Dispose();
			}
			return image;
		}


		/// <summary>Save an image to a file on disk</summary>
		/// <param name="fileName">Full path and filename</param>
		/// <param name="image">The image to save</param>
		/// <param name="format">The image format</param>
		public static void  SaveImageToFile(String  fileName,Image  image,ImageFormat  format)
		{
			// A null image is skipped silently; Save errors such as a bad path propagate to the
			// caller.
			if(image!=null)
				image.Save(fileName,format);
		}

		/// <summary>Save the desktop or a portion of it to a file on disk</summary>
		public static void  SaveToFile()
		{
			ISettingsEditor settings=UserSettings.GetSettingsEditor();

			// Select the area to delimit the capture
			FormDesktopAreaSelection  formScreenCaptureSelect=new FormDesktopAreaSelection(
				Desktop.Area,
				1f,
				true);

			// The dialog's result is not checked: a cancelled selection is expected to leave
			// SelectedImage null.
			formScreenCaptureSelect.ShowDialog();

			Image  image=formScreenCaptureSelect.SelectedImage;
			formScreenCaptureSelect.Dispose();

			if(image!=null)
			{
				SaveFileDialog  sfd=new SaveFileDialog();

				sfd.AddExtension=true;
				sfd.Filter="Windows Bitmap (*.bmp)|*.bmp|JPEG (*.jpg)|*.jpg|Gif (*.gif)|*.gif|Tiff (*.tiff)|*.tiff|PNG (*.png)|*.png";

				object  o;
				o=settings.GetSetting("ScreenCapture.SaveDialog.FilterIndex");

				// Saved settings are applied only when present, so the first run keeps the dialog
				// defaults.
				if(o!=null)
					sfd.FilterIndex=((int)o);

				o=settings.GetSetting("ScreenCapture.InitialDirectory");

				if(o!=null)
					sfd.InitialDirectory=(string) o;


				if(sfd.ShowDialog()==DialogResult.OK)
				{
					// The index and folder are stored only after OK, so a cancelled save keeps the
					// previous choices.
					settings.SetSetting("ScreenCapture.SaveDialog.FilterIndex",sfd.FilterIndex);
					settings.SetSetting("ScreenCapture.InitialDirectory",System.IO.Path.GetDirectoryName(sfd.FileName));

					ImageFormat  format=ImageFormat.Bmp;

					// FilterIndex is 1-based and follows the order of entries in Filter, so both
					// must change together; any other value keeps Bmp.
					switch(sfd.FilterIndex)
					{
						case 1:
							format=ImageFormat.Bmp;
							break;
						case 2:
							format=ImageFormat.Jpeg;
							break;
						case 3:
							format=ImageFormat.Gif;
							break;
						case 4:
							format=ImageFormat.Tiff;
							break;
						case 5: 
							format=ImageFormat.Png;
							break;
					}

					SaveImageToFile(sfd.FileName,image,format);
				}
				sfd.Dispose();
				image.Dispose();
			}
		}

		/// <summary>Put an image on the clipboard</summary>
		public static void  SaveImageToClipBoard(Image  image)
		{
			ToClipBoard  tcb=new ToClipBoard(image);

			// Clipboard access requires a single-threaded apartment thread, so the copy runs
			// through STA.Invoke.
			STA.Invoke(new System.Threading.ThreadStart(tcb.ToClip));
		}

		private class  ToClipBoard
		{
			private Image  mImage;

			public ToClipBoard(Image  image)
			{
				mImage=image;
			}

			public void  ToClip()
			{
				// Passing true keeps the picture on the clipboard after this process exits. The
				// picture is offered in the Bitmap format by name, which Mono's clipboard needs.
				Clipboard.SetDataObject(new DataObject(DataFormats.Bitmap,mImage),true);
			}
		}

		/// <summary>Make a snapshot of the desktop or a portion of it and put it on the clipboard</summary>
		public static void  SaveToClipBoard()
		{
			// Select the area to delimit the capture
			FormDesktopAreaSelection  formScreenCaptureSelect=new FormDesktopAreaSelection(
				Desktop.Area,
				1f,
				true);

			formScreenCaptureSelect.ShowDialog();

			Image  image=formScreenCaptureSelect.SelectedImage;
			formScreenCaptureSelect.Dispose();

			if(image!=null)
			{
				SaveImageToClipBoard(image);
			}
		}
	}
}
