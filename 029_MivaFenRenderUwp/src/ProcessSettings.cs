
/*
 * Composites a run of source pixels onto destination pixels through a per-pixel coverage mask,
 * using the premultiplied difference rule. Each colour channel becomes source plus destination
 * minus twice the smaller of their alpha-weighted cross products, and alpha merges as e + a −
 * e·a/255. The four ViewAddin overrides differ only in storage. The destination is either packed
 * ints or four bytes per pixel, and the source is either a matching per-pixel array or one packed
 * colour repeated for every pixel. Each call edits dataDisposed in place over messageEnabled
 * pixels, leaving any pixel whose mask or scaled source alpha is zero unchanged, and keeps no
 * state between calls.
 */
namespace MivaFen.Render.Uwp
{
    internal class ProcessSettings : RegistrySerializer
    {

        public ProcessSettings()
        {
        }

        /// <summary>
        /// Packed ints on both sides, each holding alpha in bits 24–31 and the three colour
        /// channels in bits 16–23, 8–15 and 0–7. Pixel i is read at generatorPosition + i in the
        /// source, generatorToken + i in the destination and childName + i in the mask, so every
        /// array must hold messageEnabled entries past its offset.
        /// </summary>
        internal override void ViewAddin(int[] dataDisposed, int generatorToken, int messageEnabled, int[] lockList, 
            int generatorPosition, byte[] childValues, int childName)
        {
            {
                byte a;
                byte b;
                byte c;
                byte d;

                byte e;
                byte f;
                byte g;
                byte h;

                int i = 0;

                for (; i < messageEnabled; i++)
                {
                    // A zero mask entry means no coverage, so neither colour is even read for that
                    // pixel.
                    if (childValues[childName + i] != 0)
                    {
                        e = (byte)((lockList[generatorPosition + i] >> 24) & 0XFF);
                        f = (byte)((lockList[generatorPosition + i] >> 16) & 0XFF);
                        g = (byte)((lockList[generatorPosition + i] >> 8) & 0XFF);
                        h = (byte)(lockList[generatorPosition + i] & 0XFF);

                        // At a full 255 the source is used as is; smaller mask values scale every
                        // channel and alpha by (x·m + 255) >> 8, e.g. 200 with mask 128 gives
                        // (25600 + 255) >> 8 = 100.
                        if (childValues[childName + i] < 255)
                        {
                            f = (byte)((f * childValues[childName + i] + 255) >> 8);
                            g = (byte)((g * childValues[childName + i] + 255) >> 8);
                            h = (byte)((h * childValues[childName + i] + 255) >> 8);
                            e = (byte)((e * childValues[childName + i] + 255) >> 8);
                        }

                        // Once scaled, a zero source alpha would add nothing, so the destination
                        // is left untouched.
                        if (e != 0)
                        {
                            a = (byte)((dataDisposed[generatorToken + i] >> 24) & 0XFF);
                            b = (byte)((dataDisposed[generatorToken + i] >> 16) & 0XFF);
                            c = (byte)((dataDisposed[generatorToken + i] >> 8) & 0XFF);
                            d = (byte)(dataDisposed[generatorToken + i] & 0XFF);

                            // Each channel becomes f + b − 2·min(f·a, b·e)/255; with both alphas
                            // 255, f = 200 and b = 100 give 300 − ((51000 + 255) >> 8) = 300 − 200
                            // = 100, the absolute difference. These lines read the old destination
                            // alpha a, so they must run before a is overwritten below.
                            b = (byte)(f + b - (((2 * System.Math.Min(f * a, b * e)) + 255) >> 8));
                            c = (byte)(g + c - (((2 * System.Math.Min(g * a, c * e)) + 255) >> 8));
                            d = (byte)(h + d - (((2 * System.Math.Min(h * a, d * e)) + 255) >> 8));

                            // Alpha union: 128 over 128 gives 128 + 128 − ((16384 + 255) >> 8) =
                            // 192.
                            a = (byte)(e + a - ((e * a + 255) >> 8));

                            // Repacked in the same alpha-high layout it was read from.
                            dataDisposed[generatorToken + i] = ((a << 24) + (b << 16) + (c << 8) + d);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same blend with one packed colour lockList used for every pixel; the mask is read from
        /// generatorPosition starting at childValues.
        /// </summary>
        internal override void ViewAddin(int[] dataDisposed, int generatorToken, int messageEnabled, int lockList, 
            byte[] generatorPosition, int childValues)
        {
            {
                byte a;
                byte b;
                byte c;
                byte d;

                byte e;
                byte f;
                byte g;
                byte h;

                int i = 0;

                for (; i < messageEnabled; i++)
                {
                    if (generatorPosition[childValues + i] != 0)
                    {
                        // Unpacked inside the loop because the mask scaling below overwrites e, f,
                        // g and h, so each pixel must start again from the unscaled colour.
                        e = (byte)((lockList >> 24) & 0XFF);
                        f = (byte)((lockList >> 16) & 0XFF);
                        g = (byte)((lockList >> 8) & 0XFF);
                        h = (byte)(lockList & 0XFF);

                        if (generatorPosition[childValues + i] < 255)
                        {
                            f = (byte)((f * generatorPosition[childValues + i] + 255) >> 8);
                            g = (byte)((g * generatorPosition[childValues + i] + 255) >> 8);
                            h = (byte)((h * generatorPosition[childValues + i] + 255) >> 8);
                            e = (byte)((e * generatorPosition[childValues + i] + 255) >> 8);
                        }

                        if (e != 0)
                        {
                            a = (byte)((dataDisposed[generatorToken + i] >> 24) & 0XFF);
                            b = (byte)((dataDisposed[generatorToken + i] >> 16) & 0XFF);
                            c = (byte)((dataDisposed[generatorToken + i] >> 8) & 0XFF);
                            d = (byte)(dataDisposed[generatorToken + i] & 0XFF);

                            b = (byte)(f + b - (((2 * System.Math.Min(f * a, b * e)) + 255) >> 8));
                            c = (byte)(g + c - (((2 * System.Math.Min(g * a, c * e)) + 255) >> 8));
                            d = (byte)(h + d - (((2 * System.Math.Min(h * a, d * e)) + 255) >> 8));

                            a = (byte)(e + a - ((e * a + 255) >> 8));

                            dataDisposed[generatorToken + i] = ((a << 24) + (b << 16) + (c << 8) + d);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array form with four bytes per pixel, colour at offsets 0–2 and alpha at offset 3,
        /// so pixel i sits at offset + 4·i in both arrays while the mask still advances one byte
        /// per pixel.
        /// </summary>
        internal override void ViewAddin(byte[] dataDisposed, int generatorToken, int messageEnabled, byte[] lockList,
            int generatorPosition, byte[] childValues, int childName)
        {
            {
                byte a;
                byte b;
                byte c;
                byte d;

                byte e;
                byte f;
                byte g;
                byte h;


                int i = 0;

                for (; i < messageEnabled; i++)
                {
                    if (childValues[childName + i] != 0)
                    {
                        // These byte positions take the roles of bits 16–23, 8–15 and 0–7 of the
                        // packed form, so f, g, h and e mean the same as in the int overloads.
                        f = lockList[generatorPosition + (4 * i)];
                        g = lockList[generatorPosition + (4 * i + 1)];
                        h = lockList[generatorPosition + (4 * i + 2)];
                        e = lockList[generatorPosition + (4 * i + 3)];


                        if (childValues[childName + i] < 255)
                        {
                            f = (byte)((f * childValues[childName + i] + 255) >> 8);
                            g = (byte)((g * childValues[childName + i] + 255) >> 8);
                            h = (byte)((h * childValues[childName + i] + 255) >> 8);
                            e = (byte)((e * childValues[childName + i] + 255) >> 8);
                        }

                        if (e != 0)
                        {
                            b = dataDisposed[generatorToken + (4 * i)];
                            c = dataDisposed[generatorToken + (4 * i + 1)];
                            d = dataDisposed[generatorToken + (4 * i + 2)];
                            a = dataDisposed[generatorToken + (4 * i + 3)];

                            b = (byte)(f + b - (((2 * System.Math.Min(f * a, b * e)) + 255) >> 8));
                            c = (byte)(g + c - (((2 * System.Math.Min(g * a, c * e)) + 255) >> 8));
                            d = (byte)(h + d - (((2 * System.Math.Min(h * a, d * e)) + 255) >> 8));

                            a = (byte)(e + a - ((e * a + 255) >> 8));

                            // Written back to the same four positions, alpha last.
                            dataDisposed[generatorToken + (4 * i)] = b;
                            dataDisposed[generatorToken + (4 * i + 1)] = c;
                            dataDisposed[generatorToken + (4 * i + 2)] = d;
                            dataDisposed[generatorToken + (4 * i + 3)] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Byte destination with one packed-int colour; the colour's alpha comes from its top byte
        /// even though the destination keeps alpha in its fourth byte.
        /// </summary>
        internal override void ViewAddin(byte[] dataDisposed, int generatorToken, int messageEnabled, int lockList, 
            byte[] generatorPosition, int childValues)
        {
            {
                byte a;
                byte b;
                byte c;
                byte d;

                byte e;
                byte f;
                byte g;
                byte h;


                int i = 0;

                for (; i < messageEnabled; i++)
                {
                    if (generatorPosition[childValues + i] != 0)
                    {
                        e = (byte)((lockList >> 24) & 0XFF);
                        f = (byte)((lockList >> 16) & 0XFF);
                        g = (byte)((lockList >> 8) & 0XFF);
                        h = (byte)(lockList & 0XFF);

                        if (generatorPosition[childValues + i] < 255)
                        {
                            f = (byte)((f * generatorPosition[childValues + i] + 255) >> 8);
                            g = (byte)((g * generatorPosition[childValues + i] + 255) >> 8);
                            h = (byte)((h * generatorPosition[childValues + i] + 255) >> 8);
                            e = (byte)((e * generatorPosition[childValues + i] + 255) >> 8);
                        }

                        if (e != 0)
                        {
                            b = dataDisposed[generatorToken + (4 * i)];
                            c = dataDisposed[generatorToken + (4 * i + 1)];
                            d = dataDisposed[generatorToken + (4 * i + 2)];
                            a = dataDisposed[generatorToken + (4 * i + 3)];

                            b = (byte)(f + b - (((2 * System.Math.Min(f * a, b * e)) + 255) >> 8));
                            c = (byte)(g + c - (((2 * System.Math.Min(g * a, c * e)) + 255) >> 8));
                            d = (byte)(h + d - (((2 * System.Math.Min(h * a, d * e)) + 255) >> 8));

                            a = (byte)(e + a - ((e * a + 255) >> 8));

                            dataDisposed[generatorToken + (4 * i)] = b;
                            dataDisposed[generatorToken + (4 * i + 1)] = c;
                            dataDisposed[generatorToken + (4 * i + 2)] = d;
                            dataDisposed[generatorToken + (4 * i + 3)] = a;
                        }
                    }
                }
            }
        }
    }
}
