using System;
using System.Runtime.InteropServices;

namespace rWallpaper.Win32Api
{
    /// <summary>
    /// 窗口消息：热键
    /// </summary>
    class Message
    {
        public const int WM_HOTKEY = 0x0312;
        [DllImport("user32.dll")]
        public static extern bool RegisterHotKey(IntPtr hwnd, int id, int modifiers, int key);
        [DllImport("user32.dll")]
        public static extern bool UnregisterHotKey(IntPtr hwnd, int id);
    }
}
