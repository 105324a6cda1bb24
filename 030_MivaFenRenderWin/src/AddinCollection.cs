/*
 * Blends a source onto a destination pixel buffer in place, under an 8-bit coverage mask with one
 * byte per pixel, using the colour-dodge formula on each colour channel. Each overload handles one
 * pair of destination layout and source kind. Destinations are packed 32-bit ARGB ints, 4-byte
 * R,G,B,A runs, 3-byte R,G,B runs with an implied opaque alpha, or 1-byte gray. Sources are either
 * a parallel buffer or one packed colour reused for every pixel. Per pixel the mask first scales
 * the source alpha, and the pixel is skipped when the result is zero. Where the destination stores
 * alpha, the combined alpha is the rounded union srcA + dA - srcA*dA/256.
 */
namespace MivaFen.Render.Win
{
	internal class AddinCollection : TemplateScope
	{
		/// <summary>
		/// Packed-int overload with both buffers holding ARGB ints: alpha in bits 24-31, red 16-23,
		/// green 8-15, blue 0-7. Pixel i is versionAvailable[generator + i], its source is
		/// handlerEnabled[urlInitialized + i] and its mask byte is colorDisposed[dataInitialized +
		/// i]. All three ranges must hold parentCaption entries, and a count of zero or less writes
		/// nothing.
		/// </summary>
		internal override void SplitReference(int[] versionAvailable, int generator, int parentCaption, int[] handlerEnabled, int urlInitialized, byte[] colorDisposed, int dataInitialized)
		{
			byte destAlpha;
			byte destRed;
			byte destGreen;
			byte destBlue;
			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;
			for (int i = 0; i < parentCaption; i++)
			{
				// A zero mask byte leaves the destination pixel exactly as it was, and neither
				// source nor destination is read.
				if (colorDisposed[dataInitialized + i] != 0)
				{
					srcAlpha = (byte)(handlerEnabled[urlInitialized + i] >> 24 & 255);
					srcRed = (byte)(handlerEnabled[urlInitialized + i] >> 16 & 255);
					srcGreen = (byte)(handlerEnabled[urlInitialized + i] >> 8 & 255);
					srcBlue = (byte)(handlerEnabled[urlInitialized + i] & 255);
					// A mask of 255 keeps the source alpha unchanged, and smaller masks scale it
					// by (alpha*mask + 255) >> 8. For example, alpha 200 under mask 128 gives
					// (25600 + 255) >> 8 = 100.
					if (colorDisposed[dataInitialized + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * colorDisposed[dataInitialized + i] + 255 >> 8);
					}
					// A source alpha that is zero, or that drops to zero after masking, would not
					// change the pixel, so the whole blend is skipped.
					if (srcAlpha != 0)
					{
						destAlpha = (byte)(versionAvailable[generator + i] >> 24 & 255);
						destRed = (byte)(versionAvailable[generator + i] >> 16 & 255);
						destGreen = (byte)(versionAvailable[generator + i] >> 8 & 255);
						destBlue = (byte)(versionAvailable[generator + i] & 255);
						// The inverse alphas and the channel-by-alpha products feed both the
						// branch test and both branches below. Every product is at most 255*255 =
						// 65025, so int arithmetic cannot overflow.
						byte invDestAlpha = (byte)(255 - destAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int destRedByAlpha = destRed * srcAlpha;
						int destGreenByAlpha = destGreen * srcAlpha;
						int destBlueByAlpha = destBlue * srcAlpha;
						int srcRedByAlpha = srcRed * destAlpha;
						int srcGreenByAlpha = srcGreen * destAlpha;
						int srcBlueByAlpha = srcBlue * destAlpha;
						int alphaProduct = srcAlpha * destAlpha;
						// The test srcC*dA + dstC*srcA >= srcA*dA picks the saturating branch,
						// which for two opaque pixels gives (65025 + 0 + 0 + 255) >> 8 = 255.
						// Otherwise dstC*srcA is divided by 255 - 256*srcC/srcA and the rounded
						// cross terms are added. Example: src 50 over dst 100, both alphas 255:
						// 38250 < 65025, 12800/255 = 50, 25500/205 = 124, plus (0 + 0 + 255) >> 8
						// = 0, so the result is 124.
						destRed = (byte)((srcRedByAlpha + destRedByAlpha >= alphaProduct) ? (alphaProduct + srcRed * invDestAlpha + destRed * invSrcAlpha + 255 >> 8) : (destRedByAlpha / (255 - (srcRed << 8) / srcAlpha) + (srcRed * invDestAlpha + destRed * invSrcAlpha + 255 >> 8)));
						destGreen = (byte)((srcGreenByAlpha + destGreenByAlpha >= alphaProduct) ? (alphaProduct + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255 >> 8) : (destGreenByAlpha / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255 >> 8)));
						destBlue = (byte)((srcBlueByAlpha + destBlueByAlpha >= alphaProduct) ? (alphaProduct + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255 >> 8) : (destBlueByAlpha / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255 >> 8)));
						// Union alpha: 128 over 128 gives 256 - ((16384 + 255) >> 8) = 192, and an
						// opaque destination stays at 255 whatever the source alpha.
						destAlpha = (byte)(srcAlpha + destAlpha - ((srcAlpha * destAlpha + 255) >> 8));
						// The fields are joined with + and not |, which gives the same bits
						// because they never overlap. An alpha of 128 or more sets the sign bit,
						// so the stored int is negative but still carries the same ARGB pattern.
						versionAvailable[generator + i] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
					}
				}
			}
		}

		/// <summary>
		/// Solid-colour overload. handlerEnabled is one packed ARGB colour used for every pixel,
		/// urlInitialized is the mask array and colorDisposed is its starting offset, so the roles
		/// of these parameters differ from the buffer overloads.
		/// </summary>
		internal override void SplitReference(int[] versionAvailable, int generator, int parentCaption, int handlerEnabled, byte[] urlInitialized, int colorDisposed)
		{
			byte destAlpha;
			byte destRed;
			byte destGreen;
			byte destBlue;
			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;
			for (int i = 0; i < parentCaption; i++)
			{
				if (urlInitialized[colorDisposed + i] != 0)
				{
					// The colour is unpacked again for each covered pixel. srcAlpha has to be
					// reloaded on every pass anyway, because the mask step below overwrites it.
					srcAlpha = (byte)(handlerEnabled >> 24 & 255);
					srcRed = (byte)(handlerEnabled >> 16 & 255);
					srcGreen = (byte)(handlerEnabled >> 8 & 255);
					srcBlue = (byte)(handlerEnabled & 255);
					if (urlInitialized[colorDisposed + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * urlInitialized[colorDisposed + i] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						destAlpha = (byte)(versionAvailable[generator + i] >> 24 & 255);
						destRed = (byte)(versionAvailable[generator + i] >> 16 & 255);
						destGreen = (byte)(versionAvailable[generator + i] >> 8 & 255);
						destBlue = (byte)(versionAvailable[generator + i] & 255);
						byte invDestAlpha = (byte)(255 - destAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int destRedByAlpha = destRed * srcAlpha;
						int destGreenByAlpha = destGreen * srcAlpha;
						int destBlueByAlpha = destBlue * srcAlpha;
						int srcRedByAlpha = srcRed * destAlpha;
						int srcGreenByAlpha = srcGreen * destAlpha;
						int srcBlueByAlpha = srcBlue * destAlpha;
						int alphaProduct = srcAlpha * destAlpha;
						destRed = (byte)((srcRedByAlpha + destRedByAlpha >= alphaProduct) ? (alphaProduct + srcRed * invDestAlpha + destRed * invSrcAlpha + 255 >> 8) : (destRedByAlpha / (255 - (srcRed << 8) / srcAlpha) + (srcRed * invDestAlpha + destRed * invSrcAlpha + 255 >> 8)));
						destGreen = (byte)((srcGreenByAlpha + destGreenByAlpha >= alphaProduct) ? (alphaProduct + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255 >> 8) : (destGreenByAlpha / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255 >> 8)));
						destBlue = (byte)((srcBlueByAlpha + destBlueByAlpha >= alphaProduct) ? (alphaProduct + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255 >> 8) : (destBlueByAlpha / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255 >> 8)));
						destAlpha = (byte)(srcAlpha + destAlpha - ((srcAlpha * destAlpha + 255) >> 8));
						versionAvailable[generator + i] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
					}
				}
			}
		}

		/// <summary>
		/// Byte-buffer overload with four bytes per pixel in R, G, B, A order for both destination
		/// and source. Pixel offsets step by 4*i while the mask still steps by i, so generator and
		/// urlInitialized are byte offsets, not pixel indices.
		/// </summary>
		internal override void SplitReference(byte[] versionAvailable, int generator, int parentCaption, byte[] handlerEnabled, int urlInitialized, byte[] colorDisposed, int dataInitialized)
		{
			byte destAlpha;
			byte destRed;
			byte destGreen;
			byte destBlue;
			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;
			for (int i = 0; i < parentCaption; i++)
			{
				if (colorDisposed[dataInitialized + i] != 0)
				{
					// In these buffers the channel order follows byte position (R, G, B, A),
					// unlike the A, R, G, B bit order of the packed ints.
					srcRed = handlerEnabled[urlInitialized + 4 * i];
					srcGreen = handlerEnabled[urlInitialized + 4 * i + 1];
					srcBlue = handlerEnabled[urlInitialized + 4 * i + 2];
					srcAlpha = handlerEnabled[urlInitialized + 4 * i + 3];
					if (colorDisposed[dataInitialized + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * colorDisposed[dataInitialized + i] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						destRed = versionAvailable[generator + 4 * i];
						destGreen = versionAvailable[generator + 4 * i + 1];
						destBlue = versionAvailable[generator + 4 * i + 2];
						destAlpha = versionAvailable[generator + 4 * i + 3];
						byte invDestAlpha = (byte)(255 - destAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int destRedByAlpha = destRed * srcAlpha;
						int destGreenByAlpha = destGreen * srcAlpha;
						int destBlueByAlpha = destBlue * srcAlpha;
						int srcRedByAlpha = srcRed * destAlpha;
						int srcGreenByAlpha = srcGreen * destAlpha;
						int srcBlueByAlpha = srcBlue * destAlpha;
						int alphaProduct = srcAlpha * destAlpha;
						destRed = (byte)((srcRedByAlpha + destRedByAlpha >= alphaProduct) ? (alphaProduct + srcRed * invDestAlpha + destRed * invSrcAlpha + 255 >> 8) : (destRedByAlpha / (255 - (srcRed << 8) / srcAlpha) + (srcRed * invDestAlpha + destRed * invSrcAlpha + 255 >> 8)));
						destGreen = (byte)((srcGreenByAlpha + destGreenByAlpha >= alphaProduct) ? (alphaProduct + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255 >> 8) : (destGreenByAlpha / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255 >> 8)));
						destBlue = (byte)((srcBlueByAlpha + destBlueByAlpha >= alphaProduct) ? (alphaProduct + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255 >> 8) : (destBlueByAlpha / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255 >> 8)));
						destAlpha = (byte)(srcAlpha + destAlpha - ((srcAlpha * destAlpha + 255) >> 8));
						// All four bytes are written back, including the combined alpha. Skipped
						// pixels keep their original bytes.
						versionAvailable[generator + 4 * i] = destRed;
						versionAvailable[generator + 4 * i + 1] = destGreen;
						versionAvailable[generator + 4 * i + 2] = destBlue;
						versionAvailable[generator + 4 * i + 3] = destAlpha;
					}
				}
			}
		}

		/// <summary>
		/// A packed ARGB colour is blended onto a 4-byte R,G,B,A destination. The mask is read from
		/// urlInitialized starting at colorDisposed.
		/// </summary>
		internal override void SplitReference(byte[] versionAvailable, int generator, int parentCaption, int handlerEnabled, byte[] urlInitialized, int colorDisposed)
		{
			byte destAlpha;
			byte destRed;
			byte destGreen;
			byte destBlue;
			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;
			for (int i = 0; i < parentCaption; i++)
			{
				if (urlInitialized[colorDisposed + i] != 0)
				{
					srcAlpha = (byte)(handlerEnabled >> 24 & 255);
					srcRed = (byte)(handlerEnabled >> 16 & 255);
					srcGreen = (byte)(handlerEnabled >> 8 & 255);
					srcBlue = (byte)(handlerEnabled & 255);
					if (urlInitialized[colorDisposed + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * urlInitialized[colorDisposed + i] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						destRed = versionAvailable[generator + 4 * i];
						destGreen = versionAvailable[generator + 4 * i + 1];
						destBlue = versionAvailable[generator + 4 * i + 2];
						destAlpha = versionAvailable[generator + 4 * i + 3];
						byte invDestAlpha = (byte)(255 - destAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int destRedByAlpha = destRed * srcAlpha;
						int destGreenByAlpha = destGreen * srcAlpha;
						int destBlueByAlpha = destBlue * srcAlpha;
						int srcRedByAlpha = srcRed * destAlpha;
						int srcGreenByAlpha = srcGreen * destAlpha;
						int srcBlueByAlpha = srcBlue * destAlpha;
						int alphaProduct = srcAlpha * destAlpha;
						destRed = (byte)((srcRedByAlpha + destRedByAlpha >= alphaProduct) ? (alphaProduct + srcRed * invDestAlpha + destRed * invSrcAlpha + 255 >> 8) : (destRedByAlpha / (255 - (srcRed << 8) / srcAlpha) + (srcRed * invDestAlpha + destRed * invSrcAlpha + 255 >> 8)));
						destGreen = (byte)((srcGreenByAlpha + destGreenByAlpha >= alphaProduct) ? (alphaProduct + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255 >> 8) : (destGreenByAlpha / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255 >> 8)));
						destBlue = (byte)((srcBlueByAlpha + destBlueByAlpha >= alphaProduct) ? (alphaProduct + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255 >> 8) : (destBlueByAlpha / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255 >> 8)));
						destAlpha = (byte)(srcAlpha + destAlpha - ((srcAlpha * destAlpha + 255) >> 8));
						versionAvailable[generator + 4 * i] = destRed;
						versionAvailable[generator + 4 * i + 1] = destGreen;
						versionAvailable[generator + 4 * i + 2] = destBlue;
						versionAvailable[generator + 4 * i + 3] = destAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Opaque 3-byte R,G,B destination taking a 4-byte R,G,B,A source, so the destination steps
		/// by 3*i and the source by 4*i. destAlpha is fixed at 255, which makes invDestAlpha 0, so
		/// the srcC*(255 - dA) term always vanishes. No destination alpha is read or stored.
		/// </summary>
		internal override void IncreaseXmlFile(byte[] versionAvailable, int generator, int parentCaption, byte[] handlerEnabled, int urlInitialized, byte[] colorDisposed, int dataInitialized)
		{
			byte destAlpha = byte.MaxValue;
			byte destRed;
			byte destGreen;
			byte destBlue;
			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;
			for (int i = 0; i < parentCaption; i++)
			{
				if (colorDisposed[dataInitialized + i] != 0)
				{
					srcRed = handlerEnabled[urlInitialized + 4 * i];
					srcGreen = handlerEnabled[urlInitialized + 4 * i + 1];
					srcBlue = handlerEnabled[urlInitialized + 4 * i + 2];
					srcAlpha = handlerEnabled[urlInitialized + 4 * i + 3];
					if (colorDisposed[dataInitialized + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * colorDisposed[dataInitialized + i] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						destRed = versionAvailable[generator + 3 * i];
						destGreen = versionAvailable[generator + 3 * i + 1];
						destBlue = versionAvailable[generator + 3 * i + 2];
						// With destAlpha at 255, the test reduces to srcC*255 + dstC*srcA >=
						// srcA*255, and the saturating branch becomes (srcA*255 + dstC*(255 -
						// srcA) + 255) >> 8.
						byte invDestAlpha = (byte)(255 - destAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int destRedByAlpha = destRed * srcAlpha;
						int destGreenByAlpha = destGreen * srcAlpha;
						int destBlueByAlpha = destBlue * srcAlpha;
						int srcRedByAlpha = srcRed * destAlpha;
						int srcGreenByAlpha = srcGreen * destAlpha;
						int srcBlueByAlpha = srcBlue * destAlpha;
						int alphaProduct = srcAlpha * destAlpha;
						destRed = (byte)((srcRedByAlpha + destRedByAlpha >= alphaProduct) ? (alphaProduct + srcRed * invDestAlpha + destRed * invSrcAlpha + 255 >> 8) : (destRedByAlpha / (255 - (srcRed << 8) / srcAlpha) + (srcRed * invDestAlpha + destRed * invSrcAlpha + 255 >> 8)));
						destGreen = (byte)((srcGreenByAlpha + destGreenByAlpha >= alphaProduct) ? (alphaProduct + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255 >> 8) : (destGreenByAlpha / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255 >> 8)));
						destBlue = (byte)((srcBlueByAlpha + destBlueByAlpha >= alphaProduct) ? (alphaProduct + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255 >> 8) : (destBlueByAlpha / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255 >> 8)));
						// Only the three colour bytes are stored, and the implied alpha stays
						// opaque.
						versionAvailable[generator + 3 * i] = destRed;
						versionAvailable[generator + 3 * i + 1] = destGreen;
						versionAvailable[generator + 3 * i + 2] = destBlue;
					}
				}
			}
		}

		/// <summary>
		/// A packed ARGB colour is blended onto the opaque 3-byte R,G,B destination, with the mask
		/// in urlInitialized starting at colorDisposed.
		/// </summary>
		internal override void IncreaseXmlFile(byte[] versionAvailable, int generator, int parentCaption, int handlerEnabled, byte[] urlInitialized, int colorDisposed)
		{
			byte destAlpha = byte.MaxValue;
			byte destRed;
			byte destGreen;
			byte destBlue;
			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;
			for (int i = 0; i < parentCaption; i++)
			{
				if (urlInitialized[colorDisposed + i] != 0)
				{
					srcAlpha = (byte)(handlerEnabled >> 24 & 255);
					srcRed = (byte)(handlerEnabled >> 16 & 255);
					srcGreen = (byte)(handlerEnabled >> 8 & 255);
					srcBlue = (byte)(handlerEnabled & 255);
					if (urlInitialized[colorDisposed + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * urlInitialized[colorDisposed + i] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						destRed = versionAvailable[generator + 3 * i];
						destGreen = versionAvailable[generator + 3 * i + 1];
						destBlue = versionAvailable[generator + 3 * i + 2];
						byte invDestAlpha = (byte)(255 - destAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int destRedByAlpha = destRed * srcAlpha;
						int destGreenByAlpha = destGreen * srcAlpha;
						int destBlueByAlpha = destBlue * srcAlpha;
						int srcRedByAlpha = srcRed * destAlpha;
						int srcGreenByAlpha = srcGreen * destAlpha;
						int srcBlueByAlpha = srcBlue * destAlpha;
						int alphaProduct = srcAlpha * destAlpha;
						destRed = (byte)((srcRedByAlpha + destRedByAlpha >= alphaProduct) ? (alphaProduct + srcRed * invDestAlpha + destRed * invSrcAlpha + 255 >> 8) : (destRedByAlpha / (255 - (srcRed << 8) / srcAlpha) + (srcRed * invDestAlpha + destRed * invSrcAlpha + 255 >> 8)));
						destGreen = (byte)((srcGreenByAlpha + destGreenByAlpha >= alphaProduct) ? (alphaProduct + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255 >> 8) : (destGreenByAlpha / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255 >> 8)));
						destBlue = (byte)((srcBlueByAlpha + destBlueByAlpha >= alphaProduct) ? (alphaProduct + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255 >> 8) : (destBlueByAlpha / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255 >> 8)));
						versionAvailable[generator + 3 * i] = destRed;
						versionAvailable[generator + 3 * i + 1] = destGreen;
						versionAvailable[generator + 3 * i + 2] = destBlue;
					}
				}
			}
		}

		/// <summary>
		/// Gray destination with one byte per pixel, treated as opaque (destAlpha 255). The source
		/// buffer holds gray and alpha byte pairs, so it steps by 2*i while the destination and
		/// mask step by i. The same dodge test and branches are applied to the single gray channel.
		/// </summary>
		internal override void DeployAspect(byte[] versionAvailable, int generator, int parentCaption, byte[] handlerEnabled, int urlInitialized, byte[] colorDisposed, int dataInitialized)
		{
			byte destAlpha = byte.MaxValue;
			byte destGray;
			byte srcAlpha;
			byte srcGray;
			for (int i = 0; i < parentCaption; i++)
			{
				if (colorDisposed[dataInitialized + i] != 0)
				{
					srcGray = handlerEnabled[urlInitialized + 2 * i];
					srcAlpha = handlerEnabled[urlInitialized + 2 * i + 1];
					if (colorDisposed[dataInitialized + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * colorDisposed[dataInitialized + i] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						// Only the gray byte is read, since this layout stores no alpha.
						destGray = versionAvailable[generator + i];
						byte invDestAlpha = (byte)(255 - destAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int destGrayByAlpha = destGray * srcAlpha;
						int srcGrayByAlpha = srcGray * destAlpha;
						int alphaProduct = srcAlpha * destAlpha;
						destGray = (byte)((srcGrayByAlpha + destGrayByAlpha >= alphaProduct) ? (alphaProduct + srcGray * invDestAlpha + destGray * invSrcAlpha + 255 >> 8) : (destGrayByAlpha / (255 - (srcGray << 8) / srcAlpha) + (srcGray * invDestAlpha + destGray * invSrcAlpha + 255 >> 8)));
						versionAvailable[generator + i] = destGray;
					}
				}
			}
		}

		/// <summary>
		/// Solid source for the gray destination. Only the low 16 bits of handlerEnabled are used,
		/// alpha in bits 8-15 and gray in bits 0-7, which is not the ARGB layout of the colour
		/// overloads.
		/// </summary>
		internal override void DeployAspect(byte[] versionAvailable, int generator, int parentCaption, int handlerEnabled, byte[] urlInitialized, int colorDisposed)
		{
			byte destAlpha = byte.MaxValue;
			byte destGray;
			for (int i = 0; i < parentCaption; i++)
			{
				if (urlInitialized[colorDisposed + i] != 0)
				{
					// Both values are taken from handlerEnabled on every covered pixel, and the
					// mask step rescales alpha in place.
					byte srcAlpha = (byte)(handlerEnabled >> 8 & 255);
					byte srcGray = (byte)(handlerEnabled & 255);
					if (urlInitialized[colorDisposed + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * urlInitialized[colorDisposed + i] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						// As in the buffer variant, the constant destAlpha of 255 removes the
						// srcGray*invDestAlpha term from both branches.
						destGray = versionAvailable[generator + i];
						byte invDestAlpha = (byte)(255 - destAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int destGrayByAlpha = destGray * srcAlpha;
						int srcGrayByAlpha = srcGray * destAlpha;
						int alphaProduct = srcAlpha * destAlpha;
						destGray = (byte)((srcGrayByAlpha + destGrayByAlpha >= alphaProduct) ? (alphaProduct + srcGray * invDestAlpha + destGray * invSrcAlpha + 255 >> 8) : (destGrayByAlpha / (255 - (srcGray << 8) / srcAlpha) + (srcGray * invDestAlpha + destGray * invSrcAlpha + 255 >> 8)));
						versionAvailable[generator + i] = destGray;
					}
				}
			}
		}
	}
}
