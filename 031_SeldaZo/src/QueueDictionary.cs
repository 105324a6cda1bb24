/*
 * Interprets a PDF content stream for rendering. HandleOperator takes each operator with its
 * operands, updates a stack of PdfRenderingGraphicsState objects and one shared path, and passes
 * painting, clipping, images, shadings, forms, patterns and text to delegate fields. Those fields
 * are invoked without null checks, so they must be assigned before any operator that uses them. A
 * clip set by W or W* waits until the next painting or n operator, which paints first and then
 * clips. When a layer target is set, marked-content operators keep a visibility stack that gates
 * drawing. Fonts resolve through a per-parser cache and a shared cache keyed by object number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Content;
using MivaFen.Rendering;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Geometry;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{

  /// <summary>
  /// Subclass of PdfContentParser whose HandleOperator override runs once per operator. The base
  /// class supplies graphicsState and context, and context is cast to PdfContentStreamContainer for
  /// every resource lookup (properties, patterns, XObjects, shadings, fonts, ExtGState).
  /// </summary>
  class QueueDictionary : PdfContentParser
  {
    /// <summary>
    /// Number written into every PdfRenderingError this parser creates; it comes from the
    /// constructor's int argument.
    /// </summary>
    private int generator;
    /// <summary>
    /// Pool of graphics states released by Q. NavigateSymbol takes from it before allocating, so
    /// repeated q/Q pairs reuse objects instead of creating new ones.
    /// </summary>
    private Stack<PdfRenderingGraphicsState> currentManager;
    /// <summary>
    /// Error list owned by the caller. Depending on colorList, problems are appended here instead
    /// of being thrown at once.
    /// </summary>
    private List<PdfRenderingError> parentAddress;
    private bool syncObjectLength;
    /// <summary>
    /// Passed to GraphicSoftMask.HideCommand and GraphicShading.CleanServer when soft masks and
    /// shadings are built.
    /// </summary>
    private int childName;
    /// <summary>
    /// When null, SelectNode skips evaluation and treats every optional-content group as visible.
    /// </summary>
    private PdfCosDictionary keywordsHandle;
    /// <summary>
    /// Layer render target. When it is None, BDC, BMC and EMC skip all visibility tracking, so
    /// every object is drawn.
    /// </summary>
    private PdfLayerRenderTarget rootGenerator;
    /// <summary>
    /// Visibility flags for open marked-content sections. BDC and BMC push one flag and EMC pops
    /// one, then restores syncObjectList from the new top, or true when the stack is empty.
    /// </summary>
    private Stack<bool> nodeInstance;
    /// <summary>
    /// Current visibility. When false, stroke, fill, shading, XObject, inline-image and text
    /// drawing are skipped, while path, state and text-position operators still run.
    /// </summary>
    private bool syncObjectList;
    private string wrapperCount;
    /// <summary>
    /// Scratch buffer that the font's metric calls fill in OpenBitmap. Only indices 2, 3 and 4 are
    /// read, and each call overwrites what an earlier call left.
    /// </summary>
    private double[] reasonAvailable;
    /// <summary>
    /// Decoder context passed to PdfImageDecoder.Decode and HandleInlineImage; it is exposed
    /// through ReplaceGroup.
    /// </summary>
    protected PdfImageDecoderContext parentWrapper;

    /// <summary>
    /// Path that m, l, c, v, y, h and re extend and that painting operators hand to the callbacks.
    /// It is also passed to the glyph builder while text is shown.
    /// </summary>
    private ExtensibleGraphicPath namesHeader;
    /// <summary>
    /// Pending clip path. W and W* point it at the current path; the next painting or n operator
    /// applies it after painting and resets it to null. Q also discards it.
    /// </summary>
    private ExtensibleGraphicPath versionPosition;

    /// <summary>
    /// Fill rule for the pending clip: Nonzero for W, EvenOdd for W*.
    /// </summary>
    private PdfFillMode valuesLength;

    /// <summary>
    /// Error-handling mode. It defaults to IgnorePageContentErrors in both constructors and is
    /// exposed through SearchResource.
    /// </summary>
    private PdfRenderingErrorHandling colorList;

    /// <summary>
    /// Starts at 0, or at the seed state's ClipDepth in the second constructor; exposed through
    /// SaveDrive.
    /// </summary>
    private int caption;
    /// <summary>
    /// Counter incremented by each BT and copied into the graphics state's BuildDialog. It starts
    /// at 0, or at the seed state's BuildDialog.
    /// </summary>
    private int urlList;
    private Dictionary<string, PdfColorSpace> variableHandle;
    /// <summary>
    /// Per-parser font cache keyed by "id" plus the font resource name, e.g. "idF1" for resource
    /// F1.
    /// </summary>
    private Dictionary<string, object> lineToken;

    /// <summary>
    /// Font cache supplied by the caller and keyed by the font dictionary's object number. Entries
    /// are added only when that number is nonzero.
    /// </summary>
    private Dictionary<long, object> windowID;

    /// <summary>
    /// Font substitution settings passed to TextFileTree when simple and Type3 fonts are built.
    /// </summary>
    internal PdfFontSubstitution fontHandle;

    /// <summary>
    /// Stroke callback; S and s invoke it with the current path and state.
    /// </summary>
    internal DatabaseService versionInitialized;

    /// <summary>
    /// Fill callback; f, F and f* invoke it with the fill rule.
    /// </summary>
    internal GroupContext firstMessage;

    /// <summary>
    /// Fill-and-stroke callback; b, b*, B and B* invoke it with the fill rule.
    /// </summary>
    internal ProjectEventArgs addressList;

    /// <summary>
    /// Clip callback. It receives a clip path, the state, the fill rule and a flag that is true
    /// only for the text clip applied at ET.
    /// </summary>
    internal DriveOptions optionsHeader;

    /// <summary>
    /// Invoked after q with the newly pushed state.
    /// </summary>
    internal SolutionList firstLine;

    /// <summary>
    /// Invoked after Q with the state that is on top once the pop is done.
    /// </summary>
    internal StreamInfo parentCancel;

    /// <summary>
    /// Invoked by sh with the built shading.
    /// </summary>
    internal ResourceAttribute childFilter;

    /// <summary>
    /// Invoked by the gs operator after line, alpha and soft-mask values are applied.
    /// </summary>
    internal BuilderResolver valuesDisposed;

    /// <summary>
    /// Invoked by the gs operator only when the blend mode parses successfully.
    /// </summary>
    internal MenuType nameInstance;

    /// <summary>
    /// Image callback for ordinary images; queryLength receives image masks instead.
    /// </summary>
    internal DiskDictionary valuesID;
    internal DiskDictionary queryLength;

    /// <summary>
    /// Form XObject callback. It receives the form stream, the state, false and the ancestors set.
    /// </summary>
    internal PaneInvoker managerHeader;

    /// <summary>
    /// Tiling pattern callback. Its bool argument is true for stroke (SCN) and false for fill
    /// (scn).
    /// </summary>
    internal DeviceSettings previousReason;

    /// <summary>
    /// Invoked with the state after each text-showing operator has built its glyph list.
    /// </summary>
    internal TemplateScope urlPosition;

    /// <summary>
    /// Builds a parser that starts from a fresh rendering state, with both counters at 0.
    /// </summary>
    internal QueueDictionary(Dictionary<long, object> generator, int currentManager, List<PdfRenderingError> parentAddress, byte[] syncObjectLength, ExtensibleGraphicPath childName, PdfLayerRenderTarget keywordsHandle, PdfCosDictionary rootGenerator, bool nodeInstance, int syncObjectList)
      : base(null, syncObjectLength)
    {
      this.wrapperCount = Guid.NewGuid().ToString();

      // Replaces the base parser's top graphics state with a PdfRenderingGraphicsState, because
      // the handlers cast the top of the stack to that type.
      PdfGraphicsState initState = this.graphicsState.Pop();
      this.graphicsState.Push(new PdfRenderingGraphicsState());

      // A supplied path is reused after ResolveProject; otherwise a new empty path is created.
      if (childName == null)
        this.namesHeader = new ExtensibleGraphicPath();
      else
      {
        this.namesHeader = childName;
        this.namesHeader.ResolveProject();
      }

      this.variableHandle = new Dictionary<string, PdfColorSpace>();
      this.lineToken = new Dictionary<string, object>();

      // The font cache is kept by reference, so fonts added here are seen by the caller and by any
      // other parser given the same dictionary.
      this.windowID = generator;

      // Sized for the font metric calls; only indices 2 to 4 are read here.
      this.reasonAvailable = new double[64];

      this.caption = 0;
      this.urlList = 0;
      this.colorList = PdfRenderingErrorHandling.IgnorePageContentErrors;

      this.generator = currentManager;
      this.parentAddress = parentAddress;
      this.rootGenerator = keywordsHandle;
      this.keywordsHandle = rootGenerator;
      this.nodeInstance = new Stack<bool>();
      // Content starts visible until a BDC marks it otherwise.
      this.syncObjectList = true;
      this.syncObjectLength = nodeInstance;
      this.currentManager = new Stack<PdfRenderingGraphicsState>();
      this.childName = syncObjectList;
    }

    /// <summary>
    /// Builds a parser whose top state comes from an existing rendering state. Clip depth and
    /// text-object counter continue from that state.
    /// </summary>
    internal QueueDictionary(PdfRenderingGraphicsState generator, Dictionary<long, object> currentManager, int parentAddress, List<PdfRenderingError> syncObjectLength, byte[] childName, ExtensibleGraphicPath keywordsHandle, PdfLayerRenderTarget rootGenerator, PdfCosDictionary nodeInstance, bool syncObjectList, int wrapperCount)
      : base(null, generator, childName)
    {
      // The pool must exist before NavigateSymbol runs a few lines below, because that method
      // reads its Count.
      this.currentManager = new Stack<PdfRenderingGraphicsState>();
      this.wrapperCount = Guid.NewGuid().ToString();

      PdfGraphicsState initState = this.graphicsState.Pop();
      // The top state is built by NavigateSymbol from the seed, not by pushing the seed object
      // itself.
      this.graphicsState.Push(NavigateSymbol(generator));

      if (keywordsHandle == null)
        this.namesHeader = new ExtensibleGraphicPath();
      else
      {
        this.namesHeader = keywordsHandle;
        this.namesHeader.ResolveProject();
      }

      this.variableHandle = new Dictionary<string, PdfColorSpace>();
      this.lineToken = new Dictionary<string, object>();

      this.windowID = currentManager;

      this.reasonAvailable = new double[64];

      // The counters continue from the seed's ClipDepth and BuildDialog.
      this.caption = generator.ClipDepth;
      this.urlList = generator.BuildDialog;
      this.colorList = PdfRenderingErrorHandling.IgnorePageContentErrors;

      this.generator = parentAddress;
      this.parentAddress = syncObjectLength;
      this.rootGenerator = rootGenerator;
      this.keywordsHandle = nodeInstance;
      this.nodeInstance = new Stack<bool>();
      this.syncObjectList = true;
      this.syncObjectLength = syncObjectList;
      this.childName = wrapperCount;
    }

    internal int SaveDrive
    {
      get { return this.caption; }
      set { this.caption = value; }
    }
    /// <summary>
    /// The next BT increments this value before storing it on the state.
    /// </summary>
    internal int CloseSymbol
    {
      get { return this.urlList; }
      set { this.urlList = value; }
    }
    internal PdfImageDecoderContext ReplaceGroup
    {
      get { return this.parentWrapper; }
      set { this.parentWrapper = value; }
    }
    internal PdfRenderingErrorHandling SearchResource
    {
      get { return this.colorList; }
      set { this.colorList = value; }
    }

    /// <summary>
    /// Returns a state object for a new stack level. It takes one from the pool that Q fills, or
    /// allocates one when the pool is empty, then loads it from the given state with
    /// UpdateFromGraphicsState.
    /// </summary>
    private PdfRenderingGraphicsState NavigateSymbol(PdfRenderingGraphicsState generator)
    {
      PdfRenderingGraphicsState state;

      if (this.currentManager.Count == 0)
        state = new PdfRenderingGraphicsState();
      else
        state = this.currentManager.Pop();

      state.UpdateFromGraphicsState(generator);
      return state;
    }
    /// <summary>
    /// Shared end-of-path step for the painting operators and n. It drops the pending clip and
    /// calls ConnectVector on the shared path, whether or not anything was drawn.
    /// </summary>
    private void BuildAspect()
    {
      this.versionPosition = null;
      this.namesHeader.ConnectVector();
    }
    /// <summary>
    /// Dispatches one operator. Numeric operands are read from index 1 onward: for "1 0 0 RG" the
    /// red, green and blue values are doubleOperands[1..3], and index 0 appears only in the
    /// invalid-operator message. Operators that fail IsValidOperator never reach the handlers
    /// below.
    /// </summary>
    public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
    {
      if (this.IsValidOperator(op, doubleOperands, objectOperands) == false)
      {
        string message = String.Format(PdfRenderingMessages.InvalidContentStreamOperatorMessageFormat, op, doubleOperands[0], objectOperands.Count);

        // The two Throw modes throw at once without recording anything. The other modes first
        // append a PdfRenderingError carrying the generator number.
        if (this.colorList == PdfRenderingErrorHandling.ThrowException || this.colorList == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
          throw new PdfInvalidPageContentException(message);
        else
        {
          PdfRenderingError error = new PdfRenderingError(this.generator, PdfRenderingErrorType.InvalidPageContentOperator, message);
          this.parentAddress.Add(error);

          if (this.colorList == PdfRenderingErrorHandling.IgnorePageContentErrors || this.colorList == PdfRenderingErrorHandling.IgnoreAllErrors)
            throw new PdfInvalidPageContentException(error.Message);
        }

        return;
      }

      // optional content groups
      if (op == PdfContentStreamOperatorType.BDC)
      {
        // With layers tracked, this group's own flag is false only if a BDC tagged OC names a
        // property resource that SelectNode rejects. Any other tag, too few operands or a missing
        // resource keeps the flag true.
        if (this.rootGenerator != PdfLayerRenderTarget.None)
        {
          bool display = true;

          if (objectOperands.Count > 1)
          {
            PdfCosName contentGroupName = objectOperands[0] as PdfCosName;
            if (contentGroupName != null)
            {
              if (contentGroupName.Value == "OC")
              {
                PdfCosName propertyResourceName = objectOperands[1] as PdfCosName;
                if (propertyResourceName != null)
                {
                  PdfCosDictionary ocDictionary = (this.context as PdfContentStreamContainer).GetPropertyResource(propertyResourceName);
                  if (ocDictionary != null)
                    display = this.SelectNode(ocDictionary, this.rootGenerator);
                }
              }
            }
          }

          // The flag is ANDed with the enclosing state, so a visible group nested inside a hidden
          // one stays hidden. Example: current false and display true pushes false.
          this.syncObjectList = display && this.syncObjectList;
          this.nodeInstance.Push(this.syncObjectList);
        }

        return;
      }

      if (op == PdfContentStreamOperatorType.BMC)
      {
        if (this.rootGenerator != PdfLayerRenderTarget.None)
        {
          // BMC carries no group, so it repeats the enclosing flag (true at top level). This keeps
          // its push balanced with the EMC pop.
          bool display = this.nodeInstance.Count > 0 ? this.nodeInstance.Peek() : true;
          this.nodeInstance.Push(display);
        }

        return;
      }

      if (op == PdfContentStreamOperatorType.EMC)
      {
        if (this.rootGenerator != PdfLayerRenderTarget.None)
        {
          // An EMC on an empty stack pops nothing and leaves content visible. Example: the stack
          // [true, false] becomes [true] after EMC, so drawing resumes.
          if (this.nodeInstance.Count > 0)
            this.nodeInstance.Pop();

          this.syncObjectList = this.nodeInstance.Count > 0 ? this.nodeInstance.Peek() : true;
        }

        return;
      }

      // q
      if (op == PdfContentStreamOperatorType.q || op == PdfContentStreamOperatorType.qq)
      {
        // q pushes a new level built from the current top, then notifies the listeners.
        PdfGraphicsState gs = this.graphicsState.Peek();

        this.graphicsState.Push(this.NavigateSymbol(gs as PdfRenderingGraphicsState));

        // notify of the graphic state change
        this.firstLine(this.graphicsState.Peek() as PdfRenderingGraphicsState);

        return;
      }

      // Q
      if (op == PdfContentStreamOperatorType.Q)
      {
        this.versionPosition = null;

        // The bottom state is never popped. A Q with only one level left is reported as
        // TooManyGraphicsStateRestores instead.
        if (this.graphicsState.Count > 1)
        {
          PdfGraphicsState currgs = this.graphicsState.Peek();
          // Peek and Pop return the same object, and that object goes back to the pool for the
          // next q.
          PdfGraphicsState gs = this.graphicsState.Pop();
          this.currentManager.Push(currgs as PdfRenderingGraphicsState);

          // notify of the graphic state change
          currgs = this.graphicsState.Peek();
          // Listeners receive the restored state, not the popped one.
          this.parentCancel(currgs as PdfRenderingGraphicsState);
        }
        else
        {
          if (this.colorList == PdfRenderingErrorHandling.ThrowException || this.colorList == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
            throw new PdfInvalidPageContentException(PdfRenderingMessages.InvalidTooManyGraphicsStateRestoresMessage);
          else
          {
            PdfRenderingError error = new PdfRenderingError(this.generator, PdfRenderingErrorType.TooManyGraphicsStateRestores, PdfRenderingMessages.InvalidTooManyGraphicsStateRestoresMessage);
            this.parentAddress.Add(error);

            if (this.colorList == PdfRenderingErrorHandling.IgnorePageContentErrors || this.colorList == PdfRenderingErrorHandling.IgnoreAllErrors)
              throw new PdfInvalidPageContentException(error.Message);
          }
        }
      }

      // gs
      else if (op == PdfContentStreamOperatorType.gs)
      {
        // Applies the named ExtGState resource to the current state.
        PdfCosName name = objectOperands[0] as PdfCosName;
        this.QuoteBitmap(name, this.graphicsState.Peek());
      }

      // CS
      else if (op == PdfContentStreamOperatorType.CS)
      {
        PdfCosName name = objectOperands[0] as PdfCosName;
        this.ToggleGroup(name);
      }

      // cs
      else if (op == PdfContentStreamOperatorType.cs)
      {
        PdfCosName name = objectOperands[0] as PdfCosName;
        this.LoadDialog(name);
      }

      // SC
      else if (op == PdfContentStreamOperatorType.SC)
      {
        PdfGraphicsState gs = this.graphicsState.Peek();

        // SC copies as many operands as the stroke color space has components, starting at index
        // 1; DeviceRGB takes 3.
        double[] scoperands = new double[gs.StrokeColorSpace.ColorComponentCount];
        Array.Copy(doubleOperands, 1, scoperands, 0, scoperands.Length);
        gs.StrokeColor = scoperands;
      }

      // SCN
      else if (op == PdfContentStreamOperatorType.SCN)
      {
        PdfGraphicsState gs = this.graphicsState.Peek();

        if (gs.StrokeColorSpace != null)
        {
          // For a Pattern color space the first object operand names the pattern. PatternType
          // defaults to 0 and PaintType to 1 when missing, so a dictionary without PatternType
          // sets no pattern.
          if (gs.StrokeColorSpace.Type == PdfColorSpaceType.PatternColorSpace)
          {
            gs.StrokeColorSpaceID = objectOperands[0].ToString();

            PdfCosDictionary patternDictionary = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
            if (patternDictionary != null)
            {
              // pattern type
              int patternType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 0);

              // tiling
              if (patternType == 1)
              {
                // uncolored tiling pattern
                int paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                // Uncolored tiling patterns (PaintType 2) carry their color in the numeric
                // operands. Four values are copied from index 1 whatever the underlying space is.
                if (paintType == 2)
                {
                  double[] coperands = new double[4];
                  Array.Copy(doubleOperands, 1, coperands, 0, coperands.Length);
                  gs.StrokeColor = coperands;
                }

                this.previousReason(patternDictionary, gs as PdfRenderingGraphicsState, true, ancestors);
                return;
              }

              // shading
              if (patternType == 2)
              {
                ((PdfRenderingGraphicsState)gs).StrokePattern = new GraphicPattern();
                ((PdfRenderingGraphicsState)gs).StrokePattern.Shading = this.BatchBuildAssistant(gs, patternDictionary);
                return;
              }
            }
          }
          else
          {
            // Non-pattern spaces take one operand per component, as SC does.
            double[] coperands = new double[gs.StrokeColorSpace.ColorComponentCount];
            Array.Copy(doubleOperands, 1, coperands, 0, coperands.Length);
            gs.StrokeColor = coperands;
            return;
          }
        }
      }

      // sc
      else if (op == PdfContentStreamOperatorType.sc)
      {
        PdfGraphicsState gs = this.graphicsState.Peek();

        // sc is the fill counterpart of SC and sizes its copy from the fill color space.
        double[] soperands = new double[gs.FillColorSpace.ColorComponentCount];
        Array.Copy(doubleOperands, 1, soperands, 0, soperands.Length);
        gs.FillColor = soperands;
      }

      // scn
      else if (op == PdfContentStreamOperatorType.scn)
      {
        PdfGraphicsState gs = this.graphicsState.Peek();

        if (gs.FillColorSpace != null)
        {
          // scn mirrors SCN for fill and passes false to the tiling-pattern callback.
          if (gs.FillColorSpace.Type == PdfColorSpaceType.PatternColorSpace)
          {
            gs.FillColorSpaceID = objectOperands[0].ToString();

            PdfCosDictionary patternDictionary = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
            if (patternDictionary != null)
            {
              // pattern type
              int patternType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 0);

              // tiling
              if (patternType == 1)
              {
                // uncolored tiling pattern
                int paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                if (paintType == 2)
                {
                  double[] coperands = new double[4];
                  Array.Copy(doubleOperands, 1, coperands, 0, coperands.Length);
                  gs.FillColor = coperands;
                }

                this.previousReason(patternDictionary, gs as PdfRenderingGraphicsState, false, ancestors);
                return;
              }

              // shading
              if (patternType == 2)
              {
                ((PdfRenderingGraphicsState)gs).FillPattern = new GraphicPattern();
                ((PdfRenderingGraphicsState)gs).FillPattern.Shading = this.BatchBuildAssistant(gs, patternDictionary);
                return;
              }
            }
          }
          else
          {
            double[] coperands = new double[gs.FillColorSpace.ColorComponentCount];
            Array.Copy(doubleOperands, 1, coperands, 0, coperands.Length);
            gs.FillColor = coperands;
            return;
          }
        }
      }

      // RG
      else if (op == PdfContentStreamOperatorType.RG)
      {
        // RG selects DeviceRGB first, so ColorComponentCount is 3 when the operands are copied. K
        // and G do the same with DeviceCMYK (4) and DeviceGray (1).
        this.ToggleGroup(PdfNames.DeviceRGB);

        PdfGraphicsState gs = this.graphicsState.Peek();

        double[] scoperands = new double[gs.StrokeColorSpace.ColorComponentCount];
        Array.Copy(doubleOperands, 1, scoperands, 0, scoperands.Length);
        gs.StrokeColor = scoperands;
      }

      // rg
      else if (op == PdfContentStreamOperatorType.rg)
      {
        // rg, k and g are the fill counterparts; they set the space through LoadDialog instead of
        // ToggleGroup.
        this.LoadDialog(PdfNames.DeviceRGB);

        PdfGraphicsState gs = this.graphicsState.Peek();

        double[] scoperands = new double[gs.FillColorSpace.ColorComponentCount];
        Array.Copy(doubleOperands, 1, scoperands, 0, scoperands.Length);
        gs.FillColor = scoperands;
      }

      // K
      else if (op == PdfContentStreamOperatorType.K)
      {
        this.ToggleGroup(PdfNames.DeviceCMYK);

        PdfGraphicsState gs = this.graphicsState.Peek();

        double[] scoperands = new double[gs.StrokeColorSpace.ColorComponentCount];
        Array.Copy(doubleOperands, 1, scoperands, 0, scoperands.Length);
        gs.StrokeColor = scoperands;
      }

      // k
      else if (op == PdfContentStreamOperatorType.k)
      {
        this.LoadDialog(PdfNames.DeviceCMYK);

        PdfGraphicsState gs = this.graphicsState.Peek();

        double[] scoperands = new double[gs.FillColorSpace.ColorComponentCount];
        Array.Copy(doubleOperands, 1, scoperands, 0, scoperands.Length);
        gs.FillColor = scoperands;
      }

      // G
      else if (op == PdfContentStreamOperatorType.G)
      {
        this.ToggleGroup(PdfNames.DeviceGray);

        PdfGraphicsState gs = this.graphicsState.Peek();

        double[] scoperands = new double[gs.StrokeColorSpace.ColorComponentCount];
        Array.Copy(doubleOperands, 1, scoperands, 0, scoperands.Length);
        gs.StrokeColor = scoperands;
      }

      // g
      else if (op == PdfContentStreamOperatorType.g)
      {
        this.LoadDialog(PdfNames.DeviceGray);

        PdfGraphicsState gs = this.graphicsState.Peek();

        double[] scoperands = new double[gs.FillColorSpace.ColorComponentCount];
        Array.Copy(doubleOperands, 1, scoperands, 0, scoperands.Length);
        gs.FillColor = scoperands;
      }


      // cm
      else if (op == PdfContentStreamOperatorType.cm)
      {
        // The six cm operands a b c d e f sit at indices 1 to 6 and are multiplied into the
        // current CTM.
        PdfMatrix cm = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
        this.graphicsState.Peek().CTM.Multiply(cm, false);
      }

      // m
      else if (op == PdfContentStreamOperatorType.m)
        this.namesHeader.NavigateBuilder(doubleOperands[1], doubleOperands[2]);

      // l
      else if (op == PdfContentStreamOperatorType.l)
        this.namesHeader.ClosePage(doubleOperands[1], doubleOperands[2]);

      // re
      else if (op == PdfContentStreamOperatorType.re)
      {
        // re builds a closed rectangle. Example: "10 20 30 40 re" visits (10,20), (40,20), (40,60)
        // and (10,60), closes through RegisterSymbol (the h handler), then calls HideWindow at the
        // start corner.
        double x = doubleOperands[1], y = doubleOperands[2], width = doubleOperands[3], height = doubleOperands[4];

        this.namesHeader.NavigateBuilder(x, y);
        this.namesHeader.ClosePage(x + width, y);
        this.namesHeader.ClosePage(x + width, y + height);
        this.namesHeader.ClosePage(x, y + height);
        this.namesHeader.RegisterSymbol();
        this.namesHeader.HideWindow(x, y);
      }

      // c
      else if (op == PdfContentStreamOperatorType.c)
        this.namesHeader.RebuildActivity(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);

      // v
      else if (op == PdfContentStreamOperatorType.v)
        this.namesHeader.SelectImage(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);

      // y
      else if (op == PdfContentStreamOperatorType.y)
        this.namesHeader.SelectVector(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);

      // h
      else if (op == PdfContentStreamOperatorType.h)
        this.namesHeader.RegisterSymbol();

      // n
      else if (op == PdfContentStreamOperatorType.n)
      {
        // n paints nothing but still applies a pending clip, as in "W n", before resetting the
        // path.
        if (this.versionPosition != null)
        {
          this.optionsHeader(this.versionPosition, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.valuesLength, false);
          this.versionPosition = null;
        }

        this.BuildAspect();
      }

      // w
      else if (op == PdfContentStreamOperatorType.w)
        this.graphicsState.Peek().LineWidth = doubleOperands[1];

      // j
      else if (op == PdfContentStreamOperatorType.j)
        this.graphicsState.Peek().LineJoin = (PdfLineJoin)((int)doubleOperands[1]);

      // J
      else if (op == PdfContentStreamOperatorType.J)
        this.graphicsState.Peek().LineCap = (PdfLineCap)((int)doubleOperands[1]);

      // d
      else if (op == PdfContentStreamOperatorType.d)
      {
        PdfGraphicsState gs = this.graphicsState.Peek();
        gs.DashPhase = doubleOperands[1];
        gs.DashPattern = AspectConverter.ShowStub(objectOperands[0] as PdfCosArray);
      }

      // S
      else if (op == PdfContentStreamOperatorType.S)
      {
        // The stroke is skipped for hidden content, but BuildAspect below still runs, so the path
        // of hidden content is discarded too.
        if (this.syncObjectList)
        {
          this.versionInitialized(this.namesHeader, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);

          // The pending clip is applied after the stroke, so it limits only later drawing.
          if (this.versionPosition != null)
          {
            this.optionsHeader(this.versionPosition, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.valuesLength, false);
            this.versionPosition = null;
          }
        }

        this.BuildAspect();
      }

      // s
      else if (op == PdfContentStreamOperatorType.s)
      {
        if (this.syncObjectList)
        {
          // s closes the subpath through the h handler before stroking.
          this.namesHeader.RegisterSymbol();

          this.versionInitialized(this.namesHeader, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);

          if (this.versionPosition != null)
          {
            this.optionsHeader(this.versionPosition, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.valuesLength, false);
            this.versionPosition = null;
          }
        }

        this.BuildAspect();
      }

      // f
      else if (op == PdfContentStreamOperatorType.f || op == PdfContentStreamOperatorType.F)
      {
        if (this.syncObjectList)
        {
          // f and F use the nonzero winding rule; f* below uses even-odd.
          this.firstMessage(this.namesHeader, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Nonzero, false);

          if (this.versionPosition != null)
          {
            this.optionsHeader(this.versionPosition, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.valuesLength, false);
            this.versionPosition = null;
          }
        }

        this.BuildAspect();
      }

      // f*
      else if (op == PdfContentStreamOperatorType.fa)
      {
        if (this.syncObjectList)
        {
          this.firstMessage(this.namesHeader, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);

          if (this.versionPosition != null)
          {
            this.optionsHeader(this.versionPosition, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.valuesLength, false);
            this.versionPosition = null;
          }
        }

        this.BuildAspect();
      }

      // b
      else if (op == PdfContentStreamOperatorType.b)
      {
        if (this.syncObjectList)
        {
          // b and b* close the path before painting; B and B* paint it as it is.
          this.namesHeader.RegisterSymbol();
          this.addressList(this.namesHeader, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Nonzero, false);

          if (this.versionPosition != null)
          {
            this.optionsHeader(this.versionPosition, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.valuesLength, false);
            this.versionPosition = null;
          }
        }

        this.BuildAspect();
      }

      // b*
      else if (op == PdfContentStreamOperatorType.bs)
      {
        if (this.syncObjectList)
        {
          this.namesHeader.RegisterSymbol();
          this.addressList(this.namesHeader, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);

          if (this.versionPosition != null)
          {
            this.optionsHeader(this.versionPosition, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.valuesLength, false);
            this.versionPosition = null;
          }
        }

        this.BuildAspect();
      }

      // B
      else if (op == PdfContentStreamOperatorType.B)
      {
        if (this.syncObjectList)
        {
          this.addressList(this.namesHeader, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Nonzero, false);

          if (this.versionPosition != null)
          {
            this.optionsHeader(this.versionPosition, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.valuesLength, false);
            this.versionPosition = null;
          }
        }

        this.BuildAspect();
      }

      // B*
      else if (op == PdfContentStreamOperatorType.ba)
      {
        if (this.syncObjectList)
        {
          this.addressList(this.namesHeader, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);

          if (this.versionPosition != null)
          {
            this.optionsHeader(this.versionPosition, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.valuesLength, false);
            this.versionPosition = null;
          }
        }

        this.BuildAspect();
      }

      // W
      else if (op == PdfContentStreamOperatorType.W)
      {
        // A path of exactly two points whose first operator code is 0 gets a line back to its
        // first point and is closed before it becomes the clip.
        if (this.namesHeader.PointsCount == 2)
        {
          if (this.namesHeader.Operators[this.namesHeader.OperatorsStart] == (byte)0)
          {
            this.namesHeader.ClosePage(this.namesHeader.Points[this.namesHeader.PointsStart], this.namesHeader.Points[this.namesHeader.PointsStart + 1]);
            this.namesHeader.RegisterSymbol();
          }
        }

        // The clip refers to the path object itself. It is consumed before BuildAspect resets that
        // path.
        this.versionPosition = this.namesHeader;
        this.valuesLength = PdfFillMode.Nonzero;
      }

      // W*
      else if (op == PdfContentStreamOperatorType.Wa)
      {
        if (this.namesHeader.PointsCount == 2)
        {
          // W* returns in the same two-point case without setting a pending clip.
          if (this.namesHeader.Operators[this.namesHeader.OperatorsStart] == (byte)0)
            return;
        }

        this.versionPosition = this.namesHeader;
        this.valuesLength = PdfFillMode.EvenOdd;
      }

      // sh
      else if (op == PdfContentStreamOperatorType.sh)
      {
        // sh paints the named shading resource with the current state.
        if (this.syncObjectList)
        {
          PdfCosName name = objectOperands[0] as PdfCosName;
          GraphicShading text = this.BatchBuildAssistant(this.graphicsState.Peek(), name);
          this.childFilter(text, this.graphicsState.Peek() as PdfRenderingGraphicsState);
        }
      }

      // Do
      else if (op == PdfContentStreamOperatorType.Do)
      {
        if (this.syncObjectList)
        {
          PdfCosName name = objectOperands[0] as PdfCosName;

          // get xobject
          PdfCosObject cosObject = (this.context as PdfContentStreamContainer).GetXObjectResource(name);
          // A failed lookup leads to the branch at the bottom, which reports MissingObject.
          if (cosObject != null)
          {
            PdfCosStream objectStream = cosObject as PdfCosStream;
            // A resource that is not a stream is reported as InvalidObjectType.
            // ThrowExceptionForAnyErrors throws; the other modes record the error.
            if (objectStream == null)
            {
              switch (this.colorList)
              {
                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                  throw new PdfInvalidDataException(PdfRenderingMessages.XObjectMessagePart1 + name.Value + PdfRenderingMessages.XObjectMessagePart2);
                default:
                  PdfRenderingError error1 = new PdfRenderingError(this.generator, PdfRenderingErrorType.InvalidObjectType, PdfRenderingMessages.XObjectMessagePart1 + name.Value + PdfRenderingMessages.XObjectMessagePart2);
                  this.parentAddress.Add(error1);

                  if (this.colorList == PdfRenderingErrorHandling.IgnoreAllErrors)
                    throw new PdfInvalidDataException(error1.Message);

                  break;
              }
            }
            else
            {
              // Absent or empty data is recorded as MissingImageData, but processing continues
              // with the Subtype check below.
              if (objectStream.InternalStream == null || objectStream.InternalStream.Length == 0)
              {
                switch (this.colorList)
                {
                  case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                    throw new PdfInvalidDataException(PdfRenderingMessages.XObjectImageMessagePart1 + name.Value);
                  default:
                    PdfRenderingError error1 = new PdfRenderingError(this.generator, PdfRenderingErrorType.MissingImageData, PdfRenderingMessages.XObjectImageMessagePart1 + name.Value);
                    this.parentAddress.Add(error1);

                    if (this.colorList == PdfRenderingErrorHandling.IgnoreAllErrors)
                      throw new PdfInvalidDataException(error1.Message);

                    break;
                }
              }

              PdfCosName subtype = objectStream[PdfNames.Subtype] as PdfCosName;
              if (subtype != null)
              {
                // image
                if (subtype.Value == PdfNames.Image)
                {
                  // Decoded image masks go to queryLength and all other images to valuesID. A null
                  // result or a null ImageStream is reported as MissingImageData.
                  PdfVisualImage visualImage = PdfImageDecoder.Decode(objectStream, true, true, false, this.parentWrapper);
                  if (visualImage != null && visualImage.ImageStream != null)
                  {
                    if (visualImage.IsImageMask)
                      this.queryLength(new GraphicImage(new ImageRenderingSurface(visualImage, true)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
                    else
                      this.valuesID(new GraphicImage(new ImageRenderingSurface(visualImage, false)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
                  }
                  else
                  {
                    switch (this.colorList)
                    {
                      case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidDataException(PdfRenderingMessages.XObjectImageMessagePart3 + name.Value + PdfRenderingMessages.XObjectImageMessagePart4);
                      default:
                        PdfRenderingError error1 = new PdfRenderingError(this.generator, PdfRenderingErrorType.MissingImageData, PdfRenderingMessages.XObjectImageMessagePart3 + name.Value + PdfRenderingMessages.XObjectImageMessagePart4);
                        this.parentAddress.Add(error1);

                        if (this.colorList == PdfRenderingErrorHandling.IgnoreAllErrors)
                          throw new PdfInvalidDataException(error1.Message);

                        break;
                    }
                  }
                }
                else if (subtype.Value == PdfNames.XObject_Form)
                {
                  // Parent is set to this container only while the form callback runs and is set
                  // back to null afterwards.
                  objectStream[PdfNames.Parent] = (this.context as PdfContentStreamContainer).ContentStreamContainer;
                  this.managerHeader(objectStream, this.graphicsState.Peek() as PdfRenderingGraphicsState, false, ancestors);
                  objectStream[PdfNames.Parent] = null;
                }
              }
            }
          }
          else
          {
            switch (this.colorList)
            {
              case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                throw new PdfInvalidDataException(PdfRenderingMessages.XObjectMessagePart1 + name.Value + PdfRenderingMessages.XObjectMessagePart5);
              default:
                PdfRenderingError error1 = new PdfRenderingError(this.generator, PdfRenderingErrorType.MissingObject, PdfRenderingMessages.XObjectMessagePart1 + name.Value + PdfRenderingMessages.XObjectMessagePart5);
                this.parentAddress.Add(error1);

                if (this.colorList == PdfRenderingErrorHandling.IgnoreAllErrors)
                  throw new PdfInvalidDataException(error1.Message);

                break;
            }
          }
        }
      }

      // BI
      else if (op == PdfContentStreamOperatorType.BI)
      {
        // get inline image
        PdfVisualImage visualImage = base.HandleInlineImage(this.context as PdfContentStreamContainer, null, true, this.parentWrapper);
        // The inline image is read before the visibility check; only the drawing depends on
        // syncObjectList.
        if (this.syncObjectList)
        {
          if (visualImage != null && visualImage.ImageStream != null)
          {
            if (visualImage.IsImageMask)
              this.queryLength(new GraphicImage(new ImageRenderingSurface(visualImage, true)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
            else
              this.valuesID(new GraphicImage(new ImageRenderingSurface(visualImage, false)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
          }
          else
          {
            switch (this.colorList)
            {
              case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                throw new PdfInvalidDataException(PdfRenderingMessages.InlineImageMessage);
              default:
                PdfRenderingError error1 = new PdfRenderingError(this.generator, PdfRenderingErrorType.MissingImageData, PdfRenderingMessages.InlineImageMessage);
                this.parentAddress.Add(error1);

                if (this.colorList == PdfRenderingErrorHandling.IgnoreAllErrors)
                  throw new PdfInvalidDataException(error1.Message);

                break;
            }
          }
        }
      }

      // BT
      else if (op == PdfContentStreamOperatorType.BT)
      {
        // Each text object gets the next counter value. Tm and Tlm are reset to one shared
        // identity matrix until Td, TD or T* replaces Tm with a copy.
        PdfRenderingGraphicsState gs = this.graphicsState.Peek() as PdfRenderingGraphicsState;
        this.urlList++;
        gs.BuildDialog = this.urlList;

        gs.Tm = new PdfMatrix();
        gs.Tlm = gs.Tm;

        // NavigateTeltanex is the running glyph position. Glyph advances and TJ adjustments move
        // it, and each line move rebuilds it from Tlm.
        gs.NavigateTeltanex = new PdfMatrix();
      }

      // ET
      else if (op == PdfContentStreamOperatorType.ET)
      {
        PdfRenderingGraphicsState gs = this.graphicsState.Peek() as PdfRenderingGraphicsState;
        // ET applies the text clip gathered in HideVector, passing true to mark it as a text clip,
        // then clears it.
        if (gs.HideVector != null)
        {
          this.optionsHeader(gs.HideVector, gs, PdfFillMode.Nonzero, true);
          gs.HideVector = null;
        }
      }

      // Td
      else if (op == PdfContentStreamOperatorType.Td)
      {
        PdfRenderingGraphicsState gs = this.graphicsState.Peek() as PdfRenderingGraphicsState;

        // Td moves the line matrix by (tx, ty), then copies it into Tm and the glyph position.
        gs.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
        gs.Tm = new PdfMatrix(gs.Tlm);

        gs.NavigateTeltanex = new PdfMatrix(gs.Tlm);
      }

      // Tr
      else if (op == PdfContentStreamOperatorType.Tr)
        this.graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)((int)doubleOperands[1]);

      // Tz
      else if (op == PdfContentStreamOperatorType.Tz)
        this.graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100.0;

      // Ts
      else if (op == PdfContentStreamOperatorType.Ts)
        this.graphicsState.Peek().TextRise = doubleOperands[1];

      // Tc
      else if (op == PdfContentStreamOperatorType.Tc)
        this.graphicsState.Peek().CharacterSpacing = doubleOperands[1];

      // Tw
      else if (op == PdfContentStreamOperatorType.Tw)
        this.graphicsState.Peek().WordSpacing = doubleOperands[1];

      // TL
      else if (op == PdfContentStreamOperatorType.TL)
        this.graphicsState.Peek().TextLeading = doubleOperands[1];

      // TD
      else if (op == PdfContentStreamOperatorType.TD)
      {
        // TD also sets the leading to -ty, so "0 -14 TD" gives a leading of 14, which T*, ' and "
        // use later.
        PdfRenderingGraphicsState gs = this.graphicsState.Peek() as PdfRenderingGraphicsState;

        gs.TextLeading = -doubleOperands[2];
        gs.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
        gs.Tm = new PdfMatrix(gs.Tlm);

        gs.NavigateTeltanex = new PdfMatrix(gs.Tlm);
      }

      // Tm
      else if (op == PdfContentStreamOperatorType.Tm)
      {
        // Tm replaces both matrices with the same new matrix instead of multiplying.
        PdfMatrix mtx = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);

        PdfRenderingGraphicsState gs = this.graphicsState.Peek() as PdfRenderingGraphicsState;
        gs.Tm = mtx;
        gs.Tlm = mtx;

        gs.NavigateTeltanex = new PdfMatrix(mtx);
      }

      // T*
      else if (op == PdfContentStreamOperatorType.Ta)
      {
        PdfRenderingGraphicsState gs = this.graphicsState.Peek() as PdfRenderingGraphicsState;

        // T* moves down by the leading: with TL 14 the line matrix shifts by (0, -14).
        gs.Tlm.Translate(0, -gs.TextLeading);
        gs.Tm = new PdfMatrix(gs.Tlm);

        gs.NavigateTeltanex = new PdfMatrix(gs.Tlm);
      }

      // Tf
      else if (op == PdfContentStreamOperatorType.Tf)
      {
        // If the font resource is missing, a default font may be substituted. The size is stored
        // separately and scales every glyph in OpenBitmap.
        PdfCosName fontResourceName = objectOperands[0] as PdfCosName;
        double fontSize = doubleOperands[1];
        PdfRenderingGraphicsState gs = this.graphicsState.Peek() as PdfRenderingGraphicsState;
        // A null font here makes ExtractTeltanex skip every later text-showing operator until the
        // next Tf.
        gs.DisconnectPlugin = this.EnableToolbox(gs, fontResourceName);
        gs.FontSize = fontSize;
      }

      // TJ
      else if (op == PdfContentStreamOperatorType.TJ)
      {
        // TJ and Tj both pass their operand to ExtractTeltanex, which handles arrays and single
        // strings.
        if (this.syncObjectList)
          this.ExtractTeltanex(objectOperands[0]);
      }

      // Tj
      else if (op == PdfContentStreamOperatorType.Tj)
      {
        if (this.syncObjectList)
          this.ExtractTeltanex(objectOperands[0]);
      }

      // '
      else if (op == PdfContentStreamOperatorType.QuoteRight)
      {
        // ' is T* followed by Tj; unlike T*, its line move is skipped when content is hidden.
        if (this.syncObjectList)
        {
          PdfRenderingGraphicsState gs = this.graphicsState.Peek() as PdfRenderingGraphicsState;
          gs.Tlm.Translate(0, -gs.TextLeading);
          gs.Tm = new PdfMatrix(gs.Tlm);

          gs.NavigateTeltanex = new PdfMatrix(gs.Tlm);

          this.ExtractTeltanex(objectOperands[0]);
        }
      }

      // "
      else if (op == PdfContentStreamOperatorType.QuoteDbl)
      {
        if (this.syncObjectList)
        {
          PdfRenderingGraphicsState gs = this.graphicsState.Peek() as PdfRenderingGraphicsState;
          // " sets word spacing from operand 1 and character spacing from operand 2, then behaves
          // like '.
          gs.WordSpacing = doubleOperands[1];
          gs.CharacterSpacing = doubleOperands[2];

          gs.Tlm.Translate(0, -gs.TextLeading);
          gs.Tm = new PdfMatrix(gs.Tlm);

          gs.NavigateTeltanex = new PdfMatrix(gs.Tlm);

          this.ExtractTeltanex(objectOperands[0]);
        }
      }
      else
      {
        // Only operators missing from PdfContentStreamOperatorType are reported as
        // InvalidPageContentToken. Defined operators without a branch above are ignored.
        if (!System.Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
        {
          string message = PdfRenderingMessages.UnknownContentStreamOperatorMessage;

          switch (this.colorList)
          {
            case PdfRenderingErrorHandling.ThrowException:
            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
              throw new PdfInvalidPageContentException(message);
            default:
              PdfRenderingError error = new PdfRenderingError(this.generator, PdfRenderingErrorType.InvalidPageContentToken, message);
              this.parentAddress.Add(error);
              if (this.colorList == PdfRenderingErrorHandling.IgnoreAllErrors || this.colorList == PdfRenderingErrorHandling.IgnorePageContentErrors)
                throw new PdfInvalidPageContentException(message);

              break;
          }

        }
      }
    }

    /// <summary>
    /// Ends parsing with no extra work; the state stacks and any pending clip are left as they are.
    /// </summary>
    public override void HandleEndParsing()
    {

    }

    /// <summary>
    /// Applies an ExtGState dictionary to the given state. Each of LW, LC, LJ, ML, ca and CA keeps
    /// the current value when its key is missing. A missing resource leaves the state untouched and
    /// fires no callbacks.
    /// </summary>
    private void QuoteBitmap(PdfCosName generator, PdfGraphicsState currentManager)
    {
      PdfCosDictionary gsDictionary = (this.context as PdfContentStreamContainer).GetGraphicsStateResource(generator);
      if (gsDictionary != null)
      {
        currentManager.LineWidth = gsDictionary.GetKeyValueAsNumber(PdfNames.LW, currentManager.LineWidth);
        currentManager.LineCap = (PdfLineCap)(int)gsDictionary.GetKeyValueAsNumber(PdfNames.LC, (double)currentManager.LineCap);
        currentManager.LineJoin = (PdfLineJoin)(int)gsDictionary.GetKeyValueAsNumber(PdfNames.LJ, (double)currentManager.LineJoin);
        currentManager.MiterLimit = gsDictionary.GetKeyValueAsNumber(PdfNames.ML, currentManager.MiterLimit);

        currentManager.FillAlpha = gsDictionary.GetKeyValueAsNumber(PdfNames.ca, currentManager.FillAlpha);
        currentManager.StrokeAlpha = gsDictionary.GetKeyValueAsNumber(PdfNames.CA, currentManager.StrokeAlpha);

        // soft mask forms
        PdfCosDictionary softMaskDictionary = gsDictionary[PdfNames.SMask] as PdfCosDictionary;
        // An SMask dictionary builds a soft mask and the name None clears it. Any other value
        // leaves the current mask.
        if (softMaskDictionary != null)
          ((PdfRenderingGraphicsState)currentManager).ShowForm = GraphicSoftMask.HideCommand(softMaskDictionary, this.childName);
        else
        {
          PdfCosName softMaskName = gsDictionary[PdfNames.SMask] as PdfCosName;
          if (softMaskName != null)
          {
            if (softMaskName.Value == PdfNames.None)
              ((PdfRenderingGraphicsState)currentManager).ShowForm = null;
          }
        }

        // This callback fires even when the dictionary has no SMask.
        this.valuesDisposed(currentManager as PdfRenderingGraphicsState);


        try
        {
          // BM defaults to Normal, and Compatible is treated as Normal. The first character is
          // dropped before a case-insensitive Enum.Parse.
          string blendMode = gsDictionary.GetKeyValueAsString(PdfNames.BM, PdfNames.Normal);
          if (blendMode == PdfNames.Compatible)
            blendMode = PdfNames.Normal;

          // If parsing throws, BlendMode keeps its old value and nameInstance is not called.
          currentManager.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendMode.Substring(1), true);
          this.nameInstance(currentManager as PdfRenderingGraphicsState);
        }
        catch
        {
          // ignore invalid blend modes - data tolerance
        }
      }
    }
    /// <summary>
    /// Looks up a shading resource by name for sh and builds it with the dictionary overload; a
    /// missing resource gives null.
    /// </summary>
    private GraphicShading BatchBuildAssistant(PdfGraphicsState generator, PdfCosName currentManager)
    {
      PdfCosDictionary shadingDictionary = (this.context as PdfContentStreamContainer).GetShadingResource(currentManager);
      return this.BatchBuildAssistant(generator, shadingDictionary);
    }
    /// <summary>
    /// Builds a GraphicShading from a pattern or a shading dictionary. A PatternType key marks a
    /// pattern: its optional Matrix is read and its Shading entry is used instead. Returns null
    /// when no dictionary remains or CleanServer returns null.
    /// </summary>
    private GraphicShading BatchBuildAssistant(PdfGraphicsState generator, PdfCosDictionary currentManager)
    {
      GraphicShading gsh = null;
      PdfMatrix matrix = null;

      if (currentManager != null)
      {
        if (currentManager[PdfNames.PatternType] != null)
        {
          PdfCosArray matrixArray = currentManager[PdfNames.Matrix] as PdfCosArray;
          if (matrixArray != null)
          {
            // The six Matrix entries become a b c d e f in order.
            double[] components = AspectConverter.ShowStub(matrixArray);
            matrix = new PdfMatrix(components[0], components[1], components[2], components[3], components[4], components[5]);
          }

          currentManager = currentManager[PdfNames.Shading] as PdfCosDictionary;
        }

        if (currentManager != null)
          gsh = GraphicShading.CleanServer(currentManager, this.childName);
      }

      if (gsh != null)
      {
        // A pattern matrix becomes both Matrix and CTM. Otherwise Matrix is identity and CTM is a
        // new matrix built from the current state's CTM.
        if (matrix != null)
        {
          gsh.Matrix = matrix;
          gsh.CTM = matrix;
        }
        else
        {
          gsh.Matrix = new PdfMatrix();
          gsh.CTM = new PdfMatrix(generator.CTM);
        }
      }

      return gsh;
    }
    /// <summary>
    /// Resolves the font for Tf and stores its dictionary on the state. The lookup tries the local
    /// cache by "id" plus resource name, then the shared cache by object number, then a new
    /// TextFileTree build that is cached in both places. A missing resource is reported and
    /// replaced by a Type1 WinAnsiEncoding dictionary with the default substitution font name.
    /// </summary>
    private SolutionLayout EnableToolbox(PdfGraphicsState generator, PdfCosName currentManager)
    {
      SolutionLayout font = null;
      string fontKey = "id" + currentManager.Value;
      long fontObjNum = 0;

      // get font dictionary resource
      PdfCosDictionary fontDictionary = (this.context as PdfContentStreamContainer).GetFontResource(currentManager);
      if (fontDictionary == null)
      {
        string message = PdfRenderingMessages.MissingFontResourceMessagePart1 + currentManager.Value + PdfRenderingMessages.MissingFontResourceMessagePart2;

        switch (this.colorList)
        {
          case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
            throw new PdfInvalidPageContentException(message);
          default:
            PdfRenderingError error = new PdfRenderingError(this.generator, PdfRenderingErrorType.MissingObject, message);
            this.parentAddress.Add(error);

            if (this.colorList == PdfRenderingErrorHandling.IgnoreAllErrors)
              throw new PdfInvalidPageContentException(message);

            break;
        }
        // missing font, use the default substitution font
        fontDictionary = new PdfCosDictionaryContainer();
        // fontObjNum stays 0 on this path, so the substitute is cached only locally.
        fontDictionary[PdfNames.Type] = PdfNames.Font;
        fontDictionary[PdfNames.Subtype] = PdfNames.Type1;
        fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
        fontDictionary[PdfNames.BaseFont] = new PdfCosName(PdfRenderingMessages.DefaultFontNameSubstitution);
      }
      else
      {
        // Only container dictionaries supply an object number; any other dictionary keeps 0 and
        // skips the shared cache.
        PdfCosDictionaryContainer container = fontDictionary as PdfCosDictionaryContainer;
        if (container != null)
          fontObjNum = container.OriginalObjectNumber;
      }

      // The dictionary is stored before any cache lookup, so OpenBitmap can read BaseFont even for
      // cached fonts.
      generator.FontDictionary = fontDictionary;

      if (this.lineToken.ContainsKey(fontKey))
        font = (SolutionLayout)this.lineToken[fontKey];
      else if (fontObjNum != 0 && this.windowID.ContainsKey(fontObjNum))
        font = (SolutionLayout)this.windowID[fontObjNum];
      else
      {
        PdfCosName subType = fontDictionary[PdfNames.Subtype] as PdfCosName;
        PdfCosObject fontFile = fontDictionary[PdfNames.DescendantFonts];
        PdfCosObject fontFile3 = fontDictionary[PdfNames.CharProcs];

        if (subType != null)
        {
          // Type3 goes to ShowStub and Type0 to HideCommand. Type1, MMType1, TrueType and unknown
          // subtypes all use PrintForm with the substitution settings.
          if (subType.Value == PdfNames.Type3)
            font = TextFileTree.ShowStub(fontDictionary, this.fontHandle);
          else if (subType.Value == PdfNames.Type1)
            font = TextFileTree.PrintForm(fontDictionary, this.fontHandle);
          else if (subType.Value == PdfNames.MMType1)
            font = TextFileTree.PrintForm(fontDictionary, this.fontHandle);
          else if (subType.Value == PdfNames.TrueType)
            font = TextFileTree.PrintForm(fontDictionary, this.fontHandle);
          else if (subType.Value == PdfNames.Type0)
            font = TextFileTree.HideCommand(fontDictionary);
          else
            font = TextFileTree.PrintForm(fontDictionary, this.fontHandle);
        }
        else
        {
          // Without Subtype, a CharProcs entry selects HideCommand and a DescendantFonts entry
          // selects ShowStub; otherwise PrintForm is used.
          if (fontFile3 != null)
            font = TextFileTree.HideCommand(fontDictionary);
          else if (fontFile != null)
            font = TextFileTree.ShowStub(fontDictionary, this.fontHandle);
          else
            font = TextFileTree.PrintForm(fontDictionary, this.fontHandle);
        }

        // A null build is not cached, so the next Tf with the same name tries again.
        if (font != null)
        {
          this.lineToken[fontKey] = font;

          if (fontObjNum != 0)
            this.windowID[fontObjNum] = font;
        }
      }

      return font;
    }
    /// <summary>
    /// Builds the glyph list for one text-showing operator; nothing happens when the state has no
    /// font. Strings are decoded glyph by glyph. Array numbers shift the position by -n × FontSize
    /// / 1000, so 250 at 12 pt gives -3. The list is replaced on each call and handed to
    /// urlPosition.
    /// </summary>
    private void ExtractTeltanex(PdfCosObject generator)
    {
      PdfRenderingGraphicsState gs = this.graphicsState.Peek() as PdfRenderingGraphicsState;
      if (gs.DisconnectPlugin == null)
        return;

      gs.ToggleDockingPane = new List<GlyphDisplayContext>();

      if (generator.Type == PdfCosObjectType.Array)
      {
        PdfCosArray array = generator as PdfCosArray;
        // Array elements that are neither strings nor numbers are skipped.
        for (int i = 0; i < array.Length; ++i)
        {
          if (array[i].Type == PdfCosObjectType.String)
            this.QuoteDisk(gs, (PdfCosString)array[i]);
          else if (array[i].Type == PdfCosObjectType.Number)
            this.HideContext(gs, -((PdfCosNumber)array[i]).Value * gs.FontSize * 0.001);
        }
      }
      else if (generator.Type == PdfCosObjectType.String)
      {
        PdfCosString str = generator as PdfCosString;
        this.QuoteDisk(gs, str);
      }

      this.urlPosition(gs);
      // The shared path, which also goes to the glyph builder, is passed to ResolveProject after
      // the run.
      this.namesHeader.ResolveProject();
    }
    /// <summary>
    /// Splits the string bytes into character codes with the font's OpenStream, which returns each
    /// code and its byte length. Codes that map to a cid of 0 or more are drawn, and a one-byte
    /// code 32 also adds word spacing. The loop relies on codeLen being positive to advance.
    /// </summary>
    private void QuoteDisk(PdfRenderingGraphicsState generator, PdfCosString currentManager)
    {
      byte[] strData = currentManager.BinaryValue;
      int pos = 0;
      int code = 0;
      int codeLen = 0;

      int cid = -1;

      // decode string and render each code by it's glyph
      while (pos < strData.Length)
      {
        code = generator.DisconnectPlugin.ListBitmap.OpenStream(strData, pos, out codeLen);
        cid = generator.DisconnectPlugin.ListBitmap.ConnectFile(code);
        if (cid >= 0)
          this.OpenBitmap(generator, cid);

        // Example: for the bytes of "A B", code 65 is drawn, code 32 is drawn if mapped and then
        // shifts by WordSpacing, and code 66 is drawn.
        if (code == 32 && codeLen == 1)
          this.HideContext(generator, generator.WordSpacing);

        pos += codeLen;
      }
    }
    /// <summary>
    /// Moves the glyph position by the given amount. When the font's CleanPath is true the move is
    /// along x, scaled by HorizontalScaling; otherwise it is along y. Example: -3 with scaling 0.5
    /// moves x by -1.5.
    /// </summary>
    private void HideContext(PdfRenderingGraphicsState generator, double currentManager)
    {
      if (generator.DisconnectPlugin.CleanPath == false)
        generator.NavigateTeltanex.Translate(0, currentManager);
      else
        generator.NavigateTeltanex.Translate(currentManager * generator.HorizontalScaling, 0);
    }
    /// <summary>
    /// Places one glyph. Its position is the running glyph position times a text matrix of
    /// [FontSize × HorizontalScaling, 0, 0, FontSize, 0, TextRise]. The origin goes into a
    /// GlyphDisplayContext, a vector outline is built when the font type allows, and the position
    /// advances by the glyph width.
    /// </summary>
    private void OpenBitmap(PdfRenderingGraphicsState generator, int currentManager)
    {
      PdfMatrix textMatrix = new PdfMatrix(generator.FontSize * generator.HorizontalScaling, 0, 0, generator.FontSize, 0, generator.TextRise);
      int code = generator.DisconnectPlugin.CloneXmlFile(currentManager);

      PdfMatrix origNpm = null;

      if (generator.DisconnectPlugin.CleanPath == false)
      {
        // When CleanPath is false, the position is saved and then shifted back by the metric
        // offsets at [3] and [4], given in thousandths of the font size: 500 at size 10 moves by
        // 5. The saved position is restored before advancing.
        origNpm = new PdfMatrix(generator.NavigateTeltanex);

        generator.DisconnectPlugin.SelectServer(currentManager, this.reasonAvailable);
        double offX = this.reasonAvailable[3] * 0.001;
        double offY = this.reasonAvailable[4] * 0.001;
        double x = offX * generator.FontSize;
        double y = offY * generator.FontSize;
        generator.NavigateTeltanex.Translate(-x, -y);
      }

      PdfMatrix glyphMatrix = new PdfMatrix(generator.NavigateTeltanex);
      glyphMatrix.Multiply(textMatrix);

      // The first glyph of a run records its matrix, with translation zeroed, in ReplaceComponent.
      if (generator.ToggleDockingPane.Count == 0)
      {
        generator.ReplaceComponent = new PdfMatrix(glyphMatrix);
        generator.ReplaceComponent.TX = 0;
        generator.ReplaceComponent.TY = 0;
      }

      GlyphDisplayContext ctx = new GlyphDisplayContext();
      ctx.GlyphIndex = code;
      ctx.X = glyphMatrix.TX;
      ctx.Y = glyphMatrix.TY;
      generator.ToggleDockingPane.Add(ctx);

      // AttachBuilder refills the shared buffer, and index 2 holds the advance width in
      // thousandths.
      generator.DisconnectPlugin.AttachBuilder(currentManager, this.reasonAvailable);
      double advWidth = this.reasonAvailable[2];

      double offsetAdv;

      // build vector glyph
      if (generator.DisconnectPlugin.ClearPane.SearchGroup.OrderEditor != ConfigService.childName)
      {
        // A code 0 for character 32 in a simple-font glyph list gets no vector glyph.
        if (!(currentManager == 32 && code == 0 && generator.DisconnectPlugin.ListBitmap.RegisterSymbol == FontServerTypes.SimpleFontGlyphList))
        {
          string fontName = generator.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
          // For the Courier base font name, the width passed to the glyph builder is 0.
          if (fontName == PdfRenderingMessages.CourierFontName)
            advWidth = 0;

          this.namesHeader.ResolveProject();
          GlyphDefinition glyph = generator.DisconnectPlugin.ClearPane.SearchGroup.RebuildDeployment(code, generator.DisconnectPlugin, advWidth, this.namesHeader);
          ctx.VectorGlyph = glyph;
        }
      }

      // get glyph advance
      if (generator.DisconnectPlugin.CleanPath)
      {
        // Horizontal advance is (width × 0.001 × FontSize + CharacterSpacing) × HorizontalScaling.
        // Example: width 500, size 12, Tc 1 and scaling 1 give 7.
        offsetAdv = (this.reasonAvailable[2] * 0.001 * generator.FontSize + generator.CharacterSpacing) * generator.HorizontalScaling;
        generator.NavigateTeltanex.Translate(offsetAdv, 0);
      }
      else
      {
        // SelectServer runs again because AttachBuilder overwrote the buffer. Index 2 then gives
        // the vertical advance, which is applied along y from the saved position without
        // horizontal scaling.
        generator.DisconnectPlugin.SelectServer(currentManager, this.reasonAvailable);
        offsetAdv = this.reasonAvailable[2] * 0.001 * generator.FontSize + generator.CharacterSpacing;

        generator.NavigateTeltanex = origNpm;
        generator.NavigateTeltanex.Translate(0, offsetAdv);
      }
    }
    /// <summary>
    /// Decides whether an optional-content dictionary is visible for the given target. OCG
    /// dictionaries are checked with ClearSelection, and OCMD dictionaries combine their OCGs under
    /// the P policy, which defaults to AnyOn. Returns true when keywordsHandle is null, the type is
    /// neither, OCGs is missing or the policy is unknown.
    /// </summary>
    internal bool SelectNode(PdfCosDictionary generator, PdfLayerRenderTarget currentManager)
    {
      bool display = true;

      if (this.keywordsHandle != null)
      {
        string optionalContentType = generator.GetKeyValueAsString(PdfNames.Type, "");
        if (optionalContentType == PdfNames.OCG)
        {
          display = this.ClearSelection(generator, currentManager);
        }
        else if (optionalContentType == PdfNames.OCMD)
        {
          PdfCosArray ocgArray = generator[PdfNames.OCGs] as PdfCosArray;
          if (ocgArray == null)
          {
            // A single OCG dictionary in OCGs is wrapped in a one-element array.
            PdfCosDictionary ocgArrayDictionary = generator[PdfNames.OCGs] as PdfCosDictionary;
            if (ocgArrayDictionary != null)
            {
              ocgArray = new PdfCosArray();
              ocgArray.Add(ocgArrayDictionary);
            }
          }

          if (ocgArray != null)
          {
            bool[] localDisplay = new bool[ocgArray.Length];
            for (int i = 0; i < ocgArray.Length; ++i)
              localDisplay[i] = ClearSelection(ocgArray[i] as PdfCosDictionary, currentManager);

            string visibilityPolicy = generator.GetKeyValueAsString(PdfNames.P, PdfNames.AnyOn);
            // Example with flags [true, false]: AllOn gives false, AnyOn true, AnyOff true and
            // AllOff false. An empty array gives true, false, false and true.
            switch (visibilityPolicy)
            {
              case PdfNames.AllOn:
                display = true;
                for (int i = 0; i < localDisplay.Length; ++i)
                  display &= localDisplay[i];

                break;

              case PdfNames.AnyOn:
                display = false;
                for (int i = 0; i < localDisplay.Length; ++i)
                  display |= localDisplay[i];

                break;

              case PdfNames.AnyOff:
                display = true;
                for (int i = 0; i < localDisplay.Length; ++i)
                  display &= localDisplay[i];

                display = !display;

                break;

              case PdfNames.AllOff:
                display = false;
                for (int i = 0; i < localDisplay.Length; ++i)
                  display |= localDisplay[i];

                display = !display;

                break;
            }
          }
        }
      }

      return display;
    }
    /// <summary>
    /// Returns one group's visibility. It starts from whether the custom ViewState entry equals ON.
    /// Usage/View ViewState then overrides it, and for the Print or Export target the matching
    /// PrintState or ExportState overrides again. Only ON and OFF change the result; any other
    /// value keeps the earlier one.
    /// </summary>
    private bool ClearSelection(PdfCosDictionary generator, PdfLayerRenderTarget currentManager)
    {
      if (currentManager == PdfLayerRenderTarget.None)
        return true;

      bool display = generator.GetKeyValueAsString(PdfCustomNames.ViewState, "") == PdfNames.ON;

      PdfCosDictionary usageDictionary = generator[PdfNames.Usage] as PdfCosDictionary;
      if (usageDictionary != null)
      {
        PdfCosDictionary viewDictionary = usageDictionary[PdfNames.View] as PdfCosDictionary;
        if (viewDictionary != null)
        {
          string viewState = viewDictionary.GetKeyValueAsString(PdfNames.ViewState, "");
          if (viewState == PdfNames.ON)
            display = true;
          else if (viewState == PdfNames.OFF)
            display = false;
        }

        switch (currentManager)
        {
          case PdfLayerRenderTarget.Print:
            PdfCosDictionary printDictionary = usageDictionary[PdfNames.Print] as PdfCosDictionary;
            if (printDictionary != null)
            {
              string printState = printDictionary.GetKeyValueAsString(PdfNames.PrintState, "");
              if (printState == PdfNames.ON)
                display = true;
              else if (printState == PdfNames.OFF)
                display = false;
            }

            break;

          case PdfLayerRenderTarget.Export:
            PdfCosDictionary exportDictionary = usageDictionary[PdfNames.Export] as PdfCosDictionary;
            if (exportDictionary != null)
            {
              string exportState = exportDictionary.GetKeyValueAsString(PdfNames.ExportState, "");
              if (exportState == PdfNames.ON)
                display = true;
              else if (exportState == PdfNames.OFF)
                display = false;
            }

            break;
        }
      }

      return display;
    }
  }
}
