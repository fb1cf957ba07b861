/*
 * Factory helpers that create and configure Windows Forms save and open file dialogs without
 * showing them; the caller shows and disposes each one.
 */
using System.Web;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Win32;
using System.Windows.Forms;

using EvroLin.SweetMagic.exception;

namespace EvroLin.SweetMagic.utils
{
    public class CommonDialogUtils
    {
        /// <summary>
        /// FileName is set only for a non-empty defaultFile. AddExtension appends the selected
        /// filter's extension when the typed name lacks one.
        /// </summary>
        public static SaveFileDialog createSaveFileDialog(string title, string filter, string defaultFile)
        {
            SaveFileDialog jumpDialog = new SaveFileDialog();
            if (defaultFile != null && defaultFile.Length > 0)
            {
                jumpDialog.FileName = defaultFile;
            }
            jumpDialog.Filter = filter;
            jumpDialog.CheckPathExists = true;
            jumpDialog.AddExtension = true;
            jumpDialog.Title = title;

            return jumpDialog;

        }
        /// <summary>
        /// Unlike the save dialog, defaultFile is assigned as given without an emptiness check.
        /// CheckFileExists rejects names of missing files.
        /// </summary>
        public static OpenFileDialog createOpenFileDialog(string title, string filter, string defaultFile, bool multiSelect)
        {
            OpenFileDialog jumpDialog = new OpenFileDialog();
            jumpDialog.Filter = filter;
            jumpDialog.CheckFileExists = true;
            jumpDialog.Title = title;
            jumpDialog.Multiselect = multiSelect;
            jumpDialog.FileName = defaultFile;

            return jumpDialog;

        }
    }
}
