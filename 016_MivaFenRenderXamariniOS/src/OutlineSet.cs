/*
 * Wraps a parsed OpenType font for the shared rendering base class. ClearCondition tests a
 * stream's leading number against a fixed set of accepted values. ExtractDevice parses the font
 * and either returns the CFF table's bytes or, when there is no such table, fills the inherited
 * metric fields from the head, hhea, OS/2 and post tables. The parsed font is kept in a field that
 * the width, glyph-name and encoding lookups read later, so ExtractDevice must run before those
 * members are used.
 */
using System;
using System.IO;

using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class OutlineSet : ControlList
	{
		private OtfFont reasonCollection;

		internal OutlineSet()
		{
			queryPosition = NetworkSite.messageHandle;
		}

		internal OtfFont AddToolbox => reasonCollection;

		internal override OtfEncodingRecordTable[] AttachStream
		{
			get
			{
				if (reasonCollection.CmapTable == null)
				{
					return null;
				}
				return reasonCollection.CmapTable.EncodingRecords;
			}
		}

		internal static bool ClearCondition(Stream messageHandle)
		{
			long num = PdfNumberReader.ReadUInt(messageHandle, new byte[8]);
			// Returns true only when the value read equals one of these six constants.
			if (num == 65536 || num == 1953784678 || num == 1330926671 || num == 1953658213 || num == 1954115633 || num == 131072)
			{
				return true;
			}
			return false;
		}

		internal byte[] ExtractDevice(Stream messageHandle, int idLength)
		{
			int[] tagList = new int[11]
			{
				1668112752, 1751474532, 1751672161, 1752003704, 1835104368, 1330851634, 1819239265, 1886352244, 1752003704, 1735162214,
				1128678944
			};
			OtfStreamParser otfStreamParser = new OtfStreamParser(messageHandle, idLength, tagList);
			reasonCollection = otfStreamParser.LoadFont();
			// If a CFF table is present, its bytes are returned and no metrics are set; otherwise
			// the metrics are set up and null is returned.
			OtfCffTable otfCffTable = reasonCollection.GetFontTable(1128678944) as OtfCffTable;
			if (otfCffTable != null)
			{
				return otfCffTable.TableData;
			}
			RemoveToolbox();
			return null;
		}

		private void RemoveToolbox()
		{
			CloseConnection = reasonCollection.MaxpTable.NumGlyphs;
			OtfHeadTable headTable = reasonCollection.HeadTable;
			generatorCollection = new BoundingBox(headTable.XMin, headTable.YMin, headTable.XMax, headTable.YMax);
			timerMap = headTable.UnitsPerEm;
			OtfHheaTable hheaTable = reasonCollection.HheaTable;
			nextCategory = hheaTable.Ascender;
			logID = hheaTable.Descender;
			// Line height is ascender minus descender plus line gap. For example, 800, -200 and 90
			// give 1090.
			DeployEmulator = (short)(nextCategory - logID + hheaTable.LineGap);
			OtfOS2Table os2Table = reasonCollection.Os2Table;
			// The fallback applies only when hhea gives zero for both ascender and descender.
			// Typographic values are used if either one is non-zero; otherwise the Windows values
			// are used, with the descent negated.
			if (nextCategory == 0 && logID == 0 && os2Table != null)
			{
				if (os2Table.STypoAscender != 0 || os2Table.STypoDescender != 0)
				{
					nextCategory = os2Table.STypoAscender;
					logID = os2Table.STypoDescender;
					messageToken = (short)(nextCategory - logID + os2Table.STypoLineGap);
				}
				else
				{
					nextCategory = (short)os2Table.UsWinAscent;
					logID = (short)(0 - os2Table.UsWinDescent);
					messageToken = (short)(nextCategory - logID);
				}
			}
			variableID = (short)hheaTable.AdvanceWidthMax;
			messageSet = messageToken;
			OtfPostTable postTable = reasonCollection.PostTable;
			if (postTable != null)
			{
				// The underline is moved down by half its thickness, using integer division. For
				// example, position -100 and thickness 50 give -125.
				syncObject = (short)(postTable.UnderlinePosition - postTable.UnderlineThickness / 2);
				currentOptions = postTable.UnderlineThickness;
			}
			GenerateFunction();
		}

		protected override GlyphDefinition TestDirectory(int messageHandle, double idLength, ExtensibleGraphicPath fontPosition)
		{
			StreamList streamList = new StreamList(this);
			// When flag bit 4 is clear and AddAddin is false, glyph code 0 becomes -1 before the
			// path is built.
			if ((DetachDirectory.UncheckDirectory & 4) != 4)
			{
				switch (messageHandle)
				{
				case 0:
					if (!DetachDirectory.AddAddin)
					{
						messageHandle = -1;
					}
					break;
				}
			}
			return streamList.ViewProject(messageHandle, DetachDirectory.AddAddin, idLength, fontPosition);
		}

		internal override int CloneEditor(int messageHandle)
		{
			int result = -1;
			OtfHmtxTable hmtxTable = reasonCollection.HmtxTable;
			// Returns -1 when there is no hmtx table or the index is outside the widths array.
			if (hmtxTable != null && messageHandle >= 0 && messageHandle < hmtxTable.Widths.Length)
			{
				result = hmtxTable.Widths[messageHandle];
			}
			return result;
		}

		internal override int IncreaseBookmark(string messageHandle)
		{
			int num = 0;
			if (reasonCollection.PostTable != null)
			{
				// An exact name match in the post table wins. Otherwise the glyph-list code is
				// resolved and truncated to 16 bits. The result stays 0 when there is no post
				// table or neither lookup succeeds.
				num = Array.IndexOf(reasonCollection.PostTable.GlyphNames, messageHandle);
				if (num == -1)
				{
					num = 0;
					int num2 = PdfAdobeGlyphList.LookupGlyphCode(messageHandle);
					if (num2 != 0)
					{
						num = (ushort)ResolveBitmap(num2);
					}
				}
			}
			return num;
		}
	}
}
