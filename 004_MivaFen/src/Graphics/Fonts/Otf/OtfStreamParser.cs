/*
 * Reads an OpenType or TrueType font from a seekable stream. OrderMenuItem reads the header,
 * following a collection header to the selected font when one is present, and records each table
 * directory entry in tableOutlineInfos. It then lets the base ExtractDisk parse the requested
 * tables, using the directory for availability, offsets and clamped lengths. Afterwards each
 * stored table receives its checksum from the directory.
 */
namespace MivaFen.Graphics.Fonts.Otf
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Globalization;
	using System.IO;
	using MivaFen.Xamarin.Android;

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OtfStreamParser : OtfParser
	{
		/// <summary>
		/// Zero-based index of the font within a collection; it is ignored for a single font.
		/// </summary>
		int fontIndex;
		/// <summary>
		/// Directory entries keyed by tag; if a tag repeats, the last entry read is kept.
		/// </summary>
		Dictionary<int, OtfStreamParser.OutlineInfo> tableOutlineInfos;

		/// <summary>
		/// Defaults to the first font and the shared default tag list.
		/// </summary>
		internal OtfStreamParser(Stream versionCache)
			: this(versionCache, 0, OtfParser.versionCache)
		{
		}

		internal OtfStreamParser(Stream versionCache, int rootContainer)
			: this(versionCache, rootContainer, OtfParser.versionCache)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfStreamParser(Stream otfStream, int fontIndex, params int[] tableTags)
			: base(tableTags)
		{
			this.otfStream = otfStream;

			this.fontIndex = fontIndex;
			this.tableOutlineInfos = new Dictionary<int, OtfStreamParser.OutlineInfo>();
		}

		internal override void OrderMenuItem(PdfTrueTypeFontFeatures versionCache)
		{
			// Stays true only while every header read returns all its bytes. Any short read or an
			// unknown signature stops table parsing.
			bool thankRate = true;
			uint xmlns = OtfTable.QuoteGroup(otfStream, ref thankRate);
			uint version_flag;

			// 'ttcf'
			if (xmlns == 0x74746366)
			{
				uint APK_FILE_TYPE = OtfTable.QuoteGroup(otfStream, ref thankRate);
				uint customView = OtfTable.QuoteGroup(otfStream, ref thankRate);

				// customView is the number of fonts in the collection; with 3 fonts, the valid
				// indexes are 0 to 2.
				if (fontIndex < 0 || fontIndex >= customView)
				{
					throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(130428), FunctionResolver.OpenNode(130447));
				}

				// Only the offsets up to the chosen font are read. For example, fontIndex 2 reads
				// three offsets, seeks to the third, and reads that font's own signature there.
				uint[] offsetTable = new uint[fontIndex + 1];
				for (int i = 0; i <= fontIndex; i++)
				{
					offsetTable[i] = OtfTable.QuoteGroup(otfStream, ref thankRate);
				}

				long event_format = otfStream.Seek(offsetTable[fontIndex], SeekOrigin.Begin);

				xmlns = OtfTable.QuoteGroup(otfStream, ref thankRate);
			}

			// Upper 16 bits of the signature, so 0x00010000 gives 1.
			version_flag = xmlns >> 16;

			// version 1.0, 'true' or 'OTTO'
			if (version_flag == 1 || xmlns == 0x74727565 || xmlns == 0x4F54544F)
			{
				// Number of tables. The next three 16-bit header fields are read only to advance
				// the stream to the directory.
				ushort PRODUCT_FLAVOR = OtfTable.ToggleEmulator(otfStream, ref thankRate);
				ushort cert_color = OtfTable.ToggleEmulator(otfStream, ref thankRate);
				ushort cert_chain = OtfTable.ToggleEmulator(otfStream, ref thankRate);
				ushort delete_address = OtfTable.ToggleEmulator(otfStream, ref thankRate);

				int tableTagsRead = 0;
				bool event_attributes = true;

				// With no tag list given, head, maxp and hhea are put first so that later readers
				// find them. The other directory tags are then appended in directory order,
				// skipping GPOS and GSUB.
				if (tableTags == null)
				{
					tableTags = new int[PRODUCT_FLAVOR];

					tableTags[0] = 0x68656164; // head
					tableTags[1] = 0x6D617870; // maxp
					tableTags[2] = 0x68686561; // hhea

					tableTagsRead = 3;
					event_attributes = false;
				}

				for (int i = 0; i < PRODUCT_FLAVOR; i++)
				{
					OtfStreamParser.OutlineInfo tableInfo = new OutlineInfo();

					tableInfo.tag = (int)OtfTable.QuoteGroup(otfStream, ref thankRate);
					tableInfo.checkSum = OtfTable.QuoteGroup(otfStream, ref thankRate);
					tableInfo.offset = OtfTable.QuoteGroup(otfStream, ref thankRate);
					tableInfo.length = OtfTable.QuoteGroup(otfStream, ref thankRate);

					this.tableOutlineInfos[tableInfo.tag] = tableInfo;

					if (tableTagsRead > 0)
					{
						// Tags already placed at the front are not added a second time.
						if (tableInfo.tag != 0x68656164 && tableInfo.tag != 0x68686561 && tableInfo.tag != 0x6D617870)
						{
							if (event_attributes || tableInfo.tag != 0x47504F53) // GPOS
							{
								if (event_attributes || tableInfo.tag != 0x47535542) // GSUB
								{
									tableTags[tableTagsRead] = tableInfo.tag;
									tableTagsRead++;
								}
							}
						}
					}
				}
			}
			else
			{
				thankRate = false;
			}

			if (thankRate)
			{
				this.ExtractDisk(versionCache);
			}

			// Runs even when parsing was skipped, and only touches tables that were stored.
			foreach (KeyValuePair<int, OtfStreamParser.OutlineInfo> tableInfoPair in tableOutlineInfos)
			{
				if (otfFont.FreeConfig.ContainsKey(tableInfoPair.Key))
				{
					otfFont.FreeConfig[tableInfoPair.Key].LoadDatabase = tableInfoPair.Value.checkSum;
				}
			}
		}

		protected override bool IsOtfTableAvailable(int tableTag)
		{
			return tableOutlineInfos.ContainsKey(tableTag);
		}

		protected override uint PrepareOtfTableRead(int tableTag)
		{
			// Throws if the tag is absent, so callers check IsOtfTableAvailable first, as
			// ExtractDisk does.
			OtfStreamParser.OutlineInfo tableInfo = tableOutlineInfos[tableTag];
			long kerns = otfStream.Seek(tableInfo.offset, SeekOrigin.Begin);

			// The length is clamped to what the stream holds: a 1000-byte entry with 600 bytes
			// left gives 600, and an offset past the end gives 0.
			long available = otfStream.Length - kerns;
			if (available < tableInfo.length)
			{
				return available > 0 ? (uint)available : 0;
			}

			return tableInfo.length;
		}

		/// <summary>
		/// One table directory entry: the tag, the checksum, and the table's byte offset from the
		/// start of the stream and its length.
		/// </summary>
		class OutlineInfo
		{
			internal int tag;
			internal uint checkSum;
			internal uint offset;
			internal uint length;

			public OutlineInfo()
			{
			}

			internal string QuoteSolution
			{
				get
				{
					// Splits the tag into its four characters, high byte first.
					return string.Format(FunctionResolver.OpenNode(655991), (char)(tag >> 24 & 0xff), (char)(tag >> 16 & 0xff), (char)(tag >> 8 & 0xff), (char)(tag & 0xff));
				}
			}

			public override string ToString()
			{
				return string.Format(CultureInfo.InvariantCulture, FunctionResolver.OpenNode(656016), this.QuoteSolution, tag, offset, length);
			}
		}
	}
}
