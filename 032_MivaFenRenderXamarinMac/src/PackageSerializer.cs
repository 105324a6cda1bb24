/*
 * Composites a source row onto a destination row with a separable lighten blend, done in
 * premultiplied integer arithmetic on a 0..255 scale. Each channel takes the larger of the source
 * color weighted by the destination alpha and the destination color weighted by the source alpha,
 * then adds the parts each side leaves uncovered. The overrides share this recipe and differ only
 * in pixel layout: packed ARGB ints, 4-byte R,G,B,A, 2-byte gray+alpha, 1-byte gray or 3-byte
 * R,G,B destinations, fed by a source array or one packed color, with a per-pixel mask byte
 * scaling source alpha. For each pixel, source and destination are premultiplied, combined, given
 * the combined alpha and divided back through Unpremultiply. Destinations without alpha count as
 * opaque and skip that last step.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class PackageSerializer : QueueQueue
	{
		/// <summary>
		/// Source (parentKeywords from activeUrl) and destination are packed ARGB ints, and
		/// childColor from firstAddress is the mask; a zero mask byte leaves the pixel alone.
		/// </summary>
		internal override void UpdateView (int [] variableID, int categoryHeader, int urlID, int [] parentKeywords, int activeUrl, byte [] childColor, int firstAddress)
		{
			byte dstA, dstR, dstG, dstB, dstPR, dstPG, dstPB, srcA, srcR, srcG, srcB, invDstA, srcPR, srcPG, srcPB;

			for (int i = 0; i < urlID; i++) {
				if (childColor [firstAddress + i] > 0) {
					srcA = (byte)((parentKeywords [activeUrl + i] >> 24) & 0xFF);
					srcR = (byte)((parentKeywords [activeUrl + i] >> 16) & 0xFF);
					srcG = (byte)((parentKeywords [activeUrl + i] >> 8) & 0xFF);
					srcB = (byte)(parentKeywords [activeUrl + i] & 0xFF);
					// A mask of 255 needs no scaling, because (a*255+255)>>8 equals a for every
					// byte a; e.g. a 255 gives 65280>>8 = 255.
					if (childColor [firstAddress + i] < 255) {
						srcA = (byte)(srcA * childColor [firstAddress + i] + 255 >> 8);
					}
					if (srcA > 0) {
						// Premultiply with the same round-up, (c*a+255)>>8; e.g. c 255 and a 128
						// give 32895>>8 = 128.
						srcPR = (byte)(srcR * srcA + 255 >> 8);
						srcPG = (byte)(srcG * srcA + 255 >> 8);
						srcPB = (byte)(srcB * srcA + 255 >> 8);
						dstA = (byte)((variableID [categoryHeader + i] >> 24) & 0xFF);
						dstR = (byte)((variableID [categoryHeader + i] >> 16) & 0xFF);
						dstG = (byte)((variableID [categoryHeader + i] >> 8) & 0xFF);
						dstB = (byte)(variableID [categoryHeader + i] & 0xFF);
						dstPR = (byte)(dstR * dstA + 255 >> 8);
						dstPG = (byte)(dstG * dstA + 255 >> 8);
						dstPB = (byte)(dstB * dstA + 255 >> 8);
						// invDstA and invSrcA are the 1-Da and 1-Sa factors on the 0..255 scale.
						invDstA = (byte)(255 - dstA);
						var invSrcA = (byte)(255 - srcA);
						// Separable lighten: max(Sc*Da, Dc*Sa) + Sc*(1-Da) + Dc*(1-Sa), all in
						// 0..255 scale. The sum is in premultiplied scale and is divided by the
						// new alpha before being stored back.
						dstR = (byte)(Math.Max (srcPR * dstA, dstPR * srcA) + srcPR * invDstA + dstPR * invSrcA + 255 >> 8);
						// E.g. opaque red over opaque blue: R is max(255*255, 0)+0+0+255 =
						// 65280>>8 = 255, B is 255 the same way and G stays 0, so the result is
						// (255,0,255) and each channel keeps the lighter value.
						dstG = (byte)(Math.Max (srcPG * dstA, dstPG * srcA) + srcPG * invDstA + dstPG * invSrcA + 255 >> 8);
						dstB = (byte)(Math.Max (srcPB * dstA, dstPB * srcA) + srcPB * invDstA + dstPB * invSrcA + 255 >> 8);
						// Combined alpha Sa+Da-Sa*Da in integers. (Sa*Da+255)>>8 never exceeds Da,
						// so the result is at least srcA and thus nonzero, which Unpremultiply
						// needs; e.g. Sa 128 and Da 0 give 128.
						dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
						// Dividing by the new alpha turns the premultiplied sums back into the
						// straight colors that the destination stores.
						dstR = Unpremultiply (dstR, dstA);
						dstG = Unpremultiply (dstG, dstA);
						dstB = Unpremultiply (dstB, dstA);
						// A dstA of 128 or more sets the sign bit, so the int turns negative with
						// the same bit pattern.
						variableID [categoryHeader + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
					}
				}
			}
		}

		/// <summary>
		/// Same blend with one packed ARGB color in parentKeywords and activeUrl from childColor as
		/// mask; the color channels are unpacked once before the loop.
		/// </summary>
		internal override void UpdateView (int [] variableID, int categoryHeader, int urlID, int parentKeywords, byte [] activeUrl, int childColor)
		{
			byte dstA, dstR, dstG, dstB, dstPR, dstPG, dstPB, srcA;
			byte colorR = (byte)((parentKeywords >> 16) & 0xFF);
			byte colorG = (byte)((parentKeywords >> 8) & 0xFF);
			byte colorB = (byte)(parentKeywords & 0xFF);
			byte invDstA, srcPR, srcPG, srcPB;

			for (int i = 0; i < urlID; i++) {
				if (activeUrl [childColor + i] > 0) {
					// srcA is re-read for each pixel because the mask scaling below overwrites it.
					srcA = (byte)((parentKeywords >> 24) & 0xFF);
					if (activeUrl [childColor + i] < 255) {
						srcA = (byte)(srcA * activeUrl [childColor + i] + 255 >> 8);
					}
					if (srcA > 0) {
						srcPR = (byte)(colorR * srcA + 255 >> 8);
						srcPG = (byte)(colorG * srcA + 255 >> 8);
						srcPB = (byte)(colorB * srcA + 255 >> 8);
						dstA = (byte)((variableID [categoryHeader + i] >> 24) & 0xFF);
						dstR = (byte)((variableID [categoryHeader + i] >> 16) & 0xFF);
						dstG = (byte)((variableID [categoryHeader + i] >> 8) & 0xFF);
						dstB = (byte)(variableID [categoryHeader + i] & 0xFF);
						dstPR = (byte)(dstR * dstA + 255 >> 8);
						dstPG = (byte)(dstG * dstA + 255 >> 8);
						dstPB = (byte)(dstB * dstA + 255 >> 8);
						invDstA = (byte)(255 - dstA);
						var invSrcA = (byte)(255 - srcA);
						dstR = (byte)(Math.Max (srcPR * dstA, dstPR * srcA) + srcPR * invDstA + dstPR * invSrcA + 255 >> 8);
						dstG = (byte)(Math.Max (srcPG * dstA, dstPG * srcA) + srcPG * invDstA + dstPG * invSrcA + 255 >> 8);
						dstB = (byte)(Math.Max (srcPB * dstA, dstPB * srcA) + srcPB * invDstA + dstPB * invSrcA + 255 >> 8);
						dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
						dstR = Unpremultiply (dstR, dstA);
						dstG = Unpremultiply (dstG, dstA);
						dstB = Unpremultiply (dstB, dstA);
						variableID [categoryHeader + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
					}
				}
			}
		}

		/// <summary>
		/// Both rows are 4 bytes per pixel in R,G,B,A order at i*4; results are unpremultiplied as
		/// they are stored.
		/// </summary>
		internal override void UpdateView (byte [] variableID, int categoryHeader, int urlID, byte [] parentKeywords, int activeUrl, byte [] childColor, int firstAddress)
		{
			byte dstA, dstR, dstG, dstB, dstPR, dstPG, dstPB, srcA, srcR, srcG, srcB, invDstA, srcPR, srcPG, srcPB;

			for (int i = 0; i < urlID; i++) {
				if (childColor [firstAddress + i] > 0) {
					srcR = parentKeywords [activeUrl + i * 4];
					srcG = parentKeywords [activeUrl + i * 4 + 1];
					srcB = parentKeywords [activeUrl + i * 4 + 2];
					srcA = parentKeywords [activeUrl + i * 4 + 3];
					if (childColor [firstAddress + i] < 255) {
						srcA = (byte)(srcA * childColor [firstAddress + i] + 255 >> 8);
					}
					if (srcA > 0) {
						srcPR = (byte)(srcR * srcA + 255 >> 8);
						srcPG = (byte)(srcG * srcA + 255 >> 8);
						srcPB = (byte)(srcB * srcA + 255 >> 8);
						dstR = variableID [categoryHeader + i * 4];
						dstG = variableID [categoryHeader + i * 4 + 1];
						dstB = variableID [categoryHeader + i * 4 + 2];
						dstA = variableID [categoryHeader + i * 4 + 3];
						dstPR = (byte)(dstR * dstA + 255 >> 8);
						dstPG = (byte)(dstG * dstA + 255 >> 8);
						dstPB = (byte)(dstB * dstA + 255 >> 8);
						invDstA = (byte)(255 - dstA);
						var invSrcA = (byte)(255 - srcA);
						dstR = (byte)(Math.Max (srcPR * dstA, dstPR * srcA) + srcPR * invDstA + dstPR * invSrcA + 255 >> 8);
						dstG = (byte)(Math.Max (srcPG * dstA, dstPG * srcA) + srcPG * invDstA + dstPG * invSrcA + 255 >> 8);
						dstB = (byte)(Math.Max (srcPB * dstA, dstPB * srcA) + srcPB * invDstA + dstPB * invSrcA + 255 >> 8);
						dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
						variableID [categoryHeader + i * 4] = Unpremultiply (dstR, dstA);
						variableID [categoryHeader + i * 4 + 1] = Unpremultiply (dstG, dstA);
						variableID [categoryHeader + i * 4 + 2] = Unpremultiply (dstB, dstA);
						variableID [categoryHeader + i * 4 + 3] = dstA;
					}
				}
			}
		}

		/// <summary>
		/// Solid packed ARGB color onto 4-byte R,G,B,A pixels, with the same per-pixel alpha reset
		/// and mask scaling as the int overload.
		/// </summary>
		internal override void UpdateView (byte [] variableID, int categoryHeader, int urlID, int parentKeywords, byte [] activeUrl, int childColor)
		{
			byte dstA, dstR, dstG, dstB, dstPR, dstPG, dstPB, srcA;
			byte colorR = (byte)((parentKeywords >> 16) & 0xFF);
			byte colorG = (byte)((parentKeywords >> 8) & 0xFF);
			byte colorB = (byte)(parentKeywords & 0xFF);
			byte invDstA, srcPR, srcPG, srcPB;

			for (int i = 0; i < urlID; i++) {
				if (activeUrl [childColor + i] > 0) {
					srcA = (byte)((parentKeywords >> 24) & 0xFF);
					if (activeUrl [childColor + i] < 255) {
						srcA = (byte)(srcA * activeUrl [childColor + i] + 255 >> 8);
					}
					if (srcA > 0) {
						srcPR = (byte)(colorR * srcA + 255 >> 8);
						srcPG = (byte)(colorG * srcA + 255 >> 8);
						srcPB = (byte)(colorB * srcA + 255 >> 8);
						dstR = variableID [categoryHeader + i * 4];
						dstG = variableID [categoryHeader + i * 4 + 1];
						dstB = variableID [categoryHeader + i * 4 + 2];
						dstA = variableID [categoryHeader + i * 4 + 3];
						dstPR = (byte)(dstR * dstA + 255 >> 8);
						dstPG = (byte)(dstG * dstA + 255 >> 8);
						dstPB = (byte)(dstB * dstA + 255 >> 8);
						invDstA = (byte)(255 - dstA);
						var invSrcA = (byte)(255 - srcA);
						dstR = (byte)(Math.Max (srcPR * dstA, dstPR * srcA) + srcPR * invDstA + dstPR * invSrcA + 255 >> 8);
						dstG = (byte)(Math.Max (srcPG * dstA, dstPG * srcA) + srcPG * invDstA + dstPG * invSrcA + 255 >> 8);
						dstB = (byte)(Math.Max (srcPB * dstA, dstPB * srcA) + srcPB * invDstA + dstPB * invSrcA + 255 >> 8);
						dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
						variableID [categoryHeader + i * 4] = Unpremultiply (dstR, dstA);
						variableID [categoryHeader + i * 4 + 1] = Unpremultiply (dstG, dstA);
						variableID [categoryHeader + i * 4 + 2] = Unpremultiply (dstB, dstA);
						variableID [categoryHeader + i * 4 + 3] = dstA;
					}
				}
			}
		}

		/// <summary>
		/// Destination is 3-byte R,G,B at i*3 and source is R,G,B,A at i*4. A fixed dstA of 255
		/// treats the destination as opaque: dstPR = (c*255+255)&gt;&gt;8 = c and invDstA is 0, so
		/// the source-only term drops out and the result needs no unpremultiply or alpha write.
		/// </summary>
		internal override void TestCommand (byte [] variableID, int categoryHeader, int urlID, byte [] parentKeywords, int activeUrl, byte [] childColor, int firstAddress)
		{
			byte dstR, dstG, dstB, dstPR, dstPG;
			byte dstA = 255;
			byte dstPB, invDstA, srcA, srcR, srcG, srcB, srcPR, srcPG, srcPB;

			for (int i = 0; i < urlID; i++) {
				if (childColor [firstAddress + i] > 0) {
					srcR = parentKeywords [activeUrl + i * 4];
					srcG = parentKeywords [activeUrl + i * 4 + 1];
					srcB = parentKeywords [activeUrl + i * 4 + 2];
					srcA = parentKeywords [activeUrl + i * 4 + 3];
					if (childColor [firstAddress + i] < 255) {
						srcA = (byte)(srcA * childColor [firstAddress + i] + 255 >> 8);
					}
					if (srcA > 0) {
						srcPR = (byte)(srcR * srcA + 255 >> 8);
						srcPG = (byte)(srcG * srcA + 255 >> 8);
						srcPB = (byte)(srcB * srcA + 255 >> 8);
						dstR = variableID [categoryHeader + i * 3];
						dstG = variableID [categoryHeader + i * 3 + 1];
						dstB = variableID [categoryHeader + i * 3 + 2];
						dstPR = (byte)(dstR * dstA + 255 >> 8);
						dstPG = (byte)(dstG * dstA + 255 >> 8);
						dstPB = (byte)(dstB * dstA + 255 >> 8);
						invDstA = (byte)(255 - dstA);
						var invSrcA = (byte)(255 - srcA);
						dstR = (byte)(Math.Max (srcPR * dstA, dstPR * srcA) + srcPR * invDstA + dstPR * invSrcA + 255 >> 8);
						dstG = (byte)(Math.Max (srcPG * dstA, dstPG * srcA) + srcPG * invDstA + dstPG * invSrcA + 255 >> 8);
						dstB = (byte)(Math.Max (srcPB * dstA, dstPB * srcA) + srcPB * invDstA + dstPB * invSrcA + 255 >> 8);
						variableID [categoryHeader + i * 3] = dstR;
						variableID [categoryHeader + i * 3 + 1] = dstG;
						variableID [categoryHeader + i * 3 + 2] = dstB;
					}
				}
			}
		}

		/// <summary>
		/// Solid packed ARGB color onto 3-byte R,G,B pixels, with the destination treated as opaque
		/// through the fixed dstA of 255.
		/// </summary>
		internal override void TestCommand (byte [] variableID, int categoryHeader, int urlID, int parentKeywords, byte [] activeUrl, int childColor)
		{
			byte dstA = 255;
			byte dstR, dstG, dstB, dstPR, dstPG, dstPB, srcA;
			byte colorR = (byte)((parentKeywords >> 16) & 0xFF);
			byte colorG = (byte)((parentKeywords >> 8) & 0xFF);
			byte colorB = (byte)(parentKeywords & 0xFF);
			byte srcPR, srcPG, srcPB;

			for (int i = 0; i < urlID; i++) {
				if (activeUrl [childColor + i] > 0) {
					srcA = (byte)((parentKeywords >> 24) & 0xFF);
					if (activeUrl [childColor + i] < 255) {
						srcA = (byte)(srcA * activeUrl [childColor + i] + 255 >> 8);
					}
					if (srcA > 0) {
						srcPR = (byte)(colorR * srcA + 255 >> 8);
						srcPG = (byte)(colorG * srcA + 255 >> 8);
						srcPB = (byte)(colorB * srcA + 255 >> 8);
						dstR = variableID [categoryHeader + i * 3];
						dstG = variableID [categoryHeader + i * 3 + 1];
						dstB = variableID [categoryHeader + i * 3 + 2];
						dstPR = (byte)(dstR * dstA + 255 >> 8);
						dstPG = (byte)(dstG * dstA + 255 >> 8);
						dstPB = (byte)(dstB * dstA + 255 >> 8);
						byte invDstA = (byte)(255 - dstA);
						var invSrcA = (byte)(255 - srcA);
						dstR = (byte)(Math.Max (srcPR * dstA, dstPR * srcA) + srcPR * invDstA + dstPR * invSrcA + 255 >> 8);
						dstG = (byte)(Math.Max (srcPG * dstA, dstPG * srcA) + srcPG * invDstA + dstPG * invSrcA + 255 >> 8);
						dstB = (byte)(Math.Max (srcPB * dstA, dstPB * srcA) + srcPB * invDstA + dstPB * invSrcA + 255 >> 8);
						variableID [categoryHeader + i * 3] = dstR;
						variableID [categoryHeader + i * 3 + 1] = dstG;
						variableID [categoryHeader + i * 3 + 2] = dstB;
					}
				}
			}
		}

		/// <summary>
		/// Destination is 1-byte gray and source is 2-byte gray+alpha at i*2; the fixed dstA of 255
		/// makes the destination opaque, so the gray sum is stored without unpremultiplying.
		/// </summary>
		internal override void ExtractTreeNode (byte [] variableID, int categoryHeader, int urlID, byte [] parentKeywords, int activeUrl, byte [] childColor, int firstAddress)
		{
			byte dstA = 255;
			byte dstGray, dstPGray, srcPGray, srcGray, srcA;

			for (int i = 0; i < urlID; i++) {
				if (childColor [firstAddress + i] > 0) {
					srcGray = parentKeywords [activeUrl + i * 2];
					srcA = parentKeywords [activeUrl + i * 2 + 1];
					if (childColor [firstAddress + i] < 255) {
						srcA = (byte)(srcA * childColor [firstAddress + i] + 255 >> 8);
					}
					if (srcA > 0) {
						srcPGray = (byte)(srcGray * srcA + 255 >> 8);
						dstGray = variableID [categoryHeader + i];
						dstPGray = (byte)(dstGray * dstA + 255 >> 8);
						byte invDstA = (byte)(255 - dstA);
						var invSrcA = (byte)(255 - srcA);
						dstGray = (byte)(Math.Max (srcPGray * dstA, dstPGray * srcA) + srcPGray * invDstA + dstPGray * invSrcA + 255 >> 8);
						variableID [categoryHeader + i] = dstGray;
					}
				}
			}
		}

		/// <summary>
		/// Solid gray color with alpha in bits 8..15 and gray in bits 0..7, blended onto an opaque
		/// 1-byte gray row.
		/// </summary>
		internal override void ExtractTreeNode (byte [] variableID, int categoryHeader, int urlID, int parentKeywords, byte [] activeUrl, int childColor)
		{
			byte dstA = 255;
			byte srcPGray, dstGray, srcA, dstPGray;
			byte colorGray = (byte)(parentKeywords & 0xFF);

			for (int i = 0; i < urlID; i++) {
				if (activeUrl [childColor + i] > 0) {
					srcA = (byte)((parentKeywords >> 8) & 0xFF);
					if (activeUrl [childColor + i] < 255) {
						srcA = (byte)(srcA * activeUrl [childColor + i] + 255 >> 8);
					}
					if (srcA > 0) {
						srcPGray = (byte)(colorGray * srcA + 255 >> 8);
						dstGray = variableID [categoryHeader + i];
						dstPGray = (byte)(dstGray * dstA + 255 >> 8);
						byte invDstA = (byte)(255 - dstA);
						var invSrcA = (byte)(255 - srcA);
						dstGray = (byte)(Math.Max (srcPGray * dstA, dstPGray * srcA) + srcPGray * invDstA + dstPGray * invSrcA + 255 >> 8);
						variableID [categoryHeader + i] = dstGray;
					}
				}
			}
		}

		/// <summary>
		/// Both rows are 2-byte gray+alpha at i*2; the destination alpha is read, merged with the
		/// source alpha and written back next to the unpremultiplied gray.
		/// </summary>
		internal override void RemoveXmlFile (byte [] variableID, int categoryHeader, int urlID, byte [] parentKeywords, int activeUrl, byte [] childColor, int firstAddress)
		{
			byte dstA, dstGray, dstPGray, srcA, srcGray, srcPGray;

			for (int i = 0; i < urlID; i++) {
				if (childColor [firstAddress + i] > 0) {
					srcGray = parentKeywords [activeUrl + i * 2];
					srcA = parentKeywords [activeUrl + i * 2 + 1];
					if (childColor [firstAddress + i] < 255) {
						srcA = (byte)(srcA * childColor [firstAddress + i] + 255 >> 8);
					}
					if (srcA > 0) {
						srcPGray = (byte)(srcGray * srcA + 255 >> 8);
						dstGray = variableID [categoryHeader + i * 2];
						dstA = variableID [categoryHeader + i * 2 + 1];
						dstPGray = (byte)(dstGray * dstA + 255 >> 8);
						byte invDstA = (byte)(255 - dstA);
						var invSrcA = (byte)(255 - srcA);
						dstGray = (byte)(Math.Max (srcPGray * dstA, dstPGray * srcA) + srcPGray * invDstA + dstPGray * invSrcA + 255 >> 8);
						dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
						variableID [categoryHeader + i * 2] = Unpremultiply (dstGray, dstA);
						variableID [categoryHeader + i * 2 + 1] = dstA;
					}
				}
			}
		}

		/// <summary>
		/// Solid gray+alpha color, packed as above, onto 2-byte gray+alpha pixels.
		/// </summary>
		internal override void RemoveXmlFile (byte [] variableID, int categoryHeader, int urlID, int parentKeywords, byte [] activeUrl, int childColor)
		{
			byte dstA, dstGray, dstPGray, srcA;
			byte colorGray = (byte)(parentKeywords & 0xFF);

			for (int i = 0; i < urlID; i++) {
				if (activeUrl [childColor + i] > 0) {
					srcA = (byte)((parentKeywords >> 8) & 0xFF);
					if (activeUrl [childColor + i] < 255) {
						srcA = (byte)(srcA * activeUrl [childColor + i] + 255 >> 8);
					}
					if (srcA > 0) {
						var srcPGray = (byte)(colorGray * srcA + 255 >> 8);
						dstGray = variableID [categoryHeader + i * 2];
						dstA = variableID [categoryHeader + i * 2 + 1];
						dstPGray = (byte)(dstGray * dstA + 255 >> 8);
						byte invDstA = (byte)(255 - dstA);
						var invSrcA = (byte)(255 - srcA);
						dstGray = (byte)(Math.Max (srcPGray * dstA, dstPGray * srcA) + srcPGray * invDstA + dstPGray * invSrcA + 255 >> 8);
						dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
						variableID [categoryHeader + i * 2] = Unpremultiply (dstGray, dstA);
						variableID [categoryHeader + i * 2 + 1] = dstA;
					}
				}
			}
		}

		/// <summary>
		/// Computes value*255/alpha, rounded to nearest by adding alpha/2, and clamps anything
		/// above 255; e.g. value 64 and alpha 128 give 16384/128 = 128, while value 200 and alpha
		/// 100 clamp to 255. An alpha of 0 would throw DivideByZeroException, so callers must pass
		/// a nonzero alpha.
		/// </summary>
		private static byte Unpremultiply (byte value, byte alpha)
		{
			return (byte)Math.Min (255, (value * 255 + alpha / 2) / alpha);
		}

		public PackageSerializer ()
		{
		}
	}
}
