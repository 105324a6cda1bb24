/*
 * Interprets a PDF page content stream one operator at a time. It keeps a stack of rendering
 * graphics states, one shared path under construction and a stack of optional-content visibility
 * flags, and hands each painting operation (path, shading, image, form XObject, clip, glyphs) to
 * callback fields that the owner assigns before parsing. HandleOperator is the entry point. State
 * operators change the top of graphicsState, path operators build into handler, and painting
 * operators call the callbacks only while previousManager is true, then reset the path. A clip
 * operator only marks the current path; the next painting or end-path operator passes it to
 * reasonCount. Fonts are resolved through IncreaseIcon and cached twice, and text strings become
 * positioned glyph records through ExtractDisk, LoadSolution and UnregisterDockingPane. Depending
 * on cancelInstance, errors are either appended to the shared error list or thrown.
 */
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using MivaFen.Render;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.RenderingSurfaces;
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Render.Win
{
  /// <summary>
  /// Represents the page content parser;
  /// </summary>
  partial class MenuEditor : PdfContentParser
  {
    #region Private members

    /// <summary>
    /// Page index copied into every PdfRenderingError this parser creates.
    /// </summary>
    private int queryEnabled;
    /// <summary>
    /// Pool of graphics states released by Q; CloneState takes from it before allocating, so q/Q
    /// pairs reuse objects.
    /// </summary>
    private Stack<PdfRenderingGraphicsState> optionsInitialized;
    /// <summary>
    /// Error list owned by the caller and passed in; this parser only appends to it.
    /// </summary>
    private List<PdfRenderingError> windowHandle;
    private bool lockLength;
    /// <summary>
    /// Level value passed on to GraphicSoftMask.PublishAspect and GraphicShading.CloneNetwork when
    /// soft masks and shadings are built.
    /// </summary>
    private int filterAvailable;
    /// <summary>
    /// Optional-content properties from the constructor; while null, AddStream returns true for
    /// every marked-content section.
    /// </summary>
    private PdfCosDictionary generatorToken;
    /// <summary>
    /// Layer target used for visibility decisions; when None, the marked-content operators leave
    /// filterMap and previousManager untouched.
    /// </summary>
    private PdfLayerRenderTarget nodePosition;
    /// <summary>
    /// One visibility flag per open marked-content section, pushed by BDC/BMC and popped by EMC, so
    /// the top is the visibility of the innermost section.
    /// </summary>
    private Stack<bool> filterMap;
    /// <summary>
    /// Current visibility; every painting and text-showing branch checks it before calling a
    /// callback.
    /// </summary>
    private bool previousManager;

    private string parentVariable;

    /// <summary>
    /// Scratch buffer of 64 doubles that the font metric calls fill; UnregisterDockingPane reads
    /// indices 2, 3 and 4 from it.
    /// </summary>
    private double[] addressToken;
    /// <summary>
    /// Path under construction; path operators append to it and ProcessImage resets it after each
    /// painting or end-path operator.
    /// </summary>
    private ExtensibleGraphicPath handler;
    /// <summary>
    /// Non-null only between a W/W* operator and the next painting or end-path operator; it refers
    /// to handler itself, not to a copy.
    /// </summary>
    private ExtensibleGraphicPath messageCollection;
    /// <summary>
    /// Fill rule recorded with the pending clip and passed to reasonCount when the clip is applied.
    /// </summary>
    private PdfFillMode activeLine;
    /// <summary>
    /// Clip depth, copied from the parent state in the nested-parser constructor and exposed
    /// through DisconnectPackage.
    /// </summary>
    private int childLine;
    /// <summary>
    /// Counter incremented by each BT and stored on the state as AttachAddin, so each text object
    /// gets a distinct number; nested parsers continue from the parent's value.
    /// </summary>
    private int nodeID;

    private Dictionary<string, PdfColorSpace> parentTimer;
    /// <summary>
    /// Per-parser font cache keyed by a resolved prefix plus the font resource name.
    /// </summary>
    private Dictionary<string, object> logMap;
    /// <summary>
    /// Font cache keyed by PDF object number, passed in by the caller, so fonts loaded here can be
    /// reused by other parsers that share the dictionary.
    /// </summary>
    private Dictionary<long, object> currentColor;

    /// <summary>
    /// Decoder context passed to PdfImageDecoder.Decode and HandleInlineImage for image XObjects
    /// and inline images.
    /// </summary>
    protected PdfImageDecoderContext rootVersion;

    /// <summary>
    /// Error policy consulted at every error site; the constructors set it to
    /// IgnorePageContentErrors and callers can change it through ReplaceContext.
    /// </summary>
    private PdfRenderingErrorHandling cancelInstance;

    #endregion // Private members.

    /// <summary>
    /// Font substitution settings handed to the ProjectTable loaders in IncreaseIcon.
    /// </summary>
    internal PdfFontSubstitution activeAddress;
    /// <summary>
    /// Stroke callback, called with the current path and the top state by S and s.
    /// </summary>
    internal CommandInvoker cancelID;
    /// <summary>
    /// Fill callback, called by f, F and f* with the fill rule as an argument.
    /// </summary>
    internal ToolbarList lockSet;
    /// <summary>
    /// Fill-and-stroke callback, called by B, B*, b and b* with the fill rule.
    /// </summary>
    internal GroupProvider handlerLength;
    /// <summary>
    /// Clip callback; painting and end-path operators call it with false as the last argument, and
    /// ET calls it with true for the ExitCommand path.
    /// </summary>
    internal IconAttribute reasonCount;
    /// <summary>
    /// Called after q or BI with the newly pushed state.
    /// </summary>
    internal PathStack containerLength;
    /// <summary>
    /// Called after a successful Q with the state that is now on top.
    /// </summary>
    internal VectorType nextNode;
    /// <summary>
    /// Shading paint callback used by the sh operator.
    /// </summary>
    internal AssistantResolver dataInstance;
    /// <summary>
    /// Called by HidePackage after the soft mask on the state may have changed.
    /// </summary>
    internal SolutionDictionary pathEnabled;
    /// <summary>
    /// Called by HidePackage only when the blend mode was parsed successfully.
    /// </summary>
    internal ProcessOptions uriLength;
    /// <summary>
    /// Paint callback for images that are not masks, used by Do and inline images.
    /// </summary>
    internal StubContext lastId;
    /// <summary>
    /// Paint callback for image masks, used by Do and inline images.
    /// </summary>
    internal StubContext nextGenerator;
    /// <summary>
    /// Called by Do for form XObjects with the form stream and the current state.
    /// </summary>
    internal SolutionResolver pathAvailable;
    /// <summary>
    /// Tiling pattern callback; the bool is true for stroking and false for non-stroking.
    /// </summary>
    internal ComponentQueue namesSet;
    /// <summary>
    /// Called at the end of ExtractDisk with the state holding the glyph list it just built.
    /// </summary>
    internal ConnectionOptions uri;

    /// <summary>
    /// Exposes childLine, the clip depth that the nested-parser constructor copies from the parent
    /// state.
    /// </summary>
    internal int DisconnectPackage
    {
      get { return childLine; }
      set { childLine = value; }
    }

    /// <summary>
    /// Exposes nodeID, the text-object counter that each BT increments.
    /// </summary>
    internal int DetachConfig
    {
      get { return nodeID; }
      set { nodeID = value; }
    }

    /// <summary>
    /// Exposes the image decoder context used for XObject and inline image decoding.
    /// </summary>
    internal PdfImageDecoderContext RegisterIcon
    {
      get { return rootVersion; }
      set { rootVersion = value; }
    }

    /// <summary>
    /// Exposes the error policy; a change affects only error sites reached after the assignment.
    /// </summary>
    internal PdfRenderingErrorHandling ReplaceContext
    {
      get { return cancelInstance; }
      set { cancelInstance = value; }
    }

    #region Constructors

    /// <summary>
    /// Builds a top-level parser over raw content bytes with no content stream container. The
    /// shared font cache, error list, layer target and optional-content properties are kept by
    /// reference, and visibility starts as true with an empty marked-content stack.
    /// </summary>
    internal MenuEditor(Dictionary<long, object> fontCache, int pageIndex, List<PdfRenderingError> errors, byte[] content, PdfLayerRenderTarget layerTarget, PdfCosDictionary ocProperties, bool flag, int level)
      : base((PdfContentStreamContainer)null, content)
    {
      parentVariable = System.Guid.NewGuid().ToString();
      // The base class's initial state is replaced so that the bottom of graphicsState is a
      // PdfRenderingGraphicsState; the as-casts in HandleOperator depend on the top being of that
      // type.
      PdfGraphicsState pdfGraphicsState = graphicsState.Pop();
      graphicsState.Push(new PdfRenderingGraphicsState());
      handler = new ExtensibleGraphicPath();
      parentTimer = new Dictionary<string, Graphics.PdfColorSpace>();
      logMap = new Dictionary<string, object>();
      // The font cache is stored by reference, not copied, so IncreaseIcon's additions are visible
      // to whoever else holds the dictionary.
      currentColor = fontCache;
      addressToken = new double[64];
      childLine = 0;
      nodeID = 0;
      // Default policy; under it, page-content errors are recorded and then thrown in several
      // branches of HandleOperator.
      cancelInstance = PdfRenderingErrorHandling.IgnorePageContentErrors;

      this.queryEnabled = pageIndex;
      this.windowHandle = errors;
      this.nodePosition = layerTarget;
      this.generatorToken = ocProperties;
      filterMap = new Stack<bool>();
      previousManager = true;
      this.lockLength = flag;
      this.optionsInitialized = new Stack<PdfRenderingGraphicsState>();
      this.filterAvailable = level;
    }

    /// <summary>
    /// Builds a nested parser that starts from a copy of parentState and continues the parent's
    /// clip depth and text-object numbering. The other shared objects are passed through in the
    /// same way as in the top-level constructor.
    /// </summary>
    internal MenuEditor(PdfRenderingGraphicsState parentState, Dictionary<long, object> fontCache, int pageIndex, List<PdfRenderingError> errors, byte[] content, PdfLayerRenderTarget layerTarget, PdfCosDictionary ocProperties, bool flag, int level)
      : base((PdfContentStreamContainer)null, parentState, content)
    {
      // The pool must exist before CloneState runs on the next lines, because CloneState reads
      // optionsInitialized.Count; moving this assignment lower would cause a
      // NullReferenceException.
      optionsInitialized = new Stack<PdfRenderingGraphicsState>();

      parentVariable = System.Guid.NewGuid().ToString();
      PdfGraphicsState pdfGraphicsState = graphicsState.Pop();
      // The parent state is copied into a pooled or new object, so changes made while parsing this
      // stream do not reach parentState.
      graphicsState.Push(CloneState(parentState));
      handler = new ExtensibleGraphicPath();
      parentTimer = new Dictionary<string, Graphics.PdfColorSpace>();
      logMap = new Dictionary<string, object>();
      currentColor = fontCache;
      addressToken = new double[64];
      // The clip depth and text-object counter carry on from the parent, so BT numbers stay
      // increasing across nested content.
      childLine = parentState.ClipDepth;
      nodeID = parentState.AttachAddin;
      cancelInstance = PdfRenderingErrorHandling.IgnorePageContentErrors;

      this.queryEnabled = pageIndex;
      this.windowHandle = errors;
      this.nodePosition = layerTarget;
      this.generatorToken = ocProperties;
      this.filterMap = new Stack<bool>();
      this.previousManager = true;
      this.lockLength = flag;
      this.filterAvailable = level;
    }

    #endregion // Constructors.

    #region Private methods

    /// <summary>
    /// Returns a state whose values come from source: it takes a state released by an earlier Q
    /// from the pool, or allocates one when the pool is empty. For example, after q, Q and q, the
    /// second q reuses the object that the Q released.
    /// </summary>
    private PdfRenderingGraphicsState CloneState(PdfRenderingGraphicsState source)
    {
      PdfRenderingGraphicsState renderingGraphicsState;
      if (optionsInitialized.Count == 0)
        renderingGraphicsState = new PdfRenderingGraphicsState();
      else
        renderingGraphicsState = optionsInitialized.Pop();
      renderingGraphicsState.UpdateFromGraphicsState(source);
      return renderingGraphicsState;
    }

    /// <summary>
    /// Runs after every painting operator and after n: it drops the pending clip reference and
    /// calls DetachDockingPane on the shared path before the next path is built.
    /// </summary>
    private void ProcessImage()
    {
      messageCollection = null;
      handler.DetachDockingPane();
    }

    #endregion // Private methods.

    #region PdfContentParser Members

    /// <summary>
    /// Handles operator.
    /// </summary>
    /// <param name="op">Operator.</param>
    /// <param name="doubleOperands">Double operands.</param>
    /// <param name="objectOperands">Object operands.</param>
    public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
    {
      // On failed validation, the message is built from the operator, the first double operand and
      // the object operand count. Both Throw policies throw at once. The other policies record the
      // error; IgnorePageContentErrors and IgnoreAllErrors then throw, and the remaining policies
      // return without running the operator.
      if (!IsValidOperator(op, doubleOperands, objectOperands))
      {
        string message = string.Format(AspectResolver.CloseCondition(27691), op, doubleOperands[0], objectOperands.Count);

        if (cancelInstance == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors || cancelInstance == PdfRenderingErrorHandling.ThrowException)
          throw new PdfInvalidPageContentException(message);

        var error = new PdfRenderingError(queryEnabled, PdfRenderingErrorType.InvalidPageContentOperator, message);
        windowHandle.Add(error);
        if (cancelInstance == PdfRenderingErrorHandling.IgnorePageContentErrors || cancelInstance == PdfRenderingErrorHandling.IgnoreAllErrors)
        {
          throw new PdfInvalidPageContentException(error.Message);
        }

        return;
      }
      // Copy of op that some branches test instead of op; the two always hold the same value.
      PdfContentStreamOperatorType pdfContentStreamOperatorType = op;
      switch (op)
      {
        // BDC: a section is visible only if it and every enclosing section are visible. The layer
        // lookup runs only when there are at least two operands, the first is a name equal to a
        // resolved key, and the second names a property resource; otherwise canRender stays true.
        case PdfContentStreamOperatorType.BeginMarkedContent:
          if (nodePosition != PdfLayerRenderTarget.None)
          {
            bool canRender = true;
            if (objectOperands.Count > 1)
            {
              PdfCosName key = objectOperands[0] as PdfCosName;
              if (key != null && key.Value == AspectResolver.CloseCondition(27901))
              {
                PdfCosName resourceName = objectOperands[1] as PdfCosName;
                if (resourceName != null)
                {
                  PdfCosDictionary propertyResource = (context as PdfContentStreamContainer).GetPropertyResource(resourceName);
                  if (propertyResource != null)
                    canRender = AddStream(propertyResource, nodePosition);
                }
              }
            }

            // AND with the enclosing visibility: if the outer section is hidden (false) and this
            // layer is visible (true), previousManager stays false for the inner content.
            previousManager = canRender & previousManager;
            filterMap.Push(previousManager);
          }
          break;

        // BMC carries no layer, so it pushes the enclosing flag (true when none) just to keep the
        // stack balanced with its EMC; previousManager does not change.
        case PdfContentStreamOperatorType.MarkedContentSequence:
          if (nodePosition != PdfLayerRenderTarget.None)
          {
            bool canRender = filterMap.Count > 0 ? filterMap.Peek() : true;
            filterMap.Push(canRender);
          }
          break;

        // EMC pops this section's flag and restores visibility from the next flag down, or true
        // when the stack is empty; an extra EMC with an empty stack is tolerated.
        case PdfContentStreamOperatorType.EndMarkedContent:
          if (nodePosition != PdfLayerRenderTarget.None)
          {
            if (filterMap.Count > 0)
            {
              filterMap.Pop();
            }
            previousManager = filterMap.Count > 0 ? filterMap.Peek() : true;
          }
          break;
      }

      // q and BI both push a copy of the current top, so later changes do not affect the saved
      // state. The callback receives the new top.
      if (op == PdfContentStreamOperatorType.SaveState || op == PdfContentStreamOperatorType.BeginImage)
      {
        PdfGraphicsState state = graphicsState.Peek();
        graphicsState.Push(CloneState(state as PdfRenderingGraphicsState));
        containerLength((graphicsState.Peek() as PdfRenderingGraphicsState));
      }
      else if (op == PdfContentStreamOperatorType.RestoreState)
      {
        // A pending clip is dropped on Q, so it is not applied to the restored state.
        messageCollection = null;

        // At least one state stays on the stack. The popped state goes back to the pool for
        // CloneState, and the callback receives the state now on top.
        if (graphicsState.Count > 1)
        {
          PdfGraphicsState state = graphicsState.Peek();
          graphicsState.Pop();
          optionsInitialized.Push(state as PdfRenderingGraphicsState);
          state = graphicsState.Peek();
          nextNode((state as PdfRenderingGraphicsState));
        }
        else
        {
          // If something happens here, then Q operator count
          // was too high and restored more than q.
          if (cancelInstance == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors || cancelInstance == PdfRenderingErrorHandling.ThrowException)
            throw new PdfInvalidPageContentException(AspectResolver.CloseCondition(27908));

          // Under the Ignore policies, the extra Q is recorded; IgnorePageContentErrors and
          // IgnoreAllErrors then throw, and the Continue policies return without further action
          // for this operator.
          var error = new PdfRenderingError(queryEnabled, PdfRenderingErrorType.TooManyGraphicsStateRestores, AspectResolver.CloseCondition(27908));
          windowHandle.Add(error);
          if (cancelInstance == PdfRenderingErrorHandling.IgnorePageContentErrors || cancelInstance == PdfRenderingErrorHandling.IgnoreAllErrors)
          {
            throw new PdfInvalidPageContentException(error.Message);
          }
          return;
        }
      }
      else if (op == PdfContentStreamOperatorType.SetGS)
      {
        // gs: the named ExtGState resource's entries are merged into the current top state by
        // HidePackage.
        PdfCosName stateKey = objectOperands[0] as PdfCosName;
        HidePackage(stateKey, graphicsState.Peek());
      }
      else if (op == PdfContentStreamOperatorType.SetStrokingColorSpace)
      {
        // CS: the stroking color space is selected by resource name through DisconnectAddin.
        PdfCosName colorSpaceKey = objectOperands[0] as PdfCosName;
        DisconnectAddin(colorSpaceKey);
      }
      else if (op == PdfContentStreamOperatorType.SetNonStrokingColorSpace)
      {
        // cs: the non-stroking color space is selected by resource name through
        // DisconnectTextFile.
        PdfCosName colorSpaceKey = objectOperands[0] as PdfCosName;
        DisconnectTextFile(colorSpaceKey);
      }
      else if (pdfContentStreamOperatorType == PdfContentStreamOperatorType.SetStrokingColor)
      {
        PdfGraphicsState pdfGraphicsState = graphicsState.Peek();
        // The array length comes from the current stroke color space, and operands are read from
        // index 1 onward. For example, with three components, doubleOperands[1..3] are copied;
        // fewer operands would make Array.Copy throw.
        double[] color = new double[pdfGraphicsState.StrokeColorSpace.ColorComponentCount];
        Array.Copy((Array)doubleOperands, 1, (Array)color, 0, color.Length);
        pdfGraphicsState.StrokeColor = color;
      }
      else if (pdfContentStreamOperatorType == PdfContentStreamOperatorType.SetStrokingColorOrWithPattern)
      {
        // SCN: nothing happens while StrokeColorSpace is null. In a Pattern space, the first
        // object operand names a pattern resource. PatternType 1 (tiling) copies four color values
        // only when PaintType is 2 and then calls namesSet; PatternType 2 builds a GraphicPattern
        // from the shading. Outside Pattern spaces, SCN behaves like SC.
        PdfGraphicsState pdfGraphicsState = graphicsState.Peek();
        if (pdfGraphicsState.StrokeColorSpace != null)
        {
          if (pdfGraphicsState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
          {
            pdfGraphicsState.StrokeColorSpaceID = objectOperands[0].ToString();
            PdfCosDictionary pattern = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
            if (pattern != null)
            {
              // A missing PatternType reads as 0, which matches neither branch, so the state keeps
              // only the recorded StrokeColorSpaceID.
              int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0.0);
              if (patternType == 1)
              {
                // A missing PaintType defaults to 1, so the color operands are copied only when
                // the pattern explicitly sets PaintType 2.
                if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1.0) == 2)
                {
                  double[] color = new double[4];
                  Array.Copy((Array)doubleOperands, 1, (Array)color, 0, color.Length);
                  pdfGraphicsState.StrokeColor = color;
                }
                namesSet(pattern, (pdfGraphicsState as PdfRenderingGraphicsState), true);
              }
              else if (patternType == 2)
              {
                (pdfGraphicsState as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
                (pdfGraphicsState as PdfRenderingGraphicsState).StrokePattern.Shading = ExitAction(pdfGraphicsState, pattern);
              }
            }
          }
          else
          {
            double[] color = new double[pdfGraphicsState.StrokeColorSpace.ColorComponentCount];
            Array.Copy((Array)doubleOperands, 1, (Array)color, 0, color.Length);
            pdfGraphicsState.StrokeColor = color;
          }
        }
      }
      else if (pdfContentStreamOperatorType == PdfContentStreamOperatorType.SetNonstrokingColor)
      {
        PdfGraphicsState pdfGraphicsState = graphicsState.Peek();
        // sc mirrors SC for the fill color: the component count comes from FillColorSpace, and
        // values are copied from index 1.
        double[] color = new double[pdfGraphicsState.FillColorSpace.ColorComponentCount];
        Array.Copy((Array)doubleOperands, 1, (Array)color, 0, color.Length);
        pdfGraphicsState.FillColor = color;
      }
      else if (pdfContentStreamOperatorType == PdfContentStreamOperatorType.SetNonStrokingColorOrWithPattern)
      {
        // scn mirrors SCN for the fill side, calling namesSet with false and setting FillPattern
        // instead of StrokePattern.
        PdfGraphicsState pdfGraphicsState = graphicsState.Peek();
        if (pdfGraphicsState.FillColorSpace != null)
        {
          if (pdfGraphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
          {
            pdfGraphicsState.FillColorSpaceID = objectOperands[0].ToString();
            PdfCosDictionary pattern = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
            if (pattern != null)
            {
              int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0.0);
              if (patternType == 1)
              {
                if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1.0) == 2)
                {
                  double[] color = new double[4];
                  Array.Copy((Array)doubleOperands, 1, (Array)color, 0, color.Length);
                  pdfGraphicsState.FillColor = color;
                }
                namesSet(pattern, (pdfGraphicsState as PdfRenderingGraphicsState), false);
              }
              else if (patternType == 2)
              {
                (pdfGraphicsState as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
                (pdfGraphicsState as PdfRenderingGraphicsState).FillPattern.Shading = ExitAction(pdfGraphicsState, pattern);
              }
            }
          }
          else
          {
            double[] color = new double[pdfGraphicsState.FillColorSpace.ColorComponentCount];
            Array.Copy((Array)doubleOperands, 1, (Array)color, 0, color.Length);
            pdfGraphicsState.FillColor = color;
          }
        }
      }
      else if (pdfContentStreamOperatorType == PdfContentStreamOperatorType.SetRGBStroking)
      {
        // RG selects DeviceRGB before the color array is sized, so the length on the following
        // lines is read from the state after DisconnectAddin has run; the same order holds for rg,
        // K, k, G and g.
        DisconnectAddin(PdfNames.DeviceRGB);
        PdfGraphicsState pdfGraphicsState = graphicsState.Peek();
        double[] color = new double[pdfGraphicsState.StrokeColorSpace.ColorComponentCount];
        Array.Copy((Array)doubleOperands, 1, (Array)color, 0, color.Length);
        pdfGraphicsState.StrokeColor = color;
      }
      else if (pdfContentStreamOperatorType == PdfContentStreamOperatorType.SetRGBNonStroking)
      {
        DisconnectTextFile(PdfNames.DeviceRGB);
        PdfGraphicsState pdfGraphicsState = graphicsState.Peek();
        double[] color = new double[pdfGraphicsState.FillColorSpace.ColorComponentCount];
        Array.Copy((Array)doubleOperands, 1, (Array)color, 0, color.Length);
        pdfGraphicsState.FillColor = color;
      }
      else if (pdfContentStreamOperatorType == PdfContentStreamOperatorType.SetCMYKStroking)
      {
        DisconnectAddin(PdfNames.DeviceCMYK);
        PdfGraphicsState pdfGraphicsState = graphicsState.Peek();
        double[] color = new double[pdfGraphicsState.StrokeColorSpace.ColorComponentCount];
        Array.Copy((Array)doubleOperands, 1, (Array)color, 0, color.Length);
        pdfGraphicsState.StrokeColor = color;
      }
      else if (pdfContentStreamOperatorType == PdfContentStreamOperatorType.SetCMYKNonStroking)
      {
        DisconnectTextFile(PdfNames.DeviceCMYK);
        PdfGraphicsState pdfGraphicsState = graphicsState.Peek();
        double[] color = new double[pdfGraphicsState.FillColorSpace.ColorComponentCount];
        Array.Copy((Array)doubleOperands, 1, (Array)color, 0, color.Length);
        pdfGraphicsState.FillColor = color;
      }
      else if (pdfContentStreamOperatorType == PdfContentStreamOperatorType.SetGrayStroking)
      {
        DisconnectAddin(PdfNames.DeviceGray);
        PdfGraphicsState pdfGraphicsState = graphicsState.Peek();
        double[] color = new double[pdfGraphicsState.StrokeColorSpace.ColorComponentCount];
        Array.Copy((Array)doubleOperands, 1, (Array)color, 0, color.Length);
        pdfGraphicsState.StrokeColor = color;
      }
      else if (pdfContentStreamOperatorType == PdfContentStreamOperatorType.SetGrayNonStroking)
      {
        DisconnectTextFile(PdfNames.DeviceGray);
        PdfGraphicsState pdfGraphicsState = graphicsState.Peek();
        double[] color = new double[pdfGraphicsState.FillColorSpace.ColorComponentCount];
        Array.Copy((Array)doubleOperands, 1, (Array)color, 0, color.Length);
        pdfGraphicsState.FillColor = color;
      }
      else if (pdfContentStreamOperatorType == PdfContentStreamOperatorType.ConcatCTM)
      {
        // cm: the six operands at indices 1 to 6 form a matrix that is multiplied into the top
        // state's CTM in place, so the change lasts until the next Q.
        var matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
        graphicsState.Peek().CTM.Multiply(matrix, false);
      }
      else if (op == PdfContentStreamOperatorType.MoveTo)
      {
        // m starts a new subpoint in the shared path at (x, y) taken from operands 1 and 2.
        handler.RebuildImage(doubleOperands[1], doubleOperands[2]);
      }
      else if (op == PdfContentStreamOperatorType.LineTo)
      {
        // l appends a straight segment to the point given by operands 1 and 2.
        handler.UpdatePath(doubleOperands[1], doubleOperands[2]);
      }
      else if (pdfContentStreamOperatorType == PdfContentStreamOperatorType.AppendRectangle)
      {
        // re is expanded into a closed four-corner path. For example, x=10, y=20, width=100,
        // height=50 gives (10,20), (110,20), (110,70), (10,70), then a close, and finally
        // BatchBuildServer with the starting corner (10,20).
        double x = doubleOperands[1];
        double y = doubleOperands[2];
        double width = doubleOperands[3];
        double height = doubleOperands[4];
        handler.RebuildImage(x, y);
        handler.UpdatePath(x + width, y);
        handler.UpdatePath(x + width, y + height);
        handler.UpdatePath(x, y + height);
        handler.InsertStream();
        handler.BatchBuildServer(x, y);
      }
      else if (op == PdfContentStreamOperatorType.CurveTo)
      {
        // c carries two control points and an end point, six operands in all.
        handler.SplitBookmark(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
      }
      else if (op == PdfContentStreamOperatorType.CurveTo1)
      {
        // v and y each take four operands, the two-control-point forms of a Bézier segment.
        handler.CloseProcess(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
      }
      else if (op == PdfContentStreamOperatorType.CurveTo2)
      {
        handler.ReplaceSymbol(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
      }
      else if (op == PdfContentStreamOperatorType.CloseSubpath)
      {
        // h closes the current subpath without painting it.
        handler.InsertStream();
      }
      else if (op == PdfContentStreamOperatorType.EndPath)
      {
        // n paints nothing, but a pending clip is still applied before the path is reset, which is
        // the usual way a clip is set on its own.
        if (messageCollection != null)
        {
          // Clipoing was set by some operator
          reasonCount(messageCollection, (graphicsState.Peek() as PdfRenderingGraphicsState), activeLine, false);
          messageCollection = null;
        }
        ProcessImage();
      }
      else if (op == PdfContentStreamOperatorType.SetLineWidth)
      {
        graphicsState.Peek().LineWidth = doubleOperands[1];
      }
      else if (op == PdfContentStreamOperatorType.SetLineJoinStyle)
      {
        graphicsState.Peek().LineJoin = (PdfLineJoin)doubleOperands[1];
      }
      else if (op == PdfContentStreamOperatorType.SetLineCapStyle)
      {
        graphicsState.Peek().LineCap = (PdfLineCap)doubleOperands[1];
      }
      else if (op == PdfContentStreamOperatorType.SetStrokeDash)
      {
        PdfGraphicsState pdfGraphicsState = graphicsState.Peek();
        pdfGraphicsState.DashPhase = doubleOperands[1];
        pdfGraphicsState.DashPattern = ProjectService.CloseCondition((objectOperands[0] as PdfCosArray));
      }
      else if (op == PdfContentStreamOperatorType.Stroke)
      {
        // S: the stroke is sent first and any pending clip after it, so the clip affects later
        // operations and not this stroke. When the section is hidden, nothing is sent, but
        // ProcessImage still clears the path and the clip.
        if (previousManager)
        {
          cancelID(handler, (graphicsState.Peek() as PdfRenderingGraphicsState), false);
          if (messageCollection != null)
          {
            // Clipoing was set by some operator
            reasonCount(messageCollection, (graphicsState.Peek() as PdfRenderingGraphicsState), activeLine, false);
            messageCollection = null;
          }
        }
        ProcessImage();
      }
      else if (op == PdfContentStreamOperatorType.CloseStroke)
      {
        // s closes the subpath before stroking, so the last point connects back to the subpath's
        // start.
        if (previousManager)
        {
          handler.InsertStream();
          cancelID(handler, (graphicsState.Peek() as PdfRenderingGraphicsState), false);
          if (messageCollection != null)
          {
            // Clipoing was set by some operator
            reasonCount(messageCollection, (graphicsState.Peek() as PdfRenderingGraphicsState), activeLine, false);
            messageCollection = null;
          }
        }
        ProcessImage();
      }
      else if (op == PdfContentStreamOperatorType.Fill || op == PdfContentStreamOperatorType.FillObsolete)
      {
        // f and the obsolete F both fill with the nonzero winding rule.
        if (previousManager)
        {
          lockSet(handler, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.Winding, false);
          if (messageCollection != null)
          {
            // Clipoing was set by some operator
            reasonCount(messageCollection, (graphicsState.Peek() as PdfRenderingGraphicsState), activeLine, false);
            messageCollection = null;
          }
        }
        ProcessImage();
      }
      else if (pdfContentStreamOperatorType == PdfContentStreamOperatorType.FillEvenOdd)
      {
        // f* fills with the even-odd rule; otherwise it is the same as f.
        if (previousManager)
        {
          lockSet(handler, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.EvenOdd, false);
          if (messageCollection != null)
          {
            // Clipoing was set by some operator
            reasonCount(messageCollection, (graphicsState.Peek() as PdfRenderingGraphicsState), activeLine, false);
            messageCollection = null;
          }
        }
        ProcessImage();
      }
      else if (pdfContentStreamOperatorType == PdfContentStreamOperatorType.CloseFillStroke)
      {
        // b closes the subpath, then fills and strokes with the winding rule.
        if (previousManager)
        {
          handler.InsertStream();
          handlerLength(handler, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.Winding, false);
          if (messageCollection != null)
          {
            // Clipoing was set by some operator
            reasonCount(messageCollection, (graphicsState.Peek() as PdfRenderingGraphicsState), activeLine, false);
            messageCollection = null;
          }
        }
        ProcessImage();
      }
      else if (pdfContentStreamOperatorType == PdfContentStreamOperatorType.CloseEvenOFillStroke)
      {
        if (previousManager)
        {
          handler.InsertStream();
          handlerLength(handler, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.EvenOdd, false);
          if (messageCollection != null)
          {
            // Clipoing was set by some operator
            reasonCount(messageCollection, (graphicsState.Peek() as PdfRenderingGraphicsState), activeLine, false);
            messageCollection = null;
          }
        }
        ProcessImage();
      }
      else if (op == PdfContentStreamOperatorType.FillStroke)
      {
        // B fills and strokes the path as built, without closing it, using the winding rule.
        if (previousManager)
        {
          handlerLength(handler, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.Winding, false);
          if (messageCollection != null)
          {
            // Clipoing was set by some operator
            reasonCount(messageCollection, (graphicsState.Peek() as PdfRenderingGraphicsState), activeLine, false);
            messageCollection = null;
          }
        }
        ProcessImage();
      }
      else if (op == PdfContentStreamOperatorType.FillStrokeEvenOdd)
      {
        // B* is B with the even-odd rule.
        if (previousManager)
        {
          handlerLength(handler, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.EvenOdd, false);
          if (messageCollection != null)
          {
            // Clipoing was set by some operator
            reasonCount(messageCollection, (graphicsState.Peek() as PdfRenderingGraphicsState), activeLine, false);
            messageCollection = null;
          }
        }
        ProcessImage();
      }
      else if (op == PdfContentStreamOperatorType.Clip)
      {
        // A path with exactly two points whose first recorded operator is 0 is not taken as a
        // clip; the early return also leaves any earlier pending clip in place.
        if (handler.PointsCount == 2 && handler.Operators[handler.OperatorsStart] == 0)
        {
          return;
        }
        // Only the reference and the fill rule are stored; the clip is applied by the next
        // painting or end-path operator, before ProcessImage resets handler.
        messageCollection = handler;
        activeLine = PdfFillMode.Winding;
      }
      else if (op == PdfContentStreamOperatorType.ClipEvenOdd)
      {
        // W* follows the same two-point rule as W before recording an even-odd clip.
        if (handler.PointsCount == 2 && handler.Operators[handler.OperatorsStart] == 0)
        {
          return;
        }
        messageCollection = handler;
        activeLine = PdfFillMode.EvenOdd;
      }
      else if (op == PdfContentStreamOperatorType.Paint)
      {
        if (previousManager)
        {
          // sh: the named shading resource is built by ExitAction with the current CTM and painted
          // through dataInstance; a missing resource reaches the callback as null.
          PdfCosName shading = objectOperands[0] as PdfCosName;
          GraphicShading graphicShading = ExitAction(graphicsState.Peek(), shading);
          dataInstance(graphicShading, (graphicsState.Peek() as PdfRenderingGraphicsState));
        }
      }
      else if (op == PdfContentStreamOperatorType.PaintXObject)
      {
        if (previousManager)
        {
          PdfCosName xObjectName = objectOperands[0] as PdfCosName;
          // Do: the resource is looked up by name. A non-stream object, a stream with no data, a
          // failed image decode and a missing resource each produce their own error. In each case,
          // ThrowExceptionForAnyErrors throws at once, the listed policies record the error, and
          // only IgnoreAllErrors then throws.
          PdfCosObject xObjectResource = (context as PdfContentStreamContainer).GetXObjectResource(xObjectName);
          if (xObjectResource != null)
          {
            PdfCosStream pdfCosStream = xObjectResource as PdfCosStream;
            if (pdfCosStream == null)
            {
              if (cancelInstance == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                throw new PdfInvalidDataException(AspectResolver.CloseCondition(28038) + xObjectName.Value + AspectResolver.CloseCondition(28055));

              if (cancelInstance == PdfRenderingErrorHandling.ThrowException || cancelInstance == PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue ||
                  cancelInstance == PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue || cancelInstance == PdfRenderingErrorHandling.IgnorePageContentErrors ||
                  cancelInstance == PdfRenderingErrorHandling.IgnoreAllErrors)
              {
                var error = new PdfRenderingError(queryEnabled, PdfRenderingErrorType.InvalidObjectType, AspectResolver.CloseCondition(28038) + xObjectName.Value + AspectResolver.CloseCondition(28055));
                windowHandle.Add(error);
                if (cancelInstance == PdfRenderingErrorHandling.IgnoreAllErrors)
                  throw new PdfInvalidDataException(error.Message);
              }

              return;
            }

            // An empty stream is recorded but processing goes on to the subtype check, unlike the
            // non-stream case above, which returns.
            if (pdfCosStream.InternalStream == null || pdfCosStream.InternalStream.Length == 0)
            {
              // Empty Contents of Stream
              if (cancelInstance == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                throw new PdfInvalidDataException(AspectResolver.CloseCondition(28102) + xObjectName.Value);

              if (cancelInstance == PdfRenderingErrorHandling.ThrowException || cancelInstance == PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue ||
                  cancelInstance == PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue || cancelInstance == PdfRenderingErrorHandling.IgnorePageContentErrors ||
                  cancelInstance == PdfRenderingErrorHandling.IgnoreAllErrors)
              {
                var error = new PdfRenderingError(queryEnabled, PdfRenderingErrorType.MissingImageData, AspectResolver.CloseCondition(28102) + xObjectName.Value);
                windowHandle.Add(error);
                if (cancelInstance == PdfRenderingErrorHandling.IgnoreAllErrors)
                  throw new PdfInvalidDataException(error.Message);
              }
            }

            PdfCosDictionary pdfCosDictionary = pdfCosStream;
            PdfCosName pdfCosName = pdfCosDictionary[PdfNames.Subtype] as PdfCosName;
            // A stream with no Subtype name is skipped without an error.
            if (pdfCosName == null)
              return;

            if (pdfCosName.Value == AspectResolver.CloseCondition(28153))
            {
              // XObject is an Image
              PdfVisualImage pdfVisualImage = PdfImageDecoder.Decode(pdfCosStream, true, true, false, rootVersion);
              if (pdfVisualImage != null)
              {
                if (pdfVisualImage.ImageStream != null)
                {
                  if (pdfVisualImage.IsImageMask)
                  {
                    nextGenerator(new GraphicImage(new ImageRenderingSurface(pdfVisualImage, true)), (graphicsState.Peek() as PdfRenderingGraphicsState));
                  }
                  else
                  {
                    lastId(new GraphicImage(new ImageRenderingSurface(pdfVisualImage, false)), (graphicsState.Peek() as PdfRenderingGraphicsState));
                  }
                  return;
                }
              }

              if (cancelInstance == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                throw new PdfInvalidDataException(AspectResolver.CloseCondition(28166) + xObjectName.Value + AspectResolver.CloseCondition(28201));

              if (cancelInstance == PdfRenderingErrorHandling.ThrowException || cancelInstance == PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue ||
                  cancelInstance == PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue || cancelInstance == PdfRenderingErrorHandling.IgnorePageContentErrors ||
                  cancelInstance == PdfRenderingErrorHandling.IgnoreAllErrors)
              {
                var error = new PdfRenderingError(queryEnabled, PdfRenderingErrorType.MissingImageData, AspectResolver.CloseCondition(28166) + xObjectName.Value + AspectResolver.CloseCondition(28201));
                windowHandle.Add(error);
                if (cancelInstance == PdfRenderingErrorHandling.IgnoreAllErrors)
                  throw new PdfInvalidDataException(error.Message);
              }

              return;
            }

            if (pdfCosName.Value == AspectResolver.CloseCondition(28244))
            {
              // XObject is a Form.
              pdfCosDictionary[PdfNames.Parent] = (context as PdfContentStreamContainer).ContentStreamContainer;
              pathAvailable(pdfCosStream, graphicsState.Peek() as PdfRenderingGraphicsState, false);
              pdfCosDictionary[PdfNames.Parent] = null;
              return;
            }

            // XObjects whose subtype matches neither resolved name are skipped without an error.
            return;
          }
          if (cancelInstance == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
            throw new PdfInvalidDataException(AspectResolver.CloseCondition(28038) + xObjectName.Value + AspectResolver.CloseCondition(28255));

          if (cancelInstance == PdfRenderingErrorHandling.ThrowException || cancelInstance == PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue ||
              cancelInstance == PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue || cancelInstance == PdfRenderingErrorHandling.IgnorePageContentErrors ||
              cancelInstance == PdfRenderingErrorHandling.IgnoreAllErrors)
          {
            var error = new PdfRenderingError(queryEnabled, PdfRenderingErrorType.MissingObject, AspectResolver.CloseCondition(28038) + xObjectName.Value + AspectResolver.CloseCondition(28255));
            windowHandle.Add(error);
            if (cancelInstance == PdfRenderingErrorHandling.IgnoreAllErrors)
              throw new PdfInvalidDataException(error.Message);
          }
        }
      }
      else if (op == PdfContentStreamOperatorType.BeginInlineImageData)
      {
        // The inline image is decoded before the visibility check, so this call runs even inside
        // hidden content.
        PdfVisualImage pdfVisualImage = HandleInlineImage((context as PdfContentStreamContainer), null, true, rootVersion);
        if (previousManager)
        {
          if (pdfVisualImage != null && pdfVisualImage.ImageStream != null)
          {
            if (pdfVisualImage.IsImageMask)
            {
              nextGenerator(new GraphicImage(new ImageRenderingSurface(pdfVisualImage, true)), (graphicsState.Peek() as PdfRenderingGraphicsState));
            }
            else
            {
              lastId(new GraphicImage(new ImageRenderingSurface(pdfVisualImage, false)), (graphicsState.Peek() as PdfRenderingGraphicsState));
            }
            return;
          }

          // Reached when visible inline image data could not be decoded; the policy handling
          // matches the Do branch.
          if (cancelInstance == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
            throw new PdfInvalidDataException(AspectResolver.CloseCondition(28294));

          if (cancelInstance == PdfRenderingErrorHandling.ThrowException || cancelInstance == PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue ||
              cancelInstance == PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue || cancelInstance == PdfRenderingErrorHandling.IgnorePageContentErrors ||
              cancelInstance == PdfRenderingErrorHandling.IgnoreAllErrors)
          {
            var error = new PdfRenderingError(queryEnabled, PdfRenderingErrorType.MissingImageData, AspectResolver.CloseCondition(28294));
            windowHandle.Add(error);
            if (cancelInstance == PdfRenderingErrorHandling.IgnoreAllErrors)
              throw new PdfInvalidDataException(error.Message);
          }
        }
      }
      else if (op == PdfContentStreamOperatorType.BeginText)
      {
        // BT gives the state the next text-object number and resets the text matrix. Tlm is
        // assigned the same object as Tm, not a copy, while CopyDomain, the matrix that glyph
        // placement advances, gets its own identity matrix.
        PdfRenderingGraphicsState renderingState = (graphicsState.Peek() as PdfRenderingGraphicsState);
        renderingState.AttachAddin = ++nodeID;
        renderingState.Tm = new PdfMatrix();
        (renderingState as PdfRenderingGraphicsState).Tlm = (renderingState as PdfRenderingGraphicsState).Tm;
        renderingState.CopyDomain = new PdfMatrix();
      }
      else if (op == PdfContentStreamOperatorType.EndText)
      {
        PdfRenderingGraphicsState renderingState = (graphicsState.Peek() as PdfRenderingGraphicsState);
        // ET: if an ExitCommand path was collected during the text object, it is passed to
        // reasonCount with the winding rule and true as the last argument, then cleared so the
        // next text object starts without it.
        if (renderingState.ExitCommand != null)
        {
          reasonCount(renderingState.ExitCommand, renderingState, PdfFillMode.Winding, true);
          renderingState.ExitCommand = null;
        }
      }
      else if (op == PdfContentStreamOperatorType.SetTextMatrix)
      {
        // Tm and Tlm share the new matrix, and CopyDomain gets an independent copy, so glyph
        // advances move only CopyDomain.
        PdfMatrix pdfMatrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
        PdfRenderingGraphicsState renderingGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
        renderingGraphicsState.Tm = pdfMatrix;
        renderingGraphicsState.Tlm = pdfMatrix;
        renderingGraphicsState.CopyDomain = new PdfMatrix(pdfMatrix);
      }
      else if (op == PdfContentStreamOperatorType.SetTextRenderingMode)
      {
        // The operand is cast directly to the enum, so out-of-range values are stored without
        // checking.
        graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)doubleOperands[1];
      }
      else if (op == PdfContentStreamOperatorType.SetHorizontalScaling)
      {
        // Tz takes a percentage and the state stores a factor: Tz 150 becomes 1.5.
        graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100.0;
      }
      else if (op == PdfContentStreamOperatorType.SetTextRise)
      {
        graphicsState.Peek().TextRise = doubleOperands[1];
      }
      else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
      {
        graphicsState.Peek().CharacterSpacing = doubleOperands[1];
      }
      else if (op == PdfContentStreamOperatorType.SetWordSpacing)
      {
        graphicsState.Peek().WordSpacing = doubleOperands[1];
      }
      else if (op == PdfContentStreamOperatorType.SetTextLeading)
      {
        graphicsState.Peek().TextLeading = doubleOperands[1];
      }
      else if (op == PdfContentStreamOperatorType.TextMoveCursor)
      {
        // Moves to beginning of next line using leading offsets.
        PdfRenderingGraphicsState renderingGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
        // Td moves Tlm in place by (tx, ty), then Tm and CopyDomain become separate copies of it,
        // so later glyph advances do not move the line start.
        renderingGraphicsState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
        renderingGraphicsState.Tm = new PdfMatrix(renderingGraphicsState.Tlm);
        renderingGraphicsState.CopyDomain = new PdfMatrix(renderingGraphicsState.Tlm);
      }
      else if (op == PdfContentStreamOperatorType.TextMoveCursorSetLeading)
      {
        PdfRenderingGraphicsState renderingGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
        // TD also sets the leading to minus ty: TD 0 -14 stores TextLeading 14, then moves like
        // Td.
        renderingGraphicsState.TextLeading = -doubleOperands[2];
        renderingGraphicsState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
        renderingGraphicsState.Tm = new PdfMatrix(renderingGraphicsState.Tlm);
        renderingGraphicsState.CopyDomain = new PdfMatrix(renderingGraphicsState.Tlm);
      }
      else if (op == PdfContentStreamOperatorType.TextMoveCursorAndCache)
      {
        // Moves to beginning of next line using leading offsets.
        PdfRenderingGraphicsState renderingGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
        // T* moves down by the leading: with TextLeading 14, Tlm is translated by (0, -14).
        renderingGraphicsState.Tlm.Translate(0.0, -renderingGraphicsState.TextLeading);
        renderingGraphicsState.Tm = new PdfMatrix(renderingGraphicsState.Tlm);
        renderingGraphicsState.CopyDomain = new PdfMatrix(renderingGraphicsState.Tlm);
      }
      else if (op == PdfContentStreamOperatorType.SetFont)
      {
        PdfCosName pdfCosName = objectOperands[0] as PdfCosName;
        double fontSize = doubleOperands[1];
        PdfRenderingGraphicsState renderingGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
        // Tf resolves or loads the font through IncreaseIcon, which also sets FontDictionary on
        // the state; the size comes from operand 1.
        renderingGraphicsState.CopyFile = IncreaseIcon(renderingGraphicsState, pdfCosName);
        renderingGraphicsState.FontSize = fontSize;
      }
      else if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowTextArray)
      {
        // Tj and TJ both go through ExtractDisk, which handles a single string and an array with
        // kerning numbers.
        if (previousManager)
          ExtractDisk(objectOperands[0]);
      }
      else if (op == PdfContentStreamOperatorType.MoveToNextLineAndShow)
      {
        // ' is T* followed by Tj; here the line move is made only when the content is visible.
        if (previousManager)
        {
          PdfRenderingGraphicsState renderingState = (graphicsState.Peek() as PdfRenderingGraphicsState);
          renderingState.Tlm.Translate(0.0, -renderingState.TextLeading);
          renderingState.Tm = new PdfMatrix(renderingState.Tlm);
          renderingState.CopyDomain = new PdfMatrix(renderingState.Tlm);
          ExtractDisk(objectOperands[0]);
        }
      }
      else if (op == PdfContentStreamOperatorType.MoveToNextLineAndShowWithSpacing)
      {
        if (previousManager)
        {
          PdfRenderingGraphicsState renderingState = (graphicsState.Peek() as PdfRenderingGraphicsState);
          // " sets word spacing from operand 1 and character spacing from operand 2 before the T*
          // move and the string.
          renderingState.WordSpacing = doubleOperands[1];
          renderingState.CharacterSpacing = doubleOperands[2];
          renderingState.Tlm.Translate(0.0, -renderingState.TextLeading);
          renderingState.Tm = new PdfMatrix(renderingState.Tlm);
          renderingState.CopyDomain = new PdfMatrix(renderingState.Tlm);
          ExtractDisk(objectOperands[0]);
        }
      }
      else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
      {
        string message = AspectResolver.CloseCondition(28379);

        switch (cancelInstance)
        {
          case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
          case PdfRenderingErrorHandling.ThrowException:
            throw new PdfInvalidPageContentException(message);

          case PdfRenderingErrorHandling.IgnorePageContentErrors:
          case PdfRenderingErrorHandling.IgnoreAllErrors:
          case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
          case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
            {
              var error = new PdfRenderingError(queryEnabled, PdfRenderingErrorType.InvalidPageContentToken, message);
              windowHandle.Add(error);
              if (cancelInstance == PdfRenderingErrorHandling.IgnoreAllErrors || cancelInstance == PdfRenderingErrorHandling.IgnorePageContentErrors)
              {
                throw new PdfInvalidPageContentException(message);
              }
            }
            break;
        }
      }
    }

    /// <summary>
    /// Handles end of parsing.
    /// </summary>
    public override void HandleEndParsing()
    {
    }

    #endregion // PdfContentParser Members.

    #region Private Methods

    /// <summary>
    /// Merges an ExtGState resource into state; a missing resource changes nothing. Each numeric
    /// entry uses the state's current value as its default, so absent keys keep their values. SMask
    /// as a dictionary builds a soft mask, SMask equal to one resolved name clears it, and any
    /// other SMask leaves it as it was.
    /// </summary>
    private void HidePackage(PdfCosName stateName, PdfGraphicsState state)
    {
      PdfCosDictionary graphicsStateResource = (context as PdfContentStreamContainer).GetGraphicsStateResource(stateName);
      if (graphicsStateResource != null)
      {
        state.LineWidth = graphicsStateResource.GetKeyValueAsNumber(PdfNames.LW, state.LineWidth);
        state.LineCap = (PdfLineCap)(int)graphicsStateResource.GetKeyValueAsNumber(PdfNames.LC, (double)(int)state.LineCap);
        state.LineJoin = (PdfLineJoin)(int)graphicsStateResource.GetKeyValueAsNumber(PdfNames.LJ, (double)(int)state.LineJoin);
        state.MiterLimit = graphicsStateResource.GetKeyValueAsNumber(PdfNames.ML, state.MiterLimit);
        state.FillAlpha = graphicsStateResource.GetKeyValueAsNumber(PdfNames.ca, state.FillAlpha);
        state.StrokeAlpha = graphicsStateResource.GetKeyValueAsNumber(PdfNames.CA, state.StrokeAlpha);
        if (graphicsStateResource[PdfNames.SMask] is PdfCosDictionary softMask)
        {
          (state as PdfRenderingGraphicsState).UpdateStub = GraphicSoftMask.PublishAspect(softMask, filterAvailable);
        }
        else if (graphicsStateResource[PdfNames.SMask] is PdfCosName softMaskName && softMaskName.Value == AspectResolver.CloseCondition(28452))
        {
          (state as PdfRenderingGraphicsState).UpdateStub = null;
        }
        // Called whether or not SMask was present, after line, alpha and mask values have been
        // merged.
        pathEnabled((state as PdfRenderingGraphicsState));
        try
        {
          // The blend mode defaults to a resolved name, and one other resolved value is mapped to
          // that default. Substring(1) drops the first character before the case-insensitive
          // Enum.Parse. A value that fails to parse is swallowed by the catch, which leaves
          // BlendMode unchanged and skips uriLength.
          string blendMode = graphicsStateResource.GetKeyValueAsString(PdfNames.BM, AspectResolver.CloseCondition(28463));
          if (blendMode == AspectResolver.CloseCondition(28478))
          {
            blendMode = AspectResolver.CloseCondition(28463);
          }
          state.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendMode.Substring(1), true);
          uriLength((state as PdfRenderingGraphicsState));
        }
        catch
        {
          // ignore exceptions from Enum.Parse
        }
      }
    }

    /// <summary>
    /// Resolves a shading resource by name and builds it like a directly given shading; an unknown
    /// name yields null.
    /// </summary>
    private GraphicShading ExitAction(PdfGraphicsState state, PdfCosName shadingName)
    {
      PdfCosDictionary shadingResource = (context as PdfContentStreamContainer).GetShadingResource(shadingName);
      return ExitAction(state, shadingResource);
    }

    /// <summary>
    /// Accepts either a shading dictionary or a pattern dictionary (one with PatternType), in which
    /// case its Matrix is read and its Shading entry is used. With a pattern matrix, Matrix and CTM
    /// both point to that one matrix; otherwise Matrix is identity and CTM is a copy of the state's
    /// CTM. For example, sh passes a plain shading, so the shading is placed by the current CTM.
    /// </summary>
    private GraphicShading ExitAction(PdfGraphicsState state, PdfCosDictionary shadingObject)
    {
      GraphicShading graphicShading = null;
      PdfMatrix matrix = null;
      if (shadingObject != null)
      {
        if (shadingObject[PdfNames.PatternType] != null)
        {
          PdfCosArray matrixArray = shadingObject[PdfNames.Matrix] as PdfCosArray;
          if (matrixArray != null)
          {
            double[] values = ProjectService.CloseCondition(matrixArray);
            matrix = new PdfMatrix(values[0], values[1], values[2], values[3], values[4], values[5]);
          }
          // A pattern without a Shading dictionary leaves shadingObject null, and the method
          // returns null.
          shadingObject = (shadingObject[PdfNames.Shading] as PdfCosDictionary);
        }
        if (shadingObject != null)
        {
          graphicShading = GraphicShading.CloneNetwork(shadingObject, filterAvailable);
        }
      }
      if (graphicShading != null)
      {
        if (matrix != null)
        {
          graphicShading.Matrix = matrix;
          graphicShading.CTM = matrix;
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
    /// Returns the font object for a font resource name, loading it at most once per cache entry.
    /// The per-parser cache is checked first by key, then the shared cache by object number, where
    /// 0 means no number. New fonts are stored in both caches when loading succeeds; a null result
    /// is not cached, so the next Tf tries again.
    /// </summary>
    private XmlFileResolver IncreaseIcon(PdfGraphicsState state, PdfCosName fontName)
    {
      XmlFileResolver fontDisk = null;
      string key = AspectResolver.CloseCondition(28518) + fontName.Value;
      long objectNumber = 0L;
      PdfCosDictionary fontResource = (context as PdfContentStreamContainer).GetFontResource(fontName);
      // A missing resource is reported under the error policy and replaced by a synthetic Type1
      // WinAnsi font dictionary. That dictionary has no object number, so it is cached only in
      // logMap.
      if (fontResource == null)
      {
        string message = AspectResolver.CloseCondition(28523) + fontName.Value + AspectResolver.CloseCondition(28534);

        switch (cancelInstance)
        {
          case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
            throw new PdfInvalidPageContentException(message);

          case PdfRenderingErrorHandling.ThrowException:
          case PdfRenderingErrorHandling.IgnorePageContentErrors:
          case PdfRenderingErrorHandling.IgnoreAllErrors:
          case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
          case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
            {
              var error = new PdfRenderingError(this.queryEnabled, PdfRenderingErrorType.MissingObject, message);
              windowHandle.Add(error);
              if (cancelInstance == PdfRenderingErrorHandling.IgnoreAllErrors)
              {
                throw new PdfInvalidPageContentException(message);
              }
            }
            break;
        }

        fontResource = new PdfCosDictionaryContainer();
        fontResource[PdfNames.Type] = PdfNames.Font;
        fontResource[PdfNames.Subtype] = PdfNames.Type1;
        fontResource[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
        fontResource[PdfNames.BaseFont] = new PdfCosName(AspectResolver.CloseCondition(28567));
      }
      else
      {
        PdfCosDictionaryContainer pdfCosDictionaryContainer = fontResource as PdfCosDictionaryContainer;
        if (pdfCosDictionaryContainer != null)
        {
          objectNumber = pdfCosDictionaryContainer.OriginalObjectNumber;
        }
      }
      // FontDictionary is set before the cache lookup, so the state holds the resource even when
      // the font object comes from a cache.
      state.FontDictionary = fontResource;
      if (logMap.ContainsKey(key))
      {
        fontDisk = (XmlFileResolver)logMap[key];
      }
      else if (objectNumber != 0L && currentColor.ContainsKey(objectNumber))
      {
        fontDisk = (XmlFileResolver)currentColor[objectNumber];
      }
      else
      {
        // The loader is chosen by Subtype: one resolved value uses CloseCondition, another uses
        // PublishAspect, and all other values use FreeTreeNode. Without a Subtype, CharProcs
        // selects PublishAspect, DescendantFonts selects CloseCondition, and anything else falls
        // back to FreeTreeNode.
        PdfCosName subtype = fontResource[PdfNames.Subtype] as PdfCosName;
        PdfCosObject descendantFonts = fontResource[PdfNames.DescendantFonts];
        PdfCosObject charProcs = fontResource[PdfNames.CharProcs];
        if (subtype != null)
        {
          if (subtype.Value == AspectResolver.CloseCondition(28588))
          {
            fontDisk = ProjectTable.CloseCondition(fontResource, activeAddress);
          }
          else if (subtype.Value == AspectResolver.CloseCondition(28601))
          {
            fontDisk = ProjectTable.FreeTreeNode(fontResource, activeAddress);
          }
          else if (subtype.Value == AspectResolver.CloseCondition(28614))
          {
            fontDisk = ProjectTable.FreeTreeNode(fontResource, activeAddress);
          }
          else if (subtype.Value == AspectResolver.CloseCondition(28631))
          {
            fontDisk = ProjectTable.FreeTreeNode(fontResource, activeAddress);
          }
          else if (subtype.Value == AspectResolver.CloseCondition(28650))
          {
            fontDisk = ProjectTable.PublishAspect(fontResource);
          }
          else
          {
            fontDisk = ProjectTable.FreeTreeNode(fontResource, activeAddress);
          }
        }
        else
        {
          if (charProcs != null)
          {
            fontDisk = ProjectTable.PublishAspect(fontResource);
          }
          else
          {
            if (descendantFonts != null)
            {
              fontDisk = ProjectTable.CloseCondition(fontResource, activeAddress);
            }
            else
            {
              fontDisk = ProjectTable.FreeTreeNode(fontResource, activeAddress);
            }
          }
        }

        if (fontDisk != null)
        {
          logMap[key] = fontDisk;
          if (objectNumber != 0L)
          {
            currentColor[objectNumber] = fontDisk;
          }
        }
      }

      return fontDisk;
    }

    /// <summary>
    /// Turns a Tj/TJ operand into glyph records on the state. Nothing happens, and uri is not
    /// called, when no font is set. Each call starts a new ClearMemory list, so the glyph list
    /// holds only this operator's glyphs when uri receives the state. Operands that are neither a
    /// string nor an array produce an empty list.
    /// </summary>
    private void ExtractDisk(PdfCosObject textObject)
    {
      PdfRenderingGraphicsState renderingState = (graphicsState.Peek() as PdfRenderingGraphicsState);
      if (renderingState.CopyFile == null)
      {
        return;
      }

      renderingState.ClearMemory = new List<GlyphDisplayContext>();
      if (textObject.Type == PdfCosObjectType.Array)
      {
        // Text can contain spaces and words can be kerned with horizontal offsets.
        PdfCosArray textArray = textObject as PdfCosArray;
        {
          for (int i = 0; i < textArray.Length; i++)
          {
            if (textArray[i].Type == PdfCosObjectType.String)
            {
              LoadSolution(renderingState, (textArray[i] as PdfCosString));
            }
            else if (textArray[i].Type == PdfCosObjectType.Number)
            {
              // A TJ number is in thousandths of text space and moves against the writing
              // direction: -250 at font size 12 gives 0 - (-250 × 12 × 0.001) = 3, a move of 3
              // units forward.
              LoadPath(renderingState, 0.0 - (textArray[i] as PdfCosNumber).Value * renderingState.FontSize * 0.001);
            }
          }
        }
      }
      else if (textObject.Type == PdfCosObjectType.String)
      {
        PdfCosString textString = textObject as PdfCosString;
        LoadSolution(renderingState, textString);
      }
      uri(renderingState);
      // SplitDockingPane runs on the shared path object after every text-showing operator.
      handler.SplitDockingPane();
    }

    /// <summary>
    /// Walks the string bytes one character code at a time; byteCount says how many bytes
    /// SplitDomain consumed, so multi-byte encodings advance correctly. Codes that map to a
    /// negative CID add neither a glyph nor an advance.
    /// </summary>
    private void LoadSolution(PdfRenderingGraphicsState state, PdfCosString text)
    {
      byte[] array = text.BinaryValue;

      int i = 0;
      int charCode = 0;
      int byteCount = 0;
      int cid = -1;
      while (i < array.Length)
      {
        charCode = state.CopyFile.UpdateConnection.SplitDomain(array, i, out byteCount);
        cid = state.CopyFile.UpdateConnection.DisposeDisk(charCode);
        if (cid >= 0)
        {
          UnregisterDockingPane(state, cid);
        }
        // Word spacing is added only for a single-byte code 32, after that glyph's own advance, so
        // a two-byte code with value 32 gets no word spacing.
        if (charCode == 32 && byteCount == 1)
        {
          LoadPath(state, state.WordSpacing);
        }
        i += byteCount;
      }
    }

    /// <summary>
    /// Moves the glyph position by offset: horizontally and scaled by HorizontalScaling when
    /// FindOutline is true, otherwise vertically without scaling.
    /// </summary>
    private void LoadPath(PdfRenderingGraphicsState state, double offset)
    {
      if (state.CopyFile.FindOutline)
      {
        state.CopyDomain.Translate(offset * state.HorizontalScaling, 0.0);
      }
      else
      {
        state.CopyDomain.Translate(0.0, offset);
      }
    }

    /// <summary>
    /// Places one glyph. The font matrix combines size, horizontal scaling and rise: size 12,
    /// scaling 1.0 and rise 2 give (12, 0, 0, 12, 0, 2). The glyph's position is CopyDomain times
    /// that matrix, and CopyDomain is then advanced by the glyph width.
    /// </summary>
    private void UnregisterDockingPane(PdfRenderingGraphicsState state, int cid)
    {
      PdfMatrix fontMatrix = new PdfMatrix(state.FontSize * state.HorizontalScaling, 0.0, 0.0, state.FontSize, 0.0, state.TextRise);

      // Due to embedded subsets of larger fonts
      // program indices may not have equal code points.
      // We store glyph index since we always use
      // glyphs from program.
      int glyphIndex = state.CopyFile.ClearReference(cid);
      PdfMatrix savedMatrix = null;
      // When FindOutline is false, the position is shifted back by the glyph origin from metric
      // indices 3 and 4, in thousandths of the font size. For example, an origin x of 500 at size
      // 12 moves it by -6. The saved matrix is used to undo this shift after the glyph.
      if (!state.CopyFile.FindOutline)
      {
        savedMatrix = new PdfMatrix(state.CopyDomain);
        state.CopyFile.BuildTreeNode(cid, addressToken);
        double originX = addressToken[3] * 0.001;
        double originY = addressToken[4] * 0.001;
        double offsetX = originX * state.FontSize;
        double offsetY = originY * state.FontSize;
        state.CopyDomain.Translate(-offsetX, -offsetY);
      }
      PdfMatrix glyphMatrix = new PdfMatrix(state.CopyDomain);
      glyphMatrix.Multiply(fontMatrix);
      // The first glyph of each show operator fixes FormatIcon as the glyph matrix with its
      // translation set to zero, so it keeps only scale, rotation and skew.
      if (state.ClearMemory.Count == 0)
      {
        state.FormatIcon = new PdfMatrix(glyphMatrix);
        state.FormatIcon.TX = 0.0;
        state.FormatIcon.TY = 0.0;
      }

      GlyphDisplayContext glyphRenderingObject = new GlyphDisplayContext();
      glyphRenderingObject.GlyphIndex = glyphIndex;
      glyphRenderingObject.X = glyphMatrix.TX;
      glyphRenderingObject.Y = glyphMatrix.TY;
      state.ClearMemory.Add(glyphRenderingObject);
      // SaveDialog fills addressToken with this glyph's metrics; index 2 is read as the advance
      // width in thousandths of the font size.
      bool metricsFound = state.CopyFile.SaveDialog(cid, addressToken);
      double glyphWidth = addressToken[2];
      // A vector outline is built unless CopyComponent equals ConfigTree.filterAvailable. It is
      // also skipped when CID 32 maps to glyph index 0 and InsertStream matches a resolved string.
      if (state.CopyFile.ProcessWindow.CheckLine.CopyComponent != ConfigTree.filterAvailable)
      {
        if (cid != 32 || glyphIndex != 0 || !(state.CopyFile.UpdateConnection.InsertStream == AspectResolver.CloseCondition(28663)))
        {
          // For one resolved base font name, the width passed to ChangeDatabase is zero; the
          // advance below still uses addressToken[2].
          if (state.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == AspectResolver.CloseCondition(28696))
          {
            glyphWidth = 0.0;
          }
          // SplitDockingPane runs on the shared path object before it is passed to ChangeDatabase.
          handler.SplitDockingPane();
          GlyphDefinition vectorGlyph = state.CopyFile.ProcessWindow.CheckLine.ChangeDatabase(glyphIndex, state.CopyFile, glyphWidth, handler);
          glyphRenderingObject.VectorGlyph = vectorGlyph;
        }
      }

      if (state.CopyFile.FindOutline)
      {
        // Advance in this mode: width 500, size 12, character spacing 0.5 and scaling 1.0 give
        // (500 × 0.001 × 12 + 0.5) × 1.0 = 6.5 units.
        double advance = (addressToken[2] * 0.001 * state.FontSize + state.CharacterSpacing) * state.HorizontalScaling;
        state.CopyDomain.Translate(advance, 0.0);
      }
      else
      {
        // The metrics are fetched again because the buffer was also passed to SaveDialog.
        // CopyDomain is restored to the matrix saved before the origin shift and then moved by the
        // unscaled advance.
        state.CopyFile.BuildTreeNode(cid, addressToken);
        double advance = addressToken[2] * 0.001 * state.FontSize + state.CharacterSpacing;
        state.CopyDomain = savedMatrix;
        state.CopyDomain.Translate(0.0, advance);
      }
    }

    /// <summary>
    /// Computes whether item should be rendered.
    /// </summary>
    /// <returns>The result.</returns>
    internal bool AddStream(PdfCosDictionary ocObject, PdfLayerRenderTarget target)
    {
      // Decides whether an optional-content object is visible; with no optional-content
      // properties, the answer is true. A Type equal to one resolved name is a single group
      // checked by DetachContext. A Type equal to another resolved name is a membership dictionary
      // whose OCGs array, or single dictionary, is combined by its P policy. Any other Type gives
      // true.
      bool result = true;
      if (generatorToken != null)
      {
        string type = ocObject.GetKeyValueAsString(PdfNames.Type, "");
        if (type == AspectResolver.CloseCondition(28711))
        {
          result = DetachContext(ocObject, target);
        }
        else if (type == AspectResolver.CloseCondition(28720))
        {
          PdfCosArray groups = ocObject[PdfNames.OCGs] as PdfCosArray;
          if (groups == null)
          {
            PdfCosDictionary group = ocObject[PdfNames.OCGs] as PdfCosDictionary;
            if (group != null)
            {
              groups = new PdfCosArray();
              groups.Add(group);
            }
          }
          if (groups != null)
          {
            // Then OCGs list nested layers.
            bool[] states = new bool[groups.Length];
            for (int i = 0; i < groups.Length; i++)
            {
              states[i] = DetachContext(groups[i] as PdfCosDictionary, target);
            }

            // Logical set operators.
            string policy = ocObject.GetKeyValueAsString(PdfNames.P, AspectResolver.CloseCondition(28731));
            // Policy equal to one resolved name is AND over the groups; the default policy name is
            // OR; two other names are NOT OR and NOT AND; any other string leaves the result true.
            // For example, states [true, false] give AND false, OR true, NOT OR false and NOT AND
            // true, and an empty array gives true, false, true and false.
            if (!(policy == AspectResolver.CloseCondition(28744)))
            {
              if (!(policy != AspectResolver.CloseCondition(28731)))
              {
                result = false;
                for (int j = 0; j < states.Length; j++)
                {
                  result |= states[j];
                }
              }
              else if (!(policy != AspectResolver.CloseCondition(28757)))
              {
                result = false;
                for (int k = 0; k < states.Length; k++)
                {
                  result |= states[k];
                }
                result = !result;
              }
              else if (!(policy != AspectResolver.CloseCondition(28772)))
              {
                result = true;
                for (int l = 0; l < states.Length; l++)
                {
                  result &= states[l];
                }
                result = !result;
              }
            }
            else
            {
              result = true;
              for (int m = 0; m < states.Length; m++)
              {
                result &= states[m];
              }
            }
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Visibility of one group for a target: with target None, the group is visible. The starting
    /// value comes from the group's custom ViewState entry. If a Usage dictionary exists, its View
    /// state may override it, and for Print or Export the matching usage state overrides it again.
    /// Two resolved values force true or false; other values leave the result as it was.
    /// </summary>
    private bool DetachContext(PdfCosDictionary group, PdfLayerRenderTarget target)
    {
      if (target == PdfLayerRenderTarget.None)
      {
        return true;
      }
      // True only when the custom ViewState equals the resolved value that the usage checks below
      // also treat as visible; a missing entry reads as empty and gives false.
      bool result = group.GetKeyValueAsString(PdfCustomNames.ViewState, "") == AspectResolver.CloseCondition(28787);
      if (!(group[PdfNames.Usage] is PdfCosDictionary usage))
      {
        return result;
      }
      if (usage[PdfNames.View] is PdfCosDictionary view)
      {
        string viewState = view.GetKeyValueAsString(PdfNames.ViewState, "");
        if (viewState == AspectResolver.CloseCondition(28787))
        {
          result = true;
        }
        else if (viewState == AspectResolver.CloseCondition(28794))
        {
          result = false;
        }
      }
      // The target-specific usage state is checked last, so for Print and Export it takes
      // precedence over the View state; other targets use only the View state.
      switch (target)
      {
        case PdfLayerRenderTarget.Print:
          {
            PdfCosDictionary print = usage[PdfNames.Print] as PdfCosDictionary;
            if (print != null)
            {
              string printState = print.GetKeyValueAsString(PdfNames.PrintState, "");
              if (printState == AspectResolver.CloseCondition(28787))
              {
                result = true;
              }
              else if (printState == AspectResolver.CloseCondition(28794))
              {
                result = false;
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
              if (exportState == AspectResolver.CloseCondition(28787))
              {
                result = true;
              }
              else if (exportState == AspectResolver.CloseCondition(28794))
              {
                result = false;
              }
            }
            break;
          }
      }
      return result;
    }
    #endregion // Private Methods.
  }
}
