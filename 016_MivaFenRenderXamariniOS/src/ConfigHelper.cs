/*
 * Blends pixels into a destination buffer through a per-pixel coverage mask, using the exclusion
 * formula for color and source-over union for alpha. Four overloads cover packed ARGB ints or RGBA
 * byte quadruples as destination, each paired with either a per-pixel source array or a single
 * constant color. A pixel is skipped where the mask is zero or the mask-scaled source alpha is
 * zero; otherwise the source is scaled by the mask and combined with the destination in place. Two
 * enums and three delegate types over a path and a PdfRenderingGraphicsState follow the class.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Overrides the base class's QuoteCommand overloads and holds no state, so every call works
    /// only on the arrays passed in.
    /// </summary>
    internal class ConfigHelper : global::MivaFen.Rendering.FileSettings
    {
        public ConfigHelper()
        {
        }

        /// <summary>
        /// Packed-int variant where destination and source hold one ARGB pixel per element, alpha
        /// in the top byte, and mask holds one coverage byte per pixel, so all three offsets count
        /// pixels. Each array must reach offset+length-1, or an IndexOutOfRangeException stops the
        /// loop after earlier pixels were already written. A length of zero or less writes nothing.
        /// </summary>
        internal override void QuoteCommand(int[] destination, int destinationOffset, int length, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            int i = 0;
            // unchecked keeps the int-to-byte narrowing from throwing even in a checked build, so
            // the casts simply keep the low eight bits.
            unchecked
            {
                while (i < length)
                {
                    // A zero mask byte means no coverage, and the destination pixel is left as is.
                    if (mask[maskOffset + i] != 0)
                    {
                        byte src_a = (byte)((source[sourceOffset + i] >> 24) & 0xff);
                        byte src_r = (byte)((source[sourceOffset + i] >> 16) & 0xff);
                        byte src_g = (byte)((source[sourceOffset + i] >> 8) & 0xff);
                        byte src_b = (byte)((source[sourceOffset + i] >> 0) & 0xff);
                        // Partial coverage scales every source channel, alpha included, by
                        // mask/255 using (c*m+255)>>8; e.g. c=200 and m=128 give 25855>>8 = 100. A
                        // full mask would leave every channel unchanged under this formula, so the
                        // multiplies are skipped.
                        if (mask[maskOffset + i] != 0xff)
                        {
                            src_r = (byte)(((src_r * mask[maskOffset + i]) + 255) >> 8);
                            src_g = (byte)(((src_g * mask[maskOffset + i]) + 255) >> 8);
                            src_b = (byte)(((src_b * mask[maskOffset + i]) + 255) >> 8);
                            src_a = (byte)(((src_a * mask[maskOffset + i]) + 255) >> 8);
                        }
                        // A source that ends up fully transparent leaves the destination
                        // untouched, even when its color channels are nonzero.
                        if (src_a != 0)
                        {
                            byte dst_a = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
                            byte dst_r = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
                            byte dst_g = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
                            byte dst_b = (byte)((destination[destinationOffset + i] >> 0) & 0xff);
                            // src_a_inv is one minus the destination alpha and src_a_src one minus
                            // the source alpha, both on the 0..255 scale.
                            byte src_a_inv = (byte)(0xff - dst_a);
                            byte src_a_src = (byte)(0xff - src_a);
                            // Exclusion blend where the alpha terms cancel, since src*da +
                            // src*(255-da) = 255*src, leaving 255*src + 255*dst - 2*src*dst,
                            // rescaled by +255 and >>8. That sum stays between 0 and 65025, so the
                            // result fits a byte; e.g. src=dst=128 gives (32512+255)>>8 = 127,
                            // src=255 with dst=0 gives 255, and src=dst=255 gives 0.
                            dst_r = (byte)(((((src_r * dst_a) + (dst_r * src_a) - (2 * src_r * dst_r)) + (src_r * src_a_inv) + (dst_r * src_a_src)) + 255) >> 8);
                            dst_g = (byte)(((((src_g * dst_a) + (dst_g * src_a) - (2 * src_g * dst_g)) + (src_g * src_a_inv) + (dst_g * src_a_src)) + 255) >> 8);
                            dst_b = (byte)(((((src_b * dst_a) + (dst_b * src_a) - (2 * src_b * dst_b)) + (src_b * src_a_inv) + (dst_b * src_a_src)) + 255) >> 8);
                            // Result alpha is the union sa + da - sa*da/255; e.g. 128 and 128 give
                            // 256 - 64 = 192.
                            dst_a = (byte)(src_a + dst_a - ((src_a * dst_a + 255) >> 8));
                            // Repacks as ARGB, and an alpha of 128 or more sets the sign bit,
                            // which the int element holds as a negative value.
                            destination[destinationOffset + i] = ((dst_a << 24) | (dst_r << 16) | (dst_g << 8) | (dst_b << 0));
                        }
                    }
                    ++i;
                }
            }
        }

        /// <summary>
        /// Same blend as the array overload, with one packed ARGB color standing in for every
        /// source pixel, so only destination and mask are indexed.
        /// </summary>
        internal override void QuoteCommand(int[] destination, int destinationOffset, int length, int color, byte[] mask, int maskOffset)
        {
            int i = 0;
            unchecked
            {
                while (i < length)
                {
                    if (mask[maskOffset + i] != 0)
                    {
                        // The color is unpacked again for every pixel because the mask scaling
                        // below overwrites these locals.
                        byte src_a = (byte)((color >> 24) & 0xff);
                        byte src_r = (byte)((color >> 16) & 0xff);
                        byte src_g = (byte)((color >> 8) & 0xff);
                        byte src_b = (byte)((color >> 0) & 0xff);
                        if (mask[maskOffset + i] != 0xff)
                        {
                            src_r = (byte)(((src_r * mask[maskOffset + i]) + 255) >> 8);
                            src_g = (byte)(((src_g * mask[maskOffset + i]) + 255) >> 8);
                            src_b = (byte)(((src_b * mask[maskOffset + i]) + 255) >> 8);
                            src_a = (byte)(((src_a * mask[maskOffset + i]) + 255) >> 8);
                        }
                        if (src_a != 0)
                        {
                            byte dst_a = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
                            byte dst_r = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
                            byte dst_g = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
                            byte dst_b = (byte)((destination[destinationOffset + i] >> 0) & 0xff);

                            byte src_a_inv = (byte)(0xff - dst_a);
                            byte src_a_src = (byte)(0xff - src_a);
                            dst_r = (byte)(((((src_r * dst_a) + (dst_r * src_a) - (2 * src_r * dst_r)) + (src_r * src_a_inv) + (dst_r * src_a_src)) + 255) >> 8);
                            dst_g = (byte)(((((src_g * dst_a) + (dst_g * src_a) - (2 * src_g * dst_g)) + (src_g * src_a_inv) + (dst_g * src_a_src)) + 255) >> 8);
                            dst_b = (byte)(((((src_b * dst_a) + (dst_b * src_a) - (2 * src_b * dst_b)) + (src_b * src_a_inv) + (dst_b * src_a_src)) + 255) >> 8);
                            dst_a = (byte)(src_a + dst_a - ((src_a * dst_a + 255) >> 8));
                            destination[destinationOffset + i] = ((dst_a << 24) | (dst_r << 16) | (dst_g << 8) | (dst_b << 0));
                        }
                    }
                    ++i;
                }
            }
        }

        /// <summary>
        /// Byte variant where each pixel is four consecutive bytes in R, G, B, A order, so pixel i
        /// starts at offset + 4*i, while the mask still takes one byte per pixel at maskOffset + i.
        /// Both arrays must reach offset + 4*length - 1.
        /// </summary>
        internal override void QuoteCommand(byte[] destination, int destinationOffset, int length, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            int i = 0;
            unchecked
            {
                while (i < length)
                {
                    if (mask[maskOffset + i] != 0)
                    {
                        byte src_r = source[sourceOffset + (4 * i)];
                        byte src_g = source[sourceOffset + (4 * i) + 1];
                        byte src_b = source[sourceOffset + (4 * i) + 2];
                        byte src_a = source[sourceOffset + (4 * i) + 3];
                        if (mask[maskOffset + i] != 0xff)
                        {
                            src_r = (byte)(((src_r * mask[maskOffset + i]) + 255) >> 8);
                            src_g = (byte)(((src_g * mask[maskOffset + i]) + 255) >> 8);
                            src_b = (byte)(((src_b * mask[maskOffset + i]) + 255) >> 8);
                            src_a = (byte)(((src_a * mask[maskOffset + i]) + 255) >> 8);
                        }
                        if (src_a != 0)
                        {
                            // The destination is read only after both the mask and source-alpha
                            // tests pass, so skipped pixels are never touched.
                            byte dst_r = destination[destinationOffset + (4 * i)];
                            byte dst_g = destination[destinationOffset + (4 * i) + 1];
                            byte dst_b = destination[destinationOffset + (4 * i) + 2];
                            byte dst_a = destination[destinationOffset + (4 * i) + 3];
                            byte src_a_inv = (byte)(0xff - dst_a);
                            byte src_a_src = (byte)(0xff - src_a);
                            dst_r = (byte)(((((src_r * dst_a) + (dst_r * src_a) - (2 * src_r * dst_r)) + (src_r * src_a_inv) + (dst_r * src_a_src)) + 255) >> 8);
                            dst_g = (byte)(((((src_g * dst_a) + (dst_g * src_a) - (2 * src_g * dst_g)) + (src_g * src_a_inv) + (dst_g * src_a_src)) + 255) >> 8);
                            dst_b = (byte)(((((src_b * dst_a) + (dst_b * src_a) - (2 * src_b * dst_b)) + (src_b * src_a_inv) + (dst_b * src_a_src)) + 255) >> 8);
                            dst_a = (byte)(src_a + dst_a - ((src_a * dst_a + 255) >> 8));
                            // Results go back to the same four bytes they were read from, in the
                            // same R, G, B, A order.
                            destination[destinationOffset + (4 * i)] = dst_r;
                            destination[destinationOffset + (4 * i) + 1] = dst_g;
                            destination[destinationOffset + (4 * i) + 2] = dst_b;
                            destination[destinationOffset + (4 * i) + 3] = dst_a;
                        }
                    }
                    ++i;
                }
            }
        }

        /// <summary>
        /// Takes the color as packed ARGB, as the int overload does, but writes the result in the
        /// destination's R, G, B, A byte order.
        /// </summary>
        internal override void QuoteCommand(byte[] destination, int destinationOffset, int length, int color, byte[] mask, int maskOffset)
        {
            int i = 0;
            unchecked
            {
                while (i < length)
                {
                    if (mask[maskOffset + i] != 0)
                    {
                        // Alpha comes from the top byte of the color, unlike the byte source
                        // arrays, which hold it last.
                        byte src_a = (byte)((color >> 24) & 0xff);
                        byte src_r = (byte)((color >> 16) & 0xff);
                        byte src_g = (byte)((color >> 8) & 0xff);
                        byte src_b = (byte)((color >> 0) & 0xff);
                        if (mask[maskOffset + i] != 0xff)
                        {
                            src_r = (byte)(((src_r * mask[maskOffset + i]) + 255) >> 8);
                            src_g = (byte)(((src_g * mask[maskOffset + i]) + 255) >> 8);
                            src_b = (byte)(((src_b * mask[maskOffset + i]) + 255) >> 8);
                            src_a = (byte)(((src_a * mask[maskOffset + i]) + 255) >> 8);
                        }
                        if (src_a != 0)
                        {
                            byte dst_r = destination[destinationOffset + (4 * i)];
                            byte dst_g = destination[destinationOffset + (4 * i) + 1];
                            byte dst_b = destination[destinationOffset + (4 * i) + 2];
                            byte dst_a = destination[destinationOffset + (4 * i) + 3];
                            byte src_a_inv = (byte)(0xff - dst_a);
                            byte src_a_src = (byte)(0xff - src_a);
                            dst_r = (byte)(((((src_r * dst_a) + (dst_r * src_a) - (2 * src_r * dst_r)) + (src_r * src_a_inv) + (dst_r * src_a_src)) + 255) >> 8);
                            dst_g = (byte)(((((src_g * dst_a) + (dst_g * src_a) - (2 * src_g * dst_g)) + (src_g * src_a_inv) + (dst_g * src_a_src)) + 255) >> 8);
                            dst_b = (byte)(((((src_b * dst_a) + (dst_b * src_a) - (2 * src_b * dst_b)) + (src_b * src_a_inv) + (dst_b * src_a_src)) + 255) >> 8);
                            dst_a = (byte)(src_a + dst_a - ((src_a * dst_a + 255) >> 8));
                            destination[destinationOffset + (4 * i)] = dst_r;
                            destination[destinationOffset + (4 * i) + 1] = dst_g;
                            destination[destinationOffset + (4 * i) + 2] = dst_b;
                            destination[destinationOffset + (4 * i) + 3] = dst_a;
                        }
                    }
                    ++i;
                }
            }
        }
    }

/// <summary>
/// Four values numbered 0 to 3, and XmlFileTable repeats the same names with the same numbers
/// before adding its own.
/// </summary>
internal enum TreeNodeConverter
{
    uriCount = 0,
    pathToken = 1,
    filterLength = 2,
    variableToken = 3,
}

/// <summary>
/// Values run from 0 to 23 without gaps.
/// </summary>
internal enum XmlFileTable
{
    uriCount = 0,
    pathToken = 1,
    filterLength = 2,
    variableToken = 3,
    lastWrapper = 4,
    captionCollection = 5,
    outputHeader = 6,
    messageMap = 7,
    parentLog = 8,
    generatorAvailable = 9,
    previousPath = 10,
    generator = 11,
    optionsCache = 12,
    filterMap = 13,
    reasonMap = 14,
    captionInstance = 15,
    activeValues = 16,
    nextLog = 17,
    pathMap = 18,
    firstManager = 19,
    handlerSet = 20,
    userDataCollection = 21,
    variableID = 22,
    dataCollection = 23,
}

/// <summary>
/// Callback that takes only a graphics state.
/// </summary>
internal delegate void BuilderStream(MivaFen.Rendering.PdfRenderingGraphicsState gs);

/// <summary>
/// Callback over a path and a graphics state, with a flag that marks whether the path is a text
/// path.
/// </summary>
internal delegate void MethodToken(MivaFen.Rendering.Core.GraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, bool isTextPath);

/// <summary>
/// Same parameters as MethodToken, plus a PdfFillMode between the state and the text flag.
/// </summary>
internal delegate void PartitionSite(MivaFen.Rendering.Core.GraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);
}
