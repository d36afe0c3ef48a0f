/*
 * Ties the main window to MainWindowVM, which the constructor sets as DataContext, and adds a tray
 * icon whose context menu forwards playback actions to the view model. Window_Loaded builds the
 * exit dialog and the tray icon, then passes the window handle to vm.Init. Later handlers use md
 * and notifyicon, so they rely on Loaded having run. Minimizing hides the window, and the tray
 * double-click or settings item brings it back. Quitting goes through the dialog, whose accept
 * event closes the window; Window_Closing then disposes the tray icon and closes the view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Interop;
using System.Drawing;


namespace rWallpaper.Views
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        public ViewModels.MainWindowVM vm;
        System.Windows.Forms.NotifyIcon notifyicon;
        rWallpaper.Views.MyDialog md;//程序退出的对话框
        rWallpaper.Com.Hotkey hotkey;//热键
        public MainWindow()
        {
            InitializeComponent();

            vm = new ViewModels.MainWindowVM();
            DataContext = vm;
        }

        //是否退出对话框选择确定以后
        void Md_windowAccpet(object sender, rWallpaper.Views.MyMessageBoxEvent e)
        {
            // Cancelling leaves the window open and the app running.
            if (e.isOK)
            {
                Close();
            }
        }

        //托盘右键添加点击
        void Notifyicon_AddClick(object sender, EventArgs e)
        {
            vm.Add(null);
        }

        //托盘右键暂停点击
        void Notifyicon_PauseClick(object sender, EventArgs e)
        {
            vm.Pause(null);
        }

        //托盘右键开始点击
        void Notifyicon_StartClick(object sender, EventArgs e)
        {
            vm.Start(null);
        }

        //托盘右键下一首点击
        void Notifyicon_NextClick(object sender, EventArgs e)
        {
            // Next and previous both go through the view model's MediaEnded handler. They differ
            // only by the sender argument: 1 here and 0 in the previous handler.
            vm.MediaElement_MediaEnded(1, null);
        }

        //托盘右键上一首点击
        void Notifyicon_PrevClick(object sender, EventArgs e)
        {
            vm.MediaElement_MediaEnded(0, null);

        }

        //窗口关闭时进行资源回收
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // notifyicon is created in Window_Loaded, so this assumes the window finished loading.
            notifyicon.Dispose();
            vm.Close();
        }

        //窗口加载时初始化对话框和托盘图标
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            md = new rWallpaper.Views.MyDialog();
            md.Owner = this;
            md.windowAccpet += new rWallpaper.Views.MyDialog.WindowAccpet(Md_windowAccpet);
            notifyicon = new System.Windows.Forms.NotifyIcon();
            // The path is resolved against the WinForms startup folder, so the .ico must sit in an
            // Images folder beside the executable.
            notifyicon.Icon = System.Drawing.Icon.ExtractAssociatedIcon(System.Windows.Forms.Application.StartupPath + "\\Images\\logo_16.ico");
            notifyicon.Visible = true;
            notifyicon.DoubleClick += Notifyicon_DoubleClick;

            System.Windows.Forms.MenuItem m2Pre = new System.Windows.Forms.MenuItem("上一个");
            m2Pre.Click += Notifyicon_PrevClick;
            System.Windows.Forms.MenuItem m2Next = new System.Windows.Forms.MenuItem("下一个");
            m2Next.Click += Notifyicon_NextClick;
            System.Windows.Forms.MenuItem m2Start = new System.Windows.Forms.MenuItem("开始");
            m2Start.Click += Notifyicon_StartClick;
            System.Windows.Forms.MenuItem m2Stop = new System.Windows.Forms.MenuItem("暂停");
            m2Stop.Click += Notifyicon_PauseClick;
            System.Windows.Forms.MenuItem m2Add = new System.Windows.Forms.MenuItem("添加");
            m2Add.Click += Notifyicon_AddClick;
            // The five playback items become a submenu under "控制".
            System.Windows.Forms.MenuItem m1 = new System.Windows.Forms.MenuItem("控制", new System.Windows.Forms.MenuItem[] { m2Pre, m2Next, m2Start, m2Stop, m2Add });

            System.Windows.Forms.MenuItem m2 = new System.Windows.Forms.MenuItem("设置");
            m2.Click += Notifyicon_SettingClick;
            System.Windows.Forms.MenuItem m3 = new System.Windows.Forms.MenuItem("退出");
            m3.Click += Notifyicon_ExitClick;

            // Top-level tray menu order: the control submenu, then settings, then exit.
            System.Windows.Forms.MenuItem[] mlist = { m1, m2, m3 };
            //托管控制右键弹窗
            notifyicon.ContextMenu = new System.Windows.Forms.ContextMenu(mlist);

            // Called here rather than in the constructor because WindowInteropHelper.Handle is
            // zero until the window's native source exists, which it does by Loaded.
            vm.Init(new WindowInteropHelper(this).Handle);
            if (vm.setting.isAutoMin)
            {
                // This raises Window_StateChanged, which hides the window, so with isAutoMin the
                // app starts showing only the tray icon.
                WindowState = System.Windows.WindowState.Minimized;
            }
        }

        //托盘图标双击
        void Notifyicon_DoubleClick(object sender, EventArgs e)
        {
            // A hidden window is shown and restored. A visible one is minimized, which hides it
            // through Window_StateChanged. A collapsed window matches neither branch.
            if (Visibility == Visibility.Hidden)
            {
                Show();
                WindowState = System.Windows.WindowState.Normal;
            }
            else
                if (Visibility == Visibility.Visible)
                {
                    WindowState = System.Windows.WindowState.Minimized;
                }
        }

        //托盘右键退出点击
        void Notifyicon_ExitClick(object sender, EventArgs e)
        {
            Quit();
        }

        //托盘设置点击
        void Notifyicon_SettingClick(object sender, EventArgs e)
        {
            // Only reveals a hidden window; if it is already visible, nothing happens.
            if (Visibility == Visibility.Hidden)
            {
                Show();
                WindowState = System.Windows.WindowState.Normal;
            }
        }

        //窗口状态改变
        private void Window_StateChanged(object sender, EventArgs e)
        {
            if (WindowState == System.Windows.WindowState.Minimized)
            {
                // Hiding removes the window from the taskbar, leaving the tray icon as the way
                // back.
                Hide();
            }
        }

        private void title_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            DragMove();
        }

        //关于对话框
        private void aboutBtn_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("rWallpaper\n版本 Beta v1.5.1.0\n(C) 2016 raltato团队。\n保留所有权利。\n\n如有任何疑问或者发现任何BUG请联系\nhttp://raltato.example");
        }

        //窗口最小化
        private void close_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Minimizes rather than exits, so the window goes to the tray.
            WindowState = System.Windows.WindowState.Minimized;
        }

        //窗口关闭按钮
        private void quitBtn_Click(object sender, RoutedEventArgs e)
        {
            Quit();
        }


        void Quit()
        {
            // The dialog is modal. The window closes only when it raises windowAccpet with isOK
            // true, which Md_windowAccpet handles.
            md.ShowDialog();
        }
    }
}
