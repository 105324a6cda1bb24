/*
 * Loads an OpenType/TrueType font from a stream and serves it as a TextFileEditor. ReplaceBitmap
 * checks the stream's first 32-bit value against a list of accepted versions. DisposeSelection
 * parses the font and either returns the CFF table's raw bytes or fills the editor's metric
 * fields. CheckAddin hands outline work to a new ReferenceService per glyph, while width and name
 * lookups read the hmtx and post tables of the font that DisposeSelection stored, so
 * DisposeSelection must run before them.
 */
using System;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Services;
using MivaFen.Core.Encodings;
namespace MivaFen.Render.Xamarin.Mac
{
	internal class ConfigCollection : TextFileEditor
	{
		private OtfFont 																font 																= null;

		internal ConfigCollection ()
			: base ()
		{
			sessionPosition = ClientSet.addressInstance;
		}

		internal OtfFont ConnectConnection 
		{
			get { return this.font; }
		}
		
		internal	override		OtfEncodingRecordTable[]			TestFunction
		{
			// Gives null rather than throwing when the font has no cmap table.
			get { return this.font.CmapTable == null ? null : this.font.CmapTable.EncodingRecords; }
		}

		/// <summary>
		/// Reads one unsigned 32-bit value through PdfNumberReader and returns true if it equals
		/// 0x00010000 or one of the five other listed values; any other value gives false. The
		/// stream is not repositioned here.
		/// </summary>
		internal static bool ReplaceBitmap (Stream stream)
		{	
			long							version3Dot0								= 0x00010000;
			long							actualVersion								= 0;
			
			bool							fontSupported								= false;
			byte[]							buffer										= new byte[8];
			
			actualVersion	= (long) PdfNumberReader.ReadUInt (stream, buffer);
			
			if (actualVersion == version3Dot0)
			{
				fontSupported = true;
			}
			else
			{
				if (actualVersion == 0x74727565 || actualVersion == 0x4F54544F || actualVersion == 0x74797031 ||
					actualVersion == 0x74746366 || actualVersion == 0x00020000)
				{
					fontSupported = true;										
				}
			}				

			return fontSupported;
		} 

		/// <summary>
		/// Parses the font at fontIndex, limited to the listed table tags, and keeps it in font. If
		/// a CFF table exists its data is returned and no metrics are read. Otherwise metrics are
		/// filled only when the head, hhea and maxp tables are all present, and null is returned.
		/// </summary>
		internal byte[] DisposeSelection (
			Stream														stream,
			int 														fontIndex)
		{	
			int[] 														tableTags								= new int[]{1668112752, 1751474532, 1751672161, 1752003704, 1835104368, 1330851634, 1819239265, 1886352244, 1752003704, 1735162214, 1128678944};
			OtfStreamParser 											parser									= new OtfStreamParser (stream, fontIndex, tableTags);
			
			this.font															= parser.LoadFont ();
			
			OtfCffTable cffTable = this.font.GetFontTable (1128678944) as OtfCffTable;

			if (cffTable != null)
			{
				return cffTable.TableData;
			}
			
			if (this.font.HeadTable != null)
			{
				if (this.font.HheaTable != null && this.font.MaxpTable != null)
				{
					ReadMetrics ();
				}
			}
			
			return null;
		}

		/// <summary>
		/// Copies font-wide metrics into the editor: glyph count from maxp, bounding box and
		/// units-per-em from head, and ascent, descent and line height from hhea.
		/// </summary>
		private void ReadMetrics ()
		{			
			this.IncreaseProcess 												= this.font.MaxpTable.NumGlyphs;
			
			OtfHeadTable headTable												= this.font.HeadTable;
			
			this.rootFont														= new BoundingBox ((int) headTable.XMin, (int) headTable.YMin, (int) headTable.XMax, (int) headTable.YMax);
		
			this.lineSet 														= headTable.UnitsPerEm;
			
			OtfHheaTable hheaTable												= this.font.HheaTable;
			
			this.logInitialized													= hheaTable.Ascender;
			this.rootCategory													= hheaTable.Descender;

			// Line height is ascender minus descender plus line gap. For example, 800, -200 and
			// 100 give 1100, because the negative descender adds its size.
			this.GenerateView													= (short) ((this.logInitialized - this.rootCategory) + hheaTable.LineGap);
			
			
			OtfOS2Table os2Table												= this.font.Os2Table;
			
			// OS/2 values are used only when hhea gives zero for both ascent and descent.
			// Typographic values are taken if either is non-zero, else the Windows ascent and
			// negated descent. This branch writes nextLine, which firstLog copies below.
			if (this.logInitialized == 0 && this.rootCategory == 0)
			{
				if (os2Table != null)
				{
					if (os2Table.STypoAscender != 0 || os2Table.STypoDescender != 0)
					{
						this.logInitialized												= os2Table.STypoAscender;
						this.rootCategory												= os2Table.STypoDescender;
						
						this.nextLine													= (short) ((this.logInitialized - this.rootCategory) + os2Table.STypoLineGap);
					}
					else
					{
						this.logInitialized	= (short) os2Table.UsWinAscent;
						// UsWinDescent is negated so descent lies below the baseline, like the
						// hhea value. For example, 900 and 300 give ascent 900, descent -300 and
						// nextLine 1200.
						this.rootCategory	= (short) -os2Table.UsWinDescent;
						
						this.nextLine		= (short) (this.logInitialized - this.rootCategory);
					}
				}
			}

			this.messagePosition								= (short) hheaTable.AdvanceWidthMax;
			
			this.firstLog										= this.nextLine;
			
			OtfPostTable postTable								= this.font.PostTable;
			
			if (postTable != null)
			{
				// Underline offset shifted down by half the thickness; for example, position -100
				// and thickness 50 give -125. Integer division drops the half for odd thicknesses.
				this.firstWrapper								= (short) (postTable.UnderlinePosition - postTable.UnderlineThickness / 2);
				this.previousOptions							= postTable.UnderlineThickness;
			}
			
			// Called only after every metric above has been set.
			this.FreeOutline 									();
		}

		/// <summary>
		/// Glyph 0 becomes -1 when the 4 bit of BatchBuildTemplate is clear and CheckDatabase is
		/// false; every other code passes through unchanged. A new ReferenceService is made per
		/// call, with this collection as its owner.
		/// </summary>
		protected override GlyphDefinition CheckAddin (int													glyphCode, double 												size, ExtensibleGraphicPath 				path)
		{
			if ((DetachSelection.BatchBuildTemplate & 4) != 4 && glyphCode == 0)
			{
				if (!DetachSelection.CheckDatabase)
				{
					glyphCode = -1;
				}
			}
			
			ReferenceService referenceService = new ReferenceService (this);
			
			return referenceService.ExtractWindow (glyphCode, DetachSelection.CheckDatabase, size, path);
		}

		/// <summary>
		/// Returns the hmtx advance for glyphIndex, or -1 when there is no hmtx table or the index
		/// is negative or past the width array.
		/// </summary>
		internal override int FormatPage (int												glyphIndex)
		{
			int												width											= -1;

			OtfHmtxTable									hmtxTable										= this.font.HmtxTable;
			
			if (hmtxTable != null)
			{
				if (glyphIndex >= 0)
				{
					if (glyphIndex < hmtxTable.Widths.Length)
					{
						width											= hmtxTable.Widths[glyphIndex];
					}
				}
			}
			
			return width;
		}
		
		/// <summary>
		/// Looks for the name in the post table's glyph names first. If it is absent there, the
		/// name is mapped to a Unicode value with PdfAdobeGlyphList and then to a glyph through
		/// AllocatePlugin, cast to UInt16. Returns 0 when there is no post table or the name is
		/// found in neither place.
		/// </summary>
		internal override int CheckActivator (string												glyphName)
		{
			int												glyphCode										= 0;
			
			if (this.font.PostTable != null)
			{
				glyphCode 									= Array.IndexOf (this.font.PostTable.GlyphNames, glyphName);
				
				if (glyphCode == -1)
				{
					glyphCode 								= 0;
					int 									unicode									= PdfAdobeGlyphList.LookupGlyphCode (glyphName);
					
					if (unicode != 0)
					{
						glyphCode 							= (UInt16)this.AllocatePlugin (unicode);						
					}
				}
			}
			
			return glyphCode;
		}

	}
}
