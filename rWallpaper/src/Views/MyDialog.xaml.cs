/*
 * Shows an exit confirmation that is hidden, not closed, after each answer, so one instance can be
 * shown again. The choice is reported through the windowAccpet event, with isOK true for OK.
 */
using System;
using System.Windows;

namespace rWallpaper.Views
{
    /// <summary>
    /// 对话框的选择结果
    /// </summary>
    public class MyMessageBoxEvent : EventArgs
    {
        public bool isOK { get; set; }
    }

    /// <summary>
    /// 是否退出的对话框，选择后隐藏，可以再次打开
    /// </summary>
    public partial class MyDialog : Window
    {
        public delegate void WindowAccpet(object sender, MyMessageBoxEvent e);
        public event WindowAccpet windowAccpet;

        public MyDialog()
        {
            InitializeComponent();
        }

        //隐藏对话框并通知选择结果
        void Answer(bool isOK)
        {
            Hide();
            if (windowAccpet != null)
            {
                windowAccpet(this, new MyMessageBoxEvent { isOK = isOK });
            }
        }

        private void okBtn_Click(object sender, RoutedEventArgs e)
        {
            Answer(true);
        }

        private void cancelBtn_Click(object sender, RoutedEventArgs e)
        {
            Answer(false);
        }

        //关闭按钮当作取消，对话框只隐藏
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // IsVisible tells the user's close button apart from a close while the dialog is
            // already hidden. Only the first case is cancelled and turned into a Cancel answer;
            // the second goes through.
            if (IsVisible)
            {
                e.Cancel = true;
                Answer(false);
            }
        }
    }
}
