/*
 * Turns drawing callbacks into render commands and writes finished pixel runs into
 * four-byte-per-pixel surfaces. DatabaseTree reuses one PdfRenderNode: each callback sets the
 * node's command, copies what it needs from the graphics state, and passes the node with the
 * settings to the renderer's DisconnectControl. StoreOptions only holds a pair of doubles.
 * EmulatorContext and DiskResolver both write through @lock.CleanFunction. The first addresses a
 * jagged array holding one byte array per row. The second addresses one flat array whose rows are
 * Width pixels apart.
 */
namespace MivaFen.Render.Win
{
  using System;
  using System.ComponentModel;
  using MivaFen.Graphics;
  using MivaFen.Rendering;
  using MivaFen.Rendering.Core;
  using MivaFen.Rendering.RenderingSurfaces;

  /// <summary>
  /// Holds the tile renderer and settings that every emitted command is sent with. All callbacks
  /// write into the inherited pathMap node rather than building a node each time.
  /// </summary>
  internal class DatabaseTree : OutlineInfo
  {
    private PdfRendererSettings settings;
    private PdfTileRenderer renderer;

    /// <summary>
    /// The stroke context is allocated once here. The stroke and stroke-clip callbacks then clear
    /// and refill it on every call.
    /// </summary>
    internal DatabaseTree(PdfTileRenderer renderer, PdfRendererSettings settings)
    {
      this.renderer = renderer;
      this.settings = settings;
      this.pathMap.StrokeCtx = new StrokeContext();
      return;
    }

    internal PdfTileRenderer UnregisterGroup
    {
      get
      {
        return this.renderer;
      }
    }

    /// <summary>
    /// Points the shared node at a new command and returns it. Every caller assigns the result back
    /// to pathMap, so a node returned by an override becomes the shared node. Fields the caller
    /// does not set keep the values left by the previous command.
    /// </summary>
    internal virtual PdfRenderNode ReplaceServer(PdfRenderCommand command)
    {
      this.pathMap.Command = command;
      return this.pathMap;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void PrintToolbar(PdfRenderingGraphicsState state)
    {
      // Save and restore fill in the same fields, taking the stroke-side colour, alpha and
      // pattern. The two differ only in the command they send.
      this.pathMap = this.ReplaceServer(PdfRenderCommand.SaveGraphicsState);
      this.pathMap.Flags = 0U;
      this.pathMap.DisplayItem = state.DeleteTemplate;
      this.pathMap.CTM.UpdateFrom(state.CTM);
      this.pathMap.ColorSpace = state.StrokeColorSpace;
      this.pathMap.Color = state.StrokeColor;
      this.pathMap.Alpha = state.StrokeAlpha;
      this.pathMap.Pattern = state.StrokePattern;
      this.pathMap.BlendMode = state.BlendMode;
      this.pathMap.SoftMask = state.UpdateProject;
      this.renderer.DisconnectControl(this.pathMap, this.settings);
      return;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void DisposeAddin(PdfRenderingGraphicsState state)
    {
      this.pathMap = this.ReplaceServer(PdfRenderCommand.RestoreGraphicsState);
      this.pathMap.Flags = 0U;
      this.pathMap.DisplayItem = state.DeleteTemplate;
      this.pathMap.CTM.UpdateFrom(state.CTM);
      this.pathMap.ColorSpace = state.StrokeColorSpace;
      this.pathMap.Color = state.StrokeColor;
      this.pathMap.Alpha = state.StrokeAlpha;
      this.pathMap.Pattern = state.StrokePattern;
      this.pathMap.BlendMode = state.BlendMode;
      this.pathMap.SoftMask = state.UpdateProject;
      this.renderer.DisconnectControl(this.pathMap, this.settings);
      return;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void ResolveSelection(PdfRenderingGraphicsState state)
    {
      // Only the matrix and the blend mode are refreshed. Colour, alpha and soft mask keep
      // whatever the previous command left on the reused node.
      this.pathMap = this.ReplaceServer(PdfRenderCommand.SetBlendMode);
      this.pathMap.Flags = 0U;
      this.pathMap.CTM.UpdateFrom(state.CTM);
      this.pathMap.BlendMode = state.BlendMode;
      this.renderer.DisconnectControl(this.pathMap, this.settings);
      return;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void DisconnectIcon(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool setFlag)
    {
      // Flags is reset first because the node is reused, so bits from an earlier command would
      // otherwise survive.
      this.pathMap = this.ReplaceServer(PdfRenderCommand.StrokePath);
      this.pathMap.Flags = 0U;
      path.ExtractOutline(ref this.pathMap.LLX, ref this.pathMap.LLY, ref this.pathMap.URX, ref this.pathMap.URY);
      // The path's box is widened by half the line width, because a stroke reaches that far past
      // its centre line. A box from (0,0) to (10,10) with width 2 becomes (-1,-1) to (11,11).
      double halfWidth = (double)state.LineWidth / 2.0;
      this.pathMap.LLX = this.pathMap.LLX - halfWidth;
      this.pathMap.LLY = this.pathMap.LLY - halfWidth;
      this.pathMap.URX = this.pathMap.URX + halfWidth;
      this.pathMap.URY = this.pathMap.URY + halfWidth;
      double lowerX = 0.0;
      double lowerY = 0.0;
      double upperX = 0.0;
      double upperY = 0.0;
      // Only the two stored corners are transformed into device space.
      state.CTM.TransformPoint((double)this.pathMap.LLX, (double)this.pathMap.LLY, out lowerX, out lowerY);
      state.CTM.TransformPoint((double)this.pathMap.URX, (double)this.pathMap.URY, out upperX, out upperY);
      // Min and max put the corners back in order when the matrix mirrors an axis. With a y-flip,
      // (-1,-1) maps to (-1,1) and (11,11) maps to (11,-11), so the box ends up as (-1,-11) to
      // (11,1).
      this.pathMap.LLX = Math.Min(lowerX, upperX);
      this.pathMap.LLY = Math.Min(lowerY, upperY);
      this.pathMap.URX = Math.Max(lowerX, upperX);
      this.pathMap.URY = Math.Max(lowerY, upperY);
      this.pathMap.DisplayItem = path;
      this.pathMap.CTM.UpdateFrom(state.CTM);
      if (setFlag)
      {
        // Bit value 1 records setFlag. Flags was zeroed above, so adding 1 here sets exactly that
        // bit.
        this.pathMap.Flags = this.pathMap.Flags + 1U;
      }
      this.pathMap.ColorSpace = state.StrokeColorSpace;
      this.pathMap.Color = state.StrokeColor;
      this.pathMap.Alpha = state.StrokeAlpha;
      this.pathMap.Pattern = state.StrokePattern;
      // The segment arrays, counters, toggle, offset and phase are cleared so the previous stroke
      // on this reused context leaves nothing behind. Only the line style and dash settings are
      // taken from the state.
      Array.Clear(this.pathMap.StrokeCtx.Beg, 0, this.pathMap.StrokeCtx.Beg.Length);
      Array.Clear(this.pathMap.StrokeCtx.Seg, 0, this.pathMap.StrokeCtx.Seg.Length);
      this.pathMap.StrokeCtx.LineJoin = state.LineJoin;
      this.pathMap.StrokeCtx.LineCap = state.LineCap;
      this.pathMap.StrokeCtx.LineWidth = state.LineWidth;
      this.pathMap.StrokeCtx.MiterLimit = state.MiterLimit;
      this.pathMap.StrokeCtx.Sn = 0;
      this.pathMap.StrokeCtx.Bn = 0;
      this.pathMap.StrokeCtx.IsDot = false;
      this.pathMap.StrokeCtx.DashPattern = state.DashPattern;
      this.pathMap.StrokeCtx.DashPhase = state.DashPhase;
      this.pathMap.StrokeCtx.Toggle = false;
      this.pathMap.StrokeCtx.Offset = 0;
      this.pathMap.StrokeCtx.Phase = 0.0;
      this.pathMap.BlendMode = state.BlendMode;
      this.pathMap.SoftMask = state.UpdateProject;
      this.renderer.DisconnectControl(this.pathMap, this.settings);
      return;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void ListMethod(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool setFlag)
    {
      this.pathMap = this.ReplaceServer(PdfRenderCommand.FillPath);
      this.pathMap.Flags = 0U;
      // Unlike the stroke case, the box is not widened: a fill stays inside the path's outline.
      path.ExtractOutline(ref this.pathMap.LLX, ref this.pathMap.LLY, ref this.pathMap.URX, ref this.pathMap.URY);
      double lowerX = 0.0;
      double lowerY = 0.0;
      double upperX = 0.0;
      double upperY = 0.0;
      state.CTM.TransformPoint((double)this.pathMap.LLX, (double)this.pathMap.LLY, out lowerX, out lowerY);
      state.CTM.TransformPoint((double)this.pathMap.URX, (double)this.pathMap.URY, out upperX, out upperY);
      this.pathMap.LLX = Math.Min(lowerX, upperX);
      this.pathMap.LLY = Math.Min(lowerY, upperY);
      this.pathMap.URX = Math.Max(lowerX, upperX);
      this.pathMap.URY = Math.Max(lowerY, upperY);
      this.pathMap.DisplayItem = path;
      this.pathMap.CTM.UpdateFrom(state.CTM);
      this.pathMap.ColorSpace = state.FillColorSpace;
      this.pathMap.Color = state.FillColor;
      this.pathMap.Alpha = state.FillAlpha;
      this.pathMap.Pattern = state.FillPattern;
      this.pathMap.BlendMode = state.BlendMode;
      this.pathMap.SoftMask = state.UpdateProject;
      // Flags is built up from zero. setFlag adds 1 and even-odd filling adds 2, so both together
      // give 3.
      this.pathMap.Flags = 0U;
      if (setFlag)
      {
        this.pathMap.Flags = this.pathMap.Flags + 1U;
      }
      if (fillMode == PdfFillMode.EvenOdd)
      {
        this.pathMap.Flags = this.pathMap.Flags + 2U;
      }
      this.renderer.DisconnectControl(this.pathMap, this.settings);
      return;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void AttachForm(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool setFlag)
    {
      // Each clip raises the depth on the caller's state before the command is sent. The counter
      // is kept on the state, not on this object.
      state.ClipDepth = state.ClipDepth + 1;
      this.pathMap = this.ReplaceServer(PdfRenderCommand.ClipPath);
      this.pathMap.Flags = 0U;
      this.pathMap.DisplayItem = path;
      this.pathMap.CTM.UpdateFrom(state.CTM);
      this.pathMap.ColorSpace = state.FillColorSpace;
      this.pathMap.Color = state.FillColor;
      this.pathMap.Alpha = state.FillAlpha;
      this.pathMap.BlendMode = state.BlendMode;
      this.pathMap.SoftMask = state.UpdateProject;
      this.pathMap.Flags = 0U;
      // Bit 2 marks even-odd and bit 1 marks setFlag. Only when setFlag is true, the low eight
      // bits of state.RegisterWindow go into bits 24 to 31. For example, RegisterWindow 3 with
      // even-odd and setFlag gives 0x03000003.
      if (fillMode == PdfFillMode.EvenOdd)
      {
        this.pathMap.Flags = this.pathMap.Flags + 2U;
      }
      if (setFlag)
      {
        this.pathMap.Flags = this.pathMap.Flags + 1U;
        this.pathMap.Flags = this.pathMap.Flags + ((((uint)state.RegisterWindow) & 255U) << 24);
      }
      this.renderer.DisconnectControl(this.pathMap, this.settings);
      return;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void SaveSolution(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
    {
      // Clipping to a stroke outline also raises the clip depth. It carries the full stroke
      // context so the outline can be built with the current line style.
      state.ClipDepth = state.ClipDepth + 1;
      this.pathMap = this.ReplaceServer(PdfRenderCommand.ClipStrokePath);
      this.pathMap.Flags = 0U;
      this.pathMap.DisplayItem = path;
      this.pathMap.CTM.UpdateFrom(state.CTM);
      this.pathMap.ColorSpace = state.StrokeColorSpace;
      this.pathMap.Color = state.StrokeColor;
      this.pathMap.Alpha = state.StrokeAlpha;
      Array.Clear(this.pathMap.StrokeCtx.Beg, 0, this.pathMap.StrokeCtx.Beg.Length);
      Array.Clear(this.pathMap.StrokeCtx.Seg, 0, this.pathMap.StrokeCtx.Seg.Length);
      this.pathMap.StrokeCtx.LineJoin = state.LineJoin;
      this.pathMap.StrokeCtx.LineCap = state.LineCap;
      this.pathMap.StrokeCtx.LineWidth = state.LineWidth;
      this.pathMap.StrokeCtx.MiterLimit = state.MiterLimit;
      this.pathMap.StrokeCtx.Sn = 0;
      this.pathMap.StrokeCtx.Bn = 0;
      this.pathMap.StrokeCtx.IsDot = false;
      this.pathMap.StrokeCtx.DashPattern = state.DashPattern;
      this.pathMap.StrokeCtx.DashPhase = state.DashPhase;
      this.pathMap.StrokeCtx.Toggle = false;
      this.pathMap.StrokeCtx.Offset = 0;
      this.pathMap.StrokeCtx.Phase = 0.0;
      this.pathMap.BlendMode = state.BlendMode;
      this.pathMap.SoftMask = state.UpdateProject;
      this.renderer.DisconnectControl(this.pathMap, this.settings);
      return;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void InsertTemplate(GraphicShading shading, PdfRenderingGraphicsState state, bool setFlag, bool useStroke)
    {
      this.pathMap = this.ReplaceServer(PdfRenderCommand.FillShading);
      this.pathMap.Flags = 0U;
      this.pathMap.DisplayItem = shading;
      this.pathMap.CTM.UpdateFrom(state.CTM);
      // Shading has no colour of its own, so only an alpha is chosen, from the stroke or the fill
      // side according to useStroke. setFlag sets bit value 4.
      this.pathMap.Alpha = useStroke ? (state.StrokeAlpha) : (state.FillAlpha);
      this.pathMap.BlendMode = state.BlendMode;
      this.pathMap.SoftMask = state.UpdateProject;
      if (setFlag)
      {
        this.pathMap.Flags = this.pathMap.Flags + 4U;
      }
      this.renderer.DisconnectControl(this.pathMap, this.settings);
      return;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void AttachSolution(GraphicImage image, PdfRenderingGraphicsState state)
    {
      this.pathMap = this.ReplaceServer(PdfRenderCommand.FillImage);
      this.pathMap.Flags = 0U;
      this.pathMap.DisplayItem = image;
      this.pathMap.CTM.UpdateFrom(state.CTM);
      this.pathMap.Alpha = state.FillAlpha;
      this.pathMap.BlendMode = state.BlendMode;
      this.pathMap.SoftMask = state.UpdateProject;
      // Image fills always carry bit value 16. Flags was just zeroed, so the OR gives exactly 16.
      this.pathMap.Flags = this.pathMap.Flags | 16U;
      this.renderer.DisconnectControl(this.pathMap, this.settings);
      return;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void OrderConnection(GraphicImage image, PdfRenderingGraphicsState state)
    {
      // An image mask is painted with the fill colour, colour space and pattern. That is why those
      // fields are copied here but not for a plain image.
      this.pathMap = this.ReplaceServer(PdfRenderCommand.FillImageMask);
      this.pathMap.Flags = 0U;
      this.pathMap.DisplayItem = image;
      this.pathMap.CTM.UpdateFrom(state.CTM);
      this.pathMap.ColorSpace = state.FillColorSpace;
      this.pathMap.Color = state.FillColor;
      this.pathMap.Alpha = state.FillAlpha;
      this.pathMap.Pattern = state.FillPattern;
      this.pathMap.BlendMode = state.BlendMode;
      this.pathMap.SoftMask = state.UpdateProject;
      this.renderer.DisconnectControl(this.pathMap, this.settings);
      return;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void ChangeAddin(GraphicPattern pattern, PdfRenderingGraphicsState state)
    {
      this.pathMap = this.ReplaceServer(PdfRenderCommand.BeginPatternTile);
      this.pathMap.Flags = 0U;
      this.pathMap.DisplayItem = pattern;
      this.pathMap.CTM.UpdateFrom(state.CTM);
      // Starting a pattern tile records the pattern, matrix and soft mask. Colour and alpha are
      // left as they were on the node.
      this.pathMap.SoftMask = state.UpdateProject;
      this.renderer.DisconnectControl(this.pathMap, this.settings);
      return;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void BatchBuildAction(GraphicPattern pattern)
    {
      this.pathMap = this.ReplaceServer(PdfRenderCommand.EndPatternTile);
      this.pathMap.Flags = 0U;
      this.pathMap.DisplayItem = pattern;
      // A fresh PdfMatrix object replaces the node's matrix here, since no state is passed in.
      // Later UpdateFrom calls then write into this new object.
      this.pathMap.CTM = new PdfMatrix();
      this.renderer.DisconnectControl(this.pathMap, this.settings);
      return;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void DeleteDeployment(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool useStroke)
    {
      this.pathMap = this.ReplaceServer(PdfRenderCommand.RenderPattern);
      PdfRenderNode node = this.pathMap;
      // The display item is a two-element array: the path first, then the fill or stroke pattern
      // chosen by useStroke. Flags is assigned directly, 8 for stroke and 0 for fill, so it needs
      // no earlier reset.
      object[] items = new object[2];
      items[0] = path;
      GraphicPattern pattern = (!useStroke) ? (state.FillPattern) : (state.StrokePattern);
      items[1] = pattern;
      node.DisplayItem = items;
      this.pathMap.CTM.UpdateFrom(state.CTM);
      this.pathMap.Flags = (uint)(useStroke ? 8 : 0);
      this.pathMap.Alpha = useStroke ? (state.StrokeAlpha) : (state.FillAlpha);
      this.pathMap.SoftMask = state.UpdateProject;
      this.renderer.DisconnectControl(this.pathMap, this.settings);
      return;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void LoadImage(double[] values, PdfRenderingGraphicsState state)
    {
      // Nothing is sent when the state has no soft mask. The begin command carries both the mask
      // and the values array as a two-element item.
      if (state.UpdateProject != null)
      {
        this.pathMap = this.ReplaceServer(PdfRenderCommand.BeginSoftMask);
        this.pathMap.Flags = 0U;
        this.pathMap.DisplayItem = new object[2] { state.UpdateProject, values };
        this.pathMap.SoftMask = state.UpdateProject;
        this.pathMap.CTM.UpdateFrom(state.CTM);
        this.renderer.DisconnectControl(this.pathMap, this.settings);
      }
      return;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void OpenPackage(PdfRenderingGraphicsState state)
    {
      // Uses the same null check as the begin command, so an end command is sent only when a
      // matching mask is present.
      if (state.UpdateProject != null)
      {
        this.pathMap = this.ReplaceServer(PdfRenderCommand.EndSoftMask);
        this.pathMap.Flags = 0U;
        this.pathMap.DisplayItem = state.UpdateProject;
        this.pathMap.SoftMask = state.UpdateProject;
        this.pathMap.CTM.UpdateFrom(state.CTM);
        this.renderer.DisconnectControl(this.pathMap, this.settings);
      }
      return;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void IncreaseReference(PdfRenderingGraphicsState state)
    {
      // Unlike begin and end, this command is sent even when the soft mask is null, passing null
      // as both the item and the mask.
      this.pathMap = this.ReplaceServer(PdfRenderCommand.SetSoftMask);
      this.pathMap.Flags = 0U;
      this.pathMap.DisplayItem = state.UpdateProject;
      this.pathMap.SoftMask = state.UpdateProject;
      this.pathMap.CTM.UpdateFrom(state.CTM);
      this.renderer.DisconnectControl(this.pathMap, this.settings);
      return;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void UpdateAddin(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
    {
      this.pathMap = this.ReplaceServer(PdfRenderCommand.BeginTransparencyGroup);
      this.pathMap.Flags = 0U;
      // The item array holds the group first, then secondValues, then firstValues. This is the
      // reverse of the parameter order.
      this.pathMap.DisplayItem = new object[3] { group, secondValues, firstValues };
      this.pathMap.CTM.UpdateFrom(state.CTM);
      // The node records the current alpha, blend mode and soft mask for the group as a whole. The
      // state is then reset to opaque, Normal and unmasked, so drawing inside the group starts
      // neutral. Reversing these two steps would lose the group's own values.
      this.pathMap.Alpha = state.FillAlpha;
      this.pathMap.BlendMode = state.BlendMode;
      this.pathMap.SoftMask = state.UpdateProject;
      state.FillAlpha = 1.0;
      state.StrokeAlpha = 1.0;
      state.BlendMode = PdfBlendMode.Normal;
      state.UpdateProject = null;
      this.renderer.DisconnectControl(this.pathMap, this.settings);
      return;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void QuoteAssembly(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
    {
      this.pathMap = this.ReplaceServer(PdfRenderCommand.EndTransparencyGroup);
      this.pathMap.Flags = 0U;
      this.pathMap.DisplayItem = group;
      // The matrix is replaced with a fresh object instead of being copied from the state. Alpha,
      // blend mode and soft mask are read from the state as it stands at the end of the group.
      this.pathMap.CTM = new PdfMatrix();
      this.pathMap.Alpha = state.FillAlpha;
      this.pathMap.BlendMode = state.BlendMode;
      this.pathMap.SoftMask = state.UpdateProject;
      this.renderer.DisconnectControl(this.pathMap, this.settings);
      return;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void CloneDeployment()
    {
      // A new node is created here instead of retargeting the shared one. From now on pathMap
      // refers to it, without the StrokeContext set in the constructor.
      this.pathMap = new PdfRenderNode(PdfRenderCommand.ParseComplete);
      this.renderer.DisconnectControl(this.pathMap, this.settings);
      return;
    }
  }

  /// <summary>
  /// Holds a pair of doubles. The parameterless constructor leaves both at 0.
  /// </summary>
  internal class StoreOptions
  {
    private double first;
    private double second;

    internal StoreOptions()
    {
      return;
    }

    internal StoreOptions(double first, double second)
    {
      this.first = first;
      this.second = second;
      return;
    }

    internal double CloseView
    {
      get
      {
        return this.first;
      }
      set
      {
        this.first = value;
        return;
      }
    }

    internal double CheckPath
    {
      get
      {
        return this.second;
      }
      set
      {
        this.second = value;
        return;
      }
    }
  }

  /// <summary>
  /// Writes into a strip surface whose Bitmap holds one byte array per row, at four bytes per
  /// pixel. Coordinates are made relative to the surface's Bounds origin.
  /// </summary>
  internal class EmulatorContext : WindowList
  {
    private PdfStripRenderingSurface<byte> surface;
    private byte[] rowBuffer;
    private const int MaxPixels = 65536;

    internal EmulatorContext(PdfStripRenderingSurface<byte> surface)
    {
      this.surface = surface;
      // The buffer holds MaxPixels pixels at four bytes each: 65536 × 4 = 262144. count passed to
      // ExtractOutline must not exceed that.
      this.rowBuffer = new byte[262144];
      return;
    }

    /// <summary>
    /// Spans are read from containerAvailable at indexes 1 through the count that DisposeAddin
    /// returns, inclusive. Each span's activeMessage is turned into a byte offset within the row
    /// selected by PrintToolbar.
    /// </summary>
    internal override void FindFunction(ServerDesigner line)
    {
      int row = line.PrintToolbar;
      int spanCount = line.DisposeAddin();
      int index = 1;
      while (index <= spanCount)
      {
        QueueFactory span = line.containerAvailable[index];
        this.@lock.CleanFunction(this.surface.Bitmap[row - this.surface.Bounds.Y1], (span.activeMessage - this.surface.Bounds.X1) * 4, span.nextReason, line.nodeDisposed, line.childFont, span.activeLock);
        index = index + 1;
      }
      return;
    }

    internal override void ExtractOutline(int x, int y, int count, int[] colors, int colorOffset, byte[] mask, int maskOffset)
    {
      int index = 0;
      while (index < count)
      {
        // Each int is split into four bytes. Bits 24 to 31 go last and the lower three bytes go
        // first in falling order. For example, 0x80FF4020 becomes the bytes FF, 40, 20, 80.
        this.rowBuffer[4 * index + 3] = (byte)((colors[colorOffset + index] >> 24) & 255);
        this.rowBuffer[4 * index] = (byte)((colors[colorOffset + index] >> 16) & 255);
        this.rowBuffer[4 * index + 1] = (byte)((colors[colorOffset + index] >> 8) & 255);
        this.rowBuffer[4 * index + 2] = (byte)((colors[colorOffset + index]) & 255);
        index = index + 1;
      }
      // The buffer is filled from index 0, so 0 is passed as the start into
      // it.
      this.@lock.CleanFunction(this.surface.Bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 4, count, this.rowBuffer, 0, mask, maskOffset);
      return;
    }

    internal override void ConnectToolbox(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface maskSurface, int maskOffset)
    {
      // The source must be a byte strip surface. A different type gives null from the cast and
      // fails when a row is indexed.
      byte[][] sourceRows = (source as PdfStripRenderingSurface<byte>).Bitmap;
      int maskStart = sourceX;
      int maskRowStep = 0;
      byte[][] maskRows = null;
      // Without a mask, one row of 255 bytes, source.Width long, is built. With step 0 and start
      // 0, every row of the blit reuses it.
      if (maskSurface == null)
      {
        maskOffset = 0;
        maskStart = 0;
        maskRows = new byte[1][];
        maskRows[0] = new byte[source.Width];
        int i = 0;
        while (i < maskRows[0].Length)
        {
          maskRows[0][i] = 255;
          i = i + 1;
        }
      }
      else
      {
        // With a mask, step 1 picks mask row r for blit row r, starting at column sourceX.
        maskRowStep = 1;
        maskRows = (maskSurface as PdfGray8StripRenderingSurface).Bitmap;
      }
      int row = 0;
      while (row < height)
      {
        // Target and source rows are both made relative to their own surface's Y1. The target
        // column is relative to X1.
        this.@lock.CleanFunction(this.surface.Bitmap[row + targetY - this.surface.Bounds.Y1], (targetX - this.surface.Bounds.X1) * 4, width, sourceRows[row + sourceY - source.Bounds.Y1], sourceX * 4, maskRows[row * maskRowStep], maskStart);
        row = row + 1;
      }
      return;
    }
  }

  /// <summary>
  /// Does the same work as EmulatorContext, but on one flat byte array. A pixel's byte offset is
  /// ((y - Y1) × Width + (x - X1)) × 4.
  /// </summary>
  internal class DiskResolver : WindowList
  {
    private PdfByteRenderingSurface surface;
    private byte[] rowBuffer;
    private const int MaxPixels = 32768;

    internal DiskResolver(PdfByteRenderingSurface surface)
    {
      this.surface = surface;
      // The buffer holds MaxPixels pixels at four bytes each: 32768 × 4 = 131072.
      this.rowBuffer = new byte[131072];
      return;
    }

    internal override void FindFunction(ServerDesigner line)
    {
      int row = line.PrintToolbar;
      int spanCount = line.DisposeAddin();
      int index = 1;
      while (index <= spanCount)
      {
        QueueFactory span = line.containerAvailable[index];
        // For example, with Width 200, Y1 10 and X1 0, a span on row 12 at x 7 starts at byte (2 ×
        // 200 + 7) × 4 = 1628.
        this.@lock.CleanFunction(this.surface.Bitmap, ((row - this.surface.Bounds.Y1) * this.surface.Width + (span.activeMessage - this.surface.Bounds.X1)) * 4, span.nextReason, line.nodeDisposed, line.childFont, span.activeLock);
        index = index + 1;
      }
      return;
    }

    /// <summary>
    /// Packs the colours into the row buffer the same way as EmulatorContext, then writes the run
    /// at the flat offset for (x, y).
    /// </summary>
    internal override void ExtractOutline(int x, int y, int count, int[] colors, int colorOffset, byte[] mask, int maskOffset)
    {
      int index = 0;
      while (index < count)
      {
        this.rowBuffer[4 * index + 3] = (byte)((colors[colorOffset + index] >> 24) & 255);
        this.rowBuffer[4 * index] = (byte)((colors[colorOffset + index] >> 16) & 255);
        this.rowBuffer[4 * index + 1] = (byte)((colors[colorOffset + index] >> 8) & 255);
        this.rowBuffer[4 * index + 2] = (byte)((colors[colorOffset + index]) & 255);
        index = index + 1;
      }
      this.@lock.CleanFunction(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1)) * 4, count, this.rowBuffer, 0, mask, maskOffset);
      return;
    }

    internal override void ConnectToolbox(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface maskSurface, int maskOffset)
    {
      byte[] sourcePixels = (source as PdfByteRenderingSurface).Bitmap;
      int maskStart = sourceX;
      // The mask is read as a flat array with source.Width bytes per row. Blit row r therefore
      // reads the mask at r × source.Width + sourceX.
      int maskRowStep = source.Width;
      byte[] maskPixels = null;
      if (maskSurface == null)
      {
        // Without a mask, one row of 255 bytes is built. Step 0 and start 0 make every blit row
        // read it from index 0.
        maskOffset = 0;
        maskStart = 0;
        maskRowStep = 0;
        maskPixels = new byte[source.Width];
        int i = 0;
        while (i < maskPixels.Length)
        {
          maskPixels[i] = 255;
          i = i + 1;
        }
      }
      else
      {
        maskPixels = (maskSurface as PdfGray8RenderingSurface).Bitmap;
      }
      int row = 0;
      while (row < height)
      {
        // For example, with source.Width 100, sourceY equal to the source's Y1 and sourceX 5, blit
        // row 2 reads source bytes from (2 × 100 + 5) × 4 = 820 and the mask from index 205.
        this.@lock.CleanFunction(this.surface.Bitmap, ((row + targetY - this.surface.Bounds.Y1) * this.surface.Width + (targetX - this.surface.Bounds.X1)) * 4, width, sourcePixels, ((row + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 4, maskPixels, row * maskRowStep + maskStart);
        row = row + 1;
      }
      return;
    }
  }
}
