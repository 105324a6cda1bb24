/*
 * Blends source pixels into a destination buffer in place, one pixel at a time, for several buffer
 * layouts declared as overridable by ResourceProvider. Each overload walks lockEnabled pixels and
 * reads one coverage byte per pixel: a coverage of 0 skips the pixel, and a coverage below 255
 * scales the source alpha. Color channels are weighted by alpha and combined as the larger of the
 * two cross-weighted products plus each side's uncovered part, so the lighter contribution wins.
 * The result is then written over the destination. Overloads whose destination stores alpha also
 * combine the two alphas and divide the color by the new alpha; the others treat the destination
 * alpha as 255.
 */
using System;
using System.Linq;
using MivaFen.Render;  

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Holds no state, so one instance can serve any number of calls. Each method writes only the
	/// destination entries inside the offset and count it is given.
	/// </summary>
	internal class ActionConverter : ResourceProvider
	{
		public ActionConverter()
		{
		}

		/// <summary>
		/// Blends packed 32-bit pixels from nextLog, starting at childGenerator, into nodeDisposed,
		/// starting at rootVariable, with coverage taken from variableCount at captionCache. Each
		/// int holds alpha in bits 24-31, red in 16-23, green in 8-15 and blue in 0-7. Every array
		/// needs at least lockEnabled entries past its offset.
		/// </summary>
		internal override void NavigateComponent(int[] nodeDisposed, int rootVariable, int lockEnabled, int[] nextLog, int childGenerator, byte[] variableCount, int captionCache)
        {
			byte a, r, g, b, A, R, G, B;
			byte T, t;
			for (int i = 0; i < lockEnabled; i++)
			{
                // A coverage of 0 leaves the destination pixel untouched, and no work is done for
                // it.
                if (variableCount[captionCache + i] != 0)
				{
					A = (byte)((nextLog[childGenerator + i] >> 24) & 0xFF);
					R = (byte)((nextLog[childGenerator + i] >> 16) & 0xFF);
					G = (byte)((nextLog[childGenerator + i] >> 8) & 0xFF);
					B = (byte)((nextLog[childGenerator + i]) & 0xFF);
                    // Full coverage of 255 keeps the source alpha as it is. Lower coverage m
                    // scales it as (A * m + 255) >> 8; for example, A 200 with m 128 gives (25600
                    // + 255) >> 8 = 100.
                    if(variableCount[captionCache + i] < 0xFF)
                    {
                    	A = (byte)(((A * variableCount[captionCache + i]) + 255) >> 8); // apply opacity
                    }
					// A source alpha that ends at 0 adds nothing. Skipping it also keeps the later
					// division away from a zero result alpha when the destination alpha is 0 too.
					if (A != 0)
					{
                       	// Weights each source channel by its alpha with +255 rounding; for
                       	// example, R 200 at A 128 gives 25855 >> 8 = 100. T, t and w hold the
                       	// weighted red, green and blue.
                       	T = (byte)((R * A) + 255 >> 8);
                    	t = (byte)((G * A) + 255 >> 8);
                    	byte w = (byte)((B * A) + 255 >> 8);
						a = (byte)((nodeDisposed[rootVariable + i] >> 24) & 0xFF);
						r = (byte)((nodeDisposed[rootVariable + i] >> 16) & 0xFF);
						g = (byte)((nodeDisposed[rootVariable + i] >> 8) & 0xFF);
						b = (byte)((nodeDisposed[rootVariable + i]) & 0xFF);		
                        // The destination channels get the same alpha weighting, using their own
                        // alpha a.
                        int p1 = r * a + 255 >> 8;
                    	int p2 = g * a + 255 >> 8;
                    	int p3 = b * a + 255 >> 8;
                    	byte ca1 = (byte)(255 - a);
                    	byte ca2 = (byte)(255 - A);
                    	// Each channel becomes max(source * a, dest * A), plus the source part
                    	// over the uncovered destination, plus the destination part over the
                    	// uncovered source, all shifted down by 8. The max keeps whichever
                    	// weighted color is larger.
                    	r = (byte)(System.Math.Max(T * a, p1 * A) + (T * ca1) + (p1 * ca2) + 255 >> 8);
                    	g = (byte)(System.Math.Max(t * a, p2 * A) + (t * ca1) + (p2 * ca2) + 255 >> 8);
                    	b = (byte)(System.Math.Max(w * a, p3 * A) + (w * ca1) + (p3 * ca2) + 255 >> 8);
						// The new alpha is A + a - A * a / 255 in integer form. It is never below
						// A, so it is at least 1 here; for example, A 100 over a 0 gives 100 -
						// (255 >> 8) = 100.
						a = (byte)(A + a - ((A * a + 255) >> 8));
						// Divides the alpha-weighted color back out by the new alpha, rounding by
						// half the alpha. The result is clamped at 255 so the byte cast cannot
						// wrap.
						r = (byte)System.Math.Min(255, (r * 255 + (a >> 1)) / a);
						g = (byte)System.Math.Min(255, (g * 255 + (a >> 1)) / a);
						b = (byte)System.Math.Min(255, (b * 255 + (a >> 1)) / a);
						// Repacks the pixel in the same alpha-red-green-blue bit layout the source
						// was read in.
						nodeDisposed[rootVariable + i] = (a << 24) + (r << 16) + (g << 8) + b;
					}
				}
			}			
        }

		/// <summary>
		/// Applies the same blend to packed int pixels, but with one packed color nextLog for every
		/// pixel and coverage read from childGenerator at variableCount. Red, green and blue are
		/// unpacked once before the loop. Alpha is reread for each pixel because the coverage step
		/// overwrites it.
		/// </summary>
		internal override void NavigateComponent(int[] nodeDisposed, int rootVariable, int lockEnabled, int nextLog, byte[] childGenerator, int variableCount)
        {
			byte a, r, g, b;
			byte R = (byte)((nextLog >> 16) & 0xFF);
			byte G = (byte)((nextLog >> 8) & 0xFF);
			byte B = (byte)((nextLog) & 0xFF);	
			byte T, t;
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
                       	T = (byte)((R * A) + 255 >> 8);
                    	t = (byte)((G * A) + 255 >> 8);
                    	byte w = (byte)((B * A) + 255 >> 8);
						a = (byte)((nodeDisposed[rootVariable + i] >> 24) & 0xFF);
						r = (byte)((nodeDisposed[rootVariable + i] >> 16) & 0xFF);
						g = (byte)((nodeDisposed[rootVariable + i] >> 8) & 0xFF);
						b = (byte)((nodeDisposed[rootVariable + i]) & 0xFF);					
                        int p1 = r * a + 255 >> 8;
                    	int p2 = g * a + 255 >> 8;
                    	int p3 = b * a + 255 >> 8;
                    	byte ca1 = (byte)(255 - a);
                    	byte ca2 = (byte)(255 - A);
                    	r = (byte)(System.Math.Max(T * a, p1 * A) + (T * ca1) + (p1 * ca2) + 255 >> 8);
                    	g = (byte)(System.Math.Max(t * a, p2 * A) + (t * ca1) + (p2 * ca2) + 255 >> 8);
                    	b = (byte)(System.Math.Max(w * a, p3 * A) + (w * ca1) + (p3 * ca2) + 255 >> 8);
						a = (byte)(A + a - ((A * a + 255) >> 8));
						r = (byte)System.Math.Min(255, (r * 255 + (a >> 1)) / a);
						g = (byte)System.Math.Min(255, (g * 255 + (a >> 1)) / a);
						b = (byte)System.Math.Min(255, (b * 255 + (a >> 1)) / a);
						nodeDisposed[rootVariable + i] = (a << 24) + (r << 16) + (g << 8) + b;
					}
				}
			}

		}

		/// <summary>
		/// Byte-array form of the blend. Both buffers hold four bytes per pixel in red, green,
		/// blue, alpha order, so pixel i sits at offset + 4 * i, while coverage stays one byte per
		/// pixel. Each buffer needs 4 * lockEnabled bytes past its offset.
		/// </summary>
		internal override void NavigateComponent(byte[] nodeDisposed, int rootVariable, int lockEnabled, byte[] nextLog, int childGenerator, byte[] variableCount, int captionCache)
        {
			byte a, r, g, b, A, R, G, B;
			byte T, t;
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
                       	T = (byte)((R * A) + 255 >> 8);
                    	t = (byte)((G * A) + 255 >> 8);
                    	byte w = (byte)((B * A) + 255 >> 8);
						r = nodeDisposed[rootVariable + (4 * i)];
						g = nodeDisposed[rootVariable + (4 * i) + 1];
						b = nodeDisposed[rootVariable + (4 * i) + 2];
						a = nodeDisposed[rootVariable + (4 * i) + 3];
                        int p1 = r * a + 255 >> 8;
                    	int p2 = g * a + 255 >> 8;
                    	int p3 = b * a + 255 >> 8;
                    	byte ca1 = (byte)(255 - a);
                    	byte ca2 = (byte)(255 - A);
                    	r = (byte)(System.Math.Max(T * a, p1 * A) + (T * ca1) + (p1 * ca2) + 255 >> 8);
                    	g = (byte)(System.Math.Max(t * a, p2 * A) + (t * ca1) + (p2 * ca2) + 255 >> 8);
                    	b = (byte)(System.Math.Max(w * a, p3 * A) + (w * ca1) + (p3 * ca2) + 255 >> 8);
						a = (byte)(A + a - ((A * a + 255) >> 8));
						r = (byte)System.Math.Min(255, (r * 255 + (a >> 1)) / a);
						g = (byte)System.Math.Min(255, (g * 255 + (a >> 1)) / a);
						b = (byte)System.Math.Min(255, (b * 255 + (a >> 1)) / a);
						// Writes the pixel back in the same red, green, blue, alpha order it was
						// read in.
						nodeDisposed[rootVariable + (4 * i)] = r;
						nodeDisposed[rootVariable + (4 * i) + 1] = g;
						nodeDisposed[rootVariable + (4 * i) + 2] = b;
						nodeDisposed[rootVariable + (4 * i) + 3] = a;
					}
				}
			}
		}

		/// <summary>
		/// Blends one packed int color, with alpha in bits 24-31 and red, green and blue below it,
		/// into a four-byte red-green-blue-alpha destination. Coverage comes from childGenerator at
		/// variableCount.
		/// </summary>
		internal override void NavigateComponent(byte[] nodeDisposed, int rootVariable, int lockEnabled, int nextLog, byte[] childGenerator, int variableCount)
        {
            byte a, r, g, b, A;
			byte R = (byte)((nextLog >> 16) & 0xFF);
			byte G = (byte)((nextLog >> 8) & 0xFF);
			byte B = (byte)((nextLog) & 0xFF);			
			byte T, t;
			for (int i = 0; i < lockEnabled; i++)
			{
                if (childGenerator[variableCount + i] != 0)
				{
					A = (byte)((nextLog >> 24) & 0xFF);
                    if(childGenerator[variableCount + i] < 0xFF)
                    {
                    	A = (byte)(((A * childGenerator[variableCount + i]) + 255) >> 8); // apply opacity
                    }
					if (A != 0)
					{
                       	T = (byte)((R * A) + 255 >> 8);
                    	t = (byte)((G * A) + 255 >> 8);
                    	byte w = (byte)((B * A) + 255 >> 8);
						r = nodeDisposed[rootVariable + (4 * i)];
						g = nodeDisposed[rootVariable + (4 * i) + 1];
						b = nodeDisposed[rootVariable + (4 * i) + 2];
						a = nodeDisposed[rootVariable + (4 * i) + 3];
                        int p1 = r * a + 255 >> 8;
                    	int p2 = g * a + 255 >> 8;
                    	int p3 = b * a + 255 >> 8;
                    	byte ca1 = (byte)(255 - a);
                    	byte ca2 = (byte)(255 - A);
                    	r = (byte)(System.Math.Max(T * a, p1 * A) + (T * ca1) + (p1 * ca2) + 255 >> 8);
                    	g = (byte)(System.Math.Max(t * a, p2 * A) + (t * ca1) + (p2 * ca2) + 255 >> 8);
                    	b = (byte)(System.Math.Max(w * a, p3 * A) + (w * ca1) + (p3 * ca2) + 255 >> 8);
						a = (byte)(A + a - ((A * a + 255) >> 8));
						r = (byte)System.Math.Min(255, (r * 255 + (a >> 1)) / a);
						g = (byte)System.Math.Min(255, (g * 255 + (a >> 1)) / a);
						b = (byte)System.Math.Min(255, (b * 255 + (a >> 1)) / a);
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
        /// destination that has no alpha channel, so destination pixel i sits at rootVariable + 3 *
        /// i.
        /// </summary>
        internal override void BuildProcess(byte[] nodeDisposed, int rootVariable, int lockEnabled, byte[] nextLog, int childGenerator, byte[] variableCount, int captionCache)
        {
			// Treating the destination as opaque makes ca1 zero and p1 equal to r; for example, r
			// 100 gives 25755 >> 8 = 100. The blend therefore reduces to max(T * 255, r * A) + r *
			// (255 - A) and needs no alpha update or division.
			byte a = 0xFF;  // alpha
			byte r, g, b, A, R, G, B;
			byte T, t;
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
                       	T = (byte)((R * A) + 255 >> 8);
                    	t = (byte)((G * A) + 255 >> 8);
                    	byte w = (byte)((B * A) + 255 >> 8);
						r = nodeDisposed[rootVariable + (3 * i)];
						g = nodeDisposed[rootVariable + (3 * i) + 1];
						b = nodeDisposed[rootVariable + (3 * i) + 2];
                        int p1 = r * a + 255 >> 8;
                    	int p2 = g * a + 255 >> 8;
                    	int p3 = b * a + 255 >> 8;
                    	byte ca1 = (byte)(255 - a);
                    	byte ca2 = (byte)(255 - A);
                    	r = (byte)(System.Math.Max(T * a, p1 * A) + (T * ca1) + (p1 * ca2) + 255 >> 8);
                    	g = (byte)(System.Math.Max(t * a, p2 * A) + (t * ca1) + (p2 * ca2) + 255 >> 8);
                    	b = (byte)(System.Math.Max(w * a, p3 * A) + (w * ca1) + (p3 * ca2) + 255 >> 8);
						// Only the three color bytes are written; the assumed destination alpha of
						// 255 is never stored.
						nodeDisposed[rootVariable + (3 * i)] = r;
						nodeDisposed[rootVariable + (3 * i) + 1] = g;
						nodeDisposed[rootVariable + (3 * i) + 2] = b;
					}
				}
			}
        }

		/// <summary>
		/// Opaque three-byte destination blend, using one packed int color for all pixels and
		/// per-pixel coverage from childGenerator at variableCount.
		/// </summary>
		internal override void BuildProcess(byte[] nodeDisposed, int rootVariable, int lockEnabled, int nextLog, byte[] childGenerator, int variableCount)
		{
			byte a = 0xFF;  // alpha			
			byte r, g, b, A;
			byte R = (byte)((nextLog >> 16) & 0xFF);
			byte G = (byte)((nextLog >> 8) & 0xFF);
			byte B = (byte)((nextLog) & 0xFF);			
			byte T, t;
			for (int i = 0; i < lockEnabled; i++)
			{
                if (childGenerator[variableCount + i] != 0)
				{
					A = (byte)((nextLog >> 24) & 0xFF);
                    if(childGenerator[variableCount + i] < 0xFF)
                    {
                    	A = (byte)(((A * childGenerator[variableCount + i]) + 255) >> 8); // apply opacity
                    }
					if (A != 0)
					{
                       	T = (byte)((R * A) + 255 >> 8);
                    	t = (byte)((G * A) + 255 >> 8);
                    	byte w = (byte)((B * A) + 255 >> 8);
						r = nodeDisposed[rootVariable + (3 * i)];
						g = nodeDisposed[rootVariable + (3 * i) + 1];
						b = nodeDisposed[rootVariable + (3 * i) + 2];
                        int p1 = r * a + 255 >> 8;
                    	int p2 = g * a + 255 >> 8;
                    	int p3 = b * a + 255 >> 8;
                    	byte ca1 = (byte)(255 - a);
                    	byte ca2 = (byte)(255 - A);
                    	r = (byte)(System.Math.Max(T * a, p1 * A) + (T * ca1) + (p1 * ca2) + 255 >> 8);
                    	g = (byte)(System.Math.Max(t * a, p2 * A) + (t * ca1) + (p2 * ca2) + 255 >> 8);
                    	b = (byte)(System.Math.Max(w * a, p3 * A) + (w * ca1) + (p3 * ca2) + 255 >> 8);
						nodeDisposed[rootVariable + (3 * i)] = r;
						nodeDisposed[rootVariable + (3 * i) + 1] = g;
						nodeDisposed[rootVariable + (3 * i) + 2] = b;
					}
				}
			}
		}

		/// <summary>
		/// Single-channel form for a one-byte-per-pixel destination assumed to be opaque. The
		/// source holds two bytes per pixel, value then alpha, and coverage is one byte per pixel.
		/// </summary>
		internal override void SplitSolution(byte[] nodeDisposed, int rootVariable, int lockEnabled, byte[] nextLog, int childGenerator, byte[] variableCount, int captionCache)
		{          
            byte a = 0xFF;  // alpha             
			byte r, A;
			byte rs, T;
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
                        T = (byte)((rs * A) + 255 >> 8);                     
						r = nodeDisposed[rootVariable + i];
                        int p1 = r * a + 255 >> 8;
                        // With a fixed at 255, this is the same max-based blend as the color
                        // overloads, applied to the single value.
                        r = (byte)(System.Math.Max(T * a, p1 * A) + (T * (255 - a)) + (p1 * (255 - A)) + 255 >> 8);
						nodeDisposed[rootVariable + i] = r;
					}
				}                  
			}		
		}

		/// <summary>
		/// Blends a single packed int into a one-byte opaque destination. The value comes from bits
		/// 0-7 and the alpha from bits 8-15; the alpha is reread for each pixel because coverage
		/// rescales it.
		/// </summary>
		internal override void SplitSolution(byte[] nodeDisposed, int rootVariable, int lockEnabled, int nextLog, byte[] childGenerator, int variableCount)
		{
            byte a = 0xFF;  // alpha             
			byte r, A;
			byte B = (byte)((nextLog) & 0xFF);
			byte T;
			for (int i = 0; i < lockEnabled; i++)
			{
                if (childGenerator[variableCount + i] != 0)
				{
					A = (byte)((nextLog >> 8) & 0xFF); // source alpha
                    if(childGenerator[variableCount + i] < 0xFF)
                    {
                    	A = (byte)(((A * childGenerator[variableCount + i]) + 255) >> 8); // apply opacity
                    }
					if (A != 0)
					{
                       T = (byte)((B * A) + 255 >> 8);
						r = nodeDisposed[rootVariable + i];
                        int p1 = r * a + 255 >> 8;
                        r = (byte)(System.Math.Max(T * a, p1 * A) + (T * (255 - a)) + (p1 * (255 - A)) + 255 >> 8);
						nodeDisposed[rootVariable + i] = r;
					}
				}                  
			}			
		}
		
		/// <summary>
		/// Blends two-byte value-alpha source pixels into a two-byte value-alpha destination. Both
		/// value and alpha are updated, and the value is divided back by the new alpha, as in the
		/// four-channel forms.
		/// </summary>
		internal override void SaveOptions(byte[] nodeDisposed, int rootVariable, int lockEnabled, byte[] nextLog, int childGenerator, byte[] variableCount, int captionCache)
		{          
            byte a, A;
			byte r, rs;
			byte T;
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
                       T = (byte)((rs * A) + 255 >> 8);
                        r = nodeDisposed[rootVariable + (2 * i)];
                        a = nodeDisposed[rootVariable + (2 * i) + 1];
                        int p1 = r * a + 255 >> 8;
                        r = (byte)(System.Math.Max(T * a, p1 * A) + (T * (255 - a)) + (p1 * (255 - A)) + 255 >> 8);
                        // Same alpha union as the color forms. The result is at least A, so the
                        // next division has a divisor of at least 1.
                        a = (byte)(A + a - ((A * a + 255) >> 8));
                        r = (byte)System.Math.Min(255, (r * 255 + (a >> 1)) / a);
						nodeDisposed[rootVariable + (2 * i)] = r;
                        nodeDisposed[rootVariable + (2 * i) + 1] = a;
					}
				}                  
			}		
		}

		/// <summary>
		/// Blends a single packed int, with the value in bits 0-7 and the alpha in bits 8-15, into
		/// a two-byte value-alpha destination.
		/// </summary>
		internal override void SaveOptions(byte[] nodeDisposed, int rootVariable, int lockEnabled, int nextLog, byte[] childGenerator, int variableCount)
		{
            byte a, r, A;
			byte B = (byte)((nextLog) & 0xFF);
			byte T;
			for (int i = 0; i < lockEnabled; i++)
			{
                if (childGenerator[variableCount + i] != 0)
				{
					A = (byte)((nextLog >> 8) & 0xFF); // source alpha
                    if(childGenerator[variableCount + i] < 0xFF)
                    {
                    	A = (byte)(((A * childGenerator[variableCount + i]) + 255) >> 8); // apply opacity
                    }
					if (A != 0)
					{
                       T = (byte)((B * A) + 255 >> 8);
                       r = nodeDisposed[rootVariable + (2 * i)];
                       a = nodeDisposed[rootVariable + (2 * i) + 1];
                       int p1 = r * a + 255 >> 8;
                       r = (byte)(System.Math.Max(T * a, p1 * A) + (T * (255 - a)) + (p1 * (255 - A)) + 255 >> 8);
                       a = (byte)(A + a - ((A * a + 255) >> 8));
                       r = (byte)System.Math.Min(255, (r * 255 + (a >> 1)) / a);
					   nodeDisposed[rootVariable + (2 * i)] = r;
                       nodeDisposed[rootVariable + (2 * i) + 1] = a;
					}
				}                  
			}			
		}
	}
}
