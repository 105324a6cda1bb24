/*
 * Walks a content stream and records each image it paints as a PdfVisualImage with its four page
 * corners, pixel size and resolution. HandleOperator tracks the graphics-state stack for q, Q and
 * cm, so the current transformation is known when an image is drawn. Do on an image XObject and
 * inline BI images both add entries to the images list, which is read back through HideNetwork. Do
 * on a form XObject starts a nested BitmapTable on the form's stream with the current state,
 * shares the activeForms list with it, and appends its images afterward. RebuildVector must be set
 * before parsing to choose full decoding over dictionary-only metadata.
 */
namespace MivaFen.Wpf
{
    using System.Collections.Generic;
    using MivaFen.Content;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.Graphics.Operators;
    using MivaFen.Imaging;

    //Extracts visual images from PDF content streams.
    internal class BitmapTable : PdfContentParser
    {
        /// <summary>
        /// Starts from the base parser's own initial graphics state; the image list starts empty.
        /// </summary>
        internal BitmapTable(PdfContentStreamContainer psc, byte[] streamBytes)
            : base(psc, streamBytes)
        {
            images = new List<PdfVisualImage>();
        }

        /// <summary>
        /// Takes an initial graphics state, so a nested parse for a form XObject starts under the
        /// caller's current transformation.
        /// </summary>
        internal BitmapTable(PdfContentStreamContainer psc, PdfGraphicsState initial, byte[] streamBytes)
            : base(psc, initial, streamBytes)
        {
            images = new List<PdfVisualImage>();
        }

        /// <summary>
        /// When true, image XObjects are fully decoded through PdfImageDecoder and the flag is
        /// passed on to HandleInlineImage; when false, only dictionary entries are read.
        /// </summary>
        private bool fParseImageVectors = false;

        /// <summary>
        /// Copied into each nested form parser, so it must be set before ParseContent to reach
        /// every level.
        /// </summary>
        internal bool RebuildVector
        {
            get { return fParseImageVectors; }
            set { fParseImageVectors = value; }
        }

        /// <summary>
        /// Images in the order their painting operators were met; a form's images are inserted at
        /// the point where its Do occurred.
        /// </summary>
        private List<PdfVisualImage> images;

        //Form XObjects currently being parsed along the path from the page content to this parser.
        private List<PdfCosStream> activeForms = new List<PdfCosStream>();

        /// <summary>
        /// Returns the live list rather than a copy; a parent parser reads it after a nested parse
        /// to merge the results.
        /// </summary>
        internal List<PdfVisualImage> HideNetwork
        {
            get { return images; }
        }

        /// <summary>
        /// Compares by reference, so the same stream object reached again while still being parsed
        /// is detected; a distinct stream object with equal content is not.
        /// </summary>
        private bool IsActiveForm(PdfCosStream form)
        {
            foreach (PdfCosStream active in activeForms)
            {
                if (object.ReferenceEquals(active, form))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Only q, Q, cm, Do and BI have any effect here; all other operators are ignored.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // The new state is filled from the current top by UpdateFromGraphicsState and
                // pushed, so later cm changes act on the new top and a matching Q pops it,
                // bringing the earlier state back to the top.
                PdfGraphicsState newState = new PdfGraphicsState();
                newState.UpdateFromGraphicsState((PdfGraphicsState)(graphicsState.Peek()));

                //Push makes the passed PdfGraphicsState to become the current one.
                graphicsState.Push(newState);
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // An unbalanced Q with no matching q is ignored so the base state stays; the
                // popped value is not used.
                if (graphicsState.Count > 1)
                {
                    PdfGraphicsState discard = graphicsState.Pop();
                }
            }
            else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                //concatenate matrixes - each consecutive cm operator should do the following.
                PdfMatrix newCTM = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);

                // Multiply changes the top state's CTM in place, so the effect lasts until the Q
                // that pops this state.
                PdfGraphicsState gs = graphicsState.Peek();
                gs.CTM.Multiply(newCTM);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                PdfCosName name = objectOperands[0] as PdfCosName;
                // The name operand is resolved against the XObject resources of the current
                // context; when the lookup does not yield a stream, the operator is skipped.
                PdfCosStream xobject = PdfContentStreamContainer.RebuildBitmap(context as PdfCosDictionary, PdfNames.XObject, name) as PdfCosStream;
                if (xobject != null)
                {
                    PdfGraphicsState gs = graphicsState.Peek();
                    // The subtype read here picks one of the two branches below; an XObject whose
                    // subtype matches neither adds nothing.
                    string subtype = xobject.FreeOutline(ActivityToken.DeleteMenu(510), "");

                    if (subtype == ActivityToken.DeleteMenu(13389))
                    {                        
                        PdfVisualImage image = null;

                        // Full decoding runs only when RebuildVector is set; otherwise only bit
                        // depth, color space, mask flag and the stream itself are recorded.
                        if (fParseImageVectors)
                        {
                            image = PdfImageDecoder.Decode(xobject, false, true, false, null);
                        }
                        else
                        {
                            image = new PdfVisualImage();
                            // A missing BitsPerComponent gives 0, and a missing ColorSpace leaves
                            // ColorSpace unset.
                            image.BitsPerComponent = xobject.SelectRegistry(PdfNames.BitsPerComponent, 0);
                            PdfCosObject csobj = xobject[PdfNames.ColorSpace];
                            if (csobj != null)
                            {
                                image.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(csobj);
                            }

                            image.IsImageMask = xobject.GetKeyValueAsBool(PdfNames.ImageMask, false);
                            image.CosStream = xobject;
                        }

                        // The resource name becomes the image's ID; inline images get null
                        // instead.
                        image.ImageID = name.Value;

                        //0 and 1 are x and y coordinates of the original image.

                        //bottom left corner
                        PdfPoint[] p = new PdfPoint[4] 
                        { 
                            new PdfPoint(0d, 0d), 
                            new PdfPoint(1d, 0d),
                            new PdfPoint(1d, 1d),                          
                            new PdfPoint(0d, 1d) 
                        };

                        // Image space is the unit square, so transforming its corners in place by
                        // the CTM gives the placement; with a CTM of [200 0 0 100 50 50] the
                        // corners become (50,50), (250,50), (250,150) and (50,150).
                        gs.CTM.TransformPoints(p);
                        image.ImageCorners = p;

                        // Pixel counts come from the stream dictionary and are 0 when absent.
                        image.Width = xobject.SelectRegistry(ActivityToken.DeleteMenu(24403), 0);
                        image.Height = xobject.SelectRegistry(ActivityToken.DeleteMenu(24416), 0);

                        // Resolution is pixels per inch with the display size in 1/72-inch units:
                        // 300 pixels shown across 144 units gives 300*72/144 = 150. A zero display
                        // size leaves the DPI unset and avoids dividing by zero.
                        if (image.DisplayWidth != 0.0)
                        {
                            image.DpiX = (image.Width * 72) / image.DisplayWidth;
                        }

                        if (image.DisplayHeight != 0.0)
                        {
                            image.DpiY = (image.Height * 72) / image.DisplayHeight;
                        }

                        // The mask takes the display size of the image it belongs to, then gets
                        // its own resolution from its own pixel counts.
                        if (image.Mask != null)
                        {
                            image.Mask.DisplayWidth = image.DisplayWidth;
                            image.Mask.DisplayHeight = image.DisplayHeight;
                            image.ImageCorners = p;

                            if (image.Mask.DisplayWidth != 0.0)
                            {
                                image.Mask.DpiX = (image.Mask.Width * 72) / image.Mask.DisplayWidth;
                            }

                            if (image.Mask.DisplayHeight != 0.0)
                            {
                                image.Mask.DpiY = (image.Mask.Height * 72) / image.Mask.DisplayHeight;
                            }
                        }

                        images.Add(image);
                    }
                    else if (subtype == ActivityToken.DeleteMenu(14486) && !IsActiveForm(xobject))
                    {
                        PdfCosArray matrix = xobject[PdfNames.Matrix] as PdfCosArray;

                        if (matrix != null)
                        {
                            //per 8.10.1 of Acrobat 7.0 Adobe PDF32000_2008
                            //The matrix given in the xobject is concatenated with the current one.
                            PdfMatrix m = new PdfMatrix(matrix.CloseXmlFile());
                            
                            // The form matrix is applied to the state returned by Create rather
                            // than to gs itself.
                            gs = PdfGraphicsState.Create(gs);
                            gs.CTM.Multiply(m);
                        }

                        //copy everything and run BitmapTable on a form               
                        BitmapTable extr = new BitmapTable(contentStreamContainer, gs, workBuffer);
                        // The form's Parent entry points at the current context while the nested
                        // parse runs and is cleared after it.
                        xobject[PdfNames.Parent] = context as PdfCosDictionary;
                        extr.Context = xobject;
                        extr.RebuildVector = fParseImageVectors;
                        // The same list object is handed to the child, so forms it opens are
                        // visible at deeper levels; the finally removes this form again even if
                        // parsing throws, which keeps the path right for later Do operators.
                        activeForms.Add(xobject);
                        extr.activeForms = activeForms;
                        try
                        {
                            extr.ParseContent(xobject.DecodedStream, false, true);
                        }
                        finally
                        {
                            activeForms.RemoveAt(activeForms.Count - 1);
                        }
                        xobject[PdfNames.Parent] = null;
                        // The nested parser's images are appended after everything this parser
                        // found before the Do.
                        for (int j = 0; j < extr.HideNetwork.Count; j++)
                        {
                            images.Add(extr.HideNetwork[j]);
                        }
                    }
                }
            }
            else if(op == PdfContentStreamOperatorType.BeginImage)
            {                
                // BI: the inline image dictionary is read from workBuffer through
                // keywordsInstance.
                PdfCosDictionary imageDictionary = this.keywordsInstance.DetachTeltanex(this.workBuffer, 0, 0);
                PdfVisualImage image = new PdfVisualImage();
                // A null ID tells inline images apart from named XObject images.
                image.ImageID = null;
                
                PdfPoint[] p = new PdfPoint[4] 
                { 
                    new PdfPoint(0d, 0d), 
                    new PdfPoint(1d, 0d),
                    new PdfPoint(1d, 1d),
                    new PdfPoint(0d, 1d)
                };

                this.graphicsState.Peek().CTM.TransformPoints(p);

                image.ImageCorners = p;

                //That the constants are strings seem wierd, but the reason is that more entries
                //correspond to the same object. For instance an image and a mask image both have
                //the width and the height, but one has the values W and H and another has 
                //Width and Height.
                image.Width = imageDictionary.SelectRegistry(ActivityToken.DeleteMenu(24403), 0);
                // A 0 from the first key means it is absent, and the second key is tried instead;
                // height follows the same pattern.
                if (image.Width == 0)
                {
                    image.Width = imageDictionary.SelectRegistry(ActivityToken.DeleteMenu(13692), 0);
                }

                image.Height = imageDictionary.SelectRegistry(ActivityToken.DeleteMenu(24416), 0);
                if (image.Height == 0)
                {
                    image.Height = imageDictionary.SelectRegistry(ActivityToken.DeleteMenu(25653), 0);
                }

                if (image.DisplayWidth != 0.0)
                {
                    image.DpiX = (image.Width * 72) / image.DisplayWidth;
                }

                if (image.DisplayHeight != 0.0)
                {
                    image.DpiY = (image.Height * 72) / image.DisplayHeight;
                }

                // One byte after the dictionary is consumed, and when it is CR (13) followed by LF
                // (10), the LF is consumed too, so the image data starts right after a single
                // whitespace byte or a CRLF pair.
                int s = this.keywordsInstance.SaveQueue.ReadByte();
                if (s == 13)
                {
                    if (this.keywordsInstance.SaveQueue.Peek() == 10)
                    {
                        int lineFeed = this.keywordsInstance.SaveQueue.ReadByte();
                    }
                }

                // When HandleInlineImage returns an image, its stream, color space and bit depth
                // are taken; otherwise only dictionary values are kept and ImageStream stays
                // unset.
                PdfVisualImage im = this.HandleInlineImage(new PdfContentStreamContainer(context as PdfCosDictionaryContainer), imageDictionary, fParseImageVectors, null);

                if (im != null)
                {
                    image.ImageStream = im.ImageStream;
                    image.ColorSpace = im.ColorSpace;
                    image.BitsPerComponent = im.BitsPerComponent;
                }
                else
                {
                    // Color space and bit depth each try a first key and fall back to a second key
                    // when the first gives nothing.
                    PdfCosObject colorSpace = imageDictionary[PdfNames.ColorSpace];
                    if (colorSpace == null)
                    {
                        colorSpace = imageDictionary[ActivityToken.DeleteMenu(453003)];
                    }

                    if (colorSpace != null)
                    {
                        image.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpace);
                    }

                    image.BitsPerComponent = imageDictionary.SelectRegistry(PdfNames.BitsPerComponent, 0);

                    if (image.BitsPerComponent == 0)
                    {
                        image.BitsPerComponent = imageDictionary.SelectRegistry(ActivityToken.DeleteMenu(610175), 0);
                    }
                }

                // The image is added whether or not its data could be read.
                images.Add(image);
            }
        }
    }
}
