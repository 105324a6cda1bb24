/*
 * Reads a pair of numbers from the current stream position using the base class reader
 * ProcessView, and exposes them as EditBookmark and EditNode. OptionsProvider builds its
 * WindowToken array by calling BuildComponent repeatedly.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class WindowToken : OtfTable
	{
		private double activeUrl;

		private double namesCount;

		internal WindowToken()
		{
		}

		internal double EditBookmark
		{
			get
			{
				return activeUrl;
			}
			set
			{
				activeUrl = value;
			}
		}

		internal double EditNode
		{
			get
			{
				return namesCount;
			}
			set
			{
				namesCount = value;
			}
		}

		internal static WindowToken BuildComponent(Stream addressInstance, int queryHeader)
		{
			WindowToken windowToken = new WindowToken();
			if (queryHeader > 0)
			{
				windowToken.IsValid = addressInstance.Position + queryHeader <= addressInstance.Length;
			}
			// Both values are read in order with the same validity flag, so the first read sets
			// EditBookmark and the second sets EditNode.
			windowToken.activeUrl = ProcessView(addressInstance, ref windowToken.isValid);
			windowToken.namesCount = ProcessView(addressInstance, ref windowToken.isValid);
			return windowToken;
		}
	}
}
