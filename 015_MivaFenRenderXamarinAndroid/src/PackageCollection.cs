/*
 * Turns drawing callbacks from the ImageInvoker base into PdfRenderNode commands and hands each
 * one to the PdfTileRenderer along with the settings. Every method except CopyGroup gets the
 * shared nextGenerator through SplitTemplate. It fills in the fields that command needs from the
 * PdfRenderingGraphicsState and then calls renderer.EnableContext. One node object is reused, so
 * any field a method does not assign keeps the value left by the previous command. Flags packs
 * per-command bits, and the stroke and fill paths also compute a device-space bounding box from
 * the path's box and the CTM.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using Debug=System.Diagnostics.Debug;

namespace MivaFen.Render.Xamarin.Android
{
	internal class PackageCollection: ImageInvoker
	{
		/// <summary>
		/// Passed unchanged as the second argument of every renderer.EnableContext call made here.
		/// </summary>
		private PdfRendererSettings settings;
		/// <summary>
		/// Receives every node built by this class; TestPane returns this same instance.
		/// </summary>
		private PdfTileRenderer renderer;
		
		internal PackageCollection(PdfTileRenderer tileRenderer, PdfRendererSettings settings)
		{
			renderer = tileRenderer;
			this.settings = settings;
			// The reused node gets its StrokeContext once, here. The stroke methods clear and
			// refill this context in place rather than allocating a new one per call.
			nextGenerator.StrokeCtx = new StrokeContext();
		}

		internal PdfTileRenderer TestPane
		{
			get
			{
				return renderer;
			}
		}
		
		/// <summary>
		/// Does not allocate: it stamps the command on the current nextGenerator and returns that
		/// same object. Callers that assign the result back to nextGenerator therefore keep the
		/// same instance. Being virtual, an override may return a different node.
		/// </summary>
		internal virtual PdfRenderNode SplitTemplate(PdfRenderCommand command)
		{
			nextGenerator.Command = command;
			return nextGenerator;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ExtractRegistry(PdfRenderingGraphicsState state)
		{
			// Save and restore carry the stroke-side colour space, colour, alpha and pattern, plus
			// blend mode and soft mask. DisplayItem is taken from state.BatchBuildTeltanex rather
			// than a path.
			nextGenerator = SplitTemplate(PdfRenderCommand.SaveGraphicsState);
			nextGenerator.Flags = 0;
			nextGenerator.DisplayItem = state.BatchBuildTeltanex;
			nextGenerator.CTM.UpdateFrom(state.CTM);
			nextGenerator.ColorSpace = state.StrokeColorSpace;
			nextGenerator.Color = state.StrokeColor;
			nextGenerator.Alpha = state.StrokeAlpha;
			nextGenerator.Pattern = state.StrokePattern;
			nextGenerator.BlendMode = state.BlendMode;
			nextGenerator.SoftMask = state.ResolveDockingPane;
			renderer.EnableContext(nextGenerator, settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void PrintFile(PdfRenderingGraphicsState state)
		{
			// Same fields as the save command in ExtractRegistry; only the command differs.
			nextGenerator = SplitTemplate(PdfRenderCommand.RestoreGraphicsState);
			nextGenerator.Flags = 0;
			nextGenerator.DisplayItem = state.BatchBuildTeltanex;
			nextGenerator.CTM.UpdateFrom(state.CTM);
			nextGenerator.ColorSpace = state.StrokeColorSpace;
			nextGenerator.Color = state.StrokeColor;
			nextGenerator.Alpha = state.StrokeAlpha;
			nextGenerator.Pattern = state.StrokePattern;
			nextGenerator.BlendMode = state.BlendMode;
			nextGenerator.SoftMask = state.ResolveDockingPane;
			renderer.EnableContext(nextGenerator, settings);
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void IncreaseAspect(PdfRenderingGraphicsState state)
		{
			// Only Flags, CTM and BlendMode are refreshed. Colour, alpha, pattern, soft mask and
			// DisplayItem keep whatever the previous command left on the shared node.
			nextGenerator = SplitTemplate(PdfRenderCommand.SetBlendMode);
			nextGenerator.Flags = 0;
			nextGenerator.CTM.UpdateFrom(state.CTM);
			nextGenerator.BlendMode = state.BlendMode;
			renderer.EnableContext(nextGenerator, settings);
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void UncheckPlugin(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool markFlag)
		{
			nextGenerator = SplitTemplate(PdfRenderCommand.StrokePath);
			nextGenerator.Flags = 0;
			// The path writes its own user-space box into the four fields by reference; the corner
			// transform below then replaces them with device-space values.
			path.PrintFile(ref nextGenerator.LLX, ref nextGenerator.LLY, ref nextGenerator.URX, ref nextGenerator.URY);
			// Pads the box by half the line width so the stroke's outer edge is covered. For
			// example, a box of 0,0 to 10,10 with LineWidth 4 becomes -2,-2 to 12,12 before the
			// CTM is applied.
			double halfWidth = state.LineWidth / 2;
			nextGenerator.LLX -= halfWidth;
			nextGenerator.LLY -= halfWidth;
			nextGenerator.URX += halfWidth;
			nextGenerator.URY += halfWidth;
			double x1 = 0;
			double y1 = 0;
			// All four corners are transformed. Min and max then reorder them, so a
			// flipping CTM (for example y scaled by -1) still gives LLX <= URX and LLY <= URY.
			state.CTM.TransformPoint(nextGenerator.LLX, nextGenerator.LLY, out x1, out y1);
			double x2 = 0;
			double y2 = 0;
			state.CTM.TransformPoint(nextGenerator.URX, nextGenerator.URY, out x2, out y2);
			double x3 = 0;
			double y3 = 0;
			state.CTM.TransformPoint(nextGenerator.LLX, nextGenerator.URY, out x3, out y3);
			double x4 = 0;
			double y4 = 0;
			state.CTM.TransformPoint(nextGenerator.URX, nextGenerator.LLY, out x4, out y4);
			nextGenerator.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
			nextGenerator.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
			nextGenerator.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
			nextGenerator.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));
			nextGenerator.DisplayItem = path;
			nextGenerator.CTM.UpdateFrom(state.CTM);
			// Flags was zeroed at the start of the method, so it ends up as 1 when markFlag is set
			// and 0 otherwise.
			if (markFlag) nextGenerator.Flags = 1;
			nextGenerator.ColorSpace = state.StrokeColorSpace;
			nextGenerator.Color = state.StrokeColor;
			nextGenerator.Alpha = state.StrokeAlpha;
			nextGenerator.Pattern = state.StrokePattern;
			// Beg and Seg are cleared in place, and the counters, Toggle, IsDot, Offset and Phase
			// are reset. This keeps any progress from the previous stroke on this shared context
			// from carrying into this one.
			Array.Clear(nextGenerator.StrokeCtx.Beg, 0, nextGenerator.StrokeCtx.Beg.Length);
			Array.Clear(nextGenerator.StrokeCtx.Seg, 0, nextGenerator.StrokeCtx.Seg.Length);
			nextGenerator.StrokeCtx.LineJoin = state.LineJoin;
			nextGenerator.StrokeCtx.LineCap = state.LineCap;
			nextGenerator.StrokeCtx.LineWidth = state.LineWidth;
			nextGenerator.StrokeCtx.MiterLimit = state.MiterLimit;
			nextGenerator.StrokeCtx.Sn = 0;
			nextGenerator.StrokeCtx.Bn = 0;
			nextGenerator.StrokeCtx.IsDot = false;
			nextGenerator.StrokeCtx.DashPattern = state.DashPattern;
			nextGenerator.StrokeCtx.DashPhase = state.DashPhase;
			nextGenerator.StrokeCtx.Toggle = false;
			nextGenerator.StrokeCtx.Offset = 0;
			nextGenerator.StrokeCtx.Phase = 0;
			nextGenerator.BlendMode = state.BlendMode;
			nextGenerator.SoftMask = state.ResolveDockingPane;
			renderer.EnableContext(nextGenerator, settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void CloseEditor(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool markFlag)
		{
			nextGenerator = SplitTemplate(PdfRenderCommand.FillPath);
			nextGenerator.Flags = 0;
			// Same box and corner transform as the stroke path, but without line-width padding,
			// since a fill stays inside the path's box.
			path.PrintFile(ref nextGenerator.LLX, ref nextGenerator.LLY, ref nextGenerator.URX, ref nextGenerator.URY);
			double x1 = 0;
			double y1 = 0;
			state.CTM.TransformPoint(nextGenerator.LLX, nextGenerator.LLY, out x1, out y1);
			double x2 = 0;
			double y2 = 0;
			state.CTM.TransformPoint(nextGenerator.URX, nextGenerator.URY, out x2, out y2);
			double x3 = 0;
			double y3 = 0;
			state.CTM.TransformPoint(nextGenerator.LLX, nextGenerator.URY, out x3, out y3);
			double x4 = 0;
			double y4 = 0;
			state.CTM.TransformPoint(nextGenerator.URX, nextGenerator.LLY, out x4, out y4);
			nextGenerator.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
			nextGenerator.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
			nextGenerator.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
			nextGenerator.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));
			nextGenerator.DisplayItem = path;
			nextGenerator.CTM.UpdateFrom(state.CTM);
			nextGenerator.ColorSpace = state.FillColorSpace;
			nextGenerator.Color = state.FillColor;
			nextGenerator.Alpha = state.FillAlpha;
			nextGenerator.Pattern = state.FillPattern;
			nextGenerator.BlendMode = state.BlendMode;
			nextGenerator.SoftMask = state.ResolveDockingPane;
			// Flags is rebuilt from zero here, with bit value 1 for markFlag and 2 for the
			// even-odd rule. For example, markFlag with EvenOddRule gives 3, and the nonzero rule
			// without markFlag gives 0.
			nextGenerator.Flags = 0;
			if (markFlag) nextGenerator.Flags++;
			if (fillMode == PdfFillMode.EvenOddRule) nextGenerator.Flags += 2;
			renderer.EnableContext(nextGenerator, settings);
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void EnableContext(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool markFlag)
		{
			// Each filled-clip command raises state.ClipDepth by one before the node is built;
			// ConnectIcon does the same for stroked clips. No bounding box is computed for clips.
			state.ClipDepth++;
			nextGenerator = SplitTemplate(PdfRenderCommand.ClipPath);
			nextGenerator.Flags = 0;
			nextGenerator.DisplayItem = path;
			nextGenerator.CTM.UpdateFrom(state.CTM);
			nextGenerator.ColorSpace = state.FillColorSpace;
			nextGenerator.Color = state.FillColor;
			nextGenerator.Alpha = state.FillAlpha;
			nextGenerator.BlendMode = state.BlendMode;
			nextGenerator.SoftMask = state.ResolveDockingPane;
			nextGenerator.Flags = 0;
			if (fillMode == PdfFillMode.EvenOddRule) nextGenerator.Flags += 2;
			if (markFlag)
			{
				nextGenerator.Flags += 1;
				// Only the low byte of state.UnregisterMethod is kept and shifted into the top
				// byte of Flags. For example, 0x1234 gives 0x34000000, and with EvenOddRule the
				// final Flags is 0x34000003.
				uint clipValue = (uint)(state.UnregisterMethod & 0xFF);
				nextGenerator.Flags += clipValue << 24;
			}
			renderer.EnableContext(nextGenerator, settings);
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ConnectIcon(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			state.ClipDepth++;
			// Stroked clip: it uses the stroke colour fields and resets the StrokeContext exactly
			// as UncheckPlugin does, but it takes no bounding box and no markFlag.
			nextGenerator = SplitTemplate(PdfRenderCommand.ClipStrokePath);
			nextGenerator.Flags = 0;
			nextGenerator.DisplayItem = path;
			nextGenerator.CTM.UpdateFrom(state.CTM);
			nextGenerator.ColorSpace = state.StrokeColorSpace;
			nextGenerator.Color = state.StrokeColor;
			nextGenerator.Alpha = state.StrokeAlpha;
			Array.Clear(nextGenerator.StrokeCtx.Beg, 0, nextGenerator.StrokeCtx.Beg.Length);
			Array.Clear(nextGenerator.StrokeCtx.Seg, 0, nextGenerator.StrokeCtx.Seg.Length);
			nextGenerator.StrokeCtx.LineJoin = state.LineJoin;
			nextGenerator.StrokeCtx.LineCap = state.LineCap;
			nextGenerator.StrokeCtx.LineWidth = state.LineWidth;
			nextGenerator.StrokeCtx.MiterLimit = state.MiterLimit;
			nextGenerator.StrokeCtx.Sn = 0;
			nextGenerator.StrokeCtx.Bn = 0;
			nextGenerator.StrokeCtx.IsDot = false;
			nextGenerator.StrokeCtx.DashPattern = state.DashPattern;
			nextGenerator.StrokeCtx.DashPhase = state.DashPhase;
			nextGenerator.StrokeCtx.Toggle = false;
			nextGenerator.StrokeCtx.Offset = 0;
			nextGenerator.StrokeCtx.Phase = 0;
			nextGenerator.BlendMode = state.BlendMode;
			nextGenerator.SoftMask = state.ResolveDockingPane;
			renderer.EnableContext(nextGenerator, settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ShowDialog(GraphicShading shading, PdfRenderingGraphicsState state, bool markFlag, bool useStroke)
		{
			nextGenerator = SplitTemplate(PdfRenderCommand.FillShading);
			nextGenerator.Flags = 0;
			nextGenerator.DisplayItem = shading;
			nextGenerator.CTM.UpdateFrom(state.CTM);
			// No colour or pattern is set for shading; only the alpha is picked, from the stroke
			// or fill side according to useStroke.
			nextGenerator.Alpha = (useStroke) ? (state.StrokeAlpha) : (state.FillAlpha);
			nextGenerator.BlendMode = state.BlendMode;
			nextGenerator.SoftMask = state.ResolveDockingPane;
			// For shading, markFlag sets bit value 4, not the 1 that the stroke, fill and clip
			// commands use.
			if (markFlag) nextGenerator.Flags += 4;
			renderer.EnableContext(nextGenerator, settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void DisconnectNode(GraphicImage image, PdfRenderingGraphicsState state)
		{
			nextGenerator = SplitTemplate(PdfRenderCommand.FillImage);
			nextGenerator.Flags = 0;
			nextGenerator.DisplayItem = image;
			nextGenerator.CTM.UpdateFrom(state.CTM);
			nextGenerator.Alpha = state.FillAlpha;
			nextGenerator.BlendMode = state.BlendMode;
			nextGenerator.SoftMask = state.ResolveDockingPane;
			// FillImage always carries 0x10 in Flags. FillImageMask, by contrast, keeps Flags at 0
			// but takes the fill colour space, colour and pattern.
			nextGenerator.Flags |= 0x10;
			renderer.EnableContext(nextGenerator, settings);
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void EditSymbol(GraphicImage image, PdfRenderingGraphicsState state)
		{
			nextGenerator = SplitTemplate(PdfRenderCommand.FillImageMask);
			nextGenerator.Flags = 0;
			nextGenerator.DisplayItem = image;
			nextGenerator.CTM.UpdateFrom(state.CTM);
			nextGenerator.ColorSpace = state.FillColorSpace;
			nextGenerator.Color = state.FillColor;
			nextGenerator.Alpha = state.FillAlpha;
			nextGenerator.Pattern = state.FillPattern;
			nextGenerator.BlendMode = state.BlendMode;
			nextGenerator.SoftMask = state.ResolveDockingPane;
			renderer.EnableContext(nextGenerator, settings);
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void Find(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			// Beginning a pattern tile sets only DisplayItem, CTM and soft mask; the colour fields
			// stay as the last command left them.
			nextGenerator = SplitTemplate(PdfRenderCommand.BeginPatternTile);
			nextGenerator.Flags = 0;
			nextGenerator.DisplayItem = pattern;
			nextGenerator.CTM.UpdateFrom(state.CTM);
			nextGenerator.SoftMask = state.ResolveDockingPane;
			renderer.EnableContext(nextGenerator, settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void RemoveWindow(GraphicPattern pattern)
		{
			nextGenerator = SplitTemplate(PdfRenderCommand.EndPatternTile);
			nextGenerator.Flags = 0;
			nextGenerator.DisplayItem = pattern;
			// The node's matrix object is replaced here instead of being filled from a state.
			// Later UpdateFrom calls on nextGenerator.CTM then write into this new matrix.
			nextGenerator.CTM = new PdfMatrix();
			renderer.EnableContext(nextGenerator, settings);
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void GeneratePartition(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool useStroke)
		{
			nextGenerator = SplitTemplate(PdfRenderCommand.RenderPattern);
			// The receiver gets a two-element array of the path followed by the stroke or fill
			// pattern, chosen by useStroke.
			nextGenerator.DisplayItem = new object[] { path, (useStroke) ? (state.StrokePattern) : (state.FillPattern) };
			nextGenerator.CTM.UpdateFrom(state.CTM);
			// Flags is assigned outright, 8 for stroke and 0 for fill, so no earlier bits survive.
			nextGenerator.Flags = (uint)((useStroke) ? (8) : (0));
			nextGenerator.Alpha = (useStroke) ? (state.StrokeAlpha) : (state.FillAlpha);
			nextGenerator.SoftMask = state.ResolveDockingPane;
			renderer.EnableContext(nextGenerator, settings);
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void QuoteDomain(double[] values, PdfRenderingGraphicsState state)
		{
			// With no soft mask in the state nothing is emitted at all; ExtractControl follows the
			// same rule for the end command.
			if (state.ResolveDockingPane != null)
			{
				nextGenerator = SplitTemplate(PdfRenderCommand.BeginSoftMask);
				nextGenerator.Flags = 0;
				nextGenerator.DisplayItem = new object[] { state.ResolveDockingPane, values };
				nextGenerator.SoftMask = state.ResolveDockingPane;
				nextGenerator.CTM.UpdateFrom(state.CTM);
				renderer.EnableContext(nextGenerator, settings);
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ExtractControl(PdfRenderingGraphicsState state)
		{
			if (state.ResolveDockingPane != null)
			{
				nextGenerator = SplitTemplate(PdfRenderCommand.EndSoftMask);
				nextGenerator.Flags = 0;
				nextGenerator.DisplayItem = state.ResolveDockingPane;
				nextGenerator.SoftMask = state.ResolveDockingPane;
				nextGenerator.CTM.UpdateFrom(state.CTM);
				renderer.EnableContext(nextGenerator, settings);
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void JoinProcess(PdfRenderingGraphicsState state)
		{
			// Unlike the begin and end soft-mask commands, this one is emitted even when
			// state.ResolveDockingPane is null.
			nextGenerator = SplitTemplate(PdfRenderCommand.SetSoftMask);
			nextGenerator.Flags = 0;
			nextGenerator.DisplayItem = state.ResolveDockingPane;
			nextGenerator.SoftMask = state.ResolveDockingPane;
			nextGenerator.CTM.UpdateFrom(state.CTM);
			renderer.EnableContext(nextGenerator, settings);
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void QuoteDrive(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			nextGenerator = SplitTemplate(PdfRenderCommand.BeginTransparencyGroup);
			nextGenerator.Flags = 0;
			// The element order is group, then secondValues, then firstValues, which is the
			// reverse of the parameter order.
			nextGenerator.DisplayItem = new object[] { group, secondValues, firstValues };
			nextGenerator.CTM.UpdateFrom(state.CTM);
			nextGenerator.Alpha = state.FillAlpha;
			nextGenerator.BlendMode = state.BlendMode;
			nextGenerator.SoftMask = state.ResolveDockingPane;
			// The node has already captured the state's alpha, blend mode and soft mask. Commands
			// issued after this see alpha 1, Normal blending and no soft mask, so this reset must
			// stay after those captures.
			state.FillAlpha = 1;
			state.StrokeAlpha = 1;
			state.BlendMode = PdfBlendMode.Normal;
			state.ResolveDockingPane = null;
			renderer.EnableContext(nextGenerator, settings);
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void EnableSymbol(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			nextGenerator = SplitTemplate(PdfRenderCommand.EndTransparencyGroup);
			nextGenerator.Flags = 0;
			nextGenerator.DisplayItem = group;
			// Like RemoveWindow, this replaces the node's matrix object rather than copying the
			// state's CTM.
			nextGenerator.CTM = new PdfMatrix();
			nextGenerator.Alpha = state.FillAlpha;
			nextGenerator.BlendMode = state.BlendMode;
			nextGenerator.SoftMask = state.ResolveDockingPane;
			renderer.EnableContext(nextGenerator, settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void CopyGroup()
		{
			// A fresh node replaces nextGenerator instead of going through SplitTemplate; only its
			// command is given here.
			nextGenerator = new PdfRenderNode(PdfRenderCommand.ParseComplete);
			renderer.EnableContext(nextGenerator, settings);
		}
	}
}
