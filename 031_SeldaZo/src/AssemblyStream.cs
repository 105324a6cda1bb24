/*
 * Composites a source onto a destination pixel span with a lighten blend, then writes the result
 * back over the destination in place. Each channel keeps the larger of the two premultiplied
 * contributions, plus the parts each side leaves uncovered, and alpha combines as a union. Every
 * method walks handlerToken pixels and reads a per-pixel coverage byte from a mask array at its
 * own offset. It skips pixels whose coverage or scaled source alpha is zero, and scales source
 * alpha by partial coverage. The overloads differ in pixel layout: packed Int32 ARGB, four-byte
 * R,G,B,A, three-byte R,G,B over an opaque destination, one-byte gray over an opaque destination,
 * and two-byte gray plus alpha, each with a source-array form and a single packed-colour form.
 */
using System;

namespace SeldaZo
{
    /// <summary>
    /// Holds no fields; each override reads only its arguments, so calls do not affect one another.
    /// </summary>
    class AssemblyStream : DomainTable
    {
        public AssemblyStream()
        {
        }

        /// <summary>
        /// Per-pixel form for packed ARGB. activeCancel from optionsHandle is the destination,
        /// dataCount from managerDisposed the source, and currentGenerator from rootKeywords the
        /// coverage mask, all read at index i for i below handlerToken. Each array must hold that
        /// many entries past its offset. Both sides are treated as straight colour: premultiplied
        /// on read, blended, then divided back out.
        /// </summary>
        internal override void EditStore(Int32[] activeCancel, Int32 optionsHandle, Int32 handlerToken, Int32[] dataCount, Int32 managerDisposed, Byte[] currentGenerator, Int32 rootKeywords)
        {
            Byte bgA, bgR, bgG, bgB, fgR, fgG, fgB, A, R, G, B, rR, rG, rB;

            for (Int32 i = 0; i < handlerToken; i++)
            {
                // Zero coverage leaves the destination pixel untouched.
                if (currentGenerator[rootKeywords + i] == 0)
                    continue;

                // The shift binds before the mask, and the mask drops the sign bits an arithmetic
                // shift copies down when alpha is 128 or more.
                A = (Byte)(dataCount[managerDisposed + i] >> 24 & 0xFF);
                R = (Byte)(dataCount[managerDisposed + i] >> 16 & 0xFF);
                G = (Byte)(dataCount[managerDisposed + i] >> 8 & 0xFF);
                B = (Byte)(dataCount[managerDisposed + i] & 0x000000FF);

                // Coverage 255 keeps alpha as is; smaller coverage scales it with (a*c+255)>>8, an
                // approximate divide by 255. Example: alpha 200, coverage 128 gives (25600+255)>>8
                // = 100.
                if (currentGenerator[rootKeywords + i] < 255)
                    A = (Byte)((A * currentGenerator[rootKeywords + i] + 0xFF) >> 8);

                // A source that is fully transparent after scaling cannot change the pixel.
                // Skipping it also keeps the later divide by the blended alpha away from zero.
                if (A == 0)
                    continue;

                // Premultiply the source channels in the same 255 scale; for example red 200 at
                // alpha 128 becomes (25600+255)>>8 = 100.
                rR = (Byte)((R * A + 0xFF) >> 8);
                rG = (Byte)((G * A + 0xFF) >> 8);
                rB = (Byte)((B * A + 0xFF) >> 8);

                // Masking with the unsigned literal widens the expression to long, so shifting the
                // top byte down yields 0 to 255 even when its high bit makes the Int32 negative.
                bgA = (Byte)((activeCancel[optionsHandle + i] & 0xFF000000) >> 24);
                bgR = (Byte)((activeCancel[optionsHandle + i] & 0x00FF0000) >> 16);
                bgG = (Byte)((activeCancel[optionsHandle + i] & 0x0000FF00) >> 8);
                bgB = (Byte)((activeCancel[optionsHandle + i] & 0x000000FF));

                // Destination channels are premultiplied by their own alpha so both sides enter
                // the lighten formula in the same form.
                fgR = (Byte)((bgR * bgA + 0xFF) >> 8);
                fgG = (Byte)((bgG * bgA + 0xFF) >> 8);
                fgB = (Byte)((bgB * bgA + 0xFF) >> 8);

                // These are the complements of each alpha, the 1-ab and 1-as factors: the share of
                // the pixel each side leaves uncovered.
                Byte srcMultiplyDest = (Byte)(0xFF - bgA);
                Byte srcMultiplyCurrent = (Byte)(0xFF - A);

                // Premultiplied lighten: max(Cs*ab, Cb*as) + Cs*(1-ab) + Cb*(1-as), all in 255
                // scale. The sum is then shifted back by >> 8. The result is premultiplied and is
                // divided by the new alpha below to match the straight colour this buffer holds.
                R = (Byte)((Math.Max(rR * bgA, fgR * A) + rR * srcMultiplyDest + fgR * srcMultiplyCurrent + 0xFF) >> 8);
                G = (Byte)((Math.Max(rG * bgA, fgG * A) + rG * srcMultiplyDest + fgG * srcMultiplyCurrent + 0xFF) >> 8);
                B = (Byte)((Math.Max(rB * bgA, fgB * A) + rB * srcMultiplyDest + fgB * srcMultiplyCurrent + 0xFF) >> 8);
                // Union alpha a + b - a*b/255 never drops below the larger input, so with the
                // source alpha already nonzero the divisions below never see zero. Example: 128
                // over 128 gives 128+128-64 = 192, and any source over an opaque 255 stays 255.
                A = (Byte)(A + bgA - ((A * bgA + 0xFF) >> 8));
                // Undo the premultiplication, rounding by adding half the divisor: premultiplied
                // 100 at alpha 200 gives (25500+100)/200 = 128. The Min caps the quotient at 255
                // before the byte cast.
                R = (Byte)Math.Min(255, (R * 255 + A / 2) / A);
                G = (Byte)Math.Min(255, (G * 255 + A / 2) / A);
                B = (Byte)Math.Min(255, (B * 255 + A / 2) / A);

                // Repack in the same A,R,G,B bit order the pixels were read in; an alpha of 128 or
                // more sets the sign bit, which is just the top byte of the stored pattern.
                activeCancel[optionsHandle + i] = (A << 24) + (R << 16) + (G << 8) + B;
            }
        }

        /// <summary>
        /// Solid-colour form of the packed ARGB blend. dataCount is one packed ARGB colour applied
        /// to every pixel, managerDisposed from currentGenerator is the coverage mask, and the
        /// blend steps match the per-pixel overload.
        /// </summary>
        internal override void EditStore(Int32[] activeCancel, Int32 optionsHandle, Int32 handlerToken, Int32 dataCount, Byte[] managerDisposed, Int32 currentGenerator)
        {
            Byte bgA, bgR, bgG, bgB, fgR, fgG, fgB, A, R, G, B, rR, rG, rB;

            // Colour channels do not vary per pixel, so they are unpacked once before the loop.
            Byte cR = (Byte)(dataCount >> 16 & 0xFF);
            Byte cG = (Byte)(dataCount >> 8 & 0xFF);
            Byte cB = (Byte)(dataCount & 0x000000FF);

            for (Int32 i = 0; i < handlerToken; i++)
            {
                if (managerDisposed[currentGenerator + i] == 0)
                    continue;

                // Alpha is re-read from the colour for each pixel because the coverage scaling
                // below overwrites A.
                A = (Byte)(dataCount >> 24 & 0xFF);

                if (managerDisposed[currentGenerator + i] < 255)
                    A = (Byte)((A * managerDisposed[currentGenerator + i] + 0xFF) >> 8);

                if (A == 0)
                    continue;

                // Premultiplying by the coverage-scaled alpha makes the colour's contribution
                // shrink with coverage.
                rR = (Byte)((cR * A + 0xFF) >> 8);
                rG = (Byte)((cG * A + 0xFF) >> 8);
                rB = (Byte)((cB * A + 0xFF) >> 8);

                bgA = (Byte)((activeCancel[optionsHandle + i] & 0xFF000000) >> 24);
                bgR = (Byte)((activeCancel[optionsHandle + i] & 0x00FF0000) >> 16);
                bgG = (Byte)((activeCancel[optionsHandle + i] & 0x0000FF00) >> 8);
                bgB = (Byte)((activeCancel[optionsHandle + i] & 0x000000FF));

                fgR = (Byte)((bgR * bgA + 0xFF) >> 8);
                fgG = (Byte)((bgG * bgA + 0xFF) >> 8);
                fgB = (Byte)((bgB * bgA + 0xFF) >> 8);

                Byte srcMultiplyDest = (Byte)(0xFF - bgA);
                Byte srcMultiplyCurrent = (Byte)(0xFF - A);

                R = (Byte)((Math.Max(rR * bgA, fgR * A) + rR * srcMultiplyDest + fgR * srcMultiplyCurrent + 0xFF) >> 8);
                G = (Byte)((Math.Max(rG * bgA, fgG * A) + rG * srcMultiplyDest + fgG * srcMultiplyCurrent + 0xFF) >> 8);
                B = (Byte)((Math.Max(rB * bgA, fgB * A) + rB * srcMultiplyDest + fgB * srcMultiplyCurrent + 0xFF) >> 8);
                // Alpha union as in the per-pixel form; the new alpha is at least the nonzero
                // source alpha, so the divisions below stay defined.
                A = (Byte)(A + bgA - ((A * bgA + 0xFF) >> 8));
                R = (Byte)Math.Min(255, (R * 255 + A / 2) / A);
                G = (Byte)Math.Min(255, (G * 255 + A / 2) / A);
                B = (Byte)Math.Min(255, (B * 255 + A / 2) / A);

                // Written back in the same packed layout it was read from.
                activeCancel[optionsHandle + i] = (A << 24) + (R << 16) + (G << 8) + B;
            }
        }

        /// <summary>
        /// Per-pixel form for four-byte pixels stored R,G,B,A. Pixel i spans bytes 4*i to 4*i+3
        /// past optionsHandle in the destination and past managerDisposed in the source, while the
        /// mask advances one byte per pixel from rootKeywords.
        /// </summary>
        internal override void EditStore(Byte[] activeCancel, Int32 optionsHandle, Int32 handlerToken, Byte[] dataCount, Int32 managerDisposed, Byte[] currentGenerator, Int32 rootKeywords)
        {
            Byte bgA, bgR, bgG, bgB, fgR, fgG, fgB, A, R, G, B, rR, rG, rB;

            for (Int32 i = 0; i < handlerToken; i++)
            {
                if (currentGenerator[rootKeywords + i] == 0)
                    continue;

                // Source bytes are in R,G,B,A order, so no unpacking or sign handling is needed.
                R = dataCount[managerDisposed + 4 * i];
                G = dataCount[managerDisposed + 4 * i + 1];
                B = dataCount[managerDisposed + 4 * i + 2];
                A = dataCount[managerDisposed + 4 * i + 3];

                if (currentGenerator[rootKeywords + i] < 255)
                    A = (Byte)((A * currentGenerator[rootKeywords + i] + 0xFF) >> 8);

                if (A == 0)
                    continue;

                rR = (Byte)((R * A + 0xFF) >> 8);
                rG = (Byte)((G * A + 0xFF) >> 8);
                rB = (Byte)((B * A + 0xFF) >> 8);

                // The destination is read in the same byte order and premultiplied below like the
                // source.
                bgR = activeCancel[optionsHandle + 4 * i];
                bgG = activeCancel[optionsHandle + 4 * i + 1];
                bgB = activeCancel[optionsHandle + 4 * i + 2];
                bgA = activeCancel[optionsHandle + 4 * i + 3];

                fgR = (Byte)((bgR * bgA + 0xFF) >> 8);
                fgG = (Byte)((bgG * bgA + 0xFF) >> 8);
                fgB = (Byte)((bgB * bgA + 0xFF) >> 8);

                Byte srcMultiplyDest = (Byte)(0xFF - bgA);
                Byte srcMultiplyCurrent = (Byte)(0xFF - A);

                R = (Byte)((Math.Max(rR * bgA, fgR * A) + rR * srcMultiplyDest + fgR * srcMultiplyCurrent + 0xFF) >> 8);
                G = (Byte)((Math.Max(rG * bgA, fgG * A) + rG * srcMultiplyDest + fgG * srcMultiplyCurrent + 0xFF) >> 8);
                B = (Byte)((Math.Max(rB * bgA, fgB * A) + rB * srcMultiplyDest + fgB * srcMultiplyCurrent + 0xFF) >> 8);
                // Union alpha never falls below the source alpha, so the divisions that follow
                // have a nonzero divisor.
                A = (Byte)(A + bgA - ((A * bgA + 0xFF) >> 8));

                // Back to straight colour, rounded and capped at 255, so the stored bytes keep the
                // form they were read in.
                R = (Byte)Math.Min(255, (R * 255 + A / 2) / A);
                G = (Byte)Math.Min(255, (G * 255 + A / 2) / A);
                B = (Byte)Math.Min(255, (B * 255 + A / 2) / A);

                // Alpha goes back into the fourth byte, after the three colour bytes.
                activeCancel[optionsHandle + 4 * i] = R;
                activeCancel[optionsHandle + 4 * i + 1] = G;
                activeCancel[optionsHandle + 4 * i + 2] = B;
                activeCancel[optionsHandle + 4 * i + 3] = A;
            }
        }

        /// <summary>
        /// Solid-colour form for four-byte R,G,B,A pixels. The packed colour supplies alpha in bits
        /// 24 to 31 and R, G, B below it, and the mask advances one byte per pixel from
        /// currentGenerator.
        /// </summary>
        internal override void EditStore(Byte[] activeCancel, Int32 optionsHandle, Int32 handlerToken, Int32 dataCount, Byte[] managerDisposed, Int32 currentGenerator)
        {
            Byte bgA, bgR, bgG, bgB, fgR, fgG, fgB, A, R, G, B, rR, rG, rB;

            // Channels are extracted once; only alpha changes per pixel with coverage.
            Byte cR = (Byte)(dataCount >> 16 & 0xFF);
            Byte cG = (Byte)(dataCount >> 8 & 0xFF);
            Byte cB = (Byte)(dataCount & 0x000000FF);

            for (int i = 0; i < handlerToken; i++)
            {
                if (managerDisposed[currentGenerator + i] == 0)
                    continue;

                // Read fresh for each pixel, since A is scaled in place by coverage.
                A = (Byte)(dataCount >> 24 & 0xFF);

                if (managerDisposed[currentGenerator + i] < 255)
                    A = (Byte)((A * managerDisposed[currentGenerator + i] + 0xFF) >> 8);

                if (A == 0)
                    continue;

                rR = (Byte)((cR * A + 0xFF) >> 8);
                rG = (Byte)((cG * A + 0xFF) >> 8);
                rB = (Byte)((cB * A + 0xFF) >> 8);

                bgR = activeCancel[optionsHandle + 4 * i];
                bgG = activeCancel[optionsHandle + 4 * i + 1];
                bgB = activeCancel[optionsHandle + 4 * i + 2];
                bgA = activeCancel[optionsHandle + 4 * i + 3];

                fgR = (Byte)((bgR * bgA + 0xFF) >> 8);
                fgG = (Byte)((bgG * bgA + 0xFF) >> 8);
                fgB = (Byte)((bgB * bgA + 0xFF) >> 8);

                Byte srcMultiplyDest = (Byte)(0xFF - bgA);
                Byte srcMultiplyCurrent = (Byte)(0xFF - A);

                R = (Byte)((Math.Max(rR * bgA, fgR * A) + rR * srcMultiplyDest + fgR * srcMultiplyCurrent + 0xFF) >> 8);
                G = (Byte)((Math.Max(rG * bgA, fgG * A) + rG * srcMultiplyDest + fgG * srcMultiplyCurrent + 0xFF) >> 8);
                B = (Byte)((Math.Max(rB * bgA, fgB * A) + rB * srcMultiplyDest + fgB * srcMultiplyCurrent + 0xFF) >> 8);
                // Union alpha, then a rounding divide back to straight colour, as in the per-pixel
                // byte form.
                A = (Byte)(A + bgA - ((A * bgA + 0xFF) >> 8));
                R = (Byte)Math.Min(255, (R * 255 + A / 2) / A);
                G = (Byte)Math.Min(255, (G * 255 + A / 2) / A);
                B = (Byte)Math.Min(255, (B * 255 + A / 2) / A);

                activeCancel[optionsHandle + 4 * i] = R;
                activeCancel[optionsHandle + 4 * i + 1] = G;
                activeCancel[optionsHandle + 4 * i + 2] = B;
                activeCancel[optionsHandle + 4 * i + 3] = A;
            }
        }

        /// <summary>
        /// Three-byte R,G,B destination with no alpha, treated as fully opaque through bgA = 0xFF.
        /// The source is four-byte R,G,B,A and the mask one byte per pixel, so the destination
        /// advances three bytes per pixel while the source advances four.
        /// </summary>
        internal override void DeleteBookmark(Byte[] activeCancel, Int32 optionsHandle, Int32 handlerToken, Byte[] dataCount, Int32 managerDisposed, Byte[] currentGenerator, Int32 rootKeywords)
        {
            // bgA is fixed at 0xFF rather than read, and nothing in the loop reassigns it.
            Byte bgA = 0xFF, bgR, bgG, bgB, fgR, fgG, fgB, A, R, G, B, rR, rG, rB;

            for (Int32 i = 0; i < handlerToken; i++)
            {
                if (currentGenerator[rootKeywords + i] == 0)
                    continue;

                R = dataCount[managerDisposed + 4 * i];
                G = dataCount[managerDisposed + 4 * i + 1];
                B = dataCount[managerDisposed + 4 * i + 2];
                A = dataCount[managerDisposed + 4 * i + 3];

                if (currentGenerator[rootKeywords + i] < 255)
                    A = (Byte)((A * currentGenerator[rootKeywords + i] + 0xFF) >> 8);

                if (A == 0)
                    continue;

                rR = (Byte)((R * A + 0xFF) >> 8);
                rG = (Byte)((G * A + 0xFF) >> 8);
                rB = (Byte)((B * A + 0xFF) >> 8);

                // Destination pixel i starts at 3*i, not at 4*i as in the source.
                bgR = activeCancel[optionsHandle + 3 * i];
                bgG = activeCancel[optionsHandle + 3 * i + 1];
                bgB = activeCancel[optionsHandle + 3 * i + 2];

                // With bgA at 255 this premultiply returns the channel unchanged: 100 gives
                // (25500+255)>>8 = 100.
                fgR = (Byte)((bgR * bgA + 0xFF) >> 8);
                fgG = (Byte)((bgG * bgA + 0xFF) >> 8);
                fgB = (Byte)((bgB * bgA + 0xFF) >> 8);

                // srcMultiplyDest is 0 here, so the lighten sum reduces to max(rR*255, fgR*A) +
                // fgR*(255-A). That is the lighter of source and backdrop, plus the backdrop where
                // the source does not cover.
                Byte srcMultiplyDest = (Byte)(0xFF - bgA);
                Byte srcMultiplyCurrent = (Byte)(0xFF - A);

                // Over an opaque backdrop the result is already straight colour, so unlike the
                // alpha-carrying forms there is no union alpha and no divide.
                R = (Byte)((Math.Max(rR * bgA, fgR * A) + rR * srcMultiplyDest + fgR * srcMultiplyCurrent + 0xFF) >> 8);
                G = (Byte)((Math.Max(rG * bgA, fgG * A) + rG * srcMultiplyDest + fgG * srcMultiplyCurrent + 0xFF) >> 8);
                B = (Byte)((Math.Max(rB * bgA, fgB * A) + rB * srcMultiplyDest + fgB * srcMultiplyCurrent + 0xFF) >> 8);

                activeCancel[optionsHandle + 3 * i] = R;
                activeCancel[optionsHandle + 3 * i + 1] = G;
                activeCancel[optionsHandle + 3 * i + 2] = B;
            }
        }

        /// <summary>
        /// Solid-colour form for three-byte R,G,B pixels. The colour's alpha in bits 24 to 31 is
        /// scaled by the mask, and the destination is again treated as opaque.
        /// </summary>
        internal override void DeleteBookmark(Byte[] activeCancel, Int32 optionsHandle, Int32 handlerToken, Int32 dataCount, Byte[] managerDisposed, Int32 currentGenerator)
        {
            Byte bgA = 0xFF, bgR, bgG, bgB, fgR, fgG, fgB, A, R, G, B, rR, rG, rB;

            Byte cR = (Byte)(dataCount >> 16 & 0xFF);
            Byte cG = (Byte)(dataCount >> 8 & 0xFF);
            Byte cB = (Byte)(dataCount & 0x000000FF);

            for (Int32 i = 0; i < handlerToken; i++)
            {
                if (managerDisposed[currentGenerator + i] == 0)
                    continue;

                // Re-read per pixel because coverage scaling overwrites A.
                A = (Byte)(dataCount >> 24 & 0xFF);

                if (managerDisposed[currentGenerator + i] < 255)
                    A = (Byte)((A * managerDisposed[currentGenerator + i] + 0xFF) >> 8);

                if (A == 0)
                    continue;

                rR = (Byte)((cR * A + 0xFF) >> 8);
                rG = (Byte)((cG * A + 0xFF) >> 8);
                rB = (Byte)((cB * A + 0xFF) >> 8);

                bgR = activeCancel[optionsHandle + 3 * i];
                bgG = activeCancel[optionsHandle + 3 * i + 1];
                bgB = activeCancel[optionsHandle + 3 * i + 2];

                fgR = (Byte)((bgR * bgA + 0xFF) >> 8);
                fgG = (Byte)((bgG * bgA + 0xFF) >> 8);
                fgB = (Byte)((bgB * bgA + 0xFF) >> 8);

                Byte srcMultiplyDest = (Byte)(0xFF - bgA);
                Byte srcMultiplyCurrent = (Byte)(0xFF - A);

                // With srcMultiplyDest at 0, the sum is the lighter weighted channel plus the
                // backdrop share left by 255 - A.
                R = (Byte)((Math.Max(rR * bgA, fgR * A) + rR * srcMultiplyDest + fgR * srcMultiplyCurrent + 0xFF) >> 8);
                G = (Byte)((Math.Max(rG * bgA, fgG * A) + rG * srcMultiplyDest + fgG * srcMultiplyCurrent + 0xFF) >> 8);
                B = (Byte)((Math.Max(rB * bgA, fgB * A) + rB * srcMultiplyDest + fgB * srcMultiplyCurrent + 0xFF) >> 8);

                // Only the three colour bytes are written; there is no destination alpha to
                // update.
                activeCancel[optionsHandle + 3 * i] = R;
                activeCancel[optionsHandle + 3 * i + 1] = G;
                activeCancel[optionsHandle + 3 * i + 2] = B;
            }
        }

        /// <summary>
        /// One-byte gray destination, treated as opaque through bgA = 0xFF, blended from a two-byte
        /// source holding gray then alpha. The source advances two bytes per pixel, the destination
        /// and mask one.
        /// </summary>
        internal override void RebuildConfig(Byte[] activeCancel, Int32 optionsHandle, Int32 handlerToken, Byte[] dataCount, Int32 managerDisposed, Byte[] currentGenerator, Int32 rootKeywords)
        {
            Byte bgA = 0xFF, bgGA, bgW, W, A, rW;

            for (Int32 i = 0; i < handlerToken; i++)
            {
                if (currentGenerator[rootKeywords + i] == 0)
                    continue;

                // Source pixel i holds gray at 2*i and alpha at 2*i+1.
                W = dataCount[managerDisposed + 2 * i];
                A = dataCount[managerDisposed + 2 * i + 1];

                if (currentGenerator[rootKeywords + i] < 255)
                    A = (Byte)((A * currentGenerator[rootKeywords + i] + 0xFF) >> 8);

                if (A == 0)
                    continue;

                rW = (Byte)((W * A + 0xFF) >> 8);

                bgGA = activeCancel[optionsHandle + i];

                // bgW is the backdrop gray premultiplied by 255, which leaves it unchanged.
                bgW = (Byte)((bgGA * bgA + 0xFF) >> 8);

                Byte srcMultiplyDest = (Byte)(0xFF - bgA);
                Byte srcMultiplyCurrent = (Byte)(0xFF - A);

                // This is the colour lighten formula on one channel; with srcMultiplyDest at zero
                // it is max(rW*255, bgW*A) + bgW*(255-A), shifted back to 255 scale. Example: gray
                // 200 at alpha 255 over backdrop 100 gives rW 200, and (max(51000, 25500) + 255)
                // >> 8 = 200.
                W = (Byte)((Math.Max(rW * bgA, bgW * A) + rW * srcMultiplyDest + bgW * srcMultiplyCurrent + 0xFF) >> 8);

                activeCancel[optionsHandle + i] = W;
            }
        }

        /// <summary>
        /// Solid-gray form of the one-byte blend. The gray level sits in the low byte of dataCount
        /// and its alpha in bits 8 to 15, not in the top byte as for colour.
        /// </summary>
        internal override void RebuildConfig(Byte[] activeCancel, Int32 optionsHandle, Int32 handlerToken, Int32 dataCount, Byte[] managerDisposed, Int32 currentGenerator)
        {
            Byte bgA = 0xFF, bgGA, bgW, A, W, rW;

            Byte cW = (Byte)(dataCount & 0x000000FF);

            for (Int32 i = 0; i < handlerToken; i++)
            {
                if (managerDisposed[currentGenerator + i] == 0)
                    continue;

                // Alpha comes from bits 8 to 15 and is re-read per pixel because coverage scaling
                // overwrites A.
                A = (Byte)(dataCount >> 8 & 0xFF);

                if (managerDisposed[currentGenerator + i] < 255)
                    A = (Byte)((A * managerDisposed[currentGenerator + i] + 0xFF) >> 8);

                if (A == 0)
                    continue;

                rW = (Byte)((cW * A + 0xFF) >> 8);

                bgGA = activeCancel[optionsHandle + i];

                bgW = (Byte)((bgGA * bgA + 0xFF) >> 8);

                Byte srcMultiplyDest = (Byte)(0xFF - bgA);
                Byte srcMultiplyCurrent = (Byte)(0xFF - A);

                // Same single-channel lighten as the per-pixel form; the byte is stored as is,
                // with no alpha to track.
                W = (Byte)((Math.Max(rW * bgA, bgW * A) + rW * srcMultiplyDest + bgW * srcMultiplyCurrent + 0xFF) >> 8);

                activeCancel[optionsHandle + i] = W;
            }
        }

        /// <summary>
        /// Two-byte gray-plus-alpha destination blended from a two-byte gray-plus-alpha source;
        /// both advance two bytes per pixel and the mask one. Unlike the one-byte form, the
        /// destination alpha is read, combined by union and used to turn the result back into
        /// straight gray.
        /// </summary>
        internal override void DeployPartition(Byte[] activeCancel, Int32 optionsHandle, Int32 handlerToken, Byte[] dataCount, Int32 managerDisposed, Byte[] currentGenerator, Int32 rootKeywords)
        {
            Byte gA, W, rW, GA, rGA, A;

            for (Int32 i = 0; i < handlerToken; i++)
            {
                if (currentGenerator[rootKeywords + i] == 0)
                    continue;

                W = dataCount[managerDisposed + 2 * i];
                A = dataCount[managerDisposed + 2 * i + 1];

                if (currentGenerator[rootKeywords + i] < 255)
                    A = (Byte)((A * currentGenerator[rootKeywords + i] + 0xFF) >> 8);

                if (A == 0)
                    continue;

                rW = (Byte)((W * A + 0xFF) >> 8);
                // Destination gray is at 2*i and alpha at 2*i+1; the gray is premultiplied into
                // rGA by its own alpha.
                GA = activeCancel[optionsHandle + 2 * i];
                gA = activeCancel[optionsHandle + 2 * i + 1];
                rGA = (Byte)((GA * gA + 0xFF) >> 8);

                Byte srcMultiplyDest = (Byte)(0xFF - gA);
                Byte srcMultiplyCurrent = (Byte)(0xFF - A);

                // The lighten sum uses the old destination alpha gA, so it must run before gA is
                // replaced below.
                GA = (Byte)((Math.Max(rW * gA, rGA * A) + rW * srcMultiplyDest + rGA * srcMultiplyCurrent + 0xFF) >> 8);

                // Union alpha is at least as large as the nonzero source alpha A, so the next
                // division has a nonzero divisor. Example: A 128 over gA 128 gives 192.
                gA = (Byte)((gA + A - ((A * gA + 0xFF) >> 8)));
                // Rounding divide back to straight gray, capped at 255: premultiplied 96 at alpha
                // 192 gives (24480+96)/192 = 128.
                GA = (Byte)Math.Min(255, (GA * 255 + gA / 2) / gA);

                // Gray and alpha are written back in the order they were read.
                activeCancel[optionsHandle + 2 * i] = GA;
                activeCancel[optionsHandle + 2 * i + 1] = gA;
            }
        }

        /// <summary>
        /// Solid-gray form of the gray-plus-alpha blend; as in the one-byte form, gray is the low
        /// byte of dataCount and its alpha bits 8 to 15.
        /// </summary>
        internal override void DeployPartition(Byte[] activeCancel, Int32 optionsHandle, Int32 handlerToken, Int32 dataCount, Byte[] managerDisposed, Int32 currentGenerator)
        {
            Byte gA, rW, GA, rGA, A;

            Byte cW = (Byte)(dataCount & 0x000000FF);

            for (Int32 i = 0; i < handlerToken; i++)
            {
                if (managerDisposed[currentGenerator + i] == 0)
                    continue;

                // Re-read per pixel, since A is scaled in place by coverage.
                A = (Byte)(dataCount >> 8 & 0xFF);

                if (managerDisposed[currentGenerator + i] < 255)
                    A = (Byte)((A * managerDisposed[currentGenerator + i] + 0xFF) >> 8);

                if (A == 0)
                    continue;

                rW = (Byte)((cW * A + 0xFF) >> 8);
                GA = activeCancel[optionsHandle + 2 * i];
                gA = activeCancel[optionsHandle + 2 * i + 1];
                rGA = (Byte)((GA * gA + 0xFF) >> 8);

                Byte srcMultiplyDest = (Byte)(0xFF - gA);
                Byte srcMultiplyCurrent = (Byte)(0xFF - A);

                // Computed with the pre-update gA, before the union below replaces it.
                GA = (Byte)((Math.Max(rW * gA, rGA * A) + rW * srcMultiplyDest + rGA * srcMultiplyCurrent + 0xFF) >> 8);

                gA = (Byte)((gA + A - ((A * gA + 0xFF) >> 8)));
                GA = (Byte)Math.Min(255, (GA * 255 + gA / 2) / gA);

                activeCancel[optionsHandle + 2 * i] = GA;
                activeCancel[optionsHandle + 2 * i + 1] = gA;
            }
        }
    }
}
