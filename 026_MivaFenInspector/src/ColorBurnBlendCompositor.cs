/*
 * Blends a source onto a destination pixel buffer in place using a color-burn rule, for several
 * layouts: packed ints, interleaved four-, three-, one- and two-byte entries. Each layout has a
 * per-pixel source form and a single-colour form. Every overload loops i from a start value while
 * it is below count, reads one mask byte per i, and skips the entry when the mask is not above a
 * threshold. When the mask is below a second threshold it scales the source opacity by the mask,
 * and only then reads and rewrites the destination. The shared channel rule is as follows: where
 * s·Da + d·Sa does not exceed Sa·Da (in most overloads, also where s is zero), the result is
 * s·(1−Da) + d·(1−Sa); otherwise Sa·(s·Da + d·Sa − Sa·Da)/s is added to it. All shifts, masks,
 * thresholds, strides and biases come from PaneManagerContextEditor.SaveLine, and the class keeps
 * no state between calls.
 */
namespace MivaFen.Inspector {
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    
    
    /// <summary>
    /// Holds no fields, so one instance can serve any number of calls; each overload depends only
    /// on its arguments.
    /// </summary>
    internal class ColorBurnBlendCompositor : BlendCompositor {

        public ColorBurnBlendCompositor() {
        }

        /// <summary>
        /// Both images are packed ints, one per pixel. Source pixel i is
        /// src[srcOffset + i], destination pixel i is
        /// dst[dstOffset + i] and its mask byte is
        /// mask[maskOffset + i]. All three arrays must hold count entries
        /// past their offsets.
        /// </summary>
        internal override void BlendRgba(int[] dst, int dstOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset) {
		// Each value of i selects one packed pixel in src and in dst and one mask byte; the step
		// between values of i also comes from SaveLine.
		for (int i = PaneManagerContextEditor.SaveLine(55842); (i < count); i = (i + PaneManagerContextEditor.SaveLine(55974))) {
			// A mask byte at or below this threshold leaves dst[dstOffset + i] neither read nor
			// written, so masked-out pixels keep their exact previous value.
			if ((mask[(maskOffset + i)] > PaneManagerContextEditor.SaveLine(55846))) {
				// Channels are unpacked by shifting the packed int and masking off one field; the
				// byte cast keeps the low eight bits. b is taken without a shift.
				byte a = ((byte)(((src[(srcOffset + i)] >> PaneManagerContextEditor.SaveLine(55850)) 
							& PaneManagerContextEditor.SaveLine(55854))));
				byte r = ((byte)(((src[(srcOffset + i)] >> PaneManagerContextEditor.SaveLine(55858)) 
							& PaneManagerContextEditor.SaveLine(55862))));
				byte g = ((byte)(((src[(srcOffset + i)] >> PaneManagerContextEditor.SaveLine(55866)) 
							& PaneManagerContextEditor.SaveLine(55870))));
				byte b = ((byte)((src[(srcOffset + i)] & PaneManagerContextEditor.SaveLine(55874))));
				// Partial coverage: below the upper threshold the source alpha is multiplied by
				// the mask byte, biased and shifted back down, so a weaker mask yields a smaller
				// effective alpha. At or above it, a is used unchanged.
				if ((mask[(maskOffset + i)] < PaneManagerContextEditor.SaveLine(55878))) {
					a = ((byte)((((a * mask[(maskOffset + i)]) 
									+ PaneManagerContextEditor.SaveLine(55882)) 
								>> PaneManagerContextEditor.SaveLine(55886))));
				}
				// An effective alpha at or below this threshold contributes nothing, so the
				// destination unpack and the arithmetic are skipped for this pixel.
				if ((a > PaneManagerContextEditor.SaveLine(55890))) {
					byte an = ((byte)(((dst[(dstOffset + i)] >> PaneManagerContextEditor.SaveLine(55894)) 
								& PaneManagerContextEditor.SaveLine(55898))));
					byte rn = ((byte)(((dst[(dstOffset + i)] >> PaneManagerContextEditor.SaveLine(55902)) 
								& PaneManagerContextEditor.SaveLine(55906))));
					byte gn = ((byte)(((dst[(dstOffset + i)] >> PaneManagerContextEditor.SaveLine(55910)) 
								& PaneManagerContextEditor.SaveLine(55914))));
					byte bn = ((byte)((dst[(dstOffset + i)] & PaneManagerContextEditor.SaveLine(55918))));
					// aN and aO take the roles of 1 − Da and 1 − Sa in the rule: a fixed value
					// minus the destination alpha, and the same kind of value minus the effective
					// source alpha.
					byte aN = ((byte)((PaneManagerContextEditor.SaveLine(55922) - an)));
					byte aO = ((byte)((PaneManagerContextEditor.SaveLine(55926) - a)));
					// ra, ga and ba are d·Sa; rA, gA and bA are s·Da; and dA is Sa·Da. These
					// products are kept as ints because a product of two bytes does not fit in a
					// byte.
					int ra = (rn * a);
					int ga = (gn * a);
					int ba = (bn * a);
					int rA = (r * an);
					int gA = (g * an);
					int bA = (b * an);
					int dA = (a * an);
					// If r is zero or rA + ra ≤ dA, only the cross terms r·aN + rn·aO remain.
					// Otherwise a·(rA + ra − dA)/r is added together with a bias, and the sum is
					// shifted down and cast to a byte. The r == 0 test short-circuits, so the
					// division never sees a zero divisor. For example, with an = 0 and rn = 0, rA,
					// ra and dA are all 0, so the first branch yields r·aN shifted down.
					rn = ((byte)((((r == 0 || (rA + ra) 
											<= dA) 
										? ((r * aN) + (rn * aO)) 
										: (((a * ((rA + ra) - dA)) / r)
											+ (((r * aN) + (rn * aO)) + PaneManagerContextEditor.SaveLine(55930)))) 
									>> PaneManagerContextEditor.SaveLine(55934))));
					// Each channel reads only its own destination byte, so the three colour
					// updates could run in any order; only alpha has to come after them.
					gn = ((byte)((((g == 0 || (gA + ga) 
											<= dA) 
										? ((g * aN) + (gn * aO)) 
										: (((a * ((gA + ga) - dA)) / g)
											+ (((g * aN) + (gn * aO)) + PaneManagerContextEditor.SaveLine(55938)))) 
									>> PaneManagerContextEditor.SaveLine(55942))));
					bn = ((byte)((((b == 0 || (bA + ba) 
											<= dA) 
										? ((b * aN) + (bn * aO)) 
										: (((a * ((bA + ba) - dA)) / b)
											+ (((b * aN) + (bn * aO)) + PaneManagerContextEditor.SaveLine(55946)))) 
									>> PaneManagerContextEditor.SaveLine(55950))));
					// Alpha is merged last because aN, rA, gA, bA and dA were all built from the
					// old an. The new value is a + an minus the biased, shifted product a·an.
					an = ((byte)((a + (an 
									- (((a * an) + PaneManagerContextEditor.SaveLine(55954)) 
										>> PaneManagerContextEditor.SaveLine(55958))))));
					// Each new byte is shifted back into its field and the fields are summed, so
					// the whole pixel, alpha included, is replaced.
					dst[(dstOffset + i)] = ((((an 
									<< PaneManagerContextEditor.SaveLine(55962)) 
									+ (rn 
									<< PaneManagerContextEditor.SaveLine(55966))) 
									+ (gn 
									<< PaneManagerContextEditor.SaveLine(55970))) 
									+ bn);
				}
			}
		}
    }
    
    /// <summary>
    /// Single-colour form: color is one packed colour used for every pixel, and only the
    /// mask varies. Its colour channels are unpacked once, outside the loop.
    /// </summary>
    internal override void BlendRgba(int[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset) {
		// The colour channels do not depend on i, so they are unpacked once before the loop.
		byte r = ((byte)(((color 
						>> PaneManagerContextEditor.SaveLine(55978)) 
					& PaneManagerContextEditor.SaveLine(55982))));
		byte g = ((byte)(((color 
						>> PaneManagerContextEditor.SaveLine(55986)) 
					& PaneManagerContextEditor.SaveLine(55990))));
		byte b = ((byte)((color 
					& PaneManagerContextEditor.SaveLine(55994))));
		for (int i = PaneManagerContextEditor.SaveLine(55998); (i < count); i = (i + PaneManagerContextEditor.SaveLine(56110))) {
			if ((mask[(maskOffset + i)] > PaneManagerContextEditor.SaveLine(56002))) {
				// Alpha is re-extracted on every pass because the mask scaling below overwrites a
				// for the current pixel; reusing the scaled value would compound masks across
				// pixels.
				byte a = ((byte)(((color 
								>> PaneManagerContextEditor.SaveLine(56006)) 
							& PaneManagerContextEditor.SaveLine(56010))));
				if ((mask[(maskOffset + i)] < PaneManagerContextEditor.SaveLine(56014))) {
					a = ((byte)((((a * mask[(maskOffset + i)]) 
									+ PaneManagerContextEditor.SaveLine(56018)) 
								>> PaneManagerContextEditor.SaveLine(56022))));
				}
				// From here on, the arithmetic matches the per-pixel packed overload, with the
				// fixed colour standing in for src.
				if ((a > PaneManagerContextEditor.SaveLine(56026))) {
					byte an = ((byte)(((dst[(dstOffset + i)] >> PaneManagerContextEditor.SaveLine(56030)) 
								& PaneManagerContextEditor.SaveLine(56034))));
					byte rn = ((byte)(((dst[(dstOffset + i)] >> PaneManagerContextEditor.SaveLine(56038)) 
								& PaneManagerContextEditor.SaveLine(56042))));
					byte gn = ((byte)(((dst[(dstOffset + i)] >> PaneManagerContextEditor.SaveLine(56046)) 
								& PaneManagerContextEditor.SaveLine(56050))));
					byte bn = ((byte)((dst[(dstOffset + i)] & PaneManagerContextEditor.SaveLine(56054))));
					byte aN = ((byte)((PaneManagerContextEditor.SaveLine(56058) - an)));
					byte aO = ((byte)((PaneManagerContextEditor.SaveLine(56062) - a)));
					int ra = (rn * a);
					int ga = (gn * a);
					int ba = (bn * a);
					int rA = (r * an);
					int gA = (g * an);
					int bA = (b * an);
					int dA = (a * an);
					rn = ((byte)((((r == 0 || (rA + ra) 
											<= dA) 
										? ((r * aN) + (rn * aO)) 
										: (((a * ((rA + ra) - dA)) / r)
											+ (((r * aN) + (rn * aO)) + PaneManagerContextEditor.SaveLine(56066)))) 
									>> PaneManagerContextEditor.SaveLine(56070))));
					gn = ((byte)((((g == 0 || (gA + ga) 
											<= dA) 
										? ((g * aN) + (gn * aO)) 
										: (((a * ((gA + ga) - dA)) / g)
											+ (((g * aN) + (gn * aO)) + PaneManagerContextEditor.SaveLine(56074)))) 
									>> PaneManagerContextEditor.SaveLine(56078))));
					bn = ((byte)((((b == 0 || (bA + ba) 
											<= dA) 
										? ((b * aN) + (bn * aO)) 
										: (((a * ((bA + ba) - dA)) / b)
											+ (((b * aN) + (bn * aO)) + PaneManagerContextEditor.SaveLine(56082)))) 
									>> PaneManagerContextEditor.SaveLine(56086))));
					an = ((byte)((a + (an 
									- (((a * an) + PaneManagerContextEditor.SaveLine(56090)) 
										>> PaneManagerContextEditor.SaveLine(56094))))));
					dst[(dstOffset + i)] = ((((an 
									<< PaneManagerContextEditor.SaveLine(56098)) 
									+ (rn 
									<< PaneManagerContextEditor.SaveLine(56102))) 
									+ (gn 
									<< PaneManagerContextEditor.SaveLine(56106))) 
									+ bn);
				}
			}
		}
    }
    
    internal override void BlendRgba(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset) {
		// Each i addresses a group of bytes at srcOffset + stride·i and at dstOffset + stride·i,
		// while the mask is still indexed by maskOffset + i, giving one mask byte per group.
		for (int i = PaneManagerContextEditor.SaveLine(56114); (i < count); i = (i + PaneManagerContextEditor.SaveLine(56262))) {
			if ((mask[(maskOffset + i)] > PaneManagerContextEditor.SaveLine(56118))) {
				// The four source bytes are named a, r, g and b in memory order. The last one, b,
				// acts as opacity: it is scaled by the mask, gates the update, and enters aO and
				// every product.
				byte a = src[(srcOffset + (PaneManagerContextEditor.SaveLine(56122) 
							* i))];
				byte r = src[((srcOffset + (PaneManagerContextEditor.SaveLine(56126) * i)) 
						+ PaneManagerContextEditor.SaveLine(56130))];
				byte g = src[((srcOffset + (PaneManagerContextEditor.SaveLine(56134) * i)) 
						+ PaneManagerContextEditor.SaveLine(56138))];
				byte b = src[((srcOffset + (PaneManagerContextEditor.SaveLine(56142) * i)) 
						+ PaneManagerContextEditor.SaveLine(56146))];
				if ((mask[(maskOffset + i)] < PaneManagerContextEditor.SaveLine(56150))) {
					b = ((byte)((((b * mask[(maskOffset + i)]) 
									+ PaneManagerContextEditor.SaveLine(56154)) 
								>> PaneManagerContextEditor.SaveLine(56158))));
				}
				if ((b > PaneManagerContextEditor.SaveLine(56162))) {
					// Destination bytes an, rn, gn and bn follow the same order, so bn is the
					// destination opacity used for aN and for the s·Da products.
					byte an = dst[(dstOffset + (PaneManagerContextEditor.SaveLine(56166) 
								* i))];
					byte rn = dst[((dstOffset + (PaneManagerContextEditor.SaveLine(56170) 
									* i)) 
								+ PaneManagerContextEditor.SaveLine(56174))];
					byte gn = dst[((dstOffset + (PaneManagerContextEditor.SaveLine(56178) 
									* i)) 
								+ PaneManagerContextEditor.SaveLine(56182))];
					byte bn = dst[((dstOffset + (PaneManagerContextEditor.SaveLine(56186) 
									* i)) 
								+ PaneManagerContextEditor.SaveLine(56190))];
					byte aN = ((byte)((PaneManagerContextEditor.SaveLine(56194) - bn)));
					byte aO = ((byte)((PaneManagerContextEditor.SaveLine(56198) - b)));
					int ra = (an * b);
					int ga = (rn * b);
					int ba = (gn * b);
					int rA = (a * bn);
					int gA = (r * bn);
					int bA = (g * bn);
					int dA = (b * bn);
					// The source bytes a, r and g burn against an, rn and gn respectively. A zero
					// source byte takes the first branch, so the division by a, r or g never runs
					// with zero.
					an = ((byte)((((a == 0 || (rA + ra) 
											<= dA) 
										? ((a * aN) + (an * aO)) 
										: (((b * ((rA + ra) - dA)) / a)
											+ (((a * aN) + (an * aO)) + PaneManagerContextEditor.SaveLine(56202)))) 
									>> PaneManagerContextEditor.SaveLine(56206))));
					rn = ((byte)((((r == 0 || (gA + ga) 
											<= dA) 
										? ((r * aN) + (rn * aO)) 
										: (((b * ((gA + ga) - dA)) / r)
											+ (((r * aN) + (rn * aO)) + PaneManagerContextEditor.SaveLine(56210)))) 
									>> PaneManagerContextEditor.SaveLine(56214))));
					gn = ((byte)((((g == 0 || (bA + ba) 
											<= dA) 
										? ((g * aN) + (gn * aO)) 
										: (((b * ((bA + ba) - dA)) / g)
											+ (((g * aN) + (gn * aO)) + PaneManagerContextEditor.SaveLine(56218)))) 
									>> PaneManagerContextEditor.SaveLine(56222))));
					// Opacity is merged only after all three colour bytes have used the old bn: b
					// + bn minus their biased, shifted product.
					bn = ((byte)((b + (bn 
									- (((b * bn) + PaneManagerContextEditor.SaveLine(56226)) 
										>> PaneManagerContextEditor.SaveLine(56230))))));
					// All four bytes of the group are written back, including the merged opacity
					// in the last position.
					dst[(dstOffset + (PaneManagerContextEditor.SaveLine(56234) * i))] = an;
					dst[((dstOffset + (PaneManagerContextEditor.SaveLine(56238) * i)) 
								+ PaneManagerContextEditor.SaveLine(56242))] = rn;
					dst[((dstOffset + (PaneManagerContextEditor.SaveLine(56246) * i)) 
								+ PaneManagerContextEditor.SaveLine(56250))] = gn;
					dst[((dstOffset + (PaneManagerContextEditor.SaveLine(56254) * i)) 
								+ PaneManagerContextEditor.SaveLine(56258))] = bn;
				}
			}
		}
    }
    
    internal override void BlendRgba(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset) {
		// Only the colour fields are unpacked once; the opacity is read per pixel below because
		// the mask scaling overwrites it.
		byte r = ((byte)(((color 
						>> PaneManagerContextEditor.SaveLine(56266)) 
					& PaneManagerContextEditor.SaveLine(56270))));
		byte g = ((byte)(((color 
						>> PaneManagerContextEditor.SaveLine(56274)) 
					& PaneManagerContextEditor.SaveLine(56278))));
		byte b = ((byte)((color 
					& PaneManagerContextEditor.SaveLine(56282))));
		for (int i = PaneManagerContextEditor.SaveLine(56286); (i < count); i = (i + PaneManagerContextEditor.SaveLine(56414))) {
			if ((mask[(maskOffset + i)] > PaneManagerContextEditor.SaveLine(56290))) {
				byte a = ((byte)(((color 
								>> PaneManagerContextEditor.SaveLine(56294)) 
							& PaneManagerContextEditor.SaveLine(56298))));
				if ((mask[(maskOffset + i)] < PaneManagerContextEditor.SaveLine(56302))) {
					a = ((byte)((((a * mask[(maskOffset + i)]) 
									+ PaneManagerContextEditor.SaveLine(56306)) 
								>> PaneManagerContextEditor.SaveLine(56310))));
				}
				// An effective alpha at or below this threshold leaves the destination group
				// untouched.
				if ((a > PaneManagerContextEditor.SaveLine(56314))) {
					byte an = dst[(dstOffset + (PaneManagerContextEditor.SaveLine(56318) 
								* i))];
					byte rn = dst[((dstOffset + (PaneManagerContextEditor.SaveLine(56322) 
									* i)) 
								+ PaneManagerContextEditor.SaveLine(56326))];
					byte gn = dst[((dstOffset + (PaneManagerContextEditor.SaveLine(56330) 
									* i)) 
								+ PaneManagerContextEditor.SaveLine(56334))];
					byte bn = dst[((dstOffset + (PaneManagerContextEditor.SaveLine(56338) 
									* i)) 
								+ PaneManagerContextEditor.SaveLine(56342))];
					// The destination opacity is the fourth byte, bn, so aN comes from it. The
					// colour channels r, g and b pair with the destination bytes an, rn and gn in
					// that order.
					byte aN = ((byte)((PaneManagerContextEditor.SaveLine(56346) - bn)));
					byte aO = ((byte)((PaneManagerContextEditor.SaveLine(56350) - a)));
					int ra = (an * a);
					int ga = (rn * a);
					int ba = (gn * a);
					int rA = (r * bn);
					int gA = (g * bn);
					int bA = (b * bn);
					int dA = (a * bn);
					an = ((byte)((((r == 0 || (rA + ra) 
											<= dA) 
										? ((r * aN) + (an * aO)) 
										: (((a * ((rA + ra) - dA)) / r)
											+ (((r * aN) + (an * aO)) + PaneManagerContextEditor.SaveLine(56354)))) 
									>> PaneManagerContextEditor.SaveLine(56358))));
					rn = ((byte)((((g == 0 || (gA + ga) 
											<= dA) 
										? ((g * aN) + (rn * aO)) 
										: (((a * ((gA + ga) - dA)) / g)
											+ (((g * aN) + (rn * aO)) + PaneManagerContextEditor.SaveLine(56362)))) 
									>> PaneManagerContextEditor.SaveLine(56366))));
					gn = ((byte)((((b == 0 || (bA + ba) 
											<= dA) 
										? ((b * aN) + (gn * aO)) 
										: (((a * ((bA + ba) - dA)) / b)
											+ (((b * aN) + (gn * aO)) + PaneManagerContextEditor.SaveLine(56370)))) 
									>> PaneManagerContextEditor.SaveLine(56374))));
					// Destination opacity is merged last, after the colour bytes have used the old
					// bn, as a + bn minus their biased, shifted product.
					bn = ((byte)((a + (bn 
									- (((a * bn) + PaneManagerContextEditor.SaveLine(56378)) 
										>> PaneManagerContextEditor.SaveLine(56382))))));
					dst[(dstOffset + (PaneManagerContextEditor.SaveLine(56386) * i))] = an;
					dst[((dstOffset + (PaneManagerContextEditor.SaveLine(56390) * i)) 
								+ PaneManagerContextEditor.SaveLine(56394))] = rn;
					dst[((dstOffset + (PaneManagerContextEditor.SaveLine(56398) * i)) 
								+ PaneManagerContextEditor.SaveLine(56402))] = gn;
					dst[((dstOffset + (PaneManagerContextEditor.SaveLine(56406) * i)) 
								+ PaneManagerContextEditor.SaveLine(56410))] = bn;
				}
			}
		}
    }
    
    internal override void BlendRgb(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset) {
		// r is a fixed value used in the destination-opacity role, because this layout is not read
		// for a per-pixel destination alpha; aN is derived from it for every pixel.
		byte r = ((byte)(PaneManagerContextEditor.SaveLine(56418)));
		for (int i = PaneManagerContextEditor.SaveLine(56422); (i < count); i = (i + PaneManagerContextEditor.SaveLine(56546))) {
			if ((mask[(maskOffset + i)] > PaneManagerContextEditor.SaveLine(56426))) {
				// Four source bytes are read per entry: a, g and b serve as colour and o as
				// opacity. The destination has three bytes per entry, an, rn and gn.
				byte a = src[(srcOffset + (PaneManagerContextEditor.SaveLine(56430) 
							* i))];
				byte g = src[((srcOffset + (PaneManagerContextEditor.SaveLine(56434) * i)) 
						+ PaneManagerContextEditor.SaveLine(56438))];
				byte b = src[((srcOffset + (PaneManagerContextEditor.SaveLine(56442) * i)) 
						+ PaneManagerContextEditor.SaveLine(56446))];
				byte o = src[((srcOffset + (PaneManagerContextEditor.SaveLine(56450) * i)) 
						+ PaneManagerContextEditor.SaveLine(56454))];
				// Only o is scaled by a partial mask; the colour bytes a, g and b keep their full
				// values.
				if ((mask[(maskOffset + i)] < PaneManagerContextEditor.SaveLine(56458))) {
					o = ((byte)((((o * mask[(maskOffset + i)]) 
									+ PaneManagerContextEditor.SaveLine(56462)) 
								>> PaneManagerContextEditor.SaveLine(56466))));
				}
				if ((o > PaneManagerContextEditor.SaveLine(56470))) {
					byte an = dst[(dstOffset + (PaneManagerContextEditor.SaveLine(56474) 
								* i))];
					byte rn = dst[((dstOffset + (PaneManagerContextEditor.SaveLine(56478) 
									* i)) 
								+ PaneManagerContextEditor.SaveLine(56482))];
					byte gn = dst[((dstOffset + (PaneManagerContextEditor.SaveLine(56486) 
									* i)) 
								+ PaneManagerContextEditor.SaveLine(56490))];
					// aN depends only on r, and aO on the mask-scaled o; ra, ga and ba are the
					// destination bytes times o, and dA is o·r.
					byte aN = ((byte)((PaneManagerContextEditor.SaveLine(56494) - r)));
					byte aO = ((byte)((PaneManagerContextEditor.SaveLine(56498) - o)));
					int ra = (an * o);
					int ga = (rn * o);
					int ba = (gn * o);
					int rA = (a * r);
					int gA = (g * r);
					int bA = (b * r);
					int dA = (o * r);
					// The burn rule uses r as destination opacity and o as source opacity, pairing
					// a with an, g with rn, and b with gn.
					an = ((byte)(((((rA + ra) 
											<= dA) 
										? ((a * aN) + (an * aO)) 
										: (((o * ((rA + ra) - dA)) / a)
											+ (((a * aN) + (an * aO)) + PaneManagerContextEditor.SaveLine(56502)))) 
									>> PaneManagerContextEditor.SaveLine(56506))));
					rn = ((byte)(((((gA + ga) 
											<= dA) 
										? ((g * aN) + (rn * aO)) 
										: (((o * ((gA + ga) - dA)) / g)
											+ (((g * aN) + (rn * aO)) + PaneManagerContextEditor.SaveLine(56510)))) 
									>> PaneManagerContextEditor.SaveLine(56514))));
					gn = ((byte)(((((bA + ba) 
											<= dA) 
										? ((b * aN) + (gn * aO)) 
										: (((o * ((bA + ba) - dA)) / b)
											+ (((b * aN) + (gn * aO)) + PaneManagerContextEditor.SaveLine(56518)))) 
									>> PaneManagerContextEditor.SaveLine(56522))));
					// No opacity is written back; only the three colour bytes of the entry change.
					dst[(dstOffset + (PaneManagerContextEditor.SaveLine(56526) * i))] = an;
					dst[((dstOffset + (PaneManagerContextEditor.SaveLine(56530) * i)) 
								+ PaneManagerContextEditor.SaveLine(56534))] = rn;
					dst[((dstOffset + (PaneManagerContextEditor.SaveLine(56538) * i)) 
								+ PaneManagerContextEditor.SaveLine(56542))] = gn;
				}
			}
		}
    }
    
    internal override void BlendRgb(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset) {
		// r again stands in for a destination opacity that this layout does not read.
		byte r = ((byte)(PaneManagerContextEditor.SaveLine(56550)));
		for (int i = PaneManagerContextEditor.SaveLine(56574); (i < count); i = (i + PaneManagerContextEditor.SaveLine(56702))) {
			if ((mask[(maskOffset + i)] > PaneManagerContextEditor.SaveLine(56578))) {
				// g, b, o and a are unpacked from color inside the loop, because a partial mask
				// overwrites all four of them on each pass.
				byte g = ((byte)(((color 
								>> PaneManagerContextEditor.SaveLine(56554)) 
							& PaneManagerContextEditor.SaveLine(56558))));
				byte b = ((byte)(((color 
								>> PaneManagerContextEditor.SaveLine(56562)) 
							& PaneManagerContextEditor.SaveLine(56566))));
				byte o = ((byte)((color 
							& PaneManagerContextEditor.SaveLine(56570))));
				byte a = ((byte)(((color 
								>> PaneManagerContextEditor.SaveLine(56582)) 
							& PaneManagerContextEditor.SaveLine(56586))));
				// With a partial mask, every one of g, b, o and a is scaled, so the colour terms
				// shrink along with the opacity a.
				if ((mask[(maskOffset + i)] < PaneManagerContextEditor.SaveLine(56590))) {
					g = ((byte)((((g * mask[(maskOffset + i)]) 
									+ PaneManagerContextEditor.SaveLine(56594)) 
								>> PaneManagerContextEditor.SaveLine(56598))));
					b = ((byte)((((b * mask[(maskOffset + i)]) 
									+ PaneManagerContextEditor.SaveLine(56602)) 
								>> PaneManagerContextEditor.SaveLine(56606))));
					o = ((byte)((((o * mask[(maskOffset + i)]) 
									+ PaneManagerContextEditor.SaveLine(56610)) 
								>> PaneManagerContextEditor.SaveLine(56614))));
					a = ((byte)((((a * mask[(maskOffset + i)]) 
									+ PaneManagerContextEditor.SaveLine(56618)) 
								>> PaneManagerContextEditor.SaveLine(56622))));
				}
				// a gates the update and plays the source-opacity role; g, b and o burn into an,
				// rn and gn respectively.
				if ((a > PaneManagerContextEditor.SaveLine(56626))) {
					byte an = dst[(dstOffset + (PaneManagerContextEditor.SaveLine(56630) 
								* i))];
					byte rn = dst[((dstOffset + (PaneManagerContextEditor.SaveLine(56634) 
									* i)) 
								+ PaneManagerContextEditor.SaveLine(56638))];
					byte gn = dst[((dstOffset + (PaneManagerContextEditor.SaveLine(56642) 
									* i)) 
								+ PaneManagerContextEditor.SaveLine(56646))];
					byte aN = ((byte)((PaneManagerContextEditor.SaveLine(56650) - r)));
					byte aO = ((byte)((PaneManagerContextEditor.SaveLine(56654) - a)));
					int ra = (an * a);
					int ga = (rn * a);
					int ba = (gn * a);
					int rA = (g * r);
					int gA = (b * r);
					int bA = (o * r);
					int dA = (a * r);
					an = ((byte)(((((rA + ra) 
											<= dA) 
										? ((g * aN) + (an * aO)) 
										: (((a * ((rA + ra) - dA)) / g)
											+ (((g * aN) + (an * aO)) + PaneManagerContextEditor.SaveLine(56658)))) 
									>> PaneManagerContextEditor.SaveLine(56662))));
					rn = ((byte)(((((gA + ga) 
											<= dA) 
										? ((b * aN) + (rn * aO)) 
										: (((a * ((gA + ga) - dA)) / b)
											+ (((b * aN) + (rn * aO)) + PaneManagerContextEditor.SaveLine(56666)))) 
									>> PaneManagerContextEditor.SaveLine(56670))));
					gn = ((byte)(((((bA + ba) 
											<= dA) 
										? ((o * aN) + (gn * aO)) 
										: (((a * ((bA + ba) - dA)) / o)
											+ (((o * aN) + (gn * aO)) + PaneManagerContextEditor.SaveLine(56674)))) 
									>> PaneManagerContextEditor.SaveLine(56678))));
					// Three destination bytes are written per entry, and nothing is written to the
					// stride positions beyond them.
					dst[(dstOffset + (PaneManagerContextEditor.SaveLine(56682) * i))] = an;
					dst[((dstOffset + (PaneManagerContextEditor.SaveLine(56686) * i)) 
								+ PaneManagerContextEditor.SaveLine(56690))] = rn;
					dst[((dstOffset + (PaneManagerContextEditor.SaveLine(56694) * i)) 
								+ PaneManagerContextEditor.SaveLine(56698))] = gn;
				}
			}
		}
    }
    
    internal override void BlendGray(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset) {
		// r is the fixed destination-opacity value for this single-byte destination layout.
		byte r = ((byte)(PaneManagerContextEditor.SaveLine(56706)));
		for (int i = PaneManagerContextEditor.SaveLine(56710); (i < count); i = (i + PaneManagerContextEditor.SaveLine(56762))) {
			if ((mask[(maskOffset + i)] > PaneManagerContextEditor.SaveLine(56714))) {
				// Each source entry has two bytes: a is the value and g is the opacity that the
				// mask scales.
				byte a = src[(srcOffset + (PaneManagerContextEditor.SaveLine(56718) 
							* i))];
				byte g = src[((srcOffset + (PaneManagerContextEditor.SaveLine(56722) * i)) 
						+ PaneManagerContextEditor.SaveLine(56726))];
				if ((mask[(maskOffset + i)] < PaneManagerContextEditor.SaveLine(56730))) {
					g = ((byte)((((g * mask[(maskOffset + i)]) 
									+ PaneManagerContextEditor.SaveLine(56734)) 
								>> PaneManagerContextEditor.SaveLine(56738))));
				}
				if ((g > PaneManagerContextEditor.SaveLine(56742))) {
					// The destination is one byte per i, at dstOffset + i with no stride, and it
					// is both read and overwritten here.
					byte bn = dst[(dstOffset + i)];
					byte oN = ((byte)((PaneManagerContextEditor.SaveLine(56746) - r)));
					byte xR = ((byte)((PaneManagerContextEditor.SaveLine(56750) - g)));
					int yA = (bn * g);
					int zA = (a * r);
					int AA = (g * r);
					// This is the single-channel form of the burn rule, with g as source opacity
					// and r as destination opacity; yA is d·Sa, zA is s·Da, and AA is Sa·Da.
					bn = ((byte)(((((zA + yA) 
											<= AA) 
										? ((a * oN) + (bn * xR)) 
										: (((g * ((zA + yA) - AA)) / a)
											+ (((a * oN) + (bn * xR)) + PaneManagerContextEditor.SaveLine(56754)))) 
									>> PaneManagerContextEditor.SaveLine(56758))));
					dst[(dstOffset + i)] = bn;
				}
			}
		}
    }
    
    internal override void BlendGray(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset) {
		byte r = ((byte)(PaneManagerContextEditor.SaveLine(56766)));
		// The colour value b does not depend on i, so it is taken once from the low field of
		// color.
		byte b = ((byte)((color 
					& PaneManagerContextEditor.SaveLine(56778))));
		for (int i = PaneManagerContextEditor.SaveLine(56782); (i < count); i = (i + PaneManagerContextEditor.SaveLine(56822))) {
			if ((mask[(maskOffset + i)] > PaneManagerContextEditor.SaveLine(56786))) {
				// The opacity g is re-extracted on each pass because the mask scaling below
				// overwrites it.
				byte g = ((byte)(((color 
								>> PaneManagerContextEditor.SaveLine(56770)) 
							& PaneManagerContextEditor.SaveLine(56774))));
				if ((mask[(maskOffset + i)] < PaneManagerContextEditor.SaveLine(56790))) {
					g = ((byte)((((g * mask[(maskOffset + i)]) 
									+ PaneManagerContextEditor.SaveLine(56794)) 
								>> PaneManagerContextEditor.SaveLine(56798))));
				}
				if ((g > PaneManagerContextEditor.SaveLine(56802))) {
					byte bn = dst[(dstOffset + i)];
					byte oN = ((byte)((PaneManagerContextEditor.SaveLine(56806) - r)));
					byte xR = ((byte)((PaneManagerContextEditor.SaveLine(56810) - g)));
					int yA = (bn * g);
					int zA = (b * r);
					int AA = (g * r);
					// The burn rule for one gray byte uses the fixed colour b, the mask-scaled
					// opacity g, and r as destination opacity; the result replaces dst[dstOffset +
					// i].
					bn = ((byte)(((((zA + yA) 
											<= AA) 
										? ((b * oN) + (bn * xR)) 
										: (((g * ((zA + yA) - AA)) / b)
											+ (((b * oN) + (bn * xR)) + PaneManagerContextEditor.SaveLine(56814)))) 
									>> PaneManagerContextEditor.SaveLine(56818))));
					dst[(dstOffset + i)] = bn;
				}
			}
		}
    }
    
    internal override void BlendGrayAlpha(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset) {
		// Both source and destination are two-byte entries, value then opacity, addressed by
		// stride·i.
		for (int i = PaneManagerContextEditor.SaveLine(56826); (i < count); i = (i + PaneManagerContextEditor.SaveLine(56910))) {
			if ((mask[(maskOffset + i)] > PaneManagerContextEditor.SaveLine(56830))) {
				byte a = src[(srcOffset + (PaneManagerContextEditor.SaveLine(56834) 
							* i))];
				byte g = src[((srcOffset + (PaneManagerContextEditor.SaveLine(56838) * i)) 
						+ PaneManagerContextEditor.SaveLine(56842))];
				if ((mask[(maskOffset + i)] < PaneManagerContextEditor.SaveLine(56846))) {
					g = ((byte)((((g * mask[(maskOffset + i)]) 
									+ PaneManagerContextEditor.SaveLine(56850)) 
								>> PaneManagerContextEditor.SaveLine(56854))));
				}
				if ((g > PaneManagerContextEditor.SaveLine(56858))) {
					byte bn = dst[(dstOffset + (PaneManagerContextEditor.SaveLine(56862) 
								* i))];
					// b here is the destination opacity byte, not a colour; it supplies oN and the
					// s·Da and Sa·Da products.
					byte b = dst[((dstOffset + (PaneManagerContextEditor.SaveLine(56866) 
									* i)) 
								+ PaneManagerContextEditor.SaveLine(56870))];
					byte oN = ((byte)((PaneManagerContextEditor.SaveLine(56874) - b)));
					byte xR = ((byte)((PaneManagerContextEditor.SaveLine(56878) - g)));
					int yA = (bn * g);
					int zA = (a * b);
					int AA = (g * b);
					// A zero source value a takes the first branch, so the division by a runs only
					// when a is nonzero.
					bn = ((byte)((((a == 0 || (zA + yA) 
											<= AA) 
										? ((a * oN) + (bn * xR)) 
										: (((g * ((zA + yA) - AA)) / a)
											+ (((a * oN) + (bn * xR)) + PaneManagerContextEditor.SaveLine(56882)))) 
									>> PaneManagerContextEditor.SaveLine(56886))));
					// Opacity is merged after the value has used the old b: g + b minus their
					// biased, shifted product.
					b = ((byte)((g + (b - (((g * b) + PaneManagerContextEditor.SaveLine(56890)) 
									>> PaneManagerContextEditor.SaveLine(56894))))));
					dst[(dstOffset + (PaneManagerContextEditor.SaveLine(56898) * i))] = bn;
					dst[((dstOffset + (PaneManagerContextEditor.SaveLine(56902) * i)) 
								+ PaneManagerContextEditor.SaveLine(56906))] = b;
				}
			}
		}
    }
    
    internal override void BlendGrayAlpha(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset) {
		byte r = ((byte)(PaneManagerContextEditor.SaveLine(56914)));
		// The gray value is taken from the low field of color once, because it is the same for
		// every pixel.
		byte b = ((byte)((color 
					& PaneManagerContextEditor.SaveLine(56926))));
		for (int i = PaneManagerContextEditor.SaveLine(56930); (i < count); i = (i + PaneManagerContextEditor.SaveLine(57002))) {
			if ((mask[(maskOffset + i)] > PaneManagerContextEditor.SaveLine(56934))) {
				// The opacity g is re-extracted on each pass because the mask scaling overwrites
				// it for the current pixel.
				byte g = ((byte)(((color 
								>> PaneManagerContextEditor.SaveLine(56918)) 
							& PaneManagerContextEditor.SaveLine(56922))));
				if ((mask[(maskOffset + i)] < PaneManagerContextEditor.SaveLine(56938))) {
					g = ((byte)((((g * mask[(maskOffset + i)]) 
									+ PaneManagerContextEditor.SaveLine(56942)) 
								>> PaneManagerContextEditor.SaveLine(56946))));
				}
				if ((g > PaneManagerContextEditor.SaveLine(56950))) {
					byte bn = dst[(dstOffset + (PaneManagerContextEditor.SaveLine(56954) 
								* i))];
					// r is reloaded from the destination opacity byte for each pixel that passes
					// both tests, then reused below to hold the merged opacity that is written
					// back.
					r = dst[((dstOffset + (PaneManagerContextEditor.SaveLine(56958) 
									* i)) 
								+ PaneManagerContextEditor.SaveLine(56962))];
					byte oN = ((byte)((PaneManagerContextEditor.SaveLine(56966) - r)));
					byte xR = ((byte)((PaneManagerContextEditor.SaveLine(56970) - g)));
					int yA = (bn * g);
					int zA = (b * r);
					int AA = (g * r);
					// A zero colour value b takes the first branch, so the division by b runs only
					// when b is nonzero.
					bn = ((byte)((((b == 0 || (zA + yA) 
											<= AA) 
										? ((b * oN) + (bn * xR)) 
										: (((g * ((zA + yA) - AA)) / b)
											+ (((b * oN) + (bn * xR)) + PaneManagerContextEditor.SaveLine(56974)))) 
									>> PaneManagerContextEditor.SaveLine(56978))));
					// Opacity is merged last, after bn has used the old r, as g + r minus their
					// biased, shifted product.
					r = ((byte)((g + (r - (((g * r) + PaneManagerContextEditor.SaveLine(56982)) 
									>> PaneManagerContextEditor.SaveLine(56986))))));
					dst[(dstOffset + (PaneManagerContextEditor.SaveLine(56990) * i))] = bn;
					dst[((dstOffset + (PaneManagerContextEditor.SaveLine(56994) * i)) 
								+ PaneManagerContextEditor.SaveLine(56998))] = r;
				}
			}
		}
    }
    }
}
