/*
 * Blends source pixels into a destination buffer in place with the multiply formula on
 * premultiplied 8-bit channels, with one override per pair of destination and source layouts.
 * Destinations are packed 32-bit ints (alpha in the top byte, then red, green, blue), four-byte
 * R,G,B,A runs, three-byte R,G,B runs treated as opaque, one-byte grey treated as opaque, or
 * two-byte grey and alpha. Sources are either a per-pixel buffer or one packed int colour used for
 * every pixel. Every override walks urlID pixels, skips a pixel whose coverage byte is 0, scales
 * the source alpha by that byte when it is below 255, and writes only when the scaled alpha is
 * nonzero. Each product of two 8-bit values is divided by 255 approximately as (x*y + 255) >> 8:
 * for example 128 and 255 give (32640+255)>>8 = 128, and 255 and 255 give 255.
 */
namespace MivaFen.Render.Xamarin.Mac
{

/// <summary>
/// Multiply-mode implementation of the QueueQueue overrides. It has only a parameterless
/// constructor and reads no fields, so calls can come in any order. Parameter roles shift between
/// overloads: in the per-pixel forms activeUrl is the source offset and childColor is the coverage
/// array, while in the single-colour forms parentKeywords is the colour, activeUrl is the coverage
/// array and childColor its offset.
/// </summary>
internal class
AddinType : QueueQueue
{
        public
AddinType ()
        {
        }

        /// <summary>
        /// Multiplies urlID packed-int source pixels from parentKeywords, starting at activeUrl,
        /// into packed-int pixels of variableID, starting at categoryHeader. One coverage byte per
        /// pixel comes from childColor, starting at firstAddress. Each array needs urlID entries
        /// past its offset, or indexing throws. Because the source can change from pixel to pixel,
        /// its channels are unpacked inside the loop.
        /// </summary>
        internal
        override
        void
UpdateView (int[] variableID, int categoryHeader, int urlID, int[] parentKeywords, int activeUrl, byte[] childColor, int firstAddress)
        {

            {
                byte dA,dR,dG,dB;
                byte dPr,dPg,dPb,sA;
                byte sR,sG,sB;
                byte sPr,sPg,sPb;

                for (int px = 0; px < urlID; px++)
                {
                    // A coverage byte of 0 leaves the destination pixel untouched, and the source
                    // is not even read.
                    if (childColor [firstAddress + px] != 0)
                    {
                        sA = (byte) ((parentKeywords [activeUrl+px] >> 24) & 0xff);
                        sR = (byte) ((parentKeywords [activeUrl+px] >> 16) & 0xff);
                        sG = (byte) ((parentKeywords [activeUrl+px] >> 8) & 0xff);
                        sB = (byte) ((parentKeywords [activeUrl+px]) & 0xff);

                        // Full coverage keeps the source alpha as it is. Smaller coverage scales
                        // only the alpha, not the colour: coverage 128 on alpha 200 gives
                        // (25600+255)>>8 = 100.
                        if (childColor [firstAddress + px] < 255)
                        {
                            sA = (byte) ((childColor [firstAddress + px]* sA + 255) >> 8);
                        }

                        // A zero alpha after scaling means the source contributes nothing, so the
                        // pixel is left as it was.
                        if (sA!=0)
                        {
                            // Premultiplies the source colour by its alpha, e.g. red 200 at alpha
                            // 128 gives (25600+255)>>8 = 100.
                            sPr = (byte) ((sR* sA + 255) >> 8);
                            sPg = (byte) ((sG* sA + 255) >> 8);
                            sPb = (byte) ((sB* sA + 255) >> 8);
                            dA = (byte) ((variableID [categoryHeader+px] >> 24)& 0xff);
                            dR = (byte) ((variableID [categoryHeader+px] >> 16)& 0xff);
                            dG = (byte) ((variableID [categoryHeader+px] >> 8)& 0xff);
                            dB = (byte) ((variableID [categoryHeader+px])& 0xff);

                            // The multiply needs destination colour to work against. An empty
                            // destination skips the formula and takes the unpremultiplied source
                            // channels directly.
                            if (dA!=0)
                            {
                                dPr = (byte) ((dR* dA + 255) >> 8);
                                dPg = (byte) ((dG* dA + 255) >> 8);
                                dPb = (byte) ((dB* dA + 255) >> 8);

                                byte invSA = (byte) (255 - sA);
                                byte invDA = (byte) (255 - dA);

                                // Premultiplied multiply: source times destination, plus source
                                // where the destination is uncovered, plus destination where the
                                // source is uncovered. With both alphas at 255 the last two terms
                                // vanish, so premultiplied 200 and 100 give (20000+255)>>8 = 79.
                                dR = (byte) ((sPr* dPr + sPr* invDA + dPr* invSA + 255) >> 8);
                                dG = (byte) ((sPg* dPg + sPg* invDA + dPg* invSA + 255) >> 8);
                                dB = (byte) ((sPb* dPb + sPb* invDA + dPb* invSA + 255) >> 8);
                                // Union of the two coverages, sA + dA - sA*dA/255. For example 128
                                // and 128 give 256 - (16639>>8 = 64) = 192.
                                dA = (byte) (sA + dA - ((sA* dA + 255) >> 8));
                            }
                            else
                            {
                                // Source over
                                dR = sR;
                                dG = sG;
                                dB = sB;
                                dA = sA;
                            }

                            // Repacks with alpha in the top byte. For alpha of 128 or more the
                            // shift sets the sign bit, which only makes the int negative; its bits
                            // are unchanged.
                            variableID [categoryHeader+px] = (dA << 24) + (dR << 16) + (dG << 8) + dB;
                        }

                    }
                }//for

            }
        }

        /// <summary>
        /// Multiplies one packed colour, parentKeywords, into urlID packed-int pixels of variableID
        /// starting at categoryHeader. The coverage bytes come from activeUrl starting at
        /// childColor. The colour channels are unpacked once, before the loop, because they never
        /// change.
        /// </summary>
        internal
        override
        void
UpdateView (int[] variableID, int categoryHeader, int urlID, int parentKeywords, byte[] activeUrl, int childColor)
        {
            byte dA,dR,dG,dB;
            byte dPr,dPg,dPb,sA;

            /* precalculate intermediate values for source color */
            byte sR = (byte) ((parentKeywords >> 16) & 0xff);
            byte sG = (byte) ((parentKeywords >> 8) & 0xff);
            byte sB = (byte) ((parentKeywords) & 0xff);

            {
                byte sPr,sPg,sPb;

                for (int px = 0; px < urlID; px++)
                {
                    if (activeUrl [childColor + px] != 0)
                    {
                        // Re-read on every pixel because the coverage scaling below overwrites sA,
                        // and the next pixel needs the colour's own alpha again.
                        sA = (byte) ((parentKeywords >> 24) & 0xff);

                        if (activeUrl [childColor + px] < 255)
                        {
                            // Same coverage scaling as the per-pixel overload. Coverage 64 on
                            // alpha 255 gives (16320+255)>>8 = 64.
                            sA = (byte) ((activeUrl [childColor + px]* sA + 255) >> 8);
                        }

                        if (sA != 0)
                        {
                            sPr = (byte) ((sR* sA + 255) >> 8);
                            sPg = (byte) ((sG* sA + 255) >> 8);
                            sPb = (byte) ((sB* sA + 255) >> 8);
                            dA = (byte) ((variableID [categoryHeader+px] >> 24) & 0xff);
                            dR = (byte) ((variableID [categoryHeader+px] >> 16) & 0xff);
                            dG = (byte) ((variableID [categoryHeader+px] >> 8) & 0xff);
                            dB = (byte) ((variableID [categoryHeader+px]) & 0xff);

                            // An empty destination takes the colour directly; otherwise the
                            // premultiplied multiply below runs.
                            if (dA != 0)
                            {
                                dPr = (byte) ((dR* dA + 255) >> 8);
                                dPg = (byte) ((dG* dA + 255) >> 8);
                                dPb = (byte) ((dB* dA + 255) >> 8);

                                byte invSA = (byte) (255 - sA);
                                byte invDA = (byte) (255 - dA);

                                dR = (byte) ((sPr* dPr + sPr* invDA + dPr* invSA + 255) >> 8);
                                dG = (byte) ((sPg* dPg + sPg* invDA + dPg* invSA + 255) >> 8);
                                dB = (byte) ((sPb* dPb + sPb* invDA + dPb* invSA + 255) >> 8);
                                dA = (byte) (sA + dA - ((sA* dA + 255) >> 8));
                            }
                            else
                            {
                                // Source over
                                dR = sR;
                                dG = sG;
                                dB = sB;
                                dA = sA;
                            }

                            variableID [categoryHeader + px] = (dA << 24) + (dR << 16) + (dG << 8) + dB;
                        }

                    }
                }

            }

        }

        /// <summary>
        /// Byte-buffer form of the multiply. Both variableID and parentKeywords hold four bytes per
        /// pixel in R, G, B, A order, so pixel px starts at categoryHeader + 4*px and activeUrl +
        /// 4*px. Coverage stays at one byte per pixel from childColor at firstAddress. The
        /// destination needs 4*urlID bytes past categoryHeader.
        /// </summary>
        internal
        override
        void
UpdateView (byte[] variableID, int categoryHeader, int urlID, byte[] parentKeywords, int activeUrl, byte[] childColor, int firstAddress)
        {

            {
                byte dA, dR, dG, dB;
                byte dPr, dPg, dPb, sA;
                byte sR, sG, sB;
                byte sPr, sPg, sPb;

                for (int px = 0; px < urlID; px++)
                {
                    if (childColor [firstAddress + px] != 0)
                    {
                        sR = parentKeywords [activeUrl + 4 * px];
                        sG = parentKeywords [activeUrl + 4 * px + 1];
                        sB = parentKeywords [activeUrl + 4 * px + 2];
                        sA = parentKeywords [activeUrl + 4 * px + 3];

                        if (childColor [firstAddress + px] < 255)
                        {
                            sA = (byte) ((childColor [firstAddress + px]* sA + 255) >> 8);
                        }

                        if (sA != 0)
                        {
                            sPr = (byte) ((sR* sA + 255) >> 8);
                            sPg = (byte) ((sG* sA + 255) >> 8);
                            sPb = (byte) ((sB* sA + 255) >> 8);
                            dR = variableID [categoryHeader + 4 * px];
                            dG = variableID [categoryHeader + 4 * px + 1];
                            dB = variableID [categoryHeader + 4 * px + 2];
                            dA = variableID [categoryHeader + 4 * px + 3];

                            // An empty destination pixel is overwritten with the source channels
                            // as read, with no premultiply.
                            if (dA != 0)
                            {
                                dPr = (byte) ((dR* dA + 255) >> 8);
                                dPg = (byte) ((dG* dA + 255) >> 8);
                                dPb = (byte) ((dB* dA + 255) >> 8);

                                byte invSA = (byte) (255 - sA);
                                byte invDA = (byte) (255 - dA);

                                dR = (byte) ((sPr* dPr + sPr* invDA + dPr* invSA + 255) >> 8);
                                dG = (byte) ((sPg* dPg + sPg* invDA + dPg* invSA + 255) >> 8);
                                dB = (byte) ((sPb* dPb + sPb* invDA + dPb* invSA + 255) >> 8);
                                dA = (byte) (sA + dA - ((sA* dA + 255) >> 8));
                            }
                            else
                            {
                                // Source over
                                dR = sR;
                                dG = sG;
                                dB = sB;
                                dA = sA;
                            }

                            // All four bytes are rewritten, including alpha, which holds the union
                            // of the two coverages.
                            variableID [categoryHeader + 4 * px] = dR;
                            variableID [categoryHeader + 4 * px + 1] = dG;
                            variableID [categoryHeader + 4 * px + 2] = dB;
                            variableID [categoryHeader + 4 * px + 3] = dA;
                        }
                    }
                }//end for
            }
        }

        /// <summary>
        /// Single-colour form of the four-byte multiply. Red, green and blue of parentKeywords are
        /// split out once before the loop. The alpha from its top byte is taken again on each pixel
        /// before coverage scaling.
        /// </summary>
        internal
        override
        void
UpdateView (byte[] variableID, int categoryHeader, int urlID, int parentKeywords, byte[] activeUrl, int childColor)
        {
            byte dA, dR, dG, dB;
            byte dPr, dPg, dPb, sA;

            /* precalculate intermediate values for source color */
            byte sR = (byte) ((parentKeywords >> 16) & 0xff);
            byte sG = (byte) ((parentKeywords >> 8) & 0xff);
            byte sB = (byte) ((parentKeywords) & 0xff);

            {
                byte sPr, sPg, sPb;

                for (int px = 0; px < urlID; px++)
                {
                    if (activeUrl [childColor + px] != 0)
                    {
                        // Reset on every pixel because the previous pixel's coverage scaling
                        // replaced sA.
                        sA = (byte) ((parentKeywords >> 24) & 0xff);
                        if (activeUrl [childColor + px] < 255)
                        {
                            sA = (byte) ((activeUrl [childColor + px]* sA + 255) >> 8);
                        }

                        if (sA != 0)
                        {
                            sPr = (byte) ((sR* sA + 255) >> 8);
                            sPg = (byte) ((sG* sA + 255) >> 8);
                            sPb = (byte) ((sB* sA + 255) >> 8);
                            dR = variableID [categoryHeader + 4 * px];
                            dG = variableID [categoryHeader + 4 * px + 1];
                            dB = variableID [categoryHeader + 4 * px + 2];
                            dA = variableID [categoryHeader + 4 * px + 3];

                            if (dA != 0)
                            {
                                dPr = (byte) ((dR* dA + 255) >> 8);
                                dPg = (byte) ((dG* dA + 255) >> 8);
                                dPb = (byte) ((dB* dA + 255) >> 8);

                                byte invSA = (byte) (255 - sA);
                                byte invDA = (byte) (255 - dA);

                                dR = (byte) ((sPr* dPr + sPr* invDA + dPr* invSA + 255) >> 8);
                                dG = (byte) ((sPg* dPg + sPg* invDA + dPg* invSA + 255) >> 8);
                                dB = (byte) ((sPb* dPb + sPb* invDA + dPb* invSA + 255) >> 8);
                                dA = (byte) (sA + dA - ((sA* dA + 255) >> 8));
                            }
                            else
                            {
                                // Source over
                                dR = sR;
                                dG = sG;
                                dB = sB;
                                dA = sA;
                            }

                            variableID [categoryHeader + 4 * px] = dR;
                            variableID [categoryHeader + 4 * px + 1] = dG;
                            variableID [categoryHeader + 4 * px + 2] = dB;
                            variableID [categoryHeader + 4 * px + 3] = dA;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Multiplies four-byte R,G,B,A source pixels into a three-byte R,G,B destination that has
        /// no alpha channel. Pixel px sits at categoryHeader + 3*px in variableID and at activeUrl
        /// + 4*px in parentKeywords. Coverage comes from childColor at firstAddress.
        /// </summary>
        internal
        override
        void
TestCommand (byte[] variableID, int categoryHeader, int urlID, byte[] parentKeywords, int activeUrl, byte[] childColor, int firstAddress)
        {
            // With dA fixed at 255, invDA is 0, so the sPr*invDA term drops out. Each channel
            // becomes (sPr*d + d*(255-sA))/255. For a destination of 100 and an opaque source red
            // of 200: (20000+255)>>8 = 79.
            byte dA = 255;				// alpha

            {
                byte dR, dG, dB;
                byte dPr, dPg, dPb;
                byte sA;
                byte sR, sG, sB;
                byte sPr, sPg, sPb;

                for (int px = 0; px < urlID; px++)
                {
                    if (childColor [firstAddress + px] != 0)
                    {

                        sR = parentKeywords [activeUrl + 4 * px];
                        sG = parentKeywords [activeUrl + 4 * px + 1];
                        sB = parentKeywords [activeUrl + 4 * px + 2];
                        sA = parentKeywords [activeUrl + 4 * px + 3];

                        if (childColor [firstAddress + px] < 255)
                        {
                            sA = (byte) ((childColor [firstAddress + px]* sA + 255) >> 8);
                        }

                        if (sA != 0)
                        {

                            sPr = (byte) ((sR* sA + 255) >> 8);
                            sPg = (byte) ((sG* sA + 255) >> 8);
                            sPb = (byte) ((sB* sA + 255) >> 8);
                            dR = variableID [categoryHeader + 3 * px];
                            dG = variableID [categoryHeader + 3 * px + 1];
                            dB = variableID [categoryHeader + 3 * px + 2];
                            // An opaque channel premultiplied by 255 comes back unchanged, since
                            // (100*255+255)>>8 = 100. The channels are therefore copied rather
                            // than scaled.
                            dPr = dR;
                            dPg = dG;
                            dPb = dB;

                            byte invSA = (byte) (255 - sA);
                            byte invDA = (byte) (255 - dA);

                            dR = (byte) ((sPr* dPr + sPr* invDA + dPr* invSA + 255) >> 8);
                            dG = (byte) ((sPg* dPg + sPg* invDA + dPg* invSA + 255) >> 8);
                            dB = (byte) ((sPb* dPb + sPb* invDA + dPb* invSA + 255) >> 8);

                            // Only the three colour bytes are written back, because this layout
                            // has no alpha.
                            variableID [categoryHeader + 3 * px] = dR;
                            variableID [categoryHeader + 3 * px + 1] = dG;
                            variableID [categoryHeader + 3 * px + 2] = dB;

                        }

                    }
                }

            }
        }

        /// <summary>
        /// Single-colour form of the three-byte multiply. The colour comes from parentKeywords and
        /// coverage from activeUrl starting at childColor. The colour channels are split out once,
        /// and the alpha is taken from the top byte on each pixel.
        /// </summary>
        internal
        override
        void
TestCommand (byte[] variableID, int categoryHeader, int urlID, int parentKeywords, byte[] activeUrl, int childColor)
        {
            byte dA = 255;				// alpha
            byte dR, dG, dB;
            byte dPr, dPg, dPb;
            byte sA;
            /* precalculate intermediate values for source color */
            byte sR = (byte) ((parentKeywords >> 16) & 0xff);
            byte sG = (byte) ((parentKeywords >> 8) & 0xff);
            byte sB = (byte) ((parentKeywords) & 0xff);

            {
                byte sPr, sPg, sPb;

                for (int px = 0; px < urlID; px++)
                {
                    if (activeUrl [childColor + px] != 0)
                    {

                        // Reset on every pixel, since coverage scaling overwrites sA.
                        sA = (byte) ((parentKeywords >> 24) & 0xff);
                        if (activeUrl [childColor + px] < 255)
                        {
                            sA = (byte) ((activeUrl [childColor + px]* sA + 255) >> 8);
                        }

                        if (sA != 0)
                        {
                            sPr = (byte) ((sR* sA + 255) >> 8);
                            sPg = (byte) ((sG* sA + 255) >> 8);
                            sPb = (byte) ((sB* sA + 255) >> 8);
                            dR = variableID [categoryHeader + 3 * px];
                            dG = variableID [categoryHeader + 3 * px + 1];
                            dB = variableID [categoryHeader + 3 * px + 2];
                            dPr = dR;
                            dPg = dG;
                            dPb = dB;

                            byte invSA = (byte) (255 - sA);
                            byte invDA = (byte) (255 - dA);

                            dR = (byte) ((sPr* dPr + sPr* invDA + dPr* invSA + 255) >> 8);
                            dG = (byte) ((sPg* dPg + sPg* invDA + dPg* invSA + 255) >> 8);
                            dB = (byte) ((sPb* dPb + sPb* invDA + dPb* invSA + 255) >> 8);

                            variableID [categoryHeader + 3 * px] = dR;
                            variableID [categoryHeader + 3 * px + 1] = dG;
                            variableID [categoryHeader + 3 * px + 2] = dB;
                        }

                    }
                }


            }
        }


        /// <summary>
        /// Multiplies two-byte grey-and-alpha source pixels (grey first, at activeUrl + 2*px) into
        /// a one-byte grey destination at categoryHeader + px that has no alpha. With dA fixed at
        /// 255 the result is (sP*d + d*(255-sA))/255. An opaque white source keeps d (sP 255 and d
        /// 100 give 25755&gt;&gt;8 = 100), and opaque black gives 0.
        /// </summary>
        internal
        override
        void
ExtractTreeNode (byte[] variableID, int categoryHeader, int urlID, byte[] parentKeywords, int activeUrl, byte[] childColor, int firstAddress)
        {
            byte dA = 255;				// alpha

            {
                byte dGray, dP, sA, sGray, sP;

                for (int px = 0; px < urlID; px++)
                {
                    if (childColor [firstAddress + px] != 0)
                    {

                        sGray = parentKeywords [activeUrl + 2 * px];
                        sA = parentKeywords [activeUrl + 2 * px + 1];

                        if (childColor [firstAddress + px] < 255)
                        {
                            sA = (byte) ((childColor [firstAddress + px]* sA + 255) >> 8);
                        }

                        if (sA!=0)
                        {
                            sP = (byte) ((sGray* sA + 255) >> 8);
                            // The destination grey is used as its own premultiplied value, since
                            // its alpha is taken as 255.
                            dGray = variableID [categoryHeader + px];
                            dP = dGray;

                            byte invSA = (byte) (255 - sA);
                            byte invDA = (byte) (255 - dA);

                            dGray = (byte) ((sP* dP + sP* invDA + dP* invSA + 255) >> 8);

                            variableID [categoryHeader + px] = dGray;

                        }

                    }
                }

            }
        }

        /// <summary>
        /// Single-colour grey multiply. parentKeywords holds grey in bits 0 to 7 and alpha in bits
        /// 8 to 15. The grey is taken once before the loop, and the alpha is rebuilt on each pixel
        /// before coverage scaling.
        /// </summary>
        internal
        override
        void
ExtractTreeNode (byte[] variableID, int categoryHeader, int urlID, int parentKeywords, byte[] activeUrl, int childColor)
        {
            byte dA = 255;				// alpha
            byte dGray, dP, sA;
            /* precalculate intermediate values for source color */
            byte sGray = (byte) ((parentKeywords) & 0xff);

            {
                byte sP;

                for (int px = 0; px < urlID; px++)
                {
                    if (activeUrl [childColor + px] != 0)
                    {
                        sA = (byte) ((parentKeywords >> 8) & 0xff);
                        if (activeUrl [childColor + px] < 255)
                        {
                            sA = (byte) ((activeUrl [childColor + px]* sA + 255) >> 8);
                        }

                        // sA is a byte, so this test only catches 0. Such pixels are skipped
                        // without touching the destination.
                        if (sA <= 0)
                            continue;

                        sP = (byte) ((sGray* sA + 255) >> 8);
                        dGray = variableID [categoryHeader + px];
                        dP = dGray;

                        byte invSA = (byte) (255 - sA);
                        byte invDA = (byte) (255 - dA);

                        dGray = ((byte) ((sP* dP + sP* invDA + dP* invSA + 255) >> 8));
                        variableID [categoryHeader + px] = dGray;

                    }
                }
            }
        }

        /// <summary>
        /// Multiplies two-byte grey-and-alpha source pixels into a two-byte grey-and-alpha
        /// destination, both at offset + 2*px, and updates the destination alpha too. There is no
        /// separate branch for an empty destination. With dA 0, dP is 0 and invDA is 255, so the
        /// grey becomes (sP*255 + 255)&gt;&gt;8, which equals sP: for example, 100 gives
        /// 25755&gt;&gt;8 = 100.
        /// </summary>
        internal
        override
        void
RemoveXmlFile (byte[] variableID, int categoryHeader, int urlID, byte[] parentKeywords, int activeUrl, byte[] childColor, int firstAddress)
        {

            {
                byte dGray, dA, dP, sA, sGray, sP;

                for (int px = 0; px < urlID; px++)
                {
                    if (childColor [firstAddress + px] != 0)
                    {
                        sGray = parentKeywords [activeUrl + 2 * px];
                        sA = parentKeywords [activeUrl + 2 * px + 1];

                        if (childColor [firstAddress + px] < 255)
                        {
                            sA = (byte) ((childColor [firstAddress + px]* sA + 255) >> 8);
                        }

                        // Zero alpha after coverage leaves the destination pair unchanged.
                        if (sA > 0)
                        {
                            sP = (byte) ((sGray* sA + 255) >> 8);
                            dGray = variableID [categoryHeader + 2 * px];
                            dA = variableID [categoryHeader + 2 * px + 1];
                            // The destination grey is premultiplied by dA, as in the RGB
                            // overloads.
                            dP = (byte) ((dGray* dA + 255) >> 8);

                            byte invSA = (byte) (255 - sA);
                            byte invDA = (byte) (255 - dA);

                            dGray = ((byte) ((sP* dP + sP* invDA + dP* invSA + 255) >> 8));
                            // Same coverage union as the colour overloads; 255 over any
                            // destination alpha gives 255.
                            dA = (byte) (sA + dA - ((sA* dA + 255) >> 8));
                            variableID [categoryHeader + 2 * px] = dGray;
                            variableID [categoryHeader + 2 * px + 1] = dA;
                        }

                    }
                }

            }
        }

        /// <summary>
        /// Single-colour form of the grey-and-alpha multiply. The grey comes from the low byte of
        /// parentKeywords and the alpha from bits 8 to 15. Coverage comes from activeUrl starting
        /// at childColor, and the alpha is rebuilt on each pixel.
        /// </summary>
        internal
        override
        void
RemoveXmlFile (byte[] variableID, int categoryHeader, int urlID, int parentKeywords, byte[] activeUrl, int childColor)
        {
            byte dGray, dA, dP, sA;
            /* precalculate intermediate values for source color */
            byte sGray = (byte) ((parentKeywords) & 0xff);

            {
                byte sP;

                for (int px = 0; px < urlID; px++)
                {
                    if (activeUrl [childColor + px] != 0)
                    {
                        sA = (byte) ((parentKeywords >> 8) & 0xff);
                        if (activeUrl [childColor + px] < 255)
                        {
                            sA = (byte) ((activeUrl [childColor + px]* sA + 255) >> 8);
                        }

                        if (sA > 0)
                        {
                            sP = (byte) ((sGray* sA + 255) >> 8);
                            dGray = variableID [categoryHeader + 2 * px];
                            dA = variableID [categoryHeader + 2 * px + 1];
                            dP = (byte) ((dGray* dA + 255) >> 8);

                            byte invSA = (byte) (255 - sA);
                            byte invDA = (byte) (255 - dA);

                            dGray = ((byte) ((sP* dP + sP* invDA + dP* invSA + 255) >> 8));
                            dA = (byte) (sA + dA - ((sA* dA + 255) >> 8));
                            variableID [categoryHeader + 2 * px] = dGray;
                            variableID [categoryHeader + 2 * px + 1] = dA;
                        }

                    }
                }

            }
        }
}

} // namespace
