/*
 * Command that copies the text of a bound text box into the Contents of the annotation's
 * underlying markup annotation. It is always executable and ignores its command parameter.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MivaFen.Annotations;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
	class BitmapContext : ICommand
	{
		private TextBox contentsTextBox;
		private PdfVisualAnnotation annotation;
		public event EventHandler CanExecuteChanged;

		public BitmapContext(PdfVisualAnnotation annotation, TextBox contentsTextBox)
		{
			this.annotation = annotation;
			this.contentsTextBox = contentsTextBox;
		}

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			PdfMarkupAnnotation markupAnnotation = annotation.Annotation as PdfMarkupAnnotation;

			if (markupAnnotation != null)
			{
				// A non-markup annotation or a null text box leaves Contents unchanged.
				if (contentsTextBox != null) markupAnnotation.Contents = contentsTextBox.Text;
			}
		}
	}
}
