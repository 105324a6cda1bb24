/*
 * Lets the user save the embedded bytes of a file attachment annotation to disk through a save
 * dialog, which proposes the attachment's stored file name. A cancelled dialog writes nothing.
 * Write failures of any kind are caught and shown in a message box that joins a prefix text with
 * the exception message.
 */
namespace MivaFen.View.Wpf
{
    using System;
    using System.IO;
    using global::MivaFen.View.Annotations;

    using SaveFileDialog = Microsoft.Win32.SaveFileDialog;

    internal class FileAttachmentDownloadCommand : System.Windows.Input.ICommand
    {
        /// <summary>
        /// The annotation.
        /// </summary>
        private PdfVisualAnnotation annotation;

        public FileAttachmentDownloadCommand(PdfVisualAnnotation annotation)
        {
            this.annotation = annotation;
        }

        /// <summary>Occurs when can execute changed.</summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>The can execute.</summary>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>The execute.</summary>
        public void Execute(object parameter)
        {
            // The cast assumes the stored annotation is a file attachment, because the dialog
            // setup reads its FileName straight away.
            var currentAnnotation = this.annotation as PdfVisualFileAttachmentAnnotation;

            // Configure save file dialog box
            var dlg = new SaveFileDialog { Filter = Strings.File_Type_filter, FileName = currentAnnotation.FileName };

            // Show save file dialog box
            if (dlg.ShowDialog().Value)
            {
                // Save document
                try
                {
                    // WriteAllBytes creates or overwrites the chosen file with the whole payload
                    // in one call.
                    File.WriteAllBytes(dlg.FileName, currentAnnotation.Payload);
                }
                catch (Exception exception)
                {
                    System.Windows.MessageBoxResult result = System.Windows.MessageBox.Show(
                        Strings.Title_Text_saving + exception.Message, Strings.Title_Text_File_saving);
                }
            }
        }
    }
}
