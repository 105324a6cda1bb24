/*
 * Tracks a left-button drag over a page as a rubber-band rectangle, redraws it off-screen while
 * the mouse moves, and on release reports the rectangle through wrapperMap.ConnectStore. Press
 * points are kept relative to the page's offsets (BuildAspect, UpdateMenu), while the drawn
 * rectangle is kept in client coordinates. A right-click inside the last rectangle reports it
 * through ConnectConfig instead. DPI changes rescale all stored coordinates.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using MivaFen.Content;
using MivaFen.Annotations;
using MivaFen.Graphics;


namespace MivaFen.View.Win
{
    internal class StreamDesigner : ProcessAttribute
    {
        /// <summary>
        /// Drawing helper that CloneReference uses to paint the rectangle outline in the selection
        /// appearance.
        /// </summary>
        ActionResolver _background;
        /// <summary>
        /// True from a left press until the release. While false, moves are ignored and the release
        /// does nothing.
        /// </summary>
        bool _active;
        /// <summary>
        /// Page-relative points: a client point minus the page's BuildAspect and UpdateMenu
        /// offsets. The offsets are added back whenever a client rectangle is built.
        /// </summary>
        Point _mouseDownPoint;
        Point _currentMousePoint;
        /// <summary>
        /// The rectangle last drawn, in client coordinates. It is tested for right-clicks and
        /// returned by ToggleMenuItem.
        /// </summary>
        Rectangle _selectionRectangle;
        PathVisualAppearance _selectionRectangleAppearance;
        /// <summary>
        /// When true, the outline is also painted on release, and CloneReference keeps drawing it
        /// after _active turns false.
        /// </summary>
        bool _cacheCurrentVisual;

        internal StreamDesigner(PdfDocumentView view, PathVisualAppearance selectionRectangleAppearance, bool cacheCurrentVisual)
            : base(view)
        {
            _selectionRectangle = new Rectangle();
            _selectionRectangleAppearance = selectionRectangleAppearance;
            _background = ActionResolver.SplitMenu(view.ResizeHandleStyle, 0, 12);
            _cacheCurrentVisual = cacheCurrentVisual;
        }

        internal override bool RegisterResource(System.Drawing.Point mousePoint, System.Windows.Forms.MouseButtons buttons)
        {
            bool result = false;

            // A non-left button outside the rectangle yields true. Any other case yields true only
            // if the drag never moved: press (10,10) with current (10,10) gives true, current
            // (12,10) gives false.
            if ((buttons != System.Windows.Forms.MouseButtons.Left) &&
                (!_selectionRectangle.Contains(mousePoint)))
            {
                result = true;
            }
            else
            {
                result = (_mouseDownPoint.X == _currentMousePoint.X) && (_mouseDownPoint.Y == _currentMousePoint.Y);
            }

            return result;
        }

        internal override void ViewDockingPane(RegistryCollection segments, System.Drawing.Point mousePoint, System.Windows.Forms.MouseButtons buttons)
        {
            if (_selectionRectangle.Width > 0 && _selectionRectangle.Height > 0)
            {
                // A right-click inside a rectangle with positive size raises ConnectConfig with
                // the page, the client rectangle and the normalized rectangle from FormatPath.
                if (_selectionRectangle.Contains(mousePoint) && buttons == System.Windows.Forms.MouseButtons.Right)
                {
                    PdfVisualRectangle normalizedRect = colorInstance.FormatPath(_selectionRectangle);

                    PdfRectangleSelectEventArgs e = new PdfRectangleSelectEventArgs(colorInstance.TestSolution, _selectionRectangle, normalizedRect);
                    wrapperMap.ConnectConfig(e);
                }
            }
        }

        internal override void ChangeMenu(RegistryCollection segments, System.Drawing.Point mousePoint, System.Windows.Forms.MouseButtons buttons)
        {
            if (buttons == System.Windows.Forms.MouseButtons.Left)
            {
                if (segments != null)
                {
                    _active = true;
                    colorInstance = segments;
                    // Both points start equal, so a press with no move makes a 0x0 rectangle and
                    // RegisterResource reports true.
                    _mouseDownPoint = new Point(mousePoint.X - segments.BuildAspect, mousePoint.Y - segments.UpdateMenu);
                    _currentMousePoint = new Point(mousePoint.X - segments.BuildAspect, mousePoint.Y - segments.UpdateMenu);
                }
            }
        }

        internal override void ClosePartition(RegistryCollection segments, System.Drawing.Point mousePoint, System.Windows.Forms.MouseButtons buttons)
        {
            if (_active)
            {
                mousePoint = UnregisterConfig(mousePoint);
                _currentMousePoint.X = mousePoint.X - colorInstance.BuildAspect;
                _currentMousePoint.Y = mousePoint.Y - colorInstance.UpdateMenu;
                // While dragging, the outline is always painted, whatever _cacheCurrentVisual is.
                UncheckOptions(segments, mousePoint, true);
            }
        }

        internal override void ClearTemplate(RegistryCollection segments, System.Drawing.Point mousePoint, System.Windows.Forms.MouseButtons buttons)
        {
            if (_active == false)
            {
                return;
            }

            // Cleared first, so later CloneReference calls draw the outline only when
            // _cacheCurrentVisual is set.
            _active = false;

            mousePoint = UnregisterConfig(mousePoint);

            _currentMousePoint.X = mousePoint.X - colorInstance.BuildAspect;
            _currentMousePoint.Y = mousePoint.Y - colorInstance.UpdateMenu;

            this.UncheckOptions(colorInstance, mousePoint, _cacheCurrentVisual);

            // Only a rectangle with positive width and height raises ConnectStore; a click without
            // a drag reports nothing.
            if (_selectionRectangle.Width > 0)
            {
                if (_selectionRectangle.Height > 0)
                {
                    PdfVisualRectangle normalizedRect = colorInstance.FormatPath(_selectionRectangle);

                    PdfRectangleSelectEventArgs e = new PdfRectangleSelectEventArgs(colorInstance.TestSolution, _selectionRectangle, normalizedRect);
                    wrapperMap.ConnectStore(e);
                }
            }
        }

        void UncheckOptions(RegistryCollection segments, Point mousePoint, bool paintGraphics)
        {
            // Turns the two points into a client rectangle with non-negative size. With down
            // (50,40), current (20,70) and offsets (10,5), width -30 flips to left 30 and width
            // 30, and top is 45 with height 30, giving (30,45,30,30).
            int left = _mouseDownPoint.X + colorInstance.BuildAspect;
            int width = _currentMousePoint.X - _mouseDownPoint.X;
            if (width < 0)
            {
                left = _currentMousePoint.X + colorInstance.BuildAspect;
                width = -width;
            }
            int top = _mouseDownPoint.Y + colorInstance.UpdateMenu;
            int height = _currentMousePoint.Y - _mouseDownPoint.Y;
            if (height < 0)
            {
                top = _currentMousePoint.Y + colorInstance.UpdateMenu;
                height = -height;
            }

            Rectangle currentClientSelectionRectangle = new Rectangle(left, top, width, height);

            // The redraw area covers both the old and the new rectangle, so the stale outline is
            // painted over when the selection shrinks or moves. If the old rectangle already
            // contains the new one, the old one alone is used.
            if (!_selectionRectangle.IsEmpty)
            {
                if (!_selectionRectangle.Contains(currentClientSelectionRectangle))
                {
                    _selectionRectangle = Rectangle.Union(_selectionRectangle, currentClientSelectionRectangle);
                }
            }
            else
            {
                _selectionRectangle = currentClientSelectionRectangle;
            }

            int borderWithMargin = 0;

            if (_selectionRectangleAppearance.Outline != null)
            {
                // Padding keeps the outline and its antialiasing inside the redrawn area. An
                // outline width of 1 gives (int)6.5 = 6 pixels on every side.
                borderWithMargin = (int)(_selectionRectangleAppearance.Outline.Width + 5.5);
            }

            // The bitmap is at least 1x1 so that a zero-size redraw area still gives a valid
            // image.
            using (Bitmap bmp = new Bitmap(Math.Max(1, _selectionRectangle.Width + 2 * borderWithMargin), Math.Max(1, _selectionRectangle.Height + 2 * borderWithMargin), PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
                {
                    // Shifts client coordinates so that the padded area's top-left corner maps to
                    // the bitmap origin, then lets the page draw that area into the bitmap.
                    g.TranslateTransform(-_selectionRectangle.X + borderWithMargin, -_selectionRectangle.Y + borderWithMargin);
                    colorInstance.CloseForm(g, new Rectangle(_selectionRectangle.X - borderWithMargin, _selectionRectangle.Y - borderWithMargin, _selectionRectangle.Width + 2 * borderWithMargin, _selectionRectangle.Height + 2 * borderWithMargin), false, null);

                    if (paintGraphics)
                    {
                        CloneReference(g);
                    }
                }

                // The finished bitmap is copied to the view in a single draw at the padded area's
                // client position.
                using (System.Drawing.Graphics g = wrapperMap.CreateGraphics())
                {
                    g.DrawImageUnscaled(bmp, _selectionRectangle.X - borderWithMargin, _selectionRectangle.Y - borderWithMargin);
                }
            }

            // Only the current rectangle is stored; the union served just to size the redraw.
            _selectionRectangle = currentClientSelectionRectangle;
        }

        internal override void CloneReference(System.Drawing.Graphics g)
        {
            if (_active || _cacheCurrentVisual)
            {
                // Same normalization as in UncheckOptions, so the painted outline matches the
                // stored selection.
                int left = _mouseDownPoint.X + colorInstance.BuildAspect;
                int width = _currentMousePoint.X - _mouseDownPoint.X;
                if (width < 0)
                {
                    left = _currentMousePoint.X + colorInstance.BuildAspect;
                    width = -width;
                }
                int top = _mouseDownPoint.Y + colorInstance.UpdateMenu;
                int height = _currentMousePoint.Y - _mouseDownPoint.Y;
                if (height < 0)
                {
                    top = _currentMousePoint.Y + colorInstance.UpdateMenu;
                    height = -height;
                }

                _background.TestToolbar(g, new Rectangle(left, top, width, height), _selectionRectangleAppearance);
            }
        }

        internal override void DeployForm(int finalDpi)
        {
            // The old DPI is read before the base call, so the ratio maps coordinates from the DPI
            // they were recorded at.
            int currentDpi = childOutput;
            base.DeployForm(finalDpi);

            double ratio = (((double)finalDpi) / (double)currentDpi);

            // Each value is scaled and rounded half up; going from 96 to 144 DPI, X = 101 becomes
            // (int)(151.5 + 0.5) = 152.
            _mouseDownPoint.X = (int)(ratio * _mouseDownPoint.X + .5);
            _mouseDownPoint.Y = (int)(ratio * _mouseDownPoint.Y + .5);
            _currentMousePoint.X = (int)(ratio * _currentMousePoint.X + .5);
            _currentMousePoint.Y = (int)(ratio * _currentMousePoint.Y + .5);

            _selectionRectangle.X = (int)(ratio * _selectionRectangle.X + .5);
            _selectionRectangle.Y = (int)(ratio * _selectionRectangle.Y + .5);
            _selectionRectangle.Width = (int)(ratio * _selectionRectangle.Width + .5);
            _selectionRectangle.Height = (int)(ratio * _selectionRectangle.Height + .5);
        }

        /// <summary>
        /// Returns the client-coordinate rectangle from the last redraw, as rescaled by any later
        /// DPI change.
        /// </summary>
        internal Rectangle ToggleMenuItem()
        {
            return _selectionRectangle;
        }
    }
}
