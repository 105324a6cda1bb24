/*
 * Blends source pixels into destination spans under a per-pixel coverage mask, using integer
 * arithmetic in 0..255 units. Each pair of overloads takes either a source span or one packed
 * source value. Each pair handles one destination layout: packed ARGB ints, 4-byte pixels, 3-byte
 * pixels with no stored alpha, 1-byte values, or 2-byte value/alpha pairs. Every method first
 * skips zero mask entries, then scales source alpha by the mask, then skips pixels where that
 * rounds to zero. Per channel it then keeps either the two cross terms or adds a divided
 * correction term. Where the layout stores alpha, it combines the alphas as Sa + Da - Sa*Da.
 */
namespace MivaFen.Render.Mono {
	/// <summary>
	/// Holds no fields, so results depend only on the arguments, and each method writes only into
	/// dst.
	/// </summary>
	class ActivatorInfo : PageQueue
	{
		public ActivatorInfo ()
		{
		}
		
		/// <summary>
		/// dst and src hold packed ints with alpha in bits 24-31, red in 16-23, green in 8-15 and
		/// blue in 0-7. di, si and ci are start indexes and length counts pixels, so each array
		/// needs at least start+length entries. Pixels whose mask entry or scaled alpha is zero
		/// keep their old value.
		/// </summary>
		internal override void GenerateFunction (int[] dst, int di, int length, int [] src, int si, byte [] cov, int ci)
		{
				byte dstA, dstR, dstG, dstB;
				byte srcA, srcR, srcG, srcB;
				byte coverage;
				for (int i = 0; i < length; i++) {
					if (cov [ci + i] == 0)
						continue;

					srcA = (byte) ((src [si + i] >> 24)  & 0xff);
					srcR = (byte) ((src [si + i] >> 16)  & 0xff);
					srcG = (byte) ((src [si + i] >> 8)  & 0xff);
					srcB = (byte) ((src [si + i])  & 0xff);

					// Shift binds looser than addition, so this is (srcA*cov+255)>>8, about
					// srcA*cov/255. For srcA=200 and cov=100 that is 20255>>8 = 79. A full mask of
					// 255 uses srcA unchanged and skips the multiply.
					if (cov [ci + i] < 255)
						coverage = (byte) (srcA * cov [ci + i] + 255 >> 8);
					else
						coverage = srcA;

					if (coverage == 0)
						continue;

					dstA = (byte) ((dst [di + i] >> 24) & 0xff);
					dstR = (byte) ((dst [di + i] >> 16) & 0xff);
					dstG = (byte) ((dst [di + i] >> 8) & 0xff);
					dstB = (byte) ((dst [di + i]) & 0xff);


					// These complements stand for 1-Da and 1-Sa in 0..255 units. Every product
					// below is in 0..65025 units, and the final >>8 brings each result back to a
					// byte.
					byte inv_destA = (byte) (255 - dstA);
					byte inv_coverage = (byte)(255 - coverage);

					
					// res_b_comp, res_g_comp and res_r_comp hold Dc*Sa for the red, green and blue
					// channels in that order. result_b, result_g and result_r likewise hold Sc*Da
					// in the same order.
					int res_b_comp = dstR * coverage;
					int res_g_comp = dstG * coverage;
					int res_r_comp = dstB * coverage;

					int result_b = srcR * dstA;
					int result_g = srcG * dstA;
					int result_r = srcB * dstA;
					
					// This is Sa*Da, the threshold each channel test compares against. Example
					// with Sa=Da=255, Sc=200 and Dc=100: the sum 51000+25500=76500 exceeds 65025.
					// The correction is then 255*11475/200 = 14630, and the cross terms are both
					// 0. Adding 255 and shifting gives 58. When Sc+Dc is at or under 255, the
					// channel becomes 0.
					int blend_denominator = coverage * dstA;

					// When Sc*Da + Dc*Sa <= Sa*Da, only the cross terms are kept. Otherwise
					// Sa*(Sc*Da + Dc*Sa - Sa*Da)/Sc is added. Sc is at least 1 in that branch,
					// since Sc = 0 takes the first branch even where Dc exceeds Da, and the sum is
					// capped at 0xFFFF before the shift.
					dstR = (byte)(((srcR == 0 || result_b + res_b_comp <= blend_denominator) ?  (srcR * inv_destA + dstR * inv_coverage) : System.Math.Min(((coverage * ((result_b + res_b_comp) - blend_denominator)) / srcR) + srcR * inv_destA + dstR * inv_coverage + 255, 0xffff)) >> 8);
					dstG = (byte)(((srcG == 0 || result_g + res_g_comp <= blend_denominator) ?  (srcG * inv_destA + dstG * inv_coverage) : System.Math.Min(((coverage * ((result_g + res_g_comp) - blend_denominator)) / srcG) + srcG * inv_destA + dstG * inv_coverage + 255, 0xffff)) >> 8);
					dstB = (byte)(((srcB == 0 || result_r + res_r_comp <= blend_denominator) ?  (srcB * inv_destA + dstB * inv_coverage) : System.Math.Min(((coverage * ((result_r + res_r_comp) - blend_denominator)) / srcB) + srcB * inv_destA + dstB * inv_coverage + 255, 0xffff)) >> 8);
					
					// Alpha union with a rounded-up product; for Sa=Da=128 it gives 256 - 64 =
					// 192. It runs after the channels because they still need the old Da.
					dstA = (byte) ((coverage + dstA) - ((coverage * dstA + 255) >> 8));

					// Repacks the channels into the same bit layout they were read from.
					dst [di + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
				}
		}
		
		/// <summary>
		/// Same blend as the span overload, but one packed ARGB color applies across the whole
		/// span. Its channels are therefore unpacked once before the loop, and only the mask varies
		/// per pixel.
		/// </summary>
		internal override void GenerateFunction (int [] dst, int di, int length, int src, byte [] cov, int ci)
		{
				byte dstA, dstR, dstG, dstB;
				byte srcA, srcR, srcG, srcB;
				byte coverage;

                srcA = (byte)((src >> 24) & 0xff);
                srcR = (byte)((src >> 16) & 0xff);
                srcG = (byte)((src >> 8) & 0xff);
                srcB = (byte)((src) & 0xff);
            
				for (int i = 0; i < length; i++) {
					if (cov [ci + i] == 0)
						continue;

					if (cov [ci + i] < 255)
						coverage = (byte) (srcA * cov [ci + i] + 255 >> 8);
					else
						coverage = srcA;

					if (coverage == 0)
						continue;

					dstA = (byte) ((dst [di + i] >> 24) & 0xff);
					dstR = (byte) ((dst [di + i] >> 16) & 0xff);
					dstG = (byte) ((dst [di + i] >> 8) & 0xff);
					dstB = (byte) ((dst [di + i]) & 0xff);


					byte inv_destA = (byte) (255 - dstA);
					byte inv_coverage = (byte)(255 - coverage);

					
					int res_b_comp = dstR * coverage;
					int res_g_comp = dstG * coverage;
					int res_r_comp = dstB * coverage;

					int result_b = srcR * dstA;
					int result_g = srcG * dstA;
					int result_r = srcB * dstA;
					
					int blend_denominator = coverage * dstA;

					dstR = (byte)(((srcR == 0 || result_b + res_b_comp <= blend_denominator) ?  (srcR * inv_destA + dstR * inv_coverage) : System.Math.Min(((coverage * ((result_b + res_b_comp) - blend_denominator)) / srcR) + srcR * inv_destA + dstR * inv_coverage + 255, 0xffff)) >> 8);
					dstG = (byte)(((srcG == 0 || result_g + res_g_comp <= blend_denominator) ?  (srcG * inv_destA + dstG * inv_coverage) : System.Math.Min(((coverage * ((result_g + res_g_comp) - blend_denominator)) / srcG) + srcG * inv_destA + dstG * inv_coverage + 255, 0xffff)) >> 8);
					dstB = (byte)(((srcB == 0 || result_r + res_r_comp <= blend_denominator) ?  (srcB * inv_destA + dstB * inv_coverage) : System.Math.Min(((coverage * ((result_r + res_r_comp) - blend_denominator)) / srcB) + srcB * inv_destA + dstB * inv_coverage + 255, 0xffff)) >> 8);
					
					dstA = (byte) ((coverage + dstA) - ((coverage * dstA + 255) >> 8));

					dst [di + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
				}
		}
		
		/// <summary>
		/// Each pixel is four consecutive bytes, read as red, green, blue and alpha at offsets 0 to
		/// 3. dst and src therefore need 4*length bytes from di and si, while the mask stays one
		/// byte per pixel at ci+i.
		/// </summary>
		internal override void GenerateFunction (byte [] dst, int di, int length, byte [] src, int si, byte [] cov, int ci)
		{
				byte dstA, dstR, dstG, dstB;
				byte srcA, srcR, srcG, srcB;
				byte coverage;
				for (int i = 0; i < length; i++) {
					if (cov [ci + i] == 0)
						continue;

					srcR = src [si + (4 * i)];
					srcG = src [si + (4 * i) + 1];
					srcB = src [si + (4 * i) + 2];
					srcA = src [si + (4 * i) + 3];

					if (cov [ci + i] < 255)
						coverage = (byte) (srcA * cov [ci + i] + 255 >> 8);
					else
						coverage = srcA;

					if (coverage == 0)
						continue;

					dstR = dst [di + (4 * i)];
					dstG = dst [di + (4 * i) + 1];
					dstB = dst [di + (4 * i) + 2];
					dstA = dst [di + (4 * i) + 3];

					byte inv_destA = (byte) (255 - dstA);
					byte inv_coverage = (byte)(255 - coverage);

					
					int res_b_comp = dstR * coverage;
					int res_g_comp = dstG * coverage;
					int res_r_comp = dstB * coverage;

					int result_b = srcR * dstA;
					int result_g = srcG * dstA;
					int result_r = srcB * dstA;
					
					int blend_denominator = coverage * dstA;



					// The per-channel rule matches the packed-int overload. The 0xffff cap makes
					// the shifted value at most 255, so the byte cast cannot wrap.
					dstR = (byte)(((srcR == 0 || result_b + res_b_comp <= blend_denominator) ?  (srcR * inv_destA + dstR * inv_coverage) : System.Math.Min(((coverage * ((result_b + res_b_comp) - blend_denominator)) / srcR) + srcR * inv_destA + dstR * inv_coverage + 255, 0xffff)) >> 8);
					dstG = (byte)(((srcG == 0 || result_g + res_g_comp <= blend_denominator) ?  (srcG * inv_destA + dstG * inv_coverage) : System.Math.Min(((coverage * ((result_g + res_g_comp) - blend_denominator)) / srcG) + srcG * inv_destA + dstG * inv_coverage + 255, 0xffff)) >> 8);
					dstB = (byte)(((srcB == 0 || result_r + res_r_comp <= blend_denominator) ?  (srcB * inv_destA + dstB * inv_coverage) : System.Math.Min(((coverage * ((result_r + res_r_comp) - blend_denominator)) / srcB) + srcB * inv_destA + dstB * inv_coverage + 255, 0xffff)) >> 8);
					
					dstA = (byte) ((coverage + dstA) - ((coverage * dstA + 255) >> 8));
					

					// Writes back in the order it read, with the combined alpha at offset 3.
					dst [di + (4 * i)] = dstR;
					dst [di + (4 * i) + 1] = dstG;
					dst [di + (4 * i) + 2] = dstB;
					dst [di + (4 * i) + 3] = dstA;
				}
		}
		
		/// <summary>
		/// One packed ARGB color, unpacked once, blended into 4-byte pixels. Bytes are read and
		/// written at offsets 0 to 3 as red, green, blue and alpha, like the span overload.
		/// </summary>
		internal override void GenerateFunction (byte [] dst, int di, int length, int src, byte [] cov, int ci)
		{
				
				byte dstA, dstR, dstG, dstB;
				byte srcA, srcR, srcG, srcB;
				byte coverage;

                srcA = (byte)((src >> 24) & 0xff);
                srcR = (byte)((src >> 16) & 0xff);
                srcG = (byte)((src >> 8) & 0xff);
                srcB = (byte)((src) & 0xff);
            
				for (int i = 0; i < length; i++) {
					if (cov [ci + i] == 0)
						continue;

					if (cov [ci + i] < 255)
						coverage = (byte) (srcA * cov [ci + i] + 255 >> 8);
					else
						coverage = srcA;

					if (coverage == 0)
						continue;

					dstR = dst [di + (4 * i)];
					dstG = dst [di + (4 * i) + 1];
					dstB = dst [di + (4 * i) + 2];
					dstA = dst [di + (4 * i) + 3];

					byte inv_destA = (byte) (255 - dstA);
					byte inv_coverage = (byte)(255 - coverage);

					
					int res_b_comp = dstR * coverage;
					int res_g_comp = dstG * coverage;
					int res_r_comp = dstB * coverage;

					int result_b = srcR * dstA;
					int result_g = srcG * dstA;
					int result_r = srcB * dstA;
					
					int blend_denominator = coverage * dstA;

					dstR = (byte)(((srcR == 0 || result_b + res_b_comp <= blend_denominator) ?  (srcR * inv_destA + dstR * inv_coverage) : System.Math.Min(((coverage * ((result_b + res_b_comp) - blend_denominator)) / srcR) + srcR * inv_destA + dstR * inv_coverage + 255, 0xffff)) >> 8);
					dstG = (byte)(((srcG == 0 || result_g + res_g_comp <= blend_denominator) ?  (srcG * inv_destA + dstG * inv_coverage) : System.Math.Min(((coverage * ((result_g + res_g_comp) - blend_denominator)) / srcG) + srcG * inv_destA + dstG * inv_coverage + 255, 0xffff)) >> 8);
					dstB = (byte)(((srcB == 0 || result_r + res_r_comp <= blend_denominator) ?  (srcB * inv_destA + dstB * inv_coverage) : System.Math.Min(((coverage * ((result_r + res_r_comp) - blend_denominator)) / srcB) + srcB * inv_destA + dstB * inv_coverage + 255, 0xffff)) >> 8);
					
					dstA = (byte) ((coverage + dstA) - ((coverage * dstA + 255) >> 8));

					dst [di + (4 * i)] = dstR;
					dst [di + (4 * i) + 1] = dstG;
					dst [di + (4 * i) + 2] = dstB;
					dst [di + (4 * i) + 3] = dstA;
				}
		}
		
		/// <summary>
		/// Destination pixels are three bytes with no alpha of their own, so dstA is fixed at 255.
		/// That makes inv_destA 0, so the Sc*(1-Da) term drops out and no alpha is written back.
		/// Source pixels are still four bytes with alpha at offset 3.
		/// </summary>
		internal override void TestSymbol (byte [] dst, int di, int length, byte [] src, int si, byte [] cov, int ci)
		{
			
				byte dstA = 255;
				byte dstR, dstG, dstB;
				byte srcA, srcR, srcG, srcB;
				byte coverage;

				for (int i = 0; i < length; i++) {
					if (cov [ci + i] == 0)
						continue;

					srcR = src [si + (4 * i)];
					srcG = src [si + (4 * i) + 1];
					srcB = src [si + (4 * i) + 2];
					srcA = src [si + (4 * i) + 3];

					if (cov [ci + i] < 255)
						coverage = (byte) (srcA * cov [ci + i] + 255 >> 8);
					else
						coverage = srcA;

					if (coverage == 0)
						continue;

					dstR = dst [di + (3 * i)];
					dstG = dst [di + (3 * i) + 1];
					dstB = dst [di + (3 * i) + 2];

					byte inv_destA = (byte) (255 - dstA);
					byte inv_coverage = (byte)(255 - coverage);

					
					int res_b_comp = dstR * coverage;
					int res_g_comp = dstG * coverage;
					int res_r_comp = dstB * coverage;

					int result_b = srcR * dstA;
					int result_g = srcG * dstA;
					int result_r = srcB * dstA;
					
					int blend_denominator = coverage * dstA;



					// With Da fixed at 255 and Sc = 0, the test reduces to Dc*Sa <= 255*Sa, which
					// holds for every byte Dc. So the division branch is never reached with a zero
					// divisor, even without a guard.
					dstR = (byte)(((result_b + res_b_comp <= blend_denominator) ?  (srcR * inv_destA + dstR * inv_coverage) : ((coverage * ((result_b + res_b_comp) - blend_denominator)) / srcR) + srcR * inv_destA + dstR * inv_coverage + 255) >> 8);
					dstG = (byte)(((result_g + res_g_comp <= blend_denominator) ?  (srcG * inv_destA + dstG * inv_coverage) : ((coverage * ((result_g + res_g_comp) - blend_denominator)) / srcG) + srcG * inv_destA + dstG * inv_coverage + 255) >> 8);
					dstB = (byte)(((result_r + res_r_comp <= blend_denominator) ?  (srcB * inv_destA + dstB * inv_coverage) : ((coverage * ((result_r + res_r_comp) - blend_denominator)) / srcB) + srcB * inv_destA + dstB * inv_coverage + 255) >> 8);

					dst [di + (3 * i)] = dstR;
					dst [di + (3 * i) + 1] = dstG;
					dst [di + (3 * i) + 2] = dstB;
				}
		}
		
		/// <summary>
		/// Single-color form of the 3-byte blend. The color is unpacked inside the loop because a
		/// partial mask overwrites srcR, srcG and srcB with scaled values. Reloading them on each
		/// pixel keeps that scaling from compounding along the span.
		/// </summary>
		internal override void TestSymbol (byte [] dst, int di, int length, int src, byte [] cov, int ci)
		{

				byte dstA = 255;
				byte dstR, dstG, dstB;
				byte srcA, srcR, srcG, srcB;
				byte coverage;
            
				for (int i = 0; i < length; i++) {
					if (cov [ci + i] == 0)
						continue;

					srcA = (byte)((src >> 24) & 0xff);
					srcR = (byte)((src >> 16) & 0xff);
					srcG = (byte)((src >> 8) & 0xff);
					srcB = (byte)((src) & 0xff);

					// Here the mask scales the color channels as well as the alpha; for cov=128, a
					// channel of 200 becomes (25600+255)>>8 = 100.
					if (cov [ci + i] < 255) {
						srcR = (byte) ((srcR * cov [ci + i] + 255) >> 8);
						srcG = (byte) ((srcG * cov [ci + i] + 255) >> 8);
						srcB = (byte) ((srcB * cov [ci + i] + 255) >> 8);
						coverage = (byte) ((srcA * cov [ci + i] + 255) >> 8);
					}
					else
						coverage = srcA;

					if (coverage == 0)
						continue;

					dstR = dst [di + (3 * i)];
					dstG = dst [di + (3 * i) + 1];
					dstB = dst [di + (3 * i) + 2];

					byte inv_destA = (byte) (255 - dstA);
					byte inv_coverage = (byte)(255 - coverage);

					
					int res_b_comp = dstR * coverage;
					int res_g_comp = dstG * coverage;
					int res_r_comp = dstB * coverage;

					int result_b = srcR * dstA;
					int result_g = srcG * dstA;
					int result_r = srcB * dstA;
					
					int blend_denominator = coverage * dstA;

					dstR = (byte)(((result_b + res_b_comp <= blend_denominator) ?  (srcR * inv_destA + dstR * inv_coverage) : ((coverage * ((result_b + res_b_comp) - blend_denominator)) / srcR) + srcR * inv_destA + dstR * inv_coverage + 255) >> 8);
					dstG = (byte)(((result_g + res_g_comp <= blend_denominator) ?  (srcG * inv_destA + dstG * inv_coverage) : ((coverage * ((result_g + res_g_comp) - blend_denominator)) / srcG) + srcG * inv_destA + dstG * inv_coverage + 255) >> 8);
					dstB = (byte)(((result_r + res_r_comp <= blend_denominator) ?  (srcB * inv_destA + dstB * inv_coverage) : ((coverage * ((result_r + res_r_comp) - blend_denominator)) / srcB) + srcB * inv_destA + dstB * inv_coverage + 255) >> 8);

					dst [di + (3 * i)] = dstR;
					dst [di + (3 * i) + 1] = dstG;
					dst [di + (3 * i) + 2] = dstB;
				}
		}
		
		/// <summary>
		/// dst holds one byte per pixel. alpha holds two bytes per pixel: a value at the even
		/// offset and its alpha at the odd one. The destination counts as opaque (dstA is 255), so
		/// only the blended value is written.
		/// </summary>
		internal override void BatchBuildEditor (byte [] dst, int di, int length, byte [] alpha, int ai, byte [] cov, int ci)
		{
				byte dstA = 255;
				byte srcA, srcW;
				byte coverage;
				for (int i = 0; i < length; i++) {
					if (cov [ci + i] == 0)
						continue;

					srcW = alpha [ai + (2 * i)];
					srcA = alpha [ai + (2 * i) + 1];

					if (cov [ci + i] < 255)
						coverage = (byte) ((srcA * cov [ci + i] + 255) >> 8);
					else
						coverage = srcA;

					if (coverage == 0)
						continue;

					// srcA is reused to hold the destination byte once coverage has been derived;
					// the source alpha is not read again after this point.
					srcA = dst [di + i];

					byte inv_destA = (byte) (255 - dstA);
					byte inv_coverage = (byte)(255 - coverage);

					int res_b_comp = srcA * coverage;

					int result_b = srcW * dstA;
					
					int blend_denominator = coverage * dstA;

					// Same rule with srcW as Sc. As in the 3-byte case, srcW = 0 always takes the
					// first branch because the destination byte never exceeds 255.
					srcA = (byte)(((result_b + res_b_comp <= blend_denominator) ?  (srcW * inv_destA + srcA * inv_coverage) : ((coverage * ((result_b + res_b_comp) - blend_denominator)) / srcW) + srcW * inv_destA + srcA * inv_coverage + 255) >> 8);

					dst [di + i] = (byte) srcA;
				}
		}
		
		/// <summary>
		/// alpha packs the source alpha in bits 8-15 and the value in bits 0-7. Both are unpacked
		/// once, and dst is one opaque byte per pixel.
		/// </summary>
		internal override void BatchBuildEditor (byte [] dst, int di, int length, int alpha, byte [] cov, int ci)
		{
				byte dstA = 255;
				byte dstW;
				byte srcA, srcB;
				byte coverage;
    
                srcA = (byte)((alpha >> 8) & 0xff);
                srcB = (byte)((alpha) & 0xff);             

				for (int i = 0; i < length; i++) {
					if (cov [ci + i] == 0)
						continue;

					if (cov [ci + i] < 255)
						coverage = (byte) ((srcA * cov [ci + i] + 255) >> 8);
					else
						coverage = srcA;

					if (coverage == 0)
						continue;

					dstW = dst [di + i];

					byte inv_destA = (byte) (255 - dstA);
					byte inv_coverage = (byte)(255 - coverage);

					int res_b_comp = dstW * coverage;

					int result_b = srcB * dstA;
					
					int blend_denominator = coverage * dstA;

					dstW = (byte)(((result_b + res_b_comp <= blend_denominator) ?  (srcB * inv_destA + dstW * inv_coverage) : ((coverage * ((result_b + res_b_comp) - blend_denominator)) / srcB) + srcB * inv_destA + dstW * inv_coverage + 255) >> 8);

					dst [di + i] = dstW;
				}
		}
		
		/// <summary>
		/// Both pixel and dst are 2-byte value/alpha pairs. The destination alpha is read per
		/// pixel, replacing its initial 255, and is then updated with the same union as the
		/// 4-channel overloads.
		/// </summary>
		internal override void ViewCondition (byte [] dst, int di, int length, byte [] pixel, int si, byte [] cov, int ci)
		{
			
				byte dstA = 255;
				byte dstW;
				byte srcA, srcW;
				byte coverage;
				for (int i = 0; i < length; i++) {
					if (cov [ci + i] == 0)
						continue;
						
					srcW = pixel [si + (2 * i)];
					srcA = pixel [si + (2 * i) + 1];
						
					if (cov [ci + i] < 255)
						coverage = (byte) ((srcA * cov [ci + i] + 255) >> 8);
					else
						coverage = srcA;

					if (coverage == 0)
						continue;

						// Read only after both skip checks, so skipped pixels keep both bytes
						// unchanged.
						dstW = dst [di + (2 * i)];
						dstA = dst [di + (2 * i) + 1];

					byte inv_destA = (byte) (255 - dstA);
					byte inv_coverage = (byte)(255 - coverage);

					int res_b_comp = dstW * coverage;

					int result_b = srcW * dstA;
					
					int blend_denominator = coverage * dstA;

					dstW = (byte)(((srcW == 0 || result_b + res_b_comp <= blend_denominator) ?  (srcW * inv_destA + dstW * inv_coverage) : System.Math.Min(((coverage * ((result_b + res_b_comp) - blend_denominator)) / srcW) + srcW * inv_destA + dstW * inv_coverage + 255, 0xffff)) >> 8);
					dstA = (byte) ((coverage + dstA) - ((coverage * dstA + 255) >> 8));

					dst [di + (2 * i)] = (byte) dstW;
					dst [di + (2 * i) + 1] = (byte) dstA;
				}
		}
		
		/// <summary>
		/// Single-value form of the 2-byte blend: alpha in bits 8-15 and value in bits 0-7,
		/// unpacked once before the loop.
		/// </summary>
		internal override void ViewCondition (byte [] dst, int di, int length, int pixel, byte [] cov, int ci)
		{
				byte dstA = 255;
				byte dstW;
				byte srcA, srcW;
				byte coverage;
    
                srcA = (byte)((pixel >> 8) & 0xff);
                srcW = (byte)((pixel) & 0xff);
            
				for (int i = 0; i < length; i++) {
					if (cov [ci + i] == 0)
						continue;

					if (cov [ci + i] < 255)
						coverage = (byte) ((srcA * cov [ci + i] + 255) >> 8);
					else
						coverage = srcA;

					if (coverage == 0)
						continue;

						dstW = dst [di + (2 * i)];
						dstA = dst [di + (2 * i) + 1];

					byte inv_destA = (byte) (255 - dstA);
					byte inv_coverage = (byte)(255 - coverage);

					int res_b_comp = dstW * coverage;

					int result_b = srcW * dstA;
					
					int blend_denominator = coverage * dstA;

					dstW = (byte)(((srcW == 0 || result_b + res_b_comp <= blend_denominator) ?  (srcW * inv_destA + dstW * inv_coverage) : System.Math.Min(((coverage * ((result_b + res_b_comp) - blend_denominator)) / srcW) + srcW * inv_destA + dstW * inv_coverage + 255, 0xffff)) >> 8);
					dstA = (byte) ((coverage + dstA) - ((coverage * dstA + 255) >> 8));

					dst [di + (2 * i)] = (byte) dstW;
					dst [di + (2 * i) + 1] = (byte) dstA;
				}
		}
	}
}
