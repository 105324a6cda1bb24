/*
 * Records drawing operations as a singly linked chain of PdfRenderNode objects, one node per
 * recorded call, in the order the calls arrive. The constructor makes one node both the head, kept
 * in cancelEnabled, and the current tail, kept in outputList. Most methods build a node for one
 * command, fill it from the PdfRenderingGraphicsState they are given, link it after outputList and
 * then move outputList onto it, so each call appends after the previous one. A few methods also
 * change the state they receive: the two clip methods raise ClipDepth, and RegisterTreeNode resets
 * alpha, blend mode and soft mask.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Records drawing operations as a linked list of render nodes.
    /// </summary>
    internal class FunctionManager : ViewEditor
    {
        /// <summary>
        /// Initialises a new instance of the <see cref="FunctionManager"/>
        /// class with the specified start node.
        /// </summary>
        internal FunctionManager(PdfRenderNode dlgt)
        {
            // A null start node is replaced by a None command node so there is always a node to
            // link onto. When an existing node is passed, new nodes are linked to its Next.
            cancelEnabled = dlgt ?? new PdfRenderNode(PdfRenderCommand.None);

            // Head and tail start as the same node, and in this class only outputList moves
            // afterwards.
            outputList = cancelEnabled;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EnableMenu(PdfRenderingGraphicsState state)
        {
            // Records a SaveGraphicsState node carrying state.ReplacePath, the matrix, the stroke
            // colour settings, the blend mode and the soft mask. Fill colour settings are not
            // recorded here.
            PdfRenderNode cmd = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
            cmd.DisplayItem = state.ReplacePath;
            cmd.CTM = new PdfMatrix(state.CTM);

            cmd.ColorSpace = state.StrokeColorSpace;
            cmd.Color = state.StrokeColor;
            cmd.Alpha = state.StrokeAlpha;
            cmd.Pattern = state.StrokePattern;

            cmd.BlendMode = state.BlendMode;
            cmd.SoftMask = state.ListEditor;

            // Linking before advancing keeps the chain connected: the old tail points to cmd, and
            // cmd then becomes the tail that the next call appends to.
            outputList.Next = cmd;
            outputList = cmd;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RebuildToolbar(PdfRenderingGraphicsState state)
        {
            // Mirrors EnableMenu with a RestoreGraphicsState command, taking every value from the
            // state as it is at this call.
            PdfRenderNode cmd = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
            cmd.DisplayItem = state.ReplacePath;
            cmd.CTM = new PdfMatrix(state.CTM);

            cmd.ColorSpace = state.StrokeColorSpace;
            cmd.Color = state.StrokeColor;
            cmd.Alpha = state.StrokeAlpha;
            cmd.Pattern = state.StrokePattern;

            cmd.BlendMode = state.BlendMode;
            cmd.SoftMask = state.ListEditor;

            outputList.Next = cmd;
            outputList = cmd;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void NavigateRegistry(PdfRenderingGraphicsState state)
        {
            // Only the matrix and blend mode are recorded. Colour, alpha and soft mask keep the
            // node's defaults.
            PdfRenderNode cmd = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
            cmd.CTM = new PdfMatrix(state.CTM);

            cmd.BlendMode = state.BlendMode;

            outputList.Next = cmd;
            outputList = cmd;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RemoveStream(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool drawGreen)
        {
            PdfRenderNode cmd = new PdfRenderNode(PdfRenderCommand.StrokePath);

            // The path writes its untransformed bounds into the node's four corner fields through
            // the ref arguments.
            path.RebuildToolbar(ref cmd.LLX, ref cmd.LLY, ref cmd.URX, ref cmd.URY);

            // A stroke reaches half the line width beyond the path on each side, so the box grows
            // by that amount before it is transformed. For bounds (0,0)-(10,20) and line width 2,
            // the box becomes (-1,-1)-(11,21).
            double lwHalf = state.LineWidth / 2d;
            cmd.LLX -= lwHalf;
            cmd.LLY -= lwHalf;
            cmd.URX += lwHalf;
            cmd.URY += lwHalf;

            double x0 = 0, y0 = 0, x1 = 0, y1 = 0;
            // Only the two opposite corners are mapped through the current matrix.
            state.CTM.TransformPoint(cmd.LLX, cmd.LLY, ref x0, ref y0);
            state.CTM.TransformPoint(cmd.URX, cmd.URY, ref x1, ref y1);

            // A matrix that flips an axis can swap the corners, and min and max restore lower-left
            // and upper-right order. With a y scale of -1, the corners above map to (-1,1) and
            // (11,-21), which gives (-1,-21)-(11,1).
            cmd.LLX = Math.Min(x0, x1);
            cmd.LLY = Math.Min(y0, y1);
            cmd.URX = Math.Max(x0, x1);
            cmd.URY = Math.Max(y0, y1);

            cmd.DisplayItem = path.TestOptions();
            cmd.CTM = new PdfMatrix(state.CTM);

            // Bit 1 records drawGreen. Otherwise Flags keeps the value the node was created with.
            if (drawGreen)
            {
                cmd.Flags = 1u;
            }

            cmd.ColorSpace = state.StrokeColorSpace;
            cmd.Color = state.StrokeColor;
            cmd.Alpha = state.StrokeAlpha;
            cmd.Pattern = state.StrokePattern;

            // Each stroke node gets its own StrokeContext filled from the line settings. The Sn,
            // Bn, IsDot, Toggle, Offset and Phase fields below start at zero or false for every
            // node.
            cmd.StrokeCtx = new StrokeContext();

            cmd.StrokeCtx.LineJoin = state.LineJoin;
            cmd.StrokeCtx.LineCap = state.LineCap;
            cmd.StrokeCtx.LineWidth = state.LineWidth;
            cmd.StrokeCtx.MiterLimit = state.MiterLimit;

            cmd.StrokeCtx.Sn = 0;
            cmd.StrokeCtx.Bn = 0;

            cmd.StrokeCtx.IsDot = false;

            cmd.StrokeCtx.DashPattern = state.DashPattern;
            cmd.StrokeCtx.DashPhase = state.DashPhase;

            cmd.StrokeCtx.Toggle = false;
            cmd.StrokeCtx.Offset = 0;
            cmd.StrokeCtx.Phase = 0.0;

            cmd.BlendMode = state.BlendMode;
            cmd.SoftMask = state.ListEditor;

            outputList.Next = cmd;
            outputList = cmd;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SplitTextFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode mode, bool drawGreen)
        {
            PdfRenderNode cmd = new PdfRenderNode(PdfRenderCommand.FillPath);

            // Uses the same bounding box steps as RemoveStream, but without the half line width
            // growth, because a fill covers only the path's own area.
            path.RebuildToolbar(ref cmd.LLX, ref cmd.LLY, ref cmd.URX, ref cmd.URY);

            double x0 = 0, y0 = 0, x1 = 0, y1 = 0;
            state.CTM.TransformPoint(cmd.LLX, cmd.LLY, ref x0, ref y0);
            state.CTM.TransformPoint(cmd.URX, cmd.URY, ref x1, ref y1);

            cmd.LLX = Math.Min(x0, x1);
            cmd.LLY = Math.Min(y0, y1);
            cmd.URX = Math.Max(x0, x1);
            cmd.URY = Math.Max(y0, y1);

            cmd.DisplayItem = path.TestOptions();
            cmd.CTM = new PdfMatrix(state.CTM);

            // Fill colour settings are recorded here, where RemoveStream records stroke settings.
            cmd.ColorSpace = state.FillColorSpace;
            cmd.Color = state.FillColor;
            cmd.Alpha = state.FillAlpha;
            cmd.Pattern = state.FillPattern;

            cmd.BlendMode = state.BlendMode;
            cmd.SoftMask = state.ListEditor;

            // Flags is cleared first; then bit 1 marks drawGreen and bit 2 marks the Alternate
            // fill rule. For example, drawGreen together with Alternate gives 3.
            cmd.Flags = 0u;
            if (drawGreen)
            {
                cmd.Flags |= 1u;
            }

            if (mode == PdfFillMode.Alternate)
            {
                cmd.Flags |= 2u;
            }

            outputList.Next = cmd;
            outputList = cmd;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AttachDatabase(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode mode, bool clipStroke)
        {
            // Raises the caller's clip depth before recording, so every clip call changes the
            // shared state as well as the chain.
            state.ClipDepth = state.ClipDepth + 1;

            // No bounding box is computed for clip nodes, so the corner fields keep their
            // defaults.
            PdfRenderNode cmd = new PdfRenderNode(PdfRenderCommand.ClipPath);

            cmd.DisplayItem = path.TestOptions();
            cmd.CTM = new PdfMatrix(state.CTM);

            cmd.ColorSpace = state.FillColorSpace;
            cmd.Color = state.FillColor;
            cmd.Alpha = state.FillAlpha;

            cmd.BlendMode = state.BlendMode;
            cmd.SoftMask = state.ListEditor;

            cmd.Flags = 0u;
            if (mode == PdfFillMode.Alternate)
            {
                cmd.Flags |= 2u;
            }

            // For clipStroke, bit 1 is set and the low byte of state.DeleteMemory is packed into
            // the top eight bits. A DeleteMemory of 0x1203 keeps 0x03 and adds 0x03000000, so
            // together with Alternate the flags become 0x03000003.
            if (clipStroke)
            {
                cmd.Flags |= 1u;
                uint clipDepth = (uint)(state.DeleteMemory & 0xFF);
                cmd.Flags |= (clipDepth << 24);
            }

            outputList.Next = cmd;
            outputList = cmd;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ExtractMethod(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            // Like AttachDatabase, this raises ClipDepth. It records a ClipStrokePath node with
            // the stroke colour and a full StrokeContext, and sets no fill settings or flags.
            state.ClipDepth = state.ClipDepth + 1;

            PdfRenderNode cmd = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);

            cmd.DisplayItem = path.TestOptions();
            cmd.CTM = new PdfMatrix(state.CTM);

            cmd.ColorSpace = state.StrokeColorSpace;
            cmd.Color = state.StrokeColor;
            cmd.Alpha = state.StrokeAlpha;

            cmd.StrokeCtx = new StrokeContext();

            cmd.StrokeCtx.LineJoin = state.LineJoin;
            cmd.StrokeCtx.LineCap = state.LineCap;
            cmd.StrokeCtx.LineWidth = state.LineWidth;
            cmd.StrokeCtx.MiterLimit = state.MiterLimit;

            cmd.StrokeCtx.Sn = 0;
            cmd.StrokeCtx.Bn = 0;

            cmd.StrokeCtx.IsDot = false;

            cmd.StrokeCtx.DashPattern = state.DashPattern;
            cmd.StrokeCtx.DashPhase = state.DashPhase;

            cmd.StrokeCtx.Toggle = false;
            cmd.StrokeCtx.Offset = 0;
            cmd.StrokeCtx.Phase = 0.0;

            cmd.BlendMode = state.BlendMode;
            cmd.SoftMask = state.ListEditor;

            outputList.Next = cmd;
            outputList = cmd;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void OpenTreeNode(GraphicShading shading, PdfRenderingGraphicsState state, bool EOFill, bool stroke)
        {
            PdfRenderNode cmd = new PdfRenderNode(PdfRenderCommand.FillShading);

            cmd.DisplayItem = shading;
            cmd.CTM = new PdfMatrix(state.CTM);
            // The stroke argument decides whether the stroke alpha or the fill alpha applies to
            // the shading.
            cmd.Alpha = stroke ? state.StrokeAlpha : state.FillAlpha;

            cmd.BlendMode = state.BlendMode;
            cmd.SoftMask = state.ListEditor;

            // EOFill is recorded by adding the value 4 to the node's Flags.
            if (EOFill)
                cmd.Flags += 4u;

            this.outputList.Next = cmd;
            this.outputList = cmd;
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void OpenReference(GraphicImage image, PdfRenderingGraphicsState state)
        {
            // An image node records the fill alpha but no colour, and it has the value 16 ORed
            // into its Flags.
            PdfRenderNode cmd = new PdfRenderNode(PdfRenderCommand.FillImage);

            cmd.DisplayItem = image;
            cmd.CTM = new PdfMatrix(state.CTM);
            cmd.Alpha = state.FillAlpha;

            cmd.BlendMode = state.BlendMode;
            cmd.SoftMask = state.ListEditor;

            cmd.Flags = cmd.Flags | 16u;

            outputList.Next = cmd;
            outputList = cmd;
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SortContext(GraphicImage image, PdfRenderingGraphicsState state)
        {
            // An image mask is painted with the fill colour, so unlike OpenReference this node
            // records the full fill colour settings.
            PdfRenderNode cmd = new PdfRenderNode(PdfRenderCommand.FillImageMask);

            cmd.DisplayItem = image;
            cmd.CTM = new PdfMatrix(state.CTM);

            cmd.ColorSpace = state.FillColorSpace;
            cmd.Color = state.FillColor;
            cmd.Alpha = state.FillAlpha;
            cmd.Pattern = state.FillPattern;

            cmd.BlendMode = state.BlendMode;
            cmd.SoftMask = state.ListEditor;

            outputList.Next = cmd;
            outputList = cmd;
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SearchView(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            // Begins a pattern tile with the pattern, the current matrix and the soft mask.
            // AttachAspect records the EndPatternTile node.
            PdfRenderNode cmd = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);

            cmd.DisplayItem = pattern;
            cmd.CTM = new PdfMatrix(state.CTM);
            cmd.SoftMask = state.ListEditor;

            outputList.Next = cmd;
            outputList = cmd;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AttachAspect(GraphicPattern pattern)
        {
            PdfRenderNode cmd = new PdfRenderNode(PdfRenderCommand.EndPatternTile);

            cmd.DisplayItem = pattern;
            // The end node gets a default-constructed matrix, because no graphics state is passed
            // to this method.
            cmd.CTM = new PdfMatrix();

            outputList.Next = cmd;
            outputList = cmd;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SplitTeltanex(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix patternSpace, bool stroke)
        {
            PdfRenderNode cmd = new PdfRenderNode(PdfRenderCommand.RenderPattern);

            // The display item is a two-element array: first the path's TestOptions result, then
            // the stroke or fill pattern chosen by the stroke argument.
            cmd.DisplayItem = new object[]
			{
				path.TestOptions(),
				stroke ? state.StrokePattern : state.FillPattern,
			};

            cmd.CTM = new PdfMatrix(state.CTM);
            // The value 8 marks a stroked pattern, and a filled pattern leaves Flags at zero.
            cmd.Flags = stroke ? 8u : 0u;

            // Only the line width and miter limit are set here. The other StrokeContext fields
            // keep their defaults.
            cmd.StrokeCtx = new StrokeContext();

            cmd.StrokeCtx.LineWidth = state.LineWidth;
            cmd.StrokeCtx.MiterLimit = state.MiterLimit;

            cmd.Alpha = stroke ? state.StrokeAlpha : state.FillAlpha;
            cmd.SoftMask = state.ListEditor;

            outputList.Next = cmd;
            outputList = cmd;
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void PrintCommand(double[] bbox, PdfRenderingGraphicsState state)
        {
            // Nothing is recorded when the state has no soft mask, so calling this does not always
            // add a BeginSoftMask node.
            if (state.ListEditor != null)
            {
                PdfRenderNode cmd = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);

                // The display item pairs the soft mask with the bounding box passed in.
                cmd.DisplayItem = new object[]
				{
					state.ListEditor,
					bbox,
				};

                cmd.SoftMask = state.ListEditor;
                cmd.CTM = new PdfMatrix(state.CTM);

                outputList.Next = cmd;
                outputList = cmd;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SortCommand(PdfRenderingGraphicsState state)
        {
            // As in PrintCommand, no EndSoftMask node is recorded when there is no soft mask.
            if (state.ListEditor != null)
            {
                PdfRenderNode cmd = new PdfRenderNode(PdfRenderCommand.EndSoftMask);

                cmd.DisplayItem = state.ListEditor;
                cmd.SoftMask = state.ListEditor;
                cmd.CTM = new PdfMatrix(state.CTM);

                outputList.Next = cmd;
                outputList = cmd;
            }
        }



        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EditFunction(PdfRenderingGraphicsState state)
        {
            // Unlike the begin and end soft mask methods, this records a SetSoftMask node even
            // when ListEditor is null.
            PdfRenderNode cmd = new PdfRenderNode(PdfRenderCommand.SetSoftMask);

            cmd.DisplayItem = state.ListEditor;
            cmd.SoftMask = state.ListEditor;
            cmd.CTM = new PdfMatrix(state.CTM);

            outputList.Next = cmd;
            outputList = cmd;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RegisterTreeNode(
            double[] bbox, double[] matrix,
            PdfRenderingGraphicsState state,
            PdfTransparencyGroup dlgt)
        {
            PdfRenderNode cmd = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);

            // The display item holds the group, its matrix and its bounding box, in that order.
            cmd.DisplayItem = new object[] { dlgt, matrix, bbox };
            cmd.CTM = new PdfMatrix(state.CTM);
            cmd.Alpha = state.FillAlpha;
            cmd.BlendMode = state.BlendMode;
            cmd.SoftMask = state.ListEditor;

            outputList.Next = cmd;
            outputList = cmd;

            // The state is reset to full opacity, Normal blending and no soft mask only after the
            // node has captured the old values. Nodes recorded inside the group then carry these
            // neutral values. Resetting before recording would store the neutral values on the
            // group node too.
            state.FillAlpha = 1;
            state.StrokeAlpha = 1;
            state.BlendMode = PdfBlendMode.Normal;
            state.ListEditor = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void NavigateDrive(PdfRenderingGraphicsState state, PdfTransparencyGroup dlgt)
        {
            // The end node records the alpha, blend mode and soft mask the state holds at this
            // call, together with a default-constructed matrix. This method does not restore any
            // values on the state.
            PdfRenderNode cmd = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);

            cmd.DisplayItem = dlgt;
            cmd.CTM = new PdfMatrix();
            cmd.Alpha = state.FillAlpha;
            cmd.BlendMode = state.BlendMode;
            cmd.SoftMask = state.ListEditor;

            outputList.Next = cmd;
            outputList = cmd;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FreeConfig()
        {
            // The ParseComplete node carries only its command and no state values.
            PdfRenderNode cmd = new PdfRenderNode(PdfRenderCommand.ParseComplete);

            outputList.Next = cmd;
            outputList = cmd;
        }
    }
}
