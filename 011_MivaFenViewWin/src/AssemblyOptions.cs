/*
 * Lets the user drag a rectangle on a page view with the left mouse button and turns it into a
 * free-text annotation. A press (UncheckAction) records the start point and the page. Each move
 * (EditAddin) and the release (HideDomain) go through AttachGroup, which repaints the changed area
 * in an off-screen bitmap and copies it to the view. On release, the annotation is built from the
 * final rectangle and the view's default free-text appearance. The drag state in isDragging,
 * startPoint, endPoint and lastBounds is shared by these calls, so they must come in press, move,
 * release order.
 */
using System.Drawing;

using MivaFen.View.Win;
using MivaFen.Graphics;
using MivaFen.Annotations;

namespace MivaFen.View.Win {
    internal class AssemblyOptions : CommandLayout {
        private bool isDragging;

        private Point startPoint;

        private Point endPoint;

        /// <summary>
        /// Client rectangle of the selection drawn last; AttachGroup unions it with the new one so
        /// the repaint also erases the old outline, then replaces it with just the new rectangle.
        /// </summary>
        private Rectangle lastBounds;

        private PathVisualAppearance appearance;

        internal AssemblyOptions(PdfDocumentView documentView)
            : base(documentView) {
            lastBounds = default(Rectangle);
            // The fill and outline of this appearance style the rubber band and are also copied
            // onto the new annotation.
            appearance = documentView.DefaultFreeTextAnnotationAppearance;
        }

        /// <summary>
        /// Returns false only when the drag has moved (start and end differ) and the button is the
        /// left one; a click without movement, or any other button, gives true.
        /// </summary>
        internal override bool BatchBuildForm(Point location, System.Windows.Forms.MouseButtons button) {
            if (this.startPoint.X != endPoint.X || this.startPoint.Y != endPoint.Y) {
                return button != System.Windows.Forms.MouseButtons.Left;
            }

            return true;
        }

        /// <summary>
        /// A drag starts only for the left button over a page; with a null page nothing changes, so
        /// later moves and the release are ignored. The page is kept in cancelID for the release.
        /// </summary>
        internal override void UncheckAction(SymbolLayout page, Point location, System.Windows.Forms.MouseButtons button) {
            if (button == System.Windows.Forms.MouseButtons.Left) {
                if (page != null) {
                    this.isDragging = true;
                    this.startPoint = location;
                    this.endPoint = location;
                    cancelID = page;
                }
            }
        }

        internal override void EditAddin(SymbolLayout page, Point location, System.Windows.Forms.MouseButtons button) {
            if (this.isDragging) {
                if (messageDisposed.RestrictAnnotationsToVisiblePageArea) {
                    location = IncreasePartition(location);
                }

                // Uses the page passed with this move, while the release uses the page stored at
                // press time.
                AttachGroup(page, location, drawSelection: true);
            }
        }

        internal override void HideDomain(SymbolLayout page, Point location, System.Windows.Forms.MouseButtons button) {
            if (!this.isDragging) {
                return;
            }

            this.isDragging = false;
            if (messageDisposed.RestrictAnnotationsToVisiblePageArea) {
                location = IncreasePartition(location);
            }

            // Final repaint without the selection rectangle; afterwards lastBounds holds the final
            // normalized rectangle that the checks below test.
            AttachGroup(cancelID, location, drawSelection: false);
            // A zero width or height, as from a plain click or a purely horizontal or vertical
            // drag, creates no annotation.
            if (lastBounds.Width <= 0) {
                return;
            }

            if (lastBounds.Height > 0) {
                PdfFreeTextAnnotation annotation = new PdfFreeTextAnnotation();
                // The client rectangle is converted through the page recorded when the button was
                // pressed.
                annotation.VisualRectangle = cancelID.SortImage(lastBounds);
                SolidBrush fill = appearance.Fill;
                if (fill != null) {
                    annotation.InteriorColor = new PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);
                    // Opacity is set only for a translucent fill, e.g. alpha 128 gives 128 / 255 ≈
                    // 0.502.
                    if (fill.Color.A < byte.MaxValue) {
                        annotation.Opacity = (double)(int)fill.Color.A / 255.0;
                    }
                }

                Pen outline = appearance.Outline;
                if (outline != null) {
                    annotation.BorderColor = new PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);
                    annotation.BorderWidth = outline.Width;
                    // Set whenever there is an outline, so the outline's alpha overrides any
                    // opacity taken from the fill.
                    annotation.Opacity = (double)(int)outline.Color.A / 255.0;
                }

                ToggleReference(annotation);
            }
        }

        /// <summary>
        /// Moves the end point and normalizes start and end into a rectangle with positive size,
        /// e.g. start (10,10) and end (4,20) give x 4, y 10, width 6, height 10.
        /// </summary>
        private void AttachGroup(SymbolLayout page, Point location, bool drawSelection) {
            this.endPoint = location;
            int x = this.startPoint.X;
            int width = this.endPoint.X - this.startPoint.X;
            if (width < 0) {
                x = this.endPoint.X;
                width = -width;
            }

            int y = this.startPoint.Y;
            int height = this.endPoint.Y - this.startPoint.Y;
            if (height < 0) {
                y = this.endPoint.Y;
                height = -height;
            }

            Rectangle rect = new Rectangle(x, y, width, height);
            // The first rectangle of a drag is taken as is; later ones are merged with the
            // previous one unless already inside it.
            if (lastBounds.IsEmpty) {
                lastBounds = rect;
            } else if (!lastBounds.Contains(rect)) {
                lastBounds = Rectangle.Union(lastBounds, rect);
            }

            int margin = 0;
            if (appearance.Outline != null) {
                // Padding keeps a thick outline inside the repainted area; a 1-pixel pen gives
                // (int)6.5 = 6 pixels on each side.
                margin = (int)(appearance.Outline.Width + 5.5);
            }

            // Painting into a bitmap first and copying it with one DrawImageUnscaled call updates
            // the screen in a single step; Max(1, …) keeps the bitmap at least 1 by 1 when the
            // area is empty.
            using (Bitmap bitmap = new Bitmap(System.Math.Max(1, lastBounds.Width + 2 * margin), System.Math.Max(1, lastBounds.Height + 2 * margin), System.Drawing.Imaging.PixelFormat.Format32bppArgb)) {
                using (Graphics graphics = Graphics.FromImage(bitmap)) {
                    // Shifts client coordinates so the padded area's top-left corner lands at the
                    // bitmap origin.
                    graphics.TranslateTransform(-lastBounds.X + margin, -lastBounds.Y + margin);
                    messageDisposed.DeleteStub(graphics, new Rectangle(lastBounds.X - margin, lastBounds.Y - margin, lastBounds.Width + 2 * margin, lastBounds.Height + 2 * margin), false, null);
                    if (drawSelection) {
                        SelectEditor(graphics);
                    }
                }

                using (Graphics graphics2 = messageDisposed.CreateGraphics()) {
                    graphics2.DrawImageUnscaled(bitmap, lastBounds.X - margin, lastBounds.Y - margin);
                }
            }

            // Only the current rectangle is kept, not the union, so the next move erases just this
            // one.
            lastBounds.X = x;
            lastBounds.Y = y;
            lastBounds.Width = width;
            lastBounds.Height = height;
        }

        /// <summary>
        /// Draws the current normalized drag rectangle with the shared appearance, and draws
        /// nothing outside a drag; AttachGroup calls it to paint the rubber band into its bitmap.
        /// </summary>
        internal override void SelectEditor(Graphics graphics) {
            if (this.isDragging) {
                int x = this.startPoint.X;
                int width = this.endPoint.X - this.startPoint.X;
                if (width < 0) {
                    x = this.endPoint.X;
                    width = -width;
                }

                int y = this.startPoint.Y;
                int height = this.endPoint.Y - this.startPoint.Y;
                if (height < 0) {
                    y = this.endPoint.Y;
                    height = -height;
                }

                messageDisposed.ShowWindow(0).SaveNode(graphics, new Rectangle(x, y, width, height), appearance);
            }
        }
    }

}
