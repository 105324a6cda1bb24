/*
 * Walks a PDF content stream one operator at a time and turns painting operators into a flat list
 * of visual objects: paths, clips, images, shadings, text runs and form groups. Each object is
 * stamped with a snapshot of the graphics state, the marked-content id and the optional content
 * group in effect. HandleOperator receives every operator. State operators change the top of the
 * inherited graphics state stack. Path operators collect in currentPath until a painting, clipping
 * or end-path operator consumes them, and text operators go to a companion ViewProvider whose
 * output is wrapped here. Form XObjects are parsed by a child instance that shares the context,
 * with the resources swapped for the form's duration and an ancestor set stopping cycles.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Graphics.IccBased;
using MivaFen.Graphics.Shading;
using MivaFen.Core.IO;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Operators;
using MivaFen.Internal;
using MivaFen.Interactive.Forms;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.OptionalContent;
using MivaFen.Graphics.CCitt;
using MivaFen.Graphics.DeviceN;
using MivaFen.Xfdf;
using MivaFen.Imaging;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Subclass of PdfContentParser that overrides HandleOperator. It relies on the base members
    /// context, graphicsState (a stack), contentStreamContainer, workBuffer and variableToken, and
    /// on the base Handle helpers for the simple state operators.
    /// </summary>
    internal class BitmapStack : PdfContentParser
    {
        /// <summary>
        /// Holds one entry per open marked-content section plus the starting group from the
        /// constructor. BDC and BMC push, EMC pops, and FindPackage reads the top. An entry may be
        /// null, meaning no optional content group is in effect.
        /// </summary>
        private Stack<PdfOptionalContentBase> optionalContentStack;
        /// <summary>
        /// Companion parser for text. It is given the BDC, Tf and text-showing operators, and the
        /// runs it gathers in SortAddin are turned into text objects here.
        /// </summary>
        private ViewProvider textParser;
        /// <summary>
        /// Path construction items in the user-space coordinates given by the operands. They are
        /// mapped through the CTM only when a painting, clipping or end-path operator consumes
        /// them; after painting, the list is replaced by a new empty one.
        /// </summary>
        private List<PdfPathItem> currentPath;
        /// <summary>
        /// Output list in content-stream order. A parent parser either appends a child form
        /// parser's list to its own or wraps it in a form object.
        /// </summary>
        private List<PdfVisualObject> extractedObjects;
        /// <summary>
        /// Marked-content id stamped on every object; -1 means none. It is taken from the first
        /// MCID seen while none is in effect, and it is reset to -1 when an EMC brings
        /// markedContentDepth to zero.
        /// </summary>
        private int markedContentId;
        /// <summary>
        /// Nesting depth, counted only while an id is in effect, so the id is cleared at the EMC
        /// that closes its section. Example: a BDC with MCID 3 gives depth 1, an inner BMC gives 2,
        /// and two EMCs bring the depth back to 0 and the id to -1.
        /// </summary>
        private int markedContentDepth;

        /// <summary>
        /// Creates a new parser instance. 
        /// </summary>
        /// <param name="storageContainer">A ContentStreamContainer instance that represents the content stream to parse.</param>
        /// <param name="markedContentId">The marked content identifier in effect, or -1 if there is none.</param>
        /// <param name="buffer">A work buffer used while parsing.</param>
        internal BitmapStack(PdfContentStreamContainer storageContainer, int markedContentId, byte[] buffer)
            : this(new PdfGraphicsState(), storageContainer, markedContentId, null, buffer)
        {
        }

        /// <summary>
        /// Creates a new parser instance. 
        /// </summary>
        /// <param name="parentGraphicsState">A PdfGraphicsState object that represents the graphics state of the parent context.</param>
        /// <param name="storageContainer">A ContentStreamContainer instance that represents the content stream to parse.</param>
        /// <param name="markedContentId">The marked content identifier in effect, or -1 if there is none.</param>
        /// <param name="optionalContent">The optional content group in effect, or a null reference.</param>
        /// <param name="buffer">A work buffer used while parsing.</param>
        internal BitmapStack(PdfGraphicsState parentGraphicsState, PdfContentStreamContainer storageContainer, int markedContentId, PdfOptionalContentBase optionalContent, byte[] buffer)
            : base(storageContainer, parentGraphicsState, buffer)
        {
            // The text parser is built from the same container, state, id and buffer, so both
            // parsers start from the same context.
            extractedObjects = new List<PdfVisualObject>();
            this.textParser = new ViewProvider(storageContainer, parentGraphicsState, markedContentId, buffer);
            this.currentPath = new List<PdfPathItem>();
            this.markedContentId = markedContentId;
            markedContentDepth = 0;
            optionalContentStack = new Stack<PdfOptionalContentBase>();
            // The starting group is pushed even when null, so it is the bottom entry and
            // FindPackage returns it until a marked-content section overrides it. A child form
            // parser receives its parent's current group here.
            optionalContentStack.Push(optionalContent);
        }

        /// <summary>
        /// Gets the last optional content group that is in effect.
        /// </summary>
        /// <returns>A PdfOptionalContentBase instance that represents the optional content group that is in effect or a null reference if there is no optional content group in effect.</returns>
        internal PdfOptionalContentBase FindPackage
        {
            get
            {
                PdfOptionalContentBase group = null;
                // Guards against an empty stack, which happens once EMC operators have popped more
                // entries than were pushed, the starting one included.
                if (optionalContentStack.Count > 0)
                {
                    group = optionalContentStack.Peek();
                }

                return group;
            }
        }

        internal List<PdfVisualObject> ToggleAspect
        {
            get
            {
                // Returns the live list, not a new one; the form handling reads a child parser's
                // objects through it.
                return extractedObjects;
            }
        }

        /// <summary>
        /// Handles the specified content stream operator.
        /// </summary>
        /// <param name="op">One of the PdfContentStreamOperatorType values that represent a content stream operator.</param>
        /// <param name="doubleOperands">An array of double values that contains the operands of the content stream operator.</param>
        /// <param name="objectOperands">A list of PdfCosObject objects that contains the operands of the content stream operator.</param>
        /// <param name="ancestors">Ancestral dictionaries already processed (to avoid infinite recursion).</param>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // The context is cast once per operator. It supplies the resource dictionary in
            // RemoveDrive and the flags read below, and it is handed to the text parser on every
            // call so both parsers see the same resources, including the swapped ones while a form
            // is parsed.
            DatabaseStream streamParser = context as DatabaseStream;

            textParser.Context = streamParser;
            // Handlers below change this top-of-stack state in place, so their changes last until
            // the matching Q pops it.
            PdfGraphicsState graphicsState = this.graphicsState.Peek();

            // BDC: the first operand is the tag, and the second is either an inline property
            // dictionary or a resource name.
            if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // attrId is true only for the tag OC, the one case in which a name operand selects
                // an optional content group.
                bool attrId = false;
                // Defaults to the group already in effect, so a BDC that is not OC inherits it.
                PdfOptionalContentBase group = FindPackage;
                if (objectOperands.Count > 0)
                {
                    PdfCosName tag = objectOperands[0] as PdfCosName;
                    attrId = (tag != null) && (tag.Value == "OC");
                }
                if (objectOperands.Count > 1)
                {
                    PdfCosDictionary dict = objectOperands[1] as PdfCosDictionary;
                    if (dict != null)
                    {
                        int mcid = dict.OrderResource(PdfNames.MCID, -1);
                        // An MCID is adopted only when none is in effect, so an outer id wins over
                        // nested ones. The value -1 from OrderResource means the key is absent.
                        if (mcid != -1 && markedContentId == -1)
                        {
                            markedContentId = mcid;
                        }
                    }

                    PdfCosName dictName = objectOperands[1] as PdfCosName;
                    if ((dictName != null) && attrId)
                    {
                        string name = dictName.Value;
                        // Only a named operand under the OC tag switches the group, and the name
                        // is resolved through the container.
                        group = contentStreamContainer.UncheckComponent(name);
                    }
                }

                // Depth is counted only when an id exists, whether it came from this BDC, an outer
                // one or the constructor.
                if (markedContentId != -1)
                {
                    markedContentDepth++;
                }

                // Pushed in every case, so the EMC that closes this section pops exactly this
                // entry.
                optionalContentStack.Push(group);

                // The text parser is synced to the current graphics state and then given the same
                // operator.
                this.textParser.SearchToolbar(graphicsState);
                this.textParser.HandleOperator(op, doubleOperands, objectOperands, ancestors);
                return;
            }

            // BMC carries no properties. It deepens only a section that is already counted, and it
            // repeats the current group so the stack stays balanced with EMC.
            if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                if (markedContentDepth > 0)
                {
                    markedContentDepth++;
                }

                optionalContentStack.Push(FindPackage);
                return;
            }

            if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                if (markedContentDepth > 0)
                {
                    markedContentDepth--;
                }

                // Reaching zero clears the id, including an id passed to the constructor, so
                // objects recorded later carry -1.
                if (markedContentDepth == 0)
                {
                    markedContentId = -1;
                }

                // With the guard, an EMC that arrives when the stack is already empty is ignored.
                if (optionalContentStack.Count > 0)
                {
                    optionalContentStack.Pop();
                }

                return;
            }

            // q: a new state is filled from the current one and pushed, so changes made before the
            // next Q affect only the new state.
            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                PdfGraphicsState newGS = new PdfGraphicsState();
                newGS.UpdateFromGraphicsState(graphicsState);
                this.graphicsState.Push(newGS);
                return;
            }

            if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // Q discards the top state, and the state below becomes current again.
                this.graphicsState.Pop();
                return;
            }

            // gs: the resource name is recorded on the state, and the ExtGState dictionary it
            // names is looked up in the current resources.
            if (op == PdfContentStreamOperatorType.SetGraphicsState)
            {
                PdfCosName name = objectOperands[0] as PdfCosName;
                graphicsState.UncheckAssembly = name.Value;
                PdfCosDictionary guard = PdfContentStreamContainer.ShowFunction(streamParser.RemoveDrive, PdfNames.ExtGState, name) as PdfCosDictionary;
                // Every entry falls back to the current value, so keys missing from the dictionary
                // leave the state unchanged.
                if (guard != null)
                {
                    graphicsState.LineWidth = guard.GetKeyValueAsNumber(PdfNames.LW, graphicsState.LineWidth);
                    // Cap and join arrive as numbers and are truncated to int before the enum
                    // cast.
                    graphicsState.LineCap = (PdfLineCap)(int)guard.GetKeyValueAsNumber(PdfNames.LC, (int)graphicsState.LineCap);
                    graphicsState.LineJoin = (PdfLineJoin)(int)guard.GetKeyValueAsNumber(PdfNames.LJ, (int)graphicsState.LineJoin);
                    graphicsState.MiterLimit = guard.GetKeyValueAsNumber(PdfNames.ML, graphicsState.MiterLimit);
                    graphicsState.FillAlpha = guard.GetKeyValueAsNumber(PdfNames.ca, graphicsState.FillAlpha);
                    graphicsState.StrokeAlpha = guard.GetKeyValueAsNumber(PdfNames.CA, graphicsState.StrokeAlpha);
                    graphicsState.FillOverprint = guard.GetKeyValueAsBool(PdfNames.op, graphicsState.FillOverprint);
                    graphicsState.StrokeOverprint = guard.GetKeyValueAsBool(PdfNames.OP, graphicsState.StrokeOverprint);
                    graphicsState.OverprintMode = guard.OrderResource(PdfNames.OPM, graphicsState.OverprintMode);
                    // BM is read as a name such as /Multiply. The default rebuilds the current
                    // mode as a name, so an absent key parses back to the same value.
                    try
                    {
                        string key = guard.GetKeyValueAsString(PdfNames.BM, "/" + graphicsState.BlendMode.ToString());
                        // Substring(1) drops the leading slash and the parse ignores case, so
                        // /Multiply becomes Multiply. Any failure, such as an unknown mode name,
                        // lands in the empty catch and the blend mode stays as it was.
                        graphicsState.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), key.Substring(1), true);
                    }
                    catch
                    {
                    }
                }

                return;
            }

            // The simple state operators from here on are passed to base-class helpers that update
            // the given state.
            if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                HandleConcatenateMatrix(graphicsState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetLineWidth)
            {
                HandleSetLineWidth(graphicsState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetLineCap)
            {
                HandleSetLineCap(graphicsState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetLineJoin)
            {
                HandleSetLineJoin(graphicsState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetLineDashPattern)
            {
                HandleSetLineDashPattern(graphicsState, doubleOperands, objectOperands);
                return;
            }

            // m and l record one point, read from operands 1 and 2. Nothing is transformed at this
            // stage.
            if ((op == PdfContentStreamOperatorType.MoveTo) || (op == PdfContentStreamOperatorType.LineTo))
            {
                PdfPathItem item = new PdfPathItem(op == PdfContentStreamOperatorType.MoveTo ? PdfPathItemType.MoveTo : PdfPathItemType.LineTo);
                item.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]) };
                currentPath.Add(item);

                return;
            }

            if (op == PdfContentStreamOperatorType.CCurveTo)
            {
                PdfPathItem item = new PdfPathItem(PdfPathItemType.CCurveTo);
                // c records three points from operands 1 to 6: two control points and the end
                // point.
                item.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[3], doubleOperands[4]), new PdfPoint(doubleOperands[5], doubleOperands[6]) };
                currentPath.Add(item);

                return;
            }

            if ((op == PdfContentStreamOperatorType.VCurveTo) || (op == PdfContentStreamOperatorType.YCurveTo))
            {
                // v and y record only two points. Under the PDF rules, the missing control point
                // is the current point for v and the end point for y, and the item type kept here
                // tells them apart.
                PdfPathItem item = new PdfPathItem(op == PdfContentStreamOperatorType.VCurveTo ? PdfPathItemType.VCurveTo : PdfPathItemType.YCurveTo);
                item.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[3], doubleOperands[4]) };
                currentPath.Add(item);

                return;
            }

            if (op == PdfContentStreamOperatorType.Rectangle)
            {
                PdfPathItem item = new PdfPathItem(PdfPathItemType.Rectangle);
                // re is stored as two opposite corners: the origin, and the origin plus the size.
                // Example: operands 10, 20, 30, 40 give (10,20) and (40,60). A negative size puts
                // the second corner below or to the left of the origin.
                item.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[1] + doubleOperands[3], doubleOperands[2] + doubleOperands[4]) };
                currentPath.Add(item);

                return;
            }

            // h appends a close item; it does not end the path.
            if (op == PdfContentStreamOperatorType.CloseSubpath)
            {
                PdfPathItem item = new PdfPathItem(PdfPathItemType.CloseSubpath);
                currentPath.Add(item);

                return;
            }

            if (op == PdfContentStreamOperatorType.Stroke)
            {
                AddStrokePath(graphicsState);
                return;
            }

            // s is a close followed by a stroke, so the close item is added before the path is
            // consumed.
            if (op == PdfContentStreamOperatorType.CloseStroke)
            {
                PdfPathItem item = new PdfPathItem(PdfPathItemType.CloseSubpath);
                currentPath.Add(item);

                AddStrokePath(graphicsState);
                return;
            }

            // f, F and f* all fill; AddFillPath picks the even-odd rule only for f*.
            if ((op == PdfContentStreamOperatorType.FillNonZero) || (op == PdfContentStreamOperatorType.FillNonZero2) || (op == PdfContentStreamOperatorType.FillOddEven))
            {
                AddFillPath(graphicsState, op);
                return;
            }

            if ((op == PdfContentStreamOperatorType.FillNonZeroStroke) || (op == PdfContentStreamOperatorType.FillEvenOddStroke))
            {
                AddFillStrokePath(graphicsState, op);
                return;
            }

            // b and b* close the path before filling and stroking it.
            if ((op == PdfContentStreamOperatorType.CloseFillNonZeroStroke) || (op == PdfContentStreamOperatorType.CloseFillEvenOddStroke))
            {
                PdfPathItem item = new PdfPathItem(PdfPathItemType.CloseSubpath);
                currentPath.Add(item);
                AddFillStrokePath(graphicsState, op);
                return;
            }

            // n ends the path without painting it; EndCurrentPath decides whether a preceding clip
            // already accounts for it.
            if (op == PdfContentStreamOperatorType.EndPath)
            {
                EndCurrentPath(graphicsState);
                return;
            }

            // W and W* record a clipping object but leave currentPath in place, because the
            // operator that follows either paints the path or discards it.
            if ((op == PdfContentStreamOperatorType.SetClipNonZero) || (op == PdfContentStreamOperatorType.SetClipEvenOdd))
            {
                AddClippingPath(graphicsState, op);
                return;
            }

            // Do: the named XObject is looked up in the current resources. If it is missing, or
            // its subtype is neither /Image nor /Form, control falls through the remaining checks
            // and nothing is added.
            if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                PdfCosName name = objectOperands[0] as PdfCosName;

                PdfCosStream XObject = PdfContentStreamContainer.ShowFunction(streamParser.RemoveDrive, PdfNames.XObject, name) as PdfCosStream;
                if (XObject != null)
                {
                    string subtype = XObject.SearchSymbol("/Subtype", "");

                    if (subtype == "/Image")
                    {
                        // Pixel data is decoded only when the context's SplitActivator flag is
                        // set. Otherwise an empty image carries just the metadata filled in below.
                        PdfVisualImage image = streamParser.SplitActivator ? PdfImageDecoder.Decode(XObject, false, true, false, null) : new PdfVisualImage();
                        image.CosStream = XObject;

                        image.ImageID = name.Value;

                        // An image fills the unit square of its own space, so mapping these four
                        // corners through the CTM gives its placement on the page, in the order
                        // lower-left, lower-right, upper-right, upper-left.
                        PdfPoint[] imageCorners = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
                        graphicsState.CTM.TransformPoints(imageCorners);
                        image.ImageCorners = imageCorners;

                        // Width and Height default to 0 when absent.
                        image.Width = (int)XObject.OrderResource(PdfNames.Width, 0);
                        image.Height = (int)XObject.OrderResource(PdfNames.Height, 0);

                        // Pixels per displayed unit times 72 gives the DPI. Example: 300 pixels
                        // shown 72 units wide gives 300 * 72 / 72 = 300. A zero display size
                        // leaves the DPI unset, so there is no division by zero.
                        if (image.DisplayWidth != 0)
                        {
                            image.DpiX = image.Width * 72 / image.DisplayWidth;
                        }

                        if (image.DisplayHeight != 0)
                        {
                            image.DpiY = image.Height * 72 / image.DisplayHeight;
                        }

                        image.BitsPerComponent = (int)XObject.OrderResource(PdfNames.BitsPerComponent, 0);

                        // ColorSpace is optional in an image dictionary, so it is converted only
                        // when present.
                        if (XObject[PdfNames.ColorSpace] != null)
                        {
                            image.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(XObject[PdfNames.ColorSpace]);
                        }

                        // The object gets its own PdfMatrix built from the CTM, plus a fresh
                        // PdfVisualObjectGraphicsState holding the clipping path, alpha, overprint
                        // values and gs name in effect. The path, shading, text and form branches
                        // record the same set.
                        PdfVisualObject vo = new PdfImageVisualObject(image, contentStreamContainer);
                        vo.CTM = new PdfMatrix(graphicsState.CTM);
                        vo.GraphicsState = new PdfVisualObjectGraphicsState();
                        vo.GraphicsState.ClippingPath = graphicsState.DeleteMenu;
                        vo.GraphicsState.FillAlpha = graphicsState.FillAlpha;
                        vo.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
                        vo.GraphicsState.FillOverprint = graphicsState.FillOverprint;
                        vo.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
                        vo.GraphicsState.OverprintMode = graphicsState.OverprintMode;
                        vo.GraphicsState.SearchImage = graphicsState.UncheckAssembly;
                        // The id and the group are the ones in effect at this operator.
                        vo.MarkedContentIdentifier = markedContentId;
                        vo.OptionalContentGroup = FindPackage;
                        extractedObjects.Add(vo);

                        return;
                    }

                    if (subtype == "/Form")
                    {
                        // A form that is already being parsed higher up the chain is skipped. This
                        // stops a form that draws itself, directly or through other forms, from
                        // recursing without end.
                        if (ancestors.Contains(XObject))
                        {
                            return;
                        }

                        // The form is added before parsing and removed afterwards, so it may still
                        // appear again as a sibling.
                        ancestors.Add(XObject);

                        //  apply form matrix to current CTM.
                        PdfCosArray matrix = XObject[PdfNames.Matrix] as PdfCosArray;
                        // Matrix is optional. When it is present, it is multiplied into the state
                        // returned by Create, and both the child parser and the form object use
                        // that state.
                        if (matrix != null)
                        {
                            PdfMatrix formMatrix = new PdfMatrix(matrix.DeleteMenu());
                            graphicsState = PdfGraphicsState.Create(graphicsState);
                            graphicsState.CTM.Multiply(formMatrix);
                        }

                        // The child gets the current id and group, so its objects inherit the
                        // enclosing marked content and optional content group.
                        BitmapStack formParser = new BitmapStack(graphicsState, new PdfFormXObject(XObject), markedContentId, FindPackage, workBuffer);

                        // For the child's parse, the form's own dictionary becomes the resource
                        // dictionary, and its Parent entry is set to the previous one. Both
                        // changes are undone right after the parse, so later lookups in this
                        // stream resolve against the original resources.
                        XObject[PdfNames.Parent] = streamParser.RemoveDrive;
                        PdfCosDictionary oldResources = streamParser.RemoveDrive;
                        streamParser.RemoveDrive = XObject;
                        formParser.Context = streamParser;
                        // The child shares the ancestor set, so cycle detection covers every
                        // nesting level.
                        formParser.ParseContent(XObject.DecodedStream, true, true, ancestors);
                        XObject[PdfNames.Parent] = null;
                        streamParser.RemoveDrive = oldResources;
                        ancestors.Remove(XObject);

                        // When HideTextFile is false, the child's objects are appended directly,
                        // which flattens the form. Otherwise they are wrapped in a single form
                        // object.
                        if (!streamParser.HideTextFile)
                        {
                            for (int index = 0; index < formParser.ToggleAspect.Count; index++)
                            {
                                extractedObjects.Add(formParser.ToggleAspect[index]);
                            }
                        }
                        else
                        {
                            PdfPoint[] formXObjectCorners = null;
                            double minX = 0;
                            double minY = 0;
                            double maxX = 0;
                            double maxY = 0;

                            // BBox corners may come in either order, so the minimum and maximum
                            // are taken per axis. Example: [100 50 0 0] gives (0,0) to (100,50), a
                            // width of 100 and a height of 50. Without a BBox, the corners stay
                            // null and the width and height stay 0.
                            PdfCosArray bBox = XObject[PdfNames.BBox] as PdfCosArray;
                            if (bBox != null)
                            {
                                double[] box = bBox.DeleteMenu();
                                minX = Math.Min(box[0], box[2]);
                                minY = Math.Min(box[1], box[3]);
                                maxX = Math.Max(box[0], box[2]);
                                maxY = Math.Max(box[1], box[3]);
                                formXObjectCorners = new PdfPoint[] { new PdfPoint(minX, minY), new PdfPoint(maxX, minY), new PdfPoint(maxX, maxY), new PdfPoint(minX, maxY) };
                                // The corners are mapped to page space through the CTM, which
                                // includes the form matrix when one was applied.
                                graphicsState.CTM.TransformPoints(formXObjectCorners);
                            }

                            List<PdfVisualObject> visualObjects = new List<PdfVisualObject>();
                            for (int index = 0; index < formParser.ToggleAspect.Count; index++)
                            {
                                visualObjects.Add(formParser.ToggleAspect[index]);
                            }

                            PdfFormXObjectVisualObject fo = new PdfFormXObjectVisualObject(contentStreamContainer);
                            fo.FormXObjectID = name.Value;
                            fo.VisualObjects = new PdfVisualObjectCollection(visualObjects);
                            fo.CTM = new PdfMatrix(graphicsState.CTM);
                            fo.GraphicsState = new PdfVisualObjectGraphicsState();
                            fo.GraphicsState.FillAlpha = graphicsState.FillAlpha;
                            fo.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
                            fo.GraphicsState.ClippingPath = graphicsState.DeleteMenu;
                            fo.GraphicsState.FillOverprint = graphicsState.FillOverprint;
                            fo.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
                            fo.GraphicsState.OverprintMode = graphicsState.OverprintMode;
                            fo.GraphicsState.SearchImage = graphicsState.UncheckAssembly;
                            fo.FormXObjectCorners = formXObjectCorners;
                            fo.Width = maxX - minX;
                            fo.Height = maxY - minY;

                            // A Group entry describes a transparency group and is converted for
                            // the form object.
                            PdfCosDictionary group = XObject[PdfNames.Group] as PdfCosDictionary;
                            if (group != null)
                            {
                                fo.TransparencyGroup = PdfGroupXObject.ReplaceVector(group);
                            }

                            fo.MarkedContentIdentifier = markedContentId;
                            fo.OptionalContentGroup = FindPackage;
                            extractedObjects.Add(fo);
                        }

                        return;
                    }
                }
            }

            // BI: the inline image dictionary is read from the token stream using the work buffer.
            if (op == PdfContentStreamOperatorType.BeginImage)
            {
                PdfCosDictionary imageDictionary = variableToken.SearchImage(workBuffer, 0, 0);
                PdfVisualImage image = new PdfVisualImage();
                // ImageID is left null here, whereas XObject images carry their resource name.
                image.ImageID = null;
                PdfPoint[] imageCorners = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
                graphicsState.CTM.TransformPoints(imageCorners);
                image.ImageCorners = imageCorners;
                // Inline images may use the abbreviated keys, so W and H are tried when Width or
                // Height gives 0.
                image.Width = (int)imageDictionary.OrderResource(PdfNames.Width, 0);
                if (image.Width == 0)
                {
                    image.Width = (int)imageDictionary.OrderResource(PdfNames.W, 0);
                }

                image.Height = (int)imageDictionary.OrderResource(PdfNames.Height, 0);
                if (image.Height == 0)
                {
                    image.Height = (int)imageDictionary.OrderResource(PdfNames.H, 0);
                }

                if (image.DisplayWidth != 0)
                {
                    image.DpiX = image.Width * 72 / image.DisplayWidth;
                }

                if (image.DisplayHeight != 0)
                {
                    image.DpiY = image.Height * 72 / image.DisplayHeight;
                }

                // The image data comes from HandleInlineImage, run against the current resources.
                // When it returns null, the object is still recorded, but without a stream, colour
                // space or bit depth.
                PdfVisualImage innerImage = HandleInlineImage(new PdfContentStreamContainer(streamParser.RemoveDrive as PdfCosDictionaryContainer), imageDictionary, streamParser.SplitActivator, null);

                if (innerImage != null)
                {
                    image.ImageStream = innerImage.ImageStream;
                    image.ColorSpace = innerImage.ColorSpace;
                    image.BitsPerComponent = innerImage.BitsPerComponent;
                }

                PdfVisualObject vo = new PdfImageVisualObject(image, contentStreamContainer);
                vo.CTM = new PdfMatrix(graphicsState.CTM);
                vo.GraphicsState = new PdfVisualObjectGraphicsState();
                vo.GraphicsState.ClippingPath = graphicsState.DeleteMenu;
                vo.GraphicsState.FillAlpha = graphicsState.FillAlpha;
                vo.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
                vo.GraphicsState.FillOverprint = graphicsState.FillOverprint;
                vo.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
                vo.GraphicsState.OverprintMode = graphicsState.OverprintMode;
                vo.GraphicsState.SearchImage = graphicsState.UncheckAssembly;
                vo.MarkedContentIdentifier = markedContentId;
                vo.OptionalContentGroup = FindPackage;
                extractedObjects.Add(vo);

                return;
            }

            // CS and cs resolve the named colour space against the current resources.
            if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                HandleSetStrokeColorSpace(graphicsState, streamParser.RemoveDrive, objectOperands[0] as PdfCosName);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                HandleSetFillColorSpace(graphicsState, streamParser.RemoveDrive, objectOperands[0] as PdfCosName);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetStrokeColor)
            {
                HandleSetStrokeColor(graphicsState, doubleOperands);

                return;
            }

            // SCN first sets the numeric components. Then, under a Pattern colour space, a name
            // operand selects the pattern.
            if (op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                HandleSetStrokeColor(graphicsState, doubleOperands);

                if (objectOperands.Count > 0)
                {
                    if (graphicsState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        // The pattern stays null when the name is not found in the resources, but
                        // the name and a pattern colour space are still recorded.
                        PdfPattern pattern = null;
                        PdfCosName name = objectOperands[0] as PdfCosName;
                        PdfCosDictionary patternDictionary = PdfContentStreamContainer.ShowFunction(streamParser.RemoveDrive, PdfNames.Pattern, name) as PdfCosDictionary;
                        if (patternDictionary != null)
                        {
                            pattern = PdfPattern.ExitTreeNode(patternDictionary);
                        }

                        graphicsState.StrokePatternColorID = name.Value;
                        graphicsState.StrokeColorSpace = new PdfPatternColorSpace(pattern);
                        graphicsState.StrokeColorSpace.InsertStub = name.Value;
                        return;
                    }
                }

                return;
            }

            if (op == PdfContentStreamOperatorType.SetFillColor)
            {
                HandleSetFillColor(graphicsState, doubleOperands);

                return;
            }

            // scn does the same as SCN, but for the fill colour.
            if (op == PdfContentStreamOperatorType.SetFillColorN)
            {
                HandleSetFillColor(graphicsState, doubleOperands);

                if (objectOperands.Count > 0)
                {
                    if (graphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        PdfPattern pattern = null;
                        PdfCosName name = objectOperands[0] as PdfCosName;
                        PdfCosDictionary patternDictionary = PdfContentStreamContainer.ShowFunction(streamParser.RemoveDrive, PdfNames.Pattern, name) as PdfCosDictionary;
                        if (patternDictionary != null)
                        {
                            pattern = PdfPattern.ExitTreeNode(patternDictionary);
                        }
                        graphicsState.FillPatternColorID = name.Value;
                        graphicsState.FillColorSpace = new PdfPatternColorSpace(pattern);
                        graphicsState.FillColorSpace.InsertStub = name.Value;
                        return;
                    }
                }

                return;
            }

            if (op == PdfContentStreamOperatorType.SetRgbStroke)
            {
                HandleSetRgbStroke(graphicsState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetRgbFill)
            {
                HandleSetRgbFill(graphicsState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetCmykStroke)
            {
                HandleSetCmykStroke(graphicsState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetCmykFill)
            {
                HandleSetCmykFill(graphicsState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetGrayStroke)
            {
                HandleSetGrayStroke(graphicsState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetGrayFill)
            {
                HandleSetGrayFill(graphicsState, doubleOperands);
                return;
            }

            // sh: a named shading becomes an object of its own, recorded with the current CTM and
            // clip. An unknown name adds nothing.
            if (op == PdfContentStreamOperatorType.SetShading)
            {
                if (objectOperands.Count > 0)
                {
                    PdfCosName name = objectOperands[0] as PdfCosName;
                    PdfCosDictionaryContainer dictContainer = PdfContentStreamContainer.ShowFunction(streamParser.RemoveDrive, PdfNames.Shading, name) as PdfCosDictionaryContainer;

                    if (dictContainer != null)
                    {
                        PdfShading shading = PdfShading.SearchImage(dictContainer);

                        PdfShadingVisualObject vo = new PdfShadingVisualObject(contentStreamContainer);
                        vo.Shading = shading;
                        vo.ShadingID = name.Value;
                        vo.CTM = new PdfMatrix(graphicsState.CTM);
                        vo.GraphicsState = new PdfVisualObjectGraphicsState();
                        vo.GraphicsState.ClippingPath = graphicsState.DeleteMenu;
                        vo.GraphicsState.FillAlpha = graphicsState.FillAlpha;
                        vo.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
                        vo.GraphicsState.FillOverprint = graphicsState.FillOverprint;
                        vo.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
                        vo.GraphicsState.OverprintMode = graphicsState.OverprintMode;
                        vo.GraphicsState.SearchImage = graphicsState.UncheckAssembly;
                        vo.MarkedContentIdentifier = markedContentId;
                        vo.OptionalContentGroup = FindPackage;
                        extractedObjects.Add(vo);

                        return;
                    }
                }

                return;
            }

            // Text state operators update this parser's graphics state through base helpers and
            // are not forwarded. That state reaches the text parser through SearchToolbar before
            // Tf and the show operators.
            if (op == PdfContentStreamOperatorType.BeginText)
            {
                HandleBeginText(graphicsState);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetTextMatrix)
            {
                HandleSetTextMatrix(graphicsState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.MoveTextPosition)
            {
                HandleMoveTextPosition(graphicsState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
            {
                HandleMoveTextPositionSetLeading(graphicsState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
            {
                HandleMoveStartNextTextLine(graphicsState);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
            {
                HandleSetCharacterSpacing(graphicsState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetWordSpacing)
            {
                HandleSetWordSpacing(graphicsState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
            {
                HandleSetTextHorizontalScaling(graphicsState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetTextLeading)
            {
                HandleSetTextLeading(graphicsState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetTextRendering)
            {
                HandleSetTextRendering(graphicsState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetTextRise)
            {
                HandleSetTextRise(graphicsState, doubleOperands);
                return;
            }

            // Tf goes only to the text parser, after its state has been synced.
            if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                this.textParser.SearchToolbar(graphicsState);
                this.textParser.HandleOperator(op, doubleOperands, objectOperands, ancestors);
                return;
            }

            // For the four show operators, the text parser collects the resulting runs in
            // SortAddin, and one text object is built per run.
            if ((op == PdfContentStreamOperatorType.ShowText) || (op == PdfContentStreamOperatorType.ShowText2) || (op == PdfContentStreamOperatorType.ShowText3) || (op == PdfContentStreamOperatorType.ShowText4))
            {
                this.textParser.SearchToolbar(graphicsState);
                this.textParser.HandleOperator(op, doubleOperands, objectOperands, ancestors);
                for (int index = 0; index < this.textParser.SortAddin.Count; index++)
                {
                    PdfTextVisualObject to = new PdfTextVisualObject(this.textParser.SortAddin[index], contentStreamContainer);
                    // Each run records the rendering mode, CTM, text matrix, spacing, scaling,
                    // leading, rise and font, all read from this parser's state.
                    to.RenderingMode = graphicsState.TextRenderingMode;
                    to.CTM = new PdfMatrix(graphicsState.CTM);
                    to.TextMatrix = new PdfMatrix(graphicsState.Tm);
                    to.GraphicsState = new PdfVisualObjectGraphicsState();
                    to.GraphicsState.ClippingPath = graphicsState.DeleteMenu;
                    to.GraphicsState.FillAlpha = graphicsState.FillAlpha;
                    to.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
                    to.GraphicsState.FillOverprint = graphicsState.FillOverprint;
                    to.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
                    to.GraphicsState.OverprintMode = graphicsState.OverprintMode;
                    to.GraphicsState.SearchImage = graphicsState.UncheckAssembly;
                    to.CharacterSpacing = graphicsState.CharacterSpacing;
                    to.WordSpacing = graphicsState.WordSpacing;
                    to.HorizontalScaling = graphicsState.HorizontalScaling;
                    to.TextLeading = graphicsState.TextLeading;
                    to.TextRise = graphicsState.TextRise;
                    to.FindSolution = graphicsState.FontDictionary;
                    to.CopyOutline = graphicsState.FontDictionaryID;
                    to.MarkedContentIdentifier = markedContentId;
                    to.OptionalContentGroup = FindPackage;
                    extractedObjects.Add(to);
                }

                // Cleared so that the next show operator does not emit these runs again.
                this.textParser.SortAddin.Clear();
                return;
            }
        }

        /// <summary>
        /// Builds the stroke pen from the stroke colour space and colour. A pattern colour space
        /// yields a pattern pen and any other yields a plain pen; width, cap, join, dash array and
        /// phase come from the state.
        /// </summary>
        private void ApplyPen(PdfGraphicsState graphicsState, PdfPathVisualObject vo)
        {
            if (graphicsState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                vo.Pen = new PdfPatternPen(graphicsState.StrokeColorSpace.GenerateDevice(graphicsState.StrokeColor) as PdfPatternColor, graphicsState.LineWidth);
            }
            else
            {
                vo.Pen = new PdfPen(graphicsState.StrokeColorSpace.GenerateDevice(graphicsState.StrokeColor), graphicsState.LineWidth);
            }

            vo.Pen.LineCap = graphicsState.LineCap;
            vo.Pen.LineJoin = graphicsState.LineJoin;
            vo.Pen.DashPattern = graphicsState.DashPattern;
            vo.Pen.DashOffset = graphicsState.DashPhase;
        }

        /// <summary>
        /// Returns new items built from currentPath, with every point mapped through the CTM in
        /// effect at the consuming operator. Because of this, a cm placed between building and
        /// painting a path applies to all of its points. Items without points, such as close items,
        /// are added without mapping.
        /// </summary>
        private List<PdfPathItem> TransformCurrentPath(PdfGraphicsState graphicsState)
        {
            List<PdfPathItem> result = new List<PdfPathItem>();

            for (int index = 0; index < currentPath.Count; index++)
            {
                PdfPathItem item = new PdfPathItem(currentPath[index]);
                if (item.Points != null)
                {
                    for (int i = 0; i < item.Points.Length; i++)
                    {
                        item.Points[i] = graphicsState.CTM.TransformPoint(item.Points[i]);
                    }
                }

                result.Add(item);
            }

            return result;
        }

        /// <summary>
        /// S and s: records a stroked path with a pen and no brush, then starts a new empty path.
        /// </summary>
        private void AddStrokePath(PdfGraphicsState graphicsState)
        {
            List<PdfPathItem> pathItems = TransformCurrentPath(graphicsState);

            PdfPathVisualObject vo = new PdfPathVisualObject(contentStreamContainer);
            vo.PathItems = new PdfPathItemCollection(pathItems);
            ApplyPen(graphicsState, vo);
            vo.CTM = new PdfMatrix(graphicsState.CTM);
            vo.GraphicsState = new PdfVisualObjectGraphicsState();
            vo.GraphicsState.ClippingPath = graphicsState.DeleteMenu;
            vo.GraphicsState.FillAlpha = graphicsState.FillAlpha;
            vo.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
            vo.GraphicsState.FillOverprint = graphicsState.FillOverprint;
            vo.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
            vo.GraphicsState.OverprintMode = graphicsState.OverprintMode;
            vo.GraphicsState.SearchImage = graphicsState.UncheckAssembly;
            vo.MarkedContentIdentifier = markedContentId;
            vo.OptionalContentGroup = FindPackage;
            extractedObjects.Add(vo);
            currentPath = new List<PdfPathItem>();
        }

        /// <summary>
        /// f, F and f*: records a filled path with a brush and no pen; only f* selects the even-odd
        /// rule.
        /// </summary>
        private void AddFillPath(PdfGraphicsState graphicsState, PdfContentStreamOperatorType fillOperator)
        {
            List<PdfPathItem> pathItems = TransformCurrentPath(graphicsState);

            PdfPathVisualObject vo = new PdfPathVisualObject(contentStreamContainer);
            vo.PathItems = new PdfPathItemCollection(pathItems);
            vo.FillMode = fillOperator == PdfContentStreamOperatorType.FillOddEven ? PdfFillMode.EvenOddRule : PdfFillMode.NonZeroWindingRule;

            // The brush follows the same rule as ApplyPen: a pattern fill colour space gives a
            // pattern brush, with the colour cast to PdfPatternColor.
            if (graphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                vo.Brush = new PdfPatternBrush(graphicsState.FillColorSpace.GenerateDevice(graphicsState.FillColor) as PdfPatternColor);
            }
            else
            {
                vo.Brush = new PdfBrush(graphicsState.FillColorSpace.GenerateDevice(graphicsState.FillColor));
            }

            vo.CTM = new PdfMatrix(graphicsState.CTM);
            vo.GraphicsState = new PdfVisualObjectGraphicsState();
            vo.GraphicsState.ClippingPath = graphicsState.DeleteMenu;
            vo.GraphicsState.FillAlpha = graphicsState.FillAlpha;
            vo.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
            vo.GraphicsState.FillOverprint = graphicsState.FillOverprint;
            vo.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
            vo.GraphicsState.OverprintMode = graphicsState.OverprintMode;
            vo.GraphicsState.SearchImage = graphicsState.UncheckAssembly;
            vo.MarkedContentIdentifier = markedContentId;
            vo.OptionalContentGroup = FindPackage;
            extractedObjects.Add(vo);
            currentPath = new List<PdfPathItem>();
        }

        /// <summary>
        /// B, B*, b and b*: fill and stroke are recorded in one object, and the even-odd rule
        /// applies to B* and b*.
        /// </summary>
        private void AddFillStrokePath(PdfGraphicsState graphicsState, PdfContentStreamOperatorType fillOperator)
        {
            List<PdfPathItem> pathItems = TransformCurrentPath(graphicsState);

            PdfPathVisualObject vo = new PdfPathVisualObject(contentStreamContainer);
            vo.PathItems = new PdfPathItemCollection(pathItems);
            vo.FillMode = (fillOperator == PdfContentStreamOperatorType.FillEvenOddStroke) || (fillOperator == PdfContentStreamOperatorType.CloseFillEvenOddStroke) ? PdfFillMode.EvenOddRule : PdfFillMode.NonZeroWindingRule;
            ApplyPen(graphicsState, vo);

            if (graphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                vo.Brush = new PdfPatternBrush(graphicsState.FillColorSpace.GenerateDevice(graphicsState.FillColor) as PdfPatternColor);
            }
            else
            {
                vo.Brush = new PdfBrush(graphicsState.FillColorSpace.GenerateDevice(graphicsState.FillColor));
            }

            vo.CTM = new PdfMatrix(graphicsState.CTM);
            vo.GraphicsState = new PdfVisualObjectGraphicsState();
            vo.GraphicsState.ClippingPath = graphicsState.DeleteMenu;
            vo.GraphicsState.FillAlpha = graphicsState.FillAlpha;
            vo.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
            vo.GraphicsState.FillOverprint = graphicsState.FillOverprint;
            vo.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
            vo.GraphicsState.OverprintMode = graphicsState.OverprintMode;
            vo.GraphicsState.SearchImage = graphicsState.UncheckAssembly;
            vo.MarkedContentIdentifier = markedContentId;
            vo.OptionalContentGroup = FindPackage;
            extractedObjects.Add(vo);
            currentPath = new List<PdfPathItem>();
        }

        /// <summary>
        /// W and W*: records the clip as a path object flagged IsClippingPath and makes it the
        /// state's DeleteMenu, which later objects drawn in this state pick up as their clipping
        /// path. currentPath is left intact.
        /// </summary>
        private void AddClippingPath(PdfGraphicsState graphicsState, PdfContentStreamOperatorType clipOperator)
        {
            List<PdfPathItem> pathItems = TransformCurrentPath(graphicsState);

            PdfPathVisualObject vo = new PdfPathVisualObject(contentStreamContainer);
            vo.PathItems = new PdfPathItemCollection(pathItems);
            vo.FillMode = clipOperator == PdfContentStreamOperatorType.SetClipEvenOdd ? PdfFillMode.EvenOddRule : PdfFillMode.NonZeroWindingRule;
            vo.IsClippingPath = true;

            vo.CTM = new PdfMatrix(graphicsState.CTM);
            vo.GraphicsState = new PdfVisualObjectGraphicsState();
            vo.GraphicsState.ClippingPath = graphicsState.DeleteMenu;
            vo.GraphicsState.FillAlpha = graphicsState.FillAlpha;
            vo.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
            vo.GraphicsState.FillOverprint = graphicsState.FillOverprint;
            vo.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
            vo.GraphicsState.OverprintMode = graphicsState.OverprintMode;
            vo.GraphicsState.SearchImage = graphicsState.UncheckAssembly;
            vo.MarkedContentIdentifier = markedContentId;
            vo.OptionalContentGroup = FindPackage;
            extractedObjects.Add(vo);
            // Set only after the object is built, so the clip object itself carries the previous
            // clip.
            graphicsState.DeleteMenu = vo;
        }

        private void EndCurrentPath(PdfGraphicsState graphicsState)
        {
            // With no pending path, n does nothing.
            if (currentPath.Count == 0)
            {
                return;
            }

            PdfPathVisualObject clippingPath = null;
            // When the last recorded object is a clipping path, as in the usual W n sequence, the
            // pending path is dropped because the clip object already holds it. Anything else in
            // last place, or an empty list, leads on to an unpainted path object.
            if (extractedObjects.Count > 0)
            {
                clippingPath = extractedObjects[extractedObjects.Count - 1] as PdfPathVisualObject;
                if (clippingPath != null)
                {
                    if (clippingPath.IsClippingPath)
                    {
                        currentPath = new List<PdfPathItem>();
                        return;
                    }
                }
            }

            // Otherwise the path becomes an object with no pen, no brush and no fill mode set,
            // recorded with the current state and clip.
            List<PdfPathItem> pathItems = TransformCurrentPath(graphicsState);

            clippingPath = new PdfPathVisualObject(contentStreamContainer);
            clippingPath.PathItems = new PdfPathItemCollection(pathItems);

            clippingPath.CTM = new PdfMatrix(graphicsState.CTM);
            clippingPath.GraphicsState = new PdfVisualObjectGraphicsState();
            clippingPath.GraphicsState.ClippingPath = graphicsState.DeleteMenu;
            clippingPath.GraphicsState.FillAlpha = graphicsState.FillAlpha;
            clippingPath.GraphicsState.StrokeAlpha = graphicsState.StrokeAlpha;
            clippingPath.GraphicsState.FillOverprint = graphicsState.FillOverprint;
            clippingPath.GraphicsState.StrokeOverprint = graphicsState.StrokeOverprint;
            clippingPath.GraphicsState.OverprintMode = graphicsState.OverprintMode;
            clippingPath.GraphicsState.SearchImage = graphicsState.UncheckAssembly;
            clippingPath.MarkedContentIdentifier = markedContentId;
            clippingPath.OptionalContentGroup = FindPackage;
            extractedObjects.Add(clippingPath);
            currentPath = new List<PdfPathItem>();
        }
    }
}
