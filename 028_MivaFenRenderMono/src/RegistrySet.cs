/*
 * Records drawing operations as a singly linked chain of PdfRenderNode objects instead of drawing
 * them. Each override builds one node for its command, copies the parts of the graphics state that
 * command needs, and appends it at the tail, so the chain keeps operations in call order. A walk
 * starts at userDataPosition and follows Next. Some overrides also change the passed state: the
 * two clip overrides raise ClipDepth, and the transparency group start resets alpha, blend mode
 * and soft mask.
 */
namespace MivaFen.Render.Mono {
  using System;
  using System.ComponentModel;
  using MivaFen.Graphics;
  using MivaFen.Rendering;
  using MivaFen.Rendering.Core;

internal class RegistrySet : WindowResolver {
  internal RegistrySet() {
      // The head is a placeholder node with command None, so appending never needs a special case
      // for an empty chain, and a walk from userDataPosition meets it first.
      userDataPosition = new PdfRenderNode(PdfRenderCommand.None);
      // The tail starts at the head. Every append sets the tail's Next before moving the tail;
      // swapping those two steps would make the new node point at itself and leave the old tail
      // unlinked to it.
      propStoreInitialized = userDataPosition;
}

  /// <summary>
  /// The save node records the stroke side of the state (color space, color, alpha, pattern) along
  /// with blend mode and soft mask; fill values are not recorded here.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void SearchLine(PdfRenderingGraphicsState state) {
    var PdfSave = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
    PdfSave.DisplayItem = state.ListQueue;
    // Each node gets its own PdfMatrix built from state.CTM rather than holding the state's matrix
    // object itself.
    PdfSave.CTM = new PdfMatrix(state.CTM);
    PdfSave.ColorSpace = state.StrokeColorSpace;
    PdfSave.Color = state.StrokeColor;
    PdfSave.Alpha = state.StrokeAlpha;
    PdfSave.Pattern = state.StrokePattern;
    PdfSave.BlendMode = state.BlendMode;
    PdfSave.SoftMask = state.ListMethod;
    propStoreInitialized.Next = PdfSave;
    propStoreInitialized = PdfSave;
}

  /// <summary>
  /// The restore node carries the same stroke-side fields as the save node, taken from the state at
  /// the time of this call.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void DisconnectProcess(PdfRenderingGraphicsState state) {
    var PdfRestore = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
    PdfRestore.DisplayItem = state.ListQueue;
    PdfRestore.CTM = new PdfMatrix(state.CTM);
    PdfRestore.ColorSpace = state.StrokeColorSpace;
    PdfRestore.Color = state.StrokeColor;
    PdfRestore.Alpha = state.StrokeAlpha;
    PdfRestore.Pattern = state.StrokePattern;
    PdfRestore.BlendMode = state.BlendMode;
    PdfRestore.SoftMask = state.ListMethod;
    propStoreInitialized.Next = PdfRestore;
    propStoreInitialized = PdfRestore;
}

  /// <summary>
  /// The blend mode node carries only the CTM and the blend mode, leaving color, alpha and soft
  /// mask unset.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void CopyPage(PdfRenderingGraphicsState state) {
    var PdfBlendMode = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
    PdfBlendMode.CTM = new PdfMatrix(state.CTM);
    PdfBlendMode.BlendMode = state.BlendMode;
    propStoreInitialized.Next = PdfBlendMode;
    propStoreInitialized = PdfBlendMode;
}

  /// <summary>
  /// The stroke node stores a device-space bounding box in LLX..URY. The path's bounds come back
  /// through the ref fields and are widened by half the line width on each side, then the
  /// lower-left and upper-right corners pass through the CTM.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void PublishTemplate(GraphicPath path, PdfRenderingGraphicsState state, bool setFlag) {
    var PdfRenderNode = new PdfRenderNode(PdfRenderCommand.StrokePath);
    path.DisconnectProcess(ref PdfRenderNode.LLX, ref PdfRenderNode.LLY, ref PdfRenderNode.URX, ref PdfRenderNode.URY);
    // Example: bounds 0,0 to 10,10 with LineWidth 2 widen to -1,-1 to 11,11 before they are
    // transformed.
    double dlineWidthSide = state.LineWidth / 2.0;
    PdfRenderNode.LLX -= dlineWidthSide;
    PdfRenderNode.LLY -= dlineWidthSide;
    PdfRenderNode.URX += dlineWidthSide;
    PdfRenderNode.URY += dlineWidthSide;
    double x1, y1, x2, y2;
    state.CTM.TransformPoint(PdfRenderNode.LLX, PdfRenderNode.LLY, out x1, out y1);
    state.CTM.TransformPoint(PdfRenderNode.URX, PdfRenderNode.URY, out x2, out y2);
    // Min and max reorder the transformed corners, because a CTM that flips an axis swaps them.
    // With a y scale of -1, y values -1 and 11 become 1 and -11, so LLY is -11 and URY is 1.
    PdfRenderNode.LLX = Math.Min(x1, x2);
    PdfRenderNode.LLY = Math.Min(y1, y2);
    PdfRenderNode.URX = Math.Max(x1, x2);
    PdfRenderNode.URY = Math.Max(y1, y2);
    PdfRenderNode.DisplayItem = path;
    PdfRenderNode.CTM = new PdfMatrix(state.CTM);
    // 0x01 is the only flag value a stroke node sets, and only when setFlag is true.
    if (setFlag) {
      PdfRenderNode.Flags = 0x01;
  }
    PdfRenderNode.ColorSpace = state.StrokeColorSpace;
    PdfRenderNode.Color = state.StrokeColor;
    PdfRenderNode.Alpha = state.StrokeAlpha;
    PdfRenderNode.Pattern = state.StrokePattern;
    // Each stroke gets a new StrokeContext with Sn, Bn, Offset and Phase at zero and IsDot and
    // Toggle false, so these fields start the same for every recorded stroke. Join, cap, width,
    // miter limit and dash values come from the state.
    PdfRenderNode.StrokeCtx = new StrokeContext();
    PdfRenderNode.StrokeCtx.LineJoin = state.LineJoin;
    PdfRenderNode.StrokeCtx.LineCap = state.LineCap;
    PdfRenderNode.StrokeCtx.LineWidth = state.LineWidth;
    PdfRenderNode.StrokeCtx.MiterLimit = state.MiterLimit;
    PdfRenderNode.StrokeCtx.Sn = 0;
    PdfRenderNode.StrokeCtx.Bn = 0;
    PdfRenderNode.StrokeCtx.IsDot = false;
    PdfRenderNode.StrokeCtx.DashPattern = state.DashPattern;
    PdfRenderNode.StrokeCtx.DashPhase = state.DashPhase;
    PdfRenderNode.StrokeCtx.Toggle = false;
    PdfRenderNode.StrokeCtx.Offset = 0;
    PdfRenderNode.StrokeCtx.Phase = 0.0;
    PdfRenderNode.BlendMode = state.BlendMode;
    PdfRenderNode.SoftMask = state.ListMethod;
    propStoreInitialized.Next = PdfRenderNode;
    propStoreInitialized = PdfRenderNode;
}

  /// <summary>
  /// The fill node uses the fill side of the state and, unlike the stroke node, does not pad its
  /// bounds. Flags starts at 0, then adds 1 for setFlag and 2 for even-odd, so both together give 3
  /// and any other fill mode without setFlag gives 0.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void QuoteSymbol(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool setFlag) {
    var PdfRenderNode = new PdfRenderNode(PdfRenderCommand.FillPath);
    path.DisconnectProcess(ref PdfRenderNode.LLX, ref PdfRenderNode.LLY, ref PdfRenderNode.URX, ref PdfRenderNode.URY);
    double x1, y1, x2, y2;
    state.CTM.TransformPoint(PdfRenderNode.LLX, PdfRenderNode.LLY, out x1, out y1);
    state.CTM.TransformPoint(PdfRenderNode.URX, PdfRenderNode.URY, out x2, out y2);
    PdfRenderNode.LLX = Math.Min(x1, x2);
    PdfRenderNode.LLY = Math.Min(y1, y2);
    PdfRenderNode.URX = Math.Max(x1, x2);
    PdfRenderNode.URY = Math.Max(y1, y2);
    PdfRenderNode.DisplayItem = path;
    PdfRenderNode.CTM = new PdfMatrix(state.CTM);
    PdfRenderNode.ColorSpace = state.FillColorSpace;
    PdfRenderNode.Color = state.FillColor;
    PdfRenderNode.Alpha = state.FillAlpha;
    PdfRenderNode.Pattern = state.FillPattern;
    PdfRenderNode.BlendMode = state.BlendMode;
    PdfRenderNode.SoftMask = state.ListMethod;
    PdfRenderNode.Flags = 0;
    if (setFlag) {
      PdfRenderNode.Flags++;
  }
    if (fillMode == PdfFillMode.EvenOdd) {
      PdfRenderNode.Flags += 2;
  }
    propStoreInitialized.Next = PdfRenderNode;
    propStoreInitialized = PdfRenderNode;
}

  /// <summary>
  /// The clip node raises state.ClipDepth before recording and stores no bounding box or pattern.
  /// Flags adds 2 for even-odd and, with setFlag, 1 plus the low byte of IncreaseComponent placed
  /// in bits 24 to 31.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void DeleteDrive(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool setFlag) {
    state.ClipDepth = state.ClipDepth + 1;
    var PdfRenderNode = new PdfRenderNode(PdfRenderCommand.ClipPath);
    PdfRenderNode.DisplayItem = path;
    PdfRenderNode.CTM = new PdfMatrix(state.CTM);
    PdfRenderNode.ColorSpace = state.FillColorSpace;
    PdfRenderNode.Color = state.FillColor;
    PdfRenderNode.Alpha = state.FillAlpha;
    PdfRenderNode.BlendMode = state.BlendMode;
    PdfRenderNode.SoftMask = state.ListMethod;
    PdfRenderNode.Flags = 0;
    if (fillMode == PdfFillMode.EvenOdd) {
      PdfRenderNode.Flags += 2;
  }
    if (setFlag) {
      PdfRenderNode.Flags++;
      // Example: IncreaseComponent 0x1234 keeps 0x34, which shifts to 0x34000000, so with even-odd
      // and setFlag Flags ends as 0x34000003.
      uint swCCSID = (uint) (state.IncreaseComponent & 0x000000FF);
      PdfRenderNode.Flags += (swCCSID << 24);
  }
    propStoreInitialized.Next = PdfRenderNode;
    propStoreInitialized = PdfRenderNode;
  }

  /// <summary>
  /// The stroke-based clip also raises ClipDepth and records a full StrokeContext like the stroke
  /// node, but it sets no Flags, pattern or bounds.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void CopyStore(GraphicPath path, PdfRenderingGraphicsState state) {
    state.ClipDepth = state.ClipDepth + 1;
    var PdfRenderNode = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
    PdfRenderNode.DisplayItem = path;
    PdfRenderNode.CTM = new PdfMatrix(state.CTM);
    PdfRenderNode.ColorSpace = state.StrokeColorSpace;
    PdfRenderNode.Color = state.StrokeColor;
    PdfRenderNode.Alpha = state.StrokeAlpha;
    PdfRenderNode.StrokeCtx = new StrokeContext();
    PdfRenderNode.StrokeCtx.LineJoin = state.LineJoin;
    PdfRenderNode.StrokeCtx.LineCap = state.LineCap;
    PdfRenderNode.StrokeCtx.LineWidth = state.LineWidth;
    PdfRenderNode.StrokeCtx.MiterLimit = state.MiterLimit;
    PdfRenderNode.StrokeCtx.Sn = 0;
    PdfRenderNode.StrokeCtx.Bn = 0;
    PdfRenderNode.StrokeCtx.IsDot = false;
    PdfRenderNode.StrokeCtx.DashPattern = state.DashPattern;
    PdfRenderNode.StrokeCtx.DashPhase = state.DashPhase;
    PdfRenderNode.StrokeCtx.Toggle = false;
    PdfRenderNode.StrokeCtx.Offset = 0;
    PdfRenderNode.StrokeCtx.Phase = 0.0;
    PdfRenderNode.BlendMode = state.BlendMode;
    PdfRenderNode.SoftMask = state.ListMethod;
    propStoreInitialized.Next = PdfRenderNode;
    propStoreInitialized = PdfRenderNode;
}

  /// <summary>
  /// The shading node takes alpha from the stroke or fill side as useStroke selects. setFlag adds 4
  /// to whatever Flags the new node starts with.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void JoinMenuItem(GraphicShading shading, PdfRenderingGraphicsState state, bool setFlag, bool useStroke) {
    var PdfRenderNode = new PdfRenderNode(PdfRenderCommand.FillShading);
    PdfRenderNode.DisplayItem = shading;
    PdfRenderNode.CTM = new PdfMatrix(state.CTM);
    PdfRenderNode.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;
    PdfRenderNode.BlendMode = state.BlendMode;
    PdfRenderNode.SoftMask = state.ListMethod;
    if (setFlag) {
      PdfRenderNode.Flags += 4;
  }
    propStoreInitialized.Next = PdfRenderNode;
    propStoreInitialized = PdfRenderNode;
}

  /// <summary>
  /// The image node ORs 0x10 into Flags and keeps fill alpha, blend mode and soft mask, but no
  /// color space, color or pattern.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void DeployStub(GraphicImage image, PdfRenderingGraphicsState state) {
    var PdfRenderNode = new PdfRenderNode(PdfRenderCommand.FillImage);
    PdfRenderNode.DisplayItem = image;
    PdfRenderNode.CTM = new PdfMatrix(state.CTM);
    PdfRenderNode.Alpha = state.FillAlpha;
    PdfRenderNode.BlendMode = state.BlendMode;
    PdfRenderNode.SoftMask = state.ListMethod;
    PdfRenderNode.Flags |= 0x10;
    propStoreInitialized.Next = PdfRenderNode;
    propStoreInitialized = PdfRenderNode;
}

  /// <summary>
  /// Unlike the image node, the image mask node records fill color space, color and pattern, and it
  /// sets no flag.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void ResolveTextFile(GraphicImage image, PdfRenderingGraphicsState state) {
    var PdfRenderNode = new PdfRenderNode(PdfRenderCommand.FillImageMask);
    PdfRenderNode.DisplayItem = image;
    PdfRenderNode.CTM = new PdfMatrix(state.CTM);
    PdfRenderNode.ColorSpace = state.FillColorSpace;
    PdfRenderNode.Color = state.FillColor;
    PdfRenderNode.Alpha = state.FillAlpha;
    PdfRenderNode.Pattern = state.FillPattern;
    PdfRenderNode.BlendMode = state.BlendMode;
    PdfRenderNode.SoftMask = state.ListMethod;
    propStoreInitialized.Next = PdfRenderNode;
    propStoreInitialized = PdfRenderNode;
}

  /// <summary>
  /// The pattern tile start node keeps the pattern, the CTM and the soft mask, with no color or
  /// alpha.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void DeployMethod(GraphicPattern pattern, PdfRenderingGraphicsState state) {
    var PdfRenderNode = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
    PdfRenderNode.DisplayItem = pattern;
    PdfRenderNode.CTM = new PdfMatrix(state.CTM);
    PdfRenderNode.SoftMask = state.ListMethod;
    propStoreInitialized.Next = PdfRenderNode;
    propStoreInitialized = PdfRenderNode;
}

  /// <summary>
  /// The end node takes no state, so it gets a default-constructed PdfMatrix instead of a copy of
  /// the CTM.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void BuildActivity(GraphicPattern pattern) {
    var PdfRenderNode = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
    PdfRenderNode.DisplayItem = pattern;
    PdfRenderNode.CTM = new PdfMatrix();
    propStoreInitialized.Next = PdfRenderNode;
    propStoreInitialized = PdfRenderNode;
}

  /// <summary>
  /// DisplayItem packs the path and either the stroke or fill pattern into a two-element array in
  /// that order. useStroke also sets Flags to 0x08 and picks the alpha, and only LineWidth and
  /// MiterLimit go into this StrokeContext.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void TestControl(GraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool useStroke) {
    var PdfRenderNode = new PdfRenderNode(PdfRenderCommand.RenderPattern);
    PdfRenderNode.DisplayItem = new object[] {
      path, useStroke ? state.StrokePattern : state.FillPattern
    };
    PdfRenderNode.CTM = new PdfMatrix(state.CTM);
    PdfRenderNode.Flags = useStroke ? 0x08u : 0u;
    PdfRenderNode.StrokeCtx = new StrokeContext();
    PdfRenderNode.StrokeCtx.LineWidth = state.LineWidth;
    PdfRenderNode.StrokeCtx.MiterLimit = state.MiterLimit;
    PdfRenderNode.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;
    PdfRenderNode.SoftMask = state.ListMethod;
    propStoreInitialized.Next = PdfRenderNode;
    propStoreInitialized = PdfRenderNode;
}

  /// <summary>
  /// Nothing is appended when state.ListMethod is null; otherwise DisplayItem holds ListMethod
  /// followed by values.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void CopyControl(double[] values, PdfRenderingGraphicsState state) {
      if (state.ListMethod != null) {
    var PdfRenderNode = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
        PdfRenderNode.DisplayItem = new object[] {
          state.ListMethod, values
        };
        PdfRenderNode.SoftMask = state.ListMethod;
        PdfRenderNode.CTM = new PdfMatrix(state.CTM);
        propStoreInitialized.Next = PdfRenderNode;
        propStoreInitialized = PdfRenderNode;
      }
}

  /// <summary>
  /// The same null rule applies as at the begin node, so a matching begin and end appear only if
  /// ListMethod is non-null at both calls.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void ClearPackage(PdfRenderingGraphicsState state) {
      if (state.ListMethod != null) {
    var PdfRenderNode = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
        PdfRenderNode.DisplayItem = state.ListMethod;
        PdfRenderNode.SoftMask = state.ListMethod;
        PdfRenderNode.CTM = new PdfMatrix(state.CTM);
        propStoreInitialized.Next = PdfRenderNode;
        propStoreInitialized = PdfRenderNode;
      }
}

  /// <summary>
  /// Unlike begin and end, this node is appended even when ListMethod is null, in which case it
  /// records a null DisplayItem and SoftMask.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void RegisterDomain(PdfRenderingGraphicsState state) {
    var PdfRenderNode = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
    PdfRenderNode.DisplayItem = state.ListMethod;
    PdfRenderNode.SoftMask = state.ListMethod;
    PdfRenderNode.CTM = new PdfMatrix(state.CTM);
    propStoreInitialized.Next = PdfRenderNode;
    propStoreInitialized = PdfRenderNode;
}

  /// <summary>
  /// DisplayItem order is group, secondValues, firstValues, which reverses the parameter order of
  /// the two arrays.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void SaveAspect(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group) {
    var PdfRenderNode = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
    PdfRenderNode.DisplayItem = new object[] {
      group, secondValues, firstValues
    };
    PdfRenderNode.CTM = new PdfMatrix(state.CTM);
    PdfRenderNode.Alpha = state.FillAlpha;
    PdfRenderNode.BlendMode = state.BlendMode;
    PdfRenderNode.SoftMask = state.ListMethod;
    propStoreInitialized.Next = PdfRenderNode;
    propStoreInitialized = PdfRenderNode;
    // The reset runs after the node has taken the outer fill alpha, blend mode and soft mask.
    // Nodes recorded afterward therefore see alpha 1, Normal blending and no soft mask.
    state.FillAlpha = 1.0;
    state.StrokeAlpha = 1.0;
    state.BlendMode = PdfBlendMode.Normal;
    state.ListMethod = null;
}

  /// <summary>
  /// The end group node reads alpha, blend mode and soft mask from the state as it stands at this
  /// call, and it uses a default-constructed PdfMatrix.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void ProcessToolbar(PdfRenderingGraphicsState state, PdfTransparencyGroup group) {
    var PdfRenderNode = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
    PdfRenderNode.DisplayItem = group;
    PdfRenderNode.CTM = new PdfMatrix();
    PdfRenderNode.Alpha = state.FillAlpha;
    PdfRenderNode.BlendMode = state.BlendMode;
    PdfRenderNode.SoftMask = state.ListMethod;
    propStoreInitialized.Next = PdfRenderNode;
    propStoreInitialized = PdfRenderNode;
  }
}
}
