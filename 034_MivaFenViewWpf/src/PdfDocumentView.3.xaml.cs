/*
 * Handles mouse-driven text selection on one PDF page, optionally turning the selection into a
 * text markup annotation. A left press on a page records the start point, resets the range and
 * loads that page's text fragments. Each move hit-tests both points into fragment and glyph
 * indices and passes the range to the page's FunctionContext. Release either clears the range, for
 * a press with no movement, or builds the result: a markup annotation when markupType is set,
 * otherwise a text-select event carrying the extracted text. FormatTextFile must run first,
 * because it sets timerID and pageFragments, which every later step reads.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using MivaFen.Annotations;
using MivaFen.Content;
using MivaFen.Destinations;
using MivaFen.Graphics;
using MivaFen.Outlines;
using MivaFen.Wpf;

namespace MivaFen.View.Wpf
{
    #region XmlFileAttribute class
    /// <summary>
    /// Represents text select behavior. 
    /// </summary>
    /// <exclude/>
    /// <excludelevel>default</excludelevel>
    internal class XmlFileAttribute : ActivatorConverter
    {
        /// <summary>
        /// True only between a left press on a page view and the following release; mouse moves are
        /// ignored while it is false.
        /// </summary>
        private bool isSelecting;
        private Point startPoint;
        private Point endPoint;
        private PathVisualAppearance appearance;
        /// <summary>
        /// Text fragments of the page where the press happened, fetched once per press; every
        /// fragment index below refers into this collection.
        /// </summary>
        private PdfTextFragmentCollection pageFragments;
        /// <summary>
        /// None means plain text selection; any other value makes a release create an annotation of
        /// this type.
        /// </summary>
        private PdfTextMarkupAnnotationType markupType;
        /// <summary>
        /// The four indices use -1 for "not set", and GetSelectedFragments and GetQuadPoints return
        /// empty results while any of them is -1.
        /// </summary>
        private int startFragmentIndex;
        private int startGlyphIndex;
        private int endFragmentIndex;
        private int endGlyphIndex;
        private List<Path> paths = new List<Path>();
        /// <summary>
        /// Text of the last completed drag, copied by Ctrl+C; reset to empty on every new press.
        /// </summary>
        private string selectedText = "";
        /// <summary>
        /// Fraction of the font size used as the vertical threshold for a line break; with font
        /// size 10 the threshold is 3 units.
        /// </summary>
        private double lineTolerance = 0.3;

        #region initialization
        /// <summary>
        /// Create instance of the XmlFileAttribute class.
        /// </summary>
        /// <param name="scroller">Document viewer.</param>
        /// <param name="paintProvider">Rect select visual appearance.</param>
        /// <param name="textMarkupType">Text markup type.</param>
        internal XmlFileAttribute(PdfDocumentView scroller, PathVisualAppearance paintProvider, PdfTextMarkupAnnotationType textMarkupType) : base(scroller)
        {
            this.appearance = paintProvider;
            this.markupType = textMarkupType;
        }
        #endregion

        private bool IsHorizontalDrag(Point previous)
        {
            bool isIncludes = false;
            return isIncludes;
        }

        /// <summary>
        /// Process key down event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        internal override bool ConnectOutline(KeyEventArgs e)
        {
            // Either Ctrl key counts, and only C copies; the method returns true whichever key was
            // pressed.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                if (e.Key == Key.C)
                {
                    Clipboard.SetText(this.selectedText);
                }
            }
            return true;
        }

        /// <summary>
        /// Process mouse up event.
        /// </summary>
        /// <param name="point">Mouse point.</param>
        /// <param name="button">Mouse button.</param>
        internal override bool ExtractConnection(Point point, MouseButton button)
        {
            // For any button other than left, IsHorizontalDrag yields false, so result becomes
            // true; for the left button the result is true only when start and end points are
            // identical.
            bool result = false;
            if (button != MouseButton.Left)
            {
                if (!this.IsHorizontalDrag(point))
                {
                    result = true;
                }
                else
                {
                    result = this.startPoint.X == this.endPoint.X && this.startPoint.Y == this.endPoint.Y;
                }
            }
            else
            {
                result = this.startPoint.X == this.endPoint.X && this.startPoint.Y == this.endPoint.Y;
            }
            return result;
        }

        /// <summary>
        /// Update text select content.
        /// </summary>
        /// <remarks>
        /// Selected text event is triggered.
        /// </remarks>
        internal void UnregisterMethod(Point editor, Point file)
        {
            // The two point arguments are not used; the range comes from the stored indices set by
            // the last UpdateSelection.
            PdfTextFragmentCollection fragments = this.GetSelectedFragments();
            string str = this.GetSelectedText(fragments);
            PdfTextSelectEventArgs textSelectEventArgs = new PdfTextSelectEventArgs(this.timerID.DisconnectProject, fragments, str);
            this.parentPath.ReplaceSolution(textSelectEventArgs);
        }

        /// <summary>
        /// Process mouse down event.
        /// </summary>
        /// <param name="pageView">The page view.</param>
        internal override void FormatTextFile(ToolbarQueue pageView, Point point, Point pagePoint, MouseButton button)
        {
            // Only the left button starts a selection, and a null pageView leaves the previous
            // selection state untouched.
            if (button == MouseButton.Left)
            {
                if (pageView != null)
                {
                    this.isSelecting = true;
                    this.startPoint = this.endPoint = point;
                    this.timerID = pageView;
                    // Resetting the indices here means a drag that never crosses text produces no
                    // fragments on release.
                    this.startFragmentIndex = this.startGlyphIndex = -1;
                    this.endFragmentIndex = this.endGlyphIndex = -1;
                    this.selectedText = "";
                    this.ClearSelection();
                    // Fragments are loaded for the pressed page only, so a drag cannot extend into
                    // other pages.
                    this.pageFragments = this.parentPath.Document.SortStub(this.parentPath, pageView.DisconnectProject.Page).FindStub;
                }
            }
        }

        /// <summary>
        /// Process mouse move event.
        /// </summary>
        /// <param name="pageView">The page view.</param>
        internal override void DisconnectProject(ToolbarQueue pageView, Point point, Point pagePoint, MouseButton button)
        {
            
            // The pageFragments check skips moves that follow a press that did not reach a page
            // view.
            if (this.isSelecting && this.pageFragments != null)
            {
                
                // The end point goes through AttachConnection before hit testing, and the start
                // point stays as pressed.
                this.endPoint = this.AttachConnection(point);
                this.UpdateSelection(this.startPoint, this.endPoint);
                (this.timerID.EnableForm as FunctionContext).DisconnectProject(this.markupType, this.pageFragments, this.startFragmentIndex, this.startGlyphIndex, this.endFragmentIndex, this.endGlyphIndex);

            }
        }

        /// <summary>
        /// Process mouse up event.
        /// </summary>
        /// <param name="pageView">The page view.</param>
        internal override void DeployDrive(ToolbarQueue pageView, Point point, Point pagePoint, MouseButton button)
        {
            if (this.isSelecting)
            {
                this.isSelecting = false;
                // Point.Equals compares X and Y exactly, so only a release at the very press
                // position counts as a click that clears the range.
                if (this.startPoint.Equals(this.endPoint))
                {
                    this.startFragmentIndex = this.startGlyphIndex = -1;
                    this.endFragmentIndex = this.endGlyphIndex = -1;
                    this.ClearSelection();
                }
                else
                {
                    // The release point is processed once more so the final range matches where
                    // the button was released, not the last move event.
                    this.endPoint = this.AttachConnection(point);
                    this.UpdateSelection(this.startPoint, this.endPoint);
                    (this.timerID.EnableForm as FunctionContext).DisconnectProject(this.markupType, this.pageFragments, this.startFragmentIndex, this.startGlyphIndex, this.endFragmentIndex, this.endGlyphIndex);
                    
                    PdfTextFragmentCollection fragments = this.GetSelectedFragments();
                    this.selectedText = this.GetSelectedText(fragments);
                    // Empty when no move or release ever placed both points on a glyph; in that
                    // case nothing is created or raised.
                    if (fragments.Count > 0)
                    {
                        if (this.markupType != PdfTextMarkupAnnotationType.None)                        
                        {
                            PdfTextMarkupAnnotation annot = new PdfTextMarkupAnnotation();
                            annot.TextMarkupType = this.markupType;
                            // Quad points come from the same normalized indices as the fragments,
                            // so annotation area and extracted text cover the same glyphs.
                            annot.VisualQuadPoints = this.GetQuadPoints();
                            switch (this.markupType)
                            {
                                case PdfTextMarkupAnnotationType.Highlight:
                                    // Only the R, G and B channels are copied, so the brush's
                                    // alpha is not carried into the annotation color.
                                    SolidColorBrush canvasBrush = this.appearance.Fill;
                                    if (canvasBrush != null)
                                    {
                                        annot.TextMarkupColor = new PdfRgbColor(canvasBrush.Color.R, canvasBrush.Color.G, canvasBrush.Color.B);
                                    }
                                    break;
                                case PdfTextMarkupAnnotationType.Squiggly:
                                case PdfTextMarkupAnnotationType.Underline:
                                case PdfTextMarkupAnnotationType.StrikeOut:
                                    // Line-style markups take their color from the outline pen,
                                    // and only when its brush is a SolidColorBrush; otherwise
                                    // TextMarkupColor is left unset.
                                    Pen canvasPen = this.appearance.Outline;
                                    if (canvasPen != null)
                                    {
                                        SolidColorBrush penBrush = canvasPen.Brush as SolidColorBrush;
                                        if (penBrush != null)
                                        {
                                            annot.TextMarkupColor = new PdfRgbColor(penBrush.Color.R, penBrush.Color.G, penBrush.Color.B);
                                        }
                                    }
                                    break;
                                default:
                                    break;
                            }

                            // In markup mode no text-select event is raised; the annotation goes
                            // to CleanImage and then the temporary selection is cleared.
                            this.CleanImage(annot);
                            this.ClearSelection();
                        }
                        else
                        {
                            // In plain selection mode the event carries timerID.DisconnectProject
                            // together with the fragments and text just computed.
                            PdfTextSelectEventArgs textSelectEventArgs = new PdfTextSelectEventArgs(this.timerID.DisconnectProject, fragments, this.selectedText);
                            this.parentPath.CleanImage(textSelectEventArgs);
                        }
                    }
                }
            }
        }      

        /// <summary>
        /// Process lost capture event.
        /// </summary>
        /// <param name="pageNumber">Number of the page that lost capture.</param>
        internal override void DisposeResource(int pageNumber)
        {
            // The base class handles the capture loss first, then the current range is passed
            // again to the page's FunctionContext.
            base.DisposeResource(pageNumber);
            (this.timerID.EnableForm as FunctionContext).DisconnectProject(this.markupType, this.pageFragments, this.startFragmentIndex, this.startGlyphIndex, this.endFragmentIndex, this.endGlyphIndex);
        }

        /// <summary>
        /// Updates the selected fragment and glyph range.
        /// </summary>        
        private void UpdateSelection(Point start, Point end)
        {
            int glyphIndexSelectStart;
            // Each point is hit-tested on its own and yields -1 when it lies inside no fragment.
            int fragmentIndexSelectStart = CloseConnection(this.timerID, this.pageFragments, start, out glyphIndexSelectStart);
            int glyphIndexSelectEnd;
            int fragmentIndexSelectEnd = CloseConnection(this.timerID, this.pageFragments, end, out glyphIndexSelectEnd);
            // When either point misses all fragments the previous range is kept, so leaving the
            // text during a drag does not drop the selection.
            if (fragmentIndexSelectStart != -1 && fragmentIndexSelectEnd != -1)
            {
                this.startFragmentIndex = fragmentIndexSelectStart;
                this.startGlyphIndex = glyphIndexSelectStart;
                this.endFragmentIndex = fragmentIndexSelectEnd;
                this.endGlyphIndex = glyphIndexSelectEnd;
                // Normalizes so the start comes first in collection order, swapping glyphs with
                // their fragments: dragging back from fragment 5 glyph 2 to fragment 3 glyph 7
                // stores start (3,7) and end (5,2).
                if (this.startFragmentIndex > this.endFragmentIndex)
                {
                    int tmp = this.startFragmentIndex;
                    this.startFragmentIndex = this.endFragmentIndex;
                    this.endFragmentIndex = tmp;
                    tmp = this.startGlyphIndex;
                    this.startGlyphIndex = this.endGlyphIndex;
                    this.endGlyphIndex = tmp;
                }
                else if (this.startFragmentIndex == this.endFragmentIndex && this.startGlyphIndex > this.endGlyphIndex)
                {
                    int tmp = this.startGlyphIndex;
                    this.startGlyphIndex = this.endGlyphIndex;
                    this.endGlyphIndex = tmp;
                }
            }
        }

        /// <summary>
        /// Extracts content from the page.
        /// </summary>
        /// <returns>PdfTextFragmentCollection object.</returns>
        private PdfTextFragmentCollection GetSelectedFragments()
        {
            List<PdfTextFragment> fragments = new List<PdfTextFragment>();
            if (this.startFragmentIndex != -1)
            {
                // A point inside a fragment but on no glyph leaves its glyph index -1, and then
                // the collection stays empty.
                if (this.startGlyphIndex != -1 && this.endFragmentIndex != -1 && this.endGlyphIndex != -1)
                {
                    if (this.startFragmentIndex == this.endFragmentIndex)
                    {
                        // The count is inclusive of both ends: glyphs 3..8 give a count of 8 - 3 +
                        // 1 = 6.
                        fragments.Add(this.pageFragments[this.startFragmentIndex].ExtractTextFragment(this.startGlyphIndex, this.endGlyphIndex - this.startGlyphIndex + 1));
                    }
                    else
                    {
                        // The first fragment runs from the start glyph to its last glyph: with 10
                        // glyphs and start 4 the count is 6, covering glyphs 4..9.
                        fragments.Add(this.pageFragments[this.startFragmentIndex].ExtractTextFragment(this.startGlyphIndex, this.pageFragments[this.startFragmentIndex].Glyphs.Count - this.startGlyphIndex));
                        for (int i = this.startFragmentIndex + 1; i < this.endFragmentIndex; i++)
                        {
                            fragments.Add(this.pageFragments[i]);
                        }
                        // The last fragment runs from glyph 0 through the end glyph, hence the
                        // count endGlyphIndex + 1.
                        fragments.Add(this.pageFragments[this.endFragmentIndex].ExtractTextFragment(0, this.endGlyphIndex + 1));
                    }
                }
            }
            return new PdfTextFragmentCollection(fragments);
        }

        /// <summary>
        /// Extracts selected text from the page.
        /// </summary>
        /// <returns>Selected text.</returns>
        private string GetSelectedText(PdfTextFragmentCollection fragments)
        {
            // An empty collection yields an empty string; separators are only considered between
            // consecutive fragments.
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < fragments.Count; i++)
            {
                if (i > 0)
                {
                    bool isNewLine = false;
                    // A line break needs both corner 0 and corner 3 to differ vertically by more
                    // than the tolerance; with font size 12 that is 12 × 0.3 = 3.6, so a shift of
                    // 14 on both corners starts a new line.
                    if (Math.Abs(fragments[i - 1].FragmentCorners[0].Y - fragments[i].FragmentCorners[0].Y) > fragments[i].TransformedFontSize * this.lineTolerance)
                    {
                        if (Math.Abs(fragments[i - 1].FragmentCorners[3].Y - fragments[i].FragmentCorners[3].Y) > fragments[i].TransformedFontSize * this.lineTolerance)
                        {
                            sb.Append(Constants.newLineCharacter); //new line
                            isNewLine = true;
                        }
                    }
                    // Without a line break, a space is inserted when the gap between the previous
                    // fragment's corner 2 and this fragment's corner 0 exceeds one space width,
                    // unless the text already starts with a space.
                    if (!isNewLine && Math.Abs(fragments[i].FragmentCorners[0].X - fragments[i - 1].FragmentCorners[2].X) > fragments[i].GetSpaceWidth())
                    {                        
                        if (fragments[i].Text.Length == 0 || fragments[i].Text[0] != ' ')
                        {
                            sb.Append(Constants.spaceCharacter); //add of space character
                        }
                    }                    
                }
                sb.Append(fragments[i].Text);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Extracts highlight area from the page.
        /// </summary>
        /// <returns>Collection of points.</returns>
        private PdfPoint[] GetQuadPoints()
        {
            // Each selected segment contributes four points in the corner order 3, 2, 0, 1, so
            // fragments 2 through 5 yield 4 × 4 = 16 points; these use the typographic corners,
            // while hit testing uses the plain corners.
            List<PdfPoint> points = new List<PdfPoint>();
            if (this.startFragmentIndex != -1)
            {
                if (this.startGlyphIndex != -1 && this.endFragmentIndex != -1 && this.endGlyphIndex != -1)
                {
                    if (this.startFragmentIndex == this.endFragmentIndex)
                    {
                        points.Add(this.pageFragments[this.startFragmentIndex].Glyphs[this.startGlyphIndex].TypographicGlyphCorners[3]);
                        points.Add(this.pageFragments[this.endFragmentIndex].Glyphs[this.endGlyphIndex].TypographicGlyphCorners[2]);
                        points.Add(this.pageFragments[this.startFragmentIndex].Glyphs[this.startGlyphIndex].TypographicGlyphCorners[0]);
                        points.Add(this.pageFragments[this.endFragmentIndex].Glyphs[this.endGlyphIndex].TypographicGlyphCorners[1]);
                    }
                    else
                    {
                        // The first segment spans from the start glyph to the fragment's last
                        // glyph.
                        points.Add(this.pageFragments[this.startFragmentIndex].Glyphs[this.startGlyphIndex].TypographicGlyphCorners[3]);
                        points.Add(this.pageFragments[this.startFragmentIndex].Glyphs[this.pageFragments[this.startFragmentIndex].Glyphs.Count - 1].TypographicGlyphCorners[2]);
                        points.Add(this.pageFragments[this.startFragmentIndex].Glyphs[this.startGlyphIndex].TypographicGlyphCorners[0]);
                        points.Add(this.pageFragments[this.startFragmentIndex].Glyphs[this.pageFragments[this.startFragmentIndex].Glyphs.Count - 1].TypographicGlyphCorners[1]);
                        for (int i = this.startFragmentIndex + 1; i < this.endFragmentIndex; i++)
                        {
                            // Fragments strictly between start and end contribute their whole
                            // typographic outline.
                            points.Add(this.pageFragments[i].TypographicFragmentCorners[3]);
                            points.Add(this.pageFragments[i].TypographicFragmentCorners[2]);
                            points.Add(this.pageFragments[i].TypographicFragmentCorners[0]);
                            points.Add(this.pageFragments[i].TypographicFragmentCorners[1]);
                        }
                        // The last segment spans from glyph 0 to the end glyph.
                        points.Add(this.pageFragments[this.endFragmentIndex].Glyphs[0].TypographicGlyphCorners[3]);
                        points.Add(this.pageFragments[this.endFragmentIndex].Glyphs[this.endGlyphIndex].TypographicGlyphCorners[2]);
                        points.Add(this.pageFragments[this.endFragmentIndex].Glyphs[0].TypographicGlyphCorners[0]);
                        points.Add(this.pageFragments[this.endFragmentIndex].Glyphs[this.endGlyphIndex].TypographicGlyphCorners[1]);
                    }
                }
            }
            return points.ToArray();
        }

        /// <summary>
        /// Determines closest glyph index in the chars collections.
        /// </summary>
        /// <param name="pageView">Page view.</param>
        /// <param name="fragments">Text fragments collection.</param>
        /// <param name="point">Point where mouse was pressed.</param>
        /// <param name="glyphIndex">Glyph index.</param>
        /// <returns>Fragment index.</returns>
        internal static int CloseConnection(ToolbarQueue pageView, PdfTextFragmentCollection fragments, Point point, out int glyphIndex)
        {
            // The point is converted with pageView.ExtractDevice before being tested against the
            // fragment and glyph corners.
            glyphIndex = -1;
            int fragmentIndexSelect = -1;
            PdfPoint c = pageView.ExtractDevice(point.X, point.Y);
            for (int i = 0; i < fragments.Count; i++)
            {
                // The first fragment containing the point wins, and the search stops there even if
                // no glyph inside it matches, returning the fragment with glyph index -1.
                if (ContainsPoint(fragments[i].FragmentCorners, c))
                {
                    fragmentIndexSelect = i;
                    for (int j = 0; j < fragments[i].Glyphs.Count; j++)
                    {
                        if (ContainsPoint(fragments[i].Glyphs[j].GlyphCorners, c))
                        {
                            glyphIndex = j;
                            break;
                        }
                    }
                    break;
                }
            }
            return fragmentIndexSelect;
        }

        /// <summary>
        /// Determines containment using ray casting algorithm.
        /// </summary>
        private static bool ContainsPoint(PdfPoint[] corners, PdfPoint point)
        {
            // A bounding-box test rejects far points cheaply before the polygon test; corners must
            // hold at least one point.
            double minX = corners[0].X;
            double maxX = corners[0].X;
            double minY = corners[0].Y;
            double maxY = corners[0].Y;
            for (int i = 1; i < corners.Length; i++)
            {
                PdfPoint q = corners[i];
                minX = Math.Min(q.X, minX);
                maxX = Math.Max(q.X, maxX);
                minY = Math.Min(q.Y, minY);
                maxY = Math.Max(q.Y, maxY);
            }
            if (point.X < minX || point.X > maxX || point.Y < minY || point.Y > maxY)
            {
                return false;
            }
            bool inside = false;
            // Even-odd ray casting: each edge from corner j to corner i, wrapping from the last
            // corner to the first, that crosses a ray going right from the point flips inside.
            for (int i = 0, j = corners.Length - 1; i < corners.Length; j = i++)
            {
                // Only edges straddling the point's Y are tested, which also keeps the division
                // below from dividing by zero.
                if ((corners[i].Y > point.Y) != (corners[j].Y > point.Y))
                {
                    // Computes the edge's X at the point's Y; for square
                    // (0,0),(10,0),(10,10),(0,10) and point (5,5) the edge at x=10 flips inside
                    // and the edge at x=0 does not, so the result is true.
                    if (point.X < (corners[j].X - corners[i].X) * (point.Y - corners[i].Y) / (corners[j].Y - corners[i].Y) + corners[i].X)
                    {
                        inside = !inside;
                    }
                }
            }
            return inside;
        }

        /// <summary>
        /// Clears the selection.
        /// </summary>
        internal override void ReplaceAssistant()
        {
            this.ClearSelection();
        }

        /// <summary>
        /// Does nothing before the first press on a page, because timerID is still null then.
        /// </summary>
        private void ClearSelection()
        {
            if (this.timerID != null)
            {
                if (this.timerID.EnableForm != null)
                {
                    (this.timerID.EnableForm as FunctionContext).DeployDrive();

                }
            }
        }



    }
    #endregion
}
