/*
 * Walks the operators of a PDF content stream and turns them into an ordered list of visual
 * objects: paths, clips, images, shadings, form groups and text runs. HandleOperator is called
 * once per operator and works on the top of the graphics-state stack held by the base
 * PdfContentParser, so save and restore operators bound every state change. Path operators collect
 * items in currentPath until a paint, clip or end-path operator turns them into a
 * PdfPathVisualObject, and text operators go to a SelectionList whose produced items are wrapped
 * one by one. Every emitted object records the current CTM, clip, alpha, overprint and state name,
 * the current marked-content id, and the optional content on top of a stack kept in step with the
 * marked-content operators. Form XObjects are parsed by a nested instance of this class that
 * shares the list of forms in progress, and its results are either merged into this list or
 * wrapped in one form object.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.OptionalContent;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Imaging;

namespace MivaFen.Win
{
    /// <summary>
    /// Parses a content stream into a list of visual objects.
    /// </summary>
    internal class ProjectEventArgs : PdfContentParser
    {
        /// <summary>
        /// One entry per open marked-content section, on top of the entry pushed by the
        /// constructor; the top is what ReduceOptions reports and what each new visual object
        /// records. A null entry means no optional content applies.
        /// </summary>
        private Stack<PdfOptionalContentBase> optionalContentStack;
        /// <summary>
        /// Receives the font and show-text operators along with the current state; after a
        /// show-text operator its ChangeTemplate holds the items it produced, which HandleOperator
        /// wraps and then clears.
        /// </summary>
        private SelectionList textParser;
        /// <summary>
        /// Path items in the coordinates they were written in, collected since the last paint, clip
        /// or end-path operator. Paint and end-path replace it with a new empty list; the clip
        /// operator leaves it for the paint or end-path that follows.
        /// </summary>
        private List<PdfPathItem> currentPath;
        /// <summary>
        /// Output of this parser in drawing order; each painting operator appends at most one
        /// object here, except show-text and flattened forms, which may append several.
        /// </summary>
        private List<PdfVisualObject> visualObjectList;
        /// <summary>
        /// Form streams being parsed on the current nesting chain. A child parser is handed this
        /// same list instance, so a form that draws itself, directly or through other forms, is
        /// found by IsFormActive and skipped.
        /// </summary>
        private List<PdfCosStream> activeForms;

        /// <summary>
        /// -1 means no id is active. It is taken from the MCID of a property-list section only
        /// while no id is active, and is reset to -1 when the depth count returns to 0 at an end
        /// operator.
        /// </summary>
        private int markedContentId;
        /// <summary>
        /// Counts open marked-content sections only while an id is active, so the end operator can
        /// tell when the section that set the id closes. Example: a property-list begin with MCID 5
        /// gives id 5, depth 1; a nested plain begin gives depth 2; two ends bring it to 0 and the
        /// id back to -1.
        /// </summary>
        private int markedContentDepth;

        /// <summary>
        /// Top-level entry point: starts from a new default PdfGraphicsState and a null optional
        /// content entry, so ReduceOptions reports null until a section supplies optional content.
        /// </summary>
        internal ProjectEventArgs(PdfContentStreamContainer container, int markedContentIdentifier, byte[] buffer)
            : this(new PdfGraphicsState(), container, markedContentIdentifier, null, buffer)
        { }

        /// <summary>
        /// Used directly for form XObjects, where the caller passes its own state (adjusted by the
        /// form Matrix when there is one), its marked-content id and its current optional content,
        /// so objects inside the form inherit them. The SelectionList gets the same container,
        /// state, id and buffer.
        /// </summary>
        internal ProjectEventArgs(PdfGraphicsState state, PdfContentStreamContainer container, int markedContentIdentifier, PdfOptionalContentBase optionalContent, byte[] buffer)
            : base(container, state, buffer)
        {
            visualObjectList = new List<PdfVisualObject>();
            activeForms = new List<PdfCosStream>();
            textParser = new SelectionList(container, state, markedContentIdentifier, buffer);
            currentPath = new List<PdfPathItem>();
            markedContentId = markedContentIdentifier;
            markedContentDepth = 0;
            optionalContentStack = new Stack<PdfOptionalContentBase>();
            // The initial entry sits under every section's entry; only an end operator without a
            // matching begin can pop it, after which ReduceOptions returns null.
            optionalContentStack.Push(optionalContent);
        }

        /// <summary>
        /// Returns the optional content on top of the stack, or null when the stack has been
        /// emptied by unmatched end operators or the entry itself is null.
        /// </summary>
        internal PdfOptionalContentBase ReduceOptions
        {
            get
            {
                PdfOptionalContentBase current = null;
                if (optionalContentStack.Count > 0)
                {
                    current = optionalContentStack.Peek();
                }
                return current;
            }
        }

        /// <summary>
        /// Returns the live list this instance appends to, not a copy; the form branch reads a
        /// child's results through it once the child has finished parsing.
        /// </summary>
        internal List<PdfVisualObject> SearchReference
        {
            get
            {
                return visualObjectList;
            }
        }

        /// <summary>
        /// Dispatches one operator through a chain of comparisons. State-only operators change the
        /// top graphics state in place; painting operators append to visualObjectList. Numeric
        /// operands are read from index 1 onward throughout, so for a line-to to (10,20) the point
        /// comes from doubleOperands[1] and doubleOperands[2].
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            var converter = context as BookmarkConverter;
            // The text parser is given the same converter on every call, whose ShowPage the
            // resource lookups below also use and which the form branch swaps while a child
            // parses.
            textParser.Context = converter;

            // state is the top of the graphics-state stack when the call begins; handlers below
            // change it in place, so their changes last until the matching restore pops it.
            var state = graphicsState.Peek();

            // Property-list section: it may set the marked-content id and may select new optional
            // content, and it always pushes exactly one optional content entry, so the matching
            // end operator can undo it.
            if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // check the optional content tag for the marked content
                var isOC = false;
                // Defaults to the enclosing optional content, so a section that is not an
                // optional-content one passes the current entry on unchanged.
                PdfOptionalContentBase oc = ReduceOptions;
                if (objectOperands.Count > 0)
                {
                    var tag = objectOperands[0] as PdfCosName;
                    // The tag is compared with one fixed name; only when it matches can a name in
                    // the second operand select optional content.
                    isOC = tag != null ? tag.Value == DomainContext.RebuildFunction(488929) : false;
                }

                if (objectOperands.Count > 1)
                {
                    var propDict = objectOperands[1] as PdfCosDictionary;

                    if (propDict != null)
                    {
                        // ViewDrive returns the default -1 when the property dictionary has no
                        // MCID. An inner MCID never replaces an outer one, because the id is taken
                        // only while none is active.
                        var mcid = propDict.ViewDrive(PdfNames.MCID, -1);
                        if (mcid != -1 && markedContentId == -1)
                        {
                            markedContentId = mcid;
                        }
                    }

                    // The second operand may be an inline dictionary or a name; only the name form
                    // is resolved, through the container's DisablePage, and only when the tag
                    // matched above.
                    var name = objectOperands[1] as PdfCosName;
                    if (name != null && isOC)
                    {
                        var ocName = name.Value;
                        oc = contentStreamContainer.DisablePage(ocName);
                    }
                }

                // Depth is counted once any id exists, whether it was set just above or passed in
                // through the constructor.
                if (markedContentId != -1)
                {
                    markedContentDepth++;
                }

                // Pushed even when oc is the inherited entry, so every begin has exactly one entry
                // for its end to pop.
                optionalContentStack.Push(oc);
                textParser.BuildStore(state);
                textParser.HandleOperator(op, doubleOperands, objectOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // A plain section carries no properties: it deepens the count only inside a
                // section that has an id, and re-pushes the current optional content so begins and
                // ends stay balanced on the stack.
                if (markedContentDepth > 0)
                {
                    markedContentDepth++;
                }

                optionalContentStack.Push(ReduceOptions);
                return;
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                // Example: at depth 2 an end brings the count to 1 and the id stays; at depth 1 it
                // brings it to 0 and the id is cleared; at depth 0 the id is set to -1 as well.
                if (markedContentDepth > 0)
                {
                    markedContentDepth--;
                }
                if (markedContentDepth == 0)
                {
                    markedContentId = -1;
                }

                // When the stack is already empty nothing is popped and control reaches the end of
                // the method with no other effect.
                if (optionalContentStack.Count > 0)
                {
                    optionalContentStack.Pop();
                    return;
                }
            }
            else if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // Save pushes a new state filled from the current one by UpdateFromGraphicsState,
                // so later operators change only the new top and a restore returns to the old
                // state by popping.
                var newState = new PdfGraphicsState();
                newState.UpdateFromGraphicsState(state);
                graphicsState.Push(newState);
                return;
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // Popping discards everything set since the matching save, including a clip set by
                // AddClippingPath, because that clip is stored on the popped state.
                graphicsState.Pop();
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetGraphicsState)
            {
                // The state name is kept in state.UnregisterActivity and copied into each later
                // object's GraphicsState.EditOptions; the dictionary itself is looked up under
                // ExtGState starting from converter.ShowPage.
                var dictionaryName = objectOperands[0] as PdfCosName;
                state.UnregisterActivity = dictionaryName.Value;

                var dictionary = PdfContentStreamContainer.ChangeSolution((context as BookmarkConverter).ShowPage, PdfNames.ExtGState, dictionaryName) as PdfCosDictionary;
                // A name that does not resolve leaves the state unchanged apart from the stored
                // name. Each key is read with the current value as its default, so a dictionary
                // that sets only the alpha entries changes nothing else.
                if (dictionary != null)
                {
                    state.LineWidth = dictionary.GetKeyValueAsNumber(PdfNames.LW, state.LineWidth);
                    state.LineCap = (PdfLineCap)dictionary.GetKeyValueAsNumber(PdfNames.LC, (int)state.LineCap);
                    state.LineJoin = (PdfLineJoin)dictionary.GetKeyValueAsNumber(PdfNames.LJ, (int)state.LineJoin);
                    state.MiterLimit = dictionary.GetKeyValueAsNumber(PdfNames.ML, state.MiterLimit);
                    state.FillAlpha = dictionary.GetKeyValueAsNumber(PdfNames.ca, state.FillAlpha);
                    state.StrokeAlpha = dictionary.GetKeyValueAsNumber(PdfNames.CA, state.StrokeAlpha);
                    state.FillOverprint = dictionary.GetKeyValueAsBool(PdfNames.op, state.FillOverprint);
                    state.StrokeOverprint = dictionary.GetKeyValueAsBool(PdfNames.OP, state.StrokeOverprint);
                    state.OverprintMode = dictionary.ViewDrive(PdfNames.OPM, state.OverprintMode);

                    // The blend-mode string has its first character dropped and is matched
                    // case-insensitively against PdfBlendMode names; any exception from Substring
                    // or Enum.Parse is caught, which leaves BlendMode as it was.
                    try
                    {
                        var blendMode = dictionary.GetKeyValueAsString(PdfNames.BM, DomainContext.RebuildFunction(21074));
                        state.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendMode.Substring(1), true);
                    }
                    catch
                    { }
                }
            }
            else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                // Matrix, line width, cap, join and dash operators are delegated to base-class
                // handlers that update the state in place.
                HandleConcatenateMatrix(state, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetLineWidth)
            {
                HandleSetLineWidth(state, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetLineCap)
            {
                HandleSetLineCap(state, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetLineJoin)
            {
                HandleSetLineJoin(state, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetLineDashPattern)
            {
                HandleSetLineDashPattern(state, doubleOperands, objectOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.MoveTo || op == PdfContentStreamOperatorType.LineTo)
            {
                // Path construction only records items in the coordinates written. The CTM is
                // applied later by TransformCurrentPath when the path is painted, so the CTM in
                // force at the paint operator is the one applied to every item.
                var item = new PdfPathItem((op == PdfContentStreamOperatorType.MoveTo) ? PdfPathItemType.MoveTo : PdfPathItemType.LineTo);
                item.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]) };
                currentPath.Add(item);
                return;
            }
            else if (op == PdfContentStreamOperatorType.CCurveTo)
            {
                var item = new PdfPathItem(PdfPathItemType.CCurveTo);
                // The full cubic form keeps its two control points and its end point; the V and Y
                // forms below keep two points each and are told apart only by item type.
                item.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[3], doubleOperands[4]), new PdfPoint(doubleOperands[5], doubleOperands[6]) };
                currentPath.Add(item);
                return;
            }
            else if (op == PdfContentStreamOperatorType.VCurveTo || op == PdfContentStreamOperatorType.YCurveTo)
            {
                var item = new PdfPathItem((op == PdfContentStreamOperatorType.VCurveTo) ? PdfPathItemType.VCurveTo : PdfPathItemType.YCurveTo);
                item.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[3], doubleOperands[4]) };
                currentPath.Add(item);
                return;
            }
            else if (op == PdfContentStreamOperatorType.Rectangle)
            {
                var item = new PdfPathItem(PdfPathItemType.Rectangle);
                // Stored as two opposite corners: operands 10 20 30 40 give (10,20) and (40,60); a
                // negative width puts the second corner left of the first.
                item.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[1] + doubleOperands[3], doubleOperands[2] + doubleOperands[4]) };
                currentPath.Add(item);
                return;
            }
            else if (op == PdfContentStreamOperatorType.CloseSubpath)
            {
                // No points are assigned to a close item; it only marks where the subpath is
                // closed.
                var item = new PdfPathItem(PdfPathItemType.CloseSubpath);
                currentPath.Add(item);
                return;
            }
            else if (op == PdfContentStreamOperatorType.Stroke)
            {
                AddStrokePath(state);
                return;
            }
            else if (op == PdfContentStreamOperatorType.CloseStroke)
            {
                // The closing variants append a close item before painting, so the stroked outline
                // returns to the start of the subpath.
                var item = new PdfPathItem(PdfPathItemType.CloseSubpath);
                currentPath.Add(item);
                AddStrokePath(state);
                return;
            }
            else if (op == PdfContentStreamOperatorType.FillNonZero || op == PdfContentStreamOperatorType.FillNonZero2 || op == PdfContentStreamOperatorType.FillOddEven)
            {
                // Fill operators become path objects with a brush and no pen; FillOddEven selects
                // Alternate fill and the other two select Winding.
                AddFillPath(state, op);
                return;
            }
            else if (op == PdfContentStreamOperatorType.FillNonZeroStroke || op == PdfContentStreamOperatorType.FillEvenOddStroke)
            {
                // Fill-and-stroke operators produce one path object carrying both a pen and a
                // brush rather than two objects.
                AddFillStrokePath(state, op);
                return;
            }
            else if (op == PdfContentStreamOperatorType.CloseFillNonZeroStroke || op == PdfContentStreamOperatorType.CloseFillEvenOddStroke)
            {
                var item = new PdfPathItem(PdfPathItemType.CloseSubpath);
                currentPath.Add(item);
                AddFillStrokePath(state, op);
                return;
            }
            else if (op == PdfContentStreamOperatorType.EndPath)
            {
                // End-path paints nothing; see EndPath for how it interacts with a clip set just
                // before it.
                EndPath(state);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetClipNonZero || op == PdfContentStreamOperatorType.SetClipEvenOdd)
            {
                // Clip operators add a clip object and make it the clip of the current state;
                // currentPath is left for the paint or end-path that follows.
                AddClippingPath(state, op);
                return;
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                // image or form xobject subtype
                // the colorspace, components and procedures are handled in a PdfVisualImage within a PdfImageVisualObject

                var resourceName = objectOperands[0] as PdfCosName;

                // The XObject is resolved starting from converter.ShowPage, which is the enclosing
                // form while a child parses one; a name that does not resolve to a stream adds
                // nothing.
                var xObject = PdfContentStreamContainer.ChangeSolution(converter.ShowPage, PdfNames.XObject, resourceName) as PdfCosStream;

                if (xObject != null)
                {
                    // The subtype, defaulting to an empty string, is compared with two fixed names
                    // to choose the image or form branch; any other value adds nothing.
                    string subType = xObject.ConnectResource(DomainContext.RebuildFunction(1103), "");
                    if (subType == DomainContext.RebuildFunction(13389))
                    {
                        // With AttachBuilder set the image data is decoded; otherwise an empty
                        // PdfVisualImage carries only the geometry and dictionary values set
                        // below.
                        var visualImage = converter.AttachBuilder ? PdfImageDecoder.Decode(xObject, false, true, false, null) : new PdfVisualImage();
                        visualImage.ImageID = resourceName.Value;

                        // Find image corners based on current CMT matrix
                        var imageCorners = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
                        // The corners of the unit square are mapped through the CTM: with CTM [200
                        // 0 0 100 50 60] they become (50,60), (250,60), (250,160) and (50,160).
                        state.CTM.TransformPoints(imageCorners);

                        visualImage.ImageCorners = imageCorners;
                        visualImage.Width = xObject.ViewDrive(PdfNames.Width, 0);
                        visualImage.Height = xObject.ViewDrive(PdfNames.Height, 0);
                        // Resolution is pixels per 72 units of display size: 600 pixels over a
                        // display width of 144 gives 600*72/144 = 300. A display size of 0 leaves
                        // the DPI unset rather than dividing by zero.
                        if (visualImage.DisplayWidth != 0)
                        {
                            visualImage.DpiX = (visualImage.Width * 72) / visualImage.DisplayWidth;
                        }
                        if (visualImage.DisplayHeight != 0)
                        {
                            visualImage.DpiY = (visualImage.Height * 72) / visualImage.DisplayHeight;
                        }
                        visualImage.BitsPerComponent = xObject.ViewDrive(PdfNames.BitsPerComponent, 0);
                        // A color space is built only when the stream has the entry; otherwise the
                        // image keeps whatever ColorSpace it already had.
                        if (xObject[PdfNames.ColorSpace] != null)
                        {
                            visualImage.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(xObject[PdfNames.ColorSpace]);
                        }

                        // The CTM is passed to a new PdfMatrix, and alpha, overprint and the state
                        // name are copied into a new PdfVisualObjectGraphicsState; the clip is the
                        // path object currently set on the state.
                        var imageObject = new PdfImageVisualObject(visualImage, contentStreamContainer);
                        imageObject.CTM = new PdfMatrix(state.CTM);
                        imageObject.GraphicsState = new PdfVisualObjectGraphicsState();
                        // state.CleanConnection holds the clip path object that AddClippingPath
                        // last set on this state, or whatever the state had when it was created or
                        // copied.
                        imageObject.GraphicsState.ClippingPath = state.CleanConnection;
                        imageObject.GraphicsState.FillAlpha = state.FillAlpha;
                        imageObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
                        imageObject.GraphicsState.FillOverprint = state.FillOverprint;
                        imageObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
                        imageObject.GraphicsState.OverprintMode = state.OverprintMode;
                        imageObject.GraphicsState.EditOptions = state.UnregisterActivity;
                        imageObject.MarkedContentIdentifier = markedContentId;
                        imageObject.OptionalContentGroup = ReduceOptions;

                        visualObjectList.Add(imageObject);
                        return;
                    }
                    else if (subType == DomainContext.RebuildFunction(14486))
                    {
                        // form xobject
                        // the contents are parsed like a content stream
                        if (IsFormActive(xObject))
                        {
                            // the form is already being parsed further up the call chain
                            return;
                        }

                        // A form Matrix is multiplied into the CTM of a state created from the
                        // current one, so the parent keeps its own CTM; the new state serves both
                        // the child and the form object built afterwards. Without a Matrix the
                        // current state is passed on as it is.
                        var matrix = xObject[PdfNames.Matrix] as PdfCosArray;
                        PdfMatrix xObjectCTM;
                        if (matrix != null)
                        {
                            xObjectCTM = new PdfMatrix(matrix.CleanConnection());

                            state = PdfGraphicsState.Create(state);
                            state.CTM.Multiply(xObjectCTM);
                        }

                        // The child inherits the current marked-content id and optional content,
                        // and uses the same work buffer as this parser.
                        var childPage = new ProjectEventArgs(state, (PdfContentStreamContainer)new PdfFormXObject(xObject), markedContentId, ReduceOptions, workBuffer);
                        // Sharing the list rather than copying it lets the child see this form and
                        // every form above it.
                        childPage.activeForms = activeForms;
                        // While the child parses, the form's Parent entry points at the page or
                        // form that was current and converter.ShowPage points at the form, so
                        // lookups done through ShowPage start at the form; both are set back once
                        // parsing returns.
                        xObject[PdfNames.Parent] = converter.ShowPage;
                        var parentPage = converter.ShowPage;
                        converter.ShowPage = xObject;
                        childPage.Context = converter;
                        // Added before parsing and removed in the finally block, so the shared
                        // list stays matched to the nesting chain even when the child's parse
                        // throws.
                        activeForms.Add(xObject);
                        try
                        {
                            childPage.ParseContent(xObject.DecodedStream, true, true);
                        }
                        finally
                        {
                            activeForms.RemoveAt(activeForms.Count - 1);
                        }
                        xObject[PdfNames.Parent] = null;
                        converter.ShowPage = parentPage;

                        // With IncreaseTemplate set, the child's objects are wrapped in one
                        // PdfFormXObjectVisualObject; otherwise they are appended straight to this
                        // list in the order the child produced them.
                        if (converter.IncreaseTemplate)
                        {
                            var formCorners = default(PdfPoint[]);
                            var formx = 0.0;
                            var formy = 0.0;
                            var formw = 0.0;
                            var formh = 0.0;

                            // BBox values are ordered with Min and Max, so [100 50 0 0] and [0 0
                            // 100 50] both give x 0, y 0 and maxima 100 and 50. formw and formh
                            // hold those maximum coordinates, not sizes, until Width and Height
                            // subtract the minimums below, giving 100 and 50.
                            var bbox = xObject[PdfNames.BBox] as PdfCosArray;
                            if (bbox != null)
                            {
                                var rect = bbox.CleanConnection();
                                formx = Math.Min(rect[0], rect[2]);
                                formy = Math.Min(rect[1], rect[3]);

                                formw = Math.Max(rect[0], rect[2]);
                                formh = Math.Max(rect[1], rect[3]);

                                formCorners = new PdfPoint[] { new PdfPoint(formx, formy), new PdfPoint(formw, formy), new PdfPoint(formw, formh), new PdfPoint(formx, formh) };
                                // Corners are mapped through the CTM, which includes the form
                                // Matrix when there is one. Without a BBox the corners stay null
                                // and Width and Height both come out as 0.
                                state.CTM.TransformPoints(formCorners);
                            }

                            // The child's results are copied into a new list, from which the form
                            // object's PdfVisualObjectCollection is built.
                            var visualObjects = new List<PdfVisualObject>();
                            for (var i = 0; i < childPage.SearchReference.Count; i++)
                            {
                                visualObjects.Add(childPage.SearchReference[i]);
                            }

                            var formObject = new PdfFormXObjectVisualObject(contentStreamContainer);
                            formObject.FormXObjectID = resourceName.Value;
                            formObject.VisualObjects = new PdfVisualObjectCollection(visualObjects);
                            formObject.CTM = new PdfMatrix(state.CTM);
                            formObject.GraphicsState = new PdfVisualObjectGraphicsState();
                            formObject.GraphicsState.FillAlpha = state.FillAlpha;
                            formObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
                            formObject.GraphicsState.ClippingPath = state.CleanConnection;
                            formObject.GraphicsState.FillOverprint = state.FillOverprint;
                            formObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
                            formObject.GraphicsState.OverprintMode = state.OverprintMode;
                            formObject.GraphicsState.EditOptions = state.UnregisterActivity;
                            formObject.FormXObjectCorners = formCorners;
                            formObject.Width = formw - formx;
                            formObject.Height = formh - formy;
                            var group = xObject[PdfNames.Group] as PdfCosDictionary;
                            if (group != null)
                            {
                                // A transparency group is set only when the form has a Group
                                // dictionary; building it is left to
                                // PdfGroupXObject.DisposePackage.
                                formObject.TransparencyGroup = PdfGroupXObject.DisposePackage(group);
                            }
                            formObject.MarkedContentIdentifier = markedContentId;
                            formObject.OptionalContentGroup = ReduceOptions;
                            visualObjectList.Add(formObject);
                            return;
                        }
                        else
                        {
                            // Flattened case: the child's objects join this list directly, each
                            // keeping the CTM, clip and ids it recorded inside the form.
                            for (var i = 0; i < childPage.SearchReference.Count; i++)
                            {
                                visualObjectList.Add(childPage.SearchReference[i]);
                            }
                            return;
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // inline image procedures are handled in a PdfVisualImage within a PdfImageVisualObject
                var dictionary = currentCancel.EditOptions(workBuffer, 0L, 0);

                // The inline image dictionary is read from the work buffer through
                // currentCancel.EditOptions; an inline image has no resource name, so ImageID is
                // null.
                var visualImage = new PdfVisualImage();
                visualImage.ImageID = null;

                var imageCorners = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
                state.CTM.TransformPoints(imageCorners);

                visualImage.ImageCorners = imageCorners;
                // Each size is read under one key and, when that gives 0, under a second key. An
                // image with neither keeps size 0, and its DPI then comes out as 0 when the
                // display size is nonzero.
                visualImage.Width = dictionary.ViewDrive(DomainContext.RebuildFunction(25948), 0);
                if (visualImage.Width == 0)
                {
                    visualImage.Width = dictionary.ViewDrive(DomainContext.RebuildFunction(13692), 0);
                }
                visualImage.Height = dictionary.ViewDrive(DomainContext.RebuildFunction(25961), 0);
                if (visualImage.Height == 0)
                {
                    visualImage.Height = dictionary.ViewDrive(DomainContext.RebuildFunction(24472), 0);
                }
                if (visualImage.DisplayWidth != 0)
                {
                    visualImage.DpiX = (visualImage.Width * 72) / visualImage.DisplayWidth;
                }
                if (visualImage.DisplayHeight != 0)
                {
                    visualImage.DpiY = (visualImage.Height * 72) / visualImage.DisplayHeight;
                }

                // HandleInlineImage works against a container built from converter.ShowPage and is
                // passed the AttachBuilder flag; when it returns null the image keeps no stream,
                // color space or bit depth.
                var imageContainer = HandleInlineImage(new PdfContentStreamContainer(converter.ShowPage as PdfCosDictionaryContainer), dictionary, converter.AttachBuilder, null);
                if (imageContainer != null)
                {
                    visualImage.ImageStream = imageContainer.ImageStream;
                    visualImage.ColorSpace = imageContainer.ColorSpace;
                    visualImage.BitsPerComponent = imageContainer.BitsPerComponent;
                }

                var imageObject = new PdfImageVisualObject(visualImage, contentStreamContainer);
                imageObject.CTM = new PdfMatrix(state.CTM);
                imageObject.GraphicsState = new PdfVisualObjectGraphicsState();
                imageObject.GraphicsState.ClippingPath = state.CleanConnection;
                imageObject.GraphicsState.FillAlpha = state.FillAlpha;
                imageObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
                imageObject.GraphicsState.FillOverprint = state.FillOverprint;
                imageObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
                imageObject.GraphicsState.OverprintMode = state.OverprintMode;
                imageObject.GraphicsState.EditOptions = state.UnregisterActivity;
                imageObject.MarkedContentIdentifier = markedContentId;
                imageObject.OptionalContentGroup = ReduceOptions;

                visualObjectList.Add(imageObject);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // Color space operators resolve a named space starting from converter.ShowPage and
                // store it on the state for later paints.
                HandleSetStrokeColorSpace(state, converter.ShowPage, objectOperands[0] as PdfCosName);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                HandleSetFillColorSpace(state, converter.ShowPage, objectOperands[0] as PdfCosName);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColor)
            {
                HandleSetStrokeColor(state, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                HandleSetStrokeColor(state, doubleOperands);
                if (objectOperands.Count > 0)
                {
                    // For a pattern stroke space, the name operand replaces the color space with
                    // one built from the resolved pattern, and the name is stored both on the
                    // state and on the new color space; for other spaces only the numeric
                    // components are applied.
                    if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        // make sure the pattern colorspace and colors match
                        PdfPattern pattern = null;

                        var resourceName = objectOperands[0] as PdfCosName;
                        var patternResource = PdfContentStreamContainer.ChangeSolution((context as BookmarkConverter).ShowPage, PdfNames.Pattern, resourceName) as PdfCosDictionary;
                        if (patternResource != null)
                        {
                            // When the name does not resolve to a dictionary, pattern stays null
                            // and the color space is still replaced by a PdfPatternColorSpace
                            // built around it.
                            pattern = PdfPattern.ClearPath(patternResource);
                        }

                        state.StrokePatternColorID = resourceName.Value;
                        state.StrokeColorSpace = new PdfPatternColorSpace(pattern);
                        state.StrokeColorSpace.ShowPage = resourceName.Value;

                        return;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColor)
            {
                HandleSetFillColor(state, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorN)
            {
                HandleSetFillColor(state, doubleOperands);
                if (objectOperands.Count > 0)
                {
                    // Same handling as the stroke case above, applied to the fill color space and
                    // FillPatternColorID.
                    if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        // make sure the pattern colorspace and colors match
                        PdfPattern pattern = null;

                        var resourceName = objectOperands[0] as PdfCosName;
                        var patternResource = PdfContentStreamContainer.ChangeSolution((context as BookmarkConverter).ShowPage, PdfNames.Pattern, resourceName) as PdfCosDictionary;
                        if (patternResource != null)
                        {
                            pattern = PdfPattern.ClearPath(patternResource);
                        }

                        state.FillPatternColorID = resourceName.Value;
                        state.FillColorSpace = new PdfPatternColorSpace(pattern);
                        state.FillColorSpace.ShowPage = resourceName.Value;

                        return;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetRgbStroke)
            {
                HandleSetRgbStroke(state, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetRgbFill)
            {
                HandleSetRgbFill(state, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetCmykStroke)
            {
                HandleSetCmykStroke(state, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetCmykFill)
            {
                HandleSetCmykFill(state, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetGrayStroke)
            {
                HandleSetGrayStroke(state, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetGrayFill)
            {
                HandleSetGrayFill(state, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetShading)
            {
                // create the shading and add it to the visual tree
                if (objectOperands.Count > 0)
                {
                    // A shading paint is resolved from converter.ShowPage and added as one
                    // PdfShadingVisualObject with the current CTM, clip, ids and optional content;
                    // currentPath is not touched.
                    var shadingResourceName = objectOperands[0] as PdfCosName;
                    var shading = PdfContentStreamContainer.ChangeSolution(converter.ShowPage, PdfNames.Shading, shadingResourceName) as PdfCosDictionaryContainer;

                    if (shading != null)
                    {
                        var pdfShading = PdfShading.EditOptions(shading);

                        var shaderObject = new PdfShadingVisualObject(contentStreamContainer);
                        shaderObject.Shading = pdfShading;
                        shaderObject.ShadingID = shadingResourceName.Value;
                        shaderObject.CTM = new PdfMatrix(state.CTM);
                        shaderObject.GraphicsState = new PdfVisualObjectGraphicsState();
                        shaderObject.GraphicsState.ClippingPath = state.CleanConnection;
                        shaderObject.GraphicsState.FillAlpha = state.FillAlpha;
                        shaderObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
                        shaderObject.GraphicsState.FillOverprint = state.FillOverprint;
                        shaderObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
                        shaderObject.GraphicsState.OverprintMode = state.OverprintMode;
                        shaderObject.GraphicsState.EditOptions = state.UnregisterActivity;
                        shaderObject.MarkedContentIdentifier = markedContentId;
                        shaderObject.OptionalContentGroup = ReduceOptions;
                        visualObjectList.Add(shaderObject);
                        return;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginText)
            {
                // Text positioning and text-state operators are applied to the state by base-class
                // handlers; the text parser sees these values through BuildStore before it handles
                // a font or show-text operator.
                HandleBeginText(state);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetTextMatrix)
            {
                HandleSetTextMatrix(state, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPosition)
            {
                HandleMoveTextPosition(state, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
            {
                HandleMoveTextPositionSetLeading(state, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
            {
                HandleMoveStartNextTextLine(state);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
            {
                HandleSetCharacterSpacing(state, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetWordSpacing)
            {
                HandleSetWordSpacing(state, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
            {
                HandleSetTextHorizontalScaling(state, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetTextLeading)
            {
                HandleSetTextLeading(state, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetTextRendering)
            {
                HandleSetTextRendering(state, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetTextRise)
            {
                HandleSetTextRise(state, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                // The font operator goes only to the text parser, which receives the current state
                // first through BuildStore.
                textParser.BuildStore(state);
                textParser.HandleOperator(op, doubleOperands, objectOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowText2 || op == PdfContentStreamOperatorType.ShowText3 || op == PdfContentStreamOperatorType.ShowText4)
            {
                // A show-text operator can leave several items in ChangeTemplate; each becomes its
                // own PdfTextVisualObject recording the CTM, text matrix, spacing, scaling,
                // leading, rise and font values in force now.
                textParser.BuildStore(state);
                textParser.HandleOperator(op, doubleOperands, objectOperands);
                for (var i = 0; i < textParser.ChangeTemplate.Count; ++i)
                {
                    var textObject = new PdfTextVisualObject(textParser.ChangeTemplate[i], contentStreamContainer);
                    textObject.RenderingMode = state.TextRenderingMode;
                    textObject.CTM = new PdfMatrix(state.CTM);
                    textObject.TextMatrix = new PdfMatrix(state.Tm);
                    textObject.GraphicsState = new PdfVisualObjectGraphicsState();
                    textObject.GraphicsState.ClippingPath = state.CleanConnection;
                    textObject.GraphicsState.FillAlpha = state.FillAlpha;
                    textObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
                    textObject.GraphicsState.FillOverprint = state.FillOverprint;
                    textObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
                    textObject.GraphicsState.OverprintMode = state.OverprintMode;
                    textObject.GraphicsState.EditOptions = state.UnregisterActivity;
                    textObject.CharacterSpacing = state.CharacterSpacing;
                    textObject.WordSpacing = state.WordSpacing;
                    textObject.HorizontalScaling = state.HorizontalScaling;
                    textObject.TextLeading = state.TextLeading;
                    textObject.TextRise = state.TextRise;
                    textObject.ConnectBookmark = state.FontDictionary;
                    textObject.SaveIcon = state.FontDictionaryID;
                    textObject.MarkedContentIdentifier = markedContentId;
                    textObject.OptionalContentGroup = ReduceOptions;
                    visualObjectList.Add(textObject);
                }
                // Clearing after wrapping stops the next show-text operator from adding these
                // items a second time.
                textParser.ChangeTemplate.Clear();
            }
        }

        /// <summary>
        /// Linear search by reference over the shared chain; two distinct stream objects with equal
        /// content count as different forms.
        /// </summary>
        private bool IsFormActive(PdfCosStream form)
        {
            foreach (var active in activeForms)
            {
                if (ReferenceEquals(active, form))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds the pen from the stroke color space: a pattern space yields a PdfPatternPen from
        /// the color cast to PdfPatternColor, any other space a plain PdfPen; cap, join, dash
        /// pattern and dash phase are then copied from the state.
        /// </summary>
        private void ApplyPen(PdfGraphicsState state, PdfPathVisualObject pathObject)
        {
            if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                pathObject.Pen = new PdfPatternPen(state.StrokeColorSpace.IncreaseTemplate(state.StrokeColor) as PdfPatternColor, state.LineWidth);
            }
            else
            {
                pathObject.Pen = new PdfPen(state.StrokeColorSpace.IncreaseTemplate(state.StrokeColor), state.LineWidth);
            }
            pathObject.Pen.LineCap = state.LineCap;
            pathObject.Pen.LineJoin = state.LineJoin;
            pathObject.Pen.DashPattern = state.DashPattern;
            pathObject.Pen.DashOffset = state.DashPhase;
        }

        /// <summary>
        /// Builds the path to paint: each item is recreated with PdfPathItem's copy constructor and
        /// its points are replaced by CTM-transformed values, so with CTM [2 0 0 2 10 10] the point
        /// (5,5) becomes (20,20). Items whose Points is null are added as copied.
        /// </summary>
        private List<PdfPathItem> TransformCurrentPath(PdfGraphicsState state)
        {
            var pathItems = new List<PdfPathItem>();
            for (var i = 0; i < currentPath.Count; i++)
            {
                var pathItem = new PdfPathItem(currentPath[i]);
                if (pathItem.Points != null)
                {
                    for (var j = 0; j < pathItem.Points.Length; j++)
                    {
                        pathItem.Points[j] = state.CTM.TransformPoint(pathItem.Points[j]);
                    }
                }
                pathItems.Add(pathItem);
            }
            return pathItems;
        }

        /// <summary>
        /// Stroke-only object: it gets a pen from ApplyPen and no brush or fill mode. currentPath
        /// is replaced afterwards, so the next path starts empty.
        /// </summary>
        private void AddStrokePath(PdfGraphicsState state)
        {
            var pathItems = TransformCurrentPath(state);

            var pathObject = new PdfPathVisualObject(contentStreamContainer);
            pathObject.PathItems = new PdfPathItemCollection(pathItems);
            ApplyPen(state, pathObject);

            pathObject.CTM = new PdfMatrix(state.CTM);
            pathObject.GraphicsState = new PdfVisualObjectGraphicsState();
            pathObject.GraphicsState.ClippingPath = state.CleanConnection;
            pathObject.GraphicsState.FillAlpha = state.FillAlpha;
            pathObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
            pathObject.GraphicsState.FillOverprint = state.FillOverprint;
            pathObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
            pathObject.GraphicsState.OverprintMode = state.OverprintMode;
            pathObject.GraphicsState.EditOptions = state.UnregisterActivity;
            pathObject.MarkedContentIdentifier = markedContentId;
            pathObject.OptionalContentGroup = ReduceOptions;
            visualObjectList.Add(pathObject);

            currentPath = new List<PdfPathItem>();
        }

        /// <summary>
        /// Fill-only object: it gets a brush and no pen. A pattern fill space yields a
        /// PdfPatternBrush from the color cast to PdfPatternColor, any other space a plain
        /// PdfBrush.
        /// </summary>
        private void AddFillPath(PdfGraphicsState state, PdfContentStreamOperatorType op)
        {
            var pathItems = TransformCurrentPath(state);

            var pathObject = new PdfPathVisualObject(contentStreamContainer);
            pathObject.PathItems = new PdfPathItemCollection(pathItems);
            pathObject.FillMode = (op == PdfContentStreamOperatorType.FillOddEven) ? PdfFillMode.Alternate : PdfFillMode.Winding;
            if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                pathObject.Brush = new PdfPatternBrush(state.FillColorSpace.IncreaseTemplate(state.FillColor) as PdfPatternColor);
            }
            else
            {
                pathObject.Brush = new PdfBrush(state.FillColorSpace.IncreaseTemplate(state.FillColor));
            }

            pathObject.CTM = new PdfMatrix(state.CTM);
            pathObject.GraphicsState = new PdfVisualObjectGraphicsState();
            pathObject.GraphicsState.ClippingPath = state.CleanConnection; pathObject.GraphicsState.FillAlpha = state.FillAlpha;
            pathObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
            pathObject.GraphicsState.FillOverprint = state.FillOverprint;
            pathObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
            pathObject.GraphicsState.OverprintMode = state.OverprintMode;
            pathObject.GraphicsState.EditOptions = state.UnregisterActivity;
            pathObject.MarkedContentIdentifier = markedContentId;
            pathObject.OptionalContentGroup = ReduceOptions;
            visualObjectList.Add(pathObject);

            currentPath = new List<PdfPathItem>();
        }

        /// <summary>
        /// Even-odd is chosen for both the plain and the closing even-odd variants; every other
        /// fill-and-stroke operator gives Winding. Pen and brush are both set.
        /// </summary>
        private void AddFillStrokePath(PdfGraphicsState state, PdfContentStreamOperatorType op)
        {
            var pathItems = TransformCurrentPath(state);

            var pathObject = new PdfPathVisualObject(contentStreamContainer);
            pathObject.PathItems = new PdfPathItemCollection(pathItems);
            pathObject.FillMode = (op == PdfContentStreamOperatorType.FillEvenOddStroke || op == PdfContentStreamOperatorType.CloseFillEvenOddStroke) ? PdfFillMode.Alternate : PdfFillMode.Winding;
            ApplyPen(state, pathObject);

            if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                pathObject.Brush = new PdfPatternBrush(state.FillColorSpace.IncreaseTemplate(state.FillColor) as PdfPatternColor);
            }
            else
            {
                pathObject.Brush = new PdfBrush(state.FillColorSpace.IncreaseTemplate(state.FillColor));
            }

            pathObject.CTM = new PdfMatrix(state.CTM);
            pathObject.GraphicsState = new PdfVisualObjectGraphicsState();
            pathObject.GraphicsState.ClippingPath = state.CleanConnection; pathObject.GraphicsState.FillAlpha = state.FillAlpha;
            pathObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
            pathObject.GraphicsState.FillOverprint = state.FillOverprint;
            pathObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
            pathObject.GraphicsState.OverprintMode = state.OverprintMode;
            pathObject.GraphicsState.EditOptions = state.UnregisterActivity;
            pathObject.MarkedContentIdentifier = markedContentId;
            pathObject.OptionalContentGroup = ReduceOptions;
            visualObjectList.Add(pathObject);

            currentPath = new List<PdfPathItem>();
        }

        /// <summary>
        /// Adds the clip as its own path object in the list and makes it the clip that later
        /// objects on this state record. currentPath is not reset, so a following paint operator
        /// paints the same path, and a following end-path sees the clip and just clears the path.
        /// </summary>
        private void AddClippingPath(PdfGraphicsState state, PdfContentStreamOperatorType op)
        {
            // Pen and Brush are not relevant for clipping paths
            var pathItems = TransformCurrentPath(state);

            var pathObject = new PdfPathVisualObject(contentStreamContainer);
            pathObject.PathItems = new PdfPathItemCollection(pathItems);
            pathObject.FillMode = (op == PdfContentStreamOperatorType.SetClipEvenOdd) ? PdfFillMode.Alternate : PdfFillMode.Winding;
            pathObject.IsClippingPath = true;
            pathObject.CTM = new PdfMatrix(state.CTM);
            pathObject.GraphicsState = new PdfVisualObjectGraphicsState();
            pathObject.GraphicsState.ClippingPath = state.CleanConnection; pathObject.GraphicsState.FillAlpha = state.FillAlpha;
            pathObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
            pathObject.GraphicsState.FillOverprint = state.FillOverprint;
            pathObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
            pathObject.GraphicsState.OverprintMode = state.OverprintMode;
            pathObject.GraphicsState.EditOptions = state.UnregisterActivity;
            pathObject.MarkedContentIdentifier = markedContentId;
            pathObject.OptionalContentGroup = ReduceOptions;
            visualObjectList.Add(pathObject);

            // Stored on the current state, so a later restore brings back the clip that was in
            // force before the save.
            state.CleanConnection = pathObject;
        }

        /// <summary>
        /// Handles end-path without painting. An empty path produces nothing.
        /// </summary>
        private void EndPath(PdfGraphicsState state)
        {
            if (currentPath.Count == 0)
            {
                // avoid creating path objects, if no path items are defined
                return;
            }

            var pathObject = default(PdfPathVisualObject);

            // avoid addition of the clipping path that was found from a previous operator (means the clip path is not consumed)
            if (visualObjectList.Count > 0)
            {
                // Only the most recent object is checked: when it is a clip, that clip already
                // stands for this path, so the path is cleared without adding a second object.
                pathObject = visualObjectList[visualObjectList.Count - 1] as PdfPathVisualObject;
                if (pathObject != null && pathObject.IsClippingPath)
                {
                    currentPath = new List<PdfPathItem>();
                    return;
                }
            }
            // Otherwise the path is kept as an object with neither pen nor brush, recording the
            // current CTM, clip, ids and optional content.
            var pathItems = TransformCurrentPath(state);

            pathObject = new PdfPathVisualObject(contentStreamContainer);
            pathObject.PathItems = new PdfPathItemCollection(pathItems);
            pathObject.CTM = new PdfMatrix(state.CTM);
            pathObject.GraphicsState = new PdfVisualObjectGraphicsState();
            pathObject.GraphicsState.ClippingPath = state.CleanConnection;
            pathObject.GraphicsState.FillAlpha = state.FillAlpha;
            pathObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
            pathObject.GraphicsState.FillOverprint = state.FillOverprint;
            pathObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
            pathObject.GraphicsState.OverprintMode = state.OverprintMode;
            pathObject.GraphicsState.EditOptions = state.UnregisterActivity;
            pathObject.MarkedContentIdentifier = markedContentId;
            pathObject.OptionalContentGroup = ReduceOptions;
            visualObjectList.Add(pathObject);

            // Reset so the next path begins empty, as after every paint operator.
            currentPath = new List<PdfPathItem>();

        }
    }
}
