/*
 * Turns each graphics operation reported through the FileConverter overrides into a PdfRenderNode
 * and passes it, with the stored settings, to the tile renderer's DeletePlugin. Every override
 * follows one pattern. UpdatePlugin stamps a command on the node held in userDataDisposed, and the
 * method copies the CTM, colour, alpha, pattern, blend mode and soft mask it needs from the
 * current graphics state. It then packs options into Flags and forwards the node. The base
 * UpdatePlugin reuses one node for every command, so any field a method leaves unset keeps the
 * previous command's value. Clip operations also raise state.ClipDepth, beginning a transparency
 * group resets the state's alpha, blend mode and soft mask, and JoinAssistant sends a newly
 * created ParseComplete node.
 */
using System;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
	
	/// <summary>
	/// Draws nothing itself; its only state is the renderer, the settings and the reused node.
	/// </summary>
	internal class PluginScope : FileConverter
	{
		/// <summary>
		/// Passed unchanged to the renderer alongside every node.
		/// </summary>
		private PdfRendererSettings settings;

		/// <summary>
		/// Receives every node produced here; also exposed through ExtractMethod.
		/// </summary>
		private PdfTileRenderer renderer;

		internal PluginScope(PdfTileRenderer renderer, PdfRendererSettings settings)
		{
			this.renderer = renderer;
			this.settings = settings;
			// Gives the shared node one StrokeContext, which the stroke methods clear and refill
			// for each stroke instead of allocating a new one.
			userDataDisposed.StrokeCtx = new StrokeContext();
		}

		/// <summary>
		/// Read-only access to the renderer given at construction.
		/// </summary>
		internal PdfTileRenderer ExtractMethod => renderer;

		/// <summary>
		/// Sets the command on the shared node and returns that same instance, so each call
		/// overwrites the previous command's node; callers store the result back into
		/// userDataDisposed, so an override returning a different node replaces it.
		/// </summary>
		internal virtual PdfRenderNode UpdatePlugin(PdfRenderCommand command)
		{
			userDataDisposed.Command = command;
			return userDataDisposed;
		}

		/// <summary>
		/// Emits SaveGraphicsState carrying the stroke-side colour space, colour, alpha and pattern
		/// plus blend mode and soft mask; fill colour is not carried.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void UpdateFile(PdfRenderingGraphicsState state)
		{
			userDataDisposed = UpdatePlugin(PdfRenderCommand.SaveGraphicsState);
			userDataDisposed.Flags = 0u;
			userDataDisposed.DisplayItem = state.FindAspect;
			userDataDisposed.CTM.UpdateFrom(state.CTM);
			userDataDisposed.ColorSpace = state.StrokeColorSpace;
			userDataDisposed.Color = state.StrokeColor;
			userDataDisposed.Alpha = state.StrokeAlpha;
			userDataDisposed.Pattern = state.StrokePattern;
			userDataDisposed.BlendMode = state.BlendMode;
			userDataDisposed.SoftMask = state.AddDevice;
			renderer.DeletePlugin(userDataDisposed, settings);
		}

		/// <summary>
		/// Copies the same fields as the save case, read from the state passed in for the restore.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void InsertTreeNode(PdfRenderingGraphicsState state)
		{
			userDataDisposed = UpdatePlugin(PdfRenderCommand.RestoreGraphicsState);
			userDataDisposed.Flags = 0u;
			userDataDisposed.DisplayItem = state.FindAspect;
			userDataDisposed.CTM.UpdateFrom(state.CTM);
			userDataDisposed.ColorSpace = state.StrokeColorSpace;
			userDataDisposed.Color = state.StrokeColor;
			userDataDisposed.Alpha = state.StrokeAlpha;
			userDataDisposed.Pattern = state.StrokePattern;
			userDataDisposed.BlendMode = state.BlendMode;
			userDataDisposed.SoftMask = state.AddDevice;
			renderer.DeletePlugin(userDataDisposed, settings);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ProcessCommand(PdfRenderingGraphicsState state)
		{
			// Only the CTM and blend mode are refreshed; colour, pattern and soft mask keep
			// whatever the previous command left on the shared node.
			userDataDisposed = UpdatePlugin(PdfRenderCommand.SetBlendMode);
			userDataDisposed.Flags = 0u;
			userDataDisposed.CTM.UpdateFrom(state.CTM);
			userDataDisposed.BlendMode = state.BlendMode;
			renderer.DeletePlugin(userDataDisposed, settings);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void SearchAssistant(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool setFlag)
		{
			userDataDisposed = UpdatePlugin(PdfRenderCommand.StrokePath);
			userDataDisposed.Flags = 0u;
			// Writes the path's bounds into the node's corner fields in path space, before the CTM
			// is applied.
			path.InsertTreeNode(ref userDataDisposed.LLX, ref userDataDisposed.LLY, ref userDataDisposed.URX, ref userDataDisposed.URY);
			// Pads by half the line width on every side. Example: bounds (0,0)-(10,4) with width 2
			// become (-1,-1)-(11,5).
			double num = state.LineWidth / 2.0;
			userDataDisposed.LLX -= num;
			userDataDisposed.LLY -= num;
			userDataDisposed.URX += num;
			userDataDisposed.URY += num;
			// Only these two corner points are transformed, and min/max reorders them because a
			// flipping CTM can swap them. Continuing the example with a CTM that negates y, the
			// corners map to (-1,1) and (11,-5), giving LL (-1,-5) and UR (11,1).
			state.CTM.TransformPoint(userDataDisposed.LLX, userDataDisposed.LLY, out var ox, out var oy);
			state.CTM.TransformPoint(userDataDisposed.URX, userDataDisposed.URY, out var ox2, out var oy2);
			userDataDisposed.LLX = Math.Min(ox, ox2);
			userDataDisposed.LLY = Math.Min(oy, oy2);
			userDataDisposed.URX = Math.Max(ox, ox2);
			userDataDisposed.URY = Math.Max(oy, oy2);
			userDataDisposed.DisplayItem = path;
			userDataDisposed.CTM.UpdateFrom(state.CTM);
			// Value 1 in Flags records setFlag for strokes.
			if (setFlag)
			{
				userDataDisposed.Flags = 1u;
			}
			userDataDisposed.ColorSpace = state.StrokeColorSpace;
			userDataDisposed.Color = state.StrokeColor;
			userDataDisposed.Alpha = state.StrokeAlpha;
			userDataDisposed.Pattern = state.StrokePattern;
			// The stroke context is reused across strokes, so its arrays are zeroed and its
			// counters, dot flag, toggle, offset and phase reset before the new line style and
			// dash settings are copied in.
			Array.Clear(userDataDisposed.StrokeCtx.Beg, 0, userDataDisposed.StrokeCtx.Beg.Length);
			Array.Clear(userDataDisposed.StrokeCtx.Seg, 0, userDataDisposed.StrokeCtx.Seg.Length);
			userDataDisposed.StrokeCtx.LineJoin = state.LineJoin;
			userDataDisposed.StrokeCtx.LineCap = state.LineCap;
			userDataDisposed.StrokeCtx.LineWidth = state.LineWidth;
			userDataDisposed.StrokeCtx.MiterLimit = state.MiterLimit;
			userDataDisposed.StrokeCtx.Sn = 0;
			userDataDisposed.StrokeCtx.Bn = 0;
			userDataDisposed.StrokeCtx.IsDot = false;
			userDataDisposed.StrokeCtx.DashPattern = state.DashPattern;
			userDataDisposed.StrokeCtx.DashPhase = state.DashPhase;
			userDataDisposed.StrokeCtx.Toggle = false;
			userDataDisposed.StrokeCtx.Offset = 0;
			userDataDisposed.StrokeCtx.Phase = 0.0;
			userDataDisposed.BlendMode = state.BlendMode;
			userDataDisposed.SoftMask = state.AddDevice;
			this.renderer.DeletePlugin(userDataDisposed, this.settings);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ChangeAction(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool setFlag)
		{
			this.userDataDisposed = UpdatePlugin(PdfRenderCommand.FillPath);
			this.userDataDisposed.Flags = 0u;
			// Same bounds computation as a stroke but without line-width padding, and with fill
			// colour, alpha and pattern.
			path.InsertTreeNode(ref this.userDataDisposed.LLX, ref this.userDataDisposed.LLY, ref this.userDataDisposed.URX, ref this.userDataDisposed.URY);
			state.CTM.TransformPoint(this.userDataDisposed.LLX, this.userDataDisposed.LLY, out var ox, out var oy);
			state.CTM.TransformPoint(this.userDataDisposed.URX, this.userDataDisposed.URY, out var ox2, out var oy2);
			this.userDataDisposed.LLX = Math.Min(ox, ox2);
			this.userDataDisposed.LLY = Math.Min(oy, oy2);
			this.userDataDisposed.URX = Math.Max(ox, ox2);
			this.userDataDisposed.URY = Math.Max(oy, oy2);
			this.userDataDisposed.DisplayItem = path;
			this.userDataDisposed.CTM.UpdateFrom(state.CTM);
			this.userDataDisposed.ColorSpace = state.FillColorSpace;
			this.userDataDisposed.Color = state.FillColor;
			this.userDataDisposed.Alpha = state.FillAlpha;
			this.userDataDisposed.Pattern = state.FillPattern;
			this.userDataDisposed.BlendMode = state.BlendMode;
			this.userDataDisposed.SoftMask = state.AddDevice;
			// Flags is zeroed again just before the bits are built: 1 for setFlag and 2 for
			// even-odd fill, so both together give 3.
			this.userDataDisposed.Flags = 0u;
			if (setFlag)
			{
				this.userDataDisposed.Flags++;
			}
			if (fillMode == PdfFillMode.EvenOddPattern)
			{
				this.userDataDisposed.Flags += 2u;
			}
			this.renderer.DeletePlugin(this.userDataDisposed, this.settings);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void DeletePlugin(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool setFlag)
		{
			// Raises the state's clip depth once per clip before emitting; the clip node sets no
			// bounds, so LLX to URY keep earlier values.
			state.ClipDepth++;
			this.userDataDisposed = UpdatePlugin(PdfRenderCommand.ClipPath);
			this.userDataDisposed.Flags = 0u;
			this.userDataDisposed.DisplayItem = path;
			this.userDataDisposed.CTM.UpdateFrom(state.CTM);
			this.userDataDisposed.ColorSpace = state.FillColorSpace;
			this.userDataDisposed.Color = state.FillColor;
			this.userDataDisposed.Alpha = state.FillAlpha;
			this.userDataDisposed.BlendMode = state.BlendMode;
			this.userDataDisposed.SoftMask = state.AddDevice;
			this.userDataDisposed.Flags = 0u;
			if (fillMode == PdfFillMode.EvenOddPattern)
			{
				this.userDataDisposed.Flags += 2u;
			}
			// With setFlag, value 1 is added and the low byte of state.CheckProcess goes into the
			// top byte of Flags. Example: even-odd, setFlag and CheckProcess 0x1A3 give 2 + 1 +
			// (0xA3 << 24) = 0xA3000003.
			if (setFlag)
			{
				this.userDataDisposed.Flags++;
				uint num = (uint)(state.CheckProcess & 0xFF);
				this.userDataDisposed.Flags += num << 24;
			}
			this.renderer.DeletePlugin(this.userDataDisposed, this.settings);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void UpdateDialog(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			// Stroke-based clip: raises clip depth like the fill clip and prepares a fresh stroke
			// context from the state's line style; no Flags bits are set.
			state.ClipDepth++;
			userDataDisposed = UpdatePlugin(PdfRenderCommand.ClipStrokePath);
			userDataDisposed.Flags = 0u;
			userDataDisposed.DisplayItem = path;
			userDataDisposed.CTM.UpdateFrom(state.CTM);
			userDataDisposed.ColorSpace = state.StrokeColorSpace;
			userDataDisposed.Color = state.StrokeColor;
			userDataDisposed.Alpha = state.StrokeAlpha;
			Array.Clear(userDataDisposed.StrokeCtx.Beg, 0, userDataDisposed.StrokeCtx.Beg.Length);
			Array.Clear(userDataDisposed.StrokeCtx.Seg, 0, userDataDisposed.StrokeCtx.Seg.Length);
			userDataDisposed.StrokeCtx.LineJoin = state.LineJoin;
			userDataDisposed.StrokeCtx.LineCap = state.LineCap;
			userDataDisposed.StrokeCtx.LineWidth = state.LineWidth;
			userDataDisposed.StrokeCtx.MiterLimit = state.MiterLimit;
			userDataDisposed.StrokeCtx.Sn = 0;
			userDataDisposed.StrokeCtx.Bn = 0;
			userDataDisposed.StrokeCtx.IsDot = false;
			userDataDisposed.StrokeCtx.DashPattern = state.DashPattern;
			userDataDisposed.StrokeCtx.DashPhase = state.DashPhase;
			userDataDisposed.StrokeCtx.Toggle = false;
			userDataDisposed.StrokeCtx.Offset = 0;
			userDataDisposed.StrokeCtx.Phase = 0.0;
			userDataDisposed.BlendMode = state.BlendMode;
			userDataDisposed.SoftMask = state.AddDevice;
			renderer.DeletePlugin(userDataDisposed, this.settings);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void QuoteDrive(GraphicShading shading, PdfRenderingGraphicsState state, bool setFlag, bool useStroke)
		{
			this.userDataDisposed = UpdatePlugin(PdfRenderCommand.FillShading);
			this.userDataDisposed.Flags = 0u;
			this.userDataDisposed.DisplayItem = shading;
			this.userDataDisposed.CTM.UpdateFrom(state.CTM);
			// useStroke picks stroke or fill alpha for the shading; setFlag is recorded as value 4
			// here, not 1 as for paths.
			this.userDataDisposed.Alpha = ((!useStroke) ? state.FillAlpha : state.StrokeAlpha);
			this.userDataDisposed.BlendMode = state.BlendMode;
			this.userDataDisposed.SoftMask = state.AddDevice;
			if (setFlag)
			{
				this.userDataDisposed.Flags += 4u;
			}
			this.renderer.DeletePlugin(this.userDataDisposed, this.settings);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void BatchBuildPath(GraphicImage image, PdfRenderingGraphicsState state)
		{
			userDataDisposed = UpdatePlugin(PdfRenderCommand.FillImage);
			userDataDisposed.Flags = 0u;
			userDataDisposed.DisplayItem = image;
			userDataDisposed.CTM.UpdateFrom(state.CTM);
			userDataDisposed.Alpha = state.FillAlpha;
			userDataDisposed.BlendMode = state.BlendMode;
			userDataDisposed.SoftMask = state.AddDevice;
			// Images get value 16 in Flags and carry fill alpha but no colour or pattern, so those
			// fields keep earlier values.
			userDataDisposed.Flags |= 16u;
			renderer.DeletePlugin(userDataDisposed, this.settings);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ChangeContext(GraphicImage image, PdfRenderingGraphicsState state)
		{
			// Image masks, unlike images, carry the fill colour space, colour and pattern, and get
			// no value in Flags.
			userDataDisposed = UpdatePlugin(PdfRenderCommand.FillImageMask);
			userDataDisposed.Flags = 0u;
			userDataDisposed.DisplayItem = image;
			userDataDisposed.CTM.UpdateFrom(state.CTM);
			userDataDisposed.ColorSpace = state.FillColorSpace;
			userDataDisposed.Color = state.FillColor;
			userDataDisposed.Alpha = state.FillAlpha;
			userDataDisposed.Pattern = state.FillPattern;
			userDataDisposed.BlendMode = state.BlendMode;
			userDataDisposed.SoftMask = state.AddDevice;
			renderer.DeletePlugin(userDataDisposed, this.settings);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void OpenConfig(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			// Begins a pattern tile with the current CTM and soft mask; UpdateAssistant closes it
			// with a new PdfMatrix instead of the state's CTM.
			userDataDisposed = UpdatePlugin(PdfRenderCommand.BeginPatternTile);
			userDataDisposed.Flags = 0u;
			userDataDisposed.DisplayItem = pattern;
			userDataDisposed.CTM.UpdateFrom(state.CTM);
			userDataDisposed.SoftMask = state.AddDevice;
			renderer.DeletePlugin(userDataDisposed, this.settings);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void UpdateAssistant(GraphicPattern pattern)
		{
			userDataDisposed = UpdatePlugin(PdfRenderCommand.EndPatternTile);
			userDataDisposed.Flags = 0u;
			userDataDisposed.DisplayItem = pattern;
			userDataDisposed.CTM = new PdfMatrix();
			renderer.DeletePlugin(userDataDisposed, settings);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ExtractStream(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool useStroke)
		{
			this.userDataDisposed = UpdatePlugin(PdfRenderCommand.RenderPattern);
			// DisplayItem becomes a two-element array: the path, then the stroke or fill pattern
			// chosen by useStroke.
			this.userDataDisposed.DisplayItem = new object[2] { path, useStroke ? state.StrokePattern : state.FillPattern };
			this.userDataDisposed.CTM.UpdateFrom(state.CTM);
			// Flags is assigned outright, 8 for stroke and 0 for fill, so no earlier bits survive.
			this.userDataDisposed.Flags = (uint)(useStroke ? 8 : 0);
			this.userDataDisposed.Alpha = ((!useStroke) ? state.FillAlpha : state.StrokeAlpha);
			this.userDataDisposed.SoftMask = state.AddDevice;
			this.renderer.DeletePlugin(this.userDataDisposed, this.settings);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void AttachTreeNode(double[] values, PdfRenderingGraphicsState state)
		{
			// Emits only when the state has a soft mask; DisplayItem pairs that mask with values.
			if (state.AddDevice != null)
			{
				userDataDisposed = UpdatePlugin(PdfRenderCommand.BeginSoftMask);
				userDataDisposed.Flags = 0u;
				userDataDisposed.DisplayItem = new object[2] { state.AddDevice, values };
				userDataDisposed.SoftMask = state.AddDevice;
				userDataDisposed.CTM.UpdateFrom(state.CTM);
				renderer.DeletePlugin(userDataDisposed, this.settings);
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ExitDirectory(PdfRenderingGraphicsState state)
		{
			// Emits only when a soft mask is present, the same guard as AttachTreeNode.
			if (state.AddDevice != null)
			{
				userDataDisposed = UpdatePlugin(PdfRenderCommand.EndSoftMask);
				userDataDisposed.Flags = 0u;
				userDataDisposed.DisplayItem = state.AddDevice;
				userDataDisposed.SoftMask = state.AddDevice;
				userDataDisposed.CTM.UpdateFrom(state.CTM);
				renderer.DeletePlugin(userDataDisposed, settings);
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void RebuildProject(PdfRenderingGraphicsState state)
		{
			// Unlike the begin and end methods, this always emits, passing null as both
			// DisplayItem and SoftMask when the state has no mask.
			userDataDisposed = UpdatePlugin(PdfRenderCommand.SetSoftMask);
			userDataDisposed.Flags = 0u;
			userDataDisposed.DisplayItem = state.AddDevice;
			userDataDisposed.SoftMask = state.AddDevice;
			userDataDisposed.CTM.UpdateFrom(state.CTM);
			renderer.DeletePlugin(userDataDisposed, settings);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void BatchBuildFile(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			this.userDataDisposed = UpdatePlugin(PdfRenderCommand.BeginTransparencyGroup);
			this.userDataDisposed.Flags = 0u;
			// The array order is group, secondValues, firstValues, so the two arrays appear in
			// reverse of their parameter order.
			this.userDataDisposed.DisplayItem = new object[3] { group, secondValues, firstValues };
			this.userDataDisposed.CTM.UpdateFrom(state.CTM);
			this.userDataDisposed.Alpha = state.FillAlpha;
			this.userDataDisposed.BlendMode = state.BlendMode;
			this.userDataDisposed.SoftMask = state.AddDevice;
			// After the node captures the incoming alpha, blend mode and soft mask, the state is
			// reset to alpha 1, blend Disabled and no soft mask, so later commands read these
			// values until the state changes again; SaveCommand does not restore them.
			state.FillAlpha = 1.0;
			state.StrokeAlpha = 1.0;
			state.BlendMode = PdfBlendMode.Disabled;
			state.AddDevice = null;
			this.renderer.DeletePlugin(this.userDataDisposed, this.settings);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void SaveCommand(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			userDataDisposed = UpdatePlugin(PdfRenderCommand.EndTransparencyGroup);
			userDataDisposed.Flags = 0u;
			userDataDisposed.DisplayItem = group;
			// Ends the group with a new matrix and whatever alpha, blend mode and soft mask the
			// state holds at that point.
			userDataDisposed.CTM = new PdfMatrix();
			userDataDisposed.Alpha = state.FillAlpha;
			userDataDisposed.BlendMode = state.BlendMode;
			userDataDisposed.SoftMask = state.AddDevice;
			renderer.DeletePlugin(userDataDisposed, this.settings);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void JoinAssistant()
		{
			// Builds a new node instead of calling UpdatePlugin, so no field of the previous
			// command is carried into the ParseComplete signal.
			userDataDisposed = new PdfRenderNode(PdfRenderCommand.ParseComplete);
			renderer.DeletePlugin(userDataDisposed, settings);
		}
	}
}
