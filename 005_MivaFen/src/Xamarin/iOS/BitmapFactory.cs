/*
 * Keeps a mapping from integer codes to character sequences. Single-character entries go to the
 * base collection. Any other text, including empty strings, is kept in a local dictionary that
 * lookups check first.
 */
using MivaFen.Xamarin.iOS;
using System.Collections.Generic;

namespace MivaFen.Xamarin.iOS
{
	internal class BitmapFactory : ViewCollection
	{
		private Dictionary<int, char[]> multiCharMappings;

		internal BitmapFactory()
		{
			multiCharMappings = new Dictionary<int, char[]>();
			name = ActivatorSettings.TestAction(620879);
		}

		internal override void UnregisterBitmap(int code, string text)
		{
			if (text.Length == 1)
			{
				base.UnregisterBitmap(code, text);
				return;
			}

			// A repeated code replaces its earlier sequence, and the base collection is not
			// updated.
			multiCharMappings[code] = text.ToCharArray();
		}

		internal override char[] ExtractMemory(int code)
		{
			if (multiCharMappings.ContainsKey(code))
			{
				return multiCharMappings[code];
			}

			return base.ExtractMemory(code);
		}
	}
}
