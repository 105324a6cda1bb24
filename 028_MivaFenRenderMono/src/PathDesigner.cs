/*
 * Integer colour arithmetic on channel values from 0 to 255: alpha scaling, mixing of packed
 * 32-bit channels, and per-channel and whole-triple blend formulas. Division by 255 is done either
 * by CloneView's rounded product or by >> 8 after CloseConnection stretches 255 to 256. The
 * per-channel formulas build on CloneView and NavigateImage. ViewOutline and DeleteActivator
 * rescale an RGB triple around its weighted luminance, and ShowBuilder and EnableDirectory chain
 * them.
 */
using System;
using System.Linq;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
    internal class PathDesigner
    {
        /// <summary>
        /// Maps 0..255 onto 0..256 so a later &gt;&gt; 8 acts as exact division: 255 becomes 256,
        /// 128 becomes 129, and 127 stays 127.
        /// </summary>
        internal static int CloseConnection(int Source)
        {
            return Source + (Source >> 7);
        }

        /// <summary>
        /// Scales a value by alpha out of 256; with an alpha of 256 from CloseConnection the value
        /// comes back unchanged.
        /// </summary>
        internal static int FindBuilder(int aSource, int aAlpha)
        {
            return (aSource * aAlpha) >> 8;
        }

        internal static int FindCommand(int aSource, int aAlpha, int bSource, int bAlpha)
        {
            return ((aSource * aAlpha) >> 8) + ((bSource * bAlpha) >> 8);
        }

        /// <summary>
        /// Mixes two packed colours one byte at a time, top byte first. Each sum is cast to byte,
        /// so a channel whose two parts add past 255 keeps only its low 8 bits.
        /// </summary>
        internal static int ProcessDrive(int aSource, int aAlpha, int bSource, int bAlpha)
        {
            byte r = (byte)(((((aSource >> 24) & 255) * aAlpha) >> 8) + ((((bSource >> 24) & 255) * bAlpha) >> 8));
            byte g = (byte)(((((aSource >> 16) & 255) * aAlpha) >> 8) + ((((bSource >> 16) & 255) * bAlpha) >> 8));
            byte b = (byte)(((((aSource >> 8) & 255) * aAlpha) >> 8) + ((((bSource >> 8) & 255) * bAlpha) >> 8));
            byte a = (byte)((((aSource & 255) * aAlpha) >> 8) + (((bSource & 255) * bAlpha) >> 8));

            return (r << 24) + (g << 16) + (b << 8) + a;
        }

        /// <summary>
        /// Uses the same arithmetic as ProcessDrive, byte for byte.
        /// </summary>
        internal static int DisposeDomain(int aSource, int aAlpha, int bSource, int bAlpha)
        {
            byte r = (byte)(((((aSource >> 24) & 255) * aAlpha) >> 8) + ((((bSource >> 24) & 255) * bAlpha) >> 8));
            byte g = (byte)(((((aSource >> 16) & 255) * aAlpha) >> 8) + ((((bSource >> 16) & 255) * bAlpha) >> 8));
            byte b = (byte)(((((aSource >> 8) & 255) * aAlpha) >> 8) + ((((bSource >> 8) & 255) * bAlpha) >> 8));
            byte a = (byte)((((aSource & 255) * aAlpha) >> 8) + (((bSource & 255) * bAlpha) >> 8));

            return (r << 24) + (g << 16) + (b << 8) + a;
        }

        /// <summary>
        /// Example: fgc 200, bgc 100, a 128 gives (12800 + 25600) &gt;&gt; 8 = 150.
        /// </summary>
        internal static int CheckTemplate(int fgc, int bgc, int a)
        {
            //Background + (a / 255) * (fgc - bgc)
            return (((((fgc - bgc) * a) + (bgc << 8)) >> 8));
        }

        /// <summary>
        /// Computes a rounded s1·s2/255: adding 128, and adding temp &gt;&gt; 8 before the final
        /// shift, corrects the /256 error. Example 255·255: temp is 65153, and 65153 + 254 = 65407,
        /// which &gt;&gt; 8 gives 255.
        /// </summary>
        internal static int CloneView(int source1, int source2)
        {
            int temp = (source1 * source2) + 128;
            return ((temp + (temp >> 8)) >> 8);
        }

        /// <summary>
        /// Applies the screen form s + d − s·d/255; either operand at 255 gives 255.
        /// </summary>
        internal static int NavigateImage(int s, int d)
        {
            return s + d - CloneView(s, d);
        }

        /// <summary>
        /// Doubles d and then uses the product for the lower half and the s + d - s*d form, on the
        /// doubled value minus 255, for the upper half. At d = 127 the doubled value is 254; at
        /// d = 128 the screen gets 256 - 255 = 1.
        /// </summary>
        internal static int SearchBitmap(int s, int d)
        {
            int sd = d << 1;
            if (d <= 127) // 0.5
            {
                return CloneView(s, sd);
            }
            else
            {
                return NavigateImage(s, sd - 255);
            }
        }

        /// <summary>
        /// Returns a rounded 255·s/(255 − d). s = 0 is tested first, so it yields 0 even when d is
        /// 255. Once d is inverted to 0, every positive s takes the 255 branch, so the division
        /// never sees zero. Example s 100, d 55: d becomes 200, and (51000 + 200) / 400 = 128.
        /// </summary>
        internal static int AllocateProject(int s, int d)
        {
            d = 255 - d;
            if (s == 0)
            {
                return 0;
            }
            else if (s >= d)
            {
                return 255;
            }
            else
            {
                return ((510 * s) + d) / (d << 1);
            }
        }

        /// <summary>
        /// Mirrors AllocateProject on an inverted s: 255 − rounded 255·(255 − s)/d. Example s 205,
        /// d 200: s becomes 50, (25500 + 200) / 400 = 64, result 191. A d of 0 with s below 255
        /// takes the s ≥ d branch, so no division by zero occurs.
        /// </summary>
        internal static int ReplacePane(int s, int d)
        {
            s = 255 - s;
            if (s == 0)
            {
                return 255;
            }
            else if (s >= d)
            {
                return 0;
            }
            else
            {
                return 255 - (((510 * s) + d) / (d << 1));
            }
        }

        /// <summary>
        /// Below d 128 the value is darkened by s·(255 − 2d)·(255 − s)/255². From 128 up it moves
        /// toward b by (2d − 255)/255, where b is a cubic in s for s below 64 and √(255·s)
        /// otherwise.
        /// </summary>
        internal static int ConnectDrive(int s, int d)
        {
            if (d < 128)
            {
                return s - CloneView(CloneView(255 - (d << 1), s), 255 - s);
            }

            int b;

            if (s < 64)
            {
                // 3060 is 12·255 and 1020 is 4·255, so this evaluates ((16x − 12)x + 4)x for x =
                // s/255, scaled back to 0..255.
                b = CloneView(CloneView((s << 4) - 3060, s) + 1020, s);
            }
            else
            {
                // Example s 64, d 255: b = (int)√16320 = 127, CloneView(255, 63) = 63, so the
                // result is 127.
                b = (int)Math.Sqrt(255 * s);
            }

            return s + CloneView((d << 1) - 255, b - s);
        }

        /// <summary>
        /// Arguments are swapped on the way in: the result keeps the second colour's channels,
        /// shifted so their luminance matches the first colour's.
        /// </summary>
        internal static void ShowBuilder(int firstRed, int firstGreen, int firstBlue, int secondRed, int secondGreen, int secondBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            ViewOutline(secondRed, secondGreen, secondBlue, firstRed, firstGreen, firstBlue, out resultRed, out resultGreen, out resultBlue);
        }

        /// <summary>
        /// Takes the first colour's luminance as ShowBuilder does, then rescales the spread of that
        /// result to match the first colour's max − min.
        /// </summary>
        internal static void EnableDirectory(int firstRed, int firstGreen, int firstBlue, int secondRed, int secondGreen, int secondBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            int p1, p2, p3;
            ViewOutline(secondRed, secondGreen, secondBlue, firstRed, firstGreen, firstBlue, out p1, out p2, out p3);
            DeleteActivator(p1, p2, p3, firstRed, firstGreen, firstBlue, out resultRed, out resultGreen, out resultBlue);
        }

        internal static void ViewOutline(int red, int green, int blue, int lumRed, int lumGreen, int lumBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            // d is the luminance difference with weights 77, 151 and 28, which sum to 256, rounded
            // by adding 128 before >> 8.
            int d = ((lumRed - red) * 77) + ((lumGreen - green) * 151) + ((lumBlue - blue) * 28) + 128 >> 8;

            int f;

            int p0 = red + d;
            int p1 = green + d;
            int p2 = blue + d;

            // Every p lies in −255..510 here, and in that range bit 8 is set exactly when a value
            // is outside 0..255.
            if (((p0 | p1 | p2) & 256) != 0)
            {
                int BLK = lumRed * 77 + lumGreen * 151 + lumBlue * 28 + 128 >> 8;

                //Calculate f
                if (d > 0)
                {
                    int max = Math.Max(p0, Math.Max(p1, p2));
                    // f is a 16.16 fixed-point factor that pulls every channel toward BLK just
                    // enough to put the largest channel on 255, or when d is negative the smallest
                    // channel on 0, while keeping the luminance at BLK.
                    f = ((255 - BLK) << 16) / (max - BLK);
                }
                else
                {
                    int min = Math.Min(p0, Math.Min(p1, p2));
                    f = (BLK << 16) / (BLK - min);
                }

                p0 = BLK + (((p0 - BLK) * f + 32768) >> 16);
                p1 = BLK + (((p1 - BLK) * f + 32768) >> 16);
                p2 = BLK + (((p2 - BLK) * f + 32768) >> 16);
            }

            resultRed = p0;
            resultGreen = p1;
            resultBlue = p2;
        }

        internal static void DeleteActivator(int red, int green, int blue, int satRed, int satGreen, int satBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            int min001 = Math.Min(red, Math.Min(green, blue));
            int max001 = Math.Max(red, Math.Max(green, blue));

            //If all elements are equal
            if (min001 == max001)
            {
                // A grey input is returned unchanged; green equals the other two channels here.
                resultRed = green;
                resultGreen = green;
                resultBlue = green;

                return;
            }

            int min002 = Math.Min(satRed, Math.Min(satGreen, satBlue));
            int max002 = Math.Max(satRed, Math.Max(satGreen, satBlue));

            int brightness = (red * 77) + (green * 151) + (blue * 28) + 128 >> 8;

            // rate is the ratio of the second triple's max − min to this triple's, in 16.16 fixed
            // point. Channels are rescaled around brightness rather than around the minimum.
            int rate = ((max002 - min002) << 16) / (max001 - min001);

            int p0 = brightness + (((red - brightness) * rate + 32768) >> 16);
            int p1 = brightness + (((green - brightness) * rate + 32768) >> 16);
            int p2 = brightness + (((blue - brightness) * rate + 32768) >> 16);

            //If one of the values is out of range
            if (((p0 | p1 | p2) & 0x100) != 0)
            {
                int min, max;

                int min3 = Math.Min(p0, Math.Min(p1, p2));
                int max3 = Math.Max(p0, Math.Max(p1, p2));

                // Each side computes the largest factor that keeps that side in range (65536
                // stands for 1.0), and the smaller one is applied so both limits hold.
                if (min3 < 0)
                {
                    min = (brightness << 16) / (brightness - min3);
                }
                else
                {
                    min = 65536;
                }
                if (max3 > 255)
                {
                    max = ((255 - brightness) << 16) / (max3 - brightness);
                }
                else
                {
                    max = 65536;
                }

                rate = Math.Min(min, max);

                p0 = brightness + (((p0 - brightness) * rate + 32768) >> 16);
                p1 = brightness + (((p1 - brightness) * rate + 32768) >> 16);
                p2 = brightness + (((p2 - brightness) * rate + 32768) >> 16);
            }

            resultRed = p0;
            resultGreen = p1;
            resultBlue = p2;
        }
    }
}
