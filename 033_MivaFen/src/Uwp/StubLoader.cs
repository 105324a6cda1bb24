/*
 * Walks a content stream and lists the images it draws, with each image's unit square mapped into
 * page space through the current transformation matrix. It keeps its own graphics-state stack for
 * q, Q and cm, follows Do operators into image and form XObjects, and handles inline images
 * between BI and their data. Form XObjects are parsed by a nested instance that gets the state
 * with the form's /Matrix applied and shares the ancestors set, and its images are appended to
 * this list. InsertAspect chooses full decoding through PdfImageDecoder or reading only header
 * fields. Results are read from NavigatePlugin after ParseContent has run.
 */
using System;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encryption;
using MivaFen.Core.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;

namespace MivaFen.Uwp
{
    internal class StubLoader : PdfContentParser
    {
        /// <summary>
        /// When true, image XObjects are fully decoded and inline images are decoded through
        /// HandleInlineImage with decoding requested; when false, only dictionary fields are read.
        /// </summary>
        bool decodeImages;
        /// <summary>
        /// Images in the order they are drawn, nested form images included.
        /// </summary>
        List<PdfVisualImage> images;
        internal StubLoader(PdfContentStreamContainer container, byte[] buffer) : base(container, buffer)
        {
            images = new List<PdfVisualImage>();
        }
        /// <summary>
        /// Starts with a given state; form parsing uses this so the form's images are placed with
        /// the caller's transformation.
        /// </summary>
        internal StubLoader(PdfContentStreamContainer container, PdfGraphicsState state, byte[] buffer) : base(container, state, buffer)
        {
            images = new List<PdfVisualImage>();
        }
        internal bool InsertAspect { get { return decodeImages; } set { decodeImages = value; } }
        internal List<PdfVisualImage> NavigatePlugin { get { return images; } }
        /// <summary>
        /// Handles only the operators that affect image placement; every other operator is ignored.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // q pushes a new state filled from the current top, so a cm made before the matching Q
            // leaves the outer state unchanged.
            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                PdfGraphicsState newState = new PdfGraphicsState();
                newState.UpdateFromGraphicsState(graphicsState.Peek());
                graphicsState.Push(newState);
            }
            else
            {
                // Q drops the top state, bringing back the transformation in effect at the
                // matching q.
                if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
                {
                    PdfGraphicsState restored = graphicsState.Pop();
                    return;
                }
                else
                {
                    if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
                    {
                        // The six matrix numbers are read from operand indexes 1 through 6, and
                        // the matrix is multiplied into the CTM of the top state.
                        PdfMatrix matrix = new PdfMatrix(doubleOperands[1],
                                doubleOperands[2],
                                doubleOperands[3],
                                doubleOperands[4],
                                doubleOperands[5],
                                doubleOperands[6]);
                        graphicsState.Peek().CTM.Multiply(matrix);
                    }
                    else
                    {
                        if (op == PdfContentStreamOperatorType.DisplayXObject)
                        {
                            PdfCosName xObjectName = objectOperands[0] as PdfCosName;
                            // A name that does not resolve to a stream is ignored.
                            PdfCosStream xObject = PdfContentStreamContainer.UpdatePackage(context as PdfCosDictionary, PdfNames.XObject, xObjectName) as PdfCosStream;
                            if (xObject != null)
                            {
                                // The top state at the Do gives the CTM that places an image, or
                                // the base for a form.
                                PdfGraphicsState state = graphicsState.Peek();
                                string subtype = xObject.ExitReference("/Subtype", "");
                                if (subtype == "/Image")
                                {
                                    PdfVisualImage image = null;
                                    // Full decoding fills the image from its data; otherwise only
                                    // bits per component, colour space and the image-mask flag are
                                    // set from the dictionary.
                                    if (decodeImages)
                                    {
                                        image = PdfImageDecoder.Decode(xObject, false, true, false, null);
                                    }
                                    else
                                    {
                                        image = new PdfVisualImage();
                                        image.BitsPerComponent = xObject.ReduceView(PdfNames.BitsPerComponent, 0);
                                        PdfCosObject colorSpace = xObject[PdfNames.ColorSpace];
                                        if (colorSpace != null)
                                        {
                                            image.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpace);
                                        }
                                        image.IsImageMask = xObject.GetKeyValueAsBool(PdfNames.ImageMask, false);
                                    }
                                    // The source stream and its resource name are kept so the
                                    // image can be traced back; inline images get a null ID
                                    // instead.
                                    image.CosStream = xObject;
                                    image.ImageID = xObjectName.Value;
                                    // An image fills the unit square in its own space, so
                                    // transforming these four corners by the CTM gives its
                                    // placement on the page.
                                    PdfPoint[] corners = new PdfPoint[]{new PdfPoint(0, 0),
                    new PdfPoint(1, 0),
                    new PdfPoint(1, 1),
                    new PdfPoint(0, 1)};
                                    state.CTM.TransformPoints(corners);
                                    image.ImageCorners = corners;
                                    // Width and Height are pixel counts from the dictionary, 0
                                    // when missing.
                                    image.Width = xObject.ReduceView("/Width", 0);
                                    image.Height = xObject.ReduceView("/Height", 0);
                                    // Resolution is pixels per 72 units of display size: a width
                                    // of 600 over a DisplayWidth of 144 gives 600 × 72 / 144 =
                                    // 300; a zero display size skips the division.
                                    if (image.DisplayWidth != 0)
                                    {
                                        image.DpiX = image.Width * 72 / image.DisplayWidth;
                                    }
                                    if (image.DisplayHeight != 0)
                                    {
                                        image.DpiY = image.Height * 72 / image.DisplayHeight;
                                    }
                                    // A mask, when present, shares the image's display size and
                                    // corners, and gets its resolution from its own pixel size.
                                    if (image.Mask != null)
                                    {
                                        image.Mask.DisplayWidth = image.DisplayWidth;
                                        image.Mask.DisplayHeight = image.DisplayHeight;
                                        image.Mask.ImageCorners = corners;
                                        if (image.Mask.DisplayWidth != 0)
                                        {
                                            image.Mask.DpiX = image.Mask.Width * 72 / image.Mask.DisplayWidth;
                                        }
                                        if (image.Mask.DisplayHeight != 0)
                                        {
                                            image.Mask.DpiY = image.Mask.Height * 72 / image.Mask.DisplayHeight;
                                        }
                                    }
                                    images.Add(image);
                                }
                                else
                                {
                                    if (subtype == "/Form")
                                    {
                                        // Forms already being parsed up the chain are skipped, so
                                        // a form that draws itself directly or indirectly cannot
                                        // recurse without end.
                                        if (ancestors.Contains(xObject))
                                        {
                                            return;
                                        }
                                        bool added = ancestors.Add(xObject);
                                        // With a form /Matrix, the matrix is multiplied into the
                                        // state from PdfGraphicsState.Create; without one, the
                                        // current top state is passed as it is.
                                        PdfCosArray formMatrix = xObject[PdfNames.Matrix] as PdfCosArray;
                                        if (formMatrix != null)
                                        {
                                            PdfMatrix matrix = new PdfMatrix(formMatrix.ChangeIcon());
                                            state = PdfGraphicsState.Create(state);
                                            state.CTM.Multiply(matrix);
                                        }
                                        StubLoader formParser = new StubLoader(contentStreamContainer, state, workBuffer);
                                        // The form's /Parent points at the current context only
                                        // during its parse and is cleared afterwards.
                                        xObject[PdfNames.Parent] = (context as PdfCosDictionary);
                                        formParser.Context = xObject;
                                        // The nested parser inherits the decoding choice, so form
                                        // images are built the same way as page images.
                                        formParser.InsertAspect = decodeImages;
                                        formParser.ParseContent(xObject.DecodedStream, false, true, ancestors);
                                        xObject[PdfNames.Parent] = null;
                                        // Images from the form are appended at the point of the
                                        // Do, which keeps the list in drawing order.
                                        for (int index = 0; index < formParser.NavigatePlugin.Count; index++)
                                        {
                                            images.Add(formParser.NavigatePlugin[index]);
                                        }
                                        // Removing the form from ancestors lets the same form be
                                        // drawn again later.
                                        bool removed = ancestors.Remove(xObject); return;
                                    }
                                }
                            }
                            else
                            {
                                return;
                            }
                        }
                        else
                        {
                            if (op == PdfContentStreamOperatorType.BeginImage)
                            {
                                // The inline dictionary is read first; it may use long keys or
                                // their abbreviated forms, so each field falls back to the short
                                // key when the long one gives 0 or null.
                                PdfCosDictionary imageDictionary = valuesToken.FreeQueue(workBuffer, 0L, 0);
                                PdfVisualImage inlineImage = new PdfVisualImage();
                                // A null ID marks an inline image, which has no resource name.
                                inlineImage.ImageID = null;
                                PdfPoint[] corners = new PdfPoint[]{new PdfPoint(0, 0),
                    new PdfPoint(1, 0),
                    new PdfPoint(1, 1),
                    new PdfPoint(0, 1)};
                                // Inline images are placed with the top state's CTM just like
                                // XObject images.
                                graphicsState.Peek().CTM.TransformPoints(corners);
                                inlineImage.ImageCorners = corners;
                                inlineImage.Width = imageDictionary.ReduceView("/Width", 0);
                                if (inlineImage.Width == 0)
                                {
                                    inlineImage.Width = imageDictionary.ReduceView("/W", 0);
                                }
                                inlineImage.Height = imageDictionary.ReduceView("/Height", 0);
                                if (inlineImage.Height == 0)
                                {
                                    inlineImage.Height = imageDictionary.ReduceView("/H", 0);
                                }
                                // Same resolution rule as for XObject images, skipped when a
                                // display size is 0.
                                if (inlineImage.DisplayWidth != 0)
                                {
                                    inlineImage.DpiX = inlineImage.Width * 72 / inlineImage.DisplayWidth;
                                }
                                if (inlineImage.DisplayHeight != 0)
                                {
                                    inlineImage.DpiY = inlineImage.Height * 72 / inlineImage.DisplayHeight;
                                }
                                // A byte 13 directly followed by 10 after the dictionary is
                                // consumed as one separator before the data.
                                int firstByte = valuesToken.DisconnectProject.ReadByte();
                                if (firstByte == 13)
                                {
                                    if (valuesToken.DisconnectProject.Peek() == 10)
                                    {
                                        int lineFeed = valuesToken.DisconnectProject.ReadByte();
                                    }
                                }
                                // The inline data is handled by the base parser's
                                // HandleInlineImage inside a container built from the current
                                // context; a non-null result supplies the stream, colour space and
                                // bits per component.
                                PdfVisualImage decodedImage = HandleInlineImage(new PdfContentStreamContainer(context as PdfCosDictionaryContainer), imageDictionary, decodeImages, null);
                                if (decodedImage != null)
                                {
                                    inlineImage.ImageStream = decodedImage.ImageStream;
                                    inlineImage.ColorSpace = decodedImage.ColorSpace;
                                    inlineImage.BitsPerComponent = decodedImage.BitsPerComponent;
                                }
                                else
                                {
                                    // With no decoded result, the colour space and bits per
                                    // component come from the dictionary, trying /ColorSpace then
                                    // /CS, and /BitsPerComponent then /BPC.
                                    PdfCosObject colorSpace = imageDictionary[PdfNames.ColorSpace];
                                    if (colorSpace == null)
                                    {
                                        colorSpace = imageDictionary["/CS"];
                                    }
                                    if (colorSpace != null)
                                    {
                                        inlineImage.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpace);
                                    }
                                    inlineImage.BitsPerComponent = imageDictionary.ReduceView(PdfNames.BitsPerComponent, 0);
                                    if (inlineImage.BitsPerComponent == 0)
                                    {
                                        inlineImage.BitsPerComponent = imageDictionary.ReduceView("/BPC", 0);
                                    }
                                }
                                // Inline images are always listed, even when nothing could be
                                // decoded.
                                images.Add(inlineImage); return;
                            }
                        }
                    }
                }
            }
        }
    }
}
