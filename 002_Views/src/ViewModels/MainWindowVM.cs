using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interop;
using System.Windows.Media;
using rWallpaper.Models;
using rWallpaper.Win32Api;

namespace rWallpaper.ViewModels
{
    public class MainWindowVM : Com.NotificationObject
    {
        //设置
        public Setting setting { get; private set; }

        //播放列表、当前项、音量和状态
        public Media media
        {
            get
            {
                return setting.media;
            }
        }

        Window wallpaper;//桌面图标后面的壁纸窗口
        MediaElement mediaElement;
        Com.Hotkey hotkey;

        public MainWindowVM()
        {
            setting = Setting.Load(Setting.path);
        }

        //创建壁纸窗口，挂上主窗口的消息，开始播放
        public void Init(IntPtr handle)
        {
            mediaElement = new MediaElement { LoadedBehavior = MediaState.Manual, UnloadedBehavior = MediaState.Manual };
            mediaElement.MediaEnded += MediaElement_MediaEnded;
            mediaElement.SetBinding(MediaElement.VolumeProperty, new Binding("volumn") { Source = media });
            wallpaper = new Window { WindowStyle = WindowStyle.None, ResizeMode = ResizeMode.NoResize, ShowInTaskbar = false, Background = Brushes.Black, Content = mediaElement };
            wallpaper.Show();
            IntPtr wallpaperHandle = new WindowInteropHelper(wallpaper).Handle;
            WindowsStyle.ChangeStyle(wallpaperHandle, (int)WindowsStyle.Style.DisappearInAltTab);
            Desktop.SetParent(wallpaperHandle, Desktop.GetWorkerW());
            System.Drawing.Rectangle screen = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
            System.Drawing.Rectangle all = System.Windows.Forms.SystemInformation.VirtualScreen;
            Desktop.MoveWindow(wallpaperHandle, screen.X - all.X, screen.Y - all.Y, screen.Width, screen.Height, true);

            HwndSource.FromHwnd(handle).AddHook(WndProc);
            hotkey = new Com.Hotkey(handle);
            setting.PropertyChanged += Setting_PropertyChanged;
            if (setting.isHotKey)
            {
                hotkey.Register();
            }
            if (media.playList.Count > 0)
            {
                Play(Math.Max(media.current, 0));
            }
        }

        //设置改变时立即生效并保存
        void Setting_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "isHotKey")
            {
                if (setting.isHotKey)
                {
                    hotkey.Register();
                }
                else
                {
                    hotkey.Unregister();
                }
            }
            setting.Save(Setting.path);
        }

        //主窗口的消息：热键
        IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == Message.WM_HOTKEY)
            {
                Command(wParam.ToInt32(), null);
            }
            return IntPtr.Zero;
        }

        //执行命令，id是右键菜单命令的末位：1开始，2暂停，4上一个，5下一个
        public void Command(int id, string path)
        {
            switch (id)
            {
                case 1:
                    Start(null);
                    break;
                case 2:
                    Pause(null);
                    break;
                case 4:
                    MediaElement_MediaEnded(0, null);
                    break;
                case 5:
                    MediaElement_MediaEnded(1, null);
                    break;
            }
        }

        //播放列表中的第index个
        void Play(int index)
        {
            media.current = index;
            mediaElement.Source = new Uri(media.playList[index]);
            mediaElement.Position = TimeSpan.Zero;
            mediaElement.Play();
            media.status = 0;
        }

        //添加视频，path为null时用对话框选择
        public void Add(string path)
        {
            string[] files = { path };
            if (path == null)
            {
                Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog { Multiselect = true, Filter = "视频|*.mp4;*.wmv;*.avi;*.mkv;*.mov|所有文件|*.*" };
                if (dialog.ShowDialog() != true)
                {
                    return;
                }
                files = dialog.FileNames;
            }
            foreach (string file in files)
            {
                media.playList.Add(file);
            }
            if (media.status != 0)
            {
                Play(media.playList.Count - files.Length);
            }
        }

        //开始，从当前项继续播放
        public void Start(object o)
        {
            if (media.playList.Count > 0)
            {
                if (media.status == 2)
                {
                    Play(Math.Max(media.current, 0));
                }
                else
                {
                    mediaElement.Play();
                    media.status = 0;
                }
            }
        }

        //暂停
        public void Pause(object o)
        {
            if (media.playList.Count > 0)
            {
                mediaElement.Pause();
                media.status = 1;
            }
        }

        //sender为0是上一个，为1是下一个，为MediaElement时是视频播放结束，播放下一个
        public void MediaElement_MediaEnded(object sender, RoutedEventArgs e)
        {
            int count = media.playList.Count;
            if (count > 0)
            {
                if (sender is 0)
                {
                    Play(media.current > 0 ? media.current - 1 : count - 1);
                }
                else
                {
                    Play((media.current + 1) % count);
                }
            }
        }

        //保存设置，移除热键，关闭壁纸窗口
        public void Close()
        {
            setting.Save(Setting.path);
            hotkey.Unregister();
            wallpaper.Close();
            Desktop.RefreshWallpaper();
        }
    }
}
