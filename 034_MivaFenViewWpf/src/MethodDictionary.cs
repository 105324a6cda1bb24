/*
 * Command that sets the icon name of a text annotation from the command parameter; it always
 * reports that it can run.
 */
using System;
using System.Windows.Input;

namespace MivaFen.View.Wpf
{
    internal class MethodDictionary : ICommand
    {
        private global::MivaFen.View.Annotations.PdfVisualAnnotation annotation;
        public MethodDictionary(global::MivaFen.View.Annotations.PdfVisualAnnotation annotationArg)
        {
            annotation = annotationArg;
        }

        #region ICommand Members

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// The bound annotation is treated as a text annotation, and the parameter, read as a
        /// string, becomes its icon name.
        /// </summary>
        public void Execute(object parameter)
        {
            (annotation as global::MivaFen.View.Annotations.PdfVisualTextAnnotation).IconName = parameter as string;
        }

        #endregion
    }
}
