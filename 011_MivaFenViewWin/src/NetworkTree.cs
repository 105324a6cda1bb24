/*
 * Lets the user drag-select text on a PDF page view and then copy it, report it, or turn it into a
 * text markup annotation. A left mouse down loads the page's text fragments and resets the
 * selection, mouse moves map the start and current points to fragment and glyph indices and
 * repaint, and mouse up builds the selected fragments and their text. Between calls the class
 * keeps the drag flag, the two points, the four indices, the cached selection shapes and the last
 * repainted rectangle. The shapes are built in view coordinates without the view offset, which is
 * added when hit-testing, drawing and repainting.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MivaFen.View.Win.Internal;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms.Design;
using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.Actions;
using MivaFen.Annotations;
using System.Text;

namespace MivaFen.View.Win
{
    /// <summary>
    /// Selection tool that depends on the base editor's versionHandle, the current page designer
    /// set on mouse down, and messageSet, which it uses for events, graphics and the document.
    /// </summary>
    internal class NetworkTree : AssistantEditor
    {
        /// <summary>
        /// True between a left mouse down with a designer and the next mouse up; move and up events
        /// do nothing while it is false.
        /// </summary>
        private bool lastFont;
        /// <summary>
        /// Point where the current drag started, in the same device coordinates the mouse handlers
        /// receive.
        /// </summary>
        private Point lastPath;
        /// <summary>
        /// Latest drag point; equal to the start point until the first move, which is how mouse up
        /// recognises a plain click.
        /// </summary>
        private Point wrapperCount;

        /// <summary>
        /// Screen rectangle painted by the previous repaint, kept so the next repaint also covers
        /// it and clears stale highlight.
        /// </summary>
        private Rectangle propStoreHeader = new Rectangle();
        /// <summary>
        /// Supplies the Fill brush and Outline pen used for drawing the selection and for the
        /// annotation colour.
        /// </summary>
        private PathVisualAppearance syncObjectCollection;
        /// <summary>
        /// Text fragments of the page under the last mouse down; the four index fields below point
        /// into this collection.
        /// </summary>
        private PdfTextFragmentCollection nextColor;
        /// <summary>
        /// Markup kind to create on mouse up; the value -1 means plain text selection with no
        /// annotation.
        /// </summary>
        private PdfTextMarkupAnnotationType userDataPosition;

        /// <summary>
        /// Index of the first selected fragment, or -1 when no valid selection has been mapped.
        /// </summary>
        private int queryHeader;
        /// <summary>
        /// Glyph index inside the first selected fragment; may stay -1 when the point lies in a
        /// fragment but in none of its glyphs.
        /// </summary>
        private int uriPosition;
        /// <summary>
        /// Index of the last selected fragment; kept greater than or equal to the first by
        /// EnableBookmark.
        /// </summary>
        private int wrapperCollection;
        /// <summary>
        /// Glyph index inside the last selected fragment, inclusive.
        /// </summary>
        private int activeFont;

        /// <summary>
        /// Shapes of the current selection, one per covered line, owned by this class and disposed
        /// by DetachXmlFile before each rebuild.
        /// </summary>
        private List<GraphicsPath> filterInitialized = new List<GraphicsPath>();
        
        //the tolerance of font size to decide if there is a new line.
        private double activeLock = 0.3;

        /// <summary>
        /// Text of the last completed drag; cleared on mouse down so Ctrl+C copies nothing until a
        /// new drag ends.
        /// </summary>
        private string timerHeader = "";

        /// <summary>
        /// Passes the document view to the base editor; the markup type decides both the shape
        /// drawn per line and whether mouse up makes an annotation.
        /// </summary>
        internal NetworkTree(PdfDocumentView lastFont, PathVisualAppearance lastPath, PdfTextMarkupAnnotationType wrapperCount)
            : base(lastFont)
        {
            syncObjectCollection = lastPath;
            userDataPosition = wrapperCount;
        }

        /// <summary>
        /// Hit-tests a device point against the selection by removing the view offset and checking
        /// each shape's bounding rectangle, so a point just outside a slanted quad but inside its
        /// bounds still counts.
        /// </summary>
        private bool ListImage(Point lastFont)
        {
            bool flag = false;

            Point point = new Point(lastFont.X - versionHandle.PrintOptions,
                lastFont.Y - versionHandle.ShowActivity);

            for (int i = 0; i < filterInitialized.Count; i++)
            {
                RectangleF bounds = filterInitialized[i].GetBounds();

                if (bounds.Contains(point))
                {
                    flag = true;
                    break;
                }
            }

            return flag;
        }

        /// <summary>
        /// Ctrl+C copies the text of the last finished selection; nothing is copied if none has been
        /// made since the last mouse down. The key is always reported as handled.
        /// </summary>
        internal override bool ShowActivity(KeyEventArgs lastFont)
        {
            if (lastFont.Control && lastFont.KeyCode == Keys.C && !string.IsNullOrEmpty(timerHeader))
            {
                Clipboard.SetText(timerHeader);
            }
            return true;
        }
        /// <summary>
        /// For any button but the left, a point outside the selection gives true at once; otherwise
        /// the result is true only while the start and latest drag points are equal.
        /// </summary>
        internal override bool ExtractCommand(Point lastFont, MouseButtons lastPath)
        {
            bool flag = false;
            if (lastPath != MouseButtons.Left)
            {
                if (!ListImage(lastFont))
                {
                    return true;
                }
            }
            flag = this.lastPath.X == wrapperCount.X && this.lastPath.Y == wrapperCount.Y;
            return flag;
        }
        /// <summary>
        /// A right click inside the current selection rebuilds its fragments and text from the
        /// stored indices and passes them with the page to messageSet.FormatTreeNode.
        /// </summary>
        internal override void PrintOptions(DeviceDesigner lastFont, Point lastPath, MouseButtons wrapperCount)
        {
            if (ListImage(lastPath) && wrapperCount == MouseButtons.Right)
            {
                PdfTextFragmentCollection pdfTextFragmentCollection = this.SearchClient();
                string eventDataArgs = SplitControl(pdfTextFragmentCollection);

                PdfTextSelectEventArgs messageDataArgs = new PdfTextSelectEventArgs(versionHandle.UpdatePane,
                    pdfTextFragmentCollection, eventDataArgs);

                messageSet.FormatTreeNode(messageDataArgs);
            }
        }
        /// <summary>
        /// Starts a drag on a left press with a page designer: both points collapse to the press
        /// point, all four indices become -1, old shapes are freed and the page's fragments are
        /// fetched fresh.
        /// </summary>
        internal override void UnregisterDomain(DeviceDesigner lastFont, Point lastPath, MouseButtons wrapperCount)
        {
            if (wrapperCount == MouseButtons.Left)
            {
                if (lastFont != null)
                {
                    this.lastFont = true;

                    this.lastPath = lastPath;
                    this.wrapperCount = lastPath;

                    versionHandle = lastFont;

                    this.queryHeader = (this.uriPosition = -1);
                    this.wrapperCollection = (this.activeFont = -1);

                    timerHeader = "";

                    DetachXmlFile();

                    DeviceDictionary deviceDictionary = messageSet.Document.ChangePlugin(messageSet.UISyncContext, lastFont.UpdatePane.Page);

                    this.nextColor = deviceDictionary.GenerateToolbar;
                }
            }
        }
        /// <summary>
        /// Updates the drag end while dragging, but only once fragments are loaded; the end point
        /// first passes through SortStream and the selection is always drawn, so markup types also
        /// get a live preview.
        /// </summary>
        internal override void AllocateEmulator(DeviceDesigner lastFont, Point lastPath, MouseButtons wrapperCount)
        {
            if (this.lastFont)
            {
                if (this.nextColor != null)
                {
                    // SortStream's result replaces the raw point, so the stored end point is the
                    // adjusted one.
                    lastPath = SortStream(lastPath);
                    this.wrapperCount = lastPath;

                    EnableBookmark(this.lastPath, this.wrapperCount);

                    Rectangle rectangle = DeleteVector();
                    ToggleOptions(lastFont, rectangle, true);
                }
            }
        }
        /// <summary>
        /// Finishes a drag; the flag is cleared first so later moves stop updating even if the
        /// steps below return early or throw.
        /// </summary>
        internal override void GenerateDialog(DeviceDesigner lastFont, Point lastPath, MouseButtons wrapperCount)
        {
            if (!this.lastFont)
            {
                return;
            }

            this.lastFont = false;
            Rectangle rectangle;

            // No movement since the press is treated as a click that clears the selection; the
            // repaint below then covers the previous rectangle and erases the old highlight.
            if (this.lastPath.Equals(this.wrapperCount))
            {
                this.queryHeader = (this.uriPosition = -1);
                this.wrapperCollection = (this.activeFont = -1);
                DetachXmlFile();
            }
            else
            {
                lastPath = SortStream(lastPath);
                this.wrapperCount = lastPath;

                EnableBookmark(this.lastPath, this.wrapperCount);

                // The fragments and text are taken from the indices mapped just above, so they
                // match the final drag point.
                PdfTextFragmentCollection pdfTextFragmentCollection = SearchClient();
                timerHeader = SplitControl(pdfTextFragmentCollection);
                
                //text markup annotation
                if (this.userDataPosition != (PdfTextMarkupAnnotationType)(-1))
                {
                    //PdfTextFragmentCollection is for extracting text, however
                    //for markup annotation, we need more than one VisualQuadPoints,
                    //which are not contained in PdfTextFragmentCollection
                    //so another set of corner points is created for the bounding area
                    PdfTextMarkupAnnotation textMarkup = new PdfTextMarkupAnnotation();
                    // The quad points carry four corners per selected line, so a selection over
                    // three lines gives twelve points.
                    textMarkup.TextMarkupType = userDataPosition;
                    textMarkup.VisualQuadPoints = HidePartition();

                    SolidBrush brush = null;
                    Pen pen = null;
                    
                    switch (this.userDataPosition)
                    {
                        case PdfTextMarkupAnnotationType.Highlight:
                            // Highlight colour comes from the fill brush and line types from the
                            // outline pen; only R, G and B are copied, so alpha is dropped, and a
                            // missing brush or pen leaves the annotation colour unset.
                            brush = syncObjectCollection.Fill;
                            if (brush != null)
                            {
                                textMarkup.TextMarkupColor = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
                            }
                            break;
                        case PdfTextMarkupAnnotationType.Underline:
                        case PdfTextMarkupAnnotationType.Squiggly:
                        case PdfTextMarkupAnnotationType.StrikeOut:
                            pen = syncObjectCollection.Outline;
                            if (pen != null)
                            {
                                textMarkup.TextMarkupColor = new PdfRgbColor(pen.Color.R, pen.Color.G, pen.Color.B);
                            }
                            break;
                    }

                    this.ExitOutline(textMarkup);
                }
                else
                {
                    // Plain selection mode raises the text-selected event instead of creating an
                    // annotation.
                    PdfTextSelectEventArgs messageDataArgs = new PdfTextSelectEventArgs(versionHandle.UpdatePane,
                        pdfTextFragmentCollection, timerHeader);
                    messageSet.BatchBuildStream(messageDataArgs);
                }
            }

            rectangle = DeleteVector();
            // The overlay is drawn only in plain selection mode; in markup mode the repaint shows
            // the page without the preview drawn during the drag.
            ToggleOptions(lastFont, rectangle, userDataPosition == (PdfTextMarkupAnnotationType)(-1));
        }
        /// <summary>
        /// Repaints the union of the previous and new selection rectangles through an offscreen
        /// bitmap, so pixels of the old highlight are redrawn from the page and then the new shapes
        /// are drawn on top.
        /// </summary>
        private void ToggleOptions(DeviceDesigner lastFont, Rectangle lastPath, bool wrapperCount)
        {
            if (!this.propStoreHeader.IsEmpty)
            {
                // The union is skipped when the old rectangle already contains the new one, since
                // it already covers the area.
                if (!this.propStoreHeader.Contains(lastPath))
                {
                    this.propStoreHeader = Rectangle.Union(this.propStoreHeader, lastPath);
                }
            }
            else
            {
                this.propStoreHeader = lastPath;
            }

            // An empty area returns before the stored rectangle is replaced, so the next call
            // still repaints the old region.
            if (this.propStoreHeader.Width == 0 || this.propStoreHeader.Height == 0)
            {
                return;
            }

            int num = 0;
            if (syncObjectCollection.Outline != null)
            {
                // Pads for the pen width plus a margin, truncated: an outline width of 1 gives
                // (int)6.5 = 6, so a 100 by 20 area becomes a 112 by 32 bitmap starting 6 pixels
                // up and left.
                num = (int)(syncObjectCollection.Outline.Width + 5.5);
            }

            using (Bitmap bitmap = new Bitmap(
                this.propStoreHeader.Width + 2 * num, 
                this.propStoreHeader.Height + 2 * num, 
                PixelFormat.Format32bppArgb))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    // The translation lets the page and shapes be drawn in screen coordinates
                    // while landing at the bitmap's origin.
                    graphics.TranslateTransform(-this.propStoreHeader.X + num, (float)(-this.propStoreHeader.Y + num));

                    versionHandle.OrderStream(graphics, 
                        new Rectangle(this.propStoreHeader.X - num, 
                            this.propStoreHeader.Y - num, 
                            this.propStoreHeader.Width + 2 * num, 
                            this.propStoreHeader.Height + 2 * num), false, null);

                    if (wrapperCount)
                    {
                        this.RemoveNetwork(graphics);
                    }
                }

                using (Graphics graphics2 = messageSet.CreateGraphics())
                {
                    graphics2.DrawImageUnscaled(bitmap, this.propStoreHeader.X - num, this.propStoreHeader.Y - num);
                }
            }

            // The new rectangle becomes the previous one for the next repaint, not the union, so
            // the area grows only by one step of history.
            this.propStoreHeader = lastPath;
        }

        /// <summary>
        /// Draws the selection by merging all line shapes into one winding-filled path, so
        /// overlapping quads fill as a single region, then shifting it by the view offset and
        /// filling before outlining.
        /// </summary>
        internal override void RemoveNetwork(Graphics lastFont)
        {
            if (versionHandle != null)
            {                                  
                using (Matrix matrix = new Matrix(1f, 0f, 0f, 1f, 
                    (float)versionHandle.PrintOptions, 
                    (float)versionHandle.ShowActivity))
                {
                    using (GraphicsPath graphicsPath = new GraphicsPath())
                    {
                        graphicsPath.FillMode = FillMode.Winding;
                        int i = 0;

                        while (i < this.filterInitialized.Count)
                        {
                            graphicsPath.AddPath(this.filterInitialized[i], false);
                            i++;
                        }

                        graphicsPath.Transform(matrix);

                        if (syncObjectCollection.Fill != null)
                        {
                            lastFont.FillPath(syncObjectCollection.Fill, graphicsPath);
                        }
                        if (syncObjectCollection.Outline != null)
                        {
                            lastFont.DrawPath(syncObjectCollection.Outline, graphicsPath);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// After the base handling the selection shapes are rebuilt from the stored indices.
        /// </summary>
        internal override void OpenStore(int lastFont)
        {
            base.OpenStore(lastFont);
            Rectangle vector = DeleteVector();
        }

        /// <summary>
        /// Maps both drag points to fragment and glyph indices and stores them only when both
        /// points hit a fragment; otherwise the previous indices stay in effect.
        /// </summary>
        private void EnableBookmark(Point lastFont, Point lastPath)
        {
            int num;
            int num2 = NetworkTree.DeletePlugin(versionHandle, this.nextColor, lastFont, out num);
            int num3;
            int num4 = NetworkTree.DeletePlugin(versionHandle, this.nextColor, lastPath, out num3);
            if (num2 != -1)
            {
                if (num4 != -1)
                {
                    this.queryHeader = num2;
                    this.uriPosition = num;
                    this.wrapperCollection = num4;
                    this.activeFont = num3;

                    // Orders the ends so the first fragment comes first: a start at fragment 3
                    // glyph 5 and an end at fragment 1 glyph 2 become first 1/2 and last 3/5;
                    // glyph indices travel with their fragments.
                    if (this.queryHeader > this.wrapperCollection)
                    {
                        int num5 = this.queryHeader;
                        this.queryHeader = this.wrapperCollection;
                        this.wrapperCollection = num5;
                        num5 = this.uriPosition;
                        this.uriPosition = this.activeFont;
                        this.activeFont = num5;
                        return;
                    }
                    // Within one fragment only the glyph indices need ordering, as when dragging
                    // leftwards along a single line.
                    if (this.queryHeader == this.wrapperCollection && this.uriPosition > this.activeFont)
                    {
                        int num6 = this.uriPosition;
                        this.uriPosition = this.activeFont;
                        this.activeFont = num6;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the line shapes from the stored indices and returns their screen bounds, with
        /// the pen width included and the view offset added; with no valid selection the old shapes
        /// stay and a zero-size rectangle at the view offset is returned.
        /// </summary>
        private Rectangle DeleteVector()
        {
            RectangleF rectangleF = Rectangle.Empty;

            if (this.queryHeader != -1)
            {
                if (this.uriPosition != -1 && this.wrapperCollection != -1 && this.activeFont != -1)
                {
                    DetachXmlFile();
                    using (Matrix matrix = new Matrix())
                    {
                        // One fragment gives one quad from the first glyph's corners 0 and 3 to
                        // the last glyph's corners 1 and 2.
                        if (this.queryHeader == this.wrapperCollection)
                        {
                            GraphicsPath graphicsPath = SearchLine(this.nextColor[this.queryHeader].Glyphs[this.uriPosition].TypographicGlyphCorners[0], 
                                this.nextColor[this.wrapperCollection].Glyphs[this.activeFont].TypographicGlyphCorners[1],
                                this.nextColor[this.wrapperCollection].Glyphs[this.activeFont].TypographicGlyphCorners[2],
                                this.nextColor[this.queryHeader].Glyphs[this.uriPosition].TypographicGlyphCorners[3]);
                            this.filterInitialized.Add(graphicsPath);
                            rectangleF = graphicsPath.GetBounds(matrix, syncObjectCollection.Outline);
                        }
                        else
                        {
                            // The first line runs from the start glyph to the last glyph of its
                            // fragment, whole fragments fill the middle, and the last line runs
                            // from glyph 0 to the end glyph.
                            GraphicsPath graphicsPath2 = SearchLine(this.nextColor[this.queryHeader].Glyphs[this.uriPosition].TypographicGlyphCorners[0], 
                                this.nextColor[this.queryHeader].Glyphs[this.nextColor[this.queryHeader].Glyphs.Count - 1].TypographicGlyphCorners[1],
                                this.nextColor[this.queryHeader].Glyphs[this.nextColor[this.queryHeader].Glyphs.Count - 1].TypographicGlyphCorners[2],
                                this.nextColor[this.queryHeader].Glyphs[this.uriPosition].TypographicGlyphCorners[3]);
                            this.filterInitialized.Add(graphicsPath2);
                            rectangleF = graphicsPath2.GetBounds(matrix, syncObjectCollection.Outline);

                            for (int i = this.queryHeader + 1; i < this.wrapperCollection; i++)
                            {
                                GraphicsPath graphicsPath3 = SearchLine(this.nextColor[i].TypographicFragmentCorners[0],
                                    this.nextColor[i].TypographicFragmentCorners[1],
                                    this.nextColor[i].TypographicFragmentCorners[2],
                                    this.nextColor[i].TypographicFragmentCorners[3]);
                                this.filterInitialized.Add(graphicsPath3);
                                rectangleF = RectangleF.Union(rectangleF, graphicsPath3.GetBounds(matrix, syncObjectCollection.Outline));
                            }

                            GraphicsPath graphicsPath4 = SearchLine(this.nextColor[this.wrapperCollection].Glyphs[0].TypographicGlyphCorners[0], 
                                this.nextColor[this.wrapperCollection].Glyphs[this.activeFont].TypographicGlyphCorners[1],
                                this.nextColor[this.wrapperCollection].Glyphs[this.activeFont].TypographicGlyphCorners[2],
                                this.nextColor[this.wrapperCollection].Glyphs[0].TypographicGlyphCorners[3]);
                            this.filterInitialized.Add(graphicsPath4);
                            rectangleF = RectangleF.Union(rectangleF, graphicsPath4.GetBounds(matrix, syncObjectCollection.Outline));
                        }
                    }
                }
            }
            // Width and height are rounded to the nearest pixel while the position is truncated
            // after adding the view offset.
            return new Rectangle((int)((float)versionHandle.PrintOptions + rectangleF.Left),
                (int)((float)versionHandle.ShowActivity + rectangleF.Top),
                (int)(rectangleF.Width + 0.5), (int)(rectangleF.Height + 0.5));
        }

        /// <summary>
        /// Builds the selected fragments: inside one fragment glyphs 2 to 5 give a single extract
        /// of 4 glyphs; across fragments the first is cut from the start glyph to its end, middle
        /// ones are kept whole and the last keeps glyphs 0 to the end glyph.
        /// </summary>
        private PdfTextFragmentCollection SearchClient()
        {
            List<PdfTextFragment> list = new List<PdfTextFragment>();

            if (this.queryHeader != -1)
            {
                if (this.uriPosition != -1 && this.wrapperCollection != -1 && this.activeFont != -1)
                {
                    if (this.queryHeader == this.wrapperCollection)
                    {
                        list.Add(this.nextColor[this.queryHeader].ExtractTextFragment(this.uriPosition,
                            this.activeFont - this.uriPosition + 1));
                    }
                    else
                    {
                        list.Add(this.nextColor[this.queryHeader].ExtractTextFragment(this.uriPosition,
                            this.nextColor[this.queryHeader].Glyphs.Count - this.uriPosition));

                        for (int i = this.queryHeader + 1; i < this.wrapperCollection; i++)
                        {
                            list.Add(this.nextColor[i]);
                        }

                        list.Add(this.nextColor[this.wrapperCollection].ExtractTextFragment(0, this.activeFont + 1));
                    }
                }
            }

            return new PdfTextFragmentCollection(list);
        }

        /// <summary>
        /// Joins the fragment texts, putting one separator string before a fragment that starts a
        /// new line and another before one set apart by a horizontal gap.
        /// </summary>
        private string SplitControl(PdfTextFragmentCollection lastFont)
        {
            StringBuilder stringBuilder = new StringBuilder();

            for (int i = 0; i < lastFont.Count; i++)
            {
                if (i > 0)
                {
                    // A new line needs both corner 0 and corner 3 to move vertically by more than
                    // 0.3 of the font size: at size 10 the limit is 3, so shifts of 4 on both
                    // corners pass but a shift on only one does not.
                    if (Math.Abs(lastFont[i - 1].FragmentCorners[0].Y - lastFont[i].FragmentCorners[0].Y)
                        > lastFont[i].TransformedFontSize * activeLock
                        && Math.Abs(lastFont[i - 1].FragmentCorners[3].Y - lastFont[i].FragmentCorners[3].Y)
                        > lastFont[i].TransformedFontSize * activeLock)
                    {
                        stringBuilder.Append(DatabaseDesigner.ConnectActivity(4549));
                    }
                    else if (Math.Abs(lastFont[i].FragmentCorners[0].X - lastFont[i - 1].FragmentCorners[2].X)
                        > lastFont[i].GetSpaceWidth())
                    {
                        // The gap separator is skipped when the fragment's text already starts
                        // with a space, so no doubled gap is added.
                        if (lastFont[i].Text.Length == 0 || lastFont[i].Text[0] != ' ')
                        {
                            stringBuilder.Append(DatabaseDesigner.ConnectActivity(4554));
                        }
                    }
                }
                stringBuilder.Append(lastFont[i].Text);
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Collects four corners per selected line in the order 3, 2, 0, 1, using the same start,
        /// middle and end pieces as DeleteVector so the annotation covers the same lines.
        /// </summary>
        private PdfPoint[] HidePartition()
        {
            List<PdfPoint> list = new List<PdfPoint>();

            if (queryHeader != -1)
            {
                if (uriPosition != -1 && wrapperCollection != -1 && activeFont != -1)
                {
                    if (this.queryHeader == this.wrapperCollection)
                    {
                        list.Add(this.nextColor[this.queryHeader].Glyphs[this.uriPosition].TypographicGlyphCorners[3]);
                        list.Add(this.nextColor[this.wrapperCollection].Glyphs[this.activeFont].TypographicGlyphCorners[2]);
                        list.Add(this.nextColor[this.queryHeader].Glyphs[this.uriPosition].TypographicGlyphCorners[0]);
                        list.Add(this.nextColor[this.wrapperCollection].Glyphs[this.activeFont].TypographicGlyphCorners[1]);
                    }
                    else
                    {
                        list.Add(this.nextColor[this.queryHeader].Glyphs[this.uriPosition].TypographicGlyphCorners[3]);
                        list.Add(this.nextColor[this.queryHeader].Glyphs[this.nextColor[this.queryHeader].Glyphs.Count - 1].TypographicGlyphCorners[2]);
                        list.Add(this.nextColor[this.queryHeader].Glyphs[this.uriPosition].TypographicGlyphCorners[0]);
                        list.Add(this.nextColor[this.queryHeader].Glyphs[this.nextColor[this.queryHeader].Glyphs.Count - 1].TypographicGlyphCorners[1]);

                        for (int i = this.queryHeader + 1; i < this.wrapperCollection; i++)
                        {
                            list.Add(this.nextColor[i].TypographicFragmentCorners[3]);
                            list.Add(this.nextColor[i].TypographicFragmentCorners[2]);
                            list.Add(this.nextColor[i].TypographicFragmentCorners[0]);
                            list.Add(this.nextColor[i].TypographicFragmentCorners[1]);
                        }

                        list.Add(this.nextColor[this.wrapperCollection].Glyphs[0].TypographicGlyphCorners[3]);
                        list.Add(this.nextColor[this.wrapperCollection].Glyphs[this.activeFont].TypographicGlyphCorners[2]);
                        list.Add(this.nextColor[this.wrapperCollection].Glyphs[0].TypographicGlyphCorners[0]);
                        list.Add(this.nextColor[this.wrapperCollection].Glyphs[this.activeFont].TypographicGlyphCorners[1]);
                    }
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// Converts a device point to page coordinates and returns the first fragment whose corners
        /// contain it, with the first matching glyph in propStoreHeader; either stays -1 when
        /// nothing is hit.
        /// </summary>
        internal static int DeletePlugin(DeviceDesigner lastFont, PdfTextFragmentCollection lastPath, Point wrapperCount, out int propStoreHeader)
        {
            propStoreHeader = -1;
            int result = -1;
            PdfPoint pdfPoint = lastFont.ClonePackage(wrapperCount.X, wrapperCount.Y);
            int i = 0;

            while (i < lastPath.Count)
            {
                if (NetworkTree.PrintResource(lastPath[i].FragmentCorners, pdfPoint))
                {
                    result = i;
                    int j = 0;

                    while (j < lastPath[i].Glyphs.Count)
                    {
                        if (NetworkTree.PrintResource(lastPath[i].Glyphs[j].GlyphCorners, pdfPoint))
                        {
                            propStoreHeader = j;
                            break;
                        }
                        j++;
                    }

                    break;
                }

                i++;
            }

            return result;
        }

        /// <summary>
        /// Point-in-polygon test: a bounding box check rejects points quickly, then a ray cast
        /// along X toggles the flag at each edge crossed. For the square
        /// (0,0),(10,0),(10,10),(0,10) and point (5,5), the right edge crosses at x 10 &gt; 5 and
        /// toggles, while the left edge at x 0 does not, so the result is true.
        /// </summary>
        private static bool PrintResource(PdfPoint[] lastFont, PdfPoint lastPath)
        {
            double num = lastFont[0].X;
            double num2 = lastFont[0].X;
            double num3 = lastFont[0].Y;
            double num4 = lastFont[0].Y;

            int index;
            for (index = 1; index < lastFont.Length; ++index)
            {
                PdfPoint pdfPoint = lastFont[index];
                num = Math.Min(pdfPoint.X, num);
                num2 = Math.Max(pdfPoint.X, num2);
                num3 = Math.Min(pdfPoint.Y, num3);
                num4 = Math.Max(pdfPoint.Y, num4);
            }

            if (lastPath.X < num || lastPath.X > num2 || (lastPath.Y < num3 || lastPath.Y > num4))
            {
                return false;
            }

            bool flag = false;              
            int index2 = 0;
            
            for (int lastIndex = lastFont.Length - 1; index2 < lastFont.Length; index2++)
            {
                // The first comparison requires the edge to straddle the point's Y, which also
                // keeps the division from reaching a zero denominator.
                if (lastFont[index2].Y > lastPath.Y != lastFont[lastIndex].Y > lastPath.Y && lastPath.X < (lastFont[lastIndex].X - lastFont[index2].X)
                                                                                                           *
                                                                                                           (lastPath.Y - lastFont[index2].Y)
                                                                                                           / (lastFont[lastIndex].Y - lastFont[index2].Y) + lastFont[index2].X)
                    flag = !flag;
                lastIndex = index2;
            }
            return flag;
        }

        /// <summary>
        /// Converts four page corners to view points and builds the shape for one line: a closed
        /// quad for plain selection or Highlight, the edge from corner 0 to 1 for Underline and
        /// Squiggly, and for StrikeOut a line joining the midpoints of the 0-3 and 1-2 edges; any
        /// other type gives an empty path.
        /// </summary>
        private GraphicsPath SearchLine(PdfPoint lastFont, PdfPoint lastPath, PdfPoint wrapperCount, PdfPoint propStoreHeader)
        {
            PointF pointF = versionHandle.ReduceToolbar(lastFont.X, lastFont.Y);
            PointF pointF2 = versionHandle.ReduceToolbar(lastPath.X, lastPath.Y);
            PointF pointF3 = versionHandle.ReduceToolbar(wrapperCount.X, wrapperCount.Y);
            PointF pointF4 = versionHandle.ReduceToolbar(propStoreHeader.X, propStoreHeader.Y);

            var graphicsPath = new GraphicsPath();
            if (userDataPosition == (PdfTextMarkupAnnotationType)(-1) || userDataPosition == PdfTextMarkupAnnotationType.Highlight)
            {
                graphicsPath.AddLine(pointF, pointF2);
                graphicsPath.AddLine(pointF2, pointF3);
                graphicsPath.AddLine(pointF3, pointF4);
                graphicsPath.AddLine(pointF4, pointF);
            }
            else
            {
                switch (userDataPosition)
                {
                    case PdfTextMarkupAnnotationType.Underline:
                    case PdfTextMarkupAnnotationType.Squiggly:
                        graphicsPath.AddLine(pointF, pointF2);
                        break;
                    case PdfTextMarkupAnnotationType.StrikeOut:
                        PointF pointF5 = new PointF((pointF.X + pointF4.X) / 2f, (pointF.Y + pointF4.Y) / 2f);
                        PointF pointF6 = new PointF((pointF2.X + pointF3.X) / 2f, (pointF2.Y + pointF3.Y) / 2f);
                        graphicsPath.AddLine(pointF5, pointF6);
                        break;
                }
            }
            return graphicsPath;
        }

        /// <summary>
        /// Disposes every cached shape before clearing the list, since GraphicsPath holds native
        /// resources.
        /// </summary>
        private void DetachXmlFile()
        {
            for (int i = 0; i < this.filterInitialized.Count; i++)
            {
                filterInitialized[i].Dispose();
            }
            this.filterInitialized.Clear();
        }

        /// <summary>
        /// Releases the cached shapes when the base editor calls this hook.
        /// </summary>
        protected override void TestEditor()
        {
            DetachXmlFile();
        }
    }
}
