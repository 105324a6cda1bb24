/*
 * Wraps one visual PDF annotation so a document view can show it. UncheckAspect works out the
 * annotation's pixel box and its place on screen at a given zoom. ExitEditor splits that box into
 * tiles of at most 512 by 512 pixels and asks the view's renderer only for tiles not already
 * cached in lineAvailable, keyed by page and tile id. The drawing methods paint the cached tiles,
 * either at their own size or stretched by the scale factors from GenerateBookmark, and
 * BatchBuildControl adds the selection overlay when reasonSet is on. HideDirectory ties these
 * together into a full refresh, and DeleteComponent picks the subclass for each annotation kind.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.View.Annotations;
using MivaFen.View.Forms;

namespace MivaFen.View.Win;

internal class MenuSite : RegistryType
{
    /// <summary>
    /// Owner of the annotation. Its FindPlugin and ChangeResource give the origin that every screen
    /// coordinate here is offset from.
    /// </summary>
    protected ProcessTree optionsEnabled;

    protected PdfVisualAnnotation valuesInstance;

    /// <summary>
    /// Width divided by height of the visual rectangle, taken once in the constructor; e.g. 200 by
    /// 100 gives 2.0.
    /// </summary>
    private double dataInitialized;

    /// <summary>
    /// Width and height in pixels saved as the baseline that GenerateBookmark divides the current
    /// size by.
    /// </summary>
    private int reasonHandle;

    private int syncObjectSet;

    /// <summary>
    /// Horizontal and vertical stretch between the current pixel size and the saved baseline;
    /// ConnectMenu uses them to scale cached tiles.
    /// </summary>
    private double lineToken;

    private double nameAvailable;

    /// <summary>
    /// When set, the next ExitToolbox asks the owner to redraw the whole annotation box instead of
    /// painting tiles one by one, and then clears the flag.
    /// </summary>
    private bool nextVersion;

    /// <summary>
    /// Turns the selection overlay drawn by BatchBuildControl on or off.
    /// </summary>
    private bool reasonSet;

    /// <summary>
    /// When set, BatchBuildControl and ExitToolbox use the SaveLine page index for the overlay
    /// instead of 0.
    /// </summary>
    private bool lastMessage;

    private object windowInstance;

    internal ProcessTree JoinLine
    {
        get
        {
            return optionsEnabled;
        }
        set
        {
            optionsEnabled = value;
        }
    }

    internal PdfVisualAnnotation OpenBookmark
    {
        get
        {
            return valuesInstance;
        }
        set
        {
            valuesInstance = value;
        }
    }

    internal double PublishContext => dataInitialized;

    /// <summary>
    /// Screen X of the annotation: the owner's origin plus the offset that UncheckAspect stored in
    /// captionLength.
    /// </summary>
    internal int UncheckAction => captionLength + optionsEnabled.FindPlugin;

    internal int DisableFunction => parentHandler + optionsEnabled.ChangeResource;

    internal override PdfStandardRectangle EnableDevice
    {
        get
        {
            var pdfStandardRectangle = valuesInstance.Annotation.Page.ConvertVisualRectangleToStandardRectangle(valuesInstance.Annotation.VisualRectangle);
            pdfStandardRectangle = new PdfStandardRectangle(0.0, 0.0, pdfStandardRectangle.URX - pdfStandardRectangle.LLX, pdfStandardRectangle.URY - pdfStandardRectangle.LLY);
            return pdfStandardRectangle;
        }
    }

    internal override int ChangePlugin => valuesInstance.Annotation.Page.Rotation;

    internal bool UnregisterSelection
    {
        get
        {
            return reasonSet;
        }
        set
        {
            reasonSet = value;
        }
    }

    internal bool AttachGroup
    {
        get
        {
            return lastMessage;
        }
        set
        {
            lastMessage = value;
        }
    }

    internal object LoadActivator
    {
        get
        {
            return windowInstance;
        }
        set
        {
            windowInstance = value;
        }
    }

    protected MenuSite(PdfVisualAnnotation valuesCount, ProcessTree handlerCollection)
    {
        optionsEnabled = handlerCollection;
        valuesInstance = valuesCount;
        // Both scale factors start at 1.0, so tiles are drawn unstretched until GenerateBookmark
        // is called.
        lineToken = (nameAvailable = 1.0);
        nextVersion = false;
        // The division is done in double, so a zero height gives infinity or NaN and does not
        // throw.
        dataInitialized = valuesCount.VisualRectangle.Width / valuesCount.VisualRectangle.Height;
    }

    /// <summary>
    /// Sets the stretch factors to the current size over the saved baseline; e.g. a width of 300
    /// against a baseline of 200 gives 1.5. When the flag is true, the current size then becomes
    /// the new baseline, so the next call returns 1.0 unless the size changes again.
    /// </summary>
    internal void GenerateBookmark(bool valuesCount)
    {
        lineToken = (double)rootQuery / (double)reasonHandle;
        nameAvailable = (double)lockToken / (double)syncObjectSet;
        if (valuesCount)
        {
            reasonHandle = rootQuery;
            syncObjectSet = lockToken;
        }
    }

    internal void AttachAssistant()
    {
        nextVersion = true;
    }

    internal override bool ShowToolbox(int valuesCount, int handlerCollection)
    {
        // Passes the annotation's screen box, then a viewport at 0,0 of the given width and
        // height, to the eight-argument overload.
        return ShowToolbox(optionsEnabled.FindPlugin + captionLength, optionsEnabled.ChangeResource + parentHandler, rootQuery, lockToken, 0, 0, valuesCount, handlerCollection);
    }

    internal override void AllocateActivator(Graphics valuesCount)
    {
        // Draws nothing until keywordsID is set.
        if (!keywordsID)
        {
            return;
        }
        // DisablePage selects which page's tile dictionary is drawn.
        int key = DisablePage();
        foreach (KeyValuePair<long, ComponentAttribute> item in lineAvailable[key])
        {
            ComponentAttribute value = item.Value;
            if (item.Value.ListComponent != null)
            {
                // Each tile is drawn at its own size, at the owner's origin plus FindPlugin and
                // ChangeResource plus the tile's offset inside the box. Tiles whose ListComponent
                // is null are skipped.
                valuesCount.DrawImageUnscaled(item.Value.ListComponent.AttachStream, optionsEnabled.FindPlugin + FindPlugin + value.ListTextFile, optionsEnabled.ChangeResource + ChangeResource + value.FreeSelection);
            }
        }
        if (reasonSet)
        {
            BatchBuildControl(valuesCount, AttachGroup);
        }
    }

    internal void ResolveImage(Graphics valuesCount)
    {
        int key = DisablePage();
        foreach (KeyValuePair<long, ComponentAttribute> item in lineAvailable[key])
        {
            if (item.Value.ListComponent != null)
            {
                ComponentAttribute value = item.Value;
                // Factor is the current userDataLength over the tile's SaveIcon. With 150 and 100
                // the factor is 1.5, so a tile at offset 512 lands at 768 and a 512 pixel side
                // becomes 768. Adding 0.5 before the int cast rounds half up for non-negative
                // values.
                float num = (float)userDataLength / (float)value.SaveIcon;
                int x = (int)((float)FindPlugin + num * (float)value.ListTextFile + 0.5);
                int y = (int)((float)ChangeResource + num * (float)value.FreeSelection + 0.5);
                int width = (int)(num * (float)value.SearchConfig + 0.5);
                int height = (int)(num * (float)value.EnableDevice + 0.5);
                valuesCount.DrawImage(item.Value.ListComponent.AttachStream, x, y, width, height);
            }
        }
        if (reasonSet)
        {
            BatchBuildControl(valuesCount, AttachGroup);
        }
    }

    /// <summary>
    /// The parameters userDataLength and keywordsID hide the base fields of the same names. The
    /// field is reached as this.keywordsID, and userDataLength here is the page whose tiles were
    /// delivered.
    /// </summary>
    internal override void ExitToolbox(IEnumerable<ComponentAttribute> valuesCount, bool handlerCollection, int userDataLength, object keywordsID)
    {
        if (handlerCollection)
        {
            // Hands delivered tiles to GenerateEmulator first. It can dispose those that
            // nextMessage.CloseProject rejects.
            GenerateEmulator(valuesCount, handlerCollection: true, userDataLength);
        }
        // Tiles for another page than the one shown, or delivered before keywordsID is set, are
        // not drawn.
        if (!this.keywordsID || DisablePage() != userDataLength)
        {
            return;
        }
        AddMemory(valuesCount);
        if (optionsEnabled != null)
        {
            PdfDocumentView unregisterActivity = optionsEnabled.UnregisterActivity;
            if (unregisterActivity == null || unregisterActivity.IsDisposed)
            {
                return;
            }
            // Returns without drawing when ShowToolbox rejects the view's current client size.
            Size processActivator = unregisterActivity.ProcessActivator;
            if (!ShowToolbox(processActivator.Width, processActivator.Height))
            {
                return;
            }
            using Graphics graphics = unregisterActivity.CreateGraphics();
            if (nextVersion)
            {
                // Full redraw requested by nextVersion: the owner repaints the annotation box, and
                // the flag is cleared so later deliveries go back to drawing single tiles.
                optionsEnabled.ConnectMenu(graphics, new Rectangle(optionsEnabled.FindPlugin + captionLength, optionsEnabled.ChangeResource + parentHandler, rootQuery, lockToken), clipContent: false, null);
                nextVersion = false;
            }
            else
            {
                // Drawing is clipped to the view's client area.
                graphics.SetClip(new Rectangle(0, 0, processActivator.Width, processActivator.Height));
                using IEnumerator<ComponentAttribute> enumerator = valuesCount.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    ComponentAttribute current = enumerator.Current;
                    // A delivered tile is drawn only if it is still in this page's cache and its
                    // GenerateStore matches ViewDrive.
                    if (lineAvailable[userDataLength].ContainsKey(current.NavigateComponent) && current.GenerateStore == ViewDrive)
                    {
                        graphics.DrawImageUnscaled(current.ListComponent.AttachStream, optionsEnabled.FindPlugin + FindPlugin + current.ListTextFile, optionsEnabled.ChangeResource + ChangeResource + current.FreeSelection);
                    }
                }
            }
            if (ClearXmlFile && reasonSet)
            {
                // The overlay gets true only when a subclass's SaveLine returns a nonzero page and
                // lastMessage is set.
                bool valuesCount2 = SaveLine() != 0 && lastMessage;
                BatchBuildControl(graphics, valuesCount2);
            }
        }
        else
        {
            // With no owner there is nowhere to draw, so both the delivered tiles and every cached
            // tile of that page are disposed, and the cache for that page is emptied.
            IEnumerator<ComponentAttribute> enumerator = valuesCount.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    enumerator.Current.Dispose();
                }
            }
            finally
            {
                if (enumerator != null)
                {
                    enumerator.Dispose();
                }
            }
            foreach (KeyValuePair<long, ComponentAttribute> item in lineAvailable[userDataLength])
            {
                item.Value.Dispose();
            }
            lineAvailable[userDataLength].Clear();
        }
    }

    /// <summary>
    /// Repaints only the tiles whose screen rectangle meets the given area. The flag chooses
    /// between tiles stretched by lineToken and nameAvailable and tiles at their own size.
    /// </summary>
    internal void ConnectMenu(Graphics valuesCount, Rectangle handlerCollection, bool userDataLength)
    {
        if (!keywordsID)
        {
            return;
        }
        int key = DisablePage();
        if (userDataLength)
        {
            foreach (KeyValuePair<long, ComponentAttribute> item in lineAvailable[key])
            {
                // Offsets and sizes are stretched by the factors from GenerateBookmark and rounded
                // half up; e.g. lineToken 1.5 moves a tile at offset 512 to 768 past the
                // annotation's left edge.
                int num = optionsEnabled.FindPlugin + captionLength + (int)(lineToken * (double)item.Value.ListTextFile + 0.5);
                int num2 = optionsEnabled.ChangeResource + parentHandler + (int)(nameAvailable * (double)item.Value.FreeSelection + 0.5);
                int num3 = (int)(lineToken * (double)item.Value.SearchConfig + 0.5);
                int num4 = (int)(nameAvailable * (double)item.Value.EnableDevice + 0.5);
                if (handlerCollection.IntersectsWith(new Rectangle(num, num2, num3, num4)) && item.Value.ListComponent != null)
                {
                    valuesCount.DrawImage(item.Value.ListComponent.AttachStream, num, num2, num3, num4);
                }
            }
        }
        else
        {
            foreach (KeyValuePair<long, ComponentAttribute> item2 in lineAvailable[key])
            {
                // The unscaled branch tests and draws at the tile's own offset and size.
                if (handlerCollection.IntersectsWith(new Rectangle(optionsEnabled.FindPlugin + captionLength + item2.Value.ListTextFile, optionsEnabled.ChangeResource + parentHandler + item2.Value.FreeSelection, item2.Value.SearchConfig, item2.Value.EnableDevice)) && item2.Value.ListComponent != null)
                {
                    valuesCount.DrawImageUnscaled(item2.Value.ListComponent.AttachStream, optionsEnabled.FindPlugin + captionLength + item2.Value.ListTextFile, optionsEnabled.ChangeResource + parentHandler + item2.Value.FreeSelection);
                }
            }
        }
        if (reasonSet)
        {
            BatchBuildControl(valuesCount, AttachGroup);
        }
    }

    protected virtual void BatchBuildControl(Graphics valuesCount, bool handlerCollection)
    {
        if (keywordsID)
        {
            // The overlay uses the appearance of page 0 unless lastMessage is set, in which case
            // it uses SaveLine's page.
            int valuesCount2 = ((lastMessage) ? SaveLine() : 0);
            // The selection appearance is drawn over the whole annotation box, rootQuery by
            // lockToken pixels.
            lastCaption.ChangeDirectory(valuesCount2).IncreaseTemplate(valuesCount, new Rectangle(optionsEnabled.FindPlugin + FindPlugin, optionsEnabled.ChangeResource + ChangeResource, rootQuery, lockToken), lastCaption.AnnotationSelectionRectangleAppearance);
        }
    }

    /// <summary>
    /// Does nothing here. ExitToolbox calls it with the delivered tiles before drawing them.
    /// </summary>
    protected virtual void AddMemory(IEnumerable<ComponentAttribute> valuesCount)
    {
    }

    /// <summary>
    /// Works out the annotation's pixel box for a page and zoom. The first argument is stored in
    /// userDataLength, and the second scales the page's UserUnit on both axes.
    /// </summary>
    internal override void UncheckAspect(int valuesCount, double handlerCollection)
    {
        nodeAvailable++;
        userDataLength = valuesCount;
        PdfPage page = valuesInstance.Annotation.Page;
        PdfVisualRectangle visualRectangle = valuesInstance.Annotation.VisualRectangle;
        // The returned box is read as left, top, right, bottom; e.g. {10, 20, 310, 220} gives 300
        // by 200 pixels with its corner at 10,20.
        int[] imageBoxForVisual = PdfPageRenderer.GetImageBoxForVisual(page.ConvertVisualRectangleToStandardRectangle(visualRectangle), page.Rotation, page.UserUnit * handlerCollection, page.UserUnit * handlerCollection);
        rootQuery = imageBoxForVisual[2] - imageBoxForVisual[0];
        // The new size also becomes the baseline, so GenerateBookmark gives 1.0 until the size
        // changes.
        reasonHandle = rootQuery;
        lockToken = imageBoxForVisual[3] - imageBoxForVisual[1];
        syncObjectSet = lockToken;
        reasonInitialized = imageBoxForVisual[0];
        previousId = imageBoxForVisual[1];
        // The owner maps the visual top left corner to screen coordinates, which become the offset
        // added to the owner's origin everywhere else.
        Point point = optionsEnabled.FreeToolbox(visualRectangle.Left, visualRectangle.Top);
        captionLength = point.X;
        parentHandler = point.Y;
        lineToken = (nameAvailable = 1.0);
    }

    /// <summary>
    /// Hit test with a half-open range: the left and top edges count, the right and bottom do not.
    /// With origin 100 and width 50, X from 100 to 149 hits and 150 misses.
    /// </summary>
    internal override bool FormatConfig(int valuesCount, int handlerCollection)
    {
        if (valuesCount >= optionsEnabled.FindPlugin + captionLength && valuesCount < optionsEnabled.FindPlugin + captionLength + rootQuery && handlerCollection >= optionsEnabled.ChangeResource + parentHandler)
        {
            return handlerCollection < optionsEnabled.ChangeResource + parentHandler + lockToken;
        }
        return false;
    }

    internal virtual bool ConnectActivity(Rectangle valuesCount)
    {
        // The argument order is reversed from the two-argument ShowToolbox: the given rectangle
        // comes first, then the annotation box.
        return ShowToolbox(valuesCount.Left, valuesCount.Top, valuesCount.Width, valuesCount.Height, optionsEnabled.FindPlugin + captionLength, optionsEnabled.ChangeResource + parentHandler, rootQuery, lockToken);
    }

    /// <summary>
    /// Arguments are the page key, a value passed on to each new ComponentAttribute, and the
    /// viewport width and height given to ShowToolbox. HideDirectory passes the zoom there,
    /// followed by the view's size.
    /// </summary>
    internal override void ExitEditor(int valuesCount, int handlerCollection, int userDataLength, int keywordsID)
    {
        PdfDocumentView unregisterActivity = optionsEnabled.UnregisterActivity;
        Dictionary<long, ComponentAttribute> dictionary = new Dictionary<long, ComponentAttribute>();
        // Ceiling division gives the tile count per axis; e.g. a 1100 by 600 box gives 3 columns
        // and 2 rows. A zero size gives no tiles.
        int num = (lockToken + 512 - 1) / 512;
        int num2 = (rootQuery + 512 - 1) / 512;
        for (int key = 0; key < num; key++)
        {
            for (int i = 0; i < num2; i++)
            {
                int num3 = i * 512;
                int num4 = key * 512;
                // Edge tiles are cut to the space that is left; in the example the last column is
                // 76 wide and the last row 88 high.
                int num5 = Math.Min(rootQuery - num3, 512);
                int num6 = Math.Min(lockToken - num4, 512);
                if (ShowToolbox(optionsEnabled.FindPlugin + captionLength + num3, optionsEnabled.ChangeResource + parentHandler + num4, num5, num6, 0, 0, userDataLength, keywordsID))
                {
                    ComponentAttribute componentAttribute = new ComponentAttribute(this, valuesCount, handlerCollection, key, i, num5, num6);
                    // Only tiles that ShowToolbox accepts for the viewport are created. Add throws
                    // if two tiles share a NavigateComponent key.
                    dictionary.Add(componentAttribute.NavigateComponent, componentAttribute);
                }
            }
        }
        int num7 = Math.Max(lineAvailable[valuesCount].Count, dictionary.Count);
        if (num7 > 0)
        {
            // The array is sized for the larger key set so it can hold either set in turn. The
            // loops walk this copy backwards, so neither dictionary is changed while it is being
            // enumerated.
            long[] array = new long[num7];
            lineAvailable[valuesCount].Keys.CopyTo(array, 0);
            for (int num8 = lineAvailable[valuesCount].Count - 1; num8 >= 0; num8--)
            {
                if (!dictionary.ContainsKey(array[num8]))
                {
                    // Cached tiles that are no longer wanted are released to the renderer and then
                    // removed from the cache.
                    unregisterActivity.QuoteToolbox.AttachStream.EditOptions(lineAvailable[valuesCount][array[num8]]);
                    bool flag = lineAvailable[valuesCount].Remove(array[num8]);
                }
            }
            dictionary.Keys.CopyTo(array, 0);
            for (int num9 = dictionary.Count - 1; num9 >= 0; num9--)
            {
                // Tiles already cached are dropped from the request, so only missing tiles are
                // rendered.
                if (lineAvailable[valuesCount].ContainsKey(array[num9]))
                {
                    bool flag = dictionary.Remove(array[num9]);
                }
            }
        }
        // Scale is zoom percent times BuildNetwork over 72, the same on both axes; e.g. 150 and 96
        // give 1.5 × 96 / 72 = 2.0.
        double userDataLength2 = unregisterActivity.Zoom / 100.0 * unregisterActivity.BuildNetwork / 72.0;
        double deviceDataLength = unregisterActivity.Zoom / 100.0 * unregisterActivity.BuildNetwork / 72.0;
        IEnumerable<KeyValuePair<long, ComponentAttribute>> enumerable = unregisterActivity.QuoteToolbox.QuotePage(dictionary, nextMessage, valuesCount, userDataLength2, deviceDataLength);
        using IEnumerator<KeyValuePair<long, ComponentAttribute>> enumerator = enumerable.GetEnumerator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<long, ComponentAttribute> current = enumerator.Current;
            // Tiles returned by QuotePage are stored under their keys, and any older entry with
            // the same key is replaced.
            lineAvailable[valuesCount][current.Key] = current.Value;
        }
    }

    /// <summary>
    /// Releases every cached tile of the page to the renderer, empties that page's cache, and
    /// passes the page to nextMessage.FormatNetwork.
    /// </summary>
    internal override void AllocateDevice(int valuesCount)
    {
        PdfDocumentView unregisterActivity = optionsEnabled.UnregisterActivity;
        using (Dictionary<long, ComponentAttribute>.Enumerator enumerator = lineAvailable[valuesCount].GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                KeyValuePair<long, ComponentAttribute> current = enumerator.Current;
                unregisterActivity.QuoteToolbox.AttachStream.EditOptions(current.Value);
            }
        }
        lineAvailable[valuesCount].Clear();
        nextMessage.FormatNetwork(valuesCount);
    }

    internal override bool DeleteGroup(ComponentAttribute valuesCount, int handlerCollection, int userDataLength)
    {
        // Tests one tile's screen rectangle against the given viewport size.
        return ShowToolbox(valuesCount.ListTextFile + captionLength + optionsEnabled.FindPlugin, valuesCount.FreeSelection + parentHandler + optionsEnabled.ChangeResource, valuesCount.SearchConfig, valuesCount.EnableDevice, 0, 0, handlerCollection, userDataLength);
    }

    protected override void GenerateEmulator(IEnumerable<ComponentAttribute> valuesCount, bool handlerCollection, int userDataLength)
    {
        // When nextMessage.RebuildFunction is positive, tiles that CloseProject does not take are
        // disposed.
        if (nextMessage.RebuildFunction > 0)
        {
            using IEnumerator<ComponentAttribute> enumerator = valuesCount.GetEnumerator();
            while (enumerator.MoveNext())
            {
                ComponentAttribute current = enumerator.Current;
                if (!nextMessage.CloseProject(current))
                {
                    current.Dispose();
                }
            }
        }
        _ = nextMessage.RebuildFunction == 0 & handlerCollection;
    }

    internal void ExitStore()
    {
    }

    internal void EnableConnection()
    {
    }

    /// <summary>
    /// Full refresh for a page. The order matters: the current size is committed as the baseline,
    /// old tiles are released and the renderer's store for this annotation is cleared, and
    /// nextVersion makes the next delivery trigger a full repaint. Only then are new tiles
    /// requested at the view's zoom and size.
    /// </summary>
    internal void HideDirectory(int valuesCount)
    {
        // Page 0 also advances the nodeAvailable counter, as UncheckAspect does on every call.
        if (valuesCount == 0)
        {
            nodeAvailable++;
        }
        GenerateBookmark(valuesCount: true);
        AllocateDevice(valuesCount);
        lastCaption.QuoteToolbox.ClearDirectory(valuesInstance.GenerateStore);
        nextVersion = true;
        ExitEditor(valuesCount, lastCaption.Zoom, lastCaption.ProcessActivator.Width, lastCaption.ProcessActivator.Height);
    }

    protected virtual int SaveLine()
    {
        // Page index for the selection appearance. It is 0 here, and subclasses can override it.
        return 0;
    }

    internal virtual ConnectionSerializer FormatStub(int valuesCount, int handlerCollection, Rectangle userDataLength)
    {
        // Looks up the appearance for SaveLine's page and forwards the coordinates and rectangle
        // to DisconnectImage.
        return lastCaption.ChangeDirectory(SaveLine()).DisconnectImage(valuesCount, handlerCollection, userDataLength);
    }

    internal virtual SolutionDesigner DisconnectDatabase(object valuesCount)
    {
        return null;
    }

    /// <summary>
    /// Chooses the handler for the annotation kind. Square and CloudSquare share a handler, as do
    /// Polyline, Polygon and CloudPolygon. Check and radio widgets get PluginSite, other widgets get
    /// ConnectionService, and any other kind falls back to a plain MenuSite.
    /// </summary>
    internal static MenuSite DeleteComponent(PdfVisualAnnotation valuesCount, ProcessTree handlerCollection)
    {
        // Each branch casts with as before constructing its handler. Polyline, Polygon and
        // Squiggly all go to ResourceManager. For widgets, the field type is read through the
        // PdfVisualFieldWidget cast before a handler is chosen.
        return valuesCount.Annotation.Type switch
        {
            PdfAnnotationType.Text => new WindowService(valuesCount as PdfVisualTextAnnotation, handlerCollection),
            PdfAnnotationType.FileAttachment => new Directory(valuesCount as PdfVisualFileAttachmentAnnotation, handlerCollection),
            PdfAnnotationType.Circle => new MemoryTable(valuesCount as PdfVisualCircleAnnotation, handlerCollection),
            PdfAnnotationType.Square or PdfAnnotationType.CloudSquare => new ControlTable(valuesCount as PdfVisualSquareAnnotation, handlerCollection),
            PdfAnnotationType.Link => new ViewScope(valuesCount as PdfVisualLinkAnnotation, handlerCollection),
            PdfAnnotationType.RubberStamp => new TeltanexStream(valuesCount as PdfVisualRubberStampAnnotation, handlerCollection),
            PdfAnnotationType.Line => new TeltanexService(valuesCount as PdfVisualLineAnnotation, handlerCollection),
            PdfAnnotationType.Ink => new MenuItem(valuesCount as PdfVisualInkAnnotation, handlerCollection),
            PdfAnnotationType.Polyline or PdfAnnotationType.Polygon or PdfAnnotationType.Squiggly => new ResourceManager(valuesCount as PdfVisualPolylineAnnotation, handlerCollection),
            PdfAnnotationType.TextMarkup => new PaneAttribute(valuesCount as PdfVisualTextMarkupAnnotation, handlerCollection),
            PdfAnnotationType.FreeText => new SymbolStream(valuesCount as PdfVisualFreeTextAnnotation, handlerCollection),
            PdfAnnotationType.Widget => (valuesCount as PdfVisualFieldWidget).Widget.Field.Type switch
            {
                PdfFieldType.Checkbutton or PdfFieldType.RadioButton => new PluginSite(valuesCount as PdfVisualCheckWidget, handlerCollection),
                _ => new ConnectionService(valuesCount as PdfVisualFieldWidget, handlerCollection),
            },
            _ => new MenuSite(valuesCount, handlerCollection),
        };
    }
}
