/*
 * Composites a source onto a destination pixel buffer in place, one run of wrapperCount pixels per
 * call, with the source alpha halved before use. Each overload pair takes either a per-pixel
 * source buffer at an offset or one packed colour for the whole run. Both forms also take a
 * coverage byte per pixel that scales the source weight. InsertMethod handles packed ARGB ints and
 * four-byte RGBA pixels, ConnectActivity one-byte gray, RegisterClient two-byte gray-plus-alpha,
 * and OrderDockingPane three-byte RGB. Where the destination carries alpha and is not opaque, the
 * new alpha is the union of both alphas and the colour weight is divided by it.
 */
namespace MivaFen.Render.Win
{
	internal class PackageConverter : ToolboxCollection
	{
		public PackageConverter()
		{
		}

		/// <summary>
		/// Packed-int source over packed-int destination, both laid out as A in bits 24–31, R in
		/// 16–23, G in 8–15 and B in 0–7. lastPath and handlerHandle are start indices into
		/// destination and source, and rootUrl is the start index into the coverage bytes in
		/// wrapperMap. Pixels whose combined alpha comes out zero are left untouched.
		/// </summary>
		internal override void InsertMethod(int[] lastFont, int lastPath, int wrapperCount, int[] propStoreHeader, int handlerHandle, byte[] wrapperMap, int rootUrl)
		{
			byte dstAlpha;
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;
			double weight;
			double inverse;
			double newAlpha;
			for (int i = 0; i < wrapperCount; i++)
			{
				// Scales the source alpha by coverage, with +255 and >>8 approximating a divide by
				// 255: alpha 200 and coverage 128 give (25600 + 255) >> 8 = 100, which the next
				// line halves to 50.
				srcAlpha = (byte)((propStoreHeader[handlerHandle + i] >> 24 & 255) * wrapperMap[rootUrl + i] + 255 >> 8);
				srcAlpha = (byte)(srcAlpha / 2);
				if (srcAlpha != 0)
				{
					if (srcAlpha == 255)
					{
						lastFont[lastPath + i] = propStoreHeader[handlerHandle + i];
					}
					else
					{
						srcRed = (byte)(propStoreHeader[handlerHandle + i] >> 16 & 255);
						srcGreen = (byte)(propStoreHeader[handlerHandle + i] >> 8 & 255);
						srcBlue = (byte)(propStoreHeader[handlerHandle + i] & 255);
						dstAlpha = (byte)(lastFont[lastPath + i] >> 24 & 255);
						dstRed = (byte)(lastFont[lastPath + i] >> 16 & 255);
						dstGreen = (byte)(lastFont[lastPath + i] >> 8 & 255);
						dstBlue = (byte)(lastFont[lastPath + i] & 255);
						// weight is the source colour's share; over an opaque destination the
						// alpha byte is kept and only the colour is mixed.
						weight = (double)srcAlpha / 255;
						// For a translucent destination, alpha becomes the union a_d + a_s −
						// a_d·a_s and the weight is divided by it, so the stored colour stays
						// unpremultiplied. A destination alpha of 0 gives newAlpha equal to weight
						// and a weight of 1, so the source colour replaces it. newAlpha cannot be
						// zero here because weight is above zero.
						if (dstAlpha != 255)
						{
							newAlpha = (double)dstAlpha / 255;
							newAlpha = newAlpha + weight - newAlpha * weight;
							dstAlpha = (byte)(newAlpha * 255);
							weight = weight / newAlpha;
						}
						inverse = 1 - weight;
						// Each channel is a linear mix truncated by the byte cast; a weight of
						// 0.25 mixes destination 100 and source 200 into 125.
						dstBlue = (byte)((double)dstBlue * inverse + (double)srcBlue * weight);
						dstGreen = (byte)((double)dstGreen * inverse + (double)srcGreen * weight);
						dstRed = (byte)((double)dstRed * inverse + (double)srcRed * weight);
						// Repacks in the same ARGB bit layout; an alpha of 128 or more makes the
						// int negative, which is only a bit pattern here.
						lastFont[lastPath + i] = dstAlpha << 24 | dstRed << 16 | dstGreen << 8 | dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// Same blend with one packed ARGB colour for every pixel, so its channels are unpacked
		/// once outside the loop. wrapperMap is the start index into the coverage bytes in
		/// handlerHandle.
		/// </summary>
		internal override void InsertMethod(int[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, byte[] handlerHandle, int wrapperMap)
		{
			byte dstAlpha;
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			byte srcAlpha = (byte)(propStoreHeader >> 24 & 255);
			byte srcRed = (byte)(propStoreHeader >> 16 & 255);
			byte srcGreen = (byte)(propStoreHeader >> 8 & 255);
			byte srcBlue = (byte)(propStoreHeader & 255);
			for (int i = 0; i < wrapperCount; i++)
			{
				// Coverage-scaled with the shift form and then halved, as in the per-pixel
				// overload.
				byte alpha = (byte)(srcAlpha * handlerHandle[wrapperMap + i] + 255 >> 8);
				alpha = (byte)(alpha / 2);
				if (alpha != 0)
				{
					if (alpha == 255)
					{
						lastFont[lastPath + i] = propStoreHeader;
					}
					else
					{
						dstAlpha = (byte)(lastFont[lastPath + i] >> 24 & 255);
						dstRed = (byte)(lastFont[lastPath + i] >> 16 & 255);
						dstGreen = (byte)(lastFont[lastPath + i] >> 8 & 255);
						dstBlue = (byte)(lastFont[lastPath + i] & 255);
						double weight = (double)alpha / 255;
						if (dstAlpha != 255)
						{
							double newAlpha = (double)dstAlpha / 255;
							newAlpha = newAlpha + weight - newAlpha * weight;
							dstAlpha = (byte)(newAlpha * 255);
							weight = weight / newAlpha;
						}
						double inverse = 1 - weight;
						dstBlue = (byte)((double)dstBlue * inverse + (double)srcBlue * weight);
						dstGreen = (byte)((double)dstGreen * inverse + (double)srcGreen * weight);
						dstRed = (byte)((double)dstRed * inverse + (double)srcRed * weight);
						lastFont[lastPath + i] = dstAlpha << 24 | dstRed << 16 | dstGreen << 8 | dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// Byte buffers with four bytes per pixel in R, G, B, A order. A zero coverage byte skips
		/// the pixel before any reads, and coverage enters the weight in floating point rather than
		/// through the shift.
		/// </summary>
		internal override void InsertMethod(byte[] lastFont, int lastPath, int wrapperCount, byte[] propStoreHeader, int handlerHandle, byte[] wrapperMap, int rootUrl)
		{
			byte dstAlpha;
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;
			double weight;
			double inverse;
			double newAlpha;
			for (int i = 0; i < wrapperCount; i++)
			{
				if (wrapperMap[rootUrl + i] != 0)
				{
					srcAlpha = propStoreHeader[handlerHandle + 4 * i + 3];
					srcAlpha = (byte)(srcAlpha / 2);
					if (srcAlpha != 0)
					{
						srcRed = propStoreHeader[handlerHandle + 4 * i];
						srcGreen = propStoreHeader[handlerHandle + 4 * i + 1];
						srcBlue = propStoreHeader[handlerHandle + 4 * i + 2];
						dstRed = lastFont[lastPath + 4 * i];
						dstGreen = lastFont[lastPath + 4 * i + 1];
						dstBlue = lastFont[lastPath + 4 * i + 2];
						dstAlpha = lastFont[lastPath + 4 * i + 3];
						// Weight is coverage × halved alpha / 255²: coverage 255 and source alpha
						// 255 give 255 × 127 / 65025 ≈ 0.498, just under half.
						weight = (double)wrapperMap[rootUrl + i] * (double)srcAlpha / 255 / 255;
						if (dstAlpha != 255)
						{
							newAlpha = (double)dstAlpha / 255;
							newAlpha = newAlpha + weight - newAlpha * weight;
							dstAlpha = (byte)(newAlpha * 255);
							weight = weight / newAlpha;
						}
						inverse = 1 - weight;
						dstBlue = (byte)((double)dstBlue * inverse + (double)srcBlue * weight);
						dstGreen = (byte)((double)dstGreen * inverse + (double)srcGreen * weight);
						dstRed = (byte)((double)dstRed * inverse + (double)srcRed * weight);
						// Written back in the same R, G, B, A order it was read.
						lastFont[lastPath + 4 * i] = dstRed;
						lastFont[lastPath + 4 * i + 1] = dstGreen;
						lastFont[lastPath + 4 * i + 2] = dstBlue;
						lastFont[lastPath + 4 * i + 3] = dstAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Solid-colour form for four-byte RGBA destinations. The colour keeps the packed ARGB int
		/// layout, so its red, green and blue are unpacked and written in R, G, B, A byte order.
		/// </summary>
		internal override void InsertMethod(byte[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, byte[] handlerHandle, int wrapperMap)
		{
			byte dstAlpha;
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			byte srcAlpha;
			byte srcRed = (byte)(propStoreHeader >> 16 & 255);
			byte srcGreen = (byte)(propStoreHeader >> 8 & 255);
			byte srcBlue = (byte)(propStoreHeader & 255);
			for (int i = 0; i < wrapperCount; i++)
			{
				if (handlerHandle[wrapperMap + i] != 0)
				{
					srcAlpha = (byte)(propStoreHeader >> 24 & 255);
					srcAlpha = (byte)(srcAlpha / 2);
					if (srcAlpha != 0)
					{
						// The halved alpha is then scaled by coverage with the shift form: alpha
						// 255 halves to 127, and coverage 255 gives (127 × 255 + 255) >> 8 = 127.
						srcAlpha = (byte)(srcAlpha * handlerHandle[wrapperMap + i] + 255 >> 8);
						if (srcAlpha == 255)
						{
							lastFont[lastPath + 4 * i] = srcRed;
							lastFont[lastPath + 4 * i + 1] = srcGreen;
							lastFont[lastPath + 4 * i + 2] = srcBlue;
							lastFont[lastPath + 4 * i + 3] = srcAlpha;
						}
						else
						{
							dstRed = lastFont[lastPath + 4 * i];
							dstGreen = lastFont[lastPath + 4 * i + 1];
							dstBlue = lastFont[lastPath + 4 * i + 2];
							dstAlpha = lastFont[lastPath + 4 * i + 3];
							double weight = (double)srcAlpha / 255;
							if (dstAlpha != 255)
							{
								double newAlpha = (double)dstAlpha / 255;
								newAlpha = newAlpha + weight - newAlpha * weight;
								dstAlpha = (byte)(newAlpha * 255);
								weight = weight / newAlpha;
							}
							double inverse = 1 - weight;
							dstBlue = (byte)((double)dstBlue * inverse + (double)srcBlue * weight);
							dstGreen = (byte)((double)dstGreen * inverse + (double)srcGreen * weight);
							dstRed = (byte)((double)dstRed * inverse + (double)srcRed * weight);
							lastFont[lastPath + 4 * i] = dstRed;
							lastFont[lastPath + 4 * i + 1] = dstGreen;
							lastFont[lastPath + 4 * i + 2] = dstBlue;
							lastFont[lastPath + 4 * i + 3] = dstAlpha;
						}
					}
				}
			}
		}

		/// <summary>
		/// Gray destination of one byte per pixel with no alpha, so it is treated as opaque and
		/// only mixed. The source has two bytes per pixel, gray then alpha.
		/// </summary>
		internal override void ConnectActivity(byte[] lastFont, int lastPath, int wrapperCount, byte[] propStoreHeader, int handlerHandle, byte[] wrapperMap, int rootUrl)
		{
			byte dstGray;
			byte srcAlpha;
			double inverse;
			for (int i = 0; i < wrapperCount; i++)
			{
				if (wrapperMap[rootUrl + i] != 0)
				{
					srcAlpha = propStoreHeader[handlerHandle + 2 * i + 1];
					srcAlpha = (byte)(srcAlpha / 2);
					if (srcAlpha != 0)
					{
						byte srcGray = propStoreHeader[handlerHandle + 2 * i];
						dstGray = lastFont[lastPath + i];
						double weight = (double)wrapperMap[rootUrl + i] * (double)srcAlpha / 255 / 255;
						inverse = 1 - weight;
						dstGray = (byte)((double)dstGray * inverse + (double)srcGray * weight);
						lastFont[lastPath + i] = dstGray;
					}
				}
			}
		}

		/// <summary>
		/// Solid gray colour packed with alpha in bits 8–15 and gray in bits 0–7. The alpha is
		/// halved inside the loop but is the same for every pixel.
		/// </summary>
		internal override void ConnectActivity(byte[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, byte[] handlerHandle, int wrapperMap)
		{
			byte dstGray;
			byte srcAlpha = (byte)(propStoreHeader >> 8 & 255);
			byte srcGray = (byte)(propStoreHeader & 255);
			for (int i = 0; i < wrapperCount; i++)
			{
				if (handlerHandle[wrapperMap + i] != 0)
				{
					byte alpha = (byte)(srcAlpha / 2);
					if (alpha != 0)
					{
						dstGray = lastFont[lastPath + i];
						double weight = (double)handlerHandle[wrapperMap + i] * (double)alpha / 255 / 255;
						double inverse = 1 - weight;
						dstGray = (byte)((double)dstGray * inverse + (double)srcGray * weight);
						lastFont[lastPath + i] = dstGray;
					}
				}
			}
		}

		/// <summary>
		/// Two-byte gray-plus-alpha destination and source. The destination alpha is updated with
		/// the same union and weight division as the colour overloads.
		/// </summary>
		internal override void RegisterClient(byte[] lastFont, int lastPath, int wrapperCount, byte[] propStoreHeader, int handlerHandle, byte[] wrapperMap, int rootUrl)
		{
			byte dstAlpha;
			byte dstGray;
			byte srcAlpha;
			byte srcGray;
			double weight;
			double inverse;
			double newAlpha;
			for (int i = 0; i < wrapperCount; i++)
			{
				if (wrapperMap[rootUrl + i] != 0)
				{
					srcAlpha = propStoreHeader[handlerHandle + 2 * i + 1];
					srcAlpha = (byte)(srcAlpha / 2);
					if (srcAlpha != 0)
					{
						srcGray = propStoreHeader[handlerHandle + 2 * i];
						dstGray = lastFont[lastPath + 2 * i];
						dstAlpha = lastFont[lastPath + 2 * i + 1];
						weight = (double)wrapperMap[rootUrl + i] * (double)srcAlpha / 255 / 255;
						if (dstAlpha != 255)
						{
							newAlpha = (double)dstAlpha / 255;
							newAlpha = newAlpha + weight - newAlpha * weight;
							dstAlpha = (byte)(newAlpha * 255);
							weight = weight / newAlpha;
						}
						inverse = 1 - weight;
						dstGray = (byte)((double)dstGray * inverse + (double)srcGray * weight);
						lastFont[lastPath + 2 * i] = dstGray;
						lastFont[lastPath + 2 * i + 1] = dstAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Solid-colour form of the gray-plus-alpha blend, with the colour packed as alpha in bits
		/// 8–15 and gray in bits 0–7.
		/// </summary>
		internal override void RegisterClient(byte[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, byte[] handlerHandle, int wrapperMap)
		{
			byte dstAlpha;
			byte dstGray;
			byte srcAlpha = (byte)(propStoreHeader >> 8 & 255);
			byte srcGray = (byte)(propStoreHeader & 255);
			for (int i = 0; i < wrapperCount; i++)
			{
				if (handlerHandle[wrapperMap + i] != 0)
				{
					byte alpha = (byte)(srcAlpha / 2);
					if (alpha != 0)
					{
						dstGray = lastFont[lastPath + 2 * i];
						dstAlpha = lastFont[lastPath + 2 * i + 1];
						double weight = (double)handlerHandle[wrapperMap + i] * (double)alpha / 255 / 255;
						if (dstAlpha != 255)
						{
							double newAlpha = (double)dstAlpha / 255;
							newAlpha = newAlpha + weight - newAlpha * weight;
							dstAlpha = (byte)(newAlpha * 255);
							weight = weight / newAlpha;
						}
						double inverse = 1 - weight;
						dstGray = (byte)((double)dstGray * inverse + (double)srcGray * weight);
						lastFont[lastPath + 2 * i] = dstGray;
						lastFont[lastPath + 2 * i + 1] = dstAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Three-byte RGB destination with no alpha, blended from a four-byte RGBA source, so
		/// destination indices step by 3 and source indices by 4.
		/// </summary>
		internal override void OrderDockingPane(byte[] lastFont, int lastPath, int wrapperCount, byte[] propStoreHeader, int handlerHandle, byte[] wrapperMap, int rootUrl)
		{
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;
			double weight;
			double inverse;
			for (int i = 0; i < wrapperCount; i++)
			{
				if (wrapperMap[rootUrl + i] != 0)
				{
					srcAlpha = propStoreHeader[handlerHandle + 4 * i + 3];
					srcAlpha = (byte)(srcAlpha / 2);
					if (srcAlpha != 0)
					{
						srcRed = propStoreHeader[handlerHandle + 4 * i];
						srcGreen = propStoreHeader[handlerHandle + 4 * i + 1];
						srcBlue = propStoreHeader[handlerHandle + 4 * i + 2];
						dstRed = lastFont[lastPath + 3 * i];
						dstGreen = lastFont[lastPath + 3 * i + 1];
						dstBlue = lastFont[lastPath + 3 * i + 2];
						weight = (double)wrapperMap[rootUrl + i] * (double)srcAlpha / 255 / 255;
						inverse = 1 - weight;
						dstBlue = (byte)((double)dstBlue * inverse + (double)srcBlue * weight);
						dstGreen = (byte)((double)dstGreen * inverse + (double)srcGreen * weight);
						dstRed = (byte)((double)dstRed * inverse + (double)srcRed * weight);
						lastFont[lastPath + 3 * i] = dstRed;
						lastFont[lastPath + 3 * i + 1] = dstGreen;
						lastFont[lastPath + 3 * i + 2] = dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// Solid ARGB colour over a three-byte RGB destination; only the coverage byte varies the
		/// weight from pixel to pixel.
		/// </summary>
		internal override void OrderDockingPane(byte[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, byte[] handlerHandle, int wrapperMap)
		{
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			byte srcAlpha = (byte)(propStoreHeader >> 24 & 255);
			byte srcRed = (byte)(propStoreHeader >> 16 & 255);
			byte srcGreen = (byte)(propStoreHeader >> 8 & 255);
			byte srcBlue = (byte)(propStoreHeader & 255);
			for (int i = 0; i < wrapperCount; i++)
			{
				if (handlerHandle[wrapperMap + i] != 0)
				{
					byte alpha = (byte)(srcAlpha / 2);
					if (alpha != 0)
					{
						dstRed = lastFont[lastPath + 3 * i];
						dstGreen = lastFont[lastPath + 3 * i + 1];
						dstBlue = lastFont[lastPath + 3 * i + 2];
						// The destination stays opaque, so the weight is used directly without an
						// alpha union.
						double weight = (double)handlerHandle[wrapperMap + i] * (double)alpha / 255 / 255;
						double inverse = 1 - weight;
						dstBlue = (byte)((double)dstBlue * inverse + (double)srcBlue * weight);
						dstGreen = (byte)((double)dstGreen * inverse + (double)srcGreen * weight);
						dstRed = (byte)((double)dstRed * inverse + (double)srcRed * weight);
						lastFont[lastPath + 3 * i] = dstRed;
						lastFont[lastPath + 3 * i + 1] = dstGreen;
						lastFont[lastPath + 3 * i + 2] = dstBlue;
					}
				}
			}
		}
	}
}
