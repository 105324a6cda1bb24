/*
 * Parses the header and table directory of a single font, or of one font inside a collection, from
 * a seekable stream, then lets the base ReadAllTables build the tables. InitFontParser fills
 * tableDictionary with each directory record. ReadAllTables calls back into IsOtfTableAvailable
 * and PrepareOtfTableRead, which use that dictionary to skip missing tables and to seek to each
 * one. Once parsing ends, directory checksums are copied onto the built tables.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace MivaFen.Graphics.Fonts.Otf
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OtfStreamParser : OtfParser
	{
		/// <summary>
		/// Zero-based font index within a collection. It is read only when the stream opens with
		/// the collection tag, so a lone font ignores it.
		/// </summary>
		private int ttcIndex; 
		private Dictionary<int, TableEntry> tableDictionary;

		internal OtfStreamParser(Stream otfStream) : this(otfStream, 0, OtfParser.AllTableTags)
		{
		}

		internal OtfStreamParser(Stream otfStream, int ttcIndex) : this(otfStream, ttcIndex, OtfParser.AllTableTags)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfStreamParser(Stream otfStream, int fontIndex, params int[] tableTags) : base(tableTags)
		{
			this.otfStream = otfStream;
			this.ttcIndex = fontIndex;
			this.tableDictionary = new Dictionary<int, TableEntry>();
		}

		internal override void InitFontParser(PdfTrueTypeFontFeatures pdfFontFeatures)
		{
			bool tableRecordIsValid = true;

			uint tag = OtfTable.ReadUInt32(otfStream, ref tableRecordIsValid);

			if (tag == OtfTableTag.Ttcf)
			{
				uint version = OtfTable.ReadUInt32(otfStream, ref tableRecordIsValid);
				uint numFonts = OtfTable.ReadUInt32(otfStream, ref tableRecordIsValid);

				// numFonts is unsigned, so the comparison is done in long. With numFonts 3,
				// indices 0 to 2 pass and 3 throws.
				if (ttcIndex < 0 || ttcIndex >= numFonts)
				{
					throw new ArgumentOutOfRangeException("ttcIndex", "TrueType collection index is out of range.");
				}

				uint[] offsetTable = new uint[ttcIndex + 1];

				for (int i = 0; i <= ttcIndex; i++)
				{
					offsetTable[i] = OtfTable.ReadUInt32(otfStream, ref tableRecordIsValid);
				}

				long position = otfStream.Seek(offsetTable[ttcIndex], SeekOrigin.Begin);

				tag = OtfTable.ReadUInt32(otfStream, ref tableRecordIsValid);
			}

			// 0x00010000 / 0x10000 is 1, as is the quotient of any value up to 0x0001FFFF. That
			// test and the two tag forms decide which headers are accepted; any other value marks
			// the record invalid so no table is read.
			if (tag / 0x10000 == 1 || tag == OtfTableTag.True || tag == OtfTableTag.Otto)
			{
				ushort numTables = OtfTable.ReadUInt16(otfStream, ref tableRecordIsValid);
				ushort searchRange = OtfTable.ReadUInt16(otfStream, ref tableRecordIsValid);
				ushort entrySelector = OtfTable.ReadUInt16(otfStream, ref tableRecordIsValid);
				ushort rangeShift = OtfTable.ReadUInt16(otfStream, ref tableRecordIsValid);

				int foundRequiredTags = 0;
				bool tableTagsIsNull = true;

				// With a null list the read order comes from the directory: head, maxp and hhea
				// fill the first three slots because later tables take values from them, and each
				// other tag is appended as it is met. tableTagsIsNull is set false here, so GPOS
				// and GSUB are not appended, and unused slots stay 0. With a caller list,
				// foundRequiredTags stays 0 and the loop only fills the dictionary.
				if (tableTags == null)
				{
					tableTags = new int[numTables];
					tableTags[0] = OtfTableTag.Head;
					tableTags[1] = OtfTableTag.Maxp;
					tableTags[2] = OtfTableTag.Hhea;
					foundRequiredTags = 3;
					tableTagsIsNull = false;
				}

				for (int i = 0; i < numTables; i++)
				{
					TableEntry tableEntry = new TableEntry();
					tableEntry.tag = (int)OtfTable.ReadUInt32(otfStream, ref tableRecordIsValid); ;
					tableEntry.checkSum = OtfTable.ReadUInt32(otfStream, ref tableRecordIsValid);
					tableEntry.offset = OtfTable.ReadUInt32(otfStream, ref tableRecordIsValid);
					tableEntry.length = OtfTable.ReadUInt32(otfStream, ref tableRecordIsValid);

					tableDictionary[tableEntry.tag] = tableEntry;

					if (foundRequiredTags > 0 && tableEntry.tag != OtfTableTag.Head && tableEntry.tag != OtfTableTag.Hhea
						&& tableEntry.tag != OtfTableTag.Maxp)
					{
						if (tableTagsIsNull == true || tableEntry.tag != OtfTableTag.Gpos)
						{
							if (tableTagsIsNull == true || tableEntry.tag != OtfTableTag.Gsub)
							{
								tableTags[foundRequiredTags] = tableEntry.tag;
								foundRequiredTags++;
							}
						}
					}
				}
			}
			else
			{
				tableRecordIsValid = false;
			}

			if (tableRecordIsValid == true)
				ReadAllTables(pdfFontFeatures);

			foreach (var item in tableDictionary)
			{
				if (otfFont.Tables.ContainsKey(item.Key))
				{
					otfFont.Tables[item.Key].CheckSum = item.Value.checkSum;
				}
			}
		}

		protected override uint PrepareOtfTableRead(int tableTag)
		{
			// The dictionary indexer throws for a missing tag, which is why ReadAllTables checks
			// IsOtfTableAvailable before calling this.
			TableEntry tableEntry = tableDictionary[tableTag];

			long position = otfStream.Seek(tableEntry.offset, SeekOrigin.Begin);

			return tableEntry.length;
		}

		protected override bool IsOtfTableAvailable(int tableTag)
		{
			return tableDictionary.ContainsKey(tableTag);
		}

		private class TableEntry
		{
			internal int tag;
			internal uint checkSum;
			internal uint offset;
			internal uint length;

			public TableEntry()
			{
			}

			internal String TagName
			{
				get
				{
					return string.Format("{0}{1}{2}{3}", 
						(Char)((tag) >> 24 & 0xFF), (Char)((tag) >> 16 & 0xFF), (Char)((tag) >> 8 & 0xFF), 
							(Char)((tag) & 0xFF));
				}
			} 

			public override String ToString()
			{
				return string.Format(CultureInfo.InvariantCulture, "tag: {0} ({1}), offset: {2}, length: {3}",
					 TagName, tag, offset, length);
			}
		}
	}
}
