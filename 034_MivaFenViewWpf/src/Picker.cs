/*
 * Each class here is an ICommand that holds one PdfVisualAnnotation passed to its constructor and,
 * when executed, changes that annotation or moves data between it and disk. CanExecute returns
 * true in every class, so the commands are always enabled. Execute casts the stored annotation to
 * the subtype it needs, either by a fixed as-cast or by switching on Annotation.Type. It takes its
 * new value from the string command parameter or from a file dialog. The stored annotation is
 * never reassigned after construction, so every execution acts on the same object.
 */
using System;
using System.Windows.Input;
using MivaFen.View.Annotations;
using System.IO;
using Microsoft.Win32;
using System.Windows;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Saves a file attachment annotation's Payload bytes to a location the user picks, offering
    /// the attachment's stored FileName as the default name.
    /// </summary>
    internal class DialogManager : ICommand
    {
        public DialogManager(PdfVisualAnnotation PdfAnnotationTemplateHeader)
        {
            this.PdfVisualAnnotationTemplate = PdfAnnotationTemplateHeader;
        }

        /// <summary>
        /// The annotation every Execute call acts on, fixed at construction.
        /// </summary>
        PdfVisualAnnotation PdfVisualAnnotationTemplate;

        #region Implementation of ICommand

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            PdfVisualFileAttachmentAnnotation visualFileAttachmentAnnotation = PdfVisualAnnotationTemplate as PdfVisualFileAttachmentAnnotation;
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            // The part before the bar is the label shown and the part after it is the pattern, so
            // every file type is listed.
            saveFileDialog.Filter = "(*.*)|*.*";
            saveFileDialog.FileName = visualFileAttachmentAnnotation.FileName;
            // ShowDialog returns a nullable bool whose Value is true only when the user confirms,
            // so cancelling writes nothing.
            if (saveFileDialog.ShowDialog().Value)
            {
                try
                {
                    // WriteAllBytes creates the file, or overwrites an existing one, with the full
                    // payload.
                    File.WriteAllBytes(saveFileDialog.FileName, visualFileAttachmentAnnotation.Payload);
                }
                catch (Exception e)
                {
                    // I/O failures such as a denied or invalid path are caught here and reported
                    // in a message box, with the exception message after a line break, instead of
                    // propagating out of Execute.
                    MessageBoxResult result = MessageBox.Show("Impossibile salvare il file. Motivo:\n" + e.Message, "Impossibile salvare il file");
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Sets a file attachment annotation's IconName to the command parameter, read as a string.
    /// </summary>
    internal class DialogOptions : ICommand
    {
        public DialogOptions(PdfVisualAnnotation PdfAnnotationTemplateHeader)
        {
            this.PdfVisualAnnotationTemplate = PdfAnnotationTemplateHeader;
        }

        PdfVisualAnnotation PdfVisualAnnotationTemplate;

        #region Implementation of ICommand

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            (PdfVisualAnnotationTemplate as PdfVisualFileAttachmentAnnotation).IconName = parameter as string;
        }

        #endregion
    }

    /// <summary>
    /// Loads a file chosen by the user into a file attachment annotation, replacing both its
    /// payload and its name; cancelling the dialog leaves both unchanged.
    /// </summary>
    internal class ControlResolver : ICommand
    {
        public ControlResolver(PdfVisualAnnotation PdfAnnotationTemplateHeader)
        {
            this.PdfVisualAnnotationTemplate = PdfAnnotationTemplateHeader;
        }

        PdfVisualAnnotation PdfVisualAnnotationTemplate;

        #region Implementation of ICommand

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            PdfVisualFileAttachmentAnnotation visualFileAttachmentAnnotation = PdfVisualAnnotationTemplate as PdfVisualFileAttachmentAnnotation;
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "(*.*)|*.*";
            if (openFileDialog.ShowDialog().Value)
            {
                // The whole file is read into memory at once, and the payload is set before the
                // name.
                visualFileAttachmentAnnotation.Payload = File.ReadAllBytes(openFileDialog.FileName);
                // Only the name part of the chosen path is kept, so a selection of
                // C:\docs\report.pdf stores report.pdf.
                visualFileAttachmentAnnotation.FileName = Path.GetFileName(openFileDialog.FileName);
            }
        }

        #endregion
    }

    /// <summary>
    /// Sets one end symbol of a line annotation, with the position of an underscore in the
    /// parameter choosing which end.
    /// </summary>
    internal class ClientOptions : ICommand
    {
        public ClientOptions(PdfVisualAnnotation PdfAnnotationTemplateHeader)
        {
            this.PdfVisualAnnotationTemplate = PdfAnnotationTemplateHeader;
        }

        PdfVisualAnnotation PdfVisualAnnotationTemplate;

        #region Implementation of ICommand

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            string symbolKind = parameter as string;

            PdfVisualLineAnnotation visualAnnotation = PdfVisualAnnotationTemplate as PdfVisualLineAnnotation;

            // A trailing underscore selects the start symbol, so "OpenArrow_" sets StartLineSymbol
            // to OpenArrow. This test runs first, so "_None_" takes this branch, is stripped to
            // "_None", matches no case and changes nothing.
            if (symbolKind.EndsWith("_"))
            {
                symbolKind = symbolKind.Substring(0, symbolKind.Length - 1);
                switch (symbolKind)
                {
                    case "None":
                        {
                            visualAnnotation.StartLineSymbol = PdfLineEndSymbol.None;
                            break;
                        }
                    case "OpenArrow":
                        {
                            visualAnnotation.StartLineSymbol = PdfLineEndSymbol.OpenArrow;
                            break;
                        }
                    case "ClosedArrow":
                        {
                            visualAnnotation.StartLineSymbol = PdfLineEndSymbol.ClosedArrow;
                            break;
                        }
                    case "Butt":
                        {
                            visualAnnotation.StartLineSymbol = PdfLineEndSymbol.Butt;
                            break;
                        }
                }
            }
            else
            {
                // A leading underscore selects the end symbol, so "_Butt" becomes "Butt" and sets
                // EndLineSymbol. A parameter with no underscore at either end, or a name outside
                // the four cases, leaves the annotation unchanged.
                if (symbolKind.StartsWith("_"))
                {

                    symbolKind = symbolKind.Substring(1);
                    switch (symbolKind)
                    {
                        case "None":
                            {
                                visualAnnotation.EndLineSymbol = PdfLineEndSymbol.None;
                                break;
                            }
                        case "OpenArrow":
                            {
                                visualAnnotation.EndLineSymbol = PdfLineEndSymbol.OpenArrow;
                                break;
                            }
                        case "ClosedArrow":
                            {
                                visualAnnotation.EndLineSymbol = PdfLineEndSymbol.ClosedArrow;
                                break;
                            }
                        case "Butt":
                            {
                                visualAnnotation.EndLineSymbol = PdfLineEndSymbol.Butt;
                                break;
                            }
                    }
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Sets the opacity of an annotation of any of the listed types from the command parameter.
    /// </summary>
    internal class DriveEditor : ICommand
    {
        public DriveEditor(PdfVisualAnnotation PdfAnnotationTemplateHeader)
        {
            this.PdfVisualAnnotationTemplate = PdfAnnotationTemplateHeader;
        }

        PdfVisualAnnotation PdfVisualAnnotationTemplate;

        #region Implementation of ICommand

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // Parsing with the invariant culture reads a parameter such as "0.5" as one half on
            // every system locale, because the decimal separator is always a dot.
            double opacity = double.Parse(parameter as string, System.Globalization.CultureInfo.InvariantCulture);
            // The visual subtype to cast to is picked from the annotation's type; types without a
            // case here keep their opacity.
            switch (PdfVisualAnnotationTemplate.Annotation.Type)
            {
                case PdfAnnotationType.Circle:
                    {
                        PdfVisualCircleAnnotation AnnotationTemplateCircleHeader = PdfVisualAnnotationTemplate as PdfVisualCircleAnnotation;
                        AnnotationTemplateCircleHeader.Opacity = opacity;
                        break;
                    }
                case PdfAnnotationType.FileAttachment:
                    {
                        PdfVisualFileAttachmentAnnotation visualFileAttachmentAnnotation = PdfVisualAnnotationTemplate as PdfVisualFileAttachmentAnnotation;
                        visualFileAttachmentAnnotation.Opacity = opacity;
                        break;
                    }
                case PdfAnnotationType.Ink:
                    {
                        PdfVisualInkAnnotation visualInkAnnotation = PdfVisualAnnotationTemplate as PdfVisualInkAnnotation;
                        visualInkAnnotation.Opacity = opacity;
                        break;
                    }
                case PdfAnnotationType.Line:
                    {
                        PdfVisualLineAnnotation visualLineAnnotation = PdfVisualAnnotationTemplate as PdfVisualLineAnnotation;
                        visualLineAnnotation.Opacity = opacity;
                        break;
                    }
                // Polygon, PolyLine and CloudPolygon annotations all share the polyline visual
                // type for this setting.
                case PdfAnnotationType.Polygon:
                case PdfAnnotationType.PolyLine:
                case PdfAnnotationType.CloudPolygon:
                    {
                        PdfVisualPolylineAnnotation visualPolylineAnnotation = PdfVisualAnnotationTemplate as PdfVisualPolylineAnnotation;
                        visualPolylineAnnotation.Opacity = opacity;
                        break;
                    }
                case PdfAnnotationType.RubberStamp:
                    {
                        PdfVisualRubberStampAnnotation visualRubberStampAnnotation = PdfVisualAnnotationTemplate as PdfVisualRubberStampAnnotation;
                        visualRubberStampAnnotation.Opacity = opacity;
                        break;
                    }
                // Square and CloudSquare both use the square visual type.
                case PdfAnnotationType.Square:
                case PdfAnnotationType.CloudSquare:
                    {
                        PdfVisualSquareAnnotation visualSquareAnnotation = PdfVisualAnnotationTemplate as PdfVisualSquareAnnotation;
                        visualSquareAnnotation.Opacity = opacity;
                        break;
                    }
                case PdfAnnotationType.Text:
                    {
                        PdfVisualTextAnnotation visualTextAnnotation = PdfVisualAnnotationTemplate as PdfVisualTextAnnotation;
                        visualTextAnnotation.Opacity = opacity;
                        break;
                    }
            }
        }

        #endregion
    }

    /// <summary>
    /// Sets the cloud intensity of a cloud square or cloud polygon annotation from an integer
    /// parameter.
    /// </summary>
    internal class DialogSite : ICommand
    {
        public DialogSite(PdfVisualAnnotation PdfAnnotationTemplateHeader)
        {
            this.PdfVisualAnnotationTemplate = PdfAnnotationTemplateHeader;
        }

        PdfVisualAnnotation PdfVisualAnnotationTemplate;

        #region Implementation of ICommand

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // The parameter must be an integer string such as "2", and any annotation type other
            // than the two cloud types is left unchanged.
            int intensity = int.Parse(parameter as string, System.Globalization.CultureInfo.InvariantCulture);
            switch (PdfVisualAnnotationTemplate.Annotation.Type)
            {
                case PdfAnnotationType.CloudSquare:
                    {
                        (PdfVisualAnnotationTemplate as PdfVisualCloudSquareAnnotation).Intensity = intensity;
                        break;
                    }
                case PdfAnnotationType.CloudPolygon:
                    {
                        (PdfVisualAnnotationTemplate as PdfVisualCloudPolygonAnnotation).Intensity = intensity;
                        break;
                    }
            }
        }

        #endregion
    }

    /// <summary>
    /// Sets the stamp name of a rubber stamp annotation to the command parameter string.
    /// </summary>
    internal class SymbolDesigner : ICommand
    {
        public SymbolDesigner(PdfVisualAnnotation PdfAnnotationTemplateHeader)
        {
            this.PdfVisualAnnotationTemplate = PdfAnnotationTemplateHeader;
        }

        PdfVisualAnnotation PdfVisualAnnotationTemplate;

        #region Implementation of ICommand

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            (PdfVisualAnnotationTemplate as PdfVisualRubberStampAnnotation).StampName = parameter as string;
        }

        #endregion
    }

    /// <summary>
    /// Sets the icon name of a text annotation to the command parameter string.
    /// </summary>
    internal class ActivatorConverter : ICommand
    {
        public ActivatorConverter(PdfVisualAnnotation PdfAnnotationTemplateHeader)
        {
            this.PdfVisualAnnotationTemplate = PdfAnnotationTemplateHeader;
        }

        PdfVisualAnnotation PdfVisualAnnotationTemplate;

        #region Implementation of ICommand

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            (PdfVisualAnnotationTemplate as PdfVisualTextAnnotation).IconName = parameter as string;
        }

        #endregion
    }
}
