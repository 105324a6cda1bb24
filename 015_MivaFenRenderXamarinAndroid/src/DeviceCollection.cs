/*
 * Composites a source onto a destination pixel buffer in place, using a difference-style channel
 * formula. Each of the four JoinDrive overloads walks optionsHandle pixels and skips any pixel
 * whose mask byte is zero. It then scales the source channels by the mask with (x·m + 255) >> 8,
 * which approximates x·m/255, and skips pixels whose scaled alpha is zero. The overloads differ
 * only in storage: the destination is either packed ARGB ints or 4-byte R, G, B, A groups, and the
 * source is either a per-pixel array or one packed ARGB colour.
 */
using System;
namespace MivaFen.Render.Xamarin.Android
{
	internal class DeviceCollection : OptionsTree
	{
		public DeviceCollection()
		{
		}

		/// <summary>
		/// Source pixels are packed ARGB ints read from userDataDisposed starting at childOptions.
		/// The mask is lockCache starting at captionSet. nextName from firstOutput is both read and
		/// overwritten, and every array needs optionsHandle entries past its offset.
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
			for (int i = 0; i < optionsHandle; i++)
			{
				// A zero mask byte leaves the destination pixel untouched.
				if (lockCache[captionSet + i] != (byte)0)
				{
					srcAlpha = (byte)(userDataDisposed[childOptions + i] >> 24 & 255);
					srcRed = (byte)(userDataDisposed[childOptions + i] >> 16 & 255);
					srcGreen = (byte)(userDataDisposed[childOptions + i] >> 8 & 255);
					srcBlue = (byte)(userDataDisposed[childOptions + i] & 255);
					// Shift binds looser than + and *, so each line is (channel·mask + 255) >> 8;
					// channel 200 with mask 128 gives 25855 >> 8 = 100. A mask of 255 skips this
					// step and keeps the channels exact.
					if (lockCache[captionSet + i] < 255)
					{
						srcRed = (byte)(srcRed * lockCache[captionSet + i] + 255 >> 8);
						srcGreen = (byte)(srcGreen * lockCache[captionSet + i] + 255 >> 8);
						srcBlue = (byte)(srcBlue * lockCache[captionSet + i] + 255 >> 8);
						srcAlpha = (byte)(srcAlpha * lockCache[captionSet + i] + 255 >> 8);
					}
					// Pixels whose masked source alpha is zero are left unchanged, and the
					// destination is not read.
					if (srcAlpha != 0)
					{
						dstAlpha = (byte)(nextName[firstOutput + i] >> 24 & 255);
						dstRed = (byte)(nextName[firstOutput + i] >> 16 & 255);
						dstGreen = (byte)(nextName[firstOutput + i] >> 8 & 255);
						dstBlue = (byte)(nextName[firstOutput + i] & 255);
						// Each channel becomes src + dst minus twice the smaller of src·dstAlpha
						// and dst·srcAlpha, rescaled by (… + 255) >> 8. With both alphas 255, src
						// red 200 and dst red 50 give min(51000, 12750) = 12750, then (25500 +
						// 255) >> 8 = 100, and 200 + 50 − 100 = 150, their absolute difference.
						dstRed = (byte)(srcRed + dstRed - (2 * System.Math.Min(srcRed * dstAlpha, dstRed * srcAlpha) + 255 >> 8));
						dstGreen = (byte)(srcGreen + dstGreen - (2 * System.Math.Min(srcGreen * dstAlpha, dstGreen * srcAlpha) + 255 >> 8));
						dstBlue = (byte)(srcBlue + dstBlue - (2 * System.Math.Min(srcBlue * dstAlpha, dstBlue * srcAlpha) + 255 >> 8));
						// Alpha is updated last because the three colour lines above still need
						// the old dstAlpha. It follows Sa + Da − Sa·Da: 128 over 128 gives 128 +
						// 128 − ((16384 + 255) >> 8 = 64) = 192.
						dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
						// An alpha of 128 or more sets bit 31, so the packed int is negative, but
						// its bit pattern is still ARGB.
						nextName[firstOutput + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// Same blend as the per-pixel overload, except userDataDisposed is one packed ARGB colour
		/// for every pixel and the mask is childOptions starting at lockCache.
		/// </summary>
		internal override void JoinDrive(int[] nextName, int firstOutput, int optionsHandle, int userDataDisposed, byte[] childOptions, int lockCache)
		{
			byte dstAlpha;
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;
			for (int i = 0; i < optionsHandle; i++)
			{
				if (childOptions[lockCache + i] != (byte)0)
				{
					// The colour is unpacked again on each pass because the mask scaling below
					// overwrites the src channels.
					srcAlpha = (byte)(userDataDisposed >> 24 & 255);
					srcRed = (byte)(userDataDisposed >> 16 & 255);
					srcGreen = (byte)(userDataDisposed >> 8 & 255);
					srcBlue = (byte)(userDataDisposed & 255);
					if (childOptions[lockCache + i] < 255)
					{
						srcRed = (byte)(srcRed * childOptions[lockCache + i] + 255 >> 8);
						srcGreen = (byte)(srcGreen * childOptions[lockCache + i] + 255 >> 8);
						srcBlue = (byte)(srcBlue * childOptions[lockCache + i] + 255 >> 8);
						srcAlpha = (byte)(srcAlpha * childOptions[lockCache + i] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						dstAlpha = (byte)(nextName[firstOutput + i] >> 24 & 255);
						dstRed = (byte)(nextName[firstOutput + i] >> 16 & 255);
						dstGreen = (byte)(nextName[firstOutput + i] >> 8 & 255);
						dstBlue = (byte)(nextName[firstOutput + i] & 255);
						dstRed = (byte)(srcRed + dstRed - (2 * System.Math.Min(srcRed * dstAlpha, dstRed * srcAlpha) + 255 >> 8));
						dstGreen = (byte)(srcGreen + dstGreen - (2 * System.Math.Min(srcGreen * dstAlpha, dstGreen * srcAlpha) + 255 >> 8));
						dstBlue = (byte)(srcBlue + dstBlue - (2 * System.Math.Min(srcBlue * dstAlpha, dstBlue * srcAlpha) + 255 >> 8));
						dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
						nextName[firstOutput + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// Both buffers store 4 bytes per pixel in R, G, B, A order, so pixel i begins at offset +
		/// 4·i, while the mask advances one byte per pixel.
		/// </summary>
		internal override void JoinDrive(byte[] nextName, int firstOutput, int optionsHandle, byte[] userDataDisposed, int childOptions, byte[] lockCache, int captionSet)
		{
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;
			byte dstAlpha;
			for (int i = 0; i < optionsHandle; i++)
			{
				if (lockCache[captionSet + i] != (byte)0)
				{
					srcRed = userDataDisposed[childOptions + 4 * i];
					srcGreen = userDataDisposed[childOptions + 4 * i + 1];
					srcBlue = userDataDisposed[childOptions + 4 * i + 2];
					srcAlpha = userDataDisposed[childOptions + 4 * i + 3];
					if (lockCache[captionSet + i] < 255)
					{
						srcRed = (byte)(srcRed * lockCache[captionSet + i] + 255 >> 8);
						srcGreen = (byte)(srcGreen * lockCache[captionSet + i] + 255 >> 8);
						srcBlue = (byte)(srcBlue * lockCache[captionSet + i] + 255 >> 8);
						srcAlpha = (byte)(srcAlpha * lockCache[captionSet + i] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						dstRed = nextName[firstOutput + 4 * i];
						dstGreen = nextName[firstOutput + 4 * i + 1];
						dstBlue = nextName[firstOutput + 4 * i + 2];
						dstAlpha = nextName[firstOutput + 4 * i + 3];
						dstRed = (byte)((int)srcRed + (int)dstRed - (2 * System.Math.Min((int)srcRed * (int)dstAlpha, (int)dstRed * (int)srcAlpha) + 255 >> 8));
						dstGreen = (byte)((int)srcGreen + (int)dstGreen - (2 * System.Math.Min((int)srcGreen * (int)dstAlpha, (int)dstGreen * (int)srcAlpha) + 255 >> 8));
						dstBlue = (byte)((int)srcBlue + (int)dstBlue - (2 * System.Math.Min((int)srcBlue * (int)dstAlpha, (int)dstBlue * (int)srcAlpha) + 255 >> 8));
						dstAlpha = (byte)((int)srcAlpha + (int)dstAlpha - ((int)srcAlpha * (int)dstAlpha + 255 >> 8));
						nextName[firstOutput + 4 * i] = dstRed;
						nextName[firstOutput + 4 * i + 1] = dstGreen;
						nextName[firstOutput + 4 * i + 2] = dstBlue;
						nextName[firstOutput + 4 * i + 3] = dstAlpha;
					}
				}
			}
		}

		/// <summary>
		/// One packed ARGB colour is blended into a byte R, G, B, A destination. The int's alpha
		/// (bits 24–31) ends up at byte offset 3, so the channel order differs between source and
		/// destination.
		/// </summary>
		internal override void JoinDrive(byte[] nextName, int firstOutput, int optionsHandle, int userDataDisposed, byte[] childOptions, int lockCache)
		{
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			byte dstAlpha;
			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;
			for (int i = 0; i < optionsHandle; i++)
			{
				if (childOptions[lockCache + i] != (byte)0)
				{
					srcAlpha = (byte)(userDataDisposed >> 24 & 255);
					srcRed = (byte)(userDataDisposed >> 16 & 255);
					srcGreen = (byte)(userDataDisposed >> 8 & 255);
					srcBlue = (byte)(userDataDisposed & 255);
					if (childOptions[lockCache + i] < 255)
					{
						srcRed = (byte)(srcRed * childOptions[lockCache + i] + 255 >> 8);
						srcGreen = (byte)(srcGreen * childOptions[lockCache + i] + 255 >> 8);
						srcBlue = (byte)(srcBlue * childOptions[lockCache + i] + 255 >> 8);
						srcAlpha = (byte)(srcAlpha * childOptions[lockCache + i] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						dstRed = nextName[firstOutput + 4 * i];
						dstGreen = nextName[firstOutput + 4 * i + 1];
						dstBlue = nextName[firstOutput + 4 * i + 2];
						dstAlpha = nextName[firstOutput + 4 * i + 3];
						dstRed = (byte)((int)srcRed + (int)dstRed - (2 * System.Math.Min((int)srcRed * (int)dstAlpha, (int)dstRed * (int)srcAlpha) + 255 >> 8));
						dstGreen = (byte)((int)srcGreen + (int)dstGreen - (2 * System.Math.Min((int)srcGreen * (int)dstAlpha, (int)dstGreen * (int)srcAlpha) + 255 >> 8));
						dstBlue = (byte)((int)srcBlue + (int)dstBlue - (2 * System.Math.Min((int)srcBlue * (int)dstAlpha, (int)dstBlue * (int)srcAlpha) + 255 >> 8));
						dstAlpha = (byte)((int)srcAlpha + (int)dstAlpha - ((int)srcAlpha * (int)dstAlpha + 255 >> 8));
						nextName[firstOutput + 4 * i] = dstRed;
						nextName[firstOutput + 4 * i + 1] = dstGreen;
						nextName[firstOutput + 4 * i + 2] = dstBlue;
						nextName[firstOutput + 4 * i + 3] = dstAlpha;
					}
				}
			}
		}
	}
}
