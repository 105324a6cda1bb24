/*
 * Manages one page of the on-screen view: its rendered image tiles, the annotation objects over
 * it, and search highlights. FindFunction must run first after a zoom change, because it sets the
 * pixel size and origin that GenerateResource uses to lay out a 512-pixel tile grid, drop tiles
 * that left the screen and request new ones from the client's TileManager. The paint methods draw
 * in this order: border, tiles, highlights, annotations. SaveXmlFile, FormatMethod and
 * RemoveClient move a page through started, completed and cancelled rendering; tiles from the
 * previous zoom are kept and drawn rescaled until completion or cancellation releases them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Rendering;
using MivaFen.Graphics;
using System.Drawing;
using MivaFen.Rendering.Core;
using MivaFen.View.Content;
using System.ComponentModel;
using System.Globalization;
using System.Drawing.Printing;

namespace MivaFen.View.Win
{
    internal class ActivatorStream : LineTable
    {
        /// <summary>
        /// Orders pages by the index that each one's ConnectClient reports for it, so a sorted list
        /// follows document order.
        /// </summary>
        internal class DockingPaneEditor : IComparer<ActivatorStream>
        {
            public int Compare(ActivatorStream x, ActivatorStream y)
            {
                int index1 = x.ConnectClient.GetPageIndex(x);
                int index2 = y.ConnectClient.GetPageIndex(y);
                return index1 - index2;
            }
        }
        /// <summary>
        /// Set while tiles from an earlier zoom are kept for drawing. FindFunction sets it;
        /// completion or cancellation of a render clears it.
        /// </summary>
        private bool parentCaption;
        /// <summary>
        /// True once a render has completed. Only then does a later index change in FindFunction
        /// start keeping the old tiles.
        /// </summary>
        private bool rootLine;
        /// <summary>
        /// Tiles that GenerateResource moved out of dataPosition when a re-zoom started.
        /// QuoteWindow draws them rescaled, and SelectReference hands them back to the TileManager.
        /// </summary>
        protected Dictionary<long, ProjectContext> currentCaption;
        /// <summary>
        /// True from SaveXmlFile until that render completes or is cancelled.
        /// </summary>
        private bool querySet;
        /// <summary>
        /// Search results that ListDeployment highlights.
        /// </summary>
        private List<PdfVisualTextSearchResult> activeVersion;
        /// <summary>
        /// Annotation objects for this page, drawn after the tiles so they sit on top.
        /// </summary>
        private List<ToolboxTree> outputToken;

        private PdfVisualPage sessionToken;
        private int rootName;
        private int lastFont;

        private int managerSet;
        private int handlerHeader;

        /// <summary>
        /// Wraps each of the page's visual annotations in a ToolboxTree whose parent is this page.
        /// The page's annotation order is kept, and that order later sets both drawing order and
        /// hit-test order.
        /// </summary>
        internal ActivatorStream(PdfVisualPage page, MenuItemManager v)
        {
            this.sessionToken = page;
            this.valuesSet = v;

            this.querySet = false;
            this.wrapperSet = true;
            this.parentCaption = false;
            this.rootLine = false;

            this.currentCaption = new Dictionary<long, ProjectContext>();
            this.activeVersion = new List<PdfVisualTextSearchResult>();

            this.outputToken = new List<ToolboxTree>();
            for (int i = 0; i < page.VisualAnnotations.Count; i++)
            {
                ToolboxTree tree = ToolboxTree.TogglePlugin(page.VisualAnnotations[i], this);
                tree.ConnectClient = v;
                this.outputToken.Add(tree);
            }
        }
        #region Properties
        internal List<ToolboxTree> CloneRegistry
        {
            get { return this.outputToken; }
        }
        internal PdfVisualPage CloseDatabase
        {
            get { return this.sessionToken; }
        }
        internal int LoadConnection
        {
            get { return rootName; }
            set { rootName = value; }
        }
        internal int FreeTemplate
        {
            get { return lastFont; }
            set { lastFont = value; }
        }
        /// <summary>
        /// Width including the border. BuildPlugin draws one pixel outside each edge, so a page 800
        /// pixels wide spans 802 with its frame.
        /// </summary>
        internal int HideProject
        {
            get { return variableLength + 2; }
        }
        /// <summary>
        /// Height counterpart of HideProject, including the same two border pixels.
        /// </summary>
        internal int ProcessSymbol
        {
            get { return keywordsSet + 2; }
        }
        internal int BuildXmlFile
        {
            get { return managerSet; }
            set { managerSet = value; }
        }
        internal int ReplaceFile
        {
            get { return handlerHeader; }
            set { handlerHeader = value; }
        }
        /// <summary>
        /// Page area in page units, taken from the same visible box that FindFunction sizes the
        /// page from.
        /// </summary>
        internal override PdfStandardRectangle LoadPartition
        {
            get { return this.sessionToken.Page.VisibleBox; }
        }
        internal override int ShowDockingPane
        { 
            get { return this.sessionToken.Page.Rotation; }
        }
        #endregion

        #region Drawing functions
        /// <summary>
        /// Full paint of the page. When parentCaption is set, the page area is cleared to white and
        /// old tiles from currentCaption are drawn scaled by queryID over their AddVector. With
        /// queryID 150 and AddVector 100, a tile at offset 512 lands 768 pixels from HideStore. New
        /// tiles are then drawn unscaled on top. Otherwise each tile is drawn as is, or as a white
        /// rectangle while it has no image yet.
        /// </summary>
        internal override void QuoteWindow(Graphics g)
        {
            if (this.parentCaption)
            {
                g.FillRectangle(System.Drawing.Brushes.White, colorToken, nodeSet, variableLength, keywordsSet);
            }
            BuildPlugin(g);
            int i = DeployBuilder();
            if (this.parentCaption)
            {
                // Collects the union of the scaled old tiles. It starts from inverted sentinel
                // bounds so that the first Expand sets the box.
                BoundingBox boxFromPreviousRender = new BoundingBox(999999, 999999, -999999, -999999);
                // Holds the ratio of the last old tile drawn. With no old tiles it stays 0, which
                // takes the ratio < 1 branch below.
                float ratio = 0f;
                foreach (KeyValuePair<long, ProjectContext> pair in currentCaption)
                {
                    if (pair.Value.ExtractOptions != null)
                    {
                        ProjectContext context = pair.Value;
                        ratio =  (float)this.queryID / (float)context.AddVector;
                        int x = (int)(HideStore + ratio * context.NavigateView + 0.5);
                        int y = (int)(this.DeletePane + ratio * context.PrintMenu + 0.5);
                        int w = (int)(ratio * context.InsertBookmark + 0.5);
                        int h = (int)(ratio * context.ClearTemplate + 0.5);
                        g.DrawImage(pair.Value.ExtractOptions.IncreaseStream, x, y, w, h);

                        boxFromPreviousRender.Expand(x, y, x + w, y + h);
                    }
                }
                foreach (KeyValuePair<long, ProjectContext> pair in dataPosition[i])
                {
                    ProjectContext context = pair.Value;
                    if (pair.Value.ExtractOptions != null)
                    {
                        // New tiles with AttachPage unset are drawn here; the others are handled
                        // by the check below.
                        if (!pair.Value.AttachPage)
                        {
                            g.DrawImageUnscaled(pair.Value.ExtractOptions.IncreaseStream, HideStore + context.NavigateView, this.DeletePane + context.PrintMenu);
                        }
                    }
                }
                // Tiles with AttachPage set are tested against one box around all the scaled old
                // tiles, not each tile, so they are skipped on any overlap with that box.
                if (ratio < 1)
                {
                    //draw not rescaled old images in empty places
                    foreach (KeyValuePair<long, ProjectContext> pair in dataPosition[i])
                    {
                        ProjectContext context = pair.Value;
                        if (pair.Value.ExtractOptions != null)
                        {
                            if (pair.Value.AttachPage)
                            {
                                if (!boxFromPreviousRender.IntersectsWith(HideStore + context.NavigateView, this.DeletePane + context.PrintMenu, HideStore + context.NavigateView
                                    + context.InsertBookmark, this.DeletePane + context.PrintMenu + context.ClearTemplate))
                                {
                                    g.DrawImageUnscaled(pair.Value.ExtractOptions.IncreaseStream, HideStore + context.NavigateView, this.DeletePane + context.PrintMenu);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (KeyValuePair<long, ProjectContext> pair in dataPosition[i])
                {
                    ProjectContext context = pair.Value;
                    if (pair.Value.ExtractOptions != null)
                    {
                        g.DrawImageUnscaled(pair.Value.ExtractOptions.IncreaseStream, HideStore + context.NavigateView, this.DeletePane + context.PrintMenu);
                    }
                    else
                    {
                        g.FillRectangle(System.Drawing.Brushes.White, HideStore + context.NavigateView, this.DeletePane + context.PrintMenu, context.InsertBookmark, context.ClearTemplate);
                    }
                }
            }
            // Highlights and annotations are drawn after the tiles, across the whole client area,
            // so they stay on top.
            CopyStream(g, new Rectangle(0, 0, this.valuesSet.AvailableClientSize.Width, this.valuesSet.AvailableClientSize.Height));
            if (this.valuesSet.ShowAnnotations)
            {
                for (int j = 0; j < outputToken.Count; j++)
                {
                    outputToken[j].QuoteWindow(g);
                }
            }
        }

        /// <summary>
        /// Paints the page on a white background with every current tile scaled by queryID over its
        /// own AddVector. Annotations are drawn through their CleanAssembly rather than
        /// QuoteWindow. Unlike QuoteWindow, this method ignores parentCaption and currentCaption.
        /// </summary>
        internal void CleanAssembly(System.Drawing.Graphics g)
        {
            g.FillRectangle(System.Drawing.Brushes.White, colorToken, nodeSet, variableLength, keywordsSet);
            this.BuildPlugin(g);
            int i = DeployBuilder();
            float ratio = 0f;
            foreach (KeyValuePair<long, ProjectContext> pair in dataPosition[i])
            {
                if (pair.Value.ExtractOptions != null)
                {
                    ProjectContext context = pair.Value;
                    ratio = (float)this.queryID / (float)context.AddVector;
                    int x = (int)(this.HideStore + ratio * context.NavigateView + 0.5);
                    int y = (int)(this.DeletePane + ratio * context.PrintMenu + 0.5);
                    int w = (int)(ratio * context.InsertBookmark + 0.5);
                    int h = (int)(ratio * context.ClearTemplate + 0.5);
                    g.DrawImage(pair.Value.ExtractOptions.IncreaseStream, x, y, w, h);
                }
            }
            CopyStream(g, new Rectangle(0, 0, this.valuesSet.AvailableClientSize.Width, this.valuesSet.AvailableClientSize.Height));
            if (this.valuesSet.ShowAnnotations)
            {
                for (int j = 0; j < this.outputToken.Count; j++)
                {
                    this.outputToken[j].CleanAssembly(g);
                }
            }
        }

        /// <summary>
        /// Paints tiles that have just finished straight onto the control instead of waiting for a
        /// full paint. Painting is skipped once the control is disposed or when ExtractOptions
        /// rejects the client size, though FormatMethod still runs in the second case. A context is
        /// painted only if it is still in dataPosition for the given index and its ResolveTeltanex
        /// matches ConnectFile, so tiles dropped or re-requested meanwhile are skipped.
        /// </summary>
        internal override void FreeDatabase(IEnumerable<ProjectContext> ContextsToDraw, bool redrawTree1_WithIncompletePartitions, int rotationDegree, object visual)
        {
            if (this.valuesSet != null)
            {
                if (!this.valuesSet.IsControlDisposed)
                {
                    Size clientSize = this.valuesSet.AvailableClientSize;

                    if (this.ExtractOptions(clientSize.Width, clientSize.Height))
                    {
                        using(Graphics g = this.valuesSet.CreateControlGraphics())  
                        {
                            ComponentType selctedField = this.valuesSet.ActiveInteractionHandler as ComponentType;
                            foreach (ProjectContext context in ContextsToDraw)
                            {
                                if (dataPosition[rotationDegree].ContainsKey(context.CleanDialog))
                                {
                                    if (context.ResolveTeltanex == ConnectFile)
                                    {
                                        Rectangle area = new Rectangle(HideStore + context.NavigateView, this.DeletePane + context.PrintMenu, context.InsertBookmark, context.ClearTemplate);
                                        // Clipping to the tile keeps the selection overlay,
                                        // highlights and annotations inside it. Restore below
                                        // undoes the clip before the next tile.
                                        System.Drawing.Drawing2D.GraphicsState state = g.Save();
                                        g.SetClip(area);

                                        g.DrawImageUnscaled(context.ExtractOptions.IncreaseStream, area.Left, area.Top);
                                        if (selctedField != null)
                                        {
                                            // The selection overlay is drawn only when the active
                                            // ComponentType handler belongs to this page.
                                            if (selctedField.ExtractStub == this)
                                            {
                                                selctedField.RebuildImage(g);
                                            }
                                        }
                                        this.CopyStream(g, area);

                                        for (int j = 0; j < outputToken.Count; j++)
                                        {
                                            outputToken[j].ExtractStub(g, area, false);
                                        }

                                        g.Restore(state);

                                    }
                                }
                            }
                        }
                    }
                    // Passing the flag on lets FormatMethod dispose rejected contexts and finish
                    // the render once nothing is pending.
                    if (redrawTree1_WithIncompletePartitions)
                    {
                        FormatMethod(ContextsToDraw, true, rotationDegree);
                    }
                }
            }
        }

        /// <summary>
        /// Redraws the tiles that intersect area, then widens the area to the union of those tiles
        /// so highlights and annotations are repainted over every pixel the tiles just covered. For
        /// example, area (100,100,50,50) crossing a tile at (0,0,512,512) repaints overlays over
        /// (0,0,512,512). Only focusedAnnotationTag is drawn selected, and only when showSelected
        /// is true.
        /// </summary>
        internal void ExtractStub(Graphics g, Rectangle area, bool showSelected, ToolboxTree focusedAnnotationTag)
        {
            Rectangle allAnnotationsScreenRactangle = Rectangle.Empty;
            int i = DeployBuilder();
            foreach (KeyValuePair<long, ProjectContext> pair in dataPosition[i])
            {
                var context = pair;
                Rectangle imageRectangle = new Rectangle(HideStore + context.Value.NavigateView, this.DeletePane + context.Value.PrintMenu, context.Value.InsertBookmark, context.Value.ClearTemplate);
                if (area.IntersectsWith(imageRectangle))
                {
                    if (context.Value.ExtractOptions != null)
                    {
                        g.DrawImageUnscaled(context.Value.ExtractOptions.IncreaseStream, HideStore + context.Value.NavigateView, this.DeletePane + context.Value.PrintMenu);
                        // The first tile replaces the empty start rectangle rather than being
                        // unioned with it. Rectangle.Union with Rectangle.Empty would stretch the
                        // result to the origin.
                        if (allAnnotationsScreenRactangle.IsEmpty)
                        {
                            allAnnotationsScreenRactangle = imageRectangle;
                        }
                        else
                        {
                            allAnnotationsScreenRactangle = Rectangle.Union(imageRectangle, allAnnotationsScreenRactangle);
                        }
                    }
                }
            }
            allAnnotationsScreenRactangle = Rectangle.Union(allAnnotationsScreenRactangle, area);
            this.BuildPlugin(g);
            CopyStream(g, allAnnotationsScreenRactangle);
            for (int j = 0; j < outputToken.Count; j++)
            {
                outputToken[j].ExtractStub(g, allAnnotationsScreenRactangle, showSelected && (outputToken[j] == focusedAnnotationTag));
            }

        }

        /// <summary>
        /// Draws a one-pixel black frame just outside the page. It starts one pixel left of and
        /// above the page, and DrawRectangle's extra pixel in width and height puts the other two
        /// sides one pixel past the far edges.
        /// </summary>
        internal void BuildPlugin(Graphics g)
        {
            g.DrawRectangle(System.Drawing.Pens.Black, colorToken - 1, nodeSet - 1, variableLength + 1, keywordsSet + 1);
        }

        internal void ClosePartition(Graphics g)
        {
        }

        private void CopyStream(Graphics graph, Rectangle screenArea)
        {
            ListDeployment(graph, screenArea);
        }
        #endregion

        /// <summary>
        /// Prepares the page for index i at the given zoom and counts the change in versionList.
        /// Pixel size and origin come from the renderer's box for the visible box at UserUnit times
        /// zoom: a box of [10, 20, 810, 1020] gives 800 by 1000 pixels, with origin (10, 20) stored
        /// in containerToken and session. Annotations receive the same values.
        /// </summary>
        internal override void FindFunction(int i, double zoom)
        {
            this.versionList++;
            // Must be evaluated before queryID is overwritten, because it compares the new index
            // with the previous one.
            this.parentCaption = this.parentCaption || ((i != this.queryID) && this.rootLine);
            this.queryID = i;

            var page = this.sessionToken.Page;
            int[] ao = PdfPageRenderer.GetImageBoxForVisual(page.VisibleBox, page.Rotation, page.UserUnit * zoom, page.UserUnit * zoom);

            this.variableLength = ao[2] - ao[0];
            this.keywordsSet = ao[3] - ao[1];

            containerToken = ao[0];
            session = ao[1];

            for (int k = 0; k < outputToken.Count; k++)
            {
                outputToken[k].FindFunction(i, zoom);
            }
        }

        /// <summary>
        /// Lays a 512-pixel grid over the page and keeps the cells that ExtractOptions accepts. A
        /// page of 1100 by 600 pixels gives 3 columns and 2 rows, with the last column 76 wide and
        /// the last row 88 high. The new set is compared by key with dataPosition[i]: tiles that
        /// drop out go back to the TileManager, tiles already held are left alone, and only new
        /// keys are requested. Annotations then run the same pass for each of their DisposeFile
        /// indices.
        /// </summary>
        internal override void GenerateResource(int i, int zoom, int r, int _rotation)
        {
            const int tilesize = 512;
            Dictionary<long, ProjectContext> screenCount = new Dictionary<long, ProjectContext>();

            // Rounds up so that a partial last row or column still gets a tile.
            int c = (this.keywordsSet + tilesize - 1) / tilesize;
            int m = (this.variableLength + tilesize - 1) / tilesize;

            for (int j = 0; j < c; j++)
            {
                for (int k = 0; k < m; k++)
                {
                    int l = k * tilesize;
                    int t = j * tilesize;
                    int w = Math.Min(this.variableLength - l, tilesize);
                    int h = Math.Min(this.keywordsSet - t, tilesize);

                    if (ExtractOptions(l + this.colorToken, t + this.nodeSet, w, h, 0, 0, r, _rotation))
                    {
                        ProjectContext eee = new ProjectContext(this, i, zoom, j, k, w, h);
                        screenCount.Add(eee.CleanDialog, eee);
                    }
                }
            }

            // At the start of a re-zoom, the current tiles move to currentCaption for scaled
            // drawing and dataPosition[i] is emptied, so every tile for the new zoom is requested.
            // The Count check moves tiles only once per re-zoom, so later passes keep the first
            // saved set.
            if (this.parentCaption)
            {
                if (this.currentCaption.Count == 0)
                {
                    foreach (KeyValuePair<long, ProjectContext> pair in this.dataPosition[i])
                    {
                        this.currentCaption[pair.Key] = pair.Value;
                    }
                    dataPosition[i].Clear();
                }
            }

            // Sized for the larger of the two sets so the same array can hold the old keys here
            // and the new keys below. Iterating a copy of the keys allows entries to be removed
            // from the dictionary, which removing during enumeration would not.
            long[] oldKeys = new long[Math.Max(this.dataPosition[i].Count, screenCount.Count)];
            this.dataPosition[i].Keys.CopyTo(oldKeys, 0);

            for (int j = this.dataPosition[i].Count - 1; j >= 0; j--)
            {
                if (!screenCount.ContainsKey(oldKeys[j]))
                {
                    valuesSet.TileManager.IncreaseStream.ProcessResource(this.dataPosition[i][oldKeys[j]]);
                    this.dataPosition[i].Remove(oldKeys[j]);
                }
            }

            // Only the first screenCount.Count slots are read below, so old keys left beyond them
            // do not matter.
            screenCount.Keys.CopyTo(oldKeys, 0);

            for (int j = screenCount.Count - 1; j >= 0; j--)
            {
                if (this.dataPosition[i].ContainsKey(oldKeys[j]))
                {
                    screenCount.Remove(oldKeys[j]);
                }
            }

            // Device scale for rendering is ScaledZoom percent times DPI over 72 points per inch,
            // so 100 percent at 96 DPI gives about 1.333.
            double actualZoomX = valuesSet.ScaledZoom / 100.0 * valuesSet.ActiveDpi / 72.0;

            // Only tiles not already held are requested, and each pair the TileManager returns is
            // stored under its key.
            foreach (KeyValuePair<long, ProjectContext> pair in this.valuesSet.TileManager.ReplaceEmulator(this, screenCount, this.messageMap, 0, actualZoomX, actualZoomX))
            {
                this.dataPosition[i][pair.Key] = pair.Value;

            }

            for (int k = 0; k < outputToken.Count; k++)
            {
                for (int t = 0; t < outputToken[k].DisposeFile; t++)
                {
                    outputToken[k].GenerateResource(t, zoom, r, _rotation);
                }
            }
        }

        /// <summary>
        /// Runs the base step, then the same step for each annotation index, and finally releases
        /// the tiles kept from the previous zoom.
        /// </summary>
        internal override void InsertConnection(int rotationDegree)
        {
            base.InsertConnection(rotationDegree);

            for (int k = 0; k < outputToken.Count; k++)
            {
                for (int t = 0; t < outputToken[k].DisposeFile; t++)
                {
                    outputToken[k].InsertConnection(t);
                }
            }

            SelectReference();
        }

        /// <summary>
        /// Hands every kept old tile back to the TileManager and forgets it. Called on completion,
        /// on cancellation and from InsertConnection.
        /// </summary>
        private void SelectReference()
        {
            foreach (KeyValuePair<long, ProjectContext> pair in this.currentCaption)
            {
                this.valuesSet.TileManager.IncreaseStream.ProcessResource(pair.Value);
            }
            this.currentCaption.Clear();
        }

        /// <summary>
        /// Returns the share of the page's pixel area that lies inside the client area: the overlap
        /// runs from the larger of each near edge and 0 to the smaller of each far edge and the
        /// client size, divided by page area. A page at x -100, 400 wide and 200 high, fully inside
        /// vertically in a 500-wide client, gives 300 × 200 / 80000 = 0.75.
        /// </summary>
        internal double ReplaceResource(Size clientSize)
        {
            int maxX = Math.Max(this.colorToken, 0);
            int maxY = Math.Max(this.nodeSet, 0);
            int minX = Math.Min(this.colorToken + this.variableLength, clientSize.Width);
            int minY = Math.Min(this.nodeSet + this.keywordsSet, clientSize.Height);
            return (double)((minX - maxX) * (minY - maxY)) / (double)(this.variableLength * this.keywordsSet);

        }
        /// <summary>
        /// Converts a page-space rectangle to pixels relative to the page's top-left corner. Each
        /// axis is scaled by pixel size over page size, and width and height are rounded to
        /// nearest.
        /// </summary>
        internal Rectangle BatchBuildMenuItem(PdfVisualRectangle rect)
        {
            Point location = this.CleanSelection(rect.Left, rect.Top);
            int width = (int)(this.variableLength * rect.Width / sessionToken.Page.Width + 0.5);
            int height = (int)(this.keywordsSet * rect.Height / sessionToken.Page.Height + 0.5);
            return new Rectangle(location.X, location.Y, width, height);
        }

        /// <summary>
        /// Scales page units to pixels relative to the page's own origin, rounding to nearest: with
        /// 800 pixels over a 400-wide page, x 100 maps to 200. Callers add colorToken and nodeSet
        /// to get screen positions, as ListDeployment does.
        /// </summary>
        internal Point CleanSelection(double x, double y)
        {
            int i = (int)(this.variableLength * x / this.sessionToken.Page.Width + 0.5);
            int j = (int)(this.keywordsSet * y / this.sessionToken.Page.Height + 0.5);
            return new Point(i, j);
        }

        internal PointF CleanFile(double x, double y)
        {
            float i = (float)(this.variableLength * x / this.sessionToken.Page.Width + 0.5);
            float j = (float)(this.keywordsSet * y / this.sessionToken.Page.Height + 0.5);
            return new PointF(i, j);
        }

        /// <summary>
        /// Inverse of CleanSelection for screen coordinates. It subtracts the page origin first,
        /// then scales pixels back to page units without rounding: with 800 pixels over 400 units
        /// and colorToken 50, x 250 maps to 100.
        /// </summary>
        internal PdfPoint ResolveSelection(float x, float y)
        {
            double i = this.sessionToken.Page.Width * (x - this.colorToken) / this.variableLength;
            double j = this.sessionToken.Page.Height * (y - this.nodeSet) / this.keywordsSet;
            return new PdfPoint(i, j);
        }

        /// <summary>
        /// Maps both corners back to page space and derives width and height from them.
        /// </summary>
        internal PdfVisualRectangle CloseFunction(Rectangle rect)
        {
            PdfPoint tl = this.ResolveSelection(rect.Left, rect.Top);
            PdfPoint br = this.ResolveSelection(rect.Left + rect.Width, rect.Top + rect.Height);
            return new PdfVisualRectangle(tl.X, tl.Y, br.X - tl.X, br.Y - tl.Y);
        }
        #region ImplementingProgressive
        /// <summary>
        /// While messageMap.JoinLine is above zero, contexts that SearchQueue does not accept are
        /// disposed. The render completes when nothing is pending, a redraw flag is passed and a
        /// render is in progress. Completion releases the kept old tiles, sets rootLine so a later
        /// index change keeps tiles again, and reports the page index to the client.
        /// </summary>
        protected override void FormatMethod(IEnumerable<ProjectContext> ContextsToDraw, bool redrawTree1_WithIncompletePartitions, int rotationDegree)
        {
            if (this.messageMap.JoinLine > 0)
            {
                foreach (ProjectContext context in ContextsToDraw)
                {
                    if (!this.messageMap.SearchQueue(context))
                    {
                        context.Dispose();
                    }
                }
            }
            if ((this.messageMap.JoinLine == 0) && redrawTree1_WithIncompletePartitions && (this.valuesSet != null) && this.querySet)
            {
                this.SelectReference();
                this.rootLine = true;
                this.querySet = false;
                this.parentCaption = false;
                this.valuesSet.OnPageRenderingCompleted(this.valuesSet.GetPageIndex(this));
            }
        }
        #endregion
        /// <summary>
        /// Marks a render as started. Clearing rootLine stops an index change during this render
        /// from keeping tiles again.
        /// </summary>
        internal void SaveXmlFile()
        {
            this.rootLine = false;
            this.querySet = true;
            if (this.valuesSet != null)
            {
                this.valuesSet.OnPageRenderingStarted(this.valuesSet.GetPageIndex(this));
            }
        }

        /// <summary>
        /// Cancels a render in progress: releases kept tiles, resets every state flag and reports
        /// the cancellation. Does nothing when no render is in progress.
        /// </summary>
        internal void RemoveClient()
        {
            if (this.valuesSet != null)
            {
                if (this.querySet)
                {
                    this.SelectReference();
                    this.rootLine = false;
                    this.parentCaption = false;
                    this.querySet = false;
                    this.valuesSet.OnPageRenderingCancelled(this.valuesSet.GetPageIndex(this));
                }
            }
        }
        /// <summary>
        /// Hit-tests from the last annotation down, so the one drawn last, on top, wins. A hit is
        /// then dropped if its kind is hidden: MenuService items need ShowFormFields and others
        /// need ShowAnnotations. A dropped hit does not fall through to annotations below it.
        /// </summary>
        internal ToolboxTree GenerateConfig(int v1, int p)
        {
            ToolboxTree annotationToHit = null;
            for (int i = outputToken.Count - 1; i >= 0; i--)
            {
                if (outputToken[i].CleanTreeNode(v1, p))
                {
                    annotationToHit = outputToken[i];
                    break;
                }
            }
            if (annotationToHit != null)
            {
                if ((annotationToHit is MenuService) && (!this.valuesSet.ShowFormFields))
                {
                    annotationToHit = null;
                }
                if ((!(annotationToHit is MenuService)) && (!this.valuesSet.ShowAnnotations))
                {
                    annotationToHit = null;
                }

            }
            return annotationToHit;
        }
        /// <summary>
        /// Collects the annotations that PublishEditor reports for the area, in drawing order,
        /// filtered by the same visibility rule as GenerateConfig.
        /// </summary>
        internal List<ToolboxTree> ReduceDevice(Rectangle screenActiveArea)
        {
            List<ToolboxTree> result = new List<ToolboxTree>();
            for (int i = 0; i < this.outputToken.Count; i++)
            {
                if (this.outputToken[i].PublishEditor(screenActiveArea))
                {
                    if (((this.outputToken[i] is MenuService) && this.valuesSet.ShowFormFields) || (!(this.outputToken[i] is MenuService) && this.valuesSet.ShowAnnotations))
                    {
                        result.Add(this.outputToken[i]);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Builds the bounding rectangle of the given annotations from their HideStore, DeletePane,
        /// UncheckSolution and OpenTextFile values. With no annotations the sentinels remain,
        /// giving origin (999999, 999999) and width and height of -1999998.
        /// </summary>
        internal Rectangle DeployVector(IEnumerable<ToolboxTree> activeAnnotations)
        {
            int minX = 999999;
            int maxX = -999999;
            int minY = 999999;
            int maxY = -999999;
            foreach (ToolboxTree a in activeAnnotations)
            {

                if (a.HideStore < minX)
                {
                    minX = a.HideStore;
                }
                if (a.DeletePane < minY)
                {
                    minY = a.DeletePane;
                }
                if (a.HideStore + a.UncheckSolution > maxX)
                {
                    maxX = a.HideStore + a.UncheckSolution;
                }
                if (a.DeletePane + a.OpenTextFile > maxY)
                {
                    maxY = a.DeletePane + a.OpenTextFile;
                }
            }
            return new Rectangle(minX, minY, maxX - minX, maxY - minY);
        }

        /// <summary>
        /// Clears the annotation's AllocateFile before removing it from this page.
        /// </summary>
        internal void DeployAssembly(ToolboxTree a)
        {
            a.AllocateFile = null;
            outputToken.Remove(a);
        }

        /// <summary>
        /// Clears AllocateFile on every annotation before emptying the list.
        /// </summary>
        internal void RebuildConfig()
        {
            for (int i = 0; i < outputToken.Count; i++)
            {
                outputToken[i].AllocateFile = null;
            }
            
            outputToken.Clear();
        }

        /// <summary>
        /// Fills all search highlights as one path. Each result is mapped to page pixels, shifted
        /// by the page origin and clipped to the area. Winding fill keeps overlapping rectangles
        /// filled, where the default alternate mode would leave the overlaps unfilled. Highlights
        /// are drawn only when the client is a PdfDocumentView, whose colour they use.
        /// </summary>
        private void ListDeployment(Graphics screenGraphics, Rectangle clipRectangle)
        {
            PdfDocumentView v = this.valuesSet as PdfDocumentView;
            if (v != null)
            {
                using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(v.TextSearchResultColor))
                {
                    using (System.Drawing.Drawing2D.GraphicsPath selectedResultHighlight = new System.Drawing.Drawing2D.GraphicsPath())
                    {
                        selectedResultHighlight.FillMode = System.Drawing.Drawing2D.FillMode.Winding;
                        for (int k = 0; k < activeVersion.Count; k++)
                        {
                            Rectangle visualrectangle = BatchBuildMenuItem(activeVersion[k].TypographicVisualBounds);
                            visualrectangle.X += colorToken;
                            visualrectangle.Y += nodeSet;
                            visualrectangle.Intersect(clipRectangle);
                            if (!visualrectangle.IsEmpty)
                            {
                                selectedResultHighlight.AddRectangle(visualrectangle);
                            }
                        }
                        screenGraphics.FillPath(brush, selectedResultHighlight);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the highlights with this single result; the return value is always false.
        /// </summary>
        internal bool GenerateDeployment(PdfVisualTextSearchResult PdfVisualTextSearchResult)
        {
            this.activeVersion.Clear();
            this.activeVersion.Add(PdfVisualTextSearchResult);
            return false;
        }

        /// <summary>
        /// Replaces the highlights with the items of the given list.
        /// </summary>
        internal void RegisterVector(List<PdfVisualTextSearchResult> pdfVisualTextSearchResultList)
        {
            this.activeVersion.Clear();
            this.activeVersion.AddRange(pdfVisualTextSearchResultList);
        }

        internal void DeleteConnection()
        {
            this.activeVersion.Clear();
        }
        /// <summary>
        /// Runs once, guarded by reasonSet. It disposes every tile in every dataPosition
        /// dictionary, then detaches and disposes each annotation and drops the list.
        /// </summary>
        protected override void DeployReference(bool disposing)
        {
            if (!reasonSet)
            {
                foreach (Dictionary<long, ProjectContext> renderedImage in dataPosition)
                {
                    foreach (KeyValuePair<long, ProjectContext> pair in renderedImage)
                    {
                        pair.Value.Dispose();
                    }
                    renderedImage.Clear();
                }
                for (int i = 0; i < outputToken.Count; i++)
                {
                    outputToken[i].AllocateFile = null;
                    outputToken[i].Dispose();
                }
                outputToken.Clear();
                outputToken = null;

                reasonSet = true;
            }

        }
    }

    /// <summary>
    /// Resource name constants: the file name is appended to the shared prefix to form the full
    /// embedded resource name.
    /// </summary>
    internal class WindowEventArgs
    {
        internal const string reasonSet = "MivaFen.View.MivaFen.Viewers2.WinForms.Resources.";
        internal const string wrapperSet = reasonSet + "loading.gif";
    }

    /// <summary>
    /// Type converter that offers exactly four page layouts as the only allowed standard values. A
    /// string maps to a layout by comparison with each layout's ToString, and the match returned is
    /// the instance held by this converter. Unmatched input goes to the base converter.
    /// </summary>
    internal class DirectoryLoader : System.ComponentModel.TypeConverter
    {
        private Layouts.PdfPageDisplayLayout[] reasonSet = new Layouts.PdfPageDisplayLayout[] { new Layouts.PdfColumnBasedPageDisplayLayout(0), new Layouts.PdfColumnBasedPageDisplayLayout(1), new Layouts.PdfRowBasedPageDisplayLayout(), new Layouts.PdfFixedGridPageDisplayLayout() };

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string sz = value as string;
            Layouts.PdfPageDisplayLayout result = reasonSet.Where(x => x.ToString() == sz).FirstOrDefault();
            if (result != null)
            {
                return result;
            }
            return base.ConvertFrom(context, culture, value);
        }
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(reasonSet);
        }

    }
    /// <summary>
    /// Adds nothing to MenuToken; the view is passed straight to the base constructor.
    /// </summary>
    internal class Package : MenuToken
    {
        internal Package(PdfDocumentView value)
            : base(value)
        {
        }
    }
}
