/*
 * Holds player state for data binding: volume, a playlist of strings, the current index and a
 * status code, and each setter notifies listeners through the base class's RaisePropertyChanged.
 * currentText is computed from _current and _status when read. Its setter ignores the value and
 * only raises the change notice, so the current and status setters assign null to it to refresh
 * any bound text.
 */
using System.Collections.ObjectModel;
namespace rWallpaper.Models
{
    public class Media : Com.NotificationObject
    {
        /// <summary>
        /// 音量
        /// </summary>
        private double _volumn;
        public double volumn
        {
            set
            {
                _volumn = value;
                RaisePropertyChanged("volumn");
            }
            get
            {
                return _volumn;
            }
        }

        /// <summary>
        /// 播放列表
        /// </summary>
        private ObservableCollection<string> _playList;
        public ObservableCollection<string> playList
        {
            set
            {
                _playList = value;
                RaisePropertyChanged("playList");
            }
            get
            {
                return _playList;
            }
        }


        /// <summary>
        /// -1 means nothing is selected, and any negative index makes currentText report "没有播放".
        /// </summary>
        private int _current = -1;
        public int current
        {
            set
            {
                _current = value;
                // Assigning to currentText only fires its change notice, so bound text is
                // recomputed from the new index.
                currentText = null;
                RaisePropertyChanged("current");
            }
            get
            {
                return _current;
            }
        }


        public string currentText
        {
            get
            {
                // The index is shown one-based: _current 0 with _status 1 gives "第1个  暂停". A valid
                // index with a status outside 0 to 2 falls through to "没有播放".
                if (_current >= 0)
                {
                    string str = string.Format("第{0}个  ", _current + 1);
                    if (_status == 0)
                    {
                        return str + "正在播放";
                    }
                    else
                        if (_status == 1)
                        {
                            return str + "暂停";
                        }
                        else
                            if (_status == 2)
                            {
                                return str + "停止";
                            }

                }
                return "没有播放";
            }
            set
            {
                // The assigned value is discarded; the getter always derives the text afresh.
                RaisePropertyChanged("currentText");
            }
        }
        public int _status = 2;
        /// <summary>
        /// 状态
        /// 0为播放，1为暂停，2为停止
        /// </summary>
        public int status
        {
            set
            {
                _status = value;
                currentText = null;
            }
            get
            {
                return _status;
            }
        }

    }
}
