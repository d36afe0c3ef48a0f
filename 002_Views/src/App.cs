using System;
using System.Windows;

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
            new App { ShutdownMode = ShutdownMode.OnMainWindowClose }.Run(new Views.MainWindow());
        }
    }
}
