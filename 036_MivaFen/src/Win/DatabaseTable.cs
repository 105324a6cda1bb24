/*
 * Parses a table whose header length points to a list of glyph-range entries, and returns the data
 * bytes for a glyph id. DisposeActivator reads a version and a uint header length, then jumps to
 * the entry list at start + header length. It passes that same position to every CommandSerializer
 * as its base. FormatBitmap scans the entries in order. It passes a matching entry's data once
 * through Filter.ReduceMemory when the data starts with a fixed three-byte signature, and stores
 * the result back so later calls reuse it.
 */
using System.IO;

using MivaFen.Core.Filters;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	// 1398163232
	internal class DatabaseTable : OtfTable
	{
		private CommandSerializer[] variableInitialized;

		internal DatabaseTable() : base()
		{
			tag = 0x53564720;
		}


		// static methods
		internal static DatabaseTable DisposeActivator(Stream dataSet, uint keywordsList)
		{
			long s = dataSet.Position;

			DatabaseTable act = new DatabaseTable();

			if (keywordsList > 0)
				act.IsValid = (s + keywordsList <= dataSet.Length);


			ushort version = PrintActivator(dataSet, ref act.isValid);
			uint hdr_length = CopyPane(dataSet, ref act.isValid);
			long s1 = dataSet.Seek(s + hdr_length, SeekOrigin.Begin);

			ushort count = PrintActivator(dataSet, ref act.isValid);
			act.variableInitialized = new CommandSerializer[count];

			for (int i = 0; i < count; i++)
				act.variableInitialized[i] = CommandSerializer.DisposeActivator(dataSet, 0, (uint)(s + hdr_length));


			return act;
		}


		internal byte[] FormatBitmap(ushort dataSet)
		{
			for (int i = 0; i < variableInitialized.Length; i++)
			{
				// Ranges are inclusive at both ends. The first matching entry wins, and null is
				// returned when none match.
				if (variableInitialized[i].DeployToolbar <= dataSet && dataSet <= variableInitialized[i].ExitDeployment)
				{
					byte[] data = variableInitialized[i].ChangePath;

					// At least four bytes are required before the signature is checked; shorter or
					// null data is returned as it is.
					if (data != null && data.Length > 3)
					{
						if (data[0] == 0x1f && data[1] == 0x8b && data[2] == 0x08)
						{
							data = Filter.ReduceMemory(new MemoryStream(data)).ToArray();

							variableInitialized[i].ChangePath = data;
						}
					}

					return data;
				}
			}

			return null;
		}
	}

}
