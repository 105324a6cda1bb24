/*
 * Blends source pixels, or a single packed color, into a destination span using the hard-light
 * form of the separable blend formula in 0..255 integer arithmetic. Each overload walks count
 * pixels, skips those whose mask byte is zero, and scales the source alpha by the mask. For
 * nonzero alpha, it computes each channel in one of two branches, chosen by whether twice the
 * source channel is below the source alpha. The layouts are packed int alpha/red/green/blue,
 * 4-byte red/green/blue/alpha, 3-byte red/green/blue, and 1-byte value fed from 2-byte value/alpha
 * data or a color. Destinations without an alpha channel are treated as opaque.
 */
using MivaFen;
namespace MivaFen.Render.Xamarin.Android
{
	class EmulatorContext: ConnectionTree
	{
		public EmulatorContext ()
		{
		}

		/// <summary>
		/// Packed-int source onto packed-int destination. Both colors and alphas take part, and the
		/// result alpha is the union of the two coverages.
		/// </summary>
		internal override void CopyBitmap (int[] dest, int destOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			{byte da, dr, dg, db, sa, sr, sg, sb;  int i = 0; for(; i < count; i++) { if(mask[maskOffset + i] != 0) {
				sa = (byte)((source[sourceOffset + i] >> 24) & 255);
				sr = (byte)((source[sourceOffset + i] >> 16) & 255);
				sg = (byte)((source[sourceOffset + i] >> 8) & 255);
				sb = (byte)((source[sourceOffset + i]) & 255);
				// Skipping the multiply at mask 255 changes nothing. (sa*255+255)>>8 equals
				// (256*sa + 255 - sa)>>8, which is exactly sa for any sa in 0..255.
				if(mask[maskOffset + i] < 255) {sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);}
				if(sa!=0) {
					da = (byte)((dest[destOffset + i] >> 24) & 255);
					dr = (byte)((dest[destOffset + i] >> 16) & 255);
					dg = (byte)((dest[destOffset + i] >> 8) & 255);
					db = (byte)((dest[destOffset + i]) & 255);
					// These hold 255 minus each alpha. They weight the part of each color that the
					// other layer does not cover. t1 is the product of the alphas used by the
					// upper branch.
					byte neh1 = (byte)(255 - (da));
					byte neh2 = (byte)(255 - (sa));
					int t1 = sa*da;
					// The sums are divided by 256 via >>8. With sa = da = 255: sr 64 over dr 100
					// takes the lower branch, 12800>>8 = 50. With sr 200, 65025 - 2*155*55 + 255 =
					// 48230 gives 188.
					dr = (byte)((2*(sr)<(sa) ? 2*(sr)*dr+(sr)*(neh1)+dr*(neh2) : t1 - 2*(da-dr)*(sa-sr) + (sr)*(neh1)+dr*(neh2)+255)>>8);
					dg = (byte)((2*(sg)<(sa) ? 2*(sg)*dg+(sg)*(neh1)+dg*(neh2) : t1 - 2*(da-dg)*(sa-sg) + (sg)*(neh1)+dg*(neh2)+255)>>8);
					db = (byte)((2*(sb)<(sa) ? 2*(sb)*db+(sb)*(neh1)+db*(neh2) : t1 - 2*(da-db)*(sa-sb) + (sb)*(neh1)+db*(neh2)+255)>>8);
					// Union of coverages. For sa = 128 and da = 128, (16384+255)>>8 = 64, so the
					// new alpha is 128+128-64 = 192.
					da = (byte)((sa) + (da) - ((sa*da + 255)>>8));
					dest[destOffset + i] = ((da << 24) + (dr << 16) + (dg << 8) + (db));
				} } } }
		}

		/// <summary>
		/// Color variant of the packed-int blend. The color's channels are re-extracted each pixel
		/// because the mask step overwrites sa.
		/// </summary>
		internal override void CopyBitmap (int[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			{byte da, dr, dg, db, sa, sr, sg, sb;  int i = 0; for(; i < count; i++) { if(mask[maskOffset + i] != 0) {
				sa = (byte)((color >> 24) & 255);
				sr = (byte)((color >> 16) & 255);
				sg = (byte)((color >> 8) & 255);
				sb = (byte)((color) & 255);
				if(mask[maskOffset + i] < 255) {sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);}
				if(sa!=0) {
					da = (byte)((dest[destOffset + i] >> 24) & 255);
					dr = (byte)((dest[destOffset + i] >> 16) & 255);
					dg = (byte)((dest[destOffset + i] >> 8) & 255);
					db = (byte)((dest[destOffset + i]) & 255);
					byte neh1 = (byte)(255 - (da));
					byte neh2 = (byte)(255 - (sa));
					int t1 = sa*da;
					dr = (byte)((2*(sr)<(sa) ? 2*(sr)*dr+(sr)*(neh1)+dr*(neh2) : t1 - 2*(da-dr)*(sa-sr) + (sr)*(neh1)+dr*(neh2)+255)>>8);
					dg = (byte)((2*(sg)<(sa) ? 2*(sg)*dg+(sg)*(neh1)+dg*(neh2) : t1 - 2*(da-dg)*(sa-sg) + (sg)*(neh1)+dg*(neh2)+255)>>8);
					db = (byte)((2*(sb)<(sa) ? 2*(sb)*db+(sb)*(neh1)+db*(neh2) : t1 - 2*(da-db)*(sa-sb) + (sb)*(neh1)+db*(neh2)+255)>>8);
					da = (byte)((sa) + (da) - ((sa*da + 255)>>8));
					dest[destOffset + i] = ((da << 24) + (dr << 16) + (dg << 8) + (db));
				} } } }
		}

		/// <summary>
		/// Same blend on 4-byte red/green/blue/alpha arrays. The pixel index is multiplied by 4 and
		/// the alpha is stored in the fourth byte.
		/// </summary>
		internal override void CopyBitmap (byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			{byte da, dr, dg, db, sa, sr, sg, sb;  int i = 0; for(; i < count; i++) { if(mask[maskOffset + i] != 0) {
				sr = (source[sourceOffset + (4 * i)]);
				sg = (source[sourceOffset + (4 * i + 1)]);
				sb = (source[sourceOffset + (4 * i + 2)]);
				sa = (source[sourceOffset + (4 * i + 3)]);
				if(mask[maskOffset + i] < 255) {sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);}
				if(sa!=0) {
					dr = (dest[destOffset + (4 * i)]);
					dg = (dest[destOffset + (4 * i + 1)]);
					db = (dest[destOffset + (4 * i + 2)]);
					da = (dest[destOffset + (4 * i + 3)]);
					byte neh1 = (byte)(255 - (da));
					byte neh2 = (byte)(255 - (sa));
					int t1 = sa*da;
					dr = (byte)((2*(sr)<(sa) ? 2*(sr)*dr+(sr)*(neh1)+dr*(neh2) : t1 - 2*(da-dr)*(sa-sr) + (sr)*(neh1)+dr*(neh2)+255)>>8);
					dg = (byte)((2*(sg)<(sa) ? 2*(sg)*dg+(sg)*(neh1)+dg*(neh2) : t1 - 2*(da-dg)*(sa-sg) + (sg)*(neh1)+dg*(neh2)+255)>>8);
					db = (byte)((2*(sb)<(sa) ? 2*(sb)*db+(sb)*(neh1)+db*(neh2) : t1 - 2*(da-db)*(sa-sb) + (sb)*(neh1)+db*(neh2)+255)>>8);
					da = (byte)((sa) + (da) - ((sa*da + 255)>>8));
					dest[destOffset + (4 * i)] = dr;
					dest[destOffset + (4 * i + 1)] = dg;
					dest[destOffset + (4 * i + 2)] = db;
					dest[destOffset + (4 * i + 3)] = da;
				} } } }
		}

		/// <summary>
		/// Color onto 4-byte red/green/blue/alpha pixels, with the same per-pixel mask scaling and
		/// alpha union.
		/// </summary>
		internal override void CopyBitmap (byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			{byte da, dr, dg, db, sa, sr, sg, sb;  int i = 0; for(; i < count; i++) { if(mask[maskOffset + i] != 0) {
				sa = (byte)((color >> 24) & 255);
				sr = (byte)((color >> 16) & 255);
				sg = (byte)((color >> 8) & 255);
				sb = (byte)((color) & 255);
				if(mask[maskOffset + i] < 255) {sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);}
				if(sa!=0) {
					dr = (dest[destOffset + (4 * i)]);
					dg = (dest[destOffset + (4 * i + 1)]);
					db = (dest[destOffset + (4 * i + 2)]);
					da = (dest[destOffset + (4 * i + 3)]);
					byte neh1 = (byte)(255 - (da));
					byte neh2 = (byte)(255 - (sa));
					int t1 = sa*da;
					dr = (byte)((2*(sr)<(sa) ? 2*(sr)*dr+(sr)*(neh1)+dr*(neh2) : t1 - 2*(da-dr)*(sa-sr) + (sr)*(neh1)+dr*(neh2)+255)>>8);
					dg = (byte)((2*(sg)<(sa) ? 2*(sg)*dg+(sg)*(neh1)+dg*(neh2) : t1 - 2*(da-dg)*(sa-sg) + (sg)*(neh1)+dg*(neh2)+255)>>8);
					db = (byte)((2*(sb)<(sa) ? 2*(sb)*db+(sb)*(neh1)+db*(neh2) : t1 - 2*(da-db)*(sa-sb) + (sb)*(neh1)+db*(neh2)+255)>>8);
					da = (byte)((sa) + (da) - ((sa*da + 255)>>8));
					dest[destOffset + (4 * i)] = dr;
					dest[destOffset + (4 * i + 1)] = dg;
					dest[destOffset + (4 * i + 2)] = db;
					dest[destOffset + (4 * i + 3)] = da;
				} } } }
		}

		/// <summary>
		/// 4-byte source onto a 3-byte destination, which has no alpha. Fixing da at 255 makes neh1
		/// zero and t1 = 255*sa, and no alpha is written back.
		/// </summary>
		internal override void ProcessToolbar (byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte da = 255;
			{byte dr, dg, db, sa, sr, sg, sb;  int i = 0; for(; i < count; i++) { if(mask[maskOffset + i] != 0) {
				sr = (source[sourceOffset + (4 * i)]);
				sg = (source[sourceOffset + (4 * i + 1)]);
				sb = (source[sourceOffset + (4 * i + 2)]);
				sa = (source[sourceOffset + (4 * i + 3)]);
				if(mask[maskOffset + i] < 255) {sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);}
				if(sa!=0) {
					dr = (dest[destOffset + (3 * i)]);
					dg = (dest[destOffset + (3 * i + 1)]);
					db = (dest[destOffset + (3 * i + 2)]);
					byte neh1 = (byte)(255 - (da));
					byte neh2 = (byte)(255 - (sa));
					int t1 = sa*da;
					dr = (byte)((2*(sr)<(sa) ? 2*(sr)*dr+(sr)*(neh1)+dr*(neh2) : t1 - 2*(da-dr)*(sa-sr) + (sr)*(neh1)+dr*(neh2)+255)>>8);
					dg = (byte)((2*(sg)<(sa) ? 2*(sg)*dg+(sg)*(neh1)+dg*(neh2) : t1 - 2*(da-dg)*(sa-sg) + (sg)*(neh1)+dg*(neh2)+255)>>8);
					db = (byte)((2*(sb)<(sa) ? 2*(sb)*db+(sb)*(neh1)+db*(neh2) : t1 - 2*(da-db)*(sa-sb) + (sb)*(neh1)+db*(neh2)+255)>>8);
					dest[destOffset + (3 * i)] = dr;
					dest[destOffset + (3 * i + 1)] = dg;
					dest[destOffset + (3 * i + 2)] = db;
				} } } }
		}

		/// <summary>
		/// Color onto 3-byte pixels, with the destination treated as opaque as above.
		/// </summary>
		internal override void ProcessToolbar (byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte da = 255;
			{byte dr, dg, db, sa, sr, sg, sb;  int i = 0; for(; i < count; i++) { if(mask[maskOffset + i] != 0) {
				sa = (byte)((color >> 24) & 255);
				sr = (byte)((color >> 16) & 255);
				sg = (byte)((color >> 8) & 255);
				sb = (byte)((color) & 255);
				if(mask[maskOffset + i] < 255) {sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);}
				if(sa!=0) {
					dr = (dest[destOffset + (3 * i)]);
					dg = (dest[destOffset + (3 * i + 1)]);
					db = (dest[destOffset + (3 * i + 2)]);
					byte neh1 = (byte)(255 - (da));
					byte neh2 = (byte)(255 - (sa));
					int t1 = sa*da;
					dr = (byte)((2*(sr)<(sa) ? 2*(sr)*dr+(sr)*(neh1)+dr*(neh2) : t1 - 2*(da-dr)*(sa-sr) + (sr)*(neh1)+dr*(neh2)+255)>>8);
					dg = (byte)((2*(sg)<(sa) ? 2*(sg)*dg+(sg)*(neh1)+dg*(neh2) : t1 - 2*(da-dg)*(sa-sg) + (sg)*(neh1)+dg*(neh2)+255)>>8);
					db = (byte)((2*(sb)<(sa) ? 2*(sb)*db+(sb)*(neh1)+db*(neh2) : t1 - 2*(da-db)*(sa-sb) + (sb)*(neh1)+db*(neh2)+255)>>8);
					dest[destOffset + (3 * i)] = dr;
					dest[destOffset + (3 * i + 1)] = dg;
					dest[destOffset + (3 * i + 2)] = db;
				} } } }
		}

		/// <summary>
		/// 2-byte value/alpha source onto a 1-byte value destination. The one channel uses the same
		/// two-branch formula against an opaque destination.
		/// </summary>
		internal override void UnregisterIcon (byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte da = 255;
			{byte dv, sa, sv;  int i = 0; for(; i < count; i++) { if(mask[maskOffset + i] != 0) {
				sv = (source[sourceOffset + (2 * i)]);
				sa = (source[sourceOffset + (2 * i + 1)]);
				if(mask[maskOffset + i] < 255) {sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);}
				if(sa!=0) {
					dv = (dest[destOffset + i]);
					byte neh1 = (byte)(255 - (da));
					byte neh2 = (byte)(255 - (sa));
					int t1 = sa*da;
					dv = (byte)((2*(sv)<(sa) ? 2*(sv)*dv+(sv)*(neh1)+dv*(neh2) : t1 - 2*(da-dv)*(sa-sv) + (sv)*(neh1)+dv*(neh2)+255)>>8);
					dest[destOffset + i] = dv;
				} } } }
		}

		/// <summary>
		/// The color's value is bits 0-7 and its alpha is bits 8-15. The alpha is not halved here,
		/// unlike the half-alpha blender.
		/// </summary>
		internal override void UnregisterIcon (byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte da = 255;
			{byte dv, sa, sv;  int i = 0; for(; i < count; i++) { if(mask[maskOffset + i] != 0) {
				sa = (byte)((color >> 8) & 255);
				sv = (byte)((color) & 255);
				if(mask[maskOffset + i] < 255) {sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);}
				if(sa!=0) {
					dv = (dest[destOffset + i]);
					byte neh1 = (byte)(255 - (da));
					byte neh2 = (byte)(255 - (sa));
					int t1 = sa*da;
					dv = (byte)((2*(sv)<(sa) ? 2*(sv)*dv+(sv)*(neh1)+dv*(neh2) : t1 - 2*(da-dv)*(sa-sv) + (sv)*(neh1)+dv*(neh2)+255)>>8);
					dest[destOffset + i] = dv;
				} } } }
		}
	}
}
