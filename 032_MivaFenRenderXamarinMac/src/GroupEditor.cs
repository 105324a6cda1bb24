/*
 * Builds a lookup table of filter weights in 14-bit fixed point (1.0 = 16384), sampled at 256
 * subpixel steps across the filter diameter. ConnectOutline sizes the table from the filter
 * radius, samples the filter symmetrically about the centre and by default normalizes it with
 * CleanReference; readers get the diameter and the table through UncheckView and SortMethod.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Lookup table of image filter weights.
	/// </summary>
	internal class GroupEditor
	{
		internal const int versionMap = 14;

		internal const int uriLength = 1 << versionMap; // 16384

		internal const int rootVersion = uriLength - 1; // 16383

		internal const int dataList = 8;

		internal const int captionInstance = 1 << dataList; // 256

		internal const int lastFilter = captionInstance - 1; // 255

		double radius;

		uint diameter;

		int start;

		short[] weights;

		internal GroupEditor()
		{
			weights = new short[captionInstance];
		}

		internal uint UncheckView
		{
			get { return diameter; }
		}

		internal short[] SortMethod
		{
			get { return weights; }
		}

		/// <summary>
		/// Normalizes the weights so that every subpixel row sums to the filter scale.
		/// </summary>
		internal void CleanReference()
		{
			int flip = 1;

			for (uint row = 0; row < captionInstance; row++)
			{
				while (true)
				{
					int r = 0;
					for (uint y = 0; y < diameter; y++)
					{
						// Sums the taps that sample one subpixel phase; together they must total
						// 16384.
						r += weights[y*captionInstance + row];
					}

					if (r == uriLength)
					{
						break;
					}

					// Rescales the taps to the target with rounding, nudges the centre tap by one
					// toward 16384, then sums again until the total is exact.
					double range = (double) uriLength/r;
					r = 0;
					for (uint y = 0; y < diameter; y++)
					{
						r += weights[y*captionInstance + row] = (short) (
							weights[y*captionInstance + row]*
							range + .5);
					}

					r -= uriLength;
					int sign = r > 0 ? -1 : 1;
					int iMax = (diameter == 0 || r == 0) ? 0 : 1;
					for (uint i = 0; i < iMax; i++)
					{
						flip ^= 1;
						uint k = flip != 0
								? diameter/2 + i/2
								: diameter/2 - i/2;
						if (weights[k*captionInstance + row] < uriLength)
						{
							weights[k*captionInstance + row] = (short) (weights[k*captionInstance + row] +
																		sign);
							r += sign;
						}
					}
				}
			}


			uint dy = diameter << dataList - 1;
			for (uint x = 0; x < dy; x++)
			{
				weights[dy + x] = weights[dy - x];
			}

			uint z = (diameter << dataList) - 1;
			weights[0] = weights[z];
		}

		internal void JoinNode(double filterRadius)
		{
			radius = filterRadius;
			// The radius is rounded up before doubling: radius 1 gives diameter 2 and 512 weights,
			// radius 1.5 gives 4 and 1024. The array only grows.
			diameter = (uint) Math.Ceiling(filterRadius)*2;
			start = -((int) (diameter/2) - 1);
			uint size = diameter << dataList;
			if (size > weights.Length)
			{
				weights = new short[size];
			}
		}

		internal void ConnectOutline(ImageResolver filter, bool normalize = true)
		{
			double range = filter.AddIcon;
			JoinNode(range);
			// dy is half the table (diameter << 7); each sample x/256 from the centre is written
			// to both sides, so the table is symmetric.
			uint dy = diameter << dataList - 1;
			for (uint x = 0; x < dy; x++)
			{
				double y = x/(double) captionInstance;
				double r = filter.AttachAction(y);
				weights[dy + x] = weights[dy - x] = (short) (r*uriLength);
			}


			uint z = (diameter << dataList) - 1;
			weights[0] = weights[z];

			if (normalize)
			{
				CleanReference();
			}
		}
	}
}
