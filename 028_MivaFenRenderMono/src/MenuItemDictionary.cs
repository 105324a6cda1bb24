/*
 * Draws PDF page content (stroked and filled paths, clip masks, images and tiled patterns) onto
 * one PdfRenderingSurface while keeping a stack of graphics states. Each state carries a clip box,
 * an optional mask surface and a blend mode. Path draws first reset the shared helper objects,
 * then rasterize through _clipping and _markedContent, clip to the top state's box, and pick a
 * device renderer plus a blend-mode drawable before handing off to _clippingRenderer. Image
 * methods only pick a sampler class and funnel into OrderConnection. Pattern methods tile into an
 * offscreen surface through a nested instance and composite it back. Call EnableMenu after
 * ToggleAction, because _ctm is recomputed only there.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// One instance drives one target surface; TestToolbox and CloneGroup build short-lived nested
	/// instances over offscreen surfaces.
	/// </summary>
	internal class MenuItemDictionary
	{
		/// <summary>
		/// Passed to renderingSurface.FindDialog on every draw to get a device renderer, and
		/// forwarded unchanged to nested pattern instances.
		/// </summary>
		private int _pageHeight;
		/// <summary>
		/// Applied to the target surface in the constructor, and to every mask surface newly
		/// created in CleanEmulator.
		/// </summary>
		private int _dpiX;
		/// <summary>
		/// Working transform for paths, line widths, image placement and HideContext; it changes
		/// only inside EnableMenu.
		/// </summary>
		private PdfMatrix _ctm;
		/// <summary>
		/// Base matrix that EnableMenu combines with its argument; ToggleAction replaces it with a
		/// new copy.
		/// </summary>
		private PdfMatrix _matrix;
		/// <summary>
		/// Base for pattern matrices in TestToolbox and CloneGroup only; EditProcess sets it.
		/// </summary>
		private PdfMatrix _matrix1;
		/// <summary>
		/// Never holds fewer than one state: the constructor pushes the base state and FindDialog
		/// stops popping at one.
		/// </summary>
		private Stack<MethodContext> _graphicsStates;
		/// <summary>
		/// Indexed by (int) of the top state's blend mode, so that value must lie in 0–15; slots 0,
		/// 13, 14 and 15 each hold a separate AddinInfo instance.
		/// </summary>
		private ConfigSerializer[] _drawableObjects;
		/// <summary>
		/// Reused settings object for every draw: childMessage gets the packed color, nextName the
		/// mask holder or null, and timerList the ucr flag. Each draw rewrites nextName in both
		/// branches so no mask leaks into the next call.
		/// </summary>
		private ConfigDesigner _clippingDeviceColorSpace;
		/// <summary>
		/// Reused holder that is re-registered with the current mask and clip box before each
		/// masked draw.
		/// </summary>
		private DockingPaneProvider _setBlackPointFunctionInvoker;
		private SelectionFactory _controlDeviceColorSpace;
		private StreamScope _controlPdfDeviceColorSpace;
		/// <summary>
		/// Reset by BatchBuildStub at the start of each draw, and given to _clipping at
		/// construction.
		/// </summary>
		private ActivatorTree _textRenderer;
		/// <summary>
		/// Reset per draw and passed to _clipping with every path.
		/// </summary>
		private DatabaseType _pathManager;
		/// <summary>
		/// Receives the minimum line width (SaveDisk) and the path before _markedContent consumes
		/// it.
		/// </summary>
		private BuilderManager _clipping;
		/// <summary>
		/// Takes the clip box, the rasterized path and the fill mode or stroke settings; after a
		/// clip draw its categoryEnabled holds the extent that CleanEmulator reads.
		/// </summary>
		private ComponentEventArgs _markedContent;
		/// <summary>
		/// Built from the color mapping; its dataEnabled is passed to nested pattern instances so
		/// that tiles use the same mapping.
		/// </summary>
		private ToolboxList _clippingRenderer;
		/// <summary>
		/// Pool of mask surfaces: FindDialog gives released surfaces back through SavePage, and
		/// CleanEmulator asks for one by size through FreeRegistry.
		/// </summary>
		private MenuItemStack _lineRenderer;
		private PdfRenderingSurface renderingSurface;

		/// <summary>
		/// The construction order matters: each wrapper is built after the object it wraps
		/// (_controlPdfDeviceColorSpace after _controlDeviceColorSpace, _markedContent after that,
		/// _clipping after _textRenderer).
		/// </summary>
		internal MenuItemDictionary (PdfRenderingSurface renderingSurface, int pageHeight, int dpiX, int[] colorMapping)
		{
			this.renderingSurface = renderingSurface;
			_pageHeight = pageHeight;

			_dpiX = dpiX;

			_ctm = new PdfMatrix ();
			_matrix = new PdfMatrix ();
			_matrix1 = new PdfMatrix ();

			_clippingDeviceColorSpace = new ConfigDesigner ();
			_controlDeviceColorSpace = new SelectionFactory ();

			_controlPdfDeviceColorSpace = new StreamScope (_controlDeviceColorSpace);

			_textRenderer = new ActivatorTree ();
			
			_pathManager = new DatabaseType ();

			_clipping = new BuilderManager (1, _textRenderer);

			_markedContent = new ComponentEventArgs (_controlPdfDeviceColorSpace);

			_clippingRenderer = new ToolboxList (colorMapping);

			_setBlackPointFunctionInvoker = new DockingPaneProvider ();

			_lineRenderer = new MenuItemStack ();

			_graphicsStates = new Stack<MethodContext> ();

			// The surface is given the DPI before any drawing happens.
			renderingSurface.UpdateDialog (dpiX);

			// The base state's two boxes both start as the full surface bounds, so the first draws
			// clip only to the surface.
			TeltanexInvoker state = new TeltanexInvoker ();
			state.wrapperList = new BoundingBox (renderingSurface.Bounds);
			state.dataEnabled = new MivaFen.Rendering.Core.BoundingBox (renderingSurface.Bounds);

			MethodContext graphicsState = new MethodContext ();
			graphicsState.wrapperDisposed = state;
			// This bottom state is never popped, so Peek is always valid.
			_graphicsStates.Push (graphicsState);

			_drawableObjects = new ConfigSerializer[16];
			_drawableObjects [0] = new AddinInfo ();
			_drawableObjects [1] = new DiskScope ();
			_drawableObjects [2] = new PartitionEventArgs ();
			_drawableObjects [3] = new PageDesigner ();
			_drawableObjects [4] = new MenuItemTree ();
			_drawableObjects [5] = new FunctionResolver ();
			_drawableObjects [6] = new CommandManager ();
			_drawableObjects [7] = new ControlSettings ();
			_drawableObjects [8] = new PathQueue ();
			_drawableObjects [9] = new ProjectSet ();
			_drawableObjects [10] = new ControlEditor ();
			_drawableObjects [11] = new PackageList ();
			_drawableObjects [12] = new DialogType ();
			_drawableObjects [13] = new AddinInfo ();
			_drawableObjects [14] = new AddinInfo ();
			_drawableObjects [15] = new AddinInfo ();
		}

		#region Properties

		internal object SelectMenu { get; set; }

		/// <summary>
		/// Returns the current _matrix as is, without combining it with anything.
		/// </summary>
		internal PdfMatrix GenerateXmlFile {
			get {
				return _matrix;
			}
		}

		internal PdfRenderingSurface SortEditor {
			get {
				return renderingSurface;
			}
		}

		#endregion

		#region Public Methods
		/// <summary>
		/// Returns the mask surface of the top state, which is null when no mask is set.
		/// </summary>
		internal IMaskRenderingSurface JoinToolbox ()
		{
			return _graphicsStates.Peek ().wrapperDisposed.wrapperDisposed;
		}

		/// <summary>
		/// Rebuilds _ctm: it first becomes a copy of _matrix and is then multiplied by the
		/// argument. Every path, image and size calculation uses this result.
		/// </summary>
		internal void EnableMenu (PdfMatrix matrix)
		{
			_ctm.UpdateFrom (_matrix);
			_ctm.Multiply (matrix);
		}

		/// <summary>
		/// Only replaces the base; _ctm keeps its old value until the next EnableMenu.
		/// </summary>
		internal void ToggleAction (PdfMatrix matrix)
		{
			_matrix = new PdfMatrix (matrix);
		}

		internal void EditProcess (PdfMatrix matrix)
		{
			_matrix1 = new PdfMatrix (matrix);
		}

		/// <summary>
		/// Reports the top state's clip box as origin and size, not as corner pairs.
		/// </summary>
		internal void SelectStub (ref int boundingBoxX, ref int boundingBoxY, ref int boundingBoxWidth,
					  ref int boundingBoxHeight)
		{
			var graphicsState = _graphicsStates.Peek ();

			boundingBoxX = graphicsState.wrapperDisposed.dataEnabled.X1;
			boundingBoxY = graphicsState.wrapperDisposed.dataEnabled.Y1;
			boundingBoxWidth = graphicsState.wrapperDisposed.dataEnabled.Width;
			boundingBoxHeight = graphicsState.wrapperDisposed.dataEnabled.Height;
		}


		/// <summary>
		/// Fills the whole target surface with one RGBA color, whatever the clip or blend mode.
		/// </summary>
		internal void BuildDomain (byte pagePaintColorR, byte pagePaintColorG, byte pagePaintColorB,
					   byte pagePaintColorA)
		{
			renderingSurface.Clear (pagePaintColorR, pagePaintColorG, pagePaintColorB, pagePaintColorA);
		}

		/// <summary>
		/// Pushes a copy of the top state labelled with tag; calling FindDialog with the same tag
		/// later pops back past it.
		/// </summary>
		internal void SearchComponent (string tag)
		{
			var graphicsState = new MethodContext (_graphicsStates.Peek ());
			graphicsState.dataEnabled = tag;
			_graphicsStates.Push (graphicsState);
		}

		/// <summary>
		/// Affects only the top state, so popping restores the earlier blend mode.
		/// </summary>
		internal void InsertPartition (PdfBlendMode blendMode)
		{
			_graphicsStates.Peek ().wrapperHandle = blendMode;
		}

		internal PdfBlendMode AllocateView ()
		{
			return _graphicsStates.Peek ().wrapperHandle;
		}

		/// <summary>
		/// Pops one state, or with a tag pops until a state with that tag has been removed or only
		/// the base state is left. Example: for [base, A("t"), B(null)], FindDialog("t") pops B and
		/// then A, leaving [base]. An unknown tag empties the stack down to the base state. Only
		/// the last state popped is examined afterwards.
		/// </summary>
		internal void FindDialog (string tag)
		{
			if (_graphicsStates.Count > 1) {
				MethodContext graphicsState;

				if (tag != null) {
					graphicsState = _graphicsStates.Pop ();

					while (graphicsState.dataEnabled != tag && _graphicsStates.Count > 1) {
						graphicsState = _graphicsStates.Pop ();
					}
				} else {
					graphicsState = _graphicsStates.Pop ();
				}

				// The popped surface is cleared and returned to the pool only when the new top
				// state refers to a different object, so a surface still used below stays intact.
				if (graphicsState.wrapperDisposed.wrapperHandle != null) {
					if (graphicsState.wrapperDisposed.wrapperHandle != _graphicsStates.Peek ().wrapperDisposed.wrapperHandle) {
						   (graphicsState.wrapperDisposed.wrapperHandle as PdfRenderingSurface).Clear (0);

						_lineRenderer.SavePage (graphicsState.wrapperDisposed.wrapperHandle);
					}
				}
			}
		}

		/// <summary>
		/// Strokes a path onto the target. The minimum line width is the CTM expansion but never
		/// below 1 (an expansion of 0.4 gives 1). underColorRemovalCurveData must have at least
		/// four bytes; byte 3 goes to the top eight bits, then bytes 0, 1 and 2. For example
		/// {0x10,0x20,0x30,0xFF} gives 0xFF102030.
		/// </summary>
		internal void RemoveMethod (GraphicPath path, StrokeContext strokeContext, bool ucr,
					    byte [] underColorRemovalCurveData)
		{
			// Shared helpers keep data from the previous draw, so they are reset first.
			_controlDeviceColorSpace.BatchBuildStub ();
			_textRenderer.BatchBuildStub ();
			_pathManager.BatchBuildStub ();

			_markedContent.SortEditor ();

			double minLineWidth = _ctm.Expansion;

			if (minLineWidth < 1) {
				minLineWidth = 1;
			}

			_clipping.SaveDisk (minLineWidth);

			_clipping.EnableMenu (path, false, _pathManager);

			MethodContext graphicsState = _graphicsStates.Peek ();

			// Limits rasterization to the top state's clip box given as corner pairs.
			_markedContent.JoinToolbox (graphicsState.wrapperDisposed.dataEnabled.X1,
				    graphicsState.wrapperDisposed.dataEnabled.Y1,
				    graphicsState.wrapperDisposed.dataEnabled.X2,
				    graphicsState.wrapperDisposed.dataEnabled.Y2);

			_markedContent.HideContext (_clipping, strokeContext, _ctm, 1, false, ucr);

			int colorSpace = (underColorRemovalCurveData [3] << 24) + (underColorRemovalCurveData [0] << 16) +
					 (underColorRemovalCurveData [1] << 8) + underColorRemovalCurveData [2];

			// A device renderer is fetched for each draw and then given the blend-mode drawable of
			// the top state.
			ContextLayout deviceRenderer = renderingSurface.FindDialog (_pageHeight);

			_clippingDeviceColorSpace.childMessage = deviceRenderer.UnregisterView (colorSpace);
			deviceRenderer.previousOutput = _drawableObjects [(int)graphicsState.wrapperHandle];

			// With a mask present, the holder is registered with that mask and the clip box origin
			// and size, and attached; otherwise nextName is cleared.
			if (graphicsState.wrapperDisposed.wrapperDisposed != null) {
				_setBlackPointFunctionInvoker.RegisterTemplate (graphicsState.wrapperDisposed.wrapperDisposed,
									 graphicsState.wrapperDisposed.dataEnabled.X1,
									 graphicsState.wrapperDisposed.dataEnabled.Y1,
									 graphicsState.wrapperDisposed.dataEnabled.Width,
									 graphicsState.wrapperDisposed.dataEnabled.Height);
				_clippingDeviceColorSpace.nextName = _setBlackPointFunctionInvoker;
			} else {
				_clippingDeviceColorSpace.nextName = null;
			}

			_clippingRenderer.FreeRegistry (_markedContent, _clippingDeviceColorSpace, deviceRenderer, false);
		}

		/// <summary>
		/// Fills a path onto the target with the given fill mode, using a fixed line width of 1 and
		/// the path transformed by _ctm. The ucr flag is set on the shared settings only for the
		/// FreeRegistry call and is reset to false afterwards, so later draws do not inherit it.
		/// </summary>
		internal void NavigateActivator (GraphicPath path, PdfFillMode fillMode, bool ucr,
						 byte [] underColorRemovalCurveData)
		{
			_controlDeviceColorSpace.BatchBuildStub ();
			_textRenderer.BatchBuildStub ();
			_pathManager.BatchBuildStub ();

			_markedContent.SortEditor ();

			_clipping.SaveDisk (1);

			_clipping.JoinToolbox (path, _ctm, true, _pathManager);

			MethodContext graphicsState = _graphicsStates.Peek ();

			_markedContent.JoinToolbox (graphicsState.wrapperDisposed.dataEnabled.X1, graphicsState.wrapperDisposed.dataEnabled.Y1,
				    graphicsState.wrapperDisposed.dataEnabled.X2, graphicsState.wrapperDisposed.dataEnabled.Y2);

			_markedContent.AllocateView (_clipping, 0);
			_markedContent.GenerateXmlFile (fillMode);

			int colorSpace = (underColorRemovalCurveData [3] << 24) + (underColorRemovalCurveData [0] << 16) +
					 (underColorRemovalCurveData [1] << 8) + underColorRemovalCurveData [2];

			ContextLayout deviceRenderer = renderingSurface.FindDialog (_pageHeight);

			_clippingDeviceColorSpace.childMessage = deviceRenderer.UnregisterView (colorSpace);
			_clippingDeviceColorSpace.timerList = ucr;
			deviceRenderer.previousOutput = _drawableObjects [(int)graphicsState.wrapperHandle];

			if (graphicsState.wrapperDisposed.wrapperDisposed != null) {
				_setBlackPointFunctionInvoker.RegisterTemplate (graphicsState.wrapperDisposed.wrapperDisposed,
									 graphicsState.wrapperDisposed.dataEnabled.X1,
									 graphicsState.wrapperDisposed.dataEnabled.Y1,
									 graphicsState.wrapperDisposed.dataEnabled.Width,
									 graphicsState.wrapperDisposed.dataEnabled.Height);
				_clippingDeviceColorSpace.nextName = _setBlackPointFunctionInvoker;
			} else {
				_clippingDeviceColorSpace.nextName = null;
			}

			_clippingRenderer.FreeRegistry (_markedContent, _clippingDeviceColorSpace, deviceRenderer, false);
			_clippingDeviceColorSpace.timerList = false;
		}

		/// <summary>
		/// Turns a path into a mask on the top state instead of painting it. A stroked path is
		/// passed with a new default matrix and stroked with _ctm; a filled path is passed with
		/// _ctm. When the state's previousOutput and ucr are both true, the clip box is replaced by
		/// a ±999999 box, the extent is not clamped, and the current mask is not applied.
		/// </summary>
		internal void CleanEmulator (GraphicPath path, StrokeContext strokeContext, PdfFillMode fillMode, bool ucr)
		{
			_controlDeviceColorSpace.BatchBuildStub ();
			_textRenderer.BatchBuildStub ();
			_pathManager.BatchBuildStub ();

			_markedContent.SortEditor ();

			_clipping.SaveDisk (1);

			if (strokeContext != null) {
				_clipping.JoinToolbox (path, new PdfMatrix (), false, _pathManager);
			} else {
				_clipping.JoinToolbox (path, _ctm, true, _pathManager);
			}

			MethodContext graphicsState = _graphicsStates.Peek ();

			if (graphicsState.wrapperDisposed.previousOutput && ucr) {
				_markedContent.JoinToolbox (-999999, -999999, 999999, 999999);
			} else {
				_markedContent.JoinToolbox (graphicsState.wrapperDisposed.dataEnabled.X1, graphicsState.wrapperDisposed.dataEnabled.Y1,
					    graphicsState.wrapperDisposed.dataEnabled.X2, graphicsState.wrapperDisposed.dataEnabled.Y2);
			}


			if (strokeContext != null) {
				// The stroke width comes from M11, falling back to M12 when M11 is below 0.0001.
				// For a 90-degree rotation M11 is 0 and M12 carries the scale; a negative M11 also
				// takes the fallback.
				double lineWidth = _ctm.M11;

				if (lineWidth < 0.0001) {
					lineWidth = _ctm.M12;
				}

				_markedContent.HideContext (_clipping, strokeContext, _ctm, lineWidth, false, false);
			} else {
				_markedContent.AllocateView (_clipping, 0);
				_markedContent.GenerateXmlFile (fillMode);
			}

			IMaskRenderingSurface maskRenderingSurface = null;

			// The extent is stored inclusively, so 1 is added to make X2 and Y2 exclusive; with no
			// extent the box stays default. Example: address 10, previousOutput 20, variableID 49
			// and timerList 29 give the box (10,20)-(50,30).
			BoundingBox bounds = _markedContent.categoryEnabled.ReduceClient
					      ? new BoundingBox (_markedContent.categoryEnabled.address,
								  _markedContent.categoryEnabled.previousOutput,
								  _markedContent.categoryEnabled.variableID + 1,
								  _markedContent.categoryEnabled.timerList + 1)
					      : new BoundingBox ();

			// Only the far edges are clamped to the clip box; X1 and Y1 stay as rasterized.
			if (!(graphicsState.wrapperDisposed.previousOutput && ucr)) {
				if (bounds.X2 > graphicsState.wrapperDisposed.dataEnabled.X2) {
					bounds.X2 = graphicsState.wrapperDisposed.dataEnabled.X2;
				}

				if (bounds.Y2 > graphicsState.wrapperDisposed.dataEnabled.Y2) {
					bounds.Y2 = graphicsState.wrapperDisposed.dataEnabled.Y2;
				}
			}

			// An empty box skips drawing entirely, and CopyNetwork then receives a null surface.
			if (bounds.X2 > bounds.X1 && bounds.Y2 > bounds.Y1) {
				// A pooled surface of matching size is reused and moved to the new box; otherwise
				// a new one is cut from the target and given the DPI.
				maskRenderingSurface = _lineRenderer.FreeRegistry (bounds.Width, bounds.Height);

				if (maskRenderingSurface == null) {
					maskRenderingSurface = renderingSurface.EditProcess (bounds.X1, bounds.Y1, bounds.Width,
						    bounds.Height);

					(maskRenderingSurface as PdfRenderingSurface).UpdateDialog (_dpiX);
				} else {
					maskRenderingSurface.MaskBounds.X1 = bounds.X1;
					maskRenderingSurface.MaskBounds.Y1 = bounds.Y1;
					maskRenderingSurface.MaskBounds.X2 = bounds.X2;
					maskRenderingSurface.MaskBounds.Y2 = bounds.Y2;
				}

				// The path is drawn into the mask surface's own renderer, not onto the target.
				ContextLayout deviceMaskRenderer = maskRenderingSurface.GetMaskRenderer () as ContextLayout;

				if (graphicsState.wrapperDisposed.wrapperDisposed != null && !(graphicsState.wrapperDisposed.previousOutput && ucr)) {
					_setBlackPointFunctionInvoker.RegisterTemplate (graphicsState.wrapperDisposed.wrapperDisposed,
										 graphicsState.wrapperDisposed.dataEnabled.X1,
										 graphicsState.wrapperDisposed.dataEnabled.Y1,
										 graphicsState.wrapperDisposed.dataEnabled.Width,
										 graphicsState.wrapperDisposed.dataEnabled.Height);
					_clippingDeviceColorSpace.nextName = _setBlackPointFunctionInvoker;
				} else {
					_clippingDeviceColorSpace.nextName = null;
				}

				_clippingRenderer.FreeRegistry (_markedContent, _clippingDeviceColorSpace, deviceMaskRenderer, false);
			}

			// Hands the new mask (possibly null), its box and the ucr flag to the top state.
			graphicsState.wrapperDisposed.CopyNetwork (maskRenderingSurface, bounds, ucr);
		}

		/// <summary>
		/// Takes the given rectangle, intersected with the clip box, as the new mask region.
		/// Example: x=5, y=5, w=10, h=10 gives (5,5)-(15,15); with a clip of (0,0)-(12,100) this
		/// becomes (5,5)-(12,15). The region is extracted from the state's wrapperHandle surface
		/// when there is one; otherwise CopyNetwork gets null.
		/// </summary>
		internal void AddControl (int markedContentScratchSpaceX, int markedContentScratchSpaceY,
					  int markedContentScratchSpaceWidth, int markedContentScratchSpaceHeight)
		{
			MethodContext graphicsState = _graphicsStates.Peek ();

			BoundingBox bounds = new BoundingBox (markedContentScratchSpaceX, markedContentScratchSpaceY,
					      markedContentScratchSpaceX + markedContentScratchSpaceWidth,
					      markedContentScratchSpaceY + markedContentScratchSpaceHeight);

			bounds = BoundingBox.Intersect (bounds, graphicsState.wrapperDisposed.dataEnabled);

			IMaskRenderingSurface maskRenderingSurface = null;

			if (graphicsState.wrapperDisposed.wrapperHandle != null) {
				maskRenderingSurface = graphicsState.wrapperDisposed.wrapperHandle.Extract (bounds);
			}

			graphicsState.wrapperDisposed.CopyNetwork (maskRenderingSurface, bounds, false);
		}

		/// <summary>
		/// Registers the given surface on the top state.
		/// </summary>
		internal void SelectDisk (IMaskRenderingSurface surface)
		{
			MethodContext graphicsState = _graphicsStates.Peek ();

			graphicsState.wrapperDisposed.RegisterTemplate (surface);
		}

		/// <summary>
		/// Draws a prepared image, with an optional mask, through the unit square under _ctm. Each
		/// sampler matrix is _ctm combined with a scale of 1/width and 1/height and then inverted,
		/// which maps device pixels back to image pixels. The mask's RemoveMethod is called only
		/// after its matrix is set.
		/// </summary>
		internal void OrderConnection (ServerLayout image, ServerLayout mask, bool ucr)
		{
			PdfMatrix invertedImageMatrix = new PdfMatrix (_ctm);
			invertedImageMatrix.Multiply (PdfMatrix.ScaledMatrix (1d / image.CleanEmulator.Width,
					      1d / image.CleanEmulator.Height));
			invertedImageMatrix.Invert ();

			image.NavigateActivator = new ToolboxSet (invertedImageMatrix);

			if (mask != null) {
				PdfMatrix invertedMaskMatrix = new PdfMatrix (_ctm);
				invertedMaskMatrix.Multiply (PdfMatrix.ScaledMatrix (1d / mask.CleanEmulator.Width,
						     1d / mask.CleanEmulator.Height));
				invertedMaskMatrix.Invert ();

				mask.NavigateActivator = new ToolboxSet (invertedMaskMatrix);

				mask.RemoveMethod ();
			}

			_controlDeviceColorSpace.BatchBuildStub ();
			_textRenderer.BatchBuildStub ();
			_pathManager.BatchBuildStub ();

			_markedContent.SortEditor ();

			_clipping.SaveDisk (1);

			// A path from the doubles 0,0,1,1 under _ctm gives the device area of the image used
			// for rasterization.
			GraphicPath path = new AssistantHelper (new double [] { 0, 0, 1, 1 });

			_clipping.JoinToolbox (path, _ctm, false, _pathManager);

			MethodContext graphicsState = _graphicsStates.Peek ();

			_markedContent.JoinToolbox (graphicsState.wrapperDisposed.dataEnabled.X1, graphicsState.wrapperDisposed.dataEnabled.Y1,
				    graphicsState.wrapperDisposed.dataEnabled.X2, graphicsState.wrapperDisposed.dataEnabled.Y2);

			_markedContent.AllocateView (_clipping, 0);

			// Images pass 0 as the packed color.
			int colorSpace = 0;

			ContextLayout deviceRenderer = renderingSurface.FindDialog (_pageHeight);

			_clippingDeviceColorSpace.childMessage = deviceRenderer.UnregisterView (colorSpace);
			deviceRenderer.previousOutput = _drawableObjects [(int)graphicsState.wrapperHandle];

			if (graphicsState.wrapperDisposed.wrapperDisposed != null) {
				_setBlackPointFunctionInvoker.RegisterTemplate (graphicsState.wrapperDisposed.wrapperDisposed,
									 graphicsState.wrapperDisposed.dataEnabled.X1,
									 graphicsState.wrapperDisposed.dataEnabled.Y1,
									 graphicsState.wrapperDisposed.dataEnabled.Width,
									 graphicsState.wrapperDisposed.dataEnabled.Height);
				_clippingDeviceColorSpace.nextName = _setBlackPointFunctionInvoker;
			} else {
				_clippingDeviceColorSpace.nextName = null;
			}

			//special case: average the image colors when rendering to a 1x1 surface
			if (renderingSurface.Width == 1) {
				if (renderingSurface.Height == 1) {
					if (image is AssistantSerializer) {
						var data = (image.CleanEmulator.ImageStream as PdfImageStream).Strips [0];
						int r = 0, g = 0, b = 0;

						for (int i = 0; i < data.Length; i += 3) {
							r += data [i];
							g += data [i + 1];
							b += data [i + 2];
						}

						r /= data.Length / 3;
						g /= data.Length / 3;
						b /= data.Length / 3;

						for (int i = 0; i < data.Length; i += 3) {
							data [i] = (byte)r;
							data [i + 1] = (byte)g;
							data [i + 2] = (byte)b;
						}
					}
				}
			}

			// As in NavigateActivator, ucr is set only for this SavePage call and reset
			// afterwards.
			_clippingDeviceColorSpace.timerList = ucr;
			_clippingRenderer.SavePage (_markedContent, _clippingDeviceColorSpace, deviceRenderer, image);
			_clippingDeviceColorSpace.timerList = false;
		}

		/// <summary>
		/// Measures the device size of the unit square under _ctm: the distance from (0,0) to (1,0)
		/// gives the width and from (1,0) to (1,1) gives the height, each rounded by adding 0.5 and
		/// truncating. A scale of 100 by 50 gives 100x50; a rotation keeps the lengths.
		/// </summary>
		private void HideContext (out int scaledWidth, out int scaledHeight)
		{
			double tmpX, tmpY;

			_ctm.TransformPoint (0, 0, out tmpX, out tmpY);

			double p1x = tmpX;
			double p1y = tmpY;

			_ctm.TransformPoint (1, 0, out tmpX, out tmpY);

			double p2x = tmpX;
			double p2y = tmpY;

			_ctm.TransformPoint (1, 1, out tmpX, out tmpY);

			double p3x = tmpX;
			double p3y = tmpY;

			scaledWidth = (int)(System.Math.Sqrt ((p2x - p1x) * (p2x - p1x) + (p2y - p1y) * (p2y - p1y)) + 0.5);

			scaledHeight = (int)(System.Math.Sqrt ((p3x - p2x) * (p3x - p2x) + (p3y - p2y) * (p3y - p2y)) + 0.5);
		}

		/// <summary>
		/// Draws an opaque image. The downscaling option applies when the device size is no larger
		/// than the image in both dimensions, otherwise the upscaling one. A 200x100 image drawn at
		/// 100x50 downscales; drawn at 300x50 it upscales. Alpha becomes a byte as alpha*255+0.5,
		/// so 0.5 gives 128.
		/// </summary>
		internal void RegisterResource (PdfVisualImage image, double alpha, bool isImageMask,
						PdfRendererImageOptions imageOptions)
		{
			int imageWidth;
			int imageHeight;

			// get the device width and height of the image
			HideContext (out imageWidth, out imageHeight);

			ServerLayout deviceImage = null;

			PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;

			if (imageWidth <= image.Width && imageHeight <= image.Height) {
				scalingMode = imageOptions.OpaqueImageDownscalingMode;
			} else {
				scalingMode = imageOptions.OpaqueImageUpscalingMode;
			}

			switch (scalingMode) {
				case PdfRendererImageScalingMode.NearestNeighbour:
					deviceImage =
						new ActivityStack (image, null,
								   (byte)(alpha * 255 +
									  0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					deviceImage = new AssistantSerializer (image, null,
								 (byte)(alpha * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					// Each bicubic choice builds its own ControlAttribute and configures it with a
					// new StoreStack before the sampler is created.
					ControlAttribute cri = new ControlAttribute ();
					cri.BuildNetwork (new StoreStack (), true);
					deviceImage = new EditorEditor (image, null, cri, (byte)(alpha * 255 + 0.5));
					break;
			}

			OrderConnection (deviceImage, null, isImageMask);
		}

		/// <summary>
		/// Draws an image with a soft mask. A mask sampler is built only for a 1- or 8-bit mask;
		/// any other depth leaves it null. The mask uses the filtered class when it is not enlarged
		/// or has Interpolate set, and the simpler class otherwise. The nearest-neighbour image
		/// sampler is built without the mask, yet the mask still reaches OrderConnection.
		/// </summary>
		internal void DisconnectSelection (PdfVisualImage image, double alpha, bool isStencilImage,
						   PdfRendererImageOptions imageOptions)
		{
			int imageWidth;
			int imageHeight;

			// get the device width and height of the image
			HideContext (out imageWidth, out imageHeight);

			ServerLayout deviceImage = null;

			ServerLayout deviceImageMask = null;

			byte [] chromaKeyMaskData;

			if (image.Mask != null) {
				int bpc = image.Mask.BitsPerComponent;

				switch (bpc) {
					case 1:
						// The 1-bit case passes this fixed table as chroma-key data to the mask
						// sampler.
						chromaKeyMaskData = new byte [] { 0, 0, 0, 255, 255, 255, 255, 255 };

						if ((imageWidth <= image.Mask.Width && imageHeight <= image.Mask.Height) ||
						    image.Mask.Interpolate) {
							ControlAttribute cri = new ControlAttribute ();
							cri.BuildNetwork (new StoreStack (), true);
							deviceImageMask =
								new FormStream (image.Mask, null, cri, chromaKeyMaskData,
								    (byte)(alpha * 255 + 0.5));
						} else {
							deviceImageMask = new ToolboxInfo (image.Mask, null, chromaKeyMaskData,
											    (byte)(alpha * 255 + 0.5));
						}
						break;
					case 8:
						if ((imageWidth <= image.Mask.Width && imageHeight <= image.Mask.Height) || image.Mask.Interpolate) {
							ControlAttribute cri =
								new ControlAttribute ();
							cri.BuildNetwork (new StoreStack (), true);
							deviceImageMask = new PathCollection (image.Mask, null,
												   cri, (byte)(alpha * 255 + 0.5));
						} else {
							deviceImageMask = new ConditionScope (image.Mask, null,
												   (byte)(alpha * 255 + 0.5));
						}
						break;
				}
			}

			PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;

			if (imageWidth <= image.Width && imageHeight <= image.Height) {
				scalingMode = imageOptions.TransparentImageDownscalingMode;
			} else {
				scalingMode = imageOptions.TransparentImageUpscalingMode;
			}

			switch (scalingMode) {
				case PdfRendererImageScalingMode.NearestNeighbour:
					deviceImage = new QueueManager (image, null, (byte)(alpha * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					deviceImage = new ToolbarTable (image, null,
								(byte)(alpha * 255 + 0.5), deviceImageMask);
					break;
				case PdfRendererImageScalingMode.Bicubic:
					ControlAttribute cri = new ControlAttribute ();
					cri.BuildNetwork (new StoreStack (), true);
					deviceImage = new ActionType (image, null,
							 cri, (byte)(alpha * 255 + 0.5), deviceImageMask);
					break;
			}

			OrderConnection (deviceImage, deviceImageMask, isStencilImage);
		}

		/// <summary>
		/// Same selection as RegisterResource, but with the indexed-image options and a separate
		/// set of sampler classes.
		/// </summary>
		internal void CheckStore (PdfVisualImage image, double alpha, bool isStencilImage,
					  PdfRendererImageOptions imageOptions)
		{
			int imageWidth;
			int imageHeight;

			// get the device width and height of the image
			HideContext (out imageWidth, out imageHeight);

			ServerLayout deviceImage = null;

			PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;

			if (imageWidth <= image.Width && imageHeight <= image.Height) {
				scalingMode = imageOptions.IndexedImageDownscalingMode;
			} else {
				scalingMode = imageOptions.IndexedImageUpscalingMode;
			}

			switch (scalingMode) {
				case PdfRendererImageScalingMode.NearestNeighbour:
					deviceImage = new ConditionScope (image, null,
						    (byte)(alpha * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					deviceImage = new AssemblyInvoker (image, null,
						    (byte)(alpha * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					ControlAttribute cri = new ControlAttribute ();
					cri.BuildNetwork (new StoreStack (), true);
					deviceImage = new PathCollection (image, null, cri, (byte)(alpha * 255 + 0.5));
					break;
			}

			OrderConnection (deviceImage, null, isStencilImage);
		}

		/// <summary>
		/// Indexed-image options combined with chroma-key data that is passed to every sampler
		/// choice.
		/// </summary>
		internal void ReduceFunction (PdfVisualImage image, byte [] chromaKeyMaskData, double alpha,
					      bool isStencilImage, PdfRendererImageOptions imageOptions)
		{
			int imageWidth;
			int imageHeight;

			// get the device width and height of the image
			HideContext (out imageWidth, out imageHeight);

			ServerLayout deviceImage = null;

			PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;

			if (imageWidth <= image.Width && imageHeight <= image.Height) {
				scalingMode = imageOptions.IndexedImageDownscalingMode;
			} else {
				scalingMode = imageOptions.IndexedImageUpscalingMode;
			}

			switch (scalingMode) {
				case PdfRendererImageScalingMode.NearestNeighbour:
					deviceImage = new ToolboxInfo (image, null, chromaKeyMaskData,
						    (byte)(alpha * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					deviceImage = new DialogResolver (image, null, chromaKeyMaskData,
						    (byte)(alpha * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					ControlAttribute cri = new ControlAttribute ();
					cri.BuildNetwork (new StoreStack (), true);
					deviceImage = new FormStream (image, null, cri, chromaKeyMaskData,
						    (byte)(alpha * 255 + 0.5));
					break;
			}

			OrderConnection (deviceImage, null, isStencilImage);
		}

		/// <summary>
		/// Black-and-white options; the bicubic case uses StreamTable, while the other two cases
		/// match ReduceFunction.
		/// </summary>
		internal void GenerateBitmap (PdfVisualImage image, byte [] chromaKeyMaskData, double alpha,
					      bool isStencilImage, PdfRendererImageOptions imageOptions)
		{
			int imageWidth;
			int imageHeight;

			// get the device width and height of the image
			HideContext (out imageWidth, out imageHeight);

			ServerLayout deviceImage = null;

			PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;

			if (imageWidth <= image.Width && imageHeight <= image.Height) {
				scalingMode = imageOptions.BlackWhiteImageDownscalingMode;
			} else {
				scalingMode = imageOptions.BlackWhiteImageUpscalingMode;
			}

			switch (scalingMode) {
				case PdfRendererImageScalingMode.NearestNeighbour:
					deviceImage = new ToolboxInfo (image, null, chromaKeyMaskData,
						    (byte)(alpha * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					deviceImage = new DialogResolver (image, null, chromaKeyMaskData,
						    (byte)(alpha * 255 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					ControlAttribute cri = new ControlAttribute ();
					cri.BuildNetwork (new StoreStack (), true);
					deviceImage = new StreamTable (image, null, cri, chromaKeyMaskData,
						    (byte)(alpha * 255 + 0.5));
					break;
			}

			OrderConnection (deviceImage, null, isStencilImage);
		}

		/// <summary>
		/// Copies all of source, starting at its own bounds origin, to (destX, destY) without a
		/// mask.
		/// </summary>
		internal void ExtractTemplate (PdfRenderingSurface source, int destX, int destY)
		{
			ExtractTemplate (source, source.Bounds.X1, source.Bounds.Y1, source.Width,
				 source.Height, destX, destY, null, 0);
		}

		/// <summary>
		/// Composites a region of another surface onto the target through the top state's
		/// blend-mode drawable, with an optional mask and mask offset.
		/// </summary>
		internal void ExtractTemplate (PdfRenderingSurface source, int sourceX, int sourceY, int sourceWidth,
					       int sourceHeight, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
		{
			ContextLayout deviceRenderer = renderingSurface.FindDialog (_pageHeight);

			MethodContext graphicsState = _graphicsStates.Peek ();

			deviceRenderer.previousOutput = _drawableObjects [(int)graphicsState.wrapperHandle];

			deviceRenderer.ListRegistry (source, sourceX, sourceY, sourceWidth, sourceHeight, destX, destY,
				       mask, maskOffset);
		}

		/// <summary>
		/// Paints a tiled pattern over the top state's clip box. Tiles are drawn by a nested
		/// instance into an offscreen surface the size of the clip box, and that surface is then
		/// composited at the box origin. An empty clip box returns at once. Inside this method the
		/// local renderingSurface is pattern.Tile, and this.renderingSurface is the target.
		/// </summary>
		internal void TestToolbox (GraphicPattern pattern, double alpha)
		{
			MethodContext graphicsState = _graphicsStates.Peek ();

			if (graphicsState.wrapperDisposed.dataEnabled.Width == 0 || graphicsState.wrapperDisposed.dataEnabled.Height == 0) {
				return;
			}

			var graphicsStateBoundingBox = graphicsState.wrapperDisposed.dataEnabled;

			PdfRenderingSurface renderingSurface = pattern.Tile;

			PdfMatrix matrix = new PdfMatrix (_matrix1);
			matrix.Multiply (pattern.Matrix);

			bool isTranslatedByIntegerNumber;

			// The integer-position path is used only when the bbox starts at the origin, matches
			// the steps, and the matrix passes IsScaled or Is90Rotated.
			if ((pattern.Bbox [0] == 0) && (pattern.Bbox [1] == 0) && (pattern.Bbox [2] == pattern.XStep) &&
			    (pattern.Bbox [3] == pattern.YStep) && (matrix.IsScaled () || matrix.Is90Rotated ())) {
				isTranslatedByIntegerNumber = true;
			} else {
				isTranslatedByIntegerNumber = false;
			}

			double [] transformedBounds = matrix.TransformRectangle (pattern.Bbox [0], pattern.Bbox [1],
				pattern.Bbox [2], pattern.Bbox [3]);

			double width = transformedBounds [2] - transformedBounds [0];
			double height = transformedBounds [3] - transformedBounds [1];

			// Truncated tile sizes are used as divisors below, so 0 is raised to 1.
			int iWidth = (int)width;
			int iHeight = (int)height;

			if (iWidth == 0) {
				iWidth = 1;
			}

			if (iHeight == 0) {
				iHeight = 1;
			}

			PdfMatrix invertedMatrix = new PdfMatrix (matrix);

			invertedMatrix.Invert ();

			double[] revTransformedBounds = invertedMatrix.TransformRectangle (graphicsStateBoundingBox.X1,
							graphicsStateBoundingBox.Y1, graphicsStateBoundingBox.X2, graphicsStateBoundingBox.Y2);

			// The tile index range comes from mapping the clip box back into pattern space.
			// Example: a span from 25 to 95 with bbox [0,0,10,10] and XStep 10 gives startN =
			// floor(15/10) = 1 and endN = ceil(95/10) = 10.
			int startN = (int)System.Math.Floor ((revTransformedBounds [0] - pattern.Bbox [2]) / pattern.XStep);
			int endN = (int)System.Math.Ceiling ((revTransformedBounds [2] - pattern.Bbox [0]) / pattern.XStep);

			int startM = (int)System.Math.Floor ((revTransformedBounds [1] - pattern.Bbox [3]) / pattern.YStep);
			int endM = (int)System.Math.Ceiling ((revTransformedBounds [3] - pattern.Bbox [1]) / pattern.YStep);

			if (isTranslatedByIntegerNumber) {
				// widen the tile range using integer positions to cover rounding errors
				int intPositionX = (int)(matrix.TX + 0.5);
				int intPositionY = (int)(matrix.TY + 0.5);

				// Integer division truncates toward zero, so 1 is subtracted for negative offsets.
				// X1=0 and position 25 with width 10 give -2-1 = -3, which equals floor(-2.5).
				int newStartN = (graphicsStateBoundingBox.X1 - intPositionX) / iWidth;

				if (graphicsStateBoundingBox.X1 < intPositionX) {
					newStartN -= 1;
				}

				if (newStartN < startN) {
					startN = newStartN;
				}

				int newEndN = (graphicsStateBoundingBox.X2 - intPositionX) / iWidth;

				if (graphicsStateBoundingBox.X2 <= intPositionX) {
					newEndN -= 1;
				}

				if (newEndN > endN) {
					endN = newEndN;
				}

				int newStartM = (graphicsStateBoundingBox.Y1 - intPositionY) / iHeight;

				if (graphicsStateBoundingBox.Y1 < intPositionY) {
					newStartM -= 1;
				}

				if (newStartM < startM) {
					startM = newStartM;
				}

				int newEndM = (graphicsStateBoundingBox.Y2 - intPositionY) / iHeight;

				if (graphicsStateBoundingBox.Y2 <= intPositionY) {
					newEndM -= 1;
				}

				if (newEndM > endM) {
					endM = newEndM;
				}
			}

			// Offset of the transformed bbox corner from the pattern translation; only the affine
			// loop uses it.
			double offsetX = transformedBounds [0] - matrix.TX;
			double offsetY = transformedBounds [1] - matrix.TY;

			var tileRenderingSurface = this.renderingSurface
							   .CreateCompatibleSurface (0, 0,
								   graphicsStateBoundingBox.Width,
								   graphicsStateBoundingBox.Height);

			// The nested renderer shares page height, DPI and color mapping, and writes only to
			// the offscreen surface.
			MenuItemDictionary rh = new MenuItemDictionary (tileRenderingSurface, _pageHeight, _dpiX, _clippingRenderer.dataEnabled);

			if (pattern.ArgbFill != 0) {
				// Applied to the tile surface, because renderingSurface here is pattern.Tile.
				renderingSurface.SetColorForOpaquePixels (pattern.ArgbFill);
			}

			// If the first tile would start inside the box, one more tile to the left is added.
			// Example: TX 5, startN 0, width 10 and X1 0 give x=5, so startN becomes -1.
			int x = (int)(matrix.TX + startN * width + 0.5) - graphicsStateBoundingBox.X1;
			if (x > 0) startN--;

			int y = (int)(matrix.TY + startM * height + 0.5) - graphicsStateBoundingBox.Y1;
			if (y > 0) startM--;

			int srcX, srcY;
			int dstX, dstY;
			int w, h;

			IMaskRenderingSurface mask = graphicsState.wrapperDisposed.wrapperDisposed;

			if (isTranslatedByIntegerNumber) {
				// avoid unexpected results caused by rounding errors
				for (int n = startN; n <= endN; n++) {
					// Tile position is the rounded translation plus n tile widths, relative to the
					// box; tiles wholly outside are skipped.
					x = (int)(matrix.TX + n * width + 0.5) - graphicsStateBoundingBox.X1;

					if (x + pattern.Tile.Bounds.Width < 0) {
						continue;
					}

					if (x >= graphicsStateBoundingBox.Width) {
						continue;
					}

					// A tile hanging off the left edge is cropped at its source. x=-3 with width
					// 10 gives srcX 3, dstX 0 and w 7; the width is then clamped at the right
					// edge.
					if (x < 0) {
						srcX = -x;
						dstX = 0;
						w = pattern.Tile.Bounds.Width + x;
					} else {
						srcX = 0;
						dstX = x;
						w = pattern.Tile.Bounds.Width;
					}

					if ((dstX + w) > graphicsStateBoundingBox.Width) {
						w = graphicsStateBoundingBox.Width - dstX;
					}

					for (int m = startM; m <= endM; m++) {
						y = (int)(matrix.TY + m * height + 0.5) - graphicsStateBoundingBox.Y1;

						if (y + pattern.Tile.Bounds.Height < 0) {
							continue;
						}

						if (y >= graphicsStateBoundingBox.Height) {
							continue;
						}

						if (y < 0) {
							srcY = -y;
							dstY = 0;
							h = pattern.Tile.Bounds.Height - srcY;
						} else {
							srcY = 0;
							dstY = y;
							h = pattern.Tile.Bounds.Height;
						}

						if ((dstY + h) > graphicsStateBoundingBox.Height) {
							h = graphicsStateBoundingBox.Height - dstY;
						}

						rh.ExtractTemplate (renderingSurface, srcX, srcY, w, h, dstX, dstY, null, 0);
					}
				}
			} else {
				// we are going to use affine transform because the rectangle contains transformation 
				// thus rendering may be affected by transformation
				for (int n = startN; n <= endN; n++) {
					for (int m = startM; m <= endM; m++) {
						// Each tile origin is transformed from pattern space, shifted by the bbox
						// offset, then rounded and made relative to the box.
						double x2 = n * pattern.XStep;
						double y2 = m * pattern.YStep;

						matrix.TransformPoint (ref x2, ref y2);

						x = (int)(x2 + offsetX + 0.5) - graphicsStateBoundingBox.X1;

						if (x + pattern.Tile.Width < 0) {
							continue;
						}

						if (x >= graphicsStateBoundingBox.Width) {
							continue;
						}

						y = (int)(y2 + offsetY + 0.5) - graphicsStateBoundingBox.Y1;

						if (y + pattern.Tile.Height < 0) {
							continue;
						} else if (y >= graphicsStateBoundingBox.Height) {
							continue;
						}

						if (x < 0) {
							srcX = -x;
							dstX = 0;
							w = pattern.Tile.Width + x;
						} else {
							srcX = 0;
							dstX = x;
							w = pattern.Tile.Width;
						}

						if ((dstX + w) > graphicsStateBoundingBox.Width) {
							w = graphicsStateBoundingBox.Width - dstX;
						}

						if (y < 0) {
							srcY = -y;
							dstY = 0;
							h = pattern.Tile.Height - srcY;
						} else {
							srcY = 0;
							dstY = y;
							h = pattern.Tile.Height;
						}

						if ((dstY + h) > graphicsStateBoundingBox.Height) {
							h = graphicsStateBoundingBox.Height - dstY;
						}

						rh.ExtractTemplate (renderingSurface, srcX, srcY, w, h, dstX, dstY, null, 0);
					}
				}
			}

			// Alpha is applied only by scaling the mask, so with no mask the pattern is composited
			// without it.
			if (mask != null) {
				mask.Adjust ((byte)(255 * alpha + 0.5));
			}

			// The offscreen result goes back to the target at the clip box origin, through the
			// state's blend mode and mask.
			ExtractTemplate (tileRenderingSurface, 0, 0, tileRenderingSurface.Width,
				 tileRenderingSurface.Height, graphicsStateBoundingBox.X1, graphicsStateBoundingBox.Y1, mask, 0);
		}

		/// <summary>
		/// Tiles a pattern like TestToolbox, with these differences: the range is inverse-mapped
		/// from (0,0) to the clip box's far corner, and on the integer-position path tile positions
		/// and the initial step-back tests are not shifted by X1 and Y1. The affine path still
		/// subtracts X1 and Y1.
		/// </summary>
		internal void CloneGroup (GraphicPattern pattern, double alpha)
		{
			MethodContext graphicsState = _graphicsStates.Peek ();

			if (graphicsState.wrapperDisposed.dataEnabled.Width == 0 || graphicsState.wrapperDisposed.dataEnabled.Height == 0) {
				return;
			}

			var graphicsStateBoundingBox = graphicsState.wrapperDisposed.dataEnabled;

			PdfRenderingSurface renderingSurface = pattern.Tile;

			PdfMatrix matrix = new PdfMatrix (_matrix1);
			matrix.Multiply (pattern.Matrix);

			bool isTranslatedByIntegerNumber;

			if ((pattern.Bbox [0] == 0) && (pattern.Bbox [1] == 0) && (pattern.Bbox [2] == pattern.XStep) &&
			    (pattern.Bbox [3] == pattern.YStep) && (matrix.IsScaled () || matrix.Is90Rotated ())) {
				isTranslatedByIntegerNumber = true;
			} else {
				isTranslatedByIntegerNumber = false;
			}

			double [] transformedBounds = matrix.TransformRectangle (pattern.Bbox [0], pattern.Bbox [1],
				pattern.Bbox [2], pattern.Bbox [3]);

			double width = transformedBounds [2] - transformedBounds [0];
			double height = transformedBounds [3] - transformedBounds [1];

			int iWidth = (int)width;
			int iHeight = (int)height;

			if (iWidth == 0) {
				iWidth = 1;
			}

			if (iHeight == 0) {
				iHeight = 1;
			}

			PdfMatrix invertedMatrix = new PdfMatrix (matrix);

			invertedMatrix.Invert ();

			double[] revTransformedBounds = invertedMatrix.TransformRectangle (0,
							   0, 
							   graphicsStateBoundingBox.X2,
							   graphicsStateBoundingBox.Y2);

			int startN = (int)System.Math.Floor ((revTransformedBounds [0] - pattern.Bbox [2]) / pattern.XStep);
			int endN = (int)System.Math.Ceiling ((revTransformedBounds [2] - pattern.Bbox [0]) / pattern.XStep);

			int startM = (int)System.Math.Floor ((revTransformedBounds [1] - pattern.Bbox [3]) / pattern.YStep);
			int endM = (int)System.Math.Ceiling ((revTransformedBounds [3] - pattern.Bbox [1]) / pattern.YStep);

			if (isTranslatedByIntegerNumber) {
				// widen the tile range using integer positions to cover rounding errors
				int intPositionX = (int)(matrix.TX + 0.5);
				int intPositionY = (int)(matrix.TY + 0.5);

				// Same truncation correction as in TestToolbox: 1 is subtracted for offsets left
				// of the translated origin.
				int newStartN = (graphicsStateBoundingBox.X1 - intPositionX) / iWidth;

				if (graphicsStateBoundingBox.X1 < intPositionX) {
					newStartN -= 1;
				}

				if (newStartN < startN) {
					startN = newStartN;
				}

				int newEndN = (graphicsStateBoundingBox.X2 - intPositionX) / iWidth;

				if (graphicsStateBoundingBox.X2 <= intPositionX) {
					newEndN -= 1;
				}

				if (newEndN > endN) {
					endN = newEndN;
				}

				int newStartM = (graphicsStateBoundingBox.Y1 - intPositionY) / iHeight;

				if (graphicsStateBoundingBox.Y1 < intPositionY) {
					newStartM -= 1;
				}

				if (newStartM < startM) {
					startM = newStartM;
				}

				int newEndM = (graphicsStateBoundingBox.Y2 - intPositionY) / iHeight;

				if (graphicsStateBoundingBox.Y2 <= intPositionY)
					newEndM -= 1;

				if (newEndM > endM) {
					endM = newEndM;
				}
			}

			double offsetX = transformedBounds [0] - matrix.TX;
			double offsetY = transformedBounds [1] - matrix.TY;

			var tileRenderingSurface = this.renderingSurface
							   .CreateCompatibleSurface (0, 0,
								   graphicsStateBoundingBox.Width,
								   graphicsStateBoundingBox.Height);

			MenuItemDictionary rh = new MenuItemDictionary (tileRenderingSurface, _pageHeight, _dpiX, _clippingRenderer.dataEnabled);

			if (pattern.ArgbFill != 0) {
				renderingSurface.SetColorForOpaquePixels (pattern.ArgbFill);
			}

			// No box offset here, so a positive x means the first tile starts right of the surface
			// origin.
			int x = (int)(matrix.TX + startN * width - 0 + 0.5);

			if (x > 0) startN--;

			int y = (int)(matrix.TY + startM * height - 0 + 0.5);

			if (y > 0) startM--;

			int srcX, srcY;
			int dstX, dstY;
			int w, h;

			IMaskRenderingSurface mask = graphicsState.wrapperDisposed.wrapperDisposed;

			if (isTranslatedByIntegerNumber) {
				// avoid unexpected results caused by rounding errors
				for (int n = startN; n <= endN; n++) {
					// Positions on this path are relative to the offscreen surface origin, not to
					// the clip box.
					x = (int)(matrix.TX + n * width - 0 + 0.5);

					if (x + pattern.Tile.Bounds.Width < 0) {
						continue;
					}

					if (x >= graphicsStateBoundingBox.Width)
						continue;

					if (x < 0) {
						srcX = -x;
						dstX = 0;
						w = pattern.Tile.Bounds.Width + x;
					} else {
						srcX = 0;
						dstX = x;
						w = pattern.Tile.Bounds.Width;
					}

					if ((dstX + w) > graphicsStateBoundingBox.Width)
						w = graphicsStateBoundingBox.Width - dstX;

					for (int m = startM; m <= endM; m++) {
						y = (int)(matrix.TY + m * height - 0 + 0.5);

						if (y + pattern.Tile.Bounds.Height < 0)
							continue;
						else if (y >= graphicsStateBoundingBox.Height)
							continue;

						if (y < 0) {
							srcY = -y;
							dstY = 0;
							h = pattern.Tile.Bounds.Height - srcY;
						} else {
							srcY = 0;
							dstY = y;
							h = pattern.Tile.Bounds.Height;
						}

						if ((dstY + h) > graphicsStateBoundingBox.Height)
							h = graphicsStateBoundingBox.Height - dstY;

						rh.ExtractTemplate (renderingSurface, srcX, srcY, w, h, dstX, dstY, null, 0);
					}
				}
			} else {
				// we are going to use affine transform because the rectangle contains transformation 
				// thus rendering may be affected by transformation
				for (int n = startN; n <= endN; n++) {
					for (int m = startM; m <= endM; m++) {
						double x2 = n * pattern.XStep;
						double y2 = m * pattern.YStep;

						matrix.TransformPoint (ref x2, ref y2);

						// Unlike the integer path above, this path subtracts the box origin.
						x = (int)(x2 + offsetX + 0.5) - graphicsStateBoundingBox.X1;

						if (x + pattern.Tile.Width < 0)
							continue;

						if (x >= graphicsStateBoundingBox.Width)
							continue;

						y = (int)(y2 + offsetY + 0.5) - graphicsStateBoundingBox.Y1;

						if (y + pattern.Tile.Height < 0)
							continue;

						if (y >= graphicsStateBoundingBox.Height)
							continue;

						if (x < 0) {
							srcX = -x;
							dstX = 0;
							w = pattern.Tile.Width + x;
						} else {
							srcX = 0;
							dstX = x;
							w = pattern.Tile.Width;
						}

						if ((dstX + w) > graphicsStateBoundingBox.Width)
							w = graphicsStateBoundingBox.Width - dstX;

						if (y < 0) {
							srcY = -y;
							dstY = 0;
							h = pattern.Tile.Height - srcY;
						} else {
							srcY = 0;
							dstY = y;
							h = pattern.Tile.Height;
						}

						if ((dstY + h) > graphicsStateBoundingBox.Height)
							h = graphicsStateBoundingBox.Height - dstY;

						rh.ExtractTemplate (renderingSurface, srcX, srcY, w, h, dstX, dstY, null, 0);
					}
				}
			}


			// As in TestToolbox, alpha reaches the result only through the mask.
			if (mask != null) {
				mask.Adjust ((byte)(255 * alpha + 0.5));
			}

			ExtractTemplate (tileRenderingSurface, 0, 0, tileRenderingSurface.Width,
				 tileRenderingSurface.Height, graphicsStateBoundingBox.X1, graphicsStateBoundingBox.Y1, mask, 0);
		}
		#endregion
	}
}
