/*
 * Turns each drawing call from the page parser into one render command and passes it at once to
 * the tile renderer, together with the settings given at construction. Each command is written
 * onto the inherited firstNode. CreateNode returns that same object, so one node instance is
 * reused for every call. Fields that a method does not assign keep whatever the previous command
 * left on that node. Several methods also change the caller's graphics state, so call order
 * matters to the state the next call sees.
 */
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Fills in the inherited firstNode field and forwards it. Two callers building nodes at the
	/// same time would overwrite each other's fields.
	/// </summary>
	internal class PdfRenderingSurfaceContentHandler : RenderDevice
	{
		/// <summary>
		/// Passed unchanged to every RenderNodes call.
		/// </summary>
		private PdfRendererSettings settings;
    
    	private PdfTileRenderer tileRenderer;
    
    	internal PdfRenderingSurfaceContentHandler(PdfTileRenderer renderer, PdfRendererSettings settings)
		{
			tileRenderer = renderer;
			this.settings = settings;
			// The stroke context is attached once and then shared by every stroke command.
			// StrokePath and ClipStrokePath therefore clear and re-set all of its fields on each
			// call.
			firstNode.StrokeCtx = new StrokeContext();
		}

		internal PdfTileRenderer TileRenderer
		{
			get
			{
				return tileRenderer;
			}
		}

		/// <summary>
		/// Sets only Command and returns the shared node, leaving every other field as the last
		/// command set it. Each caller starts by resetting Flags for that reason.
		/// </summary>
		internal virtual PdfRenderNode CreateNode(PdfRenderCommand command)
		{
			firstNode.Command = command;
			return firstNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SaveGraphicsState(PdfRenderingGraphicsState state)
		{
			firstNode = CreateNode(PdfRenderCommand.SaveGraphicsState);
			firstNode.Flags = 0u;
			firstNode.DisplayItem = state.FontFilePath;
			// UpdateFrom writes into the node's existing matrix object rather than storing the
			// state's matrix.
			firstNode.CTM.UpdateFrom(state.CTM);
			firstNode.ColorSpace = state.StrokeColorSpace;
			firstNode.Color = state.StrokeColor;
			firstNode.Alpha = state.StrokeAlpha;
			firstNode.Pattern = state.StrokePattern;
			firstNode.BlendMode = state.BlendMode;
			firstNode.SoftMask = state.SoftMask;
			tileRenderer.RenderNodes(firstNode, settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void RestoreGraphicsState(PdfRenderingGraphicsState state)
		{
			firstNode = CreateNode(PdfRenderCommand.RestoreGraphicsState);
			firstNode.Flags = 0u;
			firstNode.DisplayItem = state.FontFilePath;
			firstNode.CTM.UpdateFrom(state.CTM);
			firstNode.ColorSpace = state.StrokeColorSpace;
			firstNode.Color = state.StrokeColor;
			firstNode.Alpha = state.StrokeAlpha;
			firstNode.Pattern = state.StrokePattern;
			firstNode.BlendMode = state.BlendMode;
			firstNode.SoftMask = state.SoftMask;
			tileRenderer.RenderNodes(firstNode, settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void SetBlendMode(PdfRenderingGraphicsState state)
		{
			firstNode = CreateNode(PdfRenderCommand.SetBlendMode);
			firstNode.Flags = 0u;
			firstNode.CTM.UpdateFrom(state.CTM);
			firstNode.BlendMode = state.BlendMode;
			tileRenderer.RenderNodes(firstNode, settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool closePath)
		{
			firstNode = CreateNode(PdfRenderCommand.StrokePath);
			firstNode.Flags = 0u;
			// Bounds come from the path in user space and are widened by half the line width
			// before transforming. For example, bounds (10,10)-(20,20) with line width 4 become
			// (8,8)-(22,22).
			path.GetBounds(ref firstNode.LLX, ref firstNode.LLY, ref firstNode.URX, ref firstNode.URY);
			double halfWidth = state.LineWidth / 2.0;
			firstNode.LLX -= halfWidth;
			firstNode.LLY -= halfWidth;
			firstNode.URX += halfWidth;
			firstNode.URY += halfWidth;
			// All four corners are mapped, so under rotation or skew the box still covers the
			// whole rectangle.
			double[] bounds = { firstNode.LLX, firstNode.LLY, firstNode.URX, firstNode.URY };
			MatrixHelper.TransformBounds(state.CTM, bounds);
			firstNode.LLX = bounds[0];
			firstNode.LLY = bounds[1];
			firstNode.URX = bounds[2];
			firstNode.URY = bounds[3];
			firstNode.DisplayItem = path.ToGraphicPath();
			firstNode.CTM.UpdateFrom(state.CTM);
			if (closePath)
			{
				// Value 1 marks a closed stroke; no other bit is set for strokes.
				firstNode.Flags = 1u;
			}
			firstNode.ColorSpace = state.StrokeColorSpace;
			firstNode.Color = state.StrokeColor;
			firstNode.Alpha = state.StrokeAlpha;
			firstNode.Pattern = state.StrokePattern;
			// The segment buffers keep data from the previous stroke, so they are zeroed before
			// reuse. The counters Sn and Bn and the dash state are reset below for the same
			// reason.
			System.Array.Clear(firstNode.StrokeCtx.Beg, 0, firstNode.StrokeCtx.Beg.Length);
			System.Array.Clear(firstNode.StrokeCtx.Seg, 0, firstNode.StrokeCtx.Seg.Length);
			firstNode.StrokeCtx.LineJoin = state.LineJoin;
			firstNode.StrokeCtx.LineCap = state.LineCap;
			firstNode.StrokeCtx.LineWidth = state.LineWidth;
			firstNode.StrokeCtx.MiterLimit = state.MiterLimit;
			firstNode.StrokeCtx.Sn = 0;
			firstNode.StrokeCtx.Bn = 0;
			firstNode.StrokeCtx.IsDot = false;
			firstNode.StrokeCtx.DashPattern = state.DashPattern;
			firstNode.StrokeCtx.DashPhase = state.DashPhase;
			firstNode.StrokeCtx.Toggle = false;
			firstNode.StrokeCtx.Offset = 0;
			firstNode.StrokeCtx.Phase = 0.0;
			firstNode.BlendMode = state.BlendMode;
			firstNode.SoftMask = state.SoftMask;
			this.tileRenderer.RenderNodes(firstNode, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool closePath)
		{
			this.firstNode = CreateNode(PdfRenderCommand.FillPath);
			this.firstNode.Flags = 0u;
			// Unlike StrokePath, no widening by line width is applied, since a fill covers only
			// the path's own area.
			path.GetBounds(ref this.firstNode.LLX, ref this.firstNode.LLY, ref this.firstNode.URX, ref this.firstNode.URY);
			double[] bounds = { this.firstNode.LLX, this.firstNode.LLY, this.firstNode.URX, this.firstNode.URY };
			MatrixHelper.TransformBounds(state.CTM, bounds);
			this.firstNode.LLX = bounds[0];
			this.firstNode.LLY = bounds[1];
			this.firstNode.URX = bounds[2];
			this.firstNode.URY = bounds[3];
			this.firstNode.DisplayItem = path.ToGraphicPath();
			this.firstNode.CTM.UpdateFrom(state.CTM);
			this.firstNode.ColorSpace = state.FillColorSpace;
			this.firstNode.Color = state.FillColor;
			this.firstNode.Alpha = state.FillAlpha;
			this.firstNode.Pattern = state.FillPattern;
			this.firstNode.BlendMode = state.BlendMode;
			this.firstNode.SoftMask = state.SoftMask;
			// Flags is rebuilt from zero here because the bounds work above may share the node;
			// bit 1 means closePath and bit 2 means nonzero, so a nonzero closed fill gives 3.
			this.firstNode.Flags = 0u;
			if (closePath)
			{
				this.firstNode.Flags++;
			}
			if (fillMode == PdfFillMode.NonZeroWinding)
			{
				this.firstNode.Flags += 2u;
			}
			this.tileRenderer.RenderNodes(this.firstNode, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool textClip)
		{
			// The caller's ClipDepth is raised before the node is sent, so the state already
			// reflects the new clip when the renderer runs. Nothing in this class lowers it again.
			state.ClipDepth++;
			this.firstNode = CreateNode(PdfRenderCommand.ClipPath);
			// Bounds fields are not set here and keep the values from the last command that wrote
			// them.
			this.firstNode.Flags = 0u;
			this.firstNode.DisplayItem = path.ToGraphicPath();
			this.firstNode.CTM.UpdateFrom(state.CTM);
			this.firstNode.ColorSpace = state.FillColorSpace;
			this.firstNode.Color = state.FillColor;
			this.firstNode.Alpha = state.FillAlpha;
			this.firstNode.BlendMode = state.BlendMode;
			this.firstNode.SoftMask = state.SoftMask;
			this.firstNode.Flags = 0u;
			if (fillMode == PdfFillMode.NonZeroWinding)
			{
				this.firstNode.Flags += 2u;
			}
			if (textClip)
			{
				// For clip nodes, value 1 means a text clip rather than a closed path as in
				// FillPath. With even-odd fill and no text clip, Flags stays 0.
				this.firstNode.Flags++;
				// Bits 24 to 31 of Flags carry the low byte of TextObjectNumber, so only values 0
				// to 255 survive; higher bits are masked off. With textClip set and TextObjectNumber
				// 0x1234, Flags gains 1 plus 0x34 << 24.
				this.firstNode.Flags += (uint)(state.TextObjectNumber & 0xFF) << 24;
			}
			this.tileRenderer.RenderNodes(this.firstNode, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ClipStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			// Same depth bookkeeping as ClipPath. This clip is built from the stroked outline, so
			// the stroke context is reset and filled below.
			state.ClipDepth++;
			firstNode = CreateNode(PdfRenderCommand.ClipStrokePath);
			firstNode.Flags = 0u;
			firstNode.DisplayItem = path.ToGraphicPath();
			firstNode.CTM.UpdateFrom(state.CTM);
			firstNode.ColorSpace = state.StrokeColorSpace;
			firstNode.Color = state.StrokeColor;
			firstNode.Alpha = state.StrokeAlpha;
			System.Array.Clear(firstNode.StrokeCtx.Beg, 0, firstNode.StrokeCtx.Beg.Length);
			System.Array.Clear(firstNode.StrokeCtx.Seg, 0, firstNode.StrokeCtx.Seg.Length);
			firstNode.StrokeCtx.LineJoin = state.LineJoin;
			firstNode.StrokeCtx.LineCap = state.LineCap;
			firstNode.StrokeCtx.LineWidth = state.LineWidth;
			firstNode.StrokeCtx.MiterLimit = state.MiterLimit;
			firstNode.StrokeCtx.Sn = 0;
			firstNode.StrokeCtx.Bn = 0;
			firstNode.StrokeCtx.IsDot = false;
			firstNode.StrokeCtx.DashPattern = state.DashPattern;
			firstNode.StrokeCtx.DashPhase = state.DashPhase;
			firstNode.StrokeCtx.Toggle = false;
			firstNode.StrokeCtx.Offset = 0;
			firstNode.StrokeCtx.Phase = 0.0;
			firstNode.BlendMode = state.BlendMode;
			firstNode.SoftMask = state.SoftMask;
			tileRenderer.RenderNodes(firstNode, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void FillShading(GraphicShading shading, PdfRenderingGraphicsState state, bool clipToBounds, bool useStrokeAlpha)
		{
			this.firstNode = CreateNode(PdfRenderCommand.FillShading);
			// Colour space, colour and pattern are not assigned for shadings and retain stale
			// values on the shared node.
			this.firstNode.Flags = 0u;
			this.firstNode.DisplayItem = shading;
			this.firstNode.CTM.UpdateFrom(state.CTM);
			PdfRenderNode node = this.firstNode;
			double alpha;
			if (useStrokeAlpha)
			{
				alpha = state.StrokeAlpha;
			}
			else
			{
				alpha = state.FillAlpha;
			}
			node.Alpha = alpha;
			this.firstNode.BlendMode = state.BlendMode;
			this.firstNode.SoftMask = state.SoftMask;
			if (clipToBounds)
			{
				// Bit 4 marks clipToBounds; the alpha is taken from the stroke or fill side
				// according to useStrokeAlpha.
				this.firstNode.Flags += 4u;
			}
			this.tileRenderer.RenderNodes(this.firstNode, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void FillImage(GraphicImage image, PdfRenderingGraphicsState state)
		{
			firstNode = CreateNode(PdfRenderCommand.FillImage);
			firstNode.Flags = 0u;
			firstNode.DisplayItem = image;
			firstNode.CTM.UpdateFrom(state.CTM);
			firstNode.Alpha = state.FillAlpha;
			firstNode.BlendMode = state.BlendMode;
			firstNode.SoftMask = state.SoftMask;
			// Bit 16 is set on every FillImage node and never on FillImageMask nodes.
			firstNode.Flags |= 16u;
			tileRenderer.RenderNodes(firstNode, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void FillImageMask(GraphicImage image, PdfRenderingGraphicsState state)
		{
			firstNode = CreateNode(PdfRenderCommand.FillImageMask);
			firstNode.Flags = 0u;
			firstNode.DisplayItem = image;
			firstNode.CTM.UpdateFrom(state.CTM);
			// An image mask is painted in the current fill colour, colour space and pattern, so
			// these are copied here but not for FillImage.
			firstNode.ColorSpace = state.FillColorSpace;
			firstNode.Color = state.FillColor;
			firstNode.Alpha = state.FillAlpha;
			firstNode.Pattern = state.FillPattern;
			firstNode.BlendMode = state.BlendMode;
			firstNode.SoftMask = state.SoftMask;
			tileRenderer.RenderNodes(firstNode, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void BeginPatternTile(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			firstNode = CreateNode(PdfRenderCommand.BeginPatternTile);
			firstNode.Flags = 0u;
			firstNode.DisplayItem = pattern;
			firstNode.CTM.UpdateFrom(state.CTM);
			// Only the soft mask and matrix are taken from the state. Colour and alpha stay as
			// previous commands left them.
			firstNode.SoftMask = state.SoftMask;
			tileRenderer.RenderNodes(firstNode, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void EndPatternTile(GraphicPattern pattern)
		{
			firstNode = CreateNode(PdfRenderCommand.EndPatternTile);
			firstNode.Flags = 0u;
			firstNode.DisplayItem = pattern;
			// No state is passed in, so a newly constructed matrix replaces the node's matrix
			// object. Later UpdateFrom calls then write into this new instance.
			firstNode.CTM = new PdfMatrix();
			tileRenderer.RenderNodes(firstNode, settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void RenderPattern(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool isStroke)
		{
			this.firstNode = CreateNode(PdfRenderCommand.RenderPattern);
			// The path is stored as given, not converted with ToGraphicPath as the other path
			// commands do. The pattern is picked from the stroke or fill side by isStroke.
			this.firstNode.DisplayItem = new object[2]
			{
				path,
				isStroke ? state.StrokePattern : state.FillPattern
			};
			this.firstNode.CTM.UpdateFrom(state.CTM);
			PdfRenderNode node = this.firstNode;
			uint flags;
			if (isStroke)
			{
				flags = 8u;
			}
			else
			{
				flags = 0u;
			}
			// Flags is assigned outright rather than reset and added to: 8 for stroke and 0 for
			// fill.
			node.Flags = flags;
			this.firstNode.Alpha = (isStroke ? state.StrokeAlpha : state.FillAlpha);
			this.firstNode.BlendMode = state.BlendMode;
			this.firstNode.SoftMask = state.SoftMask;
			this.tileRenderer.RenderNodes(this.firstNode, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void BeginSoftMask(double[] bounds, PdfRenderingGraphicsState state)
		{
			// Without a soft mask no node is sent. EndSoftMask applies the same test, so a begin
			// and its end are both sent or both skipped, provided the mask is unchanged in
			// between.
			if (state.SoftMask != null)
			{
				firstNode = CreateNode(PdfRenderCommand.BeginSoftMask);
				firstNode.Flags = 0u;
				firstNode.DisplayItem = new object[2]
				{
					state.SoftMask,
					bounds
				};
				firstNode.SoftMask = state.SoftMask;
				firstNode.CTM.UpdateFrom(state.CTM);
				tileRenderer.RenderNodes(firstNode, this.settings);
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void EndSoftMask(PdfRenderingGraphicsState state)
		{
			if (state.SoftMask != null)
			{
				firstNode = CreateNode(PdfRenderCommand.EndSoftMask);
				firstNode.Flags = 0u;
				firstNode.DisplayItem = state.SoftMask;
				firstNode.SoftMask = state.SoftMask;
				firstNode.CTM.UpdateFrom(state.CTM);
				tileRenderer.RenderNodes(firstNode, settings);
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void SetSoftMask(PdfRenderingGraphicsState state)
		{
			// Unlike Begin and End, this sends a node even when SoftMask is null, which carries
			// the cleared mask to the renderer.
			firstNode = CreateNode(PdfRenderCommand.SetSoftMask);
			firstNode.Flags = 0u;
			firstNode.DisplayItem = state.SoftMask;
			firstNode.SoftMask = state.SoftMask;
			firstNode.CTM.UpdateFrom(state.CTM);
			tileRenderer.RenderNodes(firstNode, settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void BeginTransparencyGroup(double[] bounds, double[] deviceBounds, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			this.firstNode = CreateNode(PdfRenderCommand.BeginTransparencyGroup);
			this.firstNode.Flags = 0u;
			// The array order is group, deviceBounds, bounds, the reverse of the parameter
			// order; the consumer of the command reads it by position.
			this.firstNode.DisplayItem = new object[3]
			{
				group,
				deviceBounds,
				bounds
			};
			this.firstNode.CTM.UpdateFrom(state.CTM);
			// The group's outer alpha, blend mode and soft mask are copied onto the node before
			// the state is reset below. Reversing these steps would record only the neutral
			// values.
			this.firstNode.Alpha = state.FillAlpha;
			this.firstNode.BlendMode = state.BlendMode;
			this.firstNode.SoftMask = state.SoftMask;
			// The caller's state is left neutral, with alpha 1, Normal blend and no soft mask, for
			// the content drawn inside the group. This class does not restore the earlier values.
			state.FillAlpha = 1.0;
			state.StrokeAlpha = 1.0;
			state.BlendMode = PdfBlendMode.Normal;
			state.SoftMask = null;
			this.tileRenderer.RenderNodes(this.firstNode, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			firstNode = CreateNode(PdfRenderCommand.EndTransparencyGroup);
			firstNode.Flags = 0u;
			firstNode.DisplayItem = group;
			// Like EndPatternTile, this replaces the node's matrix with a new instance, because no
			// matrix is taken from the state.
			firstNode.CTM = new PdfMatrix();
			// Alpha, blend mode and soft mask are read from the state as it stands at the end.
			// They match the group's outer values only if the caller restored them.
			firstNode.Alpha = state.FillAlpha;
			firstNode.BlendMode = state.BlendMode;
			firstNode.SoftMask = state.SoftMask;
			tileRenderer.RenderNodes(firstNode, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void CompleteParsing()
		{
			// A new node is created instead of calling CreateNode, and it replaces firstNode. Any
			// command issued afterwards reuses this new instance, not the one set up in the
			// constructor.
			firstNode = new PdfRenderNode(PdfRenderCommand.ParseComplete);
			tileRenderer.RenderNodes(firstNode, settings);
		}
	}
}
