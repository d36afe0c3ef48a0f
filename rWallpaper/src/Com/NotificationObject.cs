/*
 * Base class for the settings and view model. Each setter calls RaisePropertyChanged with its own
 * property name, and the call does nothing when no handler is attached.
 */
using System.ComponentModel;

namespace rWallpaper.Com
{
    /// <summary>
    /// 属性改变通知的基类
    /// </summary>
    public class NotificationObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
