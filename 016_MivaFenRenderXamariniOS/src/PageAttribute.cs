/*
 * Composites source pixels onto destination pixels with a multiply blend, Sc*Dc + Sc*(1-Da) +
 * Dc*(1-Sa), worked in premultiplied form under an 8-bit coverage mask with one byte per pixel.
 * Each override handles one pixel layout: ARGB packed into an Int32, four-byte RGBA, opaque
 * three-byte RGB, opaque one-byte gray, or two-byte gray plus alpha. Each layout takes either a
 * source buffer or one packed color. All overloads follow the same steps: skip pixels whose mask
 * byte is zero, scale source alpha by the mask, and premultiply with (c*a+255)>>8 as an
 * approximation of c*a/255. Then they combine, and where the destination carries alpha they divide
 * the color back out.
 */
using System;
namespace MivaFen.Render.Xamarin.iOS {
	internal class PageAttribute : MethodStack {
		public PageAttribute() { }

		/// <summary>
		/// Blends packed ARGB Int32 source pixels (alpha in bits 24-31, then R, G, B) onto packed
		/// ARGB destination pixels. Each of dest, source and mask is read for count entries from
		/// its own offset, so each must be at least that long past the offset or indexing throws.
		/// </summary>
		internal override void UnregisterSolution(Int32[] dest, Int32 destOffset, Int32 count, Int32[] source, Int32 sourceOffset, Byte[] mask, Int32 maskOffset) {
			byte dstA, dstR, dstG, dstB;
			byte srcA, srcR, srcG, srcB;
			byte preDstR, preDstG, preDstB;
			byte preSrcR, preSrcG, preSrcB;

			for (int i = 0; i < count; i++) {
				// A zero mask byte leaves the destination pixel untouched; a mask of 255 keeps the
				// source alpha as it is and skips the scaling below.
				if (mask[maskOffset + i] != 0) {
					srcA = (byte)((source[sourceOffset + i] >> 24) & 0xff);
					srcR = (byte)((source[sourceOffset + i] >> 16) & 0xff);
					srcG = (byte)((source[sourceOffset + i] >> 8) & 0xff);
					srcB = (byte)(source[sourceOffset + i] & 0xff);

					if (mask[maskOffset + i] < 255) {
						// Scales alpha by coverage with (a*m+255)>>8; for example a=200, m=128
						// gives (25600+255)>>8 = 100.
						srcA = (byte)((srcA * mask[maskOffset + i] + 255) >> 8);
					}

					// The scaling above cannot turn a nonzero alpha into zero, since a*m+255 is at
					// least 256 whenever a and m are both at least 1, so this test only skips
					// fully transparent source pixels.
					if (srcA != 0) {
						// Premultiplies each channel by the scaled alpha: c=200, a=128 gives
						// (25600+255)>>8 = 100.
						preSrcR = (byte)((srcR * srcA + 255) >> 8);
						preSrcG = (byte)((srcG * srcA + 255) >> 8);
						preSrcB = (byte)((srcB * srcA + 255) >> 8);

						// The destination is read only once the source is known to contribute.
						dstA = (byte)((dest[destOffset + i] >> 24) & 0xff);
						dstR = (byte)((dest[destOffset + i] >> 16) & 0xff);
						dstG = (byte)((dest[destOffset + i] >> 8) & 0xff);
						dstB = (byte)(dest[destOffset + i] & 0xff);

						if (dstA != 0) {
							// The destination is premultiplied by its own alpha so both operands
							// of the blend are in the same form.
							preDstR = (byte)((dstR * dstA + 255) >> 8);
							preDstG = (byte)((dstG * dstA + 255) >> 8);
							preDstB = (byte)((dstB * dstA + 255) >> 8);

							byte invSrcA = (byte)(255 - srcA);
							byte invDstA = (byte)(255 - dstA);

							// The shift binds looser than the additions, so the +0xff rounding and
							// >>8 apply to the whole sum. Example: opaque white over opaque D=100
							// has preSrc=255 and both inverse alphas 0, giving (255*100+255)>>8 =
							// 100, so white leaves the destination unchanged.
							dstR = (byte)(preSrcR * preDstR + preSrcR * invDstA + preDstR * invSrcA + 0xff >> 8);
							dstG = (byte)(preSrcG * preDstG + preSrcG * invDstA + preDstG * invSrcA + 0xff >> 8);
							dstB = (byte)(preSrcB * preDstB + preSrcB * invDstA + preDstB * invSrcA + 0xff >> 8);
							// Union alpha Sa+Da-Sa*Da: because (Sa*Da+255)>>8 never exceeds Da,
							// the result is at least srcA and so nonzero, which keeps the
							// divisions below from dividing by zero.
							dstA = (byte)(srcA + dstA - (srcA * dstA + 0xff >> 8));
							// Converts back to straight color, rounding by adding half the alpha
							// before dividing and clamping to 255; e.g. 50 at alpha 100 becomes
							// (12750+50)/100 = 128.
							dstR = (byte)Math.Min(255, (dstR * 255 + dstA / 2) / dstA);
							dstG = (byte)Math.Min(255, (dstG * 255 + dstA / 2) / dstA);
							dstB = (byte)Math.Min(255, (dstB * 255 + dstA / 2) / dstA);
						} else {
							// With Da=0 the formula reduces to the premultiplied source divided
							// back by srcA, so storing the straight source values gives the same
							// color without the double rounding.
							dstR = srcR;
							dstG = srcG;
							dstB = srcB;
							dstA = srcA;
						}

						// Repacks as ARGB; alpha values of 128 and up shift into the sign bit, and
						// the four fields never overlap, so the additions act like a bitwise OR.
						dest[destOffset + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
					}
				}
			}
		}

		/// <summary>
		/// Same blend as the buffer overload, but every covered pixel takes one packed ARGB color.
		/// </summary>
		internal override void UnregisterSolution(Int32[] dest, Int32 destOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset) {
			byte dstA, dstR, dstG, dstB;
			byte srcA, srcR, srcG, srcB;
			byte preDstR, preDstG, preDstB;
			byte preSrcR, preSrcG, preSrcB;
			// The color channels do not change inside the loop, so they are unpacked once.
			srcR = (byte)((color >> 16) & 0xff);
			srcG = (byte)((color >> 8) & 0xff);
			srcB = (byte)(color & 0xff);

			for (int i = 0; i < count; i++) {
				if (mask[maskOffset + i] != 0) {
					// Alpha is read from the color again for each pixel because the mask scaling
					// below overwrites srcA.
					srcA = (byte)((color >> 24) & 0xff);

					if (mask[maskOffset + i] < 255) {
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

						if (dstA != 0) {
							preDstR = (byte)((dstR * dstA + 255) >> 8);
							preDstG = (byte)((dstG * dstA + 255) >> 8);
							preDstB = (byte)((dstB * dstA + 255) >> 8);

							byte invSrcA = (byte)(255 - srcA);
							byte invDstA = (byte)(255 - dstA);

							// Same multiply formula as the buffer overload, applied to the fixed
							// color.
							dstR = (byte)(preSrcR * preDstR + preSrcR * invDstA + preDstR * invSrcA + 0xff >> 8);
							dstG = (byte)(preSrcG * preDstG + preSrcG * invDstA + preDstG * invSrcA + 0xff >> 8);
							dstB = (byte)(preSrcB * preDstB + preSrcB * invDstA + preDstB * invSrcA + 0xff >> 8);
							dstA = (byte)(srcA + dstA - (srcA * dstA + 0xff >> 8));
							dstR = (byte)Math.Min(255, (dstR * 255 + dstA / 2) / dstA);
							dstG = (byte)Math.Min(255, (dstG * 255 + dstA / 2) / dstA);
							dstB = (byte)Math.Min(255, (dstB * 255 + dstA / 2) / dstA);
						} else {
							dstR = srcR;
							dstG = srcG;
							dstB = srcB;
							dstA = srcA;
						}

						dest[destOffset + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
					}
				}
			}
		}

		/// <summary>
		/// Byte-array variant: each pixel is four bytes in R, G, B, A order at offset + 4*i, while
		/// the mask still advances one byte per pixel. dest needs destOffset + 4*count bytes and
		/// source needs sourceOffset + 4*count bytes.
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

						// A transparent destination pixel takes the source values unblended, as in
						// the Int32 overload.
						if (dstA != 0) {
							preDstR = (byte)((dstR * dstA + 255) >> 8);
							preDstG = (byte)((dstG * dstA + 255) >> 8);
							preDstB = (byte)((dstB * dstA + 255) >> 8);

							byte invSrcA = (byte)(255 - srcA);
							byte invDstA = (byte)(255 - dstA);

							dstR = (byte)(preSrcR * preDstR + preSrcR * invDstA + preDstR * invSrcA + 0xff >> 8);
							dstG = (byte)(preSrcG * preDstG + preSrcG * invDstA + preDstG * invSrcA + 0xff >> 8);
							dstB = (byte)(preSrcB * preDstB + preSrcB * invDstA + preDstB * invSrcA + 0xff >> 8);
							dstA = (byte)(srcA + dstA - (srcA * dstA + 0xff >> 8));
							dstR = (byte)Math.Min(255, (dstR * 255 + dstA / 2) / dstA);
							dstG = (byte)Math.Min(255, (dstG * 255 + dstA / 2) / dstA);
							dstB = (byte)Math.Min(255, (dstB * 255 + dstA / 2) / dstA);
						} else {
							dstR = srcR;
							dstG = srcG;
							dstB = srcB;
							dstA = srcA;
						}

						// Writes back in the same R, G, B, A byte order it was read in.
						dest[destOffset + (i << 2)] = dstR;
						dest[destOffset + (i << 2) + 1] = dstG;
						dest[destOffset + (i << 2) + 2] = dstB;
						dest[destOffset + (i << 2) + 3] = dstA;
					}
				}
			}
		}

		/// <summary>
		/// Writes into RGBA bytes, but the color argument stays packed as ARGB in an Int32, with
		/// alpha in the top byte, not in byte order.
		/// </summary>
		internal override void UnregisterSolution(Byte[] dest, Int32 destOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset) {
			byte dstA, dstR, dstG, dstB;
			byte srcA, srcR, srcG, srcB;
			byte preDstR, preDstG, preDstB;
			byte preSrcR, preSrcG, preSrcB;
			srcR = (byte)((color >> 16) & 0xff);
			srcG = (byte)((color >> 8) & 0xff);
			srcB = (byte)(color & 0xff);

			for (int i = 0; i < count; i++) {
				if (mask[maskOffset + i] != 0) {
					// Reset per pixel because the mask scaling overwrites it.
					srcA = (byte)((color >> 24) & 0xff);

					if (mask[maskOffset + i] < 255) {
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

						if (dstA != 0) {
							preDstR = (byte)((dstR * dstA + 255) >> 8);
							preDstG = (byte)((dstG * dstA + 255) >> 8);
							preDstB = (byte)((dstB * dstA + 255) >> 8);

							byte invSrcA = (byte)(255 - srcA);
							byte invDstA = (byte)(255 - dstA);

							dstR = (byte)(preSrcR * preDstR + preSrcR * invDstA + preDstR * invSrcA + 0xff >> 8);
							dstG = (byte)(preSrcG * preDstG + preSrcG * invDstA + preDstG * invSrcA + 0xff >> 8);
							dstB = (byte)(preSrcB * preDstB + preSrcB * invDstA + preDstB * invSrcA + 0xff >> 8);
							dstA = (byte)(srcA + dstA - (srcA * dstA + 0xff >> 8));
							dstR = (byte)Math.Min(255, (dstR * 255 + dstA / 2) / dstA);
							dstG = (byte)Math.Min(255, (dstG * 255 + dstA / 2) / dstA);
							dstB = (byte)Math.Min(255, (dstB * 255 + dstA / 2) / dstA);
						} else {
							dstR = srcR;
							dstG = srcG;
							dstB = srcB;
							dstA = srcA;
						}

						dest[destOffset + (i << 2)] = dstR;
						dest[destOffset + (i << 2) + 1] = dstG;
						dest[destOffset + (i << 2) + 2] = dstB;
						dest[destOffset + (i << 2) + 3] = dstA;
					}
				}
			}
		}

		/// <summary>
		/// The destination is three-byte RGB at offset + 3*i with no alpha channel and is treated
		/// as opaque. The source is four-byte RGBA at offset + 4*i.
		/// </summary>
		internal override void UpdateEmulator(Byte[] dest, Int32 destOffset, Int32 count, Byte[] source, Int32 sourceOffset, Byte[] mask, Int32 maskOffset) {
			byte srcA, srcR, srcG, srcB;
			byte dstR, dstG, dstB;
			byte outR, outG, outB;
			byte preSrcR, preSrcG, preSrcB;

			// A fixed opaque destination alpha makes invDstA zero below, which drops the Sc*(1-Da)
			// term, and the destination needs no premultiplying or dividing back out.
			byte dstA = 255;

			for (int i = 0; i < count; i++) {
				if (mask[maskOffset + i] != 0) {
					srcR = (source[sourceOffset + (i << 2)]);
					srcG = (source[sourceOffset + (i << 2) + 1]);
					srcB = (source[sourceOffset + (i << 2) + 2]);
					srcA = (source[sourceOffset + (i << 2) + 3]);

					if (mask[maskOffset + i] < 255) {
						srcA = (byte)((srcA * mask[maskOffset + i] + 255) >> 8);
					}

					if (srcA != 0) {
						preSrcR = (byte)((srcR * srcA + 255) >> 8);
						preSrcG = (byte)((srcG * srcA + 255) >> 8);
						preSrcB = (byte)((srcB * srcA + 255) >> 8);

						// Destination pixels are three bytes apart, so the index is 3*i while the
						// source uses 4*i.
						dstR = dest[destOffset + (3 * i)];
						dstG = dest[destOffset + (3 * i) + 1];
						dstB = dest[destOffset + (3 * i) + 2];

						// With the destination opaque, its straight channels already equal their
						// premultiplied form, so they are used directly.
						outR = dstR;
						outG = dstG;
						outB = dstB;

						byte invSrcA = (byte)(255 - srcA);
						byte invDstA = (byte)(255 - dstA);

						// Reduces to (Sc*D + D*(255-Sa) + 255)>>8. An opaque black source has
						// preSrc=0 and invSrcA=0, so the result is 255>>8 = 0 for any D.
						dstR = (byte)(preSrcR * outR + preSrcR * invDstA + outR * invSrcA + 0xff >> 8);
						dstG = (byte)(preSrcG * outG + preSrcG * invDstA + outG * invSrcA + 0xff >> 8);
						dstB = (byte)(preSrcB * outB + preSrcB * invDstA + outB * invSrcA + 0xff >> 8);

						dest[destOffset + (3 * i)] = dstR;
						dest[destOffset + (3 * i) + 1] = dstG;
						dest[destOffset + (3 * i) + 2] = dstB;
					}
				}
			}
		}

		/// <summary>
		/// Same opaque RGB blend, with one packed ARGB color for every covered pixel.
		/// </summary>
		internal override void UpdateEmulator(Byte[] dest, Int32 destOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset) {
			byte srcA, srcR, srcG, srcB;
			byte dstR, dstG, dstB;
			byte outR, outG, outB;
			byte preSrcR, preSrcG, preSrcB;

			byte dstA = 255;
			srcR = (byte)((color >> 16) & 0xff);
			srcG = (byte)((color >> 8) & 0xff);
			srcB = (byte)(color & 0xff);

			for (int i = 0; i < count; i++) {
				if (mask[maskOffset + i] != 0) {
					// Restored per pixel since mask scaling overwrites it.
					srcA = (byte)((color >> 24) & 0xff);

					if (mask[maskOffset + i] < 255) {
						srcA = (byte)((srcA * mask[maskOffset + i] + 255) >> 8);
					}

					if (srcA != 0) {
						preSrcR = (byte)((srcR * srcA + 255) >> 8);
						preSrcG = (byte)((srcG * srcA + 255) >> 8);
						preSrcB = (byte)((srcB * srcA + 255) >> 8);

						dstR = dest[destOffset + (3 * i)];
						dstG = dest[destOffset + (3 * i) + 1];
						dstB = dest[destOffset + (3 * i) + 2];

						outR = dstR;
						outG = dstG;
						outB = dstB;

						byte invSrcA = (byte)(255 - srcA);
						byte invDstA = (byte)(255 - dstA);

						dstR = (byte)(preSrcR * outR + preSrcR * invDstA + outR * invSrcA + 0xff >> 8);
						dstG = (byte)(preSrcG * outG + preSrcG * invDstA + outG * invSrcA + 0xff >> 8);
						dstB = (byte)(preSrcB * outB + preSrcB * invDstA + outB * invSrcA + 0xff >> 8);

						dest[destOffset + (3 * i)] = dstR;
						dest[destOffset + (3 * i) + 1] = dstG;
						dest[destOffset + (3 * i) + 2] = dstB;
					}
				}
			}
		}

		/// <summary>
		/// Gray variant: the source holds gray then alpha at offset + 2*i, and the destination is
		/// one opaque gray byte per pixel at offset + i.
		/// </summary>
		internal override void UpdateCommand(byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset) {
			byte srcA, srcGray, preSrcGray;
			byte dstGray, outGray;
			byte dstA = 255;

			for (int i = 0; i < count; i++) {
				if (mask[maskOffset + i] != 0) {
					srcGray = source[sourceOffset + (i << 1)];
					srcA = source[sourceOffset + (i << 1) + 1];

					if (mask[maskOffset + i] < 255) {
						srcA = (byte)((srcA * mask[maskOffset + i] + 0xff) >> 8);
					}

					if (srcA != 0) {
						preSrcGray = (byte)((srcGray * srcA + 255) >> 8);
						dstGray = dest[destOffset + i];
						outGray = dstGray;

						byte invSrcA = (byte)(255 - srcA);
						byte invDstA = (byte)(255 - dstA);

						// Same reduced multiply as the RGB path: gray 255 at full alpha over D=100
						// gives (255*100+255)>>8 = 100, leaving D unchanged.
						dstGray = (byte)(preSrcGray * outGray + preSrcGray * invDstA + outGray * invSrcA + 0xff >> 8);
						dest[destOffset + i] = dstGray;
					}
				}
			}
		}

		/// <summary>
		/// For gray colors the packed Int32 holds gray in the low byte and alpha in the next byte;
		/// higher bits are not read.
		/// </summary>
		internal override void UpdateCommand(Byte[] dest, Int32 destOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset) {
			byte srcA, srcGray, preSrcGray;
			byte dstGray, outGray;

			byte dstA = 255;
			srcGray = (byte)(color & 0xff);

			for (int i = 0; i < count; i++) {
				if (mask[maskOffset + i] != 0) {
					// Alpha is reread per pixel because mask scaling overwrites it.
					srcA = (byte)((color >> 8) & 0xff);

					if (mask[maskOffset + i] < 255) {
						srcA = (byte)((srcA * mask[maskOffset + i] + 0xff) >> 8);
					}

					if (srcA != 0) {
						preSrcGray = (byte)((srcGray * srcA + 255) >> 8);
						dstGray = dest[destOffset + i];
						outGray = dstGray;

						byte invSrcA = (byte)(255 - srcA);
						byte invDstA = (byte)(255 - dstA);

						dstGray = (byte)(preSrcGray * outGray + preSrcGray * invDstA + outGray * invSrcA + 0xff >> 8);
						dest[destOffset + i] = dstGray;
					}
				}
			}
		}

		/// <summary>
		/// Gray-plus-alpha destination, two bytes per pixel at offset + 2*i, with full alpha
		/// compositing like the RGBA overloads.
		/// </summary>
		internal override void RemoveAddin(byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset) {
			byte srcA, srcGray, preSrcGray;
			byte dstA, dstGray, outGray;

			for (int i = 0; i < count; i++) {
				if (mask[maskOffset + i] != 0) {
					srcGray = (source[sourceOffset + (i << 1)]);
					srcA = (source[sourceOffset + (i << 1) + 1]);

					if (mask[maskOffset + i] < 255) {
						srcA = (byte)((srcA * mask[maskOffset + i] + 255) >> 8);
					}

					if (srcA != 0) {
						preSrcGray = (byte)((srcGray * srcA + 255) >> 8);

						dstGray = dest[destOffset + (i << 1)];
						dstA = dest[destOffset + (i << 1) + 1];

						if (dstA != 0) {
							// The premultiplied destination goes into outGray so dstGray stays
							// free for the result.
							outGray = (byte)((dstGray * dstA + 255) >> 8);

							byte invSrcA = (byte)(255 - srcA);
							// A nearly transparent destination makes invDstA close to 255. The
							// source's contribution then dominates the result.
							byte invDstA = (byte)(255 - dstA);

							dstGray = (byte)(preSrcGray * outGray + preSrcGray * invDstA + outGray * invSrcA + 0xff >> 8);
							// The union alpha is never below srcA, so the division on the next
							// line has a nonzero divisor.
							dstA = (byte)(srcA + dstA - (srcA * dstA + 0xff >> 8));
							dstGray = (byte)Math.Min(255, (dstGray * 255 + dstA / 2) / dstA);
						} else {
							// Blending onto a transparent pixel leaves only the source, so the
							// straight source gray and scaled alpha are stored.
							dstGray = srcGray;
							dstA = srcA;
						}

						dest[destOffset + (i << 1)] = dstGray;
						dest[destOffset + (i << 1) + 1] = dstA;
					}
				}
			}
		}

		/// <summary>
		/// Uses a single packed gray color, with gray in the low byte and alpha in the next byte,
		/// and follows the same steps as the buffer overload.
		/// </summary>
		internal override void RemoveAddin(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset) {
			byte srcA, srcGray, preSrcGray;
			byte dstA, dstGray, outGray;
			srcGray = (byte)(color & 0xff);

			for (int i = 0; i < count; i++) {
				if (mask[maskOffset + i] != 0) {
					// Reset for each pixel because the mask scaling overwrites it.
					srcA = (byte)((color >> 8) & 0xff);

					if (mask[maskOffset + i] < 255) {
						srcA = (byte)((srcA * mask[maskOffset + i] + 255) >> 8);
					}

					if (srcA != 0) {
						preSrcGray = (byte)((srcGray * srcA + 255) >> 8);

						dstGray = dest[destOffset + (i << 1)];
						dstA = dest[destOffset + (i << 1) + 1];

						if (dstA != 0) {
							outGray = (byte)((dstGray * dstA + 255) >> 8);

							byte invSrcA = (byte)(255 - srcA);
							byte invDstA = (byte)(255 - dstA);

							// Same multiply formula as the buffer overload; the result is divided
							// back by the union alpha below.
							dstGray = (byte)(preSrcGray * outGray + preSrcGray * invDstA + outGray * invSrcA + 0xff >> 8);
							dstA = (byte)(srcA + dstA - (srcA * dstA + 0xff >> 8));
							dstGray = (byte)Math.Min(255, (dstGray * 255 + dstA / 2) / dstA);
						} else {
							dstGray = srcGray;
							dstA = srcA;
						}

						dest[destOffset + (i << 1)] = dstGray;
						dest[destOffset + (i << 1) + 1] = dstA;
					}
				}
			}
		}
	}
}
