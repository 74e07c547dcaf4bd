/*
 * Base class for the views, adding a Title dependency property that each view can set or bind in
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Console_Configuration_Tool.Views
{
    public class BaseView : UserControl
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(BaseView));

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
    }
}
