/*
 * Drives the video wallpaper: a borderless window holding a MediaElement becomes a child of the
 * desktop's WorkerW, so it shows behind the icons. Setting changes reach Apply through
 * PropertyChanged and are saved at once. Hotkeys and forwarded command lines arrive through
 * WndProc and end in Command, which maps an id onto Add, Start, Pause or a step through the
 * playlist. A one-second timer pauses for full-screen windows and trims memory. Init must run
 * before any call reaches the player, because it sets the fields those methods use.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Win32;
using rWallpaper.Models;
using rWallpaper.Win32Api;
using Forms = System.Windows.Forms;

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

        //屏幕列表：屏幕1，屏幕2……
        public string[] screens { get; private set; }

        Window wallpaper;//桌面图标后面的壁纸窗口
        IntPtr wallpaperHandle;
        MediaElement mediaElement;
        Com.Hotkey hotkey;
        Random random = new Random();
        /// <summary>
        /// Set only when the timer itself paused, so a pause the user chose is not undone when the
        /// full-screen window goes away.
        /// </summary>
        bool isFullScreenPaused;//是检测全屏暂停的
        /// <summary>
        /// Counts ticks only while isRecycleMemory is on, because the &amp;&amp; skips the
        /// increment otherwise.
        /// </summary>
        int seconds;

        public MainWindowVM()
        {
            setting = Setting.Load(Setting.path);
            screens = Forms.Screen.AllScreens.Select((screen, i) => "屏幕" + (i + 1)).ToArray();
        }

        //创建壁纸窗口，挂上主窗口的消息，开始播放
        public void Init(IntPtr handle)
        {
            mediaElement = new MediaElement { LoadedBehavior = MediaState.Manual };
            mediaElement.MediaEnded += MediaElement_MediaEnded;
            // The player's volume follows any change to media.volumn through this binding.
            mediaElement.SetBinding(MediaElement.VolumeProperty, new Binding("volumn") { Source = media });
            wallpaper = new Window { WindowStyle = WindowStyle.None, ResizeMode = ResizeMode.NoResize, ShowInTaskbar = false, Background = Brushes.Black, Content = mediaElement };
            wallpaper.Show();
            // The handle exists only after Show has created the window.
            wallpaperHandle = new WindowInteropHelper(wallpaper).Handle;
            WindowsStyle.ChangeStyle(wallpaperHandle, (int)WindowsStyle.Style.DisappearInAltTab);
            // Reparenting under WorkerW puts the video behind the desktop icons; MoveWindow in
            // Apply then positions it inside that parent.
            Desktop.SetParent(wallpaperHandle, Desktop.GetWorkerW());

            HwndSource.FromHwnd(handle).AddHook(WndProc);
            hotkey = new Com.Hotkey(handle);
            // Order matters: wallpaperHandle and hotkey must be set before these run.
            // isContextMenu is left out, so startup does not launch the elevated helper.
            foreach (string name in new[] { "multiScreenIndex", "isHotKey", "isStartUp" })
            {
                Apply(name);
            }
            setting.PropertyChanged += Setting_PropertyChanged;
            DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            timer.Tick += Timer_Tick;
            timer.Start();
            if (media.playList.Count > 0)
            {
                // current is -1 when nothing has been played yet, so Max starts at the first item.
                Play(Math.Max(media.current, 0));
            }
        }

        //设置改变时立即生效并保存
        void Setting_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Apply(e.PropertyName);
            setting.Save(Setting.path);
        }

        //让设置生效
        void Apply(string name)
        {
            switch (name)
            {
                case "multiScreenIndex":
                    //铺满选定的屏幕，没有这个屏幕时用主屏幕
                    Forms.Screen[] all = Forms.Screen.AllScreens;
                    // Coordinates are relative to the virtual screen's top-left. With a secondary
                    // monitor at x = -1920 and the primary at 0, VirtualScreen.X is -1920, so the
                    // primary screen is placed at x = 1920.
                    System.Drawing.Rectangle screen = (setting.multiScreenIndex < all.Length ? all[setting.multiScreenIndex] : Forms.Screen.PrimaryScreen).Bounds;
                    System.Drawing.Rectangle desktop = Forms.SystemInformation.VirtualScreen;
                    Desktop.MoveWindow(wallpaperHandle, screen.X - desktop.X, screen.Y - desktop.Y, screen.Width, screen.Height, true);
                    break;
                case "isHotKey":
                    if (setting.isHotKey)
                    {
                        hotkey.Register();
                    }
                    else
                    {
                        hotkey.Unregister();
                    }
                    break;
                case "isStartUp":
                    // CreateSubKey opens the Run key or creates it. The path is quoted so that a
                    // folder name with spaces still starts.
                    RegistryKey run = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run");
                    if (setting.isStartUp)
                    {
                        run.SetValue("rWallpaper", "\"" + Forms.Application.ExecutablePath + "\"");
                    }
                    else
                    {
                        run.DeleteValue("rWallpaper", false);
                    }
                    run.Close();
                    break;
                case "isContextMenu":
                    //以管理员身份运行MyContextMenu.exe，用户拒绝时继续运行
                    try
                    {
                        Process.Start(new ProcessStartInfo(Forms.Application.StartupPath + "\\MyContextMenu.exe", setting.isContextMenu.ToString()) { Verb = "runas" });
                    }
                    catch (Win32Exception)
                    {
                    }
                    break;
            }
        }

        //每秒检测全屏，每分钟回收内存
        void Timer_Tick(object sender, EventArgs e)
        {
            // Detection runs only when it is enabled. When it is off, isFullScreen is false, so a
            // pause made by the timer is undone on the next tick.
            bool isFullScreen = setting.isDetectFullScreen && Desktop.IsFullScreen();
            // Only a playing video (status 0) is paused, so a pause or stop the user chose is left
            // alone and is not later resumed.
            if (isFullScreen && media.status == 0)
            {
                Pause(null);
                isFullScreenPaused = true;
            }
            else
                if (!isFullScreen && isFullScreenPaused)
                {
                    isFullScreenPaused = false;
                    Start(null);
                }
            // Sixty counted ticks of one second each put about a minute between collections.
            if (setting.isRecycleMemory && ++seconds % 60 == 0)
            {
                GC.Collect();
                Memory.SetProcessWorkingSetSize(Process.GetCurrentProcess().Handle, (IntPtr)(-1), (IntPtr)(-1));
            }
        }

        //主窗口的消息：热键，另一个rWallpaper传来的命令
        IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == Message.WM_HOTKEY)
            {
                // wParam carries the id given to RegisterHotKey, and Hotkey chose those ids to
                // match Command's cases.
                Command(wParam.ToInt32(), null);
            }
            else
                if (msg == Message.WM_COPYDATA)
                {
                    Command(Message.ReadText(lParam).Split('\n'));
                }
            return IntPtr.Zero;
        }

        //执行右键菜单的命令："777770" "文件"添加，"777771"开始，"777772"暂停，"777774"上一个，"777775"下一个
        public void Command(string[] args)
        {
            int code;
            // A first argument that is not a number leaves code at 0, giving id -777770, which
            // matches no case and is ignored. For example, "777770" "C:\a.mp4" becomes Command(0,
            // "C:\a.mp4").
            int.TryParse(args[0], out code);
            Command(code - 777770, args.Length > 1 ? args[1] : null);
        }

        //执行命令，id是右键菜单命令的末位：0添加，1开始，2暂停，4上一个，5下一个
        public void Command(int id, string path)
        {
            switch (id)
            {
                case 0:
                    Add(path);
                    break;
                case 1:
                    Start(null);
                    break;
                case 2:
                    Pause(null);
                    break;
                case 4:
                    // The numbers 0 and 1 are passed as the sender to select the previous or the
                    // next item.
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
            // A single given path becomes a one-item array, so both cases share the loop below.
            string[] files = { path };
            if (path == null)
            {
                OpenFileDialog dialog = new OpenFileDialog { Multiselect = true, Filter = "视频|*.mp4;*.wmv;*.avi;*.mkv;*.mov|所有文件|*.*" };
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
            // When nothing is playing, playback jumps to the first added file: with 3 items and 2
            // added, Count is 5 and Play(3) starts the first new one. While a video plays, the
            // additions just queue.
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
                // Status 2 restarts the current item from the beginning through Play; any other
                // status resumes the player where it is.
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

        //sender为0是上一个，为1是下一个，为MediaElement时是视频播放结束，播放下一个（随机播放时随机选一个）
        public void MediaElement_MediaEnded(object sender, RoutedEventArgs e)
        {
            int count = media.playList.Count;
            if (count > 0)
            {
                if (sender is 0)
                {
                    // Going back wraps from the first item to the last: with 4 items and current
                    // 0, index 3 plays.
                    Play(media.current > 0 ? media.current - 1 : count - 1);
                }
                else
                {
                    // Going forward wraps to 0 after the last item, and a current of -1 also gives
                    // 0. Random mode may pick the same item again.
                    Play(setting.isRandomPlay ? random.Next(count) : (media.current + 1) % count);
                }
            }
        }

        //保存设置，移除热键，关闭壁纸窗口
        public void Close()
        {
            // Saving here also writes media changes such as the volume or the current item, which
            // PropertyChanged does not cover.
            setting.Save(Setting.path);
            hotkey.Unregister();
            wallpaper.Close();
            Desktop.RefreshWallpaper();
        }
    }
}
