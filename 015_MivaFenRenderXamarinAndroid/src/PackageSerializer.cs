/*
 * Interprets a PDF page content stream for rendering. HandleOperator receives each operator with
 * its operands and updates a stack of rendering graphics states, builds the current path in
 * contentPath, and tracks marked-content layer visibility. Finished strokes, fills, clips, images,
 * shadings, forms and text runs go to callback fields that the owner assigns. The constructors
 * replace the base parser's top state with a PdfRenderingGraphicsState, either fresh or copied
 * from a caller's state, and states popped on restore are reused through statePool. Problems are
 * thrown or appended to the shared errorList depending on errorHandling. Fonts are cached per
 * parser by resource name and across parsers by object number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Content;
using MivaFen.Imaging;

namespace MivaFen.Render.Xamarin.Android
{
	internal partial class PackageSerializer : PdfContentParser
	{
		private int pageIndex;
		/// <summary>
		/// Recycled state objects. A restore pushes the popped state here, and AcquireGraphicsState
		/// pops from it before allocating a new one, so one object can serve several saves over a
		/// page.
		/// </summary>
		private Stack<PdfRenderingGraphicsState> statePool;
		/// <summary>
		/// Supplied by the caller and shared with it; recorded problems carry pageIndex so the
		/// caller can tell pages apart.
		/// </summary>
		private List<PdfRenderingError> errorList;
		private bool renderFlag;
		private int cacheSize;
		/// <summary>
		/// When null, PrintPage treats every marked-content property dictionary as visible.
		/// </summary>
		private PdfCosDictionary optionalContentProperties;
		/// <summary>
		/// None switches off all layer tracking in the marked-content branches; Print and Export
		/// also make IsLayerVisible consult the matching usage dictionary.
		/// </summary>
		private PdfLayerRenderTarget layerRenderTarget;
		/// <summary>
		/// Holds one entry per open marked-content section while layer tracking is on; the top
		/// entry is the effective visibility of the innermost section.
		/// </summary>
		private Stack<bool> layerVisibility;
		/// <summary>
		/// Gates painting, shading, XObject, image and text drawing; path building and state
		/// changes still run while it is false.
		/// </summary>
		private bool isContentVisible;
		private string instanceId;
		/// <summary>
		/// Scratch buffer refilled by the font metric calls in ShowGlyph, which reads indices 2, 3
		/// and 4; its contents are overwritten for every glyph.
		/// </summary>
		private double[] glyphMetrics;
		/// <summary>
		/// The path under construction. Path-construction operators append to it; painting and
		/// end-path operators hand it on and then clear it through ResetPath.
		/// </summary>
		private ExtensibleGraphicPath contentPath;
		/// <summary>
		/// Set by the clip operators and consumed by the next painting or end-path operator, which
		/// passes it to lockLength and then clears it.
		/// </summary>
		private ExtensibleGraphicPath pendingClipPath;
		private PdfFillMode pendingClipMode;
		private int clipDepth;
		/// <summary>
		/// Running count of text objects. It is stamped into the state's PublishFunction at each
		/// text begin, and the seeded constructor continues it from the initial state.
		/// </summary>
		private int textObjectCount;
		protected PdfImageDecoderContext valuesHeader;
		/// <summary>
		/// Defaults to IgnorePageContentErrors in both constructors; the owner can change it
		/// through ToggleDialog before parsing.
		/// </summary>
		private PdfRenderingErrorHandling errorHandling;
		/// <summary>
		/// Passed to font construction in LoadFont.
		/// </summary>
		internal PdfFontSubstitution optionsDisposed;
		/// <summary>
		/// Stroke callback, given the current path and the top state.
		/// </summary>
		internal OutlineCollection pathToken;
		/// <summary>
		/// Fill callback, given the path, the top state and the fill rule.
		/// </summary>
		internal DeviceResolver userDataDisposed;
		/// <summary>
		/// Fill-and-stroke callback, given the path, the top state and the fill rule.
		/// </summary>
		internal StubProvider parentFont;
		/// <summary>
		/// Clip callback; its last argument is false for path clips and true only for the text clip
		/// applied at text end. None of these callbacks is null-checked, so each one must be
		/// assigned before an operator that uses it arrives.
		/// </summary>
		internal DialogConverter lockLength;
		/// <summary>
		/// Called after a save with the newly pushed top state.
		/// </summary>
		internal ControlContext childOutput;
		/// <summary>
		/// Called after a restore with the state that is now on top.
		/// </summary>
		internal ActionToken categoryCache;
		/// <summary>
		/// Receives a shading painted directly by name, along with the top state.
		/// </summary>
		internal SymbolConverter uriSet;
		/// <summary>
		/// Called after the line, alpha and soft-mask entries of a graphics state dictionary have
		/// been applied.
		/// </summary>
		internal EmulatorOptions previousValues;
		/// <summary>
		/// Called only after a blend mode has been parsed successfully.
		/// </summary>
		internal PackageProvider logLength;
		/// <summary>
		/// Receives images that are not image masks.
		/// </summary>
		internal DiskQueue captionSet;
		/// <summary>
		/// Receives image masks.
		/// </summary>
		internal DiskQueue managerPosition;
		/// <summary>
		/// Receives form XObject streams together with the top state and the ancestors set.
		/// </summary>
		internal PathFactory propStoreCollection;
		/// <summary>
		/// Receives tiling patterns; the bool is true for the stroke side and false for the fill
		/// side.
		/// </summary>
		internal AssemblyLayout lastPropStore;
		/// <summary>
		/// Called after each text run has been laid out into the state's glyph list.
		/// </summary>
		internal ToolboxInvoker categoryID;
		private Dictionary<string, PdfColorSpace> colorSpaceMap;
		/// <summary>
		/// Keyed by a prefix plus the resource name, so it only catches repeats of the same name;
		/// cachedObjects catches the same font under other names by object number.
		/// </summary>
		private Dictionary<string, object> fontMap;
		/// <summary>
		/// Owned by the caller and shared across parsers; maps original object numbers to fonts
		/// built in LoadFont.
		/// </summary>
		private Dictionary<long, object> cachedObjects;

		/// <summary>
		/// Builds a parser whose top state starts fresh. The state pushed by the base constructor
		/// is popped and replaced with a PdfRenderingGraphicsState, so the casts of
		/// graphicsState.Peek() used throughout the operator handling succeed.
		/// </summary>
		internal PackageSerializer(Dictionary<long, object> cachedObjects, int pageIndex, List<PdfRenderingError> errorList, byte[] contentStream, ExtensibleGraphicPath offscreenPath, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary optionalContentProperties, bool renderFlag, int cacheSize) :
			base((PdfContentStreamContainer)null, contentStream)
		{

			this.instanceId = Guid.NewGuid().ToString();

			PdfGraphicsState graphicsState = this.graphicsState.Pop();
			this.graphicsState.Push(new PdfRenderingGraphicsState());

			// A supplied path object is reused after a RebuildIcon reset instead of allocating a
			// new one, so the caller and this parser share it.
			if (offscreenPath == null) this.contentPath = new ExtensibleGraphicPath(); else
			{
				this.contentPath = offscreenPath;
				contentPath.RebuildIcon();
			}
			this.colorSpaceMap = new Dictionary<string, PdfColorSpace>();
			this.fontMap = new Dictionary<string, object>();
			this.cachedObjects = cachedObjects;
			// Sized well beyond the highest index ShowGlyph reads, which is 4.
			this.glyphMetrics = new double[64];
			this.clipDepth = 0;
			this.textObjectCount = 0;
			this.errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
			this.pageIndex = pageIndex;
			this.errorList = errorList;
			this.layerRenderTarget = layerRenderTarget;
			this.optionalContentProperties = optionalContentProperties;
			this.layerVisibility = new Stack<bool>();
			this.isContentVisible = true;
			this.renderFlag = renderFlag;
			this.statePool = new Stack<PdfRenderingGraphicsState>();
			this.cacheSize = cacheSize;
		}

		/// <summary>
		/// Variant seeded from an existing rendering state: the top state is loaded from
		/// initialState through AcquireGraphicsState, and clipDepth and the text-object counter
		/// continue from that state's values instead of starting at zero.
		/// </summary>
		internal PackageSerializer(PdfRenderingGraphicsState initialState, Dictionary<long, object> cachedObjects, int pageIndex, List<PdfRenderingError> errorList, byte[] contentStream, ExtensibleGraphicPath offscreenPath, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary optionalContentProperties, bool renderFlag, int cacheSize) :
			base((PdfContentStreamContainer)null, initialState, contentStream)
		{
			// Created first because AcquireGraphicsState, called a few lines below, reads
			// statePool; the other constructor creates it last.
			this.statePool = new Stack<PdfRenderingGraphicsState>();
			this.instanceId = Guid.NewGuid().ToString();

			PdfGraphicsState graphicsState = this.graphicsState.Pop();
			this.graphicsState.Push(AcquireGraphicsState(initialState));

			if (offscreenPath == null) this.contentPath = new ExtensibleGraphicPath(); else
			{
				this.contentPath = offscreenPath;
				contentPath.RebuildIcon();
			}
			this.colorSpaceMap = new Dictionary<string, PdfColorSpace>();
			this.fontMap = new Dictionary<string, object>();
			this.cachedObjects = cachedObjects;
			this.glyphMetrics = new double[64];
			this.clipDepth = initialState.ClipDepth;
			this.textObjectCount = initialState.PublishFunction;
			this.errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
			this.pageIndex = pageIndex;
			this.errorList = errorList;
			this.layerRenderTarget = layerRenderTarget;
			this.optionalContentProperties = optionalContentProperties;
			this.layerVisibility = new Stack<bool>();
			this.isContentVisible = true;
			this.renderFlag = renderFlag;
			this.cacheSize = cacheSize;
		}

		/// <summary>
		/// Exposes clipDepth to the owner; nothing in this class changes it after construction.
		/// </summary>
		internal int DeleteRegistry
		{
			get { return this.clipDepth; }
			set { this.clipDepth = value; }
		}


		/// <summary>
		/// Exposes the text-object counter that TextBegin increments and stamps into each state.
		/// </summary>
		internal int DisposeView
		{
			get { return this.textObjectCount; }
			set { this.textObjectCount = value; }
		}

		/// <summary>
		/// Decoder context handed to image decoding for both XObject images and inline images.
		/// </summary>
		internal PdfImageDecoderContext ToggleToolbox
		{
			get { return valuesHeader; }
			set { valuesHeader = value; }
		}

		/// <summary>
		/// Selects how the error branches behave: throw at once, record and then throw, or only
		/// record.
		/// </summary>
		internal PdfRenderingErrorHandling ToggleDialog
		{
			get { return errorHandling; }
			set { errorHandling = value; }
		}

		#region Methods

		/// <summary>
		/// Returns a state loaded with source's values through UpdateFromGraphicsState. It takes a
		/// recycled object from statePool when one exists, so the result can be an object that was
		/// earlier on the state stack.
		/// </summary>
		private PdfRenderingGraphicsState AcquireGraphicsState(PdfRenderingGraphicsState source)
		{
			PdfRenderingGraphicsState peek;
			if (this.statePool.Count == 0)
			{
				peek = new PdfRenderingGraphicsState();
			}
			else
			{
				peek = this.statePool.Pop();
			}

			peek.UpdateFromGraphicsState(source);
			return peek;
		}

		/// <summary>
		/// Discards any clip still pending and clears contentPath through OpenPackage. Every
		/// painting and end-path branch calls this last, so a pending clip not consumed by then is
		/// dropped.
		/// </summary>
		private void ResetPath()
		{

			this.pendingClipPath = null;
			contentPath.OpenPackage();
		}

		#endregion

		#region Operators

		/// <summary>
		/// Handles one parsed operator. Numeric operands are always read from index 1 upward,
		/// object operands hold names, strings and arrays, and ancestors is only passed on to the
		/// pattern and form callbacks. Marked-content operators are handled by a first if-chain and
		/// then fall through the main chain, where no branch matches them and their defined enum
		/// values keep them out of the unknown-token error.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{

			// Operand validation runs before anything else, so an invalid operator changes no
			// state. Throw modes throw at once. Every other mode records the error, and
			// IgnorePageContentErrors and IgnoreAllErrors then throw anyway, so only the two
			// AndContinue modes return and let parsing go on.
			if (IsValidOperator(op, doubleOperands, objectOperands) == false)
			{
				//invalid number of arguments passed to the operator


				string str = string.Format(MenuItemOptions.ShowDomain(2510), op, doubleOperands[0], objectOperands.Count);
				if (errorHandling == PdfRenderingErrorHandling.ThrowException || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw new PdfInvalidPageContentException(str);
				}
				else
				{
					PdfRenderingError error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.InvalidPageContentOperator, str);
					errorList.Add(error);
					if (errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors ||
						errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
					{
						throw new PdfInvalidPageContentException(error.Message);
					}
				}

				// Reached only in the AndContinue modes; the invalid operator is skipped.
				return;
			}

			// Property-list marked content. Visibility starts as true and is replaced by the
			// PrintPage verdict only when the first operand is a name equal to a fixed
			// MenuItemOptions string and the second operand names an existing property resource.
			if (op == PdfContentStreamOperatorType.BeginMarkedContentProperty)
			{
				if (layerRenderTarget != PdfLayerRenderTarget.None)
				{
					bool turnitoff = true;
					if (objectOperands.Count > 1)
					{
						PdfCosName tag = objectOperands[0] as PdfCosName;
						if (tag != null)
						{
							if (tag.Value == MenuItemOptions.ShowDomain(2720))
							{
								PdfCosName name1 = objectOperands[1] as PdfCosName;
								if (name1 != null)
								{
									PdfCosDictionary dictionary = (context as PdfContentStreamContainer).GetPropertyResource(name1);
									if (dictionary != null)
									{

										turnitoff = PrintPage(dictionary, layerRenderTarget);
									}
								}
							}

						}

					}
					// The section's own verdict is combined with the enclosing visibility. For
					// example, an inner layer that is on (true) inside a hidden outer section
					// (false) gives false, so nested content cannot reappear.
					turnitoff = turnitoff && isContentVisible;
					layerVisibility.Push(turnitoff);
					isContentVisible = turnitoff;
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContentSequence)
			{
				if (layerRenderTarget != PdfLayerRenderTarget.None)
				{
					// Plain marked content names no layer, so it inherits the enclosing
					// visibility, or true at top level, and pushes it to keep the stack balanced
					// with the matching end operator.
					bool turnitoff = true;
					if (layerVisibility.Count > 0) turnitoff = layerVisibility.Peek();
					layerVisibility.Push(turnitoff);
				}
			}
			else if (op == PdfContentStreamOperatorType.EndMarkedContentSequence)
			{
				if (layerRenderTarget != PdfLayerRenderTarget.None)
				{
					// Pops one level and takes visibility from the new top, or true when no
					// section is left; an end with an empty stack just resets to visible.
					if (layerVisibility.Count > 0) layerVisibility.Pop();
					isContentVisible = layerVisibility.Count > 0 ? layerVisibility.Peek() : true;
				}

			}

			//4-Graphic State Operators


			if (op == PdfContentStreamOperatorType.PushGraphicsState || op == PdfContentStreamOperatorType.Save)
			{
				//save graphics state
				PdfGraphicsState state = graphicsState.Peek();
				// The copy becomes the new top, so later changes affect only it; childOutput
				// receives it after the push.
				this.graphicsState.Push(AcquireGraphicsState(state as PdfRenderingGraphicsState));
				this.childOutput(this.graphicsState.Peek() as PdfRenderingGraphicsState);
			}


			else if (op == PdfContentStreamOperatorType.PopGraphicsState)
			{
				// A restore discards any clip still pending from the state being left.
				this.pendingClipPath = null;
				// The bottom state is never popped. A restore with only one state left is reported
				// as TooManyGraphicsStateRestores under the same throw, record-then-throw or
				// record-only rules as invalid operators.
				if (this.graphicsState.Count > 1)
				{
					PdfGraphicsState state = graphicsState.Peek();
					PdfGraphicsState oldState = graphicsState.Pop();
					// The popped object goes back to statePool for reuse, and categoryCache is
					// told which state is now current.
					this.statePool.Push(state as PdfRenderingGraphicsState);
					state = graphicsState.Peek();
					this.categoryCache(state as PdfRenderingGraphicsState);
				}
				else
				{
					if (errorHandling == PdfRenderingErrorHandling.ThrowException || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					{
						throw new PdfInvalidPageContentException(MenuItemOptions.ShowDomain(2727));
					}
					else
					{
						PdfRenderingError error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.TooManyGraphicsStateRestores, MenuItemOptions.ShowDomain(2727));
						errorList.Add(error);
						if (errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors ||
							errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidPageContentException(error.Message);
						}
					}

				}
			}
			else if (op == PdfContentStreamOperatorType.Matrix)
			{
				// Applies the named graphics state parameter dictionary to the top state; a
				// missing resource changes nothing.
				PdfCosName opt1 = objectOperands[0] as PdfCosName;
				ApplyGraphicsStateParameters(opt1, graphicsState.Peek());

			}

			else if (op == PdfContentStreamOperatorType.LineType)
			{
				// ProcessAspect is paired with the stroking side and BatchBuildMenu with the fill
				// side, as in the RGB, CMYK and gray branches below.
				PdfCosName opt1 = objectOperands[0] as PdfCosName;
				ProcessAspect(opt1);

			}

			else if (op == PdfContentStreamOperatorType.MatrixAC)
			{
				PdfCosName opt1 = objectOperands[0] as PdfCosName;
				BatchBuildMenu(opt1);
			}
			//6-Color operators
			else if (op == PdfContentStreamOperatorType.ColorStroking)
			{
				// Copies exactly as many operands as the current stroking colour space has
				// components, starting at index 1. For a three-component space, operands 1 to 3
				// become a new colour array that replaces the old one.
				PdfGraphicsState state = graphicsState.Peek();
				double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, color, 0, color.Length);
				state.StrokeColor = color;
			}
			else if (op == PdfContentStreamOperatorType.SetStrokePattern)
			{
				// Pattern stroke colour. With a Pattern colour space, the first object operand
				// names the pattern resource and is stored as StrokeColorSpaceID. Any other colour
				// space behaves like ColorStroking, and a null colour space ignores the operator.
				PdfGraphicsState state = graphicsState.Peek();
				if (state.StrokeColorSpace != null)
				{
					if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						state.StrokeColorSpaceID = objectOperands[0].ToString();
						PdfCosDictionary pattern = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
						if (pattern != null)
						{
							// A missing PatternType reads as 0 and matches neither branch, so only
							// StrokeColorSpaceID changes. A missing PaintType reads as 1, so no
							// tint is copied.
							int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);
							if (patternType == 1)
							{
								int paintType = (int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);
								if (paintType == 2)
								{
									// Four slots are copied whatever the underlying space is, so
									// at least five numeric entries must be present for paint type
									// 2.
									double[] color = new double[4];
									Array.Copy(doubleOperands, 1, color, 0, color.Length);
									state.StrokeColor = color;
								}
								// Tiling patterns go to lastPropStore with true for stroke.
								// Shading patterns, type 2, instead become a GraphicPattern whose
								// shading CreateShading builds from the pattern dictionary.
								lastPropStore(pattern, state as PdfRenderingGraphicsState, true, ancestors);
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
						double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
						Array.Copy(doubleOperands, 1, color, 0, color.Length);
						state.StrokeColor = color;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.ColorNonStroking)
			{
				// Fill counterpart of ColorStroking, sized by the fill colour space's component
				// count.
				PdfGraphicsState state = graphicsState.Peek();
				double[] color = new double[state.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, color, 0, color.Length);
				state.FillColor = color;
			}
			else if (op == PdfContentStreamOperatorType.SetFillPattern)
			{
				// Mirror of the stroke pattern branch for the fill side; lastPropStore receives
				// false here.
				PdfGraphicsState state = graphicsState.Peek();
				if (state.FillColorSpace != null)
				{
					if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						state.FillColorSpaceID = objectOperands[0].ToString();
						PdfCosDictionary pattern = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
						if (pattern != null)
						{
							int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);
							if (patternType == 1)
							{
								int paintType = (int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);
								if (paintType == 2)
								{
									double[] color = new double[4];
									Array.Copy(doubleOperands, 1, color, 0, color.Length);
									state.FillColor = color;
								}
								lastPropStore(pattern, state as PdfRenderingGraphicsState, false, ancestors);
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
			else if (op == PdfContentStreamOperatorType.RgbStroking)
			{
				// ProcessAspect runs before the component count is read, so the count reflects
				// whatever space it leaves on the state.
				ProcessAspect(PdfNames.DeviceRGB);
				PdfGraphicsState state = graphicsState.Peek();
				double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, color, 0, color.Length);
				state.StrokeColor = color;
			}
			else if (op == PdfContentStreamOperatorType.RgbNonStroking)
			{
				// Same order as the stroking case: the fill space is set through BatchBuildMenu
				// before its component count sizes the copy.
				BatchBuildMenu(PdfNames.DeviceRGB);
				PdfGraphicsState state = graphicsState.Peek();
				double[] color = new double[state.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, color, 0, color.Length);
				state.FillColor = color;
			}
			else if (op == PdfContentStreamOperatorType.CmykStroking)
			{
				ProcessAspect(PdfNames.DeviceCMYK);
				PdfGraphicsState state = graphicsState.Peek();
				double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, color, 0, color.Length);
				state.StrokeColor = color;
			}
			else if (op == PdfContentStreamOperatorType.CmykNonStroking)
			{
				// For a four-component space, operands 1 to 4 become the fill colour.
				BatchBuildMenu(PdfNames.DeviceCMYK);
				PdfGraphicsState state = graphicsState.Peek();
				double[] color = new double[state.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, color, 0, color.Length);
				state.FillColor = color;
			}
			else if (op == PdfContentStreamOperatorType.GrayStroking)
			{
				ProcessAspect(PdfNames.DeviceGray);
				PdfGraphicsState state = graphicsState.Peek();
				double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, color, 0, color.Length);
				state.StrokeColor = color;
			}
			else if (op == PdfContentStreamOperatorType.GrayNonStroking)
			{
				BatchBuildMenu(PdfNames.DeviceGray);
				PdfGraphicsState state = graphicsState.Peek();
				double[] color = new double[state.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, color, 0, color.Length);
				state.FillColor = color;
			}

			//7-Matrix and transformand clipping pathoperators

			else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
			{

				// Operands 1 to 6 form the matrix in a, b, c, d, e, f order, and it is multiplied
				// into the top state's CTM in place.
				PdfMatrix CTM = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
				PdfGraphicsState state = graphicsState.Peek();
				state.CTM.Multiply(CTM, false);
			}

			//8-Path construction operators


			else if (op == PdfContentStreamOperatorType.Move)
			{
				//begin a new subpath by moving to (x,y)
				this.contentPath.SortResource((doubleOperands[1]), (doubleOperands[2]));
			}
			else if (op == PdfContentStreamOperatorType.Line)
			{
				// Appends a straight segment to the point given by operands 1 and 2.
				this.contentPath.ReduceIcon((doubleOperands[1]), (doubleOperands[2]));
			}

			else if (op == PdfContentStreamOperatorType.Appendtocurrentpath)
			{
				// A rectangle x, y, w, h becomes a closed four-corner subpath followed by
				// UncheckPane at the start corner. For example, x=10, y=20, w=30, h=40 visits
				// (10,20), (40,20), (40,60) and (10,60), then closes.
				double x = (doubleOperands[1]);
				double y = (doubleOperands[2]);
				double w = (doubleOperands[3]);
				double h = (doubleOperands[4]);
				this.contentPath.SortResource(x, y);
				this.contentPath.ReduceIcon(x + w, y);
				this.contentPath.ReduceIcon(x + w, y + h);
				this.contentPath.ReduceIcon(x, y + h);
				this.contentPath.PrintDockingPane();
				this.contentPath.UncheckPane(x, y);
			}
			else if (op == PdfContentStreamOperatorType.Curve)
			{
				//append a curved segment to the current path using the pars cx1,cx2 and p3 as control points
				(contentPath).SortClient((doubleOperands[1]), (doubleOperands[2]), (doubleOperands[3]), (doubleOperands[4]), (doubleOperands[5]), (doubleOperands[6]));
			}
			else if (op == PdfContentStreamOperatorType.CurveFinal3)
			{
				//append a curved segment to the current path using the pars cx1,cx2 and p3 as control points
				(contentPath).PrintTreeNode((doubleOperands[1]), (doubleOperands[2]), (doubleOperands[3]), (doubleOperands[4]));
			}
			else if (op == PdfContentStreamOperatorType.CurveFinal)
			{
				//append a curved segment to the current path using the pars cx1,cx2 and p3 as control points
				(contentPath).RebuildToolbox((doubleOperands[1]), (doubleOperands[2]), (doubleOperands[3]), (doubleOperands[4]));
			}
			else if (op == PdfContentStreamOperatorType.ClosePath)
			{
				//close the current subpath appending a straight line between currentpoint and start point
				this.contentPath.PrintDockingPane();
			}
			else if (op == PdfContentStreamOperatorType.EndPath)
			{
				// Ends the path without painting. A clip set just before is applied here with the
				// top state and its stored fill rule, which is the only way a clip-only sequence
				// takes effect.
				if (this.pendingClipPath != null)
				{
					this.lockLength(this.pendingClipPath, graphicsState.Peek() as PdfRenderingGraphicsState, pendingClipMode, false);
					this.pendingClipPath = null;
				}
				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.SetLineWidth)
			{
				PdfGraphicsState state = graphicsState.Peek();
				state.LineWidth = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.SetLineJoin)
			{
				PdfGraphicsState state = graphicsState.Peek();
				// The operand is truncated to int before the enum cast, so 1.0 maps to enum value
				// 1 and 2.7 to 2.
				state.LineJoin = (PdfLineJoin)(int)doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.SetLineCap)
			{
				PdfGraphicsState state = graphicsState.Peek();
				state.LineCap = (PdfLineCap)(int)doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.SetDash)
			{
				PdfGraphicsState state = graphicsState.Peek();
				// Phase is numeric operand 1; the dash array comes from the first object operand,
				// converted by OptionsQueue.ShowDomain.
				state.DashPhase = doubleOperands[1];
				state.DashPattern = OptionsQueue.ShowDomain(objectOperands[0] as PdfCosArray);
			}
			//9-Path painting operators
			else if (op == PdfContentStreamOperatorType.Stroke)
			{
				// The pending clip is applied after the stroke, so it limits later drawing but not
				// this stroke. The path is reset whether or not anything was drawn.
				if (isContentVisible)
				{
					//stroke the current path using current color and gstate attributes
					pathToken(contentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), false);
					if (this.pendingClipPath != null)
					{
						this.lockLength(this.pendingClipPath, graphicsState.Peek() as PdfRenderingGraphicsState, pendingClipMode, false);
						this.pendingClipPath = null;
					}
				}

				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.CloseSubpathAndStroke)
			{
				// Closes the subpath before stroking. When hidden, the close is skipped as well,
				// and the path is discarded by ResetPath.
				if (isContentVisible)
				{
					this.contentPath.PrintDockingPane();
					this.pathToken(this.contentPath, (PdfRenderingGraphicsState)this.graphicsState.Peek(), false);
					if (this.pendingClipPath != null)
					{
						this.lockLength(this.pendingClipPath, graphicsState.Peek() as PdfRenderingGraphicsState, pendingClipMode, false);
						this.pendingClipPath = null;
					}
				}

				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.Fill || op == PdfContentStreamOperatorType.FillObsolete1)
			{
				// Fill and FillObsolete1 use EvenOdd here, and FillObsolete2 below uses Winding;
				// the pending clip follows the fill as for strokes.
				if (isContentVisible)
				{
					//fill the current path using current color and gstate attributes
					this.userDataDisposed(this.contentPath, (PdfRenderingGraphicsState)this.graphicsState.Peek(), PdfFillMode.EvenOdd, false);
					if (this.pendingClipPath != null)
					{
						this.lockLength(this.pendingClipPath, graphicsState.Peek() as PdfRenderingGraphicsState, pendingClipMode, false);
						this.pendingClipPath = null;
					}
				}
				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.FillObsolete2)
			{
				if (isContentVisible)
				{
					this.userDataDisposed(this.contentPath, (PdfRenderingGraphicsState)this.graphicsState.Peek(), PdfFillMode.Winding, false);
					if (this.pendingClipPath != null)
					{
						this.lockLength(this.pendingClipPath, graphicsState.Peek() as PdfRenderingGraphicsState, pendingClipMode, false);
						this.pendingClipPath = null;
					}
				}
				ResetPath();
			}

			else if (op == PdfContentStreamOperatorType.FillAndStrokeEvenOddRule)
			{
				// Closes the subpath, then fills and strokes in a single parentFont call with the
				// even-odd rule.
				if (isContentVisible)
				{
					this.contentPath.PrintDockingPane();
					this.parentFont(this.contentPath, (PdfRenderingGraphicsState)this.graphicsState.Peek(), PdfFillMode.EvenOdd, false);
					if (this.pendingClipPath != null)
					{
						this.lockLength(this.pendingClipPath, graphicsState.Peek() as PdfRenderingGraphicsState, pendingClipMode, false);
						this.pendingClipPath = null;
					}
				}
				ResetPath();
			}

			else if (op == PdfContentStreamOperatorType.FillAndStrokeNonZeroRule)
			{
				// Same as the even-odd branch but with the winding rule.
				if (isContentVisible)
				{
					this.contentPath.PrintDockingPane();
					this.parentFont(this.contentPath, (PdfRenderingGraphicsState)this.graphicsState.Peek(), PdfFillMode.Winding, false);
					if (this.pendingClipPath != null)
					{
						this.lockLength(this.pendingClipPath, graphicsState.Peek() as PdfRenderingGraphicsState, pendingClipMode, false);
						this.pendingClipPath = null;
					}
				}
				ResetPath();
			}


			else if (op == PdfContentStreamOperatorType.FillAndStrokeObsolete1)
			{
				// Fills and strokes without closing the subpath first, using the even-odd rule.
				if (isContentVisible)
				{
					this.parentFont(this.contentPath, (PdfRenderingGraphicsState)this.graphicsState.Peek(), PdfFillMode.EvenOdd, false);
					if (this.pendingClipPath != null)
					{
						this.lockLength(this.pendingClipPath, graphicsState.Peek() as PdfRenderingGraphicsState, pendingClipMode, false);
						this.pendingClipPath = null;
					}
				}
				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.FillAndStrokeObsolete2)
			{
				// Winding-rule version of the branch above, also without closing.
				if (isContentVisible)
				{
					this.parentFont(this.contentPath, (PdfRenderingGraphicsState)this.graphicsState.Peek(), PdfFillMode.Winding, false);
					if (this.pendingClipPath != null)
					{
						this.lockLength(this.pendingClipPath, graphicsState.Peek() as PdfRenderingGraphicsState, pendingClipMode, false);
						this.pendingClipPath = null;
					}
				}
				ResetPath();
			}

			//10-Clipping path operators


			else if (op == PdfContentStreamOperatorType.BeginTag)
			{
				// Only marks the path as the pending even-odd clip. The same path object is
				// shared, so segments added before the painting operator still become part of the
				// clip.
				this.pendingClipPath = contentPath;
				pendingClipMode = PdfFillMode.EvenOdd;
				// A path with exactly two point values whose first stored operator is 0 gets a
				// line back to its own start point and a close.
				if (contentPath.PointsCount == 2 && contentPath.Operators[contentPath.OperatorsStart] == 0)
				{
					this.contentPath.ReduceIcon(this.contentPath.Points[this.contentPath.PointsStart], this.contentPath.Points[this.contentPath.PointsStart + 1]);
					this.contentPath.PrintDockingPane();
				}

			}
			else if (op == PdfContentStreamOperatorType.BeginEndTag)
			{
				// For the winding clip, that same single-point path is ignored entirely, leaving
				// any earlier pending clip in place.
				if (contentPath.PointsCount == 2 && contentPath.Operators[contentPath.OperatorsStart] == 0)
				{
					return;
				}
				this.pendingClipPath = contentPath;
				pendingClipMode = PdfFillMode.Winding;

			}

			else if (op == PdfContentStreamOperatorType.CreateShader)
			{
				// Paints a named shading resource through uriSet. A missing resource makes
				// CreateShading return null, and that null is passed on.
				if (isContentVisible)
				{
					PdfCosName opt1 = objectOperands[0] as PdfCosName;

					GraphicShading shading = CreateShading(graphicsState.Peek(), opt1);

					uriSet(shading, (PdfRenderingGraphicsState)this.graphicsState.Peek());
				}
			}

			//11 - XObject operators
			else if (op == PdfContentStreamOperatorType.XObject)
			{
				// XObjects and inline images on hidden layers are not drawn and report no errors.
				if (isContentVisible == false) return;

				// Resolves the resource name. The outcomes are a non-stream object, a stream, or
				// no object at all.
				PdfCosName name = objectOperands[0] as PdfCosName;
				PdfCosObject xobject = (context as PdfContentStreamContainer).GetXObjectResource(name);

				if (xobject != null)
				{
					PdfCosStream st = xobject as PdfCosStream;
					if (st == null)
					{
						// Non-stream resource: ThrowExceptionForAnyErrors throws before recording.
						// Other modes record InvalidObjectType, and only IgnoreAllErrors then
						// throws; here IgnorePageContentErrors records without throwing.
						switch (errorHandling)
						{
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException(MenuItemOptions.ShowDomain(2857) + name.Value + MenuItemOptions.ShowDomain(2874));
							default:
								{
									PdfRenderingError error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.InvalidObjectType, MenuItemOptions.ShowDomain(2857) + name.Value + MenuItemOptions.ShowDomain(2874));
									errorList.Add(error);
									if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
										throw new PdfInvalidDataException(error.Message);

								}
								break;
						}
						return;
					}

					// An absent or empty stream body is recorded as MissingImageData, but the
					// branch does not return, so the subtype handling below still runs.
					if (st.InternalStream == null || st.InternalStream.Length == 0)
					{
						switch (errorHandling)
						{
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException(MenuItemOptions.ShowDomain(2921) + name.Value);
							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								{
									PdfRenderingError error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.MissingImageData, MenuItemOptions.ShowDomain(2921) + name.Value);
									errorList.Add(error);
									if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
										throw new PdfInvalidDataException(error.Message);

								}
								break;
						}

					}

					//lets get the subtype name and do something about it
					PdfCosName subtype = st[PdfNames.Subtype] as PdfCosName;
					// A stream without a Subtype name is skipped without any error.
					if (subtype == null)
					{
						return;
					}

					// Image subtype, matched against a MenuItemOptions string. Image masks go to
					// managerPosition and other images to captionSet, each wrapped in a
					// GraphicImage over an ImageRenderingSurface whose flag is true for masks.
					if (subtype.Value == MenuItemOptions.ShowDomain(2972))
					{
						//handle an image
						PdfVisualImage image = PdfImageDecoder.Decode(st, true, true, false, valuesHeader);
						if (image != null && image.ImageStream != null)
						{
							if (image.IsImageMask)
							{
								managerPosition(new GraphicImage(new ImageRenderingSurface(image, true)), (PdfRenderingGraphicsState)graphicsState.Peek());
							}
							else
							{
								captionSet(new GraphicImage(new ImageRenderingSurface(image, false)), (PdfRenderingGraphicsState)graphicsState.Peek());
							}
						}
						else
						{
							// A null image or a missing ImageStream is recorded as
							// MissingImageData, with the same mode rules as the non-stream case.
							switch (errorHandling)
							{
								case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
									throw new PdfInvalidDataException(MenuItemOptions.ShowDomain(2985) + name.Value + MenuItemOptions.ShowDomain(3020));
								default:
									{
										PdfRenderingError error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.MissingImageData, MenuItemOptions.ShowDomain(2985) + name.Value + MenuItemOptions.ShowDomain(3020));
										errorList.Add(error);
										if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
											throw new PdfInvalidDataException(error.Message);
									}
									break;
							}

						}
						return;
					}
					else if (subtype.Value == MenuItemOptions.ShowDomain(3063))
					{

						//handle a graphics object
						st[PdfNames.Parent] = (PdfCosObject)(context as PdfContentStreamContainer).ContentStreamContainer;
						// The form stream gets a Parent entry pointing at the current container
						// only while propStoreCollection runs. The entry is then set to null,
						// whatever it held before.
						propStoreCollection(st, graphicsState.Peek() as PdfRenderingGraphicsState, false, ancestors);
						st[PdfNames.Parent] = null;
						return;
					}
					else
					{
						// Any other subtype is ignored.
						return;
					}

				}
				else
				{
					// An unknown resource name is recorded as MissingObject under the same mode
					// rules.
					switch (errorHandling)
					{
						case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
							throw new PdfInvalidDataException(MenuItemOptions.ShowDomain(2857) + name.Value + MenuItemOptions.ShowDomain(3074));
						default:
							{
								PdfRenderingError error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.MissingObject, MenuItemOptions.ShowDomain(2857) + name.Value + MenuItemOptions.ShowDomain(3074));
								errorList.Add(error);
								if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
									throw new PdfInvalidDataException(error.Message);
							}
							break;
					}
					return;
				}
			}
			else if (op == PdfContentStreamOperatorType.InlineImage)
			{
				// The inline image is decoded before the visibility check, so decoding runs even
				// for hidden content; only drawing and error reporting are skipped then.
				PdfVisualImage img = HandleInlineImage(context as PdfContentStreamContainer, (PdfCosDictionary)null, true, valuesHeader);
				if (isContentVisible == false) return;

				if (img != null && img.ImageStream != null)
				{
					if (img.IsImageMask)
					{
						managerPosition(new GraphicImage(new ImageRenderingSurface(img, true)), (PdfRenderingGraphicsState)graphicsState.Peek());
					}
					else
					{
						captionSet(new GraphicImage(new ImageRenderingSurface(img, false)), (PdfRenderingGraphicsState)graphicsState.Peek());
					}
				}
				else
				{
					// Failed decode: every mode except ThrowExceptionForAnyErrors records
					// MissingImageData, and only IgnoreAllErrors then throws.
					switch (errorHandling)
					{
						case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
							throw new PdfInvalidDataException(MenuItemOptions.ShowDomain(3113));
						case PdfRenderingErrorHandling.ThrowException:
						case PdfRenderingErrorHandling.IgnorePageContentErrors:
						case PdfRenderingErrorHandling.IgnoreAllErrors:
						case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
						case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
							{
								PdfRenderingError error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.MissingImageData, MenuItemOptions.ShowDomain(3113));
								errorList.Add(error);
								if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
									throw new PdfInvalidDataException(error.Message);

							}
							break;
					}
				}

				return;
			}
			//12 - Text Objects
			else if (op == PdfContentStreamOperatorType.TextBegin)
			{
				// Starts a text object. It takes the next counter value and resets Tm and the
				// glyph cursor EditImage to identity. Tlm is set to the same object as Tm, and the
				// next positioning operator replaces Tm with a copy.
				PdfRenderingGraphicsState state = (graphicsState.Peek() as PdfRenderingGraphicsState);
				textObjectCount++;
				state.PublishFunction = textObjectCount;
				state.Tm = new PdfMatrix();
				state.Tlm = state.Tm;
				state.EditImage = new PdfMatrix();
			}
			else if (op == PdfContentStreamOperatorType.TextEnd)
			{
				PdfRenderingGraphicsState state = (graphicsState.Peek() as PdfRenderingGraphicsState);
				// Whatever text clip BuildWindow holds is applied once at text end, with the
				// even-odd rule and the text flag true, and is then cleared.
				if (state.BuildWindow != null)
				{
					this.lockLength(state.BuildWindow, state, PdfFillMode.EvenOdd, true);
					state.BuildWindow = null;
				}
			}
			//13 - Text State Operators


			else if (op == PdfContentStreamOperatorType.TextMode)
			{
				MivaFen.Graphics.PdfGraphicsState state = graphicsState.Peek();
				// The operand is truncated to int and cast to the text rendering mode enum.
				state.TextRenderingMode = (MivaFen.Graphics.Text.PdfTextRenderingMode)(int)doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.TextRise)
			{
				MivaFen.Graphics.PdfGraphicsState state = graphicsState.Peek();
				state.TextRise = doubleOperands[1];

			}
			else if (op == PdfContentStreamOperatorType.SetHorizontalScaling)
			{
				MivaFen.Graphics.PdfGraphicsState state = graphicsState.Peek();
				// The operand is a percentage: 100 becomes 1.0 and 50 becomes 0.5. ShowGlyph and
				// AdvanceText multiply horizontal distances by this factor.
				state.HorizontalScaling = doubleOperands[1] / 100.0;

			}
			else if (op == PdfContentStreamOperatorType.SetCharSpace)
			{
				MivaFen.Graphics.PdfGraphicsState state = graphicsState.Peek();
				state.CharacterSpacing = doubleOperands[1];

			}
			else if (op == PdfContentStreamOperatorType.SetWordSpace)
			{
				MivaFen.Graphics.PdfGraphicsState state = graphicsState.Peek();
				state.WordSpacing = doubleOperands[1];

			}
			else if (op == PdfContentStreamOperatorType.Leading)
			{
				MivaFen.Graphics.PdfGraphicsState state = graphicsState.Peek();
				state.TextLeading = doubleOperands[1];

			}
			//14 - Text Postioning Operators
			else if (op == PdfContentStreamOperatorType.Start)
			{
				PdfRenderingGraphicsState state = (graphicsState.Peek() as PdfRenderingGraphicsState);
				// Moves the line matrix by the two operands, then restarts Tm and the glyph cursor
				// from separate copies of it, so glyph advances never move Tlm.
				state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
				state.Tm = (new PdfMatrix(state.Tlm));
				state.EditImage = (new PdfMatrix(state.Tlm));
			}
			else if (op == PdfContentStreamOperatorType.OffsetLeading)
			{
				PdfRenderingGraphicsState state = (graphicsState.Peek() as PdfRenderingGraphicsState);
				// Like Start, but it also sets leading to the negated y offset. For example, ty =
				// -14 gives TextLeading 14, which later next-line moves apply as Translate(0,
				// -14).
				state.TextLeading = -doubleOperands[2];
				state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
				state.Tm = (new PdfMatrix(state.Tlm));
				state.EditImage = (new PdfMatrix(state.Tlm));
			}
			else if (op == PdfContentStreamOperatorType.TextLineMatrix)
			{
				PdfMatrix textMatrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
				PdfRenderingGraphicsState state = (graphicsState.Peek() as PdfRenderingGraphicsState);
				// Tm and Tlm receive the same new matrix object, as at text begin, while EditImage
				// gets its own copy.
				state.Tm = textMatrix;
				state.Tlm = textMatrix;
				state.EditImage = (new PdfMatrix(textMatrix));
			}
			else if (op == PdfContentStreamOperatorType.NewLineText)
			{
				PdfRenderingGraphicsState state = (graphicsState.Peek() as PdfRenderingGraphicsState);
				// Moves the line matrix down by TextLeading and restarts Tm and the cursor from
				// copies of it.
				state.Tlm.Translate(0, -state.TextLeading);
				state.Tm = (new PdfMatrix(state.Tlm));
				state.EditImage = (new PdfMatrix(state.Tlm));
			}
			//16 - Font Operators
			else if (op == PdfContentStreamOperatorType.TextFont)
			{
				//get font name	from resource name
				PdfCosName fontName = objectOperands[0] as PdfCosName;
				double fontSize = (doubleOperands[1]);
				PdfRenderingGraphicsState state = (graphicsState.Peek() as PdfRenderingGraphicsState);
				// LoadFont also stores the font dictionary on the state. DrawText draws nothing
				// while EditDirectory is null.
				state.EditDirectory = LoadFont(state, fontName);
				state.FontSize = fontSize;
			}
			//15 - Text Object Operators
			else if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowTextWithGlyphPositioning)
			{
				// Both show-text forms share DrawText, which tells a single string apart from an
				// array that mixes strings and positioning numbers.
				if (isContentVisible)
				{
					DrawText(objectOperands[0]);
				}
			}
			else if (op == PdfContentStreamOperatorType.ShowTextNextLine)
			{
				if (isContentVisible)
				{
					// The line move is inside the visibility check, so while content is hidden the
					// line matrix is not advanced.
					PdfRenderingGraphicsState state = (graphicsState.Peek() as PdfRenderingGraphicsState);
					state.Tlm.Translate(0, -state.TextLeading);
					state.Tm = (new PdfMatrix(state.Tlm));
					state.EditImage = (new PdfMatrix(state.Tlm));
					DrawText(objectOperands[0]);
				}
			}
			else if (op == PdfContentStreamOperatorType.ShowTextNextLineSpacing)
			{
				if (isContentVisible)
				{
					PdfRenderingGraphicsState state = (graphicsState.Peek() as PdfRenderingGraphicsState);
					//Move to the next line and show the string, using ac and aw as the character and word spacing respectively.
					state.WordSpacing = doubleOperands[1];
					// Both spacing values stay in the state after this string and apply to later
					// text.
					state.CharacterSpacing = doubleOperands[2];
					state.Tlm.Translate(0, -state.TextLeading);
					state.Tm = (new PdfMatrix(state.Tlm));
					state.EditImage = (new PdfMatrix(state.Tlm));
					DrawText(objectOperands[0]);
				}
			}
			else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
			{
				//incorrect token has been encountered
				string _str = MenuItemOptions.ShowDomain(3198);
				// Operators outside the enum: throw modes throw at once. The Ignore modes record
				// InvalidPageContentToken, and the two modes without AndContinue then throw.
				if (errorHandling == PdfRenderingErrorHandling.ThrowException ||
					errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw new PdfInvalidPageContentException(_str);
				}
				else if (errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors ||
					errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors ||
					errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue ||
					errorHandling == PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue)
				{
					PdfRenderingError error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.InvalidPageContentToken, _str);
					errorList.Add(error);
					if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors ||
						errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors)
					{
						throw new PdfInvalidPageContentException(_str);
					}
				}

			}
		}
		#endregion
		#region Operations

		/// <summary>
		/// No work is done when the stream ends.
		/// </summary>
		public override void HandleEndParsing()
		{
		}


		#endregion

		#region Rendering

		/// <summary>
		/// Copies graphics state dictionary entries onto the state. Each key falls back to the
		/// state's current value when absent, so an empty dictionary changes nothing. A missing
		/// resource skips everything, including the callbacks.
		/// </summary>
		private void ApplyGraphicsStateParameters(PdfCosName resourceName, PdfGraphicsState state)
		{
			PdfCosDictionary dictionary = (context as PdfContentStreamContainer).GetGraphicsStateResource(resourceName);
			if (dictionary != null)
			{
				state.LineWidth = dictionary.GetKeyValueAsNumber(PdfNames.LW, state.LineWidth);
				state.LineCap = (PdfLineCap)(int)dictionary.GetKeyValueAsNumber(PdfNames.LC, (int)state.LineCap);
				state.LineJoin = (PdfLineJoin)(int)dictionary.GetKeyValueAsNumber(PdfNames.LJ, (int)state.LineJoin);
				state.MiterLimit = dictionary.GetKeyValueAsNumber(PdfNames.ML, state.MiterLimit);
				state.FillAlpha = dictionary.GetKeyValueAsNumber(PdfNames.ca, state.FillAlpha);
				state.StrokeAlpha = dictionary.GetKeyValueAsNumber(PdfNames.CA, state.StrokeAlpha);
				PdfCosDictionary sMaskDictionary = dictionary[PdfNames.SMask] as PdfCosDictionary;
				// A dictionary-valued SMask becomes a soft mask through
				// GraphicSoftMask.PrintImage. A name-valued SMask clears the mask only when it
				// equals a fixed MenuItemOptions string, and any other value leaves the current
				// mask.
				if (sMaskDictionary != null)
				{
					(state as PdfRenderingGraphicsState).SplitTreeNode = GraphicSoftMask.PrintImage(sMaskDictionary, cacheSize);
				}
				else
				{
					PdfCosName sMaskName = dictionary[PdfNames.SMask] as PdfCosName;
					if (sMaskName != null)
					{
						if (sMaskName.Value == MenuItemOptions.ShowDomain(3271))
						{
							(state as PdfRenderingGraphicsState).SplitTreeNode = null;
						}
					}
				}
				this.previousValues(state as PdfRenderingGraphicsState);
				try
				{
					// The blend name, which defaults to a MenuItemOptions string, has one specific
					// value remapped to that default and its first character dropped, and is then
					// parsed case-insensitively into PdfBlendMode. Any failure is swallowed,
					// leaving BlendMode unchanged and logLength uncalled.
					string blendMode = dictionary.GetKeyValueAsString(PdfNames.BM, MenuItemOptions.ShowDomain(3282));
					if (blendMode == MenuItemOptions.ShowDomain(3297)) blendMode = MenuItemOptions.ShowDomain(3282);
					state.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendMode.Substring(1), true);
					this.logLength(state as PdfRenderingGraphicsState);
				}
				catch { }
			}
		}

		/// <summary>
		/// Resolves a shading resource by name and delegates; an unknown name yields null.
		/// </summary>
		GraphicShading CreateShading(PdfGraphicsState state, PdfCosName shadingName)
		{
			PdfCosDictionary shadingDictionary = (context as PdfContentStreamContainer).GetShadingResource(shadingName);
			return CreateShading(state, shadingDictionary);
		}

		/// <summary>
		/// Accepts a shading dictionary or a pattern dictionary. When PatternType is present, the
		/// optional Matrix is read and the Shading entry is used instead.
		/// </summary>
		GraphicShading CreateShading(PdfGraphicsState state, PdfCosDictionary shadingDictionary)
		{
			GraphicShading shading = null;
			PdfMatrix shadingPatternMatrix = null;
			if (shadingDictionary != null)
			{
				if (shadingDictionary[PdfNames.PatternType] != null)
				{
					//lets see whether we've got a matrix associated with this shading pattern
					PdfCosArray matrixArray = shadingDictionary[PdfNames.Matrix] as PdfCosArray;
					if (matrixArray != null)
					{
						double[] m = OptionsQueue.ShowDomain(matrixArray);
						shadingPatternMatrix = new PdfMatrix(m[0], m[1], m[2], m[3], m[4], m[5]);
					}

					//extract the shading dictionary from the pattern dictionary
					shadingDictionary = shadingDictionary[PdfNames.Shading] as PdfCosDictionary;
				}

				if (shadingDictionary != null)
				{
					shading = GraphicShading.RemoveServer(shadingDictionary, cacheSize);
				}
			}

			if (shading != null)
			{
				// With a pattern matrix, the shading's Matrix and CTM are set to that same object.
				// Otherwise Matrix is identity and CTM is a copy of the current CTM, so later CTM
				// changes do not reach the shading.
				if (shadingPatternMatrix != null)
				{
					shading.Matrix = shadingPatternMatrix;
					shading.CTM = shadingPatternMatrix;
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
		/// Resolves a font resource name. It looks in fontMap by prefixed name first, then in
		/// cachedObjects by the dictionary's original object number, and builds a font only if both
		/// miss. An object number of 0 means none is known and skips the shared cache.
		/// </summary>
		ConfigSerializer LoadFont(PdfGraphicsState state, PdfCosName fontName)
		{
			ConfigSerializer result = null;
			string FontHash = MenuItemOptions.ShowDomain(3337) + fontName.Value;
			long objid = 0;


			PdfCosDictionary aFontDict = (context as PdfContentStreamContainer).GetFontResource(fontName);
			// A missing resource is recorded as MissingObject, or thrown under
			// ThrowExceptionForAnyErrors or IgnoreAllErrors. Otherwise a Type1 WinAnsi dictionary
			// with a fixed base font name is built in its place, so text can still be laid out.
			if (aFontDict == null)
			{
				string r = MenuItemOptions.ShowDomain(3342) + fontName.Value + MenuItemOptions.ShowDomain(3353);
				switch (errorHandling)
				{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidPageContentException(r);
					default:
						{
							PdfRenderingError error = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.MissingObject, r);
							errorList.Add(error);
							if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
								throw new PdfInvalidPageContentException(r);
						}
						break;
				}

				aFontDict = new PdfCosDictionaryContainer();
				aFontDict[PdfNames.Type] = PdfNames.Font;
				aFontDict[PdfNames.Subtype] = PdfNames.Type1;
				aFontDict[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
				aFontDict[PdfNames.BaseFont] = new PdfCosName(MenuItemOptions.ShowDomain(3386));
			}
			else
			{
				PdfCosDictionaryContainer tempdict = aFontDict as PdfCosDictionaryContainer;
				if (tempdict != null)
				{
					objid = tempdict.OriginalObjectNumber;
				}
			}
			state.FontDictionary = aFontDict;
			// The name key is checked first, so a substitute built for a missing resource is
			// reused for later lookups of the same name.
			if (fontMap.ContainsKey(FontHash))
			{
				result = (ConfigSerializer)fontMap[FontHash];
			}
			else if (objid != 0 && cachedObjects.ContainsKey(objid))
			{
				result = (ConfigSerializer)cachedObjects[objid];
			}
			else
			{
				// Construction is chosen by comparing Subtype with fixed MenuItemOptions strings,
				// routing to ShowDomain, FindCommand or ConnectForm of ControlSerializer, with
				// ConnectForm for unmatched subtypes. Without Subtype, CharProcs selects
				// FindCommand, then DescendantFonts selects ShowDomain.
				PdfCosName fontSubtype = aFontDict[PdfNames.Subtype] as PdfCosName;
				PdfCosObject fontDescendantFonts = aFontDict[PdfNames.DescendantFonts];
				PdfCosObject fontCharProcs = aFontDict[PdfNames.CharProcs];

				if (fontSubtype != null)
				{
					if (fontSubtype.Value == MenuItemOptions.ShowDomain(3407))
					{
						result = ControlSerializer.ShowDomain(aFontDict, this.optionsDisposed);
					}
					else if (fontSubtype.Value == MenuItemOptions.ShowDomain(3420))
					{
						result = ControlSerializer.ConnectForm(aFontDict, this.optionsDisposed);
					}
					else if (fontSubtype.Value == MenuItemOptions.ShowDomain(3433))
					{
						result = ControlSerializer.ConnectForm(aFontDict, this.optionsDisposed);
					}
					else if (fontSubtype.Value == MenuItemOptions.ShowDomain(3450))
					{
						result = ControlSerializer.ConnectForm(aFontDict, this.optionsDisposed);
					}
					else if (fontSubtype.Value == MenuItemOptions.ShowDomain(3469))
					{
						result = ControlSerializer.FindCommand(aFontDict);
					}
					else
					{
						result = ControlSerializer.ConnectForm(aFontDict, this.optionsDisposed);
					}
				}
				else if (fontCharProcs != null)
				{
					result = ControlSerializer.FindCommand(aFontDict);
				}
				else if (fontDescendantFonts != null)
				{
					result = ControlSerializer.ShowDomain(aFontDict, this.optionsDisposed);
				}
				else
				{
					result = ControlSerializer.ConnectForm(aFontDict, this.optionsDisposed);
				}

				// A null result is not cached, so a later lookup of the same font tries
				// construction again.
				if (result != null)
				{
					fontMap[FontHash] = result;
					if (objid != 0)
					{
						cachedObjects[objid] = result;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Lays out one text operand into a fresh CloseSelection glyph list, then hands the state
		/// to categoryID. It returns early without a font, leaving the list and the callback
		/// untouched. contentPath is reset at the end because ShowGlyph passes it to glyph outline
		/// building.
		/// </summary>
		private void DrawText(PdfCosObject textOperand)
		{
			PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;
			if (state.EditDirectory == null) return;
			state.CloseSelection = new List<GlyphDisplayContext>();
			if (textOperand.Type == PdfCosObjectType.Array)
			{
				PdfCosArray array = textOperand as PdfCosArray;
				for (int i = 0; i < array.Length; i++)
				{
					if (array[i].Type == PdfCosObjectType.String)
					{
						ShowString(state, (PdfCosString)array[i]);
					}
					else if (array[i].Type == PdfCosObjectType.Number)
					{
						// Array numbers move the cursor by minus value/1000 times font size. For
						// example, -250 at size 12 advances 3 units, which AdvanceText then scales
						// horizontally. Array elements that are neither strings nor numbers are
						// ignored.
						AdvanceText(state, -((PdfCosNumber)array[i]).Value * state.FontSize * 0.001);
					}
				}
			}
			else if (textOperand.Type == PdfCosObjectType.String)
			{
				PdfCosString str = textOperand as PdfCosString;
				ShowString(state, str);
			}
			this.categoryID(state);
			contentPath.RebuildIcon();
		}

		/// <summary>
		/// Walks the string's bytes by character code. The font decoder returns each code and the
		/// number of bytes it used, so single-byte and multi-byte encodings share this loop. Codes
		/// whose glyph id is negative draw nothing but still advance the byte index.
		/// </summary>
		private void ShowString(PdfRenderingGraphicsState state, PdfCosString text)
		{
			byte[] binaryValue = text.BinaryValue;
			int srcIdx = 0;
			int charCode = 0;
			int count = 0;
			int gId = -1;
			while (srcIdx < binaryValue.Length)
			{
				charCode = state.EditDirectory.UncheckActivator.CloneDomain(binaryValue, srcIdx, out count);

				gId = state.EditDirectory.UncheckActivator.SplitXmlFile(charCode);
				if (gId >= 0)
				{
					ShowGlyph(state, gId);
				}
				// Word spacing is added only for code 32 read from a single byte, after that
				// glyph's own advance; a two-byte code 32 gets none.
				if (charCode == 32 && count == 1)
				{
					AdvanceText(state, state.WordSpacing);
				}
				srcIdx += count;
			}
		}
		/// <summary>
		/// Moves the glyph cursor. When the font's DisposeActivity is true, it moves along x by
		/// offset times HorizontalScaling; otherwise it moves along y by the unscaled offset. For
		/// example, offset 3 with scaling 0.5 moves 1.5 units along x.
		/// </summary>
		private void AdvanceText(PdfRenderingGraphicsState state, double offset)
		{
			if (state.EditDirectory.DisposeActivity)
			{
				state.EditImage.Translate(offset * state.HorizontalScaling, 0);
			}
			else
			{
				state.EditImage.Translate(0, offset);
			}
		}

		/// <summary>
		/// Records one glyph at the cursor and advances it. The font matrix scales x by FontSize
		/// times HorizontalScaling and y by FontSize, and lifts by TextRise. The glyph's X and Y
		/// are the translation of the cursor times the font matrix.
		/// </summary>
		private void ShowGlyph(PdfRenderingGraphicsState state, int code)
		{
			PdfMatrix fontMatrix = new PdfMatrix(state.FontSize * state.HorizontalScaling, 0, 0, state.FontSize, 0, state.TextRise);
			int cId = state.EditDirectory.SaveXmlFile(code);
			PdfMatrix oldtextM_pdf = null;
			// When DisposeActivity is false, the cursor is saved, then shifted back by metrics 3
			// and 4 in thousandths of font size. For example, 500 at size 10 shifts by 5 units.
			if (state.EditDirectory.DisposeActivity == false)
			{
				oldtextM_pdf = new PdfMatrix(state.EditImage);
				state.EditDirectory.DeployBuilder(code, this.glyphMetrics);
				double dX = this.glyphMetrics[3] * 0.001;
				double dY = this.glyphMetrics[4] * 0.001;
				double dyn_dX = dX * state.FontSize;
				double dyn_dY = dY * state.FontSize;
				state.EditImage.Translate(-dyn_dX, -dyn_dY);
			}
			PdfMatrix textM_fa = new PdfMatrix(state.EditImage);
			textM_fa.Multiply(fontMatrix);
			// The first glyph of a run also stores its full matrix with the translation zeroed in
			// FindSolution.
			if (state.CloseSelection.Count == 0)
			{
				state.FindSolution = new PdfMatrix(textM_fa);
				state.FindSolution.TX = 0;
				state.FindSolution.TY = 0;
			}
			GlyphDisplayContext pobj = new GlyphDisplayContext();
			pobj.GlyphIndex = cId;
			pobj.X = textM_fa.TX;
			pobj.Y = textM_fa.TY;
			state.CloseSelection.Add(pobj);
			bool isBlankFont = state.EditDirectory.FindToolbar(code, this.glyphMetrics);
			double dWidth = this.glyphMetrics[2];
			// An outline is built only when the font's outline source differs from
			// ProjectEventArgs.sessionSet. It is skipped for code 32 mapped to glyph 0 when the
			// decoder's PrintDockingPane equals a fixed string, and a BaseFont equal to another
			// fixed string gets zero width.
			if (state.EditDirectory.PublishActivity.FindCommand.DeleteServer != ProjectEventArgs.sessionSet)
			{
				bool isWhiteSpace = code == 32 && cId == 0 && state.EditDirectory.UncheckActivator.PrintDockingPane == MenuItemOptions.ShowDomain(3482);
				if (!isWhiteSpace)
				{
					string aname = state.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
					if (aname == MenuItemOptions.ShowDomain(3515)) dWidth = 0;
					this.contentPath.RebuildIcon();
					GlyphDefinition gDef = state.EditDirectory.PublishActivity.FindCommand.ConnectPackage(cId, state.EditDirectory, dWidth, this.contentPath);
					pobj.VectorGlyph = gDef;
				}
			}

			if (state.EditDirectory.DisposeActivity)
			{
				// Advance along x is (width/1000 times size plus character spacing) times scaling.
				// For example, width 600, size 10, spacing 1 and scaling 1 give 7 units.
				double tx = ((this.glyphMetrics[2] * 0.001) * state.FontSize + state.CharacterSpacing) * state.HorizontalScaling;
				state.EditImage.Translate(tx, 0);
			}
			else
			{
				// The shared buffer is refilled with DeployBuilder before index 2 is read, since
				// FindToolbar also wrote into it. The cursor then restarts from the saved matrix
				// and moves along y by width/1000 times size plus character spacing.
				state.EditDirectory.DeployBuilder(code, this.glyphMetrics);
				double descentGlyphSpace = this.glyphMetrics[2] * 0.001;
				double ty = descentGlyphSpace * state.FontSize + state.CharacterSpacing;

				state.EditImage = oldtextM_pdf;
				state.EditImage.Translate(0, ty);
			}

		}

		/// <summary>
		/// Decides whether a marked-content property dictionary is visible; without
		/// optionalContentProperties the answer is true. A Type equal to one fixed string is judged
		/// as a single layer, and another fixed string marks a membership dictionary evaluated
		/// below. Any other Type is visible.
		/// </summary>
		internal bool PrintPage(PdfCosDictionary dictionary, PdfLayerRenderTarget target)
		{
			bool result = true;

			if (optionalContentProperties != null)
			{
				string type = dictionary.GetKeyValueAsString(PdfNames.Type, "");
				if (type == MenuItemOptions.ShowDomain(3530))
				{
					result = IsLayerVisible(dictionary, target);
				}
				else if (type == MenuItemOptions.ShowDomain(3539))
				{
					// OCGs may be an array or a single dictionary, which is wrapped in a
					// one-element array; with neither, the result stays true.
					PdfCosArray optional = dictionary[PdfNames.OCGs] as PdfCosArray;
					if (optional == null)
					{
						PdfCosDictionary dict = dictionary[PdfNames.OCGs] as PdfCosDictionary;
						if (dict != null)
						{
							optional = new PdfCosArray();
							optional.Add(dict);
						}
					}
					if (optional != null)
					{
						bool[] l = new bool[optional.Length];
						for (int i = 0; i < optional.Length; i++)
						{
							l[i] = IsLayerVisible(optional[i] as PdfCosDictionary, target);
						}
						// The policy, defaulting to a fixed MenuItemOptions string, combines the
						// per-layer results. One value ANDs them, the default ORs them, and two
						// others negate the OR and the AND. For layers [on, off] these give false,
						// true, false and true; an unrecognised policy leaves true.
						string policy = dictionary.GetKeyValueAsString(PdfNames.P, MenuItemOptions.ShowDomain(3550));
						if (policy == MenuItemOptions.ShowDomain(3563))
						{
							result = true;
							for (int i = 0; i < l.Length; i++)
							{
								result &= l[i];
							}
						}
						else if (policy == MenuItemOptions.ShowDomain(3550))
						{
							// With an empty array, the OR starts and stays false, while the AND
							// forms stay true.
							result = false;
							for (int i = 0; i < l.Length; i++)
							{
								result |= l[i];
							}
						}
						else if (policy == MenuItemOptions.ShowDomain(3576))
						{
							result = false;
							for (int i = 0; i < l.Length; i++)
							{
								result |= l[i];
							}
							result = !result;
						}
						else if (policy == MenuItemOptions.ShowDomain(3591))
						{
							result = true;
							for (int i = 0; i < l.Length; i++)
							{
								result &= l[i];
							}
							result = !result;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Layer visibility with target None is always true. Otherwise it starts from the layer's
		/// ViewState entry, then a Usage View state overrides it, then for Print or Export the
		/// matching usage state overrides again. The last recognised value wins, and unrecognised
		/// values leave the earlier verdict.
		/// </summary>
		bool IsLayerVisible(PdfCosDictionary layer, PdfLayerRenderTarget target)
		{
			if (target == PdfLayerRenderTarget.None) return true;
			//will be overridden by the options.
			string state = layer.GetKeyValueAsString(PdfCustomNames.ViewState, "");
			bool ison = state == MenuItemOptions.ShowDomain(3606);

			PdfCosDictionary usage = layer[PdfNames.Usage] as PdfCosDictionary;
			if (usage != null)
			{

				PdfCosDictionary view = usage[PdfNames.View] as PdfCosDictionary;
				if (view != null)
				{
					string stateView = view.GetKeyValueAsString(PdfNames.ViewState, "");
					if (stateView == MenuItemOptions.ShowDomain(3606))
					{
						ison = true;
					}
					else if (stateView == MenuItemOptions.ShowDomain(3613))
					{
						ison = false;
					}
				}

				PdfCosDictionary print;
				switch (target)
				{
					case PdfLayerRenderTarget.Print:
						print = usage[PdfNames.Print] as PdfCosDictionary;
						if (print != null)
						{
							string stateView = print.GetKeyValueAsString(PdfNames.PrintState, "");
							if (stateView == MenuItemOptions.ShowDomain(3606))
							{
								ison = true;
							}
							else if (stateView == MenuItemOptions.ShowDomain(3613))
							{
								ison = false;
							}
						}
						break;
					case PdfLayerRenderTarget.Export:
						PdfCosDictionary export = usage[PdfNames.Export] as PdfCosDictionary;
						if (export != null)
						{
							string stateView = export.GetKeyValueAsString(PdfNames.ExportState, "");
							if (stateView == MenuItemOptions.ShowDomain(3606))
							{
								ison = true;
							}
							else if (stateView == MenuItemOptions.ShowDomain(3613))
							{
								ison = false;
							}
						}
						break;
				}
			}
			return ison;
		}
		#endregion

	}
}
