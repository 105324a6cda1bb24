/*
 * Represents one page's on-screen area. It wraps every visual annotation of the page in a
 * ConnectionScope, sizes itself in pixels for a zoom, and cuts that size into 512-pixel tiles that
 * the owner's tile manager renders. EditRegistry must run before SearchTemplate, because it sets
 * the width and height that the tiling reads and bumps the generation counter that AddToolbar
 * checks. Rendering state moves through DeployDialog (started), EnableClient (completed) and
 * CopyAspect (cancelled), each reporting the page index to the owning DomainSet. The class also
 * converts between page units and pixels, hit-tests annotations, and forwards search results and
 * an adorner to the host control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.View.Annotations;
using MivaFen.View.Content;

namespace MivaFen.View.Wpf;

internal class StoreLayout : AspectSite
{
    internal class TeltanexLoader : IComparer<StoreLayout>
    {
        /* Public Methods */
        public int Compare(StoreLayout x, StoreLayout y)
        {
            // Orders pages by their index in their own owner. Subtraction is used instead of
            // CompareTo, which assumes non-negative indices.
            int xPageIndex = x.ResolvePath.GetPageIndex(x);
            int yPageIndex = y.ResolvePath.GetPageIndex(y);

            return xPageIndex - yPageIndex;
        }
    }

    /* Private Fields */
    private ViewOptions valuesEnabled;
    /// <summary>
    /// Set when the layout or zoom changed after a completed render, and cleared when a render
    /// completes or is cancelled.
    /// </summary>
    private bool optionsCollection;
    /// <summary>
    /// True once a render has completed; DeployDialog resets it.
    /// </summary>
    private bool currentMessage;
    /// <summary>
    /// True while a render is in progress, between DeployDialog and completion or cancellation.
    /// </summary>
    private bool currentLog;
    private List<PdfVisualTextSearchResult> firstId;
    private List<ConnectionScope> parentFilter;
    private PdfVisualPage colorHandle;
    private int fontInitialized;
    private int activeCategory;
    private int syncObject;
    private int parentAddress;

    /* Internal Constructors */
    internal StoreLayout(PdfVisualPage valuesEnabled, DomainSet optionsCollection)
    {
        this.colorHandle = valuesEnabled;

        this.keywordsID = optionsCollection;

        currentLog = false;
        // Marks this region as a page site, which is what ExtractComponent reports.
        urlDisposed = true;
        this.optionsCollection = false;
        currentMessage = false;

        firstId = new List<PdfVisualTextSearchResult>();
        parentFilter = new List<ConnectionScope>();

        for (int i = 0; i < valuesEnabled.VisualAnnotations.Count; i++)
        {
            ConnectionScope annotation = ConnectionScope.ReplaceConfig(valuesEnabled.VisualAnnotations[i], this);
            // Every annotation shares this page's owner, so its visibility settings and page index
            // lookups match.
            annotation.ResolvePath = optionsCollection;

            this.parentFilter.Add(annotation);
        }
    }

    /* Internal Properties */
    internal List<PdfVisualTextSearchResult> DisposeStore
    {
        get
        { 
            return firstId; 
        }
    }

    internal List<ConnectionScope> DisableConnection
    {
        get
        { 
            return parentFilter; 
        }
    }

    internal PdfVisualPage EnableDockingPane
    {
        get
        { 
            return colorHandle; 
        }
    }

    internal int BuildReference
    {
        get
        { 
            return fontInitialized; 
        }

        set
        {
            fontInitialized = value;
        }
    }

    internal int CleanStore
    {
        get
        { 
            return activeCategory; 
        }

        set
        {
            activeCategory = value;
        }
    }

    internal int HideControl
    { 
        get 
        { 
            // Width and height padded by two pixels.
            return base.logSet + 2; 
        } 
    }

    internal int AddSymbol
    { 
        get 
        { 
            return base.childCategory + 2; 
        } 
    }

    internal int ResolveAction
    {
        get
        { 
            return syncObject; 
        }

        set
        {
            syncObject = value;
        }
    }

    internal int UpdateProject
    {
        get
        { 
            return parentAddress; 
        }

        set
        {
            parentAddress = value;
        }
    }

    /* Internal Overriden Properties */
    internal override PdfStandardRectangle TestProcess 
    { 
        get 
        { 
            return colorHandle.Page.VisibleBox; 
        } 
    }

    internal override int ClearConnection
    { 
        get 
        { 
            return colorHandle.Page.Rotation; 
        } 
    }

    /* Internal Methods */
    internal override void AddToolbar(IEnumerable<VectorDictionary> valuesEnabled, bool optionsCollection, int currentMessage, object currentLog)
    {
        bool annotationToolbox = true;

        foreach (VectorDictionary silverlightAnnotationToolbox in valuesEnabled)
        {
            silverlightAnnotationToolbox.JoinToolbox();

            // A tile is stale if it was produced for another zoom (urlLength) or an earlier
            // EditRegistry generation (InsertXmlFile).
            if (silverlightAnnotationToolbox.EnableClient != urlLength ||
                silverlightAnnotationToolbox.ClearConnection != InsertXmlFile)
            {
                // A single stale tile withholds the whole batch from the host, but the batch still
                // reaches EnableClient below.
                annotationToolbox = false;
            }
        }

        if (this.syncObjectDisposed != null && annotationToolbox)
        {
            this.syncObjectDisposed.AddToolbar(valuesEnabled);
        }

        if (optionsCollection)
        {
            this.EnableClient(valuesEnabled, true, currentMessage);
        }
    }

    internal override void EditRegistry(int valuesEnabled, double optionsCollection)
    {
        // Each resize starts a new generation, so tiles still in flight from the previous size
        // fail the check in AddToolbar.
        InsertXmlFile++;

        // Becomes true when the zoom changes after a completed render, and stays true until the
        // next completion or cancellation.
        this.optionsCollection = this.optionsCollection || (urlLength != valuesEnabled && currentMessage);
        urlLength = valuesEnabled;

        PdfPage page = colorHandle.Page;

        // The page's visible box and rotation are mapped to pixels at the user unit times the zoom
        // factor. Elements 0 and 1 are the left and top edges and 2 and 3 the right and bottom.
        int[] imageBox = PdfPageRenderer.GetImageBoxForVisual(
            page.VisibleBox,
            page.Rotation,
            page.UserUnit * optionsCollection, 
            page.UserUnit * optionsCollection);

        logSet = imageBox[2] - imageBox[0];
        childCategory = imageBox[3] - imageBox[1];

        // The pixel origin of the image box is kept and exposed through AttachDevice and
        // SortDrive.
        outputHeader = imageBox[0];
        parentSession = imageBox[1];

        for (int i = 0; i < parentFilter.Count; i++)
        {
            // Annotations are resized with the same zoom so they stay aligned with the page.
            parentFilter[i].EditRegistry(valuesEnabled, optionsCollection);
        }
    }

    internal override void SearchTemplate(int valuesEnabled, int optionsCollection, int currentMessage, int currentLog)
    {
        const int tileSize = 512;

        Dictionary<long, VectorDictionary> tiles = new Dictionary<long, VectorDictionary>();

        // Ceiling division: a width of 1300 gives (1300+511)/512 = 3 columns, of widths 512, 512
        // and 276.
        int yTileCount = ((childCategory + tileSize) - 1) / tileSize;
        int xTileCount = ((logSet + tileSize) - 1) / tileSize;

        for (int yTileIndex = 0; yTileIndex < yTileCount; yTileIndex++)
        {
            for (int xTileIndex = 0; xTileIndex < xTileCount; xTileIndex++)
            {
                int tileX = (xTileIndex * tileSize);
                int tileY = (yTileIndex * tileSize);
                int tileWidth = Math.Min(logSet - tileX, tileSize);
                int tileHeight = Math.Min(childCategory - tileY, tileSize);

                // A tile is shifted by the page's origin and kept only if it overlaps the viewport
                // of the given width and height.
                if (this.UpdateReference(tileX + captionHandle, tileY + optionsLength, tileWidth, tileHeight, 0, 0, currentMessage, currentLog))
                {
                    var tile = new VectorDictionary(this, valuesEnabled, optionsCollection, yTileIndex, xTileIndex, tileWidth, tileHeight);
                    // Dictionary.Add throws if two tiles share a key, so each tile's key must be
                    // unique within the page.
                    tiles.Add(tile.AddToolbar, tile);
                }
            }
        }

        if (syncObjectDisposed != null)
        {
            syncObjectDisposed.EditRegistry(tiles);
            syncObjectDisposed.CleanQueue(tiles);
        }

        // Zoom percent times the device DPI over 72 points per inch: zoom 150 at 96 DPI gives 1.5
        // × 96 / 72 = 2.0.
        double resolution = keywordsID.ScaledZoom / 100d * keywordsID.ActiveDpi / 72d;

        Dictionary<long, VectorDictionary> resultTiles = ((MenuStream)keywordsID.TileManager).Build(
            this,
            tiles,
            colorAvailable,
            0,
            resolution,
            resolution);

        List<VectorDictionary> renderedTiles = new List<VectorDictionary>();

        foreach (KeyValuePair<long, VectorDictionary> item in resultTiles)
        {
            // Tiles flagged by DetachEditor are left out; only the others count as rendered.
            if (!item.Value.SplitDirectory)
            {
                renderedTiles.Add(item.Value);
            }
        }

        if (syncObjectDisposed != null)
        {
            syncObjectDisposed.AddToolbar(renderedTiles);

            // The host is told the page is finished only when every requested tile came back
            // unflagged.
            if (renderedTiles.Count == tiles.Count)
            {
                syncObjectDisposed.DisposeSelection();
            }
        }

        for (int i = 0; i < parentFilter.Count; i++)
        {
            // Each annotation is drawn once per pass it reports.
            for (int j = 0; j < parentFilter[i].CleanQueue; j++)
            {
                parentFilter[i].SearchTemplate(j, optionsCollection, currentMessage, currentLog);
            }
        }
    }


    internal override void DisposeSelection(int valuesEnabled)
    {
        base.DisposeSelection(valuesEnabled);

        for (int i = 0; i < parentFilter.Count; i++)
        {
            parentFilter[i].DisposeSelection(valuesEnabled);
        }
    }

    internal double JoinDatabase(Size valuesEnabled)
    {
        int primitiveLeft = Math.Max(captionHandle, 0);
        int primitiveTop = Math.Max(optionsLength, 0);

        int primitiveRight = Math.Min(base.captionHandle + base.logSet, (int)valuesEnabled.Width);
        int primitiveBottom = Math.Min(base.optionsLength + base.childCategory, (int)valuesEnabled.Height);

        // Fraction of the page area that falls inside the viewport. At x=-100, w=400, y=0, h=300
        // in a 500×200 viewport it is (300−0)·(200−0)/(400·300) = 0.5.
        return (primitiveRight - primitiveLeft) * (primitiveBottom - primitiveTop) / (double)(logSet * childCategory);
    }

    internal Rect ProcessTreeNode(PdfVisualRectangle valuesEnabled)
    {
        // The result is relative to the page's own top-left corner; the page's position offset is
        // not added.
        Point startPoint = DisableXmlFile(valuesEnabled.Left, valuesEnabled.Top);

        int primitiveWidth = (int)(logSet * valuesEnabled.Width / colorHandle.Page.Width + 0.5);
        int primitiveHeight = (int)(childCategory * valuesEnabled.Height / colorHandle.Page.Height + 0.5);

        return new Rect(startPoint.X, startPoint.Y, primitiveWidth, primitiveHeight);
    }

    internal Point DisableXmlFile(double valuesEnabled, double optionsCollection)
    {
        // Scales page units to pixels and rounds half up: with an 800-pixel width on a 400-unit
        // page, 100.3 becomes 201.
        int x = (int)(logSet * valuesEnabled / colorHandle.Page.Width + 0.5);
        int y = (int)(childCategory * optionsCollection / colorHandle.Page.Height + 0.5);

        return new Point(x, y);
    }

    internal PdfPoint DisableCondition(double valuesEnabled, double optionsCollection)
    {
        // Inverse of DisableXmlFile, except that the page's position is subtracted first, so the
        // input is in the container's coordinates rather than the page's.
        double pixelX = colorHandle.Page.Width * (valuesEnabled - base.captionHandle) / logSet;
        double pixelY = colorHandle.Page.Height * (optionsCollection - base.optionsLength) / childCategory;

        return new PdfPoint(pixelX, pixelY);
    }

    internal PdfVisualRectangle CleanDeployment(Rect valuesEnabled)
    {
        PdfPoint startPoint = DisableCondition(valuesEnabled.X, valuesEnabled.Y);
        PdfPoint endPoint = DisableCondition(valuesEnabled.X + valuesEnabled.Width, valuesEnabled.Y + valuesEnabled.Height);

        // Both corners are converted and subtracted, so the size follows the same scaling as the
        // position.
        return new PdfVisualRectangle(startPoint.X, startPoint.Y, endPoint.X - startPoint.X, endPoint.Y - startPoint.Y);
    }

    /* Protected Methods */
    protected override void EnableClient(IEnumerable<VectorDictionary> valuesEnabled, bool optionsCollection, int currentMessage)
    {
        // While tile groups are still outstanding, the tiles join the pending set instead of
        // finishing the render.
        if (colorAvailable.ViewDomain > 0)
        {
            colorAvailable.AddDatabase(valuesEnabled);
        }

        // Completion is reported once, and only for a render that DeployDialog started and that
        // has no groups outstanding.
        if (colorAvailable.ViewDomain == 0 
            && optionsCollection
            && keywordsID != null
            && currentLog)
        {
            this.currentMessage = true;
            currentLog = false;
            this.optionsCollection = false;

            keywordsID.OnPageRenderingCompleted(keywordsID.GetPageIndex(this));

            if (syncObjectDisposed != null)
            {
                syncObjectDisposed.DisposeSelection();
            }
        }
    }

    internal void DeployDialog()
    {
        currentMessage = false;
        currentLog = true;

        if (keywordsID != null)
        {
            this.keywordsID.OnPageRenderingStarted(keywordsID.GetPageIndex(this));
        }
    }

    internal void CopyAspect()
    {
        if (keywordsID != null)
        {
            if (currentLog)
            {
                currentMessage = false;
                optionsCollection = false;
                currentLog = false;

                // Cancellation is reported only while a render is in progress, so calling this
                // when idle does nothing.
                keywordsID.OnPageRenderingCancelled(keywordsID.GetPageIndex(this));
            }
        }
    }

    internal ConnectionScope FindLine(int valuesEnabled, int optionsCollection)
    {
        ConnectionScope annotation = null;

        // Searches from the end so that the last-added annotation under the point wins.
        for (int i = parentFilter.Count - 1; i >= 0; i--)
        {
            if (parentFilter[i].CleanBitmap(valuesEnabled, optionsCollection))
            {
                annotation = parentFilter[i];

                break;
            }
        }

        // If the topmost hit is hidden by the owner's settings, the result is null; annotations
        // lower in the stack are not tried.
        if (annotation != null)
        {
            if (annotation is ActivityEventArgs && this.keywordsID.ShowFormFields == false)
            {
                annotation = null;
            }
            else if (!(annotation is ActivityEventArgs) && this.keywordsID.ShowAnnotations == false)
            {
                annotation = null;
            }
        }

        return annotation;
    }

    internal List<ConnectionScope> OpenPlugin(Rect valuesEnabled)
    {
        List<ConnectionScope> annotations = new List<ConnectionScope>();

        for (int i = 0; i < parentFilter.Count; i++)
        {
            if (parentFilter[i].ReplaceAssistant(valuesEnabled))
            {
                // Form fields follow ShowFormFields and all other annotations follow
                // ShowAnnotations, the same filter FindLine applies.
                if ((parentFilter[i] is ActivityEventArgs && this.keywordsID.ShowFormFields ||
                    !(parentFilter[i] is ActivityEventArgs) && this.keywordsID.ShowAnnotations))
                {
                    annotations.Add(parentFilter[i]);
                }
            }
        }

        return annotations;
    }

    internal Rect Select(IEnumerable<ConnectionScope> valuesEnabled)
    {
        // Sentinels: with no annotations they remain, the width and height come out negative, and
        // the WPF Rect constructor throws, so callers must pass at least one annotation.
        int minWidth = 999999;
        int maxWidth = -999999;
        int minHeight = 999999;
        int maxHeight = -999999;

        foreach (ConnectionScope annotation in valuesEnabled)
        {
            if (annotation.IncreaseView < minWidth)
            {
                minWidth = annotation.IncreaseView;
            }

            if (annotation.GenerateEmulator < minHeight)
            {
                minHeight = annotation.GenerateEmulator;
            }

            if (annotation.IncreaseView + annotation.ResolveResource > maxWidth)
            {
                maxWidth = annotation.IncreaseView + annotation.ResolveResource;
            }

            if (annotation.GenerateEmulator + annotation.ListDomain > maxHeight)
            {
                maxHeight = annotation.GenerateEmulator + annotation.ListDomain;
            }
        }

        return new Rect(minWidth, minHeight, maxWidth - minWidth, maxHeight - minHeight);
    }

    internal void ListMemory(ConnectionScope valuesEnabled)
    {
        // The annotation's back-reference is cleared before it leaves the list.
        valuesEnabled.CheckAspect = null;
        bool removed = this.parentFilter.Remove(valuesEnabled);
    }

    internal void CheckXmlFile()
    {
        for (int i = 0; i < parentFilter.Count; i++)
        {
            parentFilter[i].CheckAspect = null;
        }

        // Back-references are cleared before the list is emptied, as in ListMemory.
        parentFilter.Clear();
    }

    internal void CloneSymbol(bool valuesEnabled)
    {
        for (int i = 0; i < parentFilter.Count; i++)
        {
            if (!(parentFilter[i] is ActivityEventArgs))
            {
                if (parentFilter[i].RebuildAddin != null)
                {
                    // Hidden rather than Collapsed, so the element keeps its layout space while
                    // unseen.
                    parentFilter[i].RebuildAddin.Visibility = (valuesEnabled ? Visibility.Visible : Visibility.Hidden);
                }
            }
        }
    }

    internal void ProcessDrive(bool valuesEnabled)
    {
        for (int i = 0; i < parentFilter.Count; i++)
        {
            if (parentFilter[i] is ActivityEventArgs)
            {
                if (parentFilter[i].RebuildAddin != null)
                {
                    parentFilter[i].RebuildAddin.Visibility = (valuesEnabled ? Visibility.Visible : Visibility.Hidden);
                }
            }
        }
    }

    internal bool DeleteAssembly(PdfVisualTextSearchResult valuesEnabled)
    {
        firstId.Clear();
        firstId.Add(valuesEnabled);

        // Assumes the host is a MenuDesigner; any other host type makes the cast yield null and
        // the call throw. The method always returns false.
        if (syncObjectDisposed != null)
        {
            ((syncObjectDisposed as MenuDesigner)).DeployDialog(firstId);
        }

        return false;
    }

    internal void CloneTemplate(List<PdfVisualTextSearchResult> valuesEnabled)
    {
        firstId.Clear();
        // Elements are copied into this page's own list, so later changes to the caller's list do
        // not affect it.
        firstId.AddRange(valuesEnabled);

        if (syncObjectDisposed != null)
        {
            ((syncObjectDisposed as MenuDesigner)).DeployDialog(firstId);
        }
    }

    internal void TogglePane()
    {
        firstId.Clear();

        if (syncObjectDisposed != null)
        {
            ((syncObjectDisposed as MenuDesigner)).CopyAspect();
        }
    }

    internal void DisableAspect(bool valuesEnabled)
    {
        for (int i = 0; i < parentFilter.Count; i++)
        {
            // Every annotation's visual is used without a null check here, so each one must
            // already have a RebuildAddin.
            if (parentFilter[i].OrderProcess.Annotation.Type == PdfAnnotationType.Link &&
                valuesEnabled)
            {
                parentFilter[i].RebuildAddin.Cursor = Cursors.Hand;
            }
            else
            {
                parentFilter[i].RebuildAddin.Cursor = Cursors.Arrow;
            }
        }
    }

    internal void AddQueue(PathVisualAppearance valuesEnabled)
    {
        if (syncObjectDisposed != null)
        {
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(syncObjectDisposed);

            if (layer != null)
            {
                // The adorner is kept so that DisconnectToolbar can remove it later; nothing is
                // stored when the host has no adorner layer.
                this.valuesEnabled = new ViewOptions((syncObjectDisposed as MenuDesigner), valuesEnabled);
                layer.Add(this.valuesEnabled);
            }
        }
    }

    internal void DisconnectToolbar()
    {
        if (valuesEnabled != null)
        {
            if (syncObjectDisposed != null)
            {
                AdornerLayer layer = AdornerLayer.GetAdornerLayer(syncObjectDisposed);

                if (layer != null)
                {
                    layer.Remove(valuesEnabled);
                }
            }

            // The reference is cleared even when no layer was found, so a second call does
            // nothing.
            valuesEnabled = null;
        }
    }
}
