/*
 * Records drawing operations as a singly linked list of PdfRenderNode instead of drawing them. The
 * inherited userDataCollection keeps the list head and lastManager keeps the tail. Each override
 * builds one node tagged with a PdfRenderCommand, copies the relevant stroke or fill values from
 * the graphics state into it, and appends it at the tail, so the nodes follow call order. Some
 * calls also change the state they are given: the two clip methods raise ClipDepth, and the
 * transparency-group start resets alpha, blend mode and soft mask. Flags packs per-node options as
 * separate bits (1, 2, 4, 8, 16), and clip nodes also use the top byte.
 */
using System;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
    internal class TextFileSerializer : WindowManager
    {
        internal TextFileSerializer(PdfRenderNode lastFont)
        {
            // A null head is replaced by a None node, so the list always has a head and the tail
            // can be appended to without a null check.
            userDataCollection = lastFont ?? new PdfRenderNode(PdfRenderCommand.None);

            // The first append overwrites any Next the supplied head already had.
            lastManager = userDataCollection;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ConnectMemory(PdfRenderingGraphicsState lastFont)
        {
            // Save and restore nodes capture the stroke-side color, alpha and pattern together
            // with the blend mode and soft mask. No fill values are recorded.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState)
            {
                DisplayItem = lastFont.DisableSelection,
                CTM = new PdfMatrix(lastFont.CTM),
                ColorSpace = lastFont.StrokeColorSpace,
                Color = lastFont.StrokeColor,
                Alpha = lastFont.StrokeAlpha,
                Pattern = lastFont.StrokePattern,
                BlendMode = lastFont.BlendMode,
                SoftMask = lastFont.PrintAddin,
            };

            lastManager.Next = node;
            lastManager = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ChangePlugin(PdfRenderingGraphicsState lastFont)
        {
            // Carries the same set of values as the SaveGraphicsState node, taken from the state
            // as it is at restore time.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState)
            {
                DisplayItem = lastFont.DisableSelection,
                CTM = new PdfMatrix(lastFont.CTM),
                ColorSpace = lastFont.StrokeColorSpace,
                Color = lastFont.StrokeColor,
                Alpha = lastFont.StrokeAlpha,
                Pattern = lastFont.StrokePattern,
                BlendMode = lastFont.BlendMode,
                SoftMask = lastFont.PrintAddin,
            };

            lastManager.Next = node;
            lastManager = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EditDatabase(PdfRenderingGraphicsState lastFont)
        {
            // Records only the CTM and the new blend mode. Color and mask fields are left at the
            // node's defaults.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetBlendMode)
            {
                CTM = new PdfMatrix(lastFont.CTM),
                BlendMode = lastFont.BlendMode,
            };

            lastManager.Next = node;
            lastManager = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisposeSymbol(ExtensibleGraphicPath lastFont, PdfRenderingGraphicsState lastPath, bool wrapperCount)
        {
            // FindTemplate fills the node's bounds in path space. They are then widened by half
            // the line width on each side to cover the stroke, and mapped through the CTM.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.StrokePath);

            lastFont.FindTemplate(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);

            double half_width = lastPath.LineWidth / 2.0;
            node.LLX -= half_width;
            node.LLY -= half_width;
            node.URX += half_width;
            node.URY += half_width;
            double tllx, tlly;
            lastPath.CTM.TransformPoint(node.LLX, node.LLY, out tllx, out tlly);
            double turx, tury;
            lastPath.CTM.TransformPoint(node.URX, node.URY, out turx, out tury);
            // The two mapped corners are reordered with Min and Max because the CTM may flip an
            // axis. Example: bounds (0,0)-(10,10) with width 2 become (-1,-1)-(11,11). Under a
            // y-flip CTM the corners map to (-1,1) and (11,-11), which are stored as
            // (-1,-11)-(11,1).
            node.LLX = Math.Min(tllx, turx);
            node.LLY = Math.Min(tlly, tury);
            node.URX = Math.Max(tllx, turx);
            node.URY = Math.Max(tlly, tury);

            node.DisplayItem = lastFont.SortControl();
            node.CTM = new PdfMatrix(lastPath.CTM);
            // Bit 1 records the boolean parameter. Stroke nodes set no other flag bits here.
            if (wrapperCount)
                node.Flags = 1;
            node.ColorSpace = lastPath.StrokeColorSpace;
            node.Color = lastPath.StrokeColor;
            node.Alpha = lastPath.StrokeAlpha;
            node.Pattern = lastPath.StrokePattern;
            node.StrokeCtx = new StrokeContext();
            node.StrokeCtx.LineJoin = lastPath.LineJoin;
            node.StrokeCtx.LineCap = lastPath.LineCap;
            node.StrokeCtx.LineWidth = lastPath.LineWidth;
            node.StrokeCtx.MiterLimit = lastPath.MiterLimit;
            // These stroke-context fields get fixed starting values for every node rather than
            // values taken from the graphics state.
            node.StrokeCtx.Sn = 0;
            node.StrokeCtx.Bn = 0;
            node.StrokeCtx.IsDot = false;
            node.StrokeCtx.DashPattern = lastPath.DashPattern;
            node.StrokeCtx.DashPhase = lastPath.DashPhase;
            node.StrokeCtx.Toggle = false;
            node.StrokeCtx.Offset = 0;
            node.StrokeCtx.Phase = 0.0;
            node.BlendMode = lastPath.BlendMode;
            node.SoftMask = lastPath.PrintAddin;

            lastManager.Next = node;
            lastManager = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UpdateTemplate(ExtensibleGraphicPath lastFont, PdfRenderingGraphicsState lastPath, PdfFillMode wrapperCount, bool propStoreHeader)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillPath);

            // Fill bounds are mapped the same way as stroke bounds but without the half-line-width
            // padding.
            lastFont.FindTemplate(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);

            double tllx, tlly;
            lastPath.CTM.TransformPoint(node.LLX, node.LLY, out tllx, out tlly);
            double turx, tury;
            lastPath.CTM.TransformPoint(node.URX, node.URY, out turx, out tury);
            node.LLX = Math.Min(tllx, turx);
            node.LLY = Math.Min(tlly, tury);
            node.URX = Math.Max(tllx, turx);
            node.URY = Math.Max(tlly, tury);

            node.DisplayItem = lastFont.SortControl();
            node.CTM = new PdfMatrix(lastPath.CTM);
            node.ColorSpace = lastPath.FillColorSpace;
            node.Color = lastPath.FillColor;
            node.Alpha = lastPath.FillAlpha;
            node.Pattern = lastPath.FillPattern;
            node.BlendMode = lastPath.BlendMode;
            node.SoftMask = lastPath.PrintAddin;
            node.Flags = 0;

            // The flags combine additively. Example: the boolean set with even-odd filling gives
            // Flags 3, and nonzero winding without the boolean gives 0.
            if (propStoreHeader)
                node.Flags += 1;

            if (wrapperCount == PdfFillMode.EvenOdd)
                node.Flags += 2;

            lastManager.Next = node;
            lastManager = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FindSolution(ExtensibleGraphicPath lastFont, PdfRenderingGraphicsState lastPath, PdfFillMode wrapperCount, bool propStoreHeader)
        {
            // ClipDepth is raised on the caller's state before the node is built. After this call
            // the state counts one more clip, and no bounds are computed for clip nodes.
            lastPath.ClipDepth = lastPath.ClipDepth + 1;
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipPath);

            node.DisplayItem = lastFont.SortControl();
            node.CTM = new PdfMatrix(lastPath.CTM);
            node.ColorSpace = lastPath.FillColorSpace;
            node.Color = lastPath.FillColor;
            node.Alpha = lastPath.FillAlpha;
            node.BlendMode = lastPath.BlendMode;
            node.SoftMask = lastPath.PrintAddin;
            node.Flags = 0;

            if (wrapperCount == PdfFillMode.EvenOdd)
                node.Flags += 2;

            if (propStoreHeader)
            {
                node.Flags += 1;
                // Only the low byte of QuoteDeployment is kept and shifted into bits 24–31.
                // Example: 0x1234 becomes 0x34000000, so the boolean set with even-odd filling
                // gives 0x34000003. This high byte is written only when the boolean is true.
                uint num = (uint)(lastPath.QuoteDeployment & 0xff);
                node.Flags += (num << 24);
            }

            lastManager.Next = node;
            lastManager = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RemoveAssistant(ExtensibleGraphicPath lastFont, PdfRenderingGraphicsState lastPath)
        {
            // Clipping to a stroke outline also raises ClipDepth. The node copies the stroke
            // settings so the outline can be rebuilt, but it records no pattern and no bounds.
            lastPath.ClipDepth = lastPath.ClipDepth + 1;
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);

            node.DisplayItem = lastFont.SortControl();
            node.CTM = new PdfMatrix(lastPath.CTM);
            node.ColorSpace = lastPath.StrokeColorSpace;
            node.Color = lastPath.StrokeColor;
            node.Alpha = lastPath.StrokeAlpha;

            node.StrokeCtx = new StrokeContext();
            node.StrokeCtx.LineJoin = lastPath.LineJoin;
            node.StrokeCtx.LineCap = lastPath.LineCap;
            node.StrokeCtx.LineWidth = lastPath.LineWidth;
            node.StrokeCtx.MiterLimit = lastPath.MiterLimit;
            node.StrokeCtx.Sn = 0;
            node.StrokeCtx.Bn = 0;
            node.StrokeCtx.IsDot = false;
            node.StrokeCtx.DashPattern = lastPath.DashPattern;
            node.StrokeCtx.DashPhase = lastPath.DashPhase;
            node.StrokeCtx.Toggle = false;
            node.StrokeCtx.Offset = 0;
            node.StrokeCtx.Phase = 0.0;

            node.BlendMode = lastPath.BlendMode;
            node.SoftMask = lastPath.PrintAddin;

            lastManager.Next = node;
            lastManager = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RegisterGroup(GraphicShading lastFont, PdfRenderingGraphicsState lastPath, bool wrapperCount, bool propStoreHeader)
        {
            // DisplayItem is the shading object itself. The final boolean chooses stroke alpha
            // over fill alpha.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillShading)
            {
                DisplayItem = lastFont,
                CTM = new PdfMatrix(lastPath.CTM),
                Alpha = propStoreHeader ? lastPath.StrokeAlpha : lastPath.FillAlpha,
                BlendMode = lastPath.BlendMode,
                SoftMask = lastPath.PrintAddin,
            };

            // Bit 4 is added to whatever Flags value the new node starts with.
            if (wrapperCount)
                node.Flags += 4;

            lastManager.Next = node;
            lastManager = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void PrintToolbar(GraphicImage lastFont, PdfRenderingGraphicsState lastPath)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImage);

            node.DisplayItem = lastFont;
            node.CTM = new PdfMatrix(lastPath.CTM);
            node.Alpha = lastPath.FillAlpha;
            node.BlendMode = lastPath.BlendMode;
            node.SoftMask = lastPath.PrintAddin;
            // Bit 16 is ORed in, so it cannot disturb any bit the node already carries.
            node.Flags = node.Flags | 16;

            lastManager.Next = node;
            lastManager = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SortSolution(GraphicImage lastFont, PdfRenderingGraphicsState lastPath)
        {
            // Unlike FillImage, the mask node also carries the fill color space, color and pattern
            // used to paint through the mask.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImageMask)
            {
                DisplayItem = lastFont,
                CTM = new PdfMatrix(lastPath.CTM),
                ColorSpace = lastPath.FillColorSpace,
                Color = lastPath.FillColor,
                Alpha = lastPath.FillAlpha,
                Pattern = lastPath.FillPattern,
                BlendMode = lastPath.BlendMode,
                SoftMask = lastPath.PrintAddin,
            };

            lastManager.Next = node;
            lastManager = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AttachStream(GraphicPattern lastFont, PdfRenderingGraphicsState lastPath)
        {
            // Begin and end tile nodes must bracket the nodes recorded for the tile's content,
            // because the list keeps call order.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginPatternTile)
            {
                DisplayItem = lastFont,
                CTM = new PdfMatrix(lastPath.CTM),
                SoftMask = lastPath.PrintAddin,
            };

            lastManager.Next = node;
            lastManager = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SortControl(GraphicPattern lastFont)
        {
            // Takes no graphics state, so the end node gets a default-constructed matrix instead
            // of a CTM.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndPatternTile)
            {
                DisplayItem = lastFont,
                CTM = new PdfMatrix()
            };

            lastManager.Next = node;
            lastManager = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ListComponent(ExtensibleGraphicPath lastFont, PdfRenderingGraphicsState lastPath, PdfMatrix wrapperCount, bool propStoreHeader)
        {
            // DisplayItem pairs the path with the stroke or fill pattern, chosen by the boolean
            // that also sets bit 8 and picks the alpha. The stroke context carries only the line
            // width and miter limit.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RenderPattern)
            {
                DisplayItem = new object[] { lastFont.SortControl(), propStoreHeader ? lastPath.StrokePattern : lastPath.FillPattern },
                CTM = new PdfMatrix(lastPath.CTM),
                Flags = propStoreHeader ? 8 : (uint)0,
                StrokeCtx = new StrokeContext()
                {
                    LineWidth = lastPath.LineWidth,
                    MiterLimit = lastPath.MiterLimit
                },
                Alpha = propStoreHeader ? lastPath.StrokeAlpha : lastPath.FillAlpha,
                SoftMask = lastPath.PrintAddin
            };

            lastManager.Next = node;
            lastManager = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AttachSolution(double[] lastFont, PdfRenderingGraphicsState lastPath)
        {
            // A node is appended only when a soft mask is set. DisplayItem pairs that mask with
            // the double array argument.
            if (lastPath.PrintAddin != null)
            {
                PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginSoftMask)
                {
                    DisplayItem = new object[] { lastPath.PrintAddin, lastFont },
                    SoftMask = lastPath.PrintAddin,
                    CTM = new PdfMatrix(lastPath.CTM),
                };

                lastManager.Next = node;
                lastManager = node;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReplaceStream(PdfRenderingGraphicsState lastFont)
        {
            // Uses the same soft-mask test as AttachSolution, so begin and end nodes stay paired
            // only if PrintAddin does not change between the two calls.
            if (lastFont.PrintAddin != null)
            {
                PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndSoftMask)
                {
                    DisplayItem = lastFont.PrintAddin,
                    SoftMask = lastFont.PrintAddin,
                    CTM = new PdfMatrix(lastFont.CTM),
                };

                lastManager.Next = node;
                lastManager = node;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EnableTemplate(PdfRenderingGraphicsState lastFont)
        {
            // Unlike the begin and end calls, this one appends unconditionally, so the recorded
            // mask may be null.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetSoftMask)
            {
                DisplayItem = lastFont.PrintAddin,
                SoftMask = lastFont.PrintAddin,
                CTM = new PdfMatrix(lastFont.CTM),
            };

            lastManager.Next = node;
            lastManager = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisconnectPartition(double[] lastFont, double[] lastPath, PdfRenderingGraphicsState wrapperCount, PdfTransparencyGroup propStoreHeader)
        {
            // DisplayItem holds the group, then the second array, then the first, which is the
            // reverse of the parameter order.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup)
            {
                DisplayItem = new object[] { propStoreHeader, lastPath, lastFont },
                CTM = new PdfMatrix(wrapperCount.CTM),
                Alpha = wrapperCount.FillAlpha,
                BlendMode = wrapperCount.BlendMode,
                SoftMask = wrapperCount.PrintAddin,
            };

            lastManager.Next = node;
            lastManager = node;

            // After the state's alpha, blend mode and soft mask are stored on the group node, the
            // state is reset. Nodes appended for the group's content then carry alpha 1.0, Normal
            // blend and no mask, and only the group node holds the originals. Stroke alpha is
            // reset as well even though the node does not record it.
            wrapperCount.FillAlpha = 1.0;
            wrapperCount.StrokeAlpha = 1.0;
            wrapperCount.BlendMode = PdfBlendMode.Normal;
            wrapperCount.PrintAddin = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void LoadOptions(PdfRenderingGraphicsState lastFont, PdfTransparencyGroup lastPath)
        {
            // Records the state's current fill alpha, blend mode and mask, but does not put back
            // the values that DisconnectPartition cleared.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup)
            {
                DisplayItem = lastPath,
                CTM = new PdfMatrix(),
                Alpha = lastFont.FillAlpha,
                BlendMode = lastFont.BlendMode,
                SoftMask = lastFont.PrintAddin,
            };

            lastManager.Next = node;
            lastManager = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void InsertComponent()
        {
            // Appends a ParseComplete node after everything recorded so far.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ParseComplete);

            lastManager.Next = node;
            lastManager = node;
        }
    }
}
