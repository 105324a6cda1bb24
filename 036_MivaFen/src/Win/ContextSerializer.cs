/*
 * Turns a page or form content stream into a list of visual objects: paths, clipping paths,
 * images, shadings, text pieces and, optionally, wrapped form XObjects. Each object carries a
 * snapshot of the graphics state in force when it was painted. The base parser feeds each operator
 * to HandleOperator, which updates the graphics-state stack and collects path items until a
 * painting operator consumes them. Font selection and text showing are handed to a separate text
 * handler, whose output becomes text objects. Marked-content operators keep a stack of optional
 * content groups and a current MCID that are stamped on every object emitted. Form XObjects are
 * parsed by a nested serializer that shares the context and a list of open forms, while the
 * context's resources entry is switched to the form stream.
 */
using System;
using System.Collections.Generic;

using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Content;
using System.IO;
using MivaFen.Imaging;
using MivaFen.Graphics.OptionalContent;





namespace MivaFen.Win
{
    /// <summary>
    /// Holds the state of one content-stream parse: pending path items, the optional content group
    /// stack and the marked-content counters. A nested form gets its own instance, which shares
    /// only the context, the work buffer and the open-forms list with its caller.
    /// </summary>
    internal class ContextSerializer : PdfContentParser
    {
        /// <summary>
        /// Optional content group in force for each open marked-content section. The bottom entry
        /// is the group passed to the constructor, which may be null. BDC pushes a resolved or
        /// inherited group, BMC pushes the current one again, and EMC pops, so each pop pairs with
        /// a push.
        /// </summary>
        Stack<PdfOptionalContentBase> ocgroupStack;
        /// <summary>
        /// Output list, filled in content-stream order; a nested form's objects are copied from its
        /// serializer's list into this one or into a wrapper object.
        /// </summary>
        List<PdfVisualObject> visualObjects;
        /// <summary>
        /// Receives Tf, BDC and the text-showing operators. After a show operator, its
        /// SortPartition holds the pieces that become text objects here.
        /// </summary>
        private TeltanexResolver drawingTextHandler;
        /// <summary>
        /// Path construction items in user space, collected by m, l, c, v, y, re and h. The
        /// painting methods transform them by the CTM at paint time and then start a new list. W
        /// and W* leave the list in place, so the following n or paint operator still sees the
        /// path.
        /// </summary>
        private List<PdfPathItem> pathItems;
        /// <summary>
        /// Form streams currently being parsed on this chain of serializers. One list is shared by
        /// reference between a serializer and its nested form serializers, so a form that invokes
        /// itself, directly or through another form, is skipped rather than parsed again.
        /// </summary>
        private List<PdfCosStream> activeForms;
        /// <summary>
        /// Marked content identifier stamped on emitted objects, or -1 when none is set. It is
        /// seeded from the constructor's pageNumber argument and taken from a BDC MCID only while
        /// it is -1. It is reset to -1 when an EMC leaves mciDepth at zero.
        /// </summary>
        int currentMCID;
        /// <summary>
        /// Nesting depth of the marked-content sections opened while an MCID is set. Example: a BDC
        /// with MCID 5 while currentMCID is -1 sets it to 5 and the depth to 1; a nested BMC raises
        /// the depth to 2; two EMCs bring it back to 0 and currentMCID to -1.
        /// </summary>
        int mciDepth;
        /// <summary>
        /// Starts from a new default graphics state with no optional content group.
        /// </summary>
        internal ContextSerializer(PdfContentStreamContainer content, int pageNumber, byte[] workBuffer)
            : this(new PdfGraphicsState(), content, pageNumber, null, workBuffer)
        { }
        /// <summary>
        /// The pageNumber value seeds both the text handler and currentMCID. The form branch of
        /// HandleOperator passes its own currentMCID here, so a nested form inherits the caller's
        /// marked content and optional content group.
        /// </summary>
        internal ContextSerializer(PdfGraphicsState state, PdfContentStreamContainer content, int pageNumber, PdfOptionalContentBase currentOCG, byte[] workBuffer)
            : base(content, state, workBuffer)
        {
            this.visualObjects = new List<PdfVisualObject>();
            this.drawingTextHandler = new TeltanexResolver(content, state, pageNumber, workBuffer);
            this.pathItems = new List<PdfPathItem>();
            this.activeForms = new List<PdfCosStream>();
            this.currentMCID = pageNumber;
            this.mciDepth = 0;
            this.ocgroupStack = new Stack<PdfOptionalContentBase>();
            this.ocgroupStack.Push(currentOCG);
        }

        /// <summary>
        /// Group at the top of the OCG stack, or null when the stack is empty. The stack can be
        /// empty after more EMC operators than begin-marked-content operators.
        /// </summary>
        internal PdfOptionalContentBase CurrentOCG
        {
            get
            {
                PdfOptionalContentBase ocg = null;
                if (ocgroupStack.Count > 0)
                {
                    ocg = ocgroupStack.Peek();
                }
                return ocg;
            }
        }
        /// <summary>
        /// Returns the live list rather than a new one; the form branch reads a nested serializer's
        /// results through it after parsing.
        /// </summary>
        internal List<PdfVisualObject> VisualObjects
        {
            get { return this.visualObjects; }
        }

        /// <summary>
        /// Dispatches one operator by its type. The graphics state at the top of the stack is read
        /// once here, so each branch works on the state that was current before this operator; q
        /// and Q change the stack only for later operators. An operator that matches no branch has
        /// no effect.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            
            // The text handler is given the current context on every call, so it resolves names
            // against the same resources as this serializer, including while a form has them
            // switched.
            PathManager context = this.context as PathManager;
            this.drawingTextHandler.Context = context;

            PdfGraphicsState state = this.graphicsState.Peek();
            if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // BDC: a tag of OC names an optional content group; any other tag keeps the
                // current group. The second operand is read two ways: as an inline dictionary that
                // may hold an MCID, or, for OC, as a name resolved to a group through the
                // container.
                bool isOCGroup = false;
                PdfOptionalContentBase ocg = this.CurrentOCG;
                if (objectOperands.Count > 0)
                {
                    PdfCosName tag = objectOperands[0] as PdfCosName;
                    if (tag != null)
                    {
                        isOCGroup = tag.Value == "OC";
                    }
                }
                if (objectOperands.Count > 1)
                {
                    PdfCosDictionary properties = objectOperands[1] as PdfCosDictionary;
                    if (properties != null)
                    {
                        // A missing MCID reads as -1 and leaves currentMCID unchanged.
                        int mcid = properties.ResolveMethod(PdfNames.MCID, -1);
                        if ((mcid != -1) && (this.currentMCID == -1))
                        {
                            this.currentMCID = mcid;
                        }
                    }
                    PdfCosName name = objectOperands[1] as PdfCosName;
                    if ((name != null) && (isOCGroup == true))
                    {
                        string n = name.Value;
                        ocg = this.contentStreamContainer.LoadGroup(n);
                    }
                }
                // The depth counts only sections opened while an MCID is set, which lets EMC tell
                // when the outermost one closes.
                if (this.currentMCID != -1)
                {
                    mciDepth++;
                }
                // Pushed even when no new group was resolved, so the stack stays paired with the
                // matching EMC.
                this.ocgroupStack.Push(ocg);
                // The text handler also receives BDC, with the current state applied first.
                this.drawingTextHandler.CloneDisk(state);
                this.drawingTextHandler.HandleOperator(op, doubleOperands, objectOperands);
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // BMC carries no properties. It deepens the MCID nesting only inside an open MCID
                // section, and it pushes the current group again so that its EMC pops a matching
                // entry.
                if (mciDepth > 0)
                {
                    mciDepth++;
                }
                this.ocgroupStack.Push(this.CurrentOCG);
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                // EMC closes a section. At depth zero currentMCID goes back to -1; this also
                // happens for an EMC with no open MCID section, which clears an MCID seeded by the
                // constructor.
                if (mciDepth > 0)
                {
                    mciDepth--;
                }
                if (mciDepth == 0)
                {
                    this.currentMCID = -1;
                }
                // The pop is guarded by the count check, so extra EMC operators do not empty an
                // already empty stack.
                if (this.ocgroupStack.Count > 0)
                {
                    PdfOptionalContentBase ocg = this.ocgroupStack.Pop();
                }
            }
            else if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // q pushes a new state filled from the current one. Later operators modify that
                // entry, and Q removes it to return to the saved state.
                PdfGraphicsState ns = new PdfGraphicsState();
                ns.UpdateFromGraphicsState(state);
                this.graphicsState.Push(ns);
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // Q removes the entry pushed by the matching q, so later operators peek the saved
                // state again.
                PdfGraphicsState ns = this.graphicsState.Pop();
            }
            else if (op == PdfContentStreamOperatorType.SetGraphicsState)
            {
                // gs: the resource name is kept on the state as SelectGroup and copied into the
                // Join field of each later object. The ExtGState dictionary is looked up in the
                // current resources; each entry it holds overrides the state, and absent keys keep
                // the current value.
                PdfCosName gsDictName = objectOperands[0] as PdfCosName;
                state.SelectGroup = gsDictName.Value;
                PdfCosDictionary gsDict = PdfContentStreamContainer.FreePlugin(context.CheckSolution, PdfNames.ExtGState, gsDictName) as PdfCosDictionary;
                if (gsDict != null)
                {
                    state.LineWidth = gsDict.GetKeyValueAsNumber(PdfNames.LW, state.LineWidth);
                    // Cap and join numbers are cast through int straight into their enums.
                    state.LineCap = (PdfLineCap)(int)gsDict.GetKeyValueAsNumber(PdfNames.LC, (int)state.LineCap);
                    state.LineJoin = (PdfLineJoin)(int)gsDict.GetKeyValueAsNumber(PdfNames.LJ, (int)state.LineJoin);
                    state.MiterLimit = gsDict.GetKeyValueAsNumber(PdfNames.ML, state.MiterLimit);
                    state.FillAlpha = gsDict.GetKeyValueAsNumber(PdfNames.ca, state.FillAlpha);
                    state.StrokeAlpha = gsDict.GetKeyValueAsNumber(PdfNames.CA, state.StrokeAlpha);
                    state.FillOverprint = gsDict.GetKeyValueAsBool(PdfNames.op, state.FillOverprint);
                    state.StrokeOverprint = gsDict.GetKeyValueAsBool(PdfNames.OP, state.StrokeOverprint);
                    state.OverprintMode = gsDict.ResolveMethod(PdfNames.OPM, state.OverprintMode);
                    try
                    {
                        // BM is read as a name string. Its first character is dropped and the rest
                        // is parsed case-insensitively, so the default /Normal becomes Normal
                        // before parsing. If reading or parsing throws, the exception is swallowed
                        // and the previous blend mode stays.
                        string bm = gsDict.GetKeyValueAsString(PdfNames.BM, "/Normal");
                        state.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), bm.Substring(1), true);
                    }
                    catch
                    {
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                // cm and the line-style operators below are applied to the current state by the
                // base parser's helpers.
                this.HandleConcatenateMatrix(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineWidth)
            {
                this.HandleSetLineWidth(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineCap)
            {
                this.HandleSetLineCap(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineJoin)
            {
                this.HandleSetLineJoin(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineDashPattern)
            {
                this.HandleSetLineDashPattern(state, doubleOperands, objectOperands);
            }
            else if ((op == PdfContentStreamOperatorType.MoveTo) ||
             (op == PdfContentStreamOperatorType.LineTo))
            {
#region MoveTo LineTo
                // Path operands are read from index 1 onward. Points stay in user space until a
                // painting operator transforms them.
                PdfPathItem currentItem = new PdfPathItem((op == PdfContentStreamOperatorType.MoveTo) ?
                    PdfPathItemType.MoveTo : PdfPathItemType.LineTo);
                currentItem.Points = new PdfPoint[] { 
					new PdfPoint(doubleOperands[1], doubleOperands[2]) };
                this.pathItems.Add(currentItem);
#endregion
            }
            else if (op == PdfContentStreamOperatorType.CCurveTo)
            {
#region CCurveTo
                // c stores its two control points and its end point, in that order.
                PdfPathItem currentItem = new PdfPathItem(PdfPathItemType.CCurveTo);
                currentItem.Points = new PdfPoint[] { 
					new PdfPoint(doubleOperands[1], doubleOperands[2]),
					new PdfPoint(doubleOperands[3], doubleOperands[4]),
					new PdfPoint(doubleOperands[5], doubleOperands[6])
				};
                this.pathItems.Add(currentItem);
#endregion
            }
            else if ((op == PdfContentStreamOperatorType.VCurveTo)||(op == PdfContentStreamOperatorType.YCurveTo))
            {
#region VCurveTo
                // v and y store only two points, and the item type tells them apart.
                PdfPathItem currentItem = new PdfPathItem(op == PdfContentStreamOperatorType.VCurveTo?
                PdfPathItemType.VCurveTo:PdfPathItemType.YCurveTo);
                currentItem.Points = new PdfPoint[] { 
					new PdfPoint(doubleOperands[1], doubleOperands[2]),
					new PdfPoint(doubleOperands[3], doubleOperands[4])
				};
                this.pathItems.Add(currentItem);
#endregion
            }
            else if (op == PdfContentStreamOperatorType.Rectangle)
            {
#region Rectangle
                // re is stored as two corners: the origin, and the origin plus the size. Example:
                // re 10 20 30 40 gives (10, 20) and (40, 60); a negative width or height puts the
                // second corner left of or below the first.
                PdfPathItem currentItem = new PdfPathItem(PdfPathItemType.Rectangle);
                currentItem.Points = new PdfPoint[] { 
					new PdfPoint(doubleOperands[1], doubleOperands[2]),
					new PdfPoint(doubleOperands[1] + doubleOperands[3], doubleOperands[2] + doubleOperands[4])
				};
                this.pathItems.Add(currentItem);
#endregion
            }
            else if (op == PdfContentStreamOperatorType.CloseSubpath)
            {
#region CloseSubpath
                // h adds a close marker; no points are set on it here.
                PdfPathItem currentItem = new PdfPathItem(PdfPathItemType.CloseSubpath);
                this.pathItems.Add(currentItem);
#endregion
            }
            else if (op == PdfContentStreamOperatorType.Stroke)
            {
                this.StrokePath(state);
            }
            else if (op == PdfContentStreamOperatorType.CloseStroke)
            {
                // s is h followed by S: the close marker is added before the path is stroked.
                PdfPathItem currentItem = new PdfPathItem(PdfPathItemType.CloseSubpath);
                this.pathItems.Add(currentItem);
                this.StrokePath(state);
            }
            else if ((op == PdfContentStreamOperatorType.FillNonZero) || (op == PdfContentStreamOperatorType.FillNonZero2) ||
                (op == PdfContentStreamOperatorType.FillOddEven))
            {
                // f, F and f* fill the path; FillPath picks even-odd only for f*.
                this.FillPath(state, op);
            }
            else if ((op == PdfContentStreamOperatorType.FillNonZeroStroke) ||
                (op == PdfContentStreamOperatorType.FillEvenOddStroke))
            {
                // B and B* fill and then stroke the path as one object.
                this.FillAndStrokePath(state, op);
            }
            else if ((op == PdfContentStreamOperatorType.CloseFillNonZeroStroke) ||
                (op == PdfContentStreamOperatorType.CloseFillEvenOddStroke))
            {
                // b and b* close the subpath first, then fill and stroke like B and B*.
                PdfPathItem currentItem = new PdfPathItem(PdfPathItemType.CloseSubpath);
                this.pathItems.Add(currentItem);
                this.FillAndStrokePath(state, op);
            }
            else if (op == PdfContentStreamOperatorType.EndPath)
            {
                // n ends the path; after W or W* it only drops the pending items, as described in
                // EndPath.
                this.EndPath(state);
            }
            else if ((op == PdfContentStreamOperatorType.SetClipNonZero) || (op == PdfContentStreamOperatorType.SetClipEvenOdd))
            {
                // W and W* emit a clipping path object at once and make it the clip for later
                // objects. The pending path is kept for the n or painting operator that follows.
                this.SetClippingPath(state, op);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                // Do: the XObject stream is looked up by name in the current resources; when no
                // stream is found, nothing is emitted.
                PdfCosName name = objectOperands[0] as PdfCosName;
                PdfCosStream stream = PdfContentStreamContainer.FreePlugin(context.CheckSolution, PdfNames.XObject, name) as PdfCosStream;
                if(stream != null)
                {
                    // A missing Subtype reads as an empty string and matches neither branch.
                    string subType = stream.ExtractEmulator(PdfNames.Subtype, "");
                    if (subType == PdfNames.Image)
                    {
#region Image
                        // Pixel data is decoded only when the context asks for it. Otherwise an
                        // empty image object carries just the placement and dictionary values set
                        // below.
                        PdfVisualImage image = context.BatchBuildContext ? (PdfVisualImage)PdfImageDecoder.Decode(stream, false, true, false, null) : new PdfVisualImage();
                        image.ImageID = name.Value;
                        // An image occupies the unit square in user space, so transforming its
                        // corners by the CTM gives where it lands. Example: CTM [200 0 0 100 50
                        // 60] maps the corners to (50,60), (250,60), (250,160) and (50,160).
                        PdfPoint[] imageCorners = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
                        state.CTM.TransformPoints(imageCorners);
                        image.ImageCorners = imageCorners;
                        image.Width = stream.ResolveMethod(PdfNames.Width, 0);
                        image.Height = stream.ResolveMethod(PdfNames.Height, 0);
                        // Resolution is the number of pixels per 72 units of displayed size, and a
                        // zero display size leaves the DPI untouched. Example: a width of 400
                        // pixels over a display width of 200 gives a DpiX of 144.
                        if (image.DisplayWidth != 0)
                        {
                            image.DpiX = image.Width * 72 / image.DisplayWidth;
                        }
                        if (image.DisplayHeight != 0)
                        {
                            image.DpiY = image.Height * 72 / image.DisplayHeight;
                        }
                        image.BitsPerComponent = stream.ResolveMethod(PdfNames.BitsPerComponent, 0);
                        if (stream[PdfNames.ColorSpace] != null)
                        {
                            image.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(stream[PdfNames.ColorSpace]);
                        }
                        // The image object records a matrix built from the CTM, together with the
                        // clip, alpha, overprint, gs name, MCID and optional content group current
                        // at this operator.
                        PdfVisualObject visualObject = new PdfImageVisualObject(image, this.contentStreamContainer);
                        visualObject.CTM = new PdfMatrix(state.CTM);
                        visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
                        visualObject.GraphicsState.ClippingPath = state.ExtractMemory;
                        visualObject.GraphicsState.FillAlpha = state.FillAlpha;
                        visualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
                        visualObject.GraphicsState.FillOverprint = state.FillOverprint;
                        visualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
                        visualObject.GraphicsState.OverprintMode = state.OverprintMode;
                        visualObject.GraphicsState.Join = state.SelectGroup;
                        visualObject.MarkedContentIdentifier = this.currentMCID;
                        visualObject.OptionalContentGroup = this.CurrentOCG;
                        this.visualObjects.Add(visualObject);
#endregion
                    }
                    else if ((subType == PdfNames.Form) && !this.activeForms.Exists(f => object.ReferenceEquals(f, stream)))
                    {
#region Form
                        // A form that is already on activeForms is skipped entirely, which stops
                        // endless recursion through forms that invoke themselves. When the form
                        // has a Matrix, the local state is replaced by one from
                        // PdfGraphicsState.Create, whose CTM is then multiplied by it. The nested
                        // parser and the wrapper built below both use that combined CTM.
                        PdfCosArray matrixArray = stream[PdfNames.Matrix] as PdfCosArray;
                        if (matrixArray != null)
                        {
                            PdfMatrix matrix = new PdfMatrix(matrixArray.ExtractMemory());
                            state = PdfGraphicsState.Create(state);
                            state.CTM.Multiply(matrix);
                        }
                        
                        // The nested serializer starts from this state, the current MCID and the
                        // current group, and it shares the work buffer.
                        ContextSerializer contentParser = new ContextSerializer(state, new PdfFormXObject(stream), this.currentMCID, this.CurrentOCG, this.workBuffer);
                        // While the form is parsed, its stream serves as the resources on the
                        // shared context and points back to the caller's resources through Parent.
                        // After parsing, Parent is set to null and the caller's resources are put
                        // back on the context.
                        stream[PdfNames.Parent] = context.CheckSolution;
                        PdfCosDictionary currentResources = context.CheckSolution;
                        context.CheckSolution = stream;
                        contentParser.Context = context;
                        // Sharing the list by reference lets deeper nesting see every form on the
                        // chain. The finally block removes this entry even when parsing throws,
                        // which keeps the list matched to the forms still open.
                        contentParser.activeForms = this.activeForms;
                        this.activeForms.Add(stream);
                        try
                        {
                            contentParser.ParseContent(stream.DecodedStream, true, true);
                        }
                        finally
                        {
                            this.activeForms.RemoveAt(this.activeForms.Count - 1);
                        }
                        stream[PdfNames.Parent] = null;
                        context.CheckSolution = currentResources;
                        // With ReduceWindow set, the form's objects are kept together under one
                        // wrapper object. Otherwise they are appended to this list as if they had
                        // been drawn directly.
                        if (context.ReduceWindow)
                        {
#region Deserialize formXObject
                            PdfPoint[] formObjectCorners = null;
                            double locx = 0, locy = 0, limx = 0, limy = 0;
                            // The BBox corners are normalized with min and max, so [100 50 0 0]
                            // and [0 0 100 50] both give a width of 100 and a height of 50. The
                            // four corners are then transformed by the CTM, but the width and
                            // height come from the untransformed box. Without a BBox, the corners
                            // stay null and the width and height are 0.
                            PdfCosArray bboxa = stream[PdfNames.BBox] as PdfCosArray;
                            if (bboxa != null)
                            {
                                double[] bboxItems = bboxa.ExtractMemory();
                                locx = Math.Min(bboxItems[0], bboxItems[2]);
                                locy = Math.Min(bboxItems[1], bboxItems[3]);
                                limx = Math.Max(bboxItems[0], bboxItems[2]);
                                limy = Math.Max(bboxItems[1], bboxItems[3]);
                                formObjectCorners = new PdfPoint[] { 
									new PdfPoint(locx, locy), 
									new PdfPoint(limx, locy), 
									new PdfPoint(limx, limy),
									new PdfPoint(locx, limy)
								};
                                state.CTM.TransformPoints(formObjectCorners);
                            }
                            // The children are gathered into a new list for the wrapper's
                            // collection.
                            List<PdfVisualObject> pageObjects = new List<PdfVisualObject>();
                            for (int i = 0; i < contentParser.VisualObjects.Count; i++)
                            {
                                pageObjects.Add(contentParser.VisualObjects[i]);
                            }
                            PdfFormXObjectVisualObject visualObject = new PdfFormXObjectVisualObject(this.contentStreamContainer);
                            visualObject.FormXObjectID = name.Value;
                            visualObject.VisualObjects = new PdfVisualObjectCollection(pageObjects);
                            visualObject.CTM = new PdfMatrix(state.CTM);
                            visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
                            visualObject.GraphicsState.FillAlpha = state.FillAlpha;
                            visualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
                            visualObject.GraphicsState.ClippingPath = state.ExtractMemory;
                            visualObject.GraphicsState.FillOverprint = state.FillOverprint;
                            visualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
                            visualObject.GraphicsState.OverprintMode = state.OverprintMode;
                            visualObject.GraphicsState.Join = state.SelectGroup;
                            visualObject.FormXObjectCorners = formObjectCorners;
                            visualObject.Width = limx - locx;
                            visualObject.Height = limy - locy;
                            // A Group dictionary on the form becomes the wrapper's transparency
                            // group.
                            PdfCosDictionary group = stream[PdfNames.Group] as PdfCosDictionary;
							if( group != null )
							{
								visualObject.TransparencyGroup = PdfGroupXObject.ConnectConnection(group);
							}
                            visualObject.MarkedContentIdentifier = this.currentMCID;
                            visualObject.OptionalContentGroup = this.CurrentOCG;
                            this.visualObjects.Add(visualObject);
#endregion
                        }
                        else
                        {
#region Form default deserialization
                            // The children keep the CTM, clip, MCID and group that were set on
                            // them during nested parsing.
                            for (int i = 0; i < contentParser.VisualObjects.Count; i++)
                            {
                                this.visualObjects.Add(contentParser.VisualObjects[i]);
                            }
#endregion
                        }
#endregion
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
#region BeginImage
                // BI: the inline image dictionary is read through the parser's reader with the
                // work buffer. An inline image has no resource name, so ImageID is null.
                PdfCosDictionary imageDictionary = this.uriCount.Join(this.workBuffer, 0L, 0);
                PdfVisualImage image = new PdfVisualImage();
                image.ImageID = null;
                PdfPoint[] imageCorners = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
                state.CTM.TransformPoints(imageCorners);
                image.ImageCorners = imageCorners;
                // Inline images may use the abbreviated keys W and H, which are tried only when
                // the full key gives 0.
                image.Width = imageDictionary.ResolveMethod(PdfNames.Width, 0);
                if (image.Width == 0)
                {
                	image.Width = imageDictionary.ResolveMethod(PdfNames.W, 0);
                }
                image.Height = imageDictionary.ResolveMethod(PdfNames.Height, 0);
                if (image.Height == 0)
                {
                    image.Height = imageDictionary.ResolveMethod(PdfNames.H, 0);
                }
                if (image.DisplayWidth != 0)
                {
                    image.DpiX = image.Width * 72 / image.DisplayWidth;
                }
                if (image.DisplayHeight != 0)
                {
                    image.DpiY = image.Height * 72 / image.DisplayHeight;
                }
                // Image data, colour space and bit depth come from HandleInlineImage, which works
                // against the current resources. When it returns null, the image keeps only its
                // size and placement.
                PdfContentStreamContainer streamContainer = new PdfContentStreamContainer(context.CheckSolution as PdfCosDictionaryContainer);
                PdfVisualImage imageFromStream = HandleInlineImage(streamContainer, imageDictionary, context.BatchBuildContext, null);
                if (imageFromStream != null)
                {
                    image.ImageStream = imageFromStream.ImageStream;
                    image.ColorSpace = imageFromStream.ColorSpace;
                    image.BitsPerComponent = imageFromStream.BitsPerComponent;
                }
                PdfVisualObject visualObject = new PdfImageVisualObject(image, this.contentStreamContainer);
                visualObject.CTM = new PdfMatrix(state.CTM);
                visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
                visualObject.GraphicsState.ClippingPath = state.ExtractMemory;
                visualObject.GraphicsState.FillAlpha = state.FillAlpha;
                visualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
                visualObject.GraphicsState.FillOverprint = state.FillOverprint;
                visualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
                visualObject.GraphicsState.OverprintMode = state.OverprintMode;
                visualObject.GraphicsState.Join = state.SelectGroup;
                visualObject.MarkedContentIdentifier = this.currentMCID;
                visualObject.OptionalContentGroup = this.CurrentOCG;
                this.visualObjects.Add(visualObject);
#endregion
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // The colour-space operators pass the current resources so that named colour
                // spaces can be resolved.
                this.HandleSetStrokeColorSpace(state, context.CheckSolution, objectOperands[0] as PdfCosName);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                this.HandleSetFillColorSpace(state, context.CheckSolution, objectOperands[0] as PdfCosName);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColor)
            {
                this.HandleSetStrokeColor(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                // SCN: the components are applied first. If the stroke colour space is Pattern,
                // the name operand selects a pattern from the resources. A pattern that is not
                // found still replaces the colour space with one wrapping a null pattern, and the
                // name is recorded on both the state and the colour space.
                this.HandleSetStrokeColor(state, doubleOperands);
                if (objectOperands.Count > 0)
                {
                    if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        PdfPattern pattern = null;
                        PdfCosName patternName = objectOperands[0] as PdfCosName;
                        PdfCosDictionary patternDictionary = PdfContentStreamContainer.FreePlugin(context.CheckSolution, PdfNames.Pattern, patternName) as PdfCosDictionary;
                        if (patternDictionary != null)
                        {
                            pattern = PdfPattern.ExitDialog(patternDictionary);
                        }
                        state.StrokePatternColorID = patternName.Value;
                        state.StrokeColorSpace = new PdfPatternColorSpace(pattern);
						state.StrokeColorSpace.CheckAspect = patternName.Value;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColor)
            {
                this.HandleSetFillColor(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorN)
            {
                // scn follows the same steps for the fill side.
                this.HandleSetFillColor(state, doubleOperands);
                if (objectOperands.Count > 0)
                {
                    if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        PdfPattern pattern = null;
                        PdfCosName patternName = objectOperands[0] as PdfCosName;
                        PdfCosDictionary patternDictionary = PdfContentStreamContainer.FreePlugin(context.CheckSolution, PdfNames.Pattern, patternName) as PdfCosDictionary;
                        if (patternDictionary != null)
                        {
                            pattern = PdfPattern.ExitDialog(patternDictionary);
                        }
                        state.FillPatternColorID = patternName.Value;
                        state.FillColorSpace = new PdfPatternColorSpace(pattern);
						state.FillColorSpace.CheckAspect = patternName.Value;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetRgbStroke)
            {
                this.HandleSetRgbStroke(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetRgbFill)
            {
                this.HandleSetRgbFill(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykStroke)
            {
                this.HandleSetCmykStroke(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykFill)
            {
                this.HandleSetCmykFill(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayStroke)
            {
                this.HandleSetGrayStroke(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayFill)
            {
                this.HandleSetGrayFill(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetShading)
            {
#region Shading
                // sh paints a shading with no path. It emits one object only when the named
                // shading is found in the resources.
                if (objectOperands.Count > 0)
                {
                    PdfCosName shadingName = objectOperands[0] as PdfCosName;
                    PdfCosDictionaryContainer shadingDictionary = PdfContentStreamContainer.FreePlugin(context.CheckSolution, PdfNames.Shading, shadingName) as PdfCosDictionaryContainer;
                    if (shadingDictionary != null)
                    {
                        PdfShading shading = PdfShading.Join(shadingDictionary);
                        PdfShadingVisualObject visualObject = new PdfShadingVisualObject(this.contentStreamContainer);
                        visualObject.Shading = shading;
                        visualObject.ShadingID = shadingName.Value;
                        visualObject.CTM = new PdfMatrix(state.CTM);
                        visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
                        visualObject.GraphicsState.ClippingPath = state.ExtractMemory;
                        visualObject.GraphicsState.FillAlpha = state.FillAlpha;
                        visualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
                        visualObject.GraphicsState.FillOverprint = state.FillOverprint;
                        visualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
                        visualObject.GraphicsState.OverprintMode = state.OverprintMode;
                        visualObject.GraphicsState.Join = state.SelectGroup;
                        visualObject.MarkedContentIdentifier = this.currentMCID;
                        visualObject.OptionalContentGroup = this.CurrentOCG;
                        this.visualObjects.Add(visualObject);
                    }
                }
#endregion
            }
            else if (op == PdfContentStreamOperatorType.BeginText)
            {
                // Text positioning and text-state operators go to the base parser's helpers; of
                // the text operators, only Tf and the show operators reach the text handler.
                this.HandleBeginText(state);
            }
            else if (op == PdfContentStreamOperatorType.SetTextMatrix)
            {
                this.HandleSetTextMatrix(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPosition)
            {
                this.HandleMoveTextPosition(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
            {
                this.HandleMoveTextPositionSetLeading(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
            {
                this.HandleMoveStartNextTextLine(state);
            }
            else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
            {
                this.HandleSetCharacterSpacing(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetWordSpacing)
            {
                this.HandleSetWordSpacing(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
            {
                this.HandleSetTextHorizontalScaling(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextLeading)
            {
                this.HandleSetTextLeading(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextRendering)
            {
                this.HandleSetTextRendering(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextRise)
            {
                this.HandleSetTextRise(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                // Tf is forwarded with the current state applied first, so the handler tracks the
                // selected font.
                this.drawingTextHandler.CloneDisk(state);
                this.drawingTextHandler.HandleOperator(op, doubleOperands, objectOperands);
            }
            else if ((op == PdfContentStreamOperatorType.ShowText)||
              (op == PdfContentStreamOperatorType.ShowText2)||
              (op == PdfContentStreamOperatorType.ShowText3)||
              (op == PdfContentStreamOperatorType.ShowText4))
            {
#region Text
                // Each show operator leaves its output pieces in SortPartition. Each piece becomes
                // one text object carrying the text state, Tm and font at this point.
                this.drawingTextHandler.CloneDisk(state);
                this.drawingTextHandler.HandleOperator(op, doubleOperands, objectOperands);
                for (int i = 0; i < this.drawingTextHandler.SortPartition.Count; i++)
                {
                    PdfTextVisualObject visualObject = new PdfTextVisualObject(this.drawingTextHandler.SortPartition[i], this.contentStreamContainer);
                    visualObject.RenderingMode = state.TextRenderingMode;
                    visualObject.CTM = new PdfMatrix(state.CTM);
                    visualObject.TextMatrix = new PdfMatrix(state.Tm);
                    visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
                    visualObject.GraphicsState.ClippingPath = state.ExtractMemory;
                    visualObject.GraphicsState.FillAlpha = state.FillAlpha;
                    visualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
                    visualObject.GraphicsState.FillOverprint = state.FillOverprint;
                    visualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
                    visualObject.GraphicsState.OverprintMode = state.OverprintMode;
                    visualObject.GraphicsState.Join = state.SelectGroup;
                    visualObject.CharacterSpacing = state.CharacterSpacing;
                    visualObject.WordSpacing = state.WordSpacing;
                    visualObject.HorizontalScaling = state.HorizontalScaling;
                    visualObject.TextLeading = state.TextLeading;
                    visualObject.TextRise = state.TextRise;
                    // The font dictionary and its resource name are stored in CloseMenu and
                    // SplitSymbol.
                    visualObject.CloseMenu = state.FontDictionary;
                    visualObject.SplitSymbol = state.FontDictionaryID;
                    visualObject.MarkedContentIdentifier = this.currentMCID;
                    visualObject.OptionalContentGroup = this.CurrentOCG;
                    this.visualObjects.Add(visualObject);
                }
                // Cleared so that the next show operator does not emit the same pieces again.
                this.drawingTextHandler.SortPartition.Clear();
#endregion
            }
        }

        /// <summary>
        /// Builds the stroke pen: a pattern pen when the stroke colour space is Pattern, otherwise
        /// a plain pen with the resolved colour. Both take the line width, and then the cap, join,
        /// dash pattern and dash phase are copied from the state.
        /// </summary>
        private void ApplyStrokePen(PdfGraphicsState state,PdfPathVisualObject visualObject)
        {
            if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                visualObject.Pen = new PdfPatternPen((state.StrokeColorSpace.BatchBuildDeployment(state.StrokeColor) as PdfPatternColor), state.LineWidth);
            }
            else
            {
                visualObject.Pen = new PdfPen(state.StrokeColorSpace.BatchBuildDeployment(state.StrokeColor), state.LineWidth);
            }
            visualObject.Pen.LineCap = state.LineCap;
            visualObject.Pen.LineJoin = state.LineJoin;
            visualObject.Pen.DashPattern = state.DashPattern;
            visualObject.Pen.DashOffset = state.DashPhase;
        }
        /// <summary>
        /// Returns new items built from the pending items, with each point mapped through the
        /// current CTM. Items whose Points is null are added without any mapping. The result is in
        /// the CTM's output space, while each object also records that CTM.
        /// </summary>
        private List<PdfPathItem> TransformPathItems(PdfGraphicsState state)
        {
            List<PdfPathItem> newPathItems = new List<PdfPathItem>();
            for (int i = 0; i < this.pathItems.Count; i++)
            {
                PdfPathItem copy = new PdfPathItem(this.pathItems[i]);
                if (copy.Points != null)
                {
                    for (int n = 0; n < copy.Points.Length; n++)
                    {
                        copy.Points[n] = state.CTM.TransformPoint(copy.Points[n]);
                    }
                }
                newPathItems.Add(copy);
            }
            return newPathItems;
        }
        /// <summary>
        /// Emits a stroke-only object, with a pen and no brush, for the pending path. It then
        /// starts a new path list, so the items never carry over into the next painting operator.
        /// </summary>
        private void StrokePath(PdfGraphicsState state)
        {
            List<PdfPathItem> newPathItems = this.TransformPathItems(state);
            PdfPathVisualObject visualObject = new PdfPathVisualObject(this.contentStreamContainer);
            visualObject.PathItems = new PdfPathItemCollection(newPathItems);
            this.ApplyStrokePen(state, visualObject);
            visualObject.CTM = new PdfMatrix(state.CTM);
            visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
            visualObject.GraphicsState.ClippingPath = state.ExtractMemory;
            visualObject.GraphicsState.FillAlpha = state.FillAlpha;
            visualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
            visualObject.GraphicsState.FillOverprint = state.FillOverprint;
            visualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
            visualObject.GraphicsState.OverprintMode = state.OverprintMode;
            visualObject.GraphicsState.Join = state.SelectGroup;
            visualObject.MarkedContentIdentifier = this.currentMCID;
            visualObject.OptionalContentGroup = this.CurrentOCG;
            this.visualObjects.Add(visualObject);
            this.pathItems = new List<PdfPathItem>();
        }

        /// <summary>
        /// Emits a fill-only object: f* gives even-odd, and f and F give non-zero. A Pattern fill
        /// colour space yields a pattern brush.
        /// </summary>
        private void FillPath(PdfGraphicsState state, PdfContentStreamOperatorType op)
        {
            List<PdfPathItem> newPathItems = this.TransformPathItems(state);
            PdfPathVisualObject visualObject = new PdfPathVisualObject(this.contentStreamContainer);
            visualObject.PathItems = new PdfPathItemCollection(newPathItems);
            visualObject.FillMode = (op == PdfContentStreamOperatorType.FillOddEven)? PdfFillMode.EvenOdd:PdfFillMode.NonZero;
            if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                visualObject.Brush = new PdfPatternBrush(state.FillColorSpace.BatchBuildDeployment(state.FillColor) as PdfPatternColor);
            }
            else
            {
                visualObject.Brush = new PdfBrush(state.FillColorSpace.BatchBuildDeployment(state.FillColor));
            }
            visualObject.CTM = new PdfMatrix(state.CTM);
            visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
            visualObject.GraphicsState.ClippingPath = state.ExtractMemory;
            visualObject.GraphicsState.FillAlpha = state.FillAlpha;
            visualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
            visualObject.GraphicsState.FillOverprint = state.FillOverprint;
            visualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
            visualObject.GraphicsState.OverprintMode = state.OverprintMode;
            visualObject.GraphicsState.Join = state.SelectGroup;
            visualObject.MarkedContentIdentifier = this.currentMCID;
            visualObject.OptionalContentGroup = this.CurrentOCG;
            this.visualObjects.Add(visualObject);
            this.pathItems = new List<PdfPathItem>();
        }

        /// <summary>
        /// Builds a single object carrying both a pen and a brush. B* and b* select even-odd; B and b
        /// give non-zero.
        /// </summary>
        private void FillAndStrokePath(PdfGraphicsState state, PdfContentStreamOperatorType op)
        {
            // The pen is applied before the brush, and the fill colour is resolved the same way as
            // in FillPath. The pending path is reset afterwards.
            List<PdfPathItem> newPathItems = this.TransformPathItems(state);
            PdfPathVisualObject visualObject = new PdfPathVisualObject(this.contentStreamContainer);
            visualObject.PathItems = new PdfPathItemCollection(newPathItems);
            visualObject.FillMode = ((op == PdfContentStreamOperatorType.FillEvenOddStroke) ||
                (op == PdfContentStreamOperatorType.CloseFillEvenOddStroke))? PdfFillMode.EvenOdd:PdfFillMode.NonZero;
            this.ApplyStrokePen(state, visualObject);
            if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                visualObject.Brush = new PdfPatternBrush(state.FillColorSpace.BatchBuildDeployment(state.FillColor) as PdfPatternColor);
            }
            else
            {
                visualObject.Brush = new PdfBrush(state.FillColorSpace.BatchBuildDeployment(state.FillColor));
            }
            visualObject.CTM = new PdfMatrix(state.CTM);
            visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
            visualObject.GraphicsState.ClippingPath = state.ExtractMemory;
            visualObject.GraphicsState.FillAlpha = state.FillAlpha;
            visualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
            visualObject.GraphicsState.FillOverprint = state.FillOverprint;
            visualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
            visualObject.GraphicsState.OverprintMode = state.OverprintMode;
            visualObject.GraphicsState.Join = state.SelectGroup;
            visualObject.MarkedContentIdentifier = this.currentMCID;
            visualObject.OptionalContentGroup = this.CurrentOCG;
            this.visualObjects.Add(visualObject);
            this.pathItems = new List<PdfPathItem>();
        }

        /// <summary>
        /// Unlike the painting methods, this does not reset the pending path. The new object
        /// records the clip that was in force before it, and it is then stored on the state as the
        /// clip for later objects.
        /// </summary>
        private void SetClippingPath(PdfGraphicsState state, PdfContentStreamOperatorType op)
        {
            List<PdfPathItem> newPathItems = this.TransformPathItems(state);
            PdfPathVisualObject visualObject = new PdfPathVisualObject(this.contentStreamContainer);
            visualObject.PathItems = new PdfPathItemCollection(newPathItems);
            visualObject.FillMode = (op == PdfContentStreamOperatorType.SetClipEvenOdd)? PdfFillMode.EvenOdd:PdfFillMode.NonZero;
            visualObject.IsClippingPath = true;
            visualObject.CTM = new PdfMatrix(state.CTM);
            visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
            visualObject.GraphicsState.ClippingPath = state.ExtractMemory;
            visualObject.GraphicsState.FillAlpha = state.FillAlpha;
            visualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
            visualObject.GraphicsState.FillOverprint = state.FillOverprint;
            visualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
            visualObject.GraphicsState.OverprintMode = state.OverprintMode;
            visualObject.GraphicsState.Join = state.SelectGroup;
            visualObject.MarkedContentIdentifier = this.currentMCID;
            visualObject.OptionalContentGroup = this.CurrentOCG;
            this.visualObjects.Add(visualObject);
            state.ExtractMemory = visualObject;
        }
        /// <summary>
        /// n does nothing when no path is pending. When the last emitted object is a clipping path,
        /// as in the usual W n pair, the pending items are dropped so the same path is not emitted
        /// twice. Otherwise an unpainted path object with no pen or brush is emitted.
        /// </summary>
        private void EndPath(PdfGraphicsState state)
        {
            if (this.pathItems.Count == 0)
            {
                return;
            }
            PdfPathVisualObject pathVisualObject = null;
            if (this.visualObjects.Count > 0)
            {
                pathVisualObject = this.visualObjects[this.visualObjects.Count - 1] as PdfPathVisualObject;
                if (pathVisualObject != null)
                {
                    if (pathVisualObject.IsClippingPath == true)
                    {
                        this.pathItems = new List<PdfPathItem>();
                        return;
                    }
                }
            }
            List<PdfPathItem> newPathItems = this.TransformPathItems(state);
            pathVisualObject = new PdfPathVisualObject(this.contentStreamContainer);
            pathVisualObject.PathItems = new PdfPathItemCollection(newPathItems);
            pathVisualObject.CTM = new PdfMatrix(state.CTM);
            pathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
            pathVisualObject.GraphicsState.ClippingPath = state.ExtractMemory;
            pathVisualObject.GraphicsState.FillAlpha = state.FillAlpha;
            pathVisualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
            pathVisualObject.GraphicsState.FillOverprint = state.FillOverprint;
            pathVisualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
            pathVisualObject.GraphicsState.OverprintMode = state.OverprintMode;
            pathVisualObject.GraphicsState.Join = state.SelectGroup;
            pathVisualObject.MarkedContentIdentifier = this.currentMCID;
            pathVisualObject.OptionalContentGroup = this.CurrentOCG;
            this.visualObjects.Add(pathVisualObject);
            this.pathItems = new List<PdfPathItem>();
        }
	}
}
