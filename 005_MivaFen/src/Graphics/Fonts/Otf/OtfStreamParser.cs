/*
 * Reads a TrueType or OpenType table directory from a stream, including a font chosen by index
 * inside a collection, and supplies the lookups the base parser needs. ResolveServer fills
 * tableRecords, mapping each tag to its offset and length. It then lets DeleteAddin parse the
 * tables, with PrepareOtfTableRead seeking to each one. Finally it copies every directory checksum
 * onto the parsed table with the same tag.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using MivaFen.Graphics.Fonts;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics.Fonts.Otf
{
	/// <summary>
	/// Represents an Otf file parser.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class OtfStreamParser : OtfParser
	{
		/// <summary>
		/// One directory entry; offset is used as an absolute stream position, not relative to the
		/// chosen font's header.
		/// </summary>
		private class TableRecord
		{
			internal int tag;
			internal uint checkSum;
			internal uint offset;
			internal uint length;

			internal string TagName
			{
				get
				{
					// Unpacks the tag's four bytes, high byte first, into characters, so Head
					// yields 'h', 'e', 'a', 'd'.
					return string.Format(SelectionResolver.NavigateProcess(656012), (char)((tag >> 24) & 255), (char)((tag >> 16) & 255), (char)((tag >> 8) & 255), (char)(tag & 255));
				}
			}

			public override string ToString()
			{
				return string.Format(CultureInfo.InvariantCulture, SelectionResolver.NavigateProcess(656037), new object[]
				{
					TagName,
					tag,
					offset,
					length
				});
			}
		}
		private int fontIndex;
		private Dictionary<int, OtfStreamParser.TableRecord> tableRecords;
		internal OtfStreamParser(Stream otfStream) : this(otfStream, 0, OtfParser.nodeInitialized)
		{
		}
		internal OtfStreamParser(Stream otfStream, int fontIndex) : this(otfStream, fontIndex, OtfParser.nodeInitialized)
		{
		}
		/// <summary>
		/// Initializes a new instance of OtfStreamParser class.
		/// </summary>
		/// <param name="otfStream">The stream.</param>
		/// <param name="tableTags">The table tags.</param>
		/// <param name="fontIndex">Index of font in file. If file is alone font, fontIndex must be 0.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public OtfStreamParser(Stream otfStream, int fontIndex, params int[] tableTags) : base(tableTags)
		{
			this.otfStream = otfStream;
			this.fontIndex = fontIndex;
			this.tableRecords = new Dictionary<int, OtfStreamParser.TableRecord>();
		}

		internal override void ResolveServer(PdfTrueTypeFontFeatures features)
		{
			bool valid = true;
			uint otfVersion = OtfTable.JoinLine(base.otfStream, ref valid);
			// A collection: skip the next field, check fontIndex against the font count, read
			// offsets up to the wanted font, then seek to its own header.
			if (otfVersion == OtfTableTag.Ttcf)
			{
				/*uint tag = */
				OtfTable.JoinLine(base.otfStream, ref valid);
				uint numFonts = OtfTable.JoinLine(base.otfStream, ref valid);
				if (this.fontIndex < 0 || this.fontIndex >= numFonts)
				{
					throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(130428), SelectionResolver.NavigateProcess(130447));
				}
				// Only fontIndex + 1 offsets are read; for example, fontIndex 2 reads three.
				uint[] fontOffsets = new uint[this.fontIndex + 1];
				for (int i = 0; i < fontOffsets.Length; i++)
				{
					fontOffsets[i] = OtfTable.JoinLine(base.otfStream, ref valid);
				}
				base.otfStream.Seek(fontOffsets[this.fontIndex], SeekOrigin.Begin);
				otfVersion = OtfTable.JoinLine(base.otfStream, ref valid);
			}
			// Accepts any version whose high 16 bits equal 1 (e.g. 0x00010000 / 65536 = 1), or
			// 'true', or 'OTTO'. Anything else marks the read invalid, so no tables are parsed.
			if (otfVersion / 65536u == 1u || otfVersion == OtfTableTag.True || otfVersion == OtfTableTag.Otto)
			{
				ushort numTables = OtfTable.ProcessEditor(base.otfStream, ref valid);
				/*ushort searchRange = */
				OtfTable.ProcessEditor(base.otfStream, ref valid);
				/*ushort entrySelector = */
				OtfTable.ProcessEditor(base.otfStream, ref valid);
				/*ushort rangeShift = */
				OtfTable.ProcessEditor(base.otfStream, ref valid);
				int tableTagsCount = 0;
				// With no tag list given, one is built from the directory. Head, Maxp and Hhea
				// come first so dependent tables can use them. The other tags follow in directory
				// order, except Gpos and Gsub. Unused trailing slots keep tag 0.
				if (base.tableTags == null)
				{
					base.tableTags = new int[(int)numTables];
					base.tableTags[0] = OtfTableTag.Head;
					base.tableTags[1] = OtfTableTag.Maxp;
					base.tableTags[2] = OtfTableTag.Hhea;
					tableTagsCount = 3;
				}
				for (int i = 0; i < numTables; i++)
				{
					OtfStreamParser.TableRecord record = new OtfStreamParser.TableRecord();
					record.tag = (int)OtfTable.JoinLine(base.otfStream, ref valid);
					record.checkSum = OtfTable.JoinLine(base.otfStream, ref valid);
					record.offset = OtfTable.JoinLine(base.otfStream, ref valid);
					record.length = OtfTable.JoinLine(base.otfStream, ref valid);
					// A repeated tag overwrites the earlier record.
					this.tableRecords[record.tag] = record;
					if (tableTagsCount > 0)
					{
						if (record.tag != OtfTableTag.Head && record.tag != OtfTableTag.Hhea && record.tag != OtfTableTag.Maxp && record.tag != OtfTableTag.Gpos && record.tag != OtfTableTag.Gsub)
						{
							base.tableTags[tableTagsCount] = record.tag;
							tableTagsCount++;
						}
					}
				}
			}
			else
			{
				valid = false;
			}
			// Tables are parsed only if every header read returned its full byte count.
			if (valid)
			{
				this.DeleteAddin(features);
			}

			// Runs after parsing so the tables exist; entries whose tags were not parsed are
			// ignored.
			foreach (KeyValuePair<int, OtfStreamParser.TableRecord> current in this.tableRecords)
			{
				if (this.otfFont.DisposeServer.ContainsKey(current.Key))
				{
					this.otfFont.DisposeServer[current.Key].ResolveImage = current.Value.checkSum;
				}
			}
		}

		protected override uint PrepareOtfTableRead(int tableTag)
		{
			// The indexer throws for an absent tag, which is why DeleteAddin checks
			// IsOtfTableAvailable first.
			OtfStreamParser.TableRecord record = this.tableRecords[tableTag];
			this.otfStream.Seek(record.offset, SeekOrigin.Begin);
			return record.length;
		}

		protected override bool IsOtfTableAvailable(int tableTag)
		{
			return this.tableRecords.ContainsKey(tableTag);
		}
	}
}
