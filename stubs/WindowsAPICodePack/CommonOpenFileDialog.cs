// Stand-in for the Windows API Code Pack open dialog: only the members DirectoriesView uses,
// handing on to the Windows Forms folder and file dialogs.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult { None, Ok, Cancel }

    public class CommonFileDialogFilter
    {
        public CommonFileDialogFilter(string displayName, string extensionList)
        {
            DisplayName = displayName;
            ExtensionList = extensionList;
        }

        public string DisplayName { get; }

        /// <summary>Patterns such as "*.txt", separated by commas or semicolons.</summary>
        public string ExtensionList { get; }
    }

    public class CommonOpenFileDialog
    {
        public string InitialDirectory { get; set; }
        public bool IsFolderPicker { get; set; }
        public bool EnsurePathExists { get; set; }
        public bool EnsureFileExists { get; set; }
        public string DefaultFileName { get; set; }
        public List<CommonFileDialogFilter> Filters { get; } = new List<CommonFileDialogFilter>();
        /// <summary>
        /// After a cancel, this stub leaves FileName null, or as the last accepted name. The Code
        /// Pack's getter throws InvalidOperationException when no file name is available.
        /// </summary>
        public string FileName { get; private set; }

        public CommonFileDialogResult ShowDialog()
        {
            if (IsFolderPicker)
            {
                using (var folders = new FolderBrowserDialog { SelectedPath = InitialDirectory ?? "", ShowNewFolderButton = !EnsurePathExists })
                    return Finish(folders.ShowDialog(), folders.SelectedPath);
            }

            using (var files = new OpenFileDialog
            {
                InitialDirectory = InitialDirectory ?? "",
                FileName = DefaultFileName ?? "",
                CheckPathExists = EnsurePathExists,
                CheckFileExists = EnsureFileExists,
                Filter = string.Join("|", Filters.Select(f => f.DisplayName + "|" + f.ExtensionList.Replace(',', ';')))
            })
                return Finish(files.ShowDialog(), files.FileName);
        }

        private CommonFileDialogResult Finish(DialogResult result, string fileName)
        {
            if (result != DialogResult.OK)
                return CommonFileDialogResult.Cancel;
            FileName = fileName;
            return CommonFileDialogResult.Ok;
        }
    }
}
