/*
 * Blends a source onto a destination pixel buffer in place, under an 8-bit coverage mask with one
 * byte per pixel, using the colour-burn formula on each colour channel. When srcC*dA + dstC*srcA
 * is at most srcA*dA, only the cross terms srcC*(255 - dA) + dstC*(255 - srcA) remain. Otherwise
 * srcA*(that sum - srcA*dA)/srcC is added before the shift by 8. The layouts are packed ARGB ints,
 * 4-byte R,G,B,A, opaque 3-byte R,G,B, opaque 1-byte gray, and a 2-byte gray-plus-alpha
 * destination, each taking either a parallel source buffer or one packed colour. Overloads whose
 * destination stores alpha guard a zero source channel and cap the sum at 0xFFFF. The
 * opaque-destination overloads rely on destAlpha being 255, which makes both guards unnecessary.
 */
namespace MivaFen.Render.Win
{
	internal class FormDictionary : TemplateScope
	{
		/// <summary>
		/// Packed ARGB ints for destination and source, bit layout alpha 24-31, red 16-23, green
		/// 8-15, blue 0-7. The mask byte for pixel i is colorDisposed[dataInitialized + i], and
		/// results overwrite versionAvailable in place.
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
				// Pixels whose mask byte is 0 are skipped without reading either buffer, so their
				// destination value stays as it was.
				if (colorDisposed[dataInitialized + i] != 0)
				{
					srcAlpha = (byte)(handlerEnabled[urlInitialized + i] >> 24 & 255);
					srcRed = (byte)(handlerEnabled[urlInitialized + i] >> 16 & 255);
					srcGreen = (byte)(handlerEnabled[urlInitialized + i] >> 8 & 255);
					srcBlue = (byte)(handlerEnabled[urlInitialized + i] & 255);
					// Partial masks scale source alpha with rounding up. For example, alpha 255
					// under mask 64 gives (16320 + 255) >> 8 = 64.
					if (colorDisposed[dataInitialized + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * colorDisposed[dataInitialized + i] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						destAlpha = (byte)(versionAvailable[generator + i] >> 24 & 255);
						destRed = (byte)(versionAvailable[generator + i] >> 16 & 255);
						destGreen = (byte)(versionAvailable[generator + i] >> 8 & 255);
						destBlue = (byte)(versionAvailable[generator + i] & 255);
						// Burn example, src 200 over dst 200 with both alphas 255: 51000 + 51000 =
						// 102000 > 65025, so 255*36975/200 = 47143, and adding 255 gives 47398.
						// The cross terms are zero, and 47398 >> 8 = 185.
						byte invDestAlpha = (byte)(255 - destAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int destRedByAlpha = destRed * srcAlpha;
						int destGreenByAlpha = destGreen * srcAlpha;
						int destBlueByAlpha = destBlue * srcAlpha;
						int srcRedByAlpha = srcRed * destAlpha;
						int srcGreenByAlpha = srcGreen * destAlpha;
						int srcBlueByAlpha = srcBlue * destAlpha;
						// The 0xFFFF cap matters over a transparent destination. With src 1, dst
						// 255, srcA 255 and dA 0, the sum is 255*65025/1 + 255 + 0 + 255 =
						// 16581885. The cap cuts this to 65535 so the shift gives 255; without it
						// the byte cast would keep only the low bits of the shifted value.
						int alphaProduct = srcAlpha * destAlpha;
						// Burn branch: when srcC*dA + dC*sA <= sA*dA the blended term is zero and
						// only the two cross terms remain. Otherwise srcRed is nonzero here, since
						// a zero srcRed takes the first branch, and the sum is capped at 0xFFFF.
						destRed = (byte)(((srcRed == 0 || srcRedByAlpha + destRedByAlpha <= alphaProduct) ? (srcRed * invDestAlpha + destRed * invSrcAlpha) : System.Math.Min(srcAlpha * (srcRedByAlpha + destRedByAlpha - alphaProduct) / srcRed + srcRed * invDestAlpha + destRed * invSrcAlpha + 255, 0xffff)) >> 8);
						destGreen = (byte)(((srcGreen == 0 || srcGreenByAlpha + destGreenByAlpha <= alphaProduct) ? (srcGreen * invDestAlpha + destGreen * invSrcAlpha) : System.Math.Min(srcAlpha * (srcGreenByAlpha + destGreenByAlpha - alphaProduct) / srcGreen + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255, 0xffff)) >> 8);
						destBlue = (byte)(((srcBlue == 0 || srcBlueByAlpha + destBlueByAlpha <= alphaProduct) ? (srcBlue * invDestAlpha + destBlue * invSrcAlpha) : System.Math.Min(srcAlpha * (srcBlueByAlpha + destBlueByAlpha - alphaProduct) / srcBlue + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255, 0xffff)) >> 8);
						// Alpha uses the rounded union, so a fully opaque source or destination
						// yields 255.
						destAlpha = (byte)(srcAlpha + destAlpha - ((srcAlpha * destAlpha + 255) >> 8));
						// The + joins disjoint bit fields, and an alpha of 128 or more gives a
						// negative int with the intended ARGB bits.
						versionAvailable[generator + i] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
					}
				}
			}
		}

		/// <summary>
		/// Solid packed ARGB colour. The three colour channels are unpacked once before the loop
		/// because they do not change, and the mask is read from urlInitialized starting at
		/// colorDisposed.
		/// </summary>
		internal override void SplitReference(int[] versionAvailable, int generator, int parentCaption, int handlerEnabled, byte[] urlInitialized, int colorDisposed)
		{
			byte destAlpha;
			byte destRed;
			byte destGreen;
			byte destBlue;
			byte srcAlpha;
			byte srcRed = (byte)(handlerEnabled >> 16 & 255);
			byte srcGreen = (byte)(handlerEnabled >> 8 & 255);
			byte srcBlue = (byte)(handlerEnabled & 255);
			for (int i = 0; i < parentCaption; i++)
			{
				if (urlInitialized[colorDisposed + i] != 0)
				{
					// srcAlpha is re-extracted for every pixel because the mask step overwrites
					// it. Hoisting it with the colour channels would compound one pixel's mask
					// into the next pixel's alpha.
					srcAlpha = (byte)(handlerEnabled >> 24 & 255);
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
						destRed = (byte)(((srcRed == 0 || srcRedByAlpha + destRedByAlpha <= alphaProduct) ? (srcRed * invDestAlpha + destRed * invSrcAlpha) : System.Math.Min(srcAlpha * (srcRedByAlpha + destRedByAlpha - alphaProduct) / srcRed + srcRed * invDestAlpha + destRed * invSrcAlpha + 255, 0xffff)) >> 8);
						destGreen = (byte)(((srcGreen == 0 || srcGreenByAlpha + destGreenByAlpha <= alphaProduct) ? (srcGreen * invDestAlpha + destGreen * invSrcAlpha) : System.Math.Min(srcAlpha * (srcGreenByAlpha + destGreenByAlpha - alphaProduct) / srcGreen + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255, 0xffff)) >> 8);
						destBlue = (byte)(((srcBlue == 0 || srcBlueByAlpha + destBlueByAlpha <= alphaProduct) ? (srcBlue * invDestAlpha + destBlue * invSrcAlpha) : System.Math.Min(srcAlpha * (srcBlueByAlpha + destBlueByAlpha - alphaProduct) / srcBlue + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255, 0xffff)) >> 8);
						destAlpha = (byte)(srcAlpha + destAlpha - ((srcAlpha * destAlpha + 255) >> 8));
						versionAvailable[generator + i] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
					}
				}
			}
		}

		/// <summary>
		/// Byte-buffer overload with four bytes per pixel in R, G, B, A order for both buffers.
		/// Buffer offsets step by 4*i, the mask steps by i, and generator and urlInitialized are
		/// byte offsets.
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
						// The burn formula and the zero-channel and cap guards match the
						// packed-int overload; only the load and store layout differs.
						destRed = (byte)(((srcRed == 0 || srcRedByAlpha + destRedByAlpha <= alphaProduct) ? (srcRed * invDestAlpha + destRed * invSrcAlpha) : System.Math.Min(srcAlpha * (srcRedByAlpha + destRedByAlpha - alphaProduct) / srcRed + srcRed * invDestAlpha + destRed * invSrcAlpha + 255, 0xffff)) >> 8);
						destGreen = (byte)(((srcGreen == 0 || srcGreenByAlpha + destGreenByAlpha <= alphaProduct) ? (srcGreen * invDestAlpha + destGreen * invSrcAlpha) : System.Math.Min(srcAlpha * (srcGreenByAlpha + destGreenByAlpha - alphaProduct) / srcGreen + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255, 0xffff)) >> 8);
						destBlue = (byte)(((srcBlue == 0 || srcBlueByAlpha + destBlueByAlpha <= alphaProduct) ? (srcBlue * invDestAlpha + destBlue * invSrcAlpha) : System.Math.Min(srcAlpha * (srcBlueByAlpha + destBlueByAlpha - alphaProduct) / srcBlue + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255, 0xffff)) >> 8);
						destAlpha = (byte)(srcAlpha + destAlpha - ((srcAlpha * destAlpha + 255) >> 8));
						// All four bytes are written back, with the combined alpha in the fourth
						// position.
						versionAvailable[generator + 4 * i] = destRed;
						versionAvailable[generator + 4 * i + 1] = destGreen;
						versionAvailable[generator + 4 * i + 2] = destBlue;
						versionAvailable[generator + 4 * i + 3] = destAlpha;
					}
				}
			}
		}

		/// <summary>
		/// A packed ARGB colour is blended onto a 4-byte R,G,B,A destination. The colour channels
		/// are hoisted and srcAlpha is reloaded per pixel for the same reason as in the packed-int
		/// solid overload.
		/// </summary>
		internal override void SplitReference(byte[] versionAvailable, int generator, int parentCaption, int handlerEnabled, byte[] urlInitialized, int colorDisposed)
		{
			byte destAlpha;
			byte destRed;
			byte destGreen;
			byte destBlue;
			byte srcAlpha;
			byte srcRed = (byte)(handlerEnabled >> 16 & 255);
			byte srcGreen = (byte)(handlerEnabled >> 8 & 255);
			byte srcBlue = (byte)(handlerEnabled & 255);
			for (int i = 0; i < parentCaption; i++)
			{
				if (urlInitialized[colorDisposed + i] != 0)
				{
					srcAlpha = (byte)(handlerEnabled >> 24 & 255);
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
						destRed = (byte)(((srcRed == 0 || srcRedByAlpha + destRedByAlpha <= alphaProduct) ? (srcRed * invDestAlpha + destRed * invSrcAlpha) : System.Math.Min(srcAlpha * (srcRedByAlpha + destRedByAlpha - alphaProduct) / srcRed + srcRed * invDestAlpha + destRed * invSrcAlpha + 255, 0xffff)) >> 8);
						destGreen = (byte)(((srcGreen == 0 || srcGreenByAlpha + destGreenByAlpha <= alphaProduct) ? (srcGreen * invDestAlpha + destGreen * invSrcAlpha) : System.Math.Min(srcAlpha * (srcGreenByAlpha + destGreenByAlpha - alphaProduct) / srcGreen + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255, 0xffff)) >> 8);
						destBlue = (byte)(((srcBlue == 0 || srcBlueByAlpha + destBlueByAlpha <= alphaProduct) ? (srcBlue * invDestAlpha + destBlue * invSrcAlpha) : System.Math.Min(srcAlpha * (srcBlueByAlpha + destBlueByAlpha - alphaProduct) / srcBlue + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255, 0xffff)) >> 8);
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
		/// by 3*i and the source by 4*i. destAlpha stays at 255, invDestAlpha is 0, and only the
		/// three colour bytes are read and stored.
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
						byte invDestAlpha = (byte)(255 - destAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int destRedByAlpha = destRed * srcAlpha;
						int destGreenByAlpha = destGreen * srcAlpha;
						int destBlueByAlpha = destBlue * srcAlpha;
						int srcRedByAlpha = srcRed * destAlpha;
						int srcGreenByAlpha = srcGreen * destAlpha;
						int srcBlueByAlpha = srcBlue * destAlpha;
						int alphaProduct = srcAlpha * destAlpha;
						// With destAlpha at 255, a zero source channel gives dstC*srcA <=
						// 255*srcA, which always holds, so the dividing branch never sees srcC =
						// 0. In that branch the quotient is at most 255*srcA, so the full sum
						// stays at or below 65025 + 255 = 65280. The shift therefore fits a byte
						// without a cap.
						destRed = (byte)(((srcRedByAlpha + destRedByAlpha <= alphaProduct) ? (srcRed * invDestAlpha + destRed * invSrcAlpha) : (srcAlpha * (srcRedByAlpha + destRedByAlpha - alphaProduct) / srcRed + srcRed * invDestAlpha + destRed * invSrcAlpha + 255)) >> 8);
						destGreen = (byte)(((srcGreenByAlpha + destGreenByAlpha <= alphaProduct) ? (srcGreen * invDestAlpha + destGreen * invSrcAlpha) : (srcAlpha * (srcGreenByAlpha + destGreenByAlpha - alphaProduct) / srcGreen + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255)) >> 8);
						destBlue = (byte)(((srcBlueByAlpha + destBlueByAlpha <= alphaProduct) ? (srcBlue * invDestAlpha + destBlue * invSrcAlpha) : (srcAlpha * (srcBlueByAlpha + destBlueByAlpha - alphaProduct) / srcBlue + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255)) >> 8);
						versionAvailable[generator + 3 * i] = destRed;
						versionAvailable[generator + 3 * i + 1] = destGreen;
						versionAvailable[generator + 3 * i + 2] = destBlue;
					}
				}
			}
		}

		/// <summary>
		/// A packed ARGB colour is blended onto the opaque 3-byte R,G,B destination, with the mask
		/// in urlInitialized starting at colorDisposed. All four source channels are re-extracted
		/// per pixel because a partial mask rewrites them.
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
					// Under a partial mask this overload scales red, green and blue by the same
					// rounded factor as alpha before blending. For example, red 200 under mask 128
					// becomes (25600 + 255) >> 8 = 100.
					if (urlInitialized[colorDisposed + i] < 255)
					{
						srcRed = (byte)(srcRed * urlInitialized[colorDisposed + i] + 255 >> 8);
						srcGreen = (byte)(srcGreen * urlInitialized[colorDisposed + i] + 255 >> 8);
						srcBlue = (byte)(srcBlue * urlInitialized[colorDisposed + i] + 255 >> 8);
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
						// The branches keep the same bounds as the buffer overload, since every
						// channel and the alpha are still bytes and destAlpha is 255.
						destRed = (byte)(((srcRedByAlpha + destRedByAlpha <= alphaProduct) ? (srcRed * invDestAlpha + destRed * invSrcAlpha) : (srcAlpha * (srcRedByAlpha + destRedByAlpha - alphaProduct) / srcRed + srcRed * invDestAlpha + destRed * invSrcAlpha + 255)) >> 8);
						destGreen = (byte)(((srcGreenByAlpha + destGreenByAlpha <= alphaProduct) ? (srcGreen * invDestAlpha + destGreen * invSrcAlpha) : (srcAlpha * (srcGreenByAlpha + destGreenByAlpha - alphaProduct) / srcGreen + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255)) >> 8);
						destBlue = (byte)(((srcBlueByAlpha + destBlueByAlpha <= alphaProduct) ? (srcBlue * invDestAlpha + destBlue * invSrcAlpha) : (srcAlpha * (srcBlueByAlpha + destBlueByAlpha - alphaProduct) / srcBlue + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255)) >> 8);
						versionAvailable[generator + 3 * i] = destRed;
						versionAvailable[generator + 3 * i + 1] = destGreen;
						versionAvailable[generator + 3 * i + 2] = destBlue;
					}
				}
			}
		}

		/// <summary>
		/// Opaque 1-byte gray destination with a source of gray and alpha byte pairs, so the source
		/// steps by 2*i while the destination and mask step by i. destAlpha is fixed at 255.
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
						destGray = versionAvailable[generator + i];
						byte invDestAlpha = (byte)(255 - destAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int destGrayByAlpha = destGray * srcAlpha;
						int srcGrayByAlpha = srcGray * destAlpha;
						int alphaProduct = srcAlpha * destAlpha;
						// Example with src gray 128, dst gray 64 and srcA 255: 32640 + 16320 =
						// 48960 <= 65025, so the result is (128*0 + 64*0) >> 8 = 0. As with the
						// RGB case, the fixed opaque destAlpha keeps a zero srcGray in this first
						// branch and the other branch at or below 65280.
						destGray = (byte)(((srcGrayByAlpha + destGrayByAlpha <= alphaProduct) ? (srcGray * invDestAlpha + destGray * invSrcAlpha) : (srcAlpha * (srcGrayByAlpha + destGrayByAlpha - alphaProduct) / srcGray + srcGray * invDestAlpha + destGray * invSrcAlpha + 255)) >> 8);
						versionAvailable[generator + i] = destGray;
					}
				}
			}
		}

		/// <summary>
		/// Solid source for the gray destination, using only the low 16 bits of handlerEnabled:
		/// alpha in bits 8-15 and gray in bits 0-7. srcGray is hoisted, while srcAlpha is reloaded
		/// per pixel because masking overwrites it.
		/// </summary>
		internal override void DeployAspect(byte[] versionAvailable, int generator, int parentCaption, int handlerEnabled, byte[] urlInitialized, int colorDisposed)
		{
			byte destAlpha = byte.MaxValue;
			byte destGray;
			byte srcAlpha;
			byte srcGray = (byte)(handlerEnabled & 255);
			for (int i = 0; i < parentCaption; i++)
			{
				if (urlInitialized[colorDisposed + i] != 0)
				{
					srcAlpha = (byte)(handlerEnabled >> 8 & 255);
					if (urlInitialized[colorDisposed + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * urlInitialized[colorDisposed + i] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						destGray = versionAvailable[generator + i];
						byte invDestAlpha = (byte)(255 - destAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int destGrayByAlpha = destGray * srcAlpha;
						int srcGrayByAlpha = srcGray * destAlpha;
						int alphaProduct = srcAlpha * destAlpha;
						destGray = (byte)(((srcGrayByAlpha + destGrayByAlpha <= alphaProduct) ? (srcGray * invDestAlpha + destGray * invSrcAlpha) : (srcAlpha * (srcGrayByAlpha + destGrayByAlpha - alphaProduct) / srcGray + srcGray * invDestAlpha + destGray * invSrcAlpha + 255)) >> 8);
						versionAvailable[generator + i] = destGray;
					}
				}
			}
		}

		/// <summary>
		/// Gray-plus-alpha destination with two bytes per pixel, gray then alpha, taking a source
		/// of gray and alpha pairs, so both buffers step by 2*i. Because it reads a real
		/// destination alpha, this overload keeps the zero-channel guard and the 0xFFFF cap and
		/// writes the combined alpha back.
		/// </summary>
		internal override void SplitDockingPane(byte[] versionAvailable, int generator, int parentCaption, byte[] handlerEnabled, int urlInitialized, byte[] colorDisposed, int dataInitialized)
		{
			byte destAlpha;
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
						destGray = versionAvailable[generator + 2 * i];
						destAlpha = versionAvailable[generator + 2 * i + 1];
						byte invDestAlpha = (byte)(255 - destAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int destGrayByAlpha = destGray * srcAlpha;
						int srcGrayByAlpha = srcGray * destAlpha;
						int alphaProduct = srcAlpha * destAlpha;
						// Over a transparent destination the source shows through. With dA 0, srcA
						// 255, src gray 100 and dst gray 0, the test is 0 <= 0, so the result is
						// (100*255 + 0) >> 8 = 99, slightly below 100 because the shift truncates.
						destGray = (byte)(((srcGray == 0 || srcGrayByAlpha + destGrayByAlpha <= alphaProduct) ? (srcGray * invDestAlpha + destGray * invSrcAlpha) : System.Math.Min(srcAlpha * (srcGrayByAlpha + destGrayByAlpha - alphaProduct) / srcGray + srcGray * invDestAlpha + destGray * invSrcAlpha + 255, 0xffff)) >> 8);
						// Union alpha, so dA 0 under srcA 255 becomes 255 + 0 - ((0 + 255) >> 8) =
						// 255.
						destAlpha = (byte)(srcAlpha + destAlpha - ((srcAlpha * destAlpha + 255) >> 8));
						versionAvailable[generator + 2 * i] = destGray;
						versionAvailable[generator + 2 * i + 1] = destAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Solid gray-plus-alpha source taken from the low 16 bits of handlerEnabled, blended onto
		/// the 2-byte gray-plus-alpha destination, with the mask in urlInitialized starting at
		/// colorDisposed.
		/// </summary>
		internal override void SplitDockingPane(byte[] versionAvailable, int generator, int parentCaption, int handlerEnabled, byte[] urlInitialized, int colorDisposed)
		{
			byte destAlpha;
			byte destGray;
			byte srcAlpha;
			byte srcGray = (byte)(handlerEnabled & 255);
			for (int i = 0; i < parentCaption; i++)
			{
				if (urlInitialized[colorDisposed + i] != 0)
				{
					// Alpha is reloaded for each pixel before masking, so a partial mask on one
					// pixel does not carry into the next.
					srcAlpha = (byte)(handlerEnabled >> 8 & 255);
					if (urlInitialized[colorDisposed + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * urlInitialized[colorDisposed + i] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						destGray = versionAvailable[generator + 2 * i];
						destAlpha = versionAvailable[generator + 2 * i + 1];
						byte invDestAlpha = (byte)(255 - destAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int destGrayByAlpha = destGray * srcAlpha;
						int srcGrayByAlpha = srcGray * destAlpha;
						int alphaProduct = srcAlpha * destAlpha;
						// Same guarded and capped burn step as the buffer variant, since the
						// destination alpha here can be anything from 0 to 255.
						destGray = (byte)(((srcGray == 0 || srcGrayByAlpha + destGrayByAlpha <= alphaProduct) ? (srcGray * invDestAlpha + destGray * invSrcAlpha) : System.Math.Min(srcAlpha * (srcGrayByAlpha + destGrayByAlpha - alphaProduct) / srcGray + srcGray * invDestAlpha + destGray * invSrcAlpha + 255, 0xffff)) >> 8);
						destAlpha = (byte)(srcAlpha + destAlpha - ((srcAlpha * destAlpha + 255) >> 8));
						versionAvailable[generator + 2 * i] = destGray;
						versionAvailable[generator + 2 * i + 1] = destAlpha;
					}
				}
			}
		}
	}
}
