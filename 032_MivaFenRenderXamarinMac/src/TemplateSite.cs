/*
 * Records PDF drawing operations as a singly linked list of PdfRenderNode objects instead of
 * drawing them. Each override creates one node tagged with a PdfRenderCommand, stores the item to
 * draw, a matrix built from the current CTM and the color, alpha, stroke, blend and soft mask
 * values that command needs, then appends the node at the tail. The constructor's sentinel node is
 * both head and tail at first, so the list is never empty and appending needs no null check.
 * Several commands pack options into the Flags bit field, and a few methods also change the
 * graphics state they are given.
 */
using System;
using System.ComponentModel;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class TemplateSite : BuilderResolver
	{
	    internal TemplateSite ()
	    {
            // namesAvailable keeps the head, a None node that carries no drawing, while
            // messageToken tracks the tail that every append moves forward.
            namesAvailable = new PdfRenderNode (PdfRenderCommand.None);
            messageToken = namesAvailable;
	    }

		#region BuilderResolver Members

		/// <summary>
		/// Records a SaveGraphicsState node carrying state.ConnectLine and the stroke-side color
		/// values, blend mode and soft mask; no fill values are stored.
		/// </summary>
		[EditorBrowsable (EditorBrowsableState.Never)]
        internal override void DisableDevice(PdfRenderingGraphicsState state)
		{
            var pdfRenderingCommand = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
            pdfRenderingCommand.DisplayItem = state.ConnectLine;
            // Each node gets its own PdfMatrix instance constructed from state.CTM rather than
            // holding the state's matrix object.
            pdfRenderingCommand.CTM = new PdfMatrix(state.CTM);
            pdfRenderingCommand.ColorSpace = state.StrokeColorSpace;
            pdfRenderingCommand.Color = state.StrokeColor;
            pdfRenderingCommand.Alpha = state.StrokeAlpha;
            pdfRenderingCommand.Pattern = state.StrokePattern;
            pdfRenderingCommand.BlendMode = state.BlendMode;
            pdfRenderingCommand.SoftMask = state.RemoveTextFile;
            // Link first, then move the tail; swapping these two lines would make the new node
            // point to itself and leave it out of the chain.
            messageToken.Next = pdfRenderingCommand;
            messageToken = pdfRenderingCommand;
		}

        /// <summary>
        /// Mirrors DisableDevice with a RestoreGraphicsState node and the same set of stored
        /// values.
        /// </summary>
        [EditorBrowsableAttribute (EditorBrowsableState.Never)]
        internal override void ListLine(PdfRenderingGraphicsState state)
		{
            var pdfRenderingCommand = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
            pdfRenderingCommand.DisplayItem = state.ConnectLine;
            pdfRenderingCommand.CTM = new PdfMatrix(state.CTM);
            pdfRenderingCommand.ColorSpace = state.StrokeColorSpace;
            pdfRenderingCommand.Color = state.StrokeColor;
            pdfRenderingCommand.Alpha = state.StrokeAlpha;
            pdfRenderingCommand.Pattern = state.StrokePattern;
            pdfRenderingCommand.BlendMode = state.BlendMode;
            pdfRenderingCommand.SoftMask = state.RemoveTextFile;
            messageToken.Next = pdfRenderingCommand;
            messageToken = pdfRenderingCommand;
		}

        /// <summary>
        /// A SetBlendMode node gets just the CTM and the blend mode; color, alpha and soft mask are
        /// left unset.
        /// </summary>
        [EditorBrowsableAttribute (EditorBrowsableState.Never)]
        internal override void InsertActivator(PdfRenderingGraphicsState state)
		{
            var pdfRenderingCommand = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
            pdfRenderingCommand.CTM = new PdfMatrix(state.CTM);
            pdfRenderingCommand.BlendMode = state.BlendMode;
            messageToken.Next = pdfRenderingCommand;
            messageToken = pdfRenderingCommand;
		}

        /// <summary>
        /// Records a StrokePath node whose bounds cover the stroked outline in device space, along
        /// with a full stroke context built from the state's line settings.
        /// </summary>
        [EditorBrowsableAttribute (EditorBrowsableState.Never)]
        internal override void SelectNode(GraphicPath path, PdfRenderingGraphicsState state, bool stroke)
		{
            var pdfRenderingCommand = new PdfRenderNode(PdfRenderCommand.StrokePath);
            // ListLine fills the four bound fields by reference with the path's box, before any
            // transform.
            path.ListLine (ref pdfRenderingCommand.LLX, ref pdfRenderingCommand.LLY, ref pdfRenderingCommand.URX, ref pdfRenderingCommand.URY);

            // Half the line width is added on every side because a stroke reaches that far past
            // the path; e.g. box (0,0)-(10,20) with width 2 becomes (-1,-1)-(11,21).
            var lineWidth = state.LineWidth / 2;
            pdfRenderingCommand.LLX -= lineWidth;
            pdfRenderingCommand.LLY -= lineWidth;
            pdfRenderingCommand.URX += lineWidth;
		    pdfRenderingCommand.URY += lineWidth;
		    
		    double xMin, yMin;
		    state.CTM.TransformPoint (pdfRenderingCommand.LLX, pdfRenderingCommand.LLY, out xMin, out yMin);
		    double xMax, yMax;
		    state.CTM.TransformPoint (pdfRenderingCommand.URX, pdfRenderingCommand.URY, out xMax, out yMax);

            // The two transformed corners are re-sorted because the CTM can flip an axis; with a
            // y-flip (1,-1) the corners above map to (-1,1) and (11,-21), giving LL (-1,-21) and
            // UR (11,1).
            pdfRenderingCommand.LLX = Math.Min (xMin, xMax);
            pdfRenderingCommand.LLY = Math.Min (yMin, yMax);
            pdfRenderingCommand.URX = Math.Max (xMin, xMax);
            pdfRenderingCommand.URY = Math.Max (yMin, yMax);

            pdfRenderingCommand.DisplayItem = path;
            pdfRenderingCommand.CTM = new PdfMatrix(state.CTM);

            // Flags gets the value 1 only when stroke is true; otherwise Flags is not assigned
            // here.
            if (stroke) {
				pdfRenderingCommand.Flags = 1;
            }

            pdfRenderingCommand.ColorSpace = state.StrokeColorSpace;
            pdfRenderingCommand.Color = state.StrokeColor;
            pdfRenderingCommand.Alpha = state.StrokeAlpha;
            pdfRenderingCommand.Pattern = state.StrokePattern;
            pdfRenderingCommand.StrokeCtx = new StrokeContext ();
            pdfRenderingCommand.StrokeCtx.LineJoin = state.LineJoin;
            pdfRenderingCommand.StrokeCtx.LineCap = state.LineCap;
            pdfRenderingCommand.StrokeCtx.LineWidth = state.LineWidth;
            pdfRenderingCommand.StrokeCtx.MiterLimit = state.MiterLimit;
            // Sn, Bn, IsDot, Toggle, Offset and Phase all start at zero or false; only the join,
            // cap, width, miter limit and dash values come from the state.
            pdfRenderingCommand.StrokeCtx.Sn = 0;
            pdfRenderingCommand.StrokeCtx.Bn = 0;
            pdfRenderingCommand.StrokeCtx.IsDot = false;
            pdfRenderingCommand.StrokeCtx.DashPattern = state.DashPattern;
            pdfRenderingCommand.StrokeCtx.DashPhase = state.DashPhase;
            pdfRenderingCommand.StrokeCtx.Toggle = false;
            pdfRenderingCommand.StrokeCtx.Offset = 0;
            pdfRenderingCommand.StrokeCtx.Phase = 0.0;
            pdfRenderingCommand.BlendMode = state.BlendMode;
            pdfRenderingCommand.SoftMask = state.RemoveTextFile;
            messageToken.Next = pdfRenderingCommand;
            messageToken = pdfRenderingCommand;
		}

        /// <summary>
        /// Records a FillPath node with the path's box moved to device space without any stroke
        /// widening, plus the fill-side color values.
        /// </summary>
        [EditorBrowsableAttribute (EditorBrowsableState.Never)]
        internal override void ProcessBitmap(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode mode, bool clip)
		{
            var pdfRenderingCommand = new PdfRenderNode(PdfRenderCommand.FillPath);
            path.ListLine (ref pdfRenderingCommand.LLX, ref pdfRenderingCommand.LLY, ref pdfRenderingCommand.URX, ref pdfRenderingCommand.URY);
		    
		    double xMin, yMin;
		    state.CTM.TransformPoint (pdfRenderingCommand.LLX, pdfRenderingCommand.LLY, out xMin, out yMin);
		    double xMax, yMax;
		    state.CTM.TransformPoint (pdfRenderingCommand.URX, pdfRenderingCommand.URY, out xMax, out yMax);

            pdfRenderingCommand.LLX = Math.Min (xMin, xMax);
            pdfRenderingCommand.LLY = Math.Min (yMin, yMax);
            pdfRenderingCommand.URX = Math.Max (xMin, xMax);
            pdfRenderingCommand.URY = Math.Max (yMin, yMax);

            pdfRenderingCommand.DisplayItem = path;
            pdfRenderingCommand.CTM = new PdfMatrix(state.CTM);
            pdfRenderingCommand.ColorSpace = state.FillColorSpace;
            pdfRenderingCommand.Color = state.FillColor;
            pdfRenderingCommand.Alpha = state.FillAlpha;
            pdfRenderingCommand.Pattern = state.FillPattern;
            pdfRenderingCommand.BlendMode = state.BlendMode;
            pdfRenderingCommand.SoftMask = state.RemoveTextFile;
            // Flags is reset to 0 and then built up: 1 for a clip and 2 for the Alternate fill
            // mode, so a clipping Alternate fill gives 3.
            pdfRenderingCommand.Flags = 0;
            if (clip) {
                pdfRenderingCommand.Flags ++;
            }
            if (mode == PdfFillMode.Alternate) {
                pdfRenderingCommand.Flags += 2;
            }

            messageToken.Next = pdfRenderingCommand;
            messageToken = pdfRenderingCommand;
		}

        /// <summary>
        /// Records a ClipPath node and first raises state.ClipDepth, so the state counts this clip
        /// although nothing is drawn yet.
        /// </summary>
        [EditorBrowsableAttribute (EditorBrowsableState.Never)]
        internal override void BuildDirectory(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode mode, bool stroke)
		{
            state.ClipDepth++;
            var pdfRenderingCommand = new PdfRenderNode(PdfRenderCommand.ClipPath);
            pdfRenderingCommand.DisplayItem = path;
            pdfRenderingCommand.CTM = new PdfMatrix(state.CTM);
            pdfRenderingCommand.ColorSpace = state.FillColorSpace;
            pdfRenderingCommand.Color = state.FillColor;
            pdfRenderingCommand.Alpha = state.FillAlpha;
            pdfRenderingCommand.BlendMode = state.BlendMode;
            pdfRenderingCommand.SoftMask = state.RemoveTextFile;
            pdfRenderingCommand.Flags = 0;
            if (mode == PdfFillMode.Alternate) {
                pdfRenderingCommand.Flags += 2;
            }
            // For a stroked clip the value 1 is added and the low byte of state.ListStream goes
            // into the top byte of Flags; e.g. Alternate, stroke and ListStream 3 give 2 + 1 + (3
            // << 24) = 0x03000003.
            if (stroke) {
                pdfRenderingCommand.Flags ++;
                uint clippingMode = (uint)state.ListStream & 0xFF;
                pdfRenderingCommand.Flags += (clippingMode << 24);
            }

            messageToken.Next = pdfRenderingCommand;
            messageToken = pdfRenderingCommand;
		}

        /// <summary>
        /// Records a ClipStrokePath node, raising state.ClipDepth as BuildDirectory does; it stores
        /// the stroke color values and a full stroke context but no pattern and no bounds.
        /// </summary>
        [EditorBrowsableAttribute (EditorBrowsableState.Never)]
        internal override void JoinDatabase(GraphicPath path, PdfRenderingGraphicsState state)
		{
            state.ClipDepth++;
            var pdfRenderingCommand = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
            pdfRenderingCommand.DisplayItem = path;
            pdfRenderingCommand.CTM = new PdfMatrix(state.CTM);
            pdfRenderingCommand.ColorSpace = state.StrokeColorSpace;
            pdfRenderingCommand.Color = state.StrokeColor;
            pdfRenderingCommand.Alpha = state.StrokeAlpha;
            pdfRenderingCommand.StrokeCtx = new StrokeContext ();
            pdfRenderingCommand.StrokeCtx.LineJoin = state.LineJoin;
            pdfRenderingCommand.StrokeCtx.LineCap = state.LineCap;
            pdfRenderingCommand.StrokeCtx.LineWidth = state.LineWidth;
            pdfRenderingCommand.StrokeCtx.MiterLimit = state.MiterLimit;
            pdfRenderingCommand.StrokeCtx.Sn = 0;
            pdfRenderingCommand.StrokeCtx.Bn = 0;
            pdfRenderingCommand.StrokeCtx.IsDot = false;
            pdfRenderingCommand.StrokeCtx.DashPattern = state.DashPattern;
            pdfRenderingCommand.StrokeCtx.DashPhase = state.DashPhase;
            pdfRenderingCommand.StrokeCtx.Toggle = false;
            pdfRenderingCommand.StrokeCtx.Offset = 0;
            pdfRenderingCommand.StrokeCtx.Phase = 0.0;
            pdfRenderingCommand.BlendMode = state.BlendMode;
            pdfRenderingCommand.SoftMask = state.RemoveTextFile;
            messageToken.Next = pdfRenderingCommand;
            messageToken = pdfRenderingCommand;
		}

        /// <summary>
        /// Records a FillShading node; stroke selects the stroke alpha instead of the fill alpha,
        /// and useCTM adds 4 to Flags without resetting the other bits first.
        /// </summary>
        [EditorBrowsableAttribute (EditorBrowsableState.Never)]
        internal override void ListServer(GraphicShading shading, PdfRenderingGraphicsState state, bool useCTM, bool stroke)
		{
            var pdfRenderingCommand = new PdfRenderNode(PdfRenderCommand.FillShading);
            pdfRenderingCommand.DisplayItem = shading;
            pdfRenderingCommand.CTM = new PdfMatrix (state.CTM);
            pdfRenderingCommand.Alpha = (stroke == false ? state.FillAlpha : state.StrokeAlpha);
            pdfRenderingCommand.BlendMode = state.BlendMode;
            pdfRenderingCommand.SoftMask = state.RemoveTextFile;
            if (useCTM) {
                pdfRenderingCommand.Flags += 4;
            }
            messageToken.Next = pdfRenderingCommand;
            messageToken = pdfRenderingCommand;
		}

        /// <summary>
        /// Records a FillImage node and ORs in flag 16; neither color space nor color is stored.
        /// </summary>
        [EditorBrowsableAttribute (EditorBrowsableState.Never)]
        internal override void ExtractAddin(GraphicImage image, PdfRenderingGraphicsState state)
		{
            var pdfRenderingCommand = new PdfRenderNode(PdfRenderCommand.FillImage);
            pdfRenderingCommand.DisplayItem = image;
            pdfRenderingCommand.CTM = new PdfMatrix(state.CTM);
            pdfRenderingCommand.Alpha = state.FillAlpha;
            pdfRenderingCommand.BlendMode = state.BlendMode;
            pdfRenderingCommand.SoftMask = state.RemoveTextFile;
            pdfRenderingCommand.Flags |= 16;
            messageToken.Next = pdfRenderingCommand;
            messageToken = pdfRenderingCommand;
		}

        /// <summary>
        /// Records a FillImageMask node with the fill color space, color and pattern, which the
        /// mask is painted with, as with PDF image masks.
        /// </summary>
        [EditorBrowsableAttribute (EditorBrowsableState.Never)]
        internal override void FreeProcess(GraphicImage image, PdfRenderingGraphicsState state)
		{
            var pdfRenderingCommand = new PdfRenderNode(PdfRenderCommand.FillImageMask);
            pdfRenderingCommand.DisplayItem = image;
            pdfRenderingCommand.CTM = new PdfMatrix(state.CTM);
            pdfRenderingCommand.ColorSpace = state.FillColorSpace;
            pdfRenderingCommand.Color = state.FillColor;
            pdfRenderingCommand.Alpha = state.FillAlpha;
            pdfRenderingCommand.Pattern = state.FillPattern;
            pdfRenderingCommand.BlendMode = state.BlendMode;
            pdfRenderingCommand.SoftMask = state.RemoveTextFile;
            messageToken.Next = pdfRenderingCommand;
            messageToken = pdfRenderingCommand;
		}

        /// <summary>
        /// BeginPatternTile stores the pattern with the current CTM and soft mask, while the
        /// matching EndPatternTile node in DetachProcess gets a matrix from the parameterless
        /// PdfMatrix constructor instead of the state's CTM.
        /// </summary>
        [EditorBrowsableAttribute (EditorBrowsableState.Never)]
        internal override void DetachTeltanex(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
            var pdfRenderingCommand = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
            pdfRenderingCommand.DisplayItem = pattern;
            pdfRenderingCommand.CTM = new PdfMatrix(state.CTM);
            pdfRenderingCommand.SoftMask = state.RemoveTextFile;
            messageToken.Next = pdfRenderingCommand;
            messageToken = pdfRenderingCommand;
		}

        [EditorBrowsableAttribute (EditorBrowsableState.Never)]
        internal override void DetachProcess(GraphicPattern pattern)
		{
            var pdfRenderingCommand = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
            pdfRenderingCommand.DisplayItem = pattern;
            pdfRenderingCommand.CTM = new PdfMatrix();
            messageToken.Next = pdfRenderingCommand;
            messageToken = pdfRenderingCommand;
		}

        /// <summary>
        /// Records a RenderPattern node whose item is an array of the path and a pattern: useColor
        /// false takes the fill pattern and fill alpha with Flags 0, and true takes the stroke
        /// pattern and stroke alpha with Flags 8.
        /// </summary>
        [EditorBrowsableAttribute (EditorBrowsableState.Never)]
        internal override void ConnectView(GraphicPath path, PdfRenderingGraphicsState state, PdfMatrix ctm, bool useColor)
		{
            var pdfRenderingCommand = new PdfRenderNode(PdfRenderCommand.RenderPattern);
            pdfRenderingCommand.DisplayItem = new object[] { path, (useColor == false ? state.FillPattern : state.StrokePattern) };
            pdfRenderingCommand.CTM = new PdfMatrix(state.CTM);
            pdfRenderingCommand.Flags = useColor == false ? (uint)0 : 8;
            // Only the line width and miter limit are copied into this stroke context.
            pdfRenderingCommand.StrokeCtx = new StrokeContext ();
            pdfRenderingCommand.StrokeCtx.LineWidth = state.LineWidth;
            pdfRenderingCommand.StrokeCtx.MiterLimit = state.MiterLimit;
            pdfRenderingCommand.Alpha = useColor == false ? state.FillAlpha : state.StrokeAlpha;
            pdfRenderingCommand.SoftMask = state.RemoveTextFile;
            messageToken.Next = pdfRenderingCommand;
            messageToken = pdfRenderingCommand;
		}

        /// <summary>
        /// BeginSoftMask here and EndSoftMask in DisconnectMenu are recorded only while the state
        /// holds a soft mask; with none, each call adds nothing to the list.
        /// </summary>
        [EditorBrowsableAttribute (EditorBrowsableState.Never)]
        internal override void InsertDatabase(double[] bbox, PdfRenderingGraphicsState state)
		{
		    if (state.RemoveTextFile != null) {
                var pdfRenderingCommand = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
                // The item pairs the soft mask with the bounding box array passed in.
                pdfRenderingCommand.DisplayItem = new object[]{state.RemoveTextFile, bbox};
                pdfRenderingCommand.SoftMask = state.RemoveTextFile;
                pdfRenderingCommand.CTM = new PdfMatrix(state.CTM);
                messageToken.Next = pdfRenderingCommand;
                messageToken = pdfRenderingCommand;
		    }
		}

        [EditorBrowsableAttribute (EditorBrowsableState.Never)]
        internal override void DisconnectMenu(PdfRenderingGraphicsState state)
		{
		    if (state.RemoveTextFile != null) {
                var pdfRenderingCommand = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
                pdfRenderingCommand.DisplayItem = state.RemoveTextFile;
                pdfRenderingCommand.SoftMask = state.RemoveTextFile;
                pdfRenderingCommand.CTM = new PdfMatrix(state.CTM);
                messageToken.Next = pdfRenderingCommand;
                messageToken = pdfRenderingCommand;
		    }
		}

        /// <summary>
        /// SetSoftMask is recorded even when the state's soft mask is null, unlike the begin and
        /// end soft mask nodes.
        /// </summary>
        [EditorBrowsableAttribute (EditorBrowsableState.Never)]
        internal override void SearchTreeNode(PdfRenderingGraphicsState state)
		{
            var pdfRenderingCommand = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
            pdfRenderingCommand.DisplayItem = state.RemoveTextFile;
            pdfRenderingCommand.SoftMask = state.RemoveTextFile;
            pdfRenderingCommand.CTM = new PdfMatrix(state.CTM);
            messageToken.Next = pdfRenderingCommand;
            messageToken = pdfRenderingCommand;
		}

        /// <summary>
        /// Records a BeginTransparencyGroup node holding the group, matrix and bbox, plus the
        /// alpha, blend mode and soft mask in force at that point.
        /// </summary>
        [EditorBrowsableAttribute (EditorBrowsableState.Never)]
        internal override void UncheckReference(double[] bbox, double[] matrix, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
            var pdfRenderingCommand = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
            pdfRenderingCommand.DisplayItem = new object[]{group, matrix, bbox};
            pdfRenderingCommand.CTM = new PdfMatrix(state.CTM);
            pdfRenderingCommand.Alpha = state.FillAlpha;
            pdfRenderingCommand.BlendMode = state.BlendMode;
            pdfRenderingCommand.SoftMask = state.RemoveTextFile;
            messageToken.Next = pdfRenderingCommand;
            messageToken = pdfRenderingCommand;

            // After recording, the state is reset to alpha 1, Normal blend and no soft mask, so
            // nodes recorded for the group's contents carry these defaults and the earlier values
            // exist only on the begin node.
            state.FillAlpha = 1.0;
            state.StrokeAlpha = 1.0;
            state.BlendMode = PdfBlendMode.Normal;
            state.RemoveTextFile = null;
		}

        /// <summary>
        /// EndTransparencyGroup takes alpha, blend mode and soft mask from the state as it is now,
        /// and a matrix from the parameterless PdfMatrix constructor.
        /// </summary>
        [EditorBrowsableAttribute (EditorBrowsableState.Never)]
        internal override void OpenPartition(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
            var pdfRenderingCommand = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
            pdfRenderingCommand.DisplayItem = group;
            pdfRenderingCommand.CTM = new PdfMatrix();
            pdfRenderingCommand.Alpha = state.FillAlpha;
            pdfRenderingCommand.BlendMode = state.BlendMode;
            pdfRenderingCommand.SoftMask = state.RemoveTextFile;
            messageToken.Next = pdfRenderingCommand;
            messageToken = pdfRenderingCommand;
		}

		#endregion
	}
}
