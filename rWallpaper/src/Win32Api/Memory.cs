/*
 * Exposes one kernel32 call, which MainWindowVM's timer uses to shrink the working set about once
 * a minute.
 */
using System;
using System.Runtime.InteropServices;

namespace rWallpaper.Win32Api
{
    class Memory
    {
        //min和max都为-1时，把进程的工作集尽量换出
        [DllImport("kernel32.dll")]
        public static extern bool SetProcessWorkingSetSize(IntPtr process, IntPtr min, IntPtr max);
    }
}
