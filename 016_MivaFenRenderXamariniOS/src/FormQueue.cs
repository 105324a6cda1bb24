/*
 * Loads a font through OtfStreamParser and serves it through the ControlEditor base. ExitNode
 * returns the raw CFF table bytes when that table exists. Otherwise it fills the base metric
 * fields from the head, hhea, OS/2 and post tables and calls QuoteToolbox. Outlines come from a
 * fresh StoreConverter, widths from hmtx, and names resolve via the post table or the Adobe glyph
 * list. ExitNode must run before anything reads otfFont.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Core.IO;
using MivaFen.Services;

namespace MivaFen.Render.Xamarin.iOS
{
	class FormQueue : ControlEditor
	{
		OtfFont otfFont;

		internal FormQueue()
		{
			activeQuery = NetworkInvoker.sessionCount;
		}

		internal OtfFont QuoteTreeNode
		{
			get { return otfFont; }
		}

		internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] RemoveAssembly
		{
			get 
			{ 
				if(otfFont.CmapTable == null) return null;
				return otfFont.CmapTable.EncodingRecords; 
			}
		}

		static internal bool RegisterNetwork(Stream sessionCount)
		{
			byte[] fontBuffer = new byte[8];

			// Reads one unsigned value from the stream's current position; any value other than
			// the six listed returns false.
			long version = PdfNumberReader.ReadUInt (sessionCount, fontBuffer);

			if(version == 0x00010000 || version == 0x74727565 ||
				version == 0x4F54544F || version == 0x74746366 ||
				version == 0x74797031 || version == 0x00020000)
			{
				return true;
			}

			return false;
		}

		internal byte[] ExitNode(Stream sessionCount, int activePath)
		{
			int[] mandatoryFonts = new int[]{0x636D6170, 0x68656164, 0x68686561, 0x686D7478, 0x6D617870, 0x4F532F32, 0x6C6F6361, 
				0x706F7374, 0x686D7478, 0x676C7966, 0x43464620};

			OtfStreamParser otfParser = new OtfStreamParser (sessionCount, activePath, mandatoryFonts);

			this.otfFont = otfParser.LoadFont ();

			// The table fetched with this tag is cast to OtfCffTable. When it is present its bytes
			// are returned and no metrics are set; every other outcome returns null.
			OtfCffTable cffTable = this.otfFont.GetFontTable(0x43464620) as OtfCffTable;

			if(cffTable != null)
			{
				return cffTable.TableData;
			}

			//Is this TTF Font ?????????
			if(this.otfFont.HeadTable != null && this.otfFont.HheaTable != null &&
				this.otfFont.MaxpTable != null)
			{
                InvokeComponent();
			}
			
			return null;
		}

        void InvokeComponent()
		{
			this.NavigateToolbox = otfFont.MaxpTable.NumGlyphs;

			OtfHeadTable headTable = this.otfFont.HeadTable;

			this.cancelLength = new BoundingBox(headTable.XMin, headTable.YMin,
                                              headTable.XMax, headTable.YMax);

			this.windowToken = headTable.UnitsPerEm;

			OtfHheaTable hheaTable = this.otfFont.HheaTable;

			this.optionsList = hheaTable.Ascender;
			this.nextTimer = hheaTable.Descender;

			// Line height is ascender minus descender plus line gap: 800, -200 and 90 give 1090.
			this.FreeEditor = (short)(this.optionsList - this.nextTimer + hheaTable.LineGap);

			OtfOS2Table os2Table = this.otfFont.Os2Table;

			// This fallback runs only when hhea gives both values as zero. The OS/2 typographic
			// values win if either is non-zero. Otherwise the Windows values are used with the
			// descent negated, so 900 and 250 become 900, -250 and a height of 1150.
			if(this.optionsList == 0 && this.nextTimer == 0)
			{
				if(os2Table != null)
				{
					if(os2Table.STypoAscender != 0 || os2Table.STypoDescender != 0)
					{
						this.optionsList = os2Table.STypoAscender;
						this.nextTimer = os2Table.STypoDescender;

						this.activeHandler = (short)(this.optionsList - this.nextTimer + os2Table.STypoLineGap);
					}
					else
					{
						this.optionsList = (short)os2Table.UsWinAscent;
						this.nextTimer = (short)(-os2Table.UsWinDescent);

						this.activeHandler = (short)(this.optionsList - this.nextTimer);
					}

				}

			}

			this.wrapperPosition = (short)hheaTable.AdvanceWidthMax;
			this.syncObjectMap = this.activeHandler;

			OtfPostTable postTable = this.otfFont.PostTable;

			if(postTable != null)
			{
				// The thickness is halved with integer division: a position of -100 and a
				// thickness of 50 give -125.
				this.outputHandle = (short)(postTable.UnderlinePosition - postTable.UnderlineThickness/2);
				this.handlerHandle = postTable.UnderlineThickness;
			}

			 QuoteToolbox();
		}


		protected override Rendering.Core.Fonts.GlyphDefinition ProcessContext(int sessionCount, double activePath, ExtensibleGraphicPath filterInitialized)
		{
			StoreConverter storeConverter = new StoreConverter(this);

			// Code 0 becomes -1 only when the 4 bit of BatchBuildReference is clear and
			// RebuildSelection is false.
			if((CleanResource.BatchBuildReference & 4) != 4 && sessionCount == 0)
			{
				if(CleanResource.RebuildSelection == false)
				{
					sessionCount = -1;//Image
				}
			}

			return storeConverter.UncheckTemplate(sessionCount, CleanResource.RebuildSelection, activePath, filterInitialized);
		}

		internal override int ExitDrive(int sessionCount)
		{
			int width = -1;
			//get code and advance of glyph character code
			OtfHmtxTable hmtx = this.otfFont.HmtxTable;            

			// Returns -1 when there is no hmtx table or when the index falls outside its widths
			// array.
			if(hmtx != null && sessionCount >= 0 && sessionCount < hmtx.Widths.Length)
			{
				width = hmtx.Widths[sessionCount];
			}

			return width;
		}

		internal override int ChangeTreeNode(string sessionCount)
		{
			// Find Glyph Code
			int glyphCode = 0;

			if(this.otfFont.PostTable != null)
			{
				// A name missing from the post table is retried through the Adobe glyph list and
				// mapped with LoadMenuItem. With no post table, or no match anywhere, the result
				// is 0.
				glyphCode = Array.IndexOf(this.otfFont.PostTable.GlyphNames, sessionCount);

				if(glyphCode == -1)
				{
					glyphCode = 0;

					int code = MivaFen.Core.Encodings.PdfAdobeGlyphList.LookupGlyphCode(sessionCount);

					if (code != 0)
						glyphCode = (ushort)LoadMenuItem(code);
				}
			}

			return glyphCode;
		}
	}
}
