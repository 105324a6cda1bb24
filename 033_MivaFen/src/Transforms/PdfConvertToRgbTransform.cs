/*
 * Rewrites a content stream so that colours are given in DeviceRGB. Colour-space operators for
 * non-pattern spaces become DeviceRGB, and colour values are converted through the colour space in
 * force. Gray and CMYK shorthand operators become RGB ones, and images are relabelled or
 * re-sampled. Two stacks track the stroke and fill spaces across saves and restores of graphics
 * state, so each colour operator is converted from the space that was set for it. Named spaces are
 * resolved from the current container's resources and cached per container. The base class's
 * RemoveProject calls TransformOperator for each operator and writes whatever it appends to the
 * output list.
 */
using System;
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Content;
using MivaFen.Imaging;

using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

namespace MivaFen.Transforms
{
    public class PdfConvertToRgbTransform : PdfPageTransform
    {
        /// <summary>
        /// Stroke colour-space stack whose last entry is the space in force. It starts with one
        /// DeviceGray entry, the PDF default, so a colour operator that comes before any
        /// colour-space operator still has a space to convert from.
        /// </summary>
        private List<PdfColorSpace> workingColorSpace;
        /// <summary>
        /// Fill colour-space stack, kept the same way as the stroke stack but changed only by the
        /// fill operators.
        /// </summary>
        private List<PdfColorSpace> workingColorSpace2;
        /// <summary>
        /// Resolved colour spaces, keyed first by content stream container and then by resource
        /// name. A name is looked up in Resources once per container, and the same name in a form
        /// and in its page can stand for different spaces.
        /// </summary>
        private Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>> colorSpaceCache;
        /// <summary>
        /// True until the first operator is transformed; it makes the output begin by setting both
        /// colour spaces to DeviceRGB and both colours to black.
        /// </summary>
        private bool transformStateInitialized;

        public PdfConvertToRgbTransform()
        {
            workingColorSpace = new List<PdfColorSpace>();
            workingColorSpace.Add(PdfGrayColorSpace.Instance);

            workingColorSpace2 = new List<PdfColorSpace>();
            workingColorSpace2.Add(PdfGrayColorSpace.Instance);

            colorSpaceCache = new Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>>();
            transformStateInitialized = true;
        }

        protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
        {
            if (transformStateInitialized)
            {
                PdfSetStrokeColorSpaceOperator strokeColorSpaceOperator = new PdfSetStrokeColorSpaceOperator(PdfNames.DeviceRGB);
                output.Add(strokeColorSpaceOperator);

                // A new double[3] is all zeros, which is RGB black.
                PdfSetStrokeColorOperator strokeColorOperator = new PdfSetStrokeColorOperator(new double[3]);
                output.Add(strokeColorOperator);

                PdfSetFillColorSpaceOperator fillColorSpaceOperator = new PdfSetFillColorSpaceOperator(PdfNames.DeviceRGB);
                output.Add(fillColorSpaceOperator);

                PdfSetFillColorOperator fillColorOperator = new PdfSetFillColorOperator(new double[3]);
                output.Add(fillColorOperator);

                // Cleared after the first use, so nested containers that this same instance
                // processes through AllocateNested get no second prefix.
                transformStateInitialized = false;
            }

            if (input.Type == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // Pushes a copy of the current stroke and fill spaces, so a colour-space change
                // inside the saved state is undone by the matching restore.
                workingColorSpace.Add(workingColorSpace[workingColorSpace.Count - 1]);
                workingColorSpace2.Add(workingColorSpace2[workingColorSpace2.Count - 1]);
            }
            else if (input.Type == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // The last entry is never popped. An unbalanced restore keeps the base space
                // instead of emptying the stack, which would make the [Count - 1] lookups throw.
                if (workingColorSpace.Count > 1)
                {
                    workingColorSpace.RemoveAt(workingColorSpace.Count - 1);
                }

                if (workingColorSpace2.Count > 1)
                {
                    workingColorSpace2.RemoveAt(workingColorSpace2.Count - 1);
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace || input.Type == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                PdfColorSpace colorSpace = null;
                PdfCosName colorSpaceID = null;

                // Both colour-space operators share this branch. The cast tells them apart, and
                // when the stroke cast fails the input is taken to be the fill operator.
                PdfSetStrokeColorSpaceOperator setColorSpaceOperator = input as PdfSetStrokeColorSpaceOperator;

                if (setColorSpaceOperator != null)
                {
                    colorSpaceID = setColorSpaceOperator.ColorSpaceID;
                }
                else
                {
                    colorSpaceID = (input as PdfSetFillColorSpaceOperator).ColorSpaceID;
                }

                // Keyed by the current container, so names resolved inside one form or pattern are
                // not reused for another.
                if (!colorSpaceCache.ContainsKey(context))
                {
                    colorSpaceCache[context] = new Dictionary<PdfCosName, PdfColorSpace>();
                }

                Dictionary<PdfCosName, PdfColorSpace> localCache = colorSpaceCache[context];

                if (localCache.ContainsKey(colorSpaceID))
                {
                    colorSpace = localCache[colorSpaceID];
                }
                else if (colorSpaceID.Value == "/DeviceRGB" || colorSpaceID.Value == "/DeviceCMYK" || colorSpaceID.Value == "/DeviceGray" || colorSpaceID.Value == "/Pattern")
                {
                    // Device spaces and Pattern need no resource lookup. The name values are
                    // compared with their leading slash.
                    colorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpaceID);
                }
                else
                {
                    // Any other name is looked up in the container's Resources/ColorSpace
                    // dictionary. If either dictionary or the entry is missing, colorSpace stays
                    // null.
                    PdfCosDictionary resources = context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

                    if (resources is object)
                    {
                        PdfCosDictionary colorSpaceDictionary = resources[PdfNames.ColorSpace] as PdfCosDictionary;

                        if (colorSpaceDictionary is object)
                        {
                            PdfCosObject colorSpaceValue = colorSpaceDictionary[colorSpaceID];

                            if (colorSpaceValue is object)
                            {
                                colorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpaceValue);
                            }
                        }
                    }
                }

                // An unresolved name leaves the operator and both stacks unchanged and caches
                // nothing, so the lookup is tried again on the next use.
                if (colorSpace is object)
                {
                    if (colorSpace.Type == PdfColorSpaceType.Indexed)
                    {
                        // Indexed spaces get Init() each time they are selected, before any colour
                        // operator converts through them.
                        colorSpace.Init();
                    }

                    if (input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace)
                    {
                        // The original space is pushed even though the output now says DeviceRGB.
                        // Later colour values are still written in that original space and must be
                        // converted from it.
                        workingColorSpace[workingColorSpace.Count - 1] = colorSpace;

                        // A Pattern space is passed through unchanged, because colour operators
                        // under it name a pattern rather than give convertible components.
                        if (colorSpace.Type != PdfColorSpaceType.Pattern)
                        {
                            input = new PdfSetStrokeColorSpaceOperator(PdfNames.DeviceRGB);
                        }
                    }
                    else
                    {
                        workingColorSpace2[workingColorSpace2.Count - 1] = colorSpace;

                        if (colorSpace.Type != PdfColorSpaceType.Pattern)
                        {
                            input = new PdfSetFillColorSpaceOperator(PdfNames.DeviceRGB);
                        }
                    }

                    // Stored after a successful resolution, so the next use of this name in the
                    // same container skips the resource lookup.
                    localCache[colorSpaceID] = colorSpace;
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetStrokeColor)
            {
                // Values already in RGB pass through unchanged. Otherwise they are converted from
                // the current stroke space into bytes 0–255 at the start of workBuffer and then
                // scaled back to 0–1; for example, a byte of 128 becomes 128/255 ≈ 0.502.
                if (workingColorSpace[workingColorSpace.Count - 1].Type != PdfColorSpaceType.Rgb)
                {
                    PdfSetStrokeColorOperator op = input as PdfSetStrokeColorOperator;

                    workingColorSpace[workingColorSpace.Count - 1].ConvertToRgb(op.ColorComponents, 0, workBuffer, 0);

                    double[] colorComponents = new double[3];

                    for (int i = 0; i < 3; i++)
                    {
                        colorComponents[i] = workBuffer[i] / 255d;
                    }

                    // The replacement carries three components, to match the DeviceRGB space that
                    // was emitted for the earlier colour-space change.
                    input = new PdfSetStrokeColorOperator(colorComponents);
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetFillColor)
            {
                if (workingColorSpace2[workingColorSpace2.Count - 1].Type != PdfColorSpaceType.Rgb)
                {
                    PdfSetFillColorOperator op = input as PdfSetFillColorOperator;

                    workingColorSpace2[workingColorSpace2.Count - 1].ConvertToRgb(op.ColorComponents, 0, workBuffer, 0);

                    double[] colorComponents = new double[3];

                    for (int i = 0; i < 3; i++)
                    {
                        colorComponents[i] = workBuffer[i] / 255d;
                    }

                    input = new PdfSetFillColorOperator(colorComponents);
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                // Under a Pattern space the operator is left as it is. The base class looks for
                // such unchanged operators in the output to find the tiling patterns it should
                // transform.
                if (workingColorSpace[workingColorSpace.Count - 1].Type != PdfColorSpaceType.Rgb)
                {
                    if (workingColorSpace[workingColorSpace.Count - 1].Type != PdfColorSpaceType.Pattern)
                    {
                        PdfSetStrokeColorNOperator op = input as PdfSetStrokeColorNOperator;

                        workingColorSpace[workingColorSpace.Count - 1].ConvertToRgb(op.ColorComponents, 0, workBuffer, 0);

                        double[] colorComponents = new double[3];

                        for (int i = 0; i < 3; i++)
                        {
                            colorComponents[i] = workBuffer[i] / 255d;
                        }

                        // The N variant is replaced by the plain stroke colour operator with three
                        // RGB components.
                        input = new PdfSetStrokeColorOperator(colorComponents);
                    }
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetFillColorN)
            {
                // Same as the stroke case, with the two checks in the other order. Patterns still
                // pass through unchanged so the base class can find them.
                if (workingColorSpace2[workingColorSpace2.Count - 1].Type != PdfColorSpaceType.Pattern)
                {
                    if (workingColorSpace2[workingColorSpace2.Count - 1].Type != PdfColorSpaceType.Rgb)
                    {
                        PdfSetFillColorNOperator op = input as PdfSetFillColorNOperator;

                        workingColorSpace2[workingColorSpace2.Count - 1].ConvertToRgb(op.ColorComponents, 0, workBuffer, 0);

                        double[] colorComponents = new double[3];

                        for (int i = 0; i < 3; i++)
                        {
                            colorComponents[i] = workBuffer[i] / 255d;
                        }

                        input = new PdfSetFillColorOperator(colorComponents);
                    }
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetGrayStroke)
            {
                PdfSetGrayStrokeOperator op = input as PdfSetGrayStrokeOperator;

                // A gray level g maps to the RGB triple (g, g, g); for example, 0.5 becomes 0.5
                // 0.5 0.5.
                input = new PdfSetRgbStrokeOperator(op.G, op.G, op.G);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetGrayFill)
            {
                PdfSetGrayFillOperator op = input as PdfSetGrayFillOperator;

                input = new PdfSetRgbFillOperator(op.G, op.G, op.G);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetCmykStroke)
            {
                // CMYK shorthand is converted through PdfCmykColorSpace.Instance, whatever is on
                // the stacks, and then scaled from bytes to 0–1 like the other conversions.
                PdfSetCmykStrokeOperator op = input as PdfSetCmykStrokeOperator;

                double[] colorComponents = new double[] { op.C, op.M, op.Y, op.K };

                PdfCmykColorSpace.Instance.ConvertToRgb(colorComponents, 0, workBuffer, 0);

                double[] destColorComponents = new double[3];

                for (int i = 0; i < 3; i++)
                {
                    destColorComponents[i] = workBuffer[i] / 255d;
                }

                input = new PdfSetRgbStrokeOperator(destColorComponents[0], destColorComponents[1], destColorComponents[2]);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetCmykFill)
            {
                // The same conversion as the stroke case, emitted as an RGB fill operator.
                PdfSetCmykFillOperator op = input as PdfSetCmykFillOperator;

                double[] colorComponents = new double[] { op.C, op.M, op.Y, op.K };

                PdfCmykColorSpace.Instance.ConvertToRgb(colorComponents, 0, workBuffer, 0);

                double[] destColorComponents = new double[3];

                for (int i = 0; i < 3; i++)
                {
                    destColorComponents[i] = workBuffer[i] / 255d;
                }

                input = new PdfSetRgbFillOperator(destColorComponents[0], destColorComponents[1], destColorComponents[2]);
            }
            else if (input.Type == PdfContentStreamOperatorType.BeginImageData)
            {
                // Inline image: the data are converted in place on the operator, uncompressed
                // because encode is false, and the image dictionary's ColorSpace is replaced by
                // the new one.
                PdfBeginImageDataOperator op = input as PdfBeginImageDataOperator;

                PdfColorSpace colorSpace = PdfColorSpace.CreateFromCosColorSpace(op.ImageDictionary[PdfNames.ColorSpace]);

                if (colorSpace is object)
                {
                    // Only Gray is skipped here, so RGB inline images also go through
                    // ConvertImageToRgb, unlike image XObjects below.
                    if (colorSpace.Type != PdfColorSpaceType.Gray)
                    {
                        if (op.ImageData is object)
                        {
                            // The raw bytes are wrapped in a temporary stream so that
                            // ConvertImageToRgb can handle the inline image the same way it
                            // handles an XObject stream.
                            PdfCosStream stream = new PdfCosStream(op.ImageDictionary.JoinResource);
                            stream.InternalStream = new PdfBlockStream();
                            stream.InternalStream.Write(op.ImageData, 0, op.ImageData.Length);
                            PdfCosStream newStream = ConvertImageToRgb(stream, colorSpace, false);
                            op.ImageData = (newStream.DecodedStream as PdfBlockStream).ToArray();
                            op.ImageDictionary[PdfNames.ColorSpace] = newStream[PdfNames.ColorSpace];
                        }
                    }
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.DisplayXObject)
            {
                PdfDisplayImageXObjectOperator op = input as PdfDisplayImageXObjectOperator;

                // Only operators of the image-XObject type are handled; when the cast gives null,
                // the operator passes through unchanged.
                if (op is object)
                {
                    // The image is found by name in the current container's Resources/XObject
                    // dictionary. The drawing operator itself is never altered.
                    PdfCosDictionary resources = context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

                    if (resources is object)
                    {
                        PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;

                        if (xObjects is object)
                        {
                            PdfCosStream xObject = xObjects[op.ImageID] as PdfCosStream;

                            if (xObject is object)
                            {
                                PdfColorSpace colorSpace = PdfColorSpace.CreateFromCosColorSpace(xObject[PdfNames.ColorSpace]);

                                if (colorSpace is object)
                                {
                                    if (colorSpace.Type != PdfColorSpaceType.Gray)
                                    {
                                        if (colorSpace.Type != PdfColorSpaceType.Rgb)
                                        {
                                            PdfCosStream newXObject = ConvertImageToRgb(xObject, colorSpace, true);
                                            // The resource entry is replaced, so every later draw
                                            // of this name through these resources uses the
                                            // converted, Flate-encoded stream.
                                            xObjects[op.ImageID] = newXObject;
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

        /// <summary>
        /// Called as the last step of the base Allocate, after the rewritten content has been
        /// stored.
        /// </summary>
        protected override void CleanUp()
        {
            PdfCosDictionary resources = context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
        }

        /// <summary>
        /// Calibrated gray and calibrated RGB are only relabelled as their device spaces, and an
        /// Indexed palette is rewritten to RGB. Any other space is decoded and re-sampled to 8-bit
        /// RGB. colorInitialized is passed on as the encode flag.
        /// </summary>
        private PdfCosStream ConvertImageToRgb(PdfCosStream stream, PdfColorSpace colorSpace, bool colorInitialized)
        {
            if (colorSpace.Type == PdfColorSpaceType.CalGray)
            {
                // Pixel data stay as they are; only the ColorSpace entry changes, so the
                // calibration is dropped.
                stream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
            }
            else if (colorSpace.Type == PdfColorSpaceType.CalRgb)
            {
                stream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
            }
            else if (colorSpace.Type == PdfColorSpaceType.Indexed)
            {
                PdfIndexedColorSpace indexedColorSpace = colorSpace as PdfIndexedColorSpace;

                // Palettes whose base is already Gray or RGB are left alone. Otherwise only the
                // colour table is replaced, and the index samples and their bit depth are not
                // touched.
                if (indexedColorSpace.BaseColorSpace.Type != PdfColorSpaceType.Gray)
                {
                    if (indexedColorSpace.BaseColorSpace.Type != PdfColorSpaceType.Rgb)
                    {
                        indexedColorSpace.Init();

                        byte[] rgbColorTable = indexedColorSpace.RgbColorTable;

                        indexedColorSpace.BaseColorSpace = PdfRgbColorSpace.Instance;
                        indexedColorSpace.ColorTable = rgbColorTable;
                    }
                }
            }
            else
            {
                // SMask and Mask are saved first because the replacement stream is built from
                // scratch. These are the only two entries copied over, so other entries of the
                // original dictionary do not appear in the result.
                PdfCosObject softMask = stream[PdfNames.SMask];
                PdfCosObject mask = stream[PdfNames.Mask];

                // Decodes the stream into a PdfVisualImage. Its ImageStream, Width, Height,
                // BitsPerComponent and ColorSpace drive the re-sampling.
                PdfVisualImage image = PdfImageDecoder.ConnectDatabase(stream);

                stream = CreateRgbImageStream(image, colorInitialized);
                stream[PdfNames.SMask] = softMask;
                stream[PdfNames.Mask] = mask;
            }

            return stream;
        }

        /// <summary>
        /// Re-samples the decoded image pixel by pixel into 8-bit RGB. Each sample is normalised to
        /// 0–1, the image's space converts the pixel into three bytes in workBuffer, and those
        /// bytes are appended to imageBlock. encode chooses between Flate compression and raw
        /// bytes.
        /// </summary>
        private PdfCosStream CreateRgbImageStream(PdfVisualImage image, bool encode)
        {
            PdfBlockStream imageBlock = new PdfBlockStream();

            // Samples per pixel, for example 4 for a four-component space.
            int componentCount = image.ColorSpace.ColorComponentCount;

            // 1, 2, 4, 8 and 16 bits per component are converted; for any other depth the pixel
            // data stays empty while the dictionary still claims RGB.
            if (image.BitsPerComponent == 8)
            {
                double[] colorComponents = new double[componentCount];

                // Reads one pixel at a time; the loop ends at the first read shorter than one
                // pixel, including at the end of data. ConvertToRgb then overwrites the start of
                // the same buffer, after the samples have already been copied into
                // colorComponents.
                while (image.ImageStream.Read(workBuffer, 0, componentCount) == componentCount)
                {
                    for (int i = 0; i < componentCount; i++)
                    {
                        colorComponents[i] = workBuffer[i] / 255d;
                    }

                    image.ColorSpace.ConvertToRgb(colorComponents, 0, workBuffer, 0);

                    imageBlock.Write(workBuffer, 0, 3);
                }
            }
            else if (image.BitsPerComponent == 1 || image.BitsPerComponent == 2 || image.BitsPerComponent == 4 || image.BitsPerComponent == 16)
            {
                // Rows start on a byte boundary; samples are packed high bit first.
                int bits = image.BitsPerComponent;
                // The largest sample value, for example 15 for 4 bits or 65535 for 16 bits, so
                // value / maxValue lies in 0–1.
                double maxValue = (1 << bits) - 1;
                // Bytes per row, rounded up. For example, a width of 3 with 3 components at 4 bits
                // is 36 bits, so (36 + 7) / 8 = 5 bytes, of which the last 4 bits are padding.
                int rowLength = (image.Width * componentCount * bits + 7) / 8;
                byte[] row = new byte[rowLength];
                double[] colorComponents = new double[componentCount];

                for (int y = 0; y < image.Height; y++)
                {
                    int read = 0;

                    // A read may return fewer bytes than asked for, so the row is filled in a loop
                    // until it is complete or a read returns 0 or less.
                    while (read < rowLength)
                    {
                        int n = image.ImageStream.Read(row, read, rowLength - read);

                        if (n <= 0)
                        {
                            break;
                        }

                        read += n;
                    }

                    // A short row ends the whole image, so the output can hold fewer rows than the
                    // Height written into the dictionary.
                    if (read < rowLength)
                    {
                        break;
                    }

                    // Reset for each row, so the padding bits at the end of a row are skipped.
                    int bitPos = 0;

                    for (int x = 0; x < image.Width; x++)
                    {
                        for (int i = 0; i < componentCount; i++)
                        {
                            int value;

                            if (bits == 16)
                            {
                                // A 16-bit sample is two bytes, high byte first. bitPos is always
                                // a multiple of 16 here, so it falls on a byte boundary.
                                value = (row[bitPos >> 3] << 8) | row[(bitPos >> 3) + 1];
                            }
                            else
                            {
                                // Shifts the sample down to the low bits and masks it. For
                                // example, with 2 bits at bitPos 6 the shift is 8 − 2 − 6 = 0,
                                // which keeps the lowest two bits of that byte.
                                value = (row[bitPos >> 3] >> (8 - bits - (bitPos & 7))) & ((1 << bits) - 1);
                            }

                            colorComponents[i] = value / maxValue;
                            bitPos += bits;
                        }

                        // Converted once all of the pixel's components are read, which appends
                        // exactly three bytes per pixel.
                        image.ColorSpace.ConvertToRgb(colorComponents, 0, workBuffer, 0);

                        imageBlock.Write(workBuffer, 0, 3);
                    }
                }
            }

            // Rewound so the filter, or a later reader, starts at the first pixel.
            imageBlock.Position = 0;

            PdfCosStream newStream = new PdfCosStream();

            newStream[PdfNames.Type] = PdfNames.XObject;
            newStream[PdfNames.Subtype] = PdfNames.Image;
            newStream[PdfNames.Width] = new PdfCosNumber((double)image.Width);
            newStream[PdfNames.Height] = new PdfCosNumber((double)image.Height);
            newStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
            // The output is 8 bits per component whatever the input depth was.
            newStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8d);

            if (encode)
            {
                // Compressed through Filter.Allocate and marked FlateDecode. Without encode, the
                // raw bytes are stored and no Filter entry is set, which is how inline image data
                // are handled.
                newStream[PdfNames.Filter] = PdfNames.FlateDecode;
                newStream.InternalStream = Filter.Allocate(imageBlock);
            }
            else
            {
                newStream.InternalStream = imageBlock;
            }

            return newStream;
        }
    }
}
