/*
 * Blends a source into a destination pixel buffer in place under a coverage mask of one byte per
 * pixel. It uses the same overloads and memory layouts as ComponentSite. Each colour channel takes
 * a darken-style result: the smaller of the two cross products, plus the part of each layer
 * outside the other. Overloads whose destination has alpha combine the two alphas as source-over.
 * When the mask is below 255, the source colour channels are scaled together with alpha, so colour
 * and alpha shrink by the same factor. The class declares no fields and changes only the buffers
 * passed in.
 */
using System;
using System.Linq;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Every method here uses the min-based channel formula. A mask of 0 or a source alpha of 0
    /// leaves the pixel untouched.
    /// </summary>
    internal class VectorStream : OutlineList
    {
        public VectorStream() : base() { }

        /// <summary>
        /// Packed ARGB ints are used on both sides, one element per pixel, with the mask nodeCache
        /// starting at lastWrapper and activeTimer as the pixel count.
        /// </summary>
        internal override void ConnectForm(int[] versionCache, int currentHandler, int activeTimer, int[] optionsCount, int sessionSet, byte[] nodeCache, int lastWrapper)
        {
            {
                byte alpha0;
                byte red0;
                byte green0;
                byte blue0;

                byte alpha1;
                byte red1;
                byte green1;
                byte blue1;

                for (int i = 0; i < activeTimer; i++)
                {
                    // A mask byte of 0 skips the pixel, and a zero or negative activeTimer skips
                    // the loop.
                    if (nodeCache[lastWrapper + i] != 0)
                    {
                        // first premultiply with layer alpha

                        alpha1 = (byte)((optionsCount[sessionSet + i] >> 24) & 0xFF);
                        red1 = (byte)((optionsCount[sessionSet + i] >> 16) & 0xFF);
                        green1 = (byte)((optionsCount[sessionSet + i] >> 8) & 0xFF);
                        blue1 = (byte)((optionsCount[sessionSet + i]) & 0xFF);

                        if (nodeCache[lastWrapper + i] < 255)
                        {
                            // All four channels get the same rounded mask scaling. At mask 128,
                            // red 200 becomes (25600 + 255) >> 8 = 100 and alpha 255 becomes
                            // (32640 + 255) >> 8 = 128.
                            red1 = (byte)((red1 * nodeCache[lastWrapper + i] + 0xFF) >> 8);
                            green1 = (byte)((green1 * nodeCache[lastWrapper + i] + 0xFF) >> 8);
                            blue1 = (byte)((blue1 * nodeCache[lastWrapper + i] + 0xFF) >> 8);
                            alpha1 = (byte)((alpha1 * nodeCache[lastWrapper + i] + 0xFF) >> 8);
                        }


                        // A nonzero alpha never scales to 0 under a nonzero mask, since (1 + 255)
                        // >> 8 = 1, so only a colour whose alpha was already 0 is skipped here.
                        if (alpha1 != 0)
                        {
                            // After the shift, & 0xFF removes the ones that sign extension brings
                            // in when alpha is 128 or more.
                            alpha0 = (byte)((versionCache[currentHandler + i] >> 24) & 0xFF);
                            red0 = (byte)((versionCache[currentHandler + i] >> 16) & 0xFF);
                            green0 = (byte)((versionCache[currentHandler + i] >> 8) & 0xFF);
                            blue0 = (byte)((versionCache[currentHandler + i]) & 0xFF);

                            byte inv_alpha0 = (byte)((255 - alpha0));
                            byte inv_alpha1 = (byte)(255 - alpha1);

                            // Addition binds tighter than >>, so the whole sum plus 0xFF is
                            // shifted. With both alphas 255, source red 100 and destination red
                            // 200: min(25500, 51000) = 25500, the outside terms are 0, and (25500
                            // + 255) >> 8 = 100.
                            red0 = (byte)((System.Math.Min(red1 * alpha0, red0 * alpha1)) + red1 * inv_alpha0 + red0 * inv_alpha1 + 0xFF >> 8);
                            green0 = (byte)((System.Math.Min(green1 * alpha0, green0 * alpha1)) + green1 * inv_alpha0 + green0 * inv_alpha1 + 0xFF >> 8);
                            blue0 = (byte)((System.Math.Min(blue1 * alpha0, blue0 * alpha1)) + blue1 * inv_alpha0 + blue0 * inv_alpha1 + 0xFF >> 8);
                            // Alpha is combined as source-over: a1 + a0 minus the rounded product,
                            // giving 255 whenever either input is 255.
                            alpha0 = (byte)(alpha1 + alpha0 - ((alpha1 * alpha0 + 0xFF) >> 8));
                            versionCache[currentHandler + i] = (int)(alpha0 << 24) + (red0 << 16) + (green0 << 8) + blue0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends one packed ARGB colour into every pixel, with sessionSet as the mask and
        /// nodeCache as its start index.
        /// </summary>
        internal override void ConnectForm(int[] versionCache, int currentHandler, int activeTimer, int optionsCount, byte[] sessionSet, int nodeCache)
        {

            {
                byte alpha0;
                byte red0;
                byte green0;
                byte blue0;

                byte alpha1 = 0xFF;
                byte red1;
                byte green1;
                byte blue1;

                for (int i = 0; i < activeTimer; i++)
                {
                    // The colour is unpacked per covered pixel because the mask scaling below
                    // overwrites all four channel variables.
                    if (sessionSet[nodeCache + i] != 0)
                    {
                        // first premultiply with layer alpha

                        alpha1 = (byte)((optionsCount >> 24) & 0xFF);
                        red1 = (byte)((optionsCount >> 16) & 0xFF);
                        green1 = (byte)((optionsCount >> 8) & 0xFF);
                        blue1 = (byte)((optionsCount) & 0xFF);

                        if (sessionSet[nodeCache + i] < 255)
                        {
                            red1 = (byte)((red1 * sessionSet[nodeCache + i] + 0xFF) >> 8);
                            green1 = (byte)((green1 * sessionSet[nodeCache + i] + 0xFF) >> 8);
                            blue1 = (byte)((blue1 * sessionSet[nodeCache + i] + 0xFF) >> 8);
                            alpha1 = (byte)((alpha1 * sessionSet[nodeCache + i] + 0xFF) >> 8);
                        }


                        if (alpha1 != 0)
                        {
                            alpha0 = (byte)((versionCache[currentHandler + i] >> 24) & 0xFF);
                            red0 = (byte)((versionCache[currentHandler + i] >> 16) & 0xFF);
                            green0 = (byte)((versionCache[currentHandler + i] >> 8) & 0xFF);
                            blue0 = (byte)((versionCache[currentHandler + i]) & 0xFF);

                            byte inv_alpha0 = (byte)((255 - alpha0));
                            byte inv_alpha1 = (byte)(255 - alpha1);

                            red0 = (byte)((System.Math.Min(red1 * alpha0, red0 * alpha1)) + red1 * inv_alpha0 + red0 * inv_alpha1 + 0xFF >> 8);
                            green0 = (byte)((System.Math.Min(green1 * alpha0, green0 * alpha1)) + green1 * inv_alpha0 + green0 * inv_alpha1 + 0xFF >> 8);
                            blue0 = (byte)((System.Math.Min(blue1 * alpha0, blue0 * alpha1)) + blue1 * inv_alpha0 + blue0 * inv_alpha1 + 0xFF >> 8);
                            alpha0 = (byte)(alpha1 + alpha0 - ((alpha1 * alpha0 + 0xFF) >> 8));
                            versionCache[currentHandler + i] = (int)(alpha0 << 24) + (red0 << 16) + (green0 << 8) + blue0;

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Both buffers are RGBA bytes, four per pixel. Offsets are byte indices added before 4 *
        /// i.
        /// </summary>
        internal override void ConnectForm(byte[] versionCache, int currentHandler, int activeTimer, byte[] optionsCount, int sessionSet, byte[] nodeCache, int lastWrapper)
        {
            {
                byte alpha0;
                byte red0;
                byte green0;
                byte blue0;

                byte alpha1;
                byte red1;
                byte green1;
                byte blue1;

                for (int i = 0; i < activeTimer; i++)
                {
                    if (nodeCache[lastWrapper + i] != 0)
                    {
                        // first premultiply with layer alpha

                        alpha1 = optionsCount[sessionSet + 4 * i + 3];
                        // Alpha at offset +3 is read first, then the colour bytes in red, green,
                        // blue order.
                        red1 = optionsCount[sessionSet + 4 * i];
                        green1 = optionsCount[sessionSet + 4 * i + 1];
                        blue1 = optionsCount[sessionSet + 4 * i + 2];

                        if (nodeCache[lastWrapper + i] < 255)
                        {
                            red1 = (byte)((red1 * nodeCache[lastWrapper + i] + 0xFF) >> 8);
                            green1 = (byte)((green1 * nodeCache[lastWrapper + i] + 0xFF) >> 8);
                            blue1 = (byte)((blue1 * nodeCache[lastWrapper + i] + 0xFF) >> 8);
                            alpha1 = (byte)((alpha1 * nodeCache[lastWrapper + i] + 0xFF) >> 8);
                        }

                        if (alpha1 != 0)
                        {

                            red0 = versionCache[currentHandler + 4 * i];
                            green0 = versionCache[currentHandler + 4 * i + 1];
                            blue0 = versionCache[currentHandler + 4 * i + 2];
                            alpha0 = versionCache[currentHandler + 4 * i + 3];

                            byte inv_alpha0 = (byte)((255 - alpha0));
                            byte inv_alpha1 = (byte)(255 - alpha1);


                            // Example with half-transparent source red 100, alpha 128, over
                            // destination red 200, alpha 255: min(25500, 25600) = 25500, plus 200
                            // × 127 = 25400, plus 255, gives 51155 >> 8 = 199.
                            red0 = (byte)((System.Math.Min(red1 * alpha0, red0 * alpha1)) + red1 * inv_alpha0 + red0 * inv_alpha1 + 0xFF >> 8);
                            green0 = (byte)((System.Math.Min(green1 * alpha0, green0 * alpha1)) + green1 * inv_alpha0 + green0 * inv_alpha1 + 0xFF >> 8);
                            blue0 = (byte)((System.Math.Min(blue1 * alpha0, blue0 * alpha1)) + blue1 * inv_alpha0 + blue0 * inv_alpha1 + 0xFF >> 8);
                            alpha0 = (byte)(alpha1 + alpha0 - ((alpha1 * alpha0 + 0xFF) >> 8));
                            // The pixel is written back in the same RGBA byte order it was read.
                            versionCache[currentHandler + 4 * i] = red0;
                            versionCache[currentHandler + 4 * i + 1] = green0;
                            versionCache[currentHandler + 4 * i + 2] = blue0;
                            versionCache[currentHandler + 4 * i + 3] = alpha0;

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends one packed ARGB colour into four-byte RGBA pixels, with one mask byte per pixel.
        /// </summary>
        internal override void ConnectForm(byte[] versionCache, int currentHandler, int activeTimer, int optionsCount, byte[] sessionSet, int nodeCache)
        {
            {
                byte alpha0;
                byte red0;
                byte green0;
                byte blue0;

                byte alpha1 = 0xFF;
                byte red1;
                byte green1;
                byte blue1;

                for (int i = 0; i < activeTimer; i++)
                {
                    // The colour is unpacked again here because the previous pixel's mask scaling
                    // replaced every channel variable.
                    if (sessionSet[nodeCache + i] != 0)
                    {
                        // first premultiply with layer alpha

                        alpha1 = (byte)((optionsCount >> 24) & 0xFF);
                        red1 = (byte)((optionsCount >> 16) & 0xFF);
                        green1 = (byte)((optionsCount >> 8) & 0xFF);
                        blue1 = (byte)((optionsCount) & 0xFF);

                        if (sessionSet[nodeCache + i] < 255)
                        {
                            red1 = (byte)((red1 * sessionSet[nodeCache + i] + 0xFF) >> 8);
                            green1 = (byte)((green1 * sessionSet[nodeCache + i] + 0xFF) >> 8);
                            blue1 = (byte)((blue1 * sessionSet[nodeCache + i] + 0xFF) >> 8);
                            alpha1 = (byte)((alpha1 * sessionSet[nodeCache + i] + 0xFF) >> 8);
                        }

                        if (alpha1 != 0)
                        {

                            // The destination stays in R, G, B, A byte order while the colour came
                            // from an ARGB int.
                            red0 = versionCache[currentHandler + 4 * i];
                            green0 = versionCache[currentHandler + 4 * i + 1];
                            blue0 = versionCache[currentHandler + 4 * i + 2];
                            alpha0 = versionCache[currentHandler + 4 * i + 3];

                            byte inv_alpha0 = (byte)((255 - alpha0));
                            byte inv_alpha1 = (byte)(255 - alpha1);

                            red0 = (byte)((System.Math.Min(red1 * alpha0, red0 * alpha1)) + red1 * inv_alpha0 + red0 * inv_alpha1 + 0xFF >> 8);
                            green0 = (byte)((System.Math.Min(green1 * alpha0, green0 * alpha1)) + green1 * inv_alpha0 + green0 * inv_alpha1 + 0xFF >> 8);
                            blue0 = (byte)((System.Math.Min(blue1 * alpha0, blue0 * alpha1)) + blue1 * inv_alpha0 + blue0 * inv_alpha1 + 0xFF >> 8);
                            alpha0 = (byte)(alpha1 + alpha0 - ((alpha1 * alpha0 + 0xFF) >> 8));
                            versionCache[currentHandler + 4 * i] = red0;
                            versionCache[currentHandler + 4 * i + 1] = green0;
                            versionCache[currentHandler + 4 * i + 2] = blue0;
                            versionCache[currentHandler + 4 * i + 3] = alpha0;

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends an RGBA source into a three-byte RGB destination treated as opaque. No alpha is
        /// read from or written to the destination.
        /// </summary>
        internal override void ReduceOutline(byte[] versionCache, int currentHandler, int activeTimer, byte[] optionsCount, int sessionSet, byte[] nodeCache, int lastWrapper)
        {
            {
                byte alpha1;
                byte red1;
                byte green1;
                byte blue1;

                byte red0;
                byte green0;
                byte blue0;
                byte alpha0;

                for (int i = 0; i < activeTimer; i++)
                {
                    if (nodeCache[lastWrapper + i] != 0)
                    {
                        // first premultiply with layer alpha

                        alpha1 = optionsCount[sessionSet + 4 * i + 3];
                        red1 = optionsCount[sessionSet + 4 * i];
                        green1 = optionsCount[sessionSet + 4 * i + 1];
                        blue1 = optionsCount[sessionSet + 4 * i + 2];




                        if (nodeCache[lastWrapper + i] < 255)
                        {
                            // The colour channels are scaled along with alpha, unlike in
                            // ComponentSite.
                            red1 = (byte)((red1 * nodeCache[lastWrapper + i] + 0xFF) >> 8);
                            green1 = (byte)((green1 * nodeCache[lastWrapper + i] + 0xFF) >> 8);
                            blue1 = (byte)((blue1 * nodeCache[lastWrapper + i] + 0xFF) >> 8);
                            alpha1 = (byte)((alpha1 * nodeCache[lastWrapper + i] + 0xFF) >> 8);
                        }

                        if (alpha1 != 0)
                        {




                            // The destination advances three bytes per pixel and the source four.
                            red0 = versionCache[currentHandler + 3 * i];
                            green0 = versionCache[currentHandler + 3 * i + 1];
                            blue0 = versionCache[currentHandler + 3 * i + 2];
                            // The fixed value 255 makes inv_alpha0 equal 0 and red1 * alpha0 equal
                            // red1 × 255. Each channel is then min(red1 × 255, red0 × alpha1) +
                            // red0 × inv_alpha1, rounded.
                            alpha0 = 255;

                            byte inv_alpha0 = (byte)((255 - alpha0));
                            byte inv_alpha1 = (byte)(255 - alpha1);

                            red0 = (byte)((System.Math.Min(red1 * alpha0, red0 * alpha1)) + red1 * inv_alpha0 + red0 * inv_alpha1 + 0xFF >> 8);
                            green0 = (byte)((System.Math.Min(green1 * alpha0, green0 * alpha1)) + green1 * inv_alpha0 + green0 * inv_alpha1 + 0xFF >> 8);
                            blue0 = (byte)((System.Math.Min(blue1 * alpha0, blue0 * alpha1)) + blue1 * inv_alpha0 + blue0 * inv_alpha1 + 0xFF >> 8);

                            // Only the three colour bytes are stored.
                            versionCache[currentHandler + 3 * i] = red0;
                            versionCache[currentHandler + 3 * i + 1] = green0;
                            versionCache[currentHandler + 3 * i + 2] = blue0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends one packed ARGB colour into the opaque three-byte RGB destination, with the mask
        /// in sessionSet starting at nodeCache.
        /// </summary>
        internal override void ReduceOutline(byte[] versionCache, int currentHandler, int activeTimer, int optionsCount, byte[] sessionSet, int nodeCache)
        {
            {
                byte alpha1;
                byte red1;
                byte green1;
                byte blue1;

                byte red0;
                byte green0;
                byte blue0;
                byte alpha0;

                for (int i = 0; i < activeTimer; i++)
                {
                    if (sessionSet[nodeCache + i] != 0)
                    {
                        // first premultiply with layer alpha

                        alpha1 = (byte)((optionsCount >> 24) & 0xFF);
                        red1 = (byte)((optionsCount >> 16) & 0xFF);
                        green1 = (byte)((optionsCount >> 8) & 0xFF);
                        blue1 = (byte)((optionsCount) & 0xFF);




                        if (sessionSet[nodeCache + i] < 255)
                        {
                            // The channels are rescaled from the freshly unpacked colour for each
                            // pixel, so masks never compound.
                            red1 = (byte)((red1 * sessionSet[nodeCache + i] + 0xFF) >> 8);
                            green1 = (byte)((green1 * sessionSet[nodeCache + i] + 0xFF) >> 8);
                            blue1 = (byte)((blue1 * sessionSet[nodeCache + i] + 0xFF) >> 8);
                            alpha1 = (byte)((alpha1 * sessionSet[nodeCache + i] + 0xFF) >> 8);
                        }

                        if (alpha1 != 0)
                        {




                            red0 = versionCache[currentHandler + 3 * i];
                            green0 = versionCache[currentHandler + 3 * i + 1];
                            blue0 = versionCache[currentHandler + 3 * i + 2];
                            // The destination has no alpha byte, so alpha0 is fixed at 255 for
                            // every pixel.
                            alpha0 = 255;

                            byte inv_alpha0 = (byte)((255 - alpha0));
                            byte inv_alpha1 = (byte)(255 - alpha1);

                            red0 = (byte)((System.Math.Min(red1 * alpha0, red0 * alpha1)) + red1 * inv_alpha0 + red0 * inv_alpha1 + 0xFF >> 8);
                            green0 = (byte)((System.Math.Min(green1 * alpha0, green0 * alpha1)) + green1 * inv_alpha0 + green0 * inv_alpha1 + 0xFF >> 8);
                            blue0 = (byte)((System.Math.Min(blue1 * alpha0, blue0 * alpha1)) + blue1 * inv_alpha0 + blue0 * inv_alpha1 + 0xFF >> 8);

                            // The destination stride is 3, matching the reads above.
                            versionCache[currentHandler + 3 * i] = red0;
                            versionCache[currentHandler + 3 * i + 1] = green0;
                            versionCache[currentHandler + 3 * i + 2] = blue0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gray-with-alpha source (2 bytes per pixel: gray, then alpha) over a one-byte gray
        /// destination treated as opaque. Gray and alpha are both scaled by the mask here, as in
        /// the colour overloads.
        /// </summary>
        internal override void ShowDomain(byte[] versionCache, int currentHandler, int activeTimer, byte[] optionsCount, int sessionSet, byte[] nodeCache, int lastWrapper)
        {
            // Fixed at 0xFF outside the loop because the gray destination has no alpha and this
            // value is never changed.
            byte alpha0 = 0xFF;
            {
                byte red0;

                byte alpha1;
                byte red1;

                for (int i = 0; i < activeTimer; i++)
                {
                    if (nodeCache[lastWrapper + i] != 0)
                    {

                        // The source stride is 2 (gray, then alpha) and the destination stride is
                        // 1.
                        red1 = optionsCount[sessionSet + 2 * i];
                        alpha1 = optionsCount[sessionSet + 2 * i + 1];

                        if (nodeCache[lastWrapper + i] < 255)
                        {
                            red1 = (byte)((red1 * nodeCache[lastWrapper + i] + 0xFF) >> 8);
                            alpha1 = (byte)((alpha1 * nodeCache[lastWrapper + i] + 0xFF) >> 8);
                        }

                        if (alpha1 != 0)
                        {
                            red0 = versionCache[currentHandler + i];
                            byte inv_alpha0 = (byte)((255 - alpha0));
                            byte inv_alpha1 = (byte)(255 - alpha1);
                            // With alpha0 at 255 this is min(red1 × 255, red0 × alpha1) + red0 ×
                            // (255 - alpha1), plus 0xFF, shifted by 8. Source gray 50 with alpha
                            // 255 over gray 90 gives 12750 + 0 + 255 = 13005 >> 8 = 50.
                            red0 = (byte)((System.Math.Min(red1 * alpha0, red0 * alpha1)) + red1 * inv_alpha0 + red0 * inv_alpha1 + 0xFF >> 8);
                            versionCache[currentHandler + i] = red0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads gray from bits 0–7 of optionsCount and alpha from bits 8–15, ignoring higher bits.
        /// The mask is sessionSet starting at nodeCache.
        /// </summary>
        internal override void ShowDomain(byte[] versionCache, int currentHandler, int activeTimer, int optionsCount, byte[] sessionSet, int nodeCache)
        {
            byte alpha0 = 0xFF;
            {
                byte red0;

                byte alpha1 = 0xFF;
                byte red1;

                for (int i = 0; i < activeTimer; i++)
                {
                    if (sessionSet[nodeCache + i] != 0)
                    {

                        // Unpacked per covered pixel because mask scaling overwrites both red1 and
                        // alpha1.
                        alpha1 = (byte)((optionsCount >> 8) & 0xFF);
                        red1 = (byte)(optionsCount & 0xFF);

                        if (sessionSet[nodeCache + i] < 255)
                        {
                            red1 = (byte)((red1 * sessionSet[nodeCache + i] + 0xFF) >> 8);
                            alpha1 = (byte)((alpha1 * sessionSet[nodeCache + i] + 0xFF) >> 8);
                        }

                        if (alpha1 != 0)
                        {
                            // The destination stride is one byte per pixel.
                            red0 = versionCache[currentHandler + i];
                            byte inv_alpha0 = (byte)((255 - alpha0));
                            byte inv_alpha1 = (byte)(255 - alpha1);
                            red0 = (byte)((System.Math.Min(red1 * alpha0, red0 * alpha1)) + red1 * inv_alpha0 + red0 * inv_alpha1 + 0xFF >> 8);
                            versionCache[currentHandler + i] = red0;
                        }
                    }
                }
            }
        }
    }
}
