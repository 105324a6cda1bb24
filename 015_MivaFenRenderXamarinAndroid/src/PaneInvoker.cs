/*
 * Difference-style blending in place: each colour channel becomes f + b minus twice the rounded
 * smaller of f * a and b * e over 256, and the alphas are merged as a union, all under an 8-bit
 * coverage mask. The four overrides of DriveOptions.RemoveDevice take packed ARGB int or four-byte
 * alpha-last destinations, each with a per-pixel source array or one packed colour. Per pixel,
 * zero coverage is skipped, partial coverage scales the source, a zero scaled alpha is skipped,
 * then the pixel is blended and stored. System is imported for Math.Min.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
    class PaneInvoker : global::MivaFen.Render.Xamarin.Android.DriveOptions
    {
        public PaneInvoker ()
        {
        }

        /// <summary>
        /// Per-pixel packed ARGB source at caption[colorSet + i], coverage at
        /// generatorCount[keywords + i], destination at currentWindow[managerLength + i], for
        /// currentMessage pixels.
        /// </summary>
        internal override void RemoveDevice (int [] currentWindow, int managerLength, int currentMessage, int [] caption, int colorSet, byte [] generatorCount, int keywords)
        {
                        byte a, b, c, d, e, f, g, h;

            for (int i = 0; i < currentMessage; i ++)
            {
		// Zero coverage leaves the destination pixel untouched.
		if (generatorCount [keywords + i] != 0)
                {
		  e = (byte) (caption [colorSet + i] >> 24 & 0xFF);
		  f = (byte) (caption [colorSet + i] >> 16 & 0xFF);
		  g = (byte) (caption [colorSet + i] >> 8 & 0xFF);
			h = (byte) (caption [colorSet + i] & 0xFF);

			// Full coverage keeps the source exact. Otherwise (x * cov + 0xFF) >> 8, e.g. 200 at
			// 128 gives 100.
			if (generatorCount [keywords + i] < 0xFF)
                    {
			      f = (byte) (((f * generatorCount [keywords + i] + 0xFF) >> 8));
			      g = (byte) (((g * generatorCount [keywords + i] + 0xFF) >> 8));
			      h = (byte) (((h * generatorCount [keywords + i] + 0xFF) >> 8));
			      e = (byte) (((e * generatorCount [keywords + i] + 0xFF) >> 8));
			      
			}

		  // A coverage-scaled alpha of zero skips the pixel.
		  if (e != 0 )
                    {
				a = (byte) (currentWindow [managerLength + i] >> 24 & 0xFF);
				b = (byte) (currentWindow [managerLength + i] >> 16 & 0xFF);
				c = (byte) (currentWindow [managerLength + i] >> 8 & 0xFF);
				 d = (byte) (currentWindow [managerLength + i] & 0xFF);

                        // Each source channel is weighed by the destination alpha and each
                        // destination channel by the source alpha before Math.Min picks the
                        // smaller product. Example: f = 200, b = 100, a = e = 255 gives min 25500,
                        // then 51255 >> 8 = 200, so 300 - 200 = 100, the gap between 200 and 100.
                        b = (byte) ((f + b - ((2 * Math.Min (f *a, b * e ) + 0xFF) >> 8 )));
                        c = (byte) ((g + c - ((2 * Math.Min (g * a ,c *e ) + 0xFF) >> 8 )));
                        d = (byte) ((h + d - ((2 * Math.Min (h * a, d *e ) + 0xFF) >> 8 )));
			

                        // Alpha union, e.g. e = 128 and a = 128 give 192.
                        a = (byte) ((e + a - (((e * a + 0xFF) >> 8))));

				// Repacks as ARGB; alpha of 128 or more yields a negative int, which the masked
				// reads undo.
				currentWindow [managerLength + i] = ((a << 24) + (b << 16) + (c << 8) + d);
		   }
				
	  	}
	   }
        }

        /// <summary>
        /// Solid-colour overload: caption is one packed ARGB colour, colorSet the coverage array
        /// and generatorCount its offset.
        /// </summary>
        internal override void RemoveDevice (int [] currentWindow, int managerLength, int currentMessage, int caption, byte [] colorSet, int generatorCount)
        {
		           byte a, b, c, d, e, f, g, h;


		 for (int i = 0; i < currentMessage; i ++)
            {
		    	  if (colorSet [generatorCount + i] != 0)
                   {
				// Unpacked per pixel because partial coverage overwrites e to h.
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
						
						b = (byte) ((f + b - (((2 * Math.Min (f *a, b *e ) + 0xFF) >> 8 ))));
						c = (byte) ((g + c - (((2 * Math.Min (g * a, c *e ) + 0xFF) >> 8 ))));
						d = (byte) ((h + d - (((2 * Math.Min (h *a, d *e ) + 0xFF) >> 8 ))));

						a = (byte) ((e + a - (((e * a + 0xFF) >> 8))));
							
						currentWindow [managerLength + i] = ((a << 24) + (b << 16) + (c << 8) + d);
				  }
				} 
	     }
        }

        /// <summary>
        /// Four-byte pixels for both source and destination at offset + 4 * i, with alpha in byte
        /// 3; coverage is one byte per pixel.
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

                        // Same difference arithmetic as the int overloads, with channels read from
                        // separate bytes.
                        b = (byte) ((f + b - ((2 * Math.Min (f *a, b * e ) + 0xFF) >> 8 )));
                        c = (byte) ((g + c - ((2 * Math.Min (g * a ,c *e ) + 0xFF) >> 8 )));
                        d = (byte) ((h + d - ((2 * Math.Min (h * a, d *e ) + 0xFF) >> 8 )));
			

						a = (byte) ((e + a - (((e * a + 0xFF) >> 8))));

			// Stored in the order read, with alpha in byte 3.
			currentWindow [managerLength + 4 * i] = b;
			currentWindow [managerLength + 4 * i + 1] = c;
			currentWindow [managerLength + 4 * i + 2] = d;
			currentWindow [managerLength + 4 * i + 3] = a;
			       }
	     }
       }
        }

        /// <summary>
        /// One packed colour blended into four-byte pixels, with coverage from
        /// colorSet[generatorCount + i].
        /// </summary>
        internal override void RemoveDevice (byte [] currentWindow, int managerLength, int currentMessage, int caption, byte [] colorSet, int generatorCount)
        {
		  byte a, b, c, d, e, f, g, h;

		   for (int i = 0; i < currentMessage; i ++)
            {
		    	  if (colorSet [generatorCount + i] != 0)
                    {
			    	  // Re-read for each pixel so that scaling from one pixel does not reach the
			    	  // next.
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

						b = (byte) ((f + b - ((2 * Math.Min (f *a, b * e ) + 0xFF) >> 8 )));
						c = (byte) ((g + c - ((2 * Math.Min (g * a, c *e ) + 0xFF) >> 8 )));
						d = (byte) ((h + d - ((2 * Math.Min (h *a, d *e ) + 0xFF) >> 8 )));
						a = (byte) ((e + a - (((e * a + 0xFF) >> 8))));

			// Writes the blended colour bytes and the merged alpha back in the same layout.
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
