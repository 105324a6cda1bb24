/*
 * A WPF command that sets the icon name of the wrapped text annotation to the string command
 * parameter.
 */
namespace MivaFen.View.Wpf
{
    using System.Windows.Input;
    using MivaFen.View;
    using MivaFen.View.Annotations;

    internal class IconProvider : ICommand
    {
        private PdfVisualAnnotation annotation;
        public IconProvider(PdfVisualAnnotation annotation)
        {
            this.annotation = annotation;
        }

        #region ICommand Members

        public event System.EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// The annotation must be a text annotation, and a non-string parameter sets the icon name
        /// to null.
        /// </summary>
        public void Execute(object parameter)
        {
            (annotation as PdfVisualTextAnnotation).IconName = parameter as string;
        }
        #endregion
    }
}
