using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Uwp
{
    internal partial class StandardFont : FontProgram
	{
		/// <summary>
		/// The static fields below are shared by every StandardFont instance and are filled once,
		/// by the static constructor below.
		/// </summary>
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> courierPositions;
		private static global::System.Int32[] courierWidths;
		/// <summary>
		/// This is a jagged array, so each inner byte array is a separate object that can have its
		/// own length or be null.
		/// </summary>
		private static global::System.Byte[][] courierGlyphs;
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> courierBoldPositions;
		private static global::System.Int32[] courierBoldWidths;
		private static global::System.Byte[][] courierBoldGlyphs;
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> courierBoldObliquePositions;
		private static global::System.Int32[] courierBoldObliqueWidths;
		private static global::System.Byte[][] courierBoldObliqueGlyphs;
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> courierObliquePositions;
		private static global::System.Int32[] courierObliqueWidths;
		private static global::System.Byte[][] courierObliqueGlyphs;
		/// <summary>
		/// Unlike its neighbours, this holds arrays of strings rather than a dictionary, a number
		/// list or byte sequences.
		/// </summary>
		private static global::System.String[][] faceAliases;
		/// <summary>
		/// Unlike the static tables around them, these three fields belong to each instance, so
		/// every StandardFont has its own copies and changing one leaves other instances
		/// untouched.
		/// </summary>
		private global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> facePositions;
		private global::System.Byte[][] faceGlyphs;
		private global::MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] encodingRecords;
		/// <summary>
		/// The static dictionary, number list and byte-sequence pattern resumes here.
		/// </summary>
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> helveticaPositions;
		private static global::System.Int32[] helveticaWidths;
		private static global::System.Byte[][] helveticaGlyphs;
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> helveticaBoldPositions;
		private static global::System.Int32[] helveticaBoldWidths;
		private static global::System.Byte[][] helveticaBoldGlyphs;
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> helveticaBoldObliquePositions;
		private static global::System.Int32[] helveticaBoldObliqueWidths;
		private static global::System.Byte[][] helveticaBoldObliqueGlyphs;
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> helveticaObliquePositions;
		private static global::System.Int32[] helveticaObliqueWidths;
		private static global::System.Byte[][] helveticaObliqueGlyphs;
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> symbolPositions;
		private static global::System.Int32[] symbolWidths;
		private static global::System.Byte[][] symbolGlyphs;
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> timesRomanPositions;
		private static global::System.Int32[] timesRomanWidths;
		private static global::System.Byte[][] timesRomanGlyphs;
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> timesBoldPositions;
		private static global::System.Int32[] timesBoldWidths;
		private static global::System.Byte[][] timesBoldGlyphs;
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> timesBoldItalicPositions;
		private static global::System.Int32[] timesBoldItalicWidths;
		private static global::System.Byte[][] timesBoldItalicGlyphs;
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> timesItalicPositions;
		private static global::System.Int32[] timesItalicWidths;
		private static global::System.Byte[][] timesItalicGlyphs;
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> zapfDingbatsPositions;
		private static global::System.Int32[] zapfDingbatsWidths;
		private static global::System.Byte[][] zapfDingbatsGlyphs;

		/// <summary>
		/// Fills the tables of the 14 standard faces: glyph positions (built in the other parts),
		/// alias lists (first entry the face name) and, for each face, widths and glyph programs
		/// read from its metric-compatible URW base 35 font on the system (Type 1 program and AFM
		/// metrics, Debian package fonts-urw-base35). A face whose files are missing gets zero
		/// widths and no glyph programs, so its text is not drawn.
		/// </summary>
		static StandardFont()
		{
			FillCourierPositions(); FillCourierBoldPositions(); FillCourierBoldObliquePositions(); FillCourierObliquePositions(); FillHelveticaPositions(); FillHelveticaBoldPositions(); FillHelveticaBoldObliquePositions();
			FillHelveticaObliquePositions(); FillSymbolPositions(); FillTimesRomanPositions(); FillTimesBoldPositions(); FillTimesBoldItalicPositions(); FillTimesItalicPositions(); FillZapfDingbatsPositions();
			faceAliases = new string[][]
			{
				new[] { "Helvetica", "Arial", "ArialMT" },
				new[] { "Helvetica-Bold", "Arial,Bold", "Arial-BoldMT" },
				new[] { "Helvetica-Oblique", "Arial,Italic", "Arial-ItalicMT" },
				new[] { "Helvetica-BoldOblique", "Arial,BoldItalic", "Arial-BoldItalicMT" },
				new[] { "Times-Roman", "TimesNewRoman", "TimesNewRomanPSMT" },
				new[] { "Times-Bold", "TimesNewRoman,Bold", "TimesNewRomanPS-BoldMT" },
				new[] { "Times-Italic", "TimesNewRoman,Italic", "TimesNewRomanPS-ItalicMT" },
				new[] { "Times-BoldItalic", "TimesNewRoman,BoldItalic", "TimesNewRomanPS-BoldItalicMT" },
				new[] { "Courier", "CourierNew", "CourierNewPSMT" },
				new[] { "Courier-Bold", "CourierNew,Bold", "CourierNewPS-BoldMT" },
				new[] { "Courier-Oblique", "CourierNew,Italic", "CourierNewPS-ItalicMT" },
				new[] { "Courier-BoldOblique", "CourierNew,BoldItalic", "CourierNewPS-BoldItalicMT" },
				new[] { "Symbol" },
				new[] { "ZapfDingbats" },
			};
			LoadFace("NimbusSans-Regular", helveticaPositions, out helveticaWidths, out helveticaGlyphs);
			LoadFace("NimbusSans-Bold", helveticaBoldPositions, out helveticaBoldWidths, out helveticaBoldGlyphs);
			LoadFace("NimbusSans-BoldItalic", helveticaBoldObliquePositions, out helveticaBoldObliqueWidths, out helveticaBoldObliqueGlyphs);
			LoadFace("NimbusSans-Italic", helveticaObliquePositions, out helveticaObliqueWidths, out helveticaObliqueGlyphs);
			LoadFace("NimbusMonoPS-Regular", courierPositions, out courierWidths, out courierGlyphs);
			LoadFace("NimbusMonoPS-Bold", courierBoldPositions, out courierBoldWidths, out courierBoldGlyphs);
			LoadFace("NimbusMonoPS-BoldItalic", courierBoldObliquePositions, out courierBoldObliqueWidths, out courierBoldObliqueGlyphs);
			LoadFace("NimbusMonoPS-Italic", courierObliquePositions, out courierObliqueWidths, out courierObliqueGlyphs);
			LoadFace("NimbusRoman-Regular", timesRomanPositions, out timesRomanWidths, out timesRomanGlyphs);
			LoadFace("NimbusRoman-Bold", timesBoldPositions, out timesBoldWidths, out timesBoldGlyphs);
			LoadFace("NimbusRoman-BoldItalic", timesBoldItalicPositions, out timesBoldItalicWidths, out timesBoldItalicGlyphs);
			LoadFace("NimbusRoman-Italic", timesItalicPositions, out timesItalicWidths, out timesItalicGlyphs);
			LoadFace("StandardSymbolsPS", symbolPositions, out symbolWidths, out symbolGlyphs);
			LoadFace("D050000L", zapfDingbatsPositions, out zapfDingbatsWidths, out zapfDingbatsGlyphs);
		}

		/// <summary>
		/// Widths (AFM WX, 1/1000 em) and glyph programs by glyph position. A glyph program is what
		/// Directory replays: 'm' and 'l' with 2, 'c' with 6 big-endian 16-bit coordinates in
		/// units of the 2048 em every StandardFont has, and 'h'.
		/// </summary>
		private static void LoadFace(string file, Dictionary<string, int> positions, out int[] widths, out byte[][] glyphs)
		{
			widths = new int[positions.Values.Max() + 1];
			glyphs = new byte[widths.Length][];
			file = "/usr/share/fonts/type1/urw-base35/" + file;
			if (!File.Exists(file + ".t1") || !File.Exists(file + ".afm"))
			{
				return;
			}
			var metrics = new Dictionary<string, int>();
			foreach (string[] fields in File.ReadLines(file + ".afm").Where(l => l.StartsWith("C ")).Select(l => l.Split(';')))
			{
				metrics[fields[2].Trim().Substring(2)] = int.Parse(fields[1].Trim().Substring(3)); // C code ; WX width ; N name ; ...
			}
			var font = new Type1EmbeddedFont();
			using (Stream stream = File.OpenRead(file + ".t1"))
			{
				font.Load(stream);
			}
			var names = new string[256];
			font.GlyphNames = names;
			var charstrings = new Type1Interpreter(font);
			var glyphPath = new ExtensibleGraphicPath();
			foreach (KeyValuePair<string, int> glyph in positions)
			{
				int width;
				names[0] = glyph.Key;
				GlyphDefinition outline = charstrings.BuildGlyph(0, glyphPath);
				if (glyphs[glyph.Value] != null || outline.Paths.Count == 0 || !metrics.TryGetValue(glyph.Key, out width))
				{
					continue;
				}
				widths[glyph.Value] = width;
				GraphicPath path = outline.Paths[0];
				var data = new List<byte>();
				for (int op = 0, point = 0; op < path.OperatorsCount; op++)
				{
					data.Add((byte)GraphicPath.OperatorNames[path.Operators[op]]);
					for (int end = point + GraphicPath.OperatorPointCounts[path.Operators[op]]; point < end; point++)
					{
						short value = (short)Math.Round(path.Points[point] * (1 << 11));
						data.Add((byte)(value >> 8));
						data.Add((byte)value);
					}
				}
				glyphs[glyph.Value] = data.ToArray();
			}
		}
	}
}
