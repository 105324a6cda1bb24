/*
 * Records drawing operations as a singly linked list of PdfRenderNode objects for later playback.
 * ImageDesigner starts the list with a head node whose command is None and keeps a pointer to the
 * tail. Each recording method builds at most one node for a path, shading, image, pattern, mask,
 * group or glyph. It fills the node from the graphics state and the matrix passed in, links it
 * after the tail and makes it the new tail. Begin and End methods come in pairs that callers
 * invoke in nesting order, because the list records only sequence. FreeAssistant computes bounds
 * through a ResourceSet and appends nothing.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using MivaFen.Rendering.Core;

    using System;

    using MivaFen.Graphics;
    using MivaFen.Rendering;
    using System.ComponentModel;

    /// <summary>
    /// Holds the head and tail of the node list. The head is never reassigned after construction,
    /// so ToggleVector always returns the start of the whole recording. InsertFunction returns the
    /// node appended last.
    /// </summary>
    internal class ImageDesigner
    {
        /// <summary>
        /// Head node with command None; recorded work begins at its Next.
        /// </summary>
        protected PdfRenderNode optionsSet;
        /// <summary>
        /// Tail of the list. Every append sets tail.Next and then moves the tail, so the order of
        /// calls becomes the order of nodes.
        /// </summary>
        protected PdfRenderNode nextPath;

        internal ImageDesigner()
        {
            this.optionsSet = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.None);
            // The head gets a default-constructed PdfMatrix as its rendering matrix; its Next
            // stays unset until the first append.
            this.optionsSet.RenderingMatrix = new MivaFen.Graphics.PdfMatrix();
            // Head and tail start as the same node, so the first append links directly after the
            // head.
            this.nextPath = this.optionsSet;
        }

        internal PdfRenderNode ToggleVector
        {
            get
            {
                return this.optionsSet;
            }
        }

        internal PdfRenderNode InsertFunction
        {
            get
            {
                return this.nextPath;
            }
        }
        /// <summary>
        /// Returns a bounding box for a path without recording a node. A ResourceSet is seeded with
        /// a box from -999999 to 999999 on each axis and fed the path's start point, the matrix and
        /// a tolerance. Its CleanDirectory box is returned as an array.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal double[] FreeAssistant(GraphicPath path, PdfGraphicsState state, PdfMatrix matrix, bool stroke)
        {
            BoundingBox box = null;
            // The tolerance shrinks as the scale grows: scale 2 gives 0.15 and scale 0.5 gives
            // 0.6. A scale of 0 makes the double division yield positive infinity.
            double scale = TextFileCollection.NavigateToolbox(matrix);
            double tolerance = 0.3 / scale;
            ResourceSet builder = new ResourceSet();
            builder.FormatQueue(new BoundingBox((double)-999999, -999999, 999999, 999999));
            if (stroke)
            {
                double lineWidth = state.LineWidth;
                // Strokes thinner than 0.3 after scaling are widened to 1/scale. With scale 2, a
                // width of 0.1 scales to 0.2, which is below 0.3, so the width becomes 0.5. A
                // width of 0.2 scales to 0.4 and is kept.
                if (lineWidth * scale < 0.3)
                {
                    lineWidth = (double)1 / scale;
                }

                // A non-null, non-empty dash pattern selects CleanBuilder; a null or empty pattern
                // selects ClearXmlFile. Both receive the adjusted width rather than
                // state.LineWidth.
                if (state.DashPattern != null && state.DashPattern.Length != 0)
                {
                    builder.CleanBuilder(path.Start, state, matrix, tolerance, lineWidth);
                }
                else
                {
                    builder.ClearXmlFile(path.Start, state, matrix, tolerance, lineWidth);
                }
            }
            else
            {
                // The fill branch passes no line width and ignores the dash pattern.
                builder.CloseAddin(path.Start, matrix, tolerance);
            }

            // The box is read from the builder only after ClearPane has been called on it.
            builder.ClearPane();
            box = builder.CleanDirectory;
            return box.ToArray();
        }
        /// <summary>
        /// Appends a StrokePath node. Its bounds are the path box grown by half the line width on
        /// every side, then mapped through state.CTM.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void QuoteDockingPane(GraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix)
        {
            PdfRenderNode node = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.StrokePath);
            path.FormatQueue(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);
            // For example, LineWidth 4 gives halfWidth 2, so a path box of (10,10)-(20,30) becomes
            // (8,8)-(22,32) before the transform.
            double halfWidth = state.LineWidth / (double)2;
            node.LLX -= halfWidth;
            node.LLY -= halfWidth;
            node.URX += halfWidth;
            node.URY += halfWidth;
            // Only the two opposite corners are transformed. Min and Max reorder them because a
            // flip can swap them: a y-flip maps 8 and 32 to -8 and -32, so LLY becomes -32 and URY
            // becomes -8.
            PdfPoint lowerLeft = state.CTM.TransformPoint(node.LLX, node.LLY);
            PdfPoint upperRight = state.CTM.TransformPoint(node.URX, node.URY);
            node.LLX = Math.Min(lowerLeft.X, upperRight.X);
            node.LLY = Math.Min(lowerLeft.Y, upperRight.Y);
            node.URX = Math.Max(lowerLeft.X, upperRight.X);
            node.URY = Math.Max(lowerLeft.Y, upperRight.Y);
            // DisplayItem keeps the path object itself. RenderingMatrix and StrokeCtx.Ctm hold the
            // matrix argument by reference, so later changes to that object show in this node. CTM
            // gets a new PdfMatrix built from state.CTM.
            node.DisplayItem = path;
            node.CTM = new PdfMatrix(state.CTM);
            node.RenderingMatrix = matrix;
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            // The stroke style comes from the state; the remaining context fields start at 0 or
            // false.
            node.StrokeCtx = new StrokeContext();
            node.StrokeCtx.Ctm = matrix;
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
            node.SoftMask = state.CheckMenu;
            // Links the node after the current tail and makes it the tail. Every appending method
            // ends with these two steps.
            this.nextPath.Next = node;
            this.nextPath = node;
        }
        /// <summary>
        /// Appends a FillPath node. Its bounds come from the path box mapped through state.CTM as
        /// for strokes, but without widening.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void FormatXmlFile(GraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, PdfFillMode fillMode, bool flagged)
        {
            PdfRenderNode node = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.FillPath);
            path.FormatQueue(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);
            PdfPoint lowerLeft = state.CTM.TransformPoint(node.LLX, node.LLY);
            PdfPoint upperRight = state.CTM.TransformPoint(node.URX, node.URY);
            node.LLX = Math.Min(lowerLeft.X, upperRight.X);
            node.LLY = Math.Min(lowerLeft.Y, upperRight.Y);
            node.URX = Math.Max(lowerLeft.X, upperRight.X);
            node.URY = Math.Max(lowerLeft.Y, upperRight.Y);
            node.DisplayItem = path;
            node.CTM = new PdfMatrix(state.CTM);
            node.RenderingMatrix = matrix;
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.Pattern = state.FillPattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.CheckMenu;
            // Flags is reset to 0 so the additions below sum from a known base: 1 marks flagged
            // and 2 marks even-odd. A flagged even-odd fill gives 3; an unflagged nonzero fill
            // gives 0.
            node.Flags = (uint)0;
            if (flagged)
            {
                node.Flags += 1;
            }

            if (fillMode == PdfFillMode.EvenOdd)
            {
                node.Flags += 2;
            }

            this.nextPath.Next = node;
            this.nextPath = node;
        }
        /// <summary>
        /// Appends a ClipPath node without bounds. It first raises state.ClipDepth by one, so
        /// calling this changes the caller's state as well as the list.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void CleanDirectory(GraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, PdfFillMode fillMode, bool flagged)
        {
            state.ClipDepth = state.ClipDepth + 1;
            PdfRenderNode node = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.ClipPath);
            node.DisplayItem = path;
            node.CTM = new PdfMatrix(state.CTM);
            node.RenderingMatrix = matrix;
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.CheckMenu;
            node.Flags = (uint)0;
            if (fillMode == PdfFillMode.EvenOdd)
            {
                node.Flags += 2;
            }

            if (flagged)
            {
                node.Flags += 1;
                // When flagged, the low 8 bits of SaveMenuItem go into bits 24–31, above the flag
                // bits. SaveMenuItem 300 gives 300 & 255 = 44. With even-odd fill, Flags = 2 + 1 +
                // (44 << 24) = 738197507. The mask keeps the shift within a uint.
                uint level = (uint)(state.SaveMenuItem & 255);
                node.Flags += level << 24;
            }

            this.nextPath.Next = node;
            this.nextPath = node;
        }
        /// <summary>
        /// Appends a ClipStrokePath node, also raising state.ClipDepth. It carries the stroke color
        /// and stroke context like a StrokePath node, but no pattern and no bounds.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void ShowDomain(GraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix)
        {
            state.ClipDepth = state.ClipDepth + 1;
            PdfRenderNode node = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.ClipStrokePath);
            node.DisplayItem = path;
            node.CTM = new PdfMatrix(state.CTM);
            node.RenderingMatrix = matrix;
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.StrokeCtx = new StrokeContext();
            node.StrokeCtx.Ctm = matrix;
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
            node.SoftMask = state.CheckMenu;
            this.nextPath.Next = node;
            this.nextPath = node;
        }
        /// <summary>
        /// Appends an EndClip node that takes no state. It carries only a new PdfMatrix, no display
        /// item and no colors.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void FormatQueue()
        {
            PdfRenderNode node = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.EndClip);
            node.RenderingMatrix = new PdfMatrix();
            nextPath.Next = node;
            nextPath = node;
        }
        /// <summary>
        /// Appends a FillShading node with the shading, alpha, blend mode and soft mask, but no
        /// color. Only bit 4 is used, and it is added to the Flags value the new node starts with.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void ClearPane(GraphicShading shading, PdfRenderingGraphicsState state, PdfMatrix matrix, bool flagged)
        {
            PdfRenderNode node = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.FillShading);
            node.DisplayItem = shading;
            node.CTM = new PdfMatrix(state.CTM);
            node.RenderingMatrix = matrix;
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.CheckMenu;
            if (flagged)
            {
                node.Flags += 4;
            }

            this.nextPath.Next = node;
            this.nextPath = node;
        }
        /// <summary>
        /// Appends a FillImage node. The image is placed by mapping the unit square through the
        /// matrix argument.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void HideOptions(GraphicImage image, PdfRenderingGraphicsState state, PdfMatrix matrix)
        {
            PdfRenderNode node = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.FillImage);
            node.DisplayItem = image;
            // On image nodes, CTM is built from the matrix argument and RenderingMatrix from
            // state.CTM, the reverse of path nodes.
            node.CTM = new PdfMatrix(matrix);
            // TransformPoints overwrites the array with mapped coordinates, which the next lines
            // read. Using all four corners keeps rotated images inside the box. Scaling by 100 and
            // 50 with a translation of (10,20) gives corners (10,20), (110,20), (110,70) and
            // (10,70), so the bounds are (10,20)-(110,70).
            double[] corners = new double[] { 0, 0, 1, 0, 1, 1, 0, 1 };
            matrix.TransformPoints(corners);
            node.LLX = Math.Min(Math.Min(corners[0], corners[2]), Math.Min(corners[4], corners[6]));
            node.LLY = Math.Min(Math.Min(corners[1], corners[3]), Math.Min(corners[5], corners[7]));
            node.URX = Math.Max(Math.Max(corners[0], corners[2]), Math.Max(corners[4], corners[6]));
            node.URY = Math.Max(Math.Max(corners[1], corners[3]), Math.Max(corners[5], corners[7]));
            node.RenderingMatrix = new PdfMatrix(state.CTM);
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.CheckMenu;
            this.nextPath.Next = node;
            this.nextPath = node;
        }
        /// <summary>
        /// Appends a ClipImageMask node without bounds or color. Unlike the path clips, it leaves
        /// state.ClipDepth unchanged.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void NavigateNetwork(GraphicImage image, PdfRenderingGraphicsState state, PdfMatrix matrix)
        {
            PdfRenderNode node = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.ClipImageMask);
            node.DisplayItem = image;
            node.CTM = new PdfMatrix(matrix);
            node.RenderingMatrix = new PdfMatrix(state.CTM);
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.CheckMenu;
            this.nextPath.Next = node;
            this.nextPath = node;
        }
        /// <summary>
        /// Appends a FillImageWithMask node whose DisplayItem holds the image, then a second
        /// GraphicImage built from that image's mask, in that order.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void RemoveClient(GraphicImage image, PdfRenderingGraphicsState state, PdfMatrix matrix)
        {
            // The as cast yields null when image.Image is not an ImageRenderingSurface. The next
            // line then throws NullReferenceException on surface.PixelProvider.
            global::MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface surface = image.Image as global::MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface;
            global::MivaFen.Rendering.Core.GraphicImage mask = new global::MivaFen.Rendering.Core.GraphicImage(new MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface(surface.PixelProvider.Image.Mask, true));
            MivaFen.Rendering.Core.PdfRenderNode node = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.FillImageWithMask);
            node.DisplayItem = new object[] { image, mask };
            node.CTM = new MivaFen.Graphics.PdfMatrix(matrix);
            node.RenderingMatrix = new MivaFen.Graphics.PdfMatrix(state.CTM);
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.CheckMenu;
            this.nextPath.Next = node;
            this.nextPath = node;
        }
        /// <summary>
        /// Appends a FillImageMask node. Unlike the other image nodes, it takes the fill color
        /// space, color and pattern.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void CloseAddin(GraphicImage image, PdfRenderingGraphicsState state, PdfMatrix matrix)
        {
            PdfRenderNode node = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.FillImageMask);
            node.DisplayItem = image;
            node.CTM = new PdfMatrix(matrix);
            node.RenderingMatrix = new PdfMatrix(state.CTM);
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.Pattern = state.FillPattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.CheckMenu;
            this.nextPath.Next = node;
            this.nextPath = node;
        }
        /// <summary>
        /// Appends BeginPatternTile with the pattern; CleanBuilder appends the matching
        /// EndPatternTile.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void ClearXmlFile(GraphicPattern pattern, PdfRenderingGraphicsState state, PdfMatrix matrix)
        {
            PdfRenderNode node = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.BeginPatternTile);
            node.DisplayItem = pattern;
            node.CTM = new PdfMatrix(state.CTM);
            node.RenderingMatrix = matrix;
            this.nextPath.Next = node;
            this.nextPath = node;
        }
        /// <summary>
        /// The end node carries new default matrices rather than anything from the state.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void CleanBuilder(GraphicPattern pattern)
        {
            PdfRenderNode node = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.EndPatternTile);
            node.RenderingMatrix = new PdfMatrix();
            node.DisplayItem = pattern;
            node.CTM = new PdfMatrix();
            nextPath.Next = node;
            nextPath = node;
        }
        /// <summary>
        /// Appends a RenderPattern node holding the path and either the stroke or the fill pattern
        /// from the state. Flag 8 marks the stroke case, and the stroke context carries only width
        /// and miter limit.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void ChangeLine(GraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool stroke)
        {
            PdfRenderNode node = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.RenderPattern);
            MivaFen.Rendering.Core.GraphicPattern pattern = stroke ? state.StrokePattern : state.FillPattern;
            node.DisplayItem = new object[] { path, pattern };
            node.RenderingMatrix = matrix;
            node.CTM = new PdfMatrix(state.CTM);
            node.Flags = (uint)(stroke ? 8 : 0);
            node.StrokeCtx = new StrokeContext();
            node.StrokeCtx.LineWidth = state.LineWidth;
            node.StrokeCtx.MiterLimit = state.MiterLimit;
            this.nextPath.Next = node;
            this.nextPath = node;
        }
        /// <summary>
        /// Appends BeginSoftMask, with the mask and bounds, only when state.CheckMenu is set.
        /// ExitWindow tests the same field, so a Begin/End pair appears only if CheckMenu is
        /// unchanged between the two calls.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void ShowAction(double[] bounds, PdfRenderingGraphicsState state)
        {
            if (state.CheckMenu != null)
            {
                PdfRenderNode node = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.BeginSoftMask);
                node.RenderingMatrix = new PdfMatrix();
                node.DisplayItem = new object[] { state.CheckMenu, bounds };
                node.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
                this.nextPath.Next = node;
                this.nextPath = node;
            }
        }
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void ExitWindow(PdfRenderingGraphicsState state)
        {
            if (state.CheckMenu != null)
            {
                PdfRenderNode node = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.EndSoftMask);
                node.RenderingMatrix = new PdfMatrix();
                node.DisplayItem = state.CheckMenu;
                node.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
                nextPath.Next = node;
                nextPath = node;
            }
        }
        /// <summary>
        /// Appends BeginGroup only when there is a soft mask or a blend mode other than Normal and
        /// Compatible. Normal or Compatible blending without a mask records nothing.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void Register(double[] bounds, PdfRenderingGraphicsState state)
        {
            bool needed = false;
            MivaFen.Rendering.Core.PdfRenderNode node = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.BeginGroup);
            node.RenderingMatrix = new PdfMatrix();
            node.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
            node.DisplayItem = bounds;
            if (state.CheckMenu != null)
            {
                node.SoftMask = state.CheckMenu;
                needed = true;
            }

            if (state.BlendMode != PdfBlendMode.Normal)
            {
                if (state.BlendMode != PdfBlendMode.Compatible)
                {
                    node.BlendMode = state.BlendMode;
                    needed = true;
                }
            }

            // When neither condition holds, the node is built but never linked.
            if (needed)
            {
                this.nextPath.Next = node;
                this.nextPath = node;
            }
        }
        /// <summary>
        /// Repeats the two tests of Register on the state it receives, so EndGroup matches a
        /// BeginGroup only if those state values agree at both calls.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void CloseCondition(PdfRenderingGraphicsState state)
        {
            bool needed = false;
            MivaFen.Rendering.Core.PdfRenderNode node = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.EndGroup);
            node.RenderingMatrix = new PdfMatrix();
            node.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
            if (state.CheckMenu != null)
            {
                node.SoftMask = state.CheckMenu;
                needed = true;
            }

            if (state.BlendMode != PdfBlendMode.Normal)
            {
                if (state.BlendMode != PdfBlendMode.Compatible)
                {
                    node.BlendMode = state.BlendMode;
                    needed = true;
                }
            }

            if (needed)
            {
                nextPath.Next = node;
                nextPath = node;
            }
        }
        /// <summary>
        /// Appends BeginTransparencyGroup with the group and bounds, storing the current FillAlpha
        /// on the node.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void CleanPane(double[] bounds, PdfRenderingGraphicsState state, PdfMatrix matrix, PdfTransparencyGroup group)
        {
            PdfRenderNode node = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.BeginTransparencyGroup);
            node.DisplayItem = new object[] { group, bounds };
            node.RenderingMatrix = matrix;
            node.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
            node.Alpha = state.FillAlpha;
            this.nextPath.Next = node;
            this.nextPath = node;
            // After linking, the state is set to alpha 1 and Normal blending, so operations
            // recorded inside the group carry neutral values while the group's alpha stays on its
            // node. HideReference takes no state and does not restore these values.
            state.FillAlpha = 1;
            state.StrokeAlpha = 1;
            state.BlendMode = PdfBlendMode.Normal;
        }
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void HideReference()
        {
            PdfRenderNode node = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.EndTransparencyGroup);
            node.RenderingMatrix = new PdfMatrix();
            node.CTM = new PdfMatrix();
            nextPath.Next = node;
            nextPath = node;
        }

        /// <summary>
        /// Appends RenderType3Text with three values taken from the state, plus the fill color
        /// space, color and alpha.
        /// </summary>
        internal virtual void BuildToolbox(PdfRenderingGraphicsState state, PdfMatrix matrix)
        {
            PdfRenderNode node = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.RenderType3Text);
            node.RenderingMatrix = matrix;
            node.CTM = new PdfMatrix(state.CTM);
            node.DisplayItem = new object[] { state.HideBookmark.DisposeQueue.FormatQueue, state.RegisterAssistant, state.SplitNode };
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            this.nextPath.Next = node;
            this.nextPath = node;
        }
        /// <summary>
        /// Appends BeginType3Glyph with the glyph stream, font dictionary and glyph matrix; it
        /// always returns 0. AddNetwork appends the matching EndType3Glyph.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual int DisposeQueue(MivaFen.Core.PdfStream stream, PdfRenderingGraphicsState state, PdfMatrix matrix, PdfMatrix glyphMatrix)
        {
            PdfRenderNode node = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.BeginType3Glyph);
            node.RenderingMatrix = matrix;
            node.CTM = new PdfMatrix(state.CTM);
            node.DisplayItem = new object[] { stream, state.FontDictionary, glyphMatrix };
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            this.nextPath.Next = node;
            this.nextPath = node;
            return 0;
        }
        /// <summary>
        /// The end node stores the glyph display context and carries new default matrices.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void AddNetwork(MivaFen.Rendering.Core.Fonts.GlyphDisplayContext context)
        {
            PdfRenderNode node = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.EndType3Glyph);
            node.RenderingMatrix = new PdfMatrix();
            node.CTM = new PdfMatrix();
            node.DisplayItem = context;
            nextPath.Next = node;
            nextPath = node;
        }
    }
}
