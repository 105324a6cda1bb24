/*
 * Interprets a PDF content stream for rendering. Each operator that reaches HandleOperator does
 * one of three things: it updates a stack of PdfRenderingGraphicsState objects, it extends the
 * current path, or it is handed to one of the delegate fields that stroke, fill, clip or draw
 * images, shadings, forms and text. Marked-content operators keep a visibility stack, and
 * optional-content dictionaries evaluated by GeneratePage and SplitView feed into it; painting
 * operators draw only while the combined flag is true. Text operators resolve fonts through
 * OrderEditor, which caches them by resource name and by object number. ViewFile, ClonePartition
 * and DeletePath then decode each string and advance the glyph position one glyph at a time.
 * States released by Q are pooled and reused by later q operators. Problems are either thrown or
 * added to a list supplied by the caller, depending on the error-handling mode.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Fonts;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal partial class ConfigQueue : PdfContentParser
	{
		/// <summary>
		/// Passed unchanged as the first argument of every PdfRenderingError this parser records.
		/// The first constructor fills it from its activeCaption parameter and the second from its
		/// keywordsInitialized parameter.
		/// </summary>
		int logCount;

		/// <summary>
		/// Pool of released states. Q pushes the state it pops here, and CleanQueue takes from this
		/// pool before allocating, so balanced q/Q pairs keep reusing the same objects.
		/// </summary>
		Stack<PdfRenderingGraphicsState> activeCaption;

		/// <summary>
		/// Error list owned by the caller. Recoverable problems found while parsing are appended to
		/// it, so the caller can inspect them afterwards.
		/// </summary>
		List<PdfRenderingError> keywordsInitialized;

		bool nameHandle;

		/// <summary>
		/// Passed to GraphicSoftMask.ReduceAssistant and GraphicShading.CloneTeltanex when soft
		/// masks and shadings are built.
		/// </summary>
		int lineID;

		/// <summary>
		/// Only its null-ness is read in this class. When it is null, GeneratePage reports every
		/// optional-content group as visible.
		/// </summary>
		PdfCosDictionary lastSession;

		/// <summary>
		/// Layer target that optional content is evaluated for. With PdfLayerRenderTarget.Screen,
		/// BDC, BMC and EMC leave the visibility stack alone, so idLength keeps its initial true.
		/// </summary>
		PdfLayerRenderTarget generatorID;

		/// <summary>
		/// Holds one entry per open BDC or BMC group, each the visibility in effect inside that
		/// group. It is only used when the target is not Screen.
		/// </summary>
		Stack<bool> managerToken;

		/// <summary>
		/// Current visibility. The path-painting, sh, Do, BI and text-showing operators draw
		/// nothing while it is false.
		/// </summary>
		bool idLength;

		string nextLock;

		/// <summary>
		/// Scratch buffer of 64 doubles that ClosePartition and ReduceTemplate fill with glyph
		/// metrics. DeletePath reads indices 2, 3 and 4, so the contents are meaningful only right
		/// after one of those calls.
		/// </summary>
		double[] previousVariable;

		/// <summary>
		/// Path under construction. The m, l, c, v, y, h and re operators append to it, and
		/// DeletePath also passes it to SortServer when it builds glyph outlines.
		/// </summary>
		ExtensibleGraphicPath activeGenerator;

		/// <summary>
		/// Clip waiting to be applied. W or W* set it to the current path, and the next
		/// path-painting operator or n consumes it, using lastContainer as the fill rule.
		/// </summary>
		ExtensibleGraphicPath currentData;

		/// <summary>
		/// Fill rule that goes with the pending clip in currentData: Winding for W, EvenOdd for W*.
		/// </summary>
		PdfFillMode lastContainer;

		/// <summary>
		/// The second constructor copies this from the parent state's ClipDepth, and
		/// ChangeReference exposes it. It is zero when the parser is built from raw content bytes.
		/// </summary>
		int optionsAvailable;

		/// <summary>
		/// Number of BT operators seen so far; each BT increments it and writes the value into the
		/// state's AttachImage. The second constructor starts the count from the parent state's
		/// AttachImage, so numbering continues from the enclosing content.
		/// </summary>
		int idAvailable;

		/// <summary>
		/// Decoder context passed to PdfImageDecoder.Decode for Do images and to HandleInlineImage
		/// for BI.
		/// </summary>
		protected PdfImageDecoderContext lineAvailable;

		/// <summary>
		/// Error-handling mode; both constructors set it to IgnorePageContentErrors. Each error
		/// path compares against it to decide whether to throw or only record the problem.
		/// </summary>
		PdfRenderingErrorHandling parentData;

		/// <summary>
		/// Font substitution settings passed to ActivatorLoader.AttachSelection and
		/// IncreaseControl. The SaveView path, used for Type3 or CharProcs fonts, does not receive
		/// them.
		/// </summary>
		internal PdfFontSubstitution uriHandle;

		/// <summary>
		/// Invoked by S and s with the current path, the top state and false, to stroke the path.
		/// </summary>
		internal DriveSerializer valuesList;

		/// <summary>
		/// Invoked by f, F and f* with the path, the top state and the fill rule, Winding or
		/// EvenOdd.
		/// </summary>
		internal DirectoryOptions rootName;

		/// <summary>
		/// Invoked by b, b*, B and B* to fill and stroke the path with the fill rule each operator
		/// selects.
		/// </summary>
		internal ProjectContext outputCount;

		/// <summary>
		/// Invoked to apply a clip. The path-painting operators and n pass the pending W/W* clip
		/// with false as the last argument; ET passes the state's RebuildForm path with Winding and
		/// true.
		/// </summary>
		internal Deployment rootCaption;

		/// <summary>
		/// Invoked after q, with the state that was just pushed.
		/// </summary>
		internal FormInfo activeOptions;

		/// <summary>
		/// Invoked after a successful Q, with the state that has become the top of the stack.
		/// </summary>
		internal OptionsSerializer handlerAvailable;

		/// <summary>
		/// Invoked by sh with the shading built by AttachSymbol, which is null if the named
		/// resource is missing.
		/// </summary>
		internal DeploymentService session;

		/// <summary>
		/// Invoked by gs after the line, alpha and soft-mask values from the ExtGState have been
		/// written to the state.
		/// </summary>
		internal ControlToken lastManager;

		/// <summary>
		/// Invoked by gs only when the BM entry was parsed and assigned without an exception.
		/// </summary>
		internal ActivityHelper childVariable;

		/// <summary>
		/// Invoked with ordinary images from Do and BI.
		/// </summary>
		internal ConditionTree rootWrapper;

		/// <summary>
		/// Invoked instead of rootWrapper when the decoded image reports IsImageMask.
		/// </summary>
		internal ConditionTree uriInitialized;

		/// <summary>
		/// Invoked by Do for form XObjects, with the form stream, the top state and false.
		/// </summary>
		internal DeploymentHelper activeNames;

		/// <summary>
		/// Invoked for tiling patterns (PatternType 1) chosen by SCN or scn. The last argument is
		/// true for stroke and false for fill.
		/// </summary>
		internal AddinAttribute userDataDisposed;

		/// <summary>
		/// Invoked once a Tj, TJ, ' or " operator has placed every glyph of its operand in the
		/// state's ToggleMenu list.
		/// </summary>
		internal SymbolService cancelDisposed;

		Dictionary<string, PdfColorSpace> syncObjectID;

		/// <summary>
		/// Font cache local to this parser, keyed by a fixed prefix plus the font's resource name.
		/// OrderEditor checks it first and fills it.
		/// </summary>
		Dictionary<string, object> namesCount;

		/// <summary>
		/// Font cache keyed by the font dictionary's original object number. It comes from the
		/// constructor, so parsers given the same dictionary share loaded fonts.
		/// </summary>
		Dictionary<long, object> queryEnabled;

		/// <summary>
		/// Builds a parser over raw content bytes, starting from a fresh default state. The state
		/// created by the base constructor is replaced with a PdfRenderingGraphicsState, because
		/// the operator handlers cast the top state to that type. The parameter names do not match
		/// the fields they fill: logCount supplies the shared font cache, activeCaption the error
		/// tag, lineID the layer target, generatorID the nameHandle flag and managerToken the
		/// lineID value.
		/// </summary>
		internal ConfigQueue(Dictionary<long, object> logCount, int activeCaption, List<PdfRenderingError> keywordsInitialized, byte[] nameHandle, PdfLayerRenderTarget lineID, PdfCosDictionary lastSession, bool generatorID, int managerToken) : base(null, nameHandle)
		{
			nextLock = Guid.NewGuid().ToString();
			PdfGraphicsState pdfGraphicsState = this.graphicsState.Pop();
			this.graphicsState.Push(new PdfRenderingGraphicsState());
			activeGenerator = new ExtensibleGraphicPath();
			syncObjectID = new Dictionary<string, PdfColorSpace>();
			namesCount = new Dictionary<string, object>();
			this.queryEnabled = logCount;
			this.previousVariable = new double[64];
			this.optionsAvailable = 0;
			this.idAvailable = 0;
			parentData = PdfRenderingErrorHandling.IgnorePageContentErrors;
			this.logCount = activeCaption;
			this.keywordsInitialized = keywordsInitialized;
			this.generatorID = lineID;
			this.lastSession = lastSession;
			this.managerToken = new Stack<bool>();
			this.idLength = true;
			this.nameHandle = generatorID;
			this.activeCaption = new Stack<PdfRenderingGraphicsState>();
			this.lineID = managerToken;
		}

		/// <summary>
		/// Builds a parser that continues from an existing rendering state. The given state is
		/// copied through CleanQueue rather than pushed, so the top of this parser's stack is a
		/// different object from the one passed in. ClipDepth and AttachImage carry over into
		/// optionsAvailable and idAvailable. The parameters are shifted the same way as in the
		/// other constructor; for example, activeCaption becomes the object-number font cache.
		/// </summary>
		internal ConfigQueue(PdfRenderingGraphicsState logCount, Dictionary<long, object> activeCaption, int keywordsInitialized, List<PdfRenderingError> nameHandle, byte[] lineID, PdfLayerRenderTarget lastSession, PdfCosDictionary generatorID, bool managerToken, int idLength) : base(null, logCount, lineID)
		{
			// The pool must exist before CleanQueue runs two lines below, because CleanQueue reads
			// its Count.
			this.activeCaption = new Stack<PdfRenderingGraphicsState>();
			nextLock = Guid.NewGuid().ToString();
			PdfGraphicsState pdfGraphicsState = graphicsState.Pop();
			graphicsState.Push(CleanQueue(logCount));
			activeGenerator = new ExtensibleGraphicPath();
			this.syncObjectID = new Dictionary<string, PdfColorSpace>();
			this.namesCount = new Dictionary<string, object>();
			queryEnabled = activeCaption;
			previousVariable = new double[64];
			optionsAvailable = logCount.ClipDepth;
			idAvailable = logCount.AttachImage;
			parentData = PdfRenderingErrorHandling.IgnorePageContentErrors;
			this.logCount = keywordsInitialized;
			this.keywordsInitialized = nameHandle;
			this.generatorID = lastSession;
			this.lastSession = generatorID;
			this.managerToken = new Stack<bool>();
			this.idLength = true;
			this.nameHandle = managerToken;
			this.lineID = idLength;
		}

		/// <summary>
		/// Exposes optionsAvailable. Within this class, only the constructors assign it.
		/// </summary>
		internal int ChangeReference
		{
			get
			{
				return optionsAvailable;
			}
			set
			{
				optionsAvailable = value;
			}
		}

		/// <summary>
		/// Exposes the BT counter, so the number reached can be read after parsing or set before it
		/// starts.
		/// </summary>
		internal int RebuildDirectory
		{
			get
			{
				return idAvailable;
			}
			set
			{
				idAvailable = value;
			}
		}

		/// <summary>
		/// Decoder context used for both XObject images and inline images.
		/// </summary>
		internal PdfImageDecoderContext BuildMemory
		{
			get
			{
				return lineAvailable;
			}
			set
			{
				lineAvailable = value;
			}
		}

		/// <summary>
		/// Error-handling mode read by every error path in HandleOperator and OrderEditor. Set it
		/// after construction, because both constructors overwrite it with IgnorePageContentErrors.
		/// </summary>
		internal PdfRenderingErrorHandling ProcessStore
		{
			get
			{
				return parentData;
			}
			set
			{
				parentData = value;
			}
		}

		/// <summary>
		/// Returns a state carrying the values of the given one. It pops a pooled object when one
		/// is available and otherwise allocates a new one, then copies the values in with
		/// UpdateFromGraphicsState. For example, in "q ... Q q", the second q reuses the object
		/// that Q released.
		/// </summary>
		PdfRenderingGraphicsState CleanQueue(PdfRenderingGraphicsState logCount)
		{
			PdfRenderingGraphicsState pdfRenderingGraphicsState;
			if (activeCaption.Count == 0)
			{
				pdfRenderingGraphicsState = new PdfRenderingGraphicsState();
			}
			else
			{
				pdfRenderingGraphicsState = activeCaption.Pop();
			}
			pdfRenderingGraphicsState.UpdateFromGraphicsState(logCount);
			return pdfRenderingGraphicsState;
		}

		/// <summary>
		/// Runs at the end of every path-painting operator and n, whether or not the content is
		/// visible. It discards any pending clip and calls FindControl on the shared path object.
		/// </summary>
		void UncheckMemory()
		{
			currentData = null;
			activeGenerator.FindControl();
		}

		/// <summary>
		/// Handles one parsed operator. Numeric operands are read from index 1 of doubleOperands
		/// onward; index 0 is used only in the invalid-operator message. Names, strings and arrays
		/// come from objectOperands. Marked-content visibility is updated before the switch runs.
		/// As a result, BDC, BMC and EMC reach the default case, which ignores defined operators.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			if (!IsValidOperator(op, doubleOperands, objectOperands))
			{
				string text = string.Format(MivaFen.Render.Xamarin.Android.Resources.MessageInvalidPageContent, new object[]
				{
					op,
					doubleOperands[0],
					objectOperands.Count
				});
				if (parentData == PdfRenderingErrorHandling.ThrowException || parentData == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw new PdfInvalidPageContentException(text);
				}
				PdfRenderingError item = new PdfRenderingError(logCount, PdfRenderingErrorType.InvalidPageContentOperator, text);
				keywordsInitialized.Add(item);
				if (parentData != PdfRenderingErrorHandling.IgnorePageContentErrors && parentData != PdfRenderingErrorHandling.IgnoreAllErrors)
				{
					return;
				}
				throw new PdfInvalidPageContentException(item.Message);
			}
			else
			{
				if (op == PdfContentStreamOperatorType.BDC)
				{
					if (generatorID != PdfLayerRenderTarget.Screen)
					{
						bool visible = true;
						// Evaluating optional content needs both a tag and a property-name
						// operand. With fewer than two operands, the group counts as visible.
						if (objectOperands.Count > 1)
						{
							PdfCosName tag = objectOperands[0] as PdfCosName;
							if (tag != null)
							{
								if (tag.Value == MivaFen.Render.Xamarin.Android.Resources.MarkedContentOC)
								{
									PdfCosName propertyName = objectOperands[1] as PdfCosName;
									if (propertyName != null)
									{
										// Only a name resolved through GetPropertyResource is
										// evaluated. An inline dictionary operand fails the
										// PdfCosName cast, and the group stays visible.
										PdfCosDictionary propertyResource = ((PdfContentStreamContainer)context).GetPropertyResource(propertyName);
										if (propertyResource != null)
										{
											visible = GeneratePage(propertyResource, generatorID);
										}
									}
								}
							}
						}
						// Each BDC pushes one visibility flag that a matching EMC pops. idLength is
						// ANDed so that nested hidden content stays hidden, and the combined flag
						// is what is pushed.
						idLength &= visible;
						managerToken.Push(idLength);
					}
				}
				else if (op == PdfContentStreamOperatorType.BMC)
				{
					if (generatorID != PdfLayerRenderTarget.Screen)
					{
						// BMC carries no optional-content reference. It pushes the enclosing
						// visibility, or true at the top level, so that every EMC still has an
						// entry to pop.
						bool visible;
						if (managerToken.Count > 0)
						{
							visible = managerToken.Peek();
						}
						else
						{
							visible = true;
						}
						managerToken.Push(visible);
					}
				}
				else if (op == PdfContentStreamOperatorType.EMC && generatorID != PdfLayerRenderTarget.Screen)
				{
					// An unmatched EMC finds the stack empty, and visibility simply falls back to
					// true.
					if (managerToken.Count > 0)
					{
						managerToken.Pop();
					}
					if (managerToken.Count > 0)
					{
						// After a pop, visibility is taken from the new top, which already holds
						// the combined visibility of every enclosing level. An outer hidden group
						// therefore stays hidden once an inner visible group closes.
						idLength = managerToken.Peek();
					}
					else
					{
						idLength = true;
					}
				}
				PdfContentStreamOperatorType pdfContentStreamOperatorType = op;
				switch (pdfContentStreamOperatorType)
				{
				case PdfContentStreamOperatorType.q:
				case PdfContentStreamOperatorType.qq:
				{
					// Pushes a copy of the top state, so that changes made until the matching Q
					// affect only the copy.
					PdfGraphicsState pdfGraphicsState = graphicsState.Peek();
					graphicsState.Push(CleanQueue(pdfGraphicsState as PdfRenderingGraphicsState));
					activeOptions((graphicsState.Peek() as PdfRenderingGraphicsState));
					break;
				}
				case PdfContentStreamOperatorType.Q:
					// Any clip still pending from W or W* is dropped here, so it is never applied
					// under the restored state.
					currentData = null;
					// The bottom state is never removed. Only when at least two states exist is
					// the top popped and recycled into the pool; currentState and poppedState are
					// the same object here.
					if (graphicsState.Count > 1)
					{
						PdfGraphicsState currentState = graphicsState.Peek();
						PdfGraphicsState poppedState = graphicsState.Pop();
						activeCaption.Push(currentState as PdfRenderingGraphicsState);
						currentState = graphicsState.Peek();
						handlerAvailable((currentState as PdfRenderingGraphicsState));
					}
					else if (parentData == PdfRenderingErrorHandling.ThrowException || parentData == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					{
						throw new PdfInvalidPageContentException(MivaFen.Render.Xamarin.Android.Resources.MessageTooManyGraphicsStateRestores);
					}
					else
					{
						PdfRenderingError error = new PdfRenderingError(logCount, PdfRenderingErrorType.TooManyGraphicsStateRestores, MivaFen.Render.Xamarin.Android.Resources.MessageTooManyGraphicsStateRestores);
						keywordsInitialized.Add(error);
						if (parentData == PdfRenderingErrorHandling.IgnorePageContentErrors || parentData == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidPageContentException(error.Message);
						}
					}
					break;
				case PdfContentStreamOperatorType.gs:
				{
					// Applies the named ExtGState resource directly to the top state.
					PdfCosName stateName = objectOperands[0] as PdfCosName;
					SelectMenuItem(stateName, graphicsState.Peek());
					break;
				}
				case PdfContentStreamOperatorType.CS:
				{
					// CS, RG, K and G set the stroking colour space through NavigateDomain; cs,
					// rg, k and g set the non-stroking one through SelectDevice.
					PdfCosName name = objectOperands[0] as PdfCosName;
					NavigateDomain(name);
					break;
				}
				case PdfContentStreamOperatorType.cs:
				{
					PdfCosName name = objectOperands[0] as PdfCosName;
					SelectDevice(name);
					break;
				}
				case PdfContentStreamOperatorType.SC:
				{
					PdfGraphicsState state = graphicsState.Peek();
					// Copies exactly as many components as the stroke colour space declares,
					// starting at operand 1. For example, in DeviceRGB "0.2 0.4 0.6 SC" gives
					// [0.2, 0.4, 0.6].
					double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.StrokeColor = color;
					break;
				}
				case PdfContentStreamOperatorType.SCN:
				{
					PdfGraphicsState state = graphicsState.Peek();
					// If no stroke colour space is set, SCN changes nothing.
					if (state.StrokeColorSpace != null)
					{
						if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
						{
							// In a Pattern space, the name operand identifies the pattern. It is
							// stored as StrokeColorSpaceID before the pattern resource is looked
							// up.
							state.StrokeColorSpaceID = objectOperands[0].ToString();
							PdfCosDictionary patternResource = ((PdfContentStreamContainer)context).GetPatternResource(objectOperands[0] as PdfCosName);
							if (patternResource != null)
							{
								// PatternType defaults to 0 and PaintType to 1. A pattern without
								// these keys is therefore neither tiling nor shading, and only the
								// ID is recorded. A tiling pattern takes colour operands only when
								// it is uncoloured (PaintType 2). PatternType 2 becomes a
								// GraphicPattern whose Shading AttachSymbol builds from the
								// pattern dictionary, including the pattern's own Matrix.
								int patternType = (int)patternResource.GetKeyValueAsNumber(PdfNames.PatternType, 0.0);
								if (patternType == 1)
								{
									int paintType = (int)patternResource.GetKeyValueAsNumber(PdfNames.PaintType, 1.0);
									if (paintType == 2)
									{
										double[] color = new double[4];
										Array.Copy(doubleOperands, 1, color, 0, color.Length);
										state.StrokeColor = color;
									}
									userDataDisposed(patternResource, state as PdfRenderingGraphicsState, true);
								}
								else if (patternType == 2)
								{
									(state as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
									(state as PdfRenderingGraphicsState).StrokePattern.Shading = AttachSymbol(state, patternResource);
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
					break;
				}
				case PdfContentStreamOperatorType.sc:
				{
					PdfGraphicsState state = graphicsState.Peek();
					double[] color = new double[state.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.FillColor = color;
					break;
				}
				case PdfContentStreamOperatorType.scn:
				{
					// Mirrors SCN for the fill side. It writes FillColorSpaceID, FillColor and
					// FillPattern and passes false to userDataDisposed.
					PdfGraphicsState state = graphicsState.Peek();
					if (state.FillColorSpace != null)
					{
						if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
						{
							state.FillColorSpaceID = objectOperands[0].ToString();
							PdfCosDictionary patternResource = ((PdfContentStreamContainer)context).GetPatternResource(objectOperands[0] as PdfCosName);
							if (patternResource != null)
							{
								int patternType = (int)patternResource.GetKeyValueAsNumber(PdfNames.PatternType, 0.0);
								if (patternType == 1)
								{
									int paintType = (int)patternResource.GetKeyValueAsNumber(PdfNames.PaintType, 1.0);
									if (paintType == 2)
									{
										double[] color = new double[4];
										Array.Copy(doubleOperands, 1, color, 0, color.Length);
										state.FillColor = color;
									}
									userDataDisposed(patternResource, state as PdfRenderingGraphicsState, false);
								}
								else if (patternType == 2)
								{
									(state as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
									(state as PdfRenderingGraphicsState).FillPattern.Shading = AttachSymbol(state, patternResource);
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
					break;
				}
				case PdfContentStreamOperatorType.RG:
				{
					// The colour space is switched before its component count is read. So RG
					// copies three operands, K copies four and G copies one.
					NavigateDomain(PdfNames.DeviceRGB);
					PdfGraphicsState state = graphicsState.Peek();
					double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.StrokeColor = color;
					break;
				}
				case PdfContentStreamOperatorType.rg:
				{
					// Same order for the fill side: rg, k and g select DeviceRGB, DeviceCMYK or
					// DeviceGray, then copy three, four or one operands.
					SelectDevice(PdfNames.DeviceRGB);
					PdfGraphicsState state = graphicsState.Peek();
					double[] color = new double[state.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.FillColor = color;
					break;
				}
				case PdfContentStreamOperatorType.K:
				{
					NavigateDomain(PdfNames.DeviceCMYK);
					PdfGraphicsState state = graphicsState.Peek();
					double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.StrokeColor = color;
					break;
				}
				case PdfContentStreamOperatorType.k:
				{
					SelectDevice(PdfNames.DeviceCMYK);
					PdfGraphicsState state = graphicsState.Peek();
					double[] color = new double[state.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.FillColor = color;
					break;
				}
				case PdfContentStreamOperatorType.G:
				{
					NavigateDomain(PdfNames.DeviceGray);
					PdfGraphicsState state = graphicsState.Peek();
					double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.StrokeColor = color;
					break;
				}
				case PdfContentStreamOperatorType.g:
				{
					SelectDevice(PdfNames.DeviceGray);
					PdfGraphicsState state = graphicsState.Peek();
					double[] color = new double[state.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.FillColor = color;
					break;
				}
				case PdfContentStreamOperatorType.cm:
				{
					// The six operands a b c d e f form a matrix that is multiplied into the CTM
					// of the top state in place.
					PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					PdfGraphicsState state = graphicsState.Peek();
					state.CTM.Multiply(matrix, false);
					break;
				}
				case PdfContentStreamOperatorType.m:
				{
					// Path operators map one to one onto the builder: m to NavigateImage, l to
					// ClearDevice, c to DisposeDevice, v to FindSelection, y to AddOutline and h
					// to SaveReference.
					activeGenerator.NavigateImage(doubleOperands[1], doubleOperands[2]);
					break;
				}
				case PdfContentStreamOperatorType.l:
				{
					activeGenerator.ClearDevice(doubleOperands[1], doubleOperands[2]);
					break;
				}
				case PdfContentStreamOperatorType.re:
				{
					// A rectangle becomes a subpath: move to the corner, draw three edges, close,
					// then call CheckStore with the starting corner. For example, "10 20 30 40 re"
					// visits (10,20), (40,20), (40,60) and (10,60).
					double x = doubleOperands[1];
					double y = doubleOperands[2];
					double width = doubleOperands[3];
					double height = doubleOperands[4];
					activeGenerator.NavigateImage(x, y);
					activeGenerator.ClearDevice(x + width, y);
					activeGenerator.ClearDevice(x + width, y + height);
					activeGenerator.ClearDevice(x, y + height);
					activeGenerator.SaveReference();
					activeGenerator.CheckStore(x, y);
					break;
				}
				case PdfContentStreamOperatorType.c:
				{
					activeGenerator.DisposeDevice(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					break;
				}
				case PdfContentStreamOperatorType.v:
				{
					activeGenerator.FindSelection(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				}
				case PdfContentStreamOperatorType.y:
				{
					activeGenerator.AddOutline(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
					break;
				}
				case PdfContentStreamOperatorType.h:
				{
					activeGenerator.SaveReference();
					break;
				}
				case PdfContentStreamOperatorType.n:
				{
					// n ends the path without painting but still applies a pending clip. This is
					// how "W n" sets a clip on its own.
					if (currentData != null)
					{
						rootCaption(currentData, (PdfRenderingGraphicsState)graphicsState.Peek(), lastContainer, false);
						currentData = null;
					}
					UncheckMemory();
					break;
				}
				case PdfContentStreamOperatorType.w:
				{
					PdfGraphicsState state = graphicsState.Peek();
					state.LineWidth = doubleOperands[1];
					break;
				}
				case PdfContentStreamOperatorType.j:
				{
					PdfGraphicsState state = graphicsState.Peek();
					state.LineJoin = (PdfLineJoin)doubleOperands[1];
					break;
				}
				case PdfContentStreamOperatorType.J:
				{
					PdfGraphicsState state = graphicsState.Peek();
					state.LineCap = (PdfLineCap)doubleOperands[1];
					break;
				}
				case PdfContentStreamOperatorType.d:
				{
					PdfGraphicsState state = graphicsState.Peek();
					state.DashPhase = doubleOperands[1];
					state.DashPattern = StreamLayout.AttachSelection(objectOperands[0] as PdfCosArray);
					break;
				}
				case PdfContentStreamOperatorType.S:
				{
					// The path is painted before the pending clip is applied, because a clip set
					// by W takes effect only after the painting operator that ends the path.
					if (idLength)
					{
						valuesList(activeGenerator, (PdfRenderingGraphicsState)graphicsState.Peek(), false);
						if (currentData != null)
						{
							rootCaption(currentData, (PdfRenderingGraphicsState)graphicsState.Peek(), lastContainer, false);
							currentData = null;
						}
					}
					UncheckMemory();
					break;
				}
				case PdfContentStreamOperatorType.s:
				{
					if (idLength)
					{
						// s closes the current subpath first and then strokes it as S does.
						activeGenerator.SaveReference();
						valuesList(activeGenerator, (PdfRenderingGraphicsState)graphicsState.Peek(), false);
						if (currentData != null)
						{
							rootCaption(currentData, (PdfRenderingGraphicsState)graphicsState.Peek(), lastContainer, false);
							currentData = null;
						}
					}
					UncheckMemory();
					break;
				}
				case PdfContentStreamOperatorType.f:
				case PdfContentStreamOperatorType.F:
				{
					if (idLength)
					{
						// f and the older F fill with the nonzero winding rule; f* further below
						// uses even-odd.
						rootName(activeGenerator, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.Winding, false);
						if (currentData != null)
						{
							rootCaption(currentData, (PdfRenderingGraphicsState)graphicsState.Peek(), lastContainer, false);
							currentData = null;
						}
					}
					UncheckMemory();
					break;
				}
				case PdfContentStreamOperatorType.f_:
				{
					if (idLength)
					{
						rootName(activeGenerator, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.EvenOdd, false);
						if (currentData != null)
						{
							rootCaption(currentData, (PdfRenderingGraphicsState)graphicsState.Peek(), lastContainer, false);
							currentData = null;
						}
					}
					UncheckMemory();
					break;
				}
				case PdfContentStreamOperatorType.b:
				{
					if (idLength)
					{
						// b and b* close the subpath before filling and stroking it. B and B*
						// below do the same without closing.
						activeGenerator.SaveReference();
						outputCount(activeGenerator, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.Winding, false);
						if (currentData != null)
						{
							rootCaption(currentData, (PdfRenderingGraphicsState)graphicsState.Peek(), lastContainer, false);
							currentData = null;
						}
					}
					UncheckMemory();
					break;
				}
				case PdfContentStreamOperatorType.b_:
				{
					if (idLength)
					{
						activeGenerator.SaveReference();
						outputCount(activeGenerator, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.EvenOdd, false);
						if (currentData != null)
						{
							rootCaption(currentData, (PdfRenderingGraphicsState)graphicsState.Peek(), lastContainer, false);
							currentData = null;
						}
					}
					UncheckMemory();
					break;
				}
				case PdfContentStreamOperatorType.B:
				{
					if (idLength)
					{
						outputCount(activeGenerator, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.Winding, false);
						if (currentData != null)
						{
							rootCaption(currentData, (PdfRenderingGraphicsState)graphicsState.Peek(), lastContainer, false);
							currentData = null;
						}
					}
					UncheckMemory();
					break;
				}
				case PdfContentStreamOperatorType.B_:
				{
					if (idLength)
					{
						outputCount(activeGenerator, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.EvenOdd, false);
						if (currentData != null)
						{
							rootCaption(currentData, (PdfRenderingGraphicsState)graphicsState.Peek(), lastContainer, false);
							currentData = null;
						}
					}
					UncheckMemory();
					break;
				}
				case PdfContentStreamOperatorType.W:
				{
					// A path of exactly two points whose first recorded operator is 0 is not taken
					// as a clip, and the operator returns early.
					if (activeGenerator.PointsCount == 2)
					{
						if (activeGenerator.Operators[activeGenerator.OperatorsStart] == 0)
						{
							return;
						}
					}
					// currentData points at the same path object, not a copy. The clip is read
					// when the painting operator runs, before UncheckMemory clears it.
					currentData = activeGenerator;
					lastContainer = PdfFillMode.Winding;
					break;
				}
				case PdfContentStreamOperatorType.W_:
				{
					if (activeGenerator.PointsCount == 2)
					{
						if (activeGenerator.Operators[activeGenerator.OperatorsStart] == 0)
						{
							return;
						}
					}
					currentData = activeGenerator;
					lastContainer = PdfFillMode.EvenOdd;
					break;
				}
				case PdfContentStreamOperatorType.sh:
				{
					if (idLength)
					{
						// The shading resource is resolved by name. Because it has no PatternType,
						// AttachSymbol gives it an identity Matrix and a copy of the current CTM.
						PdfCosName shadingName = objectOperands[0] as PdfCosName;
						GraphicShading graphicShading = AttachSymbol(graphicsState.Peek(), shadingName);
						session(graphicShading, (PdfRenderingGraphicsState)graphicsState.Peek());
					}
					break;
				}
				case PdfContentStreamOperatorType.Do:
				{
					if (idLength)
					{
						PdfCosName key = objectOperands[0] as PdfCosName;
						// The XObject is looked up by name. It must be a stream, and its Subtype
						// chooses image or form handling; a stream without a Subtype is skipped.
						PdfCosObject xobjectResource = ((PdfContentStreamContainer)context).GetXObjectResource(key);
						if (xobjectResource != null)
						{
							PdfCosStream pdfCosStream = xobjectResource as PdfCosStream;
							if (pdfCosStream == null)
							{
								PdfRenderingErrorHandling errorHandling = parentData;
								if (errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
								{
									throw new PdfInvalidDataException(MivaFen.Render.Xamarin.Android.Resources.MessageObjectIsNotStreamObject + key.Value + ".");
								}
								PdfRenderingError error = new PdfRenderingError(logCount, PdfRenderingErrorType.InvalidObjectType, MivaFen.Render.Xamarin.Android.Resources.MessageObjectIsNotStreamObject + key.Value + ".");
								keywordsInitialized.Add(error);
								if (parentData == PdfRenderingErrorHandling.IgnoreAllErrors)
								{
									throw new PdfInvalidDataException(error.Message);
								}
							}
							else
							{
								if (pdfCosStream.InternalStream == null || pdfCosStream.InternalStream.Length == 0L)
								{
									PdfRenderingErrorHandling errorHandling = parentData;
									if (errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
									{
										throw new PdfInvalidDataException(MivaFen.Render.Xamarin.Android.Resources.MessageMissingImageData + key.Value);
									}
									PdfRenderingError error = new PdfRenderingError(logCount, PdfRenderingErrorType.MissingImageData, MivaFen.Render.Xamarin.Android.Resources.MessageMissingImageData + key.Value);
									keywordsInitialized.Add(error);
									if (parentData == PdfRenderingErrorHandling.IgnoreAllErrors)
									{
										throw new PdfInvalidDataException(error.Message);
									}
								}
								PdfCosName subtype = pdfCosStream[PdfNames.Subtype] as PdfCosName;
								if (subtype == null)
								{
									return;
								}
								if (subtype.Value == MivaFen.Render.Xamarin.Android.Resources.Image)
								{
									// A null image, or one without an ImageStream, is treated as
									// undecodable and reported under the image-decoding message.
									PdfVisualImage image = PdfImageDecoder.Decode(pdfCosStream, true, true, false, lineAvailable);
									if (image != null && image.ImageStream != null)
									{
										if (image.IsImageMask)
										{
											uriInitialized(new GraphicImage(new ImageRenderingSurface(image, true)), (PdfRenderingGraphicsState)graphicsState.Peek());
										}
										else
										{
											rootWrapper(new GraphicImage(new ImageRenderingSurface(image, false)), (PdfRenderingGraphicsState)graphicsState.Peek());
										}
									}
									else
									{
										PdfRenderingErrorHandling errorHandling = parentData;
										if (errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
										{
											throw new PdfInvalidDataException(MivaFen.Render.Xamarin.Android.Resources.MessageImageCannotBeDecoded + key.Value + ".");
										}
										PdfRenderingError error = new PdfRenderingError(logCount, PdfRenderingErrorType.MissingImageData, MivaFen.Render.Xamarin.Android.Resources.MessageImageCannotBeDecoded + key.Value + ".");
										keywordsInitialized.Add(error);
										if (parentData == PdfRenderingErrorHandling.IgnoreAllErrors)
										{
											throw new PdfInvalidDataException(error.Message);
										}
									}
								}
								else if (subtype.Value == MivaFen.Render.Xamarin.Android.Resources.Form)
								{
									// Parent is set on the form stream only for the duration of
									// the activeNames call and then cleared, so the stream is not
									// left pointing at this container.
									pdfCosStream[PdfNames.Parent] = ((PdfContentStreamContainer)context).ContentStreamContainer;
									activeNames(pdfCosStream, graphicsState.Peek() as PdfRenderingGraphicsState, false);
									pdfCosStream[PdfNames.Parent] = null;
								}
							}
						}
						else
						{
							PdfRenderingErrorHandling errorHandling = parentData;
							if (errorHandling != PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
							{
								PdfRenderingError error = new PdfRenderingError(logCount, PdfRenderingErrorType.MissingObject, MivaFen.Render.Xamarin.Android.Resources.MessageObjectIsNotStreamObject + key.Value + MivaFen.Render.Xamarin.Android.Resources.MessageWasNotFound);
								keywordsInitialized.Add(error);
								if (parentData == PdfRenderingErrorHandling.IgnoreAllErrors)
								{
									throw new PdfInvalidDataException(error.Message);
								}
							}
							else
							{
								throw new PdfInvalidDataException(MivaFen.Render.Xamarin.Android.Resources.MessageObjectIsNotStreamObject + key.Value + MivaFen.Render.Xamarin.Android.Resources.MessageWasNotFound);
							}
						}
					}
					break;
				}
				case PdfContentStreamOperatorType.BI:
				{
					// The inline image is read before visibility is tested. A hidden inline image
					// is therefore still consumed, but it is neither drawn nor reported.
					PdfVisualImage image = HandleInlineImage(context as PdfContentStreamContainer, null, true, lineAvailable);
					if (idLength)
					{
						if (image != null && image.ImageStream != null)
						{
							if (image.IsImageMask)
							{
								uriInitialized(new GraphicImage(new ImageRenderingSurface(image, true)), (PdfRenderingGraphicsState)graphicsState.Peek());
							}
							else
							{
								rootWrapper(new GraphicImage(new ImageRenderingSurface(image, false)), (PdfRenderingGraphicsState)graphicsState.Peek());
							}
						}
						else
						{
							PdfRenderingErrorHandling errorHandling = parentData;
							if (errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
							{
								throw new PdfInvalidDataException(MivaFen.Render.Xamarin.Android.Resources.MessageInlineImageCannotBeDecoded);
							}
							PdfRenderingError error = new PdfRenderingError(logCount, PdfRenderingErrorType.MissingImageData, MivaFen.Render.Xamarin.Android.Resources.MessageInlineImageCannotBeDecoded);
							keywordsInitialized.Add(error);
							if (parentData == PdfRenderingErrorHandling.IgnoreAllErrors)
							{
								throw new PdfInvalidDataException(error.Message);
							}
						}
					}
					break;
				}
				case PdfContentStreamOperatorType.BT:
				{
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					// Each text object gets a new sequence number in AttachImage. The text matrix,
					// line matrix and glyph position matrix are reset to identity, with Tm and Tlm
					// set to the same object.
					idAvailable++;
					state.AttachImage = idAvailable;
					state.Tm = new PdfMatrix();
					state.Tlm = state.Tm;
					state.GenerateOutline = new PdfMatrix();
					break;
				}
				case PdfContentStreamOperatorType.ET:
				{
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					// A text clip collected in RebuildForm during the text object is applied once,
					// with the Winding rule and true as the last argument, then cleared.
					if (state.RebuildForm != null)
					{
						rootCaption(state.RebuildForm, state, PdfFillMode.Winding, true);
						state.RebuildForm = null;
					}
					break;
				}
				case PdfContentStreamOperatorType.Tm:
				{
					PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					// Tm and Tlm share the operand matrix. GenerateOutline, the matrix that glyph
					// placement advances, gets its own copy, so advancing glyphs does not move the
					// line start.
					state.Tm = matrix;
					state.Tlm = matrix;
					state.GenerateOutline = new PdfMatrix(matrix);
					break;
				}
				case PdfContentStreamOperatorType.Tr:
				{
					PdfGraphicsState state = graphicsState.Peek();
					state.TextRenderingMode = (PdfTextRenderingMode)doubleOperands[1];
					break;
				}
				case PdfContentStreamOperatorType.Tz:
				{
					PdfGraphicsState state = graphicsState.Peek();
					// Tz is given as a percentage and stored as a factor. For example, "50 Tz"
					// stores 0.5, which later scales glyph advances and the glyph matrix.
					state.HorizontalScaling = doubleOperands[1] / 100.0;
					break;
				}
				case PdfContentStreamOperatorType.Ts:
				{
					PdfGraphicsState state = graphicsState.Peek();
					state.TextRise = doubleOperands[1];
					break;
				}
				case PdfContentStreamOperatorType.Tc:
				{
					PdfGraphicsState state = graphicsState.Peek();
					state.CharacterSpacing = doubleOperands[1];
					break;
				}
				case PdfContentStreamOperatorType.Tw:
				{
					PdfGraphicsState state = graphicsState.Peek();
					state.WordSpacing = doubleOperands[1];
					break;
				}
				case PdfContentStreamOperatorType.TL:
				{
					PdfGraphicsState state = graphicsState.Peek();
					state.TextLeading = doubleOperands[1];
					break;
				}
				case PdfContentStreamOperatorType.Td:
				{
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					// Td translates the line matrix in place by (tx, ty). It then restarts both Tm
					// and the glyph position from fresh copies of it.
					state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
					state.Tm = new PdfMatrix(state.Tlm);
					state.GenerateOutline = new PdfMatrix(state.Tlm);
					break;
				}
				case PdfContentStreamOperatorType.TD:
				{
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					// TD also sets leading to the negated ty. For example, "0 -14 TD" sets
					// TextLeading to 14, which T*, ' and " later use.
					state.TextLeading = -doubleOperands[2];
					state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
					state.Tm = new PdfMatrix(state.Tlm);
					state.GenerateOutline = new PdfMatrix(state.Tlm);
					break;
				}
				case PdfContentStreamOperatorType.T_:
				{
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					// Moves to the next line by translating the line matrix by -TextLeading along
					// y.
					state.Tlm.Translate(0.0, -state.TextLeading);
					state.Tm = new PdfMatrix(state.Tlm);
					state.GenerateOutline = new PdfMatrix(state.Tlm);
					break;
				}
				case PdfContentStreamOperatorType.Tf:
				{
					PdfCosName fontName = objectOperands[0] as PdfCosName;
					double doubleValue = doubleOperands[1];
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					// The font is resolved from the name operand through OrderEditor's caches. The
					// size comes from operand 1.
					state.CleanDirectory = OrderEditor(state, fontName);
					state.FontSize = doubleValue;
					break;
				}
				case PdfContentStreamOperatorType.Tj:
				case PdfContentStreamOperatorType.TJ:
					// Tj and TJ share ViewFile, which accepts either a single string or an array
					// of strings and numbers.
					if (idLength)
					{
						ViewFile(objectOperands[0]);
					}
					break;
				case PdfContentStreamOperatorType.Apostrophe:
				{
					if (idLength)
					{
						// ' moves to the next line as T* does, then shows the string.
						PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
						state.Tlm.Translate(0.0, -state.TextLeading);
						state.Tm = new PdfMatrix(state.Tlm);
						state.GenerateOutline = new PdfMatrix(state.Tlm);
						ViewFile(objectOperands[0]);
					}
					break;
				}
				case PdfContentStreamOperatorType.Quote:
				{
					if (idLength)
					{
						PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
						// Operand 1 is word spacing and operand 2 is character spacing. Both are
						// set before the line move and the show, so they already apply to this
						// string.
						state.WordSpacing = doubleOperands[1];
						state.CharacterSpacing = doubleOperands[2];
						state.Tlm.Translate(0.0, -state.TextLeading);
						state.Tm = new PdfMatrix(state.Tlm);
						state.GenerateOutline = new PdfMatrix(state.Tlm);
						ViewFile(objectOperands[0]);
					}
					break;
				}
				default:
					// Only values outside the operator enum are reported as invalid tokens.
					// Defined operators without a case, including BDC, BMC and EMC, are ignored
					// here.
					if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
					{
						string message = MivaFen.Render.Xamarin.Android.Resources.MessageInvalidPageContentToken;
						switch (parentData)
						{
						case PdfRenderingErrorHandling.ThrowException:
						case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
							throw new PdfInvalidPageContentException(message);
						}
						PdfRenderingError error = new PdfRenderingError(logCount, PdfRenderingErrorType.InvalidPageContentToken, message);
						keywordsInitialized.Add(error);
						if (parentData == PdfRenderingErrorHandling.IgnoreAllErrors || parentData == PdfRenderingErrorHandling.IgnorePageContentErrors)
						{
							throw new PdfInvalidPageContentException(message);
						}
					}
					break;
				}
			}
		}

		public override void HandleEndParsing()
		{
		}

		/// <summary>
		/// Applies a named ExtGState resource to the given state. Each numeric key falls back to
		/// the current value, so keys missing from the dictionary leave the state unchanged. An
		/// unknown resource name changes nothing at all.
		/// </summary>
		void SelectMenuItem(PdfCosName logCount, PdfGraphicsState activeCaption)
		{
			PdfCosDictionary graphicsStateResource = ((PdfContentStreamContainer)context).GetGraphicsStateResource(logCount);
			if (graphicsStateResource != null)
			{
				activeCaption.LineWidth = graphicsStateResource.GetKeyValueAsNumber(PdfNames.LW, activeCaption.LineWidth);
				activeCaption.LineCap = (PdfLineCap)graphicsStateResource.GetKeyValueAsNumber(PdfNames.LC, (double)activeCaption.LineCap);
				activeCaption.LineJoin = (PdfLineJoin)graphicsStateResource.GetKeyValueAsNumber(PdfNames.LJ, (double)activeCaption.LineJoin);
				activeCaption.MiterLimit = graphicsStateResource.GetKeyValueAsNumber(PdfNames.ML, activeCaption.MiterLimit);
				activeCaption.FillAlpha = graphicsStateResource.GetKeyValueAsNumber(PdfNames.ca, activeCaption.FillAlpha);
				activeCaption.StrokeAlpha = graphicsStateResource.GetKeyValueAsNumber(PdfNames.CA, activeCaption.StrokeAlpha);
				// A dictionary SMask builds a new soft mask. A name SMask equal to the
				// CompleteTitleCount resource clears the mask, and any other value leaves the
				// existing mask in place.
				PdfCosDictionary pdfCosDictionary = graphicsStateResource[PdfNames.SMask] as PdfCosDictionary;
				if (pdfCosDictionary != null)
				{
					(activeCaption as PdfRenderingGraphicsState).IncreaseCondition = GraphicSoftMask.ReduceAssistant(pdfCosDictionary, lineID);
				}
				else
				{
					PdfCosName pdfCosName = graphicsStateResource[PdfNames.SMask] as PdfCosName;
					if (pdfCosName != null && pdfCosName.Value == MivaFen.Render.Xamarin.Android.Resources.CompleteTitleCount)
					{
						(activeCaption as PdfRenderingGraphicsState).IncreaseCondition = null;
					}
				}
				// The listener is told about line, alpha and mask changes before the blend mode is
				// handled, so a BM failure below does not stop this call.
				lastManager(activeCaption as PdfRenderingGraphicsState);
				// Any failure while reading or parsing BM is swallowed, and the previous blend
				// mode is kept without invoking childVariable. This covers an empty value, a name
				// not in PdfBlendMode, or an array value. The first character of the string is
				// dropped before the case-insensitive parse.
				try
				{
					string text = graphicsStateResource.GetKeyValueAsString(PdfNames.BM, MivaFen.Render.Xamarin.Android.Resources.ModeNormal);
					if (text == MivaFen.Render.Xamarin.Android.Resources.ModeCompatible)
					{
						text = MivaFen.Render.Xamarin.Android.Resources.ModeNormal;
					}
					activeCaption.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), text.Substring(1), true);
					childVariable(activeCaption as PdfRenderingGraphicsState);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Looks up the shading resource by name. A missing resource gives null, which the overload
		/// below returns unchanged.
		/// </summary>
		GraphicShading AttachSymbol(PdfGraphicsState logCount, PdfCosName activeCaption)
		{
			PdfCosDictionary shadingResource = ((PdfContentStreamContainer)context).GetShadingResource(activeCaption);
			return AttachSymbol(logCount, shadingResource);
		}

		/// <summary>
		/// Builds a GraphicShading from either a Shading dictionary or a shading pattern. It
		/// returns null for a null dictionary or a pattern without a Shading entry.
		/// </summary>
		GraphicShading AttachSymbol(PdfGraphicsState logCount, PdfCosDictionary activeCaption)
		{
			GraphicShading graphicShading = null;
			PdfMatrix matrix = null;
			if (activeCaption != null)
			{
				// A dictionary with PatternType is a shading pattern. Its Matrix is read, and the
				// nested Shading dictionary is used in its place.
				if (activeCaption[PdfNames.PatternType] != null)
				{
					PdfCosArray matrixArray = activeCaption[PdfNames.Matrix] as PdfCosArray;
					if (matrixArray != null)
					{
						double[] values = StreamLayout.AttachSelection(matrixArray);
						matrix = new PdfMatrix(values[0], values[1], values[2], values[3], values[4], values[5]);
					}
					activeCaption = (activeCaption[PdfNames.Shading] as PdfCosDictionary);
				}
				if (activeCaption != null)
				{
					graphicShading = GraphicShading.CloneTeltanex(activeCaption, lineID);
				}
			}
			if (graphicShading != null)
			{
				// A pattern's Matrix becomes both Matrix and CTM in place of the current CTM. For
				// example, a pattern with Matrix [1 0 0 1 100 0] is translated by 100 whatever cm
				// has set. A plain shading instead gets an identity Matrix and a copy of the
				// current CTM.
				if (matrix != null)
				{
					graphicShading.Matrix = matrix;
					graphicShading.CTM = matrix;
				}
				else
				{
					graphicShading.Matrix = new PdfMatrix();
					graphicShading.CTM = new PdfMatrix(logCount.CTM);
				}
			}
			return graphicShading;
		}

		/// <summary>
		/// Resolves a font name to a loaded font. It falls back to a synthesized dictionary when
		/// the resource is missing, checks the name cache and then the object-number cache, and
		/// loads through ActivatorLoader only when neither cache has the font.
		/// </summary>
		AddinContext OrderEditor(PdfGraphicsState logCount, PdfCosName activeCaption)
		{
			AddinContext addinContext = null;
			string cacheKey = MivaFen.Render.Xamarin.Android.Resources.ModelFont + activeCaption.Value;
			long objectNumber = 0L;
			PdfCosDictionary fontResource = ((PdfContentStreamContainer)context).GetFontResource(activeCaption);
			// A missing font resource is reported through the error mode. Unless that throws, a
			// Type1 font with WinAnsiEncoding and BaseFont taken from the NameHelvetica resource
			// is synthesized, so the text can still be laid out.
			if (fontResource == null)
			{
				string message = MivaFen.Render.Xamarin.Android.Resources.MessageMissingFontResource + activeCaption.Value + MivaFen.Render.Xamarin.Android.Resources.MessageWasNotFound;
				switch (this.parentData)
				{
				case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
					throw new PdfInvalidPageContentException(message);
				case PdfRenderingErrorHandling.ThrowException:
				case PdfRenderingErrorHandling.IgnorePageContentErrors:
				case PdfRenderingErrorHandling.IgnoreAllErrors:
				case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
				case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
				{
					PdfRenderingError error = new PdfRenderingError(this.logCount, PdfRenderingErrorType.MissingObject, message);
					this.keywordsInitialized.Add(error);
					if (this.parentData == PdfRenderingErrorHandling.IgnoreAllErrors)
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
				fontResource[PdfNames.BaseFont] = new PdfCosName(MivaFen.Render.Xamarin.Android.Resources.NameHelvetica);
			}
			else
			{
				// Only a PdfCosDictionaryContainer has an original object number. For any other
				// dictionary, objectNumber stays 0 and only the name cache is used.
				PdfCosDictionaryContainer pdfCosDictionaryContainer = fontResource as PdfCosDictionaryContainer;
				if (pdfCosDictionaryContainer != null)
				{
					objectNumber = pdfCosDictionaryContainer.OriginalObjectNumber;
				}
			}
			// FontDictionary is set even when the font comes from a cache, because DeletePath
			// reads BaseFont from it for every glyph.
			logCount.FontDictionary = fontResource;
			// The per-parser name cache is checked before the shared object-number cache.
			if (this.namesCount.ContainsKey(cacheKey))
			{
				addinContext = (AddinContext)this.namesCount[cacheKey];
			}
			else
			{
				if (objectNumber != 0L && this.queryEnabled.ContainsKey(objectNumber))
				{
					addinContext = (AddinContext)this.queryEnabled[objectNumber];
				}
				else
				{
					// Subtype picks the loader: TrueType uses AttachSelection, Type3 uses
					// SaveView, and Type0, Type1, Type1C and any other subtype use
					// IncreaseControl. Without a Subtype, CharProcs selects SaveView,
					// DescendantFonts selects AttachSelection, and otherwise IncreaseControl is
					// used.
					PdfCosName subtype = fontResource[PdfNames.Subtype] as PdfCosName;
					PdfCosObject descendantFonts = fontResource[PdfNames.DescendantFonts];
					PdfCosObject charProcs = fontResource[PdfNames.CharProcs];
					if (subtype != null)
					{
						if (subtype.Value == MivaFen.Render.Xamarin.Android.Resources.TrueType)
						{
							addinContext = ActivatorLoader.AttachSelection(fontResource, this.uriHandle);
						}
						else if (subtype.Value == MivaFen.Render.Xamarin.Android.Resources.Type0)
						{
							addinContext = ActivatorLoader.IncreaseControl(fontResource, this.uriHandle);
						}
						else if (subtype.Value == MivaFen.Render.Xamarin.Android.Resources.Type1)
						{
							addinContext = ActivatorLoader.IncreaseControl(fontResource, this.uriHandle);
						}
						else if (subtype.Value == MivaFen.Render.Xamarin.Android.Resources.Type1C)
						{
							addinContext = ActivatorLoader.IncreaseControl(fontResource, this.uriHandle);
						}
						else if (subtype.Value == MivaFen.Render.Xamarin.Android.Resources.Type3)
						{
							addinContext = ActivatorLoader.SaveView(fontResource);
						}
						else
						{
							addinContext = ActivatorLoader.IncreaseControl(fontResource, this.uriHandle);
						}
					}
					else if (charProcs != null)
					{
						addinContext = ActivatorLoader.SaveView(fontResource);
					}
					else if (descendantFonts != null)
					{
						addinContext = ActivatorLoader.AttachSelection(fontResource, this.uriHandle);
					}
					else
					{
						addinContext = ActivatorLoader.IncreaseControl(fontResource, this.uriHandle);
					}
					// A null result is not cached, so a font that fails to load is retried on the
					// next Tf.
					if (addinContext != null)
					{
						this.namesCount[cacheKey] = addinContext;
						if (objectNumber != 0L)
						{
							this.queryEnabled[objectNumber] = addinContext;
						}
					}
				}
			}
			return addinContext;
		}

		/// <summary>
		/// Shows a Tj/TJ operand, placing each glyph relative to GenerateOutline. Nothing is shown
		/// while no font is selected.
		/// </summary>
		void ViewFile(PdfCosObject logCount)
		{
			PdfRenderingGraphicsState state = graphicsState.Peek() as PdfRenderingGraphicsState;
			if (state.CleanDirectory == null)
			{
				return;
			}
			// Each show starts a fresh glyph list, so DeletePath's Count == 0 test marks the first
			// glyph of every string or array.
			state.ToggleMenu = new List<GlyphDisplayContext>();
			if (logCount.Type == PdfCosObjectType.Array)
			{
				PdfCosArray array = logCount as PdfCosArray;
				for (int i = 0; i < array.Length; i++)
				{
					if (array[i].Type == PdfCosObjectType.String)
					{
						ClonePartition(state, (PdfCosString)array[i]);
					}
					else if (array[i].Type == PdfCosObjectType.Number)
					{
						// A TJ number is in thousandths of text space and moves the position
						// opposite to the writing direction. For example, 250 at font size 12
						// gives -3.0.
						UnregisterPath(state, -((PdfCosNumber)array[i]).Value * state.FontSize * 0.001);
					}
				}
			}
			else if (logCount.Type == PdfCosObjectType.String)
			{
				PdfCosString text = logCount as PdfCosString;
				ClonePartition(state, text);
			}
			// Afterwards the listener gets the completed glyph list, and DisableForm is called on
			// the shared path object that DeletePath may have used for outlines.
			cancelDisposed(state);
			activeGenerator.DisableForm();
		}

		/// <summary>
		/// Walks the string's bytes with the font decoder, which returns one character code and the
		/// number of bytes it used. Codes that map to a negative glyph are not placed but still
		/// advance the offset.
		/// </summary>
		void ClonePartition(PdfRenderingGraphicsState logCount, PdfCosString activeCaption)
		{
			byte[] binaryValue = activeCaption.BinaryValue;
			int offset = 0;
			int code = 0;
			int length = 0;
			int glyph = -1;
			while (offset < binaryValue.Length)
			{
				code = logCount.CleanDirectory.ExitSymbol.CloseQueue(binaryValue, offset, out length);
				glyph = logCount.CleanDirectory.ExitSymbol.CheckStore(code);
				if (glyph >= 0)
				{
					DeletePath(logCount, glyph);
				}
				// Word spacing is added only for the single-byte code 32. A 32 decoded from a
				// multi-byte code gets none.
				if (code == 32 && length == 1)
				{
					UnregisterPath(logCount, logCount.WordSpacing);
				}
				offset += length;
			}
		}

		/// <summary>
		/// Moves the glyph position by a displacement. When ReplaceContext is set, the move is
		/// along x and scaled by horizontal scaling; otherwise it is along y without scaling.
		/// </summary>
		void UnregisterPath(PdfRenderingGraphicsState logCount, double activeCaption)
		{
			if (logCount.CleanDirectory.ReplaceContext)
			{
				logCount.GenerateOutline.Translate(activeCaption * logCount.HorizontalScaling, 0.0);
				return;
			}
			logCount.GenerateOutline.Translate(0.0, activeCaption);
		}

		/// <summary>
		/// Places one glyph: it records the glyph's index and position in ToggleMenu, attaches a
		/// vector outline when the font provides one, and advances GenerateOutline by the glyph's
		/// advance plus character spacing.
		/// </summary>
		void DeletePath(PdfRenderingGraphicsState logCount, int activeCaption)
		{
			// The font matrix scales by size and horizontal scaling and shifts by rise. For
			// example, size 12, Tz 0.5 and rise 2 give [6 0 0 12 0 2].
			PdfMatrix fontMatrix = new PdfMatrix(logCount.FontSize * logCount.HorizontalScaling, 0.0, 0.0, logCount.FontSize, 0.0, logCount.TextRise);
			int glyphIndex = logCount.CleanDirectory.ExtractActivity(activeCaption);
			PdfMatrix savedOutline = null;
			// When ReplaceContext is false, the glyph origin from ClosePartition (entries 3 and 4,
			// per mille of font size) is subtracted. GenerateOutline is saved first and restored
			// before the advance, so this shift does not accumulate.
			if (!logCount.CleanDirectory.ReplaceContext)
			{
				savedOutline = new PdfMatrix(logCount.GenerateOutline);
				logCount.CleanDirectory.ClosePartition(activeCaption, previousVariable);
				double horizontalAdvance = previousVariable[2] * 0.001;
				double originX = previousVariable[3] * 0.001;
				double originY = previousVariable[4] * 0.001;
				double offsetX = originX * logCount.FontSize;
				double offsetY = originY * logCount.FontSize;
				logCount.GenerateOutline.Translate(-offsetX, -offsetY);
			}
			PdfMatrix glyphMatrix = new PdfMatrix(logCount.GenerateOutline);
			glyphMatrix.Multiply(fontMatrix);
			// The first glyph of each show stores its matrix with translation zeroed, which keeps
			// only scale, rotation and skew.
			if (logCount.ToggleMenu.Count == 0)
			{
				logCount.EditComponent = new PdfMatrix(glyphMatrix);
				logCount.EditComponent.TX = 0.0;
				logCount.EditComponent.TY = 0.0;
			}
			GlyphDisplayContext glyphDisplayContext = new GlyphDisplayContext();
			glyphDisplayContext.GlyphIndex = glyphIndex;
			glyphDisplayContext.X = glyphMatrix.TX;
			glyphDisplayContext.Y = glyphMatrix.TY;
			logCount.ToggleMenu.Add(glyphDisplayContext);
			bool found = logCount.CleanDirectory.ReduceTemplate(activeCaption, previousVariable);
			double width = previousVariable[2];
			// A vector outline is built only when the font's SaveView.Disconnect differs from
			// BookmarkTable.lineID. It is skipped for code 32 with glyph index 0 when the
			// encoder's DisableQueue equals the UIGroupDescription resource.
			if (logCount.CleanDirectory.SortRegistry.SaveView.Disconnect != BookmarkTable.lineID)
			{
				bool isSpace = activeCaption == 32 && glyphIndex == 0 && logCount.CleanDirectory.ExitSymbol.DisableQueue == MivaFen.Render.Xamarin.Android.Resources.UIGroupDescription;
				if (!isSpace)
				{
					string baseFont = logCount.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
					if (baseFont == MivaFen.Render.Xamarin.Android.Resources.NameZapfDingbats)
					{
						// For the ZapfDingbats base font, a width of zero is passed to SortServer.
						width = 0.0;
					}
					activeGenerator.DisableForm();
					GlyphDefinition vectorGlyph = logCount.CleanDirectory.SortRegistry.SaveView.SortServer(glyphIndex, logCount.CleanDirectory, width, activeGenerator);
					glyphDisplayContext.VectorGlyph = vectorGlyph;
				}
			}
			if (logCount.CleanDirectory.ReplaceContext)
			{
				// Horizontal advance is (width/1000 × size + Tc) × Tz. For example, width 500,
				// size 12, Tc 1 and Tz 1 move the position by 7.
				double horizontalShift = (previousVariable[2] * 0.001 * logCount.FontSize + logCount.CharacterSpacing) * logCount.HorizontalScaling;
				logCount.GenerateOutline.Translate(horizontalShift, 0.0);
				return;
			}
			// The vertical advance is taken from a fresh ClosePartition call. It is applied to the
			// restored outline as width/1000 × size + Tc along y, without horizontal scaling.
			logCount.CleanDirectory.ClosePartition(activeCaption, previousVariable);
			double verticalAdvance = previousVariable[2] * 0.001;
			double verticalShift = verticalAdvance * logCount.FontSize + logCount.CharacterSpacing;
			logCount.GenerateOutline = savedOutline;
			logCount.GenerateOutline.Translate(0.0, verticalShift);
		}

		/// <summary>
		/// Decides whether an optional-content dictionary is visible for the given target. It
		/// returns true when lastSession is null or the Type is neither of the two recognized
		/// values.
		/// </summary>
		internal bool GeneratePage(PdfCosDictionary logCount, PdfLayerRenderTarget activeCaption)
		{
			bool result = true;
			if (this.lastSession != null)
			{
				string type = logCount.GetKeyValueAsString(PdfNames.Type, "");
				if (type == MivaFen.Render.Xamarin.Android.Resources.OCG)
				{
					result = SplitView(logCount, activeCaption);
				}
				else if (type == MivaFen.Render.Xamarin.Android.Resources.ImageAssembly)
				{
					// A single dictionary in OCGs is wrapped in an array, so one group and a list
					// of groups are evaluated the same way.
					PdfCosArray groups = logCount[PdfNames.OCGs] as PdfCosArray;
					if (groups == null && logCount[PdfNames.OCGs] is PdfCosDictionary group)
					{
						groups = new PdfCosArray();
						groups.Add(group);
					}
					if (groups != null)
					{
						bool[] states = new bool[groups.Length];
						for (int i = 0; i < groups.Length; i++)
						{
							states[i] = SplitView(groups[i] as PdfCosDictionary, activeCaption);
						}
						// Each member is resolved by SplitView. P, which defaults to PolicyAllOn,
						// picks an AND, an OR, a negated OR or a negated AND of the results. An
						// unrecognized P leaves the result true. With an empty OCGs array, the AND
						// starts true and the OR starts false before any negation.
						string policy = logCount.GetKeyValueAsString(PdfNames.P, MivaFen.Render.Xamarin.Android.Resources.PolicyAllOn);
						if (policy == MivaFen.Render.Xamarin.Android.Resources.PolicyAnyOff)
						{
							result = true;
							for (int j = 0; j < states.Length; j++)
							{
								result &= states[j];
							}
						}
						else if (policy == MivaFen.Render.Xamarin.Android.Resources.PolicyAllOn)
						{
							result = false;
							for (int k = 0; k < states.Length; k++)
							{
								result |= states[k];
							}
						}
						else if (policy == MivaFen.Render.Xamarin.Android.Resources.PolicyAnyOn)
						{
							result = false;
							for (int l = 0; l < states.Length; l++)
							{
								result |= states[l];
							}
							result = !result;
						}
						else if (policy == MivaFen.Render.Xamarin.Android.Resources.PolicyAllOff)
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
		/// Resolves one group's visibility for a target. It starts from the custom ViewState entry
		/// (off when absent), then Usage/View overrides it when set to on or off. For Export or
		/// Print, the matching Usage entry overrides again; for example, a group with ViewState on
		/// and Print PrintState off is hidden for Print but shown for Export.
		/// </summary>
		bool SplitView(PdfCosDictionary logCount, PdfLayerRenderTarget activeCaption)
		{
			// Screen is always visible. HandleOperator also skips marked-content checks for
			// Screen, so this guards only direct calls.
			if (activeCaption == PdfLayerRenderTarget.Screen)
			{
				return true;
			}
			string viewState = logCount.GetKeyValueAsString(PdfCustomNames.ViewState, "");
			bool result = viewState == MivaFen.Render.Xamarin.Android.Resources.VS_ON;
			PdfCosDictionary usage = logCount[PdfNames.Usage] as PdfCosDictionary;
			if (usage != null)
			{
				PdfCosDictionary view = usage[PdfNames.View] as PdfCosDictionary;
				if (view != null)
				{
					string usageViewState = view.GetKeyValueAsString(PdfNames.ViewState, "");
					if (usageViewState == MivaFen.Render.Xamarin.Android.Resources.VS_ON)
					{
						result = true;
					}
					else if (usageViewState == MivaFen.Render.Xamarin.Android.Resources.VS_OFF)
					{
						result = false;
					}
				}
				switch (activeCaption)
				{
				case PdfLayerRenderTarget.Export:
				{
					PdfCosDictionary export = usage[PdfNames.Export] as PdfCosDictionary;
					if (export != null)
					{
						string exportState = export.GetKeyValueAsString(PdfNames.ExportState, "");
						if (exportState == MivaFen.Render.Xamarin.Android.Resources.VS_ON)
						{
							result = true;
						}
						else if (exportState == MivaFen.Render.Xamarin.Android.Resources.VS_OFF)
						{
							result = false;
						}
					}
					break;
				}
				case PdfLayerRenderTarget.Print:
				{
					PdfCosDictionary print = usage[PdfNames.Print] as PdfCosDictionary;
					if (print != null)
					{
						string printState = print.GetKeyValueAsString(PdfNames.PrintState, "");
						if (printState == MivaFen.Render.Xamarin.Android.Resources.VS_ON)
						{
							result = true;
						}
						else if (printState == MivaFen.Render.Xamarin.Android.Resources.VS_OFF)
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
