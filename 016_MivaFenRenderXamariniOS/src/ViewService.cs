/*
 * Composites runs of pixels through a coverage mask with the premultiplied difference formula Sc +
 * Dc − 2·min(Sc·Da, Dc·Sa). The four overloads cover int-packed or four-byte destinations, fed
 * either by a parallel source buffer or by one packed colour used for every pixel, with the mask
 * read one byte per pixel at its own offset. For each pixel, a mask of 0 skips it, and a mask
 * below 255 rescales the source's colour and alpha. A masked alpha of zero also skips the pixel;
 * otherwise colour and alpha are merged and written back in the layout they were read. No fields
 * are touched, so calls are independent.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using System;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Uses the same parameter layout as the OrderServer overloads in CommandConverter; only the
    /// colour formula differs.
    /// </summary>
    internal class ViewService : ResourceStack
    {
        public ViewService() { }


        /// <summary>
        /// Int arrays with alpha in bits 24–31; pixel i uses destination uriCache + i, source
        /// idCache + i and mask handlerCache + i, and each range must hold handlerInitialized
        /// entries.
        /// </summary>
        internal override void OrderServer(int[] managerCache, int uriCache, int handlerInitialized, int[] cancelPosition, int idCache, byte[] timerMap, int handlerCache)
        {
            {
                byte a, b, c, d, e, f, g, h;

                for (int i = 0; i < handlerInitialized; i++)
                {
                    if (timerMap[handlerCache + i] != 0)
                    {
                        e = (byte)((cancelPosition[idCache + i] >> 24) & 0xFF);
                        f = (byte)((cancelPosition[idCache + i] >> 16) & 0xFF);
                        g = (byte)((cancelPosition[idCache + i] >> 8) & 0xFF);
                        h = (byte)(cancelPosition[idCache + i] & 0xFF);

                        // (x·m + 255) >> 8 scales by about m/255; for example, alpha 255 with mask
                        // 64 gives (16320 + 255) >> 8 = 64.
                        if (timerMap[handlerCache + i] < 255)
                        {
                            f = (byte)((f * timerMap[handlerCache + i] + 0xFF) >> 8);
                            g = (byte)((g * timerMap[handlerCache + i] + 0xFF) >> 8);
                            h = (byte)((h * timerMap[handlerCache + i] + 0xFF) >> 8);
                            e = (byte)((e * timerMap[handlerCache + i] + 0xFF) >> 8);
                        }

                        // A masked source alpha of zero would leave the pixel unchanged, so the
                        // destination is not read or written.
                        if (e != 0)
                        {
                            a = (byte)((managerCache[uriCache + i] >> 24) & 0xFF);
                            b = (byte)((managerCache[uriCache + i] >> 16) & 0xFF);
                            c = (byte)((managerCache[uriCache + i] >> 8) & 0xFF);
                            d = (byte)(managerCache[uriCache + i] & 0xFF);

                            // Difference per channel is Sc + Dc − 2·min(Sc·Da, Dc·Sa)/255. With
                            // both opaque, f = 200 and b = 50: min(51000, 12750) = 12750, (25500 +
                            // 255) >> 8 = 100, and 200 + 50 − 100 = 150, which is |200 − 50|.
                            b = (byte)((f + b - (((2 * Math.Min(f * a, b * e)) + 0xFF) >> 8)));
                            c = (byte)((g + c - (((2 * Math.Min(g * a, c * e)) + 0xFF) >> 8)));
                            d = (byte)((h + d - (((2 * Math.Min(h * a, d * e)) + 0xFF) >> 8)));
                            // Alpha uses the union Sa + Da − Sa·Da/255, as the darken overloads
                            // do, and comes after the colour lines because they need the old a.
                            a = (byte)(e + a - ((e * a + 0xFF) >> 8));
                            // Repacked in the read layout, alpha in the top byte.
                            managerCache[uriCache + i] = (a << 24) + (b << 16) + (c << 8) + d;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// One packed colour for every pixel; it is unpacked afresh on each iteration because the
        /// masking step overwrites e–h.
        /// </summary>
        internal override void OrderServer(int[] managerCache, int uriCache, int handlerInitialized, int cancelPosition, byte[] idCache, int timerMap)
        {
            {
                byte a, b, c, d, e, f, g, h;

                for (int i = 0; i < handlerInitialized; i++)
                {
                    if (idCache[timerMap + i] != 0)
                    {
                        e = (byte)((cancelPosition >> 24) & 0xFF);
                        f = (byte)((cancelPosition >> 16) & 0xFF);
                        g = (byte)((cancelPosition >> 8) & 0xFF);
                        h = (byte)(cancelPosition & 0xFF);

                        if (idCache[timerMap + i] < 255)
                        {
                            f = (byte)((f * idCache[timerMap + i] + 0xFF) >> 8);
                            g = (byte)((g * idCache[timerMap + i] + 0xFF) >> 8);
                            h = (byte)((h * idCache[timerMap + i] + 0xFF) >> 8);
                            e = (byte)((e * idCache[timerMap + i] + 0xFF) >> 8);
                        }

                        if (e != 0)
                        {
                            a = (byte)((managerCache[uriCache + i] >> 24) & 0xFF);
                            b = (byte)((managerCache[uriCache + i] >> 16) & 0xFF);
                            c = (byte)((managerCache[uriCache + i] >> 8) & 0xFF);
                            d = (byte)(managerCache[uriCache + i] & 0xFF);

                            b = (byte)((f + b - (((2 * Math.Min(f * a, b * e)) + 0xFF) >> 8)));
                            c = (byte)((g + c - (((2 * Math.Min(g * a, c * e)) + 0xFF) >> 8)));
                            d = (byte)((h + d - (((2 * Math.Min(h * a, d * e)) + 0xFF) >> 8)));
                            a = (byte)(e + a - ((e * a + 0xFF) >> 8));
                            managerCache[uriCache + i] = (a << 24) + (b << 16) + (c << 8) + d;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Four bytes per pixel in both buffers, three colour bytes and then alpha at +3, stepped
        /// by i·4; the mask steps by one byte per pixel.
        /// </summary>
        internal override void OrderServer(byte[] managerCache, int uriCache, int handlerInitialized, byte[] cancelPosition, int idCache, byte[] timerMap, int handlerCache)
        {
            {
                byte a, b, c, d, e, f, g, h;

                for (int i = 0; i < handlerInitialized; i++)
                {
                    if (timerMap[handlerCache + i] != 0)
                    {
                        f = cancelPosition[idCache + i * 4];
                        g = cancelPosition[idCache + i * 4 + 1];
                        h = cancelPosition[idCache + i * 4 + 2];
                        e = cancelPosition[idCache + i * 4 + 3];

                        if (timerMap[handlerCache + i] < 255)
                        {
                            f = (byte)((f * timerMap[handlerCache + i] + 0xFF) >> 8);
                            g = (byte)((g * timerMap[handlerCache + i] + 0xFF) >> 8);
                            h = (byte)((h * timerMap[handlerCache + i] + 0xFF) >> 8);
                            e = (byte)((e * timerMap[handlerCache + i] + 0xFF) >> 8);
                        }

                        if (e != 0)
                        {
                            b = managerCache[uriCache + i * 4];
                            c = managerCache[uriCache + i * 4 + 1];
                            d = managerCache[uriCache + i * 4 + 2];
                            a = managerCache[uriCache + i * 4 + 3];

							b = (byte)((f + b - (((2 * Math.Min(f * a, b * e)) + 0xFF) >> 8)));
							c = (byte)((g + c - (((2 * Math.Min(g * a, c * e)) + 0xFF) >> 8)));
							d = (byte)((h + d - (((2 * Math.Min(h * a, d * e)) + 0xFF) >> 8)));
							a = (byte)(e + a - ((e * a + 0xFF) >> 8));

                            managerCache[uriCache + i * 4] = b;
                            managerCache[uriCache + i * 4 + 1] = c;
                            managerCache[uriCache + i * 4 + 2] = d;
                            managerCache[uriCache + i * 4 + 3] = a;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Packed int colour, with alpha in the top byte, blended into a four-byte destination
        /// whose alpha is the last byte of each pixel.
        /// </summary>
        internal override void OrderServer(byte[] managerCache, int uriCache, int handlerInitialized, int cancelPosition, byte[] idCache, int timerMap)
        {
            {
                byte a, b, c, d, e, f, g, h;

                for (int i = 0; i < handlerInitialized; i++)
                {
                    if (idCache[timerMap + i] != 0)
                    {
                        e = (byte)((cancelPosition >> 24) & 0xFF);
                        f = (byte)((cancelPosition >> 16) & 0xFF);
                        g = (byte)((cancelPosition >> 8) & 0xFF);
                        h = (byte)(cancelPosition & 0xFF);

                        if (idCache[timerMap + i] < 255)
                        {
                            f = (byte)((f * idCache[timerMap + i] + 0xFF) >> 8);
                            g = (byte)((g * idCache[timerMap + i] + 0xFF) >> 8);
                            h = (byte)((h * idCache[timerMap + i] + 0xFF) >> 8);
                            e = (byte)((e * idCache[timerMap + i] + 0xFF) >> 8);
                        }

                        if (e != 0)
                        {
                            b = managerCache[uriCache + i * 4];
                            c = managerCache[uriCache + i * 4 + 1];
                            d = managerCache[uriCache + i * 4 + 2];
                            a = managerCache[uriCache + i * 4 + 3];

							b = (byte)((f + b - (((2 * Math.Min(f * a, b * e)) + 0xFF) >> 8)));
							c = (byte)((g + c - (((2 * Math.Min(g * a, c * e)) + 0xFF) >> 8)));
							d = (byte)((h + d - (((2 * Math.Min(h * a, d * e)) + 0xFF) >> 8)));
							a = (byte)(e + a - ((e * a + 0xFF) >> 8));

                            // Written back in the order read, alpha last.
                            managerCache[uriCache + i * 4] = b;
                            managerCache[uriCache + i * 4 + 1] = c;
                            managerCache[uriCache + i * 4 + 2] = d;
                            managerCache[uriCache + i * 4 + 3] = a;
                        }
                    }
                }
            }
        }
    }
}
