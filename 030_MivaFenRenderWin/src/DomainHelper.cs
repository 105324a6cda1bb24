/*
 * Records drawing operations as a singly linked list of PdfRenderNode objects instead of drawing
 * them. nameHandle holds the first node and fontHeader the last; every override builds one node
 * tagged with a PdfRenderCommand, fills it from the current PdfRenderingGraphicsState, links it
 * after fontHeader and advances fontHeader to it, so nodes stay in call order. Path nodes get a
 * device-space bounding box, fill and clip nodes pack options into Flags values, and begin and end
 * soft-mask nodes are added only while state.CheckForm is set. ResolveStub appends a ParseComplete
 * node.
 */
using System;
using MivaFen.Rendering;
using MivaFen.Graphics;
namespace MivaFen.Render.Win
{
    internal class DomainHelper : SelectionHelper
    {
        /// <summary>
        /// A supplied route becomes the head and the first appended node is linked directly after
        /// it, replacing any Next it already had; a null route gets a None node so there is always
        /// a node to append to.
        /// </summary>
        internal DomainHelper(MivaFen.Rendering.Core.PdfRenderNode route)
        {
            if (route != null)
            {
                this.nameHandle = route;
            }
            else
            {
                this.nameHandle = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.None);
            }
            this.fontHeader = this.nameHandle;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void NavigateAspect(PdfRenderingGraphicsState state)
        {
            // Snapshots the stroke color space, color, alpha and pattern plus blend mode and soft
            // mask at the save point; the CTM goes into a new PdfMatrix built from state.CTM
            // rather than the state's own instance, as in the other state-taking nodes below.
            MivaFen.Rendering.Core.PdfRenderNode pdfRenderNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.SaveGraphicsState);
            pdfRenderNode.DisplayItem = state.ToggleTemplate;
            pdfRenderNode.CTM = new PdfMatrix(state.CTM);
            pdfRenderNode.ColorSpace = state.StrokeColorSpace;
            pdfRenderNode.Color = state.StrokeColor;
            pdfRenderNode.Alpha = state.StrokeAlpha;
            pdfRenderNode.Pattern = state.StrokePattern;
            pdfRenderNode.BlendMode = state.BlendMode;
            pdfRenderNode.SoftMask = state.CheckForm;
            this.fontHeader.Next = pdfRenderNode;
            this.fontHeader = pdfRenderNode;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void OrderImage(PdfRenderingGraphicsState state)
        {
            // Mirrors the save node with the RestoreGraphicsState command, recording the state as
            // it stands when the restore is reached.
            MivaFen.Rendering.Core.PdfRenderNode pdfRenderNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.RestoreGraphicsState);
            pdfRenderNode.DisplayItem = state.ToggleTemplate;
            pdfRenderNode.CTM = new PdfMatrix(state.CTM);
            pdfRenderNode.ColorSpace = state.StrokeColorSpace;
            pdfRenderNode.Color = state.StrokeColor;
            pdfRenderNode.Alpha = state.StrokeAlpha;
            pdfRenderNode.Pattern = state.StrokePattern;
            pdfRenderNode.BlendMode = state.BlendMode;
            pdfRenderNode.SoftMask = state.CheckForm;
            this.fontHeader.Next = pdfRenderNode;
            this.fontHeader = pdfRenderNode;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ShowDevice(PdfRenderingGraphicsState state)
        {
            // Only the CTM and blend mode are recorded; color, alpha and soft mask are not set on
            // this node.
            MivaFen.Rendering.Core.PdfRenderNode pdfRenderNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.SetBlendMode);
            pdfRenderNode.CTM = new PdfMatrix(state.CTM);
            pdfRenderNode.BlendMode = state.BlendMode;
            this.fontHeader.Next = pdfRenderNode;
            this.fontHeader = pdfRenderNode;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ViewView(MivaFen.Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool checkNonGraphic)
        {
            MivaFen.Rendering.Core.PdfRenderNode pdfRenderNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.StrokePath);
            // The path writes its bounds into the node's LLX, LLY, URX and URY by reference; the
            // CTM is applied to them further down.
            path.HideBuilder(ref pdfRenderNode.LLX, ref pdfRenderNode.LLY, ref pdfRenderNode.URX, ref pdfRenderNode.URY);
            // Half the line width is added on every side so the box covers the stroke. Example:
            // bounds (0,0)-(10,10) with LineWidth 2 become (-1,-1)-(11,11).
            double num = state.LineWidth / 2.0;
            pdfRenderNode.LLX -= num;
            pdfRenderNode.LLY -= num;
            pdfRenderNode.URX += num;
            pdfRenderNode.URY += num;
            double num2;
            double num3;
            state.CTM.TransformPoint(pdfRenderNode.LLX, pdfRenderNode.LLY, out num2, out num3);
            double num4;
            double num5;
            state.CTM.TransformPoint(pdfRenderNode.URX, pdfRenderNode.URY, out num4, out num5);
            // Only the lower-left and upper-right corners are transformed, and min/max reorders
            // them when the CTM flips an axis. Example: with an x scale of -1 the corners (-1,-1)
            // and (11,11) map to (1,-1) and (-11,11), giving (-11,-1)-(1,11).
            pdfRenderNode.LLX = Math.Min(num2, num4);
            pdfRenderNode.LLY = Math.Min(num3, num5);
            pdfRenderNode.URX = Math.Max(num2, num4);
            pdfRenderNode.URY = Math.Max(num3, num5);
            pdfRenderNode.DisplayItem = path.FormatConfig();
            pdfRenderNode.CTM = new PdfMatrix(state.CTM);
            // Flags is set to 1 only when checkNonGraphic is true; otherwise it keeps the value
            // the node was constructed with.
            if (checkNonGraphic)
            {
                pdfRenderNode.Flags = 1u;
            }
            pdfRenderNode.ColorSpace = state.StrokeColorSpace;
            pdfRenderNode.Color = state.StrokeColor;
            pdfRenderNode.Alpha = state.StrokeAlpha;
            pdfRenderNode.Pattern = state.StrokePattern;
            // Each stroke node gets a fresh StrokeContext holding line join, cap, width, miter
            // limit and dash settings from the state, with Sn, Bn, Offset and Phase at 0 and IsDot
            // and Toggle false.
            pdfRenderNode.StrokeCtx = new MivaFen.Rendering.Core.StrokeContext();
            pdfRenderNode.StrokeCtx.LineJoin = state.LineJoin;
            pdfRenderNode.StrokeCtx.LineCap = state.LineCap;
            pdfRenderNode.StrokeCtx.LineWidth = state.LineWidth;
            pdfRenderNode.StrokeCtx.MiterLimit = state.MiterLimit;
            pdfRenderNode.StrokeCtx.Sn = 0;
            pdfRenderNode.StrokeCtx.Bn = 0;
            pdfRenderNode.StrokeCtx.IsDot = false;
            pdfRenderNode.StrokeCtx.DashPattern = state.DashPattern;
            pdfRenderNode.StrokeCtx.DashPhase = state.DashPhase;
            pdfRenderNode.StrokeCtx.Toggle = false;
            pdfRenderNode.StrokeCtx.Offset = 0;
            pdfRenderNode.StrokeCtx.Phase = 0.0;
            pdfRenderNode.BlendMode = state.BlendMode;
            pdfRenderNode.SoftMask = state.CheckForm;
            this.fontHeader.Next = pdfRenderNode;
            this.fontHeader = pdfRenderNode;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void DisconnectOutline(MivaFen.Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool strokePath)
        {
            MivaFen.Rendering.Core.PdfRenderNode pdfRenderNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.FillPath);
            // Same corner transform as the stroke node, but no half-line-width margin is added to
            // the bounds.
            path.HideBuilder(ref pdfRenderNode.LLX, ref pdfRenderNode.LLY, ref pdfRenderNode.URX, ref pdfRenderNode.URY);
            double num;
            double num2;
            state.CTM.TransformPoint(pdfRenderNode.LLX, pdfRenderNode.LLY, out num, out num2);
            double num3;
            double num4;
            state.CTM.TransformPoint(pdfRenderNode.URX, pdfRenderNode.URY, out num3, out num4);
            pdfRenderNode.LLX = Math.Min(num, num3);
            pdfRenderNode.LLY = Math.Min(num2, num4);
            pdfRenderNode.URX = Math.Max(num, num3);
            pdfRenderNode.URY = Math.Max(num2, num4);
            pdfRenderNode.DisplayItem = path.FormatConfig();
            pdfRenderNode.CTM = new PdfMatrix(state.CTM);
            pdfRenderNode.ColorSpace = state.FillColorSpace;
            pdfRenderNode.Color = state.FillColor;
            pdfRenderNode.Alpha = state.FillAlpha;
            pdfRenderNode.Pattern = state.FillPattern;
            pdfRenderNode.BlendMode = state.BlendMode;
            pdfRenderNode.SoftMask = state.CheckForm;
            // Flags starts at 0 and sums values: 1 when the path is also stroked, 2 for the
            // Winding fill mode. Example: a stroked winding fill gives 3, a non-winding fill alone
            // gives 0.
            pdfRenderNode.Flags = 0u;
            if (strokePath)
            {
                pdfRenderNode.Flags += 1u;
            }
            if (fillMode == PdfFillMode.Winding)
            {
                pdfRenderNode.Flags += 2u;
            }
            this.fontHeader.Next = pdfRenderNode;
            this.fontHeader = pdfRenderNode;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void DeployTeltanex(MivaFen.Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool strokePath)
        {
            // ClipDepth is raised on the caller's state before the node is built, so the state
            // counts each clip node appended; no bounding box is computed for clip nodes.
            state.ClipDepth++;
            MivaFen.Rendering.Core.PdfRenderNode pdfRenderNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.ClipPath);
            pdfRenderNode.DisplayItem = path.FormatConfig();
            pdfRenderNode.CTM = new PdfMatrix(state.CTM);
            pdfRenderNode.ColorSpace = state.FillColorSpace;
            pdfRenderNode.Color = state.FillColor;
            pdfRenderNode.Alpha = state.FillAlpha;
            pdfRenderNode.BlendMode = state.BlendMode;
            pdfRenderNode.SoftMask = state.CheckForm;
            pdfRenderNode.Flags = 0u;
            if (fillMode == PdfFillMode.Winding)
            {
                pdfRenderNode.Flags += 2u;
            }
            // When strokePath is set, 1 is added and the low byte of state.ToggleDeployment goes
            // into bits 24 to 31. Example: ToggleDeployment 0x1A5 keeps 0xA5, so a stroked winding
            // clip has Flags 0xA5000003.
            if (strokePath)
            {
                pdfRenderNode.Flags += 1u;
                uint num = (uint)(state.ToggleDeployment & 255);
                pdfRenderNode.Flags += num << 24;
            }
            this.fontHeader.Next = pdfRenderNode;
            this.fontHeader = pdfRenderNode;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void SaveMenu(MivaFen.Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            // Like the clip-path node this raises ClipDepth, but records stroke color, alpha and a
            // full StrokeContext instead; no pattern or fill mode is kept.
            state.ClipDepth++;
            MivaFen.Rendering.Core.PdfRenderNode pdfRenderNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.ClipStrokePath);
            pdfRenderNode.DisplayItem = path.FormatConfig();
            pdfRenderNode.CTM = new PdfMatrix(state.CTM);
            pdfRenderNode.ColorSpace = state.StrokeColorSpace;
            pdfRenderNode.Color = state.StrokeColor;
            pdfRenderNode.Alpha = state.StrokeAlpha;
            pdfRenderNode.StrokeCtx = new MivaFen.Rendering.Core.StrokeContext();
            pdfRenderNode.StrokeCtx.LineJoin = state.LineJoin;
            pdfRenderNode.StrokeCtx.LineCap = state.LineCap;
            pdfRenderNode.StrokeCtx.LineWidth = state.LineWidth;
            pdfRenderNode.StrokeCtx.MiterLimit = state.MiterLimit;
            pdfRenderNode.StrokeCtx.Sn = 0;
            pdfRenderNode.StrokeCtx.Bn = 0;
            pdfRenderNode.StrokeCtx.IsDot = false;
            pdfRenderNode.StrokeCtx.DashPattern = state.DashPattern;
            pdfRenderNode.StrokeCtx.DashPhase = state.DashPhase;
            pdfRenderNode.StrokeCtx.Toggle = false;
            pdfRenderNode.StrokeCtx.Offset = 0;
            pdfRenderNode.StrokeCtx.Phase = 0.0;
            pdfRenderNode.BlendMode = state.BlendMode;
            pdfRenderNode.SoftMask = state.CheckForm;
            this.fontHeader.Next = pdfRenderNode;
            this.fontHeader = pdfRenderNode;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void CheckTeltanex(MivaFen.Rendering.Core.GraphicShading shading, PdfRenderingGraphicsState state, bool clipToBound, bool stroking)
        {
            MivaFen.Rendering.Core.PdfRenderNode pdfRenderNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.FillShading);
            pdfRenderNode.DisplayItem = shading;
            pdfRenderNode.CTM = new PdfMatrix(state.CTM);
            double alpha;
            // Alpha comes from the stroke side when stroking is true and from the fill side
            // otherwise.
            if (!stroking)
            {
                alpha = state.FillAlpha;
            }
            else
            {
                alpha = state.StrokeAlpha;
            }
            pdfRenderNode.Alpha = alpha;
            pdfRenderNode.BlendMode = state.BlendMode;
            pdfRenderNode.SoftMask = state.CheckForm;
            // clipToBound adds 4 to whatever Flags value the node was created with.
            if (clipToBound)
            {
                pdfRenderNode.Flags += 4u;
            }
            this.fontHeader.Next = pdfRenderNode;
            this.fontHeader = pdfRenderNode;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void TogglePartition(MivaFen.Rendering.Core.GraphicImage image, PdfRenderingGraphicsState state)
        {
            MivaFen.Rendering.Core.PdfRenderNode pdfRenderNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.FillImage);
            pdfRenderNode.DisplayItem = image;
            pdfRenderNode.CTM = new PdfMatrix(state.CTM);
            pdfRenderNode.Alpha = state.FillAlpha;
            pdfRenderNode.BlendMode = state.BlendMode;
            pdfRenderNode.SoftMask = state.CheckForm;
            // Image nodes carry only alpha, blend mode and soft mask, no color or pattern, and are
            // marked by OR-ing 16 into Flags.
            pdfRenderNode.Flags |= 16u;
            this.fontHeader.Next = pdfRenderNode;
            this.fontHeader = pdfRenderNode;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void FormatConfig(MivaFen.Rendering.Core.GraphicImage image, PdfRenderingGraphicsState state)
        {
            // Unlike the plain image node, the mask image records the fill color space, color and
            // pattern as well.
            MivaFen.Rendering.Core.PdfRenderNode pdfRenderNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.FillImageMask);
            pdfRenderNode.DisplayItem = image;
            pdfRenderNode.CTM = new PdfMatrix(state.CTM);
            pdfRenderNode.ColorSpace = state.FillColorSpace;
            pdfRenderNode.Color = state.FillColor;
            pdfRenderNode.Alpha = state.FillAlpha;
            pdfRenderNode.Pattern = state.FillPattern;
            pdfRenderNode.BlendMode = state.BlendMode;
            pdfRenderNode.SoftMask = state.CheckForm;
            this.fontHeader.Next = pdfRenderNode;
            this.fontHeader = pdfRenderNode;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void InsertControl(MivaFen.Rendering.Core.GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            // Records only the pattern, CTM and soft mask; the EndPatternTile node from
            // SearchXmlFile carries none of the graphics state.
            MivaFen.Rendering.Core.PdfRenderNode pdfRenderNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.BeginPatternTile);
            pdfRenderNode.DisplayItem = pattern;
            pdfRenderNode.CTM = new PdfMatrix(state.CTM);
            pdfRenderNode.SoftMask = state.CheckForm;
            this.fontHeader.Next = pdfRenderNode;
            this.fontHeader = pdfRenderNode;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void SearchXmlFile(MivaFen.Rendering.Core.GraphicPattern pattern)
        {
            MivaFen.Rendering.Core.PdfRenderNode pdfRenderNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.EndPatternTile);
            pdfRenderNode.DisplayItem = pattern;
            // No state is passed in, so the end node gets a new default PdfMatrix instead of one
            // built from the current CTM.
            pdfRenderNode.CTM = new PdfMatrix();
            this.fontHeader.Next = pdfRenderNode;
            this.fontHeader = pdfRenderNode;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ListServer(MivaFen.Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix guide, bool stroking)
        {
            MivaFen.Rendering.Core.PdfRenderNode pdfRenderNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.RenderPattern);
            // DisplayItem is a two-element array: the path data at index 0 and the pattern at
            // index 1, taken from the stroke or fill side according to stroking.
            object[] array = new object[2];
            array[0] = path.FormatConfig();
            MivaFen.Rendering.Core.GraphicPattern fillPattern;
            if (!stroking)
            {
                fillPattern = state.FillPattern;
            }
            else
            {
                fillPattern = state.StrokePattern;
            }
            array[1] = fillPattern;
            pdfRenderNode.DisplayItem = array;
            pdfRenderNode.CTM = new PdfMatrix(state.CTM);
            // Flags is overwritten, not added to: 8 when stroking, 0 when filling; the
            // StrokeContext carries only LineWidth and MiterLimit.
            pdfRenderNode.Flags = (uint)(stroking ? 8 : 0);
            pdfRenderNode.StrokeCtx = new MivaFen.Rendering.Core.StrokeContext();
            pdfRenderNode.StrokeCtx.LineWidth = state.LineWidth;
            pdfRenderNode.StrokeCtx.MiterLimit = state.MiterLimit;
            pdfRenderNode.Alpha = (stroking ? state.StrokeAlpha : state.FillAlpha);
            pdfRenderNode.SoftMask = state.CheckForm;
            this.fontHeader.Next = pdfRenderNode;
            this.fontHeader = pdfRenderNode;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void RebuildFile(double[] backdrop, PdfRenderingGraphicsState state)
        {
            // Nothing is appended when no soft mask is set; otherwise DisplayItem holds the soft
            // mask object followed by the backdrop array.
            if (state.CheckForm != null)
            {
                MivaFen.Rendering.Core.PdfRenderNode pdfRenderNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.BeginSoftMask);
                pdfRenderNode.DisplayItem = new object[]
                {
                state.CheckForm,
                backdrop
                };
                pdfRenderNode.SoftMask = state.CheckForm;
                pdfRenderNode.CTM = new PdfMatrix(state.CTM);
                this.fontHeader.Next = pdfRenderNode;
                this.fontHeader = pdfRenderNode;
            }
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void DeleteDrive(PdfRenderingGraphicsState state)
        {
            // Uses the same null check as RebuildFile, so begin and end soft-mask nodes come in
            // pairs only while state.CheckForm stays the same between the two calls.
            if (state.CheckForm != null)
            {
                MivaFen.Rendering.Core.PdfRenderNode pdfRenderNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.EndSoftMask);
                pdfRenderNode.DisplayItem = state.CheckForm;
                pdfRenderNode.SoftMask = state.CheckForm;
                pdfRenderNode.CTM = new PdfMatrix(state.CTM);
                this.fontHeader.Next = pdfRenderNode;
                this.fontHeader = pdfRenderNode;
            }
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void CleanBuilder(PdfRenderingGraphicsState state)
        {
            // Unlike the begin and end soft-mask nodes, this one is appended even when
            // state.CheckForm is null.
            MivaFen.Rendering.Core.PdfRenderNode pdfRenderNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.SetSoftMask);
            pdfRenderNode.DisplayItem = state.CheckForm;
            pdfRenderNode.SoftMask = state.CheckForm;
            pdfRenderNode.CTM = new PdfMatrix(state.CTM);
            this.fontHeader.Next = pdfRenderNode;
            this.fontHeader = pdfRenderNode;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void PrintPage(double[] bbox, double[] backdrop, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            MivaFen.Rendering.Core.PdfRenderNode pdfRenderNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.BeginTransparencyGroup);
            // DisplayItem packs the group, backdrop and bbox in that order.
            pdfRenderNode.DisplayItem = new object[]
            {
                group,
                backdrop,
                bbox
            };
            pdfRenderNode.CTM = new PdfMatrix(state.CTM);
            pdfRenderNode.Alpha = state.FillAlpha;
            pdfRenderNode.BlendMode = state.BlendMode;
            pdfRenderNode.SoftMask = state.CheckForm;
            this.fontHeader.Next = pdfRenderNode;
            this.fontHeader = pdfRenderNode;
            // The node has already captured fill alpha, blend mode and soft mask, so these resets
            // only affect what follows: both alphas become 1.0, the blend mode Undefined and
            // CheckForm null, so the group's contents are recorded without them and RebuildFile
            // and DeleteDrive append nothing until CheckForm is set again.
            state.FillAlpha = 1.0;
            state.StrokeAlpha = 1.0;
            state.BlendMode = PdfBlendMode.Undefined;
            state.CheckForm = null;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ResolveProject(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            MivaFen.Rendering.Core.PdfRenderNode pdfRenderNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.EndTransparencyGroup);
            pdfRenderNode.DisplayItem = group;
            // The end node uses a default PdfMatrix and records alpha, blend mode and soft mask
            // from the state as it is at this call.
            pdfRenderNode.CTM = new PdfMatrix();
            pdfRenderNode.Alpha = state.FillAlpha;
            pdfRenderNode.BlendMode = state.BlendMode;
            pdfRenderNode.SoftMask = state.CheckForm;
            this.fontHeader.Next = pdfRenderNode;
            this.fontHeader = pdfRenderNode;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ResolveStub()
        {
            // Takes no state, so the node holds only its command; it becomes the new tail like
            // every other appended node.
            MivaFen.Rendering.Core.PdfRenderNode pdfRenderNode = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.ParseComplete);
            this.fontHeader.Next = pdfRenderNode;
            this.fontHeader = pdfRenderNode;
        }
    }
}
