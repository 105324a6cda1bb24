/*
 * Copies the text box's current text into the Contents of the wrapped annotation. If the
 * annotation is not a markup annotation, or no text box was given, Execute changes nothing.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using MivaFen.Annotations;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf.Commands
{
    internal class SetContentsCommand : ICommand
    {
        public SetContentsCommand(PdfVisualAnnotation annotation, TextBox textBox)
        {
            _markup = annotation;
            _textBox = textBox;
        }
		public event EventHandler CanExecuteChanged;

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			// The command parameter is ignored, and only the annotation and text box from the
			// constructor are used.
			PdfMarkupAnnotation markup = _markup.Annotation as PdfMarkupAnnotation;
			if (markup != null)
			{
				if (_textBox != null)
				{
					markup.Contents = _textBox.Text;
				}
			}
		}

        private PdfVisualAnnotation _markup;
        private TextBox _textBox;
    }
}
