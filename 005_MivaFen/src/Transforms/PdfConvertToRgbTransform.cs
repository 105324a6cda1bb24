/*
 * Rewrites a content stream one operator at a time, as the base PdfPageTransform passes each to
 * TransformOperator, so that colours and images end up in DeviceRGB. Two lists act as stroke and
 * fill stacks that record which colour space each colour operator was written for. Save and
 * restore operators push and pop these stacks, and colour-space operators replace the top entry
 * before they are rewritten to DeviceRGB. Colour-value operators are converted from the top entry
 * to three components in 0..1. Named colour spaces are cached per content-stream container, and
 * images are rebuilt through ConvertImageToRgb and CreateRgbImage.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics.Operators;
using MivaFen.Core;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Imaging;
using MivaFen.Content;
using MivaFen.Core.Cos;
using CosName = MivaFen.Core.PdfNames;

namespace MivaFen.Transforms
{
    /// <summary>
    /// The stacks, the cache and the first-operator flag live on the instance, so they carry over
    /// into nested form and pattern passes run by the same transform.
    /// </summary>
    public class PdfConvertToRgbTransform : PdfPageTransform
    {
        /// <summary>
        /// Stack of source colour spaces for stroking, one entry per open graphics-state level,
        /// with the top as the last element. It starts with DeviceGray and is never popped below
        /// one entry.
        /// </summary>
        private List<PdfColorSpace> strokeColorSpaces;

        /// <summary>
        /// Fill counterpart of strokeColorSpaces, pushed and popped in step with it.
        /// </summary>
        private List<PdfColorSpace> fillColorSpaces;

        /// <summary>
        /// Resolved colour spaces per container, keyed by the name used in colour-space operators.
        /// Device and Pattern names are stored here too after their first use.
        /// </summary>
        private Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>> colorSpaceCache;

        /// <summary>
        /// True until the first operator is handled. Only this class can set the field and it never
        /// sets it back, so the RGB preamble is emitted once per instance.
        /// </summary>
        private bool initializeRgbColors;

        public PdfConvertToRgbTransform()
        {
            strokeColorSpaces = new List<PdfColorSpace>();
            strokeColorSpaces.Add(PdfGrayColorSpace.Instance);

            fillColorSpaces = new List<PdfColorSpace>();
            fillColorSpaces.Add(PdfGrayColorSpace.Instance);

            colorSpaceCache = new Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>>();
            initializeRgbColors = true;
        }

        protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
        {
            // initialize rgb for existing stream
            if (initializeRgbColors)
            {
                // Ahead of the first input operator, emit DeviceRGB plus black for both stroke and
                // fill, so that later three-component colour values match the current colour
                // space.
                PdfSetStrokeColorSpaceOperator setRgbStrokeColorSpace = new PdfSetStrokeColorSpaceOperator(PdfNames.DeviceRGB);
                output.Add(setRgbStrokeColorSpace);
                PdfSetStrokeColorOperator setRgbStrokeColor = new PdfSetStrokeColorOperator(new double[] { 0, 0, 0 });
                output.Add(setRgbStrokeColor);

                PdfSetFillColorSpaceOperator setRgbFillColorSpace = new PdfSetFillColorSpaceOperator(PdfNames.DeviceRGB);
                output.Add(setRgbFillColorSpace);
                PdfSetFillColorOperator setRgbFillColor = new PdfSetFillColorOperator(new double[] { 0, 0, 0 });
                output.Add(setRgbFillColor);

                initializeRgbColors = false;
            }

            // A save duplicates the top of both stacks, so a colour-space change inside the saved
            // level is undone by the matching restore.
            if (input.Type == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                strokeColorSpaces.Add(strokeColorSpaces[strokeColorSpaces.Count - 1]);
                fillColorSpaces.Add(fillColorSpaces[fillColorSpaces.Count - 1]);
            }
            else if (input.Type == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // An unbalanced restore leaves the last entry in place; an empty list would make
                // every later [Count - 1] index throw.
                if (strokeColorSpaces.Count > 1)
                {
                    strokeColorSpaces.RemoveAt(strokeColorSpaces.Count - 1);
                }
                if (fillColorSpaces.Count > 1)
                {
                    fillColorSpaces.RemoveAt(fillColorSpaces.Count - 1);
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace || input.Type == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                PdfColorSpace colorSpace = null;
                PdfCosName colorSpaceName = null;

                // The operator is either the stroke or the fill colour-space type, so when the
                // stroke cast fails the fill cast is used.
                PdfSetStrokeColorSpaceOperator setStrokeColorSpaceOp = input as PdfSetStrokeColorSpaceOperator;

                if (setStrokeColorSpaceOp != null)
                {
                    colorSpaceName = setStrokeColorSpaceOp.ColorSpaceID;
                }
                else
                {
                    PdfSetFillColorSpaceOperator setFillColorSpaceOp = input as PdfSetFillColorSpaceOperator;
                    colorSpaceName = setFillColorSpaceOp.ColorSpaceID;
                }
                // The cache is split by Context because the same name can refer to different
                // definitions in different containers' resources.
                if (!colorSpaceCache.ContainsKey(Context))
                {
                    colorSpaceCache[Context] = new Dictionary<PdfCosName, PdfColorSpace>();
                }
                Dictionary<PdfCosName, PdfColorSpace> currentResourceContext = colorSpaceCache[Context];

                if (currentResourceContext.ContainsKey(colorSpaceName))
                {
                    colorSpace = currentResourceContext[colorSpaceName];
                }
                else if (colorSpaceName.Value == CosName.DeviceGray.Value || colorSpaceName.Value == CosName.DeviceRGB.Value ||
                    colorSpaceName.Value == CosName.DeviceCMYK.Value || colorSpaceName.Value == CosName.Pattern.Value)
                {
                    colorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpaceName);
                }
                else
                {
                    // Other names are looked up in the container's Resources ColorSpace
                    // dictionary. If any step is missing, colorSpace stays null and the operator
                    // passes through unchanged, with the stacks untouched.
                    PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
                    if (resources != null)
                    {
                        PdfCosDictionary colorSpaceRes = resources[PdfNames.ColorSpace] as PdfCosDictionary;

                        if (colorSpaceRes != null)
                        {
                            PdfCosObject colorSpaceDefinition = colorSpaceRes[colorSpaceName];
                            if (colorSpaceDefinition != null)
                            {
                                colorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpaceDefinition);
                            }
                        }
                    }
                }
                if (colorSpace != null)
                {
                    // Indexed spaces get Init before they are placed on the stack and in the
                    // cache.
                    if (colorSpace.Type == PdfColorSpaceType.Indexed)
                    {
                        colorSpace.Init();
                    }

                    // The original space goes on the stack so that later colour values are
                    // converted from it. The emitted operator switches to DeviceRGB, except for
                    // Pattern, which is kept so that the pattern colour operators that follow
                    // still name a pattern.
                    if (input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace)
                    {
                        strokeColorSpaces[strokeColorSpaces.Count - 1] = colorSpace;
                        if (colorSpace.Type != PdfColorSpaceType.Pattern)
                        {
                            input = new PdfSetStrokeColorSpaceOperator(PdfNames.DeviceRGB);
                        }
                    }
                    else
                    {
                        fillColorSpaces[fillColorSpaces.Count - 1] = colorSpace;
                        if (colorSpace.Type != PdfColorSpaceType.Pattern)
                        {
                            input = new PdfSetFillColorSpaceOperator(PdfNames.DeviceRGB);
                        }
                    }
                    // Storing the resolved space means the resources of a container are searched
                    // only once per name.
                    currentResourceContext[colorSpaceName] = colorSpace;
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetStrokeColor)
            {
                // Colour values are converted only when the tracked source space is not RGB. The
                // first three bytes of workBuffer, read back after ConvertToRgb, are divided by
                // 255; for example, 255, 128 and 0 give 1.0, about 0.502 and 0.0.
                if (strokeColorSpaces[strokeColorSpaces.Count - 1].Type != PdfColorSpaceType.Rgb)
                {
                    PdfSetStrokeColorOperator setStrokeColorOp = input as PdfSetStrokeColorOperator;
                    strokeColorSpaces[strokeColorSpaces.Count - 1].ConvertToRgb(setStrokeColorOp.ColorComponents, 0, workBuffer, 0);
                    double[] colors = new double[3];
                    for (int i = 0; i < 3; i++)
                    {
                        colors[i] = workBuffer[i] / 255.0;
                    }
                    input = new PdfSetStrokeColorOperator(colors);
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetFillColor)
            {
                if (fillColorSpaces[fillColorSpaces.Count - 1].Type != PdfColorSpaceType.Rgb)
                {
                    PdfSetFillColorOperator setFillColorOp = input as PdfSetFillColorOperator;
                    fillColorSpaces[fillColorSpaces.Count - 1].ConvertToRgb(setFillColorOp.ColorComponents, 0, workBuffer, 0);
                    double[] colors = new double[3];
                    for (int i = 0; i < 3; i++)
                    {
                        colors[i] = workBuffer[i] / 255.0;
                    }
                    input = new PdfSetFillColorOperator(colors);
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                // Under a Pattern space the operator names a pattern, so it is left as it is.
                // Otherwise the components are converted and emitted as a plain stroke-colour
                // operator.
                if (strokeColorSpaces[strokeColorSpaces.Count - 1].Type != PdfColorSpaceType.Rgb)
                {
                    if (strokeColorSpaces[strokeColorSpaces.Count - 1].Type != PdfColorSpaceType.Pattern)
                    {
                        PdfSetStrokeColorNOperator setStrokeColorOp = input as PdfSetStrokeColorNOperator;
                        strokeColorSpaces[strokeColorSpaces.Count - 1].ConvertToRgb(setStrokeColorOp.ColorComponents, 0, workBuffer, 0);
                        double[] colors = new double[3];
                        for (int i = 0; i < 3; i++)
                        {
                            colors[i] = workBuffer[i] / 255.0;
                        }
                        input = new PdfSetStrokeColorOperator(colors);
                    }
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetFillColorN)
            {
                // Same outcome as the stroke branch with the checks in the other order: a Pattern
                // or RGB source space leaves the operator unchanged.
                if (fillColorSpaces[fillColorSpaces.Count - 1].Type != PdfColorSpaceType.Pattern)
                {
                    if (fillColorSpaces[fillColorSpaces.Count - 1].Type != PdfColorSpaceType.Rgb)
                    {
                        PdfSetFillColorNOperator setFillColorOp = input as PdfSetFillColorNOperator;
                        fillColorSpaces[fillColorSpaces.Count - 1].ConvertToRgb(setFillColorOp.ColorComponents, 0, workBuffer, 0);
                        double[] colors = new double[3];
                        for (int i = 0; i < 3; i++)
                        {
                            colors[i] = workBuffer[i] / 255.0;
                        }
                        input = new PdfSetFillColorOperator(colors);
                    }
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetGrayStroke)
            {
                // A gray value g becomes the RGB triple (g, g, g); for example, 0.5 becomes 0.5,
                // 0.5, 0.5.
                PdfSetGrayStrokeOperator setGrayStrokeOp = input as PdfSetGrayStrokeOperator;
                input = new PdfSetRgbStrokeOperator(setGrayStrokeOp.G, setGrayStrokeOp.G, setGrayStrokeOp.G);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetGrayFill)
            {
                PdfSetGrayFillOperator setGrayFillOp = input as PdfSetGrayFillOperator;
                input = new PdfSetRgbFillOperator(setGrayFillOp.G, setGrayFillOp.G, setGrayFillOp.G);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetCmykStroke)
            {
                // CMYK values go through the shared CMYK colour space instance, and the byte
                // results are scaled to 0..1 in the same way as for the other colour operators.
                PdfSetCmykStrokeOperator setCmykStrokeOp = input as PdfSetCmykStrokeOperator;
                double[] inputColors = { setCmykStrokeOp.C, setCmykStrokeOp.M, setCmykStrokeOp.Y, setCmykStrokeOp.K };
                PdfCmykColorSpace.Instance.ConvertToRgb(inputColors, 0, workBuffer, 0);
                double[] colors = new double[3];
                for (int i = 0; i < 3; i++)
                {
                    colors[i] = workBuffer[i] / 255.0;
                }
                input = new PdfSetRgbStrokeOperator(colors[0], colors[1], colors[2]);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetCmykFill)
            {
                PdfSetCmykFillOperator setCmykFillOp = input as PdfSetCmykFillOperator;
                double[] inputColors = { setCmykFillOp.C, setCmykFillOp.M, setCmykFillOp.Y, setCmykFillOp.K };
                PdfCmykColorSpace.Instance.ConvertToRgb(inputColors, 0, workBuffer, 0);
                double[] colors = new double[3];
                for (int i = 0; i < 3; i++)
                {
                    colors[i] = workBuffer[i] / 255.0;
                }
                input = new PdfSetRgbFillOperator(colors[0], colors[1], colors[2]);
            }
            else if (input.Type == PdfContentStreamOperatorType.BeginImageData)
            {
                // Inline images carry their data on the operator. Any non-gray image, RGB
                // included, is wrapped in a temporary stream and converted without Flate. The
                // decoded result bytes and the new colour space entry are then written back onto
                // the operator.
                PdfBeginImageDataOperator beginImageDataOp = input as PdfBeginImageDataOperator;
                PdfColorSpace imageColorSpace = PdfColorSpace.CreateFromCosColorSpace(beginImageDataOp.ImageDictionary[PdfNames.ColorSpace]);
                if (imageColorSpace != null)
                {
                    if (imageColorSpace.Type != PdfColorSpaceType.Gray)
                    {
                        if (beginImageDataOp.ImageData != null)
                        {
                            PdfCosStream imageStream = new PdfCosStream(beginImageDataOp.ImageDictionary.UpdateVector);
                            imageStream.InternalStream = new PdfBlockStream();
                            imageStream.InternalStream.Write(beginImageDataOp.ImageData, 0, beginImageDataOp.ImageData.Length);
                            PdfCosStream rgbImage = ConvertImageToRgb(imageStream, imageColorSpace, false);
                            beginImageDataOp.ImageData = (rgbImage.DecodedStream as PdfBlockStream).ToArray();
                            beginImageDataOp.ImageDictionary[PdfNames.ColorSpace] = rgbImage[PdfNames.ColorSpace]; //since its embedded and not xobject
                        }
                    }
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.DisplayXObject)
            {
                // Only image XObjects are handled here. The image is found by ID in the
                // container's XObject resources, and one that is neither gray nor RGB is replaced
                // in that dictionary by the converted stream.
                PdfDisplayImageXObjectOperator displayImageOp = input as PdfDisplayImageXObjectOperator;

                if (displayImageOp != null)
                {
                    PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
                    if (resources != null)
                    {
                        PdfCosDictionary xObjectDictionary = resources[PdfNames.XObject] as PdfCosDictionary;
                        if (xObjectDictionary != null)
                        {
                            PdfCosStream imageStream = xObjectDictionary[displayImageOp.ImageID] as PdfCosStream;
                            if (imageStream != null)
                            {
                                PdfColorSpace imageColorSpace = PdfColorSpace.CreateFromCosColorSpace(
                                    imageStream[PdfNames.ColorSpace]);
                                if (imageColorSpace != null)
                                {
                                    if (imageColorSpace.Type != PdfColorSpaceType.Gray
                                        && imageColorSpace.Type != PdfColorSpaceType.Rgb)
                                    {
                                        PdfCosStream rgbImage = ConvertImageToRgb(imageStream, imageColorSpace, true);
                                        xObjectDictionary[displayImageOp.ImageID] = rgbImage;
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
            PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
        }

        /// <summary>
        /// Returns either the same stream with its colour space entry or Indexed table adjusted, or
        /// a new DeviceRGB stream built by CreateRgbImage. CalGray and CalRgb only have their
        /// ColorSpace entry renamed to the matching device space, and their samples stay unchanged.
        /// </summary>
        private PdfCosStream ConvertImageToRgb(PdfCosStream imageStream, PdfColorSpace imageColorSpace, bool useFlate)
        {
            if (imageColorSpace.Type == PdfColorSpaceType.CalGray)
            {
                imageStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
            }
            else if (imageColorSpace.Type == PdfColorSpaceType.CalRgb)
            {
                imageStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
            }
            else if (imageColorSpace.Type == PdfColorSpaceType.Indexed)
            {
                // Indexed images keep their index samples. Only a base that is neither gray nor
                // RGB is replaced by RGB, with the initialized space's RgbColorTable as the new
                // table.
                PdfIndexedColorSpace indexedColorSpace = imageColorSpace as PdfIndexedColorSpace;
                if (indexedColorSpace.BaseColorSpace.Type != PdfColorSpaceType.Gray)
                {
                    if (indexedColorSpace.BaseColorSpace.Type != PdfColorSpaceType.Rgb)
                    {
                        indexedColorSpace.Init();
                        byte[] rgbIndices = indexedColorSpace.RgbColorTable;
                        indexedColorSpace.BaseColorSpace = PdfRgbColorSpace.Instance;
                        indexedColorSpace.ColorTable = rgbIndices;
                    }
                }
            }
            else
            {
                // The rebuilt stream starts with a fresh dictionary, so SMask and Mask are read
                // here and copied onto it afterwards.
                PdfCosObject existingSMask = imageStream[PdfNames.SMask];
                PdfCosObject existingMask = imageStream[PdfNames.Mask];
                PdfVisualImage image = PdfImageDecoder.BatchBuildLine(imageStream);

                imageStream = CreateRgbImage(image, useFlate);
                imageStream[PdfNames.SMask] = existingSMask;
                imageStream[PdfNames.Mask] = existingMask;
            }

            return imageStream;
        }

        /// <summary>
        /// Decodes the image samples into one 8-bit RGB triple per pixel in workingStream. It then
        /// wraps the result in a new image XObject dictionary with the original width and height.
        /// </summary>
        private PdfCosStream CreateRgbImage(PdfVisualImage image, bool useFlate)
        {
            PdfBlockStream workingStream = new PdfBlockStream();
            int colorComponents = image.ColorSpace.ColorComponentCount;
            // 8-bit samples are read pixel by pixel; other depths are unpacked row by row, each
            // row starting on a byte boundary.
            if (image.BitsPerComponent == 8)
            {
                int bytesRead;
                double[] components = new double[colorComponents];

                // The loop stops at the first short read, so trailing bytes that do not make up a
                // whole pixel are dropped. The bytes read are copied into components before
                // ConvertToRgb writes its result to the start of the same workBuffer.
                while ((bytesRead = image.ImageStream.Read(workBuffer, 0, colorComponents)) == colorComponents)
                {
                    for (int i = 0; i < colorComponents; i++)
                    {
                        components[i] = workBuffer[i] / 255.0;
                    }
                    image.ColorSpace.ConvertToRgb(components, 0, workBuffer, 0);
                    workingStream.Write(workBuffer, 0, 3);
                }
            }
            else
            {
                int bitsPerComponent = image.BitsPerComponent;
                int maxValue = (1 << bitsPerComponent) - 1;
                int width = (int)image.Width;
                int height = (int)image.Height;
                // Rows are padded to whole bytes: a width of 10 with 3 components at 4 bits is 120
                // bits, and (120 + 7) / 8 gives 15 bytes.
                int rowLength = (width * colorComponents * bitsPerComponent + 7) / 8;
                byte[] row = new byte[rowLength];
                double[] components = new double[colorComponents];
                for (int y = 0; y < height; y++)
                {
                    int filled = 0;
                    int bytesRead;
                    // Read may return fewer bytes than asked, so each row is filled over several
                    // calls. A row still short at the end of the stream stops decoding, and that
                    // partial row is dropped.
                    while (filled < rowLength && (bytesRead = image.ImageStream.Read(row, filled, rowLength - filled)) > 0)
                    {
                        filled += bytesRead;
                    }
                    if (filled < rowLength)
                    {
                        break;
                    }
                    int bitPosition = 0;
                    for (int x = 0; x < width; x++)
                    {
                        for (int i = 0; i < colorComponents; i++)
                        {
                            int sample;
                            if (bitsPerComponent == 16)
                            {
                                // 16-bit samples are big-endian byte pairs, and maxValue 65535
                                // scales them to 0..1.
                                sample = (row[bitPosition >> 3] << 8) | row[(bitPosition >> 3) + 1];
                            }
                            else
                            {
                                // For depths below 8, the sample is shifted down to the low bits
                                // and masked. With 4 bits at bitPosition 4, the shift is 8 - 4 - 4
                                // = 0 and mask 15 gives the low nibble; at bitPosition 0 the shift
                                // is 4, which gives the high nibble.
                                sample = (row[bitPosition >> 3] >> (8 - bitsPerComponent - (bitPosition & 7))) & maxValue;
                            }
                            components[i] = sample / (double)maxValue;
                            bitPosition += bitsPerComponent;
                        }
                        image.ColorSpace.ConvertToRgb(components, 0, workBuffer, 0);
                        workingStream.Write(workBuffer, 0, 3);
                    }
                }
            }
            // Rewind so the written pixels are read from the start once the stream is used.
            workingStream.Position = 0;

            PdfCosStream imageStream = new PdfCosStream();

            imageStream[PdfNames.Type] = PdfNames.XObject;
            imageStream[PdfNames.Subtype] = PdfNames.Image;
            imageStream[PdfNames.Width] = new PdfCosNumber((double)image.Width);
            imageStream[PdfNames.Height] = new PdfCosNumber((double)image.Height);
            imageStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
            imageStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8.0);

            // With useFlate, the result of Filter.BatchBuildTreeNode becomes the stream data and
            // the dictionary is marked FlateDecode. Inline images pass false, so their raw bytes
            // are kept.
            if (useFlate)
            {
                imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
                imageStream.InternalStream = Filter.BatchBuildTreeNode(workingStream);
            }
            else
            {
                imageStream.InternalStream = workingStream;
            }

            return imageStream;
        }
    }
}
