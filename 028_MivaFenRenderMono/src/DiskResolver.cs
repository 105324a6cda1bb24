/*
 * Interprets PDF content-stream operators for rendering. It keeps a stack of rendering graphics
 * states and builds the current path. It resolves colors, shadings, soft masks, fonts and XObjects
 * from the container's resources, and hands drawable results to the callback fields, which must be
 * assigned before the operators that call them arrive. Marked-content operators drive a stack of
 * optional-content visibility flags, and painting, shading, XObject and text-showing operators
 * only draw while the current flag is true. Errors are either thrown or appended to a
 * caller-supplied list, depending on the error-handling mode. Graphics states popped by a restore
 * go into a pool that the next save reuses.
 */
using System;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Core;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Core.Exceptions;
using MivaFen.Imaging;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
  /// <summary>
  /// Subclass of PdfContentParser whose HandleOperator receives one parsed operator at a time.
  /// Numeric operands are read from index 1 of doubleOperands onward, and names, arrays and strings
  /// come from objectOperands.
  /// </summary>
  internal class DiskResolver : PdfContentParser
  {
    /// <summary>
    /// Passed as the first argument of every PdfRenderingError this instance records.
    /// </summary>
    private int previousLock;
    /// <summary>
    /// Pool of graphics-state objects returned by restore operators. HideProcess takes from it
    /// before allocating, so a state object can be reused after its restore.
    /// </summary>
    private Stack<PdfRenderingGraphicsState> idPosition;
    /// <summary>
    /// Error list supplied by the caller. Recorded errors are appended here, also in the modes that
    /// throw right after recording.
    /// </summary>
    private List<PdfRenderingError> urlAvailable;
    private bool lastCategory;
    /// <summary>
    /// Passed to GraphicSoftMask.BatchBuildActivity and GraphicShading.FindStub whenever soft masks
    /// and shadings are built.
    /// </summary>
    private int managerAvailable;
    /// <summary>
    /// Exposed through CheckLine. The second constructor seeds it from the parent state's
    /// ClipDepth, and the first sets it to 0.
    /// </summary>
    private int nextFont;
    /// <summary>
    /// Text-object counter. Each BeginText increments it and stamps the new value into the current
    /// state's ReduceClient. The second constructor continues from the parent state's value.
    /// </summary>
    private int sessionEnabled;
    /// <summary>
    /// Decoder context handed to PdfImageDecoder.Decode and HandleInlineImage for every image
    /// decoded here.
    /// </summary>
    protected PdfImageDecoderContext variableInstance;
    /// <summary>
    /// Error-handling mode, defaulting to IgnorePageContentErrors. For each error it decides
    /// whether to throw, to record, or to record and then throw.
    /// </summary>
    private PdfRenderingErrorHandling nextGenerator;
    private Dictionary<string, PdfColorSpace> reasonCache;
    /// <summary>
    /// Font-builder cache local to this instance, keyed by a prefix string plus the font resource
    /// name.
    /// </summary>
    private Dictionary<string, object> generatorPosition;
    /// <summary>
    /// Font-builder cache keyed by original object number. It is supplied by the caller, so the
    /// same dictionary may be passed to several instances.
    /// </summary>
    private Dictionary<long, object> childQuery;
    /// <summary>
    /// When null, CheckMethod treats every optional-content dictionary as visible.
    /// </summary>
    private PdfCosDictionary keywordsCache;
    /// <summary>
    /// Layer target used for visibility. Unknown switches off all marked-content tracking, which
    /// leaves managerCache true.
    /// </summary>
    private PdfLayerRenderTarget managerHandle;
    /// <summary>
    /// One flag per open marked-content sequence, each already combined with the flags that enclose
    /// it.
    /// </summary>
    private Stack<bool> reasonSet;
    /// <summary>
    /// Current drawing flag. Path painting, shading fills, XObjects, inline images and text showing
    /// draw nothing while it is false.
    /// </summary>
    private bool managerCache;
    private string childId;
    /// <summary>
    /// Scratch array of 64 values, reused across glyphs instead of allocated per glyph. The font's
    /// ProcessDirectory and EditWindow fill it, and UpdateActivity reads indices 2, 3 and 4.
    /// </summary>
    private double[] timerCache;
    /// <summary>
    /// Current path filled by the path operators. UnregisterActivator resets it after each painting
    /// operator, and UpdateActivity also uses it as the working path for glyph outlines.
    /// </summary>
    private ExtensibleGraphicPath previousWindow;
    /// <summary>
    /// Pending clip path set by ClipNonZero or ClipEvenOdd. It refers to the same object as
    /// previousWindow, so it must reach timerInstance before that path is reset.
    /// </summary>
    private ExtensibleGraphicPath propStoreCollection;
    /// <summary>
    /// Fill rule of the pending clip: Winding for ClipNonZero, Alternate for ClipEvenOdd.
    /// </summary>
    private PdfFillMode @lock;
    /// <summary>
    /// Font substitution settings passed to StreamToken when font builders are created.
    /// </summary>
    internal PdfFontSubstitution lockAvailable;

    /// <summary>
    /// Stroke callback, given the current path and state on StrokePath and CloseAndStrokePath. Like
    /// every callback field here, it is invoked without a null check.
    /// </summary>
    internal MethodConverter fontLength;

    /// <summary>
    /// Fill callback, given the path, the state and the fill rule chosen by the fill operator.
    /// </summary>
    internal StreamSet syncObjectToken;

    /// <summary>
    /// Fill-and-stroke callback, given the fill rule chosen by the operator.
    /// </summary>
    internal ResourceLayout optionsMap;

    /// <summary>
    /// Clip callback. It receives a pending clip path with its fill rule and false, or at EndText
    /// the state's SelectDomain path with Winding and true.
    /// </summary>
    internal RegistryLayout timerInstance;

    /// <summary>
    /// Called with the new top state after each save.
    /// </summary>
    internal PageHelper logSet;

    /// <summary>
    /// Called with the new top state after each successful restore.
    /// </summary>
    internal XmlFileTree lineCount;

    /// <summary>
    /// Receives the shading built for ShadingFill.
    /// </summary>
    internal NetworkLayout activeData;

    /// <summary>
    /// Called after an ExtGState resource is applied, once the soft-mask step has run.
    /// </summary>
    internal WindowConverter lastAddress;

    /// <summary>
    /// Called after an ExtGState blend mode is parsed and applied. It is not called when parsing
    /// fails.
    /// </summary>
    internal DeploymentStack currentFilter;

    /// <summary>
    /// Receives decoded images that are not image masks, from both XObjects and inline images.
    /// </summary>
    internal BookmarkSet previousAddress;

    /// <summary>
    /// Receives decoded image masks.
    /// </summary>
    internal BookmarkSet nextAddress;

    /// <summary>
    /// Receives form XObject streams while their Parent entry temporarily points at the current
    /// container.
    /// </summary>
    internal PaneHelper lineMap;

    /// <summary>
    /// Receives tiling patterns, with true for stroke and false for fill.
    /// </summary>
    internal SelectionInvoker addressList;

    /// <summary>
    /// Called with the state after each text-showing operator, once its glyphs are collected in
    /// CopyControl.
    /// </summary>
    internal PackageSite fontHeader;

    /// <summary>
    /// Builds a top-level parser: the base constructor gets the content bytes. The state on top of
    /// the base's stack is then replaced by a fresh PdfRenderingGraphicsState, the type
    /// HandleOperator casts the top state to.
    /// </summary>
    internal DiskResolver(Dictionary<long, object> namesAvailable, int captionCache, List<PdfRenderingError> namesID, 
            byte[] outputMap, 
            PdfLayerRenderTarget activeKeywords, PdfCosDictionary activeHandler,
            bool parentColor, int queryPosition) : base(null, outputMap)
    {
      // A new random identifier for each instance.
      this.childId = System.Guid.NewGuid().ToString();

      var gs = this.graphicsState.Pop();
      this.graphicsState.Push(new PdfRenderingGraphicsState());

      this.previousWindow = new ExtensibleGraphicPath();

      this.reasonCache = new Dictionary<string, PdfColorSpace>();
      this.generatorPosition = new Dictionary<string, object>();

      this.childQuery = namesAvailable;

      this.timerCache = new double[64];

      this.nextFont = 0;
      this.sessionEnabled = 0;

      this.nextGenerator = PdfRenderingErrorHandling.IgnorePageContentErrors;

      this.previousLock = captionCache;

      this.urlAvailable = namesID;

      this.managerHandle = activeKeywords;

      this.keywordsCache = activeHandler;

      this.reasonSet = new Stack<bool>();
      // Drawing starts enabled and the visibility stack starts empty, so content outside any
      // marked sequence is visible.
      this.managerCache = true;

      this.lastCategory = parentColor;

      this.idPosition = new Stack<PdfRenderingGraphicsState>();

      this.managerAvailable = queryPosition;
    }

    /// <summary>
    /// Builds a nested parser that starts from namesAvailable. The top state becomes a pooled or
    /// new state updated from it, and the clip-depth and text-object counters continue from that
    /// state.
    /// </summary>
    internal DiskResolver(PdfRenderingGraphicsState namesAvailable, Dictionary<long, object> captionCache, int namesID,
            List<PdfRenderingError> outputMap, 
            byte[] activeKeywords,
            PdfLayerRenderTarget activeHandler, PdfCosDictionary parentColor,
            bool queryPosition, int valuesEnabled) : base(null, namesAvailable, activeKeywords)
    {
      // Created before HideProcess runs below, because HideProcess reads the pool's Count.
      this.idPosition = new Stack<PdfRenderingGraphicsState>();

      this.childId = System.Guid.NewGuid().ToString();

      // The state pushed by the base constructor is discarded and replaced by the copy of
      // namesAvailable.
      var gs = this.graphicsState.Pop();
      this.graphicsState.Push(this.HideProcess(namesAvailable));

      this.previousWindow = new ExtensibleGraphicPath();

      this.reasonCache = new Dictionary<string, PdfColorSpace>();
      this.generatorPosition = new Dictionary<string, object>();

      this.childQuery = captionCache;

      this.timerCache = new double[64];

      this.nextFont = namesAvailable.ClipDepth;
      this.sessionEnabled = namesAvailable.ReduceClient;

      this.nextGenerator = PdfRenderingErrorHandling.IgnorePageContentErrors;

      this.previousLock = namesID;

      this.urlAvailable = outputMap;

      this.managerHandle = activeHandler;

      this.keywordsCache = parentColor;

      this.reasonSet = new Stack<bool>();
      this.managerCache = true;

      this.lastCategory = queryPosition;

      this.managerAvailable = valuesEnabled;
    }

    internal int CheckLine
    {
      get { return this.nextFont; }
      set { this.nextFont = value; }
    }

    internal int PrintDockingPane
    {
      get { return this.sessionEnabled; }
      set { this.sessionEnabled = value; }
    }

    internal PdfImageDecoderContext DeployEmulator
    {
      get { return this.variableInstance; }
      set { this.variableInstance = value; }
    }

    /// <summary>
    /// Changing this affects every later error, including font lookups and XObject errors.
    /// </summary>
    internal PdfRenderingErrorHandling EditToolbox
    {
      get { return this.nextGenerator; }
      set { this.nextGenerator = value; }
    }

    /// <summary>
    /// Returns a state carrying namesAvailable's settings, reusing an object from the restore pool
    /// when one exists. Example: after save, save, restore, the pool holds one state, so the next
    /// save reuses it instead of allocating.
    /// </summary>
    private PdfRenderingGraphicsState HideProcess(PdfRenderingGraphicsState namesAvailable)
    {
      PdfRenderingGraphicsState retVal;

      if (idPosition.Count == 0)
        retVal = new PdfRenderingGraphicsState();
      else
        retVal = this.idPosition.Pop();

      // A recycled object still holds its old values until UpdateFromGraphicsState overwrites them
      // from namesAvailable.
      retVal.UpdateFromGraphicsState(namesAvailable);

      return retVal;
    }

    /// <summary>
    /// Runs after every path-painting operator and after EndPath. ListView is applied to the
    /// current path and the pending clip is dropped, so neither carries into the next path.
    /// </summary>
    private void UnregisterActivator()
    {
      previousWindow.ListView();
      this.propStoreCollection = null;
    }

    /// <summary>
    /// Works in two passes. First, marked-content operators update the visibility stack. Then a
    /// single if-chain applies the operator to the graphics state, the path or the text position,
    /// or hands a drawing to a callback.
    /// </summary>
    public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
    {
      // On a failed check, ThrowException and ThrowExceptionForAnyErrors throw at once. Other
      // modes record an InvalidPageContentOperator error, and IgnorePageContentErrors and
      // IgnoreAllErrors then throw as well. Any other mode, such as the AndContinue ones, returns
      // after recording.
      if (!this.IsValidOperator(op, doubleOperands, objectOperands))
      {
        string message = "";

        message = string.Format(ServerEventArgs.ShowConfig(1), op, doubleOperands[0], objectOperands.Count);

        if (this.nextGenerator == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors || this.nextGenerator == PdfRenderingErrorHandling.ThrowException)
          throw new PdfInvalidPageContentException(message);
        else
        {
          PdfRenderingError re = new PdfRenderingError(this.previousLock, PdfRenderingErrorType.InvalidPageContentOperator, message);

          this.urlAvailable.Add(re);

          if (this.nextGenerator == PdfRenderingErrorHandling.IgnorePageContentErrors || this.nextGenerator == PdfRenderingErrorHandling.IgnoreAllErrors)
            throw new PdfInvalidPageContentException(re.Message);
        }

        return;
      }

      // Only a tag equal to ShowConfig(211) followed by a name is looked up in the property
      // resources. Any other form pushes the current flag unchanged, because visibility stays
      // true.
      if (op == PdfContentStreamOperatorType.BeginMarkedContentWithProperites)
      {
        if (this.managerHandle != PdfLayerRenderTarget.Unknown)
        {
          bool visibility = true;

          if (objectOperands.Count > 1)
          {
            PdfCosName tagName = objectOperands[0] as PdfCosName;

            if (tagName != null)
            {
              if (tagName.Value == ServerEventArgs.ShowConfig(211))
              {
                PdfCosName objectName = objectOperands[1] as PdfCosName;

                if (objectName != null)
                {
                  PdfCosDictionary pd = ((PdfContentStreamContainer)this.context).GetPropertyResource(objectName);
                  if (pd != null)
                  {
                    // Example: if CheckMethod returns false here, managerCache stays false until
                    // the matching EndMarkedContent.
                    visibility = this.CheckMethod(pd, this.managerHandle);
                  }
                }
              }
            }
          }

          // Visibility is ANDed with the enclosing state, so content inside a hidden layer stays
          // hidden even when an inner layer is visible. The combined flag is what is pushed.
          this.managerCache = visibility & this.managerCache;
          this.reasonSet.Push(this.managerCache);
        }

      }
      else
      {
        // A plain marked-content sequence repeats the enclosing flag, or true when none is open.
        // This way the matching EndMarkedContent still has an entry to pop and nesting stays
        // balanced.
        if (op == PdfContentStreamOperatorType.BeginMarkedContentSequence)
        {
          if (this.managerHandle != PdfLayerRenderTarget.Unknown)
          {
            bool tempB = this.reasonSet.Count > 0 ? this.reasonSet.Peek() : true;

            this.reasonSet.Push(tempB);
          }
        }
        else
        {
          if (op == PdfContentStreamOperatorType.EndMarkedContent)
          {
            if (this.managerHandle != PdfLayerRenderTarget.Unknown)
            {
              // The Count check lets an unmatched EndMarkedContent pass without throwing. Example:
              // a hidden outer layer sets the flag false, and a visible inner one pushes true AND
              // false = false. The first end restores false from the outer entry, and the second,
              // emptying the stack, restores true.
              if (this.reasonSet.Count > 0)
                this.reasonSet.Pop();

              // After the pop, the drawing flag is taken from the nearest enclosing entry, which
              // already holds the combined state, or visible once the stack is empty.
              this.managerCache = this.reasonSet.Count > 0 ? this.reasonSet.Peek() : true;
            }
          }
        }
      }

      // Pushes a pooled or new state built from the current top, then reports the new top to
      // logSet. Later state operators change only that new top until the matching restore.
      if (op == PdfContentStreamOperatorType.SaveGraphicsState || op == PdfContentStreamOperatorType.GraphicsStateSave)
      {
        PdfGraphicsState ogs = this.graphicsState.Peek();
        this.graphicsState.Push(this.HideProcess(ogs as PdfRenderingGraphicsState));
        this.logSet(this.graphicsState.Peek() as PdfRenderingGraphicsState);
      }
      else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
      {
        // A restore drops any pending clip, so a clip operator followed directly by a restore
        // never reaches timerInstance.
        this.propStoreCollection = null;

        // The bottom state is never popped. An extra restore is reported as
        // TooManyGraphicsStateRestores under the same throw-or-record rules as invalid operators.
        if (this.graphicsState.Count > 1)
        {
          PdfGraphicsState gs = this.graphicsState.Peek();
          var gs2 = this.graphicsState.Pop();

          // The popped object, held in both gs and gs2, goes back into the pool for HideProcess to
          // reuse.
          this.idPosition.Push(gs as PdfRenderingGraphicsState);

          gs = this.graphicsState.Peek();

          this.lineCount(gs as PdfRenderingGraphicsState);
        }
        else
        {
          if (this.nextGenerator == PdfRenderingErrorHandling.ThrowException || this.nextGenerator == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
            throw new PdfInvalidPageContentException(ServerEventArgs.ShowConfig(218));
          else
          {
            PdfRenderingError re = new PdfRenderingError(this.previousLock, PdfRenderingErrorType.TooManyGraphicsStateRestores, ServerEventArgs.ShowConfig(218));
            this.urlAvailable.Add(re);

            if (this.nextGenerator == PdfRenderingErrorHandling.IgnorePageContentErrors || this.nextGenerator == PdfRenderingErrorHandling.IgnoreAllErrors)
              throw new PdfInvalidPageContentException(re.Message);
          }
        }
      }
      else if (op == PdfContentStreamOperatorType.GraphicsStateExtGState)
      {
        PdfCosName soName = objectOperands[0] as PdfCosName;

        // Applies the named ExtGState resource to the current top state in place.
        DetachWindow(soName, graphicsState.Peek());
      }
      else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
      {
        PdfCosName csID = objectOperands[0] as PdfCosName;
        // SetStrokeColorSpace goes through UpdateEmulator and SetFillColorSpace through
        // CleanCommand. The device-color operators below call the same two methods with a fixed
        // device name.
        UpdateEmulator(csID);
      }
      else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
      {
        PdfCosName csID = objectOperands[0] as PdfCosName;

        CleanCommand(csID);
      }
      else if (op == PdfContentStreamOperatorType.SetStrokeColor)
      {
        PdfGraphicsState gs = graphicsState.Peek();

        // The component count of the current stroke color space decides how many operands are
        // copied, starting at index 1. Example: with a three-component space, operands 1 to 3
        // become StrokeColor.
        double[] doubles = new double[gs.StrokeColorSpace.ColorComponentCount];

        Array.Copy(doubleOperands, 1, doubles, 0, doubles.Length);

        gs.StrokeColor = doubles;
      }
      else if (op == PdfContentStreamOperatorType.SetStrokeColorExtended)
      {
        PdfGraphicsState gs = this.graphicsState.Peek();

        if (gs.StrokeColorSpace != null)
        {
          // In a Pattern space the first name operand selects the pattern resource. Its ID is
          // stored before the lookup, so it is kept even when the resource is missing.
          if (gs.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
          {
            gs.StrokeColorSpaceID = objectOperands[0].ToString();
            PdfCosDictionary pattern = ((PdfContentStreamContainer)this.context).GetPatternResource(objectOperands[0] as PdfCosName);

            if (pattern != null)
            {
              // PatternType defaults to 0 when absent, which matches neither branch, so only the
              // ID is kept. Type 2 builds a GraphicPattern whose Shading comes from QuoteView,
              // which also reads the pattern's Matrix.
              int ptype = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);

              if (ptype == 1) // tilling pattern
              {
                // PaintType defaults to 1. Only PaintType 2 copies color operands, always exactly
                // four values from index 1, before the pattern is handed to addressList with true
                // for stroke.
                if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
                {
                  double[] doubles = new double[4];

                  Array.Copy(doubleOperands, 1, doubles, 0, doubles.Length);
                  gs.StrokeColor = doubles;
                }

                this.addressList(pattern, gs as PdfRenderingGraphicsState, true);

              }
              else if (ptype == 2)  // shading pattern
              {
                (gs as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();

                (gs as PdfRenderingGraphicsState).StrokePattern.Shading = this.QuoteView(gs, pattern);
              }
            }
          }
          else
          {
            // A non-pattern space copies as many operands as it has components. When
            // StrokeColorSpace is null, this operator changes nothing.
            double[] doubles = new double[gs.StrokeColorSpace.ColorComponentCount];

            Array.Copy(doubleOperands, 1, doubles, 0, doubles.Length);
            gs.StrokeColor = doubles;
          }
        }
      }
      else if (op == PdfContentStreamOperatorType.SetFillColor)
      {
        PdfGraphicsState gs = graphicsState.Peek();

        // Same as the stroke case, using the fill color space and FillColor.
        double[] doubles = new double[gs.FillColorSpace.ColorComponentCount];

        Array.Copy(doubleOperands, 1, doubles, 0, doubles.Length);

        gs.FillColor = doubles;
      }
      else if (op == PdfContentStreamOperatorType.SetFillColorExtended)
      {
        // Mirrors SetStrokeColorExtended for the fill side and passes false to addressList.
        PdfGraphicsState gs = this.graphicsState.Peek();

        if (gs.FillColorSpace != null)
        {
          if (gs.FillColorSpace.Type == PdfColorSpaceType.Pattern)
          {
            gs.FillColorSpaceID = objectOperands[0].ToString();

            PdfCosDictionary pattern = ((PdfContentStreamContainer)this.context).GetPatternResource(objectOperands[0] as PdfCosName);

            if (pattern != null)
            {
              int ptype = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);

              if (ptype == 1) // tilling pattern
              {
                if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
                {
                  double[] doubles = new double[4];

                  Array.Copy(doubleOperands, 1, doubles, 0, doubles.Length);
                  gs.FillColor = doubles;
                }

                this.addressList(pattern, gs as PdfRenderingGraphicsState, false);
              }
              else if (ptype == 2)  // shading pattern
              {
                (gs as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();

                (gs as PdfRenderingGraphicsState).FillPattern.Shading = this.QuoteView(gs, pattern);
              }
            }
          }
          else
          {
            double[] doubles = new double[gs.FillColorSpace.ColorComponentCount];

            Array.Copy(doubleOperands, 1, doubles, 0, doubles.Length);
            gs.FillColor = doubles;
          }
        }
      }
      else if (op == PdfContentStreamOperatorType.SetStrokeRGBColor)
      {
        // The stroke space is set to DeviceRGB first, so the array takes that space's component
        // count and operands 1 to 3 fill it.
        UpdateEmulator(PdfNames.DeviceRGB);

        PdfGraphicsState gs = this.graphicsState.Peek();

        double[] doubles = new double[gs.StrokeColorSpace.ColorComponentCount];

        for (int i = 1; i < 4; i++)
          doubles[i - 1] = doubleOperands[i];

        gs.StrokeColor = doubles;
      }
      else if (op == PdfContentStreamOperatorType.SetFillRGBColor)
      {
        // Fill counterpart of the RGB case: CleanCommand selects DeviceRGB, then operands 1 to 3
        // are copied.
        CleanCommand(PdfNames.DeviceRGB);

        PdfGraphicsState gs = this.graphicsState.Peek();

        double[] doubles = new double[gs.FillColorSpace.ColorComponentCount];

        for (int i = 1; i < 4; i++)
          doubles[i - 1] = doubleOperands[i];

        gs.FillColor = doubles;
      }
      else if (op == PdfContentStreamOperatorType.SetStrokeCMYKColor)
      {
        // CMYK copies operands 1 to 4 into an array sized by the newly selected stroke space.
        UpdateEmulator(PdfNames.DeviceCMYK);

        PdfGraphicsState gs = this.graphicsState.Peek();

        double[] doubles = new double[gs.StrokeColorSpace.ColorComponentCount];

        for (int i = 1; i < 5; i++)
          doubles[i - 1] = doubleOperands[i];

        gs.StrokeColor = doubles;
      }
      else if (op == PdfContentStreamOperatorType.SetFillCMYKColor)
      {
        CleanCommand(PdfNames.DeviceCMYK);

        PdfGraphicsState gs = this.graphicsState.Peek();

        double[] doubles = new double[gs.FillColorSpace.ColorComponentCount];

        for (int i = 1; i < 5; i++)
          doubles[i - 1] = doubleOperands[i];

        gs.FillColor = doubles;
      }
      else if (op == PdfContentStreamOperatorType.SetStrokeGrayColor)
      {
        // Gray copies only operand 1.
        UpdateEmulator(PdfNames.DeviceGray);

        PdfGraphicsState gs = this.graphicsState.Peek();

        double[] doubles = new double[gs.StrokeColorSpace.ColorComponentCount];

        for (int i = 1; i < 2; i++)
          doubles[i - 1] = doubleOperands[i];

        gs.StrokeColor = doubles;
      }
      else if (op == PdfContentStreamOperatorType.SetFillGrayColor)
      {
        // Fill gray likewise takes one operand after CleanCommand selects DeviceGray.
        CleanCommand(PdfNames.DeviceGray);

        PdfGraphicsState gs = this.graphicsState.Peek();

        double[] doubles = new double[gs.FillColorSpace.ColorComponentCount];

        for (int i = 1; i < 2; i++)
          doubles[i - 1] = doubleOperands[i];

        gs.FillColor = doubles;
      }
      else if (op == PdfContentStreamOperatorType.TransformCurrentMatrix)
      {
        PdfMatrix matrix = new PdfMatrix(
          doubleOperands[1], doubleOperands[2], doubleOperands[3],
          doubleOperands[4], doubleOperands[5], doubleOperands[6]);

        PdfGraphicsState gs = this.graphicsState.Peek();

        // The new matrix is combined in place with the CTM of the current top state, with false
        // passed to Multiply.
        gs.CTM.Multiply(matrix, false);
      }
      else if (op == PdfContentStreamOperatorType.MoveTo)
      {
        // Path construction only adds to previousWindow; nothing is drawn until a painting
        // operator arrives.
        this.previousWindow.JoinFile(doubleOperands[1], doubleOperands[2]);
      }
      else if (op == PdfContentStreamOperatorType.LineTo)
      {
        this.previousWindow.ExitSolution(doubleOperands[1], doubleOperands[2]);
      }
      else if (op == PdfContentStreamOperatorType.Rectangle)
      {
        // Builds the rectangle as a move, three lines and a close, then calls DeployNetwork at the
        // starting corner. Example: operands 10 20 30 40 give corners (10,20), (40,20), (40,60),
        // (10,60).
        double px1, py1, zx2, zy2;

        px1 = doubleOperands[1];
        py1 = doubleOperands[2];

        zx2 = doubleOperands[3];
        zy2 = doubleOperands[4];

        this.previousWindow.JoinFile(px1, py1);

        this.previousWindow.ExitSolution(px1 + zx2, py1);
        this.previousWindow.ExitSolution(px1 + zx2, py1 + zy2);
        this.previousWindow.ExitSolution(px1, py1 + zy2);

        this.previousWindow.RegisterMethod();

        this.previousWindow.DeployNetwork(px1, py1);
      }
      else if (op == PdfContentStreamOperatorType.CurveTo1)
      {
        // CurveTo1 takes six operands, while CurveTo2 and CurveTo3 take four and go to two
        // different path methods.
        this.previousWindow.EnablePackage(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4],
          doubleOperands[5], doubleOperands[6]);
      }
      else if (op == PdfContentStreamOperatorType.CurveTo2)
      {
        this.previousWindow.UnregisterPath(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
      }
      else if (op == PdfContentStreamOperatorType.CurveTo3)
      {
        this.previousWindow.EditControl(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
      }
      else if (op == PdfContentStreamOperatorType.ClosePath)
      {
        // Closing is RegisterMethod, the same call used by the rectangle and the close-and-paint
        // operators.
        this.previousWindow.RegisterMethod();
      }
      else if (op == PdfContentStreamOperatorType.EndPath)
      {
        // EndPath paints nothing but still applies a pending clip. Unlike the painting operators,
        // it does so even while drawing is disabled.
        if (propStoreCollection != null)
        {
          this.timerInstance(propStoreCollection, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.@lock, false);

          this.propStoreCollection = null;
        }

        this.UnregisterActivator();
      }
      else if (op == PdfContentStreamOperatorType.SetLineWidth)
      {
        PdfGraphicsState gs = this.graphicsState.Peek();

        gs.LineWidth = doubleOperands[1];
      }
      else if (op == PdfContentStreamOperatorType.SetLineJoinStyle)
      {
        PdfGraphicsState gs = this.graphicsState.Peek();

        // The operand is truncated to int and cast to the enum; the cap style below is handled the
        // same way.
        gs.LineJoin = (PdfLineJoin)(int)doubleOperands[1];
      }
      else if (op == PdfContentStreamOperatorType.SetLineCapStyle)
      {
        PdfGraphicsState gs = this.graphicsState.Peek();

        gs.LineCap = (PdfLineCap)(int)doubleOperands[1];
      }
      else if (op == PdfContentStreamOperatorType.SetDashPattern)
      {
        PdfGraphicsState gs = this.graphicsState.Peek();

        gs.DashPhase = doubleOperands[1];
        // DashPattern comes from the array operand through MemoryInvoker.ShowConfig, and the phase
        // from operand 1.
        gs.DashPattern = MemoryInvoker.ShowConfig(objectOperands[0] as PdfCosArray);
      }
      else if (op == PdfContentStreamOperatorType.StrokePath)
      {
        // While hidden, neither the stroke nor the pending clip is sent on. UnregisterActivator
        // still resets the path and drops the clip.
        if (managerCache)
        {
          this.fontLength(previousWindow, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);

          if (propStoreCollection != null)
          {
            this.timerInstance(propStoreCollection, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.@lock, false);

            this.propStoreCollection = null;
          }
        }

        this.UnregisterActivator();
      }

      else if (op == PdfContentStreamOperatorType.CloseAndStrokePath)
      {
        if (managerCache)
        {
          // The path is closed only when visible, right before stroking.
          previousWindow.RegisterMethod();

          this.fontLength(previousWindow, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);

          if (propStoreCollection != null)
          {
            this.timerInstance(propStoreCollection, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.@lock, false);

            this.propStoreCollection = null;
          }
        }

        this.UnregisterActivator();
      }

      else if (op == PdfContentStreamOperatorType.FillPathUsingNonZeroWinding || op == PdfContentStreamOperatorType.FillPath)
      {
        // Both of these fill operator types use the nonzero winding rule.
        if (managerCache)
        {
          this.syncObjectToken(previousWindow, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);

          if (propStoreCollection != null)
          {
            this.timerInstance(propStoreCollection, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.@lock, false);

            this.propStoreCollection = null;
          }
        }

        this.UnregisterActivator();
      }
      else if (op == PdfContentStreamOperatorType.FillPathUsingAlternate)
      {
        if (managerCache)
        {
          this.syncObjectToken(previousWindow, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Alternate, false);

          if (propStoreCollection != null)
          {
            this.timerInstance(propStoreCollection, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.@lock, false);

            this.propStoreCollection = null;
          }
        }

        this.UnregisterActivator();
      }
      else if (op == PdfContentStreamOperatorType.CloseAndFillAndStrokePathUsingNonZeroWinding)
      {
        // Closes the path, then fills with the winding rule and strokes through optionsMap.
        if (managerCache)
        {
          previousWindow.RegisterMethod();

          this.optionsMap(previousWindow, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);

          if (propStoreCollection != null)
          {
            this.timerInstance(propStoreCollection, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.@lock, false);

            this.propStoreCollection = null;
          }
        }

        this.UnregisterActivator();
      }
      else if (op == PdfContentStreamOperatorType.CloseAndFillAndStrokePathUsingAlternate)
      {
        if (managerCache)
        {
          previousWindow.RegisterMethod();

          this.optionsMap(previousWindow, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Alternate, false);

          if (propStoreCollection != null)
          {
            this.timerInstance(propStoreCollection, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.@lock, false);

            this.propStoreCollection = null;
          }
        }

        this.UnregisterActivator();
      }
      else if (op == PdfContentStreamOperatorType.FillAndStrokePathUsingNonZeroWinding)
      {
        if (managerCache)
        {
          this.optionsMap(previousWindow, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);

          if (propStoreCollection != null)
          {
            this.timerInstance(propStoreCollection, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.@lock, false);

            this.propStoreCollection = null;
          }
        }

        this.UnregisterActivator();
      }
      else if (op == PdfContentStreamOperatorType.FillAndStrokePathUsingAlternate)
      {
        if (managerCache)
        {
          this.optionsMap(previousWindow, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Alternate, false);

          if (propStoreCollection != null)
          {
            this.timerInstance(propStoreCollection, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.@lock, false);

            this.propStoreCollection = null;
          }
        }

        this.UnregisterActivator();
      }
      else if (op == PdfContentStreamOperatorType.ClipNonZero)
      {
        // A two-point path whose first operator code is 0 is not taken as a clip. An earlier
        // pending clip then stays as it was.
        if (this.previousWindow.PointsCount == 2)
        {
          if (this.previousWindow.Operators[this.previousWindow.OperatorsStart] == 0)
            return;
        }

        // Only marks the clip as pending; the next painting operator or EndPath applies it.
        this.propStoreCollection = this.previousWindow;
        this.@lock = PdfFillMode.Winding;
      }
      else if (op == PdfContentStreamOperatorType.ClipEvenOdd)
      {
        if (this.previousWindow.PointsCount == 2)
        {
          if (this.previousWindow.Operators[this.previousWindow.OperatorsStart] == 0)
            return;
        }

        this.propStoreCollection = this.previousWindow;
        this.@lock = PdfFillMode.Alternate;
      }
      else if (op == PdfContentStreamOperatorType.ShadingFill)
      {
        if (managerCache)
        {
          PdfCosName shName = objectOperands[0] as PdfCosName;

          // Resolves the named shading resource and casts the result. If QuoteView returns null,
          // activeData receives null.
          GraphicShading graphicShading = (GraphicShading)this.QuoteView(this.graphicsState.Peek(), shName);

          this.activeData(graphicShading, this.graphicsState.Peek() as PdfRenderingGraphicsState); ;
        }
      }
      else if (op == PdfContentStreamOperatorType.DrawXObject)
      {
        if (managerCache)
        {
          PdfCosName xName = objectOperands[0] as PdfCosName;

          // XObject errors use their own rules. Only ThrowExceptionForAnyErrors throws at once;
          // other modes record the error, and IgnoreAllErrors then throws too.
          PdfCosObject xObject = ((PdfContentStreamContainer)this.context).GetXObjectResource(xName);

          if (xObject != null)
          {
            PdfCosStream stream = xObject as PdfCosStream;

            // A resource that is not a stream is recorded as InvalidObjectType and the operator
            // ends.
            if (stream == null)
            {
              switch (this.nextGenerator)
              {
                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:

                  throw new PdfInvalidDataException(ServerEventArgs.ShowConfig(348) + xName.Value + ServerEventArgs.ShowConfig(365));

                default:
                  {
                    var re = new PdfRenderingError(this.previousLock, PdfRenderingErrorType.InvalidObjectType,
                      ServerEventArgs.ShowConfig(348) + xName.Value + ServerEventArgs.ShowConfig(365));

                    this.urlAvailable.Add(re);

                    if (this.nextGenerator == PdfRenderingErrorHandling.IgnoreAllErrors)
                      throw new PdfInvalidDataException(re.Message);
                  }
                  return;
              }
            }

            // A missing or empty data stream is recorded as MissingImageData, but processing
            // continues with the subtype check below.
            if (stream.InternalStream == null || stream.InternalStream.Length == 0)
            {
              switch (this.nextGenerator)
              {
                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:

                  throw new PdfInvalidDataException(ServerEventArgs.ShowConfig(412) + xName.Value);

                default:
                  {
                    var re = new PdfRenderingError(this.previousLock, PdfRenderingErrorType.MissingImageData,
                      ServerEventArgs.ShowConfig(412) + xName.Value);

                    this.urlAvailable.Add(re);

                    if (this.nextGenerator == PdfRenderingErrorHandling.IgnoreAllErrors)
                      throw new PdfInvalidDataException(re.Message);
                  }
                  break;
              }
            }


            PdfCosName subType = stream[PdfNames.Subtype] as PdfCosName;

            // Without a Subtype name, the XObject is skipped silently.
            if (subType == null)
              return;

            // Subtype ShowConfig(463) is decoded as an image. A result with an ImageStream goes to
            // nextAddress when it is a mask and to previousAddress otherwise.
            if (subType.Value == ServerEventArgs.ShowConfig(463))
            {
              PdfVisualImage vi = PdfImageDecoder.Decode(stream, true, true, false, this.variableInstance);

              if (vi != null)
              {
                if (vi.ImageStream != null)
                {
                  if (vi.IsImageMask)
                    this.nextAddress(new GraphicImage(new ImageRenderingSurface(vi, true)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
                  else
                    this.previousAddress(new GraphicImage(new ImageRenderingSurface(vi, false)), this.graphicsState.Peek() as PdfRenderingGraphicsState);

                  return;
                }
              }

              // A decode that yields no image, or an image without a stream, falls through to a
              // MissingImageData error.
              switch (this.nextGenerator)
              {
                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:

                  throw new PdfInvalidDataException(ServerEventArgs.ShowConfig(476) + xName.Value + ServerEventArgs.ShowConfig(511));

                default:
                  {
                    var re = new PdfRenderingError(this.previousLock, PdfRenderingErrorType.MissingImageData,
                      ServerEventArgs.ShowConfig(476) + xName.Value + ServerEventArgs.ShowConfig(511));

                    this.urlAvailable.Add(re);

                    if (this.nextGenerator == PdfRenderingErrorHandling.IgnoreAllErrors)
                      throw new PdfInvalidDataException(re.Message);
                  }
                  break;
              }
            }
            else if (subType.Value == ServerEventArgs.ShowConfig(554))
            {
              // Parent points at the current container only during the lineMap call and is cleared
              // right after.
              stream[PdfNames.Parent] = (context as PdfContentStreamContainer).ContentStreamContainer;

              this.lineMap(stream, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);

              stream[PdfNames.Parent] = null;
            }
          }
          else
          {
            // The name did not resolve to any resource, so the error is recorded as MissingObject.
            switch (this.nextGenerator)
            {
              case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:

                throw new PdfInvalidDataException(ServerEventArgs.ShowConfig(348) + xName.Value + ServerEventArgs.ShowConfig(565));

              default:
                {
                  var re = new PdfRenderingError(this.previousLock, PdfRenderingErrorType.MissingObject,
                    ServerEventArgs.ShowConfig(348) + xName.Value + ServerEventArgs.ShowConfig(565));

                  this.urlAvailable.Add(re);

                  if (this.nextGenerator == PdfRenderingErrorHandling.IgnoreAllErrors)
                    throw new PdfInvalidDataException(re.Message);
                }
                break;
            }
          }
        }
      }
      else if (op == PdfContentStreamOperatorType.InlineImage)
      {
        // Inline images inside hidden content are skipped after their data is read.
        PdfVisualImage vi = this.HandleInlineImage(this.context as PdfContentStreamContainer, null, true, this.variableInstance);
        if (!this.managerCache)
          return;

        if (vi != null)
        {
          if (vi.ImageStream != null)
          {
            if (vi.IsImageMask)
              this.nextAddress(new GraphicImage(new ImageRenderingSurface(vi, true)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
            else
              this.previousAddress(new GraphicImage(new ImageRenderingSurface(vi, false)), this.graphicsState.Peek() as PdfRenderingGraphicsState);

            return;
          }
        }

        // When the inline image yields no data, the same rules as for image XObjects apply.
        switch (this.nextGenerator)
        {
          case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:

            throw new PdfInvalidDataException(ServerEventArgs.ShowConfig(604));

          default:
            {
              var re = new PdfRenderingError(this.previousLock, PdfRenderingErrorType.MissingImageData,
                ServerEventArgs.ShowConfig(604));

              this.urlAvailable.Add(re);

              if (this.nextGenerator == PdfRenderingErrorHandling.IgnoreAllErrors)
                throw new PdfInvalidDataException(re.Message);
            }
            break;
        }
      }
      else if (op == PdfContentStreamOperatorType.BeginText)
      {
        // Starts a text object: the counter is stamped into ReduceClient, and Tm, Tlm and
        // RemoveComponent are reset to identity.
        PdfRenderingGraphicsState gs = this.graphicsState.Peek() as PdfRenderingGraphicsState;

        this.sessionEnabled++;
        gs.ReduceClient = this.sessionEnabled;

        gs.Tm = new PdfMatrix();

        // Tm and Tlm refer to the same matrix object here and after SetTextMatrix. The line-moving
        // operators translate Tlm in place and then give Tm its own copy.
        gs.Tlm = gs.Tm;
        // RemoveComponent is the running glyph position that ShowAction and UpdateActivity
        // advance. It is kept as a separate object from Tlm.
        gs.RemoveComponent = new PdfMatrix();
      }
      else if (op == PdfContentStreamOperatorType.EndText)
      {
        PdfRenderingGraphicsState gs = this.graphicsState.Peek() as PdfRenderingGraphicsState;

        // A path held in SelectDomain is applied through timerInstance with Winding and true, then
        // cleared, so it is applied once per text object.
        if (gs.SelectDomain != null)
        {
          this.timerInstance(gs.SelectDomain, gs, PdfFillMode.Winding, true);
          gs.SelectDomain = null;
        }
      }
      else
      {
        if (op == PdfContentStreamOperatorType.SetTextMatrix)
        {
          PdfMatrix textMatrix = new PdfMatrix(
            doubleOperands[1], doubleOperands[2], doubleOperands[3],
            doubleOperands[4], doubleOperands[5], doubleOperands[6]);

          PdfRenderingGraphicsState gs = this.graphicsState.Peek() as PdfRenderingGraphicsState;

          // Tm and Tlm share the new matrix, and RemoveComponent gets a copy so glyph advances do
          // not move the line start.
          gs.Tm = textMatrix;
          gs.Tlm = textMatrix;
          gs.RemoveComponent = new PdfMatrix(textMatrix);
        }
        else
        {
          if (op == PdfContentStreamOperatorType.SetTextRenderingMode)
          {
            // The operand is cast directly to the enum.
            this.graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)doubleOperands[1];
          }
          else if (op == PdfContentStreamOperatorType.SetHorizontalTextScale)
          {
            // PDF files uses values from 0 to 100 (percent mode), divide by 100 to get fraction.

            this.graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100;
          }
          else if (op == PdfContentStreamOperatorType.SetTextRise)
          {
            this.graphicsState.Peek().TextRise = doubleOperands[1];
          }
          else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
          {
            this.graphicsState.Peek().CharacterSpacing = doubleOperands[1];
          }
          else if (op == PdfContentStreamOperatorType.SetWordSpacing)
          {
            this.graphicsState.Peek().WordSpacing = doubleOperands[1];
          }
          else if (op == PdfContentStreamOperatorType.SetTextLeading)
          {
            this.graphicsState.Peek().TextLeading = doubleOperands[1];
          }
          else if (op == PdfContentStreamOperatorType.MoveToNextLine)
          {
            PdfRenderingGraphicsState gs = this.graphicsState.Peek() as PdfRenderingGraphicsState;

            // Translates the line start by operands 1 and 2 in its own space. The current and
            // glyph positions then restart from copies of it.
            gs.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
            gs.Tm = new PdfMatrix(gs.Tlm);
            gs.RemoveComponent = new PdfMatrix(gs.Tlm);
          }
          else if (op == PdfContentStreamOperatorType.MoveToNextLineAndSetLeading)
          {
            PdfRenderingGraphicsState gs = this.graphicsState.Peek() as PdfRenderingGraphicsState;

            // Leading is set to the negated y offset before the move. Example: offsets 0 and -14
            // set TextLeading to 14 and move the line start down by 14.
            gs.TextLeading = -doubleOperands[2];

            gs.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
            gs.Tm = new PdfMatrix(gs.Tlm);
            gs.RemoveComponent = new PdfMatrix(gs.Tlm);
          }
          else if (op == PdfContentStreamOperatorType.MoveToStartOfNextLine)
          {
            PdfRenderingGraphicsState gs = this.graphicsState.Peek() as PdfRenderingGraphicsState;

            // Moves down by TextLeading. Example: a leading of 14 translates the line start by (0,
            // -14).
            gs.Tlm.Translate(0, -gs.TextLeading);
            gs.Tm = new PdfMatrix(gs.Tlm);

            gs.RemoveComponent = new PdfMatrix(gs.Tlm);
          }
          else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
          {
            PdfCosName fontName = objectOperands[0] as PdfCosName;

            double size = doubleOperands[1];

            PdfRenderingGraphicsState gs = this.graphicsState.Peek() as PdfRenderingGraphicsState;

            // Font resolution may record or throw an error and falls back to a substitute font.
            // GeneratePartition is still null if no builder was made, and text showing then does
            // nothing.
            gs.GeneratePartition = this.SplitTemplate(gs, fontName);
            gs.FontSize = size;
          }
          else if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowTextWithPositioning)
          {
            // Text showing is skipped entirely while hidden, so the glyph position is not advanced
            // for hidden text.
            if (this.managerCache)
              DisconnectBuilder(objectOperands[0]);
          }
          else if (op == PdfContentStreamOperatorType.ShowTextAndMoveToNextLine)
          {
            // The line move is done only when visible, together with the showing.
            if (this.managerCache)
            {
              PdfRenderingGraphicsState gs = this.graphicsState.Peek() as PdfRenderingGraphicsState;

              gs.Tlm.Translate(0, -gs.TextLeading);
              gs.Tm = new PdfMatrix(gs.Tlm);
              gs.RemoveComponent = new PdfMatrix(gs.Tlm);

              this.DisconnectBuilder(objectOperands[0]);
            }
          }
          else if (op == PdfContentStreamOperatorType.ShowTextMoveToNextLineWithWordAndCharacterSpacing)
          {
            // Word spacing comes from operand 1 and character spacing from operand 2. Like the
            // line move, they are set only when visible.
            if (this.managerCache)
            {
              PdfRenderingGraphicsState gs = this.graphicsState.Peek() as PdfRenderingGraphicsState;

              gs.WordSpacing = doubleOperands[1];
              gs.CharacterSpacing = doubleOperands[2];

              gs.Tlm.Translate(0, -gs.TextLeading);
              gs.Tm = new PdfMatrix(gs.Tlm);
              gs.RemoveComponent = new PdfMatrix(gs.Tlm);

              this.DisconnectBuilder(objectOperands[0]);
            }
          }
          else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
          {
            // An operator outside the enum is reported as InvalidPageContentToken. The listed
            // Ignore modes record it, and IgnorePageContentErrors and IgnoreAllErrors then throw;
            // a mode not listed does nothing.
            string tmp = ServerEventArgs.ShowConfig(689);

            switch (this.nextGenerator)
            {
              case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
              case PdfRenderingErrorHandling.ThrowException:

                throw new PdfInvalidPageContentException(tmp);

              case PdfRenderingErrorHandling.IgnorePageContentErrors:
              case PdfRenderingErrorHandling.IgnoreAllErrors:
              case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
              case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                {
                  var re = new PdfRenderingError(this.previousLock, PdfRenderingErrorType.InvalidPageContentToken, tmp);

                  this.urlAvailable.Add(re);

                  if (this.nextGenerator == PdfRenderingErrorHandling.IgnoreAllErrors ||
                      this.nextGenerator == PdfRenderingErrorHandling.IgnorePageContentErrors)
                    throw new PdfInvalidPageContentException(tmp);
                }
                break;
            }
          }
        }
      }
    }

    /// <summary>
    /// Nothing is flushed when parsing ends, so a pending clip or an unfinished path is left
    /// unused.
    /// </summary>
    public override void HandleEndParsing()
    {
    }

    /// <summary>
    /// Copies ExtGState entries onto captionCache, using each current value as the default so
    /// absent keys leave it unchanged. Nothing happens when the resource is missing.
    /// </summary>
    private void DetachWindow(PdfCosName namesAvailable, PdfGraphicsState captionCache)
    {
      PdfCosDictionary gsDict = ((PdfContentStreamContainer)this.context).GetGraphicsStateResource(namesAvailable);

      if (gsDict != null)
      {
        captionCache.LineWidth = gsDict.GetKeyValueAsNumber(PdfNames.LW, captionCache.LineWidth);

        // Cap and join are read as numbers, truncated to int and cast to the enums.
        captionCache.LineCap = (PdfLineCap)(int)gsDict.GetKeyValueAsNumber(PdfNames.LC, (int)captionCache.LineCap);
        captionCache.LineJoin = (PdfLineJoin)(int)gsDict.GetKeyValueAsNumber(PdfNames.LJ, (int)captionCache.LineJoin);
        captionCache.MiterLimit = gsDict.GetKeyValueAsNumber(PdfNames.ML, captionCache.MiterLimit);

        captionCache.FillAlpha = gsDict.GetKeyValueAsNumber(PdfNames.ca, captionCache.FillAlpha);
        captionCache.StrokeAlpha = gsDict.GetKeyValueAsNumber(PdfNames.CA, captionCache.StrokeAlpha);

        // A dictionary SMask builds a new soft mask, and a name equal to ShowConfig(762) clears
        // it. Any other value keeps the existing mask.
        PdfCosDictionary smd = gsDict[PdfNames.SMask] as PdfCosDictionary;

        if (smd != null)
        {
          (captionCache as PdfRenderingGraphicsState).IncreaseComponent = GraphicSoftMask.BatchBuildActivity(smd, managerAvailable);
        }
        else
        {
          PdfCosName smn = gsDict[PdfNames.SMask] as PdfCosName;
          if (smn != null)
          {
            if (smn.Value == ServerEventArgs.ShowConfig(762))
              (captionCache as PdfRenderingGraphicsState).IncreaseComponent = null;
          }
        }

        // lastAddress runs once the resource is found, whether or not the soft mask changed.
        this.lastAddress((captionCache as PdfRenderingGraphicsState));

        // Any failure while reading or parsing the blend mode is swallowed. BlendMode then keeps
        // its value and currentFilter is not called.
        try
        {
          // BM defaults to ShowConfig(773), and ShowConfig(788) is mapped to it. The leading
          // character is dropped and the rest is parsed case-insensitively as a PdfBlendMode.
          string bme = gsDict.GetKeyValueAsString(PdfNames.BM, ServerEventArgs.ShowConfig(773));

          if (bme == ServerEventArgs.ShowConfig(788))
            bme = ServerEventArgs.ShowConfig(773);

          captionCache.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), bme.Substring(1), true);
          this.currentFilter((captionCache as PdfRenderingGraphicsState));
        }
        catch { }
      }
    }

    /// <summary>
    /// Looks up the named shading resource and builds it with the dictionary overload.
    /// </summary>
    private GraphicShading QuoteView(PdfGraphicsState namesAvailable, PdfCosName captionCache)
    {
      PdfCosDictionary pattern = ((PdfContentStreamContainer)this.context).GetShadingResource(captionCache);

      return this.QuoteView(namesAvailable, pattern);
    }


    /// <summary>
    /// Builds a shading from either a pattern dictionary or a shading dictionary. A PatternType key
    /// marks a pattern: its Matrix is read and its Shading entry replaces the dictionary.
    /// </summary>
    private GraphicShading QuoteView(PdfGraphicsState namesAvailable, PdfCosDictionary captionCache)
    {
      GraphicShading graphicShading = null;
      PdfMatrix matrixX = null;

      if (captionCache != null)
      {
        if (captionCache[PdfNames.PatternType] != null)
        {
          PdfCosArray ar = captionCache[PdfNames.Matrix] as PdfCosArray;

          if (ar != null)
          {
            double[] p = MemoryInvoker.ShowConfig(ar);

            // Indices 0 to 5 are read, so the Matrix array must hold at least six numbers.
            matrixX = new PdfMatrix(p[0], p[1], p[2], p[3], p[4], p[5]);
          }

          captionCache = captionCache[PdfNames.Shading] as PdfCosDictionary;
        }

        // This is null when the pattern has no Shading dictionary. No shading is built then, and
        // null is returned.
        if (captionCache != null)
          graphicShading = GraphicShading.FindStub(captionCache, managerAvailable);
      }

      if (graphicShading != null)
      {
        // sets the pattern transformation matrix

        if (matrixX != null)
        {
          // With a pattern matrix, Matrix and CTM are the same matrix object. Without one, Matrix
          // is identity and CTM is a copy of the state's CTM taken at this moment.
          graphicShading.Matrix = matrixX;
          graphicShading.CTM = matrixX;
        }
        else
        {
          graphicShading.Matrix = new PdfMatrix();
          graphicShading.CTM = new PdfMatrix(namesAvailable.CTM);
        }
      }

      return graphicShading;
    }

    /// <summary>
    /// Returns the glyph builder for a font resource name and sets the state's FontDictionary. The
    /// name cache is checked first, then the object-number cache, and only then is a new builder
    /// created.
    /// </summary>
    private GroupEditor SplitTemplate(PdfGraphicsState namesAvailable, PdfCosName captionCache)
    {
      GroupEditor tParser = null;

      string templateFormat_Font = ServerEventArgs.ShowConfig(895) + captionCache.Value;

      long oon = 0;

      PdfCosDictionary pd = ((PdfContentStreamContainer)this.context).GetFontResource(captionCache);

      // For a missing font, ThrowExceptionForAnyErrors throws at once. Every listed mode records
      // MissingObject, and IgnoreAllErrors then throws. Otherwise a substitute Type1 WinAnsi
      // dictionary with BaseFont ShowConfig(944) is used.
      if (pd == null)
      {
        string tmp = ServerEventArgs.ShowConfig(900) + captionCache.Value + ServerEventArgs.ShowConfig(911);

        switch (this.nextGenerator)
        {
          case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:

            throw new PdfInvalidPageContentException(tmp);

          case PdfRenderingErrorHandling.ThrowException:
          case PdfRenderingErrorHandling.IgnorePageContentErrors:
          case PdfRenderingErrorHandling.IgnoreAllErrors:
          case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
          case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
            {
              var re = new PdfRenderingError(this.previousLock, PdfRenderingErrorType.MissingObject, tmp);

              this.urlAvailable.Add(re);

              if (this.nextGenerator == PdfRenderingErrorHandling.IgnoreAllErrors)
                throw new PdfInvalidPageContentException(tmp);
            }
            break;
        }

        // The substitute has no original object number, so its builder is cached by name only.
        pd = new PdfCosDictionaryContainer();

        pd[PdfNames.Type] = PdfNames.Font;
        pd[PdfNames.Subtype] = PdfNames.Type1;
        pd[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;

        pd[PdfNames.BaseFont] = new PdfCosName(ServerEventArgs.ShowConfig(944));
      }
      else
      {
        PdfCosDictionaryContainer tpd = pd as PdfCosDictionaryContainer;
        if (tpd != null)
          oon = tpd.OriginalObjectNumber;
      }

      // FontDictionary is set before the cache checks, so UpdateActivity can read BaseFont from it
      // even on a cache hit.
      namesAvailable.FontDictionary = pd;

      if (this.generatorPosition.ContainsKey(templateFormat_Font))
      {
        tParser = (GroupEditor)this.generatorPosition[templateFormat_Font];
      }
      else
      {
        if (oon != 0)
        {
          // A hit here returns without storing the builder under the name key, so later lookups of
          // the same name check this dictionary again.
          if (this.childQuery.ContainsKey(oon))
          {
            tParser = (GroupEditor)this.childQuery[oon];
            return tParser;
          }
        }

        PdfCosName subType = pd[PdfNames.Subtype] as PdfCosName;

        PdfCosObject desc = pd[PdfNames.DescendantFonts];
        PdfCosObject charProcs = pd[PdfNames.CharProcs];

        // Subtype ShowConfig(965) uses StreamToken.ShowConfig and ShowConfig(1027) uses
        // BatchBuildActivity; every other subtype uses TestAspect. Without a subtype, CharProcs
        // selects BatchBuildActivity and DescendantFonts selects ShowConfig.
        if (subType != null)
        {
          if (subType.Value == ServerEventArgs.ShowConfig(965))
            tParser = StreamToken.ShowConfig(pd, this.lockAvailable);
          else if (subType.Value == ServerEventArgs.ShowConfig(978))
            tParser = StreamToken.TestAspect(pd, this.lockAvailable);
          else if (subType.Value == ServerEventArgs.ShowConfig(991))
            tParser = StreamToken.TestAspect(pd, this.lockAvailable);
          else if (subType.Value == ServerEventArgs.ShowConfig(1008))
            tParser = StreamToken.TestAspect(pd, this.lockAvailable);
          else if (subType.Value == ServerEventArgs.ShowConfig(1027))
            tParser = StreamToken.BatchBuildActivity(pd);
          else
            tParser = StreamToken.TestAspect(pd, this.lockAvailable);
        }
        else if (charProcs != null)
        {
          tParser = StreamToken.BatchBuildActivity(pd);
        }
        else if (desc != null)
        {
          tParser = StreamToken.ShowConfig(pd, this.lockAvailable);
        }
        else
          tParser = StreamToken.TestAspect(pd, this.lockAvailable);

        // A null builder is not cached, so the same name is tried again on the next font operator.
        if (tParser != null)
        {
          this.generatorPosition[templateFormat_Font] = tParser;

          if (oon != 0)
            this.childQuery[oon] = tParser;
        }
      }

      return tParser;
    }

    /// <summary>
    /// Lays out one text-showing operand. A string is placed glyph by glyph, and an array mixes
    /// strings with numeric position adjustments. CopyControl starts empty, so it holds only this
    /// operator's glyphs.
    /// </summary>
    private void DisconnectBuilder(PdfCosObject namesAvailable)
    {
      PdfRenderingGraphicsState gs = this.graphicsState.Peek() as PdfRenderingGraphicsState;

      if (gs.GeneratePartition == null)
        return;

      gs.CopyControl = new List<GlyphDisplayContext>();

      if (namesAvailable.Type == PdfCosObjectType.Array)
      {
        PdfCosArray ar = namesAvailable as PdfCosArray;

        for (int i = 0; i < ar.Length; i++)
        {
          if (ar[i].Type == PdfCosObjectType.String)
            this.FormatAspect(gs, (PdfCosString)ar[i]);
          else if (ar[i].Type == PdfCosObjectType.Number)
          {
            // Adjustments are thousandths of the font size, negated. Example: 250 at size 12 gives
            // dx = -3, which ShowAction then scales by HorizontalScaling on horizontal fonts.
            double dx = -((PdfCosNumber)ar[i]).Value * gs.FontSize * 0.001;
            this.ShowAction(gs, dx);
          }
        }
      }
      else if (namesAvailable.Type == PdfCosObjectType.String)
      {
        PdfCosString cs = namesAvailable as PdfCosString;

        this.FormatAspect(gs, cs);
      }

      // fontHeader receives the state once all glyphs are collected. PublishFunction then runs on
      // the path object that glyph building used.
      this.fontHeader(gs);
      previousWindow.PublishFunction();
    }

    /// <summary>
    /// Walks the string's bytes and lets the font decode one code at a time. ResolveStore reports
    /// how many bytes it consumed, so single-byte and multi-byte encodings share the loop.
    /// </summary>
    private void FormatAspect(PdfRenderingGraphicsState namesAvailable, PdfCosString captionCache)
    {
      byte[] sBak = captionCache.BinaryValue;
      int i1 = 0;

      int bytesProcessed = 0;
      int charCode = 0;

      int glypIndex = -1;

      while (i1 < sBak.Length)
      {
        charCode = namesAvailable.GeneratePartition.DisconnectDockingPane.ResolveStore(sBak, i1, out bytesProcessed);

        glypIndex = namesAvailable.GeneratePartition.DisconnectDockingPane.ToggleReference(charCode);

        // A code with a negative glyph index gets no glyph and no advance.
        if (glypIndex >= 0)
        {
          this.UpdateActivity(namesAvailable, glypIndex);
        }

        // Word spacing applies only to code 32 taken from a single byte, and it is added even when
        // that code had no glyph. Example: a two-byte code whose value is 32 gets no word spacing.
        if (charCode == 32 && bytesProcessed == 1)
        {
          this.ShowAction(namesAvailable, namesAvailable.WordSpacing);
        }

        i1 += bytesProcessed;
      }
    }

    /// <summary>
    /// Moves the glyph position by captionCache. When SavePath is true the move is along x, scaled
    /// by HorizontalScaling; otherwise it is along y, unscaled.
    /// </summary>
    private void ShowAction(PdfRenderingGraphicsState namesAvailable, double captionCache)
    {
      if (namesAvailable.GeneratePartition.SavePath)
      {
        namesAvailable.RemoveComponent.Translate(captionCache * namesAvailable.HorizontalScaling, 0);
      }
      else
      {
        namesAvailable.RemoveComponent.Translate(0, captionCache);
      }
    }

    /// <summary>
    /// Places one glyph. It computes the origin from RemoveComponent and the font matrix, records
    /// the glyph in CopyControl, attaches an outline when allowed, then advances RemoveComponent by
    /// the width plus character spacing. captionCache is a glyph index, not a character code.
    /// </summary>
    private void UpdateActivity(PdfRenderingGraphicsState namesAvailable, int captionCache)
    {
      // Font matrix [size*Th, 0, 0, size, 0, rise]: horizontal scaling affects only x, and text
      // rise shifts y.
      PdfMatrix fontMatrix = new PdfMatrix(namesAvailable.FontSize * namesAvailable.HorizontalScaling, 0,
        0,
        namesAvailable.FontSize, 0, namesAvailable.TextRise);

      int fgps = namesAvailable.GeneratePartition.ChangeDockingPane(captionCache);

      PdfMatrix tm2 = null;

      // When SavePath is false, the position is saved and ProcessDirectory fills timerCache.
      // Entries 3 and 4, times 0.001 and the font size, move the origin back before placement.
      // Example: entry 3 of 500 at size 10 shifts x by -5. The saved copy is restored at the end.
      if (!namesAvailable.GeneratePartition.SavePath)
      {
        tm2 = new PdfMatrix(namesAvailable.RemoveComponent);

        namesAvailable.GeneratePartition.ProcessDirectory(captionCache, this.timerCache);

        double vx = this.timerCache[3] * 0.001;
        double vy = this.timerCache[4] * 0.001;

        double tvx = vx * namesAvailable.FontSize;
        double tvy = vy * namesAvailable.FontSize;

        namesAvailable.RemoveComponent.Translate(-tvx, -tvy);
      }

      PdfMatrix tm = new PdfMatrix(namesAvailable.RemoveComponent);
      tm.Multiply(fontMatrix);

      // The first glyph of the operator also sets ProcessNetwork: the same matrix with translation
      // zeroed, keeping only scale, rotation and skew.
      if (namesAvailable.CopyControl.Count == 0)
      {
        namesAvailable.ProcessNetwork = new PdfMatrix(tm);
        namesAvailable.ProcessNetwork.TX = 0;
        namesAvailable.ProcessNetwork.TY = 0;
      }

      GlyphDisplayContext itemUx = new GlyphDisplayContext();

      itemUx.GlyphIndex = fgps;

      itemUx.X = tm.TX;
      itemUx.Y = tm.TY;

      namesAvailable.CopyControl.Add(itemUx);

      // EditWindow overwrites timerCache. Entry 2 is the width passed to AddRegistry and, on
      // horizontal fonts, the advance width.
      namesAvailable.GeneratePartition.EditWindow(captionCache, this.timerCache);

      double vx3 = this.timerCache[2];

      // Outline building is skipped when RebuildTextFile.UpdateEmulator equals
      // ServerSet.activeKeywords. It is also skipped for glyph index 32 mapped to glyph 0 when the
      // decoder's RegisterMethod equals ShowConfig(1040).
      if (namesAvailable.GeneratePartition.RebuildPackage.RebuildTextFile.UpdateEmulator != ServerSet.activeKeywords)
      {
        {
          if (!(captionCache == 32 && fgps == 0 && namesAvailable.GeneratePartition.DisconnectDockingPane.RegisterMethod == ServerEventArgs.ShowConfig(1040)))
          {
            // When BaseFont equals ShowConfig(1073), the width passed to AddRegistry is 0. The
            // advance below still uses timerCache[2].
            if (namesAvailable.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == ServerEventArgs.ShowConfig(1073))
              vx3 = 0;

            // previousWindow is the working path for AddRegistry, and PublishFunction is called on
            // it first.
            this.previousWindow.PublishFunction();
            GlyphDefinition cacheEntry = namesAvailable.GeneratePartition.RebuildPackage.RebuildTextFile.AddRegistry(fgps, namesAvailable.GeneratePartition, vx3, this.previousWindow);

            itemUx.VectorGlyph = cacheEntry;
          }
        }
      }

      if (namesAvailable.GeneratePartition.SavePath)
      {
        // Example: width 500, size 12, character spacing 1 and scaling 1 give (6 + 1) * 1 = 7
        // units along x.
        double shift = ((this.timerCache[2] * 0.001 * namesAvailable.FontSize) + namesAvailable.CharacterSpacing) * namesAvailable.HorizontalScaling;
        namesAvailable.RemoveComponent.Translate(shift, 0);
      }
      else
      {
        // ProcessDirectory runs again because EditWindow overwrote timerCache. Its entry 2 sets
        // the shift, which is applied along y from the restored position before the displacement.
        namesAvailable.GeneratePartition.ProcessDirectory(captionCache, this.timerCache);

        double shift = ((this.timerCache[2] * 0.001 * namesAvailable.FontSize) + namesAvailable.CharacterSpacing);

        namesAvailable.RemoveComponent = tm2;

        namesAvailable.RemoveComponent.Translate(0, shift);
      }
    }

    /// <summary>
    /// Evaluates an optional-content dictionary for captionCache. A Type of ShowConfig(1088) is a
    /// single group checked by ExitMenu, and ShowConfig(1097) is a membership that combines several
    /// groups. Any other type, or a null keywordsCache, counts as visible.
    /// </summary>
    internal bool CheckMethod(PdfCosDictionary namesAvailable, PdfLayerRenderTarget captionCache)
    {
      bool visibility = true;

      if (this.keywordsCache != null)
      {
        string tn = namesAvailable.GetKeyValueAsString(PdfNames.Type, "");

        if (tn == ServerEventArgs.ShowConfig(1088))
        {
          visibility = this.ExitMenu(namesAvailable, captionCache);
        }
        else if (tn == ServerEventArgs.ShowConfig(1097))
        {
          PdfCosArray ox;

          ox = namesAvailable[PdfNames.OCGs] as PdfCosArray;

          // OCGs may be a single dictionary instead of an array. It is wrapped in a one-element
          // array so both forms share the loop below.
          if (ox == null)
          {
            PdfCosDictionary dx = namesAvailable[PdfNames.OCGs] as PdfCosDictionary;
            if (dx != null)
            {
              ox = new PdfCosArray();
              ox.Add(dx);
            }
          }

          if (ox != null)
          {
            bool[] bs = new bool[ox.Length];

            for (int i = 0; i < ox.Length; i++)
            {
              bs[i] = this.ExitMenu(ox[i] as PdfCosDictionary, captionCache);
            }

            // P defaults to ShowConfig(1108). ShowConfig(1121) needs all groups visible,
            // ShowConfig(1108) any, ShowConfig(1134) none, and ShowConfig(1149) not all. Example:
            // groups {visible, hidden} give false, true, false, true respectively. An unknown
            // policy leaves visibility true. With no groups, the all-style loops start and end at
            // true and the any-style loops at false.
            string c = namesAvailable.GetKeyValueAsString(PdfNames.P, ServerEventArgs.ShowConfig(1108));

            if (c == ServerEventArgs.ShowConfig(1121))
            {
              visibility = true;

              for (int i = 0; i < bs.Length; i++)
              {
                visibility = visibility && bs[i];
              }
            }
            else if (c == ServerEventArgs.ShowConfig(1108))
            {
              visibility = false;

              for (int i = 0; i < bs.Length; i++)
              {
                visibility = visibility || bs[i];
              }
            }
            else if (c == ServerEventArgs.ShowConfig(1134))
            {
              visibility = false;

              for (int i = 0; i < bs.Length; i++)
              {
                visibility = visibility || bs[i];
              }

              visibility = !visibility;
            }
            else if (c == ServerEventArgs.ShowConfig(1149))
            {
              visibility = true;

              for (int i = 0; i < bs.Length; i++)
              {
                visibility = visibility && bs[i];
              }

              visibility = !visibility;
            }
          }
        }
      }

      return visibility;
    }

    /// <summary>
    /// Decides one group's visibility for captionCache, and an Unknown target is visible. The base
    /// comes from the custom ViewState key, Usage View may override it, and a Print or Export
    /// target then checks its own Usage entry, so the most specific setting wins.
    /// </summary>
    private bool ExitMenu(PdfCosDictionary namesAvailable, PdfLayerRenderTarget captionCache)
    {
      if (captionCache == PdfLayerRenderTarget.Unknown)
        return true;

      bool menu = namesAvailable.GetKeyValueAsString(PdfCustomNames.ViewState, "") == ServerEventArgs.ShowConfig(1164);

      PdfCosDictionary usage = namesAvailable[PdfNames.Usage] as PdfCosDictionary;


      if (usage != null)
      {
        PdfCosDictionary vd = usage[PdfNames.View] as PdfCosDictionary;
        if (vd != null)
        {
          string ovs = vd.GetKeyValueAsString(PdfNames.ViewState, "");

          // ShowConfig(1164) makes the group visible and ShowConfig(1171) hidden. Any other value
          // keeps the earlier decision.
          if (ovs == ServerEventArgs.ShowConfig(1164))
            menu = true;
          else if (ovs == ServerEventArgs.ShowConfig(1171))
            menu = false;
        }




        // Only Print and Export have their own entry; other targets keep the view result. Example:
        // base hidden, View says ShowConfig(1164), Print says ShowConfig(1171) gives visible for
        // other targets but hidden for Print.
        switch (captionCache)
        {
          case PdfLayerRenderTarget.Print:

            PdfCosDictionary pd = usage[PdfNames.Print] as PdfCosDictionary;

            if (pd != null)
            {
              string ops = pd.GetKeyValueAsString(PdfNames.PrintState, "");

              if (ops == ServerEventArgs.ShowConfig(1164))
                menu = true;
              else if (ops == ServerEventArgs.ShowConfig(1171))
                menu = false;
            }

            break;

          case PdfLayerRenderTarget.Export:

            PdfCosDictionary export2 = usage[PdfNames.Export] as PdfCosDictionary;

            if (export2 != null)
            {
              string exportOps = export2.GetKeyValueAsString(PdfNames.ExportState, "");

              if (exportOps == ServerEventArgs.ShowConfig(1164))
                menu = true;
              else if (exportOps == ServerEventArgs.ShowConfig(1171))
                menu = false;
            }

            break;
        }
      }

      return menu;
    }
  }
}
