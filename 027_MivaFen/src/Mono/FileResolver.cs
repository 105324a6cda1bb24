/*
 * Walks a content stream and records every image it draws, with its placement on the page. Save
 * and restore operators keep a stack of graphics states, and the matrix operator multiplies into
 * the top state's CTM, so each image's corners reflect the transforms in force at that point.
 * Image XObjects and inline images become PdfVisualImage entries, and form XObjects are parsed by
 * a child parser whose images are appended here. Form recursion shares the ancestors set, the
 * container and the work buffer, and the set is used to skip forms that are already being parsed.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Imaging;

namespace MivaFen.Mono
{
    internal class FileResolver : PdfContentParser
    {
        /// <summary>
        /// Starts with an empty image list, and decoding is off until AddBuilder is set.
        /// </summary>
        internal FileResolver(PdfContentStreamContainer container, byte[] buffer)
            : base(container, buffer)
        {
            images = new List<PdfVisualImage>();
        }

        internal FileResolver(PdfContentStreamContainer container, PdfGraphicsState initialState, byte[] buffer)
            : base(container, initialState, buffer)
        {
            // Used for form XObjects, so drawing inside the form starts from the caller's current
            // state.
            images = new List<PdfVisualImage>();
        }

        /// <summary>
        /// When true, image XObjects are fully decoded; when false, only BitsPerComponent,
        /// ColorSpace and ImageMask are read from the stream dictionary.
        /// </summary>
        internal bool AddBuilder
        {
            get
            {
                return decodeImages;
            }
            set
            {
                decodeImages = value;
            }
        }

        internal List<PdfVisualImage> QuoteAspect
        {
            get
            {
                return images;
            }
        }

        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // Pushes a copy of the top state, so later changes stay off the saved state until
                // the matching restore pops it.
                PdfGraphicsState savedState = new PdfGraphicsState();
                savedState.UpdateFromGraphicsState(graphicsState.Peek());
                graphicsState.Push(savedState);
                return;
            }
            if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // The bottom state is never popped, which keeps Peek valid when the stream has
                // more restores than saves.
                if (graphicsState.Count > 1)
                {
                    graphicsState.Pop();
                }
                return;
            }
            if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                // Operands are read from indices 1 through 6, so an array with fewer than seven
                // entries makes the operator a no-op.
                if (doubleOperands == null || doubleOperands.Length < 7)
                {
                    return;
                }
                PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                // The multiply happens in place on the top state, so it lasts until that state is
                // popped.
                graphicsState.Peek().CTM.Multiply(matrix);
                return;
            }
            if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                if (objectOperands == null || objectOperands.Count == 0)
                {
                    return;
                }
                PdfCosName xObjectName = objectOperands[0] as PdfCosName;
                if (xObjectName == null)
                {
                    return;
                }
                // Looks the name up in the current context's XObject resources; a missing entry or
                // one that is not a stream gives null, and nothing is recorded.
                PdfCosStream xObject = PdfContentStreamContainer.CloneDomain(context as PdfCosDictionary, PdfNames.XObject, xObjectName) as PdfCosStream;
                if (xObject != null)
                {
                    PdfGraphicsState currentState = graphicsState.Peek();
                    // A missing Subtype gives an empty string, which matches neither branch, so
                    // the XObject is ignored.
                    string subtype = xObject.FormatFunction("Subtype", "");
                    if (subtype == "Image")
                    {
                        PdfVisualImage image = null;
                        if (decodeImages)
                        {
                            image = PdfImageDecoder.Decode(xObject, false, true, false, null);
                        }
                        else
                        {
                            image = new PdfVisualImage();
                            image.BitsPerComponent = xObject.ExtractSymbol(PdfNames.BitsPerComponent, 0);
                            PdfCosObject colorSpace = xObject[PdfNames.ColorSpace];
                            if (colorSpace != null)
                            {
                                image.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpace);
                            }
                            image.IsImageMask = xObject.GetKeyValueAsBool(PdfNames.ImageMask, false);
                        }
                        image.CosStream = xObject;
                        image.ImageID = xObjectName.Value;
                        // The unit square mapped through the CTM gives the image's placed
                        // quadrilateral; for a CTM that scales by 200 and 100 and translates by
                        // (50, 50), the corners become (50,50), (250,50), (250,150) and (50,150).
                        PdfPoint[] corners = new PdfPoint[]
						{
							new PdfPoint(0.0, 0.0),
							new PdfPoint(1.0, 0.0),
							new PdfPoint(1.0, 1.0),
							new PdfPoint(0.0, 1.0)
						};
                        currentState.CTM.TransformPoints(corners);
                        image.ImageCorners = corners;
                        image.Width = xObject.ExtractSymbol("Width", 0);
                        image.Height = xObject.ExtractSymbol("Height", 0);
                        // Resolution is pixels per inch, with the display size taken as points at
                        // 72 per inch: 600 pixels shown over 200 points gives 600 * 72 / 200 =
                        // 216. A zero display size leaves the DPI unset and avoids dividing by
                        // zero.
                        if (image.DisplayWidth != 0.0)
                        {
                            image.DpiX = image.Width * 72.0 / image.DisplayWidth;
                        }
                        if (image.DisplayHeight != 0.0)
                        {
                            image.DpiY = image.Height * 72.0 / image.DisplayHeight;
                        }
                        // The mask takes the parent's display size, so its DPI is measured against
                        // the same area on the page.
                        if (image.Mask != null)
                        {
                            image.Mask.DisplayWidth = image.DisplayWidth;
                            image.Mask.DisplayHeight = image.DisplayHeight;
                            image.ImageCorners = corners;
                            if (image.Mask.DisplayWidth != 0.0)
                            {
                                image.Mask.DpiX = image.Mask.Width * 72.0 / image.Mask.DisplayWidth;
                            }
                            if (image.Mask.DisplayHeight != 0.0)
                            {
                                image.Mask.DpiY = image.Mask.Height * 72.0 / image.Mask.DisplayHeight;
                            }
                        }
                        images.Add(image);
                        return;
                    }
                    if (subtype == "Form")
                    {
                        // Skipping a form that is already on the current parse chain stops a form
                        // that draws itself, directly or through others, from recursing forever.
                        if (ancestors.Contains(xObject))
                        {
                            return;
                        }
                        ancestors.Add(xObject);
                        // When the form has a Matrix, it is multiplied into the state returned by
                        // PdfGraphicsState.Create rather than into the state on this parser's
                        // stack.
                        PdfCosArray formMatrix = xObject[PdfNames.Matrix] as PdfCosArray;
                        if (formMatrix != null)
                        {
                            PdfMatrix matrix = new PdfMatrix(formMatrix.ExitPage());
                            currentState = PdfGraphicsState.Create(currentState);
                            currentState.CTM.Multiply(matrix);
                        }
                        FileResolver formParser = new FileResolver(contentStreamContainer, currentState, workBuffer);
                        // Parent is set only while the form's content is parsed and is removed
                        // afterwards, so the form is not left referring to this context.
                        xObject[PdfNames.Parent] = (context as PdfCosDictionary);
                        formParser.Context = xObject;
                        formParser.AddBuilder = decodeImages;
                        formParser.ParseContent(xObject.DecodedStream, false, true, ancestors);
                        xObject[PdfNames.Parent] = null;
                        // The child's images are appended after any images this parser has already
                        // recorded, which keeps drawing order.
                        for (int i = 0; i < formParser.QuoteAspect.Count; i++)
                        {
                            images.Add(formParser.QuoteAspect[i]);
                        }
                        // Only the active chain is blocked, so the same form can still be drawn
                        // again later by a sibling operator.
                        ancestors.Remove(xObject);
                        return;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // The inline image dictionary is read from the work buffer that the content parser
                // filled.
                PdfCosDictionary imageDictionary = queryList.NavigateImage(workBuffer, 0L, 0);
                PdfVisualImage inlineImage = new PdfVisualImage();
                // Inline images have no resource name, so a null ImageID marks them.
                inlineImage.ImageID = null;
                PdfPoint[] corners = new PdfPoint[]
				{
					new PdfPoint(0.0, 0.0),
					new PdfPoint(1.0, 0.0),
					new PdfPoint(1.0, 1.0),
					new PdfPoint(0.0, 1.0)
				};
                graphicsState.Peek().CTM.TransformPoints(corners);
                inlineImage.ImageCorners = corners;
                inlineImage.Width = imageDictionary.ExtractSymbol("Width", 0);
                // A width of zero is treated as missing, and the abbreviated W key is tried; the
                // height below falls back to H in the same way.
                if (inlineImage.Width == 0)
                {
                    inlineImage.Width = imageDictionary.ExtractSymbol("W", 0);
                }
                inlineImage.Height = imageDictionary.ExtractSymbol("Height", 0);
                if (inlineImage.Height == 0)
                {
                    inlineImage.Height = imageDictionary.ExtractSymbol("H", 0);
                }
                if (inlineImage.DisplayWidth != 0.0)
                {
                    inlineImage.DpiX = inlineImage.Width * 72.0 / inlineImage.DisplayWidth;
                }
                if (inlineImage.DisplayHeight != 0.0)
                {
                    inlineImage.DpiY = inlineImage.Height * 72.0 / inlineImage.DisplayHeight;
                }
                // One byte after the dictionary is consumed as the separator before the data; if
                // it is a CR and an LF follows, the LF is consumed too, so reading resumes at the
                // first data byte.
                if (queryList.ProcessDrive.ReadByte() == 13)
                {
                    if (queryList.ProcessDrive.Peek() == 10)
                    {
                        queryList.ProcessDrive.ReadByte();
                    }
                }
                // When no decoded image comes back, the header fields are read directly from the
                // dictionary, falling back to the abbreviated CS and BPC keys.
                PdfVisualImage decodedImage = HandleInlineImage(new PdfContentStreamContainer(context as PdfCosDictionaryContainer), imageDictionary, decodeImages, null);
                if (decodedImage != null)
                {
                    inlineImage.ImageStream = decodedImage.ImageStream;
                    inlineImage.ColorSpace = decodedImage.ColorSpace;
                    inlineImage.BitsPerComponent = decodedImage.BitsPerComponent;
                }
                else
                {
                    PdfCosObject colorSpace = imageDictionary[PdfNames.ColorSpace];
                    if (colorSpace == null)
                    {
                        colorSpace = imageDictionary["CS"];
                    }
                    if (colorSpace != null)
                    {
                        inlineImage.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpace);
                    }
                    inlineImage.BitsPerComponent = imageDictionary.ExtractSymbol(PdfNames.BitsPerComponent, 0);
                    if (inlineImage.BitsPerComponent == 0)
                    {
                        inlineImage.BitsPerComponent = imageDictionary.ExtractSymbol("BPC", 0);
                    }
                }
                images.Add(inlineImage);
            }
        }

        private bool decodeImages;

        private List<PdfVisualImage> images;
    }
}
