/*
 * Supplies the About page with the running assembly's version and a command that opens the licence
 * window.
 */
using System;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Console_Configuration_Tool.Views;
namespace Console_Configuration_Tool.ViewModels
{
    public class AboutViewModel : ViewModelBase
    {
        public AboutViewModel()
        {
            EulaClickedCommand = new RelayCommand(EulaClicked);
            // Version.ToString() gives all four parts of the version, such as 1.2.0.0.
            ApplicationVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        private string applicationVersion;
        public string ApplicationVersion { get
            {return applicationVersion; }
            set { 
                 applicationVersion = value;
                 RaisePropertyChanged("ApplicationVersion");
                }
        }

        public RelayCommand EulaClickedCommand { get; private set; }

        private void EulaClicked()
        {
            EulaWindow window = new EulaWindow();
            // Show is non-modal and a new window is created on each click, so repeated clicks open
            // several licence windows.
            window.Show();
        }
    }
}
