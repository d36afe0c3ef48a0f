/*
 * Holds the user's options and playlist, and saves and loads them as XML. Each bool or index
 * setter raises PropertyChanged, which MainWindowVM uses to apply and save a change at once.
 * Changes inside media raise nothing here, so they are written only by a later Save. Load never
 * throws: a missing or unreadable file gives a new default Setting.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml.Serialization;

namespace rWallpaper.Models
{
    public class Setting : Com.NotificationObject
    {
        //设置文件
        public static readonly string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "rWallpaper", "setting.xml");

        //启动时最小化
        private bool _isAutoMin;
        public bool isAutoMin
        {
            set { _isAutoMin = value; RaisePropertyChanged("isAutoMin"); }
            get { return _isAutoMin; }
        }
        //热键
        private bool _isHotKey;
        public bool isHotKey
        {
            set { _isHotKey = value; RaisePropertyChanged("isHotKey"); }
            get { return _isHotKey; }
        }
        //回收内存
        private bool _isRecycleMemory;
        public bool isRecycleMemory
        {
            set { _isRecycleMemory = value; RaisePropertyChanged("isRecycleMemory"); }
            get { return _isRecycleMemory; }
        }
        //开机启动
        private bool _isStartUp;
        public bool isStartUp
        {
            set { _isStartUp = value; RaisePropertyChanged("isStartUp"); }
            get { return _isStartUp; }
        }
        //随机播放
        private bool _isRandomPlay;
        public bool isRandomPlay
        {
            set { _isRandomPlay = value; RaisePropertyChanged("isRandomPlay"); }
            get { return _isRandomPlay; }
        }
        //检测全屏
        private bool _isDetectFullScreen;
        public bool isDetectFullScreen
        {
            set { _isDetectFullScreen = value; RaisePropertyChanged("isDetectFullScreen"); }
            get { return _isDetectFullScreen; }
        }
        //显示壁纸的屏幕
        private int _multiScreenIndex;
        /// <summary>
        /// Index into Screen.AllScreens. Apply falls back to the primary screen when the index is
        /// past the end, for example 1 after a second monitor is unplugged.
        /// </summary>
        public int multiScreenIndex
        {
            set { _multiScreenIndex = value; RaisePropertyChanged("multiScreenIndex"); }
            get { return _multiScreenIndex; }
        }

        //右键菜单
        private bool _isContextMenu;
        public bool isContextMenu
        {
            set { _isContextMenu = value; RaisePropertyChanged("isContextMenu"); }
            get { return _isContextMenu; }
        }

        //播放列表、当前项和音量
        public Media media { get; set; }

        public Setting()
        {
            // These defaults serve both a fresh start and a failed Load: half volume and an empty
            // list.
            media = new Media { volumn = 0.5, playList = new ObservableCollection<string>() };
        }

        //保存设置
        public void Save(string file)
        {
            // Needed on the first save, when the rWallpaper folder does not exist yet; File.Create
            // then overwrites any earlier file.
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (FileStream stream = File.Create(file))
            {
                new XmlSerializer(typeof(Setting)).Serialize(stream, this);
            }
        }

        //读取设置，文件不存在或读不出时用默认设置
        public static Setting Load(string file)
        {
            try
            {
                using (FileStream stream = File.OpenRead(file))
                {
                    return (Setting)new XmlSerializer(typeof(Setting)).Deserialize(stream);
                }
            }
            catch (Exception)
            {
                return new Setting();
            }
        }
    }
}
