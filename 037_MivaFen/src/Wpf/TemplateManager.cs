/*
 * Collects the images a content stream draws, each with its on-page corners, pixel size and DPI.
 * The base parser feeds operators to HandleOperator, which keeps a graphics-state stack so the
 * current transformation matrix is right when an image is drawn. XObject images and inline images
 * are recorded in drawing order. Form XObjects are parsed by a child TemplateManager that starts
 * from the form's matrix and shares the ancestors set; its images are then appended to this one's
 * list. JoinNode picks full decoding or metadata only, and child parsers inherit it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Media;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Imaging;

namespace MivaFen.Wpf
{
    internal class TemplateManager : PdfContentParser
    {
        /// <summary>
        /// When true, XObject images are fully decoded through PdfImageDecoder; when false, only
        /// bit depth, color space and the mask flag are read. The flag is also passed to
        /// HandleInlineImage.
        /// </summary>
        private bool valuesMap;
        /// <summary>
        /// Images found so far, in the order they were drawn, including those from nested forms.
        /// </summary>
        private List<PdfVisualImage> managerInstance;

        internal TemplateManager(PdfContentStreamContainer valuesEnabled, byte[] optionsCollection)
            : base(valuesEnabled, optionsCollection)
        {
            managerInstance = new List<PdfVisualImage>();
        }

        /// <summary>
        /// Takes a starting graphics state, which lets a form's child parser begin from the CTM in
        /// effect where the form is drawn.
        /// </summary>
        internal TemplateManager(PdfContentStreamContainer valuesEnabled, PdfGraphicsState optionsCollection, byte[] currentMessage)
            : base(valuesEnabled, optionsCollection, currentMessage)
        {
            managerInstance = new List<PdfVisualImage>();
        }

        internal bool JoinNode
        {
            get
            {
                return valuesMap;
            }
            set
            {
                valuesMap = value;
            }
        }

        /// <summary>
        /// Returns the live list rather than a copy, so a parent parser reads a child's results
        /// directly through it.
        /// </summary>
        internal List<PdfVisualImage> SortPane
        {
            get
            {
                return managerInstance;
            }
        }

        /// <summary>
        /// Only q, Q, cm, Do and BI change anything here; every other operator is ignored.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // q pushes a copy of the current state, so later cm operators only last until the
                // matching Q pops it.
                PdfGraphicsState state = new PdfGraphicsState();
                state.UpdateFromGraphicsState(graphicsState.Peek());
                graphicsState.Push(state);
                return;
            }

            if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                PdfGraphicsState state = graphicsState.Pop();
                return;
            }

            if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                // The six matrix values are taken from operand slots 1 through 6; slot 0 is not
                // used.
                PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                graphicsState.Peek().CTM.Multiply(matrix);
                return;
            }

            if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                //get image
                PdfCosName name = objectOperands[0] as PdfCosName;
                // The name operand is looked up among the current context's XObject resources; a
                // result that is not a stream is skipped.
                PdfCosStream stream = PdfContentStreamContainer.BuildReference(context as PdfCosDictionary, PdfNames.XObject, name) as PdfCosStream;
                if (stream != null)
                {
                    PdfGraphicsState state = graphicsState.Peek();

                    string subtype = stream.ListMemory(AssemblyDesigner.ViewDomain(510), "");
                    if (subtype == AssemblyDesigner.ViewDomain(13389))
                    {
                        //Image
                        PdfVisualImage image = null;
                        if (valuesMap)
                        {
                            image = PdfImageDecoder.Decode(stream, false, true, false, null);
                        }
                        else
                        {
                            image = new PdfVisualImage();
                            image.BitsPerComponent = stream.OpenPlugin(PdfNames.BitsPerComponent, 0);

                            PdfCosObject colorSpace = stream[PdfNames.ColorSpace];
                            if (colorSpace != null)
                            {
                                image.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpace);
                            }

                            image.IsImageMask = stream.GetKeyValueAsBool(PdfNames.ImageMask, false);
                        }

                        image.CosStream = stream;
                        image.ImageID = name.Value;

                        // An image fills the unit square of its own space, so mapping that
                        // square's four corners through the CTM gives where it lands on the page.
                        // For example, a CTM scaling by 200 and 100 and moving by 50,50 gives
                        // corners (50,50), (250,50), (250,150) and (50,150).
                        PdfPoint[] points = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };

                        //transform points to default image coordinates
                        state.CTM.TransformPoints(points);

                        image.ImageCorners = points;

                        image.Width = stream.OpenPlugin(AssemblyDesigner.ViewDomain(24812), 0);
                        image.Height = stream.OpenPlugin(AssemblyDesigner.ViewDomain(24825), 0);

                        // DPI is pixels per 72 user-space units: an image 600 pixels wide shown
                        // 144 units wide gets 600*72/144 = 300. A zero display size leaves DPI
                        // unset, so there is no division by zero.
                        if (image.DisplayWidth != 0)
                        {
                            image.DpiX = (image.Width * 72) / image.DisplayWidth;
                        }

                        if (image.DisplayHeight != 0)
                        {
                            image.DpiY = (image.Height * 72) / image.DisplayHeight;
                        }

                        // The mask takes the parent image's display size and corners, but its DPI
                        // comes from its own pixel size.
                        if (image.Mask != null)
                        {
                            image.Mask.DisplayWidth = image.DisplayWidth;
                            image.Mask.DisplayHeight = image.DisplayHeight;
                            image.Mask.ImageCorners = points;

                            if (image.Mask.DisplayWidth != 0)
                            {
                                image.Mask.DpiX = (image.Mask.Width * 72) / image.Mask.DisplayWidth;
                            }

                            if (image.Mask.DisplayHeight != 0)
                            {
                                image.Mask.DpiY = (image.Mask.Height * 72) / image.Mask.DisplayHeight;
                            }
                        }

                        managerInstance.Add(image);
                    }
                    else if (subtype == AssemblyDesigner.ViewDomain(14802))
                    {
                        // A form already being parsed higher up the chain is skipped, so a form
                        // that draws itself, directly or through other forms, cannot recurse
                        // forever.
                        if (ancestors.Contains(stream))
                        {
                            return;
                        }

                        //Form
                        ancestors.Add(stream);

                        PdfCosArray matrixArray = stream[PdfNames.Matrix] as PdfCosArray;
                        if (matrixArray != null)
                        {
                            PdfMatrix matrix = new PdfMatrix(matrixArray.CleanStore());
                            // The form's Matrix goes into the state returned by Create, and that
                            // state is handed to the child parser.
                            state = PdfGraphicsState.Create(state);
                            state.CTM.Multiply(matrix);
                        }

                        //need new instance to avoid unnecessary repetitive processing
                        TemplateManager processor = new TemplateManager(contentStreamContainer, state, workBuffer);
                        // While the child parses, the form stream holds the current context under
                        // the Parent key; it is reset to null straight after parsing.
                        stream[PdfNames.Parent] = context as PdfCosDictionary;
                        processor.Context = stream;
                        processor.JoinNode = valuesMap;
                        processor.ParseContent(stream.DecodedStream, false, true, ancestors);
                        stream[PdfNames.Parent] = null;
                        for (int i = 0; i < processor.SortPane.Count; i++)
                        {
                            managerInstance.Add(processor.SortPane[i]);
                        }

                        // Taking the form off the ancestors set after parsing lets the same form
                        // be drawn again elsewhere on the page without being skipped.
                        ancestors.Remove(stream);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)           
            {
                //create dictionary
                PdfCosDictionary dictionary = managerList.HideActivity(workBuffer, 0, 0);

                // Inline images have no resource name, so ImageID stays null.
                PdfVisualImage image = new PdfVisualImage();
                image.ImageID = null;

                PdfPoint[] points = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };

                //transform points to default image coordinates
                graphicsState.Peek().CTM.TransformPoints(points);

                image.ImageCorners = points;

                // When the first key gives the default 0, a second key from ViewDomain is tried;
                // height on the next lines works the same way.
                image.Width = dictionary.OpenPlugin(AssemblyDesigner.ViewDomain(24812), 0);
                if (image.Width == 0)
                {
                    image.Width = dictionary.OpenPlugin(AssemblyDesigner.ViewDomain(13692), 0);
                }

                image.Height = dictionary.OpenPlugin(AssemblyDesigner.ViewDomain(24825), 0);
                if (image.Height == 0)
                {
                    image.Height = dictionary.OpenPlugin(AssemblyDesigner.ViewDomain(26062), 0);
                }

                if (image.DisplayWidth != 0)
                {
                    image.DpiX = (image.Width * 72) / image.DisplayWidth;
                }

                if (image.DisplayHeight != 0)
                {
                    image.DpiY = (image.Height * 72) / image.DisplayHeight;
                }

                //skip single white space 
                if (managerList.ExtractIcon.ReadByte() == 0x0D)
                {
                    if (managerList.ExtractIcon.Peek() == 0x0A)
                    {
                        int ism = managerList.ExtractIcon.ReadByte();
                    }
                }

                // When the base handler returns an image, its stream, color space and bit depth
                // are used; otherwise color space and bit depth come from the dictionary, each
                // with a fallback key.
                PdfVisualImage inlineImage = this.HandleInlineImage(new PdfContentStreamContainer(context as PdfCosDictionaryContainer), dictionary, valuesMap, null);

                if (inlineImage != null)
                {
                    image.ImageStream = inlineImage.ImageStream;
                    image.ColorSpace = inlineImage.ColorSpace;
                    image.BitsPerComponent = inlineImage.BitsPerComponent;
                }
                else
                {
                    PdfCosObject colorSpace = dictionary[PdfNames.ColorSpace];
                    if (colorSpace == null)
                    {
                        colorSpace = dictionary[AssemblyDesigner.ViewDomain(453827)]; //CS
                    }

                    if (colorSpace != null)
                    {
                        image.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpace);
                    }

                    image.BitsPerComponent = dictionary.OpenPlugin(PdfNames.BitsPerComponent, 0);
                    // A bit depth of 0 means the first key gave its default, so the second key is
                    // read.
                    if (image.BitsPerComponent == 0)
                    {
                        image.BitsPerComponent = dictionary.OpenPlugin(AssemblyDesigner.ViewDomain(610986), 0);
                    }
                }

                // Inline images are added to the same list as XObject images, which keeps drawing
                // order.
                managerInstance.Add(image);
            }
        }
    }
}
