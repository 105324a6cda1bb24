/*
 * Turns each drawing callback and its graphics state into a render node and passes it, with the
 * stored settings, to the tile renderer's SplitDomain. Every method first tags the shared caption
 * node with a command through ViewQueue, resets Flags, copies the state fields that command needs
 * (matrix, color space, color, alpha, pattern, blend mode, soft mask), then forwards it. As
 * ViewQueue is written here, one node object is reused for every command, so a field that a method
 * does not set keeps the value left by the previous command. Only the parse-complete callback
 * builds a fresh node.
 */
using System;
using System.Linq;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	// Inheritable pdf tile rendering context, forwards rendering operations to the core renderer.
	internal class AddinSite : MemoryCollection
	{
		// pdf renderer settings
        private MivaFen.Rendering.PdfRendererSettings settings;

		// main renderer, receives actions
        private MivaFen.Rendering.PdfTileRenderer renderer;

		// constructs new context that forwards to the specified renderer using the specified settings
        internal AddinSite(MivaFen.Rendering.PdfTileRenderer renderer, MivaFen.Rendering.PdfRendererSettings settings)
		{
            this.renderer = renderer;
			this.settings = settings;

			// The stroke context is created once and lives on the reused node; the stroke and
			// clip-stroke methods reset its arrays and counters instead of allocating a new one.
			caption.StrokeCtx = new MivaFen.Rendering.Core.StrokeContext();
		}

		// core renderer
        internal MivaFen.Rendering.PdfTileRenderer CleanPage
		{
			get
			{
                return renderer;
			}
		}

		// prepares the render node for the specified command
        internal virtual MivaFen.Rendering.Core.PdfRenderNode ViewQueue(PdfRenderCommand command)
		{
			// Sets the command on the shared caption and returns that same object, so callers
			// write caption = ViewQueue(...) and get the node back unchanged apart from its
			// command.
			caption.Command = command;
			return caption;
		}

		// save rendering state
		///<exclude/>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ConnectStub(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			caption = ViewQueue(MivaFen.Rendering.Core.PdfRenderCommand.SaveGraphicsState);
            
			// Flags is cleared first so bits set by an earlier fill, clip or image command do not
			// carry into this node.
			caption.Flags = 0;
			caption.DisplayItem = state.DisableSelection;
			
			caption.CTM.UpdateFrom(state.CTM);

			caption.ColorSpace = state.StrokeColorSpace;
			caption.Color = state.StrokeColor;

			caption.Alpha = state.StrokeAlpha;
			caption.Pattern = state.StrokePattern;

			caption.BlendMode = state.BlendMode;
			caption.SoftMask = state.SelectQueue;
            
            // Save and restore send the same set of fields; only the command differs.
            renderer.SplitDomain(caption, settings);
		}

		// restore rendering state
		///<exclude/>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ToggleView(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			caption = ViewQueue(MivaFen.Rendering.Core.PdfRenderCommand.RestoreGraphicsState);

			caption.Flags = 0;
            caption.DisplayItem = state.DisableSelection;

			caption.CTM.UpdateFrom(state.CTM);

			caption.ColorSpace = state.StrokeColorSpace;
			caption.Color = state.StrokeColor;

			caption.Alpha = state.StrokeAlpha;
			caption.Pattern = state.StrokePattern;

			caption.BlendMode = state.BlendMode;
			caption.SoftMask = state.SelectQueue;

            renderer.SplitDomain(caption, settings);
		}

		// set{Fill | Stroke | Text}BlendMode(BlendMode blendMode)
		///<exclude/>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void CloneLine(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			// Only the matrix and blend mode are refreshed here; color, alpha and pattern fields
			// still hold whatever the previous command stored.
			caption = ViewQueue(MivaFen.Rendering.Core.PdfRenderCommand.SetBlendMode);

			caption.Flags = 0;

			caption.CTM.UpdateFrom(state.CTM);

			caption.BlendMode = state.BlendMode;

            renderer.SplitDomain(caption, settings);
		}

		// StrokePath()
		///<exclude/>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ReduceSymbol(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, bool softMask)
		{
			caption = ViewQueue(MivaFen.Rendering.Core.PdfRenderCommand.StrokePath);

			caption.Flags = 0;

			// Writes the path's bounds into the node's four box fields through ref arguments;
			// these are still in path space at this point.
			path.ToggleView(ref caption.LLX, ref caption.LLY, ref caption.URX, ref caption.URY);
			// Half the line width pads the box on every side, because a stroke extends that far
			// beyond the path. For example, bounds 10..20 with width 4 become 8..22.
			double w = state.LineWidth / 2;

			caption.LLX -= w;
			caption.LLY -= w;
			caption.URX += w;
			caption.URY += w;

			double llx, lly, urx, ury, ulx, uly, lrx, lry;

			// All four corners are mapped through the matrix, not just two, because a rotation can
			// move any corner to the extreme.
			state.CTM.TransformPoint(caption.LLX, caption.LLY, out llx, out lly);
			state.CTM.TransformPoint(caption.URX, caption.URY, out urx, out ury);
			state.CTM.TransformPoint(caption.LLX, caption.URY, out ulx, out uly);
			state.CTM.TransformPoint(caption.URX, caption.LLY, out lrx, out lry);

			// All four corners are transformed, so min/max gives a box that covers the shape
			// under flips and rotations.
			caption.LLX = Math.Min(Math.Min(llx, urx), Math.Min(ulx, lrx));
			caption.LLY = Math.Min(Math.Min(lly, ury), Math.Min(uly, lry));
			caption.URX = Math.Max(Math.Max(llx, urx), Math.Max(ulx, lrx));
			caption.URY = Math.Max(Math.Max(lly, ury), Math.Max(uly, lry));
            
            caption.DisplayItem = path;
			caption.CTM.UpdateFrom(state.CTM);

			// Flags was zeroed above, so a stroke node ends with Flags 0 or 0x01 depending on
			// softMask.
			if (softMask)
			{
				caption.Flags = 0x01;
			}

			caption.ColorSpace = state.StrokeColorSpace;
			caption.Color = state.StrokeColor;

			caption.Alpha = state.StrokeAlpha;

			caption.Pattern = state.StrokePattern;

			// Beg and Seg belong to the reused stroke context, so they are wiped before each
			// stroke to drop data from an earlier stroke.
			Array.Clear(caption.StrokeCtx.Beg, 0, caption.StrokeCtx.Beg.Length);
			Array.Clear(caption.StrokeCtx.Seg, 0, caption.StrokeCtx.Seg.Length);

			caption.StrokeCtx.LineJoin = state.LineJoin;
			caption.StrokeCtx.LineCap = state.LineCap;
			caption.StrokeCtx.LineWidth = state.LineWidth;
			caption.StrokeCtx.MiterLimit = state.MiterLimit;

			// Counters, the dot marker and the dash-walking fields below restart at zero so the
			// dash pattern begins fresh at its phase for this path.
			caption.StrokeCtx.Sn = 0;
            caption.StrokeCtx.Bn = 0;
			caption.StrokeCtx.IsDot = false;

			caption.StrokeCtx.DashPattern = state.DashPattern;
			caption.StrokeCtx.DashPhase = state.DashPhase;

			caption.StrokeCtx.Toggle = false;
			caption.StrokeCtx.Offset = 0;
			caption.StrokeCtx.Phase = 0;

			caption.BlendMode = state.BlendMode;
			caption.SoftMask = state.SelectQueue;

            renderer.SplitDomain(caption, settings);
		}

		// FillPath({NZ|EO}, softMask = true | false)
		///<exclude/>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void HideDockingPane(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool softMask)
		{
			caption = ViewQueue(MivaFen.Rendering.Core.PdfRenderCommand.FillPath);

			caption.Flags = 0x00;

			// Unlike the stroke case, the fill box is not padded, since a fill stays inside the
			// path outline.
			path.ToggleView(ref caption.LLX, ref caption.LLY, ref caption.URX, ref caption.URY);

			double llx, lly, urx, ury, ulx, uly, lrx, lry;

			state.CTM.TransformPoint(caption.LLX, caption.LLY, out llx, out lly);
			state.CTM.TransformPoint(caption.URX, caption.URY, out urx, out ury);
			state.CTM.TransformPoint(caption.LLX, caption.URY, out ulx, out uly);
			state.CTM.TransformPoint(caption.URX, caption.LLY, out lrx, out lry);

			caption.LLX = Math.Min(Math.Min(llx, urx), Math.Min(ulx, lrx));
			caption.LLY = Math.Min(Math.Min(lly, ury), Math.Min(uly, lry));
			caption.URX = Math.Max(Math.Max(llx, urx), Math.Max(ulx, lrx));
			caption.URY = Math.Max(Math.Max(lly, ury), Math.Max(uly, lry));

			caption.DisplayItem = path;

			caption.CTM.UpdateFrom(state.CTM);

			caption.ColorSpace = state.FillColorSpace;
			caption.Color = state.FillColor;

			caption.Alpha = state.FillAlpha;

			caption.Pattern = state.FillPattern;

			caption.BlendMode = state.BlendMode;
			caption.SoftMask = state.SelectQueue;

			caption.Flags = 0x00;

			// Flag bits add up: softMask true with EvenOdd gives 0x1 + 0x2 = 0x3; nonzero winding
			// without soft mask leaves 0.
			if (softMask)
			{
				caption.Flags += 0x1;
			}
			
			if (fillMode == MivaFen.Graphics.PdfFillMode.EvenOdd)
			{
				caption.Flags += 0x2;
			}

            renderer.SplitDomain(caption, settings);
		}

		// ClipPath({NZ|EO})
		///<exclude/>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void SplitDomain(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool softMask)
		{
			// Clip depth is raised on the caller's state object before the node is sent, so later
			// commands see the deeper count.
			state.ClipDepth++;

			caption = ViewQueue(MivaFen.Rendering.Core.PdfRenderCommand.ClipPath);

			caption.Flags = 0x00;
			// Clip nodes carry the path in DisplayItem, but no box is computed here; the box
			// fields are left as they are.
			caption.DisplayItem = path;

			caption.CTM.UpdateFrom(state.CTM);

			caption.ColorSpace = state.FillColorSpace;
			caption.Color = state.FillColor;

			caption.Alpha = state.FillAlpha;
			caption.BlendMode = state.BlendMode;
			caption.SoftMask = state.SelectQueue;

			caption.Flags = 0x00;
			if (fillMode == MivaFen.Graphics.PdfFillMode.EvenOdd)
			{
				caption.Flags += 0x2;
			}

			if (softMask)
			{
				caption.Flags += 0x1;

				// Only the low 8 bits of CloneView are kept and moved to bits 24..31 of Flags. For
				// example, CloneView 0x103 with EvenOdd and softMask gives 0x2 + 0x1 + (3 << 24) =
				// 0x03000003.
				uint depth = (uint)(state.CloneView & 0xff);
				caption.Flags += (depth << 24);
			}
			
            renderer.SplitDomain(caption, settings);
		}

		// ClipStrokePath()
		///<exclude/>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ToggleStore(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			// Like a path clip, a stroke clip raises the clip depth on the shared state first.
			state.ClipDepth++;

			caption = ViewQueue(MivaFen.Rendering.Core.PdfRenderCommand.ClipStrokePath);

			caption.Flags = 0x00;
			caption.DisplayItem = path;

			caption.CTM.UpdateFrom(state.CTM);

			caption.ColorSpace = state.StrokeColorSpace;
			caption.Color = state.StrokeColor;

			caption.Alpha = state.StrokeAlpha;

			// The stroke context is reset exactly as for a normal stroke, so clipping by a stroke
			// starts with empty segment data and a fresh dash position.
			Array.Clear(caption.StrokeCtx.Beg, 0, caption.StrokeCtx.Beg.Length);
			Array.Clear(caption.StrokeCtx.Seg, 0, caption.StrokeCtx.Seg.Length);

			caption.StrokeCtx.LineJoin = state.LineJoin;
			caption.StrokeCtx.LineCap = state.LineCap;
			caption.StrokeCtx.LineWidth = state.LineWidth;
			caption.StrokeCtx.MiterLimit = state.MiterLimit;

			caption.StrokeCtx.Sn = 0;
            caption.StrokeCtx.Bn = 0;
			caption.StrokeCtx.IsDot = false;

			caption.StrokeCtx.DashPattern = state.DashPattern;
			caption.StrokeCtx.DashPhase = state.DashPhase;

			caption.StrokeCtx.Toggle = false;
			caption.StrokeCtx.Offset = 0;
			caption.StrokeCtx.Phase = 0;

			caption.BlendMode = state.BlendMode;
			caption.SoftMask = state.SelectQueue;

			renderer.SplitDomain(caption, settings);
		}

		// ShFill(insideShadingArea, strokeAlpha = true | false)
		///<exclude/>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void TestDisk(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.PdfRenderingGraphicsState state, bool insideShadingArea, bool useStrokeAlpha)
		{
			caption = ViewQueue(MivaFen.Rendering.Core.PdfRenderCommand.FillShading);

			caption.Flags = 0x00;

			caption.DisplayItem = shading;
			caption.CTM.UpdateFrom(state.CTM);

			// A shading fill takes stroke or fill alpha depending on the caller's flag; no color
			// or pattern is set because the shading itself supplies color.
			caption.Alpha = useStrokeAlpha ? state.StrokeAlpha : state.FillAlpha;
			caption.BlendMode = state.BlendMode;
			caption.SoftMask = state.SelectQueue;

			if (insideShadingArea)
			{
				// Flag 0x4 marks a fill limited to the shading's own area; otherwise Flags stays
				// 0.
				caption.Flags += 0x4;
			}

			renderer.SplitDomain(caption, settings);
		}

		// DrawImage()
		///<exclude/>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void NavigateTextFile(MivaFen.Rendering.Core.GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			caption = ViewQueue(MivaFen.Rendering.Core.PdfRenderCommand.FillImage);

			caption.Flags = 0x00;

			caption.DisplayItem = image;
			caption.CTM.UpdateFrom(state.CTM);

			caption.Alpha = state.FillAlpha;
			caption.BlendMode = state.BlendMode;
			caption.SoftMask = state.SelectQueue;

			// Flags was just zeroed, so a plain image node always carries exactly 0x10.
			caption.Flags += 0x10;

			renderer.SplitDomain(caption, settings);
		}

		// DrawImage(insideMask = true);
		///<exclude/>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void JoinFile(MivaFen.Rendering.Core.GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			// An image mask node takes the fill color and fill pattern, since the image supplies
			// only the mask and no color of its own.
			caption = ViewQueue(MivaFen.Rendering.Core.PdfRenderCommand.FillImageMask);

			caption.Flags = 0x00;

			caption.DisplayItem = image;
			caption.CTM.UpdateFrom(state.CTM);

			caption.ColorSpace = state.FillColorSpace;
			caption.Color = state.FillColor;
			caption.Alpha = state.FillAlpha;
			caption.Pattern = state.FillPattern;
			caption.BlendMode = state.BlendMode;
			caption.SoftMask = state.SelectQueue;

			renderer.SplitDomain(caption, settings);
		}

		// <begin tiling pattern area>...<end tiling pattern area>
		///<exclude/>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ProcessXmlFile(MivaFen.Rendering.Core.GraphicPattern pattern, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			// Opening a pattern tile sends only the pattern, matrix and soft mask; the tile
			// content follows as ordinary commands until the matching end call.
			caption = ViewQueue(MivaFen.Rendering.Core.PdfRenderCommand.BeginPatternTile);

			caption.Flags = 0x00;

			caption.DisplayItem = pattern;
			caption.CTM.UpdateFrom(state.CTM);
			caption.SoftMask = state.SelectQueue;

			renderer.SplitDomain(caption, settings);
		}

		// end tiling pattern area
		///<exclude/>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ToggleDisk(MivaFen.Rendering.Core.GraphicPattern pattern)
		{
			caption = ViewQueue(MivaFen.Rendering.Core.PdfRenderCommand.EndPatternTile);

			caption.Flags = 0x00;

			caption.DisplayItem = pattern;
			// No graphics state is passed when a tile ends, so the node gets a newly constructed
			// matrix instead of a copy of the current one.
			caption.CTM = new MivaFen.Graphics.PdfMatrix();

			renderer.SplitDomain(caption, settings);
		}

		// selects "friendly" pattern render
		///<exclude/>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void SelectNode(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfMatrix matrix, bool stroke)
		{
			caption = ViewQueue(MivaFen.Rendering.Core.PdfRenderCommand.RenderPattern);

			// DisplayItem bundles the path and either the stroke or the fill pattern, chosen by
			// the stroke argument.
			caption.DisplayItem = new object[] { path, stroke ? state.StrokePattern : state.FillPattern };
			caption.CTM.UpdateFrom(state.CTM);

			// Flag 0x8 tells stroke from fill; alpha follows the same choice on the next line.
			caption.Flags = stroke ? 0x8u : 0x0u;
			caption.Alpha = stroke ? state.StrokeAlpha : state.FillAlpha; 
			caption.SoftMask = state.SelectQueue;

			renderer.SplitDomain(caption, settings);
		}

		// SaveSoftMask(groupXObject, matrix, bbox);
		///<exclude/>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void SelectForm(double[] bbox, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			// Nothing is sent when no soft mask is set, so begin and end soft-mask nodes appear
			// only as a pair around a real mask.
			if (state.SelectQueue != null)
			{
				caption = ViewQueue(MivaFen.Rendering.Core.PdfRenderCommand.BeginSoftMask);

				caption.Flags = 0x00;

				// The node carries both the mask object and the bounding box as a two-element
				// array.
				caption.DisplayItem = new object[] { state.SelectQueue, bbox };
				caption.SoftMask = state.SelectQueue;
				caption.CTM.UpdateFrom(state.CTM);

				renderer.SplitDomain(caption, settings);
			}
		}

		// end soft mask
		///<exclude/>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void NavigateClient(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			// Uses the same null guard as the begin call, keeping begin and end soft-mask nodes
			// balanced.
			if (state.SelectQueue != null)
			{
				caption = ViewQueue(MivaFen.Rendering.Core.PdfRenderCommand.EndSoftMask);

				caption.Flags = 0x00;

				caption.DisplayItem = state.SelectQueue;
				caption.SoftMask = state.SelectQueue;
				caption.CTM.UpdateFrom(state.CTM);

				renderer.SplitDomain(caption, settings);
			}
		}

		// sets soft mask
		///<exclude/>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void SaveSelection(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			// Unlike begin and end, this call has no null check, so a set-soft-mask node is sent
			// even when the mask is null.
			caption = ViewQueue(MivaFen.Rendering.Core.PdfRenderCommand.SetSoftMask);

			caption.Flags = 0x00;

			caption.DisplayItem = state.SelectQueue;
			caption.SoftMask = state.SelectQueue;
			caption.CTM.UpdateFrom(state.CTM);

			renderer.SplitDomain(caption, settings);
		}

		// transparency group, {isolated = true/false}, {knockout = true/false}
		///<exclude/>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void OpenContext(double[] boundingBox, double[] groupMatrix, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfTransparencyGroup group)
		{
			// The group's alpha, blend mode and soft mask are copied into the node first; only
			// after that is the state reset.
			caption = ViewQueue(MivaFen.Rendering.Core.PdfRenderCommand.BeginTransparencyGroup);

			caption.Flags = 0x00;

			// DisplayItem holds the group, its matrix and its bounding box, in that order.
			caption.DisplayItem = new object[] { group, groupMatrix, boundingBox };

			caption.CTM.UpdateFrom(state.CTM);

			caption.Alpha = state.FillAlpha;
			caption.BlendMode = state.BlendMode;
			caption.SoftMask = state.SelectQueue;

			// Resetting the caller's state makes the group's contents draw at full alpha, Normal
			// blend and no mask. If these lines ran before the copies above, the node would record
			// the neutral values instead of the group's own.
			state.FillAlpha = 1.0;
			state.StrokeAlpha = 1.0;
			state.BlendMode = MivaFen.Graphics.PdfBlendMode.Normal;
			state.SelectQueue = null;

			renderer.SplitDomain(caption, settings);
		}

		// transparency group composing
		///<exclude/>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ListPartition(MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfTransparencyGroup group)
		{
			caption = ViewQueue(MivaFen.Rendering.Core.PdfRenderCommand.EndTransparencyGroup);

			caption.Flags = 0x00;

			caption.DisplayItem = group;

			// Composing the group uses a newly constructed matrix rather than the current one.
			caption.CTM = new MivaFen.Graphics.PdfMatrix();

			// Alpha, blend mode and soft mask are read from the state as it stands when the group
			// ends.
			caption.Alpha = state.FillAlpha;
			caption.BlendMode = state.BlendMode;
			caption.SoftMask = state.SelectQueue;

			renderer.SplitDomain(caption, settings);
		}

		// when page parse completes
		///<exclude/>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void OrderQueue()
		{
			// Builds a new node rather than calling ViewQueue, and stores it in caption, so later
			// calls reuse this node.
			caption = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.ParseComplete);
			renderer.SplitDomain(caption, settings);
		}
	}
}
