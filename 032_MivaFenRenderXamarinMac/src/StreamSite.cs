/*
 * Records drawing operations as a singly linked list of PdfRenderNode objects rather than drawing
 * them: firstUserData is the head and idInstance the tail. Each override builds one node tagged
 * with a PdfRenderCommand, takes the relevant colors, alpha, blend mode, soft mask and a new
 * PdfMatrix built from the CTM out of the graphics state, then appends it and moves the tail, so
 * nodes keep the order of the calls. DeleteRegistry appends a ParseComplete node. The recorder
 * changes the passed state only in ShowFile and BuildProject, which raise ClipDepth, and in
 * ProcessOutline, which resets alpha, blend mode and soft mask.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
  internal class StreamSite : ResourceTree
  {
    /// <summary>
    /// A null firstNode is replaced by a None node, so head and tail are never null and every
    /// append can write idInstance.Next without a check; a given node becomes both head and tail,
    /// and recording continues after it.
    /// </summary>
    internal StreamSite(PdfRenderNode firstNode)
    {
      this.firstUserData = firstNode != null ? firstNode : new PdfRenderNode(PdfRenderCommand.None);
      this.idInstance = this.firstUserData;
    }

    /// <summary>
    /// Records SaveGraphicsState with the stroke-side color settings plus blend mode and soft mask;
    /// fill color is not stored on this node.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void ClearImage(PdfRenderingGraphicsState state)
    {
      PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
      node.DisplayItem = state.SplitMemory;
      node.CTM = new PdfMatrix(state.CTM);
      node.ColorSpace = state.StrokeColorSpace;
      node.Color = state.StrokeColor;
      node.Alpha = state.StrokeAlpha;
      node.Pattern = state.StrokePattern;
      node.BlendMode = state.BlendMode;
      node.SoftMask = state.DetachDomain;
      this.idInstance.Next = node;
      this.idInstance = node;
    }

    /// <summary>
    /// Mirrors the SaveGraphicsState node field for field under RestoreGraphicsState.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void TestActivator(PdfRenderingGraphicsState state)
    {
      PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
      node.DisplayItem = state.SplitMemory;
      node.CTM = new PdfMatrix(state.CTM);
      node.ColorSpace = state.StrokeColorSpace;
      node.Color = state.StrokeColor;
      node.Alpha = state.StrokeAlpha;
      node.Pattern = state.StrokePattern;
      node.BlendMode = state.BlendMode;
      node.SoftMask = state.DetachDomain;
      this.idInstance.Next = node;
      this.idInstance = node;
    }

    /// <summary>
    /// Only CTM and blend mode are recorded; color, alpha and soft mask stay unset on this node.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void ResolveProcess(PdfRenderingGraphicsState state)
    {
      PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
      node.CTM = new PdfMatrix(state.CTM);
      node.BlendMode = state.BlendMode;
      this.idInstance.Next = node;
      this.idInstance = node;
    }

    /// <summary>
    /// Records a stroke with a device-space bounding box and a StrokeContext built from the line
    /// settings; flag sets Flags to 1.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void ReplaceTemplate(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flag)
    {
      PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.StrokePath);
      path.TestActivator(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);
      // The path's box is widened by half the line width on every side so the stroke's thickness
      // falls inside it before transformation.
      double num = state.LineWidth / 2;
      node.LLX -= num;
      node.LLY -= num;
      node.URX += num;
      node.URY += num;
      double v1X;
      double v1Y;
      // Both corners go through the CTM and Min/Max reorder them because a flip can swap them.
      // Example: box (0, 0, 10, 10) with width 2 widens to (-1, -1, 11, 11); a CTM that negates y
      // maps the corners to (-1, 1) and (11, -11), giving LLY -11 and URY 1.
      state.CTM.TransformPoint(node.LLX, node.LLY, out v1X, out v1Y);
      double v2X;
      double v2Y;
      state.CTM.TransformPoint(node.URX, node.URY, out v2X, out v2Y);
      node.LLX = Math.Min(v1X, v2X);
      node.LLY = Math.Min(v1Y, v2Y);
      node.URX = Math.Max(v1X, v2X);
      node.URY = Math.Max(v1Y, v2Y);
      node.DisplayItem = path.DisableStub();
      node.CTM = new PdfMatrix(state.CTM);
      if (flag)
      {
        node.Flags = 1;
      }
      node.ColorSpace = state.StrokeColorSpace;
      node.Color = state.StrokeColor;
      node.Alpha = state.StrokeAlpha;
      node.Pattern = state.StrokePattern;
      node.StrokeCtx = new StrokeContext();
      node.StrokeCtx.LineJoin = state.LineJoin;
      node.StrokeCtx.LineCap = state.LineCap;
      node.StrokeCtx.LineWidth = state.LineWidth;
      node.StrokeCtx.MiterLimit = state.MiterLimit;
      // Sn, Bn, IsDot, Toggle, Offset and Phase start at zero or false for every recorded stroke;
      // only join, cap, width, miter limit and dash values come from the state.
      node.StrokeCtx.Sn = 0;
      node.StrokeCtx.Bn = 0;
      node.StrokeCtx.IsDot = false;
      node.StrokeCtx.DashPattern = state.DashPattern;
      node.StrokeCtx.DashPhase = state.DashPhase;
      node.StrokeCtx.Toggle = false;
      node.StrokeCtx.Offset = 0;
      node.StrokeCtx.Phase = 0;
      node.BlendMode = state.BlendMode;
      node.SoftMask = state.DetachDomain;
      this.idInstance.Next = node;
      this.idInstance = node;
    }

    /// <summary>
    /// Records a fill with a device-space box from the unwidened path bounds, since fills get no
    /// line-width margin, and with fill-side color settings.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void FormatLine(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
    {
      PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillPath);
      path.TestActivator(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);
      double v1X;
      double v1Y;
      state.CTM.TransformPoint(node.LLX, node.LLY, out v1X, out v1Y);
      double v2X;
      double v2Y;
      state.CTM.TransformPoint(node.URX, node.URY, out v2X, out v2Y);
      node.LLX = Math.Min(v1X, v2X);
      node.LLY = Math.Min(v1Y, v2Y);
      node.URX = Math.Max(v1X, v2X);
      node.URY = Math.Max(v1Y, v2Y);
      node.DisplayItem = path.DisableStub();
      node.CTM = new PdfMatrix(state.CTM);
      node.ColorSpace = state.FillColorSpace;
      node.Color = state.FillColor;
      node.Alpha = state.FillAlpha;
      node.Pattern = state.FillPattern;
      node.BlendMode = state.BlendMode;
      node.SoftMask = state.DetachDomain;
      // Flags adds 1 when flag is set and 2 for PdfFillMode.Alternate, so both together give 3.
      node.Flags = 0;
      if (flag)
      {
        node.Flags += 1u;
      }
      if (fillMode == PdfFillMode.Alternate)
      {
        node.Flags += 2u;
      }
      this.idInstance.Next = node;
      this.idInstance = node;
    }

    /// <summary>
    /// Records a fill-style clip after raising state.ClipDepth, with fill color settings but no
    /// pattern or bounding box.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void ShowFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
    {
      ++state.ClipDepth;
      PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipPath);
      node.DisplayItem = path.DisableStub();
      node.CTM = new PdfMatrix(state.CTM);
      node.ColorSpace = state.FillColorSpace;
      node.Color = state.FillColor;
      node.Alpha = state.FillAlpha;
      node.BlendMode = state.BlendMode;
      node.SoftMask = state.DetachDomain;
      node.Flags = 0;
      if (fillMode == PdfFillMode.Alternate)
      {
        node.Flags += 2u;
      }
      if (flag)
      {
        node.Flags += 1u;
        // With flag set, the low byte of state.UnregisterVector goes into bits 24 to 31. Example:
        // Alternate, flag set and UnregisterVector 0x1A3 give 2 + 1 + (0xA3 << 24) = 0xA3000003.
        uint unregisterVector = (uint)(state.UnregisterVector & 0xff);
        node.Flags += (unregisterVector << 24);
      }
      this.idInstance.Next = node;
      this.idInstance = node;
    }

    /// <summary>
    /// Records a clip by stroke outline, raising ClipDepth like ShowFile, with stroke colors and a
    /// StrokeContext filled as for a stroked path but no bounding box or pattern.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void BuildProject(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
    {
      ++state.ClipDepth;
      PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
      node.DisplayItem = path.DisableStub();
      node.CTM = new PdfMatrix(state.CTM);
      node.ColorSpace = state.StrokeColorSpace;
      node.Color = state.StrokeColor;
      node.Alpha = state.StrokeAlpha;
      node.StrokeCtx = new StrokeContext();
      node.StrokeCtx.LineJoin = state.LineJoin;
      node.StrokeCtx.LineCap = state.LineCap;
      node.StrokeCtx.LineWidth = state.LineWidth;
      node.StrokeCtx.MiterLimit = state.MiterLimit;
      node.StrokeCtx.Sn = 0;
      node.StrokeCtx.Bn = 0;
      node.StrokeCtx.IsDot = false;
      node.StrokeCtx.DashPattern = state.DashPattern;
      node.StrokeCtx.DashPhase = state.DashPhase;
      node.StrokeCtx.Toggle = false;
      node.StrokeCtx.Offset = 0;
      node.StrokeCtx.Phase = 0;
      node.BlendMode = state.BlendMode;
      node.SoftMask = state.DetachDomain;
      this.idInstance.Next = node;
      this.idInstance = node;
    }

    /// <summary>
    /// Records a shading fill; useStroke picks stroke or fill alpha and flag adds 4 to Flags, while
    /// no color or bounding box is stored.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void SearchRegistry(GraphicShading shading, PdfRenderingGraphicsState state, bool flag, bool useStroke)
    {
      PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillShading);
      node.DisplayItem = shading;
      node.CTM = new PdfMatrix(state.CTM);
      node.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;
      node.BlendMode = state.BlendMode;
      node.SoftMask = state.DetachDomain;
      if (flag)
      {
        node.Flags += 4u;
      }
      this.idInstance.Next = node;
      this.idInstance = node;
    }

    /// <summary>
    /// Records an image draw with only fill alpha among the color settings, and ORs 16 into Flags.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void CheckDevice(GraphicImage image, PdfRenderingGraphicsState state)
    {
      PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImage);
      node.DisplayItem = image;
      node.CTM = new PdfMatrix(state.CTM);
      node.Alpha = state.FillAlpha;
      node.BlendMode = state.BlendMode;
      node.SoftMask = state.DetachDomain;
      node.Flags |= 16u;
      this.idInstance.Next = node;
      this.idInstance = node;
    }

    /// <summary>
    /// Records FillImageMask with the image and the full fill-side settings, color space, color,
    /// alpha and pattern, unlike FillImage, which stores only alpha.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void FreeStub(GraphicImage image, PdfRenderingGraphicsState state)
    {
      PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImageMask);
      node.DisplayItem = image;
      node.CTM = new PdfMatrix(state.CTM);
      node.ColorSpace = state.FillColorSpace;
      node.Color = state.FillColor;
      node.Alpha = state.FillAlpha;
      node.Pattern = state.FillPattern;
      node.BlendMode = state.BlendMode;
      node.SoftMask = state.DetachDomain;
      this.idInstance.Next = node;
      this.idInstance = node;
    }

    /// <summary>
    /// Records BeginPatternTile with the pattern, CTM and soft mask; SaveFile records the matching
    /// EndPatternTile.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void NavigateAssembly(GraphicPattern pattern, PdfRenderingGraphicsState state)
    {
      PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
      node.DisplayItem = pattern;
      node.CTM = new PdfMatrix(state.CTM);
      node.SoftMask = state.DetachDomain;
      this.idInstance.Next = node;
      this.idInstance = node;
    }

    /// <summary>
    /// The end node gets a default-constructed PdfMatrix instead of a CTM, because no state is
    /// passed in.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void SaveFile(GraphicPattern pattern)
    {
      PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
      node.DisplayItem = pattern;
      node.CTM = new PdfMatrix();
      this.idInstance.Next = node;
      this.idInstance = node;
    }

    /// <summary>
    /// DisplayItem holds the path data and then the stroke or fill pattern; Flags is 8 for stroke
    /// and 0 for fill, and only line width and miter limit go into the StrokeContext.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void DisableActivator(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool useStroke)
    {
      PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RenderPattern);
      node.DisplayItem = new object[] { path.DisableStub(), useStroke ? state.StrokePattern : state.FillPattern };
      node.CTM = new PdfMatrix(state.CTM);
      node.Flags = useStroke ? 8u : 0u;
      node.StrokeCtx = new StrokeContext();
      node.StrokeCtx.LineWidth = state.LineWidth;
      node.StrokeCtx.MiterLimit = state.MiterLimit;
      node.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;
      node.SoftMask = state.DetachDomain;
      this.idInstance.Next = node;
      this.idInstance = node;
    }

    /// <summary>
    /// BeginSoftMask is recorded only when the state has a soft mask; with none, nothing is
    /// appended. DisplayItem pairs the soft mask with values.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void AddFunction(double[] values, PdfRenderingGraphicsState state)
    {
      if (state.DetachDomain != null)
      {
        PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
        node.DisplayItem = new object[] { state.DetachDomain, values };
        node.SoftMask = state.DetachDomain;
        node.CTM = new PdfMatrix(state.CTM);
        this.idInstance.Next = node;
        this.idInstance = node;
      }
    }

    /// <summary>
    /// Uses the same null check as AddFunction, so begin and end nodes both appear only when both
    /// calls see a soft mask.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void SaveToolbox(PdfRenderingGraphicsState state)
    {
      if (state.DetachDomain != null)
      {
        PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
        node.DisplayItem = state.DetachDomain;
        node.SoftMask = state.DetachDomain;
        node.CTM = new PdfMatrix(state.CTM);
        this.idInstance.Next = node;
        this.idInstance = node;
      }
    }

    /// <summary>
    /// Unlike the begin and end calls, SetSoftMask is recorded even when DetachDomain is null.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void LoadTextFile(PdfRenderingGraphicsState state)
    {
      PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
      node.DisplayItem = state.DetachDomain;
      node.SoftMask = state.DetachDomain;
      node.CTM = new PdfMatrix(state.CTM);
      this.idInstance.Next = node;
      this.idInstance = node;
    }

    /// <summary>
    /// The group node keeps the alpha, blend mode and soft mask in force before the group, and
    /// DisplayItem holds group, otherValues and values in that order.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void ProcessOutline(double[] values, double[] otherValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
    {
      PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
      node.DisplayItem = new object[] { group, otherValues, values };
      node.CTM = new PdfMatrix(state.CTM);
      node.Alpha = state.FillAlpha;
      node.BlendMode = state.BlendMode;
      node.SoftMask = state.DetachDomain;
      this.idInstance.Next = node;
      this.idInstance = node;
      // After the node is appended, the state is reset to alpha 1, Normal blend and no soft mask,
      // so nodes recorded inside the group carry these values instead of the outer ones.
      state.FillAlpha = 1;
      state.StrokeAlpha = 1;
      state.BlendMode = PdfBlendMode.Normal;
      state.DetachDomain = null;
    }

    /// <summary>
    /// Records the group end with the state's current alpha, blend mode and soft mask and a
    /// default-constructed matrix; the values ProcessOutline reset are not restored here.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void CleanXmlFile(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
    {
      PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
      node.DisplayItem = group;
      node.CTM = new PdfMatrix();
      node.Alpha = state.FillAlpha;
      node.BlendMode = state.BlendMode;
      node.SoftMask = state.DetachDomain;
      this.idInstance.Next = node;
      this.idInstance = node;
    }

    /// <summary>
    /// Appends a ParseComplete node that carries no state, matrix or display item.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void DeleteRegistry()
    {
      PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ParseComplete);
      this.idInstance.Next = node;
      this.idInstance = node;
    }
  }
}
