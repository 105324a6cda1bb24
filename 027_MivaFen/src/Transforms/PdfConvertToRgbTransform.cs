/*
 * Rewrites page content so that colors are given in DeviceRGB. The current stroke and fill color
 * spaces are tracked in two lists used as stacks, pushed and popped with q and Q, and the top
 * entry is used to convert each later color operator's components into RGB values. Color space
 * names are resolved per container through colorSpaceCache. Gray, CMYK and other color operators,
 * inline images and image XObjects are replaced with RGB equivalents, while pattern color spaces
 * are kept so the base class can visit tiling patterns.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Content;
using MivaFen.Imaging;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Mono;

namespace MivaFen.Transforms
{
public class PdfConvertToRgbTransform : PdfPageTransform
{
/// <summary>
/// The top entry is the stroke color space in effect. The list starts with gray, the initial PDF
/// color space, and never shrinks below one entry.
/// </summary>
private List<PdfColorSpace> strokeColorSpaces;
private List<PdfColorSpace> fillColorSpaces;
/// <summary>
/// Maps each container to its own name-to-color-space map, so a name is looked up in the resources
/// only once per container and equal names in different containers stay apart.
/// </summary>
private Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>> colorSpaceCache;
private bool isFirstOperator;
public PdfConvertToRgbTransform() : base()
{
strokeColorSpaces = new List<PdfColorSpace>();
strokeColorSpaces.Add(PdfGrayColorSpace.Instance);
fillColorSpaces = new List<PdfColorSpace>();
fillColorSpaces.Add(PdfGrayColorSpace.Instance);
colorSpaceCache = new Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>>();
isFirstOperator = true;
}
protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
{
// If this is first operator, initialice
if (isFirstOperator)
{
// Before the first operator, RGB black is set for stroke and fill, so the output starts in
// DeviceRGB with the same black a gray start would give.
PdfSetStrokeColorSpaceOperator setStrokeColorSpaceOperator = new PdfSetStrokeColorSpaceOperator(PdfNames.DeviceRGB);
output.Add(setStrokeColorSpaceOperator);
PdfSetStrokeColorOperator setStrokeColorOperator = new PdfSetStrokeColorOperator(new double[] { 0, 0, 0 });
output.Add(setStrokeColorOperator);
PdfSetFillColorSpaceOperator setFillColorSpaceOperator = new PdfSetFillColorSpaceOperator(PdfNames.DeviceRGB);
output.Add(setFillColorSpaceOperator);
PdfSetFillColorOperator setFillColorOperator = new PdfSetFillColorOperator(new double[] { 0, 0, 0 });
output.Add(setFillColorOperator);
isFirstOperator = false;
}
    // If We push graphics state we must push color space stacks too
if (input.Type == PdfContentStreamOperatorType.SaveGraphicsState)
{
// Duplicating the top entry lets the saved state's color space come back on the matching Q.
strokeColorSpaces.Add(strokeColorSpaces[strokeColorSpaces.Count - 1]);
fillColorSpaces.Add(fillColorSpaces[fillColorSpaces.Count - 1]);
}
    // If We restore graphics state we must restore color space stacks too
else if (input.Type == PdfContentStreamOperatorType.RestoreGraphicsState)
{
// An unmatched Q leaves the base gray entry in place instead of emptying the list.
if (strokeColorSpaces.Count > 1)
{
strokeColorSpaces.RemoveAt(strokeColorSpaces.Count - 1);
}
if (fillColorSpaces.Count > 1)
{
fillColorSpaces.RemoveAt(fillColorSpaces.Count - 1);
}
}
    // If this is color space operator
else if (input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace || input.Type == PdfContentStreamOperatorType.SetFillColorSpace)
{
PdfColorSpace colorSpace = null;
PdfCosName colorSpaceID = null;
                // Get desired color space id
               PdfSetStrokeColorSpaceOperator setStrokeColorSpaceOperator = input as PdfSetStrokeColorSpaceOperator;
if (setStrokeColorSpaceOperator != null)
{
colorSpaceID = setStrokeColorSpaceOperator.ColorSpaceID;
}
else
{
colorSpaceID = (input as PdfSetFillColorSpaceOperator).ColorSpaceID;
}

                // Try to determine color space of resource
                if (colorSpaceCache.ContainsKey(Context) == false)
                {
                colorSpaceCache[Context] = new Dictionary<PdfCosName, PdfColorSpace>();
                }
                Dictionary<PdfCosName, PdfColorSpace> cache = colorSpaceCache[Context];
// Resolution order is the cached entry, then one of four names from ClientSettings.CloneDirectory
// built straight from the name, then the ColorSpace dictionary in the container's Resources. A
// name found nowhere leaves colorSpace null, and the operator passes through with the stack
// unchanged.
if (cache.ContainsKey(colorSpaceID))
{
colorSpace = cache[colorSpaceID];
}
                // Is it device colorspace or not
               else if (colorSpaceID.Value == ClientSettings.CloneDirectory(15455) || colorSpaceID.Value == ClientSettings.CloneDirectory(15476) || colorSpaceID.Value == ClientSettings.CloneDirectory(15432) || colorSpaceID.Value == ClientSettings.CloneDirectory(15499))
{
colorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpaceID);
}
                // Resource color space
               else
{
// Is resource dictionary in content stream
PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
if (resources != null)
{
// Is ColorSpace Resource dictionary in content stream
PdfCosDictionary colorSpaceResources = resources[PdfNames.ColorSpace] as PdfCosDictionary;
if (colorSpaceResources != null)
{
// Try to get color space
PdfCosObject cosColorSpace = colorSpaceResources[colorSpaceID];
if (cosColorSpace != null)
{
colorSpace = PdfColorSpace.CreateFromCosColorSpace(cosColorSpace);
}
}
}
}
                // If we got color space
                if (colorSpace != null)
{
// For indexed color space ensure color table
         if (colorSpace.Type == PdfColorSpaceType.Indexed)
{
colorSpace.Init();
}
// Are we processing stroke color space operator
if (input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace)
{
// Save original color space
strokeColorSpaces[strokeColorSpaces.Count - 1] = colorSpace;
// Are we processing Pattern color space
if (colorSpace.Type != PdfColorSpaceType.Pattern)
{
// Convert to RGB
input = new PdfSetStrokeColorSpaceOperator(PdfNames.DeviceRGB);
}
}
else
{
// Save original color space
fillColorSpaces[fillColorSpaces.Count - 1] = colorSpace;
// Are we processing Pattern color space
 if (colorSpace.Type != PdfColorSpaceType.Pattern)
{
// Convert to RGB
input = new PdfSetFillColorSpaceOperator(PdfNames.DeviceRGB);
}
}
// And add that color space to our resource for color converions operators
cache[colorSpaceID] = colorSpace;
}
}
else if (input.Type == PdfContentStreamOperatorType.SetStrokeColor)
{
// Get stroke color space
if (strokeColorSpaces[strokeColorSpaces.Count - 1].Type != PdfColorSpaceType.Rgb)
{
// Conversion writes three bytes from 0 to 255 into workBuffer, which are scaled back to 0..1. For
// example, a byte of 255 gives 1.0 and a byte of 51 gives 0.2.
PdfSetStrokeColorOperator setStrokeColorOperator = input as PdfSetStrokeColorOperator;
// Convert color to RGB
             strokeColorSpaces[strokeColorSpaces.Count - 1].ConvertToRgb(setStrokeColorOperator.ColorComponents, 0, workBuffer, 0);
double[] rgb = new double[3];
// Convert back to PDF doubles
for (int i = 0; i < 3; i++)
{
rgb[i] = ((double)workBuffer[i]) / ((double)255);
}
input = new PdfSetStrokeColorOperator(rgb);
}
}
// Same for fill color space
  else if (input.Type == PdfContentStreamOperatorType.SetFillColor)
{
if (fillColorSpaces[fillColorSpaces.Count - 1].Type != PdfColorSpaceType.Rgb)
{
  PdfSetFillColorOperator setFillColorOperator = input as PdfSetFillColorOperator;
   fillColorSpaces[fillColorSpaces.Count - 1].ConvertToRgb(setFillColorOperator.ColorComponents, 0, workBuffer, 0);
  double[] rgb = new double[3];
for (int i = 0; i < 3; i++)
{
rgb[i] = ((double)workBuffer[i]) / ((double)255);
}
input = new PdfSetFillColorOperator(rgb);
}
}
// For Extented graphics color operators we need to handle color spaces too
else if (input.Type == PdfContentStreamOperatorType.SetStrokeColorN)
{
// SCN in a space that is neither RGB nor pattern becomes a plain SC with three RGB components. A
// pattern SCN is kept as the same instance, which the base class needs to recognize it and visit
// the pattern.
if (strokeColorSpaces[strokeColorSpaces.Count - 1].Type != PdfColorSpaceType.Rgb)
{
if (strokeColorSpaces[strokeColorSpaces.Count - 1].Type != PdfColorSpaceType.Pattern)
{
PdfSetStrokeColorNOperator setStrokeColorNOperator = input as PdfSetStrokeColorNOperator;
     strokeColorSpaces[strokeColorSpaces.Count - 1].ConvertToRgb(setStrokeColorNOperator.ColorComponents, 0, workBuffer, 0);
double[] rgb = new double[3];
for (int i = 0; i < 3; i++)
{
rgb[i] = ((double)workBuffer[i]) / ((double)255);
}
input = new PdfSetStrokeColorOperator(rgb);
}
}
}
// Again for fill color space
 else if (input.Type == PdfContentStreamOperatorType.SetFillColorN)
{
 // The fill case makes the same two checks in the other order, with the same result.
 if (fillColorSpaces[fillColorSpaces.Count - 1].Type != PdfColorSpaceType.Pattern)
{
if (fillColorSpaces[fillColorSpaces.Count - 1].Type != PdfColorSpaceType.Rgb)
{
PdfSetFillColorNOperator setFillColorNOperator = input as PdfSetFillColorNOperator;
    fillColorSpaces[fillColorSpaces.Count - 1].ConvertToRgb(setFillColorNOperator.ColorComponents, 0, workBuffer, 0);
double[] temp = new double[3];
for (int i = 0; i < 3; i++)
{
temp[i] = ((double)workBuffer[i]) / ((double)255);
}
input = new PdfSetFillColorOperator(temp);
}
}
}
 // Ah, now graphics state operators
            else if (input.Type == PdfContentStreamOperatorType.SetGrayStroke)
{
PdfSetGrayStrokeOperator rgbOperator = input as PdfSetGrayStrokeOperator;
// The gray level is copied to all three channels, so a stroke gray of 0.5 becomes RGB 0.5 0.5 0.5.
input = new PdfSetRgbStrokeOperator(rgbOperator.G, rgbOperator.G, rgbOperator.G);
      }
else if (input.Type == PdfContentStreamOperatorType.SetGrayFill)
{
 PdfSetGrayFillOperator rgbOperator = input as PdfSetGrayFillOperator;
    input = new PdfSetRgbFillOperator(rgbOperator.G, rgbOperator.G, rgbOperator.G);
          }
        else if (input.Type == PdfContentStreamOperatorType.SetCmykStroke)
{
 PdfSetCmykStrokeOperator cmykOperator = input as PdfSetCmykStrokeOperator;
 // CMYK operators carry CMYK values, so the shared CMYK color space converts them without
 // consulting the tracked stack.
 double[] dblCmyk = new double[]{cmykOperator.C, cmykOperator.M, cmykOperator.Y, cmykOperator.K};
    PdfCmykColorSpace.Instance.ConvertToRgb(dblCmyk, 0, workBuffer, 0);
   double[] rgb = new double[3];
for (int i = 0; i < 3; i++)
{
rgb[i] = ((double)workBuffer[i]) / ((double)255);
}
    input = new PdfSetRgbStrokeOperator(rgb[0], rgb[1], rgb[2]);
   }
else if (input.Type == PdfContentStreamOperatorType.SetCmykFill)
{
PdfSetCmykFillOperator cmykOperator = input as PdfSetCmykFillOperator;
 double[] dblCmyk = new double[]{cmykOperator.C, cmykOperator.M, cmykOperator.Y, cmykOperator.K};
    PdfCmykColorSpace.Instance.ConvertToRgb(dblCmyk, 0, workBuffer, 0);
   double[] rgb = new double[3];
for (int i = 0; i < 3; i++)
{
rgb[i] = ((double)workBuffer[i]) / ((double)255);
}
    input = new PdfSetRgbFillOperator(rgb[0], rgb[1], rgb[2]);
   }
                // Ugly inline images
               else if (input.Type == PdfContentStreamOperatorType.BeginImageData)
{
PdfBeginImageDataOperator pdfBeginImageDataOperator = input as PdfBeginImageDataOperator;
// The inline image's color space comes from its own dictionary. Any space other than gray is
// converted when image data is present.
PdfColorSpace imageColorSpace = PdfColorSpace.CreateFromCosColorSpace(pdfBeginImageDataOperator.ImageDictionary[PdfNames.ColorSpace]);
if (imageColorSpace != null)
{
if (imageColorSpace.Type != PdfColorSpaceType.Gray)
{
    if (pdfBeginImageDataOperator.ImageData != null)
    {
// The raw bytes are wrapped in a temporary stream so ConvertImageStream can decode them. The
// uncompressed result is written back as bytes, and its ColorSpace, Filter and BitsPerComponent
// entries replace those in the inline dictionary.
PdfCosStream temporaryStream = new PdfCosStream(pdfBeginImageDataOperator.ImageDictionary.UncheckDomain);
temporaryStream.InternalStream = new PdfBlockStream();
temporaryStream.InternalStream.Write(pdfBeginImageDataOperator.ImageData, 0, pdfBeginImageDataOperator.ImageData.Length);
PdfCosStream convertedStream = ConvertImageStream(temporaryStream, imageColorSpace, false);
pdfBeginImageDataOperator.ImageData = ((PdfBlockStream)convertedStream.DecodedStream).ToArray();
pdfBeginImageDataOperator.ImageDictionary[PdfNames.ColorSpace] = convertedStream[PdfNames.ColorSpace];
pdfBeginImageDataOperator.ImageDictionary[PdfNames.Filter] = convertedStream[PdfNames.Filter];
pdfBeginImageDataOperator.ImageDictionary[PdfNames.BitsPerComponent] = convertedStream[PdfNames.BitsPerComponent];
          }
          }
          }
          }
else if (input.Type == PdfContentStreamOperatorType.DisplayXObject)
{
// Only image XObject operators are handled here.
PdfDisplayImageXObjectOperator pdfDisplayImageXObjectOperator = input as PdfDisplayImageXObjectOperator;
if (pdfDisplayImageXObjectOperator != null)
{
         PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
if (resources != null)
{
          PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
if (xObjects != null)
{
        PdfCosStream imageStream = xObjects[pdfDisplayImageXObjectOperator.ImageID] as PdfCosStream;
if (imageStream != null)
{
        PdfColorSpace imageColorSpace = PdfColorSpace.CreateFromCosColorSpace(imageStream[PdfNames.ColorSpace]);
if (imageColorSpace != null)
{
// Gray and RGB images are left as they are. Others are converted with compression and replace the
// entry under the same name in the container's XObject resources, so the operator itself is
// unchanged.
if (imageColorSpace.Type != PdfColorSpaceType.Gray)
{
if (imageColorSpace.Type != PdfColorSpaceType.Rgb)
{
PdfCosStream convertedStream = ConvertImageStream(imageStream, imageColorSpace, true);
xObjects[pdfDisplayImageXObjectOperator.ImageID] = convertedStream;
}
}
}

}

}

}

}

}

// Whichever branch ran, exactly one operator, the original or its replacement, goes to the output
// after any prefix operators.
output.Add(input);

}
protected override void CleanUp()
{
PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
}
/// <summary>
/// CalGray and CalRGB only have their ColorSpace entry renamed to the device space, with the data
/// unchanged. An indexed space whose base is neither gray nor RGB gets an RGB base and an RGB color
/// table, so the index data stays valid. Anything else is decoded and rebuilt as an 8-bit RGB
/// stream.
/// </summary>
private PdfCosStream ConvertImageStream(PdfCosStream stream, PdfColorSpace colorSpace, bool compress)
{
if (colorSpace.Type == PdfColorSpaceType.CalGray)
{
stream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
}
else if (colorSpace.Type == PdfColorSpaceType.CalRgb)
{
stream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
}
else if (colorSpace.Type == PdfColorSpaceType.Indexed)
{
PdfIndexedColorSpace indexedColorSpace = colorSpace as PdfIndexedColorSpace;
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
// The rebuilt stream is a new object, so SMask and Mask are read first and copied onto it.
PdfCosObject softMask = stream[PdfNames.SMask];
PdfCosObject mask = stream[PdfNames.Mask];
PdfVisualImage image = PdfImageDecoder.BatchBuildTeltanex(stream);
stream = CreateRgbImageStream(image, compress);
stream[PdfNames.SMask] = softMask;
stream[PdfNames.Mask] = mask;
         }
return stream;
}
private PdfCosStream CreateRgbImageStream(PdfVisualImage image, bool compress)
{
PdfBlockStream rgbData = new PdfBlockStream();
// Each pixel is read as componentCount bytes, scaled to 0..1, converted, and written as three
// bytes; a four-byte CMYK pixel, for example, becomes three. Only 8-bit samples are converted, and
// for other depths no data is written.
int componentCount = image.ColorSpace.ColorComponentCount;
if (image.BitsPerComponent == 8)
{
double[] components = new double[componentCount];
while (image.ImageStream.Read(workBuffer, 0, componentCount) == componentCount)
{
for (int i = 0; i < componentCount; i++)
{
components[i] = ((double)workBuffer[i]) / ((double)255);
}
image.ColorSpace.ConvertToRgb(components, 0, workBuffer, 0);
rgbData.Write(workBuffer, 0, 3);
}
}
rgbData.Position = 0;
PdfCosStream imageStream = new PdfCosStream();
imageStream[PdfNames.Type] = PdfNames.XObject;
imageStream[PdfNames.Subtype] = PdfNames.Image;
imageStream[PdfNames.Width] = new PdfCosNumber(image.Width);
imageStream[PdfNames.Height] = new PdfCosNumber(image.Height);
imageStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
imageStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
// When compressing, the data goes through Filter.UncheckNode and the stream is marked FlateDecode.
// Inline images pass false and keep raw data.
if (compress)
{
imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
imageStream.InternalStream = Filter.UncheckNode(rgbData);
}
else
{
imageStream.InternalStream = rgbData;
}
return imageStream;
}
}
}
