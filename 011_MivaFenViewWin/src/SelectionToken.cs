/*
 * Lets the user drag out a square or cloud square annotation. A left press records the start
 * corner, each move redraws a preview over the page, and the release repaints without the preview.
 * The release then converts the last screen rectangle to page space and builds the annotation's
 * colors, border and opacity from the view's default appearance before calling LoadBitmap. The
 * corner fields and _visualBounds carry state between these calls, and _activated stops moves and
 * releases from acting when no drag has started.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using MivaFen.View.Annotations;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
    /************************************************/

    internal class SelectionToken : AspectEventArgs
    {
        /********************************************/

        private bool _cloud;
        /// <summary>
        /// This flag is true from a left press on a page until the release, and ToggleStub draws
        /// only while it is set.
        /// </summary>
        private bool _activated = false;
        private Point _startPosition;
        private Point _endPosition;
        /// <summary>
        /// This is the rectangle last painted on screen, in view coordinates. RedrawSquare paints
        /// over it so that an older, larger preview gets erased.
        /// </summary>
        private Rectangle _visualBounds = Rectangle.Empty;
        private PathVisualAppearance _visualAppearance;

        internal SelectionToken(PdfDocumentView view, bool cloud) : base(view)
        {
            this._visualAppearance = cloud ? view.DefaultCloudSquareAnnotationAppearance : view.DefaultSquareAnnotationAppearance;
            _cloud = cloud;
        }

        /********************************************/

        internal override bool BatchBuildServer(Point aPoint, MouseButtons aButton)
        {
            if (aButton == MouseButtons.Left)
            {
                // With the left button, this is true only when start and end are the same point,
                // as before any move or after a drag of zero size.
                return ((_startPosition.X == _endPosition.X) && (_startPosition.Y == _endPosition.Y));
            }
            return true;
        }

        /********************************************/

        internal override void CopyLine(PluginSerializer activePage, Point aPoint, MouseButtons aButton)
        {
            if ((aButton == MouseButtons.Left) && (activePage != null))
            {
                _activated = true;
                _startPosition = aPoint;
                _endPosition = aPoint;
                // The page is stored so that the release builds the annotation on the page where
                // the drag started.
                _page = activePage;
            }
        }

        /********************************************/

        internal override void LoadActivity(PluginSerializer activePage, Point aPoint, MouseButtons aButton)
        {
            if (_activated == true)
            {
                if (_view.RestrictAnnotationsToVisiblePageArea)
                {
                    // The point is clamped only when the view restricts annotations to the visible
                    // page area, which keeps this corner inside the page.
                    aPoint = OpenTextFile(aPoint);
                }
                RedrawSquare(activePage, aPoint, true);
            }
        }

        /********************************************/

        internal override void SaveForm(PluginSerializer activePage, Point aPoint, MouseButtons aButton)
        {
            if (_activated == false)
            {
                return;
            }

            // The flag is cleared before the final redraw, so ToggleStub draws no preview from
            // here on.
            _activated = false;
            if (_view.RestrictAnnotationsToVisiblePageArea)
            {
                aPoint = OpenTextFile(aPoint);
            }
            // Passing direct as false repaints the area without the preview and leaves
            // _visualBounds at the final normalized rectangle. AllocateVector then turns that
            // rectangle into the annotation's rectangle on _page.
            RedrawSquare(_page, aPoint, false);

            PdfSquareAnnotation annotation = _cloud ? new PdfCloudSquareAnnotation() : new PdfSquareAnnotation();

            annotation.VisualRectangle = _page.AllocateVector(_visualBounds);

            SolidBrush fill = _visualAppearance.Fill;

            if (fill != null)
            {
                annotation.InteriorColor = new PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);
                if (fill.Color.A < 255)
                {
                    annotation.Opacity = (double)fill.Color.A / 255;
                }
            }

            Pen outline = _visualAppearance.Outline;

            if (outline != null)
            {
                annotation.Border = new PdfAnnotationBorder();
                annotation.Border.Color = new PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);
                annotation.Border.Width = (double)outline.Width;

                // Any dash style other than Solid marks the border Dashed, and the pattern itself
                // comes from AttachOutline.
                if (outline.DashStyle != System.Drawing.Drawing2D.DashStyle.Solid)
                {
                    annotation.Border.Style = PdfAnnotationBorderStyle.Dashed;
                }

                annotation.Border.DashPattern = PathVisualAppearance.AttachOutline(outline);
                // The outline's alpha sets Opacity whenever there is an outline, replacing any
                // value from the fill.
                annotation.Opacity = (double)outline.Color.A / 255;
            }

            LoadBitmap(annotation);
        }

        /// <summary>
        /// Paints the page area under the old and new rectangles into an off-screen bitmap, adds
        /// the preview when direct is true, and copies the result to the view in a single
        /// DrawImageUnscaled call.
        /// </summary>
        private void RedrawSquare(PluginSerializer activePage, Point aPoint, bool direct)
        {
            _endPosition = aPoint;

            // calculating new rectangle using last visible state of our square

            int x = _startPosition.X;
            // Normalizes the drag to a rectangle with positive size: a start of (100, 50) and an
            // end of (40, 80) give x 40, y 50, width 60 and height 30.
            int width = _endPosition.X - _startPosition.X;
            if (width < 0)
            {
                x = _endPosition.X;
                width = -width;
            }

            int y = _startPosition.Y;
            int height = _endPosition.Y - _startPosition.Y;
            if (height < 0)
            {
                y = _endPosition.Y;
                height = -height;
            }

            Rectangle bounds = new Rectangle(x, y, width, height);

            // When the new rectangle doesn't fit inside the previous one, the repaint area grows
            // to their union so the old preview's outer parts get covered. A shrinking drag keeps
            // the old area, which already contains the new one.
            if ((_visualBounds.IsEmpty == false) && (_visualBounds.Contains(bounds) == false))
            {
                // last bounds is not empty and it doesn't contains new bounds
                _visualBounds = Rectangle.Union(_visualBounds, bounds);
            }

            int safetyOffset = 0;
            if (_visualAppearance.Outline != null)
            {
                // The margin covers the outline's rounded width plus 5 pixels; an outline 2 wide
                // gives (int)(2 + 0.5 + 5) = 7.
                safetyOffset = (int)(_visualAppearance.Outline.Width + 0.5 + 5);
            }

            using (Bitmap bitmap = new Bitmap(_visualBounds.Width + (2 * safetyOffset), _visualBounds.Height + (2 * safetyOffset), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    // This shift maps the view point (X - offset, Y - offset) to the bitmap's
                    // origin, so DisableEmulator and ToggleStub can draw into the bitmap in view
                    // coordinates.
                    g.TranslateTransform(-_visualBounds.X + safetyOffset, -_visualBounds.Y + safetyOffset);
                    _view.DisableEmulator(g, new Rectangle(_visualBounds.X - safetyOffset, _visualBounds.Y - safetyOffset, _visualBounds.Width + (2 * safetyOffset), _visualBounds.Height + (2 * safetyOffset)), false, null);
                    if (direct == true)
                    {
                        ToggleStub(g);
                    }
                }

                using (Graphics g = _view.CreateGraphics())
                {
                    g.DrawImageUnscaled(bitmap, _visualBounds.X - safetyOffset, _visualBounds.Y - safetyOffset);
                }

            }

            // updating last visible state of our square to new one
            _visualBounds.X = x;
            _visualBounds.Y = y;
            _visualBounds.Width = width;
            _visualBounds.Height = height;
        }

        /********************************************/

        internal override void ToggleStub(Graphics g)
        {
            if (_activated == true)
            {
                int x = _startPosition.X;
                int width = _endPosition.X - _startPosition.X;
                if (width < 0)
                {
                    x = _endPosition.X;
                    width = -width;
                }

                int y = _startPosition.Y;
                int height = _endPosition.Y - _startPosition.Y;
                if (height < 0)
                {
                    y = _endPosition.Y;
                    height = -height;
                }
                Rectangle bounds = new Rectangle(x, y, width, height);

                // Draws the same normalized rectangle that RedrawSquare computes, through the
                // view's SortAspect(0) with this tool's appearance.
                _view.SortAspect(0).EnableProject(g, bounds, _visualAppearance);
            }
        }

        /********************************************/
    }
}
