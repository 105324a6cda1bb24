/*
 * Blends a run of source pixels into a destination buffer in place using the color-burn formula
 * written for alpha-weighted components, with a byte mask controlling each pixel's coverage. Each
 * overload covers one pair of pixel layouts: packed 32-bit ints, four-byte pixels in BGRA or RGBA
 * order, three-byte opaque pixels, two-byte grey-plus-alpha pixels, or one-byte opaque grey. The
 * source is either a second buffer read pixel by pixel or one packed int color used for the whole
 * run. Every overload steps through the same stages: skip pixels whose mask is zero, scale the
 * source alpha by the mask, skip the pixel if that alpha reaches zero, then burn each color
 * channel and, where the destination keeps alpha, combine the two alphas.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Supplies the color-burn versions of the blend overrides declared by LineStack; it keeps no
    /// fields, so one instance can serve any number of calls.
    /// </summary>
    internal class ControlInfo : LineStack
    {
        #region Constructors

        public ControlInfo()
            : base()
        {
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Burns managerAvailable packed source ints, read from namesAvailable at offset
        /// messageToken, into the packed ints of nextData at offset pathCache. parentFilter at
        /// offset nextMessage holds one mask byte per pixel. Alpha is in bits 24–31 and the red,
        /// green and blue channels sit in bits 16, 8 and 0, in both buffers.
        /// </summary>
        internal override void AddContext(int[] nextData, int pathCache, int managerAvailable, int[] namesAvailable, int messageToken, byte[] parentFilter, int nextMessage)
        {
            byte ra;
            byte ga;
            byte ba;
            byte aa;
            byte rb;
            byte gb;
            byte bb;
            byte ab;

            // Index wordCounter advances by one pixel, and here one pixel is one array element in
            // each of the three arrays; a count of zero or less writes nothing.
            for (int wordCounter = 0; wordCounter < managerAvailable; wordCounter++)
            {
                // A zero mask byte leaves the destination pixel exactly as it was, so its channels
                // are never unpacked.
                if (parentFilter[nextMessage + wordCounter] != 0)
                {
                    // Takes each channel by shifting it down and masking with 0xff; the mask also
                    // removes sign-extension bits when the int's top bit is set.
                    ab = (byte)((namesAvailable[messageToken + wordCounter] >> 24) & 0xff);
                    rb = (byte)((namesAvailable[messageToken + wordCounter] >> 16) & 0xff);
                    gb = (byte)((namesAvailable[messageToken + wordCounter] >> 8) & 0xff);
                    bb = (byte)(namesAvailable[messageToken + wordCounter] & 0xff);

                    // Only the source alpha is scaled by the mask here, not the color channels.
                    // Adding 255 before dividing by 256 rounds the product up; for example alpha
                    // 255 with mask 128 gives (32640 + 255) >> 8 = 128. A mask of 255 skips the
                    // step and keeps the alpha unchanged.
                    if (parentFilter[nextMessage + wordCounter] < 255)
                    {
                        ab = (byte)((ab * parentFilter[nextMessage + wordCounter] + 255) >> 8);
                    }

                    // Once the mask has scaled the alpha down to zero the source adds nothing, so
                    // the destination pixel stays as it is.
                    if (ab != 0)
                    {
                        aa = (byte)((nextData[pathCache + wordCounter] >> 24) & 0xff);
                        ra = (byte)((nextData[pathCache + wordCounter] >> 16) & 0xff);
                        ga = (byte)((nextData[pathCache + wordCounter] >> 8) & 0xff);
                        ba = (byte)(nextData[pathCache + wordCounter] & 0xff);

                        // These complements of the two alphas (255 − alpha) weight each side's
                        // color by how much of the other side it shows through.
                        byte buttons = (byte)(255 - aa);
                        byte frameToken = (byte)(255 - ab);

                        // Products of destination channels and source alpha (names as they stand)
                        // feed the branch test and the numerator below.
                        int string1 = ra * ab;
                        int languageCount2 = ga * ab;
                        int context3 = ba * ab;

                        int limitCount1 = rb * aa;
                        int state3 = gb * aa;
                        int cache3 = bb * aa;

                        // Product of the two alphas; its 65025 maximum equals 255 × 255 on the
                        // 0–65025 scale that every product in this block uses.
                        int range = ab * aa;

                        // When the source channel is zero, or source×destAlpha + dest×srcAlpha
                        // stays within srcAlpha×destAlpha, the result is only the two show-through
                        // terms. Otherwise a burn term is added, divided by rb; the rb == 0 test
                        // keeps that division from running on zero. Min caps the sum at 0xffff so
                        // the >> 8 result fits a byte. Example with both alphas 255, rb = 128, ra
                        // = 200: 32640 + 51000 exceeds 65025, so 255 × 18615 / 128 = 37084, plus
                        // 255 gives 37339, and 37339 >> 8 = 145.
                        ra = (byte)(((rb == 0 || (limitCount1 + string1) <= range)
                                            ? rb * buttons + ra * frameToken
                                            : System.Math.Min(ab * (limitCount1 + string1 - range) / rb + rb * buttons + ra * frameToken + 255, 0xffff)) >> 8);

                        ga = (byte)(((gb == 0 || state3 + languageCount2 <= range)
                                            ? gb * buttons + ga * frameToken
                                            : System.Math.Min(ab * (state3 + languageCount2 - range) / gb + gb * buttons + ga * frameToken + 255, 0xffff)) >> 8);

                        ba = (byte)(((bb == 0 || (cache3 + context3) <= range)
                                            ? bb * buttons + ba * frameToken
                                            : System.Math.Min(ab * (cache3 + context3 - range) / bb + bb * buttons + ba * frameToken + 255, 0xffff)) >> 8);

                        // Combined alpha is a + b − a·b/255, rounded up. Example: 128 over 0 gives
                        // 128, and 128 over 255 gives 383 − 128 = 255.
                        aa = (byte)(ab + aa - ((ab * aa + 255) >> 8));

                        // Repacks the channels in the same alpha-red-green-blue bit order they
                        // were read in, overwriting the destination element.
                        nextData[pathCache + wordCounter] = (aa << 24) + (ra << 16) + (ga << 8) + ba;
                    }
                }
            }
        }


        /// <summary>
        /// Burns one packed color namesAvailable over managerAvailable packed destination ints.
        /// messageToken is the mask array and parentFilter is its offset.
        /// </summary>
        internal override void AddContext(int[] nextData, int pathCache, int managerAvailable, int namesAvailable, byte[] messageToken, int parentFilter)
        {
            byte ra;
            byte ga;
            byte ba;
            byte aa;

            // The three color channels don't depend on the pixel, so they are unpacked once before
            // the loop.
            byte rb = (byte)((namesAvailable >> 16) & 0xff);
            byte gb = (byte)((namesAvailable >> 8) & 0xff);
            byte bb = (byte)(namesAvailable & 0xff);

            for (int wordCounter = 0; wordCounter < managerAvailable; wordCounter++)
            {
                if (messageToken[parentFilter + wordCounter] != 0)
                {
                    // The alpha is reloaded from the color on every pixel because the mask step
                    // below changes it in place for that pixel only.
                    aa = (byte)((namesAvailable >> 24) & 0xff);

                    if (messageToken[parentFilter + wordCounter] < 255)
                    {
                        aa = (byte)((aa * messageToken[parentFilter + wordCounter] + 255) >> 8);
                    }

                    if (aa != 0)
                    {
                        // In this overload ra holds the destination's top byte and acts as its
                        // alpha. ga, ba and a hold bits 16, 8 and 0 and are paired with rb, gb and
                        // bb in that order.
                        ra = (byte)((nextData[pathCache + wordCounter] >> 24) & 0xff);
                        ga = (byte)((nextData[pathCache + wordCounter] >> 16) & 0xff);
                        ba = (byte)((nextData[pathCache + wordCounter] >> 8) & 0xff);
                        byte a = (byte)(nextData[pathCache + wordCounter] & 0xff);

                        // sums is 255 minus the destination alpha and objs is 255 minus the
                        // mask-scaled source alpha.
                        byte sums = (byte)(255 - ra);
                        byte objs = (byte)(255 - aa);

                        int state3 = ga * aa;
                        int cache3 = ba * aa;
                        int range = a * aa;

                        int intvalues1 = rb * ra;
                        int obvalues2 = gb * ra;
                        int comvalues3 = bb * ra;

                        int rangestate = aa * ra;

                        // Uses the same burn rule as the first overload, with aa as source alpha
                        // and ra as destination alpha. The rb, gb and bb guards prevent division
                        // by zero, and the 0xffff cap keeps the result within a byte after the
                        // shift.
                        ga = (byte)(((rb == 0 || (intvalues1 + state3) <= rangestate)
                                            ? rb * sums + ga * objs
                                            : System.Math.Min(aa * (intvalues1 + state3 - rangestate) / rb + rb * sums + ga * objs + 255, 0xffff)) >> 8);

                        ba = (byte)(((gb == 0 || (obvalues2 + cache3) <= rangestate)
                                            ? gb * sums + ba * objs
                                            : System.Math.Min(aa * (obvalues2 + cache3 - rangestate) / gb + gb * sums + ba * objs + 255, 0xffff)) >> 8);

                        a = (byte)(((bb == 0 || comvalues3 + range <= rangestate)
                                            ? bb * sums + a * objs
                                            : System.Math.Min(aa * (comvalues3 + range - rangestate) / bb + bb * sums + a * objs + 255, 0xffff)) >> 8);

                        // The destination alpha in ra becomes the rounded union of both alphas,
                        // just as in the first overload.
                        ra = (byte)(aa + ra - ((aa * ra + 255) >> 8));

                        // Writes the alpha back to the top byte and the three channels to bits 16,
                        // 8 and 0, matching how they were read.
                        nextData[pathCache + wordCounter] = (ra << 24) + (ga << 16) + (ba << 8) + a;
                    }
                }
            }
        }


        /// <summary>
        /// Burns four-byte source pixels into four-byte destination pixels. Both are stored blue,
        /// green, red, alpha at byte offsets 0–3, so pixel i starts at 4 × i past each buffer's
        /// offset. The mask still takes one byte per pixel.
        /// </summary>
        internal override void AddContext(byte[] nextData, int pathCache, int managerAvailable, byte[] namesAvailable, int messageToken, byte[] parentFilter, int nextMessage)
        {
            byte ra;
            byte ga;
            byte ba;
            byte aa;
            byte rb;
            byte gb;
            byte bb;
            byte ab;

            for (int wordCounter = 0; wordCounter < managerAvailable; wordCounter++)
            {
                if (parentFilter[nextMessage + wordCounter] != 0)
                {
                    // Channel indices follow the byte order blue at +0, green at +1, red at +2 and
                    // alpha at +3.
                    rb = namesAvailable[messageToken + 4 * wordCounter + 2];
                    gb = namesAvailable[messageToken + 4 * wordCounter + 1];
                    bb = namesAvailable[messageToken + 4 * wordCounter];
                    ab = namesAvailable[messageToken + 4 * wordCounter + 3];

                    // As in the packed overloads, the mask scales only the source alpha.
                    if (parentFilter[nextMessage + wordCounter] < 255)
                    {
                        ab = (byte)((ab * parentFilter[nextMessage + wordCounter] + 255) >> 8);
                    }

                    if (ab != 0)
                    {
                        ra = nextData[pathCache + 4 * wordCounter + 2];
                        ga = nextData[pathCache + 4 * wordCounter + 1];
                        ba = nextData[pathCache + 4 * wordCounter];
                        aa = nextData[pathCache + 4 * wordCounter + 3];

                        // context weights the source by the part of the destination it doesn't
                        // cover, and cache weights the destination by the part the source leaves.
                        byte context = (byte)(255 - aa);
                        byte cache = (byte)(255 - ab);

                        int state3 = ra * ab;
                        int range = ga * ab;
                        int wordnum1 = ba * ab;

                        int wordnum2 = rb * aa;
                        int wordnum3 = gb * aa;
                        int wordnum4 = bb * aa;

                        int rangestate = ab * aa;

                        // The burn rule is the same as the packed case, with an rb/gb/bb zero
                        // guard before each division and a 0xffff cap before the shift.
                        ra = (byte)(((rb == 0 || wordnum2 + state3 <= rangestate)
                                            ? rb * context + ra * cache
                                            : System.Math.Min(ab * (wordnum2 + state3 - rangestate) / rb + rb * context + ra * cache + 255, 0xffff)) >> 8);

                        ga = (byte)(((gb == 0 || wordnum3 + range <= rangestate)
                                            ? gb * context + ga * cache
                                            : System.Math.Min(ab * (wordnum3 + range - rangestate) / gb + gb * context + ga * cache + 255, 0xffff)) >> 8);

                        ba = (byte)(((bb == 0 || wordnum4 + wordnum1 <= rangestate)
                                            ? bb * context + ba * cache
                                            : System.Math.Min(ab * (wordnum4 + wordnum1 - rangestate) / bb + bb * context + ba * cache + 255, 0xffff)) >> 8);

                        // Rounded union of the alphas, a + b − a·b/255.
                        aa = (byte)(ab + aa - ((ab * aa + 255) >> 8));

                        // The stores use the same blue, green, red, alpha positions as the reads,
                        // so the pixel's layout is kept.
                        nextData[pathCache + 4 * wordCounter + 2] = ra;
                        nextData[pathCache + 4 * wordCounter + 1] = ga;
                        nextData[pathCache + 4 * wordCounter] = ba;
                        nextData[pathCache + 4 * wordCounter + 3] = aa;
                    }
                }
            }
        }

        /// <summary>
        /// Burns one packed color over four-byte destination pixels stored red, green, blue, alpha.
        /// This differs from the BGRA layout of the buffer-to-buffer overload above.
        /// </summary>
        internal override void AddContext(byte[] nextData, int pathCache, int managerAvailable, int namesAvailable, byte[] messageToken, int parentFilter)
        {
            byte ra;
            byte ga;
            byte ba;
            byte aa;

            // The color channels are taken from bits 16, 8 and 0 once; the alpha in bits 24–31 is
            // reread per pixel at the next step.
            byte rb = (byte)((namesAvailable >> 16) & 0xff);
            byte gb = (byte)((namesAvailable >> 8) & 0xff);
            byte bb = (byte)(namesAvailable & 0xff);

            for (int wordCounter = 0; wordCounter < managerAvailable; wordCounter++)
            {
                if (messageToken[parentFilter + wordCounter] != 0)
                {
                    aa = (byte)((namesAvailable >> 24) & 0xff);

                    if (messageToken[parentFilter + wordCounter] < 255)
                    {
                        aa = (byte)((aa * messageToken[parentFilter + wordCounter] + 255) >> 8);
                    }

                    if (aa != 0)
                    {
                        // Reads red from +0 and blue from +2, which reverses the previous
                        // overload's order.
                        ra = nextData[pathCache + 4 * wordCounter];
                        ga = nextData[pathCache + 4 * wordCounter + 1];
                        ba = nextData[pathCache + 4 * wordCounter + 2];
                        byte a = nextData[pathCache + 4 * wordCounter + 3];

                        byte leftcontext = (byte)(255 - a);
                        byte leftcache = (byte)(255 - aa);

                        int leftstate = ra * aa;
                        int leftrange = ga * aa;
                        int leftword = ba * aa;

                        int word1 = rb * a;
                        int word2 = gb * a;
                        int word3 = bb * a;

                        int wordstate = aa * a;

                        // Each channel uses the same burn rule with a zero guard and 0xffff cap;
                        // leftcontext and leftcache are the two alpha complements.
                        ra = (byte)(((rb == 0 || word1 + leftstate <= wordstate)
                                    ? rb * leftcontext + ra * leftcache
                                    : System.Math.Min(aa * (word1 + leftstate - wordstate) / rb + rb * leftcontext + ra * leftcache + 255, 0xffff)) >> 8);

                        ga = (byte)(((gb == 0 || word2 + leftrange <= wordstate)
                                    ? gb * leftcontext + ga * leftcache
                                    : System.Math.Min(aa * (word2 + leftrange - wordstate) / gb + gb * leftcontext + ga * leftcache + 255, 0xffff)) >> 8);

                        ba = (byte)(((bb == 0 || word3 + leftword <= wordstate)
                                    ? bb * leftcontext + ba * leftcache
                                    : System.Math.Min(aa * (word3 + leftword - wordstate) / bb + bb * leftcontext + ba * leftcache + 255, 0xffff)) >> 8);

                        // Rounded union of the mask-scaled source alpha and the destination alpha.
                        a = (byte)(aa + a - ((aa * a + 255) >> 8));

                        nextData[pathCache + 4 * wordCounter] = ra;
                        nextData[pathCache + 4 * wordCounter + 1] = ga;
                        nextData[pathCache + 4 * wordCounter + 2] = ba;
                        nextData[pathCache + 4 * wordCounter + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Burns four-byte BGRA source pixels into three-byte destination pixels that have no
        /// alpha. aa1 fixes the destination alpha at 255, and the destination is stored blue,
        /// green, red at offsets 0–2 of each 3 × i block.
        /// </summary>
        internal override void OpenDialog(byte[] nextData, int pathCache, int managerAvailable, byte[] namesAvailable, int messageToken, byte[] parentFilter, int nextMessage)
        {
            // With the destination alpha fixed at 255, invarcontext below is always zero, so the
            // source is weighted only through the burn term.
            byte aa1 = 255;

            for (int wordCounter = 0; wordCounter < managerAvailable; wordCounter++)
            {
                if (parentFilter[nextMessage + wordCounter] != 0)
                {
                    byte rb = namesAvailable[messageToken + 4 * wordCounter + 2];
                    byte gb = namesAvailable[messageToken + 4 * wordCounter + 1];
                    byte bb = namesAvailable[messageToken + 4 * wordCounter];
                    byte ab = namesAvailable[messageToken + 4 * wordCounter + 3];

                    if (parentFilter[nextMessage + wordCounter] < 255)
                    {
                        ab = (byte)((ab * parentFilter[nextMessage + wordCounter] + 255) >> 8);
                    }

                    if (ab != 0)
                    {
                        // Destination pixels are three bytes apart, so the index uses 3 ×
                        // wordCounter while the source index uses 4 × wordCounter.
                        byte ra = nextData[pathCache + 3 * wordCounter + 2];
                        byte ga = nextData[pathCache + 3 * wordCounter + 1];
                        byte ba = nextData[pathCache + 3 * wordCounter];

                        byte invarcontext = (byte)(255 - aa1);
                        byte invarcache = (byte)(255 - ab);

                        int invarstate = ra * ab;
                        int invarrange = ga * ab;
                        int invarword = ba * ab;

                        int word1 = rb * aa1;
                        int word2 = gb * aa1;
                        int word3 = bb * aa1;

                        int rangestate = ab * aa1;

                        // No zero guard or cap is needed here: with destination alpha 255 and rb =
                        // 0, word1 is 0 and ra × ab ≤ ab × 255 always holds, so the division is
                        // not reached. The other branch works out to at most 65025 + 255 = 65280,
                        // which still fits a byte after >> 8.
                        ra = (byte)(((word1 + invarstate <= rangestate)
                                    ? rb * invarcontext + ra * invarcache
                                    : ab * (word1 + invarstate - rangestate) / rb + rb * invarcontext + ra * invarcache + 255) >> 8);

                        ga = (byte)(((word2 + invarrange <= rangestate)
                                    ? gb * invarcontext + ga * invarcache
                                    : ab * (word2 + invarrange - rangestate) / gb + gb * invarcontext + ga * invarcache + 255) >> 8);

                        ba = (byte)(((word3 + invarword <= rangestate)
                                    ? bb * invarcontext + ba * invarcache
                                    : ab * (word3 + invarword - rangestate) / bb + bb * invarcontext + ba * invarcache + 255) >> 8);

                        // Only the three color bytes are written, and no alpha is stored for this
                        // layout.
                        nextData[pathCache + 3 * wordCounter + 2] = ra;
                        nextData[pathCache + 3 * wordCounter + 1] = ga;
                        nextData[pathCache + 3 * wordCounter] = ba;
                    }
                }
            }
        }

        /// <summary>
        /// Burns one packed color over three-byte destination pixels stored red, green, blue, whose
        /// alpha is taken as 255.
        /// </summary>
        internal override void OpenDialog(byte[] nextData, int pathCache, int managerAvailable, int namesAvailable, byte[] messageToken, int parentFilter)
        {
            byte aa1 = 255;
            byte ra;
            byte ga;
            byte ba;
            byte aa;

            byte rb;
            byte gb;
            byte bb;

            for (int wordCounter = 0; wordCounter < managerAvailable; wordCounter++)
            {
                if (messageToken[parentFilter + wordCounter] != 0)
                {
                    // All four source components are reloaded per pixel because the mask step
                    // scales them in place.
                    aa = (byte)((namesAvailable >> 24) & 0xff);
                    rb = (byte)((namesAvailable >> 16) & 0xff);
                    gb = (byte)((namesAvailable >> 8) & 0xff);
                    bb = (byte)(namesAvailable & 0xff);

                    // Unlike the AddContext overloads of this class, the mask scales the color
                    // channels as well as the alpha. Example: mask 128 turns a channel of 200 into
                    // (25600 + 255) >> 8 = 100.
                    if (messageToken[parentFilter + wordCounter] < 255)
                    {
                        rb = (byte)((rb * messageToken[parentFilter + wordCounter] + 255) >> 8);
                        gb = (byte)((gb * messageToken[parentFilter + wordCounter] + 255) >> 8);
                        bb = (byte)((bb * messageToken[parentFilter + wordCounter] + 255) >> 8);
                        aa = (byte)((aa * messageToken[parentFilter + wordCounter] + 255) >> 8);
                    }

                    // A scaled alpha of zero leaves the pixel alone; color channels reduced to
                    // zero by the mask are handled by the branch test below.
                    if (aa != 0)
                    {
                        ra = nextData[pathCache + 3 * wordCounter];
                        ga = nextData[pathCache + 3 * wordCounter + 1];
                        ba = nextData[pathCache + 3 * wordCounter + 2];

                        byte aa2 = (byte)(255 - aa1);
                        byte aa3 = (byte)(255 - aa);

                        int int1 = ra * aa;
                        int int2 = ga * aa;
                        int int3 = ba * aa;

                        int int4 = rb * aa1;
                        int int5 = gb * aa1;
                        int int6 = bb * aa1;

                        int int7 = aa * aa1;

                        // aa2 is zero because aa1 is 255. A scaled channel of zero makes int4
                        // zero, and since int1 ≤ int7 then holds, the division by rb is skipped
                        // without an explicit guard.
                        ra = (byte)(((int4 + int1 <= int7)
                                            ? rb * aa2 + ra * aa3
                                            : aa * (int4 + int1 - int7) / rb + rb * aa2 + ra * aa3 + 255) >> 8);

                        ga = (byte)(((int5 + int2 <= int7)
                                            ? gb * aa2 + ga * aa3
                                            : aa * (int5 + int2 - int7) / gb + gb * aa2 + ga * aa3 + 255) >> 8);

                        ba = (byte)(((int6 + int3 <= int7)
                                            ? bb * aa2 + ba * aa3
                                            : aa * (int6 + int3 - int7) / bb + bb * aa2 + ba * aa3 + 255) >> 8);

                        // Writes back in the same red-green-blue order it read.
                        nextData[pathCache + 3 * wordCounter] = ra;
                        nextData[pathCache + 3 * wordCounter + 1] = ga;
                        nextData[pathCache + 3 * wordCounter + 2] = ba;
                    }
                }
            }
        }

        /// <summary>
        /// Burns two-byte grey-plus-alpha source pixels into a one-byte grey destination with alpha
        /// fixed at 255 (as1). The source is indexed 2 × i and the destination i.
        /// </summary>
        internal override void OpenPath(byte[] nextData, int pathCache, int managerAvailable, byte[] namesAvailable, int messageToken, byte[] parentFilter, int nextMessage)
        {
            byte as1 = 255;
            for (int wordCounter = 0; wordCounter < managerAvailable; wordCounter++)
            {
                if (parentFilter[nextMessage + wordCounter] != 0)
                {
                    // Grey sits at the even byte and its alpha at the odd byte.
                    byte rb = namesAvailable[messageToken + 2 * wordCounter];
                    byte ab = namesAvailable[messageToken + 2 * wordCounter + 1];

                    // Only the alpha is scaled by the mask; the grey value keeps its stored level.
                    if (parentFilter[nextMessage + wordCounter] < 255)
                    {
                        ab = (byte)((ab * parentFilter[nextMessage + wordCounter] + 255) >> 8);
                    }

                    if (ab != 0)
                    {
                        byte ra = nextData[pathCache + wordCounter];

                        // as2 is 0 because as1 is 255, so the source contributes only through the
                        // burn term.
                        byte as2 = (byte)(255 - as1);
                        byte as3 = (byte)(255 - ab);

                        int int1 = ra * ab;
                        int int2 = rb * as1;
                        int int3 = ab * as1;

                        // This is the single-channel form of the burn rule. With destination alpha
                        // 255, a zero rb makes int2 zero and int1 ≤ int3, so the division is
                        // skipped.
                        ra = (byte)(((int2 + int1 <= int3)
                                            ? rb * as2 + ra * as3
                                            : ab * (int2 + int1 - int3) / rb + rb * as2 + ra * as3 + 255) >> 8);

                        nextData[pathCache + wordCounter] = ra;
                    }
                }
            }
        }

        /// <summary>
        /// Burns one grey-plus-alpha color packed in an int over one-byte grey pixels. Grey comes
        /// from bits 0–7 and alpha from bits 8–15; the destination alpha is fixed at 255.
        /// </summary>
        internal override void OpenPath(byte[] nextData, int pathCache, int managerAvailable, int namesAvailable, byte[] messageToken, int parentFilter)
        {
            byte as1 = 255;
            byte ra;

            byte ab;
            byte rb = (byte)(namesAvailable & 0xff);

            for (int wordCounter = 0; wordCounter < managerAvailable; wordCounter++)
            {
                if (messageToken[parentFilter + wordCounter] != 0)
                {
                    // The alpha is reloaded from bits 8–15 each pixel because the mask may have
                    // scaled the previous copy.
                    ab = (byte)((namesAvailable >> 8) & 0xff);

                    if (messageToken[parentFilter + wordCounter] < 255)
                    {
                        ab = (byte)((ab * messageToken[parentFilter + wordCounter] + 255) >> 8);
                    }

                    if (ab != 0)
                    {
                        ra = nextData[pathCache + wordCounter];

                        byte as2 = (byte)(255 - as1);
                        byte as3 = (byte)(255 - ab);

                        int int1 = ra * ab;
                        int int2 = rb * as1;
                        int int3 = ab * as1;

                        // Uses the same burn rule as the buffer version above, with no division
                        // when rb is zero for the same reason.
                        ra = (byte)(((int2 + int1 <= int3)
                                            ? rb * as2 + ra * as3
                                            : ab * (int2 + int1 - int3) / rb + rb * as2 + ra * as3 + 255) >> 8);

                        nextData[pathCache + wordCounter] = ra;
                    }
                }
            }
        }

        /// <summary>
        /// Burns two-byte grey-plus-alpha source pixels into two-byte grey-plus-alpha destination
        /// pixels, so both the grey level and the destination alpha are updated.
        /// </summary>
        internal override void ShowGroup(byte[] nextData, int pathCache, int managerAvailable, byte[] namesAvailable, int messageToken, byte[] parentFilter, int nextMessage)
        {
            byte ra;
            byte ga;
            byte ba;
            byte aa;

            for (int wordCounter = 0; wordCounter < managerAvailable; wordCounter++)
            {
                if (parentFilter[nextMessage + wordCounter] != 0)
                {
                    byte rb = namesAvailable[messageToken + 2 * wordCounter];
                    byte ab = namesAvailable[messageToken + 2 * wordCounter + 1];

                    if (parentFilter[nextMessage + wordCounter] < 255)
                    {
                        ab = (byte)((ab * parentFilter[nextMessage + wordCounter] + 255) >> 8);
                    }

                    if (ab != 0)
                    {
                        // The destination's own alpha comes from the odd byte, unlike the one-byte
                        // OpenPath destination whose alpha is fixed.
                        ra = nextData[pathCache + 2 * wordCounter];
                        aa = nextData[pathCache + 2 * wordCounter + 1];

                        byte varcontext = (byte)(255 - aa);
                        byte varcache = (byte)(255 - ab);

                        int varstate = ra * ab;
                        int varrang = rb * aa;
                        int varword = ab * aa;

                        // Applies the burn rule to the single grey channel, guarding rb = 0 and
                        // capping at 0xffff before the shift.
                        ra = (byte)(((rb == 0 || varrang + varstate <= varword)
                                            ? rb * varcontext + ra * varcache
                                            : System.Math.Min(ab * (varrang + varstate - varword) / rb + rb * varcontext + ra * varcache + 255, 0xffff)) >> 8);

                        // Rounded union of the mask-scaled source alpha and the destination alpha.
                        aa = (byte)(ab + aa - ((ab * aa + 255) >> 8));

                        nextData[pathCache + 2 * wordCounter] = ra;
                        nextData[pathCache + 2 * wordCounter + 1] = aa;
                    }
                }
            }
        }

        /// <summary>
        /// Burns one packed grey-plus-alpha color (grey in bits 0–7, alpha in bits 8–15) over
        /// two-byte grey-plus-alpha destination pixels.
        /// </summary>
        internal override void ShowGroup(byte[] nextData, int pathCache, int managerAvailable, int namesAvailable, byte[] messageToken, int parentFilter)
        {
            // The starting value 255 is replaced by each pixel's stored alpha before it is used.
            byte aa1 = 255;
            byte ra;

            byte ab;
            byte rb = (byte)(namesAvailable & 0xff);

            for (int wordCounter = 0; wordCounter < managerAvailable; wordCounter++)
            {
                if (messageToken[parentFilter + wordCounter] != 0)
                {
                    ab = (byte)((namesAvailable >> 8) & 0xff);

                    if (messageToken[parentFilter + wordCounter] < 255)
                    {
                        ab = (byte)((ab * messageToken[parentFilter + wordCounter] + 255) >> 8);
                    }

                    if (ab != 0)
                    {
                        ra = nextData[pathCache + 2 * wordCounter];
                        // aa1 here holds the destination pixel's alpha, read from the odd byte.
                        aa1 = nextData[pathCache + 2 * wordCounter + 1];

                        byte aa2 = (byte)(255 - aa1);
                        byte aa3 = (byte)(255 - ab);

                        int int1 = ra * ab;
                        int int2 = rb * aa1;
                        int int3 = ab * aa1;

                        // The rule matches the buffer-source ShowGroup: guard rb = 0, cap at
                        // 0xffff, then shift down to a byte.
                        ra = (byte)(((rb == 0 || int2 + int1 <= int3)
                                            ? rb * aa2 + ra * aa3
                                            : System.Math.Min(ab * (int2 + int1 - int3) / rb + rb * aa2 + ra * aa3 + 255, 0xffff)) >> 8);

                        // The destination alpha becomes the rounded union and is stored back in
                        // the odd byte.
                        aa1 = (byte)(ab + aa1 - ((ab * aa1 + 255) >> 8));

                        nextData[pathCache + 2 * wordCounter] = ra;
                        nextData[pathCache + 2 * wordCounter + 1] = aa1;
                    }
                }
            }
        }

        #endregion
    }
}
