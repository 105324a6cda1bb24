using System;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Turns graphics-state callbacks met while a page is read into render nodes and hands each one
	/// straight to the tile renderer.
	/// </summary>
	internal class StubProvider : BookmarkFactory
	{
		private PdfRendererSettings settings;

		private PdfTileRenderer renderer;

		internal PdfTileRenderer JoinImage => renderer;

		internal StubProvider(PdfTileRenderer renderer, PdfRendererSettings settings)
		{
			this.renderer = renderer;
			this.settings = settings;
			// The stroke context is created once and reused, so every stroke command below has to
			// reset its per-path fields itself.
			filterSet.StrokeCtx = new StrokeContext();
		}

		/// <summary>
		/// Returns the same shared node each time with only the command changed, so every caller
		/// must reset Flags and every field it relies on before sending.
		/// </summary>
		internal virtual PdfRenderNode OpenCondition(PdfRenderCommand command)
		{
			filterSet.Command = command;
			return filterSet;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DisposeOutline(PdfRenderingGraphicsState state)
		{
			filterSet = OpenCondition(PdfRenderCommand.SaveGraphicsState);
			filterSet.Flags = 0u;
			filterSet.DisplayItem = state.TestXmlFile;
			filterSet.CTM.UpdateFrom(state.CTM);
			filterSet.ColorSpace = state.StrokeColorSpace;
			filterSet.Color = state.StrokeColor;
			filterSet.Alpha = state.StrokeAlpha;
			filterSet.Pattern = state.StrokePattern;
			filterSet.BlendMode = state.BlendMode;
			filterSet.SoftMask = state.OrderComponent;
			renderer.OpenDrive(filterSet, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RegisterConnection(PdfRenderingGraphicsState state)
		{
			filterSet = OpenCondition(PdfRenderCommand.RestoreGraphicsState);
			filterSet.Flags = 0u;
			filterSet.DisplayItem = state.TestXmlFile;
			filterSet.CTM.UpdateFrom(state.CTM);
			filterSet.ColorSpace = state.StrokeColorSpace;
			filterSet.Color = state.StrokeColor;
			filterSet.Alpha = state.StrokeAlpha;
			filterSet.Pattern = state.StrokePattern;
			filterSet.BlendMode = state.BlendMode;
			filterSet.SoftMask = state.OrderComponent;
			renderer.OpenDrive(filterSet, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DetachActivator(PdfRenderingGraphicsState state)
		{
			filterSet = OpenCondition(PdfRenderCommand.SetBlendMode);
			filterSet.Flags = 0u;
			filterSet.CTM.UpdateFrom(state.CTM);
			filterSet.BlendMode = state.BlendMode;
			renderer.OpenDrive(filterSet, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void IncreaseStub(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flag)
		{
			filterSet = OpenCondition(PdfRenderCommand.StrokePath);
			filterSet.Flags = 0u;
			path.RegisterConnection(ref filterSet.LLX, ref filterSet.LLY, ref filterSet.URX, ref filterSet.URY);
			// Grows the box by half the line width before transforming, so a stroke's outer edge
			// stays inside its bounds; width 4 on a box 10..20 gives 8..22.
			double halfWidth = state.LineWidth / 2.0;
			filterSet.LLX -= halfWidth;
			filterSet.LLY -= halfWidth;
			filterSet.URX += halfWidth;
			filterSet.URY += halfWidth;
			double x;
			double y;
			state.CTM.TransformPoint(filterSet.LLX, filterSet.LLY, out x, out y);
			double x2;
			double y2;
			state.CTM.TransformPoint(filterSet.URX, filterSet.URY, out x2, out y2);
			double x3;
			double y3;
			state.CTM.TransformPoint(filterSet.LLX, filterSet.URY, out x3, out y3);
			double x4;
			double y4;
			state.CTM.TransformPoint(filterSet.URX, filterSet.LLY, out x4, out y4);
			// The matrix can flip or rotate the box, so the corners are sorted again after
			// transforming.
			filterSet.LLX = Math.Min(Math.Min(x, x2), Math.Min(x3, x4));
			filterSet.LLY = Math.Min(Math.Min(y, y2), Math.Min(y3, y4));
			filterSet.URX = Math.Max(Math.Max(x, x2), Math.Max(x3, x4));
			filterSet.URY = Math.Max(Math.Max(y, y2), Math.Max(y3, y4));
			filterSet.DisplayItem = path;
			filterSet.CTM.UpdateFrom(state.CTM);
			if (flag)
			{
				filterSet.Flags = 1u;
			}
			filterSet.ColorSpace = state.StrokeColorSpace;
			filterSet.Color = state.StrokeColor;
			filterSet.Alpha = state.StrokeAlpha;
			filterSet.Pattern = state.StrokePattern;
			// Clears dash and segment state left by the previous stroke, because the context
			// object is shared.
			Array.Clear(filterSet.StrokeCtx.Beg, 0, filterSet.StrokeCtx.Beg.Length);
			Array.Clear(filterSet.StrokeCtx.Seg, 0, filterSet.StrokeCtx.Seg.Length);
			filterSet.StrokeCtx.LineJoin = state.LineJoin;
			filterSet.StrokeCtx.LineCap = state.LineCap;
			filterSet.StrokeCtx.LineWidth = state.LineWidth;
			filterSet.StrokeCtx.MiterLimit = state.MiterLimit;
			filterSet.StrokeCtx.Sn = 0;
			filterSet.StrokeCtx.Bn = 0;
			filterSet.StrokeCtx.IsDot = false;
			filterSet.StrokeCtx.DashPattern = state.DashPattern;
			filterSet.StrokeCtx.DashPhase = state.DashPhase;
			filterSet.StrokeCtx.Toggle = false;
			filterSet.StrokeCtx.Offset = 0;
			filterSet.StrokeCtx.Phase = 0.0;
			filterSet.BlendMode = state.BlendMode;
			filterSet.SoftMask = state.OrderComponent;
			this.renderer.OpenDrive(filterSet, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void AddContext(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
		{
			this.filterSet = OpenCondition(PdfRenderCommand.FillPath);
			this.filterSet.Flags = 0u;
			path.RegisterConnection(ref this.filterSet.LLX, ref this.filterSet.LLY, ref this.filterSet.URX, ref this.filterSet.URY);
			double x;
			double y;
			state.CTM.TransformPoint(this.filterSet.LLX, this.filterSet.LLY, out x, out y);
			double x2;
			double y2;
			state.CTM.TransformPoint(this.filterSet.URX, this.filterSet.URY, out x2, out y2);
			double x3;
			double y3;
			state.CTM.TransformPoint(this.filterSet.LLX, this.filterSet.URY, out x3, out y3);
			double x4;
			double y4;
			state.CTM.TransformPoint(this.filterSet.URX, this.filterSet.LLY, out x4, out y4);
			this.filterSet.LLX = Math.Min(Math.Min(x, x2), Math.Min(x3, x4));
			this.filterSet.LLY = Math.Min(Math.Min(y, y2), Math.Min(y3, y4));
			this.filterSet.URX = Math.Max(Math.Max(x, x2), Math.Max(x3, x4));
			this.filterSet.URY = Math.Max(Math.Max(y, y2), Math.Max(y3, y4));
			this.filterSet.DisplayItem = path;
			this.filterSet.CTM.UpdateFrom(state.CTM);
			this.filterSet.ColorSpace = state.FillColorSpace;
			this.filterSet.Color = state.FillColor;
			this.filterSet.Alpha = state.FillAlpha;
			this.filterSet.Pattern = state.FillPattern;
			this.filterSet.BlendMode = state.BlendMode;
			this.filterSet.SoftMask = state.OrderComponent;
			// Flags is a bit set: bit 0 is the caller's flag and bit 1 means even-odd fill, so
			// both together give 3.
			this.filterSet.Flags = 0u;
			if (flag)
			{
				this.filterSet.Flags++;
			}
			if (fillMode == PdfFillMode.EvenOddFill)
			{
				this.filterSet.Flags += 2u;
			}
			this.renderer.OpenDrive(this.filterSet, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void OpenDrive(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
		{
			// Clip depth goes up before the node is sent, so the matching restore can unwind every
			// clip pushed within it.
			state.ClipDepth++;
			this.filterSet = OpenCondition(PdfRenderCommand.ClipPath);
			this.filterSet.Flags = 0u;
			this.filterSet.DisplayItem = path;
			this.filterSet.CTM.UpdateFrom(state.CTM);
			this.filterSet.ColorSpace = state.FillColorSpace;
			this.filterSet.Color = state.FillColor;
			this.filterSet.Alpha = state.FillAlpha;
			this.filterSet.BlendMode = state.BlendMode;
			this.filterSet.SoftMask = state.OrderComponent;
			this.filterSet.Flags = 0u;
			if (fillMode == PdfFillMode.EvenOddFill)
			{
				this.filterSet.Flags += 2u;
			}
			if (flag)
			{
				this.filterSet.Flags++;
				// The low 8 bits of ChangeBuilder go into the top byte of Flags, above bits 0 and
				// 1; 0x5 with even-odd and the flag set gives 0x05000003.
				uint clipBits = (uint)(state.ChangeBuilder & 0xFF);
				this.filterSet.Flags += clipBits << 24;
			}
			this.renderer.OpenDrive(this.filterSet, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void BuildTemplate(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			state.ClipDepth++;
			filterSet = OpenCondition(PdfRenderCommand.ClipStrokePath);
			filterSet.Flags = 0u;
			filterSet.DisplayItem = path;
			filterSet.CTM.UpdateFrom(state.CTM);
			filterSet.ColorSpace = state.StrokeColorSpace;
			filterSet.Color = state.StrokeColor;
			filterSet.Alpha = state.StrokeAlpha;
			Array.Clear(filterSet.StrokeCtx.Beg, 0, filterSet.StrokeCtx.Beg.Length);
			Array.Clear(filterSet.StrokeCtx.Seg, 0, filterSet.StrokeCtx.Seg.Length);
			filterSet.StrokeCtx.LineJoin = state.LineJoin;
			filterSet.StrokeCtx.LineCap = state.LineCap;
			filterSet.StrokeCtx.LineWidth = state.LineWidth;
			filterSet.StrokeCtx.MiterLimit = state.MiterLimit;
			filterSet.StrokeCtx.Sn = 0;
			filterSet.StrokeCtx.Bn = 0;
			filterSet.StrokeCtx.IsDot = false;
			filterSet.StrokeCtx.DashPattern = state.DashPattern;
			filterSet.StrokeCtx.DashPhase = state.DashPhase;
			filterSet.StrokeCtx.Toggle = false;
			filterSet.StrokeCtx.Offset = 0;
			filterSet.StrokeCtx.Phase = 0.0;
			filterSet.BlendMode = state.BlendMode;
			filterSet.SoftMask = state.OrderComponent;
			renderer.OpenDrive(filterSet, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void TestProcess(GraphicShading shading, PdfRenderingGraphicsState state, bool flag, bool isStroke)
		{
			this.filterSet = OpenCondition(PdfRenderCommand.FillShading);
			this.filterSet.Flags = 0u;
			this.filterSet.DisplayItem = shading;
			this.filterSet.CTM.UpdateFrom(state.CTM);
			this.filterSet.Alpha = (isStroke ? state.StrokeAlpha : state.FillAlpha);
			this.filterSet.BlendMode = state.BlendMode;
			this.filterSet.SoftMask = state.OrderComponent;
			if (flag)
			{
				// Bit 2 (value 4) carries the caller's flag for shadings, kept apart from the path
				// bits 0 and 1.
				this.filterSet.Flags += 4u;
			}
			this.renderer.OpenDrive(this.filterSet, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void BatchBuildBitmap(GraphicImage image, PdfRenderingGraphicsState state)
		{
			filterSet = OpenCondition(PdfRenderCommand.FillImage);
			filterSet.Flags = 0u;
			filterSet.DisplayItem = image;
			filterSet.CTM.UpdateFrom(state.CTM);
			filterSet.Alpha = state.FillAlpha;
			filterSet.BlendMode = state.BlendMode;
			filterSet.SoftMask = state.OrderComponent;
			// Bit 4 (0x10) marks a plain image, separate from the bits the other commands use.
			filterSet.Flags |= 0x10u;
			renderer.OpenDrive(filterSet, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SortConfig(GraphicImage image, PdfRenderingGraphicsState state)
		{
			filterSet = OpenCondition(PdfRenderCommand.FillImageMask);
			filterSet.Flags = 0u;
			filterSet.DisplayItem = image;
			filterSet.CTM.UpdateFrom(state.CTM);
			filterSet.ColorSpace = state.FillColorSpace;
			filterSet.Color = state.FillColor;
			filterSet.Alpha = state.FillAlpha;
			filterSet.Pattern = state.FillPattern;
			filterSet.BlendMode = state.BlendMode;
			filterSet.SoftMask = state.OrderComponent;
			renderer.OpenDrive(filterSet, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SplitCondition(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			filterSet = OpenCondition(PdfRenderCommand.BeginPatternTile);
			filterSet.Flags = 0u;
			filterSet.DisplayItem = pattern;
			filterSet.CTM.UpdateFrom(state.CTM);
			filterSet.SoftMask = state.OrderComponent;
			renderer.OpenDrive(filterSet, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RebuildSymbol(GraphicPattern pattern)
		{
			filterSet = OpenCondition(PdfRenderCommand.EndPatternTile);
			filterSet.Flags = 0u;
			filterSet.DisplayItem = pattern;
			// The end of a pattern tile uses the identity matrix instead of the page CTM.
			filterSet.CTM = new PdfMatrix();
			renderer.OpenDrive(filterSet, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void FreeReference(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool isStroke)
		{
			this.filterSet = OpenCondition(PdfRenderCommand.RenderPattern);
			// The payload is a two-item array, path first and pattern second; the worker reads it
			// in that order.
			this.filterSet.DisplayItem = new object[2]
			{
				path,
				isStroke ? state.StrokePattern : state.FillPattern
			};
			this.filterSet.CTM.UpdateFrom(state.CTM);
			// Bit 3 (value 8) tells the pattern draw to use stroke rather than fill.
			this.filterSet.Flags = (uint)(isStroke ? 8 : 0);
			this.filterSet.Alpha = (isStroke ? state.StrokeAlpha : state.FillAlpha);
			this.filterSet.SoftMask = state.OrderComponent;
			this.renderer.OpenDrive(this.filterSet, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CleanXmlFile(double[] values, PdfRenderingGraphicsState state)
		{
			// No soft mask in the state means no node is sent, so begin and end pairs appear only
			// when a mask is set.
			if (state.OrderComponent != null)
			{
				filterSet = OpenCondition(PdfRenderCommand.BeginSoftMask);
				filterSet.Flags = 0u;
				filterSet.DisplayItem = new object[2]
				{
					state.OrderComponent,
					values
				};
				filterSet.SoftMask = state.OrderComponent;
				filterSet.CTM.UpdateFrom(state.CTM);
				renderer.OpenDrive(filterSet, this.settings);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void GenerateAddin(PdfRenderingGraphicsState state)
		{
			if (state.OrderComponent != null)
			{
				filterSet = OpenCondition(PdfRenderCommand.EndSoftMask);
				filterSet.Flags = 0u;
				filterSet.DisplayItem = state.OrderComponent;
				filterSet.SoftMask = state.OrderComponent;
				filterSet.CTM.UpdateFrom(state.CTM);
				renderer.OpenDrive(filterSet, settings);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RegisterAssistant(PdfRenderingGraphicsState state)
		{
			filterSet = OpenCondition(PdfRenderCommand.SetSoftMask);
			filterSet.Flags = 0u;
			filterSet.DisplayItem = state.OrderComponent;
			filterSet.SoftMask = state.OrderComponent;
			filterSet.CTM.UpdateFrom(state.CTM);
			renderer.OpenDrive(filterSet, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CheckNode(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			this.filterSet = OpenCondition(PdfRenderCommand.BeginTransparencyGroup);
			this.filterSet.Flags = 0u;
			// Items go in the order group, secondValues, firstValues, which is the reverse of the
			// parameter order.
			this.filterSet.DisplayItem = new object[3]
			{
				group,
				secondValues,
				firstValues
			};
			this.filterSet.CTM.UpdateFrom(state.CTM);
			this.filterSet.Alpha = state.FillAlpha;
			this.filterSet.BlendMode = state.BlendMode;
			this.filterSet.SoftMask = state.OrderComponent;
			// The group's own alpha, blend mode and mask were saved on the node above, so the
			// state is reset and content inside the group is not composited twice.
			state.FillAlpha = 1.0;
			state.StrokeAlpha = 1.0;
			state.BlendMode = PdfBlendMode.Normal;
			state.OrderComponent = null;
			this.renderer.OpenDrive(this.filterSet, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ViewRegistry(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			filterSet = OpenCondition(PdfRenderCommand.EndTransparencyGroup);
			filterSet.Flags = 0u;
			filterSet.DisplayItem = group;
			// Ending a group uses the identity matrix, with alpha, blend and mask taken from the
			// state restored after the group.
			filterSet.CTM = new PdfMatrix();
			filterSet.Alpha = state.FillAlpha;
			filterSet.BlendMode = state.BlendMode;
			filterSet.SoftMask = state.OrderComponent;
			renderer.OpenDrive(filterSet, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ViewPartition()
		{
			// A new node is used instead of the shared one, so this end-of-page marker cannot be
			// overwritten by later reuse.
			filterSet = new PdfRenderNode(PdfRenderCommand.ParseComplete);
			renderer.OpenDrive(filterSet, settings);
		}
	}
}
