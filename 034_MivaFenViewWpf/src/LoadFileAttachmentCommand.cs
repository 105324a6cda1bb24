/*
 * Lets the user pick a file and stores its bytes and bare file name on a file-attachment
 * annotation. CanExecute always returns true, and read failures are shown in a message box.
 */
using System.Windows.Input;
using System.IO;

using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
	internal class LoadFileAttachmentCommand : ICommand
	{
		PdfVisualAnnotation annotation;

        public LoadFileAttachmentCommand(PdfVisualAnnotation annotation)
		{
			this.annotation = annotation;
		}

		#region ICommand Members

		public event System.EventHandler CanExecuteChanged;

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			var obj = annotation as PdfVisualFileAttachmentAnnotation;

			var openDialog = new Microsoft.Win32.OpenFileDialog();
			openDialog.Filter = $"All files (*.*)|*.*";

			// Cancelling the dialog leaves the annotation untouched. ReadAllBytes throws before
			// either property is assigned, so a failed read keeps both the old payload and the old
			// name.
			if (openDialog.ShowDialog().Value == true)
			{
				try
				{
					obj.Payload = System.IO.File.ReadAllBytes(openDialog.FileName);
					obj.FileName = System.IO.Path.GetFileName(openDialog.FileName);
				}
				catch (System.IO.IOException ex)
				{
					System.Windows.MessageBox.Show(ex.Message);
				}
				catch (System.UnauthorizedAccessException ex)
				{
					System.Windows.MessageBox.Show(ex.Message);
				}
			}
		}

		#endregion
	}
}
