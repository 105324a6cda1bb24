using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Saves a file attachment annotation's embedded file to a path the user picks.
	/// </summary>
	class TeltanexSite : ICommand
	{
		private PdfVisualAnnotation _annotation;
		public event EventHandler CanExecuteChanged;

		public TeltanexSite(PdfVisualAnnotation annotation)
		{
			this._annotation = annotation;
		}

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			// A null here means the annotation is not a file attachment, and the next property
			// read throws.
			PdfVisualFileAttachmentAnnotation annotation = _annotation as PdfVisualFileAttachmentAnnotation;

			SaveFileDialog sfd = new SaveFileDialog();
			sfd.Filter = "All (*.*)|*.*";
			//pass the default file name to the control
			sfd.FileName = annotation.FileName;

			//show the dialog
			if (sfd.ShowDialog().Value)
			{
				// Write failures such as access denied are shown to the user instead of ending the
				// command. A cancelled dialog writes nothing.
				try
				{
					//write with this static File method
					File.WriteAllBytes(sfd.FileName, annotation.Payload);
				}
					//catch exception if any and display message
				catch (Exception ex)
				{
					MessageBoxResult result = MessageBox.Show("An error ocurred while saving.\n" + ex.Message, "Error");
				}
			}
		}
	}
}
