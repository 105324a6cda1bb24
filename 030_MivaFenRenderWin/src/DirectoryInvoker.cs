/*
 * Blends source pixels into a destination buffer in place, with the same buffer layouts and
 * argument order as the other ResourceProvider overrides but a different per-channel rule. Each
 * overload skips pixels whose coverage byte is 0 and scales the source alpha when coverage is
 * below 255. A pixel whose scaled alpha is 0 is also skipped. For each channel, a test chooses
 * between a saturated result, used when the cross-weighted channels reach the product of the
 * alphas, and a division that brightens the destination by the source. Channels enter the formula
 * as stored, with no separate alpha weighting or division back; only the four-channel forms update
 * alpha.
 */
using MivaFen.Render;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Holds no state. Each method writes only the destination entries inside its offset and count.
    /// </summary>
    internal class DirectoryInvoker : ResourceProvider
    {
        public DirectoryInvoker()
        {
        }

        /// <summary>
        /// Packed int form, one int per pixel in both arrays: alpha in bits 24-31, and red, green
        /// and blue in the lower bytes. Coverage is one byte per pixel, read from variableCount at
        /// captionCache.
        /// </summary>
        internal override void NavigateComponent(int[] nodeDisposed, int rootVariable, int lockEnabled, int[] nextLog, int childGenerator, byte[] variableCount, int captionCache)
        {
			byte a, r, g, b, A, R, G, B;
			for (int i = 0; i < lockEnabled; i++)
			{
                if (variableCount[captionCache + i] != 0)
				{
					A = (byte)((nextLog[childGenerator + i] >> 24) & 0xFF);
					R = (byte)((nextLog[childGenerator + i] >> 16) & 0xFF);
					G = (byte)((nextLog[childGenerator + i] >> 8) & 0xFF);
					B = (byte)((nextLog[childGenerator + i]) & 0xFF);
                    if(variableCount[captionCache + i] < 0xFF)
                    {
                    	A = (byte)(((A * variableCount[captionCache + i]) + 255) >> 8); // apply opacity
                    }
					if (A != 0)
					{
						a = (byte)((nodeDisposed[rootVariable + i] >> 24) & 0xFF);
						r = (byte)((nodeDisposed[rootVariable + i] >> 16) & 0xFF);
						g = (byte)((nodeDisposed[rootVariable + i] >> 8) & 0xFF);
						b = (byte)((nodeDisposed[rootVariable + i]) & 0xFF);
						byte ca1 = (byte)(255 - a);
						byte ca2 = (byte)(255 - A);
						// p1-p3 are the destination channels times the source alpha, and p4-p6 the
						// source channels times the destination alpha. p7, the product of the two
						// alphas, is the threshold.
						int p1 = r * A;
						int p2 = g * A;
						int p3 = b * A;
						int p4 = R * a;
						int p5 = G * a;
						int p6 = B * a;
						int p7 = A * a;
						// When R*a + r*A reaches A*a, the channel takes (A*a + R*(255-a) +
						// r*(255-A) + 255) >> 8. Otherwise it divides r*A by 255 - R*256/A and
						// adds the uncovered parts. If a is 0, p7 is 0 and the first branch always
						// runs. The second branch needs a above 0 and R below A, so (R << 8) / A
						// is at most 254 and the divisor stays at least 1.
						r = (byte)((p4 + p1) >= p7 ? p7 + (R * ca1) + (r * ca2) + 255 >> 8 : (p1 / (255 - ((R << 8) / A))) + ((R * ca1) + (r * ca2) + 255 >> 8));
						g = (byte)((p5 + p2) >= p7 ? p7 + (G * ca1) + (g * ca2) + 255 >> 8 : (p2 / (255 - ((G << 8) / A))) + ((G * ca1) + (g * ca2) + 255 >> 8));
						b = (byte)((p6 + p3) >= p7 ? p7 + (B * ca1) + (b * ca2) + 255 >> 8 : (p3 / (255 - ((B << 8) / A))) + ((B * ca1) + (b * ca2) + 255 >> 8));
						// The alpha union A + a - A*a/255 is stored, while the colors are stored
						// without dividing by it.
						a = (byte)(A + a - ((A * a + 255) >> 8));
						// Repacks the pixel in the alpha-red-green-blue bit layout.
						nodeDisposed[rootVariable + i] = (a << 24) + (r << 16) + (g << 8) + b;
					}
				}
			}
        }

		/// <summary>
		/// Same rule, with one packed color nextLog for every pixel and coverage from
		/// childGenerator at variableCount. Red, green and blue are unpacked once; alpha is
		/// unpacked per pixel because coverage rescales it.
		/// </summary>
		internal override void NavigateComponent(int[] nodeDisposed, int rootVariable, int lockEnabled, int nextLog, byte[] childGenerator, int variableCount)
		{
			byte a, r, g, b;
			byte R = (byte)((nextLog >> 16) & 0xFF);
			byte G = (byte)((nextLog >> 8) & 0xFF);
			byte B = (byte)((nextLog) & 0xFF);	
 			for (int i = 0; i < lockEnabled; i++)
            {
                if (childGenerator[variableCount + i] != 0)
				{
					byte A = (byte)((nextLog >> 24) & 0xFF);
                    if(childGenerator[variableCount + i] < 0xFF)
                    {
                    	A = (byte)(((A * childGenerator[variableCount + i]) + 255) >> 8); // apply opacity
                    }           
					if (A != 0)
					{
						a = (byte)((nodeDisposed[rootVariable + i] >> 24) & 0xFF);
						r = (byte)((nodeDisposed[rootVariable + i] >> 16) & 0xFF);
						g = (byte)((nodeDisposed[rootVariable + i] >> 8) & 0xFF);
						b = (byte)((nodeDisposed[rootVariable + i]) & 0xFF);					
						byte ca1 = (byte)(255 - a);
						byte ca2 = (byte)(255 - A);
						int p1 = r * A;
						int p2 = g * A;
						int p3 = b * A;
						int p4 = R * a;
						int p5 = G * a;
						int p6 = B * a;
						int p7 = A * a;
						r = (byte)((p4 + p1) >= p7 ? p7 + (R * ca1) + (r * ca2) + 255 >> 8 : (p1 / (255 - ((R << 8) / A))) + ((R * ca1) + (r * ca2) + 255 >> 8));
						g = (byte)((p5 + p2) >= p7 ? p7 + (G * ca1) + (g * ca2) + 255 >> 8 : (p2 / (255 - ((G << 8) / A))) + ((G * ca1) + (g * ca2) + 255 >> 8));
						b = (byte)((p6 + p3) >= p7 ? p7 + (B * ca1) + (b * ca2) + 255 >> 8 : (p3 / (255 - ((B << 8) / A))) + ((B * ca1) + (b * ca2) + 255 >> 8));
						a = (byte)(A + a - ((A * a + 255) >> 8));
						nodeDisposed[rootVariable + i] = (a << 24) + (r << 16) + (g << 8) + b;
					}
				}
			}

		}

		/// <summary>
		/// Four-byte red-green-blue-alpha source and destination, with pixel i at offset + 4 * i
		/// and one coverage byte per pixel.
		/// </summary>
		internal override void NavigateComponent(byte[] nodeDisposed, int rootVariable, int lockEnabled, byte[] nextLog, int childGenerator, byte[] variableCount, int captionCache)
        {
			byte a, r, g, b, A, R, G, B;
			for (int i = 0; i < lockEnabled; i++)
			{
                if (variableCount[captionCache + i] != 0)
				{
					R = nextLog[childGenerator + (4 * i)];
					G = nextLog[childGenerator + (4 * i) + 1];
					B = nextLog[childGenerator + (4 * i) + 2];
					A = nextLog[childGenerator + (4 * i) + 3];
                    if(variableCount[captionCache + i] < 0xFF)
                    {
                    	A = (byte)(((A * variableCount[captionCache + i]) + 255) >> 8); // apply opacity                    	
                    }
					if (A != 0)
					{
						r = nodeDisposed[rootVariable + (4 * i)];
						g = nodeDisposed[rootVariable + (4 * i) + 1];
						b = nodeDisposed[rootVariable + (4 * i) + 2];
						a = nodeDisposed[rootVariable + (4 * i) + 3];
						byte ca1 = (byte)(255 - a);
						byte ca2 = (byte)(255 - A);
						int p1 = r * A;
						int p2 = g * A;
						int p3 = b * A;
						int p4 = R * a;
						int p5 = G * a;
						int p6 = B * a;
						int p7 = A * a;
						r = (byte)((p4 + p1) >= p7 ? p7 + (R * ca1) + (r * ca2) + 255 >> 8 : (p1 / (255 - ((R << 8) / A))) + ((R * ca1) + (r * ca2) + 255 >> 8));
						g = (byte)((p5 + p2) >= p7 ? p7 + (G * ca1) + (g * ca2) + 255 >> 8 : (p2 / (255 - ((G << 8) / A))) + ((G * ca1) + (g * ca2) + 255 >> 8));
						b = (byte)((p6 + p3) >= p7 ? p7 + (B * ca1) + (b * ca2) + 255 >> 8 : (p3 / (255 - ((B << 8) / A))) + ((B * ca1) + (b * ca2) + 255 >> 8));
						a = (byte)(A + a - ((A * a + 255) >> 8));
						nodeDisposed[rootVariable + (4 * i)] = r;
						nodeDisposed[rootVariable + (4 * i) + 1] = g;
						nodeDisposed[rootVariable + (4 * i) + 2] = b;
						nodeDisposed[rootVariable + (4 * i) + 3] = a;
					}
				}
			}
        }

		/// <summary>
		/// Blends one packed int color into four-byte red-green-blue-alpha pixels; all four source
		/// channels are unpacked again inside the loop.
		/// </summary>
		internal override void NavigateComponent(byte[] nodeDisposed, int rootVariable, int lockEnabled, int nextLog, byte[] childGenerator, int variableCount)
        {
            byte a, r, g, b, A, R, G, B;
			for (int i = 0; i < lockEnabled; i++)
			{
                if (childGenerator[variableCount + i] != 0)
				{
					A = (byte)((nextLog >> 24) & 0xFF);
					R = (byte)((nextLog >> 16) & 0xFF);
					G = (byte)((nextLog >> 8) & 0xFF);
					B = (byte)((nextLog) & 0xFF);
                    if(childGenerator[variableCount + i] < 0xFF)
                    {
                    	A = (byte)(((A * childGenerator[variableCount + i]) + 255) >> 8); // apply opacity
                    }
					if (A != 0)
					{
						r = nodeDisposed[rootVariable + (4 * i)];
						g = nodeDisposed[rootVariable + (4 * i) + 1];
						b = nodeDisposed[rootVariable + (4 * i) + 2];
						a = nodeDisposed[rootVariable + (4 * i) + 3];
						byte ca1 = (byte)(255 - a);
						byte ca2 = (byte)(255 - A);
						int p1 = r * A;
						int p2 = g * A;
						int p3 = b * A;
						int p4 = R * a;
						int p5 = G * a;
						int p6 = B * a;
						int p7 = A * a;
						r = (byte)((p4 + p1) >= p7 ? p7 + (R * ca1) + (r * ca2) + 255 >> 8 : (p1 / (255 - ((R << 8) / A))) + ((R * ca1) + (r * ca2) + 255 >> 8));
						g = (byte)((p5 + p2) >= p7 ? p7 + (G * ca1) + (g * ca2) + 255 >> 8 : (p2 / (255 - ((G << 8) / A))) + ((G * ca1) + (g * ca2) + 255 >> 8));
						b = (byte)((p6 + p3) >= p7 ? p7 + (B * ca1) + (b * ca2) + 255 >> 8 : (p3 / (255 - ((B << 8) / A))) + ((B * ca1) + (b * ca2) + 255 >> 8));
						a = (byte)(A + a - ((A * a + 255) >> 8));
						nodeDisposed[rootVariable + (4 * i)] = r;
						nodeDisposed[rootVariable + (4 * i) + 1] = g;
						nodeDisposed[rootVariable + (4 * i) + 2] = b;
						nodeDisposed[rootVariable + (4 * i) + 3] = a;
					}
				}
			}
        }		

        /// <summary>
        /// Blends four-byte red-green-blue-alpha source pixels into a three-byte red-green-blue
        /// destination with no alpha, whose alpha is treated as 255.
        /// </summary>
        internal override void BuildProcess(byte[] nodeDisposed, int rootVariable, int lockEnabled, byte[] nextLog, int childGenerator, byte[] variableCount, int captionCache)
        {
            byte a = 0xFF;  // alpha             
			byte r, g, b, A, R, G, B;
			for (int i = 0; i < lockEnabled; i++)
			{
                if (variableCount[captionCache + i] != 0)
				{
					R = nextLog[childGenerator + (4 * i)];
					G = nextLog[childGenerator + (4 * i) + 1];
					B = nextLog[childGenerator + (4 * i) + 2];
					A = nextLog[childGenerator + (4 * i) + 3];
                    if(variableCount[captionCache + i] < 0xFF)
                    {
                    	A = (byte)(((A * variableCount[captionCache + i]) + 255) >> 8); // apply opacity
                    }
					if (A != 0)
					{
						r = nodeDisposed[rootVariable + (3 * i)];
						g = nodeDisposed[rootVariable + (3 * i) + 1];
						b = nodeDisposed[rootVariable + (3 * i) + 2];
                   		// With a at 255, ca1 is 0 and p7 is A * 255, so any R of at least A takes
                   		// the first branch. That branch gives (A*255 + r*(255-A) + 255) >> 8; for
                   		// example, A 128 and r 100 give 45595 >> 8 = 178.
                   		byte ca1 = (byte)(255 - a);
						byte ca2 = (byte)(255 - A);
						int p1 = r * A; 
                    	int p2 = g * A;
                    	int p3 = b * A;
                    	int p4 = R * a;
                    	int p5 = G * a;
                    	int p6 = B * a;
                    	int p7 = A * a;
                        r = (byte)((p4 + p1) >= p7 ? p7 + (R * ca1) + (r * ca2) + 255 >> 8 : (p1 / (255 - ((R << 8) / A))) + ((R * ca1) + (r * ca2) + 255 >> 8));
                        g = (byte)((p5 + p2) >= p7 ? p7 + (G * ca1) + (g * ca2) + 255 >> 8 : (p2 / (255 - ((G << 8) / A))) + ((G * ca1) + (g * ca2) + 255 >> 8));
                        b = (byte)((p6 + p3) >= p7 ? p7 + (B * ca1) + (b * ca2) + 255 >> 8 : (p3 / (255 - ((B << 8) / A))) + ((B * ca1) + (b * ca2) + 255 >> 8));
       					// Only the three color bytes are stored; alpha is neither read nor
       					// written.
       					nodeDisposed[rootVariable + (3 * i)] = r;
						nodeDisposed[rootVariable + (3 * i) + 1] = g;
						nodeDisposed[rootVariable + (3 * i) + 2] = b;
					}
				}
			}
        }

		/// <summary>
		/// Opaque three-byte destination, blended with one packed int color for all pixels and
		/// coverage from childGenerator at variableCount.
		/// </summary>
		internal override void BuildProcess(byte[] nodeDisposed, int rootVariable, int lockEnabled, int nextLog, byte[] childGenerator, int variableCount)
		{
			byte a = 0xFF;  // alpha		
			byte r, g, b, A, R, G, B;
			for (int i = 0; i < lockEnabled; i++)
			{
                if (childGenerator[variableCount + i] != 0)
				{
					A = (byte)((nextLog >> 24) & 0xFF);
					R = (byte)((nextLog >> 16) & 0xFF);
					G = (byte)((nextLog >> 8) & 0xFF);
					B = (byte)((nextLog) & 0xFF);
                    if(childGenerator[variableCount + i] < 0xFF)
                    {
                    	A = (byte)(((A * childGenerator[variableCount + i]) + 255) >> 8); // apply opacity
                    }
					if (A != 0)
					{
						r = nodeDisposed[rootVariable + (3 * i)];
						g = nodeDisposed[rootVariable + (3 * i) + 1];
						b = nodeDisposed[rootVariable + (3 * i) + 2];
                   		byte ca1 = (byte)(255 - a);
						byte ca2 = (byte)(255 - A);
						int p1 = r * A; 
                    	int p2 = g * A;
                    	int p3 = b * A;
                    	int p4 = R * a;
                    	int p5 = G * a;
                    	int p6 = B * a;
                    	int p7 = A * a;
                        r = (byte)((p4 + p1) >= p7 ? p7 + (R * ca1) + (r * ca2) + 255 >> 8 : (p1 / (255 - ((R << 8) / A))) + ((R * ca1) + (r * ca2) + 255 >> 8));
                        g = (byte)((p5 + p2) >= p7 ? p7 + (G * ca1) + (g * ca2) + 255 >> 8 : (p2 / (255 - ((G << 8) / A))) + ((G * ca1) + (g * ca2) + 255 >> 8));
                        b = (byte)((p6 + p3) >= p7 ? p7 + (B * ca1) + (b * ca2) + 255 >> 8 : (p3 / (255 - ((B << 8) / A))) + ((B * ca1) + (b * ca2) + 255 >> 8));
						nodeDisposed[rootVariable + (3 * i)] = r;
						nodeDisposed[rootVariable + (3 * i) + 1] = g;
						nodeDisposed[rootVariable + (3 * i) + 2] = b;
					}
				}
			}
		}

		/// <summary>
		/// Single-value form: a one-byte destination taken as opaque and a two-byte source of value
		/// then alpha, using the same two-branch rule on the one channel.
		/// </summary>
		internal override void SplitSolution(byte[] nodeDisposed, int rootVariable, int lockEnabled, byte[] nextLog, int childGenerator, byte[] variableCount, int captionCache)
		{		          
            byte a = 0xFF;  // alpha
			byte r, A, rs;
			for (int i = 0; i < lockEnabled; i++)
			{
                if (variableCount[captionCache + i] != 0)
				{
					rs = nextLog[childGenerator + (2 * i)]; // source                    
					A = nextLog[childGenerator + (2 * i) + 1];   // source alpha
                    if(variableCount[captionCache + i] < 0xFF)
                    {
                    	A = (byte)(((A * variableCount[captionCache + i]) + 255) >> 8); // apply opacity
                    }
					if (A != 0)
					{
						r = nodeDisposed[rootVariable + i];
                		byte ca1 = (byte)(255 - a);
                		byte ca2 = (byte)(255 - A);
						int p1 = r * A;
                    	int p2 = rs * a;
                    	int p3 = A * a;
                    	// p2 + p1 reaching p3 picks the saturated branch. Otherwise r*A is divided
                    	// by 255 - rs*256/A, which stays at least 1 because that branch needs rs
                    	// below A.
                    	r = (byte)((p2 + p1) >= p3 ? p3 + (rs * ca1) + (r * ca2) + 255 >> 8 : (p1 / (255 - ((rs << 8) / A))) + ((rs * ca1) + (r * ca2) + 255 >> 8));
						nodeDisposed[rootVariable + i] = r;
					}
				}                  
			}		
		}

		/// <summary>
		/// Blends a packed int, whose bits 0-7 hold the value and bits 8-15 the alpha, into a
		/// one-byte opaque destination.
		/// </summary>
		internal override void SplitSolution(byte[] nodeDisposed, int rootVariable, int lockEnabled, int nextLog, byte[] childGenerator, int variableCount)
		{
            byte a = 0xFF;  // alpha             
			byte r, A, rs;
			for (int i = 0; i < lockEnabled; i++)
			{
                if (childGenerator[variableCount + i] != 0)
				{
					A = (byte)((nextLog >> 8) & 0xFF); // source alpha
					rs = (byte)((nextLog) & 0xFF); // source
                    if(childGenerator[variableCount + i] < 0xFF)
                    {
                    	A = (byte)(((A * childGenerator[variableCount + i]) + 255) >> 8); // apply opacity
                    }
					if (A != 0)
					{
						r = nodeDisposed[rootVariable + i];
                		byte ca1 = (byte)(255 - a);
                		byte ca2 = (byte)(255 - A);
						int p1 = r * A;
                    	int p2 = rs * a;
                    	int p3 = A * a;
                    	r = (byte)((p2 + p1) >= p3 ? p3 + (rs * ca1) + (r * ca2) + 255 >> 8 : (p1 / (255 - ((rs << 8) / A))) + ((rs * ca1) + (r * ca2) + 255 >> 8));
						nodeDisposed[rootVariable + i] = r;
					}
				}                  
			}			
		}
	}
}
