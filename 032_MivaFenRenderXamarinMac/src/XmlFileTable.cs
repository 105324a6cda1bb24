/*
 * Turns each graphics operation reported through the WindowContext hooks into a render node and
 * passes it at once to the PdfTileRenderer, together with the stored settings. Every override
 * other than InsertLine gets its node from SearchImage, which only changes the Command of the one
 * node held in parentKeywords. That same node object is refilled from the current
 * PdfRenderingGraphicsState and passed again on each call. Flags is built from bit values: 1 for
 * aliasing, 2 for even-odd fill, 4 for shading bounds, 8 for a stroke pattern and 16 for an image;
 * clip nodes also carry a state byte in the top 8 bits. The clip hooks raise state.ClipDepth, and
 * the transparency-group hook resets the state's alpha, blend mode and soft mask after recording
 * them.
 */
using System;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Mac
{
	using Core = MivaFen.Rendering.Core;

	/// <summary>
	/// A list that builds itself according to the PDF graphic instructions.
	/// </summary>
	class XmlFileTable : WindowContext
	{
		/// <summary>
		/// Receives every node built here through SelectBookmark; it is set once in the
		/// constructor.
		/// </summary>
		readonly PdfTileRenderer tileRenderer;
		/// <summary>
		/// Passed unchanged alongside each node to the renderer.
		/// </summary>
		readonly PdfRendererSettings settings;

		/// <summary>
		/// Default constructor. Constructs a PDF list.
		/// </summary>
		/// <param name="parser">The PDF graphics parser that builds the list according to the graphic instructions in the PDF file.</param>
		/// <param name="setting">The settings of the PDF renderer.</param>
		internal XmlFileTable(PdfTileRenderer parser, PdfRendererSettings setting)
		{
			tileRenderer = parser;
			settings = setting;
			// The base constructor has already created parentKeywords with a CTM. Only this
			// constructor gives it a StrokeContext, which the stroke and stroke-clip hooks then
			// clear and refill in place on each call instead of allocating a new one.
			parentKeywords.StrokeCtx = new Core.StrokeContext();
		}

		/// <summary>
		/// Returns the PDF graphics parser that built this list according to the graphic instructions in the PDF file. 
		/// </summary>
		internal PdfTileRenderer InsertBookmark
		{
			get
			{
				return tileRenderer;
			}
		}

		/// <summary>
		/// Creates a new PDF rendering node with specified PDF rendering command.
		/// </summary>
		/// <param name="command">The PDF rendering command.</param>
		/// <returns>
		/// The <see cref="MivaFen.Rendering.Core.PdfRenderNode"/> instance.
		/// </returns>
		internal virtual Core.PdfRenderNode SearchImage(Core.PdfRenderCommand command)
		{
			// No new node is allocated: the command of the existing parentKeywords is overwritten
			// and the same object is returned, so callers that assign the result back to
			// parentKeywords keep the same reference. Fields from the previous command stay on the
			// node until the caller overwrites them, which is why each caller resets Flags and
			// sets the fields its command uses.
			parentKeywords.Command = command;
			return parentKeywords;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ToggleDockingPane(PdfRenderingGraphicsState state)
		{
			// Save (q) and restore (Q) fill identical fields: the state's AddSymbol as display
			// item, the CTM, the stroke color settings, the blend mode and the soft mask. Only the
			// Command tells the two nodes apart.
			parentKeywords = SearchImage(Core.PdfRenderCommand.SaveGraphicsState);
			parentKeywords.Flags = 0;
			parentKeywords.DisplayItem = state.AddSymbol;
			parentKeywords.CTM.UpdateFrom(state.CTM);
			parentKeywords.ColorSpace = state.StrokeColorSpace;
			parentKeywords.Color = state.StrokeColor;
			parentKeywords.Alpha = state.StrokeAlpha;
			parentKeywords.Pattern = state.StrokePattern;
			parentKeywords.BlendMode = state.BlendMode;
			parentKeywords.SoftMask = state.IncreaseVector;

			tileRenderer.SelectBookmark
				(
					parentKeywords, 
					settings
				);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void CleanNode(PdfRenderingGraphicsState state)
		{
			parentKeywords = SearchImage(Core.PdfRenderCommand.RestoreGraphicsState);
			parentKeywords.Flags = 0;
			parentKeywords.DisplayItem = state.AddSymbol;
			parentKeywords.CTM.UpdateFrom(state.CTM);
			parentKeywords.ColorSpace = state.StrokeColorSpace;
			parentKeywords.Color = state.StrokeColor;
			parentKeywords.Alpha = state.StrokeAlpha;
			parentKeywords.Pattern = state.StrokePattern;
			parentKeywords.BlendMode = state.BlendMode;
			parentKeywords.SoftMask = state.IncreaseVector;

			tileRenderer.SelectBookmark
				(
					parentKeywords, 
					settings
				);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ProcessTemplate(PdfRenderingGraphicsState state)
		{
			// Only the CTM and blend mode are refreshed here. Color, alpha, pattern, soft mask and
			// display item keep whatever the previous command left on the shared node.
			parentKeywords = SearchImage(Core.PdfRenderCommand.SetBlendMode);
			parentKeywords.Flags = 0;
			parentKeywords.CTM.UpdateFrom(state.CTM);
			parentKeywords.BlendMode = state.BlendMode;

			tileRenderer.SelectBookmark
				(
					parentKeywords, 
					settings
				);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void DisposeResource(Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool ensureAliasing)
		{
			parentKeywords = SearchImage(Core.PdfRenderCommand.StrokePath);
			parentKeywords.Flags = 0;

			// CleanNode on the path fills the four bound fields through ref. Half the line width
			// is then added on each side, because a stroke reaches that far past the path.
			// Example: x from 10 to 20 with LineWidth 4 gives an offset of 2, so x runs from 8 to
			// 22 before the CTM is applied.
			path.CleanNode(ref parentKeywords.LLX, ref parentKeywords.LLY, ref parentKeywords.URX, ref parentKeywords.URY);
			var offset = state.LineWidth / 2.0;
			parentKeywords.LLX -= offset;
			parentKeywords.LLY -= offset;
			parentKeywords.URX += offset;
			parentKeywords.URY += offset;

			double x1, y1, x2, y2;
			double x3, y3, x4, y4;
			// All four corners are transformed and then sorted with Min and Max; this
			// ensures LL is below and left of UR even when the CTM flips an axis or rotates.
			state.CTM.TransformPoint(parentKeywords.LLX, parentKeywords.LLY, out x1, out y1);
			state.CTM.TransformPoint(parentKeywords.URX, parentKeywords.URY, out x2, out y2);
			state.CTM.TransformPoint(parentKeywords.LLX, parentKeywords.URY, out x3, out y3);
			state.CTM.TransformPoint(parentKeywords.URX, parentKeywords.LLY, out x4, out y4);
			parentKeywords.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
			parentKeywords.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
			parentKeywords.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
			parentKeywords.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));

			parentKeywords.DisplayItem = path;
			parentKeywords.CTM.UpdateFrom(state.CTM);
			// Flags is assigned here rather than added to, so 1 is the only bit a stroke node can
			// carry.
			if (ensureAliasing)
			{
				parentKeywords.Flags = 1;
			}

			parentKeywords.ColorSpace = state.StrokeColorSpace;
			parentKeywords.Color = state.StrokeColor;
			parentKeywords.Alpha = state.StrokeAlpha;
			parentKeywords.Pattern = state.StrokePattern;
			// One stroke context object serves every stroke node, so its Beg and Seg arrays, Sn
			// and Bn counters, IsDot, Toggle, Offset and Phase are cleared here. Without this, the
			// previous stroke's values would carry into this one. Only the style values are taken
			// from the state.
			Array.Clear(parentKeywords.StrokeCtx.Beg, 0, parentKeywords.StrokeCtx.Beg.Length);
			Array.Clear(parentKeywords.StrokeCtx.Seg, 0, parentKeywords.StrokeCtx.Seg.Length);
			parentKeywords.StrokeCtx.LineJoin = state.LineJoin;
			parentKeywords.StrokeCtx.LineCap = state.LineCap;
			parentKeywords.StrokeCtx.LineWidth = state.LineWidth;
			parentKeywords.StrokeCtx.MiterLimit = state.MiterLimit;
			parentKeywords.StrokeCtx.Sn = 0;
			parentKeywords.StrokeCtx.Bn = 0;
			parentKeywords.StrokeCtx.IsDot = false;
			parentKeywords.StrokeCtx.DashPattern = state.DashPattern;
			parentKeywords.StrokeCtx.DashPhase = state.DashPhase;
			parentKeywords.StrokeCtx.Toggle = false;
			parentKeywords.StrokeCtx.Offset = 0;
			parentKeywords.StrokeCtx.Phase = 0;
			parentKeywords.BlendMode = state.BlendMode;
			parentKeywords.SoftMask = state.IncreaseVector;

			tileRenderer.SelectBookmark
				(
					parentKeywords, 
					settings
				);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void CloneVector(Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool ensureAliasing)
		{
			parentKeywords = SearchImage(Core.PdfRenderCommand.FillPath);
			parentKeywords.Flags = 0;
			
			path.CleanNode(ref parentKeywords.LLX, ref parentKeywords.LLY, ref parentKeywords.URX, ref parentKeywords.URY);
			
			double x1, y1, x2, y2, x3, y3, x4, y4;
			// Fill bounds are not widened, but the corners are transformed and sorted as in the
			// stroke hook. Example: a 90-degree CTM rotation (x,y)->(-y,x) maps the box
			// (0,0)-(10,5) to corners whose x values span -5 to 0 and whose y values span 0 to 10.
			state.CTM.TransformPoint(parentKeywords.LLX, parentKeywords.LLY, out x1, out y1);
			state.CTM.TransformPoint(parentKeywords.URX, parentKeywords.URY, out x2, out y2);
			state.CTM.TransformPoint(parentKeywords.LLX, parentKeywords.URY, out x3, out y3);
			state.CTM.TransformPoint(parentKeywords.URX, parentKeywords.LLY, out x4, out y4);
			parentKeywords.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
			parentKeywords.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
			parentKeywords.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
			parentKeywords.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));

			parentKeywords.DisplayItem = path;
			parentKeywords.CTM.UpdateFrom(state.CTM);
			parentKeywords.ColorSpace = state.FillColorSpace;
			parentKeywords.Color = state.FillColor;
			parentKeywords.Alpha = state.FillAlpha;
			parentKeywords.Pattern = state.FillPattern;
			parentKeywords.BlendMode = state.BlendMode;
			parentKeywords.SoftMask = state.IncreaseVector;
			// Flags is reset again after the field copies and then built by addition. Aliasing
			// adds 1 and even-odd adds 2, so an aliased even-odd fill gets 3.
			parentKeywords.Flags = 0;
			if (ensureAliasing)
			{
				parentKeywords.Flags += 1;
			}
			if (fillMode == PdfFillMode.EvenOdd)
			{
				parentKeywords.Flags += 2;
			}

			tileRenderer.SelectBookmark
				(
					parentKeywords, 
					settings
				);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void SelectBookmark(Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool ensureAliasing)
		{
			// Each clip raises ClipDepth by one before its node is sent; nothing in this class
			// lowers it.
			state.ClipDepth++;

			parentKeywords = SearchImage(Core.PdfRenderCommand.ClipPath);
			parentKeywords.Flags = 0;
			
			// ignore path bounds according to PDF specs
			parentKeywords.DisplayItem = path;
			parentKeywords.CTM.UpdateFrom(state.CTM);
			parentKeywords.ColorSpace = state.FillColorSpace;
			parentKeywords.Color = state.FillColor;
			parentKeywords.Alpha = state.FillAlpha;
			parentKeywords.BlendMode = state.BlendMode;
			parentKeywords.SoftMask = state.IncreaseVector;
			// Even-odd adds 2. Aliasing adds 1 and also moves the low byte of state.DeployNode
			// into the top 8 bits. Example: DeployNode 0x1234 with even-odd and aliasing gives 2 +
			// 1 + 0x34000000 = 0x34000003; without aliasing, the top byte stays 0.
			parentKeywords.Flags = 0;
			if (fillMode == PdfFillMode.EvenOdd)
			{
				parentKeywords.Flags += 2;
			}
			if (ensureAliasing)
			{
				parentKeywords.Flags += 1;
				uint lowByte = (uint)(state.DeployNode & 0xFF);
				parentKeywords.Flags += (lowByte << 24);
			}

			tileRenderer.SelectBookmark
				(
					parentKeywords, 
					settings
				);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void LoadGroup(Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			state.ClipDepth++;

			// This clip variant takes the stroke color and the full stroke style, and it resets
			// the shared stroke context the same way the stroke hook does. It never sets any Flags
			// bit and does not set Pattern.
			parentKeywords = SearchImage(Core.PdfRenderCommand.ClipStrokePath);
			parentKeywords.Flags = 0;

			// ignore path bounds according to PDF specs
			parentKeywords.DisplayItem = path;
			parentKeywords.CTM.UpdateFrom(state.CTM);
			parentKeywords.ColorSpace = state.StrokeColorSpace;
			parentKeywords.Color = state.StrokeColor;
			parentKeywords.Alpha = state.StrokeAlpha;
			Array.Clear(parentKeywords.StrokeCtx.Beg, 0, parentKeywords.StrokeCtx.Beg.Length);
			Array.Clear(parentKeywords.StrokeCtx.Seg, 0, parentKeywords.StrokeCtx.Seg.Length);
			parentKeywords.StrokeCtx.LineJoin = state.LineJoin;
			parentKeywords.StrokeCtx.LineCap = state.LineCap;
			parentKeywords.StrokeCtx.LineWidth = state.LineWidth;
			parentKeywords.StrokeCtx.MiterLimit = state.MiterLimit;
			parentKeywords.StrokeCtx.Sn = 0;
			parentKeywords.StrokeCtx.Bn = 0;
			parentKeywords.StrokeCtx.IsDot = false;
			parentKeywords.StrokeCtx.DashPattern = state.DashPattern;
			parentKeywords.StrokeCtx.DashPhase = state.DashPhase;
			parentKeywords.StrokeCtx.Toggle = false;
			parentKeywords.StrokeCtx.Offset = 0;
			parentKeywords.StrokeCtx.Phase = 0;
			parentKeywords.BlendMode = state.BlendMode;
			parentKeywords.SoftMask = state.IncreaseVector;

			tileRenderer.SelectBookmark
				(
					parentKeywords, 
					settings
				);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void FreeComponent(Core.GraphicShading shading, PdfRenderingGraphicsState state, bool bbox, bool useStrokeParams)
		{
			parentKeywords = SearchImage(Core.PdfRenderCommand.FillShading);
			parentKeywords.Flags = 0;

			// ignore shading bounds according to PDF specs
			parentKeywords.DisplayItem = shading;
			parentKeywords.CTM.UpdateFrom(state.CTM);
			// Alpha comes from the stroke or the fill alpha, as useStrokeParams selects. Color,
			// ColorSpace and Pattern are not set for shadings, so they keep the previous command's
			// values.
			parentKeywords.Alpha = (useStrokeParams ? state.StrokeAlpha : state.FillAlpha);
			parentKeywords.BlendMode = state.BlendMode;
			parentKeywords.SoftMask = state.IncreaseVector;
			// Bit 4 marks that the shading should fill its bounds.
			if (bbox)
			{
				parentKeywords.Flags += 4;
			}

			tileRenderer.SelectBookmark
				(
					parentKeywords, 
					settings
				);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void SortBookmark(Core.GraphicImage image, PdfRenderingGraphicsState state)
		{
			parentKeywords = SearchImage(Core.PdfRenderCommand.FillImage);
			parentKeywords.Flags = 0;

			// ignore image bounds according to PDF specs
			parentKeywords.DisplayItem = image;
			parentKeywords.CTM.UpdateFrom(state.CTM);
			parentKeywords.Alpha = state.FillAlpha;
			parentKeywords.BlendMode = state.BlendMode;
			parentKeywords.SoftMask = state.IncreaseVector;
			// Bit 16 is set only by this image hook. Image masks in DeployNetwork keep Flags at 0
			// and take the fill color, color space and pattern instead.
			parentKeywords.Flags |= 16;

			tileRenderer.SelectBookmark
				(
					parentKeywords, 
					settings
				);			
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void DeployNetwork(Core.GraphicImage image, PdfRenderingGraphicsState state)
		{
			parentKeywords = SearchImage(Core.PdfRenderCommand.FillImageMask);
			parentKeywords.Flags = 0;

			// ignore image bounds according to PDF specs
			parentKeywords.DisplayItem = image;
			parentKeywords.CTM.UpdateFrom(state.CTM);
			parentKeywords.ColorSpace = state.FillColorSpace;
			parentKeywords.Color = state.FillColor;
			parentKeywords.Alpha = state.FillAlpha;
			parentKeywords.Pattern = state.FillPattern;
			parentKeywords.BlendMode = state.BlendMode;
			parentKeywords.SoftMask = state.IncreaseVector;

			tileRenderer.SelectBookmark
				(
					parentKeywords, 
					settings
				);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void SaveNetwork(Core.GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			// The begin-tile node records only the pattern, the CTM and the soft mask. The
			// matching end-tile node is sent by RegisterControl.
			parentKeywords = SearchImage(Core.PdfRenderCommand.BeginPatternTile);
			parentKeywords.Flags = 0;

			// do NOT update pattern bounds, its unknown when iterating the node list
			parentKeywords.DisplayItem = pattern;
			parentKeywords.CTM.UpdateFrom(state.CTM);
			parentKeywords.SoftMask = state.IncreaseVector;

			tileRenderer.SelectBookmark
				(
					parentKeywords, 
					settings
				);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void RegisterControl(Core.GraphicPattern pattern)
		{
			parentKeywords = SearchImage(Core.PdfRenderCommand.EndPatternTile);
			parentKeywords.Flags = 0;
			parentKeywords.DisplayItem = pattern;
			// No state is passed to this hook, so instead of copying a CTM, the node gets a newly
			// constructed PdfMatrix. Later hooks then update that new matrix in place.
			parentKeywords.CTM = new PdfMatrix();

			tileRenderer.SelectBookmark
				(
					parentKeywords, 
					settings
				);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ShowTreeNode(Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix pmat, bool strokeMode)
		{
			parentKeywords = SearchImage(Core.PdfRenderCommand.RenderPattern);
			// DisplayItem is a two-element array: the path first, then the stroke or fill pattern
			// selected by strokeMode.
			parentKeywords.DisplayItem = new object[2] { path, (strokeMode ? state.StrokePattern : state.FillPattern) };
			parentKeywords.CTM.UpdateFrom(state.CTM);
			// Flags is assigned directly, as 8 for stroke mode and 0 for fill, and alpha follows
			// the same choice.
			parentKeywords.Flags = (strokeMode ? (uint)8 : 0);
			parentKeywords.Alpha = (strokeMode ? state.StrokeAlpha : state.FillAlpha);
			parentKeywords.SoftMask = state.IncreaseVector;

			tileRenderer.SelectBookmark
				(
					parentKeywords, 
					settings
				);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void TestView(double[] rect, PdfRenderingGraphicsState state)
		{
			// With no soft mask on the state, this hook sends nothing. Otherwise DisplayItem pairs
			// the mask with the rectangle.
			if (state.IncreaseVector != null)
			{
				parentKeywords = SearchImage(Core.PdfRenderCommand.BeginSoftMask);
				parentKeywords.Flags = 0;
				parentKeywords.DisplayItem = new object[] { state.IncreaseVector, rect };
				parentKeywords.SoftMask = state.IncreaseVector;
				parentKeywords.CTM.UpdateFrom(state.CTM);

				tileRenderer.SelectBookmark
					(
						parentKeywords, 
						settings
					);
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void SaveTemplate(PdfRenderingGraphicsState state)
		{
			// As in TestView, an end node is sent only when a soft mask is set. A begin and end
			// pair therefore appears only if the state holds a mask at both calls.
			if (state.IncreaseVector != null)
			{
				parentKeywords = SearchImage(Core.PdfRenderCommand.EndSoftMask);
				parentKeywords.Flags = 0;
				parentKeywords.DisplayItem = state.IncreaseVector;
				parentKeywords.SoftMask = state.IncreaseVector;
				parentKeywords.CTM.UpdateFrom(state.CTM);

				tileRenderer.SelectBookmark
					(
						parentKeywords, 
						settings
					);
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void SortStream(PdfRenderingGraphicsState state)
		{
			// Unlike the begin and end soft mask hooks, this hook sends its node even when
			// IncreaseVector is null.
			parentKeywords = SearchImage(Core.PdfRenderCommand.SetSoftMask);
			parentKeywords.Flags = 0;
			parentKeywords.DisplayItem = state.IncreaseVector;
			parentKeywords.SoftMask = state.IncreaseVector;
			parentKeywords.CTM.UpdateFrom(state.CTM);

			tileRenderer.SelectBookmark
				(
					parentKeywords, 
					settings
				);			
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ReplaceRegistry(double[] bbox, double[] matrix, PdfRenderingGraphicsState state, PdfTransparencyGroup ctx)
		{
			parentKeywords = SearchImage(Core.PdfRenderCommand.BeginTransparencyGroup);
			parentKeywords.Flags = 0;

			// DisplayItem holds the group context, the matrix and the bounds, in that order.
			parentKeywords.DisplayItem = new object[3] { ctx, matrix, bbox };
			parentKeywords.CTM.UpdateFrom(state.CTM);
			// The group's alpha, blend mode and soft mask are copied onto the node before the
			// state is reset below, so the node keeps the values the group is composited with.
			// Swapping the order would record 1.0, Normal and null instead.
			parentKeywords.Alpha = state.FillAlpha;
			parentKeywords.BlendMode = state.BlendMode;
			parentKeywords.SoftMask = state.IncreaseVector;
 
			// reset graphics state for the entire transparency group
			state.FillAlpha = 1.0;
			state.StrokeAlpha = 1.0;
			state.BlendMode = PdfBlendMode.Normal;
			state.IncreaseVector = null;

			tileRenderer.SelectBookmark
				(
					parentKeywords, 
					settings
				);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void BuildControl(PdfRenderingGraphicsState state, PdfTransparencyGroup form)
		{
			parentKeywords = SearchImage(Core.PdfRenderCommand.EndTransparencyGroup);
			parentKeywords.Flags = 0;
			parentKeywords.DisplayItem = form;
			// As in RegisterControl, the node gets a new PdfMatrix. Alpha, blend mode and soft
			// mask are read from the state as it stands when the group ends.
			parentKeywords.CTM = new PdfMatrix();
			parentKeywords.Alpha = state.FillAlpha;
			parentKeywords.BlendMode = state.BlendMode;
			parentKeywords.SoftMask = state.IncreaseVector;
 
			tileRenderer.SelectBookmark
				(
					parentKeywords, 
					settings
				);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void InsertLine()
		{
			// This is the only hook that allocates a node. parentKeywords is replaced by a new
			// ParseComplete node that receives none of the CTM, stroke context or other fields,
			// and any later hook call fills this new node.
			parentKeywords = new Core.PdfRenderNode(Core.PdfRenderCommand.ParseComplete);
			tileRenderer.SelectBookmark(parentKeywords, settings);
		}
	}
}
