/*
 * Interprets the operators of a PDF page content stream as the base parser delivers them. It keeps
 * a stack of PdfRenderingGraphicsState objects, the path being built, a pending clip,
 * optional-content visibility and text positioning. Finished fills, strokes, clips, images,
 * shadings, forms and glyph runs are passed to delegate fields that the caller assigns. Those
 * delegates are invoked without null checks, so they must be set before parsing. Fonts resolved by
 * Tf are cached by resource name in this instance and by object number in a dictionary shared with
 * the caller. Content errors are thrown or appended to the caller's error list, depending on the
 * CloseClient mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Functions;
using MivaFen.Graphics;
using MivaFen.Graphics.Colors;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.RenderingSurfaces;

using CGPoint = CoreGraphics.CGPoint;
using CGRect = CoreGraphics.CGRect;
using CGSize = CoreGraphics.CGSize;

namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class ConnectionLoader : PdfContentParser
	{
		/// <summary>
		/// Font cache keyed by PDF object number, supplied by the caller and written by
		/// ListContext, so fonts resolved here are reused by other parsers given the same
		/// dictionary.
		/// </summary>
		private Dictionary<long, object> valuesEnabled;
		/// <summary>
		/// Page number stamped into each PdfRenderingError this parser records.
		/// </summary>
		private int previousFilter;
		/// <summary>
		/// Pool of graphics states released by Q and reused by HideDatabase on the next q or
		/// constructor seeding, which avoids allocating a state per save.
		/// </summary>
		private Stack<PdfRenderingGraphicsState> firstValues;
		/// <summary>
		/// Caller-owned error list; recoverable content problems are appended here rather than
		/// thrown, depending on activeSession.
		/// </summary>
		private List<PdfRenderingError> lockHandle;
		private bool nextPath;
		private Dictionary<string, PdfColorSpace> variableHandle;
		/// <summary>
		/// Per-instance font cache keyed by a looked-up prefix plus the font resource name; it is
		/// checked before valuesEnabled.
		/// </summary>
		private Dictionary<string, object> captionToken;
		/// <summary>
		/// Level passed through to GraphicSoftMask.ClonePackage and GraphicShading.InsertResource.
		/// </summary>
		private int childManager;
		/// <summary>
		/// Optional-content properties; when null, ResolveClient treats every marked-content layer
		/// as visible.
		/// </summary>
		private PdfCosDictionary variableDisposed;
		/// <summary>
		/// Layer render target; a zero value turns off optional-content tracking in HandleOperator
		/// and makes DisableAssembly return true.
		/// </summary>
		private MivaFen.Rendering.PdfLayerRenderTarget urlPosition;
		/// <summary>
		/// Scratch buffer filled by font metric calls in SortStore; only slots 2, 3 and 4 are read
		/// here.
		/// </summary>
		private double[] syncObjectPosition;
		/// <summary>
		/// Font substitution passed to PluginList when building non-Type3-style fonts in
		/// ListContext.
		/// </summary>
		internal PdfFontSubstitution nextCaption;
		/// <summary>
		/// Invoked by S and s with the current path and state to stroke it, only while content is
		/// visible.
		/// </summary>
		internal DomainLayout containerAvailable;
		/// <summary>
		/// Invoked by f, F and f* with the path, state and fill rule.
		/// </summary>
		internal ActivityOptions previousOptions;
		/// <summary>
		/// Invoked by b, b*, B and B* to fill and stroke with the given fill rule.
		/// </summary>
		internal AssistantConverter handlerInstance;
		/// <summary>
		/// Invoked to apply a clip: the pending W/W* path after painting or n, and the batched text
		/// clip at ET.
		/// </summary>
		internal MenuItemList logMap;
		/// <summary>
		/// Invoked with the newly pushed state after q.
		/// </summary>
		internal ClientType firstSession;
		/// <summary>
		/// Invoked with the restored state after Q pops a level.
		/// </summary>
		internal ResourceSite nameLength;
		/// <summary>
		/// Invoked by sh with the resolved shading and current state.
		/// </summary>
		internal ReferenceManager outputLength;
		/// <summary>
		/// Invoked after an ExtGState dictionary has updated line, alpha and soft-mask settings.
		/// </summary>
		internal NodeLoader variablePosition;
		/// <summary>
		/// Invoked after an ExtGState blend mode was parsed; skipped when parsing fails.
		/// </summary>
		internal ViewSet nodeDisposed;
		/// <summary>
		/// Receives ordinary decoded images from Do and inline images.
		/// </summary>
		internal DirectoryLoader lockCount;
		/// <summary>
		/// Receives decoded images flagged as image masks.
		/// </summary>
		internal DirectoryLoader colorDisposed;
		/// <summary>
		/// Invoked to render a form XObject stream with the current state and ancestor set.
		/// </summary>
		internal ConnectionSerializer pathID;
		/// <summary>
		/// Invoked for tiling patterns with the pattern dictionary and a flag that is true for
		/// stroke and false for fill.
		/// </summary>
		internal ConfigType colorHeader;
		/// <summary>
		/// Invoked after each text-showing operator with the state holding the glyph records
		/// collected in DeployStore.
		/// </summary>
		internal MenuOptions caption;
		/// <summary>
		/// Path under construction; painting operators consume it and DisableDialog resets it;
		/// SortStore also passes it to glyph outline building.
		/// </summary>
		private MivaFen.Rendering.Core.ExtensibleGraphicPath lockInitialized;
		/// <summary>
		/// Visibility stack for nested marked content; each entry is the effective visibility at
		/// that nesting level.
		/// </summary>
		private Stack<bool> parentPropStore;
		/// <summary>
		/// Current effective visibility; when false, painting, text and image operators skip
		/// drawing but paths are still reset.
		/// </summary>
		private bool valuesAvailable;
		/// <summary>
		/// Pending clip path set by W or W*; applied through logMap on the next painting operator
		/// or n, then cleared.
		/// </summary>
		private ExtensibleGraphicPath childVersion;
		/// <summary>
		/// Fill rule for the pending clip in childVersion.
		/// </summary>
		private PdfFillMode currentValues;
		/// <summary>
		/// Clip depth exposed through ProcessTextFile; seeded from the initial state in the second
		/// constructor.
		/// </summary>
		private int previousNames;
		/// <summary>
		/// Counter incremented at each BT and stamped into the state's UnregisterVector, exposed
		/// through ReduceDrive.
		/// </summary>
		private int firstPropStore;
		/// <summary>
		/// Decoder context handed to both XObject image decoding and inline image decoding.
		/// </summary>
		protected PdfImageDecoderContext propStorePosition;
		/// <summary>
		/// Error-handling mode that decides, per failure site, whether to throw, record, or record
		/// and throw.
		/// </summary>
		private PdfRenderingErrorHandling activeSession;

		private string lineCache;

		/// <summary>
		/// Builds a parser for top-level content with a fresh rendering state; clip depth and
		/// text-block counter start at zero.
		/// </summary>
		internal ConnectionLoader(Dictionary<long, object> objectsNumberDict, int pageNumber, List<PdfRenderingError> renderingErrors, byte[] content, MivaFen.Rendering.Core.ExtensibleGraphicPath graphicPath, MivaFen.Rendering.PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary ocProperties, bool flag, int level)

			: base((PdfContentStreamContainer)null, content)
		{
			lineCache = Guid.NewGuid().ToString();
			// The base constructor has already pushed a state; it is replaced by a
			// PdfRenderingGraphicsState because handlers cast graphicsState.Peek() to that type
			// and would get null otherwise.
			var curGS = graphicsState.Pop();
			graphicsState.Push(new PdfRenderingGraphicsState());

			// A supplied path object is reused after PublishIcon is called on it; otherwise a new
			// one is created.
			if (graphicPath == null)
			{
				lockInitialized = new MivaFen.Rendering.Core.ExtensibleGraphicPath();
			}
			else
			{
				lockInitialized = graphicPath;
				lockInitialized.PublishIcon();
			}

			variableHandle = new Dictionary<string, PdfColorSpace>();
			captionToken = new Dictionary<string, object>();

			valuesEnabled = objectsNumberDict;

			// Sixty-four slots are allocated; metric calls write into it and SortStore reads
			// indices 2 to 4.
			syncObjectPosition = new double[64];
			previousNames = 0;
			firstPropStore = 0;

			// Default mode; callers change it through CloseClient after construction.
			activeSession = PdfRenderingErrorHandling.IgnorePageContentErrors;

			previousFilter = pageNumber;
			this.lockHandle = renderingErrors;
			this.urlPosition = layerRenderTarget;

			variableDisposed = ocProperties;
			this.parentPropStore = new Stack<bool>();
			this.valuesAvailable = true;
			this.nextPath = flag;
			firstValues = new Stack<PdfRenderingGraphicsState>();
			childManager = level;
		}

		/// <summary>
		/// Builds a parser that continues from an existing graphics state, as used for nested
		/// content.
		/// </summary>
		internal ConnectionLoader(PdfRenderingGraphicsState initialState, Dictionary<long, object> objectsNumberDict, int pageNumber, List<PdfRenderingError> renderingErrors, byte[] content, ExtensibleGraphicPath graphicPath, MivaFen.Rendering.PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary ocProperties, bool flag, int level)
			: base((PdfContentStreamContainer)null, initialState, content)
		{
			// Created first because HideDatabase, called two lines below, pops from this pool when
			// it is non-empty.
			firstValues = new Stack<PdfRenderingGraphicsState>();
			lineCache = Guid.NewGuid().ToString();

			// The base's state is replaced by one filled from initialState through
			// UpdateFromGraphicsState on a new or pooled object, rather than by initialState
			// itself.
			graphicsState.Pop();
			graphicsState.Push(HideDatabase(initialState));

			if (graphicPath == null)
			{
				lockInitialized = new MivaFen.Rendering.Core.ExtensibleGraphicPath();
			}
			else
			{
				lockInitialized = graphicPath;
				lockInitialized.PublishIcon();
			}

			variableHandle = new Dictionary<string, PdfColorSpace>();
			captionToken = new Dictionary<string, object>();

			valuesEnabled = objectsNumberDict;

			syncObjectPosition = new double[64];
			// Carries on the caller's clip depth and BT counter, so the next BT here stamps
			// UnregisterVector as initialState.UnregisterVector plus one.
			previousNames = initialState.ClipDepth;
			firstPropStore = initialState.UnregisterVector;

			activeSession = PdfRenderingErrorHandling.IgnorePageContentErrors;

			previousFilter = pageNumber;
			this.lockHandle = renderingErrors;
			this.urlPosition = layerRenderTarget;

			variableDisposed = ocProperties;
			this.parentPropStore = new Stack<bool>();
			this.valuesAvailable = true;
			this.nextPath = flag;
			childManager = level;
		}

		/// <summary>
		/// Exposes the clip depth held in previousNames.
		/// </summary>
		internal int ProcessTextFile
		{
			get
			{
				return previousNames;
			}
			set
			{
				previousNames = value;
			}
		}

		/// <summary>
		/// Exposes the BT counter; after two BT operators from a fresh parser it reads 2.
		/// </summary>
		internal int ReduceDrive
		{
			get
			{
				return firstPropStore;
			}
			set
			{
				firstPropStore = value;
			}
		}


		/// <summary>
		/// Decoder context used by Do and inline images; set before parsing for it to take effect.
		/// </summary>
		internal PdfImageDecoderContext PrintAssistant
		{
			get
			{
				return propStorePosition;
			}
			set
			{
				propStorePosition = value;
			}
		}

		/// <summary>
		/// Error-handling mode read at each failure site in HandleOperator and ListContext.
		/// </summary>
		internal PdfRenderingErrorHandling CloseClient
		{
			get
			{
				return activeSession;
			}
			set
			{
				activeSession = value;
			}
		}

		/// <summary>
		/// Returns a state filled from the given one, taking an object from the Q pool when one is
		/// available, so a sequence q Q q reuses the state released by Q.
		/// </summary>
		private PdfRenderingGraphicsState HideDatabase(PdfRenderingGraphicsState previousFilter)
		{
			PdfRenderingGraphicsState ceCopy;

			if (firstValues.Count == 0)
			{
				ceCopy = new PdfRenderingGraphicsState();
			}
			else
			{
				ceCopy = firstValues.Pop();
			}

			// The source argument shadows the page-number field; here previousFilter is the state
			// being copied.
			ceCopy.UpdateFromGraphicsState(previousFilter);
			return ceCopy;
		}

		/// <summary>
		/// Ends a painting step: drops any pending clip and calls ProcessBookmark on the path so
		/// the next operators start a new path; it runs after each path-painting operator and n.
		/// </summary>
		private void DisableDialog()
		{
			childVersion = null;
			lockInitialized.ProcessBookmark();
		}

		/// <summary>
		/// Dispatches one operator: validates it, tracks optional-content visibility, then updates
		/// state, builds the path, or paints and emits output through the delegate fields. Numeric
		/// operands are read from index 1 onward.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// The message uses the operator, doubleOperands[0] and the object operand count. The
			// two throw modes throw without recording. IgnorePageContentErrors and IgnoreAllErrors
			// record and then throw. The AndContinue modes only record and return.
			if (IsValidOperator(op, doubleOperands, objectOperands) == false)
			{
				string errMsg = string.Format(ComponentLoader.AttachToolbar(2199), op, doubleOperands[0], objectOperands.Count);

				if (activeSession == PdfRenderingErrorHandling.ThrowException || activeSession == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw new PdfInvalidPageContentException(errMsg);

				PdfRenderingError pdfError = new PdfRenderingError(previousFilter, PdfRenderingErrorType.InvalidPageContentOperator, errMsg);
				lockHandle.Add(pdfError);

				if (activeSession == PdfRenderingErrorHandling.IgnorePageContentErrors || activeSession == PdfRenderingErrorHandling.IgnoreAllErrors)
					throw new PdfInvalidPageContentException(pdfError.Message);

			}
			else
			{
				// Marked content with properties: visibility is computed only when the layer
				// target is non-zero.
				if (op == PdfContentStreamOperatorType.OPTIONAL_CONTENT)
				{
					if (urlPosition != 0)
					{
						// The layer is resolved only when there are at least two object operands,
						// the first is a name equal to a looked-up string, and the second names a
						// properties resource; otherwise the level counts as visible.
						bool visible = true;
						if (objectOperands.Count > 1)
						{
							if (objectOperands[0] is PdfCosName)
							{
								if (((PdfCosName)objectOperands[0]).Value == ComponentLoader.AttachToolbar(2409))
								{
									if (objectOperands[1] is PdfCosName)
									{
										PdfCosDictionary layer = ((PdfContentStreamContainer)context).GetPropertyResource((PdfCosName)objectOperands[1]);
										if (layer != null)
										{
											visible = ResolveClient(layer, urlPosition);

										}
									}
								}
							}
						}
						// ANDing with the enclosing visibility keeps nested content hidden under a
						// hidden parent: outer false with a visible inner layer stays false.
						valuesAvailable = visible && valuesAvailable;
						parentPropStore.Push(valuesAvailable);
					}
				}
				else if (op == PdfContentStreamOperatorType.OPTIONAL_CONTENT_START)
				{
					if (urlPosition != 0)
					{
						// Plain marked-content start pushes the current level unchanged, so its
						// matching end pops without altering visibility.
						bool pre_visible = parentPropStore.Count > 0 ? parentPropStore.Peek() : true;
						parentPropStore.Push(pre_visible);
					}
				}
				else if (op == PdfContentStreamOperatorType.OPTIONAL_CONTENT_END)
				{
					// Ending a level pops one entry and restores visibility from the new top; with
					// an empty stack, visibility returns to true.
					if (urlPosition != 0)
					{
						if (parentPropStore.Count > 0)
						{
							bool visible = parentPropStore.Pop();
						}
						valuesAvailable = parentPropStore.Count > 0 ? parentPropStore.Peek() : true;
					}
				}

				// Both save operators push a state filled from the current top, then notify
				// firstSession with the new top.
				if (op == PdfContentStreamOperatorType.SAVE_GS_TO_STACK || op == PdfContentStreamOperatorType.SAVE_GS_ALT)
				{
					PdfGraphicsState previousGS = graphicsState.Peek();
					graphicsState.Push(HideDatabase(previousGS as PdfRenderingGraphicsState));

					firstSession((graphicsState.Peek()) as PdfRenderingGraphicsState);
				}
				else if (op == PdfContentStreamOperatorType.RESTORE_GS_FROM_STACK)
				{
					// Q discards any pending clip before restoring, so a W without a following
					// paint does not leak past the restore.
					childVersion = null;

					// The bottom state is never popped; the popped state goes to the pool for
					// HideDatabase, and nameLength receives the state now on top.
					if (graphicsState.Count > 1)
					{
						PdfGraphicsState curGS = graphicsState.Peek();
						PdfGraphicsState popedGS = graphicsState.Pop();
						this.firstValues.Push(curGS as PdfRenderingGraphicsState);
						curGS = graphicsState.Peek();

						nameLength((curGS as PdfRenderingGraphicsState));
					}
					else
					{
						// Restore with only the base state left follows the same throw and record
						// pattern as invalid operators, with TooManyGraphicsStateRestores.
						if (activeSession == PdfRenderingErrorHandling.ThrowException || activeSession == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
							throw new PdfInvalidPageContentException(ComponentLoader.AttachToolbar(2416));

						PdfRenderingError pdfError = new PdfRenderingError(previousFilter, PdfRenderingErrorType.TooManyGraphicsStateRestores, ComponentLoader.AttachToolbar(2416));
						lockHandle.Add(pdfError);

						if (activeSession == PdfRenderingErrorHandling.IgnorePageContentErrors || activeSession == PdfRenderingErrorHandling.IgnoreAllErrors)
							throw new PdfInvalidPageContentException(pdfError.Message);
					}

				}
				else if (op == PdfContentStreamOperatorType.MODIFY_GS_FROM_DICT)
				{
					// gs resolves the named ExtGState resource and applies it to the top state
					// through OrderOptions.
					PdfCosName gsDictName = objectOperands[0] as PdfCosName;
					OrderOptions(gsDictName, graphicsState.Peek());
				}
				else if (op == PdfContentStreamOperatorType.SET_STROKE_COLOR_SPACE)
				{
					// CS and cs pass the resource name to RebuildConnection for stroke and
					// ShowLine for fill, the same helpers RG, rg, K, k, G and g use with device
					// names.
					PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
					RebuildConnection(colorSpaceName);
				}
				else if (op == PdfContentStreamOperatorType.SET_FILL_COLOR_SPACE)
				{
					PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
					ShowLine(colorSpaceName);
				}
				else if (op == PdfContentStreamOperatorType.SET_STROKE_COLOR)
				{
					// SC copies exactly as many operands as the current stroke space has
					// components, starting at index 1; a three-component space takes indices 1 to
					// 3.
					PdfGraphicsState cgs = graphicsState.Peek();
					double[] ops = new double[cgs.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, ops, 0, ops.Length);
					cgs.StrokeColor = ops;
				}
				else if (op == PdfContentStreamOperatorType.SET_STROKE_COLOR_PATTERN)
				{
					// SCN does nothing when no stroke color space is set; for a Pattern space, the
					// pattern name becomes StrokeColorSpaceID and the pattern resource is
					// resolved.
					PdfGraphicsState cgs = graphicsState.Peek();
					if (cgs.StrokeColorSpace != null)
					{
						if (cgs.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
						{
							cgs.StrokeColorSpaceID = objectOperands[0].ToString();
							PdfCosDictionary pattern = ((PdfContentStreamContainer)context).GetPatternResource(objectOperands[0] as PdfCosName);
							if (pattern != null)
							{
								// PatternType 1 goes to colorHeader with stroke flag true. When
								// PaintType is 2, four operands are first copied as the stroke
								// color. PatternType 2 becomes a GraphicPattern whose shading
								// comes from PrintImage.
								int type = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);
								if (type == 1)
								{
									if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
									{
										double[] ops = new double[4];
										Array.Copy(doubleOperands, 1, ops, 0, ops.Length);
										cgs.StrokeColor = ops;
									}
									this.colorHeader(pattern, cgs as PdfRenderingGraphicsState, true, ancestors);
								}
								else if (type == 2)
								{
									(cgs as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
									(cgs as PdfRenderingGraphicsState).StrokePattern.Shading = PrintImage(cgs, pattern);
								}
							}
						}
						else
						{
							// Non-pattern spaces behave like SC.
							double[] ops = new double[cgs.StrokeColorSpace.ColorComponentCount];
							Array.Copy(doubleOperands, 1, ops, 0, ops.Length);
							cgs.StrokeColor = ops;
						}
					}
				}
				else if (op == PdfContentStreamOperatorType.SET_FILL_COLOR)
				{
					// sc copies as many operands as the fill space has components.
					PdfGraphicsState cgs = graphicsState.Peek();
					double[] ops = new double[cgs.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, ops, 0, ops.Length);
					cgs.FillColor = ops;
				}
				else if (op == PdfContentStreamOperatorType.SET_FILL_COLOR_PATTERN)
				{
					// scn mirrors SCN for fill, calling colorHeader with flag false and setting
					// FillPattern for shading patterns.
					PdfGraphicsState cgs = graphicsState.Peek();
					if (cgs.FillColorSpace != null)
					{
						if (cgs.FillColorSpace.Type == PdfColorSpaceType.Pattern)
						{
							cgs.FillColorSpaceID = objectOperands[0].ToString();
							PdfCosDictionary pattern = ((PdfContentStreamContainer)context).GetPatternResource(objectOperands[0] as PdfCosName);
							if (pattern != null)
							{
								int type = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);
								if (type == 1)
								{
									if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
									{
										double[] ops = new double[4];
										Array.Copy(doubleOperands, 1, ops, 0, ops.Length);
										cgs.FillColor = ops;
									}
									this.colorHeader(pattern, cgs as PdfRenderingGraphicsState, false, ancestors);
								}
								else if (type == 2)
								{
									(cgs as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
									(cgs as PdfRenderingGraphicsState).FillPattern.Shading = PrintImage(cgs, pattern);
								}
							}
						}
						else
						{
							double[] ops = new double[cgs.FillColorSpace.ColorComponentCount];
							Array.Copy(doubleOperands, 1, ops, 0, ops.Length);
							cgs.FillColor = ops;
						}
					}
				}
				else if (op == PdfContentStreamOperatorType.SET_STROKE_COLOR_RGB)
				{
					// The device space is selected first so the component count read next matches
					// it: RG and rg read three operands, K and k four, G and g one.
					RebuildConnection(PdfNames.DeviceRGB);
					PdfGraphicsState cgs = graphicsState.Peek();
					double[] ops = new double[cgs.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, ops, 0, ops.Length);
					cgs.StrokeColor = ops;
				}
				else if (op == PdfContentStreamOperatorType.SET_FILL_COLOR_RGB)
				{
					ShowLine(PdfNames.DeviceRGB);
					PdfGraphicsState cgs = graphicsState.Peek();
					double[] ops = new double[cgs.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, ops, 0, ops.Length);
					cgs.FillColor = ops;
				}
				else if (op == PdfContentStreamOperatorType.SET_STROKE_COLOR_CMYK)
				{
					RebuildConnection(PdfNames.DeviceCMYK);
					PdfGraphicsState cgs = graphicsState.Peek();
					double[] ops = new double[cgs.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, ops, 0, ops.Length);
					cgs.StrokeColor = ops;
				}
				else if (op == PdfContentStreamOperatorType.SET_FILL_COLOR_CMYK)
				{
					ShowLine(PdfNames.DeviceCMYK);
					PdfGraphicsState cgs = graphicsState.Peek();
					double[] ops = new double[cgs.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, ops, 0, ops.Length);
					cgs.FillColor = ops;
				}
				else if (op == PdfContentStreamOperatorType.SET_STROKE_COLOR_GRAY)
				{
					RebuildConnection(PdfNames.DeviceGray);
					PdfGraphicsState cgs = graphicsState.Peek();
					double[] ops = new double[cgs.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, ops, 0, ops.Length);
					cgs.StrokeColor = ops;
				}
				else if (op == PdfContentStreamOperatorType.SET_FILL_COLOR_GRAY)
				{
					ShowLine(PdfNames.DeviceGray);
					PdfGraphicsState cgs = graphicsState.Peek();
					double[] ops = new double[cgs.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, ops, 0, ops.Length);
					cgs.FillColor = ops;
				}
				else if (op == PdfContentStreamOperatorType.SET_CTM)             // cm                  Concatenate Matrix 
				{
					// cm multiplies the six operands into the top state's CTM in place.
					PdfMatrix ctm = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					graphicsState.Peek().CTM.Multiply(ctm, false);
				}
				else if (op == PdfContentStreamOperatorType.MOVE_TO)         // m		MoveTo
				{
					// m and l add points to the current path.
					lockInitialized.UpdatePath(doubleOperands[1], doubleOperands[2]);
				}
				else if (op == PdfContentStreamOperatorType.LINE_TO)         // l		LineTo
				{
					lockInitialized.ResolveMenu(doubleOperands[1], doubleOperands[2]);
				}
				else if (op == PdfContentStreamOperatorType.RECTANGLE)       // re
				{
					// re adds a closed rectangle: x=10, y=20, w=30, h=40 gives corners (10,20),
					// (40,20), (40,60) and (10,60), then the path is closed and ResolveConnection
					// is called with the start point.
					double x = doubleOperands[1];
					double y = doubleOperands[2];
					double w = doubleOperands[3];
					double h = doubleOperands[4];

					lockInitialized.UpdatePath(x, y); // move to p1
					lockInitialized.ResolveMenu(x + w, y); // line to p2
					lockInitialized.ResolveMenu(x + w, y + h);	// line top p3
					lockInitialized.ResolveMenu(x, y + h); // line to p4
					lockInitialized.ToggleBuilder(); // close subpath
					lockInitialized.ResolveConnection(x, y); // line to p1
				}
				else if (op == PdfContentStreamOperatorType.CURVE_TO)        // c
				{
					// c, v and y forward six or four operands to the path's curve builders.
					lockInitialized.GeneratePlugin(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
				}
				else if (op == PdfContentStreamOperatorType.CURVE_TO_V)      // v
				{
					lockInitialized.AllocateConfig(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
				}
				else if (op == PdfContentStreamOperatorType.CURVE_TO_Y)      // y
				{
					lockInitialized.SelectBookmark(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
				}
				else if (op == PdfContentStreamOperatorType.CLOSE)           // h                   Close subpath
				{
					lockInitialized.ToggleBuilder();
				}
				else if (op == PdfContentStreamOperatorType.END_PATH)        // n
				{
					// n paints nothing but still applies a pending clip, and does so whatever the
					// visibility, before resetting the path.
					if (childVersion != null)
					{
						logMap(childVersion, graphicsState.Peek() as PdfRenderingGraphicsState, currentValues, false);
						childVersion = null;
					}
					DisableDialog();
				}
				else if (op == PdfContentStreamOperatorType.SET_LINE_WIDTH)      // w
				{
					// w, j and J write the operand to the top state; j and J truncate to int
					// before casting, so 1.0 becomes 1.
					graphicsState.Peek().LineWidth = doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.SET_LINE_JOIN)       // j
				{
					graphicsState.Peek().LineJoin = (PdfLineJoin)(int)doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.SET_LINE_CAP)        // J
				{
					graphicsState.Peek().LineCap = (PdfLineCap)(int)doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.SET_DASH_PATTERN)    // d
				{
					// d takes the phase from the numeric operand and converts the dash array
					// object through MethodOptions.AttachToolbar.
					PdfGraphicsState cgs = graphicsState.Peek();
					cgs.DashPhase = doubleOperands[1];
					cgs.DashPattern = MethodOptions.AttachToolbar(objectOperands[0] as PdfCosArray);
				}
				else if (op == PdfContentStreamOperatorType.SHAPE_STROKE_OUTLINE)        // S
				{
					// While hidden, the stroke is skipped and DisableDialog drops any pending clip
					// without applying it; while visible, the clip is applied after the paint.
					if (valuesAvailable)
					{
						containerAvailable(lockInitialized, graphicsState.Peek() as PdfRenderingGraphicsState, false);
						if (childVersion != null)
						{
							logMap(childVersion, graphicsState.Peek() as PdfRenderingGraphicsState, currentValues, false);
							childVersion = null;
						}
					}
					DisableDialog();
				}
				else if (op == PdfContentStreamOperatorType.SHAPE_CLOSE_STROKE_OUTLINE)  // s
				{
					if (valuesAvailable)
					{
						// s closes the subpath before stroking; the close happens only while
						// visible.
						lockInitialized.ToggleBuilder();
						containerAvailable(lockInitialized, graphicsState.Peek() as PdfRenderingGraphicsState, false);
						if (childVersion != null)
						{
							logMap(childVersion, graphicsState.Peek() as PdfRenderingGraphicsState, currentValues, false);
							childVersion = null;
						}
					}
					DisableDialog();
				}
				else if (op == PdfContentStreamOperatorType.SHAPE_FILL_OUTLINE)          // f	          Fill  
				{
					if (valuesAvailable)
					{
						// f and F both fill with the nonzero rule.
						previousOptions(lockInitialized, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Nonzero, false);
						if (childVersion != null)
						{
							logMap(childVersion, graphicsState.Peek() as PdfRenderingGraphicsState, currentValues, false);
							childVersion = null;
						}
					}
					DisableDialog();
				}
				else if (op == PdfContentStreamOperatorType.SHAPE_FILL_OUTLINE_OLD)      // F	          Fill  
				{
					if (valuesAvailable)
					{
						previousOptions(lockInitialized, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Nonzero, false);
						if (childVersion != null)
						{
							logMap(childVersion, graphicsState.Peek() as PdfRenderingGraphicsState, currentValues, false);
							childVersion = null;
						}
					}
					DisableDialog();
				}
				else if (op == PdfContentStreamOperatorType.SHAPE_FILL_EVENODD_OUTLINE) // f* 
				{
					if (valuesAvailable)
					{
						// f* fills with the even-odd rule.
						previousOptions(lockInitialized, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Evenodd, false);
						if (childVersion != null)
						{
							logMap(childVersion, graphicsState.Peek() as PdfRenderingGraphicsState, currentValues, false);
							childVersion = null;
						}
					}
					DisableDialog();
				}
				else if (op == PdfContentStreamOperatorType.SHAPE_FILL_STROKE_OUTLINE)  // b
				{
					if (valuesAvailable)
					{
						// b and b* close the subpath, then fill and stroke with the nonzero or
						// even-odd rule respectively.
						lockInitialized.ToggleBuilder();
						handlerInstance(lockInitialized, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Nonzero, false);
						if (childVersion != null)
						{
							logMap(childVersion, graphicsState.Peek() as PdfRenderingGraphicsState, currentValues, false);
							childVersion = null;
						}
					}
					DisableDialog();
				}
				else if (op == PdfContentStreamOperatorType.SHAPE_FILL_EVENODD_STROKE_OUTLINE) // b*
				{
					if (valuesAvailable)
					{
						lockInitialized.ToggleBuilder();
						handlerInstance(lockInitialized, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Evenodd, false);
						if (childVersion != null)
						{
							logMap(childVersion, graphicsState.Peek() as PdfRenderingGraphicsState, currentValues, false);
							childVersion = null;
						}
					}
					DisableDialog();
				}
				else if (op == PdfContentStreamOperatorType.SHAPE_FILL_STROKE) // B
				{
					if (valuesAvailable)
					{
						// B fills and strokes with the nonzero rule without closing.
						handlerInstance(lockInitialized, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Nonzero, false);
						if (childVersion != null)
						{
							logMap(childVersion, graphicsState.Peek() as PdfRenderingGraphicsState, currentValues, false);
							childVersion = null;
						}
					}
					DisableDialog();
				}

				else if (op == PdfContentStreamOperatorType.SHAPE_FILL_STROKE_OLD) // B*
				{
					if (valuesAvailable)
					{
						// The operator typed SHAPE_FILL_STROKE_OLD fills and strokes with the
						// even-odd rule without closing.
						handlerInstance(lockInitialized, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Evenodd, false);
						if (childVersion != null)
						{
							logMap(childVersion, graphicsState.Peek() as PdfRenderingGraphicsState, currentValues, false);
							childVersion = null;
						}
					}
					DisableDialog();
				}


				else if (op == PdfContentStreamOperatorType.INTERSECT_NONZERO_CLIP) // W
				{
					// check for single point, and skip
					if (lockInitialized.PointsCount == 2)
					{
						if (lockInitialized.Operators[lockInitialized.OperatorsStart] == PdfMenuOperator.Move)
						{
							return;
						}
					}

					// A skipped single point leaves childVersion as it was. Otherwise the pending
					// clip refers to the same path object that the next painting operator uses,
					// and its rule is stored for logMap.
					childVersion = lockInitialized;
					currentValues = PdfFillMode.Nonzero;
				}
				else if (op == PdfContentStreamOperatorType.INTERSECT_EVENODD_CLIP)  // W*
				{
					// check for single point, and skip
					if (lockInitialized.PointsCount == 2)
					{
						if (lockInitialized.Operators[lockInitialized.OperatorsStart] == PdfMenuOperator.Move)
						{
							return;
						}
					}

					childVersion = lockInitialized;
					currentValues = PdfFillMode.Evenodd;
				}
				else if (op == PdfContentStreamOperatorType.SHADING_FILL)   // sh
				{
					// sh resolves the shading by name and passes it to outputLength; it does
					// nothing while hidden.
					if (valuesAvailable)
					{
						PdfCosName shadingName = objectOperands[0] as PdfCosName;
						GraphicShading shading = PrintImage(graphicsState.Peek(), shadingName);
						outputLength(shading, graphicsState.Peek() as PdfRenderingGraphicsState);
					}
				}
				else if (op == PdfContentStreamOperatorType.DRAW_XOBJECT) // Do
				{
					// Hidden content returns before the XObject is even resolved.
					if (!valuesAvailable)
					{
						return;
					}

					PdfCosName pdfName = objectOperands[0] as PdfCosName;
					PdfCosObject pdfCosObject = ((PdfContentStreamContainer)context).GetXObjectResource(pdfName);
					if (pdfCosObject != null)
					{
						// A resource that is not a stream is recorded as InvalidObjectType.
						// ThrowExceptionForAnyErrors throws without recording, IgnoreAllErrors
						// records and throws, and other modes record and return.
						PdfCosStream pdfStream = pdfCosObject as PdfCosStream;
						if (pdfStream == null)
						{
							switch (activeSession)
							{
								case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
									throw new PdfInvalidDataException(ComponentLoader.AttachToolbar(2546) + pdfName.Value + ComponentLoader.AttachToolbar(2563));

								case PdfRenderingErrorHandling.ThrowException:
								case PdfRenderingErrorHandling.IgnorePageContentErrors:
								case PdfRenderingErrorHandling.IgnoreAllErrors:
								case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
								case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
									PdfRenderingError pdfError = new PdfRenderingError(previousFilter, PdfRenderingErrorType.InvalidObjectType, ComponentLoader.AttachToolbar(2546) + pdfName.Value + ComponentLoader.AttachToolbar(2563));
									lockHandle.Add(pdfError);

									if (!(activeSession == PdfRenderingErrorHandling.IgnoreAllErrors)) break;
									throw new PdfInvalidDataException(pdfError.Message);
							}
							return;
						}

						// An empty or missing stream body is recorded as MissingImageData, but
						// recording does not return, so processing continues to the Subtype check.
						if (pdfStream.InternalStream == null || pdfStream.InternalStream.Length == 0)
						{
							switch (activeSession)
							{

								case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
									throw new PdfInvalidDataException(ComponentLoader.AttachToolbar(2610) + pdfName.Value);

								case PdfRenderingErrorHandling.ThrowException:
								case PdfRenderingErrorHandling.IgnorePageContentErrors:
								case PdfRenderingErrorHandling.IgnoreAllErrors:
								case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
								case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
									PdfRenderingError pdfError = new PdfRenderingError(previousFilter, PdfRenderingErrorType.MissingImageData, ComponentLoader.AttachToolbar(2610) + pdfName.Value);
									lockHandle.Add(pdfError);

									if (activeSession == PdfRenderingErrorHandling.IgnoreAllErrors)
										throw new PdfInvalidDataException(pdfError.Message);

									break;
							}

						}

						// A stream without a Subtype name is ignored silently.
						PdfCosName pdfStreamType = pdfStream[PdfNames.Subtype] as PdfCosName;
						if (pdfStreamType == null) return;

						// The image branch decodes the stream; mask images go to colorDisposed,
						// others to lockCount, and the method returns once an image with a stream
						// was emitted.
						if (pdfStreamType.Value == ComponentLoader.AttachToolbar(2661))
						{
							PdfVisualImage pdfImage = PdfImageDecoder.Decode(pdfStream, true, true, false, propStorePosition);

							if (pdfImage != null)
							{
								if (pdfImage.ImageStream != null)
								{
									if (pdfImage.IsImageMask)
									{
										colorDisposed(new GraphicImage(new ImageRenderingSurface(pdfImage, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
									}
									else
									{
										lockCount(new GraphicImage(new ImageRenderingSurface(pdfImage, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
									}
									return;
								}
							}

							// Reached when decoding gave no image or no image stream; handled as
							// MissingImageData with the same mode rules.
							switch (activeSession)
							{
								case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
									throw new PdfInvalidDataException(
										ComponentLoader.AttachToolbar(2674)
										+ pdfName.Value
										+ ComponentLoader.AttachToolbar(2709));

								case PdfRenderingErrorHandling.ThrowException:
								case PdfRenderingErrorHandling.IgnorePageContentErrors:
								case PdfRenderingErrorHandling.IgnoreAllErrors:
								case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
								case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
									PdfRenderingError pdfError = new PdfRenderingError(previousFilter, PdfRenderingErrorType.MissingImageData,
										ComponentLoader.AttachToolbar(2674)
										+ pdfName.Value
										+ ComponentLoader.AttachToolbar(2709));
									lockHandle.Add(pdfError);

									if (!(activeSession == PdfRenderingErrorHandling.IgnoreAllErrors)) break;
									throw new PdfInvalidDataException(pdfError.Message);
							}
						}
						else if (pdfStreamType.Value == ComponentLoader.AttachToolbar(2752))
						{
							// The form's Parent entry points at this page's container only while
							// pathID renders it and is reset to null afterwards.
							pdfStream[PdfNames.Parent] = (context as PdfContentStreamContainer).ContentStreamContainer;

							pathID(pdfStream, graphicsState.Peek() as PdfRenderingGraphicsState, false, ancestors);

							pdfStream[PdfNames.Parent] = null;
						}
					}
					else
					{
						// A name with no XObject resource is recorded as MissingObject with the
						// same mode rules.
						switch (activeSession)
						{
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException(ComponentLoader.AttachToolbar(2546) + pdfName.Value + ComponentLoader.AttachToolbar(2763));

							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								PdfRenderingError pdfError = new PdfRenderingError(previousFilter, PdfRenderingErrorType.MissingObject, ComponentLoader.AttachToolbar(2546) + pdfName.Value + ComponentLoader.AttachToolbar(2763));
								lockHandle.Add(pdfError);

								if (!(activeSession == PdfRenderingErrorHandling.IgnoreAllErrors)) break;
								throw new PdfInvalidDataException(pdfError.Message);
						}
					}
				}
				else if (op == PdfContentStreamOperatorType.INLINE_IMAGE_BEGIN)
				{
					// The inline image is decoded before the visibility check, so decoding happens
					// even for hidden content and only the drawing is skipped.
					PdfVisualImage pdfImage = HandleInlineImage(context as PdfContentStreamContainer, null, true, propStorePosition);
					if (!valuesAvailable)
					{
						return;
					}
					if (pdfImage != null)
					{
						if (pdfImage.ImageStream != null)
						{
							if (pdfImage.IsImageMask)
							{
								colorDisposed(new GraphicImage(new ImageRenderingSurface(pdfImage, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
							}
							else
							{
								lockCount(new GraphicImage(new ImageRenderingSurface(pdfImage, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
							}
							return;
						}
					}

					// No image or no image stream is handled as MissingImageData.
					switch (activeSession)
					{
						case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
							throw new PdfInvalidDataException(ComponentLoader.AttachToolbar(2802));

						case PdfRenderingErrorHandling.ThrowException:
						case PdfRenderingErrorHandling.IgnorePageContentErrors:
						case PdfRenderingErrorHandling.IgnoreAllErrors:
						case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
						case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
							PdfRenderingError pdfError = new PdfRenderingError(previousFilter, PdfRenderingErrorType.MissingImageData, ComponentLoader.AttachToolbar(2802));
							lockHandle.Add(pdfError);

							if (!(activeSession == PdfRenderingErrorHandling.IgnoreAllErrors)) break;
							throw new PdfInvalidDataException(pdfError.Message);
					}
				}
				else if (op == PdfContentStreamOperatorType.BEGIN_TEXT)    // BT
				{
					// BT increments the counter and stamps it on the state, so each text block
					// gets a distinct number, for example 1, 2, 3 for three blocks.
					PdfRenderingGraphicsState cgs = graphicsState.Peek() as PdfRenderingGraphicsState;
					firstPropStore++;
					cgs.UnregisterVector = firstPropStore;
					// Tm and Tlm start as one shared identity matrix, while ExtractFunction gets
					// its own identity matrix.
					cgs.Tm = new PdfMatrix();
					cgs.Tlm = cgs.Tm;
					cgs.ExtractFunction = new PdfMatrix();
				}
				else if (op == PdfContentStreamOperatorType.FLUSH_TEXT)    // ET
				{
					// ET applies the text clip collected in BatchBuildRegistry through logMap with
					// the nonzero rule and flag true, then clears it.
					PdfRenderingGraphicsState cgs = graphicsState.Peek() as PdfRenderingGraphicsState;
					if (cgs.BatchBuildRegistry != null)
					{
						logMap(cgs.BatchBuildRegistry, cgs, PdfFillMode.Nonzero, true);
						cgs.BatchBuildRegistry = null;
					}

				}
				else if (op == PdfContentStreamOperatorType.SET_TEXT_MATRIX)  // Tm
				{
					// Tm and Tlm share tM. ExtractFunction takes a separate copy because glyph
					// advances translate ExtractFunction in place and must not move Tm or Tlm.
					PdfMatrix tM = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					PdfRenderingGraphicsState cgs = graphicsState.Peek() as PdfRenderingGraphicsState;
					cgs.Tm = tM;
					cgs.Tlm = tM;
					cgs.ExtractFunction = new PdfMatrix(tM);
				}
				else if (op == PdfContentStreamOperatorType.SET_TEXT_RENDERING_MODE) // Tr
				{
					graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)(int)doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.SET_TEXT_HORIZONTAL_SCALING) // Tz
				{
					// Tz is stored as a fraction: 50 becomes 0.5, which scales glyph width and
					// advances.
					graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100;
				}
				else if (op == PdfContentStreamOperatorType.SET_TEXT_RISE)   // Ts
				{
					graphicsState.Peek().TextRise = doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.SET_TEXT_CHAR_SPACING)   // Tc
				{
					graphicsState.Peek().CharacterSpacing = doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.SET_TEXT_WORD_SPACING)   // Tw
				{
					graphicsState.Peek().WordSpacing = doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.SET_TEXT_LEADING)    // TL
				{
					graphicsState.Peek().TextLeading = doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.MOVE_TEXT_POSITION)  // Td
				{
					PdfRenderingGraphicsState cgs = graphicsState.Peek() as PdfRenderingGraphicsState;
					// Td translates Tlm in place; Tm and ExtractFunction are then replaced by
					// fresh copies, so later advances start from the new line origin.
					cgs.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
					cgs.Tm = new PdfMatrix(cgs.Tlm);
					cgs.ExtractFunction = new PdfMatrix(cgs.Tlm);
				}
				else if (op == PdfContentStreamOperatorType.MOVE_TEXT_POSITION_SET_LEADING) // TD
				{
					PdfRenderingGraphicsState cgs = graphicsState.Peek() as PdfRenderingGraphicsState;
					// TD also sets the leading to minus the y offset: TD 0 -14 sets leading 14
					// before moving.
					cgs.TextLeading = -doubleOperands[2];
					cgs.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
					cgs.Tm = new PdfMatrix(cgs.Tlm);
					cgs.ExtractFunction = new PdfMatrix(cgs.Tlm);
				}
				else if (op == PdfContentStreamOperatorType.MOVE_TEXT_TO_NEXT_LINE) // T *
				{
					PdfRenderingGraphicsState cgs = graphicsState.Peek() as PdfRenderingGraphicsState;
					// T* moves the line origin down by the leading: a leading of 14 translates Tlm
					// by (0, -14).
					cgs.Tlm.Translate(0, -cgs.TextLeading);
					cgs.Tm = new PdfMatrix(cgs.Tlm);
					cgs.ExtractFunction = new PdfMatrix(cgs.Tlm);
				}
				else if (op == PdfContentStreamOperatorType.SET_FONT_AND_SIZE)   // Tf
				{
					// Tf resolves the font through ListContext, which also stores the font
					// dictionary on the state, then records the size.
					PdfCosName fontResName = objectOperands[0] as PdfCosName;
					double fontSize = doubleOperands[1];
					PdfRenderingGraphicsState cgs = graphicsState.Peek() as PdfRenderingGraphicsState;
					cgs.OrderComponent = ListContext(cgs, fontResName);
					cgs.FontSize = fontSize;
				}
				else if (op == PdfContentStreamOperatorType.SHOW_TEXT ||    // Tj
					op == PdfContentStreamOperatorType.SHOW_TEXT_ARRAY) // TJ
				{
					// Tj and TJ are shown only while visible; hidden text does not advance the
					// text position.
					if (valuesAvailable)
					{
						QuoteMemory(objectOperands[0]);
					}
				}
				else if (op == PdfContentStreamOperatorType.MOVE_TO_NEXT_LINE_SHOW_TEXT)  // '
				{
					if (valuesAvailable)
					{
						// The quote operator does T* and then shows the string, all only while
						// visible.
						PdfRenderingGraphicsState cgs = graphicsState.Peek() as PdfRenderingGraphicsState;
						cgs.Tlm.Translate(0, -cgs.TextLeading);
						cgs.Tm = new PdfMatrix(cgs.Tlm);
						cgs.ExtractFunction = new PdfMatrix(cgs.Tlm);
						QuoteMemory(objectOperands[0]);
					}
				}
				else if (op == PdfContentStreamOperatorType.MOVE_TO_NEXT_LINE_SHOW_TEXT_SET_SPACING)  // "
				{
					if (valuesAvailable)
					{
						PdfRenderingGraphicsState cgs = graphicsState.Peek() as PdfRenderingGraphicsState;
						// The double-quote operator sets word spacing from operand 1 and character
						// spacing from operand 2 before moving and showing; while hidden, the
						// spacing is not updated either.
						cgs.WordSpacing = doubleOperands[1];
						cgs.CharacterSpacing = doubleOperands[2];
						cgs.Tlm.Translate(0, -cgs.TextLeading);
						cgs.Tm = new PdfMatrix(cgs.Tlm);
						cgs.ExtractFunction = new PdfMatrix(cgs.Tlm);
						QuoteMemory(objectOperands[0]);
					}
				}
				else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
				{
					// Only operator values outside the enum reach this branch; handled as
					// InvalidPageContentToken.
					string errMsg = ComponentLoader.AttachToolbar(2887);
					switch (activeSession)
					{
						case PdfRenderingErrorHandling.ThrowException:
						case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
							throw new PdfInvalidPageContentException(errMsg);
						case PdfRenderingErrorHandling.IgnorePageContentErrors:
						case PdfRenderingErrorHandling.IgnoreAllErrors:
						case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
						case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
							PdfRenderingError pdfError = new PdfRenderingError(previousFilter, PdfRenderingErrorType.InvalidPageContentToken, errMsg);
							lockHandle.Add(pdfError);
							// Here IgnorePageContentErrors and IgnoreAllErrors throw after
							// recording, while the AndContinue modes only record.
							if (activeSession == PdfRenderingErrorHandling.IgnoreAllErrors || activeSession == PdfRenderingErrorHandling.IgnorePageContentErrors)
								throw new PdfInvalidPageContentException(errMsg);

							break;
					}
				}
			}
		}

		/// <summary>
		/// Nothing is done when the stream ends; a clip or text batch still pending at that point
		/// is not flushed here.
		/// </summary>
		public override void HandleEndParsing()
		{

		}

		/// <summary>
		/// Applies an ExtGState resource to a state; the parameters shadow fields, so
		/// previousFilter is the resource name and firstValues the state being changed.
		/// </summary>
		private void OrderOptions(PdfCosName previousFilter, PdfGraphicsState firstValues)
		{
			// An unknown resource name leaves the state untouched.
			PdfCosDictionary gsDict = (context as PdfContentStreamContainer).GetGraphicsStateResource(previousFilter);

			if (gsDict != null)
			{
				// Each key falls back to the state's current value, so keys absent from the
				// dictionary leave those settings unchanged.
				firstValues.LineWidth = gsDict.GetKeyValueAsNumber(PdfNames.LW, firstValues.LineWidth);
				firstValues.LineCap = (PdfLineCap)(int)gsDict.GetKeyValueAsNumber(PdfNames.LC, (int)firstValues.LineCap);
				firstValues.LineJoin = (PdfLineJoin)(int)gsDict.GetKeyValueAsNumber(PdfNames.LJ, (int)firstValues.LineJoin);
				firstValues.MiterLimit = gsDict.GetKeyValueAsNumber(PdfNames.ML, firstValues.MiterLimit);
				firstValues.FillAlpha = gsDict.GetKeyValueAsNumber(PdfNames.ca, firstValues.FillAlpha);
				firstValues.StrokeAlpha = gsDict.GetKeyValueAsNumber(PdfNames.CA, firstValues.StrokeAlpha);

				// A soft-mask dictionary is cloned with the nesting level. A name equal to a
				// looked-up string clears the soft mask, and any other name leaves it as is.
				PdfCosDictionary smask = gsDict[PdfNames.SMask] as PdfCosDictionary;
				if (smask != null)
				{
					(firstValues as PdfRenderingGraphicsState).ConnectCommand = GraphicSoftMask.ClonePackage(smask, childManager);
				}
				else
				{
					PdfCosName name = gsDict[PdfNames.SMask] as PdfCosName;
					if (name != null)
					{
						if (name.Value == ComponentLoader.AttachToolbar(2960))
						{
							(firstValues as PdfRenderingGraphicsState).ConnectCommand = null;
						}
					}
				}

				// Invoked after line, alpha and soft-mask settings are applied but before the
				// blend mode is read.
				variablePosition(firstValues as PdfRenderingGraphicsState);

				try
				{
					// The blend name defaults to a looked-up string, and one other looked-up value
					// is mapped to that default.
					string blend = (string)gsDict.GetKeyValueAsString(PdfNames.BM, ComponentLoader.AttachToolbar(2971));
					if (blend == ComponentLoader.AttachToolbar(2986))
					{
						blend = ComponentLoader.AttachToolbar(2971);
					}
					// The first character is dropped before a case-insensitive Enum.Parse. An
					// unknown name or a non-string value throws, and the empty catch then keeps
					// the previous blend mode and skips nodeDisposed.
					firstValues.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blend.Substring(1), true);

					nodeDisposed(firstValues as PdfRenderingGraphicsState);
				}
				catch
				{ }
			}
		}

		/// <summary>
		/// Resolves a shading resource by name and builds it through the dictionary overload.
		/// </summary>
		private GraphicShading PrintImage(PdfGraphicsState previousFilter, PdfCosName firstValues)
		{
			PdfCosDictionary shadingDict = (context as PdfContentStreamContainer).GetShadingResource(firstValues);

			return PrintImage(previousFilter, shadingDict);
		}

		/// <summary>
		/// Accepts a shading dictionary or a shading pattern dictionary, which is recognised by its
		/// PatternType key, and returns null when the dictionary, its Shading entry or the built
		/// shading is missing.
		/// </summary>
		private GraphicShading PrintImage(PdfGraphicsState previousFilter, PdfCosDictionary firstValues)
		{
			GraphicShading curShading = null;
			PdfMatrix newMatrix = null;

			if (firstValues != null)
			{
				// For a pattern, its Matrix entry is read first and then the nested Shading
				// dictionary replaces the argument.
				if (firstValues[PdfNames.PatternType] != null)
				{
					PdfCosArray mat = firstValues[PdfNames.Matrix] as PdfCosArray;
					if (mat != null)
					{
						double[] m = MethodOptions.AttachToolbar(mat);
						newMatrix = new PdfMatrix(m[0], m[1], m[2], m[3], m[4], m[5]);
					}

					firstValues = firstValues[PdfNames.Shading] as PdfCosDictionary;
				}

				if (firstValues != null)
				{
					curShading = GraphicShading.InsertResource(firstValues, childManager);
				}
			}

			if (curShading != null)
			{
				// With a pattern matrix, both Matrix and CTM are set to that matrix alone, not
				// combined with the current CTM.
				if (newMatrix != null)
				{
					curShading.Matrix = newMatrix;
					curShading.CTM = newMatrix;
				}
				else
				{
					// Otherwise Matrix is identity and CTM is a copy of the state's CTM at the
					// time of the call.
					curShading.Matrix = new PdfMatrix();
					curShading.CTM = new PdfMatrix(previousFilter.CTM);
				}
			}

			return curShading;
		}

		/// <summary>
		/// Resolves the font for a resource name, storing its dictionary on the state and returning
		/// a cached or newly built font object; it returns null when the builder gives none.
		/// </summary>
		private FileToken ListContext(PdfGraphicsState previousFilter, PdfCosName firstValues)
		{
			FileToken font = null;

			// The cache key is a looked-up prefix plus the resource name, so the same name on a
			// different resource dictionary reuses this instance's entry.
			string deviceKey = ComponentLoader.AttachToolbar(3093) + firstValues.Value;
			long objNumber = 0;

			PdfCosDictionary fontDict = (context as PdfContentStreamContainer).GetFontResource(firstValues);
			// A missing font resource is recorded as MissingObject, or thrown depending on the
			// mode. Parsing then continues with a synthesized Type1 WinAnsi dictionary whose
			// BaseFont is a looked-up name.
			if (fontDict == null)
			{
				string errorMsg = ComponentLoader.AttachToolbar(3098) + firstValues.Value + ComponentLoader.AttachToolbar(3109);

				switch (activeSession)
				{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidPageContentException(errorMsg);
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						// The parameter shadows the page-number field, hence the explicit
						// this.previousFilter.
						PdfRenderingError pdfError = new PdfRenderingError(this.previousFilter, PdfRenderingErrorType.MissingObject, errorMsg);
						lockHandle.Add(pdfError);

						if (activeSession == PdfRenderingErrorHandling.IgnoreAllErrors)
							throw new PdfInvalidPageContentException(errorMsg);

						break;
				}

				fontDict = new PdfCosDictionaryContainer();
				fontDict[PdfNames.Type] = PdfNames.Font;
				fontDict[PdfNames.Subtype] = PdfNames.Type1;
				fontDict[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
				fontDict[PdfNames.BaseFont] = new PdfCosName(ComponentLoader.AttachToolbar(3142));

			}
			else
			{
				// Only container dictionaries carry an object number; otherwise objNumber stays 0
				// and the font is cached by name only.
				PdfCosDictionaryContainer container = fontDict as PdfCosDictionaryContainer;
				if (container != null)
				{
					objNumber = container.OriginalObjectNumber;
				}
			}

			// FontDictionary is set before any cache lookup, so it reflects the current resource
			// even when the font object comes from a cache.
			previousFilter.FontDictionary = fontDict;

			// The name cache is checked first. A hit in the shared object-number cache returns at
			// once without filling the name cache.
			if (captionToken.ContainsKey(deviceKey))
			{
				font = (FileToken)captionToken[deviceKey];
			}
			else
			{
				if (objNumber != 0)
				{
					if (valuesEnabled.ContainsKey(objNumber))
					{
						font = (FileToken)valuesEnabled[objNumber];
						return font;
					}
				}

				PdfCosName foritemType = fontDict[PdfNames.Subtype] as PdfCosName;
				PdfCosObject descendant = fontDict[PdfNames.DescendantFonts];
				PdfCosObject charprocs = fontDict[PdfNames.CharProcs];

				// With a Subtype, the builder is chosen by comparing it to looked-up strings, with
				// FormatTemplate as the fallback. Without a Subtype, CharProcs selects
				// ClonePackage, then DescendantFonts selects AttachToolbar, and otherwise
				// FormatTemplate is used.
				if (foritemType != null)
				{
					if (foritemType.Value == ComponentLoader.AttachToolbar(3163))
					{
						font = PluginList.AttachToolbar(fontDict, nextCaption);
					}
					else if (foritemType.Value == ComponentLoader.AttachToolbar(3176))
					{
						font = PluginList.FormatTemplate(fontDict, nextCaption);
					}
					else if (foritemType.Value == ComponentLoader.AttachToolbar(3189))
					{
						font = PluginList.FormatTemplate(fontDict, nextCaption);
					}
					else if (foritemType.Value == ComponentLoader.AttachToolbar(3206))
					{
						font = PluginList.FormatTemplate(fontDict, nextCaption);
					}
					else if (foritemType.Value == ComponentLoader.AttachToolbar(3225))
					{
						font = PluginList.ClonePackage(fontDict);
					}
					else
					{
						font = PluginList.FormatTemplate(fontDict, nextCaption);
					}
				}
				else if (charprocs != null)
				{
					font = PluginList.ClonePackage(fontDict);
				}
				else if (descendant != null)
				{
					font = PluginList.AttachToolbar(fontDict, nextCaption);
				}
				else
				{
					font = PluginList.FormatTemplate(fontDict, nextCaption);
				}

				// Only non-null fonts are cached, so a failed build is retried on the next Tf with
				// the same name.
				if (font != null)
				{
					captionToken[deviceKey] = font;

					if (objNumber != 0)
					{
						valuesEnabled[objNumber] = font;
					}
				}
			}
			return font;
		}

		/// <summary>
		/// Shows a string or TJ array with the current font: it collects glyph records into a new
		/// DeployStore, invokes the caption delegate with the state, then calls PublishIcon on the
		/// path.
		/// </summary>
		private void QuoteMemory(PdfCosObject previousFilter)
		{
			PdfRenderingGraphicsState cgs = graphicsState.Peek() as PdfRenderingGraphicsState;
			// Without a font from Tf nothing is collected and the caption delegate is not invoked.
			if (cgs.OrderComponent == null) return;

			// A new list per show operator, so each caption call sees only that operator's glyphs.
			cgs.DeployStore = new List<GlyphDisplayContext>();

			if (previousFilter.Type == PdfCosObjectType.Array)
			{
				PdfCosArray textArray = previousFilter as PdfCosArray;
				// Array entries that are neither strings nor numbers are skipped.
				for (int i = 0; i < textArray.Length; i++)
				{
					if (textArray[i].Type == PdfCosObjectType.String)
					{
						FormatContext(cgs, textArray[i] as PdfCosString);
					}
					else if (textArray[i].Type == PdfCosObjectType.Number)
					{
						// TJ numbers are thousandths of the font size, subtracted: -250 at size 12
						// advances by 3, and 100 at size 10 moves back by 1.
						ConnectDockingPane(cgs, -(textArray[i] as PdfCosNumber).Value * cgs.FontSize * 0.001d);
					}
				}
			}
			else if (previousFilter.Type == PdfCosObjectType.String)
			{
				PdfCosString textString = previousFilter as PdfCosString;
				FormatContext(cgs, textString);
			}

			// Invoked after all glyphs of the operator have been positioned.
			caption(cgs);

			lockInitialized.PublishIcon();
		}

		/// <summary>
		/// Walks the string bytes, decoding one character code at a time and placing its glyph.
		/// </summary>
		private void FormatContext(PdfRenderingGraphicsState previousFilter, PdfCosString firstValues)
		{
			byte[] textBytes = firstValues.BinaryValue;
			int i = 0;

			while (i < textBytes.Length)
			{
				int realBytes;
				// OrderBuilder reports how many bytes the code used, which drives the loop index.
				int cid = previousFilter.OrderComponent.ExitReference.OrderBuilder(textBytes, i, out realBytes);

				int gid = previousFilter.OrderComponent.ExitReference.OrderServer(cid);

				// A negative glyph id places nothing, but the loop still advances past its bytes.
				if (gid >= 0)
				{
					SortStore(previousFilter, gid);
				}

				// Word spacing applies only to code 32 read as a single byte, so a two-byte code
				// with value 32 gets none; it is added after the glyph's own advance.
				if (cid == 32 && realBytes == 1)
				{
					ConnectDockingPane(previousFilter, previousFilter.WordSpacing);
				}

				i += realBytes;
			}
		}

		/// <summary>
		/// Moves the glyph origin by an amount: along x scaled by HorizontalScaling when
		/// AllocateVector is true, for example 3 at scale 0.5 moves 1.5; otherwise along y
		/// unscaled.
		/// </summary>
		private void ConnectDockingPane(PdfRenderingGraphicsState previousFilter, double firstValues)
		{
			if (previousFilter.OrderComponent.AllocateVector)
			{
				previousFilter.ExtractFunction.Translate(firstValues * previousFilter.HorizontalScaling, 0);
			}
			else
			{
				previousFilter.ExtractFunction.Translate(0, firstValues);
			}
		}

		/// <summary>
		/// Places one glyph. It computes its rendering matrix from ExtractFunction and the font
		/// size, records index and position in DeployStore, builds its outline when allowed, and
		/// then advances ExtractFunction.
		/// </summary>
		private void SortStore(PdfRenderingGraphicsState previousFilter, int firstValues)
		{
			// Font-size matrix: with size 10, scaling 0.5 and rise 2 it is [5, 0, 0, 10, 0, 2].
			PdfMatrix fsTrm = new PdfMatrix(previousFilter.FontSize * previousFilter.HorizontalScaling, 0, 0, previousFilter.FontSize, 0, previousFilter.TextRise);
			int glyphIndex = previousFilter.OrderComponent.BuildControl(firstValues);

			PdfMatrix old_tm = null;
			// When AllocateVector is false, the origin is saved and shifted by slots 3 and 4 from
			// ReplaceStream, in thousandths of the size: a slot-3 value of 500 at size 10 shifts x
			// by -5.
			if (!previousFilter.OrderComponent.AllocateVector)
			{
				old_tm = new PdfMatrix(previousFilter.ExtractFunction);

				previousFilter.OrderComponent.ReplaceStream(firstValues, syncObjectPosition);
				double ay = syncObjectPosition[3] * 0.001d;
				double ox = syncObjectPosition[4] * 0.001d;
				double w0 = ay * previousFilter.FontSize;
				double h0 = ox * previousFilter.FontSize;

				previousFilter.ExtractFunction.Translate(-w0, -h0);
			}

			// The glyph matrix is ExtractFunction multiplied by the font-size matrix; its
			// translation gives the glyph's X and Y.
			PdfMatrix trm = new PdfMatrix(previousFilter.ExtractFunction);
			trm.Multiply(fsTrm);

			// The first glyph of a show operator stores its matrix with the translation zeroed in
			// RemoveTextFile.
			if (previousFilter.DeployStore.Count == 0)
			{
				previousFilter.RemoveTextFile = new PdfMatrix(trm);
				previousFilter.RemoveTextFile.TX = 0;
				previousFilter.RemoveTextFile.TY = 0;

			}

			GlyphDisplayContext charInfo = new GlyphDisplayContext();
			charInfo.GlyphIndex = glyphIndex;
			charInfo.X = trm.TX;
			charInfo.Y = trm.TY;

			previousFilter.DeployStore.Add(charInfo);

			// DisableTreeNode fills slot 2 with the glyph width used for the outline and for the
			// AllocateVector advance.
			bool hasWidth = previousFilter.OrderComponent.DisableTreeNode(firstValues, syncObjectPosition);
			double w1 = syncObjectPosition[2];

			// An outline is built only when the font's SearchDeployment.BatchBuildConfig differs
			// from MethodCollection.childManager. Code 32 with glyph index 0 is skipped when the
			// encoding's ToggleBuilder equals a looked-up string.
			if (previousFilter.OrderComponent.OrderSymbol.SearchDeployment.BatchBuildConfig != MethodCollection.childManager)
			{
				if (firstValues != 32 || glyphIndex != 0 || previousFilter.OrderComponent.ExitReference.ToggleBuilder != ComponentLoader.AttachToolbar(3238))
				{
					// For a BaseFont equal to a looked-up name, the width passed to SortDrive is
					// forced to zero.
					if (previousFilter.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == ComponentLoader.AttachToolbar(3271))
					{
						w1 = 0;
					}

					lockInitialized.PublishIcon();

					MivaFen.Rendering.Core.Fonts.GlyphDefinition pdfGlyph = previousFilter.OrderComponent.OrderSymbol.SearchDeployment.SortDrive(glyphIndex, previousFilter.OrderComponent, w1, lockInitialized);
					charInfo.VectorGlyph = pdfGlyph;
				}
			}

			if (previousFilter.OrderComponent.AllocateVector)
			{
				// The advance is the width in thousandths times size, plus character spacing,
				// times scaling: width 600, size 12, spacing 0 and scaling 1 give 7.2.
				double xpos = (syncObjectPosition[2] * 0.001d * previousFilter.FontSize + previousFilter.CharacterSpacing) * previousFilter.HorizontalScaling;
				previousFilter.ExtractFunction.Translate(xpos, 0);
			}
			else
			{
				// When AllocateVector is false, slot 2 is refilled by ReplaceStream and the saved
				// origin is restored before moving along y, which removes the earlier slot 3 and 4
				// shift.
				previousFilter.OrderComponent.ReplaceStream(firstValues, syncObjectPosition);
				double ypos = syncObjectPosition[2] * 0.001d * previousFilter.FontSize + previousFilter.CharacterSpacing;

				previousFilter.ExtractFunction = old_tm;
				previousFilter.ExtractFunction.Translate(0, ypos);
			}
		}

		/// <summary>
		/// Decides whether a marked-content properties dictionary is visible for the render target;
		/// without optional-content properties, or for a type matching neither looked-up string, it
		/// returns true.
		/// </summary>
		internal bool ResolveClient(PdfCosDictionary previousFilter, MivaFen.Rendering.PdfLayerRenderTarget firstValues)
		{
			bool visible = true;

			if (variableDisposed != null)
			{
				// One type is evaluated as a single group through DisableAssembly, and the other
				// as a membership dictionary over its OCGs entry.
				string type = previousFilter.GetKeyValueAsString(PdfNames.Type, "");
				if (type == ComponentLoader.AttachToolbar(3286))
				{
					visible = DisableAssembly(previousFilter, firstValues);
				}
				else if (type == ComponentLoader.AttachToolbar(3295))
				{
					PdfCosArray ocgs = previousFilter[PdfNames.OCGs] as PdfCosArray;

					// A single dictionary in OCGs is wrapped into a one-element array so both
					// forms share the loop below.
					if (ocgs == null)
					{
						PdfCosDictionary pd = previousFilter[PdfNames.OCGs] as PdfCosDictionary;

						if (pd != null)
						{
							ocgs = new PdfCosArray();
							ocgs.Add(pd);
						}
					}

					if (ocgs != null)
					{
						bool[] ocg = new bool[ocgs.Length];
						for (int i = 0; i < ocg.Length; i++)
						{
							ocg[i] = DisableAssembly(ocgs[i] as PdfCosDictionary, firstValues);
						}

						// The policy defaults to a looked-up string. An unrecognised policy leaves
						// visible true.
						string policy = previousFilter.GetKeyValueAsString(PdfNames.P, ComponentLoader.AttachToolbar(3306));

						// The first policy is true only when every group is visible; with no
						// groups it is true.
						if (policy == ComponentLoader.AttachToolbar(3319))
						{
							visible = true;
							for (int i = 0; i < ocg.Length; i++)
							{
								visible = visible && ocg[i];
							}
						}
						else if (policy == ComponentLoader.AttachToolbar(3306))
						{
							// The second is true when any group is visible; with no groups it is
							// false.
							visible = false;
							for (int i = 0; i < ocg.Length; i++)
							{
								visible = visible || ocg[i];
							}
						}
						else if (policy == ComponentLoader.AttachToolbar(3332))
						{
							// The third negates the any-visible result, so it is true only when
							// every group is hidden.
							visible = false;
							for (int i = 0; i < ocg.Length; i++)
							{
								visible = visible || ocg[i];
							}
							visible = !visible;
						}
						else if (policy == ComponentLoader.AttachToolbar(3347))
						{
							// The fourth negates the all-visible result, so it is true when at
							// least one group is hidden.
							visible = true;
							for (int i = 0; i < ocg.Length; i++)
							{
								visible = visible && ocg[i];
							}
							visible = !visible;
						}
					}
				}
			}

			return visible;
		}

		/// <summary>
		/// Visibility of one group for the render target. The base value comes from a custom
		/// view-state key, and the Usage entries for view and for the target can override it.
		/// </summary>
		private bool DisableAssembly(PdfCosDictionary previousFilter, MivaFen.Rendering.PdfLayerRenderTarget firstValues)
		{
			// A zero target disables group evaluation, so the group counts as visible.
			if (firstValues == 0) return true;

			// Absent or non-matching, the custom key yields false.
			bool visible = previousFilter.GetKeyValueAsString(PdfCustomNames.ViewState, "") == ComponentLoader.AttachToolbar(3362);

			// Without a Usage dictionary the custom key alone decides.
			PdfCosDictionary usage = previousFilter[PdfNames.Usage] as PdfCosDictionary;
			if (usage != null)
			{
				PdfCosDictionary view = usage[PdfNames.View] as PdfCosDictionary;
				if (view != null)
				{
					string viewState = (string)view.GetKeyValueAsString(PdfNames.ViewState, "");
					if (viewState == ComponentLoader.AttachToolbar(3362))
					{
						visible = true;
					}
					else if (viewState == ComponentLoader.AttachToolbar(3369))
					{
						visible = false;
					}
				}

				// Target-specific usage is applied after the view usage and wins: if View sets
				// true but Print sets false, a Print target yields false. Other targets use only
				// View.
				switch (firstValues)
				{
					case MivaFen.Rendering.PdfLayerRenderTarget.Print:
						{
							// A print state matching neither looked-up string leaves the earlier
							// result.
							PdfCosDictionary print = usage[PdfNames.Print] as PdfCosDictionary;
							if (print != null)
							{
								string printState = (string)print.GetKeyValueAsString(PdfNames.PrintState, "");
								if (printState == ComponentLoader.AttachToolbar(3362))
								{
									visible = true;
								}
								else if (printState == ComponentLoader.AttachToolbar(3369))
								{
									visible = false;
								}
							}
						}
						break;

					case MivaFen.Rendering.PdfLayerRenderTarget.Export:
						{
							// Export follows the same rules with the Export dictionary and
							// ExportState key.
							PdfCosDictionary export = usage[PdfNames.Export] as PdfCosDictionary;
							if (export != null)
							{
								string exportState = (string)export.GetKeyValueAsString(PdfNames.ExportState, "");
								if (exportState == ComponentLoader.AttachToolbar(3362))
								{
									visible = true;
								}
								else if (exportState == ComponentLoader.AttachToolbar(3369))
								{
									visible = false;
								}
							}
						}
						break;
				}
			}

			return visible;
		}
	}
}
