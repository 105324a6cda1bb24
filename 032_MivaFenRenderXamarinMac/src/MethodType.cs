/*
 * Composites source pixels onto destination buffers with normal alpha blending, for several pixel
 * layouts: packed 32-bit ARGB ints, four-byte RGBA, three-byte RGB, one-byte gray and two-byte
 * gray-alpha. Every overload walks optionsSet pixels from the given start offsets and scales
 * source alpha by a per-pixel mask byte. A zero weight leaves the pixel as it was, and results are
 * written in place into managerMap. Overloads taking a source array read one source pixel per
 * index, while those taking an int use one constant color for the whole run. Where the destination
 * stores alpha, that alpha grows by union and the source weight is rescaled; where it does not,
 * the destination is mixed as if opaque.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
    // normal alpha blending of source pixels over destination pixels
    internal class MethodType : SelectionProvider
    {
        // initialize an instance of the normal blend class
        public MethodType()
        {
        }

        // blend the source pixels into the destination buffer, weighted by the mask
        internal override void AddClient(int[] managerMap, int logCache, int optionsSet, int[] versionHeader, int logPosition, byte[] variableCollection, int node)
        {
            // Pixel i sits at logCache+i in the destination, logPosition+i in the source and
            // node+i in the mask, so each array must hold optionsSet entries past its offset.
            for (int i = 0; i < optionsSet; ++i)
            {
                // Addition binds tighter than the shift, so this is (alpha*mask+255)>>8. For
                // example, alpha 128 with mask 255 gives (32640+255)>>8 = 128, and alpha 0 gives 0
                // for any mask.
                byte Aa = (byte)((versionHeader[logPosition + i] >> 24 & 255) * variableCollection[node + i] + 255 >> 8);

                // A zero weight leaves the destination pixel untouched.
                if (Aa == 0)
                {
                    continue;
                }

                // Only a fully opaque source under a full mask reaches 255, and then the source
                // word replaces the destination word as it is, alpha included.
                if (Aa == 255)
                {
                    managerMap[logCache + i] = versionHeader[logPosition + i];
                    continue;
                }

                byte Ra = (byte)(versionHeader[logPosition + i] >> 16 & 255);
                byte Ga = (byte)(versionHeader[logPosition + i] >> 8 & 255);
                byte Ba = (byte)(versionHeader[logPosition + i] & 255);

                byte A = (byte)(managerMap[logCache + i] >> 24 & 255);
                byte R = (byte)(managerMap[logCache + i] >> 16 & 255);
                byte G = (byte)(managerMap[logCache + i] >> 8 & 255);
                byte B = (byte)(managerMap[logCache + i] & 255);

                double s;
                double _As;
                double _s;

                // s is the source weight as a fraction from 0 to 1.
                s = Aa / 255.0;

                // For a destination that is not opaque, alpha becomes the union Ad+s-Ad*s, and s
                // is divided by that new coverage so the color mix is relative to it. For example,
                // A=0 gives _As=s and s=1, so the source color is taken; A=128 with s=0.5 gives
                // _As≈0.751, A=191 and s≈0.666.
                if (A != 255)
                {
                    _As = A / 255.0;
                    _As = _As + s - _As * s;
                    A = (byte)(_As * 255);
                    s /= _As;
                }

                // Each channel is a linear mix of destination and source by the weight, and the
                // byte cast truncates toward zero; e.g. 200 and 100 at s=0.5 give 150.
                _s = 1.0 - s;
                B = (byte)((B) * _s + (Ba) * s);
                G = (byte)((G) * _s + (Ga) * s);
                R = (byte)((R) * _s + (Ra) * s);

                // The channels are repacked as ARGB with alpha in the top byte; when A is 128 or
                // more the int comes out negative, which carries the same bits.
                managerMap[logCache + i] = (A << 24) + (R << 16) + (G << 8) + (B);
            }
        }

        // blend a constant color into the destination buffer, weighted by the mask
        internal override void AddClient(int[] managerMap, int logCache, int optionsSet, int versionHeader, byte[] logPosition, int variableCollection)
        {
            byte Aa;

            // The constant is unpacked once outside the loop, since only the mask changes from
            // pixel to pixel.
            byte Ra = (byte)(versionHeader >> 16 & 255);
            byte Ga = (byte)(versionHeader >> 8 & 255);
            byte Ba = (byte)(versionHeader & 255);

            byte Ab = (byte)(versionHeader >> 24 & 255);

            byte A;
            byte R;
            byte G;
            byte B;

            double s;
            double _As;
            double _s;

            for (int i = 0; i < optionsSet; ++i)
            {
                // The weight is the constant's alpha scaled by this pixel's mask byte, rounded as
                // in the per-pixel overload; a constant alpha of 0 therefore skips every pixel.
                Aa = (byte)((Ab * logPosition[variableCollection + i] + 255) >> 8);

                if (Aa == 0)
                {
                    continue;
                }

                if (Aa == 255)
                {
                    // At weight 255 the packed constant, alpha byte included, overwrites the
                    // pixel.
                    managerMap[logCache + i] = versionHeader;
                    continue;
                }

                A = (byte)(managerMap[logCache + i] >> 24 & 255);
                R = (byte)(managerMap[logCache + i] >> 16 & 255);
                G = (byte)(managerMap[logCache + i] >> 8 & 255);
                B = (byte)(managerMap[logCache + i] & 255);

                // The steps from here match the per-pixel overload: alpha union, weight rescale,
                // channel mix and ARGB repack.
                s = Aa / 255.0;

                if (A != 255)
                {
                    _As = A / 255.0;
                    _As = _As + s - _As * s;
                    A = (byte)(_As * 255);
                    s /= _As;
                }

                _s = 1.0 - s;
                B = (byte)((B) * _s + (Ba) * s);
                G = (byte)((G) * _s + (Ga) * s);
                R = (byte)((R) * _s + (Ra) * s);

                managerMap[logCache + i] = (Int32)((A << 24) + (R << 16) + (G << 8) + (B));
            }
        }

        // blend the source pixels into the destination buffer, weighted by the mask
        internal override void AddClient(byte[] managerMap, int logCache, int optionsSet, byte[] versionHeader, int logPosition, byte[] variableCollection, int node)
        {
            // Here pixels are four bytes in R, G, B, A order, so pixel i starts at 4*i, while the
            // mask stays one byte per pixel.
            for (int i = 0; i < optionsSet; ++i)
            {
                // A zero mask skips the pixel before any source bytes are read.
                if (variableCollection[node + i] == 0)
                {
                    continue;
                }

                byte Aa = versionHeader[logPosition + 4 * i + 3];

                if (Aa == 0)
                {
                    continue;
                }

                byte Ra = versionHeader[logPosition + 4 * i];
                byte Ga = versionHeader[logPosition + 4 * i + 1];
                byte Ba = versionHeader[logPosition + 4 * i + 2];

                byte A;
                byte R = managerMap[logCache + 4 * i];
                byte G = managerMap[logCache + 4 * i + 1];
                byte B = managerMap[logCache + 4 * i + 2];

                A = managerMap[logCache + 4 * i + 3];

                // The weight is mask times source alpha divided by 255 twice, in double, without
                // the round-up used in the packed overloads; e.g. mask 255 and alpha 128 give
                // about 0.502. No opaque shortcut exists here: at full weight _s becomes 0 and the
                // mix copies the source color.
                double s = variableCollection[node + i] * Aa / 255.0 / 255.0;
                double _As;
                double _s;

                // The alpha byte at offset 3 gets the same union and weight rescale as in the
                // packed overloads.
                if (A != 255)
                {
                    _As = A / 255.0;
                    _As = _As + s - _As * s;
                    A = (byte)(_As * 255);
                    s /= _As;
                }

                _s = 1.0 - s;

                B = (byte)((B) * _s + (Ba) * s);
                G = (byte)((G) * _s + (Ga) * s);
                R = (byte)((R) * _s + (Ra) * s);

                // The channels are stored back in R, G, B, A byte order.
                managerMap[logCache + 4 * i] = R;
                managerMap[logCache + 4 * i + 1] = G;
                managerMap[logCache + 4 * i + 2] = B;
                managerMap[logCache + 4 * i + 3] = A;
            }
        }

        // blend a constant color into the destination buffer, weighted by the mask
        internal override void AddClient(byte[] managerMap, int logCache, int optionsSet, int versionHeader, byte[] logPosition, int variableCollection)
        {
            byte Ra = (byte)(versionHeader >> 16 & 255);
            byte Ga = (byte)(versionHeader >> 8 & 255);
            byte Ba = (byte)(versionHeader & 255);

            byte A;
            byte R;
            byte G;
            byte B;

            byte Aa;
            byte Ab = (byte)(versionHeader >> 24 & 255);

            double s;
            double _As;
            double _s;

            for (int i = 0; i < optionsSet; ++i)
            {
                if (logPosition[variableCollection + i] == 0)
                {
                    continue;
                }

                // Aa restarts from the constant's alpha on each pixel, and a zero constant alpha
                // skips the whole run.
                Aa = Ab;

                if (Aa == 0)
                {
                    continue;
                }

                // Mask scaling comes after the zero check and uses the same round-up and shift as
                // the packed overloads.
                Aa = (byte)((Aa * logPosition[variableCollection + i] + 255) >> 8);

                // At weight 255 the constant color is stored directly, with alpha 255.
                if (Aa == 255)
                {
                    managerMap[logCache + 4 * i] = Ra;
                    managerMap[logCache + 4 * i + 1] = Ga;
                    managerMap[logCache + 4 * i + 2] = Ba;
                    managerMap[logCache + 4 * i + 3] = Aa;
                    continue;
                }

                R = managerMap[logCache + 4 * i];
                G = managerMap[logCache + 4 * i + 1];
                B = managerMap[logCache + 4 * i + 2];

                A = managerMap[logCache + 4 * i + 3];

                s = Aa / 255.0;

                if (A != 255)
                {
                    _As = A / 255.0;
                    _As = _As + s - _As * s;
                    A = (byte)(_As * 255);
                    s /= _As;
                }

                _s = 1.0 - s;

                B = (byte)((B) * _s + (Ba) * s);
                G = (byte)((G) * _s + (Ga) * s);
                R = (byte)((R) * _s + (Ra) * s);

                managerMap[logCache + 4 * i] = R;
                managerMap[logCache + 4 * i + 1] = G;
                managerMap[logCache + 4 * i + 2] = B;
                managerMap[logCache + 4 * i + 3] = A;
            }
        }

        // blend the gray and alpha source pixels into the gray destination buffer, weighted by the mask
        internal override void FindView(byte[] managerMap, int logCache, int optionsSet, byte[] versionHeader, int logPosition, byte[] variableCollection, int node)
        {
            // The source holds two bytes per pixel, gray at 2*i and alpha at 2*i+1. The
            // destination is one gray byte per pixel with no alpha, so it is mixed linearly with
            // no union step.
            for (int i = 0; i < optionsSet; ++i)
            {
                if (variableCollection[node + i] == 0)
                {
                    continue;
                }

                byte Wa = versionHeader[logPosition + 2 * i + 1];

                if (Wa == 0)
                {
                    continue;
                }

                byte Ga = versionHeader[logPosition + 2 * i];

                byte Gs = managerMap[logCache + i];
				
				 // For example, mask 255 and alpha 255 give s=1, so the source gray replaces the
				 // destination; mask 128 with alpha 255 gives s≈0.502.
				 double s = variableCollection[node + i] * Wa / 255.0 / 255.0;
                double _s;

                _s = 1.0 - s;

                Gs = (byte)(Gs * _s + Ga * s);

                managerMap[logCache + i] = Gs;
            }
        }

        // blend a constant gray and alpha color into the gray destination buffer, weighted by the mask
        internal override void FindView(byte[] managerMap, int logCache, int optionsSet, int versionHeader, byte[] logPosition, int variableCollection)
        {
            byte Gs;

            // The constant packs gray in its low byte and alpha in the next byte; higher bytes are
            // not read.
            byte Wa = (byte)(versionHeader >> 8 & 255);
            byte Ga = (byte)(versionHeader & 255);

            double s;
            double _s;

            for (int i = 0; i < optionsSet; ++i)
            {
                // Either a zero mask byte or a zero constant alpha skips the pixel, so a
                // zero-alpha constant leaves the run unchanged.
                if (logPosition[variableCollection + i] == 0 || Wa == 0)
                {
                    continue;
                }

                Gs = managerMap[logCache + i];

                s = logPosition[variableCollection + i] * Wa / 255.0 / 255.0;

                _s = 1.0 - s;

                Gs = (byte)(Gs * _s + Ga * s);

                managerMap[logCache + i] = Gs; ;
            }
        }

        // blend the gray and alpha source pixels into the gray and alpha destination buffer, weighted by the mask
        internal override void DeployCommand(byte[] managerMap, int logCache, int optionsSet, byte[] versionHeader, int logPosition, byte[] variableCollection, int node)
        {
            // Both buffers hold gray-alpha pairs, so destination pixel i has gray at 2*i and alpha
            // at 2*i+1.
            for (int i = 0; i < optionsSet; ++i)
            {
                if (variableCollection[node + i] == 0)
                {
                    continue;
                }

                byte Wa = versionHeader[logPosition + 2 * i + 1];

                if (Wa == 0)
                {
                    continue;
                }

                byte Ga = versionHeader[logPosition + 2 * i];

                byte Gs = managerMap[logCache + 2 * i];
                byte Ws = managerMap[logCache + 2 * i + 1];

                double s = variableCollection[node + i] * Wa / 255.0 / 255.0;
                double _As;
                double _s;

                // The destination alpha grows by union and the weight is rescaled, as in the color
                // overloads, before the gray is mixed.
                if (Ws != 255)
                {
                    _As = Ws / 255.0;
                    _As = _As + s - _As * s;
                    Ws = (byte)(_As * 255);
                    s /= _As;
                }

                _s = 1.0 - s;

                Gs = (byte)(Gs * _s + Ga * s);

                managerMap[logCache + 2 * i] = Gs;
                // The updated alpha is written next to the mixed gray.
                managerMap[logCache + 2 * i + 1] = Ws;
            }
        }

        // blend a constant gray and alpha color into the gray and alpha destination buffer, weighted by the mask
        internal override void DeployCommand(byte[] managerMap, int logCache, int optionsSet, int versionHeader, byte[] logPosition, int variableCollection)
        {
            byte Gs;
            byte Ws;

            // The constant's gray and alpha come from its two low bytes, read once for the whole
            // run.
            byte Wa = (byte)(versionHeader >> 8 & 255);
            byte Ga = (byte)(versionHeader & 255);

            double s;
            double _As;
            double _s;

            for (int i = 0; i < optionsSet; ++i)
            {
                if (logPosition[variableCollection + i] == 0 || Wa == 0)
                {
                    continue;
                }

                Gs = managerMap[logCache + 2 * i];
                Ws = managerMap[logCache + 2 * i + 1];

                s = logPosition[variableCollection + i] * Wa / 255.0 / 255.0;

                // The union and rescale match the per-pixel gray-alpha overload.
                if (Ws != 255)
                {
                    _As = Ws / 255.0;
                    _As = _As + s - _As * s;
                    Ws = (byte)(_As * 255);
                    s /= _As;
                }

                _s = 1.0 - s;

                Gs = (byte)(Gs * _s + Ga * s);

                managerMap[logCache + 2 * i] = Gs;
                managerMap[logCache + 2 * i + 1] = Ws;
            }
        }

        // blend the RGBA source pixels into the RGB destination buffer, weighted by the mask
        internal override void PublishDatabase(byte[] managerMap, int logCache, int optionsSet, byte[] versionHeader, int logPosition, byte[] variableCollection, int node)
        {
            // The source is four-byte RGBA and the destination three-byte RGB with no alpha, so
            // destination pixel i starts at 3*i and is mixed as if opaque.
            for (int i = 0; i < optionsSet; ++i)
            {
                if (variableCollection[node + i] == 0)
                {
                    continue;
                }

                // D is the source alpha; when it is zero, the pixel is skipped.
                byte D = versionHeader[logPosition + 4 * i + 3];

                if (D == 0)
                {
                    continue;
                }

                byte Ra = versionHeader[logPosition + 4 * i];
                byte Ga = versionHeader[logPosition + 4 * i + 1];
                byte Ba = versionHeader[logPosition + 4 * i + 2];

                byte R = managerMap[logCache + 3 * i];
                byte G = managerMap[logCache + 3 * i + 1];
                byte B = managerMap[logCache + 3 * i + 2];

                // The weight is mask times source alpha over 255 squared; with no destination
                // alpha, nothing is rescaled.
                double s = variableCollection[node + i] * D / 255.0 / 255.0;
                double _s;

                _s = 1.0 - s;

                B = (byte)((B) * _s + (Ba) * s);
                G = (byte)((G) * _s + (Ga) * s);
                R = (byte)((R) * _s + (Ra) * s);

                managerMap[logCache + 3 * i] = R;
                managerMap[logCache + 3 * i + 1] = G;
                managerMap[logCache + 3 * i + 2] = B;
            }
        }

        // blend a constant color into the RGB destination buffer, weighted by the mask
        internal override void PublishDatabase(byte[] managerMap, int logCache, int optionsSet, int versionHeader, byte[] logPosition, int variableCollection)
        {
            byte R;
            byte G;
            byte B;

            // The constant's alpha is taken from its top byte; when it is zero, the check in the
            // loop skips every pixel.
            byte D = (byte)(versionHeader >> 24 & 255);

            byte Ra = (byte)(versionHeader >> 16 & 255);
            byte Ga = (byte)(versionHeader >> 8 & 255);
            byte Ba = (byte)(versionHeader & 255);

            double s;
            double _s;

            for (int i = 0; i < optionsSet; ++i)
            {
                if (logPosition[variableCollection + i] == 0 || D == 0)
                {
                    continue;
                }

                R = managerMap[logCache + 3 * i];
                G = managerMap[logCache + 3 * i + 1];
                B = managerMap[logCache + 3 * i + 2];

                // The weight is the mask byte times the constant alpha over 255 squared, then each
                // RGB channel is mixed linearly.
                s = logPosition[variableCollection + i] * D / 255.0 / 255.0;

                _s = 1.0 - s;

                B = (byte)((B) * _s + (Ba) * s);
                G = (byte)((G) * _s + (Ga) * s);
                R = (byte)((R) * _s + (Ra) * s);

                managerMap[logCache + 3 * i] = R;
                managerMap[logCache + 3 * i + 1] = G;
                managerMap[logCache + 3 * i + 2] = B;
            }
        }
    }
}
