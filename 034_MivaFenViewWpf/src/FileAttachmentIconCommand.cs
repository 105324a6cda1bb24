/*
 * Sets the icon name of a file attachment annotation to the string passed as the command
 * parameter. A parameter that is not a string becomes null through the as cast, and that null is
 * assigned as the icon name.
 */
namespace MivaFen.View.Wpf
{
    using global::MivaFen.View.Annotations;

    internal class FileAttachmentIconCommand : System.Windows.Input.ICommand
    {
        /// <summary>
        /// The annotation.
        /// </summary>
        private PdfVisualAnnotation annotation;

        public FileAttachmentIconCommand(PdfVisualAnnotation annotation)
        {
            this.annotation = annotation;
        }

        /// <summary>Occurs when can execute changed.</summary>
        public event System.EventHandler CanExecuteChanged;

        /// <summary>The can execute.</summary>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>The execute.</summary>
        public void Execute(object parameter)
        {
            (this.annotation as PdfVisualFileAttachmentAnnotation).IconName = parameter as string;
        }
    }
}
