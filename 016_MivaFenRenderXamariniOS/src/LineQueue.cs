/*
 * Composites a source onto a destination pixel run with the darken rule, one pixel at a time,
 * gated by a per-pixel coverage mask. Each method takes a destination array and start offset, a
 * pixel count, a source, and a mask array with its start offset. The source is either a second
 * array read in step with the destination or one packed color used for every pixel. The overloads
 * differ only in pixel layout: packed ARGB ints, 4-byte RGBA, 3-byte RGB with opaque alpha, or
 * 1-byte single channel. Pixels whose mask byte or scaled source alpha is zero are left untouched.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class LineQueue : ViewTable
	{
		public LineQueue ()
		{
			
		}

		/// <summary>
		/// Packed ARGB int destination and source arrays: pixel i of the destination is
		/// sessionCount[activePath + i], its source is parentQuery[optionsCollection + i] and its
		/// mask byte is parentFilter[logToken + i]; filterInitialized is the pixel count, and zero
		/// or less does nothing.
		/// </summary>
		internal unsafe override void PrintTeltanex(int[] sessionCount, int activePath, int filterInitialized, int[] parentQuery, int optionsCollection, byte[] parentFilter, int logToken)
		{
			fixed (int* buffer = sessionCount, srcBuffer = parentQuery)
			fixed (byte* maskBuffer = parentFilter)
			{
				byte a, r, g, b, sa, sr, sg, sb, invSa, invSrca;
				
				for (int i = 0; i < filterInitialized; i++)
				{
					// A zero mask byte means no coverage, so the destination pixel is skipped
					// without being read.
					if (parentFilter[logToken + i] != 0)
					{
						// Alpha is in bits 24-31. The & 0xff is needed because >> on a negative
						// int sign-extends, and any alpha of 128 or more makes the packed int
						// negative.
						sa = (byte)((parentQuery[optionsCollection + i] >> 24) & 0xff);
						sr = (byte)((parentQuery[optionsCollection + i] >> 16) & 0xff);
						sg = (byte)((parentQuery[optionsCollection + i] >> 8) & 0xff);
						sb = (byte)(parentQuery[optionsCollection + i] & 0xff);
						// Partial coverage scales all four source channels by about mask/256,
						// rounding up; a mask of 255 skips this and keeps the source as is.
						// Example: sa 200 with mask 128 gives (25600 + 255) >> 8 = 100.
						if (parentFilter[logToken + i] < 255)
						{	
							sr = (byte)((sr * parentFilter[logToken + i] + 255) >> 8);
							sg = (byte)((sg * parentFilter[logToken + i] + 255) >> 8);
							sb = (byte)((sb * parentFilter[logToken + i] + 255) >> 8);
							sa = (byte)((sa * parentFilter[logToken + i] + 255) >> 8);
						}

						// A source alpha of zero, either stored or after mask scaling, contributes
						// nothing, so the destination is kept.
						if (sa != 0)
						{
							
							a = (byte)((sessionCount[activePath + i] >> 24) & 0xff);
							r = (byte)((sessionCount[activePath + i] >> 16) & 0xff);
							g = (byte)((sessionCount[activePath + i] >> 8) & 0xff);
							b = (byte)(sessionCount[activePath + i] & 0xff);

							// invSa holds 255 minus the destination alpha and invSrca holds 255
							// minus the source alpha.
							invSa = (byte)(255 - a);
							invSrca = (byte)(255 - sa);

							// Darken on premultiplied channels: min(src*dstA, dst*srcA) +
							// src*(255-dstA) + dst*(255-srcA), rounded and divided by 256. Example
							// with both alphas 255, sr 200 and r 100: min(51000, 25500) + 0 + 0 +
							// 255 = 25755, >> 8 gives 100, the darker value.
							r = (byte)(System.Math.Min(sr * a, r * sa) + (sr * invSa) + (r * invSrca) + 255 >> 8);
							g = (byte)(System.Math.Min(sg * a, g * sa) + (sg * invSa) + (g * invSrca) + 255 >> 8);
							b = (byte)(System.Math.Min(sb * a, b * sa) + (sb * invSa) + (b * invSrca) + 255 >> 8);
							
							// Result alpha is the union sa + a - sa*a/255. Example: 128 and 128
							// give 256 - ((16384 + 255) >> 8) = 256 - 64 = 192.
							a = (byte)(sa + a - (sa * a + 255 >> 8));
							// Repacked as ARGB; a << 24 sets the sign bit when a is 128 or more,
							// which the reads above allow for.
							sessionCount[activePath + i] = (a << 24) + (r << 16) + (g << 8) + b;
						}
					}
				}
			}
		}

	    /// <summary>
	    /// Same as the array form, but the source is the single packed ARGB color parentQuery for
	    /// every pixel; the mask is optionsCollection starting at parentFilter.
	    /// </summary>
	    internal unsafe override void PrintTeltanex(int[] sessionCount, int activePath, int filterInitialized, int parentQuery, byte[] optionsCollection, int parentFilter)
		{
			fixed (int* buffer = sessionCount)
			fixed (byte* maskBuffer = optionsCollection)
			{
				byte a, r, g, b, sa, sr, sg, sb, invSa, invSrca;

				for (int i = 0; i < filterInitialized; i++)
				{
					if (optionsCollection[parentFilter + i] != 0)
					{
						sa = (byte)((parentQuery >> 24) & 0xff);
						sr = (byte)((parentQuery >> 16) & 0xff);
						sg = (byte)((parentQuery >> 8) & 0xff);
						sb = (byte)(parentQuery & 0xff);
						if (optionsCollection[parentFilter + i] < 255)
						{
							sr = (byte)((sr * optionsCollection[parentFilter + i] + 255) >> 8);
							sg = (byte)((sg * optionsCollection[parentFilter + i] + 255) >> 8);
							sb = (byte)((sb * optionsCollection[parentFilter + i] + 255) >> 8);
							sa = (byte)((sa * optionsCollection[parentFilter + i] + 255) >> 8);
						}

						if (sa != 0)
						{
							
							a = (byte)((sessionCount[activePath + i] >> 24) & 0xff);
							r = (byte)((sessionCount[activePath + i] >> 16) & 0xff);
							g = (byte)((sessionCount[activePath + i] >> 8) & 0xff);
							b = (byte)(sessionCount[activePath + i] & 0xff);

							invSa = (byte)(255 - a);
							invSrca = (byte)(255 - sa);

							r = (byte)(System.Math.Min(sr * a, r * sa) + (sr * invSa) + (r * invSrca) + 255 >> 8);
							g = (byte)(System.Math.Min(sg * a, g * sa) + (sg * invSa) + (g * invSrca) + 255 >> 8);
							b = (byte)(System.Math.Min(sb * a, b * sa) + (sb * invSa) + (b * invSrca) + 255 >> 8);

							
							a = (byte)(sa + a - (sa * a + 255 >> 8));
							sessionCount[activePath + i] = (a << 24) + (r << 16) + (g << 8) + b;
						}
					}
				}
			}
		}

		/// <summary>
		/// 4-byte destination and source: pixel i starts at activePath + 4*i and optionsCollection
		/// + 4*i, so both arrays must hold 4 * filterInitialized bytes past their offsets, and the
		/// mask one byte per pixel.
		/// </summary>
		internal unsafe override void PrintTeltanex(byte[] sessionCount, int activePath, int filterInitialized, byte[] parentQuery, int optionsCollection, byte[] parentFilter, int logToken)
		{
			fixed (byte* buffer = sessionCount, sourceBuffer = parentQuery)
			fixed (byte* maskBuffer = parentFilter)
			{
				byte a, r, g, b, sa, sr, sg, sb, invSa, invSrca;

				for (int i = 0; i < filterInitialized; i++)
				{
					if (parentFilter[logToken + i] != 0)
					{
						// Byte order in memory is R, G, B, A, unlike the int form where A sits in
						// the top byte.
						sr = parentQuery[optionsCollection + (4 * i)];
						sg = parentQuery[optionsCollection + (4 * i) + 1];
						sb = parentQuery[optionsCollection + (4 * i) + 2];
						sa = parentQuery[optionsCollection + (4 * i) + 3];

						if (parentFilter[logToken + i] < 255)
						{
							sr = (byte)((sr * parentFilter[logToken + i] + 255) >> 8);
							sg = (byte)((sg * parentFilter[logToken + i] + 255) >> 8);
							sb = (byte)((sb * parentFilter[logToken + i] + 255) >> 8);
							sa = (byte)((sa * parentFilter[logToken + i] + 255) >> 8);
						}


						if (sa != 0)
						{
							
							r = sessionCount[activePath + (4 * i)];
							g = sessionCount[activePath + (4 * i) + 1];
							b = sessionCount[activePath + (4 * i) + 2];
							a = sessionCount[activePath + (4 * i) + 3];

							invSa = (byte)(255 - a);
							invSrca = (byte)(255 - sa);

							r = (byte)(System.Math.Min(sr * a, r * sa) + (sr * invSa) + (r * invSrca) + 255 >> 8);
							g = (byte)(System.Math.Min(sg * a, g * sa) + (sg * invSa) + (g * invSrca) + 255 >> 8);
							b = (byte)(System.Math.Min(sb * a, b * sa) + (sb * invSa) + (b * invSrca) + 255 >> 8);
							
							a = (byte)(sa + a - (sa * a + 255 >> 8));

							// All four bytes are written back, including the combined alpha.
							sessionCount[activePath + (4 * i)] = r;
							sessionCount[activePath + (4 * i) + 1] = g;
							sessionCount[activePath + (4 * i) + 2] = b;
							sessionCount[activePath + (4 * i) + 3] = a;
						}
					}
				}
			}
		}

	    /// <summary>
	    /// 4-byte RGBA destination with one packed ARGB source color for every pixel, scaled per
	    /// pixel by the mask byte.
	    /// </summary>
	    internal unsafe override void PrintTeltanex(byte[] sessionCount, int activePath, int filterInitialized, int parentQuery, byte[] optionsCollection, int parentFilter)
		{
			fixed (byte* buffer = sessionCount)
			fixed (byte* maskBuffer = optionsCollection)
			{
				byte a, r, g, b, sa, sr, sg, sb, invSa, invSrca;

				for (int i = 0; i < filterInitialized; i++)
				{
					if (optionsCollection[parentFilter + i] != 0)
					{
						sa = (byte)((parentQuery >> 24) & 0xff);
						sr = (byte)((parentQuery >> 16) & 0xff);
						sg = (byte)((parentQuery >> 8) & 0xff);
						sb = (byte)(parentQuery & 0xff);

						if (optionsCollection[parentFilter + i] < 255)
						{
							sr = (byte)((sr * optionsCollection[parentFilter + i] + 255) >> 8);
							sg = (byte)((sg * optionsCollection[parentFilter + i] + 255) >> 8);
							sb = (byte)((sb * optionsCollection[parentFilter + i] + 255) >> 8);
							sa = (byte)((sa * optionsCollection[parentFilter + i] + 255) >> 8);
						}

						if (sa != 0)
						{
							
							r = sessionCount[activePath + (4 * i)];
							g = sessionCount[activePath + (4 * i) + 1];
							b = sessionCount[activePath + (4 * i) + 2];
							a = sessionCount[activePath + (4 * i) + 3];

							invSa = (byte)(255 - a);
							invSrca = (byte)(255 - sa);

							r = (byte)(System.Math.Min(sr * a, r * sa) + (sr * invSa) + (r * invSrca) + 255 >> 8);
							g = (byte)(System.Math.Min(sg * a, g * sa) + (sg * invSa) + (g * invSrca) + 255 >> 8);
							b = (byte)(System.Math.Min(sb * a, b * sa) + (sb * invSa) + (b * invSrca) + 255 >> 8);

							
							a = (byte)(sa + a - (sa * a + 255 >> 8));

							sessionCount[activePath + (4 * i)] = r;
							sessionCount[activePath + (4 * i) + 1] = g;
							sessionCount[activePath + (4 * i) + 2] = b;
							sessionCount[activePath + (4 * i) + 3] = a;
						}
					}
				}
			}
		}

		/// <summary>
		/// 3-byte RGB destination (stride 3) with a 4-byte RGBA source (stride 4); the destination
		/// has no alpha and is treated as opaque.
		/// </summary>
		internal unsafe override void AttachServer(byte[] sessionCount, int activePath, int filterInitialized, byte[] parentQuery, int optionsCollection, byte[] parentFilter, int logToken)
		{
			fixed (byte* buffer = sessionCount, sourceBuffer = parentQuery)
			fixed (byte* maskBuffer = parentFilter)
			{
				byte a, r, g, b, sa, sr, sg, sb, invSa, invSrca;

				for (int i = 0; i < filterInitialized; i++)
				{
					if (parentFilter[logToken + i] != 0)
					{
						sr = parentQuery[optionsCollection + (4 * i)];
						sg = parentQuery[optionsCollection + (4 * i) + 1];
						sb = parentQuery[optionsCollection + (4 * i) + 2];
						sa = parentQuery[optionsCollection + (4 * i) + 3];

						if (parentFilter[logToken + i] < 255)
						{
							sr = (byte)((sr * parentFilter[logToken + i] + 255) >> 8);
							sg = (byte)((sg * parentFilter[logToken + i] + 255) >> 8);
							sb = (byte)((sb * parentFilter[logToken + i] + 255) >> 8);
							sa = (byte)((sa * parentFilter[logToken + i] + 255) >> 8);
						}


						if (sa != 0)
						{
							
							r = sessionCount[activePath + (3 * i)];
							g = sessionCount[activePath + (3 * i) + 1];
							b = sessionCount[activePath + (3 * i) + 2];

							// With destination alpha fixed at 255, invSa is 0, so the
							// src*(255-dstA) term drops out and the result is min(sr*255, r*sa) +
							// r*(255-sa), rounded.
							a = 0xFF;
							invSa = (byte)(255 - a);
							invSrca = (byte)(255 - sa);

							r = (byte)(System.Math.Min(sr * a, r * sa) + (sr * invSa) + (r * invSrca) + 255 >> 8);
							g = (byte)(System.Math.Min(sg * a, g * sa) + (sg * invSa) + (g * invSrca) + 255 >> 8);
							b = (byte)(System.Math.Min(sb * a, b * sa) + (sb * invSa) + (b * invSrca) + 255 >> 8);


							// Only the three color bytes are stored; there is no alpha slot at
							// stride 3.
							sessionCount[activePath + (3 * i)] = r;
							sessionCount[activePath + (3 * i) + 1] = g;
							sessionCount[activePath + (3 * i) + 2] = b;
						}
					}
				}
			}
		}

	    /// <summary>
	    /// 3-byte RGB destination with one packed ARGB source color, scaled per pixel by the mask
	    /// byte.
	    /// </summary>
	    internal unsafe override void AttachServer(byte[] sessionCount, int activePath, int filterInitialized, int parentQuery, byte[] optionsCollection, int parentFilter)
		{
			fixed (byte* buffer = sessionCount)
			fixed (byte* maskBuffer = optionsCollection)
			{
				byte a, r, g, b, sa, sr, sg, sb, invSa, invSrca;

				for (int i = 0; i < filterInitialized; i++)
				{
					if (optionsCollection[parentFilter + i] != 0)
					{
						sa = (byte)((parentQuery >> 24) & 0xff);
						sr = (byte)((parentQuery >> 16) & 0xff);
						sg = (byte)((parentQuery >> 8) & 0xff);
						sb = (byte)(parentQuery & 0xff);

						if (optionsCollection[parentFilter + i] < 255)
						{
							sr = (byte)((sr * optionsCollection[parentFilter + i] + 255) >> 8);
							sg = (byte)((sg * optionsCollection[parentFilter + i] + 255) >> 8);
							sb = (byte)((sb * optionsCollection[parentFilter + i] + 255) >> 8);
							sa = (byte)((sa * optionsCollection[parentFilter + i] + 255) >> 8);
						}

						if (sa != 0)
						{
							
							r = sessionCount[activePath + (3 * i)];
							g = sessionCount[activePath + (3 * i) + 1];
							b = sessionCount[activePath + (3 * i) + 2];

							a = 0xFF;
							invSa = (byte)(255 - a);
							invSrca = (byte)(255 - sa);

							r = (byte)(System.Math.Min(sr * a, r * sa) + (sr * invSa) + (r * invSrca) + 255 >> 8);
							g = (byte)(System.Math.Min(sg * a, g * sa) + (sg * invSa) + (g * invSrca) + 255 >> 8);
							b = (byte)(System.Math.Min(sb * a, b * sa) + (sb * invSa) + (b * invSrca) + 255 >> 8);


							sessionCount[activePath + (3 * i)] = r;
							sessionCount[activePath + (3 * i) + 1] = g;
							sessionCount[activePath + (3 * i) + 2] = b;
						}
					}
				}
			}
		}

		/// <summary>
		/// Single-channel destination, one byte per pixel, with a 2-byte source per pixel: value
		/// then alpha. The destination is treated as fully opaque through da.
		/// </summary>
		internal unsafe override void SplitClient(byte[] sessionCount, int activePath, int filterInitialized, byte[] parentQuery, int optionsCollection, byte[] parentFilter, int logToken)
		{
			byte da = 255;
			
			fixed (byte* buffer = sessionCount, sourceBuffer = parentQuery)
			fixed (byte* maskBuffer = parentFilter)
			{
				byte a, sa, sr, invSa, invSrca;


				for (int i = 0; i < filterInitialized; i++)
				{
					if (parentFilter[logToken + i] != 0)
					{

						// Source stride is 2: byte 0 is the value, byte 1 is its alpha.
						sr = parentQuery[optionsCollection + (2 * i)];
						sa = parentQuery[optionsCollection + (2 * i) + 1];
						
						// Only the source alpha is scaled by the mask here; the source value sr
						// keeps its stored level.
						if (parentFilter[logToken + i] < 255)
						{	
							sa = (byte)((sa * parentFilter[logToken + i] + 255) >> 8);							
						}

						if (sa != 0)
						{
							
							a = sessionCount[activePath + i];

							// da is always 255, so invSa is 0 and the sr*(255-da) term is always
							// zero.
							invSa = (byte)(255 - da);
							invSrca = (byte)(255 - sa);


							// Darken of the single channel: (min(sr*255, a*sa) + a*(255-sa) + 255)
							// >> 8. Here a holds the destination value, not an alpha.
							a = (byte)(System.Math.Min(sr * da, a * sa) + (sr * invSa) + (a * invSrca) + 255 >> 8);

							sessionCount[activePath + i] = a;
						}
					}
				}
			}
		}

		/// <summary>
		/// Constant-source single-channel form: alpha is taken from bits 8-15 and the value from
		/// bits 0-7 of parentQuery, and higher bits are ignored.
		/// </summary>
		internal unsafe override void SplitClient(byte[] sessionCount, int activePath, int filterInitialized, int parentQuery, byte[] optionsCollection, int parentFilter)
		{
			byte da = 255;
			
			fixed (byte* buffer = sessionCount)
			fixed (byte* maskBuffer = optionsCollection)
			{
				byte a, sa, sr, invSa, invSrca;

				for (int i = 0; i < filterInitialized; i++)
				{
					if (optionsCollection[parentFilter + i] != 0)
					{
						sa = (byte)((parentQuery >> 8) & 0xff);
						sr = (byte)(parentQuery & 0xff);
						if (optionsCollection[parentFilter + i] < 255)
						{
							sa = (byte)((sa * optionsCollection[parentFilter + i] + 255) >> 8);
						}

						if (sa != 0)
						{
							
							a = sessionCount[activePath + i];

							invSa = (byte)(255 - da);
							invSrca = (byte)(255 - sa);


							a = (byte)(System.Math.Min(sr * da, a * sa) + (sr * invSa) + (a * invSrca) + 255 >> 8);


							sessionCount[activePath + i] = a;
						}
					}
				}
			}
		}
	}
}
