/*
 * Blends a run of source pixels into a destination pixel buffer, using coverage bytes, in place,
 * with two blend modes: color dodge in SymbolFactory and exclusion in ReferenceTree. Each
 * operation walks the run pixel by pixel. It skips a pixel when its coverage or its
 * coverage-scaled source alpha is zero, reads the destination channels, combines them, and writes
 * the result back at the same index. Overloads differ only in buffer layout: packed 32-bit ints,
 * four RGBA bytes, three RGB bytes, or one gray byte. Each layout has a per-pixel source array and
 * a solid-color source given as one packed int. No state is kept between calls.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Base for the blend classes. Nine of its ten virtual overloads throw NotSupportedException,
    /// so a caller may use only the overloads that the chosen subclass overrides. Parameter roles,
    /// as the subclasses use them: queryPosition is the destination and lastFont its start,
    /// activeSyncObject is the pixel count, and previousGenerator is the source. In per-pixel
    /// overloads, firstHandler is the source start and syncObjectAvailable/syncObjectToken are the
    /// coverage array and its start. In solid overloads, firstHandler/syncObjectAvailable are the
    /// coverage array and its start.
    /// </summary>
    internal class ConditionLayout
    {
        /// <summary>
        /// Default ctor
        /// </summary>
        public ConditionLayout()
            : base()
        { }

        /// <summary>
        /// Per-pixel source and destination as packed ints, alpha in the top byte. Overridden by
        /// both subclasses.
        /// </summary>
        internal virtual void DisconnectGroup(int[] queryPosition, int lastFont, int activeSyncObject, int[] previousGenerator, int firstHandler, byte[] syncObjectAvailable, int syncObjectToken)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Solid packed color into a packed int destination. Overridden by both subclasses.
        /// </summary>
        internal virtual void DisconnectGroup(int[] queryPosition, int lastFont, int activeSyncObject, int previousGenerator, byte[] firstHandler, int syncObjectAvailable)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Per-pixel four-byte RGBA source into a four-byte RGBA destination. Overridden by both
        /// subclasses.
        /// </summary>
        internal virtual void DisconnectGroup(byte[] queryPosition, int lastFont, int activeSyncObject, byte[] previousGenerator, int firstHandler, byte[] syncObjectAvailable, int syncObjectToken)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Solid packed color into a four-byte RGBA destination. Overridden by both subclasses.
        /// </summary>
        internal virtual void DisconnectGroup(byte[] queryPosition, int lastFont, int activeSyncObject, int previousGenerator, byte[] firstHandler, int syncObjectAvailable)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gray-plus-alpha source into a one-byte destination. Only SymbolFactory overrides this,
        /// so calling it on ReferenceTree throws.
        /// </summary>
        internal virtual void ShowControl(byte[] queryPosition, int lastFont, int activeSyncObject, byte[] previousGenerator, int firstHandler, byte[] syncObjectAvailable, int syncObjectToken)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Solid gray into a one-byte destination. Only SymbolFactory overrides this, so
        /// ReferenceTree throws here.
        /// </summary>
        internal virtual void ShowControl(byte[] queryPosition, int lastFont, int activeSyncObject, int previousGenerator, byte[] firstHandler, int syncObjectAvailable)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// No subclass here overrides either RegisterDatabase overload, so both always throw for
        /// SymbolFactory and ReferenceTree.
        /// </summary>
        internal virtual void RegisterDatabase(byte[] queryPosition, int lastFont, int activeSyncObject, byte[] previousGenerator, int firstHandler, byte[] syncObjectAvailable, int syncObjectToken)
        {
            throw new NotSupportedException();
        }

        internal virtual void RegisterDatabase(byte[] queryPosition, int lastFont, int activeSyncObject, int previousGenerator, byte[] firstHandler, int syncObjectAvailable)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Four-byte source into a three-byte RGB destination. SymbolFactory overrides it;
        /// ReferenceTree reaches this throw.
        /// </summary>
        internal virtual void UncheckEmulator(byte[] queryPosition, int lastFont, int activeSyncObject, byte[] previousGenerator, int firstHandler, byte[] syncObjectAvailable, int syncObjectToken)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Unlike every other base overload, this one has an empty body, so on ReferenceTree a
        /// solid-color call into a three-byte destination returns quietly and leaves the buffer
        /// unchanged.
        /// </summary>
        internal virtual void UncheckEmulator(byte[] queryPosition, int lastFont, int activeSyncObject, int previousGenerator, byte[] firstHandler, int syncObjectAvailable)
        {
        }
    }

    // Color dodge blending.
    internal class SymbolFactory : ConditionLayout
    {
        // per-pixel source, packed 32-bit destination
        internal override void DisconnectGroup(int[] queryPosition, int lastFont, int activeSyncObject, int[] previousGenerator, int firstHandler, byte[] syncObjectAvailable, int syncObjectToken)
        {
            // Both buffers are indexed one int per pixel, from firstHandler for the source and
            // lastFont for the destination. Coverage is one byte per pixel from syncObjectToken.
            // Each array must hold activeSyncObject entries past its start, or indexing throws. A
            // count of zero or less does nothing.
            for (int m = 0; m < activeSyncObject; m++)
            {
                // Zero coverage leaves the destination pixel untouched.
                if (syncObjectAvailable[syncObjectToken + m] == 0)
                    continue;

                byte srcA, srcR, srcG, srcB;
                byte dstA, dstR, dstG, dstB;
                // Alpha sits in bits 24-31. When it is 128 or more the int is negative and >>
                // sign-extends, but & 255 keeps only the wanted byte.
                srcA = (byte)(previousGenerator[firstHandler + m] >> 24 & 255);
                srcR = (byte)(previousGenerator[firstHandler + m] >> 16 & 255);
                srcG = (byte)(previousGenerator[firstHandler + m] >> 8 & 255);
                srcB = (byte)(previousGenerator[firstHandler + m] & 255);

                //	patch opacity in
                if (syncObjectAvailable[syncObjectToken + m] < 255)
                {
                    // Only alpha is scaled by coverage in dodge mode; color stays as read.
                    // Example: srcA 255, coverage 128 gives (32640+255)>>8 = 128. With coverage
                    // 255 the formula would return srcA unchanged for every srcA in 0..255, so
                    // skipping it changes nothing.
                    srcA = (byte)(srcA * syncObjectAvailable[syncObjectToken + m] + 255 >> 8);
                }
                //	to make it faster
                if (srcA == 0)
                    continue;

                // The same ARGB layout as the source is read from the destination.
                dstA = (byte)(queryPosition[lastFont + m] >> 24 & 255);
                dstR = (byte)(queryPosition[lastFont + m] >> 16 & 255);
                dstG = (byte)(queryPosition[lastFont + m] >> 8 & 255);
                dstB = (byte)(queryPosition[lastFont + m] & 255);
                // Despite the names, this holds 255 - dstA, the weight given to the source color
                // where the destination is transparent. The next line holds 255 - srcA, the weight
                // given to the destination color where the source is transparent.
                byte unpremultipliedSourceAlpha = (byte)(255 - dstA);
                byte unpremultipliedDestinationAlpha = (byte)(255 - srcA);
                int x = dstR * srcA;
                int y = dstG * srcA;
                int z = dstB * srcA;
                int qx = srcR * dstA;
                int qy = srcG * dstA;
                int qz = srcB * dstA;
                // qx + x >= qa tests srcR*dstA + dstR*srcA >= srcA*dstA, the point past which
                // dodge saturates.
                int qa = srcA * dstA;

                // Saturating branch: (qa + weighted terms + 255) >> 8. Opaque example with srcR
                // 200, dstR 100: 76500 >= 65025, so (65025+255)>>8 = 255. Otherwise it divides x
                // by 255 - srcR*256/srcA, which needs srcA nonzero and the zero-alpha skip above
                // ensures it. Opaque example with srcR 128, dstR 64: 48960 < 65025, so 16320 /
                // (255-128) = 128, plus (0+0+255)>>8 = 0, giving 128.
                dstR = (byte)(qx + x >= qa ? qa + srcR * unpremultipliedSourceAlpha + dstR * unpremultipliedDestinationAlpha + 255 >> 8 : x / (255 - (srcR << 8) / srcA) + (srcR * unpremultipliedSourceAlpha + dstR * unpremultipliedDestinationAlpha + 255 >> 8));
                dstG = (byte)(qy + y >= qa ? qa + srcG * unpremultipliedSourceAlpha + dstG * unpremultipliedDestinationAlpha + 255 >> 8 : y / (255 - (srcG << 8) / srcA) + (srcG * unpremultipliedSourceAlpha + dstG * unpremultipliedDestinationAlpha + 255 >> 8));
                dstB = (byte)(qz + z >= qa ? qa + srcB * unpremultipliedSourceAlpha + dstB * unpremultipliedDestinationAlpha + 255 >> 8 : z / (255 - (srcB << 8) / srcA) + (srcB * unpremultipliedSourceAlpha + dstB * unpremultipliedDestinationAlpha + 255 >> 8));

                // Union of alphas, a + b - a*b/255. Example: 128 and 128 give 128 + 128 -
                // ((16384+255)>>8 = 64) = 192.
                dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
                // Repacks as ARGB. Alpha 128 or more sets the sign bit, which the masked reads
                // above undo.
                queryPosition[lastFont + m] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
            }
        }

        // solid color source, packed 32-bit destination
        internal override void DisconnectGroup(int[] queryPosition, int lastFont, int activeSyncObject, int previousGenerator, byte[] firstHandler, int syncObjectAvailable)
        {
            // Solid variant: previousGenerator is one packed ARGB color for every pixel.
            // firstHandler is the coverage array, read from index syncObjectAvailable. The blend
            // math matches the per-pixel int overload.
            for (int m = 0; m < activeSyncObject; m++)
            {
                if (firstHandler[syncObjectAvailable + m] == 0)
                    continue;

                byte srcA, srcR, srcG, srcB;
                byte dstA, dstR, dstG, dstB;
                // The color is unpacked inside the loop because srcA is overwritten by the
                // coverage scaling for each pixel, so it must start from the original alpha every
                // time.
                srcA = (byte)(previousGenerator >> 24 & 255);
                srcR = (byte)(previousGenerator >> 16 & 255);
                srcG = (byte)(previousGenerator >> 8 & 255);
                srcB = (byte)(previousGenerator & 255);

                //	patch opacity in
                if (firstHandler[syncObjectAvailable + m] < 255)
                {
                    // Same coverage rule as the per-pixel form: only alpha is scaled, and 255
                    // would leave it unchanged.
                    srcA = (byte)(srcA * firstHandler[syncObjectAvailable + m] + 255 >> 8);
                }
                //	to make it faster
                if (srcA == 0)
                    continue;

                dstA = (byte)(queryPosition[lastFont + m] >> 24 & 255);
                dstR = (byte)(queryPosition[lastFont + m] >> 16 & 255);
                dstG = (byte)(queryPosition[lastFont + m] >> 8 & 255);
                dstB = (byte)(queryPosition[lastFont + m] & 255);
                byte unpremultipliedSourceAlpha = (byte)(255 - dstA);
                byte unpremultipliedDestinationAlpha = (byte)(255 - srcA);
                int x = dstR * srcA;
                int y = dstG * srcA;
                int z = dstB * srcA;
                int qx = srcR * dstA;
                int qy = srcG * dstA;
                int qz = srcB * dstA;
                int qa = srcA * dstA;

                // Same dodge formula and zero-alpha guard as the per-pixel int overload.
                dstR = (byte)(qx + x >= qa ? qa + srcR * unpremultipliedSourceAlpha + dstR * unpremultipliedDestinationAlpha + 255 >> 8 : x / (255 - (srcR << 8) / srcA) + (srcR * unpremultipliedSourceAlpha + dstR * unpremultipliedDestinationAlpha + 255 >> 8));
                dstG = (byte)(qy + y >= qa ? qa + srcG * unpremultipliedSourceAlpha + dstG * unpremultipliedDestinationAlpha + 255 >> 8 : y / (255 - (srcG << 8) / srcA) + (srcG * unpremultipliedSourceAlpha + dstG * unpremultipliedDestinationAlpha + 255 >> 8));
                dstB = (byte)(qz + z >= qa ? qa + srcB * unpremultipliedSourceAlpha + dstB * unpremultipliedDestinationAlpha + 255 >> 8 : z / (255 - (srcB << 8) / srcA) + (srcB * unpremultipliedSourceAlpha + dstB * unpremultipliedDestinationAlpha + 255 >> 8));

                dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
                // Written back in the packed ARGB layout the destination was read in.
                queryPosition[lastFont + m] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
            }
        }

        // per-pixel source, four bytes per destination pixel
        internal override void DisconnectGroup(byte[] queryPosition, int lastFont, int activeSyncObject, byte[] previousGenerator, int firstHandler, byte[] syncObjectAvailable, int syncObjectToken)
        {
            // Byte layout: four bytes per pixel in R, G, B, A order for both buffers. So pixel m
            // starts at offset + 4*m, while coverage still advances one byte per pixel.
            for (int m = 0; m < activeSyncObject; m++)
            {
                if (syncObjectAvailable[syncObjectToken + m] == 0)
                    continue;

                byte srcA, srcR, srcG, srcB;
                byte dstA, dstR, dstG, dstB;
                // Byte order here is R, G, B, A, unlike the packed ints, where alpha is the high
                // byte.
                srcR = previousGenerator[firstHandler + 4 * m];
                srcG = previousGenerator[firstHandler + 4 * m + 1];
                srcB = previousGenerator[firstHandler + 4 * m + 2];
                srcA = previousGenerator[firstHandler + 4 * m + 3];

                //	patch opacity in
                if (syncObjectAvailable[syncObjectToken + m] < 255)
                {
                    srcA = (byte)(srcA * syncObjectAvailable[syncObjectToken + m] + 255 >> 8);
                }
                //	to make it faster
                if (srcA == 0)
                    continue;

                // The destination uses the same R, G, B, A order and stride of four.
                dstR = queryPosition[lastFont + 4 * m];
                dstG = queryPosition[lastFont + 4 * m + 1];
                dstB = queryPosition[lastFont + 4 * m + 2];
                dstA = queryPosition[lastFont + 4 * m + 3];

                byte unpremultipliedSourceAlpha = (byte)(255 - dstA);
                byte unpremultipliedDestinationAlpha = (byte)(255 - srcA);
                int x = dstR * srcA;
                int y = dstG * srcA;
                int z = dstB * srcA;
                int qx = srcR * dstA;
                int qy = srcG * dstA;
                int qz = srcB * dstA;
                int qa = srcA * dstA;

                // Same dodge formula and guard as the packed overloads; only the storage differs.
                dstR = (byte)(qx + x >= qa ? qa + srcR * unpremultipliedSourceAlpha + dstR * unpremultipliedDestinationAlpha + 255 >> 8 : x / (255 - (srcR << 8) / srcA) + (srcR * unpremultipliedSourceAlpha + dstR * unpremultipliedDestinationAlpha + 255 >> 8));
                dstG = (byte)(qy + y >= qa ? qa + srcG * unpremultipliedSourceAlpha + dstG * unpremultipliedDestinationAlpha + 255 >> 8 : y / (255 - (srcG << 8) / srcA) + (srcG * unpremultipliedSourceAlpha + dstG * unpremultipliedDestinationAlpha + 255 >> 8));
                dstB = (byte)(qz + z >= qa ? qa + srcB * unpremultipliedSourceAlpha + dstB * unpremultipliedDestinationAlpha + 255 >> 8 : z / (255 - (srcB << 8) / srcA) + (srcB * unpremultipliedSourceAlpha + dstB * unpremultipliedDestinationAlpha + 255 >> 8));

                dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));

                // Stored back in R, G, B, A order at the same four offsets it was read from.
                queryPosition[lastFont + 4 * m] = dstR;
                queryPosition[lastFont + 4 * m + 1] = dstG;
                queryPosition[lastFont + 4 * m + 2] = dstB;
                queryPosition[lastFont + 4 * m + 3] = dstA;
            }
        }

        // solid color source, four bytes per destination pixel
        internal override void DisconnectGroup(byte[] queryPosition, int lastFont, int activeSyncObject, int previousGenerator, byte[] firstHandler, int syncObjectAvailable)
        {
            // Solid packed ARGB color blended into a four-byte RGBA destination. Coverage comes
            // from firstHandler at syncObjectAvailable + m.
            for (int m = 0; m < activeSyncObject; m++)
            {
                if (firstHandler[syncObjectAvailable + m] == 0)
                    continue;

                byte srcA, srcR, srcG, srcB;
                byte dstA, dstR, dstG, dstB;
                // The source is unpacked from the int's ARGB layout, but the destination below is
                // read and written as R, G, B, A bytes.
                srcA = (byte)(previousGenerator >> 24 & 255);
                srcR = (byte)(previousGenerator >> 16 & 255);
                srcG = (byte)(previousGenerator >> 8 & 255);
                srcB = (byte)(previousGenerator & 255);

                //	patch opacity in
                if (firstHandler[syncObjectAvailable + m] < 255)
                {
                    srcA = (byte)(srcA * firstHandler[syncObjectAvailable + m] + 255 >> 8);
                }
                //	to make it faster
                if (srcA == 0)
                    continue;

                // The destination stride is four bytes per pixel.
                dstR = queryPosition[lastFont + 4 * m];
                dstG = queryPosition[lastFont + 4 * m + 1];
                dstB = queryPosition[lastFont + 4 * m + 2];
                dstA = queryPosition[lastFont + 4 * m + 3];

                byte unpremultipliedSourceAlpha = (byte)(255 - dstA);
                byte unpremultipliedDestinationAlpha = (byte)(255 - srcA);
                int x = dstR * srcA;
                int y = dstG * srcA;
                int z = dstB * srcA;
                int qx = srcR * dstA;
                int qy = srcG * dstA;
                int qz = srcB * dstA;
                int qa = srcA * dstA;

                // Same dodge formula as the other overloads.
                dstR = (byte)(qx + x >= qa ? qa + srcR * unpremultipliedSourceAlpha + dstR * unpremultipliedDestinationAlpha + 255 >> 8 : x / (255 - (srcR << 8) / srcA) + (srcR * unpremultipliedSourceAlpha + dstR * unpremultipliedDestinationAlpha + 255 >> 8));
                dstG = (byte)(qy + y >= qa ? qa + srcG * unpremultipliedSourceAlpha + dstG * unpremultipliedDestinationAlpha + 255 >> 8 : y / (255 - (srcG << 8) / srcA) + (srcG * unpremultipliedSourceAlpha + dstG * unpremultipliedDestinationAlpha + 255 >> 8));
                dstB = (byte)(qz + z >= qa ? qa + srcB * unpremultipliedSourceAlpha + dstB * unpremultipliedDestinationAlpha + 255 >> 8 : z / (255 - (srcB << 8) / srcA) + (srcB * unpremultipliedSourceAlpha + dstB * unpremultipliedDestinationAlpha + 255 >> 8));

                dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
                queryPosition[lastFont + 4 * m] = dstR;
                queryPosition[lastFont + 4 * m + 1] = dstG;
                queryPosition[lastFont + 4 * m + 2] = dstB;
                queryPosition[lastFont + 4 * m + 3] = dstA;
            }
        }

        // per-pixel source, three bytes per opaque destination pixel
        internal override void UncheckEmulator(byte[] queryPosition, int lastFont, int activeSyncObject, byte[] previousGenerator, int firstHandler, byte[] syncObjectAvailable, int syncObjectToken)
        {
            // Three-byte RGB destination with no alpha: it is treated as fully opaque through
            // desiredAlpha 255, and only color is written back.
            var desiredAlpha = (byte)(0xff);
            for (int m = 0; m < activeSyncObject; m++)
            {
                if (syncObjectAvailable[syncObjectToken + m] == 0)
                    continue;

                byte srcA;

                byte srcR;

                byte srcG;

                byte srcB;

                // The source keeps a four-byte RGBA stride while the destination below uses three,
                // so the two offsets advance at different rates.
                srcR = previousGenerator[firstHandler + 4 * m];
                srcG = previousGenerator[firstHandler + 4 * m + 1];
                srcB = previousGenerator[firstHandler + 4 * m + 2];
                srcA = previousGenerator[firstHandler + 4 * m + 3];

                //	patch opacity in
                if (syncObjectAvailable[syncObjectToken + m] < 255)
                {
                    srcA = (byte)(srcA * syncObjectAvailable[syncObjectToken + m] + 255 >> 8);
                }
                //	to make it faster
                if (srcA == 0)
                    continue;

                byte dstR;

                byte dstG;

                byte dstB;

                // The destination stride is three bytes per pixel, R, G, B.
                dstR = queryPosition[lastFont + 3 * m];
                dstG = queryPosition[lastFont + 3 * m + 1];
                dstB = queryPosition[lastFont + 3 * m + 2];
                // With an opaque destination this weight is 0, so the source-color term drops out
                // of both branches.
                byte unpremultipliedSourceAlpha = (byte)(255 - desiredAlpha);
                byte unpremultipliedDestinationAlpha = (byte)(255 - srcA);
                int x = dstR * srcA;
                int y = dstG * srcA;
                int z = dstB * srcA;

                int qx = srcR * desiredAlpha;
                int qy = srcG * desiredAlpha;
                int qz = srcB * desiredAlpha;
                // qa becomes srcA*255, so the saturation test is srcR*255 + dstR*srcA >= srcA*255.
                int qa = srcA * desiredAlpha;

                // Example with srcA 128, srcR 64, dstR 100: 16320 + 12800 = 29120 < 32640, so
                // 12800 / (255 - 128) = 100, plus (0 + 12700 + 255)>>8 = 50, giving 150.
                dstR = (byte)(qx + x >= qa ? qa + srcR * unpremultipliedSourceAlpha + dstR * unpremultipliedDestinationAlpha + 255 >> 8
                    : x / (255 - (srcR << 8) / srcA) +
                    (srcR * unpremultipliedSourceAlpha + dstR * unpremultipliedDestinationAlpha + 255 >> 8));

                dstG = (byte)(qy + y >= qa ? qa + srcG * unpremultipliedSourceAlpha + dstG * unpremultipliedDestinationAlpha + 255 >> 8
                    : y / (255 - (srcG << 8) / srcA) +
                    (srcG * unpremultipliedSourceAlpha + dstG * unpremultipliedDestinationAlpha + 255 >> 8));

                dstB = (byte)(qz + z >= qa ? qa + srcB * unpremultipliedSourceAlpha + dstB * unpremultipliedDestinationAlpha + 255 >> 8
                    : z / (255 - (srcB << 8) / srcA) +
                    (srcB * unpremultipliedSourceAlpha + dstB * unpremultipliedDestinationAlpha + 255 >> 8));

                // No alpha byte is written; the destination stays three bytes per pixel.
                queryPosition[lastFont + 3 * m] = dstR;
                queryPosition[lastFont + 3 * m + 1] = dstG;
                queryPosition[lastFont + 3 * m + 2] = dstB;
            }
        }

        // solid color source, three bytes per opaque destination pixel
        internal override void UncheckEmulator(byte[] queryPosition, int lastFont, int activeSyncObject, int previousGenerator, byte[] firstHandler, int syncObjectAvailable)
        {
            // Solid packed ARGB color into a three-byte RGB destination, which is treated as
            // opaque in the same way as the per-pixel form.
            var desiredAlpha = (byte)(0xff);
            for (int m = 0; m < activeSyncObject; m++)
            {
                if (firstHandler[syncObjectAvailable + m] == 0)
                    continue;

                byte srcA;

                byte srcR;

                byte srcG;

                byte srcB;

                // Re-unpacked for each pixel because srcA is changed by coverage scaling.
                srcA = (byte)(previousGenerator >> 24 & 255);
                srcR = (byte)(previousGenerator >> 16 & 255);
                srcG = (byte)(previousGenerator >> 8 & 255);
                srcB = (byte)(previousGenerator & 255);

                //	patch opacity in
                if (firstHandler[syncObjectAvailable + m] < 255)
                {
                    srcA = (byte)(srcA * firstHandler[syncObjectAvailable + m] + 255 >> 8);
                }
                //	to make it faster
                if (srcA == 0)
                    continue;

                byte dstR;

                byte dstG;

                byte dstB;

                // The destination stride is three bytes, R, G, B.
                dstR = queryPosition[lastFont + 3 * m];
                dstG = queryPosition[lastFont + 3 * m + 1];
                dstB = queryPosition[lastFont + 3 * m + 2];

                byte unpremultipliedSourceAlpha = (byte)(255 - desiredAlpha);
                byte unpremultipliedDestinationAlpha = (byte)(255 - srcA);
                int x = dstR * srcA;
                int y = dstG * srcA;
                int z = dstB * srcA;

                int qx = srcR * desiredAlpha;
                int qy = srcG * desiredAlpha;
                int qz = srcB * desiredAlpha;
                int qa = srcA * desiredAlpha;
                // Same opaque-destination dodge as the per-pixel three-byte overload.
                dstR = (byte)(qx + x >= qa ? qa + srcR * unpremultipliedSourceAlpha + dstR * unpremultipliedDestinationAlpha + 255 >> 8
                    : x / (255 - (srcR << 8) / srcA) +
                    (srcR * unpremultipliedSourceAlpha + dstR * unpremultipliedDestinationAlpha + 255 >> 8));
                dstG = (byte)(qy + y >= qa ? qa + srcG * unpremultipliedSourceAlpha + dstG * unpremultipliedDestinationAlpha + 255 >> 8
                    : y / (255 - (srcG << 8) / srcA) +
                    (srcG * unpremultipliedSourceAlpha + dstG * unpremultipliedDestinationAlpha + 255 >> 8));
                dstB = (byte)(qz + z >= qa ? qa + srcB * unpremultipliedSourceAlpha + dstB * unpremultipliedDestinationAlpha + 255 >> 8
                    : z / (255 - (srcB << 8) / srcA) +
                    (srcB * unpremultipliedSourceAlpha + dstB * unpremultipliedDestinationAlpha + 255 >> 8));

                // Only color is written; there is no alpha slot.
                queryPosition[lastFont + 3 * m] = dstR;
                queryPosition[lastFont + 3 * m + 1] = dstG;
                queryPosition[lastFont + 3 * m + 2] = dstB;
            }
        }

        // per-pixel gray and alpha source, one byte per opaque destination pixel
        internal override void ShowControl(byte[] queryPosition, int lastFont, int activeSyncObject, byte[] previousGenerator, int firstHandler, byte[] syncObjectAvailable, int syncObjectToken)
        {
            // Source is two bytes per pixel, gray then alpha; destination is one gray byte per
            // pixel, treated as opaque.
            var desiredAlpha = (byte)(0xff);
            for (int m = 0; m < activeSyncObject; m++)
            {
                // Uses a nested block instead of an early continue. The continue on zero alpha
                // inside it still moves on to the next pixel.
                if (syncObjectAvailable[syncObjectToken + m] != 0)
                {
                    byte srcA;

                    byte srcR;

                    // Stride two: the gray value is at 2*m and its alpha at 2*m + 1.
                    srcR = previousGenerator[firstHandler + 2 * m];
                    srcA = previousGenerator[firstHandler + 2 * m + 1];

                    //	patch opacity in
                    if (syncObjectAvailable[syncObjectToken + m] < 255)
                    {
                        srcA = (byte)(srcA * syncObjectAvailable[syncObjectToken + m] + 255 >> 8);
                    }
                    //	to make it faster
                    if (srcA == 0)
                        continue;

                    byte dstR = queryPosition[lastFont + m];
                    // Zero because the destination is opaque, so only the destination weight 255 -
                    // srcA remains.
                    byte unpremultipliedSourceAlpha = (byte)(255 - desiredAlpha);
                    byte unpremultipliedDestinationAlpha = (byte)(255 - srcA);
                    int x = dstR * srcA;
                    int qx = srcR * desiredAlpha;
                    int qa = srcA * desiredAlpha;
                    // Example with srcA 255, srcR 0, dstR 100: 0 + 25500 < 65025, so 25500/255 =
                    // 100, plus (0+0+255)>>8 = 0. Dodging with black leaves the gray unchanged.
                    dstR = (byte)(qx + x >= qa ? qa + srcR * unpremultipliedSourceAlpha + dstR * unpremultipliedDestinationAlpha + 255 >> 8 : x / (255 - (srcR << 8) / srcA) + (srcR * unpremultipliedSourceAlpha + dstR * unpremultipliedDestinationAlpha + 255 >> 8));
                    // Written back in place at the same single-byte slot.
                    queryPosition[lastFont + m] = dstR;
                }
            }
        }

        // solid gray source, one byte per opaque destination pixel
        internal override void ShowControl(byte[] queryPosition, int lastFont, int activeSyncObject, int previousGenerator, byte[] firstHandler, int syncObjectAvailable)
        {
            // Solid gray source into a one-byte opaque destination. Coverage comes from
            // firstHandler at syncObjectAvailable + m.
            var desiredAlpha = (byte)(0xff);
            for (int m = 0; m < activeSyncObject; m++)
            {
                if (firstHandler[syncObjectAvailable + m] != 0)
                {
                    byte srcA;

                    byte srcR;

                    // Only the low 16 bits are used: alpha in bits 8-15, gray in bits 0-7. For
                    // example, 0x80C0 gives alpha 128 and gray 192; higher bits are ignored.
                    srcA = (byte)(previousGenerator >> 8 & 255);
                    srcR = (byte)(previousGenerator & 255);

                    //	patch opacity in
                    if (firstHandler[syncObjectAvailable + m] < 255)
                    {
                        srcA = (byte)(srcA * firstHandler[syncObjectAvailable + m] + 255 >> 8);
                    }
                    //	to make it faster
                    if (srcA == 0)
                        continue;

                    byte dstR = queryPosition[lastFont + m];
                    byte unpremultipliedSourceAlpha = (byte)(255 - desiredAlpha);
                    byte unpremultipliedDestinationAlpha = (byte)(255 - srcA);
                    int x = dstR * srcA;
                    int qx = srcR * desiredAlpha;
                    int qa = srcA * desiredAlpha;
                    // Same single-channel dodge as the per-pixel gray overload.
                    dstR = (byte)(qx + x >= qa ? qa + srcR * unpremultipliedSourceAlpha + dstR * unpremultipliedDestinationAlpha + 255 >> 8 : x / (255 - (srcR << 8) / srcA) + (srcR * unpremultipliedSourceAlpha + dstR * unpremultipliedDestinationAlpha + 255 >> 8));
                    queryPosition[lastFont + m] = dstR;
                }
            }
        }
    }

    // Exclusion blending.
    internal class ReferenceTree : ConditionLayout
    {
        // per-pixel source, packed 32-bit destination
        internal override void DisconnectGroup(int[] queryPosition, int lastFont, int activeSyncObject, int[] previousGenerator, int firstHandler, byte[] syncObjectAvailable, int syncObjectToken)
        {
            // Exclusion blending overrides only the four DisconnectGroup overloads. The other base
            // operations keep their throwing or empty base behavior. Buffers, offsets and coverage
            // follow the same layout as the matching SymbolFactory overload.
            for (int m = 0; m < activeSyncObject; m++)
            {
                if (syncObjectAvailable[syncObjectToken + m] == 0)
                    continue;

                byte srcA, srcR, srcG, srcB;
                byte dstA, dstR, dstG, dstB;
                srcA = (byte)(previousGenerator[firstHandler + m] >> 24 & 255);
                srcR = (byte)(previousGenerator[firstHandler + m] >> 16 & 255);
                srcG = (byte)(previousGenerator[firstHandler + m] >> 8 & 255);
                srcB = (byte)(previousGenerator[firstHandler + m] & 255);

                //	patch opacity in
                if (syncObjectAvailable[syncObjectToken + m] < 255)
                {
                    // Unlike dodge, coverage below 255 scales all four channels, not only alpha.
                    // Example: srcR 200, coverage 128 gives (25600+255)>>8 = 100.
                    srcR = (byte)(srcR * syncObjectAvailable[syncObjectToken + m] + 255 >> 8);
                    srcG = (byte)(srcG * syncObjectAvailable[syncObjectToken + m] + 255 >> 8);
                    srcB = (byte)(srcB * syncObjectAvailable[syncObjectToken + m] + 255 >> 8);
                    srcA = (byte)(srcA * syncObjectAvailable[syncObjectToken + m] + 255 >> 8);
                }
                //	to make it faster
                if (srcA == 0)
                    continue;

                // The destination is unpacked from ARGB, with masking after the shift as in the
                // source.
                dstA = (byte)(queryPosition[lastFont + m] >> 24 & 255);
                dstR = (byte)(queryPosition[lastFont + m] >> 16 & 255);
                dstG = (byte)(queryPosition[lastFont + m] >> 8 & 255);
                dstB = (byte)(queryPosition[lastFont + m] & 255);
                // 255 - dstA weights the source color and 255 - srcA weights the destination
                // color, as in dodge.
                byte unpremultipliedSourceAlpha = (byte)(255 - dstA);
                byte unpremultipliedDestinationAlpha = (byte)(255 - srcA);

                // The alpha terms cancel algebraically: srcR*dstA + srcR*(255-dstA) = 255*srcR,
                // and likewise for dstR. This leaves (255*(s+d) - 2*s*d + 255)>>8, which stays in
                // 0..255. Examples: s 255, d 255 gives 255>>8 = 0; s 255, d 0 gives 255; s 128, d
                // 128 gives (65280-32768+255)>>8 = 127.
                dstR = (byte)(srcR * dstA + dstR * srcA - 2 * srcR * dstR + srcR * unpremultipliedSourceAlpha + dstR * unpremultipliedDestinationAlpha + 255 >> 8);
                dstG = (byte)(srcG * dstA + dstG * srcA - 2 * srcG * dstG + srcG * unpremultipliedSourceAlpha + dstG * unpremultipliedDestinationAlpha + 255 >> 8);
                dstB = (byte)(srcB * dstA + dstB * srcA - 2 * srcB * dstB + srcB * unpremultipliedSourceAlpha + dstB * unpremultipliedDestinationAlpha + 255 >> 8);
                // Same alpha union as dodge: srcA + dstA - (srcA*dstA+255)>>8.
                dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
                // Repacked as ARGB; a high alpha sets the sign bit, as in the dodge overloads.
                queryPosition[lastFont + m] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
            }
        }

        // solid color source, packed 32-bit destination
        internal override void DisconnectGroup(int[] queryPosition, int lastFont, int activeSyncObject, int previousGenerator, byte[] firstHandler, int syncObjectAvailable)
        {
            // Solid packed ARGB color into packed ints. Coverage comes from firstHandler at
            // syncObjectAvailable + m.
            for (int m = 0; m < activeSyncObject; m++)
            {
                if (firstHandler[syncObjectAvailable + m] == 0)
                    continue;

                byte srcA, srcR, srcG, srcB;
                byte dstA, dstR, dstG, dstB;
                // Re-unpacked for each pixel because the coverage step below overwrites all four
                // channels.
                srcA = (byte)(previousGenerator >> 24 & 255);
                srcR = (byte)(previousGenerator >> 16 & 255);
                srcG = (byte)(previousGenerator >> 8 & 255);
                srcB = (byte)(previousGenerator & 255);

                //	patch opacity in
                if (firstHandler[syncObjectAvailable + m] < 255)
                {
                    // All four channels are scaled by coverage, matching the per-pixel exclusion
                    // form.
                    srcR = (byte)(srcR * firstHandler[syncObjectAvailable + m] + 255 >> 8);
                    srcG = (byte)(srcG * firstHandler[syncObjectAvailable + m] + 255 >> 8);
                    srcB = (byte)(srcB * firstHandler[syncObjectAvailable + m] + 255 >> 8);
                    srcA = (byte)(srcA * firstHandler[syncObjectAvailable + m] + 255 >> 8);
                }
                //	to make it faster
                if (srcA == 0)
                    continue;

                dstA = (byte)(queryPosition[lastFont + m] >> 24 & 255);
                dstR = (byte)(queryPosition[lastFont + m] >> 16 & 255);
                dstG = (byte)(queryPosition[lastFont + m] >> 8 & 255);
                dstB = (byte)(queryPosition[lastFont + m] & 255);
                byte unpremultipliedSourceAlpha = (byte)(255 - dstA);
                byte unpremultipliedDestinationAlpha = (byte)(255 - srcA);

                // Same exclusion formula; only the source and destination alphas' effect on the
                // result alpha remains.
                dstR = (byte)(srcR * dstA + dstR * srcA - 2 * srcR * dstR + srcR * unpremultipliedSourceAlpha + dstR * unpremultipliedDestinationAlpha + 255 >> 8);
                dstG = (byte)(srcG * dstA + dstG * srcA - 2 * srcG * dstG + srcG * unpremultipliedSourceAlpha + dstG * unpremultipliedDestinationAlpha + 255 >> 8);
                dstB = (byte)(srcB * dstA + dstB * srcA - 2 * srcB * dstB + srcB * unpremultipliedSourceAlpha + dstB * unpremultipliedDestinationAlpha + 255 >> 8);
                dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
                queryPosition[lastFont + m] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
            }
        }

        // per-pixel source, four bytes per destination pixel
        internal override void DisconnectGroup(byte[] queryPosition, int lastFont, int activeSyncObject, byte[] previousGenerator, int firstHandler, byte[] syncObjectAvailable, int syncObjectToken)
        {
            // Four bytes per pixel, in R, G, B, A order, for source and destination; coverage is
            // one byte per pixel.
            for (int m = 0; m < activeSyncObject; m++)
            {
                if (syncObjectAvailable[syncObjectToken + m] == 0)
                    continue;

                byte srcA, srcR, srcG, srcB;
                byte dstA, dstR, dstG, dstB;
                // R, G, B, A order with stride four; alpha is the fourth byte.
                srcR = previousGenerator[firstHandler + 4 * m];
                srcG = previousGenerator[firstHandler + 4 * m + 1];
                srcB = previousGenerator[firstHandler + 4 * m + 2];
                srcA = previousGenerator[firstHandler + 4 * m + 3];

                //	patch opacity in
                if (syncObjectAvailable[syncObjectToken + m] < 255)
                {
                    srcR = (byte)(srcR * syncObjectAvailable[syncObjectToken + m] + 255 >> 8);
                    srcG = (byte)(srcG * syncObjectAvailable[syncObjectToken + m] + 255 >> 8);
                    srcB = (byte)(srcB * syncObjectAvailable[syncObjectToken + m] + 255 >> 8);
                    // Coverage scales all four channels, as in the packed exclusion overloads.
                    srcA = (byte)(srcA * syncObjectAvailable[syncObjectToken + m] + 255 >> 8);
                }
                //	to make it faster
                if (srcA == 0)
                    continue;

                // The destination is read in the same R, G, B, A byte order.
                dstR = queryPosition[lastFont + 4 * m];
                dstG = queryPosition[lastFont + 4 * m + 1];
                dstB = queryPosition[lastFont + 4 * m + 2];
                dstA = queryPosition[lastFont + 4 * m + 3];

                byte unpremultipliedSourceAlpha = (byte)(255 - dstA);
                byte unpremultipliedDestinationAlpha = (byte)(255 - srcA);

                // Same exclusion formula as the packed overloads.
                dstR = (byte)(srcR * dstA + dstR * srcA - 2 * srcR * dstR + srcR * unpremultipliedSourceAlpha + dstR * unpremultipliedDestinationAlpha + 255 >> 8);
                dstG = (byte)(srcG * dstA + dstG * srcA - 2 * srcG * dstG + srcG * unpremultipliedSourceAlpha + dstG * unpremultipliedDestinationAlpha + 255 >> 8);
                dstB = (byte)(srcB * dstA + dstB * srcA - 2 * srcB * dstB + srcB * unpremultipliedSourceAlpha + dstB * unpremultipliedDestinationAlpha + 255 >> 8);
                dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
                // Written back in R, G, B, A order at the offsets read.
                queryPosition[lastFont + 4 * m] = dstR;
                queryPosition[lastFont + 4 * m + 1] = dstG;
                queryPosition[lastFont + 4 * m + 2] = dstB;
                queryPosition[lastFont + 4 * m + 3] = dstA;
            }
        }

        // solid color source, four bytes per destination pixel
        internal override void DisconnectGroup(byte[] queryPosition, int lastFont, int activeSyncObject, int previousGenerator, byte[] firstHandler, int syncObjectAvailable)
        {
            // Solid packed ARGB color into a four-byte RGBA destination. Coverage comes from
            // firstHandler at syncObjectAvailable + m.
            for (int m = 0; m < activeSyncObject; m++)
            {
                if (firstHandler[syncObjectAvailable + m] == 0)
                    continue;

                byte srcA, srcR, srcG, srcB;
                byte dstA, dstR, dstG, dstB;
                // Unpacked from ARGB bit order, while the destination below is in R, G, B, A byte
                // order.
                srcA = (byte)(previousGenerator >> 24 & 255);
                srcR = (byte)(previousGenerator >> 16 & 255);
                srcG = (byte)(previousGenerator >> 8 & 255);
                srcB = (byte)(previousGenerator & 255);

                //	patch opacity in
                if (firstHandler[syncObjectAvailable + m] < 255)
                {
                    srcR = (byte)(srcR * firstHandler[syncObjectAvailable + m] + 255 >> 8);
                    srcG = (byte)(srcG * firstHandler[syncObjectAvailable + m] + 255 >> 8);
                    srcB = (byte)(srcB * firstHandler[syncObjectAvailable + m] + 255 >> 8);
                    // Coverage scales all four channels before the zero-alpha skip.
                    srcA = (byte)(srcA * firstHandler[syncObjectAvailable + m] + 255 >> 8);
                }
                //	to make it faster
                if (srcA == 0)
                    continue;

                // The destination stride is four bytes per pixel.
                dstR = queryPosition[lastFont + 4 * m];
                dstG = queryPosition[lastFont + 4 * m + 1];
                dstB = queryPosition[lastFont + 4 * m + 2];
                dstA = queryPosition[lastFont + 4 * m + 3];

                byte unpremultipliedSourceAlpha = (byte)(255 - dstA);
                byte unpremultipliedDestinationAlpha = (byte)(255 - srcA);
                // Same exclusion formula as the other overloads.
                dstR = (byte)(srcR * dstA + dstR * srcA - 2 * srcR * dstR + srcR * unpremultipliedSourceAlpha + dstR * unpremultipliedDestinationAlpha + 255 >> 8);
                dstG = (byte)(srcG * dstA + dstG * srcA - 2 * srcG * dstG + srcG * unpremultipliedSourceAlpha + dstG * unpremultipliedDestinationAlpha + 255 >> 8);
                dstB = (byte)(srcB * dstA + dstB * srcA - 2 * srcB * dstB + srcB * unpremultipliedSourceAlpha + dstB * unpremultipliedDestinationAlpha + 255 >> 8);
                dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
                // Written back in R, G, B, A order.
                queryPosition[lastFont + 4 * m] = dstR;
                queryPosition[lastFont + 4 * m + 1] = dstG;
                queryPosition[lastFont + 4 * m + 2] = dstB;
                queryPosition[lastFont + 4 * m + 3] = dstA;
            }
        }
    }
}
