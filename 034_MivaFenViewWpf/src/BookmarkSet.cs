/*
 * Command that sets the stamp name of a rubber stamp annotation from the command parameter. It
 * always reports that it can run and keeps the annotation given at construction.
 */
using System;
using System.Windows.Input;

namespace MivaFen.View.Wpf
{
    internal class BookmarkSet : ICommand
    {
        private global::MivaFen.View.Annotations.PdfVisualAnnotation annotation;

        public BookmarkSet(global::MivaFen.View.Annotations.PdfVisualAnnotation annotationArg)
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
        /// The bound annotation is treated as a rubber stamp annotation, and the parameter, read as
        /// a string, becomes its stamp name.
        /// </summary>
        public void Execute(object parameter)
        {
            (annotation as global::MivaFen.View.Annotations.PdfVisualRubberStampAnnotation).StampName = parameter as string;
        }

        #endregion
    }
}
