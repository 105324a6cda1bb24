/*
 * Records drawing operations as a singly linked list of PdfRenderNode commands instead of painting
 * them. pathInitialized holds the head, which is a None node when the caller passes null, and
 * sessionLength holds the tail. Most overrides build one node from a command plus a snapshot of
 * the graphics state, link it after the tail and make it the new tail, so nodes keep call order.
 * DeployPackage and ReplaceEditor append only when a soft mask is set. Begin/End pairs for soft
 * masks, pattern tiles and transparency groups mark nesting within the list, and the clip methods
 * also raise state.ClipDepth.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Primitives;

namespace MivaFen.Render.Uwp
{
    internal class SelectionService : ReferenceResolver
    {
        /// <summary>
        /// Appending starts right after the given head node. With no head, a placeholder None node
        /// is created, so the tail is never null and every append can write tail.Next.
        /// </summary>
        internal SelectionService(MivaFen.Rendering.Core.PdfRenderNode headNode)
        {
            pathInitialized = headNode != null ? headNode : new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.None);
            sessionLength = pathInitialized;
        }

        /// <summary>
        /// Appends a SaveGraphicsState node carrying the stroke color space, color, alpha and
        /// pattern, plus the blend mode and soft mask (ToggleMenuItem); no fill values are
        /// recorded.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        override internal void UnregisterNetwork(MivaFen.Rendering.PdfRenderingGraphicsState state)
        {
            var node = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.SaveGraphicsState);

            node.DisplayItem = state.AddDrive;
            // Each node receives a PdfMatrix constructed from state.CTM rather than the state's
            // own matrix object.
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;

            node.BlendMode = state.BlendMode;
            node.SoftMask = state.ToggleMenuItem;

            // Links the node after the current tail and advances the tail; every appending method
            // ends with this same pair of steps, which keeps nodes in call order.
            sessionLength.Next = node;
            sessionLength = node;
        }

        /// <summary>
        /// Appends a RestoreGraphicsState node with the same fields as the save node, taken from
        /// the state as it is at the time of this call.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        override internal void FormatDomain(MivaFen.Rendering.PdfRenderingGraphicsState state)
        {
            var node = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.RestoreGraphicsState);

            node.DisplayItem = state.AddDrive;
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;

            node.BlendMode = state.BlendMode;
            node.SoftMask = state.ToggleMenuItem;

            sessionLength.Next = node;
            sessionLength = node;
        }

        /// <summary>
        /// Appends a SetBlendMode node that carries only the transform and the new blend mode.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        override internal void CopyDeployment(MivaFen.Rendering.PdfRenderingGraphicsState state)
        {
            var node = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.SetBlendMode);

            node.CTM = new PdfMatrix(state.CTM);
            node.BlendMode = state.BlendMode;

            sessionLength.Next = node;
            sessionLength = node;
        }

        /// <summary>
        /// Appends a StrokePath node whose box bounds the stroked outline in device space. The
        /// path's own box is padded by half the line width on every side, then mapped through the
        /// CTM. isDot sets flag bit 0x1.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        override internal void AddMenu(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, bool isDot)
        {
            var node = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.StrokePath);

            // Fills LLX, LLY, URX and URY with the path's box before any transform is applied.
            path.FormatDomain(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);

            // Padding happens in user space, so it scales with the CTM. Example: box (0,0)-(10,10)
            // with LineWidth 2 gives (-1,-1)-(11,11); a CTM of x*2, y*-2 maps the corners to
            // (-2,2), (22,-22), (-2,-22) and (22,2), so the stored box is (-2,-22)-(22,2).
            double strokeRadiusX = state.LineWidth / 2.0d;

            node.LLX -= strokeRadiusX;
            node.LLY -= strokeRadiusX;
            node.URX += strokeRadiusX;
            node.URY += strokeRadiusX;

            double x1;
            double y1;
            // All four corners are transformed, and Min/Max then reorder them, so a
            // matrix that flips an axis still gives LLX <= URX and LLY <= URY.
            state.CTM.TransformPoint(node.LLX, node.LLY, out x1, out y1);

            // The two mixed corners matter under rotation or shear, where the extreme x or y can
            // come from them rather than from the lower-left or upper-right corner.
            double x2;
            double y2;
            state.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);
            double x3;
            double y3;
            state.CTM.TransformPoint(node.LLX, node.URY, out x3, out y3);
            double x4;
            double y4;
            state.CTM.TransformPoint(node.URX, node.LLY, out x4, out y4);

            node.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
            node.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));

            node.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
            node.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));

            node.DisplayItem = path.AllocateBookmark();
            node.CTM = new PdfMatrix(state.CTM);

            if (isDot)
            {
                node.Flags = 0x00000001; //IsDot
            }

            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;

            // The stroke context copies join, cap, width, miter limit, dash pattern and phase. The
            // remaining fields start at zero or false for each node, and the dot case is carried
            // in Flags rather than in StrokeCtx.IsDot.
            node.StrokeCtx = new MivaFen.Rendering.Core.StrokeContext();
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
            node.SoftMask = state.ToggleMenuItem;

            sessionLength.Next = node;
            sessionLength = node;
        }

        /// <summary>
        /// Appends a FillPath node. Its box is the path's box mapped through the CTM with no
        /// padding, and it records fill rather than stroke color values.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        override internal void AddPlugin(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool setFlag)
        {
            var node = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.FillPath);

            path.FormatDomain(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);

            double x1;
            double y1;
            state.CTM.TransformPoint(node.LLX, node.LLY, out x1, out y1);

            double x2;
            double y2;
            state.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);
            double x3;
            double y3;
            state.CTM.TransformPoint(node.LLX, node.URY, out x3, out y3);
            double x4;
            double y4;
            state.CTM.TransformPoint(node.URX, node.LLY, out x4, out y4);

            node.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
            node.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));

            node.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
            node.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));

            node.DisplayItem = path.AllocateBookmark();
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.Pattern = state.FillPattern;

            node.BlendMode = state.BlendMode;
            node.SoftMask = state.ToggleMenuItem;

            // Flags starts at 0, so each += sets a separate bit: setFlag adds 0x1 and the even-odd
            // rule adds 0x2. Both together give 3; nonzero winding without setFlag gives 0.
            node.Flags = 0x00000000;

            if (setFlag)
            {
                node.Flags += 0x00000001;
            }

            if (fillMode == PdfFillMode.EvenOddRule)
            {             
                node.Flags += 0x00000002; //EVENODD
            }

            sessionLength.Next = node;
            sessionLength = node;
        }

        /// <summary>
        /// Appends a ClipPath node after raising state.ClipDepth by one. No bounding box is
        /// computed for clip nodes, and fill color values are recorded.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        override internal void ExitDockingPane(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool isStroke)
        {
            state.ClipDepth += 1;

            var node = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.ClipPath);

            node.DisplayItem = path.AllocateBookmark();
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;

            node.BlendMode = state.BlendMode;
            node.SoftMask = state.ToggleMenuItem;

            node.Flags = 0x00000000;

            if (fillMode == PdfFillMode.EvenOddRule)
            {
                node.Flags += 0x00000002; //EVENODD  
            }

            if (isStroke)
            {
                node.Flags += 0x00000001; // IsStroke    

                // For stroke clips, the low byte of state.GenerateDisk goes into the top byte of
                // Flags, leaving bits 0x1 and 0x2 free. Example: GenerateDisk 0x1234 with isStroke
                // and even-odd gives 0x34000003.
                uint clipDepth = (uint)(state.GenerateDisk & 0x000000ff);

                node.Flags += (clipDepth << 24);
            }

            sessionLength.Next = node;
            sessionLength = node;
        }

        /// <summary>
        /// Appends a ClipStrokePath node after raising state.ClipDepth. Like StrokePath, it records
        /// stroke color values and a full stroke context, but it has no box, pattern or Flags.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        override internal void CheckGroup(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state)
        {
            state.ClipDepth += 1;

            var node = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.ClipStrokePath);

            node.DisplayItem = path.AllocateBookmark();
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.StrokeCtx = new MivaFen.Rendering.Core.StrokeContext();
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
            node.StrokeCtx.Phase = 0.0d;

            node.BlendMode = state.BlendMode;
            node.SoftMask = state.ToggleMenuItem;

            sessionLength.Next = node;
            sessionLength = node;
        }

        /// <summary>
        /// Appends a FillShading node: useStroke picks stroke or fill alpha, and isPattern adds
        /// flag 0x4. No color is recorded, only the shading itself.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        override internal void FindXmlFile(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.PdfRenderingGraphicsState state, bool isPattern, bool useStroke)
        {
            var node = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.FillShading);

            node.DisplayItem = shading;

            node.CTM = new PdfMatrix(state.CTM);

            node.Alpha = (useStroke) ? state.StrokeAlpha : state.FillAlpha;
            node.BlendMode = state.BlendMode;

            node.SoftMask = state.ToggleMenuItem;

            if (isPattern)
            {
                node.Flags += 0x00000004; //IsPattern
            }

            sessionLength.Next = node;
            sessionLength = node;
        }

        /// <summary>
        /// Appends a FillImage node with the fill alpha; flag 0x10 is ORed in, leaving the node's
        /// other bits as they already are.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        override internal void DisconnectQueue(MivaFen.Rendering.Core.GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState state)
        {
            var node = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.FillImage);

            node.DisplayItem = image;

            node.CTM = new PdfMatrix(state.CTM);

            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;

            node.SoftMask = state.ToggleMenuItem;

            node.Flags |= 0x00000010;

            sessionLength.Next = node;
            sessionLength = node;
        }

        /// <summary>
        /// Appends a FillImageMask node, which unlike FillImage also records the fill color space,
        /// color and pattern with the image.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        override internal void CloneFunction(MivaFen.Rendering.Core.GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState state)
        {
            var node = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.FillImageMask);

            node.DisplayItem = image;

            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.Pattern = state.FillPattern;

            node.BlendMode = state.BlendMode;
            node.SoftMask = state.ToggleMenuItem;

            sessionLength.Next = node;
            sessionLength = node;
        }

        /// <summary>
        /// Opens a pattern tile; the node holds the pattern, the CTM and the soft mask.
        /// DeleteVector appends the matching EndPatternTile.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        override internal void DisconnectMenuItem(MivaFen.Rendering.Core.GraphicPattern pattern, MivaFen.Rendering.PdfRenderingGraphicsState state)
        {
            var node = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.BeginPatternTile);

            node.DisplayItem = pattern;

            node.CTM = new PdfMatrix(state.CTM);

            node.SoftMask = state.ToggleMenuItem;

            sessionLength.Next = node;
            sessionLength = node;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        override internal void DeleteVector(MivaFen.Rendering.Core.GraphicPattern pattern)
        {
            var node = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.EndPatternTile);

            node.DisplayItem = pattern;

            // The end node gets a PdfMatrix from the parameterless constructor rather than a
            // state's CTM, since no state is passed in.
            node.CTM = new PdfMatrix();

            sessionLength.Next = node;
            sessionLength = node;
        }

        /// <summary>
        /// Appends a RenderPattern node whose DisplayItem is a two-element array: the path bookmark
        /// first, then the stroke or fill pattern chosen by useStroke. Flag 0x8 marks the stroke
        /// case, and only width and miter limit are set in the stroke context.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        override internal void ViewActivator(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, PdfMatrix patternMatrix, bool useStroke)
        {
            var node = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.RenderPattern);

            node.DisplayItem = new object[] { path.AllocateBookmark(), (useStroke) ? state.StrokePattern : state.FillPattern };

            node.CTM = new PdfMatrix(state.CTM);
            node.Flags = (uint)((useStroke) ? 0x00000008 : 0x00000000);

            node.StrokeCtx = new MivaFen.Rendering.Core.StrokeContext();
            node.StrokeCtx.LineWidth = state.LineWidth;
            node.StrokeCtx.MiterLimit = state.MiterLimit;

            node.Alpha = (useStroke) ? state.StrokeAlpha : state.FillAlpha;

            node.SoftMask = state.ToggleMenuItem;

            sessionLength.Next = node;
            sessionLength = node;
        }

        /// <summary>
        /// Appends BeginSoftMask only when a soft mask is set; otherwise nothing is recorded.
        /// DisplayItem is { mask, backdrop }.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        override internal void DeployPackage(double[] backdrop, MivaFen.Rendering.PdfRenderingGraphicsState state)
        {
            if (state.ToggleMenuItem != null)
            {
                var node = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.BeginSoftMask);

                node.DisplayItem = new object[] { state.ToggleMenuItem, backdrop };

                node.SoftMask = state.ToggleMenuItem;

                node.CTM = new PdfMatrix(state.CTM);

                sessionLength.Next = node;
                sessionLength = node;
            }
        }

        /// <summary>
        /// Appends EndSoftMask only when the state has a soft mask, the same test that
        /// DeployPackage applies.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        override internal void ReplaceEditor(MivaFen.Rendering.PdfRenderingGraphicsState state)
        {
            if (state.ToggleMenuItem != null)
            {
                var node = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.EndSoftMask);

                node.DisplayItem = state.ToggleMenuItem;

                node.SoftMask = state.ToggleMenuItem;
                node.CTM = new PdfMatrix(state.CTM);

                sessionLength.Next = node;
                sessionLength = node;
            }
        }

        /// <summary>
        /// Unlike the begin and end soft-mask methods, this appends SetSoftMask even when
        /// ToggleMenuItem is null, so a null mask is recorded too.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        override internal void ResolveIcon(MivaFen.Rendering.PdfRenderingGraphicsState state)
        {
            var node = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.SetSoftMask);

            node.DisplayItem = state.ToggleMenuItem;

            node.SoftMask = state.ToggleMenuItem;
            node.CTM = new PdfMatrix(state.CTM);

            sessionLength.Next = node;
            sessionLength = node;
        }

        /// <summary>
        /// Appends BeginTransparencyGroup, then resets the state so content inside the group starts
        /// with alpha 1, Normal blend and no soft mask.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        override internal void BatchBuildImage(double[] firstValues, double[] secondValues, MivaFen.Rendering.PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            var node = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.BeginTransparencyGroup);

            // The two value arrays are stored in the reverse of their parameter order: group, then
            // secondValues, then firstValues.
            node.DisplayItem = new object[] { group, secondValues, firstValues };

            node.CTM = new PdfMatrix(state.CTM);
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.ToggleMenuItem;

            sessionLength.Next = node;
            sessionLength = node;

            // The reset must follow the node's creation: the node keeps the group's own alpha,
            // blend mode and soft mask, which would otherwise be lost.
            state.FillAlpha = 1.0d;
            state.StrokeAlpha = 1.0d;
            state.BlendMode = PdfBlendMode.Normal;
            state.ToggleMenuItem = null;
        }

        /// <summary>
        /// Appends EndTransparencyGroup with a parameterless PdfMatrix and the alpha, blend mode
        /// and soft mask that the state holds when this is called.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        override internal void ConnectWindow(MivaFen.Rendering.PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            var node = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.EndTransparencyGroup);

            node.DisplayItem = group;
            node.CTM = new PdfMatrix();
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.ToggleMenuItem;

            sessionLength.Next = node;
            sessionLength = node;
        }

        /// <summary>
        /// Appends a ParseComplete node with no data to mark the end of parsing.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        override internal void RegisterFile()
        {
            var node = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.ParseComplete);
            sessionLength.Next = node;
            sessionLength = node;
        }
    }
}
