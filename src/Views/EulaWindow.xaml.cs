/*
 * Window holding a browser control for the licence text; its button simply closes it.
 */
using System.Windows;

namespace Console_Configuration_Tool.Views
{
    public partial class EulaWindow : Window
    {
        public EulaWindow()
        {
            InitializeComponent();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
