/*
 * Blends source pixels onto a destination span in place using non-premultiplied source-over. It
 * covers packed ints and byte layouts of four, three, two and one byte per pixel. Each overload
 * folds the coverage byte versions[region + j] into the source alpha. It then copies the source
 * outright, or linearly interpolates colour. Where the destination carries alpha, it first grows
 * that alpha by the union rule and rescales the source weight against it. Every virtual member of
 * OptionsInvoker is overridden here.
 */
using System;
using System.Runtime.ConstrainedExecution;
namespace MivaFen.Render.Win
{
    internal class RegistryLoader : OptionsInvoker
    {
        public RegistryLoader()
            : base()
        {
        }

        /// <summary>
        /// Both ints use the top byte as alpha, and each destination byte blends with the source
        /// byte at the same bit position.
        /// </summary>
        internal override void AllocateWindow(int[] Buffer, int BufferOffset, int bufferCount, int[] SourceBuffer, int SourceBufferOffset, byte[] versions, int region)
        {
            
            byte alphaBy255;
            byte dBlue, dGreen, dRed, sAlpha;
            double alpha, dAlpha, invAlpha;

            for (int j = 0; j < bufferCount; ++j) 
            {
                // Computes alpha times coverage, rounded up. Coverage 0 gives 255 >> 8 = 0, so no
                // separate coverage test is needed. A result of 255 needs a·v ≥ 65025, which
                // happens only when both a and v are 255.
                alphaBy255 = (byte)(((SourceBuffer[SourceBufferOffset + j] >> 24 & 0xFF) * versions[region + j] + 0xFF) >> 0x8);
                if (alphaBy255 != 0)
                {
                    if (alphaBy255 == 255)
                    { 
                        Buffer[BufferOffset + j] = SourceBuffer[SourceBufferOffset + j];
                    }
                    else 
                    {
                            int sRGBbort = SourceBuffer[SourceBufferOffset + j];
                        byte sBlue = (byte)(sRGBbort & 0xFF);
                        byte sGreen = (byte)((sRGBbort >> 0x8) & 0xFF);
                        byte sRed = (byte)((sRGBbort >> 0x10) & 0xFF);

                            int dARGBbort = Buffer[BufferOffset + j];

                            dRed = (byte)((dARGBbort >> 0x10) & 0xFF);
                        dGreen = (byte)((dARGBbort >> 0x8) & 0xFF);
                        dBlue = (byte)(dARGBbort & 0xFF);
                            // Despite its name, sAlpha holds the destination alpha, and later the
                            // combined alpha that is stored.
                            sAlpha = (byte)((dARGBbort >> 24) & 0xFF);

                            alpha = (double)alphaBy255 / 255;

                        // An opaque destination stays opaque and keeps the unscaled weight.
                        // Otherwise the alpha becomes Da + a − Da·a and the weight becomes a /
                        // union. Example: Da = 0 gives union = a and weight 1, so a transparent
                        // destination takes the source colour exactly. The union is at least a,
                        // which is above zero, so the weight never exceeds 1.
                        if (sAlpha != 255)
                        {
                                dAlpha = (double)sAlpha / 255;

                            dAlpha = dAlpha + alpha - dAlpha * alpha;
                            // The cast truncates, so a union of 0.75 stores 191 rather than
                            // 191.25.
                            sAlpha = (byte)(dAlpha * 255);
                            alpha /= dAlpha;
                        }

                            // With the weight in 0..1, each channel is a weighted mean of two
                            // bytes and stays within 0..255.
                            invAlpha = 1 - alpha;

                        dBlue = (byte)(dBlue * invAlpha + sBlue * alpha);
                        dGreen = (byte)(dGreen * invAlpha + sGreen * alpha);
                        dRed = (byte)(dRed * invAlpha + sRed * alpha);

                            Buffer[BufferOffset + j] = (sAlpha << 24) + (dRed << 16) + (dGreen << 8) + dBlue;
                    }
                }
            }
        }

        /// <summary>
        /// The colour bytes are unpacked once before the loop. Only the alpha is recombined with
        /// each pixel's coverage, and the blend then follows the array overload.
        /// </summary>
        internal override void AllocateWindow(int[] Buffer, int BufferOffset, int bufferCount, int SourceBuffer, byte[] versions, int region)
        {
            byte alphaBy255;
            byte sAlpha, dBlue, dGreen, dRed;

            byte sRed = (byte)((SourceBuffer >> 0x10) & 0xFF);
            byte sGreen = (byte)((SourceBuffer >> 0x8) & 0xFF);
            byte sBlue = (byte)(SourceBuffer & 0xFF);

            double alpha, dAlpha, invAlpha;

            for (int j = 0; j < bufferCount; ++j)
            {
                alphaBy255 = (byte)(((SourceBuffer >> 0x18 & 0xFF) * versions[region + j] + 0xFF) >> 0x8);

                if (alphaBy255 != 0)
                {

                    if (alphaBy255 == 255)
                    {
                        Buffer[BufferOffset + j] = SourceBuffer;

                    }
                    else 
                    {
                        int dARGBbort = Buffer[BufferOffset + j];
                            dRed = (byte)((dARGBbort >> 0x10) & 0xFF);
                        dGreen = (byte)((dARGBbort >> 0x8) & 0xFF);
                        dBlue = (byte)(dARGBbort & 0xFF);
                            sAlpha = (byte)((dARGBbort >> 24) & 0xFF);

                            alpha = (double)alphaBy255 / 255;

                        if (sAlpha != 255)
                        {
                            dAlpha = (double)sAlpha / 255;
                            dAlpha = dAlpha + alpha - dAlpha * alpha;
                            sAlpha = (byte)(dAlpha * 255);
                            alpha /= dAlpha;
                        }

                        
                        invAlpha = 1 - alpha;

                        dBlue = (byte)(dBlue * invAlpha + sBlue * alpha);
                        dGreen = (byte)(dGreen * invAlpha + sGreen * alpha);
                        dRed = (byte)(dRed * invAlpha + sRed * alpha);

                            Buffer[BufferOffset + j] = (sAlpha << 24) + (dRed << 16) + (dGreen << 8) + dBlue;
                    }
                }
            }

        }

        /// <summary>
        /// Uses four bytes per pixel with byte 3 as alpha. Despite the names, b blends with source
        /// byte 0, g with byte 1 and r with byte 2, so the offsets match. There is no full-opacity
        /// shortcut: weight 1 over an opaque destination still yields the source bytes.
        /// </summary>
        internal override void AllocateWindow(byte[] Buffer, int BufferOffset, int bufferCount, byte[] SourceBuffer, int SourceBufferOffset, byte[] versions, int region)
        {

            byte sAlpha;
            byte a, r, g, b;

            double alpha, dAlpha, invAlpha;

            for (int j = 0; j < bufferCount; ++j)
            {
                if (versions[region + j] != 0)
                {
                        
                        a = SourceBuffer[SourceBufferOffset + 4 * j + 3];

                    if (a != 0)
                    {
                        byte sRed = SourceBuffer[SourceBufferOffset + 4 * j];
                        byte sGreen = SourceBuffer[SourceBufferOffset + 4 * j + 1];
                        byte sBlue = SourceBuffer[SourceBufferOffset + 4 * j + 2];

                           
                            b = Buffer[BufferOffset + 4 * j];
                            g = Buffer[BufferOffset + 4 * j + 1];
                            r = Buffer[BufferOffset + 4 * j + 2];
                            sAlpha = Buffer[BufferOffset + 4 * j + 3];


                            // The weight is v·a / 255² in double, with no rounding; for example, v
                            // = 255 and a = 128 give about 0.502.
                            alpha = (double)versions[region + j] * a / 255 / 255;

                        if (sAlpha != 255)
                        {
                                dAlpha = (double)sAlpha / 255;

                            dAlpha = dAlpha + alpha - dAlpha * alpha;
                            sAlpha = (byte)(dAlpha * 255);
                            alpha /= dAlpha;
                        }

                          

                        invAlpha = 1 - alpha;

                        r = (byte)(r * invAlpha + sBlue * alpha);
                        g = (byte)(g * invAlpha + sGreen * alpha);
                        b = (byte)(b * invAlpha + sRed * alpha);

                            Buffer[BufferOffset + 4 * j] = b;
                            Buffer[BufferOffset + 4 * j + 1] = g;
                            Buffer[BufferOffset + 4 * j + 2] = r;
                            Buffer[BufferOffset + 4 * j + 3] = sAlpha;

                    }
                }
            }

        }
       
        /// <summary>
        /// The int's top byte is alpha. Bits 16–23 go to byte 0, bits 8–15 to byte 1 and bits 0–7
        /// to byte 2, on both the copy path and the blend path.
        /// </summary>
        internal override void AllocateWindow(byte[] Buffer, int BufferOffset, int bufferCount, int SourceBuffer, byte[] versions, int region)
        {
            byte a, dBlue, dGreen, dRed, sAlpha;

            byte sRed = (byte)((SourceBuffer >> 0x10) & 0xFF);
            byte sGreen = (byte)((SourceBuffer >> 0x8) & 0xFF);
            byte sBlue = (byte)(SourceBuffer & 0xFF);


            double alpha, dAlpha, invAlpha;

            for (int j = 0; j < bufferCount; ++j)
            {
                if (versions[region + j] != 0)
                {

                        int sARGBbort = SourceBuffer;
                    a = (byte)((sARGBbort >> 24) & 0xFF);

                    if (a != 0)
                    {
                            // Alpha times coverage, rounded up, reaches 255 only when both are
                            // 255. The pixel is then overwritten with the colour and alpha 255.
                            a = (byte)((a * versions[region + j] + 0xFF) >> 8);

                        if (a == 255)
                        {
                            Buffer[BufferOffset + 4 * j] = sRed;
                            Buffer[BufferOffset + 4 * j + 1] = sGreen;
                            Buffer[BufferOffset + 4 * j + 2] = sBlue;
                                Buffer[BufferOffset + 4 * j + 3] = a;
                        }
                        else 
                        {

                               
                                dBlue = Buffer[BufferOffset + 4 * j];
                            dGreen = Buffer[BufferOffset + 4 * j + 1];
                            dRed = Buffer[BufferOffset + 4 * j + 2];
                                sAlpha = Buffer[BufferOffset + 4 * j + 3];


                                alpha = (double)a / 255;

                            if (sAlpha != 255)
                            {
                                    dAlpha = (double)sAlpha / 255;

                                    dAlpha = dAlpha + alpha - dAlpha * alpha;
                                    sAlpha = (byte)(dAlpha * 255);
                                alpha /= dAlpha;
                            }

                            invAlpha = 1 - alpha;

                            // dRed is byte 2 and blends with bits 0–7; dBlue is byte 0 and blends
                            // with bits 16–23, matching the copy branch.
                            dRed = (byte)(dRed * invAlpha + sBlue * alpha);
                            dGreen = (byte)(dGreen * invAlpha + sGreen * alpha);
                            dBlue = (byte)(dBlue * invAlpha + sRed * alpha);

                                Buffer[BufferOffset + 4 * j] = dBlue;
                                Buffer[BufferOffset + 4 * j + 1] = dGreen;
                                Buffer[BufferOffset + 4 * j + 2] = dRed;
                                Buffer[BufferOffset + 4 * j + 3] = sAlpha;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The destination has one byte per pixel at BufferOffset + j, and the source has two at
        /// SourceBufferOffset + 2·j. Byte 2·j + 1 is the weight and byte 2·j the value. With no
        /// destination alpha, this is a plain linear blend.
        /// </summary>
        internal override void AllocateConnection(byte[] Buffer, int BufferOffset, int bufferCount, byte[] SourceBuffer, int SourceBufferOffset, byte[] versions, int region)
        {
            byte sAlpha, sGray;

            double alpha, invAlpha;

            for (int j = 0; j < bufferCount; ++j)
            {
                if (versions[region + j] != 0)
                {
                        sGray = SourceBuffer[SourceBufferOffset + 2 * j + 1];

                    if (sGray != 0)
                    {
                            sAlpha = SourceBuffer[SourceBufferOffset + 2 * j];
                            byte dGray = Buffer[BufferOffset + j];


                            // Worked example: v = 255, weight 128, destination 0 and value 200
                            // give 200 × 0.502 ≈ 100.4, which is stored as 100.
                            alpha = (double)versions[region + j] * sGray / 255 / 255;

                        invAlpha = 1 - alpha;

                        dGray = (byte)(dGray * invAlpha + sAlpha * alpha);

                        Buffer[BufferOffset + j] = dGray;

                    }
                }
            }
        }

        /// <summary>
        /// Bits 8–15 are the weight and bits 0–7 the value, both fixed for the span. A zero weight
        /// or zero coverage skips the pixel.
        /// </summary>
        internal override void AllocateConnection(byte[] Buffer, int BufferOffset, int bufferCount, int SourceBuffer, byte[] versions, int region)
        {
            byte sAlpha;

            byte sBlue = (byte)((SourceBuffer >> 0x8) & 0xFF);
            byte sOpacity = (byte)(SourceBuffer & 0xFF);

            double alpha, invAlpha;

            for (int j = 0; j < bufferCount; ++j)
            {
                if (versions[region + j] != 0 && sBlue != 0)
                {

                        sAlpha = Buffer[BufferOffset + j];


                        alpha = (double)versions[region + j] * sBlue / 255 / 255;

                           invAlpha = 1 - alpha;

                        sAlpha = (byte)(sAlpha * invAlpha + sOpacity * alpha);

                        Buffer[BufferOffset + j] = sAlpha;

                }
            }
        }


        /// <summary>
        /// Both arrays use two bytes per pixel: the value at 2·j and the alpha at 2·j + 1. The
        /// destination alpha grows by the same union rule, making this source-over on a single
        /// channel.
        /// </summary>
        internal override void NavigateDomain(byte[] Buffer, int BufferOffset, int bufferCount, byte[] SourceBuffer, int SourceBufferOffset, byte[] versions, int region)
        {
            byte a, g, b, dAlpha;

            double alpha, invAlpha;

            for (int j = 0; j < bufferCount; ++j)
            {
                if (versions[region + j] != 0)
                {

                    b = SourceBuffer[SourceBufferOffset + 2 * j + 1];

                    if (b != 0)
                    {
                        a = SourceBuffer[SourceBufferOffset + 2 * j];

                            g = Buffer[BufferOffset + 2 * j];
                            dAlpha = Buffer[BufferOffset + 2 * j + 1];


                            alpha = (double)versions[region + j] * b / 255 / 255;

                        if (dAlpha != 255)
                        {
                                double cAlpha = (double)dAlpha / 255;

                            cAlpha = cAlpha + alpha - cAlpha * alpha;
                            dAlpha = (byte)(cAlpha * 255);
                            alpha /= cAlpha;
                        }

                            invAlpha = 1 - alpha;

                            g = (byte)(g * invAlpha + a * alpha);

                            Buffer[BufferOffset + 2 * j] = g;
                            Buffer[BufferOffset + 2 * j + 1] = dAlpha;

                    }
                }
            }
        }


        /// <summary>
        /// Bits 8–15 are the alpha and bits 0–7 the value. dRed holds the destination alpha at 2·j
        /// + 1, and dGreen holds the value at 2·j.
        /// </summary>
        internal override void NavigateDomain(byte[] Buffer, int BufferOffset, int bufferCount, int SourceBuffer, byte[] versions, int region)
        {
            byte dGreen, dRed;

            byte sBlue = (byte)((SourceBuffer >> 0x8) & 0xFF);
            byte sGray = (byte)(SourceBuffer & 0xFF);

            double alpha, invAlpha;

            for (int j = 0; j < bufferCount; ++j)
            {
                if (versions[region + j] != 0 && sBlue != 0)
                {
                        dGreen = Buffer[BufferOffset + 2 * j];
                        dRed = Buffer[BufferOffset + 2 * j + 1];




                        alpha = (double)versions[region + j] * sBlue / 255 / 255;

                    if (dRed != 255)
                    {
                            double cAlpha = (double)dRed / 255;

                        cAlpha = cAlpha + alpha - cAlpha * alpha;
                        dRed = (byte)(cAlpha * 255);
                        alpha /= cAlpha;
                    }

                        invAlpha = 1 - alpha;

                    dGreen = (byte)(dGreen * invAlpha + sGray * alpha);

                        Buffer[BufferOffset + 2 * j] = dGreen;
                        Buffer[BufferOffset + 2 * j + 1] = dRed;
                }
            }

        }

        /// <summary>
        /// Destination pixels are three bytes at BufferOffset + 3·j, and source pixels are four
        /// bytes with alpha at byte 3, so the two offsets advance at different strides. Byte k
        /// blends with byte k. No destination alpha exists, so there is no union or rescaling step.
        /// </summary>
        internal override void DisconnectMethod(byte[] Buffer, int BufferOffset, int bufferCount, byte[] SourceBuffer, int SourceBufferOffset, byte[] versions, int region)
        {
            byte dBlue;
            byte r, g, b;

            double alpha, invAlpha;

            for (int j = 0; j < bufferCount; ++j)
            {
                if (versions[region + j] != 0)
                {

                    b = SourceBuffer[SourceBufferOffset + 4 * j + 3];

                    if (b != 0)
                    {
                        byte sRed = SourceBuffer[SourceBufferOffset + 4 * j];
                        byte sGreen = SourceBuffer[SourceBufferOffset + 4 * j + 1];
                        byte sBlue = SourceBuffer[SourceBufferOffset + 4 * j + 2];


                            r = Buffer[BufferOffset + 3 * j];
                            g = Buffer[BufferOffset + 3 * j + 1];
                            dBlue = Buffer[BufferOffset + 3 * j + 2];


                            // With v = a = 255 the weight is exactly 1, and the destination takes
                            // the source bytes.
                            alpha = (double)versions[region + j] * b / 255 / 255;

                        invAlpha = 1 - alpha;

                            dBlue = (byte)(dBlue * invAlpha + sBlue * alpha);
                            g = (byte)(g * invAlpha + sGreen * alpha);
                            r = (byte)(r * invAlpha + sRed * alpha);

                            Buffer[BufferOffset + 3 * j] = r;
                            Buffer[BufferOffset + 3 * j + 1] = g;
                            Buffer[BufferOffset + 3 * j + 2] = dBlue;


                    }
                }
            }

        }

        /// <summary>
        /// The top byte is alpha. Bits 16–23 go to byte 0, bits 8–15 to byte 1 and bits 0–7 to byte
        /// 2.
        /// </summary>
        internal override void DisconnectMethod(byte[] Buffer, int BufferOffset, int bufferCount, int SourceBuffer, byte[] versions, int region)
        {
            byte dBlue, dGreen, dRed, sAlpha;
            byte sBlue, sGreen, sRed;

            double alpha, invAlpha;

            for (int j = 0; j < bufferCount; ++j)
            {
                if (versions[region + j] != 0)
                {
                    // Because the colour is fixed, a zero alpha leaves the whole span unchanged.
                    sAlpha = (byte)((SourceBuffer >> 0x18) & 0xFF);

                    if (sAlpha != 0)
                    {
                        sRed = (byte)((SourceBuffer >> 0x10) & 0xFF);
                        sGreen = (byte)((SourceBuffer >> 0x8) & 0xFF);
                        sBlue = (byte)(SourceBuffer & 0xFF);


                            dRed = Buffer[BufferOffset + 3 * j];
                            dGreen = Buffer[BufferOffset + 3 * j + 1];
                            dBlue = Buffer[BufferOffset + 3 * j + 2];


                            alpha = (double)versions[region + j] * sAlpha / 255 / 255;

                        invAlpha = 1 - alpha;

                            dBlue = (byte)(dBlue * invAlpha + sBlue * alpha);
                        dGreen = (byte)(dGreen * invAlpha + sGreen * alpha);
                            dRed = (byte)(dRed * invAlpha + sRed * alpha);

                            Buffer[BufferOffset + 3 * j] = dRed;
                        Buffer[BufferOffset + 3 * j + 1] = dGreen;
                            Buffer[BufferOffset + 3 * j + 2] = dBlue;
                    }
                }
            }

        }
    }
}
