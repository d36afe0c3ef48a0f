/*
 * Sends and reads text between two rWallpaper processes with WM_COPYDATA, and declares the hotkey
 * calls. App sends a second launch's arguments, and MainWindowVM's WndProc reads them.
 */
using System;
using System.Runtime.InteropServices;

namespace rWallpaper.Win32Api
{
    //窗口消息：热键，程序间传文字
    class Message
    {
        public const int WM_HOTKEY = 0x0312;
        public const int WM_COPYDATA = 0x004A;
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpData;
        }
        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hwnd, int msg, IntPtr wParam, ref COPYDATASTRUCT data);
        [DllImport("user32.dll")]
        public static extern bool RegisterHotKey(IntPtr hwnd, int id, int modifiers, int key);
        [DllImport("user32.dll")]
        public static extern bool UnregisterHotKey(IntPtr hwnd, int id);

        //用WM_COPYDATA把文字发给窗口
        public static void SendText(IntPtr hwnd, string text)
        {
            // cbData counts UTF-16 bytes including the terminating null: "ab" gives (2 + 1) * 2 =
            // 6.
            COPYDATASTRUCT data = new COPYDATASTRUCT { cbData = (text.Length + 1) * 2, lpData = text };
            // SendMessage waits for the receiver, so the marshalled string stays valid while it is
            // read.
            SendMessage(hwnd, WM_COPYDATA, IntPtr.Zero, ref data);
        }

        //读出WM_COPYDATA收到的文字
        public static string ReadText(IntPtr lParam)
        {
            return ((COPYDATASTRUCT)Marshal.PtrToStructure(lParam, typeof(COPYDATASTRUCT))).lpData;
        }
    }
}
