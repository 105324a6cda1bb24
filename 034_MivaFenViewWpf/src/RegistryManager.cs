/*
 * Command that saves a file attachment annotation's payload to a file chosen in a save dialog,
 * offering the annotation's stored file name as the default.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;

namespace MivaFen.View.Wpf
{
    internal class RegistryManager : ICommand
    {
        private global::MivaFen.View.Annotations.PdfVisualAnnotation annotation;
        public RegistryManager(global::MivaFen.View.Annotations.PdfVisualAnnotation annotationArg)
        {
            annotation = annotationArg;
        }

        #region ICommand Members

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            global::MivaFen.View.Annotations.PdfVisualFileAttachmentAnnotation fileAttachmentAnnotation = annotation as global::MivaFen.View.Annotations.PdfVisualFileAttachmentAnnotation;

            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = StringsTools.Translate("all_files_filter");
            dialog.FileName = fileAttachmentAnnotation.FileName;

            // Nothing is written unless the dialog returns true.
            if (dialog.ShowDialog().Value)
            {
                // A failed write, such as one to a denied path, is caught here. The message box
                // shows the translated failure text followed by the exception message, so write
                // errors do not leave the command.
                try
                {
                    System.IO.File.WriteAllBytes(dialog.FileName, fileAttachmentAnnotation.Payload);
                }
                catch (Exception ex)
                {
                    MessageBoxResult result = MessageBox.Show(StringsTools.Translate("save_attachment_failed") + ex.Message, StringsTools.Translate("save_attachment_title"));
                }
            }
        }

        #endregion
    }
}
