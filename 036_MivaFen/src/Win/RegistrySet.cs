namespace MivaFen.Win
{
	using Graphics.Fonts.Otf;
	using System.IO;

	internal class RegistrySet : OtfTable
	{
		private AddinConverter[] optionsList;

		internal RegistrySet()
		{
			tag = 0x53564720;
		}

		/// <summary>
		/// Reads the version and records offset, then jumps to originalPosition plus that offset
		/// for the record count.
		/// </summary>
		internal static RegistrySet OrderImage(Stream previousFont, uint containerToken)
		{
			long originalPosition = previousFont.Position;

			// Create container.
			RegistrySet container = new RegistrySet();

			// Check whether stream size is correct before reading.
			if (containerToken > 0)
			{
				container.IsValid = originalPosition + containerToken <= previousFont.Length;
			}

			// Table data.
			ushort versionPosition = ToggleCommand(previousFont, ref container.isValid);

			// Table data.
			uint idl = ProcessMenuItem(previousFont, ref container.isValid);

			// Seek to the start of the records.
			previousFont.Seek(originalPosition + idl, SeekOrigin.Begin);

			// Table data.
			ushort keywordsPosition = ToggleCommand(previousFont, ref container.isValid);

			// Fill the array of records.
			container.optionsList = new AddinConverter[keywordsPosition];
			// Records are read back to back with no per-record seek, so each read must leave the
			// stream at the next record.
			for (int lid = 0; lid < keywordsPosition; lid++)
			{
				container.optionsList[lid] = AddinConverter.OrderImage(previousFont, 0u, (uint)(originalPosition + (long)idl));
			}

			return container;
		}

		/// <summary>
		/// Returns the data of the first record whose inclusive range holds the glyph id, or null
		/// when none matches.
		/// </summary>
		internal byte[] CheckComponent(ushort previousFont)
		{
			for (int timeShort = 0; timeShort < optionsList.Length; timeShort++)
			{
				if (optionsList[timeShort].RebuildSymbol <= previousFont && previousFont <= optionsList[timeShort].AttachReference)
				{
					byte[] idUser = optionsList[timeShort].CheckNode;

					// Check whether data is GZip compressed.
					if (idUser != null && idUser.Length > 3 && idUser[0] == 0x1F && idUser[1] == 0x8B && idUser[2] == 0x8)
					{
						idUser = Core.Filters.Filter.CopyTextFile(new MemoryStream(idUser)).ToArray();

						// Cache decompressed data.
						optionsList[timeShort].CheckNode = idUser;
					}

					return idUser;
				}
			}

			return null;
		}
	}
}
