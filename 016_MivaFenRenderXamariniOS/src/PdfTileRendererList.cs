/*
 * Turns each drawing operation from the graphics-state interpreter into a PdfRenderNode and
 * forwards it, with the renderer settings, to the next PdfTileRenderer. Every override follows one
 * pattern: NewRenderNode stamps a command on the shared nameSet node, the override resets Flags
 * and copies the CTM, color, alpha, blend mode and soft mask it needs from the graphics state,
 * then calls nextRenderer.TestWindow. Since the base NewRenderNode reuses one node, any field an
 * override does not set keeps the value from the previous command, and a reference kept by the
 * next renderer sees later overwrites. Path commands also compute a device-space bounding box, and
 * clip and transparency-group commands change the caller's graphics state.
 */
using System;
using System.ComponentModel;

using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class PdfTileRendererList : DiskTree
    {
        private PdfRendererSettings pdfRendererOptions;
        private MivaFen.Rendering.PdfTileRenderer nextRenderer;

        internal PdfTileRendererList(MivaFen.Rendering.PdfTileRenderer nextRenderer, PdfRendererSettings pdfRendererOptions)
        {
            this.nextRenderer = nextRenderer;
            this.pdfRendererOptions = pdfRendererOptions;
            // StrokeCtx is created once here and shared by every stroke command, which is why
            // those commands clear and reset its fields each time.
            nameSet.StrokeCtx = new StrokeContext();
        }

        internal MivaFen.Rendering.PdfTileRenderer NextRenderer => nextRenderer;

        /// <summary>
        /// Allocates nothing: it sets Command on the existing nameSet and returns that same object,
        /// so the callers' assignment back to nameSet keeps the same node unless a derived class
        /// returns another.
        /// </summary>
        internal virtual PdfRenderNode NewRenderNode(PdfRenderCommand renderCommand)
        {
            nameSet.Command = renderCommand;
            return nameSet;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void PrintActivity(PdfRenderingGraphicsState gs)
        {
            // Records only the stroke side of the state (color space, color, alpha, pattern), plus
            // blend mode, soft mask and the EditWindow item.
            nameSet = NewRenderNode(PdfRenderCommand.SaveGraphicsState);

            nameSet.Flags = 0;

            nameSet.DisplayItem = gs.EditWindow;

            nameSet.CTM.UpdateFrom(gs.CTM);

            nameSet.ColorSpace = gs.StrokeColorSpace;
            nameSet.Color = gs.StrokeColor;
            nameSet.Alpha = gs.StrokeAlpha;
            nameSet.Pattern = gs.StrokePattern;

            nameSet.BlendMode = gs.BlendMode;
            nameSet.SoftMask = gs.BuildSymbol;

            nextRenderer.TestWindow(nameSet, pdfRendererOptions);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void CleanStore(PdfRenderingGraphicsState gs)
        {
            // Carries the same fields as the save node, read from the state passed in at restore
            // time.
            nameSet = NewRenderNode(PdfRenderCommand.RestoreGraphicsState);

            nameSet.Flags = 0;

            nameSet.DisplayItem = gs.EditWindow;

            nameSet.CTM.UpdateFrom(gs.CTM);

            nameSet.ColorSpace = gs.StrokeColorSpace;
            nameSet.Color = gs.StrokeColor;
            nameSet.Alpha = gs.StrokeAlpha;
            nameSet.Pattern = gs.StrokePattern;

            nameSet.BlendMode = gs.BlendMode;
            nameSet.SoftMask = gs.BuildSymbol;

            nextRenderer.TestWindow(nameSet, pdfRendererOptions);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void InsertNode(PdfRenderingGraphicsState gs)
        {
            // Only CTM and blend mode are set; color, alpha, soft mask and DisplayItem still hold
            // what the previous command wrote.
            nameSet = NewRenderNode(PdfRenderCommand.SetBlendMode);

            nameSet.Flags = 0;

            nameSet.CTM.UpdateFrom(gs.CTM);

            nameSet.BlendMode = gs.BlendMode;

            nextRenderer.TestWindow(nameSet, pdfRendererOptions);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void AllocateDrive(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool strokePath)
        {
            nameSet = NewRenderNode(PdfRenderCommand.StrokePath);

            nameSet.Flags = 0;

            // path.CleanStore fills the four box fields in path coordinates, before any transform.
            path.CleanStore(ref nameSet.LLX, ref nameSet.LLY, ref nameSet.URX, ref nameSet.URY);

            // The box grows by half the line width on every side before transforming, so a stroke
            // centred on its edge stays inside: a box (0,0)-(10,4) with LineWidth 2 becomes
            // (-1,-1)-(11,5).
            double lineCapSquareHalfDelta = gs.LineWidth / 2.0;

            nameSet.LLX -= lineCapSquareHalfDelta;
            nameSet.LLY -= lineCapSquareHalfDelta;
            nameSet.URX += lineCapSquareHalfDelta;
            nameSet.URY += lineCapSquareHalfDelta;

            // All four corners are transformed. Min and max then reorder them, so a CTM
            // that flips an axis still gives LL below and left of UR.
            gs.CTM.TransformPoint(nameSet.LLX, nameSet.LLY, out double x1, out double y1);
            gs.CTM.TransformPoint(nameSet.URX, nameSet.URY, out double x2, out double y2);
            gs.CTM.TransformPoint(nameSet.LLX, nameSet.URY, out double x3, out double y3);
            gs.CTM.TransformPoint(nameSet.URX, nameSet.LLY, out double x4, out double y4);

            // Continuing the example with a CTM scaling x by 2 and y by -2, the corners map to x
            // in {-2, 22} and y in {2, -10}, giving LL (-2,-10) and UR (22,2).
            nameSet.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
            nameSet.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
            nameSet.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
            nameSet.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));

            nameSet.DisplayItem = path;

            nameSet.CTM.UpdateFrom(gs.CTM);

            // Flags is 1 when strokePath is set and stays 0 otherwise.
            if (strokePath)
            {
                nameSet.Flags = 1;
            }

            nameSet.ColorSpace = gs.StrokeColorSpace;
            nameSet.Color = gs.StrokeColor;
            nameSet.Alpha = gs.StrokeAlpha;
            nameSet.Pattern = gs.StrokePattern;

            // Clearing Beg and Seg and zeroing Sn, Bn, Offset, Phase, Toggle and IsDot keeps
            // per-stroke state left by the previous stroke command out of this one, since the
            // StrokeCtx object is shared.
            Array.Clear(nameSet.StrokeCtx.Beg, 0, nameSet.StrokeCtx.Beg.Length);
            Array.Clear(nameSet.StrokeCtx.Seg, 0, nameSet.StrokeCtx.Seg.Length);

            nameSet.StrokeCtx.LineJoin = gs.LineJoin;
            nameSet.StrokeCtx.LineCap = gs.LineCap;
            nameSet.StrokeCtx.LineWidth = gs.LineWidth;
            nameSet.StrokeCtx.MiterLimit = gs.MiterLimit;
            nameSet.StrokeCtx.Sn = 0;
            nameSet.StrokeCtx.Bn = 0;
            nameSet.StrokeCtx.IsDot = false;
            nameSet.StrokeCtx.DashPattern = gs.DashPattern;
            nameSet.StrokeCtx.DashPhase = gs.DashPhase;
            nameSet.StrokeCtx.Toggle = false;
            nameSet.StrokeCtx.Offset = 0;
            nameSet.StrokeCtx.Phase = 0;

            nameSet.BlendMode = gs.BlendMode;
            nameSet.SoftMask = gs.BuildSymbol;

            nextRenderer.TestWindow(nameSet, pdfRendererOptions);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ReduceComponent(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool strokePath)
        {
            nameSet = NewRenderNode(PdfRenderCommand.FillPath);

            nameSet.Flags = 0;

            // Fill boxes get no line-width padding; only the transformed corners are bounded.
            path.CleanStore(ref nameSet.LLX, ref nameSet.LLY, ref nameSet.URX, ref nameSet.URY);

            gs.CTM.TransformPoint(nameSet.LLX, nameSet.LLY, out double x1, out double y1);
            gs.CTM.TransformPoint(nameSet.URX, nameSet.URY, out double x2, out double y2);
            gs.CTM.TransformPoint(nameSet.LLX, nameSet.URY, out double x3, out double y3);
            gs.CTM.TransformPoint(nameSet.URX, nameSet.LLY, out double x4, out double y4);

            nameSet.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
            nameSet.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
            nameSet.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
            nameSet.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));

            nameSet.DisplayItem = path;

            nameSet.CTM.UpdateFrom(gs.CTM);

            nameSet.ColorSpace = gs.FillColorSpace;
            nameSet.Color = gs.FillColor;
            nameSet.Alpha = gs.FillAlpha;
            nameSet.Pattern = gs.FillPattern;

            nameSet.BlendMode = gs.BlendMode;
            nameSet.SoftMask = gs.BuildSymbol;

            // Flags is reset again here, so only the values added below count: 1 for strokePath
            // and 2 for even-odd. An even-odd fill that is also stroked gives 3.
            nameSet.Flags = 0;

            if (strokePath)
            {
                nameSet.Flags += 1;
            }

            if (fillMode == PdfFillMode.EvenOdd)
            {
                nameSet.Flags += 2;
            }

            nextRenderer.TestWindow(nameSet, pdfRendererOptions);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void TestWindow(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool fillPath)
        {
            // ClipDepth on the caller's state is raised before the node is built, once per clip
            // command; nothing in this class lowers it.
            gs.ClipDepth = gs.ClipDepth + 1;

            nameSet = NewRenderNode(PdfRenderCommand.ClipPath);

            nameSet.Flags = 0;

            nameSet.DisplayItem = path;

            nameSet.CTM.UpdateFrom(gs.CTM);

            nameSet.ColorSpace = gs.FillColorSpace;
            nameSet.Color = gs.FillColor;
            nameSet.Alpha = gs.FillAlpha;

            nameSet.BlendMode = gs.BlendMode;
            nameSet.SoftMask = gs.BuildSymbol;

            nameSet.Flags = 0;

            // Value 2 marks even-odd and value 1 marks fillPath; with fillPath the low byte of
            // gs.SelectMemory also goes into bits 24-31, so SelectMemory 0x1234 on an even-odd
            // fill clip gives 0x34000003.
            if (fillMode == PdfFillMode.EvenOdd)
            {
                nameSet.Flags += 2;
            }

            if (fillPath)
            {
                nameSet.Flags += 1;

                // Masking with 0xff keeps eight bits, so the shift by 24 stays inside the uint.
                uint id = (uint)((gs.SelectMemory) & 0x000000ff);
                nameSet.Flags += (id << 24);//Fill clip id
            }

            nextRenderer.TestWindow(nameSet, pdfRendererOptions);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void FormatMemory(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs)
        {
            // Stroke clips raise ClipDepth the same way as fill clips but take stroke color and a
            // freshly reset StrokeCtx; neither clip kind computes a bounding box.
            gs.ClipDepth = gs.ClipDepth + 1;

            nameSet = NewRenderNode(PdfRenderCommand.ClipStrokePath);

            nameSet.Flags = 0;

            nameSet.DisplayItem = path;

            nameSet.CTM.UpdateFrom(gs.CTM);

            nameSet.ColorSpace = gs.StrokeColorSpace;
            nameSet.Color = gs.StrokeColor;
            nameSet.Alpha = gs.StrokeAlpha;

            Array.Clear(nameSet.StrokeCtx.Beg, 0, nameSet.StrokeCtx.Beg.Length);
            Array.Clear(nameSet.StrokeCtx.Seg, 0, nameSet.StrokeCtx.Seg.Length);

            nameSet.StrokeCtx.LineJoin = gs.LineJoin;
            nameSet.StrokeCtx.LineCap = gs.LineCap;
            nameSet.StrokeCtx.LineWidth = gs.LineWidth;
            nameSet.StrokeCtx.MiterLimit = gs.MiterLimit;
            nameSet.StrokeCtx.Sn = 0;
            nameSet.StrokeCtx.Bn = 0;
            nameSet.StrokeCtx.IsDot = false;
            nameSet.StrokeCtx.DashPattern = gs.DashPattern;
            nameSet.StrokeCtx.DashPhase = gs.DashPhase;
            nameSet.StrokeCtx.Toggle = false;
            nameSet.StrokeCtx.Offset = 0;
            nameSet.StrokeCtx.Phase = 0;

            nameSet.BlendMode = gs.BlendMode;
            nameSet.SoftMask = gs.BuildSymbol;

            nextRenderer.TestWindow(nameSet, pdfRendererOptions);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SortNetwork(GraphicShading graphicShading, PdfRenderingGraphicsState gs, bool applyPath, bool strokePathControl)
        {
            nameSet = NewRenderNode(PdfRenderCommand.FillShading);

            nameSet.Flags = 0;

            nameSet.DisplayItem = graphicShading;

            nameSet.CTM.UpdateFrom(gs.CTM);

            // Shading alpha follows the stroke or fill alpha depending on strokePathControl; color
            // space and color are not set.
            nameSet.Alpha = strokePathControl ? gs.StrokeAlpha : gs.FillAlpha;

            nameSet.BlendMode = gs.BlendMode;
            nameSet.SoftMask = gs.BuildSymbol;

            // Value 4 marks applyPath and is the only flag a shading node can carry.
            if (applyPath)
            {
                nameSet.Flags += 4;
            }

            nextRenderer.TestWindow(nameSet, pdfRendererOptions);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SelectTextFile(GraphicImage graphicImage, PdfRenderingGraphicsState gs)
        {
            nameSet = NewRenderNode(PdfRenderCommand.FillImage);

            nameSet.Flags = 0;

            nameSet.DisplayItem = graphicImage;

            nameSet.CTM.UpdateFrom(gs.CTM);

            nameSet.Alpha = gs.FillAlpha;

            nameSet.BlendMode = gs.BlendMode;
            nameSet.SoftMask = gs.BuildSymbol;

            // Flags is always 16 for plain images, since it was just reset to 0.
            nameSet.Flags |= 16;

            nextRenderer.TestWindow(nameSet, pdfRendererOptions);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ChangeStore(GraphicImage graphicImage, PdfRenderingGraphicsState gs)
        {
            nameSet = NewRenderNode(PdfRenderCommand.FillImageMask);

            nameSet.Flags = 0;

            nameSet.DisplayItem = graphicImage;

            nameSet.CTM.UpdateFrom(gs.CTM);

            // An image mask, unlike a plain image, takes the fill color space, color and pattern
            // from the state.
            nameSet.ColorSpace = gs.FillColorSpace;
            nameSet.Color = gs.FillColor;
            nameSet.Alpha = gs.FillAlpha;
            nameSet.Pattern = gs.FillPattern;

            nameSet.BlendMode = gs.BlendMode;
            nameSet.SoftMask = gs.BuildSymbol;

            nextRenderer.TestWindow(nameSet, pdfRendererOptions);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SelectTeltanex(GraphicPattern graphicPattern, PdfRenderingGraphicsState gs)
        {
            nameSet = NewRenderNode(PdfRenderCommand.BeginPatternTile);

            nameSet.Flags = 0;

            nameSet.DisplayItem = graphicPattern;

            nameSet.CTM.UpdateFrom(gs.CTM);

            // Only CTM and soft mask are recorded for the tile start; alpha and blend mode keep
            // earlier values.
            nameSet.SoftMask = gs.BuildSymbol;

            nextRenderer.TestWindow(nameSet, pdfRendererOptions);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SortGroup(GraphicPattern graphicPattern)
        {
            nameSet = NewRenderNode(PdfRenderCommand.EndPatternTile);

            nameSet.Flags = 0;

            nameSet.DisplayItem = graphicPattern;

            // No graphics state is passed, so the node gets a newly constructed PdfMatrix instead
            // of a copy of the state's CTM; later UpdateFrom calls write into this new object.
            nameSet.CTM = new PdfMatrix();

            nextRenderer.TestWindow(nameSet, pdfRendererOptions);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ShowNode(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfMatrix matrix, bool strokePath)
        {
            nameSet = NewRenderNode(PdfRenderCommand.RenderPattern);

            // DisplayItem pairs the path with the stroke pattern when strokePath is set and with
            // the fill pattern otherwise; Flags 8 and the stroke alpha mark the stroke case.
            nameSet.DisplayItem = new object[] { path,
                                            strokePath ? gs.StrokePattern : gs.FillPattern };

            nameSet.CTM.UpdateFrom(gs.CTM);

            nameSet.Flags = strokePath ? 8u : 0u;
            nameSet.Alpha = strokePath ? gs.StrokeAlpha : gs.FillAlpha;

            nameSet.SoftMask = gs.BuildSymbol;

            nextRenderer.TestWindow(nameSet, pdfRendererOptions);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void DeleteStream(double[] bbox, PdfRenderingGraphicsState gs)
        {
            // Without a soft mask nothing is forwarded and nameSet keeps the previous command.
            if (gs.BuildSymbol != null)
            {
                nameSet = NewRenderNode(PdfRenderCommand.BeginSoftMask);

                nameSet.Flags = 0;

                // DisplayItem carries the mask and the bounding box array as given, in that order.
                nameSet.DisplayItem = new object[] { gs.BuildSymbol, bbox };

                nameSet.SoftMask = gs.BuildSymbol;

                nameSet.CTM.UpdateFrom(gs.CTM);

                nextRenderer.TestWindow(nameSet, pdfRendererOptions);
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SaveSymbol(PdfRenderingGraphicsState gs)
        {
            // Matches the begin call: a node is sent only when a soft mask is set.
            if (gs.BuildSymbol != null)
            {
                nameSet = NewRenderNode(PdfRenderCommand.EndSoftMask);

                nameSet.Flags = 0;
                nameSet.DisplayItem = gs.BuildSymbol;

                nameSet.SoftMask = gs.BuildSymbol;

                nameSet.CTM.UpdateFrom(gs.CTM);

                nextRenderer.TestWindow(nameSet, pdfRendererOptions);
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SplitTextFile(PdfRenderingGraphicsState gs)
        {
            // Unlike the begin and end calls, this node is sent even when BuildSymbol is null.
            nameSet = NewRenderNode(PdfRenderCommand.SetSoftMask);

            nameSet.Flags = 0;

            nameSet.DisplayItem = gs.BuildSymbol;
            nameSet.SoftMask = gs.BuildSymbol;

            nameSet.CTM.UpdateFrom(gs.CTM);

            nextRenderer.TestWindow(nameSet, pdfRendererOptions);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SelectMethod(double[] m, double[] xobjectBBox, PdfRenderingGraphicsState gs, PdfTransparencyGroup transparencyGroup)
        {
            nameSet = NewRenderNode(PdfRenderCommand.BeginTransparencyGroup);

            nameSet.Flags = 0;

            // DisplayItem packs the group, the XObject bbox and the matrix m in that order.
            nameSet.DisplayItem = new object[] { transparencyGroup, xobjectBBox, m };

            nameSet.CTM.UpdateFrom(gs.CTM);

            // The group's alpha, blend mode and soft mask go into the node before the state is
            // reset below; swapping these steps would record 1.0, Normal and null instead.
            nameSet.Alpha = gs.FillAlpha;

            nameSet.BlendMode = gs.BlendMode;
            nameSet.SoftMask = gs.BuildSymbol;

            // Content drawn inside the group then starts from full opacity, Normal blending and no
            // soft mask, while the group's own values travel on the begin node.
            gs.FillAlpha = 1.0;
            gs.StrokeAlpha = 1.0;
            gs.BlendMode = PdfBlendMode.Normal;
            gs.BuildSymbol = null;

            nextRenderer.TestWindow(nameSet, pdfRendererOptions);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void DeployActivity(PdfRenderingGraphicsState gs, PdfTransparencyGroup transparencyGroup)
        {
            nameSet = NewRenderNode(PdfRenderCommand.EndTransparencyGroup);

            nameSet.Flags = 0;

            nameSet.DisplayItem = transparencyGroup;

            // As with pattern tiles, a fresh PdfMatrix replaces the CTM; alpha, blend mode and
            // soft mask are read from the state as it stands at the end call.
            nameSet.CTM = new PdfMatrix();

            nameSet.Alpha = gs.FillAlpha;

            nameSet.BlendMode = gs.BlendMode;
            nameSet.SoftMask = gs.BuildSymbol;

            nextRenderer.TestWindow(nameSet, pdfRendererOptions);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void RegisterActivator()
        {
            // A new node is allocated here instead of going through NewRenderNode, and it becomes
            // nameSet for any later call.
            nameSet = new PdfRenderNode(PdfRenderCommand.ParseComplete);

            nextRenderer.TestWindow(nameSet, pdfRendererOptions);
        }
    }
}
