/*
 * Interprets a PDF page content stream for rendering, one operator at a time. HandleOperator
 * receives each operator with its numeric and object operands and updates a stack of
 * PdfRenderingGraphicsState objects. It builds the current path in an ExtensibleGraphicPath and
 * passes finished paths, pending clips, images, shadings, form XObjects and shown text to internal
 * callback fields. States popped by Q go into a pool that CheckOptions reuses on the next q, and
 * marked-content operators keep a stack of visibility flags that gates the painting operators.
 * Fonts are resolved per resource name and cached locally and in a caller-supplied dictionary
 * keyed by object number. Content errors are thrown or added to a caller-supplied list, depending
 * on the error-handling mode.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal partial class TreeNodeSet : PdfContentParser
	{
		/// <summary>
		/// Passed as the first argument of every PdfRenderingError created here, so each recorded
		/// error carries the value the constructor received.
		/// </summary>
		int sessionHandle;

        Dictionary<string, PdfColorSpace> previousMessage;

        /// <summary>
        /// Local font cache. Its key is a fixed prefix joined to the font resource name, and
        /// ExitProcess checks it before the object-number cache.
        /// </summary>
        Dictionary<string, object> lockCollection;

        /// <summary>
        /// Font cache keyed by the font dictionary's original object number. It is the caller's
        /// dictionary, kept by reference, so fonts built here are added to the same instance the
        /// caller holds.
        /// </summary>
        Dictionary<long, object> parentNames;

        /// <summary>
        /// Exposed through SelectControl. The second constructor seeds it from the parent state's
        /// ClipDepth; otherwise it starts at zero.
        /// </summary>
        int currentContainer;

		/// <summary>
		/// Text-object counter. Each BT increments it and stamps the new value on the current
		/// state's RebuildOptions. The second constructor starts it from the parent's
		/// RebuildOptions, so numbering continues rather than restarting at 1.
		/// </summary>
		int colorHandle;

        /// <summary>
        /// Scratch buffer of 64 doubles that the font's UnregisterAssistant and InsertIcon calls
        /// fill. SortDatabase then reads indices 2, 3 and 4 and scales them by 0.001 and the font
        /// size. The buffer is overwritten for every glyph.
        /// </summary>
        double[] logEnabled;

        /// <summary>
        /// Path under construction. Path operators append to it, painting operators hand it to a
        /// callback, and InsertProject resets it afterwards.
        /// </summary>
        ExtensibleGraphicPath parentFilter;

		/// <summary>
		/// Pending clip set by W or W*. It refers to the live path object, not a copy, so it must
		/// be consumed by the next painting operator or n before InsertProject resets the path.
		/// </summary>
		ExtensibleGraphicPath lockMap;

        /// <summary>
        /// Visibility stack for marked content. Each entry already holds the combined visibility of
        /// its section and all enclosing sections.
        /// </summary>
        Stack<bool> previousValues;

        /// <summary>
        /// When false, painting, shading, XObject and text-showing operators are skipped.
        /// State-changing operators still run.
        /// </summary>
        bool handlerPosition;

		/// <summary>
		/// Fill rule that goes with the pending clip in lockMap: nonzero for W, even-odd for W*.
		/// </summary>
		PdfFillMode parentColor;

		/// <summary>
		/// Pool of graphics states released by Q. CheckOptions pops from it before allocating a new
		/// state.
		/// </summary>
		Stack<PdfRenderingGraphicsState> activeLock;

		/// <summary>
		/// Caller's error list, kept by reference. Recorded errors are appended to it.
		/// </summary>
		List<PdfRenderingError> containerInitialized;

		bool lockPosition;

		/// <summary>
		/// Integer forwarded to GraphicSoftMask.NavigateControl and GraphicShading.CheckMenu
		/// whenever a soft mask or shading is built.
		/// </summary>
		int urlMap;

		/// <summary>
		/// SearchTextFile evaluates optional-content dictionaries only while this is non-null;
		/// otherwise every section counts as visible.
		/// </summary>
		PdfCosDictionary lastUserData;

		/// <summary>
		/// Layer render target. RenderAll turns off marked-content tracking entirely, so
		/// handlerPosition stays true for the whole stream.
		/// </summary>
		PdfLayerRenderTarget childQuery;

        /// <summary>
        /// Decoder context passed to both XObject and inline image decoding. It is exposed through
        /// RemoveXmlFile.
        /// </summary>
        protected PdfImageDecoderContext uriLength;

        /// <summary>
        /// Error-handling mode consulted by every error path here. Its default is
        /// IgnorePageContentErrors, and it is exposed through Enable.
        /// </summary>
        PdfRenderingErrorHandling sessionInitialized;

		/// <summary>
		/// Font substitution settings passed to the SelectionLayout builders in ExitProcess.
		/// </summary>
		internal PdfFontSubstitution rootOptions;

		/// <summary>
		/// Callback invoked for S and s with the current path and state.
		/// </summary>
		internal EditorToken firstFilter;

		/// <summary>
		/// Callback invoked for f, F and f* with the path, state and the operator's fill rule.
		/// </summary>
		internal VectorEditor nextNode;

		/// <summary>
		/// Callback invoked for b, b*, B and B* with the path, state and fill rule.
		/// </summary>
		internal DomainCollection cancelDisposed;

		/// <summary>
		/// Callback that receives a clip: the pending path clip after painting or n, and the
		/// state's DeployStream at ET with the last argument true.
		/// </summary>
		internal XmlFileConverter generatorAvailable;

		/// <summary>
		/// Callback invoked after q with the newly pushed state.
		/// </summary>
		internal PackageContext sessionMap;

		/// <summary>
		/// Callback invoked after a successful Q with the state that is now on top.
		/// </summary>
		internal WindowAttribute filterMap;

		/// <summary>
		/// Callback invoked for sh with the built shading and the current state.
		/// </summary>
		internal AddinInfo propStoreID;

		/// <summary>
		/// Callback invoked after an ExtGState has been applied and its soft mask updated.
		/// </summary>
		internal SelectionToken previousPath;

		/// <summary>
		/// Callback invoked after a blend mode has been parsed and stored.
		/// </summary>
		internal DriveProvider outputPosition;

		/// <summary>
		/// Callback for XObject and inline images that are not image masks.
		/// </summary>
		internal ActivityManager containerInstance;

		/// <summary>
		/// Callback for XObject and inline images whose IsImageMask is set.
		/// </summary>
		internal ActivityManager lineLength;

		/// <summary>
		/// Callback for a form-type XObject stream. It runs while the stream's Parent entry points
		/// at the current content container.
		/// </summary>
		internal QueueHelper firstKeywords;

		/// <summary>
		/// Callback for tiling patterns set by SCN or scn. The third argument is true for stroke
		/// and false for fill.
		/// </summary>
		internal ActivatorStack nodeToken;

		/// <summary>
		/// Callback invoked once per Tj, TJ, ' or " after all glyphs of the string have been placed
		/// in the state's RegisterProject list.
		/// </summary>
		internal ViewManager addressAvailable;

		string lineSet;

        /// <summary>
        /// Starts from a fresh default graphics state with clip depth and text-object counter at
        /// zero. A supplied path object is reused after its CheckMenu call instead of allocating a
        /// new one. The caller's font cache, error list, layer target and optional-content
        /// dictionary are kept by reference.
        /// </summary>
        internal TreeNodeSet(Dictionary<long, object> parentOptions, int valuesPosition, List<PdfRenderingError> addressCollection, byte[] fontMap, ExtensibleGraphicPath reasonCache, PdfLayerRenderTarget timer, PdfCosDictionary containerCount, bool nextData, int optionsAvailable) : base(null, fontMap)
        {
            lineSet = Guid.NewGuid().ToString();
            // The state left on top by the base constructor is replaced with a
            // PdfRenderingGraphicsState. Later branches cast Peek() to that type with as, and they
            // would dereference null if the bottom state were only a PdfGraphicsState.
            this.graphicsState.Pop();
            this.graphicsState.Push(new PdfRenderingGraphicsState());
            
            if (reasonCache == null)
            {
                this.parentFilter = new ExtensibleGraphicPath();
            }
            else
            {
                this.parentFilter = reasonCache;
                this.parentFilter.CheckMenu();
            }
            
            this.previousMessage = new Dictionary<string, PdfColorSpace>();
            this.lockCollection = new Dictionary<string, object>();
            this.parentNames = parentOptions;
            // Sized to hold every index the font metric calls write; SortDatabase reads up to
            // index 4.
            this.logEnabled = new double[64];
            this.currentContainer = 0;
            this.colorHandle = 0;
            this.sessionInitialized = PdfRenderingErrorHandling.IgnorePageContentErrors;
            this.sessionHandle = valuesPosition;
            this.containerInitialized = addressCollection;
            this.childQuery = timer;
            this.lastUserData = containerCount;
            this.previousValues = new Stack<bool>();
            // Painting is enabled until a hidden marked-content section is entered.
            this.handlerPosition = true;
            this.lockPosition = nextData;
            this.activeLock = new Stack<PdfRenderingGraphicsState>();
            this.urlMap = optionsAvailable;
        }

        /// <summary>
        /// Continues from a parent's graphics state, for example when content is parsed inside
        /// another stream. The bottom state is built from parentOptions, and the clip depth and
        /// text-object counter carry on from it.
        /// </summary>
        internal TreeNodeSet(PdfRenderingGraphicsState parentOptions, Dictionary<long, object> valuesPosition, int addressCollection, List<PdfRenderingError> fontMap, byte[] reasonCache, ExtensibleGraphicPath timer, PdfLayerRenderTarget containerCount, PdfCosDictionary nextData, bool optionsAvailable, int currentFilter) : base(null, parentOptions, reasonCache)
        {
            // Must be created before the CheckOptions call below, because CheckOptions reads
            // activeLock.Count.
            activeLock = new Stack<PdfRenderingGraphicsState>();
            
            lineSet = Guid.NewGuid().ToString();
            
            PdfGraphicsState lastState = this.graphicsState.Pop();
            
            // The bottom state is a separate object filled from parentOptions through
            // UpdateFromGraphicsState, so this parser does not push parentOptions itself.
            this.graphicsState.Push(CheckOptions(parentOptions));

            if (timer == null)
            {
                this.parentFilter = new ExtensibleGraphicPath();
            }
            else
            {
                this.parentFilter = timer;
                this.parentFilter.CheckMenu();
            }
            
            this.previousMessage = new Dictionary<string, PdfColorSpace>();
            this.lockCollection = new Dictionary<string, object>();
            this.parentNames = valuesPosition;
            this.logEnabled = new double[64];
            this.currentContainer = parentOptions.ClipDepth;
            this.colorHandle = parentOptions.RebuildOptions;
            this.sessionInitialized = PdfRenderingErrorHandling.IgnorePageContentErrors;
            this.sessionHandle = addressCollection;
            this.containerInitialized = fontMap;
            this.childQuery = containerCount;
            this.lastUserData = nextData;
            this.previousValues = new Stack<bool>();
            this.handlerPosition = true;
            this.lockPosition = optionsAvailable;
            this.urlMap = currentFilter;
        }

        internal int SelectControl
        {
            get { return currentContainer; }
            set { currentContainer = value; }
        }

        /// <summary>
        /// Setting this changes the number the next BT stamps, which is the current value plus one.
        /// </summary>
        internal int UpdatePackage
        {
            get { return colorHandle; }
            set { colorHandle = value; }
        }

        internal PdfImageDecoderContext RemoveXmlFile
        {
            get { return uriLength; }
            set { uriLength = value; }
        }

        internal PdfRenderingErrorHandling Enable
        {
            get { return sessionInitialized; }
            set { sessionInitialized = value; }
        }

        /// <summary>
        /// Produces the state for a new stack level. It reuses a state released by an earlier Q
        /// when the pool has one, and then overwrites its contents from parentOptions. For example,
        /// in q … Q q, the object popped by Q becomes the one pushed by the second q.
        /// </summary>
        PdfRenderingGraphicsState CheckOptions(PdfRenderingGraphicsState parentOptions)
        {
            PdfRenderingGraphicsState newGS;
            
            if (activeLock.Count == 0)
            {
                newGS = new PdfRenderingGraphicsState();
            }
            else
            {
                newGS = activeLock.Pop();
            }
            newGS.UpdateFromGraphicsState(parentOptions);
            return newGS;
        }

        /// <summary>
        /// Ends the current path. It drops the pending clip and resets the path through
        /// RegisterQueue. Every path-painting operator and n call this, so a W clip applies to one
        /// painting operator only and each new path starts empty.
        /// </summary>
        void InsertProject()
        {
            this.lockMap = null;
            parentFilter.RegisterQueue();
        }

		/// <summary>
		/// Numeric operands are read from index 1 of doubleOperands in every branch; index 0
		/// appears only in the invalid-operator message. Branches are tested in order, and an
		/// operator not matched by any branch is ignored if it is a defined enum value.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			// Under the two throwing modes the exception is raised without recording. Under
			// IgnorePageContentErrors and IgnoreAllErrors the error is recorded and then thrown.
			// Under the AndContinue modes it is only recorded, and the operator is skipped.
			if (!IsValidOperator(op, doubleOperands, objectOperands))
			{
				string errMsg = string.Format(StubType.CleanVector(1), op, doubleOperands[0], objectOperands.Count);
				
				if (sessionInitialized == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors || sessionInitialized == PdfRenderingErrorHandling.ThrowException)
				{
					throw new PdfInvalidPageContentException(errMsg);
				}
				var err = new PdfRenderingError(this.sessionHandle, PdfRenderingErrorType.InvalidPageContentOperator, errMsg);
				this.containerInitialized.Add(err);
				if (sessionInitialized == PdfRenderingErrorHandling.IgnorePageContentErrors || sessionInitialized == PdfRenderingErrorHandling.IgnoreAllErrors)
				{
					throw new PdfInvalidPageContentException(err.Message);
				}
			}
			else
			{
				if ((int)op == 4342851) // BDC
				{
					if (childQuery != PdfLayerRenderTarget.RenderAll)
					{
						// A section is visible by default. Visibility is looked up only when the
						// tag matches the expected name and the second operand names a properties
						// resource; for any other tag the section just inherits the enclosing
						// state.
						bool isVisible = true;
						if (objectOperands.Count > 1)
						{
							PdfCosName tag = objectOperands[0] as PdfCosName;
							if (tag != null && tag.Value == StubType.CleanVector(211))
							{
								PdfCosName propName = objectOperands[1] as PdfCosName;
								if (propName != null)
								{
									// Properties are resolved through the current content
									// container's resources.
									PdfCosDictionary propResource = (this.context as PdfContentStreamContainer).GetPropertyResource(propName);
									if (propResource != null)
									{
										isVisible = this.SearchTextFile(propResource, childQuery);
									}
								}
							}
						}
						// handlerPosition ANDs this section's visibility with the enclosing state,
						// so a visible section inside a hidden one still suppresses painting; the
						// stack holds the combined value.
						handlerPosition = isVisible && handlerPosition;
						previousValues.Push(handlerPosition);
					}
				}
				else if ((int)op == 4345155) // BMC
				{
					if (childQuery != PdfLayerRenderTarget.RenderAll)
					{
						// Marked content without properties inherits the enclosing visibility. It
						// still pushes an entry so that the matching EMC pops this entry and not
						// the parent's.
						bool isVisible = previousValues.Count > 0 ? previousValues.Peek() : true;
						previousValues.Push(isVisible);
					}
				}
				else if ((int)op == 4541763) // EMC
				{
					if (childQuery != PdfLayerRenderTarget.RenderAll)
					{
						// An EMC with no open section is tolerated; the state then falls back to
						// visible. Example: hidden BDC pushes false, nested BMC pushes false,
						// first EMC pops and peeks false, second EMC pops the last entry and
						// restores true.
						if (previousValues.Count > 0)
						{
							bool v = previousValues.Pop();
						}
						// After closing a section, the innermost remaining entry, which already
						// holds the enclosing sections, or true at top level, becomes the painting
						// state.
						handlerPosition = previousValues.Count > 0 ? previousValues.Peek() : true;
					}
				}
				// q pushes a copy of the current top state, reusing a pooled object when one is
				// available, and reports the new top through sessionMap.
				if (op == PdfContentStreamOperatorType.q || (int)op == 29041)
				{
					PdfGraphicsState state = this.graphicsState.Peek();
					this.graphicsState.Push(CheckOptions(state as PdfRenderingGraphicsState));
					this.sessionMap(this.graphicsState.Peek() as PdfRenderingGraphicsState);
				}
				else if (op == PdfContentStreamOperatorType.Q)
				{
					// A pending clip does not survive Q. The bottom state is never popped, so
					// Peek() always has a state. The released state returns to the pool before the
					// new top is reported through filterMap.
					this.lockMap = null;
					if (graphicsState.Count > 1)
					{
						PdfGraphicsState state = this.graphicsState.Peek();
						PdfGraphicsState lastState = this.graphicsState.Pop();
						this.activeLock.Push(state as PdfRenderingGraphicsState);
						state = this.graphicsState.Peek();
						this.filterMap(state as PdfRenderingGraphicsState);
					}
					else
					{
						// A Q with only the bottom state left counts as too many restores. The
						// same three-way throw-or-record rule as for invalid operators applies.
						if (this.sessionInitialized == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors || this.sessionInitialized == PdfRenderingErrorHandling.ThrowException)
						{
							throw new PdfInvalidPageContentException(StubType.CleanVector(218));
						}
						var err = new PdfRenderingError(this.sessionHandle, PdfRenderingErrorType.TooManyGraphicsStateRestores, StubType.CleanVector(218));
						this.containerInitialized.Add(err);
						if (this.sessionInitialized == PdfRenderingErrorHandling.IgnorePageContentErrors || this.sessionInitialized == PdfRenderingErrorHandling.IgnoreAllErrors)
                        {
                            throw new PdfInvalidPageContentException(err.Message);
                        }
					}
				}
				else if ((int)op == 26483) // gs
				{
					// Applies the named ExtGState resource to the current top state.
					PdfCosName name = objectOperands[0] as PdfCosName;
					DisableOptions(name, graphicsState.Peek());
				}
				else if ((int)op == 17235) // CS
				{
					// Sets the stroking color space by name; cs below does the same for filling.
					PdfCosName name = objectOperands[0] as PdfCosName;
					JoinNode(name);
				}
				else if ((int)op == 25459) // cs
				{
					PdfCosName name = objectOperands[0] as PdfCosName;
					UncheckEmulator(name);
				}
				else if ((int)op == 21315) // SC
				{
					// The number of components copied is taken from the current stroke color
					// space. For example, with a three-component space, operands 1 to 3 become the
					// color.
					var gs = graphicsState.Peek();
					double[] components = new double[gs.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, components, 0, components.Length);
					gs.StrokeColor = components;
				}
				else if ((int)op == 5456718) // SCN
				{
					// SCN and scn support pattern spaces. With a null color space the operator is
					// ignored.
					var gs = graphicsState.Peek();
					if (gs.StrokeColorSpace != null)
					{
						if (gs.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
						{
							// The pattern name is stored as the color space ID even when the
							// pattern resource cannot be found.
							gs.StrokeColorSpaceID = objectOperands[0].ToString();
							PdfCosDictionary patternResource = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
							if (patternResource != null)
							{
								// PatternType defaults to 0 when absent, and 0 matches neither
								// branch, so such a resource leaves color and pattern untouched.
								int patternType = (int)patternResource.GetKeyValueAsNumber(PdfNames.PatternType, 0.0);
								if (patternType == 1)
								{
									// For PaintType 2, exactly four numeric operands are copied as
									// the color before the pattern is handed to nodeToken.
									// PaintType defaults to 1, which skips the copy.
									if ((int)patternResource.GetKeyValueAsNumber(PdfNames.PaintType, 1.0) == 2)
									{
										double[] components = new double[4];
										Array.Copy(doubleOperands, 1, components, 0, components.Length);
										gs.StrokeColor = components;
									}
									
									this.nodeToken(patternResource, gs as PdfRenderingGraphicsState, true);
								}
								else if (patternType == 2)
								{
									(gs as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
									(gs as PdfRenderingGraphicsState).StrokePattern.Shading = LoadToolbar(gs, patternResource);
								}
							}
						}
						else
						{
							// Outside pattern spaces, SCN behaves like SC.
							double[] components = new double[gs.StrokeColorSpace.ColorComponentCount];
							Array.Copy(doubleOperands, 1, components, 0, components.Length);
							gs.StrokeColor = components;
						}
					}
				}
				else if ((int)op == 29539) // sc
				{
					// Same as SC, but for the fill color and fill color space.
					var gs = graphicsState.Peek();
					double[] components = new double[gs.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, components, 0, components.Length);
					gs.FillColor = components;
				}
				else if ((int)op == 7562094) // scn
				{
					var gs = graphicsState.Peek();
					if (gs.FillColorSpace != null)
					{
						if (gs.FillColorSpace.Type == PdfColorSpaceType.Pattern)
						{
							// Same pattern handling as SCN, writing to the fill side and passing
							// false to nodeToken.
							gs.FillColorSpaceID = objectOperands[0].ToString();
							PdfCosDictionary patternResource = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
							if (patternResource != null)
							{
								int patternType = (int)patternResource.GetKeyValueAsNumber(PdfNames.PatternType, 0.0);
								if (patternType == 1)
								{
									if ((int)patternResource.GetKeyValueAsNumber(PdfNames.PaintType, 1.0) == 2)
									{
										double[] components = new double[4];
										Array.Copy(doubleOperands, 1, components, 0, components.Length);
										gs.FillColor = components;
									}
									
									this.nodeToken(patternResource, gs as PdfRenderingGraphicsState, false);
								}
								else if (patternType == 2)
								{
									(gs as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
									(gs as PdfRenderingGraphicsState).FillPattern.Shading = LoadToolbar(gs, patternResource);
								}
							}
						}
						else
						{
							double[] components = new double[gs.FillColorSpace.ColorComponentCount];
							Array.Copy(doubleOperands, 1, components, 0, components.Length);
							gs.FillColor = components;
						}
					}
				}
				else if ((int)op == 21063) // RG
				{
					// The shorthand color operators (RG, rg, K, k, G, g) first switch the color
					// space, so the component count used for the copy comes from the new space
					// rather than the previous one.
					this.JoinNode(PdfNames.DeviceRGB);
					var gs = graphicsState.Peek();
					double[] components = new double[gs.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, components, 0, components.Length);
					gs.StrokeColor = components;
				}
				else if ((int)op == 29287) // rg
				{
					this.UncheckEmulator(PdfNames.DeviceRGB);
					var gs = graphicsState.Peek();
					double[] components = new double[gs.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, components, 0, components.Length);
					gs.FillColor = components;
				}
				else if (op == PdfContentStreamOperatorType.K)
				{
					this.JoinNode(PdfNames.DeviceCMYK);
					var gs = graphicsState.Peek();
					double[] components = new double[gs.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, components, 0, components.Length);
					gs.StrokeColor = components;
				}
				else if (op == PdfContentStreamOperatorType.k)
				{
					this.UncheckEmulator(PdfNames.DeviceCMYK);
					var gs = graphicsState.Peek();
					double[] components = new double[gs.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, components, 0, components.Length);
					gs.FillColor = components;
				}
				else if (op == PdfContentStreamOperatorType.G)
				{
					this.JoinNode(PdfNames.DeviceGray);
					var gs = graphicsState.Peek();
					double[] components = new double[gs.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, components, 0, components.Length);
					gs.StrokeColor = components;
				}
				else if (op == PdfContentStreamOperatorType.g)
				{
					this.UncheckEmulator(PdfNames.DeviceGray);
					var gs = graphicsState.Peek();
					double[] components = new double[gs.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, components, 0, components.Length);
					gs.FillColor = components;
				}
				else if ((int)op == 25453) // cm
				{
					// The six operands form the matrix that is concatenated onto the current
					// state's CTM.
					PdfMatrix m =
						new PdfMatrix(doubleOperands[1]
						, doubleOperands[2]
						, doubleOperands[3]
						, doubleOperands[4]
						, doubleOperands[5]
						, doubleOperands[6]);
				        
					this.graphicsState.Peek().CTM.Multiply(m, false);
				}
				else if (op == PdfContentStreamOperatorType.m)
				{
					// The m point opens a new subpath through BuildEditor; l appends a segment
					// through AttachDirectory.
					this.parentFilter.BuildEditor(doubleOperands[1], doubleOperands[2]);
				}
				else if (op == PdfContentStreamOperatorType.l)
				{
					this.parentFilter.AttachDirectory(doubleOperands[1], doubleOperands[2]);
				}
				else if ((int)op == 29285) // re
				{
					// A rectangle becomes a move, three lines and a close. Example: re 10 20 30 40
					// gives corners (10,20), (40,20), (40,60) and (10,60). HideDockingPane then
					// receives the origin again.
					double x = doubleOperands[1];
					double y = doubleOperands[2];
					double width = doubleOperands[3];
					double height = doubleOperands[4];
					parentFilter.BuildEditor(x, y);
					parentFilter.AttachDirectory(x + width, y);
					parentFilter.AttachDirectory(x + width, y + height);
					parentFilter.AttachDirectory(x, y + height);
					this.parentFilter.CheckSymbol();
					this.parentFilter.HideDockingPane(x, y);
				}
				else if (op == PdfContentStreamOperatorType.c) // Bezier 1
				{
					// c passes two control points and the end point. v and y pass four numbers
					// because one control point is implied, by the current point for v and by the
					// end point for y.
					this.parentFilter.AttachDisk(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
				}
				else if (op == PdfContentStreamOperatorType.v) // Bezier 2
				{
					this.parentFilter.QuoteEditor(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
				}
				else if (op == PdfContentStreamOperatorType.y) // Bezier 3
				{
					this.parentFilter.SplitView(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
				}
				else if (op == PdfContentStreamOperatorType.h)
				{
					// Closes the current subpath through CheckSymbol, the same call re, s, b and
					// b* use.
					this.parentFilter.CheckSymbol();
				}
				else if (op == PdfContentStreamOperatorType.n)
				{
					// n paints nothing but still applies a pending clip. It does not check
					// handlerPosition, so the clip is applied inside hidden content too.
					if (this.lockMap != null)
					{
						this.generatorAvailable(this.lockMap, (this.graphicsState.Peek() as PdfRenderingGraphicsState), this.parentColor, false);
						this.lockMap = null;
					}
					this.InsertProject();
				}
				else if (op == PdfContentStreamOperatorType.w)
				{
					this.graphicsState.Peek().LineWidth = doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.j)
				{
					(this.graphicsState.Peek()).LineJoin = (PdfLineJoin)doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.J)
				{
					this.graphicsState.Peek().LineCap = (PdfLineCap)doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.d)
				{
					// The dash phase comes from the first numeric operand and the dash array from
					// the first object operand, converted to doubles by Plugin.CleanVector.
					var gs = graphicsState.Peek();
					gs.DashPhase = doubleOperands[1];
					gs.DashPattern = Plugin.CleanVector(objectOperands[0]as PdfCosArray);
				}
				else if (op == PdfContentStreamOperatorType.S)
				{
					// The clip is applied after the path is painted, since in PDF the clip set by
					// W takes effect only after the painting operator. InsertProject runs even
					// when painting is suppressed, so segments of a hidden path never leak into
					// the next visible one.
					if (handlerPosition)
					{
						this.firstFilter(this.parentFilter, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);
						if (this.lockMap != null)
						{
							this.generatorAvailable(this.lockMap, (this.graphicsState.Peek() as PdfRenderingGraphicsState), this.parentColor, false);
							this.lockMap = null;
						}
					}
					this.InsertProject();
				}
				else if (op == PdfContentStreamOperatorType.s)
				{
					// s closes the subpath before stroking; otherwise it is the same as S.
					if (handlerPosition)
					{
						this.parentFilter.CheckSymbol();
						this.firstFilter(this.parentFilter, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);
						if (this.lockMap != null)
						{
							this.generatorAvailable(this.lockMap, (this.graphicsState.Peek() as PdfRenderingGraphicsState), this.parentColor, false);
							this.lockMap = null;
						}
					}
					this.InsertProject();
				}
				else if (op == PdfContentStreamOperatorType.f || op == PdfContentStreamOperatorType.F)
				{
					// f and F fill with the nonzero winding rule; f* below uses even-odd.
					if (handlerPosition)
					{
						this.nextNode(this.parentFilter, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZeroWindingNumber, false);
						if (this.lockMap != null)
						{
							this.generatorAvailable(this.lockMap, (this.graphicsState.Peek() as PdfRenderingGraphicsState), this.parentColor, false);
							this.lockMap = null;
						}
					}
					this.InsertProject();
				}
				else if ((int)op == 26154) //f*
				{
					if (handlerPosition)
					{
						this.nextNode(this.parentFilter, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOddRule, false);
						if (this.lockMap != null)
						{
							this.generatorAvailable(this.lockMap, (this.graphicsState.Peek() as PdfRenderingGraphicsState), this.parentColor, false);
							this.lockMap = null;
						}
					}
					this.InsertProject();
				}
				else if (op == PdfContentStreamOperatorType.b)
				{
					// b and b* close the subpath first. B and B* below hand the path to the same
					// callback without closing it.
					if (handlerPosition)
					{
						this.parentFilter.CheckSymbol();
						this.cancelDisposed(this.parentFilter, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZeroWindingNumber, false);
						if (this.lockMap != null)
						{
							this.generatorAvailable(this.lockMap, (this.graphicsState.Peek() as PdfRenderingGraphicsState), this.parentColor, false);
							this.lockMap = null;
						}
					}
					this.InsertProject();
				}
				else if ((int)op == 25130) // b*
				{
					if (handlerPosition)
					{
						this.parentFilter.CheckSymbol();
						this.cancelDisposed(this.parentFilter, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOddRule, false);
						if (this.lockMap != null)
						{
							this.generatorAvailable(this.lockMap, (this.graphicsState.Peek() as PdfRenderingGraphicsState), this.parentColor, false);
							this.lockMap = null;
						}
					}
					this.InsertProject();
				}
				else if (op == PdfContentStreamOperatorType.B)
				{
					if (handlerPosition)
					{
						this.cancelDisposed(this.parentFilter, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZeroWindingNumber, false);
						if (this.lockMap != null)
						{
							this.generatorAvailable(this.lockMap, (this.graphicsState.Peek() as PdfRenderingGraphicsState), this.parentColor, false);
							this.lockMap = null;
						}
					}
					this.InsertProject();
				}
				else if ((int)op == 16938) // B*
				{
					if (handlerPosition)
					{
						this.cancelDisposed(this.parentFilter, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOddRule, false);
						if (this.lockMap != null)
						{
							this.generatorAvailable(this.lockMap, (this.graphicsState.Peek() as PdfRenderingGraphicsState), this.parentColor, false);
							this.lockMap = null;
						}
					}
					this.InsertProject();
				}
				else if (op == PdfContentStreamOperatorType.W)
				{
					// W only records the path and fill rule; the actual clip happens at the next
					// painting operator or n. A path of exactly two points that starts with the
					// move operator is ignored, which leaves any earlier pending clip unchanged.
					if (parentFilter.PointsCount == 2)
					{
						if (parentFilter.Operators[parentFilter.OperatorsStart] == 0) // m
						{
							return;
						}
					}
					this.lockMap = this.parentFilter;
					this.parentColor = PdfFillMode.NonZeroWindingNumber;
				}
				else if ((int)op == 22314) // W*
				{
					if (parentFilter.PointsCount == 2)
					{
						if (parentFilter.Operators[parentFilter.OperatorsStart] == 0) // m
						{
							return;
						}
					}
					this.lockMap = this.parentFilter;
					this.parentColor = PdfFillMode.EvenOddRule;
				}
				else if ((int)op == 29544) // sh
				{
					// sh paints a named shading resource over the current clip through
					// propStoreID. For a name resource, LoadToolbar uses an identity pattern
					// matrix and a copy of the current CTM.
					if (handlerPosition)
					{
						PdfCosName name = objectOperands[0] as PdfCosName;
						GraphicShading shading = this.LoadToolbar(graphicsState.Peek(), name);
						this.propStoreID(shading, this.graphicsState.Peek() as PdfRenderingGraphicsState);
					}
				}
				else if ((int)op == 17519) // Do
				{
					// A missing resource, a non-stream object and a stream without data are three
					// separate errors. ThrowExceptionForAnyErrors throws; every other mode records
					// the error, and IgnoreAllErrors also throws after recording.
					if (handlerPosition)
					{
						PdfCosName name = objectOperands[0] as PdfCosName;
						PdfCosObject xObject = (this.context as PdfContentStreamContainer).GetXObjectResource(name);
						if (xObject != null)
						{
							var xObjectStream = xObject as PdfCosStream;
							if (xObjectStream == null)
							{
								switch (this.sessionInitialized)
								{
									case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
										{
											throw new PdfInvalidDataException(StubType.CleanVector(348) + name.Value + StubType.CleanVector(365));
										}
									case PdfRenderingErrorHandling.ThrowException:
									case PdfRenderingErrorHandling.IgnorePageContentErrors:
									case PdfRenderingErrorHandling.IgnoreAllErrors:
									case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
									case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
										{
											var err = new PdfRenderingError(this.sessionHandle, PdfRenderingErrorType.InvalidObjectType, StubType.CleanVector(348) + name.Value + StubType.CleanVector(365));
											this.containerInitialized.Add(err);
											if (this.sessionInitialized == PdfRenderingErrorHandling.IgnoreAllErrors)
											{
												throw new PdfInvalidDataException(err.Message);
											}
											break;
										}
								}
							}
							else
							{
								// An empty stream is recorded as missing image data, but
								// processing still continues to the Subtype check below.
								if (xObjectStream.InternalStream == null || xObjectStream.InternalStream.Length == 0)
								{
									switch (this.sessionInitialized)
									{
										case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
											{
												throw new PdfInvalidDataException(StubType.CleanVector(412)+ name.Value);
											}
										case PdfRenderingErrorHandling.ThrowException:
										case PdfRenderingErrorHandling.IgnorePageContentErrors:
										case PdfRenderingErrorHandling.IgnoreAllErrors:
										case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
										case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
											{
												var err = new PdfRenderingError(this.sessionHandle, PdfRenderingErrorType.MissingImageData, StubType.CleanVector(412) + name.Value);
												this.containerInitialized.Add(err);
												if (this.sessionInitialized == PdfRenderingErrorHandling.IgnoreAllErrors)
												{
													throw new PdfInvalidDataException(err.Message);
												}
												break;
											}
									}
								}
								
                                var subType = (xObjectStream)[PdfNames.Subtype] as PdfCosName;
								// A stream without a Subtype name is skipped silently.
								if (subType == null)
								{
                                    return;
                                }
                                
                                // Image subtype. On success, masks go to lineLength and other
                                // images to containerInstance, and the method returns. A null
                                // image or null ImageStream falls through to the missing-data
                                // error.
                                if (subType.Value == StubType.CleanVector(463))
                                {
                                    PdfVisualImage img = PdfImageDecoder.Decode(xObjectStream, true, true, false, this.uriLength);
                                    if (img != null)
                                    {
                                        if (img.ImageStream != null)
                                        {
                                            if (img.IsImageMask)
                                            {
                                                this.lineLength(new GraphicImage(new ImageRenderingSurface(img, true)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
                                            }
                                            else
                                            {
                                                this.containerInstance(new GraphicImage(new ImageRenderingSurface(img, false)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
                                            }
                                            return;
                                        }
                                    }
                                    switch (this.sessionInitialized)
                                    {
                                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                            {
                                                throw new PdfInvalidDataException(StubType.CleanVector(476) + name.Value + StubType.CleanVector(511));
                                            }
                                        case PdfRenderingErrorHandling.ThrowException:
                                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                            {
                                                var err = new PdfRenderingError(this.sessionHandle, PdfRenderingErrorType.MissingImageData, StubType.CleanVector(476) + name.Value + StubType.CleanVector(511));
                                                this.containerInitialized.Add(err);
                                                if (this.sessionInitialized == PdfRenderingErrorHandling.IgnoreAllErrors)
                                                {
                                                    throw new PdfInvalidDataException(err.Message);
                                                }
                                                break;
                                            }
                                    }
                                }
                                else if (subType.Value == StubType.CleanVector(554))
                                {
                                    // Parent points at the current content container only for the
                                    // duration of the firstKeywords call and is cleared
                                    // afterwards. Any other subtype is ignored.
                                    xObjectStream[PdfNames.Parent] = (this.context as PdfContentStreamContainer).ContentStreamContainer;
                                    this.firstKeywords(xObjectStream, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);
                                    xObjectStream[PdfNames.Parent] = null;
                                }
							}
						}
						else
						{
							switch (this.sessionInitialized)
							{
								case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
									{
										throw new PdfInvalidDataException(StubType.CleanVector(348) + name.Value + StubType.CleanVector(565));
									}
								case PdfRenderingErrorHandling.ThrowException:
								case PdfRenderingErrorHandling.IgnorePageContentErrors:
								case PdfRenderingErrorHandling.IgnoreAllErrors:
								case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
								case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
									{
										var err = new PdfRenderingError(this.sessionHandle, PdfRenderingErrorType.MissingObject, StubType.CleanVector(348) + name.Value + StubType.CleanVector(565));
										this.containerInitialized.Add(err);
										if (this.sessionInitialized == PdfRenderingErrorHandling.IgnoreAllErrors)
										{
											throw new PdfInvalidDataException(err.Message);
										}
										break;
									}
							}
						}
					}
				}
				else if ((int)op == 16969) { // BI
					// The inline image is decoded before the visibility check, so it is read
					// whether or not it is painted. Success and failure then follow the same paths
					// as an image XObject.
					PdfVisualImage img = base.HandleInlineImage(this.context as PdfContentStreamContainer, null, true, this.uriLength);
					if (handlerPosition)
					{
						if (img != null)
						{
							if (img.ImageStream != null)
							{
								if (img.IsImageMask)
								{
									this.lineLength(new GraphicImage(new ImageRenderingSurface(img, true)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
								}
								else
								{
									this.containerInstance(new GraphicImage(new ImageRenderingSurface(img, false)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
								}
								return;
							}
						}
						switch (this.sessionInitialized)
						{
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								{
									throw new PdfInvalidDataException(StubType.CleanVector(604));
								}
							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								{
									var err = new PdfRenderingError(this.sessionHandle, PdfRenderingErrorType.MissingImageData, StubType.CleanVector(604));
									this.containerInitialized.Add(err);
									if (this.sessionInitialized == PdfRenderingErrorHandling.IgnoreAllErrors)
									{
										throw new PdfInvalidDataException(err.Message);
									}
									break;
								}
						}
					}
				}
				else if ((int)op == 16980) // BT
				{
					// Each text object gets a new number on its state. Tm and Tlm start as the
					// same new matrix; Td, TD, T* and the quote operators later translate Tlm in
					// place and give Tm and FormatAssembly their own copies. FormatAssembly is the
					// matrix that glyph placement advances.
					var newGSState = (this.graphicsState.Peek()) as PdfRenderingGraphicsState;
					this.colorHandle++;
					newGSState.RebuildOptions = this.colorHandle;
					newGSState.Tm = new PdfMatrix();
					newGSState.Tlm = newGSState.Tm;
					newGSState.FormatAssembly = new PdfMatrix();
				}
				else if ((int)op == 17748) // ET
				{
					// A text clip accumulated in DeployStream during the text object is applied
					// once at ET, with the last argument true, and then cleared.
					var gs = graphicsState.Peek() as PdfRenderingGraphicsState;
					if (gs.DeployStream != null)
					{
						this.generatorAvailable(gs.DeployStream, gs, PdfFillMode.NonZeroWindingNumber, true);
						gs.DeployStream = null;
					}
				}
				else if ((int)op == 21613) // Tm
				{
					// Tm and Tlm share the operand matrix, while FormatAssembly gets a copy so
					// that glyph advances do not move the line matrix.
					PdfMatrix m = new PdfMatrix(doubleOperands[1]
						, doubleOperands[2]
						, doubleOperands[3]
						, doubleOperands[4]
						, doubleOperands[5]
						, doubleOperands[6]);
					var gs = (this.graphicsState.Peek()) as PdfRenderingGraphicsState;
					gs.Tm = m;
					gs.Tlm = m;
					gs.FormatAssembly = new PdfMatrix(m);
				}
				else if ((int)op == 21618) // Tr
				{
					(this.graphicsState.Peek()).TextRenderingMode = (PdfTextRenderingMode)doubleOperands[1];
				}
				else if ((int)op == 21626) // Tz
				{
					(this.graphicsState.Peek()).HorizontalScaling = doubleOperands[1] / 100.0;
				}
				else if ((int)op == 21619) // Ts
				{
					(this.graphicsState.Peek()).TextRise = doubleOperands[1];
				}
				else if ((int)op == 21603) // Tc
				{
					(this.graphicsState.Peek()).CharacterSpacing = doubleOperands[1];
				}
				else if ((int)op == 21623) // Tw
				{
					(this.graphicsState.Peek()).WordSpacing = doubleOperands[1];
				}
				else if ((int)op == 21580) // TL
				{
					(this.graphicsState.Peek()).TextLeading = doubleOperands[1];
				}
				else if ((int)op == 21604) // Td
				{
					var gs = (this.graphicsState.Peek()) as PdfRenderingGraphicsState;
					gs.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
					gs.Tm = new PdfMatrix(gs.Tlm);
					gs.FormatAssembly = new PdfMatrix(gs.Tlm);
				}
				else if ((int)op == 21572) // TD
				{
					var gs = (this.graphicsState.Peek()) as PdfRenderingGraphicsState;
					// TD also sets the leading to minus its y operand. For example, TD 0 -14 sets
					// TextLeading to 14 and then moves like Td.
					gs.TextLeading = -doubleOperands[2];
					gs.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
					gs.Tm = new PdfMatrix(gs.Tlm);
					gs.FormatAssembly = new PdfMatrix(gs.Tlm);
				}
				else if ((int)op == 21546) // T*
				{
					var gs = (this.graphicsState.Peek()) as PdfRenderingGraphicsState;
					// T* moves down by the leading. With TextLeading 14, the line matrix is
					// translated by (0, -14).
					gs.Tlm.Translate(0.0, -gs.TextLeading);
					gs.Tm = new PdfMatrix(gs.Tlm);
					gs.FormatAssembly = new PdfMatrix(gs.Tlm);
				}
				else if ((int)op == 21606) // Tf
				{
					PdfCosName name = objectOperands[0] as PdfCosName;
					double size = doubleOperands[1];
					var gs = (this.graphicsState.Peek()) as PdfRenderingGraphicsState;

					// ExitProcess also stores the resolved font dictionary on the state, even when
					// it has to synthesize a fallback.
					gs.BuildDisk = ExitProcess(gs, name);
					gs.FontSize = size;
				}
				else if ((int)op == 21610 || (int)op == 21578) // Tj || TJ
				{
					// Tj and TJ share EnableCondition, which accepts either a single string or an
					// array that mixes strings and numeric adjustments.
					if (handlerPosition)
					{
						EnableCondition(objectOperands[0]);
					}
				}
				else if (op == PdfContentStreamOperatorType.SingleQuote) // '
				{
					// ' moves to the next line and then shows the string. The line move is skipped
					// together with the text when the content is hidden.
					if (handlerPosition)
					{
						var gs = (this.graphicsState.Peek()) as PdfRenderingGraphicsState;
						gs.Tlm.Translate(0.0, -gs.TextLeading);
						gs.Tm = new PdfMatrix(gs.Tlm);
						gs.FormatAssembly = new PdfMatrix(gs.Tlm);
						EnableCondition(objectOperands[0]);
					}
				}
				else if (op == PdfContentStreamOperatorType.DoubleSingleQuote) // "
				{
					if (handlerPosition)
					{
						var gs = (this.graphicsState.Peek()) as PdfRenderingGraphicsState;
						// " takes word spacing and character spacing from its first two numeric
						// operands before behaving like '.
						gs.WordSpacing = doubleOperands[1];
						gs.CharacterSpacing = doubleOperands[2];
						gs.Tlm.Translate(0.0, -gs.TextLeading);
						gs.Tm = new PdfMatrix(gs.Tlm);
						gs.FormatAssembly = new PdfMatrix(gs.Tlm);
						EnableCondition(objectOperands[0]);
					}
				}
				else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
				{
					// Only operator values outside the enum reach this branch. Under the throwing
					// modes the exception is raised without recording; IgnoreAllErrors and
					// IgnorePageContentErrors record the error and then throw, and the AndContinue
					// modes only record it.
					string errMsg = StubType.CleanVector(689);

					switch (this.sessionInitialized)
					{
						case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						case PdfRenderingErrorHandling.ThrowException:
							{
								throw new PdfInvalidPageContentException(errMsg);
							}
						case PdfRenderingErrorHandling.IgnorePageContentErrors:
						case PdfRenderingErrorHandling.IgnoreAllErrors:
						case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
						case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
							{
								var err = new PdfRenderingError(this.sessionHandle, PdfRenderingErrorType.InvalidPageContentToken, errMsg);
								this.containerInitialized.Add(err);
								if (this.sessionInitialized == PdfRenderingErrorHandling.IgnoreAllErrors || this.sessionInitialized == PdfRenderingErrorHandling.IgnorePageContentErrors)
								{
									throw new PdfInvalidPageContentException(errMsg);
								}
								break;
							}
					}
				}
			}
        }

        /// <summary>
        /// Nothing is buffered across operators, so there is nothing left to flush when parsing
        /// ends.
        /// </summary>
        public override void HandleEndParsing()
		{
		}

		/// <summary>
		/// Applies a named ExtGState to the given state. Each numeric key falls back to the state's
		/// current value, so absent keys leave it unchanged. A missing resource changes nothing.
		/// </summary>
		void DisableOptions(PdfCosName parentOptions, PdfGraphicsState valuesPosition)
		{
			PdfCosDictionary gsStateRes = (this.context as PdfContentStreamContainer).GetGraphicsStateResource(parentOptions);
			if (gsStateRes != null)
            {
				//LW
				valuesPosition.LineWidth = gsStateRes.GetKeyValueAsNumber(PdfNames.LW, valuesPosition.LineWidth);

				// LC
				valuesPosition.LineCap = (PdfLineCap)(int)gsStateRes.GetKeyValueAsNumber(PdfNames.LC, (int)valuesPosition.LineCap);

				// LJ
				valuesPosition.LineJoin = (PdfLineJoin)(int)gsStateRes.GetKeyValueAsNumber(PdfNames.LJ, (int)valuesPosition.LineJoin);

				// ML
				valuesPosition.MiterLimit = gsStateRes.GetKeyValueAsNumber(PdfNames.ML, valuesPosition.MiterLimit);

				// ca
				valuesPosition.FillAlpha = gsStateRes.GetKeyValueAsNumber(PdfNames.ca, valuesPosition.FillAlpha);

				// CA
				valuesPosition.StrokeAlpha = gsStateRes.GetKeyValueAsNumber(PdfNames.CA, valuesPosition.StrokeAlpha);

				// SMask
				var dictSMask = gsStateRes[PdfNames.SMask] as PdfCosDictionary;
				// A soft-mask dictionary replaces the current mask, built with urlMap. A name
				// equal to the expected value clears the mask, and any other name leaves it as it
				// was. previousPath is then called whether or not an SMask key was present.
				if (dictSMask != null)
				{
					(valuesPosition as PdfRenderingGraphicsState).ViewTextFile = GraphicSoftMask.NavigateControl(dictSMask, urlMap);
				}
                else
				{
                    var nameSMask = gsStateRes[PdfNames.SMask] as PdfCosName;
                    if (nameSMask != null)
					{
						if (nameSMask.Value == StubType.CleanVector(762))
						{
							(valuesPosition as PdfRenderingGraphicsState).ViewTextFile = null;
						}
					}
				}
				this.previousPath(valuesPosition as PdfRenderingGraphicsState);

				// BM
				try
				{
					// The blend-mode string defaults to a fixed value, and one other value is
					// mapped to that same default. The first character is dropped before a
					// case-insensitive Enum.Parse. Any failure, such as an unknown mode, is
					// swallowed: BlendMode keeps its value and outputPosition is not called.
					string bmStr = gsStateRes.GetKeyValueAsString(PdfNames.BM, StubType.CleanVector(773));
					if (bmStr == StubType.CleanVector(788))
					{
						bmStr = StubType.CleanVector(773);
					}
					valuesPosition.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), bmStr.Substring(1), true);
					this.outputPosition(valuesPosition as PdfRenderingGraphicsState);
				}
				catch
				{
					// Not supported
				}
			}
		}

        GraphicShading LoadToolbar(PdfGraphicsState parentOptions, PdfCosName valuesPosition)
        {
			// Resolves the shading resource by name and builds it through the dictionary overload
			// below, so a missing resource yields null.
			PdfCosDictionary shadeRes = (this.context as PdfContentStreamContainer).GetShadingResource(valuesPosition);
			return LoadToolbar(parentOptions, shadeRes);
        }

        /// <summary>
        /// Accepts either a pattern dictionary, recognized by a PatternType key, or a plain shading
        /// dictionary. For a pattern, the Matrix array supplies the pattern matrix and the nested
        /// Shading entry is built. The result is null if either dictionary is missing.
        /// </summary>
        GraphicShading LoadToolbar(PdfGraphicsState parentOptions, PdfCosDictionary valuesPosition)
        {
		    GraphicShading shade = null;
		    PdfMatrix ptnM = null;
		    if (valuesPosition != null)
		    {
			    if (valuesPosition[PdfNames.PatternType] != null)
			    {
				    PdfCosArray m = valuesPosition[PdfNames.Matrix] as PdfCosArray;
				    if (m != null)
				    {
					    double[] nums = Plugin.CleanVector(m);
					    // Only the first six array entries are used as the matrix coefficients.
					    ptnM = new PdfMatrix(nums[0], nums[1], nums[2], nums[3], nums[4], nums[5]);
				    }
				    valuesPosition = valuesPosition[PdfNames.Shading] as PdfCosDictionary;
			    }
				if (valuesPosition != null)
				{
					shade = GraphicShading.CheckMenu(valuesPosition, this.urlMap);
				}
		    }
		    if (shade != null)
		    {
			    // A pattern matrix becomes both Matrix and CTM, as the same object, and the
			    // current CTM is not used. Without one, Matrix is a new PdfMatrix and CTM a copy
			    // of the state's CTM, so later cm operators do not move an existing shading.
			    if (ptnM != null)
			    {
				    shade.Matrix = ptnM;
				    shade.CTM = ptnM;
			    }
			    else
			    {
				    shade.Matrix = new PdfMatrix();
				    shade.CTM = new PdfMatrix(parentOptions.CTM);
			    }
		    }
		    return shade;
        }

		/// <summary>
		/// Resolves a Tf font name to a font object. It looks first in the local name cache, then
		/// in the shared cache by object number, and otherwise builds the font by Subtype. A font
		/// that is built successfully is stored in both caches; an object number of 0 means
		/// unknown, and such fonts go only into the name cache.
		/// </summary>
		DialogManager ExitProcess(PdfGraphicsState parentOptions, PdfCosName valuesPosition)
		{
			DialogManager font = null;
			string fontKey = StubType.CleanVector(895) + valuesPosition.Value;

			long objNum = 0;
			PdfCosDictionary fontRes = (this.context as PdfContentStreamContainer).GetFontResource(valuesPosition);

            // A missing font resource goes through the same throw-or-record rules as a missing
            // XObject. Unless an exception is thrown, a Type1 font with WinAnsiEncoding and a
            // fixed base font name is synthesized, so text can still be laid out. It has no object
            // number.
            if (fontRes == null)
            {
                string errMsg = StubType.CleanVector(900) + valuesPosition.Value + StubType.CleanVector(911);
                
                switch (this.sessionInitialized)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        {
                            throw new PdfInvalidPageContentException(errMsg);
                        }
                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        {
                            var err = new PdfRenderingError(this.sessionHandle, PdfRenderingErrorType.MissingObject, errMsg);
                            this.containerInitialized.Add(err);
                            if (this.sessionInitialized == PdfRenderingErrorHandling.IgnoreAllErrors)
                            {
                                throw new PdfInvalidPageContentException(errMsg); 
                            }
                            break;
                        }
                }
                fontRes = new PdfCosDictionaryContainer();
                fontRes[PdfNames.Type] = PdfNames.Font;
                fontRes[PdfNames.Subtype] = PdfNames.Type1;
                fontRes[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                fontRes[PdfNames.BaseFont] = new PdfCosName(StubType.CleanVector(944));
            }
            else
			{
                var fontResCont = fontRes as PdfCosDictionaryContainer;
				if (fontResCont != null)
                {
					objNum = fontResCont.OriginalObjectNumber;
                }
			}

			parentOptions.FontDictionary = fontRes;

			if (lockCollection.ContainsKey(fontKey))
			{
				font = (DialogManager)lockCollection[fontKey];
			}
            else if (objNum != 0 && parentNames.ContainsKey(objNum))
            {
                font = (DialogManager)parentNames[objNum];
            }
            else
            {
                var subType = fontRes[PdfNames.Subtype] as PdfCosName;
                var descFont = fontRes[PdfNames.DescendantFonts];
                var charProcs = fontRes[PdfNames.CharProcs];
                
                if (subType != null)
				{
                    // Several subtype names map to the same ReplaceVector builder, and an
                    // unrecognized subtype falls back to it too. Only the first and last tested
                    // names pick CleanVector and ClearNetwork.
                    if (subType.Value == StubType.CleanVector(965))
                    {
                        font = SelectionLayout.CleanVector(fontRes, this.rootOptions);
                    }
                    else if (subType.Value == StubType.CleanVector(978))
                    {
                        font = SelectionLayout.ReplaceVector(fontRes, this.rootOptions);
                    }
                    else if (subType.Value == StubType.CleanVector(991))
                    {
                        font = SelectionLayout.ReplaceVector(fontRes, this.rootOptions);
                    }
                    else if (subType.Value == StubType.CleanVector(1008))
                    {
                        font = SelectionLayout.ReplaceVector(fontRes, this.rootOptions);
                    }
                    else if (subType.Value == StubType.CleanVector(1027))
                    {
                        font = SelectionLayout.ClearNetwork(fontRes);
                    }
                    else
                    {
                        font = SelectionLayout.ReplaceVector(fontRes, this.rootOptions);
                    }
				}
                else if (charProcs != null)
				{
                    font = SelectionLayout.ClearNetwork(fontRes);
				}
				else if (descFont != null)
				{
                    font = SelectionLayout.CleanVector(fontRes, this.rootOptions);
				}
                else
                {
                    font = SelectionLayout.ReplaceVector(fontRes, this.rootOptions);
                }

                if (font != null)
                {
                    lockCollection[fontKey] = font;
                    if (objNum != 0)
                    {
                        parentNames[objNum] = font;
                    }
                }
			}
			return font;
		}
        
        /// <summary>
        /// Shows one text operand. Without a font from Tf nothing happens, not even the callback.
        /// Each call starts a new glyph list on the state, so addressAvailable receives only the
        /// glyphs of this operand.
        /// </summary>
        void EnableCondition(PdfCosObject parentOptions)
        {
			var gs = (this.graphicsState.Peek()) as PdfRenderingGraphicsState;
			if (gs.BuildDisk == null)
            {
                return;
            }

            gs.RegisterProject = new List<GlyphDisplayContext>();
            
            if (parentOptions.Type == PdfCosObjectType.Array)
            {
                PdfCosArray array = parentOptions as PdfCosArray;

                for (int j = 0; j < array.Length; j++)
                {
                    if (array[j].Type == PdfCosObjectType.String)
                    {
                        this.DeleteFile(gs, (PdfCosString)array[j]);
                    }
                    else if (array[j].Type == PdfCosObjectType.Number)
                    {
                        // A TJ number moves the text position by minus the value, in thousandths
                        // of the font size. Example: -250 at size 12 gives +3.0, which ChangePane
                        // scales by HorizontalScaling in horizontal mode. Array elements that are
                        // neither strings nor numbers are skipped.
                        this.ChangePane(gs, -((PdfCosNumber)array[j]).Value * gs.FontSize * 0.001);
                    }
                }
            }
            else if (parentOptions.Type == PdfCosObjectType.String)
            {
                PdfCosString objString = parentOptions as PdfCosString;
                this.DeleteFile(gs, objString);
            }
            this.addressAvailable(gs);
            // CheckMenu is called again after the callback has run.
            this.parentFilter.CheckMenu();
        }

        /// <summary>
        /// Walks the string's bytes by character code. OrderContext returns each code and its byte
        /// length, so multi-byte encodings advance correctly. Codes that map to a negative glyph ID
        /// are neither placed nor advanced.
        /// </summary>
        void DeleteFile(PdfRenderingGraphicsState parentOptions, PdfCosString valuesPosition)
        {
            byte[] text = valuesPosition.BinaryValue;
            int j = 0;
            int gi = 0;
            int chLen = 0;
            int gid = -1;
            while (j < text.Length)
            {
                gi = parentOptions.BuildDisk.FindOutline.OrderContext(text, j, out chLen);
                gid = parentOptions.BuildDisk.FindOutline.RemoveSymbol(gi);

                if (gid >= 0)
                {
                    this.SortDatabase(parentOptions, gid);
                }

                // Word spacing is added only for the single-byte code 32, not for a multi-byte
                // code of the same value, and it is added after the glyph's own advance.
                if (gi == 32 && chLen == 1) // whitespace
                {
                    this.ChangePane(parentOptions, parentOptions.WordSpacing);
                }
                j += chLen;
            }
        }

        /// <summary>
        /// When DetachMenuItem is set, the offset moves FormatAssembly along x, scaled by
        /// HorizontalScaling. Otherwise it moves along y without horizontal scaling.
        /// </summary>
        void ChangePane(PdfRenderingGraphicsState parentOptions, double valuesPosition)
        {
            if (parentOptions.BuildDisk.DetachMenuItem)
            {
                parentOptions.FormatAssembly.Translate((valuesPosition) * parentOptions.HorizontalScaling, 0.0);
            }
            else
            {
                parentOptions.FormatAssembly.Translate(0.0, valuesPosition);
            }
        }

        /// <summary>
        /// Places one glyph and advances the text position. The glyph matrix is FormatAssembly
        /// multiplied by a size matrix; for font size 10, Tz 100 and no rise, that is [10 0 0 10 0
        /// 0]. The glyph origin is taken from the translation of the result.
        /// </summary>
        void SortDatabase(PdfRenderingGraphicsState parentOptions, int valuesPosition)
        {
            PdfMatrix trs = new PdfMatrix(parentOptions.FontSize * parentOptions.HorizontalScaling
                , 0.0
                , 0.0
                , parentOptions.FontSize
                , 0
                , parentOptions.TextRise);

			int nCid = parentOptions.BuildDisk.ShowDatabase(valuesPosition);

            PdfMatrix curTflm = null;
            // When DetachMenuItem is false, FormatAssembly is saved and shifted by minus the
            // metrics at indices 3 and 4, scaled by 0.001 and the font size. The saved copy is
            // restored before the advance, so the shift affects only this glyph's origin.
            if (!parentOptions.BuildDisk.DetachMenuItem)
            {
                curTflm = new PdfMatrix(parentOptions.FormatAssembly);

                parentOptions.BuildDisk.UnregisterAssistant(valuesPosition, this.logEnabled);

                double tsW = logEnabled[3] * 0.001;
                double tyW = logEnabled[4] * 0.001;

                double tsWScaled = tsW * parentOptions.FontSize;
                double tyWScaled = tyW * parentOptions.FontSize;

                parentOptions.FormatAssembly.Translate(-tsWScaled, -tyWScaled);
            }

            PdfMatrix cTm = new PdfMatrix(parentOptions.FormatAssembly);
            cTm.Multiply(trs);

            // The first glyph of a run fixes ReduceBitmap as the glyph matrix with its translation
            // zeroed, so later glyphs in the same run contribute only their X and Y.
            if (parentOptions.RegisterProject.Count == 0)
            {
                parentOptions.ReduceBitmap = new PdfMatrix(cTm);
                parentOptions.ReduceBitmap.TX = 0.0; 
                parentOptions.ReduceBitmap.TY = 0.0; 
            }

            var dStage = new GlyphDisplayContext();
            dStage.GlyphIndex = nCid;
            dStage.X = cTm.TX;
            dStage.Y = cTm.TY;

            parentOptions.RegisterProject.Add(dStage);

			bool widthDefined = parentOptions.BuildDisk.InsertIcon(valuesPosition, this.logEnabled);
            double w0 = logEnabled[2];

            // An outline is built only when the font's partition type differs from the excluded
            // value. It is also skipped for code 32 that maps to CID 0 when ShowActivator equals
            // the fixed string. For one specific base font name the outline width passed in is
            // zero.
            if (parentOptions.BuildDisk.SplitView.SelectClient.InsertProject != PartitionType.reasonCache)
            {
                if (valuesPosition != 32 || nCid != 0 || parentOptions.BuildDisk.FindOutline.ShowActivator != StubType.CleanVector(1040))
                {
                    if (parentOptions.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == StubType.CleanVector(1073))
                    {
                        w0 = 0.0;
                    }
				    
                    this.parentFilter.CheckMenu();

				    GlyphDefinition gly = parentOptions.BuildDisk.SplitView.SelectClient.SelectMenu(nCid, parentOptions.BuildDisk, w0, this.parentFilter);

                    dStage.VectorGlyph = gly;
                }
			}

            if (parentOptions.BuildDisk.DetachMenuItem)
            {
                // The horizontal advance uses logEnabled[2] directly, not w0, so zeroing w0 above
                // does not change spacing. Example: width 500, size 12, Tc 0 and scaling 1 give an
                // advance of 6.
                double txDelta = (logEnabled[2] * 0.001 * parentOptions.FontSize + parentOptions.CharacterSpacing) * parentOptions.HorizontalScaling;
                parentOptions.FormatAssembly.Translate(txDelta, 0.0);
            }
            else
            {
                // In vertical mode the metrics are fetched again before the advance. The saved
                // matrix is then restored and moved along y by the width times 0.001 times the
                // size, plus character spacing.
                parentOptions.BuildDisk.UnregisterAssistant(valuesPosition, this.logEnabled);
                double tyDelta = logEnabled[2] * 0.001 * parentOptions.FontSize + parentOptions.CharacterSpacing;
                parentOptions.FormatAssembly = curTflm;
                parentOptions.FormatAssembly.Translate(0.0, tyDelta);
            }
		}

		/// <summary>
		/// Decides whether a marked-content properties dictionary is visible for the given target.
		/// A single group is checked directly. A membership dictionary combines the states of its
		/// groups by its P policy; a P that matches none of the four values leaves the result
		/// visible.
		/// </summary>
		internal bool SearchTextFile(PdfCosDictionary parentOptions, PdfLayerRenderTarget valuesPosition )
		{
			 bool isVisible = true;
			 if (this.lastUserData != null)
			 {
				string ocType = parentOptions.GetKeyValueAsString(PdfNames.Type, "");
				if (ocType == StubType.CleanVector(1088))
				{
					isVisible = UpdateControl(parentOptions, valuesPosition);
				}
				else if (ocType == StubType.CleanVector(1097))
				{
					PdfCosArray ocgs = parentOptions[PdfNames.OCGs] as PdfCosArray;
					// A single group dictionary given in place of an array is wrapped into a
					// one-element array, so the policy logic below handles both forms.
					if (ocgs == null)
					{
						var tmp = parentOptions[PdfNames.OCGs] as PdfCosDictionary;
						if (tmp != null)
						{
							ocgs = new PdfCosArray();
							ocgs.Add(tmp);
						}
					}
					if (ocgs != null)
					{
						bool[] multIsVisible = new bool[ocgs.Length];
						for (int i = 0; i < ocgs.Length; i++)
						{
							multIsVisible[i] = UpdateControl(ocgs[i] as PdfCosDictionary, valuesPosition);
						}

						// The four policies are AND, OR, NOR and NAND of the group states; the OR
						// policy is the default when P is absent. With an empty group list, AND
						// yields true and OR yields false.
						string p = parentOptions.GetKeyValueAsString(PdfNames.P, StubType.CleanVector(1108));
						if (p == StubType.CleanVector(1121))
						{
							isVisible = true;
							for (int i = 0; i < multIsVisible.Length; i++)
							{
								isVisible = isVisible && multIsVisible[i];
							}
						}
						else if (p == StubType.CleanVector(1108))
						{
							isVisible = false;
							for (int i = 0; i < multIsVisible.Length; i++)
							{
								isVisible = isVisible || multIsVisible[i];
							}
						}
						else if (p == StubType.CleanVector(1134))
						{
							isVisible = false;
							for (int i = 0; i < multIsVisible.Length; i++)
							{
								isVisible = isVisible || multIsVisible[i];
							}
							isVisible = !isVisible;
						}
						else if (p == StubType.CleanVector(1149))
						{
							isVisible = true;
							for (int i = 0; i < multIsVisible.Length; i++)
							{
								isVisible = isVisible && multIsVisible[i];
							}
							isVisible = !isVisible;
						}
					}
				}
			 }
			return isVisible;
		}

		/// <summary>
		/// Returns the visibility of one group for the target. The custom ViewState key gives the
		/// starting value, Usage/View overrides it, and for Print or Export targets the matching
		/// usage entry overrides that. Example: View off but Print on gives visible for Print.
		/// States other than the two recognized values leave the result unchanged.
		/// </summary>
		bool UpdateControl(PdfCosDictionary parentOptions, PdfLayerRenderTarget valuesPosition)
		{
			if (valuesPosition == PdfLayerRenderTarget.RenderAll)
			{
				return true;
			}
		
			bool isVisible = parentOptions.GetKeyValueAsString(PdfCustomNames.ViewState, "") == StubType.CleanVector(1164);
			var cfg = parentOptions[PdfNames.Usage] as PdfCosDictionary;
			if (cfg != null)
			{
				var view = cfg[PdfNames.View] as PdfCosDictionary;
				if (view != null)
				{
					string viewState = view.GetKeyValueAsString(PdfNames.ViewState, "");
					if (viewState == StubType.CleanVector(1164))
					{
						isVisible = true;
					}
					else if (viewState == StubType.CleanVector(1171))
					{
						isVisible = false;
					}
				}
				switch (valuesPosition)
				{
					case PdfLayerRenderTarget.Print:
						var print = cfg[PdfNames.Print] as PdfCosDictionary;
						if (print != null)
						{
							string printState = print.GetKeyValueAsString(PdfNames.PrintState, "") ;
							if (printState == StubType.CleanVector(1164))
							{
								isVisible = true;
							}
							else if (printState == StubType.CleanVector(1171))
							{
								isVisible = false;
							}
						}
						break;
					case PdfLayerRenderTarget.Export:
						var export = cfg[PdfNames.Export] as PdfCosDictionary;
						if (export != null)
						{
							string exportState = export.GetKeyValueAsString(PdfNames.ExportState, "");
							if (exportState == StubType.CleanVector(1164))
							{
								isVisible = true;
							}
							else if (exportState == StubType.CleanVector(1171))
							{
								isVisible = false;
							}
						}
						break;
				}
			}
			return isVisible;
		}
	}
}
