/*
 * Interprets a page content stream for rendering. HandleOperator keeps a stack of graphics states,
 * builds a path in currentPath, and tracks which marked content is visible. Drawing is handed to
 * the delegate fields together with the top graphics state. A path grows item by item until a
 * painting or end-path operator hands it on and calls ResetPath. Clip operators only record
 * pendingClipPath, which is applied after the next paint or end-path operator has used the path.
 * Text operators resolve fonts through LoadFont, which uses a per-instance cache and a cache
 * shared by object number, and place glyphs through ShowText, ShowString and ShowGlyph. When
 * layerTarget is non-zero, IsContentVisible and IsGroupVisible decide what is visible.
 */
using System;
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

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class MenuList : PdfContentParser
	{
		/// <summary>
		/// Page number stored in every PdfRenderingError this parser adds.
		/// </summary>
		private int pageNumber;

		/// <summary>
		/// States popped by the restore operator are kept here, and AcquireState reuses them, so a
		/// save/restore pair does not allocate a new state each time once the pool holds one.
		/// </summary>
		private Stack<PdfRenderingGraphicsState> statePool;

		/// <summary>
		/// Error list supplied by the caller. Errors are appended to it and nothing here removes
		/// them.
		/// </summary>
		private List<PdfRenderingError> renderingErrors;

		/// <summary>
		/// Tells ResetPath whether to make a new path object or to rewind the existing one.
		/// </summary>
		private bool recreatePaths;

		/// <summary>
		/// Passed unchanged to GraphicSoftMask.FindToolbox and GraphicShading.BatchBuildCondition.
		/// </summary>
		private int renderFlags;

		/// <summary>
		/// When null, IsContentVisible returns true for any properties dictionary.
		/// </summary>
		private PdfCosDictionary ocProperties;

		/// <summary>
		/// When zero, the marked-content operators skip visibility tracking entirely, so isVisible
		/// keeps its starting value of true.
		/// </summary>
		private PdfLayerRenderTarget layerTarget;

		/// <summary>
		/// Holds one entry per open marked-content section. The top entry is the visibility
		/// restored when the innermost section ends.
		/// </summary>
		private Stack<bool> visibilityStack;

		/// <summary>
		/// Gates painting, shading, XObjects, inline images and text showing. Path building and
		/// state changes still run while it is false.
		/// </summary>
		private bool isVisible;

		private Dictionary<string, PdfColorSpace> colorSpaces;

		/// <summary>
		/// Keyed by a fixed prefix plus the font resource name. It lives only as long as this
		/// instance.
		/// </summary>
		private Dictionary<string, object> fontCache;

		/// <summary>
		/// Set to a fresh GUID string in each constructor.
		/// </summary>
		private string instanceId;

		/// <summary>
		/// Supplied by the caller and keyed by the font dictionary's original object number, so
		/// separate instances that get the same dictionary can share a font. Entries are only made
		/// for non-zero object numbers.
		/// </summary>
		private Dictionary<long, object> sharedFontCache;

		/// <summary>
		/// Exposed through HideSelection. The state-taking constructor seeds it from
		/// initialState.ClipDepth.
		/// </summary>
		private int clipDepth;

		/// <summary>
		/// Incremented by the text-object begin operator and written into OrderEmulator of the top
		/// state. It is exposed through SearchDomain.
		/// </summary>
		private int textObjectCount;

		/// <summary>
		/// Scratch buffer of 64 values that DetachComponent and BatchBuildTemplate fill. ShowGlyph
		/// reads indexes 2, 3 and 4, and each fill overwrites the previous glyph's values.
		/// </summary>
		private double[] glyphMetrics;

		/// <summary>
		/// Path being built. It always starts with a command-1 item, and item commands 1 to 6 are
		/// appended by the path operators.
		/// </summary>
		private GraphicPath currentPath;

		/// <summary>
		/// Head item of the reused path when recreatePaths is false.
		/// </summary>
		private GraphicPathItem startItem;

		/// <summary>
		/// Set by the two clip operators. The next paint or end-path operator consumes it, and
		/// restore and ResetPath clear it.
		/// </summary>
		private GraphicPath pendingClipPath;

		/// <summary>
		/// Fill mode recorded by the clip operator, 2 for one clip operator and 1 for the other. It
		/// is passed to dataCollection with the pending clip.
		/// </summary>
		private PdfFillMode pendingClipFillMode;

		/// <summary>
		/// Passed to PdfImageDecoder.Decode and HandleInlineImage for images on this page.
		/// </summary>
		protected PdfImageDecoderContext nextLog;

		/// <summary>
		/// Both constructors default it to IgnorePageContentErrors. It is read directly in the
		/// switch statements and through RegisterBuilder.
		/// </summary>
		private PdfRenderingErrorHandling errorHandling;

		/// <summary>
		/// Passed to the QueueToken font builders in LoadFont.
		/// </summary>
		internal PdfFontSubstitution firstManager;

		/// <summary>
		/// Reads and writes clipDepth.
		/// </summary>
		internal int HideSelection
		{
			get
			{
				return clipDepth;
			}
			set
			{
				clipDepth = value;
			}
		}

		/// <summary>
		/// Reads and writes textObjectCount, the counter that the text-object begin operator
		/// increments.
		/// </summary>
		internal int SearchDomain
		{
			get
			{
				return textObjectCount;
			}
			set
			{
				textObjectCount = value;
			}
		}

		/// <summary>
		/// Reads and writes nextLog, the context handed to the image decoders.
		/// </summary>
		internal PdfImageDecoderContext EnableAction
		{
			get
			{
				return nextLog;
			}
			set
			{
				nextLog = value;
			}
		}

		/// <summary>
		/// Delegate invoked for images whose IsImageMask is true, with the top state.
		/// </summary>
		internal OutlineStack nextQuery;

		/// <summary>
		/// Delegate invoked with the current path by the stroke operators, including the one that
		/// closes the path first.
		/// </summary>
		internal MethodToken handlerSet;

		/// <summary>
		/// Delegate invoked by the fill-only operators, with fill mode 2 or 1 depending on the
		/// operator.
		/// </summary>
		internal PartitionSite userDataCollection;

		/// <summary>
		/// Delegate invoked by the fill-and-stroke operators, with fill mode 2 or 1 and, for two of
		/// them, after a closing item is appended.
		/// </summary>
		internal TextFileSerializer variableID;

		/// <summary>
		/// Delegate that receives a clip path. The last argument is false for path clips and true
		/// for the text clip applied at the end of a text object.
		/// </summary>
		internal SolutionLayout dataCollection;

		/// <summary>
		/// Delegate invoked after a save operator, with the newly pushed state.
		/// </summary>
		internal ActivityDictionary firstOutput;

		/// <summary>
		/// Delegate invoked after a restore operator, with the state that is now on top.
		/// </summary>
		internal QueueCollection reasonAvailable;

		/// <summary>
		/// Delegate invoked with a shading built from a named shading resource.
		/// </summary>
		internal GroupScope sessionCount;

		/// <summary>
		/// Delegate invoked after the line, alpha and soft-mask entries of a graphics-state
		/// resource are applied, before the blend mode is parsed.
		/// </summary>
		internal BuilderStream lockHeader;

		/// <summary>
		/// Delegate invoked only when the blend-mode name parses into PdfBlendMode.
		/// </summary>
		internal ResourceSettings windowCollection;

		/// <summary>
		/// Delegate invoked for images that are not masks.
		/// </summary>
		internal OutlineStack versionEnabled;

		/// <summary>
		/// Delegate invoked for XObjects whose subtype matches the second subtype string, while the
		/// stream's Parent entry points at the current container.
		/// </summary>
		internal ReferenceScope keywordsDisposed;

		/// <summary>
		/// Delegate invoked for pattern resources whose PatternType is 1. The last argument is true
		/// for stroke and false for fill.
		/// </summary>
		internal PartitionOptions reasonHeader;

		/// <summary>
		/// Delegate invoked at the end of every ShowText that had a font, with the glyphs collected
		/// in ResolveFile.
		/// </summary>
		internal Activator firstKeywords;

		/// <summary>
		/// Reads and writes errorHandling. The operator handlers compare against it to choose
		/// between throwing, recording or continuing.
		/// </summary>
		internal PdfRenderingErrorHandling RegisterBuilder
		{
			get
			{
				return errorHandling;
			}
			set
			{
				errorHandling = value;
			}
		}

		/// <summary>
		/// Starts from a new default rendering state. The base class's initial state is replaced,
		/// so that every state on the stack is a PdfRenderingGraphicsState, which the casts in
		/// HandleOperator require. The clip depth and the text-object counter both start at zero.
		/// </summary>
		internal MenuList(Dictionary<long, object> sharedFontCache, int pageNumber, List<PdfRenderingError> renderingErrors, byte[] content, PdfLayerRenderTarget layerTarget, PdfCosDictionary ocProperties, bool recreatePaths, int renderFlags)
			: base((PdfContentStreamContainer)null, content)
		{
			instanceId = Guid.NewGuid().ToString();
			// Pop and push swap the base class's initial state for a rendering state without
			// changing the stack depth.
			graphicsState.Pop();
			graphicsState.Push(new PdfRenderingGraphicsState());
			// The initial command-1 item with two zero coordinates is the shape the clip operators
			// treat as an empty path: PointCount 2 and a command-1 start.
			startItem = new GraphicPathItem();
			startItem.ItemCommand = 1;
			startItem.Points = new double[2];
			currentPath = new GraphicPath(startItem);
			colorSpaces = new Dictionary<string, PdfColorSpace>();
			fontCache = new Dictionary<string, object>();
			this.sharedFontCache = sharedFontCache;
			glyphMetrics = new double[64];
			clipDepth = 0;
			textObjectCount = 0;
			errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
			this.pageNumber = pageNumber;
			this.renderingErrors = renderingErrors;
			this.layerTarget = layerTarget;
			this.ocProperties = ocProperties;
			visibilityStack = new Stack<bool>();
			isVisible = true;
			this.recreatePaths = recreatePaths;
			statePool = new Stack<PdfRenderingGraphicsState>();
			this.renderFlags = renderFlags;
		}

		/// <summary>
		/// Continues from an existing state. The first state on the stack is a pooled or new copy
		/// of initialState, and clipDepth and textObjectCount carry on from initialState's
		/// ClipDepth and OrderEmulator.
		/// </summary>
		internal MenuList(PdfRenderingGraphicsState initialState, Dictionary<long, object> sharedFontCache, int pageNumber, List<PdfRenderingError> renderingErrors, byte[] content, PdfLayerRenderTarget layerTarget, PdfCosDictionary ocProperties, bool recreatePaths, int renderFlags)
			: base((PdfContentStreamContainer)null, initialState, content)
		{
			// The pool must exist before AcquireState runs below, because AcquireState reads
			// statePool.Count.
			statePool = new Stack<PdfRenderingGraphicsState>();
			instanceId = Guid.NewGuid().ToString();
			graphicsState.Pop();
			graphicsState.Push(AcquireState(initialState));
			startItem = new GraphicPathItem();
			startItem.ItemCommand = 1;
			startItem.Points = new double[2];
			currentPath = new GraphicPath(startItem);
			colorSpaces = new Dictionary<string, PdfColorSpace>();
			fontCache = new Dictionary<string, object>();
			this.sharedFontCache = sharedFontCache;
			glyphMetrics = new double[64];
			clipDepth = initialState.ClipDepth;
			textObjectCount = initialState.OrderEmulator;
			errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
			this.pageNumber = pageNumber;
			this.renderingErrors = renderingErrors;
			this.layerTarget = layerTarget;
			this.ocProperties = ocProperties;
			visibilityStack = new Stack<bool>();
			isVisible = true;
			this.recreatePaths = recreatePaths;
			this.renderFlags = renderFlags;
		}

		/// <summary>
		/// Takes a state from the pool when it has one and otherwise allocates a new one. Either
		/// way the state's values come from source through UpdateFromGraphicsState before it is
		/// returned.
		/// </summary>
		private PdfRenderingGraphicsState AcquireState(PdfRenderingGraphicsState source)
		{
			PdfRenderingGraphicsState state;
			if (statePool.Count == 0)
			{
				state = new PdfRenderingGraphicsState();
			}
			else
			{
				state = statePool.Pop();
			}
			state.UpdateFromGraphicsState(source);
			return state;
		}

		/// <summary>
		/// With recreatePaths set, a fresh path object is made each time, so a path handed to a
		/// callback stays intact. Without it, the single path and its start item are rewound for
		/// reuse. A clip still pending, as one set in hidden content, is dropped.
		/// </summary>
		private void ResetPath()
		{
			pendingClipPath = null;
			if (recreatePaths)
			{
				GraphicPathItem item = new GraphicPathItem();
				item.ItemCommand = 1;
				item.Points = new double[2];
				currentPath = new GraphicPath(item);
			}
			else
			{
				// Relinks the head item, cuts its tail, and sets the counts to those of a lone
				// start item: two points and one operator.
				currentPath.Start = startItem;
				currentPath.InsertProject = startItem;
				startItem.Next = null;
				currentPath.PointCount = 2;
				currentPath.OperatorCount = 1;
				currentPath.FindToolbox();
			}
		}

		/// <summary>
		/// Dispatches one operator. Numeric operands are read from doubleOperands starting at index
		/// 1, and names, arrays and strings from objectOperands. An operator that fails
		/// IsValidOperator goes through the error policy: the two Throw modes throw at once without
		/// recording anything; the other modes record a PdfRenderingError first, and of those
		/// IgnorePageContentErrors and IgnoreAllErrors still throw, while the AndContinue modes
		/// return.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			if (!IsValidOperator(op, doubleOperands, objectOperands))
			{
				string message = string.Format(ContextInvoker.GeneratePackage(2009), op, doubleOperands[0], objectOperands.Count);
				if (RegisterBuilder == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors || RegisterBuilder == PdfRenderingErrorHandling.ThrowException)
				{
					throw new PdfInvalidPageContentException(message);
				}
				PdfRenderingError error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.InvalidPageContentOperator, message);
				renderingErrors.Add(error);
				if (RegisterBuilder == PdfRenderingErrorHandling.IgnorePageContentErrors || RegisterBuilder == PdfRenderingErrorHandling.IgnoreAllErrors)
				{
					throw new PdfInvalidPageContentException(error.Message);
				}
			}
			else
			{
				// Begin marker with properties. Visibility comes from the property resource named
				// by the second operand, but only when the first operand is a name matching a
				// fixed string. The result is ANDed with the enclosing visibility and pushed.
				// Example: with an outer hidden section (false) and an inner group that is
				// visible, the pushed value is true && false, which is false.
				if (op == (PdfContentStreamOperatorType)4342851)
				{
					if (layerTarget != 0)
					{
						bool visible = true;
						if (objectOperands.Count > 1 && objectOperands[0] is PdfCosName && ((PdfCosName)objectOperands[0]).Value == ContextInvoker.GeneratePackage(2219) && objectOperands[1] is PdfCosName)
						{
							PdfCosDictionary propertyResource = ((PdfContentStreamContainer)context).GetPropertyResource((PdfCosName)objectOperands[1]);
							if (propertyResource != null)
							{
								visible = IsContentVisible(propertyResource, layerTarget);
							}
						}
						isVisible = (visible && isVisible);
						visibilityStack.Push(isVisible);
					}
				}
				else if (op == (PdfContentStreamOperatorType)4345155)
				{
					// Begin marker without properties. It pushes the parent's value unchanged and
					// leaves isVisible alone, so every begin has one entry for the end marker to
					// pop.
					if (layerTarget != 0)
					{
						bool parentVisible = ((visibilityStack.Count > 0) ? visibilityStack.Peek() : true);
						visibilityStack.Push(parentVisible);
					}
				}
				else if (op == (PdfContentStreamOperatorType)4541763 && layerTarget != 0)
				{
					// The empty-stack guard lets an unmatched end marker pass without throwing.
					// Example: after pushes of true and then false, the end marker pops false,
					// peeks true, and content becomes visible again.
					if (visibilityStack.Count > 0)
					{
						visibilityStack.Pop();
					}
					// This restores the value stored by the enclosing begin marker. For a
					// properties marker that value is the ANDed result.
					isVisible = ((visibilityStack.Count > 0) ? visibilityStack.Peek() : true);
				}
				// Both save codes push a pooled or new copy of the top state, so later changes
				// affect only the copy until the matching restore.
				if (op == (PdfContentStreamOperatorType)113 || op == (PdfContentStreamOperatorType)29041)
				{
					PdfGraphicsState state = graphicsState.Peek();
					graphicsState.Push(AcquireState(state as PdfRenderingGraphicsState));
					firstOutput(graphicsState.Peek() as PdfRenderingGraphicsState);
				}
				else if (op == (PdfContentStreamOperatorType)81)
				{
					// The pending clip is dropped before the pop, so a clip set inside a saved
					// section does not survive past its restore.
					pendingClipPath = null;
					// The bottom state is never popped. The popped state goes back into the pool
					// for AcquireState to reuse.
					if (graphicsState.Count > 1)
					{
						PdfGraphicsState state = graphicsState.Peek();
						graphicsState.Pop();
						statePool.Push(state as PdfRenderingGraphicsState);
						state = graphicsState.Peek();
						reasonAvailable(state as PdfRenderingGraphicsState);
					}
					else
					{
						// A restore with only the bottom state left goes through the error policy
						// and leaves the stack unchanged.
						if (RegisterBuilder == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors || RegisterBuilder == PdfRenderingErrorHandling.ThrowException)
						{
							throw new PdfInvalidPageContentException(ContextInvoker.GeneratePackage(2226));
						}
						PdfRenderingError error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.TooManyGraphicsStateRestores, ContextInvoker.GeneratePackage(2226));
						renderingErrors.Add(error);
						if (RegisterBuilder == PdfRenderingErrorHandling.IgnorePageContentErrors || RegisterBuilder == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidPageContentException(error.Message);
						}
					}
				}
				else if (op == (PdfContentStreamOperatorType)26483)
				{
					// Applies the graphics-state resource named by the first operand to the top
					// state.
					PdfCosName name = objectOperands[0] as PdfCosName;
					ApplyGraphicsStateResource(name, graphicsState.Peek());
				}
				else if (op == (PdfContentStreamOperatorType)17235)
				{
					// The named colour space goes to ProcessComponent. The device-colour stroke
					// operators below call it the same way before reading StrokeColorSpace.
					PdfCosName name = objectOperands[0] as PdfCosName;
					ProcessComponent(name);
				}
				else if (op == (PdfContentStreamOperatorType)25459)
				{
					// The named colour space goes to CloneLine. The device-colour fill operators
					// below call it the same way before reading FillColorSpace.
					PdfCosName name = objectOperands[0] as PdfCosName;
					CloneLine(name);
				}
				else if (op == (PdfContentStreamOperatorType)21315)
				{
					// The colour array is sized by the stroke colour space's component count and
					// filled from operand index 1. Example: with three components,
					// doubleOperands[1..3] are copied.
					PdfGraphicsState state = graphicsState.Peek();
					double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.StrokeColor = color;
				}
				else if (op == (PdfContentStreamOperatorType)5456718)
				{
					// If StrokeColorSpace is null, the whole operator is ignored. With
					// colour-space type 11 the name operand selects a pattern resource. Any other
					// type is treated as plain component values.
					PdfGraphicsState state = graphicsState.Peek();
					if (state.StrokeColorSpace != null)
					{
						if (state.StrokeColorSpace.Type == (PdfColorSpaceType)11)
						{
							state.StrokeColorSpaceID = objectOperands[0].ToString();
							PdfCosDictionary pattern = ((PdfContentStreamContainer)context).GetPatternResource(objectOperands[0] as PdfCosName);
							if (pattern != null)
							{
								// A missing PatternType reads as 0, which matches neither branch,
								// so no pattern is set. With PatternType 1 and PaintType 2,
								// exactly four values are copied whatever the component count, and
								// then reasonHeader receives the pattern.
								int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0.0);
								if (patternType == 1)
								{
									if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1.0) == 2)
									{
										double[] color = new double[4];
										Array.Copy(doubleOperands, 1, color, 0, color.Length);
										state.StrokeColor = color;
									}
									reasonHeader(pattern, state as PdfRenderingGraphicsState, true);
								}
								else if (patternType == 2)
								{
									(state as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
									(state as PdfRenderingGraphicsState).StrokePattern.Shading = CreateShading(state, pattern);
								}
							}
						}
						else
						{
							// For a non-pattern colour space, the components are copied as in the
							// plain stroke-colour operator.
							double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
							Array.Copy(doubleOperands, 1, color, 0, color.Length);
							state.StrokeColor = color;
						}
					}
				}
				else if (op == (PdfContentStreamOperatorType)29539)
				{
					// Fill counterpart of the plain stroke-colour operator. The array length comes
					// from FillColorSpace.
					PdfGraphicsState state = graphicsState.Peek();
					double[] color = new double[state.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.FillColor = color;
				}
				else if (op == (PdfContentStreamOperatorType)7562094)
				{
					// Fill counterpart of the named stroke-colour operator. It sets
					// FillColorSpaceID and FillPattern and passes false to reasonHeader.
					PdfGraphicsState state = graphicsState.Peek();
					if (state.FillColorSpace != null)
					{
						if (state.FillColorSpace.Type == (PdfColorSpaceType)11)
						{
							state.FillColorSpaceID = objectOperands[0].ToString();
							PdfCosDictionary pattern = ((PdfContentStreamContainer)context).GetPatternResource(objectOperands[0] as PdfCosName);
							if (pattern != null)
							{
								int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0.0);
								if (patternType == 1)
								{
									if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1.0) == 2)
									{
										double[] color = new double[4];
										Array.Copy(doubleOperands, 1, color, 0, color.Length);
										state.FillColor = color;
									}
									reasonHeader(pattern, state as PdfRenderingGraphicsState, false);
								}
								else if (patternType == 2)
								{
									(state as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
									(state as PdfRenderingGraphicsState).FillPattern.Shading = CreateShading(state, pattern);
								}
							}
						}
						else
						{
							double[] color = new double[state.FillColorSpace.ColorComponentCount];
							Array.Copy(doubleOperands, 1, color, 0, color.Length);
							state.FillColor = color;
						}
					}
				}
				else if (op == (PdfContentStreamOperatorType)21063)
				{
					// Switches the stroke space to DeviceRGB first, so that the component count
					// used to size the colour comes from that space.
					ProcessComponent(PdfNames.DeviceRGB);
					PdfGraphicsState state = graphicsState.Peek();
					double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.StrokeColor = color;
				}
				else if (op == (PdfContentStreamOperatorType)29287)
				{
					// Fill counterpart: it switches the fill space to DeviceRGB and then copies
					// the components.
					CloneLine(PdfNames.DeviceRGB);
					PdfGraphicsState state = graphicsState.Peek();
					double[] color = new double[state.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.FillColor = color;
				}
				else if (op == (PdfContentStreamOperatorType)75)
				{
					// Stroke colour in DeviceCMYK. The colour space is set first for the same
					// reason as the RGB case.
					ProcessComponent(PdfNames.DeviceCMYK);
					PdfGraphicsState state = graphicsState.Peek();
					double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.StrokeColor = color;
				}
				else if (op == (PdfContentStreamOperatorType)107)
				{
					// Fill colour in DeviceCMYK, set after CloneLine selects the space.
					CloneLine(PdfNames.DeviceCMYK);
					PdfGraphicsState state = graphicsState.Peek();
					double[] color = new double[state.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.FillColor = color;
				}
				else if (op == (PdfContentStreamOperatorType)71)
				{
					// Stroke colour in DeviceGray, set after ProcessComponent selects the space.
					ProcessComponent(PdfNames.DeviceGray);
					PdfGraphicsState state = graphicsState.Peek();
					double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.StrokeColor = color;
				}
				else if (op == (PdfContentStreamOperatorType)103)
				{
					// Fill colour in DeviceGray, set after CloneLine selects the space.
					CloneLine(PdfNames.DeviceGray);
					PdfGraphicsState state = graphicsState.Peek();
					double[] color = new double[state.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.FillColor = color;
				}
				else if (op == (PdfContentStreamOperatorType)25453)
				{
					// The six operands form a matrix that is multiplied into the top state's CTM
					// in place. Saved states have their own copy, so a restore brings back the
					// earlier CTM.
					PdfMatrix m = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					graphicsState.Peek().CTM.Multiply(m, false);
				}
				else if (op == (PdfContentStreamOperatorType)109)
				{
					// If the last item is already a command-1 item, its point is replaced rather
					// than a new item being appended, so repeated moves leave one item. Right
					// after ResetPath the last item is the start item, so the first move writes
					// into it.
					if (currentPath.InsertProject.ItemCommand == 1)
					{
						currentPath.InsertProject.Points = new double[2]
						{
							doubleOperands[1],
							doubleOperands[2]
						};
					}
					else
					{
						GraphicPathItem item = new GraphicPathItem();
						item.ItemCommand = 1;
						item.Points = new double[2]
						{
							doubleOperands[1],
							doubleOperands[2]
						};
						currentPath.RegisterDatabase(item);
					}
				}
				else if (op == (PdfContentStreamOperatorType)108)
				{
					// Appends a command-2 item holding the two coordinates.
					GraphicPathItem item = new GraphicPathItem();
					item.ItemCommand = 2;
					item.Points = new double[2]
					{
						doubleOperands[1],
						doubleOperands[2]
					};
					currentPath.RegisterDatabase(item);
				}
				else if (op == (PdfContentStreamOperatorType)29285)
				{
					// Builds a rectangle as a move, three command-2 corners, a command-6 item and
					// a final command-1 item back at the origin. Example: x=10, y=20, w=30, h=40
					// gives (10,20), (40,20), (40,60), (10,60), then the command-6 item and a move
					// to (10,20). A move that follows overwrites that last item.
					double x = doubleOperands[1];
					double y = doubleOperands[2];
					double width = doubleOperands[3];
					double height = doubleOperands[4];
					GraphicPathItem item = null;
					if (currentPath.InsertProject.ItemCommand == 1)
					{
						currentPath.InsertProject.Points = new double[2]
						{
							x,
							y
						};
					}
					else
					{
						item = new GraphicPathItem();
						item.ItemCommand = 1;
						item.Points = new double[2]
						{
							x,
							y
						};
						currentPath.RegisterDatabase(item);
					}
					item = new GraphicPathItem();
					item.ItemCommand = 2;
					item.Points = new double[2]
					{
						x + width,
						y
					};
					currentPath.RegisterDatabase(item);
					item = new GraphicPathItem();
					item.ItemCommand = 2;
					item.Points = new double[2]
					{
						x + width,
						y + height
					};
					currentPath.RegisterDatabase(item);
					item = new GraphicPathItem();
					item.ItemCommand = 2;
					item.Points = new double[2]
					{
						x,
						y + height
					};
					currentPath.RegisterDatabase(item);
					item = new GraphicPathItem();
					item.ItemCommand = 6;
					item.Points = new double[0];
					currentPath.RegisterDatabase(item);
					item = new GraphicPathItem();
					item.ItemCommand = 1;
					item.Points = new double[2]
					{
						x,
						y
					};
					currentPath.RegisterDatabase(item);
				}
				else if (op == (PdfContentStreamOperatorType)99)
				{
					// Appends a command-3 item holding all six operands in order.
					GraphicPathItem item = new GraphicPathItem();
					item.ItemCommand = 3;
					item.Points = new double[6]
					{
						doubleOperands[1],
						doubleOperands[2],
						doubleOperands[3],
						doubleOperands[4],
						doubleOperands[5],
						doubleOperands[6]
					};
					currentPath.RegisterDatabase(item);
				}
				else if (op == (PdfContentStreamOperatorType)118)
				{
					// Appends a command-4 item holding operands 1 to 4.
					GraphicPathItem item = new GraphicPathItem();
					item.ItemCommand = 4;
					item.Points = new double[4]
					{
						doubleOperands[1],
						doubleOperands[2],
						doubleOperands[3],
						doubleOperands[4]
					};
					currentPath.RegisterDatabase(item);
				}
				else if (op == (PdfContentStreamOperatorType)121)
				{
					// Appends a command-5 item holding operands 1 to 4.
					GraphicPathItem item = new GraphicPathItem();
					item.ItemCommand = 5;
					item.Points = new double[4]
					{
						doubleOperands[1],
						doubleOperands[2],
						doubleOperands[3],
						doubleOperands[4]
					};
					currentPath.RegisterDatabase(item);
				}
				else if (op == (PdfContentStreamOperatorType)104)
				{
					// Appends a command-6 item with no points. The rectangle and the closing paint
					// operators append the same kind of item.
					GraphicPathItem item = new GraphicPathItem();
					item.ItemCommand = 6;
					item.Points = new double[0];
					currentPath.RegisterDatabase(item);
				}
				else if (op == (PdfContentStreamOperatorType)110)
				{
					// End-path without painting. This is where a clip with no paint is applied. It
					// runs whether or not the content is visible, then the path is reset.
					if (pendingClipPath != null)
					{
						dataCollection(pendingClipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), pendingClipFillMode, false);
						pendingClipPath = null;
					}
					ResetPath();
				}
				else if (op == (PdfContentStreamOperatorType)119)
				{
					// Sets the line width on the top state only, so a later restore returns the
					// old width.
					graphicsState.Peek().LineWidth = doubleOperands[1];
				}
				else if (op == (PdfContentStreamOperatorType)106)
				{
					// The operand is truncated to int before the cast. Example: 1.7 becomes join
					// value 1.
					graphicsState.Peek().LineJoin = (PdfLineJoin)(int)doubleOperands[1];
				}
				else if (op == (PdfContentStreamOperatorType)74)
				{
					// The cap operand is truncated to int in the same way before the cast.
					graphicsState.Peek().LineCap = (PdfLineCap)(int)doubleOperands[1];
				}
				else if (op == (PdfContentStreamOperatorType)100)
				{
					// The phase comes from operand 1. The dash array is the first object operand,
					// converted by NodeSerializer.GeneratePackage.
					PdfGraphicsState state = graphicsState.Peek();
					state.DashPhase = doubleOperands[1];
					state.DashPattern = NodeSerializer.GeneratePackage(objectOperands[0] as PdfCosArray);
				}
				else if (op == (PdfContentStreamOperatorType)83)
				{
					// Painting is skipped while hidden, and a pending clip is then dropped.
					// The path is reset in either case, so segments never carry over to the next
					// path.
					if (isVisible)
					{
						handlerSet(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), false);
						if (pendingClipPath != null)
						{
							dataCollection(pendingClipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), pendingClipFillMode, false);
							pendingClipPath = null;
						}
					}
					ResetPath();
				}
				else if (op == (PdfContentStreamOperatorType)115)
				{
					// Closes and strokes: a command-6 item is appended before handlerSet. While
					// hidden, neither happens, and the path is still reset.
					if (isVisible)
					{
						GraphicPathItem item = new GraphicPathItem();
						item.ItemCommand = 6;
						item.Points = new double[0];
						currentPath.RegisterDatabase(item);
						handlerSet(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), false);
						if (pendingClipPath != null)
						{
							dataCollection(pendingClipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), pendingClipFillMode, false);
							pendingClipPath = null;
						}
					}
					ResetPath();
				}
				else if (op == (PdfContentStreamOperatorType)102 || op == (PdfContentStreamOperatorType)70)
				{
					// Both codes fill with mode 2. The pending clip is applied after the fill,
					// using the same path object, before ResetPath may rewind it.
					if (isVisible)
					{
						userDataCollection(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), (PdfFillMode)2, false);
						if (pendingClipPath != null)
						{
							dataCollection(pendingClipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), pendingClipFillMode, false);
							pendingClipPath = null;
						}
					}
					ResetPath();
				}
				else if (op == (PdfContentStreamOperatorType)26154)
				{
					// Fills with mode 1, otherwise the same as the mode-2 fill.
					if (isVisible)
					{
						userDataCollection(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), (PdfFillMode)1, false);
						if (pendingClipPath != null)
						{
							dataCollection(pendingClipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), pendingClipFillMode, false);
							pendingClipPath = null;
						}
					}
					ResetPath();
				}
				else if (op == (PdfContentStreamOperatorType)98)
				{
					// Appends a command-6 item, then fills and strokes with mode 2 through
					// variableID.
					if (isVisible)
					{
						GraphicPathItem item = new GraphicPathItem();
						item.ItemCommand = 6;
						item.Points = new double[0];
						currentPath.RegisterDatabase(item);
						variableID(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), (PdfFillMode)2, false);
						if (pendingClipPath != null)
						{
							dataCollection(pendingClipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), pendingClipFillMode, false);
							pendingClipPath = null;
						}
					}
					ResetPath();
				}
				else if (op == (PdfContentStreamOperatorType)25130)
				{
					// Same as the previous operator but with fill mode 1.
					if (isVisible)
					{
						GraphicPathItem item = new GraphicPathItem();
						item.ItemCommand = 6;
						item.Points = new double[0];
						currentPath.RegisterDatabase(item);
						variableID(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), (PdfFillMode)1, false);
						if (pendingClipPath != null)
						{
							dataCollection(pendingClipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), pendingClipFillMode, false);
							pendingClipPath = null;
						}
					}
					ResetPath();
				}
				else if (op == (PdfContentStreamOperatorType)66)
				{
					// Fills and strokes with mode 2 without closing the path first.
					if (isVisible)
					{
						variableID(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), (PdfFillMode)2, false);
						if (pendingClipPath != null)
						{
							dataCollection(pendingClipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), pendingClipFillMode, false);
							pendingClipPath = null;
						}
					}
					ResetPath();
				}
				else if (op == (PdfContentStreamOperatorType)16938)
				{
					// Fills and strokes with mode 1 without closing the path first.
					if (isVisible)
					{
						variableID(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), (PdfFillMode)1, false);
						if (pendingClipPath != null)
						{
							dataCollection(pendingClipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), pendingClipFillMode, false);
							pendingClipPath = null;
						}
					}
					ResetPath();
				}
				else if (op == (PdfContentStreamOperatorType)87)
				{
					// A path holding only the initial command-1 item, PointCount 2, sets no clip.
					// The clip stores a reference to currentPath itself, which is why every paint
					// branch hands it to dataCollection before calling ResetPath.
					if (currentPath.PointCount == 2 && currentPath.Start.ItemCommand == 1)
					{
						return;
					}
					pendingClipPath = currentPath;
					pendingClipFillMode = (PdfFillMode)2;
				}
				else if (op == (PdfContentStreamOperatorType)22314)
				{
					if (currentPath.PointCount == 2 && currentPath.Start.ItemCommand == 1)
					{
						return;
					}
					// Same empty-path check, then the clip is recorded with fill mode 1.
					pendingClipPath = currentPath;
					pendingClipFillMode = (PdfFillMode)1;
				}
				else if (op == (PdfContentStreamOperatorType)29544)
				{
					// Builds the shading from the named resource. CreateShading returns null when
					// there is no resource, and that null is still passed to sessionCount.
					if (isVisible)
					{
						PdfCosName name = objectOperands[0] as PdfCosName;
						GraphicShading shading = CreateShading(graphicsState.Peek(), name);
						sessionCount(shading, (PdfRenderingGraphicsState)graphicsState.Peek());
					}
				}
				else if (op == (PdfContentStreamOperatorType)17519)
				{
					// Hidden XObjects return before any lookup, so they record no errors either.
					if (!isVisible)
					{
						return;
					}
					PdfCosName name = objectOperands[0] as PdfCosName;
					PdfCosObject xObjectResource = ((PdfContentStreamContainer)context).GetXObjectResource(name);
					if (xObjectResource != null)
					{
						PdfCosStream stream = xObjectResource as PdfCosStream;
						// A resource that is not a stream: ThrowExceptionForAnyErrors throws,
						// every other mode records InvalidObjectType, and only IgnoreAllErrors
						// then throws.
						if (stream == null)
						{
							switch (errorHandling)
							{
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException(ContextInvoker.GeneratePackage(2356) + name.Value + ContextInvoker.GeneratePackage(2373));
							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
							{
								PdfRenderingError error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.InvalidObjectType, ContextInvoker.GeneratePackage(2356) + name.Value + ContextInvoker.GeneratePackage(2373));
								renderingErrors.Add(error);
								if (RegisterBuilder == PdfRenderingErrorHandling.IgnoreAllErrors)
								{
									throw new PdfInvalidDataException(error.Message);
								}
								break;
							}
							}
						}
						else
						{
							// An empty or missing stream body is recorded as MissingImageData.
							// Unless an exception is thrown, processing goes on to the subtype
							// check below.
							if (stream.InternalStream == null || stream.InternalStream.Length == 0L)
							{
								switch (errorHandling)
								{
								case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
									throw new PdfInvalidDataException(ContextInvoker.GeneratePackage(2420) + name.Value);
								case PdfRenderingErrorHandling.ThrowException:
								case PdfRenderingErrorHandling.IgnorePageContentErrors:
								case PdfRenderingErrorHandling.IgnoreAllErrors:
								case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
								case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								{
									PdfRenderingError error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingImageData, ContextInvoker.GeneratePackage(2420) + name.Value);
									renderingErrors.Add(error);
									if (RegisterBuilder == PdfRenderingErrorHandling.IgnoreAllErrors)
									{
										throw new PdfInvalidDataException(error.Message);
									}
									break;
								}
								}
							}
							PdfCosName subtype = stream[PdfNames.Subtype] as PdfCosName;
							// A stream without a Subtype name draws nothing and records no error.
							if (subtype == null)
							{
								return;
							}
							// For the first subtype string the stream is decoded as an image. A
							// successful decode is drawn as a mask or as a plain image according
							// to IsImageMask.
							if (subtype.Value == ContextInvoker.GeneratePackage(2471))
							{
								PdfVisualImage image = PdfImageDecoder.Decode(stream, true, true, false, nextLog);
								if (image != null && image.ImageStream != null)
								{
									if (image.IsImageMask)
									{
										nextQuery(new GraphicImage(new ImageRenderingSurface(image, true)), (PdfRenderingGraphicsState)graphicsState.Peek());
									}
									else
									{
										versionEnabled(new GraphicImage(new ImageRenderingSurface(image, false)), (PdfRenderingGraphicsState)graphicsState.Peek());
									}
									return;
								}
								// Decoding produced no image or no image stream. This goes through
								// the same policy as the other XObject errors.
								switch (errorHandling)
								{
								case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
									throw new PdfInvalidDataException(ContextInvoker.GeneratePackage(2484) + name.Value + ContextInvoker.GeneratePackage(2519));
								case PdfRenderingErrorHandling.ThrowException:
								case PdfRenderingErrorHandling.IgnorePageContentErrors:
								case PdfRenderingErrorHandling.IgnoreAllErrors:
								case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
								case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								{
									PdfRenderingError error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingImageData, ContextInvoker.GeneratePackage(2484) + name.Value + ContextInvoker.GeneratePackage(2519));
									renderingErrors.Add(error);
									if (RegisterBuilder == PdfRenderingErrorHandling.IgnoreAllErrors)
									{
										throw new PdfInvalidDataException(error.Message);
									}
									break;
								}
								}
							}
							else if (subtype.Value == ContextInvoker.GeneratePackage(2562))
							{
								// Parent points at the current container only for the
								// keywordsDisposed call and is set back to null once it returns.
								stream[PdfNames.Parent] = (PdfCosObject)((PdfContentStreamContainer)context).ContentStreamContainer;
								keywordsDisposed(stream, graphicsState.Peek() as PdfRenderingGraphicsState, false);
								stream[PdfNames.Parent] = null;
							}
						}
					}
					else
					{
						// No XObject resource under the name is recorded as MissingObject under
						// the same policy.
						switch (errorHandling)
						{
						case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
							throw new PdfInvalidDataException(ContextInvoker.GeneratePackage(2356) + name.Value + ContextInvoker.GeneratePackage(2573));
						case PdfRenderingErrorHandling.ThrowException:
						case PdfRenderingErrorHandling.IgnorePageContentErrors:
						case PdfRenderingErrorHandling.IgnoreAllErrors:
						case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
						case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						{
							PdfRenderingError error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingObject, ContextInvoker.GeneratePackage(2356) + name.Value + ContextInvoker.GeneratePackage(2573));
							renderingErrors.Add(error);
							if (RegisterBuilder == PdfRenderingErrorHandling.IgnoreAllErrors)
							{
								throw new PdfInvalidDataException(error.Message);
							}
							break;
						}
						}
					}
				}
				else if (op == (PdfContentStreamOperatorType)16969)
				{
					// HandleInlineImage runs even for hidden content. Only the drawing and the
					// error reporting are skipped.
					PdfVisualImage image = base.HandleInlineImage(context as PdfContentStreamContainer, (PdfCosDictionary)null, true, nextLog);
					if (!isVisible)
					{
						return;
					}
					if (image != null && image.ImageStream != null)
					{
						if (image.IsImageMask)
						{
							nextQuery(new GraphicImage(new ImageRenderingSurface(image, true)), (PdfRenderingGraphicsState)graphicsState.Peek());
						}
						else
						{
							versionEnabled(new GraphicImage(new ImageRenderingSurface(image, false)), (PdfRenderingGraphicsState)graphicsState.Peek());
						}
					}
					else
					{
						// A failed inline image goes through the same policy as a failed XObject
						// image.
						switch (errorHandling)
						{
						case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
							throw new PdfInvalidDataException(ContextInvoker.GeneratePackage(2612));
						case PdfRenderingErrorHandling.ThrowException:
						case PdfRenderingErrorHandling.IgnorePageContentErrors:
						case PdfRenderingErrorHandling.IgnoreAllErrors:
						case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
						case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						{
							PdfRenderingError error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingImageData, ContextInvoker.GeneratePackage(2612));
							renderingErrors.Add(error);
							if (RegisterBuilder == PdfRenderingErrorHandling.IgnoreAllErrors)
							{
								throw new PdfInvalidDataException(error.Message);
							}
							break;
						}
						}
					}
				}
				else if (op == (PdfContentStreamOperatorType)16980)
				{
					// Begins a text object. The counter gives each text object a rising number in
					// OrderEmulator. Tm and Tlm are set to one shared new matrix, and ClearMemory
					// to a separate one.
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					textObjectCount++;
					state.OrderEmulator = textObjectCount;
					state.Tm = new PdfMatrix();
					state.Tlm = state.Tm;
					state.ClearMemory = new PdfMatrix();
				}
				else if (op == (PdfContentStreamOperatorType)17748)
				{
					// Ends a text object. A text clip collected in OpenXmlFile is applied once,
					// with mode 2 and the text flag true, and then cleared.
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					if (state.OpenXmlFile != null)
					{
						dataCollection(state.OpenXmlFile, state, (PdfFillMode)2, true);
						state.OpenXmlFile = null;
					}
				}
				else if (op == (PdfContentStreamOperatorType)21613)
				{
					// Tm and Tlm share the operand matrix. ClearMemory gets its own copy, so glyph
					// advances move only ClearMemory.
					PdfMatrix textMatrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					state.Tm = textMatrix;
					state.Tlm = textMatrix;
					state.ClearMemory = new PdfMatrix(textMatrix);
				}
				else if (op == (PdfContentStreamOperatorType)21618)
				{
					// The operand is truncated to int and cast to PdfTextRenderingMode.
					graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)(int)doubleOperands[1];
				}
				else if (op == (PdfContentStreamOperatorType)21626)
				{
					// The operand is a percentage. Example: 50 is stored as 0.5.
					graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100.0;
				}
				else if (op == (PdfContentStreamOperatorType)21619)
				{
					// Stores the operand as TextRise, which ShowGlyph uses as the vertical offset
					// in its font matrix.
					graphicsState.Peek().TextRise = doubleOperands[1];
				}
				else if (op == (PdfContentStreamOperatorType)21603)
				{
					// Stores the operand as CharacterSpacing, which ShowGlyph adds to each glyph's
					// advance.
					graphicsState.Peek().CharacterSpacing = doubleOperands[1];
				}
				else if (op == (PdfContentStreamOperatorType)21623)
				{
					// Stores the operand as WordSpacing, which ShowString adds after single-byte
					// code 32.
					graphicsState.Peek().WordSpacing = doubleOperands[1];
				}
				else if (op == (PdfContentStreamOperatorType)21580)
				{
					// Stores the operand as TextLeading, which the next-line operators subtract.
					graphicsState.Peek().TextLeading = doubleOperands[1];
				}
				else if (op == (PdfContentStreamOperatorType)21604)
				{
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					// Tlm is translated in place, then Tm and ClearMemory get fresh copies.
					// Example: (0,-14) moves the line start 14 units down, and glyph placement
					// restarts there.
					state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
					state.Tm = new PdfMatrix(state.Tlm);
					state.ClearMemory = new PdfMatrix(state.Tlm);
				}
				else if (op == (PdfContentStreamOperatorType)21572)
				{
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					// Leading is set to the negated y offset before moving. Example: an offset of
					// -14 stores leading 14.
					state.TextLeading = -doubleOperands[2];
					state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
					state.Tm = new PdfMatrix(state.Tlm);
					state.ClearMemory = new PdfMatrix(state.Tlm);
				}
				else if (op == (PdfContentStreamOperatorType)21546)
				{
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					// Moves to the next line by the leading. Example: leading 14 translates Tlm by
					// (0,-14).
					state.Tlm.Translate(0.0, -state.TextLeading);
					state.Tm = new PdfMatrix(state.Tlm);
					state.ClearMemory = new PdfMatrix(state.Tlm);
				}
				else if (op == (PdfContentStreamOperatorType)21606)
				{
					PdfCosName fontName = objectOperands[0] as PdfCosName;
					double fontSize = doubleOperands[1];
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					// LoadFont may return null. ShowText then draws nothing for as long as that
					// font is selected.
					state.SortDatabase = LoadFont(state, fontName);
					state.FontSize = fontSize;
				}
				else if (op == (PdfContentStreamOperatorType)21610 || op == (PdfContentStreamOperatorType)21578)
				{
					// Both codes show the operand through ShowText, which accepts a single string
					// or an array.
					if (isVisible)
					{
						ShowText(objectOperands[0]);
					}
				}
				else if (op == (PdfContentStreamOperatorType)39)
				{
					// Moves to the next line and then shows the text. While hidden, the line move
					// is skipped as well.
					if (isVisible)
					{
						PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
						state.Tlm.Translate(0.0, -state.TextLeading);
						state.Tm = new PdfMatrix(state.Tlm);
						state.ClearMemory = new PdfMatrix(state.Tlm);
						ShowText(objectOperands[0]);
					}
				}
				else if (op == (PdfContentStreamOperatorType)34)
				{
					// Operand 1 becomes word spacing and operand 2 character spacing, then the
					// line moves and the text is shown. While hidden, none of these changes are
					// made.
					if (isVisible)
					{
						PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
						state.WordSpacing = doubleOperands[1];
						state.CharacterSpacing = doubleOperands[2];
						state.Tlm.Translate(0.0, -state.TextLeading);
						state.Tm = new PdfMatrix(state.Tlm);
						state.ClearMemory = new PdfMatrix(state.Tlm);
						ShowText(objectOperands[0]);
					}
				}
				else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
				{
					string message = ContextInvoker.GeneratePackage(2697);
					switch (errorHandling)
					{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
					case PdfRenderingErrorHandling.ThrowException:
						throw new PdfInvalidPageContentException(message);
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
					{
						PdfRenderingError error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.InvalidPageContentToken, message);
						renderingErrors.Add(error);
						if (RegisterBuilder == PdfRenderingErrorHandling.IgnoreAllErrors || RegisterBuilder == PdfRenderingErrorHandling.IgnorePageContentErrors)
						{
							throw new PdfInvalidPageContentException(message);
						}
						break;
					}
					}
				}
			}
		}

		public override void HandleEndParsing()
		{
		}

		/// <summary>
		/// Only entries present in the resource change the state, because each read defaults to the
		/// current value. A missing resource changes nothing and records nothing.
		/// </summary>
		private void ApplyGraphicsStateResource(PdfCosName name, PdfGraphicsState state)
		{
			PdfCosDictionary graphicsStateResource = ((PdfContentStreamContainer)context).GetGraphicsStateResource(name);
			if (graphicsStateResource != null)
			{
				state.LineWidth = graphicsStateResource.GetKeyValueAsNumber(PdfNames.LW, state.LineWidth);
				state.LineCap = (PdfLineCap)(int)graphicsStateResource.GetKeyValueAsNumber(PdfNames.LC, (int)state.LineCap);
				state.LineJoin = (PdfLineJoin)(int)graphicsStateResource.GetKeyValueAsNumber(PdfNames.LJ, (int)state.LineJoin);
				state.MiterLimit = graphicsStateResource.GetKeyValueAsNumber(PdfNames.ML, state.MiterLimit);
				state.FillAlpha = graphicsStateResource.GetKeyValueAsNumber(PdfNames.ca, state.FillAlpha);
				state.StrokeAlpha = graphicsStateResource.GetKeyValueAsNumber(PdfNames.CA, state.StrokeAlpha);
				// An SMask dictionary builds a soft mask, and an SMask name equal to a fixed
				// string clears it. Any other value leaves the current mask in place.
				PdfCosDictionary softMask = graphicsStateResource[PdfNames.SMask] as PdfCosDictionary;
				if (softMask != null)
				{
					(state as PdfRenderingGraphicsState).ClearActivator = GraphicSoftMask.FindToolbox(softMask, renderFlags);
				}
				else if (graphicsStateResource[PdfNames.SMask] is PdfCosName && ((PdfCosName)graphicsStateResource[PdfNames.SMask]).Value == ContextInvoker.GeneratePackage(2770))
				{
					(state as PdfRenderingGraphicsState).ClearActivator = null;
				}
				lockHeader(state as PdfRenderingGraphicsState);
				try
				{
					// Substring(1) drops the first character of the name before the
					// case-insensitive Enum.Parse. A name that fails to parse is caught, so the
					// blend mode stays as it was and windowCollection is not invoked.
					string blendMode = graphicsStateResource.GetKeyValueAsString(PdfNames.BM, ContextInvoker.GeneratePackage(2781));
					if (blendMode == ContextInvoker.GeneratePackage(2796))
					{
						blendMode = ContextInvoker.GeneratePackage(2781);
					}
					state.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendMode.Substring(1), ignoreCase: true);
					windowCollection(state as PdfRenderingGraphicsState);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Looks up the shading resource by name. A missing resource gives null.
		/// </summary>
		private GraphicShading CreateShading(PdfGraphicsState state, PdfCosName name)
		{
			PdfCosDictionary shadingResource = ((PdfContentStreamContainer)context).GetShadingResource(name);
			return CreateShading(state, shadingResource);
		}

		/// <summary>
		/// A dictionary with a PatternType key is treated as a pattern: its Matrix, if it is an
		/// array, is used as both Matrix and CTM, and the shading comes from its Shading entry.
		/// Otherwise the dictionary is the shading itself, with an identity-style new Matrix and a
		/// copy of the state's CTM. Null input gives null.
		/// </summary>
		private GraphicShading CreateShading(PdfGraphicsState state, PdfCosDictionary shadingDictionary)
		{
			GraphicShading shading = null;
			PdfMatrix matrix = null;
			if (shadingDictionary != null)
			{
				if (shadingDictionary[PdfNames.PatternType] != null)
				{
					if (shadingDictionary[PdfNames.Matrix] is PdfCosArray matrixArray)
					{
						double[] values = NodeSerializer.GeneratePackage(matrixArray);
						matrix = new PdfMatrix(values[0], values[1], values[2], values[3], values[4], values[5]);
					}
					shadingDictionary = (shadingDictionary[PdfNames.Shading] as PdfCosDictionary);
				}
				if (shadingDictionary != null)
				{
					shading = GraphicShading.BatchBuildCondition(shadingDictionary, renderFlags);
				}
			}
			if (shading != null)
			{
				if (matrix != null)
				{
					shading.Matrix = matrix;
					shading.CTM = matrix;
				}
				else
				{
					shading.Matrix = new PdfMatrix();
					shading.CTM = new PdfMatrix(state.CTM);
				}
			}
			return shading;
		}

		/// <summary>
		/// Resolves a font in this order: the local cache by resource name, then the shared cache
		/// by object number, then a new build chosen by Subtype. The font dictionary is stored on
		/// the state before the cache lookups, so it matches the resource even on a cache hit.
		/// </summary>
		private ReferenceProvider LoadFont(PdfGraphicsState state, PdfCosName fontName)
		{
			ReferenceProvider font = null;
			string cacheKey = ContextInvoker.GeneratePackage(2903) + fontName.Value;
			long objectNumber = 0L;
			PdfCosDictionary fontResource = ((PdfContentStreamContainer)context).GetFontResource(fontName);
			// A missing font resource goes through the error policy. If nothing throws, a
			// substitute dictionary is built so the text can still be shown. objectNumber stays 0,
			// so the substitute never enters the shared cache.
			if (fontResource == null)
			{
				string message = ContextInvoker.GeneratePackage(2908) + fontName.Value + ContextInvoker.GeneratePackage(2919);
				switch (errorHandling)
				{
				case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
					throw new PdfInvalidPageContentException(message);
				case PdfRenderingErrorHandling.ThrowException:
				case PdfRenderingErrorHandling.IgnorePageContentErrors:
				case PdfRenderingErrorHandling.IgnoreAllErrors:
				case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
				case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
				{
					PdfRenderingError error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingObject, message);
					renderingErrors.Add(error);
					if (RegisterBuilder == PdfRenderingErrorHandling.IgnoreAllErrors)
					{
						throw new PdfInvalidPageContentException(message);
					}
					break;
				}
				}
				fontResource = new PdfCosDictionaryContainer();
				fontResource[PdfNames.Type] = PdfNames.Font;
				fontResource[PdfNames.Subtype] = PdfNames.Type1;
				fontResource[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
				fontResource[PdfNames.BaseFont] = new PdfCosName(ContextInvoker.GeneratePackage(2952));
			}
			else if (fontResource is PdfCosDictionaryContainer)
			{
				// Only a PdfCosDictionaryContainer supplies an object number, so other
				// dictionaries are cached by name only.
				objectNumber = ((PdfCosDictionaryContainer)fontResource).OriginalObjectNumber;
			}
			state.FontDictionary = fontResource;
			if (fontCache.ContainsKey(cacheKey))
			{
				font = (ReferenceProvider)fontCache[cacheKey];
			}
			else if (objectNumber != 0 && sharedFontCache.ContainsKey(objectNumber))
			{
				font = (ReferenceProvider)sharedFontCache[objectNumber];
			}
			else
			{
				PdfCosName subtype = fontResource[PdfNames.Subtype] as PdfCosName;
				PdfCosObject descendantFonts = fontResource[PdfNames.DescendantFonts];
				PdfCosObject charProcs = fontResource[PdfNames.CharProcs];
				// Five subtype strings are checked. One uses GeneratePackage, one uses
				// FindToolbox, and the other three and any unknown subtype use QuoteCommand.
				if (subtype != null)
				{
					if (subtype.Value == ContextInvoker.GeneratePackage(2973))
					{
						font = QueueToken.GeneratePackage(fontResource, firstManager);
					}
					else if (subtype.Value == ContextInvoker.GeneratePackage(2986))
					{
						font = QueueToken.QuoteCommand(fontResource, firstManager);
					}
					else if (subtype.Value == ContextInvoker.GeneratePackage(2999))
					{
						font = QueueToken.QuoteCommand(fontResource, firstManager);
					}
					else if (subtype.Value == ContextInvoker.GeneratePackage(3016))
					{
						font = QueueToken.QuoteCommand(fontResource, firstManager);
					}
					else if (subtype.Value == ContextInvoker.GeneratePackage(3035))
					{
						font = QueueToken.FindToolbox(fontResource);
					}
					else
					{
						font = QueueToken.QuoteCommand(fontResource, firstManager);
					}
				}
				else if (charProcs != null)
				{
					font = QueueToken.FindToolbox(fontResource);
				}
				else if (descendantFonts != null)
				{
					font = QueueToken.GeneratePackage(fontResource, firstManager);
				}
				else
				{
					font = QueueToken.QuoteCommand(fontResource, firstManager);
				}
				// A null font is not cached, so the next use of the same name tries the build
				// again.
				if (font != null)
				{
					fontCache[cacheKey] = font;
					if (objectNumber != 0)
					{
						sharedFontCache[objectNumber] = font;
					}
				}
			}
			return font;
		}

		/// <summary>
		/// Collects the glyphs of one show operator into a new ResolveFile list and hands the state
		/// to firstKeywords. Without a font it returns early and firstKeywords is not invoked.
		/// </summary>
		private void ShowText(PdfCosObject text)
		{
			PdfRenderingGraphicsState state = graphicsState.Peek() as PdfRenderingGraphicsState;
			if (state.SortDatabase == null)
			{
				return;
			}
			state.ResolveFile = new List<GlyphDisplayContext>();
			// An array (the type that is cast to PdfCosArray) mixes strings and numbers. Elements
			// of other types are skipped.
			if (text.Type == (PdfCosObjectType)4)
			{
				PdfCosArray array = text as PdfCosArray;
				for (int i = 0; i < array.Length; i++)
				{
					if (array[i].Type == (PdfCosObjectType)6)
					{
						ShowString(state, (PdfCosString)array[i]);
					}
					else if (array[i].Type == (PdfCosObjectType)5)
					{
						// A number is converted from thousandths of text space and negated.
						// Example: -250 at size 12 moves 3 units forward, and 250 moves 3 units
						// back.
						AdvanceText(state, -((PdfCosNumber)array[i]).Value * state.FontSize * 0.001);
					}
				}
			}
			else if (text.Type == (PdfCosObjectType)6)
			{
				PdfCosString textString = text as PdfCosString;
				ShowString(state, textString);
			}
			firstKeywords(state);
		}

		/// <summary>
		/// Splits the string's bytes into codes of varying length using the font's encoding. Each
		/// code maps to a character id, and negative ids draw nothing.
		/// </summary>
		private void ShowString(PdfRenderingGraphicsState state, PdfCosString text)
		{
			byte[] data = text.BinaryValue;
			int offset = 0;
			int code = 0;
			int length = 0;
			int characterId = -1;
			for (; offset < data.Length; offset += length)
			{
				code = state.SortDatabase.ReplaceXmlFile.JoinEmulator(data, offset, out length);
				characterId = state.SortDatabase.ReplaceXmlFile.ProcessConfig(code);
				if (characterId >= 0)
				{
					ShowGlyph(state, characterId);
				}
				// Word spacing follows only a single-byte code 32, even when that code has no
				// glyph. A two-byte code with value 32 gets none.
				if (code == 32 && length == 1)
				{
					AdvanceText(state, state.WordSpacing);
				}
			}
		}

		/// <summary>
		/// Moves ClearMemory along the writing direction. Horizontal fonts scale the distance by
		/// HorizontalScaling, and vertical fonts do not. Example: distance 3 with scaling 0.5 moves
		/// 1.5.
		/// </summary>
		private void AdvanceText(PdfRenderingGraphicsState state, double distance)
		{
			if (state.SortDatabase.IncreaseToolbox)
			{
				state.ClearMemory.Translate(distance * state.HorizontalScaling, 0.0);
			}
			else
			{
				state.ClearMemory.Translate(0.0, distance);
			}
		}

		private void ShowGlyph(PdfRenderingGraphicsState state, int characterId)
		{
			// Font matrix scaled by size and horizontal scaling and raised by the text rise.
			// Example: size 12, scaling 1, rise 2 gives (12,0,0,12,0,2).
			PdfMatrix fontMatrix = new PdfMatrix(state.FontSize * state.HorizontalScaling, 0.0, 0.0, state.FontSize, 0.0, state.TextRise);
			int glyphIndex = state.SortDatabase.FindOptions(characterId);
			PdfMatrix savedMatrix = null;
			// For vertical fonts the position is saved, and then shifted by the origin read from
			// glyphMetrics[3] and [4] in thousandths. Example: origin (500,880) at size 10 shifts
			// by (-5,-8.8).
			if (!state.SortDatabase.IncreaseToolbox)
			{
				savedMatrix = new PdfMatrix(state.ClearMemory);
				state.SortDatabase.DetachComponent(characterId, glyphMetrics);
				double originX = glyphMetrics[3] * 0.001;
				double originY = glyphMetrics[4] * 0.001;
				double offsetX = originX * state.FontSize;
				double offsetY = originY * state.FontSize;
				state.ClearMemory.Translate(-offsetX, -offsetY);
			}
			PdfMatrix glyphMatrix = new PdfMatrix(state.ClearMemory);
			glyphMatrix.Multiply(fontMatrix);
			// The first glyph of a show records its matrix with the translation zeroed as
			// AllocateCondition. Later glyphs keep only their own position.
			if (state.ResolveFile.Count == 0)
			{
				state.AllocateCondition = new PdfMatrix(glyphMatrix);
				state.AllocateCondition.TX = 0.0;
				state.AllocateCondition.TY = 0.0;
			}
			GlyphDisplayContext glyphDisplayContext = new GlyphDisplayContext();
			glyphDisplayContext.GlyphIndex = glyphIndex;
			glyphDisplayContext.X = glyphMatrix.TX;
			glyphDisplayContext.Y = glyphMatrix.TY;
			state.ResolveFile.Add(glyphDisplayContext);
			state.SortDatabase.BatchBuildTemplate(characterId, glyphMetrics);
			double glyphWidth = glyphMetrics[2];
			// A vector outline is attached unless the font's type matches ProjectInfo.lastWrapper,
			// or the glyph is character 32 at glyph index 0 while the encoding name matches a
			// fixed string. For a BaseFont equal to another fixed string, the outline is built
			// with width 0.
			if (state.SortDatabase.ChangeComponent.FindToolbox.RegisterWindow != ProjectInfo.lastWrapper && (characterId != 32 || glyphIndex != 0 || !(state.SortDatabase.ReplaceXmlFile.InsertProject == ContextInvoker.GeneratePackage(3048))))
			{
				if (state.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == ContextInvoker.GeneratePackage(3081))
				{
					glyphWidth = 0.0;
				}
				GlyphDefinition vectorGlyph = state.SortDatabase.ChangeComponent.FindToolbox.SortTreeNode(glyphIndex, state.SortDatabase, glyphWidth);
				glyphDisplayContext.VectorGlyph = vectorGlyph;
			}
			if (state.SortDatabase.IncreaseToolbox)
			{
				// Horizontal advance in text space. Example: width 500, size 12, character spacing
				// 0, scaling 1 gives (500*0.001*12+0)*1 = 6. Word spacing is added separately by
				// ShowString.
				double horizontalAdvance = (glyphMetrics[2] * 0.001 * state.FontSize + state.CharacterSpacing) * state.HorizontalScaling;
				state.ClearMemory.Translate(horizontalAdvance, 0.0);
				return;
			}
			// For vertical fonts the metrics are read again, because BatchBuildTemplate overwrote
			// them. Going back to the saved matrix before the advance keeps the origin shift from
			// adding up over glyphs.
			state.SortDatabase.DetachComponent(characterId, glyphMetrics);
			double verticalAdvance = glyphMetrics[2] * 0.001 * state.FontSize + state.CharacterSpacing;
			state.ClearMemory = savedMatrix;
			state.ClearMemory.Translate(0.0, verticalAdvance);
		}

		/// <summary>
		/// Without ocProperties, and for a Type matching neither string, the result is true. A
		/// membership dictionary combines its groups by the policy in P. An unrecognised policy
		/// also leaves the result true.
		/// </summary>
		private bool IsContentVisible(PdfCosDictionary properties, PdfLayerRenderTarget target)
		{
			bool result = true;
			if (ocProperties != null)
			{
				string type = properties.GetKeyValueAsString(PdfNames.Type, "");
				if (type == ContextInvoker.GeneratePackage(3096))
				{
					result = IsGroupVisible(properties, target);
				}
				else if (type == ContextInvoker.GeneratePackage(3105))
				{
					// A single group dictionary is treated as a one-element array. Entries that
					// are not dictionaries are skipped.
					PdfCosArray groups = properties[PdfNames.OCGs] as PdfCosArray;
					if (groups == null)
					{
						PdfCosDictionary group = properties[PdfNames.OCGs] as PdfCosDictionary;
						if (group != null)
						{
							groups = new PdfCosArray();
							groups.Add(group);
						}
					}
					if (groups != null)
					{
						List<bool> groupStates = new List<bool>();
						for (int i = 0; i < groups.Length; i++)
						{
							PdfCosDictionary entry = groups[i] as PdfCosDictionary;
							if (entry != null)
							{
								groupStates.Add(IsGroupVisible(entry, target));
							}
						}
						bool[] states = groupStates.ToArray();
						string policy = properties.GetKeyValueAsString(PdfNames.P, ContextInvoker.GeneratePackage(3116));
						// The four policies are AND, OR, negated OR and negated AND. Example:
						// states [true,false] give false, true, false and true. With no states,
						// AND gives true and OR gives false.
						if (policy == ContextInvoker.GeneratePackage(3129))
						{
							result = true;
							for (int j = 0; j < states.Length; j++)
							{
								result &= states[j];
							}
						}
						else if (policy == ContextInvoker.GeneratePackage(3116))
						{
							result = false;
							for (int k = 0; k < states.Length; k++)
							{
								result |= states[k];
							}
						}
						else if (policy == ContextInvoker.GeneratePackage(3142))
						{
							result = false;
							for (int l = 0; l < states.Length; l++)
							{
								result |= states[l];
							}
							result = !result;
						}
						else if (policy == ContextInvoker.GeneratePackage(3157))
						{
							result = true;
							for (int m = 0; m < states.Length; m++)
							{
								result &= states[m];
							}
							result = !result;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Starts from the group's custom ViewState entry, which is visible only when it equals a
		/// fixed string. A View usage state can override that. For the Print or Export target, the
		/// matching usage dictionary then gets the last word. Unrecognised state strings leave the
		/// value unchanged, and a group without Usage keeps only the starting value.
		/// </summary>
		private bool IsGroupVisible(PdfCosDictionary group, PdfLayerRenderTarget target)
		{
			bool visible = group.GetKeyValueAsString(PdfCustomNames.ViewState, "") == ContextInvoker.GeneratePackage(3172);
			if (group[PdfNames.Usage] is PdfCosDictionary usage)
			{
				string usageState;
				if (usage[PdfNames.View] is PdfCosDictionary view)
				{
					usageState = view.GetKeyValueAsString(PdfNames.ViewState, "");
					if (usageState == ContextInvoker.GeneratePackage(3172))
					{
						visible = true;
					}
					else if (usageState == ContextInvoker.GeneratePackage(3179))
					{
						visible = false;
					}
				}
				// Targets other than Print and Export return the value set from View. Export
				// breaks out of the switch to reach the export check below.
				switch (target)
				{
				default:
					return visible;
				case PdfLayerRenderTarget.Print:
				{
					if (!(usage[PdfNames.Print] is PdfCosDictionary print))
					{
						return visible;
					}
					usageState = print.GetKeyValueAsString(PdfNames.PrintState, "");
					if (usageState == ContextInvoker.GeneratePackage(3172))
					{
						visible = true;
						return visible;
					}
					if (!(usageState == ContextInvoker.GeneratePackage(3179)))
					{
						return visible;
					}
					visible = false;
					return visible;
				}
				case PdfLayerRenderTarget.Export:
					break;
				}
				if (!(usage[PdfNames.Export] is PdfCosDictionary export))
				{
					return visible;
				}
				usageState = export.GetKeyValueAsString(PdfNames.ExportState, "");
				if (usageState == ContextInvoker.GeneratePackage(3172))
				{
					visible = true;
				}
				else if (usageState == ContextInvoker.GeneratePackage(3179))
				{
					visible = false;
				}
			}
			return visible;
		}
	}
}
