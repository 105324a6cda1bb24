/*
 * Copies the text of a text box into the Contents of the annotation's model, but only when that
 * model is a markup annotation. The text box is captured at construction and read only when
 * Execute runs, so the text present at click time is what gets stored.
 */
namespace MivaFen.View.Wpf
{
    using System;
    using global::MivaFen.Annotations;
    using global::MivaFen.View.Annotations;

    using TextBox = System.Windows.Controls.TextBox;

    internal class AnnotationContentsCommand : System.Windows.Input.ICommand
    {
        /// <summary>
        /// The contents text box.
        /// </summary>
        private TextBox contentsTextBox;

        /// <summary>
        /// The annotation.
        /// </summary>
        private PdfVisualAnnotation annotation;

        public AnnotationContentsCommand(PdfVisualAnnotation annotation, TextBox contentsTextBox)
        {
            this.annotation = annotation;
            this.contentsTextBox = contentsTextBox;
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
            // A model that is not a markup annotation makes this cast yield null, and a null text
            // box is skipped too; in either case the command does nothing.
            var annotation = this.annotation.Annotation as PdfMarkupAnnotation;

            if (annotation != null)
            {
                if (this.contentsTextBox != null)
                {
                    annotation.Contents = this.contentsTextBox.Text;
                }
            }
        }
    }
}
