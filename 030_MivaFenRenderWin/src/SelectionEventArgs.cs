/*
 * Loads an OpenType font, either from a stream or from an installed Windows font picked by name,
 * keeps the parsed OtfFont in parentCancel and copies its metrics into inherited fields. A static
 * constructor first builds containerHandle, which maps normalized lowercase names of installed
 * font families, plus fixed aliases, to real family names. ExitIcon(string) normalizes a requested
 * name, resolves it through that map and loads the font through GDI. ExitIcon(Stream, int) parses
 * the stream directly and either returns raw CFF table bytes or fills the metrics. The width,
 * glyph-name and cmap members read parentCancel, so one of the ExitIcon overloads must run before
 * them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Threading;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.MetaFont;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Each instance wraps one loaded font. Loading again replaces parentCancel and rewrites the
	/// metric fields, so an instance reflects only the most recent ExitIcon call.
	/// </summary>
	internal class SelectionEventArgs : AddinToken
	{

		/// <summary>
		/// Holds the font parsed by the last ExitIcon call and stays null until one runs.
		/// </summary>
		private OtfFont parentCancel;

		internal SelectionEventArgs()
		{
			this.activeNames = DeviceDesigner.userDataCollection;
		}

		/// <summary>
		/// Switches the thread to the invariant culture while building the name map, so ToLower
		/// produces the same keys whatever the user's culture is. Both cultures are restored in
		/// finally even if enumerating fonts throws.
		/// </summary>
		static SelectionEventArgs()
		{
			CultureInfo currentUICulture = Thread.CurrentThread.CurrentUICulture;
			CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
			SelectionEventArgs.containerHandle = new Dictionary<string, string>();
			try
			{
				Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
				Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
				System.Drawing.Text.InstalledFontCollection fonts = new System.Drawing.Text.InstalledFontCollection();
				System.Drawing.FontFamily[] families = fonts.Families;
				for (int i = 0; i < families.Length; i++)
				{
					// The key is the family name with every occurrence of the UpdateGroup(42025)
					// string removed, then lowercased; the value keeps the original spelling for
					// the Font constructor. When two families reduce to the same key, the later
					// one stays in the map.
					SelectionEventArgs.containerHandle[families[i].Name.Replace(PathAttribute.UpdateGroup(42025), "").ToLower()] = families[i].Name;
				}
				// The fixed aliases are written after the installed families, so they replace any
				// installed family that produced the same key.
				SelectionEventArgs.containerHandle[PathAttribute.UpdateGroup(44050)] = PathAttribute.UpdateGroup(44061);
				SelectionEventArgs.containerHandle[PathAttribute.UpdateGroup(44092)] = PathAttribute.UpdateGroup(44113);
				SelectionEventArgs.containerHandle[PathAttribute.UpdateGroup(44136)] = PathAttribute.UpdateGroup(44113);
				SelectionEventArgs.containerHandle[PathAttribute.UpdateGroup(44151)] = PathAttribute.UpdateGroup(42556);
				SelectionEventArgs.containerHandle[PathAttribute.UpdateGroup(44170)] = PathAttribute.UpdateGroup(44183);
				SelectionEventArgs.containerHandle[PathAttribute.UpdateGroup(44214)] = PathAttribute.UpdateGroup(44183);
				SelectionEventArgs.containerHandle[PathAttribute.UpdateGroup(44239)] = PathAttribute.UpdateGroup(44183);
				SelectionEventArgs.containerHandle[PathAttribute.UpdateGroup(44026)] = PathAttribute.UpdateGroup(44276);
				SelectionEventArgs.containerHandle[PathAttribute.UpdateGroup(44039)] = PathAttribute.UpdateGroup(44276);
				// This alias is added only when no installed family already produced the key, so
				// an installed font takes precedence over it.
				if (!SelectionEventArgs.containerHandle.ContainsKey(PathAttribute.UpdateGroup(44295)))
				{
					SelectionEventArgs.containerHandle[PathAttribute.UpdateGroup(44295)] = PathAttribute.UpdateGroup(44314);
				}
			}
			finally
			{
				Thread.CurrentThread.CurrentUICulture = currentUICulture;
				Thread.CurrentThread.CurrentCulture = currentCulture;
			}
		}

		internal OtfFont FormatCondition
		{
			get
			{
				return this.parentCancel;
			}
		}

		/// <summary>
		/// Returns null when the font has no cmap table. Reading it requires a font to have been
		/// loaded first.
		/// </summary>
		internal override OtfEncodingRecordTable[] RebuildForm
		{
			get
			{
				if (this.parentCancel.CmapTable == null)
				{
					return null;
				}
				return this.parentCancel.CmapTable.EncodingRecords;
			}
		}

		internal static bool GenerateTeltanex(Stream userDataCollection)
		{
			// ReadUInt is given an 8-byte scratch buffer. The stream is accepted only if the value
			// read equals one of the six constants.
			long signature = PdfNumberReader.ReadUInt(userDataCollection, new byte[8]);
			return signature == 65536L || signature == 1953784678L || signature == 1330926671L || signature == 1953658213L || signature == 1954115633L || signature == 131072L;
		}

		internal byte[] ExitIcon(Stream userDataCollection, int urlDisposed)
		{
			// Table tags the parser is asked to load. The name-based overload below passes the
			// same list, so both paths see the same tables.
			int[] acceptedGroup = new int[] {

				1668112752,
				1751474532,
				1751672161,
				1752003704,
				1835104368,
				1330851634,
				1819239265,
				1886352244,
				1752003704,
				1735162214,
				1128678944
			};
			OtfStreamParser otfStreamParser = new OtfStreamParser(userDataCollection, urlDisposed, acceptedGroup);
			this.parentCancel = otfStreamParser.LoadFont();
			// The table under tag 1128678944 is used only when it is an OtfCffTable. In that case
			// its raw bytes are returned and UnregisterStub is skipped, so the metric fields are
			// not refreshed. A null return therefore means the metrics were filled, not that
			// loading failed.
			OtfCffTable otfCffTable = this.parentCancel.GetFontTable(1128678944) as OtfCffTable;
			if (otfCffTable != null)
			{
				return otfCffTable.TableData;
			}
			this.UnregisterStub();
			return null;
		}

		/// <summary>
		/// Copies glyph count, bounding box, units per em and vertical metrics into inherited
		/// fields. Example: hhea ascender 800, descender -200 and line gap 90 give DisposeAddin =
		/// 800 - (-200) + 90 = 1090.
		/// </summary>
		private void UnregisterStub()
		{
			this.RegisterToolbar = this.parentCancel.MaxpTable.NumGlyphs;
			OtfHeadTable headTable = this.parentCancel.HeadTable;
			this.generatorEnabled = new BoundingBox((int)headTable.XMin, (int)headTable.YMin, (int)headTable.XMax, (int)headTable.YMax);
			this.optionsEnabled = headTable.UnitsPerEm;
			OtfHheaTable hheaTable = this.parentCancel.HheaTable;
			this.parentOutput = hheaTable.Ascender;
			this.firstNames = hheaTable.Descender;
			this.DisposeAddin = (short)(this.parentOutput - this.firstNames + hheaTable.LineGap);
			OtfOS2Table os2Table = this.parentCancel.Os2Table;
			// The OS/2 fallback runs only when the hhea ascender and descender are both zero. Typo
			// values 750 and -250 with gap 0 give cancelHandle 1000. If those are zero too,
			// winAscent 900 and winDescent 300 give a descender of -300 and 1200. The unchecked
			// short casts turn unsigned values above 32767 negative.
			if (this.parentOutput == 0 && this.firstNames == 0 && os2Table != null)
			{
				if (os2Table.STypoAscender != 0 || os2Table.STypoDescender != 0)
				{
					this.parentOutput = os2Table.STypoAscender;
					this.firstNames = os2Table.STypoDescender;
					this.cancelHandle = (short)(this.parentOutput - this.firstNames + os2Table.STypoLineGap);
				}
				else
				{
					this.parentOutput = (short)os2Table.UsWinAscent;
					this.firstNames = (short)(-os2Table.UsWinDescent);
					this.cancelHandle = (short)(this.parentOutput - this.firstNames);
				}
			}
			this.childHandler = (short)hheaTable.AdvanceWidthMax;
			// cancelHandle is assigned in this method only in the fallback branch. On the normal
			// path it keeps whatever value it already held when it is copied here.
			this.propStoreCollection = this.cancelHandle;
			OtfPostTable postTable = this.parentCancel.PostTable;
			if (postTable != null)
			{
				// Integer division halves the thickness: position -100 with thickness 50 gives
				// -125, and thickness 51 also gives -125 because 51 / 2 is 25. Without a post
				// table, both fields keep their earlier values.
				this.handlerMap = (short)(postTable.UnderlinePosition - postTable.UnderlineThickness / 2);
				this.rootNames = postTable.UnderlineThickness;
			}
			// Called only after every metric field above has been assigned.
			this.ClearToolbar();
		}

		protected override GlyphDefinition CleanConnection(int userDataCollection, double urlDisposed, ExtensibleGraphicPath valuesAvailable)
		{
			BuilderStream builderStream = new BuilderStream(this);
			// The index becomes -1 only when bit value 4 of JoinActivator is clear, the index is 0
			// and ShowDialog is false. For example, JoinActivator 3 gives 3 & 4 = 0, so 0 becomes
			// -1, while 6 keeps 0.
			if ((ToggleMenuItem.JoinActivator & 4) != 4 && userDataCollection == 0 && !ToggleMenuItem.ShowDialog)
			{
				userDataCollection = -1;
			}
			return builderStream.JoinSymbol(userDataCollection, ToggleMenuItem.ShowDialog, urlDisposed, valuesAvailable);
		}

		/// <summary>
		/// Returns -1 when there is no hmtx table or the index is negative or not below
		/// Widths.Length. With 5 widths, index 4 reads the last width and index 5 gives -1.
		/// </summary>
		internal override int UnregisterDatabase(int userDataCollection)
		{
			int result = -1;
			OtfHmtxTable hmtxTable = this.parentCancel.HmtxTable;
			if (hmtxTable != null)
			{
				if (userDataCollection >= 0)
				{
					if (userDataCollection < hmtxTable.Widths.Length)
					{
						result = (int)hmtxTable.Widths[userDataCollection];
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Without a post table the result is 0 at once, and the Adobe glyph list is never
		/// consulted. Otherwise an exact, case-sensitive match in GlyphNames gives its position.
		/// Failing that, a non-zero code from the glyph list is mapped through UpdatePage and cast
		/// to ushort, so a result of -1 would come back as 65535.
		/// </summary>
		internal override int ChangeControl(string userDataCollection)
		{
			int glyphIndex = 0;
			if (this.parentCancel.PostTable != null)
			{
				glyphIndex = Array.IndexOf<string>(this.parentCancel.PostTable.GlyphNames, userDataCollection);
				if (glyphIndex == -1)
				{
					glyphIndex = 0;
					int glyphCode = PdfAdobeGlyphList.LookupGlyphCode(userDataCollection);
					if (glyphCode != 0)
					{
						glyphIndex = (ushort)this.UpdatePage(glyphCode);
					}
				}
			}
			return glyphIndex;
		}

		/// <summary>
		/// Resolves a font name to an installed family, loads that font through GDI and fills the
		/// metrics.
		/// </summary>
		[SecuritySafeCritical]
		internal void ExitIcon(string userDataCollection)
		{
			// Removes exactly one leading character when the name starts with the
			// UpdateGroup(42022) string.
			if (userDataCollection.StartsWith(PathAttribute.UpdateGroup(42022)))
			{
				userDataCollection = userDataCollection.Substring(1);
			}
			// These three lookup keys are built from the name before comma, plus and suffix
			// trimming, so the fuller name is tried first.
			string lowerName = userDataCollection.ToLower();
			string strippedName = lowerName.Replace(PathAttribute.UpdateGroup(36548), "");
			string compactName = lowerName.Replace(PathAttribute.UpdateGroup(42025), "");
			// Hyphens become commas so that one IndexOf(',') below cuts at either. For example,
			// ABCDEF+Foo-Bar becomes ABCDEF+Foo,Bar, then ABCDEF+Foo, then Foo after the plus cut.
			// The style flags are read from this string.
			userDataCollection = userDataCollection.Replace('-', ',');
			bool isBold = userDataCollection.IndexOf(PathAttribute.UpdateGroup(36450)) != -1;
			bool isItalic = userDataCollection.IndexOf(PathAttribute.UpdateGroup(43961)) != -1 || userDataCollection.IndexOf(PathAttribute.UpdateGroup(43974)) != -1;
			int separatorIndex = userDataCollection.IndexOf(',');
			if (separatorIndex != -1)
			{
				userDataCollection = userDataCollection.Substring(0, separatorIndex);
			}
			separatorIndex = userDataCollection.IndexOf('+');
			if (separatorIndex != -1)
			{
				userDataCollection = userDataCollection.Substring(separatorIndex + 1);
			}
			// Each suffix test removes a fixed count of trailing characters. The tests run in this
			// order, so one name can lose several suffixes in a single pass.
			if (userDataCollection.EndsWith(PathAttribute.UpdateGroup(43989)))
			{
				userDataCollection = userDataCollection.Remove(userDataCollection.Length - 2, 2);
			}
			if (userDataCollection.EndsWith(PathAttribute.UpdateGroup(43994)))
			{
				userDataCollection = userDataCollection.Remove(userDataCollection.Length - 2, 2);
			}
			if (userDataCollection.EndsWith(PathAttribute.UpdateGroup(43961)))
			{
				userDataCollection = userDataCollection.Remove(userDataCollection.Length - 6, 6).Trim();
			}
			if (userDataCollection.EndsWith(PathAttribute.UpdateGroup(36450)))
			{
				userDataCollection = userDataCollection.Remove(userDataCollection.Length - 4, 4).Trim();
			}
			string key = userDataCollection.Replace(PathAttribute.UpdateGroup(42025), "").ToLower();
			System.Drawing.FontStyle fontStyle = System.Drawing.FontStyle.Regular;
			if (isBold)
			{
				fontStyle |= System.Drawing.FontStyle.Bold;
			}
			if (isItalic)
			{
				fontStyle |= System.Drawing.FontStyle.Italic;
			}
			// The lookup order is: an empty name gets a fixed default; then lowerName,
			// strippedName, compactName, key and the trimmed name lowercased are tried; then a key
			// starting with either prefix maps to the alias; anything else falls back to the
			// UpdateGroup(42556) family.
			if (userDataCollection == "")
			{
				userDataCollection = PathAttribute.UpdateGroup(43999);
			}
			else if (SelectionEventArgs.containerHandle.ContainsKey(lowerName))
			{
				userDataCollection = SelectionEventArgs.containerHandle[lowerName];
			}
			else if (SelectionEventArgs.containerHandle.ContainsKey(strippedName))
			{
				userDataCollection = SelectionEventArgs.containerHandle[strippedName];
			}
			else if (SelectionEventArgs.containerHandle.ContainsKey(compactName))
			{
				userDataCollection = SelectionEventArgs.containerHandle[compactName];
			}
			else if (SelectionEventArgs.containerHandle.ContainsKey(key))
			{
				userDataCollection = SelectionEventArgs.containerHandle[key];
			}
			else if (SelectionEventArgs.containerHandle.ContainsKey(userDataCollection.ToLower()))
			{
				userDataCollection = SelectionEventArgs.containerHandle[userDataCollection.ToLower()];
			}
			else if (key.StartsWith(PathAttribute.UpdateGroup(44026)) || key.StartsWith(PathAttribute.UpdateGroup(44039)))
			{
				// This indexer read finds its key because the static constructor writes that key
				// unconditionally.
				userDataCollection = SelectionEventArgs.containerHandle[PathAttribute.UpdateGroup(44026)];
			}
			else
			{
				userDataCollection = PathAttribute.UpdateGroup(42556);
			}
			// The Font is disposed when the block ends, so LoadFont and UnregisterStub both run
			// inside it.
			using (System.Drawing.Font font = new System.Drawing.Font(userDataCollection, 10f, fontStyle))
			{
				OtfGdiParser otfGdiParser = new OtfGdiParser(font, new int[]

				{
					1668112752,
					1751474532,
					1751672161,
					1752003704,
					1835104368,
					1330851634,
					1819239265,
					1886352244,
					1752003704,
					1735162214,
					1128678944
				});
				this.parentCancel = otfGdiParser.LoadFont();
				this.UnregisterStub();
			}
		}

		/// <summary>
		/// Shared by all instances and filled once by the static constructor; the methods shown
		/// only read it afterward.
		/// </summary>
		private static Dictionary<string, string> containerHandle;
	}
}
