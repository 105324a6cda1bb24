/*
 * Records drawing operations as a singly linked list of PdfRenderNode commands rather than drawing
 * them. The constructor makes variablePosition the head and variableCount the tail, and each
 * override builds one node from the graphics state it is given and links it after the tail, so
 * nodes stay in call order. A node takes the state values its command uses, with its own PdfMatrix
 * built from the current CTM. Path commands add a device-space box or stroke settings and bit
 * flags in Flags. Clip commands raise the state's ClipDepth, and a transparency-group start resets
 * the state's alpha, blend mode and soft mask.
 */
using System.ComponentModel;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using System;

namespace MivaFen.Render.Win
{
  internal class TemplateDictionary : PaneSettings
  {
    internal TemplateDictionary(PdfRenderNode activeManager)
    {
      // A null start node is replaced by a None command node, so the tail is never null when the
      // first append sets its Next.
      variablePosition = activeManager != null ? activeManager : new PdfRenderNode(PdfRenderCommand.None);

      variableCount = variablePosition;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void ListReference(PdfRenderingGraphicsState activeManager)
    {
      // Save and restore nodes both record the stroke colour space, colour, alpha and pattern, not
      // the fill values, plus blend mode and soft mask.
      var newCmd = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);

      newCmd.DisplayItem    = activeManager.ExtractXmlFile;
      newCmd.CTM            = new PdfMatrix(activeManager.CTM);
      newCmd.ColorSpace     = activeManager.StrokeColorSpace;
      newCmd.Color          = activeManager.StrokeColor;
      newCmd.Alpha          = activeManager.StrokeAlpha;
      newCmd.Pattern        = activeManager.StrokePattern;
      newCmd.BlendMode      = activeManager.BlendMode;
      newCmd.SoftMask       = activeManager.ViewConnection;

      // Link after the current tail, then make the new node the tail; every command this class
      // records is appended with these two steps in this order.
      variableCount.Next = newCmd;
      variableCount = newCmd;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void SearchIcon(PdfRenderingGraphicsState activeManager)
    {
      var newCmd = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);

      newCmd.DisplayItem   = activeManager.ExtractXmlFile;
      newCmd.CTM           = new PdfMatrix(activeManager.CTM);
      newCmd.ColorSpace    = activeManager.StrokeColorSpace;
      newCmd.Color         = activeManager.StrokeColor;
      newCmd.Alpha         = activeManager.StrokeAlpha;
      newCmd.Pattern       = activeManager.StrokePattern;
      newCmd.BlendMode     = activeManager.BlendMode;
      newCmd.SoftMask      = activeManager.ViewConnection;

      variableCount.Next = newCmd;
      variableCount = newCmd;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void QuotePage(PdfRenderingGraphicsState activeManager)
    {
      // A blend-mode change records only its matrix and the blend mode.
      var newCmd = new PdfRenderNode(PdfRenderCommand.SetBlendMode);

      newCmd.CTM           = new PdfMatrix(activeManager.CTM);
      newCmd.BlendMode     = activeManager.BlendMode;

      variableCount.Next = newCmd;
      variableCount = newCmd;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void ExtractAction(ExtensibleGraphicPath activeManager, PdfRenderingGraphicsState dataPosition, Boolean nextFilter)
    {
      var newCmd = new PdfRenderNode(PdfRenderCommand.StrokePath);

      // The node's four bound fields are passed by reference; the lines below treat them as the
      // path's box before the CTM is applied.
      activeManager.SplitContext(ref newCmd.LLX, ref newCmd.LLY, ref newCmd.URX, ref newCmd.URY);

      // The box is widened by half the line width on every side so the stroke's thickness falls
      // inside it: bounds (0,0)-(10,10) with width 2 become (-1,-1)-(11,11).
      var half = dataPosition.LineWidth / 2.0;

      newCmd.LLX -= half;
      newCmd.LLY -= half;
      newCmd.URX += half;
      newCmd.URY += half;

      double x0, y0;
      // Only the two corners go through CTM.TransformPoint, and Min/Max then reorder them because
      // a flip can swap them: if the CTM scales by 2 and negates y, (-1,-1) and (11,11) become
      // (-2,2) and (22,-22), giving (-2,-22)-(22,2).
      dataPosition.CTM.TransformPoint(newCmd.LLX, newCmd.LLY, out x0, out y0);

      double x1, y1;
      dataPosition.CTM.TransformPoint(newCmd.URX, newCmd.URY, out x1, out y1);

      newCmd.LLX = Math.Min(x0, x1);
      newCmd.LLY = Math.Min(y0, y1);
      newCmd.URX = Math.Max(x0, x1);
      newCmd.URY = Math.Max(y0, y1);

      newCmd.DisplayItem = activeManager.Enable();
      newCmd.CTM = new PdfMatrix(dataPosition.CTM);

      // Bit 1 records the caller's boolean; FillPath and ClipPath use the same bit for their own
      // boolean argument.
      if(nextFilter)
        newCmd.Flags = 1u;

      newCmd.ColorSpace     = dataPosition.StrokeColorSpace;
      newCmd.Color          = dataPosition.StrokeColor;
      newCmd.Alpha          = dataPosition.StrokeAlpha;
      newCmd.Pattern        = dataPosition.StrokePattern;

      // A fresh StrokeContext copies join, cap, width, miter limit and dash settings from the
      // state and starts Sn, Bn, Offset and Phase at zero and IsDot and Toggle at false, so no two
      // nodes share one context.
      newCmd.StrokeCtx      = new StrokeContext();
      newCmd.StrokeCtx.LineJoin    = dataPosition.LineJoin;
      newCmd.StrokeCtx.LineCap     = dataPosition.LineCap;
      newCmd.StrokeCtx.LineWidth   = dataPosition.LineWidth;
      newCmd.StrokeCtx.MiterLimit  = dataPosition.MiterLimit;
      newCmd.StrokeCtx.Sn      = 0;
      newCmd.StrokeCtx.Bn      = 0;
      newCmd.StrokeCtx.IsDot     = false;
      newCmd.StrokeCtx.DashPattern = dataPosition.DashPattern;
      newCmd.StrokeCtx.DashPhase   = dataPosition.DashPhase;
      newCmd.StrokeCtx.Toggle      = false;
      newCmd.StrokeCtx.Offset      = 0;
      newCmd.StrokeCtx.Phase       = 0.0;

      newCmd.BlendMode     = dataPosition.BlendMode;
      newCmd.SoftMask      = dataPosition.ViewConnection;

      variableCount.Next = newCmd;
      variableCount = newCmd;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void HideActivator(ExtensibleGraphicPath activeManager, PdfRenderingGraphicsState dataPosition, PdfFillMode nextFilter, Boolean managerToken)
    {
      var newCmd = new PdfRenderNode(PdfRenderCommand.FillPath);

      // Fill bounds use the same corner transform as StrokePath but without the half-width margin.
      activeManager.SplitContext(ref newCmd.LLX, ref newCmd.LLY, ref newCmd.URX, ref newCmd.URY);

      double x0, y0;
      dataPosition.CTM.TransformPoint(newCmd.LLX, newCmd.LLY, out x0, out y0);

      double x1, y1;
      dataPosition.CTM.TransformPoint(newCmd.URX, newCmd.URY, out x1, out y1);

      newCmd.LLX = Math.Min(x0, x1);
      newCmd.LLY = Math.Min(y0, y1);
      newCmd.URX = Math.Max(x0, x1);
      newCmd.URY = Math.Max(y0, y1);

      newCmd.DisplayItem = activeManager.Enable();
      newCmd.CTM = new PdfMatrix(dataPosition.CTM);

      newCmd.ColorSpace     = dataPosition.FillColorSpace;
      newCmd.Color          = dataPosition.FillColor;
      newCmd.Alpha          = dataPosition.FillAlpha;
      newCmd.Pattern        = dataPosition.FillPattern;
      newCmd.BlendMode      = dataPosition.BlendMode;
      newCmd.SoftMask       = dataPosition.ViewConnection;

      // Flags is rebuilt from 0: 1 for the boolean argument and 0x2 for the even-odd rule, so an
      // even-odd fill with the flag set stores 3.
      newCmd.Flags          = 0;

      if (managerToken)
        newCmd.Flags += 1;

      if (nextFilter == PdfFillMode.EvenOddRule)
        newCmd.Flags += 0x2;

      variableCount.Next = newCmd;
      variableCount = newCmd;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void SortAssistant(ExtensibleGraphicPath activeManager, PdfRenderingGraphicsState dataPosition, PdfFillMode nextFilter, Boolean managerToken)
    {
      // ClipDepth on the shared state is raised before the node is built, once per recorded clip
      // path; nothing in this class lowers it.
      dataPosition.ClipDepth = dataPosition.ClipDepth + 1;

      var newCmd = new PdfRenderNode(PdfRenderCommand.ClipPath);

      // No bounding box is computed for clip nodes; they carry the path result, matrix and fill
      // colour settings.
      newCmd.DisplayItem        = activeManager.Enable();
      newCmd.CTM                = new PdfMatrix(dataPosition.CTM);

      newCmd.ColorSpace         = dataPosition.FillColorSpace;
      newCmd.Color              = dataPosition.FillColor;
      newCmd.Alpha              = dataPosition.FillAlpha;
      newCmd.BlendMode          = dataPosition.BlendMode;
      newCmd.SoftMask           = dataPosition.ViewConnection;

      newCmd.Flags              = 0;

      if (nextFilter == PdfFillMode.EvenOddRule)
        newCmd.Flags += 0x2;

      // With the boolean set, bit 1 is added and the low byte of QuoteTextFile goes into the top 8
      // bits: 0x1234 with even-odd gives 0x2 + 1 + (0x34 << 24) = 0x34000003.
      if (managerToken)
      {
        newCmd.Flags += 1;
        var mask7 = (UInt32)(dataPosition.QuoteTextFile & 0xFF);
        newCmd.Flags += mask7 << 24;
      }

      variableCount.Next = newCmd;
      variableCount = newCmd;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void PrintMenu(ExtensibleGraphicPath activeManager, PdfRenderingGraphicsState dataPosition)
    {
      dataPosition.ClipDepth = dataPosition.ClipDepth + 1;

      // A stroke clip also raises ClipDepth and takes the stroke colour and a fresh StrokeContext
      // like StrokePath, but stores no pattern and no bounds.
      var newCmd = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);

      newCmd.DisplayItem        = activeManager.Enable();
      newCmd.CTM                = new PdfMatrix(dataPosition.CTM);

      newCmd.ColorSpace         = dataPosition.StrokeColorSpace;
      newCmd.Color              = dataPosition.StrokeColor;
      newCmd.Alpha              = dataPosition.StrokeAlpha;

      newCmd.StrokeCtx          = new StrokeContext();
      newCmd.StrokeCtx.LineJoin     = dataPosition.LineJoin;
      newCmd.StrokeCtx.LineCap      = dataPosition.LineCap;
      newCmd.StrokeCtx.LineWidth    = dataPosition.LineWidth;
      newCmd.StrokeCtx.MiterLimit   = dataPosition.MiterLimit;
      newCmd.StrokeCtx.Sn       = 0;
      newCmd.StrokeCtx.Bn       = 0;
      newCmd.StrokeCtx.IsDot        = false;
      newCmd.StrokeCtx.DashPattern  = dataPosition.DashPattern;
      newCmd.StrokeCtx.DashPhase    = dataPosition.DashPhase;
      newCmd.StrokeCtx.Toggle       = false;
      newCmd.StrokeCtx.Offset       = 0;
      newCmd.StrokeCtx.Phase        = 0.0;

      newCmd.BlendMode              = dataPosition.BlendMode;
      newCmd.SoftMask               = dataPosition.ViewConnection;

      variableCount.Next = newCmd;
      variableCount = newCmd;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void RegisterLine(GraphicShading activeManager, PdfRenderingGraphicsState dataPosition, Boolean nextFilter, Boolean managerToken)
    {
      var newCmd = new PdfRenderNode(PdfRenderCommand.FillShading);

      newCmd.DisplayItem       = activeManager;
      newCmd.CTM               = new PdfMatrix(dataPosition.CTM);
      // managerToken picks stroke alpha over fill alpha; nextFilter adds 4 to Flags.
      newCmd.Alpha             = managerToken ? dataPosition.StrokeAlpha : dataPosition.FillAlpha;
      newCmd.BlendMode         = dataPosition.BlendMode;
      newCmd.SoftMask          = dataPosition.ViewConnection;

      if (nextFilter)
        newCmd.Flags += 4;

      variableCount.Next = newCmd;
      variableCount = newCmd;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void ResolveToolbox(GraphicImage activeManager, PdfRenderingGraphicsState dataPosition)
    {
      var newCmd = new PdfRenderNode(PdfRenderCommand.FillImage);

      newCmd.DisplayItem         = activeManager;
      newCmd.CTM                 = new PdfMatrix(dataPosition.CTM);
      newCmd.Alpha               = dataPosition.FillAlpha;
      newCmd.BlendMode           = dataPosition.BlendMode;
      newCmd.SoftMask            = dataPosition.ViewConnection;
      // Image nodes are marked by OR-ing in 16, which leaves other bits in Flags unchanged.
      newCmd.Flags              |= 16u;

      variableCount.Next = newCmd;
      variableCount = newCmd;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void ListCondition(GraphicImage activeManager, PdfRenderingGraphicsState dataPosition)
    {
      // Unlike FillImage, an image-mask node also takes the fill colour space, colour and pattern.
      var newCmd = new PdfRenderNode(PdfRenderCommand.FillImageMask);

      newCmd.DisplayItem         = activeManager;
      newCmd.CTM                 = new PdfMatrix(dataPosition.CTM);
      newCmd.ColorSpace          = dataPosition.FillColorSpace;
      newCmd.Color               = dataPosition.FillColor;
      newCmd.Alpha               = dataPosition.FillAlpha;
      newCmd.Pattern             = dataPosition.FillPattern;
      newCmd.BlendMode           = dataPosition.BlendMode;
      newCmd.SoftMask            = dataPosition.ViewConnection;

      variableCount.Next = newCmd;
      variableCount = newCmd;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void IncreaseGroup(GraphicPattern activeManager, PdfRenderingGraphicsState dataPosition)
    {
      var newCmd = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);

      newCmd.DisplayItem         = activeManager;
      newCmd.CTM                 = new PdfMatrix(dataPosition.CTM);
      newCmd.SoftMask            = dataPosition.ViewConnection;

      variableCount.Next = newCmd;
      variableCount = newCmd;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void Enable(GraphicPattern activeManager)
    {
      var newCmd = new PdfRenderNode(PdfRenderCommand.EndPatternTile);

      newCmd.DisplayItem = activeManager;
      // The pattern-tile end gets a PdfMatrix from the parameterless constructor, since no
      // graphics state is passed here.
      newCmd.CTM = new PdfMatrix();

      variableCount.Next = newCmd;
      variableCount = newCmd;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void EditPlugin(ExtensibleGraphicPath activeManager, PdfRenderingGraphicsState dataPosition, PdfMatrix nextFilter, Boolean managerToken)
    {
      var newCmd = new PdfRenderNode(PdfRenderCommand.RenderPattern);

      // DisplayItem pairs the path result with the stroke or fill pattern; managerToken picks
      // stroke for pattern and alpha and sets Flags to 8, otherwise fill and 0. Only width and
      // miter limit go into the StrokeContext.
      newCmd.DisplayItem       = new Object[2] { activeManager.Enable(), managerToken ? dataPosition.StrokePattern : dataPosition.FillPattern };
      newCmd.CTM               = new PdfMatrix(dataPosition.CTM);
      newCmd.Flags             = (uint)(managerToken ? 8 : 0);

      newCmd.StrokeCtx         = new StrokeContext();
      newCmd.StrokeCtx.LineWidth   = dataPosition.LineWidth;
      newCmd.StrokeCtx.MiterLimit  = dataPosition.MiterLimit;

      newCmd.Alpha             = managerToken ? dataPosition.StrokeAlpha : dataPosition.FillAlpha;
      newCmd.SoftMask          = dataPosition.ViewConnection;

      variableCount.Next = newCmd;
      variableCount = newCmd;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void ViewDevice(Double[] activeManager, PdfRenderingGraphicsState dataPosition)
    {
      // Begin and end soft-mask nodes are recorded only while the state holds a soft mask in
      // ViewConnection; the begin node keeps that mask together with the double array.
      if (dataPosition.ViewConnection != null)
      {
        var newCmd = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);

        newCmd.DisplayItem         = new Object[2] { dataPosition.ViewConnection, activeManager };

        newCmd.SoftMask            = dataPosition.ViewConnection;
        newCmd.CTM                 = new PdfMatrix(dataPosition.CTM);

        variableCount.Next = newCmd;
        variableCount = newCmd;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void PublishPlugin(PdfRenderingGraphicsState activeManager)
    {
      if (activeManager.ViewConnection != null)
      {
        var newCmd = new PdfRenderNode(PdfRenderCommand.EndSoftMask);

        newCmd.DisplayItem         = activeManager.ViewConnection;
        newCmd.SoftMask            = activeManager.ViewConnection;
        newCmd.CTM                 = new PdfMatrix(activeManager.CTM);

        variableCount.Next = newCmd;
        variableCount = newCmd;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void ViewOutline(PdfRenderingGraphicsState activeManager)
    {
      // SetSoftMask is recorded unconditionally, so a null ViewConnection is stored as it is.
      var newCmd = new PdfRenderNode(PdfRenderCommand.SetSoftMask);

      newCmd.DisplayItem         = activeManager.ViewConnection;
      newCmd.SoftMask            = activeManager.ViewConnection;
      newCmd.CTM                 = new PdfMatrix(activeManager.CTM);

      variableCount.Next = newCmd;
      variableCount = newCmd;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void LoadConnection(Double[] activeManager, Double[] dataPosition, PdfRenderingGraphicsState nextFilter, PdfTransparencyGroup managerToken)
    {
      var newCmd = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);

      // DisplayItem holds the group, then the second array, then the first, in that order.
      newCmd.DisplayItem       = new Object[3] { managerToken, dataPosition, activeManager };
      newCmd.CTM               = new PdfMatrix(nextFilter.CTM);
      newCmd.Alpha             = nextFilter.FillAlpha;
      newCmd.BlendMode         = nextFilter.BlendMode;
      newCmd.SoftMask          = nextFilter.ViewConnection;

      variableCount.Next = newCmd;
      variableCount = newCmd;

      // The node keeps the alpha, blend mode and soft mask in force before the group; the caller's
      // state is then reset to alpha 1.0, Normal blending and no soft mask, so commands recorded
      // afterwards start from those values.
      nextFilter.FillAlpha = 1.0;
      nextFilter.StrokeAlpha = 1.0;
      nextFilter.BlendMode = PdfBlendMode.Normal;
      nextFilter.ViewConnection = null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void SaveDomain(PdfRenderingGraphicsState activeManager, PdfTransparencyGroup dataPosition)
    {
      // The end node reads alpha, blend mode and soft mask from the state passed at this point,
      // not from the begin node, and gets a parameterless PdfMatrix.
      var newCmd = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);

      newCmd.DisplayItem         = dataPosition;
      newCmd.CTM                 = new PdfMatrix();
      newCmd.Alpha               = activeManager.FillAlpha;
      newCmd.BlendMode           = activeManager.BlendMode;
      newCmd.SoftMask            = activeManager.ViewConnection;

      variableCount.Next = newCmd;
      variableCount = newCmd;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void SortIcon()
    {
      // Appends a node carrying only its ParseComplete command.
      var newCmd = new PdfRenderNode(PdfRenderCommand.ParseComplete);

      variableCount.Next = newCmd;
      variableCount = newCmd;
    }
  }
}
