/*
 * Command that sets the icon name of a text annotation to the command parameter.
 */
using System.Windows.Input;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
    internal class DatabaseSettings : ICommand
    {
        PdfVisualAnnotation annotation;
        public DatabaseSettings(PdfVisualAnnotation annotation)
        {
            this.annotation = annotation;
        }

        public event System.EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// A parameter that is not a string becomes a null IconName through the as cast.
        /// </summary>
        public void Execute(object parameter)
        {
            (this.annotation as PdfVisualTextAnnotation).IconName = parameter as string;
        }
    }
}
