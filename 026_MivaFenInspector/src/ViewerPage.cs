/*
 * Lays out, draws and maps coordinates for one document page inside a tiled view. SetZoom sizes
 * the page from its page box and advances the version. UpdateTiles then works out which grid tiles
 * meet the requested area, drops tiles that left it, asks the view's TileManager for the missing
 * ones and passes the same request down to the child elements. Paint and RepaintArea draw the
 * current slot's tiles, the stretched parked tiles when lineAvailable is set, the outline, shaded
 * regions and children. RepaintTiles draws tiles that arrive later straight onto the view, and the
 * page-to-pixel helpers let children and shaded regions place themselves relative to the page.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

#nullable disable
namespace MivaFen.Inspector;

/// <summary>
/// One page in the viewer. It keeps image tiles per zoom slot in tileSlots, parks older tiles
/// in parkedTiles so they can be drawn scaled, owns child items in elements, and keeps
/// shaded regions in shadedRegions.
/// </summary>
internal class ViewerPage : TiledViewItem
{
  /// <summary>
  /// When set, Paint fills the page white and draws parkedTiles scaled under the current tiles, and
  /// UpdateTiles may move a slot's tiles into parkedTiles. SetZoom turns it on when the zoom
  /// changes while managerInitialized is set.
  /// </summary>
  private bool lineAvailable;
  /// <summary>
  /// Gates whether a zoom change in SetZoom switches the page into the stretched mode. SavePage
  /// resets it from a lookup.
  /// </summary>
  private bool managerInitialized;
  /// <summary>
  /// Keyed by tile key like the slots. Filled by UpdateTiles, returned to the cache and emptied by
  /// PublishPane through ClearSlot, and disposed by Dispose.
  /// </summary>
  protected Dictionary<long, ViewTile> parkedTiles;
  private bool lastPropStore;
  private List<ShadedRegion> shadedRegions;
  private List<PageElement> elements;
  /// <summary>
  /// Source of the page box data, read through RemoveProcess, and of the list in DisposeMethod that
  /// the child elements are built from.
  /// </summary>
  private TeltanexEventArgs documentPage;

  /// <summary>
  /// Each entry of the DisposeMethod list visited by the loop becomes a PageElement built by
  /// PageElement.EditStream with this page as parent and given the same view. The loop's start and
  /// step come from lookups.
  /// </summary>
  internal ViewerPage(TeltanexEventArgs lineAvailable, DiskScope managerInitialized)
  {
    documentPage = lineAvailable;
    view = managerInitialized;
    this.lastPropStore = PaneManagerContextEditor.SaveLine(7816) != 0;
    this.currentName = PaneManagerContextEditor.SaveLine(7820) != 0;
    this.lineAvailable = PaneManagerContextEditor.SaveLine(7824) != 0;
    this.managerInitialized = PaneManagerContextEditor.SaveLine(7828) != 0;
    this.parkedTiles = new Dictionary<long, ViewTile>();
    this.shadedRegions = new List<ShadedRegion>();
    this.elements = new List<PageElement>();
    for (int index = PaneManagerContextEditor.SaveLine(7832); index < lineAvailable.DisposeMethod.Count; index += PaneManagerContextEditor.SaveLine(7836))
    {
      PageElement iconSet = PageElement.EditStream(lineAvailable.DisposeMethod[index], this);
      iconSet.View = managerInitialized;
      this.elements.Add(iconSet);
    }
  }

  internal List<PageElement> Elements => this.elements;

  internal TeltanexEventArgs DocumentPage => this.documentPage;

  internal int TestOutline { get; set; }

  internal int ExtractOutline { get; set; }

  /// <summary>
  /// Width and height plus fixed lookup offsets; AddAspect does the same for height.
  /// </summary>
  internal int ExitImage => this.width + PaneManagerContextEditor.SaveLine(7248);

  internal int AddAspect => this.height + PaneManagerContextEditor.SaveLine(7252);

  /// <summary>
  /// Both overrides forward to the page data held by documentPage rather than storing values of
  /// their own.
  /// </summary>
  internal override ResourceTree BuildBitmap => this.documentPage.RemoveProcess.QuoteToolbox;

  internal override int CloneMenuItem => this.documentPage.RemoveProcess.CleanComponent;

  /// <summary>
  /// Sizes the page for a zoom: its box at UserUnit * scale pixels per unit gives the size and the image origin.
  /// The version advances, so tiles of the old size stop matching, and a page that had finished drawing shows its
  /// old tiles stretched once the zoom changes. The child items follow.
  /// </summary>
  internal override void SetZoom(int zoom, double scale)
  {
    // Advancing the version before resizing means tiles asked for under the old size fail the
    // Version check in RepaintTiles.
    ++this.version;
    // The flag is only ever ORed in here: once set it stays set through later zooms. It turns on
    // only when the zoom really changes and managerInitialized holds.
    this.lineAvailable = this.lineAvailable || this.zoom != zoom && this.managerInitialized;
    this.zoom = zoom;
    PaneInvoker page = this.documentPage.RemoveProcess;
    // The box holds left, top, right and bottom, with the same scale on both axes. For example, a
    // box of [10, 20, 610, 820] gives width 600, height 800 and an image origin of (10, 20).
    int[] box = SelectionCollection.EditSymbol(page.QuoteToolbox, page.CleanComponent, page.SaveMemory * scale, page.SaveMemory * scale);
    this.width = box[2] - box[0];
    this.height = box[3] - box[1];
    this.imageOriginX = box[0];
    this.imageOriginY = box[1];
    // Children are resized with the same zoom and scale so they stay in step with the page.
    for (int index = 0; index < this.elements.Count; ++index)
      this.elements[index].SetZoom(zoom, scale);
  }

  /// <summary>
  /// Draws the whole page from the current slot, then the shaded regions over the full view area,
  /// then the children.
  /// </summary>
  internal override void Paint(System.Drawing.Graphics lineAvailable)
  {
    if (this.lineAvailable)
      lineAvailable.FillRectangle(Brushes.White, this.x, this.y, this.width, this.height);
    this.TestSelection(lineAvailable);
    int num1 = this.CurrentSlot();
    if (this.lineAvailable)
    {
      PartitionAttribute partitionAttribute = new PartitionAttribute(PaneManagerContextEditor.SaveLine(7256), PaneManagerContextEditor.SaveLine(7260), PaneManagerContextEditor.SaveLine(7264), PaneManagerContextEditor.SaveLine(7268));
      float num2 = PaneManagerContextEditor.ReplaceComponent(7272);
      foreach (KeyValuePair<long, ViewTile> keyValuePair in this.parkedTiles)
      {
        if (keyValuePair.Value.Buffer != null)
        {
          ViewTile assemblyEditor = keyValuePair.Value;
          // The stretch is the ratio of the current zoom to the zoom the tile was made at. A tile
          // made at 100 and shown at 150 stretches by 1.5, so a tile X of 200 lands 300 pixels
          // from the page's X, plus a lookup offset.
          num2 = (float) this.zoom / (float) assemblyEditor.Zoom;
          int x = (int) ((double) this.X + (double) num2 * (double) assemblyEditor.X + (double) PaneManagerContextEditor.AttachDrive(7276));
          int num4 = (int) ((double) this.Y + (double) num2 * (double) assemblyEditor.Y + (double) PaneManagerContextEditor.AttachDrive(7284));
          int num5 = (int) ((double) num2 * (double) assemblyEditor.Width + (double) PaneManagerContextEditor.AttachDrive(7292));
          int num6 = (int) ((double) num2 * (double) assemblyEditor.Height + (double) PaneManagerContextEditor.AttachDrive(7300));
          lineAvailable.DrawImage((Image) keyValuePair.Value.Buffer.Bitmap, x, num4, num5, num6);
          // Each parked tile's screen rectangle is recorded so the later pass over current tiles
          // can be tested against it.
          partitionAttribute.RemoveProcess(x, num4, x + num5, num4 + num6);
        }
      }
      foreach (KeyValuePair<long, ViewTile> keyValuePair in this.tileSlots[num1])
      {
        ViewTile assemblyEditor = keyValuePair.Value;
        // First pass over current tiles: whether a tile is drawn depends on whether it has a
        // Buffer and on its CloneMenuItem flag compared with a lookup value.
        if ((keyValuePair.Value.Buffer == null ? PaneManagerContextEditor.SaveLine(7312) : (keyValuePair.Value.CloneMenuItem ? 1 : 0) == PaneManagerContextEditor.SaveLine(7308) ? 1 : 0) != 0)
          lineAvailable.DrawImageUnscaled((Image) keyValuePair.Value.Buffer.Bitmap, this.X + assemblyEditor.X, this.Y + assemblyEditor.Y);
      }
      // num2 holds the ratio of the last parked tile drawn, or its lookup start value when no
      // parked tile had a buffer. The second pass runs only when that value is below a lookup
      // threshold.
      if ((double) num2 < (double) PaneManagerContextEditor.ReplaceComponent(7316))
      {
        foreach (KeyValuePair<long, ViewTile> keyValuePair in this.tileSlots[num1])
        {
          ViewTile assemblyEditor = keyValuePair.Value;
          int num7;
          // Only tiles that have a buffer and CloneMenuItem set are tested against the recorded
          // parked-tile rectangles. The others take a lookup value.
          if (keyValuePair.Value.Buffer != null && keyValuePair.Value.CloneMenuItem)
            num7 = (partitionAttribute.DisposeMethod(this.X + assemblyEditor.X, this.Y + assemblyEditor.Y, this.X + assemblyEditor.X + assemblyEditor.Width, this.Y + assemblyEditor.Y + assemblyEditor.Height) ? 1 : 0) == PaneManagerContextEditor.SaveLine(7320) ? 1 : 0;
          else
            num7 = PaneManagerContextEditor.SaveLine(7324);
          if (num7 != 0)
            lineAvailable.DrawImageUnscaled((Image) keyValuePair.Value.Buffer.Bitmap, this.X + assemblyEditor.X, this.Y + assemblyEditor.Y);
        }
      }
    }
    else
    {
      // Normal mode: a tile whose bitmap has not arrived yet gets its area filled white in place
      // of the image.
      foreach (KeyValuePair<long, ViewTile> keyValuePair in this.tileSlots[num1])
      {
        ViewTile assemblyEditor = keyValuePair.Value;
        if (keyValuePair.Value.Buffer != null)
          lineAvailable.DrawImageUnscaled((Image) keyValuePair.Value.Buffer.Bitmap, this.X + assemblyEditor.X, this.Y + assemblyEditor.Y);
        else
          lineAvailable.FillRectangle(Brushes.White, this.X + assemblyEditor.X, this.Y + assemblyEditor.Y, assemblyEditor.Width, assemblyEditor.Height);
      }
    }
    this.AttachBitmap(lineAvailable, new Rectangle(PaneManagerContextEditor.SaveLine(7328), PaneManagerContextEditor.SaveLine(7332), this.view.ViewSize.Width, this.view.ViewSize.Height));
    for (int index = PaneManagerContextEditor.SaveLine(7336); index < this.elements.Count; index += PaneManagerContextEditor.SaveLine(7340))
      this.elements[index].Paint(lineAvailable);
  }

  /// <summary>
  /// Draws tiles the TileManager delivered after UpdateTiles straight onto the view control, each
  /// under its own clip.
  /// </summary>
  internal override void RepaintTiles(
    IEnumerable<ViewTile> lineAvailable,
    bool managerInitialized,
    int activeMessage)
  {
    // Testing for a null view first means IsDisposed is read only on a live reference.
    if ((this.view == null ? PaneManagerContextEditor.SaveLine(7348) : (this.view.IsDisposed ? 1 : 0) == PaneManagerContextEditor.SaveLine(7344) ? 1 : 0) != 0)
    {
      Size connectAction = this.view.ViewSize;
      // Drawing needs the page to meet the view's size. The ChangeDomain call below still runs
      // when managerInitialized is true and the page is off screen.
      if (this.IsInView(connectAction.Width, connectAction.Height))
      {
        using (System.Drawing.Graphics graphics = this.view.CreateGraphics())
        {
          foreach (ViewTile assemblyEditor in lineAvailable)
          {
            // When the key is in the given slot, the tile must also carry the page's current
            // Version. A tile asked for before a SetZoom has an older version and is skipped
            // because its size no longer fits.
            if ((!this.tileSlots[activeMessage].ContainsKey(assemblyEditor.Key) ? PaneManagerContextEditor.SaveLine(7352) : (assemblyEditor.Version == this.Version ? 1 : 0)) != 0)
            {
              Rectangle rect = new Rectangle(this.X + assemblyEditor.X, this.Y + assemblyEditor.Y, assemblyEditor.Width, assemblyEditor.Height);
              // Saving state and clipping to the tile keeps the tool, shaded regions and children
              // from drawing outside it. Restore drops the clip before the next tile.
              GraphicsState gstate = graphics.Save();
              graphics.SetClip(rect);
              graphics.DrawImageUnscaled((Image) assemblyEditor.Buffer.Bitmap, rect.Left, rect.Top);
              // The active tool is painted over the fresh bitmap only when it belongs to this
              // page.
              if (this.view.ActiveTool.Page == this)
                this.view.ActiveTool.Paint(graphics);
              this.AttachBitmap(graphics, rect);
              for (int index = PaneManagerContextEditor.SaveLine(7356); index < this.elements.Count; index += PaneManagerContextEditor.SaveLine(7364))
                this.elements[index].DeployNode(graphics, rect, PaneManagerContextEditor.SaveLine(7360) != 0);
              graphics.Restore(gstate);
            }
          }
        }
      }
      if (managerInitialized)
        this.ChangeDomain(lineAvailable, PaneManagerContextEditor.SaveLine(7368) != 0, activeMessage);
    }
  }

  /// <summary>
  /// Redraws the part of the page within the given screen rectangle. Current-slot tiles that meet
  /// it and have a buffer are drawn.
  /// </summary>
  internal void RepaintArea(
    System.Drawing.Graphics lineAvailable,
    Rectangle managerInitialized,
    bool activeMessage,
    PageElement lastPropStore)
  {
    Rectangle r1 = Rectangle.Empty;
    int index = this.CurrentSlot();
    foreach (KeyValuePair<long, ViewTile> keyValuePair in this.tileSlots[index])
    {
      Rectangle r2 = new Rectangle(this.X + keyValuePair.Value.X, this.Y + keyValuePair.Value.Y, keyValuePair.Value.Width, keyValuePair.Value.Height);
      int num;
      if (managerInitialized.IntersectsWith(r2))
        num = keyValuePair.Value.Buffer != null ? 1 : 0;
      else
        num = PaneManagerContextEditor.SaveLine(7372);
      if (num != 0)
      {
        lineAvailable.DrawImageUnscaled((Image) keyValuePair.Value.Buffer.Bitmap, this.X + keyValuePair.Value.X, this.Y + keyValuePair.Value.Y);
        // r1 starts Empty, so the first drawn tile sets it and later ones widen it.
        if (r1.IsEmpty)
          r1 = r2;
        else
          r1 = Rectangle.Union(r2, r1);
      }
    }
    // Shaded regions and children are redrawn over the request joined with every tile drawn. For
    // example, a request of (0,0,50,50) that hits one tile at (40,40,256,256) gives (0,0,296,296);
    // with no tile drawn, the request alone is used.
    Rectangle rectangle = r1.IsEmpty ? managerInitialized : Rectangle.Union(r1, managerInitialized);
    this.TestSelection(lineAvailable);
    this.AttachBitmap(lineAvailable, rectangle);
    // When activeMessage is true, only the child that is the same object as lastPropStore gets the
    // flag. Otherwise the flag comes from a lookup.
    for (int index1 = PaneManagerContextEditor.SaveLine(7376); index1 < this.elements.Count; index1 += PaneManagerContextEditor.SaveLine(7384))
      this.elements[index1].DeployNode(lineAvailable, rectangle, (!activeMessage ? PaneManagerContextEditor.SaveLine(7380) : ((object) this.elements[index1] == (object) lastPropStore ? 1 : 0)) != 0);
  }

  internal void TestSelection(System.Drawing.Graphics lineAvailable)
  {
    // The outline sits around the page box, moved and grown by lookup margins.
    lineAvailable.DrawRectangle(Pens.Black, this.x - PaneManagerContextEditor.SaveLine(7388), this.y - PaneManagerContextEditor.SaveLine(7392), this.width + PaneManagerContextEditor.SaveLine(7396), this.height + PaneManagerContextEditor.SaveLine(7400));
  }

  internal void QuoteWindow(System.Drawing.Graphics lineAvailable)
  {
  }

  /// <summary>
  /// Forwards to PaintShadedRegions, clipped to the given area.
  /// </summary>
  private void AttachBitmap(System.Drawing.Graphics lineAvailable, Rectangle managerInitialized)
  {
    this.PaintShadedRegions(lineAvailable, managerInitialized);
  }

  /// <summary>
  /// Rebuilds one slot's tiles: it collects the grid tiles that meet the area given by the last two
  /// arguments, retires tiles no longer wanted, requests the missing ones and then updates the
  /// children.
  /// </summary>
  internal override void UpdateTiles(
    int lineAvailable,
    int managerInitialized,
    int activeMessage,
    int lastPropStore)
  {
    Dictionary<long, ViewTile> dictionary = new Dictionary<long, ViewTile>();
    // Row and column counts come from height and width through lookup offsets and a lookup
    // divisor.
    int num1 = (this.height + PaneManagerContextEditor.SaveLine(7448) - PaneManagerContextEditor.SaveLine(7452)) / PaneManagerContextEditor.SaveLine(7456);
    int num2 = (this.width + PaneManagerContextEditor.SaveLine(7460) - PaneManagerContextEditor.SaveLine(7464)) / PaneManagerContextEditor.SaveLine(7468);
    for (int index1 = PaneManagerContextEditor.SaveLine(7472); index1 < num1; index1 += PaneManagerContextEditor.SaveLine(7508))
    {
      for (int index2 = PaneManagerContextEditor.SaveLine(7476); index2 < num2; index2 += PaneManagerContextEditor.SaveLine(7504))
      {
        int x = index2 * PaneManagerContextEditor.SaveLine(7480);
        int y = index1 * PaneManagerContextEditor.SaveLine(7484);
        // Math.Min clips edge tiles so none reaches past the page's width or height.
        int num3 = Math.Min(this.width - x, PaneManagerContextEditor.SaveLine(7488));
        int num4 = Math.Min(this.height - y, PaneManagerContextEditor.SaveLine(7492));
        if (TiledViewItem.Intersects(x + this.x, y + this.y, num3, num4, PaneManagerContextEditor.SaveLine(7496), PaneManagerContextEditor.SaveLine(7500), activeMessage, lastPropStore))
        {
          ViewTile assemblyEditor = new ViewTile(this, lineAvailable, managerInitialized, index1, index2, num3, num4);
          dictionary.Add(assemblyEditor.Key, assemblyEditor);
        }
      }
    }
    // When lineAvailable is set, the slot's tiles move into parkedTiles, replacing entries that
    // have the same key, and the slot empties so Paint can stretch the old tiles until new ones
    // arrive. That branch also checks parkedTiles.Count against a lookup value.
    if ((byte) (!this.lineAvailable ? PaneManagerContextEditor.SaveLine(7516) : this.parkedTiles.Count == PaneManagerContextEditor.SaveLine(7512) ? 1 : 0) != 0)
    {
      foreach (KeyValuePair<long, ViewTile> keyValuePair in this.tileSlots[lineAvailable])
        this.parkedTiles[keyValuePair.Key] = keyValuePair.Value;
      this.tileSlots[lineAvailable].Clear();
    }
    // One array, sized for the larger key set, holds a snapshot of the keys for both loops. A
    // dictionary cannot be changed while its Keys are being enumerated.
    long[] numArray = new long[Math.Max(this.tileSlots[lineAvailable].Count, dictionary.Count)];
    this.tileSlots[lineAvailable].Keys.CopyTo(numArray, PaneManagerContextEditor.SaveLine(7520));
    for (int index = this.tileSlots[lineAvailable].Count - PaneManagerContextEditor.SaveLine(7524); (index < PaneManagerContextEditor.SaveLine(7536) ? 1 : 0) == PaneManagerContextEditor.SaveLine(7540); index -= PaneManagerContextEditor.SaveLine(7532))
    {
      if ((dictionary.ContainsKey(numArray[index]) ? 1 : 0) == PaneManagerContextEditor.SaveLine(7528))
      {
        // Tiles that left the wanted set go back to the TileManager cache before they are removed
        // from the slot.
        this.view.TileManager.Cache.Return(this.tileSlots[lineAvailable][numArray[index]]);
        this.tileSlots[lineAvailable].Remove(numArray[index]);
      }
    }
    // Wanted tiles that are already in the slot are dropped from the request so they are not
    // fetched twice.
    dictionary.Keys.CopyTo(numArray, PaneManagerContextEditor.SaveLine(7544));
    for (int index = dictionary.Count - PaneManagerContextEditor.SaveLine(7548); (index < PaneManagerContextEditor.SaveLine(7556) ? 1 : 0) == PaneManagerContextEditor.SaveLine(7560); index -= PaneManagerContextEditor.SaveLine(7552))
    {
      if (this.tileSlots[lineAvailable].ContainsKey(numArray[index]))
        dictionary.Remove(numArray[index]);
    }
    // One resolution value, built from the view's CloneMemory and BaseDpi each divided by a lookup
    // constant, is passed for both axes.
    double num5 = (double) this.view.CloneMemory / (double) PaneManagerContextEditor.AttachDrive(7564) * (double) this.view.BaseDpi / (double) PaneManagerContextEditor.AttachDrive(7572);
    // The host's store returns the tiles it can supply now. Only these are put into the slot, and
    // the rest arrive later through RepaintTiles.
    Dictionary<long, ViewTile> dictionary1 = this.view.TileManager.GetTiles(dictionary, this.dataHeader, PaneManagerContextEditor.SaveLine(7580), num5, num5);
    // Tiles that are ready now overwrite slot entries by key.
    foreach (KeyValuePair<long, ViewTile> keyValuePair in dictionary1)
      this.tileSlots[lineAvailable][keyValuePair.Key] = keyValuePair.Value;
    // Each child gets UpdateTiles for each of its ClearResource slots, using the child's slot
    // index and this call's other arguments.
    for (int index1 = PaneManagerContextEditor.SaveLine(7584); index1 < this.elements.Count; index1 += PaneManagerContextEditor.SaveLine(7596))
    {
      for (int index2 = PaneManagerContextEditor.SaveLine(7588); index2 < this.elements[index1].ClearResource; index2 += PaneManagerContextEditor.SaveLine(7592))
        this.elements[index1].UpdateTiles(index2, managerInitialized, activeMessage, lastPropStore);
    }
  }

  /// <summary>
  /// Clears the slot through the base class, clears the children's slots, then hands the parked
  /// tiles back to the cache.
  /// </summary>
  internal override void ClearSlot(int lineAvailable)
  {
    base.ClearSlot(lineAvailable);
    for (int index1 = PaneManagerContextEditor.SaveLine(7600); index1 < this.elements.Count; index1 += PaneManagerContextEditor.SaveLine(7612))
    {
      for (int index2 = PaneManagerContextEditor.SaveLine(7604); index2 < this.elements[index1].ClearResource; index2 += PaneManagerContextEditor.SaveLine(7608))
        this.elements[index1].ClearSlot(index2);
    }
    this.PublishPane();
  }

  /// <summary>
  /// Parked tiles are returned to the cache here, whereas Dispose disposes them.
  /// </summary>
  private void PublishPane()
  {
    foreach (KeyValuePair<long, ViewTile> keyValuePair in this.parkedTiles)
      this.view.TileManager.Cache.Return(keyValuePair.Value);
    this.parkedTiles.Clear();
  }

  /// <summary>
  /// Clamps the page rectangle to a view of the given size and divides the overlap area by the full
  /// page area. Because the division is done in double, a zero-area page gives NaN or infinity
  /// instead of throwing.
  /// </summary>
  internal double VisibleFraction(Size lineAvailable)
  {
    int val1 = Math.Max(this.x, PaneManagerContextEditor.SaveLine(7616));
    int val1_1 = Math.Max(this.y, PaneManagerContextEditor.SaveLine(7620));
    int val1_2 = Math.Min(this.x + this.width, lineAvailable.Width);
    int val1_3 = Math.Min(this.y + this.height, lineAvailable.Height);
    return (double) ((val1_2 - val1) * (val1_3 - val1_1)) / (double) (this.width * this.height);
  }

  /// <summary>
  /// Converts a region in page units to a pixel rectangle relative to the page's own origin.
  /// Callers add x and y to place it on screen.
  /// </summary>
  internal Rectangle PageToPixelsRect(NetworkScope lineAvailable)
  {
    Point point = this.PageToPixels(lineAvailable.ReplaceComponent, lineAvailable.AttachDrive);
    int num1 = (int) ((double) this.width * lineAvailable.ToggleDatabase / (double) this.documentPage.RemoveProcess.QuoteComponent + (double) PaneManagerContextEditor.AttachDrive(7624));
    int num2 = (int) ((double) this.height * lineAvailable.EditConfig / (double) this.documentPage.RemoveProcess.ChangeDomain + (double) PaneManagerContextEditor.AttachDrive(7632));
    return new Rectangle(point.X, point.Y, num1, num2);
  }

  /// <summary>
  /// Multiplies page units by pixels per unit, which is width over QuoteComponent and height over
  /// ChangeDomain, and adds a lookup offset before the int cast. For example, width 600,
  /// QuoteComponent 300 and an input of 150 give 300 plus the offset. The result is relative to the
  /// page, not the screen.
  /// </summary>
  internal Point PageToPixels(double lineAvailable, double managerInitialized)
  {
    int x = (int) ((double) this.width * lineAvailable / (double) this.documentPage.RemoveProcess.QuoteComponent + (double) PaneManagerContextEditor.AttachDrive(7640));
    int y = (int) ((double) this.height * managerInitialized / (double) this.documentPage.RemoveProcess.ChangeDomain + (double) PaneManagerContextEditor.AttachDrive(7648));
    return new Point(x, y);
  }

  /// <summary>
  /// Same mapping as PageToPixels, kept as float with no truncation.
  /// </summary>
  internal PointF PageToPixelsF(double lineAvailable, double managerInitialized)
  {
    float x = (float) ((double) this.width * lineAvailable / (double) this.documentPage.RemoveProcess.QuoteComponent + (double) PaneManagerContextEditor.AttachDrive(7656));
    float y = (float) ((double) this.height * managerInitialized / (double) this.documentPage.RemoveProcess.ChangeDomain + (double) PaneManagerContextEditor.AttachDrive(7664));
    return new PointF(x, y);
  }

  /// <summary>
  /// This is the inverse of PageToPixels. It takes a screen point, removes the page origin first
  /// and then scales it back to page units.
  /// </summary>
  internal ActionList PixelsToPage(float lineAvailable, float managerInitialized)
  {
    // Example: page x 100, width 600, QuoteComponent 300 and screen x 400 give 300 × 300 / 600 =
    // 150 page units.
    double num1 = this.documentPage.RemoveProcess.QuoteComponent * (double) (lineAvailable - (float) this.x) / (double) this.width;
    double managerInitialized1 = this.documentPage.RemoveProcess.ChangeDomain * (double) (managerInitialized - (float) this.y) / (double) this.height;
    return new ActionList(num1, managerInitialized1);
  }

  /// <summary>
  /// Converts the near and far corners separately. Page-unit width and height are far minus near,
  /// so they follow whatever direction the page axes take.
  /// </summary>
  internal NetworkScope PixelsToPageRect(Rectangle lineAvailable)
  {
    ActionList actionList1 = this.PixelsToPage((float) lineAvailable.Left, (float) lineAvailable.Top);
    ActionList actionList2 = this.PixelsToPage((float) (lineAvailable.Left + lineAvailable.Width), (float) (lineAvailable.Top + lineAvailable.Height));
    return new NetworkScope(actionList1.SaveLine, actionList1.RebuildAddin, actionList2.SaveLine - actionList1.SaveLine, actionList2.RebuildAddin - actionList1.RebuildAddin);
  }

  /// <summary>
  /// Resets the two flags from lookups, then reports this page's index in Pages to the view as
  /// rendering starting. Without a view, only the flags change.
  /// </summary>
  internal void SavePage()
  {
    this.managerInitialized = PaneManagerContextEditor.SaveLine(7700) != 0;
    this.lastPropStore = PaneManagerContextEditor.SaveLine(7704) != 0;
    if (this.view == null)
      return;
    this.view.OnPageRenderStarting(this.view.Pages.IndexOf(this));
  }

  /// <summary>
  /// Searches from the end of the list, so on overlap the child later in the list wins, which is
  /// the one Paint draws later. Returns null when none contains the point.
  /// </summary>
  internal PageElement ElementAt(int lineAvailable, int managerInitialized)
  {
    for (int index = this.elements.Count - PaneManagerContextEditor.SaveLine(7724); (index < PaneManagerContextEditor.SaveLine(7732) ? 1 : 0) == PaneManagerContextEditor.SaveLine(7736); index -= PaneManagerContextEditor.SaveLine(7728))
    {
      if (this.elements[index].Contains(lineAvailable, managerInitialized))
        return this.elements[index];
    }
    return (PageElement) null;
  }

  /// <summary>
  /// Collects, in list order, the children whose IncreaseDockingPane test passes for the rectangle.
  /// If none pass, the result is an empty list, not null.
  /// </summary>
  internal List<PageElement> ElementsIn(Rectangle lineAvailable)
  {
    List<PageElement> iconSetList = new List<PageElement>();
    for (int index = PaneManagerContextEditor.SaveLine(7740); index < this.elements.Count; index += PaneManagerContextEditor.SaveLine(7744))
    {
      if (this.elements[index].IncreaseDockingPane(lineAvailable))
        iconSetList.Add(this.elements[index]);
    }
    return iconSetList;
  }

  /// <summary>
  /// Extremes start from lookup values, so the result is the box around the given elements combined
  /// with that start box. With an empty sequence it is built from the start values alone.
  /// </summary>
  internal Rectangle GetBounds(IEnumerable<PageElement> lineAvailable)
  {
    int val1_1 = PaneManagerContextEditor.SaveLine(7748);
    int val1_2 = PaneManagerContextEditor.SaveLine(7752);
    int val1_3 = PaneManagerContextEditor.SaveLine(7756);
    int val1_4 = PaneManagerContextEditor.SaveLine(7760);
    foreach (PageElement iconSet in lineAvailable)
    {
      if (iconSet.X < val1_1)
        val1_1 = iconSet.X;
      if (iconSet.Y < val1_3)
        val1_3 = iconSet.Y;
      if (iconSet.X + iconSet.Width > val1_2)
        val1_2 = iconSet.X + iconSet.Width;
      if (iconSet.Y + iconSet.Height > val1_4)
        val1_4 = iconSet.Y + iconSet.Height;
    }
    return new Rectangle(val1_1, val1_3, val1_2 - val1_1, val1_4 - val1_3);
  }

  /// <summary>
  /// The element's Page is cleared even when it was not in this page's list.
  /// </summary>
  internal void RemoveElement(PageElement lineAvailable)
  {
    lineAvailable.Page = null;
    bool flag = this.elements.Remove(lineAvailable);
  }

  /// <summary>
  /// Children are only detached here; unlike Dispose, they are not disposed.
  /// </summary>
  internal void ClearElements()
  {
    for (int index = PaneManagerContextEditor.SaveLine(7764); index < this.elements.Count; index += PaneManagerContextEditor.SaveLine(7768))
      this.elements[index].Page = null;
    this.elements.Clear();
  }

  /// <summary>
  /// Builds a single path of all shaded regions in screen pixels, clipped to the area, and fills it
  /// once with the view's DisableServer colour. The fill mode from a lookup decides how overlapping
  /// rectangles fill.
  /// </summary>
  private void PaintShadedRegions(System.Drawing.Graphics lineAvailable, Rectangle managerInitialized)
  {
    using (SolidBrush solidBrush = new SolidBrush(this.view.DisableServer))
    {
      using (GraphicsPath graphicsPath = new GraphicsPath())
      {
        graphicsPath.FillMode = (FillMode) PaneManagerContextEditor.SaveLine(7772);
        for (int index = PaneManagerContextEditor.SaveLine(7776); index < this.shadedRegions.Count; index += PaneManagerContextEditor.SaveLine(7784))
        {
          // PageToPixelsRect gives page-relative pixels, so x and y are added before clipping to
          // the screen area.
          Rectangle rect = this.PageToPixelsRect(this.shadedRegions[index].Bounds);
          rect.X += this.x;
          rect.Y += this.y;
          rect.Intersect(managerInitialized);
          if ((rect.IsEmpty ? 1 : 0) == PaneManagerContextEditor.SaveLine(7780))
            graphicsPath.AddRectangle(rect);
        }
        lineAvailable.FillPath((Brush) solidBrush, graphicsPath);
      }
    }
  }

  /// <summary>
  /// Replaces all regions with just this one. The return value comes from a lookup, not from the
  /// list.
  /// </summary>
  internal bool SetShadedRegion(ShadedRegion lineAvailable)
  {
    this.shadedRegions.Clear();
    this.shadedRegions.Add(lineAvailable);
    return PaneManagerContextEditor.SaveLine(7788) != 0;
  }

  /// <summary>
  /// The items are copied into the page's own list, so later Add or Remove calls on the caller's
  /// list do not change it. The region objects themselves are shared.
  /// </summary>
  internal void SetShadedRegions(List<ShadedRegion> lineAvailable)
  {
    this.shadedRegions.Clear();
    this.shadedRegions.AddRange((IEnumerable<ShadedRegion>) lineAvailable);
  }

  internal void ClearShadedRegions() => this.shadedRegions.Clear();

  /// <summary>
  /// The disposed flag guards against a second release. Every tile in every slot is disposed and its
  /// dictionary is emptied. After this the child list is null, so members that walk it must not be
  /// called.
  /// </summary>
  protected override void Dispose(bool lineAvailable)
  {
    if ((this.disposed ? 1 : 0) != PaneManagerContextEditor.SaveLine(7792))
      return;
    Dictionary<long, ViewTile>[] sessions = this.tileSlots;
    for (int index1 = PaneManagerContextEditor.SaveLine(7796); index1 < sessions.Length; index1 += PaneManagerContextEditor.SaveLine(7800))
    {
      Dictionary<long, ViewTile> dictionary = sessions[index1];
      foreach (KeyValuePair<long, ViewTile> keyValuePair in dictionary)
        keyValuePair.Value.Dispose();
      dictionary.Clear();
    }
    foreach (KeyValuePair<long, ViewTile> keyValuePair in this.parkedTiles)
      keyValuePair.Value.Dispose();
    this.parkedTiles.Clear();
    for (int index = PaneManagerContextEditor.SaveLine(7804); index < this.elements.Count; index += PaneManagerContextEditor.SaveLine(7808))
    {
      // Each child is detached from the page before it is disposed.
      this.elements[index].Page = null;
      this.elements[index].Dispose();
    }
    this.elements.Clear();
    this.elements = (List<PageElement>) null;
    this.disposed = PaneManagerContextEditor.SaveLine(7812) != 0;
  }

  /// <summary>
  /// Orders pages by their position in their own view's Pages list. For example, indexes 2 and 5
  /// give −3, so x sorts first. A page missing from its list has index −1 and sorts before the
  /// others.
  /// </summary>
  internal class SelectionFactory : IComparer<ViewerPage>
  {
    public SelectionFactory()
    {
    }

    public int Compare(ViewerPage x, ViewerPage y)
    {
      int num1 = x.View.Pages.IndexOf(x);
      int num2 = y.View.Pages.IndexOf(y);
      return num1 - num2;
    }
  }
}
