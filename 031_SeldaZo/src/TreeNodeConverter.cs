/*
 * Interprets a parsed PDF content stream one operator at a time and turns it into rendering
 * callbacks. Path, fill, stroke, clip, image, form, shading and glyph events go to delegate fields
 * that the owner assigns before parsing. A stack of rendering graphics states, inherited from the
 * parser base, carries color, line, text and matrix settings; save and restore push pooled copies
 * and report the new top. Marked-content operators keep a parallel stack of visibility flags
 * derived from optional-content dictionaries, and painting, XObjects, shadings and text are
 * emitted only while the current flag is true. Problems are either thrown or appended to a
 * caller-supplied error list, as the error-handling mode decides.
 */
using System;
using System.Collections.Generic;

namespace SeldaZo
{
  internal class TreeNodeConverter : MivaFen.Content.PdfContentParser
  {
    /// <summary>
    /// Integer stored in every PdfRenderingError this instance records; it comes from a constructor
    /// argument and is not changed afterwards.
    /// </summary>
    private int urlPosition;
    /// <summary>
    /// Pool of discarded graphics states. Q pushes the popped state here and PrintDatabase pops
    /// from it before allocating, so repeated q/Q pairs reuse the same objects.
    /// </summary>
    private System.Collections.Generic.Stack<MivaFen.Rendering.PdfRenderingGraphicsState> filterEnabled;
    /// <summary>
    /// Error list owned by the caller; recoverable problems are appended here rather than thrown,
    /// depending on dataDisposed.
    /// </summary>
    private System.Collections.Generic.List<MivaFen.Rendering.PdfRenderingError> rootReason;
    private bool versionID;
    /// <summary>
    /// Integer forwarded unchanged to the soft-mask factory in EnableXmlFile and to the shading
    /// factory in UpdateStub.
    /// </summary>
    private int keywordsInstance;
    /// <summary>
    /// When null, BatchBuildDialog treats every marked-content layer as visible without inspecting
    /// its dictionary.
    /// </summary>
    private MivaFen.Core.Cos.PdfCosDictionary captionEnabled;
    /// <summary>
    /// Layer render target. None switches off all marked-content visibility tracking, so
    /// messageLength stays true; Print and Export make DeployVector also consult the matching usage
    /// entry.
    /// </summary>
    private MivaFen.Rendering.PdfLayerRenderTarget filterLength;
    /// <summary>
    /// One visibility flag per open marked-content section; EMC pops it and restores messageLength
    /// from the new top.
    /// </summary>
    private System.Collections.Generic.Stack<bool> windowList;
    /// <summary>
    /// Current visibility. Painting operators, shadings, XObjects, inline images and text showing
    /// emit callbacks only while this is true.
    /// </summary>
    private bool messageLength;
    private System.Collections.Generic.Dictionary<string, MivaFen.Graphics.PdfColorSpace> logCollection;
    private string rootUri;
    /// <summary>
    /// Font parser cache keyed by a prefix plus the font resource name, private to this instance.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, object> lastManager;
    /// <summary>
    /// Scratch buffer of 64 doubles that the font metric calls write into; JoinQueue reads entries
    /// 2, 3 and 4 right after each call, so the contents are valid only until the next metric call.
    /// </summary>
    private double[] currentMessage;
    /// <summary>
    /// Font parser cache keyed by the font dictionary's original object number. The dictionary is
    /// handed in by the constructor, so converters given the same dictionary share parsed fonts.
    /// </summary>
    private System.Collections.Generic.Dictionary<System.Int64, object> currentFilter;
    /// <summary>
    /// Path under construction: path operators append to it, painting operators hand it to the
    /// callbacks, and DisposePlugin resets it afterwards.
    /// </summary>
    private MivaFen.Rendering.Core.ExtensibleGraphicPath logHeader;
    /// <summary>
    /// Pending clip set by W or W*. It references logHeader itself, not a copy, so it has to be
    /// handed to windowSet before logHeader is reset.
    /// </summary>
    private MivaFen.Rendering.Core.ExtensibleGraphicPath childUserData;
    /// <summary>
    /// Fill rule that goes with the pending clip in childUserData.
    /// </summary>
    private MivaFen.Graphics.PdfFillMode rootUserData;
    /// <summary>
    /// Counter exposed through UpdateFunction; the second constructor seeds it from the source
    /// state's ClipDepth.
    /// </summary>
    private int lastVariable;
    /// <summary>
    /// Text-object counter exposed through FindView; each BT increments it and stamps the new value
    /// on the state.
    /// </summary>
    private int outputID;
    /// <summary>
    /// Decoder context handed to image decoding for both XObject images and inline images; set
    /// through ConnectView.
    /// </summary>
    protected MivaFen.Imaging.PdfImageDecoderContext syncObjectHeader;
    /// <summary>
    /// Error-handling mode consulted by every error path here; it starts as IgnorePageContentErrors
    /// and can be changed through SelectToolbar.
    /// </summary>
    private MivaFen.Rendering.PdfRenderingErrorHandling dataDisposed;
    /// <summary>
    /// Font substitution settings passed to the font parser factories when AttachConfig builds a
    /// parser.
    /// </summary>
    internal MivaFen.Rendering.PdfFontSubstitution session;
    /// <summary>
    /// Callback for stroked paths: receives the current path, the top graphics state and false.
    /// </summary>
    internal SeldaZo.ConfigCollection parentMessage;
    /// <summary>
    /// Callback for filled paths; it also receives the fill rule chosen by the operator.
    /// </summary>
    internal SeldaZo.MemoryConverter currentLine;
    /// <summary>
    /// Callback for paths that are filled and stroked by one operator.
    /// </summary>
    internal SeldaZo.PartitionProvider windowLength;
    /// <summary>
    /// Callback for clip paths; ET also uses it for the path collected on the state, with the last
    /// argument true instead of false.
    /// </summary>
    internal SeldaZo.SolutionDictionary windowSet;
    /// <summary>
    /// Callback raised after q, given the state that was just pushed.
    /// </summary>
    internal SeldaZo.ToolbarDictionary uriList;
    /// <summary>
    /// Callback raised after Q, given the state that becomes current.
    /// </summary>
    internal SeldaZo.EditorSite syncObjectAvailable;
    /// <summary>
    /// Callback for the sh operator, given the built shading, which may be null.
    /// </summary>
    internal SeldaZo.GroupSet reasonDisposed;
    /// <summary>
    /// Callback raised after gs has applied line, alpha and soft-mask settings, before the blend
    /// mode is parsed.
    /// </summary>
    internal SeldaZo.CommandInvoker currentWrapper;
    /// <summary>
    /// Callback raised only when a gs blend mode was parsed without an exception.
    /// </summary>
    internal SeldaZo.ContextEditor logList;
    /// <summary>
    /// Callback for decoded images that are not image masks.
    /// </summary>
    internal SeldaZo.ImageSerializer childHandler;
    /// <summary>
    /// Callback for decoded image masks.
    /// </summary>
    internal SeldaZo.ImageSerializer variableList;
    /// <summary>
    /// Callback for form XObjects, given the stream, the top state and false.
    /// </summary>
    internal SeldaZo.ActionService lockSet;
    /// <summary>
    /// Callback for tiling patterns; its bool is true when called from SCN and false when called
    /// from scn.
    /// </summary>
    internal SeldaZo.DriveLayout currentOutput;
    /// <summary>
    /// Callback raised once per text-showing operator, after all of its glyphs have been placed.
    /// </summary>
    internal SeldaZo.NetworkDesigner firstTimer;
    /// <summary>
    /// Builds a converter over a fresh graphics state, with clip depth and text counter at 0.
    /// Parameter names do not match the fields they fill: for example, the dictionary argument
    /// becomes the shared font cache currentFilter, and the byte array goes to the base parser.
    /// </summary>
    internal TreeNodeConverter(System.Collections.Generic.Dictionary<System.Int64, object> urlPosition, int filterEnabled, System.Collections.Generic.List<MivaFen.Rendering.PdfRenderingError> rootReason, byte[] versionID, MivaFen.Rendering.PdfLayerRenderTarget keywordsInstance, MivaFen.Core.Cos.PdfCosDictionary captionEnabled, bool filterLength, int windowList)
      : base(null, versionID)
    {
      this.rootUri = System.Guid.NewGuid().ToString();
      // The state pushed by the base constructor is discarded and replaced, so the stack holds a
      // single rendering state, which Q never pops.
      MivaFen.Graphics.PdfGraphicsState gs =
      this.graphicsState.Pop();
      this.graphicsState.Push(new MivaFen.Rendering.PdfRenderingGraphicsState());
      this.logHeader = new MivaFen.Rendering.Core.ExtensibleGraphicPath();
      this.logCollection = new System.Collections.Generic.Dictionary<string, MivaFen.Graphics.PdfColorSpace>();
      this.lastManager = new System.Collections.Generic.Dictionary<string, object>();
      this.currentFilter = urlPosition;
      this.currentMessage = new double[64];
      this.lastVariable = 0;
      this.outputID = 0;
      this.dataDisposed = MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors;
      this.urlPosition = filterEnabled;
      this.rootReason = rootReason;
      this.filterLength = keywordsInstance;
      this.captionEnabled = captionEnabled;
      this.windowList = new System.Collections.Generic.Stack<bool>();
      // Content counts as visible until a marked-content section says otherwise.
      this.messageLength = true;
      this.versionID = filterLength;
      this.filterEnabled = new System.Collections.Generic.Stack<MivaFen.Rendering.PdfRenderingGraphicsState>();
      this.keywordsInstance = windowList;
    }
    
    /// <summary>
    /// Builds a converter whose first state is filled from an existing rendering state, and resumes
    /// that state's clip depth and text-object numbering instead of starting at 0.
    /// </summary>
    internal TreeNodeConverter(MivaFen.Rendering.PdfRenderingGraphicsState urlPosition, System.Collections.Generic.Dictionary<System.Int64, object> filterEnabled, int rootReason, System.Collections.Generic.List<MivaFen.Rendering.PdfRenderingError> versionID, byte[] keywordsInstance, MivaFen.Rendering.PdfLayerRenderTarget captionEnabled, MivaFen.Core.Cos.PdfCosDictionary filterLength, bool windowList, int messageLength)
      : base(null, urlPosition, keywordsInstance)
    {
      // The pool has to exist before PrintDatabase runs below, because PrintDatabase reads its
      // Count; the pool is empty at this point, so the new top is a newly allocated state.
      this.filterEnabled = new System.Collections.Generic.Stack<MivaFen.Rendering.PdfRenderingGraphicsState>();
      this.rootUri = System.Guid.NewGuid().ToString();
      MivaFen.Graphics.PdfGraphicsState gs =
      this.graphicsState.Pop();
      // The pushed top is a separate state object, filled from urlPosition by
      // UpdateFromGraphicsState, not urlPosition itself.
      this.graphicsState.Push
      (
      this.PrintDatabase
      (
      urlPosition
      )
      );
      this.logHeader = new MivaFen.Rendering.Core.ExtensibleGraphicPath();
      this.logCollection = new System.Collections.Generic.Dictionary<string, MivaFen.Graphics.PdfColorSpace>();
      this.lastManager = new System.Collections.Generic.Dictionary<string, object>();
      this.currentFilter = filterEnabled;
      this.currentMessage = new double[64];
      // Counters resume from the given state's ClipDepth and ConnectDialog, so BT numbers continue
      // from that value.
      this.lastVariable = urlPosition.ClipDepth;
      this.outputID = urlPosition.ConnectDialog;
      this.dataDisposed = MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors;
      this.urlPosition = rootReason;
      this.rootReason = versionID;
      this.filterLength = captionEnabled;
      this.captionEnabled = filterLength;
      this.windowList = new System.Collections.Generic.Stack<bool>();
      this.messageLength = true;
      this.versionID = windowList;
      this.keywordsInstance = messageLength;
    }
    
    /// <summary>
    /// Exposes lastVariable; inside this class only the constructors and this setter change it.
    /// </summary>
    internal int UpdateFunction
    {
      get
      {
        return this.lastVariable;
      }
      
      set
      {
        this.lastVariable = value;
      }
    }
    
    /// <summary>
    /// Last text-object number. BT increments it through this property and copies the result to the
    /// state's ConnectDialog.
    /// </summary>
    internal int FindView
    {
      get
      {
        return this.outputID;
      }
      
      set
      {
        this.outputID = value;
      }
    }
    
    /// <summary>
    /// Decoder context forwarded to PdfImageDecoder.Decode and to HandleInlineImage.
    /// </summary>
    internal MivaFen.Imaging.PdfImageDecoderContext ConnectView
    {
      get
      {
        return this.syncObjectHeader;
      }
      
      set
      {
        this.syncObjectHeader = value;
      }
    }
    
    /// <summary>
    /// Error-handling mode read by every error path in this class, including font lookup and
    /// XObject resolution.
    /// </summary>
    internal MivaFen.Rendering.PdfRenderingErrorHandling SelectToolbar
    {
      get
      {
        return this.dataDisposed;
      }
      
      set
      {
        this.dataDisposed = value;
      }
    }
    
    /// <summary>
    /// Returns a state ready to push: a pooled state if Q has returned one, otherwise a new one,
    /// overwritten from urlPosition in both cases. Because pooled objects are reused, a state
    /// object reported to a callback at one q may later be overwritten for a different save level
    /// after Q and a new q.
    /// </summary>
    private MivaFen.Rendering.PdfRenderingGraphicsState PrintDatabase(MivaFen.Rendering.PdfRenderingGraphicsState urlPosition)
    {
      MivaFen.Rendering.PdfRenderingGraphicsState newState;
      if (this.filterEnabled.Count == 0) newState = new MivaFen.Rendering.PdfRenderingGraphicsState();
      else newState = this.filterEnabled.Pop();
      newState.UpdateFromGraphicsState(urlPosition);
      return newState;
    }
    
    /// <summary>
    /// Finishes a path: it drops the pending clip and passes the builder through ShowReference.
    /// Every path-painting operator and n call it as their last step, whether or not anything was
    /// emitted.
    /// </summary>
    private void DisposePlugin()
    {
      this.childUserData = null;
      this.logHeader.ShowReference();
    }
    
    /// <summary>
    /// Dispatches one operator with its operands; numeric operands are read from index 1 upward.
    /// Marked-content operators go through a first chain and then fall through into a second chain
    /// for state, color, path, paint, clip, XObject and text operators. Defined operators without a
    /// branch are ignored, while values outside the enum are reported as errors.
    /// </summary>
    public override void HandleOperator(MivaFen.Graphics.Operators.PdfContentStreamOperatorType op, double[] doubleOperands, System.Collections.Generic.List<MivaFen.Core.Cos.PdfCosObject> objectOperands)
    {
      // Operands that fail IsValidOperator stop the operator from being applied. Depending on
      // dataDisposed, the message is either thrown at once, or recorded as an
      // InvalidPageContentOperator error and then either thrown or ended with a return.
      if (this.IsValidOperator(op, doubleOperands, objectOperands) == false)
      {
        string errmsg = string.Format(VectorAttribute.SearchPackage(2199), op, doubleOperands[0], objectOperands.Count);
        if (this.dataDisposed == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowException || this.dataDisposed == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors) throw new MivaFen.Core.Exceptions.PdfInvalidPageContentException(errmsg);
        MivaFen.Rendering.PdfRenderingError error = new MivaFen.Rendering.PdfRenderingError(this.urlPosition, MivaFen.Rendering.PdfRenderingErrorType.InvalidPageContentOperator, errmsg);
        this.rootReason.Add(error);
        if (this.dataDisposed == MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors || this.dataDisposed == MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors) throw new MivaFen.Core.Exceptions.PdfInvalidPageContentException(error.Message);
        return;
      }
      if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.BeginMarkedContentWithProperties)
      {
        // BDC changes visibility only when a layer target is set.
        if (this.filterLength != MivaFen.Rendering.PdfLayerRenderTarget.None)
        {
          // Defaults to visible. Content can be hidden only when the first operand is a name equal
          // to the looked-up tag and the second is a name that resolves to a property dictionary.
          bool filterEnabled = true;
          if (objectOperands.Count > 1)
          {
            MivaFen.Core.Cos.PdfCosName propertyResourcesName = objectOperands[0] as MivaFen.Core.Cos.PdfCosName;
            if (propertyResourcesName != null)
            {
              if (propertyResourcesName.Value == VectorAttribute.SearchPackage(2409))
              {
                MivaFen.Core.Cos.PdfCosName name = objectOperands[1] as MivaFen.Core.Cos.PdfCosName;
                if (name != null)
                {                  
                  MivaFen.Core.Cos.PdfCosDictionary layer = (MivaFen.Core.Cos.PdfCosDictionary)(this.context as PdfContentStreamContainer).GetPropertyResource(name);
                  if (layer != null)
                  {
                     filterEnabled = this.BatchBuildDialog(layer, this.filterLength);
                  }
                }
              }
            }
          }
          // The flag is ANDed with the current visibility, so a section nested inside a hidden one
          // stays hidden. For example, with messageLength false and this layer on, false && true
          // pushes false.
          this.messageLength = filterEnabled && this.messageLength;
          this.windowList.Push(this.messageLength);
        }       
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.BeginMarkedContent)
      {
        if (this.filterLength != MivaFen.Rendering.PdfLayerRenderTarget.None)
        {
          // BMC has no layer of its own, so it repeats the enclosing flag (true outside any
          // section). This keeps every BMC and BDC matched by one entry for EMC to pop.
          bool canadd = this.windowList.Count > 0 ? (bool)this.windowList.Peek() : true;
          this.windowList.Push(canadd);          
        }
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.EndMarkedContent)
      {
        if (this.filterLength != MivaFen.Rendering.PdfLayerRenderTarget.None)
        {
          // The pop is guarded, so an unmatched EMC leaves the empty stack alone. Visibility then
          // falls back to the new top, or to true. Trace: a hidden BDC pushes false, a nested BMC
          // pushes false, the first EMC leaves false on top (still hidden), and the second EMC
          // empties the stack and shows content again.
          if (this.windowList.Count > 0) this.windowList.Pop();
          this.messageLength = this.windowList.Count > 0 ? this.windowList.Peek() : true;
        }
      }
      // q and its appearance variant push a copy of the current top and report the copy through
      // uriList.
      if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.GraphicsStateSave || op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.GraphicsStateSaveAppearance)
      {
        MivaFen.Graphics.PdfGraphicsState state = this.graphicsState.Peek();
        this.graphicsState.Push(this.PrintDatabase(state as MivaFen.Rendering.PdfRenderingGraphicsState));
        this.uriList((MivaFen.Rendering.PdfRenderingGraphicsState)this.graphicsState.Peek());
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.GraphicsStateRestore)
      {
        // Q clears a pending clip first, so a W that was never followed by a painting operator is
        // not carried past the restore.
        this.childUserData = null;
        // The bottom state is never popped. With only one state left, Q counts as a
        // TooManyGraphicsStateRestores problem and goes through the error mode instead.
        if (this.graphicsState.Count > 1)
        {
          MivaFen.Graphics.PdfGraphicsState state = this.graphicsState.Peek();
          MivaFen.Graphics.PdfGraphicsState toreuse = this.graphicsState.Pop();
          // The popped state is returned to the pool for PrintDatabase to reuse at the next q.
          this.filterEnabled.Push(state as MivaFen.Rendering.PdfRenderingGraphicsState);
          state = this.graphicsState.Peek();
          this.syncObjectAvailable((MivaFen.Rendering.PdfRenderingGraphicsState)state);
        }
        else
        {
          if (this.dataDisposed == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowException || this.dataDisposed == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors) throw new MivaFen.Core.Exceptions.PdfInvalidPageContentException(VectorAttribute.SearchPackage(2416));
          MivaFen.Rendering.PdfRenderingError error = new MivaFen.Rendering.PdfRenderingError(this.urlPosition, MivaFen.Rendering.PdfRenderingErrorType.TooManyGraphicsStateRestores, VectorAttribute.SearchPackage(2416));
          this.rootReason.Add(error);
          if (this.dataDisposed == MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors || this.dataDisposed == MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors) throw new MivaFen.Core.Exceptions.PdfInvalidPageContentException(error.Message);
        }
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetGraphicsStateParametersFromDictionary)
      {
        // gs applies the named ExtGState resource to the current top state in place.
        MivaFen.Core.Cos.PdfCosName stateParametersName = objectOperands[0] as MivaFen.Core.Cos.PdfCosName;
        this.EnableXmlFile(stateParametersName, this.graphicsState.Peek());
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetStrokeColorSpace)
      {
        // CS selects the stroke color space through InsertEmulator; the cs branch below uses
        // RegisterNode for the fill side.
        MivaFen.Core.Cos.PdfCosName colorSpaceName = objectOperands[0] as MivaFen.Core.Cos.PdfCosName;
        this.InsertEmulator(colorSpaceName);
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetFillColorSpace)
      {
        MivaFen.Core.Cos.PdfCosName colorSpaceName = objectOperands[0] as MivaFen.Core.Cos.PdfCosName;
        this.RegisterNode(colorSpaceName);
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetStrokeColor)
      {
        // SC copies exactly as many operands as the stroke color space has components, starting at
        // operand 1. For example, with three components operands 1 to 3 become the color and any
        // further operands are not read.
        MivaFen.Graphics.PdfGraphicsState state = this.graphicsState.Peek();
        double[] strokeColor = new double[state.StrokeColorSpace.ColorComponentCount];
        Array.Copy(doubleOperands, 1, strokeColor, 0, strokeColor.Length);
        state.StrokeColor = strokeColor;
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetStrokeColorN)
      {
        // SCN does nothing while no stroke color space is set.
        MivaFen.Graphics.PdfGraphicsState state = this.graphicsState.Peek();  
        if (state.StrokeColorSpace != null)
        {
          if (state.StrokeColorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.Pattern)
          {
            // In a Pattern space the first object operand names the pattern. Its text is kept as
            // StrokeColorSpaceID and the pattern dictionary is looked up from the resources.
            state.StrokeColorSpaceID = objectOperands[0].ToString();
            MivaFen.Core.Cos.PdfCosDictionary patternResources = (MivaFen.Core.Cos.PdfCosDictionary)(this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as MivaFen.Core.Cos.PdfCosName);
            if (patternResources != null)
            {
              // PatternType falls back to 0 when absent, which matches neither branch, so such a
              // pattern only records the ID.
              int patternType = (int)patternResources.GetKeyValueAsNumber(MivaFen.Core.PdfNames.PatternType, 0);
              if (patternType == 1)
              {
                // When PaintType is 2 (absent counts as 1), four numeric operands are stored as
                // the color before the tiling pattern is reported.
                bool paintTypeIsColored = (int)patternResources.GetKeyValueAsNumber(MivaFen.Core.PdfNames.PaintType, 1) == 2;
                if (paintTypeIsColored)
                {
                  double[] strokeColor = new double[4];
                  Array.Copy(doubleOperands, 1, strokeColor, 0, strokeColor.Length);
                  state.StrokeColor = strokeColor;
                }
                // The tiling pattern and the top state go to currentOutput, with true marking the
                // stroke side.
                this.currentOutput(patternResources, (MivaFen.Rendering.PdfRenderingGraphicsState)state, true);
              }
              else if (patternType == 2)
              {
                (state as MivaFen.Rendering.PdfRenderingGraphicsState).StrokePattern = new MivaFen.Rendering.Core.GraphicPattern();
                (state as MivaFen.Rendering.PdfRenderingGraphicsState).StrokePattern.Shading = this.UpdateStub(state, patternResources);
              }
            }
          }
          else
          {
            // Outside a Pattern space SCN behaves like SC.
            double[] strokeColor = new double[state.StrokeColorSpace.ColorComponentCount];
            Array.Copy(doubleOperands, 1, strokeColor, 0, strokeColor.Length);
            state.StrokeColor = strokeColor;
          }
        }
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetFillColor)
      {
        // sc sizes the color by the fill color space's component count and copies from operand 1
        // on.
        MivaFen.Graphics.PdfGraphicsState state = this.graphicsState.Peek();
        double[] fillColor = new double[state.FillColorSpace.ColorComponentCount];
        Array.Copy(doubleOperands, 1, fillColor, 0, fillColor.Length);
        state.FillColor = fillColor;
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetFillColorN)
      {
        // scn mirrors the SCN branch on the fill side; tiling patterns reach currentOutput with
        // false and shading patterns are stored as FillPattern.
        MivaFen.Graphics.PdfGraphicsState state = this.graphicsState.Peek();
        if (state.FillColorSpace != null)
        {
          if (state.FillColorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.Pattern)
          {
            state.FillColorSpaceID = objectOperands[0].ToString();
            MivaFen.Core.Cos.PdfCosDictionary patternResources = (MivaFen.Core.Cos.PdfCosDictionary)(this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as MivaFen.Core.Cos.PdfCosName);
            if (patternResources != null)
            {
              int patternType = (int)patternResources.GetKeyValueAsNumber(MivaFen.Core.PdfNames.PatternType, 0);
              if (patternType == 1)
              {
                bool paintTypeIsColored = (int)patternResources.GetKeyValueAsNumber(MivaFen.Core.PdfNames.PaintType, 1) == 2;
                if (paintTypeIsColored)
                {
                  double[] fillColor = new double[4];
                  Array.Copy(doubleOperands, 1, fillColor, 0, fillColor.Length);
                  state.FillColor = fillColor;
                }
                this.currentOutput(patternResources, (MivaFen.Rendering.PdfRenderingGraphicsState)state, false);
              }
              else if (patternType == 2)
              {
                (state as MivaFen.Rendering.PdfRenderingGraphicsState).FillPattern = new MivaFen.Rendering.Core.GraphicPattern();
                (state as MivaFen.Rendering.PdfRenderingGraphicsState).FillPattern.Shading = this.UpdateStub(state, patternResources);
              }
            }
          }
          else
          {
            double[] fillColor = new double[state.FillColorSpace.ColorComponentCount];
            Array.Copy(doubleOperands, 1, fillColor, 0, fillColor.Length);
            state.FillColor = fillColor;
          }
        }
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.RGB_StrokeColor)
      {
        // RG selects DeviceRGB as the stroke space before copying, so the component count used is
        // the new space's: RG 1 0 0 copies three values.
        this.InsertEmulator(MivaFen.Core.PdfNames.DeviceRGB);
        MivaFen.Graphics.PdfGraphicsState state = this.graphicsState.Peek();
        double[] strokeColor = new double[state.StrokeColorSpace.ColorComponentCount];
        Array.Copy(doubleOperands, 1, strokeColor, 0, strokeColor.Length);
        state.StrokeColor = strokeColor;
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.RGB_FillColor)
      {
        // rg does the same for the fill side, with DeviceRGB selected through RegisterNode first.
        this.RegisterNode(MivaFen.Core.PdfNames.DeviceRGB);
        MivaFen.Graphics.PdfGraphicsState state = this.graphicsState.Peek();
        double[] fillColor = new double[state.FillColorSpace.ColorComponentCount];
        Array.Copy(doubleOperands, 1, fillColor, 0, fillColor.Length);
        state.FillColor = fillColor;
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.CMYK_StrokeColor)
      {
        // K selects DeviceCMYK first, so four operands are copied as the stroke color.
        this.InsertEmulator(MivaFen.Core.PdfNames.DeviceCMYK);
        MivaFen.Graphics.PdfGraphicsState state = this.graphicsState.Peek();
        double[] strokeColor = new double[state.StrokeColorSpace.ColorComponentCount];
        Array.Copy(doubleOperands, 1, strokeColor, 0, strokeColor.Length);
        state.StrokeColor = strokeColor;
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.CMYK_FillColor)
      {
        // k selects DeviceCMYK for filling, then copies four operands.
        this.RegisterNode(MivaFen.Core.PdfNames.DeviceCMYK);
        MivaFen.Graphics.PdfGraphicsState state = this.graphicsState.Peek();
        double[] fillColor = new double[state.FillColorSpace.ColorComponentCount];
        Array.Copy(doubleOperands, 1, fillColor, 0, fillColor.Length);
        state.FillColor = fillColor;
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.Gray_StrokeColor)
      {
        // G selects DeviceGray, so a single operand becomes the stroke color.
        this.InsertEmulator(MivaFen.Core.PdfNames.DeviceGray);
        MivaFen.Graphics.PdfGraphicsState state = this.graphicsState.Peek();
        double[] strokeColor = new double[state.StrokeColorSpace.ColorComponentCount];
        Array.Copy(doubleOperands, 1, strokeColor, 0, strokeColor.Length);
        state.StrokeColor = strokeColor;
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.Gray_FillColor)
      {
        // g selects DeviceGray for filling, so operand 1 alone becomes the fill color.
        this.RegisterNode(MivaFen.Core.PdfNames.DeviceGray);
        MivaFen.Graphics.PdfGraphicsState state = this.graphicsState.Peek();
        double[] fillColor = new double[state.FillColorSpace.ColorComponentCount];
        Array.Copy(doubleOperands, 1, fillColor, 0, fillColor.Length);
        state.FillColor = fillColor;
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.ModifyCTM)
      {
        // cm builds a matrix from operands 1 to 6 and multiplies it into the top state's CTM in
        // place.
        MivaFen.Graphics.PdfGraphicsState state = this.graphicsState.Peek();
        MivaFen.Graphics.PdfMatrix matrix = new MivaFen.Graphics.PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
        state.CTM.Multiply(matrix, false);
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.MoveTo_GraphicsPath)
      {
        // m starts a new subpath at operands 1 and 2; l below adds a line to its point.
        this.logHeader.RemoveServer(doubleOperands[1], doubleOperands[2]);
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.AddLineFromCurrentPointTo_GraphicsPath)
      {
        this.logHeader.ReduceTreeNode(doubleOperands[1], doubleOperands[2]);
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.Rectangle_GraphicsPath)
      {
        // re expands into a closed subpath through its four corners. For example, re 10 20 30 5
        // visits (10,20), (40,20), (40,25) and (10,25), closes, then calls PublishCommand with the
        // starting corner (10,20).
        double x = doubleOperands[1];
        double y = doubleOperands[2];
        double w = doubleOperands[3];
        double h = doubleOperands[4];
        this.logHeader.RemoveServer(x, y);
        this.logHeader.ReduceTreeNode(x + w, y);
        this.logHeader.ReduceTreeNode(x + w, y + h);
        this.logHeader.ReduceTreeNode(x, y + h);
        this.logHeader.FreeConnection();
        this.logHeader.PublishCommand(x, y);
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.CurveTo_GraphicsPath)
      {
        // c passes both control points and the end point, six operands, in order.
        this.logHeader.FreeConfig(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.CurveTo1_GraphicsPath)
      {
        // v passes its four operands (one control point and the end point) to ReplaceGroup.
        this.logHeader.ReplaceGroup(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.CurveTo2_GraphicsPath)
      {
        // y passes its four operands to DeleteDirectory.
        this.logHeader.DeleteDirectory(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.ClosePath_GraphicsPath)
      {
        // h closes the current subpath without painting.
        this.logHeader.FreeConnection();
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.EndPath_GraphicsPath)
      {
        //W and W* are also a "no-op". They just set the clip for the following object.
        if (this.childUserData != null)
        {
          // n paints nothing. A pending clip is applied with the top state and its fill rule, then
          // cleared before the path is reset.
          this.windowSet((MivaFen.Rendering.Core.ExtensibleGraphicPath)this.childUserData, (MivaFen.Rendering.PdfRenderingGraphicsState)
          this.graphicsState.Peek(), this.rootUserData, false);
          this.childUserData = null;
        }
        this.DisposePlugin();
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetLineWidth)
      {
        // w sets the line width on the top state.
        MivaFen.Graphics.PdfGraphicsState state = this.graphicsState.Peek();
        state.LineWidth = doubleOperands[1];
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetLineJoin)
      {
        MivaFen.Graphics.PdfGraphicsState state = this.graphicsState.Peek();
        // j and J convert operand 1 through int, so a fractional value is truncated: 1.7 becomes
        // join 1.
        state.LineJoin = (MivaFen.Graphics.PdfLineJoin)(int)doubleOperands[1];
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetLineCap)
      {
        MivaFen.Graphics.PdfGraphicsState state = this.graphicsState.Peek();
        state.LineCap = (MivaFen.Graphics.PdfLineCap)(int)doubleOperands[1];
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetLineDashPattern)
      {
        MivaFen.Graphics.PdfGraphicsState state = this.graphicsState.Peek();
        // d takes the phase from the numeric operand and converts the array operand into the dash
        // pattern with ToolbarHelper.SearchPackage.
        state.DashPhase = doubleOperands[1];
        state.DashPattern = ToolbarHelper.SearchPackage(objectOperands[0] as MivaFen.Core.Cos.PdfCosArray);
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.Stroke_PathPaint)
      {
        // S strokes while visible, then applies any pending clip. This order matches W taking
        // effect after the painting. Hidden content drops both the stroke and the clip, but
        // DisposePlugin still runs.
        if (this.messageLength)
        {
          this.parentMessage(this.logHeader, (MivaFen.Rendering.PdfRenderingGraphicsState)
          this.graphicsState.Peek(), false);
          if (this.childUserData != null)
          {
            this.windowSet((MivaFen.Rendering.Core.ExtensibleGraphicPath)this.childUserData, (MivaFen.Rendering.PdfRenderingGraphicsState)
            this.graphicsState.Peek(), this.rootUserData, false);
            this.childUserData = null;
          }
        }
        this.DisposePlugin();
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.CloseStroke_PathPaint)
      {
        // s closes the subpath before stroking; the rest follows S.
        if (this.messageLength)
        {
          this.logHeader.FreeConnection();
          this.parentMessage(this.logHeader, (MivaFen.Rendering.PdfRenderingGraphicsState)
          this.graphicsState.Peek(), false);
          if (this.childUserData != null)
          {
            this.windowSet((MivaFen.Rendering.Core.ExtensibleGraphicPath)this.childUserData, (MivaFen.Rendering.PdfRenderingGraphicsState)
            this.graphicsState.Peek(), this.rootUserData, false);
            this.childUserData = null;
          }
        }
        this.DisposePlugin();
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.Fill_PathPaint || op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.FillCompatibility_PathPaint)
      {
        // f and F fill with the nonzero winding rule, then apply a pending clip.
        if (this.messageLength)
        {
          this.currentLine(this.logHeader, (MivaFen.Rendering.PdfRenderingGraphicsState)
          this.graphicsState.Peek(), MivaFen.Graphics.PdfFillMode.NonZeroWinding, false);
          if (this.childUserData != null)
          {
            this.windowSet((MivaFen.Rendering.Core.ExtensibleGraphicPath)this.childUserData, (MivaFen.Rendering.PdfRenderingGraphicsState)
            this.graphicsState.Peek(), this.rootUserData, false);
            this.childUserData = null;
          }
        }
        this.DisposePlugin();
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.FillEvenOdd_PathPaint)
      {
        // f* fills with the even-odd rule; otherwise it follows f.
        if (this.messageLength)
        {
          this.currentLine(this.logHeader, (MivaFen.Rendering.PdfRenderingGraphicsState)
          this.graphicsState.Peek(), MivaFen.Graphics.PdfFillMode.EvenOdd, false);
          if (this.childUserData != null)
          {
            this.windowSet((MivaFen.Rendering.Core.ExtensibleGraphicPath)this.childUserData, (MivaFen.Rendering.PdfRenderingGraphicsState)
            this.graphicsState.Peek(), this.rootUserData, false);
            this.childUserData = null;
          }
        }
        this.DisposePlugin();
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.FillStroke_PathPaint)
      {
        // The fill-and-stroke operators hand the path to windowLength with a fill rule; some
        // variants close the subpath first, and all apply a pending clip after painting.
        if (this.messageLength)
        {
          this.logHeader.FreeConnection();
          this.windowLength(this.logHeader, (MivaFen.Rendering.PdfRenderingGraphicsState)
          this.graphicsState.Peek(), MivaFen.Graphics.PdfFillMode.NonZeroWinding, false);
          if (this.childUserData != null)
          {
            this.windowSet((MivaFen.Rendering.Core.ExtensibleGraphicPath)this.childUserData, (MivaFen.Rendering.PdfRenderingGraphicsState)
            this.graphicsState.Peek(), this.rootUserData, false);
            this.childUserData = null;
          }
        }
        this.DisposePlugin();
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.CloseFillStroke_PathPaint)
      {
        if (this.messageLength)
        {
          this.logHeader.FreeConnection();
          this.windowLength(this.logHeader, (MivaFen.Rendering.PdfRenderingGraphicsState)
          this.graphicsState.Peek(), MivaFen.Graphics.PdfFillMode.EvenOdd, false);
          if (this.childUserData != null)
          {
            this.windowSet((MivaFen.Rendering.Core.ExtensibleGraphicPath)this.childUserData, (MivaFen.Rendering.PdfRenderingGraphicsState)
            this.graphicsState.Peek(), this.rootUserData, false);
            this.childUserData = null;
          }
        }
        this.DisposePlugin();
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.FillEvenOddStroke_PathPaint)
      {
        if (this.messageLength)
        {
          this.windowLength(this.logHeader, (MivaFen.Rendering.PdfRenderingGraphicsState)
          this.graphicsState.Peek(), MivaFen.Graphics.PdfFillMode.NonZeroWinding, false);
          if (this.childUserData != null)
          {
            this.windowSet((MivaFen.Rendering.Core.ExtensibleGraphicPath)this.childUserData, (MivaFen.Rendering.PdfRenderingGraphicsState)
            this.graphicsState.Peek(), this.rootUserData, false);
            this.childUserData = null;
          }
        }
        this.DisposePlugin();
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.CloseFillEvenOddStroke_PathPaint)
      {
        if (this.messageLength)
        {
          this.windowLength(this.logHeader, (MivaFen.Rendering.PdfRenderingGraphicsState)
          this.graphicsState.Peek(), MivaFen.Graphics.PdfFillMode.EvenOdd, false);
          if (this.childUserData != null)
          {
            this.windowSet((MivaFen.Rendering.Core.ExtensibleGraphicPath)this.childUserData, (MivaFen.Rendering.PdfRenderingGraphicsState)
            this.graphicsState.Peek(), this.rootUserData, false);
            this.childUserData = null;
          }
        }
        this.DisposePlugin();
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.ClipEvenOddNonZeroWinding_PathClipping)
      {
        // W ignores a path of exactly two points whose first recorded operator code is 0, leaving
        // any earlier pending clip in place. Otherwise the path object itself becomes the pending
        // clip with the nonzero rule.
        if (this.logHeader.PointsCount == 2 && this.logHeader.Operators[this.logHeader.OperatorsStart] == 0)
        {
          return;
        }
        this.childUserData = this.logHeader;
        this.rootUserData = MivaFen.Graphics.PdfFillMode.NonZeroWinding;
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.ClipEvenOdd_PathClipping)
      {
        // W* follows the same rule as W but records the even-odd fill rule.
        if (this.logHeader.PointsCount == 2 && this.logHeader.Operators[this.logHeader.OperatorsStart] == 0)
        {
          return;
        }
        this.childUserData = this.logHeader;
        this.rootUserData = MivaFen.Graphics.PdfFillMode.EvenOdd;
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.ExecuteObject_Shading)
      {
        // sh builds the shading from the named resource and the current CTM while visible; a
        // missing resource gives a null shading, which is still passed to reasonDisposed.
        if (this.messageLength)
        {
          MivaFen.Core.Cos.PdfCosName shadingResourcesName = objectOperands[0] as MivaFen.Core.Cos.PdfCosName;
          MivaFen.Rendering.Core.GraphicShading shading = UpdateStub(this.graphicsState.Peek(), shadingResourcesName);
          this.reasonDisposed(shading, (MivaFen.Rendering.PdfRenderingGraphicsState)
          this.graphicsState.Peek());
        }
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.ExecuteObject_XObject)
      {
        // Hidden XObjects are skipped before their resource is even resolved.
        if (this.messageLength == false) return;

        MivaFen.Core.Cos.PdfCosName xObjectResourcesName = objectOperands[0] as MivaFen.Core.Cos.PdfCosName;
        MivaFen.Core.Cos.PdfCosObject xObject = (MivaFen.Core.Cos.PdfCosObject)(this.context as PdfContentStreamContainer).GetXObjectResource(xObjectResourcesName);
        // A name that resolves to nothing goes to the final else branch and is reported as
        // MissingObject.
        if (xObject != null)
        {
          MivaFen.Core.Cos.PdfCosStream xStream = xObject as MivaFen.Core.Cos.PdfCosStream;
          // A non-stream object is reported as InvalidObjectType and the operator is abandoned.
          if (xStream == null)
          {
            switch (this.dataDisposed)
            {
              case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                throw new MivaFen.Core.Exceptions.PdfInvalidDataException(VectorAttribute.SearchPackage(2546) + xObjectResourcesName.Value + VectorAttribute.SearchPackage(2563));
              case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowException:
              case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors:
              case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors:
              case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
              case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                MivaFen.Rendering.PdfRenderingError error = new MivaFen.Rendering.PdfRenderingError(this.urlPosition, MivaFen.Rendering.PdfRenderingErrorType.InvalidObjectType, VectorAttribute.SearchPackage(2546) + xObjectResourcesName.Value + VectorAttribute.SearchPackage(2563));
                this.rootReason.Add(error);
                if (this.dataDisposed == MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors) throw new MivaFen.Core.Exceptions.PdfInvalidDataException(error.Message);
                break;
            }
            return;
          }
          // A stream with no data is reported as MissingImageData, but processing continues to the
          // Subtype check.
          if (xStream.InternalStream == null || xStream.InternalStream.Length == 0)
          {
            switch (this.dataDisposed)
            {
              case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                throw new MivaFen.Core.Exceptions.PdfInvalidDataException(VectorAttribute.SearchPackage(2610) + xObjectResourcesName.Value);
              case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowException:
              case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors:
              case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors:
              case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
              case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                MivaFen.Rendering.PdfRenderingError error = new MivaFen.Rendering.PdfRenderingError(this.urlPosition, MivaFen.Rendering.PdfRenderingErrorType.MissingImageData, VectorAttribute.SearchPackage(2610) + xObjectResourcesName.Value);
                this.rootReason.Add(error);
                if (this.dataDisposed == MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors) throw new MivaFen.Core.Exceptions.PdfInvalidDataException(error.Message);
                break;
            }
          }
          MivaFen.Core.Cos.PdfCosName type = xStream[MivaFen.Core.PdfNames.Subtype] as MivaFen.Core.Cos.PdfCosName;
          // An XObject without a Subtype name is skipped silently.
          if (type == null)
          {
            return;
          }
          if (type.Value == VectorAttribute.SearchPackage(2661))
          {
            // Image subtype: the stream is decoded with syncObjectHeader; masks go to
            // variableList, other images to childHandler, and a successful draw returns.
            MivaFen.Content.PdfVisualImage image = MivaFen.Imaging.PdfImageDecoder.Decode(xStream, true, true, false, this.syncObjectHeader);
            if (image != null)
            {
              if (image.ImageStream != null)
              {
                if (image.IsImageMask == true)
                {
                  this.variableList(new MivaFen.Rendering.Core.GraphicImage(new MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface(image, true)), (MivaFen.Rendering.PdfRenderingGraphicsState)
                  this.graphicsState.Peek());
                }
                else
                {
                  this.childHandler(new MivaFen.Rendering.Core.GraphicImage(new MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface(image, false)), (MivaFen.Rendering.PdfRenderingGraphicsState)
                  this.graphicsState.Peek());
                }
                return;
              }
            }
            // Reached only when decoding produced no image or no image stream; the problem is
            // reported as MissingImageData.
            switch (this.dataDisposed)
            {
              case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                throw new MivaFen.Core.Exceptions.PdfInvalidDataException(VectorAttribute.SearchPackage(2674) + xObjectResourcesName.Value + VectorAttribute.SearchPackage(2709));
              case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowException:
              case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors:
              case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors:
              case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
              case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                MivaFen.Rendering.PdfRenderingError error2 = new MivaFen.Rendering.PdfRenderingError(this.urlPosition, MivaFen.Rendering.PdfRenderingErrorType.MissingImageData, VectorAttribute.SearchPackage(2674) + xObjectResourcesName.Value + VectorAttribute.SearchPackage(2709));
                this.rootReason.Add(error2);
                if (this.dataDisposed == MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors) throw new MivaFen.Core.Exceptions.PdfInvalidDataException(error2.Message);
                break;
            }
          }
          else if (type.Value == VectorAttribute.SearchPackage(2752))
          {
            // Form subtype: Parent is set to the container's object only for the duration of the
            // lockSet callback and set back to null afterwards.
            xStream[MivaFen.Core.PdfNames.Parent] = (MivaFen.Core.Cos.PdfCosObject)(this.context as PdfContentStreamContainer).ContentStreamContainer;
            this.lockSet(xStream, (MivaFen.Rendering.PdfRenderingGraphicsState)
            this.graphicsState.Peek(), false);
            xStream[MivaFen.Core.PdfNames.Parent] = null;
          }
        }
        else
        {
          switch (this.dataDisposed)
          {
            case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
              throw new MivaFen.Core.Exceptions.PdfInvalidDataException(VectorAttribute.SearchPackage(2546) + xObjectResourcesName.Value + VectorAttribute.SearchPackage(2763));
            case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowException:
            case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors:
            case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors:
            case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
            case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
              MivaFen.Rendering.PdfRenderingError error = new MivaFen.Rendering.PdfRenderingError(this.urlPosition, MivaFen.Rendering.PdfRenderingErrorType.MissingObject, VectorAttribute.SearchPackage(2546) + xObjectResourcesName.Value + VectorAttribute.SearchPackage(2763));
              this.rootReason.Add(error);
              if (this.dataDisposed == MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors) throw new MivaFen.Core.Exceptions.PdfInvalidDataException(error.Message);
              break;
          }
        }
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.ExecuteObject_InlineImage)
      {
        // The inline image data is always consumed from the stream by HandleInlineImage, and is
        // drawn only while visible.
        MivaFen.Content.PdfVisualImage image = this.HandleInlineImage(this.context as PdfContentStreamContainer, null, true, this.syncObjectHeader);
        if (this.messageLength == false) return;
        // Mask and non-mask images are dispatched as for image XObjects; a null image or stream
        // falls through to the MissingImageData switch.
        if (image != null && image.ImageStream != null)
        {
          if (image.IsImageMask == true)
          {
            this.variableList(new MivaFen.Rendering.Core.GraphicImage(new MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface(image, true)), (MivaFen.Rendering.PdfRenderingGraphicsState)
            this.graphicsState.Peek());
          }
          else
          {
            this.childHandler(new MivaFen.Rendering.Core.GraphicImage(new MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface(image, false)), (MivaFen.Rendering.PdfRenderingGraphicsState)
            this.graphicsState.Peek());
          }
          return;
        }
        switch (this.dataDisposed)
        {
          case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
            throw new MivaFen.Core.Exceptions.PdfInvalidDataException(VectorAttribute.SearchPackage(2802));
          case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowException:
          case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors:
          case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors:
          case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
          case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
            MivaFen.Rendering.PdfRenderingError error2 = new MivaFen.Rendering.PdfRenderingError(this.urlPosition, MivaFen.Rendering.PdfRenderingErrorType.MissingImageData, VectorAttribute.SearchPackage(2802));
            this.rootReason.Add(error2);
            if (this.dataDisposed == MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors) throw new MivaFen.Core.Exceptions.PdfInvalidDataException(error2.Message);
            break;
        }
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.BeginText)
      {
        // BT takes the next text-object number and stamps it on the state. Tm and Tlm are set to
        // one shared identity matrix, and ChangeFile to a separate identity.
        MivaFen.Rendering.PdfRenderingGraphicsState state = (MivaFen.Rendering.PdfRenderingGraphicsState)
        this.graphicsState.Peek();
        this.FindView++;
        state.ConnectDialog = this.FindView;
        state.Tm = new MivaFen.Graphics.PdfMatrix();
        state.Tlm = state.Tm;
        state.ChangeFile = new MivaFen.Graphics.PdfMatrix();
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.EndText)
      {
        MivaFen.Rendering.PdfRenderingGraphicsState state = (MivaFen.Rendering.PdfRenderingGraphicsState)
        this.graphicsState.Peek();
        // ET sends the path collected on the state during the text object to windowSet, with the
        // nonzero rule and true, then clears it so that it is not applied twice.
        if (state.UnregisterXmlFile != null)
        {
          this.windowSet(state.UnregisterXmlFile, state, MivaFen.Graphics.PdfFillMode.NonZeroWinding, true);
          state.UnregisterXmlFile = null;
        }
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetTextMatrix)
      {
        // Tm makes Tm and Tlm share the new matrix, while ChangeFile gets an independent copy that
        // glyph placement advances.
        MivaFen.Graphics.PdfMatrix matrix = new MivaFen.Graphics.PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
        MivaFen.Rendering.PdfRenderingGraphicsState state = (MivaFen.Rendering.PdfRenderingGraphicsState)
        this.graphicsState.Peek();
        state.Tm = matrix;
        state.Tlm = matrix;
        state.ChangeFile = new MivaFen.Graphics.PdfMatrix(matrix);
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetTextRenderingMode)
      {
        MivaFen.Rendering.PdfRenderingGraphicsState state = (MivaFen.Rendering.PdfRenderingGraphicsState)
        this.graphicsState.Peek();
        // Tr converts operand 1 through int to the rendering mode enum.
        state.TextRenderingMode = (MivaFen.Graphics.Text.PdfTextRenderingMode)(int)doubleOperands[1];
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetHorizontalScaling)
      {
        MivaFen.Rendering.PdfRenderingGraphicsState state = (MivaFen.Rendering.PdfRenderingGraphicsState)
        this.graphicsState.Peek();
        // Tz is given in percent and stored as a factor: 100 becomes 1.0 and 50 becomes 0.5.
        // JoinQueue and Show multiply horizontal moves by it.
        state.HorizontalScaling = doubleOperands[1] / 100d;
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetTextRise)
      {
        MivaFen.Rendering.PdfRenderingGraphicsState state = (MivaFen.Rendering.PdfRenderingGraphicsState)
        this.graphicsState.Peek();
        state.TextRise = doubleOperands[1];
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetCharacterSpacing)
      {
        MivaFen.Rendering.PdfRenderingGraphicsState state = (MivaFen.Rendering.PdfRenderingGraphicsState)
        this.graphicsState.Peek();
        // Tc is added to every glyph advance in JoinQueue; Tw below is added only after
        // single-byte code 32 in HideBookmark.
        state.CharacterSpacing = doubleOperands[1];
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetWordSpacing)
      {
        MivaFen.Rendering.PdfRenderingGraphicsState state = (MivaFen.Rendering.PdfRenderingGraphicsState)
        this.graphicsState.Peek();
        state.WordSpacing = doubleOperands[1];
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetTextLeading)
      {
        MivaFen.Rendering.PdfRenderingGraphicsState state = (MivaFen.Rendering.PdfRenderingGraphicsState)
        this.graphicsState.Peek();
        state.TextLeading = doubleOperands[1];
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.MoveStart_Point)
      {
        // Td translates Tlm in place, then gives Tm and ChangeFile fresh copies, so later glyph
        // advances do not disturb the line matrix.
        MivaFen.Rendering.PdfRenderingGraphicsState state = (MivaFen.Rendering.PdfRenderingGraphicsState)
        this.graphicsState.Peek();
        state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
        state.Tm = new MivaFen.Graphics.PdfMatrix(state.Tlm);
        state.ChangeFile = new MivaFen.Graphics.PdfMatrix(state.Tlm);
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.MoveStart_Point_SetLeading)
      {
        MivaFen.Rendering.PdfRenderingGraphicsState state = (MivaFen.Rendering.PdfRenderingGraphicsState)
        this.graphicsState.Peek();
        // TD stores the negated ty as leading before moving: TD 0 -14 sets leading to 14 and moves
        // the line by (0,-14).
        state.TextLeading = -doubleOperands[2];
        state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
        state.Tm = new MivaFen.Graphics.PdfMatrix(state.Tlm);
        state.ChangeFile = new MivaFen.Graphics.PdfMatrix(state.Tlm);
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.ShowNextLine)
      {
        MivaFen.Rendering.PdfRenderingGraphicsState state = (MivaFen.Rendering.PdfRenderingGraphicsState)
        this.graphicsState.Peek();
        // T* moves the line matrix down by the leading and resets Tm and ChangeFile to copies of
        // it.
        state.Tlm.Translate(0, -state.TextLeading);
        state.Tm = new MivaFen.Graphics.PdfMatrix(state.Tlm);
        state.ChangeFile = new MivaFen.Graphics.PdfMatrix(state.Tlm);
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetFontAndSize)
      {
        // Tf resolves or synthesises the font through AttachConfig; the size is stored separately
        // and scales every glyph in JoinQueue.
        MivaFen.Core.Cos.PdfCosName fontName = objectOperands[0] as MivaFen.Core.Cos.PdfCosName;
        double fontSize = doubleOperands[1];
        MivaFen.Rendering.PdfRenderingGraphicsState state = (MivaFen.Rendering.PdfRenderingGraphicsState)
        this.graphicsState.Peek();
        state.ReduceFunction = this.AttachConfig(state, fontName);
        state.FontSize = fontSize;
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.ShowText || op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.ShowText_NextLineAndShow)
      {
        // The string operand is shown only while visible.
        if (this.messageLength)
        {
          this.UpdateProcess(objectOperands[0]);
        }
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.ShowText_NextLineAndShowText)
      {
        // ' moves to the next line like T* and then shows its string.
        if (this.messageLength)
        {
          MivaFen.Rendering.PdfRenderingGraphicsState state = (MivaFen.Rendering.PdfRenderingGraphicsState)
          this.graphicsState.Peek();
          state.Tlm.Translate(0, -state.TextLeading);
          state.Tm = new MivaFen.Graphics.PdfMatrix(state.Tlm);
          state.ChangeFile = new MivaFen.Graphics.PdfMatrix(state.Tlm);
          this.UpdateProcess(objectOperands[0]);
        }
      }
      else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.ShowText_NextLineAndShowText1)
      {
        if (this.messageLength)
        {
          MivaFen.Rendering.PdfRenderingGraphicsState state = (MivaFen.Rendering.PdfRenderingGraphicsState)
          this.graphicsState.Peek();
          // " sets word spacing from operand 1 and character spacing from operand 2, then moves to
          // the next line and shows the string.
          state.WordSpacing = doubleOperands[1];
          state.CharacterSpacing = doubleOperands[2];
          state.Tlm.Translate(0, -state.TextLeading);
          state.Tm = new MivaFen.Graphics.PdfMatrix(state.Tlm);
          state.ChangeFile = new MivaFen.Graphics.PdfMatrix(state.Tlm);
          this.UpdateProcess(objectOperands[0]);
        }
      }
      else if (System.Enum.IsDefined(typeof(MivaFen.Graphics.Operators.PdfContentStreamOperatorType), op) == false)
      {
        // An operator value outside the enum is reported as InvalidPageContentToken under the
        // current mode.
        string errmsg = VectorAttribute.SearchPackage(2887);
        switch (this.dataDisposed)
        {
          case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowException:
          case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
          throw new MivaFen.Core.Exceptions.PdfInvalidPageContentException(errmsg);          
          case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors:
          case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors:
          case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
          case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
          MivaFen.Rendering.PdfRenderingError error = new MivaFen.Rendering.PdfRenderingError(this.urlPosition, MivaFen.Rendering.PdfRenderingErrorType.InvalidPageContentToken, errmsg);
          this.rootReason.Add(error);
          if (this.dataDisposed == MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors || this.dataDisposed == MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors) throw new MivaFen.Core.Exceptions.PdfInvalidPageContentException(errmsg);
          break;
        }
      }
    }
    
    public override void HandleEndParsing()
    {
    }
    
    /// <summary>
    /// Applies an ExtGState dictionary to a state in place. Each numeric entry falls back to the
    /// state's current value, so absent keys leave settings untouched, and an unresolved resource
    /// changes nothing and raises no callback.
    /// </summary>
    private void EnableXmlFile(MivaFen.Core.Cos.PdfCosName urlPosition, MivaFen.Graphics.PdfGraphicsState filterEnabled)
    {
      MivaFen.Core.Cos.PdfCosDictionary graphicState = (MivaFen.Core.Cos.PdfCosDictionary)(this.context as PdfContentStreamContainer).GetGraphicsStateResource(urlPosition);
      if (graphicState != null)
      {
        filterEnabled.LineWidth = graphicState.GetKeyValueAsNumber(MivaFen.Core.PdfNames.LW, filterEnabled.LineWidth);
        filterEnabled.LineCap = (MivaFen.Graphics.PdfLineCap)(int)graphicState.GetKeyValueAsNumber(MivaFen.Core.PdfNames.LC, (int)filterEnabled.LineCap);
        filterEnabled.LineJoin = (MivaFen.Graphics.PdfLineJoin)(int)graphicState.GetKeyValueAsNumber(MivaFen.Core.PdfNames.LJ, (int)filterEnabled.LineJoin);
        filterEnabled.MiterLimit = graphicState.GetKeyValueAsNumber(MivaFen.Core.PdfNames.ML, filterEnabled.MiterLimit);
        filterEnabled.FillAlpha = graphicState.GetKeyValueAsNumber(MivaFen.Core.PdfNames.ca, filterEnabled.FillAlpha);
        filterEnabled.StrokeAlpha = graphicState.GetKeyValueAsNumber(MivaFen.Core.PdfNames.CA, filterEnabled.StrokeAlpha);

        //Smask
        MivaFen.Core.Cos.PdfCosDictionary sMask = graphicState[MivaFen.Core.PdfNames.SMask] as MivaFen.Core.Cos.PdfCosDictionary;
        // A soft-mask dictionary becomes a soft mask built with keywordsInstance; a name equal to
        // the looked-up value removes the mask, and any other name leaves it.
        if (sMask != null)
        {
          (filterEnabled as MivaFen.Rendering.PdfRenderingGraphicsState).ChangeAddin = MivaFen.Rendering.Core.GraphicSoftMask.DisableDevice(sMask, this.keywordsInstance);
        }
        else
        {
          MivaFen.Core.Cos.PdfCosName sName = graphicState[MivaFen.Core.PdfNames.SMask] as MivaFen.Core.Cos.PdfCosName;
          if (sName != null)
          {
            if (sName.Value == VectorAttribute.SearchPackage(2960))
            {
              (filterEnabled as MivaFen.Rendering.PdfRenderingGraphicsState).ChangeAddin = null;
            }
          }
        }

        //fire graphics state parameter change
        this.currentWrapper((MivaFen.Rendering.PdfRenderingGraphicsState)filterEnabled);
       
        //blend mode
        try
        {
          // The blend mode is handled after currentWrapper, so that callback still sees the
          // previous mode. BM is read with a default, one looked-up alias is mapped to that
          // default, the first character is dropped and the rest is parsed case-insensitively. An
          // unknown name or an empty string throws inside the try and is swallowed, keeping the
          // old blend mode and skipping logList.
          string blendMode = graphicState.GetKeyValueAsString(MivaFen.Core.PdfNames.BM, VectorAttribute.SearchPackage(2971));
          if (blendMode == VectorAttribute.SearchPackage(2986)) blendMode = VectorAttribute.SearchPackage(2971);
          filterEnabled.BlendMode = (MivaFen.Graphics.PdfBlendMode)System.Enum.Parse(typeof(MivaFen.Graphics.PdfBlendMode), blendMode.Substring(1), true);
          this.logList((MivaFen.Rendering.PdfRenderingGraphicsState)filterEnabled);
        }
        catch
        {
        }
      }
    }
    
    /// <summary>
    /// Resolves a shading resource by name and builds it through the dictionary overload; a missing
    /// resource reaches that overload as null and yields null.
    /// </summary>
    private MivaFen.Rendering.Core.GraphicShading UpdateStub(MivaFen.Graphics.PdfGraphicsState urlPosition, MivaFen.Core.Cos.PdfCosName filterEnabled)
    {
      MivaFen.Core.Cos.PdfCosDictionary shadingResource = (MivaFen.Core.Cos.PdfCosDictionary)(this.context as PdfContentStreamContainer).GetShadingResource(filterEnabled);
      
      return this.UpdateStub(urlPosition, shadingResource);
    }
    
    /// <summary>
    /// Builds a shading from either a shading dictionary or a shading pattern, recognised by its
    /// PatternType key. For a pattern, its Matrix is read and its Shading sub-dictionary is used.
    /// Without a pattern matrix, the shading gets an identity Matrix and a copy of the current CTM.
    /// </summary>
    private MivaFen.Rendering.Core.GraphicShading UpdateStub(MivaFen.Graphics.PdfGraphicsState urlPosition, MivaFen.Core.Cos.PdfCosDictionary filterEnabled)
    {
      MivaFen.Rendering.Core.GraphicShading shading = null;
      MivaFen.Graphics.PdfMatrix shadingMatrix = null;
      if (filterEnabled != null)
      {
        if (filterEnabled[MivaFen.Core.PdfNames.PatternType] != null)
        {
          MivaFen.Core.Cos.PdfCosArray m = filterEnabled[MivaFen.Core.PdfNames.Matrix] as MivaFen.Core.Cos.PdfCosArray;
          if (m != null)
          {
            double[] ma = ToolbarHelper.SearchPackage(m);
            // Only the first six numbers of the Matrix array are used, as a, b, c, d, e and f: [2
            // 0 0 2 10 10] becomes a scale of 2 with an offset of (10,10).
            shadingMatrix = new MivaFen.Graphics.PdfMatrix(ma[0], ma[1], ma[2], ma[3], ma[4], ma[5]);
          }    
          filterEnabled = filterEnabled[MivaFen.Core.PdfNames.Shading] as MivaFen.Core.Cos.PdfCosDictionary;
        }
        if (filterEnabled != null)
        {
          shading = MivaFen.Rendering.Core.GraphicShading.ViewImage(filterEnabled, this.keywordsInstance);
        }
      }
      if (shading != null)
      {
        if (shadingMatrix != null)
        {
          // Both Matrix and CTM refer to the same pattern matrix object, and the current CTM is
          // not involved.
          shading.Matrix = shadingMatrix;
          shading.CTM = shadingMatrix;
        }
        else
        {
          shading.Matrix = new MivaFen.Graphics.PdfMatrix();
          shading.CTM = new MivaFen.Graphics.PdfMatrix(urlPosition.CTM);
        }
      }
      return shading;
    }
    
    /// <summary>
    /// Returns the font parser for a font resource name and stores the font dictionary on the
    /// state. It checks the name cache first, then the object-number cache shared between
    /// converters, and only then builds a parser and records it.
    /// </summary>
    private SeldaZo.BookmarkFactory AttachConfig(MivaFen.Graphics.PdfGraphicsState urlPosition, MivaFen.Core.Cos.PdfCosName filterEnabled)
    {
      SeldaZo.BookmarkFactory parser = null;
      // The name cache key is a fixed prefix plus the resource name, so the same name in another
      // converter's resources does not collide here.
      string fontHash = VectorAttribute.SearchPackage(3093) + filterEnabled.Value;
      long fontIndex = 0;
      MivaFen.Core.Cos.PdfCosDictionary fontCosDic = (MivaFen.Core.Cos.PdfCosDictionary)(this.context as PdfContentStreamContainer).GetFontResource(filterEnabled);
      if (fontCosDic == null)
      {
        // A missing font is reported under the current mode; when that does not throw, a default
        // Type1 dictionary with WinAnsiEncoding is synthesised. fontIndex stays 0, so only the
        // name cache records its parser.
        string errmsg = VectorAttribute.SearchPackage(3098) + filterEnabled.Value + VectorAttribute.SearchPackage(3109);
        switch (this.dataDisposed)
        {
          case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:         
          throw new MivaFen.Core.Exceptions.PdfInvalidPageContentException(errmsg);          
          case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowException:
          case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors:
          case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors:
          case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
          case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
          MivaFen.Rendering.PdfRenderingError error = new MivaFen.Rendering.PdfRenderingError(this.urlPosition, MivaFen.Rendering.PdfRenderingErrorType.MissingObject, errmsg);
          this.rootReason.Add(error);
          if (this.dataDisposed == MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors) throw new MivaFen.Core.Exceptions.PdfInvalidPageContentException(errmsg);
          break;
        }
        // create a default font
        fontCosDic = new MivaFen.Core.Cos.PdfCosDictionaryContainer();
        fontCosDic[MivaFen.Core.PdfNames.Type] = MivaFen.Core.PdfNames.Font;
        fontCosDic[MivaFen.Core.PdfNames.Subtype] = MivaFen.Core.PdfNames.Type1;
        fontCosDic[MivaFen.Core.PdfNames.Encoding] = MivaFen.Core.PdfNames.WinAnsiEncoding;
        fontCosDic[MivaFen.Core.PdfNames.BaseFont] = new MivaFen.Core.Cos.PdfCosName(VectorAttribute.SearchPackage(3142));
      }
      else
      {
        MivaFen.Core.Cos.PdfCosDictionaryContainer dic = fontCosDic as MivaFen.Core.Cos.PdfCosDictionaryContainer;
        if (dic != null)
        {
          // The original object number identifies the font dictionary across converters that share
          // currentFilter; 0 means there is none.
          fontIndex = dic.OriginalObjectNumber;
        }
      }
      // FontDictionary is set before any cache lookup, so a cache hit still updates the state's
      // dictionary.
      urlPosition.FontDictionary = fontCosDic;

      if (this.lastManager.ContainsKey(fontHash))
      {
        parser = (SeldaZo.BookmarkFactory)this.lastManager[fontHash];
      }
      else
      {
        if (fontIndex != 0)
        {
          // A hit in the shared number cache returns immediately without adding to the name cache,
          // so later Tf operators with the same name repeat this lookup.
          if (this.currentFilter.ContainsKey(fontIndex))
          {
            parser = (SeldaZo.BookmarkFactory)this.currentFilter[fontIndex];
            return parser;
          }
        }

        // encoding actually holds DescendantFonts and content holds CharProcs; they steer the
        // factory choice only when Subtype is absent.
        MivaFen.Core.Cos.PdfCosName subType = fontCosDic[MivaFen.Core.PdfNames.Subtype] as MivaFen.Core.Cos.PdfCosName;
        MivaFen.Core.Cos.PdfCosObject encoding = fontCosDic[MivaFen.Core.PdfNames.DescendantFonts];
        MivaFen.Core.Cos.PdfCosObject content = fontCosDic[MivaFen.Core.PdfNames.CharProcs];

        if (subType != null)
        {
          // Subtype picks the factory: one looked-up value uses TeltanexInfo.SearchPackage,
          // another uses DisableDevice, and every other value, listed or not, uses ShowDatabase
          // with the substitution settings.
          if (subType.Value == VectorAttribute.SearchPackage(3163))
          {
            parser = SeldaZo.TeltanexInfo.SearchPackage(fontCosDic, this.session);
          }
          else if (subType.Value == VectorAttribute.SearchPackage(3176))
          {
            parser = SeldaZo.TeltanexInfo.ShowDatabase(fontCosDic, this.session);
          }
          else if (subType.Value == VectorAttribute.SearchPackage(3189))
          {
            parser = SeldaZo.TeltanexInfo.ShowDatabase(fontCosDic, this.session);
          }
          else if (subType.Value == VectorAttribute.SearchPackage(3206))
          {
            parser = SeldaZo.TeltanexInfo.ShowDatabase(fontCosDic, this.session);
          }
          else if (subType.Value == VectorAttribute.SearchPackage(3225))
          {
            parser = SeldaZo.TeltanexInfo.DisableDevice(fontCosDic);
          }
          else
          {
            parser = SeldaZo.TeltanexInfo.ShowDatabase(fontCosDic, this.session);
          }
        }
        else if (content != null)
        {
          parser = SeldaZo.TeltanexInfo.DisableDevice(fontCosDic);
        }
        else if (encoding != null)
        {
          parser = SeldaZo.TeltanexInfo.SearchPackage(fontCosDic, this.session);
        }
        else
        {
          parser = SeldaZo.TeltanexInfo.ShowDatabase(fontCosDic, this.session);
        }

        // A null parser is not cached, so the next Tf with that font tries to build it again.
        if (parser != null)
        {
          this.lastManager[fontHash] = parser;
          if (fontIndex != 0)
          {
            this.currentFilter[fontIndex] = parser;
          }
        }
      }

      return parser;
    }
    
    /// <summary>
    /// Shows a string or a TJ array with the top state's font; with no font nothing happens. The
    /// glyph list is reset first, so JoinQueue records orientation from the first glyph of this
    /// operator. firstTimer is raised and the path builder reset once, after all elements.
    /// </summary>
    private void UpdateProcess(MivaFen.Core.Cos.PdfCosObject urlPosition)
    {
      MivaFen.Rendering.PdfRenderingGraphicsState state = (MivaFen.Rendering.PdfRenderingGraphicsState)
      this.graphicsState.Peek();
      if (state.ReduceFunction == null) return;
      state.DisableForm = new System.Collections.Generic.List<MivaFen.Rendering.Core.Fonts.GlyphDisplayContext>();
      if (urlPosition.Type == MivaFen.Core.Cos.PdfCosObjectType.Array)
      {
        MivaFen.Core.Cos.PdfCosArray textArray = urlPosition as MivaFen.Core.Cos.PdfCosArray;
        // TJ strings are shown in order. Numbers shift the position by the negated value in
        // thousandths of the font size: 250 at size 12 calls Show with -3. Elements of other types
        // are skipped.
        for (int i = 0; i < textArray.Length; i++)
        {
          if (textArray[i].Type == MivaFen.Core.Cos.PdfCosObjectType.String)
          {
            this.HideBookmark(state, (MivaFen.Core.Cos.PdfCosString)textArray[i]);
          }
          else if (textArray[i].Type == MivaFen.Core.Cos.PdfCosObjectType.Number)
          {
            //kerning
            this.Show(state, -((MivaFen.Core.Cos.PdfCosNumber)textArray[i]).Value * state.FontSize * 0.001);
          }
        }
      }
      else if (urlPosition.Type == MivaFen.Core.Cos.PdfCosObjectType.String)
      {
        MivaFen.Core.Cos.PdfCosString textString = urlPosition as MivaFen.Core.Cos.PdfCosString;
        this.HideBookmark(state, textString);
      }
      this.firstTimer(state);
      this.logHeader.ViewImage();
    }
    
    /// <summary>
    /// Walks the string's bytes one character code at a time. ShowComponent returns the code and
    /// its byte count, and ReduceControl maps the code to a CID. A negative CID places no glyph,
    /// but the index still advances by the code's byte count.
    /// </summary>
    private void HideBookmark(MivaFen.Rendering.PdfRenderingGraphicsState urlPosition, MivaFen.Core.Cos.PdfCosString filterEnabled)
    {
      byte[] data = filterEnabled.BinaryValue;
      int i = 0;
      int len = 0;
      int codelen = 0;
      int cid = -1;
      while (i < data.Length)
      {
        len = urlPosition.ReduceFunction.DeleteClient.ShowComponent(data, i, out codelen);
        cid = urlPosition.ReduceFunction.DeleteClient.ReduceControl(len);
        if (cid >= 0)
        {
          // calc pos text matrix
          this.JoinQueue(urlPosition, cid);
        }
        // Word spacing applies only to a single-byte code 32 and is added after that glyph's own
        // advance; a two-byte code with value 32 gets none.
        if (len == 32 && codelen == 1)
        {
          this.Show(urlPosition, urlPosition.WordSpacing);
        }
        i += codelen;
      }
    }
    
    /// <summary>
    /// Moves the glyph position by a distance: along x scaled by Tz when DetachOutline is true,
    /// otherwise along y unscaled. For example, -3 at Tz 0.5 moves x by -1.5.
    /// </summary>
    private void Show(MivaFen.Rendering.PdfRenderingGraphicsState urlPosition, double filterEnabled)
    {
      if (urlPosition.ReduceFunction.DetachOutline == true)
      {
        urlPosition.ChangeFile.Translate(filterEnabled * urlPosition.HorizontalScaling, 0);
      }
      else
      {
        urlPosition.ChangeFile.Translate(0, filterEnabled);
      }
    }
    
    /// <summary>
    /// Places one glyph: it offsets the origin for vertical writing, records the glyph's index and
    /// position, builds its vector outline when applicable, and advances ChangeFile by the glyph
    /// width plus character spacing.
    /// </summary>
    private void JoinQueue(MivaFen.Rendering.PdfRenderingGraphicsState urlPosition, int filterEnabled)
    {
      // Font size, horizontal scaling and rise in one matrix: size 12, Tz 1 and rise 2 give [12 0
      // 0 12 0 2].
      MivaFen.Graphics.PdfMatrix fontSizeScaleTextRiseMatrix = new MivaFen.Graphics.PdfMatrix((urlPosition.FontSize) * urlPosition.HorizontalScaling, 0, 0, urlPosition.FontSize, 0, urlPosition.TextRise);
      int glyphIndex = urlPosition.ReduceFunction.CheckDevice(filterEnabled);
      MivaFen.Graphics.PdfMatrix newTextMatrix = null;
      
      // Vertical writing: ChangeFile is copied before it is shifted back by the glyph's position
      // vector from entries 3 and 4, because the advance step restores that copy. For example, v =
      // (500, 880) at size 10 shifts by (-5, -8.8).
      if (urlPosition.ReduceFunction.DetachOutline == false)
      {
        newTextMatrix = new MivaFen.Graphics.PdfMatrix(urlPosition.ChangeFile);
        // vertical writing     
        urlPosition.ReduceFunction.IncreaseConfig(filterEnabled, this.currentMessage);

        double v1x = this.currentMessage[3] * 0.001;
        double v1y = this.currentMessage[4] * 0.001;
        double v1xScaled = v1x * urlPosition.FontSize;
        double v1yScaled = v1y * urlPosition.FontSize;
        urlPosition.ChangeFile.Translate(-v1xScaled, -v1yScaled);
      }

      MivaFen.Graphics.PdfMatrix glyphMatrix = new MivaFen.Graphics.PdfMatrix(urlPosition.ChangeFile);
      glyphMatrix.Multiply(fontSizeScaleTextRiseMatrix);

      // For the first glyph of a show operator only orientation and scale are kept, with the
      // translation zeroed.
      if (urlPosition.DisableForm.Count == 0)
      {
        urlPosition.InsertXmlFile = new MivaFen.Graphics.PdfMatrix(glyphMatrix);
        urlPosition.InsertXmlFile.TX = 0;
        urlPosition.InsertXmlFile.TY = 0;
      }

      // The glyph's origin is the translation part of the combined glyph matrix.
      MivaFen.Rendering.Core.Fonts.GlyphDisplayContext glyphdisplay = new MivaFen.Rendering.Core.Fonts.GlyphDisplayContext();
      glyphdisplay.GlyphIndex = glyphIndex;
      glyphdisplay.X = glyphMatrix.TX;
      glyphdisplay.Y = glyphMatrix.TY;
      urlPosition.DisableForm.Add(glyphdisplay);
      // DisposeImage fills currentMessage; entry 2 is read as the width w0 for the outline step.
      bool success =urlPosition.ReduceFunction.DisposeImage(filterEnabled, this.currentMessage);
      double w0 = this.currentMessage[2];
      
      // A vector outline is built only when the font's FormatStub.UncheckPane differs from
      // AssemblySerializer.keywordsInstance. It is skipped for code 32 mapped to glyph 0 when
      // DeleteClient.FreeConnection equals a looked-up value.
      if(urlPosition.ReduceFunction.ReplaceGroup.FormatStub.UncheckPane != AssemblySerializer.keywordsInstance)
      {
        if (!(filterEnabled == 32 && glyphIndex == 0 && urlPosition.ReduceFunction.DeleteClient.FreeConnection == VectorAttribute.SearchPackage(3238)))
        {
          // For one BaseFont value, JoinBuilder receives a width of 0; the advance below reads
          // currentMessage[2] directly, so it is not affected.
          if (urlPosition.FontDictionary.GetKeyValueAsString(MivaFen.Core.PdfNames.BaseFont, "") == VectorAttribute.SearchPackage(3271))
          {
            w0 = 0;
          }
          // The path builder is reset before JoinBuilder writes the outline into it; UpdateProcess
          // resets it again after the operator.
          this.logHeader.ViewImage();
          MivaFen.Rendering.Core.Fonts.GlyphDefinition gd = urlPosition.ReduceFunction.ReplaceGroup.FormatStub.JoinBuilder(glyphIndex, urlPosition.ReduceFunction, w0, this.logHeader);
          glyphdisplay.VectorGlyph = gd;
        }
      }

      // Apply the scaling by the horizontal scaling parameter.
      if (urlPosition.ReduceFunction.DetachOutline == true)
      {
        // Horizontal advance is (width × 0.001 × size + Tc) × Tz. Width 600, size 12, Tc 0.5 and
        // Tz 1 give 7.7; with Tz 0.8 they give 6.16.
        double translateX = (currentMessage[2] * 0.001 * urlPosition.FontSize + urlPosition.CharacterSpacing) * urlPosition.HorizontalScaling;
        urlPosition.ChangeFile.Translate(translateX, 0);
      }
      else
      {
        // Metrics are queried again because DisposeImage has since written into the same buffer.
        // The saved pre-shift matrix is restored and moved by width × 0.001 × size + Tc, without
        // Tz: -1000 at size 10 with Tc 0 moves by -10.
        urlPosition.ReduceFunction.IncreaseConfig(filterEnabled, this.currentMessage);
        double w1y = this.currentMessage[2];
        double translateY = (w1y * 0.001 * urlPosition.FontSize + urlPosition.CharacterSpacing);
        urlPosition.ChangeFile = newTextMatrix;
        urlPosition.ChangeFile.Translate(0, translateY);
      }
    }
    
    /// <summary>
    /// Decides whether a marked-content property dictionary is visible. The result is true when
    /// captionEnabled is null, when the Type matches neither looked-up value, when a membership
    /// dictionary has no usable OCGs, or when its policy matches none of the four values.
    /// </summary>
    internal bool BatchBuildDialog(MivaFen.Core.Cos.PdfCosDictionary urlPosition, MivaFen.Rendering.PdfLayerRenderTarget filterEnabled)
    {
      bool result = true;
      if (this.captionEnabled != null)
      {
        string type = urlPosition.GetKeyValueAsString(MivaFen.Core.PdfNames.Type, "");
        // A single group is evaluated directly by DeployVector.
        if (type == VectorAttribute.SearchPackage(3286))
        {
          result = this.DeployVector(urlPosition, filterEnabled);
        }
        else if (type == VectorAttribute.SearchPackage(3295))
        {
          // OCGs may be an array or a single dictionary; a single dictionary is wrapped in an
          // array so both take the same loop.
          MivaFen.Core.Cos.PdfCosArray ocgs = urlPosition[MivaFen.Core.PdfNames.OCGs] as MivaFen.Core.Cos.PdfCosArray;
          if (ocgs == null)
          {
            MivaFen.Core.Cos.PdfCosDictionary tmpDic = urlPosition[MivaFen.Core.PdfNames.OCGs] as MivaFen.Core.Cos.PdfCosDictionary;
            if (tmpDic != null)
            {
              ocgs = new MivaFen.Core.Cos.PdfCosArray();
              ocgs.Add(tmpDic);
            }
          }
          if (ocgs != null)
          {
            System.Collections.Generic.List<bool> states = new System.Collections.Generic.List<bool>();
            for (int i = 0; i < ocgs.Length; i++)
            {
              // A non-dictionary entry is skipped.
              MivaFen.Core.Cos.PdfCosDictionary group = ocgs[i] as MivaFen.Core.Cos.PdfCosDictionary;
              if (group != null) states.Add(this.DeployVector(group, filterEnabled));
            }
            bool[] values = states.ToArray();
            // The default policy string is the same value as the OR branch, so a membership
            // dictionary without P is visible if any group is on.
            string policy = urlPosition.GetKeyValueAsString(MivaFen.Core.PdfNames.P, VectorAttribute.SearchPackage(3306));

            // Four policies: all on (AND), any on (OR), none on (negated OR) and not all on
            // (negated AND). For states [true,false] they give false, true, false and true. For an
            // empty list they give true, false, true and false.
            if (policy == VectorAttribute.SearchPackage(3319))
            {
              result = true;
              for (int i = 0; i < values.Length; i++)
              {
                result &= values[i];
              }
            }
            else if (policy == VectorAttribute.SearchPackage(3306))
            {
              result = false;
              for (int i = 0; i < values.Length; i++)
              {
                result |= values[i];
              }
            }
            else if (policy == VectorAttribute.SearchPackage(3332))
            {
              result = false;
              for (int i = 0; i < values.Length; i++)
              {
                result |= values[i];
              }
              result = !result;
            }
            else if (policy == VectorAttribute.SearchPackage(3347))
            {
              result = true;
              for (int i = 0; i < values.Length; i++)
              {
                result &= values[i];
              }
              result = !result;
            }
          }
        }
      }
      return result;
    }
    
    /// <summary>
    /// Visibility of one group for the target. The base is a custom ViewState entry, which
    /// Usage/View may override, and for the Print or Export targets the matching usage entry may
    /// override again. Each override applies only when its state equals one of the two looked-up
    /// values, with the last match taking precedence.
    /// </summary>
    private bool DeployVector(MivaFen.Core.Cos.PdfCosDictionary urlPosition, MivaFen.Rendering.PdfLayerRenderTarget filterEnabled)
    {
      // With no target every group counts as visible, matching how BDC skips layer checks entirely
      // in that case.
      if (filterEnabled == MivaFen.Rendering.PdfLayerRenderTarget.None)
      {
        return true;
      }

      bool result = urlPosition.GetKeyValueAsString(MivaFen.Core.PdfCustomNames.ViewState, "") == VectorAttribute.SearchPackage(3362);
      MivaFen.Core.Cos.PdfCosDictionary usage = urlPosition[MivaFen.Core.PdfNames.Usage] as MivaFen.Core.Cos.PdfCosDictionary;
      if (usage != null)
      {
        MivaFen.Core.Cos.PdfCosDictionary dic = usage[MivaFen.Core.PdfNames.View] as MivaFen.Core.Cos.PdfCosDictionary;
        if (dic != null)
        {
          string state = dic.GetKeyValueAsString(MivaFen.Core.PdfNames.ViewState, "");
          if (state == VectorAttribute.SearchPackage(3362))
          {
            result = true;
          }
          else if (state == VectorAttribute.SearchPackage(3369))
          {
            result = false;
          }
        }
        // Only the Print and Export targets consult a further usage dictionary; any other target
        // keeps the result from the View step.
        switch (filterEnabled)
        {
          case MivaFen.Rendering.PdfLayerRenderTarget.Print:
            {
              MivaFen.Core.Cos.PdfCosDictionary printDictionary = usage[MivaFen.Core.PdfNames.Print] as MivaFen.Core.Cos.PdfCosDictionary;
              if (printDictionary != null)
              {
                string state = printDictionary.GetKeyValueAsString(MivaFen.Core.PdfNames.PrintState, "");
                if (state == VectorAttribute.SearchPackage(3362))
                {
                  result = true;
                }
                else if (state == VectorAttribute.SearchPackage(3369))
                {
                  result = false;
                }
              }
            }
            break;
          case MivaFen.Rendering.PdfLayerRenderTarget.Export:
            {
              MivaFen.Core.Cos.PdfCosDictionary exportDictionary = usage[MivaFen.Core.PdfNames.Export] as MivaFen.Core.Cos.PdfCosDictionary;
              if (exportDictionary != null)
              {
                string state = exportDictionary.GetKeyValueAsString(MivaFen.Core.PdfNames.ExportState, "");
                if (state == VectorAttribute.SearchPackage(3362))
                {
                  result = true;
                }
                else if (state == VectorAttribute.SearchPackage(3369))
                {
                  result = false;
                }
              }
            }
            break;
        }
      }
      return result;
    }
  }
}
