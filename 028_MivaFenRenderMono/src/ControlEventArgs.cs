/*
 * Blends source pixels into a destination buffer in place using a screen-style formula, one pixel
 * at a time. Pixels whose mask byte is zero are skipped. Every overload scales the source by the
 * mask, multiplies the source color bytes by its alpha byte, and then combines each channel with
 * the destination channel as s + d - s*d/255. The overloads differ in pixel layout: packed ints,
 * four bytes with alpha last, three bytes with no stored alpha, or one byte. They also differ in
 * whether the source is a buffer or a single int color used for every pixel. Each product of two
 * bytes is computed as (x*y + 255) >> 8, which approximates x*y/255.
 */
namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Declares no fields of its own, and each override works only on the arrays and offsets passed
    /// in. Each array must extend to its offset plus the count times its pixel stride, or indexing
    /// throws.
    /// </summary>
    internal class ControlEventArgs : LineTable
    {
        /* constructors */
        public ControlEventArgs()
        {
        }

        /* internal methods */
        internal override void BuildFile(int[] lineLength, int windowCache, int lastLog, int[] logInitialized, int rootReason, byte[] currentId, int handlerMap)
        {
            // Both destination and source are one packed int per pixel with alpha in the top byte,
            // and the mask has one byte per pixel at handlerMap + z. lastLog is the pixel count,
            // so zero or a negative value does nothing. Unchecked makes any narrowing cast or sum
            // that leaves its range wrap instead of throw under a checked build.
            unchecked
            {
                byte da, pa, qa, ra, a, b, c, d, h, i, j, k, l, m, n;

                for (int z = 0; z < lastLog; z++)
                {
                    // A zero mask byte leaves the destination pixel untouched.
                    if (currentId[handlerMap + z] != 0)
                    {
                        // These are extracted fresh for each pixel because the mask step below
                        // overwrites them. The top byte h is the source alpha, and i, j and k are
                        // the three color bytes.
                        h = (byte)(logInitialized[rootReason + z] >> 24 & byte.MaxValue);
                        i = (byte)(logInitialized[rootReason + z] >> 16 & byte.MaxValue);
                        j = (byte)(logInitialized[rootReason + z] >> 8 & byte.MaxValue);
                        k = (byte)(logInitialized[rootReason + z] & byte.MaxValue);

                        // A full mask of 255 is skipped because scaling by it changes nothing.
                        // (x*255 + 255) >> 8 returns x for every byte x; for example, 100 gives
                        // 25755 >> 8 = 100.
                        if (currentId[handlerMap + z] < byte.MaxValue)
                        {
                            // All four bytes, alpha included, are scaled by the mask. This keeps 0
                            // at 0 and 255 at 255; for example, 200 under a mask of 128 gives
                            // 25855 >> 8 = 100.
                            i = (byte)(i * currentId[handlerMap + z] + byte.MaxValue >> 8);
                            j = (byte)(j * currentId[handlerMap + z] + byte.MaxValue >> 8);
                            k = (byte)(k * currentId[handlerMap + z] + byte.MaxValue >> 8);
                            h = (byte)(h * currentId[handlerMap + z] + byte.MaxValue >> 8);
                        }

                        // A source alpha of zero, whether stored or produced by the mask,
                        // contributes nothing, so the destination stays as it is.
                        if (h != 0)
                        {
                            // Premultiplies the source color by its alpha before the screen step.
                            l = (byte)(i * h + byte.MaxValue >> 8);
                            m = (byte)(j * h + byte.MaxValue >> 8);
                            n = (byte)(k * h + byte.MaxValue >> 8);

                            // The destination uses the same layout as the source: da is its alpha,
                            // and pa, qa and ra are its color bytes.
                            da = (byte)(lineLength[windowCache + z] >> 24 & byte.MaxValue);
                            pa = (byte)(lineLength[windowCache + z] >> 16 & byte.MaxValue);
                            qa = (byte)(lineLength[windowCache + z] >> 8 & byte.MaxValue);
                            ra = (byte)(lineLength[windowCache + z] & byte.MaxValue);

                            // Alpha combines as h + da - h*da/255, so 255 on either side gives 255
                            // and 0 on either side gives the other value. For example, 128 over
                            // 128 gives 128 + 128 - 64 = 192.
                            a = (byte)(h + da - (h * da + byte.MaxValue >> 8));
                            // Each channel screens the premultiplied source against the
                            // destination color, which is premultiplied by da on the fly. The
                            // result is at least the larger input and at most 255, so the byte
                            // cast keeps every bit and screening never darkens a channel.
                            b = (byte)(l + (pa * da + byte.MaxValue >> 8) - (l * (pa * da + byte.MaxValue >> 8) + byte.MaxValue >> 8));
                            c = (byte)(m + (qa * da + byte.MaxValue >> 8) - (m * (qa * da + byte.MaxValue >> 8) + byte.MaxValue >> 8));
                            d = (byte)(n + (ra * da + byte.MaxValue >> 8) - (n * (ra * da + byte.MaxValue >> 8) + byte.MaxValue >> 8));

                            // Repacks into the same layout. When a is 128 or more the sign bit of
                            // the int is set, and because the four fields do not overlap, the sum
                            // equals a bitwise OR of them.
                            lineLength[windowCache + z] = (a << 24) + (b << 16) + (c << 8) + d;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Performs the same blend as the overload above, but the source is one packed color,
        /// logInitialized, applied to every pixel. Only the mask varies, and it starts at
        /// currentId.
        /// </summary>
        internal override void BuildFile(int[] lineLength, int windowCache, int lastLog, int logInitialized, byte[] rootReason, int currentId)
        {
            unchecked
            {
                byte da, pa, qa, ra, a, b, c, d, h, i, j, k, l, m, n;

                for (int z = 0; z < lastLog; z++)
                {
                    if (rootReason[currentId + z] != 0)
                    {
                        // The color is unpacked inside the loop because the mask scaling below
                        // overwrites h, i, j and k, and the next pixel needs the unscaled color.
                        h = (byte)(logInitialized >> 24 & byte.MaxValue);
                        i = (byte)(logInitialized >> 16 & byte.MaxValue);
                        j = (byte)(logInitialized >> 8 & byte.MaxValue);
                        k = (byte)(logInitialized & byte.MaxValue);

                        if (rootReason[currentId + z] < byte.MaxValue)
                        {
                            i = (byte)(i * rootReason[currentId + z] + byte.MaxValue >> 8);
                            j = (byte)(j * rootReason[currentId + z] + byte.MaxValue >> 8);
                            k = (byte)(k * rootReason[currentId + z] + byte.MaxValue >> 8);
                            h = (byte)(h * rootReason[currentId + z] + byte.MaxValue >> 8);
                        }

                        if (h != 0)
                        {
                            l = (byte)(i * h + byte.MaxValue >> 8);
                            m = (byte)(j * h + byte.MaxValue >> 8);
                            n = (byte)(k * h + byte.MaxValue >> 8);

                            da = (byte)(lineLength[windowCache + z] >> 24 & byte.MaxValue);
                            pa = (byte)(lineLength[windowCache + z] >> 16 & byte.MaxValue);
                            qa = (byte)(lineLength[windowCache + z] >> 8 & byte.MaxValue);
                            ra = (byte)(lineLength[windowCache + z] & byte.MaxValue);

                            a = (byte)(h + da - (h * da + byte.MaxValue >> 8));
                            b = (byte)(l + (pa * da + byte.MaxValue >> 8) - (l * (pa * da + byte.MaxValue >> 8) + byte.MaxValue >> 8));
                            c = (byte)(m + (qa * da + byte.MaxValue >> 8) - (m * (qa * da + byte.MaxValue >> 8) + byte.MaxValue >> 8));
                            d = (byte)(n + (ra * da + byte.MaxValue >> 8) - (n * (ra * da + byte.MaxValue >> 8) + byte.MaxValue >> 8));

                            // Writes the packed result back over the destination pixel; pixels
                            // skipped above keep their old value.
                            lineLength[windowCache + z] = (a << 24) + (b << 16) + (c << 8) + d;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Byte-array form: source and destination both use four bytes per pixel, with color in
        /// bytes 0 to 2 and alpha in byte 3, each advancing z * 4 from its own offset. The mask
        /// still advances one byte per pixel.
        /// </summary>
        internal override void BuildFile(byte[] lineLength, int windowCache, int lastLog, byte[] logInitialized, int rootReason, byte[] currentId, int handlerMap)
        {
            unchecked
            {
                byte a, b, c, d, e, f, g, h, i, j, k, l, m, n;

                for (int z = 0; z < lastLog; z++)
                {
                    if (currentId[handlerMap + z] != 0)
                    {
                        // Byte 3 is read into h so the rest of the arithmetic matches the
                        // packed-int overloads.
                        i = logInitialized[rootReason + z * 4];
                        j = logInitialized[rootReason + z * 4 + 1];
                        k = logInitialized[rootReason + z * 4 + 2];
                        h = logInitialized[rootReason + z * 4 + 3];

                        if (currentId[handlerMap + z] < byte.MaxValue)
                        {
                            i = (byte)(i * currentId[handlerMap + z] + byte.MaxValue >> 8);
                            j = (byte)(j * currentId[handlerMap + z] + byte.MaxValue >> 8);
                            k = (byte)(k * currentId[handlerMap + z] + byte.MaxValue >> 8);
                            h = (byte)(h * currentId[handlerMap + z] + byte.MaxValue >> 8);
                        }

                        if (h != 0)
                        {
                            l = (byte)(i * h + byte.MaxValue >> 8);
                            m = (byte)(j * h + byte.MaxValue >> 8);
                            n = (byte)(k * h + byte.MaxValue >> 8);

                            // The destination alpha lands in a, and e, f and g below are the
                            // destination color premultiplied by it.
                            b = lineLength[windowCache + z * 4];
                            c = lineLength[windowCache + z * 4 + 1];
                            d = lineLength[windowCache + z * 4 + 2];
                            a = lineLength[windowCache + z * 4 + 3];

                            e = (byte)(b * a + byte.MaxValue >> 8);
                            f = (byte)(c * a + byte.MaxValue >> 8);
                            g = (byte)(d * a + byte.MaxValue >> 8);

                            b = (byte)(l + e - (l * e + byte.MaxValue >> 8));
                            c = (byte)(m + f - (m * f + byte.MaxValue >> 8));
                            d = (byte)(n + g - (n * g + byte.MaxValue >> 8));
                            // Alpha is overwritten last because a must still hold the destination
                            // alpha when e, f and g are computed.
                            a = (byte)(h + a - (h * a + byte.MaxValue >> 8));

                            // Written back in the order it was read, with alpha in byte 3.
                            lineLength[windowCache + z * 4] = b;
                            lineLength[windowCache + z * 4 + 1] = c;
                            lineLength[windowCache + z * 4 + 2] = d;
                            lineLength[windowCache + z * 4 + 3] = a;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Blends one packed-int color into a four-byte destination. The int's bits 16 to 23 go to
        /// byte 0, bits 8 to 15 to byte 1, bits 0 to 7 to byte 2, and the top byte to the alpha in
        /// byte 3.
        /// </summary>
        internal override void BuildFile(byte[] lineLength, int windowCache, int lastLog, int logInitialized, byte[] rootReason, int currentId)
        {
            unchecked
            {
                byte a, b, c, d, e, f, g, h, i, j, k, l, m, n;

                for (int z = 0; z < lastLog; z++)
                {
                    if (rootReason[currentId + z] != 0)
                    {
                        // Extracted per pixel because the mask scaling below overwrites these
                        // values.
                        h = (byte)(logInitialized >> 24 & byte.MaxValue);
                        i = (byte)(logInitialized >> 16 & byte.MaxValue);
                        j = (byte)(logInitialized >> 8 & byte.MaxValue);
                        k = (byte)(logInitialized & byte.MaxValue);

                        if (rootReason[currentId + z] < byte.MaxValue)
                        {
                            i = (byte)(i * rootReason[currentId + z] + byte.MaxValue >> 8);
                            j = (byte)(j * rootReason[currentId + z] + byte.MaxValue >> 8);
                            k = (byte)(k * rootReason[currentId + z] + byte.MaxValue >> 8);
                            h = (byte)(h * rootReason[currentId + z] + byte.MaxValue >> 8);
                        }

                        if (h != 0)
                        {
                            l = (byte)(i * h + byte.MaxValue >> 8);
                            m = (byte)(j * h + byte.MaxValue >> 8);
                            n = (byte)(k * h + byte.MaxValue >> 8);

                            b = lineLength[windowCache + z * 4];
                            c = lineLength[windowCache + z * 4 + 1];
                            d = lineLength[windowCache + z * 4 + 2];
                            a = lineLength[windowCache + z * 4 + 3];

                            e = (byte)(b * a + byte.MaxValue >> 8);
                            f = (byte)(c * a + byte.MaxValue >> 8);
                            g = (byte)(d * a + byte.MaxValue >> 8);

                            b = (byte)(l + e - (l * e + byte.MaxValue >> 8));
                            c = (byte)(m + f - (m * f + byte.MaxValue >> 8));
                            d = (byte)(n + g - (n * g + byte.MaxValue >> 8));
                            a = (byte)(h + a - (h * a + byte.MaxValue >> 8));

                            lineLength[windowCache + z * 4] = b;
                            lineLength[windowCache + z * 4 + 1] = c;
                            lineLength[windowCache + z * 4 + 2] = d;
                            lineLength[windowCache + z * 4 + 3] = a;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The destination has three bytes per pixel and no alpha. currentColor fixes the
        /// destination alpha at 255, so the source is screened straight onto the stored color,
        /// while the source keeps four bytes per pixel.
        /// </summary>
        internal override void JoinCommand(byte[] lineLength, int windowCache, int lastLog, byte[] logInitialized, int rootReason, byte[] currentId, int handlerMap)
        { 
            byte currentColor = byte.MaxValue;
            unchecked
            {
                byte b, c, d, e, f, g, h, i, j, k, l, m, n;

                for (int z = 0; z < lastLog; z++)
                {
                    if (currentId[handlerMap + z] != 0)
                    {
                        i = logInitialized[rootReason + z * 4];
                        j = logInitialized[rootReason + z * 4 + 1];
                        k = logInitialized[rootReason + z * 4 + 2];
                        h = logInitialized[rootReason + z * 4 + 3];

                        if (currentId[handlerMap + z] < byte.MaxValue)
                        {
                            i = (byte)(i * currentId[handlerMap + z] + byte.MaxValue >> 8);
                            j = (byte)(j * currentId[handlerMap + z] + byte.MaxValue >> 8);
                            k = (byte)(k * currentId[handlerMap + z] + byte.MaxValue >> 8);
                            h = (byte)(h * currentId[handlerMap + z] + byte.MaxValue >> 8);
                        }

                        if (h != 0)
                        {
                            l = (byte)(i * h + byte.MaxValue >> 8);
                            m = (byte)(j * h + byte.MaxValue >> 8);
                            n = (byte)(k * h + byte.MaxValue >> 8);

                            // The destination stride is 3 while the source stride stays 4, so the
                            // two offsets advance at different rates.
                            b = lineLength[windowCache + z * 3];
                            c = lineLength[windowCache + z * 3 + 1];
                            d = lineLength[windowCache + z * 3 + 2];
                           
                            // Multiplying by 255 this way returns each byte unchanged, so e, f and
                            // g equal b, c and d.
                            e = (byte)(b * currentColor + byte.MaxValue >> 8);
                            f = (byte)(c * currentColor + byte.MaxValue >> 8);
                            g = (byte)(d * currentColor + byte.MaxValue >> 8);

                            b = (byte)(l + e - (l * e + byte.MaxValue >> 8));
                            c = (byte)(m + f - (m * f + byte.MaxValue >> 8));
                            d = (byte)(n + g - (n * g + byte.MaxValue >> 8));

                            // Only the three color bytes are written. The source alpha h only
                            // weights the source color and is stored nowhere.
                            lineLength[windowCache + z * 3] = b;
                            lineLength[windowCache + z * 3 + 1] = c;
                            lineLength[windowCache + z * 3 + 2] = d;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Blends one packed-int color into a three-byte destination. The int's bits 16 to 23 go to
        /// byte 0 and its low byte goes to byte 2, and its top byte acts only as the source alpha.
        /// </summary>
        internal override void JoinCommand(byte[] lineLength, int windowCache, int lastLog, int logInitialized, byte[] rootReason, int currentId)
        {
            byte currentColor = byte.MaxValue;
            unchecked
            {
                byte b, c, d, e, f, g, h, i, j, k, l, m, n;

                for (int z = 0; z < lastLog; z++)
                {
                    if (rootReason[currentId + z] != 0)
                    {
                        // Unpacked again for every pixel because the mask scaling overwrites these
                        // values.
                        h = (byte)(logInitialized >> 24 & byte.MaxValue);
                        i = (byte)(logInitialized >> 16 & byte.MaxValue);
                        j = (byte)(logInitialized >> 8 & byte.MaxValue);
                        k = (byte)(logInitialized & byte.MaxValue);

                        if (rootReason[currentId + z] < byte.MaxValue)
                        {
                            i = (byte)(i * rootReason[currentId + z] + byte.MaxValue >> 8);
                            j = (byte)(j * rootReason[currentId + z] + byte.MaxValue >> 8);
                            k = (byte)(k * rootReason[currentId + z] + byte.MaxValue >> 8);
                            h = (byte)(h * rootReason[currentId + z] + byte.MaxValue >> 8);
                        }

                        if (h != 0)
                        {
                            l = (byte)(i * h + byte.MaxValue >> 8);
                            m = (byte)(j * h + byte.MaxValue >> 8);
                            n = (byte)(k * h + byte.MaxValue >> 8);

                            b = lineLength[windowCache + z * 3];
                            c = lineLength[windowCache + z * 3 + 1];
                            d = lineLength[windowCache + z * 3 + 2];

                            e = (byte)(b * currentColor + byte.MaxValue >> 8);
                            f = (byte)(c * currentColor + byte.MaxValue >> 8);
                            g = (byte)(d * currentColor + byte.MaxValue >> 8);
                            
                            b = (byte)(l + e - (l * e + byte.MaxValue >> 8));
                            c = (byte)(m + f - (m * f + byte.MaxValue >> 8));
                            d = (byte)(n + g - (n * g + byte.MaxValue >> 8));

                            lineLength[windowCache + z * 3] = b;
                            lineLength[windowCache + z * 3 + 1] = c;
                            lineLength[windowCache + z * 3 + 2] = d;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Single-channel form: the destination is one byte per pixel, the source is two bytes per
        /// pixel with the value at byte 0 and its alpha at byte 1, and the mask is one byte per
        /// pixel.
        /// </summary>
        internal override void AllocateControl(byte[] lineLength, int windowCache, int lastLog, byte[] logInitialized, int rootReason, byte[] currentId, int handlerMap)
        {
            byte currentColor = byte.MaxValue;
            unchecked
            {
                byte b, c, d, e, f;

                for (int z = 0; z < lastLog; z++)
                {
                    if (currentId[handlerMap + z] != 0)
                    {
                        e = logInitialized[rootReason + z * 2];
                        d = logInitialized[rootReason + z * 2 + 1];

                        if (currentId[handlerMap + z] < byte.MaxValue)
                        {
                            e = (byte)(e * currentId[handlerMap + z] + byte.MaxValue >> 8);
                            d = (byte)(d * currentId[handlerMap + z] + byte.MaxValue >> 8);
                        }

                        // d plays the alpha role here, and a zero alpha leaves the destination
                        // byte untouched.
                        if (d != 0)
                        {
                            // The value is premultiplied by its alpha; for example, 200 at alpha
                            // 128 gives 25855 >> 8 = 100.
                            f = (byte)(e * d + byte.MaxValue >> 8);
                            
                            b = lineLength[windowCache + z];
                            // The destination is treated as fully opaque, so c equals b.
                            c = (byte)(b * currentColor + byte.MaxValue >> 8);
                            
                            // Screening gives at least max(f, c) and at most 255. For example, f =
                            // 100 over c = 50 gives 100 + 50 - 20 = 130.
                            b = (byte)(f + c - (f * c + byte.MaxValue >> 8));

                            lineLength[windowCache + z] = b;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Single-channel form with one packed-int source. Only the low 16 bits are read, bits 8 to
        /// 15 as the alpha and bits 0 to 7 as the value, so the upper 16 bits have no effect.
        /// </summary>
        internal override void AllocateControl(byte[] lineLength, int windowCache, int lastLog, int logInitialized, byte[] rootReason, int currentId)
        {
            byte currentColor = byte.MaxValue;
            unchecked
            {
                byte b, c, d, e, f;

                for (int z = 0; z < lastLog; z++)
                {
                    if (rootReason[currentId + z] != 0)
                    {
                        // Extracted per pixel because the mask scaling below overwrites d and e.
                        d = (byte)(logInitialized >> 8 & byte.MaxValue);
                        e = (byte)(logInitialized & byte.MaxValue);

                        if (rootReason[currentId + z] < byte.MaxValue)
                        {
                            e = (byte)(e * rootReason[currentId + z] + byte.MaxValue >> 8);
                            d = (byte)(d * rootReason[currentId + z] + byte.MaxValue >> 8);
                        }

                        if (d != 0)
                        {
                            f = (byte)(e * d + byte.MaxValue >> 8);

                            b = lineLength[windowCache + z];
                            c = (byte)(b * currentColor + byte.MaxValue >> 8);

                            // The same screen step as the buffer overload, so the destination byte
                            // never decreases.
                            b = (byte)(f + c - (f * c + byte.MaxValue >> 8));

                            lineLength[windowCache + z] = b;
                        }
                    }
                }
            }
        }
    }
}
