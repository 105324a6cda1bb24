/*
 * A WPF command that sets the stamp name of the wrapped rubber-stamp annotation to the string
 * given as the command parameter.
 */
namespace MivaFen.View.Wpf
{
    using System.Windows.Input;
    using MivaFen.View;
    using MivaFen.View.Annotations;

    internal class ComponentEditor : ICommand
    {
        private PdfVisualAnnotation annotation;
        public ComponentEditor(PdfVisualAnnotation annotation)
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
        /// The annotation passed to the constructor must be a rubber-stamp annotation, and a
        /// non-string parameter sets the stamp name to null.
        /// </summary>
        public void Execute(object parameter)
        {
            (annotation as PdfVisualRubberStampAnnotation).StampName = parameter as string;
        }
        #endregion
    }
}
