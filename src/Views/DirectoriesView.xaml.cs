/*
 * Lets the user browse for the audio, GPS, image and sounds folders and the crossmute text file
 * instead of typing them. Each button opens a Windows API Code Pack dialog that starts from the
 * path already in its TextBox. On OK the chosen path replaces the text and is pushed straight to
 * the bound source. Cancelling leaves both the text and the bound value unchanged.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Console_Configuration_Tool.Views
{
    public partial class DirectoriesView : BaseView
    {
        public DirectoriesView()
        {
            InitializeComponent();
        }

        private void AudioDirectory_OnClick(object sender, RoutedEventArgs e)
        {
            var dialog = new CommonOpenFileDialog();
            dialog.InitialDirectory = audioDirectoryTextbox.Text;
            // Switches the dialog to folder selection, and EnsurePathExists only lets an existing
            // path be confirmed.
            dialog.IsFolderPicker = true;
            dialog.EnsurePathExists = true;

            if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
            {
                audioDirectoryTextbox.Text = dialog.FileName;
                // A TextBox binding by default updates its source when focus leaves, so
                // UpdateSource is called to write the picked folder to the source immediately.
                audioDirectoryTextbox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            }
        }

        private void GpsDirectory_OnClick(object sender, RoutedEventArgs e)
        {
            var dialog = new CommonOpenFileDialog();
            dialog.InitialDirectory = gpsDirectoryTextbox.Text;
            dialog.IsFolderPicker = true;
            dialog.EnsurePathExists = true;

            if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
            {
                gpsDirectoryTextbox.Text = dialog.FileName;
                gpsDirectoryTextbox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            }
        }

        private void ImageDirectory_OnClick(object sender, RoutedEventArgs e)
        {
            var dialog = new CommonOpenFileDialog();
            dialog.InitialDirectory = imageDirectoryTextbox.Text;
            dialog.IsFolderPicker = true;
            dialog.EnsurePathExists = true;

            if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
            {
                imageDirectoryTextbox.Text = dialog.FileName;
                imageDirectoryTextbox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            }
        }

        private void SoundsDirectory_OnClick(object sender, RoutedEventArgs e)
        {
            var dialog = new CommonOpenFileDialog();
            dialog.InitialDirectory = soundsDirectoryTextbox.Text;
            dialog.IsFolderPicker = true;
            dialog.EnsurePathExists = true;

            if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
            {
                soundsDirectoryTextbox.Text = dialog.FileName;
                soundsDirectoryTextbox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            }
        }

        private void CrossmuteFile_OnClick(object sender, RoutedEventArgs e)
        {
            var currentFile = crossmuteFileTextbox.Text;
            var dialog = new CommonOpenFileDialog();
            // A blank entry leaves the dialog at its own default location. Otherwise it opens in
            // the file's folder with the file name filled in; for example, C:\Data\mute.txt opens
            // in C:\Data with mute.txt preselected.
            if (!string.IsNullOrWhiteSpace(currentFile))
            {
                dialog.InitialDirectory = Path.GetDirectoryName(currentFile);
                dialog.DefaultFileName = Path.GetFileName(currentFile);
            }
            // Unlike the folder buttons, this one picks a file: only an existing file can be
            // confirmed, and the filter lists .txt files.
            dialog.EnsureFileExists = true;
            dialog.Filters.Add(new CommonFileDialogFilter("Text Files", "*.txt"));

            if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
            {
                crossmuteFileTextbox.Text = dialog.FileName;
                crossmuteFileTextbox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            }
        }
    }
}
