/*
 * Walks a PDF content stream one operator at a time and turns what it paints into a flat list of
 * visual objects: paths, images, shadings, text runs and, if enabled, form groups. Path operators
 * collect pending items until a paint, clip or end operator turns them into one object. Graphics
 * state comes from the base parser's stack, marked-content IDs and optional content come from
 * local stacks, and text goes through a separate ProcessLoader. Form XObjects are parsed by a
 * child DeviceHelper that shares the chain of forms being parsed, and its objects are then merged
 * into or wrapped by the parent's output.
 */
using System;
using System.Collections.Generic;

using MivaFen.Core.Cos;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.OptionalContent;
using MivaFen.Core;
using MivaFen.Imaging;

namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// A content-stream parser that records drawing as visual objects instead of rasterizing it.
    /// Every emitted object is tagged with the current clipping path, alpha, overprint values, the
    /// ExtGState name, the current marked-content ID (firstData) and the top optional-content entry
    /// (CleanToolbar). HandleOperator must be called in stream order, because path items,
    /// marked-content depth and the optional-content stack all carry over from one operator to the
    /// next.
    /// </summary>
    internal class DeviceHelper : PdfContentParser
    {
        /// <summary>
        /// Stack of optional-content entries, one per open marked-content section above the
        /// constructor's entry; its top is what CleanToolbar reports and what every new object is
        /// tagged with.
        /// </summary>
        private Stack<PdfOptionalContentBase> logCollection;
        /// <summary>
        /// Text helper that receives text-related operators along with the current graphics state;
        /// the text runs it produces are read back from its FreeReference list after each show-text
        /// operator.
        /// </summary>
        private ProcessLoader firstUri;
        /// <summary>
        /// Path items collected since the last painting operator, in the coordinates the stream
        /// gave them; they are transformed by the CTM only when a path object is built.
        /// </summary>
        private List<PdfPathItem> pathEnabled;
        /// <summary>
        /// Output list of visual objects in drawing order; children of form XObjects are appended
        /// here too, either one by one or wrapped in a single form object.
        /// </summary>
        private List<PdfVisualObject> lastName;
        /// <summary>
        /// Marked-content ID attached to new objects, -1 meaning none. It is set from the
        /// constructor or from the first MCID found while it is -1, and it is cleared again when
        /// the nesting depth in firstKeywords returns to zero.
        /// </summary>
        private int firstData;
        /// <summary>
        /// Nesting depth of marked-content sections opened while firstData is set; it only counts
        /// up from zero at a BDC, so a BMC outside any counted section leaves it at zero.
        /// </summary>
        private int firstKeywords;
        /// <summary>
        /// Form XObject streams currently being parsed, outermost first. A child helper receives
        /// the same list instance, so the whole recursion checks one shared chain.
        /// </summary>
        private List<PdfCosStream> activeForms;

        /// <summary>
        /// Starts a top-level parse with a fresh graphics state and no optional content. The int
        /// becomes the starting marked-content ID and the byte array is the shared work buffer.
        /// </summary>
        internal DeviceHelper(PdfContentStreamContainer uriCollection, int containerCache, byte[] filterInitialized) : this(new PdfGraphicsState(), uriCollection, containerCache, null, filterInitialized)
        {
        }

        /// <summary>
        /// Full constructor, also used for form XObjects: the given graphics state, container and
        /// work buffer go both to the base parser and to the text helper, filterInitialized seeds
        /// firstData, and nextVersion, which may be null, becomes the bottom of the
        /// optional-content stack.
        /// </summary>
        internal DeviceHelper(PdfGraphicsState uriCollection, PdfContentStreamContainer containerCache, int filterInitialized, PdfOptionalContentBase nextVersion, byte[] addressMap) : base(containerCache, uriCollection, addressMap)
        {
            lastName = new List<PdfVisualObject>();
            // The text helper gets the same container, starting state and buffer, so the text runs
            // it produces match the objects built here.
            firstUri = new ProcessLoader((PdfContentStreamContainer)containerCache, uriCollection, filterInitialized, addressMap);
            pathEnabled = new List<PdfPathItem>();
            firstData = filterInitialized;
            // The depth always starts at zero, even when an ID is inherited; in that case an EMC
            // reached at depth zero clears the inherited ID.
            firstKeywords = 0;
            logCollection = new Stack<PdfOptionalContentBase>();
            // Pushing the starting entry, null included, means balanced BDC/BMC…EMC pairs never
            // empty the stack, so CleanToolbar keeps returning the inherited entry at this level.
            logCollection.Push(nextVersion);
            // A standalone helper starts with an empty chain; a parent replaces this list with its
            // own before parsing a child form.
            activeForms = new List<PdfCosStream>();
        }

        /// <summary>
        /// Linear search by reference identity, not by equality, so only the same stream object
        /// counts as already active. The chain is as long as the form nesting depth, so the scan
        /// stays short.
        /// </summary>
        private bool IsFormActive(PdfCosStream form)
        {
            foreach (var activeForm in activeForms)
            {
                if (ReferenceEquals(activeForm, form))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Top of the optional-content stack, or null once extra EMC operators have popped every
        /// entry, including the constructor's.
        /// </summary>
        internal PdfOptionalContentBase CleanToolbar { get { PdfOptionalContentBase rtn = null; if (logCollection.Count > 0) { rtn = logCollection.Peek(); } return rtn; } }
        /// <summary>
        /// Returns the live output list rather than a copy; the parent reads a child's objects
        /// through this property after the child has parsed.
        /// </summary>
        internal List<PdfVisualObject> ConnectDirectory { get { return lastName; } }

        /// <summary>
        /// Dispatches one operator. Operands arrive split into numeric and object lists. Most cases
        /// either update the graphics state on top of the base stack, add to the pending path, or
        /// build visual objects from the current state and append them to lastName. Operators with
        /// no case are ignored.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            // The context may not be a TextFileLoader, in which case it is null here; the text
            // helper is handed the same reference on every call so that a context set on a child
            // helper also reaches its text helper.
            var context = this.context as TextFileLoader;
            firstUri.Context = context;

            // Taken once for the whole call; q pushes a copy and does not replace it, and only the
            // form XObject case rebinds it locally.
            var gstate = graphicsState.Peek();

            switch (op)
            {
                // Opens a marked-content section that has properties. It may pick a new ID and a
                // new optional-content entry, pushes exactly one stack entry (matched by the pop
                // in EMC), and forwards the operator to the text helper.
                case PdfContentStreamOperatorType.BeginMarkedContentPropertyList:
                    {
                        bool foundOCProperty = false;
                        // The entry defaults to the current top, so a section whose properties
                        // don't select optional content inherits the one around it.
                        var newOptionalContent = CleanToolbar;

                        if (objectOperands.Count > 0)
                        {
                            var markTag = objectOperands[0] as PdfCosName;
                            // The tag only counts when it equals the name returned by
                            // ComponentService.CheckConnection; only then is a named second
                            // operand used to look up optional content.
                            foundOCProperty = markTag != null && markTag.Value == ComponentService.CheckConnection(454854);
                        }

                        if (objectOperands.Count > 1)
                        {
                            var dictionaryValue = objectOperands[1] as PdfCosDictionary;
                            if (dictionaryValue != null)
                            {
                                // A missing MCID yields -1. An existing ID is never replaced, so
                                // in nested sections the outermost ID stays on every object until
                                // the depth returns to zero.
                                var mcid = dictionaryValue.LoadDirectory(PdfNames.MCID, -1);
                                if (mcid != -1 && firstData == -1)
                                {
                                    firstData = mcid;
                                }
                            }

                            if (objectOperands[1] is PdfCosName namedValue && foundOCProperty)
                            {
                                string nameKey = namedValue.Value;
                                // A named property operand is resolved through the container's
                                // ExtractAssistant; an inline dictionary operand never changes the
                                // optional-content entry.
                                newOptionalContent = contentStreamContainer.ExtractAssistant(nameKey);
                            }
                        }

                        // Depth is counted only while an ID is active. Example: with firstData at
                        // -1, a BDC with MCID 7 sets firstData to 7 and depth to 1, a BMC brings
                        // depth to 2, and two EMCs bring it back to 0 and firstData back to -1.
                        if (firstData != -1)
                        {
                            firstKeywords++;
                        }
                        logCollection.Push(newOptionalContent);

                        // The text helper receives the current state before the operator, the same
                        // order as for the text operators below.
                        firstUri.ProcessDomain(gstate);
                        firstUri.HandleOperator(op, doubleOperands, objectOperands);
                    }
                    break;

                // A section without properties. It deepens the count only inside an already
                // counted section and always pushes the current optional-content entry, so the
                // next EMC pops this copy and leaves the outer one in place.
                case PdfContentStreamOperatorType.BeginMarkedContent:
                    {
                        if (firstKeywords > 0)
                        {
                            firstKeywords++;
                        }

                        logCollection.Push(CleanToolbar);
                    }

                    break;

                // Closes the innermost section. The depth never goes below zero, and the pop is
                // skipped on an empty stack, so stray EMC operators do not throw here.
                case PdfContentStreamOperatorType.EndMarkedContent:
                    {
                        if (firstKeywords > 0)
                        {
                            firstKeywords--;
                        }

                        // Checked after the decrement. Reaching zero, or already being zero, drops
                        // the ID, so objects after the outermost counted section get -1.
                        if (firstKeywords == 0)
                        {
                            firstData = -1;
                        }

                        if (logCollection.Count > 0)
                        {
                            logCollection.Pop();
                        }
                    }
                    break;

                // The copy made by UpdateFromGraphicsState becomes the new top, so changes made
                // until the matching Q land on the copy and the saved state underneath stays as it
                // was.
                case PdfContentStreamOperatorType.SaveGraphicsState:
                    {
                        var newGstate = new PdfGraphicsState();
                        newGstate.UpdateFromGraphicsState(gstate);
                        graphicsState.Push(newGstate);
                    }
                    break;

                // Popping returns to the state saved by the matching q; the popped state is not
                // used further.
                case PdfContentStreamOperatorType.RestoreGraphicsState:
                    {
                        var restoreGstate = graphicsState.Pop();
                    }
                    break;

                // Applies a named ExtGState resource to the current state. The name is stored even
                // when the lookup fails, and it later goes into every object's NavigateAssembly.
                case PdfContentStreamOperatorType.SetGraphicsState:
                    {
                        var gsDictionaryName = objectOperands[0] as PdfCosName;
                        gstate.DeleteDisk = gsDictionaryName.Value;
                        // ListImage resolves the name in the ExtGState category of the current
                        // resources; anything that is not a dictionary leaves every value except
                        // the name unchanged.
                        var gsDictionary = PdfContentStreamContainer.ListImage(context.AttachMenu, PdfNames.ExtGState, gsDictionaryName) as PdfCosDictionary;
                        if (gsDictionary != null)
                        {
                            // Every key is read with the current value as its default, so keys
                            // missing from the dictionary keep the state as it is; for example, a
                            // dictionary with only CA changes the stroke alpha and nothing else.
                            gstate.LineWidth = gsDictionary.GetKeyValueAsNumber(PdfNames.LW, gstate.LineWidth);
                            gstate.LineCap = (PdfLineCap)(int)gsDictionary.GetKeyValueAsNumber(PdfNames.LC, (int)gstate.LineCap);
                            gstate.LineJoin = (PdfLineJoin)(int)gsDictionary.GetKeyValueAsNumber(PdfNames.LJ, (int)gstate.LineJoin);
                            gstate.MiterLimit = gsDictionary.GetKeyValueAsNumber(PdfNames.ML, gstate.MiterLimit);
                            gstate.FillAlpha = gsDictionary.GetKeyValueAsNumber(PdfNames.ca, gstate.FillAlpha);
                            gstate.StrokeAlpha = gsDictionary.GetKeyValueAsNumber(PdfNames.CA, gstate.StrokeAlpha);
                            gstate.FillOverprint = gsDictionary.GetKeyValueAsBool(PdfNames.op, gstate.FillOverprint);
                            gstate.StrokeOverprint = gsDictionary.GetKeyValueAsBool(PdfNames.OP, gstate.StrokeOverprint);
                            gstate.OverprintMode = gsDictionary.LoadDirectory(PdfNames.OPM, gstate.OverprintMode);
                            // The first character of the blend-mode string is dropped and the rest
                            // is matched case-insensitively against PdfBlendMode; any failure is
                            // swallowed and leaves the previous blend mode.
                            try
                            {
                                string blendModeName = gsDictionary.GetKeyValueAsString(PdfNames.BM, ComponentService.CheckConnection(14920));
                                gstate.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendModeName.Substring(1), true);
                            }
                            catch
                            {
                            }
                        }
                    }
                    break;

                // These state operators are handled by base-class helpers that write straight into
                // gstate; nothing is emitted until a painting operator.
                case PdfContentStreamOperatorType.ConcatenateMatrix:
                    HandleConcatenateMatrix(gstate, doubleOperands);
                    break;

                case PdfContentStreamOperatorType.SetLineWidth:
                    HandleSetLineWidth(gstate, doubleOperands);
                    break;

                case PdfContentStreamOperatorType.SetLineCap:
                    HandleSetLineCap(gstate, doubleOperands);
                    break;

                case PdfContentStreamOperatorType.SetLineJoin:
                    HandleSetLineJoin(gstate, doubleOperands);
                    break;

                case PdfContentStreamOperatorType.SetLineDashPattern:
                    HandleSetLineDashPattern(gstate, doubleOperands, objectOperands);
                    break;

                case (PdfContentStreamOperatorType.MoveTo):
                case (PdfContentStreamOperatorType.LineTo):
                    {
                        // Operands are read from index 1 onward, so one coordinate pair starts at
                        // doubleOperands[1].
                        var pathItem = new PdfPathItem((op == PdfContentStreamOperatorType.MoveTo ? PdfPathItemType.MoveTo : PdfPathItemType.LineTo));
                        pathItem.Points = new PdfPoint[1] {
                      new PdfPoint(doubleOperands[1], doubleOperands[2])
                    };
                        pathEnabled.Add(pathItem);
                    }
                    break;

                case (PdfContentStreamOperatorType.CCurveTo):
                    {
                        var pathItem = new PdfPathItem(PdfPathItemType.CCurveTo);
                        // The curve with two explicit control points keeps all three points; the v
                        // and y variants below keep only the two pairs they are given.
                        pathItem.Points = new PdfPoint[3] {
                      new PdfPoint(doubleOperands[1], doubleOperands[2]),
                      new PdfPoint(doubleOperands[3], doubleOperands[4]),
                      new PdfPoint(doubleOperands[5], doubleOperands[6]),
                    };
                        pathEnabled.Add(pathItem);
                    }
                    break;

                case (PdfContentStreamOperatorType.VCurveTo):
                case (PdfContentStreamOperatorType.YCurveTo):
                    {
                        var pathItem = new PdfPathItem((op == PdfContentStreamOperatorType.VCurveTo ? PdfPathItemType.VCurveTo : PdfPathItemType.YCurveTo));
                        pathItem.Points = new PdfPoint[2] {
                      new PdfPoint(doubleOperands[1], doubleOperands[2]),
                      new PdfPoint(doubleOperands[3], doubleOperands[4])
                    };
                        pathEnabled.Add(pathItem);
                    }
                    break;

                case (PdfContentStreamOperatorType.Rectangle):
                    {
                        var pathItem = new PdfPathItem(PdfPathItemType.Rectangle);
                        // Stored as two opposite corners. Example: x 10, y 20, width 30, height 40
                        // gives the points (10,20) and (40,60); a negative width or height gives a
                        // corner left of or below the first one.
                        pathItem.Points = new PdfPoint[2] {
                      new PdfPoint(doubleOperands[1],doubleOperands[2]),
                      new PdfPoint(doubleOperands[1] + doubleOperands[3],doubleOperands[2] + doubleOperands[4])
                    };
                        pathEnabled.Add(pathItem);
                    }
                    break;

                case (PdfContentStreamOperatorType.CloseSubpath):
                    {
                        // Only a marker with no points; FindStream skips the transform for items
                        // whose Points is null.
                        var pathItem = new PdfPathItem(PdfPathItemType.CloseSubpath);
                        pathEnabled.Add(pathItem);
                    }
                    break;

                case PdfContentStreamOperatorType.Stroke:
                    // Stroke-only painting: the pending path becomes an object with a pen and no
                    // brush, and the pending list is then reset.
                    LoadBookmark(gstate);
                    break;

                case PdfContentStreamOperatorType.CloseStroke:
                    {
                        // The close marker is added before the object is built, so the stroked
                        // outline includes the closing segment.
                        var closePath = new PdfPathItem(PdfPathItemType.CloseSubpath);
                        pathEnabled.Add(closePath);
                        LoadBookmark(gstate);
                    }
                    break;

                case PdfContentStreamOperatorType.FillNonZero:
                case PdfContentStreamOperatorType.FillNonZero2:
                case PdfContentStreamOperatorType.FillOddEven:
                    // Fill-only painting; the operator decides the fill rule inside
                    // GenerateDomain.
                    GenerateDomain(gstate, op);
                    break;

                case PdfContentStreamOperatorType.FillNonZeroStroke:
                case PdfContentStreamOperatorType.FillEvenOddStroke:
                    // Fill and stroke in one object; both closing variants below first add a close
                    // marker, then take the same route.
                    NavigateDeployment(gstate, op);
                    break;

                case (PdfContentStreamOperatorType.CloseFillNonZeroStroke):
                case (PdfContentStreamOperatorType.CloseFillEvenOddStroke):
                    {
                        var closePath = new PdfPathItem(PdfPathItemType.CloseSubpath);
                        pathEnabled.Add(closePath);
                        NavigateDeployment(gstate, op);
                    }
                    break;

                case PdfContentStreamOperatorType.EndPath:
                    // Ends the path without painting; HideDomain decides whether a plain path
                    // object is still emitted.
                    HideDomain(gstate);
                    break;

                case (PdfContentStreamOperatorType.SetClipNonZero):
                case (PdfContentStreamOperatorType.SetClipEvenOdd):
                    // Records a clipping path object but keeps the pending items, so the operator
                    // that follows, usually n or a paint, still sees the same path.
                    ReplaceReference(gstate, op);
                    break;

                // Draws a named XObject. Image XObjects become one image object; form XObjects are
                // parsed by a child helper unless the same stream is already on the active chain.
                // Other types, unresolved names and non-stream resources produce nothing.
                case PdfContentStreamOperatorType.DisplayXObject:
                    {
                        var xObjectName = objectOperands[0] as PdfCosName;
                        var xObject = PdfContentStreamContainer.ListImage(context.AttachMenu, PdfNames.XObject, xObjectName) as PdfCosStream;
                        if (xObject != null)
                        {
                            // The subtype is read with a default of "", and that default matches
                            // neither the image nor the form comparison, so such an XObject is
                            // skipped.
                            var xObjectType = xObject.Test(ComponentService.CheckConnection(439), "");
                            if (xObjectType == ComponentService.CheckConnection(12840))
                            {
                                // Pixel data is decoded only when context.RebuildMemory is set;
                                // otherwise an empty image carries just the metadata filled in
                                // below.
                                var image = context.RebuildMemory ? PdfImageDecoder.Decode(xObject, false, true, false, null) : new PdfVisualImage();
                                image.CosStream = xObject;
                                image.ImageID = xObjectName.Value;

                                // An image occupies the unit square of its own space, so mapping
                                // these four corners through the CTM gives its placed outline on
                                // the page.
                                var imageCorners = new PdfPoint[]
                                {
                          new PdfPoint(0.0,0.0),
                          new PdfPoint(1.0,0.0),
                          new PdfPoint(1.0,1.0),
                          new PdfPoint(0.0,1.0)
                                };
                                gstate.CTM.TransformPoints(imageCorners);
                                image.ImageCorners = imageCorners;

                                // Missing Width or Height gives 0, which leaves the pixel size
                                // unknown and makes the DPI below 0 as well.
                                image.Width = xObject.LoadDirectory(PdfNames.Width, 0);
                                image.Height = xObject.LoadDirectory(PdfNames.Height, 0);

                                // DPI is pixels per 72 units of displayed size. Example: 600
                                // pixels shown 288 units wide gives 600 * 72 / 288 = 150. A zero
                                // display size skips the division and leaves DPI unset.
                                if (image.DisplayWidth != 0)
                                {
                                    image.DpiX = image.Width * 72 / image.DisplayWidth;
                                }
                                if (image.DisplayHeight != 0)
                                {
                                    image.DpiY = image.Height * 72 / image.DisplayHeight;
                                }

                                image.BitsPerComponent = xObject.LoadDirectory(PdfNames.BitsPerComponent, 0);
                                // The color space is built only when present; image masks and
                                // similar XObjects keep whatever default PdfVisualImage has.
                                if (xObject[PdfNames.ColorSpace] != null)
                                {
                                    image.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(xObject[PdfNames.ColorSpace]);
                                }

                                // The image object takes the same snapshot of state every emitter
                                // here takes: its own matrix built from the CTM, the current clip
                                // object, alpha and overprint values, the ExtGState name, the
                                // marked-content ID and the optional-content entry.
                                var imageObject = new PdfImageVisualObject(image, contentStreamContainer);
                                imageObject.CTM = new PdfMatrix(gstate.CTM);
                                imageObject.GraphicsState = new PdfVisualObjectGraphicsState();
                                imageObject.GraphicsState.ClippingPath = gstate.CopyBookmark;
                                imageObject.GraphicsState.FillAlpha = gstate.FillAlpha;
                                imageObject.GraphicsState.StrokeAlpha = gstate.StrokeAlpha;
                                imageObject.GraphicsState.FillOverprint = gstate.FillOverprint;
                                imageObject.GraphicsState.StrokeOverprint = gstate.StrokeOverprint;
                                imageObject.GraphicsState.OverprintMode = gstate.OverprintMode;
                                imageObject.GraphicsState.NavigateAssembly = gstate.DeleteDisk;
                                imageObject.MarkedContentIdentifier = firstData;
                                imageObject.OptionalContentGroup = CleanToolbar;

                                lastName.Add(imageObject);
                            }
                            else if (xObjectType == ComponentService.CheckConnection(14555) && !IsFormActive(xObject))
                            {
                                // A form's own Matrix is applied on top of the current CTM. gstate
                                // is first rebound to the result of PdfGraphicsState.Create, and
                                // that state is what both the child parse and the wrapping object
                                // below use.
                                var matrix = xObject[PdfNames.Matrix] as PdfCosArray;
                                if (matrix != null)
                                {
                                    var m = new PdfMatrix(matrix.CopyBookmark());
                                    gstate = PdfGraphicsState.Create(gstate);
                                    gstate.CTM.Multiply(m);
                                }

                                // The child starts with this state, the form as its container, the
                                // current ID and optional-content entry, and the shared work
                                // buffer, so its objects are tagged as if drawn at this point.
                                var deviceSubHelper = new DeviceHelper(gstate, new PdfFormXObject(xObject), firstData, CleanToolbar, workBuffer);
                                // Sharing the list instead of copying it lets any depth of nesting
                                // see every form currently open, so a form reached again through
                                // its own content is skipped instead of parsed again.
                                deviceSubHelper.activeForms = activeForms;
                                // For the child's parse the form becomes the current resource
                                // holder, with the caller's resources set as its Parent; both
                                // links are undone right after parsing, in reverse order.
                                xObject[PdfNames.Parent] = context.AttachMenu;
                                var originalResources = context.AttachMenu;
                                context.AttachMenu = xObject;
                                deviceSubHelper.Context = context;
                                // Pushed right before the parse and removed in the finally block,
                                // so the chain stays in step even when the child parse throws.
                                activeForms.Add(xObject);
                                try
                                {
                                    deviceSubHelper.ParseContent(xObject.DecodedStream, true, true);
                                }
                                finally
                                {
                                    activeForms.RemoveAt(activeForms.Count - 1);
                                }
                                xObject[PdfNames.Parent] = null;
                                context.AttachMenu = originalResources;

                                // With DisconnectMenuItem set, the child's objects are wrapped in
                                // one form object; otherwise they are appended straight into this
                                // list after the objects already there.
                                if (context.DisconnectMenuItem)
                                {
                                    PdfPoint[] objectCorners = null;
                                    double minx = 0, miny = 0, maxx = 0, maxy = 0;
                                    // The BBox corners are sorted per axis so a box given in any
                                    // corner order becomes min/max bounds. Example: [100 50 0 0]
                                    // gives min (0,0) and max (100,50), so the width is 100 and
                                    // the height is 50. Without a BBox the corners stay null and
                                    // the size is 0 by 0.
                                    var xObjectBBox = xObject[PdfNames.BBox] as PdfCosArray;
                                    if (xObjectBBox != null)
                                    {
                                        var b = xObjectBBox.CopyBookmark();
                                        minx = Math.Min(b[0], b[2]);
                                        miny = Math.Min(b[1], b[3]);
                                        maxx = Math.Max(b[0], b[2]);
                                        maxy = Math.Max(b[1], b[3]);
                                        objectCorners = new PdfPoint[] { new PdfPoint(minx, miny), new PdfPoint(maxx, miny), new PdfPoint(maxx, maxy), new PdfPoint(minx, maxy) };
                                        gstate.CTM.TransformPoints(objectCorners);
                                    }
                                    var objectList = new List<PdfVisualObject>();
                                    // The children are copied into a new list, so the wrapper does
                                    // not hold the child helper's own list.
                                    for (int i = 0; i < deviceSubHelper.ConnectDirectory.Count; i++)
                                    {
                                        objectList.Add(deviceSubHelper.ConnectDirectory[i]);
                                    }

                                    var formObject = new PdfFormXObjectVisualObject(contentStreamContainer);
                                    formObject.FormXObjectID = xObjectName.Value;
                                    formObject.VisualObjects = new PdfVisualObjectCollection(objectList);
                                    formObject.CTM = new PdfMatrix(gstate.CTM);
                                    formObject.GraphicsState = new PdfVisualObjectGraphicsState();
                                    formObject.GraphicsState.FillAlpha = gstate.FillAlpha;
                                    formObject.GraphicsState.StrokeAlpha = gstate.StrokeAlpha;
                                    formObject.GraphicsState.ClippingPath = gstate.CopyBookmark;
                                    formObject.GraphicsState.FillOverprint = gstate.FillOverprint;
                                    formObject.GraphicsState.StrokeOverprint = gstate.StrokeOverprint;
                                    formObject.GraphicsState.OverprintMode = gstate.OverprintMode;
                                    formObject.GraphicsState.NavigateAssembly = gstate.DeleteDisk;
                                    // The corners are in page space after the CTM, while Width and
                                    // Height are in the form's own space before the transform.
                                    formObject.FormXObjectCorners = objectCorners;
                                    formObject.Width = maxx - minx;
                                    formObject.Height = maxy - miny;

                                    // A Group entry marks the form as a transparency group;
                                    // without it TransparencyGroup keeps its default.
                                    var groupDictionary = xObject[PdfNames.Group] as PdfCosDictionary;
                                    if (groupDictionary != null)
                                    {
                                        formObject.TransparencyGroup = PdfGroupXObject.SavePartition(groupDictionary);
                                    }

                                    // The wrapper gets the same ID and optional-content entry the
                                    // child started with, so it matches its contents unless the
                                    // child changed them internally.
                                    formObject.MarkedContentIdentifier = firstData;
                                    formObject.OptionalContentGroup = CleanToolbar;

                                    lastName.Add(formObject);
                                }
                                else
                                {
                                    // Flattening keeps the child's drawing order and places its
                                    // objects after everything this helper emitted so far.
                                    for (var i = 0; i < deviceSubHelper.ConnectDirectory.Count; i++)
                                    {
                                        lastName.Add(deviceSubHelper.ConnectDirectory[i]);
                                    }
                                }
                            }
                        }
                    }
                    break;

                // Handles an inline image: its dictionary is read from the work buffer, placed
                // through the CTM like an image XObject, and its data is decoded through
                // HandleInlineImage against the current resources.
                case PdfContentStreamOperatorType.BeginImage:
                    {
                        // timerToken reads the inline image's dictionary from workBuffer starting
                        // at offset 0.
                        var imageDictionary = timerToken.CloneActivator(workBuffer, 0L, 0);
                        var image = new PdfVisualImage();
                        // Inline images have no resource name, so the ID stays null; this is how
                        // they differ from XObject images in the output.
                        image.ImageID = null;

                        // The same unit-square mapping as for image XObjects gives the placed
                        // outline of the inline image.
                        var imageCorners = new PdfPoint[]
                        {
                      new PdfPoint(0.0,0.0),
                      new PdfPoint(1.0,0.0),
                      new PdfPoint(1.0,1.0),
                      new PdfPoint(0.0,1.0)
                        };
                        gstate.CTM.TransformPoints(imageCorners);
                        image.ImageCorners = imageCorners;

                        // Each size comes from one key, with a second key tried only when the
                        // first gives 0; if both are missing the size stays 0.
                        image.Width = imageDictionary.LoadDirectory(ComponentService.CheckConnection(25363), 0);
                        if (image.Width == 0) image.Width = imageDictionary.LoadDirectory(ComponentService.CheckConnection(13143), 0);

                        image.Height = imageDictionary.LoadDirectory(ComponentService.CheckConnection(25376), 0);
                        if (image.Height == 0) image.Height = imageDictionary.LoadDirectory(ComponentService.CheckConnection(26114), 0);

                        // Same DPI rule as for XObjects: pixels * 72 / display size, skipped when
                        // the display size is 0.
                        if (image.DisplayWidth != 0)
                        {
                            image.DpiX = image.Width * 72 / image.DisplayWidth;
                        }
                        if (image.DisplayHeight != 0)
                        {
                            image.DpiY = image.Height * 72 / image.DisplayHeight;
                        }

                        // The decoder gets a container built from the current resources, so named
                        // color spaces in the inline dictionary can be resolved; the RebuildMemory
                        // flag is passed on as well.
                        PdfVisualImage decodedInlineImage = HandleInlineImage(new PdfContentStreamContainer(context.AttachMenu as PdfCosDictionaryContainer), imageDictionary, context.RebuildMemory, null);
                        // A null result keeps the image with its sizes and placement but without
                        // stream, color space or bits per component.
                        if (decodedInlineImage != null)
                        {
                            image.ImageStream = decodedInlineImage.ImageStream;
                            image.ColorSpace = decodedInlineImage.ColorSpace;
                            image.BitsPerComponent = decodedInlineImage.BitsPerComponent;
                        }

                        var imageObject = new PdfImageVisualObject(image, contentStreamContainer);
                        imageObject.CTM = new PdfMatrix(gstate.CTM);
                        imageObject.GraphicsState = new PdfVisualObjectGraphicsState();
                        imageObject.GraphicsState.ClippingPath = gstate.CopyBookmark;
                        imageObject.GraphicsState.FillAlpha = gstate.FillAlpha;
                        imageObject.GraphicsState.StrokeAlpha = gstate.StrokeAlpha;
                        imageObject.GraphicsState.FillOverprint = gstate.FillOverprint;
                        imageObject.GraphicsState.StrokeOverprint = gstate.StrokeOverprint;
                        imageObject.GraphicsState.OverprintMode = gstate.OverprintMode;
                        imageObject.GraphicsState.NavigateAssembly = gstate.DeleteDisk;
                        imageObject.MarkedContentIdentifier = firstData;
                        imageObject.OptionalContentGroup = CleanToolbar;

                        lastName.Add(imageObject);
                    }
                    break;

                case PdfContentStreamOperatorType.SetStrokeColorSpace:
                    {
                        // The named color space is resolved against the current resources; the
                        // base helper does the work, and the fill variant below mirrors it.
                        HandleSetStrokeColorSpace(gstate, context.AttachMenu, objectOperands[0] as PdfCosName);
                    }
                    break;

                case PdfContentStreamOperatorType.SetFillColorSpace:
                    {
                        HandleSetFillColorSpace(gstate, context.AttachMenu, objectOperands[0] as PdfCosName);
                    }
                    break;

                case PdfContentStreamOperatorType.SetStrokeColor:
                    HandleSetStrokeColor(gstate, doubleOperands);
                    break;

                // Numeric components are applied first; a name operand then matters only if the
                // stroke color space is already Pattern.
                case PdfContentStreamOperatorType.SetStrokeColorN:
                    {
                        HandleSetStrokeColor(gstate, doubleOperands);
                        if (objectOperands.Count > 0)
                        {
                            if (gstate.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                            {
                                PdfPattern pattern = null;
                                var name = objectOperands[0] as PdfCosName;
                                var patternDictionary = PdfContentStreamContainer.ListImage(context.AttachMenu, PdfNames.Pattern, name) as PdfCosDictionary;
                                if (patternDictionary != null)
                                {
                                    // An unresolved pattern leaves the pattern null, yet the
                                    // stroke color space is still replaced by a pattern color
                                    // space built on null and tagged with the name.
                                    pattern = PdfPattern.DeployResource(patternDictionary);
                                }
                                gstate.StrokePatternColorID = name.Value;
                                gstate.StrokeColorSpace = new PdfPatternColorSpace(pattern);
                                gstate.StrokeColorSpace.DisposeStub = name.Value;
                            }
                        }
                    }
                    break;

                case PdfContentStreamOperatorType.SetFillColor:
                    HandleSetFillColor(gstate, doubleOperands);
                    break;

                case PdfContentStreamOperatorType.SetFillColorN:
                    {
                        // Fill counterpart of the case above; the same null-pattern path applies
                        // when the name is not found.
                        HandleSetFillColor(gstate, doubleOperands);
                        if (objectOperands.Count > 0)
                        {
                            if (gstate.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                            {
                                PdfPattern pattern = null;
                                var name = objectOperands[0] as PdfCosName;
                                var patternDictionary = PdfContentStreamContainer.ListImage(context.AttachMenu, PdfNames.Pattern, name) as PdfCosDictionary;
                                if (patternDictionary != null)
                                {
                                    pattern = PdfPattern.DeployResource(patternDictionary);
                                }
                                gstate.FillPatternColorID = name.Value;
                                gstate.FillColorSpace = new PdfPatternColorSpace(pattern);
                                gstate.FillColorSpace.DisposeStub = name.Value;
                            }
                        }
                    }
                    break;

                case PdfContentStreamOperatorType.SetRgbStroke:
                    HandleSetRgbStroke(gstate, doubleOperands);
                    break;

                case PdfContentStreamOperatorType.SetRgbFill:
                    HandleSetRgbFill(gstate, doubleOperands);
                    break;

                case PdfContentStreamOperatorType.SetCmykStroke:
                    HandleSetCmykStroke(gstate, doubleOperands);
                    break;

                case PdfContentStreamOperatorType.SetCmykFill:
                    HandleSetCmykFill(gstate, doubleOperands);
                    break;

                case PdfContentStreamOperatorType.SetGrayStroke:
                    HandleSetGrayStroke(gstate, doubleOperands);
                    break;

                case PdfContentStreamOperatorType.SetGrayFill:
                    HandleSetGrayFill(gstate, doubleOperands);
                    break;

                // The sh operator paints a shading directly, without a path; it is emitted only
                // when its name resolves to a dictionary container among the Shading resources.
                case PdfContentStreamOperatorType.SetShading:
                    {
                        if (objectOperands.Count > 0)
                        {
                            var name = objectOperands[0] as PdfCosName;
                            var shadingDictionary = PdfContentStreamContainer.ListImage(context.AttachMenu, PdfNames.Shading, name) as PdfCosDictionaryContainer;
                            if (shadingDictionary != null)
                            {
                                // The shading object gets the same state snapshot as images,
                                // together with the resource name it came from.
                                var shading = PdfShading.NavigateAssembly(shadingDictionary);
                                var shadingObject = new PdfShadingVisualObject(contentStreamContainer);
                                shadingObject.Shading = shading;
                                shadingObject.ShadingID = name.Value;
                                shadingObject.CTM = new PdfMatrix(gstate.CTM);
                                shadingObject.GraphicsState = new PdfVisualObjectGraphicsState();
                                shadingObject.GraphicsState.ClippingPath = gstate.CopyBookmark;
                                shadingObject.GraphicsState.FillAlpha = gstate.FillAlpha;
                                shadingObject.GraphicsState.StrokeAlpha = gstate.StrokeAlpha;
                                shadingObject.GraphicsState.FillOverprint = gstate.FillOverprint;
                                shadingObject.GraphicsState.StrokeOverprint = gstate.StrokeOverprint;
                                shadingObject.GraphicsState.OverprintMode = gstate.OverprintMode;
                                shadingObject.GraphicsState.NavigateAssembly = gstate.DeleteDisk;
                                shadingObject.MarkedContentIdentifier = firstData;
                                shadingObject.OptionalContentGroup = CleanToolbar;
                                lastName.Add(shadingObject);
                            }
                        }
                    }
                    break;

                // Text positioning and text-state operators update gstate through base-class
                // helpers; the text helper reads them when it is handed the state before a font or
                // show operator.
                case (PdfContentStreamOperatorType.BeginText):
                    HandleBeginText(gstate);
                    break;

                case PdfContentStreamOperatorType.SetTextMatrix:
                    HandleSetTextMatrix(gstate, doubleOperands);
                    break;

                case PdfContentStreamOperatorType.MoveTextPosition:
                    HandleMoveTextPosition(gstate, doubleOperands);
                    break;

                case (PdfContentStreamOperatorType.MoveTextPositionSetLeading):
                    HandleMoveTextPositionSetLeading(gstate, doubleOperands);
                    break;

                case PdfContentStreamOperatorType.MoveStartNextTextLine:
                    HandleMoveStartNextTextLine(gstate);
                    break;

                case PdfContentStreamOperatorType.SetCharacterSpacing:
                    HandleSetCharacterSpacing(gstate, doubleOperands);
                    break;

                case (PdfContentStreamOperatorType.SetWordSpacing):
                    HandleSetWordSpacing(gstate, doubleOperands);
                    break;

                case PdfContentStreamOperatorType.SetTextHorizontalScaling:
                    HandleSetTextHorizontalScaling(gstate, doubleOperands);
                    break;

                case PdfContentStreamOperatorType.SetTextLeading:
                    HandleSetTextLeading(gstate, doubleOperands);
                    break;

                case PdfContentStreamOperatorType.SetTextRendering:
                    HandleSetTextRendering(gstate, doubleOperands);
                    break;

                case PdfContentStreamOperatorType.SetTextRise:
                    HandleSetTextRise(gstate, doubleOperands);
                    break;

                case PdfContentStreamOperatorType.SetTextFontAndSize:
                    // The font operator goes to the text helper, which keeps the font it selects;
                    // the font fields copied onto text objects come from gstate.
                    firstUri.ProcessDomain(gstate);
                    firstUri.HandleOperator(op, doubleOperands, objectOperands);
                    break;

                // The text helper turns the show operator into runs in FreeReference; each run
                // becomes one text object carrying a snapshot of the state at this moment.
                case PdfContentStreamOperatorType.ShowText:
                case PdfContentStreamOperatorType.ShowText2:
                case PdfContentStreamOperatorType.ShowText3:
                case PdfContentStreamOperatorType.ShowText4:
                    firstUri.ProcessDomain(gstate);
                    firstUri.HandleOperator(op, doubleOperands, objectOperands);

                    for (int i = 0; i < firstUri.FreeReference.Count; i++)
                    {
                        var textObject = new PdfTextVisualObject(firstUri.FreeReference[i], contentStreamContainer);
                        textObject.RenderingMode = gstate.TextRenderingMode;
                        textObject.CTM = new PdfMatrix(gstate.CTM);
                        // Both the CTM and the text matrix are stored, so the placement of a run
                        // can be worked out from the object alone.
                        textObject.TextMatrix = new PdfMatrix(gstate.Tm);
                        textObject.GraphicsState = new PdfVisualObjectGraphicsState();
                        textObject.GraphicsState.ClippingPath = gstate.CopyBookmark;
                        textObject.GraphicsState.FillAlpha = gstate.FillAlpha;
                        textObject.GraphicsState.StrokeAlpha = gstate.StrokeAlpha;
                        textObject.GraphicsState.FillOverprint = gstate.FillOverprint;
                        textObject.GraphicsState.StrokeOverprint = gstate.StrokeOverprint;
                        textObject.GraphicsState.OverprintMode = gstate.OverprintMode;
                        textObject.GraphicsState.NavigateAssembly = gstate.DeleteDisk;
                        textObject.CharacterSpacing = gstate.CharacterSpacing;
                        textObject.WordSpacing = gstate.WordSpacing;
                        textObject.HorizontalScaling = gstate.HorizontalScaling;
                        textObject.TextLeading = gstate.TextLeading;
                        textObject.TextRise = gstate.TextRise;
                        // The font dictionary and its resource ID are taken from the graphics
                        // state as they stand when the text is shown.
                        textObject.Connect = gstate.FontDictionary;
                        textObject.SaveProject = gstate.FontDictionaryID;
                        textObject.MarkedContentIdentifier = firstData;
                        textObject.OptionalContentGroup = CleanToolbar;
                        lastName.Add(textObject);
                    }

                    // Clearing the list after use keeps runs from being emitted twice by the next
                    // show operator.
                    firstUri.FreeReference.Clear();

                    break;
            }
        }

        /// <summary>
        /// Builds the stroke pen from the state. A Pattern stroke color space gets a pattern pen
        /// whose color is cast to PdfPatternColor, which yields null if the color space returns
        /// some other kind of color; any other space gets a plain pen with the resolved color.
        /// </summary>
        private void FindWindow(PdfGraphicsState uriCollection, PdfPathVisualObject containerCache)
        {
            //Stroke pen
            if (uriCollection.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                containerCache.Pen = new PdfPatternPen(uriCollection.StrokeColorSpace.AttachMenu(uriCollection.StrokeColor) as PdfPatternColor, uriCollection.LineWidth);
            }
            else
            {
                containerCache.Pen = new PdfPen(uriCollection.StrokeColorSpace.AttachMenu(uriCollection.StrokeColor), uriCollection.LineWidth);
            }
            // Cap, join, dash array and dash phase are set after the pen is created, so both pen
            // types get them.
            containerCache.Pen.LineCap = uriCollection.LineCap;
            containerCache.Pen.LineJoin = uriCollection.LineJoin;
            containerCache.Pen.DashPattern = uriCollection.DashPattern;
            containerCache.Pen.DashOffset = uriCollection.DashPhase;
        }

        /// <summary>
        /// Returns new path items with every point mapped through the current CTM, leaving
        /// pathEnabled itself unchanged so a clip can still use it for a following paint.
        /// </summary>
        private List<PdfPathItem> FindStream(PdfGraphicsState uriCollection)
        {
            var userItems = new List<PdfPathItem>();
            for (var i = 0; i < pathEnabled.Count; i++)
            {
                // A new item is built from each pending item before its points are written, so the
                // transform is applied to that new item's Points array.
                var pathItem = new PdfPathItem(pathEnabled[i]);
                if (pathItem.Points != null)
                {
                    int j = 0;
                    while (j < pathItem.Points.Length)
                    {
                        // Example: with a CTM that scales by 2 and moves by (10,0), the point
                        // (5,5) becomes (20,10).
                        pathItem.Points[j] = uriCollection.CTM.TransformPoint(pathItem.Points[j]);
                        j++;
                    }
                }

                userItems.Add(pathItem);
            }
            return userItems;
        }

        /// <summary>
        /// Emits a stroke-only path object: transformed items, a pen from FindWindow, and the
        /// shared state snapshot.
        /// </summary>
        private void LoadBookmark(PdfGraphicsState uriCollection)
        {
            var userItems = FindStream(uriCollection);

            var pathObject = new PdfPathVisualObject(contentStreamContainer);
            pathObject.PathItems = new PdfPathItemCollection(userItems);
            FindWindow(uriCollection, pathObject);
            pathObject.CTM = new PdfMatrix(uriCollection.CTM);
            pathObject.GraphicsState = new PdfVisualObjectGraphicsState();
            pathObject.GraphicsState.ClippingPath = uriCollection.CopyBookmark;
            pathObject.GraphicsState.FillAlpha = uriCollection.FillAlpha;
            pathObject.GraphicsState.StrokeAlpha = uriCollection.StrokeAlpha;
            pathObject.GraphicsState.FillOverprint = uriCollection.FillOverprint;
            pathObject.GraphicsState.StrokeOverprint = uriCollection.StrokeOverprint;
            pathObject.GraphicsState.OverprintMode = uriCollection.OverprintMode;
            pathObject.GraphicsState.NavigateAssembly = uriCollection.DeleteDisk;
            pathObject.MarkedContentIdentifier = firstData;
            pathObject.OptionalContentGroup = CleanToolbar;

            lastName.Add(pathObject);

            // A fresh list, rather than a cleared one, leaves the items handed out earlier by
            // FindStream untouched.
            pathEnabled = new List<PdfPathItem>();
        }

        /// <summary>
        /// Emits a fill-only path object: only FillOddEven gives the even-odd rule, the other two
        /// fill operators give nonzero, and the brush follows the same pattern/plain split as the
        /// pen.
        /// </summary>
        private void GenerateDomain(PdfGraphicsState uriCollection, PdfContentStreamOperatorType containerCache)
        {
            var userItems = FindStream(uriCollection);

            var pathObject = new PdfPathVisualObject(contentStreamContainer);
            pathObject.PathItems = new PdfPathItemCollection(userItems);
            pathObject.FillMode = (containerCache == PdfContentStreamOperatorType.FillOddEven ? PdfFillMode.EvenOdd : PdfFillMode.NonZero);
            if (uriCollection.FillColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                pathObject.Brush = new PdfPatternBrush(uriCollection.FillColorSpace.AttachMenu(uriCollection.FillColor) as PdfPatternColor);
            }
            else
            {
                pathObject.Brush = new PdfBrush(uriCollection.FillColorSpace.AttachMenu(uriCollection.FillColor));
            }
            pathObject.CTM = new PdfMatrix(uriCollection.CTM);
            pathObject.GraphicsState = new PdfVisualObjectGraphicsState();
            pathObject.GraphicsState.ClippingPath = uriCollection.CopyBookmark;
            pathObject.GraphicsState.FillAlpha = uriCollection.FillAlpha;
            pathObject.GraphicsState.StrokeAlpha = uriCollection.StrokeAlpha;
            pathObject.GraphicsState.FillOverprint = uriCollection.FillOverprint;
            pathObject.GraphicsState.StrokeOverprint = uriCollection.StrokeOverprint;
            pathObject.GraphicsState.OverprintMode = uriCollection.OverprintMode;
            pathObject.GraphicsState.NavigateAssembly = uriCollection.DeleteDisk;
            pathObject.MarkedContentIdentifier = firstData;
            pathObject.OptionalContentGroup = CleanToolbar;

            lastName.Add(pathObject);

            // Resetting here means a clip recorded just before the fill shares its items with this
            // object.
            pathEnabled = new List<PdfPathItem>();
        }

        /// <summary>
        /// Emits one object that both fills and strokes, so the same outline carries a pen and a
        /// brush.
        /// </summary>
        private void NavigateDeployment(PdfGraphicsState uriCollection, PdfContentStreamOperatorType containerCache)
        {
            var userItems = FindStream(uriCollection);

            var pathObject = new PdfPathVisualObject(contentStreamContainer);
            pathObject.PathItems = new PdfPathItemCollection(userItems);
            // Both even-odd operators, with and without closing, select the even-odd rule; the
            // nonzero pair falls through to nonzero.
            pathObject.FillMode = (containerCache == PdfContentStreamOperatorType.FillEvenOddStroke || containerCache == PdfContentStreamOperatorType.CloseFillEvenOddStroke ? PdfFillMode.EvenOdd : PdfFillMode.NonZero);
            // The pen is set before the brush; the brush code is the same as in GenerateDomain.
            FindWindow(uriCollection, pathObject);
            if (uriCollection.FillColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                pathObject.Brush = new PdfPatternBrush(uriCollection.FillColorSpace.AttachMenu(uriCollection.FillColor) as PdfPatternColor);
            }
            else
            {
                pathObject.Brush = new PdfBrush(uriCollection.FillColorSpace.AttachMenu(uriCollection.FillColor));
            }
            pathObject.CTM = new PdfMatrix(uriCollection.CTM);
            pathObject.GraphicsState = new PdfVisualObjectGraphicsState();
            pathObject.GraphicsState.ClippingPath = uriCollection.CopyBookmark;
            pathObject.GraphicsState.FillAlpha = uriCollection.FillAlpha;
            pathObject.GraphicsState.StrokeAlpha = uriCollection.StrokeAlpha;
            pathObject.GraphicsState.FillOverprint = uriCollection.FillOverprint;
            pathObject.GraphicsState.StrokeOverprint = uriCollection.StrokeOverprint;
            pathObject.GraphicsState.OverprintMode = uriCollection.OverprintMode;
            pathObject.GraphicsState.NavigateAssembly = uriCollection.DeleteDisk;
            pathObject.MarkedContentIdentifier = firstData;
            pathObject.OptionalContentGroup = CleanToolbar;

            lastName.Add(pathObject);

            pathEnabled = new List<PdfPathItem>();
        }

        /// <summary>
        /// Emits a clipping path object and makes it the current clip. Pending items are kept so
        /// the following paint or n operator can still consume them.
        /// </summary>
        private void ReplaceReference(PdfGraphicsState uriCollection, PdfContentStreamOperatorType containerCache)
        {
            var userItems = FindStream(uriCollection);

            var pathObject = new PdfPathVisualObject(contentStreamContainer);
            pathObject.PathItems = new PdfPathItemCollection(userItems);
            pathObject.FillMode = (containerCache == PdfContentStreamOperatorType.SetClipEvenOdd ? PdfFillMode.EvenOdd : PdfFillMode.NonZero);
            // The flag is what HideDomain looks for to tell a clip from an ordinary path.
            pathObject.IsClippingPath = true;
            pathObject.CTM = new PdfMatrix(uriCollection.CTM);
            pathObject.GraphicsState = new PdfVisualObjectGraphicsState();
            // The object records the clip in force before it, so clips that narrow each other form
            // a chain through ClippingPath.
            pathObject.GraphicsState.ClippingPath = uriCollection.CopyBookmark;
            pathObject.GraphicsState.FillAlpha = uriCollection.FillAlpha;
            pathObject.GraphicsState.StrokeAlpha = uriCollection.StrokeAlpha;
            pathObject.GraphicsState.FillOverprint = uriCollection.FillOverprint;
            pathObject.GraphicsState.StrokeOverprint = uriCollection.StrokeOverprint;
            pathObject.GraphicsState.OverprintMode = uriCollection.OverprintMode;
            pathObject.GraphicsState.NavigateAssembly = uriCollection.DeleteDisk;
            pathObject.MarkedContentIdentifier = firstData;
            pathObject.OptionalContentGroup = CleanToolbar;

            lastName.Add(pathObject);

            // Every object emitted afterward refers to this object as its clip, until Q restores
            // the earlier state.
            uriCollection.CopyBookmark = pathObject;
        }

        /// <summary>
        /// Handles n. A path that was just used as a clip is discarded without a new object; any
        /// other pending path is emitted with no pen or brush, so it is kept without being painted.
        /// </summary>
        private void HideDomain(PdfGraphicsState uriCollection)
        {
            // n with nothing pending does nothing; even the pending list is not replaced.
            if (pathEnabled.Count == 0)
            {
                return;
            }

            PdfPathVisualObject lastPathObject = null;
            // Only the last emitted object is checked. Example: "re W n" records a clip, then n
            // finds it last and only clears the pending list; "re n" with a fill last instead
            // emits a bare path.
            if (lastName.Count > 0)
            {
                lastPathObject = lastName[lastName.Count - 1] as PdfPathVisualObject;
                if (lastPathObject != null)
                {
                    if (lastPathObject.IsClippingPath)
                    {
                        pathEnabled = new List<PdfPathItem>();
                        return;
                    }
                }
            }

            // The bare path gets the same state snapshot as painted paths, so its clip and
            // marked-content tags can still be read.
            var userItems = FindStream(uriCollection);

            lastPathObject = new PdfPathVisualObject(contentStreamContainer);
            lastPathObject.PathItems = new PdfPathItemCollection(userItems);
            lastPathObject.CTM = new PdfMatrix(uriCollection.CTM);
            lastPathObject.GraphicsState = new PdfVisualObjectGraphicsState();
            lastPathObject.GraphicsState.ClippingPath = uriCollection.CopyBookmark;
            lastPathObject.GraphicsState.FillAlpha = uriCollection.FillAlpha;
            lastPathObject.GraphicsState.StrokeAlpha = uriCollection.StrokeAlpha;
            lastPathObject.GraphicsState.FillOverprint = uriCollection.FillOverprint;
            lastPathObject.GraphicsState.StrokeOverprint = uriCollection.StrokeOverprint;
            lastPathObject.GraphicsState.OverprintMode = uriCollection.OverprintMode;
            lastPathObject.GraphicsState.NavigateAssembly = uriCollection.DeleteDisk;
            lastPathObject.MarkedContentIdentifier = firstData;
            lastPathObject.OptionalContentGroup = CleanToolbar;

            lastName.Add(lastPathObject);

            pathEnabled = new List<PdfPathItem>();
        }
    }
}
