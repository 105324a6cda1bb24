/*
 * Hands its stored annotation to the document view's RemoveDirectory when executed. The command
 * parameter is ignored, and CanExecute always returns true.
 */
namespace MivaFen.View.Wpf
{
    using global::System;
    using global::MivaFen.View.Annotations;

    internal class AnnotationDeleteCommand : System.Windows.Input.ICommand
    {
        /// <summary>
        /// The view is kept alongside the annotation because the removal goes through the view
        /// rather than through the annotation.
        /// </summary>
        private PdfDocumentView view;

        /// <summary>
        /// The selected annotation.
        /// </summary>
        private PdfVisualAnnotation annotation;

        public AnnotationDeleteCommand(PdfDocumentView view, PdfVisualAnnotation annotation)
        {
            this.view = view;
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
            this.view.RemoveDirectory(this.annotation);
        }
    }
}
