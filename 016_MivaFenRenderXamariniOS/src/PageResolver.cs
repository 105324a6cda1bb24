/*
 * Composites with a screen blend, Sc + Dc - Sc*Dc, in premultiplied form under an 8-bit coverage
 * mask with one byte per pixel. It covers packed ARGB Int32 pixels, four-byte RGBA, opaque
 * three-byte RGB, and opaque one-byte gray fed from two-byte gray-plus-alpha sources, each from a
 * buffer or one packed color. Unlike PageAttribute, a mask below 255 scales the color channels as
 * well as alpha, and a transparent destination gets no separate branch. The Int32 overloads store
 * the premultiplied result, while the RGBA byte overloads divide alpha back out.
 */
using System;
namespace MivaFen.Render.Xamarin.iOS {
	internal class PageResolver : MethodStack {

		public PageResolver() { }

		/// <summary>
		/// Screen-blends packed ARGB Int32 source pixels onto packed ARGB destination pixels, with
		/// one mask byte per pixel at maskOffset + i; zero mask bytes leave pixels untouched.
		/// </summary>
		internal override void UnregisterSolution(Int32[] dest, Int32 destOffset, Int32 count, Int32[] source, Int32 sourceOffset, Byte[] mask, Int32 maskOffset) {
			byte dstA, dstR, dstG, dstB;
			byte srcA, srcR, srcG, srcB;
			byte preDstR, preDstG, preDstB;
			byte preSrcR, preSrcG, preSrcB;

			for (int i = 0; i < count; i++) {
				if (mask[maskOffset + i] != 0) {
					srcA = (byte)((source[sourceOffset + i] >> 24) & 0xff);
					srcR = (byte)((source[sourceOffset + i] >> 16) & 0xff);
					srcG = (byte)((source[sourceOffset + i] >> 8) & 0xff);
					srcB = (byte)(source[sourceOffset + i] & 0xff);

					// Partial coverage scales R, G, B and alpha alike with (c*m+255)>>8; the
					// scaled channels are then premultiplied again by the scaled alpha below.
					if (mask[maskOffset + i] < 255) {
						srcR = (byte)((srcR * mask[maskOffset + i] + 255) >> 8);
						srcG = (byte)((srcG * mask[maskOffset + i] + 255) >> 8);
						srcB = (byte)((srcB * mask[maskOffset + i] + 255) >> 8);
						srcA = (byte)((srcA * mask[maskOffset + i] + 255) >> 8);
					}

					// Mask scaling cannot bring a nonzero alpha to zero, so only fully transparent
					// source pixels are skipped here.
					if (srcA != 0) {
						preSrcR = (byte)((srcR * srcA + 255) >> 8);
						preSrcG = (byte)((srcG * srcA + 255) >> 8);
						preSrcB = (byte)((srcB * srcA + 255) >> 8);

						dstA = (byte)((dest[destOffset + i] >> 24) & 0xff);
						dstR = (byte)((dest[destOffset + i] >> 16) & 0xff);
						dstG = (byte)((dest[destOffset + i] >> 8) & 0xff);
						dstB = (byte)(dest[destOffset + i] & 0xff);

						// No transparent-destination branch is needed: with dstA 0 each channel
						// becomes (0+255)>>8 = 0, so the screen result is just the premultiplied
						// source.
						preDstR = (byte)((dstR * dstA + 255) >> 8);
						preDstG = (byte)((dstG * dstA + 255) >> 8);
						preDstB = (byte)((dstB * dstA + 255) >> 8);

						// Opaque white source: preSrc=255 and (255*D+255)>>8 = D, so the channel
						// becomes 255 + D - D = 255 for any D.
						dstR = (byte)(preSrcR + preDstR - (preSrcR * preDstR + 255 >> 8));
						dstG = (byte)(preSrcG + preDstG - (preSrcG * preDstG + 255 >> 8));
						dstB = (byte)(preSrcB + preDstB - (preSrcB * preDstB + 255 >> 8));
						dstA = (byte)(srcA + dstA - (srcA * dstA + 0xff >> 8));

						// Stores the channels still premultiplied; this overload does not divide
						// alpha back out, unlike the RGBA byte overloads.
						dest[destOffset + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
					}
				}
			}
		}

		/// <summary>
		/// Same as the buffer overload but with one packed ARGB color.
		/// </summary>
		internal override void UnregisterSolution(Int32[] dest, Int32 destOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset) {
			byte dstA, dstR, dstG, dstB;
			byte srcA, srcR, srcG, srcB;
			byte preDstR, preDstG, preDstB;
			byte preSrcR, preSrcG, preSrcB;

			for (int i = 0; i < count; i++) {
				if (mask[maskOffset + i] != 0) {
					// All four channels are unpacked again for every covered pixel because the
					// mask scaling below overwrites each of them.
					srcA = (byte)((color >> 24) & 0xff);
					srcR = (byte)((color >> 16) & 0xff);
					srcG = (byte)((color >> 8) & 0xff);
					srcB = (byte)(color & 0xff);

					if (mask[maskOffset + i] < 255) {
						srcR = (byte)((srcR * mask[maskOffset + i] + 255) >> 8);
						srcG = (byte)((srcG * mask[maskOffset + i] + 255) >> 8);
						srcB = (byte)((srcB * mask[maskOffset + i] + 255) >> 8);
						srcA = (byte)((srcA * mask[maskOffset + i] + 255) >> 8);
					}

					if (srcA != 0) {
						preSrcR = (byte)((srcR * srcA + 255) >> 8);
						preSrcG = (byte)((srcG * srcA + 255) >> 8);
						preSrcB = (byte)((srcB * srcA + 255) >> 8);

						dstA = (byte)((dest[destOffset + i] >> 24) & 0xff);
						dstR = (byte)((dest[destOffset + i] >> 16) & 0xff);
						dstG = (byte)((dest[destOffset + i] >> 8) & 0xff);
						dstB = (byte)(dest[destOffset + i] & 0xff);

						preDstR = (byte)((dstR * dstA + 255) >> 8);
						preDstG = (byte)((dstG * dstA + 255) >> 8);
						preDstB = (byte)((dstB * dstA + 255) >> 8);

						dstR = (byte)(preSrcR + preDstR - (preSrcR * preDstR + 255 >> 8));
						dstG = (byte)(preSrcG + preDstG - (preSrcG * preDstG + 255 >> 8));
						dstB = (byte)(preSrcB + preDstB - (preSrcB * preDstB + 255 >> 8));
						dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));

						dest[destOffset + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
					}
				}
			}
		}

		/// <summary>
		/// RGBA byte variant, four bytes per pixel at offset + 4*i in R, G, B, A order; the mask
		/// advances one byte per pixel.
		/// </summary>
		internal override void UnregisterSolution(Byte[] dest, Int32 destOffset, Int32 count, Byte[] source, Int32 sourceOffset, Byte[] mask, Int32 maskOffset) {
			byte dstA, dstR, dstG, dstB;
			byte srcA, srcR, srcG, srcB;
			byte preDstR, preDstG, preDstB;
			byte preSrcR, preSrcG, preSrcB;

			for (int i = 0; i < count; i++) {
				if (mask[maskOffset + i] != 0) {
					srcR = (source[sourceOffset + (i << 2)]);
					srcG = (source[sourceOffset + (i << 2) + 1]);
					srcB = (source[sourceOffset + (i << 2) + 2]);
					srcA = (source[sourceOffset + (i << 2) + 3]);

					if (mask[maskOffset + i] < 255) {
						srcR = (byte)((srcR * mask[maskOffset + i] + 255) >> 8);
						srcG = (byte)((srcG * mask[maskOffset + i] + 255) >> 8);
						srcB = (byte)((srcB * mask[maskOffset + i] + 255) >> 8);
						srcA = (byte)((srcA * mask[maskOffset + i] + 255) >> 8);
					}

					if (srcA != 0) {
						preSrcR = (byte)((srcR * srcA + 255) >> 8);
						preSrcG = (byte)((srcG * srcA + 255) >> 8);
						preSrcB = (byte)((srcB * srcA + 255) >> 8);

						dstR = dest[destOffset + (i << 2)];
						dstG = dest[destOffset + (i << 2) + 1];
						dstB = dest[destOffset + (i << 2) + 2];
						dstA = dest[destOffset + (i << 2) + 3];

						// A transparent destination premultiplies to 0 here, leaving the source
						// alone in the blend.
						preDstR = (byte)((dstR * dstA + 255) >> 8);
						preDstG = (byte)((dstG * dstA + 255) >> 8);
						preDstB = (byte)((dstB * dstA + 255) >> 8);

						dstR = (byte)(preSrcR + preDstR - (preSrcR * preDstR + 255 >> 8));
						dstG = (byte)(preSrcG + preDstG - (preSrcG * preDstG + 255 >> 8));
						dstB = (byte)(preSrcB + preDstB - (preSrcB * preDstB + 255 >> 8));
						// The combined alpha is at least srcA because (Sa*Da+255)>>8 never exceeds
						// Da, so the divisions that follow never see zero.
						dstA = (byte)(srcA + dstA - (srcA * dstA + 0xff >> 8));
						// Returns color to straight form with rounding, clamped to 255; e.g. 50 at
						// alpha 100 gives (12750+50)/100 = 128.
						dstR = (byte)System.Math.Min(255, (dstR * 255 + dstA / 2) / dstA);
						dstG = (byte)System.Math.Min(255, (dstG * 255 + dstA / 2) / dstA);
						dstB = (byte)System.Math.Min(255, (dstB * 255 + dstA / 2) / dstA);

						dest[destOffset + (i << 2)] = dstR;
						dest[destOffset + (i << 2) + 1] = dstG;
						dest[destOffset + (i << 2) + 2] = dstB;
						dest[destOffset + (i << 2) + 3] = dstA;
					}
				}
			}
		}

		/// <summary>
		/// Writes a single packed ARGB color into an RGBA byte destination, dividing alpha back out
		/// like the buffer overload.
		/// </summary>
		internal override void UnregisterSolution(Byte[] dest, Int32 destOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset) {
			byte dstA, dstR, dstG, dstB;
			byte srcA, srcR, srcG, srcB;
			byte preDstR, preDstG, preDstB;
			byte preSrcR, preSrcG, preSrcB;

			for (int i = 0; i < count; i++) {
				if (mask[maskOffset + i] != 0) {
					// Unpacked per pixel since the mask scaling overwrites all four channels.
					srcR = (byte)((color >> 16) & 0xff);
					srcG = (byte)((color >> 8) & 0xff);
					srcB = (byte)(color & 0xff);
					srcA = (byte)((color >> 24) & 0xff);

					if (mask[maskOffset + i] < 255) {
						srcR = (byte)((srcR * mask[maskOffset + i] + 255) >> 8);
						srcG = (byte)((srcG * mask[maskOffset + i] + 255) >> 8);
						srcB = (byte)((srcB * mask[maskOffset + i] + 255) >> 8);
						srcA = (byte)((srcA * mask[maskOffset + i] + 255) >> 8);
					}

					if (srcA != 0) {
						preSrcR = (byte)((srcR * srcA + 255) >> 8);
						preSrcG = (byte)((srcG * srcA + 255) >> 8);
						preSrcB = (byte)((srcB * srcA + 255) >> 8);

						dstR = dest[destOffset + (i << 2)];
						dstG = dest[destOffset + (i << 2) + 1];
						dstB = dest[destOffset + (i << 2) + 2];
						dstA = dest[destOffset + (i << 2) + 3];

						preDstR = (byte)((dstR * dstA + 255) >> 8);
						preDstG = (byte)((dstG * dstA + 255) >> 8);
						preDstB = (byte)((dstB * dstA + 255) >> 8);

						dstR = (byte)(preSrcR + preDstR - (preSrcR * preDstR + 255 >> 8));
						dstG = (byte)(preSrcG + preDstG - (preSrcG * preDstG + 255 >> 8));
						dstB = (byte)(preSrcB + preDstB - (preSrcB * preDstB + 255 >> 8));
						dstA = (byte)(srcA + dstA - (srcA * dstA + 0xff >> 8));
						dstR = (byte)System.Math.Min(255, (dstR * 255 + dstA / 2) / dstA);
						dstG = (byte)System.Math.Min(255, (dstG * 255 + dstA / 2) / dstA);
						dstB = (byte)System.Math.Min(255, (dstB * 255 + dstA / 2) / dstA);

						dest[destOffset + (i << 2)] = dstR;
						dest[destOffset + (i << 2) + 1] = dstG;
						dest[destOffset + (i << 2) + 2] = dstB;
						dest[destOffset + (i << 2) + 3] = dstA;
					}
				}
			}
		}

		/// <summary>
		/// Opaque three-byte RGB destination at offset + 3*i, fed from a four-byte RGBA source at
		/// offset + 4*i.
		/// </summary>
		internal override void UpdateEmulator(Byte[] dest, Int32 destOffset, Int32 count, Byte[] source, Int32 sourceOffset, Byte[] mask, Int32 maskOffset) {
			byte srcA, srcR, srcG, srcB;
			byte dstR, dstG, dstB;
			byte preSrcR, preSrcG, preSrcB;

			byte dstA = 255;

			for (int i = 0; i < count; i++) {
				if (mask[maskOffset + i] != 0) {
					srcR = (source[sourceOffset + (i << 2)]);
					srcG = (source[sourceOffset + (i << 2) + 1]);
					srcB = (source[sourceOffset + (i << 2) + 2]);
					srcA = (source[sourceOffset + (i << 2) + 3]);

					if (mask[maskOffset + i] < 255) {
						srcR = (byte)((srcR * mask[maskOffset + i] + 255) >> 8);
						srcG = (byte)((srcG * mask[maskOffset + i] + 255) >> 8);
						srcB = (byte)((srcB * mask[maskOffset + i] + 255) >> 8);
						srcA = (byte)((srcA * mask[maskOffset + i] + 255) >> 8);
					}

					if (srcA != 0) {
						preSrcR = (byte)((srcR * srcA + 255) >> 8);
						preSrcG = (byte)((srcG * srcA + 255) >> 8);
						preSrcB = (byte)((srcB * srcA + 255) >> 8);

						dstR = dest[destOffset + (3 * i)];
						dstG = dest[destOffset + (3 * i) + 1];
						dstB = dest[destOffset + (3 * i) + 2];

						// With dstA fixed at 255 this leaves every value unchanged, since
						// floor(255(D+1)/256) = D for D in 0..255; e.g. D=128 gives (32640+255)>>8
						// = 128.
						dstR = (byte)((dstR * dstA + 255) >> 8);
						dstG = (byte)((dstG * dstA + 255) >> 8);
						dstB = (byte)((dstB * dstA + 255) >> 8);

						// Screen without a destination alpha; the pixel stays opaque and nothing
						// is divided back out.
						dstR = (byte)(preSrcR + dstR - (preSrcR * dstR + 255 >> 8));
						dstG = (byte)(preSrcG + dstG - (preSrcG * dstG + 255 >> 8));
						dstB = (byte)(preSrcB + dstB - (preSrcB * dstB + 255 >> 8));

						dest[destOffset + (3 * i)] = dstR;
						dest[destOffset + (3 * i) + 1] = dstG;
						dest[destOffset + (3 * i) + 2] = dstB;
					}
				}
			}
		}

		/// <summary>
		/// Same opaque RGB screen blend with one packed ARGB color for every covered pixel.
		/// </summary>
		internal override void UpdateEmulator(Byte[] dest, Int32 destOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset) {
			byte srcA, srcR, srcG, srcB;
			byte dstR, dstG, dstB;
			byte preSrcR, preSrcG, preSrcB;

			byte dstA = 255;

			for (int i = 0; i < count; i++) {
				if (mask[maskOffset + i] != 0) {
					// Reread per pixel since the mask scaling overwrites every channel.
					srcA = (byte)((color >> 24) & 0xff);
					srcR = (byte)((color >> 16) & 0xff);
					srcG = (byte)((color >> 8) & 0xff);
					srcB = (byte)(color & 0xff);

					if (mask[maskOffset + i] < 255) {
						srcR = (byte)((srcR * mask[maskOffset + i] + 255) >> 8);
						srcG = (byte)((srcG * mask[maskOffset + i] + 255) >> 8);
						srcB = (byte)((srcB * mask[maskOffset + i] + 255) >> 8);
						srcA = (byte)((srcA * mask[maskOffset + i] + 255) >> 8);
					}

					if (srcA != 0) {
						preSrcR = (byte)((srcR * srcA + 255) >> 8);
						preSrcG = (byte)((srcG * srcA + 255) >> 8);
						preSrcB = (byte)((srcB * srcA + 255) >> 8);

						dstR = dest[destOffset + (3 * i)];
						dstG = dest[destOffset + (3 * i) + 1];
						dstB = dest[destOffset + (3 * i) + 2];

						dstR = (byte)((dstR * dstA + 255) >> 8);
						dstG = (byte)((dstG * dstA + 255) >> 8);
						dstB = (byte)((dstB * dstA + 255) >> 8);

						dstR = (byte)(preSrcR + dstR - (preSrcR * dstR + 255 >> 8));
						dstG = (byte)(preSrcG + dstG - (preSrcG * dstG + 255 >> 8));
						dstB = (byte)(preSrcB + dstB - (preSrcB * dstB + 255 >> 8));

						dest[destOffset + (3 * i)] = dstR;
						dest[destOffset + (3 * i) + 1] = dstG;
						dest[destOffset + (3 * i) + 2] = dstB;
					}
				}
			}
		}

		/// <summary>
		/// Gray screen blend: the gray-plus-alpha source sits at offset + 2*i and the destination
		/// is one opaque gray byte per pixel at offset + i.
		/// </summary>
		internal override void UpdateCommand(byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset) {
			byte srcA, srcGray, preSrcGray;
			byte dstGray;
			byte dstA = 255;

			for (int i = 0; i < count; i++) {
				if (mask[maskOffset + i] != 0) {
					srcGray = source[sourceOffset + (i << 1)];
					srcA = source[sourceOffset + (i << 1) + 1];

					if (mask[maskOffset + i] < 255) {
						srcGray = (byte)((srcGray * mask[maskOffset + i] + 255) >> 8);
						srcA = (byte)((srcA * mask[maskOffset + i] + 255) >> 8);
					}

					if (srcA != 0) {
						preSrcGray = (byte)((srcGray * srcA + 255) >> 8);
						dstGray = dest[destOffset + i];

						// With dstA 255 this step returns the same gray value.
						dstGray = (byte)((dstGray * dstA + 255) >> 8);
						// Example: preSrc 100 over D 100 gives 200 - ((10000+255)>>8) = 200 - 40 =
						// 160.
						dstGray = (byte)(preSrcGray + dstGray - (preSrcGray * dstGray + 0xff >> 8));

						dest[destOffset + i] = dstGray;
					}
				}
			}
		}

		/// <summary>
		/// Single gray color, with gray in the low byte and alpha in the next byte; both are reread
		/// per pixel because mask scaling overwrites them.
		/// </summary>
		internal override void UpdateCommand(Byte[] dest, Int32 destOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset) {
			byte srcA, srcGray, preSrcGray;
			byte dstGray;

			byte dstA = 255;

			for (int i = 0; i < count; i++) {
				if (mask[maskOffset + i] != 0) {
					srcA = (byte)((color >> 8) & 0xff);
					srcGray = (byte)(color & 0xff);

					if (mask[maskOffset + i] < 255) {
						srcGray = (byte)((srcGray * mask[maskOffset + i] + 255) >> 8);
						srcA = (byte)((srcA * mask[maskOffset + i] + 255) >> 8);
					}

					if (srcA != 0) {
						preSrcGray = (byte)((srcGray * srcA + 255) >> 8);
						dstGray = dest[destOffset + i];

						dstGray = (byte)((dstGray * dstA + 255) >> 8);
						dstGray = (byte)(preSrcGray + dstGray - (preSrcGray * dstGray + 0xff >> 8));

						dest[destOffset + i] = dstGray;
					}
				}
			}
		}
	}
}
