/*
 * Walks a page or form content stream and collects a PdfVisualImage for each image it paints:
 * image XObjects, inline images, and images drawn inside nested form XObjects. HandleOperator
 * tracks the graphics state stack, so the current transformation matrix is known when an image is
 * drawn. It maps the unit square through that matrix to record where the image lands and to work
 * out its resolution. Form XObjects are parsed by a child parser that starts from the current
 * state, and the child's images are appended in order. DecodeImages should be set before parsing,
 * since it chooses between full decoding and metadata only.
 */
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Imaging;

namespace MivaFen.NetCore
{
    class ImageExtractionParser : PdfContentParser
    {
        /// <summary>
        /// When true, image XObjects are fully decoded; when false, only dictionary metadata and
        /// the raw stream are kept.
        /// </summary>
        private bool m_DecodeImages;
        /// <summary>
        /// Images in the order their drawing operators are met, including those from nested forms.
        /// </summary>
        private List<PdfVisualImage> m_VisualImages;

        internal ImageExtractionParser()
        {
            m_VisualImages = new List<PdfVisualImage>();
        }

        /// <summary>
        /// Used for nested forms, so the child starts from the graphics state in force where the
        /// form was drawn.
        /// </summary>
        internal ImageExtractionParser(PdfGraphicsState gs)
            : base(gs)
        {
            m_VisualImages = new List<PdfVisualImage>();
        }

        internal bool DecodeImages
        {
            get { return m_DecodeImages; }
            set { m_DecodeImages = value; }
        }

        internal List<PdfVisualImage> VisualImages
        {
            get { return m_VisualImages; }
        }

        /// <summary>
        /// Handles only the operators needed to place images; every other operator is ignored.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {


            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                PdfGraphicsState gs = graphicsState.Peek();
                // Pushes a copy, so changes made after the save leave the saved state intact for
                // the matching restore.
                graphicsState.Push(new PdfGraphicsState(gs));
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // The bottom state is never popped, so an unbalanced restore cannot empty the
                // stack that later Peek calls rely on.
                if (graphicsState.Count > 1)
                {
                    PdfGraphicsState gs = graphicsState.Pop();
                }
            }
            else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                // Changes the CTM of the top state in place, so the change is undone when that
                // state is popped.
                graphicsState.Peek().CTM.Multiply(matrix);

            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                PdfCosName name = (objectOperands[0] as PdfCosName);
                // The name is resolved against the resources of the current context; a null result
                // skips the operator.
                PdfCosStream xobj = FindXObjectInResources((context as PdfCosDictionary), name);
                if (xobj != null)
                {
                    PdfGraphicsState gs = graphicsState.Peek();
                    string subType = xobj.GetKeyValueAsString("/Subtype", "");

                    if (subType == "/Image")
                    {
                        PdfVisualImage image = null;
                        // Decoding reads the image data; the else branch reads only
                        // BitsPerComponent, ColorSpace and ImageMask and keeps a reference to the
                        // stream.
                        if (m_DecodeImages)
                        {
                            image = PdfImageDecoder.Decode(xobj, true, false, null);
                        }
                        else
                        {
                            image = new PdfVisualImage();
                            image.BitsPerComponent = xobj.GetKeyValueAsInteger(PdfNames.BitsPerComponent, 0);
                            PdfCosObject cosColorSpace = xobj[PdfNames.ColorSpace];
                            if (cosColorSpace != null)
                            {
                                image.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(cosColorSpace);
                            }

                            image.IsImageMask = xobj.GetKeyValueAsBool(PdfNames.ImageMask, false);
                            image.CosStream = xobj;
                        }

                        image.ImageID = name.Value;

                        // Images are painted into the unit square of user space, so mapping its
                        // corners through the CTM gives the drawn quadrilateral. For a CTM of 200
                        // 0 0 100 50 60 the corners become (50,60), (250,60), (250,160) and
                        // (50,160).
                        PdfPoint[] corners = new PdfPoint[] {  new PdfPoint(0, 0),
                                                new PdfPoint(1, 0),
                                                new PdfPoint(1, 1),
                                                new PdfPoint(0, 1)   };

                        gs.CTM.TransformPoints(corners);
                        image.ImageCorners = corners;

                        image.Width = xobj.GetKeyValueAsInteger("/Width", 0);
                        image.Height = xobj.GetKeyValueAsInteger("/Height", 0);

                        // Resolution is pixels per inch at 72 points per inch: 300 pixels shown
                        // 144 points wide gives 300 * 72 / 144 = 150. A zero display size is
                        // skipped, which avoids dividing by zero.
                        if (image.DisplayWidth != 0)
                        {
                            image.DpiX = image.Width * 72 / image.DisplayWidth;
                        }

                        if (image.DisplayHeight != 0)
                        {
                            image.DpiY = image.Height * 72 / image.DisplayHeight;
                        }

                        // A mask covers the same area as its image, so it takes the same corners
                        // and display size. Its resolution comes from its own pixel size.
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
                        m_VisualImages.Add(image);
                    }
                    else if (subType == "/Form")
                    {
                        // A form already being parsed further up is skipped, else it recurses forever.
                        if (IsFormBeingParsed(xobj))
                        {
                            return;
                        }
                        // The state is copied before the form's Matrix is applied, so the caller's
                        // CTM is not changed by the form.
                        PdfCosArray matrix = xobj[PdfNames.Matrix] as PdfCosArray;
                        if (matrix != null)
                        {
                            PdfMatrix m = new PdfMatrix(matrix.ToDoubleArray());
                            gs = new PdfGraphicsState(gs);
                            gs.CTM.Multiply(m);
                        }

                        // A fresh parser handles the form's content with its own graphics state
                        // stack and the same decoding choice.
                        ImageExtractionParser activityStack = new ImageExtractionParser(gs);
                        // The form's Parent entry points to the current context only while the
                        // form is parsed, and is cleared afterwards.
                        xobj[PdfNames.Parent] = (context as PdfCosDictionary);
                        activityStack.Context = xobj;
                        activityStack.DecodeImages = m_DecodeImages;
                        activityStack.ParseContent(xobj.DecodedStream, false, true);
                        xobj[PdfNames.Parent] = null;

                        // The form's images follow those already found, which keeps the drawing
                        // order.
                        for (int i = 0; i < activityStack.VisualImages.Count; i++)
                        {
                            m_VisualImages.Add(activityStack.VisualImages[i]);
                        }

                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // If parsing yields null, an empty dictionary is used, so every lookup below falls
                // back to its default.
                PdfCosDictionary imageInfo = tokenReader.ParseDictionary(workBuffer, 0, 0) ?? new PdfCosDictionary();
                PdfVisualImage image = new PdfVisualImage();
                // Inline images have no resource name to serve as an ID.
                image.ImageID = null;
                PdfPoint[] corners = new PdfPoint[] {      new PdfPoint(0, 0),
                                                new PdfPoint(1, 0),
                                                new PdfPoint(1, 1),
                                                new PdfPoint(0, 1)   };
                graphicsState.Peek().CTM.TransformPoints(corners);
                image.ImageCorners = corners;
                // Inline image dictionaries may use the abbreviated keys /W, /H, /CS and /BPC. The
                // full key is tried first, and a zero or missing result falls back to the short
                // one.
                image.Width = imageInfo.GetKeyValueAsInteger("/Width", 0);
                if (image.Width == 0)
                    image.Width = imageInfo.GetKeyValueAsInteger("/W", 0);
                image.Height = imageInfo.GetKeyValueAsInteger("/Height", 0);
                if (image.Height == 0)
                    image.Height = imageInfo.GetKeyValueAsInteger("/H", 0);

                if (image.DisplayWidth != 0)
                {
                    image.DpiX = image.Width * 72 / image.DisplayWidth;
                }

                if (image.DisplayHeight != 0)
                {
                    image.DpiY = image.Height * 72 / image.DisplayHeight;
                }

                //inline images do not seems to consume the IMAGE DATA token, so we consume it here if next character is a newline
                if (tokenReader.Stream.ReadByte() == 0x0D)
                {
                    // One byte is always read before this check. When that byte is a CR, a
                    // following LF is read as well, so a CRLF pair is consumed as a whole.
                    if (tokenReader.Stream.Peek() == 0x0A)
                    {
                        int peek = tokenReader.Stream.ReadByte();
                    }
                }

                // The returned image supplies the stream, color space and bit depth; position and
                // size were already set above from the dictionary and the CTM.
                PdfVisualImage inlineImage = HandleInlineImage(new PdfContentStreamContainer(context as PdfCosDictionaryContainer), imageInfo, m_DecodeImages, null);

                if (inlineImage != null)
                {
                    image.ImageStream = inlineImage.ImageStream;
                    image.ColorSpace = inlineImage.ColorSpace;
                    image.BitsPerComponent = inlineImage.BitsPerComponent;
                }
                else
                {
                    // Without a result from HandleInlineImage, the color space and bit depth come
                    // straight from the inline dictionary.
                    PdfCosObject cosColorSpace = imageInfo[PdfNames.ColorSpace];
                    if (cosColorSpace == null)
                        cosColorSpace = imageInfo["/CS"];
                    if (cosColorSpace != null)
                    {
                        image.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(cosColorSpace);
                    }

                    image.BitsPerComponent = imageInfo.GetKeyValueAsInteger(PdfNames.BitsPerComponent, 0);
                    if (image.BitsPerComponent == 0)
                        image.BitsPerComponent = imageInfo.GetKeyValueAsInteger("/BPC", 0);
                }

                // The inline image is recorded whether or not HandleInlineImage returned a result,
                // so its placement is always reported.
                m_VisualImages.Add(image);
            }
        }
    }
}
