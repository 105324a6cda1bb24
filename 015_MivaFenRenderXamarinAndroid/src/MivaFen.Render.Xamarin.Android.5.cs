/*
 * Turns glyph data from two kinds of font source into outlines on an ExtensibleGraphicPath, and
 * exposes metrics for those fonts. GroupLoader replays a compact byte command stream taken from a
 * WindowList, and ContextLayout wraps that WindowList and forwards its lookups to it. FunctionSet
 * parses an OpenType stream, fills the inherited metric fields, and passes glyph requests to
 * XmlFileDictionary. XmlFileDictionary reads the loca offsets and glyf bytes, decodes simple and
 * composite TrueType glyphs, draws their contours on the path and scales the copied outlines by 1
 * / HideAspect. In both classes ReduceActivator has to run first, because it creates the object
 * that the other members read.
 */
using System;
using System.Collections.Generic;
using System.IO;

#pragma warning disable 618
namespace MivaFen.Render.Xamarin.Android
{
	internal class GroupLoader
	{
		/// <summary>
		/// Supplies the raw command bytes per glyph index and the HideAspect divisor used to scale
		/// the result.
		/// </summary>
		private WindowList glyphSource;

		internal GroupLoader(WindowList glyphSource)
		{
			this.glyphSource = glyphSource;
		}

		/// <summary>
		/// Only indices below 256 are tried; a larger index, or null or empty data, gives a
		/// GlyphDefinition with no outline. The parsed path is scaled by 1 / HideAspect and then
		/// copied into the result, so with HideAspect 1000 a coordinate of 500 becomes 0.5.
		/// </summary>
		internal Rendering.Core.Fonts.GlyphDefinition EditDockingPane(int glyphIndex, Rendering.Core.ExtensibleGraphicPath path)
		{
			Rendering.Core.Fonts.GlyphDefinition glyph = new Rendering.Core.Fonts.GlyphDefinition();
			if (glyphIndex < 256)
			{
				byte[] data = this.glyphSource.AttachMemory(glyphIndex);
				if (data != null && data.Length != 0)
				{
					path.SelectCondition();
					ParseGlyphCommands(data, path);
					path.ToggleDisk();
					Pdf.Graphics.PdfMatrix matrix = new Pdf.Graphics.PdfMatrix(1.0 / this.glyphSource.HideAspect, 0.0, 0.0, 1.0 / this.glyphSource.HideAspect, 0.0, 0.0);
					path.OpenImage(matrix);
					glyph.EditDockingPane.Add(path.CopyOutline());
				}
			}
			return glyph;
		}

		/// <summary>
		/// Each command is one opcode byte, followed by big-endian signed 16-bit coordinates.
		/// Opcodes 109 and 108 carry one point (5 bytes), 99 carries three points (13 bytes) and
		/// 104 has no operand. An unknown opcode, or a command cut short by the end of the data,
		/// stops the parse silently and keeps whatever was drawn before it.
		/// </summary>
		private void ParseGlyphCommands(byte[] data, Rendering.Core.ExtensibleGraphicPath path)
		{
			int position = 0;
			while (position < data.Length)
			{
				switch (data[position])
				{
				case 109:
				{
					if (data.Length - position < 5)
					{
						return;
					}
					// The cast to short makes the value signed: bytes 255, 56 give 65336, which
					// becomes -200.
					double x = (short)(data[position + 1] * 256 + data[position + 2]);
					double y = (short)(data[position + 3] * 256 + data[position + 4]);
					path.GenerateDevice(x, y);
					position += 5;
					break;
				}
				case 108:
				{
					if (data.Length - position < 5)
					{
						return;
					}
					double x = (short)(data[position + 1] * 256 + data[position + 2]);
					double y = (short)(data[position + 3] * 256 + data[position + 4]);
					path.RemoveFunction(x, y);
					position += 5;
					break;
				}
				case 99:
				{
					if (data.Length - position < 13)
					{
						return;
					}
					double x1 = (short)(data[position + 1] * 256 + data[position + 2]);
					double y1 = (short)(data[position + 3] * 256 + data[position + 4]);
					double x2 = (short)(data[position + 5] * 256 + data[position + 6]);
					double y2 = (short)(data[position + 7] * 256 + data[position + 8]);
					double x3 = (short)(data[position + 9] * 256 + data[position + 10]);
					double y3 = (short)(data[position + 11] * 256 + data[position + 12]);
					path.SplitActivator(x1, y1, x2, y2, x3, y3);
					position += 13;
					break;
				}
				case 104:
					path.ViewServer();
					position++;
					break;
				default:
					return;
				}
			}
		}
	}

	/// <summary>
	/// Forwards encoding, name and code lookups to a WindowList that ReduceActivator creates.
	/// Outlines come from GroupLoader, and the requested width is ignored.
	/// </summary>
	internal class ContextLayout : StoreOptions
	{
		private WindowList baseFont;

		internal override Graphics.Fonts.Otf.OtfEncodingRecordTable[] ShowAssembly
		{
			get
			{
				return baseFont.ShowAssembly;
			}
		}

		internal override string[] UnregisterConfig
		{
			get
			{
				return baseFont.UnregisterConfig;
			}
			set
			{
				baseFont.UnregisterConfig = value;
			}
		}

		/// <summary>
		/// Replaces any earlier WindowList. One specific font name is loaded under a substitute
		/// name, and every other name is passed through unchanged. A fresh 256-entry name array is
		/// then installed, and the scale divisor and bounds are copied into the inherited fields.
		/// </summary>
		internal void ReduceActivator(string fontName)
		{
			baseFont = new WindowList();
			if (fontName == PackageDesigner.EditDockingPane(44615))
			{
				baseFont.ReduceActivator(PackageDesigner.EditDockingPane(44646));
			}
			else
			{
				baseFont.ReduceActivator(fontName);
			}
			baseFont.UnregisterConfig = new string[256];
			nextLock = baseFont.HideAspect;
			categoryInitialized = baseFont.InsertMemory;
		}

		internal AssemblyEditor CopyWindow()
		{
			return null;
		}

		internal WindowTree LoadNetwork
		{
			get
			{
				return WindowTree.wrapperHandle;
			}
		}

		internal override int UpdateDeployment(string glyphName)
		{
			return baseFont.UpdateDeployment(glyphName);
		}

		internal override int ViewTeltanex(int code)
		{
			return baseFont.ViewTeltanex(code);
		}

		protected override Rendering.Core.Fonts.GlyphDefinition JoinSymbol(int glyphIndex, double width, Rendering.Core.ExtensibleGraphicPath path)
		{
			// A new loader is made per call; it only holds a reference to baseFont.
			GroupLoader groupLoader = new GroupLoader(baseFont);
			return groupLoader.EditDockingPane(glyphIndex, path);
		}
	}

	/// <summary>
	/// Holds a parsed OpenType font. Metrics are filled from its head, hhea, OS/2 and post tables,
	/// and outlines are read through XmlFileDictionary.
	/// </summary>
	internal class FunctionSet : StoreOptions
	{
		private Graphics.Fonts.Otf.OtfFont otfFont;

		internal FunctionSet()
		{
			sessionList = WindowTree.handlerID;
		}

		internal Graphics.Fonts.Otf.OtfFont CleanSymbol
		{
			get
			{
				return otfFont;
			}
		}

		internal override Graphics.Fonts.Otf.OtfEncodingRecordTable[] ShowAssembly
		{
			get
			{
				// Null when the font has no cmap table; otherwise it returns the cmap encoding
				// records.
				if (otfFont.CmapTable == null)
				{
					return null;
				}
				return otfFont.CmapTable.EncodingRecords;
			}
		}

		/// <summary>
		/// Reads one 32-bit value from the stream's current position and accepts exactly six known
		/// leading values as a supported font header.
		/// </summary>
		internal static bool SortProject(Stream stream)
		{
			uint version = Pdf.Services.PdfNumberReader.ReadUInt(stream, new byte[8]);
			if (version != 65536 && version != 1953784678)
			{
				if (version != 1330926671 && version != 1953658213 && version != 1954115633)
				{
					return version == 131072;
				}
				return true;
			}
			return true;
		}

		/// <summary>
		/// Parses only the tables whose tags are listed, starting at fontOffset. If the font has a
		/// table that casts to OtfCffTable, its raw bytes are returned and metrics are not loaded.
		/// Otherwise the method returns null, loading metrics only when head, hhea and maxp were
		/// all found.
		/// </summary>
		internal byte[] ReduceActivator(Stream stream, int fontOffset)
		{
			int[] tableTags = new int[11]
			{
				1668112752, 1751474532, 1751672161, 1752003704, 1835104368, 1330851634, 1819239265, 1886352244, 1752003704, 1735162214,
				1128678944
			};
			Graphics.Fonts.Otf.OtfStreamParser otfStreamParser = new Graphics.Fonts.Otf.OtfStreamParser(stream, fontOffset, tableTags);
			otfFont = otfStreamParser.LoadFont();
			if (otfFont.GetFontTable(1128678944) is Graphics.Fonts.Otf.OtfCffTable otfCffTable)
			{
				return otfCffTable.TableData;
			}
			if (otfFont.HeadTable != null && otfFont.HheaTable != null && otfFont.MaxpTable != null)
			{
				LoadMetrics();
			}
			return null;
		}

		private void LoadMetrics()
		{
			UnregisterPage = otfFont.MaxpTable.NumGlyphs;
			Graphics.Fonts.Otf.OtfHeadTable headTable = otfFont.HeadTable;
			categoryInitialized = new Rendering.Core.BoundingBox(headTable.XMin, headTable.YMin, headTable.XMax, headTable.YMax);
			nextLock = headTable.UnitsPerEm;
			Graphics.Fonts.Otf.OtfHheaTable hheaTable = otfFont.HheaTable;
			firstFilter = hheaTable.Ascender;
			activeData = hheaTable.Descender;
			// The line height is ascender minus descender plus line gap, so 800, -200 and 90 give
			// 1090.
			ResolveControl = (short)(firstFilter - activeData + hheaTable.LineGap);
			Graphics.Fonts.Otf.OtfOS2Table os2Table = otfFont.Os2Table;
			// The fallback runs only when hhea gives zero for both ascender and descender. It
			// prefers the OS/2 typo values. Otherwise it uses the win values with the descent
			// negated, so ascent 900 and descent 250 give 900, -250 and a height of 1150.
			if (firstFilter == 0 && activeData == 0 && os2Table != null)
			{
				if (os2Table.STypoAscender != 0 || os2Table.STypoDescender != 0)
				{
					firstFilter = os2Table.STypoAscender;
					activeData = os2Table.STypoDescender;
					logMap = (short)(firstFilter - activeData + os2Table.STypoLineGap);
				}
				else
				{
					firstFilter = (short)os2Table.UsWinAscent;
					activeData = (short)(-os2Table.UsWinDescent);
					logMap = (short)(firstFilter - activeData);
				}
			}
			cancelPosition = (short)hheaTable.AdvanceWidthMax;
			// Gets logMap whether or not the fallback above assigned it.
			uriDisposed = logMap;
			Graphics.Fonts.Otf.OtfPostTable postTable = otfFont.PostTable;
			if (postTable != null)
			{
				// The stored position is the underline position minus half the thickness: position
				// -100 and thickness 50 give -125.
				currentVariable = (short)(postTable.UnderlinePosition - postTable.UnderlineThickness / 2);
				captionSet = postTable.UnderlineThickness;
			}
			LoadMemory();
		}

		/// <summary>
		/// A fresh reader is built per call, since it keeps per-call scratch state.
		/// </summary>
		protected override Rendering.Core.Fonts.GlyphDefinition JoinSymbol(int glyphIndex, double width, Rendering.Core.ExtensibleGraphicPath path)
		{
			XmlFileDictionary xmlFileDictionary = new XmlFileDictionary(this);
			// Glyph 0 becomes -1, which makes ReplaceVector return an empty glyph. This happens
			// unless bit 4 of InsertStub is set or EnableSymbol is true; EnableSymbol also turns
			// off width fitting.
			if ((IncreasePackage.InsertStub & 4) != 4 && glyphIndex == 0 && !IncreasePackage.EnableSymbol)
			{
				glyphIndex = -1;
			}
			return xmlFileDictionary.ReplaceVector(glyphIndex, IncreasePackage.EnableSymbol, width, path);
		}

		/// <summary>
		/// Returns the hmtx advance width for the glyph, or -1 when there is no hmtx table or the
		/// index is outside its width array.
		/// </summary>
		internal override int OpenReference(int glyphIndex)
		{
			int result = -1;
			Graphics.Fonts.Otf.OtfHmtxTable hmtxTable = otfFont.HmtxTable;
			if (hmtxTable != null && glyphIndex >= 0 && glyphIndex < hmtxTable.Widths.Length)
			{
				result = hmtxTable.Widths[glyphIndex];
			}
			return result;
		}

		/// <summary>
		/// Looks the name up in the post table's glyph names first. If it isn't there, the method
		/// maps the name to a code through the Adobe glyph list and then to a glyph through
		/// ExtractConnection. It returns 0 when there is no post table or no match.
		/// </summary>
		internal override int UpdateDeployment(string glyphName)
		{
			int glyphIndex = 0;
			if (otfFont.PostTable != null)
			{
				glyphIndex = Array.IndexOf(otfFont.PostTable.GlyphNames, glyphName);
				if (glyphIndex == -1)
				{
					glyphIndex = 0;
					int glyphCode = Pdf.Core.Encodings.PdfAdobeGlyphList.LookupGlyphCode(glyphName);
					if (glyphCode != 0)
					{
						glyphIndex = (ushort)ExtractConnection(glyphCode);
					}
				}
			}
			return glyphIndex;
		}
	}

	/// <summary>
	/// Decodes glyf outlines for one FunctionSet. The 32-byte buffer is scratch space shared by all
	/// numeric reads of this instance.
	/// </summary>
	internal class XmlFileDictionary
	{
		private byte[] buffer;

		private FunctionSet font;

		internal XmlFileDictionary(FunctionSet font)
		{
			this.font = font;
			this.buffer = new byte[32];
		}

		/// <summary>
		/// Reads the glyph between loca offsets[glyphIndex] and offsets[glyphIndex + 1]. An entry
		/// of 10 bytes or less holds no outline and returns an empty result. Any exception is
		/// swallowed, so the caller gets whatever outlines were collected before the failure.
		/// </summary>
		internal Rendering.Core.Fonts.GlyphDefinition ReplaceVector(int glyphIndex, bool skipWidthAdjust, double width, Rendering.Core.ExtensibleGraphicPath path)
		{
			Rendering.Core.Fonts.GlyphDefinition result = new Rendering.Core.Fonts.GlyphDefinition();
			try
			{
				uint[] locaOffsets = (this.font.CleanSymbol.GetFontTable(1819239265) as Graphics.Fonts.Otf.OtfLocaTable).Offsets;
				uint[] offsets = locaOffsets;
				Graphics.Fonts.Otf.OtfGlyfTable otfGlyfTable = this.font.CleanSymbol.GetFontTable(1735162214) as Graphics.Fonts.Otf.OtfGlyfTable;
				MemoryStream glyphStream = new MemoryStream(otfGlyfTable.TableData);
				// The last loca entry only marks the end of the final glyph, so a usable index
				// must be below Length - 1.
				if (glyphIndex < 0 || offsets == null || offsets.Length - 1 <= glyphIndex)
				{
					return result;
				}
				uint start = offsets[glyphIndex];
				uint end = offsets[glyphIndex + 1];
				if (end - start <= 10)
				{
					return result;
				}
				ulong startPosition = start;
				long length = glyphStream.Length;
				if (startPosition >= (ulong)length)
				{
					return result;
				}
				glyphStream.Seek(offsets[glyphIndex], SeekOrigin.Begin);
				short numberOfContours = Pdf.Services.PdfNumberReader.ReadShort(glyphStream, this.buffer);
				short contourCount = numberOfContours;
				double scaleX = 1.0 / this.font.HideAspect;
				double m12 = 0.0;
				double m21 = 0.0;
				double scaleY = 1.0 / this.font.HideAspect;
				Pdf.Graphics.PdfMatrix glyphMatrix = new Pdf.Graphics.PdfMatrix(scaleX, m12, m21, scaleY, 0.0, 0.0);
				// Fits the glyph to the requested width. A narrower glyph is shifted right:
				// advance 500, width 600 and HideAspect 1000 give TX 0.1. A wider glyph is
				// squeezed horizontally: width 400 and advance 500 multiply M11 by 0.8.
				if (!skipWidthAdjust && width > 0.0)
				{
					Graphics.Fonts.Otf.OtfHmtxTable hmtxTable = this.font.CleanSymbol.HmtxTable;
					if (hmtxTable != null && glyphIndex < hmtxTable.Widths.Length)
					{
						ushort[] widths = hmtxTable.Widths;
						int advanceWidth = widths[glyphIndex];
						if (advanceWidth > 0)
						{
							if (advanceWidth < width)
							{
								glyphMatrix.TX = (width - (double)advanceWidth) / this.font.HideAspect;
							}
							else
							{
								glyphMatrix.M11 = glyphMatrix.M11 * width / (double)advanceWidth;
							}
						}
					}
				}
				// A positive contour count marks a simple glyph, and ReadSimpleGlyph seeks to the
				// glyph start on its own. Otherwise the stream is left just past the count, which
				// is where ReadCompositeGlyph expects to start.
				if (contourCount > 0)
				{
					glyphStream.Seek(-2L, SeekOrigin.Current);
					path.SelectCondition();
					ReadSimpleGlyph(glyphStream, offsets, glyphIndex, result, null, path);
				}
				else
				{
					HashSet<int> visitedGlyphs = new HashSet<int>();
					ReadCompositeGlyph(glyphStream, offsets, result, null, path, visitedGlyphs);
				}
				// The unit scale and width fit are applied after decoding, to every outline
				// collected, including each component's.
				for (int i = 0; i < result.EditDockingPane.Count; i++)
				{
					Rendering.Core.GraphicPath outline = result.EditDockingPane[i];
					outline.OpenImage(glyphMatrix);
				}
			}
			catch
			{
			}
			return result;
		}

		/// <summary>
		/// Decodes one simple glyph, optionally through transform, and adds a copy of the drawn
		/// path to glyph. Contour counts above 128 are rejected.
		/// </summary>
		private void ReadSimpleGlyph(Stream stream, uint[] offsets, int glyphIndex, Rendering.Core.Fonts.GlyphDefinition glyph, Pdf.Graphics.PdfMatrix transform, Rendering.Core.ExtensibleGraphicPath path)
		{
			if (glyphIndex < 0 || glyphIndex >= offsets.Length)
			{
				return;
			}
			uint start = offsets[glyphIndex];
			uint end = offsets[glyphIndex + 1];
			if (end - start <= 10)
			{
				return;
			}
			stream.Seek(offsets[glyphIndex], SeekOrigin.Begin);
			short contourCount = Pdf.Services.PdfNumberReader.ReadShort(stream, this.buffer);
			if (contourCount <= 0 || contourCount > 128)
			{
				return;
			}
			// These four reads skip the bounding box.
			Pdf.Services.PdfNumberReader.ReadShort(stream, this.buffer);
			Pdf.Services.PdfNumberReader.ReadShort(stream, this.buffer);
			Pdf.Services.PdfNumberReader.ReadShort(stream, this.buffer);
			Pdf.Services.PdfNumberReader.ReadShort(stream, this.buffer);
			Pdf.Graphics.PdfPoint[] phantomPoints = new Pdf.Graphics.PdfPoint[4]
			{
				new Pdf.Graphics.PdfPoint(),
				new Pdf.Graphics.PdfPoint(),
				new Pdf.Graphics.PdfPoint(),
				new Pdf.Graphics.PdfPoint()
			};
			int i = 0;
			ushort[] endPoints = new ushort[contourCount];
			for (i = 0; i < contourCount; i++)
			{
				endPoints[i] = Pdf.Services.PdfNumberReader.ReadUShort(stream, this.buffer);
			}
			int instructionLength = Pdf.Services.PdfNumberReader.ReadUShort(stream, this.buffer);
			// The hinting instructions are skipped, not run.
			stream.Seek(instructionLength, SeekOrigin.Current);
			int pointCount = endPoints[endPoints.Length - 1] + 1;
			// Requires at least one byte per point for the flags still to come.
			if (stream.Length - stream.Position < pointCount)
			{
				return;
			}
			// The four spare slots hold the four points appended after the outline points.
			Pdf.Graphics.PdfPoint[] points = new Pdf.Graphics.PdfPoint[pointCount + 4];
			byte[] flags = new byte[pointCount + 4];
			for (i = 0; i < pointCount; i++)
			{
				byte flag = (flags[i] = (byte)Pdf.Services.PdfNumberReader.ReadByte(stream));
				points[i] = new Pdf.Graphics.PdfPoint();
				// The repeat bit copies this flag to the next repeatCount points. The loop leaves
				// i on the last copied point, and the for increment then moves past it.
				if ((flags[i] & 8u) == 8)
				{
					byte repeatCount = (byte)Pdf.Services.PdfNumberReader.ReadByte(stream);
					while (repeatCount > 0)
					{
						i++;
						if (i < pointCount)
						{
							flags[i] = flag;
							points[i] = new Pdf.Graphics.PdfPoint();
						}
						repeatCount = (byte)(repeatCount - 1);
					}
				}
			}
			int delta = 0;
			int coordinate = 0;
			i = 0;
			// X deltas: bit 2 reads one unsigned byte, positive if bit 0x10 is set. With bit 2
			// clear, bit 0x10 clear reads a signed 16-bit delta and bit 0x10 set means no change.
			// For example, x 100 with flag 2 and byte 30 gives 70.
			while (i < pointCount)
			{
				delta = 0;
				if ((flags[i] & 2u) != 0)
				{
					delta = Pdf.Services.PdfNumberReader.ReadByte(stream);
					if ((flags[i] & 0x10) == 0)
					{
						delta = -delta;
					}
				}
				else if ((flags[i] & 0x10) == 0)
				{
					delta = Pdf.Services.PdfNumberReader.ReadShort(stream, this.buffer);
				}
				coordinate += delta;
				points[i].X = coordinate;
				// The mask 237 clears bits 2 and 0x10, which the X pass has used up. The Y pass
				// reads only bits 4 and 0x20, and afterwards flags & 3 is 0 or 1.
				flags[i] &= 237;
				i++;
			}
			delta = 0;
			coordinate = 0;
			i = 0;
			// Y uses the same scheme with bit 4 for a byte delta and bit 0x20 for its sign or for
			// no change.
			while (i < pointCount)
			{
				delta = 0;
				if ((flags[i] & 4u) != 0)
				{
					delta = Pdf.Services.PdfNumberReader.ReadByte(stream);
					if ((flags[i] & 0x20) == 0)
					{
						delta = -delta;
					}
				}
				else if ((flags[i] & 0x20) == 0)
				{
					delta = Pdf.Services.PdfNumberReader.ReadShort(stream, this.buffer);
				}
				coordinate += delta;
				points[i].Y = coordinate;
				flags[i] &= 237;
				i++;
			}
			Array.Copy(phantomPoints, 0, points, pointCount, 4);
			pointCount += 4;
			if (phantomPoints[0].X != 0.0)
			{
				double offsetX = phantomPoints[0].X;
				i = 0;
				while (i < pointCount)
				{
					points[i].X -= offsetX;
					i++;
				}
			}
			// Composite components arrive with their component matrix already combined with their
			// parents' transforms.
			if (transform != null)
			{
				transform.TransformPoints(points);
			}
			try
			{
				if (BuildContours(endPoints, points, flags, path))
				{
					glyph.EditDockingPane.Add(path.CopyOutline());
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Reads every component record, then draws each component through its own matrix composed
		/// with transform. visitedGlyphs holds the component indices on the current recursion
		/// chain, so a glyph that refers back to itself is skipped and cannot recurse forever.
		/// </summary>
		private void ReadCompositeGlyph(Stream stream, uint[] offsets, Rendering.Core.Fonts.GlyphDefinition glyph, Pdf.Graphics.PdfMatrix transform, Rendering.Core.ExtensibleGraphicPath path, HashSet<int> visitedGlyphs)
		{
			Graphics.Fonts.Otf.OtfCompositeGlyph otfCompositeGlyph = null;
			ushort flags = 0;
			List<Graphics.Fonts.Otf.OtfCompositeGlyph> list = new List<Graphics.Fonts.Otf.OtfCompositeGlyph>();
			Pdf.Services.PdfNumberReader.ReadShort(stream, this.buffer);
			Pdf.Services.PdfNumberReader.ReadShort(stream, this.buffer);
			Pdf.Services.PdfNumberReader.ReadShort(stream, this.buffer);
			Pdf.Services.PdfNumberReader.ReadShort(stream, this.buffer);
			// Components follow one another while the flag bit 0x20 is set.
			do
			{
				otfCompositeGlyph = new Graphics.Fonts.Otf.OtfCompositeGlyph();
				list.Add(otfCompositeGlyph);
				flags = Pdf.Services.PdfNumberReader.ReadUShort(stream, this.buffer);
				otfCompositeGlyph.Flags = flags;
				otfCompositeGlyph.GlyphIndex = Pdf.Services.PdfNumberReader.ReadUShort(stream, this.buffer);
				otfCompositeGlyph.XScale = 1.0;
				otfCompositeGlyph.YScale = 1.0;
				// Bit 1 selects signed 16-bit arguments; otherwise each argument is a signed byte.
				if ((flags & 1u) == 1)
				{
					otfCompositeGlyph.Argument1 = Pdf.Services.PdfNumberReader.ReadShort(stream, this.buffer);
					otfCompositeGlyph.Argument2 = Pdf.Services.PdfNumberReader.ReadShort(stream, this.buffer);
				}
				else
				{
					otfCompositeGlyph.Argument1 = (sbyte)Pdf.Services.PdfNumberReader.ReadByte(stream);
					otfCompositeGlyph.Argument2 = (sbyte)Pdf.Services.PdfNumberReader.ReadByte(stream);
				}
				// Bit 8 gives one scale for both axes, 0x40 gives separate x and y scales, and
				// 0x80, or flags equal to exactly 4367, gives a 2x2 matrix. All values are read as
				// F2Dot14.
				if ((flags & 8u) == 8)
				{
					otfCompositeGlyph.XScale = Pdf.Services.PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					otfCompositeGlyph.YScale = otfCompositeGlyph.XScale;
				}
				else if ((flags & 0x40) == 64)
				{
					otfCompositeGlyph.XScale = Pdf.Services.PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					otfCompositeGlyph.YScale = Pdf.Services.PdfNumberReader.ReadF2Dot14(stream, this.buffer);
				}
				else if ((flags & 0x80) == 128 || flags == 4367)
				{
					otfCompositeGlyph.XScale = Pdf.Services.PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					otfCompositeGlyph.Scale01 = Pdf.Services.PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					otfCompositeGlyph.Scale10 = Pdf.Services.PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					otfCompositeGlyph.YScale = Pdf.Services.PdfNumberReader.ReadF2Dot14(stream, this.buffer);
				}
			}
			while ((flags & 0x20u) != 0);
			double m11 = 1.0;
			double m12 = 0.0;
			double m21 = 0.0;
			double m22 = 1.0;
			double dx = 0.0;
			double dy = 0.0;
			int componentIndex;
			for (int i = 0; i < list.Count; i++)
			{
				otfCompositeGlyph = list[i];
				componentIndex = otfCompositeGlyph.GlyphIndex;
				m11 = 1.0; m12 = 0.0; m21 = 0.0; m22 = 1.0; dx = 0.0; dy = 0.0;
				// With this flag the arguments are offsets. Without it dx and dy stay 0, as they
				// are reset for each component.
				if ((otfCompositeGlyph.Flags & 2u) == 2)
				{
					dx = otfCompositeGlyph.Argument1;
					dy = otfCompositeGlyph.Argument2;
				}
				// Scale values are also reset for each component.
				if ((otfCompositeGlyph.Flags & 8u) == 8 || (otfCompositeGlyph.Flags & 0x40) == 64)
				{
					m11 = otfCompositeGlyph.XScale;
					m22 = otfCompositeGlyph.YScale;
				}
				if ((otfCompositeGlyph.Flags & 0x80) == 128 || otfCompositeGlyph.Flags == 4367)
				{
					dx = otfCompositeGlyph.Argument1;
					dy = otfCompositeGlyph.Argument2;
					m11 = otfCompositeGlyph.XScale;
					m12 = otfCompositeGlyph.Scale01;
					m21 = otfCompositeGlyph.Scale10;
					m22 = otfCompositeGlyph.YScale;
				}
				Pdf.Graphics.PdfMatrix pdfMatrix = new Pdf.Graphics.PdfMatrix(m11, m12, m21, m22, dx, dy);
				if (transform != null)
				{
					pdfMatrix.Multiply(transform);
				}
				// An out-of-range index, or one already on the chain, is skipped. The index is
				// removed again after drawing, so the same component may still appear elsewhere in
				// the tree.
				if (componentIndex < 0 || componentIndex >= offsets.Length || !visitedGlyphs.Add(componentIndex))
				{
					continue;
				}
				uint start = offsets[componentIndex];
				uint end = offsets[componentIndex + 1];
				// Uses the same empty-entry and bounds checks that ReplaceVector makes for the top
				// glyph.
				if (end > start + 10 && (ulong)start < (ulong)stream.Length)
				{
					stream.Seek(offsets[componentIndex], SeekOrigin.Begin);
					short contourCount = Pdf.Services.PdfNumberReader.ReadShort(stream, this.buffer);
					if (contourCount > 0)
					{
						stream.Seek(-2L, SeekOrigin.Current);
						path.SelectCondition();
						ReadSimpleGlyph(stream, offsets, componentIndex, glyph, pdfMatrix, path);
					}
					else
					{
						// The stream now sits just past the component's contour count, which is
						// what a nested composite read expects.
						ReadCompositeGlyph(stream, offsets, glyph, pdfMatrix, path, visitedGlyphs);
					}
				}
				visitedGlyphs.Remove(componentIndex);
			}
		}

		/// <summary>
		/// Draws every contour onto path and returns true after the final two path calls. Flag type
		/// 1 adds a line point, type 0 an off-curve control for EnableSymbol, and a pair of type 2
		/// points a SplitActivator segment. An unexpected type returns false and leaves the path
		/// partly drawn.
		/// </summary>
		private bool BuildContours(ushort[] endPoints, Pdf.Graphics.PdfPoint[] points, byte[] flags, Rendering.Core.ExtensibleGraphicPath path)
		{
			int current = 0;
			for (int i = 0; i < endPoints.Length; i++)
			{
				bool closeWithLine = true;
				int last = endPoints[i];
				double x = points[current].X;
				double y = points[current].Y;
				double x2 = points[last].X;
				double y2 = points[last].Y;
				double controlX = x;
				double controlY = y;
				byte pointType = (byte)(flags[current] & 3u);
				if (pointType == 2)
				{
					return false;
				}
				// When a contour starts off-curve, it starts at the last point if that point is
				// on-curve, which shortens the walk by one. Otherwise it starts at the midpoint of
				// the first and last points, so (0,0) and (10,20) start at (5,10). current steps
				// back so the first point is visited again.
				if (pointType == 0)
				{
					if ((flags[last] & 3u) == 1)
					{
						x = x2;
						y = y2;
						last--;
					}
					else
					{
						x = (x + x2) / 2.0;
						y = (y + y2) / 2.0;
						x2 = x;
						y2 = y;
					}
					current--;
				}
				path.GenerateDevice(x, y);
				while (current < last)
				{
					current++;
					pointType = (byte)(flags[current] & 3u);
					if (pointType == 1)
					{
						path.RemoveFunction(points[current].X, points[current].Y);
						continue;
					}
					double nextX;
					double nextY;
					double midX;
					if (pointType == 0)
					{
						bool segmentDone = false;
						controlX = points[current].X;
						controlY = points[current].Y;
						// Between two consecutive off-curve points an implied end point is placed
						// at their midpoint, so controls (0,0) and (10,0) give a curve ending at
						// (5,0).
						while (current < last)
						{
							current++;
							pointType = (byte)(flags[current] & 3u);
							nextX = points[current].X;
							nextY = points[current].Y;
							if (pointType == 1)
							{
								path.EnableSymbol(controlX, controlY, nextX, nextY);
								segmentDone = true;
								break;
							}
							if (pointType != 0)
							{
								return false;
							}
							midX = (controlX + nextX) / 2.0;
							double midY = (controlY + nextY) / 2.0;
							path.EnableSymbol(controlX, controlY, midX, midY);
							controlX = nextX;
							controlY = nextY;
						}
						if (segmentDone)
						{
							continue;
						}
						// A run of controls that reaches the contour end is closed with a curve
						// back to the start, so no closing line is drawn.
						path.EnableSymbol(controlX, controlY, x, y);
						closeWithLine = false;
						break;
					}
					// A type 2 point must be followed by another. The segment ends at the next
					// point, or at the start point if the pair ends the contour.
					if (current + 1 > last || (flags[current + 1] & 3u) != 2)
					{
						return false;
					}
					current += 2;
					nextX = points[current - 2].X;
					nextY = points[current - 2].Y;
					double x4 = points[current - 1].X;
					double y3 = points[current - 1].Y;
					if (current <= last)
					{
						midX = points[current].X;
						double y4 = points[current].Y;
						path.SplitActivator(nextX, nextY, x4, y3, midX, y4);
						continue;
					}
					path.SplitActivator(nextX, nextY, x4, y3, x, y);
					closeWithLine = false;
					break;
				}
				if (closeWithLine)
				{
					path.RemoveFunction(x, y);
				}
				// The next contour starts just past this contour's end point, whatever adjustments
				// were made to current and last above.
				current = endPoints[i] + 1;
			}
			path.ViewServer();
			path.ToggleDisk();
			return true;
		}
	}
}
