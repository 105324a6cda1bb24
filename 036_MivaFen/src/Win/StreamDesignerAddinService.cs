/*
 * Turns a PDF page content stream into a flat list of visual objects: paths, images and text runs.
 * PdfContentParser feeds each operator to HandleOperator, which keeps a stack of graphics states
 * and collects path segments in user space. A painting operator maps the collected segments
 * through the current transformation matrix, emits one object and starts a new path. Text
 * operators are handed to a helper parser that shares the same state. Form XObjects are parsed by
 * a nested instance whose output is appended to this one, with a shared set that blocks re-entry
 * into a form already being parsed.
 */
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Imaging;

namespace MivaFen.Win
{
    /// <summary>
    /// Subclass of PdfContentParser that records what a content stream draws. The caller parses
    /// content and then reads the collected list from CleanPackage.
    /// </summary>
    internal class StreamDesignerAddinService : PdfContentParser
    {
        /// <summary>
        /// Helper that lays out text for the show-text operators; it is handed the current state
        /// and context before each use.
        /// </summary>
        private ImageTypeAddinService textParser;
        /// <summary>
        /// Path segments gathered since the last painting operator, stored untransformed so that
        /// the matrix in effect when the path is painted is the one that applies.
        /// </summary>
        private List<PdfPathItem> currentPath;
        /// <summary>
        /// Output list, in drawing order; a nested form's objects are appended at the point where
        /// the form is drawn.
        /// </summary>
        private List<PdfVisualObject> visualObjects;
        /// <summary>
        /// Forms currently being parsed on this chain of nested parsers. The same set instance is
        /// handed down to child parsers, so a form that draws itself, directly or through other
        /// forms, is skipped instead of recursing without end.
        /// </summary>
        private HashSet<PdfCosStream> activeForms;

        /// <summary>
        /// Starts from a fresh default graphics state, as for a page's top-level content.
        /// </summary>
        internal StreamDesignerAddinService() : this(new PdfGraphicsState())
        {
        }

        /// <summary>
        /// The given state becomes the base of the graphics state stack and is also shared with the
        /// text helper. Nested form parsers are built through this constructor with the outer
        /// state, adjusted by the form matrix when there is one.
        /// </summary>
        internal StreamDesignerAddinService(PdfGraphicsState state) : base(state)
        {
            visualObjects = new List<PdfVisualObject>();
            textParser = new ImageTypeAddinService(state);
            currentPath = new List<PdfPathItem>();
            activeForms = new HashSet<PdfCosStream>();
        }

        /// <summary>
        /// Returns the live output list rather than a copy, so later parsing keeps adding to the
        /// same list the caller holds.
        /// </summary>
        internal List<PdfVisualObject> CleanPackage
        {
            get
            {
                return visualObjects;
            }
        }

        /// <summary>
        /// Dispatches one operator. Operand access reads path coordinates from index 1 upward, so
        /// each branch assumes the array holds at least that many values. All changes go to the
        /// state on top of the stack.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            // The context is cast on every call and passed to the text helper, so both see the
            // same resources and options.
            GroupAddinService parseContext = context as GroupAddinService;
            textParser.Context = parseContext;
            PdfGraphicsState state = graphicsState.Peek();
            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // Pushes a copy, so changes made after a save are discarded by the matching
                // restore.
                graphicsState.Push(new PdfGraphicsState(state));
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                graphicsState.Pop();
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
            else if (op == PdfContentStreamOperatorType.MoveTo || op == PdfContentStreamOperatorType.LineTo)
            {
                // MoveTo and LineTo both store a single point; only the item type differs.
                PdfPathItem item = new PdfPathItem(op == PdfContentStreamOperatorType.MoveTo ? PdfPathItemType.MoveTo : PdfPathItemType.LineTo);
                item.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]) };
                currentPath.Add(item);
            }
            else if (op == PdfContentStreamOperatorType.CCurveTo)
            {
                // A full cubic segment stores both control points and the end point, three points
                // in all.
                PdfPathItem item = new PdfPathItem(PdfPathItemType.CCurveTo);
                item.Points = new PdfPoint[]
                {
                    new PdfPoint(doubleOperands[1], doubleOperands[2]),
                    new PdfPoint(doubleOperands[3], doubleOperands[4]),
                    new PdfPoint(doubleOperands[5], doubleOperands[6])
                };
                currentPath.Add(item);
            }
            else if (op == PdfContentStreamOperatorType.VCurveTo || op == PdfContentStreamOperatorType.YCurveTo)
            {
                // The shortened curve forms carry only two points, and the item type records which
                // control point is left out.
                PdfPathItem item = new PdfPathItem(op == PdfContentStreamOperatorType.VCurveTo ? PdfPathItemType.VCurveTo : PdfPathItemType.YCurveTo);
                item.Points = new PdfPoint[]
                {
                    new PdfPoint(doubleOperands[1], doubleOperands[2]),
                    new PdfPoint(doubleOperands[3], doubleOperands[4])
                };
                currentPath.Add(item);
            }
            else if (op == PdfContentStreamOperatorType.Rectangle)
            {
                // The rectangle becomes four corners and a close. For example, left 10, bottom 20,
                // width 30 and height 40 give (10,20), (40,20), (40,60), (10,60), then
                // CloseSubpath.
                double left = doubleOperands[1];
                double bottom = doubleOperands[2];
                double width = doubleOperands[3];
                double height = doubleOperands[4];
                PdfPathItem item = new PdfPathItem(PdfPathItemType.MoveTo);
                item.Points = new PdfPoint[] { new PdfPoint(left, bottom) };
                currentPath.Add(item);
                item = new PdfPathItem(PdfPathItemType.LineTo);
                item.Points = new PdfPoint[] { new PdfPoint(left + width, bottom) };
                currentPath.Add(item);
                item = new PdfPathItem(PdfPathItemType.LineTo);
                item.Points = new PdfPoint[] { new PdfPoint(left + width, bottom + height) };
                currentPath.Add(item);
                item = new PdfPathItem(PdfPathItemType.LineTo);
                item.Points = new PdfPoint[] { new PdfPoint(left, bottom + height) };
                currentPath.Add(item);
                currentPath.Add(new PdfPathItem(PdfPathItemType.CloseSubpath));
            }
            else if (op == PdfContentStreamOperatorType.CloseSubpath)
            {
                currentPath.Add(new PdfPathItem(PdfPathItemType.CloseSubpath));
            }
            else if (op == PdfContentStreamOperatorType.Stroke)
            {
                StrokePath(state);
            }
            else if (op == PdfContentStreamOperatorType.CloseStroke)
            {
                // The close item is added before stroking, so the emitted path ends with a closed
                // subpath.
                currentPath.Add(new PdfPathItem(PdfPathItemType.CloseSubpath));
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
                // As with the close-and-stroke case, the subpath is closed first; FillStrokePath
                // then takes the even-odd or nonzero rule from the operator.
                currentPath.Add(new PdfPathItem(PdfPathItemType.CloseSubpath));
                FillStrokePath(state, op);
            }
            else if (op == PdfContentStreamOperatorType.EndPath)
            {
                EndPath(state);
            }
            else if (op == PdfContentStreamOperatorType.SetClipNonZero || op == PdfContentStreamOperatorType.SetClipEvenOdd)
            {
                // Clipping emits a clip object but leaves the current path in place, so the
                // painting or end-path operator that follows still consumes the same segments.
                AddClippingPath(state, op);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                // Looks up the named XObject in the current resources. When it is not found,
                // nothing is emitted.
                PdfCosName xobjectName = objectOperands[0] as PdfCosName;
                PdfCosStream xobject = FindXObjectInResources(parseContext.FormatConfig, xobjectName);
                if (xobject != null)
                {
                    // Reads a name from the XObject and compares it with two names from
                    // VectorSiteAddinService.EditPlugin, choosing between the image branch and the
                    // form branch; any other value is ignored.
                    string subtype = xobject.OpenDrive(VectorSiteAddinService.EditPlugin(775), "");
                    if (subtype == VectorSiteAddinService.EditPlugin(4833))
                    {
                        // Pixel data is decoded only when the context's ExitImage flag is set.
                        // Otherwise an empty image carries just the placement and size data.
                        PdfVisualImage image = parseContext.ExitImage ? PdfImageDecoder.OpenClient(xobject, false) : new PdfVisualImage();
                        image.ImageID = xobjectName.Value;
                        // The unit square is mapped through the CTM, giving the four corners of
                        // the image on the page.
                        PdfPoint[] corners = new PdfPoint[]
                        {
                            new PdfPoint(0d, 0d),
                            new PdfPoint(1d, 0d),
                            new PdfPoint(1d, 1d),
                            new PdfPoint(0d, 1d)
                        };
                        state.CTM.TransformPoints(corners);
                        image.ImageCorners = corners;
                        image.Width = xobject.EditCommand(VectorSiteAddinService.EditPlugin(4846), 0);
                        image.Height = xobject.EditCommand(VectorSiteAddinService.EditPlugin(4859), 0);
                        // Resolution is pixel count times 72 over the display size. For example, a
                        // width of 600 pixels and a display width of 144 give a DpiX of 300. A
                        // zero display size leaves the DPI unset.
                        if (image.DisplayWidth != 0d)
                        {
                            image.DpiX = image.Width * 72 / image.DisplayWidth;
                        }
                        if (image.DisplayHeight != 0d)
                        {
                            image.DpiY = image.Height * 72 / image.DisplayHeight;
                        }
                        visualObjects.Add(new PdfImageVisualObject(image));
                    }
                    else if (subtype == VectorSiteAddinService.EditPlugin(1206) && activeForms.Add(xobject))
                    {
                        PdfCosArray matrixArray = xobject[PdfNames.Matrix] as PdfCosArray;
                        if (matrixArray != null)
                        {
                            // The form's own matrix is multiplied into a copy of the state, so the
                            // caller's state on the stack is left unchanged.
                            PdfMatrix matrix = new PdfMatrix(matrixArray.DeleteDevice());
                            state = new PdfGraphicsState(state);
                            state.CTM.Multiply(matrix);
                        }
                        StreamDesignerAddinService formParser = new StreamDesignerAddinService(state);
                        // Replaces the child's own empty set with the shared one, so the re-entry
                        // check spans every level of nesting.
                        formParser.activeForms = activeForms;
                        // For the form's content, the form becomes the resource dictionary, linked
                        // back to the enclosing resources through Parent. The previous dictionary
                        // is saved so it can be put back after parsing.
                        xobject[PdfNames.Parent] = parseContext.FormatConfig;
                        PdfCosDictionary parentResources = parseContext.FormatConfig;
                        parseContext.FormatConfig = xobject;
                        formParser.Context = parseContext;
                        try
                        {
                            // Runs the nested parse. The finally block clears the form from the
                            // active set even if parsing throws, so the same form can be drawn
                            // again later in the stream.
                            formParser.ParseContent(xobject.DecodedStream, true, true);
                        }
                        finally
                        {
                            activeForms.Remove(xobject);
                        }
                        xobject[PdfNames.Parent] = null;
                        parseContext.FormatConfig = parentResources;
                        // The child's objects are appended in order after this parser's earlier
                        // output.
                        for (int index = 0; index < formParser.CleanPackage.Count; index++)
                        {
                            visualObjects.Add(formParser.CleanPackage[index]);
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // Reads the inline image dictionary from the parser's buffer; the lexer's stream
                // is left positioned after the dictionary.
                PdfCosDictionary imageDictionary = timerCount.EditNetwork(workBuffer, 0L, 0);
                PdfVisualImage inlineImage = new PdfVisualImage();
                inlineImage.ImageID = null;
                // As for image XObjects, the unit square mapped through the CTM gives the image's
                // placement.
                PdfPoint[] corners = new PdfPoint[]
                {
                    new PdfPoint(0d, 0d),
                    new PdfPoint(1d, 0d),
                    new PdfPoint(1d, 1d),
                    new PdfPoint(0d, 1d)
                };
                state.CTM.TransformPoints(corners);
                inlineImage.ImageCorners = corners;
                inlineImage.Width = imageDictionary.EditCommand(VectorSiteAddinService.EditPlugin(4846), 0);
                // Inline dictionaries may use an alternate key for the size, so when the first
                // lookup gives 0 a second key is tried for each dimension.
                if (inlineImage.Width == 0)
                {
                    inlineImage.Width = imageDictionary.EditCommand(VectorSiteAddinService.EditPlugin(1451), 0);
                }
                inlineImage.Height = imageDictionary.EditCommand(VectorSiteAddinService.EditPlugin(4859), 0);
                if (inlineImage.Height == 0)
                {
                    inlineImage.Height = imageDictionary.EditCommand(VectorSiteAddinService.EditPlugin(4874), 0);
                }
                if (inlineImage.DisplayWidth != 0d)
                {
                    inlineImage.DpiX = inlineImage.Width * 72 / inlineImage.DisplayWidth;
                }
                if (inlineImage.DisplayHeight != 0d)
                {
                    inlineImage.DpiY = inlineImage.Height * 72 / inlineImage.DisplayHeight;
                }

                // Consumes the single byte after the dictionary. When it is a carriage return
                // followed by a line feed, both bytes are consumed, so the data starts at the
                // right byte.
                int current = timerCount.DisconnectForm.ReadByte();
                if (current == '\r' && timerCount.DisconnectForm.Peek() == '\n')
                {
                    current = timerCount.DisconnectForm.ReadByte();
                }
                int previous = 0;
                if (parseContext.ExitImage)
                {
                    // Builds an image stream from the dictionary and copies each abbreviated key
                    // onto its full name, keeping any full-name value already there, so the
                    // decoder can read them under the full names.
                    PdfCosStream imageStream = imageDictionary.ProcessQueue();
                    imageStream[PdfNames.ColorSpace] = imageStream[PdfNames.CS] ?? imageStream[PdfNames.ColorSpace];
                    imageStream[PdfNames.Width] = imageStream[PdfNames.W] ?? imageStream[PdfNames.Width];
                    imageStream[PdfNames.Height] = imageStream[PdfNames.H] ?? imageStream[PdfNames.Height];
                    imageStream[PdfNames.BitsPerComponent] = imageStream[VectorSiteAddinService.EditPlugin(3638)] ?? imageStream[PdfNames.BitsPerComponent];
                    imageStream[PdfNames.Decode] = imageStream[PdfNames.D] ?? imageStream[PdfNames.Decode];
                    imageStream[PdfNames.ImageMask] = imageStream[VectorSiteAddinService.EditPlugin(3647)] ?? imageStream[PdfNames.ImageMask];
                    imageStream[PdfNames.DecodeParms] = imageStream[PdfNames.DP] ?? imageStream[PdfNames.DecodeParms];
                    imageStream[PdfNames.Filter] = imageStream[PdfNames.F] ?? imageStream[PdfNames.Filter];
                    // The decoder reads straight from the lexer's stream, which moves the stream
                    // position past the data it uses.
                    imageStream.InternalStream = timerCount.DisconnectForm;
                    PdfVisualImage decodedImage = PdfImageDecoder.OpenClient(imageStream, true);
                    inlineImage.ImageStream = decodedImage.ImageStream;
                    inlineImage.ColorSpace = decodedImage.ColorSpace;
                    inlineImage.BitsPerComponent = decodedImage.BitsPerComponent;
                    // After decoding, the next byte is peeked. If it is 'I', current and previous
                    // are preset so that the scan below reads that byte and tests it as the EI
                    // marker, with a space as the byte before it.
                    current = timerCount.DisconnectForm.Peek();
                    if (current == 'I')
                    {
                        current = 'E';
                        previous = ' ';
                    }
                }
                // The image is recorded before the marker scan, so it is in the output even when
                // the scan returns early.
                visualObjects.Add(new PdfImageVisualObject(inlineImage));

                // Skip the image data up to the closing EI marker.
                while (current != -1)
                {
                    if (current == 'E')
                    {
                        current = timerCount.DisconnectForm.ReadByte();
                        // 'E' then 'I' counts as the marker only when
                        // ActivatorDictionaryAddinService.EditPlugin accepts the next byte.
                        if (current == 'I' && ActivatorDictionaryAddinService.EditPlugin(timerCount.DisconnectForm.Peek()))
                        {
                            // The marker is also tested against the byte before the 'E', which may
                            // be one EditPlugin accepts or '>'.
                            if (ActivatorDictionaryAddinService.EditPlugin(previous) || previous == '>')
                            {
                                break;
                            }
                            if (previous == '~')
                            {
                                // A preceding '~' makes the method return at once.
                                return;
                            }
                        }
                    }
                    // previous tracks the byte before the current 'E' candidate; the test above
                    // depends on it.
                    previous = current;
                    current = timerCount.DisconnectForm.ReadByte();
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // Color space names are resolved against the current resource dictionary, which
                // during a nested form is the form's own.
                HandleSetStrokeColorSpace(state, parseContext.FormatConfig, objectOperands[0] as PdfCosName);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                HandleSetFillColorSpace(state, parseContext.FormatConfig, objectOperands[0] as PdfCosName);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColor || op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                HandleSetStrokeColor(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColor || op == PdfContentStreamOperatorType.SetFillColorN)
            {
                HandleSetFillColor(state, doubleOperands);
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
                // The text helper gets the current state before the font operator, so font and
                // size end up in the state that later show-text calls use.
                textParser.SplitForm(state);
                textParser.HandleOperator(op, doubleOperands, objectOperands);
            }
            else if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowText2 || op == PdfContentStreamOperatorType.ShowText3 || op == PdfContentStreamOperatorType.ShowText4)
            {
                textParser.SplitForm(state);
                textParser.HandleOperator(op, doubleOperands, objectOperands);
                // Each text run the helper produced becomes one visual object, tagged with the
                // current rendering mode.
                for (int index = 0; index < textParser.ProcessPath.Count; index++)
                {
                    PdfTextVisualObject textObject = new PdfTextVisualObject(textParser.ProcessPath[index]);
                    textObject.RenderingMode = state.TextRenderingMode;
                    visualObjects.Add(textObject);
                }
                // Clearing the helper's list after copying keeps runs from being emitted twice by
                // the next show-text operator.
                textParser.ProcessPath.Clear();
            }
        }

        /// <summary>
        /// Builds the stroke pen from the state. The stroke color is converted through the stroke
        /// color space, and width, cap and join are copied as they stand.
        /// </summary>
        private void ApplyPen(PdfGraphicsState state, PdfPathVisualObject pathObject)
        {
            pathObject.Pen = new PdfPen();
            pathObject.Pen.Color = state.StrokeColorSpace.ExtractQueue(state.StrokeColor);
            pathObject.Pen.Width = state.LineWidth;
            pathObject.Pen.LineCap = state.LineCap;
            pathObject.Pen.LineJoin = state.LineJoin;
        }

        /// <summary>
        /// Builds a new item for each path item and maps its points through the CTM current when
        /// painting. Items without points, such as CloseSubpath, are copied unchanged.
        /// </summary>
        private List<PdfPathItem> TransformCurrentPath(PdfGraphicsState state)
        {
            List<PdfPathItem> transformedItems = new List<PdfPathItem>();
            for (int itemIndex = 0; itemIndex < currentPath.Count; itemIndex++)
            {
                PdfPathItem item = new PdfPathItem(currentPath[itemIndex]);
                if (item.Points != null)
                {
                    for (int pointIndex = 0; pointIndex < item.Points.Length; pointIndex++)
                    {
                        item.Points[pointIndex] = state.CTM.TransformPoint(item.Points[pointIndex]);
                    }
                }
                transformedItems.Add(item);
            }
            return transformedItems;
        }

        /// <summary>
        /// Emits a stroked path with a pen and no brush, then starts an empty path for the next
        /// segments.
        /// </summary>
        private void StrokePath(PdfGraphicsState state)
        {
            List<PdfPathItem> pathItems = TransformCurrentPath(state);
            PdfPathVisualObject pathObject = new PdfPathVisualObject();
            pathObject.PathItems = new PdfPathItemCollection(pathItems);
            ApplyPen(state, pathObject);
            visualObjects.Add(pathObject);
            currentPath = new List<PdfPathItem>();
        }

        private void FillPath(PdfGraphicsState state, PdfContentStreamOperatorType op)
        {
            List<PdfPathItem> pathItems = TransformCurrentPath(state);
            PdfPathVisualObject pathObject = new PdfPathVisualObject();
            pathObject.PathItems = new PdfPathItemCollection(pathItems);
            // Only the odd-even operator selects the alternate rule; both nonzero fill operators
            // give winding.
            pathObject.FillMode = op == PdfContentStreamOperatorType.FillOddEven ? PdfFillMode.Alternate : PdfFillMode.Winding;
            pathObject.Brush = new PdfBrush();
            pathObject.Brush.Color = state.FillColorSpace.ExtractQueue(state.FillColor);
            visualObjects.Add(pathObject);
            currentPath = new List<PdfPathItem>();
        }

        /// <summary>
        /// Emits one object that has both a pen and a brush. The fill rule is alternate for the two
        /// even-odd operators and winding for the rest.
        /// </summary>
        private void FillStrokePath(PdfGraphicsState state, PdfContentStreamOperatorType op)
        {
            List<PdfPathItem> pathItems = TransformCurrentPath(state);
            PdfPathVisualObject pathObject = new PdfPathVisualObject();
            pathObject.PathItems = new PdfPathItemCollection(pathItems);
            pathObject.FillMode = op == PdfContentStreamOperatorType.FillEvenOddStroke || op == PdfContentStreamOperatorType.CloseFillEvenOddStroke ? PdfFillMode.Alternate : PdfFillMode.Winding;
            ApplyPen(state, pathObject);
            pathObject.Brush = new PdfBrush();
            pathObject.Brush.Color = state.FillColorSpace.ExtractQueue(state.FillColor);
            visualObjects.Add(pathObject);
            currentPath = new List<PdfPathItem>();
        }

        /// <summary>
        /// The clip object has neither pen nor brush. Its fill rule records how the clip region is
        /// computed.
        /// </summary>
        private void AddClippingPath(PdfGraphicsState state, PdfContentStreamOperatorType op)
        {
            List<PdfPathItem> pathItems = TransformCurrentPath(state);
            PdfPathVisualObject pathObject = new PdfPathVisualObject();
            pathObject.PathItems = new PdfPathItemCollection(pathItems);
            pathObject.FillMode = op == PdfContentStreamOperatorType.SetClipEvenOdd ? PdfFillMode.Alternate : PdfFillMode.Winding;
            pathObject.IsClippingPath = true;
            visualObjects.Add(pathObject);
        }

        /// <summary>
        /// Emits the path with no pen or brush, so a path that was only used for clipping still
        /// shows up as an object, and then starts a new path.
        /// </summary>
        private void EndPath(PdfGraphicsState state)
        {
            List<PdfPathItem> pathItems = TransformCurrentPath(state);
            PdfPathVisualObject pathObject = new PdfPathVisualObject();
            pathObject.PathItems = new PdfPathItemCollection(pathItems);
            visualObjects.Add(pathObject);
            currentPath = new List<PdfPathItem>();
        }
    }
}
