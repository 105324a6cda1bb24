/*
 * Walks the operators of a page or form content stream and turns them into a flat list of visual
 * objects: paths, clips, images, shadings, text runs and, optionally, form XObject wrappers. Each
 * object is stamped with the current transformation, clipping path, alpha and overprint settings,
 * marked-content id and optional content group. Path operators collect items in a pending list,
 * which a painting, clipping or end-path operator transforms by the CTM and emits. Font and
 * show-text operators are forwarded to a second parser, whose produced items become text objects
 * and are then cleared. Form XObjects are parsed by a nested instance of this class that shares
 * the ancestor set, work buffer and scope, with the scope's resource dictionary swapped to the
 * form's for the duration.
 */
namespace MivaFen.Mono
{
    using System;
    using System.Collections.Generic;
    using MivaFen.Content;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.Graphics.Operators;
    using MivaFen.Graphics.OptionalContent;
    using MivaFen.Imaging;

    /// <summary>
    /// Inherits the graphics state stack, content container, work buffer and context from
    /// PdfContentParser, and overrides its HandleOperator hook to receive each operator with its
    /// operands.
    /// </summary>
    internal class PluginFactory : PdfContentParser
    {
        /// <summary>
        /// Holds one entry per open marked-content sequence, on top of the group handed to the
        /// constructor. The top entry is the group stamped on new objects, and BMC pushes a
        /// duplicate of it so every EMC can pop without losing the outer group.
        /// </summary>
        private readonly Stack<PdfOptionalContentBase> optionalContentStack;
        /// <summary>
        /// Receives BDC, the font operator and the show-text operators, and produces the text items
        /// read back from its ConnectEditor list.
        /// </summary>
        private readonly ComponentService textParser;
        /// <summary>
        /// Path items in user-space coordinates, collected since the last painting or end-path
        /// operator. A stroke, fill or fill-and-stroke replaces it with a new list, and so does an
        /// end-path that empties it; a clip leaves it as it is.
        /// </summary>
        private List<PdfPathItem> path;
        /// <summary>
        /// The output list; FormatDatabase returns this same instance, and a parent parser copies
        /// from it after a nested form parse.
        /// </summary>
        private List<PdfVisualObject> visualObjects;
        /// <summary>
        /// MCID of the active tagged sequence, or -1 when none is active. An outer value is kept
        /// when a nested BDC carries its own MCID.
        /// </summary>
        private int markedContentId;
        /// <summary>
        /// Counts marked-content sequences opened while an MCID was active, so the MCID is cleared
        /// only when the sequence that set it closes.
        /// </summary>
        private int markedContentDepth;
        /// <summary>
        /// Page-level entry point: starts from a fresh graphics state with no optional content
        /// group.
        /// </summary>
        internal PluginFactory(PdfContentStreamContainer container, int markedContentId, byte[] buffer)
            : this(new PdfGraphicsState(), container, markedContentId, null, buffer)
        {
        }

        /// <summary>
        /// Used by the form XObject branch below: starts from the given state and inherits the
        /// caller's MCID and optional content group.
        /// </summary>
        internal PluginFactory(PdfGraphicsState graphicsState, PdfContentStreamContainer parent, int markedContentId, PdfOptionalContentBase group, byte[] buffer)
            : base(parent, graphicsState, buffer)
        {
            // The text parser is built with the same container, state, MCID and buffer, so it
            // starts from the same graphics state as this parser.
            this.textParser = new ComponentService(parent, graphicsState, markedContentId, buffer);
            this.optionalContentStack = new Stack<PdfOptionalContentBase>();
            // The initial group may be null. It stays at the bottom of the stack and is what
            // objects outside any BDC /OC sequence report.
            this.optionalContentStack.Push(group);
            this.markedContentId = markedContentId;
            this.markedContentDepth = 0;
            this.path = new List<PdfPathItem>();
            this.visualObjects = new List<PdfVisualObject>();
        }
        /// <summary>
        /// Returns the group on top of the optional content stack, or null once the stack is empty.
        /// That happens only after one more EMC than the BDC and BMC operators that pushed entries.
        /// </summary>
        internal PdfOptionalContentBase LoadToolbar
        {
            get
            {
                PdfOptionalContentBase optionalContentGroup = null;
                if (this.optionalContentStack.Count > 0)
                {
                    optionalContentGroup = this.optionalContentStack.Peek();
                }

                return optionalContentGroup;
            }
        }
        /// <summary>
        /// Hands out the live list rather than a copy, so callers also see objects appended by
        /// later operators.
        /// </summary>
        internal List<PdfVisualObject> FormatDatabase
        {
            get
            {
                return this.visualObjects;
            }
        }

        /// <summary>
        /// Handle single content stream operator
        /// </summary>
        /// <param name="op">Content stream operator type.</param>
        /// <param name="doubleOperands">Operands expressed as double.</param>
        /// <param name="objectOperands">Operands expressed as objects.</param>
        /// <param name="ancestors">Ancestors for recursion checking</param>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // The context is cast to StoreScope on every call and given to the text parser, so
            // both parsers use the same scope, including the resource dictionary that a form parse
            // swaps in.
            StoreScope scope = context as StoreScope;
            this.textParser.Context = scope;

            // Operators change this top-of-stack state in place, so a later Q discards their
            // changes by popping it.
            PdfGraphicsState state = graphicsState.Peek();
            // BDC: decides whether the sequence is optional content, adopts an MCID from an inline
            // property dictionary, and pushes the group that applies inside the sequence.
            if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                bool isOptionalContent = false;
                PdfOptionalContentBase contentBase = this.LoadToolbar;
                if (objectOperands.Count > 0)
                {
                    if (objectOperands[0] is PdfCosName name)
                    {
                        // Only the tag OC makes a name in the second operand be resolved as an
                        // optional content group; any other tag keeps the enclosing group.
                        isOptionalContent = name.Value == "OC";
                    }
                }

                if (objectOperands.Count > 1)
                {
                    if (objectOperands[1] is PdfCosDictionary propertiesDic)
                    {
                        // Reads MCID with -1 as the default, so a dictionary without MCID leaves
                        // the current id alone. Example: BDC /P <</MCID 3>> with no active id sets
                        // the id to 3 and the depth to 1; a nested BDC with MCID 7 keeps 3 and
                        // raises the depth to 2.
                        int mcID = propertiesDic.ChangeConnection(PdfNames.MCID, -1);
                        if (mcID != -1 && this.markedContentId == -1)
                        {
                            this.markedContentId = mcID;
                        }
                    }

                    // A name operand is resolved through the container's ConnectIcon only for OC
                    // sequences, and whatever that returns becomes the group pushed for this
                    // sequence.
                    if (objectOperands[1] is PdfCosName ocgDic && isOptionalContent)
                    {
                        string keyName = ocgDic.Value;
                        contentBase = contentStreamContainer.ConnectIcon(keyName);
                    }
                }

                // Depth is counted only while an MCID is active, including one inherited through
                // the constructor, so sequences opened before any MCID do not keep the counter
                // above zero.
                if (this.markedContentId != -1)
                {
                    this.markedContentDepth++;
                }

                // Pushed for every BDC, even when the group is unchanged, so the pop done by the
                // matching EMC stays balanced.
                this.optionalContentStack.Push(contentBase);

                // support MCID
                this.textParser.GenerateEditor(state);
                // The text parser receives the BDC as well, after GenerateEditor hands it the
                // current state.
                this.textParser.HandleOperator(op, doubleOperands, objectOperands, ancestors);
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // BMC raises the depth only inside an already active tagged sequence; at depth
                // zero it leaves the counter untouched.
                if (this.markedContentDepth > 0)
                {
                    this.markedContentDepth++;
                }

                // Re-pushes the current group, so the matching EMC pops this copy rather than the
                // enclosing group.
                this.optionalContentStack.Push(this.LoadToolbar);
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                // EMC undoes one level of nesting and pops one optional content group.
                if (this.markedContentDepth > 0)
                {
                    this.markedContentDepth--;
                }

                // At depth zero the MCID is reset to -1, so objects after the sequence carry no
                // id. When the depth is already zero, for example after a BMC opened with no
                // active MCID, an EMC also clears an MCID received from the constructor.
                if (this.markedContentDepth == 0)
                {
                    this.markedContentId = -1;
                }

                if (this.optionalContentStack.Count > 0)
                {
                    this.optionalContentStack.Pop();
                }
            }
            else
            {
                // Every other operator is dispatched in this chain; an operator that matches no
                // branch below has no effect.
                if (op == PdfContentStreamOperatorType.SaveGraphicsState)
                {
                    // q pushes a new state initialised from the current one through
                    // UpdateFromGraphicsState, so later operators modify the new top rather than
                    // the saved state.
                    PdfGraphicsState nextState = new PdfGraphicsState();
                    nextState.UpdateFromGraphicsState(state);
                    graphicsState.Push(nextState);
                }
                else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
                {
                    // Q drops the top state, so the next call's Peek sees the saved state again.
                    graphicsState.Pop();
                }
                else if (op == PdfContentStreamOperatorType.SetGraphicsState)
                {
                    // from ExtGState dictionary
                    PdfCosName extGStateName = objectOperands[0] as PdfCosName;
                    // The resource name is recorded on the state even when no dictionary is found,
                    // and every object this parser creates copies it into DisconnectFile.
                    state.EnableToolbox = extGStateName.Value;
                    // Resolves the name under ExtGState through InsertEmulator, using
                    // scope.DisableDevice, which a form parse swaps to the form stream.
                    PdfCosDictionary extGStateDic = PdfContentStreamContainer.InsertEmulator(scope.DisableDevice, PdfNames.ExtGState, extGStateName) as PdfCosDictionary;
                    if (extGStateDic != null)
                    {
                        // Each entry falls back to the current value, so keys absent from the
                        // dictionary leave that parameter unchanged. LC and LJ are read as numbers
                        // and cast to their enums.
                        state.LineWidth = extGStateDic.GetKeyValueAsNumber(PdfNames.LW, state.LineWidth);
                        state.LineCap = (PdfLineCap)extGStateDic.GetKeyValueAsNumber(PdfNames.LC, (int)state.LineCap);
                        state.LineJoin = (PdfLineJoin)extGStateDic.GetKeyValueAsNumber(PdfNames.LJ, (int)state.LineJoin);
                        state.MiterLimit = extGStateDic.GetKeyValueAsNumber(PdfNames.ML, state.MiterLimit);
                        state.FillAlpha = extGStateDic.GetKeyValueAsNumber(PdfNames.ca, state.FillAlpha);
                        state.StrokeAlpha = extGStateDic.GetKeyValueAsNumber(PdfNames.CA, state.StrokeAlpha);
                        state.FillOverprint = extGStateDic.GetKeyValueAsBool(PdfNames.op, state.FillOverprint);
                        state.StrokeOverprint = extGStateDic.GetKeyValueAsBool(PdfNames.OP, state.StrokeOverprint);
                        // OPM is read through ChangeConnection with the current mode as default,
                        // the same call used for MCID and image sizes.
                        state.OverprintMode = extGStateDic.ChangeConnection(PdfNames.OPM, state.OverprintMode);

                        try
                        {
                            // BM is read as a name string such as /Multiply; Substring(1) drops
                            // the slash and a case-insensitive parse maps it to PdfBlendMode.
                            // Unlike the other entries, a missing BM yields /Normal and resets the
                            // mode. Any exception, such as a name that Enum.Parse rejects, is
                            // swallowed and leaves the previous blend mode.
                            string blendModeString = extGStateDic.GetKeyValueAsString(PdfNames.BM, "/Normal");
                            state.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendModeString.Substring(1), true);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
                {
                    // cm and the line parameter operators are handled by base-class helpers that
                    // receive the current state.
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
                else if (op == PdfContentStreamOperatorType.MoveTo || op == PdfContentStreamOperatorType.LineTo)
                {
                    // Path operands are read from index 1 upward in doubleOperands, and these
                    // points stay in user space until a painting operator transforms them.
                    PdfPathItem item = new PdfPathItem((op == PdfContentStreamOperatorType.MoveTo) ? PdfPathItemType.MoveTo : PdfPathItemType.LineTo);
                    item.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]) };
                    this.path.Add(item);
                }
                else if (op == PdfContentStreamOperatorType.CCurveTo)
                {
                    PdfPathItem item = new PdfPathItem(PdfPathItemType.CCurveTo);
                    item.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[3], doubleOperands[4]), new PdfPoint(doubleOperands[5], doubleOperands[6]) };
                    this.path.Add(item);
                }
                else if (op == PdfContentStreamOperatorType.VCurveTo || op == PdfContentStreamOperatorType.YCurveTo)
                {
                    PdfPathItem item = new PdfPathItem((op == PdfContentStreamOperatorType.VCurveTo) ? PdfPathItemType.VCurveTo : PdfPathItemType.YCurveTo);
                    item.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[3], doubleOperands[4]) };
                    this.path.Add(item);
                }
                else if (op == PdfContentStreamOperatorType.Rectangle)
                {
                    PdfPathItem item = new PdfPathItem(PdfPathItemType.Rectangle);
                    // re stores two opposite corners rather than a width and height: 10 20 30 40
                    // re gives (10,20) and (40,60).
                    item.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[1] + doubleOperands[3], doubleOperands[2] + doubleOperands[4]) };
                    this.path.Add(item);
                }
                else if (op == PdfContentStreamOperatorType.CloseSubpath)
                {
                    PdfPathItem item = new PdfPathItem(PdfPathItemType.CloseSubpath);
                    this.path.Add(item);
                }
                else if (op == PdfContentStreamOperatorType.Stroke)
                {
                    // stroke
                    this.StrokePath(state);
                }
                else if (op == PdfContentStreamOperatorType.CloseStroke)
                {
                    // close and stroke is shorthand for appending a straight line segment from the current point to the starting point of the subpath and executing the S operator
                    PdfPathItem closeItem = new PdfPathItem(PdfPathItemType.CloseSubpath);
                    this.path.Add(closeItem);
                    this.StrokePath(state);
                }
                else if (op == PdfContentStreamOperatorType.FillNonZero || op == PdfContentStreamOperatorType.FillNonZero2 || op == PdfContentStreamOperatorType.FillOddEven)
                {
                    // fill
                    this.FillPath(state, op);
                }
                else if (op == PdfContentStreamOperatorType.FillNonZeroStroke || op == PdfContentStreamOperatorType.FillEvenOddStroke)
                {
                    // fill-and-stroke
                    this.FillAndStrokePath(state, op);
                }
                else if (op == PdfContentStreamOperatorType.CloseFillNonZeroStroke || op == PdfContentStreamOperatorType.CloseFillEvenOddStroke)
                {
                    // close, fill and stroke is shorthand for appending a straight line segment from the current point to the starting point of the subpath and executing the B or B* operator.
                    PdfPathItem closeItem = new PdfPathItem(PdfPathItemType.CloseSubpath);
                    this.path.Add(closeItem);
                    this.FillAndStrokePath(state, op);
                }
                else if (op == PdfContentStreamOperatorType.EndPath)
                {
                    // end the path without filling or stroking it
                    this.EndCurrentPath(state);
                }
                else if (op == PdfContentStreamOperatorType.SetClipNonZero || op == PdfContentStreamOperatorType.SetClipEvenOdd)
                {
                    // clip
                    this.ClipPath(state, op);
                }
                else if (op == PdfContentStreamOperatorType.DisplayXObject)
                {
                    // Do resolves the name among the XObject resources of the current scope; a
                    // missing entry, or one that is not a stream, makes the operator a no-op.
                    PdfCosName xObjectName = objectOperands[0] as PdfCosName;
                    PdfCosStream xObjectStream = PdfContentStreamContainer.InsertEmulator(scope.DisableDevice, PdfNames.XObject, xObjectName) as PdfCosStream;
                    if (xObjectStream != null)
                    {
                        // Subtypes other than Image and Form produce nothing.
                        string subType = xObjectStream.ViewCommand(PdfNames.Subtype, string.Empty);

                        // Image XObject
                        if (subType == PdfNames.Image)
                        {
                            // Pixel data is decoded only when scope.NavigatePage is set; otherwise
                            // an empty image object carries the metadata set below.
                            PdfVisualImage image = scope.NavigatePage ? PdfImageDecoder.Decode(xObjectStream, false, true, false, null) : new PdfVisualImage();
                            image.CosStream = xObjectStream;
                            image.ImageID = xObjectName.Value;
                            // An image fills the unit square of its user space, so mapping these
                            // four corners through the CTM gives the page-space quadrilateral it
                            // covers. Example: a CTM of 200 0 0 100 50 50 maps them to (50,50),
                            // (250,50), (250,150) and (50,150).
                            PdfPoint[] corners = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
                            state.CTM.TransformPoints(corners);
                            image.ImageCorners = corners;
                            image.Width = xObjectStream.ChangeConnection(PdfNames.Width, 0);
                            image.Height = xObjectStream.ChangeConnection(PdfNames.Height, 0);

                            // DPI is pixels per inch of displayed size, at 72 units per inch: a
                            // 600-pixel-wide image shown 144 units wide gives 300. The guards skip
                            // zero display sizes and leave DPI at its default.
                            if (image.DisplayWidth != 0)
                            {
                                image.DpiX = (image.Width * 72) / image.DisplayWidth;
                            }

                            if (image.DisplayHeight != 0)
                            {
                                image.DpiY = (image.Height * 72) / image.DisplayHeight;
                            }

                            // BitsPerComponent defaults to 0 when absent, as Width and Height do.
                            // ColorSpace is replaced only when the key is present.
                            image.BitsPerComponent = xObjectStream.ChangeConnection(PdfNames.BitsPerComponent, 0);
                            if (xObjectStream[PdfNames.ColorSpace] != null)
                            {
                                image.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(xObjectStream[PdfNames.ColorSpace]);
                            }

                            PdfImageVisualObject imageVisualObject = new PdfImageVisualObject(image, contentStreamContainer);
                            imageVisualObject.CTM = new PdfMatrix(state.CTM);
                            imageVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
                            // CopyTreeNode holds the clipping path object that ClipPath last
                            // stored on the state, so each object records the clip in force when
                            // it was drawn.
                            imageVisualObject.GraphicsState.ClippingPath = state.CopyTreeNode;
                            imageVisualObject.GraphicsState.FillAlpha = state.FillAlpha;
                            imageVisualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
                            imageVisualObject.GraphicsState.FillOverprint = state.FillOverprint;
                            imageVisualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
                            imageVisualObject.GraphicsState.OverprintMode = state.OverprintMode;
                            imageVisualObject.GraphicsState.DisconnectFile = state.EnableToolbox;
                            // Every object this parser creates is stamped with the marked-content
                            // id and group that are current when it is emitted.
                            imageVisualObject.MarkedContentIdentifier = this.markedContentId;
                            imageVisualObject.OptionalContentGroup = this.LoadToolbar;
                            this.visualObjects.Add(imageVisualObject);
                        }
                        else if (subType == PdfNames.Form)
                        {
                            // A form that is already being parsed further up the chain is skipped
                            // entirely, so a form that draws itself does not recurse without end.
                            if (ancestors.Contains(xObjectStream))
                            {
                                return;
                            }

                            // Added here and removed after the nested parse, so only the current
                            // chain of forms is blocked. The same form drawn twice side by side is
                            // parsed both times.
                            bool added = ancestors.Add(xObjectStream);

                            // When the form has a Matrix, the local variable is rebound to the
                            // state returned by PdfGraphicsState.Create and the Matrix is
                            // multiplied into that state's CTM. The nested parse, the BBox corners
                            // and the wrapper's CTM all use this state.
                            PdfCosArray xObjectMatrixArray = xObjectStream[PdfNames.Matrix] as PdfCosArray;
                            if (xObjectMatrixArray != null)
                            {
                                PdfMatrix sourceMatrix = new PdfMatrix(xObjectMatrixArray.UnregisterSymbol());
                                state = PdfGraphicsState.Create(state);
                                state.CTM.Multiply(sourceMatrix);
                            }

                            // The nested parser starts from this state, inherits the current MCID,
                            // group and work buffer, and shares the ancestors set.
                            PluginFactory parser = new PluginFactory(state, new PdfFormXObject(xObjectStream), this.markedContentId, this.LoadToolbar, this.workBuffer);
                            // While the form is parsed, its Parent entry points at the enclosing
                            // resource holder and scope.DisableDevice is the form stream, so
                            // resource lookups in its content go through the form. Both are
                            // restored right after ParseContent returns.
                            xObjectStream[PdfNames.Parent] = scope.DisableDevice;
                            PdfCosDictionary tmpReference = scope.DisableDevice;
                            scope.DisableDevice = xObjectStream;
                            parser.Context = scope;
                            parser.ParseContent(xObjectStream.DecodedStream, true, true, ancestors);
                            xObjectStream[PdfNames.Parent] = null;
                            scope.DisableDevice = tmpReference;

                            bool removed = ancestors.Remove(xObjectStream);

                            // With scope.CleanSolution set, the form's objects are wrapped in one
                            // form object; otherwise they are added straight to this list,
                            // flattening the form into the caller's output.
                            if (scope.CleanSolution)
                            {
                                // form (group) xObject
                                PdfPoint[] corners = null;
                                // These stay zero when BBox is missing, which gives a wrapper with
                                // null corners and zero size.
                                double minX = 0;
                                double minY = 0;
                                double maxX = 0;
                                double maxY = 0;
                                PdfCosArray boundingBoxArray = xObjectStream[PdfNames.BBox] as PdfCosArray;
                                if (boundingBoxArray != null)
                                {
                                    double[] values = boundingBoxArray.UnregisterSymbol();
                                    // Min and max normalise a BBox given in any corner order: [100
                                    // 50 0 0] gives min (0,0) and max (100,50), so a width of 100
                                    // and a height of 50.
                                    minX = Math.Min(values[0], values[2]);
                                    minY = Math.Min(values[1], values[3]);
                                    maxX = Math.Max(values[0], values[2]);
                                    maxY = Math.Max(values[1], values[3]);
                                    // The corners run counter-clockwise from the lower left and
                                    // are then mapped through the form-adjusted CTM.
                                    corners = new PdfPoint[] { new PdfPoint(minX, minY), new PdfPoint(maxX, minY), new PdfPoint(maxX, maxY), new PdfPoint(minX, maxY) };
                                    state.CTM.TransformPoints(corners);
                                }

                                // The wrapper gets its own list holding the nested parser's
                                // objects in drawing order.
                                List<PdfVisualObject> clippedVisualObjects = new List<PdfVisualObject>();

                                for (int i = 0; i < parser.FormatDatabase.Count; i++)
                                {
                                    clippedVisualObjects.Add(parser.FormatDatabase[i]);
                                }

                                PdfFormXObjectVisualObject formXObjectVisualObject = new PdfFormXObjectVisualObject(contentStreamContainer);
                                formXObjectVisualObject.FormXObjectID = xObjectName.Value;
                                formXObjectVisualObject.VisualObjects = new PdfVisualObjectCollection(clippedVisualObjects);
                                formXObjectVisualObject.CTM = new PdfMatrix(state.CTM);
                                formXObjectVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
                                formXObjectVisualObject.GraphicsState.FillAlpha = state.FillAlpha;
                                formXObjectVisualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
                                formXObjectVisualObject.GraphicsState.ClippingPath = state.CopyTreeNode;
                                formXObjectVisualObject.GraphicsState.FillOverprint = state.FillOverprint;
                                formXObjectVisualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
                                formXObjectVisualObject.GraphicsState.OverprintMode = state.OverprintMode;
                                formXObjectVisualObject.GraphicsState.DisconnectFile = state.EnableToolbox;
                                formXObjectVisualObject.FormXObjectCorners = corners;
                                formXObjectVisualObject.Width = maxX - minX;
                                formXObjectVisualObject.Height = maxY - minY;

                                // if Group present set transparency group for form
                                PdfCosDictionary groupDictionary = xObjectStream[PdfNames.Group] as PdfCosDictionary;
                                // A Group entry makes the wrapper carry a transparency group built
                                // by PdfGroupXObject.Register.
                                if (groupDictionary != null)
                                {
                                    formXObjectVisualObject.TransparencyGroup = PdfGroupXObject.Register(groupDictionary);
                                }

                                formXObjectVisualObject.MarkedContentIdentifier = this.markedContentId;
                                formXObjectVisualObject.OptionalContentGroup = this.LoadToolbar;
                                this.visualObjects.Add(formXObjectVisualObject);
                            }
                            else
                            {
                                // just copies all visual objects plus clips
                                for (int i = 0; i < parser.FormatDatabase.Count; i++)
                                {
                                    // The nested objects keep the MCID and group they were stamped
                                    // with inside the form.
                                    this.visualObjects.Add(parser.FormatDatabase[i]);
                                }
                            }
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.BeginImage)
                {
                    // BI: the inline image dictionary is read from the work buffer through
                    // firstLine.DisposeMethod before any size is taken from it.
                    PdfCosDictionary dictionary = firstLine.DisposeMethod(workBuffer, 0L, 0);
                    PdfVisualImage image = new PdfVisualImage();
                    // Inline images have no resource name, so ImageID is null.
                    image.ImageID = null;
                    PdfPoint[] corners = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
                    state.CTM.TransformPoints(corners);
                    image.ImageCorners = corners;
                    // The abbreviated key is tried first and the full name only when that yields
                    // 0, so either spelling works. If both are absent the size stays 0.
                    image.Width = dictionary.ChangeConnection(PdfAbbreviations.Width, 0);
                    if (image.Width == 0)
                    {
                        image.Width = dictionary.ChangeConnection(PdfNames.Width, 0);
                    }

                    image.Height = dictionary.ChangeConnection(PdfAbbreviations.Height, 0);
                    if (image.Height == 0)
                    {
                        image.Height = dictionary.ChangeConnection(PdfNames.Height, 0);
                    }

                    // Same DPI rule as for image XObjects: pixels times 72 divided by the
                    // displayed size.
                    if (image.DisplayWidth != 0)
                    {
                        image.DpiX = (image.Width * 72) / image.DisplayWidth;
                    }

                    if (image.DisplayHeight != 0)
                    {
                        image.DpiY = (image.Height * 72) / image.DisplayHeight;
                    }

                    // The data is handled against a container built from the current resource
                    // dictionary, with the same NavigatePage flag. A null result leaves the
                    // stream, color space and bits per component at their defaults.
                    PdfVisualImage result = this.HandleInlineImage(new PdfContentStreamContainer(scope.DisableDevice as PdfCosDictionaryContainer), dictionary, scope.NavigatePage, null);
                    if (result != null)
                    {
                        image.ImageStream = result.ImageStream;
                        image.ColorSpace = result.ColorSpace;
                        image.BitsPerComponent = result.BitsPerComponent;
                    }

                    PdfImageVisualObject imageVisualObject = new PdfImageVisualObject(image, contentStreamContainer);
                    imageVisualObject.CTM = new PdfMatrix(state.CTM);
                    imageVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
                    imageVisualObject.GraphicsState.ClippingPath = state.CopyTreeNode;
                    imageVisualObject.GraphicsState.FillAlpha = state.FillAlpha;
                    imageVisualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
                    imageVisualObject.GraphicsState.FillOverprint = state.FillOverprint;
                    imageVisualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
                    imageVisualObject.GraphicsState.OverprintMode = state.OverprintMode;
                    imageVisualObject.GraphicsState.DisconnectFile = state.EnableToolbox;
                    imageVisualObject.MarkedContentIdentifier = this.markedContentId;
                    imageVisualObject.OptionalContentGroup = this.LoadToolbar;
                    this.visualObjects.Add(imageVisualObject);
                }
                else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
                {
                    // CS and cs resolve named color spaces against the current resource
                    // dictionary.
                    this.HandleSetStrokeColorSpace(state, scope.DisableDevice, objectOperands[0] as PdfCosName);
                }
                else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
                {
                    this.HandleSetFillColorSpace(state, scope.DisableDevice, objectOperands[0] as PdfCosName);
                }
                else if (op == PdfContentStreamOperatorType.SetStrokeColor)
                {
                    this.HandleSetStrokeColor(state, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
                {
                    // pattern
                    this.HandleSetStrokeColor(state, doubleOperands);
                    // SCN applies the components first. When a name operand is present and the
                    // stroke space is Pattern, the named pattern then replaces the color space.
                    if (objectOperands.Count > 0)
                    {
                        if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            PdfPattern associatePattern = null;
                            // A name missing from the Pattern resources still installs a pattern
                            // color space, built with a null pattern.
                            PdfCosName patternName = objectOperands[0] as PdfCosName;
                            PdfCosDictionary patternReference = PdfContentStreamContainer.InsertEmulator(scope.DisableDevice, PdfNames.Pattern, patternName) as PdfCosDictionary;
                            if (patternReference != null)
                            {
                                associatePattern = PdfPattern.DeployDatabase(patternReference);
                            }

                            // The pattern name is kept both on the state and on the new color
                            // space.
                            state.StrokePatternColorID = patternName.Value;
                            state.StrokeColorSpace = new PdfPatternColorSpace(associatePattern);
                            state.StrokeColorSpace.ExitActivity = patternName.Value;
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.SetFillColor)
                {
                    this.HandleSetFillColor(state, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetFillColorN)
                {
                    // pattern
                    this.HandleSetFillColor(state, doubleOperands);
                    // Same handling as SCN above, applied to the fill color and fill color space.
                    if (objectOperands.Count > 0)
                    {
                        if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            PdfPattern patternItem = null;
                            PdfCosName patternName = objectOperands[0] as PdfCosName;
                            PdfCosDictionary patternReference = PdfContentStreamContainer.InsertEmulator(scope.DisableDevice, PdfNames.Pattern, patternName) as PdfCosDictionary;
                            if (patternReference != null)
                            {
                                patternItem = PdfPattern.DeployDatabase(patternReference);
                            }

                            state.FillPatternColorID = patternName.Value;
                            state.FillColorSpace = new PdfPatternColorSpace(patternItem);
                            state.FillColorSpace.ExitActivity = patternName.Value;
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
                    // sh
                    if (objectOperands.Count > 0)
                    {
                        // sh paints a shading directly, so it becomes its own visual object
                        // without touching the pending path. A name that is not found among the
                        // Shading resources produces nothing.
                        PdfCosName shadingName = objectOperands[0] as PdfCosName;
                        PdfCosDictionaryContainer shadingReference = PdfContentStreamContainer.InsertEmulator(scope.DisableDevice, PdfNames.Shading, shadingName) as PdfCosDictionaryContainer;
                        if (shadingReference != null)
                        {
                            PdfShading shading = PdfShading.DisposeMethod(shadingReference);
                            PdfShadingVisualObject shadingVisualObject = new PdfShadingVisualObject(contentStreamContainer);
                            shadingVisualObject.Shading = shading;
                            shadingVisualObject.ShadingID = shadingName.Value;
                            shadingVisualObject.CTM = new PdfMatrix(state.CTM);
                            shadingVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
                            shadingVisualObject.GraphicsState.ClippingPath = state.CopyTreeNode;
                            shadingVisualObject.GraphicsState.FillAlpha = state.FillAlpha;
                            shadingVisualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
                            shadingVisualObject.GraphicsState.FillOverprint = state.FillOverprint;
                            shadingVisualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
                            shadingVisualObject.GraphicsState.OverprintMode = state.OverprintMode;
                            shadingVisualObject.GraphicsState.DisconnectFile = state.EnableToolbox;
                            shadingVisualObject.MarkedContentIdentifier = this.markedContentId;
                            shadingVisualObject.OptionalContentGroup = this.LoadToolbar;
                            this.visualObjects.Add(shadingVisualObject);
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.BeginText)
                {
                    // Text-state operators update the state through base-class helpers and are not
                    // forwarded; the text parser is given the state only for BDC, Tf and the show
                    // operators.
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
                    // Tf goes to the text parser after GenerateEditor hands it the current state,
                    // the same order used for the show operators.
                    this.textParser.GenerateEditor(state);
                    this.textParser.HandleOperator(op, doubleOperands, objectOperands, ancestors);
                }
                else if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowText2 || op == PdfContentStreamOperatorType.ShowText3 || op == PdfContentStreamOperatorType.ShowText4)
                {
                    // Show operators make the text parser fill ConnectEditor with items. Each item
                    // becomes a text object stamped with the current CTM, text matrix, text state,
                    // font, clip and marked-content data.
                    this.textParser.GenerateEditor(state);
                    this.textParser.HandleOperator(op, doubleOperands, objectOperands, ancestors);
                    for (int i = 0; i < this.textParser.ConnectEditor.Count; i++)
                    {
                        PdfTextVisualObject textVisualObject = new PdfTextVisualObject(this.textParser.ConnectEditor[i], contentStreamContainer);
                        textVisualObject.RenderingMode = state.TextRenderingMode;
                        textVisualObject.CTM = new PdfMatrix(state.CTM);
                        textVisualObject.TextMatrix = new PdfMatrix(state.Tm);
                        textVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
                        textVisualObject.GraphicsState.ClippingPath = state.CopyTreeNode;
                        textVisualObject.GraphicsState.FillAlpha = state.FillAlpha;
                        textVisualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
                        textVisualObject.GraphicsState.FillOverprint = state.FillOverprint;
                        textVisualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
                        textVisualObject.GraphicsState.OverprintMode = state.OverprintMode;
                        textVisualObject.GraphicsState.DisconnectFile = state.EnableToolbox;
                        textVisualObject.CharacterSpacing = state.CharacterSpacing;
                        textVisualObject.WordSpacing = state.WordSpacing;
                        textVisualObject.HorizontalScaling = state.HorizontalScaling;
                        textVisualObject.TextLeading = state.TextLeading;
                        textVisualObject.TextRise = state.TextRise;
                        textVisualObject.Enable = state.FontDictionary;
                        textVisualObject.ReduceResource = state.FontDictionaryID;
                        textVisualObject.MarkedContentIdentifier = this.markedContentId;
                        textVisualObject.OptionalContentGroup = this.LoadToolbar;
                        this.visualObjects.Add(textVisualObject);
                    }

                    // Emptied after copying, so the next show operator starts from an empty list.
                    this.textParser.ConnectEditor.Clear();
                }
            }
        }

        /// <summary>
        /// Applies line related graphics state to specified path visual object.
        /// </summary>
        /// <param name="state">Graphics state to apply.</param>
        /// <param name="path">Path visual object to modify.</param>
        private void ApplyPen(PdfGraphicsState state, PdfPathVisualObject path)
        {
            // A Pattern stroke space makes the color a pattern color and the pen a PdfPatternPen;
            // the cast yields null if NavigateLine returns anything else. Any other space gives a
            // plain PdfPen. Both use the state's line width.
            if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                path.Pen = new PdfPatternPen(state.StrokeColorSpace.NavigateLine(state.StrokeColor) as PdfPatternColor, state.LineWidth);
            }
            else
            {
                path.Pen = new PdfPen(state.StrokeColorSpace.NavigateLine(state.StrokeColor), state.LineWidth);
            }

            // Cap, join, dash array and phase are copied from the state onto whichever pen was
            // built.
            path.Pen.LineCap = state.LineCap;
            path.Pen.LineJoin = state.LineJoin;
            path.Pen.DashPattern = state.DashPattern;
            path.Pen.DashOffset = state.DashPhase;
        }

        /// <summary>
        /// Transforms path according to CTM.
        /// </summary>
        /// <param name="state">Graphics state to use.</param>
        /// <returns>Transformed path.</returns>
        private List<PdfPathItem> TransformPath(PdfGraphicsState state)
        {
            // Builds new items from the pending ones and maps every point through the CTM current
            // when the painting operator runs, so the output is in page space. Example: with a CTM
            // of 2 0 0 2 0 0, a LineTo at (5,3) becomes (10,6). Items without points, such as
            // close items, pass through with no transformation.
            List<PdfPathItem> path = new List<PdfPathItem>();
            for (int i = 0; i < this.path.Count; i++)
            {
                PdfPathItem pathItem = new PdfPathItem(this.path[i]);
                if (pathItem.Points != null)
                {
                    for (int j = 0; j < pathItem.Points.Length; j++)
                    {
                        pathItem.Points[j] = state.CTM.TransformPoint(pathItem.Points[j]);
                    }
                }

                path.Add(pathItem);
            }

            return path;
        }

        /// <summary>
        /// Stroke existing path.
        /// </summary>
        /// <param name="state">Current graphics state to use.</param>
        private void StrokePath(PdfGraphicsState state)
        {
            // Stroke output carries the transformed path and a pen from ApplyPen, but no brush.
            // The pending path is then replaced with an empty list so the next path starts fresh.
            List<PdfPathItem> path = this.TransformPath(state);
            PdfPathVisualObject pathObject = new PdfPathVisualObject(contentStreamContainer);
            pathObject.PathItems = new PdfPathItemCollection(path);
            this.ApplyPen(state, pathObject);
            pathObject.CTM = new PdfMatrix(state.CTM);
            pathObject.GraphicsState = new PdfVisualObjectGraphicsState();
            pathObject.GraphicsState.ClippingPath = state.CopyTreeNode;
            pathObject.GraphicsState.FillAlpha = state.FillAlpha;
            pathObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
            pathObject.GraphicsState.FillOverprint = state.FillOverprint;
            pathObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
            pathObject.GraphicsState.OverprintMode = state.OverprintMode;
            pathObject.GraphicsState.DisconnectFile = state.EnableToolbox;
            pathObject.MarkedContentIdentifier = this.markedContentId;
            pathObject.OptionalContentGroup = this.LoadToolbar;
            this.visualObjects.Add(pathObject);
            this.path = new List<PdfPathItem>();
        }

        /// <summary>
        /// Fill existing path.
        /// </summary>
        /// <param name="state">Current graphics state to use.</param>
        /// <param name="op">Current PDF operator.</param>
        private void FillPath(PdfGraphicsState state, PdfContentStreamOperatorType op)
        {
            List<PdfPathItem> path = this.TransformPath(state);
            PdfPathVisualObject pathObject = new PdfPathVisualObject(contentStreamContainer);
            pathObject.PathItems = new PdfPathItemCollection(path);
            // Only f* selects even-odd; both nonzero fill operators map to NonZero.
            pathObject.FillMode = (op == PdfContentStreamOperatorType.FillOddEven) ? PdfFillMode.EvenOdd : PdfFillMode.NonZero;
            if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                // Uses the same pattern-or-plain choice as ApplyPen, applied to the fill color to
                // build the brush.
                pathObject.Brush = new PdfPatternBrush(state.FillColorSpace.NavigateLine(state.FillColor) as PdfPatternColor);
            }
            else
            {
                pathObject.Brush = new PdfBrush(state.FillColorSpace.NavigateLine(state.FillColor));
            }

            pathObject.CTM = new PdfMatrix(state.CTM);
            pathObject.GraphicsState = new PdfVisualObjectGraphicsState();
            pathObject.GraphicsState.ClippingPath = state.CopyTreeNode;
            pathObject.GraphicsState.FillAlpha = state.FillAlpha;
            pathObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
            pathObject.GraphicsState.FillOverprint = state.FillOverprint;
            pathObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
            pathObject.GraphicsState.OverprintMode = state.OverprintMode;
            pathObject.GraphicsState.DisconnectFile = state.EnableToolbox;
            pathObject.MarkedContentIdentifier = this.markedContentId;
            pathObject.OptionalContentGroup = this.LoadToolbar;
            this.visualObjects.Add(pathObject);
            this.path = new List<PdfPathItem>();
        }

        /// <summary>
        /// Fill and stroke existing path.
        /// </summary>
        /// <param name="state">Current graphics state to use.</param>
        /// <param name="op">Current PDF operator.</param>
        private void FillAndStrokePath(PdfGraphicsState state, PdfContentStreamOperatorType op)
        {
            List<PdfPathItem> path = this.TransformPath(state);
            PdfPathVisualObject pathObject = new PdfPathVisualObject(contentStreamContainer);
            pathObject.PathItems = new PdfPathItemCollection(path);
            // B* and b* use even-odd, while B and b use nonzero. The pen is applied before the
            // brush.
            pathObject.FillMode = (op == PdfContentStreamOperatorType.FillEvenOddStroke || op == PdfContentStreamOperatorType.CloseFillEvenOddStroke) ? PdfFillMode.EvenOdd : PdfFillMode.NonZero;
            this.ApplyPen(state, pathObject);
            if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                pathObject.Brush = new PdfPatternBrush(state.FillColorSpace.NavigateLine(state.FillColor) as PdfPatternColor);
            }
            else
            {
                pathObject.Brush = new PdfBrush(state.FillColorSpace.NavigateLine(state.FillColor));
            }

            pathObject.CTM = new PdfMatrix(state.CTM);
            pathObject.GraphicsState = new PdfVisualObjectGraphicsState();
            pathObject.GraphicsState.ClippingPath = state.CopyTreeNode;
            pathObject.GraphicsState.FillAlpha = state.FillAlpha;
            pathObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
            pathObject.GraphicsState.FillOverprint = state.FillOverprint;
            pathObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
            pathObject.GraphicsState.OverprintMode = state.OverprintMode;
            pathObject.GraphicsState.DisconnectFile = state.EnableToolbox;
            pathObject.MarkedContentIdentifier = this.markedContentId;
            pathObject.OptionalContentGroup = this.LoadToolbar;
            this.visualObjects.Add(pathObject);
            this.path = new List<PdfPathItem>();
        }

        /// <summary>
        /// Clip existing path.
        /// </summary>
        /// <param name="state">Current graphics state to use.</param>
        /// <param name="op">Current PDF operator.</param>
        private void ClipPath(PdfGraphicsState state, PdfContentStreamOperatorType op)
        {
            List<PdfPathItem> path = this.TransformPath(state);
            PdfPathVisualObject pathObject = new PdfPathVisualObject(contentStreamContainer);
            pathObject.PathItems = new PdfPathItemCollection(path);
            // W* selects even-odd and W selects nonzero.
            pathObject.FillMode = (op == PdfContentStreamOperatorType.SetClipEvenOdd) ? PdfFillMode.EvenOdd : PdfFillMode.NonZero;
            // The pending path is not cleared, so the operator that follows the clip (n, f, S and
            // so on) still sees the same path.
            pathObject.IsClippingPath = true;
            pathObject.CTM = new PdfMatrix(state.CTM);
            pathObject.GraphicsState = new PdfVisualObjectGraphicsState();
            // The new clip records the previous clip as its own ClippingPath and then becomes the
            // state's clip, so clips chain back through earlier ones. Objects emitted afterwards,
            // including a fill by the operator right after W, record this new clip.
            pathObject.GraphicsState.ClippingPath = state.CopyTreeNode;
            pathObject.GraphicsState.FillAlpha = state.FillAlpha;
            pathObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
            pathObject.GraphicsState.FillOverprint = state.FillOverprint;
            pathObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
            pathObject.GraphicsState.OverprintMode = state.OverprintMode;
            pathObject.GraphicsState.DisconnectFile = state.EnableToolbox;
            pathObject.MarkedContentIdentifier = this.markedContentId;
            pathObject.OptionalContentGroup = this.LoadToolbar;
            this.visualObjects.Add(pathObject);
            state.CopyTreeNode = pathObject;
        }

        /// <summary>
        /// Ends path (removes it).
        /// </summary>
        /// <param name="state">Current graphics state to use.</param>
        private void EndCurrentPath(PdfGraphicsState state)
        {
            // n with no pending path emits nothing.
            if (this.path.Count == 0)
            {
                return;
            }

            PdfPathVisualObject pathObject;
            // After W n the last emitted object is the clipping path, so the pending path is
            // discarded rather than emitted a second time. The check looks only at the most recent
            // object, so it also applies when that clip came from an earlier path.
            if (this.visualObjects.Count > 0)
            {
                pathObject = this.visualObjects[this.visualObjects.Count - 1] as PdfPathVisualObject;
                if (pathObject != null)
                {
                    if (pathObject.IsClippingPath)
                    {
                        this.path = new List<PdfPathItem>();
                        return;
                    }
                }
            }

            // Otherwise the path is emitted with neither pen nor brush, which keeps its geometry
            // in the output.
            List<PdfPathItem> path = this.TransformPath(state);
            pathObject = new PdfPathVisualObject(contentStreamContainer);
            pathObject.PathItems = new PdfPathItemCollection(path);
            pathObject.CTM = new PdfMatrix(state.CTM);
            pathObject.GraphicsState = new PdfVisualObjectGraphicsState();
            pathObject.GraphicsState.ClippingPath = state.CopyTreeNode;
            pathObject.GraphicsState.FillAlpha = state.FillAlpha;
            pathObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
            pathObject.GraphicsState.FillOverprint = state.FillOverprint;
            pathObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
            pathObject.GraphicsState.OverprintMode = state.OverprintMode;
            pathObject.GraphicsState.DisconnectFile = state.EnableToolbox;
            pathObject.MarkedContentIdentifier = this.markedContentId;
            pathObject.OptionalContentGroup = this.LoadToolbar;
            this.visualObjects.Add(pathObject);
            this.path = new List<PdfPathItem>();
        }
    }
}
