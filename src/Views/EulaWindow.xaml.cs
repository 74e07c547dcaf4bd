/*
 * Window holding a browser control for the licence text shipped as /Resources/Eula.html; its
 * button simply closes it.
 */
using System.Windows;

namespace Console_Configuration_Tool.Views
{
    public partial class EulaWindow : Window
    {
        public EulaWindow()
        {
            InitializeComponent();
            browserCtrl.NavigateToStream(Application.GetResourceStream(new System.Uri("/Resources/Eula.html", System.UriKind.Relative)).Stream);
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
