/*
 * Composites a source, either a pixel buffer or one packed colour, onto a destination buffer
 * through an 8-bit coverage mask that has one byte per pixel. DirectoryAttribute declares one
 * overload for each pairing of source and destination layout, and DriveList fills them with
 * non-premultiplied source-over blending. The layouts are packed ARGB ints, 4-byte R,G,B,A, 3-byte
 * R,G,B, 2-byte grey plus alpha, and 1-byte grey. Each call reads count pixels from the given
 * offsets and writes the results back in place, so callers must size every buffer for count pixels
 * in the matching layout. ControlSerializer pairs a name and a DialogFactory with a blend mode.
 */
namespace MivaFen.Render.Xamarin.Mac {
	using System;
	using Foundation;
	using AppKit;
	using CoreGraphics;
	using CoreImage;
	using MivaFen;
	using MivaFen.Graphics;

	internal class ControlSerializer {
		internal string name;
		internal DialogFactory state;
		internal PdfBlendMode blendMode;
		
		internal ControlSerializer() {
			// Blend mode starts as Normal, while name and state start null.
			blendMode = PdfBlendMode.Normal;
		}
		/// <summary>
		/// Builds a new DialogFactory from source.state and copies the blend mode, but leaves name
		/// null, so a copy has no name until one is assigned.
		/// </summary>
		internal ControlSerializer(ControlSerializer source) {
			state = new DialogFactory(source.state);
			blendMode = source.blendMode;
		}
	}
	/// <summary>
	/// Where the destination carries alpha, the result alpha is the union of both alphas and the
	/// colour weight is rescaled by that union. Where the destination has no alpha, the colour is a
	/// plain linear mix.
	/// </summary>
	internal class DriveList : DirectoryAttribute {
		public DriveList() {
		}
		/// <summary>
		/// Packed ARGB source ints onto packed ARGB destination ints, with alpha in bits 24 to 31,
		/// then red, green and blue.
		/// </summary>
		internal override void RemovePane(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset) {
			byte ibSrc;
			byte ibDst;
			byte igSrc;
			byte igDst;
			byte irSrc;
			byte irDst;
			byte a;
			byte aDst;

			double o;
			double n;
			double m;

			for (int i = 0; i < count; i++) {
				// (x + 255) >> 8 approximates division by 255. Source alpha 255 with mask 255
				// gives (65025 + 255) >> 8 = 255, mask 128 gives 128, and mask 0 gives 0, so that
				// pixel is skipped.
				a = (byte)(((source[sourceOffset + i] >> 24) & 0xff) * mask[maskOffset + i] + 0xff >> 8);

				if (a != 0) {
					// Full coverage copies the source int unchanged and skips the floating-point
					// path.
					if (a == 0xff) {
						destination[destinationOffset + i] = source[sourceOffset + i];
					}
					else {
						irSrc = (byte)((source[sourceOffset + i]>> 16) & 0xff);
						igSrc = (byte)((source[sourceOffset + i]>> 8) & 0xff);
						ibSrc = (byte)(source[sourceOffset + i] & 0xff);

						aDst = (byte)((destination[destinationOffset + i]>> 24) & 0xff);
						irDst = (byte)((destination[destinationOffset + i]>> 16) & 0xff);
						igDst = (byte)((destination[destinationOffset + i]>> 8) & 0xff);
						ibDst = (byte)(destination[destinationOffset + i] & 0xff);

						// o is the source weight in the range 0 to 1.
						o = a / (double)0xff;
						// For a non-opaque destination, the result alpha is dA + o - dA*o, and o
						// is divided by it so colour is weighted by the source's share of the
						// union. With dA = 0 this makes o = 1, and the source colour replaces the
						// old one. For example, a = dA = 128 gives n ≈ 0.752, a stored alpha of
						// 191 and o ≈ 0.668.
						if (aDst != 0xff) {
							n = aDst / (double)0xff;
							n = n + o - n * o;
							aDst = (byte)(n * 0xff);
							o /= n;
						}
						m = 1 - o;

						// The casts truncate, and the mix stays within 0 to 255 because the two
						// weights sum to 1. With an opaque destination, a = 128, source red 200
						// and destination red 100 give 150.
						ibDst = (byte)(ibDst * m + ibSrc * o);
						igDst = (byte)(igDst * m + igSrc * o);
						irDst = (byte)(irDst * m + irSrc * o);
						// Repacks in ARGB order; an opaque destination keeps alpha 255 because the
						// union step is skipped.
						destination[destinationOffset + i] = (aDst << 24) + (irDst << 16) + (igDst << 8) + ibDst;
					}
				}
			}
		}
		/// <summary>
		/// Same blend as the buffer overload, but one ARGB colour is used for every pixel, so its
		/// channels are unpacked once before the loop.
		/// </summary>
		internal override void RemovePane(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
			byte ibSrc;
			byte ibDst;
			byte igSrc;
			byte igDst;
			byte irSrc;
			byte irDst;
			byte a;
			byte aDst;

			double o;
			double n;
			double m;

			byte ia = (byte)((color >> 24) & 0xff);
			irSrc = (byte)((color >> 16) & 0xff);
			igSrc = (byte)((color >> 8) & 0xff);
			ibSrc = (byte)(color & 0xff);

			for (int i = 0; i < count; i++) {
				a = (byte)(ia * mask[maskOffset + i] + 0xff >> 8);

				if (a != 0) {
					if (a == 0xff) {
						destination[destinationOffset + i] = color;
					}
					else {
						aDst = (byte)((destination[destinationOffset + i]>> 24) & 0xff);
						irDst = (byte)((destination[destinationOffset + i]>> 16) & 0xff);
						igDst = (byte)((destination[destinationOffset + i]>> 8) & 0xff);
						ibDst = (byte)(destination[destinationOffset + i] & 0xff);

						o = a / (double)0xff;
						if (aDst != 0xff) {
							n = aDst / (double)0xff;
							n = n + o - n * o;
							aDst = (byte)(n * 0xff);
							o /= n;
						}
						m = 1 - o;

						ibDst = (byte)(ibDst * m + ibSrc * o);
						igDst = (byte)(igDst * m + igSrc * o);
						irDst = (byte)(irDst * m + irSrc * o);
						destination[destinationOffset + i] = (aDst << 24) + (irDst << 16) + (igDst << 8) + ibDst;
					}
				}
			}
		}
		/// <summary>
		/// Byte buffers with 4 bytes per pixel in R,G,B,A order. The pixel index is multiplied by
		/// 4, while the mask stays at one byte per pixel.
		/// </summary>
		internal override void RemovePane(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset) {
			byte ibSrc;
			byte ibDst;
			byte igSrc;
			byte igDst;
			byte irSrc;
			byte irDst;
			byte a;
			byte aDst;

			double o;
			double n;
			double m;

			for (int i = 0; i < count; i++) {
				// A zero mask or zero source alpha leaves the destination bytes untouched.
				if (mask[maskOffset + i] != 0) {
					a = source[sourceOffset + i * 4 + 3];

					if (a != 0) {
						irSrc = source[sourceOffset + i * 4];
						igSrc = source[sourceOffset + i * 4 + 1];
						ibSrc = source[sourceOffset + i * 4 + 2];

						irDst = destination[destinationOffset + i * 4];
						igDst = destination[destinationOffset + i * 4 + 1];
						ibDst = destination[destinationOffset + i * 4 + 2];
						aDst = destination[destinationOffset + i * 4 + 3];

						// Here the weight is mask × alpha / 255², computed exactly rather than
						// with a shift, and there is no full-coverage shortcut. Mask 255 with
						// alpha 255 gives o = 1, which the alpha step turns into alpha 255 and
						// pure source colour.
						o = mask[maskOffset + i] * a / (double)0xff / (double)0xff;
						if (aDst != 0xff) {
							n = aDst / (double)0xff;
							n = n + o - n * o;
							aDst = (byte)(n * 0xff);
							o /= n;
						}
						m = 1 - o;

						ibDst = (byte)(ibDst * m + ibSrc * o);
						igDst = (byte)(igDst * m + igSrc * o);
						irDst = (byte)(irDst * m + irSrc * o);
						destination[destinationOffset + i * 4] = irDst;
						destination[destinationOffset + i * 4 + 1] = igDst;
						destination[destinationOffset + i * 4 + 2] = ibDst;
						destination[destinationOffset + i * 4 + 3] = aDst;
					}
				}
			}
		}
		/// <summary>
		/// A constant ARGB colour onto R,G,B,A bytes. The int's channel order differs from the
		/// buffer's byte order, so the channels are written as red, green, blue, then alpha.
		/// </summary>
		internal override void RemovePane(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
			byte ibSrc;
			byte ibDst;
			byte igSrc;
			byte igDst;
			byte irSrc;
			byte irDst;
			byte a;
			byte aDst;

			double o;
			double n;
			double m;

			byte ia = (byte)((color >> 24) & 0xff);
			irSrc = (byte)((color >> 16) & 0xff);
			igSrc = (byte)((color >> 8) & 0xff);
			ibSrc = (byte)(color & 0xff);

			for (int i = 0; i < count; i++) {
				if (mask[maskOffset + i] != 0) {
					// A fully transparent colour changes nothing; this is tested inside the loop
					// for each masked pixel.
					if (ia != 0) {
						a = (byte)(ia * mask[maskOffset + i] + 0xff >> 8);

						// Full coverage writes the colour's channels and alpha 255 directly.
						if (a == 0xff) {
							destination[destinationOffset + i * 4] = irSrc;
							destination[destinationOffset + i * 4 + 1] = igSrc;
							destination[destinationOffset + i * 4 + 2] = ibSrc;
							destination[destinationOffset + i * 4 + 3] = a;
						}
						else {
							irDst = destination[destinationOffset + i * 4];
							igDst = destination[destinationOffset + i * 4 + 1];
							ibDst = destination[destinationOffset + i * 4 + 2];
							aDst = destination[destinationOffset + i * 4 + 3];

							o = a / (double)0xff;
							if (aDst != 0xff) {
								n = aDst / (double)0xff;
								n = n + o - n * o;
								aDst = (byte)(n * 0xff);
								o /= n;
							}
							m = 1 - o;

							ibDst = (byte)(ibDst * m + ibSrc * o);
							igDst = (byte)(igDst * m + igSrc * o);
							irDst = (byte)(irDst * m + irSrc * o);
							destination[destinationOffset + i * 4] = irDst;
							destination[destinationOffset + i * 4 + 1] = igDst;
							destination[destinationOffset + i * 4 + 2] = ibDst;
							destination[destinationOffset + i * 4 + 3] = aDst;
						}
					}
				}
			}
		}
		/// <summary>
		/// Grey-plus-alpha source, 2 bytes per pixel with grey first, onto a 1-byte grey
		/// destination that has no alpha. The result is a plain mix weighted by mask × alpha /
		/// 255².
		/// </summary>
		internal override void CloneOptions(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset) {
			byte ibSrc;
			byte ibDst;
			byte a;

			double o;
			double m;

			for (int i = 0; i < count; i++) {
				if (mask[maskOffset + i] != 0) {
					a = source[sourceOffset + i * 2 + 1];

					if (a != 0) {
						ibSrc = source[sourceOffset + i * 2];

						ibDst = destination[destinationOffset + i];

						o = mask[maskOffset + i] * a / (double)0xff / (double)0xff;
						m = 1 - o;

						ibDst = (byte)(ibDst * m + ibSrc * o);
						destination[destinationOffset + i] = ibDst;
					}
				}
			}
		}
		/// <summary>
		/// Only the colour's low 16 bits are used: alpha in bits 8 to 15 and grey in bits 0 to 7.
		/// For example, 0x80FF gives alpha 128 and grey 255, so with mask 255 the weight is
		/// 128/255.
		/// </summary>
		internal override void CloneOptions(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
			byte ibDst;

			double o;
			double m;

			byte ia = (byte)((color >> 8) & 0xff);
			byte ibSrc = (byte)(color & 0xff);

			for (int i = 0; i < count; i++) {
				if (mask[maskOffset + i] != 0 && ia != 0) {
					ibDst = destination[destinationOffset + i];

					o = mask[maskOffset + i] * ia / (double)0xff / (double)0xff;
					m = 1 - o;

					ibDst = (byte)(ibDst * m + ibSrc * o);
					destination[destinationOffset + i] = ibDst;
				}
			} // for
		}
		/// <summary>
		/// Grey-plus-alpha source onto a grey-plus-alpha destination, 2 bytes each. The destination
		/// alpha goes through the same union-and-rescale step as in the RGBA overloads.
		/// </summary>
		internal override void CloneDialog(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset) {
			byte ibSrc;
			byte ibDst;
			byte a, c;

			double o;
			double n;
			double m;

			for (int i = 0; i < count; i++) {
				if (mask[maskOffset + i] != 0) {
					a = source[sourceOffset + i * 2 + 1];
					if (a != 0) {
						ibSrc = source[sourceOffset + i * 2];

						ibDst = destination[destinationOffset + i * 2];
						// c is the destination's alpha byte, which is rewritten alongside the grey
						// byte.
						c = destination[destinationOffset + i * 2 + 1];

						o = mask[maskOffset + i] * a / (double)0xff / (double)0xff;
						if (c != 0xff) {
							n = c / (double)0xff;
							n = n + o - n * o;
							c = (byte)(n * 0xff);
							o /= n;
						}
						m = 1 - o;

						ibDst = (byte)(ibDst * m + ibSrc * o);
						destination[destinationOffset + i * 2] = ibDst;
						destination[destinationOffset + i * 2 + 1] = c;
					}
				}
			}
		}
		/// <summary>
		/// Constant colour in the same low-16-bit grey and alpha layout as the 1-byte grey
		/// overload.
		/// </summary>
		internal override void CloneDialog(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
			byte ibDst;
			byte c;

			double o;
			double n;
			double m;

			byte a = (byte)((color >> 8) & 0xff);
			byte ibSrc = (byte)(color & 0xff);

			for (int i = 0; i < count; i++) {
				if (mask[maskOffset + i] != 0 && a != 0) {
					ibDst = destination[destinationOffset + i * 2];
					c = destination[destinationOffset + i * 2 + 1];

					o = mask[maskOffset + i] * a / (double)0xff / (double)0xff;
					if (c != 0xff) {
						n = c / (double)0xff;
						n = n + o - n * o;
						c = (byte)(n * 0xff);
						o /= n;
					}
					m = 1 - o;

					ibDst = (byte)(ibDst * m + ibSrc * o);
					destination[destinationOffset + i * 2] = ibDst;
					destination[destinationOffset + i * 2 + 1] = c;
				}
			}
		}
		/// <summary>
		/// RGBA source at 4 bytes per pixel onto an RGB destination at 3 bytes per pixel with no
		/// alpha. Only the three colour channels are mixed, and the source alpha only sets the
		/// weight together with the mask.
		/// </summary>
		internal override void SplitCommand(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset) {
			byte ibSrc;
			byte ibDst;
			byte igSrc;
			byte igDst;
			byte irSrc;
			byte irDst;
			byte a;

			double o;
			double m;

			for (int i = 0; i < count; i++) {
				if (mask[maskOffset + i] != 0) {
					a = source[sourceOffset + i * 4 + 3];
					if (a != 0) {
						irSrc = source[sourceOffset + i * 4];
						igSrc = source[sourceOffset + i * 4 + 1];
						ibSrc = source[sourceOffset + i * 4 + 2];

						irDst = destination[destinationOffset + i * 3];
						igDst = destination[destinationOffset + i * 3 + 1];
						ibDst = destination[destinationOffset + i * 3 + 2];

						o = mask[maskOffset + i] * a / (double)0xff / (double)0xff;
						m = 1 - o;

						ibDst = (byte)(ibDst * m + ibSrc * o);
						igDst = (byte)(igDst * m + igSrc * o);
						irDst = (byte)(irDst * m + irSrc * o);
						destination[destinationOffset + i * 3] = irDst;
						destination[destinationOffset + i * 3 + 1] = igDst;
						destination[destinationOffset + i * 3 + 2] = ibDst;
					}
				}
			}
		}
		/// <summary>
		/// Constant ARGB colour onto 3-byte RGB pixels; the colour's alpha and the mask byte
		/// together set the weight.
		/// </summary>
		internal override void SplitCommand(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
			byte ibSrc;
			byte ibDst;
			byte igSrc;
			byte igDst;
			byte irSrc;
			byte irDst;
			byte ia;

			double o;
			double m;

			ia = (byte)((color >> 24) & 0xff);
			irSrc = (byte)((color >> 16) & 0xff);
			igSrc = (byte)((color >> 8) & 0xff);
			ibSrc = (byte)(color & 0xff);

			for (int i = 0; i < count; i++) {
				if (mask[maskOffset + i] != 0 && ia != 0) {
					irDst = destination[destinationOffset + i * 3];
					igDst = destination[destinationOffset + i * 3 + 1];
					ibDst = destination[destinationOffset + i * 3 + 2];

					o = mask[maskOffset + i] * ia / (double)0xff / (double)0xff;
					m = 1 - o;

					ibDst = (byte)(ibDst * m + ibSrc * o);
					igDst = (byte)(igDst * m + igSrc * o);
					irDst = (byte)(irDst * m + irSrc * o);
					destination[destinationOffset + i * 3] = irDst;
					destination[destinationOffset + i * 3 + 1] = igDst;
					destination[destinationOffset + i * 3 + 2] = ibDst;
				}
			} // for
		}
	}
	/// <summary>
	/// Declares the blending overloads that DriveList overrides; the method name and parameter
	/// types select the buffer layout. Any overload not overridden throws NotSupportedException,
	/// except the constant-colour SplitCommand, whose empty body returns without touching the
	/// buffer.
	/// </summary>
	internal class DirectoryAttribute {
		public DirectoryAttribute() {
		}
		internal virtual void RemovePane(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset) {
			throw new NotSupportedException();
		}
		internal virtual void RemovePane(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
			throw new NotSupportedException();
		}
		internal virtual void RemovePane(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset) {
			throw new NotSupportedException();
		}
		internal virtual void RemovePane(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
			throw new NotSupportedException();
		}
		internal virtual void CloneOptions(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset) {
			throw new NotSupportedException();
		}
		internal virtual void CloneOptions(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
			throw new NotSupportedException();
		}
		internal virtual void CloneDialog(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset) {
			throw new NotSupportedException();
		}
		internal virtual void CloneDialog(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
			throw new NotSupportedException();
		}
		internal virtual void SplitCommand(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset) {
			throw new NotSupportedException();
		}
		internal virtual void SplitCommand(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
		}
	}
}
