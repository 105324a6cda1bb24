/*
 * Records drawing operations as a singly linked list of PdfRenderNode objects instead of drawing
 * them. The constructor makes rootSession the list head, creating an empty None node when no root
 * is given, and makes captionAvailable the tail. Each override builds at most one node for its
 * command, copies the relevant parts of the graphics state onto it and appends it at the tail, so
 * nodes stay in call order. Stroke and fill nodes also store a device-space bounding box. Clip
 * commands raise state.ClipDepth, and beginning a transparency group resets the state's alpha,
 * blend mode and mask. GenerateBitmap appends the ParseComplete node.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System.Linq;
using MivaFen.Core.Cos;
using MivaFen.Core;
using System;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class FileList : AddinOptions
    {
        internal FileList(PdfRenderNode root)
        {
            // A null root gets a new None node, so the list always has a head to append to.
            rootSession = root == null ? new PdfRenderNode(PdfRenderCommand.None) : root;
            // Head and tail start as the same node. Appends move only the tail, so rootSession
            // keeps pointing at the first node.
            captionAvailable = rootSession;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void GenerateDrive(PdfRenderingGraphicsState state)
        {
            // A save node records the stroke colour space, colour, alpha and pattern, plus blend
            // mode, mask and a new PdfMatrix built from the CTM, so it does not share the state's
            // matrix object.
            var node = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);

            node.DisplayItem = state.DisableMethod;
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.PublishWindow;

            // Appending means linking the node after the current tail and then advancing the tail;
            // every method here ends with these two steps.
            captionAvailable.Next = node;
            captionAvailable = node;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void DisableTeltanex(PdfRenderingGraphicsState state)
        {
            // Records the same fields as the save node, under the RestoreGraphicsState command.
            var node = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);

            node.DisplayItem = state.DisableMethod;
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.PublishWindow;

            captionAvailable.Next = node;
            captionAvailable = node;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void CleanDrive(PdfRenderingGraphicsState state)
        {
            // Only the CTM and blend mode are recorded; colour, alpha and mask are not set on this
            // node.
            var node = new PdfRenderNode(PdfRenderCommand.SetBlendMode);

            node.CTM = new PdfMatrix(state.CTM);
            node.BlendMode = state.BlendMode;

            captionAvailable.Next = node;
            captionAvailable = node;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void CopyWindow(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool strokeAdjustment)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.StrokePath);

            // find bounding box of path bezier points
            path.DisableTeltanex(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);

            //extend bounding box to include thicker lines
            var halfWidth = state.LineWidth / 2.0;
            // Padding by half the line width covers the outer edge of the stroke. For example, a
            // box (0,0)-(10,10) with LineWidth 2 becomes (-1,-1)-(11,11).
            node.LLX -= halfWidth;
            node.LLY -= halfWidth;
            node.URX += halfWidth;
            node.URY += halfWidth;

            // All four corners are transformed. Min and max are then taken because the CTM may
            // flip or rotate either axis.
            double x1, y1;
            state.CTM.TransformPoint(node.LLX, node.LLY, out x1, out y1);

            double x2, y2;
            state.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);
            double x3, y3;
            state.CTM.TransformPoint(node.LLX, node.URY, out x3, out y3);
            double x4, y4;
            state.CTM.TransformPoint(node.URX, node.LLY, out x4, out y4);

            // Continuing the example, a CTM that scales by 2 gives (-2,-2)-(22,22). The padding is
            // added in user space, so it is scaled by the CTM too.
            node.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
            node.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
            node.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
            node.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));

            node.DisplayItem = path.PublishTextFile();
            node.CTM = new PdfMatrix(state.CTM);
            
            if (strokeAdjustment)
            {
                // Flags value 1 means stroke adjustment on stroke nodes; fill nodes use the same
                // value for cacheGlyphData.
                node.Flags = 1;
            }

            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;

            // Each stroke node gets its own StrokeContext holding the state's join, cap, width,
            // miter limit and dash settings. Sn, Bn, IsDot, Toggle, Offset and Phase always start
            // at zero or false.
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
            node.SoftMask = state.PublishWindow;

            captionAvailable.Next = node;
            captionAvailable = node;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ListBookmark(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool cacheGlyphData)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillPath);

            // find bounding box of our bezier points
            path.DisableTeltanex(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);

            // Unlike the stroke node, the fill box is not padded by the line width, because only
            // the path interior is painted.
            double x1, y1;
            state.CTM.TransformPoint(node.LLX, node.LLY, out x1, out y1);

            double x2, y2;
            state.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);
            double x3, y3;
            state.CTM.TransformPoint(node.LLX, node.URY, out x3, out y3);
            double x4, y4;
            state.CTM.TransformPoint(node.URX, node.LLY, out x4, out y4);

            node.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
            node.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
            node.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
            node.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));

            node.DisplayItem = path.PublishTextFile();
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.Pattern = state.FillPattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.PublishWindow;
            // Flags starts at 0, gets 1 for cacheGlyphData and 2 for even-odd. Both together give
            // 3, and a plain non-zero fill gives 0.
            node.Flags = 0;

            if (cacheGlyphData)
            {
                node.Flags += 1;
            }

            // fill mode - non-zero or even-odd fill
            if (fillMode == PdfFillMode.EvenOdd)
            {
                node.Flags = node.Flags + (0x2);
            }

            captionAvailable.Next = node;
            captionAvailable = node;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ResolveConfig(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool noneZeroFillMode)
        {
            // ClipDepth is raised before the node is built. Every clip, whether filled here or
            // stroked in ChangeProject, adds one level.
            state.ClipDepth = state.ClipDepth + 1;

            // No bounding box is computed for clip nodes, unlike stroke and fill nodes, and no
            // pattern is recorded.
            var node = new PdfRenderNode(PdfRenderCommand.ClipPath);

            node.DisplayItem = path.PublishTextFile();
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.PublishWindow;
            node.Flags = 0;

            // fill mode - non-zero or even-odd fill
            if (fillMode == PdfFillMode.EvenOdd)
            {
                node.Flags = node.Flags + (0x2);
            }

            if (noneZeroFillMode)
            {
                node.Flags = node.Flags + 1;

                // Only the low byte of RegisterConfig is kept and shifted into bits 24 to 31,
                // clear of the low flag bits, so the additions act like OR. For example,
                // RegisterConfig 0x1A5 with even-odd gives 2+1+0xA5000000 = 0xA5000003.
                var c1 = (uint) ((state.RegisterConfig) & 0xFF);
                node.Flags = node.Flags + (c1 << 24);
            }

            captionAvailable.Next = node;
            captionAvailable = node;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ChangeProject(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            // A stroked clip raises ClipDepth as ResolveConfig does. It records the stroke colour
            // and a StrokeContext instead of fill colour, and sets no Flags.
            state.ClipDepth = state.ClipDepth + 1;

            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);

            node.DisplayItem = path.PublishTextFile();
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
            node.SoftMask = state.PublishWindow;

            captionAvailable.Next = node;
            captionAvailable = node;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void UpdateMenu(GraphicShading shading, PdfRenderingGraphicsState state, bool adjustBoundingBox, bool setShapeAlpha)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillShading);

            node.DisplayItem = shading;
            node.CTM = new PdfMatrix(state.CTM);
            // setShapeAlpha selects the stroke alpha, otherwise the fill alpha. Find uses the same
            // switch to choose its pattern and Flags.
            node.Alpha = setShapeAlpha ? state.StrokeAlpha : state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.PublishWindow;

            if (adjustBoundingBox)
            {
                // adjust bouding rect by corner points to find proper rendering area
                node.Flags += 0x4;
            }

            captionAvailable.Next = node;
            captionAvailable = node;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ToggleXmlFile(GraphicImage image, PdfRenderingGraphicsState state)
        {
            var node = new PdfRenderNode(PdfRenderCommand.FillImage);

            node.DisplayItem = image;
            node.CTM = new PdfMatrix(state.CTM);
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.PublishWindow;
            // 0x10 is ORed in, and it is the only bit this method sets. Image nodes carry alpha,
            // blend mode and mask but no colour.
            node.Flags = node.Flags | (0x10);

            captionAvailable.Next = node;
            captionAvailable = node;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ProcessStream(GraphicImage image, PdfRenderingGraphicsState state)
        {
            // A PDF image mask is painted in the current fill colour, so unlike FillImage this
            // node copies the fill colour space, colour and pattern.
            var node = new PdfRenderNode(PdfRenderCommand.FillImageMask);

            node.DisplayItem = image;
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.Pattern = state.FillPattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.PublishWindow;

            captionAvailable.Next = node;
            captionAvailable = node;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void CleanPartition(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            // Pattern tiles are bracketed by a BeginPatternTile node and an EndPatternTile node.
            // The begin node records only the pattern, CTM and mask.
            var node = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);

            node.DisplayItem = pattern;
            node.CTM = new PdfMatrix(state.CTM);
            node.SoftMask = state.PublishWindow;

            captionAvailable.Next = node;
            captionAvailable = node;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ResolvePartition(GraphicPattern pattern)
        {
            var node = new PdfRenderNode(PdfRenderCommand.EndPatternTile);

            node.DisplayItem = pattern;
            // The end node gets a new default PdfMatrix instead of the state's CTM, as the
            // EndTransparencyGroup node does.
            node.CTM = new PdfMatrix();

            captionAvailable.Next = node;
            captionAvailable = node;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void Find(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix mat, bool setShapeAlpha)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RenderPattern);

            // DisplayItem pairs the path with the stroke pattern or the fill pattern, in that
            // order. Flags 8 marks the stroke case.
            node.DisplayItem = new object[] { path.PublishTextFile(), setShapeAlpha ? state.StrokePattern : state.FillPattern };
            node.CTM = new PdfMatrix(state.CTM);
            node.Flags = setShapeAlpha ? 8u : 0;

            // Only width and miter limit are copied into this StrokeContext; join, cap and dashes
            // are not taken from the state.
            var strokeContext = new StrokeContext();
            strokeContext.LineWidth = state.LineWidth;
            strokeContext.MiterLimit = state.MiterLimit;
            node.StrokeCtx = strokeContext;
            node.Alpha = setShapeAlpha ? state.StrokeAlpha : state.FillAlpha;
            node.SoftMask = state.PublishWindow;

            captionAvailable.Next = node;
            captionAvailable = node;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void GenerateCondition(double[] backdrop, PdfRenderingGraphicsState state)
        {
            // Nothing is appended when the state has no soft mask, and ToggleImage applies the
            // same test before appending the end node.
            if (state.PublishWindow != null)
            {
                var node = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);

                // DisplayItem packs the mask and the backdrop into one object[] in that order.
                node.DisplayItem = new object[] { state.PublishWindow, backdrop };
                node.SoftMask = state.PublishWindow;
                node.CTM = new PdfMatrix(state.CTM);

                captionAvailable.Next = node;
                captionAvailable = node;
            }
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ToggleImage(PdfRenderingGraphicsState state)
        {
            if (state.PublishWindow != null)
            {
                PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndSoftMask);

                node.DisplayItem = state.PublishWindow;
                node.SoftMask = state.PublishWindow;
                node.CTM = new PdfMatrix(state.CTM);

                captionAvailable.Next = node;
                captionAvailable = node;
            }
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void SplitFunction(PdfRenderingGraphicsState state)
        {
            // Unlike the begin and end soft-mask methods, this appends a node even when
            // PublishWindow is null.
            var node = new PdfRenderNode(PdfRenderCommand.SetSoftMask);

            node.DisplayItem = state.PublishWindow;
            node.SoftMask = state.PublishWindow;
            node.CTM = new PdfMatrix(state.CTM);

            captionAvailable.Next = node;
            captionAvailable = node;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void UpdateFunction(double[] bbox, double[] matrix, PdfRenderingGraphicsState state, PdfTransparencyGroup transparencyGroup)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);

            // DisplayItem order is group, matrix, bbox, which differs from the parameter order
            // bbox, matrix.
            node.DisplayItem = new object[] { transparencyGroup, matrix, bbox };
            node.CTM = new PdfMatrix(state.CTM);
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.PublishWindow;

            // The node is appended before the reset below, so it has already captured the group's
            // alpha, blend mode and mask. Nodes recorded inside the group then see alpha 1, Normal
            // blending and no mask.
            captionAvailable.Next = node;
            captionAvailable = node;

            // reset to record it once instead of each time we paint
            state.FillAlpha = 1;
            state.StrokeAlpha = 1;
            state.BlendMode = PdfBlendMode.Normal;
            state.PublishWindow = null;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void CloseAssembly(PdfRenderingGraphicsState state, PdfTransparencyGroup transparencyGroup)
        {
            // The end node reads alpha, blend mode and mask from the state as it is when the group
            // closes, not the values saved in the begin node.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);

            node.DisplayItem = transparencyGroup;
            node.CTM = new PdfMatrix();
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.PublishWindow;

            captionAvailable.Next = node;
            captionAvailable = node;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void GenerateBitmap()
        {
            // Marks the end of recording with a ParseComplete node.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ParseComplete);

            captionAvailable.Next = node;
            captionAvailable = node;
        }
    }
}
