/*
 * Interprets a page content stream one operator at a time for rendering. It keeps a stack of
 * rendering graphics states, builds the current path, and tracks pending clips, optional-content
 * visibility and text positioning. Drawing actions are passed to callback fields that its owner
 * assigns. HandleOperator is the single entry point: it updates the state on top of the stack and,
 * for painting, shading, image, XObject and text-showing operators, invokes the matching callback
 * only while the current visibility flag is true. States popped by restore are pooled for the next
 * save, and fonts are resolved through a per-parser name cache backed by a caller-supplied cache
 * keyed by object number. Errors are thrown, or appended to the caller's error list, or both,
 * depending on the error-handling mode.
 */
using System;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Imaging;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Rendering;
using MivaFen.Content;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace SeldaZo
{
 internal partial class NodeSet : PdfContentParser
 {
  /// <summary>
  /// Decoder context handed to every image decode in this class, for image XObjects and inline
  /// images alike.
  /// </summary>
  internal PdfImageDecoderContext SplitWindow { get => optionsLength; set => optionsLength = value; }
  /// <summary>
  /// Error-handling mode, set to IgnorePageContentErrors by both constructors; every error branch
  /// reads it to choose between throwing, recording, or recording and then throwing.
  /// </summary>
  internal PdfRenderingErrorHandling DisposeDrive { get => rootWrapper; set => rootWrapper = value; }
  /// <summary>
  /// Clip depth counter: 0 for the first constructor, the passed state's ClipDepth for the second,
  /// and not changed anywhere else in this class.
  /// </summary>
  internal int QuoteXmlFile { get => messagePosition; set => messagePosition = value; }
  /// <summary>
  /// Text-object counter; BT increments it and stamps the new value into the current state's
  /// OpenStore, so each text object gets its own number.
  /// </summary>
  internal int SelectEmulator { get => versionSet; set => versionSet = value; }

  # region Fields
  /// <summary>
  /// Page number written into every PdfRenderingError created here.
  /// </summary>
  private int dataPosition;
  /// <summary>
  /// Pool of states released by Q; FreeAssembly takes from it before allocating, so repeated q/Q
  /// pairs reuse objects.
  /// </summary>
  private Stack<PdfRenderingGraphicsState> activeNode;
  /// <summary>
  /// Caller-owned error list; errors are only appended to it here, never removed.
  /// </summary>
  private List<PdfRenderingError> previousVersion;
  private bool firstUserData;
  /// <summary>
  /// Mode value passed unchanged to soft mask and shading construction.
  /// </summary>
  private int syncObjectHeader;
  /// <summary>
  /// Optional content properties; when null, ExitMenu reports every marked-content sequence as
  /// visible.
  /// </summary>
  private PdfCosDictionary parentLock;
  /// <summary>
  /// Usage that decides layer visibility; None switches off all BDC, BMC and EMC tracking, so
  /// visibility then stays true.
  /// </summary>
  private PdfLayerRenderTarget queryCache;
  /// <summary>
  /// One entry per open BDC or BMC while tracking is on; EMC pops it and restores visibility from
  /// the new top.
  /// </summary>
  private Stack<bool> currentReason;
  /// <summary>
  /// Current visibility. While false, painting, shading, XObjects, inline images and text showing
  /// are skipped; it starts true.
  /// </summary>
  private bool pathSet;
  private string reasonHandle;
  /// <summary>
  /// Scratch buffer filled by font metric methods; ShowCondition reads slots 2, 3 and 4 after each
  /// fill, so values never survive from one glyph to the next.
  /// </summary>
  private double[] syncObjectList;
  /// <summary>
  /// Path under construction; path operators append to it and CleanReference resets it after each
  /// painting or n operator.
  /// </summary>
  private ExtensibleGraphicPath sessionToken;
  /// <summary>
  /// Pending clip set by W or W*; the next painting or n operator applies it after painting, then
  /// clears it, and Q discards it.
  /// </summary>
  private ExtensibleGraphicPath reasonPosition;
  /// <summary>
  /// Fill rule that goes with the pending clip.
  /// </summary>
  private PdfFillMode firstName;
  private int messagePosition;
  private int versionSet;
  protected PdfImageDecoderContext optionsLength;
  private PdfRenderingErrorHandling rootWrapper;
  /// <summary>
  /// Font substitution settings passed to font construction for all non-Type3 branches.
  /// </summary>
  internal PdfFontSubstitution queryInstance;
  /// <summary>
  /// The internal fields from here through rootContainer are delegates that this class only
  /// invokes. Each one must be assigned before parsing reaches an operator that calls it, because
  /// invoking an unassigned delegate throws. This one receives strokes from S and s.
  /// </summary>
  internal BitmapList lockList;
  /// <summary>
  /// Receives fills from f, F and f* together with their fill rule.
  /// </summary>
  internal DriveFactory propStoreLength;
  /// <summary>
  /// Receives fill-and-stroke from B, B*, b and b*.
  /// </summary>
  internal ConfigToken nextVersion;
  /// <summary>
  /// Applies a clip path with its fill rule; the last argument is false for W/W* clips and true for
  /// the text clip applied at ET.
  /// </summary>
  internal MenuItem windowSet;
  /// <summary>
  /// Invoked after q with the newly pushed state.
  /// </summary>
  internal DomainType optionsEnabled;
  /// <summary>
  /// Invoked after a successful Q with the state that has become current.
  /// </summary>
  internal AssistantFactory reasonSet;
  /// <summary>
  /// Receives the shading painted by sh.
  /// </summary>
  internal TreeNodeList versionInitialized;
  /// <summary>
  /// Invoked after gs has applied an ExtGState, whether or not it carried a soft mask.
  /// </summary>
  internal AssistantOptions syncObjectToken;
  /// <summary>
  /// Invoked only when the ExtGState's blend mode parsed without an exception.
  /// </summary>
  internal ProjectProvider parentFont;
  /// <summary>
  /// Receives non-mask images from both XObjects and inline images.
  /// </summary>
  internal MenuToken reasonID;
  /// <summary>
  /// Receives image masks from both XObjects and inline images.
  /// </summary>
  internal MenuToken nextFilter;
  /// <summary>
  /// Receives XObject streams of the non-image subtype while their Parent entry temporarily points
  /// at the current container.
  /// </summary>
  internal ConditionSerializer keywords;
  /// <summary>
  /// Receives tiling patterns, with true for stroke and false for fill.
  /// </summary>
  internal ProjectToken windowInitialized;
  /// <summary>
  /// Invoked once per text-showing operator, after all of its glyphs are placed.
  /// </summary>
  internal MenuProvider rootContainer;
  # endregion

  # region Caches
  private Dictionary<string, PdfColorSpace> rootQuery;
  /// <summary>
  /// Per-parser font cache keyed by a fixed prefix plus the font resource name; it is checked
  /// before the shared cache.
  /// </summary>
  private Dictionary<string, object> activeUserData;
  /// <summary>
  /// Shared font cache supplied by the caller and keyed by the font dictionary's object number, so
  /// other parsers given the same dictionary see fonts added here.
  /// </summary>
  private Dictionary<long, object> colorCollection;
  # endregion

  /// <summary>
  /// Builds a parser that starts from a fresh default rendering state. The base gets a null
  /// container plus the raw content bytes.
  /// </summary>
  internal NodeSet(
       Dictionary<long, object> fontCache,
       int pageNumber,
       List<PdfRenderingError> errors,
       byte[] content,
       ExtensibleGraphicPath path,
       PdfLayerRenderTarget layerTarget,
       PdfCosDictionary ocProperties,
       bool flag,
       int mode
       )
   : base((PdfContentStreamContainer)null, content)
  {
   reasonHandle = System.Guid.NewGuid().ToString();

   // Swaps the base class's initial state for a PdfRenderingGraphicsState, because later code
   // casts every stack entry to that type.
   PdfGraphicsState gs = this.graphicsState.Pop();
   this.graphicsState.Push(new PdfRenderingGraphicsState());

   // A caller-supplied path is reused after LoadMemory; otherwise a new one is made.
   if (path == null)
   {
    sessionToken = new ExtensibleGraphicPath();
   }
   else
   {
    sessionToken = path;
    sessionToken.LoadMemory();
   }

   rootQuery = new Dictionary<string, PdfColorSpace>();
   activeUserData = new Dictionary<string, object>();
   colorCollection = fontCache;
   syncObjectList = new double[64];

   messagePosition = 0;
   versionSet = 0;
   rootWrapper = PdfRenderingErrorHandling.IgnorePageContentErrors;

   this.dataPosition = pageNumber;
   this.previousVersion = errors;
   this.queryCache = layerTarget;
   this.parentLock = ocProperties;
   this.currentReason = new Stack<bool>();
   // Visibility starts true, so content outside any marked-content sequence is drawn.
   this.pathSet = true;
   this.firstUserData = flag;
   this.activeNode = new Stack<PdfRenderingGraphicsState>();
   this.syncObjectHeader = mode;

  }

  /// <summary>
  /// Same setup as the first constructor, but it starts from the given rendering state and carries
  /// over its clip and text counters.
  /// </summary>
  internal NodeSet(
          PdfRenderingGraphicsState state,
          Dictionary<long, object> fontCache,
          int pageNumber,
          List<PdfRenderingError> errors,
          byte[] content,
          ExtensibleGraphicPath path,
          PdfLayerRenderTarget layerTarget,
          PdfCosDictionary ocProperties,
          bool flag,
          int mode
          )
   : base((PdfContentStreamContainer)null, state, content)
  {
   // Must be assigned before FreeAssembly runs below, because FreeAssembly reads the pool's Count.
   this.activeNode = new Stack<PdfRenderingGraphicsState>();

   this.reasonHandle = System.Guid.NewGuid().ToString();


   PdfGraphicsState gs = this.graphicsState.Pop();
   // Pushes a pooled or new object filled from the passed state by UpdateFromGraphicsState, rather
   // than the passed object itself.
   this.graphicsState.Push(FreeAssembly(state));

   if (path == null)
   {
    sessionToken = new ExtensibleGraphicPath();
   }
   else
   {
    sessionToken = path;
    sessionToken.LoadMemory();
   }

   rootQuery = new Dictionary<string, PdfColorSpace>();
   activeUserData = new Dictionary<string, object>();
   colorCollection = fontCache;
   syncObjectList = new double[64];

   // Numbering continues from the passed state, so BT here yields OpenStore + 1.
   messagePosition = state.ClipDepth;
   versionSet = state.OpenStore;
   rootWrapper = PdfRenderingErrorHandling.IgnorePageContentErrors;

   this.dataPosition = pageNumber;
   this.previousVersion = errors;
   this.queryCache = layerTarget;
   this.parentLock = ocProperties;
   this.currentReason = new Stack<bool>();
   this.pathSet = true;
   this.firstUserData = flag;
   this.syncObjectHeader = mode;


  }

  /// <summary>
  /// Provides the state to push on q: the most recently pooled object if any, else a new one,
  /// filled from source in both cases.
  /// </summary>
  private PdfRenderingGraphicsState FreeAssembly(PdfRenderingGraphicsState source)
  {
   PdfRenderingGraphicsState t;

   if (this.activeNode.Count == 0)
   {
    t = new PdfRenderingGraphicsState();
   }
   else
   {
    t = this.activeNode.Pop();
   }
   t.UpdateFromGraphicsState(source);
   return t;

  }
  /// <summary>
  /// Ends the current path by dropping any pending clip and calling PrintToolbar on the path. Every
  /// painting operator and n call it, even when visibility skipped the painting.
  /// </summary>
  private void CleanReference()
  {
   reasonPosition = null;
   sessionToken.PrintToolbar();

  }
  /// <summary>
  /// Dispatches one operator. Numeric operands are read from index 1 onward; index 0 appears only
  /// in the invalid-operator message. Marked-content operators are handled first in their own
  /// chain. They match nothing in the second chain and, being defined enum values, also pass the
  /// final undefined-operator check untouched.
  /// </summary>
  public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
  {
   // On failed validation, ThrowException and ThrowExceptionForAnyErrors throw at once. Other
   // modes record the error; IgnorePageContentErrors and IgnoreAllErrors then throw the recorded
   // message, and the rest return without handling the operator.
   if (IsValidOperator(op, doubleOperands, objectOperands) == false)
   {
    string errorMessage = string.Format(ReferenceTable.CloseTeltanex(2199), op, doubleOperands[0], objectOperands.Count);
    if (rootWrapper == PdfRenderingErrorHandling.ThrowException || rootWrapper == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
    {
     throw new PdfInvalidPageContentException(errorMessage);
    }

    PdfRenderingError error = new PdfRenderingError(this.dataPosition, PdfRenderingErrorType.InvalidPageContentOperator, errorMessage);

    previousVersion.Add(error);

    if (rootWrapper == PdfRenderingErrorHandling.IgnorePageContentErrors || rootWrapper == PdfRenderingErrorHandling.IgnoreAllErrors)
    {
     throw new PdfInvalidPageContentException(error.Message);
    }
    return;
   }


   if (op == PdfContentStreamOperatorType.BDC)
   {
    if (this.queryCache != PdfLayerRenderTarget.None)
    {
     // Defaults to visible. Only a BDC with at least two operands, whose first name matches the
     // constant and whose second names an existing property resource, is evaluated by ExitMenu.
     bool disabled = true;

     if (objectOperands.Count > 1)
     {
      PdfCosName nm = objectOperands[0] as PdfCosName;

      if (nm != null)
      {
       if (nm.Value == ReferenceTable.CloseTeltanex(2409))
       {
        PdfCosName rnm = objectOperands[1] as PdfCosName;

        if (rnm != null)
        {
         PdfCosDictionary properites = (context as PdfContentStreamContainer).GetPropertyResource(rnm);

         if (properites != null)
         {
          disabled = ExitMenu(properites, this.queryCache);
         }

        }

       }

      }

     }

     // Combines with the enclosing visibility, so a visible layer nested inside a hidden one stays
     // hidden: outer false and inner true give false.
     this.pathSet = disabled && this.pathSet;
     this.currentReason.Push(this.pathSet);
    }


   }
   else if (op == PdfContentStreamOperatorType.BMC)
   {
    if (this.queryCache != PdfLayerRenderTarget.None)
    {
     // BMC has no layer of its own, so it pushes the enclosing visibility (true when none) and
     // leaves the current flag alone; the matching EMC then pops a balanced entry.
     bool disabled = this.currentReason.Count > 0 ? this.currentReason.Peek() : true;
     this.currentReason.Push(disabled);

    }

   }
   else if (op == PdfContentStreamOperatorType.EMC)
   {
    if (this.queryCache != PdfLayerRenderTarget.None)
    {
     // Guards against more EMC than BDC/BMC; the popped value itself is not used.
     if (this.currentReason.Count > 0)
     {
      bool t = this.currentReason.Pop();
     }

     this.pathSet = this.currentReason.Count > 0 ? this.currentReason.Peek() : true;
    }

   }

   if (op == PdfContentStreamOperatorType.q || op == PdfContentStreamOperatorType.qq)
   {
    // Push a copy of the current graphics state onto the graphics state stack.
    PdfGraphicsState gs = graphicsState.Peek();
    // The new top is filled from the current top, so later changes affect only this level until
    // the matching Q.
    graphicsState.Push(FreeAssembly(gs as PdfRenderingGraphicsState));

    this.optionsEnabled(graphicsState.Peek() as PdfRenderingGraphicsState);

   }
   else if (op == PdfContentStreamOperatorType.Q)
   {
    // A pending clip never survives a restore, not even when the restore fails.
    reasonPosition = null;

    // Pop the last graphics state off the graphics state stack.
    if (graphicsState.Count > 1)
    {
     // gs and gsd are the same object; the popped state goes into the pool for the next q.
     PdfGraphicsState gs = graphicsState.Peek();

     PdfGraphicsState gsd = graphicsState.Pop();
     this.activeNode.Push(gs as PdfRenderingGraphicsState);

     gs = graphicsState.Peek();

     this.reasonSet(gs as PdfRenderingGraphicsState);
    }
    else
    {
     // With only the base state left, nothing is popped, so the stack always keeps at least one
     // state; errors are handled as for invalid operators.
     if (rootWrapper == PdfRenderingErrorHandling.ThrowException || rootWrapper == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
     {
      throw new PdfInvalidPageContentException(ReferenceTable.CloseTeltanex(2416));
     }

     PdfRenderingError error = new PdfRenderingError(this.dataPosition, PdfRenderingErrorType.TooManyGraphicsStateRestores, ReferenceTable.CloseTeltanex(2416));

     previousVersion.Add(error);


     if (rootWrapper == PdfRenderingErrorHandling.IgnorePageContentErrors || rootWrapper == PdfRenderingErrorHandling.IgnoreAllErrors)
     {
      throw new PdfInvalidPageContentException(error.Message);
     }
     return;
    }



   }
   else if (op == PdfContentStreamOperatorType.gs)
   {
    // Applies the named ExtGState resource to the current state.
    PdfCosName gsnm = objectOperands[0] as PdfCosName;

    this.SearchMenu(gsnm, graphicsState.Peek());

   }
   else if (op == PdfContentStreamOperatorType.CS)
   {
    PdfCosName CSnm = objectOperands[0] as PdfCosName;

    this.LoadMenuItem(CSnm);


   }
   else if (op == PdfContentStreamOperatorType.cs)
   {
    PdfCosName csnm = objectOperands[0] as PdfCosName;

    this.UnregisterDomain(csnm);


   }
   else if (op == PdfContentStreamOperatorType.SC)
   {
    PdfGraphicsState gs = graphicsState.Peek();

    // The component count comes from the current stroke space: DeviceRGB copies operands 1 to 3.
    double[] strokeColor = new double[gs.StrokeColorSpace.ColorComponentCount];

    Array.Copy(doubleOperands, 1, strokeColor, 0, strokeColor.Length);

    gs.StrokeColor = strokeColor;


   }
   else if (op == PdfContentStreamOperatorType.SCN)
   {
    PdfGraphicsState gs = graphicsState.Peek();
    if (gs.StrokeColorSpace != null)
    {
     if (gs.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
     {
      // In a pattern space, object operand 0 names the pattern resource and also becomes the
      // stroke space ID.
      gs.StrokeColorSpaceID = objectOperands[0].ToString();


      PdfCosDictionary pattern = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
      if (pattern != null)
      {
       // PatternType defaults to 0, so a pattern without it is neither tiling (1) nor shading (2)
       // and only its ID is recorded.
       int type = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);

       if (type == 1)
       {
        int ptype = (int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);

        // PaintType defaults to 1. For 2, exactly four values are copied from operands 1 to 4, not
        // a count taken from a color space.
        if (ptype == 2)
        {
         double[] strokeColor = new double[4];

         Array.Copy(doubleOperands, 1, strokeColor, 0, strokeColor.Length);

         gs.StrokeColor = strokeColor;
        }

        this.windowInitialized(pattern, gs as PdfRenderingGraphicsState, true);
       }
       else if (type == 2)
       {
        (gs as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
        (gs as PdfRenderingGraphicsState).StrokePattern.Shading = this.RemoveDirectory(gs, pattern);
       }

      }
     }
     else
     {
      // A non-pattern space is handled exactly like SC.
      double[] strokeColor = new double[gs.StrokeColorSpace.ColorComponentCount];

      Array.Copy(doubleOperands, 1, strokeColor, 0, strokeColor.Length);

      gs.StrokeColor = strokeColor;
     }
    }

   }
   else if (op == PdfContentStreamOperatorType.sc)
   {
    PdfGraphicsState gs = graphicsState.Peek();

    double[] fillColor = new double[gs.FillColorSpace.ColorComponentCount];

    Array.Copy(doubleOperands, 1, fillColor, 0, fillColor.Length);

    gs.FillColor = fillColor;


   }
   else if (op == PdfContentStreamOperatorType.scn)
   {
    PdfGraphicsState gs = graphicsState.Peek();
    if (gs.FillColorSpace != null)
    {
     if (gs.FillColorSpace.Type == PdfColorSpaceType.Pattern)
     {
      gs.FillColorSpaceID = objectOperands[0].ToString();

      PdfCosDictionary pattern = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
      if (pattern != null)
      {
       int type = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);

       if (type == 1)
       {
        int ptype = (int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);

        if (ptype == 2)
        {
         double[] fillColor = new double[4];

         Array.Copy(doubleOperands, 1, fillColor, 0, fillColor.Length);

         gs.FillColor = fillColor;
        }

        this.windowInitialized(pattern, gs as PdfRenderingGraphicsState, false);
       }
       else if (type == 2)
       {
        (gs as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
        (gs as PdfRenderingGraphicsState).FillPattern.Shading = this.RemoveDirectory(gs, pattern);
       }

      }
     }
     else
     {
      double[] fillColor = new double[gs.FillColorSpace.ColorComponentCount];

      Array.Copy(doubleOperands, 1, fillColor, 0, fillColor.Length);

      gs.FillColor = fillColor;
     }
    }


   }
   else if (op == PdfContentStreamOperatorType.RG)
   {
    // Sets the stroke space to DeviceRGB first, so the count read next is that of the new space
    // (3), not the previous space's.
    this.LoadMenuItem(PdfNames.DeviceRGB);

    PdfGraphicsState gs = graphicsState.Peek();

    double[] strokeColor = new double[gs.StrokeColorSpace.ColorComponentCount];

    Array.Copy(doubleOperands, 1, strokeColor, 0, strokeColor.Length);

    gs.StrokeColor = strokeColor;


   }
   else if (op == PdfContentStreamOperatorType.rg)
   {
    this.UnregisterDomain(PdfNames.DeviceRGB);

    PdfGraphicsState gs = graphicsState.Peek();

    double[] fillColor = new double[gs.FillColorSpace.ColorComponentCount];

    Array.Copy(doubleOperands, 1, fillColor, 0, fillColor.Length);

    gs.FillColor = fillColor;


   }
   else if (op == PdfContentStreamOperatorType.K)
   {
    // After switching to DeviceCMYK the count is 4.
    this.LoadMenuItem(PdfNames.DeviceCMYK);

    PdfGraphicsState gs = graphicsState.Peek();

    double[] strokeColor = new double[gs.StrokeColorSpace.ColorComponentCount];

    Array.Copy(doubleOperands, 1, strokeColor, 0, strokeColor.Length);

    gs.StrokeColor = strokeColor;


   }
   else if (op == PdfContentStreamOperatorType.k)
   {
    this.UnregisterDomain(PdfNames.DeviceCMYK);

    PdfGraphicsState gs = graphicsState.Peek();

    double[] fillColor = new double[gs.FillColorSpace.ColorComponentCount];

    Array.Copy(doubleOperands, 1, fillColor, 0, fillColor.Length);

    gs.FillColor = fillColor;


   }
   else if (op == PdfContentStreamOperatorType.G)
   {
    // After switching to DeviceGray the count is 1.
    this.LoadMenuItem(PdfNames.DeviceGray);

    PdfGraphicsState gs = graphicsState.Peek();

    double[] strokeColor = new double[gs.StrokeColorSpace.ColorComponentCount];

    Array.Copy(doubleOperands, 1, strokeColor, 0, strokeColor.Length);

    gs.StrokeColor = strokeColor;


   }
   else if (op == PdfContentStreamOperatorType.g)
   {

    this.UnregisterDomain(PdfNames.DeviceGray);

    PdfGraphicsState gs = graphicsState.Peek();

    double[] fillColor = new double[gs.FillColorSpace.ColorComponentCount];

    Array.Copy(doubleOperands, 1, fillColor, 0, fillColor.Length);

    gs.FillColor = fillColor;


   }
   else if (op == PdfContentStreamOperatorType.cm)
   {
    // Operands 1 to 6 form the matrix, which is multiplied into the top state's CTM in place; it
    // lasts until the matching Q.
    PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);

    graphicsState.Peek().CTM.Multiply(matrix, false);


   }
   else if (op == PdfContentStreamOperatorType.m)
   {
    sessionToken.FormatTextFile(doubleOperands[1], doubleOperands[2]);

   }
   else if (op == PdfContentStreamOperatorType.l)
   {
    sessionToken.AttachFunction(doubleOperands[1], doubleOperands[2]);

   }
   else if (op == PdfContentStreamOperatorType.re)
   {
    // re with x=10, y=20, width=100, height=50 traces (10,20), (110,20), (110,70), (10,70), closes
    // the subpath, then calls DisposeTextFile at (10,20).
    double x = doubleOperands[1];
    double y = doubleOperands[2];
    double width = doubleOperands[3];
    double height = doubleOperands[4];

    sessionToken.FormatTextFile(x, y);
    sessionToken.AttachFunction(x + width, y);
    sessionToken.AttachFunction(x + width, y + height);
    sessionToken.AttachFunction(x, y + height);

    sessionToken.UnregisterBuilder();
    sessionToken.DisposeTextFile(x, y);


   }
   else if (op == PdfContentStreamOperatorType.c)
   {
    sessionToken.ShowBuilder(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);

   }
   else if (op == PdfContentStreamOperatorType.v)
   {
    sessionToken.ShowDisk(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);

   }
   else if (op == PdfContentStreamOperatorType.y)
   {
    sessionToken.AddProcess(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);

   }
   else if (op == PdfContentStreamOperatorType.h)
   {
    // s, b and b* make this same close call before painting.
    sessionToken.UnregisterBuilder();

   }
   else if (op == PdfContentStreamOperatorType.n)
   {
    // n paints nothing but still applies a pending clip, so a clip can take effect without
    // painting.
    if (reasonPosition != null)
    {
     this.windowSet(reasonPosition, (graphicsState.Peek() as PdfRenderingGraphicsState), firstName, false);
     reasonPosition = null;
    }

    this.CleanReference();


   }
   else if (op == PdfContentStreamOperatorType.w)
   {
    graphicsState.Peek().LineWidth = doubleOperands[1];


   }
   else if (op == PdfContentStreamOperatorType.j)
   {
    graphicsState.Peek().LineJoin = (PdfLineJoin)doubleOperands[1];


   }
   else if (op == PdfContentStreamOperatorType.J)
   {
    graphicsState.Peek().LineCap = (PdfLineCap)doubleOperands[1];


   }
   else if (op == PdfContentStreamOperatorType.d)
   {
    PdfGraphicsState gs = graphicsState.Peek();

    // The phase comes from numeric operand 1 and the dash array from object operand 0.
    gs.DashPhase = doubleOperands[1];
    gs.DashPattern = BuilderToken.CloseTeltanex(objectOperands[0] as PdfCosArray);


   }
   else if (op == PdfContentStreamOperatorType.S)
   {
    // When hidden, nothing is painted, and CleanReference drops a pending clip without applying
    // it.
    if (pathSet)
    {
     // The stroke is sent before the pending clip is applied, so that clip limits later drawing,
     // not this stroke.
     lockList(sessionToken, (graphicsState.Peek() as PdfRenderingGraphicsState), false);

     if (reasonPosition != null)
     {
      this.windowSet(reasonPosition, (graphicsState.Peek() as PdfRenderingGraphicsState), firstName, false);
      reasonPosition = null;
     }
    }

    this.CleanReference();

   }
   else if (op == PdfContentStreamOperatorType.s)
   {
    if (pathSet)
    {
     sessionToken.UnregisterBuilder();
     lockList(sessionToken, (graphicsState.Peek() as PdfRenderingGraphicsState), false);

     if (reasonPosition != null)
     {
      this.windowSet(reasonPosition, (graphicsState.Peek() as PdfRenderingGraphicsState), firstName, false);
      reasonPosition = null;
     }
    }

    this.CleanReference();


   }
   else if (op == PdfContentStreamOperatorType.f || op == PdfContentStreamOperatorType.F)
   {
    if (pathSet)
    {
     // f and F both use the nonzero winding rule.
     this.propStoreLength(sessionToken, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.NonZeroWindingNumber, false);

     if (reasonPosition != null)
     {
      this.windowSet(reasonPosition, (graphicsState.Peek() as PdfRenderingGraphicsState), firstName, false);
      reasonPosition = null;
     }
    }

    this.CleanReference();

   }
   else if (op == PdfContentStreamOperatorType.f_)
   {
    if (pathSet)
    {
     this.propStoreLength(sessionToken, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.EvenOdd, false);

     if (reasonPosition != null)
     {
      this.windowSet(reasonPosition, (graphicsState.Peek() as PdfRenderingGraphicsState), firstName, false);
      reasonPosition = null;
     }
    }

    this.CleanReference();

   }
   else if (op == PdfContentStreamOperatorType.b)
   {
    if (pathSet)
    {
     sessionToken.UnregisterBuilder();
     // b closes the path, then fills and strokes it with the nonzero rule.
     this.nextVersion(sessionToken, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.NonZeroWindingNumber, false);

     if (reasonPosition != null)
     {
      this.windowSet(reasonPosition, (graphicsState.Peek() as PdfRenderingGraphicsState), firstName, false);
      reasonPosition = null;
     }
    }

    this.CleanReference();

   }
   else if (op == PdfContentStreamOperatorType.b_)
   {
    if (pathSet)
    {
     sessionToken.UnregisterBuilder();
     this.nextVersion(sessionToken, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.EvenOdd, false);

     if (reasonPosition != null)
     {
      this.windowSet(reasonPosition, (graphicsState.Peek() as PdfRenderingGraphicsState), firstName, false);
      reasonPosition = null;
     }
    }

    this.CleanReference();

   }
   else if (op == PdfContentStreamOperatorType.B)
   {
    if (pathSet)
    {
     this.nextVersion(sessionToken, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.NonZeroWindingNumber, false);

     if (reasonPosition != null)
     {
      this.windowSet(reasonPosition, (graphicsState.Peek() as PdfRenderingGraphicsState), firstName, false);
      reasonPosition = null;
     }
    }

    this.CleanReference();

   }
   else if (op == PdfContentStreamOperatorType.B_)
   {
    if (pathSet)
    {
     this.nextVersion(sessionToken, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.EvenOdd, false);

     if (reasonPosition != null)
     {
      this.windowSet(reasonPosition, (graphicsState.Peek() as PdfRenderingGraphicsState), firstName, false);
      reasonPosition = null;
     }
    }

    this.CleanReference();

   }
   else if (op == PdfContentStreamOperatorType.W)
   {
    // A path whose PointsCount is 2 and whose first operator is a move is not taken as a clip, and
    // any earlier pending clip stays.
    if (sessionToken.PointsCount == 2)
    {
     if (sessionToken.Operators[sessionToken.OperatorsStart] == PdfGlyphProcessingType.Move)
     {
      return;
     }
    }

    // The clip refers to the same path object being built, so the painting operator that follows
    // sees the finished path.
    reasonPosition = sessionToken;
    firstName = PdfFillMode.NonZeroWindingNumber;

   }
   else if (op == PdfContentStreamOperatorType.W_)
   {
    if (sessionToken.PointsCount == 2)
    {
     if (sessionToken.Operators[sessionToken.OperatorsStart] == PdfGlyphProcessingType.Move)
     {
      return;
     }
    }

    reasonPosition = sessionToken;
    firstName = PdfFillMode.EvenOdd;

   }
   else if (op == PdfContentStreamOperatorType.sh)
   {
    // sh ignores the current path. Unless the resource has a PatternType entry, its shading gets
    // an identity matrix and a copy of the current CTM.
    if (pathSet)
    {
     PdfCosName shnm = objectOperands[0] as PdfCosName;
     GraphicShading shading = this.RemoveDirectory(graphicsState.Peek(), shnm);

     this.versionInitialized(shading, (graphicsState.Peek() as PdfRenderingGraphicsState));
    }

   }
   else if (op == PdfContentStreamOperatorType.Do)
   {
    // When hidden, the XObject is never looked up, so a missing resource raises no error.
    if (pathSet == false)
    {
     return;
    }

    PdfCosName xonm = objectOperands[0] as PdfCosName;

    PdfCosObject xo = (context as PdfContentStreamContainer).GetXObjectResource(xonm);

    if (xo != null)
    {
     PdfCosStream s = xo as PdfCosStream;

     // A resource that is not a stream: ThrowExceptionForAnyErrors throws; the listed modes record
     // it, IgnoreAllErrors then throws, and the others return.
     if (s == null)
     {
      switch (rootWrapper)
      {
       case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:

        throw new PdfInvalidDataException(ReferenceTable.CloseTeltanex(2546) + xonm.Value + ReferenceTable.CloseTeltanex(2563));

       case PdfRenderingErrorHandling.ThrowException:
       case PdfRenderingErrorHandling.IgnorePageContentErrors:
       case PdfRenderingErrorHandling.IgnoreAllErrors:
       case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
       case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
        {
         PdfRenderingError error = new PdfRenderingError(this.dataPosition, PdfRenderingErrorType.InvalidObjectType, ReferenceTable.CloseTeltanex(2546) + xonm.Value + ReferenceTable.CloseTeltanex(2563));

         previousVersion.Add(error);

         if (rootWrapper == PdfRenderingErrorHandling.IgnoreAllErrors)
         {
          throw new PdfInvalidDataException(error.Message);
         }
        }

        break;


      }

      return;
     }

     // Missing or empty stream data is recorded the same way, but nothing returns here, so
     // processing goes on to the subtype check.
     if (s.InternalStream == null || s.InternalStream.Length == 0) //stream data not present
     {
      switch (rootWrapper)
      {
       case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:

        throw new PdfInvalidDataException(ReferenceTable.CloseTeltanex(2610) + xonm.Value);

       case PdfRenderingErrorHandling.ThrowException:
       case PdfRenderingErrorHandling.IgnorePageContentErrors:
       case PdfRenderingErrorHandling.IgnoreAllErrors:
       case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
       case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
         PdfRenderingError error = new PdfRenderingError(this.dataPosition, PdfRenderingErrorType.MissingImageData, ReferenceTable.CloseTeltanex(2610) + xonm.Value);

         previousVersion.Add(error);

         if (rootWrapper == PdfRenderingErrorHandling.IgnoreAllErrors)
         {
          throw new PdfInvalidDataException(error.Message);
         }
         break;
      }


     }

     // An XObject with no Subtype name is skipped without any error.
     PdfCosName st = (s as PdfCosDictionary)[PdfNames.Subtype] as PdfCosName;
     if (st == null)
     {
      return;
     }

     if (st.Value == ReferenceTable.CloseTeltanex(2661))
     {
      // This branch decodes the stream as an image; masks and ordinary images go to different
      // callbacks.
      PdfVisualImage image = PdfImageDecoder.Decode(s, true, true, false, this.optionsLength);

      if (image != null)
      {
       if (image.ImageStream != null)
       {
        if (image.IsImageMask)
        {
         this.nextFilter(new GraphicImage(new ImageRenderingSurface(image, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
         return;
        }
        else
        {
         this.reasonID(new GraphicImage(new ImageRenderingSurface(image, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
         return;
        }
       }
      }

      // Reached when decoding gave no image or an image without a stream.
      switch (rootWrapper)
      {
       case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:

        throw new PdfInvalidDataException(ReferenceTable.CloseTeltanex(2674) + xonm.Value + ReferenceTable.CloseTeltanex(2709));

       case PdfRenderingErrorHandling.ThrowException:
       case PdfRenderingErrorHandling.IgnorePageContentErrors:
       case PdfRenderingErrorHandling.IgnoreAllErrors:
       case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
       case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
        {
         PdfRenderingError error = new PdfRenderingError(this.dataPosition, PdfRenderingErrorType.MissingImageData, ReferenceTable.CloseTeltanex(2674) + xonm.Value + ReferenceTable.CloseTeltanex(2709));

         previousVersion.Add(error);

         if (rootWrapper == PdfRenderingErrorHandling.IgnoreAllErrors)
         {
          throw new PdfInvalidDataException(error.Message);
         }
        }

        break;
      }

     }
     else if (st.Value == ReferenceTable.CloseTeltanex(2752))
     {
      (s as PdfCosDictionary)[PdfNames.Parent] = (context as PdfContentStreamContainer).ContentStreamContainer;

      // Parent is set only for the callback's duration and is cleared afterwards.
      this.keywords(s, graphicsState.Peek() as PdfRenderingGraphicsState, false);

      (s as PdfCosDictionary)[PdfNames.Parent] = null;
      return;
     }

    }
    else
    {

     // The named resource was not found.
     switch (rootWrapper)
     {
      case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:

       throw new PdfInvalidDataException(ReferenceTable.CloseTeltanex(2546) + xonm.Value + ReferenceTable.CloseTeltanex(2763));

      case PdfRenderingErrorHandling.ThrowException:
      case PdfRenderingErrorHandling.IgnorePageContentErrors:
      case PdfRenderingErrorHandling.IgnoreAllErrors:
      case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
      case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
       {
        PdfRenderingError error = new PdfRenderingError(this.dataPosition, PdfRenderingErrorType.MissingObject, ReferenceTable.CloseTeltanex(2546) + xonm.Value + ReferenceTable.CloseTeltanex(2763));

        previousVersion.Add(error);


        if (rootWrapper == PdfRenderingErrorHandling.IgnoreAllErrors)
        {
         throw new PdfInvalidDataException(error.Message);
        }
       }

       break;
     }

    }

   }
   else if (op == PdfContentStreamOperatorType.BI)
   {
    // Decoding happens before the visibility check, so a hidden inline image is still read; only
    // the callback is skipped.
    PdfVisualImage image = this.HandleInlineImage(context as PdfContentStreamContainer, (PdfCosDictionary)null, true, this.optionsLength);
    if (pathSet == false)
    {
     return;
    }

    if (image != null)
    {
     if (image.ImageStream != null)
     {
      if (image.IsImageMask)
      {
       this.nextFilter(new GraphicImage(new ImageRenderingSurface(image, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
       return;
      }
      else
      {
       this.reasonID(new GraphicImage(new ImageRenderingSurface(image, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
       return;
      }
     }
    }

    switch (rootWrapper)
    {
     case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:

      throw new PdfInvalidDataException(ReferenceTable.CloseTeltanex(2802));

     case PdfRenderingErrorHandling.ThrowException:
     case PdfRenderingErrorHandling.IgnorePageContentErrors:
     case PdfRenderingErrorHandling.IgnoreAllErrors:
     case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
     case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
      {
       PdfRenderingError error = new PdfRenderingError(this.dataPosition, PdfRenderingErrorType.MissingImageData, ReferenceTable.CloseTeltanex(2802));

       previousVersion.Add(error);


       if (rootWrapper == PdfRenderingErrorHandling.IgnoreAllErrors)
       {
        throw new PdfInvalidDataException(error.Message);
       }
      }

      break;
    }

   }
   else if (op == PdfContentStreamOperatorType.BT)
   {
    PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;

    // Starting from 0, the third BT on the page stamps OpenStore 3.
    this.versionSet++;
    gs.OpenStore = this.versionSet;

    gs.Tm = new PdfMatrix();
    // Tm and Tlm share one instance here. Td, TD and T* translate Tlm in place and then give Tm a
    // new copy, which ends the sharing.
    gs.Tlm = gs.Tm;
    // CleanSymbol is the glyph-placement matrix that each glyph advances; it is reset whenever the
    // line or text matrix changes.
    gs.CleanSymbol = new PdfMatrix();


   }
   else if (op == PdfContentStreamOperatorType.ET)
   {
    PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;

    if (gs.RebuildFunction != null)
    {
     // A pending text clip is applied with the nonzero rule and flag true when the text object
     // ends, then cleared.
     this.windowSet(gs.RebuildFunction, gs, PdfFillMode.NonZeroWindingNumber, true);

     gs.RebuildFunction = null;
    }


   }
   else if (op == PdfContentStreamOperatorType.Tm)
   {
    PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
    PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;

    gs.Tm = matrix;
    gs.Tlm = matrix;
    gs.CleanSymbol = new PdfMatrix(matrix);


   }
   else if (op == PdfContentStreamOperatorType.Tr)
   {
    graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)doubleOperands[1];


   }
   else if (op == PdfContentStreamOperatorType.Tz)
   {
    // Tz is a percentage: 100 gives 1.0 and 50 gives 0.5.
    graphicsState.Peek().HorizontalScaling = doubleOperands[1] /100.0;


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
    PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;

    gs.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
    gs.Tm = new PdfMatrix(gs.Tlm);
    gs.CleanSymbol = new PdfMatrix(gs.Tlm);


   }
   else if (op == PdfContentStreamOperatorType.TD)
   {
    PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;

    // TD 0 -14 sets the leading to 14, so a later T* moves down 14.
    gs.TextLeading = -doubleOperands[2];

    gs.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
    gs.Tm = new PdfMatrix(gs.Tlm);
    gs.CleanSymbol = new PdfMatrix(gs.Tlm);


   }
   else if (op == PdfContentStreamOperatorType.Tstar)
   {
    PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;

    gs.Tlm.Translate(0, -gs.TextLeading);
    gs.Tm = new PdfMatrix(gs.Tlm);
    gs.CleanSymbol = new PdfMatrix(gs.Tlm);


   }
   else if (op == PdfContentStreamOperatorType.Tf)
   {
    PdfCosName fname = objectOperands[0] as PdfCosName;
    double fontSize = doubleOperands[1];

    PdfRenderingGraphicsState gs = (graphicsState.Peek() as PdfRenderingGraphicsState);
    // A null result leaves no font, and UncheckQueue then ignores text until another Tf.
    gs.RegisterAddin = this.UncheckLine(gs, fname);
    gs.FontSize = fontSize;


   }
   else if (op == PdfContentStreamOperatorType.Tj || op == PdfContentStreamOperatorType.TJ)
   {
    // Hidden text is not processed at all, so the glyph matrix does not advance for it.
    if (pathSet == true)
    {
     UncheckQueue(objectOperands[0]);
    }


   }
   else if (op == PdfContentStreamOperatorType.Quote)
   {
    if (pathSet == true)
    {
     PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;

     // ' moves to the next line exactly as T* does, then shows the string.
     gs.Tlm.Translate(0, -gs.TextLeading);
     gs.Tm = new PdfMatrix(gs.Tlm);
     gs.CleanSymbol = new PdfMatrix(gs.Tlm);

     this.UncheckQueue(objectOperands[0]);
    }


   }
   else if (op == PdfContentStreamOperatorType.DoubleQuote)
   {
    if (pathSet == true)
    {
     PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;

     // " sets word spacing from operand 1 and character spacing from operand 2, then acts like '.
     gs.WordSpacing = doubleOperands[1];
     gs.CharacterSpacing = doubleOperands[2];

     gs.Tlm.Translate(0, -gs.TextLeading);
     gs.Tm = new PdfMatrix(gs.Tlm);
     gs.CleanSymbol = new PdfMatrix(gs.Tlm);

     this.UncheckQueue(objectOperands[0]);
    }


   }
   else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
   {

    string errorMessage = ReferenceTable.CloseTeltanex(2887);

    switch (rootWrapper)
    {
     case PdfRenderingErrorHandling.ThrowException:
     case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
      throw new PdfInvalidPageContentException(errorMessage);

     case PdfRenderingErrorHandling.IgnorePageContentErrors:
     case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
     case PdfRenderingErrorHandling.IgnoreAllErrors:
     case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
      {
       PdfRenderingError error = new PdfRenderingError(this.dataPosition, PdfRenderingErrorType.InvalidPageContentToken, errorMessage);

       previousVersion.Add(error);

       if (rootWrapper == PdfRenderingErrorHandling.IgnoreAllErrors || rootWrapper == PdfRenderingErrorHandling.IgnorePageContentErrors)
       {
        throw new PdfInvalidPageContentException(errorMessage);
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
  /// Applies an ExtGState resource to the given state; a missing resource changes nothing. Each
  /// numeric entry falls back to the state's current value, so absent keys leave those fields
  /// unchanged.
  /// </summary>
  private void SearchMenu(PdfCosName name, PdfGraphicsState state)
  {
   PdfCosDictionary gs = (context as PdfContentStreamContainer).GetGraphicsStateResource(name);

   if (gs != null)
   {
    state.LineWidth = gs.GetKeyValueAsNumber(PdfNames.LW, state.LineWidth);
    state.LineCap = (PdfLineCap)gs.GetKeyValueAsNumber(PdfNames.LC, (int)state.LineCap);
    state.LineJoin = (PdfLineJoin)gs.GetKeyValueAsNumber(PdfNames.LJ, (int)state.LineJoin);

    state.MiterLimit = gs.GetKeyValueAsNumber(PdfNames.ML, state.MiterLimit);
    state.FillAlpha = gs.GetKeyValueAsNumber(PdfNames.ca, state.FillAlpha);
    state.StrokeAlpha = gs.GetKeyValueAsNumber(PdfNames.CA, state.StrokeAlpha);


    // A dictionary SMask builds a soft mask; a name equal to the constant clears it; any other
    // value leaves the mask as it was.
    PdfCosDictionary smask = gs[PdfNames.SMask] as PdfCosDictionary;

    if (smask != null)
    {
     //soft mask dictionary
     (state as PdfRenderingGraphicsState).InsertStore = GraphicSoftMask.UncheckBookmark(smask, this.syncObjectHeader);
    }
    else
    {
     PdfCosName nm = gs[PdfNames.SMask] as PdfCosName;

     if (nm != null)
     {
      if (nm.Value == ReferenceTable.CloseTeltanex(2960))
      {
       //remove mask
       (state as PdfRenderingGraphicsState).InsertStore = null;
      }
     }
    }

    this.syncObjectToken(state as PdfRenderingGraphicsState);


    try
    {
     // An absent BM gives the default, and one value is remapped to the default. Substring(1)
     // drops the first character before the case-insensitive enum parse; any exception leaves
     // BlendMode unchanged and skips the parentFont callback.
     string bm = gs.GetKeyValueAsString(PdfNames.BM, ReferenceTable.CloseTeltanex(2971));
     if (bm == ReferenceTable.CloseTeltanex(2986))
     {
      bm = ReferenceTable.CloseTeltanex(2971);
     }

     state.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), bm.Substring(1), true);
     this.parentFont(state as PdfRenderingGraphicsState);
    }
    catch
    {
    }


   }

  }

  /// <summary>
  /// A name with no shading resource passes null on, which yields a null shading.
  /// </summary>
  private GraphicShading RemoveDirectory(PdfGraphicsState state, PdfCosName name)
  {
   PdfCosDictionary cs = (context as PdfContentStreamContainer).GetShadingResource(name);

   return this.RemoveDirectory(state, cs);
  }

  /// <summary>
  /// Takes a shading dictionary or a shading pattern dictionary. A pattern (one with PatternType)
  /// supplies its Matrix, which needs six numbers, and its inner Shading; both Matrix and CTM then
  /// become that matrix. Without a pattern matrix, Matrix is identity and CTM is a copy of the
  /// state's CTM; a missing source or inner shading returns null.
  /// </summary>
  private GraphicShading RemoveDirectory(PdfGraphicsState state, PdfCosDictionary source)
  {
   GraphicShading shading = null;
   PdfMatrix matrix = null;

   if (source != null)
   {
    if (source[PdfNames.PatternType] != null)
    {
     PdfCosArray mtArray = source[PdfNames.Matrix] as PdfCosArray;
     if (mtArray != null)
     {
      double[] m = BuilderToken.CloseTeltanex(mtArray);
      matrix = new PdfMatrix(m[0], m[1], m[2], m[3], m[4], m[5]);
     }

     source = source[PdfNames.Shading] as PdfCosDictionary;
    }


    if (source != null)
    {
     shading = GraphicShading.AddRegistry(source, this.syncObjectHeader);
    }
   }

   if (shading != null)
   {
    if (matrix != null)
    {
     shading.Matrix = matrix;
     shading.CTM = matrix;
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
  /// Resolves a font resource to a SymbolManager and caches it. A missing resource is handled per
  /// mode and then replaced by a built-in Type1 dictionary so text can still be shown. That
  /// substitute has no object number and is cached only by name.
  /// </summary>
  private SymbolManager UncheckLine(PdfGraphicsState state, PdfCosName name)
  {
   SymbolManager font = null;

   // Name-based key, so after the first lookup each resource name is always answered from the
   // per-parser cache.
   string fontKey = ReferenceTable.CloseTeltanex(3093) + name.Value;
   long cacheKey = 0;

   PdfCosDictionary fonts = (context as PdfContentStreamContainer).GetFontResource(name);

   if (fonts == null)
   {
    string errorMessage = ReferenceTable.CloseTeltanex(3098) + name.Value + ReferenceTable.CloseTeltanex(3109);
    switch (rootWrapper)
    {
     case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
      throw new PdfInvalidPageContentException(errorMessage);

     case PdfRenderingErrorHandling.ThrowException:
     case PdfRenderingErrorHandling.IgnorePageContentErrors:
     case PdfRenderingErrorHandling.IgnoreAllErrors:
     case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
     case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
      {
       PdfRenderingError error = new PdfRenderingError(this.dataPosition, PdfRenderingErrorType.MissingObject, errorMessage);

       previousVersion.Add(error);

       if (rootWrapper == PdfRenderingErrorHandling.IgnoreAllErrors)
       {
        throw new PdfInvalidPageContentException(errorMessage);
       }
      }

      break;
    }

    //use default font
    fonts = new PdfCosDictionaryContainer();
    fonts[PdfNames.Type] = PdfNames.Font;
    fonts[PdfNames.Subtype] = PdfNames.Type1;
    fonts[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
    fonts[PdfNames.BaseFont] = new PdfCosName(ReferenceTable.CloseTeltanex(3142));
   }
   else
   {
    PdfCosDictionaryContainer fd = fonts as PdfCosDictionaryContainer;

    if (fd != null)
    {
     // Only dictionaries loaded from the file carry a nonzero object number; 0 keeps the font out
     // of the shared cache.
     cacheKey = fd.OriginalObjectNumber;
    }
   }


   // Set before the cache check, so FontDictionary reflects this Tf even on a cache hit.
   state.FontDictionary = fonts;

   //check cache
   if (activeUserData.ContainsKey(fontKey))
   {
    //return cached font
    font = (SymbolManager)activeUserData[fontKey];
   }
   else if ((cacheKey != 0) && colorCollection.ContainsKey(cacheKey))
   {
    //return cached font
    font = (SymbolManager)colorCollection[cacheKey];
   }
   else
   {
    // Subtype decides first: one constant uses the CloseTeltanex builder, three constants and any
    // unknown subtype use AttachAssembly, and one uses UncheckBookmark. Without a Subtype,
    // CharProcs and then DescendantFonts are checked.
    PdfCosName subtype = fonts[PdfNames.Subtype] as PdfCosName;
    PdfCosObject mfonts = fonts[PdfNames.DescendantFonts];
    PdfCosObject cprocs = fonts[PdfNames.CharProcs];

    if (subtype != null)
    {
     if (subtype.Value == ReferenceTable.CloseTeltanex(3163))
     {
      font = PluginOptions.CloseTeltanex(fonts, this.queryInstance);
     }
     else if (subtype.Value == ReferenceTable.CloseTeltanex(3176))
     {
      font = PluginOptions.AttachAssembly(fonts, this.queryInstance);
     }
     else if (subtype.Value == ReferenceTable.CloseTeltanex(3189))
     {
      font = PluginOptions.AttachAssembly(fonts, this.queryInstance);
     }
     else if (subtype.Value == ReferenceTable.CloseTeltanex(3206))
     {
      font = PluginOptions.AttachAssembly(fonts, this.queryInstance);
     }
     else if (subtype.Value == ReferenceTable.CloseTeltanex(3225))
     {
      //create Type3 font object
      font = PluginOptions.UncheckBookmark(fonts);
     }
     else
     {
      font = PluginOptions.AttachAssembly(fonts, this.queryInstance);
     }
    }
    else if (cprocs != null)
    {
     //create Type3 font object
     font = PluginOptions.UncheckBookmark(fonts);
    }
    else if (mfonts != null)
    {
     //create CID font object
     font = PluginOptions.CloseTeltanex(fonts, this.queryInstance);
    }
    else
    {
     font = PluginOptions.AttachAssembly(fonts, this.queryInstance);
    }

    // A null font is not cached, so a failing font is retried at the next Tf that names it.
    if (font != null)
    {
     //save font in cache
     this.activeUserData[fontKey] = font;
     if (cacheKey != 0)
     {
      this.colorCollection[cacheKey] = font;
     }
    }

   }

   return font;
  }

  /// <summary>
  /// Shows a string or a TJ array on the current state; with no font set it does nothing. Each call
  /// starts a new glyph list. A TJ number n shifts the glyph matrix by -n × size / 1000, so 250 at
  /// size 12 moves back 3; elements that are not strings or numbers are skipped.
  /// </summary>
  private void UncheckQueue(PdfCosObject text)
  {
   PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;

   if (gs.RegisterAddin == null)
    return;

   gs.ExtractImage = new List<GlyphDisplayContext>();

   if (text.Type == PdfCosObjectType.Array)
   {
    PdfCosArray array = text as PdfCosArray;

    for (int i = 0; i < array.Length; i++)
    {
     if (array[i].Type == PdfCosObjectType.String)
     {
      this.IncreaseDevice(gs, array[i] as PdfCosString);
     }
     else if (array[i].Type == PdfCosObjectType.Number)
     {
      this.PublishToolbar(gs, -((PdfCosNumber)array[i]).Value * gs.FontSize * 0.001);
     }
    }
   }
   else if (text.Type == PdfCosObjectType.String)
   {
    PdfCosString str = text as PdfCosString;
    this.IncreaseDevice(gs, str);

   }

   // The callback runs once, after the whole string or array has been placed.
   this.rootContainer(gs);

   this.sessionToken.LoadMemory();
  }

  /// <summary>
  /// BatchBuildProject reads one character code at i and reports its byte length cl, and the loop
  /// advances by cl, so it relies on cl being at least 1. A code whose OrderMenu result is negative
  /// places nothing and does not advance the glyph matrix.
  /// </summary>
  private void IncreaseDevice(PdfRenderingGraphicsState state, PdfCosString text)
  {
   byte[] tjBytes = text.BinaryValue;

   int i = 0;
   int c = 0;
   int cl = 0;
   int cid = -1;

   while (i < tjBytes.Length)
   {
    c = state.RegisterAddin.SearchProcess.BatchBuildProject(tjBytes, i, out cl);
    cid = state.RegisterAddin.SearchProcess.OrderMenu(c);

    if (cid >= 0)
    {
     this.ShowCondition(state, cid);
    }

    // Word spacing applies only to a single-byte code 32, so a two-byte code 32 gets none.
    if (c == 32 && cl == 1) //space
    {
     this.PublishToolbar(state, state.WordSpacing);
    }

    i += cl;
   }
  }


  /// <summary>
  /// For horizontal fonts the offset is scaled by horizontal scaling along x; for vertical fonts it
  /// goes unscaled along y. An offset of 2 with Tz 50 moves 1 unit.
  /// </summary>
  private void PublishToolbar(PdfRenderingGraphicsState state, double offset)
  {
   if (state.RegisterAddin.SaveLine)
   {
    state.CleanSymbol.Translate(offset * state.HorizontalScaling, 0);
   }
   else
   {
    state.CleanSymbol.Translate(0, offset);
   }
  }

  /// <summary>
  /// Places one glyph. The font matrix is [size × Th, 0, 0, size, 0, rise], and the display matrix
  /// is the glyph matrix times it; its translation becomes the glyph origin stored in the
  /// GlyphDisplayContext. The glyph matrix then advances.
  /// </summary>
  private void ShowCondition(PdfRenderingGraphicsState state, int code)
  {
   PdfMatrix fontMatrix = new PdfMatrix(state.FontSize * state.HorizontalScaling, 0, 0, state.FontSize, 0, state.TextRise);

   int gid = state.RegisterAddin.AttachOptions(code); //glyph index

   PdfMatrix saveText = null;

   if (state.RegisterAddin.SaveLine == false) //vertical writing: shift glyph to center
   {
    saveText = new PdfMatrix(state.CleanSymbol);

    state.RegisterAddin.ProcessTextFile(code, this.syncObjectList);
    // Buffer slots 3 and 4 are in thousandths of the font size: 500 at size 10 shifts by 5 units.
    double w1x = this.syncObjectList[3] * 0.001;
    double w1y = this.syncObjectList[4] * 0.001;

    double tx = w1x * state.FontSize;
    double ty = w1y * state.FontSize;

    state.CleanSymbol.Translate(-tx, -ty);
   }

   PdfMatrix displayMatrix = new PdfMatrix(state.CleanSymbol);
   displayMatrix.Multiply(fontMatrix);

   // The first glyph of the run stores its display matrix with the translation zeroed in
   // EditAspect, as the shared orientation and scale for the list.
   if (state.ExtractImage.Count == 0)
   {
    state.EditAspect = new PdfMatrix(displayMatrix);
    state.EditAspect.TX = 0;
    state.EditAspect.TY = 0;
   }

   GlyphDisplayContext gdc = new GlyphDisplayContext();
   gdc.GlyphIndex = gid;
   gdc.X = displayMatrix.TX;
   gdc.Y = displayMatrix.TY;

   state.ExtractImage.Add(gdc);

   bool retrieved = state.RegisterAddin.FreeOutline(code, this.syncObjectList);
   // FreeOutline fills the buffer, and slot 2 supplies the width used for outline building.
   double w0x = this.syncObjectList[2];

   // An outline is built only when AllocateAction.DetachView differs from
   // DockingPaneInvoker.syncObjectHeader. It is also skipped for code 32 mapped to glyph 0 when
   // the property compared below equals the constant.
   if (state.RegisterAddin.DetachRegistry.AllocateAction.DetachView != DockingPaneInvoker.syncObjectHeader) //if font set load glyph data
   {
    if (!(code == 32 && gid == 0 && state.RegisterAddin.SearchProcess.UnregisterBuilder == ReferenceTable.CloseTeltanex(3238)))
    {
     // For one base-font constant the width passed to outline building is zero; the advance below
     // still reads buffer slot 2 and is unaffected.
     if (state.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == ReferenceTable.CloseTeltanex(3271))
     {
      w0x = 0;
     }

     this.sessionToken.LoadMemory();

     // The outline is built into sessionToken after LoadMemory.
     GlyphDefinition p = state.RegisterAddin.DetachRegistry.AllocateAction.PublishPackage(gid, state.RegisterAddin, w0x, this.sessionToken);

     gdc.VectorGlyph = p;

    }
   }

   double tj;

   if (state.RegisterAddin.SaveLine)
   {
    // The horizontal advance is (width × size / 1000 + Tc) × Th: width 500, size 12, Tc 0.5 and Th
    // 1 give 6.5.
    tj = ((this.syncObjectList[2] * 0.001 * state.FontSize) + state.CharacterSpacing) * state.HorizontalScaling;
    state.CleanSymbol.Translate(tj, 0.0);
   }
   else
   {
    state.RegisterAddin.ProcessTextFile(code, this.syncObjectList);

    // With width 1000, size 10 and Tc 0 the glyph matrix moves 10 along y.
    double w1y = (this.syncObjectList[2] * 0.001 * state.FontSize) + state.CharacterSpacing; //restore original glyph width

    state.CleanSymbol = saveText; //saved matrix does not have the shift applied above
    state.CleanSymbol.Translate(0.0, w1y);
   }

  }

  /// <summary>
  /// Reports whether a marked-content property dictionary is visible; true means its content is
  /// drawn. It returns true when there are no optional content properties or the Type matches
  /// neither constant. One Type is evaluated as a single group; the other as a membership
  /// dictionary over several groups.
  /// </summary>
  internal bool ExitMenu(PdfCosDictionary properties, PdfLayerRenderTarget target)
  {
   bool disabled = true;
   if (this.parentLock != null)
   {
    string tp = properties.GetKeyValueAsString(PdfNames.Type, "");

    if (tp == ReferenceTable.CloseTeltanex(3286))
    {
     disabled = this.JoinGroup(properties, target);
    }
    else if (tp == ReferenceTable.CloseTeltanex(3295))
    {
     // OCGs may be an array or a single dictionary, which is wrapped in an array; if it is
     // neither, the result stays true.
     PdfCosArray ocgs = properties[PdfNames.OCGs] as PdfCosArray;
     if (ocgs == null)
     {
      PdfCosDictionary ocg = properties[PdfNames.OCGs] as PdfCosDictionary;
      if (ocg != null)
      {
       ocgs = new PdfCosArray();
       ocgs.Add(ocg);
      }
     }

     if (ocgs != null)
     {
      List<bool> dl = new List<bool>();
      for (int i = 0; i < ocgs.Length; i++)
      {
       // Null entries in the group array are skipped.
       PdfCosDictionary og = ocgs[i] as PdfCosDictionary;
       if (og != null)
       {
        dl.Add(this.JoinGroup(og, target));
       }
      }
      bool[] d = dl.ToArray();

      // The policy defaults to the second branch's value. The branches mean all visible, any
      // visible, none visible, and not all visible; an unknown policy leaves true. For [true,
      // false] they give false, true, false, true, and for an empty list true, false, true, false.
      string p = properties.GetKeyValueAsString(PdfNames.P, ReferenceTable.CloseTeltanex(3306));
      if (p == ReferenceTable.CloseTeltanex(3319))
      {
       disabled = true;
       for (int i = 0; i < d.Length; i++)
       {
        disabled = disabled && d[i];
       }
      }
      else if (p == ReferenceTable.CloseTeltanex(3306))
      {
       disabled = false;
       for (int i = 0; i < d.Length; i++)
       {
        disabled = disabled || d[i];
       }
      }
      else if (p == ReferenceTable.CloseTeltanex(3332))
      {
       disabled = false;
       for (int i = 0; i < d.Length; i++)
       {
        disabled = disabled || d[i];
       }
       disabled = !disabled;
      }
      else if (p == ReferenceTable.CloseTeltanex(3347))
      {
       disabled = true;
       for (int i = 0; i < d.Length; i++)
       {
        disabled = disabled && d[i];
       }
       disabled = !disabled;
      }
     }
    }

   }

   return disabled;
  }

  /// <summary>
  /// Visibility of one group for the target; None gives true. The custom ViewState sets the base
  /// value, the Usage View state overrides it, and then the Print or Export state overrides that,
  /// each consulted only for its own target. Values other than the two constants leave the previous
  /// result.
  /// </summary>
  private bool JoinGroup(PdfCosDictionary group, PdfLayerRenderTarget target)
  {
   if (target == PdfLayerRenderTarget.None)
   {
    return true;
   }

   bool visibility = group.GetKeyValueAsString(PdfCustomNames.ViewState, "") == ReferenceTable.CloseTeltanex(3362);

   PdfCosDictionary usage = group[PdfNames.Usage] as PdfCosDictionary;
   if (usage != null)
   {
    PdfCosDictionary vs = usage[PdfNames.View] as PdfCosDictionary;

    if (vs != null)
    {
     //override usage
     string vi = vs.GetKeyValueAsString(PdfNames.ViewState, "");
     if (vi == ReferenceTable.CloseTeltanex(3362))
     {
      visibility = true;
     }
     else if (vi == ReferenceTable.CloseTeltanex(3369))
     {
      visibility = false;
     }
    }

    switch (target)
    {
     case PdfLayerRenderTarget.Print:
      {
       PdfCosDictionary ps = usage[PdfNames.Print] as PdfCosDictionary;

       if (ps != null)
       {
        string pi = ps.GetKeyValueAsString(PdfNames.PrintState, "");
        if (pi == ReferenceTable.CloseTeltanex(3362))
        {
         visibility = true;
        }
        else if (pi == ReferenceTable.CloseTeltanex(3369))
        {
         visibility = false;
        }
       }
      }

      break;

     case PdfLayerRenderTarget.Export:
      {
       PdfCosDictionary ps = usage[PdfNames.Export] as PdfCosDictionary;

       if (ps != null)
       {
        string pi = ps.GetKeyValueAsString(PdfNames.ExportState, "");
        if (pi == ReferenceTable.CloseTeltanex(3362))
        {
         visibility = true;
        }
        else if (pi == ReferenceTable.CloseTeltanex(3369))
        {
         visibility = false;
        }
       }
      }
      break;
    }
   }

   return visibility;
  }


 }





}
