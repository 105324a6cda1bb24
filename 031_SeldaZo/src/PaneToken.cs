/*
 * Turns each drawing callback into a PdfRenderNode command and passes it at once to the tile
 * renderer in nextPath, along with the settings given at construction. Every callback gets its
 * node through ListPackage, which only stamps a command onto childWrapper, so one node object is
 * refilled and handed over again on every call. Anything that holds on to that node sees it change
 * on the next call. Each callback copies only the graphics-state fields its command needs,
 * computes device-space bounds for path fills and strokes, and packs options into Flags bits. The
 * clip and transparency-group callbacks also change the caller's graphics state.
 */
using System;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System.ComponentModel;

namespace SeldaZo
{
	internal class PaneToken : PackageCollection
	{
		#region Variables

		private PdfRendererSettings outputDisposed;
		private PdfTileRenderer nextPath;

		#endregion

		#region Components

		/// <summary>
		/// Assumes the inherited childWrapper already exists; its stroke context is created once
		/// here and later cleared and refilled by the stroke and stroke-clip callbacks rather than
		/// replaced.
		/// </summary>
		internal PaneToken(PdfTileRenderer previousName, PdfRendererSettings nextLog)
		{
			nextPath = previousName;
			outputDisposed = nextLog;
			childWrapper.StrokeCtx = new StrokeContext();
		}

		#endregion

		#region Properties

		internal PdfTileRenderer ExtractConnection
		{
			get { return nextPath; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Virtual, so a subclass can supply another node. This version returns the same
		/// childWrapper every time with only Command changed, and every other field keeps what the
		/// previous call left. That is why each callback resets Flags and sets the fields its
		/// command relies on.
		/// </summary>
		internal virtual PdfRenderNode ListPackage(PdfRenderCommand previousName)
		{
			childWrapper.Command = previousName;
			return childWrapper;
		}

		#endregion

		#region PdfRendererBase implementation

		/// <summary>
		/// Emits a save-state command carrying the stroke colour space, colour, alpha and pattern,
		/// plus the blend mode, soft mask and CTM, with the state's AddStream as the display item.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void AllocateBitmap(PdfRenderingGraphicsState previousName)
		{
			childWrapper = ListPackage(PdfRenderCommand.SaveGraphicsState);
			childWrapper.Flags = 0;
			childWrapper.DisplayItem = previousName.AddStream;
			childWrapper.CTM.UpdateFrom(previousName.CTM);
			childWrapper.ColorSpace = previousName.StrokeColorSpace;
			childWrapper.Color = previousName.StrokeColor;
			childWrapper.Alpha = previousName.StrokeAlpha;
			childWrapper.Pattern = previousName.StrokePattern;
			childWrapper.BlendMode = previousName.BlendMode;
			childWrapper.SoftMask = previousName.InsertComponent;
			nextPath.CopyNetwork(childWrapper, outputDisposed);
		}

		/// <summary>
		/// Restore counterpart of the save command; it copies the same set of fields, so both
		/// commands describe the state the same way.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void TestVector(PdfRenderingGraphicsState previousName)
		{
			childWrapper = ListPackage(PdfRenderCommand.RestoreGraphicsState);
			childWrapper.Flags = 0;
			childWrapper.DisplayItem = previousName.AddStream;
			childWrapper.CTM.UpdateFrom(previousName.CTM);
			childWrapper.ColorSpace = previousName.StrokeColorSpace;
			childWrapper.Color = previousName.StrokeColor;
			childWrapper.Alpha = previousName.StrokeAlpha;
			childWrapper.Pattern = previousName.StrokePattern;
			childWrapper.BlendMode = previousName.BlendMode;
			childWrapper.SoftMask = previousName.InsertComponent;
			nextPath.CopyNetwork(childWrapper, outputDisposed);
		}

		/// <summary>
		/// Refreshes only the CTM and blend mode; colour, alpha, soft mask and display item keep
		/// whatever the previous command left on the shared node.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ResolveTemplate(PdfRenderingGraphicsState previousName)
		{
			childWrapper = ListPackage(PdfRenderCommand.SetBlendMode);
			childWrapper.Flags = 0;
			childWrapper.CTM.UpdateFrom(previousName.CTM);
			childWrapper.BlendMode = previousName.BlendMode;
			nextPath.CopyNetwork(childWrapper, outputDisposed);
		}

		/// <summary>
		/// Emits a stroke command with device-space bounds. Flags ends as 1 when versionList is
		/// true, otherwise 0.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void EditStore(ExtensibleGraphicPath previousName, PdfRenderingGraphicsState nextLog, bool versionList)
		{
			childWrapper = ListPackage(PdfRenderCommand.StrokePath);
			childWrapper.Flags = 0;
			// The path writes its own bounding box straight into the node's four bound fields
			// through the ref arguments.
			previousName.PublishConnection(ref childWrapper.LLX, ref childWrapper.LLY, ref childWrapper.URX, ref childWrapper.URY);

			// A stroke reaches half the line width past the path on each side, so the box is
			// widened by that amount before transforming; a box of (0,0)-(10,10) with width 2
			// becomes (-1,-1)-(11,11).
			var ext = nextLog.LineWidth / 2;

			childWrapper.LLX -= ext;
			childWrapper.LLY -= ext;
			childWrapper.URX += ext;
			childWrapper.URY += ext; 

			double temp_x0, temp_y0;
			// All four corners are transformed, and min and max pick the extremes because a
			// flipping, rotating or skewing transform can move any corner to the lower-left.
			nextLog.CTM.TransformPoint(childWrapper.LLX, childWrapper.LLY, out temp_x0, out temp_y0);
			double temp_x1, temp_y1;
			nextLog.CTM.TransformPoint(childWrapper.URX, childWrapper.URY, out temp_x1, out temp_y1);
			double temp_x2, temp_y2;
			nextLog.CTM.TransformPoint(childWrapper.LLX, childWrapper.URY, out temp_x2, out temp_y2);
			double temp_x3, temp_y3;
			nextLog.CTM.TransformPoint(childWrapper.URX, childWrapper.LLY, out temp_x3, out temp_y3);


			childWrapper.LLX = Math.Min(Math.Min(temp_x0, temp_x1), Math.Min(temp_x2, temp_x3));
			childWrapper.LLY = Math.Min(Math.Min(temp_y0, temp_y1), Math.Min(temp_y2, temp_y3));

			childWrapper.URX = Math.Max(Math.Max(temp_x0, temp_x1), Math.Max(temp_x2, temp_x3));
			childWrapper.URY = Math.Max(Math.Max(temp_y0, temp_y1), Math.Max(temp_y2, temp_y3));

			childWrapper.DisplayItem = previousName;

			childWrapper.CTM.UpdateFrom(nextLog.CTM);
			if (versionList)
			{
				childWrapper.Flags = 1;
			}
			childWrapper.ColorSpace = nextLog.StrokeColorSpace;
			childWrapper.Color = nextLog.StrokeColor;
			childWrapper.Alpha = nextLog.StrokeAlpha;
			childWrapper.Pattern = nextLog.StrokePattern;
			
			// The stroke context is reused between strokes. Its Beg and Seg buffers are therefore
			// zeroed, and its counters, dash toggle, offset and phase are reset, so no segment or
			// dash progress from an earlier stroke carries over. Join, cap, width, miter limit and
			// dash settings come fresh from the state.
			Array.Clear(childWrapper.StrokeCtx.Beg, 0, childWrapper.StrokeCtx.Beg.Length);
			Array.Clear(childWrapper.StrokeCtx.Seg, 0, childWrapper.StrokeCtx.Seg.Length);
			childWrapper.StrokeCtx.LineJoin = nextLog.LineJoin;
			childWrapper.StrokeCtx.LineCap = nextLog.LineCap;
			childWrapper.StrokeCtx.LineWidth = nextLog.LineWidth;
			childWrapper.StrokeCtx.MiterLimit = nextLog.MiterLimit;
			childWrapper.StrokeCtx.Sn = 0;
			childWrapper.StrokeCtx.Bn = 0;
			childWrapper.StrokeCtx.IsDot = false;
			childWrapper.StrokeCtx.DashPattern = nextLog.DashPattern;
			childWrapper.StrokeCtx.DashPhase = nextLog.DashPhase;
			childWrapper.StrokeCtx.Toggle = false;
			childWrapper.StrokeCtx.Offset = 0;
			childWrapper.StrokeCtx.Phase = 0;
			childWrapper.BlendMode = nextLog.BlendMode;
			childWrapper.SoftMask = nextLog.InsertComponent;
			nextPath.CopyNetwork(childWrapper, outputDisposed);
		}

		/// <summary>
		/// Emits a fill command whose bounds are the path box mapped through the CTM without
		/// widening, unlike the stroke case.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CloneStore(ExtensibleGraphicPath previousName, PdfRenderingGraphicsState nextLog, PdfFillMode versionList, bool lockAvailable)
		{
			childWrapper = ListPackage(PdfRenderCommand.FillPath);
			childWrapper.Flags = 0;
			previousName.PublishConnection(ref childWrapper.LLX, ref childWrapper.LLY, ref childWrapper.URX, ref childWrapper.URY);

			double temp_x0, temp_y0;
			nextLog.CTM.TransformPoint(childWrapper.LLX, childWrapper.LLY, out temp_x0, out temp_y0);
			double temp_x1, temp_y1;
			nextLog.CTM.TransformPoint(childWrapper.URX, childWrapper.URY, out temp_x1, out temp_y1);
			double temp_x2, temp_y2;
			nextLog.CTM.TransformPoint(childWrapper.LLX, childWrapper.URY, out temp_x2, out temp_y2);
			double temp_x3, temp_y3;
			nextLog.CTM.TransformPoint(childWrapper.URX, childWrapper.LLY, out temp_x3, out temp_y3);


			childWrapper.LLX = Math.Min(Math.Min(temp_x0, temp_x1), Math.Min(temp_x2, temp_x3));
			childWrapper.LLY = Math.Min(Math.Min(temp_y0, temp_y1), Math.Min(temp_y2, temp_y3));

			childWrapper.URX = Math.Max(Math.Max(temp_x0, temp_x1), Math.Max(temp_x2, temp_x3));
			childWrapper.URY = Math.Max(Math.Max(temp_y0, temp_y1), Math.Max(temp_y2, temp_y3));

			childWrapper.DisplayItem = previousName;

			childWrapper.CTM.UpdateFrom(nextLog.CTM);
			childWrapper.ColorSpace = nextLog.FillColorSpace;
			childWrapper.Color = nextLog.FillColor;
			childWrapper.Alpha = nextLog.FillAlpha;
			childWrapper.Pattern = nextLog.FillPattern;
			childWrapper.BlendMode = nextLog.BlendMode;
			childWrapper.SoftMask = nextLog.InsertComponent;
			// Flags is rebuilt after all other fields are set: 1 is added when lockAvailable is
			// true and 2 for PdfFillMode.EvenOddNonzero, so both together give 3.
			childWrapper.Flags = 0;

			if (lockAvailable)
			{
				childWrapper.Flags++;
			}

			if (versionList == PdfFillMode.EvenOddNonzero)
			{
				childWrapper.Flags += 2;
			}

			nextPath.CopyNetwork(childWrapper, outputDisposed);
		}

		/// <summary>
		/// Emits a fill-rule clip. ClipDepth on the caller's state rises by one before anything
		/// else, so each clip callback adds one level there. No bounds are computed here, so LLX
		/// through URY keep earlier values.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ChangeActivity(ExtensibleGraphicPath previousName, PdfRenderingGraphicsState nextLog, PdfFillMode versionList, bool lockAvailable)
		{
			nextLog.ClipDepth++;

			childWrapper = ListPackage(PdfRenderCommand.ClipPath);
			childWrapper.Flags = 0;
			childWrapper.DisplayItem = previousName;
			childWrapper.CTM.UpdateFrom(nextLog.CTM);
			childWrapper.ColorSpace = nextLog.FillColorSpace;
			childWrapper.Color = nextLog.FillColor;
			childWrapper.Alpha = nextLog.FillAlpha;
			childWrapper.BlendMode = nextLog.BlendMode;
			childWrapper.SoftMask = nextLog.InsertComponent;
			childWrapper.Flags = 0;

			
			if (versionList == PdfFillMode.EvenOddNonzero)
			{
				childWrapper.Flags += 2;
			}

			if (lockAvailable)
			{
				childWrapper.Flags++;
				// With lockAvailable true, the low byte of ConnectOutline is carried in the top
				// byte of Flags; for example, ConnectOutline 0x105 with even-odd gives 2 + 1 +
				// 0x05000000 = 0x05000003.
				uint connectOutline = (uint)(nextLog.ConnectOutline & 0xff);
				childWrapper.Flags += (connectOutline << 24);
			}

			nextPath.CopyNetwork(childWrapper, outputDisposed);
		}

		/// <summary>
		/// Emits a clip to the stroked outline, raising ClipDepth like the fill clip. It resets the
		/// shared stroke context exactly as a stroke does, so dash progress starts from zero; no
		/// pattern or bounds are set.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void BuildProject(ExtensibleGraphicPath previousName, PdfRenderingGraphicsState nextLog)
		{
			nextLog.ClipDepth++;

			childWrapper = ListPackage(PdfRenderCommand.ClipStrokePath);
			childWrapper.Flags = 0;
			childWrapper.DisplayItem = previousName;
			childWrapper.CTM.UpdateFrom(nextLog.CTM);
			childWrapper.ColorSpace = nextLog.StrokeColorSpace;
			childWrapper.Color = nextLog.StrokeColor;
			childWrapper.Alpha = nextLog.StrokeAlpha;

			Array.Clear(childWrapper.StrokeCtx.Beg, 0, childWrapper.StrokeCtx.Beg.Length);
			Array.Clear(childWrapper.StrokeCtx.Seg, 0, childWrapper.StrokeCtx.Seg.Length);
			childWrapper.StrokeCtx.LineJoin = nextLog.LineJoin;
			childWrapper.StrokeCtx.LineCap = nextLog.LineCap;
			childWrapper.StrokeCtx.LineWidth = nextLog.LineWidth;
			childWrapper.StrokeCtx.MiterLimit = nextLog.MiterLimit;
			childWrapper.StrokeCtx.Sn = 0;
			childWrapper.StrokeCtx.Bn = 0;
			childWrapper.StrokeCtx.IsDot = false;
			childWrapper.StrokeCtx.DashPattern = nextLog.DashPattern;
			childWrapper.StrokeCtx.DashPhase = nextLog.DashPhase;
			childWrapper.StrokeCtx.Toggle = false;
			childWrapper.StrokeCtx.Offset = 0;
			childWrapper.StrokeCtx.Phase = 0;
			childWrapper.BlendMode = nextLog.BlendMode;
			childWrapper.SoftMask = nextLog.InsertComponent;

			nextPath.CopyNetwork(childWrapper, outputDisposed);
		}

		/// <summary>
		/// Emits a shading fill: lockAvailable picks stroke alpha over fill alpha, and versionList
		/// adds 4 to Flags. Colour space, colour and pattern are not set, so they keep earlier
		/// values.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RemoveRegistry(GraphicShading previousName, PdfRenderingGraphicsState nextLog, bool versionList, bool lockAvailable)
		{
			childWrapper = ListPackage(PdfRenderCommand.FillShading);
			childWrapper.Flags = 0;
			childWrapper.DisplayItem = previousName;
			childWrapper.CTM.UpdateFrom(nextLog.CTM);
			childWrapper.Alpha = lockAvailable ? nextLog.StrokeAlpha : nextLog.FillAlpha;
			childWrapper.BlendMode = nextLog.BlendMode;
			childWrapper.SoftMask = nextLog.InsertComponent;
			if (versionList)
			{
				childWrapper.Flags += 4;
			}

			nextPath.CopyNetwork(childWrapper, outputDisposed);
		}

		/// <summary>
		/// Emits an image draw with 0x10 set in Flags, the only command in this class that sets
		/// that bit; colour and pattern are not copied.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void PublishAssembly(GraphicImage previousName, PdfRenderingGraphicsState nextLog)
		{
			childWrapper = ListPackage(PdfRenderCommand.FillImage);
			childWrapper.Flags = 0;
			childWrapper.DisplayItem = previousName;
			childWrapper.CTM.UpdateFrom(nextLog.CTM);
			childWrapper.Alpha = nextLog.FillAlpha;
			childWrapper.BlendMode = nextLog.BlendMode;
			childWrapper.SoftMask = nextLog.InsertComponent;
			childWrapper.Flags |= 0x10;
			nextPath.CopyNetwork(childWrapper, outputDisposed);
		}

		/// <summary>
		/// Emits an image-mask fill; unlike the plain image command, it copies the fill colour
		/// space, colour and pattern and sets no Flags bits.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void AttachNode(GraphicImage previousName, PdfRenderingGraphicsState nextLog)
		{
			childWrapper = ListPackage(PdfRenderCommand.FillImageMask);
			childWrapper.Flags = 0;
			childWrapper.DisplayItem = previousName;
			childWrapper.CTM.UpdateFrom(nextLog.CTM);
			childWrapper.ColorSpace = nextLog.FillColorSpace;
			childWrapper.Color = nextLog.FillColor;
			childWrapper.Alpha = nextLog.FillAlpha;
			childWrapper.Pattern = nextLog.FillPattern;
			childWrapper.BlendMode = nextLog.BlendMode;
			childWrapper.SoftMask = nextLog.InsertComponent;
			nextPath.CopyNetwork(childWrapper, outputDisposed);
		}

		/// <summary>
		/// Begins a pattern tile, with the pattern as the display item and the current CTM and soft
		/// mask.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void OpenMenuItem(GraphicPattern previousName, PdfRenderingGraphicsState nextLog)
		{
			childWrapper = ListPackage(PdfRenderCommand.BeginPatternTile);
			childWrapper.Flags = 0;
			childWrapper.DisplayItem = previousName;
			childWrapper.CTM.UpdateFrom(nextLog.CTM);
			childWrapper.SoftMask = nextLog.InsertComponent;
			nextPath.CopyNetwork(childWrapper, outputDisposed);
		}

		/// <summary>
		/// Ends the tile with the node's CTM replaced by a new PdfMatrix rather than updated in
		/// place, so later UpdateFrom calls write into that new object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UncheckTeltanex(GraphicPattern previousName)
		{
			childWrapper = ListPackage(PdfRenderCommand.EndPatternTile);
			childWrapper.Flags = 0;
			childWrapper.DisplayItem = previousName;
			childWrapper.CTM = new PdfMatrix();
			nextPath.CopyNetwork(childWrapper, outputDisposed);
		}

		/// <summary>
		/// Emits a pattern paint whose display item pairs the path with either the stroke or the
		/// fill pattern. lockAvailable selects the stroke side, sets Flags to 8 and takes stroke
		/// alpha. Flags is assigned directly, so any bits left on the node are dropped.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CloneNetwork(ExtensibleGraphicPath previousName, PdfRenderingGraphicsState nextLog, PdfMatrix versionList, bool lockAvailable)
		{
			childWrapper = ListPackage(PdfRenderCommand.RenderPattern);
			childWrapper.DisplayItem = new object[] { previousName, (lockAvailable) ? nextLog.StrokePattern : nextLog.FillPattern };
			childWrapper.CTM.UpdateFrom(nextLog.CTM);
			childWrapper.Flags = (uint)((lockAvailable) ? 8 : 0);
			childWrapper.Alpha = lockAvailable ? nextLog.StrokeAlpha : nextLog.FillAlpha;
			childWrapper.SoftMask = nextLog.InsertComponent;
			nextPath.CopyNetwork(childWrapper, outputDisposed);
		}

		/// <summary>
		/// Sends the begin-mask command only when the state has a soft mask; the display item pairs
		/// that mask with the given number array, and with no mask nothing is sent.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void PrintDeployment(double[] previousName, PdfRenderingGraphicsState nextLog)
		{
			if (nextLog.InsertComponent != null)
			{
				childWrapper = ListPackage(PdfRenderCommand.BeginSoftMask);
				childWrapper.Flags = 0;
				childWrapper.DisplayItem = new object[] { nextLog.InsertComponent, previousName };
				childWrapper.SoftMask = nextLog.InsertComponent;
				childWrapper.CTM.UpdateFrom(nextLog.CTM);
				nextPath.CopyNetwork(childWrapper, outputDisposed);
			}
		}

		/// <summary>
		/// Closing counterpart of the begin-mask command, guarded by the same null check on
		/// InsertComponent.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ExitReference(PdfRenderingGraphicsState previousName)
		{
			if (previousName.InsertComponent != null)
			{
				childWrapper = ListPackage(PdfRenderCommand.EndSoftMask);
				childWrapper.Flags = 0;
				childWrapper.DisplayItem = previousName.InsertComponent;
				childWrapper.SoftMask = previousName.InsertComponent;
				childWrapper.CTM.UpdateFrom(previousName.CTM);
				nextPath.CopyNetwork(childWrapper, outputDisposed);
			}
		}

		/// <summary>
		/// Unlike the begin and end mask commands, this one has no null check, so a null soft mask
		/// is sent as well.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CheckFile(PdfRenderingGraphicsState previousName)
		{
			childWrapper = ListPackage(PdfRenderCommand.SetSoftMask);
			childWrapper.Flags = 0;
			childWrapper.DisplayItem = previousName.InsertComponent;
			childWrapper.SoftMask = previousName.InsertComponent;
			childWrapper.CTM.UpdateFrom(previousName.CTM);
			nextPath.CopyNetwork(childWrapper, outputDisposed);
		}

		/// <summary>
		/// Begins a transparency group whose display item holds the group, then nextLog, then
		/// previousName, which is the reverse of their parameter order.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void InsertStub(double[] previousName, double[] nextLog, PdfRenderingGraphicsState versionList, PdfTransparencyGroup lockAvailable)
		{
			childWrapper = ListPackage(PdfRenderCommand.BeginTransparencyGroup);
			childWrapper.Flags = 0;
			childWrapper.DisplayItem = new object[] { lockAvailable, nextLog, previousName };
			childWrapper.CTM.UpdateFrom(versionList.CTM);
			childWrapper.Alpha = versionList.FillAlpha;
			childWrapper.BlendMode = versionList.BlendMode;
			childWrapper.SoftMask = versionList.InsertComponent;
			// The group's alpha, blend mode and mask are copied onto the node first, and only then
			// reset on the caller's state to 1, Normal and null, so content drawn inside the group
			// is not drawn with them. Swapping these steps would send the neutral values instead.
			versionList.FillAlpha = 1;
			versionList.StrokeAlpha = 1;
			versionList.BlendMode = PdfBlendMode.Normal;
			versionList.InsertComponent = null;
			nextPath.CopyNetwork(childWrapper, outputDisposed);
		}

		/// <summary>
		/// Ends the group with a fresh matrix, taking alpha, blend mode and mask from the state
		/// passed here rather than from anything saved by the begin command.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void IncreaseVector(PdfRenderingGraphicsState previousName, PdfTransparencyGroup nextLog)
		{
			childWrapper = ListPackage(PdfRenderCommand.EndTransparencyGroup);
			childWrapper.Flags = 0;
			childWrapper.DisplayItem = nextLog;
			childWrapper.CTM = new PdfMatrix();
			childWrapper.Alpha = previousName.FillAlpha;
			childWrapper.BlendMode = previousName.BlendMode;
			childWrapper.SoftMask = previousName.InsertComponent;
			nextPath.CopyNetwork(childWrapper, outputDisposed);
		}

		/// <summary>
		/// Signals the end of parsing with a newly built node instead of ListPackage; that new node
		/// stays in childWrapper for any later callback.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RemoveStore()
		{
			childWrapper = new PdfRenderNode(PdfRenderCommand.ParseComplete);
			nextPath.CopyNetwork(childWrapper, outputDisposed);
		}

		#endregion
	}
}
