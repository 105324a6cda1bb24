/*
 * Composites source pixels, or a single packed color, onto a destination span at half the source's
 * alpha, with one mask byte per pixel. Each overload walks count pixels from its offsets and
 * blends source-over in doubles. The int[] overloads hold one packed pixel per element, with alpha
 * in bits 24-31 and red, green and blue below it. The byte[] overloads use 4-byte
 * red/green/blue/alpha, 3-byte red/green/blue, 2-byte value/alpha or 1-byte value layouts, chosen
 * by the stride in their index arithmetic. Where the destination stores a non-opaque alpha, the
 * combined coverage is written back and the source weight is rescaled against it.
 */
using MivaFen;
namespace MivaFen.Render.Xamarin.Android
{
	class DialogLoader: ConnectionTree
	{
		public DialogLoader ()
		{
		}

		/// <summary>
		/// Packed-int source onto packed-int destination. The mask is folded into the alpha before
		/// the zero test, so a mask of 0 gives (0+255)&gt;&gt;8 = 0 and leaves the pixel untouched.
		/// </summary>
		internal override void CopyBitmap (int[] dest, int destOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			{byte da, dr, dg, db, sa, sr, sg, sb;  double srcFactor, dstFactor, outAlpha;  int i = 0; for(; i < count; i++) {
				// The +255 before >>8 approximates dividing by 255 with rounding up. For example,
				// alpha 255 with mask 128 gives (32640+255)>>8 = 128, and with mask 255 gives 255.
				sa = (byte)((((source[sourceOffset + i] >> 24) & 255) * mask[maskOffset + i] + 255) >> 8);
				// Halving caps the effective alpha at 127, so the example above becomes 64.
				sa /= 2;
				// Skipping zero alpha also keeps outAlpha below from being 0 over a transparent
				// destination, which would divide 0 by 0.
				if(sa!=0) {
					if(sa == 255) {
						dest[destOffset + i] = source[sourceOffset + i];
					} else {
						sr = (byte)(((source[sourceOffset + i] >> 16) & 255));
						sg = (byte)(((source[sourceOffset + i] >> 8) & 255));
						sb = (byte)(((source[sourceOffset + i]) & 255));
						da = (byte)(((dest[destOffset + i] >> 24) & 255));
						dr = (byte)(((dest[destOffset + i] >> 16) & 255));
						dg = (byte)(((dest[destOffset + i] >> 8) & 255));
						db = (byte)(((dest[destOffset + i]) & 255));
						srcFactor = sa / 255.0;
						// For a non-opaque destination, outAlpha = da + s - da*s is the union of
						// both coverages in 0..1. Dividing srcFactor by it weights the colors by
						// the source's share of that union. Over da = 0, outAlpha equals
						// srcFactor, so srcFactor becomes 1 and the source color replaces the old
						// one while the alpha becomes about sa.
						if(da!=255) {
							outAlpha = da / 255.0;
							outAlpha = outAlpha + srcFactor - (outAlpha * srcFactor);
							da = (byte)(outAlpha * 255.0);
							srcFactor /= outAlpha;
						}
						dstFactor = (double)(1.0 - srcFactor);
						// Linear mix per channel. The byte cast truncates, so a mix of 99.9 stores
						// 99.
						db = (byte)(((db) * dstFactor + (sb) * srcFactor));
						dg = (byte)(((dg) * dstFactor + (sg) * srcFactor));
						dr = (byte)(((dr) * dstFactor + (sr) * srcFactor));
						// The fields do not overlap, so adding the shifted channels packs them the
						// same way OR would.
						dest[destOffset + i] = ((da << 24) + (dr << 16) + (dg << 8) + (db));
					} } } }
		}

		/// <summary>
		/// Single color onto packed-int pixels. The color's alpha is read once, and only the mask
		/// varies per pixel.
		/// </summary>
		internal override void CopyBitmap (int[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte da, dr, dg, db;
			byte ca = (byte)((color >> 24) & 255);
			byte sa;
			byte sr = (byte)((color >> 16) & 255);
			byte sg = (byte)((color >> 8) & 255);
			byte sb = (byte)((color) & 255);
			{double srcFactor, dstFactor, outAlpha;  int i = 0; for(; i < count; i++) {
				// Same rounding as the per-source overload: ca 200 with mask 255 gives 200, then
				// 100 after halving.
				sa = (byte)(((ca) * mask[maskOffset + i] + 255) >> 8);
				sa /= 2;
				if(sa!=0) {
					if(sa == 255) {
						dest[destOffset + i] = color;
					} else {
						da = (byte)(((dest[destOffset + i] >> 24) & 255));
						dr = (byte)(((dest[destOffset + i] >> 16) & 255));
						dg = (byte)(((dest[destOffset + i] >> 8) & 255));
						db = (byte)(((dest[destOffset + i]) & 255));
						srcFactor = sa / 255.0;
						if(da!=255) {
							outAlpha = da / 255.0;
							outAlpha = outAlpha + srcFactor - (outAlpha * srcFactor);
							da = (byte)(outAlpha * 255.0);
							srcFactor /= outAlpha;
						}
						dstFactor = (double)(1.0 - srcFactor);
						db = (byte)(((db) * dstFactor + (sb) * srcFactor));
						dg = (byte)(((dg) * dstFactor + (sg) * srcFactor));
						dr = (byte)(((dr) * dstFactor + (sr) * srcFactor));
						dest[destOffset + i] = ((da << 24) + (dr << 16) + (dg << 8) + (db));
					} } } }
		}

		/// <summary>
		/// 4-byte red/green/blue/alpha source onto the same layout. The mask is tested for zero
		/// first and is applied only inside srcFactor, without integer rounding.
		/// </summary>
		internal override void CopyBitmap (byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			{byte da, dr, dg, db, sa, sr, sg, sb;  double srcFactor, dstFactor, outAlpha;  int i = 0; for(; i < count; i++) {
				if(mask[maskOffset + i] != 0) {
					sa = (source[sourceOffset + (4 * i + 3)]);
					sa /= 2;
					if(sa!=0) {
						sr = (source[sourceOffset + (4 * i)]);
						sg = (source[sourceOffset + (4 * i + 1)]);
						sb = (source[sourceOffset + (4 * i + 2)]);
						dr = (dest[destOffset + (4 * i)]);
						dg = (dest[destOffset + (4 * i + 1)]);
						db = (dest[destOffset + (4 * i + 2)]);
						da = (dest[destOffset + (4 * i + 3)]);
						// Mask and alpha both scale from 0..255 to 0..1 here. For example, mask
						// 128 with halved alpha 127 gives 128*127/65025, about 0.25.
						srcFactor = (double)(mask[maskOffset + i] * sa/255.0/255.0);
						if(da!=255) {
							outAlpha = da / 255.0;
							outAlpha = outAlpha + srcFactor - (outAlpha * srcFactor);
							da = (byte)(outAlpha * 255.0);
							srcFactor /= outAlpha;
						}
						dstFactor = (double)(1.0 - srcFactor);
						db = (byte)(((db) * dstFactor + (sb) * srcFactor));
						dg = (byte)(((dg) * dstFactor + (sg) * srcFactor));
						dr = (byte)(((dr) * dstFactor + (sr) * srcFactor));
						dest[destOffset + (4 * i)] = dr;
						dest[destOffset + (4 * i + 1)] = dg;
						dest[destOffset + (4 * i + 2)] = db;
						dest[destOffset + (4 * i + 3)] = da;
					} } } }
		}

		/// <summary>
		/// Single color onto 4-byte red/green/blue/alpha pixels. Here the halved color alpha is
		/// tested for zero before the mask scales it.
		/// </summary>
		internal override void CopyBitmap (byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte da, dr, dg, db, sa;
			byte sr = (byte)((color >> 16) & 255);
			byte sg = (byte)((color >> 8) & 255);
			byte sb = (byte)((color) & 255);
			{double srcFactor, dstFactor, outAlpha;  int i = 0; for(; i < count; i++) {
				if(mask[maskOffset + i] != 0) {
					sa = (byte)(((color >> 24) & 255));
					sa /= 2;
					if(sa!=0) {
						// The mask scales after halving. Color alpha 255 becomes 127, and with
						// mask 255, (127*255+255)>>8 = 127.
						sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);
						if(sa == 255) {
							dest[destOffset + (4 * i)] = sr;
							dest[destOffset + (4 * i + 1)] = sg;
							dest[destOffset + (4 * i + 2)] = sb;
							dest[destOffset + (4 * i + 3)] = sa;
						} else {
							dr = (dest[destOffset + (4 * i)]);
							dg = (dest[destOffset + (4 * i + 1)]);
							db = (dest[destOffset + (4 * i + 2)]);
							da = (dest[destOffset + (4 * i + 3)]);
							srcFactor = sa / 255.0;
							if(da!=255) {
								outAlpha = da / 255.0;
								outAlpha = outAlpha + srcFactor - (outAlpha * srcFactor);
								da = (byte)(outAlpha * 255.0);
								srcFactor /= outAlpha;
							}
							dstFactor = (double)(1.0 - srcFactor);
							db = (byte)(((db) * dstFactor + (sb) * srcFactor));
							dg = (byte)(((dg) * dstFactor + (sg) * srcFactor));
							dr = (byte)(((dr) * dstFactor + (sr) * srcFactor));
							dest[destOffset + (4 * i)] = dr;
							dest[destOffset + (4 * i + 1)] = dg;
							dest[destOffset + (4 * i + 2)] = db;
							dest[destOffset + (4 * i + 3)] = da;
						} } } } }
		}

		/// <summary>
		/// 2-byte value/alpha source onto a 1-byte value destination. With no destination alpha,
		/// each pixel is a plain linear mix.
		/// </summary>
		internal override void UnregisterIcon (byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			{byte dv, sa, sv;  double srcFactor, dstFactor;  int i = 0; for(; i < count; i++) {
				if(mask[maskOffset + i] != 0) {
					sa = (source[sourceOffset + (2 * i + 1)]);
					sa /= 2;
					if(sa!=0) {
						sv = (source[sourceOffset + (2 * i)]);
						dv = (dest[destOffset + i]);
						srcFactor = (double)(mask[maskOffset + i] * sa/255.0/255.0);
						dstFactor = (double)(1.0 - srcFactor);
						dv = (byte)(((dv) * dstFactor + (sv) * srcFactor));
						dest[destOffset + i] = dv;
					} } } }
		}

		/// <summary>
		/// For a color, the value sits in bits 0-7 and the alpha in bits 8-15. Both are taken and
		/// halved once, outside the loop.
		/// </summary>
		internal override void UnregisterIcon (byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dv;
			byte sa = (byte)(((color >> 8) & 255) / 2);
			byte sv = (byte)((color) & 255);
			{double srcFactor, dstFactor;  int i = 0; for(; i < count; i++) {
				if(mask[maskOffset + i] != 0) {
					if(sa!=0) {
						dv = (dest[destOffset + i]);
						srcFactor = (double)(mask[maskOffset + i] * sa/255.0/255.0);
						dstFactor = (double)(1.0 - srcFactor);
						dv = (byte)(((dv) * dstFactor + (sv) * srcFactor));
						dest[destOffset + i] = dv;
					} } } }
		}

		/// <summary>
		/// 2-byte value/alpha source onto a 2-byte value/alpha destination. The destination alpha
		/// takes part in the union-coverage step as in the 4-channel overloads.
		/// </summary>
		internal override void ReduceTeltanex (byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			{byte da, dv, sa, sv;  double srcFactor, dstFactor, outAlpha;  int i = 0; for(; i < count; i++) {
				if(mask[maskOffset + i] != 0) {
					sa = (source[sourceOffset + (2 * i + 1)]);
					sa /= 2;
					if(sa!=0) {
						sv = (source[sourceOffset + (2 * i)]);
						dv = (dest[destOffset + (2 * i)]);
						da = (dest[destOffset + (2 * i + 1)]);
						srcFactor = (double)(mask[maskOffset + i] * sa/255.0/255.0);
						if(da!=255) {
							outAlpha = da / 255.0;
							outAlpha = outAlpha + srcFactor - (outAlpha * srcFactor);
							da = (byte)(outAlpha * 255.0);
							srcFactor /= outAlpha;
						}
						dstFactor = (double)(1.0 - srcFactor);
						dv = (byte)(((dv) * dstFactor + (sv) * srcFactor));
						dest[destOffset + (2 * i)] = dv;
						dest[destOffset + (2 * i + 1)] = da;
					} } } }
		}

		/// <summary>
		/// Color variant of the 2-byte destination blend. It uses the color's bits 8-15 as alpha
		/// and bits 0-7 as value.
		/// </summary>
		internal override void ReduceTeltanex (byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte da, dv;
			byte sa = (byte)(((color >> 8) & 255) / 2);
			byte sv = (byte)((color) & 255);
			{double srcFactor, dstFactor, outAlpha;  int i = 0; for(; i < count; i++) {
				if(mask[maskOffset + i] != 0) {
					if(sa!=0) {
						dv = (dest[destOffset + (2 * i)]);
						da = (dest[destOffset + (2 * i + 1)]);
						srcFactor = (double)(mask[maskOffset + i] * sa/255.0/255.0);
						if(da!=255) {
							outAlpha = da / 255.0;
							outAlpha = outAlpha + srcFactor - (outAlpha * srcFactor);
							da = (byte)(outAlpha * 255.0);
							srcFactor /= outAlpha;
						}
						dstFactor = (double)(1.0 - srcFactor);
						dv = (byte)(((dv) * dstFactor + (sv) * srcFactor));
						dest[destOffset + (2 * i)] = dv;
						dest[destOffset + (2 * i + 1)] = da;
					} } } }
		}

		/// <summary>
		/// 4-byte red/green/blue/alpha source onto a 3-byte red/green/blue destination. The
		/// destination has no alpha, so nothing is rescaled and only the three color bytes change.
		/// </summary>
		internal override void ProcessToolbar (byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			{byte dr, dg, db, sa, sr, sg, sb;  double srcFactor, dstFactor;  int i = 0; for(; i < count; i++) {
				if(mask[maskOffset + i] != 0) {
					sa = (source[sourceOffset + (4 * i + 3)]);
					sa /= 2;
					if(sa!=0) {
						sr = (source[sourceOffset + (4 * i)]);
						sg = (source[sourceOffset + (4 * i + 1)]);
						sb = (source[sourceOffset + (4 * i + 2)]);
						dr = (dest[destOffset + (3 * i)]);
						dg = (dest[destOffset + (3 * i + 1)]);
						db = (dest[destOffset + (3 * i + 2)]);
						srcFactor = (double)(mask[maskOffset + i] * sa/255.0/255.0);
						dstFactor = (double)(1.0 - srcFactor);
						db = (byte)(((db) * dstFactor + (sb) * srcFactor));
						dg = (byte)(((dg) * dstFactor + (sg) * srcFactor));
						dr = (byte)(((dr) * dstFactor + (sr) * srcFactor));
						dest[destOffset + (3 * i)] = dr;
						dest[destOffset + (3 * i + 1)] = dg;
						dest[destOffset + (3 * i + 2)] = db;
					} } } }
		}

		/// <summary>
		/// Color onto 3-byte pixels. The halved alpha and channels are fixed for the whole span,
		/// and only the mask changes the weight.
		/// </summary>
		internal override void ProcessToolbar (byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dr, dg, db;
			byte sa = (byte)(((color >> 24) & 255) / 2);
			byte sr = (byte)((color >> 16) & 255);
			byte sg = (byte)((color >> 8) & 255);
			byte sb = (byte)((color) & 255);
			{double srcFactor, dstFactor;  int i = 0; for(; i < count; i++) {
				if(mask[maskOffset + i] != 0) {
					if(sa!=0) {
						dr = (dest[destOffset + (3 * i)]);
						dg = (dest[destOffset + (3 * i + 1)]);
						db = (dest[destOffset + (3 * i + 2)]);
						srcFactor = (double)(mask[maskOffset + i] * sa/255.0/255.0);
						dstFactor = (double)(1.0 - srcFactor);
						db = (byte)(((db) * dstFactor + (sb) * srcFactor));
						dg = (byte)(((dg) * dstFactor + (sg) * srcFactor));
						dr = (byte)(((dr) * dstFactor + (sr) * srcFactor));
						dest[destOffset + (3 * i)] = dr;
						dest[destOffset + (3 * i + 1)] = dg;
						dest[destOffset + (3 * i + 2)] = db;
					} } } }
		}
	}
}
