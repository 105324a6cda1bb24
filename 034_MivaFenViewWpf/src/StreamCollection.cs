/*
 * Command that sets a file attachment annotation's IconName to the string given as command
 * parameter. The command is always executable and performs no check on the name.
 */
using System;
using System.Windows.Input;
using MivaFen.Annotations;
using MivaFen.View.Annotations;
using MivaFen.View.Content;

namespace MivaFen.View.Wpf
{
	class StreamCollection : ICommand
	{
		PdfVisualAnnotation _annotation;
		public event EventHandler CanExecuteChanged;

		public StreamCollection(PdfVisualAnnotation annotation)
		{
			this._annotation = annotation;
		}

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			(_annotation as PdfVisualFileAttachmentAnnotation).IconName = parameter as string;
		}
	}
}
