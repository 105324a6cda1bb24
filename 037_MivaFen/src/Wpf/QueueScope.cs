/*
 * Turns the operators of a PDF content stream into a flat list of visual objects, read through
 * FreeRegistry. The base PdfContentParser calls HandleOperator once per operator. Graphics-state
 * operators change the state on top of the inherited graphicsState stack. Path operators buffer
 * untransformed items in namesCollection until a painting, clipping or end-path operator maps them
 * through the CTM, wraps them in a PdfPathVisualObject and resets the buffer. Text operators go to
 * a GroupEventArgs helper, and form XObjects are parsed by a nested QueueScope that shares the
 * context and the ancestors set. Each emitted object takes a snapshot of the current CTM, clip,
 * alpha, overprint, marked-content id and optional-content group.
 */
using System;
using System.Collections.Generic;

using MivaFen.Core.Cos;

using MivaFen.Content;

using MivaFen.Graphics.OptionalContent;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Imaging;

namespace MivaFen.Wpf
{
    /// <summary>
    /// graphicsState, context, contentStreamContainer, workBuffer, parentFilter, ParseContent and
    /// the Handle* helpers are not declared in this class, so they come from PdfContentParser.
    /// </summary>
    internal class QueueScope : PdfContentParser
    {

        /// <summary>
        /// Convenience entry point: starts from a fresh PdfGraphicsState with no optional-content
        /// group (null is pushed as the outermost entry). The int is the starting marked-content
        /// id; -1 means none.
        /// </summary>
        internal QueueScope(PdfContentStreamContainer logPosition, int managerInitialized, byte[] pathHeader)
            :this(new PdfGraphicsState(), logPosition, managerInitialized, null, pathHeader)
        {

        }

        /// <summary>
        /// Full constructor, also used for nested form XObjects, where the parent passes its
        /// current state, marked-content id, optional-content group and work buffer so that objects
        /// inside the form inherit them.
        /// </summary>
        internal QueueScope(PdfGraphicsState logPosition, PdfContentStreamContainer managerInitialized, int pathHeader, PdfOptionalContentBase firstWindow, byte[] lockMap)
            : base(managerInitialized, logPosition, lockMap)
        {
            // Owned output list; FreeRegistry hands out this same instance, not a copy.
            nextSyncObject = new List<PdfVisualObject>();
            // The text helper gets the same container, state, id and buffer. HandleOperator
            // refreshes its Context and state before each forwarded operator.
            previousReason = new GroupEventArgs(managerInitialized, logPosition, pathHeader, lockMap);

            namesCollection = new List<PdfPathItem>();
            // cancelID holds the marked-content id stamped on emitted objects; -1 is the "no id"
            // value tested throughout HandleOperator.
            cancelID = pathHeader;
            // firstName counts marked-content nesting since cancelID was set, so the matching EMC
            // can clear it.
            firstName = 0;
            windowID = new Stack<PdfOptionalContentBase>();
            // The seed entry may be null. It is what DeployMenuItem returns when no BDC or BMC is
            // open.
            windowID.Push(firstWindow);
        }

        /// <summary>
        /// Returns the innermost optional-content group: the top of windowID, or null when the
        /// stack is empty. More EMC than BDC/BMC operators can pop even the constructor's seed,
        /// after which this yields null.
        /// </summary>
        internal PdfOptionalContentBase DeployMenuItem
        {
            get
            {
                PdfOptionalContentBase result = null;
                if (windowID.Count > 0)
                {
                    result = windowID.Peek();
                }

                return result;
            }

        }

        /// <summary>
        /// Returns the live list, so the parent QueueScope reads a nested parser's results directly
        /// after ParseContent returns.
        /// </summary>
        internal List<PdfVisualObject> FreeRegistry
        {
            get
            {
                return nextSyncObject;
            }

        }

        /// <summary>
        /// Numeric operands are read from index 1 upward (a MoveTo needs Length &gt;= 3 to read [1]
        /// and [2]), so a length check of n+1 guards n values. Operators not matched by any branch
        /// are ignored.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            DockingPaneEventArgs dpi = (context as DockingPaneEventArgs);
            // The helper is given the current context on every call, so after a form XObject
            // switches UncheckGroup it resolves resources against that form.
            previousReason.Context = dpi;

            // ctm is the live top state. Setter operators mutate it in place, and every emitted
            // object copies the fields it needs at emission time.
            PdfGraphicsState ctm = graphicsState.Peek();

            // BDC: decides whether the section is optional content, picks up an MCID if none is
            // active yet, and pushes a group entry that the matching EMC will pop.
            if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                bool isOptionalContent = false;
                // The default is the enclosing group, so a BDC that is not optional content keeps
                // the current group active.
                PdfOptionalContentBase newOptionalContentGroup = DeployMenuItem;

                if (objectOperands.Count > 0)
                {
                    PdfCosName optKey = objectOperands[0] as PdfCosName;
                    // Optional content only when the first operand is a name equal to the string
                    // returned by FunctionContext.SearchEditor(456564).
                    isOptionalContent = optKey != null && optKey.Value == FunctionContext.SearchEditor(456564);
                }

                if (objectOperands.Count > 1)
                {
                    PdfCosDictionary dict = objectOperands[1] as PdfCosDictionary;
                    int mcid;
                    if (dict != null)
                    {
                        // GenerateIcon reads an integer key with -1 as the default, so a property
                        // dictionary without MCID leaves the id untouched.
                        mcid = dict.GenerateIcon(PdfNames.MCID, -1);
                        // Only the outermost MCID is kept. With an outer BDC carrying MCID 5 and
                        // an inner one carrying MCID 9, cancelID stays 5 for the whole outer
                        // section.
                        if (mcid != -1 && cancelID == -1)
                        {
                            cancelID = mcid;
                        }
                    }

                    // A named property list, in place of an inline dictionary, is resolved to a
                    // group through ToggleActivator, but only for optional content.
                    PdfCosName name = objectOperands[1] as PdfCosName;
                    if (name != null && isOptionalContent)
                    {
                        string optKey = name.Value;
                        newOptionalContentGroup = contentStreamContainer.ToggleActivator(optKey);
                    }

                }

                // Depth counts only while an id is active, including one set just above. Trace:
                // BDC MCID 5 sets cancelID=5 and firstName=1; BMC makes 2; EMC makes 1; EMC makes
                // 0 and resets cancelID to -1.
                if (cancelID != -1)
                {
                    firstName++;
                }

                // The push happens for every BDC so that every EMC pop stays paired with its
                // opener.
                windowID.Push(newOptionalContentGroup);

                // The helper also receives the BDC, after being given the current state.
                previousReason.FindLine(ctm);
                previousReason.HandleOperator(op, doubleOperands, objectOperands, ancestors);

            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // BMC carries no properties. It only deepens the count when an id is active, and
                // it re-pushes the current group to keep the stack paired with EMC.
                if (firstName > 0)
                {
                    firstName++;
                }

                windowID.Push(DeployMenuItem);


            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                // EMC: undoes one level of depth and one group entry.
                if (firstName > 0)
                {
                    firstName--;
                }
                // Because depth starts at 0 in every QueueScope, an EMC in a nested form that has
                // no opener of its own clears the id inherited through the constructor.
                if (firstName == 0)
                {
                    cancelID = -1;
                }

                // The guard keeps an unbalanced EMC from throwing on an empty stack.
                if (windowID.Count > 0)
                {
                    PdfOptionalContentBase drop = windowID.Pop();
                }

            }
            else if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // q: pushes a copy of the current state, so later changes up to the matching Q
                // affect only the copy.
                PdfGraphicsState fork = new PdfGraphicsState();
                fork.UpdateFromGraphicsState(ctm);
                graphicsState.Push(fork);
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // Q: the bottom state is never popped, so graphicsState.Peek always has a state.
                // Extra Q operators are ignored.
                if (graphicsState.Count > 1)
                {
                    PdfGraphicsState logUsage = graphicsState.Pop();
                }
            }
            else if (op == PdfContentStreamOperatorType.SetGraphicsState)
            {
                // gs: without a name operand, nothing changes.
                PdfCosName key = objectOperands.Count > 0 ? objectOperands[0] as PdfCosName : null;
                if (key == null)
                {
                    return;
                }
                // The resource name is recorded on the state and later copied into each object's
                // GraphicsState.PublishComponent.
                ctm.UpdateStub = key.Value;
                // The ExtGState entry is looked up in the resources of the current holder,
                // UncheckGroup, which is the page or the form being parsed.
                PdfCosDictionary stateDictionary = PdfContentStreamContainer.OpenEmulator((context as DockingPaneEventArgs).UncheckGroup, PdfNames.ExtGState, key) as PdfCosDictionary;
                if (stateDictionary != null)
                {
                    // Each entry is read with the current value as its default, so keys missing
                    // from the dictionary leave that part of the state unchanged.
                    ctm.LineWidth = stateDictionary.GetKeyValueAsNumber(PdfNames.LW, ctm.LineWidth);
                    ctm.LineCap = (PdfLineCap)(int)stateDictionary.GetKeyValueAsNumber(PdfNames.LC, (int)ctm.LineCap);
                    ctm.LineJoin = (PdfLineJoin)(int)stateDictionary.GetKeyValueAsNumber(PdfNames.LJ, (int)ctm.LineJoin);
                    ctm.MiterLimit = stateDictionary.GetKeyValueAsNumber(PdfNames.ML, ctm.MiterLimit);
                    ctm.FillAlpha = stateDictionary.GetKeyValueAsNumber(PdfNames.ca, ctm.FillAlpha);
                    ctm.StrokeAlpha = stateDictionary.GetKeyValueAsNumber(PdfNames.CA, ctm.StrokeAlpha);
                    ctm.FillOverprint = stateDictionary.GetKeyValueAsBool(PdfNames.op, ctm.FillOverprint);
                    ctm.StrokeOverprint = stateDictionary.GetKeyValueAsBool(PdfNames.OP, ctm.StrokeOverprint);
                    ctm.OverprintMode = stateDictionary.GenerateIcon(PdfNames.OPM, ctm.OverprintMode);

                    try
                    {
                        // The default string comes from FunctionContext.SearchEditor(21390). Its
                        // first character is dropped by Substring(1), and the rest is matched
                        // case-insensitively to a PdfBlendMode member.
                        string blendMode = stateDictionary.GetKeyValueAsString(PdfNames.BM, FunctionContext.SearchEditor(21390));
                        ctm.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendMode.Substring(1), true);
                    }
                    catch
                    {

                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                // The CTM, line-style and dash operators are delegated to base-class helpers that
                // update ctm in place.
                HandleConcatenateMatrix(ctm, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineWidth)
            {
                HandleSetLineWidth(ctm, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineCap)
            {
                HandleSetLineCap(ctm, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineJoin)
            {
                HandleSetLineJoin(ctm, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineDashPattern)
            {
                HandleSetLineDashPattern(ctm, doubleOperands, objectOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveTo ||
                op == PdfContentStreamOperatorType.LineTo)
            {
                // m and l store one point in user space. Transformation waits for the painting
                // operator, so the CTM in force at paint time is the one applied.
                if (doubleOperands.Length < 3)
                {
                    return;
                }
                PdfPathItem pi = new PdfPathItem(op == PdfContentStreamOperatorType.MoveTo ? PdfPathItemType.MoveTo : PdfPathItemType.LineTo);
                pi.Points = new PdfPoint[1] { new PdfPoint(doubleOperands[1], doubleOperands[2]) };
                namesCollection.Add(pi);
            }
            else if (op == PdfContentStreamOperatorType.CCurveTo)
            {
                if (doubleOperands.Length < 7)
                {
                    return;
                }
                // c: three points, two control points then the end point, read from operands 1 to
                // 6.
                PdfPathItem pi = new PdfPathItem(PdfPathItemType.CCurveTo);
                pi.Points = new PdfPoint[3] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[3], doubleOperands[4]), new PdfPoint(doubleOperands[5], doubleOperands[6]) };
                namesCollection.Add(pi);
            }
            else if (op == PdfContentStreamOperatorType.VCurveTo || op == PdfContentStreamOperatorType.YCurveTo)
            {
                if (doubleOperands.Length < 5)
                {
                    return;
                }
                // v and y: two points each. The item type tells the consumer which control point
                // is implied.
                PdfPathItem pi = new PdfPathItem(op == PdfContentStreamOperatorType.VCurveTo ? PdfPathItemType.VCurveTo : PdfPathItemType.YCurveTo);
                pi.Points = new PdfPoint[2] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[3], doubleOperands[4]) };
                namesCollection.Add(pi);
            }
            else if (op == PdfContentStreamOperatorType.Rectangle)
            {
                if (doubleOperands.Length < 5)
                {
                    return;
                }
                // re is stored as two opposite corners. For "10 20 30 40 re" the points are
                // (10,20) and (40,60).
                PdfPathItem pi = new PdfPathItem(PdfPathItemType.Rectangle);
                pi.Points = new PdfPoint[2] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[1] + doubleOperands[3], doubleOperands[2] + doubleOperands[4]) };
                namesCollection.Add(pi);
            }
            else if (op == PdfContentStreamOperatorType.CloseSubpath)
            {
                // h: a close item has no points, and AddReference copies it without transforming
                // anything.
                PdfPathItem pi = new PdfPathItem(PdfPathItemType.CloseSubpath);
                namesCollection.Add(pi);
            }
            else if (op == PdfContentStreamOperatorType.Stroke)
            {
                // S: stroke only, so the path gets a pen and no brush.
                CheckDockingPane(ctm);
            }
            else if (op == PdfContentStreamOperatorType.CloseStroke)
            {
                // s appends a close item and then strokes, so the closing segment is part of the
                // stroked path.
                PdfPathItem pi = new PdfPathItem(PdfPathItemType.CloseSubpath);
                namesCollection.Add(pi);
                CheckDockingPane(ctm);
            }
            else if (op == PdfContentStreamOperatorType.FillNonZero ||
                op == PdfContentStreamOperatorType.FillNonZero2 ||
                op == PdfContentStreamOperatorType.FillOddEven
                )
            {
                // f, F and f*: fill only. Only FillOddEven selects the even-odd rule, so
                // FillNonZero2 fills like f.
                HideDrive(ctm, op);
            }
            else if (op == PdfContentStreamOperatorType.FillNonZeroStroke ||
                op == PdfContentStreamOperatorType.FillEvenOddStroke)
            {
                // B and B*: fill and stroke one path in a single object.
                BuildDeployment(ctm, op);
            }
            else if (op == PdfContentStreamOperatorType.CloseFillNonZeroStroke ||
                op == PdfContentStreamOperatorType.CloseFillEvenOddStroke)
            {
                // b and b* close the path first; BuildDeployment also maps CloseFillEvenOddStroke
                // to the even-odd rule.
                PdfPathItem pi = new PdfPathItem(PdfPathItemType.CloseSubpath);
                namesCollection.Add(pi);
                BuildDeployment(ctm, op);
            }
            else if (op == PdfContentStreamOperatorType.EndPath)
            {
                // n: ends the path; see DisconnectTextFile for how it interacts with a preceding
                // clip.
                DisconnectTextFile(ctm);
            }
            else if (
                        op == PdfContentStreamOperatorType.SetClipNonZero ||
                        op == PdfContentStreamOperatorType.SetClipEvenOdd
                    )
            {
                // W and W* emit the clip at once but leave namesCollection in place, so the
                // painting or n operator that follows consumes the same items.
                ConnectPage(ctm, op);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                // Do: the operand names an XObject in the current resources; without a name
                // nothing is drawn.
                PdfCosName xObjectKey = objectOperands.Count > 0 ? objectOperands[0] as PdfCosName : null;
                if (xObjectKey == null)
                {
                    return;
                }

                PdfCosStream xObject = PdfContentStreamContainer.OpenEmulator(dpi.UncheckGroup, PdfNames.XObject, xObjectKey) as PdfCosStream;

                if (xObject != null)
                {
                    // The subtype defaults to an empty string, which matches neither branch below,
                    // so the XObject is skipped.
                    string subType = xObject.ReduceStore(FunctionContext.SearchEditor(510), "");

                    // Image XObject branch, taken when the subtype equals the string returned by
                    // FunctionContext.SearchEditor(13389).
                    if (subType == FunctionContext.SearchEditor(13389))
                    {
                        // Pixels are decoded only when UncheckEditor is true. Otherwise an empty
                        // PdfVisualImage still carries the geometry and metadata set below.
                        PdfVisualImage image = dpi.UncheckEditor ? PdfImageDecoder.Decode(xObject, false, true, false, null) : new PdfVisualImage();
                        image.CosStream = xObject;
                        image.ImageID = xObjectKey.Value;
                        // An image fills the unit square of its own space, so mapping the square's
                        // four corners through the CTM gives its placed outline on the page.
                        PdfPoint[] corners = new PdfPoint[4] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
                        ctm.CTM.TransformPoints(corners);
                        image.ImageCorners = corners;
                        image.Width = xObject.GenerateIcon(PdfNames.Width, 0);
                        image.Height = xObject.GenerateIcon(PdfNames.Height, 0);
                        // Resolution is pixels per inch of displayed size, with 72 units per inch:
                        // 600 pixels over a DisplayWidth of 144 gives 300. The zero checks avoid
                        // dividing by a degenerate display size.
                        if (image.DisplayWidth != 0)
                        {
                            image.DpiX = (image.Width * 72 / image.DisplayWidth);
                        }
                        if (image.DisplayHeight != 0)
                        {
                            image.DpiY = (image.Height * 72 / image.DisplayHeight);
                        }
                        image.BitsPerComponent = xObject.GenerateIcon(PdfNames.BitsPerComponent, 0);

                        // A color space is built only when the dictionary has one, so ColorSpace
                        // stays unset for XObjects without it.
                        if (xObject[PdfNames.ColorSpace] != null)
                        {
                            image.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(xObject[PdfNames.ColorSpace]);
                        }

                        PdfVisualObject object1 = new PdfImageVisualObject(image, contentStreamContainer);
                        // The CTM is copied so that later cm operators on the shared state do not
                        // move this object.
                        object1.CTM = new PdfMatrix(ctm.CTM);
                        object1.GraphicsState = new PdfVisualObjectGraphicsState();
                        object1.GraphicsState.ClippingPath = ctm.AllocateBuilder;
                        object1.GraphicsState.FillAlpha = ctm.FillAlpha;
                        object1.GraphicsState.StrokeAlpha = ctm.StrokeAlpha;
                        object1.GraphicsState.FillOverprint = ctm.FillOverprint;
                        object1.GraphicsState.StrokeOverprint = ctm.StrokeOverprint;
                        object1.GraphicsState.OverprintMode = ctm.OverprintMode;
                        object1.GraphicsState.PublishComponent = ctm.UpdateStub;
                        object1.MarkedContentIdentifier = cancelID;
                        object1.OptionalContentGroup = DeployMenuItem;

                        nextSyncObject.Add(object1);
                    }
                    else if (subType == FunctionContext.SearchEditor(14802))
                    {
                        // Form branch. A form already on the current nesting chain is skipped
                        // entirely, which stops a form that draws itself, directly or through
                        // others, from recursing without end.
                        if (ancestors.Contains(xObject))
                        {
                            return;
                        }

                        bool added = ancestors.Add(xObject);

                        // A form Matrix is combined with the CTM. ctm is rebound to the state from
                        // PdfGraphicsState.Create before multiplying, and the nested parser and
                        // the wrapper below use that rebound state.
                        PdfCosArray matrixArray = xObject[PdfNames.Matrix] as PdfCosArray;
                        PdfMatrix matrix;
                        if (matrixArray != null)
                        {
                            matrix = new PdfMatrix(matrixArray.AllocateBuilder());
                            ctm = PdfGraphicsState.Create(ctm);
                            ctm.CTM.Multiply(matrix);
                        }

                        // The nested parser inherits the marked-content id, the current
                        // optional-content group and workBuffer, and parses the form as its own
                        // stream.
                        QueueScope queueScope = new QueueScope(ctm, new PdfFormXObject(xObject), cancelID, DeployMenuItem, workBuffer);
                        // Parent and UncheckGroup are switched to the form so that resource
                        // lookups inside it resolve against the form first. Both are put back
                        // after parsing, so the order of these statements around ParseContent
                        // matters.
                        xObject[PdfNames.Parent] = dpi.UncheckGroup;
                        PdfCosDictionary parent = dpi.UncheckGroup;
                        dpi.UncheckGroup = xObject;
                        queueScope.Context = dpi;
                        // Passing the same ancestors set lets deeper levels see the full chain for
                        // the cycle check above.
                        queueScope.ParseContent(xObject.DecodedStream, true, true,ancestors);
                        xObject[PdfNames.Parent] = null;
                        dpi.UncheckGroup = parent;


                        // Removing the form after parsing lets sibling Do operators draw the same
                        // form again; only recursion through the form itself is blocked.
                        bool removed = ancestors.Remove(xObject);

                        // With ReduceNode set, the form's objects are grouped under one
                        // PdfFormXObjectVisualObject; otherwise they are spliced into this list as
                        // though drawn here.
                        if (dpi.ReduceNode)
                        {
                            PdfPoint[] cornerPoints = null;
                            double currMinX = 0, currMinY = 0, currMaxWidth = 0, currMaxHeight = 0;
                            // The BBox is normalized with Min and Max, so reversed corners still
                            // work. [100 50 0 0] gives a min of (0,0), max of (100,50), Width 100
                            // and Height 50. Despite their names, currMaxWidth and currMaxHeight
                            // hold maximum coordinates.
                            PdfCosArray bBoxArray = xObject[PdfNames.BBox] as PdfCosArray;
                            if (bBoxArray != null)
                            {
                                double[] bBoxRect = bBoxArray.AllocateBuilder();
                                if (bBoxRect != null && bBoxRect.Length >= 4)
                                {
                                    currMinX = Math.Min(bBoxRect[0], bBoxRect[2]);
                                    currMinY = Math.Min(bBoxRect[1], bBoxRect[3]);
                                    currMaxWidth = Math.Max(bBoxRect[0], bBoxRect[2]);
                                    currMaxHeight = Math.Max(bBoxRect[1], bBoxRect[3]);
                                    cornerPoints = new PdfPoint[] { new PdfPoint(currMinX, currMinY), new PdfPoint(currMaxWidth, currMinY), new PdfPoint(currMaxWidth, currMaxHeight), new PdfPoint(currMinX, currMaxHeight) };
                                    // Corners are mapped through the combined CTM. Without a
                                    // usable BBox, cornerPoints stays null and the size is 0 by 0.
                                    ctm.CTM.TransformPoints(cornerPoints);
                                }
                            }
                            // The children are copied into a new list for the wrapper's
                            // collection.
                            List<PdfVisualObject> visObjects = new List<PdfVisualObject>();
                            for (int i = 0; i < queueScope.FreeRegistry.Count; i++)
                            {
                                visObjects.Add(queueScope.FreeRegistry[i]);
                            }

                            PdfFormXObjectVisualObject xform = new PdfFormXObjectVisualObject(contentStreamContainer);
                            xform.FormXObjectID = xObjectKey.Value;

                            xform.VisualObjects = new PdfVisualObjectCollection(visObjects);
                            xform.CTM = new PdfMatrix(ctm.CTM);
                            xform.GraphicsState = new PdfVisualObjectGraphicsState();
                            xform.GraphicsState.FillAlpha = ctm.FillAlpha;
                            xform.GraphicsState.StrokeAlpha = ctm.StrokeAlpha;
                            xform.GraphicsState.ClippingPath = ctm.AllocateBuilder;
                            xform.GraphicsState.FillOverprint = ctm.FillOverprint;
                            xform.GraphicsState.StrokeOverprint = ctm.StrokeOverprint;
                            xform.GraphicsState.OverprintMode = ctm.OverprintMode;
                            xform.GraphicsState.PublishComponent = ctm.UpdateStub;
                            xform.FormXObjectCorners = cornerPoints;
                            xform.Width = currMaxWidth - currMinX;
                            xform.Height = currMaxHeight - currMinY;


                            // A Group dictionary on the form becomes the wrapper's transparency
                            // group.
                            PdfCosDictionary groupDictionary = xObject[PdfNames.Group] as PdfCosDictionary;
                            if (groupDictionary != null)
                            {
                                xform.TransparencyGroup = PdfGroupXObject.SortAddin(groupDictionary);
                            }

                            xform.MarkedContentIdentifier = cancelID;
                            xform.OptionalContentGroup = DeployMenuItem;
                            nextSyncObject.Add(xform);
                        }
                        else
                        {
                            // When flattening, the children keep the order and CTM snapshots they
                            // received inside the form.
                            for (int i = 0; i < queueScope.FreeRegistry.Count; i++)
                            {
                                nextSyncObject.Add(queueScope.FreeRegistry[i]);
                            }
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // Inline image: its dictionary is built by parentFilter from the bytes in
                // workBuffer, starting at offset 0.
                PdfCosDictionary imageDictionary = parentFilter.PublishComponent(workBuffer, 0, 0);
                PdfVisualImage image = new PdfVisualImage();
                image.ImageID = null;
                PdfPoint[] corners = new PdfPoint[4] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
                ctm.CTM.TransformPoints(corners);
                image.ImageCorners = corners;
                // Width is looked up under one key and, if that yields 0, under a second. Height
                // below follows the same pattern, covering two spellings of each key.
                image.Width = imageDictionary.GenerateIcon(FunctionContext.SearchEditor(24812), 0);
                if (image.Width == 0)
                {
                    image.Width = imageDictionary.GenerateIcon(FunctionContext.SearchEditor(13692), 0);
                }
                image.Height = imageDictionary.GenerateIcon(FunctionContext.SearchEditor(24825), 0);
                if (image.Height == 0)
                {
                    image.Height = imageDictionary.GenerateIcon(FunctionContext.SearchEditor(26062), 0);
                }
                // Same resolution arithmetic as the XObject image path: pixels × 72 ÷ display
                // size.
                if (image.DisplayWidth != 0)
                {
                    image.DpiX = (image.Width * 72 / image.DisplayWidth);
                }
                if (image.DisplayHeight != 0)
                {
                    image.DpiY = (image.Height * 72 / image.DisplayHeight);
                }

                // Image data is obtained through HandleInlineImage with the current resource
                // holder. A null result leaves only the geometry and size on the image.
                PdfVisualImage visualImage = HandleInlineImage(new PdfContentStreamContainer(dpi.UncheckGroup as PdfCosDictionaryContainer), imageDictionary, dpi.UncheckEditor, null);

                if (visualImage != null)
                {
                    image.ImageStream = visualImage.ImageStream;
                    image.ColorSpace = visualImage.ColorSpace;
                    image.BitsPerComponent = visualImage.BitsPerComponent;
                }

                // Inline images have no ImageID and no CosStream, but otherwise get the same
                // snapshot as image XObjects.
                PdfVisualObject object1 = new PdfImageVisualObject(image, contentStreamContainer);
                object1.CTM = new PdfMatrix(ctm.CTM);
                object1.GraphicsState = new PdfVisualObjectGraphicsState();
                object1.GraphicsState.ClippingPath = ctm.AllocateBuilder;
                object1.GraphicsState.FillAlpha = ctm.FillAlpha;
                object1.GraphicsState.StrokeAlpha = ctm.StrokeAlpha;
                object1.GraphicsState.FillOverprint = ctm.FillOverprint;
                object1.GraphicsState.StrokeOverprint = ctm.StrokeOverprint;
                object1.GraphicsState.OverprintMode = ctm.OverprintMode;
                object1.GraphicsState.PublishComponent = ctm.UpdateStub;
                object1.MarkedContentIdentifier = cancelID;
                object1.OptionalContentGroup = DeployMenuItem;

                nextSyncObject.Add(object1);

            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                if (objectOperands.Count > 0)
                {
                    // CS: a non-name operand reaches the helper as null.
                    HandleSetStrokeColorSpace(ctm, dpi.UncheckGroup, objectOperands[0] as PdfCosName);
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                if (objectOperands.Count > 0)
                {
                    // cs: same as the stroke case, but for the fill color space.
                    HandleSetFillColorSpace(ctm, dpi.UncheckGroup, objectOperands[0] as PdfCosName);
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColor)
            {
                HandleSetStrokeColor(ctm, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                // SCN: numeric components are set first. For a Pattern space, the name operand
                // then replaces the color space with a PdfPatternColorSpace for that pattern.
                HandleSetStrokeColor(ctm, doubleOperands);

                if (objectOperands.Count > 0)
                {
                    if (ctm.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        PdfPattern pattern = null;
                        PdfCosName patternName = objectOperands[0] as PdfCosName;
                        if (patternName == null)
                        {
                            // A non-name operand ends the call here, keeping only the numeric
                            // components already set.
                            return;
                        }
                        PdfCosDictionary patternDictionary = PdfContentStreamContainer.OpenEmulator((context as DockingPaneEventArgs).UncheckGroup, PdfNames.Pattern, patternName) as PdfCosDictionary;
                        if (patternDictionary != null)
                        {
                            // If the pattern resource is missing, pattern stays null but the color
                            // space is still replaced and tagged with the name.
                            pattern = PdfPattern.CopyAddin(patternDictionary);
                        }
                        ctm.StrokePatternColorID = patternName.Value;
                        ctm.StrokeColorSpace = new PdfPatternColorSpace(pattern);
                        ctm.StrokeColorSpace.OrderContext = patternName.Value;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColor)
            {
                HandleSetFillColor(ctm, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorN)
            {
                // scn: same sequence as SCN, applied to the fill side of the state.
                HandleSetFillColor(ctm, doubleOperands);

                if (objectOperands.Count > 0)
                {
                    if (ctm.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        PdfPattern pattern = null;
                        PdfCosName patternName = objectOperands[0] as PdfCosName;
                        if (patternName == null)
                        {
                            return;
                        }
                        PdfCosDictionary patternDictionary = PdfContentStreamContainer.OpenEmulator((context as DockingPaneEventArgs).UncheckGroup, PdfNames.Pattern, patternName) as PdfCosDictionary;
                        if (patternDictionary != null)
                        {
                            pattern = PdfPattern.CopyAddin(patternDictionary);
                        }
                        ctm.FillPatternColorID = patternName.Value;
                        ctm.FillColorSpace = new PdfPatternColorSpace(pattern);
                        ctm.FillColorSpace.OrderContext = patternName.Value;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetRgbStroke)
            {
                // rg, RG, k, K, g and G are delegated to base helpers that set both the color
                // space and the components on ctm.
                HandleSetRgbStroke(ctm, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetRgbFill)
            {
                HandleSetRgbFill(ctm, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykStroke)
            {
                HandleSetCmykStroke(ctm, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykFill)
            {
                HandleSetCmykFill(ctm, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayStroke)
            {
                HandleSetGrayStroke(ctm, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayFill)
            {
                HandleSetGrayFill(ctm, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetShading)
            {
                // sh: paints a shading directly as its own object, clipped by the current clip,
                // with no path buffer involved.
                if (objectOperands.Count > 0)
                {
                    PdfCosName shadingName = objectOperands[0] as PdfCosName;

                    PdfCosDictionaryContainer dictionary = PdfContentStreamContainer.OpenEmulator(dpi.UncheckGroup, PdfNames.Shading, shadingName) as PdfCosDictionaryContainer;

                    if (dictionary != null)
                    {
                        // The shading is built from the resolved resource dictionary, and the
                        // object keeps the resource name in ShadingID.
                        PdfShading shading = PdfShading.PublishComponent(dictionary);

                        PdfShadingVisualObject shadingVisualObject = new PdfShadingVisualObject(contentStreamContainer);
                        shadingVisualObject.Shading = shading;
                        shadingVisualObject.ShadingID = shadingName.Value;
                        shadingVisualObject.CTM = new PdfMatrix(ctm.CTM);
                        shadingVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
                        shadingVisualObject.GraphicsState.ClippingPath = ctm.AllocateBuilder;
                        shadingVisualObject.GraphicsState.FillAlpha = ctm.FillAlpha;
                        shadingVisualObject.GraphicsState.StrokeAlpha = ctm.StrokeAlpha;
                        shadingVisualObject.GraphicsState.FillOverprint = ctm.FillOverprint;
                        shadingVisualObject.GraphicsState.StrokeOverprint = ctm.StrokeOverprint;
                        shadingVisualObject.GraphicsState.OverprintMode = ctm.OverprintMode;
                        shadingVisualObject.GraphicsState.PublishComponent = ctm.UpdateStub;

                        shadingVisualObject.MarkedContentIdentifier = cancelID;
                        shadingVisualObject.OptionalContentGroup = DeployMenuItem;
                        nextSyncObject.Add(shadingVisualObject);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginText)
            {
                // Text-state operators are delegated to base helpers that update the text fields
                // of ctm, which are copied onto text objects at show time.
                HandleBeginText(ctm);
            }
            else if (op == PdfContentStreamOperatorType.SetTextMatrix)
            {
                HandleSetTextMatrix(ctm, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPosition)
            {
                HandleMoveTextPosition(ctm, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
            {
                HandleMoveTextPositionSetLeading(ctm, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
            {
                HandleMoveStartNextTextLine(ctm);
            }
            else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
            {
                HandleSetCharacterSpacing(ctm, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetWordSpacing)
            {
                HandleSetWordSpacing(ctm, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
            {
                HandleSetTextHorizontalScaling(ctm, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextLeading)
            {
                HandleSetTextLeading(ctm, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextRendering)
            {
                HandleSetTextRendering(ctm, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextRise)
            {
                HandleSetTextRise(ctm, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                // Tf is forwarded so the helper knows the current font before the next show-text
                // operator.
                previousReason.FindLine(ctm);
                previousReason.HandleOperator(op, doubleOperands, objectOperands, ancestors);
            }
            else if (op == PdfContentStreamOperatorType.ShowText ||
                     op == PdfContentStreamOperatorType.ShowText2 ||
                     op == PdfContentStreamOperatorType.ShowText3 ||
                     op == PdfContentStreamOperatorType.ShowText4)
            {
                // Show-text operators are laid out by the helper into DisconnectSolution. Each
                // entry becomes one text object carrying the CTM, text matrix and text state in
                // force now.
                previousReason.FindLine(ctm);
                previousReason.HandleOperator(op, doubleOperands, objectOperands, ancestors);
                for (int i = 0; i < previousReason.DisconnectSolution.Count; i++)
                {
                    PdfTextVisualObject textVisualObject = new PdfTextVisualObject(previousReason.DisconnectSolution[i], contentStreamContainer);
                    textVisualObject.RenderingMode = ctm.TextRenderingMode;
                    textVisualObject.CTM = new PdfMatrix(ctm.CTM);
                    textVisualObject.TextMatrix = new PdfMatrix(ctm.Tm);
                    textVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
                    textVisualObject.GraphicsState.ClippingPath = ctm.AllocateBuilder;
                    textVisualObject.GraphicsState.FillAlpha = ctm.FillAlpha;
                    textVisualObject.GraphicsState.StrokeAlpha = ctm.StrokeAlpha;
                    textVisualObject.GraphicsState.FillOverprint = ctm.FillOverprint;
                    textVisualObject.GraphicsState.StrokeOverprint = ctm.StrokeOverprint;
                    textVisualObject.GraphicsState.OverprintMode = ctm.OverprintMode;
                    textVisualObject.GraphicsState.PublishComponent = ctm.UpdateStub;
                    textVisualObject.CharacterSpacing = ctm.CharacterSpacing;
                    textVisualObject.WordSpacing = ctm.WordSpacing;
                    textVisualObject.HorizontalScaling = ctm.HorizontalScaling;
                    textVisualObject.TextLeading = ctm.TextLeading;
                    textVisualObject.TextRise = ctm.TextRise;
                    textVisualObject.DetachOutline = ctm.FontDictionary;
                    textVisualObject.FindSymbol = ctm.FontDictionaryID;
                    textVisualObject.MarkedContentIdentifier = cancelID;
                    textVisualObject.OptionalContentGroup = DeployMenuItem;
                    nextSyncObject.Add(textVisualObject);
                }
                // Clearing the helper's output keeps these entries from being emitted again by the
                // next show-text operator.
                previousReason.DisconnectSolution.Clear();
            }
        }

        /// <summary>
        /// Builds the stroke pen from the stroke color passed through
        /// StrokeColorSpace.CleanContext. A Pattern space gives a PdfPatternPen; anything else
        /// gives a plain PdfPen. Cap, join and dash settings come from the state.
        /// </summary>
        private void ReplaceClient(PdfGraphicsState logPosition, PdfPathVisualObject managerInitialized)
        {
            if (logPosition.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                managerInitialized.Pen = new PdfPatternPen(logPosition.StrokeColorSpace.CleanContext(logPosition.StrokeColor) as PdfPatternColor, logPosition.LineWidth);
            }
            else
            {
                managerInitialized.Pen = new PdfPen(logPosition.StrokeColorSpace.CleanContext(logPosition.StrokeColor), logPosition.LineWidth);
            }
            managerInitialized.Pen.LineCap = logPosition.LineCap;
            managerInitialized.Pen.LineJoin = logPosition.LineJoin;
            managerInitialized.Pen.DashPattern = logPosition.DashPattern;
            managerInitialized.Pen.DashOffset = logPosition.DashPhase;
        }

        /// <summary>
        /// Produces the device-side copy of the buffered path: one new item per buffered item, with
        /// each point replaced by its image under the CTM. With a CTM that scales by 2 and
        /// translates by (10,0), the point (5,5) becomes (20,10). Items without points, such as
        /// close items, are copied as is.
        /// </summary>
        private List<PdfPathItem> AddReference(PdfGraphicsState logPosition)
        {
            List<PdfPathItem> formats = new List<PdfPathItem>();
            for (int i = 0; i < namesCollection.Count; i++)
            {
                PdfPathItem dp = new PdfPathItem(namesCollection[i]);
                if (dp.Points != null)
                {
                    for (int j = 0; j < dp.Points.Length; j++)
                    {
                        dp.Points[j] = logPosition.CTM.TransformPoint(dp.Points[j]);
                    }
                }
                formats.Add(dp);

            }

            return formats;
        }

        /// <summary>
        /// Stroke-only painting: the path gets a pen and no brush. The buffer is then replaced with
        /// an empty list so the next path starts fresh.
        /// </summary>
        private void CheckDockingPane(PdfGraphicsState logPosition)
        {
            List<PdfPathItem> formats = AddReference(logPosition);

            PdfPathVisualObject pathVisualObject = new PdfPathVisualObject(contentStreamContainer);
            pathVisualObject.PathItems = new PdfPathItemCollection(formats);
            ReplaceClient(logPosition, pathVisualObject);
            pathVisualObject.CTM = new PdfMatrix(logPosition.CTM);
            pathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
            pathVisualObject.GraphicsState.ClippingPath = logPosition.AllocateBuilder;
            pathVisualObject.GraphicsState.FillAlpha = logPosition.FillAlpha;
            pathVisualObject.GraphicsState.StrokeAlpha = logPosition.StrokeAlpha;
            pathVisualObject.GraphicsState.FillOverprint = logPosition.FillOverprint;
            pathVisualObject.GraphicsState.StrokeOverprint = logPosition.StrokeOverprint;
            pathVisualObject.GraphicsState.OverprintMode = logPosition.OverprintMode;
            pathVisualObject.GraphicsState.PublishComponent = logPosition.UpdateStub;

            pathVisualObject.MarkedContentIdentifier = cancelID;
            pathVisualObject.OptionalContentGroup = DeployMenuItem;
            nextSyncObject.Add(pathVisualObject);

            namesCollection = new List<PdfPathItem>();
        }

        /// <summary>
        /// Fill-only painting: only FillOddEven selects the even-odd rule. The brush is a pattern
        /// brush when the fill space is Pattern and a plain brush otherwise, and no pen is set.
        /// </summary>
        private void HideDrive(PdfGraphicsState logPosition, PdfContentStreamOperatorType managerInitialized)
        {
            List<PdfPathItem> formats = AddReference(logPosition);

            PdfPathVisualObject pathVisualObject = new PdfPathVisualObject(contentStreamContainer);
            pathVisualObject.PathItems = new PdfPathItemCollection(formats);
            pathVisualObject.FillMode = managerInitialized == PdfContentStreamOperatorType.FillOddEven ? PdfFillMode.OddEven : PdfFillMode.NonZero;
            if (logPosition.FillColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                pathVisualObject.Brush = new PdfPatternBrush(logPosition.FillColorSpace.CleanContext(logPosition.FillColor) as PdfPatternColor);
            }
            else
            {
                pathVisualObject.Brush = new PdfBrush(logPosition.FillColorSpace.CleanContext(logPosition.FillColor));
            }
            pathVisualObject.CTM = new PdfMatrix(logPosition.CTM);
            pathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
            pathVisualObject.GraphicsState.ClippingPath = logPosition.AllocateBuilder;
            pathVisualObject.GraphicsState.FillAlpha = logPosition.FillAlpha;
            pathVisualObject.GraphicsState.StrokeAlpha = logPosition.StrokeAlpha;
            pathVisualObject.GraphicsState.FillOverprint = logPosition.FillOverprint;
            pathVisualObject.GraphicsState.StrokeOverprint = logPosition.StrokeOverprint;
            pathVisualObject.GraphicsState.OverprintMode = logPosition.OverprintMode;
            pathVisualObject.GraphicsState.PublishComponent = logPosition.UpdateStub;



            pathVisualObject.MarkedContentIdentifier = cancelID;
            pathVisualObject.OptionalContentGroup = DeployMenuItem;
            nextSyncObject.Add(pathVisualObject);

            namesCollection = new List<PdfPathItem>();
        }

        /// <summary>
        /// Fill and stroke in one object: the even-odd rule applies for B* and b*, and the object
        /// gets both a pen from ReplaceClient and a brush.
        /// </summary>
        private void BuildDeployment(PdfGraphicsState logPosition, PdfContentStreamOperatorType managerInitialized)
        {
            List<PdfPathItem> formats = AddReference(logPosition);

            PdfPathVisualObject pathVisualObject = new PdfPathVisualObject(contentStreamContainer);
            pathVisualObject.PathItems = new PdfPathItemCollection(formats);

            pathVisualObject.FillMode = (managerInitialized == PdfContentStreamOperatorType.FillEvenOddStroke || managerInitialized == PdfContentStreamOperatorType.CloseFillEvenOddStroke) ? PdfFillMode.OddEven : PdfFillMode.NonZero;
            ReplaceClient(logPosition, pathVisualObject);
            if (logPosition.FillColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                pathVisualObject.Brush = new PdfPatternBrush(logPosition.FillColorSpace.CleanContext(logPosition.FillColor) as PdfPatternColor);
            }
            else
            {
                pathVisualObject.Brush = new PdfBrush(logPosition.FillColorSpace.CleanContext(logPosition.FillColor));
            }
            pathVisualObject.CTM = new PdfMatrix(logPosition.CTM);
            pathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
            pathVisualObject.GraphicsState.ClippingPath = logPosition.AllocateBuilder;
            pathVisualObject.GraphicsState.FillAlpha = logPosition.FillAlpha;
            pathVisualObject.GraphicsState.StrokeAlpha = logPosition.StrokeAlpha;
            pathVisualObject.GraphicsState.FillOverprint = logPosition.FillOverprint;
            pathVisualObject.GraphicsState.StrokeOverprint = logPosition.StrokeOverprint;
            pathVisualObject.GraphicsState.OverprintMode = logPosition.OverprintMode;
            pathVisualObject.GraphicsState.PublishComponent = logPosition.UpdateStub;

            pathVisualObject.MarkedContentIdentifier = cancelID;
            pathVisualObject.OptionalContentGroup = DeployMenuItem;
            nextSyncObject.Add(pathVisualObject);

            namesCollection = new List<PdfPathItem>();
        }


        /// <summary>
        /// Clip operators emit the path marked as a clip. Its own ClippingPath is the previous
        /// clip, so clips chain.
        /// </summary>
        private void ConnectPage(PdfGraphicsState logPosition, PdfContentStreamOperatorType managerInitialized)
        {
            List<PdfPathItem> formats = AddReference(logPosition);

            PdfPathVisualObject pathVisualObject = new PdfPathVisualObject(contentStreamContainer);
            pathVisualObject.PathItems = new PdfPathItemCollection(formats);
            pathVisualObject.FillMode = managerInitialized == PdfContentStreamOperatorType.SetClipEvenOdd ? PdfFillMode.OddEven : PdfFillMode.NonZero;
            pathVisualObject.IsClippingPath = true;
            pathVisualObject.CTM = new PdfMatrix(logPosition.CTM);
            pathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
            pathVisualObject.GraphicsState.ClippingPath = logPosition.AllocateBuilder;
            pathVisualObject.GraphicsState.FillAlpha = logPosition.FillAlpha;
            pathVisualObject.GraphicsState.StrokeAlpha = logPosition.StrokeAlpha;
            pathVisualObject.GraphicsState.FillOverprint = logPosition.FillOverprint;
            pathVisualObject.GraphicsState.StrokeOverprint = logPosition.StrokeOverprint;
            pathVisualObject.GraphicsState.OverprintMode = logPosition.OverprintMode;
            pathVisualObject.GraphicsState.PublishComponent = logPosition.UpdateStub;

            pathVisualObject.MarkedContentIdentifier = cancelID;
            pathVisualObject.OptionalContentGroup = DeployMenuItem;
            nextSyncObject.Add(pathVisualObject);

            // Every later object drawn under this state refers to the new clip. Since q pushes a
            // copy, a Q restores the earlier clip.
            logPosition.AllocateBuilder = pathVisualObject;
        }

        /// <summary>
        /// n without a pending path does nothing.
        /// </summary>
        private void DisconnectTextFile(PdfGraphicsState logPosition)
        {
            if (namesCollection.Count == 0)
            {
                return;
            }

            PdfPathVisualObject pathVisualObject = null;

            // If the last emitted object is a clip, the buffer was already used by W or W*, so it
            // is dropped without a second object. This makes "W n" produce only the clip.
            if (nextSyncObject.Count > 0)
            {
                pathVisualObject = nextSyncObject[nextSyncObject.Count - 1] as PdfPathVisualObject;
                if (pathVisualObject != null)
                {
                    if (pathVisualObject.IsClippingPath)
                    {
                        namesCollection = new List<PdfPathItem>();
                        return;
                    }
                }
            }

            List<PdfPathItem> formats = AddReference(logPosition);

            // Otherwise the path is emitted with no pen and no brush, keeping its geometry and
            // snapshot in the output.
            pathVisualObject = new PdfPathVisualObject(contentStreamContainer);

            pathVisualObject.PathItems = new PdfPathItemCollection(formats);
            pathVisualObject.CTM = new PdfMatrix(logPosition.CTM);
            pathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
            pathVisualObject.GraphicsState.ClippingPath = logPosition.AllocateBuilder;
            pathVisualObject.GraphicsState.FillAlpha = logPosition.FillAlpha;
            pathVisualObject.GraphicsState.StrokeAlpha = logPosition.StrokeAlpha;
            pathVisualObject.GraphicsState.FillOverprint = logPosition.FillOverprint;
            pathVisualObject.GraphicsState.StrokeOverprint = logPosition.StrokeOverprint;
            pathVisualObject.GraphicsState.OverprintMode = logPosition.OverprintMode;
            pathVisualObject.GraphicsState.PublishComponent = logPosition.UpdateStub;

            pathVisualObject.MarkedContentIdentifier = cancelID;
            pathVisualObject.OptionalContentGroup = DeployMenuItem;
            nextSyncObject.Add(pathVisualObject);

            namesCollection = new List<PdfPathItem>();
        }

        /// <summary>
        /// Stack of optional-content groups: one push per BDC or BMC, one pop per EMC, seeded by
        /// the constructor.
        /// </summary>
        private Stack<PdfOptionalContentBase> windowID;

        /// <summary>
        /// Text helper shared across operators; its DisconnectSolution is drained after each
        /// show-text operator.
        /// </summary>
        private GroupEventArgs previousReason;
        /// <summary>
        /// Pending path items in user space, replaced after each paint, fill, stroke or end path,
        /// but left in place by clip operators.
        /// </summary>
        private List<PdfPathItem> namesCollection;
        /// <summary>
        /// Accumulated output in drawing order, exposed by FreeRegistry.
        /// </summary>
        private List<PdfVisualObject> nextSyncObject;
        /// <summary>
        /// Active marked-content id, or -1 when none.
        /// </summary>
        private int cancelID;
        /// <summary>
        /// Marked-content depth counted since cancelID was set; reaching 0 on EMC resets cancelID
        /// to -1.
        /// </summary>
        private int firstName;

    }

}
