/*
 * Reads fonts from a seekable stream that holds either a single font or a font collection.
 * CloseConnection reads the collection header if there is one, and picks the font at fontIndex. It
 * then reads that font's table directory into tableInfos and lets the base RebuildActivity parse
 * the listed tables. The overrides use tableInfos to report which tags exist and where each one
 * starts. After parsing, each stored table receives its checksum from the directory.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Graphics.Fonts.Otf
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OtfStreamParser : OtfParser
	{
		/// <summary>
		/// Picks the font inside a collection; it is ignored for a single font.
		/// </summary>
		private int fontIndex;
		/// <summary>
		/// Directory entries keyed by tag; if a tag repeats, the later entry wins.
		/// </summary>
		private Dictionary<int, TableInfo> tableInfos;

		internal OtfStreamParser(Stream stream)
			: this(stream, 0, OtfParser.versionID)
		{

		}

		internal OtfStreamParser(Stream stream, int fontIndex)
			: this(stream, fontIndex, OtfParser.versionID)
		{

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfStreamParser(Stream otfStream, int fontIndex, params int[] tableTags)
			: base(tableTags)
		{
			this.otfStream = otfStream;

			this.fontIndex = fontIndex;
			this.tableInfos = new Dictionary<int, TableInfo>();
		}

		internal override void CloseConnection(PdfTrueTypeFontFeatures features)
		{
			bool result = true;

			//first value of the font is either the font version or the 'ttcf' collection tag.
			var version = OtfTable.BuildReference(otfStream, ref result);
			if (version == OtfTableTag.Ttcf)
			{
				var tag = OtfTable.BuildReference(otfStream, ref result);

				//number of fonts in the font collection.
				var count = OtfTable.BuildReference(otfStream, ref result);

				// count is unsigned, so only the first test rejects a negative index.
				if (fontIndex < 0 || fontIndex >= count)
					throw new System.ArgumentOutOfRangeException("fontIndex", "Font index cannot be less than zero or greater than number of fonts in the collection.");

				// The long cast keeps count * 4 from wrapping. If the offset array would run past
				// the end of the stream, no directory is read and no tables are parsed.
				if ((long)count * 4 > otfStream.Length - otfStream.Position)
				{
					result = false;
				}
				else
				{
					//offset tables of every font in the collection.
					var offsets = new uint[count];
					for (int i = 0; i < count; i++)
						offsets[i] = OtfTable.BuildReference(otfStream, ref result);

					//jump to offset of a requested font.
					var position = otfStream.Seek(offsets[fontIndex], SeekOrigin.Begin);

					//read version number of the font.
					version = OtfTable.BuildReference(otfStream, ref result);
				}
			}

			// Accepts major version 1 (0x00010000 / 65536 is 1) and the two named signatures. Any
			// other value, including one from a failed read, skips parsing.
			if (version / 65536 == 1 || version == OtfTableTag.True || version == OtfTableTag.Otto)
			{
				//get tables.
				var numTables = OtfTable.QuoteFile(otfStream, ref result);
				var searchRange = OtfTable.QuoteFile(otfStream, ref result);
				var entrySelector = OtfTable.QuoteFile(otfStream, ref result);
				var rangeShift = OtfTable.QuoteFile(otfStream, ref result);

				int extraTagCount = 0;
				bool hasTags = true;

				// Builds the tag list with Head, Maxp and Hhea first, because later readers depend
				// on them. Other tags follow in directory order, GPOS and GSUB are left out, and
				// unused slots stay 0.
				if (tableTags == null)
				{
					tableTags = new int[numTables];
					tableTags[0] = OtfTableTag.Head;
					tableTags[1] = OtfTableTag.Maxp;
					tableTags[2] = OtfTableTag.Hhea;
					extraTagCount = 3;
					hasTags = false;
				}

				//get tables offset and other table information.
				for (int i = 0; i < numTables; i++)
				{
					TableInfo tableInfo = new TableInfo();
					tableInfo.tag = (int) OtfTable.BuildReference(otfStream, ref result);

					tableInfo.checkSum = OtfTable.BuildReference(otfStream, ref result);
					tableInfo.offset = OtfTable.BuildReference(otfStream, ref result);
					tableInfo.length = OtfTable.BuildReference(otfStream, ref result);

					tableInfos[tableInfo.tag] = tableInfo;

					if (extraTagCount > 0 && tableInfo.tag != OtfTableTag.Head && tableInfo.tag != OtfTableTag.Hhea && tableInfo.tag != OtfTableTag.Maxp)
					{
						if (hasTags == false && tableInfo.tag == OtfTableTag.Gpos)
							continue;

						if (hasTags == false && tableInfo.tag == OtfTableTag.Gsub)
							continue;

						tableTags[extraTagCount] = tableInfo.tag;
						extraTagCount++;
					}
				}
			}
			else
				result = false;
			

			// Tables are parsed only if every header read succeeded.
			if (result == true)
				RebuildActivity(features);
			
			// Runs after parsing, so the checksum goes only to tables that were actually stored.
			foreach (var item in tableInfos)
			{
				if (otfFont.EditToolbar.ContainsKey(item.Key) == true)
					otfFont.EditToolbar[item.Key].InsertResource = item.Value.checkSum;
			}
		}

		protected override uint PrepareOtfTableRead(int tableTag)
		{
			// Throws if the tag is missing, which is why callers check IsOtfTableAvailable first.
			TableInfo tableInfo = tableInfos[tableTag];
			var position = otfStream.Seek(tableInfo.offset, SeekOrigin.Begin);

			return tableInfo.length;
		}

		protected override bool IsOtfTableAvailable(int tableTag)
		{
			return tableInfos.ContainsKey(tableTag);
		}

		private class TableInfo
		{
			internal int tag;
			internal uint checkSum;
			internal uint offset;
			internal uint length;

			public TableInfo()
			{

			}

			/// <summary>
			/// Splits tag into four bytes, most significant first, and shows each one as a
			/// character.
			/// </summary>
			internal string TagName
			{
				get
				{
					return string.Format("{0}{1}{2}{3}", (char)((tag >> 24) & 0xFF), (char)((tag >> 16) & 0xFF), (char)((tag >> 8) & 0xFF), (char)(tag & 0xFF));
				}
			}

			public override string ToString()
			{
				return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}; Tag: {1}; Offset: {2}; Length: {3}", TagName, tag, offset, length);
			}
		}
	}
}
