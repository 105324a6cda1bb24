/*
 * Records drawing operations as a linked list of render nodes, and writes pixel spans into strip
 * bitmaps. BookmarkManager keeps the head of the list in cancelPosition and the tail in idCache.
 * Each of its overrides builds at most one PdfRenderNode, fills it from the current graphics state
 * and links it after the tail; AddImage appends the closing ParseComplete node. ProcessSet,
 * ServerContext and PackageInfo write spans into a four-byte-per-pixel strip surface, a gray strip
 * surface and a gray mask surface. Each turns page coordinates into a row index and a column
 * offset by subtracting the surface's Bounds.Y1 and Bounds.X1, then hands each row to timerMap or
 * Buffer.BlockCopy.
 */
using global::System;
using global::System.ComponentModel;
using global::MivaFen.Graphics;
using global::MivaFen.Rendering;
using global::MivaFen.Rendering.Core;
using global::MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Builds the display list one node per drawing call. Every node gets its own new PdfMatrix
    /// built from the CTM, and its SoftMask is always taken from graphicsState.JoinDirectory, which
    /// is the value it stores as its soft mask.
    /// </summary>
    internal class BookmarkManager : global::MivaFen.Render.Xamarin.iOS.PluginInvoker
    {
        /// <summary>
        /// cancelPosition stays the head and idCache moves as the tail. A null firstNode is
        /// replaced by a None node, so the first append always has a non-null tail to link onto. A
        /// supplied node becomes the tail, and the first append overwrites its Next.
        /// </summary>
        internal BookmarkManager(global::MivaFen.Rendering.Core.PdfRenderNode firstNode) : base()
        {
            base.cancelPosition = firstNode;
            if (firstNode == null)
            {
                base.cancelPosition = new global::MivaFen.Rendering.Core.PdfRenderNode(global::MivaFen.Rendering.Core.PdfRenderCommand.None);
            }

            base.idCache = base.cancelPosition;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.@Never)]
        internal override void ReduceDeployment(global::MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
        {
            // Records a save point with the stroke colour space, colour, alpha and pattern, the
            // blend mode and the soft mask in force; no fill values are stored on this node.
            global::MivaFen.Rendering.Core.PdfRenderNode dummyNode = new global::MivaFen.Rendering.Core.PdfRenderNode(global::MivaFen.Rendering.Core.PdfRenderCommand.SaveGraphicsState);
            dummyNode.DisplayItem = graphicsState.UpdateDevice;
            dummyNode.CTM = new global::MivaFen.Graphics.PdfMatrix(graphicsState.CTM);
            dummyNode.ColorSpace = graphicsState.StrokeColorSpace;
            dummyNode.Color = graphicsState.StrokeColor;
            dummyNode.Alpha = graphicsState.StrokeAlpha;
            dummyNode.Pattern = graphicsState.StrokePattern;
            dummyNode.BlendMode = graphicsState.BlendMode;
            dummyNode.SoftMask = graphicsState.JoinDirectory;
            // The old tail is linked to the new node first and the tail is moved second. With the
            // two lines swapped, the node would point to itself and the previous tail would never
            // reach it. Every append below uses the same order.
            base.idCache.Next = dummyNode;
            base.idCache = dummyNode;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.@Never)]
        internal override void FormatSolution(global::MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
        {
            // Mirrors the save node field for field, so a restore carries the same stroke, blend
            // and mask values as a save would at this point.
            global::MivaFen.Rendering.Core.PdfRenderNode dummyNode = new global::MivaFen.Rendering.Core.PdfRenderNode(global::MivaFen.Rendering.Core.PdfRenderCommand.RestoreGraphicsState);
            dummyNode.DisplayItem = graphicsState.UpdateDevice;
            dummyNode.CTM = new global::MivaFen.Graphics.PdfMatrix(graphicsState.CTM);
            dummyNode.ColorSpace = graphicsState.StrokeColorSpace;
            dummyNode.Color = graphicsState.StrokeColor;
            dummyNode.Alpha = graphicsState.StrokeAlpha;
            dummyNode.Pattern = graphicsState.StrokePattern;
            dummyNode.BlendMode = graphicsState.BlendMode;
            dummyNode.SoftMask = graphicsState.JoinDirectory;
            base.idCache.Next = dummyNode;
            base.idCache = dummyNode;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.@Never)]
        internal override void ListNetwork(global::MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
        {
            // Only the CTM and the blend mode are stored, so colour, alpha and mask keep their
            // constructor defaults on this node.
            global::MivaFen.Rendering.Core.PdfRenderNode dummyNode = new global::MivaFen.Rendering.Core.PdfRenderNode(global::MivaFen.Rendering.Core.PdfRenderCommand.SetBlendMode);
            dummyNode.CTM = new global::MivaFen.Graphics.PdfMatrix(graphicsState.CTM);
            dummyNode.BlendMode = graphicsState.BlendMode;
            base.idCache.Next = dummyNode;
            base.idCache = dummyNode;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.@Never)]
        internal override void SortDevice(global::MivaFen.Rendering.Core.ExtensibleGraphicPath path, global::MivaFen.Rendering.PdfRenderingGraphicsState graphicsState,
            bool widen)
        {
            // Emits a stroke node whose device-space box encloses the stroke, together with the
            // full stroke style taken from the graphics state.
            global::MivaFen.Rendering.Core.PdfRenderNode strokePathNode = new global::MivaFen.Rendering.Core.PdfRenderNode(global::MivaFen.Rendering.Core.PdfRenderCommand.StrokePath);
            // The bounding box starts in path space, grows by half the line width so the stroke's
            // outer edge is covered, and is only then moved to device space. All four corners are
            // transformed, so under rotation or skew the box still encloses the stroke.
            path.FormatSolution(ref strokePathNode.LLX, ref strokePathNode.LLY, ref strokePathNode.URX, ref strokePathNode.URY);

            // With LineWidth 2 and a path box of (0,0)-(10,10), the box grows to (-1,-1)-(11,11);
            // a CTM that scales by 2 then gives (-2,-2)-(22,22).
            double bboxInflation = graphicsState.LineWidth / 2;
            strokePathNode.LLX -= bboxInflation;
            strokePathNode.LLY -= bboxInflation;
            strokePathNode.URX += bboxInflation;
            strokePathNode.URY += bboxInflation;

            double llx, lly;
            graphicsState.CTM.TransformPoint(strokePathNode.LLX, strokePathNode.LLY, out llx, out lly);
            double urx, ury;
            graphicsState.CTM.TransformPoint(strokePathNode.URX, strokePathNode.URY, out urx, out ury);
            double ulx, uly;
            graphicsState.CTM.TransformPoint(strokePathNode.LLX, strokePathNode.URY, out ulx, out uly);
            double lrx, lry;
            graphicsState.CTM.TransformPoint(strokePathNode.URX, strokePathNode.LLY, out lrx, out lry);

            strokePathNode.LLX = global::System.Math.Min(global::System.Math.Min(llx, urx), global::System.Math.Min(ulx, lrx));
            strokePathNode.LLY = global::System.Math.Min(global::System.Math.Min(lly, ury), global::System.Math.Min(uly, lry));
            strokePathNode.URX = global::System.Math.Max(global::System.Math.Max(llx, urx), global::System.Math.Max(ulx, lrx));
            strokePathNode.URY = global::System.Math.Max(global::System.Math.Max(lly, ury), global::System.Math.Max(uly, lry));

            strokePathNode.DisplayItem = path.AddRegistry();
            strokePathNode.CTM = new global::MivaFen.Graphics.PdfMatrix(graphicsState.CTM);
            // Flags starts from the constructor value, and only bit value 1 is set here when widen
            // is true.
            if (widen)
            {
                strokePathNode.Flags = 1;
            }
            strokePathNode.ColorSpace = graphicsState.StrokeColorSpace;
            strokePathNode.Color = graphicsState.StrokeColor;
            strokePathNode.Alpha = graphicsState.StrokeAlpha;
            strokePathNode.Pattern = graphicsState.StrokePattern;
            // A fresh StrokeContext is used. Sn, Bn, Offset and Phase start at zero and IsDot and
            // Toggle at false, while dash pattern and phase come from the graphics state.
            strokePathNode.StrokeCtx = new global::MivaFen.Rendering.Core.StrokeContext();
            strokePathNode.StrokeCtx.LineJoin = graphicsState.LineJoin;
            strokePathNode.StrokeCtx.LineCap = graphicsState.LineCap;
            strokePathNode.StrokeCtx.LineWidth = graphicsState.LineWidth;
            strokePathNode.StrokeCtx.MiterLimit = graphicsState.MiterLimit;
            strokePathNode.StrokeCtx.Sn = 0;
            strokePathNode.StrokeCtx.Bn = 0;
            strokePathNode.StrokeCtx.IsDot = false;
            strokePathNode.StrokeCtx.DashPattern = graphicsState.DashPattern;
            strokePathNode.StrokeCtx.DashPhase = graphicsState.DashPhase;
            strokePathNode.StrokeCtx.Toggle = false;
            strokePathNode.StrokeCtx.Offset = 0;
            strokePathNode.StrokeCtx.Phase = 0.0;
            strokePathNode.BlendMode = graphicsState.BlendMode;
            strokePathNode.SoftMask = graphicsState.JoinDirectory;
            base.idCache.Next = strokePathNode;
            base.idCache = strokePathNode;
        }


        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.@Never)]
        internal override void LoadToolbox(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState,
            MivaFen.Graphics.PdfFillMode fillMode, bool stroking)
        {
            // Uses the same four-corner device box as the stroke node, but without half-line-width
            // growth, since a fill covers only the path interior.
            global::MivaFen.Rendering.Core.PdfRenderNode fillPathNode = new global::MivaFen.Rendering.Core.PdfRenderNode(global::MivaFen.Rendering.Core.PdfRenderCommand.FillPath);
            path.FormatSolution(ref fillPathNode.LLX, ref fillPathNode.LLY, ref fillPathNode.URX, ref fillPathNode.URY);

            double llx, lly;
            graphicsState.CTM.TransformPoint(fillPathNode.LLX, fillPathNode.LLY, out llx, out lly);
            double urx, ury;
            graphicsState.CTM.TransformPoint(fillPathNode.URX, fillPathNode.URY, out urx, out ury);
            double ulx, uly;
            graphicsState.CTM.TransformPoint(fillPathNode.LLX, fillPathNode.URY, out ulx, out uly);
            double lrx, lry;
            graphicsState.CTM.TransformPoint(fillPathNode.URX, fillPathNode.LLY, out lrx, out lry);

            // Under a 90-degree rotation that maps (x,y) to (-y,x), the box (0,0)-(10,10) has
            // corners at (0,0), (-10,10), (-10,0) and (0,10), so the result is (-10,0)-(0,10).
            fillPathNode.LLX = global::System.Math.Min(global::System.Math.Min(llx, urx), global::System.Math.Min(ulx, lrx));
            fillPathNode.LLY = global::System.Math.Min(global::System.Math.Min(lly, ury), global::System.Math.Min(uly, lry));
            fillPathNode.URX = global::System.Math.Max(global::System.Math.Max(llx, urx), global::System.Math.Max(ulx, lrx));
            fillPathNode.URY = global::System.Math.Max(global::System.Math.Max(lly, ury), global::System.Math.Max(uly, lry));

            fillPathNode.DisplayItem = path.AddRegistry();
            fillPathNode.CTM = new global::MivaFen.Graphics.PdfMatrix(graphicsState.CTM);
            fillPathNode.ColorSpace = graphicsState.FillColorSpace;
            fillPathNode.Color = graphicsState.FillColor;
            fillPathNode.Alpha = graphicsState.FillAlpha;
            fillPathNode.Pattern = graphicsState.FillPattern;
            fillPathNode.BlendMode = graphicsState.BlendMode;
            fillPathNode.SoftMask = graphicsState.JoinDirectory;
            // Flags is reset to 0 and then gets 1 for stroking and 2 for the Alternate fill mode.
            // Both together give 3.
            fillPathNode.Flags = 0;
            if (stroking)
            {
                fillPathNode.Flags += 1;
            }
            if (fillMode == PdfFillMode.Alternate)
            {
                fillPathNode.Flags += 2;
            }
            base.idCache.Next = fillPathNode;
            base.idCache = fillPathNode;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.@Never)]
        internal override void UpdatePath(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState,
            MivaFen.Graphics.PdfFillMode fillMode, bool stroking)
        {
            // ClipDepth is raised on the caller's graphics state before the node is built. Each
            // clip call adds one level, and no bounding box is computed for clip nodes.
            graphicsState.ClipDepth = graphicsState.ClipDepth + 1;
            global::MivaFen.Rendering.Core.PdfRenderNode clipNode = new global::MivaFen.Rendering.Core.PdfRenderNode(global::MivaFen.Rendering.Core.PdfRenderCommand.ClipPath);
            clipNode.DisplayItem = path.AddRegistry();
            clipNode.CTM = new global::MivaFen.Graphics.PdfMatrix(graphicsState.CTM);
            clipNode.ColorSpace = graphicsState.FillColorSpace;
            clipNode.Color = graphicsState.FillColor;
            clipNode.Alpha = graphicsState.FillAlpha;
            clipNode.BlendMode = graphicsState.BlendMode;
            clipNode.SoftMask = graphicsState.JoinDirectory;
            clipNode.Flags = 0;
            if (fillMode == PdfFillMode.Alternate)
            {
                clipNode.Flags += 2;
            }
            if (stroking)
            {
                clipNode.Flags += 1;
                // The low eight bits of ToggleImage go into flag bits 24 to 31. For example,
                // ToggleImage 0x1234 gives 0x34, and with the stroking bit the flags become
                // 0x34000001, or 0x34000003 under Alternate.
                uint depth = (uint)(graphicsState.ToggleImage & byte.MaxValue);
                clipNode.Flags += depth << 24;
            }
            base.idCache.Next = clipNode;
            base.idCache = clipNode;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.@Never)]
        internal override void AllocateEditor(global::MivaFen.Rendering.Core.ExtensibleGraphicPath path, global::MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
        {
            // Clipping to a stroke also raises ClipDepth, and stores the stroke colour and a full
            // StrokeContext so the clip area follows the stroke's width, joins, caps and dashes.
            graphicsState.ClipDepth = graphicsState.ClipDepth + 1;
            global::MivaFen.Rendering.Core.PdfRenderNode clipNode = new global::MivaFen.Rendering.Core.PdfRenderNode(global::MivaFen.Rendering.Core.PdfRenderCommand.ClipStrokePath);
            clipNode.DisplayItem = path.AddRegistry();
            clipNode.CTM = new global::MivaFen.Graphics.PdfMatrix(graphicsState.CTM);
            clipNode.ColorSpace = graphicsState.StrokeColorSpace;
            clipNode.Color = graphicsState.StrokeColor;
            clipNode.Alpha = graphicsState.StrokeAlpha;
            clipNode.StrokeCtx = new global::MivaFen.Rendering.Core.StrokeContext();
            clipNode.StrokeCtx.LineJoin = graphicsState.LineJoin;
            clipNode.StrokeCtx.LineCap = graphicsState.LineCap;
            clipNode.StrokeCtx.LineWidth = graphicsState.LineWidth;
            clipNode.StrokeCtx.MiterLimit = graphicsState.MiterLimit;
            clipNode.StrokeCtx.Sn = 0;
            clipNode.StrokeCtx.Bn = 0;
            clipNode.StrokeCtx.IsDot = false;
            clipNode.StrokeCtx.DashPattern = graphicsState.DashPattern;
            clipNode.StrokeCtx.DashPhase = graphicsState.DashPhase;
            clipNode.StrokeCtx.Toggle = false;
            clipNode.StrokeCtx.Offset = 0;
            clipNode.StrokeCtx.Phase = 0.0;
            clipNode.BlendMode = graphicsState.BlendMode;
            clipNode.SoftMask = graphicsState.JoinDirectory;
            base.idCache.Next = clipNode;
            base.idCache = clipNode;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.@Never)]
        internal override void ClearProject(MivaFen.Rendering.Core.GraphicShading shading, global::MivaFen.Rendering.PdfRenderingGraphicsState graphicsState, bool useClipBox,
            bool stroking)
        {
            // A shading node stores no colour. Its alpha is the stroke alpha when stroking and
            // otherwise the fill alpha.
            global::MivaFen.Rendering.Core.PdfRenderNode dummyNode = new global::MivaFen.Rendering.Core.PdfRenderNode(global::MivaFen.Rendering.Core.PdfRenderCommand.FillShading);
            dummyNode.DisplayItem = shading;
            dummyNode.CTM = new global::MivaFen.Graphics.PdfMatrix(graphicsState.CTM);
            dummyNode.Alpha = stroking ? graphicsState.StrokeAlpha : graphicsState.FillAlpha;
            dummyNode.BlendMode = graphicsState.BlendMode;
            dummyNode.SoftMask = graphicsState.JoinDirectory;
            // 4 is added to whatever flags the constructor left, marking that the clip box
            // applies.
            if (useClipBox)
            {
                dummyNode.Flags += 4;
            }
            base.idCache.Next = dummyNode;
            base.idCache = dummyNode;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.@Never)]
        internal override void ResolvePane(global::MivaFen.Rendering.Core.GraphicImage image, global::MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
        {
            // Images store only fill alpha, blend mode and mask. Bit value 16 is ORed in, which
            // keeps any bits the constructor set.
            global::MivaFen.Rendering.Core.PdfRenderNode imageNode = new global::MivaFen.Rendering.Core.PdfRenderNode(global::MivaFen.Rendering.Core.PdfRenderCommand.FillImage);
            imageNode.DisplayItem = image;
            imageNode.CTM = new global::MivaFen.Graphics.PdfMatrix(graphicsState.CTM);
            imageNode.Alpha = graphicsState.FillAlpha;
            imageNode.BlendMode = graphicsState.BlendMode;
            imageNode.SoftMask = graphicsState.JoinDirectory;
            imageNode.Flags |= 16;
            base.idCache.Next = imageNode;
            base.idCache = imageNode;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.@Never)]
        internal override void ConnectBookmark(global::MivaFen.Rendering.Core.GraphicImage image, global::MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
        {
            // Unlike a plain image, an image mask node also carries the fill colour space, colour
            // and pattern.
            global::MivaFen.Rendering.Core.PdfRenderNode imageMaskNode = new global::MivaFen.Rendering.Core.PdfRenderNode(global::MivaFen.Rendering.Core.PdfRenderCommand.FillImageMask);
            imageMaskNode.DisplayItem = image;
            imageMaskNode.CTM = new global::MivaFen.Graphics.PdfMatrix(graphicsState.CTM);
            imageMaskNode.ColorSpace = graphicsState.FillColorSpace;
            imageMaskNode.Color = graphicsState.FillColor;
            imageMaskNode.Alpha = graphicsState.FillAlpha;
            imageMaskNode.Pattern = graphicsState.FillPattern;
            imageMaskNode.BlendMode = graphicsState.BlendMode;
            imageMaskNode.SoftMask = graphicsState.JoinDirectory;
            base.idCache.Next = imageMaskNode;
            base.idCache = imageMaskNode;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.@Never)]
        internal override void RegisterAction(global::MivaFen.Rendering.Core.GraphicPattern pattern, global::MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
        {
            // Opens a pattern tile at the current CTM; LoadDirectory appends the matching end
            // node.
            global::MivaFen.Rendering.Core.PdfRenderNode startNode = new global::MivaFen.Rendering.Core.PdfRenderNode(global::MivaFen.Rendering.Core.PdfRenderCommand.BeginPatternTile);
            startNode.DisplayItem = pattern;
            startNode.CTM = new global::MivaFen.Graphics.PdfMatrix(graphicsState.CTM);
            startNode.SoftMask = graphicsState.JoinDirectory;
            base.idCache.Next = startNode;
            base.idCache = startNode;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.@Never)]
        internal override void LoadDirectory(global::MivaFen.Rendering.Core.GraphicPattern pattern)
        {
            // The end node uses a freshly constructed PdfMatrix instead of the current CTM, and
            // carries no alpha, blend mode or mask.
            global::MivaFen.Rendering.Core.PdfRenderNode endNode = new global::MivaFen.Rendering.Core.PdfRenderNode(global::MivaFen.Rendering.Core.PdfRenderCommand.EndPatternTile);
            endNode.DisplayItem = pattern;
            endNode.CTM = new global::MivaFen.Graphics.PdfMatrix();
            base.idCache.Next = endNode;
            base.idCache = endNode;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.@Never)]
        internal override void EditGroup(MivaFen.Rendering.Core.ExtensibleGraphicPath path, global::MivaFen.Rendering.PdfRenderingGraphicsState graphicsState,
            MivaFen.Graphics.PdfMatrix matrix, bool stroking)
        {
            // DisplayItem is a two-element array: the path's AddRegistry result first, then the
            // stroke pattern when stroking or else the fill pattern. Flags is 8 for stroking and 0
            // for filling, and only LineWidth and MiterLimit are set on the StrokeContext.
            global::MivaFen.Rendering.Core.PdfRenderNode node = new global::MivaFen.Rendering.Core.PdfRenderNode(global::MivaFen.Rendering.Core.PdfRenderCommand.RenderPattern);
            node.DisplayItem = new object[2] { path.AddRegistry(), stroking ? graphicsState.StrokePattern : graphicsState.FillPattern };
            node.CTM = new global::MivaFen.Graphics.PdfMatrix(graphicsState.CTM);
            node.Flags = (uint)(stroking ? 8 : 0);
            node.StrokeCtx = new global::MivaFen.Rendering.Core.StrokeContext();
            node.StrokeCtx.LineWidth = graphicsState.LineWidth;
            node.StrokeCtx.MiterLimit = graphicsState.MiterLimit;
            node.Alpha = stroking ? graphicsState.StrokeAlpha : graphicsState.FillAlpha;
            node.SoftMask = graphicsState.JoinDirectory;
            base.idCache.Next = node;
            base.idCache = node;
        }


        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.@Never)]
        internal override void DisposeAspect(double[] backdrop, global::MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
        {
            // A begin node is appended only when a soft mask is set. Its DisplayItem pairs the
            // mask with the backdrop array.
            if (graphicsState.JoinDirectory != null)
            {
                global::MivaFen.Rendering.Core.PdfRenderNode maskNode =
                    new global::MivaFen.Rendering.Core.PdfRenderNode(global::MivaFen.Rendering.Core.PdfRenderCommand.BeginSoftMask);
                maskNode.DisplayItem = new object[2] { graphicsState.JoinDirectory, backdrop };
                maskNode.SoftMask = graphicsState.JoinDirectory;
                maskNode.CTM = new global::MivaFen.Graphics.PdfMatrix(graphicsState.CTM);
                base.idCache.Next = maskNode;
                base.idCache = maskNode;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.@Never)]
        internal override void ClearToolbar(global::MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
        {
            // The end node is added under the same non-null check, so a begin and end pair only
            // when both calls see a non-null JoinDirectory.
            if (graphicsState.JoinDirectory != null)
            {
                global::MivaFen.Rendering.Core.PdfRenderNode maskNode = new global::MivaFen.Rendering.Core.PdfRenderNode(global::MivaFen.Rendering.Core.PdfRenderCommand.EndSoftMask);
                maskNode.DisplayItem = graphicsState.JoinDirectory;
                maskNode.SoftMask = graphicsState.JoinDirectory;
                maskNode.CTM = new global::MivaFen.Graphics.PdfMatrix(graphicsState.CTM);
                base.idCache.Next = maskNode;
                base.idCache = maskNode;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.@Never)]
        internal override void HideGroup(MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
        {
            // Appended without a null check, so this node may record a null soft mask.
            global::MivaFen.Rendering.Core.PdfRenderNode maskNode = new global::MivaFen.Rendering.Core.PdfRenderNode(global::MivaFen.Rendering.Core.PdfRenderCommand.SetSoftMask);
            maskNode.DisplayItem = graphicsState.JoinDirectory;
            maskNode.SoftMask = graphicsState.JoinDirectory;
            maskNode.CTM = new global::MivaFen.Graphics.PdfMatrix(graphicsState.CTM);
            base.idCache.Next = maskNode;
            base.idCache = maskNode;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.@Never)]
        internal override void OrderVector(double[] backdrop, double[] bounds, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState, 
            MivaFen.Graphics.PdfTransparencyGroup group)
        {
            // DisplayItem holds group, bounds and backdrop in that order. The group's alpha, blend
            // mode and mask are captured on this node.
            global::MivaFen.Rendering.Core.PdfRenderNode beginTransparencyGroupNode = new global::MivaFen.Rendering.Core.PdfRenderNode(global::MivaFen.Rendering.Core.PdfRenderCommand.BeginTransparencyGroup);
            beginTransparencyGroupNode.DisplayItem = new object[3] { group, bounds, backdrop };
            beginTransparencyGroupNode.CTM = new global::MivaFen.Graphics.PdfMatrix(graphicsState.CTM);
            beginTransparencyGroupNode.Alpha = graphicsState.FillAlpha;
            beginTransparencyGroupNode.BlendMode = graphicsState.BlendMode;
            beginTransparencyGroupNode.SoftMask = graphicsState.JoinDirectory;
            base.idCache.Next = beginTransparencyGroupNode;
            base.idCache = beginTransparencyGroupNode;

            // The reset must come after the capture above, or the node would store the neutral
            // values. Contents drawn next use alpha 1, Normal blending and no mask, and this
            // method does not restore the old values.
            graphicsState.FillAlpha = 1;
            graphicsState.StrokeAlpha = 1;
            graphicsState.BlendMode = PdfBlendMode.Normal;
            graphicsState.JoinDirectory = null;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.@Never)]
        internal override void CleanDirectory(global::MivaFen.Rendering.PdfRenderingGraphicsState graphicsState, global::MivaFen.Graphics.PdfTransparencyGroup group)
        {
            // Captures whatever alpha, blend mode and mask the graphics state holds at the end of
            // the group, with a freshly constructed PdfMatrix in place of the CTM.
            global::MivaFen.Rendering.Core.PdfRenderNode endTransparencyGroupNode = new global::MivaFen.Rendering.Core.PdfRenderNode(global::MivaFen.Rendering.Core.PdfRenderCommand.EndTransparencyGroup);
            endTransparencyGroupNode.DisplayItem = group;
            endTransparencyGroupNode.CTM = new global::MivaFen.Graphics.PdfMatrix();
            endTransparencyGroupNode.Alpha = graphicsState.FillAlpha;
            endTransparencyGroupNode.BlendMode = graphicsState.BlendMode;
            endTransparencyGroupNode.SoftMask = graphicsState.JoinDirectory;
            base.idCache.Next = endTransparencyGroupNode;
            base.idCache = endTransparencyGroupNode;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.@Never)]
        internal override void AddImage()
        {
            // Closes the list; the node carries only its command.
            global::MivaFen.Rendering.Core.PdfRenderNode stopNode = new global::MivaFen.Rendering.Core.PdfRenderNode(global::MivaFen.Rendering.Core.PdfRenderCommand.ParseComplete);
            base.idCache.Next = stopNode;
            base.idCache = stopNode;
        }
    }
}

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Writes spans and surface copies into a strip surface of four bytes per pixel, converting
    /// packed ints into rowBuffer first.
    /// </summary>
    internal class ProcessSet : global::MivaFen.Render.Xamarin.iOS.SelectionInvoker
    {
        private global::MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface;
        /// <summary>
        /// Scratch row reused by every FormatSolution call: 262144 bytes is 65536 pixels at four
        /// bytes each, so a span longer than 65536 pixels would index past its end.
        /// </summary>
        private byte[] rowBuffer;
        /// <summary>
        /// 65536 pixels is the span length rowBuffer can hold.
        /// </summary>
        private const int MaxRowLength = 65536;
        internal ProcessSet(global::MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface) : base()
        {
            this.surface = surface;
            rowBuffer = new byte[262144];
        }

        /// <summary>
        /// spanList.LoadDirectory is the page row, and EditGroup gives the span count. Entries are
        /// read from index 1 to num inclusive, so index 0 of rootKeywords is never used.
        /// </summary>
        internal override void ReduceDeployment(MemoryList spanList)
        {
            int repOfs = spanList.LoadDirectory;
            int num = spanList.EditGroup();
            for (int i = 1; i <= num; i++)
            {
                ContextFactory recPtr = spanList.rootKeywords[i];
                // The destination offset is in bytes. With Bounds.X1 100 and managerCache 103 it
                // is (103-100)*4 = 12.
                base.timerMap.OrderServer(surface.Bitmap[repOfs - surface.Bounds.Y1], (recPtr.managerCache - surface.Bounds.X1) * 4, recPtr.uriCache,
                    spanList.nodeList, spanList.previousCancel, recPtr.handlerInitialized);
            }
        }

        /// <summary>
        /// Unpacks each int from its 0xAARRGGBB bit layout into four bytes in the order red, green,
        /// blue, alpha. For example, 0x80FF2010 becomes FF, 20, 10, 80.
        /// </summary>
        internal override void FormatSolution(int x, int y, int length, int[] colors, int colorsOffset, byte[] coverage, int coverageOffset)
        {
            for (int i = 0; i < length; i++)
            {
                rowBuffer[4 * i + 3] = (byte)((colors[colorsOffset + i] >> 24) & 0xff);
                rowBuffer[4 * i + 0] = (byte)((colors[colorsOffset + i] >> 16) & 0xff);
                rowBuffer[4 * i + 1] = (byte)((colors[colorsOffset + i] >> 8) & 0xff);
                rowBuffer[4 * i + 2] = (byte)((colors[colorsOffset + i] >> 0) & 0xff);
            }

            // The destination offset is in bytes, four per pixel, measured from the strip's left
            // edge X1. The row index is measured from the strip's top Y1, so x and y must lie
            // inside surface.Bounds. The source offset into rowBuffer is 0, since rowBuffer was
            // filled from index 0.
            base.timerMap.OrderServer(surface.Bitmap[y - surface.Bounds.Y1], (x - surface.Bounds.X1) * 4, length, rowBuffer, 0, coverage, coverageOffset);
        }

        /// <summary>
        /// Copies a width by height block from another strip surface of the same kind into this
        /// one, optionally weighted by a gray mask.
        /// </summary>
        internal override void ListNetwork(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width,
            int height, int destX, int destY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset)
        {
            byte[][] repDataP = ((PdfStripRenderingSurface<byte>)source).Bitmap;
            int repDataOfs = sourceX;
            int AlphaPlaneBPP = 0;
            byte[][] AlphaPlane;

            // Without a mask, one fully opaque row of source.Width bytes stands in. AlphaPlaneBPP
            // stays 0, so i * 0 picks that same row for every line, and its offset is 0, so width
            // must not exceed source.Width.
            if (mask == null)
            {
                repDataOfs = 0;
                AlphaPlane = new byte[1][];
                AlphaPlane[0] = new byte[source.Width];
                for (int i = 0; i < AlphaPlane[0].Length; i++)
                {
                    AlphaPlane[0][i] = 255;
                }
            }
            else
            {
                // With a mask, AlphaPlaneBPP 1 makes row i of the copy use mask row i, with
                // sourceX as the column offset.
                AlphaPlaneBPP = 1;
                AlphaPlane = ((PdfGray8StripRenderingSurface)mask).Bitmap;
            }
            // Destination rows and byte offsets are taken relative to this surface's Y1 and X1,
            // the same way as for spans.
            for (int i = 0; i < height; i++)
            {
                // Source rows are taken relative to the source's own Y1, and the source byte
                // offset is measured from the source's own X1, times 4.
                base.timerMap.OrderServer(surface.Bitmap[i + destY - surface.Bounds.Y1], (destX - surface.Bounds.X1) * 4, width,
                    repDataP[i + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 4, AlphaPlane[i * AlphaPlaneBPP], repDataOfs);
            }
        }
    }
}

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Writes spans and surface copies into a gray strip surface. Colours are reduced to one gray
    /// value plus alpha, and destination offsets count one index per pixel.
    /// </summary>
    internal class ServerContext : global::MivaFen.Render.Xamarin.iOS.SelectionInvoker
    {
        private global::MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface surface;
        /// <summary>
        /// 131072 bytes hold 65536 pixels at two bytes each, gray then alpha.
        /// </summary>
        private byte[] rowBuffer;
        private const int MaxRowLength = 65536;
        internal ServerContext(global::MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface surface) : base()
        {
            this.surface = surface;
            rowBuffer = new byte[131072];
        }

        /// <summary>
        /// Packs alpha into bits 8 to 15 and the gray level into bits 0 to 7. For example,
        /// 0xFF306090 has r 48, g 96 and b 144, so the gray is 288/3 = 96 and the result is 0xFF60.
        /// </summary>
        internal override int SortDevice(int color)
        {
            byte a = (byte)((color >> 24) & 0xff);
            byte r = (byte)((color >> 16) & 0xff);
            byte g = (byte)((color >> 8) & 0xff);
            byte b = (byte)((color >> 0) & 0xff);

            // Plain integer mean with truncation: 100, 100 and 101 give 301/3 = 100. The channels
            // are not weighted.
            byte Y = (byte)((r + g + b) / 3);
            return (a << 8) | Y;
        }

        /// <summary>
        /// Same span walk as the four-byte writer, but the destination offset managerCache - X1 is
        /// not scaled, because this surface is addressed per pixel.
        /// </summary>
        internal override void ReduceDeployment(MemoryList spanList)
        {
            int repOfs = spanList.LoadDirectory;
            int num = spanList.EditGroup();
            byte[][] repDataP = surface.Bitmap;
            for (int i = 1; i <= num; i++)
            {
                ContextFactory recPtr = spanList.rootKeywords[i];
                base.timerMap.UnregisterClient(repDataP[repOfs - surface.Bounds.Y1], recPtr.managerCache - surface.Bounds.X1, recPtr.uriCache,
                    spanList.nodeList, spanList.previousCancel, recPtr.handlerInitialized);
            }
        }

        /// <summary>
        /// Converts each packed colour into a gray and alpha byte pair, then writes the whole span
        /// through timerMap in one call.
        /// </summary>
        internal override void FormatSolution(int x, int y, int length, int[] colors, int colorsOffset, byte[] coverage, int coverageOffset)
        {
            byte a;
            byte r;
            byte g;
            byte b;

            for (int i = 0; i < length; i++)
            {
                a = (byte)((colors[colorsOffset + i] >> 24) & 0xff);
                r = (byte)((colors[colorsOffset + i] >> 16) & 0xff);
                g = (byte)((colors[colorsOffset + i] >> 8) & 0xff);
                b = (byte)((colors[colorsOffset + i] >> 0) & 0xff);

                // Each gray pixel takes two bytes, gray first and then alpha, filled from index 0
                // to match the source offset 0 below. The 131072-byte buffer holds 65536 pixels.
                rowBuffer[2 * i + 0] = (byte)((r + g + b) / 3);
                rowBuffer[2 * i + 1] = a;
            }

            byte[][] repData = surface.Bitmap;
            // The destination offset is in pixels, while rowBuffer holds two bytes per pixel
            // starting at 0.
            base.timerMap.UnregisterClient(repData[y - surface.Bounds.Y1], x - surface.Bounds.X1, length, rowBuffer, 0, coverage, coverageOffset);
        }

        /// <summary>
        /// Same block copy as the four-byte writer, except that the source is read as a
        /// CommandDictionary bitmap with a two-byte-per-pixel offset, while the destination offset
        /// stays per pixel.
        /// </summary>
        internal override void ListNetwork(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width,
            int height, int destX, int destY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset)
        {
            byte[][] repDataP = ((CommandDictionary)source).Bitmap;
            int repDataOfs = sourceX;
            int AlphaPlaneBPP = 0;
            byte[][] AlphaPlane;

            // No mask means one row of 255s, shared by every line and read from offset 0.
            if (mask == null)
            {
                repDataOfs = 0;
                AlphaPlane = new byte[1][];
                AlphaPlane[0] = new byte[source.Width];
                for (int i = 0; i < AlphaPlane[0].Length; i++)
                {
                    AlphaPlane[0][i] = 255;
                }
            }
            else
            {
                // A mask supplies one alpha row per copied line, read from offset sourceX.
                AlphaPlaneBPP = 1;
                AlphaPlane = ((PdfGray8StripRenderingSurface)mask).Bitmap;
            }
            byte[][] repData = surface.Bitmap;

            for (int i = 0; i < height; i++)
            {
                // With source Bounds.X1 10 and sourceX 15, the source offset is (15-10)*2 = 10
                // bytes.
                base.timerMap.UnregisterClient(repData[i + destY - surface.Bounds.Y1], destX - surface.Bounds.X1, width,
                    repDataP[i + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 2, AlphaPlane[i * AlphaPlaneBPP], repDataOfs);
            }
        }
    }
}

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Writes coverage spans straight into a gray mask surface, which LoadToolbox hands out as the
    /// mask.
    /// </summary>
    internal class PackageInfo : SelectionInvoker
    {
        private global::MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface maskSurface;
        internal PackageInfo(global::MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface surface) : base()
        {
            maskSurface = surface;
        }

        /// <summary>
        /// Returns the surface given to the constructor; no copy is made.
        /// </summary>
        internal override IMaskRenderingSurface LoadToolbox()
        {
            return maskSurface;
        }

        /// <summary>
        /// Each span is a raw byte copy from spanList.previousCancel into the mask row, one byte
        /// per pixel, so existing mask values are replaced rather than blended.
        /// </summary>
        internal override void ReduceDeployment(MemoryList spanList)
        {
            int repOfs = spanList.LoadDirectory;
            int num = spanList.EditGroup();
            for (int i = 1; i <= num; i++)
            {
                ContextFactory recPtr = spanList.rootKeywords[i];
                // Buffer.BlockCopy throws ArgumentException when either range runs past its array,
                // so every span must fit inside both the coverage data and the mask row.
                Buffer.BlockCopy(spanList.previousCancel, recPtr.handlerInitialized,
                    maskSurface.Bitmap[repOfs - maskSurface.Bounds.Y1], recPtr.managerCache - maskSurface.Bounds.X1, recPtr.uriCache);
            }
        }
    }
}
