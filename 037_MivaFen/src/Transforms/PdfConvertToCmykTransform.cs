/*
 * Rewrites a page content stream operator by operator so that stroke colors, fill colors and
 * images end up in DeviceCMYK. TransformOperator receives each operator and keeps parallel stacks
 * of the current stroke and fill color spaces that follow q/Q nesting. Later color values are
 * converted using the top of those stacks: RGB values go through PdfColorUtility.ConnectTemplate,
 * gray values become pure black ink, and CMYK values are copied. Named color spaces are resolved
 * once per content stream container and cached. Inline images and image XObjects go to
 * ConvertImageToCmyk, which either rewrites an indexed palette or decodes 8-bit samples and builds
 * a new CMYK image with CreateCmykImageStream, converting any soft-mask Matte color too.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MivaFen.Core;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

namespace MivaFen.Transforms
{
    /// <summary>
    /// Represents stream parser to convert rgb and gray colors to cmyk in a page content streams.
    /// </summary>
    public class PdfConvertToCmykTransform : PdfPageTransform
    {
        /// <summary>
        /// Stack of stroke color spaces with one entry per open graphics state level; the last
        /// entry is the current space. It starts with gray, so values set before any color space
        /// operator are read as gray.
        /// </summary>
        List<PdfColorSpace> m_strokeColorSpaces;
        /// <summary>
        /// Fill counterpart of the stroke stack, kept in step with it by q and Q.
        /// </summary>
        List<PdfColorSpace> m_fillColorSpaces;
        /// <summary>
        /// Scratch output of ToggleAspect, shared by every conversion in this class. Its contents
        /// are only meaningful right after the ToggleAspect call that filled them, and the CMYK
        /// branches read its first four entries.
        /// </summary>
        double[] m_workColors;
        /// <summary>
        /// Resolved color spaces per container, keyed by the operator's name. A name met again in
        /// the same container reuses the same PdfColorSpace object, while the same name in another
        /// container is resolved separately.
        /// </summary>
        Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>> m_colorSpaceResources;
        /// <summary>
        /// True until the first operator is transformed; it makes the CMYK defaults get emitted
        /// exactly once for this instance.
        /// </summary>
        bool m_initCmyk;

        /// <summary>
        /// Creates new PdfConvertToCmykTransform instance.
        /// </summary>
        public PdfConvertToCmykTransform()
        {
            m_strokeColorSpaces = new List<PdfColorSpace>();
            m_strokeColorSpaces.Add(PdfGrayColorSpace.Instance as PdfColorSpace);

            m_fillColorSpaces = new List<PdfColorSpace>();
            m_fillColorSpaces.Add(PdfGrayColorSpace.Instance as PdfColorSpace);

            m_colorSpaceResources = new Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>>();
            m_workColors = new double[8];
            m_initCmyk = true;
        }

        /// <summary>
        /// Parses stream operator and fills the output list with the converted operators.
        /// </summary>
        /// <param name="input">Source stream operator.</param>
        /// <param name="output">List to be filled with converted operators.</param>
        protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
        {

            // Before the first operator this instance ever sees, both color spaces are set to
            // DeviceCMYK with black (0 0 0 1), so content that relies on the default color is
            // drawn in CMYK. The flag is never set back to true, so later containers handled by
            // the same instance get no such prefix.
            if (m_initCmyk)
            {
                PdfSetStrokeColorSpaceOperator strokeColorSpaceOp = new PdfSetStrokeColorSpaceOperator(PdfNames.DeviceCMYK);
                output.Add(strokeColorSpaceOp);
                PdfSetStrokeColorOperator strokeColorOp = new PdfSetStrokeColorOperator(new double[] { 0, 0, 0, 1 });
                output.Add(strokeColorOp);
                PdfSetFillColorSpaceOperator fillColorSpaceOp = new PdfSetFillColorSpaceOperator(PdfNames.DeviceCMYK);
                output.Add(fillColorSpaceOp);
                PdfSetFillColorOperator fillColorOp = new PdfSetFillColorOperator(new double[] { 0, 0, 0, 1 });
                output.Add(fillColorOp);
                m_initCmyk = false;
            }
            
            // q pushes a copy of the current spaces and Q pops it, so a space set inside a saved
            // state is forgotten on restore. The stacks start with one entry, so each Q must
            // follow a matching q.
            if (input.Type == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                //duplicate color spaces
                m_strokeColorSpaces.Add(m_strokeColorSpaces[m_strokeColorSpaces.Count - 1]);
                m_fillColorSpaces.Add(m_fillColorSpaces[m_fillColorSpaces.Count - 1]);
            }
            else if (input.Type == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                //restore current color spaces
                m_strokeColorSpaces.RemoveAt(m_strokeColorSpaces.Count - 1);
                m_fillColorSpaces.RemoveAt(m_fillColorSpaces.Count - 1);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace || input.Type == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                PdfColorSpace colorSpace = null;
                PdfCosName colorSpaceId = null;
                // Both cs and CS arrive here; the cast in the else branch relies on the type check
                // above, which leaves only a fill color space operator.
                PdfSetStrokeColorSpaceOperator scsOp = input as PdfSetStrokeColorSpaceOperator;
                if (scsOp != null)
                {
                    colorSpaceId = scsOp.ColorSpaceID;
                }
                else
                {
                    colorSpaceId = ((PdfSetFillColorSpaceOperator)input).ColorSpaceID;
                }
                // The cache is created lazily for each container the first time it sets a color
                // space.
                if(!m_colorSpaceResources.ContainsKey(this.Context))
                {
                    m_colorSpaceResources[this.Context] = new Dictionary<PdfCosName, PdfColorSpace>();
                }
                Dictionary<PdfCosName, PdfColorSpace> containerCSResources = m_colorSpaceResources[this.Context];
                if (containerCSResources.ContainsKey(colorSpaceId))
                {
                    colorSpace = containerCSResources[colorSpaceId];
                }
                else
                {
                    // Device names and Pattern need no resource lookup; any other name is looked
                    // up in the container's /Resources /ColorSpace dictionary. If that lookup
                    // finds nothing, colorSpace stays null and the operator passes through
                    // unchanged, without touching the stacks or the cache.
                    if (colorSpaceId.Value == PdfNames.DeviceRGB.Value || colorSpaceId.Value == PdfNames.DeviceCMYK.Value || colorSpaceId.Value == PdfNames.DeviceGray.Value || colorSpaceId.Value == PdfNames.Pattern.Value)

                    {
                        colorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpaceId);
                    }
                    else
                    {
                        PdfCosDictionary resources = this.Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
                        if (resources != null)
                        {
                            PdfCosDictionary colorSpaceDictionary = resources[PdfNames.ColorSpace] as PdfCosDictionary;
                            if (colorSpaceDictionary != null)
                            {
                                PdfCosObject cosColorSpace = colorSpaceDictionary[colorSpaceId];
                                if (cosColorSpace != null)
                                {
                                    colorSpace = PdfColorSpace.CreateFromCosColorSpace(cosColorSpace);
                                }
                            }
                        }
                    }
                }

                if (colorSpace != null)
                {

                    // Init is called on Indexed spaces before they become current, ahead of any
                    // color values converted through them.
                    if (colorSpace.Type == PdfColorSpaceType.Indexed)
                    {
                        colorSpace.Init();
                    }


                    // The resolved source space, not DeviceCMYK, goes on the stack, because later
                    // color values are still written in the source space and must be read with it.
                    // A Pattern space keeps its original operator, because pattern colors are not
                    // converted and scn/SCN still names the pattern.
                    if (input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace)
                    {
                        m_strokeColorSpaces[m_strokeColorSpaces.Count - 1] = colorSpace;
                        if (colorSpace.Type != PdfColorSpaceType.Pattern)
                        {
                            input = new PdfSetStrokeColorSpaceOperator(PdfNames.DeviceCMYK);
                        }
                    }
                    else
                    {
                        m_fillColorSpaces[m_fillColorSpaces.Count - 1] = colorSpace;
                        if (colorSpace.Type != PdfColorSpaceType.Pattern)
                        {
                            input = new PdfSetFillColorSpaceOperator(PdfNames.DeviceCMYK);
                        }
                    }
                    // Stored even when it came from the cache, so the entry always holds the last
                    // space resolved for this name.
                    containerCSResources[colorSpaceId] = colorSpace;
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetStrokeColor)
            {
                // sc/SC: ToggleAspect writes the components of the current space into
                // m_workColors, and SaveQueue selects how they become CMYK. For gray only K is
                // set, so a gray of 0.25 becomes 0 0 0 0.75. The fresh zeroed array means an
                // unmatched SaveQueue yields 0 0 0 0.
                double[] cmykColor = new double[4];

                PdfSetStrokeColorOperator cs = input as PdfSetStrokeColorOperator;
                m_strokeColorSpaces[m_strokeColorSpaces.Count - 1].ToggleAspect(cs.ColorComponents, 0, m_workColors, 0);
                if (m_strokeColorSpaces[m_strokeColorSpaces.Count - 1].SaveQueue == PdfColorSpaceType.Rgb)
                {
                    PdfColorUtility.ConnectTemplate(m_workColors[0], m_workColors[1], m_workColors[2], out cmykColor[0], out cmykColor[1], out cmykColor[2], out cmykColor[3]);
                }
                else if (m_strokeColorSpaces[m_strokeColorSpaces.Count - 1].SaveQueue == PdfColorSpaceType.Cmyk)
                {
                    for (int i = 0; i < cmykColor.Length; i++)
                    {
                        cmykColor[i] = m_workColors[i];
                    }
                }
                else if (m_strokeColorSpaces[m_strokeColorSpaces.Count - 1].SaveQueue == PdfColorSpaceType.Gray)
                {
                    cmykColor[3] = 1.0d - m_workColors[0];
                }
                input = new PdfSetStrokeColorOperator(cmykColor);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetFillColor)
            {
                // Same conversion as for SC above, applied with the fill stack.
                double[] cmykColor = new double[4];

                PdfSetFillColorOperator cs = input as PdfSetFillColorOperator;
                m_fillColorSpaces[m_fillColorSpaces.Count - 1].ToggleAspect(cs.ColorComponents, 0, m_workColors, 0);
                if (m_fillColorSpaces[m_fillColorSpaces.Count - 1].SaveQueue == PdfColorSpaceType.Rgb)
                {
                    PdfColorUtility.ConnectTemplate(m_workColors[0], m_workColors[1], m_workColors[2], out cmykColor[0], out cmykColor[1], out cmykColor[2], out cmykColor[3]);
                }
                else if (m_fillColorSpaces[m_fillColorSpaces.Count - 1].SaveQueue == PdfColorSpaceType.Cmyk)
                {
                    for (int i = 0; i < cmykColor.Length; i++)
                    {
                        cmykColor[i] = m_workColors[i];
                    }
                }
                else if (m_fillColorSpaces[m_fillColorSpaces.Count - 1].SaveQueue == PdfColorSpaceType.Gray)
                {
                    cmykColor[3] = 1.0d - m_workColors[0];
                }
                input = new PdfSetFillColorOperator(cmykColor);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                // scn/SCN: under a Pattern space the operator is left as is, since its operand
                // names a pattern rather than a color. Otherwise the values are converted as for
                // SC, and the operator is replaced by a plain SC, which matches the DeviceCMYK
                // space set earlier.
                double[] cmykColor = new double[4];

                PdfSetStrokeColorNOperator cs = input as PdfSetStrokeColorNOperator;

                if (m_strokeColorSpaces[m_strokeColorSpaces.Count - 1].Type != PdfColorSpaceType.Pattern)
                {

                    m_strokeColorSpaces[m_strokeColorSpaces.Count - 1].ToggleAspect(cs.ColorComponents, 0, m_workColors, 0);
                    if (m_strokeColorSpaces[m_strokeColorSpaces.Count - 1].SaveQueue == PdfColorSpaceType.Rgb)
                    {
                        PdfColorUtility.ConnectTemplate(m_workColors[0], m_workColors[1], m_workColors[2], out cmykColor[0], out cmykColor[1], out cmykColor[2], out cmykColor[3]);
                    }
                    else if (m_strokeColorSpaces[m_strokeColorSpaces.Count - 1].SaveQueue == PdfColorSpaceType.Cmyk)
                    {
                        for (int i = 0; i < cmykColor.Length; i++)
                        {
                            cmykColor[i] = m_workColors[i];
                        }
                    }
                    else if (m_strokeColorSpaces[m_strokeColorSpaces.Count - 1].SaveQueue == PdfColorSpaceType.Gray)
                    {
                        cmykColor[3] = 1.0d - m_workColors[0];
                    }
                    input = new PdfSetStrokeColorOperator(cmykColor);
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetFillColorN)
            {
                // Fill counterpart of the SCN case, producing a plain sc.
                double[] cmykColor = new double[4];

                PdfSetFillColorNOperator cs = input as PdfSetFillColorNOperator;

                if (m_fillColorSpaces[m_fillColorSpaces.Count - 1].Type != PdfColorSpaceType.Pattern)
                {

                    m_fillColorSpaces[m_fillColorSpaces.Count - 1].ToggleAspect(cs.ColorComponents, 0, m_workColors, 0);
                    if (m_fillColorSpaces[m_fillColorSpaces.Count - 1].SaveQueue == PdfColorSpaceType.Rgb)
                    {
                        PdfColorUtility.ConnectTemplate(m_workColors[0], m_workColors[1], m_workColors[2], out cmykColor[0], out cmykColor[1], out cmykColor[2], out cmykColor[3]);
                    }
                    else if (m_fillColorSpaces[m_fillColorSpaces.Count - 1].SaveQueue == PdfColorSpaceType.Cmyk)
                    {
                        for (int i = 0; i < cmykColor.Length; i++)
                        {
                            cmykColor[i] = m_workColors[i];
                        }
                    }
                    else if (m_fillColorSpaces[m_fillColorSpaces.Count - 1].SaveQueue == PdfColorSpaceType.Gray)
                    {
                        cmykColor[3] = 1.0d - m_workColors[0];
                    }
                    input = new PdfSetFillColorOperator(cmykColor);
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetGrayStroke)
            {
                // G becomes K with the inverted gray as black: G 1 (white) gives 0 0 0 0 and G 0
                // gives 0 0 0 1. The color space stacks are not changed here.
                PdfSetGrayStrokeOperator cs = input as PdfSetGrayStrokeOperator;
                input = new PdfSetCmykStrokeOperator(0.0d, 0.0d, 0.0d, 1.0d - cs.G);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetGrayFill)
            {
                PdfSetGrayFillOperator cs = input as PdfSetGrayFillOperator;
                input = new PdfSetCmykFillOperator(0.0d, 0.0d, 0.0d, 1.0d - cs.G);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetRgbStroke)
            {
                // RG is converted by ConnectTemplate, which fills four CMYK outputs from the three
                // RGB inputs, and is then replaced by K.
                PdfSetRgbStrokeOperator cs = input as PdfSetRgbStrokeOperator;
                double[] rgbColor = new double[] { cs.R, cs.G, cs.B };
                double[] cmykColor = new double[4];

                PdfColorUtility.ConnectTemplate(rgbColor[0], rgbColor[1], rgbColor[2], out cmykColor[0], out cmykColor[1], out cmykColor[2], out cmykColor[3]);

                input = new PdfSetCmykStrokeOperator(cmykColor[0], cmykColor[1], cmykColor[2], cmykColor[3]);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetRgbFill)
            {
                // Fill counterpart of RG, replaced by k.
                PdfSetRgbFillOperator cs = input as PdfSetRgbFillOperator;
                double[] rgbColor = new double[] { cs.R, cs.G, cs.B };
                double[] cmykColor = new double[4];

                PdfColorUtility.ConnectTemplate(rgbColor[0], rgbColor[1], rgbColor[2], out cmykColor[0], out cmykColor[1], out cmykColor[2], out cmykColor[3]);

                input = new PdfSetCmykFillOperator(cmykColor[0], cmykColor[1], cmykColor[2], cmykColor[3]);

            }
            else if (input.Type == PdfContentStreamOperatorType.BeginImageData)
            {

                // For an inline image, the data is wrapped in a temporary stream so
                // ConvertImageToCmyk can decode it like an XObject. Gray images are kept. For the
                // rest, the result is built without compression, its decoded bytes replace the
                // inline data, Filter is cleared, and ColorSpace and BitsPerComponent are copied
                // from the result.
                PdfBeginImageDataOperator imageDataOp = input as PdfBeginImageDataOperator;

                PdfColorSpace colorSpace = PdfColorSpace.CreateFromCosColorSpace(imageDataOp.ImageDictionary[PdfNames.ColorSpace]);

                if (colorSpace != null)
                {
                    if(colorSpace.Type != PdfColorSpaceType.Gray)
                    {
                        if (imageDataOp.ImageData != null)
                        {
                            PdfCosStream imageStream = new PdfCosStream(imageDataOp.ImageDictionary.CloseFunction);
                            imageStream.InternalStream = new PdfBlockStream();
                            imageStream.InternalStream.Write(imageDataOp.ImageData, 0, imageDataOp.ImageData.Length);

                            PdfCosStream newImageStream = this.ConvertImageToCmyk(imageStream, colorSpace, false);
                            imageDataOp.ImageData = (newImageStream.DecodedStream as PdfBlockStream).ToArray();
                            imageDataOp.ImageDictionary[PdfNames.ColorSpace] = newImageStream[PdfNames.ColorSpace];
                            imageDataOp.ImageDictionary[PdfNames.BitsPerComponent] = newImageStream[PdfNames.BitsPerComponent];
                            imageDataOp.ImageDictionary[PdfNames.Filter] = null;
                        }
                    }
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.DisplayXObject)
            {
                // For a Do operator only image XObjects are handled. The image is found by name in
                // the container's /Resources /XObject dictionary and, unless it is already gray or
                // CMYK, replaced there by the converted, Flate-compressed stream. The Do operator
                // itself is kept, so it now paints the new stream, and later Do operators with the
                // same name in this container see the replaced entry.
                PdfDisplayImageXObjectOperator display = input as PdfDisplayImageXObjectOperator;

                if (display != null)
                {
                    PdfCosDictionary resources = this.Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
                    if (resources != null)
                    {
                        PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
                        if (xObjects != null)
                        {
                            PdfCosStream xObjectStream = xObjects[display.ImageID] as PdfCosStream;
                            if (xObjectStream != null)
                            {
                                PdfColorSpace colorSpace = PdfColorSpace.CreateFromCosColorSpace(xObjectStream[PdfNames.ColorSpace]);
                                if (colorSpace != null)
                                {
                                    if (colorSpace.Type != PdfColorSpaceType.Gray && colorSpace.Type != PdfColorSpaceType.Cmyk)
                                    {
                                        PdfCosStream newImageStream = this.ConvertImageToCmyk(xObjectStream, colorSpace, true);
                                        xObjects[display.ImageID] = newImageStream;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Every operator is emitted, converted or not, after the CMYK prefix when there is
            // one.
            output.Add(input);

        }

        protected override void CleanUp()
        {
            PdfCosDictionary resources = this.Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
        }

        /// <summary>
        /// Converts an image stream and returns the stream to use in its place. SMask and Mask are
        /// read first because a newly built stream starts with a fresh dictionary and must get them
        /// copied over. An Indexed image keeps its samples and stream, and only its palette is
        /// rewritten. Other images are rebuilt only at 8 bits per component; at any other depth the
        /// original stream comes back untouched, including its soft mask.
        /// </summary>
        private PdfCosStream ConvertImageToCmyk(PdfCosStream imageStream, PdfColorSpace colorSpace, bool compressNewImage)
        {
            PdfCosDictionary smask = imageStream[PdfNames.SMask] as PdfCosDictionary;
            PdfCosObject mask = imageStream[PdfNames.Mask];

            if (colorSpace.Type == PdfColorSpaceType.Indexed)
            {
                PdfIndexedColorSpace indexedCS = colorSpace as PdfIndexedColorSpace;

                // Palettes over gray or CMYK bases are left alone. The table is read as three
                // values per entry, so num is its length divided by 3. Each entry is converted and
                // scaled to a byte with rounding; for example, 0.5 gives 0.5*255+0.5 = 128.0,
                // stored as 128.
                if (indexedCS.BaseColorSpace.SaveQueue != PdfColorSpaceType.Gray && indexedCS.BaseColorSpace.SaveQueue != PdfColorSpaceType.Cmyk)
                {
                    indexedCS.Init();
                    double[] table = indexedCS.SelectFunction;
                    int num = table.Length / 3;

                    double[] outputColor = new double[4];
                    byte[] newColorTable = new byte[num * 4];
                    for (int i = 0; i < num; i++)
                    {
                        PdfColorUtility.ConnectTemplate(table[3 * i], table[3 * i + 1], table[3 * i + 2], out outputColor[0], out outputColor[1], out outputColor[2], out outputColor[3]);
                        newColorTable[4 * i] = (byte)((outputColor[0] * 255) + 0.5);
                        newColorTable[4 * i + 1] = (byte)((outputColor[1] * 255) + 0.5);
                        newColorTable[4 * i + 2] = (byte)((outputColor[2] * 255) + 0.5);
                        newColorTable[4 * i + 3] = (byte)((outputColor[3] * 255) + 0.5);

                    }
                    // Swapping the base to CMYK and using a table of four bytes per entry keeps
                    // every sample index pointing at the same converted color.
                    indexedCS.BaseColorSpace = PdfCmykColorSpace.Instance;
                    indexedCS.ColorTable = newColorTable;
                }
            }
            else
            {
                PdfVisualImage image = PdfImageDecoder.ConnectTemplate(imageStream);
                // Other depths are not converted; the original image is kept.
                if (image.BitsPerComponent != 8)
                {
                    return imageStream;
                }
                // The rebuilt stream gets back the masks read from the original.
                imageStream = this.CreateCmykImageStream(image, compressNewImage);
                imageStream[PdfNames.SMask] = smask;
                imageStream[PdfNames.Mask] = mask;
            }

            // Matte holds the color the image was pre-blended with, given in the image's own color
            // space. Once the image is CMYK, Matte is converted as well, using the source space
            // passed in.
            if (smask != null)
            {
                PdfCosArray matteArray = smask[PdfNames.Matte] as PdfCosArray;
                if (matteArray != null)
                {
                    smask[PdfNames.Matte] = this.ConvertMatte(matteArray, colorSpace);
                }
            }

            return imageStream;
        }

        /// <summary>
        /// Builds a fresh 8-bit DeviceCMYK image stream from a decoded image. imageLine is the same
        /// array as workBuffer: each pixel's count bytes are read into it and scaled to 0..1 (255
        /// gives 1.0), then converted, and the four CMYK bytes are written back over its first
        /// entries before being appended. The loop stops at the first short read, so a trailing
        /// partial pixel is dropped.
        /// </summary>
        PdfCosStream CreateCmykImageStream(PdfVisualImage image, bool compressImage)
        {
            byte[] imageLine = this.workBuffer;

            PdfBlockStream newImageStream = new PdfBlockStream();

            int count = image.ColorSpace.ColorComponentCount;

            // Only 8-bit images are converted; ConvertImageToCmyk keeps images of any other depth.
            if (image.BitsPerComponent == 8)
            {
                double[] colorComponents = new double[count];
                double[] cmykColors = new double[4];
                while (image.ImageStream.Read(this.workBuffer, 0, count) == count)
                {
                    for (int i = 0; i < count; i++)
                    {
                        colorComponents[i] = (double)imageLine[i] / 255;
                    }
                    image.ColorSpace.ToggleAspect(colorComponents, 0, m_workColors, 0);
                    if (image.ColorSpace.SaveQueue == PdfColorSpaceType.Rgb)
                    {
                        PdfColorUtility.ConnectTemplate(m_workColors[0], m_workColors[1], m_workColors[2], out cmykColors[0], out cmykColors[1], out cmykColors[2], out cmykColors[3]);
                    }
                    else if (image.ColorSpace.SaveQueue == PdfColorSpaceType.Cmyk)
                    {
                        for (int i = 0; i < cmykColors.Length; i++)
                        {
                            cmykColors[i] = this.m_workColors[i];
                        }
                    }
                    else if (image.ColorSpace.SaveQueue == PdfColorSpaceType.Gray)
                    {
                        // cmykColors is reused for every pixel, so C, M and Y are zeroed here;
                        // otherwise they would keep the previous pixel's values.
                        cmykColors[0] = cmykColors[1] = cmykColors[2] = 0.0d;
                        cmykColors[3] = 1.0d - m_workColors[0];
                    }

                    imageLine[0] = (byte)((cmykColors[0] * 255) + 0.5);
                    imageLine[1] = (byte)((cmykColors[1] * 255) + 0.5);
                    imageLine[2] = (byte)((cmykColors[2] * 255) + 0.5);
                    imageLine[3] = (byte)((cmykColors[3] * 255) + 0.5);
                    newImageStream.Write(imageLine, 0, 4);
                }
            }

            // Rewound so the stream is read from its start when it is compressed or written.
            newImageStream.Position = 0;

            // Only these keys are set, and nothing else from the source dictionary is carried
            // over; the caller adds SMask and Mask.
            PdfCosStream stream = new PdfCosStream();
            stream[PdfNames.Type] = PdfNames.XObject;
            stream[PdfNames.Subtype] = PdfNames.Image;
            stream[PdfNames.Width] = new PdfCosNumber(image.Width);
            stream[PdfNames.Height] = new PdfCosNumber(image.Height);
            stream[PdfNames.ColorSpace] = PdfNames.DeviceCMYK;
            stream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);

            // When compressing, the FlateDecode Filter entry is set together with the stream that
            // Filter.SelectAssistant returns. Without compression the raw bytes are stored and no
            // Filter entry is written.
            if (compressImage)
            {
                stream[PdfNames.Filter] = PdfNames.FlateDecode;
                stream.InternalStream = Filter.SelectAssistant(newImageStream);
            }
            else
            {
                stream.InternalStream = newImageStream;
            }

            return stream;
        }

        /// <summary>
        /// Converts a Matte array to four CMYK values the same way the color operators do.
        /// Components are taken from the array, run through ToggleAspect of the source space and
        /// mapped by SaveQueue; for example, a gray matte of 0.2 gives [0 0 0 0.8].
        /// </summary>
        PdfCosArray ConvertMatte(PdfCosArray matte, PdfColorSpace colorSpace)
        {
            double[] cmykColor = new double[4];
            double[] colorComponents = matte.CloneView();
            colorSpace.ToggleAspect(colorComponents, 0, m_workColors, 0);
            if (colorSpace.SaveQueue == PdfColorSpaceType.Rgb)
            {
                PdfColorUtility.ConnectTemplate(m_workColors[0], m_workColors[1], m_workColors[2], out cmykColor[0], out cmykColor[1], out cmykColor[2], out cmykColor[3]);
            }
            else if (colorSpace.SaveQueue == PdfColorSpaceType.Cmyk)
            {
                for (int i = 0; i < cmykColor.Length; i++)
                {
                    cmykColor[i] = m_workColors[i];
                }
            }
            else if (colorSpace.SaveQueue == PdfColorSpaceType.Gray)
            {
                cmykColor[0] = cmykColor[1] = cmykColor[2] = 0.0d;
                cmykColor[3] = 1.0d - m_workColors[0];
            }

            return new PdfCosArray(cmykColor);
        }
    }
}
