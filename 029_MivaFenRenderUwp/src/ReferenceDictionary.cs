/*
 * Blends a source into a destination span with a per-channel difference rule. There is one
 * SaveAddin overload for each pairing of a packed-int or 4-byte destination with a per-pixel
 * source array or one packed colour, each overriding a TeltanexSettings method. Every overload
 * skips pixels whose mask byte is zero, scales all four source components by a partial mask, and
 * leaves the pixel unchanged when the scaled alpha is zero. Each channel becomes source plus
 * destination minus twice the smaller of source times destination alpha and destination times
 * source alpha, and alpha becomes the union of both alphas. Only the first array is written.
 */
using System;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Locals ending in Mul hold source values and sourceAlpha holds the destination's alpha. The
	/// parameters come in this order: destination, its offset, count, source or colour, then source
	/// offset, mask and mask offset, or mask and mask offset.
	/// </summary>
	internal class ReferenceDictionary : TeltanexSettings
	{
		public ReferenceDictionary ()
		{
		}

		/// <summary>
		/// keywordsSet and pathInitialized are packed-int pixel arrays read at handlerInstance + i
		/// and sessionLength + i. messageList is the mask, read at nextAddress + i, and
		/// wrapperCollection is the pixel count. Channels pair by bit position.
		/// </summary>
		internal override void SaveAddin ( int [ ] keywordsSet, int handlerInstance, int wrapperCollection,
		                                   int [ ] pathInitialized, int sessionLength, byte [ ] messageList, int nextAddress )
		{
			for ( int i = 0; i < wrapperCollection; i++ )
				if ( messageList[ nextAddress + i ] != 0 )
				{
					byte sourceAlpha, destinationRed, destinationGreen, destinationBlue, sourceAlphaMul, destinationRedMul, destinationGreenMul, destinationBlueMul;

					destinationRedMul = ( byte ) ( pathInitialized[ sessionLength + i ] & 0xff );
					destinationGreenMul = ( byte ) ( ( pathInitialized[ sessionLength + i ] >> 8 ) & 0xff );
					destinationBlueMul = ( byte ) ( ( pathInitialized[ sessionLength + i ] >> 16 ) & 0xff );
					sourceAlphaMul = ( byte ) ( ( pathInitialized[ sessionLength + i ] >> 24 ) & 0xff );

					// All four source bytes are scaled by the mask with (v * m + 255) >> 8, so
					// colour and alpha shrink by the same factor. The four lines can run in any
					// order because each reads only its own value.
					if ( messageList[ nextAddress + i ] < 255 )
					{
						destinationGreenMul = ( byte ) ( ( destinationGreenMul * messageList[ nextAddress + i ] + 255 ) >> 8 );
						destinationBlueMul = ( byte ) ( ( destinationBlueMul * messageList[ nextAddress + i ] + 255 ) >> 8 );
						destinationRedMul = ( byte ) ( ( destinationRedMul * messageList[ nextAddress + i ] + 255 ) >> 8 );
						sourceAlphaMul = ( byte ) ( ( sourceAlphaMul * messageList[ nextAddress + i ] + 255 ) >> 8 );
					}

					if ( sourceAlphaMul != 0 )
					{
						sourceAlpha = ( byte ) ( ( keywordsSet[ handlerInstance + i ] >> 24 ) & 0xff );
						destinationRed = ( byte ) ( ( keywordsSet[ handlerInstance + i ] >> 16 ) & 0xff );
						destinationGreen = ( byte ) ( ( keywordsSet[ handlerInstance + i ] >> 8 ) & 0xff );
						destinationBlue = ( byte ) ( keywordsSet[ handlerInstance + i ] & 0xff );

						// With both alphas 255, source 200 and destination 100: the smaller
						// product is 25500, 2 * 25500 + 255 = 51255 >> 8 = 200, and 200 + 100 -
						// 200 = 100. Twice the smaller product is at most the sum of both
						// products, so the subtraction never goes below 0.
						destinationRed = ( byte ) ( destinationBlueMul + destinationRed - ( 2 * Math.Min ( destinationBlueMul * sourceAlpha, destinationRed * sourceAlphaMul ) + 255 >> 8 ) );
						destinationGreen = ( byte ) ( destinationGreenMul + destinationGreen - ( 2 * Math.Min ( destinationGreenMul * sourceAlpha, destinationGreen * sourceAlphaMul ) + 255 >> 8 ) );
						destinationBlue = ( byte ) ( destinationRedMul + destinationBlue - ( 2 * Math.Min ( destinationRedMul * sourceAlpha, destinationBlue * sourceAlphaMul ) + 255 >> 8 ) );
						// The union alpha is computed only after the three channels have used the
						// old destination alpha, so 128 over 128 gives 192.
						sourceAlpha = ( byte ) ( sourceAlphaMul + sourceAlpha - ( sourceAlphaMul * sourceAlpha + 255 >> 8 ) );
						// The bytes are repacked at the bit positions they came from. The shifted
						// parts never overlap, so + acts as a bitwise or.
						keywordsSet[ handlerInstance + i ] = ( sourceAlpha << 24 ) + ( destinationRed << 16 ) + ( destinationGreen << 8 ) + destinationBlue;
					}
				}
		}

		/// <summary>
		/// Here pathInitialized is a packed colour, sessionLength the mask array and messageList
		/// its offset. The colour is unpacked again for every pixel because the mask scaling
		/// overwrites all four values.
		/// </summary>
		internal override void SaveAddin ( int [ ] keywordsSet, int handlerInstance, int wrapperCollection,
		                                   int pathInitialized, byte [ ] sessionLength, int messageList )
		{
			byte sourceAlpha, destinationRed, destinationGreen, destinationBlue, sourceAlphaMul, destinationRedMul, destinationGreenMul, destinationBlueMul;

			for ( int i = 0; i < wrapperCollection; i++ )
				if ( sessionLength[ messageList + i ] != 0 )
				{
					destinationRedMul = ( byte ) ( pathInitialized & 0xff );
					destinationGreenMul = ( byte ) ( ( pathInitialized >> 8 ) & 0xff );
					destinationBlueMul = ( byte ) ( ( pathInitialized >> 16 ) & 0xff );
					sourceAlphaMul = ( byte ) ( ( pathInitialized >> 24 ) & 0xff );

					if ( sessionLength[ messageList + i ] < 255 )
					{
						destinationGreenMul = ( byte ) ( ( destinationGreenMul * sessionLength[ messageList + i ] + 255 ) >> 8 );
						destinationBlueMul = ( byte ) ( ( destinationBlueMul * sessionLength[ messageList + i ] + 255 ) >> 8 );
						destinationRedMul = ( byte ) ( ( destinationRedMul * sessionLength[ messageList + i ] + 255 ) >> 8 );
						sourceAlphaMul = ( byte ) ( ( sourceAlphaMul * sessionLength[ messageList + i ] + 255 ) >> 8 );
					}
					if ( sourceAlphaMul != 0 )
					{
						sourceAlpha = ( byte ) ( ( keywordsSet[ handlerInstance + i ] >> 24 ) & 0xff );
						destinationRed = ( byte ) ( ( keywordsSet[ handlerInstance + i ] >> 16 ) & 0xff );
						destinationGreen = ( byte ) ( ( keywordsSet[ handlerInstance + i ] >> 8 ) & 0xff );
						destinationBlue = ( byte ) ( keywordsSet[ handlerInstance + i ] & 0xff );

						destinationRed = ( byte ) ( destinationBlueMul + destinationRed - ( 2 * Math.Min ( destinationBlueMul * sourceAlpha, destinationRed * sourceAlphaMul ) + 255 >> 8 ) );
						destinationGreen = ( byte ) ( destinationGreenMul + destinationGreen - ( 2 * Math.Min ( destinationGreenMul * sourceAlpha, destinationGreen * sourceAlphaMul ) + 255 >> 8 ) );
						destinationBlue = ( byte ) ( destinationRedMul + destinationBlue - ( 2 * Math.Min ( destinationRedMul * sourceAlpha, destinationBlue * sourceAlphaMul ) + 255 >> 8 ) );
						sourceAlpha = ( byte ) ( sourceAlphaMul + sourceAlpha - ( sourceAlphaMul * sourceAlpha + 255 >> 8 ) );
						keywordsSet[ handlerInstance + i ] = ( sourceAlpha << 24 ) + ( destinationRed << 16 ) + ( destinationGreen << 8 ) + destinationBlue;
					}
				}
		}

		/// <summary>
		/// Both arrays hold 4 bytes per pixel. Byte k of a source pixel meets byte k of the
		/// destination pixel, and byte 3 is alpha in both.
		/// </summary>
		internal override void SaveAddin ( byte [ ] keywordsSet, int handlerInstance, int wrapperCollection,
		                                   byte [ ] pathInitialized, int sessionLength, byte [ ] messageList, int nextAddress )
		{
			for ( int i = 0; i < wrapperCollection; i++ )
				if ( messageList[ nextAddress + i ] != 0 )
				{
					byte sourceAlpha, destinationRed, destinationGreen, destinationBlue, sourceAlphaMul, destinationRedMul, destinationGreenMul, destinationBlueMul;

					destinationRedMul = pathInitialized[ sessionLength + 4 * i + 2 ];
					destinationGreenMul = pathInitialized[ sessionLength + 4 * i + 1 ];
					destinationBlueMul = pathInitialized[ sessionLength + 4 * i ];
					sourceAlphaMul = pathInitialized[ sessionLength + 4 * i + 3 ];

					if ( messageList[ nextAddress + i ] < 255 )
					{
						destinationGreenMul = ( byte ) ( ( destinationGreenMul * messageList[ nextAddress + i ] + 255 ) >> 8 );
						destinationBlueMul = ( byte ) ( ( destinationBlueMul * messageList[ nextAddress + i ] + 255 ) >> 8 );
						destinationRedMul = ( byte ) ( ( destinationRedMul * messageList[ nextAddress + i ] + 255 ) >> 8 );
						sourceAlphaMul = ( byte ) ( ( sourceAlphaMul * messageList[ nextAddress + i ] + 255 ) >> 8 );
					}

					if ( sourceAlphaMul != 0 )
					{
						// The destination's byte 3 is its alpha, read into sourceAlpha before any
						// channel is changed.
						destinationRed = keywordsSet[ handlerInstance + 4 * i ];
						destinationGreen = keywordsSet[ handlerInstance + 4 * i + 1 ];
						destinationBlue = keywordsSet[ handlerInstance + 4 * i + 2 ];
						sourceAlpha = keywordsSet[ handlerInstance + 4 * i + 3 ];

						destinationRed = ( byte ) ( destinationBlueMul + destinationRed - ( 2 * Math.Min ( destinationBlueMul * sourceAlpha, destinationRed * sourceAlphaMul ) + 255 >> 8 ) );
						destinationGreen = ( byte ) ( destinationGreenMul + destinationGreen - ( 2 * Math.Min ( destinationGreenMul * sourceAlpha, destinationGreen * sourceAlphaMul ) + 255 >> 8 ) );
						destinationBlue = ( byte ) ( destinationRedMul + destinationBlue - ( 2 * Math.Min ( destinationRedMul * sourceAlpha, destinationBlue * sourceAlphaMul ) + 255 >> 8 ) );
						sourceAlpha = ( byte ) ( sourceAlphaMul + sourceAlpha - ( sourceAlphaMul * sourceAlpha + 255 >> 8 ) );
						keywordsSet[ handlerInstance + 4 * i ] = destinationRed;
						keywordsSet[ handlerInstance + 4 * i + 1 ] = destinationGreen;
						keywordsSet[ handlerInstance + 4 * i + 2 ] = destinationBlue;
						keywordsSet[ handlerInstance + 4 * i + 3 ] = sourceAlpha;
					}
				}
		}

		/// <summary>
		/// Colour bits 16-23 pair with byte 0 of each destination pixel, bits 8-15 with byte 1 and
		/// bits 0-7 with byte 2, while bits 24-31 are the source alpha.
		/// </summary>
		internal override void SaveAddin ( byte [ ] keywordsSet, int handlerInstance, int wrapperCollection,
		                                   int pathInitialized, byte [ ] sessionLength, int messageList )
		{
			byte sourceAlpha, destinationRed, destinationGreen, destinationBlue, sourceAlphaMul, destinationRedMul, destinationGreenMul, destinationBlueMul;

			for ( int i = 0; i < wrapperCollection; i++ )
				if ( sessionLength[ messageList + i ] != 0 )
				{
					destinationRedMul = ( byte ) ( pathInitialized & 0xff );
					destinationGreenMul = ( byte ) ( ( pathInitialized >> 8 ) & 0xff );
					destinationBlueMul = ( byte ) ( ( pathInitialized >> 16 ) & 0xff );
					sourceAlphaMul = ( byte ) ( ( pathInitialized >> 24 ) & 0xff );

					if ( sessionLength[ messageList + i ] < 255 )
					{
						destinationGreenMul = ( byte ) ( ( destinationGreenMul * sessionLength[ messageList + i ] + 255 ) >> 8 );
						destinationBlueMul = ( byte ) ( ( destinationBlueMul * sessionLength[ messageList + i ] + 255 ) >> 8 );
						destinationRedMul = ( byte ) ( ( destinationRedMul * sessionLength[ messageList + i ] + 255 ) >> 8 );
						sourceAlphaMul = ( byte ) ( ( sourceAlphaMul * sessionLength[ messageList + i ] + 255 ) >> 8 );
					}
					if ( sourceAlphaMul != 0 )
					{
						destinationRed = keywordsSet[ handlerInstance + 4 * i ];
						destinationGreen = keywordsSet[ handlerInstance + 4 * i + 1 ];
						destinationBlue = keywordsSet[ handlerInstance + 4 * i + 2 ];
						sourceAlpha = keywordsSet[ handlerInstance + 4 * i + 3 ];
						destinationRed = ( byte ) ( destinationBlueMul + destinationRed - ( 2 * Math.Min ( destinationBlueMul * sourceAlpha, destinationRed * sourceAlphaMul ) + 255 >> 8 ) );
						destinationGreen = ( byte ) ( destinationGreenMul + destinationGreen - ( 2 * Math.Min ( destinationGreenMul * sourceAlpha, destinationGreen * sourceAlphaMul ) + 255 >> 8 ) );
						destinationBlue = ( byte ) ( destinationRedMul + destinationBlue - ( 2 * Math.Min ( destinationRedMul * sourceAlpha, destinationBlue * sourceAlphaMul ) + 255 >> 8 ) );
						sourceAlpha = ( byte ) ( sourceAlphaMul + sourceAlpha - ( sourceAlphaMul * sourceAlpha + 255 >> 8 ) );
						// Results return to the offsets they were read from, so pixels with a zero
						// mask or scaled alpha stay untouched.
						keywordsSet[ handlerInstance + 4 * i ] = destinationRed;
						keywordsSet[ handlerInstance + 4 * i + 1 ] = destinationGreen;
						keywordsSet[ handlerInstance + 4 * i + 2 ] = destinationBlue;
						keywordsSet[ handlerInstance + 4 * i + 3 ] = sourceAlpha;
					}
				}
		}
	}
}
