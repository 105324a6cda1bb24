/*
 * Blends source pixels into destination pixels in place using double-precision weights, with the
 * same layouts and parameter order as the other ResourceProvider subclass. The source weight per
 * pixel is source alpha times coverage over 255². Some paths compute it with integer rounding
 * first, others directly in doubles. Each channel is interpolated toward the source by that
 * weight. Where the destination keeps an alpha below 255, the new alpha is a + s - a*s in 0..1
 * terms, and the weight is divided by that new alpha, so a fully transparent destination takes the
 * source channels outright. Results pass through byte casts, which truncate rather than round.
 */
using System.Drawing.Drawing2D;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Overrides all ten blend overloads of ResourceProvider.
	/// </summary>
	internal class ControlInvoker : ResourceProvider
	{
		public ControlInvoker()
		{
		}

		/// <summary>
		/// Packed-int form. It has no separate coverage test because zero coverage gives
		/// (x*0+255)&gt;&gt;8 = 0, which the e != 0 check then skips.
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
			double i;
			double j;
			double k;

			for (int index = 0; index < lockEnabled; index++)
			{
				e = (byte)((((byte)(nextLog[childGenerator + index] >> 24)) * variableCount[captionCache + index] + 255) >> 8);

				if (e != 0)
				{
					// e reaches 255 only when both source alpha and coverage are 255, since that
					// needs sa*cov >= 65025. In that case the source int, alpha included, is
					// copied unchanged.
					if (e == 255)
					{
						nodeDisposed[rootVariable + index] = nextLog[childGenerator + index];
					}
					else
					{
						f = (byte)(nextLog[childGenerator + index] >> 16);
						g = (byte)(nextLog[childGenerator + index] >> 8);
						h = (byte)(nextLog[childGenerator + index]);

						a = (byte)(nodeDisposed[rootVariable + index] >> 24);
						b = (byte)(nodeDisposed[rootVariable + index] >> 16);
						c = (byte)(nodeDisposed[rootVariable + index] >> 8);
						d = (byte)(nodeDisposed[rootVariable + index]);

						k = ((double)e) / (double)255;

						// For a non-opaque destination, i becomes the merged alpha and k becomes
						// the source share of it. Example: destination alpha 0 makes i equal k, so
						// k/i is 1, the destination weight j is 0, and every channel takes the
						// source value.
						if (a != 255)
						{
							i = (byte)a / (double)255;
							i = i + k - i * k;
							a = (byte)(i * (double)255);
							k = k / i;
						}

						// With an opaque destination, k stays e/255. For example, e=51 gives
						// k≈0.2, so destination 100 over source 200 lands near 120 before the cast
						// truncates it.
						j = (double)1 - (double)k;
						d = (byte)(d * j + h * k);
						c = (byte)(c * j + g * k);
						b = (byte)(b * j + f * k);

						nodeDisposed[rootVariable + index] = (int)((a << 24) + (b << 16) + (c << 8) + d);
					}
				}
			}
		}

		/// <summary>
		/// Single-color packed form. The color's alpha and channels are unpacked once. f is the
		/// coverage-scaled alpha for the current pixel.
		/// </summary>
		internal override void NavigateComponent(int[] nodeDisposed, int rootVariable, int lockEnabled, int nextLog, byte[] childGenerator, int variableCount)
		{
			byte a;
			byte b;
			byte c;
			byte d;
			byte e = (byte)(nextLog >> 24);
			byte f;
			byte g = (byte)(nextLog >> 16);
			byte h = (byte)(nextLog >> 8);
			byte i = (byte)(nextLog);
			double j;
			double k;

			for (int l = 0; l < lockEnabled; l++)
			{
				f = (byte)((e * childGenerator[variableCount + l] + 255) >> 8);

				if (f != 0)
				{
					if (f == 255)
					{
						// At full effective opacity the color is written as given, without reading
						// the destination.
						nodeDisposed[rootVariable + l] = nextLog;
					}
					else
					{
						a = (byte)(nodeDisposed[rootVariable + l] >> 24);
						b = (byte)(nodeDisposed[rootVariable + l] >> 16);
						c = (byte)(nodeDisposed[rootVariable + l] >> 8);
						d = (byte)(nodeDisposed[rootVariable + l]);

						j = ((double)f) / (double)255;

						if (a != 255)
						{
							k = (double)a / (double)255;
							k = k + j - k * j;
							a = (byte)(k * (double)255);
							j = j / k;
						}

						k = (double)1 - (double)j;
						d = (byte)(d * k + i * j);
						c = (byte)(c * k + h * j);
						b = (byte)(b * k + g * j);

						nodeDisposed[rootVariable + l] = (int)((a << 24) + (b << 16) + (c << 8) + d);
					}
				}
			}
		}

		/// <summary>
		/// Four-byte form with alpha last. Zero coverage and zero source alpha are skipped
		/// separately. The weight is computed directly in doubles, and there is no copy shortcut.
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
			double i;
			double j;
			double k;
			for (int l = 0; l < lockEnabled; l++)
			{
				if (variableCount[captionCache + l] != 0)
				{
					e = nextLog[childGenerator + 4 * l + 3];

					if (e != 0)
					{
						f = nextLog[childGenerator + 4 * l];
						g = nextLog[childGenerator + 4 * l + 1];
						h = nextLog[childGenerator + 4 * l + 2];

						b = nodeDisposed[rootVariable + 4 * l];
						c = nodeDisposed[rootVariable + 4 * l + 1];
						d = nodeDisposed[rootVariable + 4 * l + 2];
						a = nodeDisposed[rootVariable + 4 * l + 3];

						// Coverage 255 and alpha 255 give exactly 65025/255/255 = 1.0, so j is 0
						// and the channels are replaced by the source.
						i = ((double)variableCount[captionCache + l] * (double)e) / (double)255 / (double)255;

						if (a != 255)
						{
							k = (double)a / (double)255;
							k = k + i - k * i;
							a = (byte)(k * (double)255);
							i = i / k;
						}

						j = (double)1 - (double)i;
						d = (byte)(d * j + h * i);
						c = (byte)(c * j + g * i);
						b = (byte)(b * j + f * i);

						nodeDisposed[rootVariable + 4 * l] = b;
						nodeDisposed[rootVariable + 4 * l + 1] = c;
						nodeDisposed[rootVariable + 4 * l + 2] = d;
						nodeDisposed[rootVariable + 4 * l + 3] = a;
					}
				}
			}
		}

		/// <summary>
		/// Single-color four-byte form. The alpha is scaled with integer rounding, and at 255 the
		/// color channels plus an alpha of 255 are stored directly.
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
			double i;
			double j;
			double k;
			for (int l = 0; l < lockEnabled; l++)
			{
				if (childGenerator[variableCount + l] != 0)
				{
					// The alpha is reloaded per pixel because the line below overwrites e with its
					// scaled value.
					e = (byte)(nextLog >> 24);

					if (e != 0)
					{
						e = (byte)((e * childGenerator[variableCount + l] + 255) >> 8);

						if (e == 255)
						{
							nodeDisposed[rootVariable + 4 * l] = f;
							nodeDisposed[rootVariable + 4 * l + 1] = g;
							nodeDisposed[rootVariable + 4 * l + 2] = h;
							nodeDisposed[rootVariable + 4 * l + 3] = e;
						}
						else
						{
							b = nodeDisposed[rootVariable + 4 * l];
							c = nodeDisposed[rootVariable + 4 * l + 1];
							d = nodeDisposed[rootVariable + 4 * l + 2];
							a = nodeDisposed[rootVariable + 4 * l + 3];

							i = (double)e / (double)255;

							if (a != 255)
							{
								k = (double)a / (double)255;
								k = k + i - k * i;
								a = (byte)(k * (double)255);
								i = i / k;
							}

							j = (double)1 - (double)i;
							d = (byte)(d * j + h * i);
							c = (byte)(c * j + g * i);
							b = (byte)(b * j + f * i);

							nodeDisposed[rootVariable + 4 * l] = b;
							nodeDisposed[rootVariable + 4 * l + 1] = c;
							nodeDisposed[rootVariable + 4 * l + 2] = d;
							nodeDisposed[rootVariable + 4 * l + 3] = a;
						}
					}
				}
			}
		}

		/// <summary>
		/// One byte per destination pixel with no alpha of its own, so this is a plain
		/// interpolation. The source pairs a value byte with an alpha byte.
		/// </summary>
		internal override void SplitSolution(byte[] nodeDisposed, int rootVariable, int lockEnabled, byte[] nextLog, int childGenerator, byte[] variableCount, int captionCache)
		{
			byte a;
			byte b;
			byte c;
			double d;
			double e;

			for (int f = 0; f < lockEnabled; f++)
			{
				if (variableCount[captionCache + f] != 0)
				{
					b = nextLog[childGenerator + 2 * f + 1];

					if (b != 0)
					{
						c = nextLog[childGenerator + 2 * f];

						a = nodeDisposed[rootVariable + f];

						d = ((double)variableCount[captionCache + f] * (double)b) / (double)255 / (double)255;
						e = (double)1 - d;
						a = (byte)(a * e + c * d);


						nodeDisposed[rootVariable + f] = a;
					}
				}
			}
		}

		/// <summary>
		/// Single color for one-byte pixels: the value comes from bits 0-7 and the alpha from bits
		/// 8-15. A zero alpha leaves every pixel untouched.
		/// </summary>
		internal override void SplitSolution(byte[] nodeDisposed, int rootVariable, int lockEnabled, int nextLog, byte[] childGenerator, int variableCount)
		{
			byte a;
			byte b = (byte)(nextLog >> 8);
			byte c = (byte)(nextLog);
			double d;
			double e;

			for (int f = 0; f < lockEnabled; f++)
			{
				if ((childGenerator[variableCount + f] != 0) && (b != 0))
				{
					a = nodeDisposed[rootVariable + f];

					d = ((double)childGenerator[variableCount + f] * (double)b) / (double)255 / (double)255;
					e = (double)1 - d;
					a = (byte)(a * e + c * d);

					nodeDisposed[rootVariable + f] = a;
				}
			}
		}

		/// <summary>
		/// Two-byte pixels, value then alpha, in both arrays. The destination alpha is merged and
		/// the weight is rescaled as in the packed form.
		/// </summary>
		internal override void SaveOptions(byte[] nodeDisposed, int rootVariable, int lockEnabled, byte[] nextLog, int childGenerator, byte[] variableCount, int captionCache)
		{
			byte a;
			byte b;
			byte c;
			byte d;
			double e;
			double f;
			double g;

			for (int h = 0; h < lockEnabled; h++)
			{
				if (variableCount[captionCache + h] != 0)
				{
					c = nextLog[childGenerator + 2 * h + 1];

					if (c != 0)
					{
						d = nextLog[childGenerator + 2 * h];
						b = nodeDisposed[rootVariable + 2 * h];
						a = nodeDisposed[rootVariable + 2 * h + 1];

						e = ((double)variableCount[captionCache + h] * (double)c) / (double)255 / (double)255;
						if (a != 255)
						{
							g = (double)a / (double)255;
							g = g + e - g * e;
							a = (byte)(g * (double)255);
							e = e / g;
						}

						f = (double)1 - (double)e;
						b = (byte)(b * f + d * e);

						nodeDisposed[rootVariable + 2 * h] = b;
						nodeDisposed[rootVariable + 2 * h + 1] = a;
					}
				}
			}
		}

		/// <summary>
		/// Single-color version of the two-byte blend. The color value and alpha are unpacked once
		/// outside the loop.
		/// </summary>
		internal override void SaveOptions(byte[] nodeDisposed, int rootVariable, int lockEnabled, int nextLog, byte[] childGenerator, int variableCount)
		{
			byte a;
			byte b;
			byte c = (byte)(nextLog >> 8);
			byte d = (byte)(nextLog);
			double e;
			double f;
			double g;
			for (int h = 0; h < lockEnabled; h++)
			{
				if ((childGenerator[variableCount + h] != 0) && (c != 0))
				{
					b = nodeDisposed[rootVariable + 2 * h];
					a = nodeDisposed[rootVariable + 2 * h + 1];

					e = ((double)childGenerator[variableCount + h] * (double)c) / (double)255 / (double)255;
					if (a != 255)
					{
						g = (double)a / (double)255;
						g = g + e - g * e;
						a = (byte)(g * (double)255);
						e = e / g;
					}

					f = (double)1 - (double)e;
					b = (byte)(b * f + d * e);

					nodeDisposed[rootVariable + 2 * h] = b;
					nodeDisposed[rootVariable + 2 * h + 1] = a;
				}

			}
		}

		/// <summary>
		/// Four-byte source onto three-byte opaque destination. Source byte 3 serves only as the
		/// weight, and bytes 0-2 map onto destination bytes 0-2 in order.
		/// </summary>
		internal override void BuildProcess(byte[] nodeDisposed, int rootVariable, int lockEnabled, byte[] nextLog, int childGenerator, byte[] variableCount, int captionCache)
		{
			byte a;
			byte b;
			byte c;
			byte d;
			byte e;
			byte f;
			byte g;
			double h;
			double i;

			for (int j = 0; j < lockEnabled; j++)
			{
				if (variableCount[captionCache + j] != 0)
				{
					d = nextLog[childGenerator + 4 * j + 3];

					if (d != 0)
					{
						e = nextLog[childGenerator + 4 * j];
						f = nextLog[childGenerator + 4 * j + 1];
						g = nextLog[childGenerator + 4 * j + 2];

						a = nodeDisposed[rootVariable + 3 * j];
						b = nodeDisposed[rootVariable + 3 * j + 1];
						c = nodeDisposed[rootVariable + 3 * j + 2];

						h = ((double)variableCount[captionCache + j] * (double)d) / (double)255 / (double)255;
						i = (double)1 - (double)h;

						c = (byte)(c * i + g * h);
						b = (byte)(b * i + f * h);
						a = (byte)(a * i + e * h);

						nodeDisposed[rootVariable + 3 * j] = a;
						nodeDisposed[rootVariable + 3 * j + 1] = b;
						nodeDisposed[rootVariable + 3 * j + 2] = c;
					}
				}
			}
		}

		/// <summary>
		/// Single color onto three-byte pixels. Bits 16-23 go to byte 0, bits 8-15 to byte 1, and
		/// bits 0-7 to byte 2, weighted by bits 24-31 times coverage.
		/// </summary>
		internal override void BuildProcess(byte[] nodeDisposed, int rootVariable, int lockEnabled, int nextLog, byte[] childGenerator, int variableCount)
		{
			byte a;
			byte b;
			byte c;
			byte d = (byte)(nextLog >> 24);
			byte e = (byte)(nextLog >> 16);
			byte f = (byte)(nextLog >> 8);
			byte g = (byte)(nextLog);
			double h;
			double i;
			for (int j = 0; j < lockEnabled; j++)
			{
				if ((childGenerator[variableCount + j] != 0) && (d != 0))
				{
					a = nodeDisposed[rootVariable + 3 * j];
					b = nodeDisposed[rootVariable + 3 * j + 1];
					c = nodeDisposed[rootVariable + 3 * j + 2];

					h = ((double)childGenerator[variableCount + j] * (double)d) / (double)255 / (double)255;
					i = (double)1 - (double)h;

					c = (byte)(c * i + g * h);
					b = (byte)(b * i + f * h);
					a = (byte)(a * i + e * h);

					nodeDisposed[rootVariable + 3 * j] = a;
					nodeDisposed[rootVariable + 3 * j + 1] = b;
					nodeDisposed[rootVariable + 3 * j + 2] = c;
				}
			}
		}
	}
}
