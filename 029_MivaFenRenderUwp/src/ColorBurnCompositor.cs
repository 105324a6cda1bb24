/*
 * Blends a source into a destination span with a color-burn rule. There is one overload for each
 * destination layout (packed 32-bit ints, 4-byte RGBA, 3-byte RGB, 1-byte gray and 2-byte
 * gray-alpha), each overriding a BlendCompositor method and taking either a per-pixel source array
 * or one packed colour. Every overload walks count pixels, skips those whose mask byte is zero,
 * scales the source alpha by a partial mask, and skips pixels whose scaled alpha is zero. Each
 * surviving channel becomes either a weighted sum of source and destination or that sum plus a
 * division-based burn term, and layouts that store alpha get the union of both alphas. Overloads
 * write only dst and share no state.
 */
namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// In every method here, locals ending in Mul hold source values, while sourceAlpha and the
	/// unsuffixed channel locals hold destination values. So sourceAlpha is the destination's
	/// alpha. Channels are paired by byte offset or bit position, not by the colour word in their
	/// names.
	/// </summary>
	internal class ColorBurnCompositor : BlendCompositor
	{
		public ColorBurnCompositor ()
		{
		}

		/// <summary>
		/// Packed-int source into a packed-int destination. Each source byte is combined with the
		/// destination byte at the same bit position. The mask, src and dst each add i to their own
		/// offset.
		/// </summary>
		internal override void BlendRgba ( int [ ] dst, int dstOffset, int count,
		                                   int [ ] src, int srcOffset, byte [ ] mask, int maskOffset )
		{
			// A zero mask byte leaves the destination pixel untouched and skips all further work
			// for it.
			for ( int i = 0; i < count; i++ )
				if ( mask[ maskOffset + i ] != 0 )
				{
					byte sourceAlpha, destinationRed, destinationGreen, destinationBlue, sourceAlphaMul, destinationRedMul, destinationGreenMul, destinationBlueMul;

					destinationRedMul = ( byte ) ( src[ srcOffset + i ] & 0xff );
					destinationGreenMul = ( byte ) ( ( src[ srcOffset + i ] >> 8 ) & 0xff );
					destinationBlueMul = ( byte ) ( ( src[ srcOffset + i ] >> 16 ) & 0xff );
					// Bits 24-31 of the source int are its alpha.
					sourceAlphaMul = ( byte ) ( ( src[ srcOffset + i ] >> 24 ) & 0xff );

					// (a * m + 255) >> 8 approximates a * m / 255, so a = 255 and m = 128 give
					// 32895 >> 8 = 128. With a and m both at least 1 the result is at least 1, so
					// the zero test below only drops pixels whose source alpha was already zero.
					if ( mask[ maskOffset + i ] < 255 )
					{
						sourceAlphaMul = ( byte ) ( ( sourceAlphaMul * mask[ maskOffset + i ] + 255 ) >> 8 );
					}

					// A zero scaled alpha leaves the destination pixel exactly as it was.
					if ( sourceAlphaMul != 0 )
					{
						// The destination's alpha comes from bits 24-31 into sourceAlpha, and the
						// channels are read from the same bit positions as the source's.
						sourceAlpha = ( byte ) ( ( dst[ dstOffset + i ] >> 24 ) & 0xff );
						destinationRed = ( byte ) ( ( dst[ dstOffset + i ] >> 16 ) & 0xff );
						destinationGreen = ( byte ) ( ( dst[ dstOffset + i ] >> 8 ) & 0xff );
						destinationBlue = ( byte ) ( dst[ dstOffset + i ] & 0xff );
						// dsa and ssa are the complements 255 - alpha of destination and source.
						// In the plain sum, each one weights the other side's channel.
						byte dsa = ( byte ) ( 255 - sourceAlpha );
						byte ssa = ( byte ) ( 255 - sourceAlphaMul );
						// Each destination channel is multiplied by the source alpha and each
						// source channel by the destination alpha. alpha is the product of both
						// alphas, the threshold that every branch tests against.
						int dbm = destinationRed * sourceAlphaMul;
						int dgm = destinationGreen * sourceAlphaMul;
						int drm = destinationBlue * sourceAlphaMul;
						int csda = destinationRedMul * sourceAlpha;
						int cbdb = destinationGreenMul * sourceAlpha;
						int crdr = destinationBlueMul * sourceAlpha;
						int alpha = sourceAlphaMul * sourceAlpha;

						// If source term plus destination term is at or below the product of the
						// alphas, the result is plain source-over without the burn part. Otherwise
						// the burn part divides by the source channel, so a zero channel takes the
						// first branch. The +255 rounds the >>8 back into byte range.
						destinationRed = ( byte ) ( ( destinationBlueMul == 0 || crdr + dbm <= alpha
							? destinationBlueMul * dsa + destinationRed * ssa
							: System.Math.Min( sourceAlphaMul * ( crdr + dbm - alpha ) / destinationBlueMul + destinationBlueMul * dsa + destinationRed * ssa + 255, 0xffff ) ) >> 8 );
						// Worked example with both alphas 255: source 128 and destination 200 give
						// 32640 + 51000 = 83640 > 65025. The burn term is then 255 * 18615 / 128 =
						// 37084, plus 255 makes 37339, and >> 8 yields 145. Source 50 with
						// destination 100 stays under 65025 and takes the plain sum, which is 0
						// because both complements are 0.
						destinationGreen = ( byte ) ( ( destinationGreenMul == 0 || cbdb + dgm <= alpha
							? destinationGreenMul * dsa + destinationGreen * ssa
							: System.Math.Min( sourceAlphaMul * ( cbdb + dgm - alpha ) / destinationGreenMul + destinationGreenMul * dsa + destinationGreen * ssa + 255, 0xffff ) ) >> 8 );
						// The Min caps the sum at 0xffff so that after >> 8 it still fits a byte.
						// With destination alpha 0, source alpha 255, source channel 1 and
						// destination channel 255, the burn term alone is 255 * 65025 = 16581375.
						// The cap turns that into 255 rather than letting the byte cast keep only
						// bits 8-15.
						destinationBlue = ( byte ) ( ( destinationRedMul == 0 || csda + drm <= alpha
							? destinationRedMul * dsa + destinationBlue * ssa
							: System.Math.Min( sourceAlphaMul * ( csda + drm - alpha ) / destinationRedMul + destinationRedMul * dsa + destinationBlue * ssa + 255, 0xffff ) ) >> 8 );
						// The union alpha is sA + dA - sA * dA / 255 with the same rounding, so
						// 128 over 128 gives 128 + 128 - 64 = 192. It overwrites sourceAlpha only
						// after all three channel formulas have used the old destination alpha.
						sourceAlpha = ( byte ) ( sourceAlphaMul + sourceAlpha - ( sourceAlphaMul * sourceAlpha + 255 >> 8 ) );
						// The bytes are repacked at the bit positions they were read from. The
						// shifted parts never overlap, so + acts as a bitwise or, and an alpha of
						// 128 or more leaves the int negative.
						dst[ dstOffset + i ] = ( sourceAlpha << 24 ) + ( destinationRed << 16 ) + ( destinationGreen << 8 ) + destinationBlue;
					}
				}
		}

		/// <summary>
		/// A single packed colour replaces the source array. Its bytes pair with the destination by
		/// bit position, exactly as in the array overload.
		/// </summary>
		internal override void BlendRgba ( int [ ] dst, int dstOffset, int count,
		                                   int color, byte [ ] mask, int maskOffset )
		{
			byte sourceAlpha, destinationRed, destinationGreen, destinationBlue, sourceAlphaMul;

			// The channel bytes are read once, since neither the colour nor these three values
			// change inside the loop.
			byte destinationRedMul = ( byte ) ( color & 0xff );
			byte destinationGreenMul = ( byte ) ( ( color >> 8 ) & 0xff );
			byte destinationBlueMul = ( byte ) ( ( color >> 16 ) & 0xff );

			for ( int i = 0; i < count; i++ )
				if ( mask[ maskOffset + i ] != 0 )
				{
					// The colour's alpha is reloaded for every pixel because the mask scaling
					// below overwrites sourceAlphaMul.
					sourceAlphaMul = ( byte ) ( ( color >> 24 ) & 0xff );

					if ( mask[ maskOffset + i ] < 255 )
					{
						sourceAlphaMul = ( byte ) ( ( sourceAlphaMul * mask[ maskOffset + i ] + 255 ) >> 8 );
					}
					if ( sourceAlphaMul != 0 )
					{
						sourceAlpha = ( byte ) ( ( dst[ dstOffset + i ] >> 24 ) & 0xff );
						destinationRed = ( byte ) ( ( dst[ dstOffset + i ] >> 16 ) & 0xff );
						destinationGreen = ( byte ) ( ( dst[ dstOffset + i ] >> 8 ) & 0xff );
						destinationBlue = ( byte ) ( dst[ dstOffset + i ] & 0xff );
						byte dsa = ( byte ) ( 255 - sourceAlpha );
						byte ssa = ( byte ) ( 255 - sourceAlphaMul );
						int dbm = destinationRed * sourceAlphaMul;
						int dgm = destinationGreen * sourceAlphaMul;
						int drm = destinationBlue * sourceAlphaMul;
						int csda = destinationRedMul * sourceAlpha;
						int cbdb = destinationGreenMul * sourceAlpha;
						int crdr = destinationBlueMul * sourceAlpha;
						int alpha = sourceAlphaMul * sourceAlpha;

						destinationRed = ( byte ) ( ( destinationBlueMul == 0 || crdr + dbm <= alpha
							? destinationBlueMul * dsa + destinationRed * ssa
							: System.Math.Min( sourceAlphaMul * ( crdr + dbm - alpha ) / destinationBlueMul + destinationBlueMul * dsa + destinationRed * ssa + 255, 0xffff ) ) >> 8 );
						destinationGreen = ( byte ) ( ( destinationGreenMul == 0 || cbdb + dgm <= alpha
							? destinationGreenMul * dsa + destinationGreen * ssa
							: System.Math.Min( sourceAlphaMul * ( cbdb + dgm - alpha ) / destinationGreenMul + destinationGreenMul * dsa + destinationGreen * ssa + 255, 0xffff ) ) >> 8 );
						destinationBlue = ( byte ) ( ( destinationRedMul == 0 || csda + drm <= alpha
							? destinationRedMul * dsa + destinationBlue * ssa
							: System.Math.Min( sourceAlphaMul * ( csda + drm - alpha ) / destinationRedMul + destinationRedMul * dsa + destinationBlue * ssa + 255, 0xffff ) ) >> 8 );
						sourceAlpha = ( byte ) ( sourceAlphaMul + sourceAlpha - ( sourceAlphaMul * sourceAlpha + 255 >> 8 ) );
						dst[ dstOffset + i ] = ( sourceAlpha << 24 ) + ( destinationRed << 16 ) + ( destinationGreen << 8 ) + destinationBlue;
					}
				}
		}

		/// <summary>
		/// Both arrays hold 4 bytes per pixel. Byte k of a source pixel is combined with byte k of
		/// the destination pixel, and byte 3 is alpha in both.
		/// </summary>
		internal override void BlendRgba ( byte [ ] dst, int dstOffset, int count,
		                                   byte [ ] src, int srcOffset, byte [ ] mask, int maskOffset )
		{
			for ( int i = 0; i < count; i++ )
				if ( mask[ maskOffset + i ] != 0 )
				{
					byte sourceAlpha, destinationRed, destinationGreen, destinationBlue, sourceAlphaMul, destinationRedMul, destinationGreenMul, destinationBlueMul;

					destinationRedMul = src[ srcOffset + 4 * i + 2 ];
					destinationGreenMul = src[ srcOffset + 4 * i + 1 ];
					destinationBlueMul = src[ srcOffset + 4 * i ];
					sourceAlphaMul = src[ srcOffset + 4 * i + 3 ];

					if ( mask[ maskOffset + i ] < 255 )
					{
						sourceAlphaMul = ( byte ) ( ( sourceAlphaMul * mask[ maskOffset + i ] + 255 ) >> 8 );
					}

					if ( sourceAlphaMul != 0 )
					{
						// Destination pixel bytes 0-2 are channels and byte 3 is alpha, read into
						// sourceAlpha.
						destinationRed = dst[ dstOffset + 4 * i ];
						destinationGreen = dst[ dstOffset + 4 * i + 1 ];
						destinationBlue = dst[ dstOffset + 4 * i + 2 ];
						sourceAlpha = dst[ dstOffset + 4 * i + 3 ];
						byte dsa = ( byte ) ( 255 - sourceAlpha );
						byte ssa = ( byte ) ( 255 - sourceAlphaMul );
						int dbm = destinationRed * sourceAlphaMul;
						int dgm = destinationGreen * sourceAlphaMul;
						int drm = destinationBlue * sourceAlphaMul;
						int csda = destinationRedMul * sourceAlpha;
						int cbdb = destinationGreenMul * sourceAlpha;
						int crdr = destinationBlueMul * sourceAlpha;
						int alpha = sourceAlphaMul * sourceAlpha;

						destinationRed = ( byte ) ( ( destinationBlueMul == 0 || crdr + dbm <= alpha
							? destinationBlueMul * dsa + destinationRed * ssa
							: System.Math.Min( sourceAlphaMul * ( crdr + dbm - alpha ) / destinationBlueMul + destinationBlueMul * dsa + destinationRed * ssa + 255, 0xffff ) ) >> 8 );
						destinationGreen = ( byte ) ( ( destinationGreenMul == 0 || cbdb + dgm <= alpha
							? destinationGreenMul * dsa + destinationGreen * ssa
							: System.Math.Min( sourceAlphaMul * ( cbdb + dgm - alpha ) / destinationGreenMul + destinationGreenMul * dsa + destinationGreen * ssa + 255, 0xffff ) ) >> 8 );
						destinationBlue = ( byte ) ( ( destinationRedMul == 0 || csda + drm <= alpha
							? destinationRedMul * dsa + destinationBlue * ssa
							: System.Math.Min( sourceAlphaMul * ( csda + drm - alpha ) / destinationRedMul + destinationRedMul * dsa + destinationBlue * ssa + 255, 0xffff ) ) >> 8 );
						sourceAlpha = ( byte ) ( sourceAlphaMul + sourceAlpha - ( sourceAlphaMul * sourceAlpha + 255 >> 8 ) );
						// Results go back to the four offsets they were read from. A pixel whose
						// mask or scaled alpha is zero is never written.
						dst[ dstOffset + 4 * i ] = destinationRed;
						dst[ dstOffset + 4 * i + 1 ] = destinationGreen;
						dst[ dstOffset + 4 * i + 2 ] = destinationBlue;
						dst[ dstOffset + 4 * i + 3 ] = sourceAlpha;
					}
				}
		}

		/// <summary>
		/// Colour bits 16-23 meet byte 0 of each destination pixel, bits 8-15 meet byte 1, and bits
		/// 0-7 meet byte 2, while bits 24-31 are the source alpha.
		/// </summary>
		internal override void BlendRgba ( byte [ ] dst, int dstOffset, int count,
		                                   int color, byte [ ] mask, int maskOffset )
		{
			byte sourceAlpha, destinationRed, destinationGreen, destinationBlue, sourceAlphaMul;

			byte destinationRedMul = ( byte ) ( color & 0xff );
			byte destinationGreenMul = ( byte ) ( ( color >> 8 ) & 0xff );
			byte destinationBlueMul = ( byte ) ( ( color >> 16 ) & 0xff );

			for ( int i = 0; i < count; i++ )
				if ( mask[ maskOffset + i ] != 0 )
				{
					// The alpha is reloaded per pixel because a partial mask overwrites it.
					sourceAlphaMul = ( byte ) ( ( color >> 24 ) & 0xff );

					if ( mask[ maskOffset + i ] < 255 )
					{
						sourceAlphaMul = ( byte ) ( ( sourceAlphaMul * mask[ maskOffset + i ] + 255 ) >> 8 );
					}
					if ( sourceAlphaMul != 0 )
					{
						destinationRed = dst[ dstOffset + 4 * i ];
						destinationGreen = dst[ dstOffset + 4 * i + 1 ];
						destinationBlue = dst[ dstOffset + 4 * i + 2 ];
						sourceAlpha = dst[ dstOffset + 4 * i + 3 ];
						byte dsa = ( byte ) ( 255 - sourceAlpha );
						byte ssa = ( byte ) ( 255 - sourceAlphaMul );
						int dbm = destinationRed * sourceAlphaMul;
						int dgm = destinationGreen * sourceAlphaMul;
						int drm = destinationBlue * sourceAlphaMul;
						int csda = destinationRedMul * sourceAlpha;
						int cbdb = destinationGreenMul * sourceAlpha;
						int crdr = destinationBlueMul * sourceAlpha;
						int alpha = sourceAlphaMul * sourceAlpha;

						destinationRed = ( byte ) ( ( destinationBlueMul == 0 || crdr + dbm <= alpha
							? destinationBlueMul * dsa + destinationRed * ssa
							: System.Math.Min( sourceAlphaMul * ( crdr + dbm - alpha ) / destinationBlueMul + destinationBlueMul * dsa + destinationRed * ssa + 255, 0xffff ) ) >> 8 );
						destinationGreen = ( byte ) ( ( destinationGreenMul == 0 || cbdb + dgm <= alpha
							? destinationGreenMul * dsa + destinationGreen * ssa
							: System.Math.Min( sourceAlphaMul * ( cbdb + dgm - alpha ) / destinationGreenMul + destinationGreenMul * dsa + destinationGreen * ssa + 255, 0xffff ) ) >> 8 );
						destinationBlue = ( byte ) ( ( destinationRedMul == 0 || csda + drm <= alpha
							? destinationRedMul * dsa + destinationBlue * ssa
							: System.Math.Min( sourceAlphaMul * ( csda + drm - alpha ) / destinationRedMul + destinationRedMul * dsa + destinationBlue * ssa + 255, 0xffff ) ) >> 8 );
						sourceAlpha = ( byte ) ( sourceAlphaMul + sourceAlpha - ( sourceAlphaMul * sourceAlpha + 255 >> 8 ) );
						dst[ dstOffset + 4 * i ] = destinationRed;
						dst[ dstOffset + 4 * i + 1 ] = destinationGreen;
						dst[ dstOffset + 4 * i + 2 ] = destinationBlue;
						dst[ dstOffset + 4 * i + 3 ] = sourceAlpha;
					}
				}
		}

		/// <summary>
		/// Blends 4-byte source pixels into 3-byte destination pixels that store no alpha. The
		/// destination alpha is therefore the constant 255, dsa is 0, and no alpha is written back.
		/// </summary>
		internal override void BlendRgb ( byte [ ] dst, int dstOffset, int count,
		                                     byte [ ] src, int srcOffset, byte [ ] mask, int maskOffset )
		{
			const byte sourceAlpha = 255;

			for ( int i = 0; i < count; i++ )
				if ( mask[ maskOffset + i ] != 0 )
				{
					byte destinationRed, destinationGreen, destinationBlue, sourceAlphaMul, destinationRedMul, destinationGreenMul, destinationBlueMul;

					destinationRedMul = src[ srcOffset + 4 * i + 2 ];
					destinationGreenMul = src[ srcOffset + 4 * i + 1 ];
					destinationBlueMul = src[ srcOffset + 4 * i ];
					sourceAlphaMul = src[ srcOffset + 4 * i + 3 ];

					if ( mask[ maskOffset + i ] < 255 )
					{
						sourceAlphaMul = ( byte ) ( ( sourceAlphaMul * mask[ maskOffset + i ] + 255 ) >> 8 );
					}

					if ( sourceAlphaMul != 0 )
					{
						// Destination pixels lie 3 bytes apart while source pixels stay 4 apart,
						// and byte k of each is paired.
						destinationRed = dst[ dstOffset + 3 * i ];
						destinationGreen = dst[ dstOffset + 3 * i + 1 ];
						destinationBlue = dst[ dstOffset + 3 * i + 2 ];
						byte dsa = ( byte ) ( 255 - sourceAlpha );
						byte ssa = ( byte ) ( 255 - sourceAlphaMul );
						int dbm = destinationRed * sourceAlphaMul;
						int dgm = destinationGreen * sourceAlphaMul;
						int drm = destinationBlue * sourceAlphaMul;
						int csda = destinationRedMul * sourceAlpha;
						int cbdb = destinationGreenMul * sourceAlpha;
						int crdr = destinationBlueMul * sourceAlpha;
						int alpha = sourceAlphaMul * sourceAlpha;

						// The zero-channel test and the Min cap are absent here and not reached.
						// With destination alpha 255, a zero source channel gives dstC * sA <= 255
						// * sA and always takes the plain branch. In the other branch the burn
						// term is at most 255 * sA, so the sum stays at or below 65280.
						destinationRed = ( byte ) ( ( crdr + dbm <= alpha
							? destinationBlueMul * dsa + destinationRed * ssa
							: sourceAlphaMul * ( crdr + dbm - alpha ) / destinationBlueMul + destinationBlueMul * dsa + destinationRed * ssa + 255) >> 8 );
						destinationGreen = ( byte ) ( ( cbdb + dgm <= alpha
							? destinationGreenMul * dsa + destinationGreen * ssa
							: sourceAlphaMul * ( cbdb + dgm - alpha ) / destinationGreenMul + destinationGreenMul * dsa + destinationGreen * ssa + 255 ) >> 8 );
						destinationBlue = ( byte ) ( ( csda + drm <= alpha
							? destinationRedMul * dsa + destinationBlue * ssa
							: sourceAlphaMul * ( csda + drm - alpha ) / destinationRedMul + destinationRedMul * dsa + destinationBlue * ssa + 255) >> 8 );
						// Only the three channel bytes are written, because there is no alpha byte
						// to update.
						dst[ dstOffset + 3 * i ] = destinationRed;
						dst[ dstOffset + 3 * i + 1 ] = destinationGreen;
						dst[ dstOffset + 3 * i + 2 ] = destinationBlue;
					}
				}
		}

		/// <summary>
		/// Unlike the other colour overloads, a partial mask here scales the three channel bytes as
		/// well as the alpha, so they are rebuilt from color for every pixel. Colour bits 16-23
		/// pair with destination byte 0 and bits 0-7 with byte 2.
		/// </summary>
		internal override void BlendRgb ( byte [ ] dst, int dstOffset, int count,
		                                     int color, byte [ ] mask, int maskOffset )
		{
			const byte sourceAlpha = 255;
			byte destinationRed, destinationGreen, destinationBlue, sourceAlphaMul;

			for ( int i = 0; i < count; i++ )
				if ( mask[ maskOffset + i ] != 0 )
				{
					byte destinationRedMul = ( byte ) ( color & 0xff );
					byte destinationGreenMul = ( byte ) ( ( color >> 8 ) & 0xff );
					byte destinationBlueMul = ( byte ) ( ( color >> 16 ) & 0xff );
					sourceAlphaMul = ( byte ) ( ( color >> 24 ) & 0xff );

					if ( mask[ maskOffset + i ] < 255 )
					{
						// The (v * m + 255) >> 8 rounding keeps any nonzero channel at least 1. A
						// channel that is 0 still lands in the plain branch because the
						// destination alpha is fixed at 255.
						destinationRedMul = ( byte ) ( ( destinationRedMul * mask[ maskOffset + i ] + 255 ) >> 8 );
						destinationGreenMul = ( byte ) ( ( destinationGreenMul * mask[ maskOffset + i ] + 255 ) >> 8 );
						destinationBlueMul = ( byte ) ( ( destinationBlueMul * mask[ maskOffset + i ] + 255 ) >> 8 );
						sourceAlphaMul = ( byte ) ( ( sourceAlphaMul * mask[ maskOffset + i ] + 255 ) >> 8 );
					}

					if ( sourceAlphaMul != 0 )
					{
						destinationRed = dst[ dstOffset + 3 * i ];
						destinationGreen = dst[ dstOffset + 3 * i + 1 ];
						destinationBlue = dst[ dstOffset + 3 * i + 2 ];
						byte dsa = ( byte ) ( 255 - sourceAlpha );
						byte ssa = ( byte ) ( 255 - sourceAlphaMul );
						int dbm = destinationRed * sourceAlphaMul;
						int dgm = destinationGreen * sourceAlphaMul;
						int drm = destinationBlue * sourceAlphaMul;
						int csda = destinationRedMul * sourceAlpha;
						int cbdb = destinationGreenMul * sourceAlpha;
						int crdr = destinationBlueMul * sourceAlpha;
						int alpha = sourceAlphaMul * sourceAlpha;

						destinationRed = ( byte ) ( ( crdr + dbm <= alpha
							? destinationBlueMul * dsa + destinationRed * ssa
							: sourceAlphaMul * ( crdr + dbm - alpha ) / destinationBlueMul + destinationBlueMul * dsa + destinationRed * ssa + 255) >> 8 );
						destinationGreen = ( byte ) ( ( cbdb + dgm <= alpha
							? destinationGreenMul * dsa + destinationGreen * ssa
							: sourceAlphaMul * ( cbdb + dgm - alpha ) / destinationGreenMul + destinationGreenMul * dsa + destinationGreen * ssa + 255 ) >> 8 );
						destinationBlue = ( byte ) ( ( csda + drm <= alpha
							? destinationRedMul * dsa + destinationBlue * ssa
							: sourceAlphaMul * ( csda + drm - alpha ) / destinationRedMul + destinationRedMul * dsa + destinationBlue * ssa + 255) >> 8 );
						dst[ dstOffset + 3 * i ] = destinationRed;
						dst[ dstOffset + 3 * i + 1 ] = destinationGreen;
						dst[ dstOffset + 3 * i + 2 ] = destinationBlue;
					}
				}
		}

		/// <summary>
		/// Gray source pixels are two bytes, value then alpha. Each destination pixel is a single
		/// value byte with an implied alpha of 255, so only the value is blended.
		/// </summary>
		internal override void BlendGray ( byte [ ] dst, int dstOffset, int count,
		                                        byte [ ] src, int srcOffset, byte [ ] mask, int maskOffset )
		{
			const byte sourceAlpha = 255;

			for ( int i = 0; i < count; i++ )
				if ( mask[ maskOffset + i ] != 0 )
				{
					byte destinationAlpha, destinationAlphaMul, sourceAlphaMul;

					// Source byte 2i is the gray value and byte 2i + 1 its alpha.
					destinationAlphaMul = src[ srcOffset + 2 * i ];
					sourceAlphaMul = src[ srcOffset + 2 * i + 1 ];

					if ( mask[ maskOffset + i ] < 255 )
					{
						sourceAlphaMul = ( byte ) ( ( sourceAlphaMul * mask[ maskOffset + i ] + 255 ) >> 8 );
					}

					if ( sourceAlphaMul != 0 )
					{
						// The destination holds one byte per pixel, so it is indexed by i alone
						// while the source steps by 2.
						destinationAlpha = dst[ dstOffset + i ];
						byte dsa = ( byte ) ( 255 - sourceAlpha );
						byte ssa = ( byte ) ( 255 - sourceAlphaMul );
						int ddm = destinationAlpha * sourceAlphaMul;
						int cdsa = destinationAlphaMul * sourceAlpha;
						int alpha = sourceAlphaMul * sourceAlpha;

						// This is the same rule as the channel formulas above, with dsa at 0. As
						// in BlendRgb, a zero value always takes the plain branch and the sum
						// never exceeds 65280.
						destinationAlpha = ( byte ) ( ( cdsa + ddm <= alpha
							? destinationAlphaMul * dsa + destinationAlpha * ssa
							: sourceAlphaMul * ( cdsa + ddm - alpha ) / destinationAlphaMul + destinationAlphaMul * dsa + destinationAlpha * ssa + 255 ) >> 8 );

						dst[ dstOffset + i ] = destinationAlpha;
					}
				}
		}

		/// <summary>
		/// Colour bits 0-7 give the gray value and bits 8-15 the alpha. The alpha is kept in temp
		/// and copied back each pixel because mask scaling overwrites sourceAlphaMul.
		/// </summary>
		internal override void BlendGray ( byte [ ] dst, int dstOffset, int count,
		                                        int color, byte [ ] mask, int maskOffset )
		{
			const byte sourceAlpha = 255;
			byte sourceAlphaMul;
			byte destinationAlpha;

			byte destinationAlphaMul = ( byte ) ( color & 255 );
			byte temp = ( byte ) ( color >> 8 & 255 );

			for ( int i = 0; i < count; i++ )
				if ( mask[ maskOffset + i ] != 0 )
				{
					sourceAlphaMul = temp;

					if ( mask[ maskOffset + i ] < 255 )
					{
						sourceAlphaMul = ( byte ) ( ( sourceAlphaMul * mask[ maskOffset + i ] + 255 ) >> 8 );
					}

					if ( sourceAlphaMul != 0 )
					{
						destinationAlpha = dst[ dstOffset + i ];

						byte dsa = ( byte ) ( 255 - sourceAlpha );
						byte ssa = ( byte ) ( 255 - sourceAlphaMul );
						int ddm = destinationAlpha * sourceAlphaMul;
						int cdsa = destinationAlphaMul * sourceAlpha;
						int alpha = sourceAlphaMul * sourceAlpha;

						destinationAlpha = ( byte ) ( ( cdsa + ddm <= alpha
							? destinationAlphaMul * dsa + destinationAlpha * ssa
							: sourceAlphaMul * ( cdsa + ddm - alpha ) / destinationAlphaMul + destinationAlphaMul * dsa + destinationAlpha * ssa + 255 ) >> 8 );

						dst[ dstOffset + i ] = destinationAlpha;
					}
				}
		}

		/// <summary>
		/// Both arrays hold two bytes per pixel, value then alpha. Because the destination alpha
		/// varies, this overload keeps the zero-value test and the 0xffff cap and also writes back
		/// the union alpha.
		/// </summary>
		internal override void BlendGrayAlpha ( byte [ ] dst, int dstOffset, int count,
		                                   byte [ ] src, int srcOffset, byte [ ] mask, int maskOffset )
		{
			for ( int i = 0; i < count; i++ )
				if ( mask[ maskOffset + i ] != 0 )
				{
					byte destinationAlpha, sourceAlpha, destinationAlphaMul, sourceAlphaMul;

					destinationAlphaMul = src[ srcOffset + 2 * i ];
					sourceAlphaMul = src[ srcOffset + 2 * i + 1 ];

					if ( mask[ maskOffset + i ] < 255 )
					{
						sourceAlphaMul = ( byte ) ( ( sourceAlphaMul * mask[ maskOffset + i ] + 255 ) >> 8 );
					}

					if ( sourceAlphaMul != 0 )
					{
						destinationAlpha = dst[ dstOffset + 2 * i ];
						// The destination's alpha byte is read into sourceAlpha.
						sourceAlpha = dst[ dstOffset + 2 * i + 1 ];
						byte dsa = ( byte ) ( 255 - sourceAlpha );
						byte ssa = ( byte ) ( 255 - sourceAlphaMul );
						int ddm = destinationAlpha * sourceAlphaMul;
						int cdsa = destinationAlphaMul * sourceAlpha;
						int alpha = sourceAlphaMul * sourceAlpha;
						destinationAlpha = ( byte ) ( ( destinationAlphaMul == 0 || cdsa + ddm <= alpha
							? destinationAlphaMul * dsa + destinationAlpha * ssa
							: System.Math.Min( sourceAlphaMul * ( cdsa + ddm - alpha ) / destinationAlphaMul + destinationAlphaMul * dsa + destinationAlpha * ssa + 255, 0xffff ) ) >> 8 );
						// The alpha is updated only after the value formula has used the old
						// destination alpha.
						sourceAlpha = ( byte ) ( sourceAlphaMul + sourceAlpha - ( sourceAlphaMul * sourceAlpha + 255 >> 8 ) );
						dst[ dstOffset + 2 * i ] = destinationAlpha;
						dst[ dstOffset + 2 * i + 1 ] = sourceAlpha;
					}
				}
		}

		/// <summary>
		/// Colour bits 0-7 give the value and bits 8-15 the alpha. The destination alpha is read
		/// into sa rather than sourceAlpha.
		/// </summary>
		internal override void BlendGrayAlpha ( byte [ ] dst, int dstOffset, int count,
		                                   int color, byte [ ] mask, int maskOffset )
		{
			byte sourceAlphaMul;
			byte destinationAlpha;

			byte destinationAlphaMul = ( byte ) ( color & 255 );
			byte temp = ( byte ) ( color >> 8 & 255 );

			for ( int i = 0; i < count; i++ )
				if ( mask[ maskOffset + i ] != 0 )
				{
					sourceAlphaMul = temp;

					if ( mask[ maskOffset + i ] < 255 )
					{
						sourceAlphaMul = ( byte ) ( ( sourceAlphaMul * mask[ maskOffset + i ] + 255 ) >> 8 );
					}

					if ( sourceAlphaMul != 0 )
					{
						destinationAlpha = dst[ dstOffset + 2 * i ];
						byte sa = dst[ dstOffset + 2 * i + 1 ];

						byte dsa = ( byte ) ( 255 - sa );
						byte ssa = ( byte ) ( 255 - sourceAlphaMul );
						int ddm = destinationAlpha * sourceAlphaMul;
						int cdsa = destinationAlphaMul * sa;
						int alpha = sourceAlphaMul * sa;

						destinationAlpha = ( byte ) ( ( destinationAlphaMul == 0 || cdsa + ddm <= alpha
							? destinationAlphaMul * dsa + destinationAlpha * ssa
							: System.Math.Min( sourceAlphaMul * ( cdsa + ddm - alpha ) / destinationAlphaMul + destinationAlphaMul * dsa + destinationAlpha * ssa + 255, 0xffff ) ) >> 8 );
						// sa is overwritten only after the value line has used the old destination
						// alpha.
						sa = ( byte ) ( sourceAlphaMul + sa - ( sourceAlphaMul * sa + 255 >> 8 ) );
						dst[ dstOffset + 2 * i ] = destinationAlpha;
						dst[ dstOffset + 2 * i + 1 ] = sa;
					}
				}
		}
	}
}
