/*
 * Records drawing operations as a singly linked list of PdfRenderNode objects instead of drawing
 * them. Each override builds one node tagged with a PdfRenderCommand and copies the relevant parts
 * of the passed graphics state into it. It then links the node after the current tail
 * (childManager) and makes it the new tail, so nodes stay in call order. The head (nextPath) stays
 * fixed, so a reader can walk the list from OpenOutline once recording ends; AllocateConfig
 * appends a ParseComplete node as the end marker. Some calls also change the shared state: the two
 * clip calls raise ClipDepth, and ChangeMenu clears alpha, blend mode and soft mask.
 */
using System;
using System.Linq;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
  internal class EmulatorStream : SolutionFactory
  {


    /// <summary>
    /// The base constructor runs first and makes its own None head. Both fields are then replaced,
    /// so head and tail are firstNode, or a new None node when firstNode is null. The first append
    /// therefore writes firstNode.Next.
    /// </summary>
    internal EmulatorStream(PdfRenderNode firstNode)
    {
      this.nextPath = firstNode ?? new PdfRenderNode(PdfRenderCommand.None);
      childManager = nextPath;
    }


    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal override void ToggleBuilder(PdfRenderingGraphicsState state)
    {
      // Save node: stores the stroke side of the state (color space, color, alpha, pattern)
      // together with CTM, blend mode and soft mask; fill values are not stored here.
      PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);

      node.DisplayItem = state.ShowToolbox;

      // A new matrix is built from state.CTM, so the node does not hold the state's own matrix
      // object.
      node.CTM = new PdfMatrix(state.CTM);

      node.ColorSpace = state.StrokeColorSpace;
      node.Color = state.StrokeColor;
      node.Alpha = state.StrokeAlpha;
      node.Pattern = state.StrokePattern;
      node.BlendMode = state.BlendMode;
      node.SoftMask = state.ConnectCommand;
      // Append-then-advance, used by every method in this class: link after the tail, then move
      // the tail, so the next node follows this one.
      childManager.Next = node;
      childManager = node;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal override void InsertNetwork(PdfRenderingGraphicsState state)
    {
      // Restore node carries the same fields as the save node, taken from the state as it is when
      // the restore is recorded.
      PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);

      node.DisplayItem = state.ShowToolbox;

      node.CTM = new PdfMatrix(state.CTM);

      node.ColorSpace = state.StrokeColorSpace;
      node.Color = state.StrokeColor;
      node.Alpha = state.StrokeAlpha;
      node.Pattern = state.StrokePattern;
      node.BlendMode = state.BlendMode;
      node.SoftMask = state.ConnectCommand;
      childManager.Next = node;
      childManager = node;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal override void SearchDeployment(PdfRenderingGraphicsState state)
    {
      // Only CTM and blend mode are set on this node.
      PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetBlendMode);

      node.CTM = new PdfMatrix(state.CTM);

      node.BlendMode = state.BlendMode;
      childManager.Next = node;
      childManager = node;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal override void ClonePackage(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool setFlag)
    {
      // Stroke node: its box is the path's bounds grown by half the line width, since a stroke
      // reaches that far on each side of the path, and then mapped through the CTM.
      PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.StrokePath);

      // The node's four box fields are passed by reference to path.InsertNetwork; the lines below
      // treat what it leaves in them as the path's untransformed bounds.
      path.InsertNetwork(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);

      // Example: bounds (10,20)-(30,40) with LineWidth 4 give a half width of 2 and the grown box
      // (8,18)-(32,42).
      double lineWidth = state.LineWidth / 2.0;

      node.LLX -= lineWidth;
      node.LLY -= lineWidth;

      node.URX += lineWidth;
      node.URY += lineWidth;

      double llx, lly;
      // Two opposite corners are transformed and then sorted with Min/Max, so a CTM that mirrors
      // an axis still leaves LL below UR. With a y-flip, 18 and 42 map to -18 and -42, and Min/Max
      // give LLY -42 and URY -18.
      state.CTM.TransformPoint(node.LLX, node.LLY, out llx, out lly);

      double urx, ury;
      state.CTM.TransformPoint(node.URX, node.URY, out urx, out ury);

      node.LLX = Math.Min(llx, urx);
      node.LLY = Math.Min(lly, ury);

      node.URX = Math.Max(llx, urx);
      node.URY = Math.Max(lly, ury);

      node.DisplayItem = path.AllocateVector();
      node.CTM = new PdfMatrix(state.CTM);


      // Bit 1 marks setFlag; here it is assigned, not added.
      if (setFlag)
        node.Flags = 1;

      node.ColorSpace = state.StrokeColorSpace;
      node.Color = state.StrokeColor;
      node.Alpha = state.StrokeAlpha;
      node.Pattern = state.StrokePattern;

      // The stroke context takes join, cap, width, miter limit and dash settings from the state;
      // Sn, Bn, IsDot, Toggle, Offset and Phase start at 0 or false.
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
      node.SoftMask = state.ConnectCommand;
      childManager.Next = node;
      childManager = node;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal override void DisconnectPartition(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool setFlag)
    {
      // Fill node: same box steps as the stroke node but without widening by line width, and with
      // fill instead of stroke color values.
      PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillPath);

      path.InsertNetwork(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);

      double llx, lly;
      state.CTM.TransformPoint(node.LLX, node.LLY, out llx, out lly);

      double urx, ury;
      state.CTM.TransformPoint(node.URX, node.URY, out urx, out ury);

      node.LLX = Math.Min(llx, urx);
      node.LLY = Math.Min(lly, ury);

      node.URX = Math.Max(llx, urx);
      node.URY = Math.Max(lly, ury);
      node.DisplayItem = path.AllocateVector();

      node.CTM = new PdfMatrix(state.CTM);

      node.ColorSpace = state.FillColorSpace;
      node.Color = state.FillColor;
      node.Alpha = state.FillAlpha;
      node.Pattern = state.FillPattern;
      node.BlendMode = state.BlendMode;
      node.SoftMask = state.ConnectCommand;

      // Flags start from 0: bit 1 for setFlag, bit 2 for even-odd fill. Nonzero winding leaves bit
      // 2 clear, so an even-odd fill with setFlag gives 3.
      node.Flags = 0;

      if (setFlag)
        node.Flags += 1;

      if (fillMode == PdfFillMode.EvenOdd)
        node.Flags += 2;

      childManager.Next = node;
      childManager = node;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal override void DisposeMenuItem(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool recordDepth)
    {
      // ClipDepth is raised on the caller's state before the node is built, so each clip call
      // counts one more active clip in that shared state.
      state.ClipDepth = state.ClipDepth + 1;

      PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipPath);

      node.DisplayItem = path.AllocateVector();

      node.CTM = new PdfMatrix(state.CTM);

      node.ColorSpace = state.FillColorSpace;
      node.Color = state.FillColor;
      node.Alpha = state.FillAlpha;
      node.BlendMode = state.BlendMode;
      node.SoftMask = state.ConnectCommand;

      // Flags: bit 2 for even-odd, bit 1 when recordDepth is set, and then the low 8 bits of
      // state.UnregisterVector in bits 24 to 31.
      node.Flags = 0;

      if (fillMode == PdfFillMode.EvenOdd)
        node.Flags += 2;

      if (recordDepth)
      {
        node.Flags += 1;

        // Example: UnregisterVector 300 masks to 44 (300 & 0xFF), so an even-odd clip with
        // recordDepth gets Flags 2 + 1 + (44 << 24) = 738197507. Values above 255 wrap this way.
        uint depth = (uint)state.UnregisterVector;
        depth &= 0xFF;

        node.Flags += depth << 24;
      }
      childManager.Next = node;
      childManager = node;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal override void ProcessBookmark(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
    {
      // Stroke clip: also raises ClipDepth. It stores the stroke color values and a stroke context
      // set up like the one in ClonePackage, but no Pattern and no flags.
      state.ClipDepth = state.ClipDepth + 1;

      PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);

      node.DisplayItem = path.AllocateVector();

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
      node.SoftMask = state.ConnectCommand;
      childManager.Next = node;
      childManager = node;
    }


    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal override void PublishIcon(GraphicShading shading, PdfRenderingGraphicsState state, bool setFlag, bool stroke)
    {
      PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillShading);

      node.DisplayItem = shading;

      node.CTM = new PdfMatrix(state.CTM);
      // The stroke argument picks which alpha applies to the shading; no color or box is stored.
      node.Alpha = stroke ? state.StrokeAlpha : state.FillAlpha;
      node.BlendMode = state.BlendMode;
      node.SoftMask = state.ConnectCommand;

      // Bit 4 marks setFlag; it is added to whatever Flags the new node starts with.
      if (setFlag)
        node.Flags += 4;

      childManager.Next = node;
      childManager = node;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal override void InsertResource(GraphicImage image, PdfRenderingGraphicsState state)
    {
      // Image node uses fill alpha only, with no color space or color.
      PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImage);

      node.DisplayItem = image;

      node.CTM = new PdfMatrix(state.CTM);
      node.Alpha = state.FillAlpha;
      node.BlendMode = state.BlendMode;
      node.SoftMask = state.ConnectCommand;

      // Bit 16 is ORed in, so it ends up set whatever Flags held before.
      node.Flags = node.Flags | 16;

      childManager.Next = node;
      childManager = node;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal override void SplitVector(GraphicImage image, PdfRenderingGraphicsState state)
    {
      // Image mask node: unlike FillImage, it carries the fill color space, color and pattern,
      // since a PDF image mask is painted with the fill color.
      PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImageMask);

      node.DisplayItem = image;

      node.CTM = new PdfMatrix(state.CTM);

      node.ColorSpace = state.FillColorSpace;
      node.Color = state.FillColor;
      node.Alpha = state.FillAlpha;
      node.Pattern = state.FillPattern;
      node.BlendMode = state.BlendMode;
      node.SoftMask = state.ConnectCommand;
      childManager.Next = node;
      childManager = node;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal override void OrderBuilder(GraphicPattern pattern, PdfRenderingGraphicsState state)
    {
      // BeginPatternTile and EndPatternTile both carry the pattern as DisplayItem, so a reader can
      // match the pair.
      PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);

      node.DisplayItem = pattern;
      node.CTM = new PdfMatrix(state.CTM);
      node.SoftMask = state.ConnectCommand;
      childManager.Next = node;
      childManager = node;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal override void OrderServer(GraphicPattern pattern)
    {
      PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndPatternTile);

      node.DisplayItem = pattern;
      // A default-constructed matrix is used here, not a state CTM, since no state is passed in.
      node.CTM = new PdfMatrix();
      childManager.Next = node;
      childManager = node;
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal override void ResolveConnection(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool stroke)
    {
      PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RenderPattern);
      // DisplayItem is a two-element array: the path vector first, then the stroke or fill pattern
      // chosen by stroke. Bit 8 marks the stroke case, and only line width and miter limit go into
      // the stroke context.
      node.DisplayItem = new object[] { path.AllocateVector(), stroke ? state.StrokePattern : state.FillPattern };
      node.CTM = new PdfMatrix(state.CTM);
      node.Flags = (uint)(stroke ? 8 : 0);
      node.StrokeCtx = new StrokeContext();
      node.StrokeCtx.LineWidth = state.LineWidth;
      node.StrokeCtx.MiterLimit = state.MiterLimit;
      node.Alpha = stroke ? state.StrokeAlpha : state.FillAlpha;
      node.SoftMask = state.ConnectCommand;

      childManager.Next = node;
      childManager = node;
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal override void UpdatePath(double[] bounds, PdfRenderingGraphicsState state)
    {
      // A BeginSoftMask node is added only when the state has a soft mask; with null, nothing is
      // recorded. ChangeDrive skips its EndSoftMask under the same test, so the two match when the
      // mask is unchanged between the calls.
      if (state.ConnectCommand != null)
      {
        PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
        // DisplayItem pairs the mask with the bounds array as [mask, bounds].
        node.DisplayItem = new object[] { state.ConnectCommand, bounds };
        node.SoftMask = state.ConnectCommand;
        node.CTM = new PdfMatrix(state.CTM);
        childManager.Next = node;
        childManager = node;
      }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal override void ChangeDrive(PdfRenderingGraphicsState state)
    {
      if (state.ConnectCommand != null)
      {
        PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
        node.DisplayItem = state.ConnectCommand;
        node.SoftMask = state.ConnectCommand;
        node.CTM = new PdfMatrix(state.CTM);
        childManager.Next = node;
        childManager = node;
      }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal override void ResolveMenu(PdfRenderingGraphicsState state)
    {
      // Unlike the two methods above, this always appends a node, even when ConnectCommand is
      // null.
      PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
      node.DisplayItem = state.ConnectCommand;
      node.SoftMask = state.ConnectCommand;
      node.CTM = new PdfMatrix(state.CTM);
      childManager.Next = node;
      childManager = node;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal override void ChangeMenu(double[] bounds, double[] values, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
    {
      PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
      // DisplayItem holds [group, values, bounds] in that order.
      node.DisplayItem = new object[] { group, values, bounds };

      node.CTM = new PdfMatrix(state.CTM);
      // The node keeps the outer fill alpha, blend mode and soft mask. These are read before the
      // reset below; swapping the order would record the neutral values instead.
      node.Alpha = state.FillAlpha;
      node.BlendMode = state.BlendMode;
      node.SoftMask = state.ConnectCommand;

      childManager.Next = node;
      childManager = node;

      // The state is reset so content recorded inside the group sees full alpha, Normal blending
      // and no soft mask. Nothing here restores the old values; GeneratePlugin reads whatever the
      // state holds when it is called.
      state.FillAlpha = 1;
      state.StrokeAlpha = 1;

      state.BlendMode = PdfBlendMode.Normal;
      state.ConnectCommand = null;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal override void GeneratePlugin(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
    {
      PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);

      node.DisplayItem = group;
      // Default-constructed matrix, not state.CTM; alpha, blend mode and mask come from the state
      // at the time of the end call.
      node.CTM = new PdfMatrix();
      node.Alpha = state.FillAlpha;
      node.BlendMode = state.BlendMode;
      node.SoftMask = state.ConnectCommand;

      childManager.Next = node;
      childManager = node;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal override void AllocateConfig()
    {
      //sentinel node 

      PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ParseComplete);

      childManager.Next = node;
      childManager = node;
    }

  }
}
