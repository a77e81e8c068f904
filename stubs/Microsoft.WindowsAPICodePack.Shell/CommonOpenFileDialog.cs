// Stand-in for the Windows API Code Pack (NuGet Microsoft.WindowsAPICodePack-Shell, not served here):
// CommonOpenFileDialog as a folder or file picker, shown through Windows Forms' own dialogs.
using System;
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult { None = 0, Ok = 1, Cancel = 2 }

    public class CommonOpenFileDialog
    {
        private string fileName;

        public string Title { get; set; }
        /// <summary>True to pick a folder (FileName is then the folder's path) instead of a file.</summary>
        public bool IsFolderPicker { get; set; }

        /// <summary>The chosen path; throws when nothing was chosen, as the original does.</summary>
        public string FileName
        {
            get
            {
                if (fileName == null) throw new InvalidOperationException("No file or folder was selected.");
                return fileName;
            }
        }

        public CommonFileDialogResult ShowDialog()
        {
            fileName = null;
            if (IsFolderPicker)
            {
                using (var dialog = new FolderBrowserDialog { Description = Title ?? string.Empty, ShowNewFolderButton = true })
                {
                    if (dialog.ShowDialog() != DialogResult.OK) return CommonFileDialogResult.Cancel;
                    fileName = dialog.SelectedPath;
                }
            }
            else
            {
                using (var dialog = new OpenFileDialog { Title = Title ?? string.Empty })
                {
                    if (dialog.ShowDialog() != DialogResult.OK) return CommonFileDialogResult.Cancel;
                    fileName = dialog.FileName;
                }
            }
            return CommonFileDialogResult.Ok;
        }
    }
}
