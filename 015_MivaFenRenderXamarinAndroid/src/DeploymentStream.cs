/*
 * Composites source pixels onto a destination span in place, using a colour-dodge blend, through
 * overrides of ComponentQueue for four pixel layouts: packed ARGB ints, RGBA bytes, RGB bytes and
 * one-byte gray. Every method walks captionPosition pixels and skips any pixel whose coverage byte
 * is zero. It scales the source alpha by the coverage, then blends only when that scaled alpha is
 * still non-zero. Each layout has two overloads: one reads a per-pixel source array at its own
 * offset, and the other applies one solid colour packed in an int. The class holds no fields, so
 * calls need no set order.
 */
namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Stateless blender. Only the source alpha is scaled by coverage here; the colour channels are
    /// used as read.
    /// </summary>
    internal class DeploymentStream : ComponentQueue
    {
        public DeploymentStream()
        { }

        /// <summary>
        /// Per-pixel ARGB overload. lastNode is the destination, indexed from nextReason;
        /// lineInstance is the source, indexed from variableCollection; previousReason holds one
        /// coverage byte per pixel, indexed from childReason. Each int packs alpha in bits 24-31,
        /// then red, green and blue.
        /// </summary>
        internal override void ListPath(int[] lastNode, int nextReason, int captionPosition, int[] lineInstance, int variableCollection, byte[] previousReason, int childReason)
        {
            byte lnr, lng, lnb, sa, sr, sg, sb, ba;

            for (int i = 0; i < captionPosition; ++i)
            {
                // A coverage of zero leaves the destination pixel untouched.
                if (previousReason[childReason + i] != 0)
                {
                    sa = (byte)((lineInstance[variableCollection + i] >> 24) & 0xff);
                    sr = (byte)((lineInstance[variableCollection + i] >> 16) & 0xff);
                    sg = (byte)((lineInstance[variableCollection + i] >> 8) & 0xff);
                    sb = (byte)((lineInstance[variableCollection + i]) & 0xff);

                    // Partial coverage scales alpha as (a*c+255)>>8. For example a=255 and c=128
                    // gives 32895>>8 = 128. Full coverage (255) keeps alpha as read.
                    if (previousReason[childReason + i] < 255)
                    {
                        sa = (byte)((sa * previousReason[childReason + i] + 255) >> 8);
                    }

                    // If the scaled alpha is zero, the pixel cannot change. This check also keeps
                    // the (s<<8)/sa divisions in the blend from dividing by zero.
                    if (sa != 0)
                    {
                        // Unpack the destination alpha and colour from the same ARGB layout used
                        // for the source.
                        ba = (byte)((lastNode[nextReason + i] >> 24) & 0xff);
                        lnr = (byte)((lastNode[nextReason + i] >> 16) & 0xff);
                        lng = (byte)((lastNode[nextReason + i] >> 8) & 0xff);
                        lnb = (byte)((lastNode[nextReason + i]) & 0xff);

                        // blend signal and background image
                        byte Ba = (byte)(255 - ba);
                        byte Sa = (byte)(255 - sa);
                        int SaG = lng * sa;
                        int SaR = lnr * sa;
                        int SaB = lnb * sa;
                        int BaG = sg * ba;
                        int BaR = sr * ba;
                        int BaB = sb * ba;
                        // ABaAdd is source alpha times destination alpha, the threshold the dodge
                        // test compares against.
                        int ABaAdd = (sa) * (ba);
                        // Colour dodge per channel. If sr*ba + lnr*sa reaches sa*ba, the channel
                        // saturates to sa*ba plus the uncovered parts of each layer. Otherwise
                        // lnr*sa is divided by (255 - sr*256/sa) before those parts are added.
                        // Example with sa=ba=255, sr=128, lnr=64: 48960 < 65025, 32768/255 = 128,
                        // 16320/(255-128) = 128, so the result is 128. With sr=200 and lnr=100,
                        // 76500 >= 65025 and the channel becomes 255.
                        lnr = (byte)((BaR + SaR >= ABaAdd) ? (ABaAdd + sr * Ba + lnr * Sa + 255) >> 8 : (SaR / (255 - ((sr << 8) / sa))) + ((sr * Ba + lnr * Sa + 255) >> 8));
                        lng = (byte)((BaG + SaG >= ABaAdd) ? (ABaAdd + sg * Ba + lng * Sa + 255) >> 8 : (SaG / (255 - ((sg << 8) / sa))) + ((sg * Ba + lng * Sa + 255) >> 8));
                        lnb = (byte)((BaB + SaB >= ABaAdd) ? (ABaAdd + sb * Ba + lnb * Sa + 255) >> 8 : (SaB / (255 - ((sb << 8) / sa))) + ((sb * Ba + lnb * Sa + 255) >> 8));
                        // The result alpha is the union of both alphas: sa + ba - sa*ba/255.
                        // Example: 128 and 128 give 256 - 64 = 192.
                        ba = (byte)(sa + ba - ((sa * ba + 255) >> 8));
                        // Repack into the ARGB layout so the next read of this pixel sees the
                        // blended value.
                        lastNode[nextReason + i] = (int)((ba << 24) + (lnr << 16) + (lng << 8) + lnb);
                    }
                }
            }
        }
        /// <summary>
        /// Solid-colour ARGB overload. lineInstance is one packed colour, variableCollection is the
        /// coverage array and previousReason is its offset.
        /// </summary>
        internal override void ListPath(int[] lastNode, int nextReason, int captionPosition, int lineInstance, byte[] variableCollection, int previousReason) {
            // For each point
            byte lnr, lng, lnb, sa, sr, sg, sb, ba;

            for (int i = 0; i < captionPosition; ++i)
            {
                if (variableCollection[previousReason + i] != 0)
                {
                    // The colour is unpacked again for every pixel because the coverage scaling
                    // below overwrites sa, so each pixel must start from the unscaled alpha.
                    sa = (byte)((lineInstance >> 24) & 0xff);
                    sr = (byte)((lineInstance >> 16) & 0xff);
                    sg = (byte)((lineInstance >> 8) & 0xff);
                    sb = (byte)((lineInstance) & 0xff);

                    if (variableCollection[previousReason + i] < 255)
                    {
                        sa = (byte)((sa * variableCollection[previousReason + i] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        ba = (byte)((lastNode[nextReason + i] >> 24) & 0xff);
                        lnr = (byte)((lastNode[nextReason + i] >> 16) & 0xff);
                        lng = (byte)((lastNode[nextReason + i] >> 8) & 0xff);
                        lnb = (byte)((lastNode[nextReason + i]) & 0xff);

                        // blend signal and background image
                        byte Ba = (byte)(255 - ba);
                        byte Sa = (byte)(255 - sa);
                        int SaG = lng * sa;
                        int SaR = lnr * sa;
                        int SaB = lnb * sa;
                        int BaG = sg * ba;
                        int BaR = sr * ba;
                        int BaB = sb * ba;
                        int ABaAdd = (sa) * (ba);
                        lnr = (byte)((BaR + SaR >= ABaAdd) ? (ABaAdd + sr * Ba + lnr * Sa + 255) >> 8 : (SaR / (255 - ((sr << 8) / sa))) + ((sr * Ba + lnr * Sa + 255) >> 8));
                        lng = (byte)((BaG + SaG >= ABaAdd) ? (ABaAdd + sg * Ba + lng * Sa + 255) >> 8 : (SaG / (255 - ((sg << 8) / sa))) + ((sg * Ba + lng * Sa + 255) >> 8));
                        lnb = (byte)((BaB + SaB >= ABaAdd) ? (ABaAdd + sb * Ba + lnb * Sa + 255) >> 8 : (SaB / (255 - ((sb << 8) / sa))) + ((sb * Ba + lnb * Sa + 255) >> 8));
                        ba = (byte)(sa + ba - ((sa * ba + 255) >> 8));
                        lastNode[nextReason + i] = (int)((ba << 24) + (lnr << 16) + (lng << 8) + lnb);
                    }
                }
            }
        }
        /// <summary>
        /// Per-pixel byte overload for 4-byte pixels stored in R, G, B, A order. Every offset
        /// counts bytes, so pixel i starts at offset + 4*i in both the source and the destination.
        /// </summary>
        internal override void ListPath(byte[] lastNode, int nextReason, int captionPosition, byte[] lineInstance, int variableCollection, byte[] previousReason, int childReason) {
            // For each point
            byte lnr, lng, lnb, sa, sr, sg, sb, ba;

            for (int i = 0; i < captionPosition; ++i)
            {
                if (previousReason[childReason + i] != 0)
                {
                    sr = lineInstance[variableCollection + 4 * i];
                    sg = lineInstance[variableCollection + 4 * i + 1];
                    sb = lineInstance[variableCollection + 4 * i + 2];
                    sa = lineInstance[variableCollection + 4 * i + 3];

                    if (previousReason[childReason + i] < 255)
                    {
                        sa = (byte)((sa * previousReason[childReason + i] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        // The destination alpha comes from the fourth byte, unlike the int layout,
                        // where it sits in the top bits.
                        lnr = lastNode[nextReason + 4 * i];
                        lng = lastNode[nextReason + 4 * i + 1];
                        lnb = lastNode[nextReason + 4 * i + 2];
                        ba = lastNode[nextReason + 4 * i + 3];

                        // blend signal and background image
                        byte Ba = (byte)(255 - ba);
                        byte Sa = (byte)(255 - sa);
                        int SaG = lng * sa;
                        int SaR = lnr * sa;
                        int SaB = lnb * sa;
                        int BaG = sg * ba;
                        int BaR = sr * ba;
                        int BaB = sb * ba;
                        int ABaAdd = (sa) * (ba);
                        lnr = (byte)((BaR + SaR >= ABaAdd) ? (ABaAdd + sr * Ba + lnr * Sa + 255) >> 8 : (SaR / (255 - ((sr << 8) / sa))) + ((sr * Ba + lnr * Sa + 255) >> 8));
                        lng = (byte)((BaG + SaG >= ABaAdd) ? (ABaAdd + sg * Ba + lng * Sa + 255) >> 8 : (SaG / (255 - ((sg << 8) / sa))) + ((sg * Ba + lng * Sa + 255) >> 8));
                        lnb = (byte)((BaB + SaB >= ABaAdd) ? (ABaAdd + sb * Ba + lnb * Sa + 255) >> 8 : (SaB / (255 - ((sb << 8) / sa))) + ((sb * Ba + lnb * Sa + 255) >> 8));
                        ba = (byte)(sa + ba - ((sa * ba + 255) >> 8));
                        // All four bytes are written back, including the merged alpha.
                        lastNode[nextReason + 4 * i] = lnr;
                        lastNode[nextReason + 4 * i + 1] = lng;
                        lastNode[nextReason + 4 * i + 2] = lnb;
                        lastNode[nextReason + 4 * i + 3] = ba;
                    }
                }
            }
        }
        /// <summary>
        /// Solid-colour overload for RGBA bytes. The colour still arrives as an ARGB int, but it is
        /// written out byte-wise in R, G, B, A order.
        /// </summary>
        internal override void ListPath(byte[] lastNode, int nextReason, int captionPosition, int lineInstance, byte[] variableCollection, int previousReason) {
            // For each point
            byte lnr, lng, lnb, sa, sr, sg, sb, ba;

            for (int i = 0; i < captionPosition; ++i)
            {
                if (variableCollection[previousReason + i] != 0)
                {
                    sa = (byte)((lineInstance >> 24) & 0xff);
                    sr = (byte)((lineInstance >> 16) & 0xff);
                    sg = (byte)((lineInstance >> 8) & 0xff);
                    sb = (byte)((lineInstance) & 0xff);

                    if (variableCollection[previousReason + i] < 255)
                    {
                        sa = (byte)((sa * variableCollection[previousReason + i] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        lnr = lastNode[nextReason + 4 * i];
                        lng = lastNode[nextReason + 4 * i + 1];
                        lnb = lastNode[nextReason + 4 * i + 2];
                        ba = lastNode[nextReason + 4 * i + 3];

                        // blend signal and background image
                        byte Ba = (byte)(255 - ba);
                        byte Sa = (byte)(255 - sa);
                        int SaG = lng * sa;
                        int SaR = lnr * sa;
                        int SaB = lnb * sa;
                        int BaG = sg * ba;
                        int BaR = sr * ba;
                        int BaB = sb * ba;
                        int ABaAdd = (sa) * (ba);
                        lnr = (byte)((BaR + SaR >= ABaAdd) ? (ABaAdd + sr * Ba + lnr * Sa + 255) >> 8 : (SaR / (255 - ((sr << 8) / sa))) + ((sr * Ba + lnr * Sa + 255) >> 8));
                        lng = (byte)((BaG + SaG >= ABaAdd) ? (ABaAdd + sg * Ba + lng * Sa + 255) >> 8 : (SaG / (255 - ((sg << 8) / sa))) + ((sg * Ba + lng * Sa + 255) >> 8));
                        lnb = (byte)((BaB + SaB >= ABaAdd) ? (ABaAdd + sb * Ba + lnb * Sa + 255) >> 8 : (SaB / (255 - ((sb << 8) / sa))) + ((sb * Ba + lnb * Sa + 255) >> 8));
                        ba = (byte)(sa + ba - ((sa * ba + 255) >> 8));
                        lastNode[nextReason + 4 * i] = lnr;
                        lastNode[nextReason + 4 * i + 1] = lng;
                        lastNode[nextReason + 4 * i + 2] = lnb;
                        lastNode[nextReason + 4 * i + 3] = ba;
                    }
                }
            }
        }

        /// <summary>
        /// Blends 4-byte RGBA source pixels onto a 3-byte RGB destination, so destination pixel i
        /// starts at nextReason + 3*i.
        /// </summary>
        internal override void PublishWindow(byte[] lastNode, int nextReason, int captionPosition, byte[] lineInstance, int variableCollection, byte[] previousReason, int childReason)
        {
            byte lnr, lng, lnb, sa, sr, sg, sb, ba;

            for (int i = 0; i < captionPosition; ++i)
            {
                if (previousReason[childReason + i] != 0)
                {
                    sr = lineInstance[variableCollection + 4 * i];
                    sg = lineInstance[variableCollection + 4 * i + 1];
                    sb = lineInstance[variableCollection + 4 * i + 2];
                    sa = lineInstance[variableCollection + 4 * i + 3];

                    if (previousReason[childReason + i] < 255)
                    {
                        sa = (byte)((sa * previousReason[childReason + i] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        lnr = lastNode[nextReason + 3 * i];
                        lng = lastNode[nextReason + 3 * i + 1];
                        lnb = lastNode[nextReason + 3 * i + 2];
                        // The destination has no alpha byte and is treated as opaque. Ba becomes
                        // 0, so every term weighted by it drops out, and no alpha is computed or
                        // stored.
                        ba = 255;

                        // blend signal and background image
                        byte Ba = (byte)(255 - ba);
                        byte Sa = (byte)(255 - sa);
                        int SaG = lng * sa;
                        int SaR = lnr * sa;
                        int SaB = lnb * sa;
                        int BaG = sg * ba;
                        int BaR = sr * ba;
                        int BaB = sb * ba;
                        int ABaAdd = (sa) * (ba);
                        // With ba=255 the test reduces to sr*255 + lnr*sa >= sa*255. The
                        // saturating branch then yields sa*255 + lnr*(255-sa), rounded.
                        lnr = (byte)((BaR + SaR >= ABaAdd) ? (ABaAdd + sr * Ba + lnr * Sa + 255) >> 8 : (SaR / (255 - ((sr << 8) / sa))) + ((sr * Ba + lnr * Sa + 255) >> 8));
                        lng = (byte)((BaG + SaG >= ABaAdd) ? (ABaAdd + sg * Ba + lng * Sa + 255) >> 8 : (SaG / (255 - ((sg << 8) / sa))) + ((sg * Ba + lng * Sa + 255) >> 8));
                        lnb = (byte)((BaB + SaB >= ABaAdd) ? (ABaAdd + sb * Ba + lnb * Sa + 255) >> 8 : (SaB / (255 - ((sb << 8) / sa))) + ((sb * Ba + lnb * Sa + 255) >> 8));
                        lastNode[nextReason + 3 * i] = lnr;
                        lastNode[nextReason + 3 * i + 1] = lng;
                        lastNode[nextReason + 3 * i + 2] = lnb;
                    }
                }
            }
        }
        /// <summary>
        /// Solid-colour overload for an opaque RGB destination. It takes coverage from
        /// variableCollection, starting at previousReason.
        /// </summary>
        internal override void PublishWindow(byte[] lastNode, int nextReason, int captionPosition, int lineInstance, byte[] variableCollection, int previousReason)
        {
            byte lnr, lng, lnb, sa, sr, sg, sb, ba;

            for (int i = 0; i < captionPosition; ++i)
            {
                if (variableCollection[previousReason + i] != 0)
                {
                    sa = (byte)((lineInstance >> 24) & 0xff);
                    sr = (byte)((lineInstance >> 16) & 0xff);
                    sg = (byte)((lineInstance >> 8) & 0xff);
                    sb = (byte)((lineInstance) & 0xff);

                    if (variableCollection[previousReason + i] < 255)
                    {
                        sa = (byte)((sa * variableCollection[previousReason + i] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        lnr = lastNode[nextReason + 3 * i];
                        lng = lastNode[nextReason + 3 * i + 1];
                        lnb = lastNode[nextReason + 3 * i + 2];
                        ba = 255;

                        // blend signal and background image
                        byte Ba = (byte)(255 - ba);
                        byte Sa = (byte)(255 - sa);
                        int SaG = lng * sa;
                        int SaR = lnr * sa;
                        int SaB = lnb * sa;
                        int BaG = sg * ba;
                        int BaR = sr * ba;
                        int BaB = sb * ba;
                        int ABaAdd = (sa) * (ba);
                        lnr = (byte)((BaR + SaR >= ABaAdd) ? (ABaAdd + sr * Ba + lnr * Sa + 255) >> 8 : (SaR / (255 - ((sr << 8) / sa))) + ((sr * Ba + lnr * Sa + 255) >> 8));
                        lng = (byte)((BaG + SaG >= ABaAdd) ? (ABaAdd + sg * Ba + lng * Sa + 255) >> 8 : (SaG / (255 - ((sg << 8) / sa))) + ((sg * Ba + lng * Sa + 255) >> 8));
                        lnb = (byte)((BaB + SaB >= ABaAdd) ? (ABaAdd + sb * Ba + lnb * Sa + 255) >> 8 : (SaB / (255 - ((sb << 8) / sa))) + ((sb * Ba + lnb * Sa + 255) >> 8));
                        lastNode[nextReason + 3 * i] = lnr;
                        lastNode[nextReason + 3 * i + 1] = lng;
                        lastNode[nextReason + 3 * i + 2] = lnb;
                    }
                }
            }
        }
        /// <summary>
        /// Gray overload. The source holds 2 bytes per pixel (gray, then alpha), and the
        /// destination holds 1 gray byte per pixel, indexed from nextReason.
        /// </summary>
        internal override void DetachAction(byte[] lastNode, int nextReason, int captionPosition, byte[] lineInstance, int variableCollection, byte[] previousReason, int childReason)
        {
            // ba is fixed at 255 because the gray destination stores no alpha; ba is never
            // reassigned in the loop.
            byte ba = 255, lnr, sa, sr;

            for (int i = 0; i < captionPosition; ++i)
            {
                if (previousReason[childReason + i] != 0)
                {
                    sr = lineInstance[variableCollection + 2 * i];
                    sa = lineInstance[variableCollection + 2 * i + 1];

                    if (previousReason[childReason + i] < 255)
                    {
                        sa = (byte)((sa * previousReason[childReason + i] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        lnr = lastNode[nextReason + i];
                        // blend signal and background image
                        byte Ba = (byte)(255 - ba);
                        byte Sa = (byte)(255 - sa);
                        int SaR = lnr * sa;
                        int BaR = sr * ba;
                        int ABaAdd = (sa) * (ba);
                        // The same dodge rule runs on the single gray channel, with the
                        // destination treated as opaque.
                        lnr = (byte)((BaR + SaR >= ABaAdd) ? (ABaAdd + sr * Ba + lnr * Sa + 255) >> 8 : (SaR / (255 - ((sr << 8) / sa))) + ((sr * Ba + lnr * Sa + 255) >> 8));
                        lastNode[nextReason + i] = lnr;
                    }
                }
            }
        }
        /// <summary>
        /// Solid gray overload. The low 16 bits of lineInstance hold alpha in bits 8-15 and gray in
        /// bits 0-7; any higher bits are ignored.
        /// </summary>
        internal override void DetachAction(byte[] lastNode, int nextReason, int captionPosition, int lineInstance, byte[] variableCollection, int previousReason)
        {
            byte ba = 255, lnr, sa, sr;

            for (int i = 0; i < captionPosition; ++i)
            {
                if (variableCollection[previousReason + i] != 0)
                {
                    // The packed gray colour is re-read each pixel because sa is overwritten by
                    // the coverage scaling.
                    sa = (byte)((lineInstance >> 8) & 0xff);
                    sr = (byte)((lineInstance) & 0xff);

                    if (variableCollection[previousReason + i] < 255)
                    {
                        sa = (byte)((sa * variableCollection[previousReason + i] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        lnr = lastNode[nextReason + i];
                        // blend signal and background image
                        byte Ba = (byte)(255 - ba);
                        byte Sa = (byte)(255 - sa);
                        int SaR = lnr * sa;
                        int BaR = sr * ba;
                        int ABaAdd = (sa) * (ba);
                        lnr = (byte)((BaR + SaR >= ABaAdd) ? (ABaAdd + sr * Ba + lnr * Sa + 255) >> 8 : (SaR / (255 - ((sr << 8) / sa))) + ((sr * Ba + lnr * Sa + 255) >> 8));
                        lastNode[nextReason + i] = lnr;
                    }
                }
            }
        }        
    }
}
