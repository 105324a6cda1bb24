/*
 * Rewrites content so that every colour it sets is expressed in DeviceRGB. Each operator passes
 * through TransformOperator, which keeps stacks of the stroke and fill colour spaces that the
 * input selects, one entry per graphics-state level. It converts colour values from those tracked
 * spaces into RGB components and swaps colour space operators for DeviceRGB ones. Inline images
 * and image XObjects in non-gray spaces go through ConvertImageToRgb. That method relabels the
 * colour space, rewrites an indexed palette, or decodes the samples and rebuilds them as 8-bit RGB
 * in TransformColorSpaceToRgb. Colour spaces resolved from resources are cached per content
 * container.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Imaging;
using MivaFen.NetCore;

namespace MivaFen.Transforms
{
    /// <summary>
    /// Provides functionality to convert page to rgb color space
    /// </summary>
    public class PdfConvertToRgbTransform : PdfPageTransform
    {
        /// <summary>
        /// Colour spaces the input stream has selected for stroking, one entry per open q level,
        /// with the last entry current. It starts with one gray entry, the PDF default, and Q never
        /// removes that base entry, so the last element always exists.
        /// </summary>
        private List<PdfColorSpace> strokeColorSpaceStack;
        /// <summary>
        /// Same as the stroke stack, for fill colours, and kept in step with it by q and Q.
        /// </summary>
        private List<PdfColorSpace> fillColorSpaceStack;
        /// <summary>
        /// Resolved colour spaces keyed first by content container and then by name, because the
        /// same resource name can map to different spaces in a page, a form or a pattern.
        /// </summary>
        private Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>> colorSpaces;
        
        /// <summary>
        /// Cleared after the first operator this instance handles, so the RGB prelude is emitted
        /// once and not again when nested forms or patterns are transformed by the same instance.
        /// </summary>
        private bool isFirst;

        /// <summary>
        /// Initializes new instance of the PdfConvertToRgbTransform class
        /// </summary>
        public PdfConvertToRgbTransform()
        {
            strokeColorSpaceStack = new List<PdfColorSpace>();
            strokeColorSpaceStack.Add(new PdfGrayColorSpace());

            fillColorSpaceStack = new List<PdfColorSpace>();
            fillColorSpaceStack.Add(new PdfGrayColorSpace());
            
            colorSpaces = new Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>>();
            isFirst = true;
        }

        /// <summary>
        /// Adds exactly one operator to output for each input, either the input itself or a
        /// replacement, after a four-operator prelude on the first call. The stacks follow what the
        /// input stream selects, while everything written uses DeviceRGB; that is why later colour
        /// values are converted from the tracked space rather than the output one.
        /// </summary>
        protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
        {
            //
            // init
            //
            if (isFirst == true)
            {
                // Prelude: DeviceRGB for stroke and fill with both colours set to 0, 0, 0 from the
                // zeroed arrays, so the output is in RGB before the input sets any colour; the
                // tracked stacks stay gray to match the input's default state.
                var newStrokeCS = new PdfSetStrokeColorSpaceOperator(PdfNames.DeviceRGB);
                output.Add(newStrokeCS);

                var newStrokeColor = new PdfSetStrokeColorOperator(new double[3]);
                output.Add(newStrokeColor);

                var newFillCS = new PdfSetFillColorSpaceOperator(PdfNames.DeviceRGB);
                output.Add(newFillCS);

                var newFillColor = new PdfSetFillColorOperator(new double[3]);
                output.Add(newFillColor);

                isFirst = false;
            }

            if (input.Type == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // q copies the current space onto a new top entry, so a cs, g or k inside the
                // saved state changes only that copy and Q brings back the outer one.
                strokeColorSpaceStack.Add(strokeColorSpaceStack[strokeColorSpaceStack.Count - 1]);
                fillColorSpaceStack.Add(fillColorSpaceStack[fillColorSpaceStack.Count - 1]);
            }
            else if (input.Type == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // An unbalanced Q is ignored once only the base entry remains.
                if (strokeColorSpaceStack.Count > 1)
                {
                    strokeColorSpaceStack.RemoveAt(strokeColorSpaceStack.Count - 1);
                }
                if (fillColorSpaceStack.Count > 1)
                {
                    fillColorSpaceStack.RemoveAt(fillColorSpaceStack.Count - 1);
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace || input.Type == PdfContentStreamOperatorType.SetFillColorSpace)
            {                
                PdfColorSpace colorSpace = null;
                PdfCosName colorSpaceId = null;
                
                var strokeCSOp = input as PdfSetStrokeColorSpaceOperator;
                if (strokeCSOp != null)
                {
                    colorSpaceId = strokeCSOp.ColorSpaceID;
                }
                else
                {
                    colorSpaceId = (input as PdfSetFillColorSpaceOperator).ColorSpaceID;
                }

                //
                // get color space:
                // 
                // if exists in dict
                //    ==> get existing 
                // else if device 
                //    ==> create 
                // else 
                //    ==> create from resources
                if(colorSpaces.ContainsKey(Context) == false)
                {
                    colorSpaces[Context] = new Dictionary<PdfCosName, PdfColorSpace>();
                }
                Dictionary<PdfCosName, PdfColorSpace> cSpaces = colorSpaces[Context];

                // A name already resolved in this container reuses the cached instance, so an
                // indexed space is not created and initialised again.
                if (cSpaces.ContainsKey(colorSpaceId) == true)
                {
                    colorSpace = cSpaces[colorSpaceId];
                }
                else if (colorSpaceId.Value == "/DeviceRGB" || colorSpaceId.Value == "/DeviceCMYK" || colorSpaceId.Value == "/DeviceGray" || colorSpaceId.Value == "/Pattern")
                {
                    // Device colour space names and the bare Pattern space need no resource lookup.
                    colorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpaceId);
                }
                else
                {                    
                    // Other names are looked up in the container's ColorSpace resources. If the
                    // resources, that dictionary or the entry is missing, colorSpace stays null:
                    // the operator is passed on unchanged and the tracked space is left as it was.
                    var resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
                    if (resources != null)
                    {
                        var colorSpacesDict = resources[PdfNames.ColorSpace] as PdfCosDictionary;
                        if (colorSpacesDict != null)
                        {
                            var csObject = colorSpacesDict[colorSpaceId];
                            if (csObject != null)
                            {
                                colorSpace = PdfColorSpace.CreateFromCosColorSpace(csObject);
                            }
                        }
                    }
                }

                
                if (colorSpace != null)
                {
                    // init indexed color space
                    if (colorSpace.Type == PdfColorSpaceType.Indexed)
                    {
                        colorSpace.Init();
                    }

                    if (input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace)
                    {
                        strokeColorSpaceStack[strokeColorSpaceStack.Count - 1] = colorSpace;
                        
                        // A Pattern space keeps its original cs operator so a following scn can
                        // still name its pattern; every other space is written as DeviceRGB while
                        // the stack keeps the real space for converting later values.
                        if (colorSpace.Type != PdfColorSpaceType.Pattern)
                        {
                            input = new PdfSetStrokeColorSpaceOperator(PdfNames.DeviceRGB);
                        }
                    }
                    else
                    {
                        fillColorSpaceStack[fillColorSpaceStack.Count - 1] = colorSpace;                        
                        
                        if (colorSpace.Type != PdfColorSpaceType.Pattern)
                        {
                            input = new PdfSetFillColorSpaceOperator(PdfNames.DeviceRGB);
                        }
                    }

                    // Only resolved spaces are cached; a name that failed to resolve is looked up
                    // again on its next use.
                    cSpaces[colorSpaceId] = colorSpace;
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetStrokeColor)
            {
                // sc values are converted unless the tracked space is already RGB. ConvertToRgb
                // writes bytes into workBuffer, which are scaled back to 0..1; for example bytes
                // 255, 128, 0 become 1.0, about 0.502 and 0.0.
                if (strokeColorSpaceStack[strokeColorSpaceStack.Count - 1].Type != PdfColorSpaceType.Rgb)
                {

                    var strokeColorOp = input as PdfSetStrokeColorOperator;
                    strokeColorSpaceStack[strokeColorSpaceStack.Count - 1].ConvertToRgb(strokeColorOp.ColorComponents, 0, workBuffer, 0);

                    var colorComps = new double[3];
                    for (int i = 0; i < 3; i++)
                    {
                        colorComps[i] = workBuffer[i] / 255d;
                    }

                    input = new PdfSetStrokeColorOperator(colorComps);
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetFillColor)
            {
                if (fillColorSpaceStack[fillColorSpaceStack.Count - 1].Type != PdfColorSpaceType.Rgb)
                {
                    var fillColorOp = input as PdfSetFillColorOperator;
                    fillColorSpaceStack[fillColorSpaceStack.Count - 1].ConvertToRgb(fillColorOp.ColorComponents, 0, workBuffer, 0);

                    var colorComps = new double[3];
                    for (int i = 0; i < 3; i++)
                    {
                        colorComps[i] = workBuffer[i] / 255d;
                    }

                    input = new PdfSetFillColorOperator(colorComps);
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                // scn in a space that is neither RGB nor Pattern becomes a plain sc with three RGB
                // values. RGB and pattern scn operators are kept, and since the same instance
                // stays in the output, ProcessOperator can still descend into the named pattern.
                if (strokeColorSpaceStack[strokeColorSpaceStack.Count - 1].Type != PdfColorSpaceType.Rgb)
                {
                    if (strokeColorSpaceStack[strokeColorSpaceStack.Count - 1].Type != PdfColorSpaceType.Pattern)
                    {
                        var strokeColorNOp = input as PdfSetStrokeColorNOperator;
                        strokeColorSpaceStack[strokeColorSpaceStack.Count - 1].ConvertToRgb(strokeColorNOp.ColorComponents, 0, workBuffer, 0);

                        var colorComps = new double[3];
                        for (int i = 0; i < 3; i++)
                        {
                            colorComps[i] = workBuffer[i] / 255d;
                        }

                        input = new PdfSetStrokeColorOperator(colorComps);
                    }
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetFillColorN)
            {
                // Same as the stroke case with the two checks in the opposite order; RGB and
                // pattern values pass through either way.
                if (fillColorSpaceStack[fillColorSpaceStack.Count - 1].Type != PdfColorSpaceType.Pattern)
                {
                    if (fillColorSpaceStack[fillColorSpaceStack.Count - 1].Type != PdfColorSpaceType.Rgb)
                    {
                        var fillColorNOp = input as PdfSetFillColorNOperator;
                        fillColorSpaceStack[fillColorSpaceStack.Count - 1].ConvertToRgb(fillColorNOp.ColorComponents, 0, workBuffer, 0);

                        var colorComps = new double[3];
                        for (int i = 0; i < 3; i++)
                        {
                            colorComps[i] = workBuffer[i] / 255d;
                        }

                        input = new PdfSetFillColorOperator(colorComps);
                    }
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetGrayStroke)
            {
                var grayStroke = input as PdfSetGrayStrokeOperator;
                // A shorthand colour operator also sets its device space, so later generic colour
                // operators are converted from that space.
                strokeColorSpaceStack[strokeColorSpaceStack.Count - 1] = new PdfGrayColorSpace();
                // Gray becomes rg with three equal components; 0.5 g turns into 0.5 0.5 0.5 rg.
                input = new PdfSetRgbStrokeOperator(grayStroke.G, grayStroke.G, grayStroke.G);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetGrayFill)
            {
                var grayFill = input as PdfSetGrayFillOperator;
                fillColorSpaceStack[fillColorSpaceStack.Count - 1] = new PdfGrayColorSpace();
                input = new PdfSetRgbFillOperator(grayFill.G, grayFill.G, grayFill.G);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetCmykStroke)
            {
                var cmykStroke = input as PdfSetCmykStrokeOperator;
                // k records CMYK as the tracked space, and its four values are converted through a
                // fresh CMYK space into rg, using the same byte-to-unit scaling as sc.
                strokeColorSpaceStack[strokeColorSpaceStack.Count - 1] = new PdfCmykColorSpace();

                var component = new double[] { cmykStroke.C, cmykStroke.M, cmykStroke.Y, cmykStroke.K };
                new PdfCmykColorSpace().ConvertToRgb(component, 0, workBuffer, 0);

                var colorComps = new double[3];
                for (int i = 0; i < 3; i++)
                {
                    colorComps[i] = workBuffer[i] / 255d;
                }

                input = new PdfSetRgbStrokeOperator(colorComps[0], colorComps[1], colorComps[2]);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetCmykFill)
            {
                var cmykFill = input as PdfSetCmykFillOperator;
                // Fill counterpart of the k case above.
                fillColorSpaceStack[fillColorSpaceStack.Count - 1] = new PdfCmykColorSpace();

                var component = new double[] { cmykFill.C, cmykFill.M, cmykFill.Y, cmykFill.K };
                new PdfCmykColorSpace().ConvertToRgb(component, 0, workBuffer, 0);

                var colorComps = new double[3];
                for (int i = 0; i < 3; i++)
                {
                    colorComps[i] = workBuffer[i] / 255d;
                }

                input = new PdfSetRgbFillOperator(colorComps[0], colorComps[1], colorComps[2]);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetRgbStroke)
            {
                // rg needs no conversion, but recording RGB as the tracked space stops later sc or
                // scn values from being converted again.
                strokeColorSpaceStack[strokeColorSpaceStack.Count - 1] = new PdfRgbColorSpace();
            }
            else if (input.Type == PdfContentStreamOperatorType.SetRgbFill)
            {
                fillColorSpaceStack[fillColorSpaceStack.Count - 1] = new PdfRgbColorSpace();
            }
            else if (input.Type == PdfContentStreamOperatorType.BeginImageData)
            {               
                // Inline image data is wrapped in a temporary stream built from the inline
                // dictionary's objects, so ConvertImageToRgb can treat it like an XObject. The
                // converted data, colour space, bit depth and filter are then copied back into the
                // inline operator. Gray images, images whose space does not resolve and images
                // without data stay as they are.
                var imagedataOp = input as PdfBeginImageDataOperator;
                var colorSpaceResource = PdfColorSpace.CreateFromCosColorSpace(imagedataOp.ImageDictionary[PdfNames.ColorSpace]);
                if (colorSpaceResource != null)
                {
                    if (colorSpaceResource.Type != PdfColorSpaceType.Gray && imagedataOp.ImageData != null)
                    {
                        PdfCosStream newImage = new PdfCosStream(imagedataOp.ImageDictionary.Objects);
                        newImage.InternalStream = new PdfBlockStream();
                        newImage.InternalStream.Write(imagedataOp.ImageData, 0, imagedataOp.ImageData.Length);

                        PdfCosStream rgbImage = ConvertImageToRgb(newImage, colorSpaceResource, false);
                        imagedataOp.ImageData = (rgbImage.DecodedStream as PdfBlockStream).ToArray();
                        // For CalGray, CalRgb and indexed spaces ConvertImageToRgb returns the
                        // temporary stream itself, so these entries carry back its relabelled
                        // colour space.
                        imagedataOp.ImageDictionary[PdfNames.ColorSpace] = rgbImage[PdfNames.ColorSpace];
                        imagedataOp.ImageDictionary[PdfNames.BitsPerComponent] = rgbImage[PdfNames.BitsPerComponent];
                        imagedataOp.ImageDictionary[PdfNames.Filter] = rgbImage[PdfNames.Filter];
                    }
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.DisplayXObject)
            {
                // Only image XObjects are handled here; form XObjects are entered by
                // ProcessOperator. A converted image replaces its entry in this container's
                // XObject resources, so a later Do of the same name finds a DeviceRGB image and
                // skips it.
                var dispXObj = input as PdfDisplayImageXObjectOperator;
                if (dispXObj != null)
                {
                    var resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
                    if (resources != null)
                    {
                        var xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
                        if (xObjects != null)
                        {
                            var imgXObj = xObjects[dispXObj.ImageID] as PdfCosStream;
                            if (imgXObj != null)
                            {
                                var colorSpaceResource = PdfColorSpace.CreateFromCosColorSpace(imgXObj[PdfNames.ColorSpace]);
                                if (colorSpaceResource != null)
                                {
                                    if (colorSpaceResource.Type != PdfColorSpaceType.Gray)
                                    {
                                        if (colorSpaceResource.Type != PdfColorSpaceType.Rgb)
                                        {
                                            var rgbImage = ConvertImageToRgb(imgXObj, colorSpaceResource, false);
                                            xObjects[dispXObj.ImageID] = rgbImage;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            output.Add(input);
        }

        protected override void CleanUp()
        {
            var resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
        }

        /// <summary>
        /// CalGray and CalRgb images are only relabelled as DeviceGray or DeviceRGB, with their
        /// samples untouched. Indexed images keep their index samples while the palette is
        /// rewritten. In these cases the same, now modified, stream is returned. Any other space is
        /// decoded and rebuilt as a new 8-bit RGB stream.
        /// </summary>
        private PdfCosStream ConvertImageToRgb(PdfCosStream imageXObject, PdfColorSpace colorSpaceResource, bool useCompression)
        {            
                if (colorSpaceResource.Type == PdfColorSpaceType.CalGray)
                {
                    imageXObject[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                }
                else if (colorSpaceResource.Type == PdfColorSpaceType.CalRgb)
                {
                    imageXObject[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                }
                else if (colorSpaceResource.Type == PdfColorSpaceType.Indexed)
                {
                    var indexedCs = colorSpaceResource as PdfIndexedColorSpace;
                    // An indexed image over a gray or RGB base is left as it is. For any other
                    // base, Init runs before RgbColorTable is read; that table then becomes the
                    // colour table and the base becomes DeviceRGB, so each index refers to an RGB
                    // entry.
                    if (indexedCs.BaseColorSpace.Type != PdfColorSpaceType.Gray)
                    {
                        if (indexedCs.BaseColorSpace.Type != PdfColorSpaceType.Rgb)
                        {
                            indexedCs.Init();
                            var oldClrs = indexedCs.RgbColorTable;
                            indexedCs.BaseColorSpace = new PdfRgbColorSpace();
                            indexedCs.ColorTable = oldClrs;
                        }
                    }
                }
                else
                {
                    // The samples are decoded without any mask, and the rebuilt stream gets only
                    // the entries set below, so mask entries do not carry over.
                    var image = PdfImageDecoder.DecodeWithoutMask(imageXObject);

                    imageXObject = TransformColorSpaceToRgb(image, useCompression);
                }
                

            return imageXObject;
        }

        /// <summary>
        /// Transforms colorspace of an image to RGB colorspace
        /// </summary>
        /// <param name="image">Image to transform</param>
        /// <param name="useCompression">Indicates whether to use the flate filter to compress image data</param>
        /// <returns>An RGB image</returns>
        private PdfCosStream TransformColorSpaceToRgb(PdfVisualImage image, bool useCompression)
        {
            // Output is three 8-bit RGB bytes per pixel, written in pixel order.
            var ms = new PdfBlockStream();
            var components = image.ColorSpace.ColorComponentCount;
            // 8-bit samples are read pixel by pixel; other depths are unpacked row by row, each
            // row starting on a byte boundary.
            if (image.BitsPerComponent == 8)
            {
                var imgComps = new double[components];
                // Each pixel is read as one byte per component into workBuffer, scaled to 0..1,
                // and converted; ConvertToRgb then overwrites the start of the same buffer with
                // the RGB bytes. The loop ends at the first short read, dropping a trailing
                // partial pixel.
                while (image.ImageStream.Read(workBuffer, 0, components) == components)
                {
                    for (int i = 0; i < components; i++)
                    {
                        imgComps[i] = workBuffer[i] / 255d;
                    }

                    image.ColorSpace.ConvertToRgb(imgComps, 0, workBuffer, 0);
                    ms.Write(workBuffer, 0, 3);
                }
            }
            else
            {
                var bitsPerComponent = image.BitsPerComponent;
                // Largest sample value: 1 for 1-bit, 15 for 4-bit, 65535 for 16-bit.
                var maxValue = (1 << bitsPerComponent) - 1;
                // Row length rounds up to whole bytes: a 3-pixel CMYK row at 4 bits holds 48 bits,
                // so 6 bytes, while 5 gray pixels at 1 bit take 1 byte.
                var row = new byte[(image.Width * components * bitsPerComponent + 7) / 8];
                var imgComps = new double[components];
                for (int y = 0; y < image.Height; y++)
                {
                    int filled = 0, bytesRead;
                    // Read may return less than asked, so a row is filled in a loop; a row that
                    // cannot be completed ends the image, and only the full rows are converted.
                    while (filled < row.Length && (bytesRead = image.ImageStream.Read(row, filled, row.Length - filled)) > 0)
                    {
                        filled += bytesRead;
                    }
                    if (filled < row.Length)
                    {
                        break;
                    }
                    // bitPosition restarts with each row, so the padding bits at a row's end are
                    // never read as samples.
                    int bitPosition = 0;
                    for (int x = 0; x < image.Width; x++)
                    {
                        for (int i = 0; i < components; i++, bitPosition += bitsPerComponent)
                        {
                            // 16-bit samples are two big-endian bytes; smaller depths are shifted
                            // down within one byte. At 4 bits, bitPosition 0 shifts right by 4 for
                            // the high nibble and bitPosition 4 shifts by 0 for the low nibble,
                            // each masked with 15.
                            int sample = bitsPerComponent == 16
                                ? (row[bitPosition >> 3] << 8) | row[(bitPosition >> 3) + 1]
                                : (row[bitPosition >> 3] >> (8 - bitsPerComponent - (bitPosition & 7))) & maxValue;
                            imgComps[i] = sample / (double)maxValue;
                        }
                        image.ColorSpace.ConvertToRgb(imgComps, 0, workBuffer, 0);
                        ms.Write(workBuffer, 0, 3);
                    }
                }
            }

            // Rewinds the buffer so the new stream's data is read from its start.
            ms.Position = 0;
            var imgXObject = new PdfCosStream();

            imgXObject[PdfNames.Type] = PdfNames.XObject;
            imgXObject[PdfNames.Subtype] = PdfNames.Image;
            imgXObject[PdfNames.Width] = new PdfCosNumber(image.Width);
            imgXObject[PdfNames.Height] = new PdfCosNumber(image.Height);
            imgXObject[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
            // Samples were written as bytes, so the depth is 8 whatever the source depth was.
            imgXObject[PdfNames.BitsPerComponent] = new PdfCosNumber(8);

            // Both calls in this class pass false, so converted images are stored uncompressed
            // with no Filter entry.
            if (useCompression == false)
            {
                imgXObject.InternalStream = ms;
            }
            else
            {
                imgXObject[PdfNames.Filter] = PdfNames.FlateDecode;
                imgXObject.InternalStream = StreamFilters.FlateEncode(ms);
            }

            return imgXObject;
        }
    }
}
