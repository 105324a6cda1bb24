/*
 * Color math for blending. It converts normalized RGB to hue, saturation and lightness and back,
 * computes a weighted luminosity, and moves a color toward a target luminosity or saturation while
 * keeping its channels in range. The protected double methods build on each other: Build chains
 * two RGB-to-HSL conversions with one HSL-to-RGB conversion, and JoinBuilder shifts a color and
 * then clips it with ReduceMemory. The static byte methods do similar work in integer fixed point,
 * with weights 77, 151 and 28 that sum to 256. The class has no fields, so every method works only
 * on its arguments.
 */
namespace MivaFen.Render.Win
{
	using System;
	using System.Linq;

	internal class DeploymentStack : TextFileFactory
	{
		public DeploymentStack ()
		{
		}

		/// <summary>
		/// Converts RGB in 0..1 to hue, saturation and lightness, written in that order. Hue is a
		/// fraction of a full turn, not degrees. Example: (1, 0.5, 0) gives min 0, max 1, lightness
		/// 0.5 and delta 1. Saturation is 1/(1+0) = 1, and because red is the max, hue is 60·0.5 =
		/// 30°, stored as 30/360 ≈ 0.083.
		/// </summary>
		protected void DisconnectComponent (double dataSet, double keywordsList, double lineList, out double valuesHandle, out double previousQuery, out double managerCache)
		{
			double min = System.Math.Min (dataSet, System.Math.Min (keywordsList, lineList));
			double max = System.Math.Max (dataSet, System.Math.Max (keywordsList, lineList));
			valuesHandle = 0.0;
			managerCache = (max + min) / 2.0;

			// A gray input gets hue 0 and saturation 0, and this branch skips the divisions by
			// delta.
			if (max == min) {
				valuesHandle = 0.0;
				previousQuery = 0.0;
			} else {
				double delta = max - min;
				// The denominator depends on lightness (max+min up to 0.5, 2−max−min above it),
				// which keeps saturation within 0..1.
				if (managerCache <= 0.5)
					previousQuery = delta / (max + min);
				else
					previousQuery = delta / (2.0 - max - min);

				// These checks are not exclusive. When channels tie for the maximum, a later check
				// overwrites hue, so lineList wins over keywordsList, which wins over dataSet.
				if (max == dataSet)
					valuesHandle = 60.0 * (((keywordsList - lineList) / delta) % 6.0);
				if (max == keywordsList)
					valuesHandle = 60.0 * ((lineList - dataSet) / delta + 2.0);
				if (max == lineList)
					valuesHandle = 60.0 * ((dataSet - keywordsList) / delta + 4.0);

				// C# % keeps the sign of the dividend, so the red branch can give a negative
				// angle, which is wrapped here.
				if (valuesHandle < 0.0)
					valuesHandle += 360.0;

				valuesHandle /= 360.0;
			}
		}

		/// <summary>
		/// Converts hue (a fraction of a turn), saturation and lightness back to bytes, rounding
		/// each channel by ·255 + 0.5. Example: hue 0, saturation 1, lightness 0.5 give upper 1 and
		/// lower 0. Red samples 1/3 and gets 1, so 255. Green samples 0 and gets 0. Blue samples
		/// −1/3, which wraps to 2/3 and returns lower. The result is (255, 0, 0).
		/// </summary>
		protected void AllocateRegistry (double dataSet, double keywordsList, double lineList, out byte valuesHandle, out byte previousQuery, out byte managerCache)
		{
			if (keywordsList == 0.0) {
				valuesHandle = previousQuery = managerCache = (byte) (lineList * 255.0 + 0.5);
				return;
			}
			// The two bounds average to the lightness, which is why lower is 2·lightness − upper.
			double upper = lineList < 0.5 ? lineList * (1.0 + keywordsList) : lineList + keywordsList - lineList * keywordsList;
			double lower = 2.0 * lineList - upper;
			valuesHandle = (byte) (LoadRegistry (lower, upper, dataSet + 1.0 / 3.0) * 255.0 + 0.5);
			previousQuery = (byte) (LoadRegistry (lower, upper, dataSet) * 255.0 + 0.5);
			managerCache = (byte) (LoadRegistry (lower, upper, dataSet - 1.0 / 3.0) * 255.0 + 0.5);
		}

		/// <summary>
		/// Returns one channel at hue position lineList, moving between dataSet (low) and
		/// keywordsList (high). It rises over the first sixth, stays high until one half, falls
		/// until two thirds, then stays low. The position is wrapped only once, so it must lie
		/// within −1..2; the ±1/3 offsets on a 0..1 hue stay inside that.
		/// </summary>
		private double LoadRegistry (double dataSet, double keywordsList, double lineList)
		{
			if (lineList < 0.0)
				lineList++;
			if (lineList > 1.0)
				lineList--;

			if (lineList < 1.0 / 6.0)
				return dataSet + (keywordsList - dataSet) * 6.0 * lineList;
			if (lineList < 1.0 / 2.0)
				return keywordsList;
			if (lineList < 2.0 / 3.0)
				return dataSet + (keywordsList - dataSet) * (2.0 / 3.0 - lineList) * 6.0;
			return dataSet;
		}

		/// <summary>
		/// The weights sum to 1, so a gray (v, v, v) maps to v.
		/// </summary>
		protected double AddOutline (double dataSet, double keywordsList, double lineList)
		{
			return 0.30 * dataSet + 0.59 * keywordsList + 0.11 * lineList;
		}

		/// <summary>
		/// Brings a color back into 0..1 by scaling each channel's distance from the luminosity by
		/// one shared factor, which leaves the luminosity unchanged. A negative minimum takes
		/// priority over a maximum above 1. Example: (1.2, 0.6, 0.6) has luma 0.78, and the factor
		/// 0.22/0.42 makes red exactly 1.0.
		/// </summary>
		protected void ReduceMemory (double dataSet, double keywordsList, double lineList, out double valuesHandle, out double previousQuery, out double managerCache)
		{
			double luma = AddOutline (dataSet, keywordsList, lineList);
			double min = System.Math.Min (dataSet, System.Math.Min (keywordsList, lineList));
			double max = System.Math.Max (dataSet, System.Math.Max (keywordsList, lineList));
			valuesHandle = dataSet;
			previousQuery = keywordsList;
			managerCache = lineList;
			if (min < 0.0) {
				valuesHandle = luma + (dataSet - luma) * luma / (luma - min);
				previousQuery = luma + (keywordsList - luma) * luma / (luma - min);
				managerCache = luma + (lineList - luma) * luma / (luma - min);
			} else if (max > 1.0) {
				valuesHandle = luma + (dataSet - luma) * (1.0 - luma) / (max - luma);
				previousQuery = luma + (keywordsList - luma) * (1.0 - luma) / (max - luma);
				managerCache = luma + (lineList - luma) * (1.0 - luma) / (max - luma);
			}
		}

		/// <summary>
		/// Gives the color the luminosity valuesHandle. Every channel is shifted by the target
		/// minus the current luminosity, then ReduceMemory pulls overflowing channels back without
		/// moving the new luminosity.
		/// </summary>
		protected void JoinBuilder (double dataSet, double keywordsList, double lineList, double valuesHandle, out double previousQuery, out double managerCache, out double outputDisposed)
		{
			double delta = valuesHandle - AddOutline (dataSet, keywordsList, lineList);
			dataSet += delta;
			keywordsList += delta;
			lineList += delta;
			ReduceMemory (dataSet, keywordsList, lineList, out previousQuery, out managerCache, out outputDisposed);
		}

		/// <summary>
		/// Saturation here is the spread between the largest and smallest channel; a gray color
		/// gives 0.
		/// </summary>
		protected double ExtractMemory (double dataSet, double keywordsList, double lineList)
		{
			double min = System.Math.Min (dataSet, System.Math.Min (keywordsList, lineList));
			double max = System.Math.Max (dataSet, System.Math.Max (keywordsList, lineList));
			return max - min;
		}

		/// <summary>
		/// Rebuilds a byte color from the second triple's hue together with the first triple's
		/// saturation and lightness, going through HSL in 0..1.
		/// </summary>
		protected void Build (byte dataSet, byte keywordsList, byte lineList, byte valuesHandle, byte previousQuery, byte managerCache, out byte outputDisposed, out byte rootSyncObject, out byte captionInitialized)
		{
			
			double hue1, saturation1, lightness1, hue2, saturation2, lightness2;

			DisconnectComponent (dataSet / 255.0, keywordsList / 255.0, lineList / 255.0, out hue1, out saturation1, out lightness1);
			DisconnectComponent (valuesHandle / 255.0, previousQuery / 255.0, managerCache / 255.0, out hue2, out saturation2, out lightness2);
			AllocateRegistry (hue2, saturation1, lightness1, out outputDisposed, out rootSyncObject, out captionInitialized);
		}

		/// <summary>
		/// Calls ExitDevice with the triples swapped. The result keeps the channel differences of
		/// the second triple and takes the luminosity of the first.
		/// </summary>
		internal static void TestBitmap (byte dataSet, byte keywordsList, byte lineList, byte valuesHandle, byte previousQuery, byte managerCache, out byte outputDisposed, out byte rootSyncObject, out byte captionInitialized)
		{
			ExitDevice (valuesHandle, previousQuery, managerCache, dataSet, keywordsList, lineList, out outputDisposed, out rootSyncObject, out captionInitialized);
		}

		/// <summary>
		/// Shifts the first triple by the rounded luminosity difference so it takes on the second
		/// triple's luminosity. If a channel leaves 0..255, all channels are rescaled about that
		/// luminosity in 16.16 fixed point. The +128 rounds the &gt;&gt; 8 division by the weight
		/// total. Example: (100,100,100) toward (200,200,200) gives delta 100 and the result
		/// (200,200,200).
		/// </summary>
		internal static void ExitDevice (byte dataSet, byte keywordsList, byte lineList, byte valuesHandle, byte previousQuery, byte managerCache, out byte outputDisposed, out byte rootSyncObject, out byte captionInitialized)
		{
			int delta = ((valuesHandle - dataSet) * 77 +
				(previousQuery - keywordsList) * 151 +
				(managerCache - lineList) * 28 + 128) >> 8;

			int scale;
			int red = dataSet + delta;
			int green = keywordsList + delta;
			int blue = lineList + delta;
			// Channels lie within −255..510. Bit 8 is set exactly for values above 255 and for
			// negatives in two's complement, so one test catches both.
			if (((red | green | blue) & 256) != 0) {
				int luma = (valuesHandle * 77 + previousQuery * 151 + managerCache * 28 + 128) >> 8;
				// A positive delta only raises channels, so the maximum is scaled to 255;
				// otherwise the minimum is scaled to 0. Example: (250,10,10) toward white gives
				// delta 173, red 423, luma 255 and scale 0, so every channel becomes 255.
				if (delta > 0) {
					int max = System.Math.Max (red, System.Math.Max (green, blue));
					scale = ((255 - luma) << 16) / (max - luma);
				} else {
					int min = System.Math.Min (red, System.Math.Min (green, blue));
					scale = ((luma) << 16) / (luma - min);
				}
				red = luma + (((red - luma) * scale + (1 << 15)) >> 16);
				green = luma + (((green - luma) * scale + (1 << 15)) >> 16);
				blue = luma + (((blue - luma) * scale + (1 << 15)) >> 16);
			}

			// Caps each channel before the narrowing cast, which would otherwise wrap 256 to 0.
			if (red > 255)
				red = 255;
			outputDisposed = (byte) red;

			if (green > 255)
				green = 255;
			rootSyncObject = (byte) green;

			if (blue > 255)
				blue = 255;
			captionInitialized = (byte) blue;
		}

		/// <summary>
		/// Keeps the first triple's luminosity and channel order but stretches its spread to the
		/// second triple's spread. A gray first triple has no direction to stretch, so its green
		/// value is returned for all three channels, which also avoids dividing by zero.
		/// </summary>
		internal static void BuildTreeNode (byte dataSet, byte keywordsList, byte lineList, byte valuesHandle, byte previousQuery, byte managerCache, out byte outputDisposed, out byte rootSyncObject, out byte captionInitialized)
		{
			int min = System.Math.Min (dataSet, System.Math.Min (keywordsList, lineList));
			int max = System.Math.Max (dataSet, System.Math.Max (keywordsList, lineList));
			
			if (min == max) {
				outputDisposed = (byte) keywordsList;
				rootSyncObject = (byte) keywordsList;
				captionInitialized = (byte) keywordsList;
				return;
			}
			
			int targetMin = System.Math.Min (valuesHandle, System.Math.Min (previousQuery, managerCache));
			int luma;
			// This is the ratio of spreads in 16.16 fixed point. Example: (200,100,100) against
			// (0,0,255) gives (255 << 16) / 100 = 167116, about 2.55.
			int scale = ((System.Math.Max (valuesHandle, System.Math.Max (previousQuery, managerCache)) - targetMin) << 16) / (max - min);


		// For (200,100,100) the luma is 33428 >> 8 = 130, so red becomes 308 and green and blue
		// become 54.
		luma = ((dataSet * 77 + keywordsList * 151 + lineList * 28 + 128) >> 8);
			int red = luma + (((dataSet - luma) * scale + (1 << 15)) >> 16);
			int green = luma + (((keywordsList - luma) * scale + (1 << 15)) >> 16);
			int blue = luma + (((lineList - luma) * scale + (1 << 15)) >> 16);

			// Factors that would bring the low end to 0 and the high end to 255 are computed, and
			// the smaller one is applied so both bounds hold. In the example, highScale is (125 <<
			// 16) / 178 = 46022, and red comes back to 255.
			if (((red | green | blue) & 256) != 0) {
				int lowScale, highScale;
				int low = System.Math.Min (red, System.Math.Min (green, blue));
				int high = System.Math.Max (red, System.Math.Max (green, blue));
				
				if (low < 0)
					lowScale = (luma << 16) / (luma - low);
				else
					lowScale = 1<<16;
				
				if (high > 255)
					highScale = ((255 - luma) << 16) / (high - luma);
				else
					highScale = 1<<16;
				
				scale = System.Math.Min (lowScale, highScale);
				red = luma + (((red - luma) * scale + (1 << 15)) >> 16);
				green = luma + (((green - luma) * scale + (1 << 15)) >> 16);
				blue = luma + (((blue - luma) * scale + (1 << 15)) >> 16);
			}

			if (red > 255)
				red = 255;
			outputDisposed = (byte) red;
			
			if (green > 255)
				green = 255;
			rootSyncObject = (byte) green;
			
			if (blue > 255)
				blue = 255;
			captionInitialized = (byte) blue;
		}
	}
}
