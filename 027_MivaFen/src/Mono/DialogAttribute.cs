/*
 * Walks a PDF content stream operator by operator and turns what it draws into a flat list of
 * visual objects: paths, images, shadings, text runs and, optionally, grouped form XObjects.
 * HandleOperator is the single entry point; it keeps a graphics state stack, a pending list of
 * path items, a stack of optional content groups and a marked content identifier with its nesting
 * depth. Path construction operators only append items, and the painting, clipping or end-path
 * operator that follows turns them into one object and clears them. Text and marked content
 * operators are also handed to a FileOptions helper that shares the same context. Form XObjects
 * are parsed by a nested instance whose results are wrapped or merged into this one.
 */
namespace MivaFen.Mono
{
    using System;
    using System.Collections.Generic;
    using MivaFen;
    using MivaFen.Content; using MivaFen.Content.Fonts;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.Graphics.OptionalContent;
    using MivaFen.Graphics.Operators;

    /// <summary>
    /// A content parser that collects visual objects while it parses. Callers read the result
    /// through DisableSolution once parsing is done.
    /// </summary>
    internal class DialogAttribute : MivaFen.Content.PdfContentParser
    {
        #region Fields

        /// <summary>
        /// One entry per open marked content level, holding the optional content group in force at
        /// that level. The constructor pushes an initial entry, which may be null.
        /// </summary>
        private Stack<PdfOptionalContentBase> syncObjectInitialized;

        /// <summary>
        /// Helper that receives the text and marked content operators; its BuildLine list holds the
        /// text pieces produced by the last show-text operator.
        /// </summary>
        private FileOptions logLength;

        /// <summary>
        /// Path items gathered since the last painting, clipping or end-path operator, stored in
        /// the coordinates given by the operands, before the CTM is applied.
        /// </summary>
        private List<PdfPathItem> uriID;

        /// <summary>
        /// Output list of visual objects in content stream order; nested form results are appended
        /// here or wrapped into one form object.
        /// </summary>
        private List<PdfVisualObject> childFilter;

        /// <summary>
        /// Marked content identifier stamped on every emitted object, or -1 when no identified
        /// marked content sequence is open.
        /// </summary>
        private int rootLog;

        /// <summary>
        /// Depth of marked content nesting counted from the sequence that set rootLog; when it
        /// falls back to 0, rootLog is reset to -1.
        /// </summary>
        private int dataInitialized;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Top-level constructor: starts from a new default graphics state and no enclosing
        /// optional content group.
        /// </summary>
        internal DialogAttribute(PdfContentStreamContainer activeUserData, int generatorHandle, byte[] filterList)
            : this(new PdfGraphicsState(), activeUserData, generatorHandle, null, filterList)
        {
        }

        /// <summary>
        /// Nested constructor, also used for form XObjects so the child inherits the caller's
        /// graphics state, marked content identifier and optional content group.
        /// </summary>
        internal DialogAttribute(PdfGraphicsState activeUserData, PdfContentStreamContainer generatorHandle, int filterList, PdfOptionalContentBase optionsToken, byte[] uriMap)
            : base(generatorHandle, activeUserData, uriMap)
        {
            this.childFilter = new List<PdfVisualObject>();
            // The text helper is built over the same container, graphics state, identifier and
            // buffer so its text pieces line up with the objects emitted here.
            this.logLength = new FileOptions(generatorHandle, activeUserData, filterList, uriMap);
            this.uriID = new List<PdfPathItem>();
            this.rootLog = filterList;
            // An inherited identifier counts as one open level, so an inner end-marked-content
            // operator without a matching begin cannot clear it below zero; with -1 nothing is
            // open yet.
            this.dataInitialized = filterList != -1 ? 1 : 0;
            this.syncObjectInitialized = new Stack<PdfOptionalContentBase>();
            // Seeds the stack so InsertNetwork has a value before any marked content operator is
            // seen.
            this.syncObjectInitialized.Push(optionsToken);
        }

        #endregion Constructors

        #region Internal properties

        /// <summary>
        /// Optional content group for objects emitted at the current point: the top of the stack,
        /// or null when the stack is empty.
        /// </summary>
        internal PdfOptionalContentBase InsertNetwork
        {
            get
            {
                PdfOptionalContentBase container = null;
                if (this.syncObjectInitialized.Count > 0)
                {
                    container = this.syncObjectInitialized.Peek();
                }
                return container;
            }
        }

        /// <summary>
        /// Visual objects collected so far; the same list instance is returned, not a snapshot.
        /// </summary>
        internal List<PdfVisualObject> DisableSolution
        {
            get { return this.childFilter; }
        }

        #endregion Internal properties

        #region Public methods

        /// <summary>
        /// Dispatches one operator with its numeric operands and object operands. ancestors holds
        /// the form XObject streams currently being parsed up the call chain and guards against
        /// recursion.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // The context is handed to the text helper on every call so both work against the same
            // resource domain.
            CommandLoader editorEngine = this.context as CommandLoader;
            this.logLength.Context = editorEngine;

            // Operators that change state modify the state at the top of the stack in place; save
            // and restore replace the top.
            PdfGraphicsState graphicsState = this.graphicsState.Peek();

            if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // True only when the first operand is a name equal to the string from
                // EditComponent(454863); only then is a name second operand resolved to an
                // optional content group.
                bool optionalContent = false;
                // Defaults to the enclosing group, so a sequence that names no group inherits the
                // one already in force.
                PdfOptionalContentBase container = this.InsertNetwork;

                if (objectOperands.Count > 0)
                {
                    PdfCosName tag = objectOperands[0] as PdfCosName;
                    optionalContent = tag != null && tag.Value == EmulatorEventArgs.EditComponent(454863);
                }

                if (objectOperands.Count > 1)
                {
                    PdfCosDictionary properties = objectOperands[1] as PdfCosDictionary;
                    if (properties != null)
                    {
                        // Takes the MCID from a property dictionary, -1 when absent. Only the
                        // first identifier is kept while one is already set, so nested sequences
                        // keep the outer identifier.
                        int index = properties.FreeDisk(PdfNames.MCID, -1);
                        if (index != -1 && this.rootLog == -1)
                        {
                            this.rootLog = index;
                        }
                    }

                    // A name second operand refers to a named property list that the container
                    // resolves through PublishAssistant.
                    PdfCosName name = objectOperands[1] as PdfCosName;
                    if (name != null && optionalContent)
                    {
                        string propertiesName = name.Value;
                        container = this.contentStreamContainer.PublishAssistant(propertiesName);
                    }
                }

                // Example: from rootLog -1 and depth 0, a sequence with MCID 5 sets rootLog to 5
                // and depth to 1; a nested begin-marked-content raises it to 2, and two end
                // operators bring it to 0 and reset rootLog to -1.
                if (this.rootLog != -1)
                {
                    this.dataInitialized++;
                }
                // Pushed even when no group applies, so the matching end operator pops exactly one
                // entry.
                this.syncObjectInitialized.Push(container);
                // The helper is synchronised with the current graphics state before it sees the
                // operator.
                this.logLength.ReplaceIcon(graphicsState);
                this.logLength.HandleOperator(op, doubleOperands, objectOperands, ancestors);
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // Depth only grows while an identifier is active; with none open it stays 0.
                if (this.dataInitialized > 0)
                {
                    this.dataInitialized++;
                }
                // Repeats the current group so the stack depth tracks nesting and the end
                // operator's pop leaves the enclosing group in place.
                this.syncObjectInitialized.Push(this.InsertNetwork);
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                if (this.dataInitialized > 0)
                {
                    this.dataInitialized--;
                }
                // Reaching depth 0 closes the identified sequence, so later objects get -1 until
                // another identifier is seen.
                if (this.dataInitialized == 0)
                {
                    this.rootLog = -1;
                }
                // Guarded so an unmatched end operator on an empty stack is ignored.
                if (this.syncObjectInitialized.Count > 0)
                {
                    this.syncObjectInitialized.Pop();
                }
            }
            else if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // The new state starts as a copy of the current one's values and becomes the top
                // of the stack, so later changes are undone by the restore operator.
                PdfGraphicsState newState = new PdfGraphicsState();
                newState.UpdateFromGraphicsState(graphicsState);
                this.graphicsState.Push(newState);
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                this.graphicsState.Pop();
            }
            else if (op == PdfContentStreamOperatorType.SetGraphicsState)
            {
                PdfCosName name = objectOperands[0] as PdfCosName;
                // Keeps the resource name of the graphics state parameter dictionary; it is copied
                // onto each emitted object as FindContext.
                graphicsState.UncheckFile = name.Value;

                // Looks the name up among the ExtGState resources of the current resource domain;
                // when nothing is found no parameter changes.
                PdfCosDictionary container = PdfContentStreamContainer.OpenAspect((this.context as CommandLoader).DisconnectDomain, PdfNames.ExtGState, name) as PdfCosDictionary;
                if (container != null)
                {
                    // Each parameter falls back to the value already in the state, so keys missing
                    // from the dictionary leave it unchanged.
                    graphicsState.LineWidth = container.GetKeyValueAsNumber(PdfNames.LW, graphicsState.LineWidth);
                    graphicsState.LineCap = (PdfLineCap)container.GetKeyValueAsNumber(PdfNames.LC, (int)graphicsState.LineCap);
                    graphicsState.LineJoin = (PdfLineJoin)container.GetKeyValueAsNumber(PdfNames.LJ, (int)graphicsState.LineJoin);
                    graphicsState.MiterLimit = container.GetKeyValueAsNumber(PdfNames.ML, graphicsState.MiterLimit);
                    graphicsState.FillAlpha = container.GetKeyValueAsNumber(PdfNames.ca, graphicsState.FillAlpha);
                    graphicsState.StrokeAlpha = container.GetKeyValueAsNumber(PdfNames.CA, graphicsState.StrokeAlpha);
                    graphicsState.FillOverprint = container.GetKeyValueAsBool(PdfNames.op, graphicsState.FillOverprint);
                    graphicsState.StrokeOverprint = container.GetKeyValueAsBool(PdfNames.OP, graphicsState.StrokeOverprint);
                    graphicsState.OverprintMode = container.FreeDisk(PdfNames.OPM, graphicsState.OverprintMode);
                    try
                    {
                        // The default comes from EditComponent(15094); Substring(1) drops the
                        // first character before a case-insensitive Enum.Parse.
                        string blendMode = container.GetKeyValueAsString(PdfNames.BM, EmulatorEventArgs.EditComponent(15094));
                        // An unrecognised or unusable blend mode value throws and is caught below,
                        // leaving BlendMode as it was.
                        graphicsState.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendMode.Substring(1), true);
                    }
                    catch
                    {
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                this.HandleConcatenateMatrix(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineWidth)
            {
                this.HandleSetLineWidth(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineCap)
            {
                this.HandleSetLineCap(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineJoin)
            {
                this.HandleSetLineJoin(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineDashPattern)
            {
                this.HandleSetLineDashPattern(graphicsState, doubleOperands, objectOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveTo || op == PdfContentStreamOperatorType.LineTo)
            {
                // Path operands are read from index 1 onward; index 0 is not read by any path
                // operator here.
                PdfPathItem pathItem = new PdfPathItem(op == PdfContentStreamOperatorType.MoveTo ? PdfPathItemType.MoveTo : PdfPathItemType.LineTo);
                // Points stay untransformed; the CTM in force when the path is painted is applied
                // later in DisposeCondition.
                pathItem.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]) };
                this.uriID.Add(pathItem);
            }
            else if (op == PdfContentStreamOperatorType.CCurveTo)
            {
                PdfPathItem pathItem = new PdfPathItem(PdfPathItemType.CCurveTo);
                pathItem.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[3], doubleOperands[4]), new PdfPoint(doubleOperands[5], doubleOperands[6]) };
                this.uriID.Add(pathItem);
            }
            else if (op == PdfContentStreamOperatorType.VCurveTo || op == PdfContentStreamOperatorType.YCurveTo)
            {
                PdfPathItem pathItem = new PdfPathItem(op == PdfContentStreamOperatorType.VCurveTo ? PdfPathItemType.VCurveTo : PdfPathItemType.YCurveTo);
                pathItem.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[3], doubleOperands[4]) };
                this.uriID.Add(pathItem);
            }
            else if (op == PdfContentStreamOperatorType.Rectangle)
            {
                PdfPathItem pathItem = new PdfPathItem(PdfPathItemType.Rectangle);
                // Stored as two corners: example x 10, y 20, width 30, height 40 gives (10, 20)
                // and (40, 60).
                pathItem.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]),
                                                   new PdfPoint(doubleOperands[1] + doubleOperands[3], doubleOperands[2] + doubleOperands[4]) };
                this.uriID.Add(pathItem);
            }
            else if (op == PdfContentStreamOperatorType.CloseSubpath)
            {
                PdfPathItem pathItem = new PdfPathItem(PdfPathItemType.CloseSubpath);
                this.uriID.Add(pathItem);
            }
            else if (op == PdfContentStreamOperatorType.Stroke)
            {
                // Stroke emits the pending path with a pen and clears it.
                this.LoadDrive(graphicsState);
            }
            else if (op == PdfContentStreamOperatorType.CloseStroke)
            {
                // Close-and-stroke first appends a close item so the emitted path ends closed.
                PdfPathItem pathItem = new PdfPathItem(PdfPathItemType.CloseSubpath);
                this.uriID.Add(pathItem);
                this.LoadDrive(graphicsState);
            }
            else if (op == PdfContentStreamOperatorType.FillNonZero || op == PdfContentStreamOperatorType.FillNonZero2 || op == PdfContentStreamOperatorType.FillOddEven)
            {
                // Fill-only painting; the rule is chosen inside ReplaceOptions from the operator.
                this.ReplaceOptions(graphicsState, op);
            }
            else if (op == PdfContentStreamOperatorType.FillNonZeroStroke || op == PdfContentStreamOperatorType.FillEvenOddStroke)
            {
                // Fill and stroke in one object, with both brush and pen.
                this.UnregisterConnection(graphicsState, op);
            }
            else if (op == PdfContentStreamOperatorType.CloseFillNonZeroStroke || op == PdfContentStreamOperatorType.CloseFillEvenOddStroke)
            {
                // The close variants append a close item before the same fill-and-stroke handling.
                PdfPathItem pathItem = new PdfPathItem(PdfPathItemType.CloseSubpath);
                this.uriID.Add(pathItem);

                this.UnregisterConnection(graphicsState, op);
            }
            else if (op == PdfContentStreamOperatorType.EndPath)
            {
                // End-path paints nothing; DeployToolbar decides whether the pending items are
                // discarded or kept as an unpainted path object.
                this.DeployToolbar(graphicsState);
            }
            else if (op == PdfContentStreamOperatorType.SetClipNonZero || op == PdfContentStreamOperatorType.SetClipEvenOdd)
            {
                // Clipping emits a clip path object and installs it in the state but leaves the
                // pending items in place, so the painting or end-path operator that follows still
                // sees them.
                this.UpdateDisk(graphicsState, op);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                PdfCosName name = objectOperands[0] as PdfCosName;
                // Resolves the name among the XObject resources of the current domain; when it is
                // not a stream nothing is emitted.
                PdfCosStream container = PdfContentStreamContainer.OpenAspect(editorEngine.DisconnectDomain, PdfNames.XObject, name) as PdfCosStream;
                if (container != null)
                {
                    // The subtype string is compared with two values from EditComponent; any other
                    // subtype produces nothing.
                    string subtype = container.ReplaceSolution(EmulatorEventArgs.EditComponent(439), "");
                    if (subtype == EmulatorEventArgs.EditComponent(12840))
                    {
                        // Pixel data is decoded only when HideSymbol is set; otherwise an empty
                        // image object carries just the metadata filled in below.
                        PdfVisualImage image = editorEngine.HideSymbol ? MivaFen.Imaging.PdfImageDecoder.Decode(container, false, true, false, null) : new PdfVisualImage();
                        image.CosStream = container;
                        image.ImageID = name.Value;
                        // The unit square mapped through the CTM gives the image's four corners on
                        // the page.
                        PdfPoint[] imageCorners = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
                        graphicsState.CTM.TransformPoints(imageCorners);
                        image.ImageCorners = imageCorners;
                        image.Width = container.FreeDisk(PdfNames.Width, 0);
                        image.Height = container.FreeDisk(PdfNames.Height, 0);
                        if (image.DisplayWidth != 0)
                        {
                            // Resolution in dots per inch from pixels per display unit at 72 units
                            // per inch: 600 pixels over a display width of 144 gives 600 * 72 /
                            // 144 = 300. Skipped when the display size is 0.
                            image.DpiX = image.Width * 72 / image.DisplayWidth;
                        }
                        if (image.DisplayHeight != 0)
                        {
                            image.DpiY = image.Height * 72 / image.DisplayHeight;
                        }
                        image.BitsPerComponent = container.FreeDisk(PdfNames.BitsPerComponent, 0);
                        // The color space is built only when the stream has the key, so otherwise
                        // the image keeps its default.
                        if (container[PdfNames.ColorSpace] != null)
                        {
                            image.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(container[PdfNames.ColorSpace]);
                        }

                        PdfVisualObject visualObject = new PdfImageVisualObject(image, this.contentStreamContainer);
                        // The CTM is copied so later changes to the live state do not move an
                        // already emitted object.
                        visualObject.CTM = new PdfMatrix(graphicsState.CTM);
                        visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
                        // Each emitted object records the clip path, alpha, overprint settings and
                        // graphics state name in force at this moment, as well as the marked
                        // content identifier and optional content group.
                        visualObject.GraphicsState.ClippingPath = graphicsState.CloneDisk;
                        visualObject.GraphicsState.FillAlpha = graphicsState.FillAlpha;
                        visualObject.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
                        visualObject.GraphicsState.FillOverprint = graphicsState.FillOverprint;
                        visualObject.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
                        visualObject.GraphicsState.OverprintMode = graphicsState.OverprintMode;
                        visualObject.GraphicsState.FindContext = graphicsState.UncheckFile;
                        visualObject.MarkedContentIdentifier = this.rootLog;
                        visualObject.OptionalContentGroup = this.InsertNetwork;
                        this.childFilter.Add(visualObject);
                    }
                    else if (subtype == EmulatorEventArgs.EditComponent(14729))
                    {
                        // A form already being parsed higher up the chain is skipped, which stops
                        // a form that draws itself from recursing without end; the whole call
                        // returns without emitting anything.
                        if (ancestors.Contains(container))
                        {
                            return;
                        }

                        // Added before the nested parse and removed after it, so the same form can
                        // still appear again elsewhere on the page.
                        ancestors.Add(container);

                        PdfCosArray matrixArray = container[PdfNames.Matrix] as PdfCosArray;
                        if (matrixArray != null)
                        {
                            // The form's Matrix is applied to the state returned by Create; that
                            // state is used for the nested parse and for transforming the BBox
                            // below.
                            double[] form = matrixArray.FormatPlugin();
                            PdfMatrix matrix = new PdfMatrix(form);

                            graphicsState = PdfGraphicsState.Create(graphicsState);
                            graphicsState.CTM.Multiply(matrix);
                        }

                        // The child parser inherits the graphics state, marked content identifier,
                        // current optional content group and work buffer.
                        DialogAttribute contentParser = new DialogAttribute(graphicsState, new PdfFormXObject(container), this.rootLog, this.InsertNetwork, this.workBuffer);
                        // The current domain is set as the form's Parent only while its content is
                        // parsed, and cleared afterwards.
                        container[PdfNames.Parent] = editorEngine.DisconnectDomain;

                        PdfCosDictionary parent = editorEngine.DisconnectDomain;
                        // The form becomes the resource domain for lookups made during the nested
                        // parse; the previous domain is restored immediately after, and this order
                        // must be kept or later lookups on this page would search the form's
                        // resources.
                        editorEngine.DisconnectDomain = container;
                        contentParser.Context = editorEngine;
                        contentParser.ParseContent(container.DecodedStream, true, true, ancestors);
                        container[PdfNames.Parent] = null;
                        editorEngine.DisconnectDomain = parent;

                        ancestors.Remove(container);

                        // When ExitEditor is set the form's objects are kept together in one form
                        // object; otherwise they are merged into this list as if drawn directly.
                        if (editorEngine.ExitEditor)
                        {
                            PdfPoint[] xObjectCorners = null;
                            double xMin = 0, yMin = 0, xMax = 0, yMax = 0;
                            PdfCosArray bbox = container[PdfNames.BBox] as PdfCosArray;
                            if (bbox != null)
                            {
                                double[] bboxArray = bbox.FormatPlugin();
                                // Normalises the BBox whichever corner order it uses: [100, 50, 0,
                                // 0] gives xMin 0, yMin 0, xMax 100, yMax 50, so width 100 and
                                // height 50. Without a BBox the corners stay null and width and
                                // height stay 0.
                                xMin = Math.Min(bboxArray[0], bboxArray[2]);
                                yMin = Math.Min(bboxArray[1], bboxArray[3]);
                                xMax = Math.Max(bboxArray[0], bboxArray[2]);
                                yMax = Math.Max(bboxArray[1], bboxArray[3]);

                                xObjectCorners = new PdfPoint[] { new PdfPoint(xMin, yMin), new PdfPoint(xMax, yMin), new PdfPoint(xMax, yMax), new PdfPoint(xMin, yMax) };
                                graphicsState.CTM.TransformPoints(xObjectCorners);
                            }

                            List<PdfVisualObject> pdfVisualObjects = new List<PdfVisualObject>();

                            // The child's objects are copied into a new list that the form
                            // object's collection is built from.
                            for (int index = 0; index < contentParser.DisableSolution.Count; index++)
                            {
                                pdfVisualObjects.Add(contentParser.DisableSolution[index]);
                            }

                            PdfFormXObjectVisualObject visualObject = new PdfFormXObjectVisualObject(this.contentStreamContainer);
                            visualObject.FormXObjectID = name.Value;
                            visualObject.VisualObjects = new PdfVisualObjectCollection(pdfVisualObjects);
                            visualObject.CTM = new PdfMatrix(graphicsState.CTM);
                            visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
                            visualObject.GraphicsState.FillAlpha = graphicsState.FillAlpha;
                            visualObject.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
                            visualObject.GraphicsState.ClippingPath = graphicsState.CloneDisk;
                            visualObject.GraphicsState.FillOverprint = graphicsState.FillOverprint;
                            visualObject.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
                            visualObject.GraphicsState.OverprintMode = graphicsState.OverprintMode;
                            visualObject.GraphicsState.FindContext = graphicsState.UncheckFile;
                            visualObject.FormXObjectCorners = xObjectCorners;
                            visualObject.Width = xMax - xMin;
                            visualObject.Height = yMax - yMin;

                            PdfCosDictionary groupDictionary = container[PdfNames.Group] as PdfCosDictionary;
                            if (groupDictionary != null)
                            {
                                // A Group dictionary on the form is turned into a transparency
                                // group on the emitted object.
                                visualObject.TransparencyGroup = PdfGroupXObject.ClearPlugin(groupDictionary);
                            }

                            visualObject.MarkedContentIdentifier = this.rootLog;
                            visualObject.OptionalContentGroup = this.InsertNetwork;
                            this.childFilter.Add(visualObject);
                        }
                        else
                        {
                            // Flattening keeps the child objects in order, each with the
                            // identifier and group it was given by the child parser.
                            for (int index = 0; index < contentParser.DisableSolution.Count; index++)
                            {
                                this.childFilter.Add(contentParser.DisableSolution[index]);
                            }
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // The inline image's parameter dictionary is obtained from lastFont.FindContext
                // over the work buffer.
                PdfCosDictionary imageDictionary = this.lastFont.FindContext(this.workBuffer, 0, 0);

                PdfVisualImage image = new PdfVisualImage();
                image.ImageID = null;
                PdfPoint[] imageCorners = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
                graphicsState.CTM.TransformPoints(imageCorners);
                image.ImageCorners = imageCorners;
                // Width and height are each read from one key and, if that gives 0, from a second
                // key.
                image.Width = imageDictionary.FreeDisk(EmulatorEventArgs.EditComponent(25537), 0);
                if (image.Width == 0)
                {
                    image.Width = imageDictionary.FreeDisk(EmulatorEventArgs.EditComponent(13143), 0);
                }
                image.Height = imageDictionary.FreeDisk(EmulatorEventArgs.EditComponent(25550), 0);
                if (image.Height == 0)
                {
                    image.Height = imageDictionary.FreeDisk(EmulatorEventArgs.EditComponent(26299), 0);
                }
                if (image.DisplayWidth != 0)
                {
                    image.DpiX = image.Width * 72 / image.DisplayWidth;
                }
                if (image.DisplayHeight != 0)
                {
                    image.DpiY = image.Height * 72 / image.DisplayHeight;
                }

                // Decoding goes through a container built over the current resource domain; when
                // it returns null, the image keeps no stream, color space or bit depth.
                PdfVisualImage decodedImage = this.HandleInlineImage(new PdfContentStreamContainer(editorEngine.DisconnectDomain as PdfCosDictionaryContainer), imageDictionary, editorEngine.HideSymbol, null);
                if (decodedImage != null)
                {
                    image.ImageStream = decodedImage.ImageStream;
                    image.ColorSpace = decodedImage.ColorSpace;
                    image.BitsPerComponent = decodedImage.BitsPerComponent;
                }

                PdfVisualObject visualObject = new PdfImageVisualObject(image, this.contentStreamContainer);
                visualObject.CTM = new PdfMatrix(graphicsState.CTM);
                visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
                visualObject.GraphicsState.ClippingPath = graphicsState.CloneDisk;
                visualObject.GraphicsState.FillAlpha = graphicsState.FillAlpha;
                visualObject.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
                visualObject.GraphicsState.FillOverprint = graphicsState.FillOverprint;
                visualObject.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
                visualObject.GraphicsState.OverprintMode = graphicsState.OverprintMode;
                visualObject.GraphicsState.FindContext = graphicsState.UncheckFile;
                visualObject.MarkedContentIdentifier = this.rootLog;
                visualObject.OptionalContentGroup = this.InsertNetwork;
                this.childFilter.Add(visualObject);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // Color space names are resolved against the current resource domain.
                this.HandleSetStrokeColorSpace(graphicsState, editorEngine.DisconnectDomain, objectOperands[0] as PdfCosName);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                this.HandleSetFillColorSpace(graphicsState, editorEngine.DisconnectDomain, objectOperands[0] as PdfCosName);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColor)
            {
                this.HandleSetStrokeColor(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                this.HandleSetStrokeColor(graphicsState, doubleOperands);
                // When the stroke color space is Pattern and a name operand is present, the color
                // space is replaced by a pattern color space carrying that name.
                if (objectOperands.Count > 0 && graphicsState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                {
                    PdfPattern pattern = null;
                    PdfCosName name = objectOperands[0] as PdfCosName;
                    PdfCosDictionary container = PdfContentStreamContainer.OpenAspect((this.context as CommandLoader).DisconnectDomain, PdfNames.Pattern, name) as PdfCosDictionary;
                    if (container != null)
                    {
                        // The pattern stays null when the name is not found among the Pattern
                        // resources, and the pattern color space is still installed with it.
                        pattern = PdfPattern.OpenPackage(container);
                    }
                    graphicsState.StrokePatternColorID = name.Value;

                    graphicsState.StrokeColorSpace = new PdfPatternColorSpace(pattern);
                    graphicsState.StrokeColorSpace.ReduceEditor = name.Value;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColor)
            {
                this.HandleSetFillColor(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorN)
            {
                this.HandleSetFillColor(graphicsState, doubleOperands);
                // Same handling as for stroke, applied to the fill pattern.
                if (objectOperands.Count > 0 && graphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                {
                    PdfPattern pattern = null;
                    PdfCosName name = objectOperands[0] as PdfCosName;
                    PdfCosDictionary container = PdfContentStreamContainer.OpenAspect((this.context as CommandLoader).DisconnectDomain, PdfNames.Pattern, name) as PdfCosDictionary;
                    if (container != null)
                    {
                        pattern = PdfPattern.OpenPackage(container);
                    }
                    graphicsState.FillPatternColorID = name.Value;

                    graphicsState.FillColorSpace = new PdfPatternColorSpace(pattern);
                    graphicsState.FillColorSpace.ReduceEditor = name.Value;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetRgbStroke)
            {
                this.HandleSetRgbStroke(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetRgbFill)
            {
                this.HandleSetRgbFill(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykStroke)
            {
                this.HandleSetCmykStroke(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykFill)
            {
                this.HandleSetCmykFill(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayStroke)
            {
                this.HandleSetGrayStroke(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayFill)
            {
                this.HandleSetGrayFill(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetShading)
            {
                // Without a name operand, or when the name does not resolve to a shading, nothing
                // is emitted.
                if (objectOperands.Count > 0)
                {
                    PdfCosName name = objectOperands[0] as PdfCosName;
                    PdfCosDictionaryContainer container = PdfContentStreamContainer.OpenAspect(editorEngine.DisconnectDomain, PdfNames.Shading, name) as PdfCosDictionaryContainer;
                    if (container != null)
                    {
                        // The shading paints on its own, so the object carries no path, only the
                        // shading, the CTM and the clip in force.
                        PdfShading shading = PdfShading.FindContext(container);
                        PdfShadingVisualObject visualObject = new PdfShadingVisualObject(this.contentStreamContainer);
                        visualObject.Shading = shading;
                        visualObject.ShadingID = name.Value;
                        visualObject.CTM = new PdfMatrix(graphicsState.CTM);
                        visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
                        visualObject.GraphicsState.ClippingPath = graphicsState.CloneDisk;
                        visualObject.GraphicsState.FillAlpha = graphicsState.FillAlpha;
                        visualObject.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
                        visualObject.GraphicsState.FillOverprint = graphicsState.FillOverprint;
                        visualObject.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
                        visualObject.GraphicsState.OverprintMode = graphicsState.OverprintMode;
                        visualObject.GraphicsState.FindContext = graphicsState.UncheckFile;
                        visualObject.MarkedContentIdentifier = this.rootLog;
                        visualObject.OptionalContentGroup = this.InsertNetwork;
                        this.childFilter.Add(visualObject);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginText)
            {
                this.HandleBeginText(graphicsState);
            }
            else if (op == PdfContentStreamOperatorType.SetTextMatrix)
            {
                this.HandleSetTextMatrix(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPosition)
            {
                this.HandleMoveTextPosition(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
            {
                this.HandleMoveTextPositionSetLeading(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
            {
                this.HandleMoveStartNextTextLine(graphicsState);
            }
            else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
            {
                this.HandleSetCharacterSpacing(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetWordSpacing)
            {
                this.HandleSetWordSpacing(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
            {
                this.HandleSetTextHorizontalScaling(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextLeading)
            {
                this.HandleSetTextLeading(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextRendering)
            {
                this.HandleSetTextRendering(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextRise)
            {
                this.HandleSetTextRise(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                // Font changes go to the text helper after it is synchronised with the current
                // state; no object is emitted here.
                this.logLength.ReplaceIcon(graphicsState);
                this.logLength.HandleOperator(op, doubleOperands, objectOperands, ancestors);
            }
            else if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowText2 || op == PdfContentStreamOperatorType.ShowText3 || op == PdfContentStreamOperatorType.ShowText4)
            {
                this.logLength.ReplaceIcon(graphicsState);
                // The helper fills BuildLine with the text pieces produced by this show operator.
                this.logLength.HandleOperator(op, doubleOperands, objectOperands, ancestors);

                for (int index = 0; index < this.logLength.BuildLine.Count; index++)
                {
                    // One text object per piece, each carrying the text matrix, spacing, scaling,
                    // leading, rise and font dictionary in force at this moment.
                    PdfTextVisualObject visualObject = new PdfTextVisualObject(this.logLength.BuildLine[index], this.contentStreamContainer);
                    visualObject.RenderingMode = graphicsState.TextRenderingMode;
                    visualObject.CTM = new PdfMatrix(graphicsState.CTM);
                    visualObject.TextMatrix = new PdfMatrix(graphicsState.Tm);
                    visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
                    visualObject.GraphicsState.ClippingPath = graphicsState.CloneDisk;
                    visualObject.GraphicsState.FillAlpha = graphicsState.FillAlpha;
                    visualObject.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
                    visualObject.GraphicsState.FillOverprint = graphicsState.FillOverprint;
                    visualObject.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
                    visualObject.GraphicsState.OverprintMode = graphicsState.OverprintMode;
                    visualObject.GraphicsState.FindContext = graphicsState.UncheckFile;
                    visualObject.CharacterSpacing = graphicsState.CharacterSpacing;
                    visualObject.WordSpacing = graphicsState.WordSpacing;
                    visualObject.HorizontalScaling = graphicsState.HorizontalScaling;
                    visualObject.TextLeading = graphicsState.TextLeading;
                    visualObject.TextRise = graphicsState.TextRise;
                    visualObject.DisableStream = graphicsState.FontDictionary;
                    visualObject.LoadConnection = graphicsState.FontDictionaryID;
                    visualObject.MarkedContentIdentifier = this.rootLog;
                    visualObject.OptionalContentGroup = this.InsertNetwork;
                    this.childFilter.Add(visualObject);
                }
                // Cleared so the next show operator does not emit these pieces again.
                this.logLength.BuildLine.Clear();
            }
        }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Sets the stroke pen of a path object from the state: the current stroke color converted
        /// through the stroke color space, the line width, cap, join and dash settings. A pattern
        /// color space gives a pattern pen.
        /// </summary>
        private void BatchBuildMethod(PdfGraphicsState activeUserData, PdfPathVisualObject generatorHandle)
        {
            if (activeUserData.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                generatorHandle.Pen = new PdfPatternPen(activeUserData.StrokeColorSpace.OpenXmlFile(activeUserData.StrokeColor) as PdfPatternColor, activeUserData.LineWidth);
            }
            else
            {
                generatorHandle.Pen = new PdfPen(activeUserData.StrokeColorSpace.OpenXmlFile(activeUserData.StrokeColor), activeUserData.LineWidth);
            }
            generatorHandle.Pen.LineCap = activeUserData.LineCap;
            generatorHandle.Pen.LineJoin = activeUserData.LineJoin;
            generatorHandle.Pen.DashPattern = activeUserData.DashPattern;
            generatorHandle.Pen.DashOffset = activeUserData.DashPhase;
        }

        /// <summary>
        /// Returns new path items built from each pending item, with every point passed through the
        /// given state's CTM; items without points, such as close items, are added unchanged.
        /// Example: with a CTM that scales by 2, the point (10, 20) becomes (20, 40).
        /// </summary>
        private List<PdfPathItem> DisposeCondition(PdfGraphicsState activeUserData)
        {
            List<PdfPathItem> transformedPathItems = new List<PdfPathItem>();

            for (int index = 0; index < this.uriID.Count; index++)
            {
                PdfPathItem pathItem = new PdfPathItem(this.uriID[index]);
                if (pathItem.Points != null)
                {
                    for (int pointIndex = 0; pointIndex < pathItem.Points.Length; pointIndex++)
                    {
                        // Points are transformed at paint time, so a CTM change between building
                        // and painting the path uses the CTM in force at painting.
                        pathItem.Points[pointIndex] = activeUserData.CTM.TransformPoint(pathItem.Points[pointIndex]);
                    }
                }
                transformedPathItems.Add(pathItem);
            }

            return transformedPathItems;
        }

        /// <summary>
        /// Emits the pending path as a stroked object and starts a new pending list.
        /// </summary>
        private void LoadDrive(PdfGraphicsState activeUserData)
        {
            List<PdfPathItem> transformedPathItems = this.DisposeCondition(activeUserData);

            PdfPathVisualObject visualObject = new PdfPathVisualObject(this.contentStreamContainer);
            visualObject.PathItems = new PdfPathItemCollection(transformedPathItems);
            this.BatchBuildMethod(activeUserData, visualObject);
            visualObject.CTM = new PdfMatrix(activeUserData.CTM);
            visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
            visualObject.GraphicsState.ClippingPath = activeUserData.CloneDisk;
            visualObject.GraphicsState.FillAlpha = activeUserData.FillAlpha;
            visualObject.GraphicsState.StrokeAlpha = activeUserData.StrokeAlpha;
            visualObject.GraphicsState.FillOverprint = activeUserData.FillOverprint;
            visualObject.GraphicsState.StrokeOverprint = activeUserData.StrokeOverprint;
            visualObject.GraphicsState.OverprintMode = activeUserData.OverprintMode;
            visualObject.GraphicsState.FindContext = activeUserData.UncheckFile;
            visualObject.MarkedContentIdentifier = this.rootLog;
            visualObject.OptionalContentGroup = this.InsertNetwork;
            this.childFilter.Add(visualObject);

            // A new list rather than Clear, so later path operators never add to an item list
            // already handed on.
            this.uriID = new List<PdfPathItem>();
        }

        /// <summary>
        /// Emits the pending path as a filled object: even-odd only for FillOddEven, nonzero for
        /// both other fill operators.
        /// </summary>
        private void ReplaceOptions(PdfGraphicsState activeUserData, PdfContentStreamOperatorType generatorHandle)
        {
            List<PdfPathItem> transformedPathItems = this.DisposeCondition(activeUserData);

            PdfPathVisualObject visualObject = new PdfPathVisualObject(this.contentStreamContainer);
            visualObject.PathItems = new PdfPathItemCollection(transformedPathItems);
            visualObject.FillMode = generatorHandle == PdfContentStreamOperatorType.FillOddEven ? PdfFillMode.OddEvenRule : PdfFillMode.NonZeroWindingRule;
            // A pattern fill color space gives a pattern brush built from the converted fill
            // color; any other color space gives a plain brush.
            if (activeUserData.FillColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                visualObject.Brush = new PdfPatternBrush(activeUserData.FillColorSpace.OpenXmlFile(activeUserData.FillColor) as PdfPatternColor);
            }
            else
            {
                visualObject.Brush = new PdfBrush(activeUserData.FillColorSpace.OpenXmlFile(activeUserData.FillColor));
            }
            visualObject.CTM = new PdfMatrix(activeUserData.CTM);
            visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
            visualObject.GraphicsState.ClippingPath = activeUserData.CloneDisk;
            visualObject.GraphicsState.FillAlpha = activeUserData.FillAlpha;
            visualObject.GraphicsState.StrokeAlpha = activeUserData.StrokeAlpha;
            visualObject.GraphicsState.FillOverprint = activeUserData.FillOverprint;
            visualObject.GraphicsState.StrokeOverprint = activeUserData.StrokeOverprint;
            visualObject.GraphicsState.OverprintMode = activeUserData.OverprintMode;
            visualObject.GraphicsState.FindContext = activeUserData.UncheckFile;
            visualObject.MarkedContentIdentifier = this.rootLog;
            visualObject.OptionalContentGroup = this.InsertNetwork;
            this.childFilter.Add(visualObject);

            this.uriID = new List<PdfPathItem>();
        }

        /// <summary>
        /// Emits the pending path as one object that is both filled and stroked, with even-odd used
        /// only for the two even-odd operators.
        /// </summary>
        private void UnregisterConnection(PdfGraphicsState activeUserData, PdfContentStreamOperatorType generatorHandle)
        {
            List<PdfPathItem> transformedPathItems = this.DisposeCondition(activeUserData);

            PdfPathVisualObject visualObject = new PdfPathVisualObject(this.contentStreamContainer);
            visualObject.PathItems = new PdfPathItemCollection(transformedPathItems);
            visualObject.FillMode = (generatorHandle == PdfContentStreamOperatorType.FillEvenOddStroke || generatorHandle == PdfContentStreamOperatorType.CloseFillEvenOddStroke) ? PdfFillMode.OddEvenRule : PdfFillMode.NonZeroWindingRule;
            this.BatchBuildMethod(activeUserData, visualObject);
            if (activeUserData.FillColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                visualObject.Brush = new PdfPatternBrush(activeUserData.FillColorSpace.OpenXmlFile(activeUserData.FillColor) as PdfPatternColor);
            }
            else
            {
                visualObject.Brush = new PdfBrush(activeUserData.FillColorSpace.OpenXmlFile(activeUserData.FillColor));
            }
            visualObject.CTM = new PdfMatrix(activeUserData.CTM);
            visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
            visualObject.GraphicsState.ClippingPath = activeUserData.CloneDisk;
            visualObject.GraphicsState.FillAlpha = activeUserData.FillAlpha;
            visualObject.GraphicsState.StrokeAlpha = activeUserData.StrokeAlpha;
            visualObject.GraphicsState.FillOverprint = activeUserData.FillOverprint;
            visualObject.GraphicsState.StrokeOverprint = activeUserData.StrokeOverprint;
            visualObject.GraphicsState.OverprintMode = activeUserData.OverprintMode;
            visualObject.GraphicsState.FindContext = activeUserData.UncheckFile;
            visualObject.MarkedContentIdentifier = this.rootLog;
            visualObject.OptionalContentGroup = this.InsertNetwork;
            this.childFilter.Add(visualObject);

            this.uriID = new List<PdfPathItem>();
        }

        /// <summary>
        /// Emits the pending path as a clipping path object and makes it the state's clip, so every
        /// object emitted afterwards in this state refers to it.
        /// </summary>
        private void UpdateDisk(PdfGraphicsState activeUserData, PdfContentStreamOperatorType generatorHandle)
        {
            List<PdfPathItem> transformedPathItems = this.DisposeCondition(activeUserData);

            PdfPathVisualObject visualObject = new PdfPathVisualObject(this.contentStreamContainer);
            visualObject.PathItems = new PdfPathItemCollection(transformedPathItems);
            visualObject.FillMode = generatorHandle == PdfContentStreamOperatorType.SetClipEvenOdd ? PdfFillMode.OddEvenRule : PdfFillMode.NonZeroWindingRule;
            visualObject.IsClippingPath = true;
            visualObject.CTM = new PdfMatrix(activeUserData.CTM);
            visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
            // The clip path object itself records the clip that was in force before it.
            visualObject.GraphicsState.ClippingPath = activeUserData.CloneDisk;
            visualObject.GraphicsState.FillAlpha = activeUserData.FillAlpha;
            visualObject.GraphicsState.StrokeAlpha = activeUserData.StrokeAlpha;
            visualObject.GraphicsState.FillOverprint = activeUserData.FillOverprint;
            visualObject.GraphicsState.StrokeOverprint = activeUserData.StrokeOverprint;
            visualObject.GraphicsState.OverprintMode = activeUserData.OverprintMode;
            visualObject.GraphicsState.FindContext = activeUserData.UncheckFile;
            visualObject.MarkedContentIdentifier = this.rootLog;
            visualObject.OptionalContentGroup = this.InsertNetwork;
            this.childFilter.Add(visualObject);
            // Set after the object is filled in, so the new clip replaces the old one only for
            // later objects; restoring a saved state brings back its earlier clip.
            activeUserData.CloneDisk = visualObject;
        }

        /// <summary>
        /// Handles the end-path operator. Nothing happens when no items are pending.
        /// </summary>
        private void DeployToolbar(PdfGraphicsState activeUserData)
        {
            if (this.uriID.Count == 0)
            {
                return;
            }

            PdfPathVisualObject visualObject = null;
            if (this.childFilter.Count > 0)
            {
                // When the last emitted object is a clip path, the pending items belong to that
                // clip and are discarded instead of being emitted a second time.
                visualObject = this.childFilter[this.childFilter.Count - 1] as PdfPathVisualObject;
                if (visualObject != null && visualObject.IsClippingPath)
                {
                    this.uriID = new List<PdfPathItem>();
                    return;
                }
            }

            // Otherwise the items become a path object with neither pen nor brush, which keeps the
            // path in the output without painting it.
            List<PdfPathItem> transformedPathItems = this.DisposeCondition(activeUserData);

            visualObject = new PdfPathVisualObject(this.contentStreamContainer);
            visualObject.PathItems = new PdfPathItemCollection(transformedPathItems);
            visualObject.CTM = new PdfMatrix(activeUserData.CTM);
            visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
            visualObject.GraphicsState.ClippingPath = activeUserData.CloneDisk;
            visualObject.GraphicsState.FillAlpha = activeUserData.FillAlpha;
            visualObject.GraphicsState.StrokeAlpha = activeUserData.StrokeAlpha;
            visualObject.GraphicsState.FillOverprint = activeUserData.FillOverprint;
            visualObject.GraphicsState.StrokeOverprint = activeUserData.StrokeOverprint;
            visualObject.GraphicsState.OverprintMode = activeUserData.OverprintMode;
            visualObject.GraphicsState.FindContext = activeUserData.UncheckFile;
            visualObject.MarkedContentIdentifier = this.rootLog;
            visualObject.OptionalContentGroup = this.InsertNetwork;
            this.childFilter.Add(visualObject);

            // Clears the pending items so the next path starts empty.
            this.uriID = new List<PdfPathItem>();
        }

        #endregion Private methods
    }
}
