/*
 * Turns the operators of a PDF content stream into a list of visual objects: paths, images,
 * shadings, text runs and form groups. Each object gets a copy of the current transform, alpha and
 * overprint values, clipping path, marked-content id and optional-content group. HandleOperator
 * overrides the PdfContentParser hook and receives one operator at a time. It updates the
 * inherited graphicsState stack, collects path segments until a painting or clipping operator
 * turns them into an object, and passes text operators to a RegistryContext whose output it wraps.
 * Form XObjects are parsed by a nested DatabaseInfo that shares the activeForms list and sees the
 * form's resources. Callers read the results through LoadCommand.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.OptionalContent;
using MivaFen.Graphics.Operators;
using MivaFen.Content;
using MivaFen.Imaging;
using MivaFen.Utilities;
using MivaFen.Common;
using MivaFen.FormFilling;

#endregion

namespace MivaFen.Mono
{
    /// <summary>
    /// Keeps three pieces of state across operator calls: pending path segments in pathItems, a
    /// marked-content id with a nesting depth, and a stack of optional-content groups. Each emitted
    /// object takes its values from these fields at the moment it is created.
    /// </summary>
    internal class DatabaseInfo : PdfContentParser
    {
        #region Internal Constructors

        /// <summary>
        /// Starts with a new PdfGraphicsState and a null optional-content group. These are the
        /// defaults for top-level parsing, where no form matrix or enclosing group applies.
        /// </summary>
        internal DatabaseInfo(PdfContentStreamContainer container, int mcid,
            byte[] buffer)
            : this(new PdfGraphicsState(), container, mcid, null, buffer)
        {
        }

        /// <summary>
        /// Used directly when a form XObject is parsed. The form gets the caller's state, so it
        /// inherits the CTM, and the caller's group, so its objects keep the enclosing optional
        /// content.
        /// </summary>
        internal DatabaseInfo(PdfGraphicsState state, PdfContentStreamContainer container, int mcid,
            PdfOptionalContentBase optionalContent, byte[] buffer)
            : base(container, state, buffer)
        {
            visualObjects = new List<PdfVisualObject>();
            // The text parser gets the same container, state, mcid and buffer. Text operators are
            // passed to it, and it produces the items that become text objects.
            textParser = new RegistryContext(container, state, mcid, buffer);
            pathItems = new List<PdfPathItem>();
            // The id passed in applies until the first EndMarkedContent that finds the depth at
            // zero. That operator resets the id to -1.
            markedContentId = mcid;
            markedContentDepth = 0;
            optionalContentStack = new Stack<PdfOptionalContentBase>();
            // The stack starts with one entry, which may be null. PrintConnection therefore reads
            // the enclosing group even before any marked-content operator has run.
            optionalContentStack.Push(optionalContent);
            // A new parser starts with an empty list. When a form is parsed, this list is replaced
            // by the parent's list, so a single list tracks the whole chain of nested forms.
            activeForms = new List<PdfCosStream>();
        }

        #endregion

        #region Internal Properties

        /// <summary>
        /// Returns the optional-content group on top of the stack. Every emitted object stores it
        /// as its OptionalContentGroup. It is null when the stack is empty or when the top entry is
        /// null.
        /// </summary>
        internal PdfOptionalContentBase PrintConnection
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

        #endregion

        #region Internal Properties

        /// <summary>
        /// Returns the live list of objects emitted so far, not a copy. The form handling below
        /// reads a nested parser's results through this property.
        /// </summary>
        internal List<PdfVisualObject> LoadCommand
        {
            get{return visualObjects;}
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Dispatches on the operator type. Most branches update the top graphics state or
        /// pathItems and return. Painting, image, shading and text operators add one or more
        /// entries to visualObjects. Operators not matched fall through and change nothing.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands,
            List<PdfCosObject> objectOperands)
        {
            // The context is read again on each call because form parsing changes
            // site.RebuildDeployment for the nested parser. The text parser must see the same
            // site.
            EmulatorSite site = context as EmulatorSite;
            textParser.Context = site;
            // The top of the stack is read once here. Each branch works on this object, except the
            // form branch, which may replace the local variable with a new state.
            PdfGraphicsState state = graphicsState.Peek();
            // Handles a marked-content block that has a property list. It may adopt an MCID, pick
            // an optional-content group, and always pushes one stack entry, which the matching
            // EndMarkedContent pops.
            if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // A group is only picked when the tag operand is the name "OC". Otherwise the
                // enclosing group is pushed again, so nesting stays balanced.
                bool isOptionalContent = false;
                PdfOptionalContentBase optionalContent = PrintConnection;
                if (objectOperands.Count > 0)
                {
                    PdfCosName tag = objectOperands[0] as PdfCosName;
                    isOptionalContent = tag != null && tag.Value == "OC";
                }

                if (objectOperands.Count > 1)
                {
                    PdfCosDictionary properties = objectOperands[1] as PdfCosDictionary;
                    if (properties != null)
                    {
                        // -1 is the sentinel for "no MCID in the dictionary", the same value the
                        // field uses when no id is active.
                        int mcid = properties.FormatToolbar(PdfNames.MCID, -1);
                        // An MCID is adopted only when none is active. An inner block therefore
                        // never overrides the id of an outer block; its objects keep the outer id.
                        if (mcid != -1 && markedContentId == -1)
                        {
                            markedContentId = mcid;
                        }
                    }

                    // The second operand can also be a name that refers to an optional-content
                    // group. It is resolved through the container only when the tag was "OC".
                    PdfCosName propertiesName = objectOperands[1] as PdfCosName;
                    if (propertiesName != null & isOptionalContent)
                    {
                        string ocgName = propertiesName.Value;
                        optionalContent = contentStreamContainer.ToggleView(ocgName);
                    }
                }

                // Depth counts nested blocks only while an id is active. For example, starting
                // from -1: a block with MCID 5 sets the id to 5 and the depth to 1;
                // BeginMarkedContent raises it to 2; the first EndMarkedContent lowers it to 1;
                // the second lowers it to 0 and the id returns to -1.
                if (markedContentId != -1)
                {
                    markedContentDepth += 1;
                }

                optionalContentStack.Push(optionalContent);
                // The text parser is given the current state before it receives the operator, so
                // its own marked-content handling works from the same values.
                textParser.DisconnectTeltanex(state);
                textParser.HandleOperator(op, doubleOperands, objectOperands);
                return;
            }

            // A block without properties cannot carry an MCID. It only deepens an active block,
            // and it pushes the current group again so that its EndMarkedContent pops a matching
            // entry.
            if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                if (markedContentDepth > 0)
                {
                    markedContentDepth += 1;
                }

                optionalContentStack.Push(PrintConnection);
                return;
            }

            // Closes the most recent block by undoing the depth increment and popping the group
            // that block pushed.
            if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                if (markedContentDepth > 0)
                {
                    markedContentDepth -= 1;
                }

                // When the depth reaches zero, the id is cleared, so content after the outermost
                // block gets -1. This also clears an id passed to the constructor if no block
                // raised the depth.
                if (markedContentDepth == 0)
                {
                    markedContentId = -1;
                }

                // The count check means an extra EndMarkedContent on an empty stack is ignored
                // instead of throwing.
                if (optionalContentStack.Count > 0)
                {
                    optionalContentStack.Pop();
                }

                return;
            }

            // Pushes a new state filled from the current one. Later changes then affect only the
            // copy, and RestoreGraphicsState brings back the earlier object. This includes a
            // clipping path set in between.
            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                PdfGraphicsState newState = new PdfGraphicsState();
                newState.UpdateFromGraphicsState(state);
                graphicsState.Push(newState);
                return;
            }

            if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                graphicsState.Pop();
                return;
            }

            // Applies an ExtGState resource to the current state. The name is stored on the state
            // first, even if the dictionary cannot be found.
            if (op == PdfContentStreamOperatorType.SetGraphicsState)
            {
                PdfCosName gsName = objectOperands[0] as PdfCosName;
                state.ClearEditor = gsName.Value;
                // The resource is looked up in the site's current RebuildDeployment. Inside a
                // form, that is the form stream set up by the Form branch.
                PdfCosDictionary extGState =
                    PdfContentStreamContainer.DetachBuilder((context as EmulatorSite).RebuildDeployment, PdfNames.ExtGState, gsName) as
                        PdfCosDictionary;
                if (extGState != null)
                {
                    // Each entry falls back to the current value, so a key missing from the
                    // dictionary leaves that setting unchanged. Only the keys listed here are
                    // read.
                    state.LineWidth = extGState.GetKeyValueAsNumber(PdfNames.LW, state.LineWidth);
                    state.LineCap = (PdfLineCap) (int) extGState.GetKeyValueAsNumber(PdfNames.LC, (int) state.LineCap);
                    state.LineJoin = (PdfLineJoin) (int) extGState.GetKeyValueAsNumber(PdfNames.LJ, (int) state.LineJoin);
                    state.MiterLimit = extGState.GetKeyValueAsNumber(PdfNames.ML, state.MiterLimit);
                    state.FillAlpha = extGState.GetKeyValueAsNumber(PdfNames.ca, state.FillAlpha);
                    state.StrokeAlpha = extGState.GetKeyValueAsNumber(PdfNames.CA, state.StrokeAlpha);
                    state.FillOverprint = extGState.GetKeyValueAsBool(PdfNames.op, state.FillOverprint);
                    state.StrokeOverprint = extGState.GetKeyValueAsBool(PdfNames.OP, state.StrokeOverprint);
                    state.OverprintMode = extGState.FormatToolbar(PdfNames.OPM, state.OverprintMode);
                    try
                    {
                        // The first character of the string is dropped before a case-insensitive
                        // parse. If the string is too short or names no PdfBlendMode member, the
                        // exception is swallowed and the blend mode stays as it was.
                        string blendMode = extGState.GetKeyValueAsString(PdfNames.BM, "Normal");
                        state.BlendMode = (PdfBlendMode) Enum.Parse(typeof (PdfBlendMode), blendMode.Substring(1), true);
                    }
                    catch
                    {
                    }
                }
            }
            else
            {
                // All operators from here on are ignored if SetGraphicsState was handled above,
                // because that branch falls out of the method without a return.
                if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
                {
                    HandleConcatenateMatrix(state, doubleOperands);
                    return;
                }

                if (op == PdfContentStreamOperatorType.SetLineWidth)
                {
                    HandleSetLineWidth(state, doubleOperands);
                    return;
                }

                if (op == PdfContentStreamOperatorType.SetLineCap)
                {
                    HandleSetLineCap(state, doubleOperands);
                    return;
                }

                if (op == PdfContentStreamOperatorType.SetLineJoin)
                {
                    HandleSetLineJoin(state, doubleOperands);
                    return;
                }

                if (op == PdfContentStreamOperatorType.SetLineDashPattern)
                {
                    HandleSetLineDashPattern(state, doubleOperands, objectOperands);
                    return;
                }

                // Path operators only record segments in untransformed user-space coordinates. The
                // CTM is applied later, when a painting or clipping operator calls
                // TransformPathItems.
                if (op == PdfContentStreamOperatorType.MoveTo || op == PdfContentStreamOperatorType.LineTo)
                {
                    PdfPathItem lineItem = new PdfPathItem(op == PdfContentStreamOperatorType.MoveTo ? PdfPathItemType.MoveTo : PdfPathItemType.LineTo);
                    // The coordinates are read from indexes 1 and 2 of doubleOperands. The other
                    // path branches use the same convention.
                    lineItem.Points = new PdfPoint[] {new PdfPoint(doubleOperands[1], doubleOperands[2])};
                    pathItems.Add(lineItem);
                    return;
                }

                // Stores all three points: two control points and the end point.
                if (op == PdfContentStreamOperatorType.CCurveTo)
                {
                    PdfPathItem curveItem = new PdfPathItem(PdfPathItemType.CCurveTo);
                    curveItem.Points = new PdfPoint[]
                    {
                        new PdfPoint(doubleOperands[1], doubleOperands[2]),
                        new PdfPoint(doubleOperands[3], doubleOperands[4]),
                        new PdfPoint(doubleOperands[5], doubleOperands[6])
                    };
                    pathItems.Add(curveItem);
                    return;
                }

                // These short curve forms have only two points, so the item type is kept to show
                // which control point is implied.
                if (op == PdfContentStreamOperatorType.VCurveTo || op == PdfContentStreamOperatorType.YCurveTo)
                {
                    PdfPathItem shortCurveItem =
                        new PdfPathItem(op == PdfContentStreamOperatorType.VCurveTo
                            ? PdfPathItemType.VCurveTo
                            : PdfPathItemType.YCurveTo);
                    shortCurveItem.Points = new PdfPoint[]
                    {
                        new PdfPoint(doubleOperands[1], doubleOperands[2]),
                        new PdfPoint(doubleOperands[3], doubleOperands[4])
                    };
                    pathItems.Add(shortCurveItem);
                    return;
                }

                // Stores the rectangle as two corners, not as an origin and a size. For example,
                // x=10, y=20, width 30 and height 40 give points (10,20) and (40,60).
                if (op == PdfContentStreamOperatorType.Rectangle)
                {
                    PdfPathItem rectangleItem = new PdfPathItem(PdfPathItemType.Rectangle);
                    rectangleItem.Points = new PdfPoint[]
                    {
                        new PdfPoint(doubleOperands[1], doubleOperands[2]),
                        new PdfPoint(doubleOperands[1] + doubleOperands[3], doubleOperands[2] + doubleOperands[4])
                    };
                    pathItems.Add(rectangleItem);
                    return;
                }

                // Closing a subpath adds an item with no points. TransformPathItems passes such
                // items through unchanged.
                if (op == PdfContentStreamOperatorType.CloseSubpath)
                {
                    PdfPathItem closeItem = new PdfPathItem(PdfPathItemType.CloseSubpath);
                    pathItems.Add(closeItem);
                    return;
                }

                if (op == PdfContentStreamOperatorType.Stroke)
                {
                    AddStrokePath(state);
                    return;
                }

                // Closes the subpath before stroking, so the stroke outline includes the closing
                // segment.
                if (op == PdfContentStreamOperatorType.CloseStroke)
                {
                    PdfPathItem closeStrokeItem = new PdfPathItem(PdfPathItemType.CloseSubpath);
                    pathItems.Add(closeStrokeItem);
                    AddStrokePath(state);
                    return;
                }

                // All three fill operators go to AddFillPath, which picks odd-even only for
                // FillOddEven.
                if (op == PdfContentStreamOperatorType.FillNonZero || op == PdfContentStreamOperatorType.FillNonZero2 ||
                    op == PdfContentStreamOperatorType.FillOddEven)
                {
                    AddFillPath(state, op);
                    return;
                }

                if (op == PdfContentStreamOperatorType.FillNonZeroStroke ||
                    op == PdfContentStreamOperatorType.FillEvenOddStroke)
                {
                    AddFillStrokePath(state, op);
                    return;
                }

                // The closing variants add a CloseSubpath item and then reuse the fill-and-stroke
                // path. AddFillStrokePath checks both even-odd operator types.
                if (op == PdfContentStreamOperatorType.CloseFillNonZeroStroke ||
                    op == PdfContentStreamOperatorType.CloseFillEvenOddStroke)
                {
                    PdfPathItem closeFillItem = new PdfPathItem(PdfPathItemType.CloseSubpath);
                    pathItems.Add(closeFillItem);
                    AddFillStrokePath(state, op);
                    return;
                }

                if (op == PdfContentStreamOperatorType.EndPath)
                {
                    AddEndPath(state);
                    return;
                }

                // Records a clip and also adds it to visualObjects. The segments are kept for the
                // painting or EndPath operator that normally follows the clip.
                if (op == PdfContentStreamOperatorType.SetClipNonZero || op == PdfContentStreamOperatorType.SetClipEvenOdd)
                {
                    AddClippingPath(state, op);
                    return;
                }

                // If the XObject is not found as a stream, or its subtype is neither Image nor
                // Form, the method falls through and nothing is emitted.
                if (op == PdfContentStreamOperatorType.DisplayXObject)
                {
                    PdfCosName xObjectName = objectOperands[0] as PdfCosName;
                    PdfCosStream xObjectStream =
                        PdfContentStreamContainer.DetachBuilder(site.RebuildDeployment, PdfNames.XObject, xObjectName) as PdfCosStream;
                    if (xObjectStream != null)
                    {
                        // An empty default is given for Subtype, so a stream without that key
                        // matches neither branch.
                        string subtype = xObjectStream.SearchOutline("Subtype", "");
                        if (subtype == "Image")
                        {
                            // Decodes the pixel data only when the site's ReduceMethod flag is
                            // set. Otherwise an empty PdfVisualImage carries only the metadata
                            // filled in below.
                            PdfVisualImage image = site.ReduceMethod
                                ? PdfImageDecoder.Decode(xObjectStream, false, true, false, null)
                                : new PdfVisualImage();
                            image.CosStream = xObjectStream;
                            image.ImageID = xObjectName.Value;
                            // An image occupies the unit square in its own space. Mapping the four
                            // corners through the CTM gives its placed outline on the page.
                            PdfPoint[] imageCorners = new PdfPoint[]
                            {
                                new PdfPoint(0, 0),
                                new PdfPoint(1, 0),
                                new PdfPoint(1, 1),
                                new PdfPoint(0, 1)
                            };
                            state.CTM.TransformPoints(imageCorners);
                            image.ImageCorners = imageCorners;
                            image.Width = xObjectStream.FormatToolbar(PdfNames.Width, 0);
                            image.Height = xObjectStream.FormatToolbar(PdfNames.Height, 0);
                            // DPI uses 72 units per inch. A 600-pixel-wide image whose
                            // DisplayWidth is 144 gives DpiX 600*72/144 = 300. A zero display size
                            // leaves the DPI unset so there is no division by zero.
                            if (image.DisplayWidth != 0)
                            {
                                image.DpiX = (image.Width*72)/image.DisplayWidth;
                            }

                            if (image.DisplayHeight != 0)
                            {
                                image.DpiY = (image.Height*72)/image.DisplayHeight;
                            }

                            image.BitsPerComponent = xObjectStream.FormatToolbar(PdfNames.BitsPerComponent, 0);
                            // The color space is set only when the stream has one. Otherwise the
                            // image keeps its default.
                            if (xObjectStream[PdfNames.ColorSpace] != null)
                            {
                                image.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(xObjectStream[PdfNames.ColorSpace]);
                            }

                            PdfVisualObject imageObject = new PdfImageVisualObject(image, contentStreamContainer);
                            // The object gets a new matrix built from the CTM, so later cm
                            // operators on the live state do not move images already emitted.
                            imageObject.CTM = new PdfMatrix(state.CTM);
                            imageObject.GraphicsState = new PdfVisualObjectGraphicsState();
                            // ClippingPath is the clip object recorded by the most recent clip
                            // operator in this state, or whatever the state was created with.
                            imageObject.GraphicsState.ClippingPath = state.SearchCommand;
                            imageObject.GraphicsState.FillAlpha = state.FillAlpha;
                            imageObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
                            imageObject.GraphicsState.FillOverprint = state.FillOverprint;
                            imageObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
                            imageObject.GraphicsState.OverprintMode = state.OverprintMode;
                            imageObject.GraphicsState.CloneDirectory = state.ClearEditor;
                            imageObject.MarkedContentIdentifier = markedContentId;
                            imageObject.OptionalContentGroup = PrintConnection;
                            visualObjects.Add(imageObject);
                            return;
                        }

                        // A form is parsed with a nested DatabaseInfo. Its objects are then either
                        // grouped or merged, depending on site.FindSymbol.
                        if (subtype == "Form")
                        {
                            // A form already being parsed higher up the chain is skipped. This
                            // stops a form that refers to itself, directly or through other forms,
                            // from recursing without end.
                            if (activeForms.Contains(xObjectStream))
                            {
                                return;
                            }

                            // With a Matrix entry, the local state is replaced by the result of
                            // PdfGraphicsState.Create before the form matrix is multiplied into
                            // its CTM. The objects emitted inside the form and the group object
                            // below use that combined transform.
                            PdfCosArray matrixArray = xObjectStream[PdfNames.Matrix] as PdfCosArray;
                            if (matrixArray != null)
                            {
                                PdfMatrix formMatrix = new PdfMatrix(matrixArray.DisposeImage());
                                state = PdfGraphicsState.Create(state);
                                state.CTM.Multiply(formMatrix);
                            }

                            // The nested parser gets the current mcid and group, so content inside
                            // the form stays tagged like the Do operator that drew it.
                            DatabaseInfo formParser = new DatabaseInfo(state, new PdfFormXObject(xObjectStream), markedContentId, PrintConnection, workBuffer);
                            // The nested parser shares this parser's list instead of keeping its
                            // own, so the cycle check sees every form on the current chain.
                            formParser.activeForms = activeForms;
                            // The form's Parent is pointed at the resources that were current, and
                            // the site is switched to the form stream, so resource lookups inside
                            // the form start at the form.
                            xObjectStream[PdfNames.Parent] = site.RebuildDeployment;
                            PdfCosDictionary previousResources = site.RebuildDeployment;
                            site.RebuildDeployment = xObjectStream;
                            formParser.Context = site;
                            // The entry is removed in the finally block, so it is gone after the
                            // call even if parsing throws.
                            activeForms.Add(xObjectStream);
                            try
                            {
                                formParser.ParseContent(xObjectStream.DecodedStream, true, true);
                            }
                            finally
                            {
                                activeForms.RemoveAt(activeForms.Count - 1);
                            }
                            // After parsing, the Parent link and the site's resources are set back
                            // to what they were before the form.
                            xObjectStream[PdfNames.Parent] = null;
                            site.RebuildDeployment = previousResources;

                            // With FindSymbol set, the form's objects are kept together under one
                            // form object. Otherwise they are appended to this list directly, as
                            // if drawn inline.
                            if (site.FindSymbol)
                            {
                                PdfPoint[] formCorners = null;
                                double left = 0, bottom = 0, right = 0, top = 0;
                                // The BBox is normalised with min and max so that reversed corners
                                // give the same box. For example, [100 50 0 0] gives left 0,
                                // bottom 0, right 100, top 50, so Width is 100 and Height is 50.
                                PdfCosArray boundingBox = xObjectStream[PdfNames.BBox] as PdfCosArray;
                                if (boundingBox != null)
                                {
                                    double[] boxValues = boundingBox.DisposeImage();
                                    left = Math.Min(boxValues[0], boxValues[2]);
                                    bottom = Math.Min(boxValues[1], boxValues[3]);
                                    right = Math.Max(boxValues[0], boxValues[2]);
                                    top = Math.Max(boxValues[1], boxValues[3]);
                                    formCorners = new PdfPoint[]
                                    {
                                        new PdfPoint(left, bottom),
                                        new PdfPoint(right, bottom),
                                        new PdfPoint(right, top),
                                        new PdfPoint(left, top)
                                    };
                                    // The corners are mapped through the CTM, which includes the
                                    // form matrix when one was present. Without a BBox the corners
                                    // stay null, and Width and Height come out as 0.
                                    state.CTM.TransformPoints(formCorners);
                                }

                                List<PdfVisualObject> formObjects = new List<PdfVisualObject>();
                                int i = 0;

                                // The nested results are copied into a new list for the
                                // collection, so the group does not hold the nested parser's own
                                // list.
                                while (i < formParser.LoadCommand.Count)
                                {
                                    formObjects.Add(formParser.LoadCommand[i]);
                                    i += 1;
                                }

                                PdfFormXObjectVisualObject formObject = new PdfFormXObjectVisualObject(contentStreamContainer);
                                formObject.FormXObjectID = xObjectName.Value;
                                formObject.VisualObjects = new PdfVisualObjectCollection(formObjects);
                                formObject.CTM = new PdfMatrix(state.CTM);
                                formObject.GraphicsState = new PdfVisualObjectGraphicsState();
                                formObject.GraphicsState.FillAlpha = state.FillAlpha;
                                formObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
                                formObject.GraphicsState.ClippingPath = state.SearchCommand;
                                formObject.GraphicsState.FillOverprint = state.FillOverprint;
                                formObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
                                formObject.GraphicsState.OverprintMode = state.OverprintMode;
                                formObject.GraphicsState.CloneDirectory = state.ClearEditor;
                                formObject.FormXObjectCorners = formCorners;
                                formObject.Width = right - left;
                                formObject.Height = top - bottom;
                                // A Group dictionary on the form is turned into the transparency
                                // group of the form object. Forms without one leave it unset.
                                PdfCosDictionary group = xObjectStream[PdfNames.Group] as PdfCosDictionary;
                                if (group != null)
                                {
                                    formObject.TransparencyGroup = PdfGroupXObject.SplitEmulator(group);
                                }

                                formObject.MarkedContentIdentifier = markedContentId;
                                formObject.OptionalContentGroup = PrintConnection;
                                visualObjects.Add(formObject);
                            }
                            else
                            {
                                // Without grouping, each nested object is appended in order, so
                                // the form's content sits between the objects drawn before and
                                // after it.
                                int i = 0;
                                while (i < formParser.LoadCommand.Count)
                                {
                                    visualObjects.Add(formParser.LoadCommand[i]);
                                    i += 1;
                                }
                            }

                            return;
                        }
                    }
                }
                else
                {
                    // Handles an inline image. The dictionary comes from versionToken using the
                    // shared work buffer, and the placement uses the same unit-square mapping as
                    // image XObjects.
                    if (op == PdfContentStreamOperatorType.BeginImage)
                    {
                        PdfCosDictionary inlineImageDictionary = versionToken.CloneDirectory(workBuffer, 0, 0);
                        PdfPoint[] inlineCorners = new PdfPoint[]
                        {
                            new PdfPoint(0, 0),
                            new PdfPoint(1, 0),
                            new PdfPoint(1, 1),
                            new PdfPoint(0, 1)
                        };
                        state.CTM.TransformPoints(inlineCorners);
                        PdfVisualImage inlineImage = new PdfVisualImage();
                        // Inline images have no resource name, so the id is null.
                        inlineImage.ImageID = null;
                        inlineImage.ImageCorners = inlineCorners;
                        // The abbreviated key is tried first. If that gives 0, the full key is
                        // tried, so either spelling sets the width. Height is handled the same
                        // way.
                        inlineImage.Width = inlineImageDictionary.FormatToolbar(PdfAbbreviations.Width, 0);
                        if (inlineImage.Width == 0)
                        {
                            inlineImage.Width = inlineImageDictionary.FormatToolbar(PdfNames.Width, 0);
                        }

                        inlineImage.Height = inlineImageDictionary.FormatToolbar(PdfAbbreviations.Height, 0);
                        if (inlineImage.Height == 0)
                        {
                            inlineImage.Height = inlineImageDictionary.FormatToolbar(PdfNames.Height, 0);
                        }

                        if (inlineImage.DisplayWidth != 0)
                        {
                            inlineImage.DpiX = (inlineImage.Width*72)/inlineImage.DisplayWidth;
                        }

                        if (inlineImage.DisplayHeight != 0)
                        {
                            inlineImage.DpiY = (inlineImage.Height*72)/inlineImage.DisplayHeight;
                        }

                        // HandleInlineImage runs against a container built from the site's current
                        // resources. It takes the ReduceMethod flag the XObject branch also uses.
                        // If it returns null, the image keeps only its size and placement.
                        PdfVisualImage decodedImage = HandleInlineImage(
                            new PdfContentStreamContainer(site.RebuildDeployment as PdfCosDictionaryContainer), inlineImageDictionary,
                            site.ReduceMethod, null);
                        if (decodedImage != null)
                        {
                            inlineImage.ImageStream = decodedImage.ImageStream;
                            inlineImage.ColorSpace = decodedImage.ColorSpace;
                            inlineImage.BitsPerComponent = decodedImage.BitsPerComponent;
                        }

                        PdfVisualObject inlineImageObject = new PdfImageVisualObject(inlineImage, contentStreamContainer);
                        inlineImageObject.CTM = new PdfMatrix(state.CTM);
                        inlineImageObject.GraphicsState = new PdfVisualObjectGraphicsState();
                        inlineImageObject.GraphicsState.ClippingPath = state.SearchCommand;
                        inlineImageObject.GraphicsState.FillAlpha = state.FillAlpha;
                        inlineImageObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
                        inlineImageObject.GraphicsState.FillOverprint = state.FillOverprint;
                        inlineImageObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
                        inlineImageObject.GraphicsState.OverprintMode = state.OverprintMode;
                        inlineImageObject.GraphicsState.CloneDirectory = state.ClearEditor;
                        inlineImageObject.MarkedContentIdentifier = markedContentId;
                        inlineImageObject.OptionalContentGroup = PrintConnection;
                        visualObjects.Add(inlineImageObject);
                        return;
                    }

                    // Color space operators resolve named spaces through the site's current
                    // resources, so inside a form they see the form's resources.
                    if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
                    {
                        HandleSetStrokeColorSpace(state, site.RebuildDeployment, objectOperands[0] as PdfCosName);
                        return;
                    }

                    if (op == PdfContentStreamOperatorType.SetFillColorSpace)
                    {
                        HandleSetFillColorSpace(state, site.RebuildDeployment, objectOperands[0] as PdfCosName);
                        return;
                    }

                    if (op == PdfContentStreamOperatorType.SetStrokeColor)
                    {
                        HandleSetStrokeColor(state, doubleOperands);
                        return;
                    }

                    // After the components are set, a name operand in a Pattern color space swaps
                    // in a pattern color space for that name. The component values from the call
                    // above still stay on the state.
                    if (op == PdfContentStreamOperatorType.SetStrokeColorN)
                    {
                        HandleSetStrokeColor(state, doubleOperands);
                        if (objectOperands.Count > 0)
                        {
                            if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                            {
                                PdfPattern pattern = null;
                                PdfCosName patternName = objectOperands[0] as PdfCosName;
                                // If the pattern is not found, a pattern color space is still
                                // created, with a null pattern and the name recorded.
                                PdfCosDictionary patternDictionary =
                                    PdfContentStreamContainer.DetachBuilder(site.RebuildDeployment, PdfNames.Pattern, patternName) as
                                        PdfCosDictionary;
                                if (patternDictionary != null)
                                {
                                    pattern = PdfPattern.RegisterAspect(patternDictionary);
                                }

                                state.StrokePatternColorID = patternName.Value;
                                state.StrokeColorSpace = new PdfPatternColorSpace(pattern)
                                {
                                    UncheckImage = patternName.Value
                                };
                                // In a non-pattern color space, or with no name operand, the
                                // method falls through without emitting anything, keeping only the
                                // component values.
                                return;
                            }
                        }
                    }
                    else
                    {
                        if (op == PdfContentStreamOperatorType.SetFillColor)
                        {
                            HandleSetFillColor(state, doubleOperands);
                            return;
                        }

                        // Follows the same steps as SetStrokeColorN, but for the fill side of the
                        // state.
                        if (op == PdfContentStreamOperatorType.SetFillColorN)
                        {
                            HandleSetFillColor(state, doubleOperands);
                            if (objectOperands.Count > 0)
                            {
                                if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                                {
                                    PdfPattern pattern = null;
                                    PdfCosName patternName = objectOperands[0] as PdfCosName;
                                    PdfCosDictionary patternDictionary =
                                        PdfContentStreamContainer.DetachBuilder(site.RebuildDeployment, PdfNames.Pattern, patternName) as
                                            PdfCosDictionary;
                                    if (patternDictionary != null)
                                    {
                                        pattern = PdfPattern.RegisterAspect(patternDictionary);
                                    }

                                    // The pattern name is stored on the state and on the new color
                                    // space. AddFillPath and AddFillStrokePath then turn the state
                                    // into a PdfPatternBrush.
                                    state.FillPatternColorID = patternName.Value;
                                    state.FillColorSpace = new PdfPatternColorSpace(pattern)
                                    {
                                        UncheckImage = patternName.Value
                                    };
                                    return;
                                }
                            }
                        }
                        else
                        {
                            if (op == PdfContentStreamOperatorType.SetRgbStroke)
                            {
                                HandleSetRgbStroke(state, doubleOperands);
                                return;
                            }

                            if (op == PdfContentStreamOperatorType.SetRgbFill)
                            {
                                HandleSetRgbFill(state, doubleOperands);
                                return;
                            }

                            if (op == PdfContentStreamOperatorType.SetCmykStroke)
                            {
                                HandleSetCmykStroke(state, doubleOperands);
                                return;
                            }

                            if (op == PdfContentStreamOperatorType.SetCmykFill)
                            {
                                HandleSetCmykFill(state, doubleOperands);
                                return;
                            }

                            if (op == PdfContentStreamOperatorType.SetGrayStroke)
                            {
                                HandleSetGrayStroke(state, doubleOperands);
                                return;
                            }

                            if (op == PdfContentStreamOperatorType.SetGrayFill)
                            {
                                HandleSetGrayFill(state, doubleOperands);
                                return;
                            }

                            // A shading that cannot be resolved falls through and emits nothing. A
                            // resolved one becomes an object of its own with the current CTM and
                            // clip.
                            if (op == PdfContentStreamOperatorType.SetShading)
                            {
                                if (objectOperands.Count > 0)
                                {
                                    PdfCosName shadingName = objectOperands[0] as PdfCosName;
                                    PdfCosDictionaryContainer shadingDictionary =
                                        PdfContentStreamContainer.DetachBuilder(site.RebuildDeployment, PdfNames.Shading, shadingName) as
                                            PdfCosDictionaryContainer;
                                    if (shadingDictionary != null)
                                    {
                                        PdfShading shading = PdfShading.CloneDirectory(shadingDictionary);
                                        PdfShadingVisualObject shadingObject = new PdfShadingVisualObject(contentStreamContainer);
                                        shadingObject.Shading = shading;
                                        shadingObject.ShadingID = shadingName.Value;
                                        shadingObject.CTM = new PdfMatrix(state.CTM);
                                        shadingObject.GraphicsState = new PdfVisualObjectGraphicsState();
                                        shadingObject.GraphicsState.ClippingPath = state.SearchCommand;
                                        shadingObject.GraphicsState.FillAlpha = state.FillAlpha;
                                        shadingObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
                                        shadingObject.GraphicsState.FillOverprint = state.FillOverprint;
                                        shadingObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
                                        shadingObject.GraphicsState.OverprintMode = state.OverprintMode;
                                        shadingObject.GraphicsState.CloneDirectory = state.ClearEditor;
                                        shadingObject.MarkedContentIdentifier = markedContentId;
                                        shadingObject.OptionalContentGroup = PrintConnection;
                                        visualObjects.Add(shadingObject);
                                        return;
                                    }
                                }
                            }
                            else
                            {
                                // Text positioning and parameter operators only change the state
                                // here. Their values are copied onto each text object when a show
                                // operator runs.
                                if (op == PdfContentStreamOperatorType.BeginText)
                                {
                                    HandleBeginText(state);
                                    return;
                                }

                                if (op == PdfContentStreamOperatorType.SetTextMatrix)
                                {
                                    HandleSetTextMatrix(state, doubleOperands);
                                    return;
                                }

                                if (op == PdfContentStreamOperatorType.MoveTextPosition)
                                {
                                    HandleMoveTextPosition(state, doubleOperands);
                                    return;
                                }

                                if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
                                {
                                    HandleMoveTextPositionSetLeading(state, doubleOperands);
                                    return;
                                }

                                if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
                                {
                                    HandleMoveStartNextTextLine(state);
                                    return;
                                }

                                if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
                                {
                                    HandleSetCharacterSpacing(state, doubleOperands);
                                    return;
                                }

                                if (op == PdfContentStreamOperatorType.SetWordSpacing)
                                {
                                    HandleSetWordSpacing(state, doubleOperands);
                                    return;
                                }

                                if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
                                {
                                    HandleSetTextHorizontalScaling(state, doubleOperands);
                                    return;
                                }

                                if (op == PdfContentStreamOperatorType.SetTextLeading)
                                {
                                    HandleSetTextLeading(state, doubleOperands);
                                    return;
                                }

                                if (op == PdfContentStreamOperatorType.SetTextRendering)
                                {
                                    HandleSetTextRendering(state, doubleOperands);
                                    return;
                                }

                                if (op == PdfContentStreamOperatorType.SetTextRise)
                                {
                                    HandleSetTextRise(state, doubleOperands);
                                    return;
                                }

                                // The font is set by the text parser, which fills
                                // state.FontDictionary and state.FontDictionaryID for the text
                                // objects built below.
                                if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
                                {
                                    textParser.DisconnectTeltanex(state);
                                    textParser.HandleOperator(op, doubleOperands, objectOperands);
                                    return;
                                }

                                if (op == PdfContentStreamOperatorType.ShowText ||
                                    op == PdfContentStreamOperatorType.ShowText2 ||
                                    op == PdfContentStreamOperatorType.ShowText3 ||
                                    op == PdfContentStreamOperatorType.ShowText4)
                                {
                                    // The text parser turns one show operator into zero or more
                                    // items in ListXmlFile. Each item becomes its own text object,
                                    // with the state values it had at this point.
                                    textParser.DisconnectTeltanex(state);
                                    textParser.HandleOperator(op, doubleOperands, objectOperands);
                                    int i = 0;
                                    while (i < textParser.ListXmlFile.Count)
                                    {
                                        PdfTextVisualObject textObject = new PdfTextVisualObject(textParser.ListXmlFile[i],
                                            contentStreamContainer);
                                        textObject.RenderingMode = state.TextRenderingMode;
                                        textObject.CTM = new PdfMatrix(state.CTM);
                                        // The text matrix is copied along with the CTM, so each
                                        // run keeps its own position even after later text
                                        // operators change the state.
                                        textObject.TextMatrix = new PdfMatrix(state.Tm);
                                        textObject.GraphicsState = new PdfVisualObjectGraphicsState();
                                        textObject.GraphicsState.ClippingPath = state.SearchCommand;
                                        textObject.GraphicsState.FillAlpha = state.FillAlpha;
                                        textObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
                                        textObject.GraphicsState.FillOverprint = state.FillOverprint;
                                        textObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
                                        textObject.GraphicsState.OverprintMode = state.OverprintMode;
                                        textObject.GraphicsState.CloneDirectory = state.ClearEditor;
                                        textObject.CharacterSpacing = state.CharacterSpacing;
                                        textObject.WordSpacing = state.WordSpacing;
                                        textObject.HorizontalScaling = state.HorizontalScaling;
                                        textObject.TextLeading = state.TextLeading;
                                        textObject.TextRise = state.TextRise;
                                        textObject.SortView = state.FontDictionary;
                                        textObject.SortPlugin = state.FontDictionaryID;
                                        textObject.MarkedContentIdentifier = markedContentId;
                                        textObject.OptionalContentGroup = PrintConnection;
                                        visualObjects.Add(textObject);
                                        i += 1;
                                    }

                                    // The list is cleared after wrapping, so the next show
                                    // operator does not emit these items again.
                                    textParser.ListXmlFile.Clear();
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds the stroke pen from the state: a PdfPatternPen when the stroke space is Pattern,
        /// otherwise a PdfPen. Both use the line width, and cap, join and dash are copied from the
        /// state.
        /// </summary>
        private void ApplyPen(PdfGraphicsState state, PdfPathVisualObject pathObject)
        {
            if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                pathObject.Pen = new PdfPatternPen(state.StrokeColorSpace.HideStub(state.StrokeColor) as PdfPatternColor, state.LineWidth);
            }
            else
            {
                pathObject.Pen = new PdfPen(state.StrokeColorSpace.HideStub(state.StrokeColor), state.LineWidth);
            }

            pathObject.Pen.LineCap = state.LineCap;
            pathObject.Pen.LineJoin = state.LineJoin;
            pathObject.Pen.DashPattern = state.DashPattern;
            pathObject.Pen.DashOffset = state.DashPhase;
        }

        /// <summary>
        /// Returns new items built from the pending ones, with every point mapped through the CTM
        /// at the time of painting. A cm between path construction and painting therefore also
        /// affects segments already recorded.
        /// </summary>
        private List<PdfPathItem> TransformPathItems(PdfGraphicsState state)
        {
            List<PdfPathItem> items = new List<PdfPathItem>();
            int i = 0;
            while (i < pathItems.Count)
            {
                PdfPathItem item = new PdfPathItem(pathItems[i]);
                // Items without points, such as CloseSubpath, are added without any mapping.
                if (item.Points != null)
                {
                    int j = 0;
                    while (j < item.Points.Length)
                    {
                        item.Points[j] = state.CTM.TransformPoint(item.Points[j]);
                        j += 1;
                    }
                }

                items.Add(item);
                i += 1;
            }

            return items;
        }

        /// <summary>
        /// Emits a stroke-only object, with a pen and no brush, then starts a new empty path. The
        /// next path starts empty.
        /// </summary>
        private void AddStrokePath(PdfGraphicsState state)
        {
            List<PdfPathItem> items = TransformPathItems(state);
            PdfPathVisualObject pathObject = new PdfPathVisualObject(contentStreamContainer);
            pathObject.PathItems = new PdfPathItemCollection(items);
            ApplyPen(state, pathObject);
            pathObject.CTM = new PdfMatrix(state.CTM);
            pathObject.GraphicsState = new PdfVisualObjectGraphicsState();
            pathObject.GraphicsState.ClippingPath = state.SearchCommand;
            pathObject.GraphicsState.FillAlpha = state.FillAlpha;
            pathObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
            pathObject.GraphicsState.FillOverprint = state.FillOverprint;
            pathObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
            pathObject.GraphicsState.OverprintMode = state.OverprintMode;
            pathObject.GraphicsState.CloneDirectory = state.ClearEditor;
            pathObject.MarkedContentIdentifier = markedContentId;
            pathObject.OptionalContentGroup = PrintConnection;
            visualObjects.Add(pathObject);
            // A new list is created instead of clearing the old one, so the items just passed on
            // are not touched by later path operators.
            pathItems = new List<PdfPathItem>();
        }

        /// <summary>
        /// Emits a fill-only object. FillNonZero and FillNonZero2 get the nonzero winding rule, and
        /// FillOddEven gets odd-even.
        /// </summary>
        private void AddFillPath(PdfGraphicsState state, PdfContentStreamOperatorType op)
        {
            List<PdfPathItem> items = TransformPathItems(state);
            PdfPathVisualObject pathObject = new PdfPathVisualObject(contentStreamContainer);
            pathObject.PathItems = new PdfPathItemCollection(items);
            pathObject.FillMode = op == PdfContentStreamOperatorType.FillOddEven
                ? PdfFillMode.OddEvenRule
                : PdfFillMode.NonZeroWindingRule;
            // A Pattern fill space gives a PdfPatternBrush built from the resolved pattern color.
            // Any other space gives a plain PdfBrush.
            if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                pathObject.Brush = new PdfPatternBrush(state.FillColorSpace.HideStub(state.FillColor) as PdfPatternColor);
            }
            else
            {
                pathObject.Brush = new PdfBrush(state.FillColorSpace.HideStub(state.FillColor));
            }

            pathObject.CTM = new PdfMatrix(state.CTM);
            pathObject.GraphicsState = new PdfVisualObjectGraphicsState();
            pathObject.GraphicsState.ClippingPath = state.SearchCommand;
            pathObject.GraphicsState.FillAlpha = state.FillAlpha;
            pathObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
            pathObject.GraphicsState.FillOverprint = state.FillOverprint;
            pathObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
            pathObject.GraphicsState.OverprintMode = state.OverprintMode;
            pathObject.GraphicsState.CloneDirectory = state.ClearEditor;
            pathObject.MarkedContentIdentifier = markedContentId;
            pathObject.OptionalContentGroup = PrintConnection;

            visualObjects.Add(pathObject);
            pathItems = new List<PdfPathItem>();
        }

        /// <summary>
        /// Emits one object that has both a pen and a brush, so fill and stroke share the same path
        /// items and state values.
        /// </summary>
        private void AddFillStrokePath(PdfGraphicsState state, PdfContentStreamOperatorType op)
        {
            List<PdfPathItem> items = TransformPathItems(state);
            PdfPathVisualObject pathObject = new PdfPathVisualObject(contentStreamContainer);
            pathObject.PathItems = new PdfPathItemCollection(items);
            // Both even-odd operators, with and without closing, get the odd-even rule here.
            pathObject.FillMode = op == PdfContentStreamOperatorType.FillEvenOddStroke ||
                                  op == PdfContentStreamOperatorType.CloseFillEvenOddStroke
                ? PdfFillMode.OddEvenRule
                : PdfFillMode.NonZeroWindingRule;
            // The pen is set before the brush. The two are independent, and each reads its own
            // color space from the state.
            ApplyPen(state, pathObject);
            if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                pathObject.Brush = new PdfPatternBrush(state.FillColorSpace.HideStub(state.FillColor) as PdfPatternColor);
            }
            else
            {
                pathObject.Brush = new PdfBrush(state.FillColorSpace.HideStub(state.FillColor));
            }

            pathObject.CTM = new PdfMatrix(state.CTM);
            pathObject.GraphicsState = new PdfVisualObjectGraphicsState();
            pathObject.GraphicsState.ClippingPath = state.SearchCommand;
            pathObject.GraphicsState.FillAlpha = state.FillAlpha;
            pathObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
            pathObject.GraphicsState.FillOverprint = state.FillOverprint;
            pathObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
            pathObject.GraphicsState.OverprintMode = state.OverprintMode;
            pathObject.GraphicsState.CloneDirectory = state.ClearEditor;
            pathObject.MarkedContentIdentifier = markedContentId;
            pathObject.OptionalContentGroup = PrintConnection;
            visualObjects.Add(pathObject);
            pathItems = new List<PdfPathItem>();
        }

        /// <summary>
        /// Unlike the painting methods, this one does not reset pathItems. The following painting
        /// operator or EndPath still sees the same segments.
        /// </summary>
        private void AddClippingPath(PdfGraphicsState state, PdfContentStreamOperatorType op)
        {
            List<PdfPathItem> items = TransformPathItems(state);
            PdfPathVisualObject pathObject = new PdfPathVisualObject(contentStreamContainer);
            pathObject.PathItems = new PdfPathItemCollection(items);
            pathObject.FillMode = op == PdfContentStreamOperatorType.SetClipEvenOdd
                ? PdfFillMode.OddEvenRule
                : PdfFillMode.NonZeroWindingRule;
            // The flag lets AddEndPath recognise a clip just added and avoid emitting a second,
            // unpainted copy.
            pathObject.IsClippingPath = true;
            pathObject.CTM = new PdfMatrix(state.CTM);
            pathObject.GraphicsState = new PdfVisualObjectGraphicsState();
            pathObject.GraphicsState.ClippingPath = state.SearchCommand;
            pathObject.GraphicsState.FillAlpha = state.FillAlpha;
            pathObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
            pathObject.GraphicsState.FillOverprint = state.FillOverprint;
            pathObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
            pathObject.GraphicsState.OverprintMode = state.OverprintMode;
            pathObject.GraphicsState.CloneDirectory = state.ClearEditor;
            pathObject.MarkedContentIdentifier = markedContentId;
            pathObject.OptionalContentGroup = PrintConnection;
            visualObjects.Add(pathObject);
            // Stored on the current state. Objects emitted later under this state use it as their
            // ClippingPath, and RestoreGraphicsState returns to the earlier state, which keeps its
            // own value.
            state.SearchCommand = pathObject;
        }

        /// <summary>
        /// Handles the end-path operator, which paints nothing. With no pending items it does
        /// nothing.
        /// </summary>
        private void AddEndPath(PdfGraphicsState state)
        {
            if (pathItems.Count == 0)
            {
                return;
            }

            PdfPathVisualObject pathObject = null;
            if (visualObjects.Count > 0)
            {
                // Only the most recent object is checked. If it is a clipping path, the segments
                // have already been recorded as that clip, so they are discarded instead of
                // emitted twice.
                pathObject = visualObjects[visualObjects.Count - 1] as PdfPathVisualObject;
                if (pathObject != null)
                {
                    if (pathObject.IsClippingPath)
                    {
                        pathItems = new List<PdfPathItem>();
                        return;
                    }
                }
            }

            // Otherwise the path is kept as an object with no pen or brush, so its geometry stays
            // in the list even though nothing is painted.
            List<PdfPathItem> items = TransformPathItems(state);
            pathObject = new PdfPathVisualObject(contentStreamContainer);
            pathObject.PathItems = new PdfPathItemCollection(items);
            pathObject.CTM = new PdfMatrix(state.CTM);
            pathObject.GraphicsState = new PdfVisualObjectGraphicsState();
            pathObject.GraphicsState.ClippingPath = state.SearchCommand;
            pathObject.GraphicsState.FillAlpha = state.FillAlpha;
            pathObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
            pathObject.GraphicsState.FillOverprint = state.FillOverprint;
            pathObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
            pathObject.GraphicsState.OverprintMode = state.OverprintMode;
            pathObject.GraphicsState.CloneDirectory = state.ClearEditor;
            pathObject.MarkedContentIdentifier = markedContentId;
            pathObject.OptionalContentGroup = PrintConnection;
            visualObjects.Add(pathObject);
            pathItems = new List<PdfPathItem>();
        }

        #endregion

        #region Fields

        /// <summary>
        /// One entry is pushed per marked-content begin and popped per end. The top entry is the
        /// group assigned to new objects.
        /// </summary>
        private Stack<PdfOptionalContentBase> optionalContentStack;

        /// <summary>
        /// Handles text operators and marked-content operators that carry a property list. Its
        /// ListXmlFile output is drained after each show operator.
        /// </summary>
        private RegistryContext textParser;

        /// <summary>
        /// Path segments collected since the last paint or end operator, in untransformed
        /// coordinates.
        /// </summary>
        private List<PdfPathItem> pathItems;

        /// <summary>
        /// Objects emitted in content order. This is the list returned by LoadCommand.
        /// </summary>
        private List<PdfVisualObject> visualObjects;

        /// <summary>
        /// The MCID stamped on new objects, or -1 when no block with an id is open.
        /// </summary>
        private int markedContentId;

        /// <summary>
        /// Counts nested marked-content blocks while an id is active. When it returns to zero, the
        /// id is cleared.
        /// </summary>
        private int markedContentDepth;

        /// <summary>
        /// Form streams currently being parsed. The same list is shared down the chain of nested
        /// form parsers.
        /// </summary>
        private List<PdfCosStream> activeForms;

        #endregion
    }
}
