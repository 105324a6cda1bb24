/*
 * Represents one page of the document view as a pane. It turns the page's visible box into a pixel
 * size and splits that area into 512-pixel tiles, held in the base class's per-index dictionaries.
 * It draws those tiles together with a one-pixel border, search highlights and the page's
 * annotation objects. ViewActivator must run before FormatCommand, because it sets the width and
 * height the tile grid is built from. When the scale value changes while dataLength is set, the
 * old tiles are parked in pathPosition and drawn stretched until BuildBookmark hands them back to
 * the registry.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.View.Content;
namespace MivaFen.View.Win
{
    using Graphics = System.Drawing.Graphics;

    internal class OutlineSet : PaneAttribute
    {
        /// <summary>
        /// Set when ViewActivator sees a new scale value while dataLength is true, and it stays set
        /// until SaveAspect or DisableClient clears it. While it is set, painting stretches the
        /// parked tiles in pathPosition.
        /// </summary>
        private bool childNode;
        private bool dataLength;
        /// <summary>
        /// Tiles moved out of the cache by FormatCommand after a scale change, keyed the same way
        /// as the cache. They are drawn scaled and are released only by BuildBookmark.
        /// </summary>
        protected Dictionary<long, OutlineInfo> pathPosition;
        /// <summary>
        /// Set by RegisterProject. SaveAspect or DisableClient then consumes it, and each clears
        /// it, so only one of them runs its release branch.
        /// </summary>
        private bool fontLength;
        private List<PdfVisualTextSearchResult> activeColor;
        /// <summary>
        /// One StoreScope per page annotation, in the page's annotation order. Drawing follows list
        /// order, so later entries paint on top.
        /// </summary>
        private List<StoreScope> wrapperCount;
        private PdfVisualPage propStoreSet;
        private int timerSet;
        private int handlerHeader;
        internal OutlineSet(PdfVisualPage dataSet, PdfDocumentView keywordsList)
        {
            propStoreSet = dataSet;
            previousQuery = keywordsList;
            fontLength = false;
            this.keywordsList = true;
            childNode = false;
            dataLength = false;
            pathPosition = new Dictionary<long, OutlineInfo>();
            activeColor = new List<PdfVisualTextSearchResult>();
            wrapperCount = new List<StoreScope>();
            for (int dataSet1
                    = 0; dataSet1 < dataSet.VisualAnnotations.Count; dataSet1++)
            {
                var valuesHandle
                    = StoreScope.UpdateWindow(dataSet.VisualAnnotations[dataSet1], this);
                valuesHandle.DisposeNode = keywordsList;
                wrapperCount.Add(valuesHandle);
            }
        }
        internal List<StoreScope> FreeWindow
        {
            get { return wrapperCount; }
        }
        internal PdfVisualPage RegisterImage
        {
            get { return propStoreSet; }
        }
        internal int ConnectToolbox
        {
            get { return timerSet; }
            set { timerSet = value; }
        }
        internal int QuoteToolbox
        {
            get { return handlerHeader; }
            set { handlerHeader = value; }
        }
        /// <summary>
        /// Pixel width plus the one-pixel border that InsertMemory draws on each side, so a
        /// 600-pixel page gives 602.
        /// </summary>
        internal int OpenOptions
        {
            get { return activeContainer + 2; }
        }
        internal int CloneSolution
        {
            get { return fontCache + 2; }
        }
        internal override PdfStandardRectangle ConnectSymbol
        {
            get { return propStoreSet.Page.VisibleBox; }
        }
        internal override int AllocateDevice
        {
            get { return propStoreSet.Page.Rotation; }
        }
        internal override void UnregisterContext(Graphics dataSet)
        {
            if (childNode)
            {
                dataSet.FillRectangle(Brushes.White, rootSyncObject, captionInitialized, activeContainer,
                    fontCache);
            }
            InsertMemory(dataSet);
            int headerProp
                = DisableImage();
            // Union of the areas covered by the stretched parked tiles. It starts inverted, so the
            // first Expand sets it.
            BoundingBox cardVisible
                = null;
            if (childNode)
            {
                cardVisible = new BoundingBox(999999, 999999, -999999, -999999);
                float column
                    = 0;
                foreach (KeyValuePair<long, OutlineInfo> v in pathPosition)
                {
                    if (v.Value.ReduceBookmark != null)
                    {
                        var valuesHandle
                            = v.Value;
                        // Ratio of the current scale to the one the tile was rendered at. At
                        // lineList 150 and CloneResource 100 it is 1.5, and a tile at CopyPath 512
                        // with NavigateEditor 512 lands at JoinVector + 768 and is 768 wide.
                        column = (float)this.lineList/(valuesHandle.CloneResource);
                        int dataSet1
                            = (int)(JoinVector + column*valuesHandle.CopyPath + 0.5);
                        int keywordsList
                            = (int)(ReplaceFile + column*valuesHandle.TestMemory + 0.5);
                        int lineList
                            = (int)(column*valuesHandle.NavigateEditor + 0.5);
                        int displaySplitContainer
                            = (int)(column*valuesHandle.ConnectSymbol + 0.5);
                        dataSet.DrawImage(v.Value.ReduceBookmark.LoadRegistry, dataSet1, keywordsList, lineList,
                            displaySplitContainer);
                        cardVisible.Expand(dataSet1, keywordsList, dataSet1 + lineList,
                            keywordsList + displaySplitContainer);
                    }
                }
                // Current tiles without the AllocateDevice flag are drawn at native size over the
                // stretched ones.
                foreach (KeyValuePair<long, OutlineInfo> v in managerCache[headerProp])
                {
                    var valuesHandle = v.Value;
                    if (v.Value.ReduceBookmark != null)
                    {
                        if (!v.Value.AllocateDevice)
                        {
                            dataSet.DrawImageUnscaled(v.Value.ReduceBookmark.LoadRegistry,
                                JoinVector + valuesHandle.CopyPath, ReplaceFile + valuesHandle.TestMemory);
                        }
                    }
                }
                // The column value comes from the last parked tile that has a bitmap, and it stays
                // 0 if none has one. Below 1 the stretched tiles shrink and leave gaps, which
                // AllocateDevice tiles fill only where they miss the stretched area.
                if (column < 1)
                {
                    foreach (KeyValuePair<long, OutlineInfo> v in managerCache[headerProp])
                    {
                        var valuesHandle = v.Value;
                        if (v.Value.ReduceBookmark != null)
                        {
                            if (v.Value.AllocateDevice)
                            {
                                if (!cardVisible.IntersectsWith(JoinVector + valuesHandle.CopyPath,
                                    ReplaceFile + valuesHandle.TestMemory,
                                    JoinVector + valuesHandle.CopyPath + valuesHandle.NavigateEditor,
                                    ReplaceFile + valuesHandle.TestMemory + valuesHandle.ConnectSymbol))
                                {
                                    dataSet.DrawImageUnscaled(v.Value.ReduceBookmark.LoadRegistry,
                                        JoinVector + valuesHandle.CopyPath, ReplaceFile + valuesHandle.TestMemory);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (KeyValuePair<long, OutlineInfo> v in managerCache[headerProp])
                {
                    var valuesHandle = v.Value;
                    if (v.Value.ReduceBookmark != null)
                    {
                        dataSet.DrawImageUnscaled(v.Value.ReduceBookmark.LoadRegistry,
                            JoinVector + valuesHandle.CopyPath, ReplaceFile + valuesHandle.TestMemory);
                    }
                    else
                    {
                        // A tile with no bitmap yet shows as a white block so the page area is
                        // never left undrawn.
                        dataSet.FillRectangle(Brushes.White, JoinVector + valuesHandle.CopyPath,
                            ReplaceFile + valuesHandle.TestMemory,
                            valuesHandle.NavigateEditor,
                            valuesHandle.ConnectSymbol);
                    }
                }
            }
            // Highlights cover the whole view area here and are painted after the tiles, so they
            // sit on top of them.
            ClearActivity(dataSet, new Rectangle(0, 0, previousQuery.ResolveTreeNode.Width,
                previousQuery.ResolveTreeNode.Height));
            // Annotations are painted last, and only while the view's ShowAnnotations flag is set.
            if (previousQuery.ShowAnnotations)
            {
                for (int dataSet1 = 0; dataSet1 < wrapperCount.Count; dataSet1++)
                {
                    wrapperCount[dataSet1].UnregisterContext(dataSet);
                }
            }
        }
        /// <summary>
        /// Repaints the page by stretching each current tile by lineList over CloneResource instead
        /// of drawing it at native size. It then adds highlights and passes the Graphics on to each
        /// annotation's ConnectQueue.
        /// </summary>
        internal void ConnectQueue(Graphics dataSet)
        {
            dataSet.FillRectangle(Brushes.White, rootSyncObject, captionInitialized, activeContainer,
                fontCache);
            InsertMemory(dataSet);
            int keywordsList
                = DisableImage();
            float lineList = 0;
            foreach (KeyValuePair<long, OutlineInfo> v in managerCache[keywordsList])
            {
                if (v.Value.ReduceBookmark != null)
                {
                    OutlineInfo valuesHandle
                        = v.Value;
                    lineList = (float)this.lineList/(valuesHandle.CloneResource);
                    int dataSet1
                        = (int)(JoinVector + lineList*valuesHandle.CopyPath + 0.5);
                    int displaySplitContainer
                        = (int)(ReplaceFile + lineList*valuesHandle.TestMemory
                                + 0.5);
                    int cardMaximum
                        = (int)(lineList*valuesHandle.NavigateEditor + 0.5);
                    int cardSelected
                        = (int)(lineList*valuesHandle.ConnectSymbol + 0.5);
                    dataSet.DrawImage(v.Value.ReduceBookmark.LoadRegistry, dataSet1, displaySplitContainer,
                        cardMaximum, cardSelected);
                }
            }
            ClearActivity(dataSet, new Rectangle(0, 0, previousQuery.ResolveTreeNode.Width,
                previousQuery.ResolveTreeNode.Height));
            if (previousQuery.ShowAnnotations)
            {
                for (var keywordsList1 = 0; keywordsList1 < wrapperCount.Count; keywordsList1++)
                {
                    wrapperCount[keywordsList1].ConnectQueue(dataSet);
                }
            }
        }
        /// <summary>
        /// Paints the given tiles straight onto the view's own Graphics as they arrive. Only tiles
        /// still in managerCache for that index are painted, and only if their CloneXmlFile equals
        /// EnableComponent. If the flag is set, SaveAspect then runs on the same tiles.
        /// </summary>
        internal override void BuildNetwork(IEnumerable<OutlineInfo> dataSet, bool keywordsList, int lineList,
            object
            valuesHandle)
        {
            if (
                previousQuery != null)
            {
                if (!previousQuery.IsDisposed)
                {
                    var height
                        = previousQuery.ResolveTreeNode;
                    // Nothing is painted unless CheckBitmap accepts the full ResolveTreeNode size,
                    // but SaveAspect below can still run.
                    if (CheckBitmap(height.Width, height.Height))
                    {
                        using (var outputRight
                                   = previousQuery.CreateGraphics())
                        {
                            foreach (OutlineInfo v in dataSet)
                            {
                                if (managerCache[lineList].ContainsKey(v.FormatConnection))
                                {
                                    if (v.CloneXmlFile == EnableComponent)
                                    {
                                        var headerRegRow
                                            = new Rectangle(JoinVector + v.CopyPath, ReplaceFile + v.TestMemory,
                                                v.NavigateEditor, v.ConnectSymbol);
                                        // The clip keeps the overlay, highlights and annotations
                                        // inside this tile's rectangle. Restore gives the next
                                        // tile unclipped Graphics again.
                                        var mappingRow
                                            = outputRight.Save();
                                        outputRight.SetClip(headerRegRow);
                                        outputRight.DrawImageUnscaled(v.ReduceBookmark.LoadRegistry, headerRegRow.Left,
                                            headerRegRow.Top);
                                        if (
                                            previousQuery.LoadCommand.ClearActivity == this)
                                        {
                                            // The view's LoadCommand overlay is redrawn only when
                                            // it belongs to this pane, because the tile image just
                                            // painted over it.
                                            previousQuery.LoadCommand.DisposeNode(outputRight);
                                        }
                                        ClearActivity(outputRight, headerRegRow);
                                        for (int dataSet1
                                                = 0; dataSet1 < wrapperCount.Count; dataSet1++)
                                        {
                                            wrapperCount[dataSet1].CloseEditor(outputRight, headerRegRow, false);
                                        }
                                        outputRight.Restore(mappingRow);
                                    }
                                }
                            }
                        }
                    }
                    if (keywordsList)
                    {
                        SaveAspect(dataSet, true, lineList);
                    }
                }
            }
        }
        /// <summary>
        /// Redraws the tiles that intersect a given rectangle, then the border, highlights and
        /// annotations over the union of those tiles and the rectangle. The bool reaches only the
        /// annotation that equals the StoreScope argument.
        /// </summary>
        internal void CloseEditor(Graphics dataSet, Rectangle keywordsList, bool lineList, StoreScope valuesHandle)
        {
            var headerRegRow
                = Rectangle.Empty;
            int headerProp
                = DisableImage();
            foreach (KeyValuePair<long, OutlineInfo> v in managerCache[headerProp])
            {
                var valuesHandle1
                    = new Rectangle(JoinVector + v.Value.CopyPath, ReplaceFile + v.Value.TestMemory,
                        v.Value.NavigateEditor,
                        v.Value.ConnectSymbol);
                if (keywordsList.IntersectsWith(valuesHandle1))
                {
                    if (v.Value.ReduceBookmark != null)
                    {
                        dataSet.DrawImageUnscaled(v.Value.ReduceBookmark.LoadRegistry,
                            JoinVector + v.Value.CopyPath, ReplaceFile + v.Value.TestMemory);
                        if (headerRegRow.IsEmpty)
                        {
                            headerRegRow = valuesHandle1;
                        }
                        else
                        {
                            headerRegRow = Rectangle.Union(valuesHandle1, headerRegRow);
                        }
                    }
                }
            }
            headerRegRow = Rectangle.Union(headerRegRow, keywordsList);
            InsertMemory(dataSet);
            ClearActivity(dataSet, headerRegRow);
            for (int dataSet1 = 0; dataSet1 < wrapperCount.Count; dataSet1++)
            {
                // The flag is true for at most the one annotation equal to the argument, and false
                // for every other entry.
                wrapperCount[dataSet1].CloseEditor(dataSet, headerRegRow, lineList && wrapperCount[dataSet1] == valuesHandle);
            }
        }

        /// <summary>
        /// Draws a border one pixel outside the page. With x 10 and width 600 it spans pixels 9
        /// through 610, which is the 602 that OpenOptions reports.
        /// </summary>
        internal void InsertMemory(Graphics dataSet)
        {
            dataSet.DrawRectangle(Pens.Black, rootSyncObject - 1, captionInitialized - 1, activeContainer + 1,
                fontCache
                + 1);
        }
        internal void RegisterDrive(Graphics dataSet)
        {
        }
        private void ClearActivity(Graphics dataSet, Rectangle keywordsList)
        {
            DetachTeltanex(dataSet, keywordsList);
        }
        /// <summary>
        /// Records the new scale and recomputes the page's pixel box, then forwards both values to
        /// every annotation. The box returned by GetImageBoxForVisual is read as left, top, right,
        /// bottom.
        /// </summary>
        internal override void ViewActivator(int dataSet, double keywordsList)
        {
            colorMap++;
            // && binds tighter than ||, so an already set childNode stays set whatever the
            // comparison gives.
            childNode = childNode || lineList != dataSet && dataLength;
            lineList = dataSet;
            var valuesHandle
                = propStoreSet.Page;
            int[] osVersionFix
                = PdfPageRenderer.GetImageBoxForVisual(valuesHandle.VisibleBox, valuesHandle.Rotation,
                    valuesHandle.UserUnit*keywordsList,
                    valuesHandle.UserUnit*keywordsList);
            activeContainer = osVersionFix[2] - osVersionFix[0];
            fontCache = osVersionFix[3] - osVersionFix[1];
            idCache = osVersionFix[0];
            addressHandle = osVersionFix[1];
            for (int dataSet1 = 0; dataSet1 < wrapperCount.Count; dataSet1++)
            {
                wrapperCount[dataSet1].ViewActivator(dataSet, keywordsList);
            }
        }
        /// <summary>
        /// Rebuilds the 512-pixel tile grid for one cache index. It keeps cached tiles that are
        /// still wanted and hands the rest to the registry through AddOutline. It asks JoinBuilder
        /// only for the tiles that are missing, then lets every annotation do the same for each of
        /// its indices.
        /// </summary>
        internal override void FormatCommand(int dataSet, int keywordsList, int lineList, int valuesHandle)
        {
            var splitContainerBook
                = new Dictionary<long, OutlineInfo>();
            // Ceiling division. Height 700 gives 2 rows and width 1300 gives 3 columns, the last
            // column being 1300 - 1024 = 276 pixels wide.
            int osVersionFix
                = (fontCache + 512 - 1)/512;
            int displaySplitContainer
                = (activeContainer + 512 - 1)/512;
            for (var cardMaximum = 0; cardMaximum < osVersionFix; cardMaximum++)
            {
                for (var cardSelected
                        = 0; cardSelected < displaySplitContainer; cardSelected++)
                {
                    var columnPosition
                        = cardSelected*512;
                    var codeHeader
                        = cardMaximum*512;
                    var rowVisible
                        = Math.Min(activeContainer - columnPosition, 512);
                    var rowMemory
                        = Math.Min(fontCache - codeHeader, 512);
                    // Only tiles that CheckBitmap accepts at their position in view coordinates
                    // become wanted tiles.
                    if (CheckBitmap(columnPosition + rootSyncObject, codeHeader + captionInitialized,
                        rowVisible, rowMemory, 0, 0,
                        lineList, valuesHandle))
                    {
                        var codeLists
                            = new OutlineInfo(this, dataSet, keywordsList, cardMaximum, cardSelected, rowVisible,
                                rowMemory);
                        splitContainerBook.Add(codeLists.FormatConnection, codeLists);
                    }
                }
            }
            // On the first pass after a scale change, the whole current cache moves to
            // pathPosition so those tiles can be drawn stretched meanwhile.
            if (childNode)
            {
                if (pathPosition.Count == 0)
                {
                    foreach (KeyValuePair<long, OutlineInfo> v in managerCache[dataSet])
                    {
                        pathPosition[v.Key] = v.Value;
                    }
                    managerCache[dataSet].Clear();
                }
            }
            // The key array is sized for the larger set so that both CopyTo calls fit. Copying the
            // keys first allows removing entries without changing a dictionary while it is being
            // enumerated.
            var okValue
                = new long[Math.Max(managerCache[dataSet].Count, splitContainerBook.Count)];
            managerCache[dataSet].Keys.CopyTo(okValue, 0);
            for (var okCancel
                    = managerCache[dataSet].Count - 1; okCancel >= 0; okCancel--)
            {
                if (!splitContainerBook.ContainsKey(okValue[okCancel]))
                {
                    var cardHeader
                        = previousQuery.UpdateRegistry.LoadRegistry;
                    cardHeader.AddOutline(managerCache[dataSet][okValue[okCancel]]);
                    managerCache[dataSet].Remove(okValue[okCancel]);
                }
            }
            // This reuses the array for the new keys. Wanted tiles that are already cached are
            // dropped, so JoinBuilder only sees the missing ones.
            splitContainerBook.Keys.CopyTo(okValue, 0);
            for (int a = splitContainerBook.Count - 1; a >= 0; a--)
            {
                if (managerCache[dataSet].ContainsKey(okValue[a]))
                {
                    splitContainerBook.Remove(okValue[a]);
                }
            }
            // With Zoom 150 and OpenBitmap 96 this is 1.5 × 96 / 72 = 2.0.
            double zoom
                = previousQuery.Zoom/100.0*previousQuery.OpenBitmap/72.0;
            foreach (KeyValuePair<long, OutlineInfo> v in
                previousQuery.UpdateRegistry.JoinBuilder(splitContainerBook, outputDisposed, 0, zoom, zoom))
            {
                managerCache[dataSet][v.Key] = v.Value;
            }
            for (int dataSet1 = 0; dataSet1 < wrapperCount.Count; dataSet1++)
            {
                for (int i = 0; i < wrapperCount[dataSet1].SelectFunction; i++)
                {
                    wrapperCount[dataSet1].FormatCommand(i, keywordsList, lineList, valuesHandle);
                }
            }
        }
        /// <summary>
        /// After the base handling and every annotation's ReplaceStream for each of its indices,
        /// any parked tiles are released.
        /// </summary>
        internal override void ReplaceStream(int dataSet)
        {
            base.ReplaceStream(dataSet);
            for (var keywordsList = 0; keywordsList < wrapperCount.Count; keywordsList++)
            {
                for (var lineList
                        = 0; lineList < wrapperCount[keywordsList].SelectFunction; lineList++)
                {
                    wrapperCount[keywordsList].ReplaceStream(lineList);
                }
            }
            BuildBookmark();
        }

        /// <summary>
        /// Hands every parked tile back through AddOutline and then empties pathPosition.
        /// </summary>
        private void BuildBookmark()
        {
            foreach (KeyValuePair<long, OutlineInfo> v in pathPosition)
            {
                var dataSet
                    = previousQuery.UpdateRegistry.LoadRegistry;
                dataSet.AddOutline(v.Value);
            }
            pathPosition.Clear();
        }
        /// <summary>
        /// Fraction of the page's pixel area that lies within a viewport starting at 0,0. Take a
        /// page at x -100, 400 wide, and y 0, 300 high, in a 200 by 600 viewport. The visible part
        /// is 200 by 300, and 60000 / 120000 gives 0.5.
        /// </summary>
        internal double RebuildBitmap(Size dataSet)
        {
            int outputs = Math.Max(rootSyncObject, 0);
            int codeProducts = Math.Max(captionInitialized, 0);
            var codeLists = Math.Min(rootSyncObject + activeContainer, dataSet.Width);
            int codeResult = Math.Min(captionInitialized + fontCache, dataSet.Height);
            double codeText = (double)((codeLists - outputs) * (codeResult - codeProducts));
            return codeText/(activeContainer*fontCache);
        }
        /// <summary>
        /// Maps a page-space rectangle to pixels relative to the page's own top-left corner,
        /// rounding each value. The pane offset is not added here, and DetachTeltanex adds it
        /// afterwards.
        /// </summary>
        internal Rectangle SortAssistant(PdfVisualRectangle dataSet)
        {
            var valuesHandle
                = LoadSelection(dataSet.Left, dataSet.Top);
            int keywordsList
                = (int)(activeContainer*dataSet.Width/propStoreSet.Page.Width + 0.5);
            int lineList
                = (int)(fontCache*dataSet.Height/propStoreSet.Page.Height + 0.5);
            return new Rectangle(valuesHandle.X, valuesHandle.Y, keywordsList, lineList);
        }
        /// <summary>
        /// Scales page units to pixels and rounds to nearest. With a 600-pixel width and a page
        /// width of 612, x 306 gives 300.
        /// </summary>
        internal Point LoadSelection(double dataSet, double keywordsList)
        {
            int valuesHandle
                = (int)(activeContainer*dataSet/propStoreSet.Page.Width + 0.5);
            int lineList
                = (int)(fontCache*keywordsList/propStoreSet.Page.Height + 0.5);
            return new Point(valuesHandle, lineList);
        }
        internal PointF QuoteTextFile(double dataSet, double keywordsList)
        {
            float valuesHandle
                = (float)(activeContainer*dataSet/propStoreSet.Page.Width + 0.5);
            float lineList
                = (float)(fontCache*keywordsList/propStoreSet.Page.Height + 0.5);
            return new PointF(valuesHandle, lineList);
        }
        /// <summary>
        /// Inverse of LoadSelection, without rounding: it removes the pane offset first, then
        /// scales view pixels back to page units.
        /// </summary>
        internal PdfPoint QuoteServer(float dataSet, float keywordsList)
        {
            double valuesHandle
                = propStoreSet.Page.Width*(dataSet - rootSyncObject)/activeContainer;
            double lineList
                = propStoreSet.Page.Height*(keywordsList - captionInitialized)/fontCache;
            return new PdfPoint(valuesHandle, lineList);
        }
        /// <summary>
        /// Converts the top-left and bottom-right corners separately, so the width and height come
        /// out in page units.
        /// </summary>
        internal PdfVisualRectangle PrintOutline(Rectangle dataSet)
        {
            var valuesHandle
                = QuoteServer(dataSet.Left, dataSet.Top);
            var keywordsList
                = QuoteServer(dataSet.Left + dataSet.Width, dataSet.Top + dataSet.Height);
            return new PdfVisualRectangle(valuesHandle.X, valuesHandle.Y, keywordsList.X - valuesHandle.X,
                keywordsList.Y
                - valuesHandle.Y);
        }
        /// <summary>
        /// While outputDisposed reports pending work, each finished tile that its
        /// DisconnectComponent rejects is disposed here. Once nothing is pending and
        /// RegisterProject has set fontLength, parked tiles are released, dataLength is set and the
        /// view is notified with this pane's index.
        /// </summary>
        protected override void SaveAspect(IEnumerable<OutlineInfo> dataSet, bool keywordsList, int lineList)
        {
            if (outputDisposed.NavigateActivity > 0)
            {
                foreach (OutlineInfo v in dataSet)
                {
                    if (!outputDisposed.DisconnectComponent(v))
                    {
                        v.Dispose();
                    }
                }
            }
            if (outputDisposed.NavigateActivity == 0 && keywordsList && previousQuery != null && fontLength)
            {
                BuildBookmark();
                dataLength = true;
                fontLength = false;
                childNode = false;
                previousQuery.GenerateResource(previousQuery.UpdateCondition.IndexOf(this));
            }
        }
        /// <summary>
        /// Marks the start of a pass. Clearing dataLength stops ViewActivator from setting
        /// childNode until SaveAspect completes the pass.
        /// </summary>
        internal void RegisterProject()
        {
            dataLength = false;
            fontLength = true;
            if (previousQuery != null)
            {
                previousQuery.DeleteCondition(
                    previousQuery.UpdateCondition.IndexOf(this));
            }
        }
        /// <summary>
        /// Ends a started pass early: it releases the parked tiles, clears the flags and tells the
        /// view through ReplaceMethod with this pane's index.
        /// </summary>
        internal void DisableClient()
        {
            if (previousQuery != null)
            {
                if (fontLength)
                {
                    BuildBookmark();
                    dataLength = false;
                    childNode = false;
                    fontLength = false;
                    previousQuery.ReplaceMethod(
                        previousQuery.UpdateCondition.IndexOf(this));
                }
            }
        }
        /// <summary>
        /// Finds the annotation under a point. The list is searched from last to first, so the
        /// topmost one as drawn wins. A ReferenceManager hit counts only while ShowFormFields is
        /// on, and any other hit only while ShowAnnotations is on, otherwise the result is null.
        /// </summary>
        internal StoreScope DeleteRegistry(int dataSet, int keywordsList)
        {
            StoreScope
                valuesHandle = null;
            for (int lineList = wrapperCount.Count - 1; lineList >= 0; lineList--)
            {
                if (wrapperCount[lineList].ListStream(dataSet, keywordsList))
                {
                    valuesHandle = wrapperCount[lineList];
                    break;
                }
            }
            if (valuesHandle != null)
            {
                if (valuesHandle is ReferenceManager && !previousQuery.ShowFormFields || !(valuesHandle is
                    ReferenceManager)
                    && !previousQuery.ShowAnnotations)
                {
                    valuesHandle = null;
                }
            }
            return valuesHandle;
        }
        /// <summary>
        /// Returns, in list order, the annotations for which OpenAssembly accepts the rectangle,
        /// using the same show-flag filter as DeleteRegistry.
        /// </summary>
        internal List<StoreScope> LoadStream(Rectangle dataSet)
        {
            var valuesHandle
                = new List<StoreScope>();
            for (int keywordsList = 0; keywordsList < wrapperCount.Count; keywordsList++)
            {
                if (wrapperCount[keywordsList].OpenAssembly(dataSet))
                {
                    if (wrapperCount[keywordsList] is ReferenceManager && previousQuery.ShowFormFields || !(wrapperCount
                        [keywordsList] is ReferenceManager)
                        && previousQuery.ShowAnnotations)
                    {
                        valuesHandle.Add(wrapperCount[keywordsList]);
                    }
                }
            }
            return valuesHandle;
        }
        /// <summary>
        /// Bounding box of the given annotations in view pixels. For an empty sequence the
        /// sentinels survive and give x and y of 999999 with a width and height of -1999998.
        /// </summary>
        internal Rectangle FindOutline(IEnumerable<StoreScope> dataSet)
        {
            int valuesHandle = 999999;
            int keywordsList = -999999;
            int lineList = 999999;
            int cardOpen = -999999;
            foreach (StoreScope v in dataSet)
            {
                var sizeSplitControl
                    = v;
                if (sizeSplitControl.JoinVector < valuesHandle)
                {
                    valuesHandle = sizeSplitControl.JoinVector;
                }
                if (sizeSplitControl.ReplaceFile < lineList)
                {
                    lineList = sizeSplitControl.ReplaceFile;
                }
                if (sizeSplitControl.JoinVector + sizeSplitControl.ExitOutline > keywordsList)
                {
                    keywordsList = sizeSplitControl.JoinVector + sizeSplitControl.ExitOutline;
                }
                if (sizeSplitControl.ReplaceFile + sizeSplitControl.ClearMemory > cardOpen)
                {
                    cardOpen = sizeSplitControl.ReplaceFile + sizeSplitControl.ClearMemory;
                }
            }
            return new Rectangle(valuesHandle, lineList, keywordsList - valuesHandle, cardOpen - lineList);
        }
        /// <summary>
        /// PrintCondition is cleared before the annotation leaves the list.
        /// </summary>
        internal void AllocateActivity(StoreScope dataSet)
        {
            dataSet.PrintCondition = null;
            bool valuesHandle
                = wrapperCount.Remove(dataSet);
        }
        internal void BatchBuildControl()
        {
            for (int dataSet = 0; dataSet < wrapperCount.Count; dataSet++)
            {
                wrapperCount[dataSet].PrintCondition = null;
            }
            wrapperCount.Clear();
        }
        /// <summary>
        /// Fills every highlight that falls inside the given area with the view's
        /// TextSearchResultColor in one FillPath call.
        /// </summary>
        private void DetachTeltanex(Graphics dataSet, Rectangle keywordsList)
        {
            using (var valuesHandle
                       = new SolidBrush(previousQuery.TextSearchResultColor))
            {
                using (var lineList = new GraphicsPath())
                {
                    // With Winding fill mode, overlapping highlight rectangles are filled solidly
                    // instead of cancelling each other out.
                    lineList.FillMode = FillMode.Winding;
                    for (var systemType
                            = 0; systemType < activeColor.Count; systemType++)
                    {
                        Rectangle trackLeftFade = SortAssistant(activeColor[systemType].TypographicVisualBounds);
                        // Moves the page-relative rectangle into view coordinates before it is
                        // clipped to the area.
                        trackLeftFade.X = trackLeftFade.X
                                          + rootSyncObject;
                        trackLeftFade.Y = trackLeftFade.Y
                                          + captionInitialized;
                        trackLeftFade.Intersect(keywordsList);
                        if (!trackLeftFade.IsEmpty)
                        {
                            lineList.AddRectangle(trackLeftFade);
                        }
                    }
                    dataSet.FillPath(valuesHandle, lineList);
                }
            }
        }
        /// <summary>
        /// Replaces the highlights with this single result and returns false.
        /// </summary>
        internal bool ReplacePane(PdfVisualTextSearchResult dataSet)
        {
            activeColor.Clear();
            activeColor.Add(dataSet);
            return false;
        }
        /// <summary>
        /// Copies the results into the pane's own list, so later changes to the caller's list do
        /// not affect what is drawn.
        /// </summary>
        internal void DisableFile(List<PdfVisualTextSearchResult> dataSet)
        {
            activeColor.Clear();
            activeColor.AddRange(dataSet);
        }
        internal void DeleteBitmap()
        {
            activeColor.Clear();
        }
        /// <summary>
        /// Runs once, guarded by the base dataSet flag. It disposes every cached tile in every
        /// index and every annotation after detaching its PrintCondition. wrapperCount ends up
        /// null, so methods that loop over annotations throw if called afterwards.
        /// </summary>
        protected override void AttachMethod(bool dataSet)
        {
            if (!this.dataSet)
            {
                foreach (Dictionary<long, OutlineInfo> v in managerCache)
                {
                    foreach (KeyValuePair<long, OutlineInfo> n in v)
                    {
                        n.Value.Dispose();
                    }
                    v.Clear();
                }
                for (int dataSet1 = 0; dataSet1 < wrapperCount.Count; dataSet1++)
                {
                    wrapperCount[dataSet1].PrintCondition = null;
                    wrapperCount[dataSet1].Dispose();
                }
                wrapperCount.Clear();
                wrapperCount = null;
                this.dataSet = true;
            }
        }
        /// <summary>
        /// Sorts panes by their position in their view's UpdateCondition list.
        /// </summary>
        internal class ViewStack : IComparer<OutlineSet>
        {
            public int Compare(OutlineSet x, OutlineSet y)
            {
                int dataSet = x.DisposeNode.UpdateCondition.IndexOf(x);
                int keywordsList = y.DisposeNode.UpdateCondition.IndexOf(y);
                // The positions are small list indices, so subtracting them cannot overflow, and a
                // pane missing from the list gets -1.
                return dataSet - keywordsList;
            }
        }
    }
}
