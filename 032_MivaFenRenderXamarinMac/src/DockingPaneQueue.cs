/*
 * Blends source pixels into a destination buffer in place using the premultiplied hard-light
 * formula. For each channel the result is 2·Sc·Dc + Sc·(255−Da) + Dc·(255−Sa) when 2·Sc < Sa, and
 * Sa·Da − 2·(Da−Dc)·(Sa−Sc) + Sc·(255−Da) + Dc·(255−Sa) + 255 otherwise, and either sum is then
 * shifted right by 8. Each override handles one destination layout: packed ARGB ints, RGBA bytes,
 * RGB bytes or one byte per pixel. Each also takes either a per-pixel source array or one packed
 * colour, plus one mask byte per pixel. The class keeps no state, so each call depends only on its
 * arguments.
 */
using Foundation;
using AppKit;
using CoreGraphics;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Overrides blending hooks of OutlineQueue. In every method lockHandle is the number of pixels
	/// processed, and each offset is counted in its own array's element units.
	/// </summary>
	internal class DockingPaneQueue : OutlineQueue
	{
		public DockingPaneQueue() : base() { }

		/// <summary>
		/// Per-pixel form for packed ARGB int buffers. previousFilter is both read and overwritten
		/// from firstValues, nextPath supplies the source from childManager, and variableDisposed
		/// holds one mask byte per pixel from urlPosition. Values are treated as premultiplied,
		/// because the blend formula here is written in that form.
		/// </summary>
		internal override void FormatTemplate(int[] previousFilter, int firstValues, int lockHandle, int[] nextPath, int childManager, byte[] variableDisposed, int urlPosition)
		{
            // Destination channels go in a, r, g, b and source channels in cra, cr, cg, cb. ca
            // later holds Sa·Da for the second branch of the blend.
            byte a;
            byte r;
            byte g;
            byte b;
            byte cra;
            byte cr;
            byte cg;
            byte cb;
            byte aInv;
            byte cInv;
            int ca;
            for (int i = 0; i < lockHandle; i++)
            {
                // A zero mask leaves the destination pixel untouched and skips all unpacking for
                // it.
                if (variableDisposed[urlPosition + i] != 0) //inside mask and opacity, invoke blending
                {
                    // The int layout puts alpha in bits 24–31, red in 16–23, green in 8–15 and
                    // blue in 0–7.
                    cra = (byte)((nextPath[childManager + i] >> 24) & 0xff);
                    cr = (byte)((nextPath[childManager + i] >> 16) & 0xff);
                    cg = (byte)((nextPath[childManager + i] >> 8) & 0xff);
                    cb = (byte)((nextPath[childManager + i]) & 0xff);
                    // A full mask of 255 skips the scaling. A partial mask multiplies all four
                    // source channels alike, so the source stays premultiplied. (x·m + 255) >> 8
                    // approximates x·m/255: source alpha 200 under mask 128 gives (25600 + 255) >>
                    // 8 = 100.
                    if (variableDisposed[urlPosition + i] < 255) //combine alpha with source
                    {
                        cra = (byte)((cra * variableDisposed[urlPosition + i] + 0xff) >> 8);
                        cr = (byte)((cr * variableDisposed[urlPosition + i] + 0xff) >> 8);
                        cg = (byte)((cg * variableDisposed[urlPosition + i] + 0xff) >> 8);
                        cb = (byte)((cb * variableDisposed[urlPosition + i] + 0xff) >> 8);
                    }
                    // A source whose alpha is zero after masking adds nothing, so the destination
                    // pixel is kept as is.
                    if (cra != 0)
                    {
                        a = (byte)((previousFilter[firstValues + i] >> 24) & 0xff);
                        r = (byte)((previousFilter[firstValues + i] >> 16) & 0xff);
                        g = (byte)((previousFilter[firstValues + i] >> 8) & 0xff);
                        b = (byte)((previousFilter[firstValues + i]) & 0xff);
                        // aInv and cInv are 255 − Da and 255 − Sa, which weigh the part of each
                        // layer not covered by the other.
                        aInv = (byte)(255 - a);
                        cInv = (byte)(255 - cra);
                        ca = cra * a;
                        // The source channel picks the branch. With Sa = Da = 255, Sc = 100 and Dc
                        // = 50, 200 < 255 selects 2·Sc·Dc = 10000, and >> 8 gives 39. The trailing
                        // & 0xff keeps only the low byte of the shifted sum.
                        r = (byte)(((2 * cr < cra ? 2 * cr * r + cr * aInv + r * cInv : ca - 2 * (a - r) * (cra - cr) + cr * aInv + r * cInv + 255) >> 8) & 0xff);
                        g = (byte)(((2 * cg < cra ? 2 * cg * g + cg * aInv + g * cInv : ca - 2 * (a - g) * (cra - cg) + cg * aInv + g * cInv + 255) >> 8) & 0xff);
                        b = (byte)(((2 * cb < cra ? 2 * cb * b + cb * aInv + b * cInv : ca - 2 * (a - b) * (cra - cb) + cb * aInv + b * cInv + 255) >> 8) & 0xff);
                        // Result alpha is Sa + Da − Sa·Da/255. Source 100 over destination 255
                        // gives 100 + 255 − ((25500 + 255) >> 8) = 100 + 255 − 100 = 255.
                        a = (byte)((cra + a - ((cra * a + 0xff) >> 8)) & 0xff);
                        // Repacked in the same ARGB bit order it was read from. An alpha above 127
                        // sets the int's sign bit, which the >> 24 & 0xff read strips again.
                        previousFilter[firstValues + i] = ((a << 24) + (r << 16) + (g << 8) + (b));
                    }
                }
            }
		}

        /// <summary>
        /// Solid-colour overload: one packed ARGB colour over the whole span, so its alpha is
        /// unpacked once before the loop and its colour scaled by each pixel's mask. A zero mask
        /// gives cc 0 and skips the pixel.
        /// </summary>
        internal override void FormatTemplate(int[] previousFilter, int firstValues, int lockHandle, int nextPath, byte[] childManager, int variableDisposed)
		{
            byte a;
            byte r;
            byte g;
            byte b;
            byte cra = (byte)((nextPath >> 24) & 0xff);
            byte cr;
            byte cg;
            byte cb;
            byte cc;
            byte aInv;
            byte cInv;
            int ca;
            for (int i = 0; i < lockHandle; i++)
            {
                // Red, green and blue are re-extracted on each pixel because that pixel's mask
                // scales them. A mask of 255 leaves a channel exactly unchanged, since (x·255 +
                // 255) >> 8 equals x for every x from 0 to 255.
                cc = (byte)((cra * childManager[variableDisposed + i] + 0xff) >> 8);
                cr = (byte)((((nextPath >> 16) & 0xff) * childManager[variableDisposed + i] + 0xff) >> 8);
                cg = (byte)((((nextPath >> 8) & 0xff) * childManager[variableDisposed + i] + 0xff) >> 8);
                cb = (byte)((((nextPath) & 0xff) * childManager[variableDisposed + i] + 0xff) >> 8);
                // A colour whose alpha is zero also gives cc 0 on every pixel, so the whole loop
                // then changes nothing.
                if (cc != 0)
                {
                    a = (byte)((previousFilter[firstValues + i] >> 24) & 0xff);
                    r = (byte)((previousFilter[firstValues + i] >> 16) & 0xff);
                    g = (byte)((previousFilter[firstValues + i] >> 8) & 0xff);
                    b = (byte)((previousFilter[firstValues + i]) & 0xff);
                    aInv = (byte)(255 - a);
                    cInv = (byte)(255 - cc);
                    // From here the hard-light step matches the array form, with cc standing in
                    // for the source alpha.
                    ca = cc * a;
                    r = (byte)(((2 * cr < cc ? 2 * cr * r + cr * aInv + r * cInv : ca - 2 * (a - r) * (cc - cr) + cr * aInv + r * cInv + 255) >> 8) & 0xff);
                    g = (byte)(((2 * cg < cc ? 2 * cg * g + cg * aInv + g * cInv : ca - 2 * (a - g) * (cc - cg) + cg * aInv + g * cInv + 255) >> 8) & 0xff);
                    b = (byte)(((2 * cb < cc ? 2 * cb * b + cb * aInv + b * cInv : ca - 2 * (a - b) * (cc - cb) + cb * aInv + b * cInv + 255) >> 8) & 0xff);
                    a = (byte)((cc + a - ((cc * a + 0xff) >> 8)) & 0xff);
                    previousFilter[firstValues + i] = ((a << 24) + (r << 16) + (g << 8) + (b));
                }
            }
		}

        /// <summary>
        /// Per-pixel form for buffers of four bytes per pixel in R, G, B, A order. firstValues and
        /// childManager are byte offsets stepped by 4·i, while urlPosition indexes the mask once
        /// per pixel.
        /// </summary>
        internal override void FormatTemplate(byte[] previousFilter, int firstValues, int lockHandle, byte[] nextPath, int childManager, byte[] variableDisposed, int urlPosition)
		{
            byte a;
            byte r;
            byte g;
            byte b;
            byte cra;
            byte cr;
            byte cg;
            byte cb;
            byte aInv;
            byte cInv;
            int ca;
            for (int i = 0; i < lockHandle; i++)
            {
                if (variableDisposed[urlPosition + i] != 0) //inside mask and opacity, invoke blending
                {
                    // The byte order differs from the int layout: red comes first and alpha last.
                    cr = nextPath[childManager + (4 * i)];
                    cg = nextPath[childManager + (4 * i) + 1];
                    cb = nextPath[childManager + (4 * i) + 2];
                    cra = nextPath[childManager + (4 * i) + 3];
                    // The mask scaling matches the int form, applied to all four bytes so the
                    // source stays premultiplied.
                    if(variableDisposed[urlPosition + i] < 255) //combine with mask
                    {
                        cra = (byte)((cra * variableDisposed[urlPosition + i] + 0xff) >> 8);
                        cr = (byte)((cr * variableDisposed[urlPosition + i] + 0xff) >> 8);
                        cg = (byte)((cg * variableDisposed[urlPosition + i] + 0xff) >> 8);
                        cb = (byte)((cb * variableDisposed[urlPosition + i] + 0xff) >> 8);
                    }
                    if (cra != 0)
                    {
                        r = previousFilter[firstValues + (4 * i)];
                        g = previousFilter[firstValues + (4 * i) + 1];
                        b = previousFilter[firstValues + (4 * i) + 2];
                        a = previousFilter[firstValues + (4 * i) + 3];
                        aInv = (byte)(255 - a);
                        cInv = (byte)(255 - cra);
                        ca = cra * a;
                        // The channels go through the same hard-light branches as the int form;
                        // only the storage differs.
                        r = (byte)(((2 * cr < cra ? 2 * cr * r + cr * aInv + r * cInv : ca - 2 * (a - r) * (cra - cr) + cr * aInv + r * cInv + 255) >> 8) & 0xff);
                        g = (byte)(((2 * cg < cra ? 2 * cg * g + cg * aInv + g * cInv : ca - 2 * (a - g) * (cra - cg) + cg * aInv + g * cInv + 255) >> 8) & 0xff);
                        b = (byte)(((2 * cb < cra ? 2 * cb * b + cb * aInv + b * cInv : ca - 2 * (a - b) * (cra - cb) + cb * aInv + b * cInv + 255) >> 8) & 0xff);
                        a = (byte)((cra + a - ((cra * a + 0xff) >> 8)) & 0xff);
                        // The results are written back to the same four bytes they were read from,
                        // in R, G, B, A order.
                        previousFilter[firstValues + (4 * i)] = r;
                        previousFilter[firstValues + (4 * i) + 1] = g;
                        previousFilter[firstValues + (4 * i) + 2] = b;
                        previousFilter[firstValues + (4 * i) + 3] = a;
                    }
                }
            }
		}

        /// <summary>
        /// Solid-colour form over four-byte RGBA buffers. Unlike the int-buffer solid form, it
        /// tests the mask first, so zero-mask pixels skip the four scaling multiplies.
        /// </summary>
        internal override void FormatTemplate(byte[] previousFilter, int firstValues, int lockHandle, int nextPath, byte[] childManager, int variableDisposed)
		{
            byte a;
            byte r;
            byte g;
            byte b;
            // The colour argument stays packed as ARGB with alpha in the top byte, even though
            // this buffer stores alpha last.
            byte cra = (byte)((nextPath >> 24) & 0xff);
            byte cr;
            byte cg;
            byte cb;
            byte cc;
            byte aInv;
            byte cInv;
            int ca;
            for (int i = 0; i < lockHandle; i++)
            {
                if (childManager[variableDisposed + i] != 0) //mask, invoke blending
                {
                    cc = (byte)((cra * childManager[variableDisposed + i] + 0xff) >> 8);
                    cr = (byte)((((nextPath >> 16) & 0xff) * childManager[variableDisposed + i] + 0xff) >> 8);
                    cg = (byte)((((nextPath >> 8) & 0xff) * childManager[variableDisposed + i] + 0xff) >> 8);
                    cb = (byte)((((nextPath) & 0xff) * childManager[variableDisposed + i] + 0xff) >> 8);
                    if (cc != 0)
                    {

                        r = previousFilter[firstValues + (4 * i)];
                        g = previousFilter[firstValues + (4 * i) + 1];
                        b = previousFilter[firstValues + (4 * i) + 2];
                        a = previousFilter[firstValues + (4 * i) + 3];
                        aInv = (byte)(255 - a);
                        cInv = (byte)(255 - cc);
                        ca = cc * a;
                        r = (byte)(((2 * cr < cc ? 2 * cr * r + cr * aInv + r * cInv : ca - 2 * (a - r) * (cc - cr) + cr * aInv + r * cInv + 255) >> 8) & 0xff);
                        g = (byte)(((2 * cg < cc ? 2 * cg * g + cg * aInv + g * cInv : ca - 2 * (a - g) * (cc - cg) + cg * aInv + g * cInv + 255) >> 8) & 0xff);
                        b = (byte)(((2 * cb < cc ? 2 * cb * b + cb * aInv + b * cInv : ca - 2 * (a - b) * (cc - cb) + cb * aInv + b * cInv + 255) >> 8) & 0xff);
                        a = (byte)((cc + a - ((cc * a + 0xff) >> 8)) & 0xff);
                        previousFilter[firstValues + (4 * i)] = r;
                        previousFilter[firstValues + (4 * i) + 1] = g;
                        previousFilter[firstValues + (4 * i) + 2] = b;
                        previousFilter[firstValues + (4 * i) + 3] = a;
                    }
                }
            }
		}

        /// <summary>
        /// Blends four-byte RGBA sources into a destination of three bytes per pixel with no alpha.
        /// The destination is treated as opaque: a is fixed at 255, so aInv is 0, the Sc·(255 − Da)
        /// terms vanish, and no alpha is written back.
        /// </summary>
        internal override void UnregisterConfig(byte[] previousFilter, int firstValues, int lockHandle, byte[] nextPath, int childManager, byte[] variableDisposed, int urlPosition)
		{
            byte a = 255;
            byte r;
            byte g;
            byte b;
            byte cra;
            byte cr;
            byte cg;
            byte cb;
            byte aInv;
            byte cInv;
            int ca;
            for (int i = 0; i < lockHandle; i++)
            {
                if (variableDisposed[urlPosition + i] != 0) //inside mask and opacity, invoke blending
                {
                    cr = nextPath[childManager + (4 * i)];
                    cg = nextPath[childManager + (4 * i) + 1];
                    cb = nextPath[childManager + (4 * i) + 2];
                    cra = nextPath[childManager + (4 * i) + 3];
                    if (variableDisposed[urlPosition + i] < 255) //combine with mask
                    {
                        cra = (byte)((cra * variableDisposed[urlPosition + i] + 0xff) >> 8);
                        cr = (byte)((cr * variableDisposed[urlPosition + i] + 0xff) >> 8);
                        cg = (byte)((cg * variableDisposed[urlPosition + i] + 0xff) >> 8);
                        cb = (byte)((cb * variableDisposed[urlPosition + i] + 0xff) >> 8);
                    }
                    if (cra != 0)
                    {

                        // Destination pixels advance by 3 bytes while source pixels advance by 4.
                        r = previousFilter[firstValues + (3 * i)];
                        g = previousFilter[firstValues + (3 * i) + 1];
                        b = previousFilter[firstValues + (3 * i) + 2];
                        aInv = (byte)(255 - a);
                        cInv = (byte)(255 - cra);
                        // With Da fixed at 255, ca is simply Sa·255.
                        ca = cra * a;
                        // Worked case with Sa = 255, Sc = 200 and Dc = 100: 65025 − 2·155·55 + 0 +
                        // 0 + 255 = 48230, and >> 8 gives 188.
                        r = (byte)(((2 * cr < cra ? 2 * cr * r + cr * aInv + r * cInv : ca - 2 * (a - r) * (cra - cr) + cr * aInv + r * cInv + 255) >> 8) & 0xff);
                        g = (byte)(((2 * cg < cra ? 2 * cg * g + cg * aInv + g * cInv : ca - 2 * (a - g) * (cra - cg) + cg * aInv + g * cInv + 255) >> 8) & 0xff);
                        b = (byte)(((2 * cb < cra ? 2 * cb * b + cb * aInv + b * cInv : ca - 2 * (a - b) * (cra - cb) + cb * aInv + b * cInv + 255) >> 8) & 0xff);
                        previousFilter[firstValues + (3 * i)] = r;
                        previousFilter[firstValues + (3 * i) + 1] = g;
                        previousFilter[firstValues + (3 * i) + 2] = b;
                    }
                }
            }
		}

        /// <summary>
        /// Solid-colour form over three-byte RGB destinations. Each pixel's mask scales all four
        /// channels of the packed ARGB colour before the opaque-destination blend.
        /// </summary>
        internal override void UnregisterConfig(byte[] previousFilter, int firstValues, int lockHandle, int nextPath, byte[] childManager, int variableDisposed)
		{
            byte a = 255;
            byte r;
            byte g;
            byte b;
            byte cra = (byte)((nextPath >> 24) & 0xff);
            byte cr;
            byte cg;
            byte cb;
            byte cc;
            byte aInv;
            byte cInv;
            int ca;
            for (int i = 0; i < lockHandle; i++)
            {
                if (childManager[variableDisposed + i] != 0) //mask, invoke blending
                {
                    cc = (byte)((cra * childManager[variableDisposed + i] + 0xff) >> 8);
                    cr = (byte)((((nextPath >> 16) & 0xff) * childManager[variableDisposed + i] + 0xff) >> 8);
                    cg = (byte)((((nextPath >> 8) & 0xff) * childManager[variableDisposed + i] + 0xff) >> 8);
                    cb = (byte)((((nextPath) & 0xff) * childManager[variableDisposed + i] + 0xff) >> 8);
                    if (cc != 0)
                    {
                        // Three bytes per pixel, read here and written back below at offset 3·i.
                        r = previousFilter[firstValues + (3 * i)];
                        g = previousFilter[firstValues + (3 * i) + 1];
                        b = previousFilter[firstValues + (3 * i) + 2];
                        aInv = (byte)(255 - a);
                        cInv = (byte)(255 - cc);
                        ca = cc * a;
                        r = (byte)(((2 * cr < cc ? 2 * cr * r + cr * aInv + r * cInv : ca - 2 * (a - r) * (cc - cr) + cr * aInv + r * cInv + 255) >> 8) & 0xff);
                        g = (byte)(((2 * cg < cc ? 2 * cg * g + cg * aInv + g * cInv : ca - 2 * (a - g) * (cc - cg) + cg * aInv + g * cInv + 255) >> 8) & 0xff);
                        b = (byte)(((2 * cb < cc ? 2 * cb * b + cb * aInv + b * cInv : ca - 2 * (a - b) * (cc - cb) + cb * aInv + b * cInv + 255) >> 8) & 0xff);
                        previousFilter[firstValues + (3 * i)] = r;
                        previousFilter[firstValues + (3 * i) + 1] = g;
                        previousFilter[firstValues + (3 * i) + 2] = b;
                    }
                }
            }
		}

        /// <summary>
        /// Blends a two-byte source (value, then alpha) into a single-channel destination of one
        /// byte per pixel. The destination is opaque with a fixed at 255, so cAInv is 0 and only
        /// the source alpha weights the result.
        /// </summary>
        internal override void AttachToolbar(byte[] previousFilter, int firstValues, int lockHandle, byte[] nextPath, int childManager, byte[] variableDisposed, int urlPosition)
		{
            byte a = 255;
            byte add;
            byte cc;
            byte cra;
            byte cAInv;
            byte cInv;
            int cAlpha;
            for (int i = 0; i < lockHandle; i++)
            {
                if (variableDisposed[urlPosition + i] != 0) 
                {
                    // Source byte 2·i holds the value and 2·i + 1 holds its alpha.
                    cc = nextPath[childManager + (2 * i)];
                    cra = nextPath[childManager + (2 * i) + 1];
                    if (variableDisposed[urlPosition + i] < 255) 
                    {
                        cra = (byte)((cra * variableDisposed[urlPosition + i] + 0xff) >> 8);
                        cc = (byte)((cc * variableDisposed[urlPosition + i] + 0xff) >> 8);
                    }
                    if (cra != 0)
                    {
                        add = previousFilter[firstValues + i];
                        cAInv = (byte)(255 - a);
                        cInv = (byte)(255 - cra);
                        cAlpha = cra * a;
                        // The same hard-light branches are applied to the single channel, with cc
                        // as the source value and cra as its alpha.
                        add = (byte)(((2 * cc < cra ? 2 * cc * add + cc * cAInv + add * cInv : cAlpha - 2 * (a - add) * (cra - cc) + cc * cAInv + add * cInv + 255) >> 8) & 0xff);
                        previousFilter[firstValues + i] = add;
                    }
                }
            }
		}

        /// <summary>
        /// Solid form for single-channel destinations. The packed colour holds alpha in bits 8–15
        /// and the value in bits 0–7, not the ARGB layout of the other solid forms.
        /// </summary>
        internal override void AttachToolbar(byte[] previousFilter, int firstValues, int lockHandle, int nextPath, byte[] childManager, int variableDisposed)
		{
            byte a = 255;
            byte add;
            byte cr;
            byte cra = (byte)((nextPath >> 8) & 0xff);
            byte cc;
            byte aInv;
            byte cInv;
            int cAlpha;
            for (int i = 0; i < lockHandle; i++)
            {
                if (childManager[variableDisposed + i] != 0) //mask, invoke blending
                {
                    // Here cc is the masked alpha and cr the masked value.
                    cc = (byte)((cra * childManager[variableDisposed + i] + 0xff) >> 8);
                    cr = (byte)((((nextPath) & 0xff) * childManager[variableDisposed + i] + 0xff) >> 8);
                    if (cc != 0)
                    {
                        add = previousFilter[firstValues + i];
                        aInv = (byte)(255 - a);
                        cInv = (byte)(255 - cc);
                        cAlpha = cc * a;
                        // cr is compared with cc to choose the hard-light branch, just as Sc is
                        // compared with Sa elsewhere.
                        add = (byte)(((2 * cr < cc ? 2 * cr * add + cr * aInv + add * cInv : cAlpha - 2 * (a - add) * (cc - cr) + cr * aInv + add * cInv + 255) >> 8) & 0xff);
                        previousFilter[firstValues + i] = add;
                    }
                }
            }
		}
	}
}
