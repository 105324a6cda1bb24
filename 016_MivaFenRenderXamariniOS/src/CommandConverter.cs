/*
 * Blends runs of pixels into a destination buffer through a per-pixel coverage mask, using the
 * premultiplied darken formula min(Sc·Da, Dc·Sa) + Sc·(1−Da) + Dc·(1−Sa). Each overload takes a
 * destination array with a start offset, a pixel count, a source and a mask array with its own
 * offset. The source is either a second buffer with an offset or one packed colour used for every
 * pixel. The OrderServer overloads write four-channel pixels, packed in an int or as four bytes;
 * RebuildSolution writes three bytes without alpha and UnregisterClient one grey byte, and both
 * treat the destination as opaque. No overload reads or writes a field, so each call stands on its
 * own.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using System;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Overrides the ResourceStack pixel-run hooks; ViewService uses the same parameter layout for
    /// OrderServer and differs only in the colour formula.
    /// </summary>
    internal class CommandConverter : ResourceStack
    {
        public CommandConverter() { }


        /// <summary>
        /// Int source onto int destination: each int holds alpha in bits 24–31 and three colour
        /// bytes in bits 16–23, 8–15 and 0–7. Pixel i reads managerCache[uriCache + i],
        /// cancelPosition[idCache + i] and timerMap[handlerCache + i], so each range must hold
        /// handlerInitialized entries or indexing throws.
        /// </summary>
        internal override void OrderServer(int[] managerCache, int uriCache, int handlerInitialized, int[] cancelPosition, int idCache, byte[] timerMap, int handlerCache)
        {
            {
                byte a, b, c, d, e, f, g, h;

                for (int i = 0; i < handlerInitialized; i++)
                {
                    // A mask value of 0 skips the pixel entirely, leaving the destination
                    // untouched.
                    if (timerMap[handlerCache + i] != 0)
                    {
                        e = (byte)((cancelPosition[idCache + i] >> 24) & 0xFF);
                        f = (byte)((cancelPosition[idCache + i] >> 16) & 0xFF);
                        g = (byte)((cancelPosition[idCache + i] >> 8) & 0xFF);
                        h = (byte)(cancelPosition[idCache + i] & 0xFF);

                        // Only partial coverage rescales the source; at 255 it is used as is. (x·m
                        // + 255) >> 8 approximates x·m/255, e.g. channel 200 with mask 128 gives
                        // (25600 + 255) >> 8 = 100.
                        if (timerMap[handlerCache + i] < 255)
                        {
                            f = (byte)((f * timerMap[handlerCache + i] + 0xFF) >> 8);
                            g = (byte)((g * timerMap[handlerCache + i] + 0xFF) >> 8);
                            h = (byte)((h * timerMap[handlerCache + i] + 0xFF) >> 8);
                            e = (byte)((e * timerMap[handlerCache + i] + 0xFF) >> 8);
                        }

                        // A source whose alpha is zero after masking would change nothing, so the
                        // destination read and write are skipped.
                        if (e != 0)
                        {
                            a = (byte)((managerCache[uriCache + i] >> 24) & 0xFF);
                            b = (byte)((managerCache[uriCache + i] >> 16) & 0xFF);
                            c = (byte)((managerCache[uriCache + i] >> 8) & 0xFF);
                            d = (byte)(managerCache[uriCache + i] & 0xFF);

                            // t and z are 255 − Da and 255 − Sa, the weights of the two carry-over
                            // terms in the formula.
                            byte t = (byte)(0xFF - a);
                            byte z = (byte)(0xFF - e);

                            // Each channel is min(Sc·Da, Dc·Sa) + Sc·(255−Da) + Dc·(255−Sa),
                            // divided by about 255 through (+255) >> 8. With both pixels opaque, f
                            // = 100 and b = 200: min(25500, 51000) + 0 + 0 = 25500, and (25500 +
                            // 255) >> 8 = 100, the darker value.
                            b = (byte)(((Math.Min(f * a, b * e) + f * t + b * z) + 0xFF) >> 8);
                            c = (byte)(((Math.Min(g * a, c * e) + g * t + c * z) + 0xFF) >> 8);
                            d = (byte)(((Math.Min(h * a, d * e) + h * t + d * z) + 0xFF) >> 8);
                            // Alpha becomes Sa + Da − Sa·Da/255; with e = a = 128, (16384 + 255)
                            // >> 8 = 64, so a is 192. It comes after the colour lines because they
                            // need the old destination alpha.
                            a = (byte)(e + a - ((e * a + 0xFF) >> 8));
                            // Repacks in the read layout; an alpha of 128 or more sets the int's
                            // sign bit, which the & 0xFF masks on later reads discard.
                            managerCache[uriCache + i] = (a << 24) + (b << 16) + (c << 8) + d;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Same blend with one packed colour, cancelPosition, applied to every pixel; only the mask
        /// is indexed per pixel, at timerMap + i.
        /// </summary>
        internal override void OrderServer(int[] managerCache, int uriCache, int handlerInitialized, int cancelPosition, byte[] idCache, int timerMap)
        {
            {
                byte a, b, c, d, e, f, g, h;

                for (int i = 0; i < handlerInitialized; i++)
                {
                    if (idCache[timerMap + i] != 0)
                    {
                        // Unpacked again on each iteration because the masking step below
                        // overwrites e–h, and one pixel's scaling must not carry into the next.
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

                            byte t = (byte)(0xFF - a);
                            byte z = (byte)(0xFF - e);

                            b = (byte)(((Math.Min(f * a, b * e) + f * t + b * z) + 0xFF) >> 8);
                            c = (byte)(((Math.Min(g * a, c * e) + g * t + c * z) + 0xFF) >> 8);
                            d = (byte)(((Math.Min(h * a, d * e) + h * t + d * z) + 0xFF) >> 8);
                            a = (byte)(e + a - ((e * a + 0xFF) >> 8));
                            managerCache[uriCache + i] = (a << 24) + (b << 16) + (c << 8) + d;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Byte-array form: source and destination store four bytes per pixel, three colour bytes
        /// followed by alpha, so pixel i starts at offset + i·4, while the mask still advances one
        /// byte per pixel.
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
                        // Here the source alpha is the fourth byte, whereas the int layout keeps
                        // it in the top byte.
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

							// The formula is the same as in the int overloads; only the loading
							// and storing differ.
							byte t = (byte)(0xFF - a);
							byte z = (byte)(0xFF - e);

							b = (byte)(((Math.Min(f * a, b * e) + f * t + b * z) + 0xFF) >> 8);
							c = (byte)(((Math.Min(g * a, c * e) + g * t + c * z) + 0xFF) >> 8);
							d = (byte)(((Math.Min(h * a, d * e) + h * t + d * z) + 0xFF) >> 8);
							a = (byte)(e + a - ((e * a + 0xFF) >> 8));

                            // Stored in the order they were read, alpha last at +3.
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
        /// The constant colour arrives in int layout, with alpha in the top byte, but the
        /// destination is in byte layout with alpha last, so the two are unpacked differently.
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

							byte t = (byte)(0xFF - a);
							byte z = (byte)(0xFF - e);

							b = (byte)(((Math.Min(f * a, b * e) + f * t + b * z) + 0xFF) >> 8);
							c = (byte)(((Math.Min(g * a, c * e) + g * t + c * z) + 0xFF) >> 8);
							d = (byte)(((Math.Min(h * a, d * e) + h * t + d * z) + 0xFF) >> 8);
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
        /// Four-byte source, stepped by i·4, onto a destination with three bytes per pixel, stepped
        /// by i·3. The destination has no alpha and counts as opaque, so no alpha is computed or
        /// stored.
        /// </summary>
        internal override void RebuildSolution(byte[] managerCache, int uriCache, int handlerInitialized, byte[] cancelPosition, int idCache, byte[] timerMap, int handlerCache)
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
                            b = managerCache[uriCache + i * 3];
                            c = managerCache[uriCache + i * 3 + 1];
                            d = managerCache[uriCache + i * 3 + 2];
                            // With the destination opaque, t below is 0 and the Sc·(255−Da) term
                            // drops out.
                            a = 255;

							byte t = (byte)(0xFF - a);
							byte z = (byte)(0xFF - e);

							// With a = 255 this is min(255·Sc, Dc·Sa) + Dc·(255−Sa). For f = 100,
							// b = 200 and e = 128: min(25500, 25600) + 200·127 = 50900, and (50900
							// + 255) >> 8 = 199.
							b = (byte)(((Math.Min(f * a, b * e) + f * t + b * z) + 0xFF) >> 8);
							c = (byte)(((Math.Min(g * a, c * e) + g * t + c * z) + 0xFF) >> 8);
							d = (byte)(((Math.Min(h * a, d * e) + h * t + d * z) + 0xFF) >> 8);

                            managerCache[uriCache + i * 3] = b;
                            managerCache[uriCache + i * 3 + 1] = c;
                            managerCache[uriCache + i * 3 + 2] = d;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Constant packed colour, alpha in the top byte, blended into the same three-byte opaque
        /// destination.
        /// </summary>
        internal override void RebuildSolution(byte[] managerCache, int uriCache, int handlerInitialized, int cancelPosition, byte[] idCache, int timerMap)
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
                            b = managerCache[uriCache + i * 3];
                            c = managerCache[uriCache + i * 3 + 1];
                            d = managerCache[uriCache + i * 3 + 2];
                            a = 255;

							byte t = (byte)(0xFF - a);
							byte z = (byte)(0xFF - e);

							b = (byte)(((Math.Min(f * a, b * e) + f * t + b * z) + 0xFF) >> 8);
							c = (byte)(((Math.Min(g * a, c * e) + g * t + c * z) + 0xFF) >> 8);
							d = (byte)(((Math.Min(h * a, d * e) + h * t + d * z) + 0xFF) >> 8);

                            managerCache[uriCache + i * 3] = b;
                            managerCache[uriCache + i * 3 + 1] = c;
                            managerCache[uriCache + i * 3 + 2] = d;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Grey destination with one byte per pixel, fed from a source of two bytes per pixel, grey
        /// first and alpha second at i·2 and i·2 + 1. The destination alpha is fixed at 255, so
        /// only the grey byte is blended and written.
        /// </summary>
        internal override void UnregisterClient(byte[] managerCache, int uriCache, int handlerInitialized, byte[] cancelPosition, int idCache, byte[] timerMap, int handlerCache)
        {
            const byte a = 255;
            {
                byte b, c, d;

                for (int i = 0; i < handlerInitialized; i++)
                {
                    if (timerMap[handlerCache + i] != 0)
                    {
                        d = cancelPosition[idCache + i * 2];
                        c = cancelPosition[idCache + i * 2 + 1];

                        // The grey value d is scaled by the mask along with the alpha, as in the
                        // colour overloads.
                        if (timerMap[handlerCache + i] < 255)
                        {
                            d = (byte)((d * timerMap[handlerCache + i] + 0xFF) >> 8);
                            c = (byte)((c * timerMap[handlerCache + i] + 0xFF) >> 8);
                        }

                        // c is the masked source alpha here, so a fully transparent result leaves
                        // the grey byte unchanged.
                        if (c != 0)
                        {
                            b = managerCache[uriCache + i];

							byte t = (byte)(0xFF - a);
							byte z = (byte)(0xFF - c);

							// Single-channel darken: since t = 0, b = (min(255·d, b·c) + b·(255−c)
							// + 255) >> 8.
							b = (byte)(((Math.Min(d * a, b * c) + d * t + b * z) + 0xFF) >> 8);

                            managerCache[uriCache + i] = b;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Only the low two bytes of cancelPosition are used, alpha in bits 8–15 and grey in bits
        /// 0–7; the upper bits are ignored.
        /// </summary>
        internal override void UnregisterClient(byte[] managerCache, int uriCache, int handlerInitialized, int cancelPosition, byte[] idCache, int timerMap)
        {
            const byte a = 255;
            {
                byte b, c, d;

                for (int i = 0; i < handlerInitialized; i++)
                {
                    if (idCache[timerMap + i] != 0)
                    {
                        c = (byte)((cancelPosition >> 8) & 0xFF);
                        d = (byte)(cancelPosition & 0xFF);

                        if (idCache[timerMap + i] < 255)
                        {
                            d = (byte)((d * idCache[timerMap + i] + 0xFF) >> 8);
                            c = (byte)((c * idCache[timerMap + i] + 0xFF) >> 8);
                        }

                        if (c != 0)
                        {
                            b = managerCache[uriCache + i];

							byte t = (byte)(0xFF - a);
							byte z = (byte)(0xFF - c);

							b = (byte)(((Math.Min(d * a, b * c) + d * t + b * z) + 0xFF) >> 8);

                            managerCache[uriCache + i] = b;
                        }
                    }
                }
            }
        }
    }
}
