/*
 * Turns each drawing callback from the base class into a render node and passes it to the
 * PdfTileRenderer through parser.DisableComponent(Node, options). Every override goes through
 * OrderMenuItem, which stamps the command onto the inherited Node and returns that same object, so
 * one node is refilled and resent on each call. DeleteQueue is the exception: it swaps in a fresh
 * node. Each method copies into the node the parts of the graphics state its command needs: CTM,
 * colour, alpha, pattern, blend mode, soft mask and stroke settings. It also packs options into
 * Node.Flags as bits: 1 pattern, 2 winding fill, 4 fill bounding box, 8 stroke pattern, 16 image,
 * with bits 24–31 carrying a clip mask byte.
 */
using System;
using System.Linq;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ImageLoader : ServerList
	{
		private readonly PdfTileRenderer parser;
		private readonly PdfRendererSettings options;
		
		internal ImageLoader(PdfTileRenderer parser, PdfRendererSettings options) 
		{ 
			this.parser = parser;
			this.options = options;
			// Node already exists because the base constructor ran first; a single StrokeContext
			// is attached once and reused by every stroke and stroke-clip node.
			Node.StrokeCtx = new StrokeContext();
		}
		
		/// <summary>
		/// Exposes the renderer that receives every node built here.
		/// </summary>
		internal PdfTileRenderer PublishCommand { get { return parser; } }

		/// <summary>
		/// Returns the shared node rather than a new one, so fields a caller does not overwrite
		/// keep their values from the previous command. NavigateGroup, for example, leaves colour
		/// and pattern as they were.
		/// </summary>
		internal virtual PdfRenderNode OrderMenuItem(PdfRenderCommand cmd) 
		{
			Node.Command = cmd;
			return Node;
		}
		
		internal override void BuildAspect(PdfRenderingGraphicsState state)
		{
			// Save and restore nodes carry the full stroke-side appearance plus blend mode and
			// soft mask, so the receiver can act on them without reading the state.
			Node = OrderMenuItem(PdfRenderCommand.SaveGraphicsState);

			Node.Flags = 0;
			Node.DisplayItem = state.SearchDevice;
			Node.CTM.UpdateFrom(state.CTM);
			
			Node.ColorSpace = state.StrokeColorSpace;
			Node.Color = state.StrokeColor;
			Node.Alpha = state.StrokeAlpha;
			Node.Pattern = state.StrokePattern;
			
			Node.BlendMode = state.BlendMode;
			Node.SoftMask = state.HideNode; 

			parser.DisableComponent(Node,options);
		}
		
		internal override void CheckVector(PdfRenderingGraphicsState state)
		{
			Node = OrderMenuItem(PdfRenderCommand.RestoreGraphicsState);
			
			Node.Flags = 0;
			Node.DisplayItem = state.SearchDevice;
			Node.CTM.UpdateFrom(state.CTM);
			
			Node.ColorSpace = state.StrokeColorSpace;
			Node.Color = state.StrokeColor;
			Node.Alpha = state.StrokeAlpha;
			Node.Pattern = state.StrokePattern;
			
			Node.BlendMode = state.BlendMode;
			Node.SoftMask = state.HideNode; 

			parser.DisableComponent(Node, options);
		}
		
		internal override void NavigateGroup(PdfRenderingGraphicsState state)
		{
			// Only the flags, the CTM and the blend mode are refreshed here; the remaining fields
			// still hold whatever the last command left.
			Node = OrderMenuItem(PdfRenderCommand.SetBlendMode);

			Node.Flags = 0;
			Node.CTM.UpdateFrom(state.CTM);

			Node.BlendMode = state.BlendMode;
			
			parser.DisableComponent(Node,options);
		}
		
		internal override void FindPane(Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool isStrokePattern)
		{
			Node = OrderMenuItem(PdfRenderCommand.StrokePath);
			
			Node.Flags = 0;
			// The path writes its own bounds into the node's LL/UR fields, which are then reused
			// as scratch before being replaced by device-space values.
			path.CheckVector(ref Node.LLX, ref Node.LLY, ref Node.URX, ref Node.URY);
			
			// Grows the box by half the line width on every side, because the stroke straddles the
			// path. A 0,0–10,10 path with width 2 becomes -1,-1–11,11.
			double extend = state.LineWidth / 2;
			Node.LLX -= extend;
			Node.LLY -= extend;
			Node.URX += extend;
			Node.URY += extend;
			
			double lowerLeftX = 0, lowerLeftY = 0, upperRightX = 0, upperRightY = 0;
			// Only the two stored corners are mapped through the CTM. Min/Max then reorders them
			// so a flipping matrix still yields LL <= UR: with a y-flip of 100, (0,0) maps to
			// (0,100) and (10,10) to (10,90), giving 0,90–10,100.
			state.CTM.TransformPoint(Node.LLX, Node.LLY, ref lowerLeftX, ref lowerLeftY);
			state.CTM.TransformPoint(Node.URX, Node.URY, ref upperRightX, ref upperRightY);
			Node.LLX = Math.Min(lowerLeftX, upperRightX);
			Node.LLY = Math.Min(lowerLeftY, upperRightY);
			Node.URX = Math.Max(lowerLeftX, upperRightX);
			Node.URY = Math.Max(lowerLeftY, upperRightY);
			
			Node.DisplayItem = path;
			Node.CTM.UpdateFrom(state.CTM);
			
			if (isStrokePattern) 
			{
				Node.Flags = 1;
			}

			Node.ColorSpace = state.StrokeColorSpace;
			Node.Color = state.StrokeColor;
			Node.Alpha = state.StrokeAlpha;
			Node.Pattern = state.StrokePattern;
			
			// StrokeContext is one shared object, so its segment buffers, counters and dash
			// position are reset here. Otherwise this stroke would start from the previous
			// stroke's leftovers.
			Array.Clear(Node.StrokeCtx.Beg, 0, Node.StrokeCtx.Beg.Length);
			Array.Clear(Node.StrokeCtx.Seg, 0, Node.StrokeCtx.Seg.Length);
			
			Node.StrokeCtx.LineJoin = state.LineJoin;
			Node.StrokeCtx.LineCap = state.LineCap;
			Node.StrokeCtx.LineWidth = state.LineWidth;
			Node.StrokeCtx.MiterLimit = state.MiterLimit;
			
			Node.StrokeCtx.Sn = 0;
			Node.StrokeCtx.Bn = 0;
			Node.StrokeCtx.IsDot = false;
			
			Node.StrokeCtx.DashPattern = state.DashPattern;
			Node.StrokeCtx.DashPhase = state.DashPhase;
			Node.StrokeCtx.Toggle = false;
			Node.StrokeCtx.Offset = 0;
			Node.StrokeCtx.Phase = 0;
			
			Node.BlendMode = state.BlendMode;
			Node.SoftMask = state.HideNode;

			parser.DisableComponent(Node,options);
		}

		internal override void RebuildSolution(Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isFillPattern)
		{
			// Same bounds procedure as stroking but without the line-width margin, since a fill
			// does not extend past its path.
			Node = OrderMenuItem(PdfRenderCommand.FillPath);

			Node.Flags = 0;
			path.CheckVector(ref Node.LLX, ref Node.LLY, ref Node.URX, ref Node.URY);
			
			double lowerLeftX = 0, lowerLeftY = 0, upperRightX = 0, upperRightY = 0;
			state.CTM.TransformPoint(Node.LLX, Node.LLY, ref lowerLeftX, ref lowerLeftY);
			state.CTM.TransformPoint(Node.URX, Node.URY, ref upperRightX, ref upperRightY);
			Node.LLX = Math.Min(lowerLeftX, upperRightX);
			Node.LLY = Math.Min(lowerLeftY, upperRightY);
			Node.URX = Math.Max(lowerLeftX, upperRightX);
			Node.URY = Math.Max(lowerLeftY, upperRightY);
			
			Node.DisplayItem = path;
			Node.CTM.UpdateFrom(state.CTM);
			
			Node.ColorSpace = state.FillColorSpace;
			Node.Color = state.FillColor;
			Node.Alpha = state.FillAlpha;
			Node.Pattern = state.FillPattern;
			
			Node.BlendMode = state.BlendMode;
			Node.SoftMask = state.HideNode;
			
			// Flags is rebuilt from zero after the earlier assignment. A winding fill with a
			// pattern gives 1 + 2 = 3; an even-odd plain fill gives 0.
			Node.Flags = 0;
			if (isFillPattern) Node.Flags += 1;
			if (fillMode == PdfFillMode.Winding) Node.Flags += 2;
			
			parser.DisableComponent(Node, options);
		}
		
		internal override void DisableComponent(Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isFillPattern)
		{
			// The clip depth on the state is raised before the node is built and sent, so the
			// receiver and later callers see the deeper level.
			state.ClipDepth += 1;
			
			Node = OrderMenuItem(PdfRenderCommand.ClipPath);

			Node.Flags = 0;

			Node.DisplayItem = path;
			Node.CTM.UpdateFrom(state.CTM);
			
			Node.ColorSpace = state.FillColorSpace;
			Node.Color = state.FillColor;
			Node.Alpha = state.FillAlpha;
			
			Node.BlendMode = state.BlendMode;
			Node.SoftMask = state.HideNode;
		
			Node.Flags = 0;
			if (fillMode == PdfFillMode.Winding) Node.Flags += 2;
			
			if (isFillPattern)
			{
				Node.Flags += 1;
				
				// Only the low byte of FreeAddin is kept and shifted into the top byte. A value of
				// 0x1FF with winding gives Flags 0xFF000000 + 1 + 2 = 0xFF000003. The mask is
				// added only for pattern clips.
				UInt32 mask = (UInt32)(state.FreeAddin & 255);
				Node.Flags += (mask << 24);
			}
			
			parser.DisableComponent(Node,options);
		}
		
		internal override void InsertXmlFile(Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			// Stroke clips also deepen the clip level and carry a freshly reset StrokeContext,
			// like FindPane, but compute no bounding box.
			state.ClipDepth += 1;
			
			Node = OrderMenuItem(PdfRenderCommand.ClipStrokePath);
			
			Node.Flags = 0;

			Node.DisplayItem = path;
			Node.CTM.UpdateFrom(state.CTM);
			
			Node.ColorSpace = state.StrokeColorSpace;
			Node.Color = state.StrokeColor;
			Node.Alpha = state.StrokeAlpha;

			Array.Clear(Node.StrokeCtx.Beg, 0, Node.StrokeCtx.Beg.Length);
			Array.Clear(Node.StrokeCtx.Seg, 0, Node.StrokeCtx.Seg.Length);
			
			Node.StrokeCtx.LineJoin = state.LineJoin;
			Node.StrokeCtx.LineCap = state.LineCap;
			Node.StrokeCtx.LineWidth = state.LineWidth;
			Node.StrokeCtx.MiterLimit = state.MiterLimit;
			
			Node.StrokeCtx.Sn = 0;
			Node.StrokeCtx.Bn = 0;
			Node.StrokeCtx.IsDot = false;
			
			Node.StrokeCtx.DashPattern = state.DashPattern;
			Node.StrokeCtx.DashPhase = state.DashPhase;
			Node.StrokeCtx.Toggle = false;
			Node.StrokeCtx.Offset = 0;
			Node.StrokeCtx.Phase = 0;
	
			Node.BlendMode = state.BlendMode;
			Node.SoftMask = state.HideNode;
		
			parser.DisableComponent(Node,options);
		}
		
		internal override void PrintXmlFile(GraphicShading shading, PdfRenderingGraphicsState state, bool doFillBBox, bool isStrokePattern)
		{
			Node = OrderMenuItem(PdfRenderCommand.FillShading);
			
			Node.Flags = 0;
			Node.DisplayItem = shading;
			Node.CTM.UpdateFrom(state.CTM);
			// A shading uses the stroke alpha when it stands in for a stroke pattern, otherwise
			// the fill alpha; bit 4 asks the receiver to fill the bounding box.
			Node.Alpha = isStrokePattern ? state.StrokeAlpha : state.FillAlpha;
			
			Node.BlendMode = state.BlendMode;
			Node.SoftMask = state.HideNode;

			if (doFillBBox) Node.Flags += 4;

			parser.DisableComponent(Node,options);
		}
		
		internal override void ClearBookmark(GraphicImage graphicImage, PdfRenderingGraphicsState state)
		{
			Node = OrderMenuItem(PdfRenderCommand.FillImage);

			Node.Flags = 0;
			Node.DisplayItem = graphicImage;
			Node.CTM.UpdateFrom(state.CTM);
			Node.Alpha = state.FillAlpha;
			
			Node.BlendMode = state.BlendMode;
			Node.SoftMask = state.HideNode;
			
			// Flags was just zeroed, so an image node always has exactly 16.
			Node.Flags |= 16;

			parser.DisableComponent(Node, options);
		}

		internal override void OrderProcess(GraphicImage graphicImage, PdfRenderingGraphicsState state)
		{
			Node = OrderMenuItem(PdfRenderCommand.FillImageMask);

			Node.Flags = 0;
			Node.DisplayItem = graphicImage;
			Node.CTM.UpdateFrom(state.CTM);
			
			Node.ColorSpace = state.FillColorSpace;
			Node.Color = state.FillColor;
			Node.Alpha = state.FillAlpha;
			Node.Pattern = state.FillPattern;

			Node.BlendMode = state.BlendMode;
			Node.SoftMask = state.HideNode; 

			parser.DisableComponent(Node, options);
		}
		
		internal override void CheckDomain(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			// Opening a pattern tile carries only the pattern, the CTM and the soft mask; the
			// tile's contents follow as separate nodes until ClearMenu.
			Node = OrderMenuItem(PdfRenderCommand.BeginPatternTile);
			
			Node.Flags = 0;
			Node.DisplayItem = pattern;
			Node.CTM.UpdateFrom(state.CTM);

			Node.SoftMask = state.HideNode; 

			parser.DisableComponent(Node, options);
		}
		
		internal override void ClearMenu(GraphicPattern pattern)
		{
			Node = OrderMenuItem(PdfRenderCommand.EndPatternTile);
			
			Node.Flags = 0;
			Node.DisplayItem = pattern;
			// A new matrix replaces the CTM object instead of updating it in place, so the
			// end-of-tile node does not reuse the state's transform.
			Node.CTM = new PdfMatrix();

			parser.DisableComponent(Node, options);
		}
		
		internal override void AddStub(Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix ctm, bool isStrokePattern)
		{
			Node = OrderMenuItem(PdfRenderCommand.RenderPattern);
			
			// The receiver gets the path and whichever pattern, stroke or fill, the flag selects,
			// packed together in one array.
			Node.DisplayItem = new object[]{path, isStrokePattern ? state.StrokePattern : state.FillPattern};
			Node.CTM.UpdateFrom(state.CTM);
			
			Node.Flags = isStrokePattern ? (UInt32)8 : 0;
			
			Node.Alpha = isStrokePattern ? state.StrokeAlpha : state.FillAlpha;
			
			Node.SoftMask = state.HideNode; 

			parser.DisableComponent(Node, options);
		}
		
		internal override void UncheckEmulator(Double[] bbox, PdfRenderingGraphicsState state)
		{
			// Begin and end soft-mask nodes are sent only when the state has a soft mask; with
			// none, nothing reaches the renderer.
			if (state.HideNode != null)
			{
				Node = OrderMenuItem(PdfRenderCommand.BeginSoftMask);
				
				Node.Flags = 0;
				Node.DisplayItem = new object[]{state.HideNode, bbox};
				Node.SoftMask = state.HideNode; 
				Node.CTM.UpdateFrom(state.CTM);

				parser.DisableComponent(Node,options);
			}
		}
		
		internal override void DetachQueue(PdfRenderingGraphicsState state)
		{
			if (state.HideNode != null)
			{
				Node = OrderMenuItem(PdfRenderCommand.EndSoftMask);
				
				Node.Flags = 0;
				Node.DisplayItem = state.HideNode;
				Node.SoftMask = state.HideNode; 
				Node.CTM.UpdateFrom(state.CTM);
				
				parser.DisableComponent(Node,options);
			}
		}
		
		internal override void ExtractFile(PdfRenderingGraphicsState state)
		{
			// Unlike the begin and end calls, this one sends its node even when HideNode is null,
			// passing null as both the display item and the soft mask.
			Node = OrderMenuItem(PdfRenderCommand.SetSoftMask);
			
			Node.Flags = 0;
			Node.DisplayItem = state.HideNode;
			Node.SoftMask = state.HideNode; 
			Node.CTM.UpdateFrom(state.CTM);

			parser.DisableComponent(Node,options);
		}

		internal override void ReduceSymbol(Double[] ctm, Double[] bbox, PdfRenderingGraphicsState saveState, PdfTransparencyGroup transparencyGroup)
		{
			Node = OrderMenuItem(PdfRenderCommand.BeginTransparencyGroup);
			
			Node.Flags = 0;
			Node.DisplayItem = new object[]{transparencyGroup, bbox, ctm};
			Node.CTM.UpdateFrom(saveState.CTM);
			
			// The group's outer alpha, blend mode and soft mask are recorded on this node first.
			// They are then neutralised on saveState, so nodes built afterwards from that state
			// carry alpha 1, Normal blend and no soft mask. This order matters: resetting first
			// would lose the outer values.
			Node.Alpha = saveState.FillAlpha;
			
			Node.BlendMode = saveState.BlendMode;
			Node.SoftMask = saveState.HideNode;
			
			saveState.FillAlpha = 1.0;
			saveState.StrokeAlpha = 1.0;
			saveState.BlendMode = PdfBlendMode.Normal;
			saveState.HideNode = null;

			parser.DisableComponent(Node, options);
		}
		
		internal override void UnregisterAddin(PdfRenderingGraphicsState restoreState, PdfTransparencyGroup transparencyGroup)
		{
			Node = OrderMenuItem(PdfRenderCommand.EndTransparencyGroup);

			Node.Flags = 0;
			Node.DisplayItem = transparencyGroup;
			Node.CTM = new PdfMatrix();

			// Closing the group carries the restored state's alpha, blend mode and soft mask, and
			// a new matrix rather than a CTM taken from a state.
			Node.Alpha = restoreState.FillAlpha;
			
			Node.BlendMode = restoreState.BlendMode;
			Node.SoftMask = restoreState.HideNode;

			parser.DisableComponent(Node, options);
		}

		internal override void DeleteQueue()
		{
			// The final node is a new object, so Node no longer refers to the shared node or its
			// StrokeContext after parsing completes.
			Node = new PdfRenderNode(PdfRenderCommand.ParseComplete);

			parser.DisableComponent(Node, options);
		}
	}
}
