/*
 * Handles mouse and keyboard text selection over one rendered PDF page, and can turn that
 * selection into a text markup annotation. A left press in ExtractPlugin starts a drag and loads
 * the page's text fragments. Each move in RemoveCondition hit-tests the start and end points into
 * fragment and glyph indices (ExtractServer), rebuilds the selection shapes (DisconnectXmlFile)
 * and repaints the affected area (RebuildSelection). Release in ReplaceLine finishes the
 * selection: it stores the text for Ctrl+C and either adds an annotation or raises a selection
 * event. The four index fields and the cached path list are shared state, so every builder method
 * relies on ExtractServer having run first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;
using MivaFen.Annotations;
using MivaFen.Content;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
    //Text Selection Layout Class
    internal class ImageSet : ResourceLayout
    {
        /// <summary>
        /// True only between a left press that had a ConditionHelper and the following release;
        /// move and release do nothing while it is false.
        /// </summary>
        private bool previousFont;

        /// <summary>
        /// Page-view point where the drag started; reasonSet below is the latest drag point, and
        /// the two are equal until the mouse moves.
        /// </summary>
        private Point containerToken;
        private Point reasonSet;
        /// <summary>
        /// Control-space area painted by the last RebuildSelection, kept so the next repaint also
        /// covers where the old selection was drawn.
        /// </summary>
        private Rectangle idInitialized;

        /// <summary>
        /// Supplies the Fill brush and Outline pen used both for the on-screen overlay and for the
        /// annotation colour.
        /// </summary>
        private PathVisualAppearance categoryCount;
        /// <summary>
        /// Line-break threshold as a fraction of font size, used by FreeImage to decide whether two
        /// fragments sit on different lines.
        /// </summary>
        private double previousCaption = 0.3;

        private PdfTextFragmentCollection cancelSet;
        /// <summary>
        /// Markup type for the finished selection; Empty means plain text selection with no
        /// annotation.
        /// </summary>
        private PdfTextMarkupAnnotationType sessionLength;

        private int logInstance;
        private int optionsSet;
        private int parentReason;
        private int @lock;

        /// <summary>
        /// Selection shapes in page-view coordinates without the control offset; they own GDI
        /// resources, so DisconnectStub disposes them before clearing.
        /// </summary>
        private List<GraphicsPath> categoryInstance;

        /// <summary>
        /// Text of the last completed selection, copied to the clipboard on Ctrl+C.
        /// </summary>
        private string parentUri;

        internal ImageSet(PdfDocumentView previousFont, PathVisualAppearance containerToken, PdfTextMarkupAnnotationType reasonSet) : base(previousFont)
        {
            this.idInitialized = new Rectangle();

            this.categoryInstance = new List<GraphicsPath>();

            this.categoryCount = containerToken;
            this.sessionLength = reasonSet;

            this.parentUri = "";
        }

        /// <summary>
        /// Tests whether a control point falls inside the bounding box of any selection shape. The
        /// point is shifted back by ReplaceDomain/InsertStream because the shapes are stored
        /// without the offset that UnregisterSymbol adds when drawing. Bounding boxes, not exact
        /// shapes, are tested, and an empty path list always gives false.
        /// </summary>
        private bool DisposeCommand(Point previousFont)
        {
            bool attribute = false;

            Point referencedValue = new Point(previousFont.X - this.syncObjectInitialized.ReplaceDomain, previousFont.Y - this.syncObjectInitialized.InsertStream);

            for (int referenceId = 0; referenceId < this.categoryInstance.Count; referenceId++)
            {
                var initial = this.categoryInstance[referenceId].GetBounds();
                if (initial.Contains(referencedValue))
                {
                    attribute = true;
                    break;
                }
            }

            return attribute;
        }

        /// <summary>
        /// Ctrl+C copies the last completed selection text if there is any; every key event reports
        /// true whether or not it was handled.
        /// </summary>
        internal override bool ReduceTreeNode(KeyEventArgs previousFont)
        {
            if (previousFont.Control)
            {
                if (previousFont.KeyCode == Keys.C && !string.IsNullOrEmpty(this.parentUri))
                {
                    Clipboard.SetText(this.parentUri);
                }
            }

            return true;
        }

        /// <summary>
        /// Gives true for a non-left button pressed outside the selection. For any other case it
        /// gives true only when the drag start and latest drag point are equal, so a drag that
        /// moved gives false.
        /// </summary>
        internal override bool JoinAssistant(Point previousFont, MouseButtons containerToken)
        {
            bool exceptLatest = false;

            if ((containerToken != MouseButtons.Left) && (!this.DisposeCommand(previousFont)))
            {
                exceptLatest = true;
            }
            else
            {
                exceptLatest = this.containerToken.X == reasonSet.X && this.containerToken.Y == reasonSet.Y;
            }

            return exceptLatest;
        }

        /// <summary>
        /// A right click inside the current selection rebuilds its fragments and text from the
        /// stored indices and passes them to GenerateOutline; clicks elsewhere or with other
        /// buttons are ignored.
        /// </summary>
        internal override void ChangeCommand(ConditionHelper previousFont, Point containerToken, MouseButtons reasonSet)
        {
            if (this.DisposeCommand(containerToken))
            {
                if ((reasonSet == MouseButtons.Right))
                {
                    var backupEvent = this.AllocateReference();
                    string cookies = this.FreeImage(backupEvent);

                    PdfTextSelectEventArgs background = new PdfTextSelectEventArgs(this.syncObjectInitialized.ExitTextFile, backupEvent, cookies);
                    this.lastUrl.GenerateOutline(background);
                }
            }
        }

        /// <summary>
        /// Starts a new drag on left press: both points reset to the press point, every index is
        /// set to -1, and the old text and shapes are discarded. The page's fragments are loaded
        /// here, so later moves hit-test against this page. A null ConditionHelper leaves the state
        /// untouched and no drag starts.
        /// </summary>
        internal override void ExtractPlugin(ConditionHelper previousFont, Point containerToken, MouseButtons reasonSet)
        {
            if (reasonSet == MouseButtons.Left)
            {
                if (previousFont != null)
                {
                    this.previousFont = true;

                    this.containerToken = containerToken;
                    this.reasonSet = containerToken;

                    this.syncObjectInitialized = previousFont;

                    this.logInstance = this.optionsSet = -1;
                    this.parentReason = this.@lock = -1;

                    parentUri = "";

                    this.DisconnectStub();


                    var objectKey = this.lastUrl.Document.FormatToolbox(this.lastUrl, previousFont.ExitTextFile.Page);
                    this.cancelSet = objectKey.FreeSelection;
                }
            }
        }

        /// <summary>
        /// Updates the selection while dragging. The fragment check matters because ExtractServer
        /// and the builders index into cancelSet. The overlay is always drawn here (true), whatever
        /// the markup type, so the user sees feedback before release.
        /// </summary>
        internal override void RemoveCondition(ConditionHelper previousFont, Point containerToken, MouseButtons reasonSet)
        {
            if ((this.previousFont))
            {
                if ((this.cancelSet != null))
                {
                    containerToken = this.Uncheck(containerToken);

                    this.reasonSet = containerToken;
                    this.ExtractServer(this.containerToken, this.reasonSet);

                    var systemId = this.DisconnectXmlFile();
                    this.RebuildSelection(previousFont, systemId, true);
                }
            }
        }

        /// <summary>
        /// Finishes a drag. A release at the exact press point counts as a click and clears the
        /// selection. Otherwise the final indices, fragments and text are computed. Then either an
        /// annotation is built or a selection event is raised, depending on sessionLength.
        /// </summary>
        internal override void ReplaceLine(ConditionHelper previousFont, Point containerToken, MouseButtons reasonSet)
        {
            if ((!this.previousFont))
            {
                return;
            }

            this.previousFont = false;
            Rectangle proxyServer;

            // Point equality means no movement, so no range is selected; resetting indices makes
            // DisconnectXmlFile return an empty-sized rectangle and RebuildSelection repaints the
            // old area without a new selection.
            if ((this.containerToken.Equals(this.reasonSet)))
            {
                this.logInstance = this.optionsSet = -1;
                this.parentReason = this.@lock = -1;

                this.DisconnectStub();
            }
            else
            {
                containerToken = this.Uncheck(containerToken);
                this.reasonSet = containerToken;

                this.ExtractServer(this.containerToken, this.reasonSet);

                var backupEvent = this.AllocateReference();
                // Stored so a later Ctrl+C copies this text even after the drag state changes.
                this.parentUri = this.FreeImage(backupEvent);

                if ((this.sessionLength != PdfTextMarkupAnnotationType.Empty))
                {
                    PdfTextMarkupAnnotation element = new PdfTextMarkupAnnotation();

                    element.TextMarkupType = this.sessionLength;
                    // Quad points come from the same corner choices as the drawn shapes, so the
                    // annotation covers the same glyph range.
                    element.VisualQuadPoints = this.TestConfig();

                    switch (this.sessionLength)
                    {
                        // Highlight takes its colour from the fill brush, while the line-style
                        // markups below take theirs from the outline pen, matching how
                        // SplitActivator draws them (filled quad vs. single line).
                        case PdfTextMarkupAnnotationType.Highlight:
                            {
                                SolidBrush lineHeight = categoryCount.Fill;
                                if (lineHeight != null)
                                {
                                    element.TextMarkupColor = new PdfRgbColor(lineHeight.Color.R, lineHeight.Color.G, lineHeight.Color.B);
                                }
                            }
                        break;
                        case PdfTextMarkupAnnotationType.Squiggly:
                        case PdfTextMarkupAnnotationType.StrikeOut:
                        case PdfTextMarkupAnnotationType.Underline:
                            {
                                Pen queryKey = categoryCount.Outline;
                                if ((queryKey != null))
                                {
                                    element.TextMarkupColor = new PdfRgbColor(queryKey.Color.R, queryKey.Color.G, queryKey.Color.B);
                                }
                            }
                        break;
                    }

                    // An annotation is added only if at least one fragment was selected; with
                    // unresolved indices AllocateReference returns an empty collection.
                    if (backupEvent.Count > 0)
                    {
                        this.CloseDockingPane(element);
                    }
                }
                else
                {
                    PdfTextSelectEventArgs sender = new PdfTextSelectEventArgs(this.syncObjectInitialized.ExitTextFile, backupEvent, this.parentUri);
                    this.lastUrl.DetachAddin(sender);
                }
            }

            proxyServer = this.DisconnectXmlFile();
            // The overlay is drawn only for plain selection, so a markup drag leaves the page
            // repainted without the temporary shapes once the annotation has been handled.
            this.RebuildSelection(previousFont, proxyServer, (this.sessionLength == PdfTextMarkupAnnotationType.Empty));
        }

        /// <summary>
        /// Repaints the union of the previously painted area and the new selection area through an
        /// off-screen bitmap, then blits it to the control. containerToken is the new area in
        /// control coordinates; reasonSet says whether to draw the selection overlay on top.
        /// </summary>
        private void RebuildSelection(ConditionHelper previousFont, Rectangle containerToken, bool reasonSet)
        {
            if (!(this.idInitialized.IsEmpty))
            {
                if ((!this.idInitialized.Contains(containerToken)))
                {
                    this.idInitialized = Rectangle.Union(this.idInitialized, containerToken);
                }
            }
            else
            {
                this.idInitialized = containerToken;
            }

            // A zero width or height would make an invalid bitmap, so nothing is drawn and the
            // stored area keeps the union.
            if ((this.idInitialized.Width == 0) || (this.idInitialized.Height == 0))
            {
                return;
            }

            // Margin around the area so the outline stroke is not clipped: pen width plus 5.5,
            // truncated. For example, width 2 gives (int)7.5 = 7 pixels on each side.
            int dependencyService = 0;
            if ((this.categoryCount.Outline != null))
            {
                dependencyService = (int)(this.categoryCount.Outline.Width + 5.5);
            }

            // Example: area {X=100, Y=50, W=200, H=20} with margin 7 gives a 214x34 bitmap. The
            // translate below is (-93, -43), so control point (93, 43) lands at bitmap (0, 0), and
            // the bitmap is later drawn back at (93, 43).
            using (Bitmap category = new Bitmap(this.idInitialized.Width + 2 * dependencyService, this.idInitialized.Height + 2 * dependencyService, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics categoryEvidence = System.Drawing.Graphics.FromImage(category))
                {
                    categoryEvidence.TranslateTransform(-this.idInitialized.X + dependencyService, -this.idInitialized.Y + dependencyService);

                    // Renders the page content for the padded area into the bitmap first, so the
                    // overlay is painted over fresh page pixels rather than over the old
                    // selection.
                    this.syncObjectInitialized.UpdateOptions(categoryEvidence, new Rectangle(this.idInitialized.X - dependencyService, this.idInitialized.Y - dependencyService, this.idInitialized.Width + 2 * dependencyService, this.idInitialized.Height + 2 * dependencyService), false, null);

                    if (reasonSet)
                    {
                        this.UnregisterSymbol(categoryEvidence);
                    }
                }

                using (System.Drawing.Graphics temprm = this.lastUrl.CreateGraphics())
                {
                    temprm.DrawImageUnscaled(category, this.idInitialized.X - dependencyService, this.idInitialized.Y - dependencyService);
                }
            }

            // The new selection area becomes the old area for the next call, so the following
            // repaint also erases this selection.
            this.idInitialized = containerToken;
        }

        /// <summary>
        /// Draws all cached selection shapes as one combined path, shifted by the
        /// ReplaceDomain/InsertStream offset into control space. Winding fill mode keeps
        /// overlapping quads filled instead of leaving holes where they overlap. The fill is drawn
        /// before the outline so the stroke stays visible. Nothing is drawn without a
        /// ConditionHelper.
        /// </summary>
        internal override void UnregisterSymbol(System.Drawing.Graphics previousFont)
        {
            if (this.syncObjectInitialized != null)
            {
                using (Matrix loader = new Matrix(1, 0, 0, 1, this.syncObjectInitialized.ReplaceDomain, this.syncObjectInitialized.InsertStream))
                {
                    using (GraphicsPath moduleId = new GraphicsPath())
                    {
                        moduleId.FillMode = FillMode.Winding;

                        for (int referenceId = 0; referenceId < this.categoryInstance.Count; referenceId++)
                        {
                            moduleId.AddPath(this.categoryInstance[referenceId], false);
                        }

                        moduleId.Transform(loader);

                        if ((this.categoryCount.Fill != null))
                        {
                            previousFont.FillPath(this.categoryCount.Fill, moduleId);
                        }

                        if ((this.categoryCount.Outline != null))
                        {
                            previousFont.DrawPath(this.categoryCount.Outline, moduleId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// After the base handles the change, the cached shapes are rebuilt from the current
        /// indices so they match the new view state.
        /// </summary>
        internal override void ReplaceForm(int previousFont)
        {
            base.ReplaceForm(previousFont);

            var systemId = this.DisconnectXmlFile();
        }

        /// <summary>
        /// Hit-tests the drag start and the given end point into fragment and glyph indices and
        /// orders them so the start precedes the end. If either point misses every fragment, the
        /// previous indices stay as they were. A glyph index can still be -1 when the point is
        /// inside a fragment but outside all its glyphs.
        /// </summary>
        private void ExtractServer(Point previousFont, Point containerToken)
        {
            int categoryId;
            int categorySessionId = BatchBuildMenuItem(this.syncObjectInitialized, this.cancelSet, previousFont, out categoryId);

            int referenceId;
            int notificationId = BatchBuildMenuItem(this.syncObjectInitialized, this.cancelSet, containerToken, out referenceId);

            if (categorySessionId != -1 && notificationId != -1)
            {
                this.logInstance = categorySessionId;
                this.optionsSet = categoryId;

                this.parentReason = notificationId;
                this.@lock = referenceId;

                // Backward drag: for example, start (fragment 4, glyph 2) and end (fragment 1,
                // glyph 5) are swapped into start (1, 5) and end (4, 2).
                if (this.logInstance > this.parentReason)
                {
                    int indexId = this.logInstance;
                    this.logInstance = this.parentReason;
                    this.parentReason = indexId;

                    indexId = this.optionsSet;
                    this.optionsSet = this.@lock;
                    this.@lock = indexId;
                }
                else if (this.logInstance == this.parentReason && this.optionsSet > this.@lock)
                {
                    int categoryLength = this.optionsSet;
                    this.optionsSet = this.@lock;
                    this.@lock = categoryLength;
                }
            }
        }

        /// <summary>
        /// Rebuilds the cached selection shapes from the ordered indices and returns their
        /// control-space bounds. A single-fragment range gives one quad from the start glyph's
        /// leading corners (0, 3) to the end glyph's trailing corners (1, 2). A multi-fragment
        /// range gives the first fragment from the start glyph to its last glyph, every middle
        /// fragment whole, and the last fragment from glyph 0 to the end glyph. Bounds include the
        /// outline pen width. With any index at -1, the old shapes are kept and a zero-sized
        /// rectangle at the offset is returned.
        /// </summary>
        private Rectangle DisconnectXmlFile()
        {
            RectangleF channelID = Rectangle.Empty;

            if (this.logInstance != -1)
            {
                if (this.optionsSet != -1 && this.parentReason != -1 && this.@lock != -1)
                {
                    this.DisconnectStub();

                    using (Matrix loader = new Matrix())
                    {
                        if (this.logInstance == this.parentReason)
                        {
                            GraphicsPath moduleId = this.SplitActivator(this.cancelSet[this.logInstance].Glyphs[this.optionsSet].TypographicGlyphCorners[0], this.cancelSet[this.parentReason].Glyphs[this.@lock].TypographicGlyphCorners[1], this.cancelSet[this.parentReason].Glyphs[this.@lock].TypographicGlyphCorners[2], this.cancelSet[this.logInstance].Glyphs[this.optionsSet].TypographicGlyphCorners[3]);
                            this.categoryInstance.Add(moduleId);

                            channelID = moduleId.GetBounds(loader, this.categoryCount.Outline);
                        }
                        else
                        {
                            GraphicsPath requestHandler = this.SplitActivator(this.cancelSet[this.logInstance].Glyphs[this.optionsSet].TypographicGlyphCorners[0], this.cancelSet[this.logInstance].Glyphs[this.cancelSet[this.logInstance].Glyphs.Count - 1].TypographicGlyphCorners[1], this.cancelSet[this.logInstance].Glyphs[this.cancelSet[this.logInstance].Glyphs.Count - 1].TypographicGlyphCorners[2], this.cancelSet[this.logInstance].Glyphs[this.optionsSet].TypographicGlyphCorners[3]);
                            this.categoryInstance.Add(requestHandler);

                            channelID = requestHandler.GetBounds(loader, this.categoryCount.Outline);

                            for (int referenceId = this.logInstance + 1; referenceId < this.parentReason; referenceId++)
                            {
                                GraphicsPath assemblyPlugin = this.SplitActivator(this.cancelSet[referenceId].TypographicFragmentCorners[0], this.cancelSet[referenceId].TypographicFragmentCorners[1], this.cancelSet[referenceId].TypographicFragmentCorners[2], this.cancelSet[referenceId].TypographicFragmentCorners[3]);
                                this.categoryInstance.Add(assemblyPlugin);

                                channelID = RectangleF.Union(channelID, assemblyPlugin.GetBounds(loader, this.categoryCount.Outline));
                            }

                            GraphicsPath xmlId = this.SplitActivator(this.cancelSet[this.parentReason].Glyphs[0].TypographicGlyphCorners[0], this.cancelSet[this.parentReason].Glyphs[this.@lock].TypographicGlyphCorners[1], this.cancelSet[this.parentReason].Glyphs[this.@lock].TypographicGlyphCorners[2], this.cancelSet[this.parentReason].Glyphs[0].TypographicGlyphCorners[3]);
                            this.categoryInstance.Add(xmlId);

                            channelID = RectangleF.Union(channelID, xmlId.GetBounds(loader, this.categoryCount.Outline));
                        }
                    }
                }
            }

            // Left and top are truncated while width and height are rounded by adding 0.5; the
            // offset moves page-view bounds into control coordinates.
            return new Rectangle((int)(channelID.Left + this.syncObjectInitialized.ReplaceDomain), (int)(channelID.Top + this.syncObjectInitialized.InsertStream), (int)(channelID.Width + 0.5), (int)(channelID.Height + 0.5));
        }

        /// <summary>
        /// Collects the selected text as fragments using the same range rules as DisconnectXmlFile.
        /// Partial fragments are cut with ExtractTextFragment(start, count), and whole middle
        /// fragments are added as they are. Example: glyphs 2 to 5 of one fragment give count 5 - 2
        /// + 1 = 4. The collection is empty if any index is -1.
        /// </summary>
        private PdfTextFragmentCollection AllocateReference()
        {
            List<PdfTextFragment> attribute = new List<PdfTextFragment>();

            if (this.logInstance != -1)
            {
                if (this.optionsSet != -1 && this.parentReason != -1 && this.@lock != -1)
                {
                    if (this.logInstance == this.parentReason)
                    {
                        attribute.Add(this.cancelSet[this.logInstance].ExtractTextFragment(this.optionsSet, this.@lock - this.optionsSet + 1));
                    }
                    else
                    {
                        attribute.Add(this.cancelSet[this.logInstance].ExtractTextFragment(this.optionsSet, this.cancelSet[this.logInstance].Glyphs.Count - this.optionsSet));

                        for (int referenceId = this.logInstance + 1; referenceId < this.parentReason; referenceId++)
                        {
                            attribute.Add(this.cancelSet[referenceId]);
                        }

                        attribute.Add(this.cancelSet[this.parentReason].ExtractTextFragment(0, this.@lock + 1));
                    }
                }
            }

            return new PdfTextFragmentCollection(attribute);
        }

        /// <summary>
        /// Joins fragment texts, adding separators from geometry. A line break goes in when both
        /// corner 0 and corner 3 move vertically by more than 0.3 × the current fragment's font
        /// size (for size 10, more than 3 units). Otherwise, a space goes in when the horizontal
        /// gap from the previous fragment's corner 2 to this one's corner 0 exceeds the space
        /// width. Example: a gap of 4 with space width 2.5 adds a space.
        /// </summary>
        private string FreeImage(PdfTextFragmentCollection previousFont)
        {
            StringBuilder scrollOffset = new StringBuilder();

            for (int referenceId = 0; referenceId < previousFont.Count; referenceId++)
            {
                if (referenceId > 0)
                {
                    if ((Math.Abs(previousFont[referenceId - 1].FragmentCorners[0].Y - previousFont[referenceId].FragmentCorners[0].Y) > previousFont[referenceId].TransformedFontSize * this.previousCaption) &&
                        (Math.Abs(previousFont[referenceId - 1].FragmentCorners[3].Y - previousFont[referenceId].FragmentCorners[3].Y) > previousFont[referenceId].TransformedFontSize * this.previousCaption))
                    {
                        var expressionIdsections = scrollOffset.Append("\r\n");
                    }
                    else if (Math.Abs(previousFont[referenceId].FragmentCorners[0].X - previousFont[referenceId - 1].FragmentCorners[2].X) > previousFont[referenceId].GetSpaceWidth())
                    {
                        // A space is skipped only when the fragment already begins with one; an
                        // empty fragment text still gets the space.
                        if ((previousFont[referenceId].Text.Length == 0) || (previousFont[referenceId].Text[0] != ' '))
                        {
                            var actualSizes1343 = scrollOffset.Append(" ");
                        }
                    }
                }

                var loaderevent = scrollOffset.Append(previousFont[referenceId].Text);
            }

            return scrollOffset.ToString();
        }

        /// <summary>
        /// Builds the annotation quad points for the same quads DisconnectXmlFile draws, four
        /// points per quad in corner order 3, 2, 0, 1. Example: a three-fragment range yields 12
        /// points. Unresolved indices give an empty array.
        /// </summary>
        private PdfPoint[] TestConfig()
        {
            List<PdfPoint> content = new List<PdfPoint>();

            if ((this.logInstance != -1))
            {
                if ((this.optionsSet != -1) && (this.parentReason != -1) && (this.@lock != -1))
                {
                    if ((this.logInstance == this.parentReason))
                    {
                        content.Add(this.cancelSet[this.logInstance].Glyphs[this.optionsSet].TypographicGlyphCorners[3]);
                        content.Add(this.cancelSet[this.parentReason].Glyphs[this.@lock].TypographicGlyphCorners[2]);
                        content.Add(this.cancelSet[this.logInstance].Glyphs[this.optionsSet].TypographicGlyphCorners[0]);
                        content.Add(this.cancelSet[this.parentReason].Glyphs[this.@lock].TypographicGlyphCorners[1]);
                    }
                    else
                    {
                        content.Add(this.cancelSet[this.logInstance].Glyphs[this.optionsSet].TypographicGlyphCorners[3]);
                        content.Add(this.cancelSet[this.logInstance].Glyphs[this.cancelSet[this.logInstance].Glyphs.Count - 1].TypographicGlyphCorners[2]);
                        content.Add(this.cancelSet[this.logInstance].Glyphs[this.optionsSet].TypographicGlyphCorners[0]);
                        content.Add(this.cancelSet[this.logInstance].Glyphs[this.cancelSet[this.logInstance].Glyphs.Count - 1].TypographicGlyphCorners[1]);

                        for (int referenceId = this.logInstance + 1; referenceId < this.parentReason; referenceId++)
                        {
                            content.Add(this.cancelSet[referenceId].TypographicFragmentCorners[3]);
                            content.Add(this.cancelSet[referenceId].TypographicFragmentCorners[2]);
                            content.Add(this.cancelSet[referenceId].TypographicFragmentCorners[0]);
                            content.Add(this.cancelSet[referenceId].TypographicFragmentCorners[1]);
                        }

                        content.Add(this.cancelSet[this.parentReason].Glyphs[0].TypographicGlyphCorners[3]);
                        content.Add(this.cancelSet[this.parentReason].Glyphs[this.@lock].TypographicGlyphCorners[2]);
                        content.Add(this.cancelSet[this.parentReason].Glyphs[0].TypographicGlyphCorners[0]);
                        content.Add(this.cancelSet[this.parentReason].Glyphs[this.@lock].TypographicGlyphCorners[1]);
                    }
                }
            }

            return content.ToArray();
        }

        /// <summary>
        /// Converts a view point to page space and returns the index of the first fragment whose
        /// corner polygon contains it, or -1. idInitialized receives the first glyph within that
        /// fragment that contains the point, or -1. The search stops at the first matching fragment
        /// even if no glyph in it matches.
        /// </summary>
        internal static int BatchBuildMenuItem(ConditionHelper previousFont, PdfTextFragmentCollection containerToken, Point reasonSet, out int idInitialized)
        {
            idInitialized = -1;
            int result = -1;

            PdfPoint partId = previousFont.FindDatabase(reasonSet.X, reasonSet.Y);

            for (int pageIndex = 0; pageIndex < containerToken.Count; pageIndex++)
            {
                if (GenerateProcess(containerToken[pageIndex].FragmentCorners, partId))
                {
                    result = pageIndex;

                    for (int referenceId = 0; referenceId < containerToken[pageIndex].Glyphs.Count; referenceId++)
                    {
                        if (GenerateProcess(containerToken[pageIndex].Glyphs[referenceId].GlyphCorners, partId))
                        {
                            idInitialized = referenceId;
                            break;
                        }
                    }

                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Point-in-polygon test on page coordinates. A bounding-box check rejects far points
        /// cheaply, then an even-odd ray cast counts edges crossed to the right of the point; an
        /// odd count means inside. The array must hold at least one point.
        /// </summary>
        private static bool GenerateProcess(PdfPoint[] previousFont, PdfPoint containerToken)
        {
            double geometryCount = previousFont[0].X;
            double geometryCollection = previousFont[0].X;

            double geometryId = previousFont[0].Y;
            double geometryVersion = previousFont[0].Y;

            for (int referenceId = 1; referenceId < previousFont.Length; referenceId++)
            {
                PdfPoint point = previousFont[referenceId];

                geometryCount = Math.Min(point.X, geometryCount);
                geometryCollection = Math.Max(point.X, geometryCollection);
                geometryId = Math.Min(point.Y, geometryId);
                geometryVersion = Math.Max(point.Y, geometryVersion);
            }

            if (containerToken.X < geometryCount || containerToken.X > geometryCollection || containerToken.Y < geometryId || containerToken.Y > geometryVersion)
            {
                return false;
            }

            bool assets = false;

            for (int referenceId = 0, structure = previousFont.Length - 1; referenceId < previousFont.Length; structure = referenceId++)
            {
                // Only edges that straddle the point's Y pass this check, so the division below
                // never has equal Y values in its denominator.
                if ((previousFont[referenceId].Y > containerToken.Y) != (previousFont[structure].Y > containerToken.Y))
                {
                    // X where the edge meets the horizontal line through the point. For example,
                    // an edge from (0,0) to (0,10) with the point at (-1,5) gives X 0, so -1 < 0
                    // counts a crossing.
                    if (containerToken.X < (previousFont[structure].X - previousFont[referenceId].X) * (containerToken.Y - previousFont[referenceId].Y) / (previousFont[structure].Y - previousFont[referenceId].Y) + previousFont[referenceId].X)
                    {
                        assets = !assets;
                    }
                }
            }

            return assets;
        }

        /// <summary>
        /// Turns four page-space corners into one selection shape in page-view coordinates, with
        /// its style chosen by the markup type. Plain selection and Highlight give a closed quad.
        /// Underline and Squiggly give only the edge from corner 0 to corner 1. StrikeOut gives a
        /// line between the midpoints of the 0–3 and 1–2 edges. Any other type gives an empty path.
        /// </summary>
        private GraphicsPath SplitActivator(PdfPoint previousFont, PdfPoint containerToken, PdfPoint reasonSet, PdfPoint idInitialized)
        {
            PointF entityType = this.syncObjectInitialized.ProcessCondition(previousFont.X, previousFont.Y);
            PointF requestId = this.syncObjectInitialized.ProcessCondition(containerToken.X, containerToken.Y);
            PointF backupEvent = this.syncObjectInitialized.ProcessCondition(reasonSet.X, reasonSet.Y);
            PointF sessionComponent = this.syncObjectInitialized.ProcessCondition(idInitialized.X, idInitialized.Y);

            GraphicsPath mixing = new GraphicsPath();

            if (this.sessionLength == PdfTextMarkupAnnotationType.Empty || this.sessionLength == PdfTextMarkupAnnotationType.Highlight)
            {
                mixing.AddLine(entityType, requestId);
                mixing.AddLine(requestId, backupEvent);
                mixing.AddLine(backupEvent, sessionComponent);
                mixing.AddLine(sessionComponent, entityType);
            }
            else
            {
                switch (this.sessionLength)
                {
                    case PdfTextMarkupAnnotationType.Underline:
                    case PdfTextMarkupAnnotationType.Squiggly:
                        mixing.AddLine(entityType, requestId);
                    break;
                    case PdfTextMarkupAnnotationType.StrikeOut:
                        {
                            // Midpoint of the leading edge (corners 0 and 3); the next line takes
                            // the trailing edge (corners 1 and 2), so the line runs through the
                            // middle of the quad.
                            PointF midStart = new PointF((entityType.X + sessionComponent.X) / 2, (entityType.Y + sessionComponent.Y) / 2);
                            PointF midEnd = new PointF((requestId.X + backupEvent.X) / 2, (requestId.Y + backupEvent.Y) / 2);
                            mixing.AddLine(midStart, midEnd);
                        }
                    break;
                }
            }

            return mixing;
        }

        /// <summary>
        /// Disposes every cached shape before clearing the list, because each GraphicsPath holds an
        /// unmanaged GDI+ handle.
        /// </summary>
        private void DisconnectStub()
        {
            for (int referenceId = 0; referenceId < this.categoryInstance.Count; referenceId++)
            {
                this.categoryInstance[referenceId].Dispose();
            }

            this.categoryInstance.Clear();
        }

        /// <summary>
        /// Releases the cached selection shapes when the base class calls this hook.
        /// </summary>
        protected override void InsertStream()
        {
            this.DisconnectStub();
        }
    }
}
