/*
 * Composites source pixels onto a destination buffer in place, under a per-pixel coverage mask,
 * through ten overloads that differ by pixel layout and by whether the source is a second buffer
 * or one packed color. Every overload walks windowHandle pixels and skips any pixel whose mask
 * byte is zero. When the mask is below 255 it scales the source alpha, then skips the pixel again
 * if that alpha rounds to zero. The color math is a multiply blend on premultiplied values: source
 * times destination, plus each side weighted by the other's uncovered share, with alpha combined
 * as a union where the destination has an alpha channel. FreeTreeNode handles four-channel color,
 * NavigateView three-channel color with no alpha, CloseCondition one gray byte and JoinToolbox
 * gray plus alpha; no state is kept between calls, and the caller supplies arrays and offsets that
 * keep every index in range.
 */
namespace MivaFen.Render.Win
{
	/// <summary>
	/// Overrides of the PartitionAttribute blend entry points; the class has no fields, so each
	/// call depends only on its arguments.
	/// </summary>
	internal class ConnectionHelper : PartitionAttribute
	{        
		#region Methods	

		/// <summary>
		/// Blends packed 32-bit pixels from lockLength, starting at filterAvailable, into
		/// queryEnabled, starting at optionsInitialized, with the mask read from generatorToken at
		/// nodePosition. Both array offsets count whole pixels, because each int holds alpha in
		/// bits 24 to 31, then red, green and blue.
		/// </summary>
		internal override void FreeTreeNode(int[] queryEnabled, int optionsInitialized, int windowHandle, int[] lockLength, int filterAvailable, byte[] generatorToken, int nodePosition)
		{
            byte alpha;

            byte alphaClamp;
            byte red;
            byte redDark;
            byte redLight;
            byte redBlend;
            byte green;
            byte greenDark;
            byte greenLight;
            byte greenBlend;
            byte blue;
            byte blueDark;
            byte blueLight;
            byte blueBlend;
            // windowHandle is the pixel count, so zero or a negative count leaves the destination
            // unchanged.
            for (int i = 0; i < windowHandle; i++)
			{
                // A zero mask byte leaves the destination pixel as it was, and nothing is read
                // from the source for it.
                if (generatorToken[nodePosition + i] == 0)
				{
					continue;
				}

                int sourcePixel = lockLength[filterAvailable + i];
                int destPixel = queryEnabled[optionsInitialized + i];                

                // Right-shifting a negative int fills with sign bits, so the 0xFF mask is what
                // keeps alpha in 0..255 when its top bit is set.
                alphaClamp = (byte)((sourcePixel >> 24) & 0xFF);
                redLight = (byte)((sourcePixel >> 16) & 0xFF);
                greenLight = (byte)((sourcePixel >> 8) & 0xFF);
                blueLight = (byte)(sourcePixel & 0xFF);
			 
				// (x * y + 255) >> 8 approximates x * y / 255 throughout the class, mapping 255 to
				// 255 and 0 to 0; mask 128 on alpha 200 gives (25600 + 255) >> 8 = 100. A full
				// mask skips a multiply that would leave alpha unchanged.
				if (generatorToken[nodePosition + i] < 255)     
                { 
                    alphaClamp = (byte)(((alphaClamp * generatorToken[nodePosition + i]) + 255) >> 8);
                }

                // A faint mask can round the source alpha down to zero, and that pixel is then
                // skipped just like one with a zero mask.
                if (alphaClamp == 0)
                {
                    continue;
                }

                // Source color is premultiplied by its effective alpha, so each channel is no
                // larger than alphaClamp.
                redBlend = (byte)(((redLight * alphaClamp) + 255) >> 8);
                greenBlend = (byte)(((greenLight * alphaClamp) + 255) >> 8);
                blueBlend = (byte)(((blueLight * alphaClamp) + 255) >> 8);

                alpha = (byte)((destPixel >> 24) & 0xFF);
				red = (byte)((destPixel >> 16) & 0xFF);
                green = (byte)((destPixel >> 8) & 0xFF);
                blue = (byte)(destPixel & 0xFF);

                // A transparent destination takes the plain copy in the else branch; otherwise its
                // color is premultiplied by its own alpha here.
                if (alpha != 0)
                { 
                    redDark = (byte)(((red * alpha) + 255) >> 8);
                    greenDark = (byte)(((green * alpha) + 255) >> 8);
                    blueDark = (byte)(((blue * alpha) + 255) >> 8);

                    // alphaInv and maskInv are the uncovered shares of source and destination,
                    // each in 0..255.
                    byte alphaInv = (byte)(255 - alphaClamp);
                    byte maskInv = (byte)(255 - alpha);

                    // Multiply blend: the product term darkens where both layers overlap, redBlend
                    // * maskInv keeps the source where the destination is uncovered, and redDark *
                    // alphaInv keeps the destination where the source is uncovered. Since the
                    // premultiplied channels are bounded by their alphas, the sum stays at or
                    // below 255 * 255 + 255, which shifts to at most 255 and fits a byte.
                    red = (byte)(((redBlend * redDark) + (redBlend * maskInv) + (redDark * alphaInv) + 255) >> 8);
                    green = (byte)(((greenBlend * greenDark) + (greenBlend * maskInv) + (greenDark * alphaInv) + 255) >> 8);
                    blue = (byte)(((blueBlend * blueDark) + (blueBlend * maskInv) + (blueDark * alphaInv) + 255) >> 8);

                    // Alpha is the union as + ad - as * ad / 255; for 128 and 128 that is 128 +
                    // 128 - 64 = 192.
                    alpha = (byte)(alphaClamp + alpha - (((alphaClamp * alpha) + 255) >> 8));
                }
                else
                { 
                    // Into a transparent destination the source color goes in unpremultiplied,
                    // together with its mask-scaled alpha.
                    red = redLight;
                    green = greenLight;
                    blue = blueLight;
                    alpha = alphaClamp;
                }

                // Adding packs like a bitwise OR because the four fields don't overlap; shifts are
                // not overflow-checked in C#, so an alpha of 128 or more simply sets the sign bit.
                queryEnabled[optionsInitialized + i] = ((alpha << 24) + (red << 16) + (green << 8) + blue);
			}
		}

		/// <summary>
		/// Same blend with one packed ARGB color in lockLength for every pixel, masked by
		/// filterAvailable from index generatorToken.
		/// </summary>
		internal override void FreeTreeNode(int[] queryEnabled, int optionsInitialized, int windowHandle, int lockLength, byte[] filterAvailable, int generatorToken)
		{
            byte alpha;

            byte red;
            byte redDark;
            byte redLight;
            byte redBlend;
            byte green;
            byte greenDark;
            byte greenLight;
            byte greenBlend;
            byte blue;
            byte blueDark;
            byte blueLight;
            byte blueBlend;
			byte alphaClamp;
            // The color channels are constant, so they are unpacked once before the loop. Alpha is
            // re-read inside the loop because mask scaling overwrites alphaClamp on each pass.
            redLight = (byte)((lockLength >> 16) & 0xFF);
            greenLight = (byte)((lockLength >> 8) & 0xFF);
            blueLight = (byte)(lockLength & 0xFF);             
			
			for (int i = 0; i < windowHandle; i++)
			{						
                if (filterAvailable[generatorToken + i] == 0)
                { 
                    continue;
                }

                alphaClamp = (byte)((lockLength >> 24) & 0xFF);

				if (filterAvailable[generatorToken + i] < 255) { alphaClamp = (byte)(((alphaClamp * filterAvailable[generatorToken + i]) + 255) >> 8); }

				if (alphaClamp == 0) { continue; }

                // The destination is read only after both skip checks, so skipped pixels never
                // touch queryEnabled.
                int destPixel = queryEnabled[optionsInitialized + i];

                redBlend = (byte)(((redLight * alphaClamp) + 255) >> 8);
                greenBlend = (byte)(((greenLight * alphaClamp) + 255) >> 8);
                blueBlend = (byte)(((blueLight * alphaClamp) + 255) >> 8);

                alpha = (byte)((destPixel >> 24) & 0xFF);
                red = (byte)((destPixel >> 16) & 0xFF);
                green = (byte)((destPixel >> 8) & 0xFF);
                blue = (byte)(destPixel & 0xFF);

                if (alpha != 0)
                { 
                    redDark = (byte)(((red * alpha) + 255) >> 8);
                    greenDark = (byte)(((green * alpha) + 255) >> 8);
                    blueDark = (byte)(((blue * alpha) + 255) >> 8);

                    byte alphaInv = (byte)(255 - alphaClamp);
                    byte maskInv = (byte)(255 - alpha);

                    red = (byte)(((redBlend * redDark) + (redBlend * maskInv) + (redDark * alphaInv) + 255) >> 8);
                    green = (byte)(((greenBlend * greenDark) + (greenBlend * maskInv) + (greenDark * alphaInv) + 255) >> 8);
                    blue = (byte)(((blueBlend * blueDark) + (blueBlend * maskInv) + (blueDark * alphaInv) + 255) >> 8);

                    alpha = (byte)(alphaClamp + alpha - (((alphaClamp * alpha) + 255) >> 8));
                }
                else
                { 
                    red = redLight;
                    green = greenLight;
                    blue = blueLight;
                    alpha = alphaClamp;
                }

                queryEnabled[optionsInitialized + i] = ((alpha << 24) + (red << 16) + (green << 8) + blue);
			}
		}

        /// <summary>
        /// Byte-array form with four bytes per pixel in red, green, blue, alpha order in both
        /// buffers. filterAvailable and optionsInitialized are byte offsets, while nodePosition
        /// indexes the mask at one byte per pixel; pixel 2 with zero offsets reads source bytes 8
        /// to 11 and mask byte 2.
        /// </summary>
        internal override void FreeTreeNode(byte[] queryEnabled, int optionsInitialized, int windowHandle, byte[] lockLength, int filterAvailable, byte[] generatorToken, int nodePosition)
		{
            byte red;
            byte redDark;
            byte redLight;
            byte redBlend;
            byte green;
            byte greenDark;
            byte greenLight;
            byte greenBlend;
            byte blue;
            byte blueDark;
            byte blueLight;
            byte blueBlend;
            byte alpha;
            byte alphaClamp;
            for (int i = 0; i < windowHandle; i++)
			{
                if (generatorToken[nodePosition + i] == 0)
                { 
					continue;
                }

                int sourceOffset = filterAvailable + (i * 4);
                int destOffset = optionsInitialized + (i * 4);
               
                redLight = lockLength[sourceOffset + 0];
                greenLight = lockLength[sourceOffset + 1];
                blueLight = lockLength[sourceOffset + 2];
                // Alpha is the fourth byte, so this layout is RGBA in memory, unlike the int
                // forms, where alpha sits in the high bits.
                alphaClamp = lockLength[sourceOffset + 3];

                if (generatorToken[nodePosition + i] < 255)
                { 
                    alphaClamp = (byte)(((alphaClamp * generatorToken[nodePosition + i]) + 255) >> 8);
                }

                if (alphaClamp == 0) { continue; }

                redBlend = (byte)(((redLight * alphaClamp) + 255) >> 8);
                greenBlend = (byte)(((greenLight * alphaClamp) + 255) >> 8);
                blueBlend = (byte)(((blueLight * alphaClamp) + 255) >> 8);

                red = queryEnabled[destOffset + 0];
                green = queryEnabled[destOffset + 1];
                blue = queryEnabled[destOffset + 2];
                alpha = queryEnabled[destOffset + 3];

                if (alpha != 0)
                { 
                    redDark = (byte)(((red * alpha) + 255) >> 8);
                    greenDark = (byte)(((green * alpha) + 255) >> 8);
                    blueDark = (byte)(((blue * alpha) + 255) >> 8);

                    byte alphaInv = (byte)(255 - alphaClamp);
                    byte maskInv = (byte)(255 - alpha);

                    red = (byte)(((redBlend * redDark) + (redBlend * maskInv) + (redDark * alphaInv) + 255) >> 8);
                    green = (byte)(((greenBlend * greenDark) + (greenBlend * maskInv) + (greenDark * alphaInv) + 255) >> 8);
                    blue = (byte)(((blueBlend * blueDark) + (blueBlend * maskInv) + (blueDark * alphaInv) + 255) >> 8);

                    alpha = (byte)(alphaClamp + alpha - (((alphaClamp * alpha) + 255) >> 8));
                }
                else
                { 
                    red = redLight;
                    green = greenLight;
                    blue = blueLight;
                    alpha = alphaClamp;
                }

                // Channels are written back one byte each, so the result does not depend on how a
                // packed int would be laid out in memory.
                queryEnabled[destOffset + 0] = red;
                queryEnabled[destOffset + 1] = green;
                queryEnabled[destOffset + 2] = blue;
                queryEnabled[destOffset + 3] = alpha;
			}
		}

		/// <summary>
		/// Solid-color form of the four-byte blend. lockLength is still unpacked as alpha, red,
		/// green and blue from the high bits to the low bits, even though the buffer stores red
		/// first.
		/// </summary>
		internal override void FreeTreeNode(byte[] queryEnabled, int optionsInitialized, int windowHandle, int lockLength, byte[] filterAvailable, int generatorToken)
		{
            byte red;
            byte redDark;
            byte redLight;
            byte redBlend;
            byte green;
            byte greenDark;
            byte greenLight;
            byte greenBlend;
            byte blue;
            byte blueDark;
            byte blueLight;
            byte blueBlend;
            byte alpha;
			byte alphaClamp;
            redLight = (byte)((lockLength >> 16) & 0xFF);
            greenLight = (byte)((lockLength >> 8) & 0xFF);
            blueLight = (byte)(lockLength & 0xFF);
			for (int i = 0; i < windowHandle; i++)
			{
                if (filterAvailable[generatorToken + i] == 0)
                {
                    continue;
                }

                // Only the destination advances per pixel here, four bytes at a time; the mask
                // advances one byte.
                int destOffset = optionsInitialized + (i * 4);

                alphaClamp = (byte)((lockLength >> 24) & 0xFF);

                if (filterAvailable[generatorToken + i] < 255)
                {
                    alphaClamp = (byte)(((alphaClamp * filterAvailable[generatorToken + i]) + 255) >> 8);
                }

                if (alphaClamp == 0) { continue; }

                redBlend = (byte)(((redLight * alphaClamp) + 255) >> 8);
                greenBlend = (byte)(((greenLight * alphaClamp) + 255) >> 8);
                blueBlend = (byte)(((blueLight * alphaClamp) + 255) >> 8);

                red = queryEnabled[destOffset + 0];
                green = queryEnabled[destOffset + 1];
                blue = queryEnabled[destOffset + 2];
                alpha = queryEnabled[destOffset + 3];

                if (alpha != 0)
                {
                    redDark = (byte)(((red * alpha) + 255) >> 8);
                    greenDark = (byte)(((green * alpha) + 255) >> 8);
                    blueDark = (byte)(((blue * alpha) + 255) >> 8);

                    byte alphaInv = (byte)(255 - alphaClamp);
                    byte maskInv = (byte)(255 - alpha);

                    red = (byte)(((redBlend * redDark) + (redBlend * maskInv) + (redDark * alphaInv) + 255) >> 8);
                    green = (byte)(((greenBlend * greenDark) + (greenBlend * maskInv) + (greenDark * alphaInv) + 255) >> 8);
                    blue = (byte)(((blueBlend * blueDark) + (blueBlend * maskInv) + (blueDark * alphaInv) + 255) >> 8);

                    alpha = (byte)(alphaClamp + alpha - (((alphaClamp * alpha) + 255) >> 8));
                }
                else
                {
                    red = redLight;
                    green = greenLight;
                    blue = blueLight;
                    alpha = alphaClamp;
                }

                queryEnabled[destOffset + 0] = red;
                queryEnabled[destOffset + 1] = green;
                queryEnabled[destOffset + 2] = blue;
                queryEnabled[destOffset + 3] = alpha;
			}
		}

        /// <summary>
        /// Blends a four-byte RGBA source into a three-byte RGB destination that has no alpha
        /// channel. The destination counts as opaque: alpha is fixed at 255, so maskInv is zero and
        /// the result reduces to src * dst + dst * (255 - as), a multiply that fades back to the
        /// unchanged destination as the source alpha drops.
        /// </summary>
        internal override void NavigateView(byte[] queryEnabled, int optionsInitialized, int windowHandle, byte[] lockLength, int filterAvailable, byte[] generatorToken, int nodePosition)
		{
			byte alpha = 255;
			
            byte red;
            byte redDark;
            byte redLight;
            byte green;
            byte greenDark;
            byte greenLight;
            byte blue;
            byte blueDark;
            byte blueLight;
            byte alphaClamp;
			for (int i = 0; i < windowHandle; i++)
			{
                if (generatorToken[nodePosition + i] == 0)
				{
					continue;
				}
    
                int sourceOffset = filterAvailable + (i * 4);
                // The destination steps three bytes per pixel while the source steps four; pixel
                // 10 reads source offset +40 and writes destination offset +30.
                int destOffset = optionsInitialized + (i * 3);
                
                redLight = lockLength[sourceOffset + 0];
                greenLight = lockLength[sourceOffset + 1];
                blueLight = lockLength[sourceOffset + 2];
                alphaClamp = lockLength[sourceOffset + 3];
				
                if (generatorToken[nodePosition + i] < 255)
                { 
                    alphaClamp = (byte)(((alphaClamp * generatorToken[nodePosition + i]) + 255) >> 8);
                }

                if (alphaClamp == 0)
                {
                    continue;
                }

                // The source channels are premultiplied in place, which works because they are
                // reloaded from lockLength on every pass.
                redLight = (byte)(((redLight * alphaClamp) + 255) >> 8);
                greenLight = (byte)(((greenLight * alphaClamp) + 255) >> 8);
                blueLight = (byte)(((blueLight * alphaClamp) + 255) >> 8);

                red = queryEnabled[destOffset + 0];
                green = queryEnabled[destOffset + 1];
                blue = queryEnabled[destOffset + 2];

                // An opaque destination needs no premultiply, so its channels are used as they
                // are.
                redDark = red;
                greenDark = green;
                blueDark = blue;

                byte alphaInv = (byte)(255 - alphaClamp);
                byte maskInv = (byte)(255 - alpha);

                red = (byte)(((redLight * redDark) + (redLight * maskInv) + (redDark * alphaInv) + 255) >> 8);
                green = (byte)(((greenLight * greenDark) + (greenLight * maskInv) + (greenDark * alphaInv) + 255) >> 8);
                blue = (byte)(((blueLight * blueDark) + (blueLight * maskInv) + (blueDark * alphaInv) + 255) >> 8);
                
                queryEnabled[destOffset + 0] = red;
                queryEnabled[destOffset + 1] = green;
                queryEnabled[destOffset + 2] = blue;
			}
		}

        /// <summary>
        /// Solid-color form of the RGB blend. The premultiplied values go to separate Blend locals
        /// because redLight and the other color channels are unpacked once outside the loop and
        /// must stay unscaled for later pixels.
        /// </summary>
        internal override void NavigateView(byte[] queryEnabled, int optionsInitialized, int windowHandle, int lockLength, byte[] filterAvailable, int generatorToken)
		{
			byte alpha = 255;
			
            byte red;
            byte redDark;
            byte redLight;
            byte redBlend;
            byte green;
            byte greenDark;
            byte greenLight;
            byte greenBlend;
            byte blue;
            byte blueDark;
            byte blueLight;
            byte blueBlend;
			byte alphaClamp;
            redLight = (byte)((lockLength >> 16) & 0xFF);
            greenLight = (byte)((lockLength >> 8) & 0xFF);
            blueLight = (byte)(lockLength & 0xFF);
            for (int i = 0; i < windowHandle; i++)
			{
                if (filterAvailable[generatorToken + i] == 0)
				{
					continue;
				}

                int destOffset = optionsInitialized + (i * 3);

                alphaClamp = (byte)((lockLength >> 24) & 0xFF);

                if (filterAvailable[generatorToken + i] < 255)
                {
                    alphaClamp = (byte)(((alphaClamp * filterAvailable[generatorToken + i]) + 255) >> 8);
                }

                if (alphaClamp == 0)
                {
                    continue;
                }

                redBlend = (byte)(((redLight * alphaClamp) + 255) >> 8);
                greenBlend = (byte)(((greenLight * alphaClamp) + 255) >> 8);
                blueBlend = (byte)(((blueLight * alphaClamp) + 255) >> 8);

                red = queryEnabled[destOffset + 0];
                green = queryEnabled[destOffset + 1];
                blue = queryEnabled[destOffset + 2];

                redDark = red;
                greenDark = green;
                blueDark = blue;

                byte alphaInv = (byte)(255 - alphaClamp);
                byte maskInv = (byte)(255 - alpha);

                red = (byte)(((redBlend * redDark) + (redBlend * maskInv) + (redDark * alphaInv) + 255) >> 8);
                green = (byte)(((greenBlend * greenDark) + (greenBlend * maskInv) + (greenDark * alphaInv) + 255) >> 8);
                blue = (byte)(((blueBlend * blueDark) + (blueBlend * maskInv) + (blueDark * alphaInv) + 255) >> 8);
                
                queryEnabled[destOffset + 0] = red;
                queryEnabled[destOffset + 1] = green;
                queryEnabled[destOffset + 2] = blue;
			}
		}
        		        
        /// <summary>
        /// Grayscale blend into a one-byte-per-pixel destination from a two-byte source holding
        /// gray, then alpha. As in NavigateView, the destination counts as opaque, so only the
        /// multiply term and the destination-keeping term remain.
        /// </summary>
        internal override void CloseCondition(byte[] queryEnabled, int optionsInitialized, int windowHandle, byte[] lockLength, int filterAvailable, byte[] generatorToken, int nodePosition)
		{
			byte alpha = 255;
			byte alphaLight, alphaClamp;
			byte alphaDark;

			for (int i = 0; i < windowHandle; i++)
			{
                if (generatorToken[nodePosition + i] == 0)
				{
					continue;
				}

                // The source steps two bytes per pixel and the destination steps one.
                int sourceOffset = filterAvailable + (i * 2);
                int destOffset = optionsInitialized + i;
                
                alphaLight = lockLength[sourceOffset + 0];
                alphaClamp = lockLength[sourceOffset + 1];

                if (generatorToken[nodePosition + i] < 255)
                {
                    alphaClamp = (byte)(((alphaClamp * generatorToken[nodePosition + i]) + 255) >> 8);
                }

                if (alphaClamp == 0)
                {
                    continue;
                }

                alphaLight = (byte)(((alphaLight * alphaClamp) + 255) >> 8);
                alphaDark = queryEnabled[destOffset];

                byte alphaInv = (byte)(255 - alphaClamp);
                byte maskInv = (byte)(255 - alpha);

                alphaDark = (byte)(((alphaLight * alphaDark) + (alphaLight * maskInv) + (alphaDark * alphaInv) + 255) >> 8);

                queryEnabled[destOffset] = alphaDark;
			}
		}

        /// <summary>
        /// Solid-gray form: the low byte of lockLength is the gray level and the next byte is its
        /// alpha, and the higher bits are not read.
        /// </summary>
        internal override void CloseCondition(byte[] queryEnabled, int optionsInitialized, int windowHandle, int lockLength, byte[] filterAvailable, int generatorToken)
		{
			byte alpha = 255;
			byte alphaLight, alphaClamp;
			byte alphaDark;
			byte grayBlend;
			alphaLight = (byte)(lockLength & 0xFF);
			for (int i = 0; i < windowHandle; i++)
			{
                if (filterAvailable[generatorToken + i] == 0)
				{
					continue;
				}

                int destOffset = optionsInitialized + i;

                alphaClamp = (byte)((lockLength >> 8) & 0xFF);

                if (filterAvailable[generatorToken + i] < 255)
                {
                    alphaClamp = (byte)(((alphaClamp * filterAvailable[generatorToken + i]) + 255) >> 8);
                }

                if (alphaClamp == 0)
                {
                    continue;
                }

                // grayBlend holds the premultiplied value, so alphaLight stays unscaled for the
                // next pixel.
                grayBlend = (byte)(((alphaLight * alphaClamp) + 255) >> 8);
                alphaDark = queryEnabled[destOffset];

                byte alphaInv = (byte)(255 - alphaClamp);
                byte maskInv = (byte)(255 - alpha);

                alphaDark = (byte)(((grayBlend * alphaDark) + (grayBlend * maskInv) + (alphaDark * alphaInv) + 255) >> 8);

                queryEnabled[destOffset] = alphaDark;
			}
		}

        /// <summary>
        /// Gray-plus-alpha blend in which source and destination both use two bytes per pixel, gray
        /// then alpha, and the destination alpha is combined by union. There is no separate path
        /// for a transparent destination, and the destination gray is used as it is rather than
        /// premultiplied by its alpha as in the four-channel forms.
        /// </summary>
        internal override void JoinToolbox(byte[] queryEnabled, int optionsInitialized, int windowHandle, byte[] lockLength, int filterAvailable, byte[] generatorToken, int nodePosition)
        {
            byte alphaLight;
            byte alphaClamp;
            byte alphaDark;
            byte grayDark;
            for (int i = 0; i < windowHandle; i++)
            {
                if (generatorToken[nodePosition + i] == 0)
                { 
                    continue;
                }

                int sourceOffset = filterAvailable + (i * 2);
                // Both offsets step two bytes per pixel, so the same pixel index lines up in both
                // buffers when the offsets match.
                int destOffset = optionsInitialized + (i * 2);
                
                alphaLight = lockLength[sourceOffset + 0];
                alphaClamp = lockLength[sourceOffset + 1];
                
                if (generatorToken[nodePosition + i] < 255)
                {
                    alphaClamp = (byte)(((alphaClamp * generatorToken[nodePosition + i]) + 255) >> 8);
                }

                if (alphaClamp == 0)
                {
                    continue;
                }

                alphaLight = (byte)(((alphaLight * alphaClamp) + 255) >> 8);

                grayDark = queryEnabled[destOffset + 0];
                alphaDark = queryEnabled[destOffset + 1];

                byte grayDarkPixel = grayDark;
      
                byte alphaInv = (byte)(255 - alphaClamp);
                // maskInv comes from the destination's own alpha rather than a fixed 255, so where
                // the destination is uncovered the source shows through.
                byte maskInv = (byte)(255 - alphaDark);

                grayDark = (byte)(((alphaLight * grayDarkPixel) + (alphaLight * maskInv) + (grayDarkPixel * alphaInv) + 255) >> 8);
                // Union of the alphas, as in FreeTreeNode: 128 over 128 gives 192.
                alphaDark = (byte)(alphaClamp + alphaDark - (((alphaClamp * alphaDark) + 255) >> 8));

                queryEnabled[destOffset + 0] = grayDark;
                queryEnabled[destOffset + 1] = alphaDark;
            }
        }

        /// <summary>
        /// Solid form of the gray-plus-alpha blend, with gray in the low byte of lockLength and
        /// alpha in the next byte.
        /// </summary>
        internal override void JoinToolbox(byte[] queryEnabled, int optionsInitialized, int windowHandle, int lockLength, byte[] filterAvailable, int generatorToken)
        {
            byte alphaLight;
            byte alphaClamp;
            byte alphaDark;
            byte grayDark;
            byte grayBlend;
            alphaLight = (byte)(lockLength & 0xFF);
            for (int i = 0; i < windowHandle; i++)
            {
                if (filterAvailable[generatorToken + i] == 0)
                {
                    continue;
                }

                int destOffset = optionsInitialized + (i * 2);

                // Alpha is re-read on each pass because mask scaling overwrites alphaClamp, while
                // the gray level stays fixed from before the loop.
                alphaClamp = (byte)((lockLength >> 8) & 0xFF);

                if (filterAvailable[generatorToken + i] < 255)
                {
                    alphaClamp = (byte)(((alphaClamp * filterAvailable[generatorToken + i]) + 255) >> 8);
                }

                if (alphaClamp == 0)
                {
                    continue;
                }

                // As in the solid gray form, the scaled gray goes to grayBlend so that alphaLight
                // keeps its unscaled value for later pixels.
                grayBlend = (byte)(((alphaLight * alphaClamp) + 255) >> 8);

                grayDark = queryEnabled[destOffset + 0];
                alphaDark = queryEnabled[destOffset + 1];

                byte grayDarkPixel = grayDark;

                byte alphaInv = (byte)(255 - alphaClamp);
                byte maskInv = (byte)(255 - alphaDark);

                grayDark = (byte)(((grayBlend * grayDarkPixel) + (grayBlend * maskInv) + (grayDarkPixel * alphaInv) + 255) >> 8);
                alphaDark = (byte)(alphaClamp + alphaDark - (((alphaClamp * alphaDark) + 255) >> 8));

                queryEnabled[destOffset + 0] = grayDark;
                queryEnabled[destOffset + 1] = alphaDark;
            }
		}

		#endregion
	}
}
