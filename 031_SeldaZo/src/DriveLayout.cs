/*
 * Blends a source into a destination pixel run in place, per channel, using the premultiplied
 * lighten formula max(Sc·Da, Dc·Sa) + Sc·(1−Da) + Dc·(1−Sa), where alpha runs 0–255 and every
 * product is scaled back with (x + 255) >> 8. It covers five destination layouts: packed ARGB
 * ints, 4-byte R,G,B,A, 3-byte R,G,B, 1-byte gray and 2-byte gray-alpha. Each layout has a pair of
 * overrides: one reads a per-pixel source array at an offset, the other applies one packed color
 * to every pixel. Each method walks currentNames pixels with one coverage byte per pixel: 0 skips
 * the pixel, 255 keeps the source alpha as read, and any other value scales it. The RGB and 1-byte
 * gray layouts store no alpha, so they treat the destination as opaque and write back only color.
 */
using System;

namespace SeldaZo
{
    /// <summary>
    /// Overrides the ResourceTable members EnableTextFile, SaveQueue, DeleteMenu and FindCondition,
    /// and declares no fields of its own; each call works only on the arrays and offsets it is
    /// given.
    /// </summary>
    internal class DriveLayout : ResourceTable
    {
        public DriveLayout()
        {
        }

		/// <summary>
		/// Per-pixel overload for packed int pixels: the source is nextTimer[activeValues + index],
		/// the destination is queryToken[dataInitialized + index] and the coverage is
		/// parentNames[queryCount + index], with alpha in bits 24–31 and red, green and blue below
		/// it.
		/// </summary>
		internal override void EnableTextFile(int[] queryToken, int dataInitialized, int currentNames, int[] nextTimer, int activeValues, byte[] parentNames, int queryCount)
		{
			byte destAlpha;
			byte destRed;
			byte destGreen;
			byte destBlue;
			byte destRedPre;
			byte destGreenPre;
			byte destBluePre;
			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;
			byte srcRedPre;
			byte srcGreenPre;
			byte srcBluePre;
			int index = 0;
			// Runs for currentNames pixels; a count of zero or less leaves the destination
			// untouched.
			while (index < currentNames)
			{
				// A coverage byte of 0 skips the pixel, leaving the destination word exactly as it
				// was.
				if (parentNames[queryCount + index] != 0)
				{
					// For words whose alpha is 128 or more the int is negative and the right shift
					// carries the sign, so the & 255 mask is what recovers the unsigned alpha
					// byte.
					srcAlpha = (byte)(nextTimer[activeValues + index] >> 24 & 255);
					srcRed = (byte)(nextTimer[activeValues + index] >> 16 & 255);
					srcGreen = (byte)(nextTimer[activeValues + index] >> 8 & 255);
					srcBlue = (byte)(nextTimer[activeValues + index] & 255);
					// Only coverage below 255 scales the source alpha, with (a·c + 255) >> 8 as an
					// integer form of a·c/255: alpha 200 at coverage 128 gives (25600 + 255) >> 8
					// = 100.
					if (parentNames[queryCount + index] < 255)
					{
						srcAlpha = (byte)((srcAlpha * parentNames[queryCount + index] + 255) >> 8);
					}
					// If the coverage-scaled alpha comes out as 0, the blend is skipped and the
					// destination pixel stays as stored.
					if (srcAlpha != 0)
					{
						// The source channels are premultiplied by the scaled alpha with the same
						// rounding: red 200 at alpha 255 gives (51000 + 255) >> 8 = 200.
						srcRedPre = (byte)((srcRed * srcAlpha + 255) >> 8);
						srcGreenPre = (byte)((srcGreen * srcAlpha + 255) >> 8);
						srcBluePre = (byte)((srcBlue * srcAlpha + 255) >> 8);
						destAlpha = (byte)(queryToken[dataInitialized + index] >> 24 & 255);
						destRed = (byte)(queryToken[dataInitialized + index] >> 16 & 255);
						destGreen = (byte)(queryToken[dataInitialized + index] >> 8 & 255);
						destBlue = (byte)(queryToken[dataInitialized + index] & 255);
						// The destination is premultiplied by its own stored alpha, so both sides
						// enter the formula on the same scale.
						destRedPre = (byte)((destRed * destAlpha + 255) >> 8);
						destGreenPre = (byte)((destGreen * destAlpha + 255) >> 8);
						destBluePre = (byte)((destBlue * destAlpha + 255) >> 8);
						// The inverse alphas weight the parts of each side that the other side
						// does not cover, Sc·(1−Da) and Dc·(1−Sa).
						byte invDestAlpha = (byte)(255 - destAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						// The brighter of the two cross-weighted premultiplied values wins, and
						// the uncovered parts are added: with both opaque, source red 200 over
						// destination red 100 gives max(51000, 25500) + 0 + 0 + 255 = 51255, and
						// >> 8 gives 200.
						destRed = (byte)((Math.Max(srcRedPre * destAlpha, destRedPre * srcAlpha) + srcRedPre * invDestAlpha + destRedPre * invSrcAlpha + 255) >> 8);
						destGreen = (byte)((Math.Max(srcGreenPre * destAlpha, destGreenPre * srcAlpha) + srcGreenPre * invDestAlpha + destGreenPre * invSrcAlpha + 255) >> 8);
						destBlue = (byte)((Math.Max(srcBluePre * destAlpha, destBluePre * srcAlpha) + srcBluePre * invDestAlpha + destBluePre * invSrcAlpha + 255) >> 8);
						// The combined alpha is Sa + Da − Sa·Da/255: source and destination alpha
						// 128 give 128 + 128 − ((16384 + 255) >> 8) = 256 − 64 = 192.
						destAlpha = (byte)(srcAlpha + destAlpha - ((srcAlpha * destAlpha + 255) >> 8));
						// Repacks the channels as ARGB; an alpha of 128 or more lands in the sign
						// bit, and the int keeps the same bit pattern.
						queryToken[dataInitialized + index] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
					}
				}
				index++;
			}
		}

		/// <summary>
		/// Single-color overload for packed int pixels: nextTimer is one ARGB color, activeValues
		/// is the coverage array read at parentNames + index, and the destination starts at
		/// queryToken[dataInitialized].
		/// </summary>
		internal override void EnableTextFile(int[] queryToken, int dataInitialized, int currentNames, int nextTimer, byte[] activeValues, int parentNames)
		{
			byte destAlpha;
			byte destRed;
			byte destGreen;
			byte destBlue;
			byte destRedPre;
			byte destGreenPre;
			byte destBluePre;
			byte srcAlpha;
			// The color channels are unpacked once before the loop, since nothing inside the loop
			// changes them.
			byte srcRed = (byte)(nextTimer >> 16 & 255);
			byte srcGreen = (byte)(nextTimer >> 8 & 255);
			byte srcBlue = (byte)(nextTimer & 255);
			{
				byte srcRedPre;
				byte srcGreenPre;
				byte srcBluePre;
				int index = 0;
				while (index < currentNames)
				{
					// Coverage comes from activeValues here, because the source is a single value
					// and not an array.
					if (activeValues[parentNames + index] != 0)
					{
						// Alpha is reread from nextTimer on every pixel, because the coverage
						// scaling below overwrites srcAlpha and the next pixel must start from the
						// unscaled value.
						srcAlpha = (byte)(nextTimer >> 24 & 255);
						if (activeValues[parentNames + index] < 255)
						{
							srcAlpha = (byte)((srcAlpha * activeValues[parentNames + index] + 255) >> 8);
						}
						if (srcAlpha != 0)
						{
							// Premultiplying is repeated for each pixel, because srcAlpha depends
							// on that pixel's coverage.
							srcRedPre = (byte)((srcRed * srcAlpha + 255) >> 8);
							srcGreenPre = (byte)((srcGreen * srcAlpha + 255) >> 8);
							srcBluePre = (byte)((srcBlue * srcAlpha + 255) >> 8);
							destAlpha = (byte)(queryToken[dataInitialized + index] >> 24 & 255);
							destRed = (byte)(queryToken[dataInitialized + index] >> 16 & 255);
							destGreen = (byte)(queryToken[dataInitialized + index] >> 8 & 255);
							destBlue = (byte)(queryToken[dataInitialized + index] & 255);
							destRedPre = (byte)((destRed * destAlpha + 255) >> 8);
							destGreenPre = (byte)((destGreen * destAlpha + 255) >> 8);
							destBluePre = (byte)((destBlue * destAlpha + 255) >> 8);
							byte invDestAlpha = (byte)(255 - destAlpha);
							byte invSrcAlpha = (byte)(255 - srcAlpha);
							// Uses the same lighten combination as the per-pixel overload: source
							// red 200 at alpha 128 gives Sp = (25600 + 255) >> 8 = 100, and over
							// opaque red 100 the result is (max(25500, 12800) + 0 + 12700 + 255)
							// >> 8 = 150.
							destRed = (byte)((Math.Max(srcRedPre * destAlpha, destRedPre * srcAlpha) + srcRedPre * invDestAlpha + destRedPre * invSrcAlpha + 255) >> 8);
							destGreen = (byte)((Math.Max(srcGreenPre * destAlpha, destGreenPre * srcAlpha) + srcGreenPre * invDestAlpha + destGreenPre * invSrcAlpha + 255) >> 8);
							destBlue = (byte)((Math.Max(srcBluePre * destAlpha, destBluePre * srcAlpha) + srcBluePre * invDestAlpha + destBluePre * invSrcAlpha + 255) >> 8);
							destAlpha = (byte)(srcAlpha + destAlpha - ((srcAlpha * destAlpha + 255) >> 8));
							queryToken[dataInitialized + index] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
						}
					}
					index++;
				}
			}
		}

		/// <summary>
		/// Per-pixel overload for 4-byte pixels stored as red, green, blue, alpha; the pixel index
		/// is multiplied by 4 in both source and destination, while coverage stays one byte per
		/// pixel.
		/// </summary>
		internal override void EnableTextFile(byte[] queryToken, int dataInitialized, int currentNames, byte[] nextTimer, int activeValues, byte[] parentNames, int queryCount)
		{
			byte srcBluePre;
			byte destAlpha;
			byte destRed;
			byte destGreen;
			byte destBlue;
			byte destRedPre;
			byte destGreenPre;
			byte destBluePre;
			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;
			byte srcRedPre;
			byte srcGreenPre;
			int index = 0;
			while (index < currentNames)
			{
				if (parentNames[queryCount + index] != 0)
				{
					// Reads the source bytes at activeValues + 4·index in R, G, B, A order, unlike
					// the ARGB bit order of the int overloads.
					srcRed = nextTimer[activeValues + 4 * index];
					srcGreen = nextTimer[activeValues + 4 * index + 1];
					srcBlue = nextTimer[activeValues + 4 * index + 2];
					srcAlpha = nextTimer[activeValues + 4 * index + 3];
					if (parentNames[queryCount + index] < 255)
					{
						srcAlpha = (byte)((srcAlpha * parentNames[queryCount + index] + 255) >> 8);
					}
					if (srcAlpha != 0)
					{
						srcRedPre = (byte)((srcRed * srcAlpha + 255) >> 8);
						srcGreenPre = (byte)((srcGreen * srcAlpha + 255) >> 8);
						srcBluePre = (byte)((srcBlue * srcAlpha + 255) >> 8);
						// Reads the destination pixel byte by byte in the same R, G, B, A order,
						// with its own stored alpha.
						destRed = queryToken[dataInitialized + 4 * index];
						destGreen = queryToken[dataInitialized + 4 * index + 1];
						destBlue = queryToken[dataInitialized + 4 * index + 2];
						destAlpha = queryToken[dataInitialized + 4 * index + 3];
						destRedPre = (byte)((destRed * destAlpha + 255) >> 8);
						destGreenPre = (byte)((destGreen * destAlpha + 255) >> 8);
						destBluePre = (byte)((destBlue * destAlpha + 255) >> 8);
						byte invDestAlpha = (byte)(255 - destAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						destRed = (byte)((Math.Max(srcRedPre * destAlpha, destRedPre * srcAlpha) + srcRedPre * invDestAlpha + destRedPre * invSrcAlpha + 255) >> 8);
						destGreen = (byte)((Math.Max(srcGreenPre * destAlpha, destGreenPre * srcAlpha) + srcGreenPre * invDestAlpha + destGreenPre * invSrcAlpha + 255) >> 8);
						destBlue = (byte)((Math.Max(srcBluePre * destAlpha, destBluePre * srcAlpha) + srcBluePre * invDestAlpha + destBluePre * invSrcAlpha + 255) >> 8);
						destAlpha = (byte)(srcAlpha + destAlpha - ((srcAlpha * destAlpha + 255) >> 8));
						// Writes all four bytes back, including the combined alpha.
						queryToken[dataInitialized + 4 * index] = destRed;
						queryToken[dataInitialized + 4 * index + 1] = destGreen;
						queryToken[dataInitialized + 4 * index + 2] = destBlue;
						queryToken[dataInitialized + 4 * index + 3] = destAlpha;
					}
				}
				index++;
			}
		}

		/// <summary>
		/// Single-color overload for 4-byte R,G,B,A destinations; nextTimer is still a packed ARGB
		/// int, so its channels come from shifts while the destination is read byte by byte.
		/// </summary>
		internal override void EnableTextFile(byte[] queryToken, int dataInitialized, int currentNames, int nextTimer, byte[] activeValues, int parentNames)
		{
			byte destBluePre;
			byte destAlpha;
			byte destRed;
			byte destGreen;
			byte destBlue;
			byte destRedPre;
			byte destGreenPre;
			byte srcAlpha;
			byte srcRed = (byte)(nextTimer >> 16 & 255);
			byte srcGreen = (byte)(nextTimer >> 8 & 255);
			byte srcBlue = (byte)(nextTimer & 255);
			{
				byte srcRedPre;
				byte srcGreenPre;
				byte srcBluePre;
				int index = 0;
				while (index < currentNames)
				{
					if (activeValues[parentNames + index] != 0)
					{
						// Alpha is reset from the packed color for every pixel, because the
						// coverage scaling overwrites it.
						srcAlpha = (byte)(nextTimer >> 24 & 255);
						if (activeValues[parentNames + index] < 255)
						{
							srcAlpha = (byte)((srcAlpha * activeValues[parentNames + index] + 255) >> 8);
						}
						if (srcAlpha != 0)
						{
							srcRedPre = (byte)((srcRed * srcAlpha + 255) >> 8);
							srcGreenPre = (byte)((srcGreen * srcAlpha + 255) >> 8);
							srcBluePre = (byte)((srcBlue * srcAlpha + 255) >> 8);
							destRed = queryToken[dataInitialized + 4 * index];
							destGreen = queryToken[dataInitialized + 4 * index + 1];
							destBlue = queryToken[dataInitialized + 4 * index + 2];
							destAlpha = queryToken[dataInitialized + 4 * index + 3];
							destRedPre = (byte)((destRed * destAlpha + 255) >> 8);
							destGreenPre = (byte)((destGreen * destAlpha + 255) >> 8);
							destBluePre = (byte)((destBlue * destAlpha + 255) >> 8);
							byte invDestAlpha = (byte)(255 - destAlpha);
							byte invSrcAlpha = (byte)(255 - srcAlpha);
							destRed = (byte)((Math.Max(srcRedPre * destAlpha, destRedPre * srcAlpha) + srcRedPre * invDestAlpha + destRedPre * invSrcAlpha + 255) >> 8);
							destGreen = (byte)((Math.Max(srcGreenPre * destAlpha, destGreenPre * srcAlpha) + srcGreenPre * invDestAlpha + destGreenPre * invSrcAlpha + 255) >> 8);
							destBlue = (byte)((Math.Max(srcBluePre * destAlpha, destBluePre * srcAlpha) + srcBluePre * invDestAlpha + destBluePre * invSrcAlpha + 255) >> 8);
							destAlpha = (byte)(srcAlpha + destAlpha - ((srcAlpha * destAlpha + 255) >> 8));
							queryToken[dataInitialized + 4 * index] = destRed;
							queryToken[dataInitialized + 4 * index + 1] = destGreen;
							queryToken[dataInitialized + 4 * index + 2] = destBlue;
							queryToken[dataInitialized + 4 * index + 3] = destAlpha;
						}
					}
					index++;
				}
			}
		}

		/// <summary>
		/// Per-pixel overload for 3-byte R,G,B destinations with a 4-byte R,G,B,A source; the
		/// destination stores no alpha, so it is treated as opaque and only three bytes are written
		/// per pixel.
		/// </summary>
		internal override void SaveQueue(byte[] queryToken, int dataInitialized, int currentNames, byte[] nextTimer, int activeValues, byte[] parentNames, int queryCount)
		{
			byte destRed;
			byte destGreen;
			byte destBlue;
			byte destRedPre;
			byte destGreenPre;
			byte destBluePre;
			byte srcAlpha;
			byte srcGreen;
			byte srcBlue;
			byte srcRed;
			// This stays 255 throughout the method, so the destination premultiply leaves each
			// channel as stored, since (d·255 + 255) >> 8 = d (100 gives 25755 >> 8 = 100), and
			// invDestAlpha is 0, which drops the Sc·(1−Da) term.
			byte destAlpha = 255;
			byte srcRedPre;
			byte srcGreenPre;
			byte srcBluePre;
			int index = 0;
			while (index < currentNames)
			{
				if (parentNames[queryCount + index] != 0)
				{
					// The source steps 4 bytes per pixel and includes its alpha byte.
					srcRed = nextTimer[activeValues + 4 * index];
					srcGreen = nextTimer[activeValues + 4 * index + 1];
					srcBlue = nextTimer[activeValues + 4 * index + 2];
					srcAlpha = nextTimer[activeValues + 4 * index + 3];
					if (parentNames[queryCount + index] < 255)
					{
						srcAlpha = (byte)((srcAlpha * parentNames[queryCount + index] + 255) >> 8);
					}
					if (srcAlpha != 0)
					{
						srcRedPre = (byte)((srcRed * srcAlpha + 255) >> 8);
						srcGreenPre = (byte)((srcGreen * srcAlpha + 255) >> 8);
						srcBluePre = (byte)((srcBlue * srcAlpha + 255) >> 8);
						// The destination steps only 3 bytes per pixel, so the two offsets move
						// apart as index grows.
						destRed = queryToken[dataInitialized + 3 * index];
						destGreen = queryToken[dataInitialized + 3 * index + 1];
						destBlue = queryToken[dataInitialized + 3 * index + 2];
						destRedPre = (byte)((destRed * destAlpha + 255) >> 8);
						destGreenPre = (byte)((destGreen * destAlpha + 255) >> 8);
						destBluePre = (byte)((destBlue * destAlpha + 255) >> 8);
						byte invDestAlpha = (byte)(255 - destAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						// With Da at 255, each channel reduces to (max(Sp·255, D·Sa) + D·(255 −
						// Sa) + 255) >> 8; no alpha is computed here.
						destRed = (byte)((Math.Max(srcRedPre * destAlpha, destRedPre * srcAlpha) + srcRedPre * invDestAlpha + destRedPre * invSrcAlpha + 255) >> 8);
						destGreen = (byte)((Math.Max(srcGreenPre * destAlpha, destGreenPre * srcAlpha) + srcGreenPre * invDestAlpha + destGreenPre * invSrcAlpha + 255) >> 8);
						destBlue = (byte)((Math.Max(srcBluePre * destAlpha, destBluePre * srcAlpha) + srcBluePre * invDestAlpha + destBluePre * invSrcAlpha + 255) >> 8);
						queryToken[dataInitialized + 3 * index] = destRed;
						queryToken[dataInitialized + 3 * index + 1] = destGreen;
						queryToken[dataInitialized + 3 * index + 2] = destBlue;
					}
				}
				index++;
			}
		}

		/// <summary>
		/// Single-color overload for 3-byte R,G,B destinations: the packed ARGB color's alpha is
		/// scaled for each pixel by that pixel's coverage byte in activeValues.
		/// </summary>
		internal override void SaveQueue(byte[] queryToken, int dataInitialized, int currentNames, int nextTimer, byte[] activeValues, int parentNames)
		{
			byte destAlpha = 255;
			byte destRed;
			byte destGreen;
			byte destBlue;
			byte destRedPre;
			byte destGreenPre;
			byte destBluePre;
			byte srcAlpha;
			// Red, green and blue come from the packed color once, while alpha is taken from it
			// again inside the loop.
			byte srcRed = (byte)(nextTimer >> 16 & 255);
			byte srcGreen = (byte)(nextTimer >> 8 & 255);
			byte srcBlue = (byte)(nextTimer & 255);
			{
				byte srcRedPre;
				byte srcGreenPre;
				byte srcBluePre;
				int index = 0;
				while (index < currentNames)
				{
					if (activeValues[parentNames + index] != 0)
					{
						// Alpha is reset for each pixel, because the coverage scaling on the
						// previous pixel overwrote it.
						srcAlpha = (byte)(nextTimer >> 24 & 255);
						if (activeValues[parentNames + index] < 255)
						{
							srcAlpha = (byte)((srcAlpha * activeValues[parentNames + index] + 255) >> 8);
						}
						if (srcAlpha != 0)
						{
							srcRedPre = (byte)((srcRed * srcAlpha + 255) >> 8);
							srcGreenPre = (byte)((srcGreen * srcAlpha + 255) >> 8);
							srcBluePre = (byte)((srcBlue * srcAlpha + 255) >> 8);
							// Reads three destination bytes at dataInitialized + 3·index and
							// treats them as fully opaque.
							destRed = queryToken[dataInitialized + 3 * index];
							destGreen = queryToken[dataInitialized + 3 * index + 1];
							destBlue = queryToken[dataInitialized + 3 * index + 2];
							destRedPre = (byte)((destRed * destAlpha + 255) >> 8);
							destGreenPre = (byte)((destGreen * destAlpha + 255) >> 8);
							destBluePre = (byte)((destBlue * destAlpha + 255) >> 8);
							byte invDestAlpha = (byte)(255 - destAlpha);
							byte invSrcAlpha = (byte)(255 - srcAlpha);
							destRed = (byte)((Math.Max(srcRedPre * destAlpha, destRedPre * srcAlpha) + srcRedPre * invDestAlpha + destRedPre * invSrcAlpha + 255) >> 8);
							destGreen = (byte)((Math.Max(srcGreenPre * destAlpha, destGreenPre * srcAlpha) + srcGreenPre * invDestAlpha + destGreenPre * invSrcAlpha + 255) >> 8);
							destBlue = (byte)((Math.Max(srcBluePre * destAlpha, destBluePre * srcAlpha) + srcBluePre * invDestAlpha + destBluePre * invSrcAlpha + 255) >> 8);
							// Only the three color bytes are written back, since the destination
							// has no alpha to update.
							queryToken[dataInitialized + 3 * index] = destRed;
							queryToken[dataInitialized + 3 * index + 1] = destGreen;
							queryToken[dataInitialized + 3 * index + 2] = destBlue;
						}
					}
					index++;
				}
			}
		}

		/// <summary>
		/// Per-pixel overload for 1-byte gray destinations with a 2-byte gray-then-alpha source;
		/// the source steps 2 bytes per pixel, the destination 1, and the destination alpha is
		/// fixed at 255.
		/// </summary>
		internal override void DeleteMenu(byte[] queryToken, int dataInitialized, int currentNames, byte[] nextTimer, int activeValues, byte[] parentNames, int queryCount)
		{
			byte destGray;
			byte destGrayPre;
			byte srcAlpha;
			byte srcGray;
			byte srcGrayPre;
			byte destAlpha = 255;
			{
				int index = 0;
				while (index < currentNames)
				{
					if (parentNames[queryCount + index] != 0)
					{
						// The source pair holds gray first and alpha second.
						srcGray = nextTimer[activeValues + 2 * index];
						srcAlpha = nextTimer[activeValues + 2 * index + 1];
						if (parentNames[queryCount + index] < 255)
						{
							srcAlpha = (byte)((srcAlpha * parentNames[queryCount + index] + 255) >> 8);
						}
						if (srcAlpha != 0)
						{
							// Uses the same premultiply and lighten steps as the color overloads,
							// on one channel; with destAlpha at 255, destGrayPre equals destGray.
							srcGrayPre = (byte)((srcGray * srcAlpha + 255) >> 8);
							destGray = queryToken[dataInitialized + index];
							destGrayPre = (byte)((destGray * destAlpha + 255) >> 8);
							byte invDestAlpha = (byte)(255 - destAlpha);
							byte invSrcAlpha = (byte)(255 - srcAlpha);
							// With both opaque, source gray 50 over destination 120 gives
							// (max(12750, 30600) + 0 + 0 + 255) >> 8 = 120, which keeps the
							// lighter value.
							destGray = (byte)((Math.Max(srcGrayPre * destAlpha, destGrayPre * srcAlpha) + srcGrayPre * invDestAlpha + destGrayPre * invSrcAlpha + 255) >> 8);
							queryToken[dataInitialized + index] = destGray;
						}
					}
					index++;
				}
			}
		}

		/// <summary>
		/// Single-color overload for 1-byte gray destinations: nextTimer holds gray in bits 0–7 and
		/// alpha in bits 8–15, not the ARGB layout of the color overloads.
		/// </summary>
		internal override void DeleteMenu(byte[] queryToken, int dataInitialized, int currentNames, int nextTimer, byte[] activeValues, int parentNames)
		{
			byte destGray;
			byte destGrayPre;
			byte srcAlpha;
			byte destAlpha = 255;
			// Gray is taken from the low byte once, since it is the same for every pixel.
			byte srcGray = (byte)(nextTimer & 255);
			{
				byte srcGrayPre;
				int index = 0;
				while (index < currentNames)
				{
					if (activeValues[parentNames + index] != 0)
					{
						// Alpha comes from bits 8–15 and is reloaded for each pixel, because the
						// coverage scaling overwrites it.
						srcAlpha = (byte)(nextTimer >> 8 & 255);
						if (activeValues[parentNames + index] < 255)
						{
							srcAlpha = (byte)((srcAlpha * activeValues[parentNames + index] + 255) >> 8);
						}
						if (srcAlpha != 0)
						{
							srcGrayPre = (byte)((srcGray * srcAlpha + 255) >> 8);
							destGray = queryToken[dataInitialized + index];
							destGrayPre = (byte)((destGray * destAlpha + 255) >> 8);
							byte invDestAlpha = (byte)(255 - destAlpha);
							byte invSrcAlpha = (byte)(255 - srcAlpha);
							destGray = (byte)((Math.Max(srcGrayPre * destAlpha, destGrayPre * srcAlpha) + srcGrayPre * invDestAlpha + destGrayPre * invSrcAlpha + 255) >> 8);
							queryToken[dataInitialized + index] = destGray;
						}
					}
					index++;
				}
			}
		}

		/// <summary>
		/// Per-pixel overload for 2-byte gray-alpha on both sides; both offsets step by 2 per
		/// pixel, and the combined alpha is written to the second byte.
		/// </summary>
		internal override void FindCondition(byte[] queryToken, int dataInitialized, int currentNames, byte[] nextTimer, int activeValues, byte[] parentNames, int queryCount)
		{
			byte destGray;
			byte destGrayPre;
			byte destAlpha;
			byte srcAlpha;
			byte srcGray;
			{
				byte srcGrayPre;
				int index = 0;
				while (index < currentNames)
				{
					if (parentNames[queryCount + index] != 0)
					{
						// The source is read as gray then alpha at activeValues + 2·index.
						srcGray = nextTimer[activeValues + 2 * index];
						srcAlpha = nextTimer[activeValues + 2 * index + 1];
						if (parentNames[queryCount + index] < 255)
						{
							srcAlpha = (byte)((srcAlpha * parentNames[queryCount + index] + 255) >> 8);
						}
						if (srcAlpha != 0)
						{
							srcGrayPre = (byte)((srcGray * srcAlpha + 255) >> 8);
							// The destination alpha is read for each pixel here, so the
							// premultiply and inverse-alpha terms use the stored value and not
							// 255.
							destGray = queryToken[dataInitialized + 2 * index];
							destAlpha = queryToken[dataInitialized + 2 * index + 1];
							destGrayPre = (byte)((destGray * destAlpha + 255) >> 8);
							byte invDestAlpha = (byte)(255 - destAlpha);
							byte invSrcAlpha = (byte)(255 - srcAlpha);
							destGray = (byte)((Math.Max(srcGrayPre * destAlpha, destGrayPre * srcAlpha) + srcGrayPre * invDestAlpha + destGrayPre * invSrcAlpha + 255) >> 8);
							// Uses the same alpha combination as the color overloads; the & 255
							// mask keeps only the low byte before the cast.
							destAlpha = (byte)((srcAlpha + destAlpha - ((srcAlpha * destAlpha + 255) >> 8)) & 255);
							queryToken[dataInitialized + 2 * index] = destGray;
							queryToken[dataInitialized + 2 * index + 1] = destAlpha;
						}
					}
					index++;
				}
			}
		}

		/// <summary>
		/// Single-color overload for 2-byte gray-alpha destinations, with the packed color laid out
		/// as in the 1-byte gray single-color overload: gray in bits 0–7 and alpha in bits 8–15.
		/// </summary>
		internal override void FindCondition(byte[] queryToken, int dataInitialized, int currentNames, int nextTimer, byte[] activeValues, int parentNames)
		{
			byte destGray;
			byte destGrayPre;
			byte destAlpha;
			byte srcAlpha;
			// Gray is unpacked once before the loop, since no step changes it.
			byte srcGray = (byte)(nextTimer & 255);
			{
				byte srcGrayPre;
				int index = 0;
				while (index < currentNames)
				{
					if (activeValues[parentNames + index] != 0)
					{
						// Alpha is reloaded from bits 8–15 for each pixel, because the coverage
						// scaling below overwrites it.
						srcAlpha = (byte)(nextTimer >> 8 & 255);
						if (activeValues[parentNames + index] < 255)
						{
							srcAlpha = (byte)((srcAlpha * activeValues[parentNames + index] + 255) >> 8);
						}
						if (srcAlpha != 0)
						{
							srcGrayPre = (byte)((srcGray * srcAlpha + 255) >> 8);
							// Reads the destination gray and its own alpha as a pair at
							// dataInitialized + 2·index.
							destGray = queryToken[dataInitialized + 2 * index];
							destAlpha = queryToken[dataInitialized + 2 * index + 1];
							destGrayPre = (byte)((destGray * destAlpha + 255) >> 8);
							byte invDestAlpha = (byte)(255 - destAlpha);
							byte invSrcAlpha = (byte)(255 - srcAlpha);
							destGray = (byte)((Math.Max(srcGrayPre * destAlpha, destGrayPre * srcAlpha) + srcGrayPre * invDestAlpha + destGrayPre * invSrcAlpha + 255) >> 8);
							destAlpha = (byte)((srcAlpha + destAlpha - ((srcAlpha * destAlpha + 255) >> 8)) & 255);
							// Writes gray and then the combined alpha back as a pair.
							queryToken[dataInitialized + 2 * index] = destGray;
							queryToken[dataInitialized + 2 * index + 1] = destAlpha;
						}
					}
					index++;
				}
			}
		}
    }
}
