/*
 * Command that lets the user pick a file and stores the file's bytes and name in the bound file
 * attachment annotation.
 */
using System.Windows.Input;
using Microsoft.Win32;
using System.IO;
using System;

namespace MivaFen.View.Wpf
{
    internal class LineConverter : ICommand
    {
        private global::MivaFen.View.Annotations.PdfVisualAnnotation annotation;
        public LineConverter(global::MivaFen.View.Annotations.PdfVisualAnnotation annotationArg)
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

            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = StringsTools.Translate("all_files_filter");
            // Payload and name change only when the dialog returns true, so on cancel the
            // annotation stays as it was. The whole file is read into memory, and only the file
            // name, without its folder, is kept.
            if (dialog.ShowDialog().Value)
            {
                fileAttachmentAnnotation.Payload = File.ReadAllBytes(dialog.FileName);
                fileAttachmentAnnotation.FileName = Path.GetFileName(dialog.FileName);
            }
        }

        #endregion
    }
}
