/*
 * Turns graphics-state operations into render nodes for a tile renderer. Each override stamps a
 * command on the node held in valuesToken, copies the relevant parts of the
 * PdfRenderingGraphicsState into it, and passes it with the stored settings to the renderer's
 * PrintFile. OpenPath returns that same node rather than a new one, so any field a command does
 * not write keeps the value the previous command left. The renderer therefore sees one node per
 * call, in call order. The clip methods raise state.ClipDepth, and the transparency-group start
 * resets the state's alpha, blend mode and mask after recording them.
 */
using System;
using System.Linq;
using System.ComponentModel;

namespace MivaFen.Render.Xamarin.Android
{
	internal class AssistantOptions : QueueSet
	{
		/// <summary>
		/// Renderer and settings are fixed at construction and are passed together on every
		/// PrintFile call.
		/// </summary>
		private Rendering.PdfRendererSettings settings;
		private Rendering.PdfTileRenderer renderer;

		/// <summary>
		/// Attaches a fresh StrokeContext to the inherited node, which must already exist when this
		/// runs; the stroke methods later clear and refill this context rather than replacing it.
		/// </summary>
		internal AssistantOptions(Rendering.PdfTileRenderer renderer, Rendering.PdfRendererSettings settings)
		{
			this.renderer = renderer;
			this.settings = settings;
			this.valuesToken.StrokeCtx = new Rendering.Core.StrokeContext();
		}

		internal Rendering.PdfTileRenderer SplitResource
		{
			get
			{
				return this.renderer;
			}
		} 

		/// <summary>
		/// Sets the command on the shared node and returns it, so nothing is allocated per call.
		/// Every method below assigns whatever this returns back to valuesToken, so an override
		/// that returns a different node changes which node later commands fill.
		/// </summary>
		internal virtual Rendering.Core.PdfRenderNode OpenPath(Rendering.Core.PdfRenderCommand command)
		{
			this.valuesToken.Command = command;
			return this.valuesToken;
		}

		/// <summary>
		/// Save and restore both carry the stroke colour space, colour, alpha and pattern rather
		/// than the fill ones, along with the CTM, blend mode, mask and state.DeployTemplate.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void GenerateResource(Rendering.PdfRenderingGraphicsState state)
		{
			this.valuesToken = this.OpenPath(Rendering.Core.PdfRenderCommand.SaveGraphicsState);
			this.valuesToken.Flags = 0;
			this.valuesToken.DisplayItem = state.DeployTemplate;

			this.valuesToken.CTM.UpdateFrom(state.CTM);
			this.valuesToken.ColorSpace = state.StrokeColorSpace;
			this.valuesToken.Color = state.StrokeColor;
			this.valuesToken.Alpha = state.StrokeAlpha;
			this.valuesToken.Pattern = state.StrokePattern;

			this.valuesToken.BlendMode = state.BlendMode;

			this.valuesToken.SoftMask = state.CopyServer;

			this.renderer.PrintFile(this.valuesToken, this.settings);
		}

		/// <summary>
		/// Mirrors the save node field for field; only the command differs.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void TogglePane(Rendering.PdfRenderingGraphicsState state)
		{
			this.valuesToken = this.OpenPath(Rendering.Core.PdfRenderCommand.RestoreGraphicsState);
			this.valuesToken.Flags = 0;
			this.valuesToken.DisplayItem = state.DeployTemplate;

			this.valuesToken.CTM.UpdateFrom(state.CTM);
			this.valuesToken.ColorSpace = state.StrokeColorSpace;
			this.valuesToken.Color = state.StrokeColor;
			this.valuesToken.Alpha = state.StrokeAlpha;
			this.valuesToken.Pattern = state.StrokePattern;

			this.valuesToken.BlendMode = state.BlendMode;

			this.valuesToken.SoftMask = state.CopyServer;

			this.renderer.PrintFile(this.valuesToken, this.settings);
		}

		/// <summary>
		/// Carries only the CTM and the new blend mode; the colour, alpha and mask fields keep
		/// whatever the previous node left.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void OpenTextFile(Rendering.PdfRenderingGraphicsState state)
		{
			this.valuesToken = this.OpenPath(Rendering.Core.PdfRenderCommand.SetBlendMode);
			this.valuesToken.Flags = 0;

			this.valuesToken.CTM.UpdateFrom(state.CTM);
			this.valuesToken.BlendMode = state.BlendMode;

			this.renderer.PrintFile(this.valuesToken, this.settings);
		}

		/// <summary>
		/// The path's bounds come back through the ref fields. They are widened by half the line
		/// width on every side, because a stroke reaches that far either side of the path, and only
		/// then mapped to device space.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void HidePackage(Rendering.Core.ExtensibleGraphicPath path, Rendering.PdfRenderingGraphicsState state, bool strokeFlag)
		{
			this.valuesToken = this.OpenPath(Rendering.Core.PdfRenderCommand.StrokePath);
			this.valuesToken.Flags = 0;

			path.TogglePane(ref this.valuesToken.LLX, ref this.valuesToken.LLY, ref this.valuesToken.URX, ref this.valuesToken.URY);
	
			double width = state.LineWidth / 2.0;

			this.valuesToken.LLX -= width;
			this.valuesToken.LLY -= width;
			this.valuesToken.URX += width;
			this.valuesToken.URY += width;

			double x1, y1, x2, y2, x3, y3, x4, y4;

			// All four corners are transformed, so the box stays a full bound when the
			// CTM rotates or skews.
			state.CTM.TransformPoint(this.valuesToken.LLX, this.valuesToken.LLY, out x1, out y1);

			state.CTM.TransformPoint(this.valuesToken.URX, this.valuesToken.URY, out x2, out y2);

			state.CTM.TransformPoint(this.valuesToken.LLX, this.valuesToken.URY, out x3, out y3);

			state.CTM.TransformPoint(this.valuesToken.URX, this.valuesToken.LLY, out x4, out y4);

			this.valuesToken.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
			this.valuesToken.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
			this.valuesToken.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
			this.valuesToken.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));

			this.valuesToken.DisplayItem = path;

			this.valuesToken.CTM.UpdateFrom(state.CTM);

			// Bit 0 of Flags records strokeFlag.
			if (strokeFlag) { this.valuesToken.Flags = 1; }
			this.valuesToken.ColorSpace = state.StrokeColorSpace;
			this.valuesToken.Color = state.StrokeColor;
			this.valuesToken.Alpha = state.StrokeAlpha;
			this.valuesToken.Pattern = state.StrokePattern;

			// Clear Stroke Context
			Array.Clear(this.valuesToken.StrokeCtx.Beg, 0, this.valuesToken.StrokeCtx.Beg.Length);
			Array.Clear(this.valuesToken.StrokeCtx.Seg, 0, this.valuesToken.StrokeCtx.Seg.Length);

			this.valuesToken.StrokeCtx.LineJoin = state.LineJoin;
			this.valuesToken.StrokeCtx.LineCap = state.LineCap;
			this.valuesToken.StrokeCtx.LineWidth = state.LineWidth;
			this.valuesToken.StrokeCtx.MiterLimit = state.MiterLimit;
			// Segment and dash progress counters are zeroed so the shared context starts each
			// stroke fresh, with only the line settings from state.
			this.valuesToken.StrokeCtx.Sn = 0;
			this.valuesToken.StrokeCtx.Bn = 0;
			this.valuesToken.StrokeCtx.IsDot = false;
			this.valuesToken.StrokeCtx.DashPattern = state.DashPattern;
			this.valuesToken.StrokeCtx.DashPhase = state.DashPhase;
			this.valuesToken.StrokeCtx.Toggle = false;
			this.valuesToken.StrokeCtx.Offset = 0;
			this.valuesToken.StrokeCtx.Phase = 0;

			this.valuesToken.BlendMode = state.BlendMode;

			this.valuesToken.SoftMask = state.CopyServer;

			this.renderer.PrintFile(this.valuesToken, this.settings);
		}

		/// <summary>
		/// Fill bounds are the path's own box mapped through the CTM, with no widening. Flags packs
		/// fillFlag as bit 0 and even-odd filling as bit 1, so both together give 3.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void DisconnectBookmark(Rendering.Core.ExtensibleGraphicPath path, Rendering.PdfRenderingGraphicsState state, Graphics.PdfFillMode fillMode, bool fillFlag)
		{
			this.valuesToken = this.OpenPath(Rendering.Core.PdfRenderCommand.FillPath);
			this.valuesToken.Flags = 0;

			path.TogglePane(ref this.valuesToken.LLX, ref this.valuesToken.LLY, ref this.valuesToken.URX, ref this.valuesToken.URY);

			double x1, y1, x2, y2, x3, y3, x4, y4;

			state.CTM.TransformPoint(this.valuesToken.LLX, this.valuesToken.LLY, out x1, out y1);

			state.CTM.TransformPoint(this.valuesToken.URX, this.valuesToken.URY, out x2, out y2);

			state.CTM.TransformPoint(this.valuesToken.LLX, this.valuesToken.URY, out x3, out y3);

			state.CTM.TransformPoint(this.valuesToken.URX, this.valuesToken.LLY, out x4, out y4);

			this.valuesToken.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
			this.valuesToken.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
			this.valuesToken.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
			this.valuesToken.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));

			this.valuesToken.DisplayItem = path;

			this.valuesToken.CTM.UpdateFrom(state.CTM);
			this.valuesToken.ColorSpace = state.FillColorSpace;
			this.valuesToken.Color = state.FillColor;
			this.valuesToken.Alpha = state.FillAlpha;
			this.valuesToken.Pattern = state.FillPattern;

			this.valuesToken.BlendMode = state.BlendMode;

			this.valuesToken.SoftMask = state.CopyServer;

			this.valuesToken.Flags = 0;

			if (fillFlag) { this.valuesToken.Flags += 1; }

			if (fillMode == Graphics.PdfFillMode.EvenOdd)
			{
				this.valuesToken.Flags += 2;
			}

			this.renderer.PrintFile(this.valuesToken, this.settings);
		}

		/// <summary>
		/// Raises state.ClipDepth before building the node and sets no bounds. Flags gets 2 for
		/// even-odd, and includeAction adds 1 plus the low byte of state.ProcessAction in bits
		/// 24..31. ProcessAction 5 with even-odd and includeAction gives 0x05000003.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void PrintFile(Rendering.Core.ExtensibleGraphicPath path, Rendering.PdfRenderingGraphicsState state, Graphics.PdfFillMode fillMode, bool includeAction)
		{
			state.ClipDepth++;
			this.valuesToken = this.OpenPath(Rendering.Core.PdfRenderCommand.ClipPath);
			this.valuesToken.Flags = 0;

			this.valuesToken.DisplayItem = path;

			this.valuesToken.CTM.UpdateFrom(state.CTM);
			this.valuesToken.ColorSpace = state.FillColorSpace;
			this.valuesToken.Color = state.FillColor;
			this.valuesToken.Alpha = state.FillAlpha;

			this.valuesToken.BlendMode = state.BlendMode;

			this.valuesToken.SoftMask = state.CopyServer;

			this.valuesToken.Flags = 0;

			if (fillMode == Graphics.PdfFillMode.EvenOdd)
			{
				this.valuesToken.Flags += 2;
			}
			if (includeAction)
			{
				this.valuesToken.Flags += 1;
				uint processAction = (uint)(state.ProcessAction & 0xFF);
				this.valuesToken.Flags += (processAction << 24);
			}

			this.renderer.PrintFile(this.valuesToken, this.settings);
		}

		/// <summary>
		/// Raises ClipDepth like the fill clip and refills the stroke context from the current line
		/// settings, but leaves Flags at 0 and sets no bounds.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void InsertDatabase(Rendering.Core.ExtensibleGraphicPath path, Rendering.PdfRenderingGraphicsState state)
		{
			state.ClipDepth++;
			this.valuesToken = this.OpenPath(Rendering.Core.PdfRenderCommand.ClipStrokePath);
			this.valuesToken.Flags = 0;

			this.valuesToken.DisplayItem = path;

			this.valuesToken.CTM.UpdateFrom(state.CTM);
			this.valuesToken.ColorSpace = state.StrokeColorSpace;
			this.valuesToken.Color = state.StrokeColor;
			this.valuesToken.Alpha = state.StrokeAlpha;

			// Clear Stroke Context
			Array.Clear(this.valuesToken.StrokeCtx.Beg, 0, this.valuesToken.StrokeCtx.Beg.Length);
			Array.Clear(this.valuesToken.StrokeCtx.Seg, 0, this.valuesToken.StrokeCtx.Seg.Length);

			this.valuesToken.StrokeCtx.LineJoin = state.LineJoin;
			this.valuesToken.StrokeCtx.LineCap = state.LineCap;
			this.valuesToken.StrokeCtx.LineWidth = state.LineWidth;
			this.valuesToken.StrokeCtx.MiterLimit = state.MiterLimit;
			this.valuesToken.StrokeCtx.Sn = 0;
			this.valuesToken.StrokeCtx.Bn = 0;
			this.valuesToken.StrokeCtx.IsDot = false;
			this.valuesToken.StrokeCtx.DashPattern = state.DashPattern;
			this.valuesToken.StrokeCtx.DashPhase = state.DashPhase;
			this.valuesToken.StrokeCtx.Toggle = false;
			this.valuesToken.StrokeCtx.Offset = 0;
			this.valuesToken.StrokeCtx.Phase = 0;

			this.valuesToken.BlendMode = state.BlendMode;

			this.valuesToken.SoftMask = state.CopyServer;

			this.renderer.PrintFile(this.valuesToken, this.settings);
		}

		/// <summary>
		/// Alpha comes from stroke or fill according to useStroke, no colour is written, and
		/// shadingFlag sets 0x04.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void EnablePackage(Rendering.Core.GraphicShading shading, Rendering.PdfRenderingGraphicsState state, bool shadingFlag, bool useStroke)
		{
			this.valuesToken = this.OpenPath(Rendering.Core.PdfRenderCommand.FillShading);
			this.valuesToken.Flags = 0;

			this.valuesToken.DisplayItem = shading;

			this.valuesToken.CTM.UpdateFrom(state.CTM);
			this.valuesToken.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;

			this.valuesToken.BlendMode = state.BlendMode;

			this.valuesToken.SoftMask = state.CopyServer;

			if (shadingFlag)
			{
				this.valuesToken.Flags += 0x04;
			}				

			this.renderer.PrintFile(this.valuesToken, this.settings);
		}

		/// <summary>
		/// Carries fill alpha only, and Flags always ends up as 0x10.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void CloneClient(Rendering.Core.GraphicImage image, Rendering.PdfRenderingGraphicsState state)
		{
			this.valuesToken = this.OpenPath(Rendering.Core.PdfRenderCommand.FillImage);
			this.valuesToken.Flags = 0;

			this.valuesToken.DisplayItem = image;

			this.valuesToken.CTM.UpdateFrom(state.CTM);
			this.valuesToken.Alpha = state.FillAlpha;

			this.valuesToken.BlendMode = state.BlendMode;

			this.valuesToken.SoftMask = state.CopyServer;

			this.valuesToken.Flags |= 0x10;

			this.renderer.PrintFile(this.valuesToken, this.settings);
		}

		/// <summary>
		/// Unlike the plain image node, this carries the fill colour space, colour and pattern, and
		/// leaves Flags at 0.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ProcessClient(Rendering.Core.GraphicImage image, Rendering.PdfRenderingGraphicsState state)
		{
			this.valuesToken = this.OpenPath(Rendering.Core.PdfRenderCommand.FillImageMask);
			this.valuesToken.Flags = 0;

			this.valuesToken.DisplayItem = image;

			this.valuesToken.CTM.UpdateFrom(state.CTM);
			this.valuesToken.ColorSpace = state.FillColorSpace;
			this.valuesToken.Color = state.FillColor;
			this.valuesToken.Alpha = state.FillAlpha;
			this.valuesToken.Pattern = state.FillPattern;

			this.valuesToken.BlendMode = state.BlendMode;

			this.valuesToken.SoftMask = state.CopyServer;

			this.renderer.PrintFile(this.valuesToken, this.settings);
		}

		/// <summary>
		/// Records the pattern and the CTM; alpha, colour and blend fields keep the previous node's
		/// values.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void GenerateOptions(Rendering.Core.GraphicPattern pattern, Rendering.PdfRenderingGraphicsState state)
		{
			this.valuesToken = this.OpenPath(Rendering.Core.PdfRenderCommand.BeginPatternTile);
			this.valuesToken.Flags = 0;

			this.valuesToken.DisplayItem = pattern;

			this.valuesToken.CTM.UpdateFrom(state.CTM);

			this.valuesToken.SoftMask = state.CopyServer;

			this.renderer.PrintFile(this.valuesToken, this.settings);
		}

		/// <summary>
		/// No state is passed here, so the CTM field is replaced by a new PdfMatrix; later
		/// UpdateFrom calls write into that new object.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ResolveDirectory(Rendering.Core.GraphicPattern pattern)
		{
			this.valuesToken = this.OpenPath(Rendering.Core.PdfRenderCommand.EndPatternTile);
			this.valuesToken.Flags = 0;

			this.valuesToken.DisplayItem = pattern;

			this.valuesToken.CTM = new Graphics.PdfMatrix();

			this.renderer.PrintFile(this.valuesToken, this.settings);
		}

		/// <summary>
		/// DisplayItem is a two-element array of the path and either the stroke or the fill
		/// pattern. useStroke also picks the alpha and sets Flags to 0x08, or to 0 for fill. The
		/// blend mode is not written.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void DisconnectNode(Rendering.Core.ExtensibleGraphicPath path, Rendering.PdfRenderingGraphicsState state, Graphics.PdfMatrix matrix, bool useStroke)
		{
			this.valuesToken = this.OpenPath(Rendering.Core.PdfRenderCommand.RenderPattern);

			this.valuesToken.DisplayItem = new object[] { path, useStroke ? state.StrokePattern : state.FillPattern };

			this.valuesToken.CTM.UpdateFrom(state.CTM);

			this.valuesToken.Flags = useStroke ? (uint)0x08 : (uint)0x00;

			this.valuesToken.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;

			this.valuesToken.SoftMask = state.CopyServer;

			this.renderer.PrintFile(this.valuesToken, this.settings);
		}

		/// <summary>
		/// Sends a soft-mask start only when state.CopyServer is set; otherwise nothing reaches the
		/// renderer. DisplayItem pairs the mask with values.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ExtractBuilder(double[] values, Rendering.PdfRenderingGraphicsState state)
		{
			if (state.CopyServer != null)
			{
				this.valuesToken = this.OpenPath(Rendering.Core.PdfRenderCommand.BeginSoftMask);
				this.valuesToken.Flags = 0;

				this.valuesToken.DisplayItem = new object[] { state.CopyServer, values };

				this.valuesToken.SoftMask = state.CopyServer;

				this.valuesToken.CTM.UpdateFrom(state.CTM);

				this.renderer.PrintFile(this.valuesToken, this.settings);
			}
		}

		/// <summary>
		/// Sends no end node without a mask, so starts and ends stay paired as long as CopyServer
		/// does not change between them.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ResolveTreeNode(Rendering.PdfRenderingGraphicsState state)
		{
			if (state.CopyServer != null)
			{
				this.valuesToken = this.OpenPath(Rendering.Core.PdfRenderCommand.EndSoftMask);
				this.valuesToken.Flags = 0;

				this.valuesToken.DisplayItem = state.CopyServer;

				this.valuesToken.SoftMask = state.CopyServer;

				this.valuesToken.CTM.UpdateFrom(state.CTM);

				this.renderer.PrintFile(this.valuesToken, this.settings);
			}
		}

		/// <summary>
		/// Unlike the start/end pair, this sends its node even when CopyServer is null.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void BatchBuildTemplate(Rendering.PdfRenderingGraphicsState state)
		{
			this.valuesToken = this.OpenPath(Rendering.Core.PdfRenderCommand.SetSoftMask);
			this.valuesToken.Flags = 0;

			this.valuesToken.DisplayItem = state.CopyServer;

			this.valuesToken.SoftMask = state.CopyServer;

			this.valuesToken.CTM.UpdateFrom(state.CTM);

			this.renderer.PrintFile(this.valuesToken, this.settings);
		}

		/// <summary>
		/// DisplayItem holds the group, then secondValues, then firstValues. The node records
		/// alpha, blend mode and mask before the state is reset, so the group is composited with
		/// the outer settings while drawing inside it starts at alpha 1, Normal and no mask.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void OrderEditor(double[] firstValues, double[] secondValues, Rendering.PdfRenderingGraphicsState state, Graphics.PdfTransparencyGroup group)
		{
			this.valuesToken = this.OpenPath(Rendering.Core.PdfRenderCommand.BeginTransparencyGroup);
			this.valuesToken.Flags = 0;

			this.valuesToken.DisplayItem = new object[] { group, secondValues, firstValues };

			this.valuesToken.CTM.UpdateFrom(state.CTM);

			this.valuesToken.Alpha = state.FillAlpha;

			this.valuesToken.BlendMode = state.BlendMode;

			this.valuesToken.SoftMask = state.CopyServer;

			// Reset blending state
			state.FillAlpha = 1.0;
			state.StrokeAlpha = 1.0;

			state.BlendMode = Graphics.PdfBlendMode.Normal;
			state.CopyServer = null;

			this.renderer.PrintFile(this.valuesToken, this.settings);
		}

		/// <summary>
		/// Closes the group with a new matrix and the state's current alpha, blend mode and mask;
		/// it does not restore the values OrderEditor cleared.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void InsertClient(Rendering.PdfRenderingGraphicsState state, Graphics.PdfTransparencyGroup group)
		{
			this.valuesToken = this.OpenPath(Rendering.Core.PdfRenderCommand.EndTransparencyGroup);
			this.valuesToken.Flags = 0;

			this.valuesToken.DisplayItem = group;

			this.valuesToken.CTM = new Graphics.PdfMatrix();

			this.valuesToken.Alpha = state.FillAlpha;

			this.valuesToken.BlendMode = state.BlendMode;

			this.valuesToken.SoftMask = state.CopyServer;

			this.renderer.PrintFile(this.valuesToken, this.settings);
		}

		/// <summary>
		/// Replaces the shared node with a new one. Later OpenPath calls reuse this node, whose
		/// StrokeCtx is whatever the PdfRenderNode constructor provides, not the one attached in
		/// this class's constructor.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void QuoteStore()
		{
			this.valuesToken = new Rendering.Core.PdfRenderNode(Rendering.Core.PdfRenderCommand.ParseComplete);
			this.renderer.PrintFile(this.valuesToken, this.settings);
		}
	}
}
