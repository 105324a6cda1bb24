/*
 * Command that sets the IconName of the file attachment annotation it was built with to the
 * command parameter.
 */
using System;
using System.Windows.Input;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
	{
	internal class PluginSerializer : ICommand
		{
		private PdfVisualAnnotation _annotation;

		public PluginSerializer(PdfVisualAnnotation annotation)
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
			// Throws InvalidCastException unless the stored annotation is a
			// PdfVisualFileAttachmentAnnotation; a non-string parameter gives a null IconName.
			PdfVisualFileAttachmentAnnotation fileAttachment = (PdfVisualFileAttachmentAnnotation)this._annotation;
			fileAttachment.IconName = parameter as string;
			}

		#endregion
		}
	}
