/*
 * Command that sets the StampName of the rubber stamp annotation it was built with to the command
 * parameter.
 */
using System;
using System.Windows.Input;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
	{
	internal class ConfigList : ICommand
		{
		private PdfVisualAnnotation _annotation;

		public ConfigList(PdfVisualAnnotation annotation)
			{
			_annotation = annotation;
			}

        #region ICommand Members

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
			{
			return true;
			}

        public void Execute(object parameter)
			{
			// The hard cast throws InvalidCastException unless the stored annotation is a
			// PdfVisualRubberStampAnnotation; a non-string parameter gives a null StampName.
			PdfVisualRubberStampAnnotation rubberStamp = (PdfVisualRubberStampAnnotation)this._annotation;
			rubberStamp.StampName = parameter as string;
			}

		#endregion
		}
	}
