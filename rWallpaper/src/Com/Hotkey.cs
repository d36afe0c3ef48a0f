/*
 * Registers and removes four global Ctrl+Alt+arrow hotkeys on one window. The two static arrays
 * are index-aligned, so keys[i] fires ids[i], and WndProc passes that id as wParam into Command.
 * There, 4 and 5 step through the playlist, and 1 and 2 start and pause.
 */
using System;
using rWallpaper.Win32Api;

namespace rWallpaper.Com
{
    //全局热键：Ctrl+Alt+方向键
    public class Hotkey
    {
        const int MOD_ALT = 0x0001;
        const int MOD_CONTROL = 0x0002;
        // 热键的id是右键菜单命令的末位：4上一个，5下一个，1开始，2暂停
        static readonly int[] ids = { 4, 5, 1, 2 };
        // 左、右、上、下
        static readonly int[] keys = { 0x25, 0x27, 0x26, 0x28 };
        IntPtr handle;

        public Hotkey(IntPtr handle)
        {
            this.handle = handle;
        }

        //注册热键
        public void Register()
        {
            for (int i = 0; i < ids.Length; i++)
            {
                Message.RegisterHotKey(handle, ids[i], MOD_CONTROL | MOD_ALT, keys[i]);
            }
        }

        //移除热键
        public void Unregister()
        {
            foreach (int id in ids)
            {
                Message.UnregisterHotKey(handle, id);
            }
        }
    }
}
