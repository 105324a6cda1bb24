/*
 * Reads a font's tables into one OtfFont. LoadFont calls EditAspect, which runs the overridable
 * ResolveServer, attaches the feature settings to the font and, unless told to skip it, calls
 * ReplaceContext. A subclass's ResolveServer reads the table directory and then calls DeleteAddin.
 * DeleteAddin walks tableTags in order and uses the subclass hooks to test whether each table
 * exists and where it starts. It hands the stream to a per-tag reader and stores the parsed table,
 * with its raw bytes, in the font's DisposeServer map keyed by tag.
 */
using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics.Fonts.Otf
{
	/// <summary>
	/// Represents an Otf file parser.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class OtfParser
	{
		/// <summary>
		/// Visiting order matters: Head must come before Hhea, Hmtx, Kern, Os2 and Loca; Maxp
		/// before Loca and Post; Hhea before Hmtx.
		/// </summary>
		protected int[] tableTags;
		protected Stream otfStream;
		protected OtfFont otfFont;

		protected OtfParser(params int[] tableTags)
		{
			this.tableTags = tableTags;
			otfFont = new OtfFont();
		}

		/// <summary>
		/// Default read list. It keeps that order and leaves out Gdef, Gsub, Gpos, Kern and the
		/// colour, bitmap and SVG tables.
		/// </summary>
		internal static int[] nodeInitialized = new int[]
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
			OtfTableTag.Prep
		};

		/// <summary>
		/// The base does nothing, so a plain OtfParser returns the font without any tables loaded.
		/// </summary>
		internal virtual void ResolveServer(PdfTrueTypeFontFeatures features)
		{
		}

		/// <summary>
		/// Load OTF font.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public OtfFont LoadFont()
		{
			return EditAspect(new PdfTrueTypeFontFeatures(), false);
		}

		internal OtfFont EditAspect(PdfTrueTypeFontFeatures features, bool skipPreparation)
		{
			// Tables are read before the features are attached and before ReplaceContext runs, so
			// that step sees the loaded tables.
			ResolveServer(features);

			otfFont.CopyPartition = features;

			if (!skipPreparation)
			{
				otfFont.ReplaceContext();
			}

			return otfFont;
		}

		/// <summary>
		/// Must leave otfStream at the table start and return its byte length; it is only called
		/// after IsOtfTableAvailable returned true.
		/// </summary>
		protected virtual uint PrepareOtfTableRead(int tableTag)
		{
			return 0;
		}

		protected virtual bool IsOtfTableAvailable(int tableTag)
		{
			return false;
		}

		/// <summary>
		/// Tags the directory lacks, or that no case below handles, are skipped and leave nothing
		/// in the font.
		/// </summary>
		internal void DeleteAddin(PdfTrueTypeFontFeatures features)
		{
			uint otfTableLength;

			for (int i = 0; i < tableTags.Length; i++)
			{
				if (this.IsOtfTableAvailable(tableTags[i]))
				{
					otfTableLength = this.PrepareOtfTableRead(tableTags[i]);

					// Kept so the raw bytes can be re-read from the table start after the specific
					// reader has moved the stream.
					long startOtfTableIndex = otfStream.Position;

					OtfTable otfTable = null;

					switch (tableTags[i])
					{
						case OtfTableTag.Avar:
							otfTable = DomainService.CopyTreeNode(otfStream, otfTableLength);
							break;

						case OtfTableTag.Cff:

							otfTable = OtfCffTable.CopyTreeNode(otfStream, otfTableLength);
							break;

						case OtfTableTag.Cvt:
							otfTable = OtfTable.CopyTreeNode(otfStream, otfTableLength);
							break;
						case OtfTableTag.Cbdt:
							otfTable = SymbolManager.CopyTreeNode(otfStream, otfTableLength);
							break;
						case OtfTableTag.Cblc:
							otfTable = TemplateQueue.CopyTreeNode(otfStream, otfTableLength);
							break;

						case OtfTableTag.Cmap:
							otfTable = OtfCmapTable.CopyTreeNode(otfStream, otfTableLength);
							otfFont.CmapTable = (otfTable as OtfCmapTable);
							break;

						case OtfTableTag.Colr:
							otfTable = MethodSerializer.CopyTreeNode(otfStream, otfTableLength);
							break;

						case OtfTableTag.Cpal:
							otfTable = PartitionEditor.CopyTreeNode(otfStream, otfTableLength); 
							break;
						case OtfTableTag.Dsig:
							otfTable = NodeLayout.CopyTreeNode(otfStream, otfTableLength);                                                                                                                                                              
							break;

						case OtfTableTag.Fpgm:
							otfTable = OtfTable.CopyTreeNode(otfStream, otfTableLength);							
							break;

						case OtfTableTag.Glyf:
							otfTable = OtfGlyfTable.CopyTreeNode(otfStream, otfTableLength);							
							break;

						case OtfTableTag.Gdef:
							otfTable = AssistantSite.CopyTreeNode(otfStream, otfTableLength);
							otfFont.HideTextFile = (otfTable as AssistantSite);
							break;

						case OtfTableTag.Gsub:
							otfTable = DeviceResolver.CopyTreeNode(otfStream, otfTableLength, features);
							otfFont.SortContext = (otfTable as DeviceResolver);
							break;

						case OtfTableTag.Gpos:
							otfTable = ClientSerializer.CopyTreeNode(otfStream, otfTableLength, features);
							otfFont.ReduceOutline = (otfTable as ClientSerializer);
							break;

						case OtfTableTag.Head:
							otfTable = OtfHeadTable.CopyTreeNode(otfStream, otfTableLength);
							otfFont.HeadTable = (otfTable as OtfHeadTable);
							break;
						case OtfTableTag.Hhea:
							// Relies on HeadTable already being set, which is why Head precedes it
							// in the tag order.
							otfTable = OtfHheaTable.CopyTreeNode(otfStream, otfTableLength, otfFont.HeadTable.UnitsPerEm);
							otfFont.HheaTable = (otfTable as OtfHheaTable);
							break;
						case OtfTableTag.Hmtx:
							OtfHheaTable hheaTableHmtx = (this.otfFont.GetFontTable(OtfTableTag.Hhea) as OtfHheaTable);
							otfTable = OtfHmtxTable.CopyTreeNode(otfStream, otfTableLength, hheaTableHmtx.BuildMethod, otfFont.HeadTable.UnitsPerEm);
							otfFont.HmtxTable = (otfTable as OtfHmtxTable);
							break;
						case OtfTableTag.Kern:
							otfTable = AssistantEditor.CopyTreeNode(otfStream, otfTableLength, otfFont.HeadTable.UnitsPerEm);
							otfFont.OpenPath = otfTable as AssistantEditor;
							break;

						case OtfTableTag.Loca:
							// Loca needs Head's ResolveConfig and Maxp's glyph count, so both must
							// already be read. It is stored only in DisposeServer, not in a font
							// property.
							OtfMaxpTable maxpTable = (this.otfFont.GetFontTable(OtfTableTag.Maxp) as OtfMaxpTable);
							otfTable = OtfLocaTable.CopyTreeNode(otfStream, otfTableLength, otfFont.HeadTable.ResolveConfig, maxpTable.NumGlyphs);
							break;

						case OtfTableTag.Maxp:
							otfTable = OtfMaxpTable.CopyTreeNode(otfStream, otfTableLength);
							otfFont.MaxpTable = (otfTable as OtfMaxpTable);
							break;

						case OtfTableTag.Name:
							otfTable = PaneEventArgs.CopyTreeNode(otfStream, otfTableLength);							
							break;
						case OtfTableTag.Os2:
							otfTable = OtfOS2Table.CopyTreeNode(otfStream, otfTableLength, otfFont.HeadTable.UnitsPerEm);
							otfFont.Os2Table = (otfTable as OtfOS2Table);
							break;
						case OtfTableTag.Post:
							OtfMaxpTable maxpTablePost = (otfFont.GetFontTable(OtfTableTag.Maxp) as OtfMaxpTable);
							otfTable = OtfPostTable.CopyTreeNode(otfStream, otfTableLength, maxpTablePost.NumGlyphs);
							otfFont.PostTable = (otfTable as OtfPostTable);
							break;

						case OtfTableTag.Prep:
							otfTable = OtfTable.CopyTreeNode(otfStream, otfTableLength);
							break;
							
						case OtfTableTag.Svg:
							otfTable = OutlineFactory.CopyTreeNode(otfStream, otfTableLength);
							break;
					}

					if (otfTable != null)
					{
						// Rewinds and copies the raw bytes, clamped to what the stream still
						// holds. For example, a table at 900 with length 200 in a 1000-byte stream
						// keeps 100 bytes.
						otfStream.Position = startOtfTableIndex;

						long available = otfStream.Length - startOtfTableIndex;
						if (available < 0)
						{
							available = 0;
						}
						byte[] vector = new byte[otfTableLength <= available ? otfTableLength : available];
						int count = otfStream.Read(vector, 0, vector.Length);
						otfTable.TableData = vector;

						otfFont.DisposeServer[tableTags[i]] = otfTable;
					}
				}
			}

			//1.3.5
			if ((otfFont.CmapTable == null || otfFont.CmapTable.EncodingRecords == null || otfFont.CmapTable.EncodingRecords.Length == 0))
			{
				//build cmap from post
				if (otfFont.PostTable != null)
				{
					//build encoding map	

					OtfEncodingRecordTable rec = new OtfEncodingRecordTable();

					// Used when no usable cmap was read. Each named glyph in post is looked up in
					// the Adobe glyph list, and its code maps to the glyph index. A result of 0
					// counts as no match.
					OtfPostTable post = otfFont.PostTable;

					for (int i = 0; i < post.GlyphNames.Length; i++)
					{
						if (post.GlyphNames[i] != null)
						{
							int code = PdfAdobeGlyphList.LookupGlyphCode(post.GlyphNames[i]);
							if (code != 0)
							{
								rec.EncodingMap[code] = i;
							}

						}
					}

					// A synthetic cmap is installed only if at least one name matched; otherwise
					// CmapTable stays as it was, possibly null.
					if (rec.EncodingMap.Count > 0)
					{
						otfFont.CmapTable = new OtfCmapTable();
						otfFont.CmapTable.EncodingRecords = new OtfEncodingRecordTable[1];
						otfFont.CmapTable.EncodingRecords[0] = rec;
					}
				}
			}
		}

		internal static Stream BuildPage(string otfFilePath, int fontIndex)
		{
			return null;
		}
	}
}
