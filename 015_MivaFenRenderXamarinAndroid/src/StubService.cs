/*
 * Translates drawing and graphics-state operations into PdfRenderNode commands and passes each to
 * the PdfTileRenderer given at construction, together with the stored PdfRendererSettings. Most
 * builders retag the single inherited node through RemoveVector, overwrite only the fields their
 * command uses from the supplied graphics state, and call the renderer's DisposeStub. Fields a
 * builder leaves alone keep values from earlier commands, and a receiver that keeps the node sees
 * later builders change it. Stroke and fill builders compute a device-space bounding box; clip
 * builders raise the state's ClipDepth; starting a transparency group resets alpha, blend mode and
 * soft mask on the state.
 */
using System;
using System.Linq;
using System.ComponentModel;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android;

internal class StubService : BuilderManager
{
	#region Fields

	/// <summary>
	/// Settings forwarded unchanged with every node; method parameters also named wrapperHandle,
	/// previousReason or fontHeader shadow these fields, so only this.-qualified uses refer to the
	/// fields.
	/// </summary>
	PdfRendererSettings wrapperHandle;
	/// <summary>
	/// Renderer that receives every finished node through DisposeStub.
	/// </summary>
	PdfTileRenderer previousReason;

	#endregion

	#region Constructors

	internal StubService(PdfTileRenderer handlerID, PdfRendererSettings wrapperHandle)
	{
		this.previousReason = handlerID;
		this.wrapperHandle = wrapperHandle;

		// Stroke builders clear this context's arrays and overwrite its fields per command, so it
		// must exist before the first stroke.
		this.fontHeader.StrokeCtx = new StrokeContext();
	}

	#endregion

	#region Properties

	internal PdfTileRenderer FindSolution
	{
		get { return this.previousReason; }
	}

	#endregion


	#region Methods

	/// <summary>
	/// Tags the shared node with the command and returns that same object; callers assigning the
	/// result to this.fontHeader keep the same node unless an override returns another one.
	/// </summary>
	internal virtual PdfRenderNode RemoveVector(PdfRenderCommand handlerID)
	{
		this.fontHeader.Command = handlerID;
		return this.fontHeader;
	}

	#region Command builders

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal override void ViewServer(PdfRenderingGraphicsState handlerID)
	{
		// Save and restore nodes carry the stroke colour set, not the fill set, along with CTM,
		// blend mode and soft mask; DisplayItem comes from the state's ShowControl.
		this.fontHeader = this.RemoveVector(PdfRenderCommand.SaveGraphicsState);
		this.fontHeader.Flags = 0;

		this.fontHeader.DisplayItem = handlerID.ShowControl;


		this.fontHeader.CTM.UpdateFrom(handlerID.CTM);
		this.fontHeader.ColorSpace = handlerID.StrokeColorSpace;
		this.fontHeader.Color = handlerID.StrokeColor;
		this.fontHeader.Alpha = handlerID.StrokeAlpha;
		this.fontHeader.Pattern = handlerID.StrokePattern;
		this.fontHeader.BlendMode = handlerID.BlendMode;
		this.fontHeader.SoftMask = handlerID.ViewDeployment;


		this.previousReason.DisposeStub(this.fontHeader, this.wrapperHandle);
	}


	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal override void SearchImage(PdfRenderingGraphicsState handlerID)
	{
		// Fills the same fields as ViewServer, only with the restore command.
		this.fontHeader = this.RemoveVector(PdfRenderCommand.RestoreGraphicsState);
		this.fontHeader.Flags = 0;
		this.fontHeader.DisplayItem = handlerID.ShowControl;
		this.fontHeader.CTM.UpdateFrom(handlerID.CTM);
		this.fontHeader.ColorSpace = handlerID.StrokeColorSpace;
		this.fontHeader.Color = handlerID.StrokeColor;
		this.fontHeader.Alpha = handlerID.StrokeAlpha;
		this.fontHeader.Pattern = handlerID.StrokePattern;
		this.fontHeader.BlendMode = handlerID.BlendMode;
		this.fontHeader.SoftMask = handlerID.ViewDeployment;


		this.previousReason.DisposeStub(this.fontHeader, this.wrapperHandle);
	}


	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal override void OpenImage(PdfRenderingGraphicsState handlerID)
	{
		// Only CTM and blend mode are refreshed; colour, alpha, soft mask and bounds keep whatever
		// the previous command left.
		this.fontHeader = this.RemoveVector(PdfRenderCommand.SetBlendMode);
		this.fontHeader.Flags = 0;

		this.fontHeader.CTM.UpdateFrom(handlerID.CTM);
		this.fontHeader.BlendMode = handlerID.BlendMode;


		this.previousReason.DisposeStub(this.fontHeader, this.wrapperHandle);
	}


	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal override void CheckBookmark(ExtensibleGraphicPath handlerID, PdfRenderingGraphicsState wrapperHandle, bool previousReason)
	{
		this.fontHeader = this.RemoveVector(PdfRenderCommand.StrokePath);
		this.fontHeader.Flags = 0;


		// The path writes its user-space bounds into the node's four corner fields through the ref
		// arguments.
		handlerID.SearchImage(
			ref this.fontHeader.LLX,
			ref this.fontHeader.LLY,
			ref this.fontHeader.URX,
			ref this.fontHeader.URY);

		// Widen by half the line width in user space, since the stroke reaches that far on each
		// side; for example width 2 turns bounds (0,0)-(10,10) into (-1,-1)-(11,11).
		double hw = wrapperHandle.LineWidth / 2;

		this.fontHeader.LLX -= hw;
		this.fontHeader.LLY -= hw;
		this.fontHeader.URX += hw;
		this.fontHeader.URY += hw;

		double llx, lly, urx, ury, ulx, uly, lrx, lry;

		// All four corners are mapped, so under rotation or skew the box still covers the whole
		// path.
		wrapperHandle.CTM.TransformPoint(this.fontHeader.LLX, this.fontHeader.LLY, out llx, out lly);
		wrapperHandle.CTM.TransformPoint(this.fontHeader.URX, this.fontHeader.URY, out urx, out ury);
		wrapperHandle.CTM.TransformPoint(this.fontHeader.LLX, this.fontHeader.URY, out ulx, out uly);
		wrapperHandle.CTM.TransformPoint(this.fontHeader.URX, this.fontHeader.LLY, out lrx, out lry);

		// Min and max over the four mapped corners give the device-space box; for example with
		// (x,y) mapped to (-y,x), the box (-1,-1)-(11,11) becomes (-11,-1)-(1,11).
		this.fontHeader.LLX = Math.Min(Math.Min(llx, urx), Math.Min(ulx, lrx));
		this.fontHeader.LLY = Math.Min(Math.Min(lly, ury), Math.Min(uly, lry));
		this.fontHeader.URX = Math.Max(Math.Max(llx, urx), Math.Max(ulx, lrx));
		this.fontHeader.URY = Math.Max(Math.Max(lly, ury), Math.Max(uly, lry));

		this.fontHeader.DisplayItem = handlerID;

		this.fontHeader.CTM.UpdateFrom(wrapperHandle.CTM);

		// Flags becomes 1 only when the bool argument is true.
		if (previousReason == true) this.fontHeader.Flags = 1;

		this.fontHeader.ColorSpace = wrapperHandle.StrokeColorSpace;
		this.fontHeader.Color = wrapperHandle.StrokeColor;
		this.fontHeader.Alpha = wrapperHandle.StrokeAlpha;
		this.fontHeader.Pattern = wrapperHandle.StrokePattern;


		// The shared context still holds segment and dash state from the previous stroke, so its
		// arrays are cleared and its counters, toggle, offset and phase zeroed before this
		// stroke's settings are copied in.
		Array.Clear(this.fontHeader.StrokeCtx.Beg, 0, this.fontHeader.StrokeCtx.Beg.Length);
		Array.Clear(this.fontHeader.StrokeCtx.Seg, 0, this.fontHeader.StrokeCtx.Seg.Length);

		this.fontHeader.StrokeCtx.LineJoin = wrapperHandle.LineJoin;
		this.fontHeader.StrokeCtx.LineCap = wrapperHandle.LineCap;
		this.fontHeader.StrokeCtx.LineWidth = wrapperHandle.LineWidth;
		this.fontHeader.StrokeCtx.MiterLimit = wrapperHandle.MiterLimit;
		this.fontHeader.StrokeCtx.Sn = 0;
		this.fontHeader.StrokeCtx.Bn = 0;
		this.fontHeader.StrokeCtx.IsDot = false;
		this.fontHeader.StrokeCtx.DashPattern = wrapperHandle.DashPattern;
		this.fontHeader.StrokeCtx.DashPhase = wrapperHandle.DashPhase;
		this.fontHeader.StrokeCtx.Toggle = false;
		this.fontHeader.StrokeCtx.Offset = 0;
		this.fontHeader.StrokeCtx.Phase = 0;

		this.fontHeader.BlendMode = wrapperHandle.BlendMode;
		this.fontHeader.SoftMask = wrapperHandle.ViewDeployment;


		this.previousReason.DisposeStub(this.fontHeader, this.wrapperHandle);
	}


	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal override void ExtractSelection(ExtensibleGraphicPath handlerID, PdfRenderingGraphicsState wrapperHandle, PdfFillMode previousReason, bool fontHeader)
	{
		// Same bounds steps as CheckBookmark but without line-width padding, and with the fill
		// colour set instead of the stroke set.
		this.fontHeader = this.RemoveVector(PdfRenderCommand.FillPath);
		this.fontHeader.Flags = 0;


		handlerID.SearchImage(
			ref this.fontHeader.LLX,
			ref this.fontHeader.LLY,
			ref this.fontHeader.URX,
			ref this.fontHeader.URY);

		double llx, lly, urx, ury, ulx, uly, lrx, lry;

		wrapperHandle.CTM.TransformPoint(this.fontHeader.LLX, this.fontHeader.LLY, out llx, out lly);
		wrapperHandle.CTM.TransformPoint(this.fontHeader.URX, this.fontHeader.URY, out urx, out ury);
		wrapperHandle.CTM.TransformPoint(this.fontHeader.LLX, this.fontHeader.URY, out ulx, out uly);
		wrapperHandle.CTM.TransformPoint(this.fontHeader.URX, this.fontHeader.LLY, out lrx, out lry);

		this.fontHeader.LLX = Math.Min(Math.Min(llx, urx), Math.Min(ulx, lrx));
		this.fontHeader.LLY = Math.Min(Math.Min(lly, ury), Math.Min(uly, lry));
		this.fontHeader.URX = Math.Max(Math.Max(llx, urx), Math.Max(ulx, lrx));
		this.fontHeader.URY = Math.Max(Math.Max(lly, ury), Math.Max(uly, lry));

		this.fontHeader.DisplayItem = handlerID;

		this.fontHeader.CTM.UpdateFrom(wrapperHandle.CTM);

		this.fontHeader.ColorSpace = wrapperHandle.FillColorSpace;
		this.fontHeader.Color = wrapperHandle.FillColor;
		this.fontHeader.Alpha = wrapperHandle.FillAlpha;
		this.fontHeader.Pattern = wrapperHandle.FillPattern;

		this.fontHeader.BlendMode = wrapperHandle.BlendMode;
		this.fontHeader.SoftMask = wrapperHandle.ViewDeployment;

		this.fontHeader.Flags = 0;


		// Flags gets 1 from the bool argument and 2 for Alternate fill mode; both together give 3.
		if (fontHeader == true) this.fontHeader.Flags += 1;
		if (previousReason == PdfFillMode.Alternate) this.fontHeader.Flags += 2;


		this.previousReason.DisposeStub(this.fontHeader, this.wrapperHandle);
	}


	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal override void DisposeStub(ExtensibleGraphicPath handlerID, PdfRenderingGraphicsState wrapperHandle, PdfFillMode previousReason, bool fontHeader)
	{
		// The caller's clip depth rises with every clip, before the node is built; nothing in this
		// class lowers it.
		wrapperHandle.ClipDepth++;

		this.fontHeader = this.RemoveVector(PdfRenderCommand.ClipPath);
		this.fontHeader.Flags = 0;

		this.fontHeader.DisplayItem = handlerID;

		this.fontHeader.CTM.UpdateFrom(wrapperHandle.CTM);

		this.fontHeader.ColorSpace = wrapperHandle.FillColorSpace;
		this.fontHeader.Color = wrapperHandle.FillColor;
		this.fontHeader.Alpha = wrapperHandle.FillAlpha;
		this.fontHeader.BlendMode = wrapperHandle.BlendMode;
		this.fontHeader.SoftMask = wrapperHandle.ViewDeployment;

		this.fontHeader.Flags = 0;


		// Flags is 2 for Alternate, plus 1 when the bool is set, plus the low byte of
		// DisableAssembly in bits 24 to 31; for example Alternate, true and 0x1A3 give 2 + 1 +
		// (0xA3 << 24) = 0xA3000003.
		if (previousReason == PdfFillMode.Alternate) this.fontHeader.Flags += 2;
		if (fontHeader == true)
		{
			this.fontHeader.Flags += 1;
			uint contentHandle;

			contentHandle = (uint)(wrapperHandle.DisableAssembly & 0xff);
			this.fontHeader.Flags += contentHandle << 24;
		}


		this.previousReason.DisposeStub(this.fontHeader, this.wrapperHandle);
	}


	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal override void SortCommand(ExtensibleGraphicPath handlerID, PdfRenderingGraphicsState wrapperHandle)
	{
		// Stroke-clip variant: raises ClipDepth like DisposeStub, copies the stroke colour without
		// pattern, and resets the stroke context as CheckBookmark does; no flags are set.
		wrapperHandle.ClipDepth++;

		this.fontHeader = this.RemoveVector(PdfRenderCommand.ClipStrokePath);
		this.fontHeader.Flags = 0;


		this.fontHeader.DisplayItem = handlerID;

		this.fontHeader.CTM.UpdateFrom(wrapperHandle.CTM);
		this.fontHeader.ColorSpace = wrapperHandle.StrokeColorSpace;
		this.fontHeader.Color = wrapperHandle.StrokeColor;
		this.fontHeader.Alpha = wrapperHandle.StrokeAlpha;


		Array.Clear(this.fontHeader.StrokeCtx.Beg, 0, this.fontHeader.StrokeCtx.Beg.Length);
		Array.Clear(this.fontHeader.StrokeCtx.Seg, 0, this.fontHeader.StrokeCtx.Seg.Length);

		this.fontHeader.StrokeCtx.LineJoin = wrapperHandle.LineJoin;
		this.fontHeader.StrokeCtx.LineCap = wrapperHandle.LineCap;
		this.fontHeader.StrokeCtx.LineWidth = wrapperHandle.LineWidth;
		this.fontHeader.StrokeCtx.MiterLimit = wrapperHandle.MiterLimit;
		this.fontHeader.StrokeCtx.Sn = 0;
		this.fontHeader.StrokeCtx.Bn = 0;
		this.fontHeader.StrokeCtx.IsDot = false;
		this.fontHeader.StrokeCtx.DashPattern = wrapperHandle.DashPattern;
		this.fontHeader.StrokeCtx.DashPhase = wrapperHandle.DashPhase;
		this.fontHeader.StrokeCtx.Toggle = false;
		this.fontHeader.StrokeCtx.Offset = 0;
		this.fontHeader.StrokeCtx.Phase = 0;

		this.fontHeader.BlendMode = wrapperHandle.BlendMode;
		this.fontHeader.SoftMask = wrapperHandle.ViewDeployment;


		this.previousReason.DisposeStub(this.fontHeader, this.wrapperHandle);
	}


	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal override void SelectCondition(GraphicShading handlerID, PdfRenderingGraphicsState wrapperHandle, bool previousReason, bool fontHeader)
	{
		this.fontHeader = this.RemoveVector(PdfRenderCommand.FillShading);
		this.fontHeader.Flags = 0;

		this.fontHeader.DisplayItem = handlerID;

		this.fontHeader.CTM.UpdateFrom(wrapperHandle.CTM);

		// The second bool picks stroke alpha instead of fill alpha, and the first adds 4 to Flags;
		// no colour or colour space is written.
		this.fontHeader.Alpha = fontHeader == false ? wrapperHandle.FillAlpha : wrapperHandle.StrokeAlpha;

		this.fontHeader.BlendMode = wrapperHandle.BlendMode;
		this.fontHeader.SoftMask = wrapperHandle.ViewDeployment;


		if (previousReason == true) this.fontHeader.Flags += 4;


		this.previousReason.DisposeStub(this.fontHeader, this.wrapperHandle);
	}


	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal override void RegisterComponent(GraphicImage handlerID, PdfRenderingGraphicsState wrapperHandle)
	{
		this.fontHeader = this.RemoveVector(PdfRenderCommand.FillImage);
		this.fontHeader.Flags = 0;


		this.fontHeader.DisplayItem = handlerID;

		this.fontHeader.CTM.UpdateFrom(wrapperHandle.CTM);

		this.fontHeader.Alpha = wrapperHandle.FillAlpha;

		this.fontHeader.BlendMode = wrapperHandle.BlendMode;
		this.fontHeader.SoftMask = wrapperHandle.ViewDeployment;


		// Flags was just zeroed, so image nodes always carry exactly 16.
		this.fontHeader.Flags |= 16;


		this.previousReason.DisposeStub(this.fontHeader, this.wrapperHandle);
	}


	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal override void ToggleDisk(GraphicImage handlerID, PdfRenderingGraphicsState wrapperHandle)
	{
		this.fontHeader = this.RemoveVector(PdfRenderCommand.FillImageMask);
		this.fontHeader.Flags = 0;

		this.fontHeader.DisplayItem = handlerID;

		this.fontHeader.CTM.UpdateFrom(wrapperHandle.CTM);

		// Image masks take the fill colour space, colour, alpha and pattern from the state.
		this.fontHeader.ColorSpace = wrapperHandle.FillColorSpace;
		this.fontHeader.Color = wrapperHandle.FillColor;
		this.fontHeader.Alpha = wrapperHandle.FillAlpha;
		this.fontHeader.Pattern = wrapperHandle.FillPattern;
		this.fontHeader.BlendMode = wrapperHandle.BlendMode;
		this.fontHeader.SoftMask = wrapperHandle.ViewDeployment;


		this.previousReason.DisposeStub(this.fontHeader, this.wrapperHandle);
	}


	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal override void BatchBuildPane(GraphicPattern handlerID, PdfRenderingGraphicsState wrapperHandle)
	{
		this.fontHeader = this.RemoveVector(PdfRenderCommand.BeginPatternTile);
		this.fontHeader.Flags = 0;

		this.fontHeader.DisplayItem = handlerID;

		this.fontHeader.CTM.UpdateFrom(wrapperHandle.CTM);

		// Only CTM and soft mask are set for a pattern tile start; colour, alpha and blend mode
		// keep earlier values.
		this.fontHeader.SoftMask = wrapperHandle.ViewDeployment;


		this.previousReason.DisposeStub(this.fontHeader, this.wrapperHandle);
	}


	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal override void RemoveDrive(GraphicPattern handlerID)
	{
		this.fontHeader = this.RemoveVector(PdfRenderCommand.EndPatternTile);
		this.fontHeader.Flags = 0;

		this.fontHeader.DisplayItem = handlerID;

		// No state is passed, so a new matrix object replaces the node's CTM; later builders then
		// call UpdateFrom on this new matrix.
		this.fontHeader.CTM = new PdfMatrix();

		this.previousReason.DisposeStub(this.fontHeader, this.wrapperHandle);
	}


	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal override void GenerateDevice(ExtensibleGraphicPath handlerID, PdfRenderingGraphicsState wrapperHandle, PdfMatrix previousReason, bool fontHeader)
	{
		this.fontHeader = this.RemoveVector(PdfRenderCommand.RenderPattern);
		// DisplayItem pairs the path with the fill pattern, or with the stroke pattern when the
		// bool is true; the same bool sets Flags to 8 and picks stroke alpha.
		this.fontHeader.DisplayItem = new object[] { handlerID, fontHeader == false ? wrapperHandle.FillPattern : wrapperHandle.StrokePattern };

		this.fontHeader.CTM.UpdateFrom(wrapperHandle.CTM);

		this.fontHeader.Flags = fontHeader == false ? (uint)0 : (uint)8;
		this.fontHeader.Alpha = fontHeader == false ? wrapperHandle.FillAlpha : wrapperHandle.StrokeAlpha;
		this.fontHeader.SoftMask = wrapperHandle.ViewDeployment;


		this.previousReason.DisposeStub(this.fontHeader, this.wrapperHandle);
	}


	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal override void InsertStub(double[] handlerID, PdfRenderingGraphicsState wrapperHandle)
	{
		// Emits nothing when the state has no soft mask; otherwise DisplayItem holds the mask
		// followed by the number array.
		if (wrapperHandle.ViewDeployment != null)
		{
			this.fontHeader = this.RemoveVector(PdfRenderCommand.BeginSoftMask);
			this.fontHeader.Flags = 0;

			this.fontHeader.DisplayItem = new object[] { wrapperHandle.ViewDeployment, handlerID };

			this.fontHeader.SoftMask = wrapperHandle.ViewDeployment;

			this.fontHeader.CTM.UpdateFrom(wrapperHandle.CTM);


			this.previousReason.DisposeStub(this.fontHeader, this.wrapperHandle);
		}
	}


	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal override void FreeDomain(PdfRenderingGraphicsState handlerID)
	{
		// Uses the same null test as InsertStub, so an end node appears only if the state still
		// has a soft mask when this runs.
		if (handlerID.ViewDeployment != null)
		{
			this.fontHeader = this.RemoveVector(PdfRenderCommand.EndSoftMask);
			this.fontHeader.Flags = 0;

			this.fontHeader.DisplayItem = handlerID.ViewDeployment;

			this.fontHeader.SoftMask = handlerID.ViewDeployment;

			this.fontHeader.CTM.UpdateFrom(handlerID.CTM);


			this.previousReason.DisposeStub(this.fontHeader, this.wrapperHandle);
		}
	}


	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal override void RemoveFunction(PdfRenderingGraphicsState handlerID)
	{
		// Unlike the begin and end builders, this runs even when the soft mask is null, passing
		// null as both DisplayItem and SoftMask.
		this.fontHeader = this.RemoveVector(PdfRenderCommand.SetSoftMask);
		this.fontHeader.Flags = 0;

		this.fontHeader.DisplayItem = handlerID.ViewDeployment;

		this.fontHeader.SoftMask = handlerID.ViewDeployment;

		this.fontHeader.CTM.UpdateFrom(handlerID.CTM);


		this.previousReason.DisposeStub(this.fontHeader, this.wrapperHandle);
	}


	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal override void CheckForm(double[] handlerID, double[] wrapperHandle, PdfRenderingGraphicsState previousReason, PdfTransparencyGroup fontHeader)
	{
		this.fontHeader = this.RemoveVector(PdfRenderCommand.BeginTransparencyGroup);
		this.fontHeader.Flags = 0;

		this.fontHeader.DisplayItem = new object[] { fontHeader, wrapperHandle, handlerID };

		this.fontHeader.CTM.UpdateFrom(previousReason.CTM);

		// The node keeps the outer alpha, blend mode and soft mask before the state is reset
		// below.
		this.fontHeader.Alpha = previousReason.FillAlpha;

		this.fontHeader.BlendMode = previousReason.BlendMode;
		this.fontHeader.SoftMask = previousReason.ViewDeployment;


		// Resetting the caller's state means content drawn inside the group uses alpha 1, Normal
		// blending and no soft mask; these changes are not undone in this class.
		previousReason.FillAlpha = 1;
		previousReason.StrokeAlpha = 1;

		previousReason.BlendMode = PdfBlendMode.Normal;
		previousReason.ViewDeployment = null;


		this.previousReason.DisposeStub(this.fontHeader, this.wrapperHandle);
	}


	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal override void SplitActivator(PdfRenderingGraphicsState handlerID, PdfTransparencyGroup wrapperHandle)
	{
		this.fontHeader = this.RemoveVector(PdfRenderCommand.EndTransparencyGroup);
		this.fontHeader.Flags = 0;

		this.fontHeader.DisplayItem = wrapperHandle;

		// As in RemoveDrive, a new matrix replaces the node's CTM; alpha, blend mode and soft mask
		// are read from the state passed here, not from the begin node.
		this.fontHeader.CTM = new PdfMatrix();

		this.fontHeader.Alpha = handlerID.FillAlpha;

		this.fontHeader.BlendMode = handlerID.BlendMode;
		this.fontHeader.SoftMask = handlerID.ViewDeployment;


		this.previousReason.DisposeStub(this.fontHeader, this.wrapperHandle);
	}


	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal override void HideTextFile()
	{
		// Replaces the shared node with a new one, so after this call this.fontHeader no longer
		// holds the StrokeContext made in the constructor.
		this.fontHeader = new PdfRenderNode(PdfRenderCommand.ParseComplete);

		this.previousReason.DisposeStub(this.fontHeader, this.wrapperHandle);
	}


	#endregion


	#endregion
}
