/*
 * Walks the operators of a PDF content stream and turns them into a flat list of visual objects:
 * paths, images, shadings, text runs and optional wrappers for form XObjects. Each object carries
 * the graphics state, clip, marked-content ID and optional content group in force when it was
 * drawn. HandleOperator is called once per operator. State operators change the top entry of the
 * inherited graphics-state stack, and path-construction operators append untransformed items to
 * pathItems. Painting and clipping operators pass that list to a builder that maps its points
 * through the CTM, emits a PdfPathVisualObject and starts a fresh path. Text operators go to a
 * QueueAttribute helper, and form XObjects are parsed by a nested PageSerializer that shares the
 * ancestors set, the resource context object and the work buffer.
 */
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.OptionalContent;
using MivaFen.Graphics.Operators;
using MivaFen.Imaging;

namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// Relies on the base PdfContentParser for the graphics-state stack, contentStreamContainer,
    /// context, workBuffer, nameMap and the Handle* helpers used below. The only member overridden
    /// here is HandleOperator, which decides what each operator adds to VisualObjects.
    /// </summary>
    class PageSerializer : PdfContentParser
    {
        /// <summary>
        /// Stack of optional content groups: one entry for each open BDC or BMC, plus the initial
        /// entry pushed by the constructor. The top entry, which may be null, is the group stamped
        /// on each new object.
        /// </summary>
        private Stack<PdfOptionalContentBase> childOptions;
        /// <summary>
        /// Text helper. It receives BDC, font and show-text operators together with the current
        /// graphics state. After a show-text operator, its RebuildPlugin list holds the segments
        /// that this parser wraps as text objects.
        /// </summary>
        private QueueAttribute strScnResource;
        /// <summary>
        /// Path-construction items in user space, not yet mapped through the CTM. They accumulate
        /// from the last painting or end-path operator up to the next one, and are replaced by a
        /// new list once a path is emitted.
        /// </summary>
        private List<PdfPathItem> pathItems;
        /// <summary>
        /// Output list, appended in content-stream order. CreateRenders depends on this order,
        /// because it inspects the last element to spot a clip emitted just before it.
        /// </summary>
        private List<PdfVisualObject> visualObjects;
        /// <summary>
        /// Marked-content ID stamped on new objects, or -1 when none applies. Once set, it is kept
        /// until the depth in addressEnabled falls back to zero, so an outer MCID wins over any
        /// inner one.
        /// </summary>
        private int currentAddress;
        /// <summary>
        /// Depth of marked-content sequences counted while currentAddress is valid. It starts at 1
        /// when the caller passes an ID and at 0 otherwise. Reaching 0 on EMC clears
        /// currentAddress.
        /// </summary>
        private int addressEnabled;

        /// <summary>
        /// Top-level constructor. It starts from a fresh graphics state and no optional content
        /// group. Pass -1 as mcContext when no marked-content ID is inherited.
        /// </summary>
        internal PageSerializer(PdfContentStreamContainer streamContainer, int mcContext, byte[] workBuffer)
            : this(new PdfGraphicsState(), streamContainer, mcContext, null, workBuffer)
        {
        }

        /// <summary>
        /// Full constructor. The Form branch of HandleOperator also uses it, so the caller's
        /// graphics state, marked-content ID and optional content group carry into the form's
        /// content.
        /// </summary>
        internal PageSerializer(PdfGraphicsState initialGraphicsState, PdfContentStreamContainer streamContainer, int mcContext, PdfOptionalContentBase initialOC,
                                byte[] workBuffer)
            : base(streamContainer, initialGraphicsState, workBuffer)
        {
            visualObjects = new List<PdfVisualObject>();
            strScnResource = new QueueAttribute(streamContainer, initialGraphicsState, mcContext, workBuffer);
            pathItems = new List<PdfPathItem>();
            currentAddress = mcContext;
            // Example: mcContext 7 gives depth 1, so the first unmatched EMC in this stream resets
            // the ID to -1. mcContext -1 gives depth 0, and the parser waits for a BDC that
            // carries an MCID.
            addressEnabled = (mcContext != -1) ? 1 : 0;
            childOptions = new Stack<PdfOptionalContentBase>();
            // Seeds the stack so that OptionalContentGroup returns initialOC outside any
            // marked-content sequence. An unbalanced EMC can pop this entry, after which the
            // property returns null.
            childOptions.Push(initialOC);
        }

        /// <summary>
        /// Group at the top of childOptions, or null when the stack is empty. It is read each time
        /// an object is created, and when BDC or BMC must inherit the enclosing group.
        /// </summary>
        internal PdfOptionalContentBase OptionalContentGroup
        {
            get
            {
                PdfOptionalContentBase oc = null;
                if (childOptions.Count > 0)
                {
                    oc = childOptions.Peek();
                }
                return oc;
            }
        }

        /// <summary>
        /// Objects collected so far. A parent serializer reads this list after parsing a form, to
        /// wrap the objects or merge them into its own list.
        /// </summary>
        internal List<PdfVisualObject> VisualObjects
        {
            get { return visualObjects; }
        }

        /// <summary>
        /// Called once per operator. Numbers arrive in doubleOperands and names, dictionaries and
        /// arrays in objectOperands. ancestors holds the form XObject streams now being parsed up
        /// the call chain. Each handled operator returns from its branch, and an operator without a
        /// branch adds nothing.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<MivaFen.Core.Cos.PdfCosDictionary> ancestors)
        {
            // Resource context for this call. Name lookups below pass resources.ResolveReference,
            // which the Form branch points at the form stream for the duration of the nested
            // parse.
            var resources = context as NodeSettings;
            // Set on every call, so the text helper works with the same resource context object as
            // this parser, including while a form is being parsed.
            strScnResource.Context = resources;
            // Top of the graphics-state stack. State operators change this entry in place, and
            // each visual object reads the values it needs from it at the moment the object is
            // created.
            var graphicsState = this.graphicsState.Peek();

            // BDC: the first operand is the tag; the second is either an inline property
            // dictionary or a resource name.
            if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                var hasOCTag = false;
                var oc = OptionalContentGroup;
                if (objectOperands.Count > 0)
                {
                    var tagName = objectOperands[0] as PdfCosName;
                    // Only the tag OC marks an optional-content sequence. With any other tag, the
                    // enclosing group is pushed unchanged.
                    hasOCTag = (tagName != null && tagName.Value == "OC");
                }

                if (objectOperands.Count > 1)
                {
                    var markedContentTag = objectOperands[1] as PdfCosDictionary;
                    if (markedContentTag != null)
                    {
                        // MCID falls back to -1 when the property dictionary lacks it, and -1
                        // means no ID here.
                        var mcid = markedContentTag.TestBookmark(PdfNames.MCID, -1);
                        if (mcid != -1)
                        {
                            // An ID already in force, whether inherited from the caller or set by
                            // an outer BDC, is kept. Example: a BDC with MCID 4 nested inside one
                            // with MCID 2 still stamps 2.
                            if (currentAddress == -1)
                            {
                                currentAddress = mcid;
                            }
                        }
                    }

                    // A name as the second operand is resolved as a group only under the OC tag. A
                    // dictionary operand is never treated as a group here.
                    var OCName = objectOperands[1] as PdfCosName;
                    if (OCName != null)
                    {
                        if (hasOCTag)
                        {
                            var ocgKey = OCName.Value;
                            // The name is looked up through the content stream container, and
                            // whatever it returns becomes the group for this sequence.
                            oc = contentStreamContainer.JoinDirectory(ocgKey);
                        }
                    }
                }

                // This BDC counts toward the depth only while an ID is in force, so its matching
                // EMC balances it. Example: at depth 0 with no ID, a BDC with MCID 5 sets the ID
                // and the depth becomes 1. Its EMC takes the depth back to 0 and clears the ID.
                if (currentAddress != -1)
                {
                    addressEnabled++;
                }

                // Pushed for every BDC, even when the group did not change, so that each EMC pops
                // exactly one entry.
                childOptions.Push(oc);
                // BDC is also forwarded to the text helper, after the helper is given the current
                // graphics state.
                strScnResource.RegisterTemplate(graphicsState);
                strScnResource.HandleOperator(op, doubleOperands, objectOperands, ancestors);
                return;
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // BMC carries no properties. The depth grows only inside an active ID scope, and
                // the current group is pushed again so that the matching EMC restores the same
                // group.
                if (addressEnabled > 0)
                {
                    addressEnabled++;
                }

                childOptions.Push(OptionalContentGroup);
                return;
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                // Mirrors the increments made by BDC and BMC. The guard keeps the depth from going
                // negative on an unbalanced EMC.
                if (addressEnabled > 0)
                {
                    addressEnabled--;
                }

                // Leaving the outermost counted sequence drops the ID, so objects after it are
                // stamped -1.
                if (addressEnabled == 0)
                {
                    currentAddress = -1;
                }

                // An EMC met with an empty stack pops nothing and simply leaves the dispatch.
                if (childOptions.Count > 0)
                {
                    childOptions.Pop();
                    return;
                }
            }
            else if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // q pushes a new state filled from the current one, so later changes to the CTM,
                // colours or clip are made on that entry and are discarded by the matching Q.
                var newGraphicsState = new PdfGraphicsState();
                newGraphicsState.UpdateFromGraphicsState(graphicsState);
                this.graphicsState.Push(newGraphicsState);
                return;
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // Q discards the top state. The entry below becomes current again, with its own
                // CTM and clip object.
                this.graphicsState.Pop();
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetGraphicsState)
            {
                // gs records the ExtGState resource name on the state even when the lookup fails.
                // Each object created later copies it into GraphicsState.LoadDialog.
                var gsName = objectOperands[0] as PdfCosName;
                graphicsState.FormatSelection = gsName.Value;

                var graphicsStateDict = PdfContentStreamContainer.SortDisk(resources.ResolveReference, PdfNames.ExtGState, gsName) as PdfCosDictionary;
                if (graphicsStateDict != null)
                {
                    // Each key falls back to the current value, so an ExtGState that omits a key
                    // leaves that setting unchanged.
                    graphicsState.LineWidth = graphicsStateDict.GetKeyValueAsNumber(PdfNames.LW, graphicsState.LineWidth);
                    graphicsState.LineCap = (PdfLineCap)graphicsStateDict.GetKeyValueAsNumber(PdfNames.LC, (int)graphicsState.LineCap);
                    graphicsState.LineJoin = (PdfLineJoin)graphicsStateDict.GetKeyValueAsNumber(PdfNames.LJ, (int)graphicsState.LineJoin);
                    graphicsState.MiterLimit = graphicsStateDict.GetKeyValueAsNumber(PdfNames.ML, graphicsState.MiterLimit);
                    graphicsState.FillAlpha = graphicsStateDict.GetKeyValueAsNumber(PdfNames.ca, graphicsState.FillAlpha);
                    graphicsState.StrokeAlpha = graphicsStateDict.GetKeyValueAsNumber(PdfNames.CA, graphicsState.StrokeAlpha);
                    graphicsState.FillOverprint = graphicsStateDict.GetKeyValueAsBool(PdfNames.op, graphicsState.FillOverprint);
                    graphicsState.StrokeOverprint = graphicsStateDict.GetKeyValueAsBool(PdfNames.OP, graphicsState.StrokeOverprint);
                    graphicsState.OverprintMode = graphicsStateDict.TestBookmark(PdfNames.OPM, graphicsState.OverprintMode);
                    try
                    {
                        // BM is read as a string that begins with a slash, as the default /Normal
                        // does. Substring(1) drops the slash, and the rest is matched
                        // case-insensitively against PdfBlendMode. Any failure, such as an unknown
                        // mode name, is swallowed and leaves BlendMode as it was.
                        var blendMode = graphicsStateDict.GetKeyValueAsString(PdfNames.BM, "/Normal");
                        graphicsState.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendMode.Substring(1), true);
                    }
                    catch
                    {
                    }
                }
                return;
            }
            else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                // cm and the line-style operators update the top state through base helpers. Their
                // values reach visual objects only when a painting operator reads the state.
                HandleConcatenateMatrix(graphicsState, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetLineWidth)
            {
                HandleSetLineWidth(graphicsState, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetLineCap)
            {
                HandleSetLineCap(graphicsState, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetLineJoin)
            {
                HandleSetLineJoin(graphicsState, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetLineDashPattern)
            {
                HandleSetLineDashPattern(graphicsState, doubleOperands, objectOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.MoveTo || op == PdfContentStreamOperatorType.LineTo)
            {
                // Path operators store their points as given, in user space, reading operands from
                // index 1 onward, as every path branch here does. PrepublishNotifications applies
                // the CTM later, at painting time.
                var pathItem = new PdfPathItem(op == PdfContentStreamOperatorType.MoveTo ? PdfPathItemType.MoveTo : PdfPathItemType.LineTo);
                pathItem.Points = new[] { new PdfPoint(doubleOperands[1], doubleOperands[2]) };
                pathItems.Add(pathItem);
                return;
            }
            else if (op == PdfContentStreamOperatorType.CCurveTo)
            {
                // c carries two control points followed by the end point.
                var pathItem = new PdfPathItem(PdfPathItemType.CCurveTo);
                pathItem.Points = new[]
                                  {
                                      new PdfPoint(doubleOperands[1], doubleOperands[2]),
                                      new PdfPoint(doubleOperands[3], doubleOperands[4]),
                                      new PdfPoint(doubleOperands[5], doubleOperands[6])
                                  };
                pathItems.Add(pathItem);
                return;
            }
            else if (op == PdfContentStreamOperatorType.VCurveTo || op == PdfContentStreamOperatorType.YCurveTo)
            {
                // v and y each carry only two points. The item type records which variant the
                // curve is, since the third point is implied by the current point or the end
                // point.
                var pathItem = new PdfPathItem(op == PdfContentStreamOperatorType.VCurveTo ? PdfPathItemType.VCurveTo : PdfPathItemType.YCurveTo);
                pathItem.Points = new[]
                                  {
                                      new PdfPoint(doubleOperands[1], doubleOperands[2]),
                                      new PdfPoint(doubleOperands[3], doubleOperands[4]),
                                  };
                pathItems.Add(pathItem);
                return;
            }
            else if (op == PdfContentStreamOperatorType.Rectangle)
            {
                // re is stored as two opposite corners rather than as a width and height. Example:
                // operands 10, 20, 30, 40 give the points (10, 20) and (40, 60). A negative size
                // puts the second corner below or to the left of the first.
                var pathItem = new PdfPathItem(PdfPathItemType.Rectangle);
                pathItem.Points = new[]
                                  {
                                      new PdfPoint(doubleOperands[1], doubleOperands[2]),
                                      new PdfPoint(doubleOperands[1] + doubleOperands[3], doubleOperands[2] + doubleOperands[4])
                                  };
                pathItems.Add(pathItem);
                return;
            }
            else if (op == PdfContentStreamOperatorType.CloseSubpath)
            {
                // h adds a close item that has no points of its own here.
                var pathItem = new PdfPathItem(PdfPathItemType.CloseSubpath);
                pathItems.Add(pathItem);
                return;
            }
            else if (op == PdfContentStreamOperatorType.Stroke)
            {
                // S strokes without filling. DisplayLines also starts a new empty path.
                DisplayLines(graphicsState);
                return;
            }
            else if (op == PdfContentStreamOperatorType.CloseStroke)
            {
                // s adds the close item first, then strokes exactly as S does.
                var pathItem = new PdfPathItem(PdfPathItemType.CloseSubpath);
                pathItems.Add(pathItem);
                DisplayLines(graphicsState);
                return;
            }
            else if (op == PdfContentStreamOperatorType.FillNonZero || op == PdfContentStreamOperatorType.FillNonZero2 || op == PdfContentStreamOperatorType.FillOddEven)
            {
                // f, F and f* fill without stroking. DisplayElements chooses even-odd only for f*.
                DisplayElements(graphicsState, op);
                return;
            }
            else if (op == PdfContentStreamOperatorType.FillNonZeroStroke || op == PdfContentStreamOperatorType.FillEvenOddStroke)
            {
                // B and B* fill and stroke the same path as a single object that holds both a
                // brush and a pen.
                DisplayTrees(graphicsState, op);
                return;
            }
            else if (op == PdfContentStreamOperatorType.CloseFillNonZeroStroke || op == PdfContentStreamOperatorType.CloseFillEvenOddStroke)
            {
                // b and b* add the close item first, then behave like B and B*.
                var pathItem = new PdfPathItem(PdfPathItemType.CloseSubpath);
                pathItems.Add(pathItem);
                DisplayTrees(graphicsState, op);
                return;
            }
            else if (op == PdfContentStreamOperatorType.EndPath)
            {
                // n paints nothing. CreateRenders drops a path that has just served as a clip; any
                // other path is recorded without a pen or brush.
                CreateRenders(graphicsState);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetClipNonZero || op == PdfContentStreamOperatorType.SetClipEvenOdd)
            {
                // W and W* emit the clip object at once and leave pathItems in place, so the
                // painting operator or n that follows still sees the same path.
                CreateCutting(graphicsState, op);
                return;

            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                // Do: the operand names an XObject resource. A missing resource, or a Subtype
                // other than Image or Form, adds nothing.
                var resName = objectOperands[0] as PdfCosName;
                var xObject = PdfContentStreamContainer.SortDisk(resources.ResolveReference, PdfNames.XObject, resName) as PdfCosStream;
                if (xObject != null)
                {
                    // Subtype falls back to an empty string when absent, which matches neither
                    // branch.
                    var subtype = xObject.BatchBuildMenuItem(PdfNames.Subtype, "");
                    if (subtype == "Image")
                    {
                        // Pixel data is decoded only when the context's ShowBitmap flag is set.
                        // Otherwise an empty PdfVisualImage still receives the geometry and
                        // dictionary values below.
                        var imageStruct = resources.ShowBitmap ? PdfImageDecoder.Decode(xObject, false, true, false, null) : new PdfVisualImage();
                        imageStruct.CosStream = xObject;
                        imageStruct.ImageID = resName.Value;

                        // An image fills the unit square of its user space, so mapping the four
                        // corners through the CTM gives where it lands. Example: the CTM [200 0 0
                        // 100 50 60] maps (1, 1) to (250, 160).
                        var imageRect = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
                        graphicsState.CTM.TransformPoints(imageRect);
                        imageStruct.ImageCorners = imageRect;
                        imageStruct.Width = xObject.TestBookmark(PdfNames.Width, 0);
                        imageStruct.Height = xObject.TestBookmark(PdfNames.Height, 0);
                        // Resolution is pixels per displayed unit times 72, guarded against a
                        // displayed size of zero. Example: 600 pixels across a displayed width of
                        // 144 give DpiX 300.
                        if (imageStruct.DisplayWidth != 0)
                        {
                            imageStruct.DpiX = (imageStruct.Width * 72) / imageStruct.DisplayWidth;
                        }
                        if (imageStruct.DisplayHeight != 0)
                        {
                            imageStruct.DpiY = (imageStruct.Height * 72) / imageStruct.DisplayHeight;
                        }

                        // Bits per component and colour space come straight from the stream
                        // dictionary. Without a ColorSpace entry, the image keeps whatever colour
                        // space the decoder or constructor gave it.
                        imageStruct.BitsPerComponent = xObject.TestBookmark(PdfNames.BitsPerComponent, 0);
                        if (xObject[PdfNames.ColorSpace] != null)
                        {
                            imageStruct.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(xObject[PdfNames.ColorSpace]);
                        }

                        // State values are read here and stored on the object's own GraphicsState,
                        // together with the current clip object, marked-content ID and group. The
                        // same block recurs for each object type below.
                        var visualObject = new PdfImageVisualObject(imageStruct, contentStreamContainer);

                        visualObject.CTM = new PdfMatrix(graphicsState.CTM);
                        visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
                        visualObject.GraphicsState.ClippingPath = graphicsState.SaveTextFile;
                        visualObject.GraphicsState.FillAlpha = graphicsState.FillAlpha;
                        visualObject.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
                        visualObject.GraphicsState.FillOverprint = graphicsState.FillOverprint;
                        visualObject.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
                        visualObject.GraphicsState.OverprintMode = graphicsState.OverprintMode;
                        visualObject.GraphicsState.LoadDialog = graphicsState.FormatSelection;
                        visualObject.MarkedContentIdentifier = currentAddress;
                        visualObject.OptionalContentGroup = OptionalContentGroup;

                        visualObjects.Add(visualObject);
                        return;
                    }
                    else if (subtype == "Form")
                    {
                        // A form already being parsed further up the chain is skipped entirely.
                        // This stops a form that draws itself, directly or through other forms,
                        // from recursing without end.
                        if (ancestors.Contains(xObject))
                        {
                            // Recursion
                            return;
                        }
                        // Added before parsing and removed afterwards, so the set holds only the
                        // current chain. The same form drawn twice, one after the other, is parsed
                        // both times.
                        bool addResult = ancestors.Add(xObject);
                        // When Matrix is present, graphicsState is rebound to the state returned
                        // by PdfGraphicsState.Create, and that state's CTM is multiplied by the
                        // form matrix. The nested parser and the wrapper below both use the
                        // rebound state, while the stack entry is not replaced.
                        var matrixFormXObject = xObject[PdfNames.Matrix] as PdfCosArray;
                        if (matrixFormXObject != null)
                        {
                            // Preserve old graphics state
                            var matrixMultiplied = new PdfMatrix(matrixFormXObject.SaveTextFile());
                            graphicsState = PdfGraphicsState.Create(graphicsState);
                            graphicsState.CTM.Multiply(matrixMultiplied);
                        }

                        // The nested serializer inherits the current marked-content ID and
                        // optional content group, and shares workBuffer and the ancestors set with
                        // this one.
                        var pageSerializer = new PageSerializer(graphicsState, new PdfFormXObject(xObject), currentAddress, OptionalContentGroup, workBuffer);
                        // During the nested parse, the form's Parent entry points at the enclosing
                        // resource owner and the context's ResolveReference points at the form
                        // itself, so resource lookups are made against the form. Both are reset
                        // once the parse returns.
                        xObject[PdfNames.Parent] = resources.ResolveReference;
                        var prevParent = resources.ResolveReference;
                        resources.ResolveReference = xObject;
                        // The nested serializer gets the same context object, so it sees the
                        // swapped ResolveReference.
                        pageSerializer.Context = resources;
                        pageSerializer.ParseContent(xObject.DecodedStream, true, true, ancestors);
                        xObject[PdfNames.Parent] = null;
                        resources.ResolveReference = prevParent;
                        bool removeResult = ancestors.Remove(xObject);

                        // With OpenView set, the form's objects stay grouped under one wrapper
                        // object. Otherwise they are appended to this list directly, in their
                        // original order.
                        if (resources.OpenView)
                        {
                            PdfPoint[] formRect = null;
                            var left = 0.0;
                            var bottom = 0.0;
                            var right = 0.0;
                            var top = 0.0;
         
                            // BBox corners are normalised with min and max, since either corner
                            // may come first. Example: [100 50 0 0] gives left 0, bottom 0, right
                            // 100 and top 50. Without a BBox the corners stay null, and Width and
                            // Height come out as 0.
                            var bBox = xObject[PdfNames.BBox] as PdfCosArray;
                            if (bBox != null)
                            {
                                var bBoxArray = bBox.SaveTextFile();
                                left = Math.Min(bBoxArray[0], bBoxArray[2]);
                                bottom = Math.Min(bBoxArray[1], bBoxArray[3]);
                                right = Math.Max(bBoxArray[0], bBoxArray[2]);
                                top = Math.Max(bBoxArray[1], bBoxArray[3]);
                                formRect = new PdfPoint[] { new PdfPoint(left, bottom), new PdfPoint(right, bottom), new PdfPoint(right, top), new PdfPoint(left, top) };
                                // Mapped with the same CTM that the wrapper stores, which includes
                                // the form Matrix when the form has one.
                                graphicsState.CTM.TransformPoints(formRect);
                            }
                            // The children are gathered into a new list, which becomes the
                            // wrapper's collection.
                            var objCollection = new List<PdfVisualObject>();
                            for (var i = 0; i < pageSerializer.VisualObjects.Count; i++)
                            {
                                objCollection.Add(pageSerializer.VisualObjects[i]);
                            }
                            var formXObjectVisualObject = new PdfFormXObjectVisualObject(contentStreamContainer);
                            formXObjectVisualObject.FormXObjectID = resName.Value;
                            formXObjectVisualObject.VisualObjects = new PdfVisualObjectCollection(objCollection);
                            formXObjectVisualObject.CTM = new PdfMatrix(graphicsState.CTM);
                            formXObjectVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
                            formXObjectVisualObject.GraphicsState.FillAlpha = graphicsState.FillAlpha;
                            formXObjectVisualObject.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
                            formXObjectVisualObject.GraphicsState.ClippingPath = graphicsState.SaveTextFile;
                            formXObjectVisualObject.GraphicsState.FillOverprint = graphicsState.FillOverprint;
                            formXObjectVisualObject.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
                            formXObjectVisualObject.GraphicsState.OverprintMode = graphicsState.OverprintMode;
                            formXObjectVisualObject.GraphicsState.LoadDialog = graphicsState.FormatSelection;
                            formXObjectVisualObject.FormXObjectCorners = formRect;
                            // Width and Height are the BBox size in form space, before any CTM
                            // scaling.
                            formXObjectVisualObject.Width = right - left;
                            formXObjectVisualObject.Height = top - bottom;

                            // A Group dictionary, when present, becomes the wrapper's
                            // TransparencyGroup; without one, that property is not set.
                            var group = xObject[PdfNames.Group] as PdfCosDictionary;
                            if(group!=null)
                            {
                               formXObjectVisualObject.TransparencyGroup = PdfGroupXObject.UncheckTemplate(group);
                            }

                            formXObjectVisualObject.MarkedContentIdentifier = currentAddress;
                            formXObjectVisualObject.OptionalContentGroup = OptionalContentGroup;

                            visualObjects.Add(formXObjectVisualObject);
                        }
                        else
                        {
                            // Merged children keep the ID and group that the nested serializer
                            // stamped on them, which started from this parser's values.
                            for (var i = 0; i < pageSerializer.VisualObjects.Count; i++)
                            {
                                visualObjects.Add(pageSerializer.VisualObjects[i]);
                            }
                        }
                        return;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // BI: the inline image dictionary is obtained from nameMap with the shared work
                // buffer.
                var imageDictionary = nameMap.LoadDialog(workBuffer, 0L, 0);

                var imageStruct = new PdfVisualImage();
                // Inline images have no resource name, so ImageID stays null.
                imageStruct.ImageID = null;

                var imageRect = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
                graphicsState.CTM.TransformPoints(imageRect);
                imageStruct.ImageCorners = imageRect;
                // Inline dictionaries may use abbreviated keys. Width falls back to W, and Height
                // to H, when the full key is missing or 0.
                imageStruct.Width = imageDictionary.TestBookmark(PdfNames.Width, 0);
                if (imageStruct.Width == 0)
                {
                    imageStruct.Width = imageDictionary.TestBookmark(PdfNames.W, 0);
                }

                imageStruct.Height = imageDictionary.TestBookmark(PdfNames.Height, 0);
                if (imageStruct.Height == 0)
                {
                    imageStruct.Height = imageDictionary.TestBookmark(PdfNames.H, 0);
                }
                // Same resolution rule as for XObject images: pixels times 72 over the displayed
                // size, skipped when that size is 0.
                if (imageStruct.DisplayWidth != 0)
                {
                    imageStruct.DpiX = (imageStruct.Width * 72) / imageStruct.DisplayWidth;
                }

                if (imageStruct.DisplayHeight != 0)
                {
                    imageStruct.DpiY = (imageStruct.Height * 72) / imageStruct.DisplayHeight;
                }

                // Stream, colour space and bits per component come from HandleInlineImage,
                // resolved against the current resource owner. When it returns null, the image
                // object is still added with its geometry only.
                var imageStruct2 = HandleInlineImage(new PdfContentStreamContainer(resources.ResolveReference as PdfCosDictionaryContainer), imageDictionary, resources.ShowBitmap, null);
                if (imageStruct2 != null)
                {
                    imageStruct.ImageStream = imageStruct2.ImageStream;
                    imageStruct.ColorSpace = imageStruct2.ColorSpace;
                    imageStruct.BitsPerComponent = imageStruct2.BitsPerComponent;
                }

                var visualObject = new PdfImageVisualObject(imageStruct, contentStreamContainer);

                visualObject.CTM = new PdfMatrix(graphicsState.CTM);
                visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
                visualObject.GraphicsState.ClippingPath = graphicsState.SaveTextFile;
                visualObject.GraphicsState.FillAlpha = graphicsState.FillAlpha;
                visualObject.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
                visualObject.GraphicsState.FillOverprint = graphicsState.FillOverprint;
                visualObject.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
                visualObject.GraphicsState.OverprintMode = graphicsState.OverprintMode;
                visualObject.GraphicsState.LoadDialog = graphicsState.FormatSelection;
                visualObject.MarkedContentIdentifier = currentAddress;
                visualObject.OptionalContentGroup = OptionalContentGroup;

                visualObjects.Add(visualObject);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // Colour space names are resolved against the current resource owner, which inside
                // a form is the form stream.
                HandleSetStrokeColorSpace(graphicsState, resources.ResolveReference, objectOperands[0] as PdfCosName);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                HandleSetFillColorSpace(graphicsState, resources.ResolveReference, objectOperands[0] as PdfCosName);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColor)
            {
                HandleSetStrokeColor(graphicsState, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                // SCN sets the components first. When the stroke space is Pattern and a name
                // operand follows, the space is replaced by a pattern space built from that
                // resource. The pattern is null when the name does not resolve, but the name is
                // still recorded. For other spaces, the branch ends after the components.
                HandleSetStrokeColor(graphicsState, doubleOperands);
                if (objectOperands.Count > 0)
                {
                    if (graphicsState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        PdfPattern pattern = null;
                        var patternName = objectOperands[0] as PdfCosName;
                        var cosPatternDictionary = PdfContentStreamContainer.SortDisk(resources.ResolveReference, PdfNames.Pattern, patternName) as PdfCosDictionary;
                        if (cosPatternDictionary != null)
                        {
                            pattern = PdfPattern.AttachServer(cosPatternDictionary);
                        }

                        graphicsState.StrokePatternColorID = patternName.Value;
                        graphicsState.StrokeColorSpace = new PdfPatternColorSpace(pattern);
                        graphicsState.StrokeColorSpace.BatchBuildReference = patternName.Value;
                        return;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColor)
            {
                HandleSetFillColor(graphicsState, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorN)
            {
                // Fill counterpart of SCN. FillPatternColorID and the new space's
                // BatchBuildReference both receive the resource name.
                HandleSetFillColor(graphicsState, doubleOperands);
                if (objectOperands.Count > 0)
                {
                    if (graphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        PdfPattern pattern = null;
                        var patternName = objectOperands[0] as PdfCosName;
                        var cosPatternDictionary = PdfContentStreamContainer.SortDisk(resources.ResolveReference, PdfNames.Pattern, patternName) as PdfCosDictionary;
                        if (cosPatternDictionary != null)
                        {
                            pattern = PdfPattern.AttachServer(cosPatternDictionary);
                        }

                        graphicsState.FillPatternColorID = patternName.Value;
                        graphicsState.FillColorSpace = new PdfPatternColorSpace(pattern);
                        graphicsState.FillColorSpace.BatchBuildReference = patternName.Value;
                        return;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetRgbStroke)
            {
                // rg, k and g, in both their stroke and fill forms, delegate to base helpers that
                // update the top state.
                HandleSetRgbStroke(graphicsState, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetRgbFill)
            {
                HandleSetRgbFill(graphicsState, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetCmykStroke)
            {
                HandleSetCmykStroke(graphicsState, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetCmykFill)
            {
                HandleSetCmykFill(graphicsState, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetGrayStroke)
            {
                HandleSetGrayStroke(graphicsState, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetGrayFill)
            {
                HandleSetGrayFill(graphicsState, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetShading)
            {
                // sh paints a named shading as an object of its own. With no operand, or a name
                // that does not resolve to a dictionary container, nothing is added.
                if (objectOperands.Count > 0)
                {
                    var shadingName = objectOperands[0] as PdfCosName;
                    var cosShadingDictionary = PdfContentStreamContainer.SortDisk(resources.ResolveReference, PdfNames.Shading, shadingName) as PdfCosDictionaryContainer;
                    if (cosShadingDictionary != null)
                    {
                        var shading = PdfShading.LoadDialog(cosShadingDictionary);
                        var shadingVO = new PdfShadingVisualObject(contentStreamContainer);
                        shadingVO.Shading = shading;
                        shadingVO.ShadingID = shadingName.Value;

                        shadingVO.CTM = new PdfMatrix(graphicsState.CTM);
                        shadingVO.GraphicsState = new PdfVisualObjectGraphicsState();
                        shadingVO.GraphicsState.ClippingPath = graphicsState.SaveTextFile;
                        shadingVO.GraphicsState.FillAlpha = graphicsState.FillAlpha;
                        shadingVO.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
                        shadingVO.GraphicsState.FillOverprint = graphicsState.FillOverprint;
                        shadingVO.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
                        shadingVO.GraphicsState.OverprintMode = graphicsState.OverprintMode;
                        shadingVO.GraphicsState.LoadDialog = graphicsState.FormatSelection;
                        shadingVO.MarkedContentIdentifier = currentAddress;
                        shadingVO.OptionalContentGroup = OptionalContentGroup;

                        visualObjects.Add(shadingVO);
                        return;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginText)
            {
                // Text positioning and text-state operators only change the top graphics state.
                // Nothing reaches VisualObjects until a show-text operator runs.
                HandleBeginText(graphicsState);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetTextMatrix)
            {
                HandleSetTextMatrix(graphicsState, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPosition)
            {
                HandleMoveTextPosition(graphicsState, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
            {
                HandleMoveTextPositionSetLeading(graphicsState, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
            {
                HandleMoveStartNextTextLine(graphicsState);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
            {
                HandleSetCharacterSpacing(graphicsState, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetWordSpacing)
            {
                HandleSetWordSpacing(graphicsState, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
            {
                HandleSetTextHorizontalScaling(graphicsState, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetTextLeading)
            {
                HandleSetTextLeading(graphicsState, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetTextRendering)
            {
                HandleSetTextRendering(graphicsState, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetTextRise)
            {
                HandleSetTextRise(graphicsState, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                // Tf goes to the text helper after it is given the current graphics state. The
                // text objects below later read FontDictionary and FontDictionaryID from that
                // state.
                strScnResource.RegisterTemplate(graphicsState);
                strScnResource.HandleOperator(op, doubleOperands, objectOperands, ancestors);
                return;
            }
            else if (op == PdfContentStreamOperatorType.ShowText ||
                     op == PdfContentStreamOperatorType.ShowText2 ||
                     op == PdfContentStreamOperatorType.ShowText3 ||
                     op == PdfContentStreamOperatorType.ShowText4)
            {
                // All four show-text variants run through the text helper, which fills
                // RebuildPlugin with segments. One text object is made for each segment.
                strScnResource.RegisterTemplate(graphicsState);
                strScnResource.HandleOperator(op, doubleOperands, objectOperands, ancestors);
                for (var i = 0; i < strScnResource.RebuildPlugin.Count; i++)
                {
                    var textSegment = strScnResource.RebuildPlugin[i];
                    var textVisualObject = new PdfTextVisualObject(textSegment, contentStreamContainer);
                    textVisualObject.RenderingMode = graphicsState.TextRenderingMode;
                    textVisualObject.CTM = new PdfMatrix(graphicsState.CTM);
                    // Both the CTM and the text matrix Tm are stored, read after the helper has
                    // handled the operator.
                    textVisualObject.TextMatrix = new PdfMatrix(graphicsState.Tm);
                    textVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
                    textVisualObject.GraphicsState.ClippingPath = graphicsState.SaveTextFile;
                    textVisualObject.GraphicsState.FillAlpha = graphicsState.FillAlpha;
                    textVisualObject.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
                    textVisualObject.GraphicsState.FillOverprint = graphicsState.FillOverprint;
                    textVisualObject.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
                    textVisualObject.GraphicsState.OverprintMode = graphicsState.OverprintMode;
                    textVisualObject.GraphicsState.LoadDialog = graphicsState.FormatSelection;

                    textVisualObject.CharacterSpacing = graphicsState.CharacterSpacing;
                    textVisualObject.WordSpacing = graphicsState.WordSpacing;
                    textVisualObject.HorizontalScaling = graphicsState.HorizontalScaling;
                    textVisualObject.TextLeading = graphicsState.TextLeading;
                    textVisualObject.TextRise = graphicsState.TextRise;
                    // The font dictionary and its ID from the graphics state go into
                    // ExtractDockingPane and DisableTreeNode.
                    textVisualObject.ExtractDockingPane = graphicsState.FontDictionary;
                    textVisualObject.DisableTreeNode = graphicsState.FontDictionaryID;
                    textVisualObject.MarkedContentIdentifier = currentAddress;
                    textVisualObject.OptionalContentGroup = OptionalContentGroup;

                    visualObjects.Add(textVisualObject);
                }
                // Cleared so that the next show-text operator does not wrap these segments a
                // second time.
                strScnResource.RebuildPlugin.Clear();
                return;
            }
        }

        /// <summary>
        /// Builds the painted form of the pending path. Each stored item goes through the
        /// PdfPathItem constructor, and its points are mapped through the active CTM. Example: with
        /// CTM [2 0 0 2 10 10], a LineTo at (5, 5) becomes (20, 20). Items whose Points is null are
        /// added without mapping.
        /// </summary>
        private List<PdfPathItem> PrepublishNotifications(PdfGraphicsState activeGraphicsState)
        {
            var newPathItems = new List<PdfPathItem>();
            for (int i = 0; i < pathItems.Count; i++)
            {
                PdfPathItem newPathItem = new PdfPathItem(pathItems[i]);
                if (newPathItem.Points != null)
                {
                    for (int j = 0; j < newPathItem.Points.Length; j++)
                    {
                        newPathItem.Points[j] = activeGraphicsState.CTM.TransformPoint(newPathItem.Points[j]);
                    }
                }
                newPathItems.Add(newPathItem);
            }

            return newPathItems;
        }

        /// <summary>
        /// Builds the stroke pen from the active state. The stroke colour space turns StrokeColor
        /// into a colour; in a Pattern space, the result is cast to PdfPatternColor for a
        /// PdfPatternPen, giving null if the cast fails. Width, cap, join, dash array and phase are
        /// then set on whichever pen was made.
        /// </summary>
        private void ExtractOutline(PdfGraphicsState activeGraphicsState, PdfPathVisualObject pathVisualObject)
        {
            if (activeGraphicsState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                pathVisualObject.Pen = new PdfPatternPen(activeGraphicsState.StrokeColorSpace.SplitLine(activeGraphicsState.StrokeColor) as PdfPatternColor, activeGraphicsState.LineWidth);
            }
            else
            {
                pathVisualObject.Pen = new PdfPen(activeGraphicsState.StrokeColorSpace.SplitLine(activeGraphicsState.StrokeColor), activeGraphicsState.LineWidth);
            }

            pathVisualObject.Pen.LineCap = activeGraphicsState.LineCap;
            pathVisualObject.Pen.LineJoin = activeGraphicsState.LineJoin;
            pathVisualObject.Pen.DashPattern = activeGraphicsState.DashPattern;
            pathVisualObject.Pen.DashOffset = activeGraphicsState.DashPhase;
        }

        /// <summary>
        /// Stroke-only painting. It maps the pending path, attaches a pen but no brush, stamps the
        /// state, ID and group, and then starts a new empty path.
        /// </summary>
        private void DisplayLines(PdfGraphicsState activeGraphicsState)
        {
            var newPathItems = PrepublishNotifications(activeGraphicsState);

            var visualObject = new PdfPathVisualObject(contentStreamContainer);
            visualObject.PathItems = new PdfPathItemCollection(newPathItems);
            ExtractOutline(activeGraphicsState, visualObject);
            visualObject.CTM = new PdfMatrix(activeGraphicsState.CTM);
            visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
            visualObject.GraphicsState.ClippingPath = activeGraphicsState.SaveTextFile;
            visualObject.GraphicsState.FillAlpha = activeGraphicsState.FillAlpha;
            visualObject.GraphicsState.StrokeAlpha = activeGraphicsState.StrokeAlpha;
            visualObject.GraphicsState.FillOverprint = activeGraphicsState.FillOverprint;
            visualObject.GraphicsState.StrokeOverprint = activeGraphicsState.StrokeOverprint;
            visualObject.GraphicsState.OverprintMode = activeGraphicsState.OverprintMode;
            visualObject.GraphicsState.LoadDialog = activeGraphicsState.FormatSelection;
            visualObject.MarkedContentIdentifier = currentAddress;
            visualObject.OptionalContentGroup = OptionalContentGroup;

            visualObjects.Add(visualObject);
            // Replacing the list means the next path begins empty; without this, the next painting
            // operator would paint this path again.
            this.pathItems = new List<PdfPathItem>();
        }

        /// <summary>
        /// Fill-only painting, the same as DisplayLines except that it attaches a brush and no pen.
        /// </summary>
        private void DisplayElements(PdfGraphicsState activeGraphicsState, PdfContentStreamOperatorType op)
        {

            var newPathItems = PrepublishNotifications(activeGraphicsState);

            var visualObject = new PdfPathVisualObject(contentStreamContainer);
            visualObject.PathItems = new PdfPathItemCollection(newPathItems);

            // Only f* chooses even-odd; f and F both use nonzero winding.
            visualObject.FillMode = op == PdfContentStreamOperatorType.FillOddEven ? PdfFillMode.EvenOdd : PdfFillMode.NonZeroWinding;

            // In a Pattern space, the converted colour is cast to PdfPatternColor for a
            // PdfPatternBrush, giving null if the cast fails. Any other space yields a plain
            // PdfBrush.
            if (activeGraphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                visualObject.Brush = new PdfPatternBrush(activeGraphicsState.FillColorSpace.SplitLine(activeGraphicsState.FillColor) as PdfPatternColor);
            }
            else
            {
                visualObject.Brush = new PdfBrush(activeGraphicsState.FillColorSpace.SplitLine(activeGraphicsState.FillColor));
            }

            visualObject.CTM = new PdfMatrix(activeGraphicsState.CTM);
            visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
            visualObject.GraphicsState.ClippingPath = activeGraphicsState.SaveTextFile;
            visualObject.GraphicsState.FillAlpha = activeGraphicsState.FillAlpha;
            visualObject.GraphicsState.StrokeAlpha = activeGraphicsState.StrokeAlpha;
            visualObject.GraphicsState.FillOverprint = activeGraphicsState.FillOverprint;
            visualObject.GraphicsState.StrokeOverprint = activeGraphicsState.StrokeOverprint;
            visualObject.GraphicsState.OverprintMode = activeGraphicsState.OverprintMode;
            visualObject.GraphicsState.LoadDialog = activeGraphicsState.FormatSelection;
            visualObject.MarkedContentIdentifier = currentAddress;
            visualObject.OptionalContentGroup = OptionalContentGroup;

            visualObjects.Add(visualObject);
            this.pathItems = new List<PdfPathItem>();
        }

        /// <summary>
        /// Fill-and-stroke painting for B, B*, b and b*, producing one object that carries both a
        /// pen and a brush.
        /// </summary>
        private void DisplayTrees(PdfGraphicsState activeGraphicsState, PdfContentStreamOperatorType op)
        {
            var newPathItems = PrepublishNotifications(activeGraphicsState);

            var visualObject = new PdfPathVisualObject(contentStreamContainer);
            visualObject.PathItems = new PdfPathItemCollection(newPathItems);

            // Even-odd for the starred forms B* and b*, nonzero winding for B and b.
            visualObject.FillMode = (op == PdfContentStreamOperatorType.FillEvenOddStroke || op == PdfContentStreamOperatorType.CloseFillEvenOddStroke) ? PdfFillMode.EvenOdd : PdfFillMode.NonZeroWinding;

            ExtractOutline(activeGraphicsState, visualObject);
            if (activeGraphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                visualObject.Brush = new PdfPatternBrush(activeGraphicsState.FillColorSpace.SplitLine(activeGraphicsState.FillColor) as PdfPatternColor);
            }
            else
            {
                visualObject.Brush = new PdfBrush(activeGraphicsState.FillColorSpace.SplitLine(activeGraphicsState.FillColor));
            }

            visualObject.CTM = new PdfMatrix(activeGraphicsState.CTM);
            visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
            visualObject.GraphicsState.ClippingPath = activeGraphicsState.SaveTextFile;
            visualObject.GraphicsState.FillAlpha = activeGraphicsState.FillAlpha;
            visualObject.GraphicsState.StrokeAlpha = activeGraphicsState.StrokeAlpha;
            visualObject.GraphicsState.FillOverprint = activeGraphicsState.FillOverprint;
            visualObject.GraphicsState.StrokeOverprint = activeGraphicsState.StrokeOverprint;
            visualObject.GraphicsState.OverprintMode = activeGraphicsState.OverprintMode;
            visualObject.GraphicsState.LoadDialog = activeGraphicsState.FormatSelection;
            visualObject.MarkedContentIdentifier = currentAddress;
            visualObject.OptionalContentGroup = OptionalContentGroup;

            visualObjects.Add(visualObject);
            this.pathItems = new List<PdfPathItem>();
        }

        /// <summary>
        /// Records a clip. The path becomes an object flagged IsClippingPath, whose own
        /// ClippingPath points at the clip that was in force. It then becomes the clip for
        /// everything drawn later under the current graphics-state entry.
        /// </summary>
        private void CreateCutting(PdfGraphicsState activeGraphicsState, PdfContentStreamOperatorType op)
        {
            var newPathItems = PrepublishNotifications(activeGraphicsState);

            var visualObject = new PdfPathVisualObject(contentStreamContainer);
            visualObject.PathItems = new PdfPathItemCollection(newPathItems);
            // Even-odd only for W*; W uses nonzero winding.
            visualObject.FillMode = op == PdfContentStreamOperatorType.SetClipEvenOdd ? PdfFillMode.EvenOdd : PdfFillMode.NonZeroWinding;

            visualObject.IsClippingPath = true;
            visualObject.CTM = new PdfMatrix(activeGraphicsState.CTM);
            visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
            visualObject.GraphicsState.ClippingPath = activeGraphicsState.SaveTextFile;
            visualObject.GraphicsState.FillAlpha = activeGraphicsState.FillAlpha;
            visualObject.GraphicsState.StrokeAlpha = activeGraphicsState.StrokeAlpha;
            visualObject.GraphicsState.FillOverprint = activeGraphicsState.FillOverprint;
            visualObject.GraphicsState.StrokeOverprint = activeGraphicsState.StrokeOverprint;
            visualObject.GraphicsState.OverprintMode = activeGraphicsState.OverprintMode;
            visualObject.GraphicsState.LoadDialog = activeGraphicsState.FormatSelection;
            visualObject.MarkedContentIdentifier = currentAddress;
            visualObject.OptionalContentGroup = OptionalContentGroup;

            visualObjects.Add(visualObject);
            // Stored on the top graphics-state entry only. A later Q that pops this entry brings
            // back the clip object of the entry below.
            activeGraphicsState.SaveTextFile = visualObject;
        }

        /// <summary>
        /// Handles n. An empty path does nothing. A path that follows a clip is dropped, because
        /// the clip object already holds it. Any other path is recorded with no pen or brush.
        /// </summary>
        private void CreateRenders(PdfGraphicsState activeGraphicsState)
        {
            if (pathItems.Count == 0)
            {
                return;
            }

            PdfPathVisualObject visualObject = null;
            // The check looks only at the last emitted object, so it matches when CreateCutting
            // ran just before this n.
            if (visualObjects.Count > 0)
            {
                //clipping path
                visualObject = visualObjects[visualObjects.Count - 1] as PdfPathVisualObject;
                if (visualObject != null && visualObject.IsClippingPath)
                {
                    // Clearing here keeps the clip's items from being prefixed to the next path.
                    pathItems = new List<PdfPathItem>();
                    return;
                }
            }

            // A plain path is mapped through the CTM and recorded with FillMode, Pen and Brush
            // left unset.
            var newPathItems = PrepublishNotifications(activeGraphicsState);

            visualObject = new PdfPathVisualObject(contentStreamContainer);
            visualObject.PathItems = new PdfPathItemCollection(newPathItems);
            visualObject.CTM = new PdfMatrix(activeGraphicsState.CTM);
            visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
            visualObject.GraphicsState.ClippingPath = activeGraphicsState.SaveTextFile;
            visualObject.GraphicsState.FillAlpha = activeGraphicsState.FillAlpha;
            visualObject.GraphicsState.StrokeAlpha = activeGraphicsState.StrokeAlpha;
            visualObject.GraphicsState.FillOverprint = activeGraphicsState.FillOverprint;
            visualObject.GraphicsState.StrokeOverprint = activeGraphicsState.StrokeOverprint;
            visualObject.GraphicsState.OverprintMode = activeGraphicsState.OverprintMode;
            visualObject.GraphicsState.LoadDialog = activeGraphicsState.FormatSelection;
            visualObject.MarkedContentIdentifier = currentAddress;
            visualObject.OptionalContentGroup = OptionalContentGroup;

            visualObjects.Add(visualObject);
            this.pathItems = new List<PdfPathItem>();
        }
    }
}
