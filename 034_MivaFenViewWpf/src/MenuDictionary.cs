/*
 * Command holding a document view and an annotation. Executing it, with any parameter, passes the
 * annotation to the view's LoadNetwork, and the command always reports itself executable.
 */
using System;
using System.Windows.Input;
using MivaFen.View;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
	class MenuDictionary : ICommand
	{
		private PdfDocumentView _documentView;
		private PdfVisualAnnotation _annotation;
		public event EventHandler CanExecuteChanged;

		public MenuDictionary(PdfDocumentView documentView, PdfVisualAnnotation annotation)
		{
			this._documentView = documentView;
			this._annotation = annotation;
		}

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			_documentView.LoadNetwork(_annotation);
		}
	}
}
