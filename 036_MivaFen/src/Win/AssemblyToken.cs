/*
 * Reads a flat uint array from the stream and maps an index, taken relative to a base, to its
 * stored entry.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	class AssemblyToken : AssistantConverter
	{
		 private uint[]values;
		 public AssemblyToken()
		 {
		 }
		 public static AssemblyToken Load(Stream stream, uint length)
		 {
			AssemblyToken table = new AssemblyToken();

			// Each value needs 4 bytes, and a count beyond the bytes left marks the table invalid
			// and reads nothing.
			if(length > (stream.Length - stream.Position) / 4)
			{
				table.isValid = false;
				length = 0;
			}

			table.values = new uint[(int)length];
			
			OtfTable.ExitTemplate(stream, table.values, ref table.isValid);
			
			return table;
		 }

		internal override uint TestDirectory(ushort idx, ushort multiply)
		{
			if(idx < multiply || idx - multiply >= values.Length)
			{
				return 0;
			}

			return values[idx - multiply];
		}
	}
}
