/*
 * Wraps the user32 GetWindowLong and SetWindowLong calls to set a window's extended style. Style
 * names WS_EX_TOOLWINDOW, which keeps a window out of Alt+Tab, and WS_EX_LAYERED.
 */
using System;
using System.Runtime.InteropServices;


namespace rWallpaper.Win32Api
{
    class WindowsStyle
    {
        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        public static extern int GetWindowLong(IntPtr hwnd, int index);
        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        public static extern int SetWindowLong(IntPtr hwnd, int index, int newValue);
        // Windows API constant 
        const int GWL_EXSTYLE = (-20);
        const int WS_EX_TOOLWINDOW = 0x00000080;
        const int WS_EX_LAYERED = 0x00080000;
        const int WS_EX_TRANSPARENT = 0x00000020;
        public static void ChangeStyle(IntPtr handle, int style)
        {
            // This replaces the whole extended style rather than OR-ing into it, so any flag not
            // in style is cleared.
            WindowsStyle.SetWindowLong(handle, GWL_EXSTYLE, style);
        }
        public enum Style
        {
            DisappearInAltTab = WS_EX_TOOLWINDOW,
            Nromal = WS_EX_LAYERED,
        }

    }
}
