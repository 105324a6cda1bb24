/*
 * Defines the base interaction tool of the PDF view and a factory that picks one tool per
 * interaction mode. The handlers take a page, point and mouse button, or a key, a Graphics object
 * or a zoom value. Here they do nothing or return true, and subclasses override the ones they
 * need; for example, SelectionToken starts, follows and ends a drag with CopyLine, LoadActivity
 * and SaveForm. Subclasses store the page an interaction began on in the shared _page, which the
 * clamping helpers and LoadBitmap then read. Dispose calls the JoinTeltanex hook once so
 * subclasses can clean up.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using MivaFen.View.Forms;
using MivaFen.View.Annotations;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Forms;

namespace MivaFen.View.Win
{
    /// <summary>
    /// This class is also the do-nothing tool that JoinPage returns for None and for any mode it
    /// doesn't list.
    /// </summary>
    internal class RegistryTable : IDisposable
    {
        /********************************************/

        protected PdfDocumentView _view;
        /// <summary>
        /// This field stays null until a subclass stores the page an interaction started on, and
        /// OpenTextFile and LoadBitmap dereference it without a check.
        /// </summary>
        protected PluginSerializer _page;
        /// <summary>
        /// This field is copied from the view at construction and changed only through
        /// RegisterCommand.
        /// </summary>
        protected int _zoom;
        /// <summary>
        /// Lets Dispose run JoinTeltanex only once. Subclasses read it to ignore events that arrive
        /// late.
        /// </summary>
        protected bool _disposed = false;
        /********************************************/

        internal RegistryTable(PdfDocumentView pdfView)
        {
            _view = pdfView;
            _zoom = pdfView.Zoom;
        }

        /********************************************/

        internal PluginSerializer PublishEditor
        {
            // This property returns null until a subclass has set _page.
            get { return _page; }
        }

        /********************************************/

        internal virtual void CopyLine(PluginSerializer activePage, Point aPoint, MouseButtons aButton) { }

        /********************************************/

        internal virtual void LoadActivity(PluginSerializer activePage, Point aPoint, MouseButtons aButton) { }

        /********************************************/

        internal virtual void SaveForm(PluginSerializer activePage, Point aPoint, MouseButtons aButton) { }

        /********************************************/

        internal virtual void DisableVector(PluginSerializer activePage, Point aPoint, MouseButtons aButton) { }

        /********************************************/

        internal virtual void PrintImage(PluginSerializer activePage, Point aPoint, MouseButtons aButton) { }

        /********************************************/

        internal virtual bool BatchBuildServer(Point aPoint, MouseButtons aButton)
        {
            // The base tool answers true for every point and button; subclasses narrow this, and
            // BuilderType, for example, answers false for the left button.
            return true;
        }

        /********************************************/

        internal virtual bool RebuildAction(KeyEventArgs keyEvent)
        {
            // The base tool answers true for every key.
            return true;
        }

        /********************************************/

        internal virtual void ToggleStub(Graphics g) { }

        /********************************************/

        internal virtual void RegisterCommand(int newZoom)
        {
            // An override has to call this base method or set _zoom itself, or _zoom will keep the
            // old zoom.
            _zoom = newZoom;
        }

        /********************************************/

        internal virtual void CheckPage(object newPageIndex) { }

        /********************************************/

        protected PointF OpenTextFile(PointF point)
        {
            // Clamps the point into the page rectangle from (ToggleStub, CheckPage) to (ToggleStub
            // + PrintImage, CheckPage + JoinTeltanex), so _page must be set. With ToggleStub 40 and
            // PrintImage 600, X 20 becomes 40 and X 700 becomes 640.
            if (point.X < _page.ToggleStub)
            {
                point.X = _page.ToggleStub;
            }

            if (point.Y < _page.CheckPage)
            {
                point.Y = _page.CheckPage;
            }

            if (point.X > _page.ToggleStub + _page.PrintImage)
            {
                point.X = _page.ToggleStub + _page.PrintImage;
            }

            if (point.Y > _page.CheckPage + _page.JoinTeltanex)
            {
                point.Y = _page.CheckPage + _page.JoinTeltanex;
            }

            return point;
        }

        /********************************************/

        protected Point OpenTextFile(Point point)
        {
            PointF p = (PointF)point;
            // This overload goes through the PointF version, and the casts back to int truncate
            // toward zero.
            p = OpenTextFile(p);
            point.X = (int)p.X;
            point.Y = (int)p.Y;
            return point;
        }

        /********************************************/

        protected void LoadBitmap(PdfAnnotation nativeAnnotation)
        {
            // Wraps the native annotation in a visual annotation tied to the current page's
            // DisableDevice, so _page must be set.
            PdfVisualAnnotation _visual = PdfVisualAnnotation.SearchIcon(nativeAnnotation);
            // HideActivator stays false while the add calls run and becomes true only after a
            // successful add.
            _visual.HideActivator = false;
            _visual.VisualPage = _page.DisableDevice;

            PdfVisualAnnotationAddEventArgs args = new PdfVisualAnnotationAddEventArgs(_visual);
            // IncreaseComponent sees args first and AllowAdd is read only afterwards, so that call
            // decides whether the annotation is added. When AllowAdd is false, the visual
            // annotation is dropped and nothing reaches the page.
            _view.IncreaseComponent(args);

            if (args.AllowAdd)
            {
                _page.DisableDevice.VisualAnnotations.Add(_visual);
                // The after-add call gets a new args object rather than the one IncreaseComponent
                // saw.
                args = new PdfVisualAnnotationAddEventArgs(_visual);
                _view.ClearClient(args);
                _visual.HideActivator = true;
                // EndUpdate runs only on the path where the annotation was added.
                _visual.EndUpdate();
            }
        }

        /********************************************/

        internal static RegistryTable JoinPage(PdfUserInteractionMode mode, PdfDocumentView view)
        {
            RegistryTable _tool = null;
            // Each call builds a new tool object. ActionFactory's flag is false for annotation
            // editing and true for form field editing, and SelectionToken's flag selects the cloud
            // square.
            switch (mode)
            {
                case PdfUserInteractionMode.PanAndScan:
                    _tool = new PluginOptions(view);
                    break;
                //
                //  annotation tools:
                //
                case PdfUserInteractionMode.EditAnnotations:
                    _tool = new ActionFactory(view, false);
                    break;
                case PdfUserInteractionMode.AddTextAnnotation:
                    _tool = new BuilderType(view);
                    break;
                case PdfUserInteractionMode.AddFileAttachmentAnnotation:
                    _tool = new EmulatorConverter(view);
                    break;
                case PdfUserInteractionMode.AddCircleAnnotation:
                    _tool = new DirectoryCollection(view);
                    break;
                case PdfUserInteractionMode.AddSquareAnnotation:
                    _tool = new SelectionToken(view, false);
                    break;
                case PdfUserInteractionMode.AddCloudSquareAnnotation:
                    _tool = new SelectionToken(view, true);
                    break;
                case PdfUserInteractionMode.AddLinkAnnotation:
                    _tool = new DirectoryEventArgs(view);
                    break;
                case PdfUserInteractionMode.AddRubberStampAnnotation:
                    _tool = new FunctionInvoker(view);
                    break;
                case PdfUserInteractionMode.AddLineAnnotation:
                    _tool = new SelectionSerializer(view, null);
                    break;
                case PdfUserInteractionMode.AddInkAnnotation:
                    _tool = new DriveManager(view);
                    break;
                case PdfUserInteractionMode.AddPolylineAnnotation:
                    // Polyline, polygon and cloud polygon share EmulatorToken, and only the
                    // annotation type passed in tells them apart.
                    _tool = new EmulatorToken(view, PdfAnnotationType.Polyline);
                    break;
                case PdfUserInteractionMode.AddPolygonAnnotation:
                    _tool = new EmulatorToken(view, PdfAnnotationType.Polygon);
                    break;
                case PdfUserInteractionMode.AddCloudPolygonAnnotation:
                    _tool = new EmulatorToken(view, PdfAnnotationType.CloudPolygon);
                    break;
                case PdfUserInteractionMode.AddFreeTextAnnotation:
                    _tool = new StreamProvider(view);
                    break;
                //
                //  form editing tools
                //
                case PdfUserInteractionMode.EditFormFields:
                    _tool = new ActionFactory(view, true);
                    break;
                case PdfUserInteractionMode.AddTextBoxField:
                case PdfUserInteractionMode.AddCheckBoxField:
                case PdfUserInteractionMode.AddRadioButtonField:
                case PdfUserInteractionMode.AddComboBoxField:
                case PdfUserInteractionMode.AddListBoxField:
                case PdfUserInteractionMode.AddPushButtonField:
                case PdfUserInteractionMode.AddSignatureField:
                    // All seven field-adding modes share the same kind of tool, PluginScope.
                    _tool = new PluginScope(view);
                    break;
                case PdfUserInteractionMode.SelectContent:
                    // Text selection uses DirectorySet with the view's selection appearance and an
                    // Undefined markup type. Each markup mode below uses DeviceInfo with its own
                    // default appearance and markup type.
                    _tool = new DirectorySet(view, view.TextSelectionAppearance, PdfTextMarkupAnnotationType.Undefined);
                    break;
                case PdfUserInteractionMode.HighlightText:
                    _tool = new DeviceInfo(view, view.DefaultHighlightAnnotationAppearance, PdfTextMarkupAnnotationType.Highlight);
                    break;
                case PdfUserInteractionMode.FlatUnderlineText:
                    _tool = new DeviceInfo(view, view.DefaultUnderlineAnnotationAppearance, PdfTextMarkupAnnotationType.Underline);
                    break;
                case PdfUserInteractionMode.SquigglyUnderlineText:
                    _tool = new DeviceInfo(view, view.DefaultSquigglyAnnotationAppearance, PdfTextMarkupAnnotationType.Squiggly);
                    break;
                case PdfUserInteractionMode.StrikeoutText:
                    _tool = new DeviceInfo(view, view.DefaultStrikeoutAnnotationAppearance, PdfTextMarkupAnnotationType.StrikeOut);
                    break;
                case PdfUserInteractionMode.None:
                default:
                    // None and any mode not listed fall back to the base tool, whose handlers do
                    // nothing.
                    _tool = new RegistryTable(view);
                    break;
            }
            return _tool;
        }

        /********************************************/

        private void Dispose(bool disposing)
        {
            // JoinTeltanex runs before _disposed is set, so an override still sees the flag as
            // false unless it sets it itself, as StreamService does.
            if (_disposed == false)
            {
                JoinTeltanex();
                _disposed = true;
            }
        }
 
 
        /// <summary>
        /// This hook is for subclass cleanup and does nothing in the base. An override that called
        /// Dispose would re-enter this method, because _disposed is still false while it runs.
        /// </summary>
        protected virtual void JoinTeltanex()
        {

        }
 

        public void Dispose()
        {
            Dispose(true);
 
            // This tells the runtime not to run a finalizer for this object.
            GC.SuppressFinalize(this);
        }
 
        /********************************************/
    }
}
