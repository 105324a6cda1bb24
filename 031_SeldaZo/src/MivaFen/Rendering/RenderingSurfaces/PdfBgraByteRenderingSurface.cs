namespace MivaFen.Rendering.RenderingSurfaces
{
    using System;
    using System.IO;
    using MivaFen.Rendering.Core;
    using SeldaZo;
    using System.ComponentModel;

    /// <summary>
    ///     Represents rendering surface with 4 color channels in byte format BGRA.<br/>
    ///     <br/>
    ///     <note type="caution">
    ///         This class is public for testing purposes only, internal implementation is constantly changing and may break or crash
    ///         without any notice. Do not use public methods of this class as they are NOT SUPPORTED!
    ///     </note>
    /// </summary>
    public class PdfBgraByteRenderingSurface : PdfByteRenderingSurface
    {
        /// <summary>
        ///     Initializes instance of <see cref="PdfBgraByteRenderingSurface"/> class.
        /// </summary>
        /// <param name="width">Width of the surface in number of pixels/samples.</param>
        /// <param name="height">Height of the surface in number of pixels/samples.</param>
        public PdfBgraByteRenderingSurface(int width, int height) : this(0, 0, width, height)
        {
        }

        /// <summary>
        ///     Initializes instance of <see cref="PdfBgraByteRenderingSurface"/> class.
        /// </summary>
        public PdfBgraByteRenderingSurface()
        {
            ListCondition(0, 0, 0, 0);
        }

        internal PdfBgraByteRenderingSurface(int x, int y, int width, int height)
        {
            ListCondition(x, y, width, height);
        }

        internal override void ListCondition(int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            bitmap = new byte[width * height * 4];
            channelCount = 4;
            type = PdfRenderingSurfaceType.BgraByte;
            Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void TestAssembly(int count)
        {
            PdfBgraByteRenderingSurface surface = this;
            OutlineResolver[] resolvers = new SolutionSerializer[count];
            surface.generatorDisposed = resolvers;
            for (int i = 0; i < count; i++) {
                generatorDisposed[i] = new SolutionSerializer(this);
            }
        }

        /// <summary>
        ///     Sets color of all pixels of surface that are not transparent, in native format.<br/>
        ///     
        ///     Should be called just before flushing pixel data to display.<br/>
        ///     Should convert surface data to native format if necessary.
        /// </summary>
        /// <param name="argb">Color in ARGB format.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetColorForOpaquePixelsInNativeFormat(int argb)
        {
            // We don't need alpha for opaque color. 
            byte[] b = new byte[] {
                (byte)(argb & 0xFF),
                (byte)((argb >> 0x8) & 0xFF),
                (byte)((argb >> 0x10) & 0xFF)
            };
            int i = 0;
            // Width*Height*4 can be smaller than bitmap.Length when the buffer is reused for a
            // smaller size, so only the active area is recoloured.
            while (i < Width * Height * 4)
            {
                if (bitmap[i + 3] != 0)
                {
                    // We don't don't need alpha component to change. 
                    Buffer.BlockCopy(b, 0, bitmap, i, 3);
                }
                i += 4;
            }
        }

        /// <summary>
        ///     Converts pixel format from BGRA to current format of surface.<br/>
        ///     Should convert surface data to native format if necessary.
        /// </summary>
        public override void ConvertFromBgra()
        {
            if (CleanContext)
            {
                byte red, green, blue, alpha;
                int inverse;
                for (int i = 0;i < bitmap.Length;i += 4) {
                    alpha = bitmap[i + 3];
                    if (alpha < 255) {
                        if (alpha == 0) {
                            bitmap[i] = bitmap[i + 1] = bitmap[i + 2] = bitmap[i + 3] = 255;
                        } else {
                            blue = bitmap[i];
                            green = bitmap[i + 1];
                            red = bitmap[i + 2];
                            // Same blend toward white as elsewhere: alpha 128 and a channel of 0
                            // give (128*255) >> 8 = 127.
                            inverse = (256 - alpha) * 255;
                            red = (byte) ((alpha * red + inverse) >> 8);
                            green = (byte) ((alpha * green + inverse) >> 8);
                            blue = (byte) ((alpha * blue + inverse) >> 8);
                            bitmap[i] = blue;
                            bitmap[i + 1] = green;
                            bitmap[i + 2] = red;
                            bitmap[i + 3] = 255;
                        }
                    }
                }
            }
        }

        /// <summary>
        ///     Converts pixel format from RGBA to current format of surface.<br/>
        ///     Should convert surface data to native format if necessary.
        /// </summary>
        public override void ConvertFromRgba()
        {
            if (CleanContext) {
                byte red, green, blue, alpha;
                int inverse;
                for (int i = 0;i < bitmap.Length;i += 4) {
                    alpha = bitmap[i + 3];
                    if (alpha < 255) {
                        if (alpha == 0) {
                            bitmap[i] = bitmap[i + 1] = bitmap[i + 2] = bitmap[i + 3] = 255;
                        } else {
                            // Reads the channels in RGBA order but writes them back in BGRA order,
                            // so the swap and the blend happen in one step.
                            red = bitmap[i];
                            green = bitmap[i + 1];
                            blue = bitmap[i + 2];
                            inverse = (256 - alpha) * 255;
                            red = (byte) ((alpha * red + inverse) >> 8);
                            green = (byte) ((alpha * green + inverse) >> 8);
                            blue = (byte) ((alpha * blue + inverse) >> 8);
                            bitmap[i] = blue;
                            bitmap[i + 1] = green;
                            bitmap[i + 2] = red;
                            bitmap[i + 3] = 255;
                        }
                    } else {
                        blue = bitmap[i];
                        bitmap[i] = bitmap[i + 2];
                        bitmap[i + 2] = blue;
                    }
                }
            } else {
                byte temp;
                for (int i = 0;i < bitmap.Length;i += 4) {
                    temp = bitmap[i];
                    bitmap[i] = bitmap[i + 2];
                    bitmap[i + 2] = temp;
                }
            }
        }

        /// <summary>
        ///     Creates new compatible graphic surface.
        /// </summary>
        /// <param name="x">Left coordinate of canvas.</param>
        /// <param name="y">Top coordinate of canvas.</param>
        /// <param name="width">Width of canvas.</param>
        /// <param name="height">Height of canvas.</param>
        /// <param name="copyData">If true, should copy data from current surface to new surface.</param>
        /// <returns>New graphic surface.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            PdfBgraByteRenderingSurface surface = new PdfBgraByteRenderingSurface(x, y, width, height);
            if (copyData) {
                for (int i = 0; i < height; i++) {
                    // The offset is relative to this surface's origin, so the region must lie
                    // within Bounds or Array.Copy throws.
                    Array.Copy(bitmap, (((((y - Bounds.Y1) + i) * Width) + (x - Bounds.X1)) * 4), surface.bitmap, ((i * width) * 4), (width * 4));
                }
            }
            return surface;
        }

        /// <summary>
        ///     Clears pixels with the specified color..
        /// </summary>
        /// <param name="r">The R.</param>
        /// <param name="g">The G.</param>
        /// <param name="b">The B.</param>
        /// <param name="a">A.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            for (int i = 0; i < bitmap.Length; i += 4) {
                bitmap[i] = r;
                bitmap[i + 1] = g;
                bitmap[i + 2] = b;
                bitmap[i + 3] = a;
            }
        }

        /// <summary>
        ///     Writes surface to disk.
        /// </summary>
        /// <param name="stream">Stream.</param>
        internal override void ClearDisk(Stream stream)
        {
            byte[] buffer = new byte[4 * Width]; // A scan line.
            int bitmapPosition = 0; // Current index in bitmap array
            for (int j = 0; j < Height; j++) {
                bitmapPosition = (4 * j) * Width;
                for (int k = 0; k < Width; k++) {
                    // R G B A  (This is how image should look like)
                    // B G R A  <-  (This is how we have it in our bitmap)
                    buffer[4 * k] = bitmap[bitmapPosition + 2];
                    buffer[4 * k + 1] = bitmap[bitmapPosition + 1];
                    buffer[4 * k + 2] = bitmap[bitmapPosition];
                    buffer[4 * k + 3] = bitmap[bitmapPosition + 3];
                    bitmapPosition = bitmapPosition + 4; // Step to next pixel
                }
                stream.Write(buffer, 0, buffer.Length);
            }
        }

        /// <summary>
        ///     Converts surface to soft-mask.
        /// </summary>
        /// <param name="luminosity">If true uses luminosity to create soft-mask. If false uses alpha.</param>
        /// <returns>Surface.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IMaskRenderingSurface ConvertToSoftMask(bool luminosity)
        {
            PdfGray8RenderingSurface maskSurface = new PdfGray8RenderingSurface(X, Y, Width, Height);
            // Alpha is stored as fourth byte.
            if (luminosity) {
                for (int i = 0; i < maskSurface.Bitmap.Length; i++) {
                    // Luminosity here is a plain average of the three colour bytes; white
                    // (255,255,255) gives 255 and black gives 0.
                    maskSurface.Bitmap[i] = (byte)((bitmap[4 * i] + bitmap[4 * i + 1] + bitmap[4 * i + 2]) / 3);
                }
            } else {
                for (int i = 0; i < maskSurface.Bitmap.Length; i++) {
                    // Takes the alpha byte of each pixel as the mask value.
                    maskSurface.Bitmap[i] = bitmap[4 * i + 3];
                }
            }
            return maskSurface;
        }

        /// <summary>
        /// True when the requested size fits in the current buffer so it can be reused.
        /// </summary>
        internal override bool UpdateWindow(int width, int height)
        {
            return (((width * height) * 4) <= bitmap.Length);
        }
        internal override void UncheckGroup(object data)
        {
            bitmap = (byte[])data;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // Fast block copy from memory.
            int i = Bounds.Width * 4;
            Buffer.BlockCopy(Bitmap, y * i, buffer, offset, i);
            // Convert BGRA to RGBA format.
            byte temp;
            // Swaps bytes 0 and 2 of each pixel to turn BGRA into RGBA.
            for (int j = offset;j < i + offset;j += 4) {
                temp = buffer[j + 2];
                buffer[j + 2] = buffer[j];
                buffer[j] = temp;
            }
        }
    }
}
