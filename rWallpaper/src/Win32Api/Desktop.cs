/*
 * Wraps user32 calls that place a window behind the desktop icons, detect a full-screen foreground
 * window and reapply the system wallpaper. GetWorkerW and RefreshWallpaper bracket the wallpaper
 * window's life: the first gives the parent it is attached to, and the second repaints the desktop
 * after it closes.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace rWallpaper.Win32Api
{
    //桌面：把窗口放到桌面图标后面，检测全屏
    class Desktop
    {
        public delegate bool EnumWindowsProc(IntPtr hwnd, IntPtr lParam);
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindow(string className, string windowName);
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindowEx(IntPtr parent, IntPtr childAfter, string className, string windowName);
        [DllImport("user32.dll")]
        public static extern IntPtr SendMessageTimeout(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, int flags, int timeout, out IntPtr result);
        [DllImport("user32.dll")]
        public static extern bool EnumWindows(EnumWindowsProc proc, IntPtr lParam);
        [DllImport("user32.dll")]
        public static extern IntPtr SetParent(IntPtr child, IntPtr newParent);
        [DllImport("user32.dll")]
        public static extern bool MoveWindow(IntPtr hwnd, int x, int y, int width, int height, bool repaint);
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern bool SystemParametersInfo(int action, int param, StringBuilder value, int winIni);
        [DllImport("user32.dll")]
        public static extern IntPtr GetForegroundWindow();
        [DllImport("user32.dll")]
        public static extern bool GetWindowRect(IntPtr hwnd, out RECT rect);
        public struct RECT
        {
            public int Left, Top, Right, Bottom;
        }
        const int SPI_GETDESKWALLPAPER = 0x0073;
        const int SPI_SETDESKWALLPAPER = 0x0014;

        //让Progman在桌面图标后面生成WorkerW，并返回它
        public static IntPtr GetWorkerW()
        {
            IntPtr result;
            // Waits at most 1000 ms for Progman to answer before the search below.
            SendMessageTimeout(FindWindow("Progman", null), 0x052C, IntPtr.Zero, IntPtr.Zero, 0, 1000, out result);
            IntPtr workerW = IntPtr.Zero;
            // The callback always returns true, so every top-level window is visited. For a window
            // hosting SHELLDLL_DefView, the WorkerW that follows it among the top-level windows is
            // taken. If several windows match, the last one wins; if none does, the result is
            // IntPtr.Zero.
            EnumWindows((hwnd, lParam) =>
            {
                if (FindWindowEx(hwnd, IntPtr.Zero, "SHELLDLL_DefView", null) != IntPtr.Zero)
                {
                    workerW = FindWindowEx(IntPtr.Zero, hwnd, "WorkerW", null);
                }
                return true;
            }, IntPtr.Zero);
            return workerW;
        }

        //前台窗口不是桌面，并且盖住了它所在的整个屏幕
        public static bool IsFullScreen()
        {
            IntPtr hwnd = GetForegroundWindow();
            RECT rect;
            GetWindowRect(hwnd, out rect);
            // The desktop itself hosts SHELLDLL_DefView and is excluded. Contains requires the
            // window to cover the whole screen: on a 1920x1080 screen, a window from (-8,-8) to
            // (1928,1088) counts, while one only 1040 high does not.
            return FindWindowEx(hwnd, IntPtr.Zero, "SHELLDLL_DefView", null) == IntPtr.Zero
                && Rectangle.FromLTRB(rect.Left, rect.Top, rect.Right, rect.Bottom).Contains(Screen.FromHandle(hwnd).Bounds);
        }

        //重新设置系统壁纸，让桌面恢复原来的样子
        public static void RefreshWallpaper()
        {
            // 260 characters is the classic path limit, and Capacity tells the call how large the
            // buffer is.
            StringBuilder wallpaper = new StringBuilder(260);
            SystemParametersInfo(SPI_GETDESKWALLPAPER, wallpaper.Capacity, wallpaper, 0);
            SystemParametersInfo(SPI_SETDESKWALLPAPER, 0, wallpaper, 0);
        }
    }
}
