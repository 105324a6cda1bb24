/*
 * Command that asks the document view it holds to run CloseRegistry on its stored annotation.
 */
using System;
using System.Windows.Input;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
	{
	internal class GroupStream : ICommand
		{
		private PdfDocumentView _documentView;
		private PdfVisualAnnotation _annotation;

		public GroupStream(PdfDocumentView documentView, PdfVisualAnnotation annotation)
			{
			_documentView = documentView;
			_annotation = annotation;
			}

        #region ICommand Members

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
			{
			return true;
			}

        /// <summary>
        /// The command parameter is ignored; both targets are fixed when the command is
        /// constructed.
        /// </summary>
        public void Execute(object parameter)
			{
			this._documentView.CloseRegistry(this._annotation);
			}

		#endregion
		}
	}
