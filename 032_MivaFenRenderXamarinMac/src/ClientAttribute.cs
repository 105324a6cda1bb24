/*
 * Turns each drawing-state change and painting operation it receives into a PdfRenderNode command
 * and hands it, with the stored settings, to the PdfTileRenderer through DisposeMenuItem. Most
 * methods reuse the single inherited nextPath node: DeleteNetwork stamps the command onto it, and
 * the method then copies the relevant CTM, colour, alpha, blend-mode and soft-mask values from the
 * PdfRenderingGraphicsState before sending it. Any node field a method does not assign keeps
 * whatever value the previous command left there. The clip methods raise state.ClipDepth, and the
 * transparency-group begin method resets alpha, blend mode and soft mask on the shared state after
 * recording them. Flags carry per-command bits: 0x01 for the flag argument, 0x02 for alternate
 * fill mode, 0x04 for flagged shading, 0x08 for a stroked pattern, 0x10 for images, and, for
 * clips, a byte in the top eight bits.
 */
using System;
using System.Linq;
using Foundation;
using CoreGraphics;
using System.ComponentModel;

using MivaFen.Graphics;
using MivaFen.Primitives;
using MivaFen.Internal;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Image;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Builds render commands and forwards each one to the tile renderer as soon as it has been
	/// filled in.
	/// </summary>
	internal class ClientAttribute : SolutionFactory
	{
		#region Fields

		/// <summary>
		/// Passed unchanged alongside every node sent to the renderer.
		/// </summary>
		private PdfRendererSettings settings;
		/// <summary>
		/// Receives every command node this class builds, through DisposeMenuItem.
		/// </summary>
		private PdfTileRenderer renderer;

		#endregion

		#region Constructor

		internal ClientAttribute(PdfTileRenderer renderer, PdfRendererSettings settings)
		{
			this.renderer = renderer;
			this.settings = settings;

			// Created only once, here. The stroke and stroke-clip methods clear and refill this
			// same context on every call instead of allocating a new one.
			this.nextPath.StrokeCtx = new StrokeContext();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Exposes the renderer that receives the commands.
		/// </summary>
		internal PdfTileRenderer ExitReference
		{
			get { return renderer; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns the same nextPath instance with only its Command replaced, so callers mutate and
		/// resend one shared node. Being virtual, a subclass can return a different node.
		/// </summary>
		internal virtual PdfRenderNode DeleteNetwork(PdfRenderCommand command)
		{
			this.nextPath.Command = command;

			return this.nextPath;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ToggleBuilder(PdfRenderingGraphicsState state)
		{
			// Save carries the stroke colour state, blend mode and soft mask in force at the
			// moment of the save.
			this.nextPath = DeleteNetwork(PdfRenderCommand.SaveGraphicsState);

			this.nextPath.Flags = 0x00;
			this.nextPath.DisplayItem = state.ShowToolbox;
			this.nextPath.CTM.UpdateFrom(state.CTM);
			this.nextPath.ColorSpace = state.StrokeColorSpace;
			this.nextPath.Color = state.StrokeColor;
			this.nextPath.Alpha = state.StrokeAlpha;
			this.nextPath.Pattern = state.StrokePattern;
			this.nextPath.BlendMode = state.BlendMode;
			this.nextPath.SoftMask = state.ConnectCommand;

			this.renderer.DisposeMenuItem(this.nextPath, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void InsertNetwork(PdfRenderingGraphicsState state)
		{
			this.nextPath = DeleteNetwork(PdfRenderCommand.RestoreGraphicsState);

			this.nextPath.Flags = 0x00;
			this.nextPath.DisplayItem = state.ShowToolbox;
			this.nextPath.CTM.UpdateFrom(state.CTM);
			this.nextPath.ColorSpace = state.StrokeColorSpace;
			this.nextPath.Color = state.StrokeColor;
			this.nextPath.Alpha = state.StrokeAlpha;
			this.nextPath.Pattern = state.StrokePattern;
			this.nextPath.BlendMode = state.BlendMode;
			this.nextPath.SoftMask = state.ConnectCommand;

			this.renderer.DisposeMenuItem(this.nextPath, this.settings);
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void SearchDeployment(PdfRenderingGraphicsState state)
		{
			// Only the CTM and blend mode are refreshed. Colour, alpha and the other fields stay
			// as the previous command left them.
			this.nextPath = DeleteNetwork(PdfRenderCommand.SetBlendMode);

			this.nextPath.Flags = 0x00;
			this.nextPath.CTM.UpdateFrom(state.CTM);
			this.nextPath.BlendMode = state.BlendMode;

			this.renderer.DisposeMenuItem(this.nextPath, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ClonePackage(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flag)
		{
			this.nextPath = DeleteNetwork(PdfRenderCommand.StrokePath);

			// Reset first so no bit from the previous command survives. The 0x01 bit is set again
			// below only when flag is true.
			this.nextPath.Flags = 0x00;

			// calculate approximate boundary in device coordinate space
			path.InsertNetwork(ref this.nextPath.LLX, ref this.nextPath.LLY, ref this.nextPath.URX, ref this.nextPath.URY);

			// Grows the path box by half the line width, since a stroke reaches that far past the
			// outline. For example, a box of (10,10)-(20,30) with LineWidth 4 gives r = 2 and a
			// box of (8,8)-(22,32).
			double r = state.LineWidth / 2.0;
			this.nextPath.LLX -=  r;
			this.nextPath.LLY -=  r;
			this.nextPath.URX +=  r;
			this.nextPath.URY +=  r;

			double llx, lly;
			// Maps the two padded corners into device space with the current CTM.
			state.CTM.TransformPoint(this.nextPath.LLX , this.nextPath.LLY, out llx, out lly);
			double urx, ury;
			state.CTM.TransformPoint(this.nextPath.URX , this.nextPath.URY, out urx, out ury);

			// A transform that mirrors an axis can swap the corners. For example, a y-flip maps
			// lly=8 to -8 and ury=32 to -32, so min and max restore a lower-left and upper-right
			// order.
			this.nextPath.LLX = System.Math.Min(llx, urx);
			this.nextPath.LLY = System.Math.Min(lly, ury);
			this.nextPath.URX = System.Math.Max(llx, urx);
			this.nextPath.URY = System.Math.Max(lly, ury);

			// create command node
			this.nextPath.DisplayItem = path;
			this.nextPath.CTM.UpdateFrom(state.CTM);
			if (flag)
				this.nextPath.Flags = 0x01;
			this.nextPath.ColorSpace = state.StrokeColorSpace;
			this.nextPath.Color = state.StrokeColor;
			this.nextPath.Alpha = state.StrokeAlpha;
			this.nextPath.Pattern = state.StrokePattern;

			// The context is shared across strokes, so leftover Beg and Seg entries and the
			// counters reset below would otherwise leak into this stroke.
			Array.Clear(this.nextPath.StrokeCtx.Beg, 0, this.nextPath.StrokeCtx.Beg.Length);
			Array.Clear(this.nextPath.StrokeCtx.Seg, 0, this.nextPath.StrokeCtx.Seg.Length);

			this.nextPath.StrokeCtx.LineJoin = state.LineJoin;
			this.nextPath.StrokeCtx.LineCap = state.LineCap;
			this.nextPath.StrokeCtx.LineWidth = state.LineWidth;
			this.nextPath.StrokeCtx.MiterLimit = state.MiterLimit;
			this.nextPath.StrokeCtx.Sn = 0;
			this.nextPath.StrokeCtx.Bn = 0;
			this.nextPath.StrokeCtx.IsDot = false;
			this.nextPath.StrokeCtx.DashPattern = state.DashPattern;
			this.nextPath.StrokeCtx.DashPhase = state.DashPhase;
			this.nextPath.StrokeCtx.Toggle = false;
			this.nextPath.StrokeCtx.Offset = 0; 
			this.nextPath.StrokeCtx.Phase = 0.0;

			this.nextPath.BlendMode = state.BlendMode;
			this.nextPath.SoftMask = state.ConnectCommand;

			this.renderer.DisposeMenuItem(this.nextPath, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void DisconnectPartition(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
		{
			// The fill box is computed like the stroke box but without line-width padding, because
			// a fill has no line width.
			this.nextPath = DeleteNetwork(PdfRenderCommand.FillPath);

			this.nextPath.Flags = 0x00;

			path.InsertNetwork(ref this.nextPath.LLX, ref this.nextPath.LLY, ref this.nextPath.URX, ref this.nextPath.URY);

			double llx, lly;
			state.CTM.TransformPoint(this.nextPath.LLX , this.nextPath.LLY, out llx, out lly);
			double urx, ury;
			state.CTM.TransformPoint(this.nextPath.URX , this.nextPath.URY, out urx, out ury);

			this.nextPath.LLX = System.Math.Min(llx, urx);
			this.nextPath.LLY = System.Math.Min(lly, ury);
			this.nextPath.URX = System.Math.Max(llx, urx);
			this.nextPath.URY = System.Math.Max(lly, ury);

			// create command node
			this.nextPath.DisplayItem = path;
			this.nextPath.CTM.UpdateFrom(state.CTM);
			this.nextPath.ColorSpace = state.FillColorSpace;
			this.nextPath.Color = state.FillColor;
			this.nextPath.Alpha = state.FillAlpha;
			this.nextPath.Pattern = state.FillPattern;
			this.nextPath.BlendMode = state.BlendMode;
			this.nextPath.SoftMask = state.ConnectCommand;

			// Flags are rebuilt here from the arguments. Flag and alternate fill mode together
			// give 0x01 + 0x02 = 0x03.
			this.nextPath.Flags = 0x00;
			if (flag)
				this.nextPath.Flags++;
			if (fillMode == PdfFillMode.Alternate)
				this.nextPath.Flags += 0x02;

			this.renderer.DisposeMenuItem(this.nextPath, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void DisposeMenuItem(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
		{
			// update depth count
			state.ClipDepth += 1;

			// The depth increment above happens before the node is built, so every clip command
			// raises ClipDepth by exactly one on the caller's state.
			this.nextPath = DeleteNetwork(PdfRenderCommand.ClipPath);

			this.nextPath.Flags = 0x00;

			this.nextPath.DisplayItem = path;
			this.nextPath.CTM.UpdateFrom(state.CTM);
			this.nextPath.ColorSpace = state.FillColorSpace;
			this.nextPath.Color = state.FillColor;
			this.nextPath.Alpha = state.FillAlpha;
			this.nextPath.BlendMode = state.BlendMode;
			this.nextPath.SoftMask = state.ConnectCommand;

			// With flag set, the top byte holds the low eight bits of state.UnregisterVector. For
			// example, UnregisterVector = 0x1234 with alternate mode gives 0x02 + 0x01 + (0x34 <<
			// 24) = 0x34000003.
			this.nextPath.Flags = 0x00;
			if (fillMode == PdfFillMode.Alternate)
				this.nextPath.Flags += 0x02;
			if (flag)
			{
				this.nextPath.Flags++;

				uint msb = (uint)(state.UnregisterVector & 0xFF);
				this.nextPath.Flags += msb << 24;
			}

			this.renderer.DisposeMenuItem(this.nextPath, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ProcessBookmark(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			// update depth count
			state.ClipDepth += 1;

			// A stroke clip also raises ClipDepth by one. Unlike the stroked path, it sends no
			// device-space bounding box, and it takes its colour from the stroke state.
			this.nextPath = DeleteNetwork(PdfRenderCommand.ClipStrokePath);

			this.nextPath.Flags = 0x00;

			// create command node
			this.nextPath.DisplayItem = path;
			this.nextPath.CTM.UpdateFrom(state.CTM);
			this.nextPath.ColorSpace = state.StrokeColorSpace;
			this.nextPath.Color = state.StrokeColor;
			this.nextPath.Alpha = state.StrokeAlpha;

			// The shared stroke context is cleared here for the same reason as in the stroking
			// method.
			Array.Clear(this.nextPath.StrokeCtx.Beg, 0, this.nextPath.StrokeCtx.Beg.Length);
			Array.Clear(this.nextPath.StrokeCtx.Seg, 0, this.nextPath.StrokeCtx.Seg.Length);

			this.nextPath.StrokeCtx.LineJoin = state.LineJoin;
			this.nextPath.StrokeCtx.LineCap = state.LineCap;
			this.nextPath.StrokeCtx.LineWidth = state.LineWidth;
			this.nextPath.StrokeCtx.MiterLimit = state.MiterLimit;
			this.nextPath.StrokeCtx.Sn = 0;
			this.nextPath.StrokeCtx.Bn = 0;
			this.nextPath.StrokeCtx.IsDot = false;
			this.nextPath.StrokeCtx.DashPattern = state.DashPattern;
			this.nextPath.StrokeCtx.DashPhase = state.DashPhase;
			this.nextPath.StrokeCtx.Toggle = false;
			this.nextPath.StrokeCtx.Offset = 0; 
			this.nextPath.StrokeCtx.Phase = 0.0;

			this.nextPath.BlendMode = state.BlendMode;
			this.nextPath.SoftMask = state.ConnectCommand;

			this.renderer.DisposeMenuItem(this.nextPath, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void PublishIcon(GraphicShading shading, PdfRenderingGraphicsState state, bool flag, bool stroke)
		{
			// Shading uses the stroke or fill alpha depending on the stroke argument. Colour,
			// colour space and pattern are left as the previous command set them.
			this.nextPath = DeleteNetwork(PdfRenderCommand.FillShading);

			this.nextPath.Flags = 0x00;

			// create command node
			this.nextPath.DisplayItem = shading;
			this.nextPath.CTM.UpdateFrom(state.CTM);
			this.nextPath.Alpha = stroke ? state.StrokeAlpha : state.FillAlpha;
			this.nextPath.BlendMode = state.BlendMode;
			this.nextPath.SoftMask = state.ConnectCommand;

			// The 0x04 bit is set only when flag is true.
			if (flag)
				this.nextPath.Flags += 0x04;

			this.renderer.DisposeMenuItem(this.nextPath, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void InsertResource(GraphicImage image, PdfRenderingGraphicsState state)
		{
			// Image nodes carry only the fill alpha, blend mode and soft mask as state.
			this.nextPath = DeleteNetwork(PdfRenderCommand.FillImage);

			this.nextPath.Flags = 0x00;

			// create command node
			this.nextPath.DisplayItem = image;
			this.nextPath.CTM.UpdateFrom(state.CTM);
			this.nextPath.Alpha = state.FillAlpha;
			this.nextPath.BlendMode = state.BlendMode;
			this.nextPath.SoftMask = state.ConnectCommand;
			// The 0x10 bit is set on every FillImage node.
			this.nextPath.Flags |= 0x10;

			this.renderer.DisposeMenuItem(this.nextPath, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void SplitVector(GraphicImage image, PdfRenderingGraphicsState state)
		{
			// Unlike FillImage, the mask command carries the fill colour space, colour and pattern
			// as well as the fill alpha.
			this.nextPath = DeleteNetwork(PdfRenderCommand.FillImageMask);

			this.nextPath.Flags = 0x00;

			// create command node
			this.nextPath.DisplayItem = image;
			this.nextPath.CTM.UpdateFrom(state.CTM);
			this.nextPath.ColorSpace = state.FillColorSpace;
			this.nextPath.Color = state.FillColor;
			this.nextPath.Alpha = state.FillAlpha;
			this.nextPath.Pattern = state.FillPattern;
			this.nextPath.BlendMode = state.BlendMode;
			this.nextPath.SoftMask = state.ConnectCommand;

			this.renderer.DisposeMenuItem(this.nextPath, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void OrderBuilder(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			// A pattern tile start carries only the pattern, CTM and soft mask.
			this.nextPath = DeleteNetwork(PdfRenderCommand.BeginPatternTile);

			this.nextPath.Flags = 0x00;

			// create command node
			this.nextPath.DisplayItem = pattern;
			this.nextPath.CTM.UpdateFrom(state.CTM);
			this.nextPath.SoftMask = state.ConnectCommand;

			this.renderer.DisposeMenuItem(this.nextPath, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void OrderServer(GraphicPattern pattern)
		{
			// No graphics state is passed in, so the node gets the pattern and a newly constructed
			// default PdfMatrix rather than a copy of a state CTM.
			this.nextPath = DeleteNetwork(PdfRenderCommand.EndPatternTile);

			this.nextPath.Flags = 0x00;

			// create command node
			this.nextPath.DisplayItem = pattern;
			this.nextPath.CTM = new PdfMatrix();

			this.renderer.DisposeMenuItem(this.nextPath, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ResolveConnection(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool stroke)
		{
			// Flags is assigned directly rather than reset first. Its value is 8 for a stroked
			// pattern and 0 for a filled one.
			this.nextPath = DeleteNetwork(PdfRenderCommand.RenderPattern);

			// The item is a two-element array in the order path, then pattern. The pattern is the
			// stroke pattern when stroke is true and the fill pattern otherwise.
			this.nextPath.DisplayItem = new object[] { path, stroke ? state.StrokePattern : state.FillPattern };
			this.nextPath.CTM.UpdateFrom(state.CTM);
			this.nextPath.Flags = stroke ? 8u : 0u;
			this.nextPath.Alpha = stroke ? state.StrokeAlpha : state.FillAlpha;
			this.nextPath.SoftMask = state.ConnectCommand;
			this.renderer.DisposeMenuItem(this.nextPath, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void UpdatePath(double[] values, PdfRenderingGraphicsState state)
		{
			// if there is no existing rendered transparency group, 
			// then nothing needs to be converted to an alpha mask
			if (state.ConnectCommand != null)
			{
				this.nextPath = DeleteNetwork(PdfRenderCommand.BeginSoftMask);

				this.nextPath.Flags = 0x00;

				// The item is an array of the current soft-mask object followed by the values
				// array.
				this.nextPath.DisplayItem = new object[] { state.ConnectCommand, values };
				this.nextPath.SoftMask = state.ConnectCommand;
				this.nextPath.CTM.UpdateFrom(state.CTM);

				this.renderer.DisposeMenuItem(this.nextPath, this.settings);
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ChangeDrive(PdfRenderingGraphicsState state)
		{
			// if there is no existing rendered transparency group, 
			// then there is no soft mask to end
			if (state.ConnectCommand != null)
			{
				// Issued only when a soft-mask object exists, mirroring the begin method above.
				this.nextPath = DeleteNetwork(PdfRenderCommand.EndSoftMask);

				this.nextPath.Flags = 0x00;

				this.nextPath.DisplayItem = state.ConnectCommand;
				this.nextPath.SoftMask = state.ConnectCommand;
				this.nextPath.CTM.UpdateFrom(state.CTM);

				this.renderer.DisposeMenuItem(this.nextPath, settings);
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ResolveMenu(PdfRenderingGraphicsState state)
		{
			// Unlike the begin and end soft-mask commands, this one is sent without a null check,
			// so it can carry a null item and a null mask.
			this.nextPath = DeleteNetwork(PdfRenderCommand.SetSoftMask);

			this.nextPath.Flags = 0x00;

			this.nextPath.DisplayItem = state.ConnectCommand;
			this.nextPath.SoftMask = state.ConnectCommand;
			this.nextPath.CTM.UpdateFrom(state.CTM);

			this.renderer.DisposeMenuItem(this.nextPath, settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ChangeMenu(double[] firstArray, double[] secondArray, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			// The node records the alpha, blend mode and soft mask in force outside the group
			// before the state reset below. Swapping that order would send 1.0, Normal and null
			// instead.
			this.nextPath = DeleteNetwork(PdfRenderCommand.BeginTransparencyGroup);

			this.nextPath.Flags = 0x00;

			// The item array order is group, then secondArray, then firstArray, which is the
			// reverse of the parameter order.
			this.nextPath.DisplayItem = new object[] { group, secondArray, firstArray };
			this.nextPath.CTM.UpdateFrom(state.CTM);
			this.nextPath.Alpha = state.FillAlpha;
			this.nextPath.BlendMode = state.BlendMode;
			this.nextPath.SoftMask = state.ConnectCommand;

			// update state for group begin
			state.FillAlpha = 1.0;
			state.StrokeAlpha = 1.0;
			state.BlendMode = PdfBlendMode.Normal;
			state.ConnectCommand = null;

			this.renderer.DisposeMenuItem(this.nextPath, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void GeneratePlugin(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			// Records the alpha, blend mode and soft mask found on the state when the group ends,
			// with a fresh default matrix as CTM.
			this.nextPath = DeleteNetwork(PdfRenderCommand.EndTransparencyGroup);

			this.nextPath.Flags = 0x00;

			this.nextPath.DisplayItem = group;
			this.nextPath.CTM = new PdfMatrix();
			this.nextPath.Alpha = state.FillAlpha;
			this.nextPath.BlendMode = state.BlendMode;
			this.nextPath.SoftMask = state.ConnectCommand;

			this.renderer.DisposeMenuItem(this.nextPath, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void AllocateConfig()
		{
			// Built as a new node instead of through DeleteNetwork, so it carries none of the
			// state left on the shared node. From here on nextPath refers to this new node.
			this.nextPath = new PdfRenderNode(PdfRenderCommand.ParseComplete);

			this.renderer.DisposeMenuItem(this.nextPath, this.settings);
		}

		#endregion
	}
}
