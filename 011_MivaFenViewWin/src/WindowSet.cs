/*
 * Lets the user drag across a PDF page view to select text, draws the selection, copies it with
 * Ctrl+C and can turn it into a text markup annotation. A left press records the start point,
 * clears old paths and loads the page's text fragments. Each move hit-tests both ends to fragment
 * and glyph indices, rebuilds the selection paths and repaints. The release either clears the
 * selection or builds the selected fragments and text, then adds an annotation or raises a
 * selection event. The index pairs, the path list and the last painted rectangle are shared across
 * these calls, so a press must come before moves and the release.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Text;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.View.Win;
using MivaFen.Content;
using MivaFen.Actions;
using MivaFen.Annotations;

namespace MivaFen.View.Win
{
    internal class WindowSet
       : FunctionTable
    {
        #region members

        /// <summary>
        /// Set by a left press and cleared on release; moves and releases do nothing unless it is
        /// set.
        /// </summary>
        private bool mouseDown;
        /// <summary>
        /// Start and end of the drag in control coordinates; when they are equal, the press and
        /// release form a click with no drag.
        /// </summary>
        private Point startPoint;
        private Point endPoint;
        /// <summary>
        /// Area painted on the previous repaint; it is merged with the new area so pixels left by a
        /// shrinking selection get redrawn.
        /// </summary>
        private Rectangle prevRect;
        private PathVisualAppearance selectAppearance;
        /// <summary>
        /// Text fragments of the page under the press; null until the first press, and moves are
        /// ignored while it is null.
        /// </summary>
        private PdfTextFragmentCollection fragments;
        private PdfTextMarkupAnnotationType markupType;
        /// <summary>
        /// Selection ends as fragment and glyph indices, with -1 for none; once ordered, the point
        /// given by index 1 never comes after the one given by index 2.
        /// </summary>
        private int fragmentIndex1;
        private int glyphIndex1;
        private int fragmentIndex2;
        private int glyphIndex2;
        /// <summary>
        /// Selection shapes in view coordinates without the page offsets; this class owns them and
        /// RemoveMarked disposes them.
        /// </summary>
        private List<GraphicsPath> paths;
        /// <summary>
        /// Text copied by Ctrl+C; it is reset on each press.
        /// </summary>
        private string selectedText;
        /// <summary>
        /// Fraction of the transformed font size; for size 10, a vertical shift of more than 3
        /// between fragments starts a new line.
        /// </summary>
        private const double newLineDistance = 0.3;
        #endregion //members

        #region constructors

        /// <summary>
        /// A markup type of None gives a plain selection; any other type makes the release create
        /// that kind of annotation.
        /// </summary>
        internal WindowSet(PdfDocumentView instance, PathVisualAppearance selectAppearance, PdfTextMarkupAnnotationType markupType)
            : base(instance)
        {
            this.prevRect = Rectangle.Empty;
            this.paths = new List<GraphicsPath>();
            this.selectAppearance = selectAppearance;
            this.markupType = markupType;
            this.selectedText = "";
        }
        #endregion //constructors

        #region methods

        /// <summary>
        /// Paths are stored without the page offsets, so the offsets are taken off the point before
        /// testing. Only each path's bounding rectangle is tested, not its exact shape.
        /// </summary>
        private bool IsSelected(Point point)
        {
            bool isSelected = false;

            if (this.pathPosition == null)
                return isSelected;

            Point p = new Point(point.X - this.pathPosition.OpenView, point.Y - this.pathPosition.CopyForm);

            for (int i = 0; i < this.paths.Count; i++)
            {
                    RectangleF bounds = this.paths[i].GetBounds();
                    if (bounds.Contains(p))
                    {
                        isSelected = true;
                        break;
                    }
                
            }

            return isSelected;
        }


        /// <summary>
        /// Ctrl+C copies the current selection; the empty check matters because Clipboard.SetText
        /// throws on an empty string. The method returns true for any key.
        /// </summary>
        internal override bool ViewAssistant(KeyEventArgs e)
        {
            if (e.Control)
            {
                if (e.KeyCode == Keys.C)
                {
                    if (!string.IsNullOrEmpty(this.selectedText))
                    {
                        Clipboard.SetText(this.selectedText);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// For a button other than the left one, returns true when the point lies outside the
        /// selection. In all other cases it returns whether the drag start and end are the same
        /// point.
        /// </summary>
        internal override bool CloneOutline(Point location, MouseButtons button)
        {
            bool overSelected = false;
            if (button != MouseButtons.Left)
            {
                if (!IsSelected(location))
                {
                    overSelected = true;
                    return overSelected;
                }
            }
            overSelected = (this.startPoint.X == this.endPoint.X) && (this.startPoint.Y == this.endPoint.Y);
            return overSelected;
        }

        /// <summary>
        /// A right click on the selection rebuilds the fragments and text from the current indices
        /// and passes them, with the page, to SelectActivity.
        /// </summary>
        internal override void ToggleResource(PathTable pageCtl, Point location, MouseButtons button)
        {
            if (IsSelected(location) && button == MouseButtons.Right)
            {
                PdfTextFragmentCollection selectedFragments = GetSelectedFragments();
                string text = GetSelectedText(selectedFragments);
                PdfTextSelectEventArgs pdfTextMarkupEventArgs = new PdfTextSelectEventArgs(this.pathPosition.SaveClient, selectedFragments, text);

                this.syncObjectInstance.SelectActivity(pdfTextMarkupEventArgs);
            }
        }

        /// <summary>
        /// A left press on a page starts a new selection. All four indices go to -1, the text and
        /// paths are cleared, and this page becomes pathPosition. Other buttons and a null page
        /// leave the state as it was.
        /// </summary>
        internal override void Delete(PathTable pageCtl, Point location, MouseButtons button)
        {
            if (pageCtl == null)
            {
                return;
            }

            if (button != MouseButtons.Left)
            {
                return;
            }

            this.mouseDown = true;
            this.startPoint = location;
            this.endPoint = location;
            this.pathPosition = pageCtl;

            this.glyphIndex1 = -1;
            this.fragmentIndex1 = -1;
            this.glyphIndex2 = -1;
            this.fragmentIndex2 = -1;
            this.selectedText = "";

            // Old paths belong to the previous selection and may belong to another page, so they
            // are disposed before the new drag starts.
            RemoveMarked();

            // The page's text fragments come from the document for this page and are kept for
            // hit-testing during the whole drag.
            LineSerializer painter = this.syncObjectInstance.Document.ConnectStore(this.syncObjectInstance.UISyncContext, pageCtl.SaveClient.Page);
            fragments = painter.DeploySelection;
        }


        /// <summary>
        /// Finishes a drag that a left press began. A plain click clears the selection. A real drag
        /// is hit-tested once more at the final point and then becomes either an annotation or a
        /// selection event.
        /// </summary>
        internal override void UnregisterClient(PathTable pageCtl, Point location, MouseButtons button)
        {
            if (!this.mouseDown)
                return;

            this.mouseDown = false;

            if (this.startPoint.Equals(this.endPoint))
            {
                this.glyphIndex1 = -1;
                this.fragmentIndex1 = -1;
                this.glyphIndex2 = -1;
                this.fragmentIndex2 = -1;

                RemoveMarked();
            }
            else
            {
                // The release point goes through CopyActivity, as the move point does, before it
                // is hit-tested.
                location = CopyActivity(location);
                this.endPoint = location;

                GetSelectedArea(this.startPoint, this.endPoint);

                PdfTextFragmentCollection selectedFragments = GetSelectedFragments();
                this.selectedText = GetSelectedText(selectedFragments);

                // In markup mode the annotation gets one quad per selected span from GetPoints.
                // Its colour comes from the fill brush for a highlight and from the outline pen
                // for the line styles.
                if (this.markupType != PdfTextMarkupAnnotationType.None)
                {
                    PdfTextMarkupAnnotation annotation = new PdfTextMarkupAnnotation();
                    annotation.TextMarkupType = this.markupType;
                    annotation.VisualQuadPoints = GetPoints();

                    switch (this.markupType)
                    {
                        case PdfTextMarkupAnnotationType.Highlight:
                            {
                                SolidBrush fill = this.selectAppearance.Fill;
                                if (fill != null)
                                {
                                    annotation.TextMarkupColor = new PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);
                                }
                                break;
                            }
                        case PdfTextMarkupAnnotationType.Underline:
                        case PdfTextMarkupAnnotationType.Squiggly:
                        case PdfTextMarkupAnnotationType.StrikeOut:
                            {
                                Pen outline = this.selectAppearance.Outline;
                                if (outline != null)
                                {
                                    annotation.TextMarkupColor = new PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);
                                }
                                break;
                            }
                    }

                    // The collection is empty when no valid selection was ever hit-tested, so no
                    // empty annotation is added.
                    if (selectedFragments.Count > 0)
                    {
                        AllocateNode(annotation);
                    }
                }
                else
                {
                    // Plain selection mode reports the page, the fragments and the joined text
                    // through ExtractPlugin.
                    PdfTextSelectEventArgs pdfTextSelectEventArgs = new PdfTextSelectEventArgs(this.pathPosition.SaveClient, selectedFragments, this.selectedText);
                    this.syncObjectInstance.ExtractPlugin(pdfTextSelectEventArgs);
                }
            }

            // Rebuilds the paths. In markup mode the selection is not drawn on release, so only
            // the page render is repainted over the old area.
            Rectangle paintRect = GetPaintRectangle();

            Repaint(pageCtl, paintRect, this.markupType == PdfTextMarkupAnnotationType.None);
        }

        /// <summary>
        /// During a drag, moves the end to the current point, updates the selection and repaints
        /// it. It does nothing before a press or while no fragments are loaded.
        /// </summary>
        internal override void RemoveSymbol(PathTable pageCtl, Point location, MouseButtons buttons)
        {
            if (mouseDown == false)
                return;

            if (this.fragments == null)
                return;

            location = CopyActivity(location);
            this.endPoint = location;

            GetSelectedArea(this.startPoint, this.endPoint);

            Rectangle paintRect = GetPaintRectangle();

            Repaint(pageCtl, paintRect, true);
        }

        /// <summary>
        /// Repaints the union of the old and new selection areas, so regions the selection has left
        /// get redrawn. The page area is rendered into an offscreen bitmap, the selection is drawn
        /// on top when asked, and the result reaches the control in one unscaled draw.
        /// </summary>
        private void Repaint(PathTable pageCtl, Rectangle paintRect, bool drawSelection)
        {
            if (!this.prevRect.IsEmpty)
            {
                if (!this.prevRect.Contains(paintRect))
                {
                    this.prevRect = Rectangle.Union(this.prevRect, paintRect);
                }
            }
            else
            {
                this.prevRect = paintRect;
            }

            // An area with zero width or height is skipped. prevRect then keeps the union, so the
            // next repaint still covers it.
            if (this.prevRect.Width == 0 || this.prevRect.Height == 0)
                return;

            // The margin covers the outline pen plus slack; a pen width of 1 gives (int)6.5 = 6
            // pixels on each side.
            int margin = 0;
            if (this.selectAppearance.Outline != null)
            {
                margin = (int)(this.selectAppearance.Outline.Width + 5.5);
            }

            using (Bitmap bitmap = new Bitmap(this.prevRect.Width + 2 * margin, this.prevRect.Height + 2 * margin, PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics bitmapGraphics = System.Drawing.Graphics.FromImage(bitmap))
                {
                    // Shifts drawing so the area's top-left corner minus the margin lands at the
                    // bitmap origin.
                    bitmapGraphics.TranslateTransform(-this.prevRect.X + margin, -this.prevRect.Y + margin);
                    this.pathPosition.QuoteAspect(bitmapGraphics, new Rectangle(this.prevRect.X - margin, this.prevRect.Y - margin, this.prevRect.Width + 2 * margin, this.prevRect.Height + 2 * margin), false, null);
                    if (drawSelection)
                    {
                        ReplaceDockingPane(bitmapGraphics);
                    }
                }

                using (System.Drawing.Graphics controlGraphics = this.syncObjectInstance.CreateGraphics())
                {
                    controlGraphics.DrawImageUnscaled(bitmap, this.prevRect.X - margin, this.prevRect.Y - margin);
                }
            }

            // Keeps only the current area, so the next repaint erases exactly what was drawn this
            // time.
            this.prevRect = paintRect;
        }

        /// <summary>
        /// Merges all selection paths into one with winding fill, so overlapping quads are filled
        /// once. It moves them by the page offsets, then fills and outlines with whichever of the
        /// brush and pen are set.
        /// </summary>
        internal override void ReplaceDockingPane(System.Drawing.Graphics graphics)
        {
            if (this.pathPosition == null)
                return;

            using (Matrix matrix = new Matrix(1.0f, 0.0f, 0.0f, 1.0f, this.pathPosition.OpenView, this.pathPosition.CopyForm))
            {
                using (GraphicsPath gp = new GraphicsPath())
                {
                    gp.FillMode = FillMode.Winding;
                    for (int i = 0; i < this.paths.Count; i++)
                    {
                        gp.AddPath(this.paths[i], false);
                    }
                    gp.Transform(matrix);
                    if (this.selectAppearance.Fill != null)
                    {
                        graphics.FillPath(this.selectAppearance.Fill, gp);
                    }
                    if (this.selectAppearance.Outline != null)
                    {
                        graphics.DrawPath(this.selectAppearance.Outline, gp);
                    }
                }
            }
        }

        /// <summary>
        /// After the base scroll handling, the paths are rebuilt for the current view; the returned
        /// rectangle is not used.
        /// </summary>
        internal override void EditDirectory(int scrollOffset)
        {
            base.EditDirectory(scrollOffset);

            if (this.pathPosition == null)
                return;

            GetPaintRectangle();
        }


        /// <summary>
        /// Turns two control points into ordered fragment and glyph indices. For example, a
        /// backward drag from fragment 5 glyph 2 to fragment 3 glyph 7 stores (3,7) as the first
        /// pair and (5,2) as the second.
        /// </summary>
        private void GetSelectedArea(Point start, Point end)
        {
            int index1;
            int index2;
            int startFragIndex = GetFragmentIndex(this.pathPosition, this.fragments, start, out index1);
            int endFragIndex = GetFragmentIndex(this.pathPosition, this.fragments, end, out index2);

            // When either end lies outside every glyph, the last valid selection is kept. A
            // drag across empty page space therefore does not clear it.
            if (startFragIndex != -1 && endFragIndex != -1 && index1 != -1 && index2 != -1)
            {
                this.fragmentIndex1 = startFragIndex;
                this.fragmentIndex2 = endFragIndex;
                this.glyphIndex1 = index1;
                this.glyphIndex2 = index2;

                if (this.fragmentIndex1 > this.fragmentIndex2)
                {
                    // Swap fragments for drawing.
                    int indexTemp = this.fragmentIndex1;
                    this.fragmentIndex1 = this.fragmentIndex2;
                    this.fragmentIndex2 = indexTemp;

                    indexTemp = this.glyphIndex1;
                    this.glyphIndex1 = this.glyphIndex2;
                    this.glyphIndex2 = indexTemp;
                }
                else if (this.fragmentIndex1 == this.fragmentIndex2)
                {
                    if (this.glyphIndex1 > this.glyphIndex2)
                    {
                        int glyphIndexTemp = this.glyphIndex1;
                        this.glyphIndex1 = this.glyphIndex2;
                        this.glyphIndex2 = glyphIndexTemp;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the selection paths from the ordered indices and returns their area in control
        /// coordinates. One fragment gives one quad from glyph 1 to glyph 2. Several fragments give
        /// the first fragment from glyph 1 to its last glyph, each middle fragment whole, and the
        /// last fragment from its first glyph to glyph 2.
        /// </summary>
        private Rectangle GetPaintRectangle()
        {
            // With no valid selection the paths are left untouched, and an empty rectangle placed
            // at the page offsets is returned.
            RectangleF rect = Rectangle.Empty;

            if (this.fragmentIndex1 != -1 && this.glyphIndex1 != -1)
            {
                if (this.fragmentIndex2 != -1 && this.glyphIndex2 != -1)
                {
                    RemoveMarked();

                    using (Matrix matrix = new Matrix())
                    {
                        if (this.fragmentIndex1 == this.fragmentIndex2)
                        {
                            // Corners 0 and 3 come from the start glyph and corners 1 and 2 from
                            // the end glyph. They are passed as GetFragmentPath's bottom-left,
                            // bottom-right, top-right and top-left.
                            GraphicsPath path = GetFragmentPath(this.fragments[this.fragmentIndex1].Glyphs[this.glyphIndex1].TypographicGlyphCorners[0], this.fragments[this.fragmentIndex1].Glyphs[this.glyphIndex2].TypographicGlyphCorners[1], this.fragments[this.fragmentIndex1].Glyphs[this.glyphIndex2].TypographicGlyphCorners[2], this.fragments[this.fragmentIndex1].Glyphs[this.glyphIndex1].TypographicGlyphCorners[3]);
                            this.paths.Add(path);
                            // The bounds include the outline pen width, so the repaint also covers
                            // the stroke.
                            rect = path.GetBounds(matrix, this.selectAppearance.Outline);
                        }
                        else
                        {
                            GraphicsPath path = GetFragmentPath(this.fragments[this.fragmentIndex1].Glyphs[this.glyphIndex1].TypographicGlyphCorners[0], this.fragments[this.fragmentIndex1].Glyphs[this.fragments[this.fragmentIndex1].Glyphs.Count - 1].TypographicGlyphCorners[1], this.fragments[this.fragmentIndex1].Glyphs[this.fragments[this.fragmentIndex1].Glyphs.Count - 1].TypographicGlyphCorners[2], this.fragments[this.fragmentIndex1].Glyphs[this.glyphIndex1].TypographicGlyphCorners[3]);
                            this.paths.Add(path);
                            rect = path.GetBounds(matrix, this.selectAppearance.Outline);
                            for (int i = this.fragmentIndex1 + 1; i < this.fragmentIndex2; i++)
                            {
                                GraphicsPath path2 = GetFragmentPath(this.fragments[i].TypographicFragmentCorners[0], this.fragments[i].TypographicFragmentCorners[1], this.fragments[i].TypographicFragmentCorners[2], this.fragments[i].TypographicFragmentCorners[3]);
                                this.paths.Add(path2);
                                rect = RectangleF.Union(rect, path2.GetBounds(matrix, this.selectAppearance.Outline));
                            }
                            GraphicsPath path3 = GetFragmentPath(this.fragments[this.fragmentIndex2].Glyphs[0].TypographicGlyphCorners[0], this.fragments[this.fragmentIndex2].Glyphs[this.glyphIndex2].TypographicGlyphCorners[1], this.fragments[this.fragmentIndex2].Glyphs[this.glyphIndex2].TypographicGlyphCorners[2], this.fragments[this.fragmentIndex2].Glyphs[0].TypographicGlyphCorners[3]);
                            this.paths.Add(path3);
                            rect = RectangleF.Union(rect, path3.GetBounds(matrix, this.selectAppearance.Outline));
                        }
                    }
                }
            }

            // The area is moved back by the page offsets. The position is truncated, and the size
            // is rounded; a width of 10.6 becomes 11.
            return new Rectangle((int)(rect.Left + this.pathPosition.OpenView), (int)(rect.Top + this.pathPosition.CopyForm), (int)(rect.Width + 0.5), (int)(rect.Height + 0.5));
        }

        /// <summary>
        /// Builds the selected text as fragments. For a single fragment with glyphs 2 to 5 it
        /// extracts 5 - 2 + 1 = 4 glyphs. The first of several fragments keeps Count - glyphIndex1
        /// glyphs, middle fragments are added whole, and the last keeps glyphIndex2 + 1. Any -1
        /// index gives an empty collection.
        /// </summary>
        private PdfTextFragmentCollection GetSelectedFragments()
        {
            List<PdfTextFragment> selectedFragments = new List<PdfTextFragment>();

            if (this.fragmentIndex1 != -1)
            {
                if (this.glyphIndex1 != -1 && this.fragmentIndex2 != -1 && this.glyphIndex2 != -1)
                {
                    if (this.fragmentIndex1 == this.fragmentIndex2)
                    {
                        selectedFragments.Add(this.fragments[this.fragmentIndex1].ExtractTextFragment(this.glyphIndex1, this.glyphIndex2 - this.glyphIndex1 + 1));
                    }
                    else
                    {
                        selectedFragments.Add(this.fragments[this.fragmentIndex1].ExtractTextFragment(this.glyphIndex1, this.fragments[this.fragmentIndex1].Glyphs.Count - this.glyphIndex1));

                        for (int i = this.fragmentIndex1 + 1; i < this.fragmentIndex2; i++)
                        {
                            selectedFragments.Add(this.fragments[i]);
                        }

                        selectedFragments.Add(this.fragments[this.fragmentIndex2].ExtractTextFragment(0, this.glyphIndex2 + 1));
                    }
                }
            }

            return new PdfTextFragmentCollection(selectedFragments);

        }

        /// <summary>
        /// Joins fragment texts in order. A newline goes in when both the corner 0 and corner 3 Y
        /// values move by more than 0.3 of the font size; at size 12 a shift of 4 exceeds 3.6.
        /// Otherwise a horizontal gap wider than a space adds one space unless the fragment already
        /// starts with one. An empty collection gives "".
        /// </summary>
        private string GetSelectedText(PdfTextFragmentCollection fragments)
        {
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < fragments.Count; i++)
            {
                if (i > 0)
                {
                    if (System.Math.Abs(fragments[i - 1].FragmentCorners[0].Y - fragments[i].FragmentCorners[0].Y) > fragments[i].TransformedFontSize * newLineDistance &&
                        System.Math.Abs(fragments[i - 1].FragmentCorners[3].Y - fragments[i].FragmentCorners[3].Y) > fragments[i].TransformedFontSize * newLineDistance)
                    {
                        sb.Append("\n");
                    }
                    else if (System.Math.Abs(fragments[i].FragmentCorners[0].X - fragments[i - 1].FragmentCorners[2].X) > fragments[i].GetSpaceWidth())
                    {
                        if (fragments[i].Text.Length == 0 || fragments[i].Text[0] != ' ')
                        {
                            sb.Append(" ");
                        }
                    }
                }
                sb.Append(fragments[i].Text);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Builds the annotation's quad points over the same spans as the paint paths. Each quad
        /// adds corners 3, 2, 0 and 1 in that order. The array is empty when there is no valid
        /// selection.
        /// </summary>
        private PdfPoint[] GetPoints()
        {
            List<PdfPoint> points = new List<PdfPoint>();
            if (this.fragmentIndex1 != -1 && this.glyphIndex1 != -1)
            {
                if (this.fragmentIndex2 != -1 && this.glyphIndex2 != -1)
                {
                    if (this.fragmentIndex1 == this.fragmentIndex2)
                    {
                        points.Add(this.fragments[this.fragmentIndex1].Glyphs[this.glyphIndex1].TypographicGlyphCorners[3]);
                        points.Add(this.fragments[this.fragmentIndex1].Glyphs[this.glyphIndex2].TypographicGlyphCorners[2]);
                        points.Add(this.fragments[this.fragmentIndex1].Glyphs[this.glyphIndex1].TypographicGlyphCorners[0]);
                        points.Add(this.fragments[this.fragmentIndex1].Glyphs[this.glyphIndex2].TypographicGlyphCorners[1]);
                    }
                    else
                    {
                        points.Add(this.fragments[this.fragmentIndex1].Glyphs[this.glyphIndex1].TypographicGlyphCorners[3]);
                        points.Add(this.fragments[this.fragmentIndex1].Glyphs[this.fragments[this.fragmentIndex1].Glyphs.Count - 1].TypographicGlyphCorners[2]);
                        points.Add(this.fragments[this.fragmentIndex1].Glyphs[this.glyphIndex1].TypographicGlyphCorners[0]);
                        points.Add(this.fragments[this.fragmentIndex1].Glyphs[this.fragments[this.fragmentIndex1].Glyphs.Count - 1].TypographicGlyphCorners[1]);
                        for (int i = this.fragmentIndex1 + 1; i < this.fragmentIndex2; i++)
                        {
                            points.Add(this.fragments[i].TypographicFragmentCorners[3]);
                            points.Add(this.fragments[i].TypographicFragmentCorners[2]);
                            points.Add(this.fragments[i].TypographicFragmentCorners[0]);
                            points.Add(this.fragments[i].TypographicFragmentCorners[1]);
                        }
                        points.Add(this.fragments[this.fragmentIndex2].Glyphs[0].TypographicGlyphCorners[3]);
                        points.Add(this.fragments[this.fragmentIndex2].Glyphs[this.glyphIndex2].TypographicGlyphCorners[2]);
                        points.Add(this.fragments[this.fragmentIndex2].Glyphs[0].TypographicGlyphCorners[0]);
                        points.Add(this.fragments[this.fragmentIndex2].Glyphs[this.glyphIndex2].TypographicGlyphCorners[1]);
                    }
                }
            }
            return points.ToArray();
        }

        /// <summary>
        /// Converts the control point with SplitPane and returns the first fragment whose corners
        /// contain it, or -1. glyphIndex is the first glyph in that fragment containing the point,
        /// or -1, so a hit between glyphs gives a fragment with no glyph.
        /// </summary>
        internal static int GetFragmentIndex(PathTable view, PdfTextFragmentCollection fragments, Point location, out int glyphIndex)
        {
            glyphIndex = -1;
            int fragmentIndex = -1;

            PdfPoint point = view.SplitPane(location.X, location.Y);

            for (int i = 0; i < fragments.Count; i++)
            {
                if (PointInPolygon(fragments[i].FragmentCorners, point))
                {
                    fragmentIndex = i;
                    for (int j = 0; j < fragments[i].Glyphs.Count; j++)
                    {
                        if (PointInPolygon(fragments[i].Glyphs[j].GlyphCorners, point))
                        {
                            glyphIndex = j;
                            break;
                        }
                    }
                    break;
                }
            }
            return fragmentIndex;
        }

        /// <summary>
        /// A bounding-box check rejects distant points. An even-odd ray cast then flips the result
        /// for each edge that crosses a horizontal ray to the right of the point. The first
        /// condition requires the two Y values to differ, so the division never divides by zero.
        /// The polygon must have at least one point.
        /// </summary>
        private static bool PointInPolygon(PdfPoint[] poly, PdfPoint p)
        {
            double minX = poly[0].X;
            double maxX = poly[0].X;
            double minY = poly[0].Y;
            double maxY = poly[0].Y;

            for (int i = 1; i < poly.Length; i++)
            {
                PdfPoint q = poly[i];
                minX = System.Math.Min(q.X, minX);
                maxX = System.Math.Max(q.X, maxX);
                minY = System.Math.Min(q.Y, minY);
                maxY = System.Math.Max(q.Y, maxY);
            }

            if (p.X < minX || p.X > maxX || p.Y < minY || p.Y > maxY)
            {
                return false;
            }

            bool inside = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
            {
                if ((poly[i].Y > p.Y) != (poly[j].Y > p.Y) &&
                    p.X < (poly[j].X - poly[i].X) * (p.Y - poly[i].Y) / (poly[j].Y - poly[i].Y) + poly[i].X)
                {
                    inside = !inside;
                }
            }

            return inside;
        }

        /// <summary>
        /// Converts four page points to view points with OrderPackage and builds the shape for the
        /// markup type. None and Highlight give a closed quad. Underline and Squiggly give only the
        /// first edge. StrikeOut gives a line between the midpoints of the side edges. Any other
        /// type gives an empty path.
        /// </summary>
        private GraphicsPath GetFragmentPath(PdfPoint bottomLeft, PdfPoint bottomRight, PdfPoint topRight, PdfPoint topLeft)
        {
            PointF pBottomLeft = this.pathPosition.OrderPackage(bottomLeft.X, bottomLeft.Y);
            PointF pBottomRight = this.pathPosition.OrderPackage(bottomRight.X, bottomRight.Y);
            PointF pTopRight = this.pathPosition.OrderPackage(topRight.X, topRight.Y);
            PointF pTopLeft = this.pathPosition.OrderPackage(topLeft.X, topLeft.Y);
            GraphicsPath gp = new GraphicsPath();

            if (this.markupType == PdfTextMarkupAnnotationType.None || this.markupType == PdfTextMarkupAnnotationType.Highlight)
            {
                gp.AddLine(pBottomLeft, pBottomRight);
                gp.AddLine(pBottomRight, pTopRight);
                gp.AddLine(pTopRight, pTopLeft);
                gp.AddLine(pTopLeft, pBottomLeft);
            }
            else
            {
                switch (this.markupType)
                {
                    case PdfTextMarkupAnnotationType.Underline:
                    case PdfTextMarkupAnnotationType.Squiggly:
                        gp.AddLine(pBottomLeft, pBottomRight);
                        break;
                    case PdfTextMarkupAnnotationType.StrikeOut:
                        {
                            // Midpoint of the left edge; for example, (0,10) and (0,20) give
                            // (0,15).
                            PointF p1 = new PointF((pBottomLeft.X + pTopLeft.X) / 2, (pBottomLeft.Y + pTopLeft.Y) / 2);
                            PointF p2 = new PointF((pBottomRight.X + pTopRight.X) / 2, (pBottomRight.Y + pTopRight.Y) / 2);
                            gp.AddLine(p1, p2);
                            break;
                        }
                    default:
                        {
                             break;
                        }
                }
            }
            return gp;
        }

        /// <summary>
        /// Each GraphicsPath holds an unmanaged GDI+ resource, so it is disposed before the list is
        /// cleared.
        /// </summary>
        private void RemoveMarked()
        {
            for (int i = 0; i < this.paths.Count; i++)
            {
                this.paths[i].Dispose();
            }
            this.paths.Clear();
        }
        /// <summary>
        /// This override discards all selection paths through RemoveMarked.
        /// </summary>
        protected override void CopyForm()
        {
            this.RemoveMarked();
        }
        #endregion //methods
    }
}
