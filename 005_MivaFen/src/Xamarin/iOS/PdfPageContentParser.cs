/*
 * Walks a page or form content stream one operator at a time and turns it into a flat list of
 * visual objects: paths, images, shadings, text runs and, when asked, form groups. HandleOperator
 * is the single entry point. It keeps a graphics state stack, a pending list of path segments that
 * paint or clip operators turn into path objects, a marked-content identifier with a nesting
 * counter, and a stack of optional-content groups. Each emitted object snapshots the current CTM,
 * clip, alpha, overprint settings, identifier and group. Forms are parsed by a child parser that
 * shares the same context and ancestor set, and text is handed to a PdfTextExtractor whose
 * fragments become text objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.OptionalContent;
using MivaFen.Graphics.Operators;
using MivaFen.Imaging;

namespace MivaFen.Xamarin.iOS
{
    // Extract vector objects: path, text, image
    internal class PdfPageContentParser : MivaFen.Content.PdfContentParser
    {
        /// <summary>
        /// One entry per open marked-content section, plus the entry pushed by the constructor.
        /// ActiveOptionalContent reads the top, so objects emitted inside a section take that
        /// section's group. Entries may be null when no group applies.
        /// </summary>
        private Stack<PdfOptionalContentBase> _optionalContent;
        /// <summary>
        /// Receives the font, show-text and property-list operators. Its TextFragments list is
        /// drained after each show-text operator, so it holds only the output of the latest show
        /// operator.
        /// </summary>
        private PdfTextExtractor _textExtractor;
        /// <summary>
        /// Path segments built since the last paint, clip or end-path operator, still in user
        /// space. Paint operators replace this with a new list after they emit, but setting a clip
        /// keeps it so the paint or end-path operator that follows can use the same segments.
        /// </summary>
        private List<PdfPathItem> _pathItems;
        /// <summary>
        /// Output of the parse, in content-stream order; a form's children are either appended here
        /// or wrapped into one form object.
        /// </summary>
        private List<PdfVisualObject> _visualObjects;
        /// <summary>
        /// Marked-content identifier stamped on each emitted object; -1 means none is active.
        /// </summary>
        private int _markedContentIdentifier;
        /// <summary>
        /// Nesting depth counted since the current identifier was adopted; an inherited identifier
        /// starts at depth one. The identifier is cleared when the depth returns to zero.
        /// </summary>
        private int _markCount;

        /// <summary>
        /// Top-level constructor: starts from a default graphics state with no optional-content
        /// group.
        /// </summary>
        internal PdfPageContentParser(PdfContentStreamContainer contentStreamContainer, int markedContentIdentifier, byte[] workingBuffer) : this(new PdfGraphicsState(), contentStreamContainer, markedContentIdentifier, null, workingBuffer)
        {
        }

        /// <summary>
        /// Used directly for form XObjects so the child parser inherits the caller's graphics
        /// state, identifier and active group. The single initial push means the stack is never
        /// empty unless more end-marked-content operators arrive than begin operators.
        /// </summary>
        internal PdfPageContentParser(PdfGraphicsState graphicsState, PdfContentStreamContainer contentStreamContainer, int markedContentIdentifier, PdfOptionalContentBase optionalContent, byte[] workingBuffer)
            : base(contentStreamContainer, graphicsState, workingBuffer)
        {
            _visualObjects = new List<PdfVisualObject>();
            _textExtractor = new PdfTextExtractor(contentStreamContainer, graphicsState, markedContentIdentifier, workingBuffer);
            _pathItems = new List<PdfPathItem>();
            _markedContentIdentifier = markedContentIdentifier;
            // An inherited identifier counts as one open level. Example: inherited 7 gives count
            // 1; a begin pushes it to 2, the matching end returns it to 1, and a further unmatched
            // end brings it to 0 and clears the identifier.
            _markCount = markedContentIdentifier != -1 ? 1 : 0;
            _optionalContent = new Stack<PdfOptionalContentBase>();
            _optionalContent.Push(optionalContent);
        }

        /// <summary>
        /// Group that applies to objects emitted now, or null if the stack has been emptied by
        /// unmatched end operators.
        /// </summary>
        internal PdfOptionalContentBase ActiveOptionalContent
        {
            get
            {
                PdfOptionalContentBase opt = null;

                if (_optionalContent.Count > 0)
                {
                    opt = _optionalContent.Peek();
                }

                return opt;
            }
        }

        /// <summary>
        /// Returns the live list, not a copy, so a caller that changes it changes this parser's
        /// result.
        /// </summary>
        internal List<PdfVisualObject> VisualObjects
        {
            get
            {
                return _visualObjects;
            }
        }

        /// <summary>
        /// Dispatches on the operator type. Operands arrive already split into numbers and COS
        /// objects, and the ancestor set tracks the form streams currently being parsed on this
        /// chain.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            var ci = context as ContextInfo;

            // The extractor is given the context on every call, so it always sees the same
            // resources as this parser, including the form resources swapped in during a nested
            // parse.
            _textExtractor.Context = ci;

            // gs is the top of the state stack, so changes made below affect the innermost saved
            // state and are undone by the matching restore.
            PdfGraphicsState gs = graphicsState.Peek();

            if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // The group defaults to the one already active, so a section without its own group
                // still inherits the enclosing one.
                bool isOptionalContent = false;
                var optionalContent = ActiveOptionalContent;

                if (objectOperands.Count > 0)
                {
                    PdfCosName name = objectOperands[0] as PdfCosName;

                    // The section counts as optional content only when the first operand is a name
                    // equal to a fixed name from the string table; only then is a named second
                    // operand looked up as a group.
                    isOptionalContent = name != null && name.Value == StringTable.GetString(454854);
                }

                if (objectOperands.Count > 1)
                {
                    PdfCosDictionary dict = objectOperands[1] as PdfCosDictionary;

                    if (dict != null)
                    {
                        int markedContentIdentifier = dict.GetKeyValueAsInt32(PdfNames.MCID, -1);

                        // An identifier is adopted only when none is active, so a nested section
                        // with its own identifier does not replace the outer one; objects inside
                        // keep the outer identifier.
                        if (markedContentIdentifier != -1 && _markedContentIdentifier == -1)
                        {
                            _markedContentIdentifier = markedContentIdentifier;
                        }
                    }

                    PdfCosName propertyName = objectOperands[1] as PdfCosName;

                    if (propertyName != null && isOptionalContent)
                    {
                        string optionalContentPropertyID = propertyName.Value;

                        optionalContent = contentStreamContainer.GetOptionalContent(optionalContentPropertyID);
                    }
                }

                // The counter advances only while an identifier is active. Example from none: a
                // section with identifier 5 sets it and the count goes 0 to 1; a nested plain
                // begin makes 2; two ends return to 0 and reset the identifier to -1.
                if (_markedContentIdentifier != -1)
                {
                    _markCount++;
                }

                // Pushed for every section, even without a group, so the matching end operator
                // pops exactly this entry.
                _optionalContent.Push(optionalContent);

                // Pending text is flushed under the current state before the extractor sees the
                // new section, so earlier text is not tagged with it.
                _textExtractor.ExtractNode(gs);
                _textExtractor.HandleOperator(op, doubleOperands, objectOperands, ancestors);
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // Plain sections only deepen the count when an identifier is already active; they
                // never set one.
                if (_markCount > 0)
                {
                    _markCount++;
                }

                // Re-pushes the current group so the end operator has an entry to pop and the
                // group stays in force inside the section.
                _optionalContent.Push(ActiveOptionalContent);
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                if (_markCount > 0)
                {
                    _markCount--;
                }

                // Also true when no identifier was active, so the reset to -1 is then a no-op.
                if (_markCount == 0)
                {
                    _markedContentIdentifier = -1;
                }

                // The guard keeps an unmatched end operator from throwing once the stack is empty;
                // after that ActiveOptionalContent returns null.
                if (_optionalContent.Count > 0)
                {
                    var optionalContent = _optionalContent.Pop();
                }
            }
            else if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                PdfGraphicsState newGS = new PdfGraphicsState();

                // The pushed state starts as a copy of the current values, so later changes affect
                // only the new top and vanish on restore.
                newGS.UpdateFromGraphicsState(gs);

                graphicsState.Push(newGS);
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // The bottom state is never popped, so an unmatched restore leaves the base state
                // in place rather than emptying the stack.
                if (graphicsState.Count > 1)
                {
                    PdfGraphicsState oldGS = graphicsState.Pop();
                }
            }
            else if (op == PdfContentStreamOperatorType.SetGraphicsState)
            {
                PdfCosName exStateName = objectOperands.Count > 0 ? objectOperands[0] as PdfCosName : null;

                if (exStateName == null)
                {
                    return;
                }

                // The resource name is stored even when the lookup below finds nothing, so emitted
                // objects still carry it.
                gs.ExtGStateResourceName = exStateName.Value;

                PdfCosDictionary extendedStateDictionary = PdfContentStreamContainer.GetObjectFromResourceDictionary(ci.CurrentResources, PdfNames.ExtGState, exStateName) as PdfCosDictionary;

                if (extendedStateDictionary != null)
                {
                    // Each key is read with the current value as its default, so entries missing
                    // from the dictionary leave that setting unchanged.
                    gs.LineWidth = extendedStateDictionary.GetKeyValueAsNumber(PdfNames.LW, gs.LineWidth);
                    gs.LineCap = (PdfLineCap)extendedStateDictionary.GetKeyValueAsNumber(PdfNames.LC, (int)gs.LineCap);
                    gs.LineJoin = (PdfLineJoin)extendedStateDictionary.GetKeyValueAsNumber(PdfNames.LJ, (int)gs.LineJoin);
                    gs.MiterLimit = extendedStateDictionary.GetKeyValueAsNumber(PdfNames.ML, gs.MiterLimit);
                    gs.FillAlpha = extendedStateDictionary.GetKeyValueAsNumber(PdfNames.ca, gs.FillAlpha);
                    gs.StrokeAlpha = extendedStateDictionary.GetKeyValueAsNumber(PdfNames.CA, gs.StrokeAlpha);
                    gs.FillOverprint = extendedStateDictionary.GetKeyValueAsBool(PdfNames.op, gs.FillOverprint);
                    gs.StrokeOverprint = extendedStateDictionary.GetKeyValueAsBool(PdfNames.OP, gs.StrokeOverprint);


                    gs.OverprintMode = extendedStateDictionary.GetKeyValueAsInt32(PdfNames.OPM, gs.OverprintMode);

                    try
                    {
                        // The first character of the name string is dropped before a
                        // case-insensitive enum parse. Any failure, such as an unknown mode, is
                        // swallowed and leaves BlendMode as it was.
                        string blendModeName = extendedStateDictionary.GetKeyValueAsString(PdfNames.BM, StringTable.GetString(14920));

                        gs.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendModeName.Substring(1), true);
                    }
                    catch
                    {
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                HandleConcatenateMatrix(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineWidth)
            {
                HandleSetLineWidth(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineCap)
            {
                HandleSetLineCap(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineJoin)
            {
                HandleSetLineJoin(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineDashPattern)
            {
                HandleSetLineDashPattern(gs, doubleOperands, objectOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveTo || op == PdfContentStreamOperatorType.LineTo)
            {
                // One point from the operands at indices 1 and 2; the path points stay in user
                // space until a paint or clip operator converts them.
                var pathItem = new PdfPathItem(op == PdfContentStreamOperatorType.MoveTo ? PdfPathItemType.MoveTo : PdfPathItemType.LineTo);

                pathItem.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]) };

                _pathItems.Add(pathItem);
            }
            else if (op == PdfContentStreamOperatorType.CCurveTo)
            {
                var pathItem = new PdfPathItem(PdfPathItemType.CCurveTo);

                // Three points from operand indices 1 through 6: two control points and the end
                // point.
                pathItem.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[3], doubleOperands[4]), new PdfPoint(doubleOperands[5], doubleOperands[6]) };

                _pathItems.Add(pathItem);
            }
            else if (op == PdfContentStreamOperatorType.VCurveTo || op == PdfContentStreamOperatorType.YCurveTo)
            {
                var pathItem = new PdfPathItem(op == PdfContentStreamOperatorType.VCurveTo ? PdfPathItemType.VCurveTo : PdfPathItemType.YCurveTo);

                // The two curve forms carry two points each; the path item type keeps which form
                // it was.
                pathItem.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[3], doubleOperands[4]) };

                _pathItems.Add(pathItem);
            }
            else if (op == PdfContentStreamOperatorType.Rectangle)
            {
                var pathItem = new PdfPathItem(PdfPathItemType.Rectangle);

                // Stored as two opposite corners rather than origin and size. Example: operands
                // 10, 20, 30, 40 give corners (10,20) and (40,60).
                pathItem.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[1] + doubleOperands[3], doubleOperands[2] + doubleOperands[4]) };

                _pathItems.Add(pathItem);
            }
            else if (op == PdfContentStreamOperatorType.CloseSubpath)
            {
                var pathItem = new PdfPathItem(PdfPathItemType.CloseSubpath);

                _pathItems.Add(pathItem);
            }
            else if (op == PdfContentStreamOperatorType.Stroke)
            {
                StrokeImpl(gs);
            }
            else if (op == PdfContentStreamOperatorType.CloseStroke)
            {
                // The close segment is appended before stroking so it is part of the emitted path.
                var pathItem = new PdfPathItem(PdfPathItemType.CloseSubpath);

                _pathItems.Add(pathItem);

                StrokeImpl(gs);
            }
            else if (op == PdfContentStreamOperatorType.FillNonZero || op == PdfContentStreamOperatorType.FillNonZero2 || op == PdfContentStreamOperatorType.FillOddEven)
            {
                // Fill without stroke; the operator decides the fill rule inside FillImpl.
                FillImpl(gs, op);
            }
            else if (op == PdfContentStreamOperatorType.FillNonZeroStroke || op == PdfContentStreamOperatorType.FillEvenOddStroke)
            {
                FillStrokeImpl(gs, op);
            }
            else if (op == PdfContentStreamOperatorType.CloseFillNonZeroStroke || op == PdfContentStreamOperatorType.CloseFillEvenOddStroke)
            {
                var pathItem = new PdfPathItem(PdfPathItemType.CloseSubpath);

                _pathItems.Add(pathItem);

                FillStrokeImpl(gs, op);
            }
            else if (op == PdfContentStreamOperatorType.EndPath)
            {
                // End-path emits no painted object when a clip was just set; see ClipImpl.
                ClipImpl(gs);
            }
            else if (op == PdfContentStreamOperatorType.SetClipNonZero || op == PdfContentStreamOperatorType.SetClipEvenOdd)
            {
                // Records the clip but keeps the pending segments; the paint or end-path operator
                // that follows consumes them.
                UpdateClippingPath(gs, op);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                PdfCosName resourceName = objectOperands.Count > 0 ? objectOperands[0] as PdfCosName : null;

                if (resourceName == null)
                {
                    return;
                }

                // Lookup goes through the current resources, which hold the form's own resources
                // while a nested form is being parsed.
                PdfCosStream xObjectStream = PdfContentStreamContainer.GetObjectFromResourceDictionary(ci.CurrentResources, PdfNames.XObject, resourceName) as PdfCosStream;

                if (xObjectStream != null)
                {
                    string subType = xObjectStream.GetKeyValueAsString(StringTable.GetString(439), "");

                    // The first subtype branch builds an image object and the second parses a
                    // form; any other subtype is ignored.
                    if (subType == StringTable.GetString(12840))
                    {
                        // Pixel data is decoded only when the context asks for it; otherwise an
                        // empty image still carries geometry and metadata.
                        PdfVisualImage image = ci.DecodeImages ? PdfImageDecoder.Decode(xObjectStream, false, true, false, null) : new PdfVisualImage();

                        image.CosStream = xObjectStream;
                        image.ImageID = resourceName.Value;

                        // Images occupy the unit square in user space, so mapping its corners
                        // through the CTM gives the placed quad. Example: a CTM that scales by 200
                        // and 100 and translates by (50,60) yields (50,60), (250,60), (250,160),
                        // (50,160).
                        PdfPoint[] imageCorners = new PdfPoint[4] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };

                        gs.CTM.TransformPoints(imageCorners);

                        image.ImageCorners = imageCorners;
                        image.Width = xObjectStream.GetKeyValueAsInt32(PdfNames.Width, 0);
                        image.Height = xObjectStream.GetKeyValueAsInt32(PdfNames.Height, 0);

                        if (image.DisplayWidth != 0)
                        {
                            // Effective resolution at 72 units per inch. Example: 600 pixels
                            // across a display width of 200 gives 216 DPI. Zero display sizes skip
                            // this so nothing is divided by zero.
                            image.DpiX = (image.Width * 72.0) / image.DisplayWidth;
                        }

                        if (image.DisplayHeight != 0)
                        {
                            image.DpiY = (image.Height * 72.0) / image.DisplayHeight;
                        }

                        image.BitsPerComponent = xObjectStream.GetKeyValueAsInt32(PdfNames.BitsPerComponent, 0);

                        if (xObjectStream[PdfNames.ColorSpace] != null)
                        {
                            image.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(xObjectStream[PdfNames.ColorSpace]);
                        }

                        PdfVisualObject imageVisualObject = new PdfImageVisualObject(image, contentStreamContainer);

                        imageVisualObject.CTM = new PdfMatrix(gs.CTM);
                        imageVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
                        imageVisualObject.GraphicsState.ClippingPath = gs.ClippingPath;
                        imageVisualObject.GraphicsState.FillAlpha = gs.FillAlpha;
                        imageVisualObject.GraphicsState.StrokeAlpha = gs.StrokeAlpha;
                        imageVisualObject.GraphicsState.FillOverprint = gs.FillOverprint;
                        imageVisualObject.GraphicsState.StrokeOverprint = gs.StrokeOverprint;
                        imageVisualObject.GraphicsState.OverprintMode = gs.OverprintMode;
                        imageVisualObject.GraphicsState.ExtGStateResourceName = gs.ExtGStateResourceName;
                        imageVisualObject.MarkedContentIdentifier = _markedContentIdentifier;
                        imageVisualObject.OptionalContentGroup = ActiveOptionalContent;

                        _visualObjects.Add(imageVisualObject);
                    }
                    else if (subType == StringTable.GetString(14555))
                    {
                        // A form already being parsed on this chain is skipped, which stops
                        // endless recursion through forms that draw themselves directly or
                        // indirectly.
                        if (ancestors.Contains(xObjectStream))
                        {
                            return;
                        }

                        ancestors.Add(xObjectStream);

                        PdfCosArray matrixArray = xObjectStream[PdfNames.Matrix] as PdfCosArray;

                        if (matrixArray != null)
                        {
                            PdfMatrix m = new PdfMatrix(matrixArray.ToArray());

                            // From here on gs is the state returned by Create, so the form matrix,
                            // the child parser, the corners and the form object all use the
                            // combined transform.
                            gs = PdfGraphicsState.Create(gs);

                            gs.CTM.Multiply(m);
                        }

                        // The child inherits the current identifier and active group, and the same
                        // work buffer is passed down.
                        PdfPageContentParser formXObjectParser = new PdfPageContentParser(gs, new PdfFormXObject(xObjectStream), _markedContentIdentifier, ActiveOptionalContent, workBuffer);

                        // The Parent entry points at the enclosing resources only while the nested
                        // parse runs; it is cleared right after.
                        xObjectStream[PdfNames.Parent] = ci.CurrentResources;

                        var old = ci.CurrentResources;

                        // The shared context is switched to the form's resources for the nested
                        // parse and restored afterwards, so operators after this one resolve names
                        // against the caller's resources again.
                        ci.CurrentResources = xObjectStream;

                        formXObjectParser.Context = ci;
                        formXObjectParser.ParseContent(xObjectStream.DecodedStream, true, true, ancestors);

                        xObjectStream[PdfNames.Parent] = null;

                        ci.CurrentResources = old;


                        // Removed after parsing so the same form may be drawn again later as a
                        // sibling; only nesting within itself is blocked.
                        ancestors.Remove(xObjectStream);

                        PdfPoint[] xObjectCorners = null;

                        if (ci.ExtractFormXObjects)
                        {
                            double minX = 0;
                            double minY = 0;
                            double maxX = 0;
                            double maxY = 0;

                            PdfCosArray bboxArray = xObjectStream[PdfNames.BBox] as PdfCosArray;

                            if (bboxArray != null)
                            {
                                double[] bbox = bboxArray.ToArray();

                                // Min and max put the box corners in order whatever order they
                                // appear in. Example: a box of 100, 50, 0, 0 gives min (0,0), max
                                // (100,50), width 100 and height 50. Without a box the corners
                                // stay null and the size is 0.
                                minX = Math.Min(bbox[0], bbox[2]);
                                minY = Math.Min(bbox[1], bbox[3]);
                                maxX = Math.Max(bbox[0], bbox[2]);
                                maxY = Math.Max(bbox[1], bbox[3]);

                                xObjectCorners = new PdfPoint[4] { new PdfPoint(minX, minY), new PdfPoint(maxX, minY), new PdfPoint(maxX, maxY), new PdfPoint(minX, maxY) };

                                // Corners go to page space through the combined CTM, so the form
                                // matrix is included.
                                gs.CTM.TransformPoints(xObjectCorners);
                            }

                            // The children go into a new list, so the form object does not share
                            // the child parser's list.
                            List<PdfVisualObject> copy = new List<PdfVisualObject>();

                            foreach (var obj in formXObjectParser.VisualObjects)
                            {
                                copy.Add(obj);
                            }

                            PdfFormXObjectVisualObject form = new PdfFormXObjectVisualObject(contentStreamContainer);

                            form.FormXObjectID = resourceName.Value;
                            form.VisualObjects = new PdfVisualObjectCollection(copy);
                            form.CTM = new PdfMatrix(gs.CTM);
                            form.GraphicsState = new PdfVisualObjectGraphicsState();
                            form.GraphicsState.FillAlpha = gs.FillAlpha;
                            form.GraphicsState.StrokeAlpha = gs.StrokeAlpha;
                            form.GraphicsState.ClippingPath = gs.ClippingPath;
                            form.GraphicsState.FillOverprint = gs.FillOverprint;
                            form.GraphicsState.StrokeOverprint = gs.StrokeOverprint;
                            form.GraphicsState.OverprintMode = gs.OverprintMode;
                            form.GraphicsState.ExtGStateResourceName = gs.ExtGStateResourceName;
                            form.FormXObjectCorners = xObjectCorners;
                            // Size is measured in form space, before the CTM is applied.
                            form.Width = maxX - minX;
                            form.Height = maxY - minY;

                            PdfCosDictionary group = xObjectStream[PdfNames.Group] as PdfCosDictionary;

                            if (group != null)
                            {
                                form.TransparencyGroup = PdfGroupXObject.FromCosDictionary(group);
                            }

                            form.MarkedContentIdentifier = _markedContentIdentifier;
                            form.OptionalContentGroup = ActiveOptionalContent;
                            _visualObjects.Add(form);
                        }
                        else
                        {
                            // Without form grouping the children are flattened into this list in
                            // their original order, keeping their own identifiers and groups.
                            for (int i = 0; i < formXObjectParser.VisualObjects.Count; i++)
                            {
                                _visualObjects.Add(formXObjectParser.VisualObjects[i]);
                            }
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // The inline image dictionary is read straight from the lexer, which also moves
                // past the image data in the stream.
                PdfCosDictionary imageParameters = contentLexer.ReadInlineImageDictionary(workBuffer, 0L, 0);

                PdfVisualImage image = new PdfVisualImage();

                // Inline images have no resource name, so they carry no ID.
                image.ImageID = null;

                PdfPoint[] imageCorners = new PdfPoint[4] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };

                gs.CTM.TransformPoints(imageCorners);

                image.ImageCorners = imageCorners;
                // Width is read from one key, then from a second key when the first gives 0;
                // height follows the same pattern. Both stay 0 if neither key is present.
                image.Width = imageParameters.GetKeyValueAsInt32(StringTable.GetString(25363), 0);

                if (image.Width == 0)
                {
                    image.Width = imageParameters.GetKeyValueAsInt32(StringTable.GetString(13143), 0);
                }

                image.Height = imageParameters.GetKeyValueAsInt32(StringTable.GetString(25376), 0);

                if (image.Height == 0)
                {
                    image.Height = imageParameters.GetKeyValueAsInt32(StringTable.GetString(26114), 0);
                }

                if (image.DisplayWidth != 0)
                {
                    image.DpiX = (image.Width * 72.0) / image.DisplayWidth;
                }

                if (image.DisplayHeight != 0)
                {
                    image.DpiY = (image.Height * 72.0) / image.DisplayHeight;
                }

                // Pixel data, color space and bit depth are taken from HandleInlineImage; if it
                // returns null the image keeps only geometry and size.
                PdfVisualImage inlineImage = HandleInlineImage(new PdfContentStreamContainer(ci.CurrentResources as PdfCosDictionaryContainer), imageParameters, ci.DecodeImages, null);

                if (inlineImage != null)
                {
                    image.ImageStream = inlineImage.ImageStream;
                    image.ColorSpace = inlineImage.ColorSpace;
                    image.BitsPerComponent = inlineImage.BitsPerComponent;
                }

                PdfVisualObject imageVisualObject = new PdfImageVisualObject(image, contentStreamContainer);

                imageVisualObject.CTM = new PdfMatrix(gs.CTM);
                imageVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
                imageVisualObject.GraphicsState.ClippingPath = gs.ClippingPath;
                imageVisualObject.GraphicsState.FillAlpha = gs.FillAlpha;
                imageVisualObject.GraphicsState.StrokeAlpha = gs.StrokeAlpha;
                imageVisualObject.GraphicsState.FillOverprint = gs.FillOverprint;
                imageVisualObject.GraphicsState.StrokeOverprint = gs.StrokeOverprint;
                imageVisualObject.GraphicsState.OverprintMode = gs.OverprintMode;
                imageVisualObject.GraphicsState.ExtGStateResourceName = gs.ExtGStateResourceName;
                imageVisualObject.MarkedContentIdentifier = _markedContentIdentifier;
                imageVisualObject.OptionalContentGroup = ActiveOptionalContent;

                _visualObjects.Add(imageVisualObject);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                if (objectOperands.Count > 0)
                {
                    HandleSetStrokeColorSpace(gs, ci.CurrentResources, objectOperands[0] as PdfCosName);
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                if (objectOperands.Count > 0)
                {
                    HandleSetFillColorSpace(gs, ci.CurrentResources, objectOperands[0] as PdfCosName);
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColor)
            {
                HandleSetStrokeColor(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                HandleSetStrokeColor(gs, doubleOperands);

                // A pattern name changes the stroke colour space only when the current space is
                // already a pattern space. The new space wraps the pattern found under that name,
                // or null when the lookup fails, and records the name.
                if (objectOperands.Count > 0 && objectOperands[0] is PdfCosName && gs.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                {
                    PdfPattern pattern = null;
                    PdfCosName patternName = objectOperands[0] as PdfCosName;
                    PdfCosDictionary patternObj = PdfContentStreamContainer.GetObjectFromResourceDictionary(ci.CurrentResources, PdfNames.Pattern, patternName) as PdfCosDictionary;

                    if (patternObj != null)
                    {
                        pattern = PdfPattern.GetPattern(patternObj);
                    }

                    gs.StrokePatternColorID = patternName.Value;
                    gs.StrokeColorSpace = new PdfPatternColorSpace(pattern);
                    gs.StrokeColorSpace.ResourceName = patternName.Value;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColor)
            {
                HandleSetFillColor(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorN)
            {
                HandleSetFillColor(gs, doubleOperands);

                // Same as the stroke case: numeric components are set first, then a pattern name
                // replaces the fill space only when the fill space is already a pattern space.
                if (objectOperands.Count > 0 && objectOperands[0] is PdfCosName)
                {
                    if (gs.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        PdfPattern pattern = null;
                        PdfCosName patternName = objectOperands[0] as PdfCosName;
                        PdfCosDictionary patternObj = PdfContentStreamContainer.GetObjectFromResourceDictionary(ci.CurrentResources, PdfNames.Pattern, patternName) as PdfCosDictionary;

                        if (patternObj != null)
                        {
                            pattern = PdfPattern.GetPattern(patternObj);
                        }

                        gs.FillPatternColorID = patternName.Value;
                        gs.FillColorSpace = new PdfPatternColorSpace(pattern);
                        gs.FillColorSpace.ResourceName = patternName.Value;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetRgbStroke)
            {
                HandleSetRgbStroke(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetRgbFill)
            {
                HandleSetRgbFill(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykStroke)
            {
                HandleSetCmykStroke(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykFill)
            {
                HandleSetCmykFill(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayStroke)
            {
                HandleSetGrayStroke(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayFill)
            {
                HandleSetGrayFill(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetShading)
            {
                if (objectOperands.Count > 0)
                {
                    PdfCosName shadingName = objectOperands[0] as PdfCosName;
                    // A shading paints the current clip area directly, so it becomes its own
                    // object with no path or pending segments involved; an unknown name emits
                    // nothing.
                    PdfCosDictionaryContainer shadingObj = PdfContentStreamContainer.GetObjectFromResourceDictionary(ci.CurrentResources, PdfNames.Shading, shadingName) as PdfCosDictionaryContainer;

                    if (shadingObj != null)
                    {
                        PdfShading shading = PdfShading.CreateFromCosDictionary(shadingObj);
                        PdfShadingVisualObject shadingVisualObject = new PdfShadingVisualObject(contentStreamContainer);

                        shadingVisualObject.Shading = shading;
                        shadingVisualObject.ShadingID = shadingName.Value;

                        shadingVisualObject.CTM = new PdfMatrix(gs.CTM);
                        shadingVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
                        shadingVisualObject.GraphicsState.ClippingPath = gs.ClippingPath;
                        shadingVisualObject.GraphicsState.FillAlpha = gs.FillAlpha;
                        shadingVisualObject.GraphicsState.StrokeAlpha = gs.StrokeAlpha;
                        shadingVisualObject.GraphicsState.FillOverprint = gs.FillOverprint;
                        shadingVisualObject.GraphicsState.StrokeOverprint = gs.StrokeOverprint;
                        shadingVisualObject.GraphicsState.OverprintMode = gs.OverprintMode;
                        shadingVisualObject.GraphicsState.ExtGStateResourceName = gs.ExtGStateResourceName;
                        shadingVisualObject.MarkedContentIdentifier = _markedContentIdentifier;
                        shadingVisualObject.OptionalContentGroup = ActiveOptionalContent;

                        _visualObjects.Add(shadingVisualObject);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginText)
            {
                HandleBeginText(gs);
            }
            else if (op == PdfContentStreamOperatorType.SetTextMatrix)
            {
                HandleSetTextMatrix(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPosition)
            {
                HandleMoveTextPosition(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
            {
                HandleMoveTextPositionSetLeading(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
            {
                HandleMoveStartNextTextLine(gs);
            }
            else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
            {
                HandleSetCharacterSpacing(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetWordSpacing)
            {
                HandleSetWordSpacing(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
            {
                HandleSetTextHorizontalScaling(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextLeading)
            {
                HandleSetTextLeading(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextRendering)
            {
                HandleSetTextRendering(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextRise)
            {
                HandleSetTextRise(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                // Pending text is flushed under the current state before the font changes, so
                // earlier text keeps the old font.
                _textExtractor.ExtractNode(gs);

                _textExtractor.HandleOperator(op, doubleOperands, objectOperands, ancestors);
            }
            else if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowText2 || op == PdfContentStreamOperatorType.ShowText3 || op == PdfContentStreamOperatorType.ShowText4)
            {
                _textExtractor.ExtractNode(gs);

                _textExtractor.HandleOperator(op, doubleOperands, objectOperands, ancestors);

                // Each fragment produced by this show operator becomes one text object carrying
                // the current text settings and a copy of the CTM and text matrix.
                for (int i = 0; i < _textExtractor.TextFragments.Count; i++)
                {
                    PdfTextVisualObject textVisualObject = new PdfTextVisualObject(_textExtractor.TextFragments[i], contentStreamContainer);

                    textVisualObject.RenderingMode = gs.TextRenderingMode;
                    textVisualObject.CTM = new PdfMatrix(gs.CTM);
                    textVisualObject.TextMatrix = new PdfMatrix(gs.Tm);
                    textVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
                    textVisualObject.GraphicsState.ClippingPath = gs.ClippingPath;
                    textVisualObject.GraphicsState.FillAlpha = gs.FillAlpha;
                    textVisualObject.GraphicsState.StrokeAlpha = gs.StrokeAlpha;
                    textVisualObject.GraphicsState.FillOverprint = gs.FillOverprint;
                    textVisualObject.GraphicsState.StrokeOverprint = gs.StrokeOverprint;
                    textVisualObject.GraphicsState.OverprintMode = gs.OverprintMode;
                    textVisualObject.GraphicsState.ExtGStateResourceName = gs.ExtGStateResourceName;
                    textVisualObject.CharacterSpacing = gs.CharacterSpacing;
                    textVisualObject.WordSpacing = gs.WordSpacing;
                    textVisualObject.HorizontalScaling = gs.HorizontalScaling;
                    textVisualObject.TextLeading = gs.TextLeading;
                    textVisualObject.TextRise = gs.TextRise;
                    textVisualObject.FontDictionary = gs.FontDictionary;
                    textVisualObject.FontDictionaryID = gs.FontDictionaryID;
                    textVisualObject.MarkedContentIdentifier = _markedContentIdentifier;
                    textVisualObject.OptionalContentGroup = ActiveOptionalContent;

                    _visualObjects.Add(textVisualObject);
                }

                // Cleared so the next show operator does not emit these fragments again.
                _textExtractor.TextFragments.Clear();
            }
        }

        /// <summary>
        /// Builds the stroke pen: a pattern pen when the stroke space is a pattern space, otherwise
        /// a solid pen from the resolved colour, then copies cap, join, dash pattern and dash
        /// phase.
        /// </summary>
        private void PreparePen(PdfGraphicsState gs, PdfPathVisualObject pathVisualObject)
        {
            if (gs.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                pathVisualObject.Pen = new PdfPatternPen(gs.StrokeColorSpace.GetColor(gs.StrokeColor) as PdfPatternColor, gs.LineWidth);
            }
            else
            {
                pathVisualObject.Pen = new PdfPen(gs.StrokeColorSpace.GetColor(gs.StrokeColor), gs.LineWidth);
            }

            pathVisualObject.Pen.LineCap = gs.LineCap;
            pathVisualObject.Pen.LineJoin = gs.LineJoin;
            pathVisualObject.Pen.DashPattern = gs.DashPattern;
            pathVisualObject.Pen.DashOffset = gs.DashPhase;
        }

        /// <summary>
        /// Builds a new list in which each segment is rebuilt from the pending one and its points
        /// are mapped through the current CTM into page space. Close segments without points are
        /// passed through as they are. The pending list itself is not replaced here.
        /// </summary>
        private List<PdfPathItem> NormalizePathItemsToPage(PdfGraphicsState gs)
        {
            List<PdfPathItem> pathItemsCopy = new List<PdfPathItem>();

            for (int i = 0; i < _pathItems.Count; i++)
            {
                PdfPathItem pi = new PdfPathItem(_pathItems[i]);

                if (pi.Points != null)
                {
                    for (int j = 0; j < pi.Points.Length; j++)
                    {
                        pi.Points[j] = gs.CTM.TransformPoint(pi.Points[j]);
                    }
                }

                pathItemsCopy.Add(pi);
            }

            return pathItemsCopy;
        }

        /// <summary>
        /// Emits a stroke-only path object from the pending segments and then starts a new pending
        /// list.
        /// </summary>
        private void StrokeImpl(PdfGraphicsState gs)
        {
            var pathItemsCopy = NormalizePathItemsToPage(gs);

            var pathVisualObject = new PdfPathVisualObject(contentStreamContainer);

            pathVisualObject.PathItems = new PdfPathItemCollection(pathItemsCopy);

            PreparePen(gs, pathVisualObject);

            pathVisualObject.CTM = new PdfMatrix(gs.CTM);
            pathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
            pathVisualObject.GraphicsState.ClippingPath = gs.ClippingPath;
            pathVisualObject.GraphicsState.FillAlpha = gs.FillAlpha;
            pathVisualObject.GraphicsState.StrokeAlpha = gs.StrokeAlpha;
            pathVisualObject.GraphicsState.FillOverprint = gs.FillOverprint;
            pathVisualObject.GraphicsState.StrokeOverprint = gs.StrokeOverprint;
            pathVisualObject.GraphicsState.OverprintMode = gs.OverprintMode;
            pathVisualObject.GraphicsState.ExtGStateResourceName = gs.ExtGStateResourceName;
            pathVisualObject.MarkedContentIdentifier = _markedContentIdentifier;
            pathVisualObject.OptionalContentGroup = ActiveOptionalContent;

            _visualObjects.Add(pathVisualObject);

            // A new list, so the segments just emitted cannot leak into the next path.
            _pathItems = new List<PdfPathItem>();
        }

        /// <summary>
        /// Emits a fill-only path object; only the odd-even fill operator selects even-odd, and the
        /// brush is a pattern brush or a solid brush depending on the fill space.
        /// </summary>
        private void FillImpl(PdfGraphicsState gs, PdfContentStreamOperatorType op)
        {
            var pathItemsCopy = NormalizePathItemsToPage(gs);

            var pathVisualObject = new PdfPathVisualObject(contentStreamContainer);

            pathVisualObject.PathItems = new PdfPathItemCollection(pathItemsCopy);
            pathVisualObject.FillMode = op == PdfContentStreamOperatorType.FillOddEven ? PdfFillMode.EvenOdd : PdfFillMode.NonZero;

            if (gs.FillColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                pathVisualObject.Brush = new PdfPatternBrush(gs.FillColorSpace.GetColor(gs.FillColor) as PdfPatternColor);
            }
            else
            {
                pathVisualObject.Brush = new PdfBrush(gs.FillColorSpace.GetColor(gs.FillColor));
            }

            pathVisualObject.CTM = new PdfMatrix(gs.CTM);
            pathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
            pathVisualObject.GraphicsState.ClippingPath = gs.ClippingPath;
            pathVisualObject.GraphicsState.FillAlpha = gs.FillAlpha;
            pathVisualObject.GraphicsState.StrokeAlpha = gs.StrokeAlpha;
            pathVisualObject.GraphicsState.FillOverprint = gs.FillOverprint;
            pathVisualObject.GraphicsState.StrokeOverprint = gs.StrokeOverprint;
            pathVisualObject.GraphicsState.OverprintMode = gs.OverprintMode;
            pathVisualObject.GraphicsState.ExtGStateResourceName = gs.ExtGStateResourceName;
            pathVisualObject.MarkedContentIdentifier = _markedContentIdentifier;
            pathVisualObject.OptionalContentGroup = ActiveOptionalContent;

            _visualObjects.Add(pathVisualObject);

            _pathItems = new List<PdfPathItem>();
        }

        /// <summary>
        /// Emits one object that is both filled and stroked, with the pen prepared before the
        /// brush.
        /// </summary>
        private void FillStrokeImpl(PdfGraphicsState gs, PdfContentStreamOperatorType op)
        {
            var pathItemsCopy = NormalizePathItemsToPage(gs);

            var pathVisualObject = new PdfPathVisualObject(contentStreamContainer);

            pathVisualObject.PathItems = new PdfPathItemCollection(pathItemsCopy);
            // FillEvenOddStroke and the close-then-fill even-odd variant select even-odd; the
            // others use non-zero.
            pathVisualObject.FillMode = (op == PdfContentStreamOperatorType.FillEvenOddStroke || op == PdfContentStreamOperatorType.CloseFillEvenOddStroke) ? PdfFillMode.EvenOdd : PdfFillMode.NonZero;

            PreparePen(gs, pathVisualObject);

            if (gs.FillColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                pathVisualObject.Brush = new PdfPatternBrush(gs.FillColorSpace.GetColor(gs.FillColor) as PdfPatternColor);
            }
            else
            {
                pathVisualObject.Brush = new PdfBrush(gs.FillColorSpace.GetColor(gs.FillColor));
            }

            pathVisualObject.CTM = new PdfMatrix(gs.CTM);
            pathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
            pathVisualObject.GraphicsState.ClippingPath = gs.ClippingPath;
            pathVisualObject.GraphicsState.FillAlpha = gs.FillAlpha;
            pathVisualObject.GraphicsState.StrokeAlpha = gs.StrokeAlpha;
            pathVisualObject.GraphicsState.FillOverprint = gs.FillOverprint;
            pathVisualObject.GraphicsState.StrokeOverprint = gs.StrokeOverprint;
            pathVisualObject.GraphicsState.OverprintMode = gs.OverprintMode;
            pathVisualObject.GraphicsState.ExtGStateResourceName = gs.ExtGStateResourceName;
            pathVisualObject.MarkedContentIdentifier = _markedContentIdentifier;
            pathVisualObject.OptionalContentGroup = ActiveOptionalContent;

            _visualObjects.Add(pathVisualObject);

            _pathItems = new List<PdfPathItem>();
        }

        /// <summary>
        /// Emits a clipping path object and makes it the current clip. It is written into the top
        /// state, so a restore drops it. The object's own ClippingPath is the previous clip, which
        /// links nested clips into a chain.
        /// </summary>
        private void UpdateClippingPath(PdfGraphicsState gs, PdfContentStreamOperatorType op)
        {
            var pathItemsCopy = NormalizePathItemsToPage(gs);

            var pathVisualObject = new PdfPathVisualObject(contentStreamContainer);

            pathVisualObject.PathItems = new PdfPathItemCollection(pathItemsCopy);
            pathVisualObject.FillMode = op == PdfContentStreamOperatorType.SetClipEvenOdd ? PdfFillMode.EvenOdd : PdfFillMode.NonZero;
            pathVisualObject.IsClippingPath = true;
            pathVisualObject.CTM = new PdfMatrix(gs.CTM);
            pathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
            pathVisualObject.GraphicsState.ClippingPath = gs.ClippingPath;
            pathVisualObject.GraphicsState.FillAlpha = gs.FillAlpha;
            pathVisualObject.GraphicsState.StrokeAlpha = gs.StrokeAlpha;
            pathVisualObject.GraphicsState.FillOverprint = gs.FillOverprint;
            pathVisualObject.GraphicsState.StrokeOverprint = gs.StrokeOverprint;
            pathVisualObject.GraphicsState.OverprintMode = gs.OverprintMode;
            pathVisualObject.GraphicsState.ExtGStateResourceName = gs.ExtGStateResourceName;
            pathVisualObject.MarkedContentIdentifier = _markedContentIdentifier;
            pathVisualObject.OptionalContentGroup = ActiveOptionalContent;

            _visualObjects.Add(pathVisualObject);

            gs.ClippingPath = pathVisualObject;
        }

        /// <summary>
        /// Handles end-path. Nothing happens with no pending segments. When the last emitted object
        /// is a clip, the segments were only for that clip, so they are dropped. Otherwise a path
        /// object with neither pen nor brush is emitted.
        /// </summary>
        private void ClipImpl(PdfGraphicsState gs)
        {
            if (_pathItems.Count == 0)
            {
                return;
            }

            if (_visualObjects.Count > 0)
            {
                PdfPathVisualObject lastClippingPathVisualObject = _visualObjects[_visualObjects.Count - 1] as PdfPathVisualObject;

                if (lastClippingPathVisualObject != null)
                {
                    if (lastClippingPathVisualObject.IsClippingPath)
                    {
                        _pathItems = new List<PdfPathItem>();

                        return;
                    }
                }
            }

            var pathItemsCopy = NormalizePathItemsToPage(gs);

            var pathVisualObject = new PdfPathVisualObject(contentStreamContainer);

            pathVisualObject.PathItems = new PdfPathItemCollection(pathItemsCopy);
            pathVisualObject.CTM = new PdfMatrix(gs.CTM);
            pathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
            pathVisualObject.GraphicsState.ClippingPath = gs.ClippingPath;
            pathVisualObject.GraphicsState.FillAlpha = gs.FillAlpha;
            pathVisualObject.GraphicsState.StrokeAlpha = gs.StrokeAlpha;
            pathVisualObject.GraphicsState.FillOverprint = gs.FillOverprint;
            pathVisualObject.GraphicsState.StrokeOverprint = gs.StrokeOverprint;
            pathVisualObject.GraphicsState.OverprintMode = gs.OverprintMode;
            pathVisualObject.GraphicsState.ExtGStateResourceName = gs.ExtGStateResourceName;
            pathVisualObject.MarkedContentIdentifier = _markedContentIdentifier;
            pathVisualObject.OptionalContentGroup = ActiveOptionalContent;

            _visualObjects.Add(pathVisualObject);

            _pathItems = new List<PdfPathItem>();
        }
    }
}
