/*
 * ToolbarInvoker builds one ICommand per annotation toolbar action and exposes each one through a
 * settable property. All the commands are tied to the single annotation that was passed to the
 * constructor. The command classes below each keep that annotation, report CanExecute as true, and
 * change the annotation when Execute runs. Depending on the command, Execute deletes it through
 * the document view, saves or replaces a file-attachment payload through file dialogs, or sets
 * opacity, stamp name or icon name from the command parameter string. Several commands come from
 * types defined elsewhere, such as DeploymentList and ViewSite.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Shapes;
using MivaFen.Actions;
using MivaFen.View.Actions;
using MivaFen.View.Annotations;
using System.Windows.Controls.Primitives;
using System.Globalization;
using MivaFen.Annotations;
using System.IO;
using MessageBox = System.Windows.MessageBox;

namespace MivaFen.View.Wpf
{
	internal class ToolbarInvoker : DeploymentStack
	{
		/// <summary>
		/// Every command is constructed against the same annotation, so a toolbar instance serves
		/// exactly one annotation. Only the contents command also receives the text box, and only
		/// the delete command receives the document view.
		/// </summary>
		public ToolbarInvoker(PdfDocumentView documentView, PdfVisualAnnotation annotation, TextBox contentsTextBox) : base(documentView)
		{
			AnnotationContentsClickCommand = new DeploymentList(annotation, contentsTextBox);
			AnnotationColorClickCommand = new ViewSite(annotation);
			AnnotationBorderWidthClickCommand = new MemoryLayout(annotation);
			AnnotationBorderStyleClickCommand = new ActionSerializer(annotation);
			AnnotationOpacityClickCommand = new AnnotationOpacityCommand(annotation);
			AnnotationFileAttachmentIconClickCommand = new WindowSettings(annotation);
			AnnotationFileAttachmentUploadClickCommand = new AnnotationFileAttachmentUploadCommand(annotation);
			AnnotationFileAttachmentDownloadClickCommand = new AnnotationFileAttachmentDownloadCommand(annotation);
			AnnotationLineSymbolClickCommand = new ConfigQueue(annotation);
			AnnotationCloudIntensityClickCommand = new VectorQueue(annotation);
			AnnotationRubberStampIconClickCommand = new AnnotationRubberStampIconCommand(annotation);
			AnnotationTextIconClickCommand = new AnnotationTextIconCommand(annotation);
			AnnotationDeleteClickCommand = new AnnotationDeleteCommand(documentView, annotation);
		}

		/// <summary>
		/// Each property wraps its backing field with a public setter, so a command created in the
		/// constructor can be replaced afterwards. The setter only stores the value.
		/// </summary>
		public ICommand AnnotationContentsClickCommand
		{
			get { return contentsClickCommand; }
			set { contentsClickCommand = value; }
		}

		public ICommand AnnotationColorClickCommand
		{
			get { return colorClickCommand; }
			set { colorClickCommand = value; }
		}

		public ICommand AnnotationBorderWidthClickCommand
		{
			get { return borderWidthClickCommand; }
			set { borderWidthClickCommand = value; }
		}

		public ICommand AnnotationBorderStyleClickCommand
		{
			get { return borderStyleClickCommand; }
			set { borderStyleClickCommand = value; }
		}

		public ICommand AnnotationOpacityClickCommand
		{
			get { return opacityClickCommand; }
			set { opacityClickCommand = value; }
		}

		public ICommand AnnotationFileAttachmentIconClickCommand
		{
			get { return fileAttachmentIconClickCommand; }
			set { fileAttachmentIconClickCommand = value; }
		}

		public ICommand AnnotationFileAttachmentUploadClickCommand
		{
			get { return fileAttachmentUploadClickCommand; }
			set { fileAttachmentUploadClickCommand = value; }
		}

		public ICommand AnnotationFileAttachmentDownloadClickCommand
		{
			get { return fileAttachmentDownloadClickCommand; }
			set { fileAttachmentDownloadClickCommand = value; }
		}

		public ICommand AnnotationLineSymbolClickCommand
		{
			get { return lineSymbolClickCommand; }
			set { lineSymbolClickCommand = value; }
		}

		public ICommand AnnotationCloudIntensityClickCommand
		{
			get { return cloudIntensityClickCommand; }
			set { cloudIntensityClickCommand = value; }
		}

		public ICommand AnnotationRubberStampIconClickCommand
		{
			get { return rubberStampIconClickCommand; }
			set { rubberStampIconClickCommand = value; }
		}

		public ICommand AnnotationTextIconClickCommand
		{
			get { return textIconClickCommand; }
			set { textIconClickCommand = value; }
		}

		public ICommand AnnotationDeleteClickCommand
		{
			get { return deleteClickCommand; }
			set { deleteClickCommand = value; }
		}

		#region Commands

		/// <summary>
		/// These are the backing fields for the properties above, one per toolbar action, and all
		/// of them are assigned in the constructor.
		/// </summary>
		private ICommand contentsClickCommand;
		private ICommand colorClickCommand;
		private ICommand borderWidthClickCommand;
		private ICommand borderStyleClickCommand;
		private ICommand opacityClickCommand;
		private ICommand fileAttachmentIconClickCommand;
		private ICommand fileAttachmentUploadClickCommand;
		private ICommand fileAttachmentDownloadClickCommand;
		private ICommand lineSymbolClickCommand;
		private ICommand cloudIntensityClickCommand;
		private ICommand rubberStampIconClickCommand;
		private ICommand textIconClickCommand;
		private ICommand deleteClickCommand;

		#endregion

	}

	/// <summary>
	/// Deletion is delegated by passing the stored annotation to the document view's
	/// AllocateMenuItem. The command parameter is ignored.
	/// </summary>
	internal class AnnotationDeleteCommand : ICommand
    {
        private PdfDocumentView documentView;
        private PdfVisualAnnotation annotation;

        public AnnotationDeleteCommand(PdfDocumentView documentView, PdfVisualAnnotation annotation)
        {
            this.documentView = documentView;
            this.annotation = annotation;
        }

        #region ICommand Members

        /// <summary>
        /// CanExecuteChanged is never raised in this class, and CanExecute always returns true, so
        /// a bound control stays enabled. The same pattern repeats in every command below.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            documentView.AllocateMenuItem(annotation);
        }

        #endregion
    }

    /// <summary>
    /// The attachment's bytes are written to a file the user picks.
    /// </summary>
    internal class AnnotationFileAttachmentDownloadCommand : ICommand
    {
        private PdfVisualAnnotation annotation;

        public AnnotationFileAttachmentDownloadCommand(PdfVisualAnnotation annotation)
        {
            this.annotation = annotation;
        }

        #region ICommand Members

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// The save dialog is prefilled with the attachment's stored file name. The payload is then
        /// written to the chosen path, replacing any existing file there. If the dialog is
        /// cancelled, nothing is written.
        /// </summary>
        public void Execute(object parameter)
        {
            PdfVisualFileAttachmentAnnotation fileAttachment = annotation as PdfVisualFileAttachmentAnnotation;
            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog.Filter = "All Files (*.*)|*.*";
            saveFileDialog.FileName = fileAttachment.FileName;
            // ShowDialog returns a nullable bool, and Value is true only when the user confirms a
            // file.
            if (saveFileDialog.ShowDialog().Value)
            {
                // Any exception from the write is caught here and shown to the user, so a failed
                // save does not propagate out of Execute.
                try
                {
                    File.WriteAllBytes(saveFileDialog.FileName, fileAttachment.Payload);
                }
                catch (Exception e)
                {
                    MessageBoxResult result = MessageBox.Show("Saving file failed. Reason: " + e.Message, "File Save Error");
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// The attachment's payload and file name are replaced with the contents and name of a file the
    /// user picks.
    /// </summary>
    internal class AnnotationFileAttachmentUploadCommand : ICommand
    {
        private PdfVisualAnnotation annotation;

        public AnnotationFileAttachmentUploadCommand(PdfVisualAnnotation annotation)
        {
            this.annotation = annotation;
        }

        #region ICommand Members

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// The whole selected file is read into memory as the new payload. For example, choosing
        /// C:\docs\report.txt stores report.txt as the file name, and the download command later
        /// offers that name as its default.
        /// </summary>
        public void Execute(object parameter)
        {
            PdfVisualFileAttachmentAnnotation fileAttachment = annotation as PdfVisualFileAttachmentAnnotation;
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.Filter = "All Files (*.*)|*.*";
            if (openFileDialog.ShowDialog().Value == true)
            {
                // The payload is assigned before the file name, so if ReadAllBytes throws, neither
                // property changes.
                fileAttachment.Payload = File.ReadAllBytes(openFileDialog.FileName);
                fileAttachment.FileName = System.IO.Path.GetFileName(openFileDialog.FileName);
            }
        }

        #endregion
    }

    /// <summary>
    /// Opacity is applied to the concrete visual type that matches the annotation's PDF type.
    /// </summary>
    internal class AnnotationOpacityCommand : ICommand
    {
        private PdfVisualAnnotation annotation;

        public AnnotationOpacityCommand(PdfVisualAnnotation annotation)
        {
            this.annotation = annotation;
        }

        #region ICommand Members

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // The parameter is parsed with the invariant culture, so "0.5" gives 0.5 whatever the
            // current culture's decimal separator is.
            double opacity = Double.Parse(parameter as string, CultureInfo.InvariantCulture);

            switch (annotation.Annotation.Type)
            {
                case PdfAnnotationType.Circle:
                    (annotation as PdfVisualCircleAnnotation).Opacity = opacity;
                    break;
                case PdfAnnotationType.FileAttachment:
                    (annotation as PdfVisualFileAttachmentAnnotation).Opacity = opacity;
                    break;

                case PdfAnnotationType.Ink:
                    (annotation as PdfVisualInkAnnotation).Opacity = opacity;
                    break;

                case PdfAnnotationType.Line:
                    (annotation as PdfVisualLineAnnotation).Opacity = opacity;
                    break;

                // Cloud, Polygon and Polyline annotations all share the polyline visual's Opacity.
                case PdfAnnotationType.Cloud:
                case PdfAnnotationType.Polygon:
                case PdfAnnotationType.Polyline:
                    (annotation as PdfVisualPolylineAnnotation).Opacity = opacity;
                    break;

                case PdfAnnotationType.RubberStamp:
                    (annotation as PdfVisualRubberStampAnnotation).Opacity = opacity;
                    break;

                // Square and Rectangular annotations both set opacity through the square visual.
                case PdfAnnotationType.Square:
                case PdfAnnotationType.Rectangular:
                    (annotation as PdfVisualSquareAnnotation).Opacity = opacity;
                    break;

                case PdfAnnotationType.Text:
                    (annotation as PdfVisualTextAnnotation).Opacity = opacity;
                    break;

                // Annotation types not listed above fall through here, and their opacity stays as
                // it was.
                default:
                    break;
            }
        }

        #endregion
    }

    /// <summary>
    /// The stamp shown by a rubber stamp annotation is changed to the name passed as the command
    /// parameter.
    /// </summary>
    internal class AnnotationRubberStampIconCommand : ICommand
    {
        private PdfVisualAnnotation annotation;

        public AnnotationRubberStampIconCommand(PdfVisualAnnotation annotation)
        {
            this.annotation = annotation;
        }

        #region ICommand Members

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// The parameter is converted with an as cast, so a parameter that is not a string sets
        /// StampName to null.
        /// </summary>
        public void Execute(object parameter)
        {
            (annotation as PdfVisualRubberStampAnnotation).StampName = parameter as string;
        }

        #endregion
    }

    /// <summary>
    /// The icon of a text annotation is changed to the name passed as the command parameter.
    /// </summary>
    internal class AnnotationTextIconCommand : ICommand
    {
        private PdfVisualAnnotation annotation;

        public AnnotationTextIconCommand(PdfVisualAnnotation annotation)
        {
            this.annotation = annotation;
        }

        #region ICommand Members

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// As with the stamp command, a parameter that is not a string sets IconName to null.
        /// </summary>
        public void Execute(object parameter)
        {
            (annotation as PdfVisualTextAnnotation).IconName = parameter as string;
        }

        #endregion
    }
}
