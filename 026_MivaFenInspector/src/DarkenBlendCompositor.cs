/*
 * Blends a run of pixels from a source buffer, or from one packed color, into a destination buffer
 * in place, under a per-pixel byte mask. Every overload follows the same path. It skips pixels
 * whose mask byte does not exceed a threshold and unpacks the source channels. It scales them when
 * the mask is below a second threshold, then skips again unless a chosen weight channel passes a
 * threshold. Otherwise it reads the destination, combines the two with Math.Min of cross-weighted
 * products plus complement terms, and writes back. Every shift, mask, stride, offset and threshold
 * comes from a PaneManagerContextEditor.SaveLine call, and the class keeps no state of its own
 * between calls.
 */
#pragma warning disable 1591

using System;

namespace MivaFen.Inspector {
	/// <summary>
	/// Overrides the BlendCompositor entry points with a single blend rule; the caller picks an
	/// overload by buffer type (packed ints, interleaved bytes, three-channel bytes or gray bytes),
	/// and each writes into dst and returns nothing.
	/// </summary>
	internal class DarkenBlendCompositor : BlendCompositor {
		/// <summary>
		/// Nothing to set up: the class declares no fields, so one instance can serve any number of
		/// calls in any order.
		/// </summary>
		public DarkenBlendCompositor() {
		}

		/// <summary>
		/// Per-pixel source over a packed-int destination. Both int arrays and the mask must hold
		/// at least count entries past their offsets, or the indexing throws.
		/// </summary>
		internal override void BlendRgba(int[] dst, int dstOffset, int count, int[] src,
			int srcOffset, byte[] mask, int maskOffset) {
			// Start and step both come from SaveLine, and the step call is evaluated again on
			// every pass; the loop runs only while _i < count, so a count of zero or less leaves
			// dst unchanged.
			for (int _i = PaneManagerContextEditor.SaveLine(58286); _i < count; _i += PaneManagerContextEditor.SaveLine(58442))
				if (mask[maskOffset + _i] > PaneManagerContextEditor.SaveLine(58290)) {
					// Unpacks the source int into four byte channels by shift-and-mask, and the
					// (byte) cast keeps only the low eight bits; pixels whose mask failed the
					// first test were already skipped, so neither src nor dst is read for them.
					byte _b = (byte)((src[srcOffset + _i] >> PaneManagerContextEditor.SaveLine(58294)) & PaneManagerContextEditor.SaveLine(58298));
					byte _g = (byte)((src[srcOffset + _i] >> PaneManagerContextEditor.SaveLine(58302)) & PaneManagerContextEditor.SaveLine(58306));
					byte _r = (byte)((src[srcOffset + _i] >> PaneManagerContextEditor.SaveLine(58310)) & PaneManagerContextEditor.SaveLine(58314));
					byte _a = (byte)(src[srcOffset + _i] & PaneManagerContextEditor.SaveLine(58318));
					// A partial mask scales all four source channels, including the weight _b,
					// with rounding: with channel c and mask m each becomes (c * m + k) >> s, k
					// and s being the two SaveLine values on that line; a mask at or above this
					// threshold leaves the source unscaled.
					if (mask[maskOffset + _i] < PaneManagerContextEditor.SaveLine(58322)) {
						_g = (byte)((_g * mask[maskOffset + _i] + PaneManagerContextEditor.SaveLine(58326)) >> PaneManagerContextEditor.SaveLine(58330));
						_r = (byte)((_r * mask[maskOffset + _i] + PaneManagerContextEditor.SaveLine(58334)) >> PaneManagerContextEditor.SaveLine(58338));
						_a = (byte)((_a * mask[maskOffset + _i] + PaneManagerContextEditor.SaveLine(58342)) >> PaneManagerContextEditor.SaveLine(58346));
						_b = (byte)((_b * mask[maskOffset + _i] + PaneManagerContextEditor.SaveLine(58350)) >> PaneManagerContextEditor.SaveLine(58354));
					}
					// _b is the source weight in this overload: if it did not pass the threshold
					// after scaling, the destination int is left exactly as it was.
					if (_b > PaneManagerContextEditor.SaveLine(58358)) {
						// Destination channels are unpacked with the same shift-and-mask layout as
						// the source, so the packed value written at the end keeps that layout.
						byte _B = (byte)((dst[dstOffset + _i] >> PaneManagerContextEditor.SaveLine(58362)) & PaneManagerContextEditor.SaveLine(58366));
						byte _G = (byte)((dst[dstOffset + _i] >> PaneManagerContextEditor.SaveLine(58370)) & PaneManagerContextEditor.SaveLine(58374));
						byte _R = (byte)((dst[dstOffset + _i] >> PaneManagerContextEditor.SaveLine(58378)) & PaneManagerContextEditor.SaveLine(58382));
						byte _A = (byte)(dst[dstOffset + _i] & PaneManagerContextEditor.SaveLine(58386));
						// _ and __ are complements: a SaveLine value minus the destination weight
						// _B, and minus the source weight _b; they weight the parts of each pixel
						// that the other side does not cover.
						byte _ = (byte)(PaneManagerContextEditor.SaveLine(58390) - _B);
						byte __ = (byte)(PaneManagerContextEditor.SaveLine(58394) - _b);
						// Each color channel becomes Math.Min(src * dstWeight, dst * srcWeight),
						// which keeps the smaller cross-weighted product, plus source times the
						// destination complement plus destination times the source complement;
						// adding the rounding value and shifting right brings the int sum back
						// toward byte range before the cast. With source s, destination d and
						// weights w and W, that is (min(s*W, d*w) + s*(K-W) + d*(K-w) + k) >> n.
						_G = (byte)((Math.Min(_g * _B, _G * _b) + _g * _ + _G * __ + PaneManagerContextEditor.SaveLine(58398)) >> PaneManagerContextEditor.SaveLine(58402));
						_R = (byte)((Math.Min(_r * _B, _R * _b) + _r * _ + _R * __ + PaneManagerContextEditor.SaveLine(58406)) >> PaneManagerContextEditor.SaveLine(58410));
						_A = (byte)((Math.Min(_a * _B, _A * _b) + _a * _ + _A * __ + PaneManagerContextEditor.SaveLine(58414)) >> PaneManagerContextEditor.SaveLine(58418));
						// The weight channel takes the a + b - a*b form instead: both weights
						// added, minus their rounded, shifted product. It is assigned last because
						// the three lines above still read the old _B.
						_B = (byte)(_b + _B - ((_b * _B + PaneManagerContextEditor.SaveLine(58422)) >> PaneManagerContextEditor.SaveLine(58426)));

						// Repacks by shifting each byte left by a SaveLine amount and adding the
						// results, overwriting the destination int in place.
						dst[dstOffset + _i] = (int)((_B << PaneManagerContextEditor.SaveLine(58430)) + (_G << PaneManagerContextEditor.SaveLine(58434)) + (_R << PaneManagerContextEditor.SaveLine(58438)) + _A);
					}
				}
		}

		/// <summary>
		/// Same rule as the packed-int overload above, but the source is one packed color shared by
		/// every pixel, so a pixel's result depends only on its own mask byte and its own
		/// destination value.
		/// </summary>
		internal override void BlendRgba(int[] dst, int dstOffset, int count, int color,
			byte[] mask, int maskOffset) {
			// Only dst and mask are indexed here, so only they need count entries past their
			// offsets; color is a plain value with nothing to overrun.
			for (int _i = PaneManagerContextEditor.SaveLine(58446); _i < count; _i += PaneManagerContextEditor.SaveLine(58602))
				if (mask[maskOffset + _i] > PaneManagerContextEditor.SaveLine(58450)) {
					// The color is unpacked inside the loop rather than once before it, because
					// the mask step below overwrites these variables and each pixel needs a fresh,
					// unscaled copy.
					byte _b = (byte)((color >> PaneManagerContextEditor.SaveLine(58454)) & PaneManagerContextEditor.SaveLine(58458));
					byte _g = (byte)((color >> PaneManagerContextEditor.SaveLine(58462)) & PaneManagerContextEditor.SaveLine(58466));
					byte _r = (byte)((color >> PaneManagerContextEditor.SaveLine(58470)) & PaneManagerContextEditor.SaveLine(58474));
					byte _a = (byte)(color & PaneManagerContextEditor.SaveLine(58478));
					if (mask[maskOffset + _i] < PaneManagerContextEditor.SaveLine(58482)) {
						_g = (byte)((_g * mask[maskOffset + _i] + PaneManagerContextEditor.SaveLine(58486)) >> PaneManagerContextEditor.SaveLine(58490));
						_r = (byte)((_r * mask[maskOffset + _i] + PaneManagerContextEditor.SaveLine(58494)) >> PaneManagerContextEditor.SaveLine(58498));
						_a = (byte)((_a * mask[maskOffset + _i] + PaneManagerContextEditor.SaveLine(58502)) >> PaneManagerContextEditor.SaveLine(58506));
						_b = (byte)((_b * mask[maskOffset + _i] + PaneManagerContextEditor.SaveLine(58510)) >> PaneManagerContextEditor.SaveLine(58514));
					}
					// As in the packed-int overload, the scaled _b decides whether the destination
					// pixel is touched at all.
					if (_b > PaneManagerContextEditor.SaveLine(58518)) {
						byte _B = (byte)((dst[dstOffset + _i] >> PaneManagerContextEditor.SaveLine(58522)) & PaneManagerContextEditor.SaveLine(58526));
						byte _G = (byte)((dst[dstOffset + _i] >> PaneManagerContextEditor.SaveLine(58530)) & PaneManagerContextEditor.SaveLine(58534));
						byte _R = (byte)((dst[dstOffset + _i] >> PaneManagerContextEditor.SaveLine(58538)) & PaneManagerContextEditor.SaveLine(58542));
						byte _A = (byte)(dst[dstOffset + _i] & PaneManagerContextEditor.SaveLine(58546));
						byte _ = (byte)(PaneManagerContextEditor.SaveLine(58550) - _B);
						byte __ = (byte)(PaneManagerContextEditor.SaveLine(58554) - _b);
						// Same combine as the first overload: smaller cross-weighted product plus
						// the two complement-weighted terms, rounded and shifted.
						_G = (byte)((Math.Min(_g * _B, _G * _b) + _g * _ + _G * __ + PaneManagerContextEditor.SaveLine(58558)) >> PaneManagerContextEditor.SaveLine(58562));
						_R = (byte)((Math.Min(_r * _B, _R * _b) + _r * _ + _R * __ + PaneManagerContextEditor.SaveLine(58566)) >> PaneManagerContextEditor.SaveLine(58570));
						_A = (byte)((Math.Min(_a * _B, _A * _b) + _a * _ + _A * __ + PaneManagerContextEditor.SaveLine(58574)) >> PaneManagerContextEditor.SaveLine(58578));
						// Assigned after the color channels, which still need the unmodified
						// destination weight _B.
						_B = (byte)(_b + _B - ((_b * _B + PaneManagerContextEditor.SaveLine(58582)) >> PaneManagerContextEditor.SaveLine(58586)));

						dst[dstOffset + _i] = (int)((_B << PaneManagerContextEditor.SaveLine(58590)) + (_G << PaneManagerContextEditor.SaveLine(58594)) + (_R << PaneManagerContextEditor.SaveLine(58598)) + _A);
					}
				}
		}

		/// <summary>
		/// Interleaved byte layout: pixel _i starts at offset + stride * _i in src and dst, with
		/// stride and channel offsets from SaveLine, while the mask is still one byte per pixel at
		/// maskOffset + _i; src and dst must therefore hold count strides past their offsets.
		/// </summary>
		internal override void BlendRgba(byte[] dst, int dstOffset, int count, byte[] src,
			int srcOffset, byte[] mask, int maskOffset) {
			for (int _i = PaneManagerContextEditor.SaveLine(58606); _i < count; _i += PaneManagerContextEditor.SaveLine(58778))
				if (mask[maskOffset + _i] > PaneManagerContextEditor.SaveLine(58610)) {
					// Channel bytes are read straight from the array, so no shift or mask is
					// needed.
					byte _b = src[srcOffset + PaneManagerContextEditor.SaveLine(58614) * _i];
					byte _g = src[srcOffset + PaneManagerContextEditor.SaveLine(58618) * _i + PaneManagerContextEditor.SaveLine(58622)];
					byte _r = src[srcOffset + PaneManagerContextEditor.SaveLine(58626) * _i + PaneManagerContextEditor.SaveLine(58630)];
					byte _a = src[srcOffset + PaneManagerContextEditor.SaveLine(58634) * _i + PaneManagerContextEditor.SaveLine(58638)];
					// All four channels are scaled by a partial mask, and the weight tested next
					// is _a, the last byte read, unlike the packed-int overloads, which test _b.
					if (mask[maskOffset + _i] < PaneManagerContextEditor.SaveLine(58642)) {
						_b = (byte)((_b * mask[maskOffset + _i] + PaneManagerContextEditor.SaveLine(58646)) >> PaneManagerContextEditor.SaveLine(58650));
						_g = (byte)((_g * mask[maskOffset + _i] + PaneManagerContextEditor.SaveLine(58654)) >> PaneManagerContextEditor.SaveLine(58658));
						_r = (byte)((_r * mask[maskOffset + _i] + PaneManagerContextEditor.SaveLine(58662)) >> PaneManagerContextEditor.SaveLine(58666));
						_a = (byte)((_a * mask[maskOffset + _i] + PaneManagerContextEditor.SaveLine(58670)) >> PaneManagerContextEditor.SaveLine(58674));
					}
					// If the scaled _a does not pass the threshold, all bytes of this destination
					// pixel stay untouched.
					if (_a > PaneManagerContextEditor.SaveLine(58678)) {
						byte _B = dst[dstOffset + PaneManagerContextEditor.SaveLine(58682) * _i];
						byte _G = dst[dstOffset + PaneManagerContextEditor.SaveLine(58686) * _i + PaneManagerContextEditor.SaveLine(58690)];
						byte _R = dst[dstOffset + PaneManagerContextEditor.SaveLine(58694) * _i + PaneManagerContextEditor.SaveLine(58698)];
						byte _A = dst[dstOffset + PaneManagerContextEditor.SaveLine(58702) * _i + PaneManagerContextEditor.SaveLine(58706)];
						// Complements of the destination weight _A and the source weight _a, used
						// as the non-overlap factors in the three color formulas below.
						byte _ = (byte)(PaneManagerContextEditor.SaveLine(58710) - _A);
						byte __ = (byte)(PaneManagerContextEditor.SaveLine(58714) - _a);
						_B = (byte)((Math.Min(_b * _A, _B * _a) + _b * _ + _B * __ + PaneManagerContextEditor.SaveLine(58718)) >> PaneManagerContextEditor.SaveLine(58722));
						_G = (byte)((Math.Min(_g * _A, _G * _a) + _g * _ + _G * __ + PaneManagerContextEditor.SaveLine(58726)) >> PaneManagerContextEditor.SaveLine(58730));
						_R = (byte)((Math.Min(_r * _A, _R * _a) + _r * _ + _R * __ + PaneManagerContextEditor.SaveLine(58734)) >> PaneManagerContextEditor.SaveLine(58738));
						// _A is updated only after _B, _G and _R, because their formulas read the
						// old destination weight.
						_A = (byte)(_a + _A - ((_a * _A + PaneManagerContextEditor.SaveLine(58742)) >> PaneManagerContextEditor.SaveLine(58746)));

						// Writes each byte back to the position it was read from, in place.
						dst[dstOffset + PaneManagerContextEditor.SaveLine(58750) * _i] = _B;
						dst[dstOffset + PaneManagerContextEditor.SaveLine(58754) * _i + PaneManagerContextEditor.SaveLine(58758)] = _G;
						dst[dstOffset + PaneManagerContextEditor.SaveLine(58762) * _i + PaneManagerContextEditor.SaveLine(58766)] = _R;
						dst[dstOffset + PaneManagerContextEditor.SaveLine(58770) * _i + PaneManagerContextEditor.SaveLine(58774)] = _A;
					}
				}
		}

		/// <summary>
		/// Constant-color variant for interleaved bytes: the packed color is unpacked for each
		/// pixel, scaled by a partial mask, and blended into dst at stride * _i, with _b gating
		/// whether the pixel is written.
		/// </summary>
		internal override void BlendRgba(byte[] dst, int dstOffset, int count, int color,
			byte[] mask, int maskOffset) {
			for (int _i = PaneManagerContextEditor.SaveLine(58782); _i < count; _i += PaneManagerContextEditor.SaveLine(58954))
				if (mask[maskOffset + _i] > PaneManagerContextEditor.SaveLine(58786)) {
					byte _b = (byte)((color >> PaneManagerContextEditor.SaveLine(58790)) & PaneManagerContextEditor.SaveLine(58794));
					byte _g = (byte)((color >> PaneManagerContextEditor.SaveLine(58798)) & PaneManagerContextEditor.SaveLine(58802));
					byte _r = (byte)((color >> PaneManagerContextEditor.SaveLine(58806)) & PaneManagerContextEditor.SaveLine(58810));
					byte _a = (byte)(color & PaneManagerContextEditor.SaveLine(58814));
					if (mask[maskOffset + _i] < PaneManagerContextEditor.SaveLine(58818)) {
						_g = (byte)((_g * mask[maskOffset + _i] + PaneManagerContextEditor.SaveLine(58822)) >> PaneManagerContextEditor.SaveLine(58826));
						_r = (byte)((_r * mask[maskOffset + _i] + PaneManagerContextEditor.SaveLine(58830)) >> PaneManagerContextEditor.SaveLine(58834));
						_a = (byte)((_a * mask[maskOffset + _i] + PaneManagerContextEditor.SaveLine(58838)) >> PaneManagerContextEditor.SaveLine(58842));
						_b = (byte)((_b * mask[maskOffset + _i] + PaneManagerContextEditor.SaveLine(58846)) >> PaneManagerContextEditor.SaveLine(58850));
					}
					if (_b > PaneManagerContextEditor.SaveLine(58854)) {
						byte _B = dst[dstOffset + PaneManagerContextEditor.SaveLine(58858) * _i];
						byte _G = dst[dstOffset + PaneManagerContextEditor.SaveLine(58862) * _i + PaneManagerContextEditor.SaveLine(58866)];
						byte _R = dst[dstOffset + PaneManagerContextEditor.SaveLine(58870) * _i + PaneManagerContextEditor.SaveLine(58874)];
						byte _A = dst[dstOffset + PaneManagerContextEditor.SaveLine(58878) * _i + PaneManagerContextEditor.SaveLine(58882)];
						byte _ = (byte)(PaneManagerContextEditor.SaveLine(58886) - _A);
						byte __ = (byte)(PaneManagerContextEditor.SaveLine(58890) - _b);
						_B = (byte)((Math.Min(_g * _A, _B * _b) + _g * _ + _B * __ + PaneManagerContextEditor.SaveLine(58894)) >> PaneManagerContextEditor.SaveLine(58898));
						_G = (byte)((Math.Min(_r * _A, _G * _b) + _r * _ + _G * __ + PaneManagerContextEditor.SaveLine(58902)) >> PaneManagerContextEditor.SaveLine(58906));
						_R = (byte)((Math.Min(_a * _A, _R * _b) + _a * _ + _R * __ + PaneManagerContextEditor.SaveLine(58910)) >> PaneManagerContextEditor.SaveLine(58914));
						_A = (byte)(_b + _A - ((_b * _A + PaneManagerContextEditor.SaveLine(58918)) >> PaneManagerContextEditor.SaveLine(58922)));

						dst[dstOffset + PaneManagerContextEditor.SaveLine(58926) * _i] = _B;
						dst[dstOffset + PaneManagerContextEditor.SaveLine(58930) * _i + PaneManagerContextEditor.SaveLine(58934)] = _G;
						dst[dstOffset + PaneManagerContextEditor.SaveLine(58938) * _i + PaneManagerContextEditor.SaveLine(58942)] = _R;
						dst[dstOffset + PaneManagerContextEditor.SaveLine(58946) * _i + PaneManagerContextEditor.SaveLine(58950)] = _A;
					}
				}
		}

		/// <summary>
		/// Three-channel destination: only three bytes per pixel are read and written, and the
		/// destination weight _A is a fixed SaveLine value rather than a stored byte. The source
		/// still supplies a fourth byte, _a, which is its weight.
		/// </summary>
		internal override void BlendRgb(byte[] dst, int dstOffset, int count, byte[] src,
			int srcOffset, byte[] mask, int maskOffset) {
			for (int _i = PaneManagerContextEditor.SaveLine(58958); _i < count; _i += PaneManagerContextEditor.SaveLine(59110))
				if (mask[maskOffset + _i] > PaneManagerContextEditor.SaveLine(58962)) {
					byte _b = src[srcOffset + PaneManagerContextEditor.SaveLine(58966) * _i];
					byte _g = src[srcOffset + PaneManagerContextEditor.SaveLine(58970) * _i + PaneManagerContextEditor.SaveLine(58974)];
					byte _r = src[srcOffset + PaneManagerContextEditor.SaveLine(58978) * _i + PaneManagerContextEditor.SaveLine(58982)];
					byte _a = src[srcOffset + PaneManagerContextEditor.SaveLine(58986) * _i + PaneManagerContextEditor.SaveLine(58990)];
					if (mask[maskOffset + _i] < PaneManagerContextEditor.SaveLine(58994)) {
						_b = (byte)((_b * mask[maskOffset + _i] + PaneManagerContextEditor.SaveLine(58998)) >> PaneManagerContextEditor.SaveLine(59002));
						_g = (byte)((_g * mask[maskOffset + _i] + PaneManagerContextEditor.SaveLine(59006)) >> PaneManagerContextEditor.SaveLine(59010));
						_r = (byte)((_r * mask[maskOffset + _i] + PaneManagerContextEditor.SaveLine(59014)) >> PaneManagerContextEditor.SaveLine(59018));
						_a = (byte)((_a * mask[maskOffset + _i] + PaneManagerContextEditor.SaveLine(59022)) >> PaneManagerContextEditor.SaveLine(59026));
					}
					// The scaled source weight _a gates the write; when it fails, the three
					// destination bytes keep their values.
					if (_a > PaneManagerContextEditor.SaveLine(59030)) {
						byte _B = dst[dstOffset + PaneManagerContextEditor.SaveLine(59034) * _i];
						byte _G = dst[dstOffset + PaneManagerContextEditor.SaveLine(59038) * _i + PaneManagerContextEditor.SaveLine(59042)];
						byte _R = dst[dstOffset + PaneManagerContextEditor.SaveLine(59046) * _i + PaneManagerContextEditor.SaveLine(59050)];
						// Because the destination weight is fixed, the complement _ below is the
						// same for every pixel.
						byte _A = (byte)PaneManagerContextEditor.SaveLine(59054);
						byte _ = (byte)(PaneManagerContextEditor.SaveLine(59058) - _A);
						byte __ = (byte)(PaneManagerContextEditor.SaveLine(59062) - _a);
						// Same Math.Min combine as the four-channel overloads, with the fixed _A
						// as the destination weight.
						_B = (byte)((Math.Min(_b * _A, _B * _a) + _b * _ + _B * __ + PaneManagerContextEditor.SaveLine(59066)) >> PaneManagerContextEditor.SaveLine(59070));
						_G = (byte)((Math.Min(_g * _A, _G * _a) + _g * _ + _G * __ + PaneManagerContextEditor.SaveLine(59074)) >> PaneManagerContextEditor.SaveLine(59078));
						_R = (byte)((Math.Min(_r * _A, _R * _a) + _r * _ + _R * __ + PaneManagerContextEditor.SaveLine(59082)) >> PaneManagerContextEditor.SaveLine(59086));

						// No weight byte is written back, because dst holds only three channels
						// per pixel.
						dst[dstOffset + PaneManagerContextEditor.SaveLine(59090) * _i] = _B;
						dst[dstOffset + PaneManagerContextEditor.SaveLine(59094) * _i + PaneManagerContextEditor.SaveLine(59098)] = _G;
						dst[dstOffset + PaneManagerContextEditor.SaveLine(59102) * _i + PaneManagerContextEditor.SaveLine(59106)] = _R;
					}
				}
		}

		/// <summary>
		/// Constant-color version of the three-channel blend: the packed color is unpacked for each
		/// pixel and scaled by a partial mask, the scaled _b gates the write, and the destination
		/// weight is again a fixed SaveLine value.
		/// </summary>
		internal override void BlendRgb(byte[] dst, int dstOffset, int count, int color,
			byte[] mask, int maskOffset) {
			for (int _i = PaneManagerContextEditor.SaveLine(59114); _i < count; _i += PaneManagerContextEditor.SaveLine(59266))
				if (mask[maskOffset + _i] > PaneManagerContextEditor.SaveLine(59118)) {
					byte _b = (byte)((color >> PaneManagerContextEditor.SaveLine(59122)) & PaneManagerContextEditor.SaveLine(59126));
					byte _g = (byte)((color >> PaneManagerContextEditor.SaveLine(59130)) & PaneManagerContextEditor.SaveLine(59134));
					byte _r = (byte)((color >> PaneManagerContextEditor.SaveLine(59138)) & PaneManagerContextEditor.SaveLine(59142));
					byte _a = (byte)(color & PaneManagerContextEditor.SaveLine(59146));
					if (mask[maskOffset + _i] < PaneManagerContextEditor.SaveLine(59150)) {
						_g = (byte)((_g * mask[maskOffset + _i] + PaneManagerContextEditor.SaveLine(59154)) >> PaneManagerContextEditor.SaveLine(59158));
						_r = (byte)((_r * mask[maskOffset + _i] + PaneManagerContextEditor.SaveLine(59162)) >> PaneManagerContextEditor.SaveLine(59166));
						_a = (byte)((_a * mask[maskOffset + _i] + PaneManagerContextEditor.SaveLine(59170)) >> PaneManagerContextEditor.SaveLine(59174));
						_b = (byte)((_b * mask[maskOffset + _i] + PaneManagerContextEditor.SaveLine(59178)) >> PaneManagerContextEditor.SaveLine(59182));
					}
					if (_b > PaneManagerContextEditor.SaveLine(59186)) {
						byte _B = dst[dstOffset + PaneManagerContextEditor.SaveLine(59190) * _i];
						byte _G = dst[dstOffset + PaneManagerContextEditor.SaveLine(59194) * _i + PaneManagerContextEditor.SaveLine(59198)];
						byte _R = dst[dstOffset + PaneManagerContextEditor.SaveLine(59202) * _i + PaneManagerContextEditor.SaveLine(59206)];
						byte _A = (byte)PaneManagerContextEditor.SaveLine(59210);
						byte _ = (byte)(PaneManagerContextEditor.SaveLine(59214) - _A);
						byte __ = (byte)(PaneManagerContextEditor.SaveLine(59218) - _b);
						_B = (byte)((Math.Min(_g * _A, _B * _b) + _g * _ + _B * __ + PaneManagerContextEditor.SaveLine(59222)) >> PaneManagerContextEditor.SaveLine(59226));
						_G = (byte)((Math.Min(_r * _A, _G * _b) + _r * _ + _G * __ + PaneManagerContextEditor.SaveLine(59230)) >> PaneManagerContextEditor.SaveLine(59234));
						_R = (byte)((Math.Min(_a * _A, _R * _b) + _a * _ + _R * __ + PaneManagerContextEditor.SaveLine(59238)) >> PaneManagerContextEditor.SaveLine(59242));

						dst[dstOffset + PaneManagerContextEditor.SaveLine(59246) * _i] = _B;
						dst[dstOffset + PaneManagerContextEditor.SaveLine(59250) * _i + PaneManagerContextEditor.SaveLine(59254)] = _G;
						dst[dstOffset + PaneManagerContextEditor.SaveLine(59258) * _i + PaneManagerContextEditor.SaveLine(59262)] = _R;
					}
				}
		}

		/// <summary>
		/// Gray blend: source pixels are a value byte b and a weight byte A at stride * i, while
		/// dst holds one byte per pixel at dstOffset + i with no stored weight; the destination
		/// weight a is a fixed SaveLine value read once before the loop.
		/// </summary>
		internal override void BlendGray(byte[] dst, int dstOffset, int count, byte[] src,
			int srcOffset, byte[] mask, int maskOffset) {
			byte a = (byte)PaneManagerContextEditor.SaveLine(59270);
			for (int i = PaneManagerContextEditor.SaveLine(59274); i < count; i += PaneManagerContextEditor.SaveLine(59326))
				if (mask[maskOffset + i] > PaneManagerContextEditor.SaveLine(59278)) {
					byte b = src[srcOffset + PaneManagerContextEditor.SaveLine(59282) * i];
					byte A = src[srcOffset + PaneManagerContextEditor.SaveLine(59286) * i + PaneManagerContextEditor.SaveLine(59290)];
					// Only the source weight A is scaled by a partial mask, not the value b, so a
					// partial mask changes the result only through the weight terms.
					if (mask[maskOffset + i] < PaneManagerContextEditor.SaveLine(59294))
						A = (byte)((A * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(59298)) >> PaneManagerContextEditor.SaveLine(59302));
					// When the scaled weight fails the threshold, the destination byte is left as
					// it was.
					if (A > PaneManagerContextEditor.SaveLine(59306)) {
						byte B = dst[dstOffset + i];
						// __ is the complement of the fixed destination weight and ___ the
						// complement of the source weight, giving (min(b*a, B*A) + b*__ + B*___ +
						// k) >> n for the new byte.
						byte __ = (byte)(PaneManagerContextEditor.SaveLine(59310) - a);
						byte ___ = (byte)(PaneManagerContextEditor.SaveLine(59314) - A);
						B = (byte)((Math.Min(b * a, B * A) + b * __ + B * ___ + PaneManagerContextEditor.SaveLine(59318)) >> PaneManagerContextEditor.SaveLine(59322));
						dst[dstOffset + i] = B;
					}
				}
		}

		/// <summary>
		/// Constant-gray variant: the packed color is split into bytes b and A, dst is one byte per
		/// pixel, and the destination weight a is fixed before the loop.
		/// </summary>
		internal override void BlendGray(byte[] dst, int dstOffset, int count, int color,
			byte[] mask, int maskOffset) {
			byte a = (byte)PaneManagerContextEditor.SaveLine(59330);
			for (int i = PaneManagerContextEditor.SaveLine(59334); i < count; i += PaneManagerContextEditor.SaveLine(59386))
				if (mask[maskOffset + i] > PaneManagerContextEditor.SaveLine(59338)) {
					byte b = (byte)((color >> PaneManagerContextEditor.SaveLine(59342)) & PaneManagerContextEditor.SaveLine(59346));
					byte A = (byte)(color & PaneManagerContextEditor.SaveLine(59350));
					// Here the mask scales b only, and the scaled b decides at the next test
					// whether the destination byte is written.
					if (mask[maskOffset + i] < PaneManagerContextEditor.SaveLine(59354))
						b = (byte)((b * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(59358)) >> PaneManagerContextEditor.SaveLine(59362));
					if (b > PaneManagerContextEditor.SaveLine(59366)) {
						byte B = dst[dstOffset + i];
						byte __ = (byte)(PaneManagerContextEditor.SaveLine(59370) - a);
						byte ___ = (byte)(PaneManagerContextEditor.SaveLine(59374) - b);
						B = (byte)((Math.Min(A * a, B * b) + A * __ + B * ___ + PaneManagerContextEditor.SaveLine(59378)) >> PaneManagerContextEditor.SaveLine(59382));
						dst[dstOffset + i] = B;
					}
				}
		}
	}
}
