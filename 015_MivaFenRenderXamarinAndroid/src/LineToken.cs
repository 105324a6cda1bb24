/*
 * Hard-light blending of source pixels onto a destination buffer in place, under an 8-bit coverage
 * mask. Each colour channel picks one of two formulas by comparing twice the source channel with
 * the source alpha. RemoveDevice handles packed ARGB ints and four-byte pixels with alpha last,
 * and merges the destination alpha. ViewConnection handles three-byte pixels, and SelectSymbol
 * handles one-byte pixels fed by a two-byte value-and-alpha source; both treat the destination as
 * opaque and write no alpha. Each layout has a per-pixel source overload and a single
 * packed-colour overload, and all follow the order: skip zero coverage, scale partial coverage,
 * skip zero alpha, blend.
 */
namespace MivaFen.Render.Xamarin.Android
{
    class LineToken : global::MivaFen.Render.Xamarin.Android.DriveOptions
    {
        public LineToken ()
        {
        }

        /// <summary>
        /// Per-pixel packed ARGB source. As in the other two modes, coverage scales the colour
        /// channels as well as the alpha.
        /// </summary>
        internal override void RemoveDevice (int [] currentWindow, int managerLength, int currentMessage, int [] caption, int colorSet, byte [] generatorCount, int keywords)
        {
                        byte a, b, c, d, e, f, g, h;

            for (int i = 0; i < currentMessage; i ++)
            {
		// Zero coverage skips the pixel, leaving the destination unchanged.
		if (generatorCount [keywords + i] != 0)
                {
		  // Masking after each shift strips the sign bits that a negative packed int would carry
		  // into the alpha byte.
		  e = (byte) (caption [colorSet + i] >> 24 & 0xFF);
		  f = (byte) (caption [colorSet + i] >> 16 & 0xFF);
		  g = (byte) (caption [colorSet + i] >> 8 & 0xFF);
			h = (byte) (caption [colorSet + i] & 0xFF);

			// Coverage of 255 leaves the source exact. Lower values scale with (x * cov + 0xFF) >>
			// 8, e.g. 200 at coverage 128 becomes 100.
			if (generatorCount [keywords + i] < 0xFF)
                    {
			      // Colour takes coverage with alpha, so the 2*f < e test compares the scaled
			      // colour against the coverage-scaled alpha.
			      e = (byte) (((e * generatorCount [keywords + i] + 0xFF) >> 8));
			      f = (byte) (((f * generatorCount [keywords + i] + 0xFF) >> 8));
			      g = (byte) (((g * generatorCount [keywords + i] + 0xFF) >> 8));
			      h = (byte) (((h * generatorCount [keywords + i] + 0xFF) >> 8));
                    }

                // A source alpha of zero after scaling contributes nothing, so the destination is
                // left alone.
                if (e != 0)
                {
                    a = (byte) (currentWindow [managerLength + i] >> 24 & 0xFF);
                    b = (byte) (currentWindow [managerLength + i] >> 16 & 0xFF);
                    c = (byte) (currentWindow [managerLength + i] >> 8 & 0xFF);
                    d = (byte) (currentWindow [managerLength + i] & 0xFF);

                    byte aInv = (byte) (0xFF - a);
                    byte eInv = (byte) (0xFF - e);

                    // ae is the source alpha times the destination alpha, the starting term of the
                    // upper branch below.
                    int ae = e * a;

                    // If 2 * f < e, the result is 2 * f * b plus the non-overlap terms f * aInv
                    // and b * eInv. Otherwise it is ae - 2 * (a - b) * (e - f) plus the same
                    // terms. Example with a = e = 255 and b = 100: f = 200 takes the upper branch,
                    // 65025 - 17050 + 255 = 48230 >> 8 = 188. f = 50 takes the lower branch, 10000
                    // >> 8 = 39. The lower branch adds no 0xFF, so it rounds down.
                    b = (byte) ((2 * f < e ? 2 * f * b + f * aInv + b * eInv : ae - 2 * (a - b) * (e - f) + f * aInv + b * eInv + 0xFF) >> 8);
                    c = (byte) ((2 * g < e ? 2 * g * c + g * aInv + c * eInv : ae - 2 * (a - c) * (e - g) + g * aInv + c * eInv + 0xFF) >> 8);
                    d = (byte) ((2 * h < e ? 2 * h * d + h * aInv + d * eInv : ae - 2 * (a - d) * (e - h) + h * aInv + d * eInv + 0xFF) >> 8);

                        // Alpha union rounded up, e.g. e = 128 and a = 128 give 128 + 128 - 64 =
                        // 192.
                        a = (byte) ((e + a - (((e * a + 0xFF) >> 8))));

				// Repacks the pixel as ARGB; an alpha of 128 or more makes the int negative, which
				// the masked reads handle.
				currentWindow [managerLength + i] = (a << 24) + (b << 16) + (c << 8) + d;
		   }
				
	  	}
	   }
        }

        /// <summary>
        /// Solid colour overload of hard light into packed ARGB ints; the colour and its alpha are
        /// scaled by coverage.
        /// </summary>
        internal override void RemoveDevice (int [] currentWindow, int managerLength, int currentMessage, int caption, byte [] colorSet, int generatorCount)
        {
		           byte a, b, c, d, e, f, g, h;


		 for (int i = 0; i < currentMessage; i ++)
            {
		    	  if (colorSet [generatorCount + i] != 0)
                   {
				// Unpacked inside the loop because the coverage scaling below overwrites e to h
				// for this pixel only.
				e = (byte) (caption >> 24 & 0xFF);
				f = (byte) (caption >> 16 & 0xFF);
				g = (byte) (caption >> 8 & 0xFF);
				h = (byte) (caption & 0xFF);
			       if (colorSet [generatorCount + i] < 0xFF)
                   {

				   e = (byte) (((e * colorSet [generatorCount + i] + 0xFF) >> 8));
				   f = (byte) (((f * colorSet [generatorCount + i] + 0xFF) >> 8));
				   g = (byte) (((g * colorSet [generatorCount + i] + 0xFF) >> 8));
				   h = (byte) (((h * colorSet [generatorCount + i] + 0xFF) >> 8));
			      }

                    // The pixel is skipped when the coverage-scaled alpha is zero.
                    if (e != 0)
                    {
                        a = (byte) (currentWindow [managerLength + i] >> 24 & 0xFF);
                        b = (byte) (currentWindow [managerLength + i] >> 16 & 0xFF);
                        c = (byte) (currentWindow [managerLength + i] >> 8 & 0xFF);
                        d = (byte) (currentWindow [managerLength + i] & 0xFF);

                        byte aInv = (byte) (0xFF - a);
                        byte eInv = (byte) (0xFF - e);

                        int ae = e * a;

                        // Same two-branch hard light as the per-pixel overload; f, g, h and e
                        // already include this pixel's coverage.
                        b = (byte) ((2 * f < e ? 2 * f * b + f * aInv + b * eInv : ae - 2 * (a - b) * (e - f) + f * aInv + b * eInv + 0xFF) >> 8);
                        c = (byte) ((2 * g < e ? 2 * g * c + g * aInv + c * eInv : ae - 2 * (a - c) * (e - g) + g * aInv + c * eInv + 0xFF) >> 8);
                        d = (byte) ((2 * h < e ? 2 * h * d + h * aInv + d * eInv : ae - 2 * (a - d) * (e - h) + h * aInv + d * eInv + 0xFF) >> 8);

                        a = (byte) ((e + a - (((e * a + 0xFF) >> 8))));

                        // Destination alpha becomes the union computed just above.
                        currentWindow [managerLength + i] = (a << 24) + (b << 16) + (c << 8) + d;
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte pixels in both source and destination at offset + 4 * i, with alpha in byte 3.
        /// Coverage is one byte per pixel at keywords + i. All ranges must fit the arrays.
        /// </summary>
        internal override void RemoveDevice (byte [] currentWindow, int managerLength, int currentMessage, byte [] caption, int colorSet, byte [] generatorCount, int keywords)
        {

            byte a, b, c, d, e, f, g, h;


            for (int i = 0; i < currentMessage; i++)
            {
                if (generatorCount [keywords + i] != 0)
                {
                    // The source's first three bytes play the roles of bits 16, 8 and 0 of a
                    // packed colour; byte 3 is alpha.
                    f = caption [colorSet + 4 * i];
                    g = caption [colorSet + 4 * i + 1];
                    h = caption [colorSet + 4 * i + 2];
                    e = caption [colorSet + 4 * i + 3];
                    if (generatorCount [keywords + i] < 0xFF)
                    {
                        e = (byte) (((e * generatorCount [keywords + i] + 0xFF) >> 8));
                        f = (byte) (((f * generatorCount [keywords + i] + 0xFF) >> 8));
                        g = (byte) (((g * generatorCount [keywords + i] + 0xFF) >> 8));
                        h = (byte) (((h * generatorCount [keywords + i] + 0xFF) >> 8));
                    }

                    if (e != 0)
                    {
                        // The destination follows the same byte order, so a is read from byte 3.
                        b = currentWindow [managerLength + 4 * i];
                        c = currentWindow [managerLength + 4 * i + 1];
                        d = currentWindow [managerLength + 4 * i + 2];
                        a = currentWindow [managerLength + 4 * i + 3];

                        byte aInv = (byte) (0xFF - a);
                        byte eInv = (byte) (0xFF - e);

                        int ae = e * a;

                        // Identical hard-light branches; only the pixel storage differs from the
                        // int overloads.
                        b = (byte) ((2 * f < e ? 2 * f * b + f * aInv + b * eInv : ae - 2 * (a - b) * (e - f) + f * aInv + b * eInv + 0xFF) >> 8);
                        c = (byte) ((2 * g < e ? 2 * g * c + g * aInv + c * eInv : ae - 2 * (a - c) * (e - g) + g * aInv + c * eInv + 0xFF) >> 8);
                        d = (byte) ((2 * h < e ? 2 * h * d + h * aInv + d * eInv : ae - 2 * (a - d) * (e - h) + h * aInv + d * eInv + 0xFF) >> 8);

                        a = (byte) ((e + a - (((e * a + 0xFF) >> 8))));

                        // Written back in the same byte order, with the merged alpha last.
                        currentWindow [managerLength + 4 * i] = b;
                        currentWindow [managerLength + 4 * i + 1] = c;
                        currentWindow [managerLength + 4 * i + 2] = d;
                        currentWindow [managerLength + 4 * i + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// A single packed ARGB colour blended into four-byte pixels, with coverage taken from
        /// colorSet[generatorCount + i].
        /// </summary>
        internal override void RemoveDevice (byte [] currentWindow, int managerLength, int currentMessage, int caption, byte [] colorSet, int generatorCount)
        {
		  byte a, b, c, d, e, f, g, h;

		   for (int i = 0; i < currentMessage; i ++)
            {
		    	if (colorSet [generatorCount + i] != 0)
                {
			    	// Re-unpacked per pixel so that scaling from a partially covered pixel never
			    	// leaks into the next one.
			    	e = (byte) (caption >> 24 & 0xFF);
				    f = (byte) (caption >> 16 & 0xFF);
                    g = (byte) (caption >> 8 & 0xFF);
                    h = (byte) (caption & 0xFF);

		            if (colorSet [generatorCount + i] < 0xFF)
                    {
                        e = (byte) (((e * colorSet [generatorCount + i] + 0xFF) >> 8));
                        f = (byte) (((f * colorSet [generatorCount + i] + 0xFF) >> 8));
                        g = (byte) (((g * colorSet [generatorCount + i] + 0xFF) >> 8));
                        h = (byte) (((h * colorSet [generatorCount + i] + 0xFF) >> 8));
			        }

                    if (e != 0)
                    {
                        b = currentWindow [managerLength + 4 * i];
                        c = currentWindow [managerLength + 4 * i + 1];
                        d = currentWindow [managerLength + 4 * i + 2];
                        a = currentWindow [managerLength + 4 * i + 3];

                        byte aInv = (byte) (0xFF - a);
                        byte eInv = (byte) (0xFF - e);

                        int ae = e * a;

                        b = (byte) ((2 * f < e ? 2 * f * b + f * aInv + b * eInv : ae - 2 * (a - b) * (e - f) + f * aInv + b * eInv + 0xFF) >> 8);
                        c = (byte) ((2 * g < e ? 2 * g * c + g * aInv + c * eInv : ae - 2 * (a - c) * (e - g) + g * aInv + c * eInv + 0xFF) >> 8);
                        d = (byte) ((2 * h < e ? 2 * h * d + h * aInv + d * eInv : ae - 2 * (a - d) * (e - h) + h * aInv + d * eInv + 0xFF) >> 8);

                        // Alpha union over the stored destination alpha from byte 3.
                        a = (byte) ((e + a - (((e * a + 0xFF) >> 8))));

                        currentWindow [managerLength + 4 * i] = b;
				        currentWindow [managerLength + 4 * i + 1] = c;
				        currentWindow [managerLength + 4 * i + 2] = d;
				        currentWindow [managerLength + 4 * i + 3] = a;
			        }
				}
            }
        }

        /// <summary>
        /// ViewConnection with a per-pixel source: the destination holds three colour bytes per
        /// pixel at managerLength + 3 * i with no alpha. The source has four bytes per pixel with
        /// alpha in byte 3. Coverage is one byte per pixel.
        /// </summary>
        internal override void ViewConnection (byte [] currentWindow, int managerLength, int currentMessage, byte [] caption, int colorSet, byte [] generatorCount, int keywords)
        {
            // Destination alpha is fixed at 0xFF, so the pixel is treated as opaque. aInv is
            // therefore 0, the f * aInv term drops out, and ae is e * 255.
            byte a = 0xFF;
            byte b, c, d, e, f, g, h;

            for (int i = 0; i < currentMessage; i++)
            {
                if (generatorCount [keywords + i] != 0)
                {
                    f = caption [colorSet + 4 * i];
                    g = caption [colorSet + 4 * i + 1];
                    h = caption [colorSet + 4 * i + 2];
                    e = caption [colorSet + 4 * i + 3];

                    if (generatorCount [keywords + i] < 0xFF)
                    {
                        e = (byte) (((e * generatorCount [keywords + i] + 0xFF) >> 8));
                        f = (byte) (((f * generatorCount [keywords + i] + 0xFF) >> 8));
                        g = (byte) (((g * generatorCount [keywords + i] + 0xFF) >> 8));
                        h = (byte) (((h * generatorCount [keywords + i] + 0xFF) >> 8));
                    }

                    // Zero scaled source alpha leaves the three destination bytes unchanged.
                    if (e != 0)
                    {
                        b = currentWindow [managerLength + 3 * i];
                        c = currentWindow [managerLength + 3 * i + 1];
                        d = currentWindow [managerLength + 3 * i + 2];

                        byte aInv = (byte) (0xFF - a);
                        byte eInv = (byte) (0xFF - e);

                        int ae = e * a;

                        // With a = 255 the upper branch is e * 255 - 2 * (255 - b) * (e - f) + b *
                        // eInv. For e = 255, f = 200, b = 100 this gives 188, the same as the
                        // four-byte case.
                        b = (byte) ((2 * f < e ? 2 * f * b + f * aInv + b * eInv : ae - 2 * (a - b) * (e - f) + f * aInv + b * eInv + 0xFF) >> 8);
                        c = (byte) ((2 * g < e ? 2 * g * c + g * aInv + c * eInv : ae - 2 * (a - c) * (e - g) + g * aInv + c * eInv + 0xFF) >> 8);
                        d = (byte) ((2 * h < e ? 2 * h * d + h * aInv + d * eInv : ae - 2 * (a - d) * (e - h) + h * aInv + d * eInv + 0xFF) >> 8);

                        // Only colour bytes are written, since this layout stores no alpha.
                        currentWindow [managerLength + 3 * i] = b;
                        currentWindow [managerLength + 3 * i + 1] = c;
                        currentWindow [managerLength + 3 * i + 2] = d;
                    }
                }
            }
        }

        /// <summary>
        /// Solid packed colour onto three-byte opaque pixels; coverage comes from
        /// colorSet[generatorCount + i].
        /// </summary>
        internal override void ViewConnection (byte [] currentWindow, int managerLength, int currentMessage, int caption, byte [] colorSet, int generatorCount)
        {
            byte a = 0xFF;
            byte b, c, d, e, f, g, h;

            for (int i = 0; i < currentMessage; i++)
            {
                if (colorSet [generatorCount + i] != 0)
                {
                    // The colour is unpacked for each pixel because coverage scaling overwrites
                    // these locals.
                    e = (byte) (caption >> 24 & 0xFF);
                    f = (byte) (caption >> 16 & 0xFF);
                    g = (byte) (caption >> 8 & 0xFF);
                    h = (byte) (caption & 0xFF);

                    if (colorSet [generatorCount + i] < 0xFF)
                    {
                        e = (byte) (((e * colorSet [generatorCount + i] + 0xFF) >> 8));
                        f = (byte) (((f * colorSet [generatorCount + i] + 0xFF) >> 8));
                        g = (byte) (((g * colorSet [generatorCount + i] + 0xFF) >> 8));
                        h = (byte) (((h * colorSet [generatorCount + i] + 0xFF) >> 8));
                    }

                    if (e != 0)
                    {
                        b = currentWindow [managerLength + 3 * i];
                        c = currentWindow [managerLength + 3 * i + 1];
                        d = currentWindow [managerLength + 3 * i + 2];

                        byte aInv = (byte) (0xFF - a);
                        byte eInv = (byte) (0xFF - e);

                        int ae = e * a;

                        // Same branches as the per-pixel ViewConnection, with aInv fixed at 0.
                        b = (byte) ((2 * f < e ? 2 * f * b + f * aInv + b * eInv : ae - 2 * (a - b) * (e - f) + f * aInv + b * eInv + 0xFF) >> 8);
                        c = (byte) ((2 * g < e ? 2 * g * c + g * aInv + c * eInv : ae - 2 * (a - c) * (e - g) + g * aInv + c * eInv + 0xFF) >> 8);
                        d = (byte) ((2 * h < e ? 2 * h * d + h * aInv + d * eInv : ae - 2 * (a - d) * (e - h) + h * aInv + d * eInv + 0xFF) >> 8);

                        currentWindow [managerLength + 3 * i] = b;
                        currentWindow [managerLength + 3 * i + 1] = c;
                        currentWindow [managerLength + 3 * i + 2] = d;
                    }
                }
            }
        }

        /// <summary>
        /// SelectSymbol with a per-pixel source: the destination is one byte per pixel at
        /// managerLength + i. The source is two bytes per pixel at colorSet + 2 * i, value first
        /// and alpha second. Coverage is one byte per pixel at keywords + i.
        /// </summary>
        internal override void SelectSymbol (byte [] currentWindow, int managerLength, int currentMessage, byte [] caption, int colorSet, byte [] generatorCount, int keywords)
        {
            byte a = 0xFF;
            byte b, c, d;

            for (int i = 0; i < currentMessage; i++)
            {
                if (generatorCount [keywords + i] != 0)
                {
                    // In this method d is the source value and c the source alpha, unlike the
                    // other methods where c is a destination channel.
                    d = caption [colorSet + 2 * i];
                    c = caption [colorSet + 2 * i + 1];
                    // Partial coverage scales both the value and its alpha with the same rounding
                    // as the other methods.
                    if (generatorCount [keywords + i] < 0xFF)
                    {
                        c = (byte) (((c * generatorCount [keywords + i] + 0xFF) >> 8));
                        d = (byte) (((d * generatorCount [keywords + i] + 0xFF) >> 8));
                    }

                    // c is the source alpha here, so zero means no change.
                    if (c != 0)
                    {
                        b = currentWindow [managerLength + i];

                        byte aInv = (byte) (0xFF - a);
                        // eInv is derived from the source alpha c. aInv is 0 because a is fixed at
                        // 0xFF.
                        byte eInv = (byte) (0xFF - c);

                        int ae = c * a;

                        // Hard light on the single channel, with d as the source value and c as
                        // its alpha. Example: d = 50, c = 255, b = 100 takes the lower branch,
                        // 10000 >> 8 = 39.
                        b = (byte) ((2 * d < c ? 2 * d * b + d * aInv + b * eInv : ae - 2 * (a - b) * (c - d) + d * aInv + b * eInv + 0xFF) >> 8);

                        // Only the one destination byte is stored; there is no alpha to update.
                        currentWindow [managerLength + i] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour SelectSymbol: bits 8 to 15 of caption are the alpha and bits 0 to 7 the
        /// value. Higher bits are ignored. Coverage comes from colorSet[generatorCount + i].
        /// </summary>
        internal override void SelectSymbol (byte [] currentWindow, int managerLength, int currentMessage, int caption, byte [] colorSet, int generatorCount)
        {
            byte a = 0xFF;
            byte b, c, d;

            for (int i = 0; i < currentMessage; i++)
            {
                if (colorSet [generatorCount + i] != 0)
                {
				    // Read for each pixel so that coverage scaling stays local to the current
				    // pixel.
				    c = (byte) (caption >> 8 & 0xFF);
				    d = (byte) (caption & 0xFF);
                    if (colorSet [generatorCount + i] < 0xFF)
                    {
                        c = (byte) (((c * colorSet [generatorCount + i] + 0xFF) >> 8));
                        d = (byte) (((d * colorSet [generatorCount + i] + 0xFF) >> 8));
                    }

                    if (c != 0)
                    {
                        b = currentWindow [managerLength + i];

                        byte aInv = (byte) (0xFF - a);
                        byte eInv = (byte) (0xFF - c);

                        int ae = c * a;

                        // Same single-channel hard light as the per-pixel SelectSymbol.
                        b = (byte) ((2 * d < c ? 2 * d * b + d * aInv + b * eInv : ae - 2 * (a - b) * (c - d) + d * aInv + b * eInv + 0xFF) >> 8);

                        // Stores the blended byte in place.
                        currentWindow [managerLength + i] = b;
				    }
				} 
	     }
        }
    }
}
