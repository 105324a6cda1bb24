/*
 * Walks a content stream and records the images it draws, both image XObjects and inline images,
 * as PdfVisualImage entries in ProcessGroup. The base parser hands operators to HandleOperator,
 * and this override tracks the graphics state stack and the current transformation matrix. Each
 * image's corners are therefore the unit square mapped through the CTM in force when it is drawn.
 * Form XObjects are parsed by a child parser that starts from the current state and shares the set
 * of forms being parsed, and its images are appended once it finishes. When ClearActivator is set,
 * pixel data is decoded too; otherwise only geometry and sizes are filled in.
 */
using System.Collections.Generic;
using MivaFen.Objects;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Graphics.Operators;
using MivaFen.Imaging;
using MivaFen.Content;

namespace MivaFen.Win
{
    internal class XmlFileTokenAddinService : PdfContentParser
    {
        /// <summary>
        /// When false, image XObjects become empty PdfVisualImage objects and inline image data is
        /// only skipped over.
        /// </summary>
        private bool decodeImages;
        private List<PdfVisualImage> images;
        /// <summary>
        /// Holds the forms being parsed in the current chain of nested parsers; the same set object
        /// is handed to each child parser.
        /// </summary>
        private HashSet<PdfCosStream> openForms;

        internal XmlFileTokenAddinService()
        {
            images = new List<PdfVisualImage>();
        }

        internal XmlFileTokenAddinService(PdfGraphicsState state)
            : base(state)
        {
            images = new List<PdfVisualImage>();
        }

        internal bool ClearActivator
        {
            get { return decodeImages; }
            set { decodeImages = value; }
        }

        internal List<PdfVisualImage> ProcessGroup
        {
            get { return images; }
        }

        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, System.Collections.Generic.List<PdfCosObject> objectOperands)
        {
            PdfGraphicsState graphicsState;
            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // Pushes a copy of the top state, so later changes do not alter the state that the
                // matching restore brings back.
                graphicsState = this.graphicsState.Peek();
                this.graphicsState.Push(new PdfGraphicsState(graphicsState));
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                PdfGraphicsState gStateH = this.graphicsState.Pop();
            }
            else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                // Builds the matrix from operand slots 1 through 6 and multiplies it into the top
                // state's CTM in place.
                PdfMatrix m = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                graphicsState = this.graphicsState.Peek();
                graphicsState.CTM.Multiply(m);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                PdfCosName name = objectOperands[0] as PdfCosName;
                // A null result draws nothing.
                PdfCosStream xObject = FindXObjectInResources(context as PdfCosDictionary, name);
                if (xObject != null)
                {
                    graphicsState = this.graphicsState.Peek();

                    string subtype = xObject.OpenDrive(VectorSiteAddinService.EditPlugin(775), "");

                    if (subtype == VectorSiteAddinService.EditPlugin(4833))
                    {
                        PdfVisualImage image = decodeImages ? PdfImageDecoder.OpenClient(xObject, false) : new PdfVisualImage();
                        image.ImageID = name.Value;

                        // An image occupies the unit square of its own space, so mapping these
                        // four corners through the CTM gives its placement.
                        PdfPoint[] corners = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
                        graphicsState.CTM.TransformPoints(corners);

                        image.ImageCorners = corners;
                        image.Width = xObject.EditCommand(VectorSiteAddinService.EditPlugin(4846), 0);
                        image.Height = xObject.EditCommand(VectorSiteAddinService.EditPlugin(4859), 0);
                        // Gives resolution from pixels per 72 units. For example, a Width of 300
                        // over a DisplayWidth of 144 gives 300 * 72 / 144 = 150. A zero display
                        // size leaves the DPI unset.
                        if (image.DisplayWidth != 0)
                        {
                            image.DpiX = image.Width * 72 / image.DisplayWidth;
                        }

                        if (image.DisplayHeight != 0)
                        {
                            image.DpiY = image.Height * 72 / image.DisplayHeight;
                        }

                        images.Add(image);
                    }
                    else if (subtype == VectorSiteAddinService.EditPlugin(1206))
                    {
                        if (openForms == null)
                        {
                            openForms = new HashSet<PdfCosStream>();
                        }

                        // A form already in the set is being parsed further up this chain, so
                        // drawing it again would recurse without end; it is skipped instead.
                        if (!openForms.Add(xObject))
                        {
                            return;
                        }

                        PdfCosArray matrixArray = xObject[PdfNames.Matrix] as PdfCosArray;
                        if (matrixArray != null)
                        {
                            PdfMatrix m = new PdfMatrix(matrixArray.DeleteDevice());
                            // The form matrix is applied to a copy, so the caller's top state
                            // keeps its CTM.
                            graphicsState = new PdfGraphicsState(graphicsState);
                            graphicsState.CTM.Multiply(m);
                        }

                        XmlFileTokenAddinService parser = new XmlFileTokenAddinService(graphicsState);
                        parser.openForms = openForms;
                        // The form points to the current context through Parent only while its
                        // content is parsed; the entry is cleared afterwards.
                        xObject[PdfNames.Parent] = context as PdfCosDictionary;
                        parser.Context = xObject;
                        parser.ClearActivator = decodeImages;
                        try
                        {
                            parser.ParseContent(xObject.DecodedStream, false, true);
                        }
                        finally
                        {
                            // Removing the form in finally lets it be drawn again later at a
                            // sibling level, even when parsing threw.
                            openForms.Remove(xObject);
                        }
                        xObject[PdfNames.Parent] = null;

                        for (int i = 0; i < parser.ProcessGroup.Count; ++i)
                        {
                            images.Add(parser.ProcessGroup[i]);
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // For an inline image, the dictionary comes from the reader and ImageID stays null
                // because there is no resource name.
                PdfCosDictionary imageDictionary = timerCount.EditNetwork(workBuffer, 0L, 0);
                PdfVisualImage image = new PdfVisualImage();
                image.ImageID = null;

                PdfPoint[] corners = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
                graphicsState = this.graphicsState.Peek();
                graphicsState.CTM.TransformPoints(corners);

                image.ImageCorners = corners;
                image.Width = imageDictionary.EditCommand(VectorSiteAddinService.EditPlugin(4846), 0);
                // A zero result retries with a second key from VectorSiteAddinService.EditPlugin;
                // height below does the same.
                if (image.Width == 0)
                {
                    image.Width = imageDictionary.EditCommand(VectorSiteAddinService.EditPlugin(1451), 0);
                }

                image.Height = imageDictionary.EditCommand(VectorSiteAddinService.EditPlugin(4859), 0);
                if (image.Height == 0)
                {
                    image.Height = imageDictionary.EditCommand(VectorSiteAddinService.EditPlugin(4874), 0);
                }

                if (image.DisplayWidth != 0)
                {
                    image.DpiX = image.Width * 72 / image.DisplayWidth;
                }

                if (image.DisplayHeight != 0)
                {
                    image.DpiY = image.Height * 72 / image.DisplayHeight;
                }

                int b;

                // Consumes the separator byte before the data; a carriage return followed by a
                // line feed is consumed as one separator.
                b = timerCount.DisconnectForm.ReadByte();
                if (b == 13)
                {
                    if (timerCount.DisconnectForm.Peek() == 10)
                    {
                        b = timerCount.DisconnectForm.ReadByte();
                    }
                }

                int b2 = 0;

                if (decodeImages)
                {
                    // Each abbreviated entry is copied to its full name for the decoder, for
                    // example W to Width and F to Filter.
                    PdfCosStream inlineImageStream = imageDictionary.ProcessQueue();
                    inlineImageStream[PdfNames.ColorSpace] = inlineImageStream[PdfNames.CS];
                    inlineImageStream[PdfNames.Width] = inlineImageStream[PdfNames.W];
                    inlineImageStream[PdfNames.Height] = inlineImageStream[PdfNames.H];
                    inlineImageStream[PdfNames.BitsPerComponent] = inlineImageStream[VectorSiteAddinService.EditPlugin(3638)];
                    inlineImageStream[PdfNames.Decode] = inlineImageStream[PdfNames.D];
                    inlineImageStream[PdfNames.ImageMask] = inlineImageStream[VectorSiteAddinService.EditPlugin(3647)];
                    inlineImageStream[PdfNames.DecodeParms] = inlineImageStream[PdfNames.DP];
                    inlineImageStream[PdfNames.Filter] = inlineImageStream[PdfNames.F];

                    // The decoder reads from the content reader's own stream, so decoding advances
                    // that reader.
                    inlineImageStream.InternalStream = timerCount.DisconnectForm;
                    inlineImageStream.CloneWindow = true;
                    PdfVisualImage tmpImage = PdfImageDecoder.OpenClient(inlineImageStream, true);
                    image.ImageStream = tmpImage.ImageStream;
                    image.ColorSpace = tmpImage.ColorSpace;
                    image.BitsPerComponent = tmpImage.BitsPerComponent;
                    tmpImage = null;

                    // If the next byte is I, the scan below is primed as if an E had just been
                    // read with a space before it, so its first pass can match the pair.
                    b = timerCount.DisconnectForm.Peek();
                    if (b == 'I')
                    {
                        b = 'E';
                        b2 = ' ';
                    }

                }

                // The image is recorded before the end of its data is searched for, so it is kept
                // even when the stream runs out.
                images.Add(image);
                while (b != -1)
                {
                    if (b == 'E')
                    {
                        b = timerCount.DisconnectForm.ReadByte();
                        if (b == 'I')
                        {
                            if (ActivatorDictionaryAddinService.EditPlugin(timerCount.DisconnectForm.Peek()))
                            {
                                if (ActivatorDictionaryAddinService.EditPlugin(b2) || b2 == '>')
                                {
                                    break;
                                }

                                // A '~' before the pair ends the method at once, which has the
                                // same effect as the break above, since nothing follows the loop.
                                if (b2 == '~')
                                {
                                    return;
                                }
                            }
                        }
                    }

                    b2 = b;
                    b = timerCount.DisconnectForm.ReadByte();
                }
            }
        }
    }
}
