/*
 * Turns each drawing callback from the VectorConverter base into a PdfRenderNode command and
 * passes it, with the stored settings, to renderer.Find. Every override except InsertXmlFile gets
 * its node from GenerateMenuItem, so the renderer receives the same lastHandler object each time.
 * Each override sets the Flags, DisplayItem, CTM and colour, alpha, blend and soft-mask fields it
 * needs from the graphics state. Fields it leaves alone keep whatever the previous command wrote.
 * Stroke commands reset the shared StrokeContext, while clip commands and the start of a
 * transparency group also change the state passed in.
 */
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
	internal class RegistryLoader : VectorConverter
	{
		
		/// <summary>
		/// Passed unchanged to every renderer.Find call.
		/// </summary>
		private PdfRendererSettings settings;

		
		private PdfTileRenderer renderer;

		
		/// <summary>
		/// Attaches a StrokeContext to the inherited lastHandler, so that node must already exist
		/// when this runs; stroke commands later clear and refill this one context instead of
		/// creating new ones.
		/// </summary>
		internal RegistryLoader(PdfTileRenderer renderer, PdfRendererSettings settings)
		{
			this.renderer = renderer;
			this.settings = settings;
			lastHandler.StrokeCtx = new StrokeContext();
		}

		
		/// <summary>
		/// Returns the renderer given to the constructor.
		/// </summary>
		internal PdfTileRenderer BatchBuildServer
		{
			
			get
			{
				return renderer;
			}
		}

		
		/// <summary>
		/// Sets Command on the shared node and returns that same instance, so each caller
		/// overwrites fields of one object; being virtual, a subclass can hand out a different
		/// node.
		/// </summary>
		internal virtual PdfRenderNode GenerateMenuItem(PdfRenderCommand command)
		{
			lastHandler.Command = command;
			return lastHandler;
		}

		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void FindDevice(PdfRenderingGraphicsState state)
		{
			// Save carries the stroke-side colour space, colour, alpha and pattern, not the fill
			// ones, together with the format options and current CTM.
			lastHandler = GenerateMenuItem(PdfRenderCommand.SaveGraphicsState);
			lastHandler.Flags = 0u;
			lastHandler.DisplayItem = state.FormatOptions;
			lastHandler.CTM.UpdateFrom(state.CTM);
			lastHandler.ColorSpace = state.StrokeColorSpace;
			lastHandler.Color = state.StrokeColor;
			lastHandler.Alpha = state.StrokeAlpha;
			lastHandler.Pattern = state.StrokePattern;
			lastHandler.BlendMode = state.BlendMode;
			lastHandler.SoftMask = state.ProcessMethod;
			renderer.Find(lastHandler, settings);
		}

		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void TestActivator(PdfRenderingGraphicsState state)
		{
			// Sends the same fields as the save command, taken from the state as it is when
			// restore is called.
			lastHandler = GenerateMenuItem(PdfRenderCommand.RestoreGraphicsState);
			lastHandler.Flags = 0u;
			lastHandler.DisplayItem = state.FormatOptions;
			lastHandler.CTM.UpdateFrom(state.CTM);
			lastHandler.ColorSpace = state.StrokeColorSpace;
			lastHandler.Color = state.StrokeColor;
			lastHandler.Alpha = state.StrokeAlpha;
			lastHandler.Pattern = state.StrokePattern;
			lastHandler.BlendMode = state.BlendMode;
			lastHandler.SoftMask = state.ProcessMethod;
			renderer.Find(lastHandler, settings);
		}

		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ToggleContext(PdfRenderingGraphicsState state)
		{
			// Only Flags, CTM and BlendMode are set, so colour, alpha and DisplayItem still hold
			// the previous command's values.
			lastHandler = GenerateMenuItem(PdfRenderCommand.SetBlendMode);
			lastHandler.Flags = 0u;
			lastHandler.CTM.UpdateFrom(state.CTM);
			lastHandler.BlendMode = state.BlendMode;
			renderer.Find(lastHandler, settings);
		}

		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SelectPage(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool setFlag)
		{
			lastHandler = GenerateMenuItem(PdfRenderCommand.StrokePath);
			lastHandler.Flags = 0u;
			// Fills the node's bounding box, in path coordinates, through the ref fields.
			path.TestActivator(ref lastHandler.LLX, ref lastHandler.LLY, ref lastHandler.URX, ref lastHandler.URY);
			// Widens the box by half the line width on each side so the stroke's outer edge fits:
			// box (0,0)-(10,10) with width 2 becomes (-1,-1)-(11,11).
			double halfWidth = state.LineWidth / 2.0;
			lastHandler.LLX -= halfWidth;
			lastHandler.LLY -= halfWidth;
			lastHandler.URX += halfWidth;
			lastHandler.URY += halfWidth;
			// Maps both corners to device space; min and max are needed because the CTM can flip
			// an axis, e.g. y to -2y turns y -1 and 11 into 2 and -22, giving LLY -22 and URY 2.
			state.CTM.TransformPoint(lastHandler.LLX, lastHandler.LLY, out var x, out var y);
			state.CTM.TransformPoint(lastHandler.URX, lastHandler.URY, out var x2, out var y2);
			lastHandler.LLX = System.Math.Min(x, x2);
			lastHandler.LLY = System.Math.Min(y, y2);
			lastHandler.URX = System.Math.Max(x, x2);
			lastHandler.URY = System.Math.Max(y, y2);
			lastHandler.DisplayItem = path;
			lastHandler.CTM.UpdateFrom(state.CTM);
			// Flags value 1 records setFlag for a stroke.
			if (setFlag)
			{
				lastHandler.Flags = 1u;
			}
			lastHandler.ColorSpace = state.StrokeColorSpace;
			lastHandler.Color = state.StrokeColor;
			lastHandler.Alpha = state.StrokeAlpha;
			lastHandler.Pattern = state.StrokePattern;
			// Clears the reused context's arrays and counters so no data from the previous stroke
			// carries into this one.
			System.Array.Clear(lastHandler.StrokeCtx.Beg, 0, lastHandler.StrokeCtx.Beg.Length);
			System.Array.Clear(lastHandler.StrokeCtx.Seg, 0, lastHandler.StrokeCtx.Seg.Length);
			lastHandler.StrokeCtx.LineJoin = state.LineJoin;
			lastHandler.StrokeCtx.LineCap = state.LineCap;
			lastHandler.StrokeCtx.LineWidth = state.LineWidth;
			lastHandler.StrokeCtx.MiterLimit = state.MiterLimit;
			lastHandler.StrokeCtx.Sn = 0;
			lastHandler.StrokeCtx.Bn = 0;
			lastHandler.StrokeCtx.IsDot = false;
			lastHandler.StrokeCtx.DashPattern = state.DashPattern;
			lastHandler.StrokeCtx.DashPhase = state.DashPhase;
			lastHandler.StrokeCtx.Toggle = false;
			lastHandler.StrokeCtx.Offset = 0;
			lastHandler.StrokeCtx.Phase = 0.0;
			lastHandler.BlendMode = state.BlendMode;
			lastHandler.SoftMask = state.ProcessMethod;
			this.renderer.Find(lastHandler, this.settings);
		}

		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void QuoteMenu(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool setFlag)
		{
			this.lastHandler = GenerateMenuItem(PdfRenderCommand.FillPath);
			this.lastHandler.Flags = 0u;
			// Same box computation as a stroke but without widening, since a fill stays within the
			// path.
			path.TestActivator(ref this.lastHandler.LLX, ref this.lastHandler.LLY, ref this.lastHandler.URX, ref this.lastHandler.URY);
			state.CTM.TransformPoint(this.lastHandler.LLX, this.lastHandler.LLY, out var x, out var y);
			state.CTM.TransformPoint(this.lastHandler.URX, this.lastHandler.URY, out var x2, out var y2);
			this.lastHandler.LLX = System.Math.Min(x, x2);
			this.lastHandler.LLY = System.Math.Min(y, y2);
			this.lastHandler.URX = System.Math.Max(x, x2);
			this.lastHandler.URY = System.Math.Max(y, y2);
			this.lastHandler.DisplayItem = path;
			this.lastHandler.CTM.UpdateFrom(state.CTM);
			this.lastHandler.ColorSpace = state.FillColorSpace;
			this.lastHandler.Color = state.FillColor;
			this.lastHandler.Alpha = state.FillAlpha;
			this.lastHandler.Pattern = state.FillPattern;
			this.lastHandler.BlendMode = state.BlendMode;
			this.lastHandler.SoftMask = state.ProcessMethod;
			// Value 1 records setFlag and 2 a winding fill, so both together give 3, and any other
			// fill mode without setFlag gives 0.
			this.lastHandler.Flags = 0u;
			if (setFlag)
			{
				this.lastHandler.Flags++;
			}
			if (fillMode == PdfFillMode.Winding)
			{
				this.lastHandler.Flags += 2u;
			}
			this.renderer.Find(this.lastHandler, this.settings);
		}

		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void Find(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool setFlag)
		{
			// Raises the caller's clip depth before emitting, so each clip path adds one level to
			// state.ClipDepth.
			state.ClipDepth++;
			this.lastHandler = GenerateMenuItem(PdfRenderCommand.ClipPath);
			this.lastHandler.Flags = 0u;
			this.lastHandler.DisplayItem = path;
			this.lastHandler.CTM.UpdateFrom(state.CTM);
			this.lastHandler.ColorSpace = state.FillColorSpace;
			this.lastHandler.Color = state.FillColor;
			this.lastHandler.Alpha = state.FillAlpha;
			this.lastHandler.BlendMode = state.BlendMode;
			this.lastHandler.SoftMask = state.ProcessMethod;
			this.lastHandler.Flags = 0u;
			// Flags: 2 for winding fill, plus 1 for setFlag.
			if (fillMode == PdfFillMode.Winding)
			{
				this.lastHandler.Flags += 2u;
			}
			if (setFlag)
			{
				this.lastHandler.Flags++;
				// With setFlag, the low byte of SortDatabase goes into the top byte of Flags:
				// SortDatabase 0x1234 with a winding fill gives 0x34000003.
				uint level = (uint)(state.SortDatabase & 0xFF);
				this.lastHandler.Flags += level << 24;
			}
			this.renderer.Find(this.lastHandler, this.settings);
		}

		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SelectMenu(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			// A stroked clip also adds a clip level and uses the stroke colour and a freshly reset
			// stroke context like SelectPage, but sets no bounding box, so LLX to URY keep their
			// earlier values.
			state.ClipDepth++;
			lastHandler = GenerateMenuItem(PdfRenderCommand.ClipStrokePath);
			lastHandler.Flags = 0u;
			lastHandler.DisplayItem = path;
			lastHandler.CTM.UpdateFrom(state.CTM);
			lastHandler.ColorSpace = state.StrokeColorSpace;
			lastHandler.Color = state.StrokeColor;
			lastHandler.Alpha = state.StrokeAlpha;
			System.Array.Clear(lastHandler.StrokeCtx.Beg, 0, lastHandler.StrokeCtx.Beg.Length);
			System.Array.Clear(lastHandler.StrokeCtx.Seg, 0, lastHandler.StrokeCtx.Seg.Length);
			lastHandler.StrokeCtx.LineJoin = state.LineJoin;
			lastHandler.StrokeCtx.LineCap = state.LineCap;
			lastHandler.StrokeCtx.LineWidth = state.LineWidth;
			lastHandler.StrokeCtx.MiterLimit = state.MiterLimit;
			lastHandler.StrokeCtx.Sn = 0;
			lastHandler.StrokeCtx.Bn = 0;
			lastHandler.StrokeCtx.IsDot = false;
			lastHandler.StrokeCtx.DashPattern = state.DashPattern;
			lastHandler.StrokeCtx.DashPhase = state.DashPhase;
			lastHandler.StrokeCtx.Toggle = false;
			lastHandler.StrokeCtx.Offset = 0;
			lastHandler.StrokeCtx.Phase = 0.0;
			lastHandler.BlendMode = state.BlendMode;
			lastHandler.SoftMask = state.ProcessMethod;
			renderer.Find(lastHandler, this.settings);
		}

		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CopyEmulator(GraphicShading shading, PdfRenderingGraphicsState state, bool setFlag, bool useStrokeAlpha)
		{
			// The shading object is the DisplayItem and no colour fields are set; alpha comes from
			// the stroke or fill side as useStrokeAlpha chooses, and Flags becomes 4 with setFlag,
			// otherwise 0.
			this.lastHandler = GenerateMenuItem(PdfRenderCommand.FillShading);
			this.lastHandler.Flags = 0u;
			this.lastHandler.DisplayItem = shading;
			this.lastHandler.CTM.UpdateFrom(state.CTM);
			PdfRenderNode node = this.lastHandler;
			double alpha = ((!useStrokeAlpha) ? state.FillAlpha : state.StrokeAlpha);
			node.Alpha = alpha;
			this.lastHandler.BlendMode = state.BlendMode;
			this.lastHandler.SoftMask = state.ProcessMethod;
			if (setFlag)
			{
				this.lastHandler.Flags += 4u;
			}
			this.renderer.Find(this.lastHandler, this.settings);
		}

		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void PrintAssistant(GraphicImage image, PdfRenderingGraphicsState state)
		{
			// Images get Flags 0x10 and only fill alpha, with no colour or pattern, whereas image
			// masks in RegisterFile take the fill colour space, colour and pattern and keep Flags
			// 0.
			lastHandler = GenerateMenuItem(PdfRenderCommand.FillImage);
			lastHandler.Flags = 0u;
			lastHandler.DisplayItem = image;
			lastHandler.CTM.UpdateFrom(state.CTM);
			lastHandler.Alpha = state.FillAlpha;
			lastHandler.BlendMode = state.BlendMode;
			lastHandler.SoftMask = state.ProcessMethod;
			lastHandler.Flags |= 0x10u;
			renderer.Find(lastHandler, this.settings);
		}

		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RegisterFile(GraphicImage image, PdfRenderingGraphicsState state)
		{
			lastHandler = GenerateMenuItem(PdfRenderCommand.FillImageMask);
			lastHandler.Flags = 0u;
			lastHandler.DisplayItem = image;
			lastHandler.CTM.UpdateFrom(state.CTM);
			lastHandler.ColorSpace = state.FillColorSpace;
			lastHandler.Color = state.FillColor;
			lastHandler.Alpha = state.FillAlpha;
			lastHandler.Pattern = state.FillPattern;
			lastHandler.BlendMode = state.BlendMode;
			lastHandler.SoftMask = state.ProcessMethod;
			renderer.Find(lastHandler, this.settings);
		}

		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ReduceAspect(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			// Beginning a tile sets only the pattern, CTM and soft mask.
			lastHandler = GenerateMenuItem(PdfRenderCommand.BeginPatternTile);
			lastHandler.Flags = 0u;
			lastHandler.DisplayItem = pattern;
			lastHandler.CTM.UpdateFrom(state.CTM);
			lastHandler.SoftMask = state.ProcessMethod;
			renderer.Find(lastHandler, this.settings);
		}

		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void JoinSelection(GraphicPattern pattern)
		{
			// With no state argument, the end-of-tile node gets a new PdfMatrix object instead of
			// a copy of a CTM.
			lastHandler = GenerateMenuItem(PdfRenderCommand.EndPatternTile);
			lastHandler.Flags = 0u;
			lastHandler.DisplayItem = pattern;
			lastHandler.CTM = new PdfMatrix();
			renderer.Find(lastHandler, settings);
		}

		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ToggleDomain(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool isStroke)
		{
			this.lastHandler = GenerateMenuItem(PdfRenderCommand.RenderPattern);
			// DisplayItem is a two-element array of the path and the stroke or fill pattern; Flags
			// is 8 for stroke and 0 for fill, and alpha is picked from the same side.
			this.lastHandler.DisplayItem = new object[2]
			{
				path,
				isStroke ? state.StrokePattern : state.FillPattern
			};
			this.lastHandler.CTM.UpdateFrom(state.CTM);
			PdfRenderNode node = this.lastHandler;
			uint flags = isStroke ? 8u : 0u;
			node.Flags = flags;
			this.lastHandler.Alpha = (isStroke ? state.StrokeAlpha : state.FillAlpha);
			this.lastHandler.BlendMode = state.BlendMode;
			this.lastHandler.SoftMask = state.ProcessMethod;
			this.renderer.Find(this.lastHandler, this.settings);
		}

		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void FreeClient(double[] values, PdfRenderingGraphicsState state)
		{
			// Begin soft mask is sent only when ProcessMethod is set, so with null nothing reaches
			// the renderer; the node carries the mask object and values as a pair.
			if (state.ProcessMethod != null)
			{
				lastHandler = GenerateMenuItem(PdfRenderCommand.BeginSoftMask);
				lastHandler.Flags = 0u;
				lastHandler.DisplayItem = new object[2] { state.ProcessMethod, values };
				lastHandler.SoftMask = state.ProcessMethod;
				lastHandler.CTM.UpdateFrom(state.CTM);
				renderer.Find(lastHandler, this.settings);
			}
		}

		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SortPartition(PdfRenderingGraphicsState state)
		{
			// Same null test as FreeClient; here DisplayItem is the mask object alone.
			if (state.ProcessMethod != null)
			{
				lastHandler = GenerateMenuItem(PdfRenderCommand.EndSoftMask);
				lastHandler.Flags = 0u;
				lastHandler.DisplayItem = state.ProcessMethod;
				lastHandler.SoftMask = state.ProcessMethod;
				lastHandler.CTM.UpdateFrom(state.CTM);
				renderer.Find(lastHandler, settings);
			}
		}

		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void NavigateStub(PdfRenderingGraphicsState state)
		{
			// Unlike begin and end, this is sent even when ProcessMethod is null, with null as
			// both DisplayItem and SoftMask.
			lastHandler = GenerateMenuItem(PdfRenderCommand.SetSoftMask);
			lastHandler.Flags = 0u;
			lastHandler.DisplayItem = state.ProcessMethod;
			lastHandler.SoftMask = state.ProcessMethod;
			lastHandler.CTM.UpdateFrom(state.CTM);
			renderer.Find(lastHandler, settings);
		}

		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ProcessView(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			this.lastHandler = GenerateMenuItem(PdfRenderCommand.BeginTransparencyGroup);
			this.lastHandler.Flags = 0u;
			// Stored order is group, secondValues, firstValues, the reverse of how the two arrays
			// arrive as parameters.
			this.lastHandler.DisplayItem = new object[3] { group, secondValues, firstValues };
			this.lastHandler.CTM.UpdateFrom(state.CTM);
			// The outer alpha, blend mode and soft mask are recorded on the node, and only there,
			// before the state is reset.
			this.lastHandler.Alpha = state.FillAlpha;
			this.lastHandler.BlendMode = state.BlendMode;
			this.lastHandler.SoftMask = state.ProcessMethod;
			// These resets must come after the copies above, or the node would record alpha 1,
			// Normal and null instead of the outer values; content drawn after this sees the
			// defaults.
			state.FillAlpha = 1.0;
			state.StrokeAlpha = 1.0;
			state.BlendMode = PdfBlendMode.Normal;
			state.ProcessMethod = null;
			this.renderer.Find(this.lastHandler, this.settings);
		}

		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void AddClient(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			lastHandler = GenerateMenuItem(PdfRenderCommand.EndTransparencyGroup);
			lastHandler.Flags = 0u;
			lastHandler.DisplayItem = group;
			// Ending a group uses a new PdfMatrix instead of the state's CTM, and its alpha, blend
			// mode and soft mask come from the state passed at that point.
			lastHandler.CTM = new PdfMatrix();
			lastHandler.Alpha = state.FillAlpha;
			lastHandler.BlendMode = state.BlendMode;
			lastHandler.SoftMask = state.ProcessMethod;
			renderer.Find(lastHandler, this.settings);
		}

		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void InsertXmlFile()
		{
			// Builds a fresh node instead of calling GenerateMenuItem, so lastHandler is replaced
			// and the node holding the constructor's StrokeContext is no longer lastHandler.
			lastHandler = new PdfRenderNode(PdfRenderCommand.ParseComplete);
			renderer.Find(lastHandler, settings);
		}
	}
}
