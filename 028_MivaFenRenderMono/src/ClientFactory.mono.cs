/*
 * Records PDF rendering operations as a singly linked chain of PdfRenderNode objects. Each
 * override of the TreeNodeTable callbacks creates one node tagged with a PdfRenderCommand. It
 * copies into that node the parts of the graphics state the command uses, such as the matrix,
 * colour, alpha, pattern, blend mode, soft mask and stroke settings, and appends it after the
 * current tail. The constructor fixes the head in logInitialized, and rootReason always points at
 * the last node appended, so nodes appear in the order the callbacks are invoked. Paired commands
 * such as save/restore, pattern tile begin/end, soft mask begin/end and transparency group
 * begin/end depend on the caller making the matching calls.
 */
using System.ComponentModel;

namespace MivaFen.Render.Mono
{
  /// <summary>
  /// Builds render command tree by recording operators.
  /// </summary>
  internal class ClientFactory : TreeNodeTable
  {
    /// <summary>
    /// Initializes new instance of ClientFactory class.
    /// </summary>
    internal ClientFactory(MivaFen.Rendering.Core.PdfRenderNode rootNode)
    {
      // A null root is replaced by a node with command None, so the chain always has a head and
      // the first append never writes through a null reference. When a node is passed in, new
      // commands are linked directly after it.
      logInitialized = rootNode != null ? rootNode : new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.None);

      // rootReason is the tail pointer. Starting it at the head means the first recorded command
      // becomes head.Next.
      rootReason = logInitialized;
    }

    #region TreeNodeTable

    /// <summary>
    /// Records a SaveGraphicsState node with the stroke-side colour state, blend mode, soft mask
    /// and EditAssistant. No fill colour or fill alpha is stored.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void UpdateBuilder(MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
    {
      var pdfRenderNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.SaveGraphicsState);

      pdfRenderNode.DisplayItem = graphicsState.EditAssistant;
      // Every node gets a new PdfMatrix built from the CTM at the time of the call, not the
      // state's own matrix object.
      pdfRenderNode.CTM = new MivaFen.Graphics.PdfMatrix(graphicsState.CTM);
      pdfRenderNode.ColorSpace = graphicsState.StrokeColorSpace;
      pdfRenderNode.Color = graphicsState.StrokeColor;
      pdfRenderNode.Alpha = graphicsState.StrokeAlpha;
      pdfRenderNode.Pattern = graphicsState.StrokePattern;
      pdfRenderNode.BlendMode = graphicsState.BlendMode;
      pdfRenderNode.SoftMask = graphicsState.AttachProject;

      // Append then advance: link the node after the current tail, then make it the tail. Swapping
      // these two lines would link the node to itself and drop it from the chain.
      rootReason.Next = pdfRenderNode;
      rootReason = pdfRenderNode;
    }

    /// <summary>
    /// Same fields as UpdateBuilder but with command RestoreGraphicsState, taken from the state
    /// passed in at restore time.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void ExitTreeNode(MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
    {
      MivaFen.Rendering.Core.PdfRenderNode pdfRenderNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.RestoreGraphicsState);

      pdfRenderNode.DisplayItem = graphicsState.EditAssistant;
      pdfRenderNode.CTM = new MivaFen.Graphics.PdfMatrix(graphicsState.CTM);
      pdfRenderNode.ColorSpace = graphicsState.StrokeColorSpace;
      pdfRenderNode.Color = graphicsState.StrokeColor;
      pdfRenderNode.Alpha = graphicsState.StrokeAlpha;
      pdfRenderNode.Pattern = graphicsState.StrokePattern;
      pdfRenderNode.BlendMode = graphicsState.BlendMode;
      pdfRenderNode.SoftMask = graphicsState.AttachProject;

      rootReason.Next = pdfRenderNode;
      rootReason = pdfRenderNode;
    }

    /// <summary>
    /// Records a SetBlendMode node that carries only the matrix and blend mode. Colours, alpha and
    /// soft mask keep the node's constructed values.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void TestTeltanex(MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
    {
      var pdfRenderNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.SetBlendMode);

      pdfRenderNode.CTM = new MivaFen.Graphics.PdfMatrix(graphicsState.CTM);
      pdfRenderNode.BlendMode = graphicsState.BlendMode;

      rootReason.Next = pdfRenderNode;
      rootReason = pdfRenderNode;
    }

    /// <summary>
    /// Records a StrokePath node with a device-space bounding box padded for line width. When
    /// stroke is true, Flags is set to 1; otherwise Flags keeps its constructed value.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void JoinNode(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState, bool stroke)
    {
      MivaFen.Rendering.Core.PdfRenderNode pdfRenderNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.StrokePath);

      // The path writes its bounds into the node's four corner fields through ref parameters.
      // These bounds are still untransformed; the CTM is applied below.
      path.ExitTreeNode(ref pdfRenderNode.LLX, ref pdfRenderNode.LLY, ref pdfRenderNode.URX, ref pdfRenderNode.URY);

      // A stroke reaches half the line width beyond the path on each side, so the box grows by
      // LineWidth / 2 in every direction. For example, bounds (0,0)-(10,10) with width 2 become
      // (-1,-1)-(11,11).
      double separation = graphicsState.LineWidth / 2;

      pdfRenderNode.LLX -= separation;
      pdfRenderNode.LLY -= separation;
      pdfRenderNode.URX += separation;
      pdfRenderNode.URY += separation;

      double x1, y1, x2, y2;

      // Both padded corners are mapped through the CTM into device space.
      graphicsState.CTM.TransformPoint(pdfRenderNode.LLX, pdfRenderNode.LLY, out x1, out y1);
      graphicsState.CTM.TransformPoint(pdfRenderNode.URX, pdfRenderNode.URY, out x2, out y2);

      // A CTM that flips an axis swaps the corners' order, so min and max put LL back below UR.
      // With a y scale of -1, the y values -1 and 11 map to 1 and -11, giving LLY = -11 and URY =
      // 1.
      pdfRenderNode.LLX = System.Math.Min(x1, x2);
      pdfRenderNode.LLY = System.Math.Min(y1, y2);
      pdfRenderNode.URX = System.Math.Max(x1, x2);
      pdfRenderNode.URY = System.Math.Max(y1, y2);

      // DisplayItem holds the path data returned by ExtractNode.
      pdfRenderNode.DisplayItem = path.ExtractNode();
      pdfRenderNode.CTM = new MivaFen.Graphics.PdfMatrix(graphicsState.CTM);

      if (stroke)
      {
        pdfRenderNode.Flags = 1;
      }

      pdfRenderNode.ColorSpace = graphicsState.StrokeColorSpace;
      pdfRenderNode.Color = graphicsState.StrokeColor;
      pdfRenderNode.Alpha = graphicsState.StrokeAlpha;
      pdfRenderNode.Pattern = graphicsState.StrokePattern;

      // Each stroke node gets its own StrokeContext. Fields not taken from the graphics state are
      // set to zero or false, so no values carry over between nodes.
      pdfRenderNode.StrokeCtx = new MivaFen.Rendering.Core.StrokeContext();

      pdfRenderNode.StrokeCtx.LineJoin = graphicsState.LineJoin;
      pdfRenderNode.StrokeCtx.LineCap = graphicsState.LineCap;
      pdfRenderNode.StrokeCtx.LineWidth = graphicsState.LineWidth;
      pdfRenderNode.StrokeCtx.MiterLimit = graphicsState.MiterLimit;
      pdfRenderNode.StrokeCtx.Sn = 0;
      pdfRenderNode.StrokeCtx.Bn = 0;
      pdfRenderNode.StrokeCtx.IsDot = false;
      pdfRenderNode.StrokeCtx.DashPattern = graphicsState.DashPattern;
      pdfRenderNode.StrokeCtx.DashPhase = graphicsState.DashPhase;
      pdfRenderNode.StrokeCtx.Toggle = false;
      pdfRenderNode.StrokeCtx.Offset = 0;
      pdfRenderNode.StrokeCtx.Phase = 0;

      pdfRenderNode.BlendMode = graphicsState.BlendMode;
      pdfRenderNode.SoftMask = graphicsState.AttachProject;

      rootReason.Next = pdfRenderNode;
      rootReason = pdfRenderNode;
    }

    /// <summary>
    /// Records a FillPath node with the fill-side colour state and a device-space box from the path
    /// bounds mapped through the CTM. Unlike stroking, no line-width padding is added.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void FormatOutline(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState, MivaFen.Graphics.PdfFillMode mode, bool nonzeroOverPrint)
    {
      MivaFen.Rendering.Core.PdfRenderNode pdfRenderNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.FillPath);

      path.ExitTreeNode(ref pdfRenderNode.LLX, ref pdfRenderNode.LLY, ref pdfRenderNode.URX, ref pdfRenderNode.URY);

      double x1, y1, x2, y2;

      graphicsState.CTM.TransformPoint(pdfRenderNode.LLX, pdfRenderNode.LLY, out x1, out y1);
      graphicsState.CTM.TransformPoint(pdfRenderNode.URX, pdfRenderNode.URY, out x2, out y2);

      pdfRenderNode.LLX = System.Math.Min(x1, x2);
      pdfRenderNode.LLY = System.Math.Min(y1, y2);
      pdfRenderNode.URX = System.Math.Max(x1, x2);
      pdfRenderNode.URY = System.Math.Max(y1, y2);

      pdfRenderNode.DisplayItem = path.ExtractNode();
      pdfRenderNode.CTM = new MivaFen.Graphics.PdfMatrix(graphicsState.CTM);

      pdfRenderNode.ColorSpace = graphicsState.FillColorSpace;
      pdfRenderNode.Color = graphicsState.FillColor;
      pdfRenderNode.Alpha = graphicsState.FillAlpha;
      pdfRenderNode.Pattern = graphicsState.FillPattern;
      pdfRenderNode.BlendMode = graphicsState.BlendMode;
      pdfRenderNode.SoftMask = graphicsState.AttachProject;
      // Flags is cleared and then built from bits: 1 for nonzeroOverPrint and 2 for even-odd
      // filling. An even-odd fill with overprint gives 1 + 2 = 3, and a plain nonzero fill gives
      // 0.
      pdfRenderNode.Flags = 0;

      if (nonzeroOverPrint)
      {
        pdfRenderNode.Flags += 1;
      }

      if (mode == MivaFen.Graphics.PdfFillMode.EvenOdd)
      {
        pdfRenderNode.Flags += 2;
      }

      rootReason.Next = pdfRenderNode;
      rootReason = pdfRenderNode;
    }

    /// <summary>
    /// Records a ClipPath node. ClipDepth on the shared graphics state is raised before recording,
    /// so each clip call adds one level to that state. No bounding box is computed for clips.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void TestDisk(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState, MivaFen.Graphics.PdfFillMode mode, bool nonzeroOverPrint)
    {
      graphicsState.ClipDepth++;

      MivaFen.Rendering.Core.PdfRenderNode pdfRenderNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.ClipPath);

      pdfRenderNode.DisplayItem = path.ExtractNode();
      pdfRenderNode.CTM = new MivaFen.Graphics.PdfMatrix(graphicsState.CTM);

      pdfRenderNode.ColorSpace = graphicsState.FillColorSpace;
      pdfRenderNode.Color = graphicsState.FillColor;
      pdfRenderNode.Alpha = graphicsState.FillAlpha;
      pdfRenderNode.BlendMode = graphicsState.BlendMode;
      pdfRenderNode.SoftMask = graphicsState.AttachProject;

      // The flag bits match FillPath, with 2 for even-odd and 1 for overprint. With overprint, the
      // low byte of DisconnectRegistry is also packed into bits 24-31.
      pdfRenderNode.Flags = 0;

      if (mode == MivaFen.Graphics.PdfFillMode.EvenOdd)
      {
        pdfRenderNode.Flags += 2;
      }

      if (nonzeroOverPrint)
      {
        pdfRenderNode.Flags += 1;

        // Masking with 0xFF keeps eight bits, so the shift by 24 stays within 32 bits. For
        // example, DisconnectRegistry 0x1234 gives 0x34, which shifts to 0x34000000; with even-odd
        // and overprint, Flags becomes 0x34000003.
        uint disconnectId = (uint)(graphicsState.DisconnectRegistry & 0xFF);

        pdfRenderNode.Flags += (disconnectId << 24);
      }

      rootReason.Next = pdfRenderNode;
      rootReason = pdfRenderNode;
    }

    /// <summary>
    /// Records a ClipStrokePath node. It raises ClipDepth like TestDisk and copies the stroke
    /// colour and a full StrokeContext, but stores no pattern and sets no flags.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void NavigateDomain(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
    {
      graphicsState.ClipDepth++;

      MivaFen.Rendering.Core.PdfRenderNode pdfRenderNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.ClipStrokePath);

      pdfRenderNode.DisplayItem = path.ExtractNode();
      pdfRenderNode.CTM = new MivaFen.Graphics.PdfMatrix(graphicsState.CTM);

      pdfRenderNode.ColorSpace = graphicsState.StrokeColorSpace;
      pdfRenderNode.Color = graphicsState.StrokeColor;
      pdfRenderNode.Alpha = graphicsState.StrokeAlpha;

      // This StrokeContext setup is the same as in JoinNode, so a change to one should be mirrored
      // in the other.
      pdfRenderNode.StrokeCtx = new MivaFen.Rendering.Core.StrokeContext();

      pdfRenderNode.StrokeCtx.LineJoin = graphicsState.LineJoin;
      pdfRenderNode.StrokeCtx.LineCap = graphicsState.LineCap;
      pdfRenderNode.StrokeCtx.LineWidth = graphicsState.LineWidth;
      pdfRenderNode.StrokeCtx.MiterLimit = graphicsState.MiterLimit;
      pdfRenderNode.StrokeCtx.Sn = 0;
      pdfRenderNode.StrokeCtx.Bn = 0;
      pdfRenderNode.StrokeCtx.IsDot = false;
      pdfRenderNode.StrokeCtx.DashPattern = graphicsState.DashPattern;
      pdfRenderNode.StrokeCtx.DashPhase = graphicsState.DashPhase;
      pdfRenderNode.StrokeCtx.Toggle = false;
      pdfRenderNode.StrokeCtx.Offset = 0;
      pdfRenderNode.StrokeCtx.Phase = 0;

      pdfRenderNode.BlendMode = graphicsState.BlendMode;
      pdfRenderNode.SoftMask = graphicsState.AttachProject;

      rootReason.Next = pdfRenderNode;
      rootReason = pdfRenderNode;
    }

    /// <summary>
    /// Records a FillShading node for the shading object. Alpha comes from the stroke or fill side
    /// depending on stroke, and no colour or colour space is stored.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void QuoteToolbox(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState, bool nonzeroOverPrint, bool stroke)
    {
      MivaFen.Rendering.Core.PdfRenderNode pdfRenderNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.FillShading);

      pdfRenderNode.DisplayItem = shading;
      pdfRenderNode.CTM = new MivaFen.Graphics.PdfMatrix(graphicsState.CTM);
      pdfRenderNode.Alpha = stroke ? graphicsState.StrokeAlpha : graphicsState.FillAlpha;
      pdfRenderNode.BlendMode = graphicsState.BlendMode;
      pdfRenderNode.SoftMask = graphicsState.AttachProject;

      // Overprint for shadings uses bit 4 rather than bit 1 as for paths. It is added to whatever
      // Flags the node was constructed with.
      if (nonzeroOverPrint)
      {
        pdfRenderNode.Flags += 4;
      }

      rootReason.Next = pdfRenderNode;
      rootReason = pdfRenderNode;
    }

    /// <summary>
    /// Records a FillImage node that takes only fill alpha, blend mode and soft mask from the
    /// state.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void CloseOutline(MivaFen.Rendering.Core.GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
    {
      MivaFen.Rendering.Core.PdfRenderNode pdfRenderNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.FillImage);

      pdfRenderNode.DisplayItem = image;
      pdfRenderNode.CTM = new MivaFen.Graphics.PdfMatrix(graphicsState.CTM);
      pdfRenderNode.Alpha = graphicsState.FillAlpha;
      pdfRenderNode.BlendMode = graphicsState.BlendMode;
      pdfRenderNode.SoftMask = graphicsState.AttachProject;
      // Bit 16 is ORed in rather than added, so it ends up set exactly once whatever the
      // constructed Flags value was.
      pdfRenderNode.Flags = (pdfRenderNode.Flags | 16);

      rootReason.Next = pdfRenderNode;
      rootReason = pdfRenderNode;
    }

    /// <summary>
    /// Records a FillImageMask node. Unlike FillImage, it stores the fill colour space, colour and
    /// pattern that the mask is painted with, and it leaves Flags untouched.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void RegisterVector(MivaFen.Rendering.Core.GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
    {
      MivaFen.Rendering.Core.PdfRenderNode pdfRenderNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.FillImageMask);

      pdfRenderNode.DisplayItem = image;
      pdfRenderNode.CTM = new MivaFen.Graphics.PdfMatrix(graphicsState.CTM);
      pdfRenderNode.ColorSpace = graphicsState.FillColorSpace;
      pdfRenderNode.Color = graphicsState.FillColor;
      pdfRenderNode.Alpha = graphicsState.FillAlpha;
      pdfRenderNode.Pattern = graphicsState.FillPattern;
      pdfRenderNode.BlendMode = graphicsState.BlendMode;
      pdfRenderNode.SoftMask = graphicsState.AttachProject;

      rootReason.Next = pdfRenderNode;
      rootReason = pdfRenderNode;
    }

    /// <summary>
    /// Records BeginPatternTile with the pattern, current CTM and soft mask. DeployAssembly records
    /// the matching EndPatternTile.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void IncreaseMemory(MivaFen.Rendering.Core.GraphicPattern pattern, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
    {
      MivaFen.Rendering.Core.PdfRenderNode pdfRenderNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.BeginPatternTile);

      pdfRenderNode.DisplayItem = pattern;
      pdfRenderNode.CTM = new MivaFen.Graphics.PdfMatrix(graphicsState.CTM);
      pdfRenderNode.SoftMask = graphicsState.AttachProject;

      rootReason.Next = pdfRenderNode;
      rootReason = pdfRenderNode;
    }

    /// <summary>
    /// Records EndPatternTile. No graphics state is passed in, so the node's matrix is a
    /// default-constructed PdfMatrix rather than the current CTM.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void DeployAssembly(MivaFen.Rendering.Core.GraphicPattern pattern)
    {
      MivaFen.Rendering.Core.PdfRenderNode pdfRenderNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.EndPatternTile);

      pdfRenderNode.DisplayItem = pattern;
      pdfRenderNode.CTM = new MivaFen.Graphics.PdfMatrix();

      rootReason.Next = pdfRenderNode;
      rootReason = pdfRenderNode;
    }

    /// <summary>
    /// Records a RenderPattern node. Flags is 8 for stroke and 0 for fill, and only LineWidth and
    /// MiterLimit are set in its StrokeContext.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void TogglePlugin(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState, MivaFen.Graphics.PdfMatrix ctm, bool stroke)
    {
      MivaFen.Rendering.Core.PdfRenderNode pdfRenderNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.RenderPattern);

      // DisplayItem is a fixed two-element array: [0] is the path data, and [1] is the stroke
      // pattern when stroke is true, otherwise the fill pattern. Readers must index it in this
      // order.
      pdfRenderNode.DisplayItem = new object[2];
      ((object[])pdfRenderNode.DisplayItem)[0] = path.ExtractNode();
      ((object[])pdfRenderNode.DisplayItem)[1] = stroke ? graphicsState.StrokePattern : graphicsState.FillPattern;

      pdfRenderNode.CTM = new MivaFen.Graphics.PdfMatrix(graphicsState.CTM);
      pdfRenderNode.Flags = stroke ? 8u : 0;

      pdfRenderNode.StrokeCtx = new MivaFen.Rendering.Core.StrokeContext();
      pdfRenderNode.StrokeCtx.LineWidth = graphicsState.LineWidth;
      pdfRenderNode.StrokeCtx.MiterLimit = graphicsState.MiterLimit;

      pdfRenderNode.Alpha = stroke ? graphicsState.StrokeAlpha : graphicsState.FillAlpha;
      pdfRenderNode.SoftMask = graphicsState.AttachProject;

      rootReason.Next = pdfRenderNode;
      rootReason = pdfRenderNode;
    }

    /// <summary>
    /// Records BeginSoftMask only while a soft mask (AttachProject) is set; with none, nothing is
    /// appended. DisplayItem pairs the mask with the given bbox as {mask, bbox}.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void BatchBuildSymbol(double[] bbox, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
    {
      if (graphicsState.AttachProject != null)
      {
        MivaFen.Rendering.Core.PdfRenderNode renderNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.BeginSoftMask);

        renderNode.DisplayItem = new object[]
        {
          graphicsState.AttachProject, bbox
        };

        renderNode.SoftMask = graphicsState.AttachProject;
        renderNode.CTM = new MivaFen.Graphics.PdfMatrix(graphicsState.CTM);

        rootReason.Next = renderNode;
        rootReason = renderNode;
      }
    }

    /// <summary>
    /// Records EndSoftMask under the same null test as BatchBuildSymbol. A begin/end pair therefore
    /// balances only if AttachProject is set at both calls or at neither.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void AttachDomain(MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
    {
      if (graphicsState.AttachProject != null)
      {
        MivaFen.Rendering.Core.PdfRenderNode renderNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.EndSoftMask);

        renderNode.DisplayItem = graphicsState.AttachProject;
        renderNode.SoftMask = graphicsState.AttachProject;
        renderNode.CTM = new MivaFen.Graphics.PdfMatrix(graphicsState.CTM);

        rootReason.Next = renderNode;
        rootReason = renderNode;
      }
    }

    /// <summary>
    /// Records SetSoftMask with no null test, so a null AttachProject is recorded as a null
    /// DisplayItem and SoftMask.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void ReplacePane(MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
    {
      MivaFen.Rendering.Core.PdfRenderNode renderNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.SetSoftMask);

      renderNode.DisplayItem = graphicsState.AttachProject;
      renderNode.SoftMask = graphicsState.AttachProject;
      renderNode.CTM = new MivaFen.Graphics.PdfMatrix(graphicsState.CTM);

      rootReason.Next = renderNode;
      rootReason = renderNode;
    }

    /// <summary>
    /// Records BeginTransparencyGroup with DisplayItem {group, matrix, bbox} and the current fill
    /// alpha, blend mode and soft mask, then resets those values on the shared state.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void EditNode(double[] bbox, double[] matrix, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState, MivaFen.Graphics.PdfTransparencyGroup group)
    {
      MivaFen.Rendering.Core.PdfRenderNode renderNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.BeginTransparencyGroup);

      renderNode.DisplayItem = new object[]
      {
        group, matrix, bbox
      };

      renderNode.CTM = new MivaFen.Graphics.PdfMatrix(graphicsState.CTM);
      renderNode.Alpha = graphicsState.FillAlpha;
      renderNode.BlendMode = graphicsState.BlendMode;
      renderNode.SoftMask = graphicsState.AttachProject;

      rootReason.Next = renderNode;
      rootReason = renderNode;

      // The reset must follow the append. The group node has already captured alpha, blend mode
      // and soft mask, and content recorded after it starts opaque, Normal-blended and unmasked.
      // Resetting first would store these defaults on the group node instead.
      graphicsState.FillAlpha = 1;
      graphicsState.StrokeAlpha = 1;
      graphicsState.BlendMode = MivaFen.Graphics.PdfBlendMode.Normal;
      graphicsState.AttachProject = null;
    }

    /// <summary>
    /// Records EndTransparencyGroup with a default matrix and whatever alpha, blend mode and soft
    /// mask the given state holds at this point.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void UpdateEmulator(MivaFen.Rendering.PdfRenderingGraphicsState graphicsState, MivaFen.Graphics.PdfTransparencyGroup group)
    {
      MivaFen.Rendering.Core.PdfRenderNode renderNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.EndTransparencyGroup);

      renderNode.DisplayItem = group;
      renderNode.CTM = new MivaFen.Graphics.PdfMatrix();
      renderNode.Alpha = graphicsState.FillAlpha;
      renderNode.BlendMode = graphicsState.BlendMode;
      renderNode.SoftMask = graphicsState.AttachProject;

      rootReason.Next = renderNode;
      rootReason = renderNode;
    }

    /// <summary>
    /// Appends a ParseComplete node with no payload as the end marker of the recorded commands.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void QuoteDatabase()
    {
      MivaFen.Rendering.Core.PdfRenderNode pdfRenderNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.ParseComplete);

      rootReason.Next = pdfRenderNode;
      rootReason = pdfRenderNode;
    }

    #endregion
  }
}
