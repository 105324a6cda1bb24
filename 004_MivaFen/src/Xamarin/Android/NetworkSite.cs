/*
 * Reads a count, then count + 1 pairs of 16-bit values into a dictionary that maps the first value
 * of each pair to the second. Lookups return 0 for an unknown code, and firstCode is not used.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;
using System.Collections.Generic;

namespace MivaFen.Xamarin.Android
{
	internal class NetworkSite : MemoryQueue
	{
		#region NetworkSite

		private Dictionary<ushort, ushort> mappings;

		internal NetworkSite() : base()
		{ }

		internal static NetworkSite CleanQueue(Stream stream)
		{
			NetworkSite table = new NetworkSite();

			uint characterCount = OtfTable.EnableOutline(stream, ref table.isValid);

			long available = stream.Length - stream.Position;
			// Each pair takes 4 bytes, so a count of 2 needs 12. Too few bytes leaves an invalid
			// table with an empty map.
			if ((((long)characterCount + 1) * 4) > available)
			{
				table.isValid = false;
				table.mappings = new Dictionary<ushort, ushort>();
				return table;
			}

			ushort[] offsetsArrays = new ushort[(characterCount + 1) * 2];
			OtfTable.UnregisterAddin(stream, offsetsArrays, ref table.isValid);

			table.mappings = new Dictionary<ushort, ushort>();
			for (int i = 0; i < offsetsArrays.Length; i += 2)
			{
				// A repeated key keeps the value from the later pair.
				table.mappings[offsetsArrays[i]] = offsetsArrays[i + 1];
			}

			return table;
		}

		internal override uint NavigateDialog(ushort code, ushort firstCode)
		{
			if (!mappings.ContainsKey(code))
			{
				return 0;
			}
			return mappings[code];
		}

		#endregion
	}
}
