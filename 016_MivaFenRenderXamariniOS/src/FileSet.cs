/*
 * Wraps an OpenType or TrueType font read from a stream and exposes its metrics, glyph widths,
 * encoding records and glyph lookups to the RegistryCollection base. AddPackage checks the
 * stream's leading version value. UpdateReference then parses the listed tables into the held
 * font, returning raw CFF bytes when that table exists, or otherwise filling the base metric
 * fields from maxp, head, hhea, OS/2 and post. The other members read the held font, so
 * UpdateReference must run first.
 */
using System;
using System.IO;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class FileSet : RegistryCollection
	{
		private MivaFen.Graphics.Fonts.Otf.OtfFont activeVariable;

		internal FileSet()
			: base()
		{
			this.outputID = TextFileAttribute.windowList;
		}

		internal MivaFen.Graphics.Fonts.Otf.OtfFont DeployMemory
		{
			get { return this.activeVariable; }
		}

		internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] OpenProcess
		{
			get
			{
				if (this.activeVariable.CmapTable == null)
					return null;
				return this.activeVariable.CmapTable.EncodingRecords;
			}
		}

		internal static bool AddPackage(System.IO.Stream windowList)
		{
			// The stream must sit at the start of the font data, since the value read here is
			// compared with six accepted version values.
			long version = MivaFen.Services.PdfNumberReader.ReadUInt(windowList, new byte[8]); //check version

			if (version != 0x00010000 && version != 0x74727565 &&
				version != 0x4F54544F && version != 0x74746366 &&
				version != 0x74797031 && version != 0x00020000)
				return false;
			else
				return true;
		}

		internal byte[] UpdateReference(System.IO.Stream windowList, int keywordsInstance)
		{
			//load font tables
			int[] requiredTables = new int[]
				{ 
					1668112752, //cmap
					1751474532, //head
					1751672161, //hhea
					1752003704, //hmtx
					1835104368, //maxp
					1330851634, //OS/2
					1819239265, //loca
					1886352244, //post
					1752003704, //hmtx
					1735162214, //glyf
					1128678944, //CFF
				};

			// The parser is given only the tags listed above, so any other table is not read into
			// the font.
			MivaFen.Graphics.Fonts.Otf.OtfStreamParser parser = new MivaFen.Graphics.Fonts.Otf.OtfStreamParser(windowList, keywordsInstance, requiredTables);
			this.activeVariable = parser.LoadFont();

			// Only fonts with a CFF table take this branch; they return the raw table bytes, and
			// the metric setup in CheckCondition is skipped.
			MivaFen.Graphics.Fonts.Otf.OtfCffTable cffTable = this.activeVariable.GetFontTable(1128678944) as MivaFen.Graphics.Fonts.Otf.OtfCffTable;
			if (cffTable != null)
			{
				return cffTable.TableData;
			}
			else
			{
				this.CheckCondition();
				return null;
			}
		}

		private void CheckCondition()
		{
			this.QuoteAction = this.activeVariable.MaxpTable.NumGlyphs;
			MivaFen.Graphics.Fonts.Otf.OtfHeadTable headTable = this.activeVariable.HeadTable;
			this.lockInitialized = new MivaFen.Rendering.Core.BoundingBox((int)headTable.XMin, (int)headTable.YMin, (int)headTable.XMax, (int)headTable.YMax);
			this.currentOutput = headTable.UnitsPerEm;

			MivaFen.Graphics.Fonts.Otf.OtfHheaTable hheaTable = this.activeVariable.HheaTable;
			this.pathLength = hheaTable.Ascender;
			this.currentQuery = hheaTable.Descender;
			// The hhea descender is negative, so the line height adds its magnitude, e.g. 800 -
			// (-200) + 90 = 1090.
			this.ChangeAddin = (short)(this.pathLength - this.currentQuery + hheaTable.LineGap);

			MivaFen.Graphics.Fonts.Otf.OtfOS2Table os2Table = this.activeVariable.Os2Table;
			// When hhea gives zero for both ascender and descender, the OS/2 typo metrics are
			// used, or the Win metrics if those are zero too. The Win descent is negated to match
			// the hhea sign, and filterPosition is set only in this branch.
			if (this.pathLength == 0 && this.currentQuery == 0 && os2Table != null)
			{
				if (os2Table.STypoAscender != 0 || os2Table.STypoDescender != 0)
				{
					this.pathLength = os2Table.STypoAscender;
					this.currentQuery = os2Table.STypoDescender;
					this.filterPosition = (short)(this.pathLength - this.currentQuery + os2Table.STypoLineGap);
				}
				else
				{
					this.pathLength = (short)os2Table.UsWinAscent;
					this.currentQuery = (short)(-os2Table.UsWinDescent);
					this.filterPosition = (short)(this.pathLength - this.currentQuery);
				}
			}
			this.parentValues = (short)hheaTable.AdvanceWidthMax;
			this.activePath = this.filterPosition;

			MivaFen.Graphics.Fonts.Otf.OtfPostTable postTable = this.activeVariable.PostTable;
			if (postTable != null)
			{
				// The underline is moved down by half its thickness, using integer division, e.g.
				// -100 - 50/2 = -125.
				this.syncObjectList = (short)(postTable.UnderlinePosition - postTable.UnderlineThickness / 2);
				this.rootNode = postTable.UnderlineThickness;
			}

			this.FreeDatabase();
		}

		protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition DeployPackage(int windowList, double keywordsInstance, MivaFen.Rendering.Core.ExtensibleGraphicPath log)
		{
			ViewHelper converter = new ViewHelper(this);
			// When bit 0x04 of GenerateCondition is clear, glyph 0 is requested and LoadControl is
			// false, the index becomes -1 before conversion.
			if ((this.DisconnectRegistry.GenerateCondition & 0x04) != 0x04 && windowList == 0)
			{
				if (!this.DisconnectRegistry.LoadControl)
					windowList = -1;
			}
			return converter.ProcessSolution(windowList, this.DisconnectRegistry.LoadControl, keywordsInstance, log);
		}

		internal override int DisablePage(int windowList)
		{
			// The result stays -1 when there is no hmtx table or the glyph index falls outside its
			// width array.
			int width = -1;
			MivaFen.Graphics.Fonts.Otf.OtfHmtxTable hmtxTable = this.activeVariable.HmtxTable;
			if (hmtxTable != null)
			{
				if (windowList >= 0)
				{
					if (windowList < hmtxTable.Widths.Length)
						width = hmtxTable.Widths[windowList];
				}
			}
			return width;
		}

		internal override int ConnectPane(string windowList)
		{
			int code = 0;
			//try to find the code based on postscript name
			if (this.activeVariable.PostTable != null)
			{
				// A glyph's position in the post table's name list is its glyph index.
				code = Array.IndexOf(this.activeVariable.PostTable.GlyphNames, windowList);
				if (code == -1)  //if nothing is found look into aglTable to fetch code point
				{
					// As a fallback, the name is mapped to a Unicode value through the Adobe Glyph
					// List and then through ViewContext. The result is 0 when neither lookup finds
					// the name, or when there is no post table.
					code = 0;
					int unicode = MivaFen.Core.Encodings.PdfAdobeGlyphList.LookupGlyphCode(windowList);
					if (unicode != 0)  //if found return code point in platform specific encoding
						code = (ushort)this.ViewContext(unicode);
				}
			}
			return code;		
		}
	}
}
