/*
 * Keeps the on-screen state of one PDF annotation in a viewer control and draws it from a cache of
 * raster tiles. DeleteProcess works out the annotation's pixel size and position for a zoom.
 * DisposeSolution then splits that box into tiles of at most 512 by 512 pixels, keeps the tiles
 * that overlap the client area and hands only the missing ones to the tile manager. Finished tiles
 * come back through RebuildDrive, which paints them straight away. The drawing methods later
 * repaint the cached tiles unscaled, rescaled by a zoom ratio, or rescaled by stored scale
 * factors, and then draw the selection adorner. ProcessCommand picks the subclass that fits each
 * annotation type.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.View.Annotations;
using MivaFen.View.Forms;

namespace MivaFen.View.Win
{
    // 可视化注释渲染缓存
    internal class AssistantToken : RegistryOptions
    {
        /// <summary>
        /// Set by DisconnectWindow and ReplacePath; when true, the next RebuildDrive has the viewer
        /// repaint the whole annotation box once and then clears it, instead of drawing only the
        /// tiles that have just arrived.
        /// </summary>
        private bool isDirty;
        protected PathTable syncObjectInstance;
        protected PdfVisualAnnotation pathPosition;
        /// <summary>
        /// Width divided by height of the visual rectangle, taken once in the constructor and never
        /// updated afterwards.
        /// </summary>
        private double initialAspectRatio;
        /// <summary>
        /// Pixel width that DetachFunction divides the current width by; DeleteProcess resets it,
        /// and DetachFunction(true) moves it to the current width.
        /// </summary>
        private int visualWidth;
        private int visualHeight;
        /// <summary>
        /// Factors from DetachFunction that QuoteAspect applies in scaled mode; DeleteProcess and
        /// the constructor reset them to 1.
        /// </summary>
        private double scaleX;
        private double scaleY;
        /// <summary>
        /// Set through ExtractServer; every drawing method draws the selection adorner only while
        /// this is true.
        /// </summary>
        private bool isSelected;
        /// <summary>
        /// Set through EnableControl; when false, OrderDevice uses adorner index 0 instead of
        /// TestPage().
        /// </summary>
        private bool isActive;
        /// <summary>
        /// Opaque value held for callers through DeleteDisk; this class never reads it.
        /// </summary>
        private object tag;

        protected AssistantToken(PdfVisualAnnotation visualAnnotation, PathTable viewer)
        {
            this.syncObjectInstance = viewer;
            this.pathPosition = visualAnnotation;
            this.scaleX = this.scaleY = 1.0;
            this.isDirty = false;
            // The ratio is taken from the visual rectangle as given when the token is built.
            this.initialAspectRatio = visualAnnotation.VisualRectangle.Width / visualAnnotation.VisualRectangle.Height;
        }

        internal PathTable ResolveDomain
        {
            get { return this.syncObjectInstance; }
            set { this.syncObjectInstance = value; }
        }

        internal PdfVisualAnnotation CopyIcon
        {
            get { return this.pathPosition; }
            set { this.pathPosition = value; }
        }

        internal double ClearMenuItem
        {
            get { return this.initialAspectRatio; }
        }

        /// <summary>
        /// Left edge of the annotation in control coordinates: its offset from DeleteProcess plus
        /// the viewer's OpenView.
        /// </summary>
        internal int DisconnectBitmap
        {
            get { return this.previousGenerator + this.syncObjectInstance.OpenView; }
        }

        /// <summary>
        /// Top edge in control coordinates, built the same way as DisconnectBitmap from filterToken
        /// and the viewer's CopyForm.
        /// </summary>
        internal int PublishOutline
        {
            get { return this.filterToken + this.syncObjectInstance.CopyForm; }
        }

        /// <summary>
        /// Size of the annotation in standard page coordinates, moved to the origin. For example,
        /// LLX 100, URX 250, LLY 40 and URY 90 give the rectangle (0, 0, 150, 50).
        /// </summary>
        internal override PdfStandardRectangle ResolveClient
        {
            get
            {
                PdfStandardRectangle sr = this.pathPosition.Annotation.Page.ConvertVisualRectangleToStandardRectangle(this.pathPosition.Annotation.VisualRectangle);
                sr = new PdfStandardRectangle(0, 0, sr.URX - sr.LLX, sr.URY - sr.LLY);
                return sr;
            }
        }

        internal override int RemoveLine
        {
            get { return this.pathPosition.Annotation.Page.Rotation; }
        }

        internal bool ExtractServer
        {
            get { return this.isSelected; }
            set { this.isSelected = value; }
        }

        internal bool EnableControl
        {
            get { return this.isActive; }
            set { this.isActive = value; }
        }

        internal Object DeleteDisk
        {
            get { return this.tag; }
            set { this.tag = value; }
        }

        /// <summary>
        /// Every drawing path checks this and draws nothing when the current view hides
        /// annotations.
        /// </summary>
        protected virtual bool FormatView
        {
            get { return this.currentAddress.ShowAnnotations; }
        }

        /// <summary>
        /// Compares the current pixel size with the recorded size. With visualWidth 200 and
        /// wrapperID 300, scaleX becomes 1.5. The factors are computed before the size is moved, so
        /// a call with initial true still returns the ratio to the old size and then takes the
        /// current size as the new one. A recorded size of 0 gives an infinite or NaN factor,
        /// because the division is done in double.
        /// </summary>
        internal void DetachFunction(bool initial)
        {
            this.scaleX = (double)this.wrapperID / this.visualWidth;
            this.scaleY = (double)this.cancelID / this.visualHeight;

            if (initial)
            {
                this.visualWidth = this.wrapperID;
                this.visualHeight = this.cancelID;
            }
        }

        internal void DisconnectWindow()
        {
            // Only sets the flag; the repaint happens in the next RebuildDrive that gets past its
            // guards.
            this.isDirty = true;
        }

        internal override bool SplitActivator(int x, int y)
        {
            // Compares the annotation's rectangle in control coordinates with the area from (0,0)
            // of size x by y, using the shared static helper.
            return RegistryOptions.SplitActivator(this.syncObjectInstance.OpenView + this.previousGenerator, this.syncObjectInstance.CopyForm + this.filterToken, this.wrapperID, this.cancelID, 0, 0, x, y);
        }

        /// <summary>
        /// Draws every cached tile of the current rendering index at its own pixel size. Each tile
        /// goes at the viewer origin plus this token's OpenView/CopyForm plus the tile's offset
        /// inside the annotation.
        /// </summary>
        internal override void DetachAssistant(System.Drawing.Graphics viewGraphics)
        {
            if (!this.wrapperDisposed || !this.FormatView)
            {
                return;
            }

            // RebuildDomain() chooses which per-index tile dictionary in keywordsCache is drawn;
            // tiles whose bitmap holder is still null are skipped.
            int index = this.RebuildDomain();
            foreach (KeyValuePair<long, ConditionProvider> entry in this.keywordsCache[index])
            {
                ConditionProvider cacheItem = entry.Value;

                if (cacheItem.RebuildDomain != null)
                {
                    viewGraphics.DrawImageUnscaled(cacheItem.RebuildDomain.DeploySelection, this.syncObjectInstance.OpenView + this.OpenView + cacheItem.CleanToolbox, this.syncObjectInstance.CopyForm + this.CopyForm + cacheItem.SplitNode);
                }
            }

            if (this.isSelected)
            {
                this.OrderDevice(viewGraphics, this.EnableControl);
            }
        }

        /// <summary>
        /// Draws the cached tiles stretched by the ratio of the stored zoom (optionsHandle, set in
        /// DeleteProcess) to the zoom each tile was rendered at. This lets old tiles stand in while
        /// new ones are not ready yet.
        /// </summary>
        internal void PublishOptions(System.Drawing.Graphics viewGraphics)
        {
            Single backupFactor = 0;

            int index = this.RebuildDomain();
            foreach (KeyValuePair<long, ConditionProvider> entry in this.keywordsCache[index])
            {
                if (entry.Value.RebuildDomain != null)
                {
                    ConditionProvider cacheItem = entry.Value;
                    // Example: current zoom 200 and tile zoom 100 give a factor of 2. A tile at
                    // offset 512 of size 512 is then drawn at OpenView + 1024 with a width of
                    // 1024.
                    backupFactor = (float)this.optionsHandle / cacheItem.DetachMenu;
                    float factor = backupFactor;

                    // Adding 0.5 before the int cast rounds to the nearest pixel when the values
                    // are not negative.
                    int xBitmap = (int)(this.OpenView + factor * cacheItem.CleanToolbox + 0.5);
                    int yBitmap = (int)(this.CopyForm + factor * cacheItem.SplitNode + 0.5);
                    int widthBitmap = (int)((factor * cacheItem.ResolveClient) + 0.5);
                    int heightBitmap = (int)((factor * cacheItem.RemoveLine) + 0.5);

                    viewGraphics.DrawImage(cacheItem.RebuildDomain.DeploySelection, xBitmap, yBitmap, widthBitmap, heightBitmap);
                }
            }

            if (this.isSelected)
            {
                this.OrderDevice(viewGraphics, this.EnableControl);
            }
        }

        /// <summary>
        /// Callback that receives a batch of rendered tiles for one rendering index. It paints them
        /// into the live control right away, or throws the whole cache away when there is no
        /// viewer.
        /// </summary>
        internal override void RebuildDrive(IEnumerable<ConditionProvider> cacheResult, bool partial, int index, object state)
        {
            // For partial batches, DisposeDirectory first disposes the items that the filterHeader
            // does not keep.
            if (partial)
            {
                this.DisposeDirectory(cacheResult, true, index);
            }

            // Returns when the batch belongs to an index other than the one currently in use, so
            // stale results are not drawn.
            if (!this.wrapperDisposed || this.RebuildDomain() != index || !this.FormatView)
            {
                return;
            }

            // Hook for subclasses; it runs before any drawing so they can act on the new tiles
            // first.
            this.FormatXmlFile(cacheResult);

            if (this.syncObjectInstance != null)
            {
                XmlFileLayout layout = this.syncObjectInstance.UnregisterClient;
                if (layout != null && !layout.IsControlDisposed)
                {
                    Size clientSize = layout.AvailableClientSize;

                    // Paints only when the annotation overlaps the client area and the layout
                    // control has not been disposed.
                    if (this.SplitActivator(clientSize.Width, clientSize.Height))
                    {
                        using (System.Drawing.Graphics viewGraphics = layout.CreateControlGraphics())
                        {
                            // After a dirty mark, the viewer repaints the full annotation
                            // rectangle once, so areas left by the earlier layout are cleared; the
                            // flag is then reset.
                            if (this.isDirty)
                            {
                                this.syncObjectInstance.QuoteAspect(viewGraphics, new Rectangle(this.syncObjectInstance.OpenView + this.previousGenerator, this.syncObjectInstance.CopyForm + this.filterToken, this.wrapperID, this.cancelID), false, null);
                                this.isDirty = false;
                            }
                            else
                            {
                                // Otherwise only the new tiles are drawn, clipped to the client
                                // area. A tile is drawn only if it is still in the cache and its
                                // ListDisk equals OrderMethod.
                                viewGraphics.SetClip(new Rectangle(0, 0, clientSize.Width, clientSize.Height));
                                foreach (ConditionProvider cacheItem in cacheResult)
                                {
                                    if (this.keywordsCache[index].ContainsKey(cacheItem.OrderSymbol))
                                    {
                                        if (cacheItem.ListDisk == OrderMethod)
                                        {
                                            viewGraphics.DrawImageUnscaled(cacheItem.RebuildDomain.DeploySelection, this.syncObjectInstance.OpenView + this.OpenView + cacheItem.CleanToolbox, this.syncObjectInstance.CopyForm + this.CopyForm + cacheItem.SplitNode);
                                        }
                                    }
                                }
                            }

                            if (this.HideAspect && this.isSelected)
                            {
                                // TestPage() returning 0 counts as no adorner position, so the
                                // adorner is then drawn as not active.
                                bool hasPosition = this.TestPage() != 0;
                                this.OrderDevice(viewGraphics, hasPosition && this.isActive);
                            }
                        }
                    }
                }
            }
            else
            {
                // With no viewer, the tiles just delivered and every cached tile for this index
                // are disposed, and the dictionary is emptied.
                foreach (ConditionProvider cacheItem in cacheResult)
                {
                    cacheItem.Dispose();
                }

                foreach (KeyValuePair<long, ConditionProvider> entry in this.keywordsCache[index])
                {
                    entry.Value.Dispose();
                }

                this.keywordsCache[index].Clear();
            }
        }

        // 将注释的视觉渲染结果，绘制到指定的Graphics中
        internal void QuoteAspect(System.Drawing.Graphics viewGraphics, Rectangle viewerArea, bool scale)
        {
            if (!this.wrapperDisposed || !this.FormatView)
            {
                return;
            }

            int index = this.RebuildDomain();

            if (scale)
            {
                foreach (KeyValuePair<long, ConditionProvider> entry in this.keywordsCache[index])
                {
                    int xBitmap = this.syncObjectInstance.OpenView + this.previousGenerator + (int)(this.scaleX * entry.Value.CleanToolbox + 0.5);
                    int yBitmap = this.syncObjectInstance.CopyForm + this.filterToken + (int)(this.scaleY * entry.Value.SplitNode + 0.5);
                    int widthBitmap = (int)(this.scaleX * entry.Value.ResolveClient + 0.5);
                    int heightBitmap = (int)(this.scaleY * entry.Value.RemoveLine + 0.5);
                    if (viewerArea.IntersectsWith(new Rectangle(xBitmap, yBitmap, widthBitmap, heightBitmap)))
                    {
                        if (entry.Value.RebuildDomain != null)
                        {
                            viewGraphics.DrawImage(entry.Value.RebuildDomain.DeploySelection, xBitmap, yBitmap, widthBitmap, heightBitmap);
                        }
                    }
                }
            }
            else
            {
                foreach (KeyValuePair<long, ConditionProvider> entry in this.keywordsCache[index])
                {
                    ConditionProvider cacheItem = entry.Value;
                    if (viewerArea.IntersectsWith(new Rectangle(this.syncObjectInstance.OpenView + this.previousGenerator + cacheItem.CleanToolbox, this.syncObjectInstance.CopyForm + this.filterToken + cacheItem.SplitNode, cacheItem.ResolveClient, cacheItem.RemoveLine)))
                    {
                        if (cacheItem.RebuildDomain != null)
                        {
                            viewGraphics.DrawImageUnscaled(cacheItem.RebuildDomain.DeploySelection, this.syncObjectInstance.OpenView + this.previousGenerator + cacheItem.CleanToolbox, this.syncObjectInstance.CopyForm + this.filterToken + cacheItem.SplitNode);
                        }
                    }
                }
            }

            if (this.isSelected)
            {
                this.OrderDevice(viewGraphics, this.EnableControl);
            }
        }

        // 绘制视觉选择矩形的方式统一，便于维护
        protected virtual void OrderDevice(System.Drawing.Graphics viewGraphics, bool requireCreate)
        {
            if (!this.wrapperDisposed)
            {
                return;
            }

            // When not active, adorner 0 is used whatever position TestPage() reports.
            int positionRectangle = this.isActive ? this.TestPage() : 0;
            FileProvider adorner = (FileProvider)this.currentAddress.GetAnnotationResizeAdorner(positionRectangle);
            if (adorner != null)
            {
                // The adorner frame covers the annotation's whole pixel box, using the appearance
                // set on the PdfDocumentView.
                adorner.UncheckImage(viewGraphics, new Rectangle(this.syncObjectInstance.OpenView + this.OpenView, this.syncObjectInstance.CopyForm + this.CopyForm, this.wrapperID, this.cancelID), ((PdfDocumentView)this.currentAddress).AnnotationSelectionRectangleAppearance);
            }
        }

        /// <summary>
        /// Empty in this class; RebuildDrive calls it with each batch before drawing.
        /// </summary>
        protected virtual void FormatXmlFile(IEnumerable<ConditionProvider> cacheResult)
        {
        }

        /// <summary>
        /// Recomputes the pixel geometry for a new zoom and user-unit scale. It bumps the propStore
        /// counter, stores the zoom, takes width and height from the image box of the rotated page
        /// rectangle, and moves the scale baseline to the same size. Example: the image box [10,
        /// 20, 310, 170] gives 300 by 150 with origin (10, 20). The viewer's IncreaseLine maps the
        /// rectangle's top-left corner to the annotation's offset.
        /// </summary>
        internal override void DeleteProcess(int zoom, double scale)
        {
            this.propStore++;
            this.optionsHandle = zoom;
            PdfPage page = this.pathPosition.Annotation.Page;
            PdfVisualRectangle visualRectangle = this.pathPosition.Annotation.VisualRectangle;
            int[] imageBox = PdfPageRenderer.GetImageBoxForVisual(page.ConvertVisualRectangleToStandardRectangle(visualRectangle), page.Rotation, page.UserUnit * scale, page.UserUnit * scale);
            this.wrapperID = imageBox[2] - imageBox[0];
            this.visualWidth = this.wrapperID;
            this.cancelID = imageBox[3] - imageBox[1];
            this.visualHeight = this.cancelID;
            this.urlToken = imageBox[0];
            this.messageID = imageBox[1];
            Point location = this.syncObjectInstance.IncreaseLine(visualRectangle.Left, visualRectangle.Top);
            this.previousGenerator = location.X;
            this.filterToken = location.Y;
            this.scaleX = this.scaleY = 1.0;
        }

        /// <summary>
        /// Half-open hit test in control coordinates. With a left edge of 100 and a width of 50, x
        /// = 100 through 149 hits and x = 150 misses.
        /// </summary>
        internal override bool DetachImage(int x, int y)
        {
            return x >= this.syncObjectInstance.OpenView + this.previousGenerator
                && x < this.syncObjectInstance.OpenView + this.previousGenerator + this.wrapperID
                && y >= this.syncObjectInstance.CopyForm + this.filterToken
                && y < this.syncObjectInstance.CopyForm + this.filterToken + this.cancelID;
        }

        internal virtual bool JoinTeltanex(Rectangle viewerArea)
        {
            // Same helper as SplitActivator, but with viewerArea as the first rectangle and the
            // annotation box as the second.
            return RegistryOptions.SplitActivator(viewerArea.Left, viewerArea.Top, viewerArea.Width, viewerArea.Height, this.syncObjectInstance.OpenView + this.previousGenerator, this.syncObjectInstance.CopyForm + this.filterToken, this.wrapperID, this.cancelID);
        }

        /// <summary>
        /// Plans the tile grid for one rendering index. Width and height are rounded up to whole
        /// 512-pixel cells; a width of 1100 gives 3 columns of 512, 512 and 76. Only cells that
        /// overlap the client area become ConditionProvider items, keyed by OrderSymbol.
        /// </summary>
        internal override void DisposeSolution(int renderingOrderIndex, int zoom, int clientWidth, int clientHeight)
        {
            XmlFileLayout scanUnit = this.syncObjectInstance.UnregisterClient;
            Dictionary<long, ConditionProvider> currentRenderingCaches = new Dictionary<long, ConditionProvider>();

            int verticalItemCount = (this.cancelID + 512 - 1) / 512;
            int horizontalItemCount = (this.wrapperID + 512 - 1) / 512;

            for (int i = 0; i < verticalItemCount; i++)
            {
                for (int j = 0; j < horizontalItemCount; j++)
                {
                    int xOffset = j * 512;
                    int yOffset = i * 512;

                    int actualWidth = Math.Min(this.wrapperID - xOffset, 512);
                    int actualHeight = Math.Min(this.cancelID - yOffset, 512);

                    if (RegistryOptions.SplitActivator(this.syncObjectInstance.OpenView + this.previousGenerator + xOffset, this.syncObjectInstance.CopyForm + this.filterToken + yOffset, actualWidth, actualHeight, 0, 0, clientWidth, clientHeight))
                    {
                        ConditionProvider unit = new ConditionProvider(this, renderingOrderIndex, zoom, i, j, actualWidth, actualHeight);
                        currentRenderingCaches.Add(unit.OrderSymbol, unit);
                    }
                }
            }

            // The array is sized for the larger of the two key sets, so both CopyTo calls below
            // fit.
            int maxCount = Math.Max(this.keywordsCache[renderingOrderIndex].Count, currentRenderingCaches.Count);
            if (maxCount > 0)
            {
                long[] currentKeys = new long[maxCount];
                this.keywordsCache[renderingOrderIndex].Keys.CopyTo(currentKeys, 0);

                // Keys are read from an array copy, so entries can be removed from the dictionary
                // during the loop without enumerating it. Cached tiles that no longer overlap the
                // client are handed back to the tile manager and dropped from the cache.
                for (int i = this.keywordsCache[renderingOrderIndex].Count - 1; i >= 0; i--)
                {
                    if (!currentRenderingCaches.ContainsKey(currentKeys[i]))
                    {
                        ((StubQueue)scanUnit.TileManager).DeploySelection.GenerateConfig(this.keywordsCache[renderingOrderIndex][currentKeys[i]]);        // 释放缓存所占的物理内存
                        this.keywordsCache[renderingOrderIndex].Remove(currentKeys[i]);
                    }
                }

                // Planned tiles that are already cached are removed, leaving only the ones that
                // still have to be rendered.
                currentRenderingCaches.Keys.CopyTo(currentKeys, 0);
                for (int i = currentRenderingCaches.Count - 1; i >= 0; i--)
                {
                    if (this.keywordsCache[renderingOrderIndex].ContainsKey(currentKeys[i]))
                    {
                        currentRenderingCaches.Remove(currentKeys[i]);
                    }
                }
            }

            // Render resolution in dots per inch from zoom and screen DPI over 72 points per inch.
            // For example, zoom 150 at 96 DPI gives 1.5 * 96 / 72 = 2.0. The same value is used
            // for X and Y.
            double actualDpiX = (scanUnit.ScaledZoom / 100d) * scanUnit.ActiveDpi / 72d;
            double actualDpiY = (scanUnit.ScaledZoom / 100d) * scanUnit.ActiveDpi / 72d;
            // Whatever AddDomain returns for the missing tiles is stored in the cache under its
            // key, replacing any entry already there.
            foreach (KeyValuePair<long, ConditionProvider> entry in ((StubQueue)scanUnit.TileManager).AddDomain(currentRenderingCaches, this.filterHeader, renderingOrderIndex, actualDpiX, actualDpiY))
            {
                this.keywordsCache[renderingOrderIndex][entry.Key] = entry.Value;
            }
        }

        // 清空特定渲染对象未渲染完的栅格
        internal override void AllocateEditor(int renderingOrderIndex)
        {
            // Each cached tile for the index is released through the tile manager, the dictionary
            // is cleared, and the filterHeader is told about the index.
            XmlFileLayout scanUnit = this.syncObjectInstance.UnregisterClient;
            foreach (KeyValuePair<long, ConditionProvider> kv in this.keywordsCache[renderingOrderIndex])
            {
                ((StubQueue)scanUnit.TileManager).DeploySelection.GenerateConfig(kv.Value);
            }

            this.keywordsCache[renderingOrderIndex].Clear();
            this.filterHeader.EditResource(renderingOrderIndex);
        }

        /// <summary>
        /// Tests whether one tile, placed in control coordinates, overlaps a client area of the
        /// given size.
        /// </summary>
        internal override bool RebuildView(ConditionProvider item, int clientWidth, int clientHeight)
        {
            return RegistryOptions.SplitActivator(item.CleanToolbox + this.previousGenerator + this.syncObjectInstance.OpenView, item.SplitNode + this.filterToken + this.syncObjectInstance.CopyForm, item.ResolveClient, item.RemoveLine, 0, 0, clientWidth, clientHeight);
        }

        /// <summary>
        /// Does nothing unless filterHeader.OpenNode is above 0. Otherwise it disposes each
        /// delivered item for which ExitSolution returns false.
        /// </summary>
        protected override void DisposeDirectory(IEnumerable<ConditionProvider> cacheResult, bool partial, int index)
        {
            if (this.filterHeader.OpenNode > 0)
            {
                foreach (ConditionProvider cacheItem in cacheResult)
                {
                    if (!this.filterHeader.ExitSolution(cacheItem))
                    {
                        cacheItem.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Empty in this class.
        /// </summary>
        internal void TestBuilder()
        {
        }

        /// <summary>
        /// Empty in this class.
        /// </summary>
        internal void UnregisterAssembly()
        {
        }

        /// <summary>
        /// Full re-layout at the current size. Index 0 also bumps propStore. The steps run in
        /// order: DetachFunction(true) moves the scale baseline, the old tiles are released, the
        /// annotation is registered with the tile manager, and the dirty flag is set before new
        /// tiles are planned. That way the first batch delivered to RebuildDrive repaints the whole
        /// box.
        /// </summary>
        internal void ReplacePath(int index)
        {
            if (index == 0)
            {
                this.propStore++;
            }

            this.DetachFunction(true);
            this.AllocateEditor(index);
            ((StubQueue)this.currentAddress.TileManager).RegisterStream(this.pathPosition.OrderSymbol);
            this.isDirty = true;
            this.DisposeSolution(index, this.currentAddress.ScaledZoom, this.currentAddress.AvailableClientSize.Width, this.currentAddress.AvailableClientSize.Height);
        }

        /// <summary>
        /// Base adorner position; 0 also means no position in RebuildDrive.
        /// </summary>
        protected virtual int TestPage()
        {
            return 0;
        }

        // 点view（x， y）是否位于注释上
        internal virtual VectorTree DeployOutline(int x, int y, System.Drawing.Rectangle client)
        {
            // If no adorner exists for that index, the cast gives null and the call throws a
            // NullReferenceException.
            return ((FileProvider)this.currentAddress.GetAnnotationResizeAdorner(this.TestPage())).ConnectStore(x, y, client);
        }

        /// <summary>
        /// Base version returns null.
        /// </summary>
        internal virtual FunctionTable UnregisterStore(object owner)
        {
            return null;
        }

        /// <summary>
        /// Square and CloudSquare share one visual, and Polygon, Polyline and CloudPolygon share
        /// another. Widgets that are not PdfVisualFieldWidget, and any type not listed here, fall
        /// back to this base class.
        /// </summary>
        internal static AssistantToken ProcessCommand(PdfVisualAnnotation objVisualAnnotation, PathTable hostView)
        {
            // Every branch assigns a new instance, so the factory never returns null. An `as` cast
            // passes null to the subclass when the visual object is not of the expected class.
            AssistantToken visualAnnotation = null;
            switch (objVisualAnnotation.Annotation.Type)
            {
                case MivaFen.Annotations.PdfAnnotationType.Text:
                    visualAnnotation = new RegistryInvoker(objVisualAnnotation as PdfVisualTextAnnotation, hostView);
                    break;
                case MivaFen.Annotations.PdfAnnotationType.FileAttachment:
                    visualAnnotation = new FileSite(objVisualAnnotation as PdfVisualFileAttachmentAnnotation, hostView);
                    break;
                case MivaFen.Annotations.PdfAnnotationType.Circle:
                    visualAnnotation = new AddinContext(objVisualAnnotation as PdfVisualCircleAnnotation, hostView);
                    break;
                case MivaFen.Annotations.PdfAnnotationType.Square:
                case MivaFen.Annotations.PdfAnnotationType.CloudSquare:
                    visualAnnotation = new TreeNodeProvider(objVisualAnnotation as PdfVisualSquareAnnotation, hostView);
                    break;
                case MivaFen.Annotations.PdfAnnotationType.Link:
                    visualAnnotation = new ActivityTree(objVisualAnnotation as PdfVisualLinkAnnotation, hostView);
                    break;
                case MivaFen.Annotations.PdfAnnotationType.RubberStamp:
                    visualAnnotation = new AddinManager(objVisualAnnotation as PdfVisualRubberStampAnnotation, hostView);
                    break;
                case MivaFen.Annotations.PdfAnnotationType.Line:
                    visualAnnotation = new PackageLoader(objVisualAnnotation as PdfVisualLineAnnotation, hostView);
                    break;
                case MivaFen.Annotations.PdfAnnotationType.Ink:
                    visualAnnotation = new BuilderManager(objVisualAnnotation as PdfVisualInkAnnotation, hostView);
                    break;
                case MivaFen.Annotations.PdfAnnotationType.Polygon:
                case MivaFen.Annotations.PdfAnnotationType.Polyline:
                case MivaFen.Annotations.PdfAnnotationType.CloudPolygon:
                    visualAnnotation = new ConfigService(objVisualAnnotation as PdfVisualPolylineAnnotation, hostView);
                    break;
                case MivaFen.Annotations.PdfAnnotationType.TextMarkup:
                    visualAnnotation = new CommandList(objVisualAnnotation as PdfVisualTextMarkupAnnotation, hostView);
                    break;
                case MivaFen.Annotations.PdfAnnotationType.FreeText:
                    visualAnnotation = new MenuCollection(objVisualAnnotation as PdfVisualFreeTextAnnotation, hostView);
                    break;
                case MivaFen.Annotations.PdfAnnotationType.Widget:
                    // The field type is read only after the object is confirmed to be a
                    // PdfVisualFieldWidget; check boxes and radio buttons share one subclass.
                    PdfVisualFieldWidget widget = objVisualAnnotation as PdfVisualFieldWidget;
                    if (widget != null)
                    {
                        switch (widget.Widget.Field.Type)
                        {
                            case PdfFieldType.CheckBox:
                            case PdfFieldType.RadioButton:
                                visualAnnotation = new ToolboxOptions(widget as PdfVisualCheckWidget, hostView);
                                break;
                            default:
                                visualAnnotation = new RegistrySerializer(widget, hostView);
                                break;
                        }
                    }
                    else
                    {
                        visualAnnotation = new AssistantToken(objVisualAnnotation, hostView);
                    }

                    break;
                default:
                    visualAnnotation = new AssistantToken(objVisualAnnotation, hostView);
                    break;
            }

            return visualAnnotation;
        }
    }
}
