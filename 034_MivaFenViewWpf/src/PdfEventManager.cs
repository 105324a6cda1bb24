/*
 * Mouse-driven tools for a WPF PDF page view: a pan tool, a rectangle selection tool, and tools
 * that place text, file-attachment, circle, link, polyline/polygon and ink annotations. Each tool
 * overrides the same handler set: UnregisterBookmark begins a gesture and often captures the
 * mouse, AttachEmulator follows the pointer, and BatchBuildIcon ends it (AttachDialog also
 * finishes a polyline). While a gesture runs, a WPF shape added through CheckConnection or
 * OpenPath previews it, and on completion a PDF annotation is built from the tool's
 * PathVisualAppearance and passed to DeployAssembly. When the view restricts annotations to the
 * visible page area, pointer positions pass through DeployQueue and page points through
 * ClearBookmark before use.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Base for tools that carry an appearance in filterSet and a DockingPaneManager reachable
    /// through BatchBuildTreeNode.
    /// </summary>
    internal class ConfigHelper : DialogOptions
    {
        /// <summary>
        /// Appearance whose Fill and Outline colour the preview shape and the created annotation.
        /// </summary>
        protected PathVisualAppearance filterSet;
        protected DockingPaneManager parentAddress;

        internal ConfigHelper(PdfDocumentView documentView)
            : base(documentView)
        {
        }

        /// <summary>
        /// Plain read/write access to parentAddress; nothing in this class reads or sets it
        /// otherwise.
        /// </summary>
        internal DockingPaneManager BatchBuildTreeNode
        {
            get { return parentAddress; }
            set { parentAddress = value; }
        }
    }

    /// <summary>
    /// Places a text annotation at the point where a non-left gesture ends.
    /// </summary>
    internal class ImageTable : StreamEventArgs
    {
        internal ImageTable(PdfDocumentView documentView)
            : base(documentView)
        {
            // Text annotations take the view's default text annotation appearance.
            filterSet = documentView.DefaultTextAnnotationAppearance;
        }

        /// <summary>
        /// Returns true for any button other than the left one.
        /// </summary>
        internal override bool GenerateNetwork(Point position, MouseButton button)
        {
            return (button != MouseButton.Left);
        }

        /// <summary>
        /// managerHandle holds the page only while the annotation is built, and is reset to null at
        /// the end even when no page was given.
        /// </summary>
        internal override void BatchBuildIcon(MenuItemStack page, Point position, Point pagePoint, MouseButton button)
        {
            if (page != null)
            {
                managerHandle = page;

                PdfTextAnnotation annotation = new PdfTextAnnotation();
                // The annotation is anchored at the page point, converted to a PdfPoint by
                // LoadMenu.
                annotation.Location = LoadMenu(pagePoint.X, pagePoint.Y);
                double opacity = 1.0;
                // ConnectMemory returns the interior colour and reports its opacity through the
                // out parameter; that opacity applies only when a colour came back.
                annotation.InteriorColor = ConnectMemory(filterSet, out opacity);
                if (annotation.InteriorColor != null)
                {
                    annotation.Opacity = opacity;
                }

                // Only a solid brush outline is taken over, and its alpha then overrides the
                // interior opacity; for example alpha 128 gives 128 / 255, about 0.502.
                Pen outline = filterSet.Outline;
                
                if (outline != null)
                {
                    SolidColorBrush scb = outline.Brush as SolidColorBrush;

                    if (scb != null)
                    {
                        annotation.OutlineColor = new PdfRgbColor(scb.Color.R, scb.Color.G, scb.Color.B);
                        annotation.Opacity = scb.Color.A / (double)255;
                    }
                }

                DeployAssembly(annotation);
            }

            // Cleared unconditionally so a later gesture never sees a stale page.
            managerHandle = null;
        }
    }

    /// <summary>
    /// Same flow as the text tool, but builds a file attachment annotation from the default file
    /// attachment appearance.
    /// </summary>
    internal class FunctionSettings : StreamEventArgs
    {
        internal FunctionSettings(PdfDocumentView documentView)
            : base(documentView)
        {
            filterSet = documentView.DefaultFileAttachmentAnnotationAppearance;
        }

        /// <summary>
        /// Returns true for any button other than the left one.
        /// </summary>
        internal override bool GenerateNetwork(Point position, MouseButton button)
        {
            return (button != MouseButton.Left);
        }

        /// <summary>
        /// Sets managerHandle to the page, builds the annotation at the page point, then clears
        /// managerHandle even when no page was given.
        /// </summary>
        internal override void BatchBuildIcon(MenuItemStack page, Point position, Point pagePoint, MouseButton button)
        {
            if (page != null)
            {
                managerHandle = page;

                PdfFileAttachmentAnnotation annotation = new PdfFileAttachmentAnnotation();
                annotation.Location = LoadMenu(pagePoint.X, pagePoint.Y);
                double opacity = 1.0;
                // Interior opacity applies only when ConnectMemory returns a colour.
                annotation.InteriorColor = ConnectMemory(filterSet, out opacity);
                if (annotation.InteriorColor != null)
                {
                    annotation.Opacity = opacity;
                }

                // A solid outline brush supplies the outline RGB, and its alpha overrides the
                // opacity.
                Pen outline = filterSet.Outline;
                
                if (outline != null)
                {
                    SolidColorBrush scb = outline.Brush as SolidColorBrush;

                    if (scb != null)
                    {
                        annotation.OutlineColor = new PdfRgbColor(scb.Color.R, scb.Color.G, scb.Color.B);
                        annotation.Opacity = scb.Color.A / (double)255;
                    }
                }

                DeployAssembly(annotation);
            }

            managerHandle = null;
        }
    }

    /// <summary>
    /// Base for tools that drag out a shape from a start to an end point, preview it with a WPF
    /// shape, and create an annotation through DetachConnection.
    /// </summary>
    internal class MenuEventArgs : StreamEventArgs
    {
        /// <summary>
        /// Preview shape positioned and sized on the canvas while dragging.
        /// </summary>
        protected Shape cancelHeader;
        /// <summary>
        /// True from a left press on a page until the matching BatchBuildIcon; the move and end
        /// handlers act only while it is set.
        /// </summary>
        protected bool handlerHeader;

        internal MenuEventArgs(PdfDocumentView documentView, PathVisualAppearance appearance, Shape shape) :
            base(documentView)
        {
            filterSet = appearance;
            
            // The preview copies stroke brush, thickness and dash pattern only when the appearance
            // has an outline; the fill is always copied, even when null.
            if (appearance.Outline != null)
            {
                shape.Stroke = appearance.Outline.Brush;
                shape.StrokeThickness = appearance.Outline.Thickness;
                shape.StrokeDashArray = appearance.Outline.DashStyle.Dashes;
                shape.StrokeDashOffset = appearance.Outline.DashStyle.Offset;
            }

            shape.Fill = appearance.Fill;
            cancelHeader = shape;
        }

        /// <summary>
        /// When fontCount and activeSyncObject differ, returns true only for non-left buttons; when
        /// they are equal, it returns true for every button.
        /// </summary>
        internal override bool GenerateNetwork(Point position, MouseButton button)
        {
            if (fontCount.X != activeSyncObject.X || fontCount.Y != activeSyncObject.Y)
            {
                return (button != MouseButton.Left);
            }

            return true;
        }

        /// <summary>
        /// A left press on a page captures the mouse so later moves and the release reach this
        /// tool, adds the preview, and sizes it from fontCount to itself, which gives it zero width
        /// and height.
        /// </summary>
        internal override void UnregisterBookmark(MenuItemStack page, Point position, Point pagePoint, MouseButton button)
        {
            base.UnregisterBookmark(page, position, pagePoint, button);
            
            if (button == MouseButton.Left)
            {
                if (page != null)
                {
                    handlerHeader = true;

                    bool success = windowID.PagesView.CaptureMouse();

                    CheckConnection(cancelHeader);
                    UnregisterEmulator(fontCount, fontCount);
                }
            }
        }

        /// <summary>
        /// While dragging, the end point is refreshed only under the visible-area restriction;
        /// otherwise the current activeSyncObject is used to resize the preview.
        /// </summary>
        internal override void AttachEmulator(MenuItemStack page, Point position, Point pagePoint, MouseButton button)
        {
            base.AttachEmulator(page, position, pagePoint, button);

            if (handlerHeader)
            {
                if (windowID.RestrictAnnotationsToVisiblePageArea)
                {
                    activeSyncObject = DeployQueue(position);
                }

                UnregisterEmulator(fontCount, activeSyncObject);
            }
        }

        /// <summary>
        /// Ends the drag by releasing capture, hiding the preview through AttachDevice, and
        /// creating the annotation only when the dragged box has positive width and height, so a
        /// click without movement adds nothing.
        /// </summary>
        internal override void BatchBuildIcon(MenuItemStack page, Point position, Point pagePoint, MouseButton button)
        {
            base.BatchBuildIcon(page, position, pagePoint, button);

            if (!handlerHeader)
            {
                return;
            }

            windowID.PagesView.ReleaseMouseCapture();

            handlerHeader = false;

            // Under the visible-area restriction, the final screen point and page point are both
            // recomputed before the last resize.
            if (windowID.RestrictAnnotationsToVisiblePageArea)
            {
                activeSyncObject = DeployQueue(position);
                currentVersion = ClearBookmark(pagePoint);
            }

            UnregisterEmulator(fontCount, activeSyncObject);
            AttachDevice(cancelHeader);

            if (pathDisposed.Width > 0 && pathDisposed.Height > 0)
            {
                // Subclasses build the concrete annotation here; the base does nothing.
                DetachConnection();
            }

            managerHandle = null;
        }

        protected virtual void DetachConnection()
        {
        }

        /// <summary>
        /// GenerateBuilder computes pathDisposed from the two points, and the preview is moved and
        /// resized to match it.
        /// </summary>
        protected virtual void UnregisterEmulator(Point startPoint, Point endPoint)
        {
            GenerateBuilder(startPoint, endPoint);
            Canvas.SetLeft(cancelHeader, pathDisposed.X);
            Canvas.SetTop(cancelHeader, pathDisposed.Y);
            cancelHeader.Width = pathDisposed.Width;
            cancelHeader.Height = pathDisposed.Height;
        }
    }

    /// <summary>
    /// Drag tool with an ellipse preview that creates a circle annotation from the default circle
    /// appearance.
    /// </summary>
    internal class ClientEditor : MenuEventArgs
    {
        internal ClientEditor(PdfDocumentView documentView)
            : base(documentView, documentView.DefaultCircleAnnotationAppearance, new Ellipse())
        {
        }

        protected override void DetachConnection()
        {
            PdfCircleAnnotation annotation = new PdfCircleAnnotation();
            
            double opacity = 1.0;
            // Interior opacity is set first and then replaced by the border opacity when
            // JoinOptions returns a border.
            annotation.InteriorColor = ConnectMemory(filterSet, out opacity);
            
            if (annotation.InteriorColor != null)
            {
                annotation.Opacity = opacity;
            }

            annotation.Border = JoinOptions(filterSet, out opacity);
            
            if (annotation.Border != null)
            {
                annotation.Opacity = opacity;
            }

            // AttachStub receives the annotation before DeployAssembly does.
            AttachStub(annotation);

            DeployAssembly(annotation);
        }
    }

    /// <summary>
    /// Drag tool with a rectangle preview that creates a link annotation from the default link
    /// appearance.
    /// </summary>
    internal class Package : MenuEventArgs
    {
        internal Package(PdfDocumentView documentView)
            : base(documentView, documentView.DefaultLinkAnnotationAppearance, new Rectangle())
        {
        }

        protected override void DetachConnection()
        {
            PdfLinkAnnotation annotation = new PdfLinkAnnotation();
            // The link's action is a URI action whose string comes from
            // EmulatorDesigner.DisconnectOutline.
            annotation.Action = new PdfUriAction(EmulatorDesigner.DisconnectOutline(8394));
            double opacity;
            // The opacity returned with the border is not applied to link annotations.
            annotation.Border = JoinOptions(filterSet, out opacity);
            AttachStub(annotation);

            DeployAssembly(annotation);
        }
    }

    /// <summary>
    /// Pans the view by the pointer's movement while the left button is held.
    /// </summary>
    internal class DockingPane : DialogOptions
    {
        private bool isPanning;
        private Point lastPosition;

        internal DockingPane(PdfDocumentView documentView)
            : base(documentView)
        {
            isPanning = false;
        }

        /// <summary>
        /// Returns true for every position and button.
        /// </summary>
        internal override bool GenerateNetwork(Point position, MouseButton button)
        {
            return true;
        }

        internal override void UnregisterBookmark(MenuItemStack page, Point position, Point pagePoint, MouseButton button)
        {
            if (button == MouseButton.Left)
            {
                // Only the left button starts panning; the position is the reference for the first
                // delta.
                isPanning = true;
                lastPosition = position;
            }
        }

        internal override void AttachEmulator(MenuItemStack page, Point position, Point pagePoint, MouseButton button)
        {
            if (isPanning)
            {
                // The delta is measured from the previous event, not from the press point, so each
                // call passes only the step since then; for example, last (100,50) and now
                // (104,47) pass dx 4 and dy -3 to SaveForm.
                double dx = position.X - lastPosition.X;
                double dy = position.Y - lastPosition.Y;

                windowID.SaveForm(dx, dy);
                lastPosition = position;
            }
        }

        internal override void BatchBuildIcon(MenuItemStack page, Point position, Point pagePoint, MouseButton button)
        {
            // Any end call stops panning, whichever button it came with.
            isPanning = false;
        }
    }

    /// <summary>
    /// Builds a polyline, polygon or cloud polygon one vertex per release, with a live preview
    /// segment following the pointer; AttachDialog completes the shape.
    /// </summary>
    internal class BuilderStream : StreamEventArgs
    {
        /// <summary>
        /// Chooses which annotation class AttachDialog creates.
        /// </summary>
        private PdfAnnotationType annotationType;
        private Polyline polyline;
        /// <summary>
        /// Preview vertices in view coordinates; bound to the polyline, so changes show
        /// immediately.
        /// </summary>
        private PointCollection displayPoints;
        /// <summary>
        /// Vertices in page coordinates, converted to PdfPoints when the annotation is built.
        /// </summary>
        private List<Point> pagePoints;
        /// <summary>
        /// True while the last entry of displayPoints is the moving tracking point rather than a
        /// committed vertex.
        /// </summary>
        private bool hasTrackingPoint;

        internal BuilderStream(PdfDocumentView documentView, PdfAnnotationType type) :
            base(documentView)
        {
            annotationType = type;
            filterSet = documentView.DefaultPolylineAnnotationAppearance;
            displayPoints = new PointCollection();
            pagePoints = new List<Point>();
            polyline = new Polyline();
            polyline.Points = displayPoints;

            if (filterSet.Outline != null)
            {
                polyline.Stroke = filterSet.Outline.Brush;
                polyline.StrokeThickness = filterSet.Outline.Thickness;
                polyline.StrokeDashArray = filterSet.Outline.DashStyle.Dashes;
                polyline.StrokeDashOffset = filterSet.Outline.DashStyle.Offset;
            }

            polyline.Fill = filterSet.Fill;
            hasTrackingPoint = false;
        }

        /// <summary>
        /// Returns true for any button other than the left one.
        /// </summary>
        internal override bool GenerateNetwork(Point position, MouseButton button)
        {
            return (button != MouseButton.Left);
        }

        internal override void UnregisterBookmark(MenuItemStack page, Point position, Point pagePoint, MouseButton button)
        {
            // Once a shape is in progress, a press on another page is treated as a press on the
            // page the shape started on.
            if (page != managerHandle)
            {
                if (managerHandle != null)
                {
                    page = managerHandle;
                }
            }

            base.UnregisterBookmark(page, position, pagePoint, button);

            if (button == MouseButton.Left)
            {
                if (page != null)
                {
                    // Only the first left press starts the shape; later vertices are added in
                    // BatchBuildIcon.
                    if (displayPoints.Count == 0)
                    {
                        CheckConnection(polyline);
                        displayPoints.Add(position);
                        pagePoints.Add(pagePoint);
                    }
                }
            }
        }

        /// <summary>
        /// Before the first press nothing happens; afterwards the first move appends a tracking
        /// point and later moves overwrite it in place.
        /// </summary>
        internal override void AttachEmulator(MenuItemStack page, Point position, Point pagePoint, MouseButton button)
        {
            if (displayPoints.Count > 0)
            {
                if (windowID.RestrictAnnotationsToVisiblePageArea)
                {
                    activeSyncObject = DeployQueue(position);
                }

                if (hasTrackingPoint)
                {
                    displayPoints[displayPoints.Count - 1] = activeSyncObject;
                }
                else
                {
                    displayPoints.Add(activeSyncObject);
                    hasTrackingPoint = true;
                }
            }
        }

        /// <summary>
        /// Clearing hasTrackingPoint keeps the current tracking entry in displayPoints, so the next
        /// move appends a fresh one.
        /// </summary>
        internal override void BatchBuildIcon(MenuItemStack page, Point position, Point pagePoint, MouseButton button)
        {
            hasTrackingPoint = false;

            if (displayPoints.Count == 0)
            {
                return;
            }

            if (windowID.RestrictAnnotationsToVisiblePageArea)
            {
                activeSyncObject = DeployQueue(position);
                pagePoint = ClearBookmark(pagePoint);
            }

            // The vertex is committed to both lists; if it falls within closing distance of the
            // first vertex, only the display copy is dropped here.
            displayPoints.Add(activeSyncObject);
            pagePoints.Add(pagePoint);

            if (IsShapeClosed())
            {
                displayPoints.RemoveAt(displayPoints.Count - 1);
            }
        }

        /// <summary>
        /// Does nothing but clear managerHandle when no shape was started; otherwise builds the
        /// annotation and resets both point lists for the next shape.
        /// </summary>
        internal override void AttachDialog(MenuItemStack page, Point position, Point pagePoint, MouseButton button)
        {
            if (displayPoints.Count > 0)
            {
                PdfPolylineAnnotation annotation = null;
                
                // The annotation type picks the annotation class for the points.
                switch (annotationType)
                {
                    case PdfAnnotationType.PolylineAnnotation:
                        annotation = new PdfPolylineAnnotation();
                        break;
                    case PdfAnnotationType.PolygonAnnotation:
                        annotation = new PdfPolygonAnnotation();
                        break;
                    case PdfAnnotationType.CloudPolygonAnnotation:
                        annotation = new PdfCloudPolygonAnnotation();
                        break;
                }

                // For polygons, a last vertex that closes onto the first is dropped from both
                // lists, because the polygon closes itself.
                if (annotationType != PdfAnnotationType.PolylineAnnotation)
                {
                    if (IsShapeClosed())
                    {
                        displayPoints.RemoveAt(displayPoints.Count - 1);
                        pagePoints.RemoveAt(pagePoints.Count - 1);
                    }
                }

                // Page points are reordered so every stored polygon has the same winding
                // direction.
                EnsurePointOrder();

                annotation.Points = ToPdfPoints(pagePoints);
                // The preview is taken down and the lists cleared before the annotation is
                // published, so the next shape starts empty.
                AttachDevice(polyline);
                displayPoints.Clear();
                pagePoints.Clear();
                
                double opacity = 1.0;
                annotation.InteriorColor = ConnectMemory(filterSet, out opacity);
                // The opacity from ConnectMemory is overwritten by the one from JoinOptions, and
                // it is applied only when a border exists.
                annotation.Border = JoinOptions(filterSet, out opacity);
                
                if (annotation.Border != null)
                {
                    annotation.Opacity = opacity;
                }

                DeployAssembly(annotation);
            }

            managerHandle = null;
        }

        /// <summary>
        /// Converts each page point with LoadMenu, keeping order and count.
        /// </summary>
        private PdfPoint[] ToPdfPoints(List<Point> points)
        {
            PdfPoint[] ret = new PdfPoint[points.Count];

            for (int i = 0; i < points.Count; i++)
            {
                ret[i] = LoadMenu(points[i].X, points[i].Y);
            }

            return ret;
        }

        /// <summary>
        /// Needs at least one display point; with only one, first and last coincide and the result
        /// is true.
        /// </summary>
        private bool IsShapeClosed()
        {
            Point firstPoint = displayPoints[0];
            Point lastPoint = displayPoints[displayPoints.Count - 1];
            double distance = Math.Sqrt((lastPoint.X - firstPoint.X) * (lastPoint.X - firstPoint.X) + (lastPoint.Y - firstPoint.Y) * (lastPoint.Y - firstPoint.Y));
            // The closing distance is the outline thickness, or 2.0 without an outline; for
            // example, first (10,10) and last (11,11) are 1.414 apart, so with no outline the
            // shape counts as closed.
            double checkDistance = filterSet.Outline != null ? filterSet.Outline.Thickness : 2.0;
            return (distance < checkDistance);
        }

        /// <summary>
        /// Computes the shoelace-style sum of (x2 - x1)(y2 + y1) over all edges, wrapping from the
        /// last point to the first, and reverses the list when it is positive. For
        /// (0,0),(1,0),(1,1) the sum is -1 and the order stays; for (1,1),(1,0),(0,0) it is 1 and
        /// the list is reversed.
        /// </summary>
        private void EnsurePointOrder()
        {
            double sum = 0.0;

            for (int i = 0; i < pagePoints.Count; i++)
            {
                Point previousPoint = i == 0 ? pagePoints[pagePoints.Count - 1] : pagePoints[i - 1];
                sum += (pagePoints[i].X - previousPoint.X) * (pagePoints[i].Y + previousPoint.Y);
            }

            if (sum > 0)
            {
                pagePoints.Reverse();
            }
        }
    }

    /// <summary>
    /// Freehand ink tool: a left press on a page starts a stroke, every move while drawing adds a
    /// point, and the end call adds the last point and publishes a single-stroke ink annotation.
    /// </summary>
    internal class DomainStack : StreamEventArgs
    {
        private Polyline polyline;
        private PointCollection displayPoints;
        private List<Point> pagePoints;
        /// <summary>
        /// True between a left press on a page and the following end call; moves add points only
        /// while it is set.
        /// </summary>
        private bool isDrawing;

        internal DomainStack(PdfDocumentView documentView) :
            base(documentView)
        {
            filterSet = documentView.DefaultInkAnnotationAppearance;
            displayPoints = new PointCollection();
            pagePoints = new List<Point>();
            polyline = new Polyline();
            polyline.Points = displayPoints;

            if (filterSet.Outline != null)
            {
                polyline.Stroke = filterSet.Outline.Brush;
                polyline.StrokeThickness = filterSet.Outline.Thickness;
                polyline.StrokeDashArray = filterSet.Outline.DashStyle.Dashes;
                polyline.StrokeDashOffset = filterSet.Outline.DashStyle.Offset;
            }
        }

        /// <summary>
        /// When fontCount and activeSyncObject differ, returns true only for non-left buttons; when
        /// they are equal, it returns true for every button.
        /// </summary>
        internal override bool GenerateNetwork(Point position, MouseButton button)
        {
            if (fontCount.X != activeSyncObject.X || fontCount.Y != activeSyncObject.Y)
            {
                return (button != MouseButton.Left);
            }

            return true;
        }

        internal override void UnregisterBookmark(MenuItemStack page, Point position, Point pagePoint, MouseButton button)
        {
            base.UnregisterBookmark(page, position, pagePoint, button);

            if (button == MouseButton.Left)
            {
                if (page != null)
                {
                    isDrawing = true;
                    CheckConnection(polyline);
                    // The first point of the stroke is the raw press position, stored as both a
                    // display point and a page point.
                    displayPoints.Add(position);
                    pagePoints.Add(pagePoint);
                }
            }
        }

        internal override void AttachEmulator(MenuItemStack page, Point position, Point pagePoint, MouseButton button)
        {
            base.AttachEmulator(page, position, pagePoint, button);

            if (isDrawing)
            {
                if (windowID.RestrictAnnotationsToVisiblePageArea)
                {
                    activeSyncObject = DeployQueue(position);
                    pagePoint = ClearBookmark(pagePoint);
                }

                // Each move appends rather than replaces, so the stroke keeps every sampled
                // position.
                displayPoints.Add(activeSyncObject);
                pagePoints.Add(pagePoint);
            }
        }

        internal override void BatchBuildIcon(MenuItemStack page, Point position, Point pagePoint, MouseButton button)
        {
            base.BatchBuildIcon(page, position, pagePoint, button);

            if (!isDrawing)
            {
                return;
            }

            isDrawing = false;

            if (windowID.RestrictAnnotationsToVisiblePageArea)
            {
                activeSyncObject = DeployQueue(position);
                pagePoint = ClearBookmark(pagePoint);
            }

            displayPoints.Add(activeSyncObject);
            pagePoints.Add(pagePoint);

            // An ink annotation holds an array of strokes; this tool always produces exactly one.
            PdfPoint[][] inks = new PdfPoint[1][];
            inks[0] = ToPdfPoints(pagePoints);
            // The preview is removed and the lists cleared before publishing, so each stroke
            // starts from empty lists.
            AttachDevice(polyline);
            displayPoints.Clear();
            pagePoints.Clear();

            PdfInkAnnotation annotation = new PdfInkAnnotation();
            annotation.Points = inks;
            
            double opacity = 1.0;
            
            // The ink opacity comes with the border from JoinOptions and applies only when a
            // border is returned.
            annotation.Ink = JoinOptions(filterSet, out opacity);
            
            if (annotation.Ink != null)
            {
                annotation.Opacity = opacity;
            }

            DeployAssembly(annotation);
        }

        /// <summary>
        /// Maps each page point through LoadMenu, keeping order and count.
        /// </summary>
        private PdfPoint[] ToPdfPoints(List<Point> points)
        {
            PdfPoint[] ret = new PdfPoint[points.Count];

            for (int i = 0; i < points.Count; i++)
            {
                ret[i] = LoadMenu(points[i].X, points[i].Y);
            }

            return ret;
        }
    }

    /// <summary>
    /// Rectangle selection tool: a left drag draws a rectangle, and a completed non-empty selection
    /// is reported to the view through ExitResource.
    /// </summary>
    internal class ConfigType : DialogOptions
    {
        /// <summary>
        /// When true, the rectangle stays on the canvas after release and is removed only at the
        /// next press or by UncheckForm.
        /// </summary>
        private bool keepRectangle;
        private Point startPoint;
        private Point endPoint;
        /// <summary>
        /// Normalized selection in view coordinates, with non-negative width and height.
        /// </summary>
        private Rect selectionRect;
        /// <summary>
        /// When false, a finished drag updates FindAspect but raises no event.
        /// </summary>
        private bool raiseSelectEvent;
        protected Shape cancelHeader;
        protected bool handlerHeader;

        internal ConfigType(PdfDocumentView documentView, PathVisualAppearance appearance, bool keepShape)
            : base(documentView)
        {
            keepRectangle = keepShape;
            cancelHeader = new Rectangle();

            if (appearance.Outline != null)
            {
                cancelHeader.Stroke = appearance.Outline.Brush;
                cancelHeader.StrokeThickness = appearance.Outline.Thickness;
                cancelHeader.StrokeDashArray = appearance.Outline.DashStyle.Dashes;
                cancelHeader.StrokeDashOffset = appearance.Outline.DashStyle.Offset;
            }

            cancelHeader.Fill = appearance.Fill;
            // A right-button release on a kept rectangle reports the selection through
            // CloseTeltanex; the handler is removed in UncheckForm.
            cancelHeader.MouseRightButtonUp += OnRectangleRightButtonUp;
            selectionRect = new Rect();
            raiseSelectEvent = true;
        }

        internal Rect FindAspect
        {
            get { return selectionRect; }
        }

        internal bool SearchDomain
        {
            get { return raiseSelectEvent; }
            set { raiseSelectEvent = value; }
        }

        private void AddShape(Shape shape)
        {
            // The index returned by Add is not used.
            int index = OpenPath.Children.Add(shape);
        }

        private void RemoveShape(Shape shape)
        {
            OpenPath.Children.Remove(shape);
        }

        private void OnRectangleRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Uses the page stored at the last press to map the selection and to build the event
            // arguments.
            PdfVisualRectangle visualRect = managerHandle.FormatPartition(selectionRect);
            PdfRectangleSelectEventArgs args = new PdfRectangleSelectEventArgs(managerHandle.PublishControl, selectionRect, visualRect);
            windowID.CloseTeltanex(args);
        }

        /// <summary>
        /// Returns true for every button while start and end points coincide; after the drag has
        /// moved, it returns true only for non-left buttons.
        /// </summary>
        internal override bool GenerateNetwork(Point position, MouseButton button)
        {
            if (startPoint.X != endPoint.X || startPoint.Y != endPoint.Y)
            {
                return (button != MouseButton.Left);
            }

            return true;
        }

        internal override void UnregisterBookmark(MenuItemStack page, Point position, Point pagePoint, MouseButton button)
        {
            base.UnregisterBookmark(page, position, pagePoint, button);
            // The page is stored for every press, even a non-left one or one without a page, and
            // is later used to map the selection.
            managerHandle = page;
            
            if (button == MouseButton.Left)
            {
                if (page != null)
                {
                    if (keepRectangle)
                    {
                        // A kept rectangle from the previous selection is removed first, so
                        // AddShape does not add the same shape twice.
                        RemoveShape(cancelHeader);
                    }

                    handlerHeader = true;

                    bool success = windowID.PagesView.CaptureMouse();
                    
                    startPoint = position;

                    AddShape(cancelHeader);
                    // Starts as a zero-size rectangle at the press point.
                    UpdateSelection(startPoint, startPoint);
                }
            }
        }

        /// <summary>
        /// Without the visible-area restriction, the raw pointer position is the end point.
        /// </summary>
        internal override void AttachEmulator(MenuItemStack page, Point position, Point pagePoint, MouseButton button)
        {
            base.AttachEmulator(page, position, pagePoint, button);

            if (handlerHeader)
            {
                if (windowID.RestrictAnnotationsToVisiblePageArea)
                {
                    endPoint = DeployQueue(position);
                }
                else
                {
                    endPoint = position;
                }

                UpdateSelection(startPoint, endPoint);
            }
        }

        internal override void BatchBuildIcon(MenuItemStack page, Point position, Point pagePoint, MouseButton button)
        {
            base.BatchBuildIcon(page, position, pagePoint, button);

            if (!handlerHeader)
            {
                return;
            }

            windowID.PagesView.ReleaseMouseCapture();
            handlerHeader = false;

            if (windowID.RestrictAnnotationsToVisiblePageArea)
            {
                endPoint = DeployQueue(position);
            }
            else
            {
                endPoint = position;
            }

            UpdateSelection(startPoint, endPoint);

            if (!keepRectangle)
            {
                RemoveShape(cancelHeader);
            }

            // A release with no movement on either axis gives zero width or height and raises no
            // event.
            if (selectionRect.Width > 0 && selectionRect.Height > 0)
            {
                if (raiseSelectEvent)
                {
                    PdfVisualRectangle visualRect = managerHandle.FormatPartition(selectionRect);
                    PdfRectangleSelectEventArgs args = new PdfRectangleSelectEventArgs(managerHandle.PublishControl, selectionRect, visualRect);
                    windowID.ExitResource(args);
                }
            }
        }

        /// <summary>
        /// Detaches the right-button handler and takes the rectangle off the canvas whether or not
        /// it was kept.
        /// </summary>
        internal override void UncheckForm()
        {
            cancelHeader.MouseRightButtonUp -= OnRectangleRightButtonUp;

            RemoveShape(cancelHeader);
        }

        /// <summary>
        /// Normalizes any two corners into a rectangle with non-negative size and moves the preview
        /// to match; for example, from (50,40) to (20,70) gives X 20, Y 40, width 30 and height 30.
        /// </summary>
        private void UpdateSelection(Point from, Point to)
        {
            selectionRect.X = from.X;
            double dx = to.X - from.X;

            if (dx < 0)
            {
                selectionRect.X = to.X;
                dx = -dx;
            }

            selectionRect.Width = dx;
            selectionRect.Y = from.Y;
            double dy = to.Y - from.Y;

            if (dy < 0)
            {
                selectionRect.Y = to.Y;
                dy = -dy;
            }

            selectionRect.Height = dy;

            Canvas.SetLeft(cancelHeader, selectionRect.X);
            Canvas.SetTop(cancelHeader, selectionRect.Y);
            cancelHeader.Width = selectionRect.Width;
            cancelHeader.Height = selectionRect.Height;
        }
    }
}
