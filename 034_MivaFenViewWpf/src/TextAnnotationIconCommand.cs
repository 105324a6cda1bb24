/*
 * Sets the icon name of a text annotation to the string passed as the command parameter. The
 * annotation is cast to the text visual type, and a parameter that is not a string is assigned as
 * null.
 */
namespace MivaFen.View.Wpf
{
    using global::MivaFen.View.Annotations;

    internal class TextAnnotationIconCommand : System.Windows.Input.ICommand
    {
        /// <summary>
        /// The annotation.
        /// </summary>
        private PdfVisualAnnotation annotation;

        public TextAnnotationIconCommand(PdfVisualAnnotation annotation)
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
            (this.annotation as PdfVisualTextAnnotation).IconName = parameter as string;
        }
    }
}
