/*
 * Lets the user drag across a PDF page's text to select glyphs, and either report the selection or
 * turn it into a text markup annotation. A left press loads the page's text fragments and resets
 * the range. Each drag step maps both end points to a fragment and glyph, orders them, rebuilds
 * the cached selection paths and repaints only the changed area. On release the selected text is
 * kept for Ctrl+C. With a markup type of None the selection is reported through
 * namesHeader.CleanRegistry; otherwise an annotation is built from quad points and colored from
 * the appearance. The range fields, the cached paths and firstValues are shared by all these
 * steps, so the press handler must run before the drag and release handlers do any work.
 */
namespace MivaFen.View.Win
{
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using MivaFen;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Actions;
using MivaFen.FormFields;
using MivaFen.Annotations;

    class VectorInvoker : LineQueue
    {
        /// <summary>
        /// True only between a left press on a page and the following release; the drag handler
        /// does nothing while it is false.
        /// </summary>
        private bool isSelecting;
        private Point startPoint;
        private Point endPoint;
        /// <summary>
        /// View-space area painted by the last redraw, so the next redraw can cover both the old
        /// and the new selection.
        /// </summary>
        private Rectangle previousBounds;
        /// <summary>
        /// Its Fill colors Highlight annotations and its Outline colors line-style annotations;
        /// both brushes also paint the live selection.
        /// </summary>
        private PathVisualAppearance appearance;

        /// <summary>
        /// Text fragments of the page under the press, loaded once per press and indexed by the
        /// fragment numbers below.
        /// </summary>
        private PdfTextFragmentCollection pageFragments;
        private PdfTextMarkupAnnotationType markupType;

        /// <summary>
        /// Fragment and glyph indexes of the selection range; -1 in any of the four means there is
        /// no range, and every builder below then produces nothing.
        /// </summary>
        private int startFragment;
        private int startGlyph;

        private int endFragment;
        private int endGlyph;

        /// <summary>
        /// Selection shapes in page-relative view coordinates, one per fragment spanned; this class
        /// owns and disposes them.
        /// </summary>
        private List<GraphicsPath> selectionPaths;

        private string selectedText;

        /// <summary>
        /// Fraction of the font size by which two fragments' vertical positions must differ to
        /// count as separate lines.
        /// </summary>
        private double lineTolerance = 0.3;

        internal VectorInvoker(PdfDocumentView documentView, PathVisualAppearance appearance, PdfTextMarkupAnnotationType markupType)
            : base(documentView)
        {
            previousBounds = Rectangle.Empty;
            selectionPaths = new List<GraphicsPath>();

            this.appearance = appearance;
            this.markupType = markupType;
            selectedText = "";
        }

        /// <summary>
        /// Tests against each path's bounding rectangle rather than its exact outline, after
        /// shifting the view point by the page offsets the paths are drawn with.
        /// </summary>
        private bool IsOverSelection(Point location)
        {
            bool isOver = false;

            if (firstValues == null)
                return isOver;

            Point pagePoint = new Point(location.X - firstValues.DisconnectAddin, location.Y - firstValues.SearchNetwork);

            for (int i = 0; i < selectionPaths.Count; i++)
            {
                RectangleF pathBounds = selectionPaths[i].GetBounds();

                if (pathBounds.Contains(pagePoint))
                {
                    isOver = true;
                    break;
                }
            }

            return isOver;
        }

        /// <summary>
        /// Copies the last finished selection on Ctrl+C and returns true for every key, whether or
        /// not anything was copied.
        /// </summary>
        internal override bool HideXmlFile(System.Windows.Forms.KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.C && !string.IsNullOrEmpty(selectedText))
            {
                Clipboard.SetText(selectedText);
            }

            return true;
        }

        /// <summary>
        /// Returns true for a non-left button away from the selection; otherwise it returns whether
        /// the press and the last drag point coincide.
        /// </summary>
        internal override bool ConnectImage(System.Drawing.Point location, MouseButtons button)
        {
            bool result = false;
            if (button != MouseButtons.Left && !IsOverSelection(location))
                result = true;
            else
                result = startPoint.X == endPoint.X & startPoint.Y == endPoint.Y;

            return result;
        }

        /// <summary>
        /// A right click inside the selection passes the selected fragments and their joined text
        /// to namesHeader.OpenEmulator; other clicks are ignored.
        /// </summary>
        internal override void SearchNetwork(ToolboxAttribute pageView, System.Drawing.Point location, MouseButtons button)
        {
            if (IsOverSelection(location) && button == MouseButtons.Right)
            {
                PdfTextFragmentCollection fragments = this.GetSelectedFragments();
                string text = this.GetFragmentsText(fragments);

                PdfTextSelectEventArgs selectArgs = new PdfTextSelectEventArgs(firstValues.DisposePane, fragments, text);

                namesHeader.OpenEmulator(selectArgs);
            }
        }

        /// <summary>
        /// Starts a new selection on a left press. It stores the page view in firstValues,
        /// collapses both points to the press location, clears the range and old paths, and loads
        /// the page's fragments.
        /// </summary>
        internal override void ReplaceWindow(ToolboxAttribute pageView, System.Drawing.Point location, MouseButtons button)
        {
            if (button == MouseButtons.Left)
            {
                if (pageView != null)
                {
                    isSelecting = true;

                    startPoint = location;
                    endPoint = location;
                    firstValues = pageView;

                    startFragment = startGlyph = -1;
                    endFragment = endGlyph = -1;

                    selectedText = "";

                    this.ClearSelectionPaths();

                    MethodSite pageText = namesHeader.Document.InsertDisk(namesHeader.UISyncContext, pageView.DisposePane.Page);
                    pageFragments = pageText.RebuildXmlFile;
                }
            }
        }

        /// <summary>
        /// Extends the selection while dragging: the point goes through DeleteDatabase, the range
        /// is recomputed against the fixed start point, and the area is repainted with the
        /// selection drawn.
        /// </summary>
        internal override void RebuildToolbox(ToolboxAttribute pageView, System.Drawing.Point location, MouseButtons button)
        {
            if (isSelecting && pageFragments != null)
            {
                location = DeleteDatabase(location);

                endPoint = location;

                UpdateSelectionRange(startPoint, endPoint);

                Rectangle bounds = BuildSelectionPaths();
                RedrawSelection(pageView, bounds, true);
            }
        }

        /// <summary>
        /// Finishes the selection on release. A click with no movement clears the range and paths,
        /// so the final redraw only erases the old highlight.
        /// </summary>
        internal override void CleanMenuItem(ToolboxAttribute pageView, System.Drawing.Point location, MouseButtons button)
        {
            if (!isSelecting)
                return;
            isSelecting = false;

            if (startPoint.Equals(endPoint))
            {
                startFragment = startGlyph = -1;
                endFragment = endGlyph = -1;

                ClearSelectionPaths();
            }
            else
            {
                // The release point is treated like a drag point, so the final range covers the
                // last movement too.
                location = DeleteDatabase(location);

                endPoint = location;

                UpdateSelectionRange(startPoint, endPoint);

                PdfTextFragmentCollection fragments = GetSelectedFragments();
                selectedText = GetFragmentsText(fragments);

                // With a markup type set, the selection becomes an annotation whose quad points
                // cover the same glyphs as the drawn paths.
                if (markupType != PdfTextMarkupAnnotationType.None)
                {
                    PdfTextMarkupAnnotation annotation = new PdfTextMarkupAnnotation();
                    annotation.TextMarkupType = markupType;
                    annotation.VisualQuadPoints = GetQuadPoints();

                    switch (markupType)
                    {
                        case PdfTextMarkupAnnotationType.Highlight:

                            SolidBrush fill = appearance.Fill;
                            if (fill != null)
                            {
                                // Only the RGB parts are copied; the brush's alpha channel is
                                // dropped.
                                annotation.TextMarkupColor = new PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);
                            }
                            break;

                        case PdfTextMarkupAnnotationType.Underline:
                        case PdfTextMarkupAnnotationType.StrikeOut:
                        case PdfTextMarkupAnnotationType.Squiggly:

                            Pen outline = appearance.Outline;
                            if (outline != null)
                            {
                                annotation.TextMarkupColor = new PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);
                            }
                            break;
                    }

                    // An annotation is passed on only when at least one fragment was selected, so
                    // a drag over no text creates none.
                    if (fragments.Count > 0)
                    {
                        BatchBuildIcon(annotation);
                    }
                }
                else
                {
                    PdfTextSelectEventArgs selectArgs = new PdfTextSelectEventArgs(firstValues.DisposePane, fragments, selectedText);
                    namesHeader.CleanRegistry(selectArgs);
                }
            }

            // For annotation tools the selection is not drawn in this repaint, so the temporary
            // shape is erased once the annotation exists.
            Rectangle bounds = BuildSelectionPaths();
            RedrawSelection(pageView, bounds, markupType == PdfTextMarkupAnnotationType.None);
        }

        /// <summary>
        /// Repaints the union of the previous and current selection bounds through an offscreen
        /// bitmap. The page is rendered there, the selection drawn on top, and the bitmap copied to
        /// the view in one step.
        /// </summary>
        private void RedrawSelection(ToolboxAttribute pageView, Rectangle bounds, bool drawSelection)
        {
            if (!previousBounds.IsEmpty)
            {
                // Growing the stored area to include the new bounds lets one repaint also erase
                // the parts the old selection covered.
                if (!previousBounds.Contains(bounds))
                {
                    previousBounds = Rectangle.Union(previousBounds, bounds);
                }
            }
            else
            {
                previousBounds = bounds;
            }

            // A zero-width or zero-height area has nothing to paint, and Bitmap could not be
            // created for it without the margin.
            if (previousBounds.Width == 0 || previousBounds.Height == 0)
            {
                return;
            }

            int margin = 0;
            if (appearance.Outline != null)
            {
                // Extra pixels on each side keep a thick outline from being clipped; an outline
                // width of 1 gives (int)6.5 = 6 pixels.
                margin = (int)(appearance.Outline.Width + 5.5);
            }

            using (Bitmap bitmap = new Bitmap(previousBounds.Width + 2 * margin, previousBounds.Height + 2 * margin, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (Graphics bitmapGraphics = Graphics.FromImage(bitmap))
                {
                    // Shifts drawing so the top-left of the margin-padded area lands at the
                    // bitmap's origin.
                    bitmapGraphics.TranslateTransform(-previousBounds.X + margin, -previousBounds.Y + margin);

                    firstValues.AddTeltanex(bitmapGraphics, new Rectangle(previousBounds.X - margin, previousBounds.Y - margin, previousBounds.Width + 2 * margin, previousBounds.Height + 2 * margin), false, null);

                    if (drawSelection)
                    {
                        UnregisterSelection(bitmapGraphics);
                    }
                }

                using (Graphics viewGraphics = namesHeader.CreateGraphics())
                {
                    viewGraphics.DrawImageUnscaled(bitmap, previousBounds.X - margin, previousBounds.Y - margin);
                }
            }

            // Only the current bounds are kept, so the next redraw covers this selection and no
            // older ones.
            previousBounds = bounds;
        }

        /// <summary>
        /// Merges all cached paths into one path, moves it by the page offsets into view
        /// coordinates, and fills then outlines it with the appearance.
        /// </summary>
        internal override void UnregisterSelection(Graphics graphics)
        {
            if (firstValues != null)
            {
                using (Matrix offset = new Matrix(1, 0, 0, 1, firstValues.DisconnectAddin, firstValues.SearchNetwork))
                {
                    using (GraphicsPath selectionPath = new GraphicsPath())
                    {
                        // Winding fill keeps overlapping pieces from cancelling each other out
                        // when they are filled as one path.
                        selectionPath.FillMode = FillMode.Winding;

                        for (int i = 0; i < selectionPaths.Count; i++)
                        {
                            selectionPath.AddPath(selectionPaths[i], false);
                        }

                        selectionPath.Transform(offset);

                        if (appearance.Fill != null)
                        {
                            graphics.FillPath(appearance.Fill, selectionPath);
                        }
                        if (appearance.Outline != null)
                        {
                            graphics.DrawPath(appearance.Outline, selectionPath);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// After the base work, the cached paths are rebuilt from the stored range through
        /// firstValues.JoinDirectory; the returned bounds are not used here.
        /// </summary>
        internal override void RegisterPage(int pageIndex)
        {
            base.RegisterPage(pageIndex);

            if (firstValues == null)
                return;

            this.BuildSelectionPaths();
        }

        /// <summary>
        /// Maps both points to fragment and glyph indexes and stores them in reading order.
        /// </summary>
        private void UpdateSelectionRange(Point from, Point to)
        {
            int fromGlyph = -1;
            int fromFragment = VectorInvoker.ListComponent(firstValues, pageFragments, from, out fromGlyph);

            int toGlyph = -1;
            int toFragment = VectorInvoker.ListComponent(firstValues, pageFragments, to, out toGlyph);

            // If either point misses every glyph, the previous range is kept, so dragging over
            // empty space does not drop the selection.
            if (fromFragment != -1 && toFragment != -1 && fromGlyph != -1 && toGlyph != -1)
            {
                startFragment = fromFragment;
                startGlyph = fromGlyph;

                endFragment = toFragment;
                endGlyph = toGlyph;

                // Example: a drag from fragment 5 glyph 2 back to fragment 3 glyph 7 is stored as
                // start 3/7 and end 5/2; the return skips the same-fragment check below.
                if (startFragment > endFragment)
                {
                    int temp = startFragment;
                    startFragment = endFragment;
                    endFragment = temp;

                    temp = startGlyph;
                    startGlyph = endGlyph;
                    endGlyph = temp;

                    return;
                }

                // Within one fragment, glyph 8 dragged back to glyph 3 is stored as 3 to 8.
                if (startFragment == endFragment && startGlyph > endGlyph)
                {
                    int temp = startGlyph;
                    startGlyph = endGlyph;
                    endGlyph = temp;
                }
            }
        }

        /// <summary>
        /// Rebuilds the cached paths from the range and returns their view-space bounds, outline
        /// width included. A single fragment gives one shape taking corners 0 and 3 from the start
        /// glyph and 1 and 2 from the end glyph. Several fragments give a first piece from the
        /// start glyph to the fragment's last glyph, whole middle fragments, and a last piece from
        /// glyph 0 to the end glyph.
        /// </summary>
        private Rectangle BuildSelectionPaths()
        {
            RectangleF rectangleF = Rectangle.Empty;
            // Without a range the old paths are left in place and the empty rectangle gives
            // zero-size bounds at the page offset.
            if (startFragment != -1 && startGlyph != -1 && endFragment != -1 && endGlyph != -1)
            {
                this.ClearSelectionPaths();

                using (Matrix identity = new Matrix())
                {
                    GraphicsPath path;

                    if (startFragment == endFragment)
                    {
                        path = CreateSelectionPath(pageFragments[startFragment].Glyphs[startGlyph].TypographicGlyphCorners[0], pageFragments[endFragment].Glyphs[endGlyph].TypographicGlyphCorners[1], pageFragments[endFragment].Glyphs[endGlyph].TypographicGlyphCorners[2], pageFragments[startFragment].Glyphs[startGlyph].TypographicGlyphCorners[3]);
                        selectionPaths.Add(path);

                        rectangleF = path.GetBounds(identity, appearance.Outline);
                    }
                    else
                    {
                        GraphicsPath firstPath = CreateSelectionPath(pageFragments[startFragment].Glyphs[startGlyph].TypographicGlyphCorners[0], pageFragments[startFragment].Glyphs[pageFragments[startFragment].Glyphs.Count - 1].TypographicGlyphCorners[1], pageFragments[startFragment].Glyphs[pageFragments[startFragment].Glyphs.Count - 1].TypographicGlyphCorners[2], pageFragments[startFragment].Glyphs[startGlyph].TypographicGlyphCorners[3]);
                        selectionPaths.Add(firstPath);
                        rectangleF = firstPath.GetBounds(identity, appearance.Outline);

                        for (int i = startFragment + 1; i < endFragment; i++)
                        {
                            GraphicsPath middlePath = CreateSelectionPath(pageFragments[i].TypographicFragmentCorners[0], pageFragments[i].TypographicFragmentCorners[1], pageFragments[i].TypographicFragmentCorners[2], pageFragments[i].TypographicFragmentCorners[3]);
                            selectionPaths.Add(middlePath);
                            rectangleF = RectangleF.Union(rectangleF, middlePath.GetBounds(identity, appearance.Outline));
                        }

                        GraphicsPath lastPath = CreateSelectionPath(pageFragments[endFragment].Glyphs[0].TypographicGlyphCorners[0], pageFragments[endFragment].Glyphs[endGlyph].TypographicGlyphCorners[1], pageFragments[endFragment].Glyphs[endGlyph].TypographicGlyphCorners[2], pageFragments[endFragment].Glyphs[0].TypographicGlyphCorners[3]);
                        selectionPaths.Add(lastPath);
                        rectangleF = RectangleF.Union(rectangleF, lastPath.GetBounds(identity, appearance.Outline));
                    }
                }
            }

            // Adding the page offsets turns page-relative bounds into view bounds; width and
            // height are rounded to the nearest pixel.
            return new Rectangle(
                (int)(rectangleF.Left + firstValues.DisconnectAddin),
                (int)(rectangleF.Top + firstValues.SearchNetwork),
                (int)(rectangleF.Width + 0.5),
                (int)(rectangleF.Height + 0.5)
                );
        }

        /// <summary>
        /// Cuts the selected glyphs out as fragments, in the same pieces as the paths. Example:
        /// glyphs 2 to 5 of one fragment give ExtractTextFragment(2, 4).
        /// </summary>
        private PdfTextFragmentCollection GetSelectedFragments()
        {
            List<PdfTextFragment> fragments = new List<PdfTextFragment>();

            if (startFragment != -1 && startGlyph != -1 && endFragment != -1 && endGlyph != -1)
            {
                if (startFragment == endFragment)
                {
                    fragments.Add(pageFragments[startFragment].ExtractTextFragment(startGlyph, endGlyph - startGlyph + 1));
                }
                else
                {
                    // For a start fragment of 10 glyphs and start glyph 7, the count is 10 - 7 =
                    // 3, which runs to the fragment's end.
                    fragments.Add(pageFragments[startFragment].ExtractTextFragment(startGlyph, pageFragments[startFragment].Glyphs.Count - startGlyph));

                    for (int i = startFragment + 1; i < endFragment; i++)
                    {
                        fragments.Add(pageFragments[i]);
                    }

                    // The last piece runs from glyph 0 through the end glyph, so its count is
                    // endGlyph + 1.
                    fragments.Add(pageFragments[endFragment].ExtractTextFragment(0, endGlyph + 1));
                }
            }

            return new PdfTextFragmentCollection(fragments);
        }

        /// <summary>
        /// Joins fragment texts and inserts a separator string wherever the layout shows a break
        /// between consecutive fragments.
        /// </summary>
        private string GetFragmentsText(PdfTextFragmentCollection fragments)
        {
            StringBuilder text = new StringBuilder();

            for (int i = 0; i < fragments.Count; i++)
            {
                if (i > 0)
                {
                    // A line break needs both vertical differences to exceed the tolerance. With a
                    // font size of 10 the threshold is 10 × 0.3 = 3 units, so fragments whose
                    // corners differ by 2 stay on one line.
                    if (Math.Abs(fragments[i - 1].FragmentCorners[0].Y - fragments[i].FragmentCorners[0].Y) > fragments[i].TransformedFontSize * lineTolerance &&
                        Math.Abs(fragments[i - 1].FragmentCorners[3].Y - fragments[i].FragmentCorners[3].Y) > fragments[i].TransformedFontSize * lineTolerance)
                    {
                        text.Append(DriveToken.RebuildEmulator(4298));
                    }
                    else if (Math.Abs(fragments[i].FragmentCorners[0].X - fragments[i - 1].FragmentCorners[2].X) > fragments[i].GetSpaceWidth())
                    {
                        if (fragments[i].Text.Length == 0 || fragments[i].Text[0] != ' ')
                            text.Append(DriveToken.RebuildEmulator(4303));
                    }
                }

                text.Append(fragments[i].Text);
            }
            return text.ToString();
        }

        /// <summary>
        /// Builds quad points in the same pieces as BuildSelectionPaths, four per piece in corner
        /// order 3, 2, 0, 1. A range from fragment 2 to fragment 4 gives 12 points.
        /// </summary>
        private PdfPoint[] GetQuadPoints()
        {
            List<PdfPoint> quadPoints = new List<PdfPoint>();

            if (startFragment != -1 && startGlyph != -1 && endFragment != -1 && endGlyph != -1)
            {
                if (startFragment == endFragment)
                {
                    quadPoints.Add(pageFragments[startFragment].Glyphs[startGlyph].TypographicGlyphCorners[3]);
                    quadPoints.Add(pageFragments[endFragment].Glyphs[endGlyph].TypographicGlyphCorners[2]);

                    quadPoints.Add(pageFragments[startFragment].Glyphs[startGlyph].TypographicGlyphCorners[0]);
                    quadPoints.Add(pageFragments[endFragment].Glyphs[endGlyph].TypographicGlyphCorners[1]);
                }
                else
                {
                    quadPoints.Add(pageFragments[startFragment].Glyphs[startGlyph].TypographicGlyphCorners[3]);
                    quadPoints.Add(pageFragments[startFragment].Glyphs[pageFragments[startFragment].Glyphs.Count - 1].TypographicGlyphCorners[2]);

                    quadPoints.Add(pageFragments[startFragment].Glyphs[startGlyph].TypographicGlyphCorners[0]);
                    quadPoints.Add(pageFragments[startFragment].Glyphs[pageFragments[startFragment].Glyphs.Count - 1].TypographicGlyphCorners[1]);

                    for (int i = startFragment + 1; i < endFragment; i++)
                    {
                        quadPoints.Add(pageFragments[i].TypographicFragmentCorners[3]);
                        quadPoints.Add(pageFragments[i].TypographicFragmentCorners[2]);
                        quadPoints.Add(pageFragments[i].TypographicFragmentCorners[0]);
                        quadPoints.Add(pageFragments[i].TypographicFragmentCorners[1]);
                    }

                    quadPoints.Add(pageFragments[endFragment].Glyphs[0].TypographicGlyphCorners[3]);
                    quadPoints.Add(pageFragments[endFragment].Glyphs[endGlyph].TypographicGlyphCorners[2]);

                    quadPoints.Add(pageFragments[endFragment].Glyphs[0].TypographicGlyphCorners[0]);
                    quadPoints.Add(pageFragments[endFragment].Glyphs[endGlyph].TypographicGlyphCorners[1]);
                }
            }

            return quadPoints.ToArray();
        }

        /// <summary>
        /// Converts a view point to page coordinates with SelectTemplate, then returns the index of
        /// the first fragment whose corners contain it. glyphIndex becomes the first glyph inside
        /// that fragment containing the point; if no glyph matches it stays -1 while the fragment
        /// index is still returned.
        /// </summary>
        internal static int ListComponent(ToolboxAttribute pageView, PdfTextFragmentCollection fragments, Point location, out int glyphIndex)
        {
            glyphIndex = -1;
            int fragmentIndex = -1;

            PdfPoint pagePoint = pageView.SelectTemplate(location.X, location.Y);

            for (int i = 0; i < fragments.Count; i++)
            {
                if (VectorInvoker.IsPointInPolygon(fragments[i].FragmentCorners, pagePoint))
                {
                    fragmentIndex = i;

                    for (int j = 0; j < fragments[i].Glyphs.Count; j++)
                    {
                        if (VectorInvoker.IsPointInPolygon(fragments[i].Glyphs[j].GlyphCorners, pagePoint))
                        {
                            glyphIndex = j;
                            break;
                        }
                    }

                    // The search stops at the first containing fragment, so with overlapping
                    // fragments the lower index wins.
                    break;
                }
            }

            return fragmentIndex;
        }

        /// <summary>
        /// Tests containment with a bounding-box check and then by counting edge crossings of a ray
        /// from the point. It works for any simple polygon, not only rectangles.
        /// </summary>
        private static bool IsPointInPolygon(PdfPoint[] corners, PdfPoint point)
        {
            double minX = corners[0].X;
            double maxX = corners[0].X;

            double minY = corners[0].Y;
            double maxY = corners[0].Y;

            for (int i = 1; i < corners.Length; i++)
            {
                PdfPoint corner = corners[i];

                minX = Math.Min(corner.X, minX);
                maxX = Math.Max(corner.X, maxX);

                minY = Math.Min(corner.Y, minY);
                maxY = Math.Max(corner.Y, maxY);
            }

            // Points outside the corners' bounding box are rejected before any division is done.
            if (point.X < minX || point.X > maxX || point.Y < minY || point.Y > maxY)
                return false;

            bool inside = false;

            int current = 0;
            int previous = corners.Length - 1;

            while (current < corners.Length)
            {
                // Only edges that straddle the point's Y are tested, which also keeps the divisor
                // below from being zero.
                if (corners[current].Y > point.Y != corners[previous].Y > point.Y)
                {
                    // Computes where the edge crosses the point's Y and toggles when that crossing
                    // lies to the right. Unit square, point (0.5, 0.5): the left edge crosses at x
                    // = 0 (no toggle) and the right edge at x = 1 (toggle), giving true.
                    if (point.X < (corners[previous].X - corners[current].X) * (point.Y - corners[current].Y) /
                        (corners[previous].Y - corners[current].Y) + corners[current].X)
                    {
                        inside = !inside;
                    }
                }

                // Moves to the next edge; the first edge joins the last corner back to corner 0.
                previous = current++;
            }

            return inside;
        }

        /// <summary>
        /// Converts four page-space corners to view coordinates and shapes them by markup type.
        /// None and Highlight give a closed quadrilateral; Underline and Squiggly give the corner 1
        /// to corner 2 edge. StrikeOut gives a line between the midpoints of the two side edges.
        /// </summary>
        private GraphicsPath CreateSelectionPath(PdfPoint point1, PdfPoint point2, PdfPoint point3, PdfPoint point4)
        {
            PointF corner1 = firstValues.JoinDirectory(point1.X, point1.Y);
            PointF corner2 = firstValues.JoinDirectory(point2.X, point2.Y);
            PointF corner3 = firstValues.JoinDirectory(point3.X, point3.Y);
            PointF corner4 = firstValues.JoinDirectory(point4.X, point4.Y);

            GraphicsPath path = new GraphicsPath();

            if (markupType == PdfTextMarkupAnnotationType.None || markupType == PdfTextMarkupAnnotationType.Highlight)
            {
                path.AddLine(corner1, corner2);
                path.AddLine(corner2, corner3);
                path.AddLine(corner3, corner4);
                path.AddLine(corner4, corner1);
            }
            else
            {
                switch (markupType)
                {
                    case PdfTextMarkupAnnotationType.Underline:
                    // Squiggly is previewed with the same straight line as Underline.
                    case PdfTextMarkupAnnotationType.Squiggly: path.AddLine(corner1, corner2);
                        break;
                    case PdfTextMarkupAnnotationType.StrikeOut:

                        PointF middleStart = new PointF((corner1.X + corner4.X) / 2, (corner1.Y + corner4.Y) / 2);
                        PointF middleEnd = new PointF((corner2.X + corner3.X) / 2, (corner2.Y + corner3.Y) / 2);
                        path.AddLine(middleStart, middleEnd);
                        break;
                }
            }

            return path;
        }

        /// <summary>
        /// Disposes every cached path before emptying the list, since the list owns their GDI+
        /// handles.
        /// </summary>
        private void ClearSelectionPaths()
        {
            for (int i = 0; i < selectionPaths.Count; i++)
            {
                selectionPaths[i].Dispose();
            }

            selectionPaths.Clear();
        }

        /// <summary>
        /// Releases the cached path handles when the base class calls this override.
        /// </summary>
        protected override void DisconnectAddin()
        {
            ClearSelectionPaths();
        }

    }
}
