/*
 * Interprets a page's content stream one operator at a time and turns it into drawing calls. The
 * base parser calls HandleOperator for each operator. Path operators build firstVariable until a
 * painting operator or n hands it, with the top graphics state, to one of the delegate fields.
 * Colour, text, state and marked-content operators only change the graphics-state stack, the
 * pending clip or the visibility stack that later painting reads. Problems are added to the shared
 * error list and, depending on the error-handling mode, thrown. Fonts are cached by resource name
 * and by object number, and states popped by Q are pooled for reuse by q.
 */
using System;
using System.Collections.Generic;
using System.Text;

using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.Operators;
using MivaFen.Imaging;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
  /// <summary>
  /// Represents a class that performs on page content rendering.
  /// </summary>
  internal partial class Component : PdfContentParser
  {
    /// <summary>
    /// Integer stored in every PdfRenderingError this instance records; it comes from the
    /// constructor's int argument that is not the last one.
    /// </summary>
    private int firstFilter;
    /// <summary>
    /// Visibility of the current marked content. When false, painting, clipping on paint, shading,
    /// XObjects, inline images and text showing are skipped, while state and path operators still
    /// run. It starts true and only BDC and EMC change it, and only when the layer target is not
    /// Anyway.
    /// </summary>
    private bool firstSession;
    private bool valuesInitialized;

    /// <summary>
    /// Integer passed to GraphicSoftMask.ProcessSelection and GraphicShading.IncreaseCondition; it
    /// is filled from the last constructor argument.
    /// </summary>
    private int propStoreList;
    /// <summary>
    /// Scratch buffer that ChangeIcon.ExitCommand and SearchSolution fill with glyph metrics.
    /// ProcessPane reads index 2 as the width and indexes 3 and 4 as the vertical offsets. Each
    /// call overwrites it, so a value is only meaningful right after the call that filled it.
    /// </summary>
    private double[] previousManager;

    private Dictionary<string, PdfColorSpace> firstUrl;
    /// <summary>
    /// Font cache keyed by a fixed prefix plus the font resource name, owned by this instance
    /// alone.
    /// </summary>
    private Dictionary<string, object> firstContainer;
    /// <summary>
    /// Font cache keyed by the font dictionary's original object number. The dictionary comes from
    /// the caller, so instances built with the same dictionary share it. Only non-zero object
    /// numbers are stored.
    /// </summary>
    private Dictionary<long, object> messageDisposed;

    /// <summary>
    /// Clip depth exposed through IncreaseClient; it is 0 from the first constructor or the source
    /// state's ClipDepth from the second.
    /// </summary>
    private int sessionCache;
    /// <summary>
    /// Count of BT operators seen, written into each text object's ReducePage. The second
    /// constructor starts it from the source state's ReducePage, so numbering carries on from
    /// there.
    /// </summary>
    private int currentCancel;

    /// <summary>
    /// Pool of graphics states popped by Q; SaveBuilder takes from it before allocating a new one.
    /// </summary>
    private Stack<PdfRenderingGraphicsState> activeUrl;

    /// <summary>
    /// Optional-content dictionary. DeleteServer only tests it for null, and when it is null every
    /// marked-content section counts as visible.
    /// </summary>
    private PdfCosDictionary namesPosition;

    /// <summary>
    /// Error list supplied by the caller; every recorded rendering problem is appended to it,
    /// including those that are thrown right afterwards.
    /// </summary>
    private List<PdfRenderingError> variableSet;

    /// <summary>
    /// Visibility stack for marked content, with one entry pushed per BDC or BMC and popped per
    /// EMC, so nested sections inherit a hidden parent.
    /// </summary>
    private Stack<bool> pathCollection;

    /// <summary>
    /// Decoder context handed to PdfImageDecoder.Decode for image XObjects and to HandleInlineImage
    /// for inline images.
    /// </summary>
    protected PdfImageDecoderContext urlList;

    /// <summary>
    /// Layer render target. Anyway turns off all marked-content tracking; Print and Export pick
    /// which usage entry CleanPlugin consults.
    /// </summary>
    private PdfLayerRenderTarget rootReason;

    /// <summary>
    /// Path under construction for m, l, re, c, v, y and h. ProcessPane also uses it as the scratch
    /// path for glyph outlines, so showing text in the middle of a path changes it.
    /// </summary>
    private ExtensibleGraphicPath firstVariable;
    /// <summary>
    /// Pending clip set by W or W*. It refers to firstVariable itself, not a copy. The next
    /// painting operator or n applies it after painting and clears it, and Q drops it.
    /// </summary>
    private ExtensibleGraphicPath previousFilter;

    /// <summary>
    /// Fill rule for the pending clip: non-zero for W, even-odd for W*.
    /// </summary>
    private PdfFillMode parentManager;

    private string userDataInitialized;
    /// <summary>
    /// Error-handling mode, IgnorePageContentErrors by default. Which modes throw differs per
    /// branch: page-content checks throw in both Ignore…Errors modes, while resource and image
    /// checks throw only for ThrowExceptionForAnyErrors and IgnoreAllErrors.
    /// </summary>
    private PdfRenderingErrorHandling previousName;
    /// <summary>
    /// Font substitution passed to the MenuDictionary font builders in CleanImage.
    /// </summary>
    internal PdfFontSubstitution previousHandler;

    /// <summary>
    /// These fields are invoked like methods, so they are delegates that perform the actual
    /// drawing. rootData receives the path for S and s, nodeSet for f, F and f*, and captionID for
    /// B, B*, b and b*, each with the top rendering state.
    /// </summary>
    internal ComponentConverter rootData;
    internal FormSet nodeSet;
    internal ControlProvider captionID;
    /// <summary>
    /// valuesHandle receives each clip: the pending W/W* path with its fill rule after painting or
    /// n, and the text clip path collected in BuildControl at ET.
    /// </summary>
    internal DeviceQueue valuesHandle;
    /// <summary>
    /// fontMap is called with the new top state after q, parentLine with the restored top state
    /// after Q, captionHeader after an ExtGState is applied, and parentUrl after a blend mode
    /// parses.
    /// </summary>
    internal AssemblyDictionary fontMap;
    internal BuilderManager parentLine;
    internal ServerEditor variableDisposed;
    internal OptionsSettings captionHeader;
    internal ActionManager parentUrl;
    /// <summary>
    /// parentFont draws ordinary images and pathPosition draws image masks. nextCaption draws form
    /// XObjects, parentLog sets up tiling patterns, variableDisposed paints shadings for sh, and
    /// versionCollection receives each shown text run.
    /// </summary>
    internal PaneLoader parentFont;
    internal PaneLoader pathPosition;
    internal PathTable nextCaption;
    internal SolutionOptions parentLog;
    internal ContextType versionCollection;

    /// <summary>
    /// Builds a renderer with a fresh initial graphics state. The parameter named firstFilter fills
    /// messageDisposed, activeUrl fills the firstFilter field, propStoreList the path,
    /// namesPosition the rootReason field, rootReason the namesPosition field, pathCollection
    /// valuesInitialized, and firstSession propStoreList; the bytes go to the base parser.
    /// </summary>
    internal Component(Dictionary<long, object> firstFilter, int activeUrl, List<PdfRenderingError> variableSet, byte[] valuesInitialized, ExtensibleGraphicPath propStoreList,
                       PdfLayerRenderTarget namesPosition, PdfCosDictionary rootReason, bool pathCollection, int firstSession)
      : base(null, valuesInitialized)
    {
      userDataInitialized = Guid.NewGuid().ToString();

      // Replaces the base parser's initial state so the top of the stack is a
      // PdfRenderingGraphicsState, which the handlers below cast to.
      graphicsState.Pop();
      graphicsState.Push(new PdfRenderingGraphicsState());

      // With no supplied path a new one is made; a supplied path is reused after UncheckAddin is
      // called on it.
      if (propStoreList == null)
        firstVariable = new ExtensibleGraphicPath();
      else
      {
        firstVariable = propStoreList;
        firstVariable.UncheckAddin();
      }

      firstUrl = new Dictionary<string, PdfColorSpace>();
      firstContainer = new Dictionary<string, object>();
      messageDisposed = firstFilter;
      previousManager = new double[64];
      sessionCache = 0;
      currentCancel = 0;
      previousName = PdfRenderingErrorHandling.IgnorePageContentErrors;

      this.firstFilter = activeUrl;
      this.variableSet = variableSet;
      this.rootReason = namesPosition;
      this.namesPosition = rootReason;
      this.pathCollection = new Stack<bool>();
      this.firstSession = true;
      this.valuesInitialized = pathCollection;
      this.activeUrl = new Stack<PdfRenderingGraphicsState>();
      this.propStoreList = firstSession;
    }

    /// <summary>
    /// Builds a renderer that continues from an existing rendering state. The state goes to the
    /// base parser and a separate state filled from it becomes the top. Parameter names are again
    /// crossed with field names: activeUrl fills messageDisposed, variableSet the firstFilter
    /// field, namesPosition the path, pathCollection the namesPosition field, and
    /// userDataInitialized propStoreList.
    /// </summary>
    internal Component(PdfRenderingGraphicsState firstFilter, Dictionary<long, object> activeUrl, int variableSet, List<PdfRenderingError> valuesInitialized,
                          byte[] propStoreList, ExtensibleGraphicPath namesPosition, PdfLayerRenderTarget rootReason, PdfCosDictionary pathCollection,
                          bool firstSession, int userDataInitialized)
      : base(null, firstFilter, propStoreList)
    {
      // Must be created before the SaveBuilder call below, which reads the pool; here the pool is
      // empty, so SaveBuilder allocates.
      this.activeUrl = new Stack<PdfRenderingGraphicsState>();

      this.userDataInitialized = Guid.NewGuid().ToString();

      // Drops the state the base constructor pushed and pushes a new state object filled from
      // firstFilter through UpdateFromGraphicsState.
      PdfGraphicsState e = graphicsState.Pop();
      graphicsState.Push(SaveBuilder(firstFilter));

      if (namesPosition == null)
        firstVariable = new ExtensibleGraphicPath();
      else
      {
        firstVariable = namesPosition;
        firstVariable.UncheckAddin();
      }

      firstUrl = new Dictionary<string, PdfColorSpace>();
      firstContainer = new Dictionary<string, object>();
      messageDisposed = activeUrl;
      previousManager = new double[64];
      // Clip depth and text-object count carry over from the source state so they keep counting
      // where it left off.
      sessionCache = firstFilter.ClipDepth;
      currentCancel = firstFilter.ReducePage;
      previousName = PdfRenderingErrorHandling.IgnorePageContentErrors;

      this.firstFilter = variableSet;
      this.variableSet = valuesInitialized;
      this.rootReason = rootReason;
      this.namesPosition = pathCollection;
      this.pathCollection = new Stack<bool>();
      this.firstSession = true;
      this.valuesInitialized = firstSession;
      this.propStoreList = userDataInitialized;
    }

    internal int IncreaseClient
    {
      get { return sessionCache; }
      set { sessionCache = value; }
    }

    internal int UncheckStream
    {
      get { return currentCancel; }
      set { currentCancel = value; }
    }

    internal PdfImageDecoderContext PublishPartition
    {
      get { return urlList; }
      set { urlList = value; }
    }

    internal PdfRenderingErrorHandling JoinPartition
    {
      get { return previousName; }
      set { previousName = value; }
    }

    /// <summary>
    /// Returns a state object for q to push: a pooled state if Q has returned any, otherwise a new
    /// one. It is overwritten from firstFilter either way, so leftovers from its previous use do
    /// not leak through.
    /// </summary>
    private PdfRenderingGraphicsState SaveBuilder(PdfRenderingGraphicsState firstFilter)
    {
      // reuse a previously restored state when available
      PdfRenderingGraphicsState state;
      if (activeUrl.Count == 0)
        state = new PdfRenderingGraphicsState();
      else
        state = activeUrl.Pop();

      state.UpdateFromGraphicsState(firstFilter);
      return state;
    }

    /// <summary>
    /// Called after every painting operator and after n, whether or not anything was drawn, so the
    /// next path starts from TestActivator's result.
    /// </summary>
    private void ListSelection()
    {
      firstVariable.TestActivator();
    }

    #region Content handlers.

    /// <summary>
    /// Dispatches one content operator. Numeric operands are read from index 1 onward of
    /// doubleOperands; names, arrays and strings come from objectOperands. Each branch reads or
    /// updates the top of graphicsState, so operator order within the stream matters.
    /// </summary>
    public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
    {
      // Operator and number of operands must be valid.
      if (IsValidOperator(op, doubleOperands, objectOperands) == false)
      {
        // A failed operand check throws in both Throw modes. Otherwise it records the error,
        // throws again for IgnorePageContentErrors and IgnoreAllErrors, and returns without
        // running the operator in the …AndContinue modes.
        string msg = string.Format(TemplateDesigner.AllocateStore(2199), op, doubleOperands[0].ToString(), objectOperands.Count.ToString());
        if (previousName == PdfRenderingErrorHandling.ThrowException || previousName == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
          throw new PdfInvalidPageContentException(msg);

        PdfRenderingError error = new PdfRenderingError(firstFilter, PdfRenderingErrorType.InvalidPageContentOperator, msg);
        variableSet.Add(error);

        if (previousName == PdfRenderingErrorHandling.IgnorePageContentErrors || previousName == PdfRenderingErrorHandling.IgnoreAllErrors)
          throw new PdfInvalidPageContentException(error.Message);

        // skip operator
        return;
      }

      // handle marked content visibility

      if ((int)op == (int)PdfContentStreamOperatorType.BDC)
      {
        // BDC only affects visibility when a layer target other than Anyway is set.
        if (rootReason != PdfLayerRenderTarget.Anyway)
        {
          // Sections whose tag or property name does not match, or whose properties resource is
          // missing, count as visible.
          bool f = true;

          if (objectOperands.Count > 1)
          {
            PdfCosName tag = objectOperands[0] as PdfCosName;
            if (tag != null)
            {
              if (tag.Value == TemplateDesigner.AllocateStore(2409))
              {
                PdfCosName propertyKey = objectOperands[1] as PdfCosName;
                if (propertyKey != null)
                {
                  PdfCosDictionary properties = (context as PdfContentStreamContainer).GetPropertyResource(propertyKey);
                  if (properties != null)
                    f = DeleteServer(properties, rootReason);
                }
              }
            }
          }

          // AND with the enclosing visibility so a hidden parent hides its children. For example,
          // outer false with inner group true pushes false; outer true with inner true pushes
          // true.
          pathCollection.Push(f & firstSession);
          firstSession = f & firstSession;
        }

        return;
      }

      // BMC carries no properties, so it repeats the enclosing section's visibility, or true at
      // the top level, to keep the stack balanced with its EMC.
      if ((int)op == (int)PdfContentStreamOperatorType.BMC)
      {
        if (rootReason != PdfLayerRenderTarget.Anyway)
        {
          bool f = true;
          if (pathCollection.Count > 0)
            f = pathCollection.Peek();

          pathCollection.Push(f);
        }

        return;
      }

      // Pops one level and restores visibility from the new top, or true when the stack is empty;
      // an EMC with no open section leaves visibility true.
      if ((int)op == (int)PdfContentStreamOperatorType.EMC)
      {
        if (rootReason != PdfLayerRenderTarget.Anyway)
        {
          if (pathCollection.Count > 0)
            pathCollection.Pop();

          if (pathCollection.Count > 0)
            firstSession = pathCollection.Peek();
          else
            firstSession = true;
        }

        return;
      }

      // handle graphics state save operator
      if (op == PdfContentStreamOperatorType.q || op == PdfContentStreamOperatorType.qq)
      {
        // we need to copy current graphics state since it can be restored later
        PdfGraphicsState gs = graphicsState.Peek();
        // Pushes a separate state filled from the current one, so changes after q can be undone by
        // Q.
        graphicsState.Push(SaveBuilder(gs as PdfRenderingGraphicsState));

        // Lets the drawing side react to the newly pushed state.
        this.fontMap(graphicsState.Peek() as PdfRenderingGraphicsState);
      }

      // handle graphics state restore operator
      else if (op == PdfContentStreamOperatorType.Q)
      {
        // current path is lost at this point (can not be preserved)
        previousFilter = null;

        // The bottom state is never popped, so Peek always has a state to return even after too
        // many Q operators.
        if (graphicsState.Count > 1)
        {
          // pop the current state and keep it for reuse
          PdfGraphicsState gs = graphicsState.Peek();

          gs = graphicsState.Pop();
          // The popped state is pooled and reused by the next q instead of being discarded.
          activeUrl.Push(gs as PdfRenderingGraphicsState);

          gs = graphicsState.Peek();
          // Lets the drawing side return to the restored state.
          parentLine((PdfRenderingGraphicsState)gs);
        }
        else
        {
          // this is an error but we can recover / continue from it
          if (previousName == PdfRenderingErrorHandling.ThrowException || previousName == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
            throw new PdfInvalidPageContentException(TemplateDesigner.AllocateStore(2416));

          // An unbalanced Q throws in both Throw modes; otherwise it is recorded, and it is
          // rethrown for IgnorePageContentErrors and IgnoreAllErrors.
          PdfRenderingError error = new PdfRenderingError(firstFilter, PdfRenderingErrorType.TooManyGraphicsStateRestores, TemplateDesigner.AllocateStore(2416));
          variableSet.Add(error);

          if (previousName == PdfRenderingErrorHandling.IgnorePageContentErrors || previousName == PdfRenderingErrorHandling.IgnoreAllErrors)
            throw new PdfInvalidPageContentException(error.Message);
        }
      }

      else if (op == PdfContentStreamOperatorType.gs)
      {
        // update current select graphics state if changed
        PdfCosName resourceName = objectOperands[0] as PdfCosName;
        // Applies the named ExtGState resource onto the current state.
        this.ChangeEditor(resourceName, graphicsState.Peek());
      }

      // stroke color space
      else if (op == PdfContentStreamOperatorType.CS)
      {
        PdfCosName resourceName = objectOperands[0] as PdfCosName;
        ConnectVector(resourceName);
      }

      // fill color space
      else if (op == PdfContentStreamOperatorType.cs)
      {
        PdfCosName resourceName = objectOperands[0] as PdfCosName;
        this.DeployPartition(resourceName);
      }

      // stroke colors
      else if (op == PdfContentStreamOperatorType.SC)
      {
        PdfGraphicsState gs = graphicsState.Peek();
        // Copies as many operands as the current stroke colour space has components. For example,
        // DeviceRGB takes 3 values starting at index 1.
        double[] components = new double[gs.StrokeColorSpace.ColorComponentCount];
        Array.Copy(doubleOperands, 1, components, 0, components.Length);
        gs.StrokeColor = components;
      }

      // stroke color and/or pattern (PDF v1.2)
      else if (op == PdfContentStreamOperatorType.SCN) // 1 or 1 + pattern name (name only for 1.2 and greater)
      {
        PdfGraphicsState gs = graphicsState.Peek();

        // With no stroke colour space set, SCN is ignored.
        if (gs.StrokeColorSpace != null)
        {
          if (gs.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
          {
            // Pattern
            gs.StrokeColorSpaceID = objectOperands[0].ToString();
            // For the Pattern space, the first object operand is the pattern name; it is kept in
            // StrokeColorSpaceID and looked up among the pattern resources.
            PdfCosDictionary pattern = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
            if (pattern != null)
            {
              int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);

              if (patternType == 1) // tiling pattern dictionary
              {
                // if this is an uncolored pattern then additional colors must be specified
                int paintType = (int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                // PaintType 2 means the tiling pattern carries no colour of its own, so 4 operand
                // values are copied as its colour whatever the underlying space.
                if (paintType == 2)
                {
                  double[] patternColors = new double[4]; // CMYK for now
                  Array.Copy(doubleOperands, 1, patternColors, 0, patternColors.Length);
                  gs.StrokeColor = patternColors;
                }

                // The final argument true marks this as the stroke pattern; the fill branch passes
                // false.
                parentLog(pattern, gs as PdfRenderingGraphicsState, true);
              }
              else if (patternType == 2) // shading pattern dictionary
              {
                (gs as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
                (gs as PdfRenderingGraphicsState).StrokePattern.Shading = this.HideActivity(gs, pattern);
              }
            }
          }
          else
          {
            // Outside the Pattern space, SCN behaves like SC.
            double[] components = new double[gs.StrokeColorSpace.ColorComponentCount];
            Array.Copy(doubleOperands, 1, components, 0, components.Length);
            gs.StrokeColor = components;
          }
        }
      }

      // non-stroke colors
      else if (op == PdfContentStreamOperatorType.sc)
      {
        PdfGraphicsState gs = graphicsState.Peek();
        // Same as SC but for the fill colour, sized by the fill colour space.
        double[] components = new double[gs.FillColorSpace.ColorComponentCount];
        Array.Copy(doubleOperands, 1, components, 0, components.Length);
        gs.FillColor = components;
      }

      // non-stroke color and/or pattern (PDF v1.2)
      else if (op == PdfContentStreamOperatorType.scn) // 1 or 1 + pattern name (name only for 1.2 and greater)
      {
        PdfGraphicsState gs = graphicsState.Peek();
        // With no fill colour space set, scn is ignored.
        if (gs.FillColorSpace != null)
        {
          if (gs.FillColorSpace.Type == PdfColorSpaceType.Pattern)
          {
            // Pattern
            gs.FillColorSpaceID = objectOperands[0].ToString();
            PdfCosDictionary pattern = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
            if (pattern != null)
            {
              int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);

              if (patternType == 1) // tiling pattern dictionary
              {
                // if this is an uncolored pattern then additional colors must be specified
                int paintType = (int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                if (paintType == 2)
                {
                  double[] patternColors = new double[4]; // CMYK for now
                  Array.Copy(doubleOperands, 1, patternColors, 0, patternColors.Length);
                  gs.FillColor = patternColors;
                }

                // False marks this as the fill pattern.
                parentLog(pattern, gs as PdfRenderingGraphicsState, false);
              }
              else if (patternType == 2) // shading pattern dictionary
              {
                (gs as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
                (gs as PdfRenderingGraphicsState).FillPattern.Shading = this.HideActivity(gs, pattern);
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

      // stroke color 
      else if (op == PdfContentStreamOperatorType.RG)
      {
        // The colour space is set first so ColorComponentCount below is the device space's count,
        // giving 3 values for RG, 4 for K and 1 for G.
        ConnectVector(PdfNames.DeviceRGB);
        PdfGraphicsState gs = graphicsState.Peek();
        double[] components = new double[gs.StrokeColorSpace.ColorComponentCount];
        Array.Copy(doubleOperands, 1, components, 0, components.Length);
        gs.StrokeColor = components;
      }

      // non-stroke color
      else if (op == PdfContentStreamOperatorType.rg)
      {
        // Same as RG for the fill side.
        DeployPartition(PdfNames.DeviceRGB);
        PdfGraphicsState gs = graphicsState.Peek();
        double[] components = new double[gs.FillColorSpace.ColorComponentCount];
        Array.Copy(doubleOperands, 1, components, 0, components.Length);
        gs.FillColor = components;
      }

      // stroke color
      else if (op == PdfContentStreamOperatorType.K)
      {
        ConnectVector(PdfNames.DeviceCMYK);
        PdfGraphicsState gs = graphicsState.Peek();
        double[] components = new double[gs.StrokeColorSpace.ColorComponentCount];
        Array.Copy(doubleOperands, 1, components, 0, components.Length);
        gs.StrokeColor = components;
      }

      // non-stroke color
      else if (op == PdfContentStreamOperatorType.k)
      {
        DeployPartition(PdfNames.DeviceCMYK);
        PdfGraphicsState gs = graphicsState.Peek();
        double[] components = new double[gs.FillColorSpace.ColorComponentCount];
        Array.Copy(doubleOperands, 1, components, 0, components.Length);
        gs.FillColor = components;
      }

      // stroke color
      else if (op == PdfContentStreamOperatorType.G)
      {
        ConnectVector(PdfNames.DeviceGray);
        PdfGraphicsState gs = graphicsState.Peek();
        double[] components = new double[gs.StrokeColorSpace.ColorComponentCount];
        Array.Copy(doubleOperands, 1, components, 0, components.Length);
        gs.StrokeColor = components;
      }

      // non-stroke color
      else if (op == PdfContentStreamOperatorType.g)
      {
        DeployPartition(PdfNames.DeviceGray);
        PdfGraphicsState gs = graphicsState.Peek();
        double[] components = new double[gs.FillColorSpace.ColorComponentCount];
        Array.Copy(doubleOperands, 1, components, 0, components.Length);
        gs.FillColor = components;
      }

      // graphics state operators

      else if ((int)op == (int)PdfContentStreamOperatorType.cm)
      {
        // modifies CTM w/ specified transformation
        PdfMatrix transform = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3],
            doubleOperands[4], doubleOperands[5], doubleOperands[6]);
        // Combines the operand matrix into the current transformation in place; later paths and
        // text use the result.
        graphicsState.Peek().CTM.Multiply(transform, false);
      }

      // path operators

      else if (op == PdfContentStreamOperatorType.m)
      {
        // m starts a new subpath at the operand point; l adds a straight segment to the operand
        // point.
        firstVariable.AttachSolution(doubleOperands[1], doubleOperands[2]);
      }

      else if (op == PdfContentStreamOperatorType.l)
      {
        firstVariable.CloseStore(doubleOperands[1], doubleOperands[2]);
      }

      else if ((int)op == (int)PdfContentStreamOperatorType.re)
      {
        // Builds the rectangle as a closed four-corner subpath and then moves to its origin. For
        // example, x=10, y=20, w=30, h=40 gives corners (10,20), (40,20), (40,60) and (10,60).
        double x = doubleOperands[1];
        double y = doubleOperands[2];
        double w = doubleOperands[3];
        double h = doubleOperands[4];
        // Rectangle, SEE: 4.4.1 Path Construction (page 146).
        firstVariable.AttachSolution(x, y);
        firstVariable.CloseStore(x + w, y);
        firstVariable.CloseStore(x + w, y + h);
        firstVariable.CloseStore(x, y + h);
        // The subpath is closed before ExitProcess moves back to (x, y).
        firstVariable.SearchBookmark();
        firstVariable.ExitProcess(x, y);
      }

      else if (op == PdfContentStreamOperatorType.c)
      {
        // Cubical Bezier curve to the current ending point, SEE: 4.4.1 Path Construction (page 146).
        firstVariable.FormatIcon(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
      }

      else if (op == PdfContentStreamOperatorType.v)
      {
        // Cubical Bezier curve to the specified ending point using current point as the first control point.
        firstVariable.OpenContext(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
      }

      else if (op == PdfContentStreamOperatorType.y)
      {
        // Cubical Bezier curve to the specified ending point using specified ending point as second control point.
        firstVariable.PublishDrive(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
      }

      else if (op == PdfContentStreamOperatorType.h) // closes current subpath (adds line segment to the last point from for current path start point, SEE: 4.4.1 Path Construction (page 146).
        firstVariable.SearchBookmark();

      else if (op == PdfContentStreamOperatorType.n)
      {
        // End the path object without filling or stroking it.
        if (previousFilter != null)
        {
          // n paints nothing but still applies a pending clip, even when the content is hidden,
          // unlike the painting operators.
          valuesHandle(previousFilter, (PdfRenderingGraphicsState)(graphicsState.Peek()), parentManager, false);
          previousFilter = null;
        }

        ListSelection();
      }

      else if (op == PdfContentStreamOperatorType.w)
      {
        // Set the current line width in the graphics state
        graphicsState.Peek().LineWidth = doubleOperands[1];
      }

      else if (op == PdfContentStreamOperatorType.j)
      {
        // Set the current line join style in the graphics state
        graphicsState.Peek().LineJoin = (PdfLineJoin)(int)doubleOperands[1];
      }

      else if (op == PdfContentStreamOperatorType.J)
      {
        // Set the current line cap style in the graphics state
        graphicsState.Peek().LineCap = (PdfLineCap)(int)doubleOperands[1];
      }

      else if (op == PdfContentStreamOperatorType.d)
      {
        // Set the line dash pattern in the graphics state
        PdfGraphicsState gs = graphicsState.Peek();
        gs.DashPhase = doubleOperands[1];
        // The dash array comes from the array operand and the phase from the single numeric
        // operand.
        gs.DashPattern = StreamLayout.AllocateStore(objectOperands[0] as PdfCosArray);
      }

      else if (op == PdfContentStreamOperatorType.S)
      {
        // When hidden, the path is neither painted nor used as a clip, but ListSelection still
        // runs.
        if (firstSession)
        {
          rootData(firstVariable, (PdfRenderingGraphicsState)(graphicsState.Peek()), false);

          // The pending clip is applied after painting, so it limits later drawing but not this
          // paint.
          if (previousFilter != null)
          {
            valuesHandle(previousFilter, (PdfRenderingGraphicsState)(graphicsState.Peek()), parentManager, false);
            previousFilter = null;
          }
        }
        ListSelection();
      }

      else if (op == PdfContentStreamOperatorType.s)
      {
        if (firstSession)
        {
          // s closes the subpath before stroking; otherwise it matches S.
          firstVariable.SearchBookmark();
          rootData(firstVariable, (PdfRenderingGraphicsState)(graphicsState.Peek()), false);

          if (previousFilter != null)
          {
            valuesHandle(previousFilter, (PdfRenderingGraphicsState)(graphicsState.Peek()), parentManager, false);
            previousFilter = null;
          }
        }
        ListSelection();
      }

      else if (op == PdfContentStreamOperatorType.f || op == PdfContentStreamOperatorType.F)
      {
        if (firstSession)
        {
          // f and F both fill with the non-zero winding rule.
          nodeSet(firstVariable, (PdfRenderingGraphicsState)(graphicsState.Peek()), PdfFillMode.NonZeroWindingRule, false);

          if (previousFilter != null)
          {
            valuesHandle(previousFilter, (PdfRenderingGraphicsState)(graphicsState.Peek()), parentManager, false);
            previousFilter = null;
          }
        }
        ListSelection();
      }

      else if ((int)op == (int)PdfContentStreamOperatorType.f_)
      {
        if (firstSession)
        {
          // f* fills with the even-odd rule.
          nodeSet(firstVariable, (PdfRenderingGraphicsState)(graphicsState.Peek()), PdfFillMode.EvenOddRule, false);

          if (previousFilter != null)
          {
            valuesHandle(previousFilter, (PdfRenderingGraphicsState)(graphicsState.Peek()), parentManager, false);
            previousFilter = null;
          }
        }
        ListSelection();
      }

      else if (op == PdfContentStreamOperatorType.B)
      {
        if (firstSession)
        {
          // B fills and strokes with the non-zero rule; B* uses even-odd.
          captionID(firstVariable, (PdfRenderingGraphicsState)(graphicsState.Peek()), PdfFillMode.NonZeroWindingRule, false);

          if (previousFilter != null)
          {
            valuesHandle(previousFilter, (PdfRenderingGraphicsState)(graphicsState.Peek()), parentManager, false);
            previousFilter = null;
          }
        }
        ListSelection();
      }

      else if ((int)op == (int)PdfContentStreamOperatorType.B_)
      {
        if (firstSession)
        {
          captionID(firstVariable, (PdfRenderingGraphicsState)(graphicsState.Peek()), PdfFillMode.EvenOddRule, false);

          if (previousFilter != null)
          {
            valuesHandle(previousFilter, (PdfRenderingGraphicsState)(graphicsState.Peek()), parentManager, false);
            previousFilter = null;
          }
        }
        ListSelection();
      }

      else if (op == PdfContentStreamOperatorType.b)
      {
        if (firstSession)
        {
          // b and b* close the subpath before filling and stroking.
          firstVariable.SearchBookmark();
          captionID(firstVariable, (PdfRenderingGraphicsState)(graphicsState.Peek()), PdfFillMode.NonZeroWindingRule, false);

          if (previousFilter != null)
          {
            valuesHandle(previousFilter, (PdfRenderingGraphicsState)(graphicsState.Peek()), parentManager, false);
            previousFilter = null;
          }
        }
        ListSelection();
      }

      else if ((int)op == (int)PdfContentStreamOperatorType.b_)
      {
        if (firstSession)
        {
          firstVariable.SearchBookmark();
          captionID(firstVariable, (PdfRenderingGraphicsState)(graphicsState.Peek()), PdfFillMode.EvenOddRule, false);

          if (previousFilter != null)
          {
            valuesHandle(previousFilter, (PdfRenderingGraphicsState)(graphicsState.Peek()), parentManager, false);
            previousFilter = null;
          }
        }
        ListSelection();
      }

      else if (op == PdfContentStreamOperatorType.W)
      {
        // Marks the current path as the pending clip unless it has exactly two points and its
        // first operator code is 0; such a path is not used as a clip.
        if (firstVariable.PointsCount != 2 || firstVariable.Operators[firstVariable.OperatorsStart] != 0)
        {
          previousFilter = firstVariable;
          parentManager = PdfFillMode.NonZeroWindingRule;
        }
      }

      else if ((int)op == (int)PdfContentStreamOperatorType.W_)
      {
        if (firstVariable.PointsCount != 2 || firstVariable.Operators[firstVariable.OperatorsStart] != 0)
        {
          previousFilter = firstVariable;
          parentManager = PdfFillMode.EvenOddRule;
        }
      }

      else if ((int)op == (int)PdfContentStreamOperatorType.sh)
      {
        // Paints the named shading over the current clip, using the current CTM because a shading
        // resource carries no PatternType.
        if (firstSession)
        {
          PdfCosName v = objectOperands[0] as PdfCosName;
          GraphicShading shading = this.HideActivity(graphicsState.Peek(), v);

          variableDisposed(shading, (PdfRenderingGraphicsState)(graphicsState.Peek()));
        }
      }

      else // xobjects and images
        if ((int)op == (int)PdfContentStreamOperatorType.Do)
      {
        // Hidden XObjects are skipped before the resource is even looked up.
        if (!firstSession)
          // ignore
          return;

        PdfCosName xobjectName = objectOperands[0] as PdfCosName;

        PdfCosObject xobject = (context as PdfContentStreamContainer).GetXObjectResource(xobjectName);
        if (xobject != null)
        {
          PdfCosStream xobjectStream = xobject as PdfCosStream;
          // A resource that is not a stream cannot be drawn; after the error handling nothing
          // further is done with it.
          if (xobjectStream == null)
          {
            switch (previousName)
            {
            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
              // ThrowExceptionForAnyErrors throws. Every other listed mode records the error.
              throw new PdfInvalidDataException(TemplateDesigner.AllocateStore(2546) + xobjectName.Value + TemplateDesigner.AllocateStore(2563));

            case PdfRenderingErrorHandling.ThrowException:
            case PdfRenderingErrorHandling.IgnorePageContentErrors:
            case PdfRenderingErrorHandling.IgnoreAllErrors:
            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
              PdfRenderingError error1 = new PdfRenderingError(firstFilter, PdfRenderingErrorType.InvalidObjectType, TemplateDesigner.AllocateStore(2546) + xobjectName.Value + TemplateDesigner.AllocateStore(2563));
              variableSet.Add(error1);

              // Only IgnoreAllErrors rethrows here, so IgnorePageContentErrors records the problem
              // and continues, unlike operator errors.
              if (previousName == PdfRenderingErrorHandling.IgnoreAllErrors)
                throw new PdfInvalidDataException(error1.Message);
              break;
            }

            // continue anyway
          }
          else
          {
            // A missing or empty stream body is reported but processing continues to the subtype
            // check.
            if (xobjectStream.InternalStream == null || xobjectStream.InternalStream.Length == 0)
            {
              switch (previousName)
              {
              case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                throw new PdfInvalidDataException(TemplateDesigner.AllocateStore(2610) + xobjectName.Value);

              case PdfRenderingErrorHandling.ThrowException:
              case PdfRenderingErrorHandling.IgnorePageContentErrors:
              case PdfRenderingErrorHandling.IgnoreAllErrors:
              case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
              case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                PdfRenderingError error2 = new PdfRenderingError(firstFilter, PdfRenderingErrorType.MissingImageData, TemplateDesigner.AllocateStore(2610) + xobjectName.Value);
                variableSet.Add(error2);

                if (previousName == PdfRenderingErrorHandling.IgnoreAllErrors)
                  throw new PdfInvalidDataException(error2.Message);
                break;
              }
            }

            // A stream without a Subtype name is skipped silently.
            PdfCosName subtype = (xobjectStream as PdfCosDictionary)[PdfNames.Subtype] as PdfCosName;
            if (subtype == null)
              return;

            // Image XObjects are decoded and drawn, then return; reaching the switch below means
            // decoding gave no image or no image data.
            if (subtype.Value == TemplateDesigner.AllocateStore(2661))
            {
              PdfVisualImage img = PdfImageDecoder.Decode(xobjectStream, true, true, false, urlList);
              if (img != null)
              {
                if (img.ImageStream != null)
                {
                  // Image masks and ordinary images go to different delegates.
                  if (img.IsImageMask)
                  {
                    pathPosition(new GraphicImage(new ImageRenderingSurface(img, true)), (PdfRenderingGraphicsState)(graphicsState.Peek()));
                    return;
                  }
                  else
                  {
                    parentFont(new GraphicImage(new ImageRenderingSurface(img, false)), (PdfRenderingGraphicsState)(graphicsState.Peek()));
                    return;
                  }
                }
              }

              // After this error handling, the form subtype check below does not match, so the
              // method ends.
              switch (previousName)
              {
              case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                throw new PdfInvalidDataException(TemplateDesigner.AllocateStore(2674) + xobjectName.Value + TemplateDesigner.AllocateStore(2709));

              case PdfRenderingErrorHandling.ThrowException:
              case PdfRenderingErrorHandling.IgnorePageContentErrors:
              case PdfRenderingErrorHandling.IgnoreAllErrors:
              case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
              case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                PdfRenderingError error3 = new PdfRenderingError(firstFilter, PdfRenderingErrorType.MissingImageData, TemplateDesigner.AllocateStore(2674) + xobjectName.Value + TemplateDesigner.AllocateStore(2709));
                variableSet.Add(error3);

                if (previousName == PdfRenderingErrorHandling.IgnoreAllErrors)
                  throw new PdfInvalidDataException(error3.Message);
                break;
              }
            }

            // The form gets a temporary Parent entry pointing at the current container while
            // nextCaption draws it, and the entry is removed afterwards.
            if (subtype.Value == TemplateDesigner.AllocateStore(2752))
            {
              (xobjectStream as PdfCosDictionary)[PdfNames.Parent] = (context as PdfContentStreamContainer).ContentStreamContainer;

              nextCaption(xobjectStream, graphicsState.Peek() as PdfRenderingGraphicsState, false);
              (xobjectStream as PdfCosDictionary)[PdfNames.Parent] = null;
              return;
            }
          }
        }
        else
        {
          // The named XObject was not found among the resources; the mode table is the same as for
          // a non-stream resource.
          switch (previousName)
          {
          case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
            throw new PdfInvalidDataException(TemplateDesigner.AllocateStore(2546) + xobjectName.Value + TemplateDesigner.AllocateStore(2763));

          case PdfRenderingErrorHandling.ThrowException:
          case PdfRenderingErrorHandling.IgnorePageContentErrors:
          case PdfRenderingErrorHandling.IgnoreAllErrors:
          case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
          case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
            PdfRenderingError error = new PdfRenderingError(firstFilter, PdfRenderingErrorType.MissingObject, TemplateDesigner.AllocateStore(2546) + xobjectName.Value + TemplateDesigner.AllocateStore(2763));
            variableSet.Add(error);

            if (previousName == PdfRenderingErrorHandling.IgnoreAllErrors)
              throw new PdfInvalidDataException(error.Message);
            break;
          }
        }
      }

      // inline images
      else if (op == PdfContentStreamOperatorType.BI)
      {
        // The inline image is read whether or not the content is visible; only drawing and error
        // reporting depend on visibility.
        PdfVisualImage img = HandleInlineImage(context as PdfContentStreamContainer, null, true, urlList);
        if (firstSession)
        {
          if (img != null)
          {
            if (img.ImageStream != null)
            {
              if (img.IsImageMask)
              {
                pathPosition(new GraphicImage(new ImageRenderingSurface(img, true)), (PdfRenderingGraphicsState)(graphicsState.Peek()));
                return;
              }
              else
              {
                parentFont(new GraphicImage(new ImageRenderingSurface(img, false)), (PdfRenderingGraphicsState)(graphicsState.Peek()));
                return;
              }
            }
          }

          // Reached when the inline image could not be decoded or had no data, and only while
          // visible.
          switch (previousName)
          {
          case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
            throw new PdfInvalidDataException(TemplateDesigner.AllocateStore(2802));

          case PdfRenderingErrorHandling.ThrowException:
          case PdfRenderingErrorHandling.IgnorePageContentErrors:
          case PdfRenderingErrorHandling.IgnoreAllErrors:
          case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
          case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
            PdfRenderingError error = new PdfRenderingError(firstFilter, PdfRenderingErrorType.MissingImageData, TemplateDesigner.AllocateStore(2802));
            variableSet.Add(error);

            if (previousName == PdfRenderingErrorHandling.IgnoreAllErrors)
              throw new PdfInvalidDataException(error.Message);
            break;
          }
        }
      }


      // text operators

      else if (op == PdfContentStreamOperatorType.BT)
      {
        // Starts a text object: numbers it, and resets the text matrix, line matrix and
        // glyph-position matrix to identity.
        PdfRenderingGraphicsState gs = (PdfRenderingGraphicsState)(graphicsState.Peek());
        ++currentCancel;
        gs.ReducePage = currentCancel;
        gs.Tm = new PdfMatrix();
        // Tm and Tlm refer to the same matrix object here. Td, TD and T* translate Tlm in place
        // and then give Tm its own copy.
        gs.Tlm = gs.Tm;
        gs.PrintTeltanex = new PdfMatrix();
      }

      else if (op == PdfContentStreamOperatorType.ET)
      {
        // Glyph outlines collected in BuildControl are applied as a non-zero clip when the text
        // object ends, then cleared so they are not applied again.
        PdfRenderingGraphicsState gs = (PdfRenderingGraphicsState)(graphicsState.Peek());
        if (gs.BuildControl != null)
        {
          valuesHandle(gs.BuildControl, gs, PdfFillMode.NonZeroWindingRule, true);
          gs.BuildControl = null;
        }
      }

      // Tm
      else if (op == PdfContentStreamOperatorType.Tm)
      {
        // Tm sets both text matrices to the same object and starts the glyph-position matrix as a
        // separate copy that ProcessPane advances per glyph.
        PdfMatrix Tm = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
        PdfRenderingGraphicsState gs = (PdfRenderingGraphicsState)(graphicsState.Peek());
        gs.Tm = Tm;
        gs.Tlm = Tm;
        gs.PrintTeltanex = new PdfMatrix(Tm);
      }

      // Tr
      else if ((int)op == (int)PdfContentStreamOperatorType.Tr)
        graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)(int)doubleOperands[1];

      // Tz
      else if ((int)op == (int)PdfContentStreamOperatorType.Tz)
        graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100;

      // Ts
      else if ((int)op == (int)PdfContentStreamOperatorType.Ts)
        graphicsState.Peek().TextRise = doubleOperands[1];

      // Tc
      else if ((int)op == (int)PdfContentStreamOperatorType.Tc)
        graphicsState.Peek().CharacterSpacing = doubleOperands[1];

      // Tw
      else if ((int)op == (int)PdfContentStreamOperatorType.Tw)
        graphicsState.Peek().WordSpacing = doubleOperands[1];

      // TL
      else if ((int)op == (int)PdfContentStreamOperatorType.TL)
        graphicsState.Peek().TextLeading = doubleOperands[1];

      // Td
      else if ((int)op == (int)PdfContentStreamOperatorType.Td)
      {
        // Moves the line start by the operands and restarts both the text matrix and the glyph
        // position from the new line start.
        PdfRenderingGraphicsState gs = (PdfRenderingGraphicsState)(graphicsState.Peek());
        gs.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
        gs.Tm = new PdfMatrix(gs.Tlm);
        gs.PrintTeltanex = new PdfMatrix(gs.Tlm);
      }

      // TD
      else if ((int)op == (int)PdfContentStreamOperatorType.TD)
      {
        PdfRenderingGraphicsState gs = (PdfRenderingGraphicsState)(graphicsState.Peek());
        // Leading becomes the negated vertical offset. For example, TD 0 -14 sets TextLeading to
        // 14, so a later T* moves down 14 units.
        gs.TextLeading = -doubleOperands[2]; // same as TL, but also sets leading parameter

        gs.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
        gs.Tm = new PdfMatrix(gs.Tlm);
        gs.PrintTeltanex = new PdfMatrix(gs.Tlm);
      }

      // T*
      else if ((int)op == (int)PdfContentStreamOperatorType.T_)
      {
        PdfRenderingGraphicsState gs = (PdfRenderingGraphicsState)(graphicsState.Peek());
        // Moves to the next line by the current leading, downward for a positive leading.
        gs.Tlm.Translate(0, -gs.TextLeading);
        gs.Tm = new PdfMatrix(gs.Tlm);
        gs.PrintTeltanex = new PdfMatrix(gs.Tlm);
      }

      // Tf
      else if ((int)op == (int)PdfContentStreamOperatorType.Tf)
      {
        // The name is the font resource; the size comes from the numeric operand.
        PdfCosName fontName = objectOperands[0] as PdfCosName;
        double fontSize = doubleOperands[1];
        PdfRenderingGraphicsState gs = (PdfRenderingGraphicsState)(graphicsState.Peek());
        // Resolves or loads the font through the caches, and records the font dictionary on the
        // state.
        gs.ChangeIcon = this.CleanImage(gs, fontName);
        gs.FontSize = fontSize;
      }

      // Tj
      else if ((int)op == (int)PdfContentStreamOperatorType.Tj ||
               (int)op == (int)PdfContentStreamOperatorType.TJ)
      {
        // Both the single-string and array forms go through ToggleEmulator, which tells them apart
        // by operand type.
        if (firstSession)
          ToggleEmulator(objectOperands[0]);
      }

      // '
      else if (op == PdfContentStreamOperatorType.Quote)
      {
        if (firstSession)
        {
          // The ' operator moves to the next line like T* and then shows the string.
          PdfRenderingGraphicsState gs = (PdfRenderingGraphicsState)(graphicsState.Peek());
          gs.Tlm.Translate(0, -gs.TextLeading);
          gs.Tm = new PdfMatrix(gs.Tlm);
          gs.PrintTeltanex = new PdfMatrix(gs.Tlm);
          ToggleEmulator(objectOperands[0]);
        }
      }

      // "
      else if (op == PdfContentStreamOperatorType.DoubleQuote)
      {
        if (firstSession)
        {
          PdfRenderingGraphicsState gs = (PdfRenderingGraphicsState)(graphicsState.Peek());
          // The " operator takes word spacing from the first numeric operand and character spacing
          // from the second, then moves to the next line and shows the string.
          gs.WordSpacing = doubleOperands[1];
          gs.CharacterSpacing = doubleOperands[2];
          gs.Tlm.Translate(0, -gs.TextLeading);
          gs.Tm = new PdfMatrix(gs.Tlm);
          gs.PrintTeltanex = new PdfMatrix(gs.Tlm);
          ToggleEmulator(objectOperands[0]);
        }
      }

      else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
      {
        // invalid operator
        string msg = TemplateDesigner.AllocateStore(2887);

        // Reached only for operator codes that match no branch above and are not in the enum.
        // Throw modes throw at once. Ignore modes record the error and rethrow for
        // IgnorePageContentErrors and IgnoreAllErrors.
        switch (previousName)
        {
        case PdfRenderingErrorHandling.ThrowException:
        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
          throw new PdfInvalidPageContentException(msg);

        case PdfRenderingErrorHandling.IgnorePageContentErrors:
        case PdfRenderingErrorHandling.IgnoreAllErrors:
        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
          PdfRenderingError error = new PdfRenderingError(firstFilter, PdfRenderingErrorType.InvalidPageContentToken, msg);
          variableSet.Add(error);

          if (previousName == PdfRenderingErrorHandling.IgnoreAllErrors || previousName == PdfRenderingErrorHandling.IgnorePageContentErrors)
            throw new PdfInvalidPageContentException(msg);
          break;

        }
      }
    }

    /// <summary>
    /// Nothing needs finishing at end of parsing; drawing already happened operator by operator.
    /// </summary>
    public override void HandleEndParsing()
    {
    }

    #endregion

    #region Render operations.

    /// <summary>
    /// Applies an ExtGState dictionary onto the given state. Each numeric entry falls back to the
    /// state's current value, so absent keys leave it unchanged.
    /// </summary>
    private void ChangeEditor(PdfCosName firstFilter, PdfGraphicsState activeUrl)
    {
      // get graphics state dictionary for specified graphics state resource name
      PdfCosDictionary d = (context as PdfContentStreamContainer).GetGraphicsStateResource(firstFilter);
      if (d != null)
      {
        activeUrl.LineWidth = d.GetKeyValueAsNumber(PdfNames.LW, activeUrl.LineWidth);
        activeUrl.LineCap = (PdfLineCap)(int)d.GetKeyValueAsNumber(PdfNames.LC, (int)activeUrl.LineCap);
        activeUrl.LineJoin = (PdfLineJoin)(int)d.GetKeyValueAsNumber(PdfNames.LJ, (int)activeUrl.LineJoin);
        activeUrl.MiterLimit = d.GetKeyValueAsNumber(PdfNames.ML, activeUrl.MiterLimit);
        activeUrl.FillAlpha = d.GetKeyValueAsNumber(PdfNames.ca, activeUrl.FillAlpha);
        activeUrl.StrokeAlpha = d.GetKeyValueAsNumber(PdfNames.CA, activeUrl.StrokeAlpha);

        // A soft-mask dictionary builds a new soft mask. A name equal to the fixed string clears
        // it, and any other name leaves the current mask in place.
        PdfCosDictionary softMask = d[PdfNames.SMask] as PdfCosDictionary;
        if (softMask != null)
          (activeUrl as PdfRenderingGraphicsState).SortTextFile = GraphicSoftMask.ProcessSelection(softMask, propStoreList);
        else
        {
          PdfCosName maskName = d[PdfNames.SMask] as PdfCosName;
          if (maskName != null)
            if (maskName.Value == TemplateDesigner.AllocateStore(2960))
              (activeUrl as PdfRenderingGraphicsState).SortTextFile = null;
        }

        // Called whether or not the soft mask changed.
        captionHeader(activeUrl as PdfRenderingGraphicsState);

        // Any blend-mode problem, such as an unknown name, a non-name value or an empty string, is
        // swallowed; the blend mode keeps its old value and parentUrl is not called.
        try
        {
          string blendModeValue = d.GetKeyValueAsString(PdfNames.BM, TemplateDesigner.AllocateStore(2971));
          // One specific value is replaced by the default before parsing.
          if (blendModeValue == TemplateDesigner.AllocateStore(2986))
            blendModeValue = TemplateDesigner.AllocateStore(2971);
          // The first character is dropped and the rest is matched to PdfBlendMode ignoring case.
          activeUrl.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendModeValue.Substring(1), true);
          parentUrl(activeUrl as PdfRenderingGraphicsState);
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// Looks up the shading resource by name and builds it; a missing resource yields null.
    /// </summary>
    private GraphicShading HideActivity(PdfGraphicsState firstFilter, PdfCosName activeUrl)
    {
      PdfCosDictionary shadingDict = (context as PdfContentStreamContainer).GetShadingResource(activeUrl);

      return HideActivity(firstFilter, shadingDict);
    }


    /// <summary>
    /// Builds a shading from either a shading dictionary or a shading pattern dictionary, and sets
    /// the matrix it is drawn with. Returns null for a null input, a pattern without a Shading
    /// dictionary, or when IncreaseCondition gives null.
    /// </summary>
    private GraphicShading HideActivity(PdfGraphicsState firstFilter, PdfCosDictionary activeUrl)
    {
      GraphicShading shading = null;

      PdfMatrix matrix = null;

      if (activeUrl != null)
      {
        // A PatternType entry marks a pattern dictionary: its Matrix is read and the real shading
        // is its Shading subdictionary.
        if (activeUrl[PdfNames.PatternType] != null)
        {
          PdfCosArray matrixArray = activeUrl[PdfNames.Matrix] as PdfCosArray;
          if (matrixArray != null)
          {
            double[] matrixValues = StreamLayout.AllocateStore(matrixArray);
            // Fewer than six numbers leaves the pattern matrix unset, as if absent.
            if (matrixValues != null && matrixValues.Length >= 6)
              matrix = new PdfMatrix(matrixValues[0], matrixValues[1], matrixValues[2], matrixValues[3], matrixValues[4], matrixValues[5]);
          }

          activeUrl = activeUrl[PdfNames.Shading] as PdfCosDictionary;
        }

        if (activeUrl != null)
          shading = GraphicShading.IncreaseCondition(activeUrl, propStoreList);
      }

      if (shading != null)
      {
        // A pattern matrix sets both Matrix and CTM to the same object and ignores the current
        // CTM. Otherwise, as for sh, Matrix is identity and CTM is a copy of the current CTM.
        if (matrix != null)
        {
          shading.Matrix = matrix;
          shading.CTM = matrix;
        }
        else
        {
          shading.Matrix = new PdfMatrix();
          shading.CTM = new PdfMatrix(firstFilter.CTM);
        }
      }

      return shading;
    }

    /// <summary>
    /// Returns the font for a Tf resource name: it finds the font dictionary, or substitutes a
    /// synthetic one, and then reuses a cached font or builds one by subtype. It may return null,
    /// in which case later text showing is skipped.
    /// </summary>
    private PluginAttribute CleanImage(PdfGraphicsState firstFilter, PdfCosName activeUrl)
    {
      PluginAttribute font = null;
      // Name-based key, so the same resource name resolves to the same font object for the life of
      // this instance.
      string key = TemplateDesigner.AllocateStore(3093) + activeUrl.Value; // fonts are cached by resource name
      long objectNumber = 0;

      PdfCosDictionary fontDictionary = (context as PdfContentStreamContainer).GetFontResource(activeUrl);
      // A missing font resource is recorded; only ThrowExceptionForAnyErrors and IgnoreAllErrors
      // throw.
      if (fontDictionary == null)
      {
        // representative object not found
        string msg = TemplateDesigner.AllocateStore(3098) + activeUrl.Value + TemplateDesigner.AllocateStore(3109);
        switch (previousName)
        {
        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
          throw new PdfInvalidPageContentException(msg);

        case PdfRenderingErrorHandling.ThrowException:
        case PdfRenderingErrorHandling.IgnorePageContentErrors:
        case PdfRenderingErrorHandling.IgnoreAllErrors:
        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
          PdfRenderingError error = new PdfRenderingError(this.firstFilter, PdfRenderingErrorType.MissingObject, msg);
          variableSet.Add(error);

          if (previousName == PdfRenderingErrorHandling.IgnoreAllErrors)
            throw new PdfInvalidPageContentException(msg);
          break;
        }

        // continue anyway
        fontDictionary = new PdfCosDictionaryContainer();
        // Fallback dictionary: a Type1 font with WinAnsi encoding and a fixed base font name. It
        // has no object number, so it is cached only by name.
        fontDictionary[PdfNames.Type] = PdfNames.Font;
        fontDictionary[PdfNames.Subtype] = PdfNames.Type1;
        fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
        fontDictionary[PdfNames.BaseFont] = new PdfCosName(TemplateDesigner.AllocateStore(3142));
      }
      else
      {
        PdfCosDictionaryContainer container = fontDictionary as PdfCosDictionaryContainer;
        if (container != null)
        {
          // Only container-backed dictionaries have an original object number; for any other
          // dictionary it stays 0 and the shared cache is not used.
          objectNumber = container.OriginalObjectNumber;
        }
      }

      // Set before the cache lookup so the state always points at the current dictionary, even for
      // a cached font.
      firstFilter.FontDictionary = fontDictionary;

      // The name cache is checked first, then the shared object-number cache, and only then is a
      // font built.
      if (firstContainer.ContainsKey(key))
        font = (PluginAttribute)firstContainer[key];
      // try to pick up font from the cache based on the original font dictionary object number
      else if (objectNumber != 0 && messageDisposed.ContainsKey(objectNumber))
        font = (PluginAttribute)messageDisposed[objectNumber];
      else
      {
        // get font subtype
        PdfCosName subtype = fontDictionary[PdfNames.Subtype] as PdfCosName;
        PdfCosObject descendantFonts = fontDictionary[PdfNames.DescendantFonts];
        PdfCosObject charProcs = fontDictionary[PdfNames.CharProcs];

        if (subtype != null)
        {
          // The first subtype compared uses the builder also chosen when DescendantFonts is
          // present. The last compared uses the builder also chosen when CharProcs is present, and
          // every other subtype uses SplitToolbox.
          if (subtype.Value == TemplateDesigner.AllocateStore(3163))
            font = MenuDictionary.AllocateStore(fontDictionary, previousHandler);
          else if (subtype.Value == TemplateDesigner.AllocateStore(3176))
            font = MenuDictionary.SplitToolbox(fontDictionary, previousHandler);
          else if (subtype.Value == TemplateDesigner.AllocateStore(3189))
            font = MenuDictionary.SplitToolbox(fontDictionary, previousHandler);
          else if (subtype.Value == TemplateDesigner.AllocateStore(3206))
            font = MenuDictionary.SplitToolbox(fontDictionary, previousHandler);
          else if (subtype.Value == TemplateDesigner.AllocateStore(3225))
            font = MenuDictionary.ProcessSelection(fontDictionary);
          else
            font = MenuDictionary.SplitToolbox(fontDictionary, previousHandler);
        }
        else
        {
          // Without a Subtype, CharProcs selects ProcessSelection, DescendantFonts selects
          // AllocateStore, and anything else falls back to SplitToolbox.
          if (charProcs != null)
            font = MenuDictionary.ProcessSelection(fontDictionary);
          else if (descendantFonts != null)
            font = MenuDictionary.AllocateStore(fontDictionary, previousHandler);
          else
            font = MenuDictionary.SplitToolbox(fontDictionary, previousHandler);
        }

        // A null result is not cached, so the next Tf with that name tries again.
        if (font != null)
        {
          firstContainer[key] = font;

          if (objectNumber != 0)
            messageDisposed[objectNumber] = font;
        }
      }

      return font;
    }

    /// <summary>
    /// Shows one Tj/TJ operand: it lays out the glyphs into the state's CloneDirectory list and
    /// then hands the whole run to versionCollection at once.
    /// </summary>
    private void ToggleEmulator(PdfCosObject firstFilter)
    {
      // render glyphs
      PdfRenderingGraphicsState gs = (PdfRenderingGraphicsState)(graphicsState.Peek());

      // Without a font nothing is shown and nothing is passed on.
      if (gs.ChangeIcon == null)
        return; // error

      // A fresh list per operand; ProcessPane treats an empty list as the first glyph of the run.
      gs.CloneDirectory = new List<GlyphDisplayContext>();

      if (firstFilter.Type == PdfCosObjectType.Array)
      {
        PdfCosArray array = firstFilter as PdfCosArray;
        for (int i = 0; i < array.Length; ++i)
        {
          // Strings are shown and numbers shift the position by -n/1000 of the font size. For
          // example, 250 at size 12 gives -3, moving a horizontal run back 3 units before
          // horizontal scaling.
          if (array[i].Type == PdfCosObjectType.String)
            RegisterQueue(gs, array[i] as PdfCosString);
          else if (array[i].Type == PdfCosObjectType.Number) // adjust position
            DeploySelection(gs, -((PdfCosNumber)array[i]).Value * gs.FontSize * 0.001);
        }
      }
      else if (firstFilter.Type == PdfCosObjectType.String)
      {
        PdfCosString text = firstFilter as PdfCosString;
        RegisterQueue(gs, text);
      }

      // Called even when the operand was neither an array nor a string, with an empty glyph list.
      versionCollection (gs);

      // clean up 
      firstVariable.UncheckAddin();
    }

    /// <summary>
    /// Walks the string's bytes code by code, with the font deciding how many bytes each code
    /// takes. Each code that maps to a font index is drawn and advanced by ProcessPane.
    /// </summary>
    private void RegisterQueue(PdfRenderingGraphicsState firstFilter, PdfCosString activeUrl)
    {
      byte[] buffer = activeUrl.BinaryValue;

      int bytesProcessed = 0;
      int glyphIndex = 0;
      int bytesInSlot = 0;
      int fontIndex = -1;

      // render glyph for each code in text

      while (bytesProcessed < buffer.Length)
      {
        // get font index for next character code and next character code from buffer, measure width and render or draw glyph
        glyphIndex = firstFilter.ChangeIcon.DisableTextFile.BatchBuildSolution(buffer, bytesProcessed, out bytesInSlot);
        // A negative font index means the code has no glyph; no position is stored and no advance
        // is applied, though word spacing may still be.
        fontIndex = firstFilter.ChangeIcon.DisableTextFile.UnregisterDeployment(glyphIndex);

        if (fontIndex >= 0)
          ProcessPane(firstFilter, fontIndex);

        // Word spacing applies only to a single-byte code 32, after its glyph advance; a two-byte
        // code whose value is 32 gets none.
        if (glyphIndex == 32 && bytesInSlot == 1) // space
          DeploySelection(firstFilter, firstFilter.WordSpacing);

        // next glyph
        bytesProcessed += bytesInSlot;
      }
    }

    /// <summary>
    /// Moves the glyph position along the writing direction. Horizontal moves are scaled by
    /// HorizontalScaling, while vertical moves use the value as given.
    /// </summary>
    private void DeploySelection(PdfRenderingGraphicsState firstFilter, double activeUrl)
    {
      if (firstFilter.ChangeIcon.SaveDisk) // horizontal
        firstFilter.PrintTeltanex.Translate(activeUrl * firstFilter.HorizontalScaling, 0);
      else // vertical
        firstFilter.PrintTeltanex.Translate(0, activeUrl);
    }

    /// <summary>
    /// Places one glyph: it builds the glyph's rendering matrix, records its position and outline
    /// in the current run, and advances the glyph position by its width plus character spacing.
    /// </summary>
    private void ProcessPane(PdfRenderingGraphicsState firstFilter, int activeUrl)
    {
      // Font size and horizontal scaling on x, font size on y, and rise as the y offset. For
      // example, size 10, scaling 0.5 and rise 2 give [5 0 0 10 0 2].
      PdfMatrix fontMatrix = new PdfMatrix(firstFilter.FontSize * firstFilter.HorizontalScaling, 0, 0, firstFilter.FontSize, 0, firstFilter.TextRise);

      int glyphIndex = firstFilter.ChangeIcon.CheckAssembly(activeUrl);

      PdfMatrix savedCTM = null;
      PdfMatrix CTM;

      // For vertical fonts the position is saved, then shifted back by metrics 3 and 4 scaled by
      // size/1000. The saved copy is restored before the vertical advance below.
      if (!firstFilter.ChangeIcon.SaveDisk)
      {
        // opentype vertical text metrics (hence this code is here)
        savedCTM = new PdfMatrix(firstFilter.PrintTeltanex);

        firstFilter.ChangeIcon.ExitCommand(activeUrl, previousManager); //  PDF 32000-1:2008 9.4.4 NOTE 2 Vertical metrics in Type 2 (Type1Wrap) fonts are defaulted. We still need to take them into account..
        double leftSideBearing = previousManager[3];
        double linearAdvanceWidth = previousManager[4];

        double YOffset = leftSideBearing * 0.001;
        double XOffset = linearAdvanceWidth * 0.001;

        double x = YOffset * firstFilter.FontSize;
        double y = XOffset * firstFilter.FontSize;
        firstFilter.PrintTeltanex.Translate(-x, -y);
      }

      // Glyph rendering matrix: the current glyph position combined with the font matrix; its
      // translation is where the glyph is drawn.
      CTM = new PdfMatrix(firstFilter.PrintTeltanex);
      CTM.Multiply(fontMatrix);

      // The first glyph of a run fixes BuildView, the run's matrix without translation.
      if (firstFilter.CloneDirectory.Count == 0)
      {
        // text rendering matrix of the first glyph, without translation
        firstFilter.BuildView = new PdfMatrix(CTM);
        firstFilter.BuildView.TX = 0;
        firstFilter.BuildView.TY = 0;
      }

      // store glyph position
      GlyphDisplayContext glyphPosition = new GlyphDisplayContext();
      glyphPosition.GlyphIndex = glyphIndex;
      glyphPosition.X = CTM.TX;
      glyphPosition.Y = CTM.TY;

      firstFilter.CloneDirectory.Add(glyphPosition);

      // Fills the metrics buffer for this glyph; index 2 is the width in thousandths of the font
      // size.
      bool glyphValid = firstFilter.ChangeIcon.SearchSolution(activeUrl, previousManager);
      double glyphWidth = previousManager[2]; // glyph width

      GlyphDefinition g;
      // Outlines are built only when the font's FormatPane differs from CommandTree.propStoreList;
      // otherwise only the position is stored.
      if (firstFilter.ChangeIcon.DisconnectEditor.SortProject.FormatPane != CommandTree.propStoreList)
      {
        // A space code mapped to glyph 0 in a font with one specific SearchBookmark value gets no
        // outline.
        if (!(activeUrl == 32 && glyphIndex == 0 && firstFilter.ChangeIcon.DisableTextFile.SearchBookmark == TemplateDesigner.AllocateStore(3238)))
        {
          // Fonts with one specific base font name get a zero width for outline building only; the
          // advance below still uses the buffer value.
          if (firstFilter.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == TemplateDesigner.AllocateStore(3271))
            glyphWidth = 0; // no width for invisible character

          // firstVariable is reset because it is reused as the scratch path that JoinServer fills
          // with the outline.
          firstVariable.UncheckAddin();

          g = firstFilter.ChangeIcon.DisconnectEditor.SortProject.JoinServer(glyphIndex, firstFilter.ChangeIcon, glyphWidth, firstVariable);

          glyphPosition.VectorGlyph = g;
        }
      }
     

      // advance the text position

      if (firstFilter.ChangeIcon.SaveDisk) // horizontal
      {
        // Horizontal advance is (width/1000 × size + character spacing) × scaling. For example,
        // width 500, size 12, spacing 0 and scaling 1 move 6 units.
        double m = ((double)previousManager[2] * 0.001 * firstFilter.FontSize + firstFilter.CharacterSpacing) * firstFilter.HorizontalScaling;
        firstFilter.PrintTeltanex.Translate(m, 0);
      }
      else
      {
        // opentype vertical text metrics (hence this code is here)
        firstFilter.ChangeIcon.ExitCommand(activeUrl, previousManager); //  PDF 32000-1:2008 9.4.4 NOTE 2 Vertical metrics in Type 2 (Type1Wrap) fonts are defaulted. We still need to take them into account..
        // Vertical fonts reread their metrics, restore the position saved before the offset, and
        // move along y by width/1000 × size + character spacing, without horizontal scaling.
        double advance = (double)previousManager[2] * 0.001 * firstFilter.FontSize + firstFilter.CharacterSpacing;
        firstFilter.PrintTeltanex = savedCTM;
        firstFilter.PrintTeltanex.Translate(0, advance);
      }
    }

    /// <summary>
    /// Decides whether a marked-content properties dictionary is visible for the given target. It
    /// handles a single group directly and a membership dictionary by combining its groups under
    /// the policy. Any other type, or no optional-content dictionary at all, counts as visible.
    /// </summary>
    internal bool DeleteServer(PdfCosDictionary firstFilter, PdfLayerRenderTarget activeUrl)
    {
      bool visible = true;

      if (namesPosition != null) // optional content groups available
      {
        string type = firstFilter.GetKeyValueAsString(PdfNames.Type, "");
        if (type == TemplateDesigner.AllocateStore(3286))
          visible = CleanPlugin(firstFilter, activeUrl);
        else if (type == TemplateDesigner.AllocateStore(3295))
        {
          // OCGs may be a single group dictionary instead of an array; it is wrapped so both forms
          // go through the same loop.
          PdfCosArray ocgs = firstFilter[PdfNames.OCGs] as PdfCosArray;
          if (ocgs == null)
          {
            PdfCosDictionary ocg = firstFilter[PdfNames.OCGs] as PdfCosDictionary;
            if (ocg != null)
            {
              ocgs = new PdfCosArray();
              ocgs.Add(ocg);
            }
          }

          if (ocgs != null)
          {
            bool[] visible1 = new bool[ocgs.Length];

            for (int i = 0; i < ocgs.Length; ++i)
              visible1[i] = CleanPlugin(ocgs[i] as PdfCosDictionary, activeUrl);

            // The policy defaults to the "any visible" case. An unrecognised policy leaves
            // visibility true.
            string p = firstFilter.GetKeyValueAsString(PdfNames.P, TemplateDesigner.AllocateStore(3306));
            // The four policies are: all visible, any visible, none visible, and not all visible.
            // For groups [true, false] they give false, true, false and true. An empty OCGs array
            // gives true, false, true and false.
            if (p == TemplateDesigner.AllocateStore(3319))
            {
              visible = true;
              for (int i = 0; i < visible1.Length; ++i)
                visible &= visible1[i];
            }
            else if (p == TemplateDesigner.AllocateStore(3306))
            {
              visible = false;
              for (int i = 0; i < visible1.Length; ++i)
                visible |= visible1[i];
            }
            else if (p == TemplateDesigner.AllocateStore(3332))
            {
              visible = false;
              for (int i = 0; i < visible1.Length; ++i)
                visible |= visible1[i];

              visible = !visible;
            }
            else if (p == TemplateDesigner.AllocateStore(3347))
            {
              visible = true;
              for (int i = 0; i < visible1.Length; ++i)
                visible &= visible1[i];

              visible = !visible;
            }
          }
        }
      }

      return visible;
    }

    /// <summary>
    /// Visibility of one optional-content group for the target. The view state is the base, the
    /// Usage View entry overrides it, and for Print or Export the matching Usage entry overrides
    /// again. A state value that matches neither fixed string changes nothing.
    /// </summary>
    private bool CleanPlugin(PdfCosDictionary firstFilter, PdfLayerRenderTarget activeUrl)
    {
      if (activeUrl == PdfLayerRenderTarget.Anyway)
        return true; // for renderer - we don't have to exclude optional content

      // Default visibility is true only when the custom ViewState key equals the "on" string; a
      // missing key means hidden.
      bool visible = firstFilter.GetKeyValueAsString(PdfCustomNames.ViewState, "") == TemplateDesigner.AllocateStore(3362); // default visibility
      PdfCosDictionary usage = firstFilter[PdfNames.Usage] as PdfCosDictionary;
      if (usage != null)
      {
        PdfCosDictionary view = usage[PdfNames.View] as PdfCosDictionary;
        if (view != null)
        {
          string viewState = view.GetKeyValueAsString(PdfNames.ViewState, "");
          if (viewState == TemplateDesigner.AllocateStore(3362))
            visible = true;
          else if (viewState == TemplateDesigner.AllocateStore(3369))
            visible = false;
        }

        // Print and Export are checked after View so their entries win. Any other target uses only
        // the View result.
        switch (activeUrl)
        {
        case PdfLayerRenderTarget.Print:
          PdfCosDictionary print = usage[PdfNames.Print] as PdfCosDictionary;
          if (print != null)
          {
            string printState = print.GetKeyValueAsString(PdfNames.PrintState, "");
            if (printState == TemplateDesigner.AllocateStore(3362))
              visible = true;
            else if (printState == TemplateDesigner.AllocateStore(3369))
              visible = false;
          }
          break;

        case PdfLayerRenderTarget.Export:
          PdfCosDictionary export = usage[PdfNames.Export] as PdfCosDictionary;
          if (export != null)
          {
            string exportState = export.GetKeyValueAsString(PdfNames.ExportState, "");
            if (exportState == TemplateDesigner.AllocateStore(3362))
              visible = true;
            else if (exportState == TemplateDesigner.AllocateStore(3369))
              visible = false;
          }
          break;
        }
      }

      return visible;
    }
    #endregion
  }
}
