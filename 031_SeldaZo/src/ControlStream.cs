/*
 * Converts each graphics-state, path, fill, clip, shading, image, pattern and transparency
 * operation into a PdfRenderNode and passes it, with the stored settings, to the tile renderer
 * through renderer.ShowIcon. Every operation except the final ParseComplete reuses the single
 * inherited fontHandle node: AttachBuilder only swaps its command, and each method then overwrites
 * the fields that command needs. Fields a method does not assign keep whatever the previous
 * operation left in them, so the set of assignments in each method is part of what the renderer
 * receives. Stroke and fill paths also get a device-space bounding box built from the path bounds
 * and the current transformation matrix.
 */
namespace SeldaZo {
#region Using directives

using System;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

#endregion

/// <summary>
/// The <see cref="ControlStream" /> class turns the rendering operations into render nodes and passes them
/// to a tile renderer.
/// </summary>
internal class ControlStream : Memory {
    #region Private Fields

    /// <summary>
    /// Handed unchanged to the renderer with every node; nothing in this class reads or changes it.
    /// </summary>
    private PdfRendererSettings settings;

    /// <summary>
    /// Receives every node built here, one call per operation, in the order the operations arrive.
    /// </summary>
    private PdfTileRenderer renderer;

    #endregion

    #region Non-Public Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ControlStream" /> class.
    /// </summary>
    /// <param name="tileRenderer">The renderer which executes the render nodes.</param>
    /// <param name="rendererSettings">The renderer settings.</param>
    internal ControlStream(PdfTileRenderer tileRenderer, PdfRendererSettings rendererSettings) {
      renderer = tileRenderer;
      settings = rendererSettings;
      // The stroke context is allocated once here and reused by every stroke and stroke-clip node,
      // which clear and refill it instead of allocating a new one.
      fontHandle.StrokeCtx = new StrokeContext();
    }

    #endregion

    #region Methods

    #region Internal

    #region Rendering

    /// <summary>
    /// Gets the command executor.
    /// </summary>
    internal PdfTileRenderer BuildDialog => renderer;

    /// <summary>
    /// Builds no new node: it sets the command on the shared fontHandle and returns that same
    /// instance, so each caller's assignment back to fontHandle is a self-assignment unless a
    /// subclass overrides this to return something else.
    /// </summary>
    internal virtual PdfRenderNode AttachBuilder(PdfRenderCommand command) {
      fontHandle.Command= command;
      return fontHandle;
    }
  #endregion

    #region Graphics State Operations

    /// <inheritdoc />
    /// <remarks>This member is for internal use only.</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void ReduceControl(PdfRenderingGraphicsState state) {
      // Copies the stroke-side colour, alpha and pattern along with CTM, blend mode and soft mask;
      // ClosePage below copies the same fields and differs only in the command it sets.
      fontHandle = AttachBuilder(PdfRenderCommand.SaveGraphicsState);
      fontHandle.Flags = 0;
      fontHandle.DisplayItem = state.CheckMenu;
      fontHandle.CTM.UpdateFrom(state.CTM);
      fontHandle.ColorSpace = state.StrokeColorSpace;
      fontHandle.Color = state.StrokeColor;
      fontHandle.Alpha = state.StrokeAlpha;
      fontHandle.Pattern = state.StrokePattern;
      fontHandle.BlendMode = state.BlendMode;
      fontHandle.SoftMask = state.ShowForm;
      renderer.ShowIcon(fontHandle, settings);
    }

    /// <inheritdoc />
    /// <remarks>This member is for internal use only.</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void ClosePage(PdfRenderingGraphicsState state) {
      fontHandle = AttachBuilder(PdfRenderCommand.RestoreGraphicsState);
      fontHandle.Flags = 0;
      fontHandle.DisplayItem = state.CheckMenu;
      fontHandle.CTM.UpdateFrom(state.CTM);
      fontHandle.ColorSpace = state.StrokeColorSpace;
      fontHandle.Color = state.StrokeColor;
      fontHandle.Alpha = state.StrokeAlpha;
      fontHandle.Pattern = state.StrokePattern;
      fontHandle.BlendMode = state.BlendMode;
      fontHandle.SoftMask = state.ShowForm;
      renderer.ShowIcon(fontHandle, settings);
    }

    #endregion

    #region Graphics State Operations

    /// <inheritdoc />
    /// <remarks>This member is for internal use only.</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void SelectOutline(PdfRenderingGraphicsState state) {
      // Sets only the flags, CTM and blend mode, so colour, alpha, pattern and soft mask on the
      // node still hold the values from the previous operation.
      fontHandle = AttachBuilder(PdfRenderCommand.SetBlendMode);
      fontHandle.Flags = 0;
      fontHandle.CTM.UpdateFrom(state.CTM);
      fontHandle.BlendMode = state.BlendMode;
      renderer.ShowIcon(fontHandle, settings);
    }

    #endregion

    #region Path Operations

    /// <inheritdoc />
    /// <remarks>This member is for internal use only.</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void RebuildActivity(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool markFlag) {
      fontHandle = AttachBuilder(PdfRenderCommand.StrokePath);
      fontHandle.Flags = 0;
      // The four box fields are passed by reference, and the code below treats whatever
      // RemoveStream leaves in them as the path's untransformed bounds.
      path.RemoveStream(ref fontHandle.LLX, ref fontHandle.LLY, ref fontHandle.URX, ref fontHandle.URY);
      // Pads the box by half the line width so the stroke outline fits inside it; for bounds
      // (0,0)-(10,10) and line width 2, the padded box is (-1,-1)-(11,11) before the matrix is
      // applied.
      var halfLineWidth = state.LineWidth / 2;
      fontHandle.LLX -= halfLineWidth;
      fontHandle.LLY -= halfLineWidth;
      fontHandle.URX += halfLineWidth;
      fontHandle.URY += halfLineWidth;
      // All four corners are transformed. Under a rotation, skew or flip they can change
      // order, so min/max below restores LLX <= URX and LLY <= URY.
      state.CTM.TransformPoint(fontHandle.LLX, fontHandle.LLY, out var x1, out var y1);
      state.CTM.TransformPoint(fontHandle.URX, fontHandle.URY, out var x2, out var y2);
      state.CTM.TransformPoint(fontHandle.LLX, fontHandle.URY, out var x3, out var y3);
      state.CTM.TransformPoint(fontHandle.URX, fontHandle.LLY, out var x4, out var y4);
      fontHandle.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
      fontHandle.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
      fontHandle.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
      fontHandle.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));
      fontHandle.DisplayItem = path;
      fontHandle.CTM.UpdateFrom(state.CTM);
      // Flags is 1 when markFlag is set and 0 otherwise, because it was zeroed at the start of
      // this method.
      if (markFlag) {
        fontHandle.Flags = 1;
      }

      fontHandle.ColorSpace = state.StrokeColorSpace;
      fontHandle.Color = state.StrokeColor;
      fontHandle.Alpha = state.StrokeAlpha;
      fontHandle.Pattern = state.StrokePattern;
      // Clearing both arrays and zeroing the counters, toggle, offset and phase stops dash and
      // segment progress from an earlier stroke carrying over into this one through the reused
      // context.
      Array.Clear(fontHandle.StrokeCtx.Beg, 0, fontHandle.StrokeCtx.Beg.Length);
      Array.Clear(fontHandle.StrokeCtx.Seg, 0, fontHandle.StrokeCtx.Seg.Length);
      fontHandle.StrokeCtx.LineJoin = state.LineJoin;
      fontHandle.StrokeCtx.LineCap = state.LineCap;
      fontHandle.StrokeCtx.LineWidth = state.LineWidth;
      fontHandle.StrokeCtx.MiterLimit = state.MiterLimit;
      fontHandle.StrokeCtx.Sn = 0;
      fontHandle.StrokeCtx.Bn = 0;
      fontHandle.StrokeCtx.IsDot = false;
      fontHandle.StrokeCtx.DashPattern = state.DashPattern;
      fontHandle.StrokeCtx.DashPhase = state.DashPhase;
      fontHandle.StrokeCtx.Toggle = false;
      fontHandle.StrokeCtx.Offset = 0;
      fontHandle.StrokeCtx.Phase = 0.0;
      fontHandle.BlendMode = state.BlendMode;
      fontHandle.SoftMask = state.ShowForm;
      renderer.ShowIcon(fontHandle, settings);
    }

    #endregion

    #region Fill Operations

    /// <inheritdoc />
    /// <remarks>This member is for internal use only.</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void SelectImage(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool markFlag) {
      fontHandle = AttachBuilder(PdfRenderCommand.FillPath);
      fontHandle.Flags = 0;
      // Unlike the stroke case, the fill box gets no line-width padding; it is only transformed by
      // the CTM and reordered with min and max.
      path.RemoveStream(ref fontHandle.LLX, ref fontHandle.LLY, ref fontHandle.URX, ref fontHandle.URY);
      state.CTM.TransformPoint(fontHandle.LLX, fontHandle.LLY, out var x1, out var y1);
      state.CTM.TransformPoint(fontHandle.URX, fontHandle.URY, out var x2, out var y2);
      state.CTM.TransformPoint(fontHandle.LLX, fontHandle.URY, out var x3, out var y3);
      state.CTM.TransformPoint(fontHandle.URX, fontHandle.LLY, out var x4, out var y4);
      fontHandle.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
      fontHandle.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
      fontHandle.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
      fontHandle.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));
      fontHandle.DisplayItem = path;
      fontHandle.CTM.UpdateFrom(state.CTM);
      fontHandle.ColorSpace = state.FillColorSpace;
      fontHandle.Color = state.FillColor;
      fontHandle.Alpha = state.FillAlpha;
      fontHandle.Pattern = state.FillPattern;
      fontHandle.BlendMode = state.BlendMode;
      fontHandle.SoftMask = state.ShowForm;
      // Flags is rebuilt from zero: bit value 1 for markFlag and 2 for the Alternate fill mode, so
      // a marked Alternate fill gives 3, and a marked fill in any other mode gives 1.
      fontHandle.Flags = 0;
      if (markFlag) {
        fontHandle.Flags++;
      }

      if (fillMode == PdfFillMode.Alternate) {
        fontHandle.Flags += 2;
      }

      renderer.ShowIcon(fontHandle, settings);
    }

    #endregion

    #region Clipping Operations

    /// <inheritdoc />
    /// <remarks>This member is for internal use only.</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void SelectVector(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool markFlag) {
      // Increments the caller's ClipDepth before the node is sent, so the state object itself
      // records one more clip level for each clip operation. No bounding box is computed for
      // clips, so the box fields are not assigned here.
      state.ClipDepth++;
      fontHandle = AttachBuilder(PdfRenderCommand.ClipPath);
      fontHandle.Flags = 0;
      fontHandle.DisplayItem = path;
      fontHandle.CTM.UpdateFrom(state.CTM);
      fontHandle.ColorSpace = state.FillColorSpace;
      fontHandle.Color = state.FillColor;
      fontHandle.Alpha = state.FillAlpha;
      fontHandle.BlendMode = state.BlendMode;
      fontHandle.SoftMask = state.ShowForm;
      fontHandle.Flags = 0;
      if (fillMode == PdfFillMode.Alternate) {
        fontHandle.Flags += 2;
      }

      // markFlag adds 1 and also copies the low byte of state.BuildDialog into bits 24 to 31; for
      // example, Alternate mode with markFlag and BuildDialog 0x1234 gives 2 + 1 + (0x34 << 24) =
      // 0x34000003.
      if (markFlag) {
        fontHandle.Flags++;
        var lowByte = (uint) (state.BuildDialog & 255);
        fontHandle.Flags += lowByte << 24;
      }

      renderer.ShowIcon(fontHandle, settings);
    }

    /// <inheritdoc />
    /// <remarks>This member is for internal use only.</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void ClearPane(ExtensibleGraphicPath path, PdfRenderingGraphicsState state) {
      // Clips with the stroked outline of the path: it uses the stroke colour and resets the
      // reused stroke context just as the stroke operation does, and takes neither a fill mode nor
      // a mark flag.
      state.ClipDepth++;
      fontHandle = AttachBuilder(PdfRenderCommand.ClipStrokePath);
      fontHandle.Flags = 0;
      fontHandle.DisplayItem = path;
      fontHandle.CTM.UpdateFrom(state.CTM);
      fontHandle.ColorSpace = state.StrokeColorSpace;
      fontHandle.Color = state.StrokeColor;
      fontHandle.Alpha = state.StrokeAlpha;
      Array.Clear(fontHandle.StrokeCtx.Beg, 0, fontHandle.StrokeCtx.Beg.Length);
      Array.Clear(fontHandle.StrokeCtx.Seg, 0, fontHandle.StrokeCtx.Seg.Length);
      fontHandle.StrokeCtx.LineJoin = state.LineJoin;
      fontHandle.StrokeCtx.LineCap = state.LineCap;
      fontHandle.StrokeCtx.LineWidth = state.LineWidth;
      fontHandle.StrokeCtx.MiterLimit = state.MiterLimit;
      fontHandle.StrokeCtx.Sn = 0;
      fontHandle.StrokeCtx.Bn = 0;
      fontHandle.StrokeCtx.IsDot = false;
      fontHandle.StrokeCtx.DashPattern = state.DashPattern;
      fontHandle.StrokeCtx.DashPhase = state.DashPhase;
      fontHandle.StrokeCtx.Toggle = false;
      fontHandle.StrokeCtx.Offset = 0;
      fontHandle.StrokeCtx.Phase = 0.0;
      fontHandle.BlendMode = state.BlendMode;
      fontHandle.SoftMask = state.ShowForm;
      renderer.ShowIcon(fontHandle, settings);
    }

    #endregion

    #region Shading Operations

    /// <inheritdoc />
    /// <remarks>This member is for internal use only.</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void EditSolution(GraphicShading shading, PdfRenderingGraphicsState state, bool markFlag, bool useStroke) {
      fontHandle = AttachBuilder(PdfRenderCommand.FillShading);
      fontHandle.Flags = 0;
      fontHandle.DisplayItem = shading;
      fontHandle.CTM.UpdateFrom(state.CTM);
      // The alpha comes from the stroke or the fill side depending on useStroke; no colour space,
      // colour or pattern is set for a shading node.
      fontHandle.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;
      fontHandle.BlendMode = state.BlendMode;
      fontHandle.SoftMask = state.ShowForm;
      if (markFlag) {
        // Shading uses bit value 4 for markFlag, unlike the value 1 used by the path operations.
        fontHandle.Flags += 4;
      }

      renderer.ShowIcon(fontHandle, settings);
    }

    #endregion

    #region Image Operations

    /// <inheritdoc />
    /// <remarks>This member is for internal use only.</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void CleanPath(GraphicImage image, PdfRenderingGraphicsState state) {
      fontHandle = AttachBuilder(PdfRenderCommand.FillImage);
      fontHandle.Flags = 0;
      fontHandle.DisplayItem = image;
      fontHandle.CTM.UpdateFrom(state.CTM);
      fontHandle.Alpha = state.FillAlpha;
      fontHandle.BlendMode = state.BlendMode;
      fontHandle.SoftMask = state.ShowForm;
      // Image nodes always carry bit value 16, because Flags was just cleared to 0.
      fontHandle.Flags |= 16;
      renderer.ShowIcon(fontHandle, settings);
    }

    /// <inheritdoc />
    /// <remarks>This member is for internal use only.</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void ListBitmap(GraphicImage image, PdfRenderingGraphicsState state) {
      // Unlike FillImage, a mask image also takes the fill colour space, colour and pattern.
      fontHandle = AttachBuilder(PdfRenderCommand.FillImageMask);
      fontHandle.Flags = 0;
      fontHandle.DisplayItem = image;
      fontHandle.CTM.UpdateFrom(state.CTM);
      fontHandle.ColorSpace = state.FillColorSpace;
      fontHandle.Color = state.FillColor;
      fontHandle.Alpha = state.FillAlpha;
      fontHandle.Pattern = state.FillPattern;
      fontHandle.BlendMode = state.BlendMode;
      fontHandle.SoftMask = state.ShowForm;
      renderer.ShowIcon(fontHandle, settings);
    }

    #endregion

    #region Pattern Operations

    /// <inheritdoc />
    /// <remarks>This member is for internal use only.</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void UnregisterStore(GraphicPattern pattern, PdfRenderingGraphicsState state) {
      fontHandle = AttachBuilder(PdfRenderCommand.BeginPatternTile);
      fontHandle.Flags = 0;
      fontHandle.DisplayItem = pattern;
      fontHandle.CTM.UpdateFrom(state.CTM);
      fontHandle.SoftMask = state.ShowForm;
      renderer.ShowIcon(fontHandle, settings);
    }

    /// <inheritdoc />
    /// <remarks>This member is for internal use only.</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void DetachDrive(GraphicPattern pattern) {
      fontHandle = AttachBuilder(PdfRenderCommand.EndPatternTile);
      fontHandle.Flags = 0;
      fontHandle.DisplayItem = pattern;
      // No graphics state is passed here, so instead of copying a CTM the node gets a newly
      // constructed PdfMatrix. Later calls to CTM.UpdateFrom write into that new matrix object.
      fontHandle.CTM = new PdfMatrix();
      renderer.ShowIcon(fontHandle, settings);
    }

    /// <inheritdoc />
    /// <remarks>This member is for internal use only.</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void ReduceDirectory(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool useStroke) {
      fontHandle = AttachBuilder(PdfRenderCommand.RenderPattern);
      // DisplayItem is a two-element array: the path first, then the fill pattern or, when
      // useStroke is true, the stroke pattern.
      fontHandle.DisplayItem = new object[] {
        path,
        !useStroke ? state.FillPattern : state.StrokePattern
      };
      fontHandle.CTM.UpdateFrom(state.CTM);
      // Flags is assigned outright rather than cleared first: 8 for a stroke pattern, 0 for a fill
      // pattern.
      fontHandle.Flags = (uint) (useStroke ? 8 : 0);
      fontHandle.Alpha = !useStroke ? state.FillAlpha : state.StrokeAlpha;
      fontHandle.SoftMask = state.ShowForm;
      renderer.ShowIcon(fontHandle, settings);
    }

    #endregion

    #region Transparency Operations

    /// <inheritdoc />
    /// <remarks>This member is for internal use only.</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void DisableGroup(double[] values, PdfRenderingGraphicsState state) {
      // With no soft mask in the state, no node is produced at all; SaveConfig below follows the
      // same rule.
      if (state.ShowForm == null)
      {
        return;
      }

      fontHandle = AttachBuilder(PdfRenderCommand.BeginSoftMask);
      fontHandle.Flags = 0;
      // DisplayItem pairs the soft-mask object with the supplied values array, in that order.
      fontHandle.DisplayItem = new object[] {state.ShowForm, values};
      fontHandle.SoftMask = state.ShowForm;
      fontHandle.CTM.UpdateFrom(state.CTM);
      renderer.ShowIcon(fontHandle, settings);
    }

    /// <inheritdoc />
    /// <remarks>This member is for internal use only.</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void SaveConfig(PdfRenderingGraphicsState state) {
      if (state.ShowForm == null)
      {
        return;
      }

      fontHandle = AttachBuilder(PdfRenderCommand.EndSoftMask);
      fontHandle.Flags = 0;
      fontHandle.DisplayItem = state.ShowForm;
      fontHandle.SoftMask = state.ShowForm;
      fontHandle.CTM.UpdateFrom(state.CTM);
      renderer.ShowIcon(fontHandle, settings);
    }

    /// <inheritdoc />
    /// <remarks>This member is for internal use only.</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void JoinDisk(PdfRenderingGraphicsState state) {
      // Unlike the begin and end soft-mask operations, this method has no null check, so it sends
      // a node even when ShowForm is null.
      fontHandle = AttachBuilder(PdfRenderCommand.SetSoftMask);
      fontHandle.Flags = 0;
      fontHandle.DisplayItem = state.ShowForm;
      fontHandle.SoftMask = state.ShowForm;
      fontHandle.CTM.UpdateFrom(state.CTM);
      renderer.ShowIcon(fontHandle, settings);
    }

    /// <inheritdoc />
    /// <remarks>This member is for internal use only.</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void SearchToolbox(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group) {
      fontHandle = AttachBuilder(PdfRenderCommand.BeginTransparencyGroup);
      fontHandle.Flags = 0;
      // The arrays are stored in reverse of their parameter order: the group first, then
      // secondValues, then firstValues.
      fontHandle.DisplayItem = new object[3] {group, secondValues, firstValues};
      fontHandle.CTM.UpdateFrom(state.CTM);
      fontHandle.Alpha = state.FillAlpha;
      fontHandle.BlendMode = state.BlendMode;
      fontHandle.SoftMask = state.ShowForm;
      // The node copies alpha, blend mode and soft mask before the caller's state is reset to
      // alpha 1, Normal blend and no soft mask. Operations recorded after this point therefore
      // carry neutral values, and the group node keeps the originals. Moving the copies below the
      // reset would lose them.
      state.FillAlpha = 1.0;
      state.StrokeAlpha = 1.0;
      state.BlendMode = PdfBlendMode.Normal;
      state.ShowForm = null;
      renderer.ShowIcon(fontHandle, settings);
    }

    /// <inheritdoc />
    /// <remarks>This member is for internal use only.</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void ToggleAssistant(PdfRenderingGraphicsState state, PdfTransparencyGroup group) {
      fontHandle = AttachBuilder(PdfRenderCommand.EndTransparencyGroup);
      fontHandle.Flags = 0;
      fontHandle.DisplayItem = group;
      // As with EndPatternTile, the node gets a newly constructed matrix instead of a copy of
      // state.CTM.
      fontHandle.CTM = new PdfMatrix();
      fontHandle.Alpha = state.FillAlpha;
      fontHandle.BlendMode = state.BlendMode;
      fontHandle.SoftMask = state.ShowForm;
      renderer.ShowIcon(fontHandle, settings);
    }

    #endregion

    #region Other

    /// <inheritdoc />
    /// <remarks>This member is for internal use only.</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void SelectServer()
    {
      // The only node not taken from AttachBuilder: a new PdfRenderNode replaces fontHandle, so
      // nodes sent before this one are no longer reachable through fontHandle.
      fontHandle = new PdfRenderNode(PdfRenderCommand.ParseComplete);
      renderer.ShowIcon(fontHandle, settings);
    }

    #endregion

    #endregion

    #endregion
  }
}
