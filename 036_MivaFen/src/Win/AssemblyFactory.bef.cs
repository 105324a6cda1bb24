/*
 * Parses a table whose header holds a 32-bit offset to a list of TemplateProvider records, and
 * returns the data of the record whose id range holds a given id. PrintComponent skips a leading
 * ushort, seeks to the offset from the table start, reads the record count and parses each record
 * with that list position as its base. ResolveActivator scans the records in order. It inflates
 * gzip data on first access and stores the result back in the record.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core.Filters;

namespace MivaFen.Win
{
	internal class AssemblyFactory:OtfTable
	{
		#region fields

		private TemplateProvider[] keywordsPosition;

		#endregion

		#region implementation

		#region constructors

		internal AssemblyFactory()
		{
			tag = 0x53564720;
		}

		#endregion

		#region methods

		internal static AssemblyFactory PrintComponent(Stream activeMessage, uint nextReason)
		{
			var offset = activeMessage.Position;

			var glyf = new AssemblyFactory();

			if(nextReason > 0)
				glyf.IsValid = offset + nextReason <= activeMessage.Length;

			// The value is read and discarded only to move the stream past it.
			OtfTable.SearchNetwork(activeMessage, ref glyf.isValid);
			var offsetsTableOffset = OtfTable.CheckServer(activeMessage, ref glyf.isValid);
			var offsetsTableSeek = activeMessage.Seek(offset + offsetsTableOffset, SeekOrigin.Begin);
			var count = OtfTable.SearchNetwork(activeMessage, ref glyf.isValid);
			glyf.keywordsPosition = new TemplateProvider[count];
			// Every record gets the list's absolute position as its base, not the table start.
			for(int i = 0; i < count; i++)
				glyf.keywordsPosition[i] = TemplateProvider.PrintComponent(activeMessage, 0, (uint)(offset + offsetsTableOffset));

			return glyf;
		}

		internal byte[] ResolveActivator(ushort activeMessage)
		{
			// The scan is linear, and the first record whose inclusive range holds the id wins;
			// null comes back when none does.
			for(var i = 0; i < keywordsPosition.Length; i++)
			{
				if(keywordsPosition[i].CheckOptions <= activeMessage && activeMessage <= keywordsPosition[i].CloseTreeNode)
				{
					var glyphData = keywordsPosition[i].GenerateConfig;

					// Data of three bytes or fewer is returned as it is, without checking the
					// signature.
					if(glyphData != null && glyphData.Length > 3)
					{
						if(glyphData[0] == 0x1F && glyphData[1] == 0x8B && glyphData[2] == 0x08) // if signature is gzip
						{
							glyphData = Filter.ExtractOutline(new MemoryStream(glyphData)).ToArray();
							// Storing the inflated bytes means later calls return them directly,
							// unless they also begin with the same three bytes.
							keywordsPosition[i].GenerateConfig = glyphData;
						}
					}

					return glyphData;
				}
			}
			return null;
		}

		#endregion

		#endregion
	}
}
