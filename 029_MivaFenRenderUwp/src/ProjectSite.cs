/*
 * Renders a PDF content stream by parsing its operators and turning them into calls on injected
 * callback fields. HandleOperator keeps several pieces of state in step: a stack of rendering
 * graphics states with a pool of recycled ones, the path under construction, a clip that waits for
 * the next painting operator, and a stack of optional-content visibility flags that decides
 * whether painting happens at all. Fonts are resolved through a per-instance cache and a cache
 * shared by object number. Text operands become glyph records that DrawGlyph places by moving the
 * text position matrix. Errors are recorded or thrown according to the error handling mode.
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

namespace MivaFen.Render.Uwp
{
	internal partial class ProjectSite : PdfContentParser
	{
		/// <summary>
		/// Page number stamped on every PdfRenderingError this parser records.
		/// </summary>
		private int childSession;

		/// <summary>
		/// Pool of graphics state objects released by restore operators; RentGraphicsState takes
		/// from it before allocating a new one.
		/// </summary>
		private Stack<PdfRenderingGraphicsState> firstId;

		/// <summary>
		/// Shared error list that receives every recorded rendering error; the caller owns it, and
		/// this class only appends to it.
		/// </summary>
		private List<PdfRenderingError> query;

		private bool windowEnabled;

		/// <summary>
		/// Rendering flags passed on unchanged to the soft mask and shading builders.
		/// </summary>
		private int activeTimer;

		/// <summary>
		/// Optional content dictionary; when it is null, SearchQueue treats every marked layer as
		/// visible.
		/// </summary>
		private PdfCosDictionary activeGenerator;

		/// <summary>
		/// Layer render target; None turns off all marked-content visibility tracking in
		/// HandleOperator.
		/// </summary>
		private PdfLayerRenderTarget optionsList;

		/// <summary>
		/// One entry per open marked-content sequence, while tracking is on; each entry holds the
		/// combined visibility of that sequence and every enclosing one.
		/// </summary>
		private Stack<bool> logEnabled;

		/// <summary>
		/// Visibility of the current content; painting, shading, image and text operators do
		/// nothing while it is false.
		/// </summary>
		private bool currentValues;

		private string previousLine;

		/// <summary>
		/// Scratch buffer of 64 doubles that the font's SortNode and SelectBitmap fill; DrawGlyph
		/// reads indices 2, 3 and 4 from it.
		/// </summary>
		private double[] log;

		/// <summary>
		/// Path being built by the construction operators; it is reused across paths and emptied by
		/// ResetPath.
		/// </summary>
		private ExtensibleGraphicPath propStoreInstance;

		/// <summary>
		/// Clip path waiting for the next painting or end-path operator; it refers to the same
		/// object as the current path.
		/// </summary>
		private ExtensibleGraphicPath parentHandler;

		/// <summary>
		/// Fill mode that goes with the waiting clip, chosen by the clip operator that set it.
		/// </summary>
		private PdfFillMode colorInitialized;

		/// <summary>
		/// Seeded from the initial state's ClipDepth by the second constructor and exposed through
		/// GenerateMethod.
		/// </summary>
		private int userDataHeader;

		/// <summary>
		/// Counter that BeginTextObject increments and stamps on the state as FreeDisk; the second
		/// constructor seeds it from the initial state.
		/// </summary>
		private int lineList;

		/// <summary>
		/// Decoder context handed to both the XObject and inline image decoding.
		/// </summary>
		protected PdfImageDecoderContext currentGenerator;

		/// <summary>
		/// Error handling mode consulted by every error branch; both constructors set it to
		/// IgnorePageContentErrors.
		/// </summary>
		private PdfRenderingErrorHandling currentNames;

		/// <summary>
		/// Passed to every ProjectAttribute font builder except the one used for CharProcs and
		/// Type3 fonts.
		/// </summary>
		internal PdfFontSubstitution wrapperEnabled;

		/// <summary>
		/// Callback invoked with the current path and top state by the stroke operators when
		/// content is visible.
		/// </summary>
		internal DeviceToken propStoreToken;

		/// <summary>
		/// Callback invoked with the current path, top state and a fill mode by the fill-only
		/// operators.
		/// </summary>
		internal ConnectionSite managerCache;

		/// <summary>
		/// Callback invoked with the current path, top state and a fill mode by the combined
		/// fill-and-stroke operators.
		/// </summary>
		internal ComponentTable firstSession;

		/// <summary>
		/// Callback that receives a waiting clip path, or a text clip at the end of a text object,
		/// together with its fill mode and a flag that is true only for the text case.
		/// </summary>
		internal ActivityScope timerAvailable;

		/// <summary>
		/// Callback invoked with the newly pushed state after a save or begin-inline-image
		/// operator.
		/// </summary>
		internal BuilderStack syncObjectHandle;

		/// <summary>
		/// Callback invoked with the state that becomes current after a successful restore.
		/// </summary>
		internal PackageScope versionEnabled;

		/// <summary>
		/// Callback that paints a shading built for the sh operator.
		/// </summary>
		internal ToolboxStream firstAddress;

		/// <summary>
		/// Callback invoked after an extended graphics state has updated line, alpha and soft mask
		/// values.
		/// </summary>
		internal IconInfo dataPosition;

		/// <summary>
		/// Callback invoked only after a blend mode has been parsed successfully.
		/// </summary>
		internal BitmapFactory namesCount;

		/// <summary>
		/// Callback for decoded images that are not image masks.
		/// </summary>
		internal MenuHelper categoryCache;

		/// <summary>
		/// Callback for decoded images flagged as image masks.
		/// </summary>
		internal MenuHelper handlerMap;

		/// <summary>
		/// Callback for form XObjects; it runs while the stream's Parent entry is set temporarily.
		/// </summary>
		internal ControlHelper outputAvailable;

		/// <summary>
		/// Callback for tiling patterns (PatternType 1); its last argument is true for stroke and
		/// false for fill.
		/// </summary>
		internal FileManager nextSyncObject;

		/// <summary>
		/// Callback invoked with the state once a text operand's glyph list has been filled.
		/// </summary>
		internal StubType messageHandle;

		private Dictionary<string, PdfColorSpace> uriHandle;

		/// <summary>
		/// Per-instance font cache keyed by "F:" plus the resource name, so "/F1" is stored under
		/// "F:/F1".
		/// </summary>
		private Dictionary<string, object> addressEnabled;

		/// <summary>
		/// Font cache passed in by the caller and keyed by the font dictionary's original object
		/// number; it can outlive this parser.
		/// </summary>
		private Dictionary<long, object> activeOutput;

		/// <summary>
		/// Builds a parser for top-level content that starts from a default rendering state, a clip
		/// value and text counter of zero, and visibility on.
		/// </summary>
		internal ProjectSite(Dictionary<long, object> fontCache, int pageNumber, List<PdfRenderingError> errors, byte[] content, ExtensibleGraphicPath path, PdfLayerRenderTarget layerTarget, PdfCosDictionary optionalContent, bool option, int renderingFlags)
			: base(null, content)
		{
			previousLine = Guid.NewGuid().ToString();
			// The base constructor's initial state is swapped for a PdfRenderingGraphicsState,
			// because every operator branch casts the top of the stack to that type.
			base.graphicsState.Pop();
			base.graphicsState.Push(new PdfRenderingGraphicsState());
			if (path == null)
			{
				propStoreInstance = new ExtensibleGraphicPath();
			}
			else
			{
				// A path passed in by the caller is reused rather than replaced, after
				// ReplaceDockingPane is called on it.
				propStoreInstance = path;
				propStoreInstance.ReplaceDockingPane();
			}
			uriHandle = new Dictionary<string, PdfColorSpace>();
			addressEnabled = new Dictionary<string, object>();
			activeOutput = fontCache;
			log = new double[64];
			userDataHeader = 0;
			lineList = 0;
			currentNames = PdfRenderingErrorHandling.IgnorePageContentErrors;
			this.childSession = pageNumber;
			this.query = errors;
			this.optionsList = layerTarget;
			this.activeGenerator = optionalContent;
			this.logEnabled = new Stack<bool>();
			this.currentValues = true;
			this.windowEnabled = option;
			this.firstId = new Stack<PdfRenderingGraphicsState>();
			this.activeTimer = renderingFlags;
		}

		/// <summary>
		/// Builds a parser for nested content that inherits a copy of the given state, including
		/// its clip depth and text object counter.
		/// </summary>
		internal ProjectSite(PdfRenderingGraphicsState initialState, Dictionary<long, object> fontCache, int pageNumber, List<PdfRenderingError> errors, byte[] content, ExtensibleGraphicPath path, PdfLayerRenderTarget layerTarget, PdfCosDictionary optionalContent, bool option, int renderingFlags)
			: base(null, initialState, content)
		{
			// The pool must exist before RentGraphicsState runs two lines below, because that
			// method reads firstId.Count.
			this.firstId = new Stack<PdfRenderingGraphicsState>();
			this.previousLine = Guid.NewGuid().ToString();
			base.graphicsState.Pop();
			// The top of the stack becomes a copy of initialState rather than the object itself,
			// so changes made while parsing do not reach the caller's state.
			base.graphicsState.Push(RentGraphicsState(initialState));
			if (path == null)
			{
				propStoreInstance = new ExtensibleGraphicPath();
			}
			else
			{
				propStoreInstance = path;
				propStoreInstance.ReplaceDockingPane();
			}
			uriHandle = new Dictionary<string, PdfColorSpace>();
			addressEnabled = new Dictionary<string, object>();
			activeOutput = fontCache;
			log = new double[64];
			// Carrying ClipDepth and FreeDisk over keeps the two counters running on from the
			// enclosing content instead of restarting at zero.
			userDataHeader = initialState.ClipDepth;
			lineList = initialState.FreeDisk;
			currentNames = PdfRenderingErrorHandling.IgnorePageContentErrors;
			this.childSession = pageNumber;
			this.query = errors;
			this.optionsList = layerTarget;
			this.activeGenerator = optionalContent;
			this.logEnabled = new Stack<bool>();
			this.currentValues = true;
			this.windowEnabled = option;
			this.activeTimer = renderingFlags;
		}

		/// <summary>
		/// Exposes the value seeded from ClipDepth so the owner can read it or set it.
		/// </summary>
		internal int GenerateMethod
		{
			get
			{
				return userDataHeader;
			}
			set
			{
				userDataHeader = value;
			}
		}

		/// <summary>
		/// Exposes the text object counter; after parsing it equals the seed plus the number of
		/// BeginTextObject operators seen.
		/// </summary>
		internal int OrderStub
		{
			get
			{
				return lineList;
			}
			set
			{
				lineList = value;
			}
		}

		/// <summary>
		/// Decoder context used for images; set it before parsing if images need it.
		/// </summary>
		internal PdfImageDecoderContext AddSolution
		{
			get
			{
				return currentGenerator;
			}
			set
			{
				currentGenerator = value;
			}
		}

		/// <summary>
		/// Error handling mode; changing it affects every later operator and font lookup.
		/// </summary>
		internal PdfRenderingErrorHandling EnableReference
		{
			get
			{
				return currentNames;
			}
			set
			{
				currentNames = value;
			}
		}

		/// <summary>
		/// Returns a state holding source's values, taking a pooled object when one is free.
		/// Because UpdateFromGraphicsState overwrites the object, whatever a pooled state held
		/// before does not carry over.
		/// </summary>
		private PdfRenderingGraphicsState RentGraphicsState(PdfRenderingGraphicsState source)
		{
			PdfRenderingGraphicsState state = null;
			if (firstId.Count == 0)
			{
				state = new PdfRenderingGraphicsState();
			}
			else
			{
				state = firstId.Pop();
			}
			state.UpdateFromGraphicsState(source);
			return state;
		}

		/// <summary>
		/// Empties the path and drops any waiting clip; every painting operator calls it, even for
		/// hidden content, so one path never runs into the next.
		/// </summary>
		private void ResetPath()
		{
			parentHandler = null;
			propStoreInstance.UnregisterActivity();
		}

		/// <summary>
		/// Applies one parsed operator. Numeric operands are read from index 1 onward, so for re
		/// with x=10, y=20, w=30, h=40 the values sit in doubleOperands[1..4]. The marked-content
		/// chain runs first, then a second independent chain handles every other operator.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			// With ThrowException or ThrowExceptionForAnyErrors, an invalid operator throws
			// without being recorded. Other modes record it first; the two non-continue Ignore
			// modes then throw, and the AndContinue modes return.
			if (!IsValidOperator(op, doubleOperands, objectOperands))
			{
				string message = $"Invalid page content. Incorrect operator definition. Op: {op}; Double operands: {doubleOperands[0]}; Object operands: {objectOperands.Count}";
				if (currentNames == PdfRenderingErrorHandling.ThrowException || currentNames == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw new PdfInvalidPageContentException(message);
				}
				PdfRenderingError error = new PdfRenderingError(childSession, PdfRenderingErrorType.InvalidPageContentOperator, message);
				query.Add(error);
				if (currentNames == PdfRenderingErrorHandling.IgnorePageContentErrors || currentNames == PdfRenderingErrorHandling.IgnoreAllErrors)
				{
					throw new PdfInvalidPageContentException(error.Message);
				}
			}
			else
			{
				if (op == PdfContentStreamOperatorType.BeginMarkedContentDictionary)
				{
					// Visibility tracking happens only when a layer target is set; with None no
					// entries are pushed, and the end marker branch below is skipped to match.
					if (optionsList != PdfLayerRenderTarget.None)
					{
						bool visible = true;
						if (objectOperands.Count > 1)
						{
							PdfCosName tag = objectOperands[0] as PdfCosName;
							// Only "/OC" markers with a named property resource affect visibility.
							// Any other tag still pushes an entry (the enclosing visibility) so
							// that each end marker pops one matching entry.
							if (tag != null && tag.Value == "/OC")
							{
								PdfCosName propertyName = objectOperands[1] as PdfCosName;
								if (propertyName != null)
								{
									PdfCosDictionary propertyResource = (base.context as PdfContentStreamContainer).GetPropertyResource(propertyName);
									if (propertyResource != null)
									{
										// SearchQueue resolves the property dictionary to a
										// visibility for the current target.
										visible = SearchQueue(propertyResource, optionsList);
									}
								}
							}
						}
						// ANDing with the enclosing visibility keeps hidden layers hidden. For
						// example, an outer hidden layer leaves currentValues false, so even a
						// visible inner layer pushes false.
						visible = visible && currentValues;
						logEnabled.Push(visible);
						currentValues = visible;
					}
				}
				else if (op == PdfContentStreamOperatorType.BeginMarkedContentProperty)
				{
					if (optionsList != PdfLayerRenderTarget.None)
					{
						// A plain marked-content sequence has no effect on visibility, so it
						// repeats the enclosing entry; the entry is still pushed so that the end
						// marker can pop it.
						bool parentVisible = (logEnabled.Count > 0) ? logEnabled.Peek() : true;
						logEnabled.Push(parentVisible);
					}
				}
				else if (op == PdfContentStreamOperatorType.EndMarkedContent && optionsList != PdfLayerRenderTarget.None)
				{
					// Pops only when an entry exists, so an end marker without a matching begin
					// leaves the stack empty and visibility true.
					if (logEnabled.Count > 0)
					{
						logEnabled.Pop();
					}
					// After the pop, visibility falls back to the enclosing marker's entry, or to
					// true at the outermost level. The top entry stores the combined value of
					// that layer and every enclosing one.
					currentValues = ((logEnabled.Count <= 0) ? true : logEnabled.Peek());
				}
				// Begin-inline-image saves state just like q, and the save is pushed as a copy, so
				// changes after a save can be undone by the matching restore.
				if (op == PdfContentStreamOperatorType.BeginInlineImage || op == PdfContentStreamOperatorType.SaveGraphicsState)
				{
					PdfGraphicsState state = base.graphicsState.Peek();
					base.graphicsState.Push(RentGraphicsState(state as PdfRenderingGraphicsState));
					syncObjectHandle((base.graphicsState.Peek() as PdfRenderingGraphicsState));
				}
				else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
				{
					// A restore drops any waiting clip, even when the restore itself then fails.
					parentHandler = null;
					// The bottom state is never popped. A popped state goes back into the pool for
					// reuse, and the callback then receives the state underneath it.
					if (base.graphicsState.Count > 1)
					{
						PdfGraphicsState current = base.graphicsState.Peek();
						base.graphicsState.Pop();
						firstId.Push(current as PdfRenderingGraphicsState);
						current = base.graphicsState.Peek();
						versionEnabled(current as PdfRenderingGraphicsState);
					}
					else
					{
						// Too many restores: the error modes behave as they do for an invalid
						// operator.
						if (currentNames == PdfRenderingErrorHandling.ThrowException || currentNames == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
						{
							throw new PdfInvalidPageContentException("Invalid page content. Too many restore graphics state operations");
						}
						PdfRenderingError error = new PdfRenderingError(childSession, PdfRenderingErrorType.TooManyGraphicsStateRestores, "Invalid page content. Too many restore graphics state operations");
						query.Add(error);
						if (currentNames == PdfRenderingErrorHandling.IgnorePageContentErrors || currentNames == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidPageContentException(error.Message);
						}
					}
				}
				else if (op == PdfContentStreamOperatorType.SetGraphicsStateParametersFromDictionary)
				{
					PdfCosName stateName = objectOperands[0] as PdfCosName;
					// Looks up the named ExtGState resource and copies its entries onto the
					// current state.
					ApplyExtendedGraphicsState(stateName, base.graphicsState.Peek());
				}
				else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
				{
					PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
					IncreaseActivator(colorSpaceName);
				}
				else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
				{
					PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
					QuoteOutline(colorSpaceName);
				}
				else if (op == PdfContentStreamOperatorType.SetStrokeColor)
				{
					PdfGraphicsState state = base.graphicsState.Peek();
					// The color array is sized by the current color space, for example 3 for
					// DeviceRGB, and filled from doubleOperands[1..3]; extra operands are ignored.
					double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.StrokeColor = color;
				}
				else if (op == PdfContentStreamOperatorType.SetStrokeColorAdvanced)
				{
					PdfGraphicsState state = base.graphicsState.Peek();
					if (state.StrokeColorSpace != null)
					{
						if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
						{
							// The pattern name is saved as the color space ID before the pattern
							// resource is looked up, even if that lookup then fails.
							state.StrokeColorSpaceID = objectOperands[0].ToString();
							PdfCosDictionary patternResource = (base.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
							if (patternResource != null)
							{
								// A missing PatternType reads as 0, so neither case runs and the
								// color stays as it was.
								int patternType = (int)patternResource.GetKeyValueAsNumber(PdfNames.PatternType, 0.0);
								switch (patternType)
								{
								case 1:
								{
									// For a tiling pattern with PaintType 2, exactly 4 operands
									// are copied into the stroke color, whatever the underlying
									// space.
									if ((int)patternResource.GetKeyValueAsNumber(PdfNames.PaintType, 1.0) == 2)
									{
										double[] patternColor = new double[4];
										Array.Copy(doubleOperands, 1, patternColor, 0, patternColor.Length);
										state.StrokeColor = patternColor;
									}
									// The tiling pattern goes to nextSyncObject with true, marking
									// it as a stroke pattern.
									nextSyncObject(patternResource, state as PdfRenderingGraphicsState, true);
									break;
								}
								case 2:
								{
									(state as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
									(state as PdfRenderingGraphicsState).StrokePattern.Shading = CreateShading(state, patternResource);
									break;
								}
								}
							}
						}
						else
						{
							double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
							Array.Copy(doubleOperands, 1, color, 0, color.Length);
							state.StrokeColor = color;
						}
					}
				}
				else if (op == PdfContentStreamOperatorType.SetFillColor)
				{
					PdfGraphicsState state = base.graphicsState.Peek();
					double[] color = new double[state.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.FillColor = color;
				}
				else if (op == PdfContentStreamOperatorType.SetFillColorAdvanced)
				{
					PdfGraphicsState state = base.graphicsState.Peek();
					if (state.FillColorSpace != null)
					{
						if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
						{
							// Mirrors the stroke pattern branch, writing the fill color space ID,
							// fill color and fill pattern instead.
							state.FillColorSpaceID = objectOperands[0].ToString();
							PdfCosDictionary patternResource = (base.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
							if (patternResource != null)
							{
								int patternType = (int)patternResource.GetKeyValueAsNumber(PdfNames.PatternType, 0.0);
								switch (patternType)
								{
								case 1:
								{
									if ((int)patternResource.GetKeyValueAsNumber(PdfNames.PaintType, 1.0) == 2)
									{
										double[] patternColor = new double[4];
										Array.Copy(doubleOperands, 1, patternColor, 0, patternColor.Length);
										state.FillColor = patternColor;
									}
									// The same tiling callback, with false marking a fill pattern.
									nextSyncObject(patternResource, state as PdfRenderingGraphicsState, false);
									break;
								}
								case 2:
								{
									(state as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
									(state as PdfRenderingGraphicsState).FillPattern.Shading = CreateShading(state, patternResource);
									break;
								}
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
				else if (op == PdfContentStreamOperatorType.SetStrokeColorRgb)
				{
					// IncreaseActivator runs before the array is sized, so the length comes from
					// whichever stroke color space is in place after that call.
					IncreaseActivator(PdfNames.DeviceRGB);
					PdfGraphicsState state = base.graphicsState.Peek();
					double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.StrokeColor = color;
				}
				else if (op == PdfContentStreamOperatorType.SetFillColorRgb)
				{
					// QuoteOutline runs first, so the fill color array is sized from the fill
					// color space in place after that call.
					QuoteOutline(PdfNames.DeviceRGB);
					PdfGraphicsState state = base.graphicsState.Peek();
					double[] color = new double[state.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.FillColor = color;
				}
				else if (op == PdfContentStreamOperatorType.SetStrokeColorCmyk)
				{
					IncreaseActivator(PdfNames.DeviceCMYK);
					PdfGraphicsState state = base.graphicsState.Peek();
					double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.StrokeColor = color;
				}
				else if (op == PdfContentStreamOperatorType.SetFillColorCmyk)
				{
					QuoteOutline(PdfNames.DeviceCMYK);
					PdfGraphicsState state = base.graphicsState.Peek();
					double[] color = new double[state.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.FillColor = color;
				}
				else if (op == PdfContentStreamOperatorType.SetStrokeColorGray)
				{
					IncreaseActivator(PdfNames.DeviceGray);
					PdfGraphicsState state = base.graphicsState.Peek();
					double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.StrokeColor = color;
				}
				else if (op == PdfContentStreamOperatorType.SetFillColorGray)
				{
					QuoteOutline(PdfNames.DeviceGray);
					PdfGraphicsState state = base.graphicsState.Peek();
					double[] color = new double[state.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.FillColor = color;
				}
				else if (op == PdfContentStreamOperatorType.SetMatrix)
				{
					// Concatenates the six operand values onto the current state's CTM; Multiply
					// receives false as its second argument.
					PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					base.graphicsState.Peek().CTM.Multiply(matrix, false);
				}
				else if (op == PdfContentStreamOperatorType.MoveToPoint)
				{
					propStoreInstance.RegisterView(doubleOperands[1], doubleOperands[2]);
				}
				else if (op == PdfContentStreamOperatorType.AddLineToPoint)
				{
					propStoreInstance.JoinReference(doubleOperands[1], doubleOperands[2]);
				}
				else if (op == PdfContentStreamOperatorType.AppendRectangle)
				{
					double x = doubleOperands[1];
					double y = doubleOperands[2];
					double width = doubleOperands[3];
					double height = doubleOperands[4];
					// The rectangle becomes a closed subpath of four points. With x=10, y=20,
					// w=30, h=40 they are (10,20), (40,20), (40,60), (10,60), followed by a close
					// and then ViewComponent back at (10,20).
					propStoreInstance.RegisterView(x, y);
					propStoreInstance.JoinReference(x + width, y);
					propStoreInstance.JoinReference(x + width, y + height);
					propStoreInstance.JoinReference(x, y + height);
					propStoreInstance.QuoteBitmap();
					propStoreInstance.ViewComponent(x, y);
				}
				else if (op == PdfContentStreamOperatorType.AppendCurveToBezier)
				{
					// The curve variants pass six or four operand values straight to the path;
					// which control point is duplicated depends on the operator.
					propStoreInstance.SaveDockingPane(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
				}
				else if (op == PdfContentStreamOperatorType.AppendCurveToBezierFinalPointDuplicated)
				{
					propStoreInstance.SplitTextFile(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
				}
				else if (op == PdfContentStreamOperatorType.AppendCurveToBezierFirstPointDuplicated)
				{
					propStoreInstance.BuildSymbol(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
				}
				else if (op == PdfContentStreamOperatorType.CloseSubpath)
				{
					propStoreInstance.QuoteBitmap();
				}
				else if (op == PdfContentStreamOperatorType.EndPath)
				{
					// Ending a path without painting still applies a waiting clip, and it is
					// applied before ResetPath empties the shared path.
					if (parentHandler != null)
					{
						timerAvailable(parentHandler, base.graphicsState.Peek() as PdfRenderingGraphicsState, colorInitialized, false);
						parentHandler = null;
					}
					ResetPath();
				}
				else if (op == PdfContentStreamOperatorType.SetLineWidth)
				{
					base.graphicsState.Peek().LineWidth = doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.SetLineJoin)
				{
					base.graphicsState.Peek().LineJoin = (PdfLineJoin)(int)doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.SetLineCap)
				{
					base.graphicsState.Peek().LineCap = (PdfLineCap)(int)doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.SetLineDash)
				{
					PdfGraphicsState state = base.graphicsState.Peek();
					state.DashPhase = doubleOperands[1];
					// The dash array operand is converted through DeviceScope.DisposeStore; the
					// phase comes from doubleOperands[1].
					state.DashPattern = DeviceScope.DisposeStore(objectOperands[0] as PdfCosArray);
				}
				else if (op == PdfContentStreamOperatorType.StrokePath)
				{
					// When content is visible, the path is painted first and the waiting clip
					// applied second, both before ResetPath clears the path they share. When
					// content is hidden, the clip is dropped along with the path.
					if (currentValues)
					{
						propStoreToken(propStoreInstance, base.graphicsState.Peek() as PdfRenderingGraphicsState, false);
						if (parentHandler != null)
						{
							timerAvailable(parentHandler, base.graphicsState.Peek() as PdfRenderingGraphicsState, colorInitialized, false);
							parentHandler = null;
						}
					}
					ResetPath();
				}
				else if (op == PdfContentStreamOperatorType.CloseAndStrokePath)
				{
					if (currentValues)
					{
						// Closes the subpath before stroking, unlike the plain stroke operator
						// above.
						propStoreInstance.QuoteBitmap();
						propStoreToken(propStoreInstance, base.graphicsState.Peek() as PdfRenderingGraphicsState, false);
						if (parentHandler != null)
						{
							timerAvailable(parentHandler, base.graphicsState.Peek() as PdfRenderingGraphicsState, colorInitialized, false);
							parentHandler = null;
						}
					}
					ResetPath();
				}
				else if (op == PdfContentStreamOperatorType.CloseAndFillPathEOR || op == PdfContentStreamOperatorType.FillPathEOR)
				{
					if (currentValues)
					{
						// The fill mode passed here is whatever this branch names; the callback
						// decides how to use it.
						managerCache(propStoreInstance, base.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.FillPath, false);
						if (parentHandler != null)
						{
							timerAvailable(parentHandler, base.graphicsState.Peek() as PdfRenderingGraphicsState, colorInitialized, false);
							parentHandler = null;
						}
					}
					ResetPath();
				}
				else if (op == PdfContentStreamOperatorType.CloseAndFillPath)
				{
					if (currentValues)
					{
						managerCache(propStoreInstance, base.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.FillPathEOR, false);
						if (parentHandler != null)
						{
							timerAvailable(parentHandler, base.graphicsState.Peek() as PdfRenderingGraphicsState, colorInitialized, false);
							parentHandler = null;
						}
					}
					ResetPath();
				}
				else if (op == PdfContentStreamOperatorType.CloseAndFillStrokePathEOR)
				{
					if (currentValues)
					{
						// Closes the subpath and then fills and strokes in a single callback,
						// followed by the usual clip handling.
						propStoreInstance.QuoteBitmap();
						firstSession(propStoreInstance, base.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.FillPath, false);
						if (parentHandler != null)
						{
							timerAvailable(parentHandler, base.graphicsState.Peek() as PdfRenderingGraphicsState, colorInitialized, false);
							parentHandler = null;
						}
					}
					ResetPath();
				}
				else if (op == PdfContentStreamOperatorType.CloseAndFillStrokePath)
				{
					if (currentValues)
					{
						propStoreInstance.QuoteBitmap();
						firstSession(propStoreInstance, base.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.FillPathEOR, false);
						if (parentHandler != null)
						{
							timerAvailable(parentHandler, base.graphicsState.Peek() as PdfRenderingGraphicsState, colorInitialized, false);
							parentHandler = null;
						}
					}
					ResetPath();
				}
				else if (op == PdfContentStreamOperatorType.FillStrokePathEOR)
				{
					if (currentValues)
					{
						firstSession(propStoreInstance, base.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.FillPath, false);
						if (parentHandler != null)
						{
							timerAvailable(parentHandler, base.graphicsState.Peek() as PdfRenderingGraphicsState, colorInitialized, false);
							parentHandler = null;
						}
					}
					ResetPath();
				}
				else if (op == PdfContentStreamOperatorType.FillStrokePath)
				{
					if (currentValues)
					{
						firstSession(propStoreInstance, base.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.FillPathEOR, false);
						if (parentHandler != null)
						{
							timerAvailable(parentHandler, base.graphicsState.Peek() as PdfRenderingGraphicsState, colorInitialized, false);
							parentHandler = null;
						}
					}
					ResetPath();
				}
				else if (op == PdfContentStreamOperatorType.ClipPath)
				{
					// A path of exactly two points whose first operator code is 0 is not recorded
					// as a clip; the method returns and the path is left unchanged.
					if (propStoreInstance.PointsCount == 2 && 0 == propStoreInstance.Operators[propStoreInstance.OperatorsStart])
					{
						return;
					}
					// The clip only takes effect later, at the next painting or end-path operator,
					// where timerAvailable receives it along with this fill mode.
					parentHandler = propStoreInstance;
					colorInitialized = PdfFillMode.FillPath;
				}
				else if (op == PdfContentStreamOperatorType.ClipPathEOR)
				{
					if (propStoreInstance.PointsCount == 2 && 0 == propStoreInstance.Operators[propStoreInstance.OperatorsStart])
					{
						return;
					}
					parentHandler = propStoreInstance;
					colorInitialized = PdfFillMode.FillPathEOR;
				}
				else if (op == PdfContentStreamOperatorType.PaintShading)
				{
					if (currentValues)
					{
						PdfCosName shadingName = objectOperands[0] as PdfCosName;
						// Resolves the named shading resource; the shading uses a copy of the
						// current CTM because it is not a pattern.
						GraphicShading shading = CreateShading(base.graphicsState.Peek(), shadingName);
						firstAddress(shading, base.graphicsState.Peek() as PdfRenderingGraphicsState);
					}
				}
				else if (op == PdfContentStreamOperatorType.DrawXObject)
				{
					// Hidden content skips the XObject completely, including the lookup, so no
					// error is raised for a missing resource inside a hidden layer.
					if (!currentValues)
					{
						return;
					}
					PdfCosName xObjectName = objectOperands[0] as PdfCosName;
					PdfCosObject xObjectResource = (base.context as PdfContentStreamContainer).GetXObjectResource(xObjectName);
					if (xObjectResource != null)
					{
						PdfCosStream xObjectStream = xObjectResource as PdfCosStream;
						if (xObjectStream == null)
						{
							// This error switch, and the similar ones below, work the same way:
							// every mode except ThrowExceptionForAnyErrors records the error, and
							// of those only IgnoreAllErrors then throws.
							// ThrowExceptionForAnyErrors throws without recording.
							switch (currentNames)
							{
							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
							{
								PdfRenderingError error = new PdfRenderingError(childSession, PdfRenderingErrorType.InvalidObjectType, "XObject " + xObjectName.Value + " is not a stream object");
								query.Add(error);
								if (currentNames == PdfRenderingErrorHandling.IgnoreAllErrors)
								{
									throw new PdfInvalidDataException(error.Message);
								}
								break;
							}
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException("XObject " + xObjectName.Value + " is not a stream object");
							}
							return;
						}
						// Missing or empty stream data is reported, but processing goes on to the
						// subtype check below rather than returning.
						if (xObjectStream.InternalStream == null || xObjectStream.InternalStream.Length == 0)
						{
							switch (currentNames)
							{
							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
							{
								PdfRenderingError error = new PdfRenderingError(childSession, PdfRenderingErrorType.MissingImageData, "Missing data for XObject " + xObjectName.Value);
								query.Add(error);
								if (currentNames == PdfRenderingErrorHandling.IgnoreAllErrors)
								{
									throw new PdfInvalidDataException(error.Message);
								}
								break;
							}
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException("Missing data for XObject " + xObjectName.Value);
							}
						}
						PdfCosName subtype = xObjectStream[PdfNames.Subtype] as PdfCosName;
						if (subtype != null)
						{
							if (subtype.Value == "/Image")
							{
								// Decodes the image using the shared decoder context; a null image
								// or image stream is treated as undecodable data.
								PdfVisualImage image = PdfImageDecoder.Decode(xObjectStream, true, true, false, currentGenerator);
								if (image != null && image.ImageStream != null)
								{
									if (image.IsImageMask)
									{
										handlerMap(new GraphicImage(new ImageRenderingSurface(image, true)), base.graphicsState.Peek() as PdfRenderingGraphicsState);
									}
									else
									{
										categoryCache(new GraphicImage(new ImageRenderingSurface(image, false)), base.graphicsState.Peek() as PdfRenderingGraphicsState);
									}
								}
								else
								{
									switch (currentNames)
									{
									case PdfRenderingErrorHandling.ThrowException:
									case PdfRenderingErrorHandling.IgnorePageContentErrors:
									case PdfRenderingErrorHandling.IgnoreAllErrors:
									case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
									case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
									{
										PdfRenderingError error = new PdfRenderingError(childSession, PdfRenderingErrorType.MissingImageData, "Data for XObject " + xObjectName.Value + " could not be decoded");
										query.Add(error);
										if (currentNames == PdfRenderingErrorHandling.IgnoreAllErrors)
										{
											throw new PdfInvalidDataException(error.Message);
										}
										break;
									}
									case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
										throw new PdfInvalidDataException("Data for XObject " + xObjectName.Value + " could not be decoded");
									}
								}
							}
							else if (subtype.Value == "/Form")
							{
								// Parent is set to the current container only while the form
								// callback runs and is set to null afterwards, so the stream does
								// not keep it.
								xObjectStream[PdfNames.Parent] = (base.context as PdfContentStreamContainer).ContentStreamContainer;
								outputAvailable(xObjectStream, base.graphicsState.Peek() as PdfRenderingGraphicsState, false);
								xObjectStream[PdfNames.Parent] = null;
							}
						}
					}
					else
					{
						switch (currentNames)
						{
						case PdfRenderingErrorHandling.ThrowException:
						case PdfRenderingErrorHandling.IgnorePageContentErrors:
						case PdfRenderingErrorHandling.IgnoreAllErrors:
						case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
						case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						{
							PdfRenderingError error = new PdfRenderingError(childSession, PdfRenderingErrorType.MissingObject, "XObject " + xObjectName.Value + " could not be found");
							query.Add(error);
							if (currentNames == PdfRenderingErrorHandling.IgnoreAllErrors)
							{
								throw new PdfInvalidDataException(error.Message);
							}
							break;
						}
						case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
							throw new PdfInvalidDataException("XObject " + xObjectName.Value + " could not be found");
						}
					}
				}
				else if (op == PdfContentStreamOperatorType.DrawInlineImage)
				{
					// The inline image is decoded before the visibility check, so it is decoded
					// even when hidden content skips the drawing.
					PdfVisualImage inlineImage = HandleInlineImage(base.context as PdfContentStreamContainer, null, true, currentGenerator);
					if (!currentValues)
					{
						return;
					}
					if (inlineImage != null && inlineImage.ImageStream != null)
					{
						if (inlineImage.IsImageMask)
						{
							handlerMap(new GraphicImage(new ImageRenderingSurface(inlineImage, true)), base.graphicsState.Peek() as PdfRenderingGraphicsState);
						}
						else
						{
							categoryCache(new GraphicImage(new ImageRenderingSurface(inlineImage, false)), base.graphicsState.Peek() as PdfRenderingGraphicsState);
						}
					}
					else
					{
						switch (currentNames)
						{
						case PdfRenderingErrorHandling.ThrowException:
						case PdfRenderingErrorHandling.IgnorePageContentErrors:
						case PdfRenderingErrorHandling.IgnoreAllErrors:
						case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
						case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						{
							PdfRenderingError error = new PdfRenderingError(childSession, PdfRenderingErrorType.MissingImageData, "Data for inline image could not be decoded");
							query.Add(error);
							if (currentNames == PdfRenderingErrorHandling.IgnoreAllErrors)
							{
								throw new PdfInvalidDataException(error.Message);
							}
							break;
						}
						case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
							throw new PdfInvalidDataException("Data for inline image could not be decoded");
						}
					}
				}
				else if (op == PdfContentStreamOperatorType.BeginTextObject)
				{
					PdfRenderingGraphicsState state = base.graphicsState.Peek() as PdfRenderingGraphicsState;
					// Each text object gets the next counter value; for example, the third BT in
					// content seeded with 5 stamps FreeDisk = 8.
					lineList++;
					state.FreeDisk = lineList;
					state.Tm = new PdfMatrix();
					// Tlm and Tm point to the same identity matrix here until a later text
					// operator gives Tm its own copy.
					state.Tlm = state.Tm;
					state.SelectTeltanex = new PdfMatrix();
				}
				else if (op == PdfContentStreamOperatorType.EndTextObject)
				{
					PdfRenderingGraphicsState state = base.graphicsState.Peek() as PdfRenderingGraphicsState;
					// A text clip built up during the object is handed on once at ET as fill mode
					// with the text flag true, then cleared.
					if (state.SelectTextFile != null)
					{
						timerAvailable(state.SelectTextFile, state, PdfFillMode.FillPath, true);
						state.SelectTextFile = null;
					}
				}
				else if (op == PdfContentStreamOperatorType.SetTextMatrix)
				{
					PdfMatrix textMatrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					PdfRenderingGraphicsState state = base.graphicsState.Peek() as PdfRenderingGraphicsState;
					state.Tm = textMatrix;
					// Tm and Tlm share the new matrix, while the glyph position matrix
					// SelectTeltanex gets its own copy so that advancing glyphs does not move the
					// line matrix.
					state.Tlm = textMatrix;
					state.SelectTeltanex = new PdfMatrix(textMatrix);
				}
				else if (op == PdfContentStreamOperatorType.SetTextRenderingMode)
				{
					base.graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)(int)doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.SetHorizontalScaling)
				{
					// The operand is a percentage, so 100 gives 1.0 and 50 gives 0.5.
					base.graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100.0;
				}
				else if (op == PdfContentStreamOperatorType.SetTextRise)
				{
					base.graphicsState.Peek().TextRise = doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.SetCharacterSpace)
				{
					base.graphicsState.Peek().CharacterSpacing = doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.SetWordSpace)
				{
					base.graphicsState.Peek().WordSpacing = doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.SetLeading)
				{
					base.graphicsState.Peek().TextLeading = doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.MoveTextPosition)
				{
					PdfRenderingGraphicsState state = base.graphicsState.Peek() as PdfRenderingGraphicsState;
					// Translating Tlm moves the line start; Tm and the glyph position are then
					// reset to copies of it.
					state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
					state.Tm = new PdfMatrix(state.Tlm);
					state.SelectTeltanex = new PdfMatrix(state.Tlm);
				}
				else if (op == PdfContentStreamOperatorType.MoveToNextLine)
				{
					PdfRenderingGraphicsState state = base.graphicsState.Peek() as PdfRenderingGraphicsState;
					// Like Td, but it also sets the leading to minus ty, so "0 -14 TD" stores a
					// leading of 14.
					state.TextLeading = 0.0 - doubleOperands[2];
					state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
					state.Tm = new PdfMatrix(state.Tlm);
					state.SelectTeltanex = new PdfMatrix(state.Tlm);
				}
				else if (op == PdfContentStreamOperatorType.MoveToStartOfNextLine)
				{
					PdfRenderingGraphicsState state = base.graphicsState.Peek() as PdfRenderingGraphicsState;
					// Moves down by the leading: a leading of 14 translates the line matrix by (0,
					// -14).
					state.Tlm.Translate(0.0, 0.0 - state.TextLeading);
					state.Tm = new PdfMatrix(state.Tlm);
					state.SelectTeltanex = new PdfMatrix(state.Tlm);
				}
				else if (op == PdfContentStreamOperatorType.SetFontSize)
				{
					PdfCosName fontName = objectOperands[0] as PdfCosName;
					double fontSize = doubleOperands[1];
					PdfRenderingGraphicsState state = base.graphicsState.Peek() as PdfRenderingGraphicsState;
					// Resolves the font first, then the size; if the font is missing, a substitute
					// is returned, and a null font makes later text operators draw nothing.
					state.EditCondition = LoadFont(state, fontName);
					state.FontSize = fontSize;
				}
				else if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowTextWithGlyphSpacing)
				{
					if (currentValues)
					{
						// Text is drawn only when visible, and the text position is then not
						// advanced, so later text on the line is not shifted by hidden text.
						DrawTextOperand(objectOperands[0]);
					}
				}
				else if (op == PdfContentStreamOperatorType.MoveOnNextLineAndShowText)
				{
					if (currentValues)
					{
						PdfRenderingGraphicsState state = base.graphicsState.Peek() as PdfRenderingGraphicsState;
						// The move to the next line happens only when visible, so under a hidden
						// layer the line matrix stays put.
						state.Tlm.Translate(0.0, 0.0 - state.TextLeading);
						state.Tm = new PdfMatrix(state.Tlm);
						state.SelectTeltanex = new PdfMatrix(state.Tlm);
						DrawTextOperand(objectOperands[0]);
					}
				}
				else if (op == PdfContentStreamOperatorType.MoveOnNextLineAndShowTextWithSpacing)
				{
					if (currentValues)
					{
						PdfRenderingGraphicsState state = base.graphicsState.Peek() as PdfRenderingGraphicsState;
						// The " operator takes word spacing from operand 1 and character spacing
						// from operand 2 before the move and draw.
						state.WordSpacing = doubleOperands[1];
						state.CharacterSpacing = doubleOperands[2];
						state.Tlm.Translate(0.0, 0.0 - state.TextLeading);
						state.Tm = new PdfMatrix(state.Tlm);
						state.SelectTeltanex = new PdfMatrix(state.Tlm);
						DrawTextOperand(objectOperands[0]);
					}
				}
				else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
				{
					string message = "Invalid token in page content stream";
					switch (currentNames)
					{
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidPageContentException(message);
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
					{
						PdfRenderingError error = new PdfRenderingError(childSession, PdfRenderingErrorType.InvalidPageContentToken, message);
						query.Add(error);
						// Only the two non-continue Ignore modes throw after recording; the
						// AndContinue modes go on with the next operator.
						if (currentNames == PdfRenderingErrorHandling.IgnoreAllErrors || currentNames == PdfRenderingErrorHandling.IgnorePageContentErrors)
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
		/// Copies the entries of a named ExtGState resource onto a state; a missing resource
		/// changes nothing. Each numeric key falls back to the state's current value, so absent
		/// entries leave the state as it was.
		/// </summary>
		private void ApplyExtendedGraphicsState(PdfCosName stateName, PdfGraphicsState state)
		{
			PdfCosDictionary graphicsStateResource = (base.context as PdfContentStreamContainer).GetGraphicsStateResource(stateName);
			if (graphicsStateResource != null)
			{
				state.LineWidth = graphicsStateResource.GetKeyValueAsNumber(PdfNames.LW, state.LineWidth);
				state.LineCap = (PdfLineCap)(int)graphicsStateResource.GetKeyValueAsNumber(PdfNames.LC, (double)(int)state.LineCap);
				state.LineJoin = (PdfLineJoin)(int)graphicsStateResource.GetKeyValueAsNumber(PdfNames.LJ, (double)(int)state.LineJoin);
				state.MiterLimit = graphicsStateResource.GetKeyValueAsNumber(PdfNames.ML, state.MiterLimit);
				state.FillAlpha = graphicsStateResource.GetKeyValueAsNumber(PdfNames.ca, state.FillAlpha);
				state.StrokeAlpha = graphicsStateResource.GetKeyValueAsNumber(PdfNames.CA, state.StrokeAlpha);
				PdfCosDictionary softMask = graphicsStateResource[PdfNames.SMask] as PdfCosDictionary;
				// A soft mask dictionary is built with the rendering flags, the name /None clears
				// the mask, and any other value leaves the current mask in place.
				if (softMask != null)
				{
					(state as PdfRenderingGraphicsState).TestBitmap = GraphicSoftMask.ToggleToolbar(softMask, activeTimer);
				}
				else
				{
					PdfCosName softMaskName = graphicsStateResource[PdfNames.SMask] as PdfCosName;
					if (softMaskName != null && softMaskName.Value == "/None")
					{
						(state as PdfRenderingGraphicsState).TestBitmap = null;
					}
				}
				dataPosition(state as PdfRenderingGraphicsState);
				try
				{
					// The blend mode name has its slash removed and is parsed ignoring case, so
					// "/Multiply" becomes Multiply and "/Compatible" becomes Normal. If no member
					// matches, Enum.Parse throws and the catch ends the method, so BlendMode stays
					// unchanged and namesCount is not invoked.
					string blendMode = graphicsStateResource.GetKeyValueAsString(PdfNames.BM, "/Normal");
					if (blendMode == "/Compatible")
					{
						blendMode = "/Normal";
					}
					state.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendMode.Substring(1), true);
					namesCount(state as PdfRenderingGraphicsState);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Looks up a named shading resource and builds it; a missing resource gives null.
		/// </summary>
		private GraphicShading CreateShading(PdfGraphicsState state, PdfCosName shadingName)
		{
			PdfCosDictionary shadingResource = (base.context as PdfContentStreamContainer).GetShadingResource(shadingName);
			return CreateShading(state, shadingResource);
		}

		/// <summary>
		/// Builds a shading from either a shading dictionary or a shading pattern dictionary. A
		/// dictionary with PatternType is treated as a pattern: its Matrix is read if it has at
		/// least six values, then its Shading entry is used. Null input, or a pattern without
		/// Shading, returns null.
		/// </summary>
		private GraphicShading CreateShading(PdfGraphicsState state, PdfCosDictionary shadingDictionary)
		{
			GraphicShading graphicShading = null;
			PdfMatrix patternMatrix = null;
			if (shadingDictionary != null)
			{
				if (shadingDictionary[PdfNames.PatternType] != null)
				{
					PdfCosArray matrixArray = shadingDictionary[PdfNames.Matrix] as PdfCosArray;
					if (matrixArray != null)
					{
						double[] values = DeviceScope.DisposeStore(matrixArray);
						if (values != null && values.Length >= 6)
						{
							patternMatrix = new PdfMatrix(values[0], values[1], values[2], values[3], values[4], values[5]);
						}
					}
					shadingDictionary = shadingDictionary[PdfNames.Shading] as PdfCosDictionary;
				}
				if (shadingDictionary != null)
				{
					graphicShading = GraphicShading.ToggleCondition(shadingDictionary, activeTimer);
				}
			}
			if (graphicShading != null)
			{
				// A pattern matrix becomes both Matrix and CTM, so the shading is placed in
				// pattern space. Without one, Matrix is the identity and CTM is a copy of the
				// state's current CTM.
				if (patternMatrix != null)
				{
					graphicShading.Matrix = patternMatrix;
					graphicShading.CTM = patternMatrix;
				}
				else
				{
					graphicShading.Matrix = new PdfMatrix();
					graphicShading.CTM = new PdfMatrix(state.CTM);
				}
			}
			return graphicShading;
		}

		/// <summary>
		/// Resolves a font resource name to a built font, checking the per-instance cache, then the
		/// shared cache by object number, then building a new one. A missing resource is reported
		/// according to the error mode and replaced with a synthesized Type1 Helvetica dictionary
		/// using WinAnsiEncoding.
		/// </summary>
		private ConditionTree LoadFont(PdfGraphicsState state, PdfCosName fontName)
		{
			ConditionTree font = null;
			string cacheKey = "F:" + fontName.Value;
			long objectNumber = 0L;
			PdfCosDictionary fontResource = (base.context as PdfContentStreamContainer).GetFontResource(fontName);
			if (fontResource == null)
			{
				string message = "Font " + fontName.Value + " cannot be found";
				switch (currentNames)
				{
				case PdfRenderingErrorHandling.ThrowException:
				case PdfRenderingErrorHandling.IgnorePageContentErrors:
				case PdfRenderingErrorHandling.IgnoreAllErrors:
				case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
				case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
				{
					PdfRenderingError error = new PdfRenderingError(this.childSession, PdfRenderingErrorType.MissingObject, message);
					query.Add(error);
					if (currentNames == PdfRenderingErrorHandling.IgnoreAllErrors)
					{
						throw new PdfInvalidPageContentException(message);
					}
					break;
				}
				case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
					throw new PdfInvalidPageContentException(message);
				}
				// The substitute dictionary has no object number, so objectNumber stays 0 and the
				// shared cache is neither read nor written for it.
				fontResource = new PdfCosDictionaryContainer();
				fontResource[PdfNames.Type] = PdfNames.Font;
				fontResource[PdfNames.Subtype] = PdfNames.Type1;
				fontResource[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
				fontResource[PdfNames.BaseFont] = new PdfCosName("/Helvetica");
			}
			else
			{
				PdfCosDictionaryContainer fontContainer = fontResource as PdfCosDictionaryContainer;
				if (fontContainer != null)
				{
					objectNumber = fontContainer.OriginalObjectNumber;
				}
			}
			// FontDictionary is set before the cache lookups, so it always reflects the resource
			// looked up now, even when the font itself comes from a cache.
			state.FontDictionary = fontResource;
			if (addressEnabled.ContainsKey(cacheKey))
			{
				font = (ConditionTree)addressEnabled[cacheKey];
			}
			else if (objectNumber != 0L && activeOutput.ContainsKey(objectNumber))
			{
				font = (ConditionTree)activeOutput[objectNumber];
			}
			else
			{
				PdfCosName subtype = fontResource[PdfNames.Subtype] as PdfCosName;
				PdfCosObject descendantFonts = fontResource[PdfNames.DescendantFonts];
				PdfCosObject charProcs = fontResource[PdfNames.CharProcs];
				if (subtype != null)
				{
					// Type0 fonts use DisposeStore and Type3 fonts use ToggleToolbar; every other
					// subtype, including unknown ones, uses PublishDatabase.
					if (subtype.Value == "/Type0")
					{
						font = ProjectAttribute.DisposeStore(fontResource, wrapperEnabled);
					}
					else if (subtype.Value == "/Type1")
					{
						font = ProjectAttribute.PublishDatabase(fontResource, wrapperEnabled);
					}
					else if (subtype.Value == "/MMType1")
					{
						font = ProjectAttribute.PublishDatabase(fontResource, wrapperEnabled);
					}
					else if (subtype.Value == "/TrueType")
					{
						font = ProjectAttribute.PublishDatabase(fontResource, wrapperEnabled);
					}
					else if (subtype.Value == "/Type3")
					{
						font = ProjectAttribute.ToggleToolbar(fontResource);
					}
					else
					{
						font = ProjectAttribute.PublishDatabase(fontResource, wrapperEnabled);
					}
				}
				else if (charProcs != null)
				{
					font = ProjectAttribute.ToggleToolbar(fontResource);
				}
				else if (descendantFonts != null)
				{
					font = ProjectAttribute.DisposeStore(fontResource, wrapperEnabled);
				}
				else
				{
					font = ProjectAttribute.PublishDatabase(fontResource, wrapperEnabled);
				}
				// Only fonts that were built are cached, so a null result is tried again on the
				// next lookup.
				if (font != null)
				{
					addressEnabled[cacheKey] = font;
					if (objectNumber != 0L)
					{
						activeOutput[objectNumber] = font;
					}
				}
			}
			return font;
		}

		/// <summary>
		/// Collects glyph records for a Tj or TJ operand into a new list on the state. Nothing
		/// happens without a current font. Once the operand is done, the callback receives the
		/// state and ReplaceDockingPane is called on the path.
		/// </summary>
		private void DrawTextOperand(PdfCosObject operand)
		{
			PdfRenderingGraphicsState state = base.graphicsState.Peek() as PdfRenderingGraphicsState;
			if (state.EditCondition != null)
			{
				state.DetachXmlFile = new List<GlyphDisplayContext>();
				if (operand.Type == PdfCosObjectType.Array)
				{
					PdfCosArray items = operand as PdfCosArray;
					for (int i = 0; i < items.Length; i++)
					{
						if (items[i].Type == PdfCosObjectType.String)
						{
							DrawString(state, (PdfCosString)items[i]);
						}
						else if (items[i].Type == PdfCosObjectType.Number)
						{
							// A TJ number moves the position by minus n/1000 of the font size; at
							// size 12, -250 moves forward by 3 and 250 moves back by 3.
							AdvanceTextPosition(state, (0.0 - ((PdfCosNumber)items[i]).Value) * state.FontSize * 0.001);
						}
					}
				}
				else if (operand.Type == PdfCosObjectType.String)
				{
					PdfCosString text = operand as PdfCosString;
					DrawString(state, text);
				}
				messageHandle(state);
				propStoreInstance.ReplaceDockingPane();
			}
		}

		/// <summary>
		/// Walks the string's bytes using the font's decoder: ClearOutline returns a character code
		/// and how many bytes it used, and the loop moves on by that many bytes. Because of this,
		/// the loop only ends if every length is positive.
		/// </summary>
		private void DrawString(PdfRenderingGraphicsState state, PdfCosString text)
		{
			byte[] bytes = text.BinaryValue;
			int offset = 0;
			int charCode = 0;
			int length = 0;
			for (int code = -1; offset < bytes.Length; offset += length)
			{
				charCode = state.EditCondition.CloneControl.ClearOutline(bytes, offset, out length);
				code = state.EditCondition.CloneControl.ClearDatabase(charCode);
				// A negative mapped code draws nothing, but word spacing can still apply.
				if (code >= 0)
				{
					DrawGlyph(state, code);
				}
				// Word spacing applies only to the single-byte code 32, so a two-byte code with
				// value 32 gets none.
				if (32 == charCode && 1 == length)
				{
					AdvanceTextPosition(state, state.WordSpacing);
				}
			}
		}

		/// <summary>
		/// Moves the glyph position matrix along the writing direction. Horizontal fonts scale the
		/// distance, so 3 at 50% scaling moves 1.5; vertical fonts move along y without scaling.
		/// </summary>
		private void AdvanceTextPosition(PdfRenderingGraphicsState state, double distance)
		{
			if (state.EditCondition.OrderConnection)
			{
				state.SelectTeltanex.Translate(distance * state.HorizontalScaling, 0.0);
			}
			else
			{
				state.SelectTeltanex.Translate(0.0, distance);
			}
		}

		/// <summary>
		/// Places one glyph: it builds the glyph matrix from the position matrix and the font size,
		/// records the glyph index and origin, attaches a vector outline when one is built, and
		/// then advances the position. Vertical fonts are shifted to their origin first and put
		/// back afterwards.
		/// </summary>
		private void DrawGlyph(PdfRenderingGraphicsState state, int code)
		{
			// Size 10, 100% scaling and a rise of 2 give the matrix (10, 0, 0, 10, 0, 2).
			PdfMatrix fontMatrix = new PdfMatrix(state.FontSize * state.HorizontalScaling, 0.0, 0.0, state.FontSize, 0.0, state.TextRise);
			int glyphIndex = state.EditCondition.ConnectDirectory(code);
			PdfMatrix savedMatrix = null;
			if (!state.EditCondition.OrderConnection)
			{
				savedMatrix = new PdfMatrix(state.SelectTeltanex);
				// For vertical writing, log[3] and log[4] hold the origin in thousandths of a
				// unit; 500 at size 10 shifts the position back by 5.
				state.EditCondition.SortNode(code, log);
				double originX = log[3] * 0.001;
				double originY = log[4] * 0.001;
				double offsetX = originX * state.FontSize;
				double offsetY = originY * state.FontSize;
				state.SelectTeltanex.Translate(0.0 - offsetX, 0.0 - offsetY);
			}
			PdfMatrix glyphMatrix = new PdfMatrix(state.SelectTeltanex);
			glyphMatrix.Multiply(fontMatrix);
			// The first glyph of a list stores its matrix with translation removed as CleanDrive,
			// keeping only the scale and rotation of the run.
			if (state.DetachXmlFile.Count == 0)
			{
				state.CleanDrive = new PdfMatrix(glyphMatrix);
				state.CleanDrive.TX = 0.0;
				state.CleanDrive.TY = 0.0;
			}
			GlyphDisplayContext glyphDisplayContext = new GlyphDisplayContext();
			glyphDisplayContext.GlyphIndex = glyphIndex;
			glyphDisplayContext.X = glyphMatrix.TX;
			glyphDisplayContext.Y = glyphMatrix.TY;
			state.DetachXmlFile.Add(glyphDisplayContext);
			state.EditCondition.SelectBitmap(code, log);
			// log[2] is the glyph width from SelectBitmap, in thousandths of the font size.
			double glyphWidth = log[2];
			if (state.EditCondition.HideView.BuildStream.CloseEditor != NetworkResolver.activeTimer)
			{
				// A space with glyph index 0 in WinAnsiEncoding gets no vector outline.
				if (code != 32 || glyphIndex != 0 || !(state.EditCondition.CloneControl.QuoteBitmap == "/WinAnsiEncoding"))
				{
					// Fonts whose BaseFont is /Symbol pass a width of 0 to the outline builder.
					if (state.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == "/Symbol")
					{
						glyphWidth = 0.0;
					}
					propStoreInstance.ReplaceDockingPane();
					GlyphDefinition vectorGlyph = state.EditCondition.HideView.BuildStream.ExtractAddin(glyphIndex, state.EditCondition, glyphWidth, propStoreInstance);
					glyphDisplayContext.VectorGlyph = vectorGlyph;
				}
			}
			if (state.EditCondition.OrderConnection)
			{
				// Horizontal advance is (width/1000 × size + character spacing) × scaling; width
				// 500, size 12, spacing 1 and scaling 1 give 7.
				double advance = (log[2] * 0.001 * state.FontSize + state.CharacterSpacing) * state.HorizontalScaling;
				state.SelectTeltanex.Translate(advance, 0.0);
			}
			else
			{
				// Vertical advance uses the width that SortNode writes into log[2], and starts
				// from the matrix saved before the origin shift, so the shift is undone.
				state.EditCondition.SortNode(code, log);
				double advance = log[2] * 0.001 * state.FontSize + state.CharacterSpacing;
				state.SelectTeltanex = savedMatrix;
				state.SelectTeltanex.Translate(0.0, advance);
			}
		}

		/// <summary>
		/// Decides whether an optional content dictionary is visible for a target. Without an
		/// optional content dictionary, and for any type other than /OCG or /OCMD, the answer is
		/// true.
		/// </summary>
		internal bool SearchQueue(PdfCosDictionary properties, PdfLayerRenderTarget target)
		{
			bool visible = true;
			if (activeGenerator != null)
			{
				string type = properties.GetKeyValueAsString(PdfNames.Type, "");
				if (type == "/OCG")
				{
					visible = IsGroupVisible(properties, target);
				}
				else if (type == "/OCMD")
				{
					// OCGs can be an array or a single dictionary; the single dictionary is
					// wrapped in an array so both go through the same policy code.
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
						bool[] states = new bool[groups.Length];
						for (int i = 0; i < groups.Length; i++)
						{
							states[i] = IsGroupVisible(groups[i] as PdfCosDictionary, target);
						}
						// The policy defaults to /AnyOn. For states [true, false], AllOn gives
						// false, AnyOn true, AllOff false and AnyOff true. An empty array gives
						// true, false, true and false. An unrecognized policy leaves visible true.
						string policy = properties.GetKeyValueAsString(PdfNames.P, "/AnyOn");
						switch (policy)
						{
						case "/AllOn":
							visible = true;
							for (int j = 0; j < states.Length; j++)
							{
								visible &= states[j];
							}
							break;
						case "/AnyOn":
							visible = false;
							for (int k = 0; k < states.Length; k++)
							{
								visible |= states[k];
							}
							break;
						case "/AllOff":
							visible = false;
							for (int l = 0; l < states.Length; l++)
							{
								visible |= states[l];
							}
							visible = !visible;
							break;
						case "/AnyOff":
							visible = true;
							for (int m = 0; m < states.Length; m++)
							{
								visible &= states[m];
							}
							visible = !visible;
							break;
						}
					}
				}
			}
			return visible;
		}

		/// <summary>
		/// Works out one group's visibility. The custom ViewState value gives the starting point,
		/// and a missing value means hidden. The Usage View state can override it, and then the
		/// Print or Export state for those targets. Later checks win, so View /ON followed by Print
		/// /OFF under the Print target is hidden.
		/// </summary>
		private bool IsGroupVisible(PdfCosDictionary group, PdfLayerRenderTarget target)
		{
			if (target == PdfLayerRenderTarget.None)
			{
				return true;
			}
			bool visible = group.GetKeyValueAsString(PdfCustomNames.ViewState, "") == "/ON";
			PdfCosDictionary usage = group[PdfNames.Usage] as PdfCosDictionary;
			if (usage != null)
			{
				PdfCosDictionary view = usage[PdfNames.View] as PdfCosDictionary;
				if (view != null)
				{
					string viewState = view.GetKeyValueAsString(PdfNames.ViewState, "");
					if (viewState == "/ON")
					{
						visible = true;
					}
					else if (viewState == "/OFF")
					{
						visible = false;
					}
				}
				// Only the Print and Export targets check a further usage entry; for any other
				// target the View result stands.
				switch (target)
				{
				case PdfLayerRenderTarget.Print:
				{
					PdfCosDictionary print = usage[PdfNames.Print] as PdfCosDictionary;
					if (print != null)
					{
						string printState = print.GetKeyValueAsString(PdfNames.PrintState, "");
						if (printState == "/ON")
						{
							visible = true;
						}
						else if (printState == "/OFF")
						{
							visible = false;
						}
					}
					break;
				}
				case PdfLayerRenderTarget.Export:
				{
					PdfCosDictionary export = usage[PdfNames.Export] as PdfCosDictionary;
					if (export != null)
					{
						string exportState = export.GetKeyValueAsString(PdfNames.ExportState, "");
						if (exportState == "/ON")
						{
							visible = true;
						}
						else if (exportState == "/OFF")
						{
							visible = false;
						}
					}
					break;
				}
				}
			}
			return visible;
		}
	}
}
