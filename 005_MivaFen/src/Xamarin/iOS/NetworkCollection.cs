/*
 * Turns a parsed PDF content stream into a flat list of visual objects (paths, images, shadings,
 * text runs and form XObject wrappers), each tagged with its CTM, graphics-state values, clipping
 * path, marked-content identifier and optional-content group. The base parser feeds each operator
 * to HandleOperator, which updates the top of the graphics-state stack, builds path items into
 * currentPath, or emits objects into visualObjects. Text operators are forwarded to a
 * DomainEditor, and its output is wrapped here. Form XObjects are parsed by a nested instance that
 * shares the formStreams list, which stops a form from being entered again while it is already
 * being parsed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MivaFen.Xamarin.iOS
{
    using Graphics.OptionalContent;
    using Core.Cos;
    using MivaFen.Core;
    using Imaging;
    using Graphics;
    using Graphics.Operators;
    using Content;

    /// <summary>
    /// Collects visual objects from one content stream. It keeps three pieces of nested state: the
    /// graphics-state stack inherited from PdfContentParser, a stack of optional content groups,
    /// and a marked-content identifier with a nesting depth.
    /// </summary>
    internal class NetworkCollection : PdfContentParser
    {
        #region Internal Constructors

        /// <summary>
        /// Convenience entry point for a top-level stream. It starts from a fresh PdfGraphicsState
        /// and a null root optional content group, so objects outside any group report null from
        /// CloneActivator.
        /// </summary>
        internal NetworkCollection(PdfContentStreamContainer container, int markedContentIdentifier, byte[] buffer)
            : this(new PdfGraphicsState(), container, markedContentIdentifier, null, buffer)
        {
        }

        /// <summary>
        /// Full constructor, also used for nested form XObjects. In that case initialState already
        /// holds the form's CTM, and rootGroup is the group that was active where the form was
        /// drawn.
        /// </summary>
        internal NetworkCollection(PdfGraphicsState initialState, PdfContentStreamContainer container, int markedContentIdentifier, PdfOptionalContentBase rootGroup, byte[] buffer)
            : base(container, initialState, buffer)
        {
            visualObjects = new List<PdfVisualObject>();

            // The text parser gets the same container, initial state, identifier and buffer.
            // Before each forwarded operator, ViewAddin(state) is called to hand it the current
            // graphics state.
            textParser = new DomainEditor(container, initialState, markedContentIdentifier, buffer);

            currentPath = new List<PdfPathItem>();

            // Seeded from the caller, so objects in a nested form inherit the parent's identifier.
            // BDC only replaces it while it is -1.
            markedContentId = markedContentIdentifier;

            // Depth starts at zero even when an identifier is passed in. The first EMC seen at
            // depth zero therefore resets the identifier to -1.
            markedContentDepth = 0;
            optionalContentStack = new Stack<PdfOptionalContentBase>();
            // The root entry is pushed so that Peek has something to return before any BDC/BMC.
            // EMC pops without checking whether it is popping this root, so unbalanced EMCs can
            // empty the stack, after which CloneActivator returns null.
            optionalContentStack.Push(rootGroup);

            // Starts empty. A nested parser has this replaced by the parent's list, so every level
            // sees the whole chain of forms currently being parsed.
            formStreams = new List<PdfCosStream>();
        }

        #endregion Internal Constructors

        #region Internal Properties

        /// <summary>
        /// The optional content group in force right now, i.e. the top of optionalContentStack, or
        /// null when the stack is empty. Every emitted visual object records this value at the
        /// moment it is created.
        /// </summary>
        internal PdfOptionalContentBase CloneActivator
        {
            get
            {
                PdfOptionalContentBase query = null;

                if (optionalContentStack.Count > 0)
                {
                    query = optionalContentStack.Peek();
                }

                return query;
            }
        }

        /// <summary>
        /// The live list this parser appends to, not a copy. The form XObject branch reads a nested
        /// parser's list through this property after parsing it.
        /// </summary>
        internal List<PdfVisualObject> PublishSelection
        {
            get
            {
                return visualObjects;
            }
        }

        #endregion Internal Properties

        #region Public Methods

        /// <summary>
        /// Dispatches one operator. Most branches act on the graphics state at the top of the
        /// stack, and that object is mutated in place, so changes last until a Q pops it. Path
        /// operators only accumulate items. The painting, clipping, image, shading and text
        /// operators emit visual objects that carry copies of the CTM and selected state fields.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            ActionCollection activator = context as ActionCollection;

            // The text parser is re-pointed at the current context on every call, because the form
            // XObject branch swaps ActionCollection.ClearClient during nested parsing.
            textParser.Context = activator;

            // Captured once per call. Only the form XObject branch reassigns this local, and only
            // for its own use.
            var state = graphicsState.Peek();

            if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // A BDC counts as an optional content marker only when its tag name equals the
                // string from ActivatorInfo.CheckClient(454546). Any other tag keeps the inherited
                // group.
                var is_optional_content_group = false;

                // Defaults to the enclosing group, so a non-optional-content BDC pushes the same
                // group again and EMC's pop restores it symmetrically.
                var optional_content_group = CloneActivator;

                if (objectOperands.Count > 0)
                {
                    PdfCosName tag = objectOperands[0] as PdfCosName;

                    is_optional_content_group = tag != null && tag.Value == ActivatorInfo.CheckClient(454546);
                }

                if (objectOperands.Count > 1)
                {
                    var dictionary = objectOperands[1] as PdfCosDictionary;

                    if (dictionary != null)
                    {
                        // When the second operand is a property dictionary, its MCID is read with
                        // -1 as the default. It is adopted only when no identifier is active yet,
                        // so the outermost BDC with an MCID wins over nested ones.
                        int id = dictionary.JoinComponent(PdfNames.MCID, -1);

                        if (id != -1 && markedContentId == -1)
                        {
                            markedContentId = id;
                        }
                    }

                    // The second operand can instead be a resource name. Only in the
                    // optional-content case is it resolved to a group through the container's
                    // DeployRegistry.
                    PdfCosName name = objectOperands[1] as PdfCosName;

                    if (name != null && is_optional_content_group)
                    {
                        string group_id = name.Value;

                        optional_content_group = contentStreamContainer.DeployRegistry(group_id);
                    }
                }

                // Depth is counted only once an identifier is active. For example, BDC with MCID 5
                // gives depth 1, a nested BMC gives 2, EMC gives 1, and a final EMC gives 0, which
                // clears the identifier back to -1.
                if (markedContentId != -1)
                {
                    markedContentDepth++;
                }

                // Pushed for every BDC, whether or not it changed the group, so each EMC pops
                // exactly one entry.
                optionalContentStack.Push(optional_content_group);

                // BDC is also forwarded to the text parser, after giving it the current state, so
                // text runs can carry marked-content information.
                textParser.ViewAddin(state);

                textParser.HandleOperator(op, doubleOperands, objectOperands);
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // BMC has no property list, so it never sets an identifier. It deepens the count
                // only inside an active marked-content run, so the matching EMC does not end that
                // run early.
                if (markedContentDepth > 0)
                {
                    markedContentDepth++;
                }

                // Repeats the current group so that the EMC pop stays balanced.
                optionalContentStack.Push(CloneActivator);
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                if (markedContentDepth > 0)
                {
                    markedContentDepth--;
                }

                // Reaching depth zero ends the marked-content run. This also applies to an EMC
                // with no matching BDC in this stream.
                if (markedContentDepth == 0)
                {
                    markedContentId = -1;
                }

                // The popped value is not needed. The guard only avoids popping from an empty
                // stack.
                if (optionalContentStack.Count > 0)
                {
                    var query = optionalContentStack.Pop();
                }
            }
            else if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // q pushes a new state initialised from the current one, so later changes affect
                // only the new top until Q pops it.
                var sub_graphics_state = new PdfGraphicsState();

                sub_graphics_state.UpdateFromGraphicsState(state);

                graphicsState.Push(sub_graphics_state);
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // The bottom state is never popped, so graphicsState.Peek at the start of each
                // call always has a state to return, even if Q outnumbers q.
                if (graphicsState.Count > 1)
                {
                    var restored_state = graphicsState.Pop();
                }
            }
            else if (op == PdfContentStreamOperatorType.SetGraphicsState)
            {
                // gs takes an ExtGState resource name. That name is stored on the state and later
                // copied to each visual object's JoinMenu.
                var name = objectOperands[0] as PdfCosName;

                state.EnableStub = name.Value;

                // The resource is looked up through the current context's ClearClient, which
                // during form parsing is the form stream itself.
                var graphics_state_dictionary = PdfContentStreamContainer.AddDrive(((ActionCollection)context).ClearClient, PdfNames.ExtGState, name) as PdfCosDictionary;

                if (graphics_state_dictionary != null)
                {
                    // Each entry is read with the current value as its default, so keys missing
                    // from the dictionary leave that part of the state unchanged.
                    state.LineWidth = graphics_state_dictionary.GetKeyValueAsNumber(PdfNames.LW, state.LineWidth);

                    state.LineCap = (PdfLineCap)graphics_state_dictionary.GetKeyValueAsNumber(PdfNames.LC, (int)state.LineCap);

                    state.LineJoin = (PdfLineJoin)graphics_state_dictionary.GetKeyValueAsNumber(PdfNames.LJ, (int)state.LineJoin);

                    state.MiterLimit = graphics_state_dictionary.GetKeyValueAsNumber(PdfNames.ML, state.MiterLimit);

                    state.FillAlpha = graphics_state_dictionary.GetKeyValueAsNumber(PdfNames.ca, state.FillAlpha);

                    state.StrokeAlpha = graphics_state_dictionary.GetKeyValueAsNumber(PdfNames.CA, state.StrokeAlpha);

                    state.FillOverprint = graphics_state_dictionary.GetKeyValueAsBool(PdfNames.op, state.FillOverprint);

                    state.StrokeOverprint = graphics_state_dictionary.GetKeyValueAsBool(PdfNames.OP, state.StrokeOverprint);

                    state.OverprintMode = graphics_state_dictionary.JoinComponent(PdfNames.OPM, state.OverprintMode);

                    try
                    {
                        // The blend mode string, with a default taken from
                        // ActivatorInfo.CheckClient(14920), has its first character dropped and is
                        // parsed case-insensitively into PdfBlendMode. Any failure here, including
                        // an unknown name, is swallowed and the previous BlendMode is kept.
                        string s = graphics_state_dictionary.GetKeyValueAsString(PdfNames.BM, ActivatorInfo.CheckClient(14920));

                        state.BlendMode = (MivaFen.Graphics.PdfBlendMode)Enum.Parse(typeof(MivaFen.Graphics.PdfBlendMode), s.Substring(1), true);
                    }
                    catch
                    {
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                HandleConcatenateMatrix(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineWidth)
            {
                HandleSetLineWidth(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineCap)
            {
                HandleSetLineCap(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineJoin)
            {
                HandleSetLineJoin(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineDashPattern)
            {
                HandleSetLineDashPattern(state, doubleOperands, objectOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveTo || op == PdfContentStreamOperatorType.LineTo)
            {
                // m and l each store one point from operands 1 and 2. Points stay in user space
                // here and are mapped through the CTM only when the path is painted or clipped.
                var pathItem = new PdfPathItem((op == PdfContentStreamOperatorType.MoveTo) ? PdfPathItemType.MoveTo : PdfPathItemType.LineTo);

                pathItem.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]) };

                currentPath.Add(pathItem);
            }
            else if (op == PdfContentStreamOperatorType.CCurveTo)
            {
                var pathitem = new PdfPathItem(PdfPathItemType.CCurveTo);

                // c stores both control points and the end point, in operand order 1 through 6.
                pathitem.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[3], doubleOperands[4]), new PdfPoint(doubleOperands[5], doubleOperands[6]) };

                currentPath.Add(pathitem);
            }
            else if (op == PdfContentStreamOperatorType.VCurveTo || op == PdfContentStreamOperatorType.YCurveTo)
            {
                // v and y store two points each. The missing control point is implied by the item
                // type rather than stored.
                var pathitem = new PdfPathItem((op == PdfContentStreamOperatorType.VCurveTo) ? PdfPathItemType.VCurveTo : PdfPathItemType.YCurveTo);

                pathitem.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[3], doubleOperands[4]) };

                currentPath.Add(pathitem);
            }
            else if (op == PdfContentStreamOperatorType.Rectangle)
            {
                var pathitem = new PdfPathItem(PdfPathItemType.Rectangle);

                // re is stored as two opposite corners rather than as a size. For example, x 10, y
                // 20, width 100, height 50 gives the corners (10,20) and (110,70).
                pathitem.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[1] + doubleOperands[3], doubleOperands[2] + doubleOperands[4]) };

                currentPath.Add(pathitem);
            }
            else if (op == PdfContentStreamOperatorType.CloseSubpath)
            {
                // h adds an item with no points. TransformCurrentPath skips such items, because it
                // only transforms items whose Points is not null.
                var pathitem = new PdfPathItem(PdfPathItemType.CloseSubpath);

                currentPath.Add(pathitem);
            }
            else if (op == PdfContentStreamOperatorType.Stroke)
            {
                StrokePath(state);
            }
            else if (op == PdfContentStreamOperatorType.CloseStroke)
            {
                // s is h followed by S, so a close item is appended before stroking.
                var pathitem = new PdfPathItem(PdfPathItemType.CloseSubpath);

                currentPath.Add(pathitem);

                StrokePath(state);
            }
            else if (op == PdfContentStreamOperatorType.FillNonZero || op == PdfContentStreamOperatorType.FillNonZero2 || op == PdfContentStreamOperatorType.FillOddEven)
            {
                FillPath(state, op);
            }
            else if (op == PdfContentStreamOperatorType.FillNonZeroStroke || op == PdfContentStreamOperatorType.FillEvenOddStroke)
            {
                FillStrokePath(state, op);
            }
            else if (op == PdfContentStreamOperatorType.CloseFillNonZeroStroke || op == PdfContentStreamOperatorType.CloseFillEvenOddStroke)
            {
                // b and b* close the subpath before filling and stroking, like s does for S.
                var pathitem = new PdfPathItem(PdfPathItemType.CloseSubpath);

                currentPath.Add(pathitem);

                FillStrokePath(state, op);
            }
            else if (op == PdfContentStreamOperatorType.EndPath)
            {
                // n ends a path without painting it. AddUnpaintedPath decides whether it becomes
                // an object or is discarded after a clip.
                AddUnpaintedPath(state);
            }
            else if (op == PdfContentStreamOperatorType.SetClipNonZero || op == PdfContentStreamOperatorType.SetClipEvenOdd)
            {
                // W and W* emit the clip object immediately and leave currentPath in place, so the
                // following painting operator or n still sees the same path.
                ClipPath(state, op);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                var name = objectOperands[0] as PdfCosName;

                // Do resolves the XObject from the current resources and checks its subtype
                // against strings from ActivatorInfo.CheckClient. Anything that is not a stream,
                // or matches neither subtype, is ignored.
                var display_object = PdfContentStreamContainer.AddDrive(activator.ClearClient, PdfNames.XObject, name) as PdfCosStream;

                if (display_object != null)
                {
                    var object_subtype = display_object.BatchBuildStream(ActivatorInfo.CheckClient(439), "");

                    if (object_subtype == ActivatorInfo.CheckClient(12840))
                    {
                        // Full pixel decoding happens only when the context's DisconnectClient
                        // flag is set. Otherwise an empty PdfVisualImage holds just the metadata
                        // set below.
                        var image_object = activator.DisconnectClient ? PdfImageDecoder.Decode(display_object, false, true, false, null) : new PdfVisualImage();

                        image_object.CosStream = display_object;

                        image_object.ImageID = name.Value;

                        // An image fills the unit square of its own space, so mapping the four
                        // unit corners through the CTM gives its placed outline, in order (0,0),
                        // (1,0), (1,1), (0,1).
                        PdfPoint[] points = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };

                        state.CTM.TransformPoints(points);

                        image_object.ImageCorners = points;

                        image_object.Width = display_object.JoinComponent(PdfNames.Width, 0);

                        image_object.Height = display_object.JoinComponent(PdfNames.Height, 0);

                        if (image_object.DisplayWidth != 0)
                        {
                            // Resolution is pixels per 72 units of displayed size. For example,
                            // 600 pixels shown 144 units wide gives 600 * 72 / 144 = 300. When the
                            // display size is zero, the DPI is left unset rather than divided by
                            // zero.
                            image_object.DpiX = image_object.Width * 72 / image_object.DisplayWidth;
                        }

                        if (image_object.DisplayHeight != 0)
                        {
                            image_object.DpiY = image_object.Height * 72 / image_object.DisplayHeight;
                        }

                        image_object.BitsPerComponent = display_object.JoinComponent(PdfNames.BitsPerComponent, 0);

                        if (display_object[PdfNames.ColorSpace] != null)
                        {
                            image_object.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(display_object[PdfNames.ColorSpace]);
                        }

                        PdfVisualObject visualObject = new PdfImageVisualObject(image_object, contentStreamContainer);
                        // The visual object keeps its own PdfMatrix built from the CTM, so later
                        // cm operators on the state do not alter what was recorded here.
                        visualObject.CTM = new PdfMatrix(state.CTM);

                        visualObject.GraphicsState = new PdfVisualObjectGraphicsState();

                        // The clip recorded is whatever ClipPath last stored in CheckPane on this
                        // state, which may be null if no clip has been set.
                        visualObject.GraphicsState.ClippingPath = state.CheckPane;

                        visualObject.GraphicsState.FillAlpha = state.FillAlpha;
                        visualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
                        visualObject.GraphicsState.FillOverprint = state.FillOverprint;
                        visualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
                        visualObject.GraphicsState.OverprintMode = state.OverprintMode;
                        visualObject.GraphicsState.JoinMenu = state.EnableStub;

                        visualObject.MarkedContentIdentifier = markedContentId;
                        visualObject.OptionalContentGroup = CloneActivator;

                        visualObjects.Add(visualObject);
                    }
                    else if (object_subtype == ActivatorInfo.CheckClient(14555) && !formStreams.Any(f => ReferenceEquals(f, display_object)))
                    {
                        // A form's Matrix is combined into a state from PdfGraphicsState.Create.
                        // This local state is then used for the nested parser, the wrapper's CTM
                        // and the BBox corners, while the stack entry used by later operators in
                        // this stream is a separate reference.
                        var matrix = display_object[PdfNames.Matrix] as PdfCosArray;

                        if (matrix != null)
                        {
                            var xform_matrix = new PdfMatrix(matrix.CheckPane());

                            state = PdfGraphicsState.Create(state);

                            state.CTM.Multiply(xform_matrix);
                        }

                        // The nested parser starts from the current state, identifier, active
                        // group and shared work buffer, then gets the same formStreams list so the
                        // re-entry check covers every level.
                        var form_xobject_parser = new NetworkCollection(state, new PdfFormXObject(display_object), markedContentId, CloneActivator, workBuffer);

                        form_xobject_parser.formStreams = formStreams;

                        // While the form is parsed, its Parent points at the enclosing resource
                        // holder and ClearClient is switched to the form. Resource lookups inside
                        // the form therefore go through the form first. Both are put back after
                        // parsing.
                        display_object[PdfNames.Parent] = activator.ClearClient;

                        var catalog = activator.ClearClient;

                        activator.ClearClient = display_object;

                        form_xobject_parser.Context = activator;

                        // Added just before parsing and removed in finally, so the list holds
                        // exactly the forms on the current nesting path even if parsing throws.
                        formStreams.Add(display_object);

                        try
                        {
                            form_xobject_parser.ParseContent(display_object.DecodedStream, true, true);
                        }
                        finally
                        {
                            formStreams.RemoveAt(formStreams.Count - 1);
                        }

                        display_object[PdfNames.Parent] = null;

                        activator.ClearClient = catalog;

                        // With SplitQueue set, the form's objects are kept grouped under one
                        // wrapper object. Otherwise they are appended directly into this list, as
                        // if drawn inline.
                        if (activator.SplitQueue)
                        {
                            PdfPoint[] formxobject_corners = null;

                            double x_min = 0;

                            double y_min = 0;

                            double x_max = 0;

                            double y_max = 0;

                            var bBox = display_object[PdfNames.BBox] as PdfCosArray;

                            if (bBox != null)
                            {
                                var bBox_array = bBox.CheckPane();

                                // BBox corners may come in either order, so they are normalised
                                // with Min/Max. For example, [100 50 0 0] gives x 0 to 100 and y 0
                                // to 50, so the width is 100 and the height is 50. Without a BBox,
                                // the corners stay null and the size stays zero.
                                x_min = Math.Min(bBox_array[0], bBox_array[2]);
                                y_min = Math.Min(bBox_array[1], bBox_array[3]);

                                x_max = Math.Max(bBox_array[0], bBox_array[2]);
                                y_max = Math.Max(bBox_array[1], bBox_array[3]);

                                formxobject_corners = new PdfPoint[] { new PdfPoint(x_min, y_min), new PdfPoint(x_max, y_min), new PdfPoint(x_max, y_max), new PdfPoint(x_min, y_max) };

                                state.CTM.TransformPoints(formxobject_corners);
                            }

                            // The nested parser's objects are copied into a new list, so the
                            // wrapper does not share the nested parser's own list.
                            var sub_visual_objects = new List<PdfVisualObject>();

                            for (int i = 0; i < form_xobject_parser.PublishSelection.Count; i++)
                            {
                                sub_visual_objects.Add(form_xobject_parser.PublishSelection[i]);
                            }

                            var visualObject = new PdfFormXObjectVisualObject(contentStreamContainer);
                            visualObject.FormXObjectID = name.Value;
                            visualObject.VisualObjects = new PdfVisualObjectCollection(sub_visual_objects);
                            visualObject.CTM = new PdfMatrix(state.CTM);
                            visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
                            visualObject.GraphicsState.FillAlpha = state.FillAlpha;
                            visualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
                            visualObject.GraphicsState.ClippingPath = state.CheckPane;
                            visualObject.GraphicsState.FillOverprint = state.FillOverprint;
                            visualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
                            visualObject.GraphicsState.OverprintMode = state.OverprintMode;
                            visualObject.GraphicsState.JoinMenu = state.EnableStub;
                            visualObject.FormXObjectCorners = formxobject_corners;
                            visualObject.Width = x_max - x_min;
                            visualObject.Height = y_max - y_min;

                            var group = display_object[PdfNames.Group] as PdfCosDictionary;

                            if (group != null)
                            {
                                // A Group entry on the form is turned into the wrapper's
                                // transparency group. Without one, TransparencyGroup is left
                                // unset.
                                visualObject.TransparencyGroup = PdfGroupXObject.AttachDevice(group);
                            }

                            visualObject.MarkedContentIdentifier = markedContentId;

                            visualObject.OptionalContentGroup = CloneActivator;

                            visualObjects.Add(visualObject);
                        }
                        else
                        {
                            for (int i = 0; i < form_xobject_parser.PublishSelection.Count; i++)
                            {
                                visualObjects.Add(form_xobject_parser.PublishSelection[i]);
                            }
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // Inline images take their dictionary from addressCache, reading from the shared
                // work buffer, instead of from a resource lookup. For that reason ImageID stays
                // null.
                var image_dictionary = addressCache.AddMemory(workBuffer, 0, 0);

                var image_object = new PdfVisualImage();

                image_object.ImageID = null;

                PdfPoint[] points = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };

                state.CTM.TransformPoints(points);

                image_object.ImageCorners = points;

                // Width and height are each read from one key, then from a second key if the first
                // gives zero. Both keys come from ActivatorInfo.CheckClient.
                image_object.Width = image_dictionary.JoinComponent(ActivatorInfo.CheckClient(25363), 0);

                if (image_object.Width == 0)
                {
                    image_object.Width = image_dictionary.JoinComponent(ActivatorInfo.CheckClient(13143), 0);
                }

                image_object.Height = image_dictionary.JoinComponent(ActivatorInfo.CheckClient(25376), 0);

                if (image_object.Height == 0)
                {
                    image_object.Height = image_dictionary.JoinComponent(ActivatorInfo.CheckClient(26114), 0);
                }

                if (image_object.DisplayWidth != 0)
                {
                    image_object.DpiX = image_object.Width * 72 / image_object.DisplayWidth;
                }

                if (image_object.DisplayHeight != 0)
                {
                    image_object.DpiY = image_object.Height * 72 / image_object.DisplayHeight;
                }

                // HandleInlineImage resolves the stream, colour space and bit depth using the
                // current resources. If it returns null, only the size, corners and DPI set above
                // are kept.
                var image_object_tmp = HandleInlineImage(new PdfContentStreamContainer(activator.ClearClient as PdfCosDictionaryContainer), image_dictionary, activator.DisconnectClient, null);

                if (image_object_tmp != null)
                {
                    image_object.ImageStream = image_object_tmp.ImageStream;
                    image_object.ColorSpace = image_object_tmp.ColorSpace;

                    image_object.BitsPerComponent = image_object_tmp.BitsPerComponent;
                }

                PdfVisualObject visualObject = new PdfImageVisualObject(image_object, contentStreamContainer);
                visualObject.CTM = new PdfMatrix(state.CTM);

                visualObject.GraphicsState = new PdfVisualObjectGraphicsState();

                visualObject.GraphicsState.ClippingPath = state.CheckPane;

                visualObject.GraphicsState.FillAlpha = state.FillAlpha;

                visualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;

                visualObject.GraphicsState.FillOverprint = state.FillOverprint;

                visualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;

                visualObject.GraphicsState.OverprintMode = state.OverprintMode;

                visualObject.GraphicsState.JoinMenu = state.EnableStub;

                visualObject.MarkedContentIdentifier = markedContentId;
                visualObject.OptionalContentGroup = CloneActivator;

                visualObjects.Add(visualObject);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                var name = objectOperands[0] as PdfCosName;

                HandleSetStrokeColorSpace(state, ((ActionCollection)context).ClearClient, name);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                var name = objectOperands[0] as PdfCosName;

                HandleSetFillColorSpace(state, ((ActionCollection)context).ClearClient, name);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColor)
            {
                HandleSetStrokeColor(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                // scn/SCN first apply the numeric components as usual. A name operand then matters
                // only when the colour space is already Pattern.
                HandleSetStrokeColor(state, doubleOperands);

                if (objectOperands.Count > 0)
                {
                    if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        PdfPattern pattern = null;

                        var name = objectOperands[0] as PdfCosName;

                        // The pattern is looked up by name. If the lookup fails, the pattern stays
                        // null but the colour space is still replaced and the name still recorded.
                        var pattern_dictionary = PdfContentStreamContainer.AddDrive(((ActionCollection)context).ClearClient, PdfNames.Pattern, name) as PdfCosDictionary;

                        if (pattern_dictionary != null)
                        {
                            pattern = PdfPattern.LoadConfig(pattern_dictionary);
                        }

                        state.StrokePatternColorID = name.Value;

                        state.StrokeColorSpace = new PdfPatternColorSpace(pattern);

                        state.StrokeColorSpace.PublishTemplate = name.Value;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColor)
            {
                HandleSetFillColor(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorN)
            {
                HandleSetFillColor(state, doubleOperands);

                if (objectOperands.Count > 0)
                {
                    // Same handling as the stroke branch above, applied to the fill colour space.
                    if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        PdfPattern pattern = null;

                        var name = objectOperands[0] as PdfCosName;

                        var pattern_dictionary = PdfContentStreamContainer.AddDrive(((ActionCollection)context).ClearClient, PdfNames.Pattern, name) as PdfCosDictionary;

                        if (pattern_dictionary != null)
                        {
                            pattern = PdfPattern.LoadConfig(pattern_dictionary);
                        }

                        state.FillPatternColorID = name.Value;

                        state.FillColorSpace = new PdfPatternColorSpace(pattern);

                        state.FillColorSpace.PublishTemplate = name.Value;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetRgbStroke)
            {
                HandleSetRgbStroke(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetRgbFill)
            {
                HandleSetRgbFill(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykStroke)
            {
                HandleSetCmykStroke(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykFill)
            {
                HandleSetCmykFill(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayStroke)
            {
                HandleSetGrayStroke(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayFill)
            {
                HandleSetGrayFill(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetShading)
            {
                // sh paints a shading directly as its own visual object. A missing or
                // non-dictionary Shading resource is ignored.
                if (objectOperands.Count > 0)
                {
                    var name = objectOperands[0] as PdfCosName;

                    var shading_dictionary = PdfContentStreamContainer.AddDrive(activator.ClearClient, PdfNames.Shading, name) as PdfCosDictionaryContainer;

                    if (shading_dictionary != null)
                    {
                        var shading = PdfShading.JoinMenu(shading_dictionary);

                        var visual_shading = new PdfShadingVisualObject(contentStreamContainer);

                        visual_shading.Shading = shading;

                        visual_shading.ShadingID = name.Value;

                        visual_shading.CTM = new PdfMatrix(state.CTM);

                        visual_shading.GraphicsState = new PdfVisualObjectGraphicsState();

                        visual_shading.GraphicsState.ClippingPath = state.CheckPane;

                        visual_shading.GraphicsState.FillAlpha = state.FillAlpha;

                        visual_shading.GraphicsState.StrokeAlpha = state.StrokeAlpha;

                        visual_shading.GraphicsState.FillOverprint = state.FillOverprint;

                        visual_shading.GraphicsState.StrokeOverprint = state.StrokeOverprint;

                        visual_shading.GraphicsState.OverprintMode = state.OverprintMode;

                        visual_shading.GraphicsState.JoinMenu = state.EnableStub;

                        visual_shading.MarkedContentIdentifier = markedContentId;

                        visual_shading.OptionalContentGroup = CloneActivator;

                        visualObjects.Add(visual_shading);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginText)
            {
                HandleBeginText(state);
            }
            else if (op == PdfContentStreamOperatorType.SetTextMatrix)
            {
                HandleSetTextMatrix(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPosition)
            {
                HandleMoveTextPosition(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
            {
                HandleMoveTextPositionSetLeading(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
            {
                HandleMoveStartNextTextLine(state);
            }
            else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
            {
                HandleSetCharacterSpacing(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetWordSpacing)
            {
                HandleSetWordSpacing(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
            {
                HandleSetTextHorizontalScaling(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextLeading)
            {
                HandleSetTextLeading(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextRendering)
            {
                HandleSetTextRendering(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextRise)
            {
                HandleSetTextRise(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                // Font selection goes only to the text parser, which keeps its own font state.
                textParser.ViewAddin(state);

                textParser.HandleOperator(op, doubleOperands, objectOperands);
            }
            else if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowText2 || op == PdfContentStreamOperatorType.ShowText3 || op == PdfContentStreamOperatorType.ShowText4)
            {
                textParser.ViewAddin(state);

                textParser.HandleOperator(op, doubleOperands, objectOperands);

                // After a show-text operator, the text parser leaves one or more items in
                // UpdateBuilder. Each becomes its own text visual object with snapshots of the
                // CTM, text matrix and spacing values.
                for (int i = 0; i < textParser.UpdateBuilder.Count; i++)
                {
                    var visualObject = new PdfTextVisualObject(textParser.UpdateBuilder[i], contentStreamContainer);
                    visualObject.RenderingMode = state.TextRenderingMode;

                    visualObject.CTM = new PdfMatrix(state.CTM);
                    visualObject.TextMatrix = new PdfMatrix(state.Tm);
                    visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
                    visualObject.GraphicsState.ClippingPath = state.CheckPane;
                    visualObject.GraphicsState.FillAlpha = state.FillAlpha;
                    visualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
                    visualObject.GraphicsState.FillOverprint = state.FillOverprint;
                    visualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;
                    visualObject.GraphicsState.OverprintMode = state.OverprintMode;
                    visualObject.GraphicsState.JoinMenu = state.EnableStub;
                    visualObject.CharacterSpacing = state.CharacterSpacing;
                    visualObject.WordSpacing = state.WordSpacing;
                    visualObject.HorizontalScaling = state.HorizontalScaling;
                    visualObject.TextLeading = state.TextLeading;
                    visualObject.TextRise = state.TextRise;
                    visualObject.OpenAssistant = state.FontDictionary;
                    visualObject.CopyForm = state.FontDictionaryID;
                    visualObject.MarkedContentIdentifier = markedContentId;
                    visualObject.OptionalContentGroup = CloneActivator;

                    visualObjects.Add(visualObject);
                }

                // Cleared so that the next show-text call does not emit these items a second time.
                textParser.UpdateBuilder.Clear();
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Builds the stroke pen for a path. A Pattern stroke colour space gives a PdfPatternPen,
        /// which needs the converted colour as a PdfPatternColor. Any other colour space gives a
        /// plain PdfPen. Line cap, join and dash settings are copied from the state in both cases.
        /// </summary>
        private void ApplyPen(PdfGraphicsState state, PdfPathVisualObject pathObject)
        {
            if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                pathObject.Pen = new PdfPatternPen((state.StrokeColorSpace.PublishProject(state.StrokeColor) as PdfPatternColor), state.LineWidth);
            }
            else
            {
                pathObject.Pen = new PdfPen(state.StrokeColorSpace.PublishProject(state.StrokeColor), state.LineWidth);
            }

            pathObject.Pen.LineCap = state.LineCap;

            pathObject.Pen.LineJoin = state.LineJoin;

            pathObject.Pen.DashPattern = state.DashPattern;

            pathObject.Pen.DashOffset = state.DashPhase;
        }

        /// <summary>
        /// Returns device-space copies of the accumulated path items by applying the current CTM to
        /// every point. Items without points, such as close-subpath, are copied unchanged. Any cm
        /// between building the path and painting it is therefore reflected here.
        /// </summary>
        private List<PdfPathItem> TransformCurrentPath(PdfGraphicsState state)
        {
            var pathitems = new List<PdfPathItem>();

            for (int i = 0; i < currentPath.Count; i++)
            {
                var pathItem = new PdfPathItem(currentPath[i]);

                if (pathItem.Points != null)
                {
                    for (int j = 0; j < pathItem.Points.Length; j++)
                    {
                        pathItem.Points[j] = state.CTM.TransformPoint(pathItem.Points[j]);
                    }
                }

                pathitems.Add(pathItem);
            }

            return pathitems;
        }

        /// <summary>
        /// Emits a stroked path with a pen and no brush, then starts a new empty currentPath so the
        /// next path begins fresh.
        /// </summary>
        private void StrokePath(PdfGraphicsState state)
        {
            var pathItems = TransformCurrentPath(state);

            PdfPathVisualObject visualObject = new PdfPathVisualObject(contentStreamContainer);
            visualObject.PathItems = new PdfPathItemCollection(pathItems);

            ApplyPen(state, visualObject);

            visualObject.CTM = new PdfMatrix(state.CTM);

            visualObject.GraphicsState = new PdfVisualObjectGraphicsState();

            visualObject.GraphicsState.ClippingPath = state.CheckPane;

            visualObject.GraphicsState.FillAlpha = state.FillAlpha;

            visualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;

            visualObject.GraphicsState.FillOverprint = state.FillOverprint;

            visualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;

            visualObject.GraphicsState.OverprintMode = state.OverprintMode;

            visualObject.GraphicsState.JoinMenu = state.EnableStub;

            visualObject.MarkedContentIdentifier = markedContentId;

            visualObject.OptionalContentGroup = CloneActivator;

            visualObjects.Add(visualObject);

            currentPath = new List<PdfPathItem>();
        }

        /// <summary>
        /// Emits a filled path. f* selects the even-odd (Alternate) rule, while f and its alternate
        /// form select non-zero winding.
        /// </summary>
        private void FillPath(PdfGraphicsState state, PdfContentStreamOperatorType op)
        {
            var pathItems = TransformCurrentPath(state);

            PdfPathVisualObject visualObject = new PdfPathVisualObject(contentStreamContainer);

            visualObject.PathItems = new PdfPathItemCollection(pathItems);

            // Only FillOddEven maps to Alternate. Every other operator that reaches this method
            // fills with Winding.
            visualObject.FillMode = (op == PdfContentStreamOperatorType.FillOddEven) ? PdfFillMode.Alternate : PdfFillMode.Winding;

            if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                visualObject.Brush = new PdfPatternBrush((state.FillColorSpace.PublishProject(state.FillColor) as PdfPatternColor));
            }
            else
            {
                visualObject.Brush = new PdfBrush(state.FillColorSpace.PublishProject(state.FillColor));
            }

            visualObject.CTM = new PdfMatrix(state.CTM);

            visualObject.GraphicsState = new PdfVisualObjectGraphicsState();

            visualObject.GraphicsState.ClippingPath = state.CheckPane;

            visualObject.GraphicsState.FillAlpha = state.FillAlpha;

            visualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;

            visualObject.GraphicsState.FillOverprint = state.FillOverprint;

            visualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;

            visualObject.GraphicsState.OverprintMode = state.OverprintMode;

            visualObject.GraphicsState.JoinMenu = state.EnableStub;

            visualObject.MarkedContentIdentifier = markedContentId;

            visualObject.OptionalContentGroup = CloneActivator;

            visualObjects.Add(visualObject);

            // A new list replaces the old one rather than clearing it. Items already placed into
            // the emitted PdfPathItemCollection come from TransformCurrentPath, not from this
            // list.
            currentPath = new List<PdfPathItem>();
        }

        /// <summary>
        /// Fill plus stroke in one object, with both a pen and a brush. It serves B, B*, b and b*,
        /// and the two even-odd variants choose Alternate.
        /// </summary>
        private void FillStrokePath(PdfGraphicsState state, PdfContentStreamOperatorType op)
        {
            var pathItems = TransformCurrentPath(state);

            PdfPathVisualObject visualObject = new PdfPathVisualObject(contentStreamContainer);

            visualObject.PathItems = new PdfPathItemCollection(pathItems);

            visualObject.FillMode = (op == PdfContentStreamOperatorType.FillEvenOddStroke || op == PdfContentStreamOperatorType.CloseFillEvenOddStroke) ? PdfFillMode.Alternate : PdfFillMode.Winding;

            ApplyPen(state, visualObject);

            if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                visualObject.Brush = new PdfPatternBrush((state.FillColorSpace.PublishProject(state.FillColor) as PdfPatternColor));
            }
            else
            {
                visualObject.Brush = new PdfBrush(state.FillColorSpace.PublishProject(state.FillColor));
            }

            visualObject.CTM = new PdfMatrix(state.CTM);

            visualObject.GraphicsState = new PdfVisualObjectGraphicsState();

            visualObject.GraphicsState.ClippingPath = state.CheckPane;

            visualObject.GraphicsState.FillAlpha = state.FillAlpha;

            visualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;

            visualObject.GraphicsState.FillOverprint = state.FillOverprint;

            visualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;

            visualObject.GraphicsState.OverprintMode = state.OverprintMode;

            visualObject.GraphicsState.JoinMenu = state.EnableStub;

            visualObject.MarkedContentIdentifier = markedContentId;

            visualObject.OptionalContentGroup = CloneActivator;

            visualObjects.Add(visualObject);

            currentPath = new List<PdfPathItem>();
        }

        /// <summary>
        /// Emits the clip region as a path object flagged IsClippingPath and stores it in the
        /// state's CheckPane, so each later object takes it as its ClippingPath. The assignment
        /// touches only the current top state, so a Q that pops it returns to the state below.
        /// </summary>
        private void ClipPath(PdfGraphicsState state, PdfContentStreamOperatorType op)
        {
            var pathItems = TransformCurrentPath(state);

            PdfPathVisualObject visualObject = new PdfPathVisualObject(contentStreamContainer);

            visualObject.PathItems = new PdfPathItemCollection(pathItems);

            visualObject.FillMode = (op == PdfContentStreamOperatorType.SetClipEvenOdd) ? PdfFillMode.Alternate : PdfFillMode.Winding;

            visualObject.IsClippingPath = true;

            visualObject.CTM = new PdfMatrix(state.CTM);

            visualObject.GraphicsState = new PdfVisualObjectGraphicsState();

            visualObject.GraphicsState.ClippingPath = state.CheckPane;

            visualObject.GraphicsState.FillAlpha = state.FillAlpha;

            visualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;

            visualObject.GraphicsState.FillOverprint = state.FillOverprint;

            visualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;

            visualObject.GraphicsState.OverprintMode = state.OverprintMode;

            visualObject.GraphicsState.JoinMenu = state.EnableStub;

            visualObject.MarkedContentIdentifier = markedContentId;

            visualObject.OptionalContentGroup = CloneActivator;

            visualObjects.Add(visualObject);

            // currentPath is not reset here, because in PDF the clip only takes effect with the
            // painting operator or n that follows.
            state.CheckPane = visualObject;
        }

        /// <summary>
        /// Handles n. An empty path emits nothing. If the most recent object is a clip, the path
        /// was already recorded by ClipPath and is simply dropped. Otherwise the path is emitted
        /// with no pen or brush.
        /// </summary>
        private void AddUnpaintedPath(PdfGraphicsState state)
        {
            if (currentPath.Count == 0)
            {
                return;
            }

            PdfPathVisualObject pdfPathVisualObject = null;

            if (visualObjects.Count > 0)
            {
                pdfPathVisualObject = visualObjects[visualObjects.Count - 1] as PdfPathVisualObject;

                if (pdfPathVisualObject != null && pdfPathVisualObject.IsClippingPath)
                {
                    currentPath = new List<PdfPathItem>();

                    return;
                }
            }

            var pathItems = TransformCurrentPath(state);

            pdfPathVisualObject = new PdfPathVisualObject(contentStreamContainer);

            pdfPathVisualObject.PathItems = new PdfPathItemCollection(pathItems);

            pdfPathVisualObject.CTM = new PdfMatrix(state.CTM);

            pdfPathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();

            pdfPathVisualObject.GraphicsState.ClippingPath = state.CheckPane;

            pdfPathVisualObject.GraphicsState.FillAlpha = state.FillAlpha;

            pdfPathVisualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;

            pdfPathVisualObject.GraphicsState.FillOverprint = state.FillOverprint;

            pdfPathVisualObject.GraphicsState.StrokeOverprint = state.StrokeOverprint;

            pdfPathVisualObject.GraphicsState.OverprintMode = state.OverprintMode;

            pdfPathVisualObject.GraphicsState.JoinMenu = state.EnableStub;

            pdfPathVisualObject.MarkedContentIdentifier = markedContentId;

            pdfPathVisualObject.OptionalContentGroup = CloneActivator;

            visualObjects.Add(pdfPathVisualObject);

            currentPath = new List<PdfPathItem>();
        }

        #endregion Private Methods

        #region Variables

        /// <summary>
        /// One entry per open BDC/BMC plus the root group. The top entry is the group stamped on
        /// new objects.
        /// </summary>
        private Stack<PdfOptionalContentBase> optionalContentStack;

        /// <summary>
        /// Handles font selection, text showing and BDC forwarding, and exposes its produced items
        /// through UpdateBuilder.
        /// </summary>
        private DomainEditor textParser;

        /// <summary>
        /// Path items in user space, built up between path construction operators and the next
        /// painting, clipping or n operator.
        /// </summary>
        private List<PdfPathItem> currentPath;

        /// <summary>
        /// Output list, in content-stream order, returned through PublishSelection.
        /// </summary>
        private List<PdfVisualObject> visualObjects;

        /// <summary>
        /// Current marked-content identifier, -1 when none is active.
        /// </summary>
        private int markedContentId;

        /// <summary>
        /// Nesting depth of marked content since the identifier was set. Zero means the next EMC
        /// clears the identifier.
        /// </summary>
        private int markedContentDepth;

        /// <summary>
        /// Form streams currently being parsed on this nesting path. It is shared by reference with
        /// nested parsers and compared by reference to block re-entry.
        /// </summary>
        private List<PdfCosStream> formStreams;

        #endregion Variables
    }
}
