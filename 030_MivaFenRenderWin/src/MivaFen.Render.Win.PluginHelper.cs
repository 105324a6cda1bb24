/*
 * Colour arithmetic that combines the hue, saturation and luminosity of two RGB colours.
 * OpenRegistry converts both colours to hue, saturation and lightness with SelectSolution. It then
 * rebuilds RGB from the source hue and the backdrop saturation and lightness through
 * DisconnectMemory and GenerateToolbar. AllocatePartition and OrderEditor work on bytes in 16.16
 * fixed point around a 77/151/28 luminosity: the first moves one colour to another's luminosity,
 * and the second gives one colour another's saturation. Both pull overshooting channels back
 * toward luminosity. FindTemplate, SelectDisk, FindComponent and ReduceGroup are the
 * floating-point luminosity, clip, set-luminosity and saturation steps.
 */
using System;

namespace MivaFen.Render.Win
{
	internal class PluginHelper : ToolboxCollection
	{
		public PluginHelper()
		{
		}

		/// <summary>
		/// Converts RGB in 0–1 to hue, saturation and lightness, with hue returned in 0–1 rather
		/// than degrees; a gray input (max equal to min) gives hue and saturation 0.
		/// </summary>
		protected void SelectSolution(double lastFont, double lastPath, double wrapperCount, out double propStoreHeader, out double handlerHandle, out double wrapperMap)
		{
			double min = Math.Min(lastFont, Math.Min(lastPath, wrapperCount));
			double max = Math.Max(lastFont, Math.Max(lastPath, wrapperCount));
			propStoreHeader = (double)0;
			wrapperMap = (max + min) / (double)2;
			if (max == min)
			{
				propStoreHeader = (double)0;
				handlerHandle = (double)0;
				return;
			}
			double delta = max - min;
			// Saturation divides by max+min at or below half lightness and by 2−max−min above it,
			// so it reaches 1 for any fully saturated colour.
			if (wrapperMap <= 0.5)
			{
				handlerHandle = delta / (max + min);
			}
			else
			{
				handlerHandle = delta / ((double)2 - max - min);
			}
			// These tests are not exclusive: when two channels tie for the maximum, the later
			// branch sets the hue.
			if (max == lastFont)
			{
				// Red is largest: for r=1, g=0, b=0.5 the term is −0.5, giving −30 degrees, moved
				// to 330 below and returned as about 0.917.
				propStoreHeader = (double)60 * ((lastPath - wrapperCount) / delta % (double)6);
			}
			if (max == lastPath)
			{
				propStoreHeader = (double)60 * ((wrapperCount - lastFont) / delta + (double)2);
			}
			if (max == wrapperCount)
			{
				propStoreHeader = (double)60 * ((lastFont - lastPath) / delta + (double)4);
			}
			if (propStoreHeader < (double)0)
			{
				propStoreHeader = propStoreHeader + (double)360;
			}
			propStoreHeader = propStoreHeader / (double)360;
		}

		protected void DisconnectMemory(double lastFont, double lastPath, double wrapperCount, out byte propStoreHeader, out byte handlerHandle, out byte wrapperMap)
		{
			// Zero saturation is gray: all three bytes get lightness × 255 rounded, so 0.5 gives
			// 128.
			if (lastPath == (double)0)
			{
				propStoreHeader = (byte)(wrapperCount * 255 + 0.5);
				wrapperMap = propStoreHeader;
				handlerHandle = wrapperMap;
				return;
			}
			// upper and lower bound the channel values; lightness 0.5 with saturation 1 gives
			// upper 1 and lower 0.
			double upper = (wrapperCount < 0.5 ? wrapperCount * ((double)1 + lastPath) : wrapperCount + lastPath - wrapperCount * lastPath);
			double lower = (double)2 * wrapperCount - upper;
			// Red, green and blue read the hue ramp at hue + 1/3, hue and hue − 1/3, and each is
			// rounded to a byte by adding 0.5.
			propStoreHeader = (byte)(this.GenerateToolbar(lower, upper, lastFont + (double)1 / 3) * 255 + 0.5);
			handlerHandle = (byte)(this.GenerateToolbar(lower, upper, lastFont) * 255 + 0.5);
			wrapperMap = (byte)(this.GenerateToolbar(lower, upper, lastFont - (double)1 / 3) * 255 + 0.5);
		}

		/// <summary>
		/// Piecewise-linear hue ramp between lower (lastFont) and upper (lastPath): it rises over
		/// 0–1/6, stays at upper to 1/2, falls until 2/3, then stays at lower. The single wrap step
		/// keeps a position within −1..2 inside 0–1, which covers a hue in 0–1 offset by ±1/3.
		/// </summary>
		private double GenerateToolbar(double lastFont, double lastPath, double wrapperCount)
		{
			if (wrapperCount < (double)0)
			{
				wrapperCount++;
			}
			if (wrapperCount > (double)1)
			{
				wrapperCount--;
			}
			if (wrapperCount < (double)1 / 6)
			{
				return lastFont + (lastPath - lastFont) * (double)6 * wrapperCount;
			}
			if (wrapperCount < 0.5)
			{
				return lastPath;
			}
			if (wrapperCount < (double)2 / 3)
			{
				return lastFont + (lastPath - lastFont) * ((double)2 / 3 - wrapperCount) * (double)6;
			}
			return lastFont;
		}

		/// <summary>
		/// The weights sum to 1, so a gray input returns its own level.
		/// </summary>
		protected double FindTemplate(double lastFont, double lastPath, double wrapperCount)
		{
			return 0.3 * lastFont + 0.59 * lastPath + 0.11 * wrapperCount;
		}

		/// <summary>
		/// Pulls out-of-range channels toward luminosity while keeping it. When the minimum is
		/// below 0 the channels are scaled so the minimum lands on 0; otherwise a maximum above 1
		/// is scaled onto 1. Only one of the two corrections runs.
		/// </summary>
		protected void SelectDisk(double lastFont, double lastPath, double wrapperCount, out double propStoreHeader, out double handlerHandle, out double wrapperMap)
		{
			double luminosity = this.FindTemplate(lastFont, lastPath, wrapperCount);
			double min = Math.Min(lastFont, Math.Min(lastPath, wrapperCount));
			double max = Math.Max(lastFont, Math.Max(lastPath, wrapperCount));
			propStoreHeader = lastFont;
			handlerHandle = lastPath;
			wrapperMap = wrapperCount;
			if (min < (double)0)
			{
				propStoreHeader = luminosity + (lastFont - luminosity) * luminosity / (luminosity - min);
				handlerHandle = luminosity + (lastPath - luminosity) * luminosity / (luminosity - min);
				wrapperMap = luminosity + (wrapperCount - luminosity) * luminosity / (luminosity - min);
				return;
			}
			if (max > (double)1)
			{
				propStoreHeader = luminosity + (lastFont - luminosity) * ((double)1 - luminosity) / (max - luminosity);
				handlerHandle = luminosity + (lastPath - luminosity) * ((double)1 - luminosity) / (max - luminosity);
				wrapperMap = luminosity + (wrapperCount - luminosity) * ((double)1 - luminosity) / (max - luminosity);
			}
		}

		protected void FindComponent(double lastFont, double lastPath, double wrapperCount, double propStoreHeader, out double handlerHandle, out double wrapperMap, out double rootUrl)
		{
			// Shifts every channel by the same amount so that luminosity equals the target, then
			// clips; target 0.8 for (0.5, 0.5, 0.5) moves all channels to 0.8.
			double delta = propStoreHeader - this.FindTemplate(lastFont, lastPath, wrapperCount);
			lastFont = lastFont + delta;
			lastPath = lastPath + delta;
			wrapperCount = wrapperCount + delta;
			this.SelectDisk(lastFont, lastPath, wrapperCount, out handlerHandle, out wrapperMap, out rootUrl);
		}

		/// <summary>
		/// Saturation as the spread between the largest and smallest channel.
		/// </summary>
		protected double ReduceGroup(double lastFont, double lastPath, double wrapperCount)
		{
			double min = Math.Min(lastFont, Math.Min(lastPath, wrapperCount));
			return Math.Max(lastFont, Math.Max(lastPath, wrapperCount)) - min;
		}

		protected void OpenRegistry(byte lastFont, byte lastPath, byte wrapperCount, byte propStoreHeader, byte handlerHandle, byte wrapperMap, out byte rootUrl, out byte urlHandle, out byte previousNode)
		{
			double backdropHue;
			double backdropSaturation;
			double backdropLightness;
			// Both colours are converted in 0–1; only the source hue and the backdrop saturation
			// and lightness feed the result.
			this.SelectSolution((double)lastFont / 255, (double)lastPath / 255, (double)wrapperCount / 255, out backdropHue, out backdropSaturation, out backdropLightness);
			double sourceHue;
			double sourceSaturation;
			double sourceLightness;
			this.SelectSolution((double)propStoreHeader / 255, (double)handlerHandle / 255, (double)wrapperMap / 255, out sourceHue, out sourceSaturation, out sourceLightness);
			this.DisconnectMemory(sourceHue, backdropSaturation, backdropLightness, out rootUrl, out urlHandle, out previousNode);
		}

		internal static void DisconnectFile(byte lastFont, byte lastPath, byte wrapperCount, byte propStoreHeader, byte handlerHandle, byte wrapperMap, out byte rootUrl, out byte urlHandle, out byte previousNode)
		{
			// Calls AllocatePartition with the two colours swapped, so the second colour's chroma
			// is kept and the first colour's luminosity is applied.
			PluginHelper.AllocatePartition(propStoreHeader, handlerHandle, wrapperMap, lastFont, lastPath, wrapperCount, out rootUrl, out urlHandle, out previousNode);
		}

		internal static void AllocatePartition(byte lastFont, byte lastPath, byte wrapperCount, byte propStoreHeader, byte handlerHandle, byte wrapperMap, out byte rootUrl, out byte urlHandle, out byte previousNode)
		{
			// delta is the luminosity difference with weights 77, 151 and 28 out of 256, rounded
			// by +128. Adding it to each channel gives the first colour the second colour's
			// luminosity.
			int delta = ((propStoreHeader - lastFont) * 77 + (handlerHandle - lastPath) * 151 + (wrapperMap - wrapperCount) * 28 + 128 >> 8);
			int red = lastFont + delta;
			int green = lastPath + delta;
			int blue = wrapperCount + delta;
			// Channels start in 0–255 and delta lies within ±255, so each sum is between −255 and
			// 510. In that span, bit 256 is set for exactly the values outside 0–255, so one test
			// catches overflow at either end.
			if (((red | green | blue) & 256) != 0)
			{
				int luminosity = (propStoreHeader * 77 + handlerHandle * 151 + wrapperMap * 28 + 128 >> 8);
				int scale = 0;
				// A positive delta can only push channels above 255, so the largest is scaled onto
				// 255; otherwise only a channel below 0 is possible, and the smallest is scaled
				// onto 0. In either branch the divisor is above zero.
				if (delta > 0)
				{
					int max = Math.Max(red, Math.Max(green, blue));
					scale = (255 - luminosity << 16) / (max - luminosity);
				}
				else
				{
					int min = Math.Min(red, Math.Min(green, blue));
					scale = (luminosity << 16) / (luminosity - min);
				}
				// scale is 16.16 fixed point; adding 1 << 15 before the shift rounds to nearest.
				red = luminosity + ((red - luminosity) * scale + ((1 << 15)) >> 16);
				green = luminosity + ((green - luminosity) * scale + ((1 << 15)) >> 16);
				blue = luminosity + ((blue - luminosity) * scale + ((1 << 15)) >> 16);
			}
			// Only the upper end is clamped before the byte cast.
			if (red > 255)
			{
				red = 255;
			}
			rootUrl = (byte)red;
			if (green > 255)
			{
				green = 255;
			}
			urlHandle = (byte)green;
			if (blue > 255)
			{
				blue = 255;
			}
			previousNode = (byte)blue;
		}

		/// <summary>
		/// Keeps the first colour's luminosity and hue while rescaling its channel spread to the
		/// second colour's max − min. A gray first colour has no hue to scale and is returned as
		/// its green byte in all three channels.
		/// </summary>
		internal static void OrderEditor(byte lastFont, byte lastPath, byte wrapperCount, byte propStoreHeader, byte handlerHandle, byte wrapperMap, out byte rootUrl, out byte urlHandle, out byte previousNode)
		{
			int min = Math.Min(lastFont, Math.Min(lastPath, wrapperCount));
			int max = Math.Max(lastFont, Math.Max(lastPath, wrapperCount));
			if (min == max)
			{
				rootUrl = lastPath;
				urlHandle = lastPath;
				previousNode = lastPath;
				return;
			}
			int sourceMin = Math.Min(propStoreHeader, Math.Min(handlerHandle, wrapperMap));
			// Source spread over backdrop spread in 16.16: a spread of 255 over one of 100 gives
			// 167116, about 2.55.
			int scale = (Math.Max(propStoreHeader, Math.Max(handlerHandle, wrapperMap)) - sourceMin << 16) / (max - min);
			int luminosity = (lastFont * 77 + lastPath * 151 + wrapperCount * 28 + 128 >> 8);
			int red = luminosity + ((lastFont - luminosity) * scale + ((1 << 15)) >> 16);
			int green = luminosity + ((lastPath - luminosity) * scale + ((1 << 15)) >> 16);
			int blue = luminosity + ((wrapperCount - luminosity) * scale + ((1 << 15)) >> 16);
			// If scaling overshoots, a second factor pulls the channels back toward luminosity,
			// and the smaller of the factors needed at each end is used. Backdrop (200,100,100)
			// with source spread 255 has luminosity 130 and first gives (308,54,54); highScale
			// 46022 then yields (255,77,77).
			if (((red | green | blue) & 256) != 0)
			{
				int lowScale = 0;
				int highScale = 0;
				int newMin = Math.Min(red, Math.Min(green, blue));
				int newMax = Math.Max(red, Math.Max(green, blue));
				if (newMin < 0)
				{
					lowScale = (luminosity << 16) / (luminosity - newMin);
				}
				else
				{
					lowScale = 65536;
				}
				if (newMax > 255)
				{
					highScale = (255 - luminosity << 16) / (newMax - luminosity);
				}
				else
				{
					highScale = 65536;
				}
				scale = Math.Min(lowScale, highScale);
				red = luminosity + ((red - luminosity) * scale + ((1 << 15)) >> 16);
				green = luminosity + ((green - luminosity) * scale + ((1 << 15)) >> 16);
				blue = luminosity + ((blue - luminosity) * scale + ((1 << 15)) >> 16);
			}
			if (red > 255)
			{
				red = 255;
			}
			rootUrl = (byte)red;
			if (green > 255)
			{
				green = 255;
			}
			urlHandle = (byte)green;
			if (blue > 255)
			{
				blue = 255;
			}
			previousNode = (byte)blue;
		}
	}
}
