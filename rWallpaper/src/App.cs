/*
 * Starts a single instance. A second launch finds the first one by its window title, forwards its
 * arguments over WM_COPYDATA and exits. Otherwise it shows the main window and runs the arguments
 * as a command once the window has loaded.
 */
using System;
using System.Windows;
using rWallpaper.Win32Api;

namespace rWallpaper
{
    /// <summary>
    /// 程序入口
    /// </summary>
    public class App : Application
    {
        [STAThread]
        public static void Main(string[] args)
        {
            //已经在运行时，把命令交给它后结束
            IntPtr running = Desktop.FindWindow(null, "rWallpaper");
            if (running != IntPtr.Zero)
            {
                if (args.Length > 0)
                {
                    // WndProc splits this text on '\n' back into the same argument array.
                    Message.SendText(running, string.Join("\n", args));
                }
                return;
            }
            App app = new App { ShutdownMode = ShutdownMode.OnMainWindowClose };
            Views.MainWindow window = new Views.MainWindow();
            if (args.Length > 0)
            {
                window.Loaded += delegate { window.vm.Command(args); };
            }
            app.Run(window);
        }
    }
}
