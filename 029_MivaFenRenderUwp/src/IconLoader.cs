/*
 * Records drawing operations as a singly linked list of PdfRenderNode commands, appending one node
 * per call in call order. versionList holds the head and parentColor the tail. Each painter copies
 * what it needs from the graphics state into its node, such as a new PdfMatrix built from the CTM,
 * colours, alpha, blend mode and soft mask. Later changes to the state's scalar fields therefore
 * do not reach nodes already recorded. Clip calls also raise state.ClipDepth. Opening a
 * transparency group resets alpha, blend mode and soft mask on the state itself.
 */
using System;
using System.Linq;
using System.ComponentModel;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.Graphics;

namespace MivaFen.Render.Uwp
{
  internal class IconLoader : ReferenceList
  {
    #region Construnctor
    /// <summary>
    /// When head is null, a None node becomes the head. Because head and tail start as the same
    /// node, the first recorded command is linked directly after it.
    /// </summary>
    internal IconLoader(PdfRenderNode head) 
    {
      versionList = head ?? new PdfRenderNode(PdfRenderCommand.None);
      parentColor = versionList;
    }

    #endregion
   
    #region Methods

    #region painters
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void JoinDomain(PdfRenderingGraphicsState state)
    {
      // Save and restore nodes carry the same snapshot: the display item, the CTM, the stroke
      // colour space, colour, alpha and pattern, the blend mode and the soft mask. Fill values are
      // not recorded.
      var command = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
      command.DisplayItem = state.ChangeReference;
      command.CTM = new PdfMatrix(state.CTM);

      command.ColorSpace = state.StrokeColorSpace;
      command.Color = state.StrokeColor;
      command.Alpha = state.StrokeAlpha;
      command.Pattern = state.StrokePattern;

      // special graphics state
      command.BlendMode = state.BlendMode;
      command.SoftMask = state.FreeDockingPane;

      // append
      parentColor.Next = command;
      parentColor = command;
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal override void PrintDeployment(PdfRenderingGraphicsState state)
    {
      // Same snapshot as the save node, but with RestoreGraphicsState as the command.
      var command = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
      command.DisplayItem = state.ChangeReference;
      command.CTM = new PdfMatrix(state.CTM);

      command.ColorSpace = state.StrokeColorSpace;
      command.Color = state.StrokeColor;
      command.Alpha = state.StrokeAlpha;
      command.Pattern = state.StrokePattern;

      // special graphics state
      command.BlendMode = state.BlendMode;
      command.SoftMask = state.FreeDockingPane;

      // append
      parentColor.Next = command;
      parentColor = command;
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal override void ExtractDrive(PdfRenderingGraphicsState state)
    {
      // Only the CTM and blend mode are stored. Colour, alpha and soft mask are left at the node's
      // defaults.
      var command = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
      command.CTM = new PdfMatrix(state.CTM);
      command.BlendMode = state.BlendMode;

      // append
      parentColor.Next = command;
      parentColor = command;
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal override void AddProcess(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool antialias)
    {
      // The path box is grown by half the line width in path space, before the CTM is applied,
      // because a stroke reaches that far past the path. Example: a box from (0,0) to (10,10) with
      // LineWidth 2 becomes (-1,-1) to (11,11).
      var command = new PdfRenderNode(PdfRenderCommand.StrokePath);
      path.PrintDeployment(ref command.LLX, ref command.LLY, ref command.URX, ref command.URY); // in path space
      double offset = state.LineWidth / 2;
      command.LLX -= offset;
      command.LLY -= offset;
      command.URX += offset;
      command.URY += offset;
      double LLX, LLY, URX, URY, ULX, ULY, LRX, LRY;
      state.CTM.TransformPoint(command.LLX, command.LLY, out LLX, out LLY); // in device space
      state.CTM.TransformPoint(command.URX, command.URY, out URX, out URY);
      state.CTM.TransformPoint(command.LLX, command.URY, out ULX, out ULY);
      state.CTM.TransformPoint(command.URX, command.LLY, out LRX, out LRY);
      // All four corners are transformed separately and then reordered with Min and Max, because a
      // flipping or negative-scale CTM can swap them. Rotation is covered too, since all four
      // corners are mapped.
      command.LLX = Math.Min(Math.Min(LLX, URX), Math.Min(ULX, LRX));
      command.LLY = Math.Min(Math.Min(LLY, URY), Math.Min(ULY, LRY));
      command.URX = Math.Max(Math.Max(LLX, URX), Math.Max(ULX, LRX));
      command.URY = Math.Max(Math.Max(LLY, URY), Math.Max(ULY, LRY));

      command.DisplayItem = path.PrintLine();
      command.CTM = new PdfMatrix(state.CTM);

      // For strokes, Flags value 1 means antialias. The fill and clip nodes instead use 1 for
      // even-odd and 2 for antialias.
      if (antialias) command.Flags = 1u; // antialias
      // else flags is 0

      command.ColorSpace = state.StrokeColorSpace;
      command.Color = state.StrokeColor;
      command.Alpha = state.StrokeAlpha;
      command.Pattern = state.StrokePattern;

      // Dash pattern, phase and pen settings come from the state. The running dash fields Sn, Bn,
      // IsDot, Toggle, Offset and Phase start at zero or false on every node, so each stroke
      // begins its dash sequence fresh.
      command.StrokeCtx = new StrokeContext(); // for dot & dash context
      command.StrokeCtx.LineJoin = state.LineJoin;
      command.StrokeCtx.LineCap = state.LineCap;
      command.StrokeCtx.LineWidth = state.LineWidth;
      command.StrokeCtx.MiterLimit = state.MiterLimit;
      command.StrokeCtx.Sn = 0;
      command.StrokeCtx.Bn = 0;
      command.StrokeCtx.IsDot = false;
      command.StrokeCtx.DashPattern = state.DashPattern;
      command.StrokeCtx.DashPhase = state.DashPhase;
      command.StrokeCtx.Toggle = false;
      command.StrokeCtx.Offset = 0;
      command.StrokeCtx.Phase = 0;

      // special graphics state
      command.BlendMode = state.BlendMode;
      command.SoftMask = state.FreeDockingPane;

      // append
      parentColor.Next = command;
      parentColor = command;
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal override void RemoveImage(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool evenOdd)
    {
      // The bounds are computed as for strokes, but without the half-width growth, since a fill
      // stays inside the path.
      var command = new PdfRenderNode(PdfRenderCommand.FillPath);
      path.PrintDeployment(ref command.LLX, ref command.LLY, ref command.URX, ref command.URY); // in path space
      double LLX, LLY, URX, URY, ULX, ULY, LRX, LRY;
      state.CTM.TransformPoint(command.LLX, command.LLY, out LLX, out LLY); // in device space
      state.CTM.TransformPoint(command.URX, command.URY, out URX, out URY);
      state.CTM.TransformPoint(command.LLX, command.URY, out ULX, out ULY);
      state.CTM.TransformPoint(command.URX, command.LLY, out LRX, out LRY);
      command.LLX = Math.Min(Math.Min(LLX, URX), Math.Min(ULX, LRX));
      command.LLY = Math.Min(Math.Min(LLY, URY), Math.Min(ULY, LRY));
      command.URX = Math.Max(Math.Max(LLX, URX), Math.Max(ULX, LRX));
      command.URY = Math.Max(Math.Max(LLY, URY), Math.Max(ULY, LRY));

      command.DisplayItem = path.PrintLine();
      command.CTM = new PdfMatrix(state.CTM);
      command.ColorSpace = state.FillColorSpace;
      command.Color = state.FillColor;
      command.Alpha = state.FillAlpha;
      command.Pattern = state.FillPattern;

      // special graphics state
      command.BlendMode = state.BlendMode;
      command.SoftMask = state.FreeDockingPane;

      // Flags is built as bits: 1 for even-odd, 2 for antialias. NonzeroWithAntialiasing together
      // with evenOdd gives 3. Any other fill mode leaves bit 2 clear.
      command.Flags = 0u; // default nonzero, no antialias

      if (evenOdd) command.Flags++; // eofill
      if (fillMode == PdfFillMode.NonzeroWithAntialiasing)
        command.Flags += 2u; // antialias

      // append
      parentColor.Next = command;
      parentColor = command;
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal override void QuoteBookmark(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool evenOdd)
    {
      // ClipDepth is raised on the caller's state, so the count lasts beyond this node. No
      // bounding box and no pattern are recorded for clips.
      state.ClipDepth = state.ClipDepth + 1; // increase clip depth
      var command = new PdfRenderNode(PdfRenderCommand.ClipPath);
      command.DisplayItem = path.PrintLine();
      command.CTM = new PdfMatrix(state.CTM);
      command.ColorSpace = state.FillColorSpace;
      command.Color = state.FillColor;
      command.Alpha = state.FillAlpha;

      // special graphics state
      command.BlendMode = state.BlendMode;
      command.SoftMask = state.FreeDockingPane;

      command.Flags = 0u; // default nonzero, no antialias

      if (fillMode == PdfFillMode.NonzeroWithAntialiasing)
        command.Flags += 2u; // antialias
      // else no antialias

      if (evenOdd)
      {
        command.Flags++; // eoclip
        // Only for even-odd clips, the low 8 bits of TestPage go into the top byte of Flags.
        // Example: TestPage 0x1234 with antialias gives 0x34000000 + 2 + 1 = 0x34000003.
        uint sc = (uint)(state.TestPage & 255);
        command.Flags += sc << 24;
      }

      // append
      parentColor.Next = command;
      parentColor = command;
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal override void HideControl(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
    {
      // Like a fill clip, this raises ClipDepth and records no bounds. It takes the stroke colour
      // and a fresh StrokeContext so the clip area follows the stroke outline.
      state.ClipDepth = state.ClipDepth + 1; // increase clip depth
      var command = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
      command.DisplayItem = path.PrintLine();
      command.CTM = new PdfMatrix(state.CTM);
      command.ColorSpace = state.StrokeColorSpace;
      command.Color = state.StrokeColor;
      command.Alpha = state.StrokeAlpha;

      command.StrokeCtx = new StrokeContext(); // for dot & dash context
      command.StrokeCtx.LineJoin = state.LineJoin;
      command.StrokeCtx.LineCap = state.LineCap;
      command.StrokeCtx.LineWidth = state.LineWidth;
      command.StrokeCtx.MiterLimit = state.MiterLimit;
      command.StrokeCtx.Sn = 0;
      command.StrokeCtx.Bn = 0;
      command.StrokeCtx.IsDot = false;
      command.StrokeCtx.DashPattern = state.DashPattern;
      command.StrokeCtx.DashPhase = state.DashPhase;
      command.StrokeCtx.Toggle = false;
      command.StrokeCtx.Offset = 0;
      command.StrokeCtx.Phase = 0;

      // special graphics state
      command.BlendMode = state.BlendMode;
      command.SoftMask = state.FreeDockingPane;

      // append
      parentColor.Next = command;
      parentColor = command;
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal override void EnableStub(GraphicShading shading, PdfRenderingGraphicsState state, bool isPattern, bool isStroke)
    {
      var command = new PdfRenderNode(PdfRenderCommand.FillShading);
      command.DisplayItem = shading;
      command.CTM = new PdfMatrix(state.CTM);
      // The alpha is chosen by isStroke, so a shading used as a stroke fill takes StrokeAlpha. No
      // colour or colour space is stored because the shading supplies its own colours.
      command.Alpha = isStroke ? state.StrokeAlpha : state.FillAlpha;
      // special graphics state
      command.BlendMode = state.BlendMode;
      command.SoftMask = state.FreeDockingPane;

      // Adds 4 to Flags to mark a shading reached through a pattern. Other bits are left as the
      // constructor set them.
      if (isPattern) command.Flags += 4u; // is shading pattern

      // append
      parentColor.Next = command;
      parentColor = command;
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal override void CloneQueue(GraphicImage image, PdfRenderingGraphicsState state)
    {
      var command = new PdfRenderNode(PdfRenderCommand.FillImage);
      command.DisplayItem = image;
      command.CTM = new PdfMatrix(state.CTM);
      command.Alpha = state.FillAlpha;

      // special graphics state
      command.BlendMode = state.BlendMode;
      command.SoftMask = state.FreeDockingPane;

      // The OR sets 16 without disturbing any bits already present.
      command.Flags |= 16u;

      // append
      parentColor.Next = command;
      parentColor = command;
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal override void RemoveDockingPane(GraphicImage image, PdfRenderingGraphicsState state)
    {
      // Unlike FillImage, the mask node also carries the fill colour space, colour and pattern,
      // since a mask image has no colours of its own.
      var command = new PdfRenderNode(PdfRenderCommand.FillImageMask);
      command.DisplayItem = image;
      command.CTM = new PdfMatrix(state.CTM);
      command.ColorSpace = state.FillColorSpace;
      command.Color = state.FillColor;
      command.Alpha = state.FillAlpha;
      command.Pattern = state.FillPattern;

      // special graphics state
      command.BlendMode = state.BlendMode;
      command.SoftMask = state.FreeDockingPane;

      // append
      parentColor.Next = command;
      parentColor = command;
    }

    #endregion //painters

    #region patterns

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal override void DisposeContext(GraphicPattern pattern, PdfRenderingGraphicsState state)
    {
      // The tile start records the pattern, the state's CTM and the soft mask, but no blend mode
      // or alpha.
      var command = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
      command.DisplayItem = pattern;
      command.CTM = new PdfMatrix(state.CTM);
      // special graphics state
      command.SoftMask = state.FreeDockingPane;

      // append
      parentColor.Next = command;
      parentColor = command;
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal override void RegisterComponent(GraphicPattern pattern)
    {
      var command = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
      command.DisplayItem = pattern;
      // The end-of-tile node takes no state, so it gets a default-constructed PdfMatrix rather
      // than the current CTM.
      command.CTM = new PdfMatrix();

      // append
      parentColor.Next = command;
      parentColor = command;
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal override void SelectFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool isStroke)
    {
      var command = new PdfRenderNode(PdfRenderCommand.RenderPattern);
      // The display item pairs the path with the stroke or fill pattern chosen by isStroke. Flags
      // 8 marks the stroke case. The StrokeContext holds only the line width and miter limit,
      // because only stroke geometry is needed here, not dashing.
      command.DisplayItem = new object[] {path.PrintLine(), isStroke ? state.StrokePattern : state.FillPattern};
      command.CTM = new PdfMatrix(state.CTM);
      command.Flags = isStroke ? 8u : 0u;
      command.StrokeCtx = new StrokeContext(); // for line width
      command.StrokeCtx.LineWidth = state.LineWidth;
      command.StrokeCtx.MiterLimit = state.MiterLimit;
      command.Alpha = isStroke ? state.StrokeAlpha : state.FillAlpha;

      // special graphics state
      command.SoftMask = state.FreeDockingPane;

      // append
      parentColor.Next = command;
      parentColor = command;
    }

    #endregion //patterns

    #region soft masks
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal override void BuildDockingPane(double[] backdrop, PdfRenderingGraphicsState state)
    {
      // When the state has no soft mask, nothing is appended and the tail stays put. The
      // end-soft-mask call has the same check, so a begin and end pair is only recorded when a
      // mask is present at both calls.
      if (state.FreeDockingPane != null)
      {
        var command = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
        command.DisplayItem = new object[] { state.FreeDockingPane, backdrop }; // mask, backdrop
        command.SoftMask = state.FreeDockingPane;
        command.CTM = new PdfMatrix(state.CTM);

        // append
        parentColor.Next = command;
        parentColor = command;
      }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal override void DeleteMenuItem(PdfRenderingGraphicsState state)
    {
      if (state.FreeDockingPane != null)
      {
        var command = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
        command.DisplayItem = state.FreeDockingPane; // mask
        command.SoftMask = state.FreeDockingPane;
        command.CTM = new PdfMatrix(state.CTM);

        // append
        parentColor.Next = command;
        parentColor = command;
      }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal override void RegisterClient(PdfRenderingGraphicsState state)
    {
      // Unlike begin and end, this node is always appended, even when FreeDockingPane is null.
      var command = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
      command.DisplayItem = state.FreeDockingPane; // mask
      command.SoftMask = state.FreeDockingPane;
      command.CTM = new PdfMatrix(state.CTM);

      // append
      parentColor.Next = command;
      parentColor = command;
    }
    #endregion //soft masks

    #region transparency groups

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal override void CloneDevice(double[] closestBBox, double[] bbox, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
    {
      // The node copies alpha, blend mode and soft mask before the state is reset. Reversing the
      // order would record the reset values instead.
      var command = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
      command.DisplayItem = new object[] { group, bbox, closestBBox }; // group, bbox, closest_bbox
      command.CTM = new PdfMatrix(state.CTM);
      command.Alpha = state.FillAlpha;
      command.BlendMode = state.BlendMode;
      command.SoftMask = state.FreeDockingPane;

      // append
      parentColor.Next = command;
      parentColor = command;

      // After the reset, nodes recorded for the group's contents carry alpha 1, Normal blend and
      // no soft mask.
      state.FillAlpha = 1d;
      state.StrokeAlpha = 1d;
      state.BlendMode = PdfBlendMode.Normal;
      state.FreeDockingPane = null;
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal override void PrintPage(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
    {
      // The end node gets a default PdfMatrix, but takes the alpha, blend mode and soft mask from
      // whatever the state holds at the time of this call.
      var command = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
      command.DisplayItem = group;
      command.CTM = new PdfMatrix();

      command.Alpha = state.FillAlpha;
      command.BlendMode = state.BlendMode;
      command.SoftMask = state.FreeDockingPane;

      // append
      parentColor.Next = command;
      parentColor = command;
    }

    #endregion //transparency groups


    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal override void ShowDirectory()
    {
      // A terminal marker with no state attached, appended after the last drawing command.
      var command = new PdfRenderNode(PdfRenderCommand.ParseComplete);

      // append
      parentColor.Next = command;
      parentColor = command;
    }

    #endregion //Methods
  }
}
