/*
 * Turns graphics-state changes and painting operations into PdfRenderNode commands for a
 * PdfTileRenderer. Each emitting call takes the single shared node from DeployAssistant, sets its
 * command, resets Flags, copies what that command needs from the PdfRenderingGraphicsState (CTM,
 * colors, alpha, blend mode, soft mask, a display item) and passes node and settings to
 * handler.SaveTeltanex. Fields a command does not set keep whatever the previous command left in
 * the node. Flags packs bits: 1 for text or a stroke used as clip, 2 for even-odd, 4 for clipped
 * shading, 8 for a stroked pattern, 16 on FillImage, and text rendering mode in the top byte of
 * clip paths.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Helper class, for formatting and forwarding rendering commands to PdfTileRenderer
	/// </summary>
	internal class OptionsResolver : FunctionStack
	{
		/// <summary>
		/// Passed unchanged to every SaveTeltanex call.
		/// </summary>
		private PdfRendererSettings settings;
		private PdfTileRenderer handler;

		internal OptionsResolver(PdfTileRenderer handler, PdfRendererSettings settings)
		{
			this.handler = handler;
			this.settings = settings;

			// StrokeCtx is allocated once here; stroke and stroke-clip commands clear and refill
			// this same object instead of creating a new one.
			this.variableCollection.StrokeCtx = new StrokeContext();

		}

        /// <summary>
        /// Returns the PdfTileRenderer
        /// </summary>
        internal PdfTileRenderer TileRenderer { get { return handler; } }

        /// <summary>
        /// Reuses the one node held in variableCollection and only changes its command, so every
        /// call overwrites the fields of the previous command and the handler must consume the node
        /// during SaveTeltanex.
        /// </summary>
        internal virtual PdfRenderNode DeployAssistant(PdfRenderCommand renderCommand)
		{
			this.variableCollection.Command = renderCommand;
			// Callers assign the return value back to variableCollection, so an override returning
			// a different node replaces the shared node for all later commands.
			return this.variableCollection;
		}

        /// <summary>
        /// Emits SaveGraphicsState carrying the stroke color space, color, alpha and pattern from
        /// oldState together with its CTM, blend mode, soft mask and BatchBuildForm as the display
        /// item.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeployRegistry(PdfRenderingGraphicsState oldState)
		{
			this.variableCollection = DeployAssistant(PdfRenderCommand.SaveGraphicsState);
			this.variableCollection.Flags = 0;
			this.variableCollection.DisplayItem = oldState.BatchBuildForm;
			// UpdateFrom writes into the node's current matrix object; NavigateReference and
			// BuildActivator instead assign a new PdfMatrix, after which that new object is the
			// one updated here.
			this.variableCollection.CTM.UpdateFrom(oldState.CTM);
			this.variableCollection.ColorSpace = oldState.StrokeColorSpace;
			this.variableCollection.Color = oldState.StrokeColor;
			this.variableCollection.Alpha = oldState.StrokeAlpha;
			this.variableCollection.Pattern = oldState.StrokePattern;
			this.variableCollection.BlendMode = oldState.BlendMode;
			this.variableCollection.SoftMask = oldState.DeployFile;

			handler.SaveTeltanex(this.variableCollection, settings);
		}





        /// <summary>
        /// Emits RestoreGraphicsState with exactly the same field set as DeployRegistry, so the
        /// handler sees the same stroke-side values for save and restore.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ToggleDomain(PdfRenderingGraphicsState oldState)
		{
			this.variableCollection = DeployAssistant(PdfRenderCommand.RestoreGraphicsState);
			this.variableCollection.Flags = 0;
			this.variableCollection.DisplayItem = oldState.BatchBuildForm;
			this.variableCollection.CTM.UpdateFrom(oldState.CTM);
			this.variableCollection.ColorSpace = oldState.StrokeColorSpace;
			this.variableCollection.Color = oldState.StrokeColor;
			this.variableCollection.Alpha = oldState.StrokeAlpha;
			this.variableCollection.Pattern = oldState.StrokePattern;
			this.variableCollection.BlendMode = oldState.BlendMode;
			this.variableCollection.SoftMask = oldState.DeployFile;

			handler.SaveTeltanex(this.variableCollection, settings);
		}

        /// <summary>
        /// Emits SetBlendMode with only the CTM and blend mode refreshed; colors, alpha, soft mask
        /// and display item remain from the previous command.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SaveRegistry(PdfRenderingGraphicsState state)
		{
			this.variableCollection = DeployAssistant(PdfRenderCommand.SetBlendMode);
			this.variableCollection.Flags = 0;
			this.variableCollection.CTM.UpdateFrom(state.CTM);
			this.variableCollection.BlendMode = state.BlendMode;

			handler.SaveTeltanex(this.variableCollection, settings);
		}

        /// <summary>
        /// Emits StrokePath with a device-space bounding box, the stroke colors and a freshly reset
        /// stroke context; Flags bit 1 marks a stroke used for clipping.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void LoadSymbol(GraphicPath path, PdfRenderingGraphicsState state, bool forClip)
		{
			this.variableCollection = DeployAssistant(PdfRenderCommand.StrokePath);
			this.variableCollection.Flags = 0;
			path.CopyAddin(ref this.variableCollection.LLX, ref this.variableCollection.LLY, ref this.variableCollection.URX, ref this.variableCollection.URY);
			// Half the line width is added on each side so the box covers the stroke: bounds
			// (10,10)-(20,30) with LineWidth 4 become (8,8)-(22,32).
			double add = state.LineWidth / 2;
			this.variableCollection.LLX -= add;
			this.variableCollection.LLY -= add;
			this.variableCollection.URX += add;
			this.variableCollection.URY += add;

			double x1, y1;
			// Both corners go through the CTM and min/max reorders them, since a flip can swap
			// ends: a CTM mapping y to -y turns LLY 8 and URY 32 into -8 and -32, so LLY becomes
			// -32 and URY -8.
			state.CTM.TransformPoint(this.variableCollection.LLX, this.variableCollection.LLY, out x1, out y1);
			double x2, y2;
			state.CTM.TransformPoint(this.variableCollection.URX, this.variableCollection.URY, out x2, out y2);
			this.variableCollection.LLX = Math.Min(x1, x2);
			this.variableCollection.LLY = Math.Min(y1, y2);
			this.variableCollection.URX = Math.Max(x1, x2);
			this.variableCollection.URY = Math.Max(y1, y2);

			this.variableCollection.DisplayItem = path;
			this.variableCollection.CTM.UpdateFrom(state.CTM);

            if (forClip)
				this.variableCollection.Flags |= 1;

            this.variableCollection.ColorSpace = state.StrokeColorSpace;
			this.variableCollection.Color = state.StrokeColor;
			this.variableCollection.Alpha = state.StrokeAlpha;
			this.variableCollection.Pattern = state.StrokePattern;

			// The shared StrokeCtx still holds the previous stroke's Beg and Seg contents and
			// counters, so they are cleared and Sn, Bn, Offset, Phase, Toggle and IsDot reset
			// before the new line style is copied in.
			Array.Clear(this.variableCollection.StrokeCtx.Beg, 0, this.variableCollection.StrokeCtx.Beg.Length);
			Array.Clear(this.variableCollection.StrokeCtx.Seg, 0, this.variableCollection.StrokeCtx.Seg.Length);
			this.variableCollection.StrokeCtx.LineJoin = state.LineJoin;
			this.variableCollection.StrokeCtx.LineCap = state.LineCap;
			this.variableCollection.StrokeCtx.LineWidth = state.LineWidth;
			this.variableCollection.StrokeCtx.MiterLimit = state.MiterLimit;
			this.variableCollection.StrokeCtx.Sn = 0;
			this.variableCollection.StrokeCtx.Bn = 0;
			this.variableCollection.StrokeCtx.IsDot = false;
			this.variableCollection.StrokeCtx.DashPattern = state.DashPattern;
			this.variableCollection.StrokeCtx.DashPhase = state.DashPhase;
			this.variableCollection.StrokeCtx.Toggle = false;
			this.variableCollection.StrokeCtx.Offset = 0;
			this.variableCollection.StrokeCtx.Phase = 0;

			this.variableCollection.BlendMode = state.BlendMode;
			this.variableCollection.SoftMask = state.DeployFile;

			handler.SaveTeltanex(this.variableCollection, settings);
		}


        /// <summary>
        /// Emits FillPath with the same CTM-transformed bounding box as LoadSymbol but without
        /// line-width padding, using the fill color space, color, alpha and pattern.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FormatBuilder(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool text)
		{


			this.variableCollection = DeployAssistant(PdfRenderCommand.FillPath);
			this.variableCollection.Flags = 0;
			path.CopyAddin(ref this.variableCollection.LLX, ref this.variableCollection.LLY, ref this.variableCollection.URX, ref this.variableCollection.URY);


			
			double x1, y1;
			state.CTM.TransformPoint(this.variableCollection.LLX, this.variableCollection.LLY, out x1, out y1);
			double x2, y2;
			state.CTM.TransformPoint(this.variableCollection.URX, this.variableCollection.URY, out x2, out y2);
			this.variableCollection.LLX = Math.Min(x1, x2);
			this.variableCollection.LLY = Math.Min(y1, y2);
			this.variableCollection.URX = Math.Max(x1, x2);
			this.variableCollection.URY = Math.Max(y1, y2);

			this.variableCollection.DisplayItem = path;
			this.variableCollection.CTM.UpdateFrom(state.CTM);
			this.variableCollection.ColorSpace = state.FillColorSpace;
			this.variableCollection.Color = state.FillColor;
			this.variableCollection.Alpha = state.FillAlpha; 
			this.variableCollection.Pattern = state.FillPattern;
			this.variableCollection.BlendMode = state.BlendMode;
			this.variableCollection.SoftMask = state.DeployFile;
			// Flags is zeroed again just before the bits are added, so += builds the value from
			// scratch: text with EvenOdd gives 1 + 2 = 3.
			this.variableCollection.Flags = 0;

			if (text)
				this.variableCollection.Flags += 1; //Is text?

			if (fillMode == PdfFillMode.EvenOdd)
				this.variableCollection.Flags += 2; //Is even/odd?

			handler.SaveTeltanex(this.variableCollection, settings);




			
		}

        /// <summary>
        /// Emits ClipPath after raising state.ClipDepth; no bounding box is computed, so LLX
        /// through URY hold whatever the previous command stored.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisposeTeltanex(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool text)
		{
			state.ClipDepth++;

			this.variableCollection = DeployAssistant(PdfRenderCommand.ClipPath);
			this.variableCollection.Flags = 0;
			this.variableCollection.DisplayItem = path;
			this.variableCollection.CTM.UpdateFrom(state.CTM);
			this.variableCollection.ColorSpace = state.FillColorSpace;
			this.variableCollection.Color = state.FillColor;
			this.variableCollection.Alpha = state.FillAlpha;
			this.variableCollection.BlendMode = state.BlendMode;
			this.variableCollection.SoftMask = state.DeployFile;
			this.variableCollection.Flags = 0;

			if (fillMode == PdfFillMode.EvenOdd)
				this.variableCollection.Flags += 2; //Is even/odd?

			if (text)
			{
				this.variableCollection.Flags += 1; //Is text?
                // The low byte of state.ChangeProject is shifted into bits 24-31: a value of 7 for
                // text with EvenOdd yields 0x07000003.
                uint text_rendering_mode = (uint)(state.ChangeProject & 255);
				this.variableCollection.Flags += text_rendering_mode << 24;
			}

			handler.SaveTeltanex(this.variableCollection, settings);


		}


        /// <summary>
        /// Emits ClipStrokePath after raising state.ClipDepth, with stroke color space, color and
        /// alpha but no pattern, and the stroke context reset as in LoadSymbol.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EnablePartition(GraphicPath path, PdfRenderingGraphicsState state)
		{
			state.ClipDepth++;
			this.variableCollection = DeployAssistant(PdfRenderCommand.ClipStrokePath);
			this.variableCollection.Flags = 0;
			this.variableCollection.DisplayItem = path;
			this.variableCollection.CTM.UpdateFrom(state.CTM);
			this.variableCollection.ColorSpace = state.StrokeColorSpace;
			this.variableCollection.Color = state.StrokeColor;
			this.variableCollection.Alpha = state.StrokeAlpha;


			Array.Clear(this.variableCollection.StrokeCtx.Beg, 0, this.variableCollection.StrokeCtx.Beg.Length);
			Array.Clear(this.variableCollection.StrokeCtx.Seg, 0, this.variableCollection.StrokeCtx.Seg.Length);
			this.variableCollection.StrokeCtx.LineJoin = state.LineJoin;
			this.variableCollection.StrokeCtx.LineCap = state.LineCap;
			this.variableCollection.StrokeCtx.LineWidth = state.LineWidth;
			this.variableCollection.StrokeCtx.MiterLimit = state.MiterLimit;
			this.variableCollection.StrokeCtx.Sn = 0;
			this.variableCollection.StrokeCtx.Bn = 0;
			this.variableCollection.StrokeCtx.IsDot = false;
			this.variableCollection.StrokeCtx.DashPattern = state.DashPattern;
			this.variableCollection.StrokeCtx.DashPhase = state.DashPhase;
			this.variableCollection.StrokeCtx.Toggle = false;
			this.variableCollection.StrokeCtx.Offset = 0;
			this.variableCollection.StrokeCtx.Phase = 0;

			this.variableCollection.BlendMode = state.BlendMode;
			this.variableCollection.SoftMask = state.DeployFile;


			handler.SaveTeltanex(this.variableCollection, settings);
		}


        /// <summary>
        /// Emits FillShading; forStroke chooses stroke or fill alpha, and Flags bit 4 is set when
        /// clip is true. Color space and color are not set, so they stay from earlier commands.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ListActivity(GraphicShading shading, PdfRenderingGraphicsState state, bool clip, bool forStroke)
		{
			this.variableCollection = DeployAssistant(PdfRenderCommand.FillShading);
			this.variableCollection.Flags = 0;
			this.variableCollection.DisplayItem = shading;
			this.variableCollection.CTM.UpdateFrom(state.CTM);
			this.variableCollection.Alpha = forStroke == false ? state.FillAlpha : state.StrokeAlpha;
			this.variableCollection.BlendMode = state.BlendMode;
			this.variableCollection.SoftMask = state.DeployFile;;

			if (clip)
				this.variableCollection.Flags += 4;

			handler.SaveTeltanex(this.variableCollection, settings);
		}

        /// <summary>
        /// Emits FillImage with CTM, fill alpha, blend mode and soft mask; bit 16 is set for every
        /// image regardless of state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UncheckTreeNode(GraphicImage image, PdfRenderingGraphicsState state)
		{
			this.variableCollection = DeployAssistant(PdfRenderCommand.FillImage);
			this.variableCollection.Flags = 0;
			this.variableCollection.DisplayItem = image;
			this.variableCollection.CTM.UpdateFrom(state.CTM);
			this.variableCollection.Alpha = state.FillAlpha; 
			this.variableCollection.BlendMode = state.BlendMode;
			this.variableCollection.SoftMask = state.DeployFile;

			this.variableCollection.Flags |= 16; //Is SMask

			handler.SaveTeltanex(this.variableCollection, settings);
		}

        /// <summary>
        /// Emits FillImageMask, carrying the fill color space, color, alpha and pattern along with
        /// the image.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeployNetwork(GraphicImage image, PdfRenderingGraphicsState state)
		{
			this.variableCollection = DeployAssistant(PdfRenderCommand.FillImageMask);
			this.variableCollection.Flags = 0;
			this.variableCollection.DisplayItem = image;
			this.variableCollection.CTM.UpdateFrom(state.CTM);
			this.variableCollection.ColorSpace = state.FillColorSpace;
			this.variableCollection.Color = state.FillColor;
			this.variableCollection.Alpha = state.FillAlpha;
			this.variableCollection.Pattern = state.FillPattern;
			this.variableCollection.BlendMode = state.BlendMode;
			this.variableCollection.SoftMask = state.DeployFile;;


			handler.SaveTeltanex(this.variableCollection, settings);
		}

        /// <summary>
        /// Emits BeginPatternTile with the pattern, CTM and soft mask; alpha, colors and blend mode
        /// stay from earlier commands.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SearchSymbol(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			this.variableCollection = DeployAssistant(PdfRenderCommand.BeginPatternTile);
			this.variableCollection.Flags = 0;
			this.variableCollection.DisplayItem = pattern;
			this.variableCollection.CTM.UpdateFrom(state.CTM);
			this.variableCollection.SoftMask = state.DeployFile;

			handler.SaveTeltanex(this.variableCollection, settings);
		}


        /// <summary>
        /// Emits EndPatternTile; the node gets a fresh PdfMatrix rather than the current CTM, and
        /// later commands update that new object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void NavigateReference(GraphicPattern pattern)
		{
			this.variableCollection = DeployAssistant(PdfRenderCommand.EndPatternTile);
			this.variableCollection.Flags = 0;
			this.variableCollection.DisplayItem = pattern;
			this.variableCollection.CTM = new PdfMatrix();

			handler.SaveTeltanex(this.variableCollection, settings);
		}


        /// <summary>
        /// Emits RenderPattern with display item {path, stroke or fill pattern}; bit 8 marks the
        /// stroke case and the matching alpha is chosen. Flags is assigned directly here, so no
        /// earlier bits survive.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void QuoteOutline(GraphicPath path, PdfRenderingGraphicsState state, PdfMatrix patternMatrix, bool forStroke)
		{
			this.variableCollection = DeployAssistant(PdfRenderCommand.RenderPattern);
			this.variableCollection.DisplayItem = new object[] { path, forStroke ? state.StrokePattern : state.FillPattern };
			this.variableCollection.CTM.UpdateFrom(state.CTM);
			this.variableCollection.Flags = forStroke ? (uint)8 : 0;
			this.variableCollection.Alpha = forStroke == true ? state.StrokeAlpha : state.FillAlpha;
			this.variableCollection.SoftMask = state.DeployFile;
			handler.SaveTeltanex(this.variableCollection, settings);
		}


        /// <summary>
        /// Emits BeginSoftMask only when a soft mask is active; the display item is {soft mask,
        /// background}. With no soft mask nothing is sent.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void LoadCondition(double[] background, PdfRenderingGraphicsState state)
		{
			if (state.DeployFile != null)
			{
				this.variableCollection = DeployAssistant(PdfRenderCommand.BeginSoftMask);
				this.variableCollection.Flags = 0;
				this.variableCollection.DisplayItem = new object[] { state.DeployFile, background };
				this.variableCollection.SoftMask = state.DeployFile;

				this.variableCollection.CTM.UpdateFrom(state.CTM);
				handler.SaveTeltanex(this.variableCollection, settings);
			}
		}


        /// <summary>
        /// Emits EndSoftMask under the same non-null check as LoadCondition, with the soft mask as
        /// display item.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ClearQueue(PdfRenderingGraphicsState state)
		{
			if (state.DeployFile != null)
			{
				this.variableCollection = DeployAssistant(PdfRenderCommand.EndSoftMask);
				this.variableCollection.Flags = 0;
				this.variableCollection.DisplayItem = state.DeployFile;
				this.variableCollection.SoftMask = state.DeployFile;
				this.variableCollection.CTM.UpdateFrom(state.CTM);
				handler.SaveTeltanex(this.variableCollection, settings);
			}
		}


        /// <summary>
        /// Emits SetSoftMask unconditionally, so a null DeployFile is forwarded too.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SelectDeployment(PdfRenderingGraphicsState state)
		{
			this.variableCollection = DeployAssistant(PdfRenderCommand.SetSoftMask);
			this.variableCollection.Flags = 0;
			this.variableCollection.DisplayItem = state.DeployFile;
			this.variableCollection.SoftMask = state.DeployFile;
			this.variableCollection.CTM.UpdateFrom(state.CTM);

			handler.SaveTeltanex(this.variableCollection, settings);
		}

        /// <summary>
        /// Emits BeginTransparencyGroup with display item {group, bbox, color}, in that order
        /// rather than parameter order.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DetachPlugin(double[] backgroundColor, double[] backgroundBBox, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			this.variableCollection = DeployAssistant(PdfRenderCommand.BeginTransparencyGroup);
			this.variableCollection.Flags = 0;
			this.variableCollection.DisplayItem = new object[] { group, backgroundBBox, backgroundColor };
			this.variableCollection.CTM.UpdateFrom(state.CTM);
			// Alpha, blend mode and soft mask are copied into the node before the state is reset
			// below; reversing the order would send 1, Normal and null instead.
			this.variableCollection.Alpha = state.FillAlpha;
			this.variableCollection.BlendMode = state.BlendMode;
			this.variableCollection.SoftMask = state.DeployFile;

			// Content inside the group is drawn from a state with full alpha, Normal blending and
			// no soft mask; the group's own values travel in the node.
			state.FillAlpha = 1;
			state.StrokeAlpha = 1;
			state.BlendMode = PdfBlendMode.Normal;
			state.DeployFile = null;

			handler.SaveTeltanex(this.variableCollection, settings);
		}


        /// <summary>
        /// Emits EndTransparencyGroup taking fill alpha, blend mode and soft mask from oldState
        /// rather than the current state, and sets a fresh PdfMatrix as CTM.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BuildActivator(PdfRenderingGraphicsState oldState, PdfTransparencyGroup group)
		{
			this.variableCollection = DeployAssistant(PdfRenderCommand.EndTransparencyGroup);
			this.variableCollection.Flags = 0;
			this.variableCollection.DisplayItem = group;
			this.variableCollection.CTM = new PdfMatrix();
			this.variableCollection.Alpha = oldState.FillAlpha;
			this.variableCollection.BlendMode = oldState.BlendMode;
			this.variableCollection.SoftMask = oldState.DeployFile;

			handler.SaveTeltanex(this.variableCollection, settings);
		}
	}
}
