/*
 * Writes a file-attachment annotation's stored bytes to a path the user chooses, proposing the
 * attachment's own file name. Any exception raised during the write is shown in a message box.
 */
using System.Windows.Input;

using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
	internal class SaveFileAttachmentCommand : ICommand
	{
		PdfVisualAnnotation annotation;

        public SaveFileAttachmentCommand(PdfVisualAnnotation annotation)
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

			var saveDialog = new Microsoft.Win32.SaveFileDialog();
            saveDialog.Filter = $"(*.*) | All files";
			saveDialog.FileName = obj.FileName;

			// Nothing is written if the dialog is cancelled.
			if (saveDialog.ShowDialog().Value == true)
			{
				try
				{
					System.IO.File.WriteAllBytes(saveDialog.FileName, obj.Payload);
				}
				catch (System.Exception ex)
				{
					var result = System.Windows.MessageBox.Show("Cannot save file: " + ex.Message, "Save");
				}
			}
		}

		#endregion

	}
}
