namespace SeldaZo
{
    /// <summary>
    /// Blend routines for each buffer layout. Each overload walks count pixels and skips any pixel
    /// whose coverage mask byte is 0. Coverage below 255 scales the source alpha, and a scaled
    /// alpha of 0 leaves the pixel unchanged. All divisions by 255 are approximated as (x * y +
    /// 255) &gt;&gt; 8. For example, 255 * 255 gives 255, and 128 * 128 gives 64.
    /// </summary>
    internal class PluginManager : BuilderService
    {
        public PluginManager() { }

        /// <summary>
        /// Blends a packed-int source over a packed-int destination. Both hold alpha in bits 24-31,
        /// then red, green and blue. mask must hold count bytes from maskOffset, and source and
        /// dest must hold count ints from their offsets.
        /// </summary>
        internal override void ConnectCommand(int[] dest, int destOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstAlpha;
            byte dstRed;
            byte dstGreen;
            byte dstBlue;
            byte preMulDstRed;
            byte preMulDstGreen;
            byte preMulDstBlue;
            byte alpha;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    alpha = (byte)((source[sourceOffset + i] >> 24) & 0xff);
                    byte srcRed = (byte)((source[sourceOffset + i] >> 16) & 0xff);
                    byte srcGreen = (byte)((source[sourceOffset + i] >> 8) & 0xff);
                    byte srcBlue = (byte)((source[sourceOffset + i] >> 0) & 0xff);

                    if (mask[maskOffset + i] < 0xff)
                    {
                        // Coverage 255 skips this step, so full coverage keeps the alpha exact.
                        // Running the formula at 255 would give the same value. For example, alpha
                        // 200 with coverage 128 gives (25600 + 255) >> 8 = 100.
                        alpha = (byte)((alpha * mask[maskOffset + i] + 0xff) >> 8);
                    }

                    if (alpha != 0)
                    {
                        byte preMulSrcRed = (byte)((srcRed * alpha + 0xff) >> 8);
                        byte preMulSrcGreen = (byte)((srcGreen * alpha + 0xff) >> 8);
                        byte preMulSrcBlue = (byte)((srcBlue * alpha + 0xff) >> 8);

                        dstAlpha = (byte)((dest[destOffset + i] >> 24) & 0xff);
                        dstRed = (byte)((dest[destOffset + i] >> 16) & 0xff);
                        dstGreen = (byte)((dest[destOffset + i] >> 8) & 0xff);
                        dstBlue = (byte)((dest[destOffset + i] >> 0) & 0xff);

                        // A fully transparent destination takes the source colour and alpha
                        // unchanged. No blend formula is applied in that case.
                        if (dstAlpha != 0)
                        {
                            preMulDstRed = (byte)((dstRed * dstAlpha + 0xff) >> 8);
                            preMulDstGreen = (byte)((dstGreen * dstAlpha + 0xff) >> 8);
                            preMulDstBlue = (byte)((dstBlue * dstAlpha + 0xff) >> 8);

                            byte srcInv = (byte)(0xff - alpha);
                            byte dstInv = (byte)(0xff - dstAlpha);
                            // The per-channel result is Sp*Dp + Sp*(1 - Da) + Dp*(1 - Sa), all
                            // scaled by 1/255. The sum of three products stays below 3 * 65025, so
                            // it fits in an int before the shift. For example, Sp = 128, Dp = 64,
                            // Sa = Da = 255 gives (8192 + 0 + 0 + 255) >> 8 = 32.
                            dstRed = (byte)((preMulSrcRed * preMulDstRed + preMulSrcRed * dstInv + preMulDstRed * srcInv + 0xff) >> 8);
                            dstGreen = (byte)((preMulSrcGreen * preMulDstGreen + preMulSrcGreen * dstInv + preMulDstGreen * srcInv + 0xff) >> 8);
                            dstBlue = (byte)((preMulSrcBlue * preMulDstBlue + preMulSrcBlue * dstInv + preMulDstBlue * srcInv + 0xff) >> 8);
                            // Union of coverage: Sa + Da - Sa*Da/255. For example, 128 and 128
                            // give 128 + 128 - 64 = 192. The result never exceeds 255.
                            dstAlpha = (byte)(alpha + dstAlpha - ((alpha * dstAlpha + 0xff) >> 8));
                        }
                        else
                        {
                            dstRed = srcRed;
                            dstGreen = srcGreen;
                            dstBlue = srcBlue;
                            dstAlpha = alpha;
                        }

                        // The channels occupy disjoint bits, so + acts like |. An alpha of 128 or
                        // more sets the sign bit of the int.
                        dest[destOffset + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend as the overload above, but with one packed ARGB colour for every pixel. The
        /// colour channels are unpacked once outside the loop. Alpha is re-read for each pixel
        /// because coverage scaling overwrites it.
        /// </summary>
        internal override void ConnectCommand(int[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstAlpha;
            byte dstRed;
            byte dstGreen;
            byte dstBlue;
            byte preMulDstRed;
            byte preMulDstGreen;
            byte preMulDstBlue;
            byte alpha;

            byte srcRed = (byte)((color >> 16) & 0xff);
            byte srcGreen = (byte)((color >> 8) & 0xff);
            byte srcBlue = (byte)((color >> 0) & 0xff);

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    alpha = (byte)((color >> 24) & 0xff);

                    if (mask[maskOffset + i] < 0xff)
                    {
                        alpha = (byte)((alpha * mask[maskOffset + i] + 0xff) >> 8);
                    }

                    if (alpha != 0)
                    {
                        byte preMulSrcRed = (byte)((srcRed * alpha + 0xff) >> 8);
                        byte preMulSrcGreen = (byte)((srcGreen * alpha + 0xff) >> 8);
                        byte preMulSrcBlue = (byte)((srcBlue * alpha + 0xff) >> 8);

                        dstAlpha = (byte)((dest[destOffset + i] >> 24) & 0xff);
                        dstRed = (byte)((dest[destOffset + i] >> 16) & 0xff);
                        dstGreen = (byte)((dest[destOffset + i] >> 8) & 0xff);
                        dstBlue = (byte)((dest[destOffset + i] >> 0) & 0xff);

                        if (dstAlpha != 0)
                        {
                            preMulDstRed = (byte)((dstRed * dstAlpha + 0xff) >> 8);
                            preMulDstGreen = (byte)((dstGreen * dstAlpha + 0xff) >> 8);
                            preMulDstBlue = (byte)((dstBlue * dstAlpha + 0xff) >> 8);

                            byte srcInv = (byte)(0xff - alpha);
                            byte dstInv = (byte)(0xff - dstAlpha);
                            dstRed = (byte)((preMulSrcRed * preMulDstRed + preMulSrcRed * dstInv + preMulDstRed * srcInv + 0xff) >> 8);
                            dstGreen = (byte)((preMulSrcGreen * preMulDstGreen + preMulSrcGreen * dstInv + preMulDstGreen * srcInv + 0xff) >> 8);
                            dstBlue = (byte)((preMulSrcBlue * preMulDstBlue + preMulSrcBlue * dstInv + preMulDstBlue * srcInv + 0xff) >> 8);
                            dstAlpha = (byte)(alpha + dstAlpha - ((alpha * dstAlpha + 0xff) >> 8));
                        }
                        else
                        {
                            dstRed = srcRed;
                            dstGreen = srcGreen;
                            dstBlue = srcBlue;
                            dstAlpha = alpha;
                        }

                        dest[destOffset + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-buffer variant. Source and dest hold 4 bytes per pixel in R, G, B, A order, so
        /// pixel i starts at offset + i * 4.
        /// </summary>
        internal override void ConnectCommand(byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstAlpha;
            byte dstRed;
            byte dstGreen;
            byte dstBlue;
            byte preMulDstRed;
            byte preMulDstGreen;
            byte preMulDstBlue;
            byte alpha;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    byte srcRed = source[sourceOffset + (i << 2) + 0];
                    byte srcGreen = source[sourceOffset + (i << 2) + 1];
                    byte srcBlue = source[sourceOffset + (i << 2) + 2];
                    alpha = source[sourceOffset + (i << 2) + 3];

                    if (mask[maskOffset + i] < 0xff)
                    {
                        alpha = (byte)((alpha * mask[maskOffset + i] + 0xff) >> 8);
                    }
                    
                    if (alpha != 0)
                    {
                        byte preMulSrcRed = (byte)((srcRed * alpha + 0xff) >> 8);
                        byte preMulSrcGreen = (byte)((srcGreen * alpha + 0xff) >> 8);
                        byte preMulSrcBlue = (byte)((srcBlue * alpha + 0xff) >> 8);

                        dstRed = dest[destOffset + (i << 2) + 0];
                        dstGreen = dest[destOffset + (i << 2) + 1];
                        dstBlue = dest[destOffset + (i << 2) + 2];
                        dstAlpha = dest[destOffset + (i << 2) + 3];

                        if (dstAlpha != 0)
                        {
                            preMulDstRed = (byte)((dstRed * dstAlpha + 0xff) >> 8);
                            preMulDstGreen = (byte)((dstGreen * dstAlpha + 0xff) >> 8);
                            preMulDstBlue = (byte)((dstBlue * dstAlpha + 0xff) >> 8);

                            byte srcInv = (byte)(0xff - alpha);
                            byte dstInv = (byte)(0xff - dstAlpha);
                            dstRed = (byte)((preMulSrcRed * preMulDstRed + preMulSrcRed * dstInv + preMulDstRed * srcInv + 0xff) >> 8);
                            dstGreen = (byte)((preMulSrcGreen * preMulDstGreen + preMulSrcGreen * dstInv + preMulDstGreen * srcInv + 0xff) >> 8);
                            dstBlue = (byte)((preMulSrcBlue * preMulDstBlue + preMulSrcBlue * dstInv + preMulDstBlue * srcInv + 0xff) >> 8);
                            dstAlpha = (byte)(alpha + dstAlpha - ((alpha * dstAlpha + 0xff) >> 8));
                        }
                        else
                        {
                            dstRed = srcRed;
                            dstGreen = srcGreen;
                            dstBlue = srcBlue;
                            dstAlpha = alpha;
                        }

                        dest[destOffset + (i << 2) + 0] = dstRed;
                        dest[destOffset + (i << 2) + 1] = dstGreen;
                        dest[destOffset + (i << 2) + 2] = dstBlue;
                        dest[destOffset + (i << 2) + 3] = dstAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Single packed ARGB colour blended into an RGBA byte buffer with 4 bytes per pixel.
        /// </summary>
        internal override void ConnectCommand(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstAlpha;
            byte dstRed;
            byte dstGreen;
            byte dstBlue;
            byte preMulDstRed;
            byte preMulDstGreen;
            byte preMulDstBlue;
            byte alpha;

            byte srcRed = (byte)((color >> 16) & 0xff);
            byte srcGreen = (byte)((color >> 8) & 0xff);
            byte srcBlue = (byte)((color >> 0) & 0xff);

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    alpha = (byte)((color >> 24) & 0xff);

                    if (mask[maskOffset + i] < 0xff)
                    {
                        alpha = (byte)((alpha * mask[maskOffset + i] + 0xff) >> 8);
                    }

                    if (alpha != 0)
                    {
                        byte preMulSrcRed = (byte)((srcRed * alpha + 0xff) >> 8);
                        byte preMulSrcGreen = (byte)((srcGreen * alpha + 0xff) >> 8);
                        byte preMulSrcBlue = (byte)((srcBlue * alpha + 0xff) >> 8);

                        dstRed = dest[destOffset + (i << 2) + 0];
                        dstGreen = dest[destOffset + (i << 2) + 1];
                        dstBlue = dest[destOffset + (i << 2) + 2];
                        dstAlpha = dest[destOffset + (i << 2) + 3];

                        if (dstAlpha != 0)
                        {
                            preMulDstRed = (byte)((dstRed * dstAlpha + 0xff) >> 8);
                            preMulDstGreen = (byte)((dstGreen * dstAlpha + 0xff) >> 8);
                            preMulDstBlue = (byte)((dstBlue * dstAlpha + 0xff) >> 8);

                            byte srcInv = (byte)(0xff - alpha);
                            byte dstInv = (byte)(0xff - dstAlpha);
                            dstRed = (byte)((preMulSrcRed * preMulDstRed + preMulSrcRed * dstInv + preMulDstRed * srcInv + 0xff) >> 8);
                            dstGreen = (byte)((preMulSrcGreen * preMulDstGreen + preMulSrcGreen * dstInv + preMulDstGreen * srcInv + 0xff) >> 8);
                            dstBlue = (byte)((preMulSrcBlue * preMulDstBlue + preMulSrcBlue * dstInv + preMulDstBlue * srcInv + 0xff) >> 8);
                            dstAlpha = (byte)(alpha + dstAlpha - ((alpha * dstAlpha + 0xff) >> 8));
                        }
                        else
                        {
                            dstRed = srcRed;
                            dstGreen = srcGreen;
                            dstBlue = srcBlue;
                            dstAlpha = alpha;
                        }
                        
                        dest[destOffset + (i << 2) + 0] = dstRed;
                        dest[destOffset + (i << 2) + 1] = dstGreen;
                        dest[destOffset + (i << 2) + 2] = dstBlue;
                        dest[destOffset + (i << 2) + 3] = dstAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Blends RGBA source pixels into an RGB destination that has 3 bytes per pixel and no
        /// alpha. The destination is treated as opaque, so its colour already counts as
        /// premultiplied and the (1 - Da) term is always 0.
        /// </summary>
        internal override void EnableDrive(byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstRed;
            byte dstGreen;
            byte dstBlue;
            byte preMulDstRed;
            byte preMulDstGreen;
            byte preMulDstBlue;
            const byte dstAlpha = 255;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    byte srcRed = source[sourceOffset + (i << 2) + 0];
                    byte srcGreen = source[sourceOffset + (i << 2) + 1];
                    byte srcBlue = source[sourceOffset + (i << 2) + 2];
                    byte srcAlpha = source[sourceOffset + (i << 2) + 3];

                    if (mask[maskOffset + i] < 0xff)
                    {
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 0xff) >> 8);
                    }

                    if (srcAlpha != 0)
                    {
                        byte preMulSrcRed = (byte)((srcRed * srcAlpha + 0xff) >> 8);
                        byte preMulSrcGreen = (byte)((srcGreen * srcAlpha + 0xff) >> 8);
                        byte preMulSrcBlue = (byte)((srcBlue * srcAlpha + 0xff) >> 8);

                        // The destination stride is 3 bytes here, while the source stride is 4.
                        // The two indexes must not be swapped.
                        dstRed = dest[destOffset + i * 3 + 0];
                        dstGreen = dest[destOffset + i * 3 + 1];
                        dstBlue = dest[destOffset + i * 3 + 2];

                        preMulDstRed = dstRed;
                        preMulDstGreen = dstGreen;
                        preMulDstBlue = dstBlue;

                        byte srcInv = (byte)(0xff - srcAlpha);
                        byte dstInv = (byte)(0xff - dstAlpha);

                        dstRed = (byte)((preMulSrcRed * preMulDstRed + preMulSrcRed * dstInv + preMulDstRed * srcInv + 0xff) >> 8);
                        dstGreen = (byte)((preMulSrcGreen * preMulDstGreen + preMulSrcGreen * dstInv + preMulDstGreen * srcInv + 0xff) >> 8);
                        dstBlue = (byte)((preMulSrcBlue * preMulDstBlue + preMulSrcBlue * dstInv + preMulDstBlue * srcInv + 0xff) >> 8);
                        
                        dest[destOffset + i * 3 + 0] = dstRed;
                        dest[destOffset + i * 3 + 1] = dstGreen;
                        dest[destOffset + i * 3 + 2] = dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Single packed ARGB colour blended into an RGB buffer with 3 bytes per pixel. The
        /// destination is treated as opaque.
        /// </summary>
        internal override void EnableDrive(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            const byte dstAlpha = 255;
            byte dstRed;
            byte dstGreen;
            byte dstBlue;
            byte preMulDstRed;
            byte preMulDstGreen;
            byte preMulDstBlue;

            byte srcRed = (byte)((color >> 16) & 0xff);
            byte srcGreen = (byte)((color >> 8) & 0xff);
            byte srcBlue = (byte)((color >> 0) & 0xff);

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    byte srcAlpha = (byte)((color >> 24) & 0xff);

                    if (mask[maskOffset + i] < 0xff)
                    {
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 0xff) >> 8);
                    }

                    if (srcAlpha != 0)
                    {
                        byte preMulSrcRed = (byte)((srcRed * srcAlpha + 0xff) >> 8);
                        byte preMulSrcGreen = (byte)((srcGreen * srcAlpha + 0xff) >> 8);
                        byte preMulSrcBlue = (byte)((srcBlue * srcAlpha + 0xff) >> 8);

                        dstRed = dest[destOffset + i * 3 + 0];
                        dstGreen = dest[destOffset + i * 3 + 1];
                        dstBlue = dest[destOffset + i * 3 + 2];

                        preMulDstRed = dstRed;
                        preMulDstGreen = dstGreen;
                        preMulDstBlue = dstBlue;

                        byte srcInv = (byte)(0xff - srcAlpha);
                        byte dstInv = (byte)(0xff - dstAlpha);

                        dstRed = (byte)((preMulSrcRed * preMulDstRed + preMulSrcRed * dstInv + preMulDstRed * srcInv + 0xff) >> 8);
                        dstGreen = (byte)((preMulSrcGreen * preMulDstGreen + preMulSrcGreen * dstInv + preMulDstGreen * srcInv + 0xff) >> 8);
                        dstBlue = (byte)((preMulSrcBlue * preMulDstBlue + preMulSrcBlue * dstInv + preMulDstBlue * srcInv + 0xff) >> 8);
                        
                        dest[destOffset + i * 3 + 0] = dstRed;
                        dest[destOffset + i * 3 + 1] = dstGreen;
                        dest[destOffset + i * 3 + 2] = dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Blends gray-with-alpha source pixels into an opaque gray destination. The source uses 2
        /// bytes per pixel (gray, then alpha) and the destination uses 1 byte.
        /// </summary>
        internal override void ResolveXmlFile(byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            const byte dstAlpha = 255;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    byte srcGray = source[sourceOffset + (i << 1) + 0];
                    byte srcAlpha = source[sourceOffset + (i << 1) + 1];

                    if (mask[maskOffset + i] < 0xff)
                    {
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 0xff) >> 8);
                    }

                    if (srcAlpha != 0)
                    {
                        byte preMulSrcGray = (byte)((srcGray * srcAlpha + 0xff) >> 8);
                        byte dstGray = dest[destOffset + i + 0];
                        byte preMulDstGray = dstGray;

                        byte srcInv = (byte)(0xff - srcAlpha);
                        byte dstInv = (byte)(0xff - dstAlpha);

                        dstGray = (byte)((preMulSrcGray * preMulDstGray + preMulSrcGray * dstInv + preMulDstGray * srcInv + 0xff) >> 8);

                        dest[destOffset + i + 0] = dstGray;
                    }
                }
            }
        }

        /// <summary>
        /// Single gray colour blended into an opaque gray buffer. In color, the low byte is the
        /// gray level and the next byte is the alpha. The upper two bytes are ignored.
        /// </summary>
        internal override void ResolveXmlFile(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            const byte dstAlpha = 255;
            byte dstGray;
            byte srcAlpha;
            byte preMulDstGray;
            byte srcGray = (byte)((color >> 0) & 0xff);

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcAlpha = (byte)((color >> 8) & 0xff);

                    if (mask[maskOffset + i] < 0xff)
                    {
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 0xff) >> 8);
                    }

                    if (srcAlpha != 0)
                    {
                        byte preMulSrcGray = (byte)((srcGray * srcAlpha + 0xff) >> 8);
                        dstGray = dest[destOffset + i + 0];
                        preMulDstGray = dstGray;

                        byte srcInv = (byte)(0xff - srcAlpha);
                        byte dstInv = (byte)(0xff - dstAlpha);

                        dstGray = (byte)((preMulSrcGray * preMulDstGray + preMulSrcGray * dstInv + preMulDstGray * srcInv + 0xff) >> 8);

                        dest[destOffset + i + 0] = dstGray;
                    }
                }
            }
        }

        /// <summary>
        /// Blends gray-with-alpha source pixels into a gray-with-alpha destination. Both use 2
        /// bytes per pixel. The destination alpha is combined as a coverage union.
        /// </summary>
        internal override void IncreaseConfig(byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstAlpha;
            byte preMulDstGray;
            byte dstGray;
            byte srcGray;
            byte srcAlpha;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcGray = source[sourceOffset + (i << 1) + 0];
                    srcAlpha = source[sourceOffset + (i << 1) + 1];

                    if (mask[maskOffset + i] < 0xff)
                    {
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 0xff) >> 8);
                    }

                    if (srcAlpha != 0)
                    {
                        byte preMulSrcGray = (byte)((srcGray * srcAlpha + 0xff) >> 8);
                        dstGray = dest[destOffset + (i << 1) + 0];
                        dstAlpha = dest[destOffset + (i << 1) + 1];
                        // The destination gray is used directly as the premultiplied value,
                        // without scaling by its alpha. A destination alpha of 0 still goes
                        // through the blend formula rather than taking the source value.
                        preMulDstGray = dstGray;

                        byte srcInv = (byte)(0xff - srcAlpha);
                        byte dstInv = (byte)(0xff - dstAlpha);

                        dstGray = (byte)((preMulSrcGray * preMulDstGray + preMulSrcGray * dstInv + preMulDstGray * srcInv + 0xff) >> 8);
                        dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xff) >> 8));

                        dest[destOffset + (i << 1) + 0] = dstGray;
                        dest[destOffset + (i << 1) + 1] = dstAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Single gray colour, with gray in the low byte and alpha in the next byte, blended into a
        /// gray-with-alpha buffer of 2 bytes per pixel.
        /// </summary>
        internal override void IncreaseConfig(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstAlpha;
            byte preMulDstGray;
            byte dstGray;
            byte srcAlpha;
            byte srcGray = (byte)((color >> 0) & 0xff);

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcAlpha = (byte)((color >> 8) & 0xff);

                    if (mask[maskOffset + i] < 0xff)
                    {
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 0xff) >> 8);
                    }

                    if (srcAlpha != 0)
                    {
                        byte preMulSrcGray = (byte)((srcGray * srcAlpha + 0xff) >> 8);
                        dstGray = dest[destOffset + (i << 1) + 0];
                        dstAlpha = dest[destOffset + (i << 1) + 1];
                        preMulDstGray = dstGray;

                        byte srcInv = (byte)(0xff - srcAlpha);
                        byte dstInv = (byte)(0xff - dstAlpha);

                        dstGray = (byte)((preMulSrcGray * preMulDstGray + preMulSrcGray * dstInv + preMulDstGray * srcInv + 0xff) >> 8);
                        dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xff) >> 8));

                        dest[destOffset + (i << 1) + 0] = dstGray;
                        dest[destOffset + (i << 1) + 1] = dstAlpha;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Holds the clip and soft-mask state that applies while a page is drawn. messageSet is the
    /// mask that is actually used, nextValues is its bounds, lineCount is the clip surface with
    /// bounds optionsToken, nameInstance is the soft mask, and windowInstance records whether the
    /// last clip was appended.
    /// </summary>
    internal class ServerCollection
    {
        internal MivaFen.Rendering.Core.BoundingBox nextValues;
        internal MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface messageSet;
        internal MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface lineCount;

        internal MivaFen.Rendering.Core.BoundingBox optionsToken;
        internal MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface nameInstance;

        internal bool windowInstance;

        internal ServerCollection()
        {
        }

        /// <summary>
        /// Shallow copy. The surfaces are shared with the source instance rather than duplicated,
        /// so a saved state and the live state refer to the same mask objects until one of them
        /// reassigns a field.
        /// </summary>
        internal ServerCollection(ServerCollection other)
        {
            nextValues = other.nextValues;
            messageSet = other.messageSet;
            lineCount = other.lineCount;
            optionsToken = other.optionsToken;
            nameInstance = other.nameInstance;
            windowInstance = other.windowInstance;
        }

        /// <summary>
        /// Applies a new clip. When both the previous clip and this one are appended, the new
        /// surface is unioned into the current clip. Otherwise the clip bounds are intersected with
        /// the new bounds. windowInstance is updated afterwards so the next call can see whether
        /// this clip was appended.
        /// </summary>
        internal void FindXmlFile(MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface clipSurface, MivaFen.Rendering.Core.BoundingBox clipBounds, bool append)
        {
            // Set to false only on the path that narrows messageSet directly. In that case the
            // active mask has already been updated, and a recompute through UpdateActiveMask would
            // overwrite it.
            bool flag = true;
            
            if (windowInstance && append)
            {
                ExtractFunction(clipSurface);
            }
            else
            {
                // The intersection can only shrink. Repeated non-appended clips therefore narrow
                // the region and never widen it.
                optionsToken = MivaFen.Rendering.Core.BoundingBox.Intersect(optionsToken, clipBounds);

                // An empty or inverted intersection drops the clip surface. Otherwise an empty
                // area would still carry a surface.
                if (optionsToken.X2 > optionsToken.X1 && optionsToken.Y2 > optionsToken.Y1)
                {
                    lineCount = clipSurface;
                }
                else
                {
                    lineCount = null;
                }
                
                // With no clip left, an existing active mask is cut down to the new bounds instead
                // of being rebuilt from the soft mask.
                if (lineCount == null && messageSet != null)
                {
                    messageSet = messageSet.Extract(optionsToken);
                    nextValues = optionsToken;
                    flag = false;
                }
            }
            
            // This must run after the branch above, because the branch reads the previous append
            // state.
            windowInstance = append;

            if (flag)
            {
                UpdateActiveMask();
            }
        }

        /// <summary>
        /// Sets the soft mask, which may be null. The active mask is recomputed only when a soft
        /// mask existed before or is being set now. Clearing a mask that was already null leaves
        /// messageSet untouched.
        /// </summary>
        internal void ShowToolbox(MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface softMask)
        {
            bool flag = nameInstance != null;
            flag |= softMask != null;

            nameInstance = softMask;

            if (flag)
            {
                UpdateActiveMask();
            }
        }

        /// <summary>
        /// Unions the clip surface into the current clip. It does nothing when there is no current
        /// clip. The union result must be a PdfRenderingSurface, because its Bounds become the new
        /// clip bounds.
        /// </summary>
        internal void ExtractFunction(MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface clipSurface)
        {
            if (lineCount != null)
            {
                lineCount = lineCount.Union(lineCount, clipSurface);
                optionsToken = (lineCount as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface).Bounds;
            }
        }

        /// <summary>
        /// Rebuilds the active mask in priority order. Clip and soft mask together are merged over
        /// their shared bounds. A clip alone is used as is. A soft mask alone is expanded to the
        /// clip bounds. Neither leaves no mask. In every case the active bounds equal the clip
        /// bounds.
        /// </summary>
        private void UpdateActiveMask()
        {
            if (lineCount != null)
            {
                if (nameInstance != null)
                {
                    MivaFen.Rendering.Core.BoundingBox activeBounds = MivaFen.Rendering.Core.BoundingBox.Intersect(optionsToken, (nameInstance as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface).Bounds);
                    // When the clip and soft-mask bounds do not overlap, there is nothing to
                    // merge, so the clip alone is used.
                    messageSet = activeBounds.Width > 0 && activeBounds.Height > 0 ? lineCount.Merge(nameInstance, activeBounds) : lineCount;
                    nextValues = optionsToken;
                    return;
                }
            }

            if (lineCount != null)
            {
                messageSet = lineCount;
                nextValues = optionsToken;
                return;
            }

            if (nameInstance != null)
            {
                nextValues = optionsToken;
                messageSet = nameInstance.Expand(nextValues);
                return;
            }

            nextValues = optionsToken;
            messageSet = null;
        }
    }

    internal delegate void PluginDictionary(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);

    internal enum ActivatorEditor
    {
        nextValues,
        messageSet,
        lineCount,
        optionsToken,
        nameInstance
    }

    internal enum DiskTree
    {
        nextValues,
        messageSet,
        lineCount,
        optionsToken
    }

    internal enum FileSettings
    {
        nextValues,
        messageSet,
        lineCount
    }
}
