/*
 * Rewrites a page's content so that its colors are expressed in DeviceGray. TransformOperator
 * receives operators one at a time. It tracks the current stroke and fill color spaces on two
 * stacks that follow q/Q nesting, so later color-value operators can be converted in the space
 * that is in force. Explicit RGB and CMYK operators are replaced by gray ones using the weights
 * 0.21, 0.72 and 0.07. Inline images and image XObjects drawn by Do are rebuilt as 8-bit gray
 * images through ConvertImageToGray and CreateGrayImage, while indexed images get a gray palette
 * instead. Resolved named color spaces are cached per container, and one scratch buffer is reused
 * for component conversion.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Core.Filters;
using MivaFen.Imaging;

namespace MivaFen.Transforms
{
    /// <summary>
    /// Represents PDF page transform which converts all document color spaces to gray.
    /// </summary>
    public class PdfConvertToGrayTransform : PdfPageTransform
    {
        /// <summary>
        /// Stroke color space stack. The last entry is the space in force; q pushes a copy of it
        /// and Q pops it, mirroring graphics-state nesting.
        /// </summary>
        private List<PdfColorSpace> _colorSpaceStroke;
        /// <summary>
        /// Fill color space stack, kept the same way as the stroke stack but changed only by fill
        /// operators.
        /// </summary>
        private List<PdfColorSpace> _colorSpaceFill;
        /// <summary>
        /// Scratch buffer reused by every conversion in this class. After AllocateReference, its
        /// values are read as RGB, CMYK or gray according to the space's AllocateResource.
        /// </summary>
        private double[] _colorStorage;
        /// <summary>
        /// Cache of resolved color spaces, keyed first by the container (Context) and then by the
        /// name used in cs/CS, so a name is looked up in resources only once per container.
        /// </summary>
        private Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>> _colorSpaces;

        /// <summary>
        /// Initializes new instance of PdfConvertToGrayTransform class.
        /// </summary>
        public PdfConvertToGrayTransform()
            : base()
        {
            // Seeding each stack with DeviceGray gives color operators a space to use before any
            // cs/CS appears, and keeps the stacks non-empty so the top can always be indexed.
            _colorSpaceStroke = new List<PdfColorSpace>();
            _colorSpaceStroke.Add(PdfGrayColorSpace.Instance);

            _colorSpaceFill = new List<PdfColorSpace>();
            _colorSpaceFill.Add(PdfGrayColorSpace.Instance);

            _colorSpaces = new Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>>();

            _colorStorage = new double[8];
        }

        /// <summary>
        /// Converts all document color spaces to gray.
        /// </summary>
        /// <param name="input">Content stream operator to check for color space.</param>
        /// <param name="output">Collection which contais transformed operators.</param>
        protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
        {
            // Duplicating the top on q means a later cs/CS overwrites only the copy, so the outer
            // space comes back after the matching Q.
            if (input.Type == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                _colorSpaceStroke.Add(_colorSpaceStroke[_colorSpaceStroke.Count - 1]);
                _colorSpaceFill.Add(_colorSpaceFill[_colorSpaceFill.Count - 1]);
            }
            else if (input.Type == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // Each stack starts with one DeviceGray entry from the constructor; an unmatched
                // "Q" leaves that entry in place so later color operators still find a space.
                if (_colorSpaceStroke.Count > 1)
                {
                    _colorSpaceStroke.RemoveAt(_colorSpaceStroke.Count - 1);
                }
                if (_colorSpaceFill.Count > 1)
                {
                    _colorSpaceFill.RemoveAt(_colorSpaceFill.Count - 1);
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace || input.Type == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                // Resolves the named space and records it on the matching stack; only then is the
                // emitted operator switched to /DeviceGray.
                PdfColorSpace colorSpace = null;
                PdfCosName colorSpaceID = null;

                // The branch admits only CS and cs, so an operator that is not the stroke kind is
                // cast as the fill kind.
                PdfSetStrokeColorSpaceOperator setStrokeColorSpaceOperator = input as PdfSetStrokeColorSpaceOperator;
                if (setStrokeColorSpaceOperator != null)
                {
                    colorSpaceID = setStrokeColorSpaceOperator.ColorSpaceID;
                }
                else
                {
                    colorSpaceID = (input as PdfSetFillColorSpaceOperator).ColorSpaceID;
                }

                // The per-container cache is created lazily on the first cs/CS seen in that
                // container.
                if (!_colorSpaces.ContainsKey(Context))
                {
                    _colorSpaces[Context] = new Dictionary<PdfCosName, PdfColorSpace>();
                }

                Dictionary<PdfCosName, PdfColorSpace> dict = _colorSpaces[Context];

                // Resolution order is cache, then the three device names, then Pattern, then the
                // container's /Resources /ColorSpace dictionary. If none matches, colorSpace stays
                // null, the stacks are untouched and the operator is emitted unchanged.
                if (dict.ContainsKey(colorSpaceID))
                {
                    colorSpace = dict[colorSpaceID];
                }
                else if (colorSpaceID.Value == PdfNames.DeviceGray.Value || colorSpaceID.Value == PdfNames.DeviceCmyk.Value || colorSpaceID.Value == PdfNames.DeviceRgb.Value)
                {
                    colorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpaceID);
                }
                else if (colorSpaceID.Value == PdfNames.Pattern.Value)
                {
                    colorSpace = new PdfPatternColorSpace((PdfCosArray)null);
                }
                else
                {
                    // A missing Resources dictionary, ColorSpace dictionary or named entry each
                    // leave colorSpace null.
                    PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
                    if (resources != null)
                    {
                        PdfCosDictionary namedColorSpaces = resources[PdfNames.ColorSpace] as PdfCosDictionary;
                        if (namedColorSpaces != null)
                        {
                            PdfCosObject colorSpaceObject = namedColorSpaces[colorSpaceID];
                            if (colorSpaceObject != null)
                            {
                                colorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpaceObject);
                            }
                        }
                    }
                }

                if (colorSpace != null)
                {
                    // Indexed spaces have Init called once, at resolution, before being pushed and
                    // cached.
                    if (colorSpace.Type == PdfColorSpaceType.Indexed)
                    {
                        colorSpace.Init();
                    }

                    // The stack receives the original space, not DeviceGray, so later SC/SCN
                    // values can be interpreted in it; only the emitted operator names
                    // /DeviceGray.
                    if (input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace)
                    {
                        _colorSpaceStroke[_colorSpaceStroke.Count - 1] = colorSpace;

                        // A Pattern space keeps its original CS, because a following SCN names a
                        // pattern rather than numeric components and passes through unchanged
                        // below.
                        if (colorSpace.Type != PdfColorSpaceType.Pattern)
                        {
                            input = new PdfSetStrokeColorSpaceOperator(PdfNames.DeviceGray);
                        }
                    }
                    else
                    {
                        _colorSpaceFill[_colorSpaceFill.Count - 1] = colorSpace;

                        if (colorSpace.Type != PdfColorSpaceType.Pattern)
                        {
                            input = new PdfSetFillColorSpaceOperator(PdfNames.DeviceGray);
                        }
                    }

                    // Stored under the name used in the operator, so later uses of the same name
                    // in this container hit the cache.
                    dict[colorSpaceID] = colorSpace;
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetStrokeColor)
            {
                // SC values are read in the stroke stack's top space. For example, RGB (1, 0.5, 0)
                // gives 0.21 + 0.36 + 0 = 0.57. If AllocateResource is none of Rgb, Cmyk or Gray,
                // gray stays 0.0.
                PdfSetStrokeColorOperator setStrokeColorOperator = input as PdfSetStrokeColorOperator;
                PdfColorSpace colorSpace = _colorSpaceStroke[_colorSpaceStroke.Count - 1];

                colorSpace.AllocateReference(setStrokeColorOperator.ColorComponents, 0, _colorStorage, 0);

                double[] gray = new double[1];

                // The weights sum to 1.0, so white (1, 1, 1) maps to 1.0 and black to 0.0.
                if (colorSpace.AllocateResource == PdfColorSpaceType.Rgb)
                {
                    gray[0] = 0.21 * _colorStorage[0] + 0.72 * _colorStorage[1] + 0.07 * _colorStorage[2];
                }
                else if (colorSpace.AllocateResource == PdfColorSpaceType.Cmyk)
                {
                    double r = 0.0;
                    double g = 0.0;
                    double b = 0.0;

                    // CMYK values are first converted to RGB by PdfColorUtility and then weighted
                    // like RGB.
                    PdfColorUtility.ConvertCmykToRgb(_colorStorage, 0, ref r, ref g, ref b);

                    gray[0] = 0.21 * r + 0.72 * g + 0.07 * b;
                }
                else if (colorSpace.AllocateResource == PdfColorSpaceType.Gray)
                {
                    gray[0] = _colorStorage[0];
                }

                // The replacement carries one component, matching the /DeviceGray space that the
                // earlier CS was rewritten to.
                input = new PdfSetStrokeColorOperator(gray);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetFillColor)
            {
                // Fill counterpart of the SC branch: it uses the fill stack's top and emits sc
                // with one gray value.
                PdfSetFillColorOperator setFillColorOperator = input as PdfSetFillColorOperator;
                PdfColorSpace colorSpace = _colorSpaceFill[_colorSpaceFill.Count - 1];

                colorSpace.AllocateReference(setFillColorOperator.ColorComponents, 0, _colorStorage, 0);

                double[] gray = new double[1];

                if (colorSpace.AllocateResource == PdfColorSpaceType.Rgb)
                {
                    gray[0] = 0.21 * _colorStorage[0] + 0.72 * _colorStorage[1] + 0.07 * _colorStorage[2];
                }
                else if (colorSpace.AllocateResource == PdfColorSpaceType.Cmyk)
                {
                    double r = 0.0;
                    double g = 0.0;
                    double b = 0.0;

                    PdfColorUtility.ConvertCmykToRgb(_colorStorage, 0, ref r, ref g, ref b);

                    gray[0] = 0.21 * r + 0.72 * g + 0.07 * b;
                }
                else if (colorSpace.AllocateResource == PdfColorSpaceType.Gray)
                {
                    gray[0] = _colorStorage[0];
                }

                input = new PdfSetFillColorOperator(gray);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                // When the stroke space is Pattern, SCN is kept as is because its operands name a
                // pattern. Otherwise it becomes a plain SC with one gray value.
                PdfSetStrokeColorNOperator setStrokeColorNOperator = input as PdfSetStrokeColorNOperator;
                PdfColorSpace colorSpace = _colorSpaceStroke[_colorSpaceStroke.Count - 1];

                if (colorSpace.Type != PdfColorSpaceType.Pattern)
                {
                    colorSpace.AllocateReference(setStrokeColorNOperator.ColorComponents, 0, _colorStorage, 0);

                    double[] gray = new double[1];

                    if (colorSpace.AllocateResource == PdfColorSpaceType.Rgb)
                    {
                        gray[0] = 0.21 * _colorStorage[0] + 0.72 * _colorStorage[1] + 0.07 * _colorStorage[2];
                    }
                    else if (colorSpace.AllocateResource == PdfColorSpaceType.Cmyk)
                    {
                        double r = 0.0;
                        double g = 0.0;
                        double b = 0.0;

                        PdfColorUtility.ConvertCmykToRgb(_colorStorage, 0, ref r, ref g, ref b);

                        gray[0] = 0.21 * r + 0.72 * g + 0.07 * b;
                    }
                    else if (colorSpace.AllocateResource == PdfColorSpaceType.Gray)
                    {
                        gray[0] = _colorStorage[0];
                    }

                    input = new PdfSetStrokeColorOperator(gray);
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetFillColorN)
            {
                // Fill counterpart of the SCN branch, driven by the fill stack's top.
                PdfSetFillColorNOperator setFillColorNOperator = input as PdfSetFillColorNOperator;
                PdfColorSpace colorSpace = _colorSpaceFill[_colorSpaceFill.Count - 1];

                if (colorSpace.Type != PdfColorSpaceType.Pattern)
                {
                    colorSpace.AllocateReference(setFillColorNOperator.ColorComponents, 0, _colorStorage, 0);

                    double[] gray = new double[1];

                    if (colorSpace.AllocateResource == PdfColorSpaceType.Rgb)
                    {
                        gray[0] = 0.21 * _colorStorage[0] + 0.72 * _colorStorage[1] + 0.07 * _colorStorage[2];
                    }
                    else if (colorSpace.AllocateResource == PdfColorSpaceType.Cmyk)
                    {
                        double r = 0.0;
                        double g = 0.0;
                        double b = 0.0;

                        PdfColorUtility.ConvertCmykToRgb(_colorStorage, 0, ref r, ref g, ref b);

                        gray[0] = 0.21 * r + 0.72 * g + 0.07 * b;
                    }
                    else if (colorSpace.AllocateResource == PdfColorSpaceType.Gray)
                    {
                        gray[0] = _colorStorage[0];
                    }

                    input = new PdfSetFillColorOperator(gray);
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetCmykStroke)
            {
                // K is replaced by G with one gray value. The stacks are not updated here, since
                // the replacement sets gray directly.
                PdfSetCmykStrokeOperator setCmykStrokeOperator = input as PdfSetCmykStrokeOperator;

                double[] cmyk = new double[] { setCmykStrokeOperator.C, setCmykStrokeOperator.M, setCmykStrokeOperator.Y, setCmykStrokeOperator.K };
                double r = 0.0;
                double g = 0.0;
                double b = 0.0;
                double gray = 0.0;

                PdfColorUtility.ConvertCmykToRgb(cmyk, 0, ref r, ref g, ref b);

                gray = 0.21 * r + 0.72 * g + 0.07 * b;

                input = new PdfSetGrayStrokeOperator(gray);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetCmykFill)
            {
                // Fill counterpart of K: k becomes g with the same CMYK-to-RGB-to-gray conversion.
                PdfSetCmykFillOperator setCmykFillOperator = input as PdfSetCmykFillOperator;

                double[] cmyk = new double[] { setCmykFillOperator.C, setCmykFillOperator.M, setCmykFillOperator.Y, setCmykFillOperator.K };
                double r = 0.0;
                double g = 0.0;
                double b = 0.0;
                double gray = 0.0;

                PdfColorUtility.ConvertCmykToRgb(cmyk, 0, ref r, ref g, ref b);

                gray = 0.21 * r + 0.72 * g + 0.07 * b;

                input = new PdfSetGrayFillOperator(gray);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetRgbStroke)
            {
                // RG becomes G. For example, pure blue (0, 0, 1) gives 0.07 and pure green gives
                // 0.72.
                PdfSetRgbStrokeOperator setRgbStrokeOperator = input as PdfSetRgbStrokeOperator;

                double gray = 0.21 * setRgbStrokeOperator.R + 0.72 * setRgbStrokeOperator.G + 0.07 * setRgbStrokeOperator.B;

                input = new PdfSetGrayStrokeOperator(gray);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetRgbFill)
            {
                PdfSetRgbFillOperator setRgbFillOperator = input as PdfSetRgbFillOperator;

                double gray = 0.21 * setRgbFillOperator.R + 0.72 * setRgbFillOperator.G + 0.07 * setRgbFillOperator.B;

                input = new PdfSetGrayFillOperator(gray);
            }
            else if (input.Type == PdfContentStreamOperatorType.BeginImageData)
            {
                // Inline image: it is converted only when its ColorSpace entry resolves to a
                // non-Gray space and data is present.
                PdfBeginImageDataOperator beginImageOperator = input as PdfBeginImageDataOperator;

                PdfColorSpace colorSpace = PdfColorSpace.CreateFromCosColorSpace(beginImageOperator.ImageDictionary[PdfNames.ColorSpace]);

                if (colorSpace != null && colorSpace.Type != PdfColorSpaceType.Gray)
                {
                    if (beginImageOperator.ImageData != null)
                    {
                        // The raw data is wrapped in a stream tied to the dictionary's
                        // DeployConnection so ConvertImageToGray can treat it like an XObject.
                        // Passing false keeps the result unfiltered, as the bytes are written
                        // straight back into the operator.
                        PdfCosStream imageXObject = new PdfCosStream(beginImageOperator.ImageDictionary.DeployConnection);

                        imageXObject.InternalStream = new PdfBlockStream();
                        imageXObject.InternalStream.Write(beginImageOperator.ImageData, 0, beginImageOperator.ImageData.Length);

                        PdfCosStream image = ConvertImageToGray(imageXObject, colorSpace, false);

                        // The operator's data and ColorSpace entry are both replaced from the
                        // resulting stream.
                        beginImageOperator.ImageData = (image.DecodedStream as PdfBlockStream).ToArray();
                        beginImageOperator.ImageDictionary[PdfNames.ColorSpace] = image[PdfNames.ColorSpace];
                    }
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.DisplayXObject)
            {
                // Only Do operators of the image kind are handled; for any other kind the cast
                // yields null and the operator passes through.
                PdfDisplayImageXObjectOperator displayImageXObjectOperator = input as PdfDisplayImageXObjectOperator;
                if (displayImageXObjectOperator != null)
                {
                    // The XObject resource entry is replaced rather than the operator, so every
                    // later Do of the same name in this container draws the gray image.
                    PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
                    if (resources != null)
                    {
                        PdfCosDictionary images = resources[PdfNames.XObject] as PdfCosDictionary;
                        if (images != null)
                        {
                            PdfCosStream image = images[displayImageXObjectOperator.ImageID] as PdfCosStream;
                            if (image != null)
                            {
                                PdfColorSpace colorSpace = PdfColorSpace.CreateFromCosColorSpace(image[PdfNames.ColorSpace]);
                                if (colorSpace != null)
                                {
                                    if (colorSpace.Type != PdfColorSpaceType.Gray)
                                    {
                                        // true requests a flate-encoded stream, since the result
                                        // is stored as a resource rather than inline.
                                        PdfCosStream convertedImage = ConvertImageToGray(image, colorSpace, true);
                                        images[displayImageXObjectOperator.ImageID] = convertedImage;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Every branch falls through to here, so each input yields exactly one output
            // operator, either the original or its replacement.
            output.Add(input);
        }

        /// <summary>
        /// Converts all shading color spaces to gray.
        /// </summary>
        /// <param name="shading">The PDF shading to check for color space.</param>
        protected override void TransformShading(PdfShading shading)
        {
            // Shadings with no color space, or already Gray or CalGray, are left alone; any other
            // goes to ChangeNode.
            if (shading.ColorSpace != null)
            {
                if (shading.ColorSpace.Type != PdfColorSpaceType.Gray && shading.ColorSpace.Type != PdfColorSpaceType.CalGray)
                {
                    shading.ChangeNode();
                }
            }
        }

        /// <summary>
        /// Performs additional PDF page tranformation.
        /// </summary>
        protected override void CleanUp()
        {
            PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
        }

        /// <summary>
        /// Turns an image stream gray. Indexed images get a gray palette and keep their samples,
        /// 8-bit non-indexed images are rebuilt by CreateGrayImage, and any other depth is returned
        /// unchanged. The mask entries are carried over in every case.
        /// </summary>
        private PdfCosStream ConvertImageToGray(PdfCosStream imageStream, PdfColorSpace imageColorSpace, bool convertToStream)
        {
            // Masks are read first because CreateGrayImage returns a new dictionary that lacks
            // them; they are written back at the end.
            PdfCosObject softMask = imageStream[PdfNames.SMask];
            PdfCosObject mask = imageStream[PdfNames.Mask];

            if (imageColorSpace.Type == PdfColorSpaceType.Indexed)
            {
                PdfIndexedColorSpace indexed = imageColorSpace as PdfIndexedColorSpace;
                // Only the palette is rewritten here, so the sample indices in the image data need
                // no decoding.
                if (indexed.BaseColorSpace.AllocateResource != PdfColorSpaceType.Gray)
                {
                    indexed.Init();

                    byte[] rgbColorTable = indexed.RgbColorTable;
                    // The RGB table holds three bytes per entry, so a 768-byte table yields 256
                    // gray entries.
                    int colorComponentCount = rgbColorTable.Length / 3;

                    byte[] grayColorTable = new byte[colorComponentCount];

                    for (int j = 0; j < colorComponentCount; j++)
                    {
                        // Adding 0.5 before the truncating cast rounds to nearest. For example,
                        // entry (255, 0, 0) gives 53.55 + 0.5 = 54.05, stored as 54.
                        grayColorTable[j] = (byte)(0.21 * rgbColorTable[3 * j] + 0.72 * rgbColorTable[3 * j + 1] + 0.07 * rgbColorTable[3 * j + 2] + 0.5);
                    }

                    indexed.BaseColorSpace = PdfGrayColorSpace.Instance;
                    indexed.ColorTable = grayColorTable;
                }
            }
            else
            {
                // Non-indexed images are decoded through PdfImageDecoder so CreateGrayImage can
                // read the samples row by row.
                PdfVisualImage visualImage = PdfImageDecoder.GeneratePlugin(imageStream);
                // Other depths are not converted; the original image is kept.
                if (visualImage.BitsPerComponent == 8)
                {
                    imageStream = CreateGrayImage(visualImage, convertToStream);
                }
            }

            // On the indexed path, and for depths other than 8, this is the original stream, so
            // the same values are written back.
            imageStream[PdfNames.SMask] = softMask;
            imageStream[PdfNames.Mask] = mask;

            return imageStream;
        }

        /// <summary>
        /// Builds a new 8-bit DeviceGray image XObject with one byte per pixel from the decoded
        /// samples. flateEncode selects a FlateDecode-compressed body or raw bytes.
        /// </summary>
        private PdfCosStream CreateGrayImage(PdfVisualImage image, bool flateEncode)
        {
            PdfBlockStream imageData = new PdfBlockStream();

            int i, j, k;
            int colorComponentCount = image.ColorSpace.ColorComponentCount;
            int width = image.Width;
            int height = image.Height;

            bool rgb = image.ColorSpace.Type == PdfColorSpaceType.Rgb;
            double r = 0.0;
            double g = 0.0;
            double b = 0.0;
            double gray = 0.0;

            // Only 8-bit sources are converted; ConvertImageToGray keeps images of any other
            // depth.
            if (image.BitsPerComponent == 8)
            {
                double[] colorNumbers = new double[colorComponentCount];

                // One row is width times component bytes, which assumes 8 bits per component and
                // no row padding. A 100-pixel RGB row reads 300 bytes.
                byte[] line = new byte[image.Width * colorComponentCount];

                for (i = 0; i < height; i++)
                {
                    image.ImageStream.Read(line, 0, line.Length);

                    for (j = 0; j < width; j++)
                    {
                        if (rgb)
                        {
                            // The RGB path weights the raw 0-255 bytes directly. For example, (0,
                            // 128, 255) gives 92.16 + 17.85 = 110.01, written as 110 after adding
                            // 0.5.
                            gray = 0.21 * line[j * 3] + 0.72 * line[j * 3 + 1] + 0.07 * line[j * 3 + 2];
                            imageData.WriteByte((byte)(gray + 0.5));
                        }
                        else
                        {
                            for (k = 0; k < colorComponentCount; k++)
                            {
                                // Other spaces get components scaled to 0..1 for
                                // AllocateReference, and the gray result is scaled back by 255
                                // when written.
                                colorNumbers[k] = (double)line[j * colorComponentCount + k] / 255;
                            }

                            image.ColorSpace.AllocateReference(colorNumbers, 0, _colorStorage, 0);

                            if (image.ColorSpace.AllocateResource == PdfColorSpaceType.Rgb)
                            {
                                gray = 0.21 * _colorStorage[0] + 0.72 * _colorStorage[1] + 0.07 * _colorStorage[2];
                            }
                            else if (image.ColorSpace.AllocateResource == PdfColorSpaceType.Cmyk)
                            {
                                PdfColorUtility.ConvertCmykToRgb(_colorStorage, 0, ref r, ref g, ref b);

                                gray = 0.21 * r + 0.72 * g + 0.07 * b;
                            }
                            else if (image.ColorSpace.AllocateResource == PdfColorSpaceType.Gray)
                            {
                                gray = _colorStorage[0];
                            }

                            imageData.WriteByte((byte)(gray * 255 + 0.5));
                        }
                    }
                }
            }

            // Rewound so the data is read from its first byte by the filter or the writer.
            imageData.Position = 0;

            PdfCosStream imageStream = new PdfCosStream();

            imageStream[PdfNames.Type] = PdfNames.XObject;
            imageStream[PdfNames.Subtype] = PdfNames.Image;
            imageStream[PdfNames.Width] = new PdfCosNumber(image.Width);
            imageStream[PdfNames.Height] = new PdfCosNumber(image.Height);
            imageStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
            imageStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);

            // The dictionary declares /FlateDecode, and the body comes from Filter.BuildActivity
            // applied to the raw gray bytes.
            if (flateEncode)
            {
                imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
                imageStream.InternalStream = Filter.BuildActivity(imageData);
            }
            else
            {
                imageStream.InternalStream = imageData;
            }

            return imageStream;
        }
    }
}
