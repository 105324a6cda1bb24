/*
 * Command that saves the payload bytes of a file attachment annotation to a file the user picks in
 * a save dialog.
 */
using Microsoft.Win32;
using System.IO;
using System.Windows;
using System.Windows.Input;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
    internal class ProjectManager : ICommand
    {
        PdfVisualAnnotation annotation;
        public ProjectManager(PdfVisualAnnotation annotation)
        {
            this.annotation = annotation;
        }

        public event System.EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            PdfVisualFileAttachmentAnnotation fileAttachment = this.annotation as PdfVisualFileAttachmentAnnotation;

            SaveFileDialog savefile = new SaveFileDialog();
            savefile.Filter = PartitionStream.DeleteMenu(8278);
            // Prefills the dialog with the attachment's stored file name.
            savefile.FileName = fileAttachment.FileName;
            // Cancelling the dialog returns false, so nothing is written.
            if (savefile.ShowDialog().Value == true)
            {
                try
                {
                    // WriteAllBytes creates the file, or overwrites an existing one, with the
                    // whole payload.
                    File.WriteAllBytes(savefile.FileName, fileAttachment.Payload);
                }
                catch (System.Exception ex)
                {
                    // Any write failure is reported in a message box, with the exception message
                    // appended to the DeleteMenu(8293) text, instead of propagating.
                    MessageBoxResult result = MessageBox.Show(PartitionStream.DeleteMenu(8293) + ex.Message, PartitionStream.DeleteMenu(8310));
                }
            }
        }
    }
}
