/*
 * Blends a source into a run of destination pixels, with one coverage byte per pixel, and writes
 * the result back into fontMap. There is one override per destination layout: packed 32-bit ints
 * with alpha in the top byte (the int ReduceComponent), 4-byte R, G, B, A (the byte
 * ReduceComponent), 3-byte R, G, B treated as opaque (SelectEmulator), 1-byte values treated as
 * opaque (DisposeToolbox) and 2-byte value plus alpha (UpdateConfig). Each layout has one overload
 * that reads a per-pixel source array at an offset and one that takes a single packed color for
 * the whole run. Every overload skips pixels whose coverage is zero and scales the source alpha by
 * the coverage. It then combines values as s·d + s·(1−αd) + d·(1−αs), using (x·y + 255) >> 8 for
 * the divide by 255. No fields are shared, so the methods can be called in any order.
 */
using System.Linq;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Has no fields. Every override works only on the arrays and offsets passed in, and changes
	/// fontMap in place.
	/// </summary>
	class DirectoryType:XmlFileTable
	{

		public DirectoryType()
		{
			
		}
		/// <summary>
		/// Blends sessionToken pixels of colorDisposed, starting at optionsAvailable, into fontMap
		/// starting at logToken, with coverage bytes read from uriList starting at dataLength.
		/// Every array has one element per pixel. Both int arrays keep alpha in bits 24–31, then
		/// red, green and blue below it. The locals rs, gs, bs and asb take these four bytes in
		/// that order, so rs acts as the source alpha.
		/// </summary>
		internal override void ReduceComponent(int[] fontMap,int logToken,int sessionToken,int[] colorDisposed,int optionsAvailable,byte[] uriList,int dataLength)
		{
			byte rb;
			byte gb;
			byte bb;
			byte ab;
			byte rs;
			byte gs;
			byte bs;

			byte asb;

			byte r;
			byte g;
			byte b;

			byte rx;
			byte gx;
			byte bx;

			int i;

			// sessionToken is the pixel count, so zero leaves fontMap unchanged.
			for (i = 0;i < sessionToken;i ++)
			{
				// A zero coverage byte leaves the pixel untouched, and 255 keeps the source alpha
				// as it is.
				if (uriList[dataLength + i] != 0)
				{

					rs = (byte)((colorDisposed[optionsAvailable + i] >> 24) & 0xFF);
					gs = (byte)((colorDisposed[optionsAvailable + i] >> 16) & 0xFF);
					bs = (byte)((colorDisposed[optionsAvailable + i] >> 8) & 0xFF);
					asb = (byte)(colorDisposed[optionsAvailable + i] & 0xFF);

					if (uriList[dataLength + i] < 0xFF)
					{
						// Scales alpha by coverage, with (x·y + 255) >> 8 standing in for x·y/255;
						// this keeps 0 and 255 exact. Alpha 200 at coverage 128 gives (25600 +
						// 255) >> 8 = 100, and 255 at 255 gives 255.
						rs = (byte)((rs * uriList[dataLength + i] + 0xFF) >> 8);
					}
					// The scaled value is zero only when the source alpha itself is zero, so a
					// fully transparent source changes nothing.
					if (rs != 0)
					{
						// Premultiplies the source color by its scaled alpha; each product is at
						// most that alpha.
						rx = (byte)((gs * rs + 0xFF) >> 8);
						gx = (byte)((bs * rs + 0xFF) >> 8);
						bx = (byte)((asb * rs + 0xFF) >> 8);

						// The destination pixel is unpacked with the same bit layout as the
						// source.
						ab = (byte)((fontMap[logToken + i] >> 24) & 0xFF);
						rb = (byte)((fontMap[logToken + i] >> 16) & 0xFF);
						gb = (byte)((fontMap[logToken + i] >> 8) & 0xFF);
						bb = (byte)(fontMap[logToken + i] & 0xFF);

						if (ab != 0)
						{
							// Premultiplies the destination color by its own alpha, so both sides
							// enter the formula on the same footing.
							r = (byte)((rb * ab + 0xFF) >> 8);
							g = (byte)((gb * ab + 0xFF) >> 8);
							b = (byte)((bb * ab + 0xFF) >> 8);

							byte js = (byte)(0xFF - rs);
							byte id = (byte)(0xFF - ab);
							// Adds the product of the two premultiplied colors to each side
							// weighted by the other side's missing alpha. Since rx is at most the
							// source alpha and r is at most ab, the sum is at most 255·255 + 255,
							// so the shift never gives more than 255 and the byte cast loses
							// nothing.
							rb = (byte)((rx * r + rx * id + r * js + 0xFF) >> 8);
							gb = (byte)((gx * g + gx * id + g * js + 0xFF) >> 8);
							bb = (byte)((bx * b + bx * id + b * js + 0xFF) >> 8);

							// Source-over alpha, αs + αd − αs·αd: 128 over 128 gives 256 − 64 =
							// 192, and a source alpha of 255 always gives 255.
							ab = (byte)(rs + ab - ((rs * ab + 0xFF) >> 8));
						}
						else
						{
							// An empty destination pixel takes the unpremultiplied source color
							// and the scaled source alpha directly.
							rb = gs;
							gb = bs;
							bb = asb;
							ab = rs;
						}

						// Repacks the pixel with alpha in the top byte; for an alpha above 127 the
						// int turns negative, but the bit pattern stays as built.
						fontMap[logToken + i] = (ab << 24) + (rb << 16) + (gb << 8) + bb;
					}
				}
			}
		}
		/// <summary>
		/// Uses the same blend as the per-pixel overload, but one packed color, colorDisposed,
		/// serves every pixel. Its alpha is in bits 24–31, then red, green and blue. Coverage comes
		/// from optionsAvailable starting at uriList.
		/// </summary>
		internal override void ReduceComponent(int[] fontMap,int logToken,int sessionToken,int colorDisposed,byte[] optionsAvailable,int uriList)
		{
			byte rb;
			byte gb;
			byte bb;
			byte ab;
			byte rs;
			byte gs;
			byte bs;

			byte asb;

			byte r;
			byte g;
			byte b;

			byte rx;
			byte gx;
			byte bx;

			int i;


			// The color bytes stay fixed for the whole run, so they are unpacked once before the
			// loop.
			rs = (byte)((colorDisposed >> 16) & 0xFF);
			gs = (byte)((colorDisposed >> 8) & 0xFF);
			bs = (byte)(colorDisposed & 0xFF);

			for (i = 0;i < sessionToken;i ++)
			{
				if (optionsAvailable[uriList + i] != 0)
				{
					// Alpha is reloaded for every pixel because the coverage scaling below
					// overwrites asb.
					asb = (byte)((colorDisposed >> 24) & 0xFF);

					if (optionsAvailable[uriList + i] < 0xFF)
					{
						asb = (byte)((asb * optionsAvailable[uriList + i] + 0xFF) >> 8);
					}
					if (asb != 0)
					{
						rx = (byte)((rs * asb + 0xFF) >> 8);
						gx = (byte)((gs * asb + 0xFF) >> 8);
						bx = (byte)((bs * asb + 0xFF) >> 8);

						ab = (byte)((fontMap[logToken + i] >> 24) & 0xFF);
						rb = (byte)((fontMap[logToken + i] >> 16) & 0xFF);
						gb = (byte)((fontMap[logToken + i] >> 8) & 0xFF);
						bb = (byte)(fontMap[logToken + i] & 0xFF);

						if (ab != 0)
						{
							r = (byte)((rb * ab + 0xFF) >> 8);
							g = (byte)((gb * ab + 0xFF) >> 8);
							b = (byte)((bb * ab + 0xFF) >> 8);

							byte js = (byte)(0xFF - asb);
							byte id = (byte)(0xFF - ab);
							rb = (byte)((rx * r + rx * id + r * js + 0xFF) >> 8);
							gb = (byte)((gx * g + gx * id + g * js + 0xFF) >> 8);
							bb = (byte)((bx * b + bx * id + b * js + 0xFF) >> 8);

							ab = (byte)(asb + ab - ((asb * ab + 0xFF) >> 8));
						}
						else
						{
							rb = rs;
							gb = gs;
							bb = bs;
							ab = asb;
						}

						fontMap[logToken + i] = (ab << 24) + (rb << 16) + (gb << 8) + bb;
					}
				}
			}
		}
		/// <summary>
		/// Byte-array form in which each pixel is four bytes, R, G, B, A, in both fontMap and
		/// colorDisposed. logToken and optionsAvailable are byte offsets and pixel i sits at offset
		/// + 4·i, while coverage stays at one byte per pixel.
		/// </summary>
		internal override void ReduceComponent(byte[] fontMap,int logToken,int sessionToken,byte[] colorDisposed,int optionsAvailable,byte[] uriList,int dataLength)
		{
			byte rb;
			byte gb;
			byte bb;
			byte ab;
			byte rs;
			byte gs;
			byte bs;

			byte asb;

			byte r;
			byte g;
			byte b;

			byte rx;
			byte gx;
			byte bx;

			int i;

			for (i = 0;i < sessionToken;i ++)
			{
				if (uriList[dataLength + i] != 0)
				{

					rs = colorDisposed[optionsAvailable + (i * 4)];
					gs = colorDisposed[optionsAvailable + (i * 4) + 1];
					bs = colorDisposed[optionsAvailable + (i * 4) + 2];
					asb = colorDisposed[optionsAvailable + (i * 4) + 3];

					if (uriList[dataLength + i] < 0xFF)
					{
						asb = (byte)((asb * uriList[dataLength + i] + 0xFF) >> 8);
					}
					if (asb != 0)
					{
						rx = (byte)((rs * asb + 0xFF) >> 8);
						gx = (byte)((gs * asb + 0xFF) >> 8);
						bx = (byte)((bs * asb + 0xFF) >> 8);

						rb = fontMap[logToken + (i * 4)];
						gb = fontMap[logToken + (i * 4) + 1];
						bb = fontMap[logToken + (i * 4) + 2];
						ab = fontMap[logToken + (i * 4) + 3];

						if (ab != 0)
						{
							r = (byte)((rb * ab + 0xFF) >> 8);
							g = (byte)((gb * ab + 0xFF) >> 8);
							b = (byte)((bb * ab + 0xFF) >> 8);

							byte js = (byte)(0xFF - asb);
							byte id = (byte)(0xFF - ab);
							rb = (byte)((rx * r + rx * id + r * js + 0xFF) >> 8);
							gb = (byte)((gx * g + gx * id + g * js + 0xFF) >> 8);
							bb = (byte)((bx * b + bx * id + b * js + 0xFF) >> 8);

							ab = (byte)(asb + ab - ((asb * ab + 0xFF) >> 8));
						}
						else
						{
							rb = rs;
							gb = gs;
							bb = bs;
							ab = asb;
						}

						// Writes the bytes back in the same R, G, B, A order they were read.
						fontMap[logToken + (i * 4)] = rb;
						fontMap[logToken + (i * 4) + 1] = gb;
						fontMap[logToken + (i * 4) + 2] = bb;
						fontMap[logToken + (i * 4) + 3] = ab;
					}
				}
			}
		}
		/// <summary>
		/// Blends into a four-byte R, G, B, A destination using one packed color, with alpha in
		/// bits 24–31, for the whole run.
		/// </summary>
		internal override void ReduceComponent(byte[] fontMap,int logToken,int sessionToken,int colorDisposed,byte[] optionsAvailable,int uriList)
		{
			byte rb;
			byte gb;
			byte bb;
			byte ab;
			byte rs;
			byte gs;
			byte bs;

			byte asb;

			byte r;
			byte g;
			byte b;

			byte rx;
			byte gx;
			byte bx;

			int i;


			rs = (byte)((colorDisposed >> 16) & 0xFF);
			gs = (byte)((colorDisposed >> 8) & 0xFF);
			bs = (byte)(colorDisposed & 0xFF);

			for (i = 0;i < sessionToken;i ++)
			{
				if (optionsAvailable[uriList + i] != 0)
				{
					asb = (byte)((colorDisposed >> 24) & 0xFF);

					if (optionsAvailable[uriList + i] < 0xFF)
					{
						asb = (byte)((asb * optionsAvailable[uriList + i] + 0xFF) >> 8);
					}
					if (asb != 0)
					{
						rx = (byte)((rs * asb + 0xFF) >> 8);
						gx = (byte)((gs * asb + 0xFF) >> 8);
						bx = (byte)((bs * asb + 0xFF) >> 8);

						rb = fontMap[logToken + (i * 4)];
						gb = fontMap[logToken + (i * 4) + 1];
						bb = fontMap[logToken + (i * 4) + 2];
						ab = fontMap[logToken + (i * 4) + 3];

						if (ab != 0)
						{
							r = (byte)((rb * ab + 0xFF) >> 8);
							g = (byte)((gb * ab + 0xFF) >> 8);
							b = (byte)((bb * ab + 0xFF) >> 8);

							byte js = (byte)(0xFF - asb);
							byte id = (byte)(0xFF - ab);
							rb = (byte)((rx * r + rx * id + r * js + 0xFF) >> 8);
							gb = (byte)((gx * g + gx * id + g * js + 0xFF) >> 8);
							bb = (byte)((bx * b + bx * id + b * js + 0xFF) >> 8);

							ab = (byte)(asb + ab - ((asb * ab + 0xFF) >> 8));
						}
						else
						{
							rb = rs;
							gb = gs;
							bb = bs;
							ab = asb;
						}

						fontMap[logToken + (i * 4)] = rb;
						fontMap[logToken + (i * 4) + 1] = gb;
						fontMap[logToken + (i * 4) + 2] = bb;
						fontMap[logToken + (i * 4) + 3] = ab;
					}
				}
			}
		}
		/// <summary>
		/// Blends a per-pixel R, G, B, A source into a 3-byte R, G, B destination that has no
		/// alpha. The fixed backdrop alpha ab = 255 makes the destination act as opaque. Source
		/// pixels step by 4 bytes and destination pixels by 3.
		/// </summary>
		internal override void SelectEmulator(byte[] fontMap,int logToken,int sessionToken,byte[] colorDisposed,int optionsAvailable,byte[] uriList,int dataLength)
		{
			int i;

			byte ab = 0xFF;
			byte rb,gb,bb;	// new color values  
			
			//	Color values for the current pixel
			byte r,g,b;

			byte rs,gs,bs;
			
			byte asb;

			byte r0,g0,b0;
			
			//	Used in premultiplication for source component
			byte rx,gx,bx;


			for (i = 0;i < sessionToken;i ++)
			{
				if (uriList[dataLength + i] != 0)
				{

					//Get source color, (from source only)
					rs = colorDisposed[optionsAvailable + (i * 4)];
					gs = colorDisposed[optionsAvailable + (i * 4) + 1];
					bs = colorDisposed[optionsAvailable + (i * 4) + 2];
					asb = colorDisposed[optionsAvailable + (i * 4) + 3];


					if (uriList[dataLength + i] < 0xFF)
					{
						asb = (byte)((asb * uriList[dataLength + i] + 0xFF) >> 8);
					}
					if (asb != 0)
					{
						rx = (byte)((rs * asb + 0xFF) >> 8);
						gx = (byte)((gs * asb + 0xFF) >> 8);
						bx = (byte)((bs * asb + 0xFF) >> 8);

						//	Original color from destination must be premultiplied
						r = (byte)(fontMap[logToken + (i * 3)]);
						g = (byte)(fontMap[logToken + (i * 3) + 1]);
						b = (byte)(fontMap[logToken + (i * 3) + 2]);

						r0 = r;
						g0 = g;
						b0 = b;

						//	Opposite alpha for source
						{
							byte inverseSourceAlpha = (byte)(0xFF - asb);
							// With ab fixed at 255 this term is zero, so the result reduces to
							// rx·r0 + r0·(255 − asb). For example, source 200 at alpha 128 over
							// destination 100 gives rx = 100 and (10000 + 12700 + 255) >> 8 = 89.
							byte inverseBackdropAlpha = (byte)(0xFF - ab);
							// Only the three color bytes are computed and stored, because the
							// destination has no alpha byte to update.
							rb = (byte)((rx * r0 + rx * inverseBackdropAlpha + r0 * inverseSourceAlpha + 0xFF) >> 8);
							gb = (byte)((gx * g0 + gx * inverseBackdropAlpha + g0 * inverseSourceAlpha + 0xFF) >> 8);
							bb = (byte)((bx * b0 + bx * inverseBackdropAlpha + b0 * inverseSourceAlpha + 0xFF) >> 8);
						}
						//Write result back to this pixel
						fontMap[logToken + (i * 3)] = rb;
						fontMap[logToken + (i * 3) + 1] = gb;
						fontMap[logToken + (i * 3) + 2] = bb;
					}
				}
			}
		}
		/// <summary>
		/// Does the same opaque 3-byte blend, with one packed color (alpha in bits 24–31, then red,
		/// green, blue) for every pixel.
		/// </summary>
		internal override void SelectEmulator(byte[] fontMap,int logToken,int sessionToken,int colorDisposed,byte[] optionsAvailable,int uriList)
		{
			int i;

			byte ab = 0xFF;
			byte rb,gb,bb;	// new color values  
			
			//	Color values for the current pixel
			byte r,g,b;

			byte rs,gs,bs;
			
			byte asb;

			byte r0,g0,b0;
			
			//	Used in premultiplication for source component
			byte rx,gx,bx;


			rs = (byte)((colorDisposed >> 16) & 0xFF);
			gs = (byte)((colorDisposed >> 8) & 0xFF);
			bs = (byte)(colorDisposed & 0xFF);

			for (i = 0;i < sessionToken;i ++)
			{
				if (optionsAvailable[uriList + i] != 0)
				{
					asb = (byte)((colorDisposed >> 24) & 0xFF);

					if (optionsAvailable[uriList + i] < 0xFF)
					{
						asb = (byte)((asb * optionsAvailable[uriList + i] + 0xFF) >> 8);
					}
					if (asb != 0)
					{
						rx = (byte)((rs * asb + 0xFF) >> 8);
						gx = (byte)((gs * asb + 0xFF) >> 8);
						bx = (byte)((bs * asb + 0xFF) >> 8);

						//	Original color from destination must be premultiplied
						r = (byte)(fontMap[logToken + (i * 3)]);
						g = (byte)(fontMap[logToken + (i * 3) + 1]);
						b = (byte)(fontMap[logToken + (i * 3) + 2]);

						r0 = r;
						g0 = g;
						b0 = b;

						//	Opposite alpha for source
						{
							byte inverseSourceAlpha = (byte)(0xFF - asb);
							byte inverseBackdropAlpha = (byte)(0xFF - ab);
							rb = (byte)((rx * r0 + rx * inverseBackdropAlpha + r0 * inverseSourceAlpha + 0xFF) >> 8);
							gb = (byte)((gx * g0 + gx * inverseBackdropAlpha + g0 * inverseSourceAlpha + 0xFF) >> 8);
							bb = (byte)((bx * b0 + bx * inverseBackdropAlpha + b0 * inverseSourceAlpha + 0xFF) >> 8);
						}
						//Write result back to this pixel
						fontMap[logToken + (i * 3)] = rb;
						fontMap[logToken + (i * 3) + 1] = gb;
						fontMap[logToken + (i * 3) + 2] = bb;
					}
				}
			}
		}
		/// <summary>
		/// Blends a per-pixel two-byte source (value, then alpha) into a one-byte-per-pixel
		/// destination. bs = 255 makes the destination act as opaque, so it is not premultiplied
		/// and no alpha is written.
		/// </summary>
		internal override void DisposeToolbox(byte[] fontMap,int logToken,int sessionToken,byte[] colorDisposed,int optionsAvailable,byte[] uriList,int dataLength)
		{
			int i;
			
			byte bs = 0xFF;

			byte b,b0;	// new color values  

			byte asb;
			byte bsa;

						
			//	Have to premultiply the one above in the blend
			byte ax;

			for (i = 0;i < sessionToken;i ++)
			{
				if (uriList[dataLength + i] != 0)
				{

					bsa = colorDisposed[optionsAvailable + (i * 2)];
					asb = colorDisposed[optionsAvailable + (i * 2) + 1];

					if (uriList[dataLength + i] < 0xFF)
					{
						asb = (byte)((asb * uriList[dataLength + i] + 0xFF) >> 8);
					}

					if (asb != 0)
					{
						ax = (byte)((bsa * asb + 0xFF) >> 8);

						b = (byte)(fontMap[logToken + i]);
						b0 = b;

						{
							byte inverseSourceAlpha = (byte)(0xFF - asb);
							// This is zero because bs is 255, which leaves ax·b0 + b0·(255 − asb).
							byte inverseBackdropAlpha = (byte)(0xFF - bs);
							b = (byte)((ax * b0 + ax * inverseBackdropAlpha + b0 * inverseSourceAlpha + 0xFF) >> 8);

						}

						fontMap[logToken + i] = b;
					}
				}
			}
		}
		/// <summary>
		/// One packed source serves the whole run: the value is in bits 0–7 and the alpha in bits
		/// 8–15, and higher bits are not read.
		/// </summary>
		internal override void DisposeToolbox(byte[] fontMap,int logToken,int sessionToken,int colorDisposed,byte[] optionsAvailable,int uriList)
		{
			int i;
			
			byte bs = 0xFF;

			byte b,b0;	// new color values  

			byte asb;
			byte bsa;

						
			//	Have to premultiply the one above in the blend
			byte ax;

			bsa = (byte)(colorDisposed & 0xFF);

			for (i = 0;i < sessionToken;i ++)
			{
				if (optionsAvailable[uriList + i] != 0)
				{

					asb = (byte)((colorDisposed >> 8) & 0xFF);

					if (optionsAvailable[uriList + i] < 0xFF)
					{
						asb = (byte)((asb * optionsAvailable[uriList + i] + 0xFF) >> 8);
					}

					if (asb != 0)
					{
						ax = (byte)((bsa * asb + 0xFF) >> 8);

						b = (byte)(fontMap[logToken + i]);
						b0 = b;

						{
							byte inverseSourceAlpha = (byte)(0xFF - asb);
							byte inverseBackdropAlpha = (byte)(0xFF - bs);
							b = (byte)((ax * b0 + ax * inverseBackdropAlpha + b0 * inverseSourceAlpha + 0xFF) >> 8);

						}

						fontMap[logToken + i] = b;
					}
				}
			}
		}
		/// <summary>
		/// Blends a two-byte source (value, alpha) into a two-byte destination (value, alpha), so
		/// both offsets step by 2 per pixel. Unlike the opaque forms, this one reads the
		/// destination alpha and updates it.
		/// </summary>
		internal override void UpdateConfig(byte[] fontMap,int logToken,int sessionToken,byte[] colorDisposed,int optionsAvailable,byte[] uriList,int dataLength)
		{
			int i;

			byte a;
			byte b,b0;	// new color values  

			byte asb;
			byte bsa;

						
			//	Have to premultiply the one above in the blend
			byte ax;

			for (i = 0;i < sessionToken;i ++)
			{
				if (uriList[dataLength + i] != 0)
				{

					bsa = colorDisposed[optionsAvailable + (i * 2)];
					asb = colorDisposed[optionsAvailable + (i * 2) + 1];

				
					if (uriList[dataLength + i] < 0xFF)
					{
						asb = (byte)((asb * uriList[dataLength + i] + 0xFF) >> 8);
					}
					if (asb != 0)
					{
						ax = (byte)((bsa * asb + 0xFF) >> 8);
					
						b = (byte)(fontMap[logToken + (i * 2)]);
						a = (byte)(fontMap[logToken + (i * 2) + 1]);

						b0 = b;
						{
							byte inverseSourceAlpha = (byte)(0xFF - asb);
							// The destination alpha a supplies the backdrop weight here, in place
							// of the fixed 255 used by the opaque forms.
							byte inverseBackdropAlpha = (byte)(0xFF - a);
							b = (byte)((ax * b0 + ax * inverseBackdropAlpha + b0 * inverseSourceAlpha + 0xFF) >> 8);
							// Uses the same source-over rule as the color forms, so a destination
							// alpha of 0 becomes the scaled source alpha.
							a = (byte)(asb + a - ((asb * a + 0xFF) >> 8));
						}

						fontMap[logToken + (i * 2)] = b;
						fontMap[logToken + (i * 2) + 1] = a;
					}
				}
			}
		}
		/// <summary>
		/// Two-byte destination with one packed source for the run, with the value in bits 0–7 and
		/// the alpha in bits 8–15.
		/// </summary>
		internal override void UpdateConfig(byte[] fontMap,int logToken,int sessionToken,int colorDisposed,byte[] optionsAvailable,int uriList)
		{
			int i;

			byte a;
			byte b,b0;	// new color values  

			byte asb;
			byte bsa;

						
			//	Have to premultiply the one above in the blend
			byte ax;

			bsa = (byte)(colorDisposed & 0xFF);

			for (i = 0;i < sessionToken;i ++)
			{
				if (optionsAvailable[uriList + i] != 0)
				{

					// Reloaded for every pixel, because the coverage scaling overwrites asb.
					asb = (byte)((colorDisposed >> 8) & 0xFF);

				
					if (optionsAvailable[uriList + i] < 0xFF)
					{
						asb = (byte)((asb * optionsAvailable[uriList + i] + 0xFF) >> 8);
					}
					if (asb != 0)
					{
						ax = (byte)((bsa * asb + 0xFF) >> 8);
					
						b = (byte)(fontMap[logToken + (i * 2)]);
						a = (byte)(fontMap[logToken + (i * 2) + 1]);

						b0 = b;
						{
							byte inverseSourceAlpha = (byte)(0xFF - asb);
							byte inverseBackdropAlpha = (byte)(0xFF - a);
							b = (byte)((ax * b0 + ax * inverseBackdropAlpha + b0 * inverseSourceAlpha + 0xFF) >> 8);
							a = (byte)(asb + a - ((asb * a + 0xFF) >> 8));
						}

						fontMap[logToken + (i * 2)] = b;
						fontMap[logToken + (i * 2) + 1] = a;
					}
				}
			}
		}
	}
}
