/*
 * Command that holds a document view and an annotation. When run, it passes the annotation to the
 * view's CloneDockingPane; the parameter is ignored, and it always reports that it can run.
 */
using System;
using Microsoft.Win32;
using System.Windows.Input;

namespace MivaFen.View.Wpf
{
    internal class StubAttribute : ICommand
    {
        private PdfDocumentView pdfView;
        private global::MivaFen.View.Annotations.PdfVisualAnnotation annotation;

        public StubAttribute(PdfDocumentView pdfDocument, global::MivaFen.View.Annotations.PdfVisualAnnotation annotationArg)
        {
            pdfView = pdfDocument;
            annotation = annotationArg;
        }

        #region ICommand Members

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Both references come from the constructor, so the same annotation is handed to the view
        /// each time the command runs.
        /// </summary>
        public void Execute(object parameter)
        {
            pdfView.CloneDockingPane(annotation);
        }

        #endregion
    }
}
