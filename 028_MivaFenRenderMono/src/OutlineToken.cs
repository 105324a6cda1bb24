/*
 * Interprets a PDF page content stream one operator at a time on top of PdfContentParser. It keeps
 * a stack of PdfRenderingGraphicsState objects, a current path and a pending clip, and hands
 * painted paths, clips, images, shadings, XObjects and shown text to delegate fields that the
 * owner assigns. HandleOperator is the single entry point: it validates the operator, updates
 * marked-content visibility, and then changes the top state, extends the path, or paints and ends
 * the path. Text showing decodes string bytes through the current font and places each glyph with
 * the text matrices, advancing by glyph widths. Fonts are cached per instance by resource name and
 * in a constructor-supplied dictionary keyed by original object number. Errors are thrown or
 * appended to a caller-owned list, depending on the error-handling mode.
 */
using System;
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Imaging;

namespace MivaFen.Render.Mono
{
	internal partial class OutlineToken : PdfContentParser
    {
		#region Fields

        private Dictionary<string, PdfColorSpace> activeColor;
		/// <summary>
		/// Per-instance font cache of PartitionToken values, keyed by a fixed prefix plus the font
		/// resource name; FreeFunction both reads and fills it.
		/// </summary>
		private Dictionary<string, Object> nameToken;
        /// <summary>
        /// Font cache supplied by the creator and keyed by a font dictionary's original object
        /// number, so instances given the same dictionary can share built fonts; FreeFunction
        /// consults it only for nonzero numbers.
        /// </summary>
        private Dictionary<Int64, Object> colorHeader;

        /// <summary>
        /// Passed as the first argument of every PdfRenderingError this parser records.
        /// </summary>
        private int sessionAvailable;
        /// <summary>
        /// Pool of graphics states released by Q; SortToolbar takes from it at the next q before
        /// allocating a new one.
        /// </summary>
        private Stack<PdfRenderingGraphicsState> childOutput;
        /// <summary>
        /// Caller-owned error list; an error is appended before any exception its mode calls for,
        /// so the list holds the failure even when parsing stops.
        /// </summary>
        private List<PdfRenderingError> versionMap;

        private bool windowPosition;
        /// <summary>
        /// Passed to GraphicSoftMask.UnregisterView and GraphicShading.BuildNetwork whenever soft
        /// masks and shadings are built.
        /// </summary>
        private int timerCount;
        /// <summary>
        /// ViewAddin tests marked-content properties only while this dictionary is non-null; when
        /// it is null, every BDC counts as visible.
        /// </summary>
        private PdfCosDictionary parentLog;
        /// <summary>
        /// Layer render target; NoneRenderTarget turns off all BDC, BMC and EMC tracking in
        /// HandleOperator, while Print or Export makes TestReference consult extra usage entries.
        /// </summary>
        private PdfLayerRenderTarget variableHandle;
        /// <summary>
        /// One visibility flag per open BDC or BMC level, pushed at the begin operator and popped
        /// at EMC.
        /// </summary>
        private Stack<bool> firstHandler;
        /// <summary>
        /// Visibility of the current marked-content level. While it is false, painting, sh, Do,
        /// inline images and text showing do nothing, but path construction and state changes still
        /// run.
        /// </summary>
        private bool queryAvailable;
        
		private string namesCount;

		/// <summary>
		/// Scratch buffer of 64 doubles that the font's RegisterResource and HideContext fill with
		/// glyph metrics; RemoveClient reads indices 2 to 4 from it.
		/// </summary>
		private double[] sessionCache;
        /// <summary>
        /// Font substitution settings handed to AddinTable whenever a font is built.
        /// </summary>
        internal PdfFontSubstitution variableCount;

        /// <summary>
        /// Current path under construction. Path operators append to it, and ViewRegistry ends it
        /// after every painting operator; it is never null after construction.
        /// </summary>
        private ExtensibleGraphicPath filterDisposed;
        /// <summary>
        /// Pending clip set by W or W*. It refers to the same object as the current path, is
        /// applied after the next painting or n operator, and is then cleared.
        /// </summary>
        private ExtensibleGraphicPath captionInstance;
        /// <summary>
        /// Fill rule for the pending clip: winding for W, even-odd for W*.
        /// </summary>
        private PdfFillMode addressLength;

        /// <summary>
        /// Clip depth: 0 in the first constructor and copied from ClipDepth in the second; exposed
        /// through SelectFunction.
        /// </summary>
        private int variableMap;
        /// <summary>
        /// Text-object counter, incremented at each BT and stamped into InsertActivator. It starts
        /// at 0, or at the given state's InsertActivator.
        /// </summary>
        private int messageCollection;

        /// <summary>
        /// Decoder context passed to PdfImageDecoder.Decode for Do images and to HandleInlineImage
        /// for BI; set through FreeSymbol.
        /// </summary>
        protected PdfImageDecoderContext previousOptions;

		/// <summary>
		/// Error-handling mode, checked at every error site, and the sites differ. Operator-level
		/// errors throw at once under both Throw modes. Resource and image errors throw at once
		/// only under ThrowExceptionForAnyErrors, and otherwise record a PdfRenderingError,
		/// throwing after recording only under IgnoreAllErrors. Defaults to
		/// IgnorePageContentErrors.
		/// </summary>
		private PdfRenderingErrorHandling rootName;

        /// <summary>
        /// Delegate callbacks that the owner assigns; each must be set before an operator that uses
        /// it arrives, since invoking a null delegate throws NullReferenceException. childReason
        /// handles S and s, previousUri handles f, F and f*, namesInitialized handles b, b*, B and
        /// B*, and logToken receives every pending clip and the text clip at ET.
        /// </summary>
        internal OptionsTable childReason;
        internal DriveEventArgs previousUri;
        internal WindowStack namesInitialized;
        internal ActivityTable logToken;
        /// <summary>
        /// currentSyncObject runs on the new top state after q, and previousNames on the new top
        /// after Q. categoryHandle and handlerPosition run after an ExtGState is applied, and
        /// currentOutput runs for sh. urlMap handles images with IsImageMask set and
        /// managerCollection all other images. filterSet handles the second XObject subtype,
        /// nameInstance PatternType 1 patterns, and containerCollection each shown string.
        /// </summary>
        internal PageScope currentSyncObject;
        internal NetworkAttribute previousNames;
        internal ConfigService currentOutput;
        internal MenuSet categoryHandle;
        internal StoreEventArgs handlerPosition;
        internal NetworkSettings managerCollection;
        internal NetworkSettings urlMap;
        internal TeltanexHelper filterSet;
        internal FunctionSettings nameInstance;
        internal IconProvider containerCollection;
        #endregion

        #region Constructors

		/// <summary>
		/// Builds a parser over raw content bytes, starting from a fresh default rendering state.
		/// The caller supplies the shared font cache, the error list and the render settings. An
		/// existing path may be passed to keep drawing into it; ReduceClient is called on it first.
		/// </summary>
		internal OutlineToken(Dictionary<Int64, Object> dataEnabled, int wrapperDisposed, List<PdfRenderingError> wrapperHandle, byte[] wrapperList, ExtensibleGraphicPath address, PdfLayerRenderTarget previousOutput, PdfCosDictionary variableID, bool timerList, int nextName)
			 : base(null, wrapperList)
		{
			namesCount = Guid.NewGuid().ToString();

            // The base class's initial state is replaced by a PdfRenderingGraphicsState, because
            // the painting and text branches cast the top of the stack to that type.
            PdfGraphicsState gs = this.graphicsState.Pop();
            this.graphicsState.Push(new PdfRenderingGraphicsState());

            if (address == null)
            {
                filterDisposed = new ExtensibleGraphicPath();
            }
            else
            {
                filterDisposed = address;
                filterDisposed.ReduceClient();
            }

			activeColor = new Dictionary<string, PdfColorSpace>();
			nameToken = new Dictionary<string, Object>();
            colorHeader = dataEnabled;

			sessionCache = new double[64];

            variableMap = 0;
            messageCollection = 0;

			// Parsing starts in IgnorePageContentErrors mode; callers change it through
			// CleanPackage before feeding operators.
			rootName = PdfRenderingErrorHandling.IgnorePageContentErrors;

            this.sessionAvailable = wrapperDisposed;
            this.versionMap = wrapperHandle;

            variableHandle = previousOutput;
            this.parentLog = variableID;
            // No marked content is open yet, so the level stack is empty and everything starts
            // visible.
            firstHandler = new Stack<bool>();
            queryAvailable = true;

            this.windowPosition = timerList;

            childOutput = new Stack<PdfRenderingGraphicsState>();

            this.timerCount = nextName;
		}

        /// <summary>
        /// Builds a parser that continues from an existing rendering state, carrying over its clip
        /// depth and text-object counter; otherwise it is set up like the first constructor.
        /// </summary>
        internal OutlineToken(PdfRenderingGraphicsState dataEnabled, Dictionary<Int64, Object> wrapperDisposed, int wrapperHandle, List<PdfRenderingError> wrapperList, byte[] address, ExtensibleGraphicPath previousOutput, PdfLayerRenderTarget variableID, PdfCosDictionary timerList, bool nextName, int fontToken)
            : base(null, dataEnabled, address)
        {
            // Created before anything else because SortToolbar, called just below, reads this
            // pool.
            childOutput = new Stack<PdfRenderingGraphicsState>();

            namesCount = Guid.NewGuid().ToString();

            PdfGraphicsState gs = this.graphicsState.Pop();
            // Pushes a separate object filled from dataEnabled by UpdateFromGraphicsState, so the
            // caller's instance itself is never on this parser's stack.
            this.graphicsState.Push(SortToolbar(dataEnabled));

            if (previousOutput == null)
            {
                filterDisposed = new ExtensibleGraphicPath();
            }
            else
            {
                filterDisposed = previousOutput;
                filterDisposed.ReduceClient();
            }

            activeColor = new Dictionary<string, PdfColorSpace>();
            nameToken = new Dictionary<string, Object>();
            colorHeader = wrapperDisposed;

            sessionCache = new double[64];

            // Continuing the caller's clip depth and counter keeps BT numbering increasing across
            // nested parsers instead of restarting at 1.
            variableMap = dataEnabled.ClipDepth;
            messageCollection = dataEnabled.InsertActivator;

            rootName = PdfRenderingErrorHandling.IgnorePageContentErrors;

            this.sessionAvailable = wrapperHandle;
            this.versionMap = wrapperList;

            variableHandle = variableID;
            this.parentLog = timerList;
            firstHandler = new Stack<bool>();
            queryAvailable = true;

            this.windowPosition = nextName;

            this.timerCount = fontToken;
        }

        #endregion

        #region Properties
        
		/// <summary>
		/// Clip depth fixed at construction: 0, or the given state's ClipDepth.
		/// </summary>
		internal int SelectFunction
		{
			get
			{
				return variableMap;
			}
			set
			{
				variableMap = value;
			}
		}

		/// <summary>
		/// Current text-object count; after parsing it equals the starting value plus the number of
		/// BT operators seen.
		/// </summary>
		internal int EditFunction
		{
			get
			{
				return messageCollection;
			}
			set
			{
				messageCollection = value;
			}
		}

		/// <summary>
		/// Decoder context applied to every image this parser decodes; set it before parsing
		/// content with images.
		/// </summary>
		internal PdfImageDecoderContext FreeSymbol
		{
			get
			{
				return previousOptions;
			}
			set
			{
				previousOptions = value;
			}
		}

		/// <summary>
		/// Error-handling mode for the rest of the parse; change it before calling HandleOperator
		/// so it applies from the first error.
		/// </summary>
		internal PdfRenderingErrorHandling CleanPackage
		{
			get
			{
				return rootName;
			}
			set
			{
				rootName = value;
			}
		}

        #endregion

        /// <summary>
        /// Returns a state for a new nesting level. It reuses one pooled by Q when available,
        /// otherwise allocates, then fills it from dataEnabled with UpdateFromGraphicsState. For
        /// example, after q, Q, q the second q gets back the very object the Q released.
        /// </summary>
        private PdfRenderingGraphicsState SortToolbar(PdfRenderingGraphicsState dataEnabled)
        {
            PdfRenderingGraphicsState result;

            if (childOutput.Count == 0)
            {
                result = new PdfRenderingGraphicsState();
            }
            else
            {
                result = childOutput.Pop();
            }

            result.UpdateFromGraphicsState(dataEnabled);

            return result;
        }


        /// <summary>
        /// Ends the current path after a painting or n operator by dropping any pending clip
        /// reference and calling UpdateDialog on the path object; the path stays the same instance.
        /// </summary>
        private void ViewRegistry()
        {
            captionInstance = null;
            filterDisposed.UpdateDialog();
        }

        #region ContentParser Members


		/// <summary>
		/// Dispatches one parsed operator. Numeric operands are read from index 1 upward, and
		/// doubleOperands[0] appears only in the validation message; names, arrays and strings come
		/// from objectOperands[0]. The marked-content operators are handled in a first if-chain and
		/// then pass through the second chain without matching any branch.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            // An operator whose operands fail IsValidOperator never reaches the handlers below; it
            // is either thrown or recorded, and then the method returns.
            if (this.IsValidOperator(op, doubleOperands, objectOperands) == false)
            {
                string message = String.Format(VectorProvider.FreeRegistry(1), op, doubleOperands[0], objectOperands.Count);
                // Both Throw modes stop at once without recording. Every other mode records the
                // error, and IgnorePageContentErrors and IgnoreAllErrors then throw anyway, so
                // only the remaining modes return quietly.
                if ((rootName == PdfRenderingErrorHandling.ThrowException) || (rootName == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors))
                {
                    throw (new PdfInvalidPageContentException(message));
                }
                else
                {
                    PdfRenderingError rendError = new PdfRenderingError(sessionAvailable, PdfRenderingErrorType.InvalidPageContentOperator, message);
                    versionMap.Add(rendError);

                    if ((rootName == PdfRenderingErrorHandling.IgnorePageContentErrors) || (rootName == PdfRenderingErrorHandling.IgnoreAllErrors))
                    {
                        throw(new PdfInvalidPageContentException(rendError.Message));
                    }
                    else
                    {
                    }
                }

                return;
            }

			// A BDC gets its own visibility test only when it has at least two operands, its tag
			// equals FreeRegistry(211), and its second operand names an existing property
			// resource. Any other BDC keeps testValue true and so inherits the enclosing
			// visibility.
			if (op == PdfContentStreamOperatorType.BDC)
			{
                if (variableHandle != PdfLayerRenderTarget.NoneRenderTarget)
                {
                    bool testValue = true;

                    if (objectOperands.Count > 1)
                    {
                        PdfCosName ocgName = objectOperands[0] as PdfCosName;

                        if (ocgName != null)
                        {
                            if (ocgName.Value == VectorProvider.FreeRegistry(211))
                            {
                                PdfCosName propertyName = objectOperands[1] as PdfCosName;
                                if (propertyName != null)
                                {
                                    PdfCosDictionary markedContentProperty = (this.context as PdfContentStreamContainer).GetPropertyResource(propertyName);
                                    if (markedContentProperty != null)
                                    {
                                        testValue = this.ViewAddin(markedContentProperty, variableHandle);
                                    }
                                }
                            }
                        }
                    }

                    // Visibility is ANDed with the enclosing level, so content inside a hidden
                    // level stays hidden even when its own test passes: false & true gives false.
                    queryAvailable = testValue & queryAvailable;
                    firstHandler.Push(queryAvailable);
                }
                else
                {
                }
            }
            else if (op == PdfContentStreamOperatorType.BMC)
            {
                if (variableHandle != PdfLayerRenderTarget.NoneRenderTarget)
                {
                    // BMC carries no properties, so it repeats the enclosing level's flag, or true
                    // at top level.
                    bool testValue = firstHandler.Count > 0 ? firstHandler.Peek() : true;
                    firstHandler.Push(testValue);
                }
                
            }
            else if (op == PdfContentStreamOperatorType.EMC)
            {
                if (variableHandle != PdfLayerRenderTarget.NoneRenderTarget)
                {
                    // An EMC with no open level is tolerated. Visibility then falls back to the
                    // new top flag, or to true once the stack is empty.
                    if (firstHandler.Count > 0)
                    {
                        bool x = firstHandler.Pop();
                    }
                    queryAvailable = firstHandler.Count > 0 ? firstHandler.Peek() : true;
                }
            }


            // q and qq both push a new level built from a copy of the current top.
            if ((op == PdfContentStreamOperatorType.q) || (op == PdfContentStreamOperatorType.qq))
            {
                PdfGraphicsState gs = this.graphicsState.Peek();
                this.graphicsState.Push(SortToolbar(gs as PdfRenderingGraphicsState));


                //fine tuning. PdfColorSpaces can be shared between the previous and the new graphics state, so be sure that any contained pattern is not disposed when one of the two is disposed.
                this.currentSyncObject(this.graphicsState.Peek() as PdfRenderingGraphicsState);
            }
            else if (op == PdfContentStreamOperatorType.Q)
            {
                captionInstance = null;

                // The bottom state is never popped; a Q with only one state left is reported under
                // the mode rules instead.
                if (this.graphicsState.Count > 1)
                {
                    // gs and rs are the same object, which goes into the pool for the next q;
                    // previousNames then receives the state that is now on top.
                    PdfGraphicsState gs = this.graphicsState.Peek();

                    PdfGraphicsState rs = this.graphicsState.Pop();
                    this.childOutput.Push(gs as PdfRenderingGraphicsState);
                    gs = this.graphicsState.Peek();

                    //update gs.clipPath
                    this.previousNames(gs as PdfRenderingGraphicsState);
                }
                else
                {
                    if ((rootName == PdfRenderingErrorHandling.ThrowException) || (rootName == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors))
                    {
                        throw (new PdfInvalidPageContentException(VectorProvider.FreeRegistry(218)));
                    }
                    else
                    {
                        PdfRenderingError rendError = new PdfRenderingError(sessionAvailable, PdfRenderingErrorType.TooManyGraphicsStateRestores, VectorProvider.FreeRegistry(218));
                        versionMap.Add(rendError);

                        if ((rootName == PdfRenderingErrorHandling.IgnorePageContentErrors) || (rootName == PdfRenderingErrorHandling.IgnoreAllErrors))
                        {
                            throw (new PdfInvalidPageContentException(rendError.Message));
                        }
                        else
                        {
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.gs)
            {
                // Applies the named ExtGState resource directly to the current top state.
                PdfCosName gsName = objectOperands[0] as PdfCosName;

                this.ConnectContext(gsName, graphicsState.Peek());
            }
            else if (op == PdfContentStreamOperatorType.CS)
            {
                PdfCosName csName = objectOperands[0] as PdfCosName;

                this.ConnectDomain(csName);
            }
            else if (op == PdfContentStreamOperatorType.cs)
            {
                PdfCosName csName = objectOperands[0] as PdfCosName;
                
                this.ListPane(csName);
            }
            else if (op == PdfContentStreamOperatorType.SC)
            {
                //scn definition
                PdfGraphicsState pdfRGS = this.graphicsState.Peek();
                // Copies as many operands as the current stroke space has components, starting at
                // operand index 1; with DeviceRGB that is operands 1 to 3.
                double[] colorVals = new double[pdfRGS.StrokeColorSpace.ColorComponentCount];
                System.Array.Copy(doubleOperands, 1, colorVals, 0, colorVals.Length);
                pdfRGS.StrokeColor = colorVals;
            }
            else if (op == PdfContentStreamOperatorType.SCN)
            {
                //scn definition
                PdfGraphicsState pdfRGS = this.graphicsState.Peek();
                
                // SCN is ignored while no stroke colour space is set.
                if (pdfRGS.StrokeColorSpace != null)
                {
                    if (pdfRGS.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        // For a Pattern space, the first object operand names the pattern resource
                        // and is stored as the colour space ID. The resource's PatternType selects
                        // the handling: 1 goes to nameInstance, 2 becomes a GraphicPattern
                        // carrying a shading, and a missing or other value does nothing.
                        pdfRGS.StrokeColorSpaceID = objectOperands[0].ToString();
                        PdfCosDictionary patternDict = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);

                        if (patternDict != null)
                        {
                            int patternType = (int)patternDict.GetKeyValueAsNumber(PdfNames.PatternType, 0);

                            if (patternType == 1)
                            {
                                // PaintType defaults to 1 when absent. Only PaintType 2 takes
                                // colour operands, and exactly four are copied whatever the
                                // underlying space.
                                if ((int)(patternDict.GetKeyValueAsNumber(PdfNames.PaintType, 1)) == 2) // uncolored pattern
                                {
                                    double[] colorVals = new double[4];
                                    System.Array.Copy(doubleOperands, 1, colorVals, 0, colorVals.Length);
                                    pdfRGS.StrokeColor = colorVals;
                                }

                                // The last argument is true for stroke here and false in the
                                // matching scn branch.
                                this.nameInstance(patternDict, pdfRGS as PdfRenderingGraphicsState, true);
                            }
                            else if (patternType == 2)
                            {
                                (pdfRGS as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
                                (pdfRGS as PdfRenderingGraphicsState).StrokePattern.Shading = this.EditServer(pdfRGS, patternDict);
                            }
                        }
                    }
                    else
                    {
                        double[] colorVals = new double[pdfRGS.StrokeColorSpace.ColorComponentCount];
                        System.Array.Copy(doubleOperands, 1, colorVals, 0, colorVals.Length);
                        pdfRGS.StrokeColor = colorVals;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.sc)
            {
                //scn definition
                PdfGraphicsState pdfRGS = this.graphicsState.Peek();
                // Fill counterpart of SC, sized by the fill colour space's component count.
                double[] colorVals = new double[pdfRGS.FillColorSpace.ColorComponentCount];
                System.Array.Copy(doubleOperands, 1, colorVals, 0, colorVals.Length);
                pdfRGS.FillColor = colorVals;
            }
            else if (op == PdfContentStreamOperatorType.scn)
            {
                //scn definition
                PdfGraphicsState pdfRGS = this.graphicsState.Peek();

                // Fill counterpart of SCN, following the same pattern rules and writing FillColor,
                // FillPattern and FillColorSpaceID.
                if (pdfRGS.FillColorSpace != null)
                {
                    if (pdfRGS.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        pdfRGS.FillColorSpaceID = objectOperands[0].ToString();
                        PdfCosDictionary patternDict = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);

                        if (patternDict != null)
                        {
                            int patternType = (int)patternDict.GetKeyValueAsNumber(PdfNames.PatternType, 0);

                            if (patternType == 1)
                            {
                                if ((int)(patternDict.GetKeyValueAsNumber(PdfNames.PaintType, 1)) == 2) // uncolored pattern
                                {
                                    double[] colorVals = new double[4];
                                    System.Array.Copy(doubleOperands, 1, colorVals, 0, colorVals.Length);
                                    pdfRGS.FillColor = colorVals;
                                }

                                this.nameInstance(patternDict, pdfRGS as PdfRenderingGraphicsState, false);
                            }
                            else if (patternType == 2)
                            {
                                (pdfRGS as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
                                (pdfRGS as PdfRenderingGraphicsState).FillPattern.Shading = this.EditServer(pdfRGS, patternDict);
                            }
                        }
                    }
                    else
                    {
                        double[] colorVals = new double[pdfRGS.FillColorSpace.ColorComponentCount];
                        System.Array.Copy(doubleOperands, 1, colorVals, 0, colorVals.Length);
                        pdfRGS.FillColor = colorVals;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.RG)
            {
                // DeviceRGB is set as the stroke space before the component count is read, so the
                // count comes from the new space rather than the previous one.
                this.ConnectDomain(PdfNames.DeviceRGB);

                PdfGraphicsState pdfRGS = this.graphicsState.Peek();
                double[] colorVals = new double[pdfRGS.StrokeColorSpace.ColorComponentCount];
                System.Array.Copy(doubleOperands, 1, colorVals, 0, colorVals.Length);
                pdfRGS.StrokeColor = colorVals;
            }
            else if (op == PdfContentStreamOperatorType.rg)
            {
                // Same order as RG on the fill side: select DeviceRGB, then size the colour array
                // from it.
                this.ListPane(PdfNames.DeviceRGB);

                PdfGraphicsState pdfRGS = this.graphicsState.Peek();
                double[] colorVals = new double[pdfRGS.FillColorSpace.ColorComponentCount];
                System.Array.Copy(doubleOperands, 1, colorVals, 0, colorVals.Length);
                pdfRGS.FillColor = colorVals;
            }
            else if (op == PdfContentStreamOperatorType.K)
            {
                // Same steps as RG with DeviceCMYK, so four operands are copied.
                this.ConnectDomain(PdfNames.DeviceCMYK);

                PdfGraphicsState pdfRGS = this.graphicsState.Peek();
                double[] colorVals = new double[pdfRGS.StrokeColorSpace.ColorComponentCount];
                System.Array.Copy(doubleOperands, 1, colorVals, 0, colorVals.Length);
                pdfRGS.StrokeColor = colorVals;
            }
            else if (op == PdfContentStreamOperatorType.k)
            {
                this.ListPane(PdfNames.DeviceCMYK);

                PdfGraphicsState pdfRGS = this.graphicsState.Peek();
                double[] colorVals = new double[pdfRGS.FillColorSpace.ColorComponentCount];
                System.Array.Copy(doubleOperands, 1, colorVals, 0, colorVals.Length);
                pdfRGS.FillColor = colorVals;
            }
            else if (op == PdfContentStreamOperatorType.G)
            {
                // Same steps as RG with DeviceGray, copying a single operand.
                this.ConnectDomain(PdfNames.DeviceGray);

                PdfGraphicsState pdfRGS = this.graphicsState.Peek();
                double[] colorVals = new double[pdfRGS.StrokeColorSpace.ColorComponentCount];
                System.Array.Copy(doubleOperands, 1, colorVals, 0, colorVals.Length);
                pdfRGS.StrokeColor = colorVals;
            }
            else if (op == PdfContentStreamOperatorType.g)
            {
                this.ListPane(PdfNames.DeviceGray);

                PdfGraphicsState pdfRGS = this.graphicsState.Peek();
                double[] colorVals = new double[pdfRGS.FillColorSpace.ColorComponentCount];
                System.Array.Copy(doubleOperands, 1, colorVals, 0, colorVals.Length);
                pdfRGS.FillColor = colorVals;
            }
            else if (op == PdfContentStreamOperatorType.cm) // concatenate matrix to ctm.
            {
                // Operands 1 to 6 form the matrix, which is multiplied into the top state's CTM in
                // place; the change lasts until Q pops that state.
                PdfMatrix tempCTM = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3],
                    doubleOperands[4], doubleOperands[5], doubleOperands[6]);

                this.graphicsState.Peek().CTM.Multiply(tempCTM, false);
            }
            else if (op == PdfContentStreamOperatorType.m) // moveTo
            {
                // m, l, c, v and y forward their coordinates to the current path; nothing is drawn
                // until a painting operator arrives.
                filterDisposed.SelectMenu(doubleOperands[1], doubleOperands[2]);
            }
            else if (op == PdfContentStreamOperatorType.l) // lineTo
            {
                filterDisposed.SortEditor(doubleOperands[1], doubleOperands[2]);
            }
            else if (op == PdfContentStreamOperatorType.re) // rectangle
            {
                //rectangles are available only for moveTo, LineTo and ClosePath
                double x = doubleOperands[1];
                // For re 10 20 100 50 the corners are (10,20), (110,20), (110,70) and (10,70).
                // After the subpath is closed, SelectNode is called with the start corner again.
                double y = doubleOperands[2];
                double w = doubleOperands[3];
                double h = doubleOperands[4];

                filterDisposed.SelectMenu(x, y);
                filterDisposed.SortEditor(x + w, y);
                filterDisposed.SortEditor(x + w, y + h);
                filterDisposed.SortEditor(x, y + h);
                filterDisposed.CopyNetwork();
                filterDisposed.SelectNode(x, y);
            }
            else if (op == PdfContentStreamOperatorType.c) // curveTo
            {
                filterDisposed.EnableMenu(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4],
					doubleOperands[5], doubleOperands[6]);
            }
            else if (op == PdfContentStreamOperatorType.v)
            {
                filterDisposed.ToggleAction(doubleOperands[1], doubleOperands[2],
					doubleOperands[3], doubleOperands[4]);
            }
            else if (op == PdfContentStreamOperatorType.y)
            {
                filterDisposed.EditProcess(doubleOperands[1], doubleOperands[2],
					doubleOperands[3], doubleOperands[4]);
            }

            else if (op == PdfContentStreamOperatorType.h) // close path
            {
                filterDisposed.CopyNetwork();
            }
            else if (op == PdfContentStreamOperatorType.n) // endPath, no filling or stroking
            {
                // n paints nothing but still applies a pending clip, so W followed by n sets a
                // clip without drawing.
                if(captionInstance != null)
                {
                    this.logToken(captionInstance, (PdfRenderingGraphicsState)this.graphicsState.Peek(), addressLength, false);
                    captionInstance = null;
                }

                ViewRegistry();
            }
            else if (op == PdfContentStreamOperatorType.w)
            {
                graphicsState.Peek().LineWidth = doubleOperands[1];
            }
			else if (op == PdfContentStreamOperatorType.j)
			{
				// The operand is truncated to int before the enum cast, so 1.0 selects enum value
				// 1.
				graphicsState.Peek().LineJoin = (PdfLineJoin)((int)doubleOperands[1]);
			}
			else if (op == PdfContentStreamOperatorType.J)
			{
				graphicsState.Peek().LineCap = (PdfLineCap)((int)doubleOperands[1]);
			}
			else if (op == PdfContentStreamOperatorType.d)
			{
				PdfGraphicsState gs = graphicsState.Peek();
				gs.DashPhase = doubleOperands[1];
				// The dash array operand is converted to doubles by MenuToken.FreeRegistry; the
				// phase comes from the numeric operand.
				gs.DashPattern = MenuToken.FreeRegistry(objectOperands[0] as PdfCosArray);
			}
            else if (op == PdfContentStreamOperatorType.S)
            {
                // Hidden content skips both painting and the pending clip. ViewRegistry still
                // runs, though, so a hidden path is ended like a painted one.
                if (queryAvailable)
                {
                    this.childReason(filterDisposed, (PdfRenderingGraphicsState)this.graphicsState.Peek(), false);

                    if (captionInstance != null)
                    {
                        // The clip is applied after painting, so it limits later drawing but not
                        // the path just painted.
                        this.logToken(captionInstance, (PdfRenderingGraphicsState)this.graphicsState.Peek(), addressLength, false);
                        captionInstance = null;
                    }
                }


                ViewRegistry();
            }
            else if (op == PdfContentStreamOperatorType.s)
            {
                if (queryAvailable)
                {
                    // s closes the current subpath before stroking; otherwise it matches S.
                    filterDisposed.CopyNetwork();
                    this.childReason(filterDisposed, (PdfRenderingGraphicsState)this.graphicsState.Peek(), false);

                    if (captionInstance != null)
                    {
                        this.logToken(captionInstance, (PdfRenderingGraphicsState)this.graphicsState.Peek(), addressLength, false);
                        captionInstance = null;
                    }
                }

                ViewRegistry();
            }
            else if ((op == PdfContentStreamOperatorType.f) || (op == PdfContentStreamOperatorType.F))
            {
                if (queryAvailable)
                {
                    // f and F share the winding rule; f* below differs only in using even-odd.
                    this.previousUri(filterDisposed, (PdfRenderingGraphicsState)this.graphicsState.Peek(), PdfFillMode.Winding, false);

                    if (captionInstance != null)
                    {
                        this.logToken(captionInstance, (PdfRenderingGraphicsState)this.graphicsState.Peek(), addressLength, false);
                        captionInstance = null;
                    }
                }

                ViewRegistry();
            }
            else if (op == PdfContentStreamOperatorType.f_star)
            {
                if (queryAvailable)
                {
                    this.previousUri(filterDisposed, (PdfRenderingGraphicsState)this.graphicsState.Peek(), PdfFillMode.EvenOdd, false);

                    if (captionInstance != null)
                    {
                        this.logToken(captionInstance, (PdfRenderingGraphicsState)this.graphicsState.Peek(), addressLength, false);
                        captionInstance = null;
                    }
                }
                ViewRegistry();
            }
            else if (op == PdfContentStreamOperatorType.b)
            {
                if (queryAvailable)
                {
                    // b and b* close the subpath, then fill and stroke through namesInitialized. B
                    // and B* do the same without closing.
                    filterDisposed.CopyNetwork();
                    this.namesInitialized(filterDisposed, (PdfRenderingGraphicsState)this.graphicsState.Peek(), PdfFillMode.Winding, false);

                    if (captionInstance != null)
                    {
                        this.logToken(captionInstance, (PdfRenderingGraphicsState)this.graphicsState.Peek(), addressLength, false);
                        captionInstance = null;
                    }
                }

                ViewRegistry();
            }
            else if (op == PdfContentStreamOperatorType.b_star)
            {
                if (queryAvailable)
                {
                    filterDisposed.CopyNetwork();
                    this.namesInitialized(filterDisposed, (PdfRenderingGraphicsState)this.graphicsState.Peek(), PdfFillMode.EvenOdd, false);

                    if (captionInstance != null)
                    {
                        this.logToken(captionInstance, (PdfRenderingGraphicsState)this.graphicsState.Peek(), addressLength, false);
                        captionInstance = null;
                    }
                }

                ViewRegistry();
            }
            else if (op == PdfContentStreamOperatorType.B)
            {
                if (queryAvailable)
                {
                    this.namesInitialized(filterDisposed, (PdfRenderingGraphicsState)this.graphicsState.Peek(), PdfFillMode.Winding, false);

                    if (captionInstance != null)
                    {
                        this.logToken(captionInstance, (PdfRenderingGraphicsState)this.graphicsState.Peek(), addressLength, false);
                        captionInstance = null;
                    }
                }

                ViewRegistry();
            }
            else if (op == PdfContentStreamOperatorType.B_star)
            {
                if (queryAvailable)
                {
                    this.namesInitialized(filterDisposed, (PdfRenderingGraphicsState)this.graphicsState.Peek(), PdfFillMode.EvenOdd, false);

                    if (captionInstance != null)
                    {
                        this.logToken(captionInstance, (PdfRenderingGraphicsState)this.graphicsState.Peek(), addressLength, false);
                        captionInstance = null;
                    }
                }

                ViewRegistry();
            }
            else if (op == PdfContentStreamOperatorType.W)
            {
                // A path of exactly two points whose first operator code is 0 sets no clip. The
                // method returns and leaves any earlier pending clip untouched.
                if (filterDisposed.PointsCount == 2)
                {
                    if (filterDisposed.Operators[filterDisposed.OperatorsStart] == 0)
                    {
                        return;
                    }
                }

                // The clip keeps a reference to the current path object itself and waits for the
                // next painting or n operator.
                captionInstance = filterDisposed;
                addressLength = PdfFillMode.Winding;
            }
            else if (op == PdfContentStreamOperatorType.W_star)
            {
                if (filterDisposed.PointsCount == 2)
                {
                    if (filterDisposed.Operators[filterDisposed.OperatorsStart] == 0)
                    {
                        return;
                    }
                }

                captionInstance = filterDisposed;
                addressLength = PdfFillMode.EvenOdd;
            }
            else if (op == PdfContentStreamOperatorType.sh)
            {
                // sh looks the shading resource up by name and paints it with the current state;
                // it does nothing while hidden.
                if (queryAvailable)
                {
                    PdfCosName patternResourceName = objectOperands[0] as PdfCosName;
                    GraphicShading shading = this.EditServer(this.graphicsState.Peek(), patternResourceName);
                    this.currentOutput(shading, (PdfRenderingGraphicsState)this.graphicsState.Peek());
                }
            }
			else if (op == PdfContentStreamOperatorType.Do)
			{
					// Do is skipped entirely while hidden, before the resource lookup, so missing
					// resources inside hidden content are not reported.
					if (queryAvailable == false)
					{
						return;
					}

					PdfCosName xobjResourceName = objectOperands[0] as PdfCosName;
					PdfCosObject xobjResourceObject = (this.context as PdfContentStreamContainer).GetXObjectResource(xobjResourceName);

					// Missing resource: only ThrowExceptionForAnyErrors throws at once. The other
					// listed modes record a MissingObject error, IgnoreAllErrors then throws, and
					// the rest return.
					if (xobjResourceObject == null)
					{
                        switch (rootName)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw (new PdfInvalidDataException(VectorProvider.FreeRegistry(348) + xobjResourceName.Value + VectorProvider.FreeRegistry(565)));
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                PdfRenderingError rendError = new PdfRenderingError(sessionAvailable, PdfRenderingErrorType.MissingObject, VectorProvider.FreeRegistry(348) + xobjResourceName.Value + VectorProvider.FreeRegistry(565));
                                versionMap.Add(rendError);

                                if (rootName == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw (new PdfInvalidDataException(rendError.Message));
                                }
                                else
                                {
                                }

                                break;
                        }

                        return;
					}

					PdfCosStream xobjStream = xobjResourceObject as PdfCosStream;

					// The resource exists but is not a stream: the same mode rules apply, with
					// InvalidObjectType.
					if (xobjStream == null)
					{
                        switch (rootName)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw (new PdfInvalidDataException(VectorProvider.FreeRegistry(348) + xobjResourceName.Value + VectorProvider.FreeRegistry(365)));
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                PdfRenderingError rendError = new PdfRenderingError(sessionAvailable, PdfRenderingErrorType.InvalidObjectType, VectorProvider.FreeRegistry(348) + xobjResourceName.Value + VectorProvider.FreeRegistry(365));
                                versionMap.Add(rendError);

                                if (rootName == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw (new PdfInvalidDataException(rendError.Message));
                                }
                                else
                                {
                                }

                                break;
                        }

                        return;
					}
                    
					// Null or zero-length stream data records MissingImageData under the same mode
					// rules.
					if ((xobjStream.InternalStream == null) || (xobjStream.InternalStream.Length == 0))
					{
                        switch (rootName)
						{
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw (new PdfInvalidDataException(VectorProvider.FreeRegistry(412) + xobjResourceName.Value));
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                PdfRenderingError rendError = new PdfRenderingError(sessionAvailable, PdfRenderingErrorType.MissingImageData, VectorProvider.FreeRegistry(412) + xobjResourceName.Value);
                                versionMap.Add(rendError);

								if (rootName == PdfRenderingErrorHandling.IgnoreAllErrors)
								{
									throw(new PdfInvalidDataException(rendError.Message));
								}
								else
								{
								}

                                break;
                        }
					}

					// An XObject without a Subtype name is ignored silently.
					PdfCosName subtype = xobjStream[PdfNames.Subtype] as PdfCosName;

					if (subtype == null)
					{
						return;
					}
					else if (subtype.Value == VectorProvider.FreeRegistry(463))
					{
						// Decoded images flagged IsImageMask go to urlMap and the others to
						// managerCollection. A null image, or one with a null ImageStream, is
						// reported as MissingImageData.
						PdfVisualImage image = PdfImageDecoder.Decode(xobjStream, true, true, false, previousOptions);
						if ((image != null) && (image.ImageStream != null))
						{
							if (image.IsImageMask == true)
							{
								this.urlMap(new GraphicImage(new ImageRenderingSurface(image, true)), (PdfRenderingGraphicsState)this.graphicsState.Peek());
							}
							else
							{
								this.managerCollection(new GraphicImage(new ImageRenderingSurface(image, false)), (PdfRenderingGraphicsState)this.graphicsState.Peek());
							}
						}
						else
						{
                            switch (rootName)
							{
                                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw (new PdfInvalidDataException(VectorProvider.FreeRegistry(476) + xobjResourceName.Value + VectorProvider.FreeRegistry(511)));
                                case PdfRenderingErrorHandling.ThrowException:
                                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case PdfRenderingErrorHandling.IgnoreAllErrors:
                                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                    PdfRenderingError rendError = new PdfRenderingError(sessionAvailable, PdfRenderingErrorType.MissingImageData, VectorProvider.FreeRegistry(476) + xobjResourceName.Value + VectorProvider.FreeRegistry(511));
                                    versionMap.Add(rendError);

									if (rootName == PdfRenderingErrorHandling.IgnoreAllErrors)
									{
										throw(new PdfInvalidDataException(rendError.Message));
									}
									else
									{
									}

                                    break;
                            }
						}
					}
					else if (subtype.Value == VectorProvider.FreeRegistry(554))
					{
						// Parent points at the current container for the length of the filterSet
						// call and is set to null afterwards.
						xobjStream[PdfNames.Parent] = (this.context as PdfContentStreamContainer).ContentStreamContainer;

						this.filterSet(xobjStream, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);

						//restore original parent
						xobjStream[PdfNames.Parent] = null;
					}
            }
			else if (op == PdfContentStreamOperatorType.BI)
			{
                // Inline image data is read whether visible or not; when hidden the parser then
                // returns early.
                PdfVisualImage imageXObj = this.HandleInlineImage(this.context as PdfContentStreamContainer, null, true, previousOptions);
                if (queryAvailable == false)
                {
                    return;
                }

                // A null image and an image with no ImageStream are reported with the same message
                // and the same mode rules.
                if (imageXObj != null)
                {
                    if (imageXObj.ImageStream != null)
                    {
                        if (imageXObj.IsImageMask == true)
						{
							this.urlMap(new GraphicImage(new ImageRenderingSurface(imageXObj, true)), (PdfRenderingGraphicsState)this.graphicsState.Peek());
						}
						else
						{
							this.managerCollection(new GraphicImage(new ImageRenderingSurface(imageXObj, false)), (PdfRenderingGraphicsState)this.graphicsState.Peek());
						}
                    }
                    else
                    {
                        switch (rootName)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw (new PdfInvalidDataException(VectorProvider.FreeRegistry(604)));
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                PdfRenderingError rendError = new PdfRenderingError(sessionAvailable, PdfRenderingErrorType.MissingImageData, VectorProvider.FreeRegistry(604));
                                versionMap.Add(rendError);

                                if (rootName == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw (new PdfInvalidDataException(rendError.Message));
                                }
                                else
                                {
                                }

                                break;
                        }
                    }
                }
                else
                {
                    switch (rootName)
                    {
                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                            throw (new PdfInvalidDataException(VectorProvider.FreeRegistry(604)));
                        case PdfRenderingErrorHandling.ThrowException:
                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                            PdfRenderingError rendError = new PdfRenderingError(sessionAvailable, PdfRenderingErrorType.MissingImageData, VectorProvider.FreeRegistry(604));
                            versionMap.Add(rendError);

                            if (rootName == PdfRenderingErrorHandling.IgnoreAllErrors)
                            {
                                throw (new PdfInvalidDataException(rendError.Message));
                            }
                            else
                            {
                            }

                            break;
                    }
                }
			}
			else if (op == PdfContentStreamOperatorType.BT)
			{
                // Each BT takes the next counter value; the third BT of a parser that started at 0
                // stamps 3. Tm and Tlm reset to identity and share one matrix object until Tm, Td,
                // TD or T* gives Tm its own copy. CleanMenu is the separate matrix that glyph
                // placement advances.
                PdfRenderingGraphicsState rStateBDoc = (PdfRenderingGraphicsState)this.graphicsState.Peek();
				messageCollection++;
				rStateBDoc.InsertActivator = messageCollection;
				rStateBDoc.Tm = new PdfMatrix();
				rStateBDoc.Tlm = rStateBDoc.Tm;

				//ext functionality
				rStateBDoc.CleanMenu = new PdfMatrix();
			}
			else if (op == PdfContentStreamOperatorType.ET)
			{
				PdfRenderingGraphicsState rStateEDoc = (PdfRenderingGraphicsState)this.graphicsState.Peek();

                // A JoinProject path left on the state is passed to logToken at ET with the
                // even-odd rule and true as the last argument, then cleared so the next text
                // object starts without one.
                if (rStateEDoc.JoinProject != null)
                {
                    this.logToken(rStateEDoc.JoinProject, rStateEDoc, PdfFillMode.EvenOdd, true);
                    rStateEDoc.JoinProject = null;
                }
			}
			else if (op == PdfContentStreamOperatorType.Tm)
			{
				// Tm and Tlm both take the new matrix object. CleanMenu gets its own copy, so
				// glyph advances never move the line matrix.
				PdfMatrix tm = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3],
					doubleOperands[4], doubleOperands[5], doubleOperands[6]);

				PdfRenderingGraphicsState rState = (PdfRenderingGraphicsState)this.graphicsState.Peek();
				rState.Tm = tm;
				rState.Tlm = tm;

				//ext functionality
				rState.CleanMenu = new PdfMatrix(tm);
			}
			else if (op == PdfContentStreamOperatorType.Tr)
			{
				this.graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)((int)doubleOperands[1]);
			}
			else if (op == PdfContentStreamOperatorType.Tz)
			{
				// Tz is a percentage stored as a factor: 100 gives 1.0 and 50 gives 0.5.
				this.graphicsState.Peek().HorizontalScaling = doubleOperands[1]/100.0;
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
				PdfRenderingGraphicsState rState = (PdfRenderingGraphicsState)this.graphicsState.Peek();

				// Translates the line matrix in place, then copies it into Tm and CleanMenu, so
				// the next glyph starts at the new line origin.
				rState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
				rState.Tm = new PdfMatrix(rState.Tlm);

				//ext functionality
				rState.CleanMenu = new PdfMatrix(rState.Tlm);
			}
			else if (op == PdfContentStreamOperatorType.TD)
			{
				PdfRenderingGraphicsState rState = (PdfRenderingGraphicsState)this.graphicsState.Peek();

				// TD also sets the leading to the negated vertical offset: TD 0 -14 gives leading
				// 14, which a later T* uses.
				rState.TextLeading = -doubleOperands[2];
				rState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
				rState.Tm = new PdfMatrix(rState.Tlm);

				//ext functionality
				rState.CleanMenu = new PdfMatrix(rState.Tlm);
			}
			else if (op == PdfContentStreamOperatorType.T_star) // text line feed
			{
				PdfRenderingGraphicsState rState = (PdfRenderingGraphicsState)this.graphicsState.Peek();

				// Moves down by the leading: with leading 14, Tlm is translated by (0, -14).
				rState.Tlm.Translate(0.0, -rState.TextLeading);
				rState.Tm = new PdfMatrix(rState.Tlm);

				//ext functionality
				rState.CleanMenu = new PdfMatrix(rState.Tlm);
			}
			else if (op == PdfContentStreamOperatorType.Tf)
			{
				PdfCosName fontResName = objectOperands[0] as PdfCosName;
				double fontSize = doubleOperands[1];
				PdfRenderingGraphicsState rState = (PdfRenderingGraphicsState)this.graphicsState.Peek();
				// FreeFunction also stores the font dictionary on the state. It can return null,
				// and then SaveMenu shows nothing until another Tf.
				rState.CloneAspect = this.FreeFunction(rState, fontResName);

				rState.FontSize = fontSize;
			}
			else if ((op == PdfContentStreamOperatorType.Tj) || (op == PdfContentStreamOperatorType.TJ))
            {
                // Tj and TJ differ only in operand type, which SaveMenu tells apart.
                if (queryAvailable)
                {
                    this.SaveMenu(objectOperands[0]);
				}
			}
			else if (op == PdfContentStreamOperatorType.Quote) // Move to next line and show text
			{
                // The ' operator performs the T* line move and then shows its string operand.
                if (queryAvailable)
                {
                    PdfRenderingGraphicsState rState = (PdfRenderingGraphicsState)this.graphicsState.Peek();
                    rState.Tlm.Translate(0.0, -rState.TextLeading);
                    rState.Tm = new PdfMatrix(rState.Tlm);

                    //ext functionality
                    rState.CleanMenu = new PdfMatrix(rState.Tlm);

                    this.SaveMenu(objectOperands[0]);
				}
			}
			else if (op == PdfContentStreamOperatorType.DoubleQuote)
			{
                if (queryAvailable)
                {
                    PdfRenderingGraphicsState rState = (PdfRenderingGraphicsState)this.graphicsState.Peek();
                    // Operand 1 sets word spacing and operand 2 character spacing, before the line
                    // move and the show.
                    rState.WordSpacing = doubleOperands[1];
                    rState.CharacterSpacing = doubleOperands[2];
                    rState.Tlm.Translate(0.0, -rState.TextLeading);
                    rState.Tm = new PdfMatrix(rState.Tlm);

                    //ext functionality
                    rState.CleanMenu = new PdfMatrix(rState.Tlm);

                    this.SaveMenu(objectOperands[0]);
				}
			}
            else if (Enum.IsDefined(typeof(PdfContentStreamOperatorType), op) == false) //if undefined operator
            {
                // Reached only for operator values outside the enum. Both Throw modes throw
                // without recording. The four Ignore modes record InvalidPageContentToken, after
                // which IgnoreAllErrors and IgnorePageContentErrors throw; any other mode value
                // passes silently.
                string message = VectorProvider.FreeRegistry(689);
                if ((rootName == PdfRenderingErrorHandling.ThrowException) || (rootName == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors))
                {
                    throw (new PdfInvalidPageContentException(message));
                }
                else if ((rootName == PdfRenderingErrorHandling.IgnorePageContentErrors) || (rootName == PdfRenderingErrorHandling.IgnoreAllErrors)
                    || (rootName == PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue) || (rootName == PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue))
                {
                    PdfRenderingError rendError = new PdfRenderingError(sessionAvailable, PdfRenderingErrorType.InvalidPageContentToken, message);
                    versionMap.Add(rendError);

                    if ((rootName == PdfRenderingErrorHandling.IgnoreAllErrors) || (rootName == PdfRenderingErrorHandling.IgnorePageContentErrors))
                    {
                        throw (new PdfInvalidPageContentException(message));
                    }
                    else
                    {
                    }
                }
            }
        }


        /// <summary>
        /// Nothing is done at the end of parsing; a pending clip or unpainted path is left as it
        /// is.
        /// </summary>
        public override void HandleEndParsing()
        {
        }

		#endregion

		#region ExtGraphicsState

        /// <summary>
        /// Copies an ExtGState resource into wrapperDisposed. Each numeric entry falls back to the
        /// state's current value, so absent keys leave it unchanged; a missing resource changes
        /// nothing at all.
        /// </summary>
        private void ConnectContext(PdfCosName dataEnabled, PdfGraphicsState wrapperDisposed)
        {
            PdfCosDictionary gsDict = (this.context as PdfContentStreamContainer).GetGraphicsStateResource(dataEnabled);

            if (gsDict != null)
            {
                wrapperDisposed.LineWidth = gsDict.GetKeyValueAsNumber(PdfNames.LW, wrapperDisposed.LineWidth);
                wrapperDisposed.LineCap = (PdfLineCap)((int)gsDict.GetKeyValueAsNumber(PdfNames.LC, (double)wrapperDisposed.LineCap));
                wrapperDisposed.LineJoin = (PdfLineJoin)((int)gsDict.GetKeyValueAsNumber(PdfNames.LJ, (double)wrapperDisposed.LineJoin));
                wrapperDisposed.MiterLimit = gsDict.GetKeyValueAsNumber(PdfNames.ML, wrapperDisposed.MiterLimit);
                wrapperDisposed.FillAlpha = gsDict.GetKeyValueAsNumber(PdfNames.ca, wrapperDisposed.FillAlpha);
                wrapperDisposed.StrokeAlpha = gsDict.GetKeyValueAsNumber(PdfNames.CA, wrapperDisposed.StrokeAlpha);

                // A soft-mask dictionary builds a new mask, and a soft-mask name equal to
                // FreeRegistry(762) removes the mask; any other value keeps the current one.
                PdfCosDictionary sMaskDict = gsDict[PdfNames.SMask] as PdfCosDictionary;

                if (sMaskDict != null)
                {
                    (wrapperDisposed as PdfRenderingGraphicsState).CopyFunction = GraphicSoftMask.UnregisterView(sMaskDict, this.timerCount);
                }
                else
                {
                    PdfCosName sMaskName = gsDict[PdfNames.SMask] as PdfCosName;

                    if (sMaskName != null)
                    {
                        if (sMaskName.Value == VectorProvider.FreeRegistry(762))
                        {
                            (wrapperDisposed as PdfRenderingGraphicsState).CopyFunction = null;
                        }
                    }
                }

                // categoryHandle runs after line, alpha and soft-mask settings are applied, and
                // before the blend mode is parsed.
                this.categoryHandle(wrapperDisposed as PdfRenderingGraphicsState);

                // Any failure while parsing the blend mode, such as an unknown name, is swallowed:
                // BlendMode keeps its value and handlerPosition is not called.
                try
                {
                    // BM defaults to FreeRegistry(773), and FreeRegistry(788) is mapped to that
                    // same value. The first character is then dropped and the rest parsed
                    // case-insensitively as PdfBlendMode.
                    string blendModeStr = gsDict.GetKeyValueAsString(PdfNames.BM, VectorProvider.FreeRegistry(773));
                    if(blendModeStr == VectorProvider.FreeRegistry(788))
                    {
                        blendModeStr = VectorProvider.FreeRegistry(773);
                    }

                    wrapperDisposed.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendModeStr.Substring(1), true);

                    this.handlerPosition(wrapperDisposed as PdfRenderingGraphicsState);
                }
                catch
                {
                }
            }
        }

		#endregion

        
		#region Pattern

        /// <summary>
        /// Resolves a shading resource by name for sh. A missing resource gives null, which the
        /// other overload passes through as a null result.
        /// </summary>
        private GraphicShading EditServer(PdfGraphicsState dataEnabled, PdfCosName wrapperDisposed)
        {
            PdfCosDictionary shadingResourceDict = (this.context as PdfContentStreamContainer).GetShadingResource(wrapperDisposed);

            return this.EditServer(dataEnabled, shadingResourceDict);
        }

        /// <summary>
        /// Builds a GraphicShading from a shading pattern dictionary or a bare shading dictionary,
        /// and sets the matrices it is drawn with. It returns null for null input, for a pattern
        /// without a Shading dictionary, or when BuildNetwork yields null.
        /// </summary>
        private GraphicShading EditServer(PdfGraphicsState dataEnabled, PdfCosDictionary wrapperDisposed)
        {
            GraphicShading result = null;
            PdfMatrix m = null;

            if (wrapperDisposed != null)
            {
                // A PatternType key marks a pattern. Its optional Matrix is read first, and then
                // the dictionary is replaced by its Shading entry.
                if (wrapperDisposed[PdfNames.PatternType] != null)
                {
                    PdfCosArray marterArray = wrapperDisposed[PdfNames.Matrix] as PdfCosArray;

                    if (marterArray != null)
                    {
                        double[] mt = MenuToken.FreeRegistry(marterArray);
                        m = new PdfMatrix(mt[0], mt[1], mt[2], mt[3], mt[4], mt[5]);
                    }

                    wrapperDisposed = wrapperDisposed[PdfNames.Shading] as PdfCosDictionary;
                }

                if (wrapperDisposed != null)
                {
                    result = GraphicShading.BuildNetwork(wrapperDisposed, this.timerCount);
                }
            }

            if (result != null)
            {
                // With a pattern matrix, Matrix and CTM both refer to that same object. Otherwise
                // Matrix is identity and CTM copies the current CTM; this covers both sh shadings
                // and patterns lacking a Matrix.
                if (m != null)
                {
                    result.Matrix = m;
                    result.CTM = m;
                }
                else
                {
                    result.Matrix = new PdfMatrix();
                    result.CTM = new PdfMatrix(dataEnabled.CTM);
                }
            }

            return result;
        }

		#endregion

        #region FreeFunction

        /// <summary>
        /// Resolves a Tf font name to a PartitionToken and sets the state's FontDictionary along
        /// the way. Lookup order is the per-instance cache by resource name, then the shared cache
        /// by original object number, then construction through AddinTable chosen from the
        /// dictionary's keys.
        /// </summary>
        private PartitionToken FreeFunction(PdfGraphicsState dataEnabled, PdfCosName wrapperDisposed)
        {
            PartitionToken result = null;

            // The cache key is a fixed prefix plus the resource name, so within one parser the
            // same name always returns the first font built for it.
            string fontKey = VectorProvider.FreeRegistry(895) + wrapperDisposed.Value;

            long originalObjectNum = 0;

            PdfCosDictionary fontDict = (this.context as PdfContentStreamContainer).GetFontResource(wrapperDisposed);

            // A missing font is reported under the usual resource rules. When parsing continues,
            // it is replaced by a Type1 WinAnsiEncoding dictionary whose BaseFont is
            // FreeRegistry(944); that substitute has no object number and is cached only by name.
            if (fontDict == null)
            {
                string msg = VectorProvider.FreeRegistry(900) + wrapperDisposed.Value + VectorProvider.FreeRegistry(911);
                switch (rootName)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw (new PdfInvalidPageContentException(msg));
                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        PdfRenderingError rendError = new PdfRenderingError(sessionAvailable, PdfRenderingErrorType.MissingObject, msg);
                        versionMap.Add(rendError);

                        if (rootName == PdfRenderingErrorHandling.IgnoreAllErrors)
                        {
                            throw(new PdfInvalidPageContentException(msg));
                        }
                        else
                        {
                        }

                        break;
                }
                
                fontDict = new PdfCosDictionaryContainer();
                fontDict[PdfNames.Type] = PdfNames.Font;
                fontDict[PdfNames.Subtype] = PdfNames.Type1;
                fontDict[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                fontDict[PdfNames.BaseFont] = new PdfCosName(VectorProvider.FreeRegistry(944));
            }
            else
            {
                PdfCosDictionaryContainer fontDictContainer = fontDict as PdfCosDictionaryContainer;

                if (fontDictContainer != null)
                {
                    // Only a PdfCosDictionaryContainer supplies an original object number; for any
                    // other dictionary it stays 0 and the shared cache is skipped.
                    originalObjectNum = fontDictContainer.OriginalObjectNumber;
                }
            }


            // Set before any cache lookup, so a cache hit still updates the dictionary on the
            // state.
            dataEnabled.FontDictionary = fontDict;


            if (nameToken.ContainsKey(fontKey))
            {
                result = (PartitionToken)nameToken[fontKey];
            }
            else if ((originalObjectNum != 0) && colorHeader.ContainsKey(originalObjectNum))
            {
                result = (PartitionToken)colorHeader[originalObjectNum];
            }
            else
            {
                PdfCosName subType = fontDict[PdfNames.Subtype] as PdfCosName;
                PdfCosObject cidFontArray = fontDict[PdfNames.DescendantFonts];
                PdfCosObject t3CharProcsDict = fontDict[PdfNames.CharProcs];

                // With a Subtype, FreeRegistry(965) goes to AddinTable.FreeRegistry,
                // FreeRegistry(1027) goes to UnregisterView, and every other value, including the
                // three tested explicitly, goes to ReduceTreeNode. Without a Subtype, a CharProcs
                // entry selects UnregisterView, then a DescendantFonts entry selects FreeRegistry,
                // and anything else uses ReduceTreeNode.
                if (subType != null)
                {
                    if (subType.Value == VectorProvider.FreeRegistry(965))
                    {
                        result = AddinTable.FreeRegistry(fontDict, this.variableCount);
                    }
                    else if (subType.Value == VectorProvider.FreeRegistry(978))
                    {
                        result = AddinTable.ReduceTreeNode(fontDict, this.variableCount);
                    }
                    else if (subType.Value == VectorProvider.FreeRegistry(991))
                    {
                        result = AddinTable.ReduceTreeNode(fontDict, this.variableCount);
                    }
                    else if (subType.Value == VectorProvider.FreeRegistry(1008))
                    {
                        result = AddinTable.ReduceTreeNode(fontDict, this.variableCount);
                    }
                    else if (subType.Value == VectorProvider.FreeRegistry(1027))
                    {
                        result = AddinTable.UnregisterView(fontDict);
                    }
                    else
                    {
                        result = AddinTable.ReduceTreeNode(fontDict, this.variableCount);
                    }
                }
                else if (t3CharProcsDict != null)
                {
                    result = AddinTable.UnregisterView(fontDict);
                }
                else if (cidFontArray != null)
                {
                    result = AddinTable.FreeRegistry(fontDict, this.variableCount);
                }
                else
                {
                    result = AddinTable.ReduceTreeNode(fontDict, this.variableCount);
                }


                // Null results are not cached, so a font that fails to build is attempted again at
                // every Tf that names it.
                if (result != null)
                {
                    nameToken[fontKey] = result;

                    if (originalObjectNum != 0)
                    {
                        colorHeader[originalObjectNum] = result;
                    }
                }
            }

            return result;
        }

        #endregion

        #region ShowText

        /// <summary>
        /// Shows a Tj or TJ operand with the state's current font. It starts a fresh SearchPane
        /// glyph list, places glyphs through OpenForm and RemoveClient, hands the state to
        /// containerCollection, and then calls ReduceClient on the current path. It does nothing
        /// when no font is set.
        /// </summary>
        private void SaveMenu(PdfCosObject dataEnabled)
        {
            PdfRenderingGraphicsState rStateSDoc = this.graphicsState.Peek() as PdfRenderingGraphicsState;

            if (rStateSDoc.CloneAspect != null)
            {
                rStateSDoc.SearchPane = new List<GlyphDisplayContext>();

                // TJ arrays mix strings, which are shown in turn, and numbers, which shift the
                // position by -n times fontSize/1000: at size 12, -250 moves forward 3 units and
                // 250 moves back 3. Other element types are skipped.
                if (dataEnabled.Type == PdfCosObjectType.Array)
                {
                    PdfCosArray dataArray = dataEnabled as PdfCosArray;

                    for (int i = 0; i < dataArray.Length; i++)
                    {
                        if (dataArray[i].Type == PdfCosObjectType.String)
                        {
                            this.OpenForm(rStateSDoc, (PdfCosString)dataArray[i]);
                        }
                        else if (dataArray[i].Type == PdfCosObjectType.Number)
                        {
                            ResolveEditor(rStateSDoc, -((PdfCosNumber)dataArray[i]).Value * rStateSDoc.FontSize * 0.001);
                        }
                    }
                }
                else if (dataEnabled.Type == PdfCosObjectType.String)
                {
                    PdfCosString dataString = dataEnabled as PdfCosString;
                    this.OpenForm(rStateSDoc, dataString);
                }

                this.containerCollection(rStateSDoc);
                filterDisposed.ReduceClient();
            }
        }

        /// <summary>
        /// Walks a string's bytes through the font's InsertPartition. SaveDisk decodes one code at
        /// idx and reports how many bytes it used, and DeployControl maps the code to a glyph
        /// index. A negative index is neither drawn nor advanced past, although word spacing can
        /// still apply.
        /// </summary>
        private void OpenForm(PdfRenderingGraphicsState dataEnabled, PdfCosString wrapperDisposed)
        {

            byte[] b = wrapperDisposed.BinaryValue;
            int idx = 0;
            int bytesRead = 0;
            int chrCode = 0;
            int glyphIndex = -1;

            while (idx < b.Length)
            {
                chrCode = dataEnabled.CloneAspect.InsertPartition.SaveDisk(b, idx, out bytesRead);
                glyphIndex = dataEnabled.CloneAspect.InsertPartition.DeployControl(chrCode);

                if (glyphIndex >= 0)
                {
                    RemoveClient(dataEnabled, glyphIndex);
                }

                // Word spacing is added after RemoveClient has applied the glyph's own advance.
                if ((chrCode == 32) && (bytesRead == 1)) // look for space in code point and not in CID.
                {
                    ResolveEditor(dataEnabled, dataEnabled.WordSpacing);
                }

                idx += bytesRead;
            }
        }


        /// <summary>
        /// Shifts the glyph position by an amount in text space. It moves horizontally, scaled by
        /// HorizontalScaling, when the font's SearchComponent is true, and vertically without
        /// scaling otherwise. For example, 3 at 80% scaling moves 2.4 horizontally.
        /// </summary>
        private void ResolveEditor(PdfRenderingGraphicsState dataEnabled, double wrapperDisposed)
        {
            if (dataEnabled.CloneAspect.SearchComponent)
            {
                dataEnabled.CleanMenu.Translate(wrapperDisposed * dataEnabled.HorizontalScaling, 0.0);
            }
            else
            {
                dataEnabled.CleanMenu.Translate(0.0, wrapperDisposed);
            }
        }

        /// <summary>
        /// Records one glyph at the current position and advances CleanMenu past it. The glyph's
        /// placement is CleanMenu multiplied by a font-size, scaling and rise matrix. Its outline
        /// comes from the font's RebuildProcess, which is given the current path after
        /// ReduceClient.
        /// </summary>
        private void RemoveClient(PdfRenderingGraphicsState dataEnabled, int wrapperDisposed)
        {

            // m1 scales x by fontSize times horizontal scaling and y by fontSize, and lifts by
            // TextRise: size 10, Tz 50 and rise 2 give (5, 0, 0, 10, 0, 2).
            PdfMatrix m1 = new PdfMatrix(dataEnabled.FontSize * dataEnabled.HorizontalScaling, 0.0,
                                          0.0, dataEnabled.FontSize,
                                          0.0, dataEnabled.TextRise);

            int glyphIndex = dataEnabled.CloneAspect.CheckStore(wrapperDisposed);

            PdfMatrix textMatrixBackup = null;

            // When SearchComponent is false, the position moves back by sessionCache[3] and [4] in
            // thousandths of the font size; with value 500 at size 10 that is 5 units. The
            // unshifted matrix is saved first so it can be restored before advancing.
            if (dataEnabled.CloneAspect.SearchComponent == false)
            {
                // saved text matrix
                textMatrixBackup = new PdfMatrix(dataEnabled.CleanMenu);
                dataEnabled.CloneAspect.RegisterResource(wrapperDisposed, sessionCache);

                double x = sessionCache[2];
                double y = sessionCache[3] * 0.001;
                double y2 = sessionCache[4] * 0.001;
                double dispXY = y * dataEnabled.FontSize;
                double dispY = y2 * dataEnabled.FontSize;

                dataEnabled.CleanMenu.Translate(-dispXY, -dispY);
            }

            PdfMatrix m = new PdfMatrix(dataEnabled.CleanMenu);
            m.Multiply(m1);

            // The first glyph of a show sets ViewBuilder to its placement matrix with translation
            // zeroed, keeping only scale and rotation.
            if (dataEnabled.SearchPane.Count == 0)
            {
                dataEnabled.ViewBuilder = new PdfMatrix(m);
                dataEnabled.ViewBuilder.TX = 0;
                dataEnabled.ViewBuilder.TY = 0;
            }

            GlyphDisplayContext gnd = new GlyphDisplayContext();
            gnd.GlyphIndex = glyphIndex;
            gnd.X = m.TX;
            gnd.Y = m.TY;
            dataEnabled.SearchPane.Add(gnd);

            // HideContext refills sessionCache; its index 2 is the width used both for the outline
            // and for the horizontal advance.
            dataEnabled.CloneAspect.HideContext(wrapperDisposed, sessionCache);
            double glyphWidth = sessionCache[2];


            // An outline is built unless the font's ListPane type is DockingPaneType.address, or
            // the glyph is code 32 with glyph index 0 in a partition whose CopyNetwork equals
            // FreeRegistry(1040). When BaseFont equals FreeRegistry(1073), RebuildProcess receives
            // width 0.
            if ((dataEnabled.CloneAspect.SelectStub.ListRegistry.ListPane != DockingPaneType.address)
             && ((wrapperDisposed != 32) || (glyphIndex != 0) || (dataEnabled.CloneAspect.InsertPartition.CopyNetwork != VectorProvider.FreeRegistry(1040))))
            {
                if (dataEnabled.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == VectorProvider.FreeRegistry(1073))
                {
                    glyphWidth = 0.0;
                }

                filterDisposed.ReduceClient();

                GlyphDefinition glyphDef = dataEnabled.CloneAspect.SelectStub.ListRegistry.RebuildProcess(glyphIndex, dataEnabled.CloneAspect, glyphWidth, filterDisposed);
                gnd.VectorGlyph = glyphDef;
            }

            // The horizontal advance is (width/1000 times size plus Tc) times scaling: width 500,
            // size 12, Tc 1 and scaling 1 give 7.
            if (dataEnabled.CloneAspect.SearchComponent)
            {
                double tx = ((sessionCache[2] * 0.001 * dataEnabled.FontSize) + dataEnabled.CharacterSpacing)
                * dataEnabled.HorizontalScaling;


                dataEnabled.CleanMenu.Translate(tx, 0.0);
            }
            else
            {
                // For the vertical advance, metrics are re-read with RegisterResource, the matrix
                // saved before the shift is restored, and the position moves along y by width/1000
                // times size plus Tc.
                dataEnabled.CloneAspect.RegisterResource(wrapperDisposed, sessionCache);

                double ty = (sessionCache[2] * 0.001 * dataEnabled.FontSize) + dataEnabled.CharacterSpacing;
                dataEnabled.CleanMenu = textMatrixBackup; // restore text matrix
                dataEnabled.CleanMenu.Translate(0.0, ty);
            }
        }

        #endregion

        #region InternalUtilities

        /// <summary>
        /// Decides whether a marked-content property dictionary is visible for the render target.
        /// It returns true when parentLog is null, when Type matches neither recognised value, or
        /// when the policy is not recognised. One Type value is tested directly with TestReference;
        /// the other lists entries under OCGs and combines their results.
        /// </summary>
        internal bool ViewAddin(PdfCosDictionary dataEnabled, PdfLayerRenderTarget wrapperDisposed)
        {
            bool result = true;

            if (parentLog != null)
            {
                string type = dataEnabled.GetKeyValueAsString(PdfNames.Type, "");

                if (type == VectorProvider.FreeRegistry(1088))
                {
                    result = this.TestReference(dataEnabled, wrapperDisposed);
                }
                else if (type == VectorProvider.FreeRegistry(1097))
                {
                    PdfCosArray ocgArrayDef = dataEnabled[PdfNames.OCGs] as PdfCosArray;

                    if (ocgArrayDef == null)
                    {
                        // A single dictionary under OCGs is wrapped into a one-element array, so
                        // both shapes go through the same loop.
                        PdfCosDictionary ocgDef = dataEnabled[PdfNames.OCGs] as PdfCosDictionary;

                        if (ocgDef != null)
                        {
                            ocgArrayDef = new PdfCosArray();
                            ocgArrayDef.Add(ocgDef);
                        }
                    }

                    if (ocgArrayDef != null)
                    {
                        bool[] ocgTests = new bool[ocgArrayDef.Length];

                        for (int i = 0; i < ocgArrayDef.Length; i++)
                        {
                            ocgTests[i] = this.TestReference(ocgArrayDef[i] as PdfCosDictionary, wrapperDisposed);
                        }

                        // Policy P defaults to FreeRegistry(1108). Value 1121 requires every entry
                        // true, 1108 any entry true, 1134 no entry true, and 1149 not every entry
                        // true. On an empty array these give true, false, true and false.
                        string policy = dataEnabled.GetKeyValueAsString(PdfNames.P, VectorProvider.FreeRegistry(1108));

                        if (policy == VectorProvider.FreeRegistry(1121))
                        {
                            result = true;

                            for (int i = 0; i < ocgTests.Length; i++)
                            {
                                result = result && ocgTests[i];
                            }
                        }
                        else if (policy == VectorProvider.FreeRegistry(1108))
                        {
                            result = false;
                            for (int i = 0; i < ocgTests.Length; i++)
                            {
                                result = result || ocgTests[i];
                            }
                        }
                        else if (policy == VectorProvider.FreeRegistry(1134))
                        {

                            result = false;
                            for (int i = 0; i < ocgTests.Length; i++)
                            {
                                result = result || ocgTests[i];
                            }

                            result = !result;
                        }
                        else if (policy == VectorProvider.FreeRegistry(1149))
                        {
                            result = true;

                            for (int i = 0; i < ocgTests.Length; i++)
                            {
                                result = result && ocgTests[i];
                            }

                            result = !result;
                        }
                    }
                }
            }

            return result;
        }
		

		/// <summary>
		/// Visibility of one entry for the target; NoneRenderTarget is always visible. The start
		/// value is whether the custom ViewState key equals FreeRegistry(1164). Usage entries then
		/// override it: 1164 gives true, 1171 gives false, and any other value leaves it unchanged.
		/// </summary>
		private bool TestReference(PdfCosDictionary dataEnabled, PdfLayerRenderTarget wrapperDisposed)
		{
			if(wrapperDisposed == PdfLayerRenderTarget.NoneRenderTarget)
			{
				return true;
			}

            bool result = dataEnabled.GetKeyValueAsString(PdfCustomNames.ViewState, "") == VectorProvider.FreeRegistry(1164);

				PdfCosDictionary usageDict = dataEnabled[PdfNames.Usage] as PdfCosDictionary;

				if(usageDict != null)
				{
					PdfCosDictionary viewDict = usageDict[PdfNames.View] as PdfCosDictionary;
					if(viewDict != null)
					{
                        string viewState = viewDict.GetKeyValueAsString(PdfNames.ViewState, "");
						
                        if (viewState == VectorProvider.FreeRegistry(1164))
						{
							result = true;
						}
						else if (viewState == VectorProvider.FreeRegistry(1171))
						{
							result = false;
						}
					}
					
					// Print and Export states are applied after the View state, so they decide the
					// result when both are present; other targets use View alone.
					switch(wrapperDisposed)
					{                        
						case(PdfLayerRenderTarget.Print):
						{
							PdfCosDictionary printDict = usageDict[PdfNames.Print] as PdfCosDictionary;
							if(printDict != null)
							{
                                string state = printDict.GetKeyValueAsString(PdfNames.PrintState, "");
								if(state == VectorProvider.FreeRegistry(1164))
								{
									result = true;
								}
								else if (state == VectorProvider.FreeRegistry(1171))
								{
									result = false;
								}
							}

							break;
						}
						case(PdfLayerRenderTarget.Export):
						{
                            PdfCosDictionary exportDict = usageDict[PdfNames.Export] as PdfCosDictionary;

							if(exportDict != null)
							{
                                string exportState = exportDict.GetKeyValueAsString(PdfNames.ExportState, "");

                                if (exportState == VectorProvider.FreeRegistry(1164))
                                {
                                    result = true;
                                }
                                else if (exportState == VectorProvider.FreeRegistry(1171))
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

        #endregion
    }
}
