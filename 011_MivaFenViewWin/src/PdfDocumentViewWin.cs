/*
 * Mouse tools for a PDF document view. One tool drags a rectangle and creates a form field of the
 * kind chosen by the view's interaction mode, one drags a rectangle into a free-text annotation,
 * one records a freehand stroke as an ink annotation, and one draws a new line annotation or moves
 * an endpoint of an existing one. Each class derives from DockingPaneTree and follows the same
 * cycle. ReplaceWindow, on a left press over a non-null page, stores that page in firstValues and
 * sets isRunning; RebuildToolbox updates the preview on each move; CleanMenuItem, on release,
 * clears isRunning and builds the PDF object from the recorded geometry. UnregisterSelection
 * paints the preview, and the rectangle and line tools call it from GenerateXOR, which repaints
 * the changed region through an off-screen bitmap onto the control from
 * namesHeader.CreateGraphics. Styles come from the view's default appearance objects, captured in
 * each constructor.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MivaFen;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Forms;
using MivaFen.View.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace MivaFen.View.Win
{
    #region ConfigLoader
    /// <summary>
    /// Rectangle tool for form fields. The drag rectangle becomes the first widget's rectangle of a
    /// new field whose type is fixed by the interaction mode read at construction, and AttachTo
    /// then wraps the field and adds it to the page pressed on.
    /// </summary>
    class ConfigLoader : DockingPaneTree
    {
        #region Variables
        /// <summary>
        /// Copied from the view once, in the constructor, and never reassigned here, so this
        /// instance keeps the mode it was built with.
        /// </summary>
        PdfUserInteractionMode UserInteractionMode;
        /// <summary>
        /// True between an accepted left press and the matching release. Move and release calls do
        /// nothing while it is false, and UnregisterSelection draws only while it is true.
        /// </summary>
        bool isRunning;
        /// <summary>
        /// Press position, fixed for the whole drag and in the same coordinates as the pointer
        /// locations passed in.
        /// </summary>
        Point _startPoint;
        /// <summary>
        /// Last pointer position handed to GenerateXOR. Together with _startPoint it spans the drag
        /// rectangle, whichever way the pointer moved.
        /// </summary>
        Point _currentPoint;
        /// <summary>
        /// Between calls to GenerateXOR this holds the last drawn drag rectangle; inside that
        /// method it grows for a moment to the union with the new one. After release it holds the
        /// final rectangle used for the field.
        /// </summary>
        Rectangle _outlineRectangle;
        /// <summary>
        /// Fill and outline used for the preview and, converted to RGB, for the created widget's
        /// colours.
        /// </summary>
        PathVisualAppearance visualAppearance;
        #endregion

        #region Constructors

        internal ConfigLoader(PdfDocumentView PdfDocumentView)
            : base(PdfDocumentView)
        {
            _outlineRectangle = new Rectangle();
            visualAppearance = PdfDocumentView.DefaultFormFieldAppearance;
            UserInteractionMode = PdfDocumentView.UserInteractionMode;
        }

        #endregion

        #region Implementation

        #region Overridden Properties And Methods
        /// <summary>
        /// Returns true while the pointer has not moved since the press (start equals current);
        /// otherwise it is true only for a button other than the left one. For example, a left drag
        /// from (10,10) to (40,30) yields false.
        /// </summary>
        internal override bool ConnectImage(Point location, MouseButtons button)
        {
            return (_startPoint.X != _currentPoint.X || _startPoint.Y != _currentPoint.Y ? button != MouseButtons.Left : true);
        }
        /// <summary>
        /// Starts a drag only for the left button on a non-null page. The page is kept in
        /// firstValues because release builds the field on that page, not on the page passed to the
        /// release call.
        /// </summary>
        internal override void ReplaceWindow(ToolboxAttribute page, Point location, MouseButtons button)
        {
            if (button == MouseButtons.Left)
            {
                if (page != null)
                {
                    isRunning = true;
                    _startPoint = location;
                    _currentPoint = location;
                    firstValues = page;
                }
            }
        }

        /// <summary>
        /// During a drag, the location is replaced by the DeleteDatabase result when the view sets
        /// RestrictAnnotationsToVisiblePageArea, and the region is then repainted with the preview
        /// outline.
        /// </summary>
        internal override void RebuildToolbox(ToolboxAttribute page, Point location, MouseButtons button)
        {
            if (isRunning == true)
            {
                if (namesHeader.RestrictAnnotationsToVisiblePageArea == true)
                {
                    location = DeleteDatabase(location);
                }
                GenerateXOR(page, location, true);
            }
        }
        /// <summary>
        /// Finishes the drag. isRunning is cleared first, then GenerateXOR runs with drawOutline
        /// false, which repaints the region without the preview and leaves _outlineRectangle equal
        /// to the final normalized rectangle tested below.
        /// </summary>
        internal override void CleanMenuItem(ToolboxAttribute page, Point location, MouseButtons button)
        {
            if (isRunning != true)
            {
                return;
            }
            isRunning = false;
            if (namesHeader.RestrictAnnotationsToVisiblePageArea == true)
            {
                location = DeleteDatabase(location);
            }

            GenerateXOR(firstValues, location, false);

            // A click without movement, or a purely horizontal or vertical drag, creates no
            // field.
            if (_outlineRectangle.Width <= 0 || _outlineRectangle.Height <= 0)
            {
                return;
            }

            PdfField field = null;

            // The name joins "Field_" with a twelve-digit timestamp made of two digits each for
            // year, month, day, hour (24-hour clock), minute and second.
            string fieldName = "Field_" + DateTime.Now.ToString("yyMMddHHmmss");
            // Each mode creates one field type. The check box and the radio button also get an
            // export value and a check glyph (a check mark or a circle) on their first widget.
            switch (UserInteractionMode)
            {
                case PdfUserInteractionMode.AddTextBoxField:
                    {
                        field = new PdfTextBoxField(fieldName);
                        break;
                    }
                case PdfUserInteractionMode.AddCheckBoxField:
                    {
                        field = new PdfCheckBoxField(fieldName);
                        (field.Widgets[0] as PdfCheckBoxWidget).ExportValue = "AP_N_YES";
                        (field.Widgets[0] as PdfCheckWidget).CheckStyle = PdfCheckStyle.Check;
                        break;
                    }
                case PdfUserInteractionMode.AddRadioButtonField:
                    {
                        field = new PdfRadioButtonField(fieldName);
                        field.Widgets.Add(new PdfRadioButtonWidget());
                        (field.Widgets[0] as PdfCheckWidget).ExportValue = "AP_N_YES";
                        (field.Widgets[0] as PdfCheckWidget).CheckStyle = PdfCheckStyle.Circle;
                        break;
                    }
                case PdfUserInteractionMode.AddListBoxField:
                    {
                        field = new PdfListBoxField(fieldName);
                        break;
                    }
                case PdfUserInteractionMode.AddComboBoxField:
                    {
                        field = new PdfComboBoxField(fieldName);
                        break;
                    }
                case PdfUserInteractionMode.AddPushButtonField:
                    {
                        field = new PdfPushButtonField(fieldName);
                        break;
                    }
                case PdfUserInteractionMode.AddSignatureField:
                    {
                        field = new PdfSignatureField(fieldName);
                        break;
                    }
            }

            // The widget rectangle comes from firstValues.UpdatePartition applied to the final
            // drag rectangle, so the page pressed on decides the mapping.
            field.Widgets[0].VisualRectangle = firstValues.UpdatePartition(_outlineRectangle);

            // Only the RGB channels of the fill colour are copied and alpha is dropped. For
            // example, ARGB(128,255,0,0) gives the background PdfRgbColor(255,0,0).
            SolidBrush tempFillBrush = visualAppearance.Fill;
            if (tempFillBrush != null)
            {
                field.Widgets[0].BackgroundColor = new PdfRgbColor(tempFillBrush.Color.R, tempFillBrush.Color.G, tempFillBrush.Color.B);
            }

            // With an outline pen, its RGB colour and its width become the widget border. Without
            // a pen the border keeps whatever the created field type set.
            Pen tempOutlinePen = visualAppearance.Outline;
            if (tempOutlinePen != null)
            {
                field.Widgets[0].BorderColor = new PdfRgbColor(tempOutlinePen.Color.R, tempOutlinePen.Color.G, tempOutlinePen.Color.B);
                field.Widgets[0].BorderWidth = tempOutlinePen.Width;
            }

            AttachTo(field);
        }

        /// <summary>
        /// Draws the preview frame for the current drag. Start and current are normalized so that
        /// dragging up or left still gives a positive size: start (50,40) and current (20,60) give
        /// left 20, top 40, width 30 and height 20. The drawing is done by the first annotation
        /// resize adorner, cast to DomainEventArgs, with this tool's appearance.
        /// </summary>
        internal override void UnregisterSelection(System.Drawing.Graphics graphics)
        {
            if (isRunning == true)
            {
                int left = _startPoint.X;
                int width = _currentPoint.X - _startPoint.X;
                if (width < 0)
                {
                    left = _currentPoint.X;
                    width = -width;
                }

                int top = _startPoint.Y;
                int height = _currentPoint.Y - _startPoint.Y;
                if (height < 0)
                {
                    top = _currentPoint.Y;
                    height = -height;
                }

                ((DomainEventArgs)namesHeader.GetAnnotationResizeAdorner(0)).GenerateDeployment(graphics, new Rectangle(left, top, width, height), visualAppearance);
            }
        }

        #endregion

#region Field visual helper methods
        /// <summary>
        /// Wraps the field in a PdfVisualField through FormatReference and adds it to the visual
        /// fields of the page pressed on. CloseMemory on the first visual widget stays false while
        /// the field is set up and becomes true only after a successful add, just before EndUpdate.
        /// When JoinDatabase is set, an args object goes to LoadAssistant, and the add happens only
        /// if its AllowAdd is true afterwards. After the add, DeployPath receives a separate args
        /// object when SearchResource is set.
        /// </summary>
        protected void AttachTo(PdfField field)
        {
            PdfVisualField visualField = PdfVisualField.FormatReference(field);
            visualField.VisualWidgets[0].CloseMemory = false;
            visualField.ReplaceReference = true;

            // Without JoinDatabase nothing can refuse the add, so the field is always added.
            bool allowAdd = true;

            if (namesHeader.JoinDatabase == true)
            {
                // The visual page is assigned only on this path, before LoadAssistant sees the
                // args.
                visualField.VisualWidgets[0].VisualPage = firstValues.DisposePane;

                PdfVisualFieldAddEventArgs e = new PdfVisualFieldAddEventArgs(visualField);
                namesHeader.LoadAssistant(e);

                allowAdd = e.AllowAdd;
            }

            // When the add is refused, CloseMemory stays false and EndUpdate is not called.
            if (allowAdd == true)
            {
                firstValues.DisposePane.VisualFields.Add(visualField);

                if (namesHeader.SearchResource == true)
                {
                    PdfVisualFieldAddEventArgs e = new PdfVisualFieldAddEventArgs(visualField);
                    namesHeader.DeployPath(e);
                }

                visualField.VisualWidgets[0].CloseMemory = true;

                visualField.VisualWidgets[0].EndUpdate();
            }
        }
        #endregion

        #region Outline Drawing
        /// <summary>
        /// Moves the current point to location and repaints the region that covers both the
        /// previous and the new drag rectangle. namesHeader.NavigateDatabase renders that region,
        /// widened by a margin on each side, into a bitmap. The preview is drawn on top when
        /// drawOutline is true, and the bitmap is then drawn onto the control in one call.
        /// </summary>
        private void GenerateXOR(ToolboxAttribute page, Point location, bool drawOutline)
        {
            _currentPoint = location;
            int left = _startPoint.X;
            int width = _currentPoint.X - _startPoint.X;
            if (width < 0)
            {
                left = _currentPoint.X;
                width = -width;
            }
            int top = _startPoint.Y;
            int height = _currentPoint.Y - _startPoint.Y;
            if (height < 0)
            {
                top = _currentPoint.Y;
                height = -height;
            }
            // Same normalization as in UnregisterSelection, so the stored rectangle and the drawn
            // frame always agree.
            Rectangle newOutlineRectangle = new Rectangle(left, top, width, height);

            //calc sum rectangle of old and new
            if (!_outlineRectangle.IsEmpty)
            {
                // A union is needed because a shrinking drag must also repaint where the larger
                // old outline was. For example, old (10,10,50,50) already contains new
                // (10,10,20,20), so the old rectangle stays and is repainted whole, which erases
                // the old frame.
                if (!_outlineRectangle.Contains(newOutlineRectangle))
                {
                    _outlineRectangle = Rectangle.Union(_outlineRectangle, newOutlineRectangle);
                }
            }
            else
            {
                // With nothing drawn yet, the new rectangle alone is repainted.
                _outlineRectangle = newOutlineRectangle;
            }

            // The margin is the outline pen width plus 5.5, truncated: a 2-pixel pen gives 7 and a
            // 1-pixel pen gives 6. With no pen the margin is 0.
            int offset = 0;
            if (visualAppearance.Outline != null)
            {
                offset = (int)(visualAppearance.Outline.Width + 5.5);
            }
            // Bitmap needs positive dimensions, so Math.Max keeps each side at least 1, even for a
            // click without movement and no pen.
            using (Bitmap bmp = new Bitmap(Math.Max(1, _outlineRectangle.Width + 2 * offset), Math.Max(1, _outlineRectangle.Height + 2 * offset), PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
                {
                    // The translation lets drawing calls use control coordinates: the point
                    // (_outlineRectangle.X - offset, _outlineRectangle.Y - offset) lands on the
                    // bitmap's origin.
                    g.TranslateTransform(-_outlineRectangle.X + offset, -_outlineRectangle.Y + offset);
                    // The view first renders its own content for the widened region, which
                    // overwrites the old preview before any new outline is drawn.
                    namesHeader.NavigateDatabase(g, new Rectangle(_outlineRectangle.X - offset, _outlineRectangle.Y - offset, _outlineRectangle.Width + 2 * offset, _outlineRectangle.Height + 2 * offset), false, null);
                    if (drawOutline == true)
                    {
                        UnregisterSelection(g);
                    }
                }

                // A fresh Graphics for the control is created and disposed on each repaint.
                using (System.Drawing.Graphics graph = namesHeader.CreateGraphics())
                {
                    graph.DrawImageUnscaled(bmp, _outlineRectangle.X - offset, _outlineRectangle.Y - offset);
                }
            }

            // Resetting to just the new rectangle makes the next call union with what is on screen
            // now. It also makes CleanMenuItem read the final drag size.
            _outlineRectangle.X = left;
            _outlineRectangle.Y = top;
            _outlineRectangle.Width = width;
            _outlineRectangle.Height = height;

        }

        #endregion
        #endregion
    }
    #endregion
    
    #region ControlFactory
    /// <summary>
    /// Rectangle tool for free-text annotations. It has the same press, move, release and repaint
    /// cycle as ConfigLoader, but on release it builds a PdfFreeTextAnnotation on the page pressed
    /// on and hands it to BatchBuildIcon.
    /// </summary>
    class ControlFactory : DockingPaneTree
    {
        #region Variables
        bool isRunning;
        Point _startPoint;
        Point _currentPoint;
        Rectangle _outlineRectangle;
        PathVisualAppearance visualAppearance;
        #endregion

        #region Constructors

        internal ControlFactory(PdfDocumentView PdfDocumentView)
            : base(PdfDocumentView)
        {
            _outlineRectangle = new Rectangle();
            // Styles come from the view's free-text default appearance, read once here.
            visualAppearance = PdfDocumentView.DefaultFreeTextAnnotationAppearance;
        }

        #endregion

        #region Implementation
        #region Overridden Properties And Methods
        /// <summary>
        /// Same test as in ConfigLoader: true while start and current coincide, otherwise true only
        /// when the button is not the left one.
        /// </summary>
        internal override bool ConnectImage(Point location, MouseButtons button)
        {
            return (_startPoint.X != _currentPoint.X || _startPoint.Y != _currentPoint.Y ? button != MouseButtons.Left : true);
        }

        internal override void ReplaceWindow(ToolboxAttribute page, Point location, MouseButtons button)
        {
            if (button == MouseButtons.Left)
            {
                if (page != null)
                {
                    isRunning = true;
                    _startPoint = location;
                    _currentPoint = location;
                    firstValues = page;
                }
            }
        }

        /// <summary>
        /// During a drag, each move repaints with the preview outline. Calls outside a drag do
        /// nothing.
        /// </summary>
        internal override void RebuildToolbox(ToolboxAttribute page, Point location, MouseButtons button)
        {
            if (isRunning == true)
            {
                if (namesHeader.RestrictAnnotationsToVisiblePageArea == true)
                {
                    location = DeleteDatabase(location);
                }
                GenerateXOR(page, location, true);
            }
        }
        /// <summary>
        /// isRunning is cleared before GenerateXOR runs with drawOutline false, so the preview is
        /// erased. An annotation is created only when the final rectangle has positive width and
        /// height, so a click, or a drag that is purely horizontal or vertical, creates nothing.
        /// </summary>
        internal override void CleanMenuItem(ToolboxAttribute page, Point location, MouseButtons button)
        {
            if (isRunning != true)
            {
                return;
            }
            isRunning = false;
            if (namesHeader.RestrictAnnotationsToVisiblePageArea == true)
            {
                location = DeleteDatabase(location);
            }

            GenerateXOR(firstValues, location, false);

            if (_outlineRectangle.Width > 0 && _outlineRectangle.Height > 0)
            {
                PdfFreeTextAnnotation annotation = new PdfFreeTextAnnotation();

                // The rectangle comes from the final drag rectangle through the UpdatePartition of
                // the page pressed on.
                annotation.VisualRectangle = firstValues.UpdatePartition(_outlineRectangle);

                SolidBrush tempFillBrush = visualAppearance.Fill;
                if (tempFillBrush != null)
                {
                    // The fill's RGB becomes the interior colour. A translucent fill also sets
                    // Opacity: alpha 128 gives 128/255, about 0.502, while an opaque fill leaves
                    // Opacity as it was.
                    annotation.InteriorColor = new PdfRgbColor(tempFillBrush.Color.R, tempFillBrush.Color.G, tempFillBrush.Color.B);

                    if (tempFillBrush.Color.A < 255)
                    {
                        annotation.Opacity = tempFillBrush.Color.A / 255d;
                    }
                }

                // When an outline pen exists, Opacity is overwritten with the pen's alpha, so the
                // value set from the fill survives only without a pen. For example, a fill with
                // alpha 128 and an opaque pen end at 1.0.
                Pen tempOutlinePen = visualAppearance.Outline;
                if (tempOutlinePen != null)
                {
                    annotation.BorderColor = new PdfRgbColor(tempOutlinePen.Color.R, tempOutlinePen.Color.G, tempOutlinePen.Color.B);
                    annotation.BorderWidth = tempOutlinePen.Width;
                    annotation.Opacity = tempOutlinePen.Color.A / 255d;
                }

                BatchBuildIcon(annotation);
            }
        }

        /// <summary>
        /// Same normalized preview frame as in ConfigLoader, drawn through the first resize adorner
        /// with the free-text appearance.
        /// </summary>
        internal override void UnregisterSelection(System.Drawing.Graphics graphics)
        {
            if (isRunning == true)
            {
                int left = _startPoint.X;
                int width = _currentPoint.X - _startPoint.X;
                if (width < 0)
                {
                    left = _currentPoint.X;
                    width = -width;
                }

                int top = _startPoint.Y;
                int height = _currentPoint.Y - _startPoint.Y;
                if (height < 0)
                {
                    top = _currentPoint.Y;
                    height = -height;
                }

                ((DomainEventArgs)namesHeader.GetAnnotationResizeAdorner(0)).GenerateDeployment(graphics, new Rectangle(left, top, width, height), visualAppearance);
            }
        }
        #endregion

        #region Outline Drawing
        /// <summary>
        /// Same bitmap repaint as in ConfigLoader: the union of the old and new drag rectangles,
        /// widened by a margin based on the pen, is rendered by the view, overlaid with the preview
        /// when drawOutline is true, and copied to the control.
        /// </summary>
        private void GenerateXOR(ToolboxAttribute page, Point location, bool drawOutline)
        {
            _currentPoint = location;
            int left = _startPoint.X;
            int width = _currentPoint.X - _startPoint.X;
            if (width < 0)
            {
                left = _currentPoint.X;
                width = -width;
            }
            int top = _startPoint.Y;
            int height = _currentPoint.Y - _startPoint.Y;
            if (height < 0)
            {
                top = _currentPoint.Y;
                height = -height;
            }
            Rectangle newOutlineRectangle = new Rectangle(left, top, width, height);

            //calc sum rectangle of old and new
            if (!_outlineRectangle.IsEmpty)
            {
                // An old rectangle that already encloses the new one is kept as it is, since the
                // union would equal it.
                if (!_outlineRectangle.Contains(newOutlineRectangle))
                {
                    _outlineRectangle = Rectangle.Union(_outlineRectangle, newOutlineRectangle);
                }
            }
            else
            {
                _outlineRectangle = newOutlineRectangle;
            }

            int offset = 0;
            if (visualAppearance.Outline != null)
            {
                offset = (int)(visualAppearance.Outline.Width + 5.5);
            }
            // Each side is at least 1 because Bitmap rejects a zero width or height.
            using (Bitmap bmp = new Bitmap(Math.Max(1, _outlineRectangle.Width + 2 * offset), Math.Max(1, _outlineRectangle.Height + 2 * offset), PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
                {
                    g.TranslateTransform(-_outlineRectangle.X + offset, -_outlineRectangle.Y + offset);
                    namesHeader.NavigateDatabase(g, new Rectangle(_outlineRectangle.X - offset, _outlineRectangle.Y - offset, _outlineRectangle.Width + 2 * offset, _outlineRectangle.Height + 2 * offset), false, null);
                    if (drawOutline == true)
                    {
                        UnregisterSelection(g);
                    }
                }

                using (System.Drawing.Graphics graph = namesHeader.CreateGraphics())
                {
                    graph.DrawImageUnscaled(bmp, _outlineRectangle.X - offset, _outlineRectangle.Y - offset);
                }
            }

            // Shrinks back to the current rectangle, so the release check reads the final drag
            // size and the next repaint starts from what is on screen.
            _outlineRectangle.X = left;
            _outlineRectangle.Y = top;
            _outlineRectangle.Width = width;
            _outlineRectangle.Height = height;
        }

        #endregion

        #endregion
    }
    #endregion

    #region Toolbox
    /// <summary>
    /// Freehand ink tool. Each move during a left drag appends a point and draws the new segment
    /// directly on the control, and release turns the collected points into one stroke of a
    /// PdfInkAnnotation on the page pressed on.
    /// </summary>
    class Toolbox : DockingPaneTree
    {
        #region Variables
        bool isRunning;
        /// <summary>
        /// Points of the current stroke, in order. The list is cleared after each release so that
        /// separate strokes are not joined.
        /// </summary>
        List<Point> _points;
        RectangleF _outlineRectangle;
        PathVisualAppearance visualAppearance;
        /// <summary>
        /// Graphics for the control, created on press and disposed on release. Moves draw straight
        /// onto it without an off-screen bitmap.
        /// </summary>
        System.Drawing.Graphics _adornerLayer;
        #endregion

        #region Constructors

        internal Toolbox(PdfDocumentView PdfDocumentView)
            : base(PdfDocumentView)
        {
            _outlineRectangle = new Rectangle();
            visualAppearance = PdfDocumentView.DefaultInkAnnotationAppearance;
            _points = new List<Point>();
        }
        #endregion

        #region Implementation

        #region Overridden Properties And Methods

        /// <summary>
        /// For the left button the result depends on the point count. Exactly one point gives true,
        /// exactly two identical points give true, and any other count, including zero, gives
        /// false. Other buttons always give true. For example, a press and one move to the same
        /// spot store [(5,5),(5,5)] and give true.
        /// </summary>
        internal override bool ConnectImage(Point location, MouseButtons button)
        {
            if (button == MouseButtons.Left && _points.Count != 1)
            {
                return _points.Count == 2 && _points[0].X == _points[1].X && _points[0].Y == _points[1].Y;
            }

            return true;
        }

        /// <summary>
        /// A new control Graphics is taken on each accepted press, and the press location becomes
        /// the first point of the stroke.
        /// </summary>
        internal override void ReplaceWindow(ToolboxAttribute page, Point location, MouseButtons button)
        {
            if (button == MouseButtons.Left)
            {
                if (page != null)
                {
                    _adornerLayer = namesHeader.CreateGraphics();
                    isRunning = true;
                    firstValues = page;

                    _points.Add(location);
                }
            }
        }

        /// <summary>
        /// Each move draws only the segment from the last stored point to the new one and then
        /// stores the point. Without an outline pen nothing is drawn, but points are still
        /// collected.
        /// </summary>
        internal override void RebuildToolbox(ToolboxAttribute page, Point location, MouseButtons button)
        {
            if (isRunning == true)
            {
                if (namesHeader.RestrictAnnotationsToVisiblePageArea == true)
                {
                    location = DeleteDatabase(location);
                }

                if (visualAppearance.Outline != null)
                {
                    _adornerLayer.DrawLine(visualAppearance.Outline, _points[_points.Count - 1].X, _points[_points.Count - 1].Y, location.X, location.Y);
                }
                _points.Add(location);
            }
        }

        /// <summary>
        /// Ends the stroke. It disposes the Graphics taken on press, converts each stored point
        /// through the SelectTemplate of the page pressed on, styles the annotation from the
        /// outline pen and hands it to BatchBuildIcon.
        /// </summary>
        internal override void CleanMenuItem(ToolboxAttribute page, Point location, MouseButtons button)
        {
            if (isRunning != true)
            {
                return;
            }
            isRunning = false;

            _adornerLayer.Dispose();

            if (namesHeader.RestrictAnnotationsToVisiblePageArea == true)
            {
                location = DeleteDatabase(location);
            }

            PdfInkAnnotation annotation = new PdfInkAnnotation();

            // The ink list is an array of strokes, and only index 0 is filled, with one PdfPoint
            // per stored point. A press followed by three moves gives four points.
            PdfPoint[][] inkList = new PdfPoint[1][];
            inkList[0] = new PdfPoint[_points.Count];
            for (int i = 0; i < _points.Count; i++)
            {
                inkList[0][i] = firstValues.SelectTemplate(_points[i].X, _points[i].Y);
            }
            annotation.Points = inkList;

            Pen tempOutlinePen = visualAppearance.Outline;
            if (tempOutlinePen != null)
            {
                // A pen with a dash style other than Solid marks the ink as Dashed. The dash
                // pattern is taken from the pen through PathVisualAppearance.UnregisterPartition
                // either way.
                annotation.Ink = new PdfAnnotationBorder();
                annotation.Ink.Color = new PdfRgbColor(tempOutlinePen.Color.R, tempOutlinePen.Color.G, tempOutlinePen.Color.B);
                annotation.Ink.Width = tempOutlinePen.Width;
                if (tempOutlinePen.DashStyle != System.Drawing.Drawing2D.DashStyle.Solid)
                {
                    annotation.Ink.Style = PdfAnnotationBorderStyle.Dashed;
                }
                annotation.Ink.DashPattern = PathVisualAppearance.UnregisterPartition(tempOutlinePen);

                // Opacity is the pen alpha scaled to 0..1: alpha 255 gives 1.0 and alpha 64 gives
                // about 0.251. Without a pen, Opacity is not set.
                annotation.Opacity = tempOutlinePen.Color.A / 255d;
            }

            BatchBuildIcon(annotation);

            // Clearing after the annotation is built makes ConnectImage and the next press start
            // from zero points.
            _points.Clear();
        }

        /// <summary>
        /// Redraws the whole stroke as consecutive segments, so n points give n - 1 lines. With
        /// fewer than two points, or without an outline pen, nothing is drawn.
        /// </summary>
        internal override void UnregisterSelection(System.Drawing.Graphics graphics)
        {
            if (isRunning == true)
            {
                if (visualAppearance.Outline != null)
                {
                    for (int i = 0; i < _points.Count - 1; i++)
                    {
                        graphics.DrawLine(visualAppearance.Outline, _points[i].X, _points[i].Y, _points[i + 1].X, _points[i + 1].Y);
                    }
                }
            }
        }

        #endregion

        #endregion


    }
    #endregion

    #region BookmarkStream
    /// <summary>
    /// Line tool with two modes, chosen by the DriveStream passed to the constructor. With null, a
    /// press sets both endpoints to the press location, moves drag the end point, and release
    /// builds a new PdfLineAnnotation. With an edited line, RemoveServer supplies the endpoints,
    /// moves drag _EndPoint, and release writes the points back to that line's annotation. Holding
    /// Shift snaps the line to horizontal, vertical or 45 degrees.
    /// </summary>
    class BookmarkStream : DockingPaneTree
    {
        #region Variables
        bool isRunning;
        RectangleF _outlineRectangle;
        PathVisualAppearance visualAppearance;
        #endregion

        #region Constructors

        /// <summary>
        /// Keeps the edited line in fontDisposed and sets its CleanMenuItem flag to false while the
        /// edit lasts; release in edit mode sets it back to true.
        /// </summary>
        internal BookmarkStream(PdfDocumentView PdfDocumentView, DriveStream editedLine)
            : base(PdfDocumentView)
        {
            _outlineRectangle = new RectangleF();
            visualAppearance = PdfDocumentView.DefaultLineAnnotationAppearance;
            fontDisposed = editedLine;
            if (editedLine != null)
            {
                editedLine.CleanMenuItem = false;
            }
        }
        #endregion

        #region Implementation

        #region Overridden Properties And Methods
        /// <summary>
        /// Records whether the first entry of the RemoveServer array is the start, so release can
        /// restore the original order.
        /// </summary>
        private bool _startPointFirst;
        /// <summary>
        /// _StartPoint stays fixed during a drag, while _EndPoint is the endpoint that follows the
        /// pointer.
        /// </summary>
        private PointF _StartPoint;
        private PointF _EndPoint;
        /// <summary>
        /// For the left button, returns true only while the line has zero length (start equals
        /// end). Other buttons give true.
        /// </summary>
        internal override bool ConnectImage(Point location, MouseButtons button)
        {
            if (button == MouseButtons.Left)
            {
                return _StartPoint.X == _EndPoint.X && _StartPoint.Y == _EndPoint.Y;
            }

            return true;
        }

        /// <summary>
        /// Expects state to be an object[] holding an int flag and a PointF array with at least two
        /// entries. Flag 1 keeps the array order; any other value swaps the entries, so the entry
        /// at index 0 becomes the moving end. For example, flag 0 with [(0,0),(100,50)] gives start
        /// (100,50) and end (0,0), so the drag moves the point at (0,0).
        /// </summary>
        internal override void RemoveServer(object state)
        {
            object[] objs = (object[])state;
            _startPointFirst = (int)objs[0] == 1;
            PointF[] tempArray = (PointF[])objs[1];
            if (_startPointFirst == true)
            {
                _StartPoint = tempArray[0];
                _EndPoint = tempArray[1];
            }
            else
            {
                _StartPoint = tempArray[1];
                _EndPoint = tempArray[0];
            }
        }

        /// <summary>
        /// In edit mode the endpoints set by RemoveServer are kept. Only a new line starts both
        /// points at the press location.
        /// </summary>
        internal override void ReplaceWindow(ToolboxAttribute page, Point location, MouseButtons button)
        {
            if (button == MouseButtons.Left)
            {
                if (page != null)
                {
                    isRunning = true;
                    firstValues = page;
                    if (fontDisposed == null)
                    {
                        _StartPoint = location;
                        _EndPoint = location;
                    }
                }
            }
        }

        internal override void RebuildToolbox(ToolboxAttribute page, Point location, MouseButtons button)
        {
            if (isRunning == true)
            {
                if (namesHeader.RestrictAnnotationsToVisiblePageArea == true)
                {
                    location = DeleteDatabase(location);
                }
                GenerateXOR(page, location, true);
            }
        }
        /// <summary>
        /// The final GenerateXOR with drawOutline false erases the preview and applies the last
        /// snapping. After that, either a new annotation is built from both points mapped by
        /// SelectTemplate of the page pressed on, or the edited line gets its points back in their
        /// original order, HideMethod set and ConnectVector called with the view's zoom and DPI.
        /// </summary>
        internal override void CleanMenuItem(ToolboxAttribute page, Point location, MouseButtons button)
        {
            if (isRunning != true)
            {
                return;
            }
            isRunning = false;

            if (namesHeader.RestrictAnnotationsToVisiblePageArea == true)
            {
                location = DeleteDatabase(location);
            }

            GenerateXOR(firstValues, location, false);

            if (fontDisposed == null)
            {
                PdfLineAnnotation annotation = new PdfLineAnnotation();

                annotation.SetPoints(firstValues.SelectTemplate(_StartPoint.X, _StartPoint.Y), firstValues.SelectTemplate(_EndPoint.X, _EndPoint.Y));

                // The fill sets the interior colour from RGB only. A translucent fill also sets
                // Opacity from its alpha.
                SolidBrush tempFillBrush = visualAppearance.Fill;
                if (tempFillBrush != null)
                {
                    annotation.InteriorColor = new PdfRgbColor(tempFillBrush.Color.R, tempFillBrush.Color.G, tempFillBrush.Color.B);

                    if (tempFillBrush.Color.A < 255)
                    {
                        annotation.Opacity = tempFillBrush.Color.A / 255d;
                    }
                }

                Pen tempOutlinePen = visualAppearance.Outline;
                if (tempOutlinePen != null)
                {
                    annotation.Line = new PdfAnnotationBorder();
                    annotation.Line.Color = new PdfRgbColor(tempOutlinePen.Color.R, tempOutlinePen.Color.G, tempOutlinePen.Color.B);
                    annotation.Line.Width = tempOutlinePen.Width;
                    if (tempOutlinePen.DashStyle != System.Drawing.Drawing2D.DashStyle.Solid)
                    {
                        annotation.Line.Style = PdfAnnotationBorderStyle.Dashed;
                    }
                    annotation.Line.DashPattern = PathVisualAppearance.UnregisterPartition(tempOutlinePen);

                    // A pen overwrites any Opacity set from the fill with the pen's alpha, as in
                    // the free-text tool.
                    annotation.Opacity = tempOutlinePen.Color.A / 255d;
                }

                BatchBuildIcon(annotation);
            }
            else
            {
                // Restores the flag that the constructor cleared before the edited annotation is
                // updated.
                fontDisposed.CleanMenuItem = true;
                PdfPoint start;
                PdfPoint end;
                // Undoes the swap made by RemoveServer, so the annotation's start and end keep
                // their roles.
                if (_startPointFirst == true)
                {
                    start = firstValues.SelectTemplate(_StartPoint.X, _StartPoint.Y);
                    end = firstValues.SelectTemplate(_EndPoint.X, _EndPoint.Y);
                }
                else
                {
                    start = firstValues.SelectTemplate(_EndPoint.X, _EndPoint.Y);
                    end = firstValues.SelectTemplate(_StartPoint.X, _StartPoint.Y);
                }

                (fontDisposed.AddCommand.Annotation as PdfLineAnnotation).SetPoints(start, end);

                fontDisposed.AddCommand.HideMethod = true;

                fontDisposed.ConnectVector(namesHeader.Zoom, namesHeader.ActiveDpi);
            }

            _StartPoint = PointF.Empty;
        }

        /// <summary>
        /// Draws the preview line with the outline pen. In edit mode it also marks both endpoints
        /// with InsertDisk from the first resize adorner, at coordinates rounded by adding 0.5
        /// before the int cast (12.6 becomes 13).
        /// </summary>
        internal override void UnregisterSelection(System.Drawing.Graphics graphics)
        {
            if (isRunning == true)
            {
                if (visualAppearance.Outline != null)
                {
                    graphics.DrawLine(visualAppearance.Outline, _StartPoint.X, _StartPoint.Y, _EndPoint.X, _EndPoint.Y);
                }

                if (fontDisposed != null)
                {
                    DomainEventArgs adorner = (DomainEventArgs)namesHeader.GetAnnotationResizeAdorner(0);
                    // The brush from DisposeMethod is attached to the selection appearance only
                    // for the two InsertDisk calls and detached before the using block disposes
                    // it, so the appearance does not keep the disposed brush.
                    using (SolidBrush tempBrush = adorner.DisposeMethod(namesHeader.AnnotationSelectionRectangleAppearance))
                    {
                        namesHeader.AnnotationSelectionRectangleAppearance.FormatReference = tempBrush;
                        adorner.InsertDisk(graphics, (int)(_StartPoint.X + 0.5), (int)(_StartPoint.Y + 0.5), namesHeader.AnnotationSelectionRectangleAppearance);
                        adorner.InsertDisk(graphics, (int)(_EndPoint.X + 0.5), (int)(_EndPoint.Y + 0.5), namesHeader.AnnotationSelectionRectangleAppearance);
                        namesHeader.AnnotationSelectionRectangleAppearance.FormatReference = null;
                    }
                }
            }
        }

        #endregion
        #region Outline Drawing
        /// <summary>
        /// Float version of the rectangle repaint. It sets _EndPoint from location, applies Shift
        /// snapping, then repaints the union of the old and new line bounds through an anti-aliased
        /// bitmap.
        /// </summary>
        private void GenerateXOR(ToolboxAttribute page, Point location, bool drawOutline)
        {
            _EndPoint = location;
            if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
            {
                int signX = Math.Sign(_EndPoint.X - _StartPoint.X);
                int signY = Math.Sign(_EndPoint.Y - _StartPoint.Y);
                float width = Math.Abs(_EndPoint.X - _StartPoint.X);
                float height = Math.Abs(_EndPoint.Y - _StartPoint.Y);
                // When either delta is zero the line is already horizontal or vertical, and no
                // snapping is done.
                if (width != 0 && height != 0)
                {
                    // The thresholds are tan(22.5°), about 0.414, and tan(67.5°), about 2.414,
                    // applied to width/height. From (0,0): end (10,30) has ratio 0.33 and becomes
                    // (0,30); end (30,10) has ratio 3 and becomes (30,0); end (20,-15) has ratio
                    // 1.33 and becomes the diagonal (20,-20).
                    if (width / height < Math.Tan(Math.PI / 8))
                    {
                        _EndPoint.X = _StartPoint.X;
                    }
                    else if (width / height > Math.Tan(3 * Math.PI / 8))
                    {
                        _EndPoint.Y = _StartPoint.Y;
                    }
                    else
                    {
                        float newLen = Math.Max(width, height);
                        _EndPoint.X = _StartPoint.X + signX * newLen;
                        _EndPoint.Y = _StartPoint.Y + signY * newLen;
                    }

                    // Snapping changes the end point after the caller has already passed location
                    // through DeleteDatabase, so the snapped point goes through it again.
                    if (namesHeader.RestrictAnnotationsToVisiblePageArea == true)
                    {
                        _EndPoint = DeleteDatabase(_EndPoint);
                    }
                }
            }

            float xLeft = _StartPoint.X;
            float width1 = _EndPoint.X - _StartPoint.X;
            if (width1 < 0)
            {
                xLeft = _EndPoint.X;
                width1 = -width1;
            }
            float yTop = _StartPoint.Y;
            float height1 = _EndPoint.Y - _StartPoint.Y;
            if (height1 < 0)
            {
                yTop = _EndPoint.Y;
                height1 = -height1;
            }
            RectangleF newOutlineRectangle = new RectangleF(xLeft, yTop, width1, height1);

            //calc sum rectangle of old and new
            if (_outlineRectangle != RectangleF.Empty)
            {
                if (!_outlineRectangle.Contains(newOutlineRectangle))
                {
                    _outlineRectangle = RectangleF.Union(_outlineRectangle, newOutlineRectangle);
                }
            }
            else
            {
                _outlineRectangle = newOutlineRectangle;
            }

            int offset = 0;
            if (visualAppearance.Outline != null)
            {
                offset = (int)(visualAppearance.Outline.Width + 5.5);
            }
            // Sizes and the origin are rounded by adding 0.5 and casting. The same rounded origin
            // is used for the translation, the rendered region and the final draw, so all three
            // line up. For example, X 10.3 with offset 7 gives origin (int)3.8 = 3.
            int width2 = Math.Max(1, (int)(_outlineRectangle.Width + 2 * offset + 0.5));
            int height2 = Math.Max(1, (int)(_outlineRectangle.Height + 2 * offset + 0.5));
            using (Bitmap bmp = new Bitmap(width2, height2, PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
                {
                    // Anti-aliasing applies to the preview line drawn into the bitmap.
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    g.TranslateTransform(-(int)(_outlineRectangle.X - offset + 0.5), -(int)(_outlineRectangle.Y - offset + 0.5));
                    namesHeader.NavigateDatabase(g, new Rectangle((int)(_outlineRectangle.X - offset + 0.5), (int)(_outlineRectangle.Y - offset + 0.5), width2, height2), false, null);
                    if (drawOutline == true)
                    {
                        UnregisterSelection(g);
                    }
                }

                using (System.Drawing.Graphics graph = namesHeader.CreateGraphics())
                {
                    graph.DrawImageUnscaled(bmp, (int)(_outlineRectangle.X - offset + 0.5), (int)(_outlineRectangle.Y - offset + 0.5));
                }
            }

            // Keeps only the current line bounds, so the next repaint unions with what is on
            // screen now.
            _outlineRectangle.X = xLeft;
            _outlineRectangle.Y = yTop;
            _outlineRectangle.Width = width1;
            _outlineRectangle.Height = height1;
        }

        #endregion
        #endregion
    }
    #endregion
}
