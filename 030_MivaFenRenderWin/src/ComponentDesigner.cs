/*
 * Blends source pixels into destination pixels in place with integer arithmetic, one coverage byte
 * per pixel. For each channel it picks between a plain cross-weighted sum and a branch that
 * divides by the source channel, and it merges alphas as e + a - e*a/255. Each operation comes in
 * two forms: one reads per-pixel source data from its own offset, the other applies one packed
 * color to every pixel. The overloads differ only in pixel layout: packed 32-bit ints with alpha
 * in the top byte, four bytes with alpha last, three bytes with an opaque destination, one byte,
 * or two bytes with alpha second. Coverage scales the source alpha, and a pixel whose coverage or
 * scaled alpha is zero is left untouched.
 */
namespace MivaFen.Render.Win
{
	/// <summary>
	/// Overrides all ten blend overloads of ResourceProvider, so calls through an instance of this
	/// class never reach the base NotSupportedException bodies.
	/// </summary>
	internal class ComponentDesigner : ResourceProvider
	{
		public ComponentDesigner()
		{
		}

		/// <summary>
		/// Packed-int form. Pixel i reads the destination at rootVariable+i, the source at
		/// childGenerator+i and coverage at captionCache+i, and lockEnabled is the pixel count.
		/// Each slot is split into bits 24-31 (alpha), 16-23, 8-15 and 0-7, blended, and written
		/// back to the same slot.
		/// </summary>
		internal override void NavigateComponent(int[] nodeDisposed, int rootVariable, int lockEnabled, int[] nextLog, int childGenerator, byte[] variableCount, int captionCache)
		{
			byte a;
			byte b;
			byte c;
			byte d;
			byte e;
			byte f;
			byte g;
			byte h;

			for (int i = 0; i < lockEnabled; i++)
			{
				if (variableCount[captionCache + i] != 0)
				{
					e = (byte)((nextLog[childGenerator + i]) >> 24);
					f = (byte)((nextLog[childGenerator + i]) >> 16);
					g = (byte)((nextLog[childGenerator + i]) >> 8);
					h = (byte)((nextLog[childGenerator + i]));

					// A coverage of 255 keeps the source alpha as it is. Otherwise the alpha is
					// scaled with rounding: for example e=200 and coverage 128 give (25600+255)>>8
					// = 100.
					if (variableCount[captionCache + i] < 255)
					{
						e = (byte)((e * variableCount[captionCache + i] + 255) >> 8);
					}

					if (e != 0)
					{
						a = (byte)((nodeDisposed[rootVariable + i]) >> 24);
						b = (byte)((nodeDisposed[rootVariable + i]) >> 16);
						c = (byte)((nodeDisposed[rootVariable + i]) >> 8);
						d = (byte)(nodeDisposed[rootVariable + i]);

						// i1 and t are the complements of the destination and source alphas. t1-t3
						// are destination channels times source alpha, t4-t6 are source channels
						// times destination alpha, and t7 is the product of the two alphas.
						byte i1 = (byte)(255 - a);
						byte t = (byte)(255 - e);
						int t1 = b * e;
						int t2 = c * e;
						int t3 = d * e;
						int t4 = f * a;
						int t5 = g * a;
						int t6 = h * a;
						int t7 = e * a;

						// If the source channel is zero or t4+t1 <= t7, the result is f*i1 + b*t.
						// Otherwise e*(t4+t1-t7)/f is added, plus 255 for rounding. The Min with
						// 0xffff keeps the value at most 255 after the shift, so the byte cast
						// cannot wrap. The f==0 test also keeps the division from seeing zero,
						// because with a<255 and b>a the sum can exceed t7. Worked case: a=e=255,
						// b=100, f=200 gives 76500 > 65025, then 14630+255 = 14885, and 14885>>8 =
						// 58.
						b = (byte)((f == 0 || t4 + t1 <= t7 ? (f * i1 + b * t) : System.Math.Min(e * (t4 + t1 - t7) / f + f * i1 + b * t + 255, 0xffff)) >> 8);
						c = (byte)((g == 0 || t5 + t2 <= t7 ? (g * i1 + c * t) : System.Math.Min(e * (t5 + t2 - t7) / g + g * i1 + c * t + 255, 0xffff)) >> 8);
						d = (byte)((h == 0 || t6 + t3 <= t7 ? (h * i1 + d * t) : System.Math.Min(e * (t6 + t3 - t7) / h + h * i1 + d * t + 255, 0xffff)) >> 8);

						// Alpha union with rounding. For example, e=128 and a=128 give 256 -
						// ((16384+255)>>8) = 256 - 64 = 192.
						a = (byte)(e + a - ((e * a + 255) >> 8));

						// Repacks the channels in the same bit positions they were read from.
						nodeDisposed[rootVariable + i] = (a << 24) + (b << 16) + (c << 8) + d;
					}
				}
			}
		}

		/// <summary>
		/// Single-color packed form. The three color channels are unpacked once before the loop,
		/// and coverage is read at variableCount+i.
		/// </summary>
		internal override void NavigateComponent(int[] nodeDisposed, int rootVariable, int lockEnabled, int nextLog, byte[] childGenerator, int variableCount)
		{
			byte a;
			byte b;
			byte c;
			byte d;
			byte e;
			byte f = (byte)(nextLog >> 16);
			byte g = (byte)(nextLog >> 8);
			byte h = (byte)(nextLog);

			for (int i = 0; i < lockEnabled; i++)
			{
				if (childGenerator[variableCount + i] != 0)
				{
					// The alpha is reloaded for every pixel because the scaling below overwrites
					// e.
					e = (byte)(nextLog >> 24);
					if (childGenerator[variableCount + i] < 255)
					{
						e = (byte)((e * childGenerator[variableCount + i] + 255) >> 8);
					}

					if (e != 0)
					{
						a = (byte)((nodeDisposed[rootVariable + i]) >> 24);
						b = (byte)((nodeDisposed[rootVariable + i]) >> 16);
						c = (byte)((nodeDisposed[rootVariable + i]) >> 8);
						d = (byte)(nodeDisposed[rootVariable + i]);

						byte i1 = (byte)(255 - a);
						byte t = (byte)(255 - e);
						int t1 = b * e;
						int t2 = c * e;
						int t3 = d * e;
						int t4 = f * a;
						int t5 = g * a;
						int t6 = h * a;
						int t7 = e * a;

						b = (byte)((f == 0 || t4 + t1 <= t7 ? (f * i1 + b * t) : System.Math.Min(e * (t4 + t1 - t7) / f + f * i1 + b * t + 255, 0xffff)) >> 8);
						c = (byte)((g == 0 || t5 + t2 <= t7 ? (g * i1 + c * t) : System.Math.Min(e * (t5 + t2 - t7) / g + g * i1 + c * t + 255, 0xffff)) >> 8);
						d = (byte)((h == 0 || t6 + t3 <= t7 ? (h * i1 + d * t) : System.Math.Min(e * (t6 + t3 - t7) / h + h * i1 + d * t + 255, 0xffff)) >> 8);

						a = (byte)(e + a - ((e * a + 255) >> 8));

						nodeDisposed[rootVariable + i] = (a << 24) + (b << 16) + (c << 8) + d;
					}
				}
			}
		}

		/// <summary>
		/// Four-byte form. Pixel i starts at offset + 4*i, so both offsets count bytes, while
		/// coverage still advances one byte per pixel. Bytes 0-2 hold the channels that sit in bits
		/// 16-23, 8-15 and 0-7 of the packed form, and byte 3 holds alpha.
		/// </summary>
		internal override void NavigateComponent(byte[] nodeDisposed, int rootVariable, int lockEnabled, byte[] nextLog, int childGenerator, byte[] variableCount, int captionCache)
		{
			byte a;
			byte b;
			byte c;
			byte d;
			byte e;
			byte f;
			byte g;
			byte h;

			for (int i = 0; i < lockEnabled; i++)
			{
				if (variableCount[captionCache + i] != 0)
				{
					f = nextLog[childGenerator + 4 * i];
					g = nextLog[childGenerator + 4 * i + 1];
					h = nextLog[childGenerator + 4 * i + 2];
					e = nextLog[childGenerator + 4 * i + 3];

					if (variableCount[captionCache + i] < 255)
					{
						e = (byte)((e * variableCount[captionCache + i] + 255) >> 8);
					}

					if (e != 0)
					{
						b = nodeDisposed[rootVariable + 4 * i];
						c = nodeDisposed[rootVariable + 4 * i + 1];
						d = nodeDisposed[rootVariable + 4 * i + 2];
						a = nodeDisposed[rootVariable + 4 * i + 3];

						byte i1 = (byte)(255 - a);
						byte t = (byte)(255 - e);
						int t1 = b * e;
						int t2 = c * e;
						int t3 = d * e;
						int t4 = f * a;
						int t5 = g * a;
						int t6 = h * a;
						int t7 = e * a;

						b = (byte)((f == 0 || t4 + t1 <= t7 ? (f * i1 + b * t) : System.Math.Min(e * (t4 + t1 - t7) / f + f * i1 + b * t + 255, 0xffff)) >> 8);
						c = (byte)((g == 0 || t5 + t2 <= t7 ? (g * i1 + c * t) : System.Math.Min(e * (t5 + t2 - t7) / g + g * i1 + c * t + 255, 0xffff)) >> 8);
						d = (byte)((h == 0 || t6 + t3 <= t7 ? (h * i1 + d * t) : System.Math.Min(e * (t6 + t3 - t7) / h + h * i1 + d * t + 255, 0xffff)) >> 8);

						a = (byte)(e + a - ((e * a + 255) >> 8));

						// The results are written back in the same byte order they were read.
						nodeDisposed[rootVariable + 4 * i] = b;
						nodeDisposed[rootVariable + 4 * i + 1] = c;
						nodeDisposed[rootVariable + 4 * i + 2] = d;
						nodeDisposed[rootVariable + 4 * i + 3] = a;
					}

				}
			}
		}

		/// <summary>
		/// Single-color four-byte form. The color is packed as in the int overloads, and its alpha
		/// is reloaded for each pixel before coverage scaling.
		/// </summary>
		internal override void NavigateComponent(byte[] nodeDisposed, int rootVariable, int lockEnabled, int nextLog, byte[] childGenerator, int variableCount)
		{
			byte a;
			byte b;
			byte c;
			byte d;
			byte e;
			byte f = (byte)(nextLog >> 16);
			byte g = (byte)(nextLog >> 8);
			byte h = (byte)(nextLog);

			for (int i = 0; i < lockEnabled; i++)
			{
				if (childGenerator[variableCount + i] != 0)
				{
					e = (byte)(nextLog >> 24);
					if (childGenerator[variableCount + i] < 255)
					{
						e = (byte)((e * childGenerator[variableCount + i] + 255) >> 8);
					}

					if (e != 0)
					{
						b = nodeDisposed[rootVariable + 4 * i];
						c = nodeDisposed[rootVariable + 4 * i + 1];
						d = nodeDisposed[rootVariable + 4 * i + 2];
						a = nodeDisposed[rootVariable + 4 * i + 3];

						byte i1 = (byte)(255 - a);
						byte t = (byte)(255 - e);
						int t1 = b * e;
						int t2 = c * e;
						int t3 = d * e;
						int t4 = f * a;
						int t5 = g * a;
						int t6 = h * a;
						int t7 = e * a;

						b = (byte)((f == 0 || t4 + t1 <= t7 ? (f * i1 + b * t) : System.Math.Min(e * (t4 + t1 - t7) / f + f * i1 + b * t + 255, 0xffff)) >> 8);
						c = (byte)((g == 0 || t5 + t2 <= t7 ? (g * i1 + c * t) : System.Math.Min(e * (t5 + t2 - t7) / g + g * i1 + c * t + 255, 0xffff)) >> 8);
						d = (byte)((h == 0 || t6 + t3 <= t7 ? (h * i1 + d * t) : System.Math.Min(e * (t6 + t3 - t7) / h + h * i1 + d * t + 255, 0xffff)) >> 8);

						a = (byte)(e + a - ((e * a + 255) >> 8));

						nodeDisposed[rootVariable + 4 * i] = b;
						nodeDisposed[rootVariable + 4 * i + 1] = c;
						nodeDisposed[rootVariable + 4 * i + 2] = d;
						nodeDisposed[rootVariable + 4 * i + 3] = a;
					}
				}
			}
		}

		/// <summary>
		/// Three-byte destination with no stored alpha. The destination alpha is fixed at 255, so
		/// i1 is 0, and the result carries no alpha to write back.
		/// </summary>
		internal override void BuildProcess(byte[] nodeDisposed, int rootVariable, int lockEnabled, byte[] nextLog, int childGenerator, byte[] variableCount, int captionCache)
		{
			byte a = 255;
			byte b;
			byte c;
			byte d;
			byte e;
			byte f;
			byte g;
			byte h;

			for (int i = 0; i < lockEnabled; i++)
			{
				if (variableCount[captionCache + i] != 0)
				{
					f = nextLog[childGenerator + 4 * i];
					g = nextLog[childGenerator + 4 * i + 1];
					h = nextLog[childGenerator + 4 * i + 2];
					e = nextLog[childGenerator + 4 * i + 3];

					if (variableCount[captionCache + i] < 255)
					{
						e = (byte)((e * variableCount[captionCache + i] + 255) >> 8);
					}

					if (e != 0)
					{
						b = nodeDisposed[rootVariable + 3 * i];
						c = nodeDisposed[rootVariable + 3 * i + 1];
						d = nodeDisposed[rootVariable + 3 * i + 2];

						byte i1 = (byte)(255 - a);
						byte t = (byte)(255 - e);
						int t1 = b * e;
						int t2 = c * e;
						int t3 = d * e;
						int t4 = f * a;
						int t5 = g * a;
						int t6 = h * a;
						int t7 = e * a;

						// No zero test is needed before dividing. With a=255 and f=0, t4 is 0 and
						// t1 = b*e <= e*255 = t7, so the first branch is always taken. The same
						// holds for g and h.
						b = (byte)((t4 + t1 <= t7 ? (f * i1 + b * t) : (e * (t4 + t1 - t7) / f + f * i1 + b * t + 255)) >> 8);
						c = (byte)((t5 + t2 <= t7 ? (g * i1 + c * t) : (e * (t5 + t2 - t7) / g + g * i1 + c * t + 255)) >> 8);
						d = (byte)((t6 + t3 <= t7 ? (h * i1 + d * t) : (e * (t6 + t3 - t7) / h + h * i1 + d * t + 255)) >> 8);

						nodeDisposed[rootVariable + 3 * i] = b;
						nodeDisposed[rootVariable + 3 * i + 1] = c;
						nodeDisposed[rootVariable + 3 * i + 2] = d;
					}
				}
			}
		}

		/// <summary>
		/// Single color onto three-byte pixels. Unlike the other single-color overloads, a coverage
		/// below 255 scales all four color bytes, not only the alpha.
		/// </summary>
		internal override void BuildProcess(byte[] nodeDisposed, int rootVariable, int lockEnabled, int nextLog, byte[] childGenerator, int variableCount)
		{
			byte a = 255;
			byte b;
			byte c;
			byte d;
			byte e;
			byte f;
			byte g;
			byte h;

			for (int i = 0; i < lockEnabled; i++)
			{
				if (childGenerator[variableCount + i] != 0)
				{
					e = (byte)(nextLog >> 24);
					f = (byte)(nextLog >> 16);
					g = (byte)(nextLog >> 8);
					h = (byte)(nextLog);
					if (childGenerator[variableCount + i] < 255)
					{
						// Each byte is scaled with the same rounding: for example, a channel of
						// 255 at coverage 128 becomes (32640+255)>>8 = 128.
						f = (byte)((f * childGenerator[variableCount + i] + 255) >> 8);
						g = (byte)((g * childGenerator[variableCount + i] + 255) >> 8);
						h = (byte)((h * childGenerator[variableCount + i] + 255) >> 8);
						e = (byte)((e * childGenerator[variableCount + i] + 255) >> 8);
					}

					if (e != 0)
					{
						b = nodeDisposed[rootVariable + 3 * i];
						c = nodeDisposed[rootVariable + 3 * i + 1];
						d = nodeDisposed[rootVariable + 3 * i + 2];

						byte i1 = (byte)(255 - a);
						byte t = (byte)(255 - e);
						int t1 = b * e;
						int t2 = c * e;
						int t3 = d * e;
						int t4 = f * a;
						int t5 = g * a;
						int t6 = h * a;
						int t7 = e * a;

						b = (byte)((t4 + t1 <= t7 ? (f * i1 + b * t) : (e * (t4 + t1 - t7) / f + f * i1 + b * t + 255)) >> 8);
						c = (byte)((t5 + t2 <= t7 ? (g * i1 + c * t) : (e * (t5 + t2 - t7) / g + g * i1 + c * t + 255)) >> 8);
						d = (byte)((t6 + t3 <= t7 ? (h * i1 + d * t) : (e * (t6 + t3 - t7) / h + h * i1 + d * t + 255)) >> 8);

						nodeDisposed[rootVariable + 3 * i] = b;
						nodeDisposed[rootVariable + 3 * i + 1] = c;
						nodeDisposed[rootVariable + 3 * i + 2] = d;
					}
				}
			}
		}

		/// <summary>
		/// One destination byte per pixel, treated as opaque (a=255). The source has two bytes per
		/// pixel, the value at even offsets and the alpha after it.
		/// </summary>
		internal override void SplitSolution(byte[] nodeDisposed, int rootVariable, int lockEnabled, byte[] nextLog, int childGenerator, byte[] variableCount, int captionCache)
		{
			byte a = 255;
			byte b;
			byte c;
			byte d;

			for (int e = 0; e < lockEnabled; e++)
			{
				if (variableCount[captionCache + e] != 0)
				{
					d = nextLog[childGenerator + 2 * e];
					c = nextLog[childGenerator + 2 * e + 1];

					if (variableCount[captionCache + e] < 255)
					{
						c = (byte)((c * variableCount[captionCache + e] + 255) >> 8);
					}

					if (c != 0)
					{
						b = nodeDisposed[rootVariable + e];

						byte i1 = (byte)(255 - a);
						byte t = (byte)(255 - c);
						int t1 = b * c;
						int t2 = d * a;
						int t3 = c * a;

						// With a fixed at 255, d=0 makes t2 zero and t1 = b*c <= c*255 = t3, so
						// the dividing branch is never reached with d equal to 0.
						b = (byte)((t2 + t1 <= t3 ? (d * i1 + b * t) : (c * (t2 + t1 - t3) / d + d * i1 + b * t + 255)) >> 8);

						nodeDisposed[rootVariable + e] = b;
					}
				}
			}
		}

		/// <summary>
		/// Single color for one-byte pixels. The value comes from bits 0-7 and the alpha from bits
		/// 8-15; higher bits are ignored.
		/// </summary>
		internal override void SplitSolution(byte[] nodeDisposed, int rootVariable, int lockEnabled, int nextLog, byte[] childGenerator, int variableCount)
		{
			byte a = 255;
			byte b;
			byte c;
			byte d = (byte)(nextLog);

			for (int e = 0; e < lockEnabled; e++)
			{
				if (childGenerator[variableCount + e] != 0)
				{
					// The alpha is reloaded for each pixel because coverage scaling replaces c.
					c = (byte)(nextLog >> 8);
					if (childGenerator[variableCount + e] < 255)
					{
						c = (byte)((c * childGenerator[variableCount + e] + 255) >> 8);
					}

					if (c != 0)
					{
						b = nodeDisposed[rootVariable + e];

						byte i1 = (byte)(255 - a);
						byte t = (byte)(255 - c);
						int t1 = b * c;
						int t2 = d * a;
						int t3 = c * a;

						b = (byte)((t2 + t1 <= t3 ? (d * i1 + b * t) : (c * (t2 + t1 - t3) / d + d * i1 + b * t + 255)) >> 8);

						nodeDisposed[rootVariable + e] = b;
					}
				}
			}
		}

		/// <summary>
		/// Two bytes per pixel in both destination and source, the value first and the alpha
		/// second. The destination alpha varies here, so it is merged like the packed form.
		/// </summary>
		internal override void SaveOptions(byte[] nodeDisposed, int rootVariable, int lockEnabled, byte[] nextLog, int childGenerator, byte[] variableCount, int captionCache)
		{
			byte a;
			byte b;
			byte c;
			byte d;

			for (int e = 0; e < lockEnabled; e++)
			{
				if (variableCount[captionCache + e] != 0)
				{
					d = nextLog[childGenerator + 2 * e];
					c = nextLog[childGenerator + 2 * e + 1];

					if (variableCount[captionCache + e] < 255)
					{
						c = (byte)((c * variableCount[captionCache + e] + 255) >> 8);
					}

					if (c != 0)
					{
						b = nodeDisposed[rootVariable + 2 * e];
						a = nodeDisposed[rootVariable + 2 * e + 1];

						byte i1 = (byte)(255 - a);
						byte t = (byte)(255 - c);
						int t1 = b * c;
						int t2 = d * a;
						int t3 = c * a;

						// Here the d==0 guard matters. With destination alpha 0, t3 is 0, and any
						// nonzero b*c would otherwise reach the division by d.
						b = (byte)((d == 0 || t2 + t1 <= t3 ? (d * i1 + b * t) : System.Math.Min(c * (t2 + t1 - t3) / d + d * i1 + b * t + 255, 0xffff)) >> 8);

						a = (byte)(c + a - ((c * a + 255) >> 8));

						nodeDisposed[rootVariable + 2 * e] = b;
						nodeDisposed[rootVariable + 2 * e + 1] = a;
					}
				}
			}
		}

		/// <summary>
		/// Single color onto two-byte pixels. The initial a=255 is replaced by each pixel's stored
		/// alpha before it is used.
		/// </summary>
		internal override void SaveOptions(byte[] nodeDisposed, int rootVariable, int lockEnabled, int nextLog, byte[] childGenerator, int variableCount)
		{
			byte a = 255;
			byte b;
			byte c;
			byte d = (byte)(nextLog);

			for (int e = 0; e < lockEnabled; e++)
			{
				if (childGenerator[variableCount + e] != 0)
				{
					c = (byte)(nextLog >> 8);
					if (childGenerator[variableCount + e] < 255)
					{
						c = (byte)((c * childGenerator[variableCount + e] + 255) >> 8);
					}

					if (c != 0)
					{
						b = nodeDisposed[rootVariable + 2 * e];
						a = nodeDisposed[rootVariable + 2 * e + 1];

						byte i1 = (byte)(255 - a);
						byte t = (byte)(255 - c);
						int t1 = b * c;
						int t2 = d * a;
						int t3 = c * a;

						b = (byte)((d == 0 || t2 + t1 <= t3 ? (d * i1 + b * t) : System.Math.Min(c * (t2 + t1 - t3) / d + d * i1 + b * t + 255, 0xffff)) >> 8);

						// Same rounded alpha union as the packed form, written back as the second
						// byte.
						a = (byte)(c + a - ((c * a + 255) >> 8));

						nodeDisposed[rootVariable + 2 * e] = b;
						nodeDisposed[rootVariable + 2 * e + 1] = a;
					}
				}
			}
		}
	}
}
