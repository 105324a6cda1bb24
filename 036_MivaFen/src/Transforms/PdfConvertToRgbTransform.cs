/*
 * Rewrites a page's content-stream operators so that colors and images come out in RGB. For each
 * operator, TransformOperator tracks the current stroke and fill color spaces on two stacks that
 * follow graphics-state save and restore. It replaces color-space selections and color-setting
 * operators with DeviceRGB equivalents whose components are converted through the tracked space.
 * Inline images and image XObjects go through ConvertImageToRgb and CreateRgbImageStream. Named
 * color spaces are resolved once per content container and kept in colorSpaceCache. The workBuffer
 * inherited from PdfPageTransform receives each ConvertToRgb result as bytes 0-255, which are
 * scaled back to 0-1 before being written into operators.
 */
using System;
using System.Collections.Generic;

using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Core.Cos;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Filters;
using MivaFen.Imaging;
using MivaFen.Win;


namespace MivaFen.Transforms
{
    /// <summary>
    /// Represents transform which converts the colors and images in page content to the RGB color space.
    /// </summary>
    public class PdfConvertToRgbTransform : PdfPageTransform
    {
        #region Methods

        /// <summary>
        /// Stroke color spaces, one entry per graphics-state level, with the last entry being the
        /// current one; it starts with one gray entry and is never popped below one, so every Count
        /// - 1 lookup stays valid.
        /// </summary>
        List<PdfColorSpace> strokeColorSpaces;
        /// <summary>
        /// Fill counterpart of strokeColorSpaces, kept with the same push, pop and replace rules.
        /// </summary>
        List<PdfColorSpace> fillColorSpaces;
        /// <summary>
        /// Resolved color spaces keyed by content container and then by resource name, so a name
        /// used repeatedly in one page or form is built once; a form XObject gets its own inner
        /// dictionary because Context changes while it is processed.
        /// </summary>
        Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>> colorSpaceCache;
        /// <summary>
        /// Starts true, so default colors are emitted once per transform instance, ahead of the
        /// first operator handled.
        /// </summary>
        bool writeDefaultColors;
        /// <summary>
        /// Both stacks start at gray, which matches the initial color space of a PDF graphics
        /// state.
        /// </summary>
        public PdfConvertToRgbTransform()
        {
            strokeColorSpaces = new List<PdfColorSpace>();
            strokeColorSpaces.Add(PdfGrayColorSpace.Instance);
            fillColorSpaces = new List<PdfColorSpace>();
            fillColorSpaces.Add(PdfGrayColorSpace.Instance);
            colorSpaceCache = new Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>>();
            writeDefaultColors = true;
        }

        /// <summary>
        /// Handles one operator: updates the tracked color-space stacks and, where needed, swaps
        /// input for an RGB equivalent; whatever input holds at the end is appended to output, so
        /// every branch either leaves it as is or replaces it.
        /// </summary>
        protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
        {
            // Selects DeviceRGB black for stroke and fill before anything else, so the output
            // starts in the space the rewritten operators assume; 0 0 0 is the same black as the
            // gray default of 0.
            if (writeDefaultColors)
            {
                PdfSetStrokeColorSpaceOperator strokeColorRecord = new PdfSetStrokeColorSpaceOperator(PdfNames.DeviceRGB);
                output.Add(strokeColorRecord);
                PdfSetStrokeColorOperator opStrokeColor = new PdfSetStrokeColorOperator(new double[] { 0, 0, 0 });
                output.Add(opStrokeColor);

                PdfSetFillColorSpaceOperator fillColorRecord = new PdfSetFillColorSpaceOperator(PdfNames.DeviceRGB);
                output.Add(fillColorRecord);
                PdfSetFillColorOperator dillColorRecord = new PdfSetFillColorOperator(new double[] { 0, 0, 0 });
                output.Add(dillColorRecord);
                writeDefaultColors = false;
            }
            // q pushes a copy of the current space, so changes made inside the saved block are
            // undone by the matching Q.
            if (input.Type == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                strokeColorSpaces.Add(strokeColorSpaces[strokeColorSpaces.Count - 1]);
                fillColorSpaces.Add(fillColorSpaces[fillColorSpaces.Count - 1]);
            }
            else if (input.Type == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // A Q with only the base entry left is ignored, which keeps the Count - 1 lookups
                // valid for unbalanced content.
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
                // cs/CS: resolves the operand name to a color space, records it as current, and
                // rewrites the operator to select DeviceRGB unless the space is a Pattern space.
                PdfColorSpace colorSpace = null;

                PdfCosName name = null;

                PdfSetStrokeColorSpaceOperator strokeColorRecord = input as PdfSetStrokeColorSpaceOperator;
                if (strokeColorRecord != null)
                {
                    name = strokeColorRecord.ColorSpaceID;
                }
                else
                {
                    name = (input as PdfSetFillColorSpaceOperator).ColorSpaceID;
                }

                // The cache is keyed by the current container because the same name can map to
                // different resources in a page and in a form XObject.
                if (!this.colorSpaceCache.ContainsKey(Context))
                {
                    this.colorSpaceCache[Context] = new Dictionary<PdfCosName, PdfColorSpace>();
                }

                Dictionary<PdfCosName, PdfColorSpace> resourceStore = this.colorSpaceCache[Context];

                if (resourceStore.ContainsKey(name))
                {
                    colorSpace = resourceStore[name];
                }
                else if (name.Value == ActivatorEditor.ConnectActivity(14929) || name.Value == ActivatorEditor.ConnectActivity(14950) || name.Value == ActivatorEditor.ConnectActivity(14906) || name.Value == ActivatorEditor.ConnectActivity(14973))
                {
                    // Names equal to any of the four fixed values are built directly from the
                    // name, with no resource lookup.
                    colorSpace = PdfColorSpace.CreateFromCosColorSpace(name);
                }
                else
                {
                    // Other names are looked up in the container's /Resources /ColorSpace
                    // dictionary; if any level is missing, colorSpace stays null, the operator
                    // passes through unchanged, and the stacks are not touched.
                    PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

                    if (resources != null)
                    {
                        PdfCosDictionary cs = resources[PdfNames.ColorSpace] as PdfCosDictionary;
                        if (cs != null)
                        {
                            PdfCosObject obj = cs[name];

                            if (obj != null)
                            {
                                colorSpace = PdfColorSpace.CreateFromCosColorSpace(obj);
                            }
                        }
                    }
                }

                if (colorSpace != null)
                {
                    // Indexed spaces have Init called before they are stored and used for later
                    // conversions.
                    if (colorSpace.Type == PdfColorSpaceType.Indexed)
                    {
                        colorSpace.Init();
                    }

                    if (input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace)
                    {
                        strokeColorSpaces[strokeColorSpaces.Count - 1] = colorSpace;
                        // A Pattern space keeps its original operator, because the scn/SCN
                        // operands that follow name a pattern instead of convertible components.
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

                    // Also runs when the space came from the cache, in which case the same value
                    // is simply written again.
                    resourceStore[name] = colorSpace;
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetStrokeColor)
            {
                // SC under a non-RGB space: ConvertToRgb writes three bytes into workBuffer, and
                // each is scaled to 0-1, so a converted byte of 128 becomes 128 / 255 ≈ 0.502. The
                // preceding CS was already rewritten to DeviceRGB, so three components match the
                // space in the output.
                if (strokeColorSpaces[strokeColorSpaces.Count - 1].Type != PdfColorSpaceType.Rgb)
                {
                    PdfSetStrokeColorOperator operatorInstance = input as PdfSetStrokeColorOperator;

                    strokeColorSpaces[strokeColorSpaces.Count - 1].ConvertToRgb(operatorInstance.ColorComponents, 0, workBuffer, 0);

                    double[] components = new double[3];

                    for (int i = 0; i < 3; i++)
                    {
                        components[i] = (workBuffer[i]) / 255.0;
                    }

                    input = new PdfSetStrokeColorOperator(components);
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetFillColor)
            {
                // Same conversion as the SC case above, applied to sc under the current fill
                // space.
                if (fillColorSpaces[fillColorSpaces.Count - 1].Type != PdfColorSpaceType.Rgb)
                {
                    PdfSetFillColorOperator operatorInstance = input as PdfSetFillColorOperator;

                    fillColorSpaces[fillColorSpaces.Count - 1].ConvertToRgb(operatorInstance.ColorComponents, 0, workBuffer, 0);

                    double[] components = new double[3];

                    for (int i = 0; i < 3; i++)
                    {
                        components[i] = (workBuffer[i]) / 255.0;
                    }

                    input = new PdfSetFillColorOperator(components);
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                // SCN is replaced by a plain SC with three converted components; RGB spaces pass
                // through as they are, and so do Pattern spaces, whose pattern names must survive
                // for the base class to look them up.
                if (strokeColorSpaces[strokeColorSpaces.Count - 1].Type != PdfColorSpaceType.Rgb)
                {
                    if (strokeColorSpaces[strokeColorSpaces.Count - 1].Type != PdfColorSpaceType.Pattern)
                    {
                        PdfSetStrokeColorNOperator operatorInstance = input as PdfSetStrokeColorNOperator;

                        strokeColorSpaces[strokeColorSpaces.Count - 1].ConvertToRgb(operatorInstance.ColorComponents, 0, workBuffer, 0);

                        double[] components = new double[3];

                        for (int i = 0; i < 3; i++)
                        {
                            components[i] = (workBuffer[i]) / 255.0;
                        }

                        input = new PdfSetStrokeColorOperator(components);
                    }
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetFillColorN)
            {
                // Same as the stroke case, with the two type tests in the other order; either way,
                // scn under a Pattern or RGB space passes through unchanged.
                if (fillColorSpaces[fillColorSpaces.Count - 1].Type != PdfColorSpaceType.Pattern)
                {
                    if (fillColorSpaces[fillColorSpaces.Count - 1].Type != PdfColorSpaceType.Rgb)
                    {
                        PdfSetFillColorNOperator operatorInstance = input as PdfSetFillColorNOperator;

                        fillColorSpaces[fillColorSpaces.Count - 1].ConvertToRgb(operatorInstance.ColorComponents, 0, workBuffer, 0);

                        double[] components = new double[3];

                        for (int i = 0; i < 3; i++)
                        {
                            components[i] = (workBuffer[i]) / 255.0;
                        }

                        input = new PdfSetFillColorOperator(components);
                    }
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetGrayStroke)
            {
                PdfSetGrayStrokeOperator operatorInstance = input as PdfSetGrayStrokeOperator;

                // A shorthand color operator also sets its device space, so later generic color
                // operators are converted from that space.
                strokeColorSpaces[strokeColorSpaces.Count - 1] = PdfGrayColorSpace.Instance;

                // A gray level g gives the same color as r = g = b in RGB, so 0.3 G becomes 0.3
                // 0.3 0.3 RG.
                input = new PdfSetRgbStrokeOperator(operatorInstance.G, operatorInstance.G, operatorInstance.G);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetGrayFill)
            {
                PdfSetGrayFillOperator operatorInstance = input as PdfSetGrayFillOperator;
                fillColorSpaces[fillColorSpaces.Count - 1] = PdfGrayColorSpace.Instance;

                input = new PdfSetRgbFillOperator(operatorInstance.G, operatorInstance.G, operatorInstance.G);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetCmykStroke)
            {
                PdfSetCmykStrokeOperator operatorInstance = input as PdfSetCmykStrokeOperator;
                // k/K carry four components (C, M, Y, K), which are converted through the CMYK
                // space to bytes, scaled to 0-1 and written as rg/RG.
                strokeColorSpaces[strokeColorSpaces.Count - 1] = PdfCmykColorSpace.Instance;

                double[] colorComponents = new double[4] { operatorInstance.C, operatorInstance.M, operatorInstance.Y, operatorInstance.K };

                PdfCmykColorSpace.Instance.ConvertToRgb(colorComponents, 0, workBuffer, 0);

                double[] components = new double[3];

                for (int i = 0; i < 3; i++)
                {
                    components[i] = (workBuffer[i]) / 255.0;
                }

                input = new PdfSetRgbStrokeOperator(components[0], components[1], components[2]);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetCmykFill)
            {
                PdfSetCmykFillOperator operatorInstance = input as PdfSetCmykFillOperator;
                fillColorSpaces[fillColorSpaces.Count - 1] = PdfCmykColorSpace.Instance;

                double[] colorComponents = new double[4] { operatorInstance.C, operatorInstance.M, operatorInstance.Y, operatorInstance.K };

                PdfCmykColorSpace.Instance.ConvertToRgb(colorComponents, 0, workBuffer, 0);

                double[] components = new double[3];

                for (int i = 0; i < 3; i++)
                {
                    components[i] = (workBuffer[i]) / 255.0;
                }

                input = new PdfSetRgbFillOperator(components[0], components[1], components[2]);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetRgbStroke)
            {
                // RGB shorthand needs no conversion; recording RGB as current means that following
                // SC/sc operators are passed through unchanged.
                strokeColorSpaces[strokeColorSpaces.Count - 1] = PdfRgbColorSpace.Instance;
            }
            else if (input.Type == PdfContentStreamOperatorType.SetRgbFill)
            {
                fillColorSpaces[fillColorSpaces.Count - 1] = PdfRgbColorSpace.Instance;
            }
            else if (input.Type == PdfContentStreamOperatorType.BeginImageData)
            {
                // Inline image: the data is wrapped in a temporary stream so ConvertImageToRgb can
                // work on it. The converted bytes and the resulting ColorSpace, BitsPerComponent
                // and Filter entries are then written back into the inline dictionary. Gray images
                // and images without data are left as they are; compress is false here.
                PdfBeginImageDataOperator imageOp = input as PdfBeginImageDataOperator;

                PdfColorSpace colorSpace = PdfColorSpace.CreateFromCosColorSpace(imageOp.ImageDictionary[PdfNames.ColorSpace]);

                if (colorSpace != null)
                {
                    if (colorSpace.Type != PdfColorSpaceType.Gray)
                    {
                        if (imageOp.ImageData != null)
                        {
                            PdfCosStream stream = new PdfCosStream((imageOp.ImageDictionary).EnableDevice);

                            stream.InternalStream = new PdfBlockStream();

                            stream.InternalStream.Write(imageOp.ImageData, 0, imageOp.ImageData.Length);

                            PdfCosStream dstStream = ConvertImageToRgb(stream, colorSpace, false);

                            imageOp.ImageData = (dstStream.DecodedStream as PdfBlockStream).ToArray();

                            imageOp.ImageDictionary[PdfNames.ColorSpace] = dstStream[PdfNames.ColorSpace];
                            imageOp.ImageDictionary[PdfNames.BitsPerComponent] = dstStream[PdfNames.BitsPerComponent];
                            imageOp.ImageDictionary[PdfNames.Filter] = dstStream[PdfNames.Filter];
                        }
                    }
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.DisplayXObject)
            {
                // Do of an image XObject: the image is found in the container's /Resources
                // /XObject dictionary and, unless it is gray or RGB, replaced there under the same
                // name by the stream ConvertImageToRgb returns (compressed when re-encoded), so
                // the Do operator itself stays the same.
                PdfDisplayImageXObjectOperator imageOp = input as PdfDisplayImageXObjectOperator;

                if (imageOp != null)
                {
                    PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

                    if (resources != null)
                    {
                        PdfCosDictionary xObjectDictionary = resources[PdfNames.XObject] as PdfCosDictionary;

                        if (xObjectDictionary != null)
                        {
                            PdfCosStream stream = xObjectDictionary[imageOp.ImageID] as PdfCosStream;

                            if (stream != null)
                            {

                                PdfColorSpace colorSpace = PdfColorSpace.CreateFromCosColorSpace(stream[PdfNames.ColorSpace]);

                                if (colorSpace != null)
                                {
                                    if (colorSpace.Type != PdfColorSpaceType.Gray)
                                    {
                                        if (colorSpace.Type != PdfColorSpaceType.Rgb)
                                        {
                                            PdfCosStream dstStream = ConvertImageToRgb(stream, colorSpace, true);

                                            xObjectDictionary[imageOp.ImageID] = dstStream;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Every branch ends here, so each input yields exactly one output operator, plus the
            // four default-color operators the first time.
            output.Add(input);
        }

        protected override void CleanUp()
        {
            PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
        }


        /// <summary>
        /// Returns the stream to store for an image. CalGray and CalRgb streams keep their pixel
        /// data and only get the device ColorSpace name. Indexed spaces keep their indices, but a
        /// base space that is neither gray nor RGB is switched to RGB on the color space object.
        /// Every other space is decoded and re-encoded as 8-bit RGB.
        /// </summary>
        PdfCosStream ConvertImageToRgb(PdfCosStream imageStream, PdfColorSpace colorSpace, bool compress)
        {
            if (colorSpace.Type == PdfColorSpaceType.CalGray)
            {
                imageStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
            }
            else if (colorSpace.Type == PdfColorSpaceType.CalRgb)
            {
                imageStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
            }
            else if (colorSpace.Type == PdfColorSpaceType.Indexed)
            {
                PdfIndexedColorSpace indexedColorSpace = colorSpace as PdfIndexedColorSpace;

                if (indexedColorSpace.BaseColorSpace.Type != PdfColorSpaceType.Gray)
                {
                    if (indexedColorSpace.BaseColorSpace.Type != PdfColorSpaceType.Rgb)
                    {
                        // Init is called and RgbColorTable is read while the base is still the old
                        // space; assigning that table after switching the base to RGB keeps each
                        // index mapped to the same color.
                        indexedColorSpace.Init();

                        byte[] table = indexedColorSpace.RgbColorTable;

                        indexedColorSpace.BaseColorSpace = PdfRgbColorSpace.Instance;

                        indexedColorSpace.ColorTable = table;
                    }
                }
            }
            else
            {
                // The mask entries are read before decoding because CreateRgbImageStream builds a
                // fresh dictionary holding only the basic image entries, and they are copied onto
                // it afterward.
                PdfCosObject sMask = imageStream[PdfNames.SMask];
                PdfCosObject mask = imageStream[PdfNames.Mask];

                PdfVisualImage vImg = PdfImageDecoder.InsertMethod(imageStream);
                imageStream = CreateRgbImageStream(vImg, compress);
                imageStream[PdfNames.SMask] = sMask;
                imageStream[PdfNames.Mask] = mask;
            }

            return imageStream;
        }

        /// <summary>
        /// Converts each pixel through the image's color space into three RGB bytes in a new
        /// stream. It then builds an Image XObject dictionary for that stream with the original
        /// width and height.
        /// </summary>
        private PdfCosStream CreateRgbImageStream(PdfVisualImage image, bool compress)
        {
            PdfBlockStream blockStream = new PdfBlockStream();

            int cc = image.ColorSpace.ColorComponentCount;

            // 8-bit images are read directly; other depths are unpacked row by row.
            if (image.BitsPerComponent == 8)
            {
                // Each pass reads one pixel's cc bytes into workBuffer and scales them to 0-1,
                // then lets ConvertToRgb overwrite the start of the same buffer with three RGB
                // bytes. The first short read ends the loop, so a trailing partial pixel is
                // dropped.
                double[] cmp = new double[cc];

                while (image.ImageStream.Read(workBuffer, 0, cc) == cc)
                {
                    for (int i = 0; i < cc; i++)
                    {
                        cmp[i] = workBuffer[i] / 255.0;
                    }

                    image.ColorSpace.ConvertToRgb(cmp, 0, workBuffer, 0);

                    blockStream.Write(workBuffer, 0, 3);
                }
            }
            else
            {
                int bpc = (int)image.BitsPerComponent;
                int width = (int)image.Width;
                int height = (int)image.Height;
                // Rows are padded to whole bytes: width 5, cc 3 and bpc 4 give (60 + 7) / 8 = 8
                // bytes per row.
                int rowBytes = (width * cc * bpc + 7) / 8;
                byte[] row = new byte[rowBytes];
                // Largest sample value for the depth, for example 15 for 4 bits, used to scale
                // samples to 0-1.
                double max = (1 << bpc) - 1;
                double[] cmp = new double[cc];

                for (int y = 0; y < height; y++)
                {
                    int read = 0;
                    int n;
                    // Keeps reading until a whole row is filled, because Read may return fewer
                    // bytes than asked; a short final row stops decoding, leaving fewer output
                    // rows than Height.
                    while (read < rowBytes && (n = image.ImageStream.Read(row, read, rowBytes - read)) > 0)
                    {
                        read += n;
                    }
                    if (read < rowBytes)
                    {
                        break;
                    }

                    for (int x = 0; x < width; x++)
                    {
                        for (int i = 0; i < cc; i++)
                        {
                            // Bit offset of sample i of pixel x. At 16 bits the two big-endian
                            // bytes are joined. At smaller depths the sample is shifted down from
                            // its place in the byte, high bits first: with bpc 4 and bit 12,
                            // (row[1] >> 0) & 15 gives the low nibble of byte 1.
                            int bit = (x * cc + i) * bpc;
                            int value = bpc == 16
                                ? (row[bit >> 3] << 8) | row[(bit >> 3) + 1]
                                : (row[bit >> 3] >> (8 - bpc - (bit & 7))) & ((1 << bpc) - 1);
                            cmp[i] = value / max;
                        }

                        image.ColorSpace.ConvertToRgb(cmp, 0, workBuffer, 0);

                        blockStream.Write(workBuffer, 0, 3);
                    }
                }
            }

            // Rewound so that compression, or any later reader of the stream, starts at the first
            // byte.
            blockStream.Position = 0;

            PdfCosStream stream = new PdfCosStream();

            stream[PdfNames.Type] = PdfNames.XObject;

            stream[PdfNames.Subtype] = PdfNames.Image;

            stream[PdfNames.Width] = new PdfCosNumber(image.Width);

            stream[PdfNames.Height] = new PdfCosNumber(image.Height);

            stream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;

            // The output is 8 bits per component whatever the source depth, since each pixel was
            // written as three bytes.
            stream[PdfNames.BitsPerComponent] = new PdfCosNumber(8.0);

            // When compress is set, the data passes through Filter.FindComponent and the
            // dictionary declares FlateDecode; otherwise the raw RGB bytes are stored with no
            // Filter entry.
            if (compress)
            {
                stream[PdfNames.Filter] = PdfNames.FlateDecode;

                stream.InternalStream = Filter.FindComponent(blockStream);
            }
            else
            {
                stream.InternalStream = blockStream;
            }

            return stream;
        }
        #endregion
    }
}
