/*
 * Holds one section's rendered pixels as an int array and turns them into a CoreGraphics image the
 * first time Image is read; the image is kept until ClearCache disposes it. A caller fills
 * ImageBitmap, sets multiply and calls TransformImage before reading Image. The Image getter
 * copies each int into four bytes, flips the rows so the first source row becomes the last bitmap
 * row, and then drops the int array. For colour sections one pixel is cut from every edge, so a
 * 514 by 514 area yields a 512 by 512 image.
 */
namespace MivaFen.View.Xamarin.Mac
{
    using CoreGraphics;
    using System;

    internal class Activator
    {
        /// <summary>
        /// Set by TransformImage; it picks both the byte order written for each pixel and the alpha
        /// info passed to CGImage.
        /// </summary>
        private bool alpha;
        private CGImage cgImage;

        internal OptionsStream tag;

        /// <summary>
        /// Source pixels row by row, with a stride of the full area width; set to null once Image
        /// has built the CGImage, so the pixels are consumed only once.
        /// </summary>
        private int[] image;

        /// <summary>
        /// The view zoom this section was rendered for; the caches compare it with the current zoom
        /// to decide whether the section is stale.
        /// </summary>
        internal double multiply;

        internal Activator(OptionsStream tag)
        {   
            this.tag = tag;
        }

        internal CGImage Image
        {
            get
            {
                // The image is built only once; later reads return the same object without
                // touching the int array.
                if (this.cgImage == null)
                {
                    int imgWidth = tag.areaXmax - tag.areaXmin;
                    int imgHeight = tag.areaYmax - tag.areaYmin;

                    int width = imgWidth;
                    int height = imgHeight;

                    // Bug in CGImage constructor requires to remove
                    // extra one pixel on each side
                    if (!tag.isMono)
                    {
                        width = imgWidth - 2;
                        height = imgHeight - 2;
                    }

                    int currentColor = 0;
                    int pos = 0;
                    // Four bytes per output pixel, using the trimmed size for colour sections,
                    // e.g. 512 x 512 x 4 = 1,048,576 bytes.
                    byte[] bitmap = new byte[width * height * 4];

                    // With alpha, the highest byte of each int is written last, matching Last;
                    // without it, the highest byte is written first, matching First.
                    CGImageAlphaInfo alphaInfo = alpha ? CGImageAlphaInfo.Last : CGImageAlphaInfo.First;
                    CGDataProvider provider;

                    if (tag.isMono)
                    {
                        for (int y = 0; y < height; y++)
                        {
                            for (int x = 0; x < width; x++)
                            {
                                // Source row y lands on output row height-1-y; with a height of 4,
                                // source row 0 becomes row 3.
                                pos = (height - 1 - y) * width + x;
                                currentColor = image[y * imgWidth + x];

                                if (alpha)
                                {
                                    bitmap[pos * 4 + 3] = (byte)((currentColor >> 24) & 0xff);
                                    bitmap[pos * 4 + 2] = (byte)((currentColor >> 16) & 0xff);
                                    bitmap[pos * 4 + 1] = (byte)((currentColor >> 8) & 0xff);
                                    bitmap[pos * 4 + 0] = (byte)((currentColor >> 0) & 0xff);
                                }
                                else
                                {
                                    bitmap[pos * 4 + 0] = (byte)((currentColor >> 24) & 0xff);
                                    bitmap[pos * 4 + 1] = (byte)((currentColor >> 16) & 0xff);
                                    bitmap[pos * 4 + 2] = (byte)((currentColor >> 8) & 0xff);
                                    bitmap[pos * 4 + 3] = (byte)((currentColor >> 0) & 0xff);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Image bitmap contains extra one pixel on each side
                        // so decode only available part of it because of CGImage bug
                        for (int y = 1; y <= height; y++)
                        {
                            for (int x = 1; x <= width; x++)
                            {
                                // Because y starts at 1, the output row is height-y, so source row
                                // 1 goes to the last output row and source row height goes to row
                                // 0; x-1 shifts columns left past the skipped border.
                                pos = (height - y) * width + (x - 1);
                                // The source index keeps the full imgWidth as its stride while x
                                // and y step over the one-pixel border.
                                currentColor = image[y * imgWidth + x];

                                if (alpha)
                                {
                                    bitmap[pos * 4 + 3] = (byte)((currentColor >> 24) & 0xff);
                                    bitmap[pos * 4 + 2] = (byte)((currentColor >> 16) & 0xff);
                                    bitmap[pos * 4 + 1] = (byte)((currentColor >> 8) & 0xff);
                                    bitmap[pos * 4 + 0] = (byte)((currentColor >> 0) & 0xff);
                                }
                                else
                                {
                                    bitmap[pos * 4 + 0] = (byte)((currentColor >> 24) & 0xff);
                                    bitmap[pos * 4 + 1] = (byte)((currentColor >> 16) & 0xff);
                                    bitmap[pos * 4 + 2] = (byte)((currentColor >> 8) & 0xff);
                                    bitmap[pos * 4 + 3] = (byte)((currentColor >> 0) & 0xff);
                                }
                            }
                        }
                    }

                    provider = new CGDataProvider(bitmap, 0, bitmap.Length);

                    // 8 bits per component, 32 bits per pixel and a row stride of width*4 match
                    // the packing of the bitmap above.
                    cgImage = new CGImage(width, height, 8, 32, width * 4, CGColorSpace.CreateDeviceRGB(), alphaInfo, provider, null, false, CGColorRenderingIntent.Default);
                    image = null;
                }

                return cgImage;
            }
        }

        internal void TransformImage(object[] parameters)
        {
            // Only whether the first parameter is null matters; SolutionScope passes its graphic
            // renderer factory here, so alpha is on when a factory exists.
            this.alpha = parameters[0] != null;
        }

        internal void ClearCache()
        {
            // Frees the CGImage only if Image was read at least once; a section that was never
            // displayed has nothing to dispose.
            if (cgImage != null)
            {
                cgImage.Dispose();
            }
        }

        internal int[] ImageBitmap
        {
            get
            {
                return this.image;
            }
            set
            {
                this.image = value;
            }
        }
    }
}
