/*
 * Interprets a PDF content stream one operator at a time and turns each painting, clipping, image,
 * shading and text action into a call on one of the delegate fields that the owner assigns. The
 * base parser calls HandleOperator for every operator. It keeps a stack of rendering graphics
 * states and reuses popped states from a private pool. Path operators build
 * m_ExtensibleGraphicsPath until a painting operator or n consumes and resets it. A pending W or
 * W* clip is applied only after that paint. Marked-content operators keep a visibility stack that
 * gates drawing. Text operators move the text matrices and use ShowText, ShowString and ShowGlyph,
 * with fonts from GetFont and its two caches. Each problem is either thrown or added to the shared
 * error list, depending on m_ErrorHandling.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using System;
using System.Collections.Generic;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace SeldaZo
{
  internal partial class ActivatorProvider : PdfContentParser
  {
    #region Fields

    /// <summary>
    /// Page number stamped on every PdfRenderingError this instance records.
    /// </summary>
    private int m_RenderedPageNumber;
    /// <summary>
    /// Pool of rendering states popped by Q. TakeRenderingGraphicsState takes from it before
    /// allocating, so repeated q/Q pairs reuse the same objects.
    /// </summary>
    private Stack<PdfRenderingGraphicsState> m_GraphicsState;
    /// <summary>
    /// Error list passed in by the caller; errors are appended to it, and it is never cleared here.
    /// </summary>
    private List<PdfRenderingError> m_Errors;
    private bool m_IsPageContent;
    /// <summary>
    /// Page rotation, handed to the soft-mask and shading builders.
    /// </summary>
    private int m_PageRotation;
    /// <summary>
    /// Optional-content properties. When null, ProcessCondition treats every group as visible.
    /// </summary>
    private PdfCosDictionary m_OCProperties;
    /// <summary>
    /// Layer target. NotSet turns off all BDC/BMC/EMC tracking, so everything is drawn.
    /// </summary>
    private PdfLayerRenderTarget m_LayerTarget;
    /// <summary>
    /// One entry per open marked-content sequence. BDC pushes its own result and BMC pushes a copy
    /// of the top, so EMC can pop one entry per sequence.
    /// </summary>
    private Stack<bool> m_GroupVisibilityExpressionResultsStack;
    /// <summary>
    /// Combined visibility of all open marked-content groups. Painting, shading, image, XObject and
    /// text-show operators do nothing while it is false.
    /// </summary>
    private bool m_IsContentGroupVisible;
    private string m_RenderInstanceTag;
    /// <summary>
    /// Scratch buffer the font fills with per-glyph metrics. ShowGlyph reads slot 2 as the advance
    /// width and slots 3 and 4 as the vertical-writing origin, each in 1/1000 text-space units.
    /// </summary>
    private double[] m_GlyphMetrics;
    /// <summary>
    /// Path under construction. Path operators append to it, and painting operators pass this same
    /// object to the callbacks before ResetCurrentPath.
    /// </summary>
    private ExtensibleGraphicPath m_ExtensibleGraphicsPath;
    /// <summary>
    /// Pending clip path set by W or W*. It points at the same object as m_ExtensibleGraphicsPath,
    /// not a copy, and is passed to parentSession at the next painting operator or n.
    /// </summary>
    private ExtensibleGraphicPath m_CurrentPath;
    /// <summary>
    /// Fill rule that goes with the pending clip in m_CurrentPath.
    /// </summary>
    private PdfFillMode m_FillMode;
    /// <summary>
    /// Clip depth; starts at zero or at the inherited state's ClipDepth, and is exposed through
    /// RebuildAddin.
    /// </summary>
    private int m_SaveID;
    /// <summary>
    /// Counter of BT operators, exposed through Deploy. Each BT increments it and stamps the new
    /// value on the current state.
    /// </summary>
    private int m_SaveLine;
    /// <summary>
    /// Decoder context passed to PdfImageDecoder.Decode for Do images and to HandleInlineImage for
    /// BI images.
    /// </summary>
    protected PdfImageDecoderContext colorAvailable;
    /// <summary>
    /// Error mode checked by every error path in this class. Both constructors set it to
    /// IgnorePageContentErrors.
    /// </summary>
    private PdfRenderingErrorHandling m_ErrorHandling;
    /// <summary>
    /// Font substitution settings passed to ActivityOptions when a non-Type3 font is built.
    /// </summary>
    internal PdfFontSubstitution optionsLength;

    // rendering callbacks
    internal SolutionList logSet;
    /// <summary>
    /// Fill callback, used by F, f and f* with the fill rule fixed by the operator. logSet above is
    /// its stroke counterpart, used by S and s.
    /// </summary>
    internal ControlStream childCategory;
    /// <summary>
    /// Fill-and-stroke callback, used by B, B*, b and b*.
    /// </summary>
    internal ServerQueue outputHeader;
    /// <summary>
    /// Clip callback. It gets the pending W/W* path after a paint or n, and the accumulated text
    /// clip at ET with its last argument set to true.
    /// </summary>
    internal PathQueue parentSession;
    /// <summary>
    /// Called with the new top state right after q pushes it.
    /// </summary>
    internal ProjectSerializer dataCount;
    /// <summary>
    /// Called with the restored top state after Q pops.
    /// </summary>
    internal LineManager reasonInstance;
    /// <summary>
    /// Receives the shading built for the sh operator.
    /// </summary>
    internal SymbolConverter parentCancel;
    /// <summary>
    /// Called after gs has applied line, alpha and soft-mask settings, before the blend mode is
    /// parsed.
    /// </summary>
    internal DirectoryToken generatorCache;
    /// <summary>
    /// Called after gs sets a blend mode that parses successfully.
    /// </summary>
    internal ToolbarSite reasonHandle;
    /// <summary>
    /// Receives ordinary images from Do and BI.
    /// </summary>
    internal PathDictionary nextUrl;
    /// <summary>
    /// Receives images flagged IsImageMask from Do and BI.
    /// </summary>
    internal PathDictionary nextUserData;
    /// <summary>
    /// Renders a form XObject from Do, while the stream's Parent entry points at the enclosing
    /// container.
    /// </summary>
    internal AssemblyScope currentVersion;
    /// <summary>
    /// Handles tiling patterns (PatternType 1) selected by SCN or scn. The bool is true for stroke
    /// and false for fill.
    /// </summary>
    internal ProcessCollection valuesAvailable;
    /// <summary>
    /// Called once per Tj, TJ, ' or " after all glyphs of that show are collected in DisposeStore.
    /// </summary>
    internal EmulatorAttribute childSyncObject;

    /// <summary>
    /// Color space cache keyed by string, created empty for each instance.
    /// </summary>
    private Dictionary<string, PdfColorSpace> m_ColorSpacesCache;
    /// <summary>
    /// Font cache for this instance, keyed by "F" plus the font resource name, as GetFont builds
    /// it.
    /// </summary>
    private Dictionary<string, object> m_FontsCache;
    /// <summary>
    /// Font cache keyed by the font dictionary's object number. It is supplied by the caller, so
    /// fonts built here can be reused by other instances that get the same dictionary.
    /// </summary>
    private Dictionary<long, object> m_SharedGlyphs;

    #endregion

    #region Constructors

    /// <summary>
    /// Builds a parser over raw page bytes with no content container. It swaps the base parser's
    /// initial state for a new rendering state and starts the clip depth and BT counter at zero.
    /// </summary>
    internal ActivatorProvider(Dictionary<long, object> sharedGlyphs, int pageNumber, List<PdfRenderingError> errors, byte[] pageObjectStream,
      ExtensibleGraphicPath clipPath, PdfLayerRenderTarget layerTarget, PdfCosDictionary ocProperties, bool forceNotPageContent, int pageRotation)
      : base((PdfContentStreamContainer)null, pageObjectStream)
    {
      m_RenderInstanceTag = Guid.NewGuid().ToString();
      // The base parser's own state is replaced so that every later cast of graphicsState entries
      // to PdfRenderingGraphicsState finds the right type.
      var oldGraphicsState = graphicsState.Pop();
      var rGraphicsState = new PdfRenderingGraphicsState();
      graphicsState.Push(rGraphicsState);

      if (clipPath == null)
      {
        m_ExtensibleGraphicsPath = new ExtensibleGraphicPath();
      }
      else
      {
        // A supplied clip path becomes the working path itself. Later path operators append to
        // that same object.
        m_ExtensibleGraphicsPath = clipPath;
        m_ExtensibleGraphicsPath.OrderTreeNode();
      }

      m_ColorSpacesCache = new Dictionary<string, PdfColorSpace>();
      m_FontsCache = new Dictionary<string, object>();
      m_SharedGlyphs = sharedGlyphs;
      // 64 slots of scratch space; ShowGlyph reads only slots 2, 3 and 4.
      m_GlyphMetrics = new double[64];
      m_SaveID = 0;
      m_SaveLine = 0;
      m_ErrorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
      m_RenderedPageNumber = pageNumber;
      m_Errors = errors;
      m_LayerTarget = layerTarget;
      m_OCProperties = ocProperties;
      // The stack starts empty. EMC on an empty stack resets visibility to true, and BMC on an
      // empty stack pushes true.
      m_GroupVisibilityExpressionResultsStack = new Stack<bool>();
      // strangely, default value for m_IsContentGroupVisible should be true, otherwise, we hide actual content
      m_IsContentGroupVisible = true;
      m_IsPageContent = forceNotPageContent;
      this.m_GraphicsState = new Stack<PdfRenderingGraphicsState>();
      m_PageRotation = pageRotation;
    }

    /// <summary>
    /// Builds a parser that continues from an existing rendering state, taking over its clip depth
    /// and BT counter instead of starting at zero.
    /// </summary>
    internal ActivatorProvider(PdfRenderingGraphicsState rGraphicsState, Dictionary<long, object> sharedGlyphs, int pageNumber, List<PdfRenderingError> errors, byte[] pageContentBytes,
      ExtensibleGraphicPath clipPath, PdfLayerRenderTarget layerTarget, PdfCosDictionary ocProperties, bool forceNotPageContent, int pageRotation)
      : base(null, rGraphicsState, pageContentBytes)
    {
      // The pool must exist before the call to TakeRenderingGraphicsState below, which reads it.
      this.m_GraphicsState = new Stack<PdfRenderingGraphicsState>();
      m_RenderInstanceTag = Guid.NewGuid().ToString();
      var oldGraphicsState = graphicsState.Pop();
      // The pushed state is a separate object filled from rGraphicsState by
      // UpdateFromGraphicsState, so changes made while parsing land on that object and not on the
      // argument itself.
      graphicsState.Push(TakeRenderingGraphicsState(rGraphicsState));

      if (clipPath == null)
      {
        m_ExtensibleGraphicsPath = new ExtensibleGraphicPath();
      }
      else
      {
        m_ExtensibleGraphicsPath = clipPath;
        m_ExtensibleGraphicsPath.OrderTreeNode();
      }

      m_ColorSpacesCache = new Dictionary<string, PdfColorSpace>();
      m_FontsCache = new Dictionary<string, object>();
      m_SharedGlyphs = sharedGlyphs;
      m_GlyphMetrics = new double[64];
      // The clip depth and text-object counter carry on from the given state, so nested content
      // keeps counting from where the outer content was.
      m_SaveID = rGraphicsState.ClipDepth;
      m_SaveLine = rGraphicsState.SaveLine;
      m_ErrorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
      m_RenderedPageNumber = pageNumber;
      m_Errors = errors;
      m_LayerTarget = layerTarget;
      m_OCProperties = ocProperties;
      m_GroupVisibilityExpressionResultsStack = new Stack<bool>();
      m_IsContentGroupVisible = true;
      m_IsPageContent = forceNotPageContent;
      m_PageRotation = pageRotation;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Clip depth held in m_SaveID. The second constructor seeds it from the given state's
    /// ClipDepth.
    /// </summary>
    internal int RebuildAddin
    {
      get
      {
        return m_SaveID;
      }

      set
      {
        m_SaveID = value;
      }
    }

    /// <summary>
    /// Current BT counter. BT increments it before stamping the value on the graphics state.
    /// </summary>
    internal int Deploy
    {
      get
      {
        return m_SaveLine;
      }

      set
      {
        m_SaveLine = value;
      }
    }

    /// <summary>
    /// Image decoder context used for XObject and inline images.
    /// </summary>
    internal PdfImageDecoderContext IncreaseView
    {
      get
      {
        return colorAvailable;
      }

      set
      {
        colorAvailable = value;
      }
    }

    /// <summary>
    /// Error mode. Set it before parsing, because every error path reads it when the error occurs.
    /// </summary>
    internal PdfRenderingErrorHandling GenerateEmulator
    {
      get
      {
        return m_ErrorHandling;
      }

      set
      {
        m_ErrorHandling = value;
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Returns a state for the top of the stack. It reuses a state that Q placed in the pool when
    /// one is available, otherwise it allocates a new one. Either way the state is refreshed from
    /// rGraphicsState, so nothing left over from its earlier use should survive, as far as
    /// UpdateFromGraphicsState overwrites it.
    /// </summary>
    private PdfRenderingGraphicsState TakeRenderingGraphicsState(PdfRenderingGraphicsState rGraphicsState)
    {
      PdfRenderingGraphicsState newRenderingState;
      if (m_GraphicsState.Count == 0)
      {
        newRenderingState = new PdfRenderingGraphicsState();
      }
      else
      {
        newRenderingState = m_GraphicsState.Pop();
      }
      newRenderingState.UpdateFromGraphicsState(rGraphicsState);
      return newRenderingState;
    }

    /// <summary>
    /// Ends the current path after painting or n. It drops the pending clip reference and calls
    /// ToggleStore on the working path, so the next path operator starts fresh.
    /// </summary>
    private void ResetCurrentPath()
    {
      m_CurrentPath = null;
      m_ExtensibleGraphicsPath.ToggleStore();
    }

    /// <summary>
    /// Copies color operands, which start at index 1, into an array of exactly componentCount
    /// values. Example: operands [x, 0.2, 0.4] with componentCount 3 gives available = min(3, 2) =
    /// 2 and the result [0.2, 0.4, 0]. Missing components stay 0 and extra operands are ignored.
    /// With no operands after index 0, available is 0 or less and nothing is copied.
    /// </summary>
    private static double[] ReadColorComponents(double[] operands, int componentCount)
    {
      var colorComponents = new double[componentCount];
      var available = Math.Min(componentCount, operands.Length - 1);
      if (available > 0)
      {
        Array.Copy(operands, 1, colorComponents, 0, available);
      }
      return colorComponents;
    }

    /// <summary>
    /// Single dispatch point for each parsed operator. Numeric operands are read from index 1
    /// onward and name or array operands from objectOperands. Marked-content operators are handled
    /// in a first if chain. Everything else goes through a second chain, so BDC, BMC and EMC match
    /// nothing there and pass through quietly.
    /// </summary>
    public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
    {
      if (!IsValidOperator(op, doubleOperands, objectOperands))
      {
        var message = string.Format("Page content error: invalid operator '{0}' with arguments '{1}' and '{2}'", op, doubleOperands[0], objectOperands.Count);
        // ThrowException and ThrowExceptionForAnyErrors throw before anything is recorded. For the
        // other modes the error is first added to m_Errors, and then the mode decides between
        // throwing and returning.
        if (m_ErrorHandling == PdfRenderingErrorHandling.ThrowException || m_ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
        {
          throw new PdfInvalidPageContentException(message);
        }
        var error = new PdfRenderingError(m_RenderedPageNumber, PdfRenderingErrorType.InvalidPageContentOperator, message);
        m_Errors.Add(error);
        if (m_ErrorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || m_ErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
        {
          throw new PdfInvalidPageContentException(error.Message);
        }
        else
        {
          return;
        }
      }

      // optional content mark points
      if (op == PdfContentStreamOperatorType.BDC)
      {
        // With a layer target set, every BDC pushes exactly one result. The result is true unless
        // the tag is /OC, the second operand is a name, and the named property resource exists and
        // fails ProcessCondition.
        if (m_LayerTarget != PdfLayerRenderTarget.NotSet)
        {
          var render = true;
          if (objectOperands.Count > 1)
          {
            var name = objectOperands[0] as PdfCosName;
            if (name != null)
            {
              if (name.Value == PdfNames.OC.Value)
              {
                var oc = objectOperands[1] as PdfCosName;
                if (oc != null)
                {
                  var ocDict = ((PdfContentStreamContainer)context).GetPropertyResource(oc);
                  if (ocDict != null)
                  {
                    render = ProcessCondition(ocDict, m_LayerTarget);
                  }
                }
              }
            }
          }
          m_GroupVisibilityExpressionResultsStack.Push(render);
          // Visibility is combined with the enclosing state. A visible group inside a hidden one
          // stays hidden.
          this.m_IsContentGroupVisible = render && m_IsContentGroupVisible;
        }
      }
      else if (op == PdfContentStreamOperatorType.BMC)
      {
        if (m_LayerTarget != PdfLayerRenderTarget.NotSet)
        {
          // BMC carries no condition of its own, so it repeats the innermost result, or true when
          // no group is open. This keeps the stack balanced for the matching EMC.
          var renderCurrentGroup = m_GroupVisibilityExpressionResultsStack.Count > 0 ? m_GroupVisibilityExpressionResultsStack.Peek() : true;
          m_GroupVisibilityExpressionResultsStack.Push(renderCurrentGroup);
        }
      }
      else if (op == PdfContentStreamOperatorType.EMC)
      {
        if (m_LayerTarget != PdfLayerRenderTarget.NotSet)
        {
          // An unmatched EMC on an empty stack is ignored rather than raising an error.
          if (m_GroupVisibilityExpressionResultsStack.Count > 0)
          {
            m_GroupVisibilityExpressionResultsStack.Pop();
          }

          if (m_GroupVisibilityExpressionResultsStack.Count > 0)
          {
            // After closing, visibility becomes the combination of all open groups.
            this.m_IsContentGroupVisible = !m_GroupVisibilityExpressionResultsStack.Contains(false);
          }
          else
          {
            // With no group left open, all content is visible again.
            this.m_IsContentGroupVisible = true;
          }
        }
      }

      if (op == PdfContentStreamOperatorType.q || op == PdfContentStreamOperatorType.qq)
      {
        // q pushes a new state built from the current top, taken from the pool when possible.
        // dataCount then sees the new top, before any operator can change it.
        var oldRenderingState = graphicsState.Peek();
        // save graphics state
        graphicsState.Push(TakeRenderingGraphicsState(oldRenderingState as PdfRenderingGraphicsState));

        // update graphics state to reflect user space to extended device space transformation
        dataCount.Invoke(graphicsState.Peek() as PdfRenderingGraphicsState);
      }
      else if (op == PdfContentStreamOperatorType.Q)
      {
        // Q throws away any pending W/W* clip that was not yet used by a paint.
        m_CurrentPath = null;
        // The bottom state is never popped. An extra Q goes to the error handling below instead.
        if (graphicsState.Count > 1)
        {
          var rState = graphicsState.Peek();
          graphicsState.Pop();
          // The popped state goes into the pool, where the next q can reuse it through
          // TakeRenderingGraphicsState.
          m_GraphicsState.Push(rState as PdfRenderingGraphicsState);

          rState = graphicsState.Peek();
          // reasonInstance is told about the state that is now in effect again.
          reasonInstance.Invoke(rState as PdfRenderingGraphicsState);
        }
        else
        {
          if (m_ErrorHandling == PdfRenderingErrorHandling.ThrowException || m_ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
          {
            throw new PdfInvalidPageContentException("Page content error: too many graphics state restore operators");
          }
          else
          {
            var error = new PdfRenderingError(m_RenderedPageNumber, PdfRenderingErrorType.TooManyGraphicsStateRestores, "Page content error: too many graphics state restore operators");
            m_Errors.Add(error);

            if (m_ErrorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || m_ErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
            {
              throw new PdfInvalidPageContentException(error.Message);
            }
            else
            {
              return;
            }
          }
        }
      }
      // select graphics state
      else if (op == PdfContentStreamOperatorType.gs)
      {
        var name = objectOperands[0] as PdfCosName;
        // gs changes the current top state in place, using the named ExtGState resource.
        ApplyGraphicsStateResource(name, graphicsState.Peek());
      }
      // color space operators
      else if (op == PdfContentStreamOperatorType.CS)
      {
        var name = objectOperands[0] as PdfCosName;
        // SortDrive is the stroke-side color-space setter: CS, RG, K and G call it, then read
        // StrokeColorSpace.
        SortDrive(name);
      }
      else if (op == PdfContentStreamOperatorType.cs)
      {
        var name = objectOperands[0] as PdfCosName;
        // InsertXmlFile is the fill-side setter: cs, rg, k and g call it, then read
        // FillColorSpace.
        InsertXmlFile(name);
      }
      // set color space operators
      else if (op == PdfContentStreamOperatorType.SC)
      {
        var gState = graphicsState.Peek();
        // The component count comes from the current stroke color space, so SC must follow a CS or
        // a device color operator.
        var colorComponents = ReadColorComponents(doubleOperands, gState.StrokeColorSpace.ColorComponentCount);
        gState.StrokeColor = colorComponents;
      }
      else if (op == PdfContentStreamOperatorType.SCN)
      {
        var gState = graphicsState.Peek();
        // When no stroke color space is set, SCN is ignored.
        if (gState.StrokeColorSpace != null)
        {
          if (gState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
          {
            // For pattern spaces, the pattern name operand is kept as the color-space ID, and the
            // pattern resource is looked up by that name.
            gState.StrokeColorSpaceID = objectOperands[0].ToString();
            var pattern = ((PdfContentStreamContainer)context).GetPatternResource(objectOperands[0] as PdfCosName);
            if (pattern != null)
            {
              // A missing PatternType reads as 0, which matches neither branch, so such a pattern
              // leaves the state unchanged apart from the ID.
              var patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);

              if (patternType == 1)
              {
                // PaintType defaults to 1 when absent. Only PaintType 2 takes the numeric operands
                // as the color, up to 4 of them.
                if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2) // uncolored tiling pattern
                {
                  var colorComponents = ReadColorComponents(doubleOperands, 4);
                  gState.StrokeColor = colorComponents;
                }
                // The tiling pattern is passed to valuesAvailable with stroke = true, along with
                // the ancestors set the parser passed in.
                valuesAvailable.Invoke(pattern, gState as PdfRenderingGraphicsState, true, ancestors);
              }
              else if (patternType == 2)
              {
                (gState as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
                (gState as PdfRenderingGraphicsState).StrokePattern.Shading = GetShading(gState, pattern);
              }
            }
          }
          else
          {
            // Non-pattern spaces take as many operands as the space has components, with zero fill
            // as in ReadColorComponents.
            var colorComponents = ReadColorComponents(doubleOperands, gState.StrokeColorSpace.ColorComponentCount);
            gState.StrokeColor = colorComponents;
          }
        }
      }
      else if (op == PdfContentStreamOperatorType.sc)
      {
        var gState = graphicsState.Peek();
        var colorComponents = ReadColorComponents(doubleOperands, gState.FillColorSpace.ColorComponentCount);
        gState.FillColor = colorComponents;
      }
      else if (op == PdfContentStreamOperatorType.scn)
      {
        var gState = graphicsState.Peek();
        // Same as SCN but for the fill side. The tiling callback gets false.
        if (gState.FillColorSpace != null)
        {
          if (gState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
          {
            gState.FillColorSpaceID = objectOperands[0].ToString();
            var pattern = ((PdfContentStreamContainer)context).GetPatternResource(objectOperands[0] as PdfCosName);
            if (pattern != null)
            {
              var patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);

              if (patternType == 1)
              {
                if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2) // uncolored tiling pattern
                {
                  var colorComponents = ReadColorComponents(doubleOperands, 4);
                  gState.FillColor = colorComponents;
                }
                valuesAvailable.Invoke(pattern, gState as PdfRenderingGraphicsState, false, ancestors);
              }
              else if (patternType == 2)
              {
                (gState as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
                (gState as PdfRenderingGraphicsState).FillPattern.Shading = GetShading(gState, pattern);
              }
            }
          }
          else
          {
            var colorComponents = ReadColorComponents(doubleOperands, gState.FillColorSpace.ColorComponentCount);
            gState.FillColor = colorComponents;
          }
        }
      }
      // color operators
      else if (op == PdfContentStreamOperatorType.RG)
      {
        // The device color space is selected first, so the component count read next is the
        // device's and not whatever space was set before.
        SortDrive(PdfNames.DeviceRGB);
        var gState = graphicsState.Peek();
        var colorComponents = ReadColorComponents(doubleOperands, gState.StrokeColorSpace.ColorComponentCount);
        gState.StrokeColor = colorComponents;
      }
      else if (op == PdfContentStreamOperatorType.rg)
      {
        InsertXmlFile(PdfNames.DeviceRGB);
        var gState = graphicsState.Peek();
        var colorComponents = ReadColorComponents(doubleOperands, gState.FillColorSpace.ColorComponentCount);
        gState.FillColor = colorComponents;
      }
      else if (op == PdfContentStreamOperatorType.K)
      {
        SortDrive(PdfNames.DeviceCMYK);
        var gState = graphicsState.Peek();
        var colorComponents = ReadColorComponents(doubleOperands, gState.StrokeColorSpace.ColorComponentCount);
        gState.StrokeColor = colorComponents;
      }
      else if (op == PdfContentStreamOperatorType.k)
      {
        InsertXmlFile(PdfNames.DeviceCMYK);
        var gState = graphicsState.Peek();
        var colorComponents = ReadColorComponents(doubleOperands, gState.FillColorSpace.ColorComponentCount);
        gState.FillColor = colorComponents;
      }
      else if (op == PdfContentStreamOperatorType.G)
      {
        SortDrive(PdfNames.DeviceGray);
        var gState = graphicsState.Peek();
        var colorComponents = ReadColorComponents(doubleOperands, gState.StrokeColorSpace.ColorComponentCount);
        gState.StrokeColor = colorComponents;
      }
      else if (op == PdfContentStreamOperatorType.g)
      {
        InsertXmlFile(PdfNames.DeviceGray);
        var gState = graphicsState.Peek();
        var colorComponents = ReadColorComponents(doubleOperands, gState.FillColorSpace.ColorComponentCount);
        gState.FillColor = colorComponents;
      }

      // graphics state operators
      else if (op == PdfContentStreamOperatorType.cm)
      {
        // The six operands multiply the current CTM in place. States saved earlier with q keep
        // their own CTM, as far as TakeRenderingGraphicsState copies it.
        var m = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
        graphicsState.Peek().CTM.Multiply(m, false);
      }
      else if (op == PdfContentStreamOperatorType.m)
      {
        // m begins a new subpath at (x, y) via ExtractPath; the l operator below appends a
        // straight segment via ShowLine.
        m_ExtensibleGraphicsPath.ExtractPath(doubleOperands[1], doubleOperands[2]);
      }
      else if (op == PdfContentStreamOperatorType.l)
      {
        m_ExtensibleGraphicsPath.ShowLine(doubleOperands[1], doubleOperands[2]);
      }
      else if (op == PdfContentStreamOperatorType.re)
      {
        // re becomes four segments and a close. Example: x=10, y=20, w=30, h=5 visits (10,20),
        // (40,20), (40,25), (10,25), then closes and ExitLine is called at (10,20).
        var x = doubleOperands[1];
        var y = doubleOperands[2];
        var width = doubleOperands[3];
        var height = doubleOperands[4];

        m_ExtensibleGraphicsPath.ExtractPath(x, y);
        m_ExtensibleGraphicsPath.ShowLine(x + width, y);
        m_ExtensibleGraphicsPath.ShowLine(x + width, y + height);
        m_ExtensibleGraphicsPath.ShowLine(x, y + height);
        m_ExtensibleGraphicsPath.CloneXmlFile();
        m_ExtensibleGraphicsPath.ExitLine(x, y);
      }
      else if (op == PdfContentStreamOperatorType.c)
      {
        // c, v and y pass their operand pairs straight to the path's three curve methods, in the
        // order they appear.
        m_ExtensibleGraphicsPath.TestCommand(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
      }
      else if (op == PdfContentStreamOperatorType.v)
      {
        m_ExtensibleGraphicsPath.FreeMemory(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
      }
      else if (op == PdfContentStreamOperatorType.y)
      {
        m_ExtensibleGraphicsPath.ShowComponent(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
      }
      else if (op == PdfContentStreamOperatorType.h)
      {
        // h closes the current subpath through the same CloneXmlFile call that re, s, b and b*
        // use.
        m_ExtensibleGraphicsPath.CloneXmlFile();
      }
      else if (op == PdfContentStreamOperatorType.n)
      {
        // n paints nothing, but it is still the point where a pending W/W* clip takes effect.
        if (m_CurrentPath != null)
        {
          parentSession.Invoke(m_CurrentPath, graphicsState.Peek() as PdfRenderingGraphicsState, m_FillMode, false);
          m_CurrentPath = null;
        }
        ResetCurrentPath();
      }
      else if (op == PdfContentStreamOperatorType.w)
      {
        graphicsState.Peek().LineWidth = doubleOperands[1];
      }
      else if (op == PdfContentStreamOperatorType.j)
      {
        graphicsState.Peek().LineJoin = (PdfLineJoin)(int)doubleOperands[1];
      }
      else if (op == PdfContentStreamOperatorType.J)
      {
        graphicsState.Peek().LineCap = (PdfLineCap)(int)doubleOperands[1];
      }
      else if (op == PdfContentStreamOperatorType.d)
      {
        // The dash phase is numeric operand 1, and the dash array is object operand 0, converted
        // to numbers by OptionsProvider.ViewDomain.
        var gstate = graphicsState.Peek();
        gstate.DashPhase = doubleOperands[1];
        gstate.DashPattern = OptionsProvider.ViewDomain(objectOperands[0] as PdfCosArray);
      }
      // path painting operators
      else if (op == PdfContentStreamOperatorType.S)
      {
        // Stroke first, then apply any pending clip. A W placed before S therefore only limits
        // later drawing, as PDF requires. When the content is hidden, ResetCurrentPath drops the
        // pending clip without passing it to parentSession.
        if (m_IsContentGroupVisible)
        {
          logSet.Invoke(m_ExtensibleGraphicsPath, (PdfRenderingGraphicsState)graphicsState.Peek(), false);

          // apply pending clipping path
          if (m_CurrentPath != null)
          {
            parentSession.Invoke(m_CurrentPath, graphicsState.Peek() as PdfRenderingGraphicsState, m_FillMode, false);
            m_CurrentPath = null;
          }
        }
        ResetCurrentPath();
      }
      else if (op == PdfContentStreamOperatorType.s)
      {
        if (m_IsContentGroupVisible)
        {
          // s closes the subpath before stroking, which is the only difference from S.
          m_ExtensibleGraphicsPath.CloneXmlFile();
          logSet.Invoke(m_ExtensibleGraphicsPath, (PdfRenderingGraphicsState)graphicsState.Peek(), false);

          // apply pending clipping path
          if (m_CurrentPath != null)
          {
            parentSession.Invoke(m_CurrentPath, graphicsState.Peek() as PdfRenderingGraphicsState, m_FillMode, false);
            m_CurrentPath = null;
          }
        }
        ResetCurrentPath();
      }
      else if (op == PdfContentStreamOperatorType.F || op == PdfContentStreamOperatorType.f)
      {
        if (m_IsContentGroupVisible)
        {
          // F and f both fill with the nonzero winding rule, whatever rule any pending clip uses.
          childCategory.Invoke(m_ExtensibleGraphicsPath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.NonZeroWindingNumber, false);

          // apply pending clipping path
          if (m_CurrentPath != null)
          {
            parentSession.Invoke(m_CurrentPath, graphicsState.Peek() as PdfRenderingGraphicsState, m_FillMode, false);
            m_CurrentPath = null;
          }
        }
        ResetCurrentPath();
      }
      else if (op == PdfContentStreamOperatorType.f_star)
      {
        if (m_IsContentGroupVisible)
        {
          // f* fills with the even-odd rule. The pending clip still uses its own rule, from
          // m_FillMode.
          childCategory.Invoke(m_ExtensibleGraphicsPath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.EvenOddRule, false);

          // apply pending clipping path
          if (m_CurrentPath != null)
          {
            parentSession.Invoke(m_CurrentPath, graphicsState.Peek() as PdfRenderingGraphicsState, m_FillMode, false);
            m_CurrentPath = null;
          }
        }
        ResetCurrentPath();
      }
      else if (op == PdfContentStreamOperatorType.b)
      {
        if (m_IsContentGroupVisible)
        {
          // b closes the subpath, then fills with the nonzero rule and strokes in one callback.
          m_ExtensibleGraphicsPath.CloneXmlFile();
          outputHeader.Invoke(m_ExtensibleGraphicsPath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.NonZeroWindingNumber, false);

          // apply pending clipping path
          if (m_CurrentPath != null)
          {
            parentSession.Invoke(m_CurrentPath, graphicsState.Peek() as PdfRenderingGraphicsState, m_FillMode, false);
            m_CurrentPath = null;
          }
        }
        ResetCurrentPath();
      }
      else if (op == PdfContentStreamOperatorType.b_star)
      {
        if (m_IsContentGroupVisible)
        {
          m_ExtensibleGraphicsPath.CloneXmlFile();
          outputHeader.Invoke(m_ExtensibleGraphicsPath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.EvenOddRule, false);

          // apply pending clipping path
          if (m_CurrentPath != null)
          {
            parentSession.Invoke(m_CurrentPath, graphicsState.Peek() as PdfRenderingGraphicsState, m_FillMode, false);
            m_CurrentPath = null;
          }
        }
        ResetCurrentPath();
      }
      else if (op == PdfContentStreamOperatorType.B)
      {
        if (m_IsContentGroupVisible)
        {
          // B paints the same way as b but without closing the subpath first.
          outputHeader.Invoke(m_ExtensibleGraphicsPath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.NonZeroWindingNumber, false);

          // apply pending clipping path
          if (m_CurrentPath != null)
          {
            parentSession.Invoke(m_CurrentPath, graphicsState.Peek() as PdfRenderingGraphicsState, m_FillMode, false);
            m_CurrentPath = null;
          }
        }
        ResetCurrentPath();
      }
      else if (op == PdfContentStreamOperatorType.B_star)
      {
        if (m_IsContentGroupVisible)
        {
          outputHeader.Invoke(m_ExtensibleGraphicsPath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.EvenOddRule, false);

          // apply pending clipping path
          if (m_CurrentPath != null)
          {
            parentSession.Invoke(m_CurrentPath, graphicsState.Peek() as PdfRenderingGraphicsState, m_FillMode, false);
            m_CurrentPath = null;
          }
        }
        ResetCurrentPath();
      }
      // clipping path operators
      else if (op == PdfContentStreamOperatorType.W)
      {
        // A path of exactly two points whose first recorded operator code is 0 does not become a
        // clip. The early return keeps any earlier pending clip and its fill rule.
        if (m_ExtensibleGraphicsPath.PointsCount == 2)
        {
          if (m_ExtensibleGraphicsPath.Operators[m_ExtensibleGraphicsPath.OperatorsStart] == 0)
          {
            return;
          }
        }
        // The pending clip shares the working path object and is not a snapshot.
        m_CurrentPath = m_ExtensibleGraphicsPath;
        m_FillMode = PdfFillMode.NonZeroWindingNumber;
      }
      else if (op == PdfContentStreamOperatorType.W_star)
      {
        if (m_ExtensibleGraphicsPath.PointsCount == 2)
        {
          if (m_ExtensibleGraphicsPath.Operators[m_ExtensibleGraphicsPath.OperatorsStart] == 0)
          {
            return;
          }
        }
        m_CurrentPath = m_ExtensibleGraphicsPath;
        m_FillMode = PdfFillMode.EvenOddRule;
      }
      else if (op == PdfContentStreamOperatorType.sh)
      {
        // sh paints a named shading resource directly, only while the content is visible.
        if (m_IsContentGroupVisible)
        {
          var name = objectOperands[0] as PdfCosName;
          var shading = GetShading(graphicsState.Peek(), name);

          parentCancel.Invoke(shading, graphicsState.Peek() as PdfRenderingGraphicsState);
        }
      }
      // form xobject operator
      else if (op == PdfContentStreamOperatorType.Do)
      {
        // Hidden XObjects are skipped before their resources are looked up, so a missing resource
        // inside a hidden group produces no error.
        if (!m_IsContentGroupVisible)
        {
          return;
        }

        var name = objectOperands[0] as PdfCosName;
        var xObject = ((PdfContentStreamContainer)context).GetXObjectResource(name);
        if (xObject != null)
        {
          var stream = xObject as PdfCosStream;
          if (stream == null)
          {
            // Modes not listed return quietly. ThrowExceptionForAnyErrors throws at once, and the
            // listed modes record the error, with IgnoreAllErrors then also throwing.
            switch (m_ErrorHandling)
            {
              default:
                return;
              case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                throw new PdfInvalidDataException("Invalid object data: object '" + name.Value + "' is not stream");
              case PdfRenderingErrorHandling.ThrowException:
              case PdfRenderingErrorHandling.IgnorePageContentErrors:
              case PdfRenderingErrorHandling.IgnoreAllErrors:
              case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
              case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                var renderingError = new PdfRenderingError(m_RenderedPageNumber, PdfRenderingErrorType.InvalidObjectType, "Invalid object data: object '" + name.Value + "' is not stream");
                m_Errors.Add(renderingError);
                if (m_ErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                {
                  throw new PdfInvalidDataException(renderingError.Message);
                }

                break;
            }

            return;
          }

          // An empty stream body is recorded as missing image data, but processing goes on to the
          // subtype check afterwards.
          if (stream.InternalStream == null || stream.InternalStream.Length == 0)
          {
            switch (m_ErrorHandling)
            {
              case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                throw new PdfInvalidDataException("Invalid object data: missing image data in object " + name.Value);
              case PdfRenderingErrorHandling.ThrowException:
              case PdfRenderingErrorHandling.IgnorePageContentErrors:
              case PdfRenderingErrorHandling.IgnoreAllErrors:
              case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
              case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                var renderingError = new PdfRenderingError(m_RenderedPageNumber, PdfRenderingErrorType.MissingImageData, "Invalid object data: missing image data in object " + name.Value);
                m_Errors.Add(renderingError);
                if (m_ErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                {
                  throw new PdfInvalidDataException(renderingError.Message);
                }

                break;
            }
          }

          // An XObject without a /Subtype name is skipped without an error.
          var subtype = stream[PdfNames.Subtype] as PdfCosName;
          if (subtype == null)
          {
            return;
          }

          // i.e image xobject
          if (subtype.Value == PdfCustomNames.Image.Value)
          {
            // Image XObjects are decoded here with the shared decoder context. A null result or a
            // result without ImageStream counts as an invalid image.
            var image = PdfImageDecoder.Decode(stream, true, true, false, colorAvailable);

            if (image != null && image.ImageStream != null)
            {
              // Image masks and ordinary images go to different callbacks. The bool given to
              // ImageRenderingSurface follows the same split.
              if (image.IsImageMask)
              {
                nextUserData.Invoke(new GraphicImage(new ImageRenderingSurface(image, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
              }
              else
              {
                nextUrl.Invoke(new GraphicImage(new ImageRenderingSurface(image, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
              }
            }
            else
            {
              switch (m_ErrorHandling)
              {
                default:
                  return;
                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                  throw new PdfInvalidDataException("Page content error: invalid image in object '" + name.Value + "'");
                case PdfRenderingErrorHandling.ThrowException:
                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                case PdfRenderingErrorHandling.IgnoreAllErrors:
                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                  var renderingError = new PdfRenderingError(m_RenderedPageNumber, PdfRenderingErrorType.MissingImageData, "Page content error: invalid image in object '" + name.Value + "'");
                  m_Errors.Add(renderingError);
                  if (m_ErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                  {
                    throw new PdfInvalidDataException(renderingError.Message);
                  }

                  break;
              }
            }
          }
          // i.e. form xobject
          else if (subtype.Value == PdfCustomNames.Form.Value)
          {
            // Parent points at the enclosing container only while currentVersion renders the form;
            // it is reset to null right after.
            stream[PdfNames.Parent] = (context as PdfContentStreamContainer).ContentStreamContainer;
            currentVersion.Invoke(stream, graphicsState.Peek() as PdfRenderingGraphicsState, false, ancestors);
            stream[PdfNames.Parent] = null;
          }

          return;
        }
        else
        {
          switch (m_ErrorHandling)
          {
            default:
              return;
            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
              throw new PdfInvalidDataException("Invalid object data: object '" + name.Value + "' not available");
            case PdfRenderingErrorHandling.ThrowException:
            case PdfRenderingErrorHandling.IgnorePageContentErrors:
            case PdfRenderingErrorHandling.IgnoreAllErrors:
            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
              var renderingError = new PdfRenderingError(m_RenderedPageNumber, PdfRenderingErrorType.MissingObject, "Invalid object data: object '" + name.Value + "' not available");
              m_Errors.Add(renderingError);
              if (m_ErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
              {
                throw new PdfInvalidDataException(renderingError.Message);
              }

              break;
          }
        }
      }
      // inline image operator
      else if (op == PdfContentStreamOperatorType.BI)
      {
        // Inline images are decoded before the visibility check, unlike Do, which returns before
        // touching its resource.
        var image = base.HandleInlineImage(context as PdfContentStreamContainer, (PdfCosDictionary)null, true, colorAvailable);
        if (!m_IsContentGroupVisible)
        {
          return;
        }
        if (image != null && image.ImageStream != null)
        {
          if (image.IsImageMask)
          {
            nextUserData.Invoke(new GraphicImage(new ImageRenderingSurface(image, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
          }
          else
          {
            nextUrl.Invoke(new GraphicImage(new ImageRenderingSurface(image, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
          }
        }
        else
        {
          switch (m_ErrorHandling)
          {
            default:
              return;
            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
              throw new PdfInvalidDataException("Page content error: invalid inline image data");
            case PdfRenderingErrorHandling.ThrowException:
            case PdfRenderingErrorHandling.IgnorePageContentErrors:
            case PdfRenderingErrorHandling.IgnoreAllErrors:
            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
              var renderingError = new PdfRenderingError(m_RenderedPageNumber, PdfRenderingErrorType.MissingImageData, "Page content error: invalid inline image data");
              m_Errors.Add(renderingError);
              if (m_ErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
              {
                throw new PdfInvalidDataException(renderingError.Message);
              }

              break;
          }
        }
      }
      // text operators
      else if (op == PdfContentStreamOperatorType.BT)
      {
        // BT increments m_SaveLine and stamps it on the state, then starts new text and line
        // matrices. Tlm and Tm start as the same object, until a later operator replaces Tm with a
        // copy.
        var gState = graphicsState.Peek() as PdfRenderingGraphicsState;
        m_SaveLine++;
        gState.SaveLine = m_SaveLine;
        gState.Tm = new PdfMatrix();
        gState.Tlm = gState.Tm;
        // BuildReference is the running glyph position. Glyph advances move it, while Tlm stays at
        // the start of the line.
        gState.BuildReference = new PdfMatrix();
      }
      else if (op == PdfContentStreamOperatorType.ET)
      {
        var gState = graphicsState.Peek() as PdfRenderingGraphicsState;
        // Text clipping gathered into DisableConnection during the text object takes effect at ET
        // with the nonzero rule, and is then cleared.
        if (gState.DisableConnection != null)
        {
          parentSession.Invoke(gState.DisableConnection, gState, PdfFillMode.NonZeroWindingNumber, true);
          gState.DisableConnection = null;
        }
      }
      else if (op == PdfContentStreamOperatorType.Tm)
      {
        var m = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
        var gState = graphicsState.Peek() as PdfRenderingGraphicsState;
        // Tm and Tlm share m. BuildReference is a copy, so glyph advances do not move the line
        // matrix.
        gState.Tm = m;
        gState.Tlm = m;
        gState.BuildReference = new PdfMatrix(m);
      }
      else if (op == PdfContentStreamOperatorType.Tr)
      {
        graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)(int)doubleOperands[1];
      }
      else if (op == PdfContentStreamOperatorType.Tz)
      {
        // Tz is a percentage: 100 gives 1.0 and 50 gives 0.5. ShowGlyph and AdvanceTextPosition
        // multiply by this value.
        graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100d;
      }
      else if (op == PdfContentStreamOperatorType.Ts)
      {
        graphicsState.Peek().TextRise = doubleOperands[1];
      }
      else if (op == PdfContentStreamOperatorType.Tc)
      {
        graphicsState.Peek().CharacterSpacing = doubleOperands[1];
      }
      else if (op == PdfContentStreamOperatorType.Tw)
      {
        graphicsState.Peek().WordSpacing = doubleOperands[1];
      }
      else if (op == PdfContentStreamOperatorType.TL)
      {
        graphicsState.Peek().TextLeading = doubleOperands[1];
      }
      else if (op == PdfContentStreamOperatorType.Td)
      {
        var gState = graphicsState.Peek() as PdfRenderingGraphicsState;
        // Tlm is translated in place, and then Tm and BuildReference get fresh copies of it.
        gState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
        gState.Tm = new PdfMatrix(gState.Tlm);
        gState.BuildReference = new PdfMatrix(gState.Tlm);
      }
      else if (op == PdfContentStreamOperatorType.TD)
      {
        var gState = graphicsState.Peek() as PdfRenderingGraphicsState;
        // TD also sets the leading to minus ty. Example: TD 0 -14 sets TextLeading to 14, so a
        // later T* moves down by 14.
        gState.TextLeading = -doubleOperands[2];
        gState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
        gState.Tm = new PdfMatrix(gState.Tlm);
        gState.BuildReference = new PdfMatrix(gState.Tlm);
      }
      else if (op == PdfContentStreamOperatorType.T_star)
      {
        var gState = graphicsState.Peek() as PdfRenderingGraphicsState;
        // T* moves the line matrix by (0, -TextLeading), the same step that ' and " take.
        gState.Tlm.Translate(0, -gState.TextLeading);
        gState.Tm = new PdfMatrix(gState.Tlm);
        gState.BuildReference = new PdfMatrix(gState.Tlm);
      }
      else if (op == PdfContentStreamOperatorType.Tf)
      {
        var name = objectOperands[0] as PdfCosName;
        var size = doubleOperands[1];
        var gState = graphicsState.Peek() as PdfRenderingGraphicsState;
        // The font is resolved through GetFont and stored on the state. GetFont can return null,
        // and then ShowText draws nothing until another Tf.
        gState.ReduceDevice = GetFont(gState, name);
        gState.FontSize = size;
      }
      else if (op == PdfContentStreamOperatorType.Tj || op == PdfContentStreamOperatorType.TJ)
      {
        if (m_IsContentGroupVisible)
        {
          // Tj and TJ share ShowText, which tells a plain string from a TJ array by the operand's
          // type.
          ShowText(objectOperands[0]);
        }
      }
      else if (op == PdfContentStreamOperatorType.Single_Quotes)
      {
        if (m_IsContentGroupVisible)
        {
          var gState = graphicsState.Peek() as PdfRenderingGraphicsState;
          gState.Tlm.Translate(0, -gState.TextLeading);
          gState.Tm = new PdfMatrix(gState.Tlm);
          gState.BuildReference = new PdfMatrix(gState.Tlm);

          ShowText(objectOperands[0]);
        }
      }
      else if (op == PdfContentStreamOperatorType.Double_Quotes)
      {
        if (m_IsContentGroupVisible)
        {
          var gState = graphicsState.Peek() as PdfRenderingGraphicsState;
          // For ", numeric operand 1 is the word spacing and operand 2 is the character spacing.
          // Both are set before moving to the next line, and they stay in effect afterwards.
          gState.WordSpacing = doubleOperands[1];
          gState.CharacterSpacing = doubleOperands[2];
          gState.Tlm.Translate(0, -gState.TextLeading);
          gState.Tm = new PdfMatrix(gState.Tlm);
          gState.BuildReference = new PdfMatrix(gState.Tlm);

          ShowText(objectOperands[0]);
        }
      }
      // unknown operators
      else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
      {
        var message = "Page content error: unknown operator";
        if (m_ErrorHandling == PdfRenderingErrorHandling.ThrowException || m_ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
        {
          throw new PdfInvalidPageContentException(message);
        }
        // Unknown operators are recorded in every listed mode. Any other mode ignores them
        // silently.
        if (m_ErrorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || m_ErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors ||
          m_ErrorHandling == PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue || m_ErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue)
        {
          var error = new PdfRenderingError(m_RenderedPageNumber, PdfRenderingErrorType.InvalidPageContentToken, message);
          m_Errors.Add(error);
          if (m_ErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors || m_ErrorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors)
          {
            throw new PdfInvalidPageContentException(message);
          }
        }
      }
    }

    /// <summary>
    /// Nothing is flushed when parsing ends, so a pending clip or an open marked-content group is
    /// simply dropped.
    /// </summary>
    public override void HandleEndParsing()
    {
    }

    /// <summary>
    /// Applies a named ExtGState resource to gState in place; a missing resource changes nothing.
    /// Each key falls back to the current value, so only the keys present in the resource change
    /// the state.
    /// </summary>
    private void ApplyGraphicsStateResource(PdfCosName name, PdfGraphicsState gState)
    {
      var resource = ((PdfContentStreamContainer)context).GetGraphicsStateResource(name);
      if (resource != null)
      {
        gState.LineWidth = resource.GetKeyValueAsNumber(PdfNames.LW, gState.LineWidth);
        gState.LineCap = (PdfLineCap)(int)resource.GetKeyValueAsNumber(PdfNames.LC, (double)gState.LineCap);
        gState.LineJoin = (PdfLineJoin)(int)resource.GetKeyValueAsNumber(PdfNames.LJ, (double)gState.LineJoin);
        gState.MiterLimit = resource.GetKeyValueAsNumber(PdfNames.ML, gState.MiterLimit);
        gState.FillAlpha = resource.GetKeyValueAsNumber(PdfNames.ca, gState.FillAlpha);
        gState.StrokeAlpha = resource.GetKeyValueAsNumber(PdfNames.CA, gState.StrokeAlpha);

        // soft mask resource
        var smask = resource[PdfNames.SMask] as PdfCosDictionary;
        // An SMask dictionary builds a soft mask using the page rotation. The name None clears it,
        // and any other value leaves the current mask as it is.
        if (smask != null)
        {
          (gState as PdfRenderingGraphicsState).SelectStub = GraphicSoftMask.Build(smask, m_PageRotation);
        }
        else
        {
          var pdfCosName = resource[PdfNames.SMask] as PdfCosName;
          if (pdfCosName != null)
          {
            if (pdfCosName.Value == "None")
            {
              (gState as PdfRenderingGraphicsState).SelectStub = null;
            }
          }
        }

        PdfRenderingGraphicsState rGraphicsState = gState as PdfRenderingGraphicsState;

        generatorCache.Invoke(rGraphicsState);

        try
        {
          // A missing BM reads as Normal. Compatible is treated as Normal before parsing.
          var bm = resource.GetKeyValueAsString(PdfNames.BM, "Normal");
          if (bm == "Compatible")
          {
            bm = "Normal";
          }

          // Any leading slash is removed before matching the enum ignoring case. A name that fails
          // to parse is skipped silently, along with the callback after it.
          gState.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), bm.TrimStart('/'), true);

          reasonHandle.Invoke(rGraphicsState);
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// Looks up a shading resource by name and passes it to the dictionary overload below, which
    /// returns null when the lookup finds nothing.
    /// </summary>
    private GraphicShading GetShading(PdfGraphicsState gState, PdfCosName shadingNameObject)
    {
      var resource = ((PdfContentStreamContainer)context).GetShadingResource(shadingNameObject);
      return GetShading(gState, resource);
    }

    /// <summary>
    /// Accepts either a shading dictionary or a shading pattern, recognised by having PatternType.
    /// For a pattern, its Matrix is read and its Shading entry is unwrapped. Returns null when
    /// nothing usable remains.
    /// </summary>
    private GraphicShading GetShading(PdfGraphicsState gState, PdfCosDictionary shading)
    {
      GraphicShading graphicShaing = null;
      PdfMatrix patternTransformMatrix = null;

      // for shading patterns, shading resource needs to be fetched from shading pattern
      if (shading != null)
      {
        // shading pattern
        if (shading[PdfNames.PatternType] != null)
        {
          var matrix = shading[PdfNames.Matrix] as PdfCosArray;
          if (matrix != null)
          {
            var tMatrix = OptionsProvider.ViewDomain(matrix);
            // Only the first six numbers of the pattern's Matrix array are used, in the order a b
            // c d e f.
            patternTransformMatrix = new PdfMatrix(tMatrix[0], tMatrix[1], tMatrix[2], tMatrix[3], tMatrix[4], tMatrix[5]);
          }
          shading = shading[PdfNames.Shading] as PdfCosDictionary;
        }

        if (shading != null)
        {
          graphicShaing = GraphicShading.OpenAspect(shading, m_PageRotation);
        }
      }

      // set pattern matrix for current device
      if (graphicShaing != null)
      {
        // With a pattern matrix, that matrix serves as both Matrix and CTM. Otherwise Matrix is a
        // new PdfMatrix and CTM a copy of the current CTM, so later cm operators do not move a
        // shading already built.
        if (patternTransformMatrix != null)
        {
          graphicShaing.Matrix = patternTransformMatrix;
          graphicShaing.CTM = patternTransformMatrix;
        }
        else
        {
          graphicShaing.Matrix = new PdfMatrix();
          graphicShaing.CTM = new PdfMatrix(gState.CTM);
        }
      }

      return graphicShaing;
    }

    /// <summary>
    /// Resolves a font resource name to a built font object. FontDictionary is stored on the state
    /// before any cache lookup, so it always reflects the current resource. The per-instance cache
    /// is checked first, then the shared cache by object number; only on two misses is a font
    /// built.
    /// </summary>
    private ServerEditor GetFont(PdfGraphicsState gState, PdfCosName fontName)
    {
      ServerEditor font = null;
      // Example: resource /F1 gives the key "FF1".
      var fontKey = "F" + fontName.Value;
      long objectNumber = 0;
      var fontDictionary = ((PdfContentStreamContainer)context).GetFontResource(fontName);
      // A missing font resource is reported according to the error mode. Where no exception is
      // thrown, a Type1 Helvetica dictionary with WinAnsiEncoding stands in for it.
      if (fontDictionary == null)
      {
        var message = "Page content error: font '" + fontName.Value + "' not found";
        switch (m_ErrorHandling)
        {
          case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
            throw new PdfInvalidPageContentException(message);
          case PdfRenderingErrorHandling.ThrowException:
          case PdfRenderingErrorHandling.IgnorePageContentErrors:
          case PdfRenderingErrorHandling.IgnoreAllErrors:
          case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
          case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
            var renderingError = new PdfRenderingError(m_RenderedPageNumber, PdfRenderingErrorType.MissingObject, message);
            m_Errors.Add(renderingError);
            if (m_ErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
            {
              throw new PdfInvalidPageContentException(message);
            }

            break;
        }

        // fall back to a standard font
        fontDictionary = new PdfCosDictionaryContainer();
        fontDictionary[PdfNames.Type] = PdfNames.Font;
        fontDictionary[PdfNames.Subtype] = PdfNames.Type1;
        fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
        fontDictionary[PdfNames.BaseFont] = new PdfCosName("Helvetica");
      }
      else
      {
        var container = fontDictionary as PdfCosDictionaryContainer;
        if (container != null)
        {
          objectNumber = container.OriginalObjectNumber;
        }
      }

      gState.FontDictionary = fontDictionary;
      if (m_FontsCache.ContainsKey(fontKey))
      {
        font = (ServerEditor)m_FontsCache[fontKey];
      }
      else if (objectNumber != 0 && m_SharedGlyphs.ContainsKey(objectNumber))
      {
        font = (ServerEditor)m_SharedGlyphs[objectNumber];
      }
      else
      {
        var subtype = fontDictionary[PdfNames.Subtype] as PdfCosName;
        var descendantFonts = fontDictionary[PdfNames.DescendantFonts];
        var charProcs = fontDictionary[PdfNames.CharProcs];
        // Type0 fonts are built by ViewDomain and Type3 fonts by Build; Type1, MMType1, TrueType
        // and any other subtype use OrderMemory.
        if (subtype != null)
        {
          if (subtype.Value == "Type0")
          {
            font = ActivityOptions.ViewDomain(fontDictionary, optionsLength);
          }
          else if (subtype.Value == "Type1")
          {
            font = ActivityOptions.OrderMemory(fontDictionary, optionsLength);
          }
          else if (subtype.Value == "MMType1")
          {
            font = ActivityOptions.OrderMemory(fontDictionary, optionsLength);
          }
          else if (subtype.Value == "TrueType")
          {
            font = ActivityOptions.OrderMemory(fontDictionary, optionsLength);
          }
          else if (subtype.Value == "Type3")
          {
            font = ActivityOptions.Build(fontDictionary);
          }
          else
          {
            font = ActivityOptions.OrderMemory(fontDictionary, optionsLength);
          }
        }
        else if (charProcs != null)
        {
          font = ActivityOptions.Build(fontDictionary);
        }
        else if (descendantFonts != null)
        {
          font = ActivityOptions.ViewDomain(fontDictionary, optionsLength);
        }
        else
        {
          font = ActivityOptions.OrderMemory(fontDictionary, optionsLength);
        }

        // Null results are not cached, so a font that fails to build is tried again at the next Tf
        // that names it.
        if (font != null)
        {
          m_FontsCache[fontKey] = font;
          if (objectNumber != 0)
          {
            m_SharedGlyphs[objectNumber] = font;
          }
        }
      }

      return font;
    }

    /// <summary>
    /// Shows one Tj, TJ, ' or " operand. It does nothing while no font is set. Each call starts a
    /// new DisposeStore list, so childSyncObject sees only this show's glyphs.
    /// </summary>
    private void ShowText(PdfCosObject text)
    {
      var gState = graphicsState.Peek() as PdfRenderingGraphicsState;
      if (gState.ReduceDevice == null)
      {
        return;
      }

      gState.DisposeStore = new List<GlyphDisplayContext>();
      if (text.Type == PdfCosObjectType.Array)
      {
        var items = text as PdfCosArray;
        for (int i = 0; i < items.Length; i++)
        {
          if (items[i].Type == PdfCosObjectType.String)
          {
            ShowString(gState, (PdfCosString)items[i]);
          }
          else if (items[i].Type == PdfCosObjectType.Number)
          {
            // TJ numbers are in thousandths of text space and are subtracted. Example: -250 at
            // FontSize 12 gives an offset of 250 × 12 × 0.001 = 3, which AdvanceTextPosition then
            // scales.
            AdvanceTextPosition(gState, -((PdfCosNumber)items[i]).Value * gState.FontSize * 0.001);
          }
        }
      }
      else if (text.Type == PdfCosObjectType.String)
      {
        var str = text as PdfCosString;
        ShowString(gState, str);
      }

      childSyncObject.Invoke(gState);
      m_ExtensibleGraphicsPath.OrderTreeNode();
    }

    /// <summary>
    /// Walks the string's raw bytes. The font's encoding decodes one character code at a time and
    /// reports how many bytes that code used.
    /// </summary>
    private void ShowString(PdfRenderingGraphicsState gState, PdfCosString text)
    {
      byte[] bytes = text.BinaryValue;
      int position = 0;
      int charCode = 0;
      int byteCount = 0;
      int glyphCode = -1;
      while (position < bytes.Length)
      {
        charCode = gState.ReduceDevice.ExitProject.ProcessPane(bytes, position, out byteCount);
        glyphCode = gState.ReduceDevice.ExitProject.DetachDomain(charCode);
        // Codes that map to a negative glyph code draw nothing, but the position still moves past
        // their bytes.
        if (glyphCode >= 0)
        {
          ShowGlyph(gState, glyphCode);
        }

        // word spacing applies to single byte code 32
        if (charCode == 32 && byteCount == 1)
        {
          AdvanceTextPosition(gState, gState.WordSpacing);
        }
        position += byteCount;
      }
    }

    /// <summary>
    /// Moves only BuildReference. Horizontal text shifts x by offset × HorizontalScaling; vertical
    /// text shifts y by the offset unscaled.
    /// </summary>
    private void AdvanceTextPosition(PdfRenderingGraphicsState gState, double offset)
    {
      if (gState.ReduceDevice.JoinToolbox)
      {
        gState.BuildReference.Translate(offset * gState.HorizontalScaling, 0);
        return;
      }
      gState.BuildReference.Translate(0, offset);
    }

    /// <summary>
    /// Records one glyph at the current BuildReference, asks for its outline where needed, then
    /// advances. The metrics buffer is overwritten by each font call, so reads from it must follow
    /// the call that filled it.
    /// </summary>
    private void ShowGlyph(PdfRenderingGraphicsState gState, int code)
    {
      // Example: FontSize 10, HorizontalScaling 1 and TextRise 2 give the font matrix (10, 0, 0,
      // 10, 0, 2).
      var fontMatrix = new PdfMatrix(gState.FontSize * gState.HorizontalScaling, 0, 0, gState.FontSize, 0, gState.TextRise);
      int glyphIndex = gState.ReduceDevice.CleanBitmap(code);
      PdfMatrix verticalTextMatrix = null;

      // vertical writing: move to glyph origin
      if (!gState.ReduceDevice.JoinToolbox)
      {
        // The pre-origin matrix is kept, so the vertical advance below restarts from it and not
        // from the origin-shifted position.
        verticalTextMatrix = new PdfMatrix(gState.BuildReference);
        gState.ReduceDevice.UpdateReference(code, m_GlyphMetrics);
        var originX = m_GlyphMetrics[3] * 0.001 * gState.FontSize;
        var originY = m_GlyphMetrics[4] * 0.001 * gState.FontSize;
        gState.BuildReference.Translate(-originX, -originY);
      }

      var glyphMatrix = new PdfMatrix(gState.BuildReference);
      glyphMatrix.Multiply(fontMatrix);
      // The first glyph of a show sets EnableDockingPane to its matrix with the translation
      // zeroed. Only scale, skew and rotation remain.
      if (gState.DisposeStore.Count == 0)
      {
        gState.EnableDockingPane = new PdfMatrix(glyphMatrix);
        gState.EnableDockingPane.TX = 0;
        gState.EnableDockingPane.TY = 0;
      }

      var glyph = new GlyphDisplayContext();
      glyph.GlyphIndex = glyphIndex;
      glyph.X = glyphMatrix.TX;
      glyph.Y = glyphMatrix.TY;
      gState.DisposeStore.Add(glyph);

      gState.ReduceDevice.CleanQueue(code, m_GlyphMetrics);
      // The width from CleanQueue (slot 2) is the one passed to the outline builder.
      var glyphWidth = m_GlyphMetrics[2];
      if (gState.ReduceDevice.ListDevice.BatchBuildForm.ShowContext != BuilderLoader.firstId)
      {
        // No outline is built when ShowContext equals BuilderLoader.firstId, or for a code-32
        // space mapped to glyph 0 under WinAnsiEncoding. Fonts whose BaseFont is Symbol pass width
        // 0.
        if (!(code == 32 && glyphIndex == 0 && gState.ReduceDevice.ExitProject.CloneXmlFile == "WinAnsiEncoding"))
        {
          if (gState.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == "Symbol")
          {
            glyphWidth = 0;
          }
          m_ExtensibleGraphicsPath.OrderTreeNode();
          glyph.VectorGlyph = gState.ReduceDevice.ListDevice.BatchBuildForm.ReducePackage(glyphIndex, gState.ReduceDevice, glyphWidth, m_ExtensibleGraphicsPath);
        }
      }

      if (gState.ReduceDevice.JoinToolbox)
      {
        // Example: width 500, FontSize 12, CharacterSpacing 0 and HorizontalScaling 1 give (500 ×
        // 0.001 × 12 + 0) × 1 = 6.
        var horizontalAdvance = (m_GlyphMetrics[2] * 0.001 * gState.FontSize + gState.CharacterSpacing) * gState.HorizontalScaling;
        gState.BuildReference.Translate(horizontalAdvance, 0);
        return;
      }

      // For vertical text, the metrics are fetched again because CleanQueue above overwrote the
      // buffer. BuildReference returns to the saved matrix before the advance.
      gState.ReduceDevice.UpdateReference(code, m_GlyphMetrics);
      var verticalAdvance = m_GlyphMetrics[2] * 0.001 * gState.FontSize + gState.CharacterSpacing;
      gState.BuildReference = verticalTextMatrix;
      gState.BuildReference.Translate(0, verticalAdvance);
    }

    /// <summary>
    /// Decides whether an optional-content dictionary is visible. Without OCProperties, or with a
    /// Type other than OCG or OCMD, the answer is true.
    /// </summary>
    internal bool ProcessCondition(PdfCosDictionary ocDictionary, PdfLayerRenderTarget target)
    {
      var visible = true;
      if (m_OCProperties != null)
      {
        var type = ocDictionary.GetKeyValueAsString(PdfNames.Type, "");
        if (type == "OCG")
        {
          visible = IsGroupVisible(ocDictionary, target);
        }
        else if (type == "OCMD")
        {
          // OCGs may be an array or a single group dictionary; the single form is wrapped in a
          // one-item array. If neither is present, visible stays true.
          var groups = ocDictionary[PdfNames.OCGs] as PdfCosArray;
          if (groups == null)
          {
            var group = ocDictionary[PdfNames.OCGs] as PdfCosDictionary;
            if (group != null)
            {
              groups = new PdfCosArray();
              groups.Add(group);
            }
          }

          if (groups != null)
          {
            var states = new bool[groups.Length];
            for (int i = 0; i < groups.Length; i++)
            {
              states[i] = IsGroupVisible(groups[i] as PdfCosDictionary, target);
            }

            // The default policy is AnyOn. Example states [on, off]: AllOn false, AnyOn true,
            // AllOff false, AnyOff true. With an empty array: AllOn true, AnyOn false, AllOff
            // true, AnyOff false. An unknown policy keeps true.
            var policy = ocDictionary.GetKeyValueAsString(PdfNames.P, "AnyOn");
            if (policy == "AllOn")
            {
              visible = true;
              for (int i = 0; i < states.Length; i++)
              {
                visible &= states[i];
              }
            }
            else if (policy == "AnyOn")
            {
              visible = false;
              for (int i = 0; i < states.Length; i++)
              {
                visible |= states[i];
              }
            }
            else if (policy == "AllOff")
            {
              visible = false;
              for (int i = 0; i < states.Length; i++)
              {
                visible |= states[i];
              }
              visible = !visible;
            }
            else if (policy == "AnyOff")
            {
              visible = true;
              for (int i = 0; i < states.Length; i++)
              {
                visible &= states[i];
              }
              visible = !visible;
            }
          }
        }
      }

      return visible;
    }

    /// <summary>
    /// Works out one group's state. Later checks override earlier ones: the group's own ViewState,
    /// then Usage/View, then Print or Export for those targets. Values other than ON or OFF leave
    /// the previous answer.
    /// </summary>
    private bool IsGroupVisible(PdfCosDictionary group, PdfLayerRenderTarget target)
    {
      if (target == PdfLayerRenderTarget.NotSet)
      {
        return true;
      }

      // Without a ViewState equal to ON, the starting value is false.
      var visible = group.GetKeyValueAsString(PdfCustomNames.ViewState, "") == "ON";
      var usage = group[PdfNames.Usage] as PdfCosDictionary;
      if (usage != null)
      {
        var view = usage[PdfNames.View] as PdfCosDictionary;
        if (view != null)
        {
          var viewState = view.GetKeyValueAsString(PdfNames.ViewState, "");
          if (viewState == "ON")
          {
            visible = true;
          }
          else if (viewState == "OFF")
          {
            visible = false;
          }
        }

        // Print settings apply only when rendering for print, and Export settings only for export.
        if (target == PdfLayerRenderTarget.Print)
        {
          var print = usage[PdfNames.Print] as PdfCosDictionary;
          if (print != null)
          {
            var printState = print.GetKeyValueAsString(PdfNames.PrintState, "");
            if (printState == "ON")
            {
              visible = true;
            }
            else if (printState == "OFF")
            {
              visible = false;
            }
          }
        }
        else if (target == PdfLayerRenderTarget.Export)
        {
          var export = usage[PdfNames.Export] as PdfCosDictionary;
          if (export != null)
          {
            var exportState = export.GetKeyValueAsString(PdfNames.ExportState, "");
            if (exportState == "ON")
            {
              visible = true;
            }
            else if (exportState == "OFF")
            {
              visible = false;
            }
          }
        }
      }

      return visible;
    }

    #endregion
  }
}
