/*
 * Parses a version and a count, then that many FormOptions entries read in sequence, passing the
 * caller's lookupListOffset to each. It answers whether any entry reports OrderClient.
 */
using System.Collections.Concurrent;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class LineDesigner : OtfTable
	{
		private ushort version;
		private FormOptions[] lookups;
		
		internal LineDesigner()
		{
			tag = 0x6B65726E; // 'kern'
		}

		internal FormOptions[] QuoteTeltanex
		{
			get
			{
				return lookups;
			}
		}

		internal bool ReduceDatabase
		{
			get
			{
				// This scans the entries in order and stops at the first whose OrderClient is
				// true. An empty array returns false, and so does a table that was never parsed,
				// whose lookups is null and would throw instead.
				for (int i = 0; i < lookups.Length; i++)
				{
					if (lookups[i].OrderClient)
					{
						return true;
					}
				}
				return false;
			}
		}

		internal bool ExtractForm
		{
			get
			{
				// This property always returns false regardless of what was parsed.
				return false;
			}
		}

		internal static LineDesigner CloseDockingPane(Stream fontStream, uint expectedTableLength, ushort lookupListOffset)
		{
			long tableStartPosition = fontStream.Position;

			LineDesigner table = new LineDesigner();

			if (expectedTableLength > 0)
			{
				table.IsValid = tableStartPosition + expectedTableLength <= fontStream.Length;
			}

			table.version = ConnectBitmap(fontStream, ref table.isValid);

			ushort lookupCount = ConnectBitmap(fontStream, ref table.isValid);

			table.lookups = new FormOptions[lookupCount];

			// Each entry is parsed from where the previous one ended, and lookupListOffset is
			// passed through unchanged.
			for (int i = 0; i < lookupCount; i++)
			{
				table.lookups[i] = FormOptions.CloseDockingPane(fontStream, 0, lookupListOffset);
			}


			return table;
		}
	}
}
