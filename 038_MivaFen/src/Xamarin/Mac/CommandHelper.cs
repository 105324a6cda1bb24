/*
 * Walks a PDF content stream one operator at a time and turns it into a list of visual objects:
 * paths, clipping paths, images, shadings, text runs and, optionally, form wrappers. Each object
 * carries the CTM, clip, alpha, overprint and ExtGState name current at that moment, plus the
 * active marked-content identifier and optional content group. State operators change the top of
 * the inherited graphicsState stack, and path operators append untransformed items to a pending
 * list. Painting operators map that list through the CTM, emit one object and start a new list.
 * Font selection and text showing go to a MemoryScope helper. Form XObjects are parsed by a nested
 * CommandHelper whose results are wrapped or merged, and callers read everything through
 * SplitSolution.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.OptionalContent;
using MivaFen.Imaging;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Subclass of PdfContentParser that overrides HandleOperator. Everything it collects stays in
    /// instance fields, so each content stream, including each form XObject, is handled by its own
    /// instance.
    /// </summary>
    internal class CommandHelper : PdfContentParser
    {
        /// <summary>
        /// Optional content group in force at each marked-content level. The constructor seeds it
        /// with the inherited group, which may be null; BDC and BMC push, EMC pops, and AddForm
        /// reads the top.
        /// </summary>
        private Stack<PdfOptionalContentBase> filterCollection;
        /// <summary>
        /// Text helper that receives BDC, Tf and the text-showing operators. It is synced with the
        /// current state before each forwarded call, and its InsertVector holds the text items a
        /// show operator produced.
        /// </summary>
        private MemoryScope previousFilter;
        /// <summary>
        /// Items of the path under construction, still in user space. Every painting operator
        /// except a clip replaces this with a new empty list once its object is emitted.
        /// </summary>
        private List<PdfPathItem> outputID;
        /// <summary>
        /// Visual objects emitted so far, in content-stream order. It is exposed through
        /// SplitSolution, and a parent parser wraps or merges it for form XObjects.
        /// </summary>
        private List<PdfVisualObject> categoryID;
        /// <summary>
        /// Marked-content identifier stamped on every emitted object, with -1 meaning none. A value
        /// passed to the constructor lets a form start with its caller's identifier.
        /// </summary>
        private int containerInitialized;
        /// <summary>
        /// Nesting depth of marked-content sequences, counted while an identifier is active. When
        /// an EMC leaves it at zero, the identifier is cleared.
        /// </summary>
        private int lastGenerator;

        /// <summary>
        /// Constructor for a top-level stream. It starts from a new default graphics state and no
        /// inherited optional content group.
        /// </summary>
        internal CommandHelper(PdfContentStreamContainer displayMap, int mousePosition, byte[] serviceOptions) : this(new PdfGraphicsState(), displayMap, mousePosition, null, serviceOptions)
        {
        }

        /// <summary>
        /// Constructor used for nested form XObjects. initialState goes to the base parser,
        /// mousePosition is the inherited marked-content identifier (-1 for none) and dicomMap is
        /// the inherited optional content group.
        /// </summary>
        internal CommandHelper(PdfGraphicsState initialState, PdfContentStreamContainer displayMap, int mousePosition, PdfOptionalContentBase dicomMap, byte[] serviceOptions) : base(displayMap, initialState, serviceOptions)
        {
            categoryID = new List<PdfVisualObject>();
            previousFilter = new MemoryScope(displayMap, initialState, mousePosition, serviceOptions);
            outputID = new List<PdfPathItem>();
            containerInitialized = mousePosition;
            lastGenerator = 0;

            // Pushing the inherited group, even when it is null, gives the stack a bottom entry,
            // so balanced EMC pops never empty it before the stream ends.
            filterCollection = new Stack<PdfOptionalContentBase>();
            filterCollection.Push(dicomMap);
        }

        /// <summary>
        /// Current optional content group: the top of filterCollection. It is null when the stack
        /// is empty (after more EMCs than begins) or when the top entry itself is null.
        /// </summary>
        internal PdfOptionalContentBase AddForm
        {
            get
            {
                PdfOptionalContentBase result = null;
                if (filterCollection.Count > 0)
                {
                    result = filterCollection.Peek();
                }
                return result;
            }
        }

        /// <summary>
        /// Returns the live list of collected objects, not a copy; a parent parser reads it after
        /// ParseContent returns.
        /// </summary>
        internal List<PdfVisualObject> SplitSolution
        {
            get
            {
                return categoryID;
            }
        }

        /// <summary>
        /// Handles a single operator. Each branch reads or changes the state on top of
        /// graphicsState and returns, so at most one branch runs per call; operators matched by no
        /// branch are ignored.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {

            // A parent parser assigns Context to a nested instance only after constructing it, so
            // the text helper's context is refreshed here on every call rather than in the
            // constructor.
            XmlFileFactory session = context as XmlFileFactory;
            previousFilter.Context = session;

            // currentState is the live top of the stack, so the state-setting branches below
            // change it in place.
            PdfGraphicsState currentState = graphicsState.Peek();

            if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {

                // flag is true only when the tag operand is a name equal to the string
                // ActionProvider.InsertToolbox returns for this key. Only such a tag lets a name
                // property operand select a group.
                bool flag = false;
                PdfOptionalContentBase container = AddForm;

                if (objectOperands.Count > 0)
                {
                    PdfCosName name = objectOperands[0] as PdfCosName;
                    flag = ((name != null) && (name.Value == ActionProvider.InsertToolbox(454854)));

                }

                if (objectOperands.Count > 1)
                {
                    PdfCosDictionary dictionary = objectOperands[1] as PdfCosDictionary;
                    if (dictionary != null)
                    {
                        // An MCID is adopted only when none is active, so an identifier from an
                        // outer sequence, or from the caller of a form, wins over nested ones. A
                        // dictionary without MCID yields -1 and changes nothing.
                        int id = dictionary.PublishConfig(PdfNames.MCID, -1);
                        if ((id != -1) && (containerInitialized == -1))
                        {
                            containerInitialized = id;
                        }
                    }

                    // When the property operand is a name, and the tag qualified, the group is
                    // resolved through the container by that name. Otherwise container keeps the
                    // current group, so other sequences inherit it.
                    PdfCosName source = objectOperands[1] as PdfCosName;
                    if ((source != null) && flag)
                    {
                        string groupID = source.Value;
                        container = contentStreamContainer.IncreaseProcess(groupID);
                    }
                }

                // Depth counts only while an identifier is active. Example: BDC with MCID 5 and
                // nothing active sets the identifier to 5 and the depth to 1. A nested BMC makes
                // the depth 2, and two EMCs bring it back to 0 and reset the identifier to -1.
                if (containerInitialized != -1)
                {
                    lastGenerator++;
                }

                // The push happens before forwarding, so the stack depth matches the sequence
                // nesting. The text helper is then synced with the current state and also sees the
                // BDC.
                filterCollection.Push(container);
                previousFilter.ExitAspect(currentState);
                previousFilter.HandleOperator(op, doubleOperands, objectOperands, ancestors);
                return;
            }
            // BMC has no properties. It repeats the current group so the matching EMC pops a
            // balanced entry, and it raises the depth only while an identifier is active.
            if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                if (lastGenerator > 0)
                {
                    lastGenerator++;
                }

                filterCollection.Push(AddForm);
                return;
            }
            // Any EMC that leaves the depth at zero clears the identifier, including one inherited
            // through the constructor when no BDC raised the depth. The pop is skipped on an empty
            // stack, so extra EMCs do not throw here; the popped group is not used.
            if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                if (lastGenerator > 0)
                {
                    lastGenerator--;
                }

                if (lastGenerator == 0)
                {
                    containerInitialized = -1;
                }
                if (filterCollection.Count > 0)
                {
                    PdfOptionalContentBase group = filterCollection.Pop();
                }
                return;
            }


            // q pushes a new state filled from the current one, so changes made until the matching
            // Q affect only the pushed state.
            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                PdfGraphicsState newState = new PdfGraphicsState();
                newState.UpdateFromGraphicsState(currentState);
                graphicsState.Push(newState);
                return;
            }

            // Q discards the top state and makes the state that was current before the matching q
            // current again.
            if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                PdfGraphicsState historyToView = graphicsState.Pop();
                return;
            }

            // gs records the ExtGState resource name on the state, then looks the dictionary up
            // among the current resources. Each absent key falls back to the state's present
            // value, so only the parameters the dictionary lists change.
            if (op == PdfContentStreamOperatorType.SetGraphicsState)
            {
                PdfCosName gsid = objectOperands[0] as PdfCosName;
                currentState.EnableDrive = gsid.Value;
                PdfCosDictionary gs = PdfContentStreamContainer.DetachBuilder((context as XmlFileFactory).AddSelection, PdfNames.ExtGState, gsid) as PdfCosDictionary;
                if (gs != null)
                {
                    currentState.LineWidth = gs.GetKeyValueAsNumber(PdfNames.LW, currentState.LineWidth);
                    currentState.LineCap = (PdfLineCap)(int)gs.GetKeyValueAsNumber(PdfNames.LC, (int)currentState.LineCap);
                    currentState.LineJoin = (PdfLineJoin)(int)gs.GetKeyValueAsNumber(PdfNames.LJ, (int)currentState.LineJoin);
                    currentState.MiterLimit = gs.GetKeyValueAsNumber(PdfNames.ML, currentState.MiterLimit);
                    currentState.FillAlpha = gs.GetKeyValueAsNumber(PdfNames.ca, currentState.FillAlpha);
                    currentState.StrokeAlpha = gs.GetKeyValueAsNumber(PdfNames.CA, currentState.StrokeAlpha);
                    currentState.FillOverprint = gs.GetKeyValueAsBool(PdfNames.op, currentState.FillOverprint);
                    currentState.StrokeOverprint = gs.GetKeyValueAsBool(PdfNames.OP, currentState.StrokeOverprint);
                    currentState.OverprintMode = gs.PublishConfig(PdfNames.OPM, currentState.OverprintMode);

                    // The blend mode string loses its first character, then is matched to a
                    // PdfBlendMode member case-insensitively. Any exception, such as for an
                    // unknown mode name, is swallowed and the previous blend mode stays.
                    try
                    {
                        string bm = gs.GetKeyValueAsString(PdfNames.BM, ActionProvider.InsertToolbox(14920));
                        currentState.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), bm.Substring(1), true);
                    }
                    catch
                    {
                    }
                }
                return;
            }

            if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                HandleConcatenateMatrix(currentState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetLineWidth)
            {
                HandleSetLineWidth(currentState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetLineCap)
            {
                HandleSetLineCap(currentState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetLineJoin)
            {
                HandleSetLineJoin(currentState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetLineDashPattern)
            {
                HandleSetLineDashPattern(currentState, doubleOperands, objectOperands);
                return;
            }

            // Coordinates are read starting at index 1 of doubleOperands and kept in user space.
            // The CTM is applied only when the path is painted, in DisableSolution.
            if ((op == PdfContentStreamOperatorType.MoveTo) || (op == PdfContentStreamOperatorType.LineTo))
            {
                PdfPathItem item = new PdfPathItem((op == PdfContentStreamOperatorType.MoveTo) ? PdfPathItemType.MoveTo : PdfPathItemType.LineTo);
                item.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]) };
                outputID.Add(item);
                return;
            }

            // c carries two control points and the end point, in operand order.
            if (op == PdfContentStreamOperatorType.CCurveTo)
            {
                PdfPathItem item = new PdfPathItem(PdfPathItemType.CCurveTo);
                item.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[3], doubleOperands[4]), new PdfPoint(doubleOperands[5], doubleOperands[6]) };
                outputID.Add(item);
                return;
            }

            // v and y supply only two points; which control point is left out is recorded by the
            // item type.
            if ((op == PdfContentStreamOperatorType.VCurveTo) || (op == PdfContentStreamOperatorType.YCurveTo))
            {
                PdfPathItem item = new PdfPathItem((op == PdfContentStreamOperatorType.VCurveTo) ? PdfPathItemType.VCurveTo : PdfPathItemType.YCurveTo);
                item.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[3], doubleOperands[4]) };
                outputID.Add(item);
                return;
            }

            // re is stored as two corners, the origin and the opposite corner. Example: re 10 20
            // 30 40 gives (10,20) and (40,60).
            if (op == PdfContentStreamOperatorType.Rectangle)
            {
                PdfPathItem item = new PdfPathItem(PdfPathItemType.Rectangle);
                item.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[1] + doubleOperands[3], doubleOperands[2] + doubleOperands[4]) };
                outputID.Add(item);
                return;
            }

            // h adds a close marker with no points; DisableSolution passes point-less items
            // through untouched.
            if (op == PdfContentStreamOperatorType.CloseSubpath)
            {
                PdfPathItem item = new PdfPathItem(PdfPathItemType.CloseSubpath);
                outputID.Add(item);
                return;
            }

            // S strokes only, through InsertPage.
            if (op == PdfContentStreamOperatorType.Stroke)
            {
                InsertPage(currentState);
                return;
            }

            // s appends a close item before stroking, so the emitted path ends with it.
            if (op == PdfContentStreamOperatorType.CloseStroke)
            {
                PdfPathItem item = new PdfPathItem(PdfPathItemType.CloseSubpath);
                outputID.Add(item);

                InsertPage(currentState);
                return;
            }

            // f, F and f* fill only; ProcessReference picks even-odd only for f*.
            if ((op == PdfContentStreamOperatorType.FillNonZero) || (op == PdfContentStreamOperatorType.FillNonZero2) || (op == PdfContentStreamOperatorType.FillOddEven))
            {
                ProcessReference(currentState, op);
                return;
            }

            // B and B* fill and stroke in one object.
            if ((op == PdfContentStreamOperatorType.FillNonZeroStroke) || (op == PdfContentStreamOperatorType.FillEvenOddStroke))
            {
                BatchBuildCommand(currentState, op);
                return;
            }

            // b and b* append a close item, then fill and stroke.
            if ((op == PdfContentStreamOperatorType.CloseFillNonZeroStroke) || (op == PdfContentStreamOperatorType.CloseFillEvenOddStroke))
            {
                PdfPathItem item = new PdfPathItem(PdfPathItemType.CloseSubpath);
                outputID.Add(item);

                BatchBuildCommand(currentState, op);
                return;
            }

            // n ends the path without painting; ClearOutline decides whether the pending items are
            // dropped or kept as an unpainted path.
            if (op == PdfContentStreamOperatorType.EndPath)
            {
                ClearOutline(currentState);
                return;
            }

            // W and W* emit a clipping object right away but leave the pending items in place. The
            // paint operator or n that follows in the stream therefore still sees the same path.
            if ((op == PdfContentStreamOperatorType.SetClipNonZero) || (op == PdfContentStreamOperatorType.SetClipEvenOdd))
            {
                QuoteActivator(currentState, op);
                return;
            }

            // Do looks the XObject stream up by name in the session's current resources. A missing
            // entry, or a subtype matching neither branch, produces nothing.
            if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                PdfCosName xobjectID = objectOperands[0] as PdfCosName;
                PdfCosStream xobject = PdfContentStreamContainer.DetachBuilder(session.AddSelection, PdfNames.XObject, xobjectID) as PdfCosStream;
                if (xobject != null)
                {
                    string subtype = xobject.RemoveToolbar(ActionProvider.InsertToolbox(439), "");
                    if (subtype == ActionProvider.InsertToolbox(12840))
                    {
                        // Pixel data is decoded only when session.UpdatePane is set. Otherwise an
                        // empty PdfVisualImage carries just the geometry and dictionary values.
                        PdfVisualImage image = session.UpdatePane ? PdfImageDecoder.Decode(xobject, false, true, false, null) : new PdfVisualImage();
                        image.CosStream = xobject;
                        image.ImageID = xobjectID.Value;

                        // An image fills the unit square of image space, so mapping its four
                        // corners through the CTM gives the quadrilateral it covers on the page.
                        PdfPoint[] imageCorners = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
                        currentState.CTM.TransformPoints(imageCorners);

                        image.ImageCorners = imageCorners;
                        image.Width = xobject.PublishConfig(PdfNames.Width, 0);
                        image.Height = xobject.PublishConfig(PdfNames.Height, 0);
                        // DPI is pixels per inch of displayed size, at 72 units per inch. Example:
                        // 300 pixels over 144 display units gives 150. A zero display size leaves
                        // the DPI unset instead of dividing by zero.
                        if (image.DisplayWidth != 0)
                        {
                            image.DpiX = image.Width * 72 / image.DisplayWidth;
                        }
                        if (image.DisplayHeight != 0)
                        {
                            image.DpiY = image.Height * 72 / image.DisplayHeight;
                        }
                        // Bits per component defaults to 0 when the key is absent. A color space
                        // is built only when the stream dictionary has one.
                        image.BitsPerComponent = xobject.PublishConfig(PdfNames.BitsPerComponent, 0);
                        if (xobject[PdfNames.ColorSpace] != null)
                        {
                            image.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(xobject[PdfNames.ColorSpace]);
                        }

                        // Values are read at this moment into a new PdfVisualObjectGraphicsState,
                        // and the CTM into a new PdfMatrix. ClippingPath refers to the clipping
                        // object most recently set on the state.
                        PdfVisualObject visualObject = new PdfImageVisualObject(image, contentStreamContainer);
                        visualObject.CTM = new PdfMatrix(currentState.CTM);
                        visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
                        visualObject.GraphicsState.ClippingPath = currentState.ChangeStore;
                        visualObject.GraphicsState.FillAlpha = currentState.FillAlpha;
                        visualObject.GraphicsState.StrokeAlpha = currentState.StrokeAlpha;
                        visualObject.GraphicsState.FillOverprint = currentState.FillOverprint;
                        visualObject.GraphicsState.StrokeOverprint = currentState.StrokeOverprint;
                        visualObject.GraphicsState.OverprintMode = currentState.OverprintMode;
                        visualObject.GraphicsState.SplitAspect = currentState.EnableDrive;
                        visualObject.MarkedContentIdentifier = containerInitialized;
                        visualObject.OptionalContentGroup = AddForm;

                        categoryID.Add(visualObject);
                        return;
                    }
                    else if (subtype == ActionProvider.InsertToolbox(14555))
                    {
                        // A form already on the ancestor chain is skipped, which breaks cycles. A
                        // form that reaches itself, directly or through another form, would
                        // otherwise recurse without end.
                        if (ancestors.Contains(xobject))
                        {

                            return;
                        }

                        bool recursionAccess = ancestors.Add(xobject);

                        // A form Matrix is multiplied into the CTM of the state returned by
                        // PdfGraphicsState.Create. That state then serves both the nested parse
                        // and the corner mapping below.
                        PdfCosArray matrix = xobject[PdfNames.Matrix] as PdfCosArray;
                        if (matrix != null)
                        {
                            PdfMatrix submatrix = new PdfMatrix(matrix.ChangeStore());
                            currentState = PdfGraphicsState.Create(currentState);
                            currentState.CTM.Multiply(submatrix);
                        }

                        // The nested parser inherits the current identifier, optional content
                        // group and work buffer. During the parse the session's resources are
                        // switched to the form and the form's Parent points at the outer
                        // resources; afterwards both are restored and the form leaves the ancestor
                        // set.
                        CommandHelper xObjectParser = new CommandHelper(currentState, new PdfFormXObject(xobject), containerInitialized, AddForm, workBuffer);
                        xobject[PdfNames.Parent] = session.AddSelection;
                        PdfCosDictionary previoudResourcesDictionary = session.AddSelection;
                        session.AddSelection = xobject;
                        xObjectParser.Context = session;
                        xObjectParser.ParseContent(xobject.DecodedStream, true, true, ancestors);
                        xobject[PdfNames.Parent] = null;
                        session.AddSelection = previoudResourcesDictionary;
                        ancestors.Remove(xobject);

                        // When session.CopyMenu is set, the form's objects are wrapped in one form
                        // object. Otherwise they are appended directly to this parser's list.
                        if (session.CopyMenu)
                        {
                            PdfPoint[] xFormObjectCorners = null;
                            double minx = 0, miny = 0, maxx = 0, maxy = 0;
                            // BBox corners are normalised with Min and Max, so a reversed box
                            // works. Example: BBox [100 0 0 50] gives min (0,0) and max (100,50),
                            // so width 100 and height 50. Without a BBox the corners stay null and
                            // the width and height are 0.
                            PdfCosArray bboxArray = xobject[PdfNames.BBox] as PdfCosArray;
                            if (bboxArray != null)
                            {
                                double[] bbox = bboxArray.ChangeStore();
                                minx = Math.Min(bbox[0], bbox[2]);
                                miny = Math.Min(bbox[1], bbox[3]);
                                maxx = Math.Max(bbox[0], bbox[2]);
                                maxy = Math.Max(bbox[1], bbox[3]);
                                xFormObjectCorners = new PdfPoint[] { new PdfPoint(minx, miny), new PdfPoint(maxx, miny), new PdfPoint(maxx, maxy), new PdfPoint(minx, maxy) };
                                currentState.CTM.TransformPoints(xFormObjectCorners);
                            }

                            // The nested results go into a new list, so the wrapper gets its own
                            // collection.
                            List<PdfVisualObject> objects = new List<PdfVisualObject>();
                            for (int i = 0; i < xObjectParser.SplitSolution.Count; i++)
                            {
                                objects.Add(xObjectParser.SplitSolution[i]);
                            }

                            PdfFormXObjectVisualObject visualObject = new PdfFormXObjectVisualObject(contentStreamContainer);
                            visualObject.FormXObjectID = xobjectID.Value;
                            visualObject.VisualObjects = new PdfVisualObjectCollection(objects);
                            visualObject.CTM = new PdfMatrix(currentState.CTM);
                            visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
                            visualObject.GraphicsState.FillAlpha = currentState.FillAlpha;
                            visualObject.GraphicsState.StrokeAlpha = currentState.StrokeAlpha;
                            visualObject.GraphicsState.ClippingPath = currentState.ChangeStore;
                            visualObject.GraphicsState.FillOverprint = currentState.FillOverprint;
                            visualObject.GraphicsState.StrokeOverprint = currentState.StrokeOverprint;
                            visualObject.GraphicsState.OverprintMode = currentState.OverprintMode;
                            visualObject.GraphicsState.SplitAspect = currentState.EnableDrive;
                            visualObject.FormXObjectCorners = xFormObjectCorners;
                            visualObject.Width = maxx - minx;
                            visualObject.Height = maxy - miny;
                            // A Group dictionary on the form becomes the wrapper's transparency
                            // group description.
                            PdfCosDictionary groupDictionary = xobject[PdfNames.Group] as PdfCosDictionary;
                            if (groupDictionary != null)
                            {
                                visualObject.TransparencyGroup = PdfGroupXObject.BatchBuildSelection(groupDictionary);
                            }
                            // The wrapper carries the identifier and group active at the Do; its
                            // children keep whatever they had during the nested parse.
                            visualObject.MarkedContentIdentifier = containerInitialized;
                            visualObject.OptionalContentGroup = AddForm;

                            categoryID.Add(visualObject);
                        }
                        else
                        {
                            for (int i = 0; i < xObjectParser.SplitSolution.Count; i++)
                            {
                                categoryID.Add(xObjectParser.SplitSolution[i]);
                            }
                        }
                        return;
                    }
                }
                return;
            }

            // BI reads its parameter dictionary from workBuffer. An inline image has no resource
            // name, so ImageID is null.
            if (op == PdfContentStreamOperatorType.BeginImage)
            {
                PdfCosDictionary imageParameters = handlerCollection.SplitAspect(workBuffer, 0, 0);
                PdfVisualImage image = new PdfVisualImage();
                image.ImageID = null;

                PdfPoint[] imageCorners = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
                currentState.CTM.TransformPoints(imageCorners);

                image.ImageCorners = imageCorners;
                // Width and height each try a first key and fall back to a second key when the
                // first gives 0.
                image.Width = imageParameters.PublishConfig(ActionProvider.InsertToolbox(25363), 0);
                if (image.Width == 0)
                {
                    image.Width = imageParameters.PublishConfig(ActionProvider.InsertToolbox(13143), 0);
                }
                image.Height = imageParameters.PublishConfig(ActionProvider.InsertToolbox(25376), 0);
                if (image.Height == 0)
                {
                    image.Height = imageParameters.PublishConfig(ActionProvider.InsertToolbox(26114), 0);
                }

                if (image.DisplayWidth != 0)
                {
                    image.DpiX = image.Width * 72 / image.DisplayWidth;
                }
                if (image.DisplayHeight != 0)
                {
                    image.DpiY = image.Height * 72 / image.DisplayHeight;
                }

                // Image bytes come from HandleInlineImage, using a container over the current
                // resources. If it returns null, the object keeps only its geometry and size.
                PdfVisualImage imageData = HandleInlineImage(new PdfContentStreamContainer(session.AddSelection as PdfCosDictionaryContainer), imageParameters, session.UpdatePane, null);
                if (imageData != null)
                {
                    image.ImageStream = imageData.ImageStream;
                    image.ColorSpace = imageData.ColorSpace;
                    image.BitsPerComponent = imageData.BitsPerComponent;
                }

                PdfVisualObject visualObject = new PdfImageVisualObject(image, contentStreamContainer);
                visualObject.CTM = new PdfMatrix(currentState.CTM);
                visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
                visualObject.GraphicsState.ClippingPath = currentState.ChangeStore;
                visualObject.GraphicsState.FillAlpha = currentState.FillAlpha;
                visualObject.GraphicsState.StrokeAlpha = currentState.StrokeAlpha;
                visualObject.GraphicsState.FillOverprint = currentState.FillOverprint;
                visualObject.GraphicsState.StrokeOverprint = currentState.StrokeOverprint;
                visualObject.GraphicsState.OverprintMode = currentState.OverprintMode;
                visualObject.GraphicsState.SplitAspect = currentState.EnableDrive;
                visualObject.MarkedContentIdentifier = containerInitialized;
                visualObject.OptionalContentGroup = AddForm;
                categoryID.Add(visualObject);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                HandleSetStrokeColorSpace(currentState, session.AddSelection, objectOperands[0] as PdfCosName);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                HandleSetFillColorSpace(currentState, session.AddSelection, objectOperands[0] as PdfCosName);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetStrokeColor)
            {
                HandleSetStrokeColor(currentState, doubleOperands);
                return;
            }

            // SCN passes its components to HandleSetStrokeColor first. A name operand then matters
            // only when the stroke space is a pattern space. If the pattern dictionary is not
            // found, the new pattern color space is built with a null pattern, but the name is
            // still recorded.
            if (op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                HandleSetStrokeColor(currentState, doubleOperands);
                if (objectOperands.Count > 0)
                {
                    if (currentState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        PdfPattern pattern = null;
                        PdfCosName patternID = objectOperands[0] as PdfCosName;
                        PdfCosDictionary patternDictionary = PdfContentStreamContainer.DetachBuilder((context as XmlFileFactory).AddSelection, PdfNames.Pattern, patternID) as PdfCosDictionary;
                        if (patternDictionary != null)
                        {
                            pattern = PdfPattern.PrintStore(patternDictionary);
                        }
                        // The pattern name is stored both on the state and on the new color space.
                        currentState.StrokePatternColorID = patternID.Value;
                        currentState.StrokeColorSpace = new PdfPatternColorSpace(pattern);
                        currentState.StrokeColorSpace.AddSelection = patternID.Value;
                    }
                }
                return;
            }

            if (op == PdfContentStreamOperatorType.SetFillColor)
            {
                HandleSetFillColor(currentState, doubleOperands);
                return;
            }

            // scn does the same as SCN, applied to the fill side of the state.
            if (op == PdfContentStreamOperatorType.SetFillColorN)
            {
                HandleSetFillColor(currentState, doubleOperands);
                if (objectOperands.Count > 0)
                {
                    if (currentState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        PdfPattern pattern = null;
                        PdfCosName patternID = objectOperands[0] as PdfCosName;
                        PdfCosDictionary patternDictionary = PdfContentStreamContainer.DetachBuilder((context as XmlFileFactory).AddSelection, PdfNames.Pattern, patternID) as PdfCosDictionary;
                        if (patternDictionary != null)
                        {
                            pattern = PdfPattern.PrintStore(patternDictionary);
                        }
                        currentState.FillPatternColorID = patternID.Value;
                        currentState.FillColorSpace = new PdfPatternColorSpace(pattern);
                        currentState.FillColorSpace.AddSelection = patternID.Value;
                    }
                }
                return;
            }

            if (op == PdfContentStreamOperatorType.SetRgbStroke)
            {
                HandleSetRgbStroke(currentState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetRgbFill)
            {
                HandleSetRgbFill(currentState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetCmykStroke)
            {
                HandleSetCmykStroke(currentState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetCmykFill)
            {
                HandleSetCmykFill(currentState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetGrayStroke)
            {
                HandleSetGrayStroke(currentState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetGrayFill)
            {
                HandleSetGrayFill(currentState, doubleOperands);
                return;
            }

            // sh paints a shading without a path; an unknown shading name produces nothing.
            if (op == PdfContentStreamOperatorType.SetShading)
            {
                if (objectOperands.Count > 0)
                {
                    PdfCosName shadingID = objectOperands[0] as PdfCosName;
                    PdfCosDictionaryContainer shadingDictionary = PdfContentStreamContainer.DetachBuilder(session.AddSelection, PdfNames.Shading, shadingID) as PdfCosDictionaryContainer;
                    if (shadingDictionary != null)
                    {
                        // PdfShading.SplitAspect builds the shading from its dictionary, and the
                        // object gets the same state snapshot as other painted objects.
                        PdfShading shading = PdfShading.SplitAspect(shadingDictionary);

                        PdfShadingVisualObject visualObject = new PdfShadingVisualObject(contentStreamContainer);
                        visualObject.Shading = shading;
                        visualObject.ShadingID = shadingID.Value;
                        visualObject.CTM = new PdfMatrix(currentState.CTM);
                        visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
                        visualObject.GraphicsState.ClippingPath = currentState.ChangeStore;
                        visualObject.GraphicsState.FillAlpha = currentState.FillAlpha;
                        visualObject.GraphicsState.StrokeAlpha = currentState.StrokeAlpha;
                        visualObject.GraphicsState.FillOverprint = currentState.FillOverprint;
                        visualObject.GraphicsState.StrokeOverprint = currentState.StrokeOverprint;
                        visualObject.GraphicsState.OverprintMode = currentState.OverprintMode;
                        visualObject.GraphicsState.SplitAspect = currentState.EnableDrive;
                        visualObject.MarkedContentIdentifier = containerInitialized;
                        visualObject.OptionalContentGroup = AddForm;

                        categoryID.Add(visualObject);
                    }
                }
                return;
            }

            // Text positioning and text state operators update currentState through the inherited
            // handlers.
            if (op == PdfContentStreamOperatorType.BeginText)
            {
                HandleBeginText(currentState);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetTextMatrix)
            {
                HandleSetTextMatrix(currentState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.MoveTextPosition)
            {
                HandleMoveTextPosition(currentState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
            {
                HandleMoveTextPositionSetLeading(currentState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
            {
                HandleMoveStartNextTextLine(currentState);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
            {
                HandleSetCharacterSpacing(currentState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetWordSpacing)
            {
                HandleSetWordSpacing(currentState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
            {
                HandleSetTextHorizontalScaling(currentState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetTextLeading)
            {
                HandleSetTextLeading(currentState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetTextRendering)
            {
                HandleSetTextRendering(currentState, doubleOperands);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetTextRise)
            {
                HandleSetTextRise(currentState, doubleOperands);
                return;
            }

            // Tf is only forwarded to the text helper, after syncing the helper with the current
            // state.
            if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                previousFilter.ExitAspect(currentState);
                previousFilter.HandleOperator(op, doubleOperands, objectOperands, ancestors);
                return;
            }

            // For text showing, the helper turns the operator into items in InsertVector. Each
            // item becomes a text object with the current text settings, font dictionary and font
            // identifier. Clearing InsertVector afterwards keeps the next show operator from
            // emitting the same items again.
            if ((op == PdfContentStreamOperatorType.ShowText) || (op == PdfContentStreamOperatorType.ShowText2) || (op == PdfContentStreamOperatorType.ShowText3) || (op == PdfContentStreamOperatorType.ShowText4))
            {
                previousFilter.ExitAspect(currentState);
                previousFilter.HandleOperator(op, doubleOperands, objectOperands, ancestors);

                for (int i = 0; i < previousFilter.InsertVector.Count; i++)
                {
                    PdfTextVisualObject visualObject = new PdfTextVisualObject(previousFilter.InsertVector[i], contentStreamContainer);
                    visualObject.RenderingMode = currentState.TextRenderingMode;
                    visualObject.CTM = new PdfMatrix(currentState.CTM);
                    visualObject.TextMatrix = new PdfMatrix(currentState.Tm);
                    visualObject.GraphicsState = new PdfVisualObjectGraphicsState();
                    visualObject.GraphicsState.ClippingPath = currentState.ChangeStore;
                    visualObject.GraphicsState.FillAlpha = currentState.FillAlpha;
                    visualObject.GraphicsState.StrokeAlpha = currentState.StrokeAlpha;
                    visualObject.GraphicsState.FillOverprint = currentState.FillOverprint;
                    visualObject.GraphicsState.StrokeOverprint = currentState.StrokeOverprint;
                    visualObject.GraphicsState.OverprintMode = currentState.OverprintMode;
                    visualObject.GraphicsState.SplitAspect = currentState.EnableDrive;

                    visualObject.CharacterSpacing = currentState.CharacterSpacing;
                    visualObject.WordSpacing = currentState.WordSpacing;
                    visualObject.HorizontalScaling = currentState.HorizontalScaling;
                    visualObject.TextLeading = currentState.TextLeading;
                    visualObject.TextRise = currentState.TextRise;
                    visualObject.EnablePath = currentState.FontDictionary;
                    visualObject.TestEditor = currentState.FontDictionaryID;
                    visualObject.MarkedContentIdentifier = containerInitialized;
                    visualObject.OptionalContentGroup = AddForm;

                    categoryID.Add(visualObject);
                }

                previousFilter.InsertVector.Clear();
                return;
            }
        }

        /// <summary>
        /// Builds the stroke pen from the stroke color space, the stroke color and the line width.
        /// A pattern stroke space gets a PdfPatternPen and any other space a PdfPen; cap, join,
        /// dash array and dash phase come from the state.
        /// </summary>
        private void DeploySelection(PdfGraphicsState initialState, PdfPathVisualObject pathVisualObject)
        {
            if (initialState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                pathVisualObject.Pen = new PdfPatternPen(initialState.StrokeColorSpace.ExitTeltanex(initialState.StrokeColor) as PdfPatternColor, initialState.LineWidth);

            }
            else
            {
                pathVisualObject.Pen = new PdfPen(initialState.StrokeColorSpace.ExitTeltanex(initialState.StrokeColor), initialState.LineWidth);
            }

            pathVisualObject.Pen.LineCap = initialState.LineCap;
            pathVisualObject.Pen.LineJoin = initialState.LineJoin;
            pathVisualObject.Pen.DashPattern = initialState.DashPattern;
            pathVisualObject.Pen.DashOffset = initialState.DashPhase;
        }

        /// <summary>
        /// Returns new items built from each pending item, with their points mapped through the CTM
        /// into page space. Example: with a CTM that scales by 2 and shifts x by 10, point (5,5)
        /// becomes (20,10). Items without points, such as close markers, pass through unchanged.
        /// </summary>
        private List<PdfPathItem> DisableSolution(PdfGraphicsState initialState)
        {
            List<PdfPathItem> tranformedPathItems = new List<PdfPathItem>();
            for (int i = 0; i < outputID.Count; i++)
            {
                PdfPathItem pathItem = new PdfPathItem(outputID[i]);

                if (pathItem.Points != null)
                {
                    for (int j = 0; j < pathItem.Points.Length; j++)
                    {
                        pathItem.Points[j] = initialState.CTM.TransformPoint(pathItem.Points[j]);
                    }
                }
                tranformedPathItems.Add(pathItem);
            }
            return tranformedPathItems;
        }

        /// <summary>
        /// Emits a stroke-only path, with a pen and no brush, then starts an empty pending path.
        /// </summary>
        private void InsertPage(PdfGraphicsState initialState)
        {
            List<PdfPathItem> tranformedPathItems = DisableSolution(initialState);

            PdfPathVisualObject pathVisualObject = new PdfPathVisualObject(contentStreamContainer);
            pathVisualObject.PathItems = new PdfPathItemCollection(tranformedPathItems);
            DeploySelection(initialState, pathVisualObject);
            pathVisualObject.CTM = new PdfMatrix(initialState.CTM);
            pathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
            pathVisualObject.GraphicsState.ClippingPath = initialState.ChangeStore;
            pathVisualObject.GraphicsState.FillAlpha = initialState.FillAlpha;
            pathVisualObject.GraphicsState.StrokeAlpha = initialState.StrokeAlpha;
            pathVisualObject.GraphicsState.FillOverprint = initialState.FillOverprint;
            pathVisualObject.GraphicsState.StrokeOverprint = initialState.StrokeOverprint;
            pathVisualObject.GraphicsState.OverprintMode = initialState.OverprintMode;
            pathVisualObject.GraphicsState.SplitAspect = initialState.EnableDrive;
            pathVisualObject.MarkedContentIdentifier = containerInitialized;
            pathVisualObject.OptionalContentGroup = AddForm;
            categoryID.Add(pathVisualObject);

            outputID = new List<PdfPathItem>();
        }

        /// <summary>
        /// Emits a fill-only path with no pen; f* selects even-odd, while f and F select non-zero.
        /// A pattern fill space gets a PdfPatternBrush and any other space a PdfBrush.
        /// </summary>
        private void ProcessReference(PdfGraphicsState initialState, PdfContentStreamOperatorType op)
        {
            List<PdfPathItem> tranformedPathItems = DisableSolution(initialState);

            PdfPathVisualObject pathVisualObject = new PdfPathVisualObject(contentStreamContainer);
            pathVisualObject.PathItems = new PdfPathItemCollection(tranformedPathItems);
            pathVisualObject.FillMode = (op == PdfContentStreamOperatorType.FillOddEven) ? PdfFillMode.EvenOdd : PdfFillMode.NonZero;

            if (initialState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                pathVisualObject.Brush = new PdfPatternBrush(initialState.FillColorSpace.ExitTeltanex(initialState.FillColor) as PdfPatternColor);
            }
            else
            {
                pathVisualObject.Brush = new PdfBrush(initialState.FillColorSpace.ExitTeltanex(initialState.FillColor));
            }

            pathVisualObject.CTM = new PdfMatrix(initialState.CTM);
            pathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
            pathVisualObject.GraphicsState.ClippingPath = initialState.ChangeStore;
            pathVisualObject.GraphicsState.FillAlpha = initialState.FillAlpha;
            pathVisualObject.GraphicsState.StrokeAlpha = initialState.StrokeAlpha;
            pathVisualObject.GraphicsState.FillOverprint = initialState.FillOverprint;
            pathVisualObject.GraphicsState.StrokeOverprint = initialState.StrokeOverprint;
            pathVisualObject.GraphicsState.OverprintMode = initialState.OverprintMode;
            pathVisualObject.GraphicsState.SplitAspect = initialState.EnableDrive;
            pathVisualObject.MarkedContentIdentifier = containerInitialized;
            pathVisualObject.OptionalContentGroup = AddForm;
            categoryID.Add(pathVisualObject);

            outputID = new List<PdfPathItem>();
        }

        /// <summary>
        /// Emits one path that is both filled and stroked. The pen comes from DeploySelection, and
        /// the brush is chosen the same way as in ProcessReference.
        /// </summary>
        private void BatchBuildCommand(PdfGraphicsState initialState, PdfContentStreamOperatorType op)
        {
            List<PdfPathItem> tranformedPathItems = DisableSolution(initialState);


            PdfPathVisualObject pathVisualObject = new PdfPathVisualObject(contentStreamContainer);
            pathVisualObject.PathItems = new PdfPathItemCollection(tranformedPathItems);
            // Only the even-odd fill-and-stroke operator and its closing variant give even-odd.
            pathVisualObject.FillMode = ((op == PdfContentStreamOperatorType.FillEvenOddStroke) || (op == PdfContentStreamOperatorType.CloseFillEvenOddStroke)) ? PdfFillMode.EvenOdd : PdfFillMode.NonZero;
            DeploySelection(initialState, pathVisualObject);

            if (initialState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                pathVisualObject.Brush = new PdfPatternBrush(initialState.FillColorSpace.ExitTeltanex(initialState.FillColor) as PdfPatternColor);
            }
            else
            {
                pathVisualObject.Brush = new PdfBrush(initialState.FillColorSpace.ExitTeltanex(initialState.FillColor));
            }

            pathVisualObject.CTM = new PdfMatrix(initialState.CTM);
            pathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
            pathVisualObject.GraphicsState.ClippingPath = initialState.ChangeStore;
            pathVisualObject.GraphicsState.FillAlpha = initialState.FillAlpha;
            pathVisualObject.GraphicsState.StrokeAlpha = initialState.StrokeAlpha;
            pathVisualObject.GraphicsState.FillOverprint = initialState.FillOverprint;
            pathVisualObject.GraphicsState.StrokeOverprint = initialState.StrokeOverprint;
            pathVisualObject.GraphicsState.OverprintMode = initialState.OverprintMode;
            pathVisualObject.GraphicsState.SplitAspect = initialState.EnableDrive;
            pathVisualObject.MarkedContentIdentifier = containerInitialized;
            pathVisualObject.OptionalContentGroup = AddForm;
            categoryID.Add(pathVisualObject);

            outputID = new List<PdfPathItem>();
        }

        /// <summary>
        /// Emits a clipping path with no pen or brush. Its own ClippingPath is the clip active
        /// before it, so clips form a chain, and it then becomes the state's clip for later
        /// objects. Because the clip lives on the graphics state, Q returns to the clip the
        /// restored state holds.
        /// </summary>
        private void QuoteActivator(PdfGraphicsState initialState, PdfContentStreamOperatorType op)
        {
            List<PdfPathItem> tranformedPathItems = DisableSolution(initialState);


            PdfPathVisualObject pathVisualObject = new PdfPathVisualObject(contentStreamContainer);
            pathVisualObject.PathItems = new PdfPathItemCollection(tranformedPathItems);
            pathVisualObject.FillMode = (op == PdfContentStreamOperatorType.SetClipEvenOdd) ? PdfFillMode.EvenOdd : PdfFillMode.NonZero;
            pathVisualObject.IsClippingPath = true;
            pathVisualObject.CTM = new PdfMatrix(initialState.CTM);
            pathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
            pathVisualObject.GraphicsState.ClippingPath = initialState.ChangeStore;
            pathVisualObject.GraphicsState.FillAlpha = initialState.FillAlpha;
            pathVisualObject.GraphicsState.StrokeAlpha = initialState.StrokeAlpha;
            pathVisualObject.GraphicsState.FillOverprint = initialState.FillOverprint;
            pathVisualObject.GraphicsState.StrokeOverprint = initialState.StrokeOverprint;
            pathVisualObject.GraphicsState.OverprintMode = initialState.OverprintMode;
            pathVisualObject.GraphicsState.SplitAspect = initialState.EnableDrive;
            pathVisualObject.MarkedContentIdentifier = containerInitialized;
            pathVisualObject.OptionalContentGroup = AddForm;
            categoryID.Add(pathVisualObject);

            // The pending items are deliberately not reset, so the operator that follows W still
            // has the path.
            initialState.ChangeStore = pathVisualObject;
        }

        /// <summary>
        /// Handles n, and does nothing when there are no pending items. Whenever the last emitted
        /// object is a clipping path, as after W n, the items are dropped because that clip already
        /// used them. Otherwise they become a path object with neither pen nor brush.
        /// </summary>
        private void ClearOutline(PdfGraphicsState initialState)
        {
            if (outputID.Count == 0) return;
            PdfPathVisualObject temp = null;

            if (categoryID.Count > 0)
            {
                temp = categoryID[categoryID.Count - 1] as PdfPathVisualObject;
                if ((temp != null) && (temp.IsClippingPath))
                {
                    outputID = new List<PdfPathItem>();
                    return;
                }
            }

            List<PdfPathItem> tranformedPathItems = DisableSolution(initialState);

            temp = new PdfPathVisualObject(contentStreamContainer);
            temp.PathItems = new PdfPathItemCollection(tranformedPathItems);

            temp.CTM = new PdfMatrix(initialState.CTM);
            temp.GraphicsState = new PdfVisualObjectGraphicsState();
            temp.GraphicsState.ClippingPath = initialState.ChangeStore;
            temp.GraphicsState.FillAlpha = initialState.FillAlpha;
            temp.GraphicsState.StrokeAlpha = initialState.StrokeAlpha;
            temp.GraphicsState.FillOverprint = initialState.FillOverprint;
            temp.GraphicsState.StrokeOverprint = initialState.StrokeOverprint;
            temp.GraphicsState.OverprintMode = initialState.OverprintMode;
            temp.GraphicsState.SplitAspect = initialState.EnableDrive;
            temp.MarkedContentIdentifier = containerInitialized;
            temp.OptionalContentGroup = AddForm;
            categoryID.Add(temp);

            outputID = new List<PdfPathItem>();
        }

    }
}
