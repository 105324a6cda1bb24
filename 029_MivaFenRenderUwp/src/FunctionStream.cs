/*
 * Interprets a PDF content stream one operator at a time for rendering. HandleOperator overrides
 * PdfContentParser and receives each parsed operator. It updates a stack of
 * PdfRenderingGraphicsState objects, builds the current path and tracks the text matrices. It also
 * resolves fonts, shadings, patterns, XObjects and optional-content visibility. Drawing goes out
 * through delegate fields such as valuesHandle, captionCount, pathHeader, childPropStore,
 * pathInstance, lastWrapper, lineInstance and reason, each invoked without a null check.
 * Marked-content visibility gates painting but not state changes. Errors are thrown or appended to
 * a shared list according to the current PdfRenderingErrorHandling mode.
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
using MivaFen.Internal;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	internal partial class FunctionStream : PdfContentParser
	{
		/// <summary>
		/// Operator count given at construction; it is stored as the first value of every
		/// PdfRenderingError this instance records.
		/// </summary>
		private int keywordsToken;
		/// <summary>
		/// Pool of graphics states released by restore operations; LoadFile takes states from here
		/// before allocating new ones.
		/// </summary>
		private Stack<PdfRenderingGraphicsState> idInitialized;
		/// <summary>
		/// Caller-owned error list; every recorded error is appended here, whether or not an
		/// exception follows.
		/// </summary>
		private List<PdfRenderingError> pathAvailable;
		private bool handler;
		/// <summary>
		/// Passed unchanged to the soft-mask and shading builders.
		/// </summary>
		private int nodeMap;
		/// <summary>
		/// Optional-content properties; when null, ViewConfig treats every group as visible.
		/// </summary>
		private PdfCosDictionary wrapperAvailable;
		/// <summary>
		/// Layer target; the value None turns off all marked-content tracking in HandleOperator, so
		/// visibility then stays true.
		/// </summary>
		private PdfLayerRenderTarget childGenerator;
		/// <summary>
		/// One visibility flag per open marked-content section, innermost on top.
		/// </summary>
		private Stack<bool> filterCollection;
		/// <summary>
		/// Current visibility; painting operators, shading fills, XObjects, inline images and text
		/// showing are skipped while it is false.
		/// </summary>
		private bool optionsList;
		/// <summary>
		/// Random GUID string generated for each instance in both constructors.
		/// </summary>
		private string rootCategory;
		/// <summary>
		/// Scratch buffer of 64 values that the font's EditBitmap and InsertStub fill; EditDrive
		/// reads entries 2, 3 and 4 right after each fill, so those calls must keep their order.
		/// </summary>
		private double[] messageEnabled;
		/// <summary>
		/// Current path under construction; path operators append to it and QuoteTemplate resets it
		/// after each painting operator.
		/// </summary>
		private ExtensibleGraphicPath dataLength;
		/// <summary>
		/// Pending clip set by EW or EWStar; it refers to the same object as dataLength, so it must
		/// be consumed before QuoteTemplate resets that path.
		/// </summary>
		private ExtensibleGraphicPath firstLine;
		/// <summary>
		/// Fill rule recorded together with the pending clip.
		/// </summary>
		private PdfFillMode previousManager;
		/// <summary>
		/// Exposed as RemoveQueue; the second constructor seeds it from the source state's
		/// ClipDepth.
		/// </summary>
		private int previousUri;
		/// <summary>
		/// Counter of text objects begun; each BeginTextObject increments it and writes the value
		/// into SplitToolbar.
		/// </summary>
		private int colorList;
		protected PdfImageDecoderContext childUri;
		/// <summary>
		/// Error mode consulted by every error branch; both constructors default it to
		/// IgnorePageContentErrors, which records an error and then throws.
		/// </summary>
		private PdfRenderingErrorHandling currentUrl;
		internal PdfFontSubstitution userDataCache;
		/// <summary>
		/// The delegate fields below are called directly, so each one an incoming operator uses
		/// must be assigned before that operator arrives.
		/// </summary>
		internal AddinHelper valuesHandle;
		internal VectorHelper captionCount;
		internal FunctionScope pathHeader;
		internal AssistantDictionary childPropStore;
		internal Options containerMap;
		internal ContextLoader colorSet;
		internal TreeNodeTree addressCache;
		internal FileToken keywordsID;
		internal OptionsSerializer firstName;
		internal ImageLayout pathInstance;
		internal ImageLayout lastWrapper;
		internal VectorScope lineInstance;
		internal NetworkStack reason;
		internal ConnectionConverter previousValues;
		private Dictionary<string, PdfColorSpace> currentCaption;
		/// <summary>
		/// Font cache for this instance, keyed by "F:" plus the resource name.
		/// </summary>
		private Dictionary<string, object> colorHeader;
		/// <summary>
		/// Font cache supplied through the constructor and keyed by the font dictionary's original
		/// object number, so any instance given the same dictionary can reuse a resolved font.
		/// </summary>
		private Dictionary<long, object> rootUri;
		/// <summary>
		/// Starts from a new default graphics state and zeroes the clip depth and text-object
		/// counter.
		/// </summary>
		internal FunctionStream(Dictionary<long, object> FontCache, int OperatorCount, List<PdfRenderingError> Errors,
			byte[] Page, ExtensibleGraphicPath Path, PdfLayerRenderTarget LayerRenderTarget, PdfCosDictionary OCProperties,
			bool ContextStackEmpty, int InversionDepth)
			: base(null, Page)
		{
			rootCategory = Guid.NewGuid().ToString();
			// Replaces the top of the inherited graphicsState stack with a new default state.
			graphicsState.Pop();
			graphicsState.Push(new PdfRenderingGraphicsState());

			// A supplied path is reused after EditOptions is called on it; otherwise a new empty
			// path is created.
			if (Path == null)
			{
				this.dataLength = new ExtensibleGraphicPath();
			}
			else
			{
				this.dataLength = Path;
				this.dataLength.EditOptions();
			}

			currentCaption = new Dictionary<string, PdfColorSpace>();
			colorHeader = new Dictionary<string, object>();
			rootUri = FontCache;

			messageEnabled = new double[64];
			previousUri = 0;
			colorList = 0;
			currentUrl = PdfRenderingErrorHandling.IgnorePageContentErrors;

			this.keywordsToken = OperatorCount;
			this.pathAvailable = Errors;
			this.childGenerator = LayerRenderTarget;
			this.wrapperAvailable = OCProperties;
			// Marked-content tracking starts with an empty stack and everything visible.
			this.filterCollection = new Stack<bool>();
			this.optionsList = true;
			this.handler = ContextStackEmpty;
			this.idInitialized = new Stack<PdfRenderingGraphicsState>();
			this.nodeMap = InversionDepth;
		}

		/// <summary>
		/// Starts from a state filled from the given graphics state and carries over its ClipDepth
		/// and SplitToolbar, so clip depth and text-object numbering continue from that state.
		/// </summary>
		internal FunctionStream(PdfRenderingGraphicsState graphicsState, Dictionary<long, object> FontCache, int OperatorCount,
			List<PdfRenderingError> Errors, byte[] Page, ExtensibleGraphicPath Path, PdfLayerRenderTarget LayerRenderTarget, PdfCosDictionary OCProperties,
			bool ContextStackEmpty, int InversionDepth)
			: base(null, graphicsState, Page)
		{
			// Created first because LoadFile, called a few lines below, reads this pool's Count
			// and would fail on a null stack.
			idInitialized = new Stack<PdfRenderingGraphicsState>();

			rootCategory = Guid.NewGuid().ToString();
			var gs = this.graphicsState.Pop();
			// Pushes a separate state object filled from the caller's state rather than the
			// caller's object itself.
			this.graphicsState.Push(LoadFile(graphicsState));

			if (Path == null)
			{
				this.dataLength = new ExtensibleGraphicPath();
			}
			else
			{
				this.dataLength = Path;
				this.dataLength.EditOptions();
			}

			currentCaption = new Dictionary<string, PdfColorSpace>();
			colorHeader = new Dictionary<string, object>();
			rootUri = FontCache;

			messageEnabled = new double[64];
			previousUri = graphicsState.ClipDepth;
			colorList = graphicsState.SplitToolbar;
			currentUrl = PdfRenderingErrorHandling.IgnorePageContentErrors;

			this.keywordsToken = OperatorCount;
			this.pathAvailable = Errors;
			this.childGenerator = LayerRenderTarget;
			this.wrapperAvailable = OCProperties;
			this.filterCollection = new Stack<bool>();
			this.optionsList = true;
			this.handler = ContextStackEmpty;
			this.nodeMap = InversionDepth;
		}

		/// <summary>
		/// Read-write access to the clip depth and text-object counter fields.
		/// </summary>
		internal int RemoveQueue { get { return previousUri; } set { previousUri = value; } }

		internal int CheckAction { get { return colorList; } set { colorList = value; } }

		/// <summary>
		/// Decoder context handed to PdfImageDecoder.Decode and HandleInlineImage.
		/// </summary>
		internal PdfImageDecoderContext ProcessDrive { get { return childUri; } set { childUri = value; } }

		/// <summary>
		/// Error-handling mode; changing it affects every later error branch.
		/// </summary>
		internal PdfRenderingErrorHandling RemoveSelection { get { return currentUrl; } set { currentUrl = value; } }

		/// <summary>
		/// Returns a state filled from Source, reusing a pooled object when one exists;
		/// RestoreGraphicsState refills the pool, so repeated save/restore pairs allocate only
		/// once.
		/// </summary>
		private PdfRenderingGraphicsState LoadFile(PdfRenderingGraphicsState Source)
		{
			PdfRenderingGraphicsState g;

			if (idInitialized.Count == 0)
			{
				g = new PdfRenderingGraphicsState();
			}
			else
			{
				g = idInitialized.Pop();
			}

			g.UpdateFromGraphicsState(Source);
			return g;
		}

		/// <summary>
		/// Ends the current path after painting: drops any pending clip reference and calls
		/// FormatBitmap on the shared path.
		/// </summary>
		private void QuoteTemplate()
		{
			firstLine = null;
			dataLength.FormatBitmap();
		}

		/// <summary>
		/// Dispatches one operator; numeric operands are read from DoubleOperands index 1 onward,
		/// and names, arrays and strings come from ObjectOperands. Invalid operators go through the
		/// error mode; valid ones first update marked-content visibility and then run the matching
		/// branch below.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType Op, double[] DoubleOperands,
			List<PdfCosObject> ObjectOperands, HashSet<PdfCosDictionary> Ancestors)
		{
			string message;
			PdfRenderingError renderingError;
			PdfCosDictionary patternResource;
			PdfCosObject xObjectResource;
			PdfCosName xObjectSubtype;
			GraphicShading shading;
			PdfVisualImage image;
			PdfRenderingGraphicsState renderingGraphicsState;
			double[] colorComponents;

			// Check operator validity
			if (!IsValidOperator(Op, DoubleOperands, ObjectOperands))
			{

				// The message prints DoubleOperands[0] and the count of object operands.
				message = String.Format("Invalid page content. Incorrect operator definition. Op: {0}; Double operands: {1}; Object operands: {2}", Op, DoubleOperands[0], ObjectOperands.Count);

				// Throw modes throw immediately; the ignore modes record the error, and
				// IgnorePageContentErrors and IgnoreAllErrors then throw as well, so only the
				// AndContinue modes let parsing go on.
				switch (currentUrl)
				{

					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						{
							throw new PdfInvalidPageContentException(message);
						}
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						{
							renderingError = new PdfRenderingError(keywordsToken, PdfRenderingErrorType.InvalidPageContentOperator, message);
							pathAvailable.Add(renderingError);

							if (currentUrl == PdfRenderingErrorHandling.IgnorePageContentErrors || currentUrl == PdfRenderingErrorHandling.IgnoreAllErrors)
							{
								throw new PdfInvalidPageContentException(renderingError.Message);
							}

							break;
						}
				}
			}
			else
			{
				
				// Marked-content operators update visibility here and match nothing in the chain
				// below, so they finish without further work.
				if (Op == PdfContentStreamOperatorType.BeginMarkedContent)
				{
					if (childGenerator != PdfLayerRenderTarget.None)
					{
						var layerState = true;
						// Only an /OC tag with a named property is checked; any other tag, or a
						// name with no property resource, counts as visible.
						if (ObjectOperands.Count > 1)
						{
							if (ObjectOperands[0] is PdfCosName mcOp && mcOp.Value == PdfNames.OC.Value)
							{
								var name = ObjectOperands[1] as PdfCosName;
								if (name != null)
								{
									var res = (context as PdfContentStreamContainer).GetPropertyResource(name);
									if (res != null)
									{
										layerState = ViewConfig(res, childGenerator);
									}
								}
							}
						}

						// The pushed flag is ANDed with the enclosing state, so a visible group
						// inside a hidden one stays hidden. Example: the outer hidden group pushes
						// false; a visible inner group pushes true && false, which is false.
						this.filterCollection.Push(layerState && this.optionsList);
						this.optionsList = layerState && this.optionsList;
					}
				}
				else if (Op == PdfContentStreamOperatorType.BeginMarkedContentSequence)
				{
					if (childGenerator != PdfLayerRenderTarget.None)
					{
						// A sequence without a property has no layer, so it repeats the enclosing
						// flag; this keeps each EndMarkedContent pop matched to one begin.
						var parentState = this.filterCollection.Count > 0 ? this.filterCollection.Peek() : true;
						this.filterCollection.Push(parentState);
					}
				}
				else if (Op == PdfContentStreamOperatorType.EndMarkedContent)
				{
					if (childGenerator != PdfLayerRenderTarget.None)
					{
						// An unmatched end is tolerated; with an empty stack visibility returns to
						// true. Example: after two begins pushing false and false, the first end
						// leaves false on top and the second empties the stack and restores true.
						if (this.filterCollection.Count > 0)
						{
							this.filterCollection.Pop();
						}
						this.optionsList = this.filterCollection.Count > 0 ? this.filterCollection.Peek() : true;
					}
				}
				
				// Handle operator
				if (Op == PdfContentStreamOperatorType.SaveGraphicsState || Op == PdfContentStreamOperatorType.SaveGraphicsStateAlt)
				{
					// Save pushes a copy of the current top and then hands the new top to
					// containerMap.
					var previousGS = graphicsState.Peek();
					graphicsState.Push(LoadFile(previousGS as PdfRenderingGraphicsState));

					this.containerMap(graphicsState.Peek() as PdfRenderingGraphicsState);
				}
				else if (Op == PdfContentStreamOperatorType.RestoreGraphicsState)
				{
					// A restore discards any pending clip.
					firstLine = null;

					// The bottom state is never popped; a surplus restore is reported instead.
					if (this.graphicsState.Count > 1)
					{
						// previous and state are the same top object; it returns to the pool for
						// LoadFile, and colorSet then receives the state that is now current.
						var previous = graphicsState.Peek();
						var state = graphicsState.Pop();
						this.idInitialized.Push(previous as PdfRenderingGraphicsState);
						previous = this.graphicsState.Peek();

						this.colorSet(previous as PdfRenderingGraphicsState);
					}
					else
					{
						// Same policy as invalid operators: throw modes throw, and the ignore
						// modes record and then throw unless an AndContinue mode is set.
						switch (currentUrl)
						{

							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								{
									throw new PdfInvalidPageContentException("Invalid page content. Too many restore graphics state operations");
								}
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								{
									renderingError = new PdfRenderingError(this.keywordsToken, PdfRenderingErrorType.TooManyGraphicsStateRestores,
										"Invalid page content. Too many restore graphics state operations");
									pathAvailable.Add(renderingError);

									if (currentUrl == PdfRenderingErrorHandling.IgnorePageContentErrors || currentUrl == PdfRenderingErrorHandling.IgnoreAllErrors)
									{
										throw new PdfInvalidPageContentException(renderingError.Message);
									}

									break;
								}
						}
					}


				}
				else if (Op == PdfContentStreamOperatorType.SetGraphicsStateParameters)
				{
					// gs operator: copies the entries of the named ExtGState into the current
					// state; a name with no resource changes nothing.
					var gsName = ObjectOperands[0] as PdfCosName;

					CloneNode(gsName, graphicsState.Peek());

				}
				else if (Op == PdfContentStreamOperatorType.SetStrokeColorSpace)
				{

					// FormatSelection receives the stroke colour-space name; the RGB, CMYK and
					// gray stroke branches below call it the same way before reading
					// StrokeColorSpace.
					var gsName = ObjectOperands[0] as PdfCosName;

					FormatSelection(gsName);

				}
				else if (Op == PdfContentStreamOperatorType.SetFillColorSpace)
				{

					var gsName = ObjectOperands[0] as PdfCosName;

					ViewTreeNode(gsName);

				}
				else if (Op == PdfContentStreamOperatorType.SetStrokeColor)
				{
					// The component count comes from the current stroke colour space, and extra
					// operands are ignored. Example: a three-component space copies
					// DoubleOperands[1] through [3].
					renderingGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;

					colorComponents = new double[renderingGraphicsState.StrokeColorSpace.ColorComponentCount];
					Array.Copy(DoubleOperands, 1, colorComponents, 0, colorComponents.Length);
					renderingGraphicsState.StrokeColor = colorComponents;
				}
				else if (Op == PdfContentStreamOperatorType.SetStrokeColorOrPattern)
				{
					// When no stroke colour space is set, the operator has no effect.
					var actualGS = this.graphicsState.Peek();

					if(actualGS.StrokeColorSpace != null)
					{
						// In a Pattern space the first object operand names the pattern; its id is
						// stored and the resource resolved, and a missing resource leaves only the
						// id set.
						if (actualGS.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
						{
							actualGS.StrokeColorSpaceID = ObjectOperands[0].ToString();
							patternResource = (context as PdfContentStreamContainer).GetPatternResource(ObjectOperands[0] as PdfCosName);

							if (patternResource != null)
							{
								// PatternType 2 is a shading pattern: a new GraphicPattern gets
								// its Shading from ProcessAssembly, which applies the pattern's
								// Matrix when present. Other pattern types are ignored.
								var patternType = (int)patternResource.GetKeyValueAsNumber(PdfNames.PatternType, 0);

								// PatternType 1 is a tiling pattern; with PaintType 2 (uncolored)
								// four components from DoubleOperands[1] to [4] are stored as the
								// colour before the pattern goes to reason, with true marking
								// stroking.
								if (patternType == 1)
								{
									if ((int)patternResource.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
									{
										colorComponents = new double[4];
										Array.Copy(DoubleOperands, 1, colorComponents, 0, colorComponents.Length);
										actualGS.StrokeColor = colorComponents;
									}

									reason(patternResource, actualGS as PdfRenderingGraphicsState, true,
										Ancestors);
								}
								else if (patternType == 2)
								{
									(actualGS as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
									(actualGS as PdfRenderingGraphicsState).StrokePattern.Shading = ProcessAssembly(actualGS, patternResource);
								}
							}
						}
						else
						{
							// Non-pattern spaces take as many components as the space declares.
							colorComponents = new double[actualGS.StrokeColorSpace.ColorComponentCount];
							Array.Copy(DoubleOperands, 1, colorComponents, 0, colorComponents.Length);
							actualGS.StrokeColor = colorComponents;
						}
					}
					
				}
				else if (Op == PdfContentStreamOperatorType.SetFillColor)
				{

					var localGraphicsState = graphicsState.Peek();
					colorComponents = new double[localGraphicsState.FillColorSpace.ColorComponentCount];
					Array.Copy(DoubleOperands, 1, colorComponents, 0, colorComponents.Length);
					localGraphicsState.FillColor = colorComponents;

				}
				else if (Op == PdfContentStreamOperatorType.SetFillColorOrPattern)
				{
					// Mirrors the stroke branch for filling: it stores FillColorSpaceID, passes
					// false to reason and writes FillPattern for shading patterns.
					var actualGS = this.graphicsState.Peek();

					if(actualGS.FillColorSpace != null)
					{
						if (actualGS.FillColorSpace.Type == PdfColorSpaceType.Pattern)
						{
							actualGS.FillColorSpaceID = ObjectOperands[0].ToString();
							patternResource = (context as PdfContentStreamContainer).GetPatternResource(ObjectOperands[0] as PdfCosName);

							if (patternResource != null)
							{
								var patternType = (int)patternResource.GetKeyValueAsNumber(PdfNames.PatternType, 0);

								if (patternType == 1)
								{
									// Uncolored tiling pattern: four fill components from
									// DoubleOperands[1] to [4].
									if ((int)patternResource.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
									{
										colorComponents = new double[4];
										Array.Copy(DoubleOperands, 1, colorComponents, 0, colorComponents.Length);

										actualGS.FillColor = colorComponents;
									}

									reason(patternResource, actualGS as PdfRenderingGraphicsState, false,
										Ancestors);
								}
								else if (patternType == 2)
								{
									(actualGS as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
									(actualGS as PdfRenderingGraphicsState).FillPattern.Shading = ProcessAssembly(actualGS, patternResource);
								}
							}
						}
						else
						{
							colorComponents = new double[actualGS.FillColorSpace.ColorComponentCount];
							Array.Copy(DoubleOperands, 1, colorComponents, 0, colorComponents.Length);

							actualGS.FillColor = colorComponents;
						}
					}

					
				}
				else if (Op == PdfContentStreamOperatorType.SetStrokeColorRGB)
				{

					// The device space name is applied first so that StrokeColorSpace, read on the
					// next line, decides how many operands are copied.
					FormatSelection(PdfNames.DeviceRGB);
					var localGraphicsState = graphicsState.Peek();

					colorComponents = new double[localGraphicsState.StrokeColorSpace.ColorComponentCount];
					Array.Copy(DoubleOperands, 1, colorComponents, 0, colorComponents.Length);
					localGraphicsState.StrokeColor = colorComponents;

				}
				else if (Op == PdfContentStreamOperatorType.SetFillColorRGB)
				{

					// Fill version: ViewTreeNode receives the name before FillColorSpace is read.
					ViewTreeNode(PdfNames.DeviceRGB);
					var localGraphicsState = graphicsState.Peek();

					colorComponents = new double[localGraphicsState.FillColorSpace.ColorComponentCount];
					Array.Copy(DoubleOperands, 1, colorComponents, 0, colorComponents.Length);
					localGraphicsState.FillColor = colorComponents;

				}
				else if (Op == PdfContentStreamOperatorType.SetStrokeColorCMYK)
				{

					// Same order with DeviceCMYK for stroking.
					FormatSelection(PdfNames.DeviceCMYK);
					var localGraphicsState = graphicsState.Peek();

					colorComponents = new double[localGraphicsState.StrokeColorSpace.ColorComponentCount];
					Array.Copy(DoubleOperands, 1, colorComponents, 0, colorComponents.Length);
					localGraphicsState.StrokeColor = colorComponents;

				}
				else if (Op == PdfContentStreamOperatorType.SetFillColorCMYK)
				{

					ViewTreeNode(PdfNames.DeviceCMYK);
					var localGraphicsState = graphicsState.Peek();

					colorComponents = new double[localGraphicsState.FillColorSpace.ColorComponentCount];
					Array.Copy(DoubleOperands, 1, colorComponents, 0, colorComponents.Length);
					localGraphicsState.FillColor = colorComponents;

				}
				else if (Op == PdfContentStreamOperatorType.SetStrokeGrayLevel)
				{

					// Same order with DeviceGray for stroking.
					FormatSelection(PdfNames.DeviceGray);
					var localGraphicsState = graphicsState.Peek();

					colorComponents = new double[localGraphicsState.StrokeColorSpace.ColorComponentCount];
					Array.Copy(DoubleOperands, 1, colorComponents, 0, colorComponents.Length);
					localGraphicsState.StrokeColor = colorComponents;

				}
				else if (Op == PdfContentStreamOperatorType.SetFillGrayLevel)
				{

					ViewTreeNode(PdfNames.DeviceGray);
					var localGraphicsState = graphicsState.Peek();

					colorComponents = new double[localGraphicsState.FillColorSpace.ColorComponentCount];
					Array.Copy(DoubleOperands, 1, colorComponents, 0, colorComponents.Length);
					localGraphicsState.FillColor = colorComponents;

				}
				else if (Op == PdfContentStreamOperatorType.ConcatenateMatrix)
				{

					// cm: the six operands form a matrix that is multiplied into the current CTM
					// in place, so the change lasts until the state is restored.
					var concatenatingCTM = new PdfMatrix(DoubleOperands[1], DoubleOperands[2], DoubleOperands[3],
						DoubleOperands[4], DoubleOperands[5], DoubleOperands[6]);
					var localGraphicsState = graphicsState.Peek();
					localGraphicsState.CTM.Multiply(concatenatingCTM, false);

				}
				else if (Op == PdfContentStreamOperatorType.MoveTo)
				{

					// m starts a subpath at DoubleOperands[1], DoubleOperands[2].
					dataLength.FormatMemory(DoubleOperands[1], DoubleOperands[2]);

				}
				else if (Op == PdfContentStreamOperatorType.LineTo)
				{

					dataLength.ResolveControl(DoubleOperands[1], DoubleOperands[2]);

				}
				else if (Op == PdfContentStreamOperatorType.Rectangle)
				{
					// re: traces the four corners from (x, y), closes the subpath, then passes (x,
					// y) to CopyDevice. Example: x=10, y=20, width=30, height=40 visits (10,20),
					// (40,20), (40,60), (10,60).
					var x = DoubleOperands[1];
					var y = DoubleOperands[2];
					var width = DoubleOperands[3];
					var height = DoubleOperands[4];

					dataLength.FormatMemory(x, y);
					dataLength.ResolveControl(x + width, y);
					dataLength.ResolveControl(x + width, y + height);
					dataLength.ResolveControl(x, y + height);
					dataLength.PublishFile();
					dataLength.CopyDevice(x, y);
				}
				else if (Op == PdfContentStreamOperatorType.Bezier)
				{

					dataLength.QuoteMemory(DoubleOperands[1], DoubleOperands[2], DoubleOperands[3],
						DoubleOperands[4], DoubleOperands[5], DoubleOperands[6]);

				}
				else if (Op == PdfContentStreamOperatorType.BezierInitHandle)
				{

					// The four-operand curve forms go to ClearBitmap and JoinRegistry
					// respectively.
					dataLength.ClearBitmap(DoubleOperands[1], DoubleOperands[2], DoubleOperands[3], DoubleOperands[4]);

				}
				else if (Op == PdfContentStreamOperatorType.BezierLastHandle)
				{

					dataLength.JoinRegistry(DoubleOperands[1], DoubleOperands[2], DoubleOperands[3], DoubleOperands[4]);

				}
				else if (Op == PdfContentStreamOperatorType.CloseSubPath)
				{

					dataLength.PublishFile();

				}
				else if (Op == PdfContentStreamOperatorType.ClosePath)
				{
					// This branch applies a pending clip even while visibility is off, unlike the
					// painting branches below, and then resets the path.
					if (firstLine != null)
					{
						childPropStore(firstLine, (PdfRenderingGraphicsState)graphicsState.Peek(), previousManager, false);
						firstLine = null;
					}
					QuoteTemplate();

				}
				else if (Op == PdfContentStreamOperatorType.LineWidth)
				{

					// Line width, join and cap take the first numeric operand; join and cap are
					// cast straight to their enums.
					graphicsState.Peek().LineWidth = DoubleOperands[1];

				}
				else if (Op == PdfContentStreamOperatorType.LineJoinStyle)
				{

					graphicsState.Peek().LineJoin = (PdfLineJoin)DoubleOperands[1];

				}
				else if (Op == PdfContentStreamOperatorType.LineCapStyle)
				{

					graphicsState.Peek().LineCap = (PdfLineCap)DoubleOperands[1];

				}
				else if (Op == PdfContentStreamOperatorType.DashPattern)
				{
					// d: the phase comes from DoubleOperands[1] and the dash array from the first
					// object operand through OutlineDesigner.Disable.
					var localGraphicsState = graphicsState.Peek();
					localGraphicsState.DashPhase = DoubleOperands[1];
					localGraphicsState.DashPattern = OutlineDesigner.Disable(ObjectOperands[0] as PdfCosArray);
				}
				else if (Op == PdfContentStreamOperatorType.ClosePathFillNonZeroWindingRule)
				{
					// Each painting branch has the same shape: when visible, draw through a
					// delegate, then apply and clear any pending clip; QuoteTemplate runs either
					// way, so hidden paths are still discarded.
					if (optionsList)
					{
						valuesHandle(dataLength, (PdfRenderingGraphicsState)graphicsState.Peek(), false);
						if (firstLine != null)
						{
							childPropStore(firstLine, (PdfRenderingGraphicsState)graphicsState.Peek(), previousManager, false);
							firstLine = null;
						}
					}
					QuoteTemplate();

				}
				else if (Op == PdfContentStreamOperatorType.ClosePathStroke)
				{
					if (optionsList)
					{
						// The closing variants call PublishFile before drawing so the last subpath
						// is closed in what the delegate receives.
						dataLength.PublishFile();
						valuesHandle(dataLength, (PdfRenderingGraphicsState)graphicsState.Peek(), false);

						if (firstLine != null)
						{
							childPropStore(firstLine, (PdfRenderingGraphicsState)graphicsState.Peek(), previousManager, false);
							firstLine = null;
						}
					}
					QuoteTemplate();

				}
				else if (Op == PdfContentStreamOperatorType.FillPathEvenOddNonZeroWindingRuleDeprecated || Op == PdfContentStreamOperatorType.FillPathNonZeroWindingRule)
				{
					// The deprecated operator and f are both filled with the nonzero winding rule
					// through captionCount.
					if (optionsList)
					{
						captionCount(dataLength, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.NonZeroWindingRule, false);
						if (firstLine != null)
						{
							childPropStore(firstLine, (PdfRenderingGraphicsState)graphicsState.Peek(), previousManager, false);
							firstLine = null;
						}
					}
					QuoteTemplate();
				}
				else if (Op == PdfContentStreamOperatorType.FillPathEvenOddRule)
				{

					if (optionsList)
					{
						// Even-odd fill through the same delegate.
						captionCount(dataLength, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.EvenOddRule, false);
						if (firstLine != null)
						{
							childPropStore(firstLine, (PdfRenderingGraphicsState)graphicsState.Peek(), previousManager, false);
							firstLine = null;
						}
					}

					QuoteTemplate();

				}
				else if (Op == PdfContentStreamOperatorType.CloseFillStrokePathNonZeroWindingRule)
				{
					if (optionsList)
					{
						dataLength.PublishFile();
						// Fill-and-stroke variants go to pathHeader with the chosen fill rule.
						pathHeader(dataLength, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.NonZeroWindingRule, false);
						if (firstLine != null)
						{
							childPropStore(firstLine, (PdfRenderingGraphicsState)graphicsState.Peek(), previousManager, false);
							firstLine = null;
						}
					}

					QuoteTemplate();

				}
				else if (Op == PdfContentStreamOperatorType.CloseFillStrokePathEvenOddRule)
				{

					if (optionsList)
					{
						dataLength.PublishFile();
						pathHeader(dataLength, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.EvenOddRule, false);
						if (firstLine != null)
						{
							childPropStore(firstLine, (PdfRenderingGraphicsState)graphicsState.Peek(), previousManager, false);
							firstLine = null;
						}
					}


					QuoteTemplate();

				}
				else if (Op == PdfContentStreamOperatorType.FillStrokePathNonZeroWindingRule)
				{

					if (optionsList)
					{
						pathHeader(dataLength, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.NonZeroWindingRule, false);
						if (firstLine != null)
						{
							childPropStore(firstLine, (PdfRenderingGraphicsState)graphicsState.Peek(), previousManager, false);
							firstLine = null;
						}
					}

					QuoteTemplate();

				}
				else if (Op == PdfContentStreamOperatorType.FillStrokePathEvenOddRule)
				{
					if (optionsList)
					{
						pathHeader(dataLength, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.EvenOddRule, false);
						if (firstLine != null)
						{
							childPropStore(firstLine, (PdfRenderingGraphicsState)graphicsState.Peek(), previousManager, false);
							firstLine = null;
						}
					}

					QuoteTemplate();

				}
				else if (Op == PdfContentStreamOperatorType.EW)
				{

					// EW marks the path as a pending clip with the nonzero rule. When the path
					// holds one point (PointsCount 2, its x and y) and its first operator code is
					// 0, a line to that same point is added and closed first.
					if (dataLength.PointsCount == 2)
					{
						if (dataLength.Operators[dataLength.OperatorsStart] == 0)
						{
							dataLength.ResolveControl(dataLength.Points[dataLength.PointsStart], dataLength.Points[dataLength.PointsStart + 1]);
							dataLength.PublishFile();
						}
					}

					// firstLine refers to the live path, not a copy; the next painting operator or
					// ClosePath consumes it.
					firstLine = dataLength;
					previousManager = PdfFillMode.NonZeroWindingRule;

				}
				else if (Op == PdfContentStreamOperatorType.EWStar)
				{

					// In the same single-point case EWStar returns without setting a pending clip;
					// otherwise it marks the path with the even-odd rule.
					if (dataLength.PointsCount == 2)
					{
						if (dataLength.Operators[dataLength.OperatorsStart] == 0)
						{
							return;
						}
					}

					firstLine = dataLength;
					previousManager = PdfFillMode.EvenOddRule;

				}
				else if (Op == PdfContentStreamOperatorType.ShadingFill)
				{
					// sh: resolves the named shading against the current CTM and passes it to
					// addressCache; nothing is resolved while hidden.
					if (optionsList)
					{
						PdfCosName shadingName;

						shadingName = ObjectOperands[0] as PdfCosName;

						shading = ProcessAssembly(graphicsState.Peek(), shadingName);

						addressCache(shading, (PdfRenderingGraphicsState)graphicsState.Peek());
					}
				}
				else if (Op == PdfContentStreamOperatorType.DrawXObject)
				{
					// Hidden content returns before the lookup, so no missing-resource error is
					// recorded for it.
					if (!optionsList)
						return;

					PdfCosName xObjectName;

					xObjectName = ObjectOperands[0] as PdfCosName;
					xObjectResource = (context as PdfContentStreamContainer).GetXObjectResource(xObjectName);

					if (xObjectResource != null)
					{
						var streamObject = xObjectResource as PdfCosStream;
						if (streamObject == null)
						{
							// XObject errors follow a different policy: only
							// ThrowExceptionForAnyErrors throws at once; the other modes record
							// the error, and of those only IgnoreAllErrors then throws.
							switch (currentUrl)
							{

								case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
									{
										throw new PdfInvalidDataException("XObject " + xObjectName.Value + " is not a stream object");
									}
								case PdfRenderingErrorHandling.ThrowException:
								case PdfRenderingErrorHandling.IgnorePageContentErrors:
								case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
								case PdfRenderingErrorHandling.IgnoreAllErrors:
								case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
									{
										renderingError = new PdfRenderingError(keywordsToken, PdfRenderingErrorType.InvalidObjectType,
											"XObject " + xObjectName.Value + " is not a stream object");
										pathAvailable.Add(renderingError);

										if (currentUrl == PdfRenderingErrorHandling.IgnoreAllErrors)
										{
											throw new PdfInvalidDataException(renderingError.Message);
										}

										break;
									}
							}
						}
						else
						{
							// An empty stream is reported, but processing continues to the subtype
							// check.
							if (streamObject.InternalStream == null || streamObject.InternalStream.Length == 0)
							{
								switch (currentUrl)
								{

									case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
										{
											throw new PdfInvalidDataException("Missing data for XObject " + xObjectName.Value);
										}
									case PdfRenderingErrorHandling.ThrowException:
									case PdfRenderingErrorHandling.IgnorePageContentErrors:
									case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
									case PdfRenderingErrorHandling.IgnoreAllErrors:
									case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
										{
											var error = new PdfRenderingError(keywordsToken, PdfRenderingErrorType.MissingImageData,
												"Missing data for XObject " + xObjectName.Value);
											pathAvailable.Add(error);

											if (currentUrl == PdfRenderingErrorHandling.IgnoreAllErrors)
											{
												throw new PdfInvalidDataException(error.Message);
											}

											break;
										}
								}
							}


							xObjectSubtype = (streamObject as PdfCosDictionary)[PdfNames.Subtype] as PdfCosName;

							// A stream without a Subtype name is skipped silently.
							if (xObjectSubtype == null)
							{
								return;
							}

							if (xObjectSubtype.Value == "/Image")
							{
								// Images are decoded with the shared decoder context; masks go to
								// lastWrapper and others to pathInstance. A null image or null
								// ImageStream falls through to the decode error below.
								image = PdfImageDecoder.Decode(streamObject, true, true, false, childUri);

								if (image != null)
								{
									if (image.ImageStream != null)
									{
										if (image.IsImageMask)
										{
											lastWrapper(new GraphicImage(new ImageRenderingSurface(image, true)), (PdfRenderingGraphicsState)graphicsState.Peek());
											return;
										}
										else
										{
											pathInstance(new GraphicImage(new ImageRenderingSurface(image, false)), (PdfRenderingGraphicsState)graphicsState.Peek());
											return;
										}
									}
								}
								switch (currentUrl)
								{

									case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
										{
											throw new PdfInvalidDataException("Data for XObject " + xObjectName.Value + " could not be decoded");
										}
									case PdfRenderingErrorHandling.ThrowException:
									case PdfRenderingErrorHandling.IgnorePageContentErrors:
									case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
									case PdfRenderingErrorHandling.IgnoreAllErrors:
									case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
										{
											var error = new PdfRenderingError(keywordsToken, PdfRenderingErrorType.MissingImageData,
												"Data for XObject " + xObjectName.Value + " could not be decoded");
											pathAvailable.Add(error);

											if (currentUrl == PdfRenderingErrorHandling.IgnoreAllErrors)
											{
												throw new PdfInvalidDataException(error.Message);
											}

											break;
										}
								}

								return;
							}

							// Form XObjects are drawn through lineInstance with the current state;
							// the form's Parent entry points to the current container only around
							// that call and is set to null afterwards.
							if (xObjectSubtype.Value == "/Form")
							{
								(streamObject as PdfCosDictionary)[PdfNames.Parent] = (context as PdfContentStreamContainer).ContentStreamContainer;
								lineInstance(streamObject, graphicsState.Peek() as PdfRenderingGraphicsState, false, Ancestors);
								(streamObject as PdfCosDictionary)[PdfNames.Parent] = (PdfCosObject)null;
								return;
							}
						}

						// Any other subtype is ignored.
						return;
					}

					// Reached only when the named XObject resource is not found.
					switch (currentUrl)
					{

						case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
							{
								throw new PdfInvalidDataException("XObject " + xObjectName.Value + " could not be found");
							}
						case PdfRenderingErrorHandling.ThrowException:
						case PdfRenderingErrorHandling.IgnorePageContentErrors:
						case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
						case PdfRenderingErrorHandling.IgnoreAllErrors:
						case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
							{
								renderingError = new PdfRenderingError(keywordsToken, PdfRenderingErrorType.MissingObject,
									"XObject " + xObjectName.Value + " could not be found");
								pathAvailable.Add(renderingError);

								if (currentUrl == PdfRenderingErrorHandling.IgnoreAllErrors)
								{
									throw new PdfInvalidDataException(renderingError.Message);
								}

								break;
							}
					}
				}
				else if (Op == PdfContentStreamOperatorType.BeginInlineImage)
				{
					// The inline image is decoded before the visibility check, so it is handled
					// even when hidden.
					image = HandleInlineImage(context as PdfContentStreamContainer, null, true, childUri);
					if (!optionsList)
						return;

					if (image != null && image.ImageStream != null)
					{
						if (image.IsImageMask)
						{
							lastWrapper(new GraphicImage(new ImageRenderingSurface(image, true)), (PdfRenderingGraphicsState)graphicsState.Peek());
							return;
						}
						pathInstance(new GraphicImage(new ImageRenderingSurface(image, false)), (PdfRenderingGraphicsState)graphicsState.Peek());
						return;
					}

					switch (currentUrl)
					{

						case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
							{
								throw new PdfInvalidDataException("Data for inline image could not be decoded");
							}
						case PdfRenderingErrorHandling.ThrowException:
						case PdfRenderingErrorHandling.IgnorePageContentErrors:
						case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
						case PdfRenderingErrorHandling.IgnoreAllErrors:
						case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
							{
								renderingError = new PdfRenderingError(keywordsToken, PdfRenderingErrorType.MissingImageData,
									"Data for inline image could not be decoded");
								pathAvailable.Add(renderingError);

								if (currentUrl == PdfRenderingErrorHandling.IgnoreAllErrors)
								{
									throw new PdfInvalidDataException(renderingError.Message);
								}

								break;
							}
					}
				}
				else if (Op == PdfContentStreamOperatorType.BeginTextObject)
				{

					var localGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;

					// BT numbers each text object by raising the counter and writing it into
					// SplitToolbar. Tm and Tlm are set to the same matrix object, so they stay
					// shared until an operator replaces Tm; ShowGroup, the base for glyph
					// placement, starts as identity.
					this.colorList++;
					localGraphicsState.SplitToolbar = this.colorList;


					localGraphicsState.Tm = new PdfMatrix();
					localGraphicsState.Tlm = localGraphicsState.Tm;
					localGraphicsState.ShowGroup = new PdfMatrix();

				}
				else if (Op == PdfContentStreamOperatorType.EndTextObject)
				{

					var localGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;

					// ET applies a pending clip stored in FreeProject through childPropStore with
					// true, then clears it.
					if (localGraphicsState.FreeProject != null)
					{
						childPropStore(localGraphicsState.FreeProject, localGraphicsState, PdfFillMode.NonZeroWindingRule, true);
						localGraphicsState.FreeProject = null;
					}
					
				}
				else if (Op == PdfContentStreamOperatorType.TextMove)
				{

					// Sets the text matrix from six operands; Tm and Tlm share the new object and
					// ShowGroup gets its own copy.
					var textCTM1 = new PdfMatrix(DoubleOperands[1], DoubleOperands[2], DoubleOperands[3],
						DoubleOperands[4], DoubleOperands[5], DoubleOperands[6]);

					var localGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
					localGraphicsState.Tm = textCTM1;
					localGraphicsState.Tlm = textCTM1;
					localGraphicsState.ShowGroup = new PdfMatrix(textCTM1);

				}
				else if (Op == PdfContentStreamOperatorType.TextRendering)
				{

					// The mode operand is truncated to int before the enum cast.
					graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)(int)DoubleOperands[1];

				}
				else if (Op == PdfContentStreamOperatorType.TextHorizontalScaling)
				{

					// Tz is a percentage; 150 is stored as 1.5.
					graphicsState.Peek().HorizontalScaling = DoubleOperands[1] / 100.0;

				}
				else if (Op == PdfContentStreamOperatorType.TextSetVertical)
				{

					// TextSetVertical stores TextRise, which EditDrive uses as the y translation
					// of every glyph.
					graphicsState.Peek().TextRise = DoubleOperands[1];

				}
				else if (Op == PdfContentStreamOperatorType.TextCharacterSpacing)
				{

					graphicsState.Peek().CharacterSpacing = DoubleOperands[1];

				}
				else if (Op == PdfContentStreamOperatorType.TextWordSpacing)
				{

					graphicsState.Peek().WordSpacing = DoubleOperands[1];

				}
				else if (Op == PdfContentStreamOperatorType.TextSetLeading)
				{

					graphicsState.Peek().TextLeading = DoubleOperands[1];

				}
				else if (Op == PdfContentStreamOperatorType.TextMoveByOffset)
				{

					// Td translates the line matrix in place; Tm and ShowGroup then become
					// separate copies of it.
					var localGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
					localGraphicsState.Tlm.Translate(DoubleOperands[1], DoubleOperands[2]);
					localGraphicsState.Tm = new PdfMatrix(localGraphicsState.Tlm);
					localGraphicsState.ShowGroup = new PdfMatrix(localGraphicsState.Tlm);

				}
				else if (Op == PdfContentStreamOperatorType.TextMoveByOffsetSetLeading)
				{

					var localGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
					// TD also sets leading to the negated y offset: an offset of -14 gives leading
					// 14, which later next-line moves use.
					localGraphicsState.TextLeading = -DoubleOperands[2];
					localGraphicsState.Tlm.Translate(DoubleOperands[1], DoubleOperands[2]);
					localGraphicsState.Tm = new PdfMatrix(localGraphicsState.Tlm);
					localGraphicsState.ShowGroup = new PdfMatrix(localGraphicsState.Tlm);

				}
				else if (Op == PdfContentStreamOperatorType.TextReturn)
				{

					var localGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
					// T* moves the line matrix down by TextLeading; with leading 14, its y
					// translation drops by 14.
					localGraphicsState.Tlm.Translate(0, -localGraphicsState.TextLeading);
					localGraphicsState.Tm = new PdfMatrix(localGraphicsState.Tlm);
					localGraphicsState.ShowGroup = new PdfMatrix(localGraphicsState.Tlm);

				}
				else if (Op == PdfContentStreamOperatorType.TextSetFontAndSize)
				{

					// Tf resolves the font through ReduceDevice on every use, so a missing font is
					// reported each time; the size is stored separately.
					var fontName = ObjectOperands[0] as PdfCosName;
					var fontSize = DoubleOperands[1];
					var rgs = graphicsState.Peek() as PdfRenderingGraphicsState;
					rgs.CloseGroup = ReduceDevice(rgs, fontName);
					rgs.FontSize = fontSize;
				}
				else if (Op == PdfContentStreamOperatorType.TextShowString || Op == PdfContentStreamOperatorType.TextShowStringArr)
				{
					// Tj and TJ share EditServer, which accepts either a string or an array.
					if (optionsList)
						EditServer(ObjectOperands[0]);
				}
				else if (Op == PdfContentStreamOperatorType.TextShowStringMoveOffset)
				{
					// ' moves to the next line like T* and then shows the string; while hidden the
					// line move is skipped too.
					if (optionsList)
					{
						var localGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
						localGraphicsState.Tlm.Translate(0, -localGraphicsState.TextLeading);
						localGraphicsState.Tm = new PdfMatrix(localGraphicsState.Tlm);
						localGraphicsState.ShowGroup = new PdfMatrix(localGraphicsState.Tlm);

						EditServer(ObjectOperands[0]);
					}
				}
				else if (Op == PdfContentStreamOperatorType.TextShowStringMoveOffsetCharacter)
				{
					if (optionsList)
					{
						// The quote-with-spacing operator sets word spacing from DoubleOperands[1]
						// and character spacing from DoubleOperands[2] before moving to the next
						// line and showing.
						var localGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
						localGraphicsState.WordSpacing = DoubleOperands[1];
						localGraphicsState.CharacterSpacing = DoubleOperands[2];
						localGraphicsState.Tlm.Translate(0, -localGraphicsState.TextLeading);
						localGraphicsState.Tm = new PdfMatrix(localGraphicsState.Tlm);
						localGraphicsState.ShowGroup = new PdfMatrix(localGraphicsState.Tlm);

						EditServer(ObjectOperands[0]);
					}
				}
				else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), Op))
				{
					// Handle Error
					var errorMessage = "Invalid token in page content stream";

					// Only values outside the enum reach this error; defined operators without a
					// branch above are accepted and ignored.
					switch (currentUrl)
					{
						case PdfRenderingErrorHandling.ThrowException:
						case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
							{
								throw new PdfInvalidPageContentException(errorMessage);
							}
						case PdfRenderingErrorHandling.IgnorePageContentErrors:
						case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
						case PdfRenderingErrorHandling.IgnoreAllErrors:
						case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
							{
								renderingError = new PdfRenderingError(keywordsToken, PdfRenderingErrorType.InvalidPageContentToken,
									errorMessage);
								pathAvailable.Add(renderingError);


								// Unlike the XObject and font branches, this one follows the
								// page-content policy.
								if (currentUrl == PdfRenderingErrorHandling.IgnoreAllErrors || currentUrl == PdfRenderingErrorHandling.IgnorePageContentErrors)
								{
									throw new PdfInvalidPageContentException(errorMessage);
								}

								break;
							}
					}
				}
			}
		}

		/// <summary>
		/// Nothing is flushed at the end; each painting operator is handed on as it arrives.
		/// </summary>
		public override void HandleEndParsing()
		{
		}

		/// <summary>
		/// Applies a named ExtGState resource to the given state; each numeric entry defaults to
		/// the current value, so absent keys leave fields unchanged. Example: a resource with only
		/// /LW 2 sets the line width to 2 and rewrites the other fields with their own values.
		/// </summary>
		private void CloneNode(PdfCosName otherCTM, PdfGraphicsState error)
		{
			PdfGraphicsState gs;
			PdfCosName name;
			string transposition;
			var c = (context as PdfContentStreamContainer).GetGraphicsStateResource(otherCTM);

			if (c != null)
			{
				gs = error as PdfGraphicsState;
				gs.LineWidth = c.GetKeyValueAsNumber(PdfNames.LW, gs.LineWidth);
				gs.LineCap = (PdfLineCap)(int)(c.GetKeyValueAsNumber(PdfNames.LC, (int)gs.LineCap));
				gs.LineJoin = (PdfLineJoin)(int)(c.GetKeyValueAsNumber(PdfNames.LJ, (int)gs.LineJoin));
				gs.MiterLimit = c.GetKeyValueAsNumber(PdfNames.ML, gs.MiterLimit);
				gs.FillAlpha = c.GetKeyValueAsNumber(PdfNames.ca, gs.FillAlpha);
				gs.StrokeAlpha = c.GetKeyValueAsNumber(PdfNames.CA, gs.StrokeAlpha);
				// A soft-mask dictionary builds a new mask, the name /None clears it, and any
				// other value keeps the existing mask.
				var dictionary = c[PdfNames.SMask] as PdfCosDictionary;
				if (dictionary != null)
				{
					((gs as PdfRenderingGraphicsState)).SortProject = GraphicSoftMask.ViewSelection(dictionary,
						this.nodeMap);
				}
				else
				{
					name = c[PdfNames.SMask] as PdfCosName;
					if (name != null)
					{
						if (name.Value == PdfNames.None.Value)
						{
							(gs as PdfRenderingGraphicsState).SortProject = null;
						}
					}
				}
				// keywordsID is called after the alpha and mask values are set, whatever happens
				// to the blend mode below.
				keywordsID((gs as PdfRenderingGraphicsState));

				try
				{
					// The blend-mode name loses its leading slash and is parsed
					// case-insensitively, so /Multiply becomes PdfBlendMode.Multiply; /Compatible
					// is read as /Normal. A name with no matching member throws, the catch
					// swallows it, and firstName is then not called.
					transposition = c.GetKeyValueAsString(PdfNames.BM, PdfNames.Normal.Value);

					if (transposition == PdfNames.Compatible.Value)
					{
						transposition = PdfNames.Normal.Value;
					}

					gs.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), transposition.Substring(1), true);
					firstName((gs as PdfRenderingGraphicsState));
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Looks up a shading resource by name and builds it; a name with no resource yields null.
		/// </summary>
		private GraphicShading ProcessAssembly(PdfGraphicsState dictionary, PdfCosName factory)
		{
			PdfCosDictionary cosResource = (context as PdfContentStreamContainer).GetShadingResource(factory);

			return ProcessAssembly(dictionary, cosResource);
		}

		/// <summary>
		/// Accepts a shading dictionary or a pattern dictionary: a PatternType key marks a pattern,
		/// whose Matrix is read and whose Shading entry replaces the dictionary.
		/// </summary>
		private GraphicShading ProcessAssembly(PdfGraphicsState dictionary, PdfCosDictionary cosResource)
		{
			GraphicShading shading = null;
			PdfMatrix pattern = null;
			PdfCosArray patternMatrix;
			double[] patternMatrixArray;

			if (cosResource != null)
			{
				if (cosResource[PdfNames.PatternType] != null)
				{
					patternMatrix = cosResource[PdfNames.Matrix] as PdfCosArray;
					if (patternMatrix != null)
					{
						// The Matrix array supplies the six matrix values in order.
						patternMatrixArray = OutlineDesigner.Disable(patternMatrix);
						pattern = new PdfMatrix(patternMatrixArray[0], patternMatrixArray[1], patternMatrixArray[2], patternMatrixArray[3],
							patternMatrixArray[4], patternMatrixArray[5]);
					}

					cosResource = cosResource[PdfNames.Shading] as PdfCosDictionary;
				}

				if (cosResource != null)
				{
					// GraphicShading.DeleteGroup builds the shading using nodeMap; a pattern
					// without a Shading dictionary yields null.
					shading = GraphicShading.DeleteGroup(cosResource, this.nodeMap);
				}
			}


			if (shading != null)
			{
				// With a pattern matrix, Matrix and CTM are the same object; otherwise Matrix is
				// identity and CTM is a new matrix built from the state's CTM, so later in-place
				// cm changes do not alter it.
				if (pattern != null)
				{
					shading.Matrix = pattern;
					shading.CTM = pattern;
				}
				else
				{
					shading.Matrix = new PdfMatrix();
					shading.CTM = new PdfMatrix(dictionary.CTM);
				}
			}
			return shading;
		}

		/// <summary>
		/// Resolves a font resource name to a QueueResolver and stores the font dictionary on the
		/// state. The resource lookup and any not-found report run on every call, before the caches
		/// are consulted.
		/// </summary>
		private QueueResolver ReduceDevice(PdfGraphicsState ge, PdfCosName fontName)
		{
			string fontKey;
			long originalObjectNumber;
			PdfCosObject descendantFonts;
			PdfCosObject charProcs;
			PdfCosDictionary fontDictionary;
			QueueResolver fontWrapper = null;
			PdfCosName subtype;
			PdfRenderingError renderingError;
			string fontNotFoundMessage;

			// Name-cache key, for example "/F1" gives "F:/F1".
			fontKey = "F:" + fontName.Value;
			originalObjectNumber = 0;

			fontDictionary = (context as PdfContentStreamContainer).GetFontResource(fontName);

			if (fontDictionary == null)
			{
				fontNotFoundMessage = "Font " + fontName.Value + " cannot be found";

				switch (currentUrl)
				{

					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						{
							throw new PdfInvalidPageContentException(fontNotFoundMessage);
						}
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						{
							renderingError = new PdfRenderingError(keywordsToken, PdfRenderingErrorType.MissingObject, fontNotFoundMessage);
							pathAvailable.Add(renderingError);

							if (currentUrl == PdfRenderingErrorHandling.IgnoreAllErrors)
							{
								throw new PdfInvalidPageContentException(fontNotFoundMessage);
							}
							break;
						}
				}

				// After the report, a built-in Type1 Helvetica dictionary with WinAnsiEncoding is
				// used so text can still be laid out; its object number stays 0, so it is cached
				// only by name.
				fontDictionary = new PdfCosDictionaryContainer();
				(fontDictionary as PdfCosDictionaryContainer)[PdfNames.Type] = PdfNames.Font;
				(fontDictionary as PdfCosDictionaryContainer)[PdfNames.Subtype] = PdfNames.Type1;
				(fontDictionary as PdfCosDictionaryContainer)[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
				(fontDictionary as PdfCosDictionaryContainer)[PdfNames.BaseFont] = new PdfCosName("/Helvetica");
			}
			else
			{
				var cos = fontDictionary as PdfCosDictionaryContainer;

				if (cos != null)
				{
					originalObjectNumber = cos.OriginalObjectNumber;
				}
			}


			ge.FontDictionary = fontDictionary;

			// The per-instance name cache is checked first; the shared cache is tried only for
			// dictionaries with a non-zero object number.
			if (colorHeader.ContainsKey(fontKey))
			{
				fontWrapper = (QueueResolver)colorHeader[fontKey];
			}
			else if (originalObjectNumber != 0 && rootUri.ContainsKey(originalObjectNumber))
			{
				fontWrapper = (QueueResolver)rootUri[originalObjectNumber];
			}
			else
			{
				subtype = fontDictionary[PdfNames.Subtype] as PdfCosName;
				descendantFonts = fontDictionary[PdfNames.DescendantFonts];
				charProcs = fontDictionary[PdfNames.CharProcs];



				// The subtype picks the builder: Type0 uses Disable, Type3 uses ViewSelection, and
				// all others, including Type1, MMType1, TrueType and unknown subtypes, use
				// ConnectPlugin. Without a Subtype, CharProcs and then DescendantFonts decide.
				if (subtype != null)
				{
					if (subtype.Value == PdfNames.Type0.Value)
					{
						fontWrapper = ContextQueue.Disable(fontDictionary, this.userDataCache);
					}
					else if (subtype.Value == PdfNames.Type1.Value)
					{
						fontWrapper = ContextQueue.ConnectPlugin(fontDictionary, this.userDataCache);
					}
					else if (subtype.Value == PdfNames.MMType1.Value)
					{
						fontWrapper = ContextQueue.ConnectPlugin(fontDictionary, this.userDataCache);
					}
					else if (subtype.Value == PdfNames.TrueType.Value)
					{
						fontWrapper = ContextQueue.ConnectPlugin(fontDictionary, this.userDataCache);
					}
					else if (subtype.Value == PdfNames.Type3.Value)
					{
						fontWrapper = ContextQueue.ViewSelection(fontDictionary);
					}
					else
					{
						fontWrapper = ContextQueue.ConnectPlugin(fontDictionary, this.userDataCache);
					}
				}
				else if (charProcs != null)
				{
					fontWrapper = ContextQueue.ViewSelection(fontDictionary);
				}
				else if (descendantFonts != null)
				{
					fontWrapper = ContextQueue.Disable(fontDictionary, this.userDataCache);
				}
				else
				{
					fontWrapper = ContextQueue.ConnectPlugin(fontDictionary, this.userDataCache);
				}



				// A null result is not cached, so the next Tf with that name tries again.
				if (fontWrapper != null)
				{
					colorHeader[fontKey] = fontWrapper;
					if (originalObjectNumber != 0)
					{
						rootUri[originalObjectNumber] = fontWrapper;
					}
				}

			}

			return fontWrapper;
		}

		/// <summary>
		/// Lays out one show operand and does nothing when no font is set. A new JoinFile list
		/// collects this operand's glyphs; afterwards previousValues receives the state and
		/// EditOptions is called on the shared path.
		/// </summary>
		private void EditServer(PdfCosObject text)
		{
			PdfRenderingGraphicsState rgs;
			PdfCosArray textArray;
			PdfCosString textString;
			double textDisplacement;

			rgs = graphicsState.Peek() as PdfRenderingGraphicsState;

			if (rgs.CloseGroup == null)
				return;

			rgs.JoinFile = new List<GlyphDisplayContext>();

			if (text.Type == PdfCosObjectType.Array)
			{
				textArray = text as PdfCosArray;

				for (int c = 0; c < textArray.Length; c++)
				{
					if (textArray[c].Type == PdfCosObjectType.String)
					{
						textString = textArray[c] as PdfCosString;

						ChangeReference(rgs, textString);
					}
					else if (textArray[c].Type == PdfCosObjectType.Numeric)
					{
						// TJ numbers are thousandths of text space, moving against the advance:
						// 250 at font size 12 gives -3.0.
						textDisplacement = -((PdfCosNumber)textArray[c]).Value * rgs.FontSize * 0.001;

						HideTreeNode(rgs, textDisplacement);
					}
				}
			}
			else if (text.Type == PdfCosObjectType.String)
			{
				textString = text as PdfCosString;

				ChangeReference(rgs, textString);
			}

			this.previousValues(rgs);
			dataLength.EditOptions();
		}

		/// <summary>
		/// Walks the string bytes through the font's code decoder, which reports how many bytes
		/// each code used, and draws every code that maps to a non-negative glyph index.
		/// </summary>
		private void ChangeReference(PdfRenderingGraphicsState rgs, PdfCosString textString)
		{
			byte[] bytes;
			int index;
			int code;
			int codeLength;
			int glyphIndex;

			bytes = textString.BinaryValue;
			index = 0;
			code = 0;
			codeLength = 0;
			glyphIndex = -1;

			while (index < bytes.Length)
			{
				code = rgs.CloseGroup.EnableAspect.IncreaseXmlFile(bytes, index, out codeLength);
				glyphIndex = rgs.CloseGroup.EnableAspect.InsertActivity(code);

				if (glyphIndex >= 0)
				{
					EditDrive(rgs, glyphIndex);
				}

				// Word spacing applies only to a single-byte code 32, added after that glyph's own
				// advance.
				if (code == 32 && codeLength == 1)
				{
					HideTreeNode(rgs, rgs.WordSpacing);
				}

				index += codeLength;
			}
		}

		/// <summary>
		/// Moves the glyph position along x, scaled by horizontal scaling, when PublishTemplate is
		/// set; otherwise along y without scaling.
		/// </summary>
		private void HideTreeNode(PdfRenderingGraphicsState rgs, double textAdvance)
		{
			if (rgs.CloseGroup.PublishTemplate)
			{
				rgs.ShowGroup.Translate(textAdvance * rgs.HorizontalScaling, 0.0);
			}
			else
			{
				rgs.ShowGroup.Translate(0.0, textAdvance);
			}
		}

		/// <summary>
		/// Places one glyph: builds the text-space matrix, records position and glyph id in a
		/// GlyphDisplayContext, optionally builds the outline, and advances ShowGroup.
		/// </summary>
		private void EditDrive(PdfRenderingGraphicsState rgs, int code)
		{
			PdfMatrix textCTM1;
			int cid;
			PdfMatrix textCTM;
			PdfMatrix glyphCTM;
			double glyphX;
			double glyphY;
			double textAdvance;
			GlyphDisplayContext dc;
			double glyphWidth;
			GlyphDefinition vectorGlyph;
			double tX;
			double tY;

			// Example: size 12, horizontal scaling 1.0 and rise 2 give the matrix [12 0 0 12 0 2].
			textCTM1 = new PdfMatrix(rgs.FontSize * rgs.HorizontalScaling, 0.0, 0.0, rgs.FontSize, 0.0, rgs.TextRise);
			cid = rgs.CloseGroup.UpdateControl(code) ;
			textCTM = null;

			// When PublishTemplate is false, the origin is shifted by metrics entries 3 and 4, in
			// thousandths of the font size, and the unshifted ShowGroup is kept in textCTM for the
			// advance at the end.
			if (!rgs.CloseGroup.PublishTemplate)
			{
				textCTM = new PdfMatrix(rgs.ShowGroup);
				rgs.CloseGroup.EditBitmap(code, this.messageEnabled);

				glyphX = this.messageEnabled[3] * 0.001;
				glyphY = this.messageEnabled[4] * 0.001;
				tX = glyphX * rgs.FontSize;
				tY = glyphY * rgs.FontSize;
				rgs.ShowGroup.Translate(-tX, -tY);
			}

			glyphCTM = new PdfMatrix(rgs.ShowGroup);
			glyphCTM.Multiply(textCTM1);

			// The first glyph of a show operand fixes ViewView as its glyph matrix with the
			// translation zeroed.
			if (rgs.JoinFile.Count == 0)
			{
				rgs.ViewView = new PdfMatrix(glyphCTM);
				rgs.ViewView.TX = 0;
				rgs.ViewView.TY = 0;
			}

			dc = new GlyphDisplayContext();
			dc.GlyphIndex = cid;
			dc.X = glyphCTM.TX;
			dc.Y = glyphCTM.TY;
			rgs.JoinFile.Add(dc);

			// InsertStub overwrites the scratch buffer; entry 2 is then used as the glyph width.
			rgs.CloseGroup.InsertStub(code, this.messageEnabled);

			glyphWidth = this.messageEnabled[2];

			// An outline is built unless the font's PrintActivity reports TeltanexToken.nodeMap,
			// and never for code 32 with cid 0 under WinAnsiEncoding.
			if (rgs.CloseGroup.CheckNode.PrintActivity.CloseDeployment != TeltanexToken.nodeMap)
			{
				if (!(code == 32 && cid == 0 && rgs.CloseGroup.EnableAspect.PublishFile == PdfNames.WinAnsiEncoding.Value))
				{
					// Fonts whose BaseFont is /Symbol pass a width of zero to FormatPane.
					if (rgs.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, string.Empty) == PdfNames.Symbol.Value)
					{
						glyphWidth = 0;
					}

					// The shared path is lent to FormatPane after EditOptions is called on it.
					this.dataLength.EditOptions();

					vectorGlyph = rgs.CloseGroup.CheckNode.PrintActivity.FormatPane(cid, rgs.CloseGroup, glyphWidth, this.dataLength);
					dc.VectorGlyph = vectorGlyph;
				}
			}

			if (rgs.CloseGroup.PublishTemplate)
			{
				// Horizontal advance is (width / 1000 × size + Tc) × Th. Example: width 500, size
				// 12, Tc 0.5, Th 1 gives 6.5.
				textAdvance = (this.messageEnabled[2] * 0.001 * rgs.FontSize + rgs.CharacterSpacing) * rgs.HorizontalScaling;
				rgs.ShowGroup.Translate(textAdvance, 0.0);
			}
			else
			{
				// Vertical case: the metrics are read again because InsertStub overwrote the
				// buffer, ShowGroup returns to the unshifted copy, and it moves by width / 1000 ×
				// size + Tc along y with no scaling.
				rgs.CloseGroup.EditBitmap(code, this.messageEnabled);
				textAdvance = this.messageEnabled[2] * 0.001 * rgs.FontSize + rgs.CharacterSpacing;
				rgs.ShowGroup = textCTM;
				rgs.ShowGroup.Translate(0.0, textAdvance);
			}
		}

		/// <summary>
		/// Decides whether an optional-content group or membership dictionary is visible for the
		/// target. With no OCProperties, or a Type other than OCG or OCMD, the result is true.
		/// </summary>
		internal bool ViewConfig(PdfCosDictionary ocg, PdfLayerRenderTarget target)
		{
			bool result = true;

			if (this.wrapperAvailable != null)
			{
				var type = ocg.GetKeyValueAsString(PdfNames.Type, string.Empty);
				if (type == PdfNames.OCG.Value)
				{
					result = JoinReference(ocg, target);
				}
				else if (type == PdfNames.OCMD.Value)
				{
					// OCGs may be an array or a single dictionary, which is wrapped in a new
					// array; with neither, the result stays true.
					var ocg1 = ocg[PdfNames.OCGs] as PdfCosArray;

					if (ocg1 == null)
					{
						var d = ocg[PdfNames.OCGs] as PdfCosDictionary;

						if (d != null)
						{
							ocg1 = new PdfCosArray();
							ocg1.Add(d);
						}
					}

					if (ocg1 != null)
					{
						var res = new bool[ocg1.Length];
						for (int i = 0; i < ocg1.Length; i++)
						{
							res[i] = JoinReference((ocg1[i] as PdfCosDictionary), target);
						}

						// The policy defaults to AnyOn and an unknown policy leaves true. Example
						// with groups [on, off]: AllOn false, AnyOn true, AllOff false, AnyOff
						// true. An empty array gives AllOn true, AnyOn false, AllOff true, AnyOff
						// false.
						var policy = ocg.GetKeyValueAsString(PdfNames.P, PdfNames.AnyOn.Value);
						if (policy == PdfNames.AllOn.Value)
						{
							result = true;
							for (int i = 0; i < res.Length; i++)
							{
								result = result && res[i];
							}
						}
						else if (policy == PdfNames.AnyOn.Value)
						{
							result = false;
							for (int i = 0; i < res.Length; i++)
							{
								result = result || res[i];
							}
						}
						else if (policy == PdfNames.AllOff.Value)
						{
							result = false;
							for (int i = 0; i < res.Length; i++)
							{
								result = result || res[i];
							}
							result = !result;
						}
						else if (policy == PdfNames.AnyOff.Value)
						{
							result = true;
							for (int i = 0; i < res.Length; i++)
							{
								result = result && res[i];
							}
							result = !result;
						}
					}
				}

			}

			return result;
		}

		/// <summary>
		/// Visibility of one group: the ViewState entry must equal ON, then Usage/View's ViewState
		/// overrides, then for Print or Export targets the matching usage state overrides last.
		/// Values other than ON or OFF keep the earlier result. Example: ViewState ON, View OFF,
		/// Print target with PrintState ON gives true.
		/// </summary>
		private bool JoinReference(PdfCosDictionary ocg, PdfLayerRenderTarget target)
		{
			bool result = true;

			if (target == PdfLayerRenderTarget.None)
			{
				// Returns true without reading the group when the target is None.
				return true;
			}

			result = ocg.GetKeyValueAsString(PdfCustomNames.ViewState, string.Empty) == PdfNames.ON.Value;
			var usage = ocg[PdfNames.Usage] as PdfCosDictionary;
			if (usage != null)
			{
				var view = usage[PdfNames.View] as PdfCosDictionary;
				if (view != null)
				{
					var state = view.GetKeyValueAsString(PdfNames.ViewState, string.Empty);
					if (state == PdfNames.ON.Value)
					{
						result = true;
					}
					else if (state == PdfNames.OFF.Value)
					{
						result = false;
					}
				}

				// Other targets depend only on the View entry.
				switch (target)
				{
					case PdfLayerRenderTarget.Print:
						{
							var print = usage[PdfNames.Print] as PdfCosDictionary;
							if (print != null)
							{
								var state = print.GetKeyValueAsString(PdfNames.PrintState, string.Empty);
								if (state == PdfNames.ON.Value)
								{
									result = true;
								}
								else if (state == PdfNames.OFF.Value)
								{
									result = false;
								}
							}
							break;
						}
					case PdfLayerRenderTarget.Export:
						{
							var export = usage[PdfNames.Export] as PdfCosDictionary;
							if (export != null)
							{
								var state = export.GetKeyValueAsString(PdfNames.ExportState, string.Empty);
								if (state == PdfNames.ON.Value)
								{
									result = true;
								}
								else if (state == PdfNames.OFF.Value)
								{
									result = false;
								}
							}
							break;
						}
				}
			}

			return result;
		}


	}
}
