/*
 * Command that passes its annotation to the document view's CloneConfig when executed; the command
 * parameter is ignored and CanExecute always returns true.
 */
using System.Windows.Input;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
    internal class PartitionStack : ICommand
    {
        /// <summary>
        /// The view whose CloneConfig receives the annotation.
        /// </summary>
        PdfDocumentView documentView;
        PdfVisualAnnotation annotation;
        public PartitionStack(PdfDocumentView documentView, PdfVisualAnnotation annotation)
        {
            this.documentView = documentView;
            this.annotation = annotation;
        }

        public event System.EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            this.documentView.CloneConfig(this.annotation);
        }
    }
}
