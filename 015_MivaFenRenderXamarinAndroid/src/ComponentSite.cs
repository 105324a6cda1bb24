/*
 * Blends a source into a destination pixel buffer in place, one pixel at a time, under a coverage
 * mask of one byte per pixel. Every overload uses the same two-branch, colour-dodge style formula
 * for each colour channel. Overloads whose destination has an alpha channel also combine the two
 * alphas as source-over. The overloads differ only in memory layout: packed ARGB ints, four-byte
 * RGBA, three-byte RGB treated as opaque, and one-byte gray. The source is either a matching
 * per-pixel array or one packed colour reused for every pixel. The class declares no fields, so
 * calls share no state and only the buffers passed in are changed.
 */
namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Before blending, each method here scales only the source alpha by the mask and leaves the
    /// source colour channels as they were read.
    /// </summary>
    internal class ComponentSite : OutlineList
    {
        public ComponentSite() : base() { }

        /// <summary>
        /// Blends a packed-int source into a packed-int destination, each advancing one element per
        /// pixel. versionCache starts at currentHandler, optionsCount at sessionSet and the mask
        /// nodeCache at lastWrapper, and activeTimer is the pixel count. Each array must reach its
        /// offset plus activeTimer; otherwise indexing throws IndexOutOfRangeException partway
        /// through, after earlier pixels have already been written.
        /// </summary>
        internal override void ConnectForm(int[] versionCache, int currentHandler, int activeTimer, int[] optionsCount, int sessionSet, byte[] nodeCache, int lastWrapper)
        {
            {
                // The "0" variables hold the destination pixel and then its blended result, and
                // the "1" variables hold the source pixel.
                byte alpha0;
                byte red0;
                byte green0;
                byte blue0;

                byte alpha1;
                byte red1;
                byte green1;
                byte blue1;

                // A zero or negative activeTimer runs no iterations and leaves the destination as
                // it was.
                for (int i = 0; i < activeTimer; i++)
                {
                    // A mask byte of 0 means no coverage: the pixel is skipped and keeps its
                    // destination value.
                    if (nodeCache[lastWrapper + i] != 0)
                    {
                        // first premultiply with layer alpha

                        alpha1 = (byte)((optionsCount[sessionSet + i] >> 24) & 0xFF);
                        // The source layout is alpha in bits 24–31, then red and green, with blue
                        // in bits 0–7.
                        red1 = (byte)((optionsCount[sessionSet + i] >> 16) & 0xFF);
                        green1 = (byte)((optionsCount[sessionSet + i] >> 8) & 0xFF);
                        blue1 = (byte)((optionsCount[sessionSet + i]) & 0xFF);

                        // A mask of 255 is full coverage and needs no scaling. Below that, alpha
                        // is multiplied by the mask and shifted right by 8 after adding 0xFF:
                        // alpha 200 at mask 128 gives (25600 + 255) >> 8 = 100, and alpha 255 at
                        // mask 254 gives 65025 >> 8 = 254.
                        if (nodeCache[lastWrapper + i] < 255)
                        {
                            alpha1 = (byte)((alpha1 * nodeCache[lastWrapper + i] + 0xFF) >> 8);
                        }

                        // Only a source alpha that was already 0 arrives here as 0, because with a
                        // nonzero mask (a × m + 0xFF) >> 8 is at least 1 for any a ≥ 1. The check
                        // also keeps alpha1 nonzero as the divisor in (red1 << 8) / alpha1 below.
                        if (alpha1 != 0)
                        {
                            // The & 0xFF after each shift matters for alpha. A pixel with alpha
                            // 128 or more is a negative int, and the arithmetic right shift fills
                            // its high bits with ones.
                            alpha0 = (byte)((versionCache[currentHandler + i] >> 24) & 0xFF);
                            red0 = (byte)((versionCache[currentHandler + i] >> 16) & 0xFF);
                            green0 = (byte)((versionCache[currentHandler + i] >> 8) & 0xFF);
                            blue0 = (byte)((versionCache[currentHandler + i]) & 0xFF);

                            // The complements 255 - alpha stand for (1 - alpha) in 8-bit form and
                            // weight the part of each layer that the other does not cover.
                            byte inv_alpha0 = (byte)((255 - alpha0));
                            byte inv_alpha1 = (byte)(255 - alpha1);

                            // These cross terms are destination colour times source alpha, source
                            // colour times destination alpha, and the alpha product. Each is at
                            // most 255 × 255 = 65025, so int holds them.
                            int red1a = (red0 * alpha1);
                            int green1a = (green0 * alpha1);
                            int blue1a = (blue0 * alpha1);

                            int red2 = red1 * alpha0;
                            int green2 = green1 * alpha0;
                            int blue2 = blue1 * alpha0;
                            int alpha2 = alpha1 * alpha0;


                            // When red2 + red1a reaches alpha2, the channel saturates to alpha2
                            // plus both outside terms. Otherwise red1a is divided by 255 - (red1
                            // << 8) / alpha1 and the outside terms are added. With both alphas 255
                            // and destination red 100: source red 255 gives 90525 ≥ 65025 and
                            // (65025 + 255) >> 8 = 255; source red 0 gives 25500 < 65025, so 25500
                            // / 255 + (255 >> 8) = 100, unchanged.
                            red0 = (byte)((red2 + red1a >= alpha2) ? (alpha2 + red1 * inv_alpha0 + red0 * inv_alpha1 + 0xFF) >> 8 : (red1a / (0xFF - ((red1 << 8) / alpha1))) + ((red1 * inv_alpha0 + red0 * inv_alpha1 + 0xFF) >> 8));
                            green0 = (byte)((green2 + green1a >= alpha2) ? (alpha2 + green1 * inv_alpha0 + green0 * inv_alpha1 + 0xFF) >> 8 : (green1a / (0xFF - ((green1 << 8) / alpha1))) + ((green1 * inv_alpha0 + green0 * inv_alpha1 + 0xFF) >> 8));
                            blue0 = (byte)((blue2 + blue1a >= alpha2) ? (alpha2 + blue1 * inv_alpha0 + blue0 * inv_alpha1 + 0xFF) >> 8 : (blue1a / (0xFF - ((blue1 << 8) / alpha1))) + ((blue1 * inv_alpha0 + blue0 * inv_alpha1 + 0xFF) >> 8));
                            // The result alpha is a1 + a0 minus the rounded product a1·a0/255.
                            // Both at 128 give 256 - ((16384 + 255) >> 8) = 256 - 64 = 192, and if
                            // either alpha is 255 the result is 255.
                            alpha0 = (byte)(alpha1 + alpha0 - ((alpha1 * alpha0 + 0xFF) >> 8));
                            // Repacks into the layout it was read from. Shifting the promoted
                            // alpha byte left by 24 gives a negative int for alpha 128 or more,
                            // which the unpacking above handles.
                            versionCache[currentHandler + i] = (int)(alpha0 << 24) + (red0 << 16) + (green0 << 8) + blue0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends one packed ARGB colour, optionsCount, into every pixel of a packed-int
        /// destination. Here sessionSet is the mask array and nodeCache its start index.
        /// </summary>
        internal override void ConnectForm(int[] versionCache, int currentHandler, int activeTimer, int optionsCount, byte[] sessionSet, int nodeCache)
        {

            {
                byte alpha0;
                byte red0;
                byte green0;
                byte blue0;

                // The starting value 0xFF is replaced before it is ever read.
                byte alpha1 = 0xFF;
                byte red1;
                byte green1;
                byte blue1;

                for (int i = 0; i < activeTimer; i++)
                {
                    // The colour is unpacked afresh for each covered pixel because the mask
                    // scaling below overwrites alpha1. Unpacking it once before the loop would
                    // carry one pixel's scaled alpha into the next.
                    if (sessionSet[nodeCache + i] != 0)
                    {
                        // first premultiply with layer alpha

                        alpha1 = (byte)((optionsCount >> 24) & 0xFF);
                        red1 = (byte)((optionsCount >> 16) & 0xFF);
                        green1 = (byte)((optionsCount >> 8) & 0xFF);
                        blue1 = (byte)((optionsCount) & 0xFF);

                        // This is the same rounded scaling as the per-pixel overload: an opaque
                        // colour at mask 64 gets alpha (16320 + 255) >> 8 = 64.
                        if (sessionSet[nodeCache + i] < 255)
                        {
                            alpha1 = (byte)((alpha1 * sessionSet[nodeCache + i] + 0xFF) >> 8);
                        }

                        if (alpha1 != 0)
                        {
                            // The destination is read only once the source alpha is known to be
                            // nonzero, so uncovered pixels are never rewritten.
                            alpha0 = (byte)((versionCache[currentHandler + i] >> 24) & 0xFF);
                            red0 = (byte)((versionCache[currentHandler + i] >> 16) & 0xFF);
                            green0 = (byte)((versionCache[currentHandler + i] >> 8) & 0xFF);
                            blue0 = (byte)((versionCache[currentHandler + i]) & 0xFF);

                            byte inv_alpha0 = (byte)((255 - alpha0));
                            byte inv_alpha1 = (byte)(255 - alpha1);

                            int red1a = (red0 * alpha1);
                            int green1a = (green0 * alpha1);
                            int blue1a = (blue0 * alpha1);

                            int red2 = red1 * alpha0;
                            int green2 = green1 * alpha0;
                            int blue2 = blue1 * alpha0;
                            int alpha2 = alpha1 * alpha0;


                            // This is the same per-channel formula; only the origin of red1,
                            // green1 and blue1 differs.
                            red0 = (byte)((red2 + red1a >= alpha2) ? (alpha2 + red1 * inv_alpha0 + red0 * inv_alpha1 + 0xFF) >> 8 : (red1a / (0xFF - ((red1 << 8) / alpha1))) + ((red1 * inv_alpha0 + red0 * inv_alpha1 + 0xFF) >> 8));
                            green0 = (byte)((green2 + green1a >= alpha2) ? (alpha2 + green1 * inv_alpha0 + green0 * inv_alpha1 + 0xFF) >> 8 : (green1a / (0xFF - ((green1 << 8) / alpha1))) + ((green1 * inv_alpha0 + green0 * inv_alpha1 + 0xFF) >> 8));
                            blue0 = (byte)((blue2 + blue1a >= alpha2) ? (alpha2 + blue1 * inv_alpha0 + blue0 * inv_alpha1 + 0xFF) >> 8 : (blue1a / (0xFF - ((blue1 << 8) / alpha1))) + ((blue1 * inv_alpha0 + blue0 * inv_alpha1 + 0xFF) >> 8));
                            alpha0 = (byte)(alpha1 + alpha0 - ((alpha1 * alpha0 + 0xFF) >> 8));
                            versionCache[currentHandler + i] = (int)(alpha0 << 24) + (red0 << 16) + (green0 << 8) + blue0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Both buffers hold four bytes per pixel in red, green, blue, alpha order. currentHandler
        /// and sessionSet are byte indices added before 4 * i, so they need not be multiples of 4.
        /// The mask still has one byte per pixel, starting at lastWrapper.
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

                // Pixel i occupies destination bytes currentHandler + 4i through currentHandler +
                // 4i + 3, so activeTimer 10 at offset 0 needs 40 bytes in each pixel buffer.
                for (int i = 0; i < activeTimer; i++)
                {
                    if (nodeCache[lastWrapper + i] != 0)
                    {
                        // first premultiply with layer alpha

                        red1 = optionsCount[sessionSet + 4 * i];
                        // Bytes are read in red, green, blue, alpha order, the same order the
                        // destination uses.
                        green1 = optionsCount[sessionSet + 4 * i + 1];
                        blue1 = optionsCount[sessionSet + 4 * i + 2];
                        alpha1 = optionsCount[sessionSet + 4 * i + 3];

                        if (nodeCache[lastWrapper + i] < 255)
                        {
                            alpha1 = (byte)((alpha1 * nodeCache[lastWrapper + i] + 0xFF) >> 8);
                        }

                        if (alpha1 != 0)
                        {

                            red0 = versionCache[currentHandler + 4 * i];
                            green0 = versionCache[currentHandler + 4 * i + 1];
                            blue0 = versionCache[currentHandler + 4 * i + 2];
                            // The destination alpha is the fourth byte of the pixel.
                            alpha0 = versionCache[currentHandler + 4 * i + 3];

                            byte inv_alpha0 = (byte)((255 - alpha0));
                            byte inv_alpha1 = (byte)(255 - alpha1);

                            int red1a = (red0 * alpha1);
                            int green1a = (green0 * alpha1);
                            int blue1a = (blue0 * alpha1);

                            int red2 = red1 * alpha0;
                            int green2 = green1 * alpha0;
                            int blue2 = blue1 * alpha0;
                            int alpha2 = alpha1 * alpha0;

                            // This is the same two-branch formula as the packed overloads, applied
                            // to byte values read directly with no shifting.
                            red0 = (byte)((red2 + red1a >= alpha2) ? (alpha2 + red1 * inv_alpha0 + red0 * inv_alpha1 + 0xFF) >> 8 : (red1a / (0xFF - ((red1 << 8) / alpha1))) + ((red1 * inv_alpha0 + red0 * inv_alpha1 + 0xFF) >> 8));
                            green0 = (byte)((green2 + green1a >= alpha2) ? (alpha2 + green1 * inv_alpha0 + green0 * inv_alpha1 + 0xFF) >> 8 : (green1a / (0xFF - ((green1 << 8) / alpha1))) + ((green1 * inv_alpha0 + green0 * inv_alpha1 + 0xFF) >> 8));
                            blue0 = (byte)((blue2 + blue1a >= alpha2) ? (alpha2 + blue1 * inv_alpha0 + blue0 * inv_alpha1 + 0xFF) >> 8 : (blue1a / (0xFF - ((blue1 << 8) / alpha1))) + ((blue1 * inv_alpha0 + blue0 * inv_alpha1 + 0xFF) >> 8));
                            alpha0 = (byte)(alpha1 + alpha0 - ((alpha1 * alpha0 + 0xFF) >> 8));
                            // The three colours and the new alpha go back into the same four
                            // bytes, which keeps the RGBA layout.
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
        /// Blends one packed colour, with alpha in the top byte, into four-byte RGBA pixels. The
        /// colour's bit order and the destination's byte order differ, so each channel is unpacked
        /// to its own variable.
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
                    if (sessionSet[nodeCache + i] != 0)
                    {
                        // first premultiply with layer alpha

                        alpha1 = (byte)((optionsCount >> 24) & 0xFF);
                        // The colour is unpacked again for each covered pixel because the previous
                        // pixel's mask may have reduced alpha1.
                        red1 = (byte)((optionsCount >> 16) & 0xFF);
                        green1 = (byte)((optionsCount >> 8) & 0xFF);
                        blue1 = (byte)((optionsCount) & 0xFF);

                        if (sessionSet[nodeCache + i] < 255)
                        {
                            alpha1 = (byte)((alpha1 * sessionSet[nodeCache + i] + 0xFF) >> 8);
                        }

                        if (alpha1 != 0)
                        {

                            // The destination byte order is red, green, blue, alpha, unlike the
                            // ARGB bit order of the colour.
                            red0 = versionCache[currentHandler + 4 * i];
                            green0 = versionCache[currentHandler + 4 * i + 1];
                            blue0 = versionCache[currentHandler + 4 * i + 2];
                            alpha0 = versionCache[currentHandler + 4 * i + 3];

                            byte inv_alpha0 = (byte)((255 - alpha0));
                            byte inv_alpha1 = (byte)(255 - alpha1);

                            int red1a = (red0 * alpha1);
                            int green1a = (green0 * alpha1);
                            int blue1a = (blue0 * alpha1);

                            int red2 = red1 * alpha0;
                            int green2 = green1 * alpha0;
                            int blue2 = blue1 * alpha0;
                            int alpha2 = alpha1 * alpha0;

                            red0 = (byte)((red2 + red1a >= alpha2) ? (alpha2 + red1 * inv_alpha0 + red0 * inv_alpha1 + 0xFF) >> 8 : (red1a / (0xFF - ((red1 << 8) / alpha1))) + ((red1 * inv_alpha0 + red0 * inv_alpha1 + 0xFF) >> 8));
                            green0 = (byte)((green2 + green1a >= alpha2) ? (alpha2 + green1 * inv_alpha0 + green0 * inv_alpha1 + 0xFF) >> 8 : (green1a / (0xFF - ((green1 << 8) / alpha1))) + ((green1 * inv_alpha0 + green0 * inv_alpha1 + 0xFF) >> 8));
                            blue0 = (byte)((blue2 + blue1a >= alpha2) ? (alpha2 + blue1 * inv_alpha0 + blue0 * inv_alpha1 + 0xFF) >> 8 : (blue1a / (0xFF - ((blue1 << 8) / alpha1))) + ((blue1 * inv_alpha0 + blue0 * inv_alpha1 + 0xFF) >> 8));
                            alpha0 = (byte)(alpha1 + alpha0 - ((alpha1 * alpha0 + 0xFF) >> 8));
                            // The pixel is written back in RGBA byte order even though the colour
                            // came from an ARGB int.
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
        /// Blends an RGBA source into a three-byte RGB destination that has no alpha. alpha0 is
        /// fixed at 0xFF, so every destination pixel counts as opaque and no alpha is written back.
        /// </summary>
        internal override void ReduceOutline(byte[] versionCache, int currentHandler, int activeTimer, byte[] optionsCount, int sessionSet, byte[] nodeCache, int lastWrapper)
        {
            byte alpha0 = 0xFF;

            {
                byte red0;
                byte green0;
                byte blue0;

                byte alpha1;
                byte red1;
                byte green1;
                byte blue1;

                // The mask keeps one byte per pixel, starting at lastWrapper.
                for (int i = 0; i < activeTimer; i++)
                {
                    if (nodeCache[lastWrapper + i] != 0)
                    {
                        // first premultiply with layer alpha

                        red1 = optionsCount[sessionSet + 4 * i];
                        green1 = optionsCount[sessionSet + 4 * i + 1];
                        blue1 = optionsCount[sessionSet + 4 * i + 2];
                        alpha1 = optionsCount[sessionSet + 4 * i + 3];

                        if (nodeCache[lastWrapper + i] < 255)
                        {
                            alpha1 = (byte)((alpha1 * nodeCache[lastWrapper + i] + 0xFF) >> 8);
                        }

                        if (alpha1 != 0)
                        {
                            // The destination stride is three bytes per pixel and the source
                            // stride is four. Pixel 5 therefore reads source bytes sessionSet + 20
                            // to 23 and destination bytes currentHandler + 15 to 17.
                            red0 = versionCache[currentHandler + 3 * i];
                            green0 = versionCache[currentHandler + 3 * i + 1];
                            blue0 = versionCache[currentHandler + 3 * i + 2];

                            // With alpha0 at 255, inv_alpha0 is 0, so the term red1 * inv_alpha0
                            // drops out of every channel.
                            byte inv_alpha0 = (byte)((255 - alpha0));
                            byte inv_alpha1 = (byte)(255 - alpha1);

                            int red1a = (red0 * alpha1);
                            int green1a = (green0 * alpha1);
                            int blue1a = (blue0 * alpha1);

                            // red2 becomes red1 × 255 and alpha2 becomes alpha1 × 255, so the
                            // saturating branch holds when red1 × 255 + red0 × alpha1 ≥ alpha1 ×
                            // 255.
                            int red2 = red1 * alpha0;
                            int green2 = green1 * alpha0;
                            int blue2 = blue1 * alpha0;
                            int alpha2 = alpha1 * alpha0;

                            red0 = (byte)((red2 + red1a >= alpha2) ? (alpha2 + red1 * inv_alpha0 + red0 * inv_alpha1 + 0xFF) >> 8 : (red1a / (0xFF - ((red1 << 8) / alpha1))) + ((red1 * inv_alpha0 + red0 * inv_alpha1 + 0xFF) >> 8));
                            green0 = (byte)((green2 + green1a >= alpha2) ? (alpha2 + green1 * inv_alpha0 + green0 * inv_alpha1 + 0xFF) >> 8 : (green1a / (0xFF - ((green1 << 8) / alpha1))) + ((green1 * inv_alpha0 + green0 * inv_alpha1 + 0xFF) >> 8));
                            blue0 = (byte)((blue2 + blue1a >= alpha2) ? (alpha2 + blue1 * inv_alpha0 + blue0 * inv_alpha1 + 0xFF) >> 8 : (blue1a / (0xFF - ((blue1 << 8) / alpha1))) + ((blue1 * inv_alpha0 + blue0 * inv_alpha1 + 0xFF) >> 8));

                            // Only the three colour bytes are written, as the destination has no
                            // alpha slot.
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
            byte alpha0 = 0xFF;

            {
                byte red0;
                byte green0;
                byte blue0;

                byte alpha1 = 0xFF;
                byte red1;
                byte green1;
                byte blue1;

                for (int i = 0; i < activeTimer; i++)
                {
                    // The colour is unpacked per covered pixel because mask scaling overwrites
                    // alpha1.
                    if (sessionSet[nodeCache + i] != 0)
                    {
                        // first premultiply with layer alpha

                        alpha1 = (byte)((optionsCount >> 24) & 0xFF);
                        red1 = (byte)((optionsCount >> 16) & 0xFF);
                        green1 = (byte)((optionsCount >> 8) & 0xFF);
                        blue1 = (byte)((optionsCount) & 0xFF);

                        if (sessionSet[nodeCache + i] < 255)
                        {
                            alpha1 = (byte)((alpha1 * sessionSet[nodeCache + i] + 0xFF) >> 8);
                        }

                        if (alpha1 != 0)
                        {
                            // The destination stride is three bytes per pixel.
                            red0 = versionCache[currentHandler + 3 * i];
                            green0 = versionCache[currentHandler + 3 * i + 1];
                            blue0 = versionCache[currentHandler + 3 * i + 2];

                            byte inv_alpha0 = (byte)((255 - alpha0));
                            byte inv_alpha1 = (byte)(255 - alpha1);

                            int red1a = (red0 * alpha1);
                            int green1a = (green0 * alpha1);
                            int blue1a = (blue0 * alpha1);

                            int red2 = red1 * alpha0;
                            int green2 = green1 * alpha0;
                            int blue2 = blue1 * alpha0;
                            int alpha2 = alpha1 * alpha0;

                            // Example with colour alpha 255, mask 255, destination red 60 and
                            // colour red 0: red2 = 0 and red1a = 15300 < 65025, so the result is
                            // 15300 / 255 + ((0 + 0 + 255) >> 8) = 60, unchanged.
                            red0 = (byte)((red2 + red1a >= alpha2) ? (alpha2 + red1 * inv_alpha0 + red0 * inv_alpha1 + 0xFF) >> 8 : (red1a / (0xFF - ((red1 << 8) / alpha1))) + ((red1 * inv_alpha0 + red0 * inv_alpha1 + 0xFF) >> 8));
                            green0 = (byte)((green2 + green1a >= alpha2) ? (alpha2 + green1 * inv_alpha0 + green0 * inv_alpha1 + 0xFF) >> 8 : (green1a / (0xFF - ((green1 << 8) / alpha1))) + ((green1 * inv_alpha0 + green0 * inv_alpha1 + 0xFF) >> 8));
                            blue0 = (byte)((blue2 + blue1a >= alpha2) ? (alpha2 + blue1 * inv_alpha0 + blue0 * inv_alpha1 + 0xFF) >> 8 : (blue1a / (0xFF - ((blue1 << 8) / alpha1))) + ((blue1 * inv_alpha0 + blue0 * inv_alpha1 + 0xFF) >> 8));

                            versionCache[currentHandler + 3 * i] = red0;
                            versionCache[currentHandler + 3 * i + 1] = green0;
                            versionCache[currentHandler + 3 * i + 2] = blue0;

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends a two-byte gray-alpha source, gray first, into a one-byte gray destination
        /// treated as opaque through alpha0. The red variables carry the gray value.
        /// </summary>
        internal override void ShowDomain(byte[] versionCache, int currentHandler, int activeTimer, byte[] optionsCount, int sessionSet, byte[] nodeCache, int lastWrapper)
        {
            byte alpha0 = 0xFF;
            {
                byte red0;

                byte alpha1;
                byte red1;

                for (int i = 0; i < activeTimer; i++)
                {
                    if (nodeCache[lastWrapper + i] != 0)
                    {

                        // The source stride is 2: pixel i has its gray at sessionSet + 2i and its
                        // alpha at sessionSet + 2i + 1. The destination stride is 1.
                        red1 = optionsCount[sessionSet + 2 * i];
                        alpha1 = optionsCount[sessionSet + 2 * i + 1];

                        if (nodeCache[lastWrapper + i] < 255)
                        {
                            alpha1 = (byte)((alpha1 * nodeCache[lastWrapper + i] + 0xFF) >> 8);
                        }

                        if (alpha1 != 0)
                        {
                            red0 = versionCache[currentHandler + i];
                            byte inv_alpha0 = (byte)((255 - alpha0));
                            byte inv_alpha1 = (byte)(255 - alpha1);

                            int red1a = (red0 * alpha1);
                            int red2 = red1 * alpha0;
                            int alpha2 = alpha1 * alpha0;

                            // This is the single-channel form of the same formula, with inv_alpha0
                            // equal to 0.
                            red0 = (byte)((red2 + red1a >= alpha2) ? (alpha2 + red1 * inv_alpha0 + red0 * inv_alpha1 + 0xFF) >> 8 : (red1a / (0xFF - ((red1 << 8) / alpha1))) + ((red1 * inv_alpha0 + red0 * inv_alpha1 + 0xFF) >> 8));

                            versionCache[currentHandler + i] = red0;


                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads only the low 16 bits of optionsCount, with gray in bits 0–7 and alpha in bits
        /// 8–15. For example, 0x80FF gives alpha 128 and gray 255.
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

                        // Higher bits of the packed value are never read.
                        alpha1 = (byte)((optionsCount >> 8) & 0xFF);
                        red1 = (byte)(optionsCount & 0xFF);

                        if (sessionSet[nodeCache + i] < 255)
                        {
                            alpha1 = (byte)((alpha1 * sessionSet[nodeCache + i] + 0xFF) >> 8);
                        }

                        if (alpha1 != 0)
                        {
                            red0 = versionCache[currentHandler + i];
                            byte inv_alpha0 = (byte)((255 - alpha0));
                            byte inv_alpha1 = (byte)(255 - alpha1);

                            int red1a = (red0 * alpha1);
                            int red2 = red1 * alpha0;
                            int alpha2 = alpha1 * alpha0;

                            red0 = (byte)((red2 + red1a >= alpha2) ? (alpha2 + red1 * inv_alpha0 + red0 * inv_alpha1 + 0xFF) >> 8 : (red1a / (0xFF - ((red1 << 8) / alpha1))) + ((red1 * inv_alpha0 + red0 * inv_alpha1 + 0xFF) >> 8));

                            versionCache[currentHandler + i] = red0;


                        }
                    }
                }
            }
        }
    }
}
