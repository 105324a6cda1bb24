/*
 * Blends source pixels into a destination with the per-channel formula max(Sc·Ba, Bc·Sa) + Sc·(1 −
 * Ba) + Bc·(1 − Sa), weighted by a coverage mask of one byte per pixel. Coverage scales only the
 * source alpha, and both colours are then multiplied by their own alpha. Where the destination has
 * an alpha channel, the result is divided by the new alpha before storing. The overloads differ in
 * pixel layout: packed ARGB ints and four-byte RGBA (JoinMemory), three-byte and one-byte
 * destinations treated as opaque (CheckStub, UpdateGroup), and two-byte value-plus-alpha
 * (JoinSymbol). Each takes a per-pixel source array or one packed colour.
 */
using System;
using System.Linq;

namespace MivaFen.Render.Win
{
    internal class MethodResolver : DeviceSet
    {
        public MethodResolver()
        {
        }

        /// <summary>
        /// The int destination and int source are both packed ARGB with alpha in bits 24–31, one
        /// element per pixel. Coverage bytes start at outputDisposed.
        /// </summary>
        internal override void JoinMemory(int[] userDataCollection, int urlDisposed, int valuesAvailable, int[] captionSet, int parentWrapper, byte[] variableHeader, int outputDisposed)
        {
            //: Compute result = max(Sc.Ba, Bc.Sa) + Sc.(1 - Ba) + Bc.(1 - Sa)
            for (int counter = 0; counter < valuesAvailable; counter++)
            {
                if (variableHeader[(outputDisposed) + counter] == 0) continue;
                byte ba, br, bg, bb;
                byte sa, sr, sg, sb;
                byte dr, dg, db;
                byte invBa, invSa;

                sa = (byte)((captionSet[(parentWrapper) + counter] >> 24) & 0xff);
                sr = (byte)((captionSet[(parentWrapper) + counter] >> 16) & 0xff);
                sg = (byte)((captionSet[(parentWrapper) + counter] >> 8) & 0xff);
                sb = (byte)((captionSet[(parentWrapper) + counter]) & 0xff);

                // Only alpha is scaled by coverage here, since the colour is multiplied by that
                // scaled alpha just below; scaling the colour as well would apply coverage twice.
                if (variableHeader[(outputDisposed) + counter] < 255)
                {
                    sa = (byte)((sa * variableHeader[(outputDisposed) + counter] + 255) >> 8);
                }
                // A zero alpha leaves the destination unchanged and also keeps the division by
                // result alpha further down away from zero.
                if (sa != 0)
                {
                    // Multiplies the source colour by its alpha, using (x·a + 255) >> 8 as an
                    // approximate x·a/255.
                    sr = (byte)((sr * sa + 255) >> 8);
                    sg = (byte)((sg * sa + 255) >> 8);
                    sb = (byte)((sb * sa + 255) >> 8);

                    ba = (byte)((userDataCollection[(urlDisposed) + counter] >> 24) & 0xff);
                    br = (byte)((userDataCollection[(urlDisposed) + counter] >> 16) & 0xff);
                    bg = (byte)((userDataCollection[(urlDisposed) + counter] >> 8) & 0xff);
                    bb = (byte)((userDataCollection[(urlDisposed) + counter]) & 0xff);

                    // The destination colour is multiplied by its own alpha into dr, dg and db.
                    // Meanwhile br, bg and bb keep the stored values until the blended result
                    // overwrites them.
                    dr = (byte)((br * ba + 255) >> 8);
                    dg = (byte)((bg * ba + 255) >> 8);
                    db = (byte)((bb * ba + 255) >> 8);
                    // invBa and invSa are 1 − Ba and 1 − Sa on the 0–255 scale. Each of the three
                    // products below is at most 255·255, so their sum fits easily in an int before
                    // the >> 8.
                    invBa = (byte)(255 - ba);
                    invSa = (byte)(255 - sa);
                    // With sr = 200, br = 100 and both alphas 255, the alpha products give 200 and
                    // 100 and both inverses are 0. Then (max(51000, 25500) + 255) >> 8 = 200, the
                    // larger channel.
                    br = (byte)((System.Math.Max(sr * ba, dr * sa) + sr * invBa + dr * invSa + 255) >> 8);
                    bg = (byte)((System.Math.Max(sg * ba, dg * sa) + sg * invBa + dg * invSa + 255) >> 8);
                    bb = (byte)((System.Math.Max(sb * ba, db * sa) + sb * invBa + db * invSa + 255) >> 8);

                    // Result alpha is Sa + Ba − Sa·Ba/255. Because (sa·ba + 255) >> 8 never
                    // exceeds ba, the result is at least sa, which the sa != 0 check makes
                    // nonzero. The divisions below therefore cannot divide by zero.
                    ba = (byte)(sa + ba - ((sa * ba + 255) >> 8));
                    // Adding ba >> 1 rounds the division to nearest, and Min keeps the quotient
                    // within a byte. For example, a blended 100 with result alpha 200 gives (25500
                    // + 100) / 200 = 128.
                    br = (byte)System.Math.Min(255, (br * 255 + (ba >> 1)) / ba);
                    bg = (byte)System.Math.Min(255, (bg * 255 + (ba >> 1)) / ba);
                    bb = (byte)System.Math.Min(255, (bb * 255 + (ba >> 1)) / ba);
                    // The result channels come out of the premultiplied formula and are divided
                    // by the result alpha before being written back.
                    userDataCollection[(urlDisposed) + counter] = ((ba << 24) + (br << 16) + (bg << 8) + bb);
                }
            }
        }

        /// <summary>
        /// Applies one packed ARGB colour in captionSet across an int destination. The colour
        /// channels are unpacked once before the loop because nothing in the loop overwrites them.
        /// </summary>
        internal override void JoinMemory(int[] userDataCollection, int urlDisposed, int valuesAvailable, int captionSet, byte[] parentWrapper, int variableHeader)
        {
            //: Compute result = max(Sc.Ba, Bc.Sa) + Sc.(1 - Ba) + Bc.(1 - Sa)
            byte ba, br, bg, bb;
            byte sa, sr, sg, sb;
            byte pr, pg, pb;
            byte dr, dg, db;
            byte invBa, invSa;

            sr = (byte)((captionSet >> 16) & 0xff);
            sg = (byte)((captionSet >> 8) & 0xff);
            sb = (byte)((captionSet) & 0xff);

            for (int counter = 0; counter < valuesAvailable; counter++)
            {
                if (parentWrapper[(variableHeader) + counter] == 0) continue;
                // Alpha is reloaded for every pixel because coverage scaling changes it.
                sa = (byte)((captionSet >> 24) & 0xff);

                if (parentWrapper[(variableHeader) + counter] < 255)
                {
                    sa = (byte)((sa * parentWrapper[(variableHeader) + counter] + 255) >> 8);
                }
                if (sa != 0)
                {
                    // The alpha-multiplied values go into pr, pg and pb so that sr, sg and sb stay
                    // unscaled for the next pixel. Writing into sr would compound the multiply
                    // across the run.
                    pr = (byte)((sr * sa + 255) >> 8);
                    pg = (byte)((sg * sa + 255) >> 8);
                    pb = (byte)((sb * sa + 255) >> 8);

                    ba = (byte)((userDataCollection[(urlDisposed) + counter] >> 24) & 0xff);
                    br = (byte)((userDataCollection[(urlDisposed) + counter] >> 16) & 0xff);
                    bg = (byte)((userDataCollection[(urlDisposed) + counter] >> 8) & 0xff);
                    bb = (byte)((userDataCollection[(urlDisposed) + counter]) & 0xff);
                    dr = (byte)((br * ba + 255) >> 8);
                    dg = (byte)((bg * ba + 255) >> 8);
                    db = (byte)((bb * ba + 255) >> 8);
                    invBa = (byte)(255 - ba);
                    invSa = (byte)(255 - sa);
                    br = (byte)((System.Math.Max(pr * ba, dr * sa) + pr * invBa + dr * invSa + 255) >> 8);
                    bg = (byte)((System.Math.Max(pg * ba, dg * sa) + pg * invBa + dg * invSa + 255) >> 8);
                    bb = (byte)((System.Math.Max(pb * ba, db * sa) + pb * invBa + db * invSa + 255) >> 8);
                    ba = (byte)(sa + ba - ((sa * ba + 255) >> 8));
                    br = (byte)System.Math.Min(255, (br * 255 + (ba >> 1)) / ba);
                    bg = (byte)System.Math.Min(255, (bg * 255 + (ba >> 1)) / ba);
                    bb = (byte)System.Math.Min(255, (bb * 255 + (ba >> 1)) / ba);
                    userDataCollection[(urlDisposed) + counter] = ((ba << 24) + (br << 16) + (bg << 8) + bb);
                }
            }
        }

        /// <summary>
        /// Byte-array variant with four bytes per pixel in R, G, B, A order on both sides; coverage
        /// still advances one byte per pixel.
        /// </summary>
        internal override void JoinMemory(byte[] userDataCollection, int urlDisposed, int valuesAvailable, byte[] captionSet, int parentWrapper, byte[] variableHeader, int outputDisposed)
        {
            //: Compute result = max(Sc.Ba, Bc.Sa) + Sc.(1 - Ba) + Bc.(1 - Sa)
            for (int counter = 0; counter < valuesAvailable; counter++)
            {
                if (variableHeader[(outputDisposed) + counter] == 0) continue;
                byte ba, br, bg, bb;
                byte sa, sr, sg, sb;
                byte dr, dg, db;
                byte invBa, invSa;

                sr = captionSet[(parentWrapper) + (counter * 4)];
                sg = captionSet[(parentWrapper) + (counter * 4) + 1];
                sb = captionSet[(parentWrapper) + (counter * 4) + 2];
                sa = captionSet[(parentWrapper) + (counter * 4) + 3];

                if (variableHeader[(outputDisposed) + counter] < 255)
                {
                    sa = (byte)((sa * variableHeader[(outputDisposed) + counter] + 255) >> 8);
                }
                if (sa != 0)
                {
                    sr = (byte)((sr * sa + 255) >> 8);
                    sg = (byte)((sg * sa + 255) >> 8);
                    sb = (byte)((sb * sa + 255) >> 8);

                    // The destination bytes are read in R, G, B, A order, then multiplied by their
                    // alpha just below.
                    br = userDataCollection[(urlDisposed) + (counter * 4)];
                    bg = userDataCollection[(urlDisposed) + (counter * 4) + 1];
                    bb = userDataCollection[(urlDisposed) + (counter * 4) + 2];
                    ba = userDataCollection[(urlDisposed) + (counter * 4) + 3];

                    dr = (byte)((br * ba + 255) >> 8);
                    dg = (byte)((bg * ba + 255) >> 8);
                    db = (byte)((bb * ba + 255) >> 8);
                    invBa = (byte)(255 - ba);
                    invSa = (byte)(255 - sa);
                    br = (byte)((System.Math.Max(sr * ba, dr * sa) + sr * invBa + dr * invSa + 255) >> 8);
                    bg = (byte)((System.Math.Max(sg * ba, dg * sa) + sg * invBa + dg * invSa + 255) >> 8);
                    bb = (byte)((System.Math.Max(sb * ba, db * sa) + sb * invBa + db * invSa + 255) >> 8);

                    ba = (byte)(sa + ba - ((sa * ba + 255) >> 8));
                    br = (byte)System.Math.Min(255, (br * 255 + (ba >> 1)) / ba);
                    bg = (byte)System.Math.Min(255, (bg * 255 + (ba >> 1)) / ba);
                    bb = (byte)System.Math.Min(255, (bb * 255 + (ba >> 1)) / ba);
                    // Stored back in the R, G, B, A order they were read in.
                    userDataCollection[(urlDisposed) + (counter * 4)] = br;
                    userDataCollection[(urlDisposed) + (counter * 4) + 1] = bg;
                    userDataCollection[(urlDisposed) + (counter * 4) + 2] = bb;
                    userDataCollection[(urlDisposed) + (counter * 4) + 3] = ba;
                }
            }
        }

        /// <summary>
        /// Blends a packed ARGB colour into a four-byte R, G, B, A destination. As in the int
        /// overload, the colour is unpacked once and multiplied by the per-pixel alpha into pr, pg
        /// and pb.
        /// </summary>
        internal override void JoinMemory(byte[] userDataCollection, int urlDisposed, int valuesAvailable, int captionSet, byte[] parentWrapper, int variableHeader)
        {
            //: Compute result = max(Sc.Ba, Bc.Sa) + Sc.(1 - Ba) + Bc.(1 - Sa)
            byte ba, br, bg, bb;
            byte sa, sr, sg, sb;
            byte pr, pg, pb;
            byte dr, dg, db;
            byte invBa, invSa;

            sr = (byte)((captionSet >> 16) & 0xff);
            sg = (byte)((captionSet >> 8) & 0xff);
            sb = (byte)((captionSet) & 0xff);

            for (int counter = 0; counter < valuesAvailable; counter++)
            {
                if (parentWrapper[(variableHeader) + counter] == 0) continue;
                sa = (byte)((captionSet >> 24) & 0xff);

                if (parentWrapper[(variableHeader) + counter] < 255)
                {
                    sa = (byte)((sa * parentWrapper[(variableHeader) + counter] + 255) >> 8);
                }
                if (sa != 0)
                {
                    pr = (byte)((sr * sa + 255) >> 8);
                    pg = (byte)((sg * sa + 255) >> 8);
                    pb = (byte)((sb * sa + 255) >> 8);

                    br = userDataCollection[(urlDisposed) + (counter * 4)];
                    bg = userDataCollection[(urlDisposed) + (counter * 4) + 1];
                    bb = userDataCollection[(urlDisposed) + (counter * 4) + 2];
                    ba = userDataCollection[(urlDisposed) + (counter * 4) + 3];
                    dr = (byte)((br * ba + 255) >> 8);
                    dg = (byte)((bg * ba + 255) >> 8);
                    db = (byte)((bb * ba + 255) >> 8);
                    invBa = (byte)(255 - ba);
                    invSa = (byte)(255 - sa);
                    br = (byte)((System.Math.Max(pr * ba, dr * sa) + pr * invBa + dr * invSa + 255) >> 8);
                    bg = (byte)((System.Math.Max(pg * ba, dg * sa) + pg * invBa + dg * invSa + 255) >> 8);
                    bb = (byte)((System.Math.Max(pb * ba, db * sa) + pb * invBa + db * invSa + 255) >> 8);
                    ba = (byte)(sa + ba - ((sa * ba + 255) >> 8));
                    br = (byte)System.Math.Min(255, (br * 255 + (ba >> 1)) / ba);
                    bg = (byte)System.Math.Min(255, (bg * 255 + (ba >> 1)) / ba);
                    bb = (byte)System.Math.Min(255, (bb * 255 + (ba >> 1)) / ba);
                    userDataCollection[(urlDisposed) + (counter * 4)] = br;
                    userDataCollection[(urlDisposed) + (counter * 4) + 1] = bg;
                    userDataCollection[(urlDisposed) + (counter * 4) + 2] = bb;
                    userDataCollection[(urlDisposed) + (counter * 4) + 3] = ba;
                }
            }
        }

        /// <summary>
        /// Blends a four-byte R, G, B, A source into a destination of three bytes per pixel (stride
        /// counter·3) with no alpha byte. ba is fixed at 255 for the formula.
        /// </summary>
        internal override void CheckStub(byte[] userDataCollection, int urlDisposed, int valuesAvailable, byte[] captionSet, int parentWrapper, byte[] variableHeader, int outputDisposed)
        {
            byte ba = 255; //Destination has no alpha channel, it is always opaque.
            for (int counter = 0; counter < valuesAvailable; counter++)
            {
                if (variableHeader[(outputDisposed) + counter] == 0) continue;
                byte br, bg, bb;
                byte sa, sr, sg, sb;
                byte dr, dg, db;
                byte invBa, invSa;

                sr = captionSet[(parentWrapper) + (counter * 4)];
                sg = captionSet[(parentWrapper) + (counter * 4) + 1];
                sb = captionSet[(parentWrapper) + (counter * 4) + 2];
                sa = captionSet[(parentWrapper) + (counter * 4) + 3];

                if (variableHeader[(outputDisposed) + counter] < 255)
                {
                    sa = (byte)((sa * variableHeader[(outputDisposed) + counter] + 255) >> 8);
                }
                if (sa != 0)
                {
                    sr = (byte)((sr * sa + 255) >> 8);
                    sg = (byte)((sg * sa + 255) >> 8);
                    sb = (byte)((sb * sa + 255) >> 8);

                    br = userDataCollection[(urlDisposed) + (counter * 3)];
                    bg = userDataCollection[(urlDisposed) + (counter * 3) + 1];
                    bb = userDataCollection[(urlDisposed) + (counter * 3) + 2];
                    // With ba = 255 this multiply leaves the value unchanged; for example, br =
                    // 100 gives (25500 + 255) >> 8 = 100. invBa is 0, so the Sc·(1 − Ba) term
                    // drops out.
                    dr = (byte)((br * ba + 255) >> 8);
                    dg = (byte)((bg * ba + 255) >> 8);
                    db = (byte)((bb * ba + 255) >> 8);
                    invBa = (byte)(255 - ba);
                    invSa = (byte)(255 - sa);
                    // No result alpha is computed or divided out: with Ba = 255, Sa + 255 − Sa
                    // would give 255 anyway, so the blended values are stored as they are.
                    br = (byte)((System.Math.Max(sr * ba, dr * sa) + sr * invBa + dr * invSa + 255) >> 8);
                    bg = (byte)((System.Math.Max(sg * ba, dg * sa) + sg * invBa + dg * invSa + 255) >> 8);
                    bb = (byte)((System.Math.Max(sb * ba, db * sa) + sb * invBa + db * invSa + 255) >> 8);
                    userDataCollection[(urlDisposed) + (counter * 3)] = br;
                    userDataCollection[(urlDisposed) + (counter * 3) + 1] = bg;
                    userDataCollection[(urlDisposed) + (counter * 3) + 2] = bb;
                }
            }
        }

        /// <summary>
        /// Blends a packed ARGB colour into the three-byte opaque destination. The colour is
        /// unpacked once, while alpha is reloaded and multiplied into pr, pg and pb for every
        /// pixel.
        /// </summary>
        internal override void CheckStub(byte[] userDataCollection, int urlDisposed, int valuesAvailable, int captionSet, byte[] parentWrapper, int variableHeader)
        {
            byte ba = 255; //Destination has no alpha channel, it is always opaque.
            byte br, bg, bb;
            byte sa, sr, sg, sb;
            byte pr, pg, pb;
            byte dr, dg, db;
            byte invBa, invSa;
            sr = (byte)((captionSet >> 16) & 0xff);
            sg = (byte)((captionSet >> 8) & 0xff);
            sb = (byte)((captionSet) & 0xff);

            for (int counter = 0; counter < valuesAvailable; counter++)
            {
                if (parentWrapper[(variableHeader) + counter] == 0) continue;
                sa = (byte)((captionSet >> 24) & 0xff);

                if (parentWrapper[(variableHeader) + counter] < 255)
                {
                    sa = (byte)((sa * parentWrapper[(variableHeader) + counter] + 255) >> 8);
                }
                if (sa != 0)
                {
                    pr = (byte)((sr * sa + 255) >> 8);
                    pg = (byte)((sg * sa + 255) >> 8);
                    pb = (byte)((sb * sa + 255) >> 8);

                    br = userDataCollection[(urlDisposed) + (counter * 3)];
                    bg = userDataCollection[(urlDisposed) + (counter * 3) + 1];
                    bb = userDataCollection[(urlDisposed) + (counter * 3) + 2];
                    dr = (byte)((br * ba + 255) >> 8);
                    dg = (byte)((bg * ba + 255) >> 8);
                    db = (byte)((bb * ba + 255) >> 8);
                    invBa = (byte)(255 - ba);
                    invSa = (byte)(255 - sa);
                    br = (byte)((System.Math.Max(pr * ba, dr * sa) + pr * invBa + dr * invSa + 255) >> 8);
                    bg = (byte)((System.Math.Max(pg * ba, dg * sa) + pg * invBa + dg * invSa + 255) >> 8);
                    bb = (byte)((System.Math.Max(pb * ba, db * sa) + pb * invBa + db * invSa + 255) >> 8);
                    userDataCollection[(urlDisposed) + (counter * 3)] = br;
                    userDataCollection[(urlDisposed) + (counter * 3) + 1] = bg;
                    userDataCollection[(urlDisposed) + (counter * 3) + 2] = bb;
                }
            }
        }

        /// <summary>
        /// Blends a source of two bytes per pixel (value, then alpha) into a destination of one
        /// byte per pixel with no alpha. Only that one channel is blended, with the same formula
        /// and ba fixed at 255.
        /// </summary>
        internal override void UpdateGroup(byte[] userDataCollection, int urlDisposed, int valuesAvailable, byte[] captionSet, int parentWrapper, byte[] variableHeader, int outputDisposed)
        {
            byte ba = 255; //Destination has no alpha channel, it is always opaque.
            for (int counter = 0; counter < valuesAvailable; counter++)
            {
                if (variableHeader[(outputDisposed) + counter] == 0) continue;
                byte br;
                byte sa, sb;
                byte db;
                byte invBa, invSa;

                // Index counter·2 picks the value byte and counter·2 + 1 picks the alpha byte of
                // each source pixel.
                sb = captionSet[(parentWrapper) + (counter * 2)];
                sa = captionSet[(parentWrapper) + (counter * 2) + 1];

                if (variableHeader[(outputDisposed) + counter] < 255)
                {
                    sa = (byte)((sa * variableHeader[(outputDisposed) + counter] + 255) >> 8);
                }
                if (sa != 0)
                {
                    sb = (byte)((sb * sa + 255) >> 8);

                    // The destination advances one byte per pixel, the same step as the coverage
                    // index.
                    br = userDataCollection[(urlDisposed) + counter];
                    db = (byte)((br * ba + 255) >> 8);
                    invBa = (byte)(255 - ba);
                    invSa = (byte)(255 - sa);
                    br = (byte)((System.Math.Max(sb * ba, db * sa) + sb * invBa + db * invSa + 255) >> 8);
                    userDataCollection[(urlDisposed) + counter] = br;
                }
            }
        }

        /// <summary>
        /// Takes one two-byte colour packed in captionSet, with the value in bits 0–7 and the alpha
        /// in bits 8–15. Higher bits are ignored.
        /// </summary>
        internal override void UpdateGroup(byte[] userDataCollection, int urlDisposed, int valuesAvailable, int captionSet, byte[] parentWrapper, int variableHeader)
        {
            byte ba = 255; //Destination has no alpha channel, it is always opaque.
            byte br;
            byte sa, sb;
            byte pb;
            byte db;
            byte invBa, invSa;
            sb = (byte)(captionSet & 0xff);

            for (int counter = 0; counter < valuesAvailable; counter++)
            {
                if (parentWrapper[(variableHeader) + counter] == 0) continue;
                sa = (byte)((captionSet >> 8) & 0xff);

                if (parentWrapper[(variableHeader) + counter] < 255)
                {
                    sa = (byte)((sa * parentWrapper[(variableHeader) + counter] + 255) >> 8);
                }
                if (sa != 0)
                {
                    // The alpha-multiplied value goes into pb so that sb keeps the unscaled value
                    // for later pixels.
                    pb = (byte)((sb * sa + 255) >> 8);

                    br = userDataCollection[(urlDisposed) + counter];
                    db = (byte)((br * ba + 255) >> 8);
                    invBa = (byte)(255 - ba);
                    invSa = (byte)(255 - sa);
                    br = (byte)((System.Math.Max(pb * ba, db * sa) + pb * invBa + db * invSa + 255) >> 8);
                    userDataCollection[(urlDisposed) + counter] = br;
                }
            }
        }

        /// <summary>
        /// Both sides use two bytes per pixel (value, then alpha). Because the destination has
        /// alpha, the single channel is divided by the new alpha as in the four-channel overloads.
        /// </summary>
        internal override void JoinSymbol(byte[] userDataCollection, int urlDisposed, int valuesAvailable, byte[] captionSet, int parentWrapper, byte[] variableHeader, int outputDisposed)
        {
            //: Compute result = max(Sc.Ba, Bc.Sa) + Sc.(1 - Ba) + Bc.(1 - Sa)
            for (int counter = 0; counter < valuesAvailable; counter++)
            {
                if (variableHeader[(outputDisposed) + counter] == 0) continue;
                byte ba, bgr;
                byte sa, sgr;
                byte dgr;
                byte invBa, invSa;

                sgr = captionSet[(parentWrapper) + (counter * 2)];
                sa = captionSet[(parentWrapper) + (counter * 2) + 1];

                if (variableHeader[(outputDisposed) + counter] < 255)
                {
                    sa = (byte)((sa * variableHeader[(outputDisposed) + counter] + 255) >> 8);
                }
                if (sa != 0)
                {
                    sgr = (byte)((sgr * sa + 255) >> 8);

                    bgr = userDataCollection[(urlDisposed) + (counter * 2)];
                    ba = userDataCollection[(urlDisposed) + (counter * 2) + 1];

                    dgr = (byte)((bgr * ba + 255) >> 8);
                    invBa = (byte)(255 - ba);
                    invSa = (byte)(255 - sa);
                    bgr = (byte)((System.Math.Max(sgr * ba, dgr * sa) + sgr * invBa + dgr * invSa + 255) >> 8);

                    // Suppose a value of 200 at alpha 128 goes into an empty pixel (ba = 0). The
                    // source value becomes 100 after the alpha multiply, and the blend keeps 100.
                    // The new alpha is 128 + 0 − 0 = 128, and the division gives back (25500 + 64)
                    // / 128 = 199.
                    ba = (byte)(sa + ba - ((sa * ba + 255) >> 8));
                    bgr = (byte)System.Math.Min(255, (bgr * 255 + (ba >> 1)) / ba);
                    userDataCollection[(urlDisposed) + (counter * 2)] = bgr;
                    userDataCollection[(urlDisposed) + (counter * 2) + 1] = ba;
                }
            }
        }

        /// <summary>
        /// Blends a packed two-byte colour (value in bits 0–7, alpha in bits 8–15) into the
        /// two-byte destination. The value is multiplied by the per-pixel alpha into pgr so that
        /// sgr stays unscaled.
        /// </summary>
        internal override void JoinSymbol(byte[] userDataCollection, int urlDisposed, int valuesAvailable, int captionSet, byte[] parentWrapper, int variableHeader)
        {
            //: Compute result = max(Sc.Ba, Bc.Sa) + Sc.(1 - Ba) + Bc.(1 - Sa)
            byte ba, bgr;
            byte sa, sgr;
            byte pgr;
            byte dgr;
            byte invBa, invSa;
            sgr = (byte)((captionSet) & 0xff);

            for (int counter = 0; counter < valuesAvailable; counter++)
            {
                if (parentWrapper[(variableHeader) + counter] == 0) continue;
                sa = (byte)((captionSet >> 8) & 0xff);

                if (parentWrapper[(variableHeader) + counter] < 255)
                {
                    sa = (byte)((sa * parentWrapper[(variableHeader) + counter] + 255) >> 8);
                }
                if (sa != 0)
                {
                    pgr = (byte)((sgr * sa + 255) >> 8);

                    bgr = userDataCollection[(urlDisposed) + (counter * 2)];
                    ba = userDataCollection[(urlDisposed) + (counter * 2) + 1];
                    dgr = (byte)((bgr * ba + 255) >> 8);
                    invBa = (byte)(255 - ba);
                    invSa = (byte)(255 - sa);
                    bgr = (byte)((System.Math.Max(pgr * ba, dgr * sa) + pgr * invBa + dgr * invSa + 255) >> 8);

                    ba = (byte)(sa + ba - ((sa * ba + 255) >> 8));
                    bgr = (byte)System.Math.Min(255, (bgr * 255 + (ba >> 1)) / ba);
                    userDataCollection[(urlDisposed) + (counter * 2)] = bgr;
                    userDataCollection[(urlDisposed) + (counter * 2) + 1] = ba;
                }
            }
        }
    }
}
