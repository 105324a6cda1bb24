/*
 * Blends a source row into a destination row, pixel by pixel, using source-over compositing at
 * half the source's alpha. The overrides differ only in pixel layout: packed ARGB ints, 4-byte
 * R,G,B,A, 2-byte gray+alpha, 1-byte gray or 3-byte R,G,B destinations, fed either by a per-pixel
 * source array or by one packed color. In every overload the first two parameters are the
 * destination array and its start index, urlID is the pixel count, and a byte array with its own
 * start index supplies a per-pixel mask byte that scales the source alpha. Where the destination
 * has an alpha channel, the code computes the combined alpha and renormalizes the source weight,
 * so stored colors stay non-premultiplied. The 1-byte gray and 3-byte RGB destinations are treated
 * as opaque. No state is kept between calls.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class BuilderLoader : QueueQueue
	{
		/// <summary>
		/// Source and destination are packed ARGB ints with alpha in bits 24..31; parentKeywords,
		/// starting at activeUrl, gives the source pixels and childColor, starting at firstAddress,
		/// gives the mask.
		/// </summary>
		internal override void UpdateView (int [] variableID, int categoryHeader, int urlID, int [] parentKeywords, int activeUrl, byte [] childColor, int firstAddress)
		{
			byte dstA, dstR, dstG, dstB, srcA, srcR, srcG, srcB;
			double alpha1, beta, alpha;

			for (int i = 0; i < urlID; i++) {
				// Since + binds before >>, this is (A*mask+255)>>8; e.g. A 200 with mask 255 gives
				// 51255>>8 = 200, which the halving below turns into 100.
				srcA = (byte)(((parentKeywords [activeUrl + i] >> 24) & 0xFF) * childColor [firstAddress + i] + 0xFF >> 8);
				srcA /= 2;
				// A pixel whose scaled, halved alpha is zero leaves the destination untouched.
				if (srcA != 0) {
					if (srcA == 0xFF) {
						variableID [categoryHeader + i] = parentKeywords [activeUrl + i];
					} else {
						srcR = (byte)((parentKeywords [activeUrl + i] >> 16) & 0xFF);
						srcG = (byte)((parentKeywords [activeUrl + i] >> 8) & 0xFF);
						srcB = (byte)(parentKeywords [activeUrl + i] & 0xFF);
						// The destination is unpacked so that the mix can be done per channel in
						// doubles.
						dstA = (byte)((variableID [categoryHeader + i] >> 24) & 0xFF);
						dstR = (byte)((variableID [categoryHeader + i] >> 16) & 0xFF);
						dstG = (byte)((variableID [categoryHeader + i] >> 8) & 0xFF);
						dstB = (byte)(variableID [categoryHeader + i] & 0xFF);
						alpha1 = srcA / 255.0;
						// Combined alpha a = da + sa - da*sa; dividing the source weight by a
						// makes the result a straight-color average. E.g. dstA 0 gives a = sa and
						// weight 1, so the source color replaces the destination. An opaque
						// destination keeps alpha 255 and uses weight sa directly. Here a cannot
						// be zero because sa is above zero.
						if (dstA != 0xFF) {
							alpha = dstA / 255.0;
							alpha = alpha + alpha1 - alpha * alpha1;
							dstA = (byte)(alpha * 255.0);
							alpha1 /= alpha;
						}
						// Each channel is a linear mix truncated by the byte cast; e.g. dstR 0,
						// srcR 255 and weight 100/255 give 100.
						beta = 1 - alpha1;
						dstB = (byte)(dstB * beta + srcB * alpha1);
						dstG = (byte)(dstG * beta + srcG * alpha1);
						dstR = (byte)(dstR * beta + srcR * alpha1);
						// Repacking with dstA of 128 or more sets the sign bit, so the int turns
						// negative while keeping the same bit pattern.
						variableID [categoryHeader + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
					}
				}
			}
		}

		/// <summary>
		/// Same blend, but parentKeywords is one packed ARGB color, unpacked once before the loop,
		/// and activeUrl from childColor is the mask.
		/// </summary>
		internal override void UpdateView (int [] variableID, int categoryHeader, int urlID, int parentKeywords, byte [] activeUrl, int childColor)
		{
			byte dstA, dstR, dstG, dstB, srcA;
			byte colorA = (byte)((parentKeywords >> 24) & 0xFF);
			byte colorR = (byte)((parentKeywords >> 16) & 0xFF);
			byte colorG = (byte)((parentKeywords >> 8) & 0xFF);
			byte colorB = (byte)(parentKeywords & 0xFF);
			double alpha1, beta, alpha;

			for (int i = 0; i < urlID; i++) {
				// Same rounding as the array overload: (colorA*mask+255)>>8, then halved.
				srcA = (byte)(colorA * activeUrl [childColor + i] + 0xFF >> 8);
				srcA /= 2;
				if (srcA != 0) {
					if (srcA == 0xFF) {
						variableID [categoryHeader + i] = parentKeywords;
					} else {
						dstA = (byte)((variableID [categoryHeader + i] >> 24) & 0xFF);
						dstR = (byte)((variableID [categoryHeader + i] >> 16) & 0xFF);
						dstG = (byte)((variableID [categoryHeader + i] >> 8) & 0xFF);
						dstB = (byte)(variableID [categoryHeader + i] & 0xFF);
						alpha1 = srcA / 255.0;
						if (dstA != 0xFF) {
							alpha = dstA / 255.0;
							alpha = alpha + alpha1 - alpha * alpha1;
							dstA = (byte)(alpha * 255.0);
							alpha1 /= alpha;
						}
						beta = 1 - alpha1;
						dstB = (byte)(dstB * beta + colorB * alpha1);
						dstG = (byte)(dstG * beta + colorG * alpha1);
						dstR = (byte)(dstR * beta + colorR * alpha1);
						variableID [categoryHeader + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
					}
				}
			}
		}

		/// <summary>
		/// Both rows use 4 bytes per pixel in R,G,B,A order at offset i*4; a zero mask byte skips
		/// the pixel before any other read.
		/// </summary>
		internal override void UpdateView (byte [] variableID, int categoryHeader, int urlID, byte [] parentKeywords, int activeUrl, byte [] childColor, int firstAddress)
		{
			byte dstA, dstR, dstG, dstB, srcA, srcR, srcG, srcB;
			double alpha1, beta, alpha;

			for (int i = 0; i < urlID; i++) {
				if (childColor [firstAddress + i] > 0) {
					srcA = parentKeywords [activeUrl + i * 4 + 3];
					srcA /= 2;
					if (srcA > 0) {
						srcR = parentKeywords [activeUrl + i * 4];
						srcG = parentKeywords [activeUrl + i * 4 + 1];
						srcB = parentKeywords [activeUrl + i * 4 + 2];
						dstR = variableID [categoryHeader + i * 4];
						dstG = variableID [categoryHeader + i * 4 + 1];
						dstB = variableID [categoryHeader + i * 4 + 2];
						dstA = variableID [categoryHeader + i * 4 + 3];
						// The mask and the halved alpha are multiplied as ints, then divided twice
						// by 255 to land in 0..1; e.g. mask 255 and srcA 100 give 25500/65025 ≈
						// 0.392.
						alpha1 = childColor [firstAddress + i] * srcA / 255.0 / 255.0;
						if (dstA != 0xFF) {
							alpha = dstA / 255.0;
							alpha = alpha + alpha1 - alpha * alpha1;
							dstA = (byte)(alpha * 255.0);
							alpha1 /= alpha;
						}
						beta = 1 - alpha1;
						dstB = (byte)(dstB * beta + srcB * alpha1);
						dstG = (byte)(dstG * beta + srcG * alpha1);
						dstR = (byte)(dstR * beta + srcR * alpha1);
						variableID [categoryHeader + i * 4] = dstR;
						variableID [categoryHeader + i * 4 + 1] = dstG;
						variableID [categoryHeader + i * 4 + 2] = dstB;
						variableID [categoryHeader + i * 4 + 3] = dstA;
					}
				}
			}
		}

		/// <summary>
		/// Solid packed ARGB color onto 4-byte R,G,B,A pixels; here the color alpha is halved first
		/// and only then scaled by the mask.
		/// </summary>
		internal override void UpdateView (byte [] variableID, int categoryHeader, int urlID, int parentKeywords, byte [] activeUrl, int childColor)
		{
			byte dstA, dstR, dstG, dstB, srcA;
			byte colorR = (byte)((parentKeywords >> 16) & 0xFF);
			byte colorG = (byte)((parentKeywords >> 8) & 0xFF);
			byte colorB = (byte)(parentKeywords & 0xFF);
			double alpha1, beta, alpha;

			for (int i = 0; i < urlID; i++) {
				if (activeUrl [childColor + i] > 0) {
					srcA = (byte)((parentKeywords >> 24) & 0xFF);
					srcA /= 2;
					if (srcA > 0) {
						// E.g. halved alpha 100 with mask 128 gives (12800+255)>>8 = 50.
						srcA = (byte)(srcA * activeUrl [childColor + i] + 0xFF >> 8);
						if (srcA == 255) {
							variableID [categoryHeader + i * 4] = colorR;
							variableID [categoryHeader + i * 4 + 1] = colorG;
							variableID [categoryHeader + i * 4 + 2] = colorB;
							variableID [categoryHeader + i * 4 + 3] = srcA;
						} else {
							dstR = variableID [categoryHeader + i * 4];
							dstG = variableID [categoryHeader + i * 4 + 1];
							dstB = variableID [categoryHeader + i * 4 + 2];
							dstA = variableID [categoryHeader + i * 4 + 3];
							alpha1 = srcA / 255.0;
							if (dstA != 0xFF) {
								alpha = dstA / 255.0;
								alpha = alpha + alpha1 - alpha * alpha1;
								dstA = (byte)(alpha * 255.0);
								alpha1 /= alpha;
							}
							beta = 1 - alpha1;
							dstB = (byte)(dstB * beta + colorB * alpha1);
							dstG = (byte)(dstG * beta + colorG * alpha1);
							dstR = (byte)(dstR * beta + colorR * alpha1);
							variableID [categoryHeader + i * 4] = dstR;
							variableID [categoryHeader + i * 4 + 1] = dstG;
							variableID [categoryHeader + i * 4 + 2] = dstB;
							variableID [categoryHeader + i * 4 + 3] = dstA;
						}
					}
				}
			}
		}

		/// <summary>
		/// Destination is 1-byte gray and source is 2-byte gray+alpha at i*2; the destination
		/// counts as opaque, so no alpha is read or written and the weight is used unnormalized.
		/// </summary>
		internal override void ExtractTreeNode (byte [] variableID, int categoryHeader, int urlID, byte [] parentKeywords, int activeUrl, byte [] childColor, int firstAddress)
		{
			byte dstGray, srcA, srcGray;
			double alpha, beta;

			for (int i = 0; i < urlID; i++) {
				if (childColor [firstAddress + i] > 0) {
					srcA = parentKeywords [activeUrl + i * 2 + 1];
					srcA /= 2;
					if (srcA > 0) {
						srcGray = parentKeywords [activeUrl + i * 2];
						dstGray = variableID [categoryHeader + i];
						alpha = childColor [firstAddress + i] * srcA / 255.0 / 255.0;
						beta = 1 - alpha;
						dstGray = (byte)(dstGray * beta + srcGray * alpha);
						variableID [categoryHeader + i] = dstGray;
					}
				}
			}
		}

		/// <summary>
		/// Solid gray color with alpha in bits 8..15 and gray in bits 0..7; alpha is halved once
		/// before the loop because it is the same for every pixel.
		/// </summary>
		internal override void ExtractTreeNode (byte [] variableID, int categoryHeader, int urlID, int parentKeywords, byte [] activeUrl, int childColor)
		{
			byte dstGray;
			double alpha, beta;
			byte colorA = (byte)((parentKeywords >> 8) & 0xFF);
			byte colorGray = (byte)(parentKeywords & 0xFF);

			colorA /= 2;
			for (int i = 0; i < urlID; i++) {
				if (activeUrl [childColor + i] > 0) {
					// colorA does not change per pixel, so a raw alpha of 0 or 1, which halves to
					// 0, skips every pixel.
					if (colorA > 0) {
						dstGray = variableID [categoryHeader + i];
						alpha = activeUrl [childColor + i] * colorA / 255.0 / 255.0;
						beta = 1 - alpha;
						dstGray = (byte)(dstGray * beta + colorGray * alpha);
						variableID [categoryHeader + i] = dstGray;
					}
				}
			}
		}

		/// <summary>
		/// Both rows are 2-byte gray+alpha; the alpha merge and weight renormalization match the
		/// color overloads.
		/// </summary>
		internal override void RemoveXmlFile (byte [] variableID, int categoryHeader, int urlID, byte [] parentKeywords, int activeUrl, byte [] childColor, int firstAddress)
		{
			byte dstA, dstGray, srcA, srcGray;
			double alpha1, beta, alpha;

			for (int i = 0; i < urlID; i++) {
				if (childColor [firstAddress + i] > 0) {
					srcA = parentKeywords [activeUrl + i * 2 + 1];
					srcA /= 2;
					if (srcA > 0) {
						srcGray = parentKeywords [activeUrl + i * 2];
						dstGray = variableID [categoryHeader + i * 2];
						dstA = variableID [categoryHeader + i * 2 + 1];
						alpha1 = childColor [firstAddress + i] * srcA / 255.0 / 255.0;
						if (dstA != 0xFF) {
							alpha = dstA / 255.0;
							alpha = alpha + alpha1 - alpha * alpha1;
							dstA = (byte)(alpha * 255.0);
							alpha1 /= alpha;
						}
						beta = 1 - alpha1;
						dstGray = (byte)(dstGray * beta + srcGray * alpha1);
						variableID [categoryHeader + i * 2] = dstGray;
						variableID [categoryHeader + i * 2 + 1] = dstA;
					}
				}
			}
		}

		/// <summary>
		/// Solid gray+alpha color, packed as in the gray overload above, blended onto 2-byte
		/// gray+alpha pixels.
		/// </summary>
		internal override void RemoveXmlFile (byte [] variableID, int categoryHeader, int urlID, int parentKeywords, byte [] activeUrl, int childColor)
		{
			byte dstA, dstGray;
			double alpha1, beta, alpha;
			byte colorA = (byte)((parentKeywords >> 8) & 0xFF);
			byte colorGray = (byte)(parentKeywords & 0xFF);

			colorA /= 2;
			for (int i = 0; i < urlID; i++) {
				if (activeUrl [childColor + i] > 0) {
					if (colorA > 0) {
						dstGray = variableID [categoryHeader + i * 2];
						dstA = variableID [categoryHeader + i * 2 + 1];
						alpha1 = activeUrl [childColor + i] * colorA / 255.0 / 255.0;
						if (dstA != 255) {
							alpha = dstA / 255.0;
							alpha = alpha + alpha1 - alpha * alpha1;
							dstA = (byte)(alpha * 255.0);
							alpha1 /= alpha;
						}
						beta = 1 - alpha1;
						dstGray = (byte)(dstGray * beta + colorGray * alpha1);
						variableID [categoryHeader + i * 2] = dstGray;
						variableID [categoryHeader + i * 2 + 1] = dstA;
					}
				}
			}
		}

		/// <summary>
		/// Destination is 3-byte R,G,B at i*3 and source is 4-byte R,G,B,A at i*4; the destination
		/// counts as opaque, so only the channel mix is done.
		/// </summary>
		internal override void TestCommand (byte [] variableID, int categoryHeader, int urlID, byte [] parentKeywords, int activeUrl, byte [] childColor, int firstAddress)
		{
			byte dstR, dstG, dstB, srcA, srcR, srcG, srcB;
			double alpha1, beta;

			for (int i = 0; i < urlID; i++) {
				if (childColor [firstAddress + i] > 0) {
					srcA = parentKeywords [activeUrl + i * 4 + 3];
					srcA /= 2;
					if (srcA > 0) {
						srcR = parentKeywords [activeUrl + i * 4];
						srcG = parentKeywords [activeUrl + i * 4 + 1];
						srcB = parentKeywords [activeUrl + i * 4 + 2];
						dstR = variableID [categoryHeader + i * 3];
						dstG = variableID [categoryHeader + i * 3 + 1];
						dstB = variableID [categoryHeader + i * 3 + 2];
						alpha1 = childColor [firstAddress + i] * srcA / 255.0 / 255.0;
						beta = 1 - alpha1;
						dstB = (byte)(dstB * beta + srcB * alpha1);
						dstG = (byte)(dstG * beta + srcG * alpha1);
						dstR = (byte)(dstR * beta + srcR * alpha1);
						variableID [categoryHeader + i * 3] = dstR;
						variableID [categoryHeader + i * 3 + 1] = dstG;
						variableID [categoryHeader + i * 3 + 2] = dstB;

					}
				}
			}
		}

		/// <summary>
		/// Solid packed ARGB color onto 3-byte R,G,B pixels; its alpha is halved once before the
		/// loop, and the mask then scales it per pixel.
		/// </summary>
		internal override void TestCommand (byte [] variableID, int categoryHeader, int urlID, int parentKeywords, byte [] activeUrl, int childColor)
		{
			byte dstR, dstG, dstB;
			byte colorA = (byte)((parentKeywords >> 24) & 0xFF);
			byte colorR = (byte)((parentKeywords >> 16) & 0xFF);
			byte colorG = (byte)((parentKeywords >> 8) & 0xFF);
			byte colorB = (byte)(parentKeywords & 0xFF);
			double alpha1, beta;

			colorA /= 2;
			for (int i = 0; i < urlID; i++) {
				if (activeUrl [childColor + i] > 0) {
					if (colorA > 0) {
						dstR = variableID [categoryHeader + i * 3];
						dstG = variableID [categoryHeader + i * 3 + 1];
						dstB = variableID [categoryHeader + i * 3 + 2];
						alpha1 = activeUrl [childColor + i] * colorA / 255.0 / 255.0;
						beta = 1 - alpha1;
						dstB = (byte)(dstB * beta + colorB * alpha1);
						dstG = (byte)(dstG * beta + colorG * alpha1);
						dstR = (byte)(dstR * beta + colorR * alpha1);
						variableID [categoryHeader + i * 3] = dstR;
						variableID [categoryHeader + i * 3 + 1] = dstG;
						variableID [categoryHeader + i * 3 + 2] = dstB;
					}
				}
			}
		}
	}
}
