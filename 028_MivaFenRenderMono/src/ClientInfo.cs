/*
 * Fixed-point per-channel colour arithmetic on 0..255 values and packed ARGB ints, covering
 * scaling, interpolation, blend operators, and luminosity and saturation transfers. HideClient and
 * OrderContext, and the wrappers RegisterQueue and CheckMenu, weigh luminosity with 77, 151 and
 * 28, which sum to 256. They apply 16.16 factors rounded with 0x8000.
 */
using System;

namespace MivaFen.Render.Mono
{
	internal class ClientInfo
	{
		/// <summary>
		/// Stretches 0..255 to 0..256 so that a later &gt;&gt; 8 treats 255 as full scale: 255
		/// gives 256, while 127 stays 127.
		/// </summary>
		internal static int ReplaceVector(int parentOptions)
		{
			return parentOptions + (parentOptions >> 7);
		}

		internal static int CleanVector(int parentOptions, int valuesPosition)
		{
			return ((parentOptions * valuesPosition) >> 8);
		}

		internal static int ExitAssembly(int parentOptions, int valuesPosition, int addressCollection, int fontMap)
		{
			return (((parentOptions * valuesPosition) >> 8) + ((addressCollection * fontMap) >> 8));
		}

		/// <summary>
		/// Weighted sum of two packed ARGB colours, with each channel scaled by its weight over 256
		/// and cut to a byte, so sums above 255 wrap. Channels 200 and 200 with weights 128 each
		/// give 200. CleanMethod computes the same.
		/// </summary>
		internal static int DisposeOptions(int parentOptions, int valuesPosition, int addressCollection, int fontMap)
		{
			byte alpha = (byte)((((parentOptions >> 24 & 0xff) * valuesPosition) >> 8) + (((addressCollection >> 24 & 0xff) * fontMap) >> 8));
			byte red = (byte)((((parentOptions >> 16 & 0xff) * valuesPosition) >> 8) + (((addressCollection >> 16 & 0xff) * fontMap) >> 8));
			byte green = (byte)((((parentOptions >> 8 & 0xff) * valuesPosition) >> 8) + (((addressCollection >> 8 & 0xff) * fontMap) >> 8));
			byte blue = (byte)((((parentOptions & 0xff) * valuesPosition) >> 8) + (((addressCollection & 0xff) * fontMap) >> 8));

			return (alpha << 24) + (red << 16) + (green << 8) + blue;
		}

		internal static int CleanMethod(int parentOptions, int valuesPosition, int addressCollection, int fontMap)
		{
			byte alpha = (byte)((((parentOptions >> 24 & 0xff) * valuesPosition) >> 8) + (((addressCollection >> 24 & 0xff) * fontMap) >> 8));
			byte red = (byte)((((parentOptions >> 16 & 0xff) * valuesPosition) >> 8) + (((addressCollection >> 16 & 0xff) * fontMap) >> 8));
			byte green = (byte)((((parentOptions >> 8 & 0xff) * valuesPosition) >> 8) + (((addressCollection >> 8 & 0xff) * fontMap) >> 8));
			byte blue = (byte)((((parentOptions & 0xff) * valuesPosition) >> 8) + (((addressCollection & 0xff) * fontMap) >> 8));

			return (alpha << 24) + (red << 16) + (green << 8) + blue;
		}

		internal static int ShowActivator(int parentOptions, int valuesPosition, int addressCollection)
		{
			// Linear interpolation b + (a-b)*w/256: a=200, b=100 and w=128 give (12800 + 25600) >>
			// 8 = 150.
			return ((parentOptions - valuesPosition) * addressCollection + (valuesPosition << 8)) >> 8;
		}

		internal static int CheckSymbol(int parentOptions, int valuesPosition)
		{
			// Rounded a*b/255: 128*255 gives t=32768 and then (32768+128) >> 8 = 128, while
			// 255*255 gives 255.
			int t = parentOptions * valuesPosition + 0x80;
			return (t + (t >> 8)) >> 8;
		}

		internal static int SelectClient(int parentOptions, int valuesPosition)
		{
			// Screen, a + b - a*b/255; either input at 255 yields 255.
			return parentOptions + valuesPosition - CheckSymbol(parentOptions, valuesPosition);
		}

		internal static int NavigateControl(int parentOptions, int valuesPosition)
		{
			// Hard light: multiply by 2b when b is 127 or less, otherwise screen with 2b - 255.
			int smParam = valuesPosition << 1;

			if (valuesPosition <= 0x007F)
			{
				return CheckSymbol(parentOptions, smParam);
			}

			return SelectClient(parentOptions, smParam - 0xff);
		}

		internal static int ClearNetwork(int parentOptions, int valuesPosition)
		{
			// Colour dodge against d = 255 - b: a of zero stays 0, a at or above d gives 255, and
			// otherwise the result is the rounded 255a/d. a=50 and b=155 give (25500+100)/200 =
			// 128.
			valuesPosition = 0x00ff - valuesPosition;

			if (parentOptions == 0) return 0;

			if (parentOptions >= valuesPosition) return 0xff;

			return (510 * parentOptions + valuesPosition) / (valuesPosition << 1);
		}

		internal static int DeployToolbox(int parentOptions, int valuesPosition)
		{
			// Colour burn with i = 255 - a: i of 0 gives 255, i at or above b gives 0, and
			// otherwise 255 minus the rounded 255i/b. a=200 and b=110 give 255 - 128 = 127.
			parentOptions = 0x00ff - parentOptions;

			if (parentOptions == 0) return 0xff;

			if (parentOptions >= valuesPosition) return 0;

			return 0xff - (510 * parentOptions + valuesPosition) / (valuesPosition << 1);
		}

		internal static int ShowEmulator(int parentOptions, int valuesPosition)
		{
			// Below 128 the second input darkens a by a scaled a*(255-a) term. At 128 and above it
			// moves a toward v, a fixed-point polynomial for a under 64 and sqrt(255a) otherwise.
			if (valuesPosition < 0x80)
			{
				return parentOptions - CheckSymbol(CheckSymbol(0xff - (valuesPosition << 1), (parentOptions)), (0xff - (parentOptions)));
			}

			int v;

			if (parentOptions < 0x40)
			{
				v = CheckSymbol(CheckSymbol((parentOptions << 4) - 12 * 0xff, (parentOptions)) + 4 * 0xff, (parentOptions));
			}
			else
			{
				v = (int)Math.Sqrt(255.0 * parentOptions);
			}

			return parentOptions + CheckSymbol(((valuesPosition << 1)) - 255, v - parentOptions);
		}

		internal static void RegisterQueue(int parentOptions, int valuesPosition, int addressCollection, int fontMap, int reasonCache, int timer, out int containerCount, out int nextData, out int optionsAvailable)
		{
			// HideClient with the triples swapped: keeps the colour of the second triple and takes
			// the luminosity of the first.
			HideClient(fontMap, reasonCache, timer, parentOptions, valuesPosition, addressCollection, out containerCount, out nextData, out optionsAvailable);
		}

		internal static void CheckMenu(int parentOptions, int valuesPosition, int addressCollection, int fontMap, int reasonCache, int timer, out int containerCount, out int nextData, out int optionsAvailable)
		{
			int scrOutlineInfo, scbOutlineInfo, scaOutlineInfo;

			// Gives the second triple the luminosity of the first; OrderContext then rescales that
			// result so its max-min spread matches the first triple.
			HideClient(fontMap, reasonCache, timer, parentOptions, valuesPosition, addressCollection, out scrOutlineInfo, out scbOutlineInfo, out scaOutlineInfo);

			OrderContext(scrOutlineInfo, scbOutlineInfo, scaOutlineInfo, parentOptions, valuesPosition, addressCollection, out containerCount, out nextData, out optionsAvailable);
		}

		internal static void HideClient(int parentOptions, int valuesPosition, int addressCollection, int fontMap, int reasonCache, int timer, out int containerCount, out int nextData, out int optionsAvailable)
		{
			// Adds to each source channel the weighted luminosity difference between the target
			// triple (arguments four to six) and the source triple, with +128 for rounding.
			int l = ((fontMap - parentOptions) * 77 + (reasonCache - valuesPosition) * 151 + (timer - addressCollection) * 28 + 128) >> 8;

			int scrOutlineInfo = parentOptions + l;
			int scbOutlineInfo = valuesPosition + l;
			int scaOutlineInfo = addressCollection + l;

			// Channels range from -255 to 510, and they are out of 0..255 exactly when bit 8 is
			// set, so one OR covers both underflow and overflow.
			if (((scrOutlineInfo | scbOutlineInfo | scaOutlineInfo) & 256) != 0) //expensive check for components overflow
			{
				// if components overflow
				int xln = fontMap * 77 + reasonCache * 151 + timer * 28 + 128 >> 8;

				int statm;

				// Scales the channels around the target luminosity xln so that the largest lands
				// on 255 when brightening, or the smallest on 0 when darkening.
				if (l > 0)
				{
					int mic = Math.Max(scrOutlineInfo, Math.Max(scbOutlineInfo, scaOutlineInfo));

					statm = ((255 - xln) << 16) / (mic - xln);
				}
				else
				{
					int minm = Math.Min(scrOutlineInfo, Math.Min(scbOutlineInfo, scaOutlineInfo));

					statm = (xln << 16) / (xln - minm);
				}

				scrOutlineInfo = xln + (((scrOutlineInfo - xln) * statm + 0x8000) >> 16);
				scbOutlineInfo = xln + (((scbOutlineInfo - xln) * statm + 0x8000) >> 16);
				scaOutlineInfo = xln + (((scaOutlineInfo - xln) * statm + 0x8000) >> 16);
			}

			containerCount = scrOutlineInfo;
			nextData = scbOutlineInfo;
			optionsAvailable = scaOutlineInfo;
		}

		internal static void OrderContext(int parentOptions, int valuesPosition, int addressCollection, int fontMap, int reasonCache, int timer, out int containerCount, out int nextData, out int optionsAvailable)
		{
			int minor = Math.Min(parentOptions, Math.Min(valuesPosition, addressCollection));
			int mic = Math.Max(parentOptions, Math.Max(valuesPosition, addressCollection));

			// A gray source has no spread to scale, so all three outputs take its common value.
			if (minor == mic)
			{
				containerCount = valuesPosition;
				nextData = valuesPosition;
				optionsAvailable = valuesPosition;

				return;
			}

			//computing saturation
			int minoro = Math.Min(fontMap, Math.Min(reasonCache, timer));
			// Ratio of the reference triple's max-min range to the source's, as a 16.16 factor
			// applied around the source luminosity lm.
			int sm = (Math.Max(fontMap, Math.Max(reasonCache, timer)) - minoro << 16) / (mic - minor);

			//computing lightness
			int lm = parentOptions * 77 + valuesPosition * 151 + addressCollection * 28 + 128 >> 8;

			int scrOutlineInfo = lm + (((parentOptions - lm) * sm + 0x8000) >> 16);
			int scbOutlineInfo = lm + (((valuesPosition - lm) * sm + 0x8000) >> 16);
			int scaOutlineInfo = lm + (((addressCollection - lm) * sm + 0x8000) >> 16);

			if (((scrOutlineInfo | scbOutlineInfo | scaOutlineInfo) & 256) != 0) //expensive check for colors overflow
			{
				// if colors overflow
				int mico = Math.Min(scrOutlineInfo, Math.Min(scbOutlineInfo, scaOutlineInfo));
				int maxo = Math.Max(scrOutlineInfo, Math.Max(scbOutlineInfo, scaOutlineInfo));

				int stm;

				// Takes the largest factor that keeps the lowest channel at or above 0 and the
				// highest at or below 255, then reapplies it around lm.
				if (mico < 0)
				{
					stm = (lm << 16) / (lm - mico);
				}
				else
				{
					stm = 1 << 16;
				}

				if (maxo > 255)
				{
					int stmo = ((255 - lm) << 16) / (maxo - lm);

					stm = Math.Min(stm, stmo);
				}

				sm = stm;

				scrOutlineInfo = lm + (((scrOutlineInfo - lm) * sm + 0x8000) >> 16);
				scbOutlineInfo = lm + (((scbOutlineInfo - lm) * sm + 0x8000) >> 16);
				scaOutlineInfo = lm + (((scaOutlineInfo - lm) * sm + 0x8000) >> 16);
			}

			containerCount = scrOutlineInfo;
			nextData = scbOutlineInfo;
			optionsAvailable = scaOutlineInfo;
		}
	}
}
