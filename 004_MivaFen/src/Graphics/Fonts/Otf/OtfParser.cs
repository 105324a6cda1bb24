/*
 * Drives the loading of one font. QuoteSolution calls the virtual OrderMenuItem, which a derived
 * parser overrides to read the font header and then call ExtractDisk. After that, QuoteSolution
 * stores the feature settings on the font and, unless told to skip it, calls FindForm. ExtractDisk
 * walks tableTags in order and asks the derived class, through IsOtfTableAvailable and
 * PrepareOtfTableRead, whether each table exists and how many bytes it has. It then dispatches to
 * the matching per-table reader and records the result, with its raw bytes, in the font's
 * FreeConfig by tag. The base never sets otfStream, so a derived class must set it before loading.
 */
namespace MivaFen.Graphics.Fonts.Otf
{
	using System.ComponentModel;
	using System.IO;
	using MivaFen.Core.Encodings;
	using MivaFen.Xamarin.Android;

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OtfParser
	{
		/// <summary>
		/// Tags to read, in order. ExtractDisk parses them in this sequence, so a table that reads
		/// another table's values must come after it: hhea, hmtx, kern and OS/2 read head; loca and
		/// post read maxp; hmtx reads hhea.
		/// </summary>
		protected int[] tableTags;
		protected Stream otfStream;
		/// <summary>
		/// The font being filled. It is created once per parser, so every load through this
		/// instance returns and mutates the same object.
		/// </summary>
		protected OtfFont otfFont;

		protected OtfParser(params int[] tableTags)
		{
			this.tableTags = tableTags;
			otfFont = new OtfFont();
		}

		// cmap, head, hhea, maxp, OS/2, loca, post, hmtx, name, glyf, CFF, cvt, fpgm, prep
		internal static int[] versionCache = new int[] { 0x636D6170, 0x68656164, 0x68686561, 0x6D617870, 0x4F532F32, 0x6C6F6361, 0x706F7374,
				0x686D7478, 0x6E616D65, 0x676C7966, 0x43464620, 0x63767420, 0x6670676D, 0x70726570 };

		/// <summary>
		/// Hook for reading the font header before the tables. The base does nothing, so a plain
		/// OtfParser loads no tables unless a subclass overrides this and calls ExtractDisk.
		/// </summary>
		internal virtual void OrderMenuItem(PdfTrueTypeFontFeatures versionCache)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfFont LoadFont()
		{
			// Uses default feature settings and runs FindForm after loading.
			return this.QuoteSolution(new PdfTrueTypeFontFeatures(), false);
		}

		/// <summary>
		/// A true rootContainer skips the FindForm step. The feature settings are assigned to the
		/// font only after OrderMenuItem runs, so table readers see them through the argument, not
		/// through the font.
		/// </summary>
		internal OtfFont QuoteSolution(PdfTrueTypeFontFeatures versionCache, bool rootContainer)
		{
			this.OrderMenuItem(versionCache);
			otfFont.NavigateDrive = versionCache;
			if (!rootContainer)
			{
				otfFont.FindForm();
			}

			return otfFont;
		}

		/// <summary>
		/// The base versions report no tables and a zero length; the stream parser overrides both
		/// from the table directory.
		/// </summary>
		protected virtual bool IsOtfTableAvailable(int tableTag)
		{
			return false;
		}

		/// <summary>
		/// Expected to position otfStream at the table start and return the number of bytes to
		/// read.
		/// </summary>
		protected virtual uint PrepareOtfTableRead(int tableTag)
		{
			return 0;
		}

		internal void ExtractDisk(PdfTrueTypeFontFeatures versionCache)
		{
			uint disk;
			for (int i = 0; i < tableTags.Length; i++)
			{
				if (IsOtfTableAvailable(tableTags[i]))
				{
					disk = PrepareOtfTableRead(tableTags[i]);
					// The table's start is remembered so the raw bytes can be re-read after the
					// type-specific reader has advanced the stream.
					long success_value = otfStream.Position;
					// Tags without a case leave o null and are skipped entirely, so they are not
					// stored in FreeConfig.
					OtfTable o = null;
					switch (tableTags[i])
					{
						case 0x61766172: // avar
							o = NetworkLoader.UnregisterAssembly(otfStream, disk);
							break;

						case 0x636D6170: // cmap
							o = OtfCmapTable.UnregisterAssembly(otfStream, disk);
							otfFont.CmapTable = o as OtfCmapTable;
							break;

						case 0x68656164: // head
							o = OtfHeadTable.UnregisterAssembly(otfStream, disk);
							otfFont.HeadTable = o as OtfHeadTable;
							break;

						case 0x43464620: // CFF
							o = OtfCffTable.UnregisterAssembly(otfStream, disk);
							break;

						case 0x63767420: // cvt
						case 0x6670676D: // fpgm
						case 0x70726570: // prep
							o = OtfTable.UnregisterAssembly(otfStream, disk);
							break;

						case 0x43424454: // CBDT
							o = AddinCollection.UnregisterAssembly(otfStream, disk);
							break;

						case 0x43424C43: // CBLC
							o = StreamToken.UnregisterAssembly(otfStream, disk);
							break;

						case 0x434F4C52: // COLR
							o = DriveEventArgs.UnregisterAssembly(otfStream, disk);
							break;

						case 0x4350414C: // CPAL
							o = FunctionFactory.UnregisterAssembly(otfStream, disk);
							break;

						case 0x44534947: // DSIG
							o = DomainDesigner.UnregisterAssembly(otfStream, disk);
							break;

						case 0x676C7966: // glyf
							o = OtfGlyfTable.UnregisterAssembly(otfStream, disk);
							break;

						case 0x47444546: // GDEF
							o = AssistantInvoker.UnregisterAssembly(otfStream, disk);
							otfFont.AllocateDevice = o as AssistantInvoker;
							break;

						case 0x47535542: // GSUB
							o = PartitionType.UnregisterAssembly(otfStream, disk, versionCache);
							otfFont.DisableOptions = o as PartitionType;
							break;

						case 0x47504F53: // GPOS
							o = DatabaseInvoker.UnregisterAssembly(otfStream, disk, versionCache);
							otfFont.SplitXmlFile = o as DatabaseInvoker;
							break;

						case 0x68686561: // hhea
							// Needs HeadTable already set, which a head entry earlier in tableTags
							// provides.
							o = OtfHheaTable.UnregisterAssembly(otfStream, disk, otfFont.HeadTable.UnitsPerEm);
							otfFont.HheaTable = o as OtfHheaTable;
							break;

						case 0x686D7478: // hmtx
							// Fetches hhea back from the tables stored so far through
							// GetFontTable, so hhea must have been stored earlier in this loop.
							OtfHheaTable hhea = otfFont.GetFontTable(0x68686561) as OtfHheaTable;
							o = OtfHmtxTable.UnregisterAssembly(otfStream, disk, hhea.TestComponent, otfFont.HeadTable.UnitsPerEm);
							otfFont.HmtxTable = o as OtfHmtxTable;
							break;

						case 0x6B65726E: // kern
							o = XmlFileEventArgs.UnregisterAssembly(otfStream, disk, otfFont.HeadTable.UnitsPerEm);
							otfFont.TestOptions = o as XmlFileEventArgs;
							break;

						case 0x6C6F6361: // loca
							OtfHeadTable head = this.otfFont.HeadTable;
							// maxp is fetched from the tables stored so far; in the default tag
							// order maxp comes before both loca and post.
							OtfMaxpTable maxpposttable = otfFont.GetFontTable(0x6D617870) as OtfMaxpTable;
							o = OtfLocaTable.UnregisterAssembly(otfStream, disk, head.QuoteEditor, maxpposttable.NumGlyphs);
							break;

						case 0x6D617870: // maxp
							o = OtfMaxpTable.UnregisterAssembly(otfStream, disk);
							otfFont.MaxpTable = o as OtfMaxpTable;
							break;

						case 0x6E616D65: // name
							o = StoreToken.UnregisterAssembly(otfStream, disk);
							break;

						case 0x4F532F32: // OS/2
							o = OtfOS2Table.UnregisterAssembly(otfStream, disk, otfFont.HeadTable.UnitsPerEm);
							otfFont.Os2Table = o as OtfOS2Table;
							break;

						case 0x706F7374: // post
							OtfMaxpTable maxp = otfFont.GetFontTable(0x6D617870) as OtfMaxpTable;
							o = OtfPostTable.UnregisterAssembly(otfStream, disk, maxp.NumGlyphs);
							otfFont.PostTable = o as OtfPostTable;
							break;

						case 0x53564720: // SVG
							o = MenuItemQueue.UnregisterAssembly(otfStream, disk);
							break;
					}

					if (o != null)
					{
						// Rewinds and copies exactly disk bytes, the clamped length from
						// PrepareOtfTableRead, as the table's raw data.
						otfStream.Position = success_value;
						byte[] object_size = new byte[disk];
						int result_count = otfStream.Read(object_size, 0, object_size.Length);

						o.TableData = object_size;

						// A tag that appears twice in tableTags is parsed again and replaces the
						// earlier entry.
						otfFont.FreeConfig[tableTags[i]] = o;
					}
				}
			}

			// When there is no usable cmap, one encoding is built from the post glyph names. Each
			// name is looked up in the Adobe glyph list and its code is mapped to the glyph index;
			// for example, the glyph at index 36 whose name resolves to code 65 yields
			// EncodingMap[65] = 36.
			if (otfFont.CmapTable == null || (otfFont.CmapTable.EncodingRecords == null || otfFont.CmapTable.EncodingRecords.Length == 0))
			{
				if (otfFont.PostTable != null)
				{
					OtfEncodingRecordTable encodingTable = new OtfEncodingRecordTable();

					OtfPostTable post = (OtfPostTable)otfFont.PostTable;
					for (int i = 0; i < post.GlyphNames.Length; i++)
					{
						if (post.GlyphNames[i] != null)
						{
							int status = PdfAdobeGlyphList.LookupGlyphCode(post.GlyphNames[i]);
							// A lookup result of 0 counts as not found, so such names add nothing.
							if (status != 0)
							{
								encodingTable.EncodingMap[status] = i;
							}
						}
					}

					// The built cmap is installed only if at least one name resolved; otherwise
					// the font keeps its missing or empty cmap.
					if (encodingTable.EncodingMap.Count > 0)
					{
						otfFont.CmapTable = new OtfCmapTable();
						otfFont.CmapTable.EncodingRecords = new OtfEncodingRecordTable[] { encodingTable };
					}
				}
			}
		}

		internal static Stream EnableMenu(string versionCache, int rootContainer)
		{
			return null;
		}
	}
}
