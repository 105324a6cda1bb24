/*
 * Composites source pixels over destination spans under a coverage mask in floating point, across
 * packed ARGB ints, 4-, 3-, 2- and 1-byte pixel layouts. Each method turns mask times source alpha
 * into a weight ta in 0..1. Where the destination stores an alpha below 255, it first forms the
 * combined alpha Da + ta - Da*ta and divides ta by it, so the color weight is relative to the new
 * alpha. Channels then become dst*(1-ta) + src*ta, cast to byte by truncation. In some overloads,
 * full coverage copies the source directly.
 */
namespace MivaFen.Render.Mono {
	/// <summary>
	/// Holds no fields; results depend only on the arguments.
	/// </summary>
	class WindowHelper : PageQueue
	{
		public WindowHelper ()
		{
		}
		
		/// <summary>
		/// The mask is folded into alpha at once as (A*cov+255)&gt;&gt;8. A zero mask gives
		/// 255&gt;&gt;8 = 0, so no separate mask check is needed. A result of 255 copies the source
		/// int verbatim, including its alpha.
		/// </summary>
		internal override void GenerateFunction (int[] dst, int di, int length, int [] src, int si, byte [] cov, int ci)
		{
			
				byte dstA, dstR, dstG, dstB;
				byte srcA, srcR, srcG, srcB;
				double v, w;
				for (int i = 0; i < length; i++) {
					srcA = (byte) (((src [si + i] >> 24)  & 0xff) * (cov [ci + i]) + 255 >> 8);
					if (srcA == 0)
						continue;


					if (srcA == 255)
						dst [di + i] = src [si + i];
					else {
						srcR = (byte) ((src [si + i] >> 16) & 0xff);
						srcG = (byte) ((src [si + i] >> 8) & 0xff);
						srcB = (byte) ((src [si + i]) & 0xff);

						dstA = (byte) ((dst [di + i] >> 24) & 0xff);
						dstR = (byte) ((dst [di + i] >> 16) & 0xff);
						dstG = (byte) ((dst [di + i] >> 8) & 0xff);
						dstB = (byte) ((dst [di + i]) & 0xff);
						
						double ta = srcA / 255.0;

						// Only non-opaque destinations need the union. Because ta > 0 here, v is
						// at least ta and never zero, and ta/v stays at most 1, so every channel
						// stays in 0..255. Example: Da=128 and ta=0.5 give v of about 0.751, a
						// stored alpha of 191, and a new ta of about 0.666. With Da=0, ta/v is 1
						// and the source color replaces the destination.
						if (dstA != 255) {
							v = dstA / 255.0;
							v = v + ta - v * ta;
							dstA = (byte)(v * 255.0);
							ta = ta / v;
						}

						w = 1.0 - ta;

						dstB = (byte) (dstB * w + srcB * ta);
						dstG = (byte) (dstG * w + srcG * ta);
						dstR = (byte) (dstR * w + srcR * ta);
						

						dst [di + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
					}
				}
		}
		
		/// <summary>
		/// Single packed ARGB color, unpacked once; the mask-scaled alpha picks the path, and a
		/// value of 255 writes src unchanged.
		/// </summary>
		internal override void GenerateFunction (int [] dst, int di, int length, int src, byte [] cov, int ci)
		{
				byte dstA, dstR, dstG, dstB;
				byte srcA, srcR, srcG, srcB;
				byte coverage;
				double v, w;
				
                srcA = (byte)((src >> 24) & 0xff);
                srcR = (byte)((src >> 16) & 0xff);
                srcG = (byte)((src >> 8) & 0xff);
                srcB = (byte)((src) & 0xff);
				
				for (int i = 0; i < length; i++) {

					coverage = (byte) (srcA * cov [ci + i] + 255 >> 8);
						if (coverage == 0)
							continue;
						 
						if (coverage == 255)
							dst [di + i] = src;
						else {
							dstA = (byte) ((dst [di + i] >> 24) & 0xff);
							dstR = (byte) ((dst [di + i] >> 16) & 0xff);
							dstG = (byte) ((dst [di + i] >> 8) & 0xff);
							dstB = (byte) ((dst [di + i]) & 0xff);
							
							double ta = coverage / 255.0;

							if (dstA != 255) {
								v = dstA / 255.0;
								v = v + ta - v * ta;
								dstA = (byte)(v * 255.0);
								ta = ta / v;
							}

							w = 1.0 - ta;

							dstB = (byte) (dstB * w + srcB * ta);
							dstG = (byte) (dstG * w + srcG * ta);
							dstR = (byte) (dstR * w + srcR * ta);
							
							dst [di + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
						}
				}
		}
		
		/// <summary>
		/// Four-byte pixels are read with blue at offset 0, green at 1, red at 2 and alpha at 3,
		/// for both src and dst, and written back in that order.
		/// </summary>
		internal override void GenerateFunction (byte [] dst, int di, int length, byte [] src, int si, byte [] cov, int ci)
		{
			
				byte dstA, dstR, dstG, dstB;
				byte srcA, srcR, srcG, srcB;
				double v, w;
				for (int i = 0; i < length; i++) {
					if (cov [ci + i] == 0)
						continue;
						
					srcA = (byte)(src [si + (4 * i) + 3]);
						if (srcA == 0)
							continue;

						srcB = src [si + (4 * i)];
						srcG = src [si + (4 * i) + 1];
						srcR = src [si + (4 * i) + 2];

						dstB = dst [di + (4 * i)];
						dstG = dst [di + (4 * i) + 1];
						dstR = dst [di + (4 * i) + 2];
						dstA = dst [di + (4 * i) + 3];
						
						// Mask and alpha combine as cov*srcA/65025 in floating point, without the
						// integer rounding the packed overloads apply.
						double ta = cov [ci + i] * srcA  / 255.0 / 255.0;

						if (dstA != 255) {
							v = dstA / 255.0;
							v = v + ta - v * ta;
							dstA = (byte)(v * 255.0);
							ta = ta / v;
						}

						w = 1.0 - ta;

						dstB = (byte) (dstB * w + srcB * ta);
						dstG = (byte) (dstG * w + srcG * ta);
						dstR = (byte) (dstR * w + srcR * ta);
						
						
						dst [di + (4 * i)] = dstB;
						dst [di + (4 * i) + 1] = dstG;
						dst [di + (4 * i) + 2] = dstR;
						dst [di + (4 * i) + 3] = dstA;
				}
		}
		
		/// <summary>
		/// Single color into 4-byte pixels, read and written with red at offset 0 and alpha at
		/// offset 3.
		/// </summary>
		internal override void GenerateFunction (byte [] dst, int di, int length, int src, byte [] cov, int ci)
		{
				
				byte dstA, dstR, dstG, dstB;
				byte srcA, srcR, srcG, srcB;
				byte coverage;
				double v, w;
                srcA = (byte)((src >> 24) & 0xff);
                srcR = (byte)((src >> 16) & 0xff);
                srcG = (byte)((src >> 8) & 0xff);
                srcB = (byte)((src) & 0xff);
				for (int i = 0; i < length; i++) {
					if (cov [ci + i] == 0)
						continue;

					coverage = (byte) ((srcA * cov [ci + i] + 255) >> 8);

						if (coverage == 0)
							continue;

						dstR = dst [di + (4 * i)];
						dstG = dst [di + (4 * i) + 1];
						dstB = dst [di + (4 * i) + 2];
						dstA = dst [di + (4 * i) + 3];

						// Full coverage means the stored alpha becomes 255 whatever the old one
						// was, so the float path is skipped.
						if (coverage == 255) {
							dst [di + (4 * i)] = srcR;
							dst [di + (4 * i) + 1] = srcG;
							dst [di + (4 * i) + 2] = srcB;
							dst [di + (4 * i) + 3] = coverage;
							continue;
						}
						
						double ta = coverage / 255.0;

						if (dstA != 255) {
							v = dstA / 255.0;
							v = v + ta - v * ta;
							dstA = (byte)(v * 255.0);
							ta = ta / v;
						}


						w = 1.0 - ta;

						dstB = (byte) (dstB * w + srcB * ta);
						dstG = (byte) (dstG * w + srcG * ta);
						dstR = (byte) (dstR * w + srcR * ta);
						
						dst [di + (4 * i)] = dstR;
						dst [di + (4 * i) + 1] = dstG;
						dst [di + (4 * i) + 2] = dstB;
						dst [di + (4 * i) + 3] = dstA;
				}
		}
		
		/// <summary>
		/// dst is one byte per pixel with no alpha, and alpha supplies value/alpha byte pairs. The
		/// destination value becomes a plain weighted average, with no union step.
		/// </summary>
		internal override void BatchBuildEditor (byte [] dst, int di, int length, byte [] alpha, int ai, byte [] cov, int ci)
		{
			
				byte dstA;
				byte srcA;
				double w;
				for (int i = 0; i < length; i++) {
					if (cov [ci + i] == 0)
						continue;
						
					srcA = (byte)(alpha [ai + (2 * i) + 1]);
						if (srcA == 0)
							continue;

						dstA = dst [di + i];
						
						double ta = cov [ci + i] * srcA  / 255.0 / 255.0;

						w = 1.0 - ta;
						dstA = (byte) (dstA * w + alpha [ai + (2 * i)] * ta);
						
						dst [di + i] = dstA;
				}
		}
		
		/// <summary>
		/// alpha packs the source alpha in bits 8-15 and the value in bits 0-7. A zero source alpha
		/// skips every pixel.
		/// </summary>
		internal override void BatchBuildEditor (byte [] dst, int di, int length, int alpha, byte [] cov, int ci)
		{
				byte dstA;
				byte srcA, srcB;
				double w;
				
                srcA = (byte)((alpha >> 8) & 0xff);
                srcB = (byte)((alpha) & 0xff);
				
				for (int i = 0; i < length; i++) {
					if (srcA == 0 || cov [ci + i] == 0)
						continue;

					dstA = dst [di + i];
						
						double ta = cov [ci + i] * srcA  / 255.0 / 255.0;

						w = 1.0 - ta;
						dstA = (byte) (dstA * w + srcB * ta);
						
						dst [di + i] = dstA;
				}
		}
		
		/// <summary>
		/// Two-byte value/alpha destination. The union and the renormalised weight apply as in the
		/// color overloads, with one value channel instead of three.
		/// </summary>
		internal override void ViewCondition (byte [] dst, int di, int length, byte [] pixel, int si, byte [] cov, int ci)
		{
			
				byte dstA, dstW;
				byte srcA;
				double v, w;
				for (int i = 0; i < length; i++) {
					if (cov [ci + i] == 0)
						continue;
						
					srcA = (byte)(pixel [si + (2 * i) + 1]);
						if (srcA == 0)
							continue;

						dstW = dst [di + (2 * i)];
						dstA = dst [di + (2 * i) + 1];
						
						double ta = cov [ci + i] * srcA  / 255.0 / 255.0;

						if (dstA != 255) {
							v = dstA / 255.0;
							v = v + ta - v * ta;
							dstA = (byte)(v * 255.0);
							ta = ta / v;
						}

						w = 1.0 - ta;

						dstW = (byte) (dstW * w + pixel [si + (2 * i)] * ta);
						
						dst [di + (2 * i)] = dstW;
						dst [di + (2 * i) + 1] = dstA;
				}
		}
		
		/// <summary>
		/// Single packed value/alpha pair, alpha in bits 8-15, blended into 2-byte pixels with the
		/// same union step.
		/// </summary>
		internal override void ViewCondition (byte [] dst, int di, int length, int pixel, byte [] cov, int ci)
		{
				byte dstA, dstW;
				byte srcA, srcW;
				double v, w;
				
                srcA = (byte)((pixel >> 8) & 0xff);
                srcW = (byte)((pixel) & 0xff);
				
				for (int i = 0; i < length; i++) {
					if (srcA == 0 || cov [ci + i] == 0)
						continue;

						dstW = dst [di + (2 * i)];
						dstA = dst [di + (2 * i) + 1];
						
						double ta = cov [ci + i] * srcA  / 255.0 / 255.0;

						if (dstA != 255) {
							v = dstA / 255.0;
							v = v + ta - v * ta;
							dstA = (byte)(v * 255.0);
							ta = ta / v;
						}

						w = 1.0 - ta;

						dstW = (byte) (dstW * w + srcW * ta);
						
						dst [di + (2 * i)] = dstW;
						dst [di + (2 * i) + 1] = dstA;
				}
		}
		
		/// <summary>
		/// Three-byte destination with no alpha, so ta is used as-is with no union. Offset 0 of dst
		/// pairs with offset 0 of glyph, and the same offsets are written back.
		/// </summary>
		internal override void TestSymbol (byte [] dst, int di, int length, byte [] glyph, int si, byte [] cov, int ci)
		{
			
				byte dstR, dstG, dstB;
				byte srcA, srcR, srcG, srcB;
				for (int i = 0; i < length; i++) {
					if (cov [ci + i] == 0)
						continue;

					srcA = (byte)(glyph [si + (4 * i) + 3]);
						if (srcA == 0)
							continue;

						srcB = glyph [si + (4 * i)];
						srcG = glyph [si + (4 * i) + 1];
						srcR = glyph [si + (4 * i) + 2];

						dstB = dst [di + (3 * i)];
						dstG = dst [di + (3 * i) + 1];
						dstR = dst [di + (3 * i) + 2];
						
						double ta = cov [ci + i] * srcA  / 255.0 / 255.0;
						double w = 1.0 - ta;

						dstB = (byte) (dstB * w + srcB * ta);
						dstG = (byte) (dstG * w + srcG * ta);
						dstR = (byte) (dstR * w + srcR * ta);
						
						
						dst [di + (3 * i)] = dstB;
						dst [di + (3 * i) + 1] = dstG;
						dst [di + (3 * i) + 2] = dstR;
				}
		}
		
		/// <summary>
		/// Single packed color into 3-byte pixels, with offset 0 paired with red. Each pixel's
		/// weight is cov*A/65025.
		/// </summary>
		internal override void TestSymbol (byte [] dst, int di, int length, int glyph, byte [] cov, int ci)
		{
				byte dstR, dstG, dstB;
				byte srcA, srcR, srcG, srcB;
				double w;
                srcA = (byte)((glyph >> 24) & 0xff);
                srcR = (byte)((glyph >> 16) & 0xff);
                srcG = (byte)((glyph >> 8) & 0xff);
                srcB = (byte)((glyph) & 0xff);
				for (int i = 0; i < length; i++) {
					
					if (srcA == 0 || cov [ci + i] == 0)
						continue;

						dstR = dst [di + (3 * i)];
						dstG = dst [di + (3 * i) + 1];
						dstB = dst [di + (3 * i) + 2];

						double ta = cov [ci + i] * srcA  / 255.0 / 255.0;
						w = 1.0 - ta;

						dstB = (byte) (dstB * w + srcB * ta);
						dstG = (byte) (dstG * w + srcG * ta);
						dstR = (byte) (dstR * w + srcR * ta);
						
						dst [di + (3 * i)] = dstR;
						dst [di + (3 * i) + 1] = dstG;
						dst [di + (3 * i) + 2] = dstB;
				}
		}
	}
}
