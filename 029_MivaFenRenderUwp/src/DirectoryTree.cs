using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Uwp
{
    internal partial class DirectoryTree : ReferenceScope
	{
		/// <summary>
		/// The static fields below are shared by every DirectoryTree instance and are filled once,
		/// by the static constructor below.
		/// </summary>
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> timerLength;
		private static global::System.Int32[] addressLength;
		/// <summary>
		/// This is a jagged array, so each inner byte array is a separate object that can have its
		/// own length or be null.
		/// </summary>
		private static global::System.Byte[][] childPath;
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> messageLength;
		private static global::System.Int32[] captionCount;
		private static global::System.Byte[][] wrapperDisposed;
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> uriPosition;
		private static global::System.Int32[] userDataHandle;
		private static global::System.Byte[][] namesDisposed;
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> reasonPosition;
		private static global::System.Int32[] previousWindow;
		private static global::System.Byte[][] containerInstance;
		/// <summary>
		/// Unlike its neighbours, this holds arrays of strings rather than a dictionary, a number
		/// list or byte sequences.
		/// </summary>
		private static global::System.String[][] nextLock;
		/// <summary>
		/// Unlike the static tables around them, these three fields belong to each instance, so
		/// every DirectoryTree has its own copies and changing one leaves other instances
		/// untouched.
		/// </summary>
		private global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> fontLength;
		private global::System.Byte[][] rootReason;
		private global::MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] currentGenerator;
		/// <summary>
		/// The static dictionary, number list and byte-sequence pattern resumes here.
		/// </summary>
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> keywords;
		private static global::System.Int32[] keywordsCollection;
		private static global::System.Byte[][] childNames;
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> variableLength;
		private static global::System.Int32[] urlPosition;
		private static global::System.Byte[][] filterHandle;
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> pathHeader;
		private static global::System.Int32[] rootSyncObject;
		private static global::System.Byte[][] pathSet;
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> outputInitialized;
		private static global::System.Int32[] windowCache;
		private static global::System.Byte[][] keywordsDisposed;
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> addressPosition;
		private static global::System.Int32[] userDataInitialized;
		private static global::System.Byte[][] parentUri;
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> firstValues;
		private static global::System.Int32[] previousData;
		private static global::System.Byte[][] userDataCache;
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> currentQuery;
		private static global::System.Int32[] currentVersion;
		private static global::System.Byte[][] activeNode;
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> valuesInitialized;
		private static global::System.Int32[] lastPath;
		private static global::System.Byte[][] logCount;
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> messageCollection;
		private static global::System.Int32[] syncObjectHeader;
		private static global::System.Byte[][] cancelCollection;
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> managerInitialized;
		private static global::System.Int32[] dataHandle;
		private static global::System.Byte[][] previousColor;

		/// <summary>
		/// Fills the tables of the 14 standard faces: glyph positions (built in the other parts),
		/// alias lists (first entry the face name) and, for each face, widths and glyph programs
		/// read from its metric-compatible URW base 35 font on the system (Type 1 program and AFM
		/// metrics, Debian package fonts-urw-base35). A face whose files are missing gets zero
		/// widths and no glyph programs, so its text is not drawn.
		/// </summary>
		static DirectoryTree()
		{
			ChangePage(); ExtractMenuItem(); IncreaseMethod(); EnableSelection(); ConnectAssembly(); OpenProject(); DetachFunction();
			AttachPage(); ExtractIcon(); ReplaceForm(); QuoteRegistry(); PublishBookmark(); OpenMenu(); UncheckVector();
			nextLock = new string[][]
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
			LoadFace("NimbusSans-Regular", keywords, out keywordsCollection, out childNames);
			LoadFace("NimbusSans-Bold", variableLength, out urlPosition, out filterHandle);
			LoadFace("NimbusSans-BoldItalic", pathHeader, out rootSyncObject, out pathSet);
			LoadFace("NimbusSans-Italic", outputInitialized, out windowCache, out keywordsDisposed);
			LoadFace("NimbusMonoPS-Regular", timerLength, out addressLength, out childPath);
			LoadFace("NimbusMonoPS-Bold", messageLength, out captionCount, out wrapperDisposed);
			LoadFace("NimbusMonoPS-BoldItalic", uriPosition, out userDataHandle, out namesDisposed);
			LoadFace("NimbusMonoPS-Italic", reasonPosition, out previousWindow, out containerInstance);
			LoadFace("NimbusRoman-Regular", firstValues, out previousData, out userDataCache);
			LoadFace("NimbusRoman-Bold", currentQuery, out currentVersion, out activeNode);
			LoadFace("NimbusRoman-BoldItalic", valuesInitialized, out lastPath, out logCount);
			LoadFace("NimbusRoman-Italic", messageCollection, out syncObjectHeader, out cancelCollection);
			LoadFace("StandardSymbolsPS", addressPosition, out userDataInitialized, out parentUri);
			LoadFace("D050000L", managerInitialized, out dataHandle, out previousColor);
		}

		/// <summary>
		/// Widths (AFM WX, 1/1000 em) and glyph programs by glyph position. A glyph program is what
		/// Directory replays: 'm' and 'l' with 2, 'c' with 6 big-endian 16-bit coordinates in
		/// units of the 2048 em every DirectoryTree has, and 'h'.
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
			font.UncheckSymbol = names;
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
