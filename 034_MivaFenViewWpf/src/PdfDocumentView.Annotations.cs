/*
 * Implements the mouse-driven tools of a PDF document view that draw annotations, add form fields
 * or pan the pages. Each tool gets press, move and release calls (ReplaceComponent,
 * NavigateTeltanex, SelectNetwork, plus ExtractView for multi-point shapes), each carrying the
 * pointer position in both view and page coordinates. TeltanexService records the drag endpoints
 * and turns them into rectangles and PDF border and colour values. NodeInvoker adds a WPF preview
 * shape that follows the drag and, on release, calls a subclass's CreateAnnotation. The target
 * FormManager is kept in dataDisposed between press and release and cleared afterwards, and each
 * finished annotation is passed to ProcessDatabase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.View.Forms;
using Point = System.Windows.Point;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Base for the annotation tools: it keeps the drag start and end in both coordinate spaces and
    /// converts them to normalized rectangles and PDF styling that the subclasses share.
    /// </summary>
    internal class TeltanexService : PageEventArgs
    {
        /// <summary>
        /// The start points are fixed when the button is pressed, and the end points are
        /// overwritten on every move and on release, so both spaces describe the same drag.
        /// </summary>
        protected Point viewStartPoint;
        protected Point viewEndPoint;
        protected Point pageStartPoint;
        protected Point pageEndPoint;
        protected Rect viewRectangle;
        protected Rect pageRectangle;

        internal TeltanexService(PdfDocumentView documentView) : base(documentView)
        {
            viewRectangle = default(Rect);
            pageRectangle = default(Rect);
        }

        /// <summary>
        /// Exposes the last view-space rectangle, which UpdateViewRectangle computes from the
        /// preview's corner points.
        /// </summary>
        internal Rect LoadOutline
        {
            get { return viewRectangle; }
        }

        /// <summary>
        /// Press resets all four points to the same position, so a click with no movement gives
        /// zero-size rectangles, and it remembers the FormManager for the rest of the gesture.
        /// </summary>
        internal override void ReplaceComponent(FormManager formManager, Point viewPoint, Point pagePoint,
            MouseButton pressedButton)
        {
            viewStartPoint = viewPoint;
            viewEndPoint = viewPoint;
            pageStartPoint = pagePoint;
            pageEndPoint = pagePoint;
            dataDisposed = formManager;
        }

        internal override void NavigateTeltanex(FormManager formManager, Point viewPoint, Point pagePoint,
            MouseButton pressedButton)
        {
            viewEndPoint = viewPoint;
            pageEndPoint = pagePoint;
        }

        internal override void SelectNetwork(FormManager formManager, Point viewPoint, Point pagePoint,
            MouseButton pressedButton)
        {
            viewEndPoint = viewPoint;
            pageEndPoint = pagePoint;
        }

        /// <summary>
        /// Recomputes the page rectangle from the current endpoints before BuildTeltanex turns it
        /// into the annotation's visual rectangle, so the endpoints must be final before this call.
        /// </summary>
        protected virtual void SetAnnotationRectangle(PdfAnnotation annotation)
        {
            UpdatePageRectangle();
            annotation.VisualRectangle = BuildTeltanex(pageRectangle);
        }

        /// <summary>
        /// When annotations are restricted to the visible page, both page points are passed through
        /// FormatDockingPane first, so the rectangle is built from the adjusted points.
        /// </summary>
        protected void UpdatePageRectangle()
        {
            if (versionSet.RestrictAnnotationsToVisiblePageArea)
            {
                pageStartPoint = FormatDockingPane(pageStartPoint);
                pageEndPoint = FormatDockingPane(pageEndPoint);
            }

            // Min plus Abs gives the same rectangle whichever way the drag went, e.g. start
            // (50,80) and end (20,100) give X=20, Width=30, Y=80, Height=20.
            pageRectangle.X = Math.Min(pageStartPoint.X, pageEndPoint.X);
            pageRectangle.Width = Math.Abs(pageEndPoint.X - pageStartPoint.X);
            pageRectangle.Y = Math.Min(pageStartPoint.Y, pageEndPoint.Y);
            pageRectangle.Height = Math.Abs(pageEndPoint.Y - pageStartPoint.Y);
        }

        protected void UpdateViewRectangle(Point point1, Point point2)
        {
            viewRectangle.X = Math.Min(point1.X, point2.X);
            viewRectangle.Width = Math.Abs(point2.X - point1.X);
            viewRectangle.Y = Math.Min(point1.Y, point2.Y);
            viewRectangle.Height = Math.Abs(point2.Y - point1.Y);
        }

        /// <summary>
        /// Returns null and leaves opacity at 1 when there is no outline or its brush is not a
        /// SolidColorBrush; otherwise opacity comes from the brush alpha, e.g. A=128 gives about
        /// 0.502.
        /// </summary>
        protected PdfAnnotationBorder CreateBorder(PathVisualAppearance appearance, out double opacity)
        {
            PdfAnnotationBorder border = null;
            opacity = 1d;

            var outline = appearance.Outline;
            if (outline != null)
            {
                var brush = outline.Brush as System.Windows.Media.SolidColorBrush;

                if (brush != null)
                {
                    border = new PdfAnnotationBorder();
                    border.Color = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
                    border.Width = outline.Thickness;
                    // The style becomes Dashed only when a DashStyle exists, but DashPattern is
                    // taken from ConnectPath for every solid-brush outline.
                    if (outline.DashStyle != null) border.Style = PdfAnnotationBorderStyle.Dashed;
                    border.DashPattern = PathVisualAppearance.ConnectPath(outline);
                    opacity = brush.Color.A/255d;
                }
            }

            return border;
        }

        /// <summary>
        /// Returns null when there is no fill. Opacity changes only for a partly transparent fill,
        /// e.g. A=64 gives about 0.251, and it stays 1 at A=255.
        /// </summary>
        protected PdfColor CreateInteriorColor(PathVisualAppearance appearance, out double opacity)
        {
            PdfColor color = null;
            opacity = 1d;

            var fill = appearance.Fill;
            if (fill != null)
            {
                color = new PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);
                if (fill.Color.A < 255) opacity = fill.Color.A/255d;
            }

            return color;
        }

        /// <summary>
        /// The preview shape is added as the last child of the canvas from NavigateControl.
        /// </summary>
        protected void AddShape(System.Windows.Shapes.Shape shape)
        {
            NavigateControl.Children.Add(shape);
        }

        /// <summary>
        /// Removes the canvas's last child, not the given shape, so the preview must still be the
        /// most recently added child when this runs.
        /// </summary>
        protected void RemoveShape(System.Windows.Shapes.Shape shape)
        {
            NavigateControl.Children.RemoveAt(NavigateControl.Children.Count - 1);
        }
    }

    /// <summary>
    /// Ellipse tool: the drag rectangle becomes a circle annotation styled from the default circle
    /// appearance.
    /// </summary>
    internal class ClientService : NodeInvoker
    {
        internal ClientService (PdfDocumentView documentView)
            : base(documentView, documentView.DefaultCircleAnnotationAppearance, new System.Windows.Shapes.Ellipse())
        {
        }

        protected override void CreateAnnotation()
        {
            var pdfCircleAnnotation = new PdfCircleAnnotation();

            double opacity = 1d;

            pdfCircleAnnotation.InteriorColor = CreateInteriorColor(appearance, out opacity);
            // The border opacity is applied after the fill opacity, so when both exist the outline
            // alpha wins, e.g. fill A=128 and outline A=255 give Opacity 1.
            if (pdfCircleAnnotation.InteriorColor != null) pdfCircleAnnotation.Opacity = opacity;

            pdfCircleAnnotation.Border = CreateBorder(appearance, out opacity);
            if (pdfCircleAnnotation.Border != null) pdfCircleAnnotation.Opacity = opacity;

            SetAnnotationRectangle(pdfCircleAnnotation);
            ProcessDatabase(pdfCircleAnnotation);
        }
    }

    /// <summary>
    /// File-attachment tool: a single left-button release places the annotation at the release
    /// point, with no drag preview.
    /// </summary>
    internal class ControlInfo : TeltanexService
    {
        internal ControlInfo (PdfDocumentView documentView) : base(documentView)
        {
            appearance = documentView.DefaultFileAttachmentAnnotationAppearance;
        }

        internal override bool HideVector(Point point, MouseButton pressedButton)
        {
            return pressedButton != MouseButton.Left;
        }

        /// <summary>
        /// This override does not call the base, so the stored endpoints are not touched, and the
        /// page location comes straight from OpenServer on the release point.
        /// </summary>
        internal override void SelectNetwork(FormManager formManager, Point viewPoint, Point pagePoint,
            MouseButton pressedButton)
        {
            if (formManager != null)
            {
                // The FormManager is stored only for the duration of ProcessDatabase and is
                // cleared at the end, including when the release had no page.
                dataDisposed = formManager;

                var pdfFileAttachmentAnnotation = new PdfFileAttachmentAnnotation();
                pdfFileAttachmentAnnotation.Location = OpenServer(pagePoint.X, pagePoint.Y);

                double opacity = 1d;
                pdfFileAttachmentAnnotation.InteriorColor = CreateInteriorColor(appearance, out opacity);
                if (pdfFileAttachmentAnnotation.InteriorColor != null) pdfFileAttachmentAnnotation.Opacity = opacity;

                var previewOutline = appearance.Outline;
                if (previewOutline != null)
                {
                    var brush = previewOutline.Brush as System.Windows.Media.SolidColorBrush;

                    if (brush != null)
                    {
                        pdfFileAttachmentAnnotation.OutlineColor = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
                        // When the outline has a solid brush, its alpha replaces any opacity taken
                        // from the fill.
                        pdfFileAttachmentAnnotation.Opacity = brush.Color.A/255d;
                    }
                }

                ProcessDatabase(pdfFileAttachmentAnnotation);
            }

            dataDisposed = null;
        }
    }

    /// <summary>
    /// Form-field tool: the drag rectangle becomes the first widget of a new field whose type
    /// depends on the interaction mode chosen at construction.
    /// </summary>
    internal class ConditionInfo : NodeInvoker
    {
        private PdfUserInteractionMode interactionMode;

        internal ConditionInfo (PdfDocumentView documentView, PdfUserInteractionMode interactionMode,
            PathVisualAppearance visualAppearance, System.Windows.Shapes.Shape shape)
            : base(documentView, visualAppearance, shape)
        {
            this.interactionMode = interactionMode;
        }

        protected override void CreateAnnotation()
        {
            PdfField field = null;
            // The name is built from a prefix and the current time formatted with a pattern, both
            // fetched from ActionList.ShowStub, so fields created at different times get different
            // names.
            var namePrefix = ActionList.ShowStub(8946);
            var fieldName = namePrefix + DateTime.Now.ToString(ActionList.ShowStub(8949));

            switch (interactionMode)
            {
                case PdfUserInteractionMode.AddTextBoxField:
                    field = new PdfTextBoxField(fieldName);
                    break;
                case PdfUserInteractionMode.AddCheckBoxField:
                    field = new PdfCheckBoxField(fieldName);
                    var checkBoxWidget = field.Widgets[0] as PdfCheckWidget;
                    checkBoxWidget.ExportValue = ActionList.ShowStub(8966);
                    checkBoxWidget.CheckStyle = PdfCheckStyle.Check;
                    break;
                case PdfUserInteractionMode.AddRadioButtonField:
                    field = new PdfRadioButtonField(fieldName);
                    // The radio-button field gets a widget added here before Widgets[0] is used,
                    // while the check-box case reads Widgets[0] straight from the new field.
                    field.Widgets.Add(new PdfRadioButtonWidget());
                    var radioButtonWidget = field.Widgets[0] as PdfCheckWidget;
                    radioButtonWidget.ExportValue = ActionList.ShowStub(8966);
                    radioButtonWidget.CheckStyle = PdfCheckStyle.Circle;
                    break;
                case PdfUserInteractionMode.AddListBoxField:
                    field = new PdfListBoxField(fieldName);
                    break;
                case PdfUserInteractionMode.AddComboBoxField:
                    field = new PdfComboBoxField(fieldName);
                    break;
                case PdfUserInteractionMode.AddPushButtonField:
                    field = new PdfPushButtonField(fieldName);
                    break;
                case PdfUserInteractionMode.AddSignatureField:
                    field = new PdfSignatureField(fieldName);
                    break;
            }

            // The appearance is mapped onto the first widget only: fill to background colour, and
            // a solid-brush outline to border colour and width. Fill alpha is not used for fields.
            var fill = appearance.Fill;
            if (fill != null)
            {
                field.Widgets[0].BackgroundColor = new PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);
            }

            var outline = appearance.Outline;
            if (outline != null)
            {
                var brush = outline.Brush as System.Windows.Media.SolidColorBrush;

                if (brush != null)
                {
                    field.Widgets[0].BorderColor = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
                    field.Widgets[0].BorderWidth = outline.Thickness;
                }
            }

            SetAnnotationRectangle(field.Widgets[0]);
            AddField(field);
        }

        /// <summary>
        /// Wraps the field in a visual field, offers it to an optional before-add handler that may
        /// cancel it, adds it to the page's visual fields, raises an optional after-add event, then
        /// re-enables the widget and ends its update.
        /// </summary>
        protected void AddField(PdfField field)
        {
            var visualField = PdfVisualField.FindVector(field);
            // The widget's NavigateBuilder is switched off during setup and switched back on only
            // when the field is actually added, just before EndUpdate.
            visualField.VisualWidgets[0].NavigateBuilder = false;
            visualField.ConnectPath = true;

            var allowAdd = true;
            if (versionSet.BeforeFieldAddSupported)
            {
                // The page is assigned before the before-add event so handlers can see where the
                // field will go; if AllowAdd comes back false, nothing further happens.
                visualField.VisualWidgets[0].VisualPage = dataDisposed.HideVector;
                var beforeAddArgs = new PdfVisualFieldAddEventArgs(visualField);
                versionSet.HideAspect(beforeAddArgs);
                allowAdd = beforeAddArgs.AllowAdd;
            }

            if (allowAdd)
            {
                dataDisposed.HideVector.VisualFields.Add(visualField);

                if (versionSet.AfterFieldAddSupported)
                {
                    var afterAddArgs = new PdfVisualFieldAddEventArgs(visualField);
                    versionSet.QuoteConnection(afterAddArgs);
                }

                visualField.VisualWidgets[0].NavigateBuilder = true;
                visualField.VisualWidgets[0].EndUpdate();
            }
        }
    }

    /// <summary>
    /// Free-text tool: the drag rectangle becomes a free-text annotation whose border colour and
    /// width come from the outline, not from a PdfAnnotationBorder.
    /// </summary>
    internal class WindowType : NodeInvoker
    {
        internal WindowType (PdfDocumentView documentview) : base(documentview, (documentview.DefaultFreeTextAnnotationAppearance),
            new System.Windows.Shapes.Rectangle())
        {
        }

        protected override void CreateAnnotation()
        {
            var pdfFreeTextAnnotation = new PdfFreeTextAnnotation();

            double opacity = 1d;

            pdfFreeTextAnnotation.InteriorColor = CreateInteriorColor(appearance, out opacity);
            if (pdfFreeTextAnnotation.InteriorColor != null) pdfFreeTextAnnotation.Opacity = opacity;

            var outline = appearance.Outline;
            if (outline != null)
            {
                var brush = outline.Brush as System.Windows.Media.SolidColorBrush;

                if (brush != null)
                {
                    pdfFreeTextAnnotation.BorderColor = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
                    pdfFreeTextAnnotation.BorderWidth = outline.Thickness;
                    // The outline alpha overrides any opacity set from the fill above.
                    pdfFreeTextAnnotation.Opacity = brush.Color.A/255d;
                }
            }

            SetAnnotationRectangle(pdfFreeTextAnnotation);
            ProcessDatabase(pdfFreeTextAnnotation);
        }
    }

    /// <summary>
    /// Line tool: the drag start and end become the two line points, and a WPF Line serves as the
    /// preview.
    /// </summary>
    internal class DialogFactory : NodeInvoker
    {
        internal DialogFactory (PdfDocumentView documentView, DeviceDictionary propStore)
            : base(documentView, documentView.DefaultLineAnnotationAppearance, new System.Windows.Shapes.Line())
        {
            this.propStore = propStore;
        }

        protected override void CreateAnnotation()
        {
            var pdfLineAnnotation = new PdfLineAnnotation();

            double opacity = 1d;

            pdfLineAnnotation.InteriorColor = CreateInteriorColor(appearance, out opacity);
            if (pdfLineAnnotation.InteriorColor != null) pdfLineAnnotation.Opacity = opacity;

            pdfLineAnnotation.Line = CreateBorder(appearance, out opacity);
            if (pdfLineAnnotation.Line != null) pdfLineAnnotation.Opacity = opacity;

            // Both endpoints are converted through OpenServer, so the line keeps the drag's
            // direction, unlike the rectangle tools, which normalize it.
            pdfLineAnnotation.SetPoints(OpenServer(pageStartPoint.X, pageStartPoint.Y), OpenServer(pageEndPoint.X, pageEndPoint.Y));

            ProcessDatabase(pdfLineAnnotation);
        }

        /// <summary>
        /// Only Width and Height of viewRectangle are updated, which feed the zero-area check in
        /// NodeInvoker.SelectNetwork; for example a drag from (10,10) to (60,10) has Height 0 and
        /// creates no line.
        /// </summary>
        protected override void UpdatePreview(Point point1, Point point2)
        {
            viewRectangle.Width = Math.Abs(point2.X - point1.X);
            viewRectangle.Height = Math.Abs(point2.Y - point1.Y);

            // The preview is drawn by setting the line's own coordinates instead of moving and
            // resizing it as the base class does.
            var line = (System.Windows.Shapes.Line) previewShape;

            line.X1 = point1.X;
            line.Y1 = point1.Y;
            line.X2 = point2.X;
            line.Y2 = point2.Y;
        }
    }

    /// <summary>
    /// Link tool: the drag rectangle becomes a link annotation that opens a fixed URI, with a
    /// border taken from the outline appearance.
    /// </summary>
    internal class PluginSet : NodeInvoker
    {
        internal PluginSet (PdfDocumentView documentView)
            :
            base(documentView, documentView.DefaultLinkAnnotationAppearance, new System.Windows.Shapes.Rectangle())
        {
        }

        protected override void CreateAnnotation()
        {
            var pdfLinkAnnotation = new PdfLinkAnnotation();
            pdfLinkAnnotation.Action = new PdfUriAction("http://www.pdfviewer.example");

            double opacity;
            // The opacity from the outline is read but not applied to the link.
            pdfLinkAnnotation.Border = CreateBorder(appearance, out opacity);

            SetAnnotationRectangle(pdfLinkAnnotation);
            ProcessDatabase(pdfLinkAnnotation);
        }
    }

    /// <summary>
    /// Multi-point tool for polyline, polygon and cloud-polygon annotations: each left-button
    /// release adds a vertex, the cursor drags a trailing preview vertex, and ExtractView builds
    /// the annotation.
    /// </summary>
    internal class TeltanexStream : TeltanexService
    {
        private PdfAnnotationType annotationType;
        private System.Windows.Shapes.Polyline polyline;
        /// <summary>
        /// viewPoints is bound directly to the Polyline, so changing it redraws the preview. It can
        /// hold one more point than pagePoints because of the trailing temporary vertex.
        /// </summary>
        private System.Windows.Media.PointCollection viewPoints;
        private List<Point> pagePoints;
        /// <summary>
        /// True while the last entry of viewPoints is the cursor-following vertex, which is not yet
        /// a committed vertex.
        /// </summary>
        private bool isLastPointTemporary;

        internal TeltanexStream (PdfDocumentView documentView, PdfAnnotationType pdfAnnotationType)
            : base(documentView)
        {
            annotationType = pdfAnnotationType;
            appearance = documentView.DefaultPolylineAnnotationAppearance;
            viewPoints = new System.Windows.Media.PointCollection();
            pagePoints = new List<Point>();

            polyline = new System.Windows.Shapes.Polyline();
            polyline.Points = viewPoints;

            if (appearance.Outline != null)
            {
                polyline.Stroke = appearance.Outline.Brush;
                polyline.StrokeThickness = appearance.Outline.Thickness;
                polyline.StrokeDashArray = appearance.Outline.DashStyle.Dashes;
                polyline.StrokeDashOffset = appearance.Outline.DashStyle.Offset;
            }

            polyline.Fill = appearance.Fill;

            isLastPointTemporary = false;
        }

        internal override bool HideVector(Point point, MouseButton pressedButton)
        {
            return pressedButton != MouseButton.Left;
        }

        /// <summary>
        /// While a shape is in progress, a press on a different FormManager is redirected to the
        /// stored one, so every vertex stays on the same page.
        /// </summary>
        internal override void ReplaceComponent(FormManager formManager, Point viewPoint, Point pagePoint,
            MouseButton pressedButton)
        {
            if (formManager != dataDisposed)
            {
                if (dataDisposed != null) formManager = dataDisposed;
            }

            base.ReplaceComponent(formManager, viewPoint, pagePoint, pressedButton);

            // Only the first left press shows the preview and records the start vertex; later
            // vertices are committed on release in SelectNetwork.
            if (pressedButton != MouseButton.Left || formManager == null) return;

            if (viewPoints.Count == 0)
            {
                AddShape(polyline);

                viewPoints.Add(viewPoint);
                pagePoints.Add(pagePoint);
            }
        }

        internal override void NavigateTeltanex(FormManager formManager, Point viewPoint, Point pagePoint,
            MouseButton pressedButton)
        {
            // Moves do nothing until the first vertex exists. The first move appends a temporary
            // vertex, and later moves overwrite it in place.
            if (viewPoints.Count > 0)
            {
                if (versionSet.RestrictAnnotationsToVisiblePageArea) viewEndPoint = DeployTreeNode(viewPoint);
                else viewEndPoint = viewPoint;

                if (isLastPointTemporary)
                {
                    // Update the last point
                    viewPoints[viewPoints.Count - 1] = viewEndPoint;
                }
                else
                {
                    viewPoints.Add(viewEndPoint);
                    isLastPointTemporary = true;
                }
            }
        }

        internal override void SelectNetwork(FormManager formManager, Point viewPoint, Point pagePoint,
            MouseButton pressedButton)
        {
            // Clearing the flag makes the next move append a new temporary vertex instead of
            // overwriting the one just committed.
            isLastPointTemporary = false;
            if (viewPoints.Count == 0) return;

            if (versionSet.RestrictAnnotationsToVisiblePageArea)
            {
                viewEndPoint = DeployTreeNode(viewPoint);
                pagePoint = FormatDockingPane(pagePoint);
            }

            // viewEndPoint is used rather than viewPoint because NavigateTeltanex has already
            // clamped it. The trailing temporary point stays in place, so the preview may briefly
            // hold that point and the committed one together.
            viewPoints.Add(viewEndPoint);
            pagePoints.Add(pagePoint);

            // When the release lands within the border width of the first vertex, the newly added
            // view point is dropped again, while the page point stays recorded.
            if (IsPolylineClosed())
            {
                viewPoints.RemoveAt(viewPoints.Count - 1);
            }
        }

        internal override void ExtractView(FormManager formManager, Point viewPoint, Point pagePoint,
            MouseButton pressedButton)
        {
            if (viewPoints.Count > 0)
            {
                PdfPolylineAnnotation pdfPolylineAnnotation = null;

                // Only Polyline, Polygon and CloudPolygon are handled, and the two polygon types
                // are created as subclasses of PdfPolylineAnnotation.
                switch (annotationType)
                {
                    case PdfAnnotationType.Polyline:
                        pdfPolylineAnnotation = new PdfPolylineAnnotation();
                        break;
                    case PdfAnnotationType.Polygon:
                        pdfPolylineAnnotation = new PdfPolygonAnnotation();
                        break;
                    case PdfAnnotationType.CloudPolygon:
                        pdfPolylineAnnotation = new PdfCloudPolygonAnnotation();
                        break;
                }

                // For polygons a last vertex that closes on the first one is removed from both
                // lists, since a polygon closes itself; a polyline keeps it.
                if (annotationType != PdfAnnotationType.Polyline)
                {
                    if (IsPolylineClosed())
                    {
                        viewPoints.RemoveAt(viewPoints.Count - 1);
                        pagePoints.RemoveAt(pagePoints.Count - 1);
                    }
                }

                // Vertices are reordered before conversion so the stored PDF points run in one
                // consistent winding direction.
                EnsureCounterClockwiseOrder();

                pdfPolylineAnnotation.Points = ToPdfPoints(pagePoints);

                // The preview is removed and both lists are cleared before the annotation is
                // built, so the next press starts a new shape.
                RemoveShape(polyline);

                viewPoints.Clear();
                pagePoints.Clear();

                double opacity = 1d;

                pdfPolylineAnnotation.InteriorColor = CreateInteriorColor(appearance, out opacity);
                // The fill's opacity result is overwritten by CreateBorder, so only the outline
                // alpha can set Opacity here.
                pdfPolylineAnnotation.Border = CreateBorder(appearance, out opacity);
                if (pdfPolylineAnnotation.Border != null) pdfPolylineAnnotation.Opacity = opacity;

                ProcessDatabase(pdfPolylineAnnotation);
            }

            dataDisposed = null;
        }

        private PdfPoint[] ToPdfPoints(List<Point> points)
        {
            var pdfPoints = new PdfPoint[points.Count];

            for (int i = 0; i < points.Count; i++)
            {
                pdfPoints[i] = OpenServer(points[i].X, points[i].Y);
            }

            return pdfPoints;
        }

        /// <summary>
        /// The first and last view vertices count as joined when they are closer than the outline
        /// thickness, or than 2 with no outline, e.g. (10,10) and (11,11) are about 1.414 apart and
        /// count as closed.
        /// </summary>
        private bool IsPolylineClosed()
        {
            var point1 = viewPoints[0];
            var point2 = viewPoints[viewPoints.Count - 1];

            // Calculate distance between points: a^2 + b^2 = c^2
            var distance = Math.Sqrt(((point2.X - point1.X)*(point2.X - point1.X)) + ((point2.Y - point1.Y)*(point2.Y - point1.Y)));

            var borderWidth = appearance.Outline != null ? appearance.Outline.Thickness : 2;

            return distance < borderWidth;
        }

        /// <summary>
        /// Shoelace-style sum of (x_i - x_{i-1})(y_i + y_{i-1}), wrapping to the last point at i=0:
        /// (0,0),(1,0),(0,1) sums to -1 and is kept, while (0,0),(0,1),(1,0) sums to 1 and is
        /// reversed.
        /// </summary>
        private void EnsureCounterClockwiseOrder()
        {
            double sum = 0;
            for (int i = 0; i < pagePoints.Count; i++)
            {
                var previousPoint = i == 0 ? pagePoints[pagePoints.Count - 1] : pagePoints[i - 1];
                sum = sum + ((pagePoints[i].X - previousPoint.X)*(pagePoints[i].Y + previousPoint.Y));
            }

            if (sum > 0) pagePoints.Reverse(); // The points should be in counter-clockwise order
        }
    }

    /// <summary>
    /// Base for rectangle-style drag tools: it shows a styled WPF shape while dragging, captures
    /// the mouse so moves outside the view still arrive, and calls CreateAnnotation on release.
    /// </summary>
    internal class NodeInvoker : TeltanexService
    {
        protected System.Windows.Shapes.Shape previewShape;
        protected bool isDrawing;

        internal NodeInvoker (PdfDocumentView documentView, PathVisualAppearance visualAppearance, System.Windows.Shapes.Shape shape)
            : base(documentView)
        {
            appearance = visualAppearance;

            // Stroke and dash settings are copied only when an outline exists; the fill is copied
            // either way, including null.
            if (visualAppearance.Outline != null)
            {
                shape.Stroke = visualAppearance.Outline.Brush;
                shape.StrokeThickness = visualAppearance.Outline.Thickness;
                shape.StrokeDashArray = visualAppearance.Outline.DashStyle.Dashes;
                shape.StrokeDashOffset = visualAppearance.Outline.DashStyle.Offset;
            }

            shape.Fill = visualAppearance.Fill;

            previewShape = shape;
        }

        /// <summary>
        /// Returns true when the pointer has not moved since the press; after a drag it returns
        /// true only for a non-left button.
        /// </summary>
        internal override bool HideVector(Point point, MouseButton pressedButton)
        {
            if (viewStartPoint.X != viewEndPoint.X || viewStartPoint.Y != viewEndPoint.Y)
            {
                return pressedButton != MouseButton.Left;
            }

            return true;
        }

        internal override void ReplaceComponent(FormManager formManager, Point viewPoint, Point pagePoint,
            MouseButton pressedButton)
        {
            base.ReplaceComponent(formManager, viewPoint, pagePoint, pressedButton);

            if (pressedButton == MouseButton.Left)
            {
                if (formManager != null)
                {
                    isDrawing = true;
                    // Capture is taken here and released in SelectNetwork, and isDrawing pairs the
                    // two so a release without a matching press does nothing.
                    versionSet.PagesView.CaptureMouse();

                    AddShape(previewShape);
                    // Starting the preview at the press point gives it zero size until the first
                    // move.
                    UpdatePreview(viewStartPoint, viewStartPoint);
                }
            }
        }

        internal override void NavigateTeltanex(FormManager formManager, Point viewPoint, Point pagePoint,
            MouseButton pressedButton)
        {
            base.NavigateTeltanex(formManager, viewPoint, pagePoint, pressedButton);

            if (isDrawing)
            {
                // With the visible-area restriction, the view end is replaced by the
                // DeployTreeNode result, so the preview follows that adjusted point.
                if (versionSet.RestrictAnnotationsToVisiblePageArea)
                {
                    viewEndPoint = DeployTreeNode(viewPoint);
                }

                UpdatePreview(viewStartPoint, viewEndPoint);
            }
        }

        internal override void SelectNetwork(FormManager formManager, Point viewPoint, Point pagePoint,
            MouseButton pressedButton)
        {
            base.SelectNetwork(formManager, viewPoint, pagePoint, pressedButton);

            if (!isDrawing) return;

            versionSet.PagesView.ReleaseMouseCapture();
            isDrawing = false;

            // The final end points are adjusted again here because the release point can differ
            // from the last move point.
            if (versionSet.RestrictAnnotationsToVisiblePageArea)
            {
                viewEndPoint = DeployTreeNode(viewPoint);
                pageEndPoint = FormatDockingPane(pagePoint);
            }

            // This call also refreshes viewRectangle, which the zero-area check below reads, so it
            // must come before that check.
            UpdatePreview(viewStartPoint, viewEndPoint);

            RemoveShape(previewShape);

            // Avoid creating zero-area annotation
            if (viewRectangle.Width > 0 && viewRectangle.Height > 0)
            {
                CreateAnnotation();
            }

            // The page reference is cleared even when no annotation is created, ending the
            // gesture.
            dataDisposed = null;
        }

        /// <summary>
        /// Hook for subclasses to build and submit the annotation from the current endpoints and
        /// appearance; the base does nothing.
        /// </summary>
        protected virtual void CreateAnnotation()
        {
        }

        /// <summary>
        /// Positions the preview on the canvas at the normalized rectangle's top-left corner and
        /// sizes it to the rectangle.
        /// </summary>
        protected virtual void UpdatePreview(Point point1, Point point2)
        {
            UpdateViewRectangle(point1, point2);
            System.Windows.Controls.Canvas.SetLeft(previewShape, viewRectangle.X);
            System.Windows.Controls.Canvas.SetTop(previewShape, viewRectangle.Y);
            previewShape.Width = viewRectangle.Width;
            previewShape.Height = viewRectangle.Height;
        }
    }

    /// <summary>
    /// Rubber-stamp tool: a left-button release places a stamp at the release point, without a drag
    /// preview.
    /// </summary>
    internal class OptionsProvider : TeltanexService
    {
        internal OptionsProvider (PdfDocumentView documentView)
            : base(documentView)
        {
            appearance = documentView.DefaultRubberStampAnnotationAppearance;
        }

        internal override bool HideVector(Point point, MouseButton pressedButton)
        {
            return pressedButton != MouseButton.Left;
        }

        internal override void SelectNetwork(FormManager formManager, Point viewPoint, Point pagePoint,
            MouseButton pressedButton)
        {
            base.SelectNetwork(formManager, viewPoint, pagePoint, pressedButton);

            if (formManager != null)
            {
                dataDisposed = formManager;

                var pdfRubberStampAnnotation = new PdfRubberStampAnnotation();
                // Collapsing the start onto the release point makes a zero-size page rectangle.
                // The stamp's size therefore comes from BuildTeltanex or the annotation itself, not
                // from a drag.
                pageStartPoint = pageEndPoint;

                SetAnnotationRectangle(pdfRubberStampAnnotation);

                pdfRubberStampAnnotation.StampName = pdfRubberStampAnnotation.StampName;

                double opacity;

                if (versionSet.RestrictAnnotationsToVisiblePageArea)
                {
                    // Let's ensure that annotation will be bounded (at least partially) by page dimensions
                    var rect = pdfRubberStampAnnotation.VisualRectangle;

                    // Pushes the stamp back inside the page's right and bottom edges, e.g. page
                    // width 600 with Left 550 and Width 100 moves Left to 500; the left and top
                    // edges are not checked.
                    if (rect.Left + rect.Width > formManager.HideVector.Page.Width) rect.Left = formManager.HideVector.Page.Width - rect.Width;
                    if (rect.Top + rect.Height > formManager.HideVector.Page.Height) rect.Top = formManager.HideVector.Page.Height - rect.Height;

                    pdfRubberStampAnnotation.VisualRectangle = rect;
                }

                opacity = 1d;
                // Only the fill alpha is used, as opacity; the colour returned by
                // CreateInteriorColor is discarded.
                if (CreateInteriorColor(appearance, out opacity) != null) pdfRubberStampAnnotation.Opacity = opacity;

                ProcessDatabase(pdfRubberStampAnnotation);
            }

            dataDisposed = null;
        }
    }

    /// <summary>
    /// Square tool: the drag rectangle becomes a square annotation, or a cloud-bordered square when
    /// the constructor flag is set.
    /// </summary>
    internal class MethodScope : NodeInvoker
    {
        private bool useCloudBorders;

        internal MethodScope (PdfDocumentView documentView, bool applyCloudBorders, PathVisualAppearance visualAppearance)
            : base(documentView, visualAppearance, new System.Windows.Shapes.Rectangle())
        {
            useCloudBorders = applyCloudBorders;
        }

        protected override void CreateAnnotation()
        {
            var pdfSquareAnnotation = useCloudBorders ? new PdfCloudSquareAnnotation() : new PdfSquareAnnotation();

            double opacity = 1d;

            pdfSquareAnnotation.InteriorColor = CreateInteriorColor(appearance, out opacity);
            if (pdfSquareAnnotation.InteriorColor != null) pdfSquareAnnotation.Opacity = opacity;

            pdfSquareAnnotation.Border = CreateBorder(appearance, out opacity);
            if (pdfSquareAnnotation.Border != null) pdfSquareAnnotation.Opacity = opacity;

            SetAnnotationRectangle(pdfSquareAnnotation);
            ProcessDatabase(pdfSquareAnnotation);
        }
    }

    /// <summary>
    /// Holds what the annotation tools share: the visual appearance that styles them and a property
    /// store exposed through ConnectLine.
    /// </summary>
    internal class PageEventArgs : SymbolLoader
    {
        protected PathVisualAppearance appearance;
        protected Deployment propStore;

        internal PageEventArgs (PdfDocumentView documentView)
            : base(documentView)
        {
        }

        internal Deployment ConnectLine { get { return propStore; } set { propStore = value; } }
    }

    /// <summary>
    /// Panning tool: while the left button is held, each move scrolls the view by the pointer's
    /// movement since the previous move.
    /// </summary>
    internal class DomainSettings : SymbolLoader
    {
        private bool isPanning;
        private Point lastPoint;

        internal DomainSettings (PdfDocumentView documentView)
            : base(documentView)
        {
            isPanning = false;
        }

        /// <summary>
        /// Always returns true, whatever the point or button.
        /// </summary>
        internal override bool HideVector(Point point, MouseButton pressedButton)
        {
            return true;
        }

        internal override void ReplaceComponent(FormManager formManager, Point viewPoint, Point pagePoint,
            MouseButton pressedButton)
        {
            if (pressedButton == MouseButton.Left)
            {
                isPanning = true;
                lastPoint = viewPoint;
            }
        }

        internal override void NavigateTeltanex(FormManager formManager, Point viewPoint, Point pagePoint,
            MouseButton pressedButton)
        {
            if (isPanning)
            {
                // The deltas are measured from the previous move, not from the press, e.g. last
                // (100,100) and now (110,95) give HideNode(10,-5); updating lastPoint afterwards
                // keeps each step incremental.
                var deltaX = viewPoint.X - lastPoint.X;
                var deltaY = viewPoint.Y - lastPoint.Y;

                versionSet.HideNode(deltaX, deltaY);

                lastPoint = viewPoint;
            }
        }

        internal override void SelectNetwork(FormManager formManager, Point viewPoint, Point pagePoint,
            MouseButton pressedButton)
        {
            isPanning = false;
        }
    }
}
