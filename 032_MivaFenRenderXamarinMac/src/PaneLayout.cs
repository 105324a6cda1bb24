/*
 * Blends source pixels into a destination buffer in place using straight-alpha source-over in
 * double arithmetic, after halving the source alpha, so even an opaque source covers only about
 * half. When a destination alpha is present and not 255, the new alpha is Da + Sa − Da·Sa and the
 * source weight is divided by it. This gives the source its share of the combined coverage;
 * otherwise colours are a plain linear mix. Each override serves one destination layout and takes
 * either a per-pixel source array or one packed colour, with one mask byte per pixel. The class
 * has no fields.
 */
using Foundation;
using AppKit;
using CoreGraphics;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Overrides OutlineQueue blending hooks, including IncreaseTreeNode for two-byte
	/// value-and-alpha buffers. lockHandle counts pixels, and each offset is in its array's own
	/// element units.
	/// </summary>
	internal class PaneLayout : OutlineQueue
	{
		public PaneLayout() : base() { }

		/// <summary>
		/// Per-pixel form for packed ARGB ints. The mask is folded into the source alpha before
		/// halving, so no separate mask test is needed: a zero mask gives (0 + 255) &gt;&gt; 8 = 0
		/// and the pixel is skipped.
		/// </summary>
		internal override void FormatTemplate(int[] previousFilter, int firstValues, int lockHandle, int[] nextPath, int childManager, byte[] variableDisposed, int urlPosition)
		{
			byte a;
			byte r;
			byte g;
			byte b;
			byte cra;
            byte cr;
			byte cg;
			byte cb;
			double al, inv, ivm;
			for (int i = 0; i < lockHandle; i++)
			{
                cra = (byte)(((((nextPath[childManager + i] >> 24) & 0xff) * variableDisposed[urlPosition + i]) + 0xff) >> 8);
                // Halving is integer division. Alpha 255 under a full mask gives (65025 + 255) >>
                // 8 = 255, then 127, while a masked alpha of 1 becomes 0 and is skipped.
                cra /= 2;
                if (cra != 0)
                {
                    if (cra == 0xff) //opacity + mask == 255, simply copy
                        previousFilter[firstValues + i] = nextPath[childManager + i];
                    else
                    {

                        cr = (byte)((nextPath[childManager + i] >> 16) & 0xff);
                        cg = (byte)((nextPath[childManager + i] >> 8) & 0xff);
                        cb = (byte)((nextPath[childManager + i]) & 0xff);
                        a = (byte)((previousFilter[firstValues + i] >> 24) & 0xff);
                        r = (byte)((previousFilter[firstValues + i] >> 16) & 0xff);
                        g = (byte)((previousFilter[firstValues + i] >> 8) & 0xff);
                        b = (byte)((previousFilter[firstValues + i]) & 0xff);
                        // inv is the source weight between 0 and 1; a halved alpha of 127 gives
                        // about 0.498.
                        inv = cra / 255.0; //normalize
                        // An opaque destination keeps alpha 255 and uses inv directly; any other
                        // destination alpha is combined first and inv rescaled.
                        if (a != 0xff)
                        {
                            al = a / 255.0;
                            // Combined coverage is Da + Sa − Da·Sa. For Da = 0 this equals inv, so
                            // inv / al becomes 1 and the source colour replaces the destination
                            // colour.
                            al = al + inv - (al * inv);
                            // The cast to byte truncates toward zero rather than rounding.
                            a = (byte)(al * 255d);
                            inv /= al;
                        }
                        ivm = 1.0 - inv;
                        // Linear mix per channel: a destination of 0 and a source of 200 at inv
                        // 0.5 give 100.
                        b = (byte)((b * ivm) + (cb * inv));
                        g = (byte)((g * ivm) + (cg * inv));
                        r = (byte)((r * ivm) + (cr * inv));
                        // Repacked as ARGB, carrying the alpha as updated above.
                        previousFilter[firstValues + i] = ((a << 24) + (r << 16) + (g << 8) + (b));
                    }
                }
			}
		}

		/// <summary>
		/// Solid-colour form for ARGB ints. The colour channels are unpacked once before the loop,
		/// and only the alpha is scaled by each pixel's mask and then halved.
		/// </summary>
		internal override void FormatTemplate(int[] previousFilter, int firstValues, int lockHandle, int nextPath, byte[] childManager, int variableDisposed)
		{
			byte a;
			byte r;
			byte g;
			byte b;
			byte cra = (byte)((nextPath >> 24) & 0xff);
			byte cac;
            byte cr = (byte)((nextPath >> 16) & 0xff);
            byte cg = (byte)((nextPath >> 8) & 0xff);
            byte cb = (byte)((nextPath) & 0xff);
            double al, inv, ivm;
            for (int i = 0; i < lockHandle; i++)
            {
                // Only the alpha takes the mask; the colour channels stay straight because inv
                // alone sets their weight in the mix.
                cac = (byte)((cra * childManager[variableDisposed + i] + 0xff) >> 8);
                cac /= 2;
                if (cac != 0)
                {
                    if (cac == 0xff) //opacity + mask == 255, simply copy
                        previousFilter[firstValues + i] = nextPath;
                    else
                    {
                        a = (byte)((previousFilter[firstValues + i] >> 24) & 0xff);
                        r = (byte)((previousFilter[firstValues + i] >> 16) & 0xff);
                        g = (byte)((previousFilter[firstValues + i] >> 8) & 0xff);
                        b = (byte)((previousFilter[firstValues + i]) & 0xff);
                        inv = cac / 255.0; //normalize
                        // The alpha combination and reweighting match the per-pixel ARGB form.
                        if (a != 0xff)
                        {
                            al = a / 255.0;
                            al = al + inv - (al * inv);
                            a = (byte)(al * 255d);
                            inv /= al;
                        }
                        ivm = 1.0 - inv;
                        b = (byte)((b * ivm) + (cb * inv));
                        g = (byte)((g * ivm) + (cg * inv));
                        r = (byte)((r * ivm) + (cr * inv));
                        previousFilter[firstValues + i] = ((a << 24) + (r << 16) + (g << 8) + (b));
                    }
                }
            }
        }

        /// <summary>
        /// Per-pixel form for four-byte R, G, B, A buffers. The mask and halved alpha are combined
        /// in doubles rather than by the &gt;&gt; 8 shift: mask 255 and halved alpha 127 give inv =
        /// 255·127/255/255 ≈ 0.498.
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
			double al, inv, ivm;
			for (int i = 0; i < lockHandle; i++)
			{
                if (variableDisposed[urlPosition + i] != 0) //inside mask and opacity, invoke blending
                {
                    cra = nextPath[childManager + (4 * i) + 3];
                    // Halving comes before the mask is applied, so a masked-out pixel is skipped
                    // by the test above and a source alpha of 0 or 1 by the next test.
                    cra /= 2;
                    if (cra != 0)
                    {
                        cr = nextPath[childManager + (4 * i)];
                        cg = nextPath[childManager + (4 * i) + 1];
                        cb = nextPath[childManager + (4 * i) + 2];
                        r = previousFilter[firstValues + (4 * i)];
                        g = previousFilter[firstValues + (4 * i) + 1];
                        b = previousFilter[firstValues + (4 * i) + 2];
                        a = previousFilter[firstValues + (4 * i) + 3];
                        // variableDisposed[urlPosition + i] * cra is an int product that is formed
                        // before either division by 255.0.
                        inv = (variableDisposed[urlPosition + i] * cra / 255.0) / 255.0; //normalize
                        if (a != 0xff)
                        {
                            al = a / 255.0;
                            al = al + inv - (al * inv);
                            a = (byte)(al * 255d);
                            inv /= al;
                        }
                        ivm = 1.0 - inv;
                        b = (byte)((b * ivm) + (cb * inv));
                        g = (byte)((g * ivm) + (cg * inv));
                        r = (byte)((r * ivm) + (cr * inv));
                        // The results are written back in the same R, G, B, A order they were read
                        // in.
                        previousFilter[firstValues + (4 * i)] = r;
                        previousFilter[firstValues + (4 * i) + 1] = g;
                        previousFilter[firstValues + (4 * i) + 2] = b;
                        previousFilter[firstValues + (4 * i) + 3] = a;
                    }
                }
			}
		}

		/// <summary>
		/// Solid-colour form for four-byte R, G, B, A buffers. The colour channels are unpacked
		/// once, but cra is re-extracted from the colour on every pixel because the mask scaling
		/// below overwrites it.
		/// </summary>
		internal override void FormatTemplate(byte[] previousFilter, int firstValues, int lockHandle, int nextPath, byte[] childManager, int variableDisposed)
		{
            byte a;
			byte r;
			byte g;
			byte b;
			byte cra;
			byte cr = (byte)((nextPath >> 16) & 0xff);
			byte cg = (byte)((nextPath >> 8) & 0xff);
            byte cb = (byte)((nextPath) & 0xff);
            double al, inv, ivm;
            for (int i = 0; i < lockHandle; i++)
            {
                if (childManager[variableDisposed + i] != 0) //mask, invoke blending
                {
                    cra = (byte)((nextPath >> 24) & 0xff);
                    // Halving comes before the mask scaling here, the reverse of the order in the
                    // ARGB-int solid form.
                    cra /= 2;
                    if (cra != 0)
                    {
                        // Masked alpha: a halved alpha of 127 under mask 128 gives (16256 + 255)
                        // >> 8 = 64.
                        cra = (byte)((cra * childManager[variableDisposed + i] + 0xff) >> 8);
                        if (cra == 0xff) //opacity + mask == 255, simply copy
                        {
                            previousFilter[firstValues + (4 * i)] = cr;
                            previousFilter[firstValues + (4 * i) + 1] = cg;
                            previousFilter[firstValues + (4 * i) + 2] = cb;
                            previousFilter[firstValues + (4 * i) + 3] = cra;
                        }
                        else
                        {
                            r = previousFilter[firstValues + (4 * i)];
                            g = previousFilter[firstValues + (4 * i) + 1];
                            b = previousFilter[firstValues + (4 * i) + 2];
                            a = previousFilter[firstValues + (4 * i) + 3];
                            // From here the steps match the per-pixel RGBA form.
                            inv = cra / 255.0; //normalize
                            if (a != 0xff)
                            {
                                al = a / 255.0;
                                al = al + inv - (al * inv);
                                a = (byte)(al * 255d);
                                inv /= al;
                            }
                            ivm = 1.0 - inv;
                            b = (byte)((b * ivm) + (cb * inv));
                            g = (byte)((g * ivm) + (cg * inv));
                            r = (byte)((r * ivm) + (cr * inv));
                            previousFilter[firstValues + (4 * i)] = r;
                            previousFilter[firstValues + (4 * i) + 1] = g;
                            previousFilter[firstValues + (4 * i) + 2] = b;
                            previousFilter[firstValues + (4 * i) + 3] = a;
                        }
                    }
                }
			}
		}

		/// <summary>
		/// Blends a two-byte source (value, then alpha) into a single-channel destination of one
		/// byte per pixel. There is no destination alpha, so the value is a plain linear mix
		/// weighted by mask times halved source alpha, with no reweighting.
		/// </summary>
		internal override void AttachToolbar(byte[] previousFilter, int firstValues, int lockHandle, byte[] nextPath, int childManager, byte[] variableDisposed, int urlPosition)
		{
			byte add;
            byte cc;
            byte cra;
			double inv, ivm;
			for (int i = 0; i < lockHandle; i++)
			{
				if (variableDisposed[urlPosition + i] != 0)
				{
                    cra = nextPath[childManager + (2 * i) + 1];
                    cra /= 2;
                    if (cra != 0)
                    {
                        cc = nextPath[childManager + (2 * i)];
                        add = previousFilter[firstValues + i];
                        // Mask 128 and halved alpha 127 give 16256 / 255 / 255 ≈ 0.25, so about a
                        // quarter of the source value is mixed in.
                        inv = (variableDisposed[urlPosition + i] * cra / 255.0) / 255.0; //normalize
                        ivm = 1.0 - inv;
                        // The cast truncates: mixing a destination of 0 with a source of 255 at
                        // that weight gives 63.749…, which is stored as 63.
                        add = (byte)((add * ivm) + (cc * inv));
                        previousFilter[firstValues + i] = add;
                    }
				}
			}
		}

		/// <summary>
		/// Solid form for single-channel destinations. The colour holds alpha in bits 8–15 and the
		/// value in bits 0–7, and the alpha is halved once before the loop, so an alpha of 0 or 1
		/// leaves every pixel unchanged.
		/// </summary>
		internal override void AttachToolbar(byte[] previousFilter, int firstValues, int lockHandle, int nextPath, byte[] childManager, int variableDisposed)
		{
            byte add;
            byte cra = (byte)(((nextPath >> 8) & 0xff) / 2);
            byte cc = (byte)((nextPath) & 0xff);
            double inv, ivm;
            for (int i = 0; i < lockHandle; i++)
            {
                if (childManager[variableDisposed + i] != 0) //mask, invoke blending
                {
                    if (cra != 0)
                    {
                        add = previousFilter[firstValues + i];
                        inv = (childManager[variableDisposed + i] * cra / 255.0) / 255.0; //normalize
                        ivm = 1.0 - inv;
                        add = (byte)((add * ivm) + (cc * inv));
                        previousFilter[firstValues + i] = add;
                    }
                }
            }
		}

		/// <summary>
		/// Blends a two-byte source into a two-byte destination, both laid out as value then alpha.
		/// Unlike the single-channel form, it updates the destination alpha with the same
		/// combination and reweighting as the four-channel forms, and writes both bytes back.
		/// </summary>
		internal override void IncreaseTreeNode(byte[] previousFilter, int firstValues, int lockHandle, byte[] nextPath, int childManager, byte[] variableDisposed, int urlPosition)
		{
			byte a;
            byte v;
			byte cv;
            byte cra;
			double ia, inv, ivm;
			for (int i = 0; i < lockHandle; i++)
			{
                if (variableDisposed[urlPosition + i] != 0) //inside mask and opacity, invoke blending
                {
                    cra = nextPath[childManager + (2 * i) + 1];
                    cra /= 2;
                    if (cra != 0)
                    {
                        cv = nextPath[childManager + (2 * i)];
                        v = previousFilter[firstValues + (2 * i)];
                        a = previousFilter[firstValues + (2 * i) + 1];
                        inv = (variableDisposed[urlPosition + i] * cra / 255.0) / 255.0; //normalize
                        // An opaque destination keeps alpha 255 and the plain mix. A destination
                        // alpha of 0 gives ia = inv, so the source value is taken whole.
                        if (a != 0xff)
                        {
                            ia = a / 255.0;
                            ia = ia + inv - (ia * inv);
                            a = (byte)(ia * 255d);
                            inv /= ia;
                        }
                        ivm = 1.0 - inv;
                        v = (byte)((v * ivm) + (cv * inv));
                        previousFilter[firstValues + (2 * i)] = v;
                        previousFilter[firstValues + (2 * i) + 1] = a;
                    }
                }
			}
		}

		/// <summary>
		/// Solid form for the two-byte value-and-alpha layout. The colour packs alpha in bits 8–15
		/// and the value in bits 0–7, and the alpha is halved once up front.
		/// </summary>
		internal override void IncreaseTreeNode(byte[] previousFilter, int firstValues, int lockHandle, int nextPath, byte[] childManager, int variableDisposed)
		{
			byte a;
			byte v;
            byte cra = (byte)(((nextPath >> 8) & 0xff) / 2);
            byte cv = (byte)((nextPath) & 0xff);
			double ia, inv, ivm;
			for (int i = 0; i < lockHandle; i++)
			{
				if (childManager[variableDisposed + i] != 0) //mask, invoke blending
				{
                    if (cra != 0)
                    {
                        v = previousFilter[firstValues + (2 * i)];
                        a = previousFilter[firstValues + (2 * i) + 1];
                        inv = (childManager[variableDisposed + i] * cra / 255.0) / 255.0; //normalize
                        if (a != 0xff)
                        {
                            ia = a / 255.0;
                            ia = ia + inv - (ia * inv);
                            a = (byte)(ia * 255d);
                            inv /= ia;
                        }
                        ivm = 1.0 - inv;
                        v = (byte)((v * ivm) + (cv * inv));
                        previousFilter[firstValues + (2 * i)] = v;
                        previousFilter[firstValues + (2 * i) + 1] = a;
                    }
                }
			}
		}

		/// <summary>
		/// Blends four-byte sources into a three-byte destination with no alpha. The locals a, r
		/// and g hold destination bytes 0, 1 and 2, and each pairs with source byte 0, 1 and 2 (cr,
		/// cg, cb); the source's fourth byte supplies the weight. With no destination alpha there
		/// is no reweighting.
		/// </summary>
		internal override void UnregisterConfig(byte[] previousFilter, int firstValues, int lockHandle, byte[] nextPath, int childManager, byte[] variableDisposed, int urlPosition)
		{
			byte a;
			byte r;
			byte g;
			byte cra;
			byte cr;
			byte cg;
			byte cb;
			double inv, ivm;
			for (int i = 0; i < lockHandle; i++)
			{
                if (variableDisposed[urlPosition + i] != 0) //inside mask and opacity, invoke blending
                {
                    cra = nextPath[childManager + (4 * i) + 3];
                    cra /= 2;
                    if (cra != 0)
                    {
                        cr = nextPath[childManager + (4 * i)];
                        cg = nextPath[childManager + (4 * i) + 1];
                        cb = nextPath[childManager + (4 * i) + 2];
                        a = previousFilter[firstValues + (3 * i)];
                        r = previousFilter[firstValues + (3 * i) + 1];
                        g = previousFilter[firstValues + (3 * i) + 2];
                        inv = (variableDisposed[urlPosition + i] * cra / 255.0) / 255.0; //normalize
                        ivm = 1.0 - inv;
                        g = (byte)((g * ivm) + (cb * inv));
                        r = (byte)((r * ivm) + (cg * inv));
                        a = (byte)((a * ivm) + (cr * inv));
                        previousFilter[firstValues + (3 * i)] = a;
                        previousFilter[firstValues + (3 * i) + 1] = r;
                        previousFilter[firstValues + (3 * i) + 2] = g;
                    }
                }
			}
		}

		/// <summary>
		/// Solid form for the three-byte layout. Destination byte 0 mixes with colour bits 16–23,
		/// byte 1 with bits 8–15 and byte 2 with bits 0–7, while the top byte, halved once, serves
		/// as the alpha.
		/// </summary>
		internal override void UnregisterConfig(byte[] previousFilter, int firstValues, int lockHandle, int nextPath, byte[] childManager, int variableDisposed)
		{
			byte a;
			byte r;
			byte g;
            byte cra = (byte)(((nextPath >> 24) & 0xff) / 2);
			byte cr = (byte)((nextPath >> 16) & 0xff);
			byte cg = (byte)((nextPath >> 8) & 0xff);
			byte cb = (byte)((nextPath) & 0xff);
			double inv, ivm;
			for (int i = 0; i < lockHandle; i++)
			{
                if (childManager[variableDisposed + i] != 0) //mask, invoke blending
                {
                    if (cra != 0)
                    {
                        a = previousFilter[firstValues + (3 * i)];
                        r = previousFilter[firstValues + (3 * i) + 1];
                        g = previousFilter[firstValues + (3 * i) + 2];
                        // The weight is mask times halved alpha over 255²; a full mask with alpha
                        // 255 gives 255·127/65025 ≈ 0.498.
                        inv = (childManager[variableDisposed + i] * cra / 255.0) / 255.0; //normalize
                        ivm = 1.0 - inv;
                        g = (byte)((g * ivm) + (cb * inv));
                        r = (byte)((r * ivm) + (cg * inv));
                        a = (byte)((a * ivm) + (cr * inv));
                        previousFilter[firstValues + (3 * i)] = a;
                        previousFilter[firstValues + (3 * i) + 1] = r;
                        previousFilter[firstValues + (3 * i) + 2] = g;
                    }
                }
			}
		}
	}
}
