/*
 * Walks a page or form content stream operator by operator and turns what it draws into a flat
 * list of visual objects: paths, images, shadings, text fragments and, optionally, form
 * containers. HandleOperator keeps the graphics-state stack, the optional-content stack and the
 * marked-content counters up to date. Each drawing operator takes a snapshot of the top graphics
 * state into a new object, tagged with the current marked-content id and optional-content group.
 * Path construction operators only collect untransformed items in pathItems until a painting,
 * clipping or end-path operator consumes them. Form XObjects are parsed recursively by a child
 * parser that shares the context and the open-forms list.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Imaging;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.OptionalContent;

namespace MivaFen.NetCore
{
    internal class VisualObjectsParser : PdfContentParser
    {
        /// <summary>
        /// One entry per open marked-content sequence plus a base entry from the constructor, so
        /// begin and end operators stay balanced; the top is the group that new objects are tagged
        /// with.
        /// </summary>
        private Stack<PdfOptionalContentGroup> ocgStack;
        private PdfContentStreamContainer containter;
        private StyledTextExtractionParser textScope;
        private List<PdfPathItem> pathItems;
        private List<PdfVisualObject> visualObjects;
        /// <summary>
        /// Marked-content id that objects emitted now are tagged with, or -1 when no sequence with
        /// an MCID is open.
        /// </summary>
        private int markedContentLimit;
        /// <summary>
        /// Nesting depth of marked content counted since markedContentLimit was set; when it drops
        /// to zero the limit is reset to -1.
        /// </summary>
        private int markedContentOpenCount;
        /// <summary>
        /// Form streams currently being parsed on this chain of nested parsers; the list instance
        /// is shared with child parsers so recursion through any depth can be detected.
        /// </summary>
        private List<PdfCosStream> openForms;

        /// <summary>
        /// Top-level entry: starts from a fresh graphics state and no optional-content group.
        /// </summary>
        internal VisualObjectsParser(PdfContentStreamContainer container, int markedContentLimit)
            : this(new PdfGraphicsState(), container, markedContentLimit, null)
        {
        }

        /// <summary>
        /// Also used for nested forms, where the caller passes its current state, its active MCID
        /// and its current group so objects inside the form inherit them.
        /// </summary>
        internal VisualObjectsParser(PdfGraphicsState graphicsState, PdfContentStreamContainer container,
            int markedContentLimit, PdfOptionalContentGroup optionalContentGroup) :
            base(graphicsState)
        {
            visualObjects = new List<PdfVisualObject>();
            textScope = new StyledTextExtractionParser(graphicsState);
            pathItems = new List<PdfPathItem>();
            this.markedContentLimit = markedContentLimit;
            // A parser created inside an already tagged sequence starts at depth 1, so the
            // matching end operator in the outer stream is not needed to keep the tag alive inside
            // the form.
            markedContentOpenCount = (markedContentLimit != -1) ? 1 : 0;
            containter = container;
            ocgStack = new Stack<PdfOptionalContentGroup>();
            // The base entry may be null; it keeps CurrentOptionalContentGroup defined before any
            // marked content opens.
            ocgStack.Push(optionalContentGroup);
            openForms = new List<PdfCosStream>();
        }

        /// <summary>
        /// Returns null only if the stack has been emptied by more end operators than begin
        /// operators.
        /// </summary>
        internal PdfOptionalContentGroup CurrentOptionalContentGroup
        {
            get
            {
                PdfOptionalContentGroup result = null;

                if (ocgStack.Count > 0)
                {
                    result = ocgStack.Peek();
                }

                return result;
            }
        }

        internal List<PdfVisualObject> VisualObjects
        {
            get { return visualObjects; }
        }

        /// <summary>
        /// Dispatches one parsed operator; gs is the top of the graphics-state stack, so
        /// state-setting handlers change the state that later objects copy.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            ContentExtractionContext page = context as ContentExtractionContext;

            // The text parser is given the same context on every call, so it resolves fonts
            // against the resources active right now, including a form's resources during nested
            // parsing.
            textScope.Context = page;

            PdfGraphicsState gs = graphicsState.Peek();

            // BDC: reads an optional-content tag and an MCID from the operands, then opens a new
            // level on both stacks.
            if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                bool oc = false;

                PdfOptionalContentGroup nextOcg = CurrentOptionalContentGroup;

                if (objectOperands.Count > 0)
                {
                    PdfCosName optionalContent = objectOperands[0] as PdfCosName;
                    // Only the /OC tag makes the second operand count as an optional-content group
                    // name.
                    oc = optionalContent != null && optionalContent.Value == "/OC";
                }

                if (objectOperands.Count > 1)
                {
                    PdfCosDictionary properties = objectOperands[1] as PdfCosDictionary;

                    if (properties != null)
                    {
                        // An MCID is adopted only when no tagged sequence is open, so an inner BDC
                        // keeps the outer id. Example: BDC with MCID 5 sets the limit to 5 and the
                        // depth to 1; a nested BDC with MCID 7 only raises the depth to 2.
                        int mcid = properties.GetKeyValueAsInteger(PdfNames.MCID, -1);

                        if (mcid != -1 && markedContentLimit == -1)
                        {
                            markedContentLimit = mcid;
                        }
                    }

                    PdfCosName ocgName = objectOperands[1] as PdfCosName;

                    if (ocgName != null && oc)
                    {
                        string ocgNameValue = ocgName.Value;
                        // Group names are resolved only when the container is a page; inside a
                        // form the inherited group is kept.
                        PdfPage page2 = containter as PdfPage;

                        if (page2 != null)
                        {
                            nextOcg = page2.OptionalContentGroups[ocgNameValue];
                        }
                    }
                }

                if (markedContentLimit != -1)
                {
                    markedContentOpenCount++;
                }

                // Pushed even when the group is unchanged so the matching EMC pops exactly one
                // entry.
                ocgStack.Push(nextOcg);

            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // BMC carries no MCID, so it only deepens nesting when a tagged sequence is
                // already being counted.
                if (markedContentOpenCount > 0)
                {
                    markedContentOpenCount++;
                }

                // Repeats the current group so the matching EMC leaves the group in force before
                // this BMC.
                ocgStack.Push(CurrentOptionalContentGroup);
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                if (markedContentOpenCount > 0)
                {
                    markedContentOpenCount--;
                }

                // Continuing the example above: two EMC operators bring the depth from 2 to 0 and
                // the tag goes back to -1.
                if (markedContentOpenCount == 0)
                {
                    markedContentLimit = -1;
                }

                if (ocgStack.Count > 0)
                {
                    PdfOptionalContentGroup o = ocgStack.Pop();
                }
            }
            else if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // q pushes a copy, so later changes such as a new clip region or CTM are undone by
                // the matching Q.
                graphicsState.Push(new PdfGraphicsState(gs));
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // The bottom state is never popped, so an unbalanced Q keeps a valid state for
                // graphicsState.Peek.
                if (graphicsState.Count > 1)
                {
                    PdfGraphicsState o = graphicsState.Pop();
                }
            }
            else if (op == PdfContentStreamOperatorType.SetGraphicsState)
            {
                PdfCosName extGStateName = objectOperands[0] as PdfCosName;
                // The resource name of the ExtGState is recorded on the state and later copied
                // into each object as ExtGStateName.
                gs.TransparencyGroupMode = extGStateName.Value;
                var extGState = FindExtGStateInResources(page.Resources, extGStateName);


                if (extGState != null)
                {
                    // Missing alpha entries fall back to the current values, so a dictionary
                    // setting only one of them leaves the other as it was.
                    gs.FillAlpha = extGState.GetKeyValueAsNumber(PdfNames.ca, gs.FillAlpha);
                    gs.StrokeAlpha = extGState.GetKeyValueAsNumber(PdfNames.CA, gs.StrokeAlpha);

                    try
                    {
                        // The fallback is built from the current mode, so a dictionary without /BM
                        // parses back to the same mode; Substring(1) drops the leading slash
                        // before a case-insensitive enum lookup.
                        var bmS = extGState.GetKeyValueAsString(PdfNames.BM, "/" + gs.BlendMode.ToString());
                        // A name that does not match any PdfBlendMode member throws, and the empty
                        // catch leaves the current blend mode in place.
                        gs.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), bmS.Substring(1), true);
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
                // Path points are stored in user space, read from doubleOperands starting at index
                // 1 like every path case here; they are transformed only when the path is painted,
                // using the CTM at that time.
                PdfPathItem item = new PdfPathItem(op == PdfContentStreamOperatorType.MoveTo ? PdfPathItemType.MoveTo : PdfPathItemType.LineTo);
                item.Points = new [] {new PdfPoint(doubleOperands[1], doubleOperands[2])};
                pathItems.Add(item);
            }
            else if (op == PdfContentStreamOperatorType.CCurveTo)
            {
                PdfPathItem item = new PdfPathItem(PdfPathItemType.CCurveTo);
                item.Points = new[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[3], doubleOperands[4]), new PdfPoint(doubleOperands[5], doubleOperands[6]) };
                pathItems.Add(item);
            }
            else if (op == PdfContentStreamOperatorType.VCurveTo || op == PdfContentStreamOperatorType.YCurveTo)
            {
                PdfPathItem item = new PdfPathItem(op == PdfContentStreamOperatorType.VCurveTo ? PdfPathItemType.VCurveTo : PdfPathItemType.YCurveTo);
                item.Points = new [] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[3], doubleOperands[4]) };
                pathItems.Add(item);
            }
            else if (op == PdfContentStreamOperatorType.Rectangle)
            {
                PdfPathItem item = new PdfPathItem(PdfPathItemType.Rectangle);
                // Stored as two opposite corners: operands 10 20 30 40 give (10,20) and (40,60).
                item.Points = new[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[1] + doubleOperands[3], doubleOperands[2] + doubleOperands[4]) };
                pathItems.Add(item);
            }
            else if (op == PdfContentStreamOperatorType.CloseSubpath)
            {
                PdfPathItem item = new PdfPathItem(PdfPathItemType.CloseSubpath);
                pathItems.Add(item);
            }
            else if (op == PdfContentStreamOperatorType.Stroke)
            {
                HandleStroke(gs);
            }
            else if (op == PdfContentStreamOperatorType.CloseStroke)
            {
                // The close item is queued before stroking so the emitted path carries it.
                PdfPathItem item = new PdfPathItem(PdfPathItemType.CloseSubpath);
                pathItems.Add(item);
                HandleStroke(gs);
            }
            else if (op == PdfContentStreamOperatorType.FillNonZero || op == PdfContentStreamOperatorType.FillNonZero2 || op == PdfContentStreamOperatorType.FillOddEven)
            {
                HandleFill(gs, op);
            }
            else if (op == PdfContentStreamOperatorType.FillNonZeroStroke || op == PdfContentStreamOperatorType.FillEvenOddStroke)
            {
                HandleFillStroke(gs, op);
            }
            else if (op == PdfContentStreamOperatorType.CloseFillNonZeroStroke || op == PdfContentStreamOperatorType.CloseFillEvenOddStroke)
            {
                // Same as the fill-and-stroke case, but closes the current subpath first.
                PdfPathItem item = new PdfPathItem(PdfPathItemType.CloseSubpath);
                pathItems.Add(item);
                HandleFillStroke(gs, op);
            }
            else if (op == PdfContentStreamOperatorType.EndPath)
            {
                HandleEndPath(gs);
            }
            else if (op == PdfContentStreamOperatorType.SetClipNonZero || op == PdfContentStreamOperatorType.SetClipEvenOdd)
            {
                // Emits the clip path immediately; the pending items are left in place for the
                // following end-path or painting operator.
                HandleSetClip(gs, op);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                PdfCosName xObjectName = objectOperands[0] as PdfCosName;
                PdfCosStream xObjectStream = FindXObjectInResources(page.Resources, xObjectName);

                if (xObjectStream != null)
                {
                    // Only /Image and /Form subtypes produce objects; other subtypes and unknown
                    // names are ignored.
                    string subType = xObjectStream.GetKeyValueAsString("/Subtype", string.Empty);

                    if (subType == "/Image")
                    {
                        // Without IncludeImageData an empty image object is used, so only the
                        // metadata below is filled in.
                        PdfVisualImage image = page.IncludeImageData ? PdfImageDecoder.Decode(xObjectStream, true, false, null) : new PdfVisualImage();
                        image.ImageID = xObjectName.Value;
                        // The unit square is transformed by the CTM because an image always
                        // occupies the unit square of its own space; the four results are the
                        // image's corners on the page.
                        PdfPoint[] corners = { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
                        gs.CTM.TransformPoints(corners);
                        image.ImageCorners = corners;
                        image.Width = xObjectStream.GetKeyValueAsInteger(PdfNames.Width, 0);
                        image.Height = xObjectStream.GetKeyValueAsInteger(PdfNames.Height, 0);

                        if (image.DisplayWidth != 0)
                        {
                            // Pixels per 72 units of display size: a 600-pixel-wide image shown
                            // 144 units wide gives 600 * 72 / 144 = 300.
                            image.DpiX = image.Width * 72 / image.DisplayWidth;
                        }

                        if (image.DisplayHeight != 0)
                        {
                            image.DpiY = image.Height * 72 / image.DisplayHeight;
                        }

                        image.BitsPerComponent = xObjectStream.GetKeyValueAsInteger(PdfNames.BitsPerComponent, 0);

                        if (xObjectStream[PdfNames.ColorSpace] != null)
                        {
                            image.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(xObjectStream[PdfNames.ColorSpace]);
                        }

                        // Clip region, alphas and ExtGState name are captured now, so later state
                        // changes do not affect this object.
                        PdfVisualObject imageVO = new PdfImageVisualObject(image, containter);
                        imageVO.CTM = new PdfMatrix(gs.CTM);
                        imageVO.GraphicsState = new PdfVisualObjectGraphicsState();
                        imageVO.GraphicsState.ClippingPath = gs.ClipRegion;
                        imageVO.GraphicsState.FillAlpha = gs.FillAlpha;
                        imageVO.GraphicsState.StrokeAlpha = gs.StrokeAlpha;
                        imageVO.GraphicsState.ExtGStateName = gs.TransparencyGroupMode;
                        imageVO.StructureReferenceIndex = markedContentLimit;
                        imageVO.OptionalContentGroup = CurrentOptionalContentGroup;
                        visualObjects.Add(imageVO);
                    }
                    else if (subType == "/Form" && !IsFormOpen(xObjectStream))
                    {
                        PdfCosArray matrixArray = xObjectStream[PdfNames.Matrix] as PdfCosArray;

                        PdfMatrix m;

                        if (matrixArray != null)
                        {
                            m = new PdfMatrix(matrixArray.ToDoubleArray());
                            // The state is copied before applying the form matrix so the form's
                            // matrix does not leak into the caller's top-of-stack state.
                            gs = new PdfGraphicsState(gs);
                            gs.CTM.Multiply(m);
                        }

                        // The child parser inherits the current state, MCID and group, so objects
                        // inside the form are tagged like the XObject operator itself.
                        VisualObjectsParser formParse = new VisualObjectsParser(gs, new PdfFormXObject(xObjectStream), markedContentLimit, this.CurrentOptionalContentGroup);
                        // The form stream becomes the active resources for the nested parse, with
                        // the outer resources linked under /Parent; both are restored after
                        // parsing.
                        xObjectStream[PdfNames.Parent] = page.Resources;
                        var storedParentDict = page.Resources;
                        page.Resources = xObjectStream;

                        formParse.Context = page;
                        // Sharing the list means the child sees every form opened above it.
                        formParse.openForms = openForms;
                        openForms.Add(xObjectStream);

                        try
                        {
                            formParse.ParseContent(xObjectStream.DecodedStream, true, true);
                        }
                        finally
                        {
                            // Removed in finally so an exception in the nested parse does not
                            // leave the form marked as open.
                            openForms.RemoveAt(openForms.Count - 1);
                        }

                        xObjectStream[PdfNames.Parent] = null;
                        page.Resources = storedParentDict;

                        // With KeepGraphicContainers the form's objects are wrapped in one
                        // container object; otherwise they are appended directly to this list.
                        if (page.KeepGraphicContainers)
                        {
                            //Render form objects as objects in form space
                            PdfPoint[] corners = null;

                            double x1 = 0, y1 = 0, x2 = 0, y2 = 0;
                            PdfCosArray boxArray = xObjectStream[PdfNames.BBox] as PdfCosArray;

                            if (boxArray != null)
                            {
                                double[] box = boxArray.ToDoubleArray();
                                // Min and max normalise the box, so [100 50 0 0] gives x1 0, y1 0,
                                // x2 100, y2 50 and a size of 100 by 50; without a BBox the
                                // corners stay null and the size is 0 by 0.
                                x1 = Math.Min(box[0], box[2]);
                                y1 = Math.Min(box[1], box[3]);
                                x2 = Math.Max(box[0], box[2]);
                                y2 = Math.Max(box[1], box[3]);
                                corners = new[] { new PdfPoint(x1, y1), new PdfPoint(x2, y1), new PdfPoint(x2, y2), new PdfPoint(x1, y2) };
                                // Corners are mapped with the CTM that includes the form matrix,
                                // giving the box's position on the page.
                                gs.CTM.TransformPoints(corners);
                            }

                            var objs = new List<PdfVisualObject>();

                            for (int i = 0; i < formParse.VisualObjects.Count; i++)
                            {
                                objs.Add(formParse.VisualObjects[i]);
                            }

                            PdfFormXObjectVisualObject formVO = new PdfFormXObjectVisualObject(containter);
                            formVO.FormXObjectID = xObjectName.Value;
                            formVO.VisualObjects = new PdfVisualObjectCollection(objs);

                            formVO.CTM = new PdfMatrix(gs.CTM);
                            formVO.GraphicsState = new PdfVisualObjectGraphicsState();
                            formVO.GraphicsState.FillAlpha = gs.FillAlpha;
                            formVO.GraphicsState.StrokeAlpha = gs.StrokeAlpha;
                            formVO.GraphicsState.ClippingPath = gs.ClipRegion;
                            formVO.GraphicsState.ExtGStateName = gs.TransparencyGroupMode;
                            formVO.FormXObjectCorners = corners;
                            formVO.Width = x2 - x1;
                            formVO.Height = y2 - y1;

                            PdfCosDictionary groupDictionary = xObjectStream[PdfNames.Group] as PdfCosDictionary;

                            if (groupDictionary != null)
                            {
                                // A /Group dictionary on the form is carried over as the
                                // container's transparency group.
                                formVO.TransparencyGroup = PdfGroupXObject.FromCosGroup(groupDictionary);
                            }

                            formVO.StructureReferenceIndex = markedContentLimit;
                            formVO.OptionalContentGroup = CurrentOptionalContentGroup;
                            visualObjects.Add(formVO);
                        }
                        else
                        {
                            for (int i = 0; i < formParse.VisualObjects.Count; i++)
                            {
                                visualObjects.Add(formParse.VisualObjects[i]);
                            }
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // Parses the inline image dictionary from the work buffer; a failed parse falls
                // back to an empty dictionary so the lookups below use their defaults.
                PdfCosDictionary imageDictionary = tokenReader.ParseDictionary(workBuffer, 0L, 0) ?? new PdfCosDictionary();
                PdfVisualImage image = new PdfVisualImage();
                // Inline images have no resource name to use as an id.
                image.ImageID = null;


				PdfPoint[] corners = { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
                gs.CTM.TransformPoints(corners);
                image.ImageCorners = corners;

                image.Width = imageDictionary.GetKeyValueAsInteger("/Width", 0);

                if (image.Width == 0)
                {
                    // Inline images may use the abbreviated keys, so /W and /H are tried when the
                    // full keys give 0.
                    image.Width = imageDictionary.GetKeyValueAsInteger("/W", 0);
                }

                image.Height = imageDictionary.GetKeyValueAsInteger("/Height", 0);

                if (image.Height == 0)
                {
                    image.Height = imageDictionary.GetKeyValueAsInteger("/H", 0);
                }

                if (image.DisplayWidth != 0)
                {
                    image.DpiX = image.Width * 72 / image.DisplayWidth;
                }

                if (image.DisplayHeight != 0)
                {
                    image.DpiY = image.Height * 72 / image.DisplayHeight;
                }


                // The current resources are wrapped as a container so the inline image can resolve
                // named colour spaces; decoding follows IncludeImageData.
                PdfVisualImage decodedImage = HandleInlineImage(new PdfContentStreamContainer(page.Resources as PdfCosDictionaryContainer), imageDictionary, page.IncludeImageData, null);

                // When decoding returns null, the image keeps only its size, corners and DPI.
                if (decodedImage != null)
                {
                    image.ImageStream = decodedImage.ImageStream;
                    image.ColorSpace = decodedImage.ColorSpace;
                    image.BitsPerComponent = decodedImage.BitsPerComponent;
                }

                PdfVisualImage image2 = image;

                PdfVisualObject imageVO = new PdfImageVisualObject(image2, containter);
                imageVO.CTM = new PdfMatrix(gs.CTM);
                imageVO.GraphicsState = new PdfVisualObjectGraphicsState();
                imageVO.GraphicsState.ClippingPath = gs.ClipRegion;
                imageVO.GraphicsState.FillAlpha = gs.FillAlpha;
                imageVO.GraphicsState.StrokeAlpha = gs.StrokeAlpha;
                imageVO.GraphicsState.ExtGStateName = gs.TransparencyGroupMode;
                imageVO.StructureReferenceIndex = markedContentLimit;
                imageVO.OptionalContentGroup = CurrentOptionalContentGroup;
                visualObjects.Add(imageVO);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                HandleSetStrokeColorSpace(gs, page.Resources, objectOperands[0] as PdfCosName);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                HandleSetFillColorSpace(gs, page.Resources, objectOperands[0] as PdfCosName);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColor)
            {
                HandleSetStrokeColor(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                // The numeric components are applied first, then a pattern name operand, if any,
                // switches the colour to that named pattern.
                HandleSetStrokeColor(gs, doubleOperands);

                if (objectOperands.Count > 0)
                {
                    // The pattern object itself is not resolved here: a pattern colour space with
                    // no pattern is created and carries the resource name, which is also stored as
                    // the pattern id.
                    if (gs.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        PdfCosName patternColorSpaceName = objectOperands[0] as PdfCosName;
                        gs.StrokePatternColorID = patternColorSpaceName.Value;
                        gs.StrokeColorSpace = new PdfPatternColorSpace((PdfPattern)null);
                        gs.StrokeColorSpace.Name = patternColorSpaceName.Value;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColor)
            {
                HandleSetFillColor(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorN)
            {
                HandleSetFillColor(gs, doubleOperands);

                if (objectOperands.Count > 0)
                {
                    if (gs.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        PdfCosName patternColorSpaceName = objectOperands[0] as PdfCosName;
                        gs.FillPatternColorID = patternColorSpaceName.Value;
                        gs.FillColorSpace = new PdfPatternColorSpace((PdfPattern)null);
                        gs.FillColorSpace.Name = patternColorSpaceName.Value;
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
                    // A shading that is missing or is not a dictionary container produces no
                    // object.
                    PdfCosDictionaryContainer shadingContainer = FindShadingInResources(page.Resources, shadingName) as PdfCosDictionaryContainer;

                    if (shadingContainer != null)
                    {
                        // The shading paints through the current clip, so the clip region is
                        // copied like for other objects.
                        PdfShading shading = PdfShading.CreateShading(shadingContainer);
                        PdfShadingVisualObject shadingVO = new PdfShadingVisualObject(containter);
                        shadingVO.Shading = shading;
                        shadingVO.ShadingID = shadingName.Value;
                        shadingVO.CTM = new PdfMatrix(gs.CTM);
                        shadingVO.GraphicsState = new PdfVisualObjectGraphicsState();
                        shadingVO.GraphicsState.ClippingPath = gs.ClipRegion;
                        shadingVO.GraphicsState.FillAlpha = gs.FillAlpha;
                        shadingVO.GraphicsState.StrokeAlpha = gs.StrokeAlpha;
                        shadingVO.GraphicsState.ExtGStateName = gs.TransparencyGroupMode;
                        shadingVO.StructureReferenceIndex = markedContentLimit;
                        shadingVO.OptionalContentGroup = CurrentOptionalContentGroup;
                        visualObjects.Add(shadingVO);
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
                // The text parser is synced with the current state before each call so fonts and
                // text settings set here are seen by it.
                textScope.SetInitialGraphicsState(gs);
                textScope.HandleOperator(op, doubleOperands, objectOperands);
            }
            else if (op == PdfContentStreamOperatorType.ShowText ||
                     op == PdfContentStreamOperatorType.ShowText2 ||
                     op == PdfContentStreamOperatorType.ShowText3 ||
                     op == PdfContentStreamOperatorType.ShowText4)
            {
                // The text parser turns the show operator into fragments using the synced state.
                textScope.SetInitialGraphicsState(gs);
                textScope.HandleOperator(op, doubleOperands, objectOperands);

                // Each fragment becomes its own text object with copies of CTM and text matrix
                // taken after the text parser ran.
                for (int i = 0; i < textScope.Fragments.Count; i++)
                {
                    PdfTextVisualObject textVO = new PdfTextVisualObject(textScope.Fragments[i], containter);
                    textVO.RenderingMode = gs.TextRenderingMode;
                    textVO.CTM = new PdfMatrix(gs.CTM);
                    textVO.TextMatrix = new PdfMatrix(gs.Tm);
                    textVO.GraphicsState = new PdfVisualObjectGraphicsState();
                    textVO.GraphicsState.ClippingPath = gs.ClipRegion;
                    textVO.GraphicsState.FillAlpha = gs.FillAlpha;
                    textVO.GraphicsState.StrokeAlpha = gs.StrokeAlpha;
                    textVO.GraphicsState.ExtGStateName = gs.TransparencyGroupMode;
                    textVO.CharacterSpacing = gs.CharacterSpacing;
                    textVO.WordSpacing = gs.WordSpacing;
                    textVO.HorizontalScaling = gs.HorizontalScaling;
                    textVO.TextLeading = gs.TextLeading;
                    textVO.TextRise = gs.TextRise;
                    textVO.FontDictionary = gs.FontDictionary;
                    textVO.FontDictionaryID = gs.FontDictionaryID;
                    textVO.StructureReferenceIndex = markedContentLimit;
                    textVO.OptionalContentGroup = CurrentOptionalContentGroup;
                    visualObjects.Add(textVO);
                }

                // Clearing the fragments stops the next show operator from emitting them a second
                // time.
                textScope.Fragments.Clear();
            }
        }

        /// <summary>
        /// Uses reference equality, so only the same stream instance counts as open; a different
        /// stream with identical content is parsed normally.
        /// </summary>
        private bool IsFormOpen(PdfCosStream stream)
        {
            foreach (PdfCosStream open in openForms)
            {
                if (ReferenceEquals(open, stream))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Builds the stroking pen from the current stroke colour space, colour, line width, cap,
        /// join and dash settings; a Pattern space gives a pattern pen.
        /// </summary>
        private void SetPen(PdfGraphicsState gs, PdfPathVisualObject pathVO)
        {
            if (gs.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                pathVO.Pen = new PdfPatternPen(gs.StrokeColorSpace.CreateColor(gs.StrokeColor) as PdfPatternColor, gs.LineWidth);
            }
            else
            {
                pathVO.Pen = new PdfPen(gs.StrokeColorSpace.CreateColor(gs.StrokeColor), gs.LineWidth);
            }

            pathVO.Pen.LineCap = gs.LineCap;
            pathVO.Pen.LineJoin = gs.LineJoin;
            pathVO.Pen.DashPattern = gs.DashPattern;
            pathVO.Pen.DashOffset = gs.DashPhase;
        }

        /// <summary>
        /// Returns new items built with the PdfPathItem copy constructor, whose points are then
        /// replaced by their CTM-transformed positions; items without points, such as
        /// close-subpath, are copied as they are.
        /// </summary>
        private List<PdfPathItem> TransformPathItems(PdfGraphicsState gs)
        {
            List<PdfPathItem> items = new List<PdfPathItem>();

            for (int i = 0; i < pathItems.Count; i++)
            {
                PdfPathItem item = new PdfPathItem(pathItems[i]);

                if (item.Points != null)
                {
                    for (int index = 0; index < item.Points.Length; index++)
                    {
                        item.Points[index] = gs.CTM.TransformPoint(item.Points[index]);
                    }
                }

                items.Add(item);
            }

            return items;
        }

        /// <summary>
        /// Shared by S and s; the pending path is replaced with a fresh list so the next path
        /// starts empty.
        /// </summary>
        private void HandleStroke(PdfGraphicsState gs)
        {
            var items = TransformPathItems(gs);
            PdfPathVisualObject pathVO = new PdfPathVisualObject(containter);
            pathVO.PathItems = new PdfPathItemCollection(items);
            SetPen(gs, pathVO);
            pathVO.CTM = new PdfMatrix(gs.CTM);
            pathVO.GraphicsState = new PdfVisualObjectGraphicsState();
            pathVO.GraphicsState.ClippingPath = gs.ClipRegion;
            pathVO.GraphicsState.FillAlpha = gs.FillAlpha;
            pathVO.GraphicsState.StrokeAlpha = gs.StrokeAlpha;
            pathVO.GraphicsState.ExtGStateName = gs.TransparencyGroupMode;
            pathVO.StructureReferenceIndex = markedContentLimit;
            pathVO.OptionalContentGroup = CurrentOptionalContentGroup;
            visualObjects.Add(pathVO);
            pathItems = new List<PdfPathItem>();
        }

        private void HandleFill(PdfGraphicsState gs, PdfContentStreamOperatorType op)
        {
            var items = TransformPathItems(gs);
            PdfPathVisualObject pathVO = new PdfPathVisualObject(containter);
            pathVO.PathItems = new PdfPathItemCollection(items);
            // Only f* selects even-odd; f and F both use nonzero winding.
            pathVO.FillMode = (op == PdfContentStreamOperatorType.FillOddEven) ? PdfFillMode.EvenOdd : PdfFillMode.NonZeroWinding;

            if (gs.FillColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                pathVO.Brush = new PdfPatternBrush(gs.FillColorSpace.CreateColor(gs.FillColor) as PdfPatternColor);
            }
            else
            {
                pathVO.Brush = new PdfBrush(gs.FillColorSpace.CreateColor(gs.FillColor));
            }

            pathVO.CTM = new PdfMatrix(gs.CTM);
            pathVO.GraphicsState = new PdfVisualObjectGraphicsState();
            pathVO.GraphicsState.ClippingPath = gs.ClipRegion;
            pathVO.GraphicsState.FillAlpha = gs.FillAlpha;
            pathVO.GraphicsState.StrokeAlpha = gs.StrokeAlpha;
            pathVO.GraphicsState.ExtGStateName = gs.TransparencyGroupMode;
            pathVO.StructureReferenceIndex = markedContentLimit;
            pathVO.OptionalContentGroup = CurrentOptionalContentGroup;
            visualObjects.Add(pathVO);
            pathItems = new List<PdfPathItem>();
        }

        private void HandleFillStroke(PdfGraphicsState gs, PdfContentStreamOperatorType op)
        {
            var items = TransformPathItems(gs);
            PdfPathVisualObject pathVO = new PdfPathVisualObject(containter);
            pathVO.PathItems = new PdfPathItemCollection(items);
            // Both the plain and the closing even-odd variants select even-odd.
            pathVO.FillMode = (op == PdfContentStreamOperatorType.FillEvenOddStroke || op == PdfContentStreamOperatorType.CloseFillEvenOddStroke) ? PdfFillMode.EvenOdd : PdfFillMode.NonZeroWinding;
            SetPen(gs, pathVO);

            if (gs.FillColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                pathVO.Brush = new PdfPatternBrush(gs.FillColorSpace.CreateColor(gs.FillColor) as PdfPatternColor);
            }
            else
            {
                pathVO.Brush = new PdfBrush(gs.FillColorSpace.CreateColor(gs.FillColor));
            }

            pathVO.CTM = new PdfMatrix(gs.CTM);
            pathVO.GraphicsState = new PdfVisualObjectGraphicsState();
            pathVO.GraphicsState.ClippingPath = gs.ClipRegion;
            pathVO.GraphicsState.FillAlpha = gs.FillAlpha;
            pathVO.GraphicsState.StrokeAlpha = gs.StrokeAlpha;
            pathVO.GraphicsState.ExtGStateName = gs.TransparencyGroupMode;
            pathVO.StructureReferenceIndex = markedContentLimit;
            pathVO.OptionalContentGroup = CurrentOptionalContentGroup;
            visualObjects.Add(pathVO);
            pathItems = new List<PdfPathItem>();
        }

        /// <summary>
        /// Emits the clip path and makes it the clip region of the top state, so it applies until
        /// the matching Q; pathItems is not cleared here.
        /// </summary>
        private void HandleSetClip(PdfGraphicsState gs, PdfContentStreamOperatorType op)
        {
            var items = TransformPathItems(gs);
            PdfPathVisualObject pathVO = new PdfPathVisualObject(containter);
            pathVO.PathItems = new PdfPathItemCollection(items);
            pathVO.FillMode = (op == PdfContentStreamOperatorType.SetClipEvenOdd) ? PdfFillMode.EvenOdd : PdfFillMode.NonZeroWinding;
            pathVO.IsClippingPath = true;
            pathVO.CTM = new PdfMatrix(gs.CTM);
            pathVO.GraphicsState = new PdfVisualObjectGraphicsState();
            pathVO.GraphicsState.ClippingPath = gs.ClipRegion;
            pathVO.GraphicsState.FillAlpha = gs.FillAlpha;
            pathVO.GraphicsState.StrokeAlpha = gs.StrokeAlpha;
            pathVO.GraphicsState.ExtGStateName = gs.TransparencyGroupMode;
            pathVO.StructureReferenceIndex = markedContentLimit;
            pathVO.OptionalContentGroup = CurrentOptionalContentGroup;
            visualObjects.Add(pathVO);
            // Objects emitted after this point reference the new clip path in their graphics
            // state.
            gs.ClipRegion = pathVO;
        }

        /// <summary>
        /// Handles n: with nothing pending it does nothing, and right after a clip it only discards
        /// the pending items.
        /// </summary>
        private void HandleEndPath(PdfGraphicsState gs)
        {
            if (pathItems.Count == 0)
            {
                return;
            }

            PdfPathVisualObject pathVO = null;

            if (visualObjects.Count > 0)
            {
                pathVO = visualObjects[visualObjects.Count - 1] as PdfPathVisualObject;

                if (pathVO != null)
                {
                    // The pattern W n would otherwise emit the clip path twice, once as a clip and
                    // once as an unpainted path.
                    if (pathVO.IsClippingPath)
                    {
                        pathItems = new List<PdfPathItem>();
                        return;
                    }
                }
            }

            // In any other case the path is emitted with no pen or brush, as a record of a path
            // that was built but not painted.
            var items = TransformPathItems(gs);
            pathVO = new PdfPathVisualObject(containter);
            pathVO.PathItems = new PdfPathItemCollection(items);
            pathVO.CTM = new PdfMatrix(gs.CTM);
            pathVO.GraphicsState = new PdfVisualObjectGraphicsState();
            pathVO.GraphicsState.ClippingPath = gs.ClipRegion;
            pathVO.GraphicsState.FillAlpha = gs.FillAlpha;
            pathVO.GraphicsState.StrokeAlpha = gs.StrokeAlpha;
            pathVO.GraphicsState.ExtGStateName = gs.TransparencyGroupMode;
            pathVO.StructureReferenceIndex = markedContentLimit;
            pathVO.OptionalContentGroup = CurrentOptionalContentGroup;
            visualObjects.Add(pathVO);
            pathItems = new List<PdfPathItem>();
        }
    }
}
