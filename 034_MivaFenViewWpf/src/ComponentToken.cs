using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MivaFen;
using MivaFen.Annotations;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.View.Forms;
using MivaFen.View.Annotations;

#if Platform_WPF

namespace MivaFen.View.Wpf
{
    internal class ComponentToken
    {
        #region Protected Fields

        protected PdfDocumentView activePath;
        protected EditorSite fontList;
        protected int variableToken;

        #endregion Protected Fields

        #region Internal Constructors

        internal ComponentToken(PdfDocumentView documentView)
        {
            activePath = documentView;
            if (documentView != null)
            {
                variableToken = documentView.Zoom;
            }
        }

        #endregion Internal Constructors

        #region Internal Properties

        internal EditorSite GenerateSolution
        {
            get { return fontList; }
            set { fontList= value; }
        }

        internal System.Windows.Controls.Canvas FreeMenuItem
        {
            get { return activePath.PagesView; }
        }

        #endregion Internal Properties

        #region Internal Methods

        internal virtual bool EditStream(KeyEventArgs e)
        {
            return true;
        }

         internal virtual void FindTreeNode(EditorSite site, Point pagePoint, Point viewPoint, MouseButton button)
        {
                 
        }

         internal virtual void IncreaseDatabase(EditorSite site, Point pagePoint, Point viewPoint, MouseButton button)
        {
            
        }

         internal virtual void AttachTemplate(EditorSite site, Point pagePoint, Point viewPoint, MouseButton button)
        {
            
        }

         internal virtual void ReplaceBookmark(EditorSite site, Point pagePoint, Point viewPoint, MouseButton button)
        {
            
        }

         internal virtual void FindCondition(EditorSite site, Point pagePoint, Point viewPoint, MouseButton button)
        {
            
        }

        internal virtual bool RegisterOptions(Point point, MouseButton button)
        {
            return true;
        }

        internal virtual void CloseDirectory(int zoom)
        {
            variableToken= zoom;
        }

        internal virtual void ReduceReference(object parameter)
        {
            
        }

        #endregion Internal Methods

        #region Protected Methods

        protected Point AttachAddin(Point point)
        {
            if (point.X < fontList.DetachWindow)
            {
                point.X = fontList.DetachWindow;
            }

            if (point.Y < fontList.SearchAction)
            {
                point.Y = fontList.SearchAction;
            }

            if (point.X > fontList.DetachWindow + fontList.EditTeltanex)
            {
                point.X = fontList.DetachWindow + fontList.EditTeltanex;
            }

            if (point.Y > fontList.SearchAction + fontList.UncheckBuilder)
            {
                point.Y = fontList.SearchAction + fontList.UncheckBuilder;
            }

            return point;
        }

        protected Point ClearDrive(Point point)
        {
            if (point.X < 0)
            {
                point.X = 0;
            }

            if (point.Y < 0)
            {
                point.Y = 0;
            }

            if (point.X > fontList.EditTeltanex)
            {
                point.X = fontList.EditTeltanex;
            }

            if (point.Y > fontList.UncheckBuilder)
            {
                point.Y = fontList.UncheckBuilder;
            }

            return point;
        }

        internal PdfPoint FindNode(double viewX, double viewY)
        {
            double x = fontList.RegisterOptions.Page.Width * viewX / fontList.EditTeltanex;
            double y = fontList.RegisterOptions.Page.Height * viewY / fontList.UncheckBuilder;

            return new PdfPoint(x, y);
        }

        protected PdfVisualRectangle DisposeControl(Rect rect)
        {
            PdfPoint pdfPointLeftBottom = FindNode(rect.X, rect.Y);
            PdfPoint pdfPointRightTop = FindNode(rect.X + rect.Width, rect.Y + rect.Height);

            return new PdfVisualRectangle(pdfPointLeftBottom.X, pdfPointLeftBottom.Y, pdfPointRightTop.X - pdfPointLeftBottom.X, pdfPointRightTop.Y - pdfPointLeftBottom.Y);
        }

        protected void FindConfig(PdfAnnotation annotation)
        {
            MivaFen.View.Annotations.PdfVisualAnnotation visualAnnotation = MivaFen.View.Annotations.PdfVisualAnnotation.FreeAssistant(annotation);

            visualAnnotation.ToggleSelection = false;

            visualAnnotation.VisualPage = fontList.RegisterOptions;

            PdfVisualAnnotationAddEventArgs args = new PdfVisualAnnotationAddEventArgs(visualAnnotation);
            activePath.AddReference(args);

            if (args.AllowAdd)
            {
                visualAnnotation.BatchBuildServer = true;
                fontList.RegisterOptions.VisualAnnotations.Add(visualAnnotation);
                visualAnnotation.BatchBuildServer = false;

                args = new PdfVisualAnnotationAddEventArgs(visualAnnotation);
                activePath.UncheckMethod(args);

                visualAnnotation.ToggleSelection = true;

                visualAnnotation.EndUpdate();
            }
        }

        internal static ComponentToken RegisterMethod(PdfUserInteractionMode mode, PdfDocumentView documentView)
        {
            ComponentToken handler = null;

            switch (mode)
            {
                case PdfUserInteractionMode.None:
                default:
                    handler = new ComponentToken(documentView);
                    break;

                case PdfUserInteractionMode.PanAndScan:
                    handler = new StubContext(documentView);
                    break;

                case PdfUserInteractionMode.EditAnnotations:
                    handler = new StubProvider(documentView, false);
                    break;

                case PdfUserInteractionMode.AddTextAnnotation:
                    handler = new DockingPaneManager(documentView);
                    break;

                case PdfUserInteractionMode.AddFileAttachmentAnnotation:
                    handler = new VectorProvider(documentView);
                    break;

                case PdfUserInteractionMode.AddCircleAnnotation:
                    handler = new ServerStack(documentView);
                    break;

                case PdfUserInteractionMode.AddSquareAnnotation:
                    handler = new TextFileOptions(documentView, false, documentView.DefaultSquareAnnotationAppearance);
                    break;

                case PdfUserInteractionMode.AddCloudSquareAnnotation:
                    handler = new TextFileOptions(documentView, true, documentView.DefaultCloudSquareAnnotationAppearance);
                    break;

                case PdfUserInteractionMode.AddLinkAnnotation:
                    handler = new SymbolSite(documentView);
                    break;

                case PdfUserInteractionMode.AddRubberStampAnnotation:
                    handler = new MemoryQueue(documentView);
                    break;

                case PdfUserInteractionMode.AddLineAnnotation:
                    handler = new EmulatorDictionary(documentView, null);
                    break;

                case PdfUserInteractionMode.AddInkAnnotation:
                    handler = new SymbolDictionary(documentView);
                    break;

                case PdfUserInteractionMode.AddPolylineAnnotation:
                    handler = new FileContext(documentView, PdfAnnotationType.Polyline);
                    break;

                case PdfUserInteractionMode.AddPolygonAnnotation:
                    handler = new FileContext(documentView, PdfAnnotationType.Polygon);
                    break;

                case PdfUserInteractionMode.AddCloudPolygonAnnotation:
                    handler = new FileContext(documentView, PdfAnnotationType.CloudPolygon);
                    break;

                case PdfUserInteractionMode.AddFreeTextAnnotation:
                    handler = new ActivityQueue(documentView);
                    break;

                case PdfUserInteractionMode.EditFormFields:
                    handler = new StubProvider(documentView, true);
                    break;

                case PdfUserInteractionMode.AddTextBoxField:
                case PdfUserInteractionMode.AddCheckBoxField:
                case PdfUserInteractionMode.AddRadioButtonField:
                case PdfUserInteractionMode.AddComboBoxField:
                case PdfUserInteractionMode.AddListBoxField:
                case PdfUserInteractionMode.AddPushButtonField:
                case PdfUserInteractionMode.AddSignatureField:
                    System.Windows.Shapes.Shape handlerShape = (mode != PdfUserInteractionMode.AddRadioButtonField) ? new System.Windows.Shapes.Rectangle() as System.Windows.Shapes.Shape : new System.Windows.Shapes.Ellipse() as System.Windows.Shapes.Shape;

                    handler = new ConfigLoader(documentView, mode, documentView.DefaultFormFieldAppearance, handlerShape);
                    break;

                case PdfUserInteractionMode.SelectContent:
                    handler = new DomainScope(documentView, documentView.TextSelectionAppearance, (PdfTextMarkupAnnotationType)(-1));
                    break;

                case PdfUserInteractionMode.HighlightText:
                    handler = new ConfigStack(documentView, documentView.DefaultHighlightAnnotationAppearance, PdfTextMarkupAnnotationType.Highlight);
                    break;

                case PdfUserInteractionMode.FlatUnderlineText:
                    handler = new ConfigStack(documentView, documentView.DefaultUnderlineAnnotationAppearance, PdfTextMarkupAnnotationType.Underline);
                    break;

                case PdfUserInteractionMode.SquigglyUnderlineText:
                    handler = new ConfigStack(documentView, documentView.DefaultSquigglyAnnotationAppearance, PdfTextMarkupAnnotationType.Squiggly);
                    break;

                case PdfUserInteractionMode.StrikeoutText:
                    handler = new ConfigStack(documentView, documentView.DefaultStrikeoutAnnotationAppearance, PdfTextMarkupAnnotationType.StrikeOut);
                    break;
            }

            return handler;
        }

        #endregion Protected Methods

        internal virtual void IncreaseMenu()
        {

        }
    }
} 
#endif
