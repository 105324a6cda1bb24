/*
 * Blends source pixels into a destination buffer in place with an exclusion-style colour formula,
 * under an 8-bit coverage mask with one byte per pixel. The four overrides of
 * DriveOptions.RemoveDevice cover two destination layouts, packed ARGB ints and four-byte pixels
 * with alpha last. Each layout takes either a per-pixel source array or one packed colour. Every
 * overload runs the same steps per pixel: skip zero coverage, scale source colour and alpha by
 * partial coverage, skip a zero scaled alpha, blend the three colour channels, merge the alphas,
 * then write the pixel back. Nothing is kept between calls.
 */
namespace MivaFen.Render.Xamarin.Android
{
    class CommandToken : global::MivaFen.Render.Xamarin.Android.DriveOptions
    {
        public CommandToken ()
        {
        }

        /// <summary>
        /// Per-pixel overload: the source is caption[colorSet + i] as packed ARGB, coverage is
        /// generatorCount[keywords + i], and the destination is currentWindow[managerLength + i],
        /// for currentMessage pixels. The caller must make all three ranges fit their arrays;
        /// otherwise indexing throws partway, after earlier pixels have already been written.
        /// </summary>
        internal override void RemoveDevice (int [] currentWindow, int managerLength, int currentMessage, int [] caption, int colorSet, byte [] generatorCount, int keywords)
        {
                        byte a, b, c, d, e, f, g, h;

            for (int i = 0; i < currentMessage; i ++)
            {
		// Zero coverage leaves the destination pixel exactly as it was.
		if (generatorCount [keywords + i] != 0)
                {
		  // The & 0xFF after >> 24 removes the sign extension that the arithmetic shift adds when
		  // alpha is 128 or more and the int is negative.
		  e = (byte) (caption [colorSet + i] >> 24 & 0xFF);
		  f = (byte) (caption [colorSet + i] >> 16 & 0xFF);
		  g = (byte) (caption [colorSet + i] >> 8 & 0xFF);
			h = (byte) (caption [colorSet + i] & 0xFF);

			// Full coverage (255) skips scaling, so the colour stays exact. Partial coverage uses
			// (x * cov + 0xFF) >> 8; for example, 200 at coverage 128 gives 25855 >> 8 = 100.
			if (generatorCount [keywords + i] < 0xFF)
                    {
			      f = (byte) (((f * generatorCount [keywords + i] + 0xFF) >> 8));
			      g = (byte) (((g * generatorCount [keywords + i] + 0xFF) >> 8));
			      h = (byte) (((h * generatorCount [keywords + i] + 0xFF) >> 8));
			      e = (byte) (((e * generatorCount [keywords + i] + 0xFF) >> 8));
			      
			}

		  // If coverage scales the source alpha to zero, the pixel is not touched.
		  if (e != 0 )
                    {
				a = (byte) (currentWindow [managerLength + i] >> 24 & 0xFF);
				b = (byte) (currentWindow [managerLength + i] >> 16 & 0xFF);
				c = (byte) (currentWindow [managerLength + i] >> 8 & 0xFF);
				 d = (byte) (currentWindow [managerLength + i] & 0xFF);

						byte aInv = (byte) (0xFF - a);
						byte eInv = (byte) (0xFF - e);

                        // Because f * a + f * aInv is always 255 * f, and likewise for b, the sum
                        // reduces to 255 * (f + b) - 2 * f * b + 0xFF. The alphas only matter
                        // through the e != 0 gate. Example: f = 200, b = 100 gives 36755 >> 8 =
                        // 143. The largest sum, 255 * 255 + 255, stays below 65536, so the shifted
                        // value fits a byte.
                        b = (byte) ((((f * a + b * e - 2 * f * b + f * aInv + b * eInv + 0xFF) >> 8)));
                        c = (byte) ((((g * a + c * e - 2 * g * c + g * aInv + c * eInv + 0xFF) >> 8)));
                        d = (byte) ((((h * a + d * e - 2 * h * d + h * aInv + d * eInv + 0xFF) >> 8)));

                        // Alpha union e + a - e * a / 255, rounded up. For e = 128 and a = 128,
                        // the product term is 16639 >> 8 = 64, so the result is 192.
                        a = (byte) ((e + a - (((e * a + 0xFF) >> 8))));

						// Alpha goes back into the top byte, so the stored int may be negative;
						// the masked reads above undo that.
						currentWindow [managerLength + i] = ((a << 24) + (b << 16) + (c << 8) + d);
		   }
				
	  	}
	   }
        }

        /// <summary>
        /// Solid-colour overload: caption is one packed ARGB colour used for every pixel, colorSet
        /// is the coverage array and generatorCount is its start offset.
        /// </summary>
        internal override void RemoveDevice (int [] currentWindow, int managerLength, int currentMessage, int caption, byte [] colorSet, int generatorCount)
        {
		           byte a, b, c, d, e, f, g, h;


		 for (int i = 0; i < currentMessage; i ++)
            {
		    	  if (colorSet [generatorCount + i] != 0)
                   {
				// The colour is unpacked again for every pixel because partial-coverage scaling
				// overwrites e to h. Unpacking it once, outside the loop, would carry the scaled
				// values into the next pixel.
				e = (byte) (caption >> 24 & 0xFF);
				f = (byte) (caption >> 16 & 0xFF);
				g = (byte) (caption >> 8 & 0xFF);
				h = (byte) (caption & 0xFF);
			       if (colorSet [generatorCount + i] < 0xFF)
                   {

				   f = (byte) (((f * colorSet [generatorCount + i] + 0xFF) >> 8));
				   g = (byte) (((g * colorSet [generatorCount + i] + 0xFF) >> 8));
				   h = (byte) (((h * colorSet [generatorCount + i] + 0xFF) >> 8));
				   e = (byte) (((e * colorSet [generatorCount + i] + 0xFF) >> 8));
			      }

		              if (e != 0 )
                        {
						a = (byte) (currentWindow [managerLength + i] >> 24 & 0xFF);
						b = (byte) (currentWindow [managerLength + i] >> 16 & 0xFF);
						c = (byte) (currentWindow [managerLength + i] >> 8 & 0xFF);
						d = (byte) (currentWindow [managerLength + i] & 0xFF);
						
						byte aInv = (byte) (0xFF - a);
						byte eInv = (byte) (0xFF - e);

                        b = (byte) ((((f * a + b * e - 2 * f * b + f * aInv + b * eInv + 0xFF) >> 8)));
                        c = (byte) ((((g * a + c * e - 2 * g * c + g * aInv + c * eInv + 0xFF) >> 8)));
                        d = (byte) ((((h * a + d * e - 2 * h * d + h * aInv + d * eInv + 0xFF) >> 8)));
						
						a = (byte) ((e + a - (((e * a + 0xFF) >> 8))));
							
						currentWindow [managerLength + i] = ((a << 24) + (b << 16) + (c << 8) + d);
				  }
				} 
	     }
        }

        /// <summary>
        /// Byte-buffer overload: destination and source both hold four bytes per pixel at offset +
        /// 4 * i, with alpha in byte 3. The first three bytes take the roles of bits 16, 8 and 0 of
        /// the int overloads. Coverage is still one byte per pixel at keywords + i.
        /// </summary>
        internal override void RemoveDevice (byte [] currentWindow, int managerLength, int currentMessage, byte [] caption, int colorSet, byte [] generatorCount, int keywords)
        {

           byte a, b, c, d, e, f, g, h;

            for (int i = 0; i < currentMessage; i ++)
            {
		    	  if (generatorCount [keywords + i] != 0)
                   {
				f = caption [colorSet + 4 * i];
				g = caption [colorSet + 4 * i + 1];
				h = caption [colorSet + 4 * i + 2];
			        e = caption [colorSet + 4 * i + 3];
			       if (generatorCount [keywords + i] < 0xFF)
                   {
       				f = (byte) (((f * generatorCount [keywords + i] + 0xFF) >> 8));
				g = (byte) (((g * generatorCount [keywords + i] + 0xFF) >> 8));
				h = (byte) (((h * generatorCount [keywords + i] + 0xFF) >> 8));
				e = (byte) (((e * generatorCount [keywords + i] + 0xFF) >> 8));
			      }

		           if (e != 0 )
                   {
				b = currentWindow [managerLength + 4 * i];
				c = currentWindow [managerLength + 4 * i + 1];
				d = currentWindow [managerLength + 4 * i + 2];
				a = currentWindow [managerLength + 4 * i + 3];

						byte aInv = (byte) (0xFF - a);
						byte eInv = (byte) (0xFF - e);

                        // Same exclusion arithmetic as the int overloads, with the same
                        // cancellation of the alpha terms.
                        b = (byte) ((((f * a + b * e - 2 * f * b + f * aInv + b * eInv + 0xFF) >> 8)));
                        c = (byte) ((((g * a + c * e - 2 * g * c + g * aInv + c * eInv + 0xFF) >> 8)));
                        d = (byte) ((((h * a + d * e - 2 * h * d + h * aInv + d * eInv + 0xFF) >> 8)));
						
						a = (byte) ((e + a - (((e * a + 0xFF) >> 8))));

			// The bytes are stored in the order they were read, with the merged alpha in byte 3.
			currentWindow [managerLength + 4 * i] = b;
			currentWindow [managerLength + 4 * i + 1] = c;
			currentWindow [managerLength + 4 * i + 2] = d;
			currentWindow [managerLength + 4 * i + 3] = a;
			       }
	     }
       }
        }

        /// <summary>
        /// Solid packed colour blended into four-byte pixels, with coverage read from
        /// colorSet[generatorCount + i].
        /// </summary>
        internal override void RemoveDevice (byte [] currentWindow, int managerLength, int currentMessage, int caption, byte [] colorSet, int generatorCount)
        {
		  byte a, b, c, d, e, f, g, h;

		   for (int i = 0; i < currentMessage; i ++)
            {
		    	  if (colorSet [generatorCount + i] != 0)
                    {
			    	  // The packed colour is re-read for each pixel so that coverage scaling on
			    	  // one pixel does not carry over to the next.
			    	  e = (byte) (caption >> 24 & 0xFF);
				      f = (byte) (caption >> 16 & 0xFF);
				      g = (byte) (caption >> 8 & 0xFF);
				      h = (byte) (caption & 0xFF);

		     if (colorSet [generatorCount + i] < 0xFF)
                    {
				      f = (byte) (((f * colorSet [generatorCount + i] + 0xFF) >> 8));
				      g = (byte) (((g * colorSet [generatorCount + i] + 0xFF) >> 8));
				      h = (byte) (((h * colorSet [generatorCount + i] + 0xFF) >> 8));
				      e = (byte) (((e * colorSet [generatorCount + i] + 0xFF) >> 8));
			      }

			  if (e != 0 )
                    {
				b = currentWindow [managerLength + 4 * i];
				c = currentWindow [managerLength + 4 * i + 1];
				d = currentWindow [managerLength + 4 * i + 2];
				a = currentWindow [managerLength + 4 * i + 3];

						byte aInv = (byte) (0xFF - a);
						byte eInv = (byte) (0xFF - e);

                        b = (byte) ((((f * a + b * e - 2 * f * b + f * aInv + b * eInv + 0xFF) >> 8)));
                        c = (byte) ((((g * a + c * e - 2 * g * c + g * aInv + c * eInv + 0xFF) >> 8)));
                        d = (byte) ((((h * a + d * e - 2 * h * d + h * aInv + d * eInv + 0xFF) >> 8)));
					
						a = (byte) ((e + a - (((e * a + 0xFF) >> 8))));
							

			currentWindow [managerLength + 4 * i] = b;
			currentWindow [managerLength + 4 * i + 1] = c;
			currentWindow [managerLength + 4 * i + 2] = d;
			currentWindow [managerLength + 4 * i + 3] = a;
			       }
				}
				}
        }
    }
}
