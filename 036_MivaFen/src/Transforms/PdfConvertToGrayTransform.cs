/*
 * Rewrites a page's content-stream operators so that color is expressed in gray: color-setting
 * operators are replaced by gray ones, and non-gray images are re-encoded as DeviceGray.
 * TransformOperator keeps two stacks of current color spaces, one for stroke and one for fill. The
 * save and restore operators push and pop these stacks, so each color value is read in the space
 * in force at that point. Color space names are resolved once per content-stream container and
 * then cached. Gray is computed as 0.21 R + 0.72 G + 0.07 B, and CMYK is first turned into RGB by
 * PdfColorUtility. Images go through ConvertImageToGray, which either rewrites an indexed palette
 * or calls CreateGrayImage to build a new 8-bit stream.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Imaging;
using MivaFen.Win;
using System.Collections.Generic;

namespace MivaFen.Transforms;

public class PdfConvertToGrayTransform : PdfPageTransform
{
    /// <summary>
    /// Stack of stroke color spaces, with the last element in force. It starts with one gray entry,
    /// and restore never removes that entry, so reading the top is always possible.
    /// </summary>
    private List<PdfColorSpace> strokeColorSpaces;

    /// <summary>
    /// Fill counterpart of strokeColorSpaces, kept in step with it by the same save and restore
    /// handling.
    /// </summary>
    private List<PdfColorSpace> fillColorSpaces;

    /// <summary>
    /// Shared scratch buffer that every conversion passes to ConnectMemory and then reads. Values
    /// from one call are overwritten by the next, so they are only read right after the call that
    /// filled them.
    /// </summary>
    private double[] colorComponents;

    /// <summary>
    /// Resolved color spaces keyed first by the current Context and then by resource name. The same
    /// name under a different container is therefore looked up again against that container's own
    /// resources.
    /// </summary>
    private Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>> colorSpaceCache;

    public PdfConvertToGrayTransform()
    {
        strokeColorSpaces = new List<PdfColorSpace>();
        strokeColorSpaces.Add(PdfGrayColorSpace.Instance);
        fillColorSpaces = new List<PdfColorSpace>();
        fillColorSpaces.Add(PdfGrayColorSpace.Instance);
        colorSpaceCache = new Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>>();
        colorComponents = new double[8];
    }

    protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
    {
        // Save pushes a copy of the top entry on both stacks, so a color space set inside the
        // saved state is dropped again by the matching restore.
        if (input.Type == PdfContentStreamOperatorType.SaveGraphicsState)
        {
            strokeColorSpaces.Add(strokeColorSpaces[strokeColorSpaces.Count - 1]);
            fillColorSpaces.Add(fillColorSpaces[fillColorSpaces.Count - 1]);
        }
        else if (input.Type == PdfContentStreamOperatorType.RestoreGraphicsState)
        {
            // A restore pops the top entry; an unbalanced restore keeps the initial entry so the
            // next color operator still finds a last element.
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
            PdfColorSpace pdfColorSpace = null;
            PdfCosName pdfCosName = null;
            // Exactly one of the two casts succeeds, because the branch only admits the stroke and
            // fill color space types.
            PdfSetStrokeColorSpaceOperator pdfSetStrokeColorSpaceOperator = input as PdfSetStrokeColorSpaceOperator;
            if (pdfSetStrokeColorSpaceOperator != null)
            {
                pdfCosName = pdfSetStrokeColorSpaceOperator.ColorSpaceID;
            }
            else
            {
                PdfSetFillColorSpaceOperator pdfSetFillColorSpaceOperator = input as PdfSetFillColorSpaceOperator;
                pdfCosName = pdfSetFillColorSpaceOperator.ColorSpaceID;
            }
            // One inner dictionary is created lazily per Context, the first time a color space
            // operator is seen there.
            if (!colorSpaceCache.ContainsKey(base.Context))
            {
                colorSpaceCache[base.Context] = new Dictionary<PdfCosName, PdfColorSpace>();
            }
            Dictionary<PdfCosName, PdfColorSpace> dictionary = colorSpaceCache[base.Context];
            // A cache hit skips every lookup below, so a name resolves the same way each time
            // within one container.
            if (dictionary.ContainsKey(pdfCosName))
            {
                pdfColorSpace = dictionary[pdfCosName];
            }
            else if (pdfCosName.Value == ActivatorEditor.ConnectActivity(14929) || pdfCosName.Value == ActivatorEditor.ConnectActivity(14950) || pdfCosName.Value == ActivatorEditor.ConnectActivity(14906))
            {
                // A name equal to one of three fixed values from ActivatorEditor.ConnectActivity
                // is built directly from the name, without a resource lookup.
                pdfColorSpace = PdfColorSpace.CreateFromCosColorSpace(pdfCosName);
            }
            else if (pdfCosName.Value == ActivatorEditor.ConnectActivity(14973))
            {
                // The fourth fixed value gives a pattern color space built with no array.
                pdfColorSpace = new PdfPatternColorSpace((PdfCosArray)null);
            }
            else
            {
                // Any other name is looked up in the container's Resources and then its ColorSpace
                // dictionary. If Resources, ColorSpace or the entry is missing, pdfColorSpace
                // stays null.
                PdfCosDictionary resources = base.Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                {
                    PdfCosDictionary colorSpaces = resources[PdfNames.ColorSpace] as PdfCosDictionary;
                    if (colorSpaces != null)
                    {
                        PdfCosObject pdfCosObject = colorSpaces[pdfCosName];
                        if (pdfCosObject != null)
                        {
                            pdfColorSpace = PdfColorSpace.CreateFromCosColorSpace(pdfCosObject);
                        }
                    }
                }
            }
            // When nothing resolves, the stacks and the cache are left alone and the original
            // operator is emitted unchanged.
            if (pdfColorSpace != null)
            {
                // An indexed space is initialized here before any color value is interpreted in
                // it.
                if (pdfColorSpace.Type == PdfColorSpaceType.Indexed)
                {
                    pdfColorSpace.Init();
                }
                if (input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace)
                {
                    strokeColorSpaces[strokeColorSpaces.Count - 1] = pdfColorSpace;
                    // The real space goes on the stack, but the operator emitted selects
                    // DeviceGray, so later gray values match. A pattern space keeps its original
                    // operator, and the N operators below also leave pattern colors untouched.
                    if (pdfColorSpace.Type != PdfColorSpaceType.Pattern)
                    {
                        input = new PdfSetStrokeColorSpaceOperator(PdfNames.DeviceGray);
                    }
                }
                else
                {
                    fillColorSpaces[fillColorSpaces.Count - 1] = pdfColorSpace;
                    if (pdfColorSpace.Type != PdfColorSpaceType.Pattern)
                    {
                        input = new PdfSetFillColorSpaceOperator(PdfNames.DeviceGray);
                    }
                }
                // Only spaces that resolved are cached.
                dictionary[pdfCosName] = pdfColorSpace;
            }
        }
        else if (input.Type == PdfContentStreamOperatorType.SetStrokeColor)
        {
            PdfSetStrokeColorOperator pdfSetStrokeColorOperator = input as PdfSetStrokeColorOperator;
            // The value is read in the stroke space now on top of the stack. The space converts
            // the operands through ConnectMemory into colorComponents, and the switch then reads
            // that buffer according to IncreaseSelection.
            PdfColorSpace pdfColorSpace2 = strokeColorSpaces[strokeColorSpaces.Count - 1];
            pdfColorSpace2.ConnectMemory(pdfSetStrokeColorOperator.ColorComponents, 0, colorComponents, 0);
            double[] array = new double[1];
            // Example for RGB (1, 0.5, 0): 0.21 + 0.36 + 0 gives 0.57. A type not listed in the
            // switch leaves array[0] at 0.0.
            switch (pdfColorSpace2.IncreaseSelection)
            {
                case PdfColorSpaceType.Rgb:
                    array[0] = 0.21 * colorComponents[0] + 0.72 * colorComponents[1] + 0.07 * colorComponents[2];
                    break;
                case PdfColorSpaceType.Cmyk:
                    {
                        double red = 0.0;
                        double green = 0.0;
                        double blue = 0.0;
                        PdfColorUtility.ConvertCmykToRgb(colorComponents, 0, ref red, ref green, ref blue);
                        array[0] = 0.21 * red + 0.72 * green + 0.07 * blue;
                        break;
                    }
                case PdfColorSpaceType.Gray:
                    array[0] = colorComponents[0];
                    break;
            }
            // The replacement operator carries one component, which fits the DeviceGray space
            // chosen by the matching color space operator.
            input = new PdfSetStrokeColorOperator(array);
        }
        else if (input.Type == PdfContentStreamOperatorType.SetFillColor)
        {
            PdfSetFillColorOperator pdfSetFillColorOperator = input as PdfSetFillColorOperator;
            // Same conversion as the stroke case, but it reads the top of the fill stack.
            PdfColorSpace pdfColorSpace2 = fillColorSpaces[fillColorSpaces.Count - 1];
            pdfColorSpace2.ConnectMemory(pdfSetFillColorOperator.ColorComponents, 0, colorComponents, 0);
            double[] array = new double[1];
            switch (pdfColorSpace2.IncreaseSelection)
            {
                case PdfColorSpaceType.Rgb:
                    array[0] = 0.21 * colorComponents[0] + 0.72 * colorComponents[1] + 0.07 * colorComponents[2];
                    break;
                case PdfColorSpaceType.Cmyk:
                    {
                        double red = 0.0;
                        double green = 0.0;
                        double blue = 0.0;
                        PdfColorUtility.ConvertCmykToRgb(colorComponents, 0, ref red, ref green, ref blue);
                        array[0] = 0.21 * red + 0.72 * green + 0.07 * blue;
                        break;
                    }
                case PdfColorSpaceType.Gray:
                    array[0] = colorComponents[0];
                    break;
            }
            input = new PdfSetFillColorOperator(array);
        }
        else if (input.Type == PdfContentStreamOperatorType.SetStrokeColorN)
        {
            PdfSetStrokeColorNOperator pdfSetStrokeColorNOperator = input as PdfSetStrokeColorNOperator;
            PdfColorSpace pdfColorSpace2 = strokeColorSpaces[strokeColorSpaces.Count - 1];
            // With a pattern in force, the operands name a pattern, so the operator passes through
            // unchanged.
            if (pdfColorSpace2.Type != PdfColorSpaceType.Pattern)
            {
                pdfColorSpace2.ConnectMemory(pdfSetStrokeColorNOperator.ColorComponents, 0, colorComponents, 0);
                double[] array = new double[1];
                switch (pdfColorSpace2.IncreaseSelection)
                {
                    case PdfColorSpaceType.Rgb:
                        array[0] = 0.21 * colorComponents[0] + 0.72 * colorComponents[1] + 0.07 * colorComponents[2];
                        break;
                    case PdfColorSpaceType.Cmyk:
                        {
                            double red = 0.0;
                            double green = 0.0;
                            double blue = 0.0;
                            PdfColorUtility.ConvertCmykToRgb(colorComponents, 0, ref red, ref green, ref blue);
                            array[0] = 0.21 * red + 0.72 * green + 0.07 * blue;
                            break;
                        }
                    case PdfColorSpaceType.Gray:
                        array[0] = colorComponents[0];
                        break;
                }
                // A non-pattern value becomes a plain stroke color operator with one gray
                // component.
                input = new PdfSetStrokeColorOperator(array);
            }
        }
        else if (input.Type == PdfContentStreamOperatorType.SetFillColorN)
        {
            PdfSetFillColorNOperator pdfSetFillColorNOperator = input as PdfSetFillColorNOperator;
            PdfColorSpace pdfColorSpace2 = fillColorSpaces[fillColorSpaces.Count - 1];
            // Fill version of the pattern check above.
            if (pdfColorSpace2.Type != PdfColorSpaceType.Pattern)
            {
                pdfColorSpace2.ConnectMemory(pdfSetFillColorNOperator.ColorComponents, 0, colorComponents, 0);
                double[] array = new double[1];
                switch (pdfColorSpace2.IncreaseSelection)
                {
                    case PdfColorSpaceType.Rgb:
                        array[0] = 0.21 * colorComponents[0] + 0.72 * colorComponents[1] + 0.07 * colorComponents[2];
                        break;
                    case PdfColorSpaceType.Cmyk:
                        {
                            double red = 0.0;
                            double green = 0.0;
                            double blue = 0.0;
                            PdfColorUtility.ConvertCmykToRgb(colorComponents, 0, ref red, ref green, ref blue);
                            array[0] = 0.21 * red + 0.72 * green + 0.07 * blue;
                            break;
                        }
                    case PdfColorSpaceType.Gray:
                        array[0] = colorComponents[0];
                        break;
                }
                input = new PdfSetFillColorOperator(array);
            }
        }
        else if (input.Type == PdfContentStreamOperatorType.SetCmykStroke)
        {
            PdfSetCmykStrokeOperator pdfSetCmykStrokeOperator = input as PdfSetCmykStrokeOperator;
            // The four operands are packed into an array because ConvertCmykToRgb reads its input
            // from an array at an offset.
            double[] array = new double[4] { pdfSetCmykStrokeOperator.C, pdfSetCmykStrokeOperator.M, pdfSetCmykStrokeOperator.Y, pdfSetCmykStrokeOperator.K };
            double red = 0.0;
            double green = 0.0;
            double blue = 0.0;
            PdfColorUtility.ConvertCmykToRgb(array, 0, ref red, ref green, ref blue);
            // The CMYK operator is replaced by a gray operator, so there is no need to change the
            // stroke stack.
            input = new PdfSetGrayStrokeOperator(0.21 * red + 0.72 * green + 0.07 * blue);
        }
        else if (input.Type == PdfContentStreamOperatorType.SetCmykFill)
        {
            PdfSetCmykFillOperator pdfSetCmykFillOperator = input as PdfSetCmykFillOperator;
            double[] array = new double[4] { pdfSetCmykFillOperator.C, pdfSetCmykFillOperator.M, pdfSetCmykFillOperator.Y, pdfSetCmykFillOperator.K };
            double red = 0.0;
            double green = 0.0;
            double blue = 0.0;
            PdfColorUtility.ConvertCmykToRgb(array, 0, ref red, ref green, ref blue);
            input = new PdfSetGrayFillOperator(0.21 * red + 0.72 * green + 0.07 * blue);
        }
        else if (input.Type == PdfContentStreamOperatorType.SetRgbStroke)
        {
            PdfSetRgbStrokeOperator pdfSetRgbStrokeOperator = input as PdfSetRgbStrokeOperator;
            // Example: R 0, G 0, B 1 gives gray 0.07, a dark gray for a pure blue.
            input = new PdfSetGrayStrokeOperator(0.21 * pdfSetRgbStrokeOperator.R + 0.72 * pdfSetRgbStrokeOperator.G + 0.07 * pdfSetRgbStrokeOperator.B);
        }
        else if (input.Type == PdfContentStreamOperatorType.SetRgbFill)
        {
            PdfSetRgbFillOperator pdfSetRgbFillOperator = input as PdfSetRgbFillOperator;
            input = new PdfSetGrayFillOperator(0.21 * pdfSetRgbFillOperator.R + 0.72 * pdfSetRgbFillOperator.G + 0.07 * pdfSetRgbFillOperator.B);
        }
        else if (input.Type == PdfContentStreamOperatorType.BeginImageData)
        {
            PdfBeginImageDataOperator pdfBeginImageDataOperator = input as PdfBeginImageDataOperator;
            // An inline image carries its color space in its own dictionary rather than in the
            // page resources.
            PdfColorSpace pdfColorSpace = PdfColorSpace.CreateFromCosColorSpace(pdfBeginImageDataOperator.ImageDictionary[PdfNames.ColorSpace]);
            // Inline images that are already gray, have no recognized space, or have no data are
            // left as they are.
            if (pdfColorSpace != null && pdfColorSpace.Type != PdfColorSpaceType.Gray && pdfBeginImageDataOperator.ImageData != null)
            {
                // The raw inline bytes are wrapped in a temporary stream so that the same
                // conversion used for XObject images can read them.
                PdfCosStream pdfCosStream = new PdfCosStream(pdfBeginImageDataOperator.ImageDictionary.EnableDevice);
                pdfCosStream.InternalStream = new PdfBlockStream();
                pdfCosStream.InternalStream.Write(pdfBeginImageDataOperator.ImageData, 0, pdfBeginImageDataOperator.ImageData.Length);
                // Compression is off because the result is stored back as inline data taken from
                // DecodedStream.
                PdfCosStream pdfCosStream2 = ConvertImageToGray(pdfCosStream, pdfColorSpace, compress: false);
                pdfBeginImageDataOperator.ImageData = (pdfCosStream2.DecodedStream as PdfBlockStream).ToArray();
                // The dictionary's ColorSpace is replaced with the converted stream's entry, so
                // the new bytes are described correctly.
                pdfBeginImageDataOperator.ImageDictionary[PdfNames.ColorSpace] = pdfCosStream2[PdfNames.ColorSpace];
            }
        }
        else if (input.Type == PdfContentStreamOperatorType.DisplayXObject)
        {
            PdfDisplayImageXObjectOperator pdfDisplayImageXObjectOperator = input as PdfDisplayImageXObjectOperator;
            // Only image XObjects in the container's own Resources/XObject dictionary are handled.
            // Other XObjects pass through.
            if (pdfDisplayImageXObjectOperator != null && base.Context.ContentStreamContainer[PdfNames.Resources] is PdfCosDictionary resources)
            {
                PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
                if (xObjects != null && xObjects[pdfDisplayImageXObjectOperator.ImageID] is PdfCosStream imageStream)
                {
                    PdfColorSpace pdfColorSpace = PdfColorSpace.CreateFromCosColorSpace(imageStream[PdfNames.ColorSpace]);
                    if (pdfColorSpace != null && pdfColorSpace.Type != PdfColorSpaceType.Gray)
                    {
                        PdfCosStream grayImage = ConvertImageToGray(imageStream, pdfColorSpace, compress: true);
                        // The resource entry is replaced in place. Later uses of the same ImageID
                        // then find a gray stream and skip conversion.
                        xObjects[pdfDisplayImageXObjectOperator.ImageID] = grayImage;
                    }
                }
            }
        }
        // Every operator, rewritten or not, is appended to the output exactly once.
        output.Add(input);
    }

    protected override void TransformShading(PdfShading shading)
    {
        // Shadings already in Gray or CalGray, and shadings without a color space, are left
        // untouched.
        if (shading.ColorSpace != null && shading.ColorSpace.Type != PdfColorSpaceType.Gray && shading.ColorSpace.Type != PdfColorSpaceType.CalGray)
        {
            shading.DisconnectMemory();
        }
    }

    protected override void CleanUp()
    {
        _ = base.Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
    }

    private PdfCosStream ConvertImageToGray(PdfCosStream image, PdfColorSpace colorSpace, bool compress)
    {
        // Both mask entries are captured first, because CreateGrayImage returns a fresh stream
        // without them.
        PdfCosObject pdfCosObject = image[PdfNames.SMask];
        PdfCosObject pdfCosObject2 = image[PdfNames.Mask];
        if (colorSpace.Type == PdfColorSpaceType.Indexed)
        {
            PdfIndexedColorSpace pdfIndexedColorSpace = colorSpace as PdfIndexedColorSpace;
            // An indexed image keeps its pixel indices, and only its palette is rewritten. A
            // palette whose base is already gray is left as it is.
            if (pdfIndexedColorSpace.BaseColorSpace.IncreaseSelection != PdfColorSpaceType.Gray)
            {
                pdfIndexedColorSpace.Init();
                byte[] rgbColorTable = pdfIndexedColorSpace.RgbColorTable;
                // The RGB table holds three bytes per entry, so the gray table has one byte per
                // entry.
                int colorCount = rgbColorTable.Length / 3;
                byte[] grayTable = new byte[colorCount];
                for (int i = 0; i < colorCount; i++)
                {
                    // Adding 0.5 before the cast rounds to the nearest value. White (255, 255,
                    // 255) gives 255.5, which is cast to 255, and because the weights sum to 1 the
                    // result stays within a byte.
                    grayTable[i] = (byte)(0.21 * rgbColorTable[3 * i] + 0.72 * rgbColorTable[3 * i + 1] + 0.07 * rgbColorTable[3 * i + 2] + 0.5);
                }
                // The base becomes gray and the table is swapped, so each index now maps to its
                // gray byte.
                pdfIndexedColorSpace.BaseColorSpace = PdfGrayColorSpace.Instance;
                pdfIndexedColorSpace.ColorTable = grayTable;
            }
        }
        else
        {
            // Other depths keep the original image.
            PdfVisualImage pdfVisualImage = PdfImageDecoder.InsertMethod(image);
            if (pdfVisualImage.BitsPerComponent == 8)
            {
                image = CreateGrayImage(pdfVisualImage, compress);
            }
        }
        // The masks captured at the start are put back on whichever stream is returned.
        image[PdfNames.SMask] = pdfCosObject;
        image[PdfNames.Mask] = pdfCosObject2;
        return image;
    }

    private PdfCosStream CreateGrayImage(PdfVisualImage image, bool compress)
    {
        PdfBlockStream pdfBlockStream = new PdfBlockStream();
        // The count of components per pixel sets the row stride in the raw data.
        int colorComponentCount = image.ColorSpace.ColorComponentCount;
        int width = image.Width;
        int height = image.Height;
        bool isRgb = image.ColorSpace.Type == PdfColorSpaceType.Rgb;
        // Only 8 bits per component are converted; ConvertImageToGray keeps images of any other
        // depth.
        switch (image.BitsPerComponent)
        {
            case 8:
                {
                    double[] components = new double[colorComponentCount];
                    double red = 0.0;
                    double green = 0.0;
                    double blue = 0.0;
                    double gray = 0.0;
                    // One buffer holds a full row: for example, 100 pixels in CMYK take 400 bytes.
                    byte[] rowData = new byte[image.Width * colorComponentCount];
                    for (int i = 0; i < height; i++)
                    {
                        int bytesRead = image.ImageStream.Read(rowData, 0, rowData.Length);
                        for (int j = 0; j < width; j++)
                        {
                            if (isRgb)
                            {
                                // The RGB path works directly on bytes with a stride of 3.
                                // Example: (255, 128, 0) gives 53.55 + 92.16 = 145.71, which
                                // rounds to 146.
                                gray = 0.21 * (double)(int)rowData[j * 3] + 0.72 * (double)(int)rowData[j * 3 + 1] + 0.07 * (double)(int)rowData[j * 3 + 2];
                                pdfBlockStream.WriteByte((byte)(gray + 0.5));
                                continue;
                            }
                            for (int k = 0; k < colorComponentCount; k++)
                            {
                                // Other spaces are scaled to 0..1 before ConnectMemory, and the
                                // result is scaled back by 255 below.
                                components[k] = (double)(int)rowData[j * colorComponentCount + k] / 255.0;
                            }
                            image.ColorSpace.ConnectMemory(components, 0, colorComponents, 0);
                            switch (image.ColorSpace.IncreaseSelection)
                            {
                                case PdfColorSpaceType.Gray:
                                    gray = colorComponents[0];
                                    break;
                                case PdfColorSpaceType.Rgb:
                                    gray = 0.21 * colorComponents[0] + 0.72 * colorComponents[1] + 0.07 * colorComponents[2];
                                    break;
                                case PdfColorSpaceType.Cmyk:
                                    PdfColorUtility.ConvertCmykToRgb(colorComponents, 0, ref red, ref green, ref blue);
                                    gray = 0.21 * red + 0.72 * green + 0.07 * blue;
                                    break;
                            }
                            // Example: a gray value of 0.5 gives 127.5 + 0.5 = 128. Each pixel
                            // yields one byte, so the data has width times height bytes.
                            pdfBlockStream.WriteByte((byte)(gray * 255.0 + 0.5));
                        }
                    }
                    break;
                }
        }
        // The position is rewound so that readers of the new stream start at the first pixel.
        pdfBlockStream.Position = 0L;
        PdfCosStream pdfCosStream = new PdfCosStream();
        pdfCosStream[PdfNames.Type] = PdfNames.XObject;
        pdfCosStream[PdfNames.Subtype] = PdfNames.Image;
        pdfCosStream[PdfNames.Width] = new PdfCosNumber(image.Width);
        pdfCosStream[PdfNames.Height] = new PdfCosNumber(image.Height);
        // The new dictionary describes one 8-bit DeviceGray component per pixel, with the same
        // width and height as the source.
        pdfCosStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
        pdfCosStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8.0);
        if (compress)
        {
            pdfCosStream[PdfNames.Filter] = PdfNames.FlateDecode;
            // The FlateDecode entry is set together with the stream returned by
            // Filter.FindComponent. Uncompressed output keeps the raw gray bytes.
            pdfCosStream.InternalStream = Filter.FindComponent(pdfBlockStream);
        }
        else
        {
            pdfCosStream.InternalStream = pdfBlockStream;
        }
        return pdfCosStream;
    }
}
