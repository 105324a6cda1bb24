/*
 * Loads a file the user picks into a file attachment annotation. An open dialog chooses the file;
 * its bytes become the payload, and its name without the directory becomes the attachment's file
 * name. Only IO and access errors are caught and shown, and any other exception propagates.
 */
namespace MivaFen.View.Wpf
{
    using System.IO;
    using global::MivaFen.View.Annotations;

    using OpenFileDialog = Microsoft.Win32.OpenFileDialog;

    internal class FileAttachmentUploadCommand : System.Windows.Input.ICommand
    {
        /// <summary>
        /// The annotation.
        /// </summary>
        private PdfVisualAnnotation annotation;

        public FileAttachmentUploadCommand(PdfVisualAnnotation annotation)
        {
            this.annotation = annotation;
        }

        /// <summary>Occurs when can execute changed.</summary>
        public event System.EventHandler CanExecuteChanged;

        /// <summary>The can execute.</summary>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>The execute.</summary>
        public void Execute(object parameter)
        {
            var currentAnnotation = this.annotation as PdfVisualFileAttachmentAnnotation;

            // Configure open file dialog box
            var dlg = new OpenFileDialog { Filter = Strings.File_Type_filter };

            // Show open file dialog box
            if (dlg.ShowDialog().Value)
            {
                // Payload is set before FileName, so a failed read leaves both unchanged, and both
                // come from the same path once the read succeeds.
                try
                {
                    // Load the file into the attachment
                    currentAnnotation.Payload = File.ReadAllBytes(dlg.FileName);
                    // Strips the directory, so C:\docs\report.txt is stored as report.txt.
                    currentAnnotation.FileName = Path.GetFileName(dlg.FileName);
                }
                catch (IOException ex)
                {
                    // Only the exception message is shown, and the annotation keeps its previous
                    // attachment.
                    System.Windows.MessageBox.Show(ex.Message);
                }
                catch (System.UnauthorizedAccessException ex)
                {
                    System.Windows.MessageBox.Show(ex.Message);
                }
            }
        }
    }
}
