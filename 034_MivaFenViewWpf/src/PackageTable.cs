/*
 * Provides shared state and helpers for the pointer tools of a PDF document view, plus the factory
 * that builds a tool for each interaction mode. A tool keeps the document view, the zoom it was
 * created with and a current page controller, which subclasses such as ProjectAttribute set in
 * their press hook. Subclasses override the empty key and mouse hooks. They use PrintStub and
 * CheckIcon to keep points on the page, CopyCommand and OrderClient to turn view positions into
 * PDF page units, and CopyVector to add an annotation through the view's adding and added events.
 * Every one of these helpers reads the page controller, so PageSetup must be set first.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.View.Annotations;
using MivaFen.View.Forms;
using Shape = System.Windows.Shapes.Shape;
using Ellipse = System.Windows.Shapes.Ellipse;
using Rectangle = System.Windows.Shapes.Rectangle;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Base interaction tool: every mouse hook does nothing, so unsupported modes get an inert tool
    /// from FreeTeltanex.
    /// </summary>
    internal class PackageTable
    {
        /// <summary>
        /// Takes the view's zoom at creation, and BatchBuildStore replaces it later.
        /// </summary>
        internal PackageTable(PdfDocumentView node)
        {
            _global = node;
            _scale = node.Zoom;
        }

        /// <summary>
        /// Page controller whose DeleteMethod and UncheckFile act as the page's left and top in
        /// view coordinates, and whose CopyPartition and ReplaceEmulator act as its displayed width
        /// and height. It is null until a caller or subclass sets it.
        /// </summary>
        internal NodeFactory PageSetup
        {
            get
            {
                return _pageSetup;
            }
            set
            {
                _pageSetup = value;
            }
        }

        internal Canvas View
        {
            get { return _global.View; }
        }

        /// <summary>
        /// Returns true for every key here, and subclasses override this to handle keys.
        /// </summary>
        internal virtual bool DoKeyDown(KeyEventArgs e)
        {
            return true;
        }

        /// <summary>
        /// The pointer hooks below receive a page controller, the pointer position, a second point
        /// and the button. Their bodies are empty here, so overrides can call the base first
        /// without any effect.
        /// </summary>
        internal virtual void ClearQueue(NodeFactory controller, Point cameraTransform, Point anchor, MouseButton activeButton)
        {

        }

        internal virtual void DetachReference(NodeFactory controller, Point cameraTransform, Point anchor, MouseButton activeButton)
        {

        }

        internal virtual void UncheckToolbar(NodeFactory controller, Point cameraTransform, Point anchor, MouseButton activeButton)
        {

        }

        internal virtual void DisconnectSelection(NodeFactory controller, Point cameraTransform, Point anchor, MouseButton activeButton)
        {

        }

        internal virtual void ProcessVector(NodeFactory controller, Point cameraTransform, Point anchor, MouseButton activeButton)
        {

        }

        /// <summary>
        /// Returns true for any point and button unless a subclass overrides it.
        /// </summary>
        internal virtual bool EnableGroup(Point anchor, MouseButton activeButton)
        {
            return true;
        }

        /// <summary>
        /// Replaces the zoom value stored at construction.
        /// </summary>
        internal virtual void BatchBuildStore(int scale)
        {
            _scale = scale;
        }

        internal virtual void HideView(object s)
        {

        }

        /// <summary>
        /// Clamps a point to the page rectangle in view coordinates, one bound at a time. For
        /// example, with DeleteMethod 10 and CopyPartition 200, an X of 250 becomes 210 and an X of
        /// 5 becomes 10. Point is a struct, so the caller's value is untouched and the clamped copy
        /// is returned.
        /// </summary>
        protected Point PrintStub(Point point)
        {
            if (point.X < _pageSetup.DeleteMethod)
            {
                point.X = _pageSetup.DeleteMethod;
            }

            if (point.Y < _pageSetup.UncheckFile)
            {
                point.Y = _pageSetup.UncheckFile;
            }

            if (point.X > _pageSetup.DeleteMethod + _pageSetup.CopyPartition)
            {
                point.X = _pageSetup.DeleteMethod + _pageSetup.CopyPartition;
            }

            if (point.Y > _pageSetup.UncheckFile + _pageSetup.ReplaceEmulator)
            {
                point.Y = _pageSetup.UncheckFile + _pageSetup.ReplaceEmulator;
            }

            return point;
        }

        /// <summary>
        /// Works like PrintStub for a point already relative to the page's top-left corner, so the
        /// bounds run from 0 to the displayed width and height. For example, with CopyPartition
        /// 200, an X of -8 becomes 0 and an X of 230 becomes 200.
        /// </summary>
        protected Point CheckIcon(Point destination)
        {
            if (destination.X < 0)
            {
                destination.X = 0;
            }

            if (destination.Y < 0)
            {
                destination.Y = 0;
            }

            if (destination.X > _pageSetup.CopyPartition)
            {
                destination.X = _pageSetup.CopyPartition;
            }

            if (destination.Y > _pageSetup.ReplaceEmulator)
            {
                destination.Y = _pageSetup.ReplaceEmulator;
            }

            return destination;
        }

        /// <summary>
        /// Scales a page-relative view position by page size over displayed size, without moving
        /// the origin or flipping Y. For example, a page 612 wide shown 1224 wide maps x 100 to 50.
        /// A displayed size of zero gives infinite or NaN coordinates rather than an exception.
        /// </summary>
        internal PdfPoint CopyCommand(double x, double y)
        {
            double pdfx = (_pageSetup.Page.Width * x) / _pageSetup.CopyPartition;
            double pdfy = (_pageSetup.Page.Height * y) / _pageSetup.ReplaceEmulator;
            return new PdfPoint(pdfx, pdfy);
        }

        /// <summary>
        /// Converts both corners and takes their difference, so size and position scale by the same
        /// ratios.
        /// </summary>
        protected PdfVisualRectangle OrderClient(Rect node)
        {
            PdfPoint point0 = CopyCommand(node.X, node.Y);
            PdfPoint point1 = CopyCommand(node.X + node.Width, node.Y + node.Height);
            return new PdfVisualRectangle(point0.X, point0.Y, (point1.X - point0.X), (point1.Y - point0.Y));
        }
        /// <summary>
        /// Wraps the annotation in its visual form and raises the view's adding event first. Only
        /// if AllowAdd is then true is it added to the page, announced with fresh arguments to the
        /// added event, and given EndUpdate. PrintToolbar is false throughout and is set back to
        /// true only on the added path, while SortAction is true only while the page list Add runs.
        /// </summary>
        protected void CopyVector(PdfAnnotation annotation)
        {
            PdfVisualAnnotation visualAnn = PdfVisualAnnotation.DeployTreeNode(annotation);
            visualAnn.PrintToolbar = false;
            visualAnn.VisualPage = _pageSetup.Page;
            PdfVisualAnnotationAddEventArgs arg = new PdfVisualAnnotationAddEventArgs(visualAnn);

            _global.DoAnnotationsAdding(arg);

            if (arg.AllowAdd)
            {
                visualAnn.SortAction = true;
                _pageSetup.Page.VisualAnnotations.Add(visualAnn);
                visualAnn.SortAction = false;
                arg = new PdfVisualAnnotationAddEventArgs(visualAnn);
                _global.DoAnnotationAdded(arg);
                visualAnn.PrintToolbar = true;
                visualAnn.EndUpdate();
            }
        }
      
        /// <summary>
        /// Square and cloud square share WindowLayout through a cloud flag. Polyline, polygon and
        /// cloud polygon share ProcessQueue through an annotation type. Annotation and form field
        /// editing share SymbolProvider through a flag, and the four text markup modes share
        /// TreeNodeToken with their own default appearance.
        /// </summary>
        internal static PackageTable FreeTeltanex(PdfUserInteractionMode mode, PdfDocumentView c)
        {
            PackageTable state = null;

            switch (mode)
            {
                case PdfUserInteractionMode.PanAndScan:
                    state = new DirectoryEditor(c);
                    break;
                case PdfUserInteractionMode.EditAnnotations:
                    state = new SymbolProvider(c, false);
                    break;
                case PdfUserInteractionMode.AddTextAnnotation:
                    state = new WindowResolver(c);
                    break;
                case PdfUserInteractionMode.AddFileAttachmentAnnotation:
                    state = new AssemblySite(c);
                    break;
                case PdfUserInteractionMode.AddCircleAnnotation:
                    state = new StreamSettings(c);
                    break;
                case PdfUserInteractionMode.AddSquareAnnotation:
                    state = new WindowLayout(c, false, c.DefaultSquareAnnotationAppearance);
                    break;
                case PdfUserInteractionMode.AddCloudSquareAnnotation:
                    state = new WindowLayout(c, true, c.DefaultCloudSquareAnnotationAppearance);
                    break;
                case PdfUserInteractionMode.AddLinkAnnotation:
                    state = new SelectionResolver(c);
                    break;
                case PdfUserInteractionMode.AddRubberStampAnnotation:
                    state = new OutlineEventArgs(c);
                    break;
                case PdfUserInteractionMode.AddLineAnnotation:
                    state = new PackageAttribute(c, null);
                    break;
                case PdfUserInteractionMode.AddInkAnnotation:
                    state = new ReferenceQueue(c);
                    break;
                case PdfUserInteractionMode.AddPolylineAnnotation:
                    state = new ProcessQueue(c, PdfAnnotationType.Polyline);
                    break;
                case PdfUserInteractionMode.AddPolygonAnnotation:
                    state = new ProcessQueue(c, PdfAnnotationType.Polygon);
                    break;
                case PdfUserInteractionMode.AddCloudPolygonAnnotation:
                    state = new ProcessQueue(c, PdfAnnotationType.PolygonCloud);
                    break;
                case PdfUserInteractionMode.AddFreeTextAnnotation:
                    state = new DatabaseEditor(c);
                    break;
                case PdfUserInteractionMode.EditFormFields:
                    state = new SymbolProvider(c, true);
                    break;
                case PdfUserInteractionMode.AddTextBoxField:
                case PdfUserInteractionMode.AddCheckBoxField:
                case PdfUserInteractionMode.AddRadioButtonField:
                case PdfUserInteractionMode.AddComboBoxField:
                case PdfUserInteractionMode.AddListBoxField:
                case PdfUserInteractionMode.AddPushButtonField:
                case PdfUserInteractionMode.AddSignatureField:
                    // Radio button fields get an Ellipse as their shape, and all other field types
                    // get a Rectangle.
                    Shape shape = (mode == PdfUserInteractionMode.AddRadioButtonField) ? (Shape)new Ellipse() : new Rectangle();
                    state = new TemplateOptions(c, mode, c.DefaultFormFieldAppearance, shape);
                    break;
                case PdfUserInteractionMode.SelectContent:
                    // Content selection uses SelectionAttribute with the view's text selection
                    // appearance and a markup type of -1.
                    state = new SelectionAttribute(c, c.TextSelectionAppearance, (PdfTextMarkupAnnotationType)(-1));
                    break;
                case PdfUserInteractionMode.HighlightText:
                    state = new TreeNodeToken(c, c.DefaultHighlightAnnotationAppearance, PdfTextMarkupAnnotationType.Highlight);
                    break;
                case PdfUserInteractionMode.FlatUnderlineText:
                    state = new TreeNodeToken(c, c.DefaultUnderlineAnnotationAppearance, PdfTextMarkupAnnotationType.Underline);
                    break;
                case PdfUserInteractionMode.SquigglyUnderlineText:
                    state = new TreeNodeToken(c, c.DefaultSquigglyAnnotationAppearance, PdfTextMarkupAnnotationType.Squiggly);
                    break;
                case PdfUserInteractionMode.StrikeoutText:
                    state = new TreeNodeToken(c, c.DefaultStrikeoutAnnotationAppearance, PdfTextMarkupAnnotationType.StrikeOut);
                    break;
                default:
                    state = new PackageTable(c);
                    break;
            }

            return state;
        }

        /// <summary>
        /// Empty here; ProjectAttribute overrides it to unhook its right-button handler and take
        /// its shape off the canvas.
        /// </summary>
        internal virtual void SelectToolbox()
        {
        }

        protected PdfDocumentView _global;
        protected NodeFactory _pageSetup;
        protected int _scale;
    }
}
