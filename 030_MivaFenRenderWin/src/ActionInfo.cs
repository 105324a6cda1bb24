/*
 * Blends a run of source pixels into a destination run with the per-channel formula Sca + Dca −
 * 2·min(Sca·Da, Dca·Sa), weighted by a coverage mask of one byte per pixel. The four JoinMemory
 * overloads cover two destination layouts: int arrays of packed ARGB and byte arrays of R, G, B, A
 * quads. Each takes either a per-pixel source array or one packed ARGB colour. Every overload
 * skips pixels whose coverage is 0 and scales all four source channels by partial coverage. It
 * leaves the destination untouched when the scaled source alpha is 0, and otherwise writes the
 * blended pixel back in place. Colour channels enter the formula as stored, with no multiply or
 * divide by alpha.
 */
using System;
using System.Linq;

namespace MivaFen.Render.Win
{
    internal class ActionInfo : DeviceSet
    {
        public ActionInfo()
        {
        }

        /// <summary>
        /// Blends valuesAvailable pixels. The destination ints start at urlDisposed, the source
        /// ints at parentWrapper and the coverage bytes at outputDisposed, and all three advance
        /// one element per pixel. Each int holds alpha in bits 24–31, red in 16–23, green in 8–15
        /// and blue in 0–7.
        /// </summary>
        internal override void JoinMemory(int[] userDataCollection, int urlDisposed, int valuesAvailable, int[] captionSet, int parentWrapper, byte[] variableHeader, int outputDisposed)
        {
            //: Compute result = Sca + Dca - 2.min(Sca.Da, Dca.Sa)
            for (int counter = 0; counter < valuesAvailable; counter++)
            {
                // Zero coverage leaves the destination pixel as it is and skips all arithmetic.
                if (variableHeader[(outputDisposed) + counter] == 0) continue;
                byte sa, sr, sg, sb;
                byte da, dr, dg, db;

                // The & 0xff mask matters for the alpha shift: an int whose top byte is 128 or
                // more is negative, and >> 24 sign-extends it.
                sa = (byte)((captionSet[(parentWrapper) + counter] >> 24) & 0xff);
                sr = (byte)((captionSet[(parentWrapper) + counter] >> 16) & 0xff);
                sg = (byte)((captionSet[(parentWrapper) + counter] >> 8) & 0xff);
                sb = (byte)((captionSet[(parentWrapper) + counter]) & 0xff);

                // Coverage of 255 means full weight, so the multiply is skipped. Below that, (x·m
                // + 255) >> 8 approximates x·m/255; for example, sr = 200 and m = 128 give (25600
                // + 255) >> 8 = 100.
                if (variableHeader[(outputDisposed) + counter] < 255)
                {
                    sr = (byte)((sr * variableHeader[(outputDisposed) + counter] + 255) >> 8);
                    sg = (byte)((sg * variableHeader[(outputDisposed) + counter] + 255) >> 8);
                    sb = (byte)((sb * variableHeader[(outputDisposed) + counter] + 255) >> 8);
                    sa = (byte)((sa * variableHeader[(outputDisposed) + counter] + 255) >> 8);
                }
                // When the source alpha is 0, either as stored or after coverage scaling, the
                // destination is neither read nor written.
                if (sa != 0)
                {
                    da = (byte)((userDataCollection[(urlDisposed) + counter] >> 24) & 0xff);
                    dr = (byte)((userDataCollection[(urlDisposed) + counter] >> 16) & 0xff);
                    dg = (byte)((userDataCollection[(urlDisposed) + counter] >> 8) & 0xff);
                    db = (byte)((userDataCollection[(urlDisposed) + counter]) & 0xff);
                    // The 2·min(Sca·Da, Dca·Sa)/255 term uses the same + 255 >> 8 rounding. With
                    // sr = 200, dr = 100 and both alphas 255, min gives 25500, (51000 + 255) >> 8
                    // = 200, and the channel becomes 200 + 100 − 200 = 100.
                    dr = (byte)( sr + dr - (((2 * System.Math.Min(sr * da, dr * sa)) + 255) >> 8) );
                    dg = (byte)( sg + dg - (((2 * System.Math.Min(sg * da, dg * sa)) + 255) >> 8) );
                    db = (byte)( sb + db - (((2 * System.Math.Min(sb * da, db * sa)) + 255) >> 8) );
                    // Result alpha is Sa + Da − Sa·Da/255. With sa = 255 and da = 128 it is 255 +
                    // 128 − 128 = 255, and for any da a scaled source alpha of 255 yields 255.
                    da = (byte)( sa + da - (((sa * da) + 255) >> 8) );
                    // Repacked in the same ARGB layout it was read from; an alpha of 128 or more
                    // lands in the sign bit, which the unpacking mask above handles.
                    userDataCollection[(urlDisposed) + counter] = ((da << 24) + (dr << 16) + (dg << 8) + db);
                }
            }
        }

        /// <summary>
        /// Same blend with one packed ARGB colour in captionSet applied across the whole run. Here
        /// parentWrapper is the coverage array and variableHeader its start index.
        /// </summary>
        internal override void JoinMemory(int[] userDataCollection, int urlDisposed, int valuesAvailable, int captionSet, byte[] parentWrapper, int variableHeader)
        {
            //: Compute result = Sca + Dca - 2.min(Sca.Da, Dca.Sa)
            byte sa, sr, sg, sb;
            byte da, dr, dg, db;
            for (int counter = 0; counter < valuesAvailable; counter++)
            {
                if (parentWrapper[(variableHeader) + counter] == 0) continue;
                // The colour is unpacked again for every pixel because coverage scaling below
                // overwrites sa, sr, sg and sb, and each pixel must start from the unscaled
                // colour.
                sa = (byte)((captionSet >> 24) & 0xff);
                sr = (byte)((captionSet >> 16) & 0xff);
                sg = (byte)((captionSet >> 8) & 0xff);
                sb = (byte)((captionSet) & 0xff);

                if (parentWrapper[(variableHeader) + counter] < 255)
                {
                    sr = (byte)((sr * parentWrapper[(variableHeader) + counter] + 255) >> 8);
                    sg = (byte)((sg * parentWrapper[(variableHeader) + counter] + 255) >> 8);
                    sb = (byte)((sb * parentWrapper[(variableHeader) + counter] + 255) >> 8);
                    sa = (byte)((sa * parentWrapper[(variableHeader) + counter] + 255) >> 8);
                }
                if (sa != 0)
                {
                    da = (byte)((userDataCollection[(urlDisposed) + counter] >> 24) & 0xff);
                    dr = (byte)((userDataCollection[(urlDisposed) + counter] >> 16) & 0xff);
                    dg = (byte)((userDataCollection[(urlDisposed) + counter] >> 8) & 0xff);
                    db = (byte)((userDataCollection[(urlDisposed) + counter]) & 0xff);
                    dr = (byte)( sr + dr - (((2 * System.Math.Min(sr * da, dr * sa)) + 255) >> 8) );
                    dg = (byte)( sg + dg - (((2 * System.Math.Min(sg * da, dg * sa)) + 255) >> 8) );
                    db = (byte)( sb + db - (((2 * System.Math.Min(sb * da, db * sa)) + 255) >> 8) );
                    da = (byte)( sa + da - (((sa * da) + 255) >> 8) );
                    userDataCollection[(urlDisposed) + counter] = ((da << 24) + (dr << 16) + (dg << 8) + db);
                }
            }
        }

        /// <summary>
        /// Byte-array variant: each pixel takes four bytes in R, G, B, A order. Source and
        /// destination indices step by counter·4 from parentWrapper and urlDisposed, while the
        /// coverage index still steps by one.
        /// </summary>
        internal override void JoinMemory(byte[] userDataCollection, int urlDisposed, int valuesAvailable, byte[] captionSet, int parentWrapper, byte[] variableHeader, int outputDisposed)
        {
            //: Compute result = Sca + Dca - 2.min(Sca.Da, Dca.Sa)
            for (int counter = 0; counter < valuesAvailable; counter++)
            {
                if (variableHeader[(outputDisposed) + counter] == 0) continue;
                byte sa, sr, sg, sb;
                byte da, dr, dg, db;

                // The source bytes are read in R, G, B, A order, unlike the packed int layout
                // where alpha sits in the top byte.
                sr = captionSet[(parentWrapper) + (counter * 4)];
                sg = captionSet[(parentWrapper) + (counter * 4) + 1];
                sb = captionSet[(parentWrapper) + (counter * 4) + 2];
                sa = captionSet[(parentWrapper) + (counter * 4) + 3];

                if (variableHeader[(outputDisposed) + counter] < 255)
                {
                    sr = (byte)((sr * variableHeader[(outputDisposed) + counter] + 255) >> 8);
                    sg = (byte)((sg * variableHeader[(outputDisposed) + counter] + 255) >> 8);
                    sb = (byte)((sb * variableHeader[(outputDisposed) + counter] + 255) >> 8);
                    sa = (byte)((sa * variableHeader[(outputDisposed) + counter] + 255) >> 8);
                }
                if (sa != 0)
                {
                    dr = userDataCollection[(urlDisposed) + (counter * 4)];
                    dg = userDataCollection[(urlDisposed) + (counter * 4) + 1];
                    db = userDataCollection[(urlDisposed) + (counter * 4) + 2];
                    da = userDataCollection[(urlDisposed) + (counter * 4) + 3];
                    dr = (byte)( sr + dr - (((2 * System.Math.Min(sr * da, dr * sa)) + 255) >> 8) );
                    dg = (byte)( sg + dg - (((2 * System.Math.Min(sg * da, dg * sa)) + 255) >> 8) );
                    db = (byte)( sb + db - (((2 * System.Math.Min(sb * da, db * sa)) + 255) >> 8) );
                    da = (byte)( sa + da - (((sa * da) + 255) >> 8) );
                    // Channels are stored back in the same R, G, B, A order they were read in.
                    userDataCollection[(urlDisposed) + (counter * 4)] = dr;
                    userDataCollection[(urlDisposed) + (counter * 4) + 1] = dg;
                    userDataCollection[(urlDisposed) + (counter * 4) + 2] = db;
                    userDataCollection[(urlDisposed) + (counter * 4) + 3] = da;
                }
            }
        }

        /// <summary>
        /// Blends a packed ARGB int colour into a four-byte R, G, B, A destination. The colour
        /// keeps alpha in its top byte, while the destination stores alpha as the fourth byte of
        /// each pixel.
        /// </summary>
        internal override void JoinMemory(byte[] userDataCollection, int urlDisposed, int valuesAvailable, int captionSet, byte[] parentWrapper, int variableHeader)
        {
            //: Compute result = Sca + Dca - 2.min(Sca.Da, Dca.Sa)
            byte sa, sr, sg, sb;
            byte da, dr, dg, db;
            for (int counter = 0; counter < valuesAvailable; counter++)
            {
                if (parentWrapper[(variableHeader) + counter] == 0) continue;
                // Reloaded on each pixel for the same reason as in the int-destination overload:
                // coverage scaling overwrites these locals.
                sa = (byte)((captionSet >> 24) & 0xff);
                sr = (byte)((captionSet >> 16) & 0xff);
                sg = (byte)((captionSet >> 8) & 0xff);
                sb = (byte)((captionSet) & 0xff);

                if (parentWrapper[(variableHeader) + counter] < 255)
                {
                    sr = (byte)((sr * parentWrapper[(variableHeader) + counter] + 255) >> 8);
                    sg = (byte)((sg * parentWrapper[(variableHeader) + counter] + 255) >> 8);
                    sb = (byte)((sb * parentWrapper[(variableHeader) + counter] + 255) >> 8);
                    sa = (byte)((sa * parentWrapper[(variableHeader) + counter] + 255) >> 8);
                }
                if (sa != 0)
                {
                    dr = userDataCollection[(urlDisposed) + (counter * 4)];
                    dg = userDataCollection[(urlDisposed) + (counter * 4) + 1];
                    db = userDataCollection[(urlDisposed) + (counter * 4) + 2];
                    da = userDataCollection[(urlDisposed) + (counter * 4) + 3];
                    dr = (byte)( sr + dr - (((2 * System.Math.Min(sr * da, dr * sa)) + 255) >> 8) );
                    dg = (byte)( sg + dg - (((2 * System.Math.Min(sg * da, dg * sa)) + 255) >> 8) );
                    db = (byte)( sb + db - (((2 * System.Math.Min(sb * da, db * sa)) + 255) >> 8) );
                    da = (byte)( sa + da - (((sa * da) + 255) >> 8) );
                    userDataCollection[(urlDisposed) + (counter * 4)] = dr;
                    userDataCollection[(urlDisposed) + (counter * 4) + 1] = dg;
                    userDataCollection[(urlDisposed) + (counter * 4) + 2] = db;
                    userDataCollection[(urlDisposed) + (counter * 4) + 3] = da;
                }
            }
        }
    }
}
