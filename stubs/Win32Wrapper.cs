// Stand-in for the Windows API wrapper: hotkey registration recorded per window and id, window
// styles kept per handle, screen copies through System.Drawing. Not the Windows API.
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;

namespace Matrox.PowerDesk.Win32Wrapper
{
    public class Win32System
    {
        private const int ERROR_HOTKEY_ALREADY_REGISTERED = 1409;
        private const int ERROR_HOTKEY_NOT_REGISTERED = 1419;

        // "window/id" -> "modifiers/key"
        private static Hashtable mHotkeys = new Hashtable();
        private static int mLastError = 0;

        /// <summary>
        /// Fails when the key combination is already registered, as on Windows.
        /// </summary>
        public static bool RegisterHotKey(IntPtr hWnd, int id, uint modifiers, uint virtualKey)
        {
            lock (mHotkeys)
            {
                string key = modifiers + "/" + virtualKey;
                if (mHotkeys.ContainsValue(key))
                {
                    mLastError = ERROR_HOTKEY_ALREADY_REGISTERED;
                    return false;
                }
                mHotkeys[hWnd + "/" + id] = key;
                return true;
            }
        }

        public static bool UnregisterHotKey(IntPtr hWnd, int id)
        {
            lock (mHotkeys)
            {
                string slot = hWnd + "/" + id;
                if (!mHotkeys.ContainsKey(slot))
                {
                    mLastError = ERROR_HOTKEY_NOT_REGISTERED;
                    return false;
                }
                mHotkeys.Remove(slot);
                return true;
            }
        }

        public static int GetLastError()
        {
            return mLastError;
        }

        /// <summary>
        /// Only traces that a restart was asked for.
        /// </summary>
        public static bool ExitWindows()
        {
            Trace.WriteLine("Stand-in Windows API: a restart of the session was asked for");
            return true;
        }
    }

    public class Win32Windows
    {
        private static Hashtable mStyles = new Hashtable();

        /// <summary>
        /// The desktop window: the handle Graphics.FromHwnd takes for the whole screen.
        /// </summary>
        public static IntPtr GetDesktopWindow()
        {
            return IntPtr.Zero;
        }

        public static int GetWindowLong(IntPtr hWnd, int index)
        {
            lock (mStyles)
            {
                object style = mStyles[hWnd + "/" + index];
                return (style == null) ? 0 : (int)style;
            }
        }

        /// <summary>
        /// Returns the previous value, as on Windows.
        /// </summary>
        public static int SetWindowLong(IntPtr hWnd, int index, int value)
        {
            lock (mStyles)
            {
                int previous = GetWindowLong(hWnd, index);
                mStyles[hWnd + "/" + index] = value;
                return previous;
            }
        }
    }

    public class Win32Gdi
    {
        public enum TernaryRasterOperations
        {
            SRCCOPY = 0x00CC0020
        }

        /// <summary>
        /// Copies the screen area at the source position into the destination, a real screen copy.
        /// </summary>
        public static bool BitBlt(IntPtr hdcDest, int xDest, int yDest, int width, int height, IntPtr hdcSrc, int xSrc, int ySrc, TernaryRasterOperations rop)
        {
            using (Graphics graphics = Graphics.FromHdc(hdcDest))
            {
                graphics.CopyFromScreen(xSrc, ySrc, xDest, yDest, new Size(width, height));
            }
            return true;
        }
    }
}
