/*
 * Interprets a PDF page content stream one operator at a time for rendering. HandleOperator keeps
 * a stack of PdfRenderingGraphicsState entries and builds path segments in one shared
 * ExtensibleGraphicPath. It lays out text glyph by glyph, and it hands paints, clips, images,
 * shadings, patterns, forms and several state changes to callback fields that the owning code
 * assigns before parsing. Optional-content markers (BDC, BMC, EMC) drive a visibility stack: while
 * content is hidden, painting, text showing and images are skipped, but state operators still
 * apply. Fonts are cached per resource name and by object number in a caller-supplied dictionary.
 * Problems are appended to a caller-supplied error list and may also throw, depending on the
 * PdfRenderingErrorHandling mode.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Content;

using MivaFen.Core.Exceptions;
using MivaFen.Graphics.Text;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class RegistrySerializer : PdfContentParser
	{
		/// <summary>
		/// Page number copied into every PdfRenderingError this parser records.
		/// </summary>
		private int optionsDisposed;
		/// <summary>
		/// Pool of graphics states released by PopGraphicsState; ReplaceAspect takes from it before
		/// allocating, so repeated q/Q pairs reuse the same objects.
		/// </summary>
		private Stack<PdfRenderingGraphicsState> nextOptions;
		/// <summary>
		/// The caller's error list; errors are only appended to it here.
		/// </summary>
		private List<PdfRenderingError> pathMap;
		private bool sessionCollection;
		/// <summary>
		/// The renderOption constructor argument, passed on to GraphicSoftMask.InsertPlugin and
		/// GraphicShading.CheckServer.
		/// </summary>
		private int captionList;
		/// <summary>
		/// Optional-content dictionary; when it is null, ShowClient reports every marked section as
		/// visible.
		/// </summary>
		private PdfCosDictionary currentUrl;
		/// <summary>
		/// Layer target; when it is None, the BDC, BMC and EMC handlers do nothing, so visibility
		/// stays true.
		/// </summary>
		private PdfLayerRenderTarget currentCaption;
		/// <summary>
		/// One visibility entry per open BDC or BMC section, popped at the matching EMC.
		/// </summary>
		private Stack<bool> firstTimer;
		/// <summary>
		/// Current visibility; it gates painting, clipping after paints, text showing, shadings,
		/// XObjects and inline image drawing. It starts as true.
		/// </summary>
		private bool containerLength;
		private string propStoreLength;

		/// <summary>
		/// Scratch buffer filled by the font's TestAssembly and DeleteFile; LoadTextFile reads
		/// indices 2, 3 and 4 from it after each call.
		/// </summary>
		private double[] lineAvailable;

		/// <summary>
		/// Current path, built by m, l, re, c, v, y and h, reset by GenerateToolbar after each
		/// painting operator, and also handed to glyph outline building.
		/// </summary>
		private ExtensibleGraphicPath windowCollection;
		/// <summary>
		/// Pending clip path set by W or W*; it is applied through rootLock after the next painting
		/// operator or n and then cleared.
		/// </summary>
		private ExtensibleGraphicPath messageDisposed;
		/// <summary>
		/// Fill rule that goes with the pending clip in messageDisposed.
		/// </summary>
		private PdfFillMode versionCache;

		/// <summary>
		/// Clip depth exposed through AttachPartition; it starts at 0 or at the initial state's
		/// ClipDepth.
		/// </summary>
		private int uriList;
		/// <summary>
		/// Counter incremented at each BT and stamped into the state's SortDeployment; exposed
		/// through FormatFile.
		/// </summary>
		private int pathCollection;

		/// <summary>
		/// Image decoder context passed to PdfImageDecoder.Decode for XObject images and to
		/// HandleInlineImage for inline images.
		/// </summary>
		protected MivaFen.Imaging.PdfImageDecoderContext dataCollection;
		/// <summary>
		/// Error handling mode; it defaults to IgnorePageContentErrors and can be changed through
		/// HideComponent.
		/// </summary>
		private PdfRenderingErrorHandling previousCaption;

		/// <summary>
		/// Font substitution handed to the SolutionSettings font builders in BuildSelection.
		/// </summary>
		internal PdfFontSubstitution variableSet;
		/// <summary>
		/// Stroke callback, used by S and s with the current path and top state.
		/// </summary>
		internal TemplateScope syncObjectPosition;
		/// <summary>
		/// Fill callback, used by f, F and f* with the fill rule chosen by the operator.
		/// </summary>
		internal PackageConverter cancelAvailable;
		/// <summary>
		/// Fill-and-stroke callback, used by B, B*, b and b*.
		/// </summary>
		internal VectorTree userDataHandle;
		/// <summary>
		/// Clip callback; it receives pending W/W* clips with false as its last argument and the
		/// text clip at ET with true.
		/// </summary>
		internal VectorDictionary rootLock;
		/// <summary>
		/// Invoked after q or PushGraphicsState with the newly pushed top state.
		/// </summary>
		internal MemoryProvider reasonInitialized;
		/// <summary>
		/// Invoked after a successful graphics state restore with the state that is on top again.
		/// </summary>
		internal AssistantEditor containerList;
		/// <summary>
		/// Receives the shading built for the sh operator.
		/// </summary>
		internal NetworkEventArgs handlerEnabled;
		/// <summary>
		/// Invoked after gs has applied line, alpha and soft-mask settings.
		/// </summary>
		internal AssistantHelper activeWindow;
		/// <summary>
		/// Invoked after gs has successfully parsed a blend mode.
		/// </summary>
		internal AddinSettings parentUri;
		/// <summary>
		/// Draws images that are not image masks, from Do and BI.
		/// </summary>
		internal PageProvider parentContainer;
		/// <summary>
		/// Draws image masks, from Do and BI.
		/// </summary>
		internal PageProvider wrapperHandle;
		/// <summary>
		/// Handles form XObjects, receiving the ancestors set for nested processing.
		/// </summary>
		internal MethodEditor node;
		/// <summary>
		/// Handles tiling patterns; its bool argument is true for stroke and false for fill.
		/// </summary>
		internal SolutionSerializer syncObjectHeader;
		/// <summary>
		/// Invoked once a text-show operator has filled the state's glyph list.
		/// </summary>
		internal LineScope valuesID;

		private Dictionary<string, PdfColorSpace> childContainer;
		/// <summary>
		/// Font provider cache for this instance, keyed by a prefix string plus the font resource
		/// name.
		/// </summary>
		private Dictionary<string, object> userDataList;
		/// <summary>
		/// Caller-supplied font cache keyed by the font dictionary's object number, so entries
		/// survive beyond this parser instance.
		/// </summary>
		private Dictionary<long, object> dataList;

		/// <summary>
		/// Creates a parser whose top state is a fresh PdfRenderingGraphicsState; clip depth and
		/// the BT counter start at 0.
		/// </summary>
		internal RegistrySerializer(Dictionary<long, object> fontCache, int pageNumber, List<PdfRenderingError> errors, byte[] content, ExtensibleGraphicPath path, PdfLayerRenderTarget layerTarget, PdfCosDictionary optionalContent, bool renderFlag, int renderOption)
			: base(null, content)
		{
			this.propStoreLength = System.Guid.NewGuid().ToString();
			// The base constructor leaves a state on the stack. It is replaced because every later
			// cast with as assumes a PdfRenderingGraphicsState on top.
			this.graphicsState.Pop();
			this.graphicsState.Push(new PdfRenderingGraphicsState());
			// A supplied path is reused after CheckServer; a null path gets a new
			// ExtensibleGraphicPath.
			if (path == null)
			{
				this.windowCollection = new ExtensibleGraphicPath();
			}
			else
			{
				this.windowCollection = path;
				this.windowCollection.CheckServer();
			}
			this.childContainer = new Dictionary<string, PdfColorSpace>();
			this.userDataList = new Dictionary<string, object>();
			this.dataList = fontCache;
			// Sixty-four slots are allocated once and reused for every glyph metric query.
			this.lineAvailable = new double[64];
			this.uriList = 0;
			this.pathCollection = 0;
			this.previousCaption = PdfRenderingErrorHandling.IgnorePageContentErrors;
			this.optionsDisposed = pageNumber;
			this.pathMap = errors;
			this.currentCaption = layerTarget;
			this.currentUrl = optionalContent;
			this.firstTimer = new Stack<bool>();
			// Content counts as visible until a BDC marks it hidden.
			this.containerLength = true;
			this.sessionCollection = renderFlag;
			this.nextOptions = new Stack<PdfRenderingGraphicsState>();
			this.captionList = renderOption;
		}

		/// <summary>
		/// Creates a parser that continues from initialState: the top state is filled from it, and
		/// the clip depth and BT counter carry on from its ClipDepth and SortDeployment.
		/// </summary>
		internal RegistrySerializer(PdfRenderingGraphicsState initialState, Dictionary<long, object> fontCache, int pageNumber, List<PdfRenderingError> errors, byte[] content, ExtensibleGraphicPath path, PdfLayerRenderTarget layerTarget, PdfCosDictionary optionalContent, bool renderFlag, int renderOption)
			: base(null, initialState, content)
		{
			// The pool must exist before ReplaceAspect runs below, because ReplaceAspect reads
			// nextOptions.Count.
			this.nextOptions = new Stack<PdfRenderingGraphicsState>();
			this.propStoreLength = System.Guid.NewGuid().ToString();
			this.graphicsState.Pop();
			this.graphicsState.Push(ReplaceAspect(initialState));
			if (path == null)
			{
				this.windowCollection = new ExtensibleGraphicPath();
			}
			else
			{
				this.windowCollection = path;
				this.windowCollection.CheckServer();
			}
			this.childContainer = new Dictionary<string, PdfColorSpace>();
			this.userDataList = new Dictionary<string, object>();
			this.dataList = fontCache;
			this.lineAvailable = new double[64];
			this.uriList = initialState.ClipDepth;
			// For example, an initial state with SortDeployment 5 makes the next BT stamp 6.
			this.pathCollection = initialState.SortDeployment;
			this.previousCaption = PdfRenderingErrorHandling.IgnorePageContentErrors;
			this.optionsDisposed = pageNumber;
			this.pathMap = errors;
			this.currentCaption = layerTarget;
			this.currentUrl = optionalContent;
			this.firstTimer = new Stack<bool>();
			this.containerLength = true;
			this.sessionCollection = renderFlag;

			this.captionList = renderOption;
		}

		/// <summary>
		/// Exposes the clip depth held in uriList.
		/// </summary>
		internal int AttachPartition
		{
			get { return this.uriList; }
			set { this.uriList = value; }
		}


		/// <summary>
		/// Exposes the BT counter; after three BT operators from 0 it reads 3.
		/// </summary>
		internal int FormatFile
		{
			get { return this.pathCollection; }
			set { this.pathCollection = value; }
		}

		/// <summary>
		/// Exposes the image decoder context used for Do and BI images.
		/// </summary>
		internal MivaFen.Imaging.PdfImageDecoderContext LoadResource
		{
			get { return this.dataCollection; }
			set { this.dataCollection = value; }
		}

		/// <summary>
		/// Exposes the error handling mode that every error branch below consults.
		/// </summary>
		internal PdfRenderingErrorHandling HideComponent
		{
			get { return this.previousCaption; }
			set { this.previousCaption = value; }
		}

        /// <summary>
        /// Produces a state for a push: it reuses a pooled state when one exists, otherwise
        /// allocates one, and then refreshes it from source through UpdateFromGraphicsState.
        /// </summary>
        private PdfRenderingGraphicsState ReplaceAspect(PdfRenderingGraphicsState source)
		{
			PdfRenderingGraphicsState result;
			if (this.nextOptions.Count == 0)
			{
				result = new PdfRenderingGraphicsState();
			}
			else
			{
				result = this.nextOptions.Pop();
			}
			result.UpdateFromGraphicsState(source);
			return result;
		}

        /// <summary>
        /// Ends the current path: it drops any pending clip and calls RebuildDirectory on the
        /// shared path. Painting operators call it even when content is hidden, so the next path
        /// starts fresh.
        /// </summary>
        private void GenerateToolbar()
		{
			this.messageDisposed = null;
			windowCollection.RebuildDirectory();
		}

        /// <summary>
        /// Handles an operator.
        /// </summary>
        /// <param name="op">The operator.</param>
        /// <param name="doubleOperands">The double operands.</param>
        /// <param name="objectOperands">The object operands.</param>
        /// <param name="ancestors">The dictionaries already being processed.</param>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// On a failed validation, ThrowException and ThrowExceptionForAnyErrors throw without
			// recording. Other modes record an InvalidPageContentOperator error,
			// IgnorePageContentErrors and IgnoreAllErrors then still throw, and the two
			// AndContinue modes return with the operator skipped.
			if (!this.IsValidOperator(op, doubleOperands, objectOperands))
			{
				string text = string.Format(ServerFactory.InsertToolbox(2199), new object[]
				{
					op,
					doubleOperands[0],
					objectOperands.Count
				});
				if (this.previousCaption == PdfRenderingErrorHandling.ThrowException || this.previousCaption == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw new PdfInvalidPageContentException(text);
				}
				PdfRenderingError item = new PdfRenderingError(this.optionsDisposed, PdfRenderingErrorType.InvalidPageContentOperator, text);
				this.pathMap.Add(item);
				if (this.previousCaption == PdfRenderingErrorHandling.IgnorePageContentErrors || this.previousCaption == PdfRenderingErrorHandling.IgnoreAllErrors)
				{
					throw new PdfInvalidPageContentException(item.Message);
				}
			}
			else
			{
				// BDC only affects visibility when a layer target is set. A section is judged by
				// ShowClient only when there are at least two operands, the first is a name equal
				// to the string from InsertToolbox(2409), and the second names a property
				// resource; otherwise flag stays true.
				if (op == PdfContentStreamOperatorType.BDC)
				{
					if (this.currentCaption != PdfLayerRenderTarget.None)
					{
						bool flag = true;
						if (objectOperands.Count > 1)
						{
							PdfCosName pdfCosName = objectOperands[0] as PdfCosName;
							if (pdfCosName != null)
							{
								if (pdfCosName.Value == ServerFactory.InsertToolbox(2409))
								{
									PdfCosName pdfCosName2 = objectOperands[1] as PdfCosName;
									if (pdfCosName2 != null)
									{
										var pdfCosDictionary = (base.context as PdfContentStreamContainer).GetPropertyResource(pdfCosName2);
										if (pdfCosDictionary != null)
										{
											flag = this.ShowClient(pdfCosDictionary, this.currentCaption);
										}
									}
								}
							}
						}
						// Combining with the enclosing visibility keeps a nested section hidden:
						// an enclosing false and flag true give false.
						this.containerLength = (flag && this.containerLength);
						// The combined flag is pushed for every BDC, even when the lookup fails, so each
						// EMC always has a matching entry to pop.
						this.firstTimer.Push(this.containerLength);
					}
				}
				else if (op == PdfContentStreamOperatorType.BMC)
				{
					if (this.currentCaption != PdfLayerRenderTarget.None)
					{
						bool item2 = (this.firstTimer.Count > 0) ? this.firstTimer.Peek() : true;
						this.firstTimer.Push(item2);
					}
				}
				else
				{
					// EMC pops its section and restores visibility from the enclosing entry. An
					// unmatched EMC on an empty stack simply sets visibility to true.
					if (op == PdfContentStreamOperatorType.EMC)
					{
						if (this.currentCaption != PdfLayerRenderTarget.None)
						{
							if (this.firstTimer.Count > 0)
							{
								this.firstTimer.Pop();
							}
							this.containerLength = ((this.firstTimer.Count > 0) ? this.firstTimer.Peek() : true);
						}
					}
				}


				// Both push operators copy the top state into a pooled or new object, so later
				// changes affect only the new level.
				if (op == PdfContentStreamOperatorType.PushGraphicsState || op == PdfContentStreamOperatorType.q)
				{
					PdfGraphicsState graphicsState = this.graphicsState.Peek();
					this.graphicsState.Push(this.ReplaceAspect(graphicsState as PdfRenderingGraphicsState));
					this.reasonInitialized.Invoke(this.graphicsState.Peek() as PdfRenderingGraphicsState);
				}
				else if (op == PdfContentStreamOperatorType.PopGraphicsState)
				{
					// A restore discards any pending clip path, because it belongs to the state
					// being left.
					this.messageDisposed = null;
					// The bottom state is never popped. The popped state goes back to the pool for
					// reuse by the next push.
					if (this.graphicsState.Count > 1)
					{
						PdfGraphicsState graphicsState2 = this.graphicsState.Peek();

						this.graphicsState.Pop();
						this.nextOptions.Push(graphicsState2 as PdfRenderingGraphicsState);
						graphicsState2 = this.graphicsState.Peek();
						this.containerList.Invoke(graphicsState2 as PdfRenderingGraphicsState);
					}
					else
					{
						// Too many restores: the ThrowException modes throw at once; other modes
						// record TooManyGraphicsStateRestores, IgnorePageContentErrors and
						// IgnoreAllErrors then throw, and the AndContinue modes carry on.
						if (this.previousCaption == PdfRenderingErrorHandling.ThrowException || this.previousCaption == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
						{
							throw new PdfInvalidPageContentException(ServerFactory.InsertToolbox(2416));
						}
						PdfRenderingError item3 = new PdfRenderingError(this.optionsDisposed, PdfRenderingErrorType.TooManyGraphicsStateRestores, ServerFactory.InsertToolbox(2416));
						this.pathMap.Add(item3);
						if (this.previousCaption == PdfRenderingErrorHandling.IgnorePageContentErrors || this.previousCaption == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidPageContentException(item3.Message);
						}
					}
				}
				else if (op == PdfContentStreamOperatorType.gs)
				{
					// gs applies a named ExtGState resource to the current top state through
					// AddActivity.
					PdfCosName stateName = objectOperands[0] as PdfCosName;
					this.AddActivity(stateName, this.graphicsState.Peek());
				}
				else if (op == PdfContentStreamOperatorType.CS)
				{
					PdfCosName strokeColorSpaceName = objectOperands[0] as PdfCosName;
					this.ViewMenu(strokeColorSpaceName);
				}
				else if (op == PdfContentStreamOperatorType.cs)
				{
					PdfCosName fillColorSpaceName = objectOperands[0] as PdfCosName;
					this.CheckStream(fillColorSpaceName);
				}
				else if (op == PdfContentStreamOperatorType.SC)
				{
					// Component values start at operand index 1, and the count comes from the
					// current stroke color space; under DeviceCMYK, operands 1 to 4 are copied.
					PdfGraphicsState graphicsState4 = this.graphicsState.Peek();
					double[] array = new double[graphicsState4.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, array, 0, array.Length);
					graphicsState4.StrokeColor = array;
				}
				else if (op == PdfContentStreamOperatorType.SCN)
				{
					PdfGraphicsState strokeState = this.graphicsState.Peek();
					// With no stroke color space set, SCN changes nothing.
					if (strokeState.StrokeColorSpace != null)
					{
						if (strokeState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
						{
							// For a Pattern color space, the pattern name is kept as the stroke
							// color space ID, and the pattern resource decides what happens next.
							strokeState.StrokeColorSpaceID = objectOperands[0].ToString();
							PdfCosDictionary patternResource = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
							if (patternResource != null)
							{
								// PatternType defaults to 0 when missing, so neither branch below
								// runs and only the ID is stored.
								int keyValueAsNumber = (int)patternResource.GetKeyValueAsNumber(PdfNames.PatternType, 0.0);
								if (keyValueAsNumber == 1)
								{
									int keyValueAsNumber2 = (int)patternResource.GetKeyValueAsNumber(PdfNames.PaintType, 1.0);
									// PaintType 2, uncolored tiling in PDF, takes exactly four
									// operand values starting at index 1 as the color; PaintType
									// defaults to 1, which keeps the existing color.
									if (keyValueAsNumber2 == 2)
									{
										double[] array2 = new double[4];
										Array.Copy(doubleOperands, 1, array2, 0, array2.Length);
										strokeState.StrokeColor = array2;
									}
									// The tiling pattern callback runs for both paint types, with
									// true marking the stroke side.
									this.syncObjectHeader.Invoke(patternResource, strokeState as PdfRenderingGraphicsState, true, ancestors);
								}
								else
								{
									// PatternType 2 builds a GraphicPattern whose shading comes
									// from the pattern dictionary, including its Matrix if
									// present.
									if (keyValueAsNumber == 2)
									{
										(strokeState as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
										(strokeState as PdfRenderingGraphicsState).StrokePattern.Shading = this.PrintPath(strokeState, patternResource);
									}
								}
							}
						}
						else
						{
							// A non-pattern space copies as many operand values as the space has
							// components.
							double[] array3 = new double[strokeState.StrokeColorSpace.ColorComponentCount];
							Array.Copy(doubleOperands, 1, array3, 0, array3.Length);
							strokeState.StrokeColor = array3;
						}
					}
				}
				else if (op == PdfContentStreamOperatorType.sc)
				{
					// Same as SC, but for the fill color and fill color space.
					PdfGraphicsState graphicsState5 = this.graphicsState.Peek();
					double[] array4 = new double[graphicsState5.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, array4, 0, array4.Length);
					graphicsState5.FillColor = array4;
				}
				else if (op == PdfContentStreamOperatorType.scn)
				{
					PdfGraphicsState fillState = this.graphicsState.Peek();
					// Mirrors the SCN handling above for the fill side, passing false to the
					// tiling pattern callback.
					if (fillState.FillColorSpace != null)
					{
						if (fillState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
						{
							fillState.FillColorSpaceID = objectOperands[0].ToString();
							PdfCosDictionary patternResource2 = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
							if (patternResource2 != null)
							{
								int keyValueAsNumber3 = (int)patternResource2.GetKeyValueAsNumber(PdfNames.PatternType, 0.0);
								if (keyValueAsNumber3 == 1)
								{
									int keyValueAsNumber4 = (int)patternResource2.GetKeyValueAsNumber(PdfNames.PaintType, 1.0);
									if (keyValueAsNumber4 == 2)
									{
										double[] array5 = new double[4];
										Array.Copy(doubleOperands, 1, array5, 0, array5.Length);
										fillState.FillColor = array5;
									}
									this.syncObjectHeader.Invoke(patternResource2, fillState as PdfRenderingGraphicsState, false, ancestors);
								}
								else
								{
									if (keyValueAsNumber3 == 2)
									{
										(fillState as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
										(fillState as PdfRenderingGraphicsState).FillPattern.Shading = this.PrintPath(fillState, patternResource2);
									}
								}
							}
						}
						else
						{
							double[] array6 = new double[fillState.FillColorSpace.ColorComponentCount];
							Array.Copy(doubleOperands, 1, array6, 0, array6.Length);
							fillState.FillColor = array6;
						}
					}
				}
				else if (op == PdfContentStreamOperatorType.RG)
				{
					// The device space is set first so that ColorComponentCount is already 3 when
					// the operands are copied; K and k do the same with 4, G and g with 1.
					this.ViewMenu(PdfNames.DeviceRGB);
					PdfGraphicsState graphicsState6 = this.graphicsState.Peek();
					double[] array7 = new double[graphicsState6.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, array7, 0, array7.Length);
					graphicsState6.StrokeColor = array7;
				}
				else if (op == PdfContentStreamOperatorType.rg)
				{
					this.CheckStream(PdfNames.DeviceRGB);
					PdfGraphicsState graphicsState7 = this.graphicsState.Peek();
					double[] array8 = new double[graphicsState7.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, array8, 0, array8.Length);
					graphicsState7.FillColor = array8;
				}
				else if (op == PdfContentStreamOperatorType.K)
				{
					this.ViewMenu(PdfNames.DeviceCMYK);
					PdfGraphicsState graphicsState8 = this.graphicsState.Peek();
					double[] array9 = new double[graphicsState8.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, array9, 0, array9.Length);
					graphicsState8.StrokeColor = array9;
				}
				else if (op == PdfContentStreamOperatorType.k)
				{
					this.CheckStream(PdfNames.DeviceCMYK);
					PdfGraphicsState graphicsState9 = this.graphicsState.Peek();
					double[] array10 = new double[graphicsState9.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, array10, 0, array10.Length);
					graphicsState9.FillColor = array10;
				}
				else if (op == PdfContentStreamOperatorType.G)
				{
					this.ViewMenu(PdfNames.DeviceGray);
					PdfGraphicsState graphicsState10 = this.graphicsState.Peek();
					double[] array11 = new double[graphicsState10.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, array11, 0, array11.Length);
					graphicsState10.StrokeColor = array11;
				}
				else if (op == PdfContentStreamOperatorType.g)
				{
					this.CheckStream(PdfNames.DeviceGray);
					PdfGraphicsState graphicsState11 = this.graphicsState.Peek();
					double[] array12 = new double[graphicsState11.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, array12, 0, array12.Length);
					graphicsState11.FillColor = array12;
				}
				else if (op == PdfContentStreamOperatorType.cm)
				{
					// The six operands from index 1 form a matrix that is multiplied into the top
					// state's CTM in place.
					PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					this.graphicsState.Peek().CTM.Multiply(matrix, false);
				}
				else if (op == PdfContentStreamOperatorType.m)
				{
					// m and l add points to the shared path; their coordinates are operands 1 and
					// 2.
					this.windowCollection.PublishDomain(doubleOperands[1], doubleOperands[2]);
				}
				else if (op == PdfContentStreamOperatorType.l)
				{
					this.windowCollection.HideServer(doubleOperands[1], doubleOperands[2]);
				}
				else if (op == PdfContentStreamOperatorType.re)
				{
					// re expands to four corners and a close; re 10 20 30 40 visits (10,20),
					// (40,20), (40,60), (10,60).
					double x = doubleOperands[1];
					double y = doubleOperands[2];
					double width = doubleOperands[3];
					double height = doubleOperands[4];
					this.windowCollection.PublishDomain(x, y);
					this.windowCollection.HideServer(x + width, y);
					this.windowCollection.HideServer(x + width, y + height);
					this.windowCollection.HideServer(x, y + height);
					// After closing, QuoteFile receives the rectangle's origin again.
					this.windowCollection.SelectProcess();
					this.windowCollection.QuoteFile(x, y);
				}
				else if (op == PdfContentStreamOperatorType.c)
				{
					// c, v and y pass their operand values from index 1 straight to the path's
					// curve methods.
					this.windowCollection.UpdatePane(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
				}
				else if (op == PdfContentStreamOperatorType.v)
				{
					this.windowCollection.CopyMenu(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
				}
				else if (op == PdfContentStreamOperatorType.y)
				{
					this.windowCollection.CloneQueue(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
				}
				else if (op == PdfContentStreamOperatorType.h)
				{
					// h closes the current subpath without painting.
					this.windowCollection.SelectProcess();
				}
				else if (op == PdfContentStreamOperatorType.n)
				{
					// n paints nothing, but a pending clip is still applied before the path is
					// discarded.
					if (this.messageDisposed != null)
					{
						this.rootLock.Invoke(this.messageDisposed, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.versionCache, false);
						this.messageDisposed = null;
					}
					this.GenerateToolbar();
				}
				else if (op == PdfContentStreamOperatorType.w)
				{
					this.graphicsState.Peek().LineWidth = doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.j)
				{
					// Line join and cap operands are truncated to int before the enum cast, so 1.7
					// becomes 1.
					this.graphicsState.Peek().LineJoin = (PdfLineJoin)((int)doubleOperands[1]);
				}
				else if (op == PdfContentStreamOperatorType.J)
				{
					this.graphicsState.Peek().LineCap = (PdfLineCap)((int)doubleOperands[1]);
				}
				else if (op == PdfContentStreamOperatorType.d)
				{
					PdfGraphicsState graphicsState14 = this.graphicsState.Peek();
					graphicsState14.DashPhase = doubleOperands[1];
					// The dash phase is operand 1, and the dash array is converted from the array
					// operand by FormConverter.InsertToolbox.
					graphicsState14.DashPattern = FormConverter.InsertToolbox(objectOperands[0] as PdfCosArray);
				}
				else if (op == PdfContentStreamOperatorType.S)
				{
					// Painting happens before the pending clip is applied, so the clip only
					// affects later content. When hidden, neither happens and GenerateToolbar
					// below drops the clip.
					if (this.containerLength)
					{
						this.syncObjectPosition.Invoke(this.windowCollection, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);
						if (this.messageDisposed != null)
						{
							this.rootLock.Invoke(this.messageDisposed, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.versionCache, false);
							this.messageDisposed = null;
						}
					}
					this.GenerateToolbar();
				}
				else if (op == PdfContentStreamOperatorType.s)
				{
					// s closes the subpath before stroking; S does not.
					if (this.containerLength)
					{
						this.windowCollection.SelectProcess();
						this.syncObjectPosition.Invoke(this.windowCollection, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);
						if (this.messageDisposed != null)
						{
							this.rootLock.Invoke(this.messageDisposed, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.versionCache, false);
							this.messageDisposed = null;
						}
					}
					this.GenerateToolbar();
				}
				else if (op == PdfContentStreamOperatorType.f || op == PdfContentStreamOperatorType.F)
				{
					// f and F both fill with the nonzero rule; f* below uses even-odd.
					if (this.containerLength)
					{
						this.cancelAvailable.Invoke(this.windowCollection, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Nonzero, false);
						if (this.messageDisposed != null)
						{
							this.rootLock.Invoke(this.messageDisposed, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.versionCache, false);
							this.messageDisposed = null;
						}
					}
					this.GenerateToolbar();
				}
				else if (op == PdfContentStreamOperatorType.fEven)
				{
					if (this.containerLength)
					{
						this.cancelAvailable.Invoke(this.windowCollection, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);
						if (this.messageDisposed != null)
						{
							this.rootLock.Invoke(this.messageDisposed, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.versionCache, false);
							this.messageDisposed = null;
						}
					}
					this.GenerateToolbar();
				}
				else if (op == PdfContentStreamOperatorType.b)
				{
					// b and b* close the subpath first; B and B* fill and stroke the path as it
					// stands.
					if (this.containerLength)
					{
						this.windowCollection.SelectProcess();
						this.userDataHandle.Invoke(this.windowCollection, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Nonzero, false);
						if (this.messageDisposed != null)
						{
							this.rootLock.Invoke(this.messageDisposed, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.versionCache, false);
							this.messageDisposed = null;
						}
					}
					this.GenerateToolbar();
				}
				else if (op == PdfContentStreamOperatorType.bEven)
				{
					if (this.containerLength)
					{
						this.windowCollection.SelectProcess();
						this.userDataHandle.Invoke(this.windowCollection, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);
						if (this.messageDisposed != null)
						{
							this.rootLock.Invoke(this.messageDisposed, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.versionCache, false);
							this.messageDisposed = null;
						}
					}
					this.GenerateToolbar();
				}
				else if (op == PdfContentStreamOperatorType.B)
				{
					if (this.containerLength)
					{
						this.userDataHandle.Invoke(this.windowCollection, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Nonzero, false);
						if (this.messageDisposed != null)
						{
							this.rootLock.Invoke(this.messageDisposed, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.versionCache, false);
							this.messageDisposed = null;
						}
					}
					this.GenerateToolbar();
				}
				else if (op == PdfContentStreamOperatorType.BEven)
				{
					if (this.containerLength)
					{
						this.userDataHandle.Invoke(this.windowCollection, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);
						if (this.messageDisposed != null)
						{
							this.rootLock.Invoke(this.messageDisposed, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.versionCache, false);
							this.messageDisposed = null;
						}
					}
					this.GenerateToolbar();
				}
				else if (op == PdfContentStreamOperatorType.W)
				{
					// A path of exactly two points whose first recorded operator is 0 is not taken
					// as a clip; W returns and leaves any earlier pending clip in place.
					if (this.windowCollection.PointsCount == 2)
					{
						if (this.windowCollection.Operators[this.windowCollection.OperatorsStart] == 0)
						{
							return;
						}
					}
					// The pending clip holds the same path object that painting uses, and it is
					// consumed by the next painting operator or n.
					this.messageDisposed = this.windowCollection;
					this.versionCache = PdfFillMode.Nonzero;
				}
				else if (op == PdfContentStreamOperatorType.WEven)
				{
					if (this.windowCollection.PointsCount == 2)
					{
						if (this.windowCollection.Operators[this.windowCollection.OperatorsStart] == 0)
						{
							return;
						}
					}
					this.messageDisposed = this.windowCollection;
					this.versionCache = PdfFillMode.EvenOdd;
				}
				else if (op == PdfContentStreamOperatorType.sh)
				{
					// The shading is looked up by resource name and, with no pattern matrix, takes
					// a copy of the current CTM.
					if (this.containerLength)
					{
						PdfCosName shadingName = objectOperands[0] as PdfCosName;
						GraphicShading graphicShading = this.PrintPath(this.graphicsState.Peek(), shadingName);
						this.handlerEnabled.Invoke(graphicShading, this.graphicsState.Peek() as PdfRenderingGraphicsState);
					}
				}
				else if (op == PdfContentStreamOperatorType.Do)
				{
					// Do resolves an XObject by name. A missing resource, a non-stream object,
					// empty data or a failed image decode each produce an error in the style
					// below.
					if (this.containerLength)
					{
						PdfCosName xObject2 = objectOperands[0] as PdfCosName;
						PdfCosObject xObjectResource = (this.context as PdfContentStreamContainer).GetXObjectResource(xObject2);
						if (xObjectResource != null)
						{
							PdfCosStream pdfCosStream = xObjectResource as PdfCosStream;
							// For each listed mode the error is recorded and only IgnoreAllErrors
							// throws; ThrowExceptionForAnyErrors throws without recording, and
							// other values do nothing.
							if (pdfCosStream == null)
							{
								switch (this.previousCaption)
								{
									case PdfRenderingErrorHandling.ThrowException:
									case PdfRenderingErrorHandling.IgnorePageContentErrors:
									case PdfRenderingErrorHandling.IgnoreAllErrors:
									case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
									case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
										{
											PdfRenderingError pdfRenderingError = new PdfRenderingError(this.optionsDisposed, PdfRenderingErrorType.InvalidObjectType, ServerFactory.InsertToolbox(2546) + xObject2.Value + ServerFactory.InsertToolbox(2563));
											this.pathMap.Add(pdfRenderingError);
											if (this.previousCaption == PdfRenderingErrorHandling.IgnoreAllErrors)
											{
												throw new PdfInvalidDataException(pdfRenderingError.Message);
											}
											break;
										}
									case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
										throw new PdfInvalidDataException(ServerFactory.InsertToolbox(2546) + xObject2.Value + ServerFactory.InsertToolbox(2563));
								}
							}
							else
							{
								// Empty or missing stream data is reported, but processing still
								// continues to the subtype check below.
								if (pdfCosStream.InternalStream == null || pdfCosStream.InternalStream.Length == 0L)
								{
									switch (this.previousCaption)
									{
										case PdfRenderingErrorHandling.ThrowException:
										case PdfRenderingErrorHandling.IgnorePageContentErrors:
										case PdfRenderingErrorHandling.IgnoreAllErrors:
										case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
										case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
											{
												PdfRenderingError pdfRenderingError2 = new PdfRenderingError(this.optionsDisposed, PdfRenderingErrorType.MissingImageData, ServerFactory.InsertToolbox(2610) + xObject2.Value);
												this.pathMap.Add(pdfRenderingError2);
												if (this.previousCaption == PdfRenderingErrorHandling.IgnoreAllErrors)
												{
													throw new PdfInvalidDataException(pdfRenderingError2.Message);
												}
												break;
											}
										case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
											throw new PdfInvalidDataException(ServerFactory.InsertToolbox(2610) + xObject2.Value);
									}
								}
								PdfCosName pdfCosName3 = pdfCosStream[PdfNames.Subtype] as PdfCosName;
								if (pdfCosName3 != null)
								{
									// A Subtype equal to the string from InsertToolbox(2661) is
									// decoded as an image; another matching value is treated as a
									// form.
									if (pdfCosName3.Value == ServerFactory.InsertToolbox(2661))
									{
										PdfVisualImage pdfVisualImage = MivaFen.Imaging.PdfImageDecoder.Decode(pdfCosStream, true, true, false, this.dataCollection);
										if (pdfVisualImage != null)
										{
											if (pdfVisualImage.ImageStream != null)
											{
												// Image masks and ordinary images go to different
												// callbacks, and each returns at once after drawing.
												if (pdfVisualImage.IsImageMask)
												{
													this.wrapperHandle.Invoke(new GraphicImage(new ImageRenderingSurface(pdfVisualImage, true)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
													return;
												}
												this.parentContainer.Invoke(new GraphicImage(new ImageRenderingSurface(pdfVisualImage, false)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
												return;
											}
										}
										// Reached when decoding gives no image or no image stream.
										switch (this.previousCaption)
										{
											case PdfRenderingErrorHandling.ThrowException:
											case PdfRenderingErrorHandling.IgnorePageContentErrors:
											case PdfRenderingErrorHandling.IgnoreAllErrors:
											case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
											case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
												{
													PdfRenderingError pdfRenderingError3 = new PdfRenderingError(this.optionsDisposed, PdfRenderingErrorType.MissingImageData, ServerFactory.InsertToolbox(2674) + xObject2.Value + ServerFactory.InsertToolbox(2709));
													this.pathMap.Add(pdfRenderingError3);
													if (this.previousCaption == PdfRenderingErrorHandling.IgnoreAllErrors)
													{
														throw new PdfInvalidDataException(pdfRenderingError3.Message);
													}
													break;
												}
											case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
												throw new PdfInvalidDataException(ServerFactory.InsertToolbox(2674) + xObject2.Value + ServerFactory.InsertToolbox(2709));
										}
									}
									else
									{
										if (pdfCosName3.Value == ServerFactory.InsertToolbox(2752))
										{
											// Parent points at the current content container only
											// while the form callback runs, and it is set to null
											// afterwards.
											pdfCosStream[PdfNames.Parent] = (this.context as PdfContentStreamContainer).ContentStreamContainer;
											this.node.Invoke(pdfCosStream, this.graphicsState.Peek() as PdfRenderingGraphicsState, false, ancestors);
											pdfCosStream[PdfNames.Parent] = null;
										}
									}
								}
							}
							// A found resource returns here, so the missing-object error below is
							// only for names that did not resolve.
							return;
						}
						switch (this.previousCaption)
						{
							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								{
									PdfRenderingError pdfRenderingError4 = new PdfRenderingError(this.optionsDisposed, PdfRenderingErrorType.MissingObject, ServerFactory.InsertToolbox(2546) + xObject2.Value + ServerFactory.InsertToolbox(2763));
									this.pathMap.Add(pdfRenderingError4);
									if (this.previousCaption == PdfRenderingErrorHandling.IgnoreAllErrors)
									{
										throw new PdfInvalidDataException(pdfRenderingError4.Message);
									}
									break;
								}
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException(ServerFactory.InsertToolbox(2546) + xObject2.Value + ServerFactory.InsertToolbox(2763));
						}
					}
				}
				else if (op == PdfContentStreamOperatorType.BI)
				{
					// The inline image is decoded before the visibility check; only drawing it
					// depends on visibility.
					PdfVisualImage pdfVisualImage2 = base.HandleInlineImage(this.context as PdfContentStreamContainer, null, true, this.dataCollection);
					if (this.containerLength)
					{
						if (pdfVisualImage2 != null && pdfVisualImage2.ImageStream != null)
						{
							if (pdfVisualImage2.IsImageMask)
							{
								this.wrapperHandle.Invoke(new GraphicImage(new ImageRenderingSurface(pdfVisualImage2, true)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
								return;
							}
							this.parentContainer.Invoke(new GraphicImage(new ImageRenderingSurface(pdfVisualImage2, false)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
							return;
						}
						else
						{
							switch (this.previousCaption)
							{
								case PdfRenderingErrorHandling.ThrowException:
								case PdfRenderingErrorHandling.IgnorePageContentErrors:
								case PdfRenderingErrorHandling.IgnoreAllErrors:
								case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
								case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
									{
										PdfRenderingError pdfRenderingError5 = new PdfRenderingError(this.optionsDisposed, PdfRenderingErrorType.MissingImageData, ServerFactory.InsertToolbox(2802));
										this.pathMap.Add(pdfRenderingError5);
										if (this.previousCaption == PdfRenderingErrorHandling.IgnoreAllErrors)
										{
											throw new PdfInvalidDataException(pdfRenderingError5.Message);
										}
										break;
									}
								case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
									throw new PdfInvalidDataException(ServerFactory.InsertToolbox(2802));
							}
						}
					}
				}
				else if (op == PdfContentStreamOperatorType.BT)
				{
					PdfRenderingGraphicsState pdfRenderingGraphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;
					// Each BT gets the next sort number, for example 3 after two earlier BT
					// operators from 0.
					this.pathCollection++;
					pdfRenderingGraphicsState.SortDeployment = this.pathCollection;
					pdfRenderingGraphicsState.Tm = new PdfMatrix();
					// Tlm shares the Tm instance here, while DetachBuilder is a separate matrix
					// used for glyph placement.
					pdfRenderingGraphicsState.Tlm = pdfRenderingGraphicsState.Tm;
					pdfRenderingGraphicsState.DetachBuilder = new PdfMatrix();
				}
				else if (op == PdfContentStreamOperatorType.ET)
				{
					PdfRenderingGraphicsState pdfRenderingGraphicsState2 = this.graphicsState.Peek() as PdfRenderingGraphicsState;
					// ET hands any accumulated text clip to the clip callback, marked as text by
					// true, and then clears it.
					if (pdfRenderingGraphicsState2.DisconnectFile != null)
					{
						this.rootLock.Invoke(pdfRenderingGraphicsState2.DisconnectFile, pdfRenderingGraphicsState2, PdfFillMode.Nonzero, true);
						pdfRenderingGraphicsState2.DisconnectFile = null;
					}
				}
				else if (op == PdfContentStreamOperatorType.Tm)
				{
					PdfMatrix pdfMatrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					PdfRenderingGraphicsState pdfRenderingGraphicsState3 = this.graphicsState.Peek() as PdfRenderingGraphicsState;
					// Tm and Tlm share the new matrix; DetachBuilder gets its own copy so that
					// glyph advances leave the line matrix alone.
					pdfRenderingGraphicsState3.Tm = pdfMatrix;
					pdfRenderingGraphicsState3.Tlm = pdfMatrix;
					pdfRenderingGraphicsState3.DetachBuilder = new PdfMatrix(pdfMatrix);
				}
				else if (op == PdfContentStreamOperatorType.Tr)
				{
					// The rendering mode operand is truncated to int before the enum cast.
					this.graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)((int)doubleOperands[1]);
				}
				else if (op == PdfContentStreamOperatorType.Tz)
				{
					// Tz is a percentage; Tz 50 stores 0.5 and Tz 100 stores 1.0.
					this.graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100.0;
				}
				else if (op == PdfContentStreamOperatorType.Ts)
				{
					this.graphicsState.Peek().TextRise = doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.Tc)
				{
					this.graphicsState.Peek().CharacterSpacing = doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.Tw)
				{
					this.graphicsState.Peek().WordSpacing = doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.TL)
				{
					this.graphicsState.Peek().TextLeading = doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.Td)
				{
					// Td moves the line matrix in place, then restarts Tm and DetachBuilder as
					// copies of it.
					PdfRenderingGraphicsState pdfRenderingGraphicsState4 = this.graphicsState.Peek() as PdfRenderingGraphicsState;
					pdfRenderingGraphicsState4.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
					pdfRenderingGraphicsState4.Tm = new PdfMatrix(pdfRenderingGraphicsState4.Tlm);
					pdfRenderingGraphicsState4.DetachBuilder = new PdfMatrix(pdfRenderingGraphicsState4.Tlm);
				}
				else if (op == PdfContentStreamOperatorType.TD)
				{
					PdfRenderingGraphicsState pdfRenderingGraphicsState5 = this.graphicsState.Peek() as PdfRenderingGraphicsState;
					// TD also sets leading to the negated y offset; TD 0 -14 stores TextLeading 14
					// and then moves like Td.
					pdfRenderingGraphicsState5.TextLeading = -doubleOperands[2];
					pdfRenderingGraphicsState5.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
					pdfRenderingGraphicsState5.Tm = new PdfMatrix(pdfRenderingGraphicsState5.Tlm);
					pdfRenderingGraphicsState5.DetachBuilder = new PdfMatrix(pdfRenderingGraphicsState5.Tlm);
				}
				else if (op == PdfContentStreamOperatorType.TStar)
				{
					PdfRenderingGraphicsState pdfRenderingGraphicsState6 = this.graphicsState.Peek() as PdfRenderingGraphicsState;
					// T* moves down by the current leading; with TextLeading 14 it translates the
					// line matrix by (0, -14).
					pdfRenderingGraphicsState6.Tlm.Translate(0.0, -pdfRenderingGraphicsState6.TextLeading);
					pdfRenderingGraphicsState6.Tm = new PdfMatrix(pdfRenderingGraphicsState6.Tlm);
					pdfRenderingGraphicsState6.DetachBuilder = new PdfMatrix(pdfRenderingGraphicsState6.Tlm);
				}
				else if (op == PdfContentStreamOperatorType.Tf)
				{
					PdfCosName pdfCosName4 = objectOperands[0] as PdfCosName;
					double fontSize = doubleOperands[1];
					PdfRenderingGraphicsState pdfRenderingGraphicsState7 = this.graphicsState.Peek() as PdfRenderingGraphicsState;
					// The font is resolved before FontSize is set; a missing font yields a
					// substitute dictionary, or an exception under some modes.
					pdfRenderingGraphicsState7.PrintAssistant = this.BuildSelection(pdfRenderingGraphicsState7, pdfCosName4);
					pdfRenderingGraphicsState7.FontSize = fontSize;
				}
				else if (op == PdfContentStreamOperatorType.Tj || op == PdfContentStreamOperatorType.TJ)
				{
					if (this.containerLength)
					{
						// Tj and TJ lay out glyphs only while visible; otherwise their text is
						// skipped.
						this.FormatQueue(objectOperands[0]);
					}
				}
				else if (op == PdfContentStreamOperatorType.SQuote)
				{
					if (this.containerLength)
					{
						PdfRenderingGraphicsState pdfRenderingGraphicsState8 = this.graphicsState.Peek() as PdfRenderingGraphicsState;
						// The ' operator moves to the next line like T* and then shows the string.
						pdfRenderingGraphicsState8.Tlm.Translate(0.0, -pdfRenderingGraphicsState8.TextLeading);
						pdfRenderingGraphicsState8.Tm = new PdfMatrix(pdfRenderingGraphicsState8.Tlm);
						pdfRenderingGraphicsState8.DetachBuilder = new PdfMatrix(pdfRenderingGraphicsState8.Tlm);
						this.FormatQueue(objectOperands[0]);
					}
				}
				else if (op == PdfContentStreamOperatorType.DoubleQuote)
				{
					if (this.containerLength)
					{
						PdfRenderingGraphicsState pdfRenderingGraphicsState9 = this.graphicsState.Peek() as PdfRenderingGraphicsState;
						// The " operator sets word spacing from operand 1 and character spacing
						// from operand 2 before moving to the next line and showing the string.
						pdfRenderingGraphicsState9.WordSpacing = doubleOperands[1];
						pdfRenderingGraphicsState9.CharacterSpacing = doubleOperands[2];
						pdfRenderingGraphicsState9.Tlm.Translate(0.0, -pdfRenderingGraphicsState9.TextLeading);
						pdfRenderingGraphicsState9.Tm = new PdfMatrix(pdfRenderingGraphicsState9.Tlm);
						pdfRenderingGraphicsState9.DetachBuilder = new PdfMatrix(pdfRenderingGraphicsState9.Tlm);
						this.FormatQueue(objectOperands[0]);
					}
				}
				else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
				{
					// Only values outside the operator enum reach here; defined operators without
					// a branch above are ignored. ThrowException modes throw,
					// IgnorePageContentErrors and IgnoreAllErrors record and then throw, and
					// AndContinue modes record and continue.
					string text2 = ServerFactory.InsertToolbox(2887);
					switch (this.previousCaption)
					{
						case PdfRenderingErrorHandling.ThrowException:
						case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
							throw new PdfInvalidPageContentException(text2);
						case PdfRenderingErrorHandling.IgnorePageContentErrors:
						case PdfRenderingErrorHandling.IgnoreAllErrors:
						case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
						case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
							{
								PdfRenderingError pdfRenderingError6 = new PdfRenderingError(this.optionsDisposed, PdfRenderingErrorType.InvalidPageContentToken, text2);
								this.pathMap.Add(pdfRenderingError6);
								if (this.previousCaption == PdfRenderingErrorHandling.IgnoreAllErrors || this.previousCaption == PdfRenderingErrorHandling.IgnorePageContentErrors)
								{
									throw new PdfInvalidPageContentException(text2);
								}
								break;
							}
					}
				}
			}
		}

        /// <summary>
        /// Handles end parsing.
        /// </summary>
        public override void HandleEndParsing()
		{
		}

		/// <summary>
		/// Applies an ExtGState dictionary to state. Each value falls back to the state's current
		/// value, so absent keys leave settings unchanged, and a missing resource changes nothing.
		/// </summary>
		private void AddActivity(PdfCosName stateName, PdfGraphicsState state)
		{
			PdfCosDictionary patternResource = (base.context as PdfContentStreamContainer).GetGraphicsStateResource(stateName);
			if (patternResource != null)
			{
				state.LineWidth = patternResource.GetKeyValueAsNumber(PdfNames.LW, state.LineWidth);
				// Cap and join are read as numbers and truncated to int before the enum cast.
				state.LineCap = (PdfLineCap)((int)patternResource.GetKeyValueAsNumber(PdfNames.LC, (double)((int)state.LineCap)));
				state.LineJoin = (PdfLineJoin)((int)patternResource.GetKeyValueAsNumber(PdfNames.LJ, (double)((int)state.LineJoin)));
				state.MiterLimit = patternResource.GetKeyValueAsNumber(PdfNames.ML, state.MiterLimit);
				state.FillAlpha = patternResource.GetKeyValueAsNumber(PdfNames.ca, state.FillAlpha);
				state.StrokeAlpha = patternResource.GetKeyValueAsNumber(PdfNames.CA, state.StrokeAlpha);
				// An SMask dictionary builds a new soft mask; an SMask name equal to the string
				// from InsertToolbox(2960) clears it, and any other name leaves it unchanged.
				PdfCosDictionary pdfCosDictionary = patternResource[PdfNames.SMask] as PdfCosDictionary;
				if (pdfCosDictionary != null)
				{
					(state as PdfRenderingGraphicsState).UpdateTeltanex = GraphicSoftMask.InsertPlugin(pdfCosDictionary, this.captionList);
				}
				else
				{
					PdfCosName pdfCosName = patternResource[PdfNames.SMask] as PdfCosName;
					if (pdfCosName != null)
					{
						if (pdfCosName.Value == ServerFactory.InsertToolbox(2960))
						{
							(state as PdfRenderingGraphicsState).UpdateTeltanex = null;
						}
					}
				}
                // The callback runs before the blend mode is parsed, so it fires even when the
                // blend mode later fails.
                this.activeWindow.Invoke(state as PdfRenderingGraphicsState);
                try
				{
					// A missing BM uses the default string, and the value from InsertToolbox(2986)
					// is mapped onto that same default.
					string text = patternResource.GetKeyValueAsString(PdfNames.BM, ServerFactory.InsertToolbox(2971));
					if (text == ServerFactory.InsertToolbox(2986))
					{
						text = ServerFactory.InsertToolbox(2971);
					}
					// The first character is dropped before a case-insensitive enum parse. A value
					// that does not parse is swallowed, leaving BlendMode unchanged and skipping
					// the blend mode callback.
					state.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), text.Substring(1), true);
					this.parentUri.Invoke(state as PdfRenderingGraphicsState);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Resolves a shading resource by name and builds it through the dictionary overload; an
		/// unknown name gives null.
		/// </summary>
		private GraphicShading PrintPath(PdfGraphicsState state, PdfCosName shadingName)
		{
			PdfCosDictionary patternDictionary = (this.context as PdfContentStreamContainer).GetShadingResource(shadingName);
			return this.PrintPath(state, patternDictionary);
		}

		/// <summary>
		/// Accepts either a shading or a pattern dictionary. A dictionary with PatternType is
		/// unwrapped to its Shading entry, and its Matrix, if present, becomes both the shading's
		/// Matrix and its CTM.
		/// </summary>
		private GraphicShading PrintPath(PdfGraphicsState state, PdfCosDictionary shadingDictionary)
		{
			GraphicShading graphicShading = null;
			PdfMatrix pdfMatrix = null;
			if (shadingDictionary != null)
			{
				if (shadingDictionary[PdfNames.PatternType] != null)
				{
					PdfCosArray pdfCosArray = shadingDictionary[PdfNames.Matrix] as PdfCosArray;
					if (pdfCosArray != null)
					{
						double[] array = FormConverter.InsertToolbox(pdfCosArray);
						pdfMatrix = new PdfMatrix(array[0], array[1], array[2], array[3], array[4], array[5]);
					}
					shadingDictionary = (shadingDictionary[PdfNames.Shading] as PdfCosDictionary);
				}
				if (shadingDictionary != null)
				{
					// GraphicShading.CheckServer builds the shading; if it returns null, null is
					// returned without touching any matrix.
					graphicShading = GraphicShading.CheckServer(shadingDictionary, this.captionList);
				}
			}
			if (graphicShading != null)
			{
				if (pdfMatrix != null)
				{
					graphicShading.Matrix = pdfMatrix;
					graphicShading.CTM = pdfMatrix;
				}
				else
				{
					// Without a pattern matrix, the shading gets a default-constructed Matrix and
					// a copy of the state's CTM, so later cm operators do not change it.
					graphicShading.Matrix = new PdfMatrix();
					graphicShading.CTM = new PdfMatrix(state.CTM);
				}
			}
			return graphicShading;
		}

		/// <summary>
		/// Resolves the font named by Tf into a provider, using the per-instance name cache first
		/// and then the shared object-number cache, and building and caching a provider only when
		/// both miss.
		/// </summary>
		private IconTable BuildSelection(PdfGraphicsState state, PdfCosName fontName)
		{
			IconTable fontProvider = null;
			// The per-instance cache key is a fixed prefix joined with the resource name.
			string text = ServerFactory.InsertToolbox(3093) + fontName.Value;
			long num = 0L;
			PdfCosDictionary dictionary = (base.context as PdfContentStreamContainer).GetFontResource(fontName);
			// For a missing font resource, the listed modes record MissingObject and only
			// IgnoreAllErrors throws; ThrowExceptionForAnyErrors throws without recording.
			if (dictionary == null)
			{
				string text2 = ServerFactory.InsertToolbox(3098) + fontName.Value + ServerFactory.InsertToolbox(3109);
				switch (this.previousCaption)
				{
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
					{
						PdfRenderingError pdfRenderingError = new PdfRenderingError(this.optionsDisposed, PdfRenderingErrorType.MissingObject, text2);
						this.pathMap.Add(pdfRenderingError);
						if (this.previousCaption == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidPageContentException(text2);
						}
						break;
					}
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidPageContentException(text2);
				}
				// Parsing continues with a synthesized Type1 dictionary using WinAnsiEncoding and
				// a fixed base font name.
				dictionary = new PdfCosDictionaryContainer();
				dictionary[PdfNames.Type] = PdfNames.Font;
				dictionary[PdfNames.Subtype] = PdfNames.Type1;
				dictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
				dictionary[PdfNames.BaseFont] = new PdfCosName(ServerFactory.InsertToolbox(3142));
			}
			else
			{
				PdfCosDictionaryContainer pdfCosDictionaryContainer = dictionary as PdfCosDictionaryContainer;
				if (pdfCosDictionaryContainer != null)
				{
					// Object number 0 means there is none, and such fonts are kept out of the
					// shared cache.
					num = pdfCosDictionaryContainer.OriginalObjectNumber;
				}
			}
			// FontDictionary is set before the cache lookup, so a cached provider still comes with
			// the current dictionary.
			state.FontDictionary = dictionary;
			if (this.userDataList.ContainsKey(text))
			{
				fontProvider = (IconTable)this.userDataList[text];
			}
			else if (num != 0L && this.dataList.ContainsKey(num))
			{
				fontProvider = (IconTable)this.dataList[num];
			}
			else
			{
				// Subtype picks the builder. The string from InsertToolbox(3163) uses
				// InsertToolbox, the string from InsertToolbox(3225) uses InsertPlugin without
				// substitution, and all other subtypes use SearchFunction.
				PdfCosName pdfCosName = dictionary[PdfNames.Subtype] as PdfCosName;
				PdfCosObject pdfCosObject = dictionary[PdfNames.DescendantFonts];
				PdfCosObject pdfCosObject2 = dictionary[PdfNames.CharProcs];
				if (pdfCosName != null)
				{
					if (pdfCosName.Value == ServerFactory.InsertToolbox(3163))
					{
						fontProvider = SolutionSettings.InsertToolbox(dictionary, this.variableSet);
					}
					else
					{
						if (pdfCosName.Value == ServerFactory.InsertToolbox(3176))
						{
							fontProvider = SolutionSettings.SearchFunction(dictionary, this.variableSet);
						}
						else
						{
							if (pdfCosName.Value == ServerFactory.InsertToolbox(3189))
							{
								fontProvider = SolutionSettings.SearchFunction(dictionary, this.variableSet);
							}
							else
							{
								if (pdfCosName.Value == ServerFactory.InsertToolbox(3206))
								{
									fontProvider = SolutionSettings.SearchFunction(dictionary, this.variableSet);
								}
								else
								{
									if (pdfCosName.Value == ServerFactory.InsertToolbox(3225))
									{
										fontProvider = SolutionSettings.InsertPlugin(dictionary);
									}
									else
									{
										fontProvider = SolutionSettings.SearchFunction(dictionary, this.variableSet);
									}
								}
							}
						}
					}
				}
				else
				{
					// Without a Subtype, CharProcs selects InsertPlugin, DescendantFonts selects
					// InsertToolbox, and everything else uses SearchFunction.
					if (pdfCosObject2 != null)
					{
						fontProvider = SolutionSettings.InsertPlugin(dictionary);
					}
					else
					{
						if (pdfCosObject != null)
						{
							fontProvider = SolutionSettings.InsertToolbox(dictionary, this.variableSet);
						}
						else
						{
							fontProvider = SolutionSettings.SearchFunction(dictionary, this.variableSet);
						}
					}
				}
				// Only a non-null provider is cached; a null one is rebuilt on the next Tf with
				// the same name.
				if (fontProvider != null)
				{
					this.userDataList[text] = fontProvider;
					if (num != 0L)
					{
						this.dataList[num] = fontProvider;
					}
				}
			}
			return fontProvider;
		}

		/// <summary>
		/// Lays out the operand of a text-show operator into a fresh glyph list on the top state,
		/// notifies valuesID and calls CheckServer on the shared path.
		/// </summary>
		private void FormatQueue(PdfCosObject textOperand)
		{
			PdfRenderingGraphicsState pdfRenderingGraphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;
			if (pdfRenderingGraphicsState.PrintAssistant == null)
			{
				// Without a font from Tf, text showing does nothing, and no callback is invoked.
				return;
			}
			pdfRenderingGraphicsState.SaveDeployment = new List<GlyphDisplayContext>();
			if (textOperand.Type == PdfCosObjectType.Array)
			{
				PdfCosArray pdfCosArray = textOperand as PdfCosArray;
				int i = 0;
				while (i < pdfCosArray.Length)
				{
					if (pdfCosArray[i].Type == PdfCosObjectType.String)
					{
						this.FreeDockingPane(pdfRenderingGraphicsState, pdfCosArray[i] as PdfCosString);
					}
					else
					{
						if (pdfCosArray[i].Type == PdfCosObjectType.Number)
						{
							// TJ numbers are in thousandths of text space and move the opposite
							// way; 250 at size 12 gives an offset of -3.0.
							this.DeployProcess(pdfRenderingGraphicsState, -(pdfCosArray[i] as PdfCosNumber).Value * pdfRenderingGraphicsState.FontSize * 0.001);
						}
					}
					i++;
				}
			}
			else
			{
				if (textOperand.Type == PdfCosObjectType.String)
				{
					PdfCosString pdfCosString = textOperand as PdfCosString;
					this.FreeDockingPane(pdfRenderingGraphicsState, pdfCosString);
				}
			}
			this.valuesID.Invoke(pdfRenderingGraphicsState);
			this.windowCollection.CheckServer();
		}

		/// <summary>
		/// Walks the string's bytes, letting the font decode one code and its byte length per step,
		/// and places each code that maps to a non-negative index.
		/// </summary>
		private void FreeDockingPane(PdfRenderingGraphicsState state, PdfCosString text)
		{
			byte[] binaryValue = text.BinaryValue;
			int i = 0;
			int num = 0;
			int num2 = 0;
			int num3 = -1;
			while (i < binaryValue.Length)
			{
				num = state.PrintAssistant.EnablePath.ExitTeltanex(binaryValue, i, out num2);
				num3 = state.PrintAssistant.EnablePath.AddSelection(num);
				if (num3 >= 0)
				{
					this.LoadTextFile(state, num3);
				}
				// Word spacing applies only to a single-byte code 32; a two-byte code with value
				// 32 gets none.
				if (num == 32 && num2 == 1)
				{
					this.DeployProcess(state, state.WordSpacing);
				}
				// The loop advances by the decoded byte length, so multi-byte codes are consumed
				// whole.
				i += num2;
			}
		}

		/// <summary>
		/// Moves the glyph matrix by offset: horizontally and scaled by HorizontalScaling when
		/// TestEditor is true, otherwise vertically and unscaled.
		/// </summary>
		private void DeployProcess(PdfRenderingGraphicsState state, double offset)
		{
			if (state.PrintAssistant.TestEditor)
			{
				state.DetachBuilder.Translate(offset * state.HorizontalScaling, 0.0);
				return;
			}
			state.DetachBuilder.Translate(0.0, offset);
		}

		/// <summary>
		/// Places one glyph: it computes the glyph's position from DetachBuilder, records it in the
		/// glyph list, optionally builds its outline, and then advances DetachBuilder by the
		/// glyph's metric.
		/// </summary>
		private void LoadTextFile(PdfRenderingGraphicsState state, int charCode)
		{
			// Font size and horizontal scaling form the glyph matrix; size 12, Tz 50 and rise 2
			// give (6, 0, 0, 12, 0, 2).
			PdfMatrix pdfMatrix = new PdfMatrix(state.FontSize * state.HorizontalScaling, 0.0, 0.0,
												state.FontSize, 0.0, state.TextRise);
			int num = state.PrintAssistant.IncreaseProcess(charCode);
			PdfMatrix pdfMatrix2 = null;
			// When TestEditor is false, the current glyph matrix is saved, and DetachBuilder is
			// shifted by the metric values at indices 3 and 4, each scaled by 0.001 and the font
			// size.
			if (!state.PrintAssistant.TestEditor)
			{
				pdfMatrix2 = new PdfMatrix(state.DetachBuilder);
				state.PrintAssistant.TestAssembly(charCode, this.lineAvailable);
				double originX = this.lineAvailable[3] * 0.001;
				double originY = this.lineAvailable[4] * 0.001;
				double num2 = originX * state.FontSize;
				double num3 = originY * state.FontSize;
				state.DetachBuilder.Translate(-num2, -num3);
			}
			// The glyph's position is the translation part of DetachBuilder multiplied by the
			// glyph matrix.
			PdfMatrix pdfMatrix3 = new PdfMatrix(state.DetachBuilder);
			pdfMatrix3.Multiply(pdfMatrix);
			if (state.SaveDeployment.Count == 0)
			{
				// The first glyph of each show operator keeps its matrix with the translation
				// zeroed, leaving only scale and rotation.
				state.RebuildForm = new PdfMatrix(pdfMatrix3);
				state.RebuildForm.TX = 0.0;
				state.RebuildForm.TY = 0.0;
			}
			GlyphDisplayContext glyphDisplayContext = new GlyphDisplayContext();
			glyphDisplayContext.GlyphIndex = num;
			glyphDisplayContext.X = pdfMatrix3.TX;
			glyphDisplayContext.Y = pdfMatrix3.TY;
			state.SaveDeployment.Add(glyphDisplayContext);
			state.PrintAssistant.DeleteFile(charCode, this.lineAvailable);
			// DeleteFile refills the scratch buffer; its index 2 is passed to outline building.
			double num4 = this.lineAvailable[2];

			// An outline is built only when the font's ExtractStore.TestView differs from
			// DirectorySet.captionList, and not for code 32 with glyph 0 when
			// EnablePath.SelectProcess equals the string from InsertToolbox(3238).
			if (state.PrintAssistant.CloneQueue.ExtractStore.TestView != DirectorySet.captionList &&
				!(charCode == 32 && num == 0 && state.PrintAssistant.EnablePath.SelectProcess == ServerFactory.InsertToolbox(3238)))
			{
				// For a BaseFont equal to the string from InsertToolbox(3271), the value passed to
				// ReplaceStore is zeroed.
				if (state.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == ServerFactory.InsertToolbox(3271))
				{
					num4 = 0.0;
				}
				this.windowCollection.CheckServer();
				GlyphDefinition vectorGlyph = state.PrintAssistant.CloneQueue.ExtractStore.ReplaceStore(num, state.PrintAssistant, num4, this.windowCollection);
				glyphDisplayContext.VectorGlyph = vectorGlyph;
			}
			if (state.PrintAssistant.TestEditor)
			{
				// The advance is the metric in thousandths times the font size plus character
				// spacing, then scaled; 600, size 10, Tc 1 and Tz 80 give (6 + 1) × 0.8 = 5.6.
				double num5 = this.lineAvailable[2] * 0.001 * state.FontSize + state.CharacterSpacing;
				num5 *= state.HorizontalScaling;
				state.DetachBuilder.Translate(num5, 0.0);
				return;
			}
			// For the other direction, the saved matrix is restored and moved along y by the
			// advance taken from TestAssembly.
			state.PrintAssistant.TestAssembly(charCode, this.lineAvailable);
			double num6 = this.lineAvailable[2] * 0.001 * state.FontSize + state.CharacterSpacing;
			state.DetachBuilder = pdfMatrix2;
			state.DetachBuilder.Translate(0.0, num6);
		}

		/// <summary>
		/// Decides whether a marked-content property dictionary is visible for the target. With no
		/// optional-content dictionary the answer is true, and a dictionary of an unrecognized Type
		/// is also visible.
		/// </summary>
		internal bool ShowClient(PdfCosDictionary dictionary, PdfLayerRenderTarget target)
		{
			bool result = true;
			if (this.currentUrl != null)
			{
				string keyValueAsString = dictionary.GetKeyValueAsString(PdfNames.Type, "");
				if (keyValueAsString == ServerFactory.InsertToolbox(3286))
				{
					result = this.JoinPlugin(dictionary, target);
				}
				else
				{
					if (keyValueAsString == ServerFactory.InsertToolbox(3295))
					{
						// OCGs may be an array or a single dictionary; a single one is wrapped in
						// a one-element array.
						PdfCosArray pdfCosArray = dictionary[PdfNames.OCGs] as PdfCosArray;
						if (pdfCosArray == null)
						{
							PdfCosDictionary pdfCosDictionary = dictionary[PdfNames.OCGs] as PdfCosDictionary;
							if (pdfCosDictionary != null)
							{
								pdfCosArray = new PdfCosArray();
								pdfCosArray.Add(pdfCosDictionary);
							}
						}
						if (pdfCosArray != null)
						{
							// Each group's visibility is computed first, then combined under the
							// policy read from P.
							bool[] array = new bool[pdfCosArray.Length];
							for (int i = 0; i < pdfCosArray.Length; i++)
							{
								array[i] = this.JoinPlugin(pdfCosArray[i] as PdfCosDictionary, target);
							}
							// A missing P uses the default string, which combines with OR. The
							// strings from InsertToolbox(3319), (3332) and (3347) give AND, NOT OR
							// and NOT AND; any other value leaves the result true.
							string keyValueAsString2 = dictionary.GetKeyValueAsString(PdfNames.P, ServerFactory.InsertToolbox(3306));
							if (!(keyValueAsString2 == ServerFactory.InsertToolbox(3319)))
							{
								if (!(keyValueAsString2 == ServerFactory.InsertToolbox(3306)))
								{
									if (!(keyValueAsString2 == ServerFactory.InsertToolbox(3332)))
									{
										if (keyValueAsString2 == ServerFactory.InsertToolbox(3347))
										{
											result = true;
											for (int m = 0; m < array.Length; m++)
											{
												result &= array[m];
											}
											result = !result;
										}
									}
									else
									{
										result = false;
										for (int l = 0; l < array.Length; l++)
										{
											result |= array[l];
										}
										result = !result;
									}
								}
								else
								{
									result = false;
									for (int k = 0; k < array.Length; k++)
									{
										result |= array[k];
									}
								}
							}
							else
							{
								result = true;
								for (int j = 0; j < array.Length; j++)
								{
									result &= array[j];
								}
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Decides whether one group is visible. It starts from ViewState, then lets Usage/View and
		/// then the Print or Export entry for the target override it, so the last matching entry
		/// wins.
		/// </summary>
		private bool JoinPlugin(PdfCosDictionary group, PdfLayerRenderTarget target)
		{
			if (target == PdfLayerRenderTarget.None)
			{
				return true;
			}
			// A ViewState equal to the string from InsertToolbox(3362) makes the group visible;
			// anything else starts it as hidden.
			bool result = group.GetKeyValueAsString(PdfCustomNames.ViewState, "") == ServerFactory.InsertToolbox(3362);
			PdfCosDictionary pdfCosDictionary = group[PdfNames.Usage] as PdfCosDictionary;
			if (pdfCosDictionary != null)
			{
				PdfCosDictionary pdfCosDictionary2 = pdfCosDictionary[PdfNames.View] as PdfCosDictionary;
				if (pdfCosDictionary2 != null)
				{
					// In each usage entry, only the strings from InsertToolbox(3362) and (3369)
					// change the result; other values keep the earlier decision.
					string keyValueAsString = pdfCosDictionary2.GetKeyValueAsString(PdfNames.ViewState, "");
					if (keyValueAsString == ServerFactory.InsertToolbox(3362))
					{
						result = true;
					}
					else
					{
						if (keyValueAsString == ServerFactory.InsertToolbox(3369))
						{
							result = false;
						}
					}
				}
				// For example, a group hidden by its View entry but marked with the
				// InsertToolbox(3362) value in Print is visible for the Print target. Other
				// targets read only ViewState and View.
				switch (target)
				{
					case PdfLayerRenderTarget.Print:
					{
						if (pdfCosDictionary[PdfNames.Print] is PdfCosDictionary pdfCosDictionary3)
						{
							string keyValueAsString2 = pdfCosDictionary3.GetKeyValueAsString(PdfNames.PrintState, "");
							if (keyValueAsString2 == ServerFactory.InsertToolbox(3362))
							{
								result = true;
							}
							else
							{
								if (keyValueAsString2 == ServerFactory.InsertToolbox(3369))
								{
									result = false;
								}
							}
						}
						break;
					}
					case PdfLayerRenderTarget.Export:
					{
						if (pdfCosDictionary[PdfNames.Export] is PdfCosDictionary pdfCosDictionary4)
						{
							string keyValueAsString3 = pdfCosDictionary4.GetKeyValueAsString(PdfNames.ExportState, "");
							if (keyValueAsString3 == ServerFactory.InsertToolbox(3362))
							{
								result = true;
							}
							else
							{
								if (keyValueAsString3 == ServerFactory.InsertToolbox(3369))
								{
									result = false;
								}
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
