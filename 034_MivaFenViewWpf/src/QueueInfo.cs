/*
 * Command that copies the text of a text box into the contents of the annotation's underlying
 * markup annotation.
 */
using System.Windows.Controls;
using System.Windows.Input;
using MivaFen.Annotations;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
    internal class QueueInfo : ICommand
    {
        TextBox textBox;
        PdfVisualAnnotation annotation;
        public QueueInfo(PdfVisualAnnotation annotation, TextBox textBox)
        {
            this.annotation = annotation;
            this.textBox = textBox;
        }

        public event System.EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // Annotations that are not markup annotations, or a missing text box, leave the
            // contents unchanged; the command parameter is not used.
            PdfMarkupAnnotation markupAnnotation = this.annotation.Annotation as PdfMarkupAnnotation;
            if (markupAnnotation != null)
            {
                if (this.textBox != null)
                {
                    markupAnnotation.Contents = this.textBox.Text;
                }
            }
        }
    }
}
