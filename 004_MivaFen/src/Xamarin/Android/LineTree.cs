/*
 * Walks a PDF content stream and collects the images it paints, both image XObjects and inline
 * images, into a list together with the page position of each. The base parser calls
 * HandleOperator once per operator. It keeps the graphics-state stack in step with the save,
 * restore and matrix operators, so the current transformation matrix is right when an image is
 * drawn. Form XObjects are parsed by a nested LineTree that shares the ancestors set and the work
 * buffer, and its images are appended to this list. The ClosePage flag decides whether image
 * XObjects are fully decoded or only described from their dictionary entries.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Xamarin.Android
{
    internal class LineTree : MivaFen.Content.PdfContentParser
    {
        /// <summary>
        /// When true, image XObjects are decoded through PdfImageDecoder; when false, only bits per
        /// component, colour space and the image-mask flag are read. Nested form parsers inherit
        /// this value.
        /// </summary>
        private bool cancelInstance;
        /// <summary>
        /// Images found so far, in drawing order. A nested form parser's images are appended after
        /// its Do operator is handled.
        /// </summary>
        private List<MivaFen.Content.PdfVisualImage> currentAddress;

        internal LineTree(PdfContentStreamContainer versionCache, byte[] rootContainer) : base(versionCache, rootContainer)
        {
            currentAddress = new List<MivaFen.Content.PdfVisualImage>();
        }

        /// <summary>
        /// Used for form XObjects, so the nested parse starts from the graphics state in force at
        /// the Do operator instead of a fresh one.
        /// </summary>
        internal LineTree(PdfContentStreamContainer versionCache, MivaFen.Graphics.PdfGraphicsState rootContainer, byte[] containerCache) : base(versionCache, rootContainer, containerCache)
        {
            currentAddress = new List<MivaFen.Content.PdfVisualImage>();
        }

        internal bool ClosePage { get => cancelInstance; set => cancelInstance = value; }
        internal List<MivaFen.Content.PdfVisualImage> PublishPane { get => currentAddress; }

        public override void HandleOperator(MivaFen.Graphics.Operators.PdfContentStreamOperatorType op, double[] doubleOperands, List<MivaFen.Core.Cos.PdfCosObject> objectOperands, HashSet<MivaFen.Core.Cos.PdfCosDictionary> ancestors)
        {
            // Saving pushes a new state initialised from the current top, so later changes affect
            // only the copy until the matching restore pops it.
            if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SaveGraphicsState)
            {
                MivaFen.Graphics.PdfGraphicsState tmp = new MivaFen.Graphics.PdfGraphicsState();
                tmp.UpdateFromGraphicsState(graphicsState.Peek());
                graphicsState.Push(tmp);
            }
            else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                MivaFen.Graphics.PdfGraphicsState tmp = graphicsState.Pop();
            }
            else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                // The six matrix values are read from operand positions 1 to 6, and position 0 is
                // not used. The product is applied to the state on top of the stack, so it is
                // undone by the next restore.
                MivaFen.Graphics.PdfMatrix m = new MivaFen.Graphics.PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                MivaFen.Graphics.PdfGraphicsState tmp = graphicsState.Peek();
                tmp.CTM.Multiply(m);
            }
            else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.DisplayXObject)
            {
                MivaFen.Core.Cos.PdfCosName cosName = objectOperands[0] as MivaFen.Core.Cos.PdfCosName;
                // Resolves the operand name in the XObject resources of the current context. If it
                // is not found, or does not resolve to a stream, the operator is ignored.
                MivaFen.Core.Cos.PdfCosStream stream = PdfContentStreamContainer.AttachTemplate(context as MivaFen.Core.Cos.PdfCosDictionary, MivaFen.Core.PdfNames.XObject, cosName) as MivaFen.Core.Cos.PdfCosStream;
                if (stream != null)
                {
                    MivaFen.Graphics.PdfGraphicsState tmp = graphicsState.Peek();
                    // A missing Subtype yields an empty string, which matches neither branch, so
                    // nothing is recorded.
                    string subType = stream.NavigateControl("Subtype", "");
                    if (subType == "Image")
                    {
                        MivaFen.Content.PdfVisualImage image = null;

                        if (cancelInstance)
                        {
                            image = MivaFen.Imaging.PdfImageDecoder.Decode(stream, false, true, false, null);
                        }
                        else
                        {
                            image = new MivaFen.Content.PdfVisualImage();
                            image.BitsPerComponent = stream.PublishPartition(MivaFen.Core.PdfNames.BitsPerComponent, 0);

                            MivaFen.Core.Cos.PdfCosObject csn = stream[MivaFen.Core.PdfNames.ColorSpace];
                            if (csn != null)
                            {
                                image.ColorSpace = MivaFen.Graphics.PdfColorSpace.CreateFromCosColorSpace(csn);
                            }

                            image.IsImageMask = stream.GetKeyValueAsBool(MivaFen.Core.PdfNames.ImageMask, false);
                        }

                        image.CosStream = stream;
                        image.ImageID = cosName.Value;

                        // The unit square is image space in PDF. Mapping its four corners through
                        // the CTM gives the image's outline on the page, which may be rotated or
                        // skewed.
                        MivaFen.Graphics.PdfPoint[] corners = new MivaFen.Graphics.PdfPoint[] { new MivaFen.Graphics.PdfPoint(0, 0), new MivaFen.Graphics.PdfPoint(1, 0), new MivaFen.Graphics.PdfPoint(1, 1), new MivaFen.Graphics.PdfPoint(0, 1) };
                        tmp.CTM.TransformPoints(corners);
                        image.ImageCorners = corners;

                        image.Width = stream.PublishPartition("Width", 0);
                        image.Height = stream.PublishPartition("Height", 0);
                        // The resolution is pixels per 72 display units. For example, a Width of
                        // 300 drawn over a DisplayWidth of 72 gives 300 × 72 / 72 = 300 DPI. A
                        // zero display size leaves the DPI unset, so there is no division by zero.
                        if (image.DisplayWidth != 0)
                        {
                            image.DpiX = (image.Width * 72) / image.DisplayWidth;
                        }
                        if (image.DisplayHeight != 0)
                        {
                            image.DpiY = (image.Height * 72) / image.DisplayHeight;
                        }

                        // The mask covers the same area as its image, so it takes the image's
                        // display size and corners, and its DPI is computed from its own pixel
                        // size.
                        if (image.Mask != null)
                        {
                            image.Mask.DisplayWidth = image.DisplayWidth;
                            image.Mask.DisplayHeight = image.DisplayHeight;
                            image.Mask.ImageCorners = corners;
                            if (image.Mask.DisplayWidth != 0)
                            {
                                image.Mask.DpiX = (image.Mask.Width * 72) / image.Mask.DisplayWidth;
                            }
                            if (image.Mask.DisplayHeight != 0)
                            {
                                image.Mask.DpiY = (image.Mask.Height * 72) / image.Mask.DisplayHeight;
                            }
                        }
                        currentAddress.Add(image);
                    }
                    else if (subType == "Form")
                    {
                        // The ancestors set holds the forms currently being parsed on this path. A
                        // form that draws itself, directly or through others, is skipped to stop
                        // endless recursion.
                        if (ancestors.Contains(stream as MivaFen.Core.Cos.PdfCosDictionary))
                        {
                            return;
                        }
                        ancestors.Add(stream as MivaFen.Core.Cos.PdfCosDictionary);

                        MivaFen.Core.Cos.PdfCosArray cosMatrix = stream[MivaFen.Core.PdfNames.Matrix] as MivaFen.Core.Cos.PdfCosArray;
                        if (cosMatrix != null)
                        {
                            MivaFen.Graphics.PdfMatrix m = new MivaFen.Graphics.PdfMatrix(cosMatrix.DeleteBuilder());
                            // The form Matrix is applied only to the state returned by Create, not
                            // to the caller's top-of-stack state. Without a Matrix, the child
                            // receives the current top state itself.
                            tmp = MivaFen.Graphics.PdfGraphicsState.Create(tmp);
                            tmp.CTM.Multiply(m);
                        }

                        LineTree parser = new LineTree(contentStreamContainer, tmp, workBuffer);
                        // Parent is set to the calling context only for the nested parse and is
                        // cleared straight afterwards, so the link does not stay on the shared
                        // stream object.
                        stream[MivaFen.Core.PdfNames.Parent] = context as MivaFen.Core.Cos.PdfCosDictionary;
                        parser.Context = stream;
                        parser.ClosePage = cancelInstance;
                        parser.ParseContent(stream.DecodedStream, false, true, ancestors);
                        stream[MivaFen.Core.PdfNames.Parent] = null;
                        for (int i = 0; i < parser.PublishPane.Count; i++)
                        {
                            currentAddress.Add(parser.PublishPane[i]);
                        }
                        // Removing the form again lets the same form be drawn at other places on
                        // the page, because only cycles are blocked.
                        ancestors.Remove(stream as MivaFen.Core.Cos.PdfCosDictionary);
                    }
                }
            }
            else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.BeginImage)
            {
                // Reads the inline image dictionary that follows BI from the work buffer. Inline
                // images have no resource name, so ImageID stays null.
                MivaFen.Core.Cos.PdfCosDictionary imageDictionary = namesHandle.RebuildToolbar(workBuffer, 0L, 0);
                MivaFen.Content.PdfVisualImage image = new MivaFen.Content.PdfVisualImage();
                image.ImageID = null;


                MivaFen.Graphics.PdfPoint[] corners = new MivaFen.Graphics.PdfPoint[] { new MivaFen.Graphics.PdfPoint(0, 0), new MivaFen.Graphics.PdfPoint(1, 0), new MivaFen.Graphics.PdfPoint(1, 1), new MivaFen.Graphics.PdfPoint(0, 1) };
                MivaFen.Graphics.PdfGraphicsState tmp = graphicsState.Peek();
                tmp.CTM.TransformPoints(corners);
                image.ImageCorners = corners;

                // Inline images may use the abbreviated keys W, H, CS and BPC. The full key is
                // tried first, and the short form is used only when the full key gives 0 or null.
                image.Width = imageDictionary.PublishPartition("Width", 0);
                if (image.Width == 0)
                {
                    image.Width = imageDictionary.PublishPartition("W", 0);
                }

                image.Height = imageDictionary.PublishPartition("Height", 0);
                if (image.Height == 0)
                {
                    image.Height = imageDictionary.PublishPartition("H", 0);
                }

                if (image.DisplayWidth != 0)
                {
                    image.DpiX = (image.Width * 72) / image.DisplayWidth;
                }
                if (image.DisplayHeight != 0)
                {
                    image.DpiY = (image.Height * 72) / image.DisplayHeight;
                }



                // One whitespace byte after ID is consumed before the image data. If that byte is
                // CR and the next is LF, both are consumed, so the data starts at its first byte.
                int next = namesHandle.OrderMenuItem.ReadByte();
                if (next == (char)'\x0d')
                {
                    if (namesHandle.OrderMenuItem.Peek() == (char)'\x0a')
                    {
                        next = namesHandle.OrderMenuItem.ReadByte();
                    }
                }

                // When HandleInlineImage gives a result, its stream, colour space and depth are
                // used. Otherwise the colour space and bits per component are read straight from
                // the dictionary, and ImageStream is left unset.
                MivaFen.Content.PdfVisualImage rinline = HandleInlineImage(new PdfContentStreamContainer(context as MivaFen.Core.Cos.PdfCosDictionaryContainer), imageDictionary, cancelInstance, null);
                if (rinline != null)
                {
                    image.ImageStream = rinline.ImageStream;
                    image.ColorSpace = rinline.ColorSpace;
                    image.BitsPerComponent = rinline.BitsPerComponent;
                }
                else
                {
                    {
                        MivaFen.Core.Cos.PdfCosObject csn = imageDictionary[MivaFen.Core.PdfNames.ColorSpace];
                        if (csn == null)
                        {
                            csn = imageDictionary["CS"];
                        }

                        if (csn != null)
                        {
                            image.ColorSpace = MivaFen.Graphics.PdfColorSpace.CreateFromCosColorSpace(csn);
                        }
                    }

                    image.BitsPerComponent = imageDictionary.PublishPartition(MivaFen.Core.PdfNames.BitsPerComponent, 0);
                    if (image.BitsPerComponent == 0)
                    {
                        image.BitsPerComponent = imageDictionary.PublishPartition("BPC", 0);
                    }
                }
                currentAddress.Add(image);
            }
        }
    }
}
