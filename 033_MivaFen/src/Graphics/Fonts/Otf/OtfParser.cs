/*
 * Parses one OpenType or TrueType font into an OtfFont. LoadFont and HideRegistry call the
 * CloseConnection hook, where a subclass reads the table directory and then calls RebuildActivity.
 * RebuildActivity walks tableTags in order. For each tag it asks the subclass whether the table
 * exists and where it starts, passes the stream to the matching table reader and stores the result
 * on the shared otfFont. When the font has no usable cmap, one is built from the post table's
 * glyph names. The base hooks report no tables, so nothing is parsed unless a subclass overrides
 * them.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Uwp;

namespace MivaFen.Graphics.Fonts.Otf
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OtfParser
	{
		/// <summary>
		/// Tags to parse, in the order RebuildActivity visits them. The order matters because some
		/// readers use tables stored by earlier ones.
		/// </summary>
		protected int[] tableTags;
		/// <summary>
		/// Stream that the table readers consume; a subclass sets it and moves it to each table
		/// through PrepareOtfTableRead.
		/// </summary>
		protected Stream otfStream;
		/// <summary>
		/// Created once in the constructor and returned by every HideRegistry call, so repeated
		/// loads fill the same object.
		/// </summary>
		protected OtfFont otfFont;

		/// <summary>
		/// Default tag order for OtfStreamParser. Head comes before Hhea, Os2 and Hmtx; Maxp before
		/// Loca and Post; Hhea before Hmtx, as RebuildActivity needs.
		/// </summary>
		internal static int[] versionID = new[]
			{
				OtfTableTag.Cmap, 
				OtfTableTag.Head, 
				OtfTableTag.Hhea,
				OtfTableTag.Maxp, 
				OtfTableTag.Os2,
				OtfTableTag.Loca,
				OtfTableTag.Post, 
				OtfTableTag.Hmtx,
				OtfTableTag.Name,
				OtfTableTag.Glyf,
				OtfTableTag.Cff,
				OtfTableTag.Cvt,
				OtfTableTag.Fpgm,
				OtfTableTag.Prep,
			};

		protected OtfParser(params int[] tableTags)
		{
			this.tableTags = tableTags;
			otfFont = new OtfFont();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfFont LoadFont()
		{
			// Uses default features and always runs ProcessDirectory after parsing.
			return HideRegistry(new PdfTrueTypeFontFeatures(), false);
		}

		/// <summary>
		/// Runs the parse, then attaches features to the font; skipProcessing true leaves out
		/// ProcessDirectory.
		/// </summary>
		internal OtfFont HideRegistry(PdfTrueTypeFontFeatures features, bool skipProcessing)
		{
			CloseConnection(features);
			
			otfFont.EnableXmlFile = features;

			if (skipProcessing == false)
				otfFont.ProcessDirectory();

			return otfFont;
		}

		/// <summary>
		/// Hook for reading the font header. The base does nothing, so the returned font stays
		/// empty unless a subclass reads the directory and calls RebuildActivity.
		/// </summary>
		internal virtual void CloseConnection(PdfTrueTypeFontFeatures features)
		{
			//does nothing
		}

		/// <summary>
		/// Must move otfStream to the start of the table and return its byte length;
		/// RebuildActivity calls it only after IsOtfTableAvailable returned true.
		/// </summary>
		protected virtual uint PrepareOtfTableRead(int tableTag)
		{
			return 0;
		}

		protected virtual bool IsOtfTableAvailable(int tableTag)
		{
			return false;
		}

		internal void RebuildActivity(PdfTrueTypeFontFeatures features)
		{
			uint length = 0;

			for (int i = 0; i < tableTags.Length; i++)
			{
				if (IsOtfTableAvailable(tableTags[i]))
				{
					length = PrepareOtfTableRead(tableTags[i]);
					// Kept so the raw table bytes can be read again after the typed reader has
					// moved the stream.
					long initialPosition = otfStream.Position;

					OtfTable result = null;
					// Each case picks the reader for one tag. A tag with no case leaves result
					// null and is not stored; some cases also set a typed property on otfFont that
					// later cases read.
					switch (tableTags[i])
					{
						case OtfTableTag.Avar:
							result = SelectionCollection.OrderDirectory(otfStream, length);
							break;

						case OtfTableTag.Cff:
							result = OtfCffTable.OrderDirectory(otfStream, length);
							break;

						// Cvt, Fpgm and Prep use the generic reader, which keeps only the raw
						// bytes.
						case OtfTableTag.Cvt:
							result = OtfTable.OrderDirectory(otfStream, length);
							break;
						case OtfTableTag.Cbdt:
							result = OutlineInvoker.OrderDirectory(otfStream, length);
							break;
						case OtfTableTag.Cblc:
							result = PluginService.OrderDirectory(otfStream, length);
							break;

						case OtfTableTag.Cmap:
							result = OtfCmapTable.OrderDirectory(otfStream, length);
							otfFont.CmapTable = result as OtfCmapTable;
							break;

						case OtfTableTag.Colr:
							result = EditorDictionary.OrderDirectory(otfStream, length);
							break;

						case OtfTableTag.Cpal:
							result = GroupTree.OrderDirectory(otfStream, length);
							break;

						case OtfTableTag.Dsig:
							result = MenuItemLayout.OrderDirectory(otfStream, length);
							break;

						case OtfTableTag.Fpgm:
							result = OtfTable.OrderDirectory(otfStream, length);
							break;

						case OtfTableTag.Glyf:
							result = OtfGlyfTable.OrderDirectory(otfStream, length);
							break;

						case OtfTableTag.Gdef:
							result = ProjectCollection.OrderDirectory(otfStream, length);
							otfFont.DisconnectBookmark = result as ProjectCollection;
							break;

						case OtfTableTag.Gsub:
							result = DeploymentOptions.OrderDirectory(otfStream, length, features);
							otfFont.PublishReference = result as DeploymentOptions;
							break;

						case OtfTableTag.Gpos:
							result = DeploymentTree.OrderDirectory(otfStream, length, features);
							otfFont.CloneProcess = result as DeploymentTree;
							break;

						case OtfTableTag.Head:
							result = OtfHeadTable.OrderDirectory(otfStream, length);
							otfFont.HeadTable = result as OtfHeadTable;
							break;

						case OtfTableTag.Hhea:
							// Uses otfFont.HeadTable, so Head must come earlier in tableTags; the
							// Hmtx, Kern, Loca and Os2 cases depend on it the same way.
							result = OtfHheaTable.OrderDirectory(otfStream, length, otfFont.HeadTable.UnitsPerEm);
							otfFont.HheaTable = result as OtfHheaTable;
							break;
						case OtfTableTag.Hmtx:
							// Needs Hhea parsed earlier in this pass so that GetFontTable can
							// supply it.
							var hhea = otfFont.GetFontTable(OtfTableTag.Hhea) as OtfHheaTable;

							result = OtfHmtxTable.OrderDirectory(otfStream, length, hhea.BatchBuildMenuItem, otfFont.HeadTable.UnitsPerEm);
							otfFont.HmtxTable = result as OtfHmtxTable;
							break;

						case OtfTableTag.Kern:
							result = BitmapResolver.OrderDirectory(otfStream, length, otfFont.HeadTable.UnitsPerEm);
							otfFont.Deploy = result as BitmapResolver;
							break;

						case OtfTableTag.Loca:
							// Needs Maxp parsed earlier in this pass for the glyph count.
							var maxp = otfFont.GetFontTable(OtfTableTag.Maxp) as OtfMaxpTable;

							result = OtfLocaTable.OrderDirectory(otfStream, length, otfFont.HeadTable.SplitTeltanex, maxp.NumGlyphs);
							break;

						case OtfTableTag.Maxp:
							result = OtfMaxpTable.OrderDirectory(otfStream, length);
							otfFont.MaxpTable = result as OtfMaxpTable;
							break;

						case OtfTableTag.Name:
							result = MenuItemInfo.OrderDirectory(otfStream, length);
							break;

						case OtfTableTag.Os2:
							result = OtfOS2Table.OrderDirectory(otfStream, length, otfFont.HeadTable.UnitsPerEm);
							otfFont.Os2Table = result as OtfOS2Table;
							break;

						case OtfTableTag.Post:
							OtfMaxpTable maxpTable = otfFont.GetFontTable(OtfTableTag.Maxp) as OtfMaxpTable;

							result = OtfPostTable.OrderDirectory(otfStream, length, maxpTable.NumGlyphs);
							otfFont.PostTable = result as OtfPostTable;
							break;

						case OtfTableTag.Prep:
							result = OtfTable.OrderDirectory(otfStream, length);
							break;

						case OtfTableTag.Svg:
							result = ActionList.OrderDirectory(otfStream, length);
							break;
					}

					if (result != null)
					{
						// Rewinds and copies the raw table bytes, capped at what is left in the
						// stream. For example, length 100 in a 1000-byte stream at initialPosition
						// 950 copies 50 bytes.
						otfStream.Position = initialPosition;
						byte[] tableData = new byte[Math.Min(length, Math.Max(0, otfStream.Length - initialPosition))];
						var totalRead = otfStream.Read(tableData, 0, tableData.Length);

						result.TableData = tableData;
						
						// Stored under its tag in EditToolbar, where OtfStreamParser later finds
						// it to attach the checksum.
						otfFont.EditToolbar[tableTags[i]] = result;
					}
				}
			}

			// Taken when the cmap was absent, did not give a cmap table, or gave no encoding
			// records.
			if (otfFont.CmapTable == null || otfFont.CmapTable.EncodingRecords == null || otfFont.CmapTable.EncodingRecords.Length == 0)
			{
				//No encoding records were found in the font, so the glyph names of the POST table are used to build one.
				if (otfFont.PostTable != null)
				{
					var encodingRecord = new OtfEncodingRecordTable();
					
					var post = otfFont.PostTable;
					for (int i = 0; i < post.GlyphNames.Length; i++)
					{
						if (post.GlyphNames[i] != null)
						{
							// A lookup result of 0 is skipped; the map goes from code point to
							// glyph index.
							var unicode = PdfAdobeGlyphList.LookupGlyphCode(post.GlyphNames[i]);
							if (unicode != 0)
								encodingRecord.EncodingMap[unicode] = i;
						}
					}

					// The built cmap is installed only when at least one name resolved, so
					// CmapTable can stay null.
					if (encodingRecord.EncodingMap.Count > 0)
					{
						otfFont.CmapTable = new OtfCmapTable();
						otfFont.CmapTable.EncodingRecords = new OtfEncodingRecordTable[1];
						otfFont.CmapTable.EncodingRecords[0] = encodingRecord;
					}
				}
			}
		}

		internal static Stream RegisterView(string fileName, int fontIndex)
		{
			return null;
		}
	}
}
