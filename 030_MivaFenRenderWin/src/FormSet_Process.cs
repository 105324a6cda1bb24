/*
 * Interprets a PDF page content stream. The base PdfContentParser calls HandleOperator once per
 * operator. This class keeps the graphics-state stack, the path being built, a pending clip and
 * marked-content visibility, and hands paths, images, shadings and text runs to delegate fields
 * such as firstId, timerInitialized and currentHandler. Save and restore push and pop rendering
 * states that are recycled through a pool, and the colour, line, text and matrix operators edit
 * the state on top. Path operators append to _line until a painting operator passes it on and
 * ResetPath starts a new one; a clip saved by a clip operator is applied just after that paint.
 * Problems are either thrown or appended to the caller's error list, depending on the
 * errorHandling mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	internal partial class FormSet: PdfContentParser
	{
		/// <summary>
		/// Command codes stored in GraphicPathItem.ItemCommand for each path segment. The
		/// empty-path and move-to checks in the path, clip and reset code compare against these
		/// exact values.
		/// </summary>
		private const int PathMoveTo = 1;
		private const int PathLineTo = 2;
		private const int PathCurveTo = 3;
		private const int PathCurveToV = 4;
		private const int PathCurveToY = 5;
		private const int PathClose = 6;

		/// <summary>
		/// Page index written into every PdfRenderingError this class records.
		/// </summary>
		private int _pageIndx;
		/// <summary>
		/// States released by a restore are kept here and handed out again by CloneGraphicsState. A
		/// popped state must therefore not be held elsewhere, because the next save may overwrite
		/// it.
		/// </summary>
		private Stack<PdfRenderingGraphicsState> _statePool;
		/// <summary>
		/// Error list supplied by the caller. Recoverable problems are appended to it, and whether
		/// they are also thrown depends on errorHandling.
		/// </summary>
		private List<PdfRenderingError> renderingErrors;
		/// <summary>
		/// When true, ResetPath always builds a new path object instead of reusing the current one.
		/// </summary>
		private bool renderingForPlotting;
		/// <summary>
		/// Page render index passed on when soft masks and shadings are loaded.
		/// </summary>
		private int _pageRenderIndx;
		/// <summary>
		/// OpenProject checks only whether this is null; with null, every property dictionary
		/// counts as visible.
		/// </summary>
		private PdfCosDictionary _pageResources;
		private PdfLayerRenderTarget _layerTarget;
		/// <summary>
		/// Holds one entry per open marked-content sequence while a layer target is set. Each entry
		/// already combines all enclosing levels, so the top entry alone decides visibility.
		/// </summary>
		private Stack<bool> _visibilityStack;
		/// <summary>
		/// While false, painting, image and text-showing operators are skipped, but state,
		/// path-building and text-positioning operators still run.
		/// </summary>
		private bool _contentVisible;
		private string _instanceId;
		/// <summary>
		/// Scratch buffer of 64 doubles that the font calls in ShowGlyph fill with metrics. Each
		/// value is read straight after the call that writes it, because the next call overwrites
		/// the buffer.
		/// </summary>
		private double[] _mOperands;
		/// <summary>
		/// Path built by the construction operators and passed to the paint callbacks.
		/// </summary>
		private GraphicPath _line;
		/// <summary>
		/// Move-to item at the head of _line. ResetPath resets and reuses it whenever it keeps the
		/// same path object.
		/// </summary>
		private GraphicPathItem _lineItemStart;
		/// <summary>
		/// Path saved by a clip operator. The next painting or end-path operator applies it through
		/// previousNames, and a restore drops it.
		/// </summary>
		private GraphicPath _clipWaitingPath;
		/// <summary>
		/// Fill rule recorded along with the pending clip and passed to previousNames with it.
		/// </summary>
		private PdfFillMode _defaultFillForPendingClip;
		/// <summary>
		/// Set only from the initial state in the constructors and through PublishSymbol.
		/// </summary>
		private int clipDepth;
		/// <summary>
		/// Counter bumped by every begin-text operator and stamped on the current state as
		/// ChangeStream, so each text object gets its own number. The second constructor continues
		/// from the initial state's value.
		/// </summary>
		private int changeStream;
		protected PdfImageDecoderContext _imageDecoderContext;
		private PdfRenderingErrorHandling errorHandling;
		/// <summary>
		/// Passed to the XmlFileConverter builders when GetFont creates font programs.
		/// </summary>
		internal PdfFontSubstitution syncObjectCollection;
		/// <summary>
		/// The fields from here are delegates that HandleOperator and its helpers invoke to hand on
		/// paths, images, shadings, text runs and state changes. Each is called without a null
		/// check, so each must be assigned before content that reaches it is parsed.
		/// </summary>
		internal AssistantInfo firstId;
		internal PackageEventArgs timerInitialized;
		internal ProcessProvider namesLength;
		internal AssistantConverter previousNames;
		internal FormHelper childOutput;
		internal MethodSettings captionMap;
		internal PageSerializer rootUrl;
		internal ClientManager previousData;
		internal ToolbarStream rootCancel;
		internal ToolbarList currentHandler;
		internal ToolbarList keywordsDisposed;
		internal TextFileSite parentCaption;
		internal TreeNodeSite dataInitialized;
		internal PluginLoader lastLog;
		private Dictionary<string, PdfColorSpace> _colorSpaceCache;
		/// <summary>
		/// Per-instance font cache keyed by a fixed prefix plus the font resource name.
		/// </summary>
		private Dictionary<string, object> _fontCache;
		/// <summary>
		/// Caller-owned cache that may be shared across instances, keyed by the font dictionary's
		/// original object number. GetFont also adds newly built programs to it.
		/// </summary>
		private Dictionary<long, object> cacheFontPrograms;

		/// <summary>
		/// Starts with a fresh rendering state and with clip depth and the text counter at zero.
		/// Error handling starts as IgnorePageContentErrors until OpenResource changes it.
		/// </summary>
		internal FormSet(Dictionary<long, object> cachedFontPrograms, int currentPageIndex, List<PdfRenderingError> renderingErrors,
			byte[] pageContent, PdfLayerRenderTarget layerTarget, PdfCosDictionary currentPageResources,
			bool renderingForPlotting, int pageRenderIndex): base(null,pageContent)
		{
			_instanceId = Guid.NewGuid().ToString();
			// The state pushed by the base parser is popped and replaced by a rendering state. The
			// stack then holds exactly one entry, which restore never pops.
			PdfGraphicsState graphicsState2 = graphicsState.Pop();
			graphicsState.Push(new PdfRenderingGraphicsState());
			_lineItemStart = new GraphicPathItem();
			_lineItemStart.ItemCommand = PathMoveTo;
			_lineItemStart.Points = new double[] { 0, 0 };
			_line = new GraphicPath(_lineItemStart);
			_colorSpaceCache = new Dictionary<string, PdfColorSpace>();
			_fontCache = new Dictionary<string, object>();
			cacheFontPrograms = cachedFontPrograms;
			// Sized once here and reused for every glyph, so ShowGlyph allocates no buffer of its
			// own.
			_mOperands = new double[64];
			clipDepth = 0;
			changeStream = 0;
			errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
			this._pageIndx = currentPageIndex;
			this.renderingErrors = renderingErrors;
			this._layerTarget = layerTarget;
			this._pageResources = currentPageResources;
			this._visibilityStack = new Stack<bool>();
			this._contentVisible = true;
			this.renderingForPlotting = renderingForPlotting;
			this._statePool = new Stack<PdfRenderingGraphicsState>();
			this._pageRenderIndx = pageRenderIndex;
		}

		/// <summary>
		/// Starts from a copy of the given state, so operators never change the caller's object.
		/// Clip depth and the text counter continue from that state instead of starting at zero.
		/// </summary>
		internal FormSet(PdfRenderingGraphicsState initialGraphicsState, Dictionary<long, object> cachedFontPrograms, int currentPageIndex, List<PdfRenderingError> renderingErrors,
			byte[] pageContent, PdfLayerRenderTarget layerTarget, PdfCosDictionary currentPageResources,
			bool renderingForPlotting, int pageRenderIndex): base(null, initialGraphicsState, pageContent)
		{
			// The pool must exist before the clone below, because CloneGraphicsState reads it.
			_statePool = new Stack<PdfRenderingGraphicsState>();
			_instanceId = Guid.NewGuid().ToString();
			PdfGraphicsState ff = graphicsState.Pop();
			graphicsState.Push(CloneGraphicsState(initialGraphicsState));
			_lineItemStart = new GraphicPathItem();
			_lineItemStart.ItemCommand = PathMoveTo;
			_lineItemStart.Points = new double[] { 0, 0 };
			_line = new GraphicPath(_lineItemStart);
			_colorSpaceCache = new Dictionary<string, PdfColorSpace>();
			_fontCache = new Dictionary<string, object>();
			cacheFontPrograms = cachedFontPrograms;
			_mOperands = new double[64];
			clipDepth = initialGraphicsState.ClipDepth;
			changeStream = initialGraphicsState.ChangeStream;
			errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
			this._pageIndx = currentPageIndex;
			this.renderingErrors = renderingErrors;
			this._layerTarget = layerTarget;
			this._pageResources = currentPageResources;
			this._visibilityStack = new Stack<bool>();
			this._contentVisible = true;
			this.renderingForPlotting = renderingForPlotting;
			this._pageRenderIndx = pageRenderIndex;
		}

		/// <summary>
		/// Reads and writes clipDepth.
		/// </summary>
		internal int PublishSymbol
		{
			get { return this.clipDepth; }
			set { this.clipDepth = value; }
		}
		/// <summary>
		/// Reads and writes the text-object counter changeStream, which beginText increments.
		/// </summary>
		internal int RegisterCommand
		{
			get { return this.changeStream; }
			set { this.changeStream = value; }
		}

		/// <summary>
		/// Decoder context passed to PdfImageDecoder.Decode and HandleInlineImage for every image.
		/// </summary>
		internal PdfImageDecoderContext UncheckActivator
		{
			get { return this._imageDecoderContext;}
			set { this._imageDecoderContext = value; }
		}
		/// <summary>
		/// Error mode consulted by every error path in this class. Only the constructors and this
		/// setter change it.
		/// </summary>
		internal PdfRenderingErrorHandling OpenResource
		{
			get { return this.errorHandling; }
			set { this.errorHandling = value; }
		}
		/// <summary>
		/// Takes a pooled state when the pool is not empty and allocates one otherwise. Either way,
		/// UpdateFromGraphicsState fills the result from stateToClone before it is returned.
		/// </summary>
		private PdfRenderingGraphicsState CloneGraphicsState(PdfRenderingGraphicsState stateToClone)
		{
			PdfRenderingGraphicsState newState;
			if (_statePool.Count == 0)
			{
				newState = new PdfRenderingGraphicsState();
			}
			else
			{
				newState = _statePool.Pop();
			}
			newState.UpdateFromGraphicsState(stateToClone);
			return newState;
		}
		/// <summary>
		/// When plotting, a fresh path object is created because earlier paths may still be
		/// referenced after painting. A fresh path is also created while a pending clip holds the
		/// current path. Otherwise the start item is reused, which holds only when consumers do
		/// not keep the path.
		/// </summary>
		private void ResetPath()
		{
			// A new start item is created along with the new path, so the old path's items stay
			// untouched.
			if (this.renderingForPlotting == true || this._clipWaitingPath == this._line)
			{
				GraphicPathItem lineItemStart = new GraphicPathItem();
				lineItemStart.ItemCommand = PathMoveTo;
				lineItemStart.Points = new double[] { 0, 0 };
				_line = new GraphicPath(lineItemStart);
				_lineItemStart = lineItemStart;
			}
			else
			{
				// In the reuse branch, the start item is cut off from the old items and the counts
				// are reset to a lone move-to: 2 coordinates and 1 operator. The clip operators
				// test for exactly this shape to recognise an empty path.
				_line.Start = _lineItemStart;
				_line.ExtractFile = _lineItemStart;
				_lineItemStart.Next = null;
				_line.PointCount = 2;
				_line.OperatorCount = 1;
				_line.OpenDialog();
			}
		}
		/// <summary>
		/// Numeric operands start at index 1 of doubleOperands; names, strings and arrays are in
		/// objectOperands. Invalid operators are handled first, then a marked-content pass updates
		/// visibility, then one if-else chain handles the operator itself.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			// For an invalid operator, the two Throw modes throw. The other modes record an
			// InvalidPageContentOperator error, and then IgnoreAllErrors and
			// IgnorePageContentErrors throw too, while the Continue modes return and skip the
			// operator.
			if (this.IsValidOperator(op, doubleOperands, objectOperands) == false)
			{
				string exDesc = string.Format(TeltanexLayout.SplitClient(27638), op, doubleOperands[0], objectOperands.Count);
				if (this.errorHandling == PdfRenderingErrorHandling.ThrowException || this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw new PdfInvalidPageContentException(exDesc);
				}
				else
				{
					PdfRenderingError ex = new PdfRenderingError(this._pageIndx, PdfRenderingErrorType.InvalidPageContentOperator, exDesc);
					this.renderingErrors.Add(ex);
					if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors || this.errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors)
					{
						throw new PdfInvalidPageContentException(ex.Message);
					}
				}
				return;
			}
			// Marked-content visibility is tracked only when a layer target is set. Only a BDC
			// whose first name matches the layer tag and whose property resource resolves changes
			// visibility. Any other BDC pushes the enclosing visibility.
			if (op == PdfContentStreamOperatorType.beginMarkedContentWithProperties)
			{
				// Without a layer target nothing is tracked and _contentVisible stays true.
				if (this._layerTarget != default(PdfLayerRenderTarget))
				{
					bool visible = true;
					if (objectOperands.Count > 1)
					{
						PdfCosName ocName = objectOperands[0] as PdfCosName;
						if (ocName != null)
						{
							if (ocName.Value == TeltanexLayout.SplitClient(27848))
							{
								PdfCosName ocName2 = objectOperands[1] as PdfCosName;
								if (ocName2 != null)
								{
									// The second name is resolved through the container's property
									// resources, and the resulting dictionary is judged by
									// OpenProject.
									PdfCosDictionary ocgd = (this.context as PdfContentStreamContainer).GetPropertyResource(ocName2);
									if (ocgd != null)
									{
										visible = OpenProject(ocgd, this._layerTarget);
									}
								}
							}
						}
					}
					// Combining with the current value keeps a visible group hidden inside a
					// hidden one: false combined with true stays false.
					this._contentVisible &= visible;
					this._visibilityStack.Push(this._contentVisible);
				}
			}
			else if (op == PdfContentStreamOperatorType.beginMarkedContentSequenceWithPointList)
			{
				if (this._layerTarget != default(PdfLayerRenderTarget))
				{
					// This marked-content form carries no group, so it repeats the enclosing
					// value. The matching end operator can then pop one entry, as it does for the
					// other form.
					bool visible = this._visibilityStack.Count > 0 ? this._visibilityStack.Peek() : true;
					this._visibilityStack.Push(visible);
				}
			}
			else if (op == PdfContentStreamOperatorType.endMarkedContent)
			{
				if (this._layerTarget != default(PdfLayerRenderTarget))
				{
					if (this._visibilityStack.Count > 0)
					{
						this._visibilityStack.Pop();
					}
					// After EMC, visibility is taken from the top entry, which already includes
					// the enclosing levels, and an empty stack means visible. An unmatched EMC is
					// ignored.
					this._contentVisible = this._visibilityStack.Count > 0 ? this._visibilityStack.Peek() : true;
				}
			}

			// Save pushes a copy of the current state, so later changes affect only the copy.
			// childOutput is then given the new top state.
			if (op == PdfContentStreamOperatorType.@GraphicsStateSave || op == PdfContentStreamOperatorType.saveGraphicsState)
			{
				PdfGraphicsState origGState = graphicsState.Peek();
				graphicsState.Push(CloneGraphicsState(origGState as PdfRenderingGraphicsState));
				this.childOutput(graphicsState.Peek() as PdfRenderingGraphicsState);
			}
			else if (op == PdfContentStreamOperatorType.restoreGraphicsState)
			{
				// Restore drops any pending clip before popping, so a clip set inside a
				// save/restore pair is never applied after it.
				_clipWaitingPath = null;
				// The bottom state is never popped. A restore with only that state left is
				// reported as TooManyGraphicsStateRestores, following the same mode rules as
				// invalid operators.
				if (this.graphicsState.Count > 1)
				{
					PdfGraphicsState gsBefore = this.graphicsState.Peek();
					PdfGraphicsState oldState = this.graphicsState.Pop();
					// The popped object goes back to the pool for reuse, and captionMap is then
					// given the state that is current again.
					_statePool.Push(gsBefore as PdfRenderingGraphicsState);
					gsBefore = this.graphicsState.Peek();
					captionMap(gsBefore as PdfRenderingGraphicsState);
				}
				else
				{
					if (errorHandling == PdfRenderingErrorHandling.ThrowException || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					{
						throw new PdfInvalidPageContentException(TeltanexLayout.SplitClient(27855));
					}
					else
					{
						PdfRenderingError ex = new PdfRenderingError(this._pageIndx, PdfRenderingErrorType.TooManyGraphicsStateRestores, TeltanexLayout.SplitClient(27855));
						this.renderingErrors.Add(ex);
						if (errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidPageContentException(ex.Message);
						}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.setCurrentlyUsedGraphicsStateParamsFromResource)
			{
				// Each key present in the named graphics-state dictionary overwrites the current
				// state; see ApplyGraphicsStateResource.
				PdfCosName onameRef = objectOperands[0] as PdfCosName;
				this.ApplyGraphicsStateResource(onameRef, graphicsState.Peek());
			}
			else if (op == PdfContentStreamOperatorType.setCurrentColorSpaceForStrokingOps)
			{
				PdfCosName onameRef = objectOperands[0] as PdfCosName;
				this.ListBuilder(onameRef);
			}
			else if (op == PdfContentStreamOperatorType.setCurrentColorSpaceForNonStrokingOps)
			{
				PdfCosName onameRef = objectOperands[0] as PdfCosName;
				this.SearchResource(onameRef);
			}
			else if (op == PdfContentStreamOperatorType.setStrokingColorInCurrentColorSpace)
			{
				// Copies exactly as many operands as the stroke colour space has components,
				// starting at index 1. With a three-component space, operands 1 to 3 become the
				// new colour array.
				PdfGraphicsState gsBefore = this.graphicsState.Peek();
				double[] strokeColor = new double[gsBefore.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, strokeColor, 0, strokeColor.Length);
				gsBefore.StrokeColor = strokeColor;
			}
			else if (op == PdfContentStreamOperatorType.setStrokingColorOrPatternOperands)
			{
				// With a pattern colour space, objectOperands[0] holds a pattern name, which is
				// recorded as StrokeColorSpaceID. Other spaces take plain components. If no stroke
				// colour space is set, the operator does nothing.
				var fb = this.graphicsState.Peek();
				if (fb.StrokeColorSpace != null)
				{
					if (fb.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						fb.StrokeColorSpaceID = objectOperands[0].ToString();
						PdfCosDictionary patternInfo = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
						if (patternInfo != null)
						{
							// PatternType defaults to 0, which matches neither branch, so a
							// pattern dictionary without it leaves the stroke pattern unchanged.
							int patternType = (int)patternInfo.GetKeyValueAsNumber(PdfNames.PatternType, 0);
							if (patternType == 1)
							{
								// For PaintType 2 the colour components come with the name, and a
								// fixed four-element array is filled from operands 1 to 4.
								// PaintType defaults to 1, which skips this copy.
								if ((int)patternInfo.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
								{
									double[] strokeColor = new double[4];
									Array.Copy(doubleOperands, 1, strokeColor, 0, strokeColor.Length);
									fb.StrokeColor = strokeColor;
								}
								// Tiling patterns go to dataInitialized, with true marking the
								// stroke side; the fill branch passes false.
								dataInitialized(patternInfo, fb as PdfRenderingGraphicsState, true);
							}
							else if (patternType == 2)
							{
								(fb as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
								(fb as PdfRenderingGraphicsState).StrokePattern.Shading = HandlePatternShading(fb, patternInfo);
							}
						}
					}
					else
					{
						double[] strokeColor = new double[fb.StrokeColorSpace.ColorComponentCount];
						Array.Copy(doubleOperands, 1, strokeColor, 0, strokeColor.Length);
						fb.StrokeColor = strokeColor;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.setFillColorInCurrentColorSpace)
			{
				// Same component copy as the stroke case, written to FillColor.
				PdfGraphicsState gsBefore = this.graphicsState.Peek();
				double[] fillColor = new double[gsBefore.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, fillColor, 0, fillColor.Length);
				gsBefore.FillColor = fillColor;
			}
			else if (op == PdfContentStreamOperatorType.setFillColorOrPatternOperands)
			{
				// Mirrors the stroke branch above for the fill colour, recording FillColorSpaceID
				// and passing false to dataInitialized.
				var fb = this.graphicsState.Peek();
				if (fb.FillColorSpace != null)
				{
					if (fb.FillColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						fb.FillColorSpaceID = objectOperands[0].ToString();
						PdfCosDictionary patternInfo = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
						if (patternInfo != null)
						{
							int patternType = (int)patternInfo.GetKeyValueAsNumber(PdfNames.PatternType, 0);
							if (patternType == 1)
							{
								if ((int)patternInfo.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
								{
									double[] fillColor = new double[4];
									Array.Copy(doubleOperands, 1, fillColor, 0, fillColor.Length);
									fb.FillColor = fillColor;
								}
								dataInitialized(patternInfo, fb as PdfRenderingGraphicsState, false);
							}
							else if (patternType == 2)
							{
								(fb as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
								(fb as PdfRenderingGraphicsState).FillPattern.Shading = HandlePatternShading(fb, patternInfo);
							}
						}
					}
					else
					{
						double[] fillColor = new double[fb.FillColorSpace.ColorComponentCount];
						Array.Copy(doubleOperands, 1, fillColor, 0, fillColor.Length);
						fb.FillColor = fillColor;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.setStrokingColorDeviceRGB)
			{
				// The component count is read after the ListBuilder call, so the length of the
				// copy depends on the stroke colour space the state holds after that call.
				this.ListBuilder(PdfNames.DeviceRGB);
				PdfGraphicsState gsBefore = this.graphicsState.Peek();
				double[] strokeColor = new double[gsBefore.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, strokeColor, 0, strokeColor.Length);
				gsBefore.StrokeColor = strokeColor;
			}
			else if (op == PdfContentStreamOperatorType.setFillingColorDeviceRGB)
			{
				// As in the stroke case, the fill component count is read only after
				// SearchResource has run.
				this.SearchResource(PdfNames.DeviceRGB);
				PdfGraphicsState gsBefore = this.graphicsState.Peek();
				double[] fillColor = new double[gsBefore.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, fillColor, 0, fillColor.Length);
				gsBefore.FillColor = fillColor;
			}
			else if (op == PdfContentStreamOperatorType.setStrokingColorDeviceCMYK)
			{
				this.ListBuilder(PdfNames.DeviceCMYK);
				PdfGraphicsState gsBefore = this.graphicsState.Peek();
				double[] strokeColor = new double[gsBefore.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, strokeColor, 0, strokeColor.Length);
				gsBefore.StrokeColor = strokeColor;
			}
			else if (op == PdfContentStreamOperatorType.setFillingColorDeviceCMYK)
			{
				this.SearchResource(PdfNames.DeviceCMYK);
				PdfGraphicsState gsBefore = this.graphicsState.Peek();
				double[] fillColor = new double[gsBefore.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, fillColor, 0, fillColor.Length);
				gsBefore.FillColor = fillColor;
			}
			else if (op == PdfContentStreamOperatorType.setStrokingColorDeviceGray)
			{
				this.ListBuilder(PdfNames.DeviceGray);
				PdfGraphicsState gsBefore = this.graphicsState.Peek();
				double[] strokeColor = new double[gsBefore.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, strokeColor, 0, strokeColor.Length);
				gsBefore.StrokeColor = strokeColor;
			}
			else if (op == PdfContentStreamOperatorType.setFillingColorDeviceGray)
			{
				this.SearchResource(PdfNames.DeviceGray);
				PdfGraphicsState gsBefore = this.graphicsState.Peek();
				double[] fillColor = new double[gsBefore.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, fillColor, 0, fillColor.Length);
				gsBefore.FillColor = fillColor;
			}
			else if (op == PdfContentStreamOperatorType.setTransformationMatrix)
			{
				// Operands 1 to 6 form the matrix, and the current state's CTM is multiplied by it
				// in place. The change lasts until the state is restored.
				PdfMatrix newMatrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
				this.graphicsState.Peek().CTM.Multiply(newMatrix, false);
			}
			else if (op == PdfContentStreamOperatorType.moveTo)
			{
				// When the item in ExtractFile is a move-to, its point is replaced instead of
				// adding another item. So m 5 5 followed by m 7 7 leaves one move-to at (7,7), and
				// right after ResetPath the start item itself is overwritten.
				if (this._line.ExtractFile.ItemCommand == PathMoveTo)
				{
					this._line.ExtractFile.Points = new double[] { doubleOperands[1], doubleOperands[2] };
				}
				else
				{
					GraphicPathItem item = new GraphicPathItem();
					item.ItemCommand = PathMoveTo;
					item.Points = new double[] { doubleOperands[1], doubleOperands[2] };
					this._line.DeployAspect(item);
				}
			}
			else if (op == PdfContentStreamOperatorType.lineTo)
			{
				GraphicPathItem item = new GraphicPathItem();
				item.ItemCommand = PathLineTo;
				item.Points = new double[] { doubleOperands[1], doubleOperands[2] };
				this._line.DeployAspect(item);
			}
			else if (op == PdfContentStreamOperatorType.appendRectangle)
			{
				// Operands are x, y, width and height. With 10 20 100 50 the path gets a move to
				// (10,20), lines to (110,20), (110,70) and (10,70), a close, and a final move back
				// to (10,20), so a following segment starts at that corner.
				double x1 = doubleOperands[1];
				double y1 = doubleOperands[2];
				double x2 = doubleOperands[3];
				double y2 = doubleOperands[4];
				GraphicPathItem item = null;
				if (this._line.ExtractFile.ItemCommand == PathMoveTo)
				{
					this._line.ExtractFile.Points = new double[] { x1, y1 };
				}
				else
				{
					item = new GraphicPathItem();
					item.ItemCommand = PathMoveTo;
					item.Points = new double[] { x1, y1 };
					this._line.DeployAspect(item);
				}
				item = new GraphicPathItem();
				item.ItemCommand = PathLineTo;
				item.Points = new double[] { x1 + x2, y1 };
				this._line.DeployAspect(item);
				item = new GraphicPathItem();
				item.ItemCommand = PathLineTo;
				item.Points = new double[] { x1 + x2, y1 + y2 };
				this._line.DeployAspect(item);
				item = new GraphicPathItem();
				item.ItemCommand = PathLineTo;
				item.Points = new double[] { x1, y1 + y2 };
				this._line.DeployAspect(item);
				item = new GraphicPathItem();
				item.ItemCommand = PathClose;
				item.Points = new double[0];
				this._line.DeployAspect(item);
				item = new GraphicPathItem();
				item.ItemCommand = PathMoveTo;
				item.Points = new double[] { x1, y1 };
				this._line.DeployAspect(item);
			}
			else if (op == PdfContentStreamOperatorType.curveTo)
			{
				// Six numbers, operands 1 to 6, stored under PathCurveTo.
				GraphicPathItem item = new GraphicPathItem();
				item.ItemCommand = PathCurveTo;
				item.Points = new double[] { doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6] };
				this._line.DeployAspect(item);
			}
			else if (op == PdfContentStreamOperatorType.curveToReplicateFirstPoint)
			{
				// Only four numbers are stored. Which control point is implied is carried by the
				// command code PathCurveToV, and PathCurveToY below, not by the points.
				GraphicPathItem item = new GraphicPathItem();
				item.ItemCommand = PathCurveToV;
				item.Points = new double[] { doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4] };
				this._line.DeployAspect(item);
			}
			else if (op == PdfContentStreamOperatorType.curveToReplicateFinalPoint)
			{
				GraphicPathItem item = new GraphicPathItem();
				item.ItemCommand = PathCurveToY;
				item.Points = new double[] { doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4] };
				this._line.DeployAspect(item);
			}
			else if (op == PdfContentStreamOperatorType.closePath)
			{
				GraphicPathItem item = new GraphicPathItem();
				item.ItemCommand = PathClose;
				item.Points = new double[0];
				this._line.DeployAspect(item);
			}
			else if (op == PdfContentStreamOperatorType.endPath)
			{
				// End-path paints nothing but applies a pending clip whatever _contentVisible is,
				// then starts a new path.
				if (_clipWaitingPath != null)
				{
					previousNames(_clipWaitingPath, graphicsState.Peek() as PdfRenderingGraphicsState, _defaultFillForPendingClip, false);
					_clipWaitingPath = null;
				}
				this.ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.setLineWidth)
			{
				this.graphicsState.Peek().LineWidth = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.setLineJoinStyle)
			{
				this.graphicsState.Peek().LineJoin = (PdfLineJoin)(int)doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.setLineCapStyle)
			{
				this.graphicsState.Peek().LineCap = (PdfLineCap)(int)doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.setDashPattern)
			{
				// The dash array is the array operand, converted by MenuLayout.SplitClient; the
				// phase is operand 1.
				var dsb = this.graphicsState.Peek();
				dsb.DashPhase = doubleOperands[1];
				dsb.DashPattern = MenuLayout.SplitClient(objectOperands[0] as PdfCosArray);
			}
			else if (op == PdfContentStreamOperatorType.strokePath)
			{
				// For hidden content neither the stroke nor the pending clip is applied, but the
				// path is still reset, so the next path starts empty.
				if (this._contentVisible == true)
				{
					// The pending clip is applied only after the paint callback, so the path being
					// painted is not cut by the clip it defines.
					firstId(this._line, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);
					if (_clipWaitingPath != null)
					{
						previousNames(_clipWaitingPath, graphicsState.Peek() as PdfRenderingGraphicsState, _defaultFillForPendingClip, false);
						_clipWaitingPath = null;
					}
				}
				this.ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.closeAndStrokePath)
			{
				// The close item is appended only when visible, just before the stroke callback. A
				// hidden path is dropped by ResetPath anyway.
				if (this._contentVisible == true)
				{
					GraphicPathItem item = new GraphicPathItem();
					item.ItemCommand = PathClose;
					item.Points = new double[0];
					this._line.DeployAspect(item);
					firstId(this._line, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);
					if (_clipWaitingPath != null)
					{
						previousNames(_clipWaitingPath, graphicsState.Peek() as PdfRenderingGraphicsState, _defaultFillForPendingClip, false);
						_clipWaitingPath = null;
					}
				}
				this.ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.paintPath || op == PdfContentStreamOperatorType.fillPathWithWindingRule)
			{
				// Fill callbacks receive the rule: Winding for the nonzero operators and Alternate
				// for even-odd.
				if (this._contentVisible == true)
				{
					timerInitialized(this._line, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);
					if (_clipWaitingPath != null)
					{
						previousNames(_clipWaitingPath, graphicsState.Peek() as PdfRenderingGraphicsState, _defaultFillForPendingClip, false);
						_clipWaitingPath = null;
					}
				}
				this.ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.fillPathWithEvenOddRule)
			{
				if (this._contentVisible == true)
				{
					timerInitialized(this._line, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Alternate, false);
					if (_clipWaitingPath != null)
					{
						previousNames(_clipWaitingPath, graphicsState.Peek() as PdfRenderingGraphicsState, _defaultFillForPendingClip, false);
						_clipWaitingPath = null;
					}
				}
				this.ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.closeFillAndStrokePathNonZero)
			{
				if (this._contentVisible == true)
				{
					GraphicPathItem item = new GraphicPathItem();
					item.ItemCommand = PathClose;
					item.Points = new double[0];
					this._line.DeployAspect(item);
					// namesLength is the callback for the combined fill-and-stroke operators; here
					// the path is closed first.
					this.namesLength(this._line, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);
					if (_clipWaitingPath != null)
					{
						previousNames(_clipWaitingPath, graphicsState.Peek() as PdfRenderingGraphicsState, _defaultFillForPendingClip, false);
						_clipWaitingPath = null;
					}
				}
				this.ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.closeFillAndStrokePathEvenOdd)
			{
				if (this._contentVisible == true)
				{
					GraphicPathItem item = new GraphicPathItem();
					item.ItemCommand = PathClose;
					item.Points = new double[0];
					this._line.DeployAspect(item);
					this.namesLength(this._line, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Alternate, false);
					if (_clipWaitingPath != null)
					{
						previousNames(_clipWaitingPath, graphicsState.Peek() as PdfRenderingGraphicsState, _defaultFillForPendingClip, false);
						_clipWaitingPath = null;
					}
				}
				this.ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.fillAndStrokePathNonZero)
			{
				if (this._contentVisible == true)
				{
					this.namesLength(this._line, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);
					if (_clipWaitingPath != null)
					{
						previousNames(_clipWaitingPath, graphicsState.Peek() as PdfRenderingGraphicsState, _defaultFillForPendingClip, false);
						_clipWaitingPath = null;
					}
				}
				this.ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.fillAndStrokePathEvenOdd)
			{
				if (this._contentVisible == true)
				{
					this.namesLength(this._line, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Alternate, false);
					if (_clipWaitingPath != null)
					{
						previousNames(_clipWaitingPath, graphicsState.Peek() as PdfRenderingGraphicsState, _defaultFillForPendingClip, false);
						_clipWaitingPath = null;
					}
				}
				this.ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.clipToNonZeroWinding)
			{
				// A clip is recorded only when the path is more than the bare move-to that
				// ResetPath leaves behind; on such an empty path the clip operator does nothing.
				// The saved reference makes ResetPath build a new path, so the clip keeps these
				// items.
				if (this._line.PointCount != 2 || this._line.Start.ItemCommand != PathMoveTo)
				{
					// This keeps a reference to _line. When plotting, ResetPath builds a new path,
					// so the pending clip keeps its own path. When viewing, ResetPath also builds
					// a new path while this clip is pending, so the clip keeps its own path.
					this._clipWaitingPath = this._line;
					this._defaultFillForPendingClip = PdfFillMode.Winding;
				}
			}
			else if (op == PdfContentStreamOperatorType.clipToEvenOddWinding)
			{
				if (this._line.PointCount != 2 || this._line.Start.ItemCommand != PathMoveTo)
				{
					this._clipWaitingPath = this._line;
					this._defaultFillForPendingClip = PdfFillMode.Alternate;
				}
			}
			else if (op == PdfContentStreamOperatorType.paintShading)
			{
				// Paints the named shading resource through rootUrl. HandlePatternShading returns
				// null when the name does not resolve.
				if (this._contentVisible == true)
				{
					PdfCosName shadingRefName = objectOperands[0] as PdfCosName;
					GraphicShading shading = this.HandlePatternShading(graphicsState.Peek(), shadingRefName);
					rootUrl(shading, graphicsState.Peek() as PdfRenderingGraphicsState);
				}
			}
			else if (op == PdfContentStreamOperatorType.drawXObject)
			{
				// Hidden XObjects and inline images are not drawn, and no error is reported for
				// them.
				if (this._contentVisible == false)
				{
					return;
				}
				// The name is looked up in the XObject resources of the current container.
				PdfCosName onameRef = objectOperands[0] as PdfCosName;
				PdfCosObject obj = (this.context as PdfContentStreamContainer).GetXObjectResource(onameRef);
				if (obj != null)
				{
					PdfCosStream sb = obj as PdfCosStream;
					// For an object that is not a stream, ThrowExceptionForAnyErrors throws at
					// once. The listed modes record an InvalidObjectType error, after which
					// IgnoreAllErrors throws and the rest return. Any other mode returns without
					// recording.
					if (sb == null)
					{
						switch (errorHandling)
						{
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException(TeltanexLayout.SplitClient(27985) + onameRef.Value + TeltanexLayout.SplitClient(28002));
							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								PdfRenderingError ex = new PdfRenderingError(this._pageIndx, PdfRenderingErrorType.InvalidObjectType, TeltanexLayout.SplitClient(27985) + onameRef.Value + TeltanexLayout.SplitClient(28002));
								this.renderingErrors.Add(ex);
								if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
								{
									throw new PdfInvalidDataException(ex.Message);
								}
								else
								{
									return;
								}
							default:
								return;
						}
					}
					// Missing or empty data is recorded as MissingImageData. Outside the two
					// throwing modes, processing then continues to the subtype check instead of
					// returning.
					if (sb.InternalStream == null || sb.InternalStream.Length == 0)
					{
						switch (errorHandling)
						{
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException(TeltanexLayout.SplitClient(28049) + onameRef.Value);
							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								PdfRenderingError ex = new PdfRenderingError(this._pageIndx, PdfRenderingErrorType.MissingImageData, TeltanexLayout.SplitClient(28049) + onameRef.Value);
								this.renderingErrors.Add(ex);
								if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
								{
									throw new PdfInvalidDataException(ex.Message);
								}
								break;
						}
					}
					PdfCosName spm = sb[PdfNames.Subtype] as PdfCosName;
					// An XObject without a Subtype name is skipped with no error.
					if (spm == null)
					{
						return;
					}
					// This subtype is decoded as an image. Masks go to keywordsDisposed and other
					// images to currentHandler, each wrapped in a GraphicImage, and both paths
					// return.
					if (spm.Value == TeltanexLayout.SplitClient(28100))
					{
						PdfVisualImage dib = PdfImageDecoder.Decode(sb, true, true, false, _imageDecoderContext);
						if (dib != null)
						{
							if (dib.ImageStream != null)
							{
								if (dib.IsImageMask == true)
								{
									keywordsDisposed(new GraphicImage(new ImageRenderingSurface(dib, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
									return;
								}
								else
								{
									currentHandler(new GraphicImage(new ImageRenderingSurface(dib, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
									return;
								}
							}
						}
						// Reached only when decoding gives no image or an image without a stream.
						// The failure is recorded as MissingImageData under the usual mode rules.
						switch (errorHandling)
						{
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException(TeltanexLayout.SplitClient(28113) + onameRef.Value + TeltanexLayout.SplitClient(28148));
							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								PdfRenderingError ex = new PdfRenderingError(this._pageIndx, PdfRenderingErrorType.MissingImageData, TeltanexLayout.SplitClient(28113) + onameRef.Value + TeltanexLayout.SplitClient(28148));
								this.renderingErrors.Add(ex);
								if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
								{
									throw new PdfInvalidDataException(ex.Message);
								}
								break;
						}
					}
					else if (spm.Value == TeltanexLayout.SplitClient(28191))
					{
						// The other recognised subtype is passed to parentCaption with Parent
						// pointing at the current container during the call. Parent is cleared
						// afterwards, so the stream does not keep that link.
						sb[PdfNames.Parent] = (this.context as PdfContentStreamContainer).ContentStreamContainer;
						parentCaption(sb, graphicsState.Peek() as PdfRenderingGraphicsState, false);
						sb[PdfNames.Parent] = null;
					}
				}
				else
				{
					// A name missing from the resources is reported as MissingObject under the
					// same mode rules.
					switch (errorHandling)
					{
						case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
							throw new PdfInvalidDataException(TeltanexLayout.SplitClient(27985) + onameRef.Value + TeltanexLayout.SplitClient(28202));
						case PdfRenderingErrorHandling.ThrowException:
						case PdfRenderingErrorHandling.IgnorePageContentErrors:
						case PdfRenderingErrorHandling.IgnoreAllErrors:
						case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
						case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
							PdfRenderingError ex = new PdfRenderingError(this._pageIndx, PdfRenderingErrorType.MissingObject, TeltanexLayout.SplitClient(27985) + onameRef.Value + TeltanexLayout.SplitClient(28202));
							this.renderingErrors.Add(ex);
							if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
							{
								throw new PdfInvalidDataException(ex.Message);
							}
							break;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.drawInlineImage)
			{
				// The inline image is decoded before the visibility check, so it is processed even
				// when hidden; only the drawing is skipped.
				PdfVisualImage dib = this.HandleInlineImage(this.context as PdfContentStreamContainer, null, true, _imageDecoderContext);
				if (this._contentVisible == false)
				{
					return;
				}
				if (dib != null)
				{
					if (dib.ImageStream != null)
					{
						if (dib.IsImageMask == true)
						{
							keywordsDisposed(new GraphicImage(new ImageRenderingSurface(dib, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
							return;
						}
						else
						{
							currentHandler(new GraphicImage(new ImageRenderingSurface(dib, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
							return;
						}
					}
				}
				switch (errorHandling)
				{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidDataException(TeltanexLayout.SplitClient(28241));
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						PdfRenderingError ex = new PdfRenderingError(this._pageIndx, PdfRenderingErrorType.MissingImageData, TeltanexLayout.SplitClient(28241));
						this.renderingErrors.Add(ex);
						if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidDataException(ex.Message);
						}
						break;
				}
			}
			else if (op == PdfContentStreamOperatorType.beginText)
			{
				// Each text object gets the next counter value and starts with identity Tm and
				// Tlm, which here refer to the same object. AddControl, the matrix that the glyph
				// code advances, gets its own identity matrix.
				PdfRenderingGraphicsState gsBefore = (PdfRenderingGraphicsState)this.graphicsState.Peek();
				changeStream++;
				gsBefore.ChangeStream = changeStream;
				gsBefore.Tm = new PdfMatrix();
				gsBefore.Tlm = gsBefore.Tm;
				gsBefore.AddControl = new PdfMatrix();
			}
			else if (op == PdfContentStreamOperatorType.endText)
			{
				// Any path held in OpenSelection is given to previousNames with Winding and true,
				// then cleared, so it is applied once per text object.
				PdfRenderingGraphicsState gsAfter = (PdfRenderingGraphicsState)this.graphicsState.Peek();
				if (gsAfter.OpenSelection != null)
				{
					previousNames(gsAfter.OpenSelection, gsAfter, PdfFillMode.Winding, true);
					gsAfter.OpenSelection = null;
				}
			}
			else if (op == PdfContentStreamOperatorType.setTextMatrix)
			{
				// Operands 1 to 6 become both Tm and Tlm, the same object. AddControl gets its own
				// copy, so advancing glyphs does not move the line start.
				PdfMatrix Tm = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4],
					doubleOperands[5], doubleOperands[6]);
				PdfRenderingGraphicsState gsBefore = (PdfRenderingGraphicsState)this.graphicsState.Peek();
				gsBefore.Tm = Tm;
				gsBefore.Tlm = Tm;
				gsBefore.AddControl = new PdfMatrix(Tm);
			}
			else if (op == PdfContentStreamOperatorType.setTextRenderingMode)
			{
				// The numeric operand is cast to PdfTextRenderingMode and stored on the current
				// state.
				this.graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)(int)doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.setHorizontalScaling)
			{
				// Stored as a fraction: an operand of 50 gives 0.5, which ShowGlyph and
				// AdvanceTextPosition multiply into widths and offsets.
				this.graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100;
			}
			else if (op == PdfContentStreamOperatorType.setTextRise)
			{
				this.graphicsState.Peek().TextRise = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.setCharacterSpacing)
			{
				this.graphicsState.Peek().CharacterSpacing = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.setWordSpacing)
			{
				this.graphicsState.Peek().WordSpacing = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.setTextLeading)
			{
				this.graphicsState.Peek().TextLeading = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.moveTextPositionByNumbers)
			{
				PdfRenderingGraphicsState gsBefore = (PdfRenderingGraphicsState)this.graphicsState.Peek();
				// The line start Tlm is translated by operands 1 and 2. Tm and AddControl are then
				// rebuilt as copies, so later glyph advances leave Tlm alone.
				gsBefore.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
				gsBefore.Tm = new PdfMatrix(gsBefore.Tlm);
				gsBefore.AddControl = new PdfMatrix(gsBefore.Tlm);
			}
			else if (op == PdfContentStreamOperatorType.moveTextPositionByNumbersAndSetLeading)
			{
				PdfRenderingGraphicsState gsBefore = (PdfRenderingGraphicsState)this.graphicsState.Peek();
				// This operator also sets leading to the negated y offset. Operands 0 and -14 give
				// leading 14, so a later next-line operator translates by (0,-14).
				gsBefore.TextLeading = -doubleOperands[2];
				gsBefore.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
				gsBefore.Tm = new PdfMatrix(gsBefore.Tlm);
				gsBefore.AddControl = new PdfMatrix(gsBefore.Tlm);
			}
			else if (op == PdfContentStreamOperatorType.moveToStartOfNextLine)
			{
				PdfRenderingGraphicsState gsBefore = (PdfRenderingGraphicsState)this.graphicsState.Peek();
				// Moves down by the leading, since the y translation is its negation, then
				// re-copies Tm and AddControl from the new line start.
				gsBefore.Tlm.Translate(0, -gsBefore.TextLeading);
				gsBefore.Tm = new PdfMatrix(gsBefore.Tlm);
				gsBefore.AddControl = new PdfMatrix(gsBefore.Tlm);
			}
			else if (op == PdfContentStreamOperatorType.setFontAndSize)
			{
				PdfCosName fontName = objectOperands[0] as PdfCosName;
				double fontSize = doubleOperands[1];
				PdfRenderingGraphicsState gsBefore = (PdfRenderingGraphicsState)this.graphicsState.Peek();
				// GetFont also stores the font dictionary on the state. The returned program may
				// be null, and ShowString then draws nothing.
				gsBefore.NavigateBitmap = GetFont(gsBefore, fontName);
				gsBefore.FontSize = fontSize;
			}
			else if (op == PdfContentStreamOperatorType.showText || op == PdfContentStreamOperatorType.showTextString)
			{
				if (this._contentVisible == true)
				{
					// Both show operators go through ShowString, which accepts either a string or
					// an array.
					this.ShowString(objectOperands[0]);
				}
			}
			else if (op == PdfContentStreamOperatorType.moveToStartOfNextLineAndShowString)
			{
				if (this._contentVisible == true)
				{
					PdfRenderingGraphicsState gsBefore = (PdfRenderingGraphicsState)this.graphicsState.Peek();
					gsBefore.Tlm.Translate(0, -gsBefore.TextLeading);
					gsBefore.Tm = new PdfMatrix(gsBefore.Tlm);
					gsBefore.AddControl = new PdfMatrix(gsBefore.Tlm);
					this.ShowString(objectOperands[0]);
				}
			}
			else if (op == PdfContentStreamOperatorType.moveToStartOfNextLineShowStringWithSpacing)
			{
				if (this._contentVisible == true)
				{
					PdfRenderingGraphicsState gsBefore = (PdfRenderingGraphicsState)this.graphicsState.Peek();
					// Word and character spacing are set from operands 1 and 2 before moving to
					// the next line and showing the string.
					gsBefore.WordSpacing = doubleOperands[1];
					gsBefore.CharacterSpacing = doubleOperands[2];
					gsBefore.Tlm.Translate(0, -gsBefore.TextLeading);
					gsBefore.Tm = new PdfMatrix(gsBefore.Tlm);
					gsBefore.AddControl = new PdfMatrix(gsBefore.Tlm);
					this.ShowString(objectOperands[0]);
				}
			}
			else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
			{
				string exDesc = TeltanexLayout.SplitClient(28326);
				switch (errorHandling)
				{
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidPageContentException(exDesc);
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						PdfRenderingError ex = new PdfRenderingError(this._pageIndx, PdfRenderingErrorType.InvalidPageContentToken, exDesc);
						this.renderingErrors.Add(ex);
						if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors || errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors)
						{
							throw new PdfInvalidPageContentException(exDesc);
						}
						break;
				}
			}
		}
		/// <summary>
		/// Nothing is done at the end of the stream, so a clip still pending then is not applied.
		/// </summary>
		public override void HandleEndParsing()
		{ }
		/// <summary>
		/// Copies each entry of the named graphics-state dictionary into gstate, using the current
		/// value as the default, so absent keys change nothing. A name that does not resolve leaves
		/// the state untouched.
		/// </summary>
		private void ApplyGraphicsStateResource(PdfCosName onameRef, PdfGraphicsState gstate)
		{
			var GS = (this.context as PdfContentStreamContainer).GetGraphicsStateResource(onameRef);
			if (GS != null)
			{
				gstate.LineWidth = GS.GetKeyValueAsNumber(PdfNames.LW, gstate.LineWidth);
				gstate.LineCap = (PdfLineCap)(int)GS.GetKeyValueAsNumber(PdfNames.LC, (int)gstate.LineCap);
				gstate.LineJoin = (PdfLineJoin)(int)GS.GetKeyValueAsNumber(PdfNames.LJ, (int)gstate.LineJoin);
				gstate.MiterLimit = GS.GetKeyValueAsNumber(PdfNames.ML, gstate.MiterLimit);
				gstate.FillAlpha = GS.GetKeyValueAsNumber(PdfNames.ca, gstate.FillAlpha);
				gstate.StrokeAlpha = GS.GetKeyValueAsNumber(PdfNames.CA, gstate.StrokeAlpha);
				// A soft-mask dictionary builds a new mask through GraphicSoftMask.RemoveDrive
				// with the page render index. A name equal to one fixed value clears the mask, and
				// any other value keeps the current one.
				var sMask = GS[PdfNames.SMask] as PdfCosDictionary;
				if (sMask != null)
				{
					(gstate as PdfRenderingGraphicsState).RebuildBitmap = GraphicSoftMask.RemoveDrive(sMask, this._pageRenderIndx);
				}
				else
				{
					var smName = GS[PdfNames.SMask] as PdfCosName;
					if (smName != null)
					{
						if (smName.Value == TeltanexLayout.SplitClient(28399))
						{
							(gstate as PdfRenderingGraphicsState).RebuildBitmap = null;
						}
					}
				}
				// previousData is called before the blend mode is parsed, so it runs even when the
				// blend mode turns out invalid.
				this.previousData(gstate as  PdfRenderingGraphicsState);
				try
				{
					// One value is mapped to the default before parsing. Substring(1) drops the
					// first character, and Enum.Parse ignores case. Any failure, including an
					// empty string, is caught: BlendMode keeps its old value and rootCancel is not
					// called.
					string blend = GS.GetKeyValueAsString(PdfNames.BM, TeltanexLayout.SplitClient(28410));
					if (blend == TeltanexLayout.SplitClient(28425))
					{
						blend = TeltanexLayout.SplitClient(28410);
					}
					gstate.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blend.Substring(1), true);
					this.rootCancel(gstate as PdfRenderingGraphicsState);
				}
				catch
				{
					//invalid blend mode
				}
			}
		}

		/// <summary>
		/// Resolves a shading resource by name and passes it to the dictionary overload, which
		/// returns null when the name does not resolve.
		/// </summary>
		private GraphicShading HandlePatternShading(PdfGraphicsState gstate, PdfCosName onameRef)
		{
			var shadingInfo = (this.context as PdfContentStreamContainer).GetShadingResource(onameRef);
			return HandlePatternShading(gstate, shadingInfo);
		}

		/// <summary>
		/// Accepts a shading dictionary or a pattern dictionary, told apart by the PatternType key.
		/// For a pattern, its Matrix is read and its Shading entry is loaded instead. A pattern
		/// matrix becomes both Matrix and CTM of the shading, the same object, so the current CTM
		/// is not used. Otherwise Matrix is identity and CTM is a copy of the current CTM. Returns
		/// null when there is no dictionary, no Shading entry, or LoadMenuItem gives null.
		/// </summary>
		private GraphicShading HandlePatternShading(PdfGraphicsState gstate, PdfCosDictionary shadingInfo)
		{
			GraphicShading shading = null;
			PdfMatrix TransformationMatrix = null;
			if (shadingInfo != null)
			{
				if (shadingInfo[PdfNames.PatternType] != null)
				{
					var matrix = shadingInfo[PdfNames.Matrix] as PdfCosArray;
					if (matrix != null)
					{
						var mtrxval = MenuLayout.SplitClient(matrix);
						TransformationMatrix = new PdfMatrix(mtrxval[0], mtrxval[1], mtrxval[2], mtrxval[3], mtrxval[4], mtrxval[5]);
					}
					shadingInfo = shadingInfo[PdfNames.Shading] as PdfCosDictionary;
				}
				if (shadingInfo != null)
				{
					shading = GraphicShading.LoadMenuItem(shadingInfo, this._pageRenderIndx);
				}
			}
			if (shading != null)
			{
				if (TransformationMatrix != null)
				{
					shading.Matrix = TransformationMatrix;
					shading.CTM = TransformationMatrix;
				}
				else
				{
					shading.Matrix = new PdfMatrix();
					shading.CTM = new PdfMatrix(gstate.CTM);
				}
			}
			return shading;
		}
		/// <summary>
		/// Resolves a font resource to a font program. The per-instance cache is tried by name,
		/// then the shared cache by object number, and otherwise a program is built from the
		/// dictionary.
		/// </summary>
		private TextFileFactory GetFont(PdfGraphicsState gstate, PdfCosName onameRef)
		{
			TextFileFactory fontProgram = null;
			string fppk = TeltanexLayout.SplitClient(28465) + onameRef.Value;
			long od = 0;
			PdfCosDictionary fontInfo = (this.context as PdfContentStreamContainer).GetFontResource(onameRef);
			// A missing font is reported as MissingObject under the mode rules and replaced by a
			// synthetic Type1 WinAnsi dictionary with a fixed base font name. Its object number
			// stays 0, so it is cached by name only.
			if (fontInfo == null)
			{
				//missing font dictionary
				string exDesc = TeltanexLayout.SplitClient(28470) + onameRef.Value + TeltanexLayout.SplitClient(28481);
				switch (errorHandling)
				{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidPageContentException(exDesc);
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						PdfRenderingError phg = new PdfRenderingError(this._pageIndx, PdfRenderingErrorType.MissingObject, exDesc);
						this.renderingErrors.Add(phg);
						if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidPageContentException(exDesc);
						}
						break;
				}
				fontInfo = new PdfCosDictionaryContainer();
				fontInfo[PdfNames.Type] = PdfNames.Font;
				fontInfo[PdfNames.Subtype] = PdfNames.Type1;
				fontInfo[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
				fontInfo[PdfNames.BaseFont] = new PdfCosName(TeltanexLayout.SplitClient(28514));
			}
			else
			{
				PdfCosDictionaryContainer fdc = fontInfo as PdfCosDictionaryContainer;
				if (fdc != null)
				{
					od = fdc.OriginalObjectNumber;
				}
			}
			// Set before any cache lookup, so the state holds the dictionary even on a cache hit;
			// ShowGlyph reads BaseFont from it.
			gstate.FontDictionary = fontInfo;

			// The name cache is checked first, so later requests for the same resource name on
			// this instance reuse the first program built or found.
			if (_fontCache.ContainsKey(fppk))
			{
				fontProgram = (TextFileFactory)_fontCache[fppk];
			}
			else if (od != 0 && cacheFontPrograms.ContainsKey(od))
			{
				fontProgram = (TextFileFactory)cacheFontPrograms[od];
			}
			else
			{
				PdfCosName fontSubType = fontInfo[PdfNames.Subtype] as PdfCosName;
				PdfCosObject dF = fontInfo[PdfNames.DescendantFonts];
				PdfCosObject cp = fontInfo[PdfNames.CharProcs];
				// The Subtype value picks the builder. Without a Subtype, CharProcs selects
				// RemoveDrive, DescendantFonts selects SplitClient, and anything else falls to
				// AllocateActivator.
				if (fontSubType != null)
				{
					if (fontSubType.Value == TeltanexLayout.SplitClient(28535))
					{
						fontProgram = XmlFileConverter.SplitClient(fontInfo, syncObjectCollection);
					}
					else if (fontSubType.Value == TeltanexLayout.SplitClient(28548))
					{
						fontProgram = XmlFileConverter.AllocateActivator(fontInfo, syncObjectCollection);
					}
					else if (fontSubType.Value == TeltanexLayout.SplitClient(28561))
					{
						fontProgram = XmlFileConverter.AllocateActivator(fontInfo, syncObjectCollection);
					}
					else if (fontSubType.Value == TeltanexLayout.SplitClient(28578))
					{
						fontProgram = XmlFileConverter.AllocateActivator(fontInfo, syncObjectCollection);
					}
					else if (fontSubType.Value == TeltanexLayout.SplitClient(28597))
					{
						fontProgram = XmlFileConverter.RemoveDrive(fontInfo);
					}
					else
					{
						fontProgram = XmlFileConverter.AllocateActivator(fontInfo, syncObjectCollection);
					}
				}
				else if (cp != null)
				{
					fontProgram = XmlFileConverter.RemoveDrive(fontInfo);
				}
				else if (dF != null)
				{
					fontProgram = XmlFileConverter.SplitClient(fontInfo, syncObjectCollection);
				}
				else
				{
					fontProgram = XmlFileConverter.AllocateActivator(fontInfo, syncObjectCollection);
				}
				// A null program is not cached, so the next request for the same font tries to
				// build it again.
				if (fontProgram != null)
				{
					_fontCache[fppk] = fontProgram;
					if (od != 0)
					{
						cacheFontPrograms[od] = fontProgram;
					}
				}
			}
			return fontProgram;
		}

		/// <summary>
		/// Shows one string or an array with the current font. Positioned glyphs are collected into
		/// a new UncheckDevice list, and the state is passed to lastLog once after all of them.
		/// </summary>
		private void ShowString(PdfCosObject content)
		{
			PdfRenderingGraphicsState target = this.graphicsState.Peek() as PdfRenderingGraphicsState;
			// Without a font program, no glyph list is made and lastLog is not called.
			if (target.NavigateBitmap == null)
			{
				return;
			}
			target.UncheckDevice = new List<GlyphDisplayContext>();
			if (content.Type == PdfCosObjectType.Array)
			{
				PdfCosArray array = (PdfCosArray)content;
				for (int i = 0; i < array.Length; i++)
				{
					if (array[i].Type == PdfCosObjectType.String)
					{
						this.ShowTextBytes(target, (PdfCosString)array[i]);
					}
					else if (array[i].Type == PdfCosObjectType.Number)
					{
						// Array numbers are thousandths of the font size and move backwards. At
						// font size 12, -250 advances by 3.0 and 120 moves back by 1.44.
						this.AdvanceTextPosition(target, -((PdfCosNumber)array[i]).Value * target.FontSize * 0.001);
					}
				}
			}
			else if (content.Type == PdfCosObjectType.String)
			{
				PdfCosString key = (PdfCosString)content;
				this.ShowTextBytes(target, key);
			}
			this.lastLog(target);
		}

		/// <summary>
		/// Walks the bytes one code at a time. ProcessConnection reads a code and its byte length
		/// cl, TestTeltanex maps it to a cid, and only a cid of 0 or more draws a glyph. Word
		/// spacing is added only for the single-byte code 32, after its glyph, so a two-byte code
		/// of value 32 gets none.
		/// </summary>
		private void ShowTextBytes(PdfRenderingGraphicsState state, PdfCosString text)
		{
			byte[] buff = text.BinaryValue;
			int i = 0;
			int code = 0;
			int cl = 0;
			int cid = -1;
			while (i < buff.Length)
			{
				code = state.NavigateBitmap.AddActivity.ProcessConnection(buff, i, out cl);
				cid = state.NavigateBitmap.AddActivity.TestTeltanex(code);
				if (cid >= 0)
				{
					this.ShowGlyph(state, cid);
				}
				if (code == 32 && cl == 1)
				{
					//space
					this.AdvanceTextPosition(state, state.WordSpacing);
				}
				i += cl;
			}
		}

		/// <summary>
		/// When RemoveTextFile is true the move is along x, scaled by HorizontalScaling; otherwise
		/// it is along y and unscaled. For example, offset 2 with scaling 0.5 moves x by 1.
		/// </summary>
		private void AdvanceTextPosition(PdfRenderingGraphicsState state, double offset)
		{
			if (state.NavigateBitmap.RemoveTextFile == true)
			{
				state.AddControl.Translate(offset * state.HorizontalScaling, 0);
			}
			else
			{
				state.AddControl.Translate(0, offset);
			}
		}

		/// <summary>
		/// Places one glyph at AddControl times the font matrix, may attach a vector outline, then
		/// advances AddControl by the glyph's width plus character spacing.
		/// </summary>
		private void ShowGlyph(PdfRenderingGraphicsState state, int charCode)
		{
			// Font size 10, scaling 0.5 and rise 2 give the matrix [5 0 0 10 0 2].
			PdfMatrix FontMatrix = new PdfMatrix(state.FontSize * state.HorizontalScaling, 0, 0, state.FontSize, 0, state.TextRise);
			int newCode = state.NavigateBitmap.RemoveAssistant(charCode);
			PdfMatrix savedTm = null;
			// When RemoveTextFile is false, the position is saved, then shifted back by the values
			// IncreaseDrive leaves at indices 3 and 4, taken as thousandths of the font size,
			// before the glyph is placed.
			if (state.NavigateBitmap.RemoveTextFile == false)
			{
				savedTm = new PdfMatrix(state.AddControl);
				state.NavigateBitmap.IncreaseDrive(charCode, this._mOperands);
				double wx = this._mOperands[3] * 0.001;
				double wy = this._mOperands[4] * 0.001;
				double tx = wx * state.FontSize;
				double ty = wy * state.FontSize;
				state.AddControl.Translate(-tx, -ty);
			}
			PdfMatrix trm = new PdfMatrix(state.AddControl);
			trm.Multiply(FontMatrix);

			// The first glyph of a run stores the text rendering matrix, with its translation
			// zeroed, in QuoteCondition. Later glyphs keep only their X and Y.
			if (state.UncheckDevice.Count == 0)
			{
				//first
				state.QuoteCondition = new PdfMatrix(trm);
				state.QuoteCondition.TX = 0;
				state.QuoteCondition.TY = 0;
			}
			GlyphDisplayContext fontGlyph = new GlyphDisplayContext();
			fontGlyph.GlyphIndex = newCode;
			fontGlyph.X = trm.TX;
			fontGlyph.Y = trm.TY;
			state.UncheckDevice.Add(fontGlyph);

			// RegisterImage refills _mOperands. Index 2 is read at once as w0n, and again for the
			// horizontal advance below.
			state.NavigateBitmap.RegisterImage(charCode, this._mOperands);
			double w0n = this._mOperands[2];
			double width = 0;
			// A vector outline is built only when EnableView differs from
			// FileStack.syncObjectCount. It is never built for code 32 mapped to glyph 0 under one
			// particular encoding name, and for one particular base font name w0n is passed as 0.
			if (state.NavigateBitmap.CopyXmlFile.OpenDialog.EnableView != FileStack.syncObjectCount)
			{
				if (!(charCode == 32 && newCode == 0 && state.NavigateBitmap.AddActivity.ExtractFile == TeltanexLayout.SplitClient(28610)))
				{
					if (state.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == TeltanexLayout.SplitClient(28643))
					{
						w0n = 0;
					}
					GlyphDefinition gd = state.NavigateBitmap.CopyXmlFile.OpenDialog.SortView(newCode, state.NavigateBitmap, w0n);
					fontGlyph.VectorGlyph = gd;
				}
			}

			if (state.NavigateBitmap.RemoveTextFile == true)
			{
				// Horizontal advance example: width 500 at size 12, character spacing 1 and
				// scaling 1 gives 500 × 0.001 × 12 + 1 = 7.
				width = this._mOperands[2] * 0.001 * state.FontSize + state.CharacterSpacing;
				width *= state.HorizontalScaling;
				state.AddControl.Translate(width, 0);
			}
			else
			{
				// Here the width is fetched again with IncreaseDrive. The position saved before
				// the shift is restored, then moved along y by width × 0.001 × size plus character
				// spacing.
				state.NavigateBitmap.IncreaseDrive(charCode, this._mOperands);
				double disp = this._mOperands[2] * 0.001 * state.FontSize + state.CharacterSpacing;
				state.AddControl = savedTm;
				state.AddControl.Translate(0, disp);
			}
		}
		/// <summary>
		/// Decides whether a property dictionary is visible; with no page resources everything is
		/// visible. A Type matching the first name goes straight to IsGroupVisible. A Type matching
		/// the second is read as a list in OCGs, either an array or a single dictionary wrapped
		/// into one, whose results are combined by the P policy. Any other Type is visible.
		/// </summary>
		internal bool OpenProject(PdfCosDictionary ocgd, PdfLayerRenderTarget target)
		{
			bool visible = true;
			if (this._pageResources != null)
			{
				string ptype = ocgd.GetKeyValueAsString(PdfNames.Type, "");
				if (ptype == TeltanexLayout.SplitClient(28658))
				{
					visible = IsGroupVisible(ocgd, target);
				}
				else if (ptype == TeltanexLayout.SplitClient(28667))
				{
					PdfCosArray ocgs = ocgd[PdfNames.OCGs] as PdfCosArray;
					if (ocgs == null)
					{
						PdfCosDictionary d = ocgd[PdfNames.OCGs] as PdfCosDictionary;
						if (d != null)
						{
							ocgs = new PdfCosArray();
							ocgs.Add(d);
						}
					}
					if (ocgs != null)
					{
						bool[] vocg = new bool[ocgs.Length];
						for (int i = 0; i < ocgs.Length; i++)
						{
							vocg[i] = IsGroupVisible(ocgs[i] as PdfCosDictionary, target);
						}
						// The policy defaults to the same value as the OR branch. The four
						// branches compute all visible, any visible, none visible and not all
						// visible. Groups [true, false] give false, true, false, true; an empty
						// list gives true, false, true, false. An unknown policy leaves visible
						// true.
						string pol = ocgd.GetKeyValueAsString(PdfNames.P, TeltanexLayout.SplitClient(28678));
						if (pol == TeltanexLayout.SplitClient(28691))
						{
							visible = true;
							for (int i = 0; i < vocg.Length; i++)
							{
								visible &= vocg[i];
							}
						}
						else if (pol == TeltanexLayout.SplitClient(28678))
						{
							visible = false;
							for (int i = 0; i < vocg.Length; i++)
							{
								visible |= vocg[i];
							}
						}
						else if (pol == TeltanexLayout.SplitClient(28704))
						{
							visible = false;
							for (int i = 0; i < vocg.Length; i++)
							{
								visible |= vocg[i];
							}
							visible = !visible;
						}
						else if (pol == TeltanexLayout.SplitClient(28719))
						{
							visible = true;
							for (int i = 0; i < vocg.Length; i++)
							{
								visible &= vocg[i];
							}
							visible = !visible;
						}
					}
				}
			}
			return visible;
		}
		/// <summary>
		/// Without a target every group is visible. Otherwise the starting value compares the
		/// custom ViewState key with one fixed value. Usage View may then override it, and for
		/// Print or Export targets the matching usage entry may override again. A later match wins,
		/// and a state matching neither fixed value keeps the previous result.
		/// </summary>
		private bool IsGroupVisible(PdfCosDictionary ocgd, PdfLayerRenderTarget target)
		{
			if (target == default(PdfLayerRenderTarget))
			{
				return true;
			}
			else
			{
				bool visible = ocgd.GetKeyValueAsString(PdfCustomNames.ViewState, "") == TeltanexLayout.SplitClient(28734);
				var usage = ocgd[PdfNames.Usage] as PdfCosDictionary;
				if (usage != null)
				{
					var viewUsage = usage[PdfNames.View] as PdfCosDictionary;
					if (viewUsage != null)
					{
						string s = viewUsage.GetKeyValueAsString(PdfNames.ViewState, "");
						if (s == TeltanexLayout.SplitClient(28734))
						{
							visible = true;
						}
						else if (s == TeltanexLayout.SplitClient(28741))
						{
							visible = false;
						}
					}
					switch (target)
					{
						case PdfLayerRenderTarget.Print:
							var printUsage = usage[PdfNames.Print] as PdfCosDictionary;
							if (printUsage != null)
							{
								string printState = printUsage.GetKeyValueAsString(PdfNames.PrintState, "");
								if (printState == TeltanexLayout.SplitClient(28734))
								{
									visible = true;
								}
								else if (printState == TeltanexLayout.SplitClient(28741))
								{
									visible = false;
								}
							}
							break;
						case PdfLayerRenderTarget.Export:
							var exUsage = usage[PdfNames.Export] as PdfCosDictionary;
							if (exUsage != null)
							{
								string exportState = exUsage.GetKeyValueAsString(PdfNames.ExportState, "");
								if (exportState == TeltanexLayout.SplitClient(28734))
								{
									visible = true;
								}
								else if (exportState == TeltanexLayout.SplitClient(28741))
								{
									visible = false;
								}
							}
							break;
					}
				}
				return visible;
			}
		}
	}
}
