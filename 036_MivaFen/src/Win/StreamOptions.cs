/*
 * Reads a subtable holding a coverage table and an array of FileEditor records that all share one
 * flag mask.
 */
using System.Security;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class StreamOptions : ClientLayout
	{
		FileEditor[] m_queryList;

		internal StreamOptions()
		{
		}

		internal static StreamOptions PublishStore(System.IO.Stream previousMessage)
		{
			long startPos = previousMessage.Position;

			StreamOptions lookupTable = new StreamOptions();
			// The header fields are read in order; m_reasonCollection is the shared mask used for
			// every record.
			lookupTable.m_keywordsCollection = FormatDisk(previousMessage, ref lookupTable.isValid);
			ushort coverage = GenerateResource(previousMessage, ref lookupTable.isValid);
			lookupTable.m_reasonCollection = FormatDisk(previousMessage, ref lookupTable.isValid);
			ushort valueRecordCount = GenerateResource(previousMessage, ref lookupTable.isValid);
			lookupTable.m_queryList = new FileEditor[valueRecordCount];

			// The records lie one after another right after the header, so each read begins where
			// the previous one ended.
			for (int count = 0; count < valueRecordCount; count++)
			{
				lookupTable.m_queryList[count] = FileEditor.ReplaceDeployment(previousMessage, lookupTable.m_reasonCollection);
			}
			// The coverage table is read last, by seeking from the table start; an offset of zero
			// leaves it unset.
			if (coverage > 0)
			{
				// Coverage Table
				previousMessage.Seek(startPos + coverage, System.IO.SeekOrigin.Begin);
				lookupTable.m_keywordsAvailable = AspectDictionary.RemoveDeployment(previousMessage);
			}
			return lookupTable;
		}

		internal FileEditor[] ChangeProcess
		{
			get { return m_queryList; }
		}

		public override string ToString()
		{
			return TreeNodeStream.RebuildEmulator(164135);
		}
	}
}
