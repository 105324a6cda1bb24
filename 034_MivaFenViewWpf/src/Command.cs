/*
 * Implements WPF ICommand objects that each edit one visual PDF annotation, given at construction,
 * from a string command parameter: border dash style, fill, outline and text colors, line end
 * symbols, and saving or loading a file attachment's bytes. Most Execute methods switch on the
 * annotation's Type, cast the visual object to the matching concrete class and set its properties.
 * Border edits go through helpers that create a PdfAnnotationBorder when none exists and return
 * it, so the caller must assign the result back. DomainLoader builds one of each command for the
 * same annotation and exposes them as properties. In every command shown, CanExecute returns true
 * and CanExecuteChanged is never raised.
 */
using System.Windows.Input;
using System.Windows.Media;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.View.Annotations;
using MivaFen.View.Forms;
using Microsoft.Win32;
using System.IO;
namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Sets an annotation's border to solid or to one of four dashed styles, chosen by a label
    /// string passed as the command parameter.
    /// </summary>
    class StubSettings : ICommand
    {
        /// <summary>
        /// The annotation every Execute call edits; it is set once in the constructor and never
        /// replaced.
        /// </summary>
        PdfVisualAnnotation pVA;
        public StubSettings(PdfVisualAnnotation pVA)
        {
            this.pVA = pVA;
        }

        /// <summary>
        /// Never raised here, so bound controls never query CanExecute again; that is consistent
        /// with CanExecute returning a constant.
        /// </summary>
        public event System.EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // A non-string parameter becomes null, which matches no label below; for non-widget
            // types the border is then only created if missing and stored back, with its style
            // unchanged.
            var stub = parameter as string;

            // Several annotation types share one visual class, e.g. Polygon and Squiggly are both
            // handled as PdfVisualPolylineAnnotation, Highlight as PdfVisualSquareAnnotation.
            switch (this.pVA.Annotation.Type)
            {
                case MivaFen.Annotations.PdfAnnotationType.Circle:
                    var va1 = this.pVA as PdfVisualCircleAnnotation;
                    // The result is assigned back because ApplyBorderStyle returns a new border
                    // object when the property was null.
                    va1.Border = this.ApplyBorderStyle(va1.Border, stub);
                    break;

                case MivaFen.Annotations.PdfAnnotationType.Ink:
                    var va2 = this.pVA as PdfVisualInkAnnotation;
                    // Ink and Line annotations keep their border in the Ink and Line properties
                    // rather than in Border.
                    va2.Ink = this.ApplyBorderStyle(va2.Ink, stub);
                    break;

                case MivaFen.Annotations.PdfAnnotationType.Line:
                    var va3 = this.pVA as PdfVisualLineAnnotation;
                    va3.Line = this.ApplyBorderStyle(va3.Line, stub);
                    break;

                case MivaFen.Annotations.PdfAnnotationType.Link:
                    var va4 = this.pVA as PdfVisualLinkAnnotation;
                    va4.Border = this.ApplyBorderStyle(va4.Border, stub);
                    break;

                case MivaFen.Annotations.PdfAnnotationType.Polyline:
                case MivaFen.Annotations.PdfAnnotationType.Polygon:
                case MivaFen.Annotations.PdfAnnotationType.Squiggly:
                    var va5 = this.pVA as PdfVisualPolylineAnnotation;
                    va5.Border = this.ApplyBorderStyle(va5.Border, stub);
                    break;

                case MivaFen.Annotations.PdfAnnotationType.Square:
                case MivaFen.Annotations.PdfAnnotationType.Highlight:
                    var va6 = this.pVA as PdfVisualSquareAnnotation;
                    
                    va6.Border = this.ApplyBorderStyle(va6.Border, stub);
                    break;

                case MivaFen.Annotations.PdfAnnotationType.Widget:
                    var fw = this.pVA as PdfVisualFieldWidget;
                    // Widgets have no PdfAnnotationBorder here; style and pattern are set directly
                    // between BeginUpdate and EndUpdate, which must stay paired.
                    fw.BeginUpdate();

                    switch (stub)
                    {
                        case "Решить":
                            fw.BorderStyle = MivaFen.Annotations.PdfAnnotationBorderStyle.Solid;
                            // Solid clears any earlier dash pattern so a previous dashed choice
                            // does not remain attached.
                            fw.BorderDashPattern = null;
                            break;

                        case "Пунктир":
                        case "Точечный":
                        case "Точка-точка-тире":
                        case "Точка-тире":
                            fw.BorderStyle = MivaFen.Annotations.PdfAnnotationBorderStyle.Dashed;
                            // The pattern is computed once from the current BorderWidth, so the
                            // array holds fixed numbers from that moment.
                            fw.BorderDashPattern = this.GetDashPattern(stub, fw.BorderWidth);
                            break;
                    }

                    fw.EndUpdate();
                    break;
            }
        }

        /// <summary>
        /// Ensures a border exists, applies the style and dash pattern for label p, and returns the
        /// border; an unknown label leaves Style and DashPattern as they were.
        /// </summary>
        private PdfAnnotationBorder ApplyBorderStyle(PdfAnnotationBorder border, string p)
        {
            if (border == null)
            {
                border = new PdfAnnotationBorder();
            }

            switch (p)
            {
                case "Решить":
                    border.Style = MivaFen.Annotations.PdfAnnotationBorderStyle.Solid;
                    border.DashPattern = null;
                    break;

                case "Пунктир":
                case "Точечный":
                case "Точка-точка-тире":
                case "Точка-тире":
                    border.Style = MivaFen.Annotations.PdfAnnotationBorderStyle.Dashed;
                    // The pattern uses the border's existing Width; e.g. Width 2 with "Пунктир"
                    // gives {6, 8}.
                    border.DashPattern = this.GetDashPattern(p, border.Width);
                    break;
            }

            return border;
        }

        /// <summary>
        /// Builds an array of alternating dash and gap lengths scaled by width; the 0.1 entries do
        /// not scale. An unknown label returns null.
        /// </summary>
        private double[] GetDashPattern(string p, double width)
        {
            double[] patterns = null;

            switch (p)
            {
                case "Пунктир":
                    // Width 1 gives {3, 4}; width 2 gives {6, 8}.
                    patterns = new double[] { width * 3, width * 4 };
                    break;

                case "Точечный":
                    // Width 2 gives {6, 4, 0.1, 4}.
                    patterns = new double[] { width * 3, width * 2, 0.1, width * 2 };
                    break;

                case "Точка-точка-тире":
                    // Width 2 gives {6, 4, 0.1, 4, 0.1, 4}.
                    patterns = new double[] { width * 3, width * 2, 0.1, width * 2, 0.1, width * 2 };
                    break;

                case "Точка-тире":
                    // Width 2 gives {0.1, 4}.
                    patterns = new double[] { 0.1, width * 2 };
                    break;
            }

            return patterns;
        }
    }

    /// <summary>
    /// Sets one of an annotation's colors; the parameter has the form "target;color", e.g.
    /// "Контур;#FF0000".
    /// </summary>
    class BitmapScope : ICommand
    {
        PdfVisualAnnotation pVA;
        public BitmapScope(PdfVisualAnnotation pVA)
        {
            this.pVA = pVA;
        }

        public event System.EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // q[0] selects which color to set and q[1] is the color text; any text after a second
            // ';' is ignored.
            var q = (parameter as string).Split(';');
            // WPF's ColorConverter accepts named colors or hex forms, e.g. "#FF0000" gives R=255,
            // G=0, B=0.
            var color = (Color)ColorConverter.ConvertFromString(q[1]);
            // Only R, G and B are copied, so any alpha in the parsed color is dropped.
            var builderVA = new PdfRgbColor(color.R, color.G, color.B);

            switch(q[0])
            {
                // Fill color; for a Widget the same choice sets BackgroundColor, and types not
                // listed are left unchanged.
                case "Interior":

                    switch (this.pVA.Annotation.Type)
                    {
                        case MivaFen.Annotations.PdfAnnotationType.Circle:
                            var va1 = this.pVA as PdfVisualCircleAnnotation;
                            va1.InteriorColor = builderVA;
                            break;

                        case MivaFen.Annotations.PdfAnnotationType.FileAttachment:
                            var va4 = this.pVA as PdfVisualFileAttachmentAnnotation;
                            va4.InteriorColor = builderVA;
                            break;

                        case MivaFen.Annotations.PdfAnnotationType.Line:
                            var va5 = this.pVA as PdfVisualLineAnnotation;
                            va5.InteriorColor = builderVA;
                            break;

                        case MivaFen.Annotations.PdfAnnotationType.Polyline:
                        case MivaFen.Annotations.PdfAnnotationType.Polygon:
                        case MivaFen.Annotations.PdfAnnotationType.Squiggly:
                            var va7 = this.pVA as PdfVisualPolylineAnnotation;
                            va7.InteriorColor = builderVA;
                            break;

                        case MivaFen.Annotations.PdfAnnotationType.Square:
                        case MivaFen.Annotations.PdfAnnotationType.Highlight:
                            var va8 = this.pVA as PdfVisualSquareAnnotation;
                            va8.InteriorColor = builderVA;
                            break;

                        case MivaFen.Annotations.PdfAnnotationType.Text:
                            var va9 = this.pVA as PdfVisualTextAnnotation;
                            va9.InteriorColor = builderVA;
                            break;

                        case MivaFen.Annotations.PdfAnnotationType.Widget:
                            var fw12 = this.pVA as PdfVisualFieldWidget;
                            fw12.BackgroundColor = builderVA;
                            break;
                    }
                    break;

                // Outline color: border-based types go through ApplyBorderColor, while
                // FileAttachment, Text and Widget set their own outline or border color property
                // directly.
                case "Контур":

                    switch (this.pVA.Annotation.Type)
                    {
                        case MivaFen.Annotations.PdfAnnotationType.Circle:
                            var v1 = this.pVA as PdfVisualCircleAnnotation;
                            v1.Border = this.ApplyBorderColor(v1.Border, builderVA);
                            break;

                        case MivaFen.Annotations.PdfAnnotationType.FileAttachment:
                            var v4 = this.pVA as PdfVisualFileAttachmentAnnotation;
                            v4.OutlineColor = builderVA;
                            break;

                        case MivaFen.Annotations.PdfAnnotationType.Ink:
                            var v10 = this.pVA as PdfVisualInkAnnotation;
                            v10.Ink = this.ApplyBorderColor(v10.Ink, builderVA);
                            break;

                        case MivaFen.Annotations.PdfAnnotationType.Line:
                            var v11 = this.pVA as PdfVisualLineAnnotation;
                            v11.Line = this.ApplyBorderColor(v11.Line, builderVA);
                            break;

                        case MivaFen.Annotations.PdfAnnotationType.Polyline:
                        case MivaFen.Annotations.PdfAnnotationType.Polygon:
                        case MivaFen.Annotations.PdfAnnotationType.Squiggly:
                            var v17 = this.pVA as PdfVisualPolylineAnnotation;
                            v17.Border = this.ApplyBorderColor(v17.Border, builderVA);
                            break;

                        case MivaFen.Annotations.PdfAnnotationType.Square:
                        case MivaFen.Annotations.PdfAnnotationType.Highlight:
                            var v20 = this.pVA as PdfVisualSquareAnnotation;
                            v20.Border = this.ApplyBorderColor(v20.Border, builderVA);
                            break;

                        case MivaFen.Annotations.PdfAnnotationType.Text:
                            var v23 = this.pVA as PdfVisualTextAnnotation;
                            v23.OutlineColor = builderVA;
                            break;

                        case MivaFen.Annotations.PdfAnnotationType.Widget:
                            var fw29 = this.pVA as PdfVisualFieldWidget;
                            fw29.BorderColor = builderVA;
                            break;
                    }
                    break;

                // Only FreeText annotations respond to "Шрифт"; for any other type this branch
                // does nothing.
                case "Шрифт":
                    switch (this.pVA.Annotation.Type)
                    {
                        case MivaFen.Annotations.PdfAnnotationType.FreeText:
                            var va13 = this.pVA as PdfVisualFreeTextAnnotation;
                            va13.TextColor = builderVA;
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Creates a border if none exists, sets only its Color and returns it, so existing width,
        /// style and dash pattern are kept.
        /// </summary>
        private PdfAnnotationBorder ApplyBorderColor(PdfAnnotationBorder border, PdfColor builderVA)
        {
            if (border == null)
            {
                border = new PdfAnnotationBorder();
            }

            border.Color = builderVA;

            return border;
        }
    }

    /// <summary>
    /// Builds one command per annotation action, all sharing the same annotation object; the
    /// document view goes to the base constructor and to the delete command.
    /// </summary>
    class DomainLoader : SymbolToken
    {
        public DomainLoader(PdfDocumentView pdfVDocument, PdfVisualAnnotation pVA, System.Windows.Controls.TextBox tBAnnotationName) : base(pdfVDocument)
        {
            // Only this command receives the text box; the others get just the annotation.
            this.AnnotationContentsClickCommand = new DeviceEditor(pVA, tBAnnotationName);
            this.AnnotationColorClickCommand = new BitmapScope(pVA);
            this.AnnotationBorderWidthClickCommand = new NodeLoader(pVA);
            this.AnnotationBorderStyleClickCommand = new StubSettings(pVA);
            this.AnnotationOpacityClickCommand = new ConfigStream(pVA);
            this.AnnotationFileAttachmentIconClickCommand = new NetworkSet(pVA);
            this.AnnotationFileAttachmentUploadClickCommand = new PluginList(pVA);
            this.AnnotationFileAttachmentDownloadClickCommand = new ConnectionEventArgs(pVA);
            this.AnnotationLineSymbolClickCommand = new ConnectionInfo(pVA);
            this.AnnotationCloudIntensityClickCommand = new XmlFileSet(pVA);
            this.AnnotationRubberStampIconClickCommand = new ComponentEditor(pVA);
            this.AnnotationTextIconClickCommand = new IconProvider(pVA);
            // The delete command is the only one also given the document view.
            this.AnnotationDeleteClickCommand = new Queue(pdfVDocument, pVA);
        }

        /// <summary>
        /// Each command property has a public setter, so a bound command can be swapped after
        /// construction.
        /// </summary>
        public ICommand AnnotationContentsClickCommand
        {
            get;
            set;
        }

        public ICommand AnnotationColorClickCommand
        {
            get;
            set;
        }

        public ICommand AnnotationBorderWidthClickCommand
        {
            get;
            set;
        }

        public ICommand AnnotationBorderStyleClickCommand
        {
            get;
            set;
        }

        public ICommand AnnotationOpacityClickCommand
        {
            get;
            set;
        }

        public ICommand AnnotationFileAttachmentIconClickCommand
        {
            get;
            set;
        }

        public ICommand AnnotationFileAttachmentUploadClickCommand
        {
            get;
            set;
        }

        public ICommand AnnotationFileAttachmentDownloadClickCommand
        {
            get;
            set;
        }

        public ICommand AnnotationLineSymbolClickCommand
        {
            get;
            set;
        }

        public ICommand AnnotationCloudIntensityClickCommand
        {
            get;
            set;
        }

        public ICommand AnnotationRubberStampIconClickCommand
        {
            get;
            set;
        }

        public ICommand AnnotationTextIconClickCommand
        {
            get;
            set;
        }

        public ICommand AnnotationDeleteClickCommand
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Writes a file attachment's stored bytes to a file the user picks in a save dialog.
    /// </summary>
    class ConnectionEventArgs : ICommand
    {
        PdfVisualAnnotation pVA;
        public ConnectionEventArgs(PdfVisualAnnotation pVA)
        {
            this.pVA = pVA;
        }

        public event System.EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // The command assumes the annotation is a file attachment; the dialog and Payload both
            // read from this cast.
            var fA = this.pVA as PdfVisualFileAttachmentAnnotation;

            // The save dialog starts with the attachment's stored file name and shows all file
            // types.
            SaveFileDialog saveFileDialog = new SaveFileDialog()
            {
                Filter = "Все файлы (*.*)|*.*",
                FileName = fA.FileName
            };

            // ShowDialog returns bool?; Value is true only when the user confirms a file.
            if (saveFileDialog.ShowDialog().Value)
            {
                try
                {
                    // Any exception from the write is shown in a message box with its text and
                    // does not leave Execute.
                    File.WriteAllBytes(saveFileDialog.FileName, fA.Payload);
                }
                catch (System.Exception ex)
                {
                    var result = System.Windows.MessageBox.Show("Ошибка: " + ex.Message, "Error without frame and managable");
                }
            }
        }
    }

    /// <summary>
    /// Replaces a file attachment's payload and name with a file the user picks in an open dialog.
    /// </summary>
    class PluginList : ICommand
    {
        PdfVisualAnnotation pVA;
        public PluginList(PdfVisualAnnotation pVA)
        {
            this.pVA = pVA;
        }

        public event System.EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            var fA = this.pVA as PdfVisualFileAttachmentAnnotation;

            OpenFileDialog openFileDialog = new OpenFileDialog()
            {
                Filter = "Все файлы (*.*)|*.*"
            };

            // Cancelling the dialog leaves Payload and FileName unchanged.
            if (openFileDialog.ShowDialog().Value)
            {
                // Unlike the download command, no try/catch surrounds the read, so an exception
                // from ReadAllBytes reaches the caller and neither property changes.
                fA.Payload = File.ReadAllBytes(openFileDialog.FileName);
                // Only the name part of the chosen path is stored, e.g. a path ending in
                // "report.txt" stores "report.txt".
                fA.FileName = Path.GetFileName(openFileDialog.FileName);
            }
        }
    }

    /// <summary>
    /// Sets the start or end symbol of a line annotation; the position of ';' in the parameter
    /// chooses which end.
    /// </summary>
    class ConnectionInfo : ICommand
    {
        PdfVisualAnnotation pVA;
        public ConnectionInfo(PdfVisualAnnotation pVA)
        {
            this.pVA = pVA;
        }

        public event System.EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            var param = parameter as string;
            var pVL = this.pVA as PdfVisualLineAnnotation;

            // A trailing ';' selects the start symbol: "Круг;" is cut to "Круг" and sets
            // StartLineSymbol to Circle. This test runs first, so ";Круг;" takes this branch,
            // becomes ";Круг" and matches nothing.
            if(param.EndsWith(";"))
            {
                param = param.Substring(0, param.Length - 1);

                // Labels must match exactly; an unmatched label leaves StartLineSymbol unchanged.
                switch(param)
                {
                    case "Нет":
                        pVL.StartLineSymbol = MivaFen.Annotations.PdfLineEndSymbol.None;
                        break;

                    case "Открыто комбинированный- в передняя часть":
                        pVL.StartLineSymbol = MivaFen.Annotations.PdfLineEndSymbol.OpenArrow;
                        break;

                    case "Заполнен :в передней части":
                        pVL.StartLineSymbol = MivaFen.Annotations.PdfLineEndSymbol.ClosedArrow;
                        break;
                                        
                    case "Круг":
                        pVL.StartLineSymbol = MivaFen.Annotations.PdfLineEndSymbol.Circle;
                        break;
                }
            }
            else if(param.StartsWith(";"))
            {
                // A leading ';' selects the end symbol: ";Круг" becomes "Круг" and sets
                // EndLineSymbol to Circle. A parameter with ';' at neither end changes nothing.
                param = param.Substring(1);

                // The same four labels as the start branch, matched exactly; anything else leaves
                // EndLineSymbol unchanged.
                switch(param)
                {
                    case "Нет":
                        pVL.EndLineSymbol = MivaFen.Annotations.PdfLineEndSymbol.None;
                        break;

                    case "Открыто комбинированный- в передняя часть":
                        pVL.EndLineSymbol = MivaFen.Annotations.PdfLineEndSymbol.OpenArrow;
                        break;

                    case "Заполнен :в передней части":
                        pVL.EndLineSymbol = MivaFen.Annotations.PdfLineEndSymbol.ClosedArrow;
                        break;

                    case "Круг":
                        pVL.EndLineSymbol = MivaFen.Annotations.PdfLineEndSymbol.Circle;
                        break;
                }
            }
        }
    }
}
