using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	internal class PdfRenderingSurfaceContentHandler : TreeNodeEventArgs
	{
		private PdfRendererSettings settings;
    
    	private PdfTileRenderer tileRenderer;
    
    	internal PdfRenderingSurfaceContentHandler(PdfTileRenderer renderer, PdfRendererSettings settings)
		{
			tileRenderer = renderer;
			this.settings = settings;
			// The node must have a stroke context before any stroke or stroke-clip command, since
			// those clear its arrays in place.
			reasonHeader.StrokeCtx = new StrokeContext();
		}

		internal PdfTileRenderer TileRenderer
		{
			get
			{
				return tileRenderer;
			}
		}

		/// <summary>
		/// Every command reuses the same node, so a tile renderer must copy what it needs from it
		/// before the next command is built.
		/// </summary>
		internal virtual PdfRenderNode CreateNode(PdfRenderCommand command)
		{
			reasonHeader.Command = command;
			return reasonHeader;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RegisterView(PdfRenderingGraphicsState state)
		{
			// Save and restore both carry the full stroke colour, alpha, pattern, blend mode and
			// mask so the renderer can match its own state to this one.
			reasonHeader = CreateNode(PdfRenderCommand.SaveGraphicsState);
			reasonHeader.Flags = 0u;
			reasonHeader.DisplayItem = state.RemoveDomain;
			reasonHeader.CTM.UpdateFrom(state.CTM);
			reasonHeader.ColorSpace = state.StrokeColorSpace;
			reasonHeader.Color = state.StrokeColor;
			reasonHeader.Alpha = state.StrokeAlpha;
			reasonHeader.Pattern = state.StrokePattern;
			reasonHeader.BlendMode = state.BlendMode;
			reasonHeader.SoftMask = state.SoftMask;
			tileRenderer.RenderNodes(reasonHeader, settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ExtractResource(PdfRenderingGraphicsState state)
		{
			reasonHeader = CreateNode(PdfRenderCommand.RestoreGraphicsState);
			reasonHeader.Flags = 0u;
			reasonHeader.DisplayItem = state.RemoveDomain;
			reasonHeader.CTM.UpdateFrom(state.CTM);
			reasonHeader.ColorSpace = state.StrokeColorSpace;
			reasonHeader.Color = state.StrokeColor;
			reasonHeader.Alpha = state.StrokeAlpha;
			reasonHeader.Pattern = state.StrokePattern;
			reasonHeader.BlendMode = state.BlendMode;
			reasonHeader.SoftMask = state.SoftMask;
			tileRenderer.RenderNodes(reasonHeader, settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void Allocate(PdfRenderingGraphicsState state)
		{
			reasonHeader = CreateNode(PdfRenderCommand.SetBlendMode);
			reasonHeader.Flags = 0u;
			reasonHeader.CTM.UpdateFrom(state.CTM);
			reasonHeader.BlendMode = state.BlendMode;
			tileRenderer.RenderNodes(reasonHeader, settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void RemoveProject(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flag)
		{
			reasonHeader = CreateNode(PdfRenderCommand.StrokePath);
			reasonHeader.Flags = 0u;
			// The path bounds come back in user space; they are grown by half the line width
			// before the transform so the stroke's outer edge stays inside the box. For a path
			// from (10,10) to (50,30) with width 4, the box becomes (8,8)-(52,32).
			path.GetBounds(ref reasonHeader.LLX, ref reasonHeader.LLY, ref reasonHeader.URX, ref reasonHeader.URY);
			double halfWidth = state.LineWidth / 2.0;
			reasonHeader.LLX -= halfWidth;
			reasonHeader.LLY -= halfWidth;
			reasonHeader.URX += halfWidth;
			reasonHeader.URY += halfWidth;
			// All four corners are mapped, so under rotation or skew the box still covers the
			// whole rectangle.
			double[] bounds = { reasonHeader.LLX, reasonHeader.LLY, reasonHeader.URX, reasonHeader.URY };
			MatrixHelper.TransformBounds(state.CTM, bounds);
			reasonHeader.LLX = bounds[0];
			reasonHeader.LLY = bounds[1];
			reasonHeader.URX = bounds[2];
			reasonHeader.URY = bounds[3];
			reasonHeader.DisplayItem = path.ToGraphicPath();
			reasonHeader.CTM.UpdateFrom(state.CTM);
			if (flag)
			{
				reasonHeader.Flags = 1u;
			}
			reasonHeader.ColorSpace = state.StrokeColorSpace;
			reasonHeader.Color = state.StrokeColor;
			reasonHeader.Alpha = state.StrokeAlpha;
			reasonHeader.Pattern = state.StrokePattern;
			// The stroke context object is created once in the constructor and reused for every
			// stroke, so its segment buffers and dash progress (Sn, Bn, Toggle, Offset, Phase) are
			// reset here; otherwise the state left by the previous path would carry into this one.
			System.Array.Clear(reasonHeader.StrokeCtx.Beg, 0, reasonHeader.StrokeCtx.Beg.Length);
			System.Array.Clear(reasonHeader.StrokeCtx.Seg, 0, reasonHeader.StrokeCtx.Seg.Length);
			reasonHeader.StrokeCtx.LineJoin = state.LineJoin;
			reasonHeader.StrokeCtx.LineCap = state.LineCap;
			reasonHeader.StrokeCtx.LineWidth = state.LineWidth;
			reasonHeader.StrokeCtx.MiterLimit = state.MiterLimit;
			reasonHeader.StrokeCtx.Sn = 0;
			reasonHeader.StrokeCtx.Bn = 0;
			reasonHeader.StrokeCtx.IsDot = false;
			reasonHeader.StrokeCtx.DashPattern = state.DashPattern;
			reasonHeader.StrokeCtx.DashPhase = state.DashPhase;
			reasonHeader.StrokeCtx.Toggle = false;
			reasonHeader.StrokeCtx.Offset = 0;
			reasonHeader.StrokeCtx.Phase = 0.0;
			reasonHeader.BlendMode = state.BlendMode;
			reasonHeader.SoftMask = state.SoftMask;
			this.tileRenderer.RenderNodes(reasonHeader, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ClearStub(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
		{
			this.reasonHeader = CreateNode(PdfRenderCommand.FillPath);
			this.reasonHeader.Flags = 0u;
			path.GetBounds(ref this.reasonHeader.LLX, ref this.reasonHeader.LLY, ref this.reasonHeader.URX, ref this.reasonHeader.URY);
			double[] bounds = { this.reasonHeader.LLX, this.reasonHeader.LLY, this.reasonHeader.URX, this.reasonHeader.URY };
			MatrixHelper.TransformBounds(state.CTM, bounds);
			this.reasonHeader.LLX = bounds[0];
			this.reasonHeader.LLY = bounds[1];
			this.reasonHeader.URX = bounds[2];
			this.reasonHeader.URY = bounds[3];
			this.reasonHeader.DisplayItem = path.ToGraphicPath();
			this.reasonHeader.CTM.UpdateFrom(state.CTM);
			this.reasonHeader.ColorSpace = state.FillColorSpace;
			this.reasonHeader.Color = state.FillColor;
			this.reasonHeader.Alpha = state.FillAlpha;
			this.reasonHeader.Pattern = state.FillPattern;
			this.reasonHeader.BlendMode = state.BlendMode;
			this.reasonHeader.SoftMask = state.SoftMask;
			// Flags is rebuilt from zero here because the bounds work above may share the node;
			// bit 1 means flag and bit 2 means nonzero, so a nonzero flagged fill gives 3.
			this.reasonHeader.Flags = 0u;
			if (flag)
			{
				this.reasonHeader.Flags++;
			}
			if (fillMode == PdfFillMode.NonZeroWinding)
			{
				this.reasonHeader.Flags += 2u;
			}
			this.tileRenderer.RenderNodes(this.reasonHeader, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void SelectBitmap(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
		{
			// ClipDepth is raised on the state before the command is sent, so every clip command,
			// including an even-odd or flagged one, counts one level.
			state.ClipDepth++;
			this.reasonHeader = CreateNode(PdfRenderCommand.ClipPath);
			this.reasonHeader.Flags = 0u;
			this.reasonHeader.DisplayItem = path.ToGraphicPath();
			this.reasonHeader.CTM.UpdateFrom(state.CTM);
			this.reasonHeader.ColorSpace = state.FillColorSpace;
			this.reasonHeader.Color = state.FillColor;
			this.reasonHeader.Alpha = state.FillAlpha;
			this.reasonHeader.BlendMode = state.BlendMode;
			this.reasonHeader.SoftMask = state.SoftMask;
			this.reasonHeader.Flags = 0u;
			if (fillMode == PdfFillMode.NonZeroWinding)
			{
				this.reasonHeader.Flags += 2u;
			}
			if (flag)
			{
				this.reasonHeader.Flags++;
				// Bits 24 to 31 of Flags carry the low byte of TextObjectNumber, so only values 0
				// to 255 survive; higher bits are masked off. With flag set and TextObjectNumber
				// 0x1234, Flags gains 1 plus 0x34 << 24.
				uint num = (uint)(state.TextObjectNumber & 0xFF);
				this.reasonHeader.Flags += num << 24;
			}
			this.tileRenderer.RenderNodes(this.reasonHeader, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void SelectLine(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			state.ClipDepth++;
			reasonHeader = CreateNode(PdfRenderCommand.ClipStrokePath);
			reasonHeader.Flags = 0u;
			reasonHeader.DisplayItem = path.ToGraphicPath();
			reasonHeader.CTM.UpdateFrom(state.CTM);
			reasonHeader.ColorSpace = state.StrokeColorSpace;
			reasonHeader.Color = state.StrokeColor;
			reasonHeader.Alpha = state.StrokeAlpha;
			// Same reset as for a stroked path, since a stroke clip shares the one stroke context.
			System.Array.Clear(reasonHeader.StrokeCtx.Beg, 0, reasonHeader.StrokeCtx.Beg.Length);
			System.Array.Clear(reasonHeader.StrokeCtx.Seg, 0, reasonHeader.StrokeCtx.Seg.Length);
			reasonHeader.StrokeCtx.LineJoin = state.LineJoin;
			reasonHeader.StrokeCtx.LineCap = state.LineCap;
			reasonHeader.StrokeCtx.LineWidth = state.LineWidth;
			reasonHeader.StrokeCtx.MiterLimit = state.MiterLimit;
			reasonHeader.StrokeCtx.Sn = 0;
			reasonHeader.StrokeCtx.Bn = 0;
			reasonHeader.StrokeCtx.IsDot = false;
			reasonHeader.StrokeCtx.DashPattern = state.DashPattern;
			reasonHeader.StrokeCtx.DashPhase = state.DashPhase;
			reasonHeader.StrokeCtx.Toggle = false;
			reasonHeader.StrokeCtx.Offset = 0;
			reasonHeader.StrokeCtx.Phase = 0.0;
			reasonHeader.BlendMode = state.BlendMode;
			reasonHeader.SoftMask = state.SoftMask;
			tileRenderer.RenderNodes(reasonHeader, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void BatchBuildDrive(GraphicShading shading, PdfRenderingGraphicsState state, bool flag, bool isStroke)
		{
			this.reasonHeader = CreateNode(PdfRenderCommand.FillShading);
			this.reasonHeader.Flags = 0u;
			this.reasonHeader.DisplayItem = shading;
			this.reasonHeader.CTM.UpdateFrom(state.CTM);
			PdfRenderNode node = this.reasonHeader;
			double alpha;
			if (isStroke)
			{
				alpha = state.StrokeAlpha;
			}
			else
			{
				alpha = state.FillAlpha;
			}
			node.Alpha = alpha;
			this.reasonHeader.BlendMode = state.BlendMode;
			this.reasonHeader.SoftMask = state.SoftMask;
			if (flag)
			{
				// Bit 4 marks the flagged shading; the alpha is taken from the stroke or fill side
				// according to isStroke.
				this.reasonHeader.Flags += 4u;
			}
			this.tileRenderer.RenderNodes(this.reasonHeader, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void UnregisterStub(GraphicImage image, PdfRenderingGraphicsState state)
		{
			reasonHeader = CreateNode(PdfRenderCommand.FillImage);
			reasonHeader.Flags = 0u;
			reasonHeader.DisplayItem = image;
			reasonHeader.CTM.UpdateFrom(state.CTM);
			reasonHeader.Alpha = state.FillAlpha;
			reasonHeader.BlendMode = state.BlendMode;
			reasonHeader.SoftMask = state.SoftMask;
			// Bit 16 marks a plain image; an image mask instead carries fill colour, colour space
			// and pattern and leaves this bit clear.
			reasonHeader.Flags |= 16u;
			tileRenderer.RenderNodes(reasonHeader, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ReduceComponent(GraphicImage image, PdfRenderingGraphicsState state)
		{
			reasonHeader = CreateNode(PdfRenderCommand.FillImageMask);
			reasonHeader.Flags = 0u;
			reasonHeader.DisplayItem = image;
			reasonHeader.CTM.UpdateFrom(state.CTM);
			reasonHeader.ColorSpace = state.FillColorSpace;
			reasonHeader.Color = state.FillColor;
			reasonHeader.Alpha = state.FillAlpha;
			reasonHeader.Pattern = state.FillPattern;
			reasonHeader.BlendMode = state.BlendMode;
			reasonHeader.SoftMask = state.SoftMask;
			tileRenderer.RenderNodes(reasonHeader, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void SortImage(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			reasonHeader = CreateNode(PdfRenderCommand.BeginPatternTile);
			reasonHeader.Flags = 0u;
			reasonHeader.DisplayItem = pattern;
			reasonHeader.CTM.UpdateFrom(state.CTM);
			reasonHeader.SoftMask = state.SoftMask;
			tileRenderer.RenderNodes(reasonHeader, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void UncheckAssembly(GraphicPattern pattern)
		{
			reasonHeader = CreateNode(PdfRenderCommand.EndPatternTile);
			reasonHeader.Flags = 0u;
			reasonHeader.DisplayItem = pattern;
			// The end of a pattern tile uses a fresh identity-free PdfMatrix rather than the page
			// transform, since it only closes the tile begun earlier.
			reasonHeader.CTM = new PdfMatrix();
			tileRenderer.RenderNodes(reasonHeader, settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void RebuildAssembly(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool isStroke)
		{
			this.reasonHeader = CreateNode(PdfRenderCommand.RenderPattern);
			// DisplayItem holds the path and the pattern for the stroke or fill side as a two-item
			// array, read by position.
			this.reasonHeader.DisplayItem = new object[2]
			{
				path,
				isStroke ? state.StrokePattern : state.FillPattern
			};
			this.reasonHeader.CTM.UpdateFrom(state.CTM);
			PdfRenderNode node = this.reasonHeader;
			uint flags;
			if (isStroke)
			{
				// Bit 8 marks a stroked pattern; a filled pattern leaves Flags at zero.
				flags = 8u;
			}
			else
			{
				flags = 0u;
			}
			node.Flags = flags;
			this.reasonHeader.Alpha = (isStroke ? state.StrokeAlpha : state.FillAlpha);
			this.reasonHeader.BlendMode = state.BlendMode;
			this.reasonHeader.SoftMask = state.SoftMask;
			this.tileRenderer.RenderNodes(this.reasonHeader, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ShowPlugin(double[] values, PdfRenderingGraphicsState state)
		{
			// Soft mask begin and end are only emitted when a mask is set, so a renderer sees them
			// in matched pairs for the same mask.
			if (state.SoftMask != null)
			{
				reasonHeader = CreateNode(PdfRenderCommand.BeginSoftMask);
				reasonHeader.Flags = 0u;
				reasonHeader.DisplayItem = new object[2]
				{
					state.SoftMask,
					values
				};
				reasonHeader.SoftMask = state.SoftMask;
				reasonHeader.CTM.UpdateFrom(state.CTM);
				tileRenderer.RenderNodes(reasonHeader, this.settings);
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void CleanServer(PdfRenderingGraphicsState state)
		{
			if (state.SoftMask != null)
			{
				reasonHeader = CreateNode(PdfRenderCommand.EndSoftMask);
				reasonHeader.Flags = 0u;
				reasonHeader.DisplayItem = state.SoftMask;
				reasonHeader.SoftMask = state.SoftMask;
				reasonHeader.CTM.UpdateFrom(state.CTM);
				tileRenderer.RenderNodes(reasonHeader, settings);
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void BuildAction(PdfRenderingGraphicsState state)
		{
			reasonHeader = CreateNode(PdfRenderCommand.SetSoftMask);
			reasonHeader.Flags = 0u;
			reasonHeader.DisplayItem = state.SoftMask;
			reasonHeader.SoftMask = state.SoftMask;
			reasonHeader.CTM.UpdateFrom(state.CTM);
			tileRenderer.RenderNodes(reasonHeader, settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void GenerateServer(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			this.reasonHeader = CreateNode(PdfRenderCommand.BeginTransparencyGroup);
			this.reasonHeader.Flags = 0u;
			// The array order is group, secondValues, firstValues, the reverse of the parameter
			// order; the consumer of the command reads it by position.
			this.reasonHeader.DisplayItem = new object[3]
			{
				group,
				secondValues,
				firstValues
			};
			this.reasonHeader.CTM.UpdateFrom(state.CTM);
			this.reasonHeader.Alpha = state.FillAlpha;
			this.reasonHeader.BlendMode = state.BlendMode;
			this.reasonHeader.SoftMask = state.SoftMask;
			// The group's alpha, blend mode and soft mask are recorded on the node first and then
			// reset on the state, so content inside the group draws at full opacity with Normal
			// blending and no mask; the group applies them once when it is composited. Changing
			// this order would lose the values or apply them twice.
			state.FillAlpha = 1.0;
			state.StrokeAlpha = 1.0;
			state.BlendMode = PdfBlendMode.Normal;
			state.SoftMask = null;
			this.tileRenderer.RenderNodes(this.reasonHeader, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void EnableXmlFile(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			reasonHeader = CreateNode(PdfRenderCommand.EndTransparencyGroup);
			reasonHeader.Flags = 0u;
			reasonHeader.DisplayItem = group;
			// The end of a group is sent with a new matrix; the alpha, blend mode and mask read
			// here are those on the state when the group closes.
			reasonHeader.CTM = new PdfMatrix();
			reasonHeader.Alpha = state.FillAlpha;
			reasonHeader.BlendMode = state.BlendMode;
			reasonHeader.SoftMask = state.SoftMask;
			tileRenderer.RenderNodes(reasonHeader, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void EditToolbar()
		{
			// The parse-complete command gets a new node rather than the shared one, so it carries
			// none of the previous command's values.
			reasonHeader = new PdfRenderNode(PdfRenderCommand.ParseComplete);
			tileRenderer.RenderNodes(reasonHeader, settings);
		}
	}
}
