/*
 * Blends source pixels into a destination buffer in place with the screen formula, s + d - s*d, on
 * premultiplied 8-bit channels. It uses the same overloads and pixel layouts as the multiply
 * blender in AddinType.cs. Each override walks urlID pixels and skips a pixel whose coverage byte
 * is 0. When coverage is below 255, it scales every source channel by that byte, not just alpha.
 * Source and destination colours are then premultiplied by their alphas before screening. A
 * transparent destination needs no branch, because its premultiplied terms are 0 and the
 * premultiplied source passes through. Results are written only when the scaled source alpha is
 * nonzero, and no fields are read.
 */
namespace MivaFen.Render.Xamarin.Mac
{

/// <summary>
/// Screen-mode implementation of the QueueQueue overrides, with only a parameterless constructor.
/// As in AddinType, activeUrl and childColor swap roles between the per-pixel and single-colour
/// overloads.
/// </summary>
internal class
ServerProvider : QueueQueue
{
        public
ServerProvider ()
        {
        }

        /// <summary>
        /// Screens urlID packed-int source pixels from parentKeywords at activeUrl into packed-int
        /// pixels of variableID at categoryHeader, using coverage bytes from childColor at
        /// firstAddress. Alpha is in the top byte, followed by red, green and blue.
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
                    if (childColor [firstAddress + px] != 0)
                    {
                        sA = (byte) ((parentKeywords [activeUrl+px] >> 24) & 0xff);
                        sR = (byte) ((parentKeywords [activeUrl+px] >> 16) & 0xff);
                        sG = (byte) ((parentKeywords [activeUrl+px] >> 8) & 0xff);
                        sB = (byte) ((parentKeywords [activeUrl+px]) & 0xff);

                        // Partial coverage scales colour and alpha alike, e.g. coverage 128 on red
                        // 200 gives (25600+255)>>8 = 100. That colour is then multiplied again by
                        // the scaled alpha below.
                        if (childColor [firstAddress + px] < 255)
                        {
                            sR = (byte) ((childColor [firstAddress + px]* sR + 255) >> 8);
                            sG = (byte) ((childColor [firstAddress + px]* sG + 255) >> 8);
                            sB = (byte) ((childColor [firstAddress + px]* sB + 255) >> 8);
                            sA = (byte) ((childColor [firstAddress + px]* sA + 255) >> 8);
                        }

                        if (sA!=0)
                        {
                            sPr = (byte) ((sR* sA + 255) >> 8);
                            sPg = (byte) ((sG* sA + 255) >> 8);
                            sPb = (byte) ((sB* sA + 255) >> 8);
                            dA = (byte) ((variableID [categoryHeader+px] >> 24)& 0xff);
                            dR = (byte) ((variableID [categoryHeader+px] >> 16)& 0xff);
                            dG = (byte) ((variableID [categoryHeader+px] >> 8)& 0xff);
                            dB = (byte) ((variableID [categoryHeader+px])& 0xff);

                            // No branch on dA. A transparent destination premultiplies to 0, so
                            // the screen step returns the premultiplied source: s + 0 -
                            // ((0+255)>>8) = s.
                            dPr = (byte) ((dR* dA + 255) >> 8);
                            dPg = (byte) ((dG* dA + 255) >> 8);
                            dPb = (byte) ((dB* dA + 255) >> 8);

                            // Screen never darkens the destination. Premultiplied 200 and 100 give
                            // 300 - ((20000+255)>>8 = 79) = 221.
                            dR = (byte) (sPr + dPr - ((sPr* dPr + 255) >> 8));
                            dG = (byte) (sPg + dPg - ((sPg* dPg + 255) >> 8));
                            dB = (byte) (sPb + dPb - ((sPb* dPb + 255) >> 8));
                            // Union of coverages, e.g. 128 and 128 give 256 - 64 = 192.
                            dA = (byte) (sA + dA - ((sA* dA + 255) >> 8));

                            // Alpha of 128 or more lands in the sign bit, which only makes the
                            // packed int negative with the same bits.
                            variableID [categoryHeader+px] = (dA << 24) + (dR << 16) + (dG << 8) + dB;
                        }

                    }
                }//for

            }
        }

        /// <summary>
        /// Screens one packed colour, parentKeywords, into packed-int pixels of variableID, with
        /// coverage from activeUrl at childColor. All four source channels are unpacked inside the
        /// loop, because coverage scaling overwrites them on every pixel.
        /// </summary>
        internal
        override
        void
UpdateView (int[] variableID, int categoryHeader, int urlID, int parentKeywords, byte[] activeUrl, int childColor)
        {

            {
                byte dA,dR,dG,dB;
                byte dPr,dPg,dPb,sA;
                byte sR,sG,sB;
                byte sPr,sPg,sPb;

                for (int px = 0; px < urlID; px++)
                {
                    if (activeUrl [childColor + px] != 0)
                    {
                        sA = (byte) ((parentKeywords >> 24) & 0xff);
                        sR = (byte) ((parentKeywords >> 16) & 0xff);
                        sG = (byte) ((parentKeywords >> 8) & 0xff);
                        sB = (byte) ((parentKeywords) & 0xff);

                        if (activeUrl [childColor + px] < 255)
                        {
                            sR = (byte) ((activeUrl [childColor + px]* sR + 255) >> 8);
                            sG = (byte) ((activeUrl [childColor + px]* sG + 255) >> 8);
                            sB = (byte) ((activeUrl [childColor + px]* sB + 255) >> 8);
                            sA = (byte) ((activeUrl [childColor + px]* sA + 255) >> 8);
                        }

                        if (sA!=0)
                        {
                            sPr = (byte) ((sR* sA + 255) >> 8);
                            sPg = (byte) ((sG* sA + 255) >> 8);
                            sPb = (byte) ((sB* sA + 255) >> 8);
                            dA = (byte) ((variableID [categoryHeader+px] >> 24) & 0xff);
                            dR = (byte) ((variableID [categoryHeader+px] >> 16) & 0xff);
                            dG = (byte) ((variableID [categoryHeader+px] >> 8) & 0xff);
                            dB = (byte) ((variableID [categoryHeader+px]) & 0xff);

                            dPr = (byte) ((dR* dA + 255) >> 8);
                            dPg = (byte) ((dG* dA + 255) >> 8);
                            dPb = (byte) ((dB* dA + 255) >> 8);

                            dR = (byte) (sPr + dPr - ((sPr* dPr + 255) >> 8));
                            dG = (byte) (sPg + dPg - ((sPg* dPg + 255) >> 8));
                            dB = (byte) (sPb + dPb - ((sPb* dPb + 255) >> 8));
                            dA = (byte) (sA + dA - ((sA* dA + 255) >> 8));

                            variableID [categoryHeader+px] = (dA << 24) + (dR << 16) + (dG << 8) + dB;
                        }

                    }
                }

            }

        }

        /// <summary>
        /// Byte-buffer screen with four bytes per pixel in R, G, B, A order in both buffers, so
        /// pixel px begins at offset + 4*px. The destination alpha byte is rewritten with the union
        /// of coverages.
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
                            sR = (byte) ((childColor [firstAddress + px]* sR + 255) >> 8);
                            sG = (byte) ((childColor [firstAddress + px]* sG + 255) >> 8);
                            sB = (byte) ((childColor [firstAddress + px]* sB + 255) >> 8);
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

                            dPr = (byte) ((dR* dA + 255) >> 8);
                            dPg = (byte) ((dG* dA + 255) >> 8);
                            dPb = (byte) ((dB* dA + 255) >> 8);

                            dR = (byte) (sPr + dPr - ((sPr* dPr + 255) >> 8));
                            dG = (byte) (sPg + dPg - ((sPg* dPg + 255) >> 8));
                            dB = (byte) (sPb + dPb - ((sPb* dPb + 255) >> 8));
                            dA = (byte) (sA + dA - ((sA* dA + 255) >> 8));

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
        /// Single-colour four-byte screen. The packed colour is split into channels again on each
        /// pixel, since partial coverage changes them.
        /// </summary>
        internal
        override
        void
UpdateView (byte[] variableID, int categoryHeader, int urlID, int parentKeywords, byte[] activeUrl, int childColor)
        {

            {
                byte dA, dR, dG, dB;
                byte dPr, dPg, dPb, sA;
                byte sR, sG, sB;
                byte sPr, sPg, sPb;

                for (int px = 0; px < urlID; px++)
                {
                    if (activeUrl [childColor + px] != 0)
                    {
                        sA = (byte) ((parentKeywords >> 24) & 0xff);
                        sR = (byte) ((parentKeywords >> 16) & 0xff);
                        sG = (byte) ((parentKeywords >> 8) & 0xff);
                        sB = (byte) ((parentKeywords) & 0xff);

                        if (activeUrl [childColor + px] < 255)
                        {
                            sR = (byte) ((activeUrl [childColor + px]* sR + 255) >> 8);
                            sG = (byte) ((activeUrl [childColor + px]* sG + 255) >> 8);
                            sB = (byte) ((activeUrl [childColor + px]* sB + 255) >> 8);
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

                            dPr = (byte) ((dR* dA + 255) >> 8);
                            dPg = (byte) ((dG* dA + 255) >> 8);
                            dPb = (byte) ((dB* dA + 255) >> 8);

                            dR = (byte) (sPr + dPr - ((sPr* dPr + 255) >> 8));
                            dG = (byte) (sPg + dPg - ((sPg* dPg + 255) >> 8));
                            dB = (byte) (sPb + dPb - ((sPb* dPb + 255) >> 8));
                            dA = (byte) (sA + dA - ((sA* dA + 255) >> 8));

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
        /// Screens four-byte R,G,B,A source pixels into a three-byte R,G,B destination at
        /// categoryHeader + 3*px that has no alpha. Coverage comes from childColor at firstAddress.
        /// </summary>
        internal
        override
        void
TestCommand (byte[] variableID, int categoryHeader, int urlID, byte[] parentKeywords, int activeUrl, byte[] childColor, int firstAddress)
        {
            // Treats the destination as opaque. Premultiplying by 255 then returns the stored
            // channel, e.g. (100*255+255)>>8 = 100.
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
                            sR = (byte) ((childColor [firstAddress + px]* sR + 255) >> 8);
                            sG = (byte) ((childColor [firstAddress + px]* sG + 255) >> 8);
                            sB = (byte) ((childColor [firstAddress + px]* sB + 255) >> 8);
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
                            dPr = (byte) ((dR* dA + 255) >> 8);
                            dPg = (byte) ((dG* dA + 255) >> 8);
                            dPb = (byte) ((dB* dA + 255) >> 8);

                            dR = (byte) (sPr + dPr - ((sPr* dPr + 255) >> 8));
                            dG = (byte) (sPg + dPg - ((sPg* dPg + 255) >> 8));
                            dB = (byte) (sPb + dPb - ((sPb* dPb + 255) >> 8));

                            // Only colour is written, because this layout stores no alpha.
                            variableID [categoryHeader + 3 * px] = dR;
                            variableID [categoryHeader + 3 * px + 1] = dG;
                            variableID [categoryHeader + 3 * px + 2] = dB;

                        }

                    }
                }

            }
        }

        /// <summary>
        /// Single-colour form of the three-byte screen. parentKeywords is unpacked and
        /// coverage-scaled on each pixel, and coverage comes from activeUrl at childColor.
        /// </summary>
        internal
        override
        void
TestCommand (byte[] variableID, int categoryHeader, int urlID, int parentKeywords, byte[] activeUrl, int childColor)
        {
            byte dA = 255;				// alpha

            {
                byte dR, dG, dB;
                byte dPr, dPg, dPb;
                byte sA;
                byte sR, sG, sB;
                byte sPr, sPg, sPb;

                for (int px = 0; px < urlID; px++)
                {
                    if (activeUrl [childColor + px] != 0)
                    {

                        sA = (byte) ((parentKeywords >> 24) & 0xff);
                        sR = (byte) ((parentKeywords >> 16) & 0xff);
                        sG = (byte) ((parentKeywords >> 8) & 0xff);
                        sB = (byte) ((parentKeywords) & 0xff);

                        if (activeUrl [childColor + px] < 255)
                        {
                            sR = (byte) ((activeUrl [childColor + px]* sR + 255) >> 8);
                            sG = (byte) ((activeUrl [childColor + px]* sG + 255) >> 8);
                            sB = (byte) ((activeUrl [childColor + px]* sB + 255) >> 8);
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
                            dPr = (byte) ((dR* dA + 255) >> 8);
                            dPg = (byte) ((dG* dA + 255) >> 8);
                            dPb = (byte) ((dB* dA + 255) >> 8);

                            dR = (byte) (sPr + dPr - ((sPr* dPr + 255) >> 8));
                            dG = (byte) (sPg + dPg - ((sPg* dPg + 255) >> 8));
                            dB = (byte) (sPb + dPb - ((sPb* dPb + 255) >> 8));

                            variableID [categoryHeader + 3 * px] = dR;
                            variableID [categoryHeader + 3 * px + 1] = dG;
                            variableID [categoryHeader + 3 * px + 2] = dB;
                        }

                    }
                }


            }
        }

        /// <summary>
        /// Screens two-byte grey-and-alpha source pixels (grey first) into a one-byte grey
        /// destination at categoryHeader + px that has no alpha, scaling grey and alpha alike by
        /// coverage. Opaque black leaves the destination as it is (0 + d - 0 = d). Opaque white
        /// gives 255: sP 255 and d 100 yield 355 - 100.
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
                            sGray = (byte) ((childColor [firstAddress + px]* sGray + 255) >> 8);
                            sA = (byte) ((childColor [firstAddress + px]* sA + 255) >> 8);
                        }

                        if (sA != 0)
                        {
                            sP = (byte) ((sGray* sA + 255) >> 8);
                            dGray = variableID [categoryHeader + px];
                            dP = (byte) ((dGray* dA + 255) >> 8);
                            dGray = (byte) (sP + dP - ((sP* dP + 255) >> 8));
                            variableID [categoryHeader + px] = dGray;
                        }

                    }
                }

            }
        }

        /// <summary>
        /// Single-colour grey screen. The grey is bits 0 to 7 and the alpha is bits 8 to 15 of
        /// parentKeywords, and both are read again on each pixel because coverage scales them.
        /// </summary>
        internal
        override
        void
ExtractTreeNode (byte[] variableID, int categoryHeader, int urlID, int parentKeywords, byte[] activeUrl, int childColor)
        {
            byte dA = 255;				// alpha

            {
                byte dGray, dP, sA, sGray, sP;

                for (int px = 0; px < urlID; px++)
                {
                    if (activeUrl [childColor + px] != 0)
                    {
                        sA = (byte) ((parentKeywords >> 8) & 0xff);
                        sGray = (byte) ((parentKeywords) & 0xff);

                        if (activeUrl [childColor + px] < 255)
                        {
                            sGray = (byte) ((activeUrl [childColor + px]* sGray + 255) >> 8);
                            sA = (byte) ((activeUrl [childColor + px]* sA + 255) >> 8);
                        }

                        // sA is a byte, so this skips only a zero alpha and leaves the destination
                        // untouched.
                        if (sA <= 0)
                            continue;

                        sP = (byte) ((sGray* sA + 255) >> 8);
                        dGray = variableID [categoryHeader + px];
                        dP = (byte) ((dGray* dA + 255) >> 8);
                        dGray = (byte) (sP + dP - ((sP* dP + 255) >> 8));
                        variableID [categoryHeader + px] = dGray;

                    }
                }
            }
        }
}
} // namespace
