/*
 * Main window where any left mouse press not handled by a child control starts DragMove, so the
 * whole window can be dragged.
 */
using System.Windows;
using System.Windows.Input;

namespace Console_Configuration_Tool.Views
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
    }
}
