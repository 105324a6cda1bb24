/*
 * Draws one PDF page of a tiled viewer and keeps its 512-pixel render tiles, its annotation
 * wrappers and its search highlights. ProcessBuilder sets the page's pixel size for a zoom level.
 * FindControl then works out which tiles overlap the view, releases the rest and hands the missing
 * ones to the view's AllocateProject.HideGroup. CopyDatabase paints tiles as they arrive before
 * ReplaceControl ends the pass. During a level change, tiles of the old level wait in lastManager
 * and ReduceDisk draws them stretched until new tiles replace them. Further methods convert
 * between page units and view pixels and hit-test annotations.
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

namespace MivaFen.View.Win;

/// <summary>
/// Page geometry comes from the base class: firstFont and logCollection give the page origin in the
/// view, and lineDisposed and lastTimer give its pixel size. The per-level tile dictionaries in
/// variableCount also come from there.
/// </summary>
internal class VectorSet : DeploymentAttribute
{
    /// <summary>
    /// Set when the zoom level changes after a completed render. While set, ReduceDisk draws
    /// old-level tiles stretched instead of leaving blank areas.
    /// </summary>
    private bool isRescaling;

    /// <summary>
    /// True once a render pass has finished through ReplaceControl. ProcessBuilder only starts a
    /// rescale from a completed page.
    /// </summary>
    private bool isRenderComplete;

    /// <summary>
    /// Tiles of the previous level, keyed like variableCount. FindControl fills it once per
    /// rescale, and ReleasePreviousTiles empties it.
    /// </summary>
    protected Dictionary<long, PageOptions> lastManager;

    /// <summary>
    /// True between AttachDatabase and the end or cancel of the pass. ReplaceControl and
    /// RebuildActivator act only while it is set.
    /// </summary>
    private bool isRendering;

    /// <summary>
    /// Search hits painted by FillSearchResults. DeployFile and UncheckIcon replace the whole list.
    /// </summary>
    private List<PdfVisualTextSearchResult> searchResults;

    /// <summary>
    /// Wrappers for the page's visual annotations, in page order. ReduceRegistry treats later
    /// entries as lying on top. The field is null after CloseMethod.
    /// </summary>
    private List<MenuInvoker> annotations;

    private PdfVisualPage visualPage;

    private int batchBuildPictureValue;

    private int clearToolbarValue;

    internal List<MenuInvoker> RemoveCommand => annotations;

    internal PdfVisualPage UncheckTeltanex => visualPage;

    internal int BatchBuildTeltanex
    {
        get
        {
            return batchBuildPictureValue;
        }
        set
        {
            batchBuildPictureValue = value;
        }
    }

    internal int ClearToolbar
    {
        get
        {
            return clearToolbarValue;
        }
        set
        {
            clearToolbarValue = value;
        }
    }

    /// <summary>
    /// Pixel width including the one-pixel frame BatchBuildLine draws on each side; for example, a
    /// 600-pixel page gives 602.
    /// </summary>
    internal int EditBuilder => lineDisposed + 2;

    internal int BatchBuildResource => lastTimer + 2;

    internal override PdfStandardRectangle DisposeQueue => visualPage.Page.VisibleBox;

    internal override int FormatImage => visualPage.Page.Rotation;

    /// <summary>
    /// Wraps each visual annotation and points the wrapper at the view, so the annotation list
    /// follows page.VisualAnnotations in order.
    /// </summary>
    internal VectorSet(PdfVisualPage page, PdfDocumentView view)
    {
        visualPage = page;
        childGenerator = view;
        isRendering = false;
        this.rootVariable = true;
        isRescaling = false;
        isRenderComplete = false;
        lastManager = new Dictionary<long, PageOptions>();
        searchResults = new List<PdfVisualTextSearchResult>();
        annotations = new List<MenuInvoker>();
        for (int i = 0; i < page.VisualAnnotations.Count; i++)
        {
            MenuInvoker annotation = MenuInvoker.NavigateTeltanex(page.VisualAnnotations[i], this);
            annotation.ToggleMenuItem = view;
            annotations.Add(annotation);
        }
    }

    /// <summary>
    /// Full repaint of the page. Without a rescale, each current tile is drawn at its offset, and
    /// unrendered tiles become white boxes. During a rescale, the page is first cleared to white,
    /// then old-level tiles are drawn stretched, then rendered current tiles are drawn on top.
    /// </summary>
    internal override void ReduceDisk(System.Drawing.Graphics graphics)
    {
        if (isRescaling)
        {
            graphics.FillRectangle(Brushes.White, firstFont, logCollection, lineDisposed, lastTimer);
        }
        BatchBuildLine(graphics);
        int levelIndex = FindOptions();
        if (isRescaling)
        {
            BoundingBox scaledBounds = new BoundingBox(999999, 999999, -999999, -999999);
            float scale = 0f;
            foreach (KeyValuePair<long, PageOptions> item in lastManager)
            {
                if (item.Value.CopyDatabase != null)
                {
                    PageOptions tile = item.Value;
                    // Stretch factor from the level the tile was rendered at to the current level.
                    // For example, level 150 over a tile from level 100 gives 1.5, so a tile at
                    // offset 512 and 512 wide lands at Join + 768 with width 768. The + 0.5 rounds
                    // to the nearest pixel.
                    scale = (float)lockEnabled / (float)tile.TogglePlugin;
                    int x = (int)(Join + scale * tile.SplitPartition + 0.5);
                    int y = (int)(DisposeContext + scale * tile.UpdateVector + 0.5);
                    int width = (int)(scale * tile.ViewDeployment + 0.5);
                    int height = (int)(scale * tile.BatchBuildAspect + 0.5);
                    graphics.DrawImage(item.Value.CopyDatabase.HideTreeNode, x, y, width, height);
                    // Collects the area covered by stretched tiles. It starts from an inverted
                    // box, so the first Expand sets it.
                    scaledBounds.Expand(x, y, x + width, y + height);
                }
            }
            using (Dictionary<long, PageOptions>.Enumerator currentTiles = variableCount[levelIndex].GetEnumerator())
            {
                while (currentTiles.MoveNext())
                {
                    KeyValuePair<long, PageOptions> item = currentTiles.Current;
                    PageOptions tile = item.Value;
                    // Tiles with DisposeQueue set are held back here. They are drawn by the later
                    // loop only when they fall outside the stretched area.
                    if (item.Value.CopyDatabase != null && !item.Value.DisposeQueue)
                    {
                        graphics.DrawImageUnscaled(item.Value.CopyDatabase.HideTreeNode, Join + tile.SplitPartition, DisposeContext + tile.UpdateVector);
                    }
                }
            }
            // When zooming out, the stretched old tiles shrink and leave gaps. scale holds the
            // ratio of the last old tile drawn, or 0 when none had an image, and in that case this
            // branch also runs.
            if (scale < 1f)
            {
                using (Dictionary<long, PageOptions>.Enumerator uncoveredTiles = variableCount[levelIndex].GetEnumerator())
                {
                    while (uncoveredTiles.MoveNext())
                    {
                        KeyValuePair<long, PageOptions> item = uncoveredTiles.Current;
                        PageOptions tile = item.Value;
                        if (item.Value.CopyDatabase != null && item.Value.DisposeQueue && !scaledBounds.IntersectsWith(Join + tile.SplitPartition, DisposeContext + tile.UpdateVector, Join + tile.SplitPartition + tile.ViewDeployment, DisposeContext + tile.UpdateVector + tile.BatchBuildAspect))
                        {
                            graphics.DrawImageUnscaled(item.Value.CopyDatabase.HideTreeNode, Join + tile.SplitPartition, DisposeContext + tile.UpdateVector);
                        }
                    }
                }
            }
        }
        else
        {
            using (Dictionary<long, PageOptions>.Enumerator enumerator = variableCount[levelIndex].GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    KeyValuePair<long, PageOptions> current = enumerator.Current;
                    PageOptions tile = current.Value;
                    if (current.Value.CopyDatabase != null)
                    {
                        graphics.DrawImageUnscaled(current.Value.CopyDatabase.HideTreeNode, Join + tile.SplitPartition, DisposeContext + tile.UpdateVector);
                    }
                    else
                    {
                        graphics.FillRectangle(Brushes.White, Join + tile.SplitPartition, DisposeContext + tile.UpdateVector, tile.ViewDeployment, tile.BatchBuildAspect);
                    }
                }
            }
        }
        // Highlights are clipped to the whole view. Annotations are drawn only when the view shows
        // them.
        DrawHighlights(graphics, new Rectangle(0, 0, childGenerator.InsertView.Width, childGenerator.InsertView.Height));
        if (!childGenerator.ShowAnnotations)
        {
            return;
        }
        for (int i = 0; i < annotations.Count; i++)
        {
            annotations[i].ReduceDisk(graphics);
        }
    }

    /// <summary>
    /// Alternative full repaint that clears the page and draws every rendered current-level tile
    /// stretched by its own level ratio, so tiles rendered at another level still fit. Unrendered
    /// tiles stay white, and annotations use their own BatchBuildDockingPane.
    /// </summary>
    internal void BatchBuildDockingPane(System.Drawing.Graphics graphics)
    {
        graphics.FillRectangle(Brushes.White, firstFont, logCollection, lineDisposed, lastTimer);
        BatchBuildLine(graphics);
        int levelIndex = FindOptions();
        float scale = 0f;
        using (Dictionary<long, PageOptions>.Enumerator enumerator = variableCount[levelIndex].GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                KeyValuePair<long, PageOptions> current = enumerator.Current;
                if (current.Value.CopyDatabase != null)
                {
                    PageOptions tile = current.Value;
                    scale = (float)lockEnabled / (float)tile.TogglePlugin;
                    int x = (int)(Join + scale * tile.SplitPartition + 0.5);
                    int y = (int)(DisposeContext + scale * tile.UpdateVector + 0.5);
                    int width = (int)(scale * tile.ViewDeployment + 0.5);
                    int height = (int)(scale * tile.BatchBuildAspect + 0.5);
                    graphics.DrawImage(current.Value.CopyDatabase.HideTreeNode, x, y, width, height);
                }
            }
        }
        DrawHighlights(graphics, new Rectangle(0, 0, childGenerator.InsertView.Width, childGenerator.InsertView.Height));
        if (!childGenerator.ShowAnnotations)
        {
            return;
        }
        for (int i = 0; i < annotations.Count; i++)
        {
            annotations[i].BatchBuildDockingPane(graphics);
        }
    }

    /// <summary>
    /// Called with a batch of rendered tiles. Each tile is painted straight onto the view through
    /// CreateGraphics, clipped to its own rectangle, with the overlay, highlights and annotations
    /// redrawn on top. Nothing is drawn once the view is gone or when ReduceProcess rejects the
    /// view size.
    /// </summary>
    internal override void CopyDatabase(IEnumerable<PageOptions> tiles, bool completed, int level, object state)
    {
        if (childGenerator == null || childGenerator.IsDisposed)
        {
            return;
        }
        Size viewSize = childGenerator.InsertView;
        if (ReduceProcess(viewSize.Width, viewSize.Height))
        {
            using (System.Drawing.Graphics graphics = childGenerator.CreateGraphics())
            {
                foreach (PageOptions item in tiles)
                {
                    // Skips tiles FindControl has already dropped from this level, and tiles whose
                    // LoadDomain differs from PrintWindow, so late results of an older request are
                    // not painted.
                    if (!variableCount[level].ContainsKey(item.ResolveResource) || item.LoadDomain != PrintWindow)
                    {
                        continue;
                    }
                    Rectangle rectangle = new Rectangle(Join + item.SplitPartition, DisposeContext + item.UpdateVector, item.ViewDeployment, item.BatchBuildAspect);
                    // Saving and restoring the graphics state keeps each tile's clip from reaching
                    // the next tile.
                    System.Drawing.Drawing2D.GraphicsState gstate = graphics.Save();
                    graphics.SetClip(rectangle);
                    graphics.DrawImageUnscaled(item.CopyDatabase.HideTreeNode, rectangle.Left, rectangle.Top);
                    // The view's TestMethod overlay is drawn only when it belongs to this page.
                    if (childGenerator.TestMethod.SplitConfig == this)
                    {
                        childGenerator.TestMethod.ToggleMenuItem(graphics);
                    }
                    DrawHighlights(graphics, rectangle);
                    for (int i = 0; i < annotations.Count; i++)
                    {
                        annotations[i].ReduceSolution(graphics, rectangle, false);
                    }
                    graphics.Restore(gstate);
                }
            }
        }
        // The completion step runs even when nothing could be drawn, so the pass still ends.
        if (completed)
        {
            ReplaceControl(tiles, true, level);
        }
    }

    /// <summary>
    /// Repaints the part of the page inside clipRectangle from cached tiles. Highlights and
    /// annotations are redrawn over the union of the drawn tiles and the clip, which covers
    /// overlays reaching past the clip onto freshly drawn tiles. Only the annotation equal to
    /// selected is highlighted, and only when highlight is true.
    /// </summary>
    internal void ReduceSolution(System.Drawing.Graphics graphics, Rectangle clipRectangle, bool highlight, MenuInvoker selected)
    {
        Rectangle drawnArea = Rectangle.Empty;
        int levelIndex = FindOptions();
        foreach (KeyValuePair<long, PageOptions> item in variableCount[levelIndex])
        {
            Rectangle rectangle = new Rectangle(Join + item.Value.SplitPartition, DisposeContext + item.Value.UpdateVector, item.Value.ViewDeployment, item.Value.BatchBuildAspect);
            if (!clipRectangle.IntersectsWith(rectangle))
            {
                continue;
            }
            PageOptions tile = item.Value;
            if (tile.CopyDatabase != null)
            {
                graphics.DrawImageUnscaled(tile.CopyDatabase.HideTreeNode, Join + tile.SplitPartition, DisposeContext + tile.UpdateVector);
                drawnArea = ((!drawnArea.IsEmpty) ? Rectangle.Union(rectangle, drawnArea) : rectangle);
            }
        }
        drawnArea = Rectangle.Union(drawnArea, clipRectangle);
        BatchBuildLine(graphics);
        DrawHighlights(graphics, drawnArea);
        for (int i = 0; i < annotations.Count; i++)
        {
            annotations[i].ReduceSolution(graphics, drawnArea, highlight && (annotations[i] == selected));
        }
    }

    internal void BatchBuildLine(System.Drawing.Graphics graphics)
    {
        // DrawRectangle covers size + 1 pixels, so starting one pixel before the origin with size
        // + 1 frames the page exactly, matching EditBuilder.
        graphics.DrawRectangle(Pens.Black, firstFont - 1, logCollection - 1, lineDisposed + 1, lastTimer + 1);
    }

    internal void ExitControl(System.Drawing.Graphics graphics)
    {
    }

    private void DrawHighlights(System.Drawing.Graphics graphics, Rectangle clipRectangle)
    {
        FillSearchResults(graphics, clipRectangle);
    }

    /// <summary>
    /// Sets the page's pixel box for a new zoom level. Once isRescaling is on it stays on;
    /// otherwise it turns on only when the level changes after a completed render. The scale is
    /// multiplied by the page's UserUnit. Entries 0 and 1 of the returned box are its start and
    /// entries 2 and 3 its end, giving width and height by subtraction.
    /// </summary>
    internal override void ProcessBuilder(int level, double scale)
    {
        messageLength++;
        isRescaling = ((!isRescaling) ? (lockEnabled != level && isRenderComplete) : true);
        lockEnabled = level;
        PdfPage page = visualPage.Page;
        int[] imageBoxForVisual = PdfPageRenderer.GetImageBoxForVisual(page.VisibleBox, page.Rotation, page.UserUnit * scale, page.UserUnit * scale);
        lineDisposed = imageBoxForVisual[2] - imageBoxForVisual[0];
        lastTimer = imageBoxForVisual[3] - imageBoxForVisual[1];
        generator = imageBoxForVisual[0];
        rootContainer = imageBoxForVisual[1];
        for (int i = 0; i < annotations.Count; i++)
        {
            annotations[i].ProcessBuilder(level, scale);
        }
    }

    /// <summary>
    /// Finds the tiles of level that overlap the view and reconciles them with the cached
    /// dictionary. Tiles that left the view are released, missing ones are requested, and tiles
    /// already held are kept.
    /// </summary>
    internal override void FindControl(int level, int index, int viewWidth, int viewHeight)
    {
        Dictionary<long, PageOptions> visibleTiles = new Dictionary<long, PageOptions>();
        // Ceiling division into 512-pixel tiles; for example, a 1300-pixel-wide page gives 3
        // columns, the last one 1300 - 1024 = 276 pixels wide.
        int rowCount = (lastTimer + 512 - 1) / 512;
        int columnCount = (lineDisposed + 512 - 1) / 512;
        for (int row = 0; row < rowCount; row++)
        {
            for (int column = 0; column < columnCount; column++)
            {
                int tileX = column * 512;
                int tileY = row * 512;
                int tileWidth = Math.Min(lineDisposed - tileX, 512);
                int tileHeight = Math.Min(lastTimer - tileY, 512);
                if (DeploymentAttribute.ReduceProcess(tileX + firstFont, tileY + logCollection, tileWidth, tileHeight, 0, 0, viewWidth, viewHeight))
                {
                    PageOptions pageOptions = new PageOptions(this, level, index, row, column, tileWidth, tileHeight);
                    visibleTiles.Add(pageOptions.ResolveResource, pageOptions);
                }
            }
        }
        // At the start of a rescale, the current tiles move into lastManager once, so ReduceDisk
        // can stretch them until new tiles arrive. Later calls in the same rescale leave
        // lastManager unchanged.
        if (isRescaling && lastManager.Count == 0)
        {
            foreach (KeyValuePair<long, PageOptions> current in variableCount[level])
            {
                lastManager[current.Key] = current.Value;
            }
            variableCount[level].Clear();
        }
        // One array sized for the larger set serves both key lists; only the first Count entries
        // of each copy are read.
        long[] keys = new long[Math.Max(variableCount[level].Count, visibleTiles.Count)];
        variableCount[level].Keys.CopyTo(keys, 0);
        // The keys are copied first because the dictionary cannot be changed while its key
        // collection is being enumerated.
        for (int k = variableCount[level].Count - 1; k >= 0; k--)
        {
            if (!visibleTiles.ContainsKey(keys[k]))
            {
                childGenerator.AllocateProject.HideTreeNode.DisconnectSolution(variableCount[level][keys[k]]);
                variableCount[level].Remove(keys[k]);
            }
        }
        visibleTiles.Keys.CopyTo(keys, 0);
        // Leaves in visibleTiles only the tiles not yet in the cache.
        for (int k = visibleTiles.Count - 1; k >= 0; k--)
        {
            if (variableCount[level].ContainsKey(keys[k]))
            {
                visibleTiles.Remove(keys[k]);
            }
        }
        // Zoom percent times LoadSymbol over 72; for example, zoom 150 and LoadSymbol 96 give 1.5
        // × 1.333 = 2.0.
        double renderScale = childGenerator.Zoom / 100.0 * childGenerator.LoadSymbol / 72.0;
        foreach (KeyValuePair<long, PageOptions> current in childGenerator.AllocateProject.HideGroup(visibleTiles, captionCache, 0.0, renderScale, renderScale))
        {
            variableCount[level][current.Key] = current.Value;
        }
        // Each annotation repeats the tile search for each of its TestLine levels.
        for (int i = 0; i < annotations.Count; i++)
        {
            for (int j = 0; j < annotations[i].TestLine; j++)
            {
                annotations[i].FindControl(j, index, viewWidth, viewHeight);
            }
        }
    }

    /// <summary>
    /// After the base step and the annotations, the old-level tiles kept for rescaling are
    /// released.
    /// </summary>
    internal override void GenerateView(int level)
    {
        base.GenerateView(level);
        for (int i = 0; i < annotations.Count; i++)
        {
            for (int j = 0; j < annotations[i].TestLine; j++)
            {
                annotations[i].GenerateView(j);
            }
        }
        ReleasePreviousTiles();
    }

    /// <summary>
    /// Hands each old-level tile back through DisconnectSolution and empties lastManager; it does
    /// nothing when lastManager is already empty.
    /// </summary>
    private void ReleasePreviousTiles()
    {
        foreach (KeyValuePair<long, PageOptions> current in lastManager)
        {
            childGenerator.AllocateProject.HideTreeNode.DisconnectSolution(current.Value);
        }
        lastManager.Clear();
    }

    /// <summary>
    /// Share of the page's pixel area that lies inside a view of viewSize. For example, a 400 × 400
    /// page at x = -100 in a 200-wide, 400-high view gives 200 × 400 / 160000 = 0.5.
    /// </summary>
    internal double GenerateNode(Size viewSize)
    {
        int left = Math.Max(firstFont, 0);
        int top = Math.Max(logCollection, 0);
        int right = Math.Min(firstFont + lineDisposed, viewSize.Width);
        int bottom = Math.Min(logCollection + lastTimer, viewSize.Height);
        return (double)((right - left) * (bottom - top)) / (double)(lineDisposed * lastTimer);
    }

    /// <summary>
    /// Converts a rectangle in page units to pixels relative to the page origin, not the view.
    /// Callers add firstFont and logCollection, as FillSearchResults does.
    /// </summary>
    internal Rectangle SplitDomain(PdfVisualRectangle bounds)
    {
        Point point = InsertAction(bounds.Left, bounds.Top);
        int width = (int)((double)lineDisposed * bounds.Width / visualPage.Page.Width + 0.5);
        int height = (int)((double)lastTimer * bounds.Height / visualPage.Page.Height + 0.5);
        return new Rectangle(point.X, point.Y, width, height);
    }

    internal Point InsertAction(double pageX, double pageY)
    {
        // Page units scale linearly to pixels; for example, page width 612 and lineDisposed 1224
        // map pageX 100 to 200.5, which is truncated to 200.
        int x = (int)((double)lineDisposed * pageX / visualPage.Page.Width + 0.5);
        int y = (int)((double)lastTimer * pageY / visualPage.Page.Height + 0.5);
        return new Point(x, y);
    }

    internal PointF PrintGroup(double pageX, double pageY)
    {
        // Same mapping as InsertAction, returned as float without truncation.
        float x = (float)((double)lineDisposed * pageX / visualPage.Page.Width + 0.5);
        float y = (float)((double)lastTimer * pageY / visualPage.Page.Height + 0.5);
        return new PointF(x, y);
    }

    /// <summary>
    /// Inverse of InsertAction for view coordinates, subtracting the page origin first. For
    /// example, viewX = firstFont + 200 with lineDisposed 1224 and page width 612 gives 100.
    /// </summary>
    internal PdfPoint DeleteStore(float viewX, float viewY)
    {
        double x = visualPage.Page.Width * (double)(viewX - (float)firstFont) / (double)lineDisposed;
        double y = visualPage.Page.Height * (double)(viewY - (float)logCollection) / (double)lastTimer;
        return new PdfPoint(x, y);
    }

    /// <summary>
    /// Maps both corners back to page units and builds the rectangle from their difference.
    /// </summary>
    internal PdfVisualRectangle DetachTeltanex(Rectangle rectangle)
    {
        PdfPoint topLeft = DeleteStore((float)rectangle.Left, (float)rectangle.Top);
        PdfPoint bottomRight = DeleteStore((float)(rectangle.Left + rectangle.Width), (float)(rectangle.Top + rectangle.Height));
        return new PdfVisualRectangle(topLeft.X, topLeft.Y, bottomRight.X - topLeft.X, bottomRight.Y - topLeft.Y);
    }

    /// <summary>
    /// While captionCache.SplitSolution is positive, tiles that ExitGroup does not take are
    /// disposed. Once it is zero, and the pass is both complete and still marked running, old tiles
    /// are released, the flags are reset, and ViewQueue receives this page's index in SearchDrive.
    /// </summary>
    protected override void ReplaceControl(IEnumerable<PageOptions> tiles, bool completed, int level)
    {
        if (captionCache.SplitSolution > 0)
        {
            foreach (PageOptions current in tiles)
            {
                if (!captionCache.ExitGroup(current))
                {
                    current.Dispose();
                }
            }
        }
        if (captionCache.SplitSolution == 0 && completed && childGenerator != null && isRendering)
        {
            ReleasePreviousTiles();
            isRenderComplete = true;
            isRendering = false;
            isRescaling = false;
            childGenerator.ViewQueue(childGenerator.SearchDrive.IndexOf(this));
        }
    }

    /// <summary>
    /// Starts a render pass. Clearing completion stops ProcessBuilder from starting a rescale
    /// mid-pass, and the view is notified with this page's index.
    /// </summary>
    internal void AttachDatabase()
    {
        isRenderComplete = false;
        isRendering = true;
        childGenerator?.AllocateClient(childGenerator.SearchDrive.IndexOf(this));
    }

    /// <summary>
    /// Cancels a running pass, dropping old-level tiles and all rescale state; does nothing when no
    /// pass is running.
    /// </summary>
    internal void RebuildActivator()
    {
        if (childGenerator == null || !isRendering)
        {
            return;
        }
        ReleasePreviousTiles();
        isRenderComplete = false;
        isRescaling = false;
        isRendering = false;
        childGenerator.UpdateMemory(childGenerator.SearchDrive.IndexOf(this));
    }

    /// <summary>
    /// Hit-tests from the end of the list so the topmost annotation wins. Only that first hit is
    /// checked for visibility, so a hidden top annotation yields null even when a visible one lies
    /// beneath it. ProjectToken items follow ShowFormFields, and all others follow ShowAnnotations.
    /// </summary>
    internal MenuInvoker ReduceRegistry(int x, int y)
    {
        MenuInvoker hit = null;
        for (int i = annotations.Count - 1; i >= 0; i--)
        {
            if (annotations[i].OrderPlugin(x, y))
            {
                hit = annotations[i];
                break;
            }
        }
        if (hit != null)
        {
            if (hit is ProjectToken && !childGenerator.ShowFormFields)
            {
                hit = null;
            }
            else if (!(hit is ProjectToken) && !childGenerator.ShowAnnotations)
            {
                hit = null;
            }
        }
        return hit;
    }

    internal List<MenuInvoker> AddDeployment(Rectangle area)
    {
        List<MenuInvoker> list = new List<MenuInvoker>();
        for (int i = 0; i < annotations.Count; i++)
        {
            // Keeps an annotation when LoadDirectory accepts the area and the annotation is
            // visible: ProjectToken items need ShowFormFields, and others need ShowAnnotations.
            if (!annotations[i].LoadDirectory(area) || (!(annotations[i] is ProjectToken) || !childGenerator.ShowFormFields) && (annotations[i] is ProjectToken || !childGenerator.ShowAnnotations))
            {
                continue;
            }
            list.Add(annotations[i]);
        }
        return list;
    }

    /// <summary>
    /// Bounding box of the given annotations in their pixel coordinates. An empty sequence leaves
    /// the sentinels in place, giving a rectangle at 999999, 999999 with width and height -1999998.
    /// </summary>
    internal Rectangle JoinDockingPane(IEnumerable<MenuInvoker> items)
    {
        int left = 999999;
        int right = -999999;
        int top = 999999;
        int bottom = -999999;
        foreach (MenuInvoker item in items)
        {
            MenuInvoker menuInvoker = item;
            if (menuInvoker.Join < left)
            {
                left = menuInvoker.Join;
            }
            if (menuInvoker.DisposeContext < top)
            {
                top = menuInvoker.DisposeContext;
            }
            if (menuInvoker.Join + menuInvoker.ClearQueue > right)
            {
                right = menuInvoker.Join + menuInvoker.ClearQueue;
            }
            if (menuInvoker.DisposeContext + menuInvoker.BatchBuildStream > bottom)
            {
                bottom = menuInvoker.DisposeContext + menuInvoker.BatchBuildStream;
            }
        }
        return new Rectangle(left, top, right - left, bottom - top);
    }

    internal void ReduceStream(MenuInvoker annotation)
    {
        // CheckWindow is cleared before removal, as JoinEditor and CloseMethod also do for each
        // annotation they drop.
        annotation.CheckWindow = null;
        annotations.Remove(annotation);
    }

    internal void JoinEditor()
    {
        for (int i = 0; i < annotations.Count; i++)
        {
            annotations[i].CheckWindow = null;
        }
        annotations.Clear();
    }

    /// <summary>
    /// Merges all hit rectangles into one path and fills it once. Winding fill mode keeps
    /// overlapping parts filled, where the alternate mode would leave them empty.
    /// </summary>
    private void FillSearchResults(System.Drawing.Graphics graphics, Rectangle clipRectangle)
    {
        using SolidBrush solidBrush = new SolidBrush(childGenerator.TextSearchResultColor);
        using GraphicsPath graphicsPath = new GraphicsPath();
        graphicsPath.FillMode = FillMode.Winding;
        for (int i = 0; i < searchResults.Count; i++)
        {
            // Hit bounds are page-relative pixels, so they are shifted by the page origin and cut
            // to the clip; empty results are skipped.
            Rectangle rectangle = SplitDomain(searchResults[i].TypographicVisualBounds);
            rectangle.X += firstFont;
            rectangle.Y += logCollection;
            rectangle.Intersect(clipRectangle);
            if (!rectangle.IsEmpty)
            {
                graphicsPath.AddRectangle(rectangle);
            }
        }
        graphics.FillPath(solidBrush, graphicsPath);
    }

    /// <summary>
    /// Shows only this one result; the return value is always false.
    /// </summary>
    internal bool DeployFile(PdfVisualTextSearchResult result)
    {
        searchResults.Clear();
        searchResults.Add(result);
        return false;
    }

    internal void UncheckIcon(List<PdfVisualTextSearchResult> results)
    {
        searchResults.Clear();
        searchResults.AddRange(results);
    }

    internal void JoinDisk()
    {
        searchResults.Clear();
    }

    /// <summary>
    /// Runs once, guarded by nodeDisposed. It disposes every cached tile at every level, then
    /// detaches and disposes each annotation. annotations is left null, so members that loop over
    /// it must not be called afterwards.
    /// </summary>
    protected override void CloseMethod(bool disposing)
    {
        if (this.nodeDisposed)
        {
            return;
        }
        foreach (Dictionary<long, PageOptions> item in variableCount)
        {
            foreach (KeyValuePair<long, PageOptions> current in item)
            {
                current.Value.Dispose();
            }
            item.Clear();
        }
        for (int i = 0; i < annotations.Count; i++)
        {
            annotations[i].CheckWindow = null;
            annotations[i].Dispose();
        }
        annotations.Clear();
        annotations = null;
        this.nodeDisposed = true;
    }

    /// <summary>
    /// Orders pages by their position in the view's SearchDrive list; the subtraction cannot
    /// overflow for list indices.
    /// </summary>
    internal class TemplateType : IComparer<VectorSet>
    {
        public int Compare(VectorSet x, VectorSet y)
        {
            int xIndex = x.ToggleMenuItem.SearchDrive.IndexOf(x);
            int yIndex = y.ToggleMenuItem.SearchDrive.IndexOf(y);
            return xIndex - yIndex;
        }
    }
}
