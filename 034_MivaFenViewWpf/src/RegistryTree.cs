/*
 * Command that lets the user pick any file and stores its full contents and bare name on a file
 * attachment annotation.
 */
using System;
using System.Windows.Input;
using MivaFen.View.Annotations;
using System.IO;

namespace MivaFen.View.Wpf
	{
	internal class RegistryTree : ICommand
		{
		private PdfVisualAnnotation _annotation;

		public RegistryTree(PdfVisualAnnotation annotation)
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
			PdfVisualFileAttachmentAnnotation fileAttachment = this._annotation as PdfVisualFileAttachmentAnnotation;
			Microsoft.Win32.OpenFileDialog fileDialog = new Microsoft.Win32.OpenFileDialog();
			fileDialog.Filter = "All Files(*.*)|*.*";
			// Payload and FileName change only when the dialog returns true.
			if (fileDialog.ShowDialog().Value)
				{
				// The whole file is read into memory at once.
				fileAttachment.Payload = File.ReadAllBytes(fileDialog.FileName);
				// Only the name and extension are kept, without the directory.
				fileAttachment.FileName = Path.GetFileName(fileDialog.FileName);
				}
			}

		#endregion
		}
	}
