/*
 * Blends a source onto a destination buffer in place, halving the source alpha before use so that
 * even an opaque source contributes only about half its colour. Colour mixing is done in doubles,
 * with srcWeight derived from the halved alpha and the mask byte. Where the destination carries an
 * alpha below 255, the output alpha becomes Da + Sa − Da·Sa, and srcWeight is divided by it before
 * the linear mix. JoinDrive serves ARGB-int and RGBA-byte destinations, ListMemory one-byte gray,
 * CheckAddin gray plus alpha, and UncheckOptions three-byte RGB. Each comes as a per-pixel-source
 * overload and a single-packed-colour overload.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class LineList : OptionsTree
	{
		public LineList()
		{
		}

		/// <summary>
		/// Per-pixel ARGB ints from userDataDisposed at childOptions are mixed into nextName at
		/// firstOutput, with lockCache at captionSet as the per-pixel mask.
		/// </summary>
		internal override void JoinDrive(int[] nextName, int firstOutput, int optionsHandle, int[] userDataDisposed, int childOptions, byte[] lockCache, int captionSet)
		{
			byte dstAlpha;
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;
			double srcWeight;
			double dstWeight;
			double outAlpha;
			for (int i = 0; i < optionsHandle; i++)
			{
				// Source alpha and mask are combined before halving. With no separate mask test, a
				// zero mask still skips the pixel, since (a·0 + 255) >> 8 = 0. An opaque source
				// under a full mask gives (65025 + 255) >> 8 = 255, then 127 after halving.
				srcAlpha = (byte)((userDataDisposed[childOptions + i] >> 24 & 255) * lockCache[captionSet + i] + 255 >> 8);
				srcAlpha /= 2;
				if (srcAlpha != 0)
				{
					if (srcAlpha == 255)
					{
						nextName[firstOutput + i] = userDataDisposed[childOptions + i];
					}
					else
					{
						srcRed = (byte)(userDataDisposed[childOptions + i] >> 16 & 255);
						srcGreen = (byte)(userDataDisposed[childOptions + i] >> 8 & 255);
						srcBlue = (byte)(userDataDisposed[childOptions + i] & 255);
						dstAlpha = (byte)(nextName[firstOutput + i] >> 24 & 255);
						dstRed = (byte)(nextName[firstOutput + i] >> 16 & 255);
						dstGreen = (byte)(nextName[firstOutput + i] >> 8 & 255);
						dstBlue = (byte)(nextName[firstOutput + i] & 255);
						srcWeight = (double)srcAlpha / 255.0;
						// For a non-opaque destination, the output alpha is the union of both
						// alphas, and srcWeight is divided by it so the colour reflects the
						// source's share of the result. A fully transparent destination gives
						// outAlpha = srcWeight, hence srcWeight 1 and the source colour outright.
						// srcAlpha is nonzero here, so outAlpha is never zero.
						if (dstAlpha != 255)
						{
							outAlpha = (double)dstAlpha / 255.0;
							outAlpha = outAlpha + srcWeight - outAlpha * srcWeight;
							// The cast truncates, so 0.75·255 = 191.25 is stored as 191.
							dstAlpha = (byte)(outAlpha * 255.0);
							srcWeight /= outAlpha;
						}
						// With an opaque destination, weight 127/255 ≈ 0.498 mixes dst red 100
						// with src red 200 to 149.8, which truncates to 149.
						dstWeight = 1.0 - srcWeight;
						dstBlue = (byte)((double)dstBlue * dstWeight + (double)srcBlue * srcWeight);
						dstGreen = (byte)((double)dstGreen * dstWeight + (double)srcGreen * srcWeight);
						dstRed = (byte)((double)dstRed * dstWeight + (double)srcRed * srcWeight);
						nextName[firstOutput + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// Same as the per-pixel overload, but with one packed ARGB colour. Its channels are
		/// unpacked once before the loop, and only its alpha is rescaled per pixel by
		/// childOptions[lockCache + i].
		/// </summary>
		internal override void JoinDrive(int[] nextName, int firstOutput, int optionsHandle, int userDataDisposed, byte[] childOptions, int lockCache)
		{
			byte dstAlpha;
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			byte colorAlpha = (byte)(userDataDisposed >> 24 & 255);
			byte srcAlpha;
			byte srcRed = (byte)(userDataDisposed >> 16 & 255);
			byte srcGreen = (byte)(userDataDisposed >> 8 & 255);
			byte srcBlue = (byte)(userDataDisposed & 255);
			double srcWeight;
			double dstWeight;
			double outAlpha;
			for (int i = 0; i < optionsHandle; i++)
			{
				srcAlpha = (byte)((int)colorAlpha * (int)childOptions[lockCache + i] + 255 >> 8);
				srcAlpha /= 2;
				if (srcAlpha != 0)
				{
					if (srcAlpha == 255)
					{
						nextName[firstOutput + i] = userDataDisposed;
					}
					else
					{
						dstAlpha = (byte)(nextName[firstOutput + i] >> 24 & 255);
						dstRed = (byte)(nextName[firstOutput + i] >> 16 & 255);
						dstGreen = (byte)(nextName[firstOutput + i] >> 8 & 255);
						dstBlue = (byte)(nextName[firstOutput + i] & 255);
						srcWeight = (double)srcAlpha / 255.0;
						if (dstAlpha != 255)
						{
							outAlpha = (double)dstAlpha / 255.0;
							outAlpha = outAlpha + srcWeight - outAlpha * srcWeight;
							dstAlpha = (byte)(outAlpha * 255.0);
							srcWeight /= outAlpha;
						}
						dstWeight = 1.0 - srcWeight;
						dstBlue = (byte)((double)dstBlue * dstWeight + (double)srcBlue * srcWeight);
						dstGreen = (byte)((double)dstGreen * dstWeight + (double)srcGreen * srcWeight);
						dstRed = (byte)((double)dstRed * dstWeight + (double)srcRed * srcWeight);
						nextName[firstOutput + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// Both buffers hold 4 bytes per pixel in R, G, B, A order. The mask is tested for zero
		/// first and then folded into srcWeight in double arithmetic, rather than into srcAlpha as
		/// the int overloads do.
		/// </summary>
		internal override void JoinDrive(byte[] nextName, int firstOutput, int optionsHandle, byte[] userDataDisposed, int childOptions, byte[] lockCache, int captionSet)
		{
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			byte dstAlpha;
			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;
			double srcWeight;
			double dstWeight;
			double outAlpha;
			for (int i = 0; i < optionsHandle; i++)
			{
				if (lockCache[captionSet + i] != (byte)0)
				{
					srcAlpha = userDataDisposed[childOptions + 4 * i + 3];
					srcAlpha /= 2;
					if (srcAlpha != 0)
					{
						srcRed = userDataDisposed[childOptions + 4 * i];
						srcGreen = userDataDisposed[childOptions + 4 * i + 1];
						srcBlue = userDataDisposed[childOptions + 4 * i + 2];
						dstRed = nextName[firstOutput + 4 * i];
						dstGreen = nextName[firstOutput + 4 * i + 1];
						dstBlue = nextName[firstOutput + 4 * i + 2];
						dstAlpha = nextName[firstOutput + 4 * i + 3];
						// Mask 255 with halved alpha 127 gives 255·127/65025 ≈ 0.498, while mask
						// 128 gives 16256/65025 ≈ 0.25.
						srcWeight = (double)lockCache[captionSet + i] * (double)srcAlpha / 255.0 / 255.0;
						if (dstAlpha != 255)
						{
							outAlpha = (double)dstAlpha / 255.0;
							outAlpha = outAlpha + srcWeight - outAlpha * srcWeight;
							dstAlpha = (byte)(outAlpha * 255.0);
							srcWeight /= outAlpha;
						}
						dstWeight = 1.0 - srcWeight;
						dstBlue = (byte)((double)dstBlue * dstWeight + (double)srcBlue * srcWeight);
						dstGreen = (byte)((double)dstGreen * dstWeight + (double)srcGreen * srcWeight);
						dstRed = (byte)((double)dstRed * dstWeight + (double)srcRed * srcWeight);
						nextName[firstOutput + 4 * i] = dstRed;
						nextName[firstOutput + 4 * i + 1] = dstGreen;
						nextName[firstOutput + 4 * i + 2] = dstBlue;
						nextName[firstOutput + 4 * i + 3] = dstAlpha;
					}
				}
			}
		}

		/// <summary>
		/// One packed ARGB colour is mixed into a byte R, G, B, A destination. The colour channels
		/// are unpacked once, while alpha is re-read, halved and mask-scaled on every pass.
		/// </summary>
		internal override void JoinDrive(byte[] nextName, int firstOutput, int optionsHandle, int userDataDisposed, byte[] childOptions, int lockCache)
		{
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			byte dstAlpha;
			byte srcAlpha;
			byte srcRed = (byte)(userDataDisposed >> 16 & 255);
			byte srcGreen = (byte)(userDataDisposed >> 8 & 255);
			byte srcBlue = (byte)(userDataDisposed & 255);
			double srcWeight;
			double dstWeight;
			double outAlpha;
			for (int i = 0; i < optionsHandle; i++)
			{
				if (childOptions[lockCache + i] != (byte)0)
				{
					srcAlpha = (byte)(userDataDisposed >> 24 & 255);
					srcAlpha /= 2;
					if (srcAlpha != 0)
					{
						// Halving here comes before the mask scaling, the reverse of the int
						// overloads: 255 halves to 127, and mask 128 then gives (16256 + 255) >> 8
						// = 64.
						srcAlpha = (byte)((int)srcAlpha * (int)childOptions[lockCache + i] + 255 >> 8);
						if (srcAlpha == 255)
						{
							nextName[firstOutput + 4 * i] = srcRed;
							nextName[firstOutput + 4 * i + 1] = srcGreen;
							nextName[firstOutput + 4 * i + 2] = srcBlue;
							nextName[firstOutput + 4 * i + 3] = srcAlpha;
						}
						else
						{
							dstRed = nextName[firstOutput + 4 * i];
							dstGreen = nextName[firstOutput + 4 * i + 1];
							dstBlue = nextName[firstOutput + 4 * i + 2];
							dstAlpha = nextName[firstOutput + 4 * i + 3];
							srcWeight = (double)srcAlpha / 255.0;
							if (dstAlpha != 255)
							{
								outAlpha = (double)dstAlpha / 255.0;
								outAlpha = outAlpha + srcWeight - outAlpha * srcWeight;
								dstAlpha = (byte)(outAlpha * 255.0);
								srcWeight /= outAlpha;
							}
							dstWeight = 1.0 - srcWeight;
							dstBlue = (byte)((double)dstBlue * dstWeight + (double)srcBlue * srcWeight);
							dstGreen = (byte)((double)dstGreen * dstWeight + (double)srcGreen * srcWeight);
							dstRed = (byte)((double)dstRed * dstWeight + (double)srcRed * srcWeight);
							nextName[firstOutput + 4 * i] = dstRed;
							nextName[firstOutput + 4 * i + 1] = dstGreen;
							nextName[firstOutput + 4 * i + 2] = dstBlue;
							nextName[firstOutput + 4 * i + 3] = dstAlpha;
						}
					}
				}
			}
		}

		/// <summary>
		/// The destination is gray at one byte per pixel, and the source is two bytes per pixel,
		/// gray then alpha. With no destination alpha, the result is a plain linear interpolation
		/// by srcWeight.
		/// </summary>
		internal override void ListMemory(byte[] nextName, int firstOutput, int optionsHandle, byte[] userDataDisposed, int childOptions, byte[] lockCache, int captionSet)
		{
			byte dstGray;
			byte srcAlpha;
			byte srcGray;
			double srcWeight;
			double dstWeight;
			for (int i = 0; i < optionsHandle; i++)
			{
				if (lockCache[captionSet + i] != (byte)0)
				{
					srcAlpha = userDataDisposed[childOptions + 2 * i + 1];
					srcAlpha /= 2;
					if (srcAlpha != 0)
					{
						srcGray = userDataDisposed[childOptions + 2 * i];
						dstGray = nextName[firstOutput + i];
						// For example, mask 255 with source alpha 200, halved to 100, gives weight
						// 100/255; dst 50 and src 250 then give 30.39 + 98.04 = 128.43, stored as
						// 128.
						srcWeight = (double)lockCache[captionSet + i] * (double)srcAlpha / 255.0 / 255.0;
						dstWeight = 1.0 - srcWeight;
						dstGray = (byte)((double)dstGray * dstWeight + (double)srcGray * srcWeight);
						nextName[firstOutput + i] = dstGray;
					}
				}
			}
		}

		/// <summary>
		/// One gray colour packed with gray in bits 0–7 and alpha in bits 8–15. Alpha is halved
		/// once before the loop, so the srcAlpha test inside gives the same answer for every pixel.
		/// </summary>
		internal override void ListMemory(byte[] nextName, int firstOutput, int optionsHandle, int userDataDisposed, byte[] childOptions, int lockCache)
		{
			byte dstGray;
			byte srcAlpha = (byte)((userDataDisposed >> 8 & 255) / 2);
			byte srcGray = (byte)(userDataDisposed & 255);
			double srcWeight;
			double dstWeight;
			for (int i = 0; i < optionsHandle; i++)
			{
				if (childOptions[lockCache + i] != (byte)0)
				{
					if (srcAlpha != 0)
					{
						dstGray = nextName[firstOutput + i];
						srcWeight = (double)childOptions[lockCache + i] * (double)srcAlpha / 255.0 / 255.0;
						dstWeight = 1.0 - srcWeight;
						dstGray = (byte)((double)dstGray * dstWeight + (double)srcGray * srcWeight);
						nextName[firstOutput + i] = dstGray;
					}
				}
			}
		}

		/// <summary>
		/// The destination and source are both gray plus alpha at two bytes per pixel. Unlike
		/// ListMemory, this also updates the destination alpha with the union rule and rescales
		/// srcWeight, as JoinDrive does.
		/// </summary>
		internal override void CheckAddin(byte[] nextName, int firstOutput, int optionsHandle, byte[] userDataDisposed, int childOptions, byte[] lockCache, int captionSet)
		{
			byte dstGray;
			byte dstAlpha;
			byte srcAlpha;
			byte srcGray;
			double srcWeight;
			double dstWeight;
			double outAlpha;
			for (int i = 0; i < optionsHandle; i++)
			{
				if (lockCache[captionSet + i] != (byte)0)
				{
					srcAlpha = userDataDisposed[childOptions + 2 * i + 1];
					srcAlpha /= 2;
					if (srcAlpha != 0)
					{
						srcGray = userDataDisposed[childOptions + 2 * i];
						dstGray = nextName[firstOutput + 2 * i];
						dstAlpha = nextName[firstOutput + 2 * i + 1];
						srcWeight = (double)lockCache[captionSet + i] * (double)srcAlpha / 255.0 / 255.0;
						// An opaque destination keeps alpha 255 and uses srcWeight unchanged, so
						// only the gray byte changes.
						if (dstAlpha != 255)
						{
							outAlpha = (double)dstAlpha / 255.0;
							outAlpha = outAlpha + srcWeight - outAlpha * srcWeight;
							dstAlpha = (byte)(outAlpha * 255.0);
							srcWeight /= outAlpha;
						}
						dstWeight = 1.0 - srcWeight;
						dstGray = (byte)((double)dstGray * dstWeight + (double)srcGray * srcWeight);
						nextName[firstOutput + 2 * i] = dstGray;
						nextName[firstOutput + 2 * i + 1] = dstAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Constant-colour form of the gray-plus-alpha blend, with gray in bits 0–7 and alpha in
		/// bits 8–15 halved once before the loop. The mask byte childOptions[lockCache + i] is
		/// folded into srcWeight for each pixel.
		/// </summary>
		internal override void CheckAddin(byte[] nextName, int firstOutput, int optionsHandle, int userDataDisposed, byte[] childOptions, int lockCache)
		{
			byte dstGray;
			byte dstAlpha;
			byte srcAlpha = (byte)((userDataDisposed >> 8 & 255) / 2);
			byte srcGray = (byte)(userDataDisposed & 255);
			double srcWeight;
			double dstWeight;
			double outAlpha;
			for (int i = 0; i < optionsHandle; i++)
			{
				if (childOptions[lockCache + i] != (byte)0)
				{
					if (srcAlpha != 0)
					{
						dstGray = nextName[firstOutput + 2 * i];
						dstAlpha = nextName[firstOutput + 2 * i + 1];
						srcWeight = (double)childOptions[lockCache + i] * (double)srcAlpha / 255.0 / 255.0;
						if (dstAlpha != 255)
						{
							outAlpha = (double)dstAlpha / 255.0;
							outAlpha = outAlpha + srcWeight - outAlpha * srcWeight;
							dstAlpha = (byte)(outAlpha * 255.0);
							srcWeight /= outAlpha;
						}
						dstWeight = 1.0 - srcWeight;
						dstGray = (byte)((double)dstGray * dstWeight + (double)srcGray * srcWeight);
						nextName[firstOutput + 2 * i] = dstGray;
						nextName[firstOutput + 2 * i + 1] = dstAlpha;
					}
				}
			}
		}

		/// <summary>
		/// The destination is three-byte RGB and the source four-byte RGBA, so their offsets
		/// advance by 3·i and 4·i. With no destination alpha, the source alpha only sets srcWeight,
		/// and the mix is a linear interpolation.
		/// </summary>
		internal override void UncheckOptions(byte[] nextName, int firstOutput, int optionsHandle, byte[] userDataDisposed, int childOptions, byte[] lockCache, int captionSet)
		{
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;
			double srcWeight;
			double dstWeight;
			for (int i = 0; i < optionsHandle; i++)
			{
				if (lockCache[captionSet + i] != (byte)0)
				{
					srcAlpha = userDataDisposed[childOptions + 4 * i + 3];
					srcAlpha /= 2;
					if (srcAlpha != 0)
					{
						srcRed = userDataDisposed[childOptions + 4 * i];
						srcGreen = userDataDisposed[childOptions + 4 * i + 1];
						srcBlue = userDataDisposed[childOptions + 4 * i + 2];
						dstRed = nextName[firstOutput + 3 * i];
						dstGreen = nextName[firstOutput + 3 * i + 1];
						dstBlue = nextName[firstOutput + 3 * i + 2];
						// Mask and halved alpha are both normalised by 255: mask 255 with source
						// alpha 255 gives 127/255 ≈ 0.498.
						srcWeight = (double)lockCache[captionSet + i] * (double)srcAlpha / 255.0 / 255.0;
						dstWeight = 1.0 - srcWeight;
						dstBlue = (byte)((double)dstBlue * dstWeight + (double)srcBlue * srcWeight);
						dstGreen = (byte)((double)dstGreen * dstWeight + (double)srcGreen * srcWeight);
						dstRed = (byte)((double)dstRed * dstWeight + (double)srcRed * srcWeight);
						nextName[firstOutput + 3 * i] = dstRed;
						nextName[firstOutput + 3 * i + 1] = dstGreen;
						nextName[firstOutput + 3 * i + 2] = dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// Constant ARGB colour into a three-byte RGB destination. Its alpha is halved once before
		/// the loop, and each pixel's mask byte then scales srcWeight.
		/// </summary>
		internal override void UncheckOptions(byte[] nextName, int firstOutput, int optionsHandle, int userDataDisposed, byte[] childOptions, int lockCache)
		{
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			byte srcAlpha = (byte)((userDataDisposed >> 24 & 255) / 2);
			byte srcRed = (byte)(userDataDisposed >> 16 & 255);
			byte srcGreen = (byte)(userDataDisposed >> 8 & 255);
			byte srcBlue = (byte)(userDataDisposed & 255);
			double srcWeight;
			double dstWeight;
			for (int i = 0; i < optionsHandle; i++)
			{
				if (childOptions[lockCache + i] != (byte)0)
				{
					if (srcAlpha != 0)
					{
						dstRed = nextName[firstOutput + 3 * i];
						dstGreen = nextName[firstOutput + 3 * i + 1];
						dstBlue = nextName[firstOutput + 3 * i + 2];
						srcWeight = (double)childOptions[lockCache + i] * (double)srcAlpha / 255.0 / 255.0;
						dstWeight = 1.0 - srcWeight;
						dstBlue = (byte)((double)dstBlue * dstWeight + (double)srcBlue * srcWeight);
						dstGreen = (byte)((double)dstGreen * dstWeight + (double)srcGreen * srcWeight);
						dstRed = (byte)((double)dstRed * dstWeight + (double)srcRed * srcWeight);
						nextName[firstOutput + 3 * i] = dstRed;
						nextName[firstOutput + 3 * i + 1] = dstGreen;
						nextName[firstOutput + 3 * i + 2] = dstBlue;
					}
				}
			}
		}
	}
}
