/*
 * Editor for a line annotation that does hit-testing against the segment between its two
 * endpoints, using nextLock to convert between page and screen coordinates. IncreaseFile tests
 * whether the line crosses a rectangle, and ReduceContext narrows the base hit test to points near
 * the segment. IsNearHandle finds the two endpoint handles, which JoinVector, NavigateDialog and
 * CloseTreeNode use to start and run endpoint dragging. DisposeProcess writes the dragged
 * endpoints from the MenuItemService control back into the PdfLineAnnotation.
 */
using System;
using System.Windows;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf {
    /// <summary>
    /// Represent a visual editor for a line annotation.
    /// </summary>
    internal class PartitionStream : ConditionStream {
        internal PartitionStream(PdfVisualLineAnnotation annotation, DialogSettings settings) :
            base(annotation, settings) { }

        internal override int GenerateXmlFile() {
            return lastOutput.Annotation.Locked ? 0 : 255;
        }

        internal override bool IncreaseFile(Rect rect)
        {
            PdfVisualRectangle pageRect = nextLock.ResolvePackage(rect);
            var left = pageRect.Left;
            var top = pageRect.Top;
            var right = pageRect.Left + pageRect.Width;
            var bottom = pageRect.Top + pageRect.Height;

            PdfPoint start = ((PdfVisualLineAnnotation)lastOutput).StartPoint;
            PdfPoint end = ((PdfVisualLineAnnotation)lastOutput).EndPoint;

            // If both endpoints lie on the far side of the same edge, the segment cannot reach the
            // rectangle.
            if (start.X <= left && end.X <= left || start.Y <= top && end.Y <= top ||
                start.X >= right && end.X >= right || start.Y >= bottom && end.Y >= bottom)
                return false;

            // Lines whose X extent is near zero skip the slope math, which would divide by almost
            // zero.
            if (Math.Abs(end.X - start.X) > 0.00001) {
                var slope = (end.Y - start.Y) / (end.X - start.X);
                // The tolerance is half the stroke width times about √2, so width 4 gives 2 × 1.41
                // = 2.82.
                var tolerance = ((PdfVisualLineAnnotation)lastOutput).Line.Width / 2 * 1.41;

                // Finds where the line through the endpoints meets each edge of the rectangle,
                // widened by the tolerance: first the left and right edges by Y, then the top and
                // bottom edges by X.
                double y = slope * (left - start.X) + start.Y;
                if (y > top - tolerance && y < bottom + tolerance)
                    return true;

                y = slope * (right - start.X) + start.Y;
                if (y > top - tolerance && y < bottom + tolerance)
                    return true;

                double x = (top - start.Y) / slope + start.X;
                if (x > left - tolerance && x < right + tolerance)
                    return true;

                x = (bottom - start.Y) / slope + start.X;
                if (x > left - tolerance && x < right + tolerance)
                    return true;

                return false;
            }

            // A near-vertical line that passed the edge test above has its X inside the rectangle
            // and spans it vertically, so it counts as crossing.
            return true;
        }

        /// <summary>
        /// Only refines a hit the base class already accepted; a base miss stays false.
        /// </summary>
        internal override bool ReduceContext(int x, int y) {
            var result = base.ReduceContext(x, y);

            if (result) {
                PdfPoint location = nextLock.OrderResource(x, y); //actual point in document on place of cursor

                PdfPoint start = ((PdfVisualLineAnnotation)lastOutput).StartPoint;
                PdfPoint end = ((PdfVisualLineAnnotation)lastOutput).EndPoint;
                double lineWidth = ((PdfVisualLineAnnotation)lastOutput).Line.Width;

                // Swaps whole endpoints so that start is the leftmost point, which the X-range
                // checks below rely on.
                if (start.X > end.X) {
                    var temp = start.X;
                    start.X = end.X;
                    end.X = temp;

                    temp = start.Y;
                    start.Y = end.Y;
                    end.Y = temp;
                }

                // Near-flat lines get only an X-range check, and near-upright lines get only a
                // Y-range check. Their bounding box is too thin to contain the cursor.
                bool isHorizontal = Math.Abs(start.Y - end.Y) < 1;
                bool isVertical = Math.Abs(start.X - end.X) < 1;

                // The cursor must lie within the segment's extent, so points past the ends are
                // rejected even when they are on the extended line.
                if (isHorizontal && location.X >= start.X && location.X <= end.X || isVertical &&
                    location.Y >= Math.Min(start.Y, end.Y) &&
                    location.Y <= Math.Max(start.Y, end.Y) ||
                    location.X >= start.X && location.X <= end.X && location.Y >= Math.Min(start.Y, end.Y) &&
                    location.Y <= Math.Max(start.Y, end.Y)) {
                    if (Math.Abs(end.X - start.X) > 0.00001) {
                        var slope = (start.Y - end.Y) / (start.X - end.X);
                        var intercept = start.Y - slope * start.X;

                        // Perpendicular distance from the cursor to the line y = slope·x +
                        // intercept. For (0,0)–(10,10), slope 1 and intercept 0, the cursor (5,7)
                        // gives |5−7|/√2 ≈ 1.41, which is a hit for width 1 (limit 3).
                        result = Math.Abs(slope * location.X - location.Y + intercept) / Math.Sqrt(slope * slope + 1) <=
                                     lineWidth + 2;
                    }
                    else
                        result = Math.Abs(location.X - start.X) <= lineWidth + 2;
                }
                else
                    result = false;
            }

            return result;
        }

        /// <summary>
        /// Determine whether or not the mouse position is near a handle.
        /// </summary>
        private bool IsNearHandle(double x, double y, PdfPoint handlePoint) {
            // The handle is a 12×12 box centred on the endpoint's screen position, offset by the
            // view's DeployImage and RegisterComponent values.
            Point center = nextLock.ReplaceCommand(handlePoint.X, handlePoint.Y);

            Rect hitRect =
                new Rect(nextLock.DeployImage + center.X - 6,
                            nextLock.RegisterComponent + center.Y - 6, 12,
                            12);
            return hitRect.Contains(x, y);
        }

        internal override void DisposeProcess(double x, double y) {
            // The cast assumes childId is a MenuItemService, the type RegisterContext produces.
            MenuItemService editorControl = childId as MenuItemService;
            Point startPoint = nextLock.ViewComponent.AllocateRegistry(editorControl.QuoteDialog.X, editorControl.QuoteDialog.Y);
            Point endPoint = nextLock.ViewComponent.AllocateRegistry(editorControl.ToggleConnection.X, editorControl.ToggleConnection.Y);

            lastOutput.TestDialog = true;

            // Stores the DPI-adjusted drop position and control size before the annotation's
            // points are replaced.
            rootPath = childUserData.AdjustSizeWithScreenDpi(x);
            reasonAvailable = childUserData.AdjustSizeWithScreenDpi(y);
            uriSet = childUserData.AdjustSizeWithScreenDpi(childId.ActualWidth);
            containerMap = childUserData.AdjustSizeWithScreenDpi(childId.ActualHeight);

            (lastOutput.Annotation as PdfLineAnnotation).SetPoints(new PdfPoint(startPoint.X, startPoint.Y), new PdfPoint(endPoint.X, endPoint.Y));
        }

        /// <summary>
        /// Only the two endpoints act as drag handles; anywhere else returns activeCancel.
        /// </summary>
        internal override StreamCollection JoinVector(int x, int y, Rect rect) {
            if (IsNearHandle(x, y, ((PdfVisualLineAnnotation)lastOutput).StartPoint)) {
                return StreamCollection.handlerToken;
            }

            if (IsNearHandle(x, y, ((PdfVisualLineAnnotation)lastOutput).EndPoint)) {
                return StreamCollection.handlerToken;
            }

            return StreamCollection.activeCancel;
        }

        internal override TemplateFactory NavigateDialog(object state) {
            Point position = (Point)state;
            // Any position not near the start handle is treated as the end handle (index 1).
            int handleIndex = IsNearHandle(position.X, position.Y, ((PdfVisualLineAnnotation)lastOutput).StartPoint) ? 0 : 1;

            var editor = new FormDictionary(childUserData as PdfDocumentView, this);
            PdfPoint start = ((PdfVisualLineAnnotation)lastOutput).StartPoint;
            PdfPoint end = ((PdfVisualLineAnnotation)lastOutput).EndPoint;

            var startScreen = nextLock.ReplaceCommand(start.X, start.Y);
            var endScreen = nextLock.ReplaceCommand(end.X, end.Y);
            // The editor gets the handle index and both endpoints in screen coordinates.
            editor.SelectEditor(new object[] {handleIndex, new Point[2] {startScreen, endScreen}});

            return editor;
        }

        /// <summary>
        /// Returns null when childUserData is not a PdfDocumentView or its handle style matches
        /// none of the three cases.
        /// </summary>
        internal override DeploymentManager CloseTreeNode(int index, bool option) {
            (childId as MenuItemService).DisableComponent();
            DeploymentManager resizer = null;
            PdfDocumentView view = childUserData as PdfDocumentView;
            if (view != null) {
                switch (view.ResizeHandleStyle) {
                    case ResizeHandleStyle.Round:
                        resizer = new ViewLayout(childId as ServerInfo, index, option);
                        break;
                    case ResizeHandleStyle.Square:
                        resizer = new ResourceType(childId as ServerInfo, index, option);
                        break;
                    case ResizeHandleStyle.Diamond:
                        resizer = new XmlFileSite(childId as ServerInfo, index, option);
                        break;
                }
            }
            return resizer;
        }

        internal override ServerInfo RegisterContext() {
            return new MenuItemService(this);
        }
    }
}
