/*
 * Composites a source onto a destination pixel run with the color-dodge rule, gated by a per-pixel
 * coverage mask. The argument layout matches the darken compositor: destination and offset, pixel
 * count, source array and offset or one packed color, then mask and offset. The overloads handle
 * packed ARGB ints, 4-byte RGBA, 3-byte RGB with opaque alpha, and 1-byte single channel. Unlike
 * the darken version, partial coverage scales only the source alpha and leaves the source color
 * channels at full value. A zero mask byte or a zero scaled source alpha leaves the destination
 * pixel unchanged.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class XmlFileToken : ViewTable
	{
		public XmlFileToken ()
		{
		}

		/// <summary>
		/// Packed ARGB ints for destination and source; pixel i uses sessionCount[activePath + i],
		/// parentQuery[optionsCollection + i] and mask byte parentFilter[logToken + i], for
		/// filterInitialized pixels.
		/// </summary>
		internal unsafe override void PrintTeltanex (int[] sessionCount, int activePath, int filterInitialized, int[] parentQuery, int optionsCollection, byte[] parentFilter, int logToken)
		{
			fixed (int* buffer = sessionCount, srcBuffer = parentQuery)
			fixed (byte* maskBuffer = parentFilter)
			{
				byte a, r, g, b, sa, sr, sg, sb, invSa, invSrca;
				
				for (int i = 0; i < filterInitialized; i++)
				{
					if (parentFilter[logToken + i] != 0)
					{
						sa = (byte)((parentQuery[optionsCollection + i] >> 24) & 0xff);
						sr = (byte)((parentQuery[optionsCollection + i] >> 16) & 0xff);
						sg = (byte)((parentQuery[optionsCollection + i] >> 8) & 0xff);
						sb = (byte)(parentQuery[optionsCollection + i] & 0xff);
						// Only sa is scaled by the mask, rounding up; sr, sg and sb keep their
						// stored values. Example: sa 255 with mask 64 gives (16320 + 255) >> 8 =
						// 64.
						if (parentFilter[logToken + i] < 255)
						{	
							sa = (byte)((sa * parentFilter[logToken + i] + 255) >> 8);
						}

						if (sa != 0)
						{
							
							a = (byte)((sessionCount[activePath + i] >> 24) & 0xff);
							r = (byte)((sessionCount[activePath + i] >> 16) & 0xff);
							g = (byte)((sessionCount[activePath + i] >> 8) & 0xff);
							b = (byte)(sessionCount[activePath + i] & 0xff);

							invSa = (byte)(255 - a);
							invSrca = (byte)(255 - sa);

							// Each product is held in an int because it can reach 255*255 = 65025,
							// which no byte can hold.
							int arDsa, agDsa, abDsa, sarSa, sagSa, sabSa, srcaSa;

							arDsa = r * sa;
							agDsa = g * sa;
							abDsa = b * sa;

							sarSa = sr * a;
							sagSa = sg * a;
							sabSa = sb * a;

							srcaSa = sa * a;

							// Color dodge per channel. When src*dstA + dst*srcA >= srcA*dstA the
							// channel saturates to srcA*dstA plus the two uncovered terms.
							// Otherwise it is dst*srcA / (255 - src*256/srcA) plus those terms.
							// The else branch needs a > 0 and sr < sa, so (sr << 8) / sa is at
							// most 254 and the divisor is at least 1. Example with both alphas
							// 255, sr 128 and r 64: 32640 + 16320 < 65025, so the divisor is 255 -
							// 128 = 127 and 16320 / 127 gives 128.
							r = (byte)((sarSa + arDsa >= srcaSa) ? srcaSa + (sr * invSa) + (r * invSrca) + 255 >> 8 : arDsa / (255 - ((sr << 8) / sa)) + ((sr * invSa) + (r * invSrca) + 255 >> 8));
							g = (byte)((sagSa + agDsa >= srcaSa) ? srcaSa + (sg * invSa) + (g * invSrca) + 255 >> 8 : agDsa / (255 - ((sg << 8) / sa)) + ((sg * invSa) + (g * invSrca) + 255 >> 8));
							b = (byte)((sabSa + abDsa >= srcaSa) ? srcaSa + (sb * invSa) + (b * invSrca) + 255 >> 8 : abDsa / (255 - ((sb << 8) / sa)) + ((sb * invSa) + (b * invSrca) + 255 >> 8));

							
							// Result alpha is the union sa + a - sa*a/255, rounded, as in the
							// other formats.
							a = (byte)(sa + a - (sa * a + 255 >> 8));
							sessionCount[activePath + i] = (a << 24) + (r << 16) + (g << 8) + b;
						}
					}
				}
			}
		}

	    /// <summary>
	    /// Constant-source form: parentQuery is one packed ARGB color used for every pixel, and the
	    /// mask starts at optionsCollection[parentFilter].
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

								int arDsa, agDsa, abDsa, sarSa, sagSa, sabSa, srcaSa;

								arDsa = r * sa;
								agDsa = g * sa;
								abDsa = b * sa;

								sarSa = sr * a;
								sagSa = sg * a;
								sabSa = sb * a;

								srcaSa = sa * a;

								r = (byte)((sarSa + arDsa >= srcaSa) ? srcaSa + (sr * invSa) + (r * invSrca) + 255 >> 8 : arDsa / (255 - ((sr << 8) / sa)) + ((sr * invSa) + (r * invSrca) + 255 >> 8));
								g = (byte)((sagSa + agDsa >= srcaSa) ? srcaSa + (sg * invSa) + (g * invSrca) + 255 >> 8 : agDsa / (255 - ((sg << 8) / sa)) + ((sg * invSa) + (g * invSrca) + 255 >> 8));
								b = (byte)((sabSa + abDsa >= srcaSa) ? srcaSa + (sb * invSa) + (b * invSrca) + 255 >> 8 : abDsa / (255 - ((sb << 8) / sa)) + ((sb * invSa) + (b * invSrca) + 255 >> 8));


								a = (byte)(sa + a - (sa * a + 255 >> 8));
								sessionCount[activePath + i] = (a << 24) + (r << 16) + (g << 8) + b;
							}
						}
					}
				}
			}

		/// <summary>
		/// 4-byte RGBA destination and source, both stride 4 and ordered R, G, B, A, with one mask
		/// byte per pixel.
		/// </summary>
		internal unsafe override void PrintTeltanex(byte[] sessionCount, int activePath, int filterInitialized, byte[] parentQuery, int optionsCollection, byte[] parentFilter, int logToken)
		{
			int index;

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

							int arDsa, agDsa, abDsa, sarSa, sagSa, sabSa, srcaSa;

							arDsa = r * sa;
							agDsa = g * sa;
							abDsa = b * sa;

							sarSa = sr * a;
							sagSa = sg * a;
							sabSa = sb * a;

							srcaSa = sa * a;

							// Same dodge rule as the int form. Example of the saturating branch
							// with both alphas 255, sr 200 and r 100: 51000 + 25500 >= 65025, so
							// (65025 + 255) >> 8 = 255.
							r = (byte)((sarSa + arDsa >= srcaSa) ? srcaSa + (sr * invSa) + (r * invSrca) + 255 >> 8 : arDsa / (255 - ((sr << 8) / sa)) + ((sr * invSa) + (r * invSrca) + 255 >> 8));
							g = (byte)((sagSa + agDsa >= srcaSa) ? srcaSa + (sg * invSa) + (g * invSrca) + 255 >> 8 : agDsa / (255 - ((sg << 8) / sa)) + ((sg * invSa) + (g * invSrca) + 255 >> 8));
							b = (byte)((sabSa + abDsa >= srcaSa) ? srcaSa + (sb * invSa) + (b * invSrca) + 255 >> 8 : abDsa / (255 - ((sb << 8) / sa)) + ((sb * invSa) + (b * invSrca) + 255 >> 8));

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
	    /// 4-byte RGBA destination with one packed ARGB source color; only its alpha is scaled per
	    /// pixel by the mask.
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

							int arDsa, agDsa, abDsa, sarSa, sagSa, sabSa, srcaSa;

							arDsa = r * sa;
							agDsa = g * sa;
							abDsa = b * sa;

							sarSa = sr * a;
							sagSa = sg * a;
							sabSa = sb * a;

							srcaSa = sa * a;

							r = (byte)((sarSa + arDsa >= srcaSa) ? srcaSa + (sr * invSa) + (r * invSrca) + 255 >> 8 : arDsa / (255 - ((sr << 8) / sa)) + ((sr * invSa) + (r * invSrca) + 255 >> 8));
							g = (byte)((sagSa + agDsa >= srcaSa) ? srcaSa + (sg * invSa) + (g * invSrca) + 255 >> 8 : agDsa / (255 - ((sg << 8) / sa)) + ((sg * invSa) + (g * invSrca) + 255 >> 8));
							b = (byte)((sabSa + abDsa >= srcaSa) ? srcaSa + (sb * invSa) + (b * invSrca) + 255 >> 8 : abDsa / (255 - ((sb << 8) / sa)) + ((sb * invSa) + (b * invSrca) + 255 >> 8));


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
		/// 3-byte RGB destination (stride 3) with a 4-byte RGBA source (stride 4); destination
		/// alpha is held at 255 for every pixel.
		/// </summary>
		internal unsafe override void AttachServer(byte[] sessionCount, int activePath, int filterInitialized, byte[] parentQuery, int optionsCollection, byte[] parentFilter, int logToken)
		{
			byte a = 255;
			
			fixed (byte* buffer = sessionCount, sourceBuffer = parentQuery)
			fixed (byte* maskBuffer = parentFilter)
			{
				byte r, g, b, sa, sr, sg, sb, invSa, invSrca;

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
							sa = (byte)((sa * parentFilter[logToken + i] + 255) >> 8);
						}

						if (sa != 0)
						{
							
							r = sessionCount[activePath + (3 * i)];
							g = sessionCount[activePath + (3 * i) + 1];
							b = sessionCount[activePath + (3 * i) + 2];
							
							// invSa is therefore always 0, so the sr*(255-a) term vanishes from
							// both branches.
							invSa = (byte)(255 - a);
							invSrca = (byte)(255 - sa);

							int arDsa, agDsa, abDsa, sarSa, sagSa, sabSa, srcaSa;

							arDsa = r * sa;
							agDsa = g * sa;
							abDsa = b * sa;

							// With a fixed at 255, the saturation test becomes sr*255 + r*sa >=
							// sa*255.
							sarSa = sr * a;
							sagSa = sg * a;
							sabSa = sb * a;

							srcaSa = sa * a;

							r = (byte)((sarSa + arDsa >= srcaSa) ? srcaSa + (sr * invSa) + (r * invSrca) + 255 >> 8 : arDsa / (255 - ((sr << 8) / sa)) + ((sr * invSa) + (r * invSrca) + 255 >> 8));
							g = (byte)((sagSa + agDsa >= srcaSa) ? srcaSa + (sg * invSa) + (g * invSrca) + 255 >> 8 : agDsa / (255 - ((sg << 8) / sa)) + ((sg * invSa) + (g * invSrca) + 255 >> 8));
							b = (byte)((sabSa + abDsa >= srcaSa) ? srcaSa + (sb * invSa) + (b * invSrca) + 255 >> 8 : abDsa / (255 - ((sb << 8) / sa)) + ((sb * invSa) + (b * invSrca) + 255 >> 8));


							// Only the three color bytes are written; the destination has no alpha
							// slot.
							sessionCount[activePath + (3 * i)] = r;
							sessionCount[activePath + (3 * i) + 1] = g;
							sessionCount[activePath + (3 * i) + 2] = b;
						}
					}
				}
			}
		}

	    /// <summary>
	    /// 3-byte RGB destination with one packed ARGB source color; the destination is treated as
	    /// opaque.
	    /// </summary>
	    internal unsafe override void AttachServer(byte[] sessionCount, int activePath, int filterInitialized, int parentQuery, byte[] optionsCollection, int parentFilter)
		{
			byte a = 255;
			
			fixed (byte* buffer = sessionCount)
			fixed (byte* maskBuffer = optionsCollection)
			{
				byte r, g, b, sa, sr, sg, sb, invSa, invSrca;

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
							sa = (byte)((sa * optionsCollection[parentFilter + i] + 255) >> 8);
						}

						if (sa != 0)
						{
							
							r = sessionCount[activePath + (3 * i)];
							g = sessionCount[activePath + (3 * i) + 1];
							b = sessionCount[activePath + (3 * i) + 2];

							invSa = (byte)(255 - a);
							invSrca = (byte)(255 - sa);

							int arDsa, agDsa, abDsa, sarSa, sagSa, sabSa, srcaSa;

							arDsa = r * sa;
							agDsa = g * sa;
							abDsa = b * sa;

							sarSa = sr * a;
							sagSa = sg * a;
							sabSa = sb * a;

							srcaSa = sa * a;

							r = (byte)((sarSa + arDsa >= srcaSa) ? srcaSa + (sr * invSa) + (r * invSrca) + 255 >> 8 : arDsa / (255 - ((sr << 8) / sa)) + ((sr * invSa) + (r * invSrca) + 255 >> 8));
							g = (byte)((sagSa + agDsa >= srcaSa) ? srcaSa + (sg * invSa) + (g * invSrca) + 255 >> 8 : agDsa / (255 - ((sg << 8) / sa)) + ((sg * invSa) + (g * invSrca) + 255 >> 8));
							b = (byte)((sabSa + abDsa >= srcaSa) ? srcaSa + (sb * invSa) + (b * invSrca) + 255 >> 8 : abDsa / (255 - ((sb << 8) / sa)) + ((sb * invSa) + (b * invSrca) + 255 >> 8));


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
		/// then alpha. The destination is treated as opaque through da = 255.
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
						sr = parentQuery[optionsCollection + (2 * i)];
						sa = parentQuery[optionsCollection + (2 * i) + 1];
						
						if (parentFilter[logToken + i] < 255)
						{
							sa = (byte)((sa * parentFilter[logToken + i] + 255) >> 8);							
						} 

						if (sa != 0)
						{
							
							a = sessionCount[activePath + i];

							invSa = (byte)(255 - da);
							invSrca = (byte)(255 - sa);

							int arDsa, sarSa, srcaSa;

							// Here a is the destination channel value, so arDsa is value times
							// source alpha.
							arDsa = a * sa;

							sarSa = sr * da;

							srcaSa = sa * da;

							// Single-channel dodge with da at 255: if sr*255 + a*sa >= sa*255 it
							// saturates to about sa; otherwise it is a*sa / (255 - sr*256/sa) plus
							// a*(255-sa)/256.
							a = (byte)((sarSa + arDsa >= srcaSa) ? srcaSa + (sr * invSa) + (a * invSrca) + 255 >> 8 : arDsa / (255 - ((sr << 8) / sa)) + ((sr * invSa) + (a * invSrca) + 255 >> 8));


							sessionCount[activePath + i] = a;
						}
					}
				}
			}
		}

	    /// <summary>
	    /// Constant-source single-channel form: alpha comes from bits 8-15 and the value from bits
	    /// 0-7 of parentQuery, and higher bits are ignored.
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

							int arDsa, sarSa, srcaSa;

							arDsa = a * sa;

							sarSa = sr * da;

							srcaSa = sa * da;

							// The mask scaled only sa, so sr can exceed sa. When it does, the test
							// is already met because sr*255 > sa*255, and the division branch is
							// never reached.
							a = (byte)((sarSa + arDsa >= srcaSa) ? srcaSa + (sr * invSa) + (a * invSrca) + 255 >> 8 : arDsa / (255 - ((sr << 8) / sa)) + ((sr * invSa) + (a * invSrca) + 255 >> 8));


							sessionCount[activePath + i] = a;
						}
					}
				}
			}
		}
	}
}
