/*
 * Builds the commands a WPF view binds to for one annotation: ViewResolver creates one ICommand
 * per editable setting, passing each the same annotation, and exposes them as properties. Each
 * command class below reports CanExecute as true and does its work in Execute. Most cast the
 * stored annotation to a concrete visual annotation type and assign a value taken from the command
 * parameter, usually a string. The file-attachment commands move bytes between disk and the
 * annotation's Payload through the standard open and save dialogs, and the delete command hands
 * the annotation to the viewer.
 */
using System;
using System.Globalization;
using System.IO;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MivaFen.Annotations;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// The commands stay tied to the annotation given to the constructor unless replaced through
    /// the public setters.
    /// </summary>
    internal class ViewResolver : ViewModelBase
    {
        #region Constructors

        public ViewResolver(PdfDocumentView viewer, PdfVisualAnnotation annotation, TextBox contentsTextBox)
            : base(viewer)
        {
            // Only this command also gets the contents TextBox; the delete command is the only one
            // given the viewer.
            AnnotationContentsClickCommand = new TextBoxClickedCommand(annotation, contentsTextBox);
            AnnotationColorClickCommand = new ColorSelectionCommand(annotation);
            AnnotationBorderWidthClickCommand = new BorderWidthSelectionCommand(annotation);
            AnnotationBorderStyleClickCommand = new BorderStyleSelectionCommand(annotation);
            AnnotationOpacityClickCommand = new OpacityClickCommand(annotation);
            AnnotationFileAttachmentIconClickCommand = new FileAttachmentIconSelectionCommand(annotation);
            AnnotationFileAttachmentUploadClickCommand = new FileAttachmentUploadCommand(annotation);
            AnnotationFileAttachmentDownloadClickCommand = new FileAttachmentDownloadSelectionCommand(annotation);
            AnnotationLineSymbolClickCommand = new LineSymbolClickCommand(annotation);
            AnnotationCloudIntensityClickCommand = new CloudIntensityClickCommand(annotation);
            AnnotationRubberStampIconClickCommand = new RubberStampIconSelectionCommand(annotation);
            AnnotationTextIconClickCommand = new TextIconSelectionCommand(annotation);
            AnnotationDeleteClickCommand = new AnnotationDeleteCommand(viewer, annotation);
        }

        #endregion Constructors

        #region Properties

        public ICommand AnnotationContentsClickCommand { set; get; }

        public ICommand AnnotationColorClickCommand { set; get; }

        public ICommand AnnotationBorderWidthClickCommand { set; get; }

        public ICommand AnnotationBorderStyleClickCommand { set; get; }

        public ICommand AnnotationOpacityClickCommand { set; get; }

        public ICommand AnnotationFileAttachmentIconClickCommand { set; get; }

        public ICommand AnnotationFileAttachmentUploadClickCommand { set; get; }

        public ICommand AnnotationFileAttachmentDownloadClickCommand { set; get; }

        public ICommand AnnotationLineSymbolClickCommand { set; get; }

        public ICommand AnnotationCloudIntensityClickCommand { set; get; }

        public ICommand AnnotationRubberStampIconClickCommand { set; get; }

        public ICommand AnnotationTextIconClickCommand { set; get; }

        public ICommand AnnotationDeleteClickCommand { set; get; }

        #endregion Properties
    }

    /// <summary>
    /// Removes the annotation by passing it to the viewer's UnregisterStream; the command parameter
    /// is ignored.
    /// </summary>
    internal class AnnotationDeleteCommand : ICommand
    {
        #region Constructors

        public AnnotationDeleteCommand(PdfDocumentView viewer, PdfVisualAnnotation annotation)
        {
            mViewer = viewer;
            mCurrentAnnotation = annotation;
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// CanExecute is constant, so bound controls stay enabled; every command class in this file
        /// is written the same way.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        #endregion Events

        #region Methods

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            mViewer.UnregisterStream(mCurrentAnnotation);
        }

        #endregion Methods

        #region Data

        private PdfDocumentView mViewer;
        private PdfVisualAnnotation mCurrentAnnotation;

        #endregion Data
    }

    /// <summary>
    /// Saves the attached file's bytes to a path the user picks.
    /// </summary>
    internal class FileAttachmentDownloadSelectionCommand : ICommand
    {
        #region Constructors

        public FileAttachmentDownloadSelectionCommand(PdfVisualAnnotation annotation)
        {
            mCurrentAnnotation = annotation;
        }

        #endregion Constructors

        #region Events

        public event EventHandler CanExecuteChanged;

        #endregion Events

        #region Methods

        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// The dialog is modal, so Execute blocks until the user closes it, and the write then runs
        /// on the calling thread.
        /// </summary>
        public void Execute(object parameter)
        {
            // Requires a file-attachment annotation; for any other type the as-cast gives null.
            var annotation = mCurrentAnnotation as PdfVisualFileAttachmentAnnotation;

            var saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = MivaFen.Localization.StrRes.FileFilter;
            // Proposes the stored attachment name as the default file name.
            saveFileDialog.FileName = annotation.FileName;

            // ShowDialog returns true only when the user confirms a path; cancelling writes
            // nothing.
            if (saveFileDialog.ShowDialog().Value)
            {
                try
                {
                    // Any write error, such as a denied path, is shown in a message box built from
                    // the localized error text followed by the exception message, and the command
                    // then returns normally.
                    File.WriteAllBytes(saveFileDialog.FileName, annotation.Payload);
                }
                catch (Exception e)
                {
                    MessageBoxResult res = MessageBox.Show(MivaFen.Localization.StrRes.FileSavingError + e.Message,
                        MivaFen.Localization.StrRes.FileDownloadingErrorTitle);
                }
            }
        }

        #endregion Methods

        #region Data

        private PdfVisualAnnotation mCurrentAnnotation;

        #endregion Data
    }

    /// <summary>
    /// Sets the file-attachment icon name from the parameter; a non-string parameter sets it to
    /// null through the as-cast.
    /// </summary>
    internal class FileAttachmentIconSelectionCommand : ICommand
    {
        #region Constructors

        public FileAttachmentIconSelectionCommand(PdfVisualAnnotation annotation)
        {
            mCurrentAnnotation = annotation;
        }

        #endregion Constructors

        #region Events

        public event EventHandler CanExecuteChanged;

        #endregion Events

        #region Methods

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            var annotation = mCurrentAnnotation as PdfVisualFileAttachmentAnnotation;
            annotation.IconName = parameter as string;
        }

        #endregion Methods

        #region Data

        private PdfVisualAnnotation mCurrentAnnotation;

        #endregion Data
    }

    /// <summary>
    /// Replaces the attachment's content and name with a file the user picks.
    /// </summary>
    internal class FileAttachmentUploadCommand : ICommand
    {
        #region Constructors

        public FileAttachmentUploadCommand(PdfVisualAnnotation annotation)
        {
            mCurrentAnnotation = annotation;
        }

        #endregion Constructors

        #region Events

        public event EventHandler CanExecuteChanged;

        #endregion Events

        #region Methods

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            var annotation = mCurrentAnnotation as PdfVisualFileAttachmentAnnotation;

            var openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = MivaFen.Localization.StrRes.FileFilter;
            if (openFileDialog.ShowDialog().Value)
            {
                // Payload is read before FileName changes, and there is no catch here. If reading
                // throws, the exception leaves Execute and neither property changes.
                // System.IO.Path keeps only the name part: a path ending in reports\q1.pdf stores
                // q1.pdf.
                annotation.Payload = File.ReadAllBytes(openFileDialog.FileName);
                annotation.FileName = Path.GetFileName(openFileDialog.FileName);
            }
        }

        #endregion Methods

        #region Data

        private PdfVisualAnnotation mCurrentAnnotation;

        #endregion Data
    }

    internal class OpacityClickCommand : ICommand
    {
        #region Constructors

        public OpacityClickCommand(PdfVisualAnnotation annotation)
        {
            mCurrentAnnotation = annotation;
        }

        #endregion Constructors

        #region Events

        public event EventHandler CanExecuteChanged;

        #endregion Events

        #region Methods

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // Parsing uses the invariant culture, so "0.5" means one half on any locale; a null or
            // non-numeric parameter makes double.Parse throw.
            var opacity = double.Parse(parameter as string, CultureInfo.InvariantCulture);

            // Each case casts to the visual class for its type. Square and CloudSquare share the
            // square class, and Polygon, Polyline and CloudPolygon share the polyline class. Types
            // with no case are left unchanged.
            switch (mCurrentAnnotation.Annotation.Type)
            {
                case PdfAnnotationType.Text:
                    (mCurrentAnnotation as PdfVisualTextAnnotation).Opacity = opacity;
                    break;

                case PdfAnnotationType.Circle:
                    (mCurrentAnnotation as PdfVisualCircleAnnotation).Opacity = opacity;
                    break;

                case PdfAnnotationType.Square:
                case PdfAnnotationType.CloudSquare:
                    (mCurrentAnnotation as PdfVisualSquareAnnotation).Opacity = opacity;
                    break;

                case PdfAnnotationType.Ink:
                    (mCurrentAnnotation as PdfVisualInkAnnotation).Opacity = opacity;
                    break;

                case PdfAnnotationType.Line:
                    (mCurrentAnnotation as PdfVisualLineAnnotation).Opacity = opacity;
                    break;

                case PdfAnnotationType.Polygon:
                case PdfAnnotationType.Polyline:
                case PdfAnnotationType.CloudPolygon:
                    (mCurrentAnnotation as PdfVisualPolylineAnnotation).Opacity = opacity;
                    break;

                case PdfAnnotationType.RubberStamp:
                    (mCurrentAnnotation as PdfVisualRubberStampAnnotation).Opacity = opacity;
                    break;

                case PdfAnnotationType.FileAttachment:
                    (mCurrentAnnotation as PdfVisualFileAttachmentAnnotation).Opacity = opacity;
                    break;
            }
        }

        #endregion Methods

        #region Data

        private PdfVisualAnnotation mCurrentAnnotation;

        #endregion Data
    }

    /// <summary>
    /// Sets the cloud intensity, acting only on the two cloud annotation types.
    /// </summary>
    internal class CloudIntensityClickCommand : ICommand
    {
        #region Constructors

        public CloudIntensityClickCommand(PdfVisualAnnotation annotation)
        {
            mCurrentAnnotation = annotation;
        }

        #endregion Constructors

        #region Events

        public event EventHandler CanExecuteChanged;

        #endregion Events

        #region Methods

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // Needs a whole-number string: "2" gives 2, while "1.5" makes int.Parse throw
            // FormatException.
            var intensity = int.Parse(parameter as string, CultureInfo.InvariantCulture);

            // Any type other than CloudSquare and CloudPolygon falls through, and nothing is
            // changed.
            switch (mCurrentAnnotation.Annotation.Type)
            {
                case PdfAnnotationType.CloudSquare:
                    (mCurrentAnnotation as PdfVisualCloudSquareAnnotation).Intensity = intensity;
                    break;

                case PdfAnnotationType.CloudPolygon:
                    (mCurrentAnnotation as PdfVisualCloudPolygonAnnotation).Intensity = intensity;
                    break;
            }
        }

        #endregion Methods

        #region Data

        private PdfVisualAnnotation mCurrentAnnotation;

        #endregion Data
    }

    /// <summary>
    /// Sets the stamp name of a rubber-stamp annotation from the string parameter; a non-string
    /// parameter gives null.
    /// </summary>
    internal class RubberStampIconSelectionCommand : ICommand
    {
        #region Constructors

        public RubberStampIconSelectionCommand(PdfVisualAnnotation annotation)
        {
            mCurrentAnnotation = annotation;
        }

        #endregion Constructors

        #region Events

        public event EventHandler CanExecuteChanged;

        #endregion Events

        #region Methods

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            var annotation = mCurrentAnnotation as PdfVisualRubberStampAnnotation;
            annotation.StampName = parameter as string;
        }

        #endregion Methods

        #region Data

        private PdfVisualAnnotation mCurrentAnnotation;

        #endregion Data
    }

    /// <summary>
    /// Sets the icon name of a text annotation from the string parameter, in the same way as the
    /// file-attachment icon command.
    /// </summary>
    internal class TextIconSelectionCommand : ICommand
    {
        #region Constructors

        public TextIconSelectionCommand(PdfVisualAnnotation annotation)
        {
            mCurrentAnnotation = annotation;
        }

        #endregion Constructors

        #region Events

        public event EventHandler CanExecuteChanged;

        #endregion Events

        #region Methods

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            var annotation = mCurrentAnnotation as PdfVisualTextAnnotation;
            annotation.IconName = parameter as string;
        }

        #endregion Methods

        #region Data

        private PdfVisualAnnotation mCurrentAnnotation;

        #endregion Data
    }
}
