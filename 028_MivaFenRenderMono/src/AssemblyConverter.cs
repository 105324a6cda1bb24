/*
 * Loads a font from a stream and exposes its data to the BitmapFactory base. ClearProcess parses
 * the requested tables into m_font. When a CFF table is present, it returns that table's raw bytes
 * and stops. Otherwise it copies metrics from the head, hhea, OS/2 and post tables into inherited
 * fields and then calls ClearBuilder. The other members read m_font, so ClearProcess must run
 * first.
 */
using System;
using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Mono
{
	internal class AssemblyConverter :
		BitmapFactory
	{
		private OtfFont m_font;

		internal AssemblyConverter()
		{
			nameList = ActivatorType.logLength;
		}

		internal OtfFont JoinSolution
		{
			get
			{
				return m_font;
			}
		}

		internal override OtfEncodingRecordTable[] EnableTextFile
		{
			get
			{
				if (m_font.CmapTable ==
					null)
				{
					return null;
				}

				return m_font.CmapTable.EncodingRecords;
			}
		}

		/// <summary>
		/// Returns true only when the leading unsigned value read from the stream equals one of six
		/// fixed signature values.
		/// </summary>
		static internal bool LoadClient(Stream logLength)
		{
			long signature = PdfNumberReader.ReadUInt(logLength, new byte[8]);

			if (signature == 0x00010000L ||
				signature == 0x74746366L ||
				signature == 0x4F54544FL ||
				signature == 0x74727565L ||
				signature == 0x74797031L)
			{
				return true;
			}
			else if (signature == 0x00020000L)
			{
				return true;
			}

			return false;
		}

		internal byte[] ClearProcess(Stream logLength, int sessionHandle)
		{
			int[] tableTags = new int[]
			{
				// cmap
				0x636D6170,

				// head
				0x68656164,

				// hhea
				0x68686561,

				// hmtx
				0x686D7478,

				// maxp
				0x6D617870,

				// OS/2
				0x4F532F32,

				// loca
				0x6C6F6361,

				// post
				0x706F7374,

				// hmtx
				0x686D7478,

				// glyf
				0x676C7966,

				// CFF
				0x43464620
			};

			OtfStreamParser parser = new OtfStreamParser(
				logLength, sessionHandle,
				tableTags);

			m_font = parser.LoadFont();

			// When a CFF table is found, its bytes are returned raw and the metric fields below
			// are left unset.
			OtfCffTable cCffTable = m_font.GetFontTable(0x43464620) as OtfCffTable;

			if (cCffTable != null)
			{
				return cCffTable.TableData;
			}

			ReplaceBitmap();

			return null;
		}

		private void ReplaceBitmap()
		{
			ClearMenuItem = m_font.MaxpTable.NumGlyphs;

			OtfHeadTable headTable = m_font.HeadTable;

			syncObjectPosition = new BoundingBox(
				(int)(headTable.XMin),
				(int)(headTable.YMin),
				(int)(headTable.XMax),
				(int)(headTable.YMax));

			timerToken = headTable.UnitsPerEm;

			OtfHheaTable eTable = m_font.HheaTable;

			wrapperCount = eTable.Ascender;

			optionsInstance = eTable.Descender;

			// Line height from hhea: for example, ascender 800, descender -200 and line gap 90
			// give 800 - (-200) + 90 = 1090.
			ListTeltanex = (short)(wrapperCount - optionsInstance + eTable.LineGap);

			OtfOS2Table os2Table =
				m_font.Os2Table;

			// Runs only when hhea gives no vertical metrics. It prefers the OS/2 typographic
			// values and otherwise uses the Windows values, whose descent is stored positive and
			// so is negated. This branch is the only place here that sets previousLock, which
			// childPath copies below.
			if ((wrapperCount == 0) && (optionsInstance == 0) && (os2Table != null))
			{
				if (os2Table.STypoAscender != 0 || os2Table.STypoDescender != 0)
				{
					wrapperCount = os2Table.STypoAscender;
					optionsInstance = os2Table.STypoDescender;
					previousLock = (short)(wrapperCount - optionsInstance + os2Table.STypoLineGap);

				}
				else
				{
					wrapperCount = (short)os2Table.UsWinAscent;
					optionsInstance = (short)(-(os2Table.UsWinDescent));
					previousLock = (short)(wrapperCount - optionsInstance);
				}
			}

			lastManager = (short)eTable.AdvanceWidthMax;

			childPath = previousLock;

			OtfPostTable hPostTable = m_font.PostTable;

			if (hPostTable != null)
			{
				// Moves the underline down by half its thickness using integer division: position
				// -100 and thickness 50 give -125.
				lastWrapper = (short)(hPostTable.UnderlinePosition - (hPostTable.UnderlineThickness / 2));

				timerCount = (short)hPostTable.UnderlineThickness;
			}

			ClearBuilder();
		}

		protected override GlyphDefinition DeployTextFile(int logLength,
			double sessionHandle)
		{
			ClientSerializer serializer = new ClientSerializer(this);

			// Unless the bit with value 4 is set, a request for glyph 0 becomes -1 when
			// RemoveResource is false.
			if ((DisposeDirectory.ToggleMemory & 4) != 4)
			{
				if (logLength == 0 &&
					!DisposeDirectory.RemoveResource)
				{
					logLength = -1;
				}
			}

			return serializer.SplitConnection(logLength, DisposeDirectory.RemoveResource, sessionHandle);
		}

		internal override int IncreaseTeltanex(int logLength)
		{
			// Stays -1 when there is no hmtx table or the index falls outside its widths array.
			int width = -1;

			OtfHmtxTable hHmtxTable = m_font.HmtxTable;

			if (hHmtxTable != null)
			{
				if (logLength >= 0)
				{
					if (logLength < hHmtxTable.Widths.Length)
					{
						width = hHmtxTable.Widths[logLength];
					}
				}
			}
			return width;
		}

		internal override int UnregisterFunction(string logLength)
		{
			// Looks first in the post table's glyph names, then maps a PdfAdobeGlyphList code
			// through PublishConnection. The result is 0 when neither matches, the code is 0, or
			// there is no post table.
			int glyphIndex = 0;

			if (m_font.PostTable != null)
			{
				glyphIndex = Array.IndexOf(m_font.PostTable.GlyphNames, logLength);

				if (glyphIndex == -1)
				{
					glyphIndex = 0;

					int code = PdfAdobeGlyphList.LookupGlyphCode(logLength);

					if (code != 0)
					{
						glyphIndex = (ushort)PublishConnection(code);
					}
				}
			}

			return glyphIndex;
		}
	}
}
